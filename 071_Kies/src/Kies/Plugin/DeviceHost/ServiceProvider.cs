using System;
using System.Collections.ObjectModel;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Holds the PIMS data services of one profile category for a workspace: the device's and the
    /// opened files'. PimsWorkspaceViewModel creates one and works through it.
    /// The Create* factories map a category to its local or device
    /// service class of the device data service (107); a category that has no such class gives
    /// null.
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
            // A device workspace (SetDevice) takes the device's service of the category from here.
            if (isDevice && deviceHelper != null)
                CreateDeviceService(profileCategory, deviceHelper, false, false);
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

        /// <summary>
        /// A service over a backup file of the category (filePath; password for a locked file). The
        /// provider keeps it; with isOpen it is initialized at once.
        /// </summary>
        public IService CreateLocalFileService(PROFILECATEGORY_DEVICE category, string filePath, bool isOpen, string password)
        {
            IService service = null;
            switch (category)
            {
                case PROFILECATEGORY_DEVICE.Phonebook:
                    service = new PhonebookLocalService(filePath, _stateChanged, password);
                    break;
                case PROFILECATEGORY_DEVICE.Calendar:
                case PROFILECATEGORY_DEVICE.Task:
                    service = new CalendarLocalService(filePath, _stateChanged, password);
                    break;
                case PROFILECATEGORY_DEVICE.Memo:
                    service = new MemoLocalService(filePath, _stateChanged, password);
                    break;
                case PROFILECATEGORY_DEVICE.MessageManager:
                    service = new MessageLocalService(filePath, _stateChanged, password, string.Empty);
                    break;
                case PROFILECATEGORY_DEVICE.MyDiary:
                    service = new MyDiaryLocalService(filePath, _stateChanged, password);
                    break;
                case PROFILECATEGORY_DEVICE.TimeTable:
                    service = new TimetableLocalService(filePath, _stateChanged, password);
                    break;
                case PROFILECATEGORY_DEVICE.SMemo:
                    service = new SMemoLocalService(filePath, _stateChanged, password);
                    break;
                case PROFILECATEGORY_DEVICE.SNote:
                    service = new SNoteLocalService(filePath, _stateChanged, password);
                    break;
            }
            return AddService(service, isOpen);
        }

        /// <summary>
        /// A file service for a converted backup of another phone: the same local service as
        /// CreateLocalFileService.
        /// </summary>
        public IService CreateMDGFileService(PROFILECATEGORY_DEVICE category, string filePath, bool isOpen, string password)
        {
            return CreateLocalFileService(category, filePath, isOpen, password);
        }

        /// <summary>
        /// A service over data already converted from another phone's backup: it starts out loaded
        /// with that data.
        /// </summary>
        public IService CreateMDGFileService<T>(T data)
        {
            if (data == null)
                return null;
            return AddService(new PimsLocalServiceBase<T>(data, _stateChanged), false);
        }

        /// <summary>
        /// A service over the category's data on the device of deviceHelper (its PC link
        /// connection). reloadMetadata reads the device's metadata again for the phonebook's
        /// fields; with isOpen the service is initialized at once.
        /// </summary>
        public IService CreateDeviceService(PROFILECATEGORY_DEVICE category, IDeviceHelper deviceHelper, bool isOpen, bool reloadMetadata)
        {
            if (deviceHelper == null || deviceHelper.Device == null)
                return null;
            IDeviceConnection connection = deviceHelper.Device.GetPCLinkConnection() as IDeviceConnection;
            if (connection == null)
                return null;
            bool isSupported = deviceHelper.Device.CheckSupportApp(category);

            IService service = null;
            switch (category)
            {
                case PROFILECATEGORY_DEVICE.Phonebook:
                    DeviceMetadatParser parser = new DeviceMetadatParser(connection.DeviceConnectionID);
                    if (reloadMetadata)
                        parser.LoadXML();
                    service = new PhonebookDeviceService(deviceHelper, connection, DeviceDataServiceLib.tagDATASTORE.DATASTORE_PB, _stateChanged, isSupported, parser);
                    break;
                case PROFILECATEGORY_DEVICE.Calendar:
                case PROFILECATEGORY_DEVICE.Task:
                    service = new CalendarDeviceService(connection, _stateChanged, isSupported);
                    break;
                case PROFILECATEGORY_DEVICE.Memo:
                    service = new MemoDeviceService(connection, _stateChanged, isSupported, deviceHelper.Device.GetDeviceProfile("Memo"));
                    break;
                case PROFILECATEGORY_DEVICE.MessageManager:
                    service = new MessageDeviceService(connection, _stateChanged, isSupported);
                    break;
                case PROFILECATEGORY_DEVICE.MyDiary:
                    service = new MyDiaryDeviceService(deviceHelper, connection, _stateChanged, isSupported);
                    break;
                case PROFILECATEGORY_DEVICE.TimeTable:
                    service = new TimetableDeviceService(connection, _stateChanged, isSupported);
                    break;
                case PROFILECATEGORY_DEVICE.SMemo:
                    service = new SMemoDeviceService(deviceHelper, connection, _stateChanged, isSupported);
                    break;
            }
            if (service != null)
            {
                service.DeviceHelper = deviceHelper;
                service.IsSupportAsyncObex = _isSupportAsyncObex;
            }
            return AddService(service, isOpen);
        }

        private IService AddService(IService service, bool initialize)
        {
            if (service == null)
                return null;
            _services.Add(service);
            if (initialize)
                service.Initialize();
            return service;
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
