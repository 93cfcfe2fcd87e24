using System;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// The device icon whose device the firmware update check is for.
    /// </summary>
    public class FirmwareUpdateCheckEventArgs : EventArgs
    {
        public DeviceIconCtrl DeviceIconCtrl { get; set; }
    }
}
