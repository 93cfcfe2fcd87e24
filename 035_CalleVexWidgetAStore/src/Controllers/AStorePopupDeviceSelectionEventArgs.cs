/*
 * Popup event data for choosing a device. It carries the candidate IDevice list, a matching
 * AStoreDeviceInfo list and a callback that takes the chosen device. All of it goes to the base
 * with the popup kind and is set once, read-only.
 */
using CalleVex.Common.Interfaces.DeviceManagement;
using System;
using System.Collections.Generic;

namespace CalleVex.Widget.AStore.Controllers {
    public class AStorePopupDeviceSelectionEventArgs : AStorePopupBaseEventArgs {
        public readonly Action<IDevice> CallbackDeviceNameToSender;
        public readonly List<IDevice> DeviceList;
        public readonly List<AStoreDeviceInfo> InfoList;
        public AStorePopupDeviceSelectionEventArgs(AStorePopupIs popupIs, Action<IDevice> callbackDeviceNameToSender, List<IDevice> deviceList, List<AStoreDeviceInfo> infoList) : base(popupIs) {
            CallbackDeviceNameToSender = callbackDeviceNameToSender;
            DeviceList = deviceList;
            InfoList = infoList;
        }
    }
}
