/*
 * Lets the user pick a connected device and send one or more files to it. On the first load it
 * subscribes to widget events and fills the combo box from DeviceDownloadHelper.GetDeviceList.
 * Devices whose connection disables all files are greyed out, and the first enabled device is
 * selected. A device-disconnected event rebuilds the list. The combo box index is used directly as
 * an index into _devList, so the two lists are always built in the same order. Unloading
 * unsubscribes and resets _isInit, so the next load starts over; SubFrameInstance must be set
 * before the control loads.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Common;
using System.ComponentModel;
using CalleVex.Common.Util;
using CalleVex.UI.Events;
using System.IO;

namespace CalleVex.UI.Dialogs
{
	/// <summary>
	/// Interaction logic for SendToDevicePopup.xaml
	/// </summary>
	public partial class SendToDevicePopup : UserControl
	{
		bool _isInit;
		string[] _filePaths;
		List<DeviceItemMgr> _devList;

		public SubFrame SubFrameInstance { get; set; }

		public SendToDevicePopup(string filepath)
		{
			InitializeComponent();
			if (filepath != null)
			{
				_filePaths = new string[1];
				_filePaths[0] = filepath;
			}
		}

		public SendToDevicePopup(string[] filepath)
		{
			InitializeComponent();
			if (filepath != null)
			{
				_filePaths = new string[filepath.Length];
				// Keeps the caller's array itself; the new array created just above is discarded.
				_filePaths = filepath;
			}
		}

		/// <summary>
		/// Select device list.
		/// </summary>
		private void InitDeviceList()
		{
			// If the helper's result is not a List<DeviceItemMgr>, the cast yields null and the
			// popup closes just as it does with no devices.
			_devList = DeviceDownloadHelper.GetDeviceList() as System.Collections.Generic.List<DeviceItemMgr>;

			if (_devList == null || _devList.Count == 0)
			{
				SubFrameInstance.Close();
				return;
			}

			if (_filePaths == null || _filePaths.Length == 0)
			{
				// Closes the popup but does not return, so the combo box is still filled when
				// there are no files.
				SubFrameInstance.Close();
			}

			ui_cbxDeviceList.Items.Clear();
			int firstEnabledIndex = -1;

			foreach (var dev in _devList)
			{
				var item = new ComboBoxItem();
				item.Content = dev.DisplayName;

				//check the File Save of the device
				if (dev.DeviceConnection.IsDisableAllFiles == true)
				{
					item.IsEnabled = false;
				}
				else if (firstEnabledIndex < 0)
				{
					// The position this item is about to take in the list. For example, if the
					// first device is disabled and the second is enabled, this is 1. If every
					// device is disabled it stays -1, and nothing is selected.
					firstEnabledIndex = ui_cbxDeviceList.Items.Count;
				}
				ui_cbxDeviceList.Items.Add(item);
			}
			ui_cbxDeviceList.SelectedIndex = firstEnabledIndex;
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (_isInit == false)
			{
				WidgetEventAgent.WidgetEventCalled += new WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);
				InitDeviceList();
				_isInit = true;
			}
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// Removing a newly created delegate works because delegates compare equal when their
			// target and method are the same.
			WidgetEventAgent.WidgetEventCalled -= new WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);
			_devList = null;
			_isInit = false;
		}

		/// <summary>
		/// Send To Button
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			int index = ui_cbxDeviceList.SelectedIndex;
			// With no selection (-1) or no files, nothing is sent, but the popup still closes.
			if (index >= 0 && _filePaths != null && _filePaths.Length > 0)
			{
				DeviceDownloadHelper.RequestDownload(_devList[index].DeviceConnection, _filePaths);
			}
			var button = sender as Button;
			if (button != null)
			{
				button.Click -= Button_Click;
			}
			SubFrameInstance.Close();
		}

		void WidgetEventAgent_WidgetEventCalled(object sender, WidgetEventArgs args)
		{
			if (args.EventName == WidgetEventName.Devicedisconnected) //만약에 장치가 연결이 끊어진다면 리스트 다시 초기화 
			{
				// InitDeviceList touches ui_cbxDeviceList, so it runs on the control's dispatcher
				// thread; Invoke waits until it finishes.
				Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => { InitDeviceList(); }));
			}
		}

	}
}
