/*
 * Shows a device-related message panel with optional main text, sub text, a checkbox and a row of
 * buttons. The buttons are built from a MessageBoxOption, and the icon is picked from MessageType.
 * Every button, and a device-removal notice from the device manager, ends in CloseWindow.
 * CloseWindow stores the checkbox state in the registry under _saveKey and then closes the nearest
 * enclosing SubFrame. Device and widget event subscriptions are made when the control is Loaded
 * and removed when it is Unloaded, so Loaded must run before Unloaded can detach them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Events;
using CalleVex.UI.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
	public partial class DeviceConnMsgWindow : UserControl
	{
		/// <summary>
		/// Registry key under the current user; CloseWindow writes a string value here named by
		/// _saveKey.
		/// </summary>
		public string ShowMsgWindowKey = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\";
		/// <summary>
		/// Only the full constructor sets this; with the other constructors it stays null.
		/// </summary>
		string _saveKey;

		public string _deviceName = "";
		public int _deviceID = -1;
		IDeviceManagement _deviceManager = null;
		

		#region Properties

        public enum MessageType
        {
            ERROR,
            WARNING,
            CONFIRM,
            QUESTION,
            NORMAL,

        }

        public string MainMessage { get; set; }
        public string SubMessage { get; set; }
        public string ButtonOKMessage { get; set; }
        public string CheckBoxMessage { get; set; }

        public MessageType MessageIconType { get; set; }
        public MessageBoxOption ButtonOption { get; set; }
		public bool? IsCheckBoxChecked { get; set; }
        public SubFrame MainSubFrame { get; set; }

		#endregion

		#region Constructor

		public DeviceConnMsgWindow()
		{
			InitializeComponent();
		}

		public DeviceConnMsgWindow(int deviceID, string deviceName)
		{
			InitializeComponent();
			this._deviceID = deviceID;
			_deviceName = deviceName;
		}

		/// <summary>
		/// Text arguments that are null collapse their element instead of showing empty text. The
		/// out parameter gets defaultCheckValue once at construction; later checkbox toggles update
		/// IsCheckBoxChecked, not the caller's variable.
		/// </summary>
		public DeviceConnMsgWindow(int deviceID, string saveKey, string deviceName, MessageType type, string mainMessage, string subMessage, MessageBoxOption option, string okButtonMessage, out bool? refCheckBox, bool defaultCheckValue, string checkBoxMessage)
			: this()
		{
			this._deviceID = deviceID;
			this._deviceName = deviceName;
			this._saveKey = saveKey;
			this.MessageIconType = type;
			this.MainMessage = mainMessage;
			this.SubMessage = subMessage;
			this.ButtonOption = option;
			this.ButtonOKMessage = okButtonMessage;
			this.CheckBoxMessage = checkBoxMessage;

			refCheckBox = defaultCheckValue;
			this.IsCheckBoxChecked = refCheckBox;


			if (this.MainMessage != null)
			{
				ui_txbMainMessage.Text = this.MainMessage;
			}
			else
			{
				ui_txbMainMessage.Visibility = Visibility.Collapsed;
			}

			if (this.SubMessage != null)
			{
				ui_txbSubMessage.Text = this.SubMessage;
			}
			else
			{
				ui_txbSubMessage.Visibility = Visibility.Collapsed;
			}

			if (this.CheckBoxMessage != null)
			{
				// IsChecked is set before the Checked/Unchecked handlers are attached below, so
				// this initial value fires no handler; IsCheckBoxChecked already holds it.
				ui_ckbMessageOption.IsChecked = this.IsCheckBoxChecked;
				ui_ckbMessageOption.Content = this.CheckBoxMessage;
			}
			else
			{
				ui_ckbMessageOption.Visibility = Visibility.Collapsed;
			}

			// 버튼들을 만든다.

			// OK Button
			if (option == MessageBoxOption.OK)
			{
				Button okButton = new Button();
				okButton.MinWidth = 88;
				okButton.Content = this.ButtonOKMessage != null ? this.ButtonOKMessage : Res.CMN_Ok;
				this.ui_stkButtonPanel.Children.Add(okButton);
				okButton.Click += (a, b) =>
				{
					this.OnDialogButton(MessageBoxResult.OK);
				};
			}
			else if (option == MessageBoxOption.OKCANCEL)
			{
				Button okButton = new Button();
				okButton.MinWidth = 88;
				okButton.Content = this.ButtonOKMessage != null ? this.ButtonOKMessage : Res.CMN_Ok;
				this.ui_stkButtonPanel.Children.Add(okButton);
				okButton.Click += (a, b) =>
				{
					this.OnDialogButton(MessageBoxResult.OK);
				};

				this.ui_stkButtonPanel.Children.Add(new Grid() { Width = 10 });

				Button cancelButton = new Button();
				cancelButton.MinWidth = 88;
				cancelButton.Content = Res.CMN_Cancel;
				this.ui_stkButtonPanel.Children.Add(cancelButton);
				cancelButton.Click += (a, b) =>
				{
					this.OnDialogButton(MessageBoxResult.Cancel);
				};
			}
			else if (option == MessageBoxOption.YESNO)
			{
				Button yesButton = new Button();
				yesButton.MinWidth = 88;
				yesButton.Content = this.ButtonOKMessage != null ? this.ButtonOKMessage : Res.CMN_Yes;
				this.ui_stkButtonPanel.Children.Add(yesButton);
				yesButton.Click += (a, b) =>
				{
					this.OnDialogButton(MessageBoxResult.Yes);
				};

				this.ui_stkButtonPanel.Children.Add(new Grid() { Width = 10 });

				Button noButton = new Button();
				noButton.MinWidth = 88;
				noButton.Content = Res.CMN_No;
				this.ui_stkButtonPanel.Children.Add(noButton);
				noButton.Click += (a, b) =>
				{
					this.OnDialogButton(MessageBoxResult.No);
				};
			}
			else if (option == MessageBoxOption.YESNOCANCEL)
			{
				Button yesButton = new Button();
				yesButton.MinWidth = 88;
				yesButton.Content = this.ButtonOKMessage != null ? this.ButtonOKMessage : Res.CMN_Yes;
				this.ui_stkButtonPanel.Children.Add(yesButton);
				yesButton.Click += (a, b) =>
				{
					this.OnDialogButton(MessageBoxResult.Yes);
				};

				this.ui_stkButtonPanel.Children.Add(new Grid() { Width = 10 });

				Button noButton = new Button();
				noButton.MinWidth = 88;
				noButton.Content = Res.CMN_No;
				this.ui_stkButtonPanel.Children.Add(noButton);
				noButton.Click += (a, b) =>
				{
					this.OnDialogButton(MessageBoxResult.No);
				};

				this.ui_stkButtonPanel.Children.Add(new Grid() { Width = 10 });

				Button cancelButton = new Button();
				cancelButton.MinWidth = 88;
				cancelButton.Content = Res.CMN_Cancel; ;
				this.ui_stkButtonPanel.Children.Add(cancelButton);
				cancelButton.Click += (a, b) =>
				{
					this.OnDialogButton(MessageBoxResult.Cancel);
				};
			}

			this.ui_ckbMessageOption.Checked += new RoutedEventHandler(CkbMessageOptionChecked);
			this.ui_ckbMessageOption.Unchecked += new RoutedEventHandler(CkbMessageOptionUnchecked);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Runs after the constructor, so MessageIconType is already set. With the shorter
			// constructors it keeps its default, ERROR, the enum's first member.
			if (this.MessageIconType == MessageType.CONFIRM)
			{
				this.ui_ctrMessageBoxIcon.Template = FindResource("ui_ctpConfirmIcon") as ControlTemplate;
			}
			else if (this.MessageIconType == MessageType.ERROR)
			{
				this.ui_ctrMessageBoxIcon.Template = FindResource("ui_ctpErrorIcon") as ControlTemplate;
			}
			else if (this.MessageIconType == MessageType.QUESTION)
			{
				this.ui_ctrMessageBoxIcon.Template = FindResource("ui_ctpQuestionIcon") as ControlTemplate;
			}
			else if (this.MessageIconType == MessageType.WARNING)
			{
				this.ui_ctrMessageBoxIcon.Template = FindResource("ui_ctpWarningIcon") as ControlTemplate;
			}
			else
				this.ui_grdMessagePanelRoot.ColumnDefinitions.RemoveAt(0);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.InitEvent();
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			this.DeInitEvent();
		}

        public void SetButtonText(string leftButton, string middleButton, string rightButton)
        {
        }

		#endregion

		#region Events
		public void InitEvent()
		{
			// Resolved on every load, so a reload re-subscribes to whatever instance the service
			// manager returns.
			_deviceManager = CalleVex.Common.ServiceManager.Resolve<IDeviceManagement>();
			_deviceManager.ConnectionEvent += new EventHandler<DeviceManagementEventArgs>(ConnectionEvent);

			WidgetEventAgent.WidgetEventCalled += new WidgetEventHandler(OnWidgetEventCalled);
		}

		private void DeInitEvent()
		{
			// A new delegate built on the same method and target compares equal to the one added,
			// so this removal detaches the handler added in InitEvent.
			_deviceManager.ConnectionEvent -= new EventHandler<DeviceManagementEventArgs>(ConnectionEvent);

			WidgetEventAgent.WidgetEventCalled -= new WidgetEventHandler(OnWidgetEventCalled);
		}

		private void ConnectionEvent(object sender, DeviceManagementEventArgs e)
		{
			// Any device's removal is handled here, with no check against _deviceID or
			// _deviceName. CloseWindow is called once per connection in the device's list, so a
			// device with an empty list leaves the window open.
			if (e.ErrorCode == DeviceManagementErrorCode.RemoveDeviceEnd)
			{
				IDevice device = sender as IDevice;
				foreach (IDeviceConnection dc in device.DeviceConnectionList)
				{
					this.CloseWindow();
				}
			}
		}

		private void OpenStateEvent(object sender, DeviceConnectionEventArgs e)
		{
			try
			{
				// Opened closes the window only when the connection's display name matches
				// _deviceName. Closed detaches this handler from that connection.
				if (e.ErrorCode == DeviceConnectionErrorCode.Opened)
				{
					IDeviceConnection dc = sender as IDeviceConnection;
					if (dc.DeviceDisplayName == this._deviceName)
						this.CloseWindow();
				}
				else if (e.ErrorCode == DeviceConnectionErrorCode.Closed)
				{
					IDeviceConnection dc = sender as IDeviceConnection;
					bool closePhysically = dc.ClosePhysically;
					if (dc != null)
						dc.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(OpenStateEvent);
				}
			}
			catch (Exception ex)
            {
                // Any exception is reported by showing its stack trace in a message box rather
                // than propagated.
                MessageBox.Show(ex.StackTrace);
			}
		}
		#endregion

		#region Public Method
		public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
		{
		}

		/// <summary>
		/// The stored string is the inverse of the checkbox: checked writes "false" and unchecked
		/// writes "true". A null state, which is what the shorter constructors leave since they
		/// attach no checkbox handlers, writes nothing, and so does an empty _saveKey.
		/// </summary>
		public void CloseWindow()
		{
			if( this.IsCheckBoxChecked == true && _saveKey != "")
				Microsoft.Win32.Registry.SetValue(ShowMsgWindowKey, _saveKey, "false");
			else if (this.IsCheckBoxChecked == false && _saveKey != "")
				Microsoft.Win32.Registry.SetValue(ShowMsgWindowKey, _saveKey, "true");

			// Walks up the visual tree to the nearest SubFrame ancestor. If none is found, nothing
			// is closed.
			SubFrame parentDialog = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
			if (parentDialog != null)
				parentDialog.Close();
		}
		#endregion

		#region Private Method
		/// <summary>
		/// Keeps IsCheckBoxChecked in step with the checkbox so CloseWindow can read it.
		/// </summary>
		private void CkbMessageOptionUnchecked(object sender, RoutedEventArgs e)
		{
			this.IsCheckBoxChecked = false;
		}

		private void CkbMessageOptionChecked(object sender, RoutedEventArgs e)
		{
			this.IsCheckBoxChecked = true;
		}

		/// <summary>
		/// The result is not used; every button just closes the window.
		/// </summary>
		private void OnDialogButton(MessageBoxResult messageBoxResult)
		{
			this.CloseWindow();
		}


        #endregion
    }
}
