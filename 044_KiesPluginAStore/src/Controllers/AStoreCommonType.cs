/*
 * Shared enumerations, a popup result delegate and a download item interface for the store
 * plugin's windows, account forms, sideloading and download views; none of them holds state or
 * requires a call order.
 */
using System.Windows;

namespace Kies.Plugin.AStore.Controllers {
    #region Windows

    #region Layer popup

    /// <summary>
    /// None comes first, so a default or unset ControlStyle value reads as None; members carry no
    /// explicit values, so inserting one renumbers every later member.
    /// </summary>
    public enum ControlStyle {
        None,
        Detail,
        CoverFlow,
        List,
        WishList,
        Purchase,
        Downloads,
        PopUp,

        Main,
        Temp,
    }

    /// <summary>
    /// AStorePluginWindow popup result event handler
    /// </summary>
    /// <param name="result"> popup result</param>
    public delegate void MessageBoxLayerPopupResultEventHandler(MessageBoxResult result);

    #endregion

    #region AStorePluginWindow

    /// <summary>
    /// a-store tab types
    /// </summary>
    public enum AStoreTabTypes {
        /// <summary>
        /// ApplicationStore is fixed at 0 and MyDownloads follows as 1, so a default-initialized
        /// tab value selects ApplicationStore.
        /// </summary>
        ApplicationStore = 0,
        MyDownloads
    }

    #endregion

    #endregion


    #region User management

    /// <summary>
    /// Disclaimer type
    /// </summary>
    public enum DisclaimerType {
        Checked,
        UnChecked,
        VersionUpdated,
        AllCheck
    }

    public enum AStoreUserLoginState {
        Login,
        Logout,
        SignedIn
    }

    #region AccountInfo

    public enum ErrorFlag {
        NoError,
        InvalidEmailAddress,
        EmailAddressAlreadyUsed,
        InvalidPassword,
        PasswordDidntMatch,
        RequiredFieldsMustFill,
        TermsAndContitions,
        InvalidFirstName,
        InvalidLastName,
        InvalidBirthday,
        InvalidBirthdayUnder14,
        InformationConditions,
        PrestoConditions,
        InvalidSsn
    };

    /// <summary>
    /// Error Mode 종류
    /// </summary>
    public enum ErrorMode {
        /// <summary>
        /// Numeric values line up with ErrorFlag only from AlreadyUsed (2) through
        /// InvalidBirthdayUnder14 (10); for example value 11 is InformationConditions in ErrorFlag
        /// but ValidEmail here, so a plain cast between the two enums changes meaning outside that
        /// range.
        /// </summary>
        InvalidEmail,
        Card,
        AlreadyUsed,
        InvalidPassword,
        DifferentPasswords,
        RequiredField,
        TermsAndConditions,
        InvalidFirstName,
        InvalidLastName,
        InvalidBirthday,
        InvalidBirthdayUnder14,
        ValidEmail,
        InformationConditions,
        PrestoConditions,
        InvalidSsn
    }

    #endregion

    #endregion

    #region Mutli Combo Box

    public enum MultiComboBoxChoiceData {
        None,
        Year,
        Month,
        Day,
        National,
        Phone,
        Card,
        YearOfCard,
        MonthOfCard
    }

    #endregion

    #region Message

    /// <summary>
    ///     EmptyMsgCtrl의 IconMode 종류
    /// </summary>
    public enum EmptyMsgCtrlIconType {
        Normal,
        None,
        Only,
        Show
    };

    public enum EmailRecommendErrorMsgPropType {
        EMailErrMsg,
        SenderNameErrMsg,
        OptMsgErrMsg,
        RequiredFieldErrMsg
    }

    #endregion

    #region SideLoading

    /// <summary>
    /// User선택 단말기, 연결 단말기 상태 타입
    /// </summary>
    public enum SelectedPhoneStatus {
        /// <summary>
        /// NoneOrAll is pinned to 0 and is therefore the default value; it is a different member
        /// from None, which falls at 5.
        /// </summary>
        NoneOrAll = 0,
        UserSelected,
        DeviceConnected,
        NoItems,
        NoSelectedPhone,
        None,
        NotRegistered
    }

    /// <summary>
    /// None is first and thus the default for an unassigned sideloading status.
    /// </summary>
    public enum SideLoadingStatus {
        None,
        Installed,
        NotInstalled,
        Ready,
        Download,
        Sideloading,
        Install,
        Error,
        Cancel,
        NotAvailableToDownload
    }

    public enum AndroidGuidPopupType {
        DEVICE_CONNECTED,
        INSTALL_STARTED,
        USER_SELECTED,
    }

    #endregion

    #region MyDownloads

    public enum DownloadManagerType {
        /// <summary>
        /// Values run DownloadStatus 0, MyDownloads 1, Both 2; Both is a separate member rather
        /// than a combination of flags.
        /// </summary>
        DownloadStatus = 0,
        MyDownloads,
        Both,
    }

    public enum AStoreWebDownloadStatus {
        Downloading,
        DownloadSuccess,
        DownloadFail,
    }

    #endregion

    #region ETC

    public partial interface IDownloadStatusItem {
        /// <summary>
        /// Read-only key per download item; the interface is partial, so other declarations of it
        /// may add members.
        /// </summary>
        string GetItemKey { get; }
    }

    public enum StoreState {
        NotInitialized,
        PluginInitialized,
        StoreInitializing,
        StoreInitialized
    }

    public enum PersonalizeInfo {
        PersonalProfile,
        PurchaseHistoryList,
        WishList,
        MyCouponList,
        QnAList,
    }

    public enum CoverflowDisplayType {
        TopFree,
        TopPaid,
    }

    public enum WaitingItemMode {
        FreeMode,
        PaidMode,
        ReDownMode,
    }

    public enum BgTypes {
        None,
        Dark,
        Light,
        Transparent,
    }

    public enum PagingButtonMode {
        PreviewImage,
        PreviewText,
        Paging,
        NextImage,
        NextText,
    }

    #endregion
}
