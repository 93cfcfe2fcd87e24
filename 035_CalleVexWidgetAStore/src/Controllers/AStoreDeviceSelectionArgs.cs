/*
 * Bundles what a device selection step needs: a callback that receives the chosen device, the
 * candidate devices and their info entries. One constructor copies these three references from a
 * popup device selection event; the other takes them directly. Either way the lists are shared
 * with the source and are not copied.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreDeviceSelectionArgs : AStoreManagedArgs
    {
        public readonly Action<IDevice> CallbackDeviceNameToSender;
        public readonly List<IDevice> DeviceList;
        public readonly List<AStoreDeviceInfo> InfoList;
        
        public AStoreDeviceSelectionArgs(AStorePopupDeviceSelectionEventArgs popupArgs)
        {
            CallbackDeviceNameToSender = popupArgs.CallbackDeviceNameToSender;
            DeviceList = popupArgs.DeviceList;
            InfoList = popupArgs.InfoList;
        }

        public AStoreDeviceSelectionArgs(Action<IDevice> callbackDeviceNameToSender, List<IDevice> deviceList, List<AStoreDeviceInfo> infoList)
        {
            CallbackDeviceNameToSender = callbackDeviceNameToSender;
            DeviceList = deviceList;
            InfoList = infoList;
        }
    }
}
