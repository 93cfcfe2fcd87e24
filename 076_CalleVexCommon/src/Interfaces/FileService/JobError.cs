namespace CalleVex.Common.Interfaces.FileService
{
    /// <summary>
    /// 응용프로그램 작업상태
    /// .NET BackgroundWorker
    /// .PC Studio DefaultError
    /// DIRECTORY_NOT_EMPTY 처리 목록화
    /// </summary>
    public enum JobError
    {
        /// <summary>
        /// None is the zero value, separate from Success, so a job whose Error has not been set
        /// does not read as successful.
        /// </summary>
        None,
        Success,
        Fail,
        /// <summary>
        /// Busy is returned while another operation is in progress.
        /// </summary>
        Busy,           // 다른 Operate 진행 
        NotSupported,
        Unexpected,
        DeviceDisconnected, //Run Down
        NotEnoughDisk,
        Protected,
        PathNotFound,
        NotJoinDosirak, //로우데이터 다운로드
        // Names the CalleVex.UI code uses.
        SkippedFile,
        NOT_ALLOWED_FILENAME,
        Not_Exist_Housing_ID,
        Canceled,
        LengthError,
        FileExist,
        NotEnoughMemory,
        // Names the to-web dialog uses.
        Cancel = Canceled,
        // Names that the video player uses: no error, files skipped, and a name that was taken.
        NONE = None,
        NoError = None,
        WARNING = SkippedFile,
        SameNameExist = FileExist,
        // Name that the music player uses for a target that was there and is replaced.
        OVERWRITE = FileExist,
        // Name that the image viewer uses for a job that ended on an exception.
        ExceptionRaised = Unexpected,
        // Name that the image editor uses for a job that ended with files skipped.
        MinorError = SkippedFile,
        // Names the main stage's My Computer (092) uses: access refused, and a name the file system
        // does not allow.
        PermissionDenied = Protected,
        InvalidFilename = NOT_ALLOWED_FILENAME
    }
}
