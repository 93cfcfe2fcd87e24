/*
 * A Button-derived templated control that shows one of two panels for a device. For an ordinary
 * device it shows a recovery progress panel, driven by device-manager connection events. For a
 * Windows Mobile device it shows a panel that offers a sync-software installer. The constructor
 * resolves IDeviceManagement and subscribes to its ConnectionEvent. OnInitialized forces the
 * template so the named parts exist, then fills in texts and wires the buttons; OnLoaded picks the
 * visible panel. StartRecovery starts recovery, and the Begin, Running and End events drive the
 * progress bar. Every path that closes the control goes through _Parent.CloseRecovery, queued with
 * Dispatcher.BeginInvoke.
 */
namespace CalleVex.UI.Controls
{
    using System;
    using System.Net;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using CalleVex.Common;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Resources;

    [System.Windows.TemplatePart(Name = "PART_btnCloseWindowMobile", Type = typeof(Button))]
    [System.Windows.TemplatePart(Name = "PART_txtRecoveryReady", Type = typeof(TextBlock))]
    [System.Windows.TemplatePart(Name = "PART_txtDescription", Type = typeof(TextBlock))]
    [System.Windows.TemplatePart(Name = "PART_bdrWinMobile", Type = typeof(Border))]
    [System.Windows.TemplatePart(Name = "PART_txtRecoveryState", Type = typeof(TextBlock))]
    [System.Windows.TemplatePart(Name = "PART_btnCloseRecovery", Type = typeof(Button))]
    [System.Windows.TemplatePart(Name = "PART_txtDescription2", Type = typeof(TextBlock))]
    [System.Windows.TemplatePart(Name = "PART_pgbProgress", Type = typeof(ProgressBar))]
    [System.Windows.TemplatePart(Name = "PART_btnConnect", Type = typeof(Button))]
    [System.Windows.TemplatePart(Name = "PART_bdrProgress", Type = typeof(Border))]
    public class DeviceIconRecovery : Button
    {
        /// <summary>
        /// The ui_ fields hold template parts looked up in OnApplyTemplate. Later code uses them
        /// without null checks, so the template must supply every part listed in the attributes
        /// above.
        /// </summary>
        private Border ui_bdrProgress;

        private Border ui_bdrWindowMobile;

        /// <summary>
        /// Set only by the parameterized constructor, which also subscribes to its ConnectionEvent.
        /// </summary>
        private IDeviceManagement _deviceManager;

        private ProgressBar ui_progress;

        private TextBlock ui_tbkRecoveryState;

        private TextBlock ui_tbkRecoveryReady;

        private TextBlock ui_tbkDescription;

        private TextBlock ui_tbkDescription2;

        private Button ui_btnClose;

        private Button ui_btnWinMobileCancel;

        private Button ui_btnConnect;

        /// <summary>
        /// Device identifier passed to Recovery and to CloseRecovery.
        /// </summary>
        private int _PID;

        private string _InstanceID;

        /// <summary>
        /// Chooses the Windows Mobile panel in OnLoaded, and makes StartRecovery do nothing when
        /// true.
        /// </summary>
        public bool _isWindowMobile = false;

        /// <summary>
        /// Must be set before StartRecovery or any close path runs, because those calls dereference
        /// it.
        /// </summary>
        public DeviceListStackPanel _Parent;

        /// <summary>
        /// Read only in OnLoaded, so it has to be set before the control loads.
        /// </summary>
        public bool IsVisibleCloseButton = false;

         /// <summary>
         /// One WebClient for the control's lifetime. Download adds its progress and completion
         /// handlers each time it is called.
         /// </summary>
         private System.Net.WebClient request = new System.Net.WebClient();

        /// <summary>
        /// Set true when RecoveryProgressEnd arrives. Around a successful download it is true only
        /// while RunSetup runs.
        /// </summary>
        public bool isComplete = false;

