/*
 * Drives a phone-picker drop-down for store pages. LoadModel asks a service for the supported
 * device list, and the callback turns it into a full catalogue, with test devices kept only when a
 * registry flag allows them, plus device-type categories that carry their platforms. The user
 * narrows the shown list by category and platform, then picks one device or the synthetic
 * all-devices entry, which is sent to the shared manager as a phone-selected job. Manager events
 * flow back through ChangeDevice and the enable flag. Activate and DeActivate subscribe and
 * unsubscribe those events as a pair.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Microsoft.Win32;
using System.Management;

using Debug = System.Diagnostics.Debug;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class SelectPhoneControlViewModel : PageItemViewModelBase
    {
        #region Private Members
        private int _selectedIndex;
        private bool _isSelected;
        /// <summary>
        /// Starts true, but LoadModel turns it off. Only ChangeDevice with a non-connected status,
        /// or a dummy-device event with NoneOrAll, turns it back on.
        /// </summary>
        private bool _isEnabledSelectPhone = true;
        private bool _isOpenSelectPhone;
        private string _totalCount = string.Empty;
        private string _currentDeviceType = string.Empty;
        private string _currentDevicePlatform = string.Empty;

        /// <summary>
        /// Every device from the last successful response, after the test-device filter. Every
        /// filter, lookup and category builder reads it. The callback replaces this instance rather
        /// than only clearing it, so outside references to the old collection go stale.
        /// </summary>
        private ObservableCollection<Device> _fullDeviceList = new ObservableCollection<Device>();
        /// <summary>
        /// The subset the picker currently shows. It is always a separate collection from the full
        /// list, so filtering never alters the catalogue.
        /// </summary>
        private ObservableCollection<Device> _currentDeviceList = new ObservableCollection<Device>();
        private ObservableCollection<Device> _devices = new ObservableCollection<Device>();
        private ObservableCollection<DeviceTypeList> _deviceCategoryList = new ObservableCollection<DeviceTypeList>();
        /// <summary>
        /// Synthetic "all devices" entry. It is created once on the first successful load and
        /// reused after that.
        /// </summary>
        private Device _allDevice = null;
        private Device _selectedDevice = null;
        #endregion
        
        #region Commands
        private RelayCommand _itemClickCommand;
        private RelayCommand _openControlCommand;
        private RelayCommand _selectDeviceCategoryCommand;
        private RelayCommand _selectPlatformCommand;
        #endregion

        #region Properties
        public System.Windows.Input.ICommand ItemClickCommand
        {
            get
            {
                // Built lazily, and only once a manager exists; until then the getter returns null
                // and retries on the next read. CanExecute checks the store state on every query,
                // so clicks are refused until the store is initialized.
                if ((_itemClickCommand == null) && (ManagedViewModelBase.Manager != null))
                    this._itemClickCommand = new RelayCommand(delegate(object param)
                    {
                        this.OnItemClick(param);
                    },
                    delegate(object param)
                    {
                        return (ManagedViewModelBase.Manager.CurrentStoreState == StoreState.StoreInitialized);
                    });
                return _itemClickCommand;
            }
        }

        public System.Windows.Input.ICommand OpenControlCommand
        {
            get
            {
                if (_openControlCommand == null)
                    this._openControlCommand = new RelayCommand(delegate(object param)
                    {
                        this.OnOpenControl(param);
                    });
                return _openControlCommand;
            }			
        }
        public System.Windows.Input.ICommand SelectDeviceCategoryCommand
        {
            get
            {
                if (_selectDeviceCategoryCommand == null)
                    this._selectDeviceCategoryCommand = new RelayCommand(delegate(object param)
                    {
                        this.OnSelectDeviceCategory(param);
                    });
                return _selectDeviceCategoryCommand;
            }
        }

        public System.Windows.Input.ICommand SelectPlatformCommand
        {
            get
            {
                if (_selectPlatformCommand == null)
                    this._selectPlatformCommand = new RelayCommand(delegate(object param)
                    {
                        this.OnSelectPlatform(param);
                    });
                return _selectPlatformCommand;
            }
        }

        public Device AllDevice
        {
            get
            {
                return _allDevice;
            }
            set
            {
                _allDevice = value;
                OnPropertyChanged("AllDevice");
            }
        }

        public ObservableCollection<Device> CurrentDeviceList
        {
            get
            {
                return _currentDeviceList;
            }
            set
            {
                _currentDeviceList = value;
                OnPropertyChanged("CurrentDeviceList");
            }
        }

        public string CurrentDeviceType
        {
            get
            {
                return _currentDeviceType;
            }
            set
            {
                _currentDeviceType = value;
                OnPropertyChanged("CurrentDeviceType");
            }
        }

        public string CurrentDevicePlatform
        {
            get
            {
                return _currentDevicePlatform;
            }
            set
            {
                _currentDevicePlatform = value;
                OnPropertyChanged("CurrentDevicePlatform");
            }
        }

        // Device Category
        public ObservableCollection<DeviceTypeList> DeviceCategoryList
        {
            get
            {
                return _deviceCategoryList;
            }
            set
            {
                _deviceCategoryList = value;
                OnPropertyChanged("DeviceCategoryList");
            }
        }

        /// <summary>
        /// ChangeDevice sets this to a fresh copy carrying the new status. OnItemClick stores the
        /// clicked catalogue instance itself.
        /// </summary>
        public Device SelectedDevice
        {
            get
            {
                return _selectedDevice;
            }
            set
            {
                _selectedDevice = value;
                OnPropertyChanged("SelectedDevice");
            }
        }
        
        /// <summary>
        /// Taken verbatim from the parsed response as a string; it is not recomputed after test
        /// devices are filtered out.
        /// </summary>
        public string TotalCount
        {
            get
            {
                return _totalCount;
            }
            set
            {
                _totalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        public bool IsEnabledSelectPhone
        {
            get
            {
                return _isEnabledSelectPhone;
            }
            set
            {
                _isEnabledSelectPhone = value;
                OnPropertyChanged("IsEnabledSelectPhone");
            }
        }

        public bool IsOpenSelectPhone
        {
            get
            {
                return _isOpenSelectPhone;
            }
            set
            {
                _isOpenSelectPhone = value;
                OnPropertyChanged("IsOpenSelectPhone");
            }
        }
        #endregion

        public override void LoadModel()
        {
            // Picker stays disabled while the list is requested; the response is handled in
            // CallbackSearchDeviceStyle.
            IsEnabledSelectPhone = false;

            // Request Search Device List
            RequestJob(AStoreServiceRequest.searchDeviceStyle, CallbackSearchDeviceStyle,
                new AStoreRequestArgs(), null);
        }

        public override void Activate()
        {
            // Subscribing needs both a manager and _canActivate. DeActivate removes the handlers
            // regardless, which is harmless in C# when they were never added.
            if ((ManagedViewModelBase.Manager != null) && _canActivate)
            {
                // subscribe event
                ManagedViewModelBase.Manager.PageNavigated += new EventHandler<NavigatingPageArgs>(Manager_PageNavigated);
                ManagedViewModelBase.Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
                ManagedViewModelBase.Manager.DummyDeviceConnected += new EventHandler<SelectedPhoneChangedArgs>(Manager_DummyDeviceConnected);
            }

            base.Activate();
        }

        public override void DeActivate()
        {
            if (ManagedViewModelBase.Manager != null)
            {
                ManagedViewModelBase.Manager.PageNavigated -= Manager_PageNavigated;
                ManagedViewModelBase.Manager.SelectedPhoneChanged -= Manager_SelectedPhoneChanged;
                ManagedViewModelBase.Manager.DummyDeviceConnected -= Manager_DummyDeviceConnected;
            }

            base.DeActivate();
        }

        /// <summary>
        /// Re-targets the picker at a device reported from outside, keeping the current list and
        /// filters.
        /// </summary>
        public void ChangeDevice(SelectedPhoneStatus currentDeviceStatus, string deviceID, string deviceName, string deviceImg)
        {
            this.SelectedDevice = null;

            // IDs are compared case-insensitively, so "ab12" matches "AB12". A match copies the
            // catalogue fields into a new Device with the given status, so the catalogue entry
            // keeps its own status.
            foreach (Device dev in _fullDeviceList)
            {
                if (deviceID.ToUpperInvariant() == dev.DeviceID.ToUpperInvariant())
                {
                    this.SelectedDevice = new Device(currentDeviceStatus, dev.DeviceID, dev.DeviceGroupID, dev.DeviceName, dev.DeviceImg, dev.DevicePlatform, dev.DeviceType, dev.IsTestDevice);
                    CurrentDeviceType = dev.DeviceType;
                    CurrentDevicePlatform = dev.DevicePlatform;
                    break;
                }
            }

            // The ID is not in the catalogue, for example before the list has loaded. The caller's
            // name and image are used with an empty group ID, and the current type and platform
            // are left unchanged.
            if (this.SelectedDevice == null)
            {
                this.SelectedDevice = new Device(currentDeviceStatus, deviceID, string.Empty, deviceName, deviceImg);                
            }

            // This only ever enables the picker; a connected status leaves the flag as it was.
            if (currentDeviceStatus != SelectedPhoneStatus.DeviceConnected)
            {
                IsEnabledSelectPhone = true; 
            }

            // update UI
            if (CurrentDeviceList != null)
            {
                // Setting each property to null and then back makes bindings see a real change of
                // value. Bound items then re-read and redraw against the new SelectedDevice, even
                // though the collection and entry are the same objects.
                ObservableCollection<Device> tempDevices = this.CurrentDeviceList;
                this.CurrentDeviceList = null;
                this.CurrentDeviceList = tempDevices;

                Device tempAllDevice = this.AllDevice;
                this.AllDevice = null;
                this.AllDevice = tempAllDevice;
            }
        }
        #region private methods
        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            // updates UI
            if (e != null)
                ChangeDevice(e.SelectType, e.deviceId, e.deviceName, e.deviceImgUri);
        }

        private void Manager_DummyDeviceConnected(object sender, SelectedPhoneChangedArgs e)
        {
            // 현재 선택된 상태가 connected된 기기일 경우에는 return
            if (this.SelectedDevice != null && this.SelectedDevice.CurrentDeviceStatus == SelectedPhoneStatus.DeviceConnected)
                return;

            // Only events carrying the literal dummy name matter. Connected disables the picker,
            // NoneOrAll enables it, and any other status leaves it unchanged.
            if (e != null && e.deviceName == "Dummy Device")
            {                
                if (e.SelectType == SelectedPhoneStatus.DeviceConnected)
                {
                    IsEnabledSelectPhone = false;
                }                
                else if (e.SelectType == SelectedPhoneStatus.NoneOrAll)
                {                    
                    IsEnabledSelectPhone = true;
                }                
            }
        }

        private void Manager_PageNavigated(object sender, NavigatingPageArgs e)
        {
            // Any page navigation closes the open picker.
            this.IsOpenSelectPhone = false;
        }

        private void OnItemClick(object param)
        {
            Device selectedDevice = param as Device;

            if (selectedDevice != null)
            {
                string deviceName = selectedDevice.DeviceName;
                string deviceID = selectedDevice.DeviceID;
                string deviceGroupID = selectedDevice.DeviceGroupID;
                string deviceImgUri = selectedDevice.DeviceImg;
                SelectedPhoneStatus currentDeviceStatus = SelectedPhoneStatus.NoneOrAll; // All Phone           

                // The all-devices entry is recognised by its display name matching the shared
                // all-search string, not by its ID. Picking it also clears the type and platform
                // filters.
                if (deviceName == CommonResource.StringResource.AllSearchStr)
                {
                    currentDeviceStatus = SelectedPhoneStatus.NoneOrAll;
                    CurrentDeviceType = CurrentDevicePlatform = string.Empty;                        
                }
                else
                {
                    currentDeviceStatus = SelectedPhoneStatus.UserSelected;
                    CurrentDeviceType = selectedDevice.DeviceType;
                    CurrentDevicePlatform = selectedDevice.DevicePlatform;
                }

                SelectedPhoneChangedArgs args = new SelectedPhoneChangedArgs(deviceID, deviceGroupID, deviceName,
                    deviceImgUri, currentDeviceStatus);

                // BeginInvoke queues the manager job on the UI dispatcher, so it runs after this
                // handler returns. By then SelectedDevice and the closed state below are already
                // set.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (ManagedViewModelBase.Manager != null)
                    {
                        ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.PhoneSelected, null, new AStoreObjectArgs(args));
                    }
                }));

                this.SelectedDevice = selectedDevice;
                this.IsSelected = false;
                IsOpenSelectPhone = false;
            }
        }

        private void OnOpenControl(object param)
        {
            // The picker will not open with no selection, or while a device is physically
            // connected; the attempt is logged and ignored.
            if (this.SelectedDevice == null || this.SelectedDevice.CurrentDeviceStatus == SelectedPhoneStatus.DeviceConnected)
            {
                AStoreLogger.Error("[SelectPhoneControlViewModel] SelectedDevice is null or device is connected!! Cannot open select phone area!");
                return;
            }

            if (param != null)
            {
                // param comes from the binding as a boxed bool. True reopens the picker with
                // filters matching the current selection, false closes it, and null does nothing.
                if ((bool)param)
                {                  
                    if (SelectedDevice != null)
                    {
                        if (SelectedDevice.DeviceName == CommonResource.StringResource.AllSearchStr)
                        {
                            CurrentDevicePlatform = CurrentDeviceType = string.Empty;
                            // For the all-devices entry the whole catalogue is shown, as a fresh
                            // copy.
                            CurrentDeviceList = AStoreCollectionUtil.ToObservableCollection<Device>(_fullDeviceList);
                        }
                        else
                        {
                            CurrentDevicePlatform = SelectedDevice.DevicePlatform;
                            CurrentDeviceType = SelectedDevice.DeviceType;
                            SetFilteredDeviceList(CurrentDeviceType, CurrentDevicePlatform);
                        }
                    }
					IsOpenSelectPhone = true;
                }
                else
				{
					IsOpenSelectPhone = false;
				}
            }
        }

        private void OnSelectDeviceCategory(object param)
        {
            DeviceTypeList selectedCategory = param as DeviceTypeList;

            if (selectedCategory != null)
            {                
                // Choosing a category resets the platform, so the list shows every platform of
                // that type.
                CurrentDeviceType = selectedCategory.DeviceType;
                CurrentDevicePlatform = string.Empty;
                SetFilteredDeviceList(CurrentDeviceType, string.Empty);
            }
        }

        private void OnSelectPlatform(object param)
        {
            string selectedDevicePlatform = param as string;
            // Null, empty or non-string parameters are ignored. The platform filter combines with
            // the type already chosen.
            if (!string.IsNullOrEmpty(selectedDevicePlatform))
            {
                CurrentDevicePlatform = selectedDevicePlatform;
                SetFilteredDeviceList(CurrentDeviceType, CurrentDevicePlatform);
            }
        }

        private void CallbackSearchDeviceStyle(int requestID, XDocument xDoc, object obj)
        {
            string searchDeviceResultCode = string.Empty;
            try
            {
                searchDeviceResultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                // Only result code "0" rebuilds the lists. Any other code is logged and leaves the
                // previous lists and selection untouched.
                switch (searchDeviceResultCode)
                {
                    case "0":
                        if (_fullDeviceList != null && CurrentDeviceList != null && ManagedViewModelBase.Manager != null)
                        {
                            // Everything is cleared before the rebuild, including the manager's
                            // shared ID-to-name dictionary, which GetDeviceCategoryList refills
                            // below.
                            _fullDeviceList.Clear();
                            CurrentDeviceList.Clear();
                            DeviceCategoryList.Clear();
                            ManagedViewModelBase.Manager._deviceNameDic.Clear();
                            
                            if (AllDevice == null)
                            {
                                AllDevice = new Device(SelectedPhoneStatus.UserSelected, string.Empty, string.Empty,
                                    CommonResource.StringResource.AllSearchStr, "pack://application:,,,/AStorePlugin;component/Images/DefaultPhone_03.png");
                            }
                            
                            // Every successful load resets the selection to the all-devices entry.
                            this.SelectedDevice = AllDevice;

                            // Parsing <rs>
                            DeviceList dList = AStoreModelParsingUtil.ParsingDeviceList(xDoc);
                            if (dList != null && dList.Devices != null)
                            {
                                // If parsing yields no devices, the catalogue stays the empty list
                                // cleared above.
                                _fullDeviceList = GetFullDeviceList(dList.Devices);                               
                            }

                            // Parsing <categoryPlatform>
                            ObservableCollection<DeviceTypeList> tempDeviceCategoryList = new ObservableCollection<DeviceTypeList>();                     

                            // Categories are built for type codes "1", "2" and "3" in that order.
                            // A category with no recognised platform is dropped, so the category
                            // list can hold zero to three entries. These calls also rename devices
                            // and fill the name dictionary as a side effect.
                            DeviceTypeList c1DeviceCategoryList = GetDeviceCategoryList(_fullDeviceList, "1");
                            DeviceTypeList c2DeviceCategoryList = GetDeviceCategoryList(_fullDeviceList, "2");
                            DeviceTypeList c3DeviceCategoryList = GetDeviceCategoryList(_fullDeviceList, "3");

                            if (c1DeviceCategoryList.PlatformList.Count > 0)
                                tempDeviceCategoryList.Add(c1DeviceCategoryList);

                            if (c2DeviceCategoryList.PlatformList.Count > 0)
                                tempDeviceCategoryList.Add(c2DeviceCategoryList);

                            if (c3DeviceCategoryList.PlatformList.Count > 0)
                                tempDeviceCategoryList.Add(c3DeviceCategoryList);

                            DeviceCategoryList = tempDeviceCategoryList;
                            // The shown list starts as a copy of the full catalogue, with no
                            // filter applied.
                            CurrentDeviceList = AStoreCollectionUtil.ToObservableCollection<Device>(_fullDeviceList);
                            
                            TotalCount = dList.TotalCount;

                            // The raw response is handed to the manager as well, together with its
                            // request ID.
                            ManagedViewModelBase.Manager.SetSupportedDevice(requestID, xDoc);                            
                        }
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[SelectPhoneControlViewModel] An unhandled resultCode for searchDeviceStyle.as - resultCode : {0}", searchDeviceResultCode));
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error(string.Format("[SelectPhoneControlViewModel] An exception has occurred while parse response of searchDeviceStyle.as!"), e);
                return;
            }
        }

        /// <summary>
        /// An empty platform filters by type alone; otherwise both must match. Type is compared
        /// exactly and platform case-insensitively. With type "2" and platform "android", a device
        /// with "2"/"Android" is kept, but one with "02"/"Android" is not. Assigning a new
        /// collection raises the change notification for bindings.
        /// </summary>
        private void SetFilteredDeviceList(string deviceType, string devicePlatform)
        {
            // Filter Current Device List
            ObservableCollection<Device> filteredDeviceList = new ObservableCollection<Device>();

            foreach (Device device in _fullDeviceList)
            {
                if (string.IsNullOrEmpty(devicePlatform))
                {
                    if (deviceType == device.DeviceType)
                    {
                        filteredDeviceList.Add(device);
                    }
                }
                else if ((deviceType == device.DeviceType) &&
                    (devicePlatform.ToLowerInvariant() == device.DevicePlatform.ToLowerInvariant()))
                {
                    filteredDeviceList.Add(device);
                }
            }

            CurrentDeviceList = filteredDeviceList;
        }
        
        private DeviceTypeList GetDeviceCategoryList(ObservableCollection<Device> devices, string deviceType)
        {
            List<Device> windowDevices = new List<Device>();
            List<Device> badaDevices = new List<Device>();
            List<Device> androidDevices = new List<Device>();

            DeviceTypeList category = new DeviceTypeList(deviceType);
                        
            foreach (Device dev in devices)
            {
                if (dev.DeviceType == deviceType)
                {
                    // Get Raw Pet Name
                    dev.DeviceName = AStoreUtil.GetRawPetName(dev.DeviceName);

                    // The first name seen for an ID wins; duplicate IDs are skipped instead of
                    // throwing.
                    if (!ManagedViewModelBase.Manager._deviceNameDic.ContainsKey(dev.DeviceID))
                        ManagedViewModelBase.Manager._deviceNameDic.Add(dev.DeviceID, dev.DeviceName);

                    // Platforms are matched case-insensitively against three fixed names. A device
                    // on any other platform still gets a dictionary entry but adds no platform.
                    if (dev.DevicePlatform.ToLowerInvariant() == "Windows Mobile".ToLowerInvariant())
                    {
                        windowDevices.Add(dev);
                    }
                    else if (dev.DevicePlatform.ToLowerInvariant() == "BADA".ToLowerInvariant())
                    {
                        badaDevices.Add(dev);
                    }
                    else if (dev.DevicePlatform.ToLowerInvariant() == "Android".ToLowerInvariant())
                    {
                        androidDevices.Add(dev);
                    }
                }
            }                       
            // Platform order is fixed whatever the input order. Type "1" devices on "bada" and
            // "ANDROID" give the list ["Android", "BADA"]. Each platform appears at most once,
            // however many devices use it.
            if (androidDevices.Count > 0)
                category.PlatformList.Add("Android");
            if (badaDevices.Count > 0)
                category.PlatformList.Add("BADA");
            if (windowDevices.Count > 0)
                category.PlatformList.Add("Windows Mobile");
            
            return category;
        }

        private ObservableCollection<Device> GetFullDeviceList(IEnumerable<Device> deviceList)
        {
            string isAllowTestDeviceValue = string.Empty;

            ObservableCollection<Device> reDeviceList = new ObservableCollection<Device>();

            //isAllowTestDevice registry check
            try
            {
                // Any failure to read the per-user setting counts as "false", including a missing
                // key: OpenSubKey then returns null, so the GetValue call throws into the catch. A
                // non-string value comes through as null from the as cast.
                var OpenKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0\Setting");

                isAllowTestDeviceValue = OpenKey.GetValue("isAllowTestDevice", string.Empty) as string;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SelectPhoneControlViewModel] Cannot access isAllowTestDevice registry!", e);
                isAllowTestDeviceValue = "false";
            }

            foreach (Device device in deviceList)
            {
                // Non-test devices are always kept. Test devices are kept only when the registry
                // value parses as true. Input order is preserved.
                if (AStoreDataParsingUtil.ParseBooleanValue(device.IsTestDevice))
                {
                    if (AStoreDataParsingUtil.ParseBooleanValue(isAllowTestDeviceValue))
                    {
                        reDeviceList.Add(device);
                    }
                }
                else
                {
                    reDeviceList.Add(device);
                }
            }

            return reDeviceList;

        }

        #endregion
    }
}
