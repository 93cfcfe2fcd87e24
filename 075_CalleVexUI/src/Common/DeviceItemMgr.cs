using System.Collections.ObjectModel;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// One browsable connection of a device as the download views list it: the connection, the
    /// name shown for it and what it supports.
    /// </summary>
    public class DeviceItemMgr
    {
        public IDeviceConnection DeviceConnection { get; set; }

        public string DisplayName { get; set; }

        public string ModelName { get; set; }

        public string SupportCastType { get; set; }

        public bool IsPrivacyLock { get; set; }
    }

    /// <summary>
    /// A device with its browsable connections, as the podcast view lists it.
    /// </summary>
    public class DeviceItemParentMgr
    {
        private ObservableCollection<DeviceItemMgr> _deviceList = new ObservableCollection<DeviceItemMgr>();

        public IDevice Device { get; set; }

        public string ModelName { get; set; }

        public bool isSupportDatacast { get; set; }

        public ObservableCollection<DeviceItemMgr> DeviceList
        {
            get { return _deviceList; }
        }
    }

    /// <summary>
    /// A podcast file to send and the device folder it goes to.
    /// </summary>
    public class PodCastTransferItem
    {
        public string sourcePath;
        public PodCastFolderType folderType;
        public string subFolder;
    }

    /// <summary>
    /// A store application file being sent to the device and the job that sends it.
    /// </summary>
    public class AStoreTransferItem
    {
        public string fileName;
        public CalleVex.Common.Interfaces.FileService.IFileJob_ currentJob;
    }
}
