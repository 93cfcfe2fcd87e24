using System;
using System.Collections.ObjectModel;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Holds the PIMS data services of one profile category for a workspace: the device's and the
    /// opened files'. PimsWorkspaceViewModel creates one and works through it.
    /// Written from its callers. UNFINISHED: the Create* factories do not yet map a category to its
    /// Kies local/device service class (PhonebookLocalService, MemoDeviceService, ...) and give null.
    /// </summary>
    public class ServiceProvider : IDisposable
    {
        private readonly ObservableCollection<IService> _services = new ObservableCollection<IService>();
        private readonly PROFILECATEGORY_DEVICE _profileCategory;
        private readonly IDeviceHelper _deviceHelper;
        private readonly OnStateChanged _stateChanged;
        private readonly bool _isDevice;
        private readonly bool _isSupportAsyncObex;
        private bool _isDisposed;

        public ServiceProvider(PROFILECATEGORY_DEVICE profileCategory, OnStateChanged stateChangeHandler, OnNotify notifyHandler, bool isDevice)
            : this(null, profileCategory, stateChangeHandler, notifyHandler, isDevice, false)
        {
        }

        public ServiceProvider(IDeviceHelper deviceHelper, PROFILECATEGORY_DEVICE profileCategory, OnStateChanged stateChangeHandler, OnNotify notifyHandler, bool isDevice, bool isSupportAsyncObex)
        {
            _deviceHelper = deviceHelper;
            _profileCategory = profileCategory;
            _stateChanged = stateChangeHandler;
            OnNotifyHandler = notifyHandler;
            _isDevice = isDevice;
            _isSupportAsyncObex = isSupportAsyncObex;
        }

        public ObservableCollection<IService> Services
        {
            get { return _services; }
        }

        public OnNotify OnNotifyHandler { get; set; }

        public void Initialize()
        {
            foreach (IService service in _services)
            {
                if (service.State == ServiceState.None)
                    service.Initialize();
            }
        }

        public IService CreateLocalFileService(PROFILECATEGORY_DEVICE category, string filePath, bool isOpen, string password)
        {
            return null;
        }

        public IService CreateMDGFileService(PROFILECATEGORY_DEVICE category, string filePath, bool isOpen, string password)
        {
            return null;
        }

        public IService CreateDeviceService(PROFILECATEGORY_DEVICE category, IDeviceHelper deviceHelper, bool isOpen, bool reloadMetadata)
        {
            return null;
        }

        public void RemoveService(IService service)
        {
            if (service != null && _services.Remove(service) && service is IDisposable)
                ((IDisposable)service).Dispose();
        }

        public ClosingResponseType Close()
        {
            foreach (IService service in new System.Collections.Generic.List<IService>(_services))
                RemoveService(service);
            return ClosingResponseType.OK;
        }

        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            Close();
        }
    }
}