        #region [ Properties ]
        public int PID
        {
            get
            {
                return this._PID;
            }
        }
        #endregion
        
        #region [ Initializer ]
        /// <summary>
        /// Leaves _PID at 0, _InstanceID and _deviceManager null, and subscribes to no
        /// device-manager events.
        /// </summary>
        public DeviceIconRecovery()
        {
        }

        public DeviceIconRecovery(int PID, string InstanceID, bool isWindowMobile)
        {
            this._PID = PID;
            this._InstanceID = InstanceID;
            this._isWindowMobile = isWindowMobile;

            // The field is always null at this point, so every instance built this way resolves
            // the service and subscribes to it.
            if (null == this._deviceManager)
            {
                this._deviceManager = CalleVex.Common.ServiceManager.Resolve<IDeviceManagement>();
                this._deviceManager.ConnectionEvent += this._deviceManager_ConnectionEvent;
            }
        }
        #endregion
        
        #region [ Button Events ]
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // FindName with "as" yields null for a part that is missing or has another type.
            this.ui_bdrProgress = this.Template.FindName("PART_bdrProgress", this) as Border;
            this.ui_bdrWindowMobile = this.Template.FindName("PART_bdrWinMobile", this) as Border;
            this.ui_progress = this.Template.FindName("PART_pgbProgress", this) as ProgressBar;
            this.ui_btnClose = this.Template.FindName("PART_btnCloseRecovery", this) as Button;
            this.ui_btnConnect = this.Template.FindName("PART_btnConnect", this) as Button;
            this.ui_btnWinMobileCancel = this.Template.FindName("PART_btnCloseWindowMobile", this) as Button;
            this.ui_tbkRecoveryState = this.Template.FindName("PART_txtRecoveryState", this) as TextBlock;
            this.ui_tbkRecoveryReady = this.Template.FindName("PART_txtRecoveryReady", this) as TextBlock;
            this.ui_tbkDescription = this.Template.FindName("PART_txtDescription", this) as TextBlock;
            this.ui_tbkDescription2 = this.Template.FindName("PART_txtDescription2", this) as TextBlock;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // OnInitialized can run before the template is applied; ApplyTemplate triggers
            // OnApplyTemplate so the part fields below are not null when they are used.
            this.ApplyTemplate();

            this.Loaded += this.OnLoaded;

            this.ui_tbkRecoveryState.Text = Res.DER_DriverInstallRequireMsg;
            this.ui_tbkRecoveryReady.Text = Res.DER_DriverInstallReady;
            this.ui_tbkDescription.Text = Res.DER_DriverInstallRequireMsg;
            this.ui_tbkDescription2.Text = Res.DER_ErrorWinMobile;
            this.ui_btnConnect.Content = Res.GARTENIX_Download;

            this.ui_progress.Value = 0;
            // Both close buttons share one handler, so either one closes the control the same way.
            this.ui_btnClose.Click += new System.Windows.RoutedEventHandler(this.ui_btnCloseRecovery_Clicked);
            this.ui_btnWinMobileCancel.Click += new System.Windows.RoutedEventHandler(this.ui_btnCloseRecovery_Clicked);
            this.ui_btnConnect.Click += new System.Windows.RoutedEventHandler(this.ui_btnConnect_Click);
        }
        #endregion
        
