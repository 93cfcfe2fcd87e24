/*
 * Shows the current version, checks for an update each time the page becomes visible, and edits
 * how long the update is put off. Showing the page starts a one-shot DispatcherTimer whose tick
 * launches a background thread. Its completion callback is marshalled back to the Dispatcher,
 * where the result fills in the release text and can enable the update button. The delay checkbox
 * and combo box keep _delay in step with the chosen index. ReadFromRegistry turns a stored update
 * time back into an index, and WriteToRegistry turns _delay into a date counted from today. Edits
 * set IsModified, which enables Apply on the enclosing SettingMainWindow.
 */
using System;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Update.Util;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;

namespace CalleVex.Widget.Setting
{
    /// <summary>
    /// SettingUpdate.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingUpdate : System.Windows.Controls.Page
    {
        #region properties

        /// <summary>
        /// Order matters: GetDelayTime and ReadFromRegistry treat indexes 0 to 4 as 1, 3, 7 and 15
        /// days and one month.
        /// </summary>
        private string[] _delayTime = new String[] { Res.MST_UpdateDelay1Day, Res.MST_UpdateDelay3Day, Res.MST_UpdateDelay7Day, 
                                                    Res.MST_UpdateDelay15Day, Res.MST_UpdateDelayMonth };
        /// <summary>
        /// Set once a check reports a newer release. From then on, the delay checkbox disables the
        /// update button while delay is on and enables it when off.
        /// </summary>
        private bool _isUpdate = false;

        /// <summary>
        /// Pending delay choice, written out only by WriteToRegistry, where NoDelay deletes the
        /// stored time.
        /// </summary>
        public UpdateSettingPopupResult _delay = UpdateSettingPopupResult.NoDelay;      //지연 설정

        public bool _isModified = false;

        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                // Only true reaches the window; setting false leaves Apply enabled.
                if (value)
                {
                    SettingMainWindow win = VisualTreeSearch.FindByParentType(this, typeof(SettingMainWindow)) as SettingMainWindow;
                    if (win != null)
                        win.ui_btnApply.IsEnabled = true;
                }
                _isModified = value;
            }
        }

        private DispatcherTimer _updateTimer;

        private static SettingUpdate _instance = null;

        public static SettingUpdate Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SettingUpdate();

                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        #endregion
        public SettingUpdate()
        {
            InitializeComponent();

            // Any page held earlier by Instance is replaced by this one.
            _instance = this;

            ui_cbbOption.ItemsSource = _delayTime;
            ui_cbbOption.SelectedIndex = 0;

            this.IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(SettingUpdate_IsVisibleChanged);
        }

        

        /// <summary>
        /// Runs on every show, not once. Each time it resets the update UI and starts a new timer,
        /// so the check repeats whenever the page is shown again.
        /// </summary>
        private void SettingUpdate_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (!this.IsVisible)
                return;

            ui_btnUpdate.IsEnabled = false;
            ui_tbkUpdateCommand.Visibility = System.Windows.Visibility.Collapsed;
            ui_tbkCurrentVersion.Text = GetCurrentVersionString();


            _updateTimer = new DispatcherTimer();
            // TimeSpan(long) counts 100-nanosecond ticks, so this is 20 microseconds; the timer
            // only moves the check to a later dispatcher pass after the page appears.
            _updateTimer.Interval = new TimeSpan(200);
            _updateTimer.Tick += new EventHandler(UpdateCheckTimer);
            _updateTimer.Start();
        }

        private void ui_rdbAutomatic_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void ui_rdbAutomatic_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void ui_cbbUpdateDay_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        public void ResetUI()
        {
        }
        /// <summary>
        /// Joins the running application's assembly version with a release date from the registry.
        /// A missing value gives an empty date. Any exception, such as a value that is not a
        /// string, returns null, which leaves the label empty.
        /// </summary>
        private String GetCurrentVersionString()
        {
            String ver = "";
            String relDate = "";
            String hkey_current_user = @"HKEY_CURRENT_USER\Software\Quavilor\Kies";
            try
            {
                ver = System.Windows.Application.Current.GetType().Assembly.GetName().Version.ToString();
                relDate = (String)Microsoft.Win32.Registry.GetValue(hkey_current_user, "BinaryDate", "");
            }
            catch (System.Exception e)
            {
                return null;
            }

            return String.Format(Res.SET_UPDATE_CurrentVersion, ver, relDate);
        }

        private void UpdateCheckTimer(object sender, System.EventArgs e)
        {
            //Timer 한번만 실행
            _updateTimer.Stop();

            //업데이트 체크
            CheckUpdate();
        }

        private void CheckUpdate()
        {
            // The checker runs on its own thread. It is given a temp folder under the user's
            // roaming application data, the working folder without a trailing backslash, and the
            // stored update mode, and it reports back through completeEvent.
            BackgroundProcess bgProcess = new BackgroundProcess();
            bgProcess.completeEvent += new CompleteEventHandler(bgProcess_completeEvent);

            bgProcess.UpdateTempFolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\UpdateTemp";   //%Appdata%\\Kies\\UpdateTemp
            bgProcess.InstallFolderPath = RegistryManager.WorkingFolder.TrimEnd('\\');
            bgProcess.UpdateMode = RegistryManager.GetUpdateMode();

            Thread checkUpdate = new Thread(bgProcess.AgentUpdateProcess);
            checkUpdate.Start();
        }

        delegate void DispatcherDelegateEx(uint endResult, string version, string verDiscription);

        private void bgProcess_completeEvent(uint endResult, string version, string verDiscription)
        {
            DispatcherDelegateEx del = new DispatcherDelegateEx(CheckUpdateComplete);
            // BeginInvoke queues CheckUpdateComplete on the page's Dispatcher, so UI changes run
            // on the UI thread whichever thread raises the event, and the raiser does not wait.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, del, endResult, version, verDiscription);
        }


        private void CheckUpdateComplete(uint endResult, string version, string verDiscription)
        {
            // A result that arrives after the page was hidden is dropped; the next show starts a
            // fresh check.
            if (!this.IsVisible)
                return;

            // Only two results change the UI: 3 shows the release text and command and enables the
            // update button, and 2 shows the up-to-date text. Every other value leaves the page as
            // reset on show, with the button disabled.
            switch (endResult)
            {
                case 3:
                    ui_tbkUpdateInfo.Text = Res.SET_UPDATE_More;
                    ui_tbkUpdateCommand.Visibility = System.Windows.Visibility.Visible;
                    ui_tbkUpdateCommand.Text = Res.SET_UPDATE_Now + "\n" + Res.MST_UpdateRestartExec;
                    ui_scvNewRelease.Text = verDiscription;
                    ui_btnUpdate.IsEnabled = true;
                    _isUpdate = true;
                    break;
                case 2:
                    ui_tbkUpdateInfo.Text = Res.SET_UPDATE_Latest;
                    break;
                case 0:
                    break;
                case 7:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
        }

        private void ui_btnUpdate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            UpdateStartEventArgs ev = new UpdateStartEventArgs();
            ev.EventName = WidgetEventName.HandleUpdate;
            // The update itself is handed to the event agent together with the stored update mode;
            // this page does not run it.
            ev.Destination = WidgetEventDestination.KiesPlusEngine;

            ev.Mode = RegistryManager.GetUpdateMode();
            WidgetEventAgent.CallEvent(this, ev);
        }

        private void ui_cbbOption_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Combo changes count as edits only while the delay box is checked; otherwise _delay
            // is left alone.
            if (ui_cbxUpdateDelay.IsChecked.Value)
            {
                IsModified = true;
                _delay = GetDelayTime();
            }
        }

        private UpdateSettingPopupResult GetDelayTime()
        {
            UpdateSettingPopupResult time;

            // Index to delay: 0 gives 1 day, 1 gives 3, 2 gives 7, 3 gives 15 days and 4 gives one
            // month. Any other index, such as -1 with nothing selected, falls back to 3 days.
            if (ui_cbbOption.SelectedIndex == 0)
                time = UpdateSettingPopupResult.Delay1day;
            else if (ui_cbbOption.SelectedIndex == 1)
                time = UpdateSettingPopupResult.Delay3day;
            else if (ui_cbbOption.SelectedIndex == 2)
                time = UpdateSettingPopupResult.Delay7day;
            else if (ui_cbbOption.SelectedIndex == 3)
                time = UpdateSettingPopupResult.Delay15day;
            else if (ui_cbbOption.SelectedIndex == 4)
                time = UpdateSettingPopupResult.Delay1Month;
            else
                time = UpdateSettingPopupResult.Delay3day;

            return time;
        }

        private void ui_cbxUpdateDelay_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            IsModified = true;
            // The box state is read after the click has already toggled it.
            if (ui_cbxUpdateDelay.IsChecked.Value)
            {
                _delay = GetDelayTime();

                //새로운 버전이 업데이트 되어 있고, '업데이트 지연' 체크박스에 체크할 경우 'btnUpdate' 비 활성화
                if (_isUpdate)
                    ui_btnUpdate.IsEnabled = false;
            }
            else
            {
                _delay = UpdateSettingPopupResult.NoDelay;      //지연 설정 없음
                //새로운 버전이 업데이트 되어 있을 시 'btnUpdate' 활성화
                if (_isUpdate)
                    ui_btnUpdate.IsEnabled = true;
            }
        }

        //레지스트리에서 저장되어 있는 옵션들을 Load
        public void ReadFromRegistry()
        {
            DateTime time = RegistryManager.GetUpdateTime();
            //업데이트 지연 체크 박스
            if (time <= DateTime.Now)
            {
                ui_cbxUpdateDelay.IsChecked = false;
                _delay = UpdateSettingPopupResult.NoDelay;      //지연 설정 없음
                //새로운 버전이 업데이트 되어 있을 시 'btnUpdate' 활성화
                if (_isUpdate)
                    ui_btnUpdate.IsEnabled = true;
            }
            else
            {
                //Delay 콤보 박스 값 선택
                if ((time - DateTime.Now).CompareTo(TimeSpan.FromDays(1)) == -1)
                    ui_cbbOption.SelectedIndex = 0;
                else if ((time - DateTime.Now).CompareTo(TimeSpan.FromDays(3)) == -1)
                    ui_cbbOption.SelectedIndex = 1;
                else if ((time - DateTime.Now).CompareTo(TimeSpan.FromDays(7)) == -1)
                    ui_cbbOption.SelectedIndex = 2;
                else if ((time - DateTime.Now).CompareTo(TimeSpan.FromDays(15)) == -1)
                    ui_cbbOption.SelectedIndex = 3;
                else
                    ui_cbbOption.SelectedIndex = 4;

                // The index is set before the box is checked, so during this read the
                // SelectionChanged handler marks the page modified only if the box was already
                // checked.
                ui_cbxUpdateDelay.IsChecked = true;
                _delay = GetDelayTime();

                //새로운 버전이 업데이트 되어 있고, '업데이트 지연' 체크박스에 체크할 경우 'btnUpdate' 비 활성화
                if (_isUpdate)
                    ui_btnUpdate.IsEnabled = false;
            }
        }

        //옵션 값들을 Registry에 저장
        public void WriteToRegistry()
        {
            // Update Delay Time in Registry
            if (_delay != UpdateSettingPopupResult.NoDelay)
            {
                //Delay 콤보 박스 값
                if (((int)_delay & (int)UpdateSettingPopupResult.Delay1day) > 0)
                {
                    RegistryManager.SetUpdateTime(DateTime.Today.AddDays(1));
                }
                else if (((int)_delay & (int)UpdateSettingPopupResult.Delay3day) > 0)
                {
                    RegistryManager.SetUpdateTime(DateTime.Today.AddDays(3));
                }
                else if (((int)_delay & (int)UpdateSettingPopupResult.Delay7day) > 0)
                {
                    RegistryManager.SetUpdateTime(DateTime.Today.AddDays(7));
                }
                else if (((int)_delay & (int)UpdateSettingPopupResult.Delay15day) > 0)
                {
                    RegistryManager.SetUpdateTime(DateTime.Today.AddDays(15));
                }
                else if (((int)_delay & (int)UpdateSettingPopupResult.Delay1Month) > 0)
                {
                    RegistryManager.SetUpdateTime(DateTime.Today.AddMonths(1));
                }
            }
            else
                RegistryManager.DelUpdateTime();
        }

        private void ui_cbbOption_DropDownClosed(object sender, EventArgs e)
        {
            // Closing the drop-down marks an edit even if the same option was picked again.
            IsModified = true;
        }
    }
}
