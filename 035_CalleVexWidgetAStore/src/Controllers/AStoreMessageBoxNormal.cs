/*
 * Kinds of ordinary message box, numbered from 0 in declared order: error messages first, then
 * download-list, device, profile, comment and purchase notices, split into groups by blank lines.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreMessageBoxNormal
    {
        //[ Application Store(AStore)에서 필요한 명령어는 여기부터 추가
        NormalError,
        NetworkError,
        DisconnectError,
        ExceedMaxAppCountError,
        InstallingOtherAppError,
        InsufficientMemoryError,
        LicenseFileError,
        UserCancelError,
        UnsablePackageError,
        InstallError,
        DownloadExpiredError,
        AirPlaneModeError,
        ErrorMessage,
        DeviceNotConnected,
        NotServiceStore,
        ConflictVersion,

        DeleteMyDownApp,
        DeleteMyDownMultipleApp,
        KillProcess,

        PasswordChanged,
        IncompatibleApp,
        NotSupportedApp,
        NotSupportedDevice,
        InvalidConnection,

        InvalidNameField,
        InvalidPassword,
        AllFieldsRequired,
        ConfirmModifyProfile,

        /// <summary>
        /// Two members sharing one line still take consecutive values, like the rest.
        /// </summary>
        ReceiptEmailSend, RegisterSuccess,

        AlreadyInWishlist,

        ConfirmSubmitComment,
        ConfirmDeleteComment,
        ConfirmModifyComment,

        SpecialCharComment,
        ProhibitComment,
        NotSupportedProduct,
        WaitingService,
        SessionDisconnect,
        CreditCardCannotUsed,
        AlreadyBought,
        OverMaxJobCount,
        InsufficientDiskSpace,
        /// <summary>
        /// The two blank lines that follow add no member and leave numbering unchanged.
        /// </summary>
        ReceiptPrintError,


        /// <summary>
        /// ConfirmDeleteEasyBuy is last and holds the highest value; members added after it keep
        /// every earlier value unchanged.
        /// </summary>
        ConfirmDeleteEasyBuy

        //]
    }
}
