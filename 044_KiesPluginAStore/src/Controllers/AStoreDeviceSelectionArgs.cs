/*
 * Carries the data for a device-selection popup as managed args: a callback that receives the
 * chosen IDeviceInfo, the device list and a list of store device info. One constructor copies all
 * three from popup event args, and the other takes them directly. Both store the references they
 * are given, so the lists are shared with the caller, not copied.
 */
using System.Windows;

namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreDeviceSelectionArgs : AStoreManagedArgs
    {
        public readonly System.Action<Kies.Interface.Device.IDeviceInfo> CallbackDeviceNameToSender;
        public readonly System.Collections.Generic.List<Kies.Interface.Device.IDeviceInfo> DeviceList;
        public readonly System.Collections.Generic.List<Kies.Plugin.AStore.Controllers.Commons.AStoreDeviceInfo> InfoList;

        /// <summary>
        /// popupArgs must be non-null, since its three members are read directly.
        /// </summary>
        public AStoreDeviceSelectionArgs(AStorePopupDeviceSelectionEventArgs popupArgs)
        {
            this.CallbackDeviceNameToSender = popupArgs.CallbackDeviceNameToSender;
            this.DeviceList = popupArgs.DeviceList;
            this.InfoList = popupArgs.InfoList;
        }

        public AStoreDeviceSelectionArgs(System.Action<Kies.Interface.Device.IDeviceInfo> callbackDeviceNameToSender, System.Collections.Generic.List<Kies.Interface.Device.IDeviceInfo> deviceList, System.Collections.Generic.List<Kies.Plugin.AStore.Controllers.Commons.AStoreDeviceInfo> infoList)
        {
            this.CallbackDeviceNameToSender = callbackDeviceNameToSender;
            this.DeviceList = deviceList;
            this.InfoList = infoList;
        }
    }
}
