using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;

namespace Kies.Plugin.AStore.Controllers.Engines.DeviceEngine
{
    /// <summary>
    /// The call forms the device engine uses on the host's device helper and on a bada phone's
    /// store service, over the members those interfaces hold.
    /// </summary>
    internal static class AStoreDeviceExtensions
    {
        /// <summary>
        /// Sends the files to targetFolderPath under their own names; showFailMessage lets the host
        /// show its own message when the transfer fails.
        /// </summary>
        public static void TransferToDevice(this IDeviceHelper helper, IDeviceConnectionInfo conInfo, string[] sourcePath,
            string targetFolderPath, ExecCallback callback, bool showFailMessage)
        {
            helper.TransferToDevice(conInfo, sourcePath, targetFolderPath, null, callback,
                showFailMessage ? TransferDeviceSyncFlag.IS_SHOW_FAIL_MESSAGEBOX : TransferDeviceSyncFlag.NONE);
        }

        /// <summary>
        /// Whether appId was taken off the phone by its user. The phone's store service tells no
        /// such thing, so every app counts as installed and the storage checks all run.
        /// </summary>
        public static bool IsUninstalledApp(this IAStoreEx astore, string appId)
        {
            return false;
        }

        /// <summary>
        /// Whether every installed store app was taken off the phone; as IsUninstalledApp, never
        /// assumed, so the storage checks all run.
        /// </summary>
        public static bool IsUninstalledAllInstalledApp(this IAStoreEx astore)
        {
            return false;
        }
    }
}