        #region [ For Recovery ]
        /// <summary>
        /// RecoveryProgressBegin sets Maximum to e.nRecoveryProgressParam, for example 40. Each
        /// RecoveryProgressRunning adds 1 to Value, so at Value 10 the message shows 10/40*100 =
        /// 25. Other error codes are ignored.
        /// </summary>
        private void _deviceManager_ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            if (e.ErrorCode == DeviceManagementErrorCode.RecoveryProgressBegin)
            {
                this.ui_tbkRecoveryReady.Text = "";
                string stateMessage = string.Format(Res.DER_DriverInstallProgress, 0);
                this.ui_tbkRecoveryState.Text = stateMessage;
                // The close button stays hidden for the rest of the recovery; only
                // RecoveryProgressEnd closes the control.
                this.ui_btnClose.Visibility = System.Windows.Visibility.Hidden;
                this.ui_progress.Maximum = e.nRecoveryProgressParam;
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.RecoveryProgressRunning)
            {
                // Value is not reset here; it starts from the 0 set in OnInitialized. WPF coerces
                // Value so it cannot exceed Maximum.
                this.ui_progress.Value++;
                double CalI = (double)(this.ui_progress.Value / this.ui_progress.Maximum) * 100;
                string stateMessage = string.Format(Res.DER_DriverInstallProgress, (int)CalI);
                this.ui_tbkRecoveryState.Text = stateMessage;
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.RecoveryProgressEnd)
            {
                this.isComplete = true;
                // The close is queued on the control's dispatcher, so it runs after this handler
                // returns.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    _Parent.CloseRecovery(_InstanceID, _PID, true);
                }));
            }
        }

        /// <summary>
        /// With _isWindowMobile false, only the progress border is shown; with it true, only the
        /// Windows Mobile border is shown. The close button then follows IsVisibleCloseButton.
        /// </summary>
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!_isWindowMobile)
            {
                this.ui_bdrProgress.Visibility = System.Windows.Visibility.Visible;
                this.ui_bdrWindowMobile.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.ui_bdrProgress.Visibility = System.Windows.Visibility.Collapsed;
                this.ui_bdrWindowMobile.Visibility = System.Windows.Visibility.Visible;
            }

            if (IsVisibleCloseButton)
            {
                this.ui_btnClose.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.ui_btnClose.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        
        private void ui_btnCloseRecovery_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                 _Parent.CloseRecovery(_InstanceID, _PID, true);
            }));
        }

        /// <summary>
        /// Does nothing for Windows Mobile devices. Otherwise it disables the parent's menu and
        /// turns off error recovery on a freshly resolved manager, then calls Recovery on the field
        /// with _PID. Progress comes back through _deviceManager_ConnectionEvent.
        /// </summary>
        public void StartRecovery()
        {
            IDeviceManagement _deviceManager = CalleVex.Common.ServiceManager.Resolve<IDeviceManagement>();
            if (_isWindowMobile == false)
            {
                _Parent.SendToDisableMenu(true);                
                _deviceManager.DisableErrorRecovery(true);
                this._deviceManager.Recovery(this._PID);
            }
        }
        #endregion

        private void ui_btnConnect_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string regKey = @"HKEY_CURRENT_USER\Software\Quavilor\Kies";
            string URL;

            string reg = (string)Microsoft.Win32.Registry.GetValue(regKey, "Region", "0.0.0.0");            
                            
            // Regions KR, US and GB get the installer downloaded inside the control. Any other
            // region opens a download page in Internet Explorer and closes the control at once.
            if ((reg == "KR")
                || (reg == "US")
                || (reg == "GB"))
            {
                // Major version 6 or higher selects the WMDC installer. Version 5 and anything
                // lower both select the ActiveSync installer.
                if (System.Environment.OSVersion.Version.Major >= 6)// windows Vista or Win7 os user
                {
                    URL = "http://downloads.example/files/external/Windows_Mobile_Device_Center6.1-x86.exe";
                } 
                else if (System.Environment.OSVersion.Version.Major == 5)// windows xp
                {
                    URL = "http://downloads.example/files/external/Active_sync.msi.exe";
                }
                else
                {
                    //unsupported os
                    URL = "http://downloads.example/files/external/Active_sync.msi.exe";
                }
                Download(URL);
            }
            else
            {
                if (System.Environment.OSVersion.Version.Major >= 6)// windows Vista or Win7 os user
                {
                    URL = "http://www.microsoft.com/windowsmobile/en-us/help/synchronize/device-center-download.mspx";
                }
                else
                {
                    URL = "http://www.microsoft.com/downloads/details.aspx?displaylang=en&FamilyID=9e641c34-6f7f-404d-a04b-dc09f8141141";
                }
                System.Diagnostics.Process.Start("iexplore.exe", URL);                
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    _Parent.CloseRecovery(_InstanceID, _PID, true);
                }));
            }            
        }        

        /// <summary>
        /// Swaps the Windows Mobile panel for the progress panel and resets the bar to 0. It then
        /// starts an asynchronous download into the temp folder. The file name comes from the same
        /// OS major-version test that RunSetup uses, so the two must stay in step.
        /// </summary>
        public void Download(string downURL)
        {
            Uri url = new Uri(downURL);
            this.ui_bdrWindowMobile.Visibility = System.Windows.Visibility.Collapsed;
            this.ui_btnConnect.Visibility = System.Windows.Visibility.Collapsed;
            this.ui_bdrProgress.Visibility = System.Windows.Visibility.Visible;
            if (System.Environment.OSVersion.Version.Major >= 6)// windows Vista or Win7 os user
            {
                this.ui_tbkRecoveryState.Text = Res.DER_DownloadWMDC;
            }
            else
            {
                this.ui_tbkRecoveryState.Text = Res.DER_DownloadActvieSync;
            }
            this.ui_tbkRecoveryReady.Text = Res.FWU_Download_Desc1;
            this.ui_progress.Value = 0;

            request.DownloadProgressChanged +=
                 new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
            request.DownloadFileCompleted +=
                 new System.ComponentModel.AsyncCompletedEventHandler(client_DownloadFileCompleted);

            if (System.Environment.OSVersion.Version.Major >= 6)// windows Vista or Win7 os user
            {
                request.DownloadFileAsync(url, System.IO.Path.GetTempPath() + "\\WMDC_setup.exe");
            }
            else
            {
                request.DownloadFileAsync(url, System.IO.Path.GetTempPath() + "\\ActiveSync_setup.msi");
            }
        }

        /// <summary>
        /// ProgressPercentage is already 0 to 100 and Maximum is 100, so dCalI equals it; a value
        /// of 37 shows as 37%. TotalBytesToReceive is -1 when the size is unknown. In that case
        /// BytesReceived is never smaller, so only the plain text is shown.
        /// </summary>
        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            this.ui_progress.Maximum = 100;
            if (e.BytesReceived < e.TotalBytesToReceive)
            {
                this.ui_progress.Value = e.ProgressPercentage;
                double dCalI = (double)(this.ui_progress.Value / this.ui_progress.Maximum) * 100;
                string stateMessage = string.Format(Res.FWU_Download_Desc1 + "{0}%", (int)dCalI);
                this.ui_tbkRecoveryReady.Text = stateMessage;
            }
            else
            {
                string stateMessage = string.Format(Res.FWU_Download_Desc1);
                this.ui_tbkRecoveryReady.Text = stateMessage;
            }
        }

        /// <summary>
        /// Setup runs only after a download that completed without error or cancellation. On
        /// failure the progress panel just stays up.
        /// </summary>
        void client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
            {
                isComplete = true;
                RunSetup();
                isComplete = false;
            }
        }

        /// <summary>
        /// Launches the downloaded file through the shell, so the .msi opens with its associated
        /// installer. It then queues the close through the parent.
        /// </summary>
        private void RunSetup()
        {
            if (System.Environment.OSVersion.Version.Major >= 6)// windows Vista or Win7 os user
            {
                System.Diagnostics.Process.Start(System.IO.Path.GetTempPath() + "\\WMDC_setup.exe");
            }
            else
            {
                System.Diagnostics.Process.Start(System.IO.Path.GetTempPath() + "\\ActiveSync_setup.msi");
            }           
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                _Parent.CloseRecovery(_InstanceID, _PID, true);
            }));
        }
    }
}
