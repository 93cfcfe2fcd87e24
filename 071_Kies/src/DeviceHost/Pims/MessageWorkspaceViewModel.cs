using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Plugin.DeviceHost;
using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace DeviceHost.Pims
{
    /// <summary>
    /// The device's messages page (and its batch import/export twin): the PIMS workspace of the
    /// message category; the shared work is PimsWorkspaceViewModel's.
    /// </summary>
    public class MessageWorkspaceViewModel : PimsWorkspaceViewModel
    {
        public MessageWorkspaceViewModel() : base()
        {
        }

        public MessageWorkspaceViewModel(IDeviceHost devicehost)
            : base(devicehost, devicehost.DeviceHelper, PROFILECATEGORY_DEVICE.MESSAGE, Kies.Locale.Resources.Res.MNU_Message, devicehost.DeviceHelper.DeviceName)
        {
        }

        /// <summary>The other side of a device-to-device transfer: built on the target device's helper.</summary>
        public MessageWorkspaceViewModel(IDeviceHost devicehost, IDeviceHelper targetHelper)
            : base(devicehost, targetHelper, PROFILECATEGORY_DEVICE.MESSAGE, Kies.Locale.Resources.Res.MNU_Message, targetHelper.DeviceName)
        {
        }

        public MessageWorkspaceViewModel(IDeviceHost devicehost, bool isWifiAutoBackup, bool isBatchImportExportMode)
            : base(devicehost, devicehost.DeviceHelper, PROFILECATEGORY_DEVICE.MESSAGE, Kies.Locale.Resources.Res.MNU_Message, devicehost.DeviceHelper.DeviceName, isWifiAutoBackup, isBatchImportExportMode)
        {
        }

        /// <summary>The SMS and MMS in the messages last loaded (read by the batch export when its tasks end).</summary>
        public int SMSItemsCount { get; private set; }
        public int MMSItemsCount { get; private set; }

        public override bool RefreshContent(object data)
        {
            return RefreshContent(data, false);
        }

        public override bool RefreshContent(object data, bool reset)
        {
            EntrySaveData messages = data as EntrySaveData;
            this.SMSItemsCount = (messages != null && messages.SMSList != null) ? messages.SMSList.Count : 0;
            this.MMSItemsCount = (messages != null && messages.MMSList != null) ? messages.MMSList.Count : 0;
            return true;
        }
    }
}
