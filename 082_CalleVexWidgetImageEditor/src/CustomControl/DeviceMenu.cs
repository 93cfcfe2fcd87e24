/*
 * Holds what the image editor records about one connected device: its name, numeric ID, device
 * type and three drive path strings.
 */
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Widget.ImageEditor.CustomControl {
    public class DeviceMenu {
        #region Property

        public string DeviceName { get; set; }
        public int DeviceID { get; set; }
        public ConnectedDeviceType DeviceType { get; set; }
        public string Drive { get; set; }
        public string InternalDrive { get; set; }
        public string ExternalDrive { get; set; }

        #endregion

        /// <summary>
        /// Each field starts at a neutral default: -1 for the ID, None for the type, and empty
        /// strings rather than null for the text values.
        /// </summary>
        public DeviceMenu() {
            DeviceName = "";
            DeviceID = -1;
            DeviceType = ConnectedDeviceType.None;
            Drive = "";
            InternalDrive = "";
            ExternalDrive = "";
        }
    }
}
