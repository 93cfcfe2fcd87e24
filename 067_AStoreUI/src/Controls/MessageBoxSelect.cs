/*
 * Names eight message box cases, numbered 0 to 7 in order.
 */
using AStoreUI.Common;


namespace AStoreUI.Controls
{
    public enum MessageBoxSelect
    {
        DeleteApplication,
        ConnectPhone,
        FileError,
        FailSynchronizationInstallPhone,
        ModeError,
        FailSyncronizationConnectPhone,
        DownloadError,
        InstallComplete,
    }
}
