using Kies.Interface.MainUI;
using Kies.Interface.Device;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// The task provider of one file transfer batch: its direction, the connections it runs
    /// between, the caller's callback and the batch counters in TransferInfo.
    /// </summary>
    public class FileTaskProvider : TaskProvider
    {
        /// <summary>
        /// When false, the transfer runs from the computer to the device.
        /// </summary>
        public bool ToPC { get; set; } = false;
        public IDeviceConnectionInfo Con { get; set; } = null;
        public string TargetFolderPath { get; set; } = "";
        public ExecCallback Callback { get; set; } = null;
        public TransferInfo TransferInfo { get; set; }
        /// <summary>
        /// Set for a device-to-device copy; Src then holds the source connection and Con the
        /// destination.
        /// </summary>
        public bool DeviceToDevice { get; set; }
        public IDeviceConnectionInfo Src { get; set; }
        /// <summary>
        /// Set when the user cancels the batch; the remaining files are then not started.
        /// </summary>
        public bool TaskCanceled { get; set; }
        public bool ProviderAborted { get; set; }

        public void Abort()
        {
            ((ITaskProvider)this).Abort();
        }
    }
}
