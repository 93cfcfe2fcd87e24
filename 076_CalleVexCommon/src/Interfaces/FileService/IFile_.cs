namespace CalleVex.Common.Interfaces.FileService
{
    /// <summary>
    /// PCStudio IFileObject
    /// 100mb 이상 처리
    /// Encrytion
    /// 필요 데이터
    /// UnicodeWString
    /// unsigned long m_begin, m_end                    
    /// </summary>
    public interface IFile_ : IFileSystemObject_
    {
        ulong FileSize { get; }

        /// <summary>
        /// localFilePath is the path on the PC; Read copies the file from the device to it, and
        /// Write copies from it to the device.
        /// </summary>
        void Read(string localFilePath, ref IFileJob_ fileJob);
        void Write(string localFilePath, ref IFileJob_ fileJob);
    }
}
