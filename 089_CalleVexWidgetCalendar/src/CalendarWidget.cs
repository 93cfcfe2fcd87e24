/*
 * Hosts the calendar as a widget and arbitrates between its own window and the easy-start, Outlook
 * and device-to-device transfer flows that other parts of the application trigger through the
 * shared widget event agent. The mode, the main view, the view model and the frame live in static
 * members, so every instance and the transfer views see the same state. _mode becomes Widget when
 * the window opens, EzOutLook when an Outlook request is forwarded, and None again when the window
 * closes or a result event arrives. Requests that arrive while the window is open produce a
 * message box instead of starting a flow.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Widget.Calendar.View;
using CalleVex.Widget.Calendar.ViewModel;
using _WidgetEventAgent = CalleVex.UI.Events.WidgetEventAgent;
using _WidgetEventDestination = CalleVex.UI.Events.WidgetEventDestination;
using _WidgetEventName = CalleVex.UI.Events.WidgetEventName;
using _WidgetEventArgs = CalleVex.UI.Events.WidgetEventArgs;
using _MessageBoxButton = CalleVex.UI.Dialogs.MessageBoxOption;


namespace CalleVex.Widget.Calendar
{
    /// <summary>
    /// Implements both the widget base and IPimsWidget; the IPimsWidget members at the end expose
    /// the static main view and this instance's resource and environment objects.
    /// </summary>
    public class CalendarWidget : WidgetBase, IPimsWidget
    {
        /// <summary>
        /// Counts instances so that only the first constructor subscribes to the event agent and
        /// only the finalizer that reaches zero unsubscribes; with two instances the count is 2,
        /// and the handler is removed when the second finalizer brings it to 0.
        /// </summary>
        private static int _instanceCount = 0;
        /// <summary>
        /// Static so that the event handler, the close handlers and other classes reach the single
        /// open window; these are null until InitializeSubFrame builds them, and MainFrame_Closed
        /// sets them back to null.
        /// </summary>
        public static MainView MainView { get; private set; }
        internal static MainViewModel MainViewModel { get; private set; }
        internal static SubFrame MainFrame { get; private set; }
        /// <summary>
        /// Environment named "Calendar"; its _recentFilePath is written to the registry when a
        /// recent-file event arrives, and the PimsEnv property can replace it.
        /// </summary>
        private CalleVex.Common.PimsEnvironment _pimsEnv = new CalleVex.Common.PimsEnvironment("Calendar");
        private PimsResources _pimsRes = new PimsResources();
        public CalendarWidget()
        {
            IsPriorityLoadWidget = false;
            // setting IPimsWidget
            InitializeWidgetBase();
            // setting PimsRes
            InitializePimsRes();
            // WidgetEventCall Event Handler
            if (_instanceCount++ == 0)
            {
                // Later instances only increment the count, so this code adds the handler to the
                // agent once.
                _WidgetEventAgent.WidgetEventCalled += this.OnProcessWidgetEvent;
            }

            // setting startup size
            StartUpWidth = 718 + BigSubFrame.WidthGap;
            // The start size adds the frame gaps to the content size, and InitializeSubFrame
            // subtracts them again for the view.
            StartUpHeight = 537 + BigSubFrame.HeightGap; 
        }
        // Be care, widget destructor is called once when cadence closing process is ended
        ~CalendarWidget()
        {
            // Decrements before comparing, so the handler is removed by the finalizer that takes
            // the count from 1 to 0.
            if ((--_instanceCount) == 0)
            {
                _WidgetEventAgent.WidgetEventCalled -= this.OnProcessWidgetEvent;
            }
        }
        /// <summary>
        /// Property Intialization
        /// </summary>
        private void InitializeWidgetBase()
        {
            Title = CalleVex.Common.Resources.Res.SCH_Scheduler_Title;
            Description = CalleVex.Common.Resources.Res.SCH_MainDescription;
            // Pack URIs load the icons from resources compiled into this widget's assembly.
            WidgetIconUri = "pack://application:,,,/CalleVex.Widget.Calendar;component/Images/widget_icon_Calendar.png";
            WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.Calendar;component/Images/widget_topIcon_Calendar.png";
        }
        private void InitializePimsRes()
        {
            // Fills this instance's resource set, which PimsRes hands to the host: the widget name
            // plus texts for loading and saving on the device and on the PC.
            _pimsRes.widgetName = CalleVex.Common.Resources.Res.SCH_MainTitle;

            _pimsRes.device_loading = CalleVex.Common.Resources.Res.SCH_DevInfo_Connecting;
            _pimsRes.device_loaded = "";
            _pimsRes.device_saving = CalleVex.Common.Resources.Res.SCH_DevInfo_isApplied;
            _pimsRes.device_saved = CalleVex.Common.Resources.Res.SCH_GuideText_CompleteSavingCalendar;
            _pimsRes.pc_loading = CalleVex.Common.Resources.Res.SCH_GuideText_LoadingCalendar;
            _pimsRes.pc_saving = CalleVex.Common.Resources.Res.SCH_DevInfo_isApplied1;
            _pimsRes.pc_saved = CalleVex.Common.Resources.Res.CMN_TransferDlg_Calendar_PC_Transferring_Completed;
        }
        private static PimsResources _res = new PimsResources();
        public static bool _ezStartStart = false;
        /// <summary>
        /// Shared with the transfer views, which reset _ezStartStart and _mode when they close;
        /// _mode decides whether the window may open and how each widget event is handled.
        /// </summary>
        public static ModeType _mode = ModeType.None;
        public static bool _isCalledByEzStart = false;

        public override void InitializeSubFrame()
        {
            // Nothing is built while an easy-start or Outlook flow owns the calendar.
            if (_mode == ModeType.EasyStart ||
                _mode == ModeType.EzOutLook)
            {
                return;
            }

            _ezStartStart = false;
            // Claiming Widget mode makes later easy-start and transfer events show a close-first
            // message instead of starting.
            _mode = ModeType.Widget;

            base.InitializeSubFrame();

            // setting UI
            MainView = new MainView();
            MainSubFrame = new BigSubFrame(MainView, Title, null, WidgetTopIconUri);
            // MainFrame mirrors the frame statically; MainFrame_Closed unsubscribes through it and
            // then clears it.
            MainFrame = MainSubFrame;
            MainSubFrame.DimmedIcon = new BitmapImage(
                new Uri("pack://application:,,,/CalleVex.Widget.Calendar;component/Images/widget_topIcon_Calendar_dim.png", UriKind.RelativeOrAbsolute));
            MainSubFrame.SmallIcon = new BitmapImage(
                new Uri("pack://application:,,,/CalleVex.Widget.Calendar;component/Images/widget_topIcon_Calendar_small.png", UriKind.RelativeOrAbsolute));
            MainSubFrame.MinWidth = 669;
            MainSubFrame.MinHeight = 537;
            MainSubFrame.Width = StartUpWidth;
            MainSubFrame.Height = StartUpHeight;

            // Removing the gaps leaves the view at the 718 by 537 content size set in the
            // constructor.
            MainView.Width = StartUpWidth - BigSubFrame.WidthGap;
            MainView.Height = StartUpHeight - BigSubFrame.HeightGap;

            if (MainSubFrame is BigSubFrame)
            {
                BigSubFrame bigSubFrame = MainSubFrame as BigSubFrame;
                System.Windows.Data.Binding binding = new System.Windows.Data.Binding("IsDIM");
                binding.Source = bigSubFrame;
            }

            // start MainViewModel
            // check if Widget is cadence startup message or widget event Message
            bool check = true;
            // A startup message that is a PopupBackupRestoreWidget, the type the transfer view
            // sends when it finishes, makes check false before the view model is created; any
            // other message, or none, leaves it true.
            if (StartupMessage != null)
            {
                var message = StartupMessage as UI.Events.PopupBackupRestoreWidget;
                if (message != null)
                {
                    check = false;
                }
            }
            // The view model receives this widget and the flag; the view binds to it through
            // DataContext.
            MainViewModel = new MainViewModel(this, check);
            MainView.DataContext = MainViewModel;

            // register event handler
            MainSubFrame.PreviewClose += new FeedbackEventHandler(MainFrame_PreviewClose);
            MainSubFrame.Closed += new SubFrameCloseEventHandler(MainFrame_Closed);
            // The view model can ask to close the window by raising CloseHanlder; the lambda
            // closes the frame only if one is set.
            MainViewModel.CloseHanlder += 
                (object e, System.EventArgs i) =>
                {
                    if (MainSubFrame != null)
                        MainSubFrame.Close();
                };
        }

        /// <summary>
        /// Lets the view model veto closing: ContinueEvent takes the result of OnCloseWidget, and
        /// the args are left untouched when no view model exists.
        /// </summary>
        private void MainFrame_PreviewClose(object obj, FeedbackEventArgs args)
        {
            if (MainViewModel == null)
            {
                return;
            }
            else if (MainViewModel.OnCloseWidget())
            {
                args.ContinueEvent = true;
            }
            else
            {
                args.ContinueEvent = false;
            }
        }

        /// <summary>
        /// Removes both handlers, clears the static view, view model and frame, and sets _mode back
        /// to None so that InitializeSubFrame and the widget events no longer see an open window.
        /// </summary>
        private void MainFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            MainFrame.Closed -= new SubFrameCloseEventHandler(MainFrame_Closed);
            MainFrame.PreviewClose -= new FeedbackEventHandler(MainFrame_PreviewClose);
            MainView = null;
            MainViewModel = null;
            MainFrame = null;
            _mode = ModeType.None;
        }

        /// <summary>
        /// WidgetEventDestination.SchedulerWidget로 오는 Event를 처리한다.
        /// EventName이 EzStartSave인 경우, Ez_Start_일 때만 동작하도록 한다.
        /// 나머지의 경우 현재 동작 중이면 바로 Return, 비동작 중이면 아래 명시된 Event 실행
        /// </summary>
        /// <param name="sender">Event를 발생시킨 UIElement</param>
        /// <param name="args">Event의 파라미터</param>
        public void OnProcessWidgetEvent(object sender, UI.Events.WidgetEventArgs args)
        {
            // cast UI.Events.PopupBackupRestoreWidget
            var UI_Event = args as UI.Events.PopupBackupRestoreWidget;

            // Only events addressed to the scheduler widget are handled; all others are ignored.
            if (args.Destination == _WidgetEventDestination.SchedulerWidget)
            {
                // An easy-start save is ignored while one is running, refused with a message while
                // the window is open, and otherwise started only if _ezStartStart is not set.
                if (args.EventName == _WidgetEventName.EzStart_SaveTo)
                {
                    if (_mode == ModeType.EasyStart)
                    {
                        return;
                    }
                    else if (_mode == ModeType.Widget)
                    {
                        _WidgetEventAgent.MessageBoxPopup(MainView, CalleVex.Common.Resources.Res.SCH_CloseCalendarBeforeEzStart, "", _MessageBoxButton.OK);
                    }
                    else if (!_ezStartStart)
                    {
                        StartEzSave(UI_Event.DeviceConnection);
                    }
                }
                else if (args.EventName == _WidgetEventName.EzSt_OutLook)
                {
                    // An Outlook request is forwarded to EzSync only when no mode is active; _mode
                    // is set to EzOutLook first, which blocks the window and repeated requests
                    // until a result event resets it.
                    UI.Events.ScheduleEzStartOutlookEventArgs ezStartArgs = args as UI.Events.ScheduleEzStartOutlookEventArgs;

                    if (_mode == ModeType.None)
                    {
                        _mode = ModeType.EzOutLook;

                        UI.Events.ScheduleEzStartOutlookEventArgs ezStartEvent = new UI.Events.ScheduleEzStartOutlookEventArgs();
                        ezStartEvent.Destination = UI.Events.WidgetEventDestination.EzSync;
                        ezStartEvent.EventName = UI.Events.WidgetEventName.EzStartSetOutLook;
                        ezStartEvent.DeviceConnection = ezStartArgs.DeviceConnection;

                        _WidgetEventAgent.CallEvent(this, ezStartEvent);
                    }
                    else if (_mode == ModeType.Widget)
                    {
                        _WidgetEventAgent.MessageBoxPopup(MainView, CalleVex.Common.Resources.Res.SCH_CloseScheduleBeforeEzStart, "", _MessageBoxButton.OK);
                    }
                }
                else if (args.EventName == _WidgetEventName.EzSt_OpenRecentFile)
                {
                    // Marks that the open came from easy start and stores this environment's
                    // recent file path in the registry under "Calendar".
                    _isCalledByEzStart = true;
                    CalleVex.Common.Util.RegistryManager.SetLastestOpenedFilePath("Calendar", _pimsEnv._recentFilePath);
                }
                else if (args.EventName == _WidgetEventName.EzSt_DtoD_Transfer)
                {
                    // A device-to-device transfer starts only when no flow and no window is
                    // active; a mode of DtoDTransfer also returns here.
                    if (_mode == ModeType.EasyStart ||
                        _mode == ModeType.EzOutLook ||
                        _mode == ModeType.DtoDTransfer)
                    {
                        return;
                    }
                    else if (_mode == ModeType.Widget)
                    {
                        _WidgetEventAgent.MessageBoxPopup(MainView, CalleVex.Common.Resources.Res.SCH_CloseScheduleBeforeEzStart, "", _MessageBoxButton.OK);
                    }
                    else
                    {
                        var ezStartArgs = args as UI.Events.ScheduleDtoDTransferEventArgs;
                        StartDtoDTransfer(ezStartArgs.SrcConnection, ezStartArgs.DstConnection);
                    }
                }
                else if (args.EventName == _WidgetEventName.EzSt_OutLook_Result || args.EventName == _WidgetEventName.EzSt_DtoDTransferResult)
                {
                    // Either result event clears the mode, so the window and new flows can start
                    // again.
                    _mode = ModeType.None;
                }
            }
        }

        private void StartEzSave(CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection dc)
        {
            // Each call creates a new helper and passes it the device connection and this widget;
            // StartDtoDTransfer does the same with both connections.
            CalendarEasyStart s = new CalendarEasyStart();
            s.StartEzSave(dc, this);
        }

        private void StartDtoDTransfer(CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection srcConnection,
            CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection dstConnection)
        {
            DtoDCalendarTransfer s = new DtoDCalendarTransfer();
            s.StartDtoDTransfer(srcConnection, dstConnection, this);
        }

        #region IPimsWidget 멤버

        /// <summary>
        /// The IPimsWidget view slot maps to the static MainView; assigning anything that is not a
        /// MainView stores null.
        /// </summary>
        public FrameworkElement Main
        {
            get
            {
                return MainView;
            }
            set
            {
                MainView = value as MainView;
            }
        }

        /// <summary>
        /// Widget Dll들의 정보 소스
        /// </summary>
        public PimsResources PimsRes { get { return _pimsRes; } }

        public CalleVex.Common.PimsEnvironment PimsEnv { get { return _pimsEnv; } set { _pimsEnv = value; } }

        #endregion
        
    }
}
