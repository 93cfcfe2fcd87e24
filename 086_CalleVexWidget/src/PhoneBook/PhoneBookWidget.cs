/*
 * Hosts the phone book as a widget, opening its main window inside a resizable sub-frame and
 * reacting to cross-widget events. Static fields hold the current view and view model, the
 * instance count and a mode flag, so all instances share them. The mode flag decides what happens
 * next: the normal window opens only when no background job (EasyStart, Outlook import,
 * device-to-device transfer, backup/restore) is running. Background requests are refused with a
 * message box while the window is open, and matching "finish" events or closing the frame set the
 * mode back to None.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common;
using CalleVex.Widget.PhoneBook.View;

namespace CalleVex.Widget.PhoneBook
{
    public class PhoneBookWidget : WidgetBase, IPimsWidget
    {
        #region Variables

        /// <summary>
        /// Shared by all instances; InitializePimsRes refills it with the status texts on every
        /// construction.
        /// </summary>
        static PimsResources _res;

        public static PimsEnvironment _env = new PimsEnvironment("Phonebook");
        public static bool _ezStartStart = false;

        /// <summary>
        /// Shared state machine: None means idle, Widget means the main window is open, and the
        /// other values mark a background job started through OnProcessWidgetEvent.
        /// </summary>
        public static ModeType _mode = ModeType.None;

        #endregion

        #region Property

        public FrameworkElement Main
        {
            get { return _main; }
            set { _main = value; }
        }

        static FrameworkElement _main;
        static PhoneBookMainViewModel _mainViewModel;
        /// <summary>
        /// Counts constructed instances so the global event subscription is added only on the first
        /// one.
        /// </summary>
        static int _instanceCount;

        public PimsResources PimsRes
        {
            get { return _res; }
        }

        public PimsEnvironment PimsEnv
        {
            get { return _env; }
            set { _env = value; }
        }

        #endregion

        #region Constructor and Destructor

        public PhoneBookWidget()
        {
            InitializeWidgetBase();
            InitializePimsRes();

            // The post-increment tests the old value, so only the call that moves the count from 0
            // to 1 subscribes; later instances share that single handler.
            if (_instanceCount++ == 0)
            {
                WidgetEventAgent.WidgetEventCalled += new WidgetEventHandler(OnProcessWidgetEvent);
            }
            // The gap constants are added here and taken off again when the content is sized, so
            // the content itself starts at 719 by 460 whatever the frame border is.
            StartUpWidth = 719 + BigSubFrame.WidthGap;
            StartUpHeight = 460 + BigSubFrame.HeightGap;
        }

        ~PhoneBookWidget()
        {
            // The pre-decrement makes the instance that drops the count to zero remove the
            // handler.
            if (--_instanceCount == 0)
            {
                WidgetEventAgent.WidgetEventCalled -= new WidgetEventHandler(OnProcessWidgetEvent);
            }
        }

        void InitializeWidgetBase()
        {
            this.Title = Res.PHB_MainTitle;
            this.Description = Res.PMS_MainDescription;
            this.WidgetIconUri = "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/widget_icon_Phonebook.png";
            this.WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/widget_topIcon_Phonebook.png";
        }

        void InitializePimsRes()
        {
            _res.widgetName = Res.PHB_MainTitle;
            _res.device_loading = Res.PHB_GuideText_LoadingPhonebook;
            _res.device_loaded = "";
            _res.device_saving = Res.PHB_GuideText_ApplyingDataToPhone;
            _res.device_saved = Res.PHB_GuideText_CompleteSavingPhonebook;
            _res.pc_loading = Res.PHB_GuideText_OpenLocalFileWait;
            _res.pc_saving = Res.SCH_FileSaving;
            _res.pc_saved = Res.PHB_GuideText_CompleteSavingPhonebookToPc;
        }

        #endregion

        #region Public and Protected Method

        /// <override />
        public override void InitializeSubFrame()
        {
            // While a background job owns the phone book, no window is built, so the job's state
            // is left alone.
            if (_mode == ModeType.EasyStart || _mode == ModeType.EzOutLook || _mode == ModeType.DtoDTransfer || _mode == ModeType.PhonebookBnR)
            {
                return;
            }
            _ezStartStart = false;
            _mode = ModeType.Widget;
            base.InitializeSubFrame();

            // A startup message of type PopupBackupRestoreWidget means the widget was opened for
            // backup/restore, and the view model is told this is not a normal load.
            var isNormalLoad = true;
            if(StartupMessage != null)
            {
                if (StartupMessage as PopupBackupRestoreWidget != null)
                {
                    isNormalLoad = false;
                }
            }

            _main = new PhoneBookMainWindow();
            _mainViewModel = new PhoneBookMainViewModel(this, isNormalLoad);
            _main.DataContext = _mainViewModel;

            MainSubFrame = new BigSubFrame(_main, Title, null, WidgetTopIconUri)
            {
                Width = StartUpWidth,
                Height = StartUpHeight,
                DimmedIcon =
                    new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/widget_topIcon_Phonebook_dim.png")),
                SmallIcon =
                    new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/widget_topIcon_Phonebook_small.png")),
                MinWidth = 750,
                MinHeight = 550
            };

            // Takes the gap back off the frame size. For example, 719 + WidthGap - WidthGap gives
            // a content width of 719.
            _main.Width = StartUpWidth - BigSubFrame.WidthGap;
            _main.Height = StartUpHeight - BigSubFrame.HeightGap;

            MainSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.MIN, true);
            MainSubFrame.PreviewClose += new FeedbackEventHandler(Frame_PreviewClose);
            MainSubFrame.Closed += new SubFrameCloseEventHandler(Frame_Closed);
            // Lets the view model close the whole frame. The null check covers a close request
            // that comes after Frame_Closed has cleared MainSubFrame.
            _mainViewModel.CloseHanlder += (e, o) =>
            {
                if (MainSubFrame != null)
                {
                    MainSubFrame.Close();
                }
            };

            if (MainSubFrame is BigSubFrame)
            {
                BigSubFrame subFrame = MainSubFrame as BigSubFrame;

                // Binds both system buttons to the frame's IsDIM, so they dim together with the
                // frame.
                var dimBinding = new Binding("IsDIM") { Source = subFrame };
                var widgetMain = _main as PhoneBookMainWindow;
                widgetMain.ui_btnPopupGuide.SetBinding(btnSystemGroupStyle.IsDimProperty, dimBinding);
                widgetMain.ui_btnSetting.SetBinding(btnSystemGroupStyle.IsDimProperty, dimBinding);
            }
        }

        // SubFrame에 붙이는 경우는 SubFrame을 통해서 가져가고 
        // 그렇지 않은 경우에는 widget을 가져와서 붙일 수 있도록 하기 위함.
        static public FrameworkElement GetMainView()
        {
            return _main;
        }

        void Frame_PreviewClose(object sender, FeedbackEventArgs args)
        {
            if (_mainViewModel == null)
            {
                return;
            }

            // The view model decides whether closing may go on. Setting ContinueEvent to false
            // cancels the close.
            if (_mainViewModel.OnCloseWidget())
            {
                args.ContinueEvent = true;
                return;
            }
            args.ContinueEvent = false;
        }

        void Frame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            // Unhooks both handlers before dropping the frame, so the closed frame can no longer
            // call back into this widget.
            if (MainSubFrame != null)
            {
                MainSubFrame.PreviewClose -= new FeedbackEventHandler(Frame_PreviewClose);
                MainSubFrame.Closed -= new SubFrameCloseEventHandler(Frame_Closed);
                MainSubFrame = null;
            }
            _main = null;
            _mainViewModel = null;
            // Resetting to None lets the next InitializeSubFrame or background request run.
            _mode = ModeType.None;
        }

        public void OnProcessWidgetEvent(object sender, WidgetEventArgs args)
        {
            var argsBnrType = args as PopupBackupRestoreWidget;

            if (args.Destination == WidgetEventDestination.Phonebook)
            {
                if (args.EventName == WidgetEventName.CallReceive_Phonebook_ExecEasyStart)
                {
                    // A running EasyStart or Outlook job ignores the request. An open window shows
                    // a message instead. Any other mode starts the save unless _ezStartStart is
                    // set.
                    if (_mode == ModeType.EasyStart || _mode == ModeType.EzOutLook)
                    {
                        return;
                    }
                    else if (_mode == ModeType.Widget)
                    {
                        WidgetEventAgent.MessageBoxPopup(GetMainView(), Res.PHB_ClosePhonebookBeforeEzStart, "", MessageBoxOption.Ok);
                        return;
                    }

                    if (!_ezStartStart)
                    {
                        StartEzSave(argsBnrType.DeviceConnection, argsBnrType.FilePath, argsBnrType.BnRType);
                    }
                }
                else if (args.EventName == WidgetEventName.CallReceive_Phonebook_ExecEasyStart_Outlook)
                {
                    var ezArgs = args as PhonebookEzStartOutlookEventArgs;
                    // Only an idle widget takes the Outlook request. It marks itself busy and
                    // passes the device connection on to EasyStart in a new event. In other
                    // background modes the request is dropped without a message.
                    if (_mode == ModeType.None)
                    {
                        _mode = ModeType.EzOutLook;

                        PhonebookEzStartOutlookEventArgs newArgs = new PhonebookEzStartOutlookEventArgs();
                        newArgs.Destination = WidgetEventDestination.EasyStart;
                        newArgs.EventName = WidgetEventName.OutlookStart_Phonebook_CallReceive_ExecEasyStart;
                        newArgs.DeviceConnection = ezArgs.DeviceConnection;

                        WidgetEventAgent.CallEvent(this, newArgs);
                    }
                    else if (_mode == ModeType.Widget)
                    {
                        WidgetEventAgent.MessageBoxPopup(GetMainView(), Res.PHB_ClosePhonebookBeforeEzStart, "", MessageBoxOption.Ok);
                        return;
                    }
                }
                else if (args.EventName == WidgetEventName.DtoDTransfer_CallReceive_Phonebook)
                {
                    if (_mode == ModeType.EasyStart || _mode == ModeType.EzOutLook || _mode == ModeType.DtoDTransfer)
                    {
                        return;
                    }
                    else if (_mode == ModeType.Widget)
                    {
                        WidgetEventAgent.MessageBoxPopup(GetMainView(), Res.PHB_ClosePhonebookBeforeEzStart, "", MessageBoxOption.Ok);
                        return;
                    }

                    // A direct cast, so args must be a PhonebookDtoDTransferEventArgs for this
                    // event name.
                    var dtodArg = (PhonebookDtoDTransferEventArgs)args;
                    StartDtoDTransfer(dtodArg.SrcConnection, dtodArg.DstConnection);
                }
                else if (args.EventName == WidgetEventName.EasyStart_Phonebook_CallReceive_Finish ||
                         args.EventName == WidgetEventName.DtoDTransfer_Phonebook_CallReceive_Finish)
                {
                    // Either finish event frees the widget for the window or another job.
                    _mode = ModeType.None;
                }
                else if (args.EventName == (WidgetEventName.DeviceBnR_CallReceive_Phonebook))
                {
                    if (_mode == ModeType.EasyStart || _mode == ModeType.EzOutLook || _mode == ModeType.DtoDTransfer || _mode == ModeType.PhonebookBnR)
                    {
                        return;
                    }
                    else if (_mode == ModeType.Widget)
                    {
                        WidgetEventAgent.MessageBoxPopup(GetMainView(), Res.PHB_ClosePhonebookBeforeEzStart, "", MessageBoxOption.Ok);
                        return;
                    }
                    // Marked busy before the request is forwarded to EasyStart, so a repeated
                    // backup/restore request is ignored until the DeviceBnR finish event comes
                    // back.
                    _mode = ModeType.PhonebookBnR;
                    var newArgs = new PopupBackupRestoreWidget();
                    newArgs.Destination = WidgetEventDestination.EasyStart;
                    newArgs.EventName = WidgetEventName.Phonebook_DeviceBnR_CallReceive;
                    newArgs.DeviceConnection = argsBnrType.DeviceConnection;
                    newArgs.BnRType = argsBnrType.BnRType;
                    WidgetEventAgent.CallEvent(this, newArgs);
                }
                else if (args.EventName == WidgetEventName.DeviceBnR_Phonebook_CallReceive_Finish)
                {
                    _mode = ModeType.None;
                }
            }
        }

        #endregion

        #region Private Method

        private void StartEzSave(IDeviceConnection dc, string filePath, BackupNRestoreType type)
        {
            // Each call makes a new EasyStart view with the requested backup/restore type and
            // passes this widget to it.
            var view = new EasyStart() { BnRType = type };
            view.StartEzSave(dc, this, filePath);
        }

        private void StartDtoDTransfer(IDeviceConnection srcConnection, IDeviceConnection dstConnection)
        {
            var view = new DtoDTransfer();
            view.StartDtoDTransfer(srcConnection, dstConnection, this);
        }

        #endregion
    }
}
