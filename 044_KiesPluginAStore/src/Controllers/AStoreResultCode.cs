namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// Result codes of the Chinese store's prepaid card answers (ppcBalance, checkPPC), read as
    /// strings like every resultCode. Success and the session's authentication failure are the
    /// common codes; the card checks have codes of their own.
    /// </summary>
    public static class AStoreResultCode
    {
        public const string SUCCESS = Commons.AXMLSTRING.RESULTCODE.OK;
        public const string AUTH_ERROR = Commons.AXMLSTRING.RESULTCODE.Session_Disconnected;
        public const string CHECK_PPC_NO_INFO = "5530";
        public const string CHECK_PPC_INVALID_INPUT_CARD_NUM = "5531";
        public const string CHECK_PPC_INVALID_CHARACTER_AT_CARD_NUM = "5532";
        public const string CHECK_PPC_INVALID_INPUT_VALIDATION_NUM = "5533";
        public const string CHECK_PPC_INVALID_CHARACTER_AT_VALIDATION_NUM = "5534";
        public const string CHECK_PPC_INVALID_FORMAT_VALIDATION_NUM = "5535";
        public const string CHECK_PPC_CANNOT_USE_CARD = "5536";
        public const string CHECK_PPC_NOT_MATCHING_CARDNUM_VALIDNUM = "5537";
    }

    /// <summary>
    /// Message popups of the Chinese store's own error codes.
    /// </summary>
    public enum AStoreMessageBoxChina
    {
        /// <summary>
        /// A prepaid card's number or validation number was refused (error 06-0000).
        /// </summary>
        AStoreErrorCode06_0000
    }

    /// <summary>
    /// Tag names of the prepaid card answers, as the store's element names hold them.
    /// </summary>
    public static class AStoreXmlConstant
    {
        public const string TAG_RESULTCODE = Commons.AXMLSTRING.ELEMENT.resultCode;
        public const string TAG_CARDNUM = Commons.AXMLSTRING.ELEMENT.cardNum;
        public const string TAG_BALANCE = Commons.AXMLSTRING.ELEMENT.balance;
    }
}
