/*
 * Popup identifiers numbered 0 to 22 in declared order, grouped by blank lines.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum PopupName
    {
        /// <summary>
        /// With no None member, an unset PopupName field equals Disclaimer rather than meaning no
        /// popup.
        /// </summary>
        Disclaimer,
        CurrentStore,

        SelectPhone,

        SignIn,
        SignUp,
        SignInMobileDotCom,
        SignInOtherChannelMember,
        SignInODCMember,
        CardSetting,
        SignUpSuccess,
        ChangePassword,
        NoRegisteredPhone,
        FindInfo,

        PurchaseNPayment,

        MyDownProperties,
        MyDownDeleteApps,

        ProgressPopup,
        ProgressPopupForWebDownload,

        EligibleItems,

        Receipt,

        DeviceSelection,

        CheckingAccount,

        /// <summary>
        /// Last member, with value 22.
        /// </summary>
        PrePaidCardSetting
    }
}
