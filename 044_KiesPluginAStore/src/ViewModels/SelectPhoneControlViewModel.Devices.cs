/*
 * Holds the device list shown for phone selection and fills it from a device-style search reply.
 * DeviceStyleCallback accepts only a resultCode of "0". It rebuilds Devices with a fixed
 * all-devices entry placed first and selected, appends the parsed devices, then hands the raw
 * reply to the manager. Selection-change events from the manager are passed straight to
 * ChangeDevice.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Views;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.ViewModels
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	public partial class SelectPhoneControlViewModel
	{

		private bool isSelected;

		/// <summary>
		/// Static, so the value is shared by every instance of this view model.
		/// </summary>
		private static int selectedIndex;

		private string totalCount;

		private RelayCommand itemClickCommand;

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

		public void DoVMJob(AStoreManagerJob context, AStoreManagedArgs args)
		{
			DoJob(context, args);
		}

		private void _manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
		{
			ChangeDevice(e.SelectType, e.deviceId, e.deviceName, e.deviceImgUri);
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

		private void DeviceStyleCallback(int requestID, XDocument xDoc)
		{
			string resultCode = string.Empty;
			try
			{
				resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
				// A missing or non-"0" code is logged and leaves the current list untouched.
				if (resultCode == null || !(resultCode == "0"))
				{
					AStoreLogger.Error(string.Format("[SelectPhoneControlViewModel] An unhandled resultCode for searchDeviceStyle.as - resultCode : {0}", resultCode));
					return;
				}
				// Devices is not created here; with no collection the reply is dropped.
				if (Devices == null)
				{
					return;
				}
				if (Devices.Count > 0)
				{
					Devices.Clear();
				}
				// A synthetic entry with empty IDs and the all-search label, so after a successful
				// reply index 0 is always this entry and it is the one selected.
				Devices.Add(new Device(SelectedPhoneStatus.UserSelected, string.Empty, string.Empty, StringResource.AllSearchStr, "pack://application:,,,/AStorePlugin;component/Images/DefaultPhone_03.png"));
				if (Devices != null)
				{
					SelectedDevice = Devices[0];
				}
				DeviceList deviceList = AStoreModelParsingUtil.ParsingDeviceList(xDoc);
				if (deviceList.Devices != null)
				{
					foreach (Device device in deviceList.Devices)
					{
						Devices.Add(device);
					}
				}
				TotalCount = deviceList.TotalCount;
				ManagedViewModelBase.Manager.SetSupportedDevice(requestID, xDoc);
			}
			catch (Exception ex)
			{
				// Any parsing failure is logged; Devices may then already be cleared or only
				// partly filled.
				AStoreLogger.Error("[SelectPhoneControlViewModel] An exception has occurred while parse response of searchDeviceStyle.as!", ex);
			}
		}
	}
}
