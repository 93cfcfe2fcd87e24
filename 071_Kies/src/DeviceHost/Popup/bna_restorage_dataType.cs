using System;
using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace DeviceHost.Popup
{
    /// <summary>
    /// What to do with an item that already exists on the target. None is set to 4, so the values 0
    /// to 2 stay as they are and 3 is left unused.
    /// </summary>
    public enum DuplicateOption
    {
        OverWrite,
        Add,
        Exclude,
        // Deletes the matching items on the phone; the source item is still added.
        Remove = 3,
        None = 4
    }
}

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// Steps of a popup wizard, in the order they are shown.
    /// </summary>
    public enum StepLevel
    {
        Step1,
        Step2,
        Step3
    }

    /// <summary>
    /// State of one restore item. Failed, ItemOverFlow and DiscFull all count as failures; Excluded
    /// marks an item left out on purpose.
    /// </summary>
    public enum RestoreState
    {
        None = 0,	//아직 시작하지 않음.
        Ready,	//전송 준비. progress 시작 하기 전 상태.
        Restoring, //전송중.
        Success,	//성공.
        Failed, //실패.
        ItemOverFlow, //실패
        DiscFull, //실패
        Cancel, //Cancel restore.
        Excluded,
    }

    /// <summary>
    /// Why a backup failed; None, with value 0, means no failure.
    /// </summary>
    public enum BackUpFailList
    {
        None = 0,
        Make_SBU_FAIL,
        Backup_ready_FAIL,
        File_Transfer_FAIL,
        Device_Disconnect_FAIL,
        Listing_FAIL,
        NoSDCard_FAIL,
        UnExpectedError_FAIL
    }

    /// <summary>
    /// Progress of building the backup package.
    /// </summary>
    public enum SbuPackaging
    {
        NotStarted,
        Running,
        Complete
    }

    /// <summary>
    /// Called once the application restore check popup closes, carrying the user's choice.
    /// </summary>
    public delegate void ApplicationRestoreVerifyPopupClosed(ApplicationRestoreVerifyPopupResult result);

    public enum ApplicationRestoreVerifyPopupResult
    {
        Cancel,
        Retry,
        Skip
    }

    /// <summary>
    /// Backup counterpart of RestoreState, keeping the same order of members, except that Transfer
    /// stands where Restoring is.
    /// </summary>
    public enum BackupState
    {
        None = 0,
        Ready,
        Transfer,
        Success,
        Failed,
        ItemOverFlow,
        DiscFull,
        Cancel,
        Excluded
    }

    /// <summary>
    /// Index of each backup and restore category. The values 0 to 25 follow declaration order, so
    /// new members go at the end. The order differs from RestoreUIIndex, so a value of one cannot
    /// be used as the other.
    /// </summary>
    public enum BnRIndex
    {
        Phonebook,
        Calendar,
        Memo,
        Task,
        SPlanner,
        Message,
        Email,
        Configuration,
        Bookmark,
        Minidiary,
        Music,
        Photo,
        Video,
        Others,
        Account,
        Network,
        Call,
        Application,
        Navigation,
        DRM,
        PenMemo,
        EBook,
        SMemo,
        SNote,
        SMemo2,
        TMemo2
    }

    /// <summary>
    /// Calendar entry types as bit flags; each is a power of two, so types combine, for example
    /// APPOINTMENT | PRIVATE = 17.
    /// </summary>
    public enum CalendarDetail
    {
        CALENDAR_TYPE_APPOINTMENT = 1,
        CALENDAR_TYPE_ANNIVERSARY = 2,
        CALENDAR_TYPE_HOLLIDAY = 4,
        CALENDAR_TYPE_IMPORTANT = 8,
        CALENDAR_TYPE_PRIVATE = 16,
        CALENDAR_TYPE_MISCELIANEOUS = 32,
        CALENDAR_TYPE_TASK = 64,
        CALENDAR_TYPE_MEMO = 128
    }

    /// <summary>
    /// Drive names, content names and status codes used by backup and restore.
    /// </summary>
    internal static class Constants
    {
        public const string BackupCallbackStatusString = "_listAllFiles is empty";
        public const string DriveHiddenNameApplication = "app";
        public const string DriveHiddenNameBada = "bada";
        public const string DriveHiddenNameJava = "java";
        public const string DriveHiddenNameBnRJava = "bnr_java";
        public const string DriveHiddenNameDRM = "drm";
        public const string DriveHiddenNameETC = "etc";
        public const string DriveHiddenNameBnRApp = "bnr_app";
        public const string DriveHiddenNameBnRDRM = "bnr_drm";
        public const string DriveNameInternal = "internal";
        public const string DriveNameExternal = "external";
        public const string DriveNameSystem = "system";
        public const string DriveNameWidget = "widget";
        public const string DriveNameEXternalCard = "card";
        public const string DriveNameOSP = "osp";
        public const string DriveHiddenNameIntSys = "intsys";
        public const string DriveHiddenNameExtSys = "extsys";
        public const string DriveNamePhone = "phone";

        /// <summary>
        /// Status codes for whether a backup can be made. Values 2 to 5 have no name here.
        /// </summary>
        public const uint BackupAvailable = 0;
        public const uint BackupUnavailable = 1;
        public const uint BackupNotEnoughMemory = 6;

        public const string BnRContentNameImage = "photo";
        public const string BnRContentNameMusic = "music";
        public const string BnRContentNameVideo = "video";
        public const string BnRContentNameOther = "other";
        public const string BnRApplicationTypePreload = "preload";

        /// <summary>
        /// Loading phases come in pairs: even values are list loading and the odd value that
        /// follows is detail loading for the same platform, for example bada list 0 and bada detail
        /// 1.
        /// </summary>
        public const int BnRAppListLoadingBada = 0;
        public const int BnRAppListLoadingJava = 2;
        public const int BnRAppListLoadingWidget = 4;
        public const int BnRAppDetailLoadingBada = 1;
        public const int BnRAppDetailLoadingJava = 3;
        public const int BnRAppDetailLoadingWidget = 5;

        /// <summary>
        /// Display names are limited to 20 characters and folder paths to 250.
        /// </summary>
        public const int MaxDisplayNameLength = 20;
        public const int MaxFolderLength = 250;

        /// <summary>
        /// Platform names, used as plain strings.
        /// </summary>
        public const string bada = "bada";
        public const string slp = "slp";
        public const string android = "android";
    }

    /// <summary>
    /// Workspace that imports one kind of personal data during a transfer from another phone.
    /// Import returns whether it started, Cancel stops it, and EndTransfer closes the transfer.
    /// Progress is read from ItemsCount against MaxItemCount.
    /// </summary>
    public interface IPimsWorkSpaceVMForMDG
    {
        event Action<IService, ServiceState, EventArgs> OnServiceStateChanged;

        ServiceState State { get; }

        bool Import();

        void Cancel();

        int MaxItemCount { get; }

        int ItemsCount { get; }

        void EndTransfer();

        IService CurrentService { get; }
    }

    public enum MDGResult
    {
        None,
        Success,
        Failed,
        Cancel
    }

    internal enum MDGStep
    {
        Step1,
        Step2,
        Step3,
        Step4
    }

    /// <summary>
    /// Same steps as MDGStep, plus StepCancel for a cancelled flow.
    /// </summary>
    public enum MDGStepState
    {
        Step1,
        Step2,
        Step3,
        Step4,
        StepCancel
    }

    /// <summary>
    /// Chooses the progress bar: NormalProgress for a bar with measured progress, WaitingProgress
    /// for a wait indicator.
    /// </summary>
    public enum ProgressBarSelect
    {
        NormalProgress,
        WaitingProgress
    }

    /// <summary>
    /// Kinds of application that can be restored.
    /// </summary>
    public enum RestoreAPPIndex
    {
        APPLICATION,
        JAVA,
        WIDGET
    }

    /// <summary>
    /// Why a restore failed; None, with value 0, means no failure.
    /// </summary>
    public enum RestoreFailList
    {
        None = 0,
        Parse_SBU_FAIL,
        Restore_ready_FAIL,
        File_Transfer_FAIL,
        Device_Disconnect_FAIL,
        NoSDCard_FAIL,
        UnExpectedError_FAIL,
        Device_Memory_Full
    }

    public enum RestoreItemType
    {
        Pims,
        Multimedia
    }

    /// <summary>
    /// Media setting slots for restore. This list has MUSICPLAYLIST, which SettingsIndex does not,
    /// so values from PHOTOSETTING onward differ by one between the two enums.
    /// </summary>
    public enum RestoreSettingIndex
    {
        MUSICSETTING,
        MUSICPLAYLIST,
        PHOTOSETTING,
        VIDEOSETTING,
        OTHERSETTING,
        EBOOKSETTING
    }

    public enum RestoreStep
    {
        Step1,
        Step2,
        Step3,
        Step4
    }

    /// <summary>
    /// Order of categories on the restore screen. It is not the same order as BnRIndex.
    /// </summary>
    public enum RestoreUIIndex
    {
        PHONEBOOK,
        CALENDAR,
        TASK,
        SPLANNER,
        MEMO,
        BOOKMARK,
        MESSAGE,
        EMAIL,
        ACCOUNT,
        CONFIGURATION,
        NETWORK,
        CALL,
        MINIDIARY,
        PENMEMO,
        MUSIC,
        PHOTO,
        VIDEO,
        OTHERS,
        APPLICATION,
        DRM,
        NAVIGATION,
        EBOOK,
        SMEMO,
        SNOTE,
        SMEMO2,
        TMEMO2,
        Application = APPLICATION
    }

    public enum SettingsIndex
    {
        MUSICSETTING,
        PHOTOSETTING,
        VIDEOSETTING,
        OTHERSETTING,
        EBOOKSETTING
    }

    /// <summary>
    /// Which linked content a planner item has; SMEMO_IMAGE_SNOTE means it has both.
    /// </summary>
    public enum SplannerLinkedList
    {
        NONE,
        SMEMO_IMAGE,
        SNOTE,
        SMEMO_IMAGE_SNOTE
    }

    /// <summary>
    /// NONE is -1, so Music starts at 0 and the values can index a file list directly.
    /// </summary>
    public enum TargetFileListIndex
    {
        NONE = -1,
        Music,
        Photo,
        Video,
        Other,
        Application,
        Navigation,
        DRM,
        Ebook,
        SNote,
        SMemo2,
        TMemo2
    }

    public enum TransferResult
    {
        None,
        Success,
        Failed,
        Cancel
    }
}

namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
    //20130717 for VideoList item state 
    public enum VideoTransferFlags
    {
        NOTTRANSFER,
        CONVERT, //Video converting item
        NOTCONVERTDEVICE,//exist in device
    }
}
