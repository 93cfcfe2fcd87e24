/*
 * Five states of a sync-account choice, from SkipTransfer at 0 to Fix at 4.
 */
namespace DeviceHost.Popup
{
    public enum SyncAccountInfoModelState
    {
        SkipTransfer,
        ToLocalSyncAccount,
        ToOneSyncAccount,
        NeedSelection,
        Fix
    }
}
