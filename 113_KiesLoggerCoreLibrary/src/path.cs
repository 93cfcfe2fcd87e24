using System;
using System.IO;

namespace KiesLogger_CoreLibrary
{
    /// <summary>
    /// Folders of the logger: everything it collects goes to one temp folder, which is zipped
    /// and deleted when the user saves.
    /// </summary>
    public static class Path
    {
        public static string _tempDirectoryPath = System.IO.Path.GetTempPath() + "KiesLogger_TempFiles";

        public static string TempDirectoryPath
        {
            get
            {
                Directory.CreateDirectory(_tempDirectoryPath);
                return _tempDirectoryPath;
            }
        }

        public static string TempSaveDirectoryPath
        {
            get { return TempDirectoryPath; }
        }

        /// <summary>
        /// Kies keeps its data under the roaming application data folder.
        /// </summary>
        public static string KiesDataPath
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor\Kies"; }
        }

        public static string MemoryDBRootPath
        {
            get { return KiesDataPath + @"\MemoryDB"; }
        }
    }
}
