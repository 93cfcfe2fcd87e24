using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Plugin.DeviceHost;

namespace DeviceHost.Pims
{
    /// <summary>
    /// The device's to-do items page (and its batch import/export twin): the PIMS workspace of the
    /// task category; the shared work is PimsWorkspaceViewModel's.
    /// </summary>
    public class TaskWorkspaceViewModel : PimsWorkspaceViewModel
    {
        public TaskWorkspaceViewModel() : base()
        {
        }

        public TaskWorkspaceViewModel(IDeviceHost devicehost)
            : base(devicehost, devicehost.DeviceHelper, PROFILECATEGORY_DEVICE.TASK, Kies.Locale.Resources.Res.MNU_TodoString, devicehost.DeviceHelper.DeviceName)
        {
        }

        /// <summary>The other side of a device-to-device transfer: built on the target device's helper.</summary>
        public TaskWorkspaceViewModel(IDeviceHost devicehost, IDeviceHelper targetHelper)
            : base(devicehost, targetHelper, PROFILECATEGORY_DEVICE.TASK, Kies.Locale.Resources.Res.MNU_TodoString, targetHelper.DeviceName)
        {
        }

        public TaskWorkspaceViewModel(IDeviceHost devicehost, bool isWifiAutoBackup, bool isBatchImportExportMode)
            : base(devicehost, devicehost.DeviceHelper, PROFILECATEGORY_DEVICE.TASK, Kies.Locale.Resources.Res.MNU_TodoString, devicehost.DeviceHelper.DeviceName, isWifiAutoBackup, isBatchImportExportMode)
        {
        }
    }
}
