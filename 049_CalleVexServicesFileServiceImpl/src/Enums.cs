namespace CalleVex.Services.FileServiceImpl
{
    /// <summary>
    /// Defines the types of files that affects to the UI.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// The unsupported file type.
        /// </summary>
        eNotSupport,
        /// <summary>
        /// The file node.
        /// </summary>
        eFile,
        /// <summary>
        /// The folder node.
        /// </summary>
        eFolder,
        /// <summary>
        /// The drive node.
        /// </summary>
        eDrive,
        /// <summary>
        /// The my-computer node.
        /// </summary>
        eMyComputer,
        DIRECTORY = eFolder
    }

    /// <summary>
    /// Defines the types of phone's drives.
    /// </summary>
    /// <summary>
    /// Result of the device file service's calls (SetSecureTime, ...): S_OK when it went well.
    /// </summary>
    public enum ERRORCODE
    {
        S_OK = 0
    }

    /// <summary>
    /// Answers of the device file service's IsExistFileInDevice, which gives 0 when the file is
    /// not there or there is no service.
    /// </summary>
    public static class FileRepository
    {
        public enum EXIST_FILE
        {
            EXIST_FILE_SAME_NAME = 1
        }
    }

    public enum PhoneDriveTypes
    {
        /// <summary>
        /// The phone's internal memeory.
        /// </summary>
        Internal,
        /// <summary>
        /// The phone's external memeory.
        /// </summary>
        External,
        PHONE = Internal,
        REMOVABLE = External
    }
}
