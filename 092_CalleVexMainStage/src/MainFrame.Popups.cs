/*
 * Opens and tracks the main frame's popups: the help launcher process, the settings window, the
 * transfer dialog, firmware update confirmation and launch, device property and mode windows,
 * device recovery, and disk browser windows. It also loads the device management module by
 * reflection and mirrors each opened or closed sub frame into the list for the current stage.
 * Guard fields such as _isSettingPopuped, _isMDGTransferPopuped and _excutePopupFirmware allow one
 * popup of a kind at a time; each is cleared by the window's Closed handler or once the dialog
 * flow ends. Counters such as _nOpenedMyFolderCount and _myComputerCount track open disk browsers
 * and set their cascade positions.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Controls.EasyStart.MDGTransfer;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.MainStage
{
    /// <summary>
    /// MainFrame.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainFrame : UserControl, IWidgetManager, IManageSubFrame
    {
        #region EasyGuide 관련 메서드

        /// <summary>
        /// 도움말 런처를 실행 및 설정
        /// </summary>
        /// <param name="language">현재 언어</param>
        /// <param name="widgetNamespace">현재 실행 중인 위젯의 Namespace</param>
        public void PopupHelp(string language, string region, string widgetNamespace)
        {
            // Any failure while building arguments, starting the process or sending the message is
            // caught and only logged, so the caller never sees an exception from this method.
            try
            {
                string argument = String.Empty;

                // The namespace is passed as a third quoted argument only when it is non-empty;
                // for example language "en", region "US" and namespace "W" give "en" "US" "W",
                // each value in double quotes.
                if (widgetNamespace.Length > 0)
                {
                    argument = String.Format("\"{0}\" \"{1}\" \"{2}\"", language, region, widgetNamespace);
                }
                else
                {
                    argument = String.Format("\"{0}\" \"{1}\"", language, region);
                }

                // There are three cases: with no process object yet, one is created and started;
                // while it still runs, the new request is sent to it instead of starting a second
                // copy; after it has exited, the same object is restarted with fresh arguments.
                if (_easyGuideProc == null)
                {
                    _easyGuideProc = new Process(); 

                    // register.cfg에 workingDir 정보가 최신이 아닌 상태(구버전 업그레이드)로
                    // register.cfg를 사용하면 workingDir의 마지막에 \ 가 붙어있지 않으므로
                    // string format "\"{0}\\CalleVex.EasyGuide.exe\"" 로 생성 할 수 없다.
                    _easyGuideProc.StartInfo.FileName = RegistryManager.WorkingFolder.TrimEnd('\\') + @"\CalleVex.EasyGuide.exe";
                    _easyGuideProc.StartInfo.Arguments = argument;
                    // Shell execution is requested, and that setting stays on the StartInfo for
                    // later restarts in the exited branch.
                    _easyGuideProc.StartInfo.UseShellExecute = true;
                    _easyGuideProc.Start();
                }
                else if (!_easyGuideProc.HasExited)
                {
                    // The running launcher receives the same language, region and optional
                    // namespace as query parameters rather than command-line arguments, using the
                    // same empty-namespace rule as above.
                    string resultUrl = string.Empty;

                    if (widgetNamespace.Length > 0)
                    {
                        resultUrl = @"http://helpcenter.example/help_115.jsp?" + "lang=" + language + "&region="
                            + region + "&widgetNamespace=" + widgetNamespace;
                    }
                    else
                    {
                        resultUrl = @"http://helpcenter.example/help_115.jsp?" + "lang=" + language + "&region=" + region;
                    }

                    // The message goes out only when both the channel and the remote object exist;
                    // otherwise the request is dropped without a log entry.
                    if (_chan != null && _remoteObject != null)
                    {
                        _remoteObject.SetMessage(resultUrl);
                    }
                }
                else
                {
                    // FileName and UseShellExecute are kept from the first start, so only the
                    // arguments are replaced before the restart.
                    _easyGuideProc.StartInfo.Arguments = argument;
                    _easyGuideProc.Start();
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(String.Format("Run EasyGuide Error: {0}", ex.Message.ToString()));
            }
        }
        #endregion EasyGuide 관련 메서드
        #region Connectivity
        /// <summary>
        /// Connectivity 초기화
        /// </summary>
        private void InitConnectivity()
        {
            // Loads the device management implementation from the application base directory,
            // creates its Module type by reflection, and initializes it before the device list
            // stack. No exception is caught here, so a failed load, a missing type or a failed
            // creation reaches the caller.
            string path = AppDomain.CurrentDomain.BaseDirectory;

            string fileName = "CalleVex.Services.DeviceManagementImpl.dll";
            // The trailing backslash is trimmed and exactly one is added back, so the path is
            // built the same way whether or not the base directory ends with a separator.
            path = path.TrimEnd('\\');

            Assembly assembly = Assembly.LoadFile(path + "\\" + fileName);
            Type type = assembly.GetType("CalleVex.Services.DeviceManagementImpl.Module");

            // The as cast yields null when the created object is not an IModule, and the
            // Initialize call that follows would then throw.
            _deviceManagementModule = Activator.CreateInstance(type) as IModule;
            _deviceManagementModule.Initialize();

            _deviceListStack.Init();
        }

        /// <summary>
        /// Connectivity 해제
        /// </summary>
        private void DeInitConnectivity()
        {
            // Teardown runs in the reverse order of InitConnectivity: the device icons are removed
            // first, then the module is deinitialized.
            _deviceListStack.RemoveDeviceAll();
            _deviceManagementModule.DeInitialize();
        }
        #endregion

        #region Testing Temp
        private void BtnWidget_Click(object sender, RoutedEventArgs e)
        {
            // The direct cast throws InvalidCastException if this handler is attached to anything
            // other than a WidgetButton.
            WidgetButton btn = (WidgetButton)sender;
            PopupWidget(btn.WidgetNamespace);
        }

        private void BtnPopup_Click(object sender, RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.Test");
        }

        private void BtnVideoPlayer_Click(object sender, RoutedEventArgs e)
        {
            // The as cast yields null when the routed arguments are not WidgetEventArgs, and the
            // widget then opens without startup data.
            PopupWidget("CalleVex.Widget.VideoPlayer", e as WidgetEventArgs);
        }
        #endregion

        #region user sub widget popup
        private void BtnMusicPlayer_Click(object sender, RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.MusicPlayer", e as WidgetEventArgs);
        }

        private void BtnContentsManager_Click(object sender, RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.ContentsManager");
        }

        private void BtnOnlineshop_Click(object sender, RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.Onlineshop");
        }

        /// <summary>
        /// PC의 인터넷 연결상태 확인
        /// </summary>
        static bool IsConnected()
        {
            // Only the boolean result is used; the connection flags written to desc are discarded,
            // and 0 is passed as the reserved argument.
            int desc;
            return InternetGetConnectedState(out desc, 0);
        }


        private void PhoneBook_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.MessageSender");
        }

        public void PopupSetting(WidgetEventArgs startupMessage = null)
        {
            // _isSettingPopuped keeps the settings window to a single instance; it is set after
            // the popup and cleared by the Closed handler.
            if (!_isSettingPopuped)
            {
                CalleVex.MainStage.Setting.SettingMainWindow settingControl = new CalleVex.MainStage.Setting.SettingMainWindow();
                //URI
                string titleURI = "pack://application:,,,/CalleVex.MainStage.Setting;component/Images/setting_title_icon.png";

                BigSubFrame settingWnd = new BigSubFrame(settingControl, Res.CMN_Setting, null, titleURI);
                settingWnd.SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage.Setting;component/Images/setting_title_icon_small.png"));
                // The frame size is the hosted control's size plus the frame's fixed width and
                // height gaps, so the control keeps its own dimensions inside the chrome.
                settingWnd.Width = settingControl.Width + BigSubFrame.WidthGap;
                settingWnd.Height = settingControl.Height + BigSubFrame.HeightGap;
                settingWnd.StartupMessage = startupMessage;
                // The handler is attached before the popup is shown, so the flag is reset however
                // the window closes.
                settingWnd.Closed += delegate(Object sender, SubFrameCloseEventArgs e) { _isSettingPopuped = false; };
                this.PopupSubFrame(settingWnd, false);
                _isSettingPopuped = true;
            }
        }

        public void PopupSettingService()
        {
            if (!_isSettingPopuped)
            {
                CalleVex.MainStage.Setting.SettingMainWindow settingControl = new CalleVex.MainStage.Setting.SettingMainWindow();
                // This does the same as PopupSetting, except that tab index 4 is selected before
                // the window is built and no startup message is passed.
                settingControl.SelectTabIndex(4);
                //URI
                string titleURI = "pack://application:,,,/CalleVex.MainStage.Setting;component/Images/setting_title_icon.png";

                BigSubFrame settingWnd = new BigSubFrame(settingControl, Res.CMN_Setting, null, titleURI);
                settingWnd.SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage.Setting;component/Images/setting_title_icon_small.png"));
                settingWnd.Width = settingControl.Width + BigSubFrame.WidthGap;
                settingWnd.Height = settingControl.Height + BigSubFrame.HeightGap;
                settingWnd.Closed += delegate(Object sender, SubFrameCloseEventArgs e) { _isSettingPopuped = false; };
                this.PopupSubFrame(settingWnd, false);
                _isSettingPopuped = true;
            }
        }

        public void PopupMDGTransfer(WidgetEventArgs args = null)
        {
            // The dialog opens only when some device has a connection of Mobile type; otherwise a
            // message is shown and the guard flag stays clear, so a later attempt can still
            // succeed.
            if (!_isMDGTransferPopuped)
            {
                 IDeviceManagement iDeviceManagement  = ServiceManager.Resolve<IDeviceManagement>();
                 bool hasMobileDevice = false;
                 foreach (IDevice device in iDeviceManagement.DeviceList)
                 {
                     foreach (IDeviceConnection deviceConn in device.DeviceConnectionList)
                     {
                         if (deviceConn.TypeOfDevice == ConnectedDeviceType.Mobile)
                         {
                             hasMobileDevice = true;
                             // This break leaves only the inner loop; the check below ends the
                             // outer loop, so the search stops at the first mobile connection
                             // found.
                             break;
                         }
                     }
                     if (hasMobileDevice)
                     {
                         break;
                     }
                 }
                 if (hasMobileDevice == false)
                 {
                     WidgetEventAgent.MessageBoxPopup(this, Res.ASW_ConnectPhoneToInstall);
                     return;
                 }

                // The flag is set only after the device check passes and is cleared by the Closed
                // handler.
                _isMDGTransferPopuped = true;

                PopupBackupRestoreWidget popupargs = args as PopupBackupRestoreWidget;
                MDGTransferDialog filmstripResult = null;
                // When arguments are supplied, the dialog is bound to the device connection they
                // carry; without them it opens unbound.
                if (args!=null)
                    filmstripResult = new MDGTransferDialog(popupargs.DeviceConnection);
                else
                    filmstripResult = new MDGTransferDialog();
                MessageBoxFrame wnd = new MessageBoxFrame(filmstripResult, "MDG");

                wnd.Closed += delegate(Object sender, SubFrameCloseEventArgs e) { _isMDGTransferPopuped = false; };

                WidgetEventAgent.PopupSubFrame(this, wnd, true);
            }
        }

        /// <summary>
        /// FirmwareUpdate 클릭 후 상황
        /// </summary>
        /// <param name="argument"></param>
        private bool PopupFirmwareUpdate(string argument)
        {
            // Returns false when the update is blocked by open windows, by a re-entrant call, or
            // by the user cancelling. It returns true once the launch step is reached, even if the
            // start throws.
            string openWidgetlist = "";
            Boolean bIsNoOpenWidget = true;

            // Open widget titles are joined with newlines. For example, widgets "A" and "B" plus
            // one open disk browser give "A\nB\n" followed by the disk browser title.
            if (_widgetBaseDictionary.Count > 0)
            {
                bIsNoOpenWidget = false;
                foreach (WidgetBase widget in _widgetBaseDictionary.Values)
                {
                    if (openWidgetlist == "")
                        openWidgetlist += widget.Title;
                    else
                        openWidgetlist += "\n" + widget.Title;
                }
            }

            if (this._nOpenedMyFolderCount > 0)
            {
                bIsNoOpenWidget = false;
                // This line always begins with a newline, so when no widget is open the list
                // starts with an empty line.
                openWidgetlist += "\n" + Res.MST_MyComputer;
            }

            if (this._nOpenedDeviceBrowserCount > 0)
            {
                bIsNoOpenWidget = false;
                openWidgetlist += "\n" + Res.DBR_Title;
            }

            // If any window is open, a warning listing them is shown and the update is not
            // started; the user must close them first.
            if(!bIsNoOpenWidget)
            {
                FimwareaUpdatewarning filmstripResult = new FimwareaUpdatewarning();
                filmstripResult.itemsList = openWidgetlist;
                SubFrame wnd = new MessageBoxFrame(filmstripResult, Res.FWU_Title.ToString());
                filmstripResult.SubFrame = wnd;
                WidgetEventAgent.PopupSubFrame(this, wnd, true);
                return false;
            }

            Boolean cancelUpdate = false;

            // The flag blocks a second call while this call's modal dialogs are open, since those
            // dialogs keep dispatching input; such a call returns false at once.
            if (!_excutePopupFirmware)
            {
                _excutePopupFirmware = true;

                // firmware update 를 시도하기 전에 phonebook backup 상황인지 체크
                bool checkIndocache = true;
                IDeviceManagement iDeviceManagement = ServiceManager.Resolve<IDeviceManagement>();
                foreach (IDevice device in iDeviceManagement.DeviceList)
                {
                    foreach (IDeviceConnection deviceConn in device.DeviceConnectionList)
                    {
                        // Only USB connections whose platform equals "ANDROID", ignoring case, are
                        // checked for phonebook backup support.
                        if (deviceConn.ConnectionMode == ConnectionMode.USB && deviceConn.Platform.ToUpper().CompareTo("ANDROID") == 0)
                        {
                            // When the device lacks FOTA_PHONEBOOK_BACKUP support, a topmost modal
                            // backup prompt is shown, and choosing Cancel there cancels the
                            // update. Showing the prompt also skips the general confirmation
                            // below.
                            if (!device.CheckSupportApp(PROFILECATEGORY_DEVICE.FOTA_PHONEBOOK_BACKUP))
                            {
                                _PhoneBookBackupWnd = null;                                
                                _PhoneBookBackupWnd = new FirmwareUpgradeMessage();
                                _PhoneBookBackupWnd.ui_tbPhonebookBackup.Text = String.Format(Res.FWU_Caution_Phonebook_Backup, deviceConn.ModelName);
                                _PhoneBookBackupWnd.SetDeviceConnection(deviceConn);
                                _PhoneBookBackupWnd.Topmost = true;
                                checkIndocache = false;
                                _PhoneBookBackupWnd.ShowDialog();

                                if (_PhoneBookBackupWnd.state == FirmwareUpgradeMessage.PhonebookBackupState.Cancel)
                                    cancelUpdate = true;
                            }
                        }
                    }
                }

                // The general OK/Cancel confirmation appears only when no backup prompt was shown
                // for any connection.
                if(checkIndocache)
                {
                    if (WidgetEventAgent.MessageBoxPopup(null, Res.FWU_Caution_OtherWidget_Execute, MessageBoxOption.OKCancel)
                        == MessageBoxResult.Cancel)
                    {
                        cancelUpdate = true;
                    }
                }

                // The re-entry flag is cleared before the cancel check, so it is reset on both the
                // cancel path and the continue path.
                _excutePopupFirmware = false;

                if(cancelUpdate)
                    return false;
            }
            else
                return false;

            try
            {
                // All four update message areas are hidden before the updater runs.
                this.ui_UpdateMessage1.Visibility = System.Windows.Visibility.Collapsed;
                this.ui_UpdateMessage2.Visibility = System.Windows.Visibility.Collapsed;
                this.ui_UpdateMessage3.Visibility = System.Windows.Visibility.Collapsed;
                this.ui_UpdateMessage4.Visibility = System.Windows.Visibility.Collapsed;
                IDeviceManagement iTest = ServiceManager.Resolve<IDeviceManagement>();
                // Error recovery stays disabled while the updater runs; OnFirmwareUpdateCheckTimer
                // turns it back on after the process exits.
                iTest.DisableErrorRecovery(true);
                _firmwareUpdateProcess.StartInfo.Arguments = argument;

                if (_firmwareUpdateProcess.Start())
                {
                    // The Contains check keeps the overlay from being added twice, since WPF
                    // throws when an element that already has a parent is added again.
                    if (!this.ui_grdMainFrameScreen.Children.Contains(this.ui_rtgDisabledArea))
                    {
                        this.ui_grdMainFrameScreen.Children.Add(this.ui_rtgDisabledArea);
                    }

                    this.ui_rtgDisabledArea.Visibility = Visibility.Visible;
                    // The timer polls for the updater's exit; completion is handled in
                    // OnFirmwareUpdateCheckTimer, not in an Exited event.
                    _firmwareUpdateCheckTimer.Start();
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// 펌웨어 업데이트 완료 확인
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnFirmwareUpdateCheckTimer(object sender, EventArgs args)
        {
            // When the updater has exited, the overlay is removed, polling stops, error recovery
            // is turned back on, the close event is raised, and delayed device events are
            // released, in that order.
            if (_firmwareUpdateProcess != null && _firmwareUpdateProcess.HasExited)
            {
                this.ui_grdMainFrameScreen.Children.Remove(this.ui_rtgDisabledArea);
                _firmwareUpdateCheckTimer.Stop();
                IDeviceManagement iTest = ServiceManager.Resolve<IDeviceManagement>();
                iTest.DisableErrorRecovery(false);
                // Copying the delegate to a local keeps the null check and the call on the same
                // instance, even if a handler unsubscribes in between.
                FirmWareUpdateCloseDelegate v = FirmWareUpdateCloseEventHandler;
                if (v != null)
                {
                    v();
                }
                iTest.raiseDelayedEventbyFUS();
            }
        }

        private void PopupPropertyWindow(IDeviceConnection iDeviceConnection, int DeviceSequence)
        {
            // The window is placed to the left of the device list. Its top is 70 units lower per
            // device sequence; for example, a list origin of (900, 100) with sequence 2 gives the
            // rect (530, 240, 370, 200).
            MessageBoxFrame window = new MessageBoxFrame(new DevicePropertyWindow(iDeviceConnection), Res.DBR_PropertiesTitle);
            GeneralTransform gtf = this._deviceListStack.TransformToAncestor(this);
            Point pt = gtf.Transform(new Point(0, 0));
            // TransformToAncestor gives the device list's origin in this control's coordinates, so
            // the 370 offset places the 370-wide window flush against its left edge.
            double posX = pt.X - 370.0;
            double posY = pt.Y + 70 * DeviceSequence;
            window.WidgetStartupRect = new Rect(posX, posY, 370, 200);
            PopupSubFrame(window, false);
        }

        private void PopupModeChangeWindow(IDeviceConnection iDeviceConnection, int DeviceSequence)
        {
            DeviceConnSettingWindow testControl = new DeviceConnSettingWindow(iDeviceConnection);
            MessageBoxFrame window = new MessageBoxFrame(testControl, "Connection Mode Change");
            GeneralTransform gtf = this._deviceListStack.TransformToAncestor(this);
            Point pt = gtf.Transform(new Point(0, 0));
            // This uses the same placement as the property window, but with a 350 offset and a
            // size taken from the hosted control.
            double posX = pt.X - 350.0;
            double posY = pt.Y + 70 * DeviceSequence;
            window.WidgetStartupRect = new Rect(posX, posY, testControl.Width, testControl.Height);
            PopupSubFrame(window, false);
        }

        #region user widget popup

        private void BtnDiscBurning(object sender, RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.CDBurn");
        }

        private void BtnCalendar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.Calendar");
        }

        private void BtnTask_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.Task");
        }

        private void BtnMemo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.Memo");
        }

        private void BtnMessageManager_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.MessageViewer");
        }

        private void BtnDataCast_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.PodCast");
        }

        private void BtnImageViewer_Click(object sender, RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.ImageViewer", e as WidgetEventArgs);
        }

        private void ui_btnTTSPad_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.TTSPad");
        }

        private void BtnDeviceBrowser_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupWidget("CalleVex.MainStage.DeviceBrowser");
        }

        #endregion

        private void ui_btnVoiceMemo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupWidget("CalleVex.Widget.VoiceMemo");
        }

        public void PopupRecoveryWindow()
        {

            // Modeless Recovery Dialog는 사운드 플레이중과 같이 특정한 상태에서는 띄우지 않음.
            // active 상태에서만 Recovery Dialog 띄우도록 함.
            
            foreach (DeviceIconCtrl deviceIC in _deviceListStack._deviceControlList)
            {
                // The first busy device, or a pending message operation on any of its connections,
                // stops the method before anything is torn down, so devices stay intact.
                if (deviceIC.DeviceConnection.Parent.IsWorking)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.DMI_MSG_WORKING_ON_RETRY);
                    return; 
                }

                foreach (IDeviceConnection ide in deviceIC.DeviceConnection.Parent.DeviceConnectionList)
                {
                    if (ide.GetOperationCount(DeviceConnectionOperation.Message) > 0)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Res.DMI_MSG_WORKING_ON_RETRY);
                        return;
                    }
                }
            }

            // Device 정리
            IDeviceManagement iTest = ServiceManager.Resolve<IDeviceManagement>();
            // Teardown order is: disable error recovery, deinitialize recovery, close every
            // connection by ID, then clear the device icons.
            iTest.DisableErrorRecovery(true);
            iTest.DeInitRecovery();

            foreach (DeviceIconCtrl deviceIC in _deviceListStack._deviceControlList)
            {
                foreach (IDeviceConnection ide in deviceIC.DeviceConnection.Parent.DeviceConnectionList)
                {
                    iTest.TryToCloseReal(ide.DeviceConnectionID);
                }
            }

            this._deviceListStack.RemoveDeviceAll();


            // 현재창에 그리기.
            RecoveryPopupPanel recoveryPanel = new RecoveryPopupPanel();

            MessageBoxFrame w = new MessageBoxFrame(recoveryPanel, Res.DMI_DRIVER_INSTALL);
            // The close button is disabled, and the panel receives the frame reference so that it
            // can act on the window itself.
            w.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Close, false);
            
            recoveryPanel.subFrameInstance = w;
            WidgetEventAgent.PopupSubFrame(this, w, true);
        }

        #endregion user sub widget popup

        #region My Computer

        private void PopupMyComputer(string initPath, ObservableCollection<string> selectionList)
        {
            // At most 10 disk browsers may be open. _myComNumberRestrictPopuped stops a second
            // limit message from appearing while the first one is still up.
            if (_nOpenedMyFolderCount >= 10)
            {
                if (_myComNumberRestrictPopuped == false)
                {
                    _myComNumberRestrictPopuped = true;
                    WidgetEventAgent.MessageBoxPopup(this, string.Format(Res.CMN_MSG_MaxFileBroswer, 10));
                    _myComNumberRestrictPopuped = false;
                }
                return;
            }

            SubFrame wind;

            // A null or empty initPath takes the default-path branch below.
            if (initPath != null && initPath.Length > 0)
            {
                // An existing disk browser already showing the requested directory is brought
                // forward instead of opening a duplicate, and neither counter changes.
                for (int i = 0; i < this.PopupSubFrameCollection.Count; i++)
                {
                    if (this.PopupSubFrameCollection[i] is BigSubFrame)
                    {
                        BigSubFrame subff = (BigSubFrame)this.PopupSubFrameCollection[i];
                        if (subff.MainUI is DiskBrowser.MyComputer)
                        {
                            DiskBrowser.MyComputer mc = subff.MainUI as DiskBrowser.MyComputer;
                            if (mc.IsSameDirectory(initPath) == true)
                            {
                                subff.Select();
                                return;
                            }
                        }
                    }
                }
                DiskBrowser.MyComputer myComputer = new DiskBrowser.MyComputer(initPath, selectionList);
                wind = new BigSubFrame(myComputer, Res.MST_MyComputer, null);
                wind.Width = 750.0 + BigSubFrame.WidthGap;
                wind.Height = 430.0 + BigSubFrame.HeightGap;
            }
            else
            {
                for (int i = 0; i < this.PopupSubFrameCollection.Count; i++)
                {
                    if (this.PopupSubFrameCollection[i] is BigSubFrame)
                    {
                        BigSubFrame subff = (BigSubFrame)this.PopupSubFrameCollection[i];
                        if (subff.MainUI is DiskBrowser.MyComputer)
                        {
                            DiskBrowser.MyComputer mc = subff.MainUI as DiskBrowser.MyComputer;
                            // Without a path, any open browser that is on its default path is
                            // reused the same way.
                            if (mc.IsDefaultPath == true)
                            {
                                subff.Select();
                                return;
                            }
                        }
                    }
                }
                DiskBrowser.MyComputer myComputer = new DiskBrowser.MyComputer();
                wind = new BigSubFrame(myComputer, Res.MST_MyComputer, null);
                wind.Width = 750.0 + BigSubFrame.WidthGap;
                wind.Height = 430.0 + BigSubFrame.HeightGap;
            }
            wind.IsRootFrame = true;

            // The open count drops on close, but _myComputerCount never does, because it only
            // drives the cascade offset.
            wind.Closed += delegate(Object sender, SubFrameCloseEventArgs e)
            {
                _nOpenedMyFolderCount--;
            };
            wind.MinWidth = 439.0;
            wind.MinHeight = 236.0;

            // Each new window is offset by 20 per step, and the pattern repeats every 10 windows.
            // For example, a _myComputerCount of 12 gives 12 % 10 = 2 and the rect (140, 80, 760,
            // 470).
            wind.WidgetStartupRect = new Rect(100 + (_myComputerCount % 10) * 20, 40 + (_myComputerCount % 10) * 20, 760, 470);

            this.PopupSubFrame(wind, false);
            // Both counters are incremented only after the frame has been popped up, so the limit
            // check above counts frames that were actually shown.
            _nOpenedMyFolderCount++;
            _myComputerCount++;
            // The Help button is disabled after the popup call rather than before it.
            wind.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Help, false);
        }

        private void BtnMyComputer_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The window opens only when the state of the button that raised the event equals the
            // current left button state.
            if (e.ButtonState == e.LeftButton)
            {
                PopupMyComputer(null, null);
            }
        }

        private void BtnMyKiesFolder_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == e.LeftButton)
            {
                // The window opens at the monitoring folder path read through RegistryManager, and
                // reuses an existing window on the same directory.
                PopupMyComputer(RegistryManager.GetMonitoringFolderPath(), null);
            }
        }
        #endregion

        #region Stage 처리
        private void OnPopupCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Added and removed sub frames are mirrored into the list of whichever stage is
            // current at the time of the change. Replace, Move and Reset actions are not mirrored.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (SubFrame frame in e.NewItems)
                {
                    // MainFrame에서 Popup된 SubFrame은 무조건 MainFrame 화면으로 Hide/Show되어야 함
                    this._stagePopupSubFrameCollection[this._currStageIndex].Add(frame);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (SubFrame frame in e.OldItems)
                {
                    this._stagePopupSubFrameCollection[this._currStageIndex].Remove(frame);
                }
            }
        }

        private void BtnStage1_Click(object sender, RoutedEventArgs e)
        {
            // The three stage buttons map to stage indices 0, 1 and 2.
            ChangeStage(0);

        }

        private void BtnStage2_Click(object sender, RoutedEventArgs e)
        {
            ChangeStage(1);
        }

        private void BtnStage3_Click(object sender, RoutedEventArgs e)
        {
            ChangeStage(2);
        }
        #endregion Stage 처리

        #region ToWeb Dialog
        private void InitTowebDialog()
        {
            // The dialog is created only once. Later calls do nothing, so the progress handler is
            // attached once and the dialog is placed into the border only once.
            if (_toWebDialog == null)
            {
                _toWebDialog = new CalleVex.Network.ToWeb.ToWebDialog();
                _toWebDialog.ToWebProgress += new CalleVex.Network.ToWeb.ToWebProgressDelegate(_toWebDialog_ToWebProgress);
                // The dialog becomes the border's child and is set to stretch so it fills that
                // area before SetToWebPanel runs.
                ui_bdrToWebPosition.Child = _toWebDialog;
                _toWebDialog.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                _toWebDialog.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                SetToWebPanel();
            }
        }
        #endregion
    }
}
