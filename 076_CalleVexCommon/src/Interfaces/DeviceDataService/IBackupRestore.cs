using System;

using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    /// <summary>
    /// Backup and restore each run as a sequence of Ready, Start, then Finish or Cancel steps, with
    /// a separate track for the phonebook.
    /// </summary>
    public interface IBackupRestore
    {
        event EventHandler<BackupRestoreEventArgs> BackupRestoreEvent;
        event EventHandler<BackupRestoreEventArgs> BackupRestoreEventPhonebook;

        /// <summary>
        /// uFlag combines BackupRestoreContent bits; for example PHONEBOOK|SMS gives 0x44.
        /// </summary>
        void BackupStart(uint uFlag);
        void BackupFinish();
        void BackupCancel();

        void RestoreReady(string sParam);
        void RestoreStart(bool busy);
        void RestoreFinish();
        void RestoreCancel();

        void PhonebookBackupStart();
        
        void PhonebookRestroeReady(string path);
        void PhonebookRestoreStart();
        void PhonebookRestoreCancel();

        bool Init(IDeviceConnection connection, BackupRestoreMode mode);
        bool Init(IDeviceConnection connection, BackupRestoreMode mode, BackupRestoreContent content);
        
        void DeInit();
        void DeInitPhonebook();
        void Dispose();
    }

    /// <summary>
    /// Single-bit flags that can be combined with OR; UNKNOWN, 0xFFFF, sets the low 16 bits and so
    /// covers every defined category.
    /// </summary>
    public enum BackupRestoreContent : int
    {
        /// <summary>
        /// 설정정보
        /// </summary>
        CATEGORY_CONFIGURATION = 0x00000001,
        /// <summary>
        /// 웹하드에 무선인터넷 즐겨찾기 정보 요청 
        /// </summary>
        CATEGORY_BOOKMARK = 0x00000002,
        /// <summary>
        /// 주소록 데이터
        /// </summary>
        CATEGORY_PHONEBOOK = 0x00000004,
        /// <summary>
        /// 스케쥴 정보
        /// </summary>
        CATEGORY_CALENDAR = 0x00000008,
        /// <summary>
        /// 메모 정보
        /// </summary>
        CATEGORY_MEMO = 0x00000010,
        /// <summary>
        /// MMS 정보
        /// </summary>
        CATEGORY_MMS = 0x00000020,
        /// <summary>
        /// SMS 정보
        /// </summary>
        CATEGORY_SMS = 0x00000040,
        /// <summary>
        /// 전자우편 정보
        /// </summary>
        CATEGORY_EMAIL = 0x00000080,
        /// <summary>
        /// 음악 파일
        /// </summary>
        CATEGORY_MUSIC = 0x00000100,
        /// <summary>
        /// 사진 파일
        /// </summary>
        CATEGORY_PHOTO = 0x00000200,
        /// <summary>
        /// 영상 파일
        /// </summary>
        CATEGORY_VIDEO = 0x00000400,
        /// <summary>
        /// JAVA, Native 어플
        /// </summary>
        CATEGORY_APPLICATION = 0x00000800,
        /// <summary>
        /// 여타파일
        /// </summary>
        CATEGORY_ETC = 0x00001000,
        /// <summary>
        /// 증분백업 요청을 받았을 때 변경여부 반환 시 사용
        /// </summary>
        CATEGORY_UNKNOWN = 0xFFFF,
        // Names that the device data service uses.
        Contact = 65536,
        Message = 65537,
        Picture = 65538,
        Schedule = 65539,
        // Every content (a choice of the easy start backup and restore).
        All = 65540
    }

    /// <summary>
    /// The Unexpected values describe a close the user did not ask for, and the ByUser values one
    /// the user started.
    /// </summary>
    public enum ClosingActionType
    {
        None,

        Unexpected_AskSave,

        Unexpected_AskSave_Async,

        Unexpected_ForceSave,

        Unexpected_PassSave,

        ByUser_AskConfirm,

        ByUser_AskConfirmToCancelTransaction,
        // Names that the device data service uses.
        CLOSED,
        CLOSED_BY_USER,
        DIRECTKILL,
        FORCE,
        SYNCING_FROM_CRUSH,
        USERCLOSING,
        // Names the CalleVex.UI code uses.
        Finished,
        Canceled,
        ForceDiscconnected,
        Discconnected,
        UnknownClosing,
        TransferFailed,
        // Names that the memo widget uses.
        RELEASE_OR_DELETE,
        CLOSE,
        ASK_TRANSFERING,
        ASK_SAVE_CONNECTION,
        ASK_RELEASE_CONNECTION,
        ASK_DELETE_CONNECTION
    }

    public enum ClosingResponseType
    {
        None,

        Save,

        DontSave,

        Cancel,
        // Names that the device data service uses.
        APPEND,
        CancelCloseAndCloseDevice,
        NOTSAVEALL,
        OK,
        SAVEALL,
        UPDATE,
        // Names that the widgets use.
        Completed,
        Canceled,
        CLOSED_NOT_SAVED,
        // Names that the message viewer uses.
        CloseAnywayClose,
        AbortClose,
        RequestedClose,
        // Names that the memo widget uses.
        DONT_SAVE = DontSave,
        CANCEL = Cancel,
        SAVE = Save,
        NONE = None
    }

    public enum BackupRestoreMode
    {
        ModeBackup,
        ModeRestoreReady,
        ModeRestoreStart,
        ModeRestoreCancel,
        // Names that the device data service uses.
        ConnectPhone,
        ExecuteAll,
        Overwrite,
        Restore,
        // Names the CalleVex.UI code uses.
        PB_Backup
    }

    /// <summary>
    /// The gap before Exception, 201, and Reboot, 202, keeps the codes sent by the device apart
    /// from the local states.
    /// </summary>
    public enum BackupRestoreState
    {
        //읽기 쓰기 성공
        Success,

        //읽기 쓰기 실패
        Failed,

        //읽기 쓰기 중
        Busy,

        //추가 시 용량 초과
        OverFlow,

        //삭제할 파일이 없음
        OverSize,

        //단말에서 예외 발생
        Exception = 201,

        //복원시 단말 재부팅 요청
        Reboot = 202,
        // Names that the device data service uses.
        Done = 203,
        Error = 204,
        Finish = 206,
        None = 207,
        ProgressState = 208,
        TransferState = 209,
        // Names the CalleVex.UI code uses.
        Start,
        Ready
    }

    /// <summary>
    /// isEnd says whether this is the final callback of an action.
    /// </summary>
    public delegate void ActionResultHandler(bool isEnd);
}
