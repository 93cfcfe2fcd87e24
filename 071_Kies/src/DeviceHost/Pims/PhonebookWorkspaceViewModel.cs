using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Plugin.DeviceHost;

namespace DeviceHost.Pims
{
    /// <summary>
    /// The device's contacts page (and its batch import/export twin): the PIMS workspace of the
    /// phonebook category; the shared work is PimsWorkspaceViewModel's.
    /// </summary>
    public class PhonebookWorkspaceViewModel : PimsWorkspaceViewModel
    {
        public PhonebookWorkspaceViewModel() : base()
        {
        }

        public PhonebookWorkspaceViewModel(IDeviceHost devicehost)
            : base(devicehost, devicehost.DeviceHelper, PROFILECATEGORY_DEVICE.PHONEBOOK, Kies.Locale.Resources.Res.MNU_Contact, devicehost.DeviceHelper.DeviceName)
        {
        }

        /// <summary>The other side of a device-to-device transfer: built on the target device's helper.</summary>
        public PhonebookWorkspaceViewModel(IDeviceHost devicehost, IDeviceHelper targetHelper)
            : base(devicehost, targetHelper, PROFILECATEGORY_DEVICE.PHONEBOOK, Kies.Locale.Resources.Res.MNU_Contact, targetHelper.DeviceName)
        {
        }

        public PhonebookWorkspaceViewModel(IDeviceHost devicehost, bool isWifiAutoBackup, bool isBatchImportExportMode)
            : base(devicehost, devicehost.DeviceHelper, PROFILECATEGORY_DEVICE.PHONEBOOK, Kies.Locale.Resources.Res.MNU_Contact, devicehost.DeviceHelper.DeviceName, isWifiAutoBackup, isBatchImportExportMode)
        {
        }

        /// <summary>Batch import/export of a contacts file: the file is opened as the local service.</summary>
        public PhonebookWorkspaceViewModel(Kies.Interface.Framework.IDeviceHost devicehost, bool isWifiAutoBackup, bool isBatchImportExportMode, string filePath)
            : this(devicehost, isWifiAutoBackup, isBatchImportExportMode)
        {
            if (!string.IsNullOrEmpty(filePath))
                this.SetLocal(filePath);
        }
    }
}
