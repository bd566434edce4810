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
                return System.IO.Path.GetDirectoryName(typeof(WorkingDir).Assembly.Location) + System.IO.Path.DirectorySeparatorChar;
            }
        }
    }
}
