using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.Views;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.ViewModels
{
	/// <summary>
	/// Phone picker: lists supported device models with an "all" entry first and reports the user's
	/// choice to the manager.
	/// </summary>
	public class SelectPhoneControlViewModel : PageItemViewModelBase
	{
		private ObservableCollection<Device> _devices = new ObservableCollection<Device>();

		private bool isSelected;

		private int _selectedIndex;

		private bool _isEnabledSelectPhone;

		private Device _selectedDevice;

		/// <summary>
		/// Static, so the last clicked index is shared by every instance of this view model.
		/// </summary>
		private static int selectedIndex;

		private string totalCount;

		private RelayCommand itemClickCommand;

		public ICommand ItemClickCommand
		{
			get
			{
				if (itemClickCommand == null && ManagedViewModelBase.Manager != null)
				{
					// Clicks are allowed only once the store has finished initialising. Stays null
					// if no manager exists yet when first read.
					itemClickCommand = new RelayCommand((object param) => OnItemClick(param), (object param) => ManagedViewModelBase.Manager.CurrentStoreState == StoreState.StoreInitialized);
				}
				return itemClickCommand;
			}
		}

		public ObservableCollection<Device> Devices
		{
			get
			{
				return _devices;
			}
			set
			{
				_devices = value;
				OnPropertyChanged("Devices");
			}
		}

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

		public string TotalCount
		{
			get
			{
				return totalCount;
			}
			set
			{
				totalCount = value;
				OnPropertyChanged("TotalCount");
			}
		}

		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				isSelected = value;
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

		public void ChangeDevice(SelectedPhoneStatus currentDeviceStatus, string deviceID, string deviceName, string deviceImg)
		{
			SelectedDevice = new Device(currentDeviceStatus, deviceID, string.Empty, deviceName, deviceImg);
			// The picker is re-enabled for any status other than a connected device; a connected
			// device leaves its enabled state unchanged.
			if (currentDeviceStatus != SelectedPhoneStatus.DeviceConnected)
			{
				IsEnabledSelectPhone = true;
			}
		}

		public void DoVMJob(AStoreManagerJob context, AStoreManagedArgs args)
		{
			DoJob(context, args);
		}

		public override void LoadModel()
		{
			IsEnabledSelectPhone = false;
			ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.SearchDeviceStyle, this, new AStoreRequestArgs(), DeviceStyleCallback);
		}

		/// <summary>
		/// Subscriptions are made here and removed in DeActivate, so each activation must be paired
		/// with a deactivation to avoid duplicate handlers.
		/// </summary>
		public override void Activate()
		{
			if (ManagedViewModelBase.Manager != null)
			{
				ManagedViewModelBase.Manager.SelectedPhoneChanged += _manager_SelectedPhoneChanged;
				ManagedViewModelBase.Manager.DummyDeviceConnected += Manager_DummyDeviceConnected;
			}
			base.Activate();
		}

		public override void DeActivate()
		{
			if (ManagedViewModelBase.Manager != null)
			{
				ManagedViewModelBase.Manager.SelectedPhoneChanged -= _manager_SelectedPhoneChanged;
				ManagedViewModelBase.Manager.DummyDeviceConnected -= Manager_DummyDeviceConnected;
			}
			base.DeActivate();
		}

		private void _manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
		{
			ChangeDevice(e.SelectType, e.deviceId, e.deviceName, e.deviceImgUri);
		}

		private void Manager_DummyDeviceConnected(object sender, SelectedPhoneChangedArgs e)
		{
			// Ignored while a real device is connected, so a dummy device event cannot re-enable
			// the picker over it.
			if (SelectedDevice == null || SelectedDevice.CurrentDeviceStatus != SelectedPhoneStatus.DeviceConnected)
			{
				if (e.deviceName == "Dummy Device")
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
		}

		public SelectPhoneControlViewModel()
		{
		}

		~SelectPhoneControlViewModel()
		{
		}

		protected override void OnDispose()
		{
			base.OnDispose();
		}

		private void OnItemClick(object param)
		{
			Device device = param as Device;
			if (device == null)
			{
				return;
			}
			string deviceName = device.DeviceName;
			string deviceID = device.DeviceID;
			string deviceGroupID = device.DeviceGroupID;
			string deviceImg = device.DeviceImg;
			SelectedPhoneStatus selectTypeValue = SelectedPhoneStatus.NoneOrAll;
			// The "all" entry is recognised by its display name, so renaming that string also
			// changes which choice means NoneOrAll.
			if (deviceName.Equals(StringResource.AllSearchStr))
			{
				selectTypeValue = SelectedPhoneStatus.NoneOrAll;
			}
			else
			{
				selectTypeValue = SelectedPhoneStatus.UserSelected;
			}
			SelectedPhoneChangedArgs args = new SelectedPhoneChangedArgs(deviceID, deviceGroupID, deviceName, deviceImg, selectTypeValue);
			// The manager job is queued on the dispatcher, so it runs after this handler has
			// updated SelectedDevice and the index.
			Application.Current.Dispatcher.BeginInvoke((Action)delegate
			{
				ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.PhoneSelected, null, new AStoreObjectArgs(args));
			});
			SelectedDevice = device;
			selectedIndex = SelectedIndex;
			IsSelected = false;
		}

		private void DeviceStyleCallback(int requestID, XDocument xDoc)
		{
			string empty = string.Empty;
			try
			{
				empty = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
				string text = empty;
				string text2 = text;
				// Only resultCode "0" is treated as success; anything else is logged and the
				// current list is kept.
				if (text == null || !(text2 == "0"))
				{
					AStoreLogger.Error(string.Format("[SelectPhoneControlViewModel] An unhandled resultCode for searchDeviceStyle.as - resultCode : {0}", empty));
					return;
				}
				if (Devices == null)
				{
					return;
				}
				if (Devices.Count > 0)
				{
					Devices.Clear();
				}
				// The "all" entry is always inserted at index 0 and selected before the parsed
				// devices are appended.
				Devices.Add(new Device(SelectedPhoneStatus.UserSelected, string.Empty, string.Empty, StringResource.AllSearchStr, "pack://application:,,,/AStorePlugin;component/Images/DefaultPhone_03.png"));
				if (Devices != null)
				{
					SelectedDevice = Devices[0];
				}
				DeviceList deviceList = AStoreUtil.ParsingDeviceList(xDoc);
				if (deviceList.Devices != null)
				{
					foreach (Device device in deviceList.Devices)
					{
						Devices.Add(device);
					}
				}
				// Parse errors anywhere in this block are logged and swallowed, which can leave
				// the list holding only the "all" entry.
				TotalCount = deviceList.TotalCount;
				ManagedViewModelBase.Manager.SetSupportedDevice(requestID, xDoc);
			}
			catch (Exception ex)
			{
				AStoreLogger.Error("[SelectPhoneControlViewModel] An exception has occurred while parse response of searchDeviceStyle.as!", ex);
			}
		}
	}
}
