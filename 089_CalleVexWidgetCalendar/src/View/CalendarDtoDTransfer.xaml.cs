/*
 * Provides the dialog content for a calendar device-to-device transfer, shown in a MessageBoxFrame
 * and bound to a CalendarWorkSpaceViewModel through DataContext. When the control loads, it wires
 * its buttons, initializes the workspace service, subscribes to progress notifications and hooks
 * the frame's Closed event. The notifications drive two progress bars and percentage texts, one
 * for sending and one for saving. Closing through a button, or through the frame outside the
 * sending and saving states, disposes the workspace once and resets the calendar widget's
 * easy-start flag and mode to None. Most buttons then post an EzSt_DtoDTransferResult event back
 * to the calendar widget.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Widget.Calendar.ViewModel;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Util;

using _WidgetEventAgent = CalleVex.UI.Events.WidgetEventAgent;
using _WidgetEventArgs = CalleVex.UI.Events.WidgetEventArgs;
using _WidgetEventDestination = CalleVex.UI.Events.WidgetEventDestination;
using _WidgetEventName = CalleVex.UI.Events.WidgetEventName;
using _MessageBoxButton = CalleVex.UI.Dialogs.MessageBoxOption;
using _IService = CalleVex.Common.Interfaces.DeviceDataService.IService;
using _ServiceState = CalleVex.Common.Interfaces.DeviceDataService.ServiceState;

using _ScheduleDtoDTransferEventArgs = CalleVex.UI.Events.ScheduleDtoDTransferEventArgs;


namespace CalleVex.Widget.Calendar.View
{
    /// <summary>
    /// CalendarDtoDTransfer.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CalendarDtoDTransfer : UserControl
    {
        #region Member variables
        /// <summary>
        /// Set once the workspace has been disposed, so the button path and the frame-closed path
        /// do not dispose it twice.
        /// </summary>
        private bool isDisposed = false;
        /// <summary>
        /// Parameterless delegate used to queue CallCalendarWidget on the dispatcher.
        /// </summary>
        private delegate void PopupWidget();
        private delegate void StartEzMode();
        #endregion

        /// <summary>
        /// 부모 프레임 접근 속성
        /// </summary>
        public MessageBoxFrame ParentFrame { get; set; }

        public string FilePath { get; set; }

        public IDeviceConnection dstConnection { get; set; }

        /// <summary>
        /// 현재 상태를 표시한다.
        /// </summary>
        public PresentStateEnum PresentState { get; set; }

        /// <summary>
        /// 뷰 모델 접근 속성
        /// </summary>
        public CalendarWorkSpaceViewModel WorkSpace
        {
            // Returns null when DataContext is not a CalendarWorkSpaceViewModel; the load handler
            // and CloseWindow use it without a check, so DataContext must be set before the
            // control loads.
            get { return this.DataContext as CalendarWorkSpaceViewModel; }
        }

        /// <summary>
        /// 데이터 서비스로 부터 읽어온 일정 목록.
        /// </summary>
        public CalendarItems SrcData = new CalendarItems();

        /// <summary>
        /// Constructor
        /// </summary>
        public CalendarDtoDTransfer()
        {
            InitializeComponent();
            // Setup waits for Loaded because it needs the buttons, the workspace in DataContext
            // and ParentFrame.
            Loaded += SendCalendars_Loaded;
        }

        /// <summary>
        /// 초기화를 수행한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SendCalendars_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first, so a second Loaded does not wire the buttons and handlers again.
            Loaded -= SendCalendars_Loaded;

            this.ui_btnOk.Click += ui_btnOk_Click;
            this.ui_btnCancel.Click += ui_btnCancel_Click;
            this.ui_btnSavingCancel.Click += ui_btnSavingCancel_Click;
            this.ui_btnFailedOK.Click += ui_btnFailedOK_Click;

            // The service is initialized before the notify handler is registered and the state is
            // set to DevicesToDevice.
            WorkSpace.CurrentService.Initialize();
            WorkSpace.ChangedNotifyHandler(OnNotifyHandler);

            this.PresentState = PresentStateEnum.DevicesToDevice;

            // ParentFrame must be assigned before the control loads, because its Closed event is
            // hooked here.
            this.ParentFrame.Closed += new SubFrameCloseEventHandler(Frame_Closed);
        }

        private void ui_btnFailedOK_Click(object sender, RoutedEventArgs e)
        {
            // Same steps as the saving cancel: close with an OK result, then queue the result
            // event to the calendar widget.
            OBRARENLogger.Log("CalendarDtoDTransfer.Saviing Cancel");
            this.CloseWindow(true);
            PopupWidget popUp = new PopupWidget(CallCalendarWidget);
            // Posted at ApplicationIdle priority, so the result event runs after pending
            // higher-priority dispatcher work rather than inside this click.
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, popUp);
        }

        /// <summary>
        /// Saving 취소 버튼 클릭 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnSavingCancel_Click(object sender, RoutedEventArgs e)
        {
            OBRARENLogger.Log("CalendarDtoDTransfer.Saviing Cancel");
            this.CloseWindow(true);
            PopupWidget popUp = new PopupWidget(CallCalendarWidget);
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, popUp);
        }

        /// <summary>
        /// Registers OnNotifyHandler with the workspace again; does nothing when no view model is
        /// bound.
        /// </summary>
        public void SetOnNotifyHandler()
        {
            if (WorkSpace != null)
                WorkSpace.ChangedNotifyHandler(OnNotifyHandler);
        }

        /// <summary>
        /// Resets only the sending counter and bar to 0%; the saving bar is left as it is.
        /// </summary>
        public void InitializeProgressBar()
        {
            this.ui_tbxCounter.Text = string.Format("{0}%", 0);
            this.ui_progressDynamic.Value = 0;
        }

        /// <summary>
        /// While sending or saving, a closed frame leaves the workspace alive and this handler
        /// subscribed; in any other state it disposes.
        /// </summary>
        private void Frame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            OBRARENLogger.Log("CalendarDtoDTransfer.Frame_Closed");

            if (this.PresentState == PresentStateEnum.Sending)
            {
                return;
            }

            if (this.PresentState == PresentStateEnum.Saving)
            {
                return;
            }

            DisposeWorkSpace(obj);
        }

        /// <summary>
        /// obj must be the MessageBoxFrame that raised Closed; the handler is removed before the
        /// one-time disposal, which also returns the calendar widget's mode to None.
        /// </summary>
        private void DisposeWorkSpace(object obj)
        {
            MessageBoxFrame parentFrame = obj as MessageBoxFrame;

            parentFrame.Closed -= new SubFrameCloseEventHandler(Frame_Closed);

            if (!isDisposed)
            {
                isDisposed = true;
                CalendarWidget._ezStartStart = false;
                CalendarWidget._mode = ModeType.None;
                WorkSpace.Dispose();
            }
        }

        /// <summary>
        /// Ok 버튼 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }

        #region Button Click Event Handle Functions.
        /// <summary>
        /// Ok 버튼 클릭 핸들러
        /// </summary>
        protected virtual void OnOK()
        {
            OBRARENLogger.Log("CalendarDtoDTransfer.OnOK");
            this.CloseWindow(true);
            // Only the Save state reports back to the calendar widget; in other states OK just
            // closes.
            if (this.PresentState == PresentStateEnum.Save)
            {
                PopupWidget popUp = new PopupWidget(CallCalendarWidget);
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, popUp);
            }
        }

        /// <summary>
        /// 캘린더 위젯에 전송 완료를 알린다.
        /// </summary>
        private void CallCalendarWidget()
        {
            // A PopupBackupRestoreWidget named EzSt_DtoDTransferResult makes the calendar widget
            // set its mode back to None.
            UI.Events.PopupBackupRestoreWidget message = new UI.Events.PopupBackupRestoreWidget();
            message.Destination = UI.Events.WidgetEventDestination.SchedulerWidget;
            message.EventName = UI.Events.WidgetEventName.EzSt_DtoDTransferResult;
            UI.Events.WidgetEventAgent.CallEvent(this, message);
        }

        /// <summary>
        /// value selects OK or Cancel as the frame's result, and all four callers here pass true;
        /// without a ParentFrame nothing happens, including disposal.
        /// </summary>
        private void CloseWindow(bool value)
        {
            OBRARENLogger.Log("CalendarDtoDTransfer.CloseWindow");
            if (this.ParentFrame != null)
            {
                if (value == true)
                {
                    this.ParentFrame.ReturnMessageBoxResult = MessageBoxResult.OK;
                }
                else
                {
                    this.ParentFrame.ReturnMessageBoxResult = MessageBoxResult.Cancel;
                }

                this.ParentFrame.Close();

                // If closing has already run Frame_Closed, that path may have disposed; this check
                // keeps disposal to one time.
                if (!isDisposed)
                {
                    CalendarWidget._ezStartStart = false;
                    CalendarWidget._mode = ModeType.None;
                    WorkSpace.Dispose();
                    isDisposed = true;
                }
            }
        }

        public virtual void OnNotifyHandler(_IService service, CalleVex.Common.Interfaces.DeviceDataService.ServiceEventArgs e)
        {
            // Progress is shown only in the Sending and Saving states, and a negative remaining
            // count is ignored.
            if (service.State == _ServiceState.Sending || service.State == _ServiceState.Saving)
            {
                OBRARENLogger.Log(string.Format("{0} / {1}", e.remainedActionCount, e.totalActionCount));
                if (e.remainedActionCount < 0)
                {
                    // do nothing
                    return;
                }
                else
                {
                    int completedCount = e.totalActionCount - e.remainedActionCount;
                    int totalCount = e.totalActionCount;
                    // Integer division rounds down: a total of 8 with 3 remaining gives 5 done and
                    // 500 / 8 = 62%; a zero or negative total gives 0%.
                    int percent = (totalCount <= 0) ? 0 : ((completedCount * 100) / totalCount);
                    // If more items remain than the total, completed is negative, so the
                    // percentage is clamped at 0.
                    percent = (percent < 0) ? 0 : percent;

                    if (service.State == _ServiceState.Sending)
                    {
                        // The bar uses the raw counts as Maximum and Value, while the text shows
                        // the rounded-down percentage.
                        ui_progressDynamic.Maximum = totalCount;
                        ui_progressDynamic.Value = completedCount;
                        this.ui_tbxCounter.Text = string.Format("{0}%", percent);
                    }
                    if (service.State == _ServiceState.Saving)
                    {
                        ui_prgSaving.Maximum = totalCount;
                        ui_prgSaving.Value = completedCount;
                        this.ui_tbxSavingCounter.Text = string.Format("{0}%", percent);
                    }
                }
            }
        }

        /// <summary>
        /// Cancel 버튼 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            OBRARENLogger.Log("CalendarDtoDTransfer.Cancel");
            // Cancel also closes with an OK result and reports back to the widget in the same way
            // as the failure and saving-cancel buttons.
            this.CloseWindow(true);
            PopupWidget popUp = new PopupWidget(CallCalendarWidget);
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, popUp);
        }
        #endregion
    }
}
