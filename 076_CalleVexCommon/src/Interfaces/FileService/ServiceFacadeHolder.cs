namespace CalleVex.Common.Interfaces.FileService
{
    /// <summary>
    /// Holds the kinds of file system entry that the file service reports (a ThumbIconCtrl's
    /// FileSystemType): a file, a folder, a mounted drive and a folder on a server.
    /// </summary>
    public static class ServiceFacadeHolder
    {
        public enum FileSystemType
        {
            FILE = 1,
            DIRECTORY = 2,
            MOUNTED_DIRECTORY = 3,
            SERVER_DIRECTORY = 4
        }
    }
}
