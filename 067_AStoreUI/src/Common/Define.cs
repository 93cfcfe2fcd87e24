/*
 * Holds shared enumerations: where a clicked alert text block appears, which validation failed,
 * and which error or status message to show. ErrorMode gives explicit numbers that mostly start
 * blocks of five. Any member without a number takes the previous member's value plus one.
 */
namespace AStoreUI.Common
{
    // Click시 AlertTextBlock을 표시해줄 발생위치
    public enum AlertTextBlockLocate
    {
        None,
        ProfileModify,
        ProfileModifyChangeCountry,
        ProfileModifyChangePassword,
        ReportAnIssue,
        PersonalProfile,
        PersonalProfileChangeCountry,
        MyCoupon,
        CouponeZone,
        EditPaymentInformation,
    }

    public enum ValidationMode
    {
        None,
        Email,
        PasswordInvalid,
    }

    public enum ErrorMode
    {
        None,

        FailedToInstall,
        MyApplicationPasswordChanged,
        CheckConnectivity,
        OnlyFirstInstalledPhone,
        SelectedApplicationExised,
        ModeError,
        DeletePhone,


        /// <summary>
        /// An explicit value restarts the count, so DidNotMatchEachOther becomes 12 and
        /// FailToChangePassword becomes 13.
        /// </summary>
        InvalidPassword = 11,
        DidNotMatchEachOther,
        FailToChangePassword,

        NoRegisteredPhone = 16,

        NormalCannotUsedCard = 21,
        EasyBuyCannotUsedCard,


        InvalidCouponNumber = 26,
        CannotUsedItem,
        NewCouponRegistered,


        SuccessUpdated = 31,
        CountryChanged,
        CannotUsedCardSelectedCountry,
        MustAcceptTermsNConditions,
        LeftBlank,
        InvalidEmail,
        FailureUpdate,
        EasyBuyUpdated,
        NoCountrySelected,

        NoCorrectDate = 66,

        //업데이트 에러 or 업데이트 정보
        PasswordChanged = 41,
        /// <summary>
        /// The count continues from PasswordChanged at 41, so this member is 42 and the next is 43;
        /// no value in the enum repeats.
        /// </summary>
        AllRequiredFieldMustFill,
        AllRequiredFieldMustFillToChangeCountry,
        RegisterPhoneToContinue = 46,
        PurchsedUpdate = 51,

        EnterYourTitleOrIssue = 56,
        NotInclude2000 = 57,
        AleadyDownloaded = 61,
        HasBeenDownloaded = 62,


        End = 100,
    }
}
