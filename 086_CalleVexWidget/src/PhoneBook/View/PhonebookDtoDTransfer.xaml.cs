/*
 * Shows progress and result screens for a phonebook transfer whose work is done by the view
 * model's current service. On Loaded it wires the buttons, initializes the service and registers
 * OnNotifyHandler, which turns service progress events into percentages on two progress bars.
 * Every button closes the hosting ParentFrame through CloseWindow. All of them except OK queue
 * CallPhonebookWidget at idle priority, and OK does so only in the DtoD state. CloseWindow and
 * Frame_Closed share the isDisposed flag, so whichever runs first resets the static
 * PhoneBookWidget mode flags and disposes the view model exactly once.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Widget.PhoneBook.ViewModel;

#endregion

namespace CalleVex.Widget.PhoneBook.View
{
	public partial class PhonebookDtoDTransfer : UserControl
	{
		private delegate void PopupWidget();

		private delegate void StartEzMode();

		private bool isDisposed;

		public MessageBoxFrame ParentFrame { get; set; }
		public PhoneBookData SrcData = new PhoneBookData();

		public string FilePath { get; set; }

		public IDeviceConnection dstConnection { get; set; }

		public PresentStateEnum PresentState { get; set; }

		public PhonebookDtoDTransfer()
		{
			InitializeComponent();
			Loaded += PhonebookEzSaveView_Loaded;
		}

		private void PhonebookEzSaveView_Loaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribing makes this setup run only on the first Loaded, so handlers are not
			// attached twice if the control is reloaded.
			Loaded -= PhonebookEzSaveView_Loaded;

			ui_btnOk.Click += ui_btnOk_Click;
			ui_btnCancel.Click += ui_btnCancel_Click;
			ui_btnSavingCancel.Click += ui_btnSavingCancel_Click;
			ui_btnFailedOK.Click += ui_btnFailedOK_Click;

			// DataContext must already be a PhonebookWorkSpaceViewModel here, and ParentFrame must
			// be set before loading, since neither is null-checked.
			var viewmodel = DataContext as PhonebookWorkSpaceViewModel;
			viewmodel.CurrentService.Initialize();
			viewmodel.ChangedNotifyHandler(OnNotifyHandler);

			PresentState = PresentStateEnum.Loading;
			ParentFrame.Closed += Frame_Closed;
		}

		/// <summary>
		/// Failed화면의 OK 버튼 처리
		/// </summary>
		private void ui_btnFailedOK_Click(object sender, RoutedEventArgs e)
		{
			OBRARENLogger.Log("PhonebookDtoDTransfer.Faile OK");
			CloseWindow(true);
			var popupWidget = new PopupWidget(CallPhonebookWidget);
			Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, popupWidget);
		}

		/// <summary>
		/// Saving 중 cancel 버튼 처리
		/// </summary>
		private void ui_btnSavingCancel_Click(object sender, RoutedEventArgs e)
		{
			OBRARENLogger.Log("PhonebookDtoDTransfer.Saving Cancel");
			CloseWindow(true);
			var popupWidget = new PopupWidget(CallPhonebookWidget);
			Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, popupWidget);
		}

		public void SetOnNotifyHandler()
		{
			var viewmodel = DataContext as PhonebookWorkSpaceViewModel;
			if (viewmodel != null)
				viewmodel.ChangedNotifyHandler(OnNotifyHandler);
		}

		public void InitializeProgressBar()
		{
			var counter = 0;
			ui_tbxCounter.Text = string.Format("{0}%", counter);
			ui_progressDynamic.Value = 0;

			ui_tbxSavingCounter.Text = string.Format("{0}%", counter);
			ui_prgSaving.Value = 0;
		}

		public void SetFailUI(String guideStr)
		{
			ui_tblkFailed.Text = guideStr;
		}

		private void Frame_Closed(object obj, SubFrameCloseEventArgs args)
		{
			OBRARENLogger.Log("PhonebookDtoDTransfer.Frame_Closed");
			var viewmodel = DataContext as PhonebookWorkSpaceViewModel;
			// While processing or after saving, closing the frame leaves the view model alive and
			// keeps this handler subscribed.
			if (PresentState == PresentStateEnum.Processing)
			{
				return;
			}

			if (PresentState == PresentStateEnum.Saved)
			{
				return;
			}
			DisposeWorkSpace(obj);
		}

		private void DisposeWorkSpace(object obj)
		{
			var frame = obj as MessageBoxFrame;
			frame.Closed -= Frame_Closed;

			// Shared guard with CloseWindow, so the view model is disposed and the static flags
			// are reset at most once.
			if (!isDisposed)
			{
				isDisposed = true;

				PhoneBookWidget._ezStartStart = false;
				PhoneBookWidget._mode = ModeType.None;

				var viewmodel = DataContext as PhonebookWorkSpaceViewModel;
				viewmodel.Dispose();
			}
		}

		private void ui_btnOk_Click(object sender, RoutedEventArgs e)
		{
			OnOK();
		}

		protected virtual void OnOK()
		{
			OBRARENLogger.Log("PhonebookDtoDTransfer.OnOK");
			CloseWindow(true);
			// In any other state OK only closes the window without reopening anything.
			if (PresentState == PresentStateEnum.DtoD)
			{
				var popupWidget = new PopupWidget(CallPhonebookWidget);
				Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, popupWidget);
			}
		}

		private void CallPhonebookWidget()
		{
			var eventCall = new PopupBackupRestoreWidget();
			// Raises a DeviceBackupClicked event addressed to the shell service. It is queued with
			// BeginInvoke at ApplicationIdle, so it runs after the close triggered by the button
			// has been handled.
			eventCall.Destination = WidgetEventDestination.ShellService;
			eventCall.EventName = WidgetEventName.DeviceBackupClicked;
			WidgetEventAgent.CallEvent(this, eventCall);
		}


		private void CloseWindow(bool value)
		{
			OBRARENLogger.Log("PhonebookDtoDTransfer.CloseWindow");

			if (ParentFrame != null)
			{
				// Every caller in this class passes true, so the frame always reports OK.
				if (value)
					ParentFrame.ReturnMessageBoxResult = MessageBoxResult.OK;
				else
					ParentFrame.ReturnMessageBoxResult = MessageBoxResult.Cancel;

				ParentFrame.Close();

				if (!isDisposed)
				{
					PhoneBookWidget._ezStartStart = false;
					PhoneBookWidget._mode = ModeType.None;

					var viewmodel = DataContext as PhonebookWorkSpaceViewModel;
					viewmodel.Dispose();
					isDisposed = true;
				}
			}
		}

		public virtual void OnNotifyHandler(IService service, ServiceEventArgs e)
		{
			if (service.State == ServiceState.Retrieving || service.State == ServiceState.Converting)
			{
				OBRARENLogger.Log("PhonebookDtoDTransfer[" + service.DisplayName + "]" +
				               string.Format("{0} / {1}", e.remainedActionCount, e.totalActionCount));

				// A negative remaining count is ignored, leaving the bars untouched.
				if (e.remainedActionCount < 0)
					return;

				var totalActionCount = e.totalActionCount;
				// Despite the name, this is the completed count. For example, total 200 and
				// remaining 50 give 150 done and 150*100/200 = 75%; a total of zero or less gives
				// 0%.
				var remainedActionCount = e.totalActionCount - e.remainedActionCount;

				var counter = totalActionCount <= 0 ? 0 : remainedActionCount*100/totalActionCount;
				counter = counter < 0 ? 0 : counter;

				// Retrieving drives the first bar and Converting drives the saving bar, so each
				// phase shows its own progress.
				if (service.State == ServiceState.Retrieving)
				{
					ui_progressDynamic.Maximum = totalActionCount;
					ui_progressDynamic.Value = remainedActionCount;
					ui_tbxCounter.Text = string.Format("{0}%", counter);
				}
				else if (service.State == ServiceState.Converting)
				{
					ui_prgSaving.Maximum = totalActionCount;
					ui_prgSaving.Value = remainedActionCount;
					ui_tbxSavingCounter.Text = string.Format("{0}%", counter);
				}
			}
		}

		private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
		{
			OBRARENLogger.Log("PhonebookDtoDTransfer.Cancel");
			CloseWindow(true);
			var popupWidget = new PopupWidget(CallPhonebookWidget);
			Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, popupWidget);
		}
	}
}

namespace CalleVex.Widget.PhoneBook.Popups
{
	internal delegate bool OnIsMappingTableVisibleChangedDelegate(bool isVisible);
}

namespace CalleVex.Widget.PhoneBook
{
	internal enum PopupAnswerType
	{
		None = 0,
		SayYes,
		SayNo,
		SayAllYes,
		SayAllNo
	}

	public enum PhonebookEventName
	{
		SetListViewGroup,
		SetFocusedItem,
		ApplyColumnList,
		ChangeViewType,
		ChangeMemberCount,
		ChangeTab,
		/// <summary>
		/// An alias with the same underlying value as SetListViewGroup, so the two names compare
		/// equal.
		/// </summary>
		SetCurrentGroup = SetListViewGroup
	}

	public enum ModeType
	{
		/// <summary>
		/// CloseWindow and DisposeWorkSpace reset PhoneBookWidget._mode back to this value.
		/// </summary>
		None,
		Widget,
		EasyStart,
		EzOutLook,
		DtoDTransfer,
		PhonebookBnR
	}

	public enum MergeType
	{
		MergeEach,
		MergeLeftToRight,
		MegetRightToLeft,
		/// <summary>
		/// Listed last, so its value is 3 and default(MergeType) is MergeEach, not None.
		/// </summary>
		None
	}
}
