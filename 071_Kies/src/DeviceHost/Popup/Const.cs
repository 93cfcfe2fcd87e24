namespace DeviceHost.Popup
{
    /// <summary>
    /// Names that the account-mapping popup uses.
    /// </summary>
    internal static class Const
    {
        /// <summary>
        /// The phone's own contact account (the account type of the local account
        /// "vnd.sec.contact.phone;vnd.sec.contact.phone").
        /// </summary>
        public const string SYNC_PHONE_ACCOUNT_NAME = "vnd.sec.contact.phone";
    }
}
