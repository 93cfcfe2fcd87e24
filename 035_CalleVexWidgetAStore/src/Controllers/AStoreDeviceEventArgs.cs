/*
 * Event data that carries a device state value and the device info it refers to; both fields are
 * set once by the constructor.
 */
using System;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Widget.AStore.Controllers {
    public class AStoreDeviceEventArgs : EventArgs {
        public readonly AStoreDeviceIs DeviceStateIs;
        public readonly AStoreDeviceInfo Info;
        public AStoreDeviceEventArgs(AStoreDeviceIs deviceState, AStoreDeviceInfo info) {
            DeviceStateIs = deviceState;
            Info = info;
        }
    }
}
