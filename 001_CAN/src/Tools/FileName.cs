using System;
using System.IO;

namespace CAN.Tools {
	/*
	 * This class allows to handle absolute and relative filenames in an const way.
	 * Internally, all paths are stored as absolute paths. A relative representation
	 * can be requested, whenever it is needed.
	 *
	 */
	public class FileName {
		private string absPath;

		public FileName(string absolutePath) {
			// Both constructors store an absolute path. Only ToString(relativeToFile) gives a
			// relative form.
			absPath = Path.GetFullPath(absolutePath);
		}

		public FileName(string relPath, string relativeToFile) {
			absPath = buildFullPath(relPath, Path.GetDirectoryName(relativeToFile));
		}


		public override string ToString() {
			return absPath;
		}

		public string ToString(string relativeToFile) {
			return relativePath(absPath, Path.GetDirectoryName(relativeToFile));
		}

		/*
		 * Calculates relative path
		 */
		public static string relativePath(string path, string toFolder) {
			// An empty path returns the folder followed by a separator and ".", not a relative
			// path.
			if(path == null || path == "")
				return toFolder + Path.DirectorySeparatorChar + ".";

			path = Path.GetFullPath(path);
			toFolder = Path.GetFullPath(toFolder);

			//Check if the two paths are both on the same drive:
			if (Path.GetPathRoot(path) != Path.GetPathRoot(toFolder))
				return path;

			int l = Path.GetPathRoot(toFolder).Length;

			// The root is cut off and both paths are split on both separator kinds; a root folder
			// leaves no part. Parts are compared exactly, which includes case.
			string[] pathParts = path.Substring(l).Split(new []{Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar}, StringSplitOptions.RemoveEmptyEntries);
			string[] toFolderParts = toFolder.Substring(l).Split(new []{Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar}, StringSplitOptions.RemoveEmptyEntries);
			int i;

			for (i = 0; i < pathParts.Length; i++) {
				if (i >= toFolderParts.Length || pathParts[i] != toFolderParts[i])
					break;
			}

			string relPath = "";
			// One ".." is added for each folder part past the common prefix, and then the rest of
			// the path. For example, C:\a\b\f.txt relative to C:\a\c gives ..\b\f.txt.
			for (int j = 0; j < toFolderParts.Length - i; j++)
				relPath += ".." + Path.DirectorySeparatorChar;
			for (int j = 0; j < pathParts.Length - i; j++)
				relPath += pathParts[i + j] + Path.DirectorySeparatorChar;

			// Identical paths leave nothing, so an empty string is returned. Otherwise the
			// trailing separator is removed.
			if (relPath.Length == 0) return "";
			return relPath.Substring(0, relPath.Length - 1);
				
		}

		/*
		 * Calculate Full Path
		 */
		private static string buildFullPath(string relativePath, string toFolder) {
			// Rooted input is returned unchanged and is not normalised through GetFullPath.
			if (Path.IsPathRooted(relativePath))
				return relativePath;
			else
				return Path.GetFullPath(Path.Combine(toFolder, relativePath));
		}

	}
}
