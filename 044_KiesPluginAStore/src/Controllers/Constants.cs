/*
 * Enumerations shared by the store plugin's controllers and views; members without an explicit
 * value count up by one from the previous member.
 */
namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// None is 0, so INIT is 1 and PPC_NOT_REGISTERED is 5; a zeroed field of this type reads as
    /// None.
    /// </summary>
    public enum AStoreChinaSelectCase
    {
        None = 0,
        INIT,
        CYBERCASH_REGISTERED,
        CYBERCASH_NOT_REGISTERED,
        PPC_REGISTERED,
        PPC_NOT_REGISTERED,
    }

    /// <summary>
    /// WebServer is 0 and is therefore the value of any unassigned field of this type.
    /// </summary>
    public enum AStoreDataRepository
    {
        WebServer = 0,
        LocalDB = 1,
    }

    /// <summary>
    /// None (0) is the default; the other members count 1 to 6 in declaration order, so
    /// EXPIRED_RENT is 6.
    /// </summary>
    public enum AStoreDetailViewType
    {
        None = 0,
        BEFORE_BUY,
        PERMANENT_BUY,
        WITHIN_TRY,
        EXPIRED_TRY,
        WITHIN_RENT,
        EXPIRED_RENT

    }

    /// <summary>
    /// Values are fixed at 0 to 5 and run in progress, success, failure, first for sideloading and
    /// then for installing.
    /// </summary>
    public enum AStoreInstallStatus
    {
        Sideloading = 0,
        SideloadingSuccess = 1,
        SideloadingFail = 2,
        Installing = 3,
        InstallSuccess = 4,
        InstallFail = 5
    }
    public enum AStoreItemButtonStatus
    {
        INSTALL = 0,
        UPDATE,
        EXPIRED
    }

    /// <summary>
    /// None is 0 and the default; counting on from it, NotCompatibleAccount works out to 5.
    /// </summary>
    public enum AStoreItemDimmedStatus
    {
        None = 0,
        DeviceNotConnected,
        NotCompatible,
        InstalledOtherDevice,
        NotCompatiblePlatformVer,
        NotCompatibleAccount
    }

    /// <summary>
    /// None is 4, not 0, so an unassigned field of this type reads as OK rather than None.
    /// </summary>
    public enum AStoreJobResult
    {
        OK = 0,
        RequestOK = 1,
        Canceled = 2,
        Failed = 3,
        None = 4
    }

    public enum AStoreMessageBoxEx
    {
        /// <summary>
        /// With no explicit values, ConflictAcount is 0 and StoreChange is 4.
        /// </summary>
        ConflictAcount,
        ChangeStore,
        CheckPlatformVer,
        ChangeStoreAskSignOut,
        StoreChange
    }

    public enum AStoreMyDownFilter
    {
        All = 0,
        ReadToUpdate = 1,
        NotInstalled = 2
    }

    public enum AStoreMyDownSort
    {
        RecentlyDownloaded = 0,
        Alphabetical = 1,
        RecentlyUpdated = 2
    }

    public enum AStoreOtherChannel
    {
        ODC = 0,
        OSP,
        Seller
    }

    public enum AStorePaymentMethodKr
    {
        NOT_SELECTED = 0,
        MOBILE_PAYMENT = 1,
        INICIS_CREDIT_CARD = 2
    }

    public enum AStorePopupIs
    {
        DeviceSelection = 0,
        ProcessAlive,
        InstallWM,
        WebDownloadWM
    };

    public enum AStorePpcPopupType
    {
        Default = 0,
        MyProfile,
        MyProfileEdit,
        ByPurchaseNPayment
    }

    public enum AStoreProductBizType
    {
        FREE = 0,
        PAID = 1,
        TRY = 2,
        RENT = 3
    }
    
    public enum AStoreRollbackType
    {
        PlguinInit = 0,
        StoreInit,
        HomeInit
    }

    /// <summary>
    /// How a layer popup is framed: with a title bar (with or without its close button), without
    /// one over the whole area, or as the promotion popup.
    /// </summary>
    public enum LayerPopupStyle
    {
        Title,
        TitleNonClose,
        NonTitleFull,
        Promotion
    }

    /// <summary>
    /// The kind of option detail a direct navigation opens. No caller names a value yet.
    /// </summary>
    public enum AStoreOptionNormalType
    {
    }

}
