namespace CalleVex.Common.Interfaces.FileService
{
    /// <summary>
    /// 디바이스 드라이브
    /// .NET IFolder_
    /// .NET IFileInfo_
    /// .PC Studio 기능  
    /// JobError FmtChangeJson (string path, uint nCommand, string json);
    /// string FmtGetInfo (string hostpath, string hostfilename, string devfilename, int option);
    /// List&lt;string&gt; GetRecoveryImg ();
    /// bool StopImgLoad ();
    /// string GetDeviceStatusJson ();
    /// string GetDeviceProfileJson ();
    /// string GetBackupRestoreTarget ();
    /// bool DummyInitTransferDriver (OperationMode mode);
    /// uint GetDevReadingSpeed ();
    /// device/image information
    /// string GetDriveType ();
    /// string GetSIMPath ();
    /// uint GetDriveAvailableSpace ();
    /// GetDriveTotalSize
    /// string GetImagePath ();
    /// string GetRootPath ();
    /// string GetPhonePath ();
    /// string GetContentPath ();
    /// string GetWorkingPath (IDevice_ device);
    /// uint GetImgReadingSpeed ();
    /// </summary>
    public interface IDrive_ : IFolder_, IFileSystemObject_
    {
        /// <summary>
        /// Both sizes are in the same unit, so FreeSpace should never be larger than DriveSpace.
        /// </summary>
        ulong DriveSpace { get; }
        ulong FreeSpace { get; }
    }
}
