/*
 * Holds one device entry: its name, numeric id, connection type and three drive strings.
 */
using System;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Widget.VideoPlayer
{
    public class DeviceMenu
    {
        public String DeviceName { get; set; }
        public int DeviceID { get; set; }
        public ConnectedDeviceType DeviceType { get; set; }
        public String Drive { get; set; }
        public String InternalDrive { get; set; }
        public String ExternalDrive { get; set; }

        /// <summary>
        /// Fills every property, so no string property of a new entry is null.
        /// </summary>
        public DeviceMenu()
        {
            this.DeviceName = "";
            // A new entry keeps -1 and INVALID_DEVICE until a caller assigns real values.
            this.DeviceID = -1;
            this.DeviceType = ConnectedDeviceType.INVALID_DEVICE;
            this.Drive = "";
            this.InternalDrive = "";
            this.ExternalDrive = "";
        }
    }
}
