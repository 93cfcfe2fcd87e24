/*
 * Settings keeps four burn options in static fields and reads and writes them through
 * RegistryHandler as strings. ProcessingBurning is the progress view hosted in a SubFrame while a
 * disc is burned, erased, verified or finalized. Burner callbacks (SetBurningProgress,
 * SetVerifyingProgress, SetCloseSessionBegin/End, ErrorEvent, EjectedEvent) move the shared
 * _MainWindow._burnStatus forward and push text and progress to the controls through
 * Dispatcher.Invoke. A PreviewClose guard on both the hosting frame and the main window's
 * sub-frame blocks closing until that status reaches DONE. _MainWindow and SubFrameInstance must
 * be assigned before the view loads.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using RocketDivision.StarBurnX;
using CalleVex.Common.Util;
using MessageType = CalleVex.UI.Dialogs.TypedMessagePanel.MessageType;

namespace CalleVex.Widget.CDBurn
{
    /// <summary>
    /// Static and process-wide, so every view shares the same values; they are read from the
    /// registry only by LoadSetting and written back only by a SaveSetting overload, while the
    /// property setters change memory alone.
    /// </summary>
    internal static class Settings
    {
        /// <summary>
        /// SaveList
        /// </summary>
        private static bool _saveList;

        public static bool SaveList
        {
            get { return _saveList; }
            set { _saveList = value; }
        }

        /// <summary>
        /// Verify
        /// </summary>
        private static bool _verify;
        public static bool Verify
        {
            get { return _verify; }
            set { _verify = value; }
        }

        /// <summary>
        /// DataHeaderSize
        /// </summary>
        private static string _dataHeaderSize = string.Empty;

        public static string DataHeaderSize
        {
            get
            {
                return _dataHeaderSize;
            }
            set
            {
                _dataHeaderSize = value;
            }
        }

        /// <summary>
        /// AudioHeaderSize
        /// </summary>
        private static string _audioHeaderSize = string.Empty;

        public static string AudioHeaderSize
        {
            get
            {
                return _audioHeaderSize;
            }
            set
            {
                _audioHeaderSize = value;
            }
        }


        /// <summary>
        /// 레지스트리 설정 값 불러오기
        /// </summary>
        public static void LoadSetting()
        {
            // Each value is handled separately below, and a null result counts as unset.
            string strSaveList = RegistryHandler.GetSettingValue("SaveList");
            string strVerify = RegistryHandler.GetSettingValue("Verify");
            string strDataHeaderSize = RegistryHandler.GetSettingValue("DataHeaderSize");
            string strAudioHeaderSize = RegistryHandler.GetSettingValue("AudioHeaderSize");

            // Only the exact lowercase text "true" turns a flag on; "True", "1", null or any other
            // text gives false, so the flags keep the form that SaveSetting writes.
            if (strSaveList == null)
            {
                _saveList = false;
            }
            else if (strSaveList == "true")
            {
                _saveList = true;
            }
            else
            {
                _saveList = false;
            }

            if (strVerify == null)
            {
                _verify = false;
            }
            else if (strVerify == "true")
            {
                _verify = true;
            }
            else
            {
                _verify = false;
            }

            // Header sizes are kept as raw strings; null becomes the empty string, so readers of
            // these properties get a non-null value after LoadSetting.
            if (strDataHeaderSize == null)
            {
                _dataHeaderSize = string.Empty;
            }
            else
            {
                _dataHeaderSize = strDataHeaderSize;
            }

            if (strAudioHeaderSize == null)
            {
                _audioHeaderSize = string.Empty;
            }
            else
            {
                _audioHeaderSize = strAudioHeaderSize;
            }
        }

        /// <summary>
        /// Leaves both header sizes as they are but still rewrites all four registry keys, the
        /// header sizes included.
        /// </summary>
        public static void SaveSetting(bool saveList, bool verify)
        {
            _saveList = saveList;
            _verify = verify;
            SaveSetting();
        }

        public static void SaveSetting(bool saveList, bool verify, string dataHeaderSize, string audioHeaderSize)
        {
            _saveList = saveList;
            _verify = verify;
            _dataHeaderSize = dataHeaderSize;
            _audioHeaderSize = audioHeaderSize;
            SaveSetting();
        }

        /// <summary>
        /// Writes the flags as "true"/"false" to match the parsing in LoadSetting, so a save
        /// followed by a load gives back the same values; the header size strings are written as
        /// they are.
        /// </summary>
        public static void SaveSetting()
        {
            if (_saveList)
            {
                RegistryHandler.SetSettingValue("SaveList", "true");
            }
            else
            {
                RegistryHandler.SetSettingValue("SaveList", "false");
            }

            if (_verify)
            {
                RegistryHandler.SetSettingValue("Verify", "true");
            }
            else
            {
                RegistryHandler.SetSettingValue("Verify", "false");
            }

            RegistryHandler.SetSettingValue("DataHeaderSize", _dataHeaderSize);
            RegistryHandler.SetSettingValue("AudioHeaderSize", _audioHeaderSize);

        }
    }

    public partial class ProcessingBurning
    {
        /// <summary>
        /// Written by the progress callbacks and read inside Dispatcher.Invoke delegates on the UI
        /// thread; volatile makes each of those reads see the latest write.
        /// </summary>
        private volatile int _totalBurningProgress;
        private volatile int _burningProgress;
        private volatile int _timeRemaining;
        public CDBurnMainWindow _MainWindow;
        public string _burnDrive = "";
        /// <summary>
        /// Set only when SetProgress sees an operation reach 100 percent, and shown as an alert by
        /// EjectedEvent; if the disc is ejected before that, the alert carries the empty string.
        /// </summary>
        private string popMessage = string.Empty;

        public IDeviceManagement _deviceManager;

        /// <summary>
        /// The handler delegates are kept in fields so that RemoveDeviceConnectionEvent can detach
        /// the same instances that InitDeviceEvent attached.
        /// </summary>
        private EventHandler<DeviceManagementEventArgs> _ConnectionEvent;
        private EventHandler<DeviceConnectionEventArgs> _OpenStateEvent;

        public SubFrame SubFrameInstance { get; set; }

        public bool IsCanceled { get; set; }

        public bool AddFile { get; set; }

        /// <summary>
        /// The Loaded handler subscribes to SubFrameInstance and _MainWindow._mainSubFrame, so both
        /// must be set between construction and loading.
        /// </summary>
        public ProcessingBurning()
        {
            InitializeComponent();
            Loaded += ProcessingBurning_Loaded;
            Unloaded += ProcessingBurning_Unloaded;
            IsCanceled = false;
        }

        /// <summary>
        /// Resets the main window's status to NORMAL and detaches the close guard from both frames,
        /// so a later close of the main sub-frame is no longer vetoed by this view.
        /// </summary>
        void ProcessingBurning_Unloaded(object sender, RoutedEventArgs e)
        {
            _MainWindow._burnStatus = BurnStatus.NORMAL;
            _MainWindow._mainSubFrame.PreviewClose -= SubFrameInstance_PreviewClose;
            SubFrameInstance.PreviewClose -= SubFrameInstance_PreviewClose;
        }

        void ProcessingBurning_Loaded(object sender, RoutedEventArgs e)
        {
            InitUICaption();
            ui_btnDone.IsEnabled = true;
            InitSubFrame();
            SetDiscBurningUIStatus(DiscBurningUIStatus.DiscBuning);
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The same guard goes on this view's frame and on the main window's sub-frame, so closing
        /// either one checks the burn status first.
        /// </summary>
        private void InitSubFrame()
        {
            SubFrameInstance.PreviewClose += new FeedbackEventHandler(SubFrameInstance_PreviewClose);
            _MainWindow._mainSubFrame.PreviewClose += new FeedbackEventHandler(SubFrameInstance_PreviewClose);
        }

        /// <summary>
        /// Dispatcher.Invoke runs the close on the UI thread and waits for it, so burner callbacks
        /// can call this from another thread. The close still passes through
        /// SubFrameInstance_PreviewClose, which can veto it.
        /// </summary>
        public void CloseWindow()
        {
            CDDeviceManager.CurrentBurnningDrive = string.Empty;
            try
            {
                Dispatcher.Invoke(new Action(() =>
                {

                    var subframe = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
                    subframe.Close();

                }));
            }
            catch (Exception err)
            {
                WriteError(err);
            }
        }

        /// <summary>
        /// Works like CloseWindow(); isCancel is not read and IsCanceled keeps its current value.
        /// </summary>
        public void CloseWindow(bool isCancel)
        {
            CDDeviceManager.CurrentBurnningDrive = string.Empty;
            try
            {
                this.IsCanceled = this.IsCanceled;
                Dispatcher.Invoke(new Action(() =>
                {
                    var subframe = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
                    subframe.Close();

                }));
            }
            catch (Exception err)
            {
                WriteError(err);
            }
        }

        /// <summary>
        /// Unlike CloseWindow, leaves CDDeviceManager.CurrentBurnningDrive as it is.
        /// </summary>
        public void ForcedClose()
        {
            try
            {
                Dispatcher.Invoke(new Action(() =>
                {

                    var subframe = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
                    subframe.ForcedClose(false);

                  
                }));
            }
            catch (Exception err)
            {
                WriteError(err);
            }
        }

        /// <summary>
        /// The log viewer gets the same main window and is hosted in its own MessageBoxFrame titled
        /// with the application name.
        /// </summary>
        private void PopupLOGWindow()
        {
            ViewLog window = new ViewLog();
            window._MainWindow = this._MainWindow;

            var messageBoxFrame = new MessageBoxFrame(window, Res.CDB_APP_NAME);
            window.SubFrameInstance = messageBoxFrame;
            WidgetEventAgent.PopupSubFrame(this, messageBoxFrame, true);


        }

        private void InitUICaption()
        {
            ui_btnDone.Content = Res.CVT_Cancel;
            ui_btnStopBurning.Content = Res.CDB_STOP;
        }

        /// <summary>
        /// While AddFile is true, every requested text is replaced by the ready caption, so status
        /// messages from the burner are not shown in that mode.
        /// </summary>
        private void SetStatusUIText(string strText)
        {
            try
            {
                Dispatcher.Invoke(new Action(() =>
                {
						if(AddFile)
						{
							ui_txtStatus.Text = Res.CDB_Burning_Ready;
						}
						else
						{
							ui_txtStatus.Text = strText;
						}
                }));
            }
            catch (Exception err)
            {
                WriteError(err);
            }
        }

        /// <summary>
        /// Stores the value and shows it both as a percent label and as the bar value; for example
        /// 0 shows "0%" and an empty bar.
        /// </summary>
        private void InitProgressBarUI(int _totalValue)
        {
            _totalBurningProgress = _totalValue;
            Dispatcher.Invoke(new Action(() =>
            {
                ui_txtPercent.Text = string.Format("{0}%", _totalBurningProgress.ToString());
                ui_prgBurningProgress.Value = _totalBurningProgress;
                ui_prgBurningProgress.UpdateLayout();
            }));
        }

        /// <summary>
        /// Shows the _burningProgress field, which SetBurningProgress and SetVerifyingProgress
        /// assign before calling here; while AddFile is true the bar and label are left untouched.
        /// </summary>
        private void SetProgressBarUI(int percent)
        {
            try
            {
                Dispatcher.Invoke(new Action(() =>
                {
						if(!AddFile)
						{
							ui_txtPercent.Text = string.Format("{0}%", _burningProgress.ToString());
							ui_prgBurningProgress.Value = _burningProgress;
							ui_prgBurningProgress.UpdateLayout();
						}
                }));
            }
            catch (Exception err)
            {
                WriteError(err);
            }
        }

        private void SetDiscBurningUIStatus(DiscBurningUIStatus status)
        {
            try
            {
                Dispatcher.Invoke(new Action(() =>
                {
                }));
            }
            catch (Exception err)
            {
                WriteError(err);
            }
        }

        /// <summary>
        /// Reveals the success panel and the done button. With Verify on, the status becomes
        /// verify-complete, and callers that set a status text after FinishUI overwrite it. The
        /// nested SetStatusUIText runs inline because it is already on the UI thread.
        /// </summary>
        private void FinishUI()
        {
            try
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    ui_spnSucceed.Visibility = Visibility.Visible;
                    ui_btnDone.Visibility = Visibility.Visible;
                    if (Settings.Verify)
                    {
                        SetStatusUIText(Res.CDB_MSG_VERIFY_COMPLETE);
                    }
                }));
            }
            catch (Exception err)
            {
                WriteError(err);
            }
        }

        private void WriteLog(string msg)
        {
            _MainWindow.WriteLog(msg);
        }

        private void WriteError(Exception e)
        {
            _MainWindow.WriteError(e);
        }

        /// <summary>
        /// FinishUI runs before the failure text is set, so the failure message replaces any
        /// verify-complete text that FinishUI wrote.
        /// </summary>
        public void ErrorEvent()
        {
            _MainWindow._burnStatus = BurnStatus.ERROR;
            SetDiscBurningUIStatus(DiscBurningUIStatus.DiscFail);
            FinishUI();
            SetStatusUIText(Res.CDB_MSG_DISK_BURN_FAILE);
        }

        /// <summary>
        /// The done button is changed directly rather than through the Dispatcher, so this method
        /// has to run on the UI thread.
        /// </summary>
        public void EjectedEvent(string driveName)
        {

            WriteLog(string.Format("EjectedEvent: Drive:{0}", driveName));

            if (_MainWindow._burnStatus == BurnStatus.BURNING)
            {
                SetStatusUIText(Res.CDB_MSG_BURN_COMPLETE);
            }
            else if (_MainWindow._burnStatus == BurnStatus.ERASE)
            {
                SetStatusUIText(Res.CDB_MSG_INIT_END);
            }
            ui_btnDone.Content = Res.CDB_DONE;
            _MainWindow._burnStatus = BurnStatus.DONE;
            // This overwrites the text chosen by the branch above, so after an eject the status
            // always ends as burn-complete plus wait-for-disc, whatever the operation was.
            SetStatusUIText(Res.CDB_MSG_BURN_COMPLETE + Res.CDB_MSG_WAITFORDISC);
            SetDiscBurningUIStatus(DiscBurningUIStatus.DiscSuccess);
            FinishUI();
            // Raises the alert with popMessage, which is empty unless SetProgress saw the
            // operation reach 100 percent.
            Dispatcher.Invoke(new Action(() =>
            {
                PopupAlertMessageEventArgs args = new PopupAlertMessageEventArgs();
                args.Message = popMessage;
                WidgetEventAgent.CallEvent(this, args);
            }));
            WriteLog(string.Format("EjectedEvent: _MainWindow._currentDrive:{0}", _MainWindow._currentDrive));

            // A substring test: for example _currentDrive "[E:]" and driveName "E:" match, which
            // re-enables the done button that the erase branch of SetProgress disables.
            if (_MainWindow._currentDrive.Contains(driveName))
            {
                ui_btnDone.IsEnabled = true;
            }
            _MainWindow.m_operationMode = OperationMode.IDLE;


        }

        /// <summary>
        /// Later progress ticks fall into the FINALIZE branch of SetProgress, which shows
        /// finalizing text until 100 percent.
        /// </summary>
        public void SetCloseSessionBegin()
        {
            WriteLog(string.Format("SetCloseSessionBegin()"));
            _MainWindow._burnStatus = BurnStatus.FINALIZE;
            string strText = Res.CDB_MSG_FINALIZING;
            SetStatusUIText(strText);
        }

        /// <summary>
        /// Setting DONE here also lets the PreviewClose guard and the done button close the view.
        /// </summary>
        public void SetCloseSessionEnd()
        {
            WriteLog(string.Format("SetCloseSessionEnd()"));
            string strText = Res.CDB_MSG_BURN_COMPLETE;
            _MainWindow._burnStatus = BurnStatus.DONE;
            SetStatusUIText(strText + Res.CDB_MSG_WAITFORDISC);
            SetDiscBurningUIStatus(DiscBurningUIStatus.DiscSuccess);
            FinishUI();
        }

        /// <summary>
        /// The fields are assigned first because SetProgress and SetProgressBarUI read
        /// _burningProgress, not their parameters.
        /// </summary>
        public void SetVerifyingProgress(int percents, int timeRemaining)
        {
            _burningProgress = percents;
            _timeRemaining = timeRemaining;
            WriteLog(string.Format("Verifying Progress-Percent:{0},TimeRemaining:{1}", percents.ToString(), timeRemaining.ToString()));
            try
            {
                SetProgress(percents, timeRemaining);
                SetProgressBarUI(percents);
            }
            catch (Exception err)
            {
                WriteError(err);
            }
        }

        /// <summary>
        /// Shares the same fields and steps as SetVerifyingProgress; the branch taken in
        /// SetProgress depends on _burnStatus, not on which of the two methods was called.
        /// </summary>
        public void SetBurningProgress(int percents, int timeRemaining)
        {
            _burningProgress = percents;
            _timeRemaining = timeRemaining;
            WriteLog(string.Format("Burning Progress-Percent:{0},TimeRemaining:{1}", percents.ToString(), timeRemaining.ToString()));
            try
            {
                SetProgress(percents, timeRemaining);
                SetProgressBarUI(percents);
            }
            catch (Exception err)
            {
                WriteError(err);
            }
        }

        /// <summary>
        /// A state machine keyed on _MainWindow._burnStatus. On a tick at 100 percent each branch
        /// ends in DONE, some through a brief VERIFYDONE or ERASEDONE. Each call first blocks its
        /// calling thread for 100 ms.
        /// </summary>
        private void SetProgress(int percent, int timeremaining)
        {
            try
            {
                Thread.Sleep(100);
                string strText = "";
                if (_MainWindow._burnStatus == BurnStatus.BURNING)
                {
                    // The drive label is stripped of ":", "[" and "]" before formatting; for
                    // example "[E:]" becomes "E".
                    String tempText = string.Format(Res.CDB_MSG_BURN_AT, _MainWindow._currentDrive.Replace(":", "").Replace("[", "").Replace("]", ""));
                    strText = string.Format("{0} {1}", tempText, _MainWindow._burnCurrentSpeedText);
                    // Only a data CD reaching 100 percent is handled here; in other modes the
                    // status stays BURNING and this branch only refreshes the text. With Verify
                    // on, popMessage is not set at this point.
                    if (_burningProgress == 100 && _MainWindow._burnMode == BurnMode.DATACD)
                    {
                        _MainWindow._burnStatus = BurnStatus.DONE;
                        if (Settings.Verify)
                        {
                            SetDiscBurningUIStatus(DiscBurningUIStatus.DiscVerify);
                            strText = Res.CDB_MSG_BURN_COMPLETE + Res.CDB_MSG_VERIFY_START;
                        }
                        else
                        {
                            SetDiscBurningUIStatus(DiscBurningUIStatus.DiscSuccess);
                            strText = Res.CDB_MSG_BURN_COMPLETE + Res.CDB_MSG_WAITFORDISC;
                            popMessage = Res.CDB_MSG_BURN_COMPLETE;
                        }
                        FinishUI();
                    }
                    // Set after FinishUI, so it replaces the verify-complete text FinishUI may
                    // have written.
                    SetStatusUIText(strText);
                }
                else if (_MainWindow._burnStatus == BurnStatus.VERIFY)
                {
                    SetDiscBurningUIStatus(DiscBurningUIStatus.DiscVerify);
                    SetStatusUIText(Res.CDB_MSG_VERIFY_ING);
                    if (_burningProgress == 100)
                    {
                        // VERIFYDONE is overwritten by DONE within the same call, so other code
                        // reading the status afterwards sees only DONE.
                        _MainWindow._burnStatus = BurnStatus.VERIFYDONE;
                        SetStatusUIText(Res.CDB_MSG_VERIFY_COMPLETE);
                        FinishUI();
                        popMessage = Res.CDB_MSG_BURN_COMPLETE;
                        _MainWindow._burnStatus = BurnStatus.DONE;
                    }
                }
                else if (_MainWindow._burnStatus == BurnStatus.FINALIZE)
                {
                    strText = Res.CDB_MSG_FINALIZING;
                    SetStatusUIText(strText);
                    if (_burningProgress == 100)
                    {
                        strText = Res.CDB_MSG_BURN_COMPLETE;
                        SetStatusUIText(strText + " " + Res.CDB_MSG_WAITFORDISC);
                        SetDiscBurningUIStatus(DiscBurningUIStatus.DiscSuccess);
                        _MainWindow._burnStatus = BurnStatus.DONE;
                        FinishUI();
                        popMessage = Res.CDB_MSG_BURN_COMPLETE;
                    }
                }
                else if (_MainWindow._burnStatus == BurnStatus.ERASE)
                {
                    // The done button is disabled while erasing, so the user cannot cancel an
                    // erase; EjectedEvent can enable it again. This touches the control directly,
                    // so erase ticks must arrive on the UI thread.
                    ui_btnDone.IsEnabled = false;
                    SetStatusUIText(Res.CDB_MSG_BURN_ERASE);
                    if (_burningProgress == 100)
                    {
                        strText = Res.CDB_MSG_INIT_END;
                        _MainWindow._burnStatus = BurnStatus.ERASEDONE;
                        SetStatusUIText(strText + " " + Res.CDB_MSG_WAITFORDISC);
                        SetDiscBurningUIStatus(DiscBurningUIStatus.DiscSuccess);
                        FinishUI();
                        popMessage = Res.CDB_MSG_INIT_END;
                        _MainWindow._burnStatus = BurnStatus.DONE;
                    }
                }
            }
            catch (Exception err)
            {
                WriteError(err);
            }
        }

        /// <summary>
        /// The IsCanceled branch can set ContinueEvent, but the status check below always decides
        /// the final value: any status but DONE shows a wait message and vetoes the close.
        /// </summary>
        void SubFrameInstance_PreviewClose(object obj, FeedbackEventArgs args)
        {
            if (this.IsCanceled)
            {
                args.ContinueEvent = true;
                CDDeviceManager.CurrentBurnningDrive = string.Empty;
            }
            if (_MainWindow._burnStatus != BurnStatus.DONE)
            {
                WidgetEventAgent.MessageBoxPopup(this, MessageType.Error, Res.CDB_MSG_WAIT, Res.CDB_APP_NAME, MessageBoxOption.OK);
                args.ContinueEvent = false;
            }
            else
            {
                args.ContinueEvent = true;
                CDDeviceManager.CurrentBurnningDrive = string.Empty;
            }
        }

        private void ui_chkVerifyData_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// With status DONE the view closes. Otherwise, once the user confirms, the engine matching
        /// the current status and mode is cancelled. The status is forced to DONE so the next close
        /// attempt passes the guard, and the button is disabled against a second cancel.
        /// </summary>
        private void ui_btnDone_Click(object sender, RoutedEventArgs e)
        {
            if (_MainWindow._burnStatus == BurnStatus.DONE)
            {
                this.Close();
                return;
            }
            if (MessageBoxResult.OK == MessageBoxPopupOkCancel(MessageType.Warning, "디스크를 못 읽을 수도 있으며 재사용 할수 없습니다. 디스크 굽기를 취소 하시겠습니까?"))
            {
                if (_MainWindow._burnStatus == BurnStatus.ERASE)
                {
                    _MainWindow.Eraser.Cancel();
                }
                else if (_MainWindow._burnStatus == BurnStatus.BURNING && _MainWindow._burnMode == BurnMode.DATACD)
                {
                    _MainWindow.burnThread.Cancel();
                }
                else if (_MainWindow._burnStatus == BurnStatus.BURNING && _MainWindow._burnMode == BurnMode.AUDIOCD)
                {
                    _MainWindow.audioBurner.Cancel();
                }
                // This clears the shared static flag for the rest of the process; the registry
                // changes only if a SaveSetting overload runs later.
                Settings.Verify = false;
                _MainWindow._burnStatus = BurnStatus.DONE;
                ui_txtStatus.Text = "버닝 취소중 입니다.";
                _MainWindow.IsBurningCancel = true;
                ui_btnDone.IsEnabled = false;
            }
        }

        /// <summary>
        /// Unlike CloseWindow, there is no Dispatcher or try block here, so it must run on the UI
        /// thread, and any failure propagates to the caller.
        /// </summary>
        private void Close()
        {
            var subframe = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            subframe.Close();
        }

        private void ui_btnStopBurning_Click(object sender, RoutedEventArgs e)
        {
            SetDiscBurningUIStatus(DiscBurningUIStatus.DiscStop);
        }

        /// <summary>
        /// The message box helpers all anchor to the main window's MainSubFrame with the main title
        /// and return the user's choice.
        /// </summary>
        public MessageBoxResult MessageBoxPopupOkCancel(MessageType msgType, string msg)
        {
            return WidgetEventAgent.MessageBoxPopup(_MainWindow.MainSubFrame, msgType, msg, Res.CDB_MainTitle, MessageBoxOption.OKCancel);
        }

        public void MessageBoxPopupSayOk(MessageType msgType, string msg)
        {
            WidgetEventAgent.MessageBoxPopup(_MainWindow.MainSubFrame, msgType, msg, Res.CDB_MainTitle, MessageBoxOption.OK);
        }

        private MessageBoxResult MessageBoxPopupSayYes(MessageType msgType, string msg)
        {
            var result = WidgetEventAgent.MessageBoxPopup(_MainWindow.MainSubFrame, msgType, msg, Res.CDB_MainTitle, MessageBoxOption.YesNo);
            return result;
        }

        /// <summary>
        /// Resolves the device manager from ServiceManager, replacing the public field. It
        /// subscribes to every connection of the devices present now and to ConnectionEvent, so
        /// that devices arriving later are covered too.
        /// </summary>
        private void InitDeviceEvent()
        {
            _ConnectionEvent = _deviceManager_ConnectionEvent;
            _OpenStateEvent = connection_OpenStateEvent;
            _deviceManager = ServiceManager.Resolve<IDeviceManagement>();
            _deviceManager.ConnectionEvent += _ConnectionEvent;
            foreach (IDevice device in _deviceManager.DeviceList)
            {
                foreach (IDeviceConnection deviceConnection in device.DeviceConnectionList)
                {
                    deviceConnection.OpenStateEvent += _OpenStateEvent;
                }
            }

        }

        /// <summary>
        /// Exceptions from the status checks are logged rather than thrown back to the device
        /// layer.
        /// </summary>
        private void connection_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            try
            {
                if (e.ErrorCode == DeviceConnectionErrorCode.Disconnected)
                {

                    if (_MainWindow._burnStatus != BurnStatus.BURNING &&
                        _MainWindow._burnStatus != BurnStatus.FINALIZE &&
                        _MainWindow._burnStatus == BurnStatus.VERIFY)
                    {
                    }

                }
                else if (e.ErrorCode == DeviceConnectionErrorCode.Connected)
                {
                    if (_MainWindow._burnStatus != BurnStatus.BURNING &&
                        _MainWindow._burnStatus != BurnStatus.FINALIZE)
                    {
                        if (_MainWindow._burnStatus == BurnStatus.DONE)
                        {
                        }
                    }
                }
            }
            catch (Exception err)
            {
                WriteError(err);
            }
        }

        /// <summary>
        /// The sender is cast with "as", so a sender that is not an IDevice gives null; the loop
        /// then throws, and the exception is caught and logged.
        /// </summary>
        private void _deviceManager_ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            try
            {
                if (e.ErrorCode == DeviceManagementErrorCode.DeviceArribal)
                {

                    IDevice device = sender as IDevice;
                    foreach (IDeviceConnection deviceConnection in device.DeviceConnectionList)
                    {
                        deviceConnection.OpenStateEvent += _OpenStateEvent;
                    }
                }
            }
            catch (Exception err)
            {
                WriteError(err);
            }
        }

        /// <summary>
        /// Needs InitDeviceEvent to have run first, since it walks _deviceManager and has no try
        /// block. Only the stored delegate instances are detached.
        /// </summary>
        private void RemoveDeviceConnectionEvent()
        {
            foreach (IDevice device in _deviceManager.DeviceList)
            {
                foreach (IDeviceConnection deviceConnection in device.DeviceConnectionList)
                {
                    deviceConnection.OpenStateEvent -= _OpenStateEvent;
                }
            }

            _deviceManager.ConnectionEvent -= _ConnectionEvent;
        }
    }
}
