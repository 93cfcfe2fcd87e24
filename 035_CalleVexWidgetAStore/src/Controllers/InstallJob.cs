/*
 * Holds the state of one app install: app and license paths, target volume, app id, type, a status
 * object and a callback counter. The defaults are empty paths and id, TargetVolume.PhoneData, the
 * sideloading status and a count of zero.
 */
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Widget.AStore.Controllers
{
    public class InstallJob
    {
        /// <summary>
        /// Holds the enum default until Type is set.
        /// </summary>
        private AStoreApplType _type;
        
        private string _appPath = string.Empty;
        public string AppPath
        {
            get { return _appPath; }
            set { _appPath = value; }
        }

        private string _licensePath = string.Empty;
        public string LicensePath
        {
            get { return _licensePath; }
            set { _licensePath = value; }
        }

        private TargetVolume _targetPath = TargetVolume.PhoneData;
        public TargetVolume TargetPath
        {
            get { return _targetPath; }
            set { _targetPath = value; }
        }

        /// <summary>
        /// Status is typed object, so any value can be stored. It starts as the boxed
        /// AStoreSideloadingStatus.Sideloading, and readers have to cast it back.
        /// </summary>
        private object _status = AStoreSideloadingStatus.Sideloading;
        public object Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public AStoreApplType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _appId = string.Empty;
        public string AppId
        {
            get { return _appId; }
            set { _appId = value; }
        }

        private int _callbackCount = 0;
        public int CallbackCount
        {
            get { return _callbackCount; }
            set { _callbackCount = value; }
        }

    }
}
