/*
 * Code-behind for the device page. The page hides itself while it has no data context and switches
 * between a lock screen, with a password box or pattern input, and the main scrolling content. A
 * password, sent by button or Enter key, goes to the device helper for confirmation.
 * SetSecurityView then turns the LockInfoRet into an error indicator or, on success, reinitialises
 * the view model, loads the device plugins and shows the main content. The pattern path first
 * waits for a mass-storage drive to become ready. The lock kind recorded by ChangeView decides
 * which wrong-input indicator a mismatch shows.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Interface.Device;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using DeviceHost.Popup;
using DeviceHost.Views;
using System;
using System.Threading;
using System.Windows.Threading;
using System.IO;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostView : UserControl
    {
        /// <summary>
        /// Set only by ChangeView. It picks the pattern or the password indicator when confirmation
        /// reports a mismatch.
        /// </summary>
        bool _IsPatternLock = false;
        /// <summary>
        /// Counts 100 ms dispatcher sleeps in CheckEnableDrive. Both counters are fields, so they
        /// persist between calls until that method resets them on return.
        /// </summary>
        int _enabletimerCnt = 0;
        /// <summary>
        /// Counts drive-readiness checks. The third failed check ends the wait.
        /// </summary>
        int _checkCount = 0;
        public DeviceHostView()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(DeviceHostView_Loaded);
            Unloaded += new RoutedEventHandler(DeviceHostView_Unloaded);
        }

        /// <summary>
        /// Unhooking DataContextChanged here and hooking it again in Loaded means a view that is
        /// unloaded and loaded again gets only one subscription. Loaded and Unloaded both stay
        /// hooked.
        /// </summary>
        void DeviceHostView_Unloaded(object sender, RoutedEventArgs e)
        {
            DataContextChanged -= new DependencyPropertyChangedEventHandler(DeviceHostView_DataContextChanged);
        }

        void DeviceHostView_Loaded(object sender, RoutedEventArgs e)
        {
            DataContextChanged -= new DependencyPropertyChangedEventHandler(DeviceHostView_DataContextChanged);
            DataContextChanged += new DependencyPropertyChangedEventHandler(DeviceHostView_DataContextChanged);
        }

        /// <summary>
        /// Hands the backup tab selection to the view model.
        /// </summary>
        private void ui_rdbBackup_Checked(object sender, RoutedEventArgs e)
        {
            DeviceHostVM VM = this.DataContext as DeviceHostVM;
            VM.BnRTabChecked();
        }

        /// <summary>
        /// A cleared data context collapses the whole view; any new one makes it visible.
        /// </summary>
        void DeviceHostView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                this.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.Visibility = Visibility.Visible;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DeviceHostVM VM = this.DataContext as DeviceHostVM;
            if (VM == null)
                return;

            // An empty password shows a prompt and is never sent to the device.
            if (ui_password.Password == null || ui_password.Password.Length == 0)
            {
                KiesMessageBox.Show(Res.MSG_EnterPassword, VM.DeviceHelper.Device.DisplayName);
                return;
            }
            ConfirmPassWord(VM, ui_password.Password);
        }
        private void ConfirmPassWord(DeviceHostVM vm, string password)
        {
            // Whether to save the password comes from the view model's CheckSavePassword setting.
            LockInfoRet ret = vm.DeviceHost.DeviceHelper.ConfirmPassword(password, vm.CheckSavePassword);

            SetSecurityView(ret);
        }
        /// <summary>
        /// MismatchPassword shows one wrong-input indicator. DeviceNotConnected hides both
        /// indicators, shows the expired label and a retry message. Any other result but Success
        /// changes nothing.
        /// </summary>
        void SetSecurityView(LockInfoRet ret)
        {
            switch (ret)
            {
                case LockInfoRet.MismatchPassword:
                    if (_IsPatternLock == true)
                        ui_wrongPattern.Visibility = System.Windows.Visibility.Visible;
                    else
                        ui_wrongPW.Visibility = System.Windows.Visibility.Visible;
                    break;
                case LockInfoRet.DeviceNotConnected:
                    ui_wrongPW.Visibility = System.Windows.Visibility.Hidden;
                    ui_wrongPattern.Visibility = System.Windows.Visibility.Hidden;
                    ui_expiredPW.Visibility = System.Windows.Visibility.Visible;
                    KiesMessageBox.Show(Res.MSG_RetryAfterDeviceOff, Res.MNU_LockDevice);
                    break;
                // Success runs in this order: register the unlock message, reinitialise and reload
                // the view model, set the tree icon, load the plugins, write the lock info,
                // refresh the transfer menu, then show the main content and restore interaction.
                case LockInfoRet.Success:
                    DeviceHostVM VM = this.DataContext as DeviceHostVM;
                    if (VM == null)
                        return;

                    VM.DeviceHost.PluginHost.ProgressManager.RegisterMessage(string.Format(Res.MSG_COLMPLETEDUNLOCK, VM.DeviceHost.DeviceHelper.Device.DisplayName));
                    VM.InitVM();
                    VM.LoadedCommand_Execute();
                    VM.DeviceHost.PluginTreeIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/sidebar_device_icon.png";

                    VM.DeviceHost.PluginHost.LoadDevicePlugin(VM.DeviceHost);
                    VM.DeviceHost.DeviceHelper.Device.WriteUMSLockInfo();
                    VM.DeviceHost.PluginHost.DeviceCenter.RefreshFileFolderXferMenu();
                    ChangeView(false, false);
                    VM.DeviceHost.SetInteraction();
                    VM.isBackupRestoreUpdate();

                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Showing the lock view only makes the matching input panel visible and does not hide the
        /// other one. Hiding it only hides the outer panel.
        /// </summary>
        public void ChangeView(bool IsShowLockView, bool isPatternLock)
        {
            _IsPatternLock = isPatternLock;
            if (IsShowLockView)
            {
                ui_spLockView.Visibility = System.Windows.Visibility.Visible;
                if (isPatternLock == true)
                    ui_SecurityPattern.Visibility = System.Windows.Visibility.Visible;
                else
                    ui_SecurityInput.Visibility = System.Windows.Visibility.Visible;
                ui_scvDeviceMain.Visibility = System.Windows.Visibility.Hidden;

            }
            else
            {
                ui_spLockView.Visibility = System.Windows.Visibility.Hidden;
                ui_scvDeviceMain.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows the password panel over the main content and fills ModelName with the device's
        /// display name when it is empty.
        /// </summary>
        public void SetDeviceLockView()
        {
            ui_spLockView.Visibility = System.Windows.Visibility.Visible;
            ui_scvDeviceMain.Visibility = System.Windows.Visibility.Hidden;
            ui_pnlPassword.Visibility = System.Windows.Visibility.Visible;
            if (this.DataContext as DeviceHostVM != null)
            {
                if (string.IsNullOrEmpty((this.DataContext as DeviceHostVM).ModelName))
                {
                    (this.DataContext as DeviceHostVM).ModelName = (this.DataContext as DeviceHostVM).DeviceHost.DeviceHelper.Device.DisplayName;

                }

            }

        }

        /// <summary>
        /// Opens the pattern-lock function popup over the main window.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            var function = new FunctionPatternLock();
            KiesPopupFrame.Show(Application.Current.MainWindow, function, Res.MNU_LockFunction);
        }



        public void SelectGeneral()
        {
            ui_rdbBasicInfo.IsChecked = true;
        }

        public void SelectSync()
        {
            ui_rdbSync.IsChecked = true;
        }

        public void SelectImportExport()
        {

        }

        public void SelectBackupRestore()
        {

        }

        public void SelectFirmWare()
        {
        }

        /// <summary>
        /// The result of the pattern check arrives as a LockInfoRet in OriginalSource. The loading
        /// animation stays on while CheckEnableDrive blocks.
        /// </summary>
        private void AndroidPatternLock_InputPasswordCorrect(object sender, RoutedEventArgs e)
        {
            DeviceHostVM VM = this.DataContext as DeviceHostVM;
            if (VM == null)
                return;

            VM.DeviceHost.DeviceHostVM.ShowLoadingAnimation = true;
            CheckEnableDrive(VM.DeviceHost.DeviceHelper.Device);
            VM.DeviceHost.DeviceHostVM.ShowLoadingAnimation = false;
            SetSecurityView((LockInfoRet)e.OriginalSource);
        }

        private void CheckEnableDrive(IDeviceInfo device)
        {
            // Devices that need no drive enabling skip the wait entirely.
            if (!device.IsNeedEnableDrive)
                return;

            IDeviceConnectionInfo storageConnectionInfo = null;
            // The connection list is locked while it is scanned. A connection with
            // VolumeInfo.OTHERS ends the method at once, and the last browsable mass-storage
            // connection is the one kept.
            lock (device.DeviceConnectionList)
            {
                foreach (var connection in device.DeviceConnectionList)
                {
                    if (connection.VolumeInfo == VolumeInfo.OTHERS)
                        return;

                    if (connection.ConnectionMode == ConnectionMode.MassStorage && connection.CanBeBrowsed)
                        storageConnectionInfo = connection;
                }
            }

            if (storageConnectionInfo != null)
            {
                char[] trimChar = new char[] { '(', ')' };
                string drvie = storageConnectionInfo.Drive;
                if (drvie == null)
                    return;
                // Strips surrounding parentheses, so "(E:)" becomes "E:" for DriveInfo.
                drvie = drvie.Trim(trimChar);

                // Counter values 0 to 20 each queue one 100 ms sleep, which is 21 sleeps or about
                // 2.1 s, before each readiness check. Three failed checks give up after about 6.3
                // s.
                while (true)
                {
                    if (_enabletimerCnt > 20)
                    {
                        _enabletimerCnt = 0;
                        _checkCount = _checkCount + 1;
                        DriveInfo enableDrive = new DriveInfo(drvie);
                        if (enableDrive.IsReady == true || _checkCount > 2)
                        {
                            _checkCount = 0;
                            return;
                        }
                    }
                    else
                    {
                        // Invoke waits until the sleep has run at ApplicationIdle priority, so
                        // each pass through the loop pauses for it.
                        System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, (System.Action)(() =>
                        {
                            Thread.Sleep(100);
                            _enabletimerCnt++;
                        }));
                    }
                }
            }
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var chantedSr = (sender as ScrollViewer);
            if (chantedSr != null)
            {
                var contentCon = chantedSr.Content as DeviceSyncView;
                if (contentCon != null)
                {
                    // Only scroll changes raised by this viewer itself mark the sync view as
                    // scrolling. Changes that bubble up from nested scrollers are ignored.
                    if (e.OriginalSource.Equals(e.Source) == true)
                        contentCon.IsScrolling = true ;
                }
            }
        }

        private void OnPasswordPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter does the same as the confirm button, including the empty-password prompt.
            if (e.Key == Key.Return)
            {
                var vm = DataContext as DeviceHostVM;
                if (vm == null)
                    return;
                if (ui_password.Password == null || ui_password.Password.Length == 0)
                {
                    KiesMessageBox.Show(Res.MSG_EnterPassword, vm.DeviceHelper.Device.DisplayName);
                    return;
                }
                ConfirmPassWord(vm, ui_password.Password);
            }
        }

        /// <summary>
        /// The sync radio button turns the view model's sync page on when checked and off when
        /// unchecked.
        /// </summary>
        private void OnSyncCheck(object sender, RoutedEventArgs e)
        {
            DeviceHostVM VM = this.DataContext as DeviceHostVM;
            if (VM != null)
                VM.ShowSyncPage = true;
        }

        private void OnSyncUnCheck(object sender, RoutedEventArgs e)
        {
            DeviceHostVM VM = this.DataContext as DeviceHostVM;
            if (VM != null)
                VM.ShowSyncPage = false;
        }

    }
}
