namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Names shared by the sync account code.
    /// </summary>
    public static class Const
    {
        /// <summary>
        /// The account type of the phone's own contacts (SyncAccountInfos accepts it as the mobile
        /// account); a transfer's account matching keys the local account under it as well.
        /// </summary>
        public const string SYNC_PHONE_ACCOUNT_NAME = "vnd.sec.contact.phone";
    }
}
