namespace CalleVex.Common.Interfaces.FileService
{
    using System;

    /// <summary>
    /// .NET IDisposable
    /// .PC Studio 기능
    /// 파일 시스템 인터페이스 
    ///  Device 
    /// DWORD m_did  
    /// m_pMutex
    /// Drive
    /// IFolder *
    /// list&lt;IFileJob *&gt; m_jobs
    /// unsigned m_jobCount
    /// map&lt;unsigned, IDevice_ &gt; m_device
    /// GetDeviceCount  
    /// GetDevice       
    /// 
    /// Notify Event
    /// CreateObject    DWORD did, const string  target
    /// DeleteObject    DWORD did, const string  target worker thread / 순차적 실행 / cancel     
    /// FormatVolume    DWORD did, ulong ulTargetVolume
    /// ChangeObjectAttributes   DWORD did, string target, DWORD dwAttributes 
    /// ChangeObjectTimes       DWORD did, string target, const SYSTEMTIME &amp;tmCreate, const SYSTEMTIME &amp;tmAccess, const SYSTEMTIME &amp;tmWrite
    /// ChangeLocale          DWORD did, ulong codepage
    /// ListFindFile_Recursive   DWORD did, const string path, const string name, list&lt;string&gt; &amp; paths
    /// ListFindFile_Exactness   DWORD did, const string path, const string name, list&lt;string&gt; &amp; paths
    /// DirectoryExists         DWORD did, const string path
    /// FileExists              DWORD did, const string path
    /// GetFileInfo             DWORD did, const string path, FILE_INFO &amp; info const;    
    /// GetParentPath             const string &amp; path
    /// GetAbsoluteFilename       const string &amp; path
    /// BlockingListUp           unsigned did, const string path, map&lt;label IFileSystemObject*&gt;&amp; nodes, unsigned label
    /// BlockingRenameObject    unsigned nDeviceID, const string srcPath, const string dstPath
    /// BlockingDeleteObject    unsigned nDeviceID, const string target
    /// BlockingCopyTo          unsigned nDeviceID, const string srcPath, const string dstPath
    /// BlockingMakeDirectory   unsigned nDeviceID, const string target
    /// BlockingTransfer        unsigned nDeviceID, const string source, const string target
    /// BlockingInitTransfer    unsigned did, string source, string target, EnumAccessMode flag
    /// BlockingFinalizeTransfer  unsigned nDeviceID, dasf::IWriter *writer
    /// GetImageRoot            unsigned nDeviceID
    /// GetPhoneRoot            unsigned nDeviceID
    /// GetContentRoot          unsigned int nDeviceID
    /// SetImageRoot            unsigned int nDeviceID, const string root
    /// SetPhoneRoot(WCHAR *targetDrive)
    /// SetPhoneRoot            const string root
    /// SetContentRoot          unsigned int nDeviceID
    /// GetDriveReadandFreeSize unsigned int nDeviceID
    /// GetDriveType            unsigned int did, const string path
    /// GetDriveReadingSpeed    unsigned int did
    /// GetAllProperty          const string json
    /// ParseDirectory          const string path
    /// BlockingFormatRootPath  unsigned did, const string path, unsigned option, unsigned password    
    /// IsDeviceActive          DWORD nDeviceID
    /// </summary>
    public interface IFileService_ : IDisposable
    {
        // 파일 처리는 비동기방식으로 처리 
        // 3.0 이상 디바이스만 처리 , COTA 단말은 실제 폴더 존재 
        event EventHandler<FSObjectEventArgs> FSObjectCreated;
        event EventHandler<FSObjectEventArgs> FSObjectDeleted;
        event EventHandler<FSObjectEventArgs> FSObjectChanged;

        /// <summary>
        /// The ForMyComputer events are a second set that reports changes for the local computer.
        /// </summary>
        event EventHandler<FSObjectEventArgs> FSObjectCreatedForMyComputer;
        event EventHandler<FSObjectEventArgs> FSObjectDeletedForMyComputer;
        event EventHandler<FSObjectEventArgs> FSObjectChangedForMyComputer;
    }
}
