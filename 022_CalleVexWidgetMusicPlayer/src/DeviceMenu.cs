/*
 * Plain holder for one device entry in a menu: its name, numeric ID, connection type and drive
 * strings.
 */
using System;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Widget.MusicPlayer
{
    /// <summary>
    /// 디바이스 메뉴
    /// </summary>
    public class DeviceMenu
    {
        public String DeviceName
        {
            get;
            set;
        }
        public int DeviceID
        {
            get;
            set;
        }
        public ConnectedDeviceType DeviceType
        {
            get;
            set;
        }
        public String Drive
        {
            get;
            set;
        }
        public String InternalDrive
        {
            get;
            set;
        }
        public String ExternalDrive
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults are empty strings, an ID of -1 and the EMusic type, so an entry that is never
        /// filled in has no null strings.
        /// </summary>
        public DeviceMenu()
        {
            this.DeviceName = "";
            this.DeviceID = -1;
            this.DeviceType = ConnectedDeviceType.EMusic;
            this.Drive = "";
            this.InternalDrive = "";
            this.ExternalDrive = "";
        }
    }
}
