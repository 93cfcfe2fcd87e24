/*
 * Builds the list for a device picker popup. The constructor resolves the device-management and
 * device-data services, subscribes to connection events, and fills an observable collection with
 * devices that pass a lock and capability filter. The Loaded handler attaches that collection to
 * the list box, and the Unloaded handler removes the connection subscription. Because of this
 * order, the list is already filled by the time the control loads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common;

namespace CalleVex.Widget.MyDiary
{
    /// <summary>
    /// DeviceListPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DeviceListPopup : UserControl
    {
        IDeviceManagement _deviceManager = null;
        IDeviceDataService _deviceDataService = null;
        /// <summary>
        /// Filled once in the constructor, then attached to the list box in the Loaded handler.
        /// </summary>
        private ObservableCollection<Device> _deviceList = new ObservableCollection<Device>();
        public DeviceListPopup()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(DeviceListPopup_Loaded);
            this.Unloaded += new RoutedEventHandler(DeviceListPopup_Unloaded);
            ui_lsbDeviceList.MouseDoubleClick += new MouseButtonEventHandler(ui_lsbDeviceList_MouseDoubleClick);

            // Both services are resolved together, so _deviceDataService is set whenever
            // _deviceManager is, which InitDeviceList relies on.
            if (_deviceManager == null)
            {
                _deviceManager = ServiceManager.Resolve<IDeviceManagement>();
                _deviceDataService = ServiceManager.Resolve<IDeviceDataService>();
                _deviceManager.ConnectionEvent += new EventHandler<DeviceManagementEventArgs>(_deviceManager_ConnectionEvent);
            }

            InitDeviceList();
        }

        void ui_lsbDeviceList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        void DeviceListPopup_Unloaded(object sender, RoutedEventArgs e)
        {
            // A newly created delegate removes the earlier subscription because delegates for the
            // same method and instance compare equal.
            _deviceManager.ConnectionEvent -= new EventHandler<DeviceManagementEventArgs>(_deviceManager_ConnectionEvent);
        }

        void DeviceListPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // When no device passed the filter, ItemsSource stays unset and the list box shows
            // nothing.
            if (_deviceList.Count > 0)
            {
                ui_lsbDeviceList.ItemsSource = (System.Collections.IEnumerable)_deviceList;
            }
        }

        void _deviceManager_ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
        }

        private void InitDeviceList()
        {
            foreach (IDevice device in _deviceManager.DeviceList)
            {
                // A device is kept only when it is not locked and every one of its connections
                // passes the capability check. One failing connection clears this flag, but the
                // loop still visits the remaining connections.
                bool blIsModel = true;
                if (device.Lock != LockInfo.IsDeviceLock)
                {
                    foreach (IDeviceConnection deviceConnectionInfo in device.DeviceConnectionList)
                    {
                        if (!deviceConnectionInfo.CheckSupportAppEx(36, true))
                        {
                            blIsModel = false;
                            continue;
                        }
                        // The privacy lock is checked and released only when Init succeeds, and
                        // its outcome does not decide whether the device is added.
                        IPrivacyLock privacy = _deviceDataService.PrivacyLock(deviceConnectionInfo);

                        if (privacy.Init(deviceConnectionInfo))
                        {
                            privacy.CheckPrivacyLock(PrivacyWidgetType.MyDiary);
                            privacy.DeInit();
                        }
                    }
                    if (blIsModel)
                    {
                        AddDeviceList(device);
                    }
                }
            }
        }

        private void AddDeviceList(IDevice device)
        {
            _deviceList.Add(new Device(device));
        }
    }

    public class Device
    {
        public Device(IDevice device)
        {
            DeviceInfo = device;
            // Joins model name and phone number with one space, so "A" and "123" give "A 123".
            DisplayName = string.Format("{0} {1}", device.ModelName, device.PhoneNumber);
        }

        public IDevice DeviceInfo { get; set; }
        public string DisplayName { get; set; }
    }
}
