using System;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.UI.Dialogs
{
    public partial class OpenFileWindow
    {
        /// <summary>
        /// Where the chosen files lie: Device is the connected device whose drive holds the first
        /// of them, or null for files of the PC.
        /// </summary>
        public OpenFileMediaSource MediaSource
        {
            get { return new OpenFileMediaSource(FileName); }
        }
    }

    public class OpenFileMediaSource
    {
        public OpenFileMediaSource(string filePath)
        {
            IDeviceManagement deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
            if (string.IsNullOrEmpty(filePath) || deviceManagement == null)
                return;
            string drive = filePath.Substring(0, 1);
            foreach (IDevice device in deviceManagement.DeviceList)
            {
                foreach (IDeviceConnection connection in device.DeviceConnectionList)
                {
                    if (!string.IsNullOrEmpty(connection.Drive) && connection.Drive.IndexOf(drive, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        Device = device;
                        return;
                    }
                }
            }
        }

        public IDevice Device { get; private set; }
    }
}
