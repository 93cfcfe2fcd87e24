/*
 * A button-based message card placed in a DeviceListStackPanel to show a title and body for a
 * device. OnInitialized applies the template, fills the text, shows or hides template parts by
 * Mode and can start a self-closing timer. When a device is set, it also queues a file job over
 * that device's first network connection. When the job ends it reports the device as connected and
 * closes. Every close path goes through CloseWindow, which needs _Parent set. IsAutoClose,
 * FromCallError and _device are only read during initialization, so they must be set before the
 * control is initialized.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.UI.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.UI.Controls
{
	[TemplatePart(Name = "PART_WaitProgressMsgCtrl", Type=typeof(WaitProgress))]
	[TemplatePart(Name = "PART_txtTitle", Type = typeof(TextBlock))]
	[TemplatePart(Name = "PART_bdrMsgCtrl", Type = typeof(Border))]
	[TemplatePart(Name = "PART_txtBody", Type = typeof(TextBlock))]
	[TemplatePart(Name = "PART_btnRecovery", Type = typeof(Button))]
	[TemplatePart(Name = "PART_btnClose", Type = typeof(Button))]
	public class DeviceIconMsgCtrl : Button, CalleVex.UI.Common.IDropable
	{
		/// <summary>
		/// Owning panel; CloseWindow removes this control from both its _deviceMsgCtrlList and its
		/// Children, so it must be set before the close button, timer or job end can fire.
		/// </summary>
		public DeviceListStackPanel _Parent;
		/// <summary>
		/// Read once in OnInitialized to choose which parts are visible; changing it later does not
		/// re-apply the layout.
		/// </summary>
		public DeviceMsgViewMode Mode;
		/// <summary>
		/// When true at initialization, a timer closes the card after 5000 ms, or 10000 ms when
		/// FromCallError is also true.
		/// </summary>
		public bool IsAutoClose;
		public bool FromCallError;
		/// <summary>
		/// When non-null at initialization, starts the file job path; FileJob_End also uses its
		/// Parent to raise the connection event.
		/// </summary>
		public IDevice _device;
		string _title;
		string _body;
		/// <summary>
		/// Only created when IsAutoClose is set; OnTimer_CloseTick checks for null because it is
		/// also called directly without a timer.
		/// </summary>
		private DispatcherTimer _timer;

		/// <summary>
		/// Template parts found by OnApplyTemplate; a part that is missing or of another type
		/// leaves its field null.
		/// </summary>
		private Border ui_bdrMsgCtrl;
		private TextBlock ui_tbkTitle;
		private TextBlock ui_tbkBody;
		private Button ui_btnClose;
		private Button ui_btnRecovery;
		private WaitProgress ui_progress;

		//For FWU
		private string _description;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="title">title string</param>
		/// <param name="body">body string</param>
		public DeviceIconMsgCtrl(DeviceMsgViewMode mode, string title, string body)
		{
			// This overload leaves _description null, which is what the recovery popup then
			// receives as its instance id.
			Mode = mode;
			_title = title;
			_body = body;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="title">title string</param>
		/// <param name="body">body string</param>
		public DeviceIconMsgCtrl(DeviceMsgViewMode mode, string title, string body, string description)
		{
			Mode = mode;
			_title = title;
			_body = body;
			_description = description;
		}

		/// <summary>
		/// Close this control's Parent(PopupCtrl)
		/// </summary>
		public void CloseWindow()
		{
			// Removing from both the tracking list and Children keeps the panel's list in step
			// with what is shown.
			_Parent._deviceMsgCtrlList.Remove(this);
			_Parent.Children.Remove(this);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			ui_bdrMsgCtrl = Template.FindName("PART_bdrMsgCtrl", this) as Border;
			ui_tbkTitle = Template.FindName("PART_txtTitle", this) as TextBlock;
			ui_tbkBody = Template.FindName("PART_txtBody", this) as TextBlock;
			ui_btnClose = Template.FindName("PART_btnClose", this) as Button;
			ui_btnRecovery = Template.FindName("PART_btnRecovery", this) as Button;
			ui_progress = Template.FindName("PART_WaitProgressMsgCtrl", this) as WaitProgress;
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			// Forces the template to expand now so the ui_ fields are filled before handlers and
			// text are set below.
			ApplyTemplate();
			ui_btnClose.Click += new RoutedEventHandler(ui_btnClose_Click);
			ui_btnRecovery.Click += new RoutedEventHandler(ui_btnRecovery_Click);

			ui_tbkTitle.Text = _title;
			ui_tbkBody.Text = _body;

			ui_btnRecovery.Content = Res.FWU_Process_Recovery; 

			// HelpMessage shows body and close; RecoveryWindow adds the recovery button;
			// TitleWindow shows title and body with no buttons, so it closes only by timer or job.
			// Any other mode keeps the template's own visibility.
			if (Mode == DeviceMsgViewMode.HelpMessage)
			{
				ui_tbkTitle.Visibility = System.Windows.Visibility.Collapsed;
				ui_tbkBody.Visibility = System.Windows.Visibility.Visible;
				ui_btnRecovery.Visibility = System.Windows.Visibility.Collapsed;
				ui_btnClose.Visibility = System.Windows.Visibility.Visible;
			}
			else if (Mode == DeviceMsgViewMode.RecoveryWindow)
			{
				ui_tbkTitle.Visibility = System.Windows.Visibility.Collapsed;
				ui_tbkBody.Visibility = System.Windows.Visibility.Visible;
				ui_btnRecovery.Visibility = System.Windows.Visibility.Visible;
				ui_btnClose.Visibility = System.Windows.Visibility.Visible;
			}
			else if (Mode == DeviceMsgViewMode.TitleWindow)
			{
				ui_tbkTitle.Visibility = System.Windows.Visibility.Visible;
				ui_tbkBody.Visibility = System.Windows.Visibility.Visible;
				ui_btnClose.Visibility = System.Windows.Visibility.Collapsed;
				ui_btnRecovery.Visibility = System.Windows.Visibility.Collapsed;
			}


			if (IsAutoClose)
			{
				{
					_timer = new DispatcherTimer();
					_timer.Interval = TimeSpan.FromMilliseconds(5000); ;

					if (FromCallError == true)
					{
						_timer.Interval = TimeSpan.FromMilliseconds(10000); ;
					}
					_timer.Stop();
					// The tick handler stops the timer, so it fires once and closes the card.
					_timer.Tick += new EventHandler(OnTimer_CloseTick);
					_timer.Start();
				}
			}
			if (_device != null)
			{
				string path;
				path = (Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\TimezoneTable\\ZoneInfo");
				CalleVex.Services.FileServiceImpl.LocalFolder_ folder = (CalleVex.Services.FileServiceImpl.LocalFolder_)CalleVex.Services.FileServiceImpl.FileService_.GetFileSystemObject(null, path);
				if (folder != null)
				{
					IDeviceConnection deviceConnection = null;
					// The first connection with ConnectionMode.NETWORK is used; with none, the
					// card closes at once and no job is queued.
					foreach (IDeviceConnection item in _device.DeviceConnectionList)
					{
						if (item.ConnectionMode == ConnectionMode.NETWORK)
						{
							deviceConnection = item;
							break;
						}
					}
					if (deviceConnection == null)
					{
						this.OnTimer_CloseTick(this, null);
						return;
					}
					else
					{
						// Queued at Normal priority, so the job is built and begun after
						// OnInitialized returns; the lambda captures folder and deviceConnection.
						this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
						{
							IFileJob_ fetchTimeTableJob = new CalleVex.Services.FileServiceImpl.FileJob_();
							fetchTimeTableJob.JobEnd += new EventHandler<JobEndEventArgs>(FileJob_End);
							fetchTimeTableJob.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(FileJob_ProgressChanged);
							// The job is passed by ref, so Begin runs on the job as
							// UpdateTimeTable leaves it.
							folder.UpdateTimeTable(deviceConnection, ref fetchTimeTableJob);
							fetchTimeTableJob.Begin();

							// Grows the border by 50 and reveals the progress bar so there is room
							// for it while the job runs.
							this.ui_bdrMsgCtrl.Height += 50;
							this.ui_progress.Visibility = System.Windows.Visibility.Visible;
							this.ui_progress.Width += 50;
							this.ui_progress.Height = 10;
						}));
					}
				}
			}

		}

		void FileJob_ProgressChanged(object sender, ProgressChangedEventArgs args)
		{

		}

		void FileJob_End(object sender, JobEndEventArgs args)
		{
			// Reports Connected through the device's parent, whatever the job's result in args,
			// then closes the card.
			DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.Connected, "DeviceManageMent Instance Connected");
			_device.Parent.FireConnectionEvent2(_device, eventArgs);
			CloseWindow();
		}

		private void ui_btnRecovery_Click(object sender, RoutedEventArgs e)
		{
			// Keyed by _description; the popup is shown through WidgetEventAgent and this card
			// stays open.
			RecoveryPopupPanel recoveryPopPanel = new RecoveryPopupPanel();
			recoveryPopPanel._instanceID = _description;
			recoveryPopPanel.SetMessage(Res.DLS_MSG_DRIVER_CORRUPTED);

			MessageBoxFrame messageBoxFrame = new MessageBoxFrame(recoveryPopPanel, Res.DER_Recovery);
			WidgetEventAgent.PopupSubFrame(null, messageBoxFrame, false);
		}

		private void OnTimer_CloseTick(object sender, EventArgs e)
		{
			if (_timer != null)
				_timer.Stop();
			CloseWindow();
		}

		private void ui_btnClose_Click(object sender, RoutedEventArgs e)
		{
			CloseWindow();
		}

		public void DropTargetControl(IDataObject dragData, Point dropPoint)
		{

		}
	}
}
