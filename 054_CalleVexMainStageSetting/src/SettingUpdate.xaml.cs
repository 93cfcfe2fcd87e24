/*
 * Settings page for software updates: it shows the installed version, checks for a newer release,
 * lets the user start an update and chooses how long automatic updates are delayed. Each time the
 * page becomes visible it starts a one-shot DispatcherTimer whose tick runs the check on a worker
 * thread. The worker's completion event is marshalled back to the UI thread through
 * Dispatcher.BeginInvoke, where CheckUpdateComplete updates the labels and records in _isUpdate
 * that an update exists. The delay choice lives in _delay: ReadFromRegistry loads it from a stored
 * update time and WriteToRegistry saves it as a new one. IsModified enables the parent window's
 * Apply button when a setting changes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Net;

using CalleVex.UI;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.Update.Util;
using CalleVex.Common.Resources;

using Microsoft.Win32;
using System.IO;

namespace CalleVex.MainStage.Setting
{
    /// <summary>
    /// SettingUpdate.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingUpdate : Page
    {
        #region Windows API for checking the connection to the Internet
        /// <summary>
        /// A set of bit flags that specify where call the local system Internet connections.
        /// </summary>
        [Flags]
        enum InternetConnectionState : int
        {
            /// <summary>Local system uses a modem using the RAS installation.</summary>
            INTERNET_CONNECTION_MODEM = 0x1,
            /// <summary>Local system uses a LAN connection to Internet.</summary>
            INTERNET_CONNECTION_LAN = 0x2,
            /// <summary>Local system uses a proxy server to connect to the Internet.</summary>
            INTERNET_CONNECTION_PROXY = 0x4,
            /// <summary>Local system has RAS installed.</summary>
            INTERNET_RAS_INSTALLED = 0x10,
            /// <summary>Local system is in offline mode.</summary>
            INTERNET_CONNECTION_OFFLINE = 0x20,
            /// <summary>Local system has a valid connection to the Internet, but it might or might not be currently connected to the Internet.</summary>
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }
        /// <summary>
        /// Returns the connection status of the local system.
        /// </summary>
        /// <param name="lpdwFlags">This parameter shall receive the connection status. This parameter can be a combination of these values: INTERNET_CONNECTION_CONFIGURED, INTERNET_CONNECTION_LAN, INTERNET_CONNECTION_MODEM, INTERNET_CONNECTION_OFFLINE, or INTERNET_CONNECTION_PROXY. For INTERNET_CONNECTION_OFFLINE, the function returns the connection through which the connection to the Internet would be made, if the application were not working offline.</param>
        /// <param name="dwReserved">This parameter is a reserved parameter. This value must be zero.</param>
        /// <returns>
        /// <para>If local system has a connection to the Internet, the return value is true.</para>
        /// <para>If local system does not have a connection to the Internet, the return value is false.</para>
        /// </returns>
        [DllImport("WININET", CharSet = CharSet.Auto)]
        static extern bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);
        #endregion

        #region Network conditions checked
        /// <summary>
        /// Checks whether the network is on.
        /// </summary>
        /// <returns>It returns true on, returns false in Off status.</returns>
        public bool IsNetworkAvailable()
        {
            // The connection flags filled in by the API are discarded; only its boolean result is
            // returned.
            InternetConnectionState lpdwFlags = new InternetConnectionState();
            return InternetGetConnectedState(ref lpdwFlags, 0);
        }
        #endregion


        public bool _isModified = false;

        /// <summary>
        /// Setting true enables the Apply button of the nearest SettingMainWindow ancestor, if the
        /// page sits inside one. Setting false leaves that button as it is.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                if (value == true)
                {
                    SettingMainWindow parent = VisualTreeSearch.FindByParentType(this, typeof(SettingMainWindow)) as SettingMainWindow;
                    if (parent != null)
                        parent.ui_btnApply.IsEnabled = true;
                }

                _isModified = value;
            }
        }

        static SettingUpdate _instance;

        /// <summary>
        /// Created lazily on the first get, and replaced by whichever instance was constructed
        /// last, because the constructor also assigns the field.
        /// </summary>
        public static SettingUpdate Instance
        {
            get { if (_instance == null)_instance = new SettingUpdate(); return _instance; }
            set
            {
                _instance = value;
            }
        }
        #region 자동 업데이트 옵션에 대한 초기화

        /// <summary>
        /// 업데이트 옵션 목록
        /// </summary>
        private string[] _delayTime = { Res.MST_UpdateDelay1Day, Res.MST_UpdateDelay3Day, Res.MST_UpdateDelay7Day, Res.MST_UpdateDelay15Day, Res.MST_UpdateDelayMonth };
        /// <summary>
        /// 업데이트에 대한 딜레이 타임
        /// </summary>
        public UpdateSettingPopupResult _delay = UpdateSettingPopupResult.SetUpdateContinue;
        #endregion

        /// <summary>
        /// Recreated on each visibility change and stopped by its first tick, so each showing of
        /// the page runs one check.
        /// </summary>
        DispatcherTimer _updateTimer;
        /// <summary>
        /// True once a check reports a newer release. It decides whether toggling the delay enables
        /// the Update button again.
        /// </summary>
        private bool _isUpdate = false;


        #region 생성자
        public SettingUpdate()
        {
            InitializeComponent();
            _instance = this;

            // The order of these option strings is the index order that GetDelayTime and
            // ReadFromRegistry rely on, from 0 for one day up to 4 for one month.
            ui_cbbOption.ItemsSource = _delayTime;
            ui_cbbOption.SelectedIndex = 0;
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(SettingUpdate_IsVisibleChanged);
        }
        #endregion

        private void SettingUpdate_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding the page also raises this event; only the change to visible starts a check.
            if (IsVisible == false)
                return;
            
            // The Update button stays disabled until a check reports a newer release.
            ui_btnUpdate.IsEnabled = false;
            ui_tbkUpdateCommand.Visibility = Visibility.Collapsed;
            ui_tbkCurrentVersion.Text = GetCurrentVersionString();

            _updateTimer = new DispatcherTimer();
            // TimeSpan(long) counts ticks, so this interval is 200 ticks (20 microseconds) and the
            // tick fires on an early dispatcher pass after the page is shown.
            _updateTimer.Interval = new TimeSpan(200);
            _updateTimer.Tick += new EventHandler(UpdateCheckTimer);
            _updateTimer.Start();
        }

        /// <summary>
        /// 자동 업데이트 체크 이벤트
        /// </summary>        
        private void ui_rdbAutomatic_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 자동 업데이트 체크 이벤트
        /// </summary>  
        private void ui_rdbAutomatic_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        
        private void ui_cbbUpdateDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }


        public void ResetUI()
        {
        }

        private string GetCurrentVersionString()
        {
            string localVer = "";
            const string strLangVer = @"HKEY_CURRENT_USER\Software\Quavilor\Kies";
            try
            {
                localVer = (string)Registry.GetValue(strLangVer, "LocalVer", "");
                // With no stored value, the empty default has no dot and LastIndexOf gives -1.
                // Remove then throws, and the catch makes the method return null; a value that is
                // not a string also ends there.
                int index = localVer.LastIndexOf('.');
                localVer = localVer.Remove(index, 1);
                localVer = localVer.Insert(index, "_");
            }
            catch (Exception)
            {
                return null;
            }

            return string.Format(Res.SET_UPDATE_CurrentVersion, localVer);
        }



        private void UpdateCheckTimer(object sender, EventArgs e)
        {
            // Stopping first keeps the timer from firing again while the check is running.
            _updateTimer.Stop();
            CheckUpdate();
        }

        private void CheckUpdate()
        {
            BackgroundProcess bgProcess = new BackgroundProcess();

            bgProcess.completeEvent += new CompleteEventHandler(bgProcess_completeEvent);
            bgProcess.UpdateTempFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor\Kies\UpdateTemp";
            bgProcess.InstallFolderPath = RegistryManager.WorkingFolder.TrimEnd('\\');
            bgProcess.UpdateMode = RegistryManager.GetUpdateMode();

            // The agent's update process runs on a new thread, so the UI thread is not blocked.
            // Its result comes back through completeEvent.
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(bgProcess.AgentUpdateProcess));
            th.Start();
        }

        /// <summary>
        /// Runs on the worker thread, so it only queues CheckUpdateComplete on the page's
        /// dispatcher and does not touch any controls itself.
        /// </summary>
        void bgProcess_completeEvent(UInt32 endResult, string version, string verDiscription)//Update Checking
        {
            DispatcherDelegateEx dd = new DispatcherDelegateEx(CheckUpdateComplete);
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, dd, endResult, version, verDiscription);
        }

        private delegate void DispatcherDelegateEx(UInt32 endResult, string version, string verDiscription);
        private void CheckUpdateComplete(UInt32 endResult, string version, string verDiscription)//Update result
        {
            // A result that arrives after the page was hidden is dropped; the next showing starts
            // a new check.
            if (IsVisible == false)
                return;

            // Code 3 shows the newer-release text and the release notes and enables Update. Code 2
            // only shows the up-to-date text. Any other code leaves the page as it was, with
            // Update still disabled.
            switch (endResult)
            {
                case 3:
                    ui_tbkUpdateInfo.Text = Res.SET_UPDATE_More;
                    ui_tbkUpdateCommand.Visibility = Visibility.Visible;
                    ui_tbkUpdateCommand.Text = Res.SET_UPDATE_Now + "\n" + Res.MST_UpdateRestartExec;
                    ui_scvNewRelease.Text = verDiscription;
                    ui_btnUpdate.IsEnabled = true;
                    _isUpdate = true;
                    break;
                case 2:
                    ui_tbkUpdateInfo.Text = Res.SET_UPDATE_Latest;
                    break;
                default:
                    return;
            }
        }

        #region Update Time Settings
        private void ui_btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Loops until the update starts or the user gives up. When the server can't be reached
            // a prompt appears, and only a Yes answer retries. A retry that fails goes back to the
            // top, which checks once more before prompting again.
            while (true)
            {
                if (UpdateServerConnectCheck())
                {
                    UpdateStartEventArgs argsEx = new UpdateStartEventArgs();
                    argsEx.EventName = WidgetEventName.UpdateStart;
                    // Raises UpdateStart for the main stage only, passing the update mode read
                    // from the registry.
                    argsEx.Destination = WidgetEventDestination.MainOnly;
                    argsEx.Mode = RegistryManager.GetUpdateMode();
                    WidgetEventAgent.CallEvent(this, argsEx);
                    break;
                }

                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, Res.MST_Latest_Update_Internet_Check, MessageBoxOption.OKCANCEL);
                if (result == MessageBoxResult.Yes)
                {
                    if (UpdateServerConnectCheck())
                    {
                        UpdateStartEventArgs argsEx = new UpdateStartEventArgs();
                        argsEx.EventName = WidgetEventName.UpdateStart;
                        argsEx.Destination = WidgetEventDestination.MainOnly;
                        argsEx.Mode = RegistryManager.GetUpdateMode();
                        WidgetEventAgent.CallEvent(this, argsEx);
                        break;
                    }
                    continue;
                }
                break;
            }
        }
        private bool UpdateServerConnectCheck()
        {
            try
            {
                const string strLangVer = @"HKEY_CURRENT_USER\Software\Quavilor\Kies";
                string regionMode = (string)Registry.GetValue(strLangVer, "UpdateMode", "0.0.0.0");
                string region = (string)Registry.GetValue(strLangVer, "Region", "0.0.0.0");
                if (regionMode != "T")
                    regionMode = "A";

                string url = @"http://update.example/SoftwareServlet?version="
                    + "0.0.1"
                    + "&region="
                    + region
                    + "&mode="
                    + regionMode;
                HttpWebRequest WebRq = (HttpWebRequest)WebRequest.Create(url);
                // GetResponse waits at most 10 seconds, and stream reads are capped the same way.
                WebRq.Timeout = 10000;
                WebRq.ReadWriteTimeout = 10000;
                WebRq.UserAgent = "QUAVILOR_KIES";

                // The response body is never read, because reaching the server is enough. Error
                // status codes and timeouts make GetResponse throw WebException, which counts as
                // unreachable.
                HttpWebResponse datastream = (HttpWebResponse)WebRq.GetResponse();
                datastream.Close();
            }
            catch (WebException)
            {
                return false;
            }
            return true;
        }

        private void ui_cbbOption_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {           
            // An option change counts only while the delay box is checked; otherwise _delay stays
            // as the checkbox handler set it.
            if (ui_cbxUpdateDelay.IsChecked.Value == true)
            {
                IsModified = true;
                _delay = GetDelayTime();
            }
        }

        /// <summary>
        /// 업데이트 사이클 타입을 설정하는 함수
        /// </summary>
        private UpdateSettingPopupResult GetDelayTime()
        {
            // Maps the combo index to a delay value in the same order as _delayTime. An
            // out-of-range index, such as -1 with nothing selected, falls back to three days.
            UpdateSettingPopupResult resultDelay;
            if (ui_cbbOption.SelectedIndex == 0)                // 하루
                resultDelay = UpdateSettingPopupResult.SetUpdateDay;
            else if (ui_cbbOption.SelectedIndex == 1)           // 3일
                resultDelay = UpdateSettingPopupResult.SetUpdate3Day;
            else if (ui_cbbOption.SelectedIndex == 2)           // 7일
                resultDelay = UpdateSettingPopupResult.SetUpdateWeek;
            else if (ui_cbbOption.SelectedIndex == 3)           // 15일
                resultDelay = UpdateSettingPopupResult.SetUpdate15Day;
            else if (ui_cbbOption.SelectedIndex == 4)           // 한달
                resultDelay = UpdateSettingPopupResult.SetUpdateMonth;
            else
                resultDelay = UpdateSettingPopupResult.SetUpdate3Day;
            return resultDelay;
        }

        private void ui_cbxUpdateDelay_Click(object sender, RoutedEventArgs e)
        {

            // Every toggle marks the page modified, even one that returns to the saved state.
            IsModified = true;
            // While a delay is on, the Update button is disabled. Clearing the delay restores the
            // button, but only if a check found an update.
            if (ui_cbxUpdateDelay.IsChecked.Value == true)
            {
                _delay = GetDelayTime();
                if (_isUpdate == true)
                    ui_btnUpdate.IsEnabled = false;
            }
            else
            {
                _delay = UpdateSettingPopupResult.SetUpdateContinue;
                if (_isUpdate == true)
                    ui_btnUpdate.IsEnabled = true;
            }

        }

        #region ReadFromRegistry
        public void ReadFromRegistry()
        {
            // Rebuilds the checkbox, the combo index and _delay from the saved update time.
            DateTime temp = RegistryManager.GetUpdateTime();
            // No stored time, or one that has passed, means no delay; a later time goes to the
            // delay branch below.
            if (temp <= DateTime.Now)
            {
                ui_cbxUpdateDelay.IsChecked = false;
                _delay = UpdateSettingPopupResult.SetUpdateContinue;

                if (_isUpdate == true)
                    ui_btnUpdate.IsEnabled = true;

                return;
            }
           
            // The remaining time maps to the smallest option whose length exceeds it.
            // WriteToRegistry stores today's midnight plus N days, so right after saving slightly
            // less than N days remain. For example, a three-day delay saved at 15:00 leaves 2 days
            // 9 hours, which is under 3 days and selects index 1. As days pass, the option shown
            // gets shorter.
            TimeSpan delayTime = temp - DateTime.Now;
            if (delayTime.CompareTo(TimeSpan.FromDays(1)) == -1)
                ui_cbbOption.SelectedIndex   = 0;
            else if ((temp - DateTime.Now).CompareTo(TimeSpan.FromDays(3)) == -1)
                ui_cbbOption.SelectedIndex   = 1;
            else if ((temp - DateTime.Now).CompareTo(TimeSpan.FromDays(7)) == -1)
                ui_cbbOption.SelectedIndex   = 2;
            else if ((temp - DateTime.Now).CompareTo(TimeSpan.FromDays(15)) == -1)
                ui_cbbOption.SelectedIndex   = 3;
            else
                ui_cbbOption.SelectedIndex   = 4;


            // Setting IsChecked from code does not raise Click, so _delay and the Update button
            // are set here directly.
            ui_cbxUpdateDelay.IsChecked = true;
            _delay = GetDelayTime();

            if (_isUpdate == true)
                ui_btnUpdate.IsEnabled = false;

        }
        #endregion

        public void WriteToRegistry()
        {
            // Continue removes the stored time, so ReadFromRegistry later finds no delay.
            if (_delay == UpdateSettingPopupResult.SetUpdateContinue)
            {
                RegistryManager.DelUpdateTime();
            }
            else if ((_delay & UpdateSettingPopupResult.SetUpdateDay) != 0)
            {
                // Each time counts from midnight today, not from now. The flag tests run in this
                // order and the first one that matches decides.
                DateTime dt = System.DateTime.Today;
                RegistryManager.SetUpdateTime(dt.AddDays(1));   // 하루
            }
            else if ((_delay & UpdateSettingPopupResult.SetUpdate3Day) != 0)
            {
                DateTime dt = System.DateTime.Today;            // 3일
                RegistryManager.SetUpdateTime(dt.AddDays(3));
            }
            else if ((_delay & UpdateSettingPopupResult.SetUpdateWeek) != 0)
            {
                DateTime dt = System.DateTime.Today;
                RegistryManager.SetUpdateTime(dt.AddDays(7));   // 일주일
            }
            else if ((_delay & UpdateSettingPopupResult.SetUpdate15Day) != 0)
            {
                DateTime dt = System.DateTime.Today;            // 15일
                RegistryManager.SetUpdateTime(dt.AddDays(15));
            }
            else if ((_delay & UpdateSettingPopupResult.SetUpdateMonth) != 0)
            {
                // A month uses AddMonths, so its length follows the calendar rather than a fixed
                // count of days.
                RegistryManager.SetUpdateTime(DateTime.Today.AddMonths(1));            // 한달
            }
        }
        #endregion

        /// <summary>
        /// Closing the drop-down marks the page modified even when the delay box is unchecked or
        /// the selection did not change.
        /// </summary>
        private void ui_cbbOption_DropDownClosed(object sender, EventArgs e)
        {
            IsModified = true;
        }

    }
}
