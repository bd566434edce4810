using System;

namespace CAN
{
    /// <summary>
    /// The writable working folder: the folder of this library, ending with a separator. It holds
    /// preferences.xml, EdsFiles, Formatters, UserComponents, Viewsets and temp.
    /// </summary>
    public static class WorkingDir
    {
        public static string Path
        {
            get
            {
                // CodeBase, not Location: a shadow-copied library (as under a test runner) keeps
                // its original folder there.
                return System.IO.Path.GetDirectoryName(new Uri(typeof(WorkingDir).Assembly.CodeBase).LocalPath) + System.IO.Path.DirectorySeparatorChar;
            }
        }
    }
}
