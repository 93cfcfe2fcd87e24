using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Plugin.DeviceHost;

namespace DeviceHost.Pims
{
    /// <summary>
    /// The device's messages page (and its batch import/export twin): the PIMS workspace of the
    /// message category. Written from its callers; the shared work is PimsWorkspaceViewModel's.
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
    }
}
