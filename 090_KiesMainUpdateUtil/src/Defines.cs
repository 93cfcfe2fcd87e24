/*
 * Defines the shared types of the update utility. It declares enums for the update stage, version
 * comparison, update outcome, URL query status and per-file install flags. It also declares a
 * struct that holds one file's names, paths, sizes, attribute bits and checksum, and delegate
 * types for progress and completion callbacks, of which the shown code raises only
 * FileDownloadEventHandler.
 */
namespace Kies.MainUpdate.Util
{
    /// <summary>
    /// 전체 화면 단게 정의
    /// </summary>
    public enum UPDATE_MODE
    {
        /// <summary>
        /// DONE_UPDATE is 0, so a zero-initialized UPDATE_MODE reads as done; the later members
        /// take 1 and 2 in declared order.
        /// </summary>
        DONE_UPDATE = 0,
        MAINSTAAGE_UPDATE,
        AGENT_UPDATE,
    }
    /// <summary>
    /// GetUpdateVersion함수의 반환 값
    /// </summary>
    public enum VERSION_RESULT
    {
        /// <summary>
        /// EQUALS is 0 and FAIL is 3, so a zero value means equal versions, not a failed
        /// comparison.
        /// </summary>
        EQUALS = 0,
        GREATER_THAN,
        LESS_THAN,
        FAIL,
    }
    /// <summary>
    /// UpdateClient의 Update함수의 반환값
    /// </summary>
    public enum UPDATE_RESULT
    {
        /// <summary>
        /// FAIL is 0, so a zeroed UPDATE_RESULT reads as a failure; the rest count up from 1 in
        /// declared order, ending with NETWORK_CONNECT at 8.
        /// </summary>
        FAIL = 0,
        COMPLETE_END,
        LOCALIS_LATEST,
        LOCALIS_OLD,
        NETWORK_DISCONNECT,
        SERVER_NOTFOUND,
        FILE_DOWN_FAIL,
        FILE_ACCESS_FAIL,
        NETWORK_CONNECT,
    }

    /// <summary>
    /// Values are explicit and spaced, so an integer cast to this enum matches a named member only
    /// for 200, 300, 400, 500 or 999.
    /// </summary>
    public enum URLREQUEST_RESULT
    {
        QUERY_SUCCESS = 200,
        QUERY_INVALIDE_VERSION = 300,
        QUERY_ERR_VERPARAM = 400,
        QUERY_ERR_MODEPARAM = 500,
        QUERY_FAIL = 999,
    };

    /// <summary>
    /// A mutable value type, so a copy made by assignment or argument passing changes independently
    /// of the original.
    /// </summary>
    public struct FileInfo_S
    {
        public string fileRealName;
        public string fileCabName;
        public string destFolder;
        public string filePath;
        public string downloadPath;
        public uint fileAttribute;
        public uint realSize;
        public uint cabSize;
        public uint CRC;
    }

    /// <summary>
    /// Each member is a distinct single bit, so several can be combined with bitwise OR into one
    /// uint and tested with AND; without a Flags attribute, ToString on a combination prints the
    /// number.
    /// </summary>
    public enum FILE_ATTRIBUTE
    {
        FCOPY = 0x00000001, // install file copy - fCopy  
        FREGISTER = 0x00000002, // install file is registered File - fRegister 
        FEXECUTE = 0x00000004, // install file is executed File - fExcute 
        FDELETE = 0x00000008, // install file delete 
        FSYSTEM32 = 0x00000010,
        FPROGRAMFILES = 0x00000020,
        FUSBDRIVER = 0x00000040,
        FXP = 0x00000080,
        FVISTA = 0x00000100,
        FX86 = 0x00000200,
        FX64 = 0x00000400,
        FAPPDATA = 0x00000800,
        FCOMMONAPPDATA = 0x00001000,
        FTRAYAGENT = 0x00002000,
        FSYMBIAN = 0x00004000,
        FWINDOWS = 0x00008000,
        FFUSAGENT = 0x00010000,
    }



    public delegate void InternetCheckEventHandler();
    public delegate void KillProccessCheckEventHandler(string processName);
    public delegate void DeleteFileCheckEventHandler(string fileName);
    public delegate void SilentInstallStartEventHandler(string version);
    public delegate void DownloadStartEventHandler(double downTotalSize, string version);
    public delegate void CabinetNextExtractEventHandler(string fileName);
    public delegate void FileDownloadStatusEventHandler(double downSize, string fileName);
    public delegate void FileSizeCheckEventHandler();
    public delegate void FileCopyCheckEventHandler();
    public delegate void InstallStartEventHandler(double installTotalCount);
    public delegate void InstallCopyEventHandler(string fileName);
    public delegate void InstallRunEventHandler(string fileName, bool isMarquee);
    public delegate void FileCheckStatusEventHandler(string fileName, int count, int totalCount);
    public delegate void FileRollBackStartEventHandler(double installTotalCount);
    public delegate void FileRollBackRunEventHandler(string fileName);
    public delegate void FileRollBackCompleteEventHandler();
    public delegate void HotFixInstallStartEventHandler();
    public delegate void HotFixInstallRunEventHandler();
    public delegate void HotFixInstallCompleteEventHandler();
    public delegate void CompleteEventHandler(uint endResult, string version, string verDiscription);
    public delegate void FileDownloadEventHandler(double downSize, string fileName);
}
