/*
 * Runs a progress dialog for one of two jobs, chosen by which constructor is used. One is a web
 * download through the side-loading engine; the other is a PC-to-phone sideload and install
 * through the device engine. Nothing starts until the hosting SubFrame raises FrameLoaded. That
 * handler then switches to the My Downloads tab, shows the matching view, subscribes to the engine
 * events and starts the work. Closing the SubFrame detaches the handlers and, in device mode,
 * removes the engine's current job.
 */
namespace CalleVex.Widget.AStore.Views.Dialogs
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using CalleVex.Widget.AStore.Controllers;
    using CalleVex.Widget.AStore.Controllers.Engines;
    using CalleVex.Widget.AStore.Controllers.Utils;
    using static CalleVex.Widget.AStore.Models.CommonResource;
    using CalleVex.UI.Controls;
    using CalleVex.Widget.AStore.Models;

    public partial class ProgressPopup : UserControl
    {       
        private AStoreManager _manager = null;

        private AStoreDeviceEngine _deviceEngine = null;

        private AStoreSideLoadingEngine _webEngine = null;

        /// <summary>
        /// The last sideload progress value seen. Each new Sideloading event is compared with it to
        /// detect a stall.
        /// </summary>
        private int _prevProgress = 0;

        /// <summary>
        /// Counts consecutive Sideloading events whose progress equals _prevProgress. It resets to
        /// 0 whenever the progress changes.
        /// </summary>
        private int _terminateCount = 0;

        private string _productName;

        /// <summary>
        /// Picks the web path in startJob. Only the web constructor sets it to true.
        /// </summary>
        private bool _isWebDownload = false;

        private AStoreWebDownloadProgressPopupArgs _webDownloadArg;

        /// <summary>
        /// Must be assigned before the control's Loaded event. UserControl_Loaded subscribes to its
        /// events, and every state change and close goes through it.
        /// </summary>
        public SubFrame KiesSubFrame { get; set; }

        /// <summary>
        /// Web mode: the args are kept because startJob later passes their document, item, URI and
        /// callback to the engine. _deviceEngine stays null.
        /// </summary>
        public ProgressPopup(AStoreManager manager, AStoreWebDownloadProgressPopupArgs args, AStoreSideLoadingEngine webEngine)
        {
            InitializeComponent();
            this._manager = manager;
            this._webEngine = webEngine;
            this._isWebDownload = true;
            this._webDownloadArg = args;
            this._productName = args.Item.ProductName;
        }

        /// <summary>
        /// Device mode: only the product name is kept from the args, and _webEngine stays null.
        /// </summary>
        public ProgressPopup(AStoreManager manager, AStoreProgressPopupArgs args, AStoreDeviceEngine deviceEngine)
        {
            InitializeComponent();
            this._manager = manager;
            this._deviceEngine = deviceEngine;
            this._productName = args.ProductName;
            this._isWebDownload = false;            
        }

        private void startJob()
        {
            // SetDownloadState only queues its UI changes on the Dispatcher, so the item may be
            // handed to the engine before the downloading view is drawn.
            if (this._isWebDownload)
            {
                SetDownloadState();
                this._webEngine.AStoreWebDownloadHandler += _webEngine_AStoreWebDownloadHandler;
                this._webEngine.AddSideLoadingItem(this._webDownloadArg.XDocDownload, this._webDownloadArg.Item, this._webDownloadArg.DownUri, this._webDownloadArg.Callback);                   
            }
            else
            {
                // Both handlers are attached before the install starts, so no early progress or
                // failure event is missed.
                this._deviceEngine.AStoreInstallHandler += _deviceEngine_AStoreInstallHandler;
                this._deviceEngine.AStoreSideloadingHandler += _deviceEngine_AStoreSideloadingHandler;
                SetPhoneDownloadState(this._productName);
                this._deviceEngine.DoInstallFromPopup_WM();                               
            }
        }       

        private void _webEngine_AStoreWebDownloadHandler(object sender, AStoreWebDownloadEventArgs args)
        {this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => { if (!ui_btnCancel.IsEnabled)
                ui_btnCancel.IsEnabled = true; }));

            switch (args.Status)
            {
                case AStoreWebDownloadStatus.Downloading:
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => ui_pgbPopup.Value = args.Progress));
                    // At 95 percent cancel is turned off so the download is not cancelled at its
                    // very end. This write also goes through the Dispatcher.
                    if (args.Progress == 95)
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => ui_btnCancel.IsEnabled = false));
                    return;
                case AStoreWebDownloadStatus.DownloadFail:
                    // A failed download just closes the dialog; KiesSubFrame_Closed then detaches
                    // the handler.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => this.KiesSubFrame.Close()));
                    return;
                case AStoreWebDownloadStatus.DownloadSuccess:
                    // The final progress value is queued before the close, so the bar shows it
                    // before the dialog goes away.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => ui_pgbPopup.Value = args.Progress));
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => this.KiesSubFrame.Close()));
                    return;
                default:
                    return;
            }
        }

        private void _deviceEngine_AStoreSideloadingHandler(object sender, AStoreSideloadingEventArgs args)
        {
            switch (args.Status)
            {
                case AStoreSideloadingStatus.Sideloading:
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => {                       
                        // Stall watchdog. Every Sideloading event that repeats the previous
                        // progress adds one to the count. For example, 200 reports in a row at 40
                        // percent end the job as a disconnect failure. The count starts against a
                        // progress of 0.
                        if (this._prevProgress == args.Progress)
                        {
                            this._terminateCount++;
                            if (this._terminateCount == 200)
                            {
                                if (this._webEngine != null)
                                    this._webEngine.CancelDownloadFromPopup();
                                // Reuses the install-failure handler with a Disconnect error, so
                                // the user sees the disconnect message.
                                _deviceEngine_AStoreInstallHandler(this, new AStoreInstallEventArgs(AStoreInstallStatus.InstallFail, AStoreInstallError.Disconnect));
                                this.KiesSubFrame.Close();
                                return;
                            }
                        }
                        else
                        {
                            this._terminateCount = 0;
                            this._prevProgress = args.Progress;
                        }
                        ui_pgbPopup.Value = args.Progress;
                    }));
                    return;
                case AStoreSideloadingStatus.SideloadingFail:
                    // Only disconnect-type failures close the dialog here. Any other sideload
                    // failure leaves it open.
                    if (args.Error == AStoreSideloadingError.Disconnect ||
                        args.Error == AStoreSideloadingError.DeviceNotConnected)
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => this.KiesSubFrame.Close()));
                    }
                    return;
                case AStoreSideloadingStatus.SideloadingSuccess:
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => ui_pgbPopup.Value = args.Progress));
                    // Once sideloading finishes, the dialog moves to the installation view, and
                    // that step also detaches both device-engine handlers.
                    this.SetInstallationState(this._productName);                    
                    return;
                default:
                    return;
            }
        }

        private void _deviceEngine_AStoreInstallHandler(object sender, AStoreInstallEventArgs args)
        {
            switch (args.Status)
            {
                // Install success and install progress need no UI change; only a failure is
                // handled.
                case AStoreInstallStatus.InstallSuccess:
                case AStoreInstallStatus.Installing:                    
                    break;
                case AStoreInstallStatus.InstallFail:
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => {
                    // The disconnect message appears only for a Disconnect error, but every
                    // install failure closes the dialog.
                    if (args.Error == AStoreInstallError.Disconnect)
                    {
                        this._manager.MessageBoxPopup(AStoreMessageBoxNormal.DisconnectError);
                    }
                    this.KiesSubFrame.Close();
                    }));
                    break;
                default:                    
                    return;
            }            
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Neither constructor sets KiesSubFrame, so these subscriptions wait until the control
            // has loaded.
            this.KiesSubFrame.FrameLoaded += this._subFrame_FrameLoaded;
            this.KiesSubFrame.Closed += KiesSubFrame_Closed;                       
        }       

        private void KiesSubFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            // Only the active mode's engine is non-null. Detaching handlers that
            // SetInstallationState already removed has no effect, because -= on a delegate that is
            // not subscribed does nothing.
            if (this._deviceEngine != null)
            {
                this._deviceEngine.RemoveCurrentJob();
                this._deviceEngine.AStoreInstallHandler -= this._deviceEngine_AStoreInstallHandler;
                this._deviceEngine.AStoreSideloadingHandler -= this._deviceEngine_AStoreSideloadingHandler;
            }
            if (this._webEngine != null)
            {
                this._webEngine.AStoreWebDownloadHandler -= this._webEngine_AStoreWebDownloadHandler;
            }
            // Unsubscribes itself, so the close logic runs only once.
            this.KiesSubFrame.Closed -= KiesSubFrame_Closed;
        }

        private void _subFrame_FrameLoaded(object sender, EventArgs e)
        {
            // Runs only once: the handler unsubscribes itself after starting the job, so a later
            // FrameLoaded does not start another download or install.
            this._manager.ChangeTab(TabTypes.MyDownloads);
            this.startJob();            
            this.KiesSubFrame.FrameLoaded -= this._subFrame_FrameLoaded;                      
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Disabled at once so repeated clicks do nothing more. Cancel is shown only in web
            // mode, where _webEngine is set.
            ui_btnCancel.IsEnabled = false;            
            this._webEngine.CancelDownloadFromPopup();            
            this.KiesSubFrame.Close();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {            
            this.KiesSubFrame.Close();
        }

        private void SetDownloadState()
        {
            try
            {
                // The changes are queued on the Dispatcher, so this try/catch covers only the
                // scheduling. An exception inside the lambda is not caught here.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {                    
                    this.KiesSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Help, false);
                    this.KiesSubFrame.Title = CommonResource.StringResource.CDownloading;
                    this.ui_tbkDownloadnInstall.Text = CommonResource.StringResource.CDownloading;
                    // The store-to-PC images show the download direction; the device view below
                    // uses PC to phone.
                    this.ui_imgFromImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("../../Images/store_image.png", UriKind.RelativeOrAbsolute));
                    this.ui_imgToImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("../../Images/pc_image.png", UriKind.RelativeOrAbsolute));
                    this.popup_basic.Visibility = Visibility.Visible;
                    this.ui_btnClose.Visibility = Visibility.Collapsed;
                    this.ui_pgbPopup.Visibility = Visibility.Visible;
                    this.ui_tbkInstallationDesc.Visibility = Visibility.Collapsed;
                    this.ui_btnCancel.Visibility = Visibility.Visible;
                    this.ui_tbkProductName.Text = this._productName;
                }));
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while set progress popup to downloading state.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        private void SetPhoneDownloadState(string productName)
        {
            try
            {
                // Unlike the other two state methods, this one writes the controls directly
                // instead of through the Dispatcher, so it must be called on the UI thread.
                this.KiesSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Help, false);
                this.KiesSubFrame.Title = CommonResource.StringResource.InstallingStr;
                this.ui_tbkDownloadnInstall.Text = CommonResource.StringResource.InstallingStr;
                this.ui_imgFromImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("../../Images/pc_image.png", UriKind.RelativeOrAbsolute));
                this.ui_imgToImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("../../Images/phone_image.png", UriKind.RelativeOrAbsolute));
                this.popup_basic.Visibility = Visibility.Visible;
                this.ui_btnClose.Visibility = Visibility.Collapsed;
                this.ui_pgbPopup.Visibility = Visibility.Visible;
                this.ui_tbkInstallationDesc.Visibility = Visibility.Collapsed;
                // Cancel stays hidden in device mode, so BtnCancel_Click, which uses _webEngine,
                // can be reached only in web mode.
                this.ui_btnCancel.Visibility = Visibility.Collapsed;
                this.ui_tbkProductName.Text = productName;                
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while set progress popup to sideloading state.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        private void SetInstallationState(string productName)
        {            
            try
            {
                // Also queued, so the same catch limits apply as in SetDownloadState.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    // Detaching here stops later sideload or install events from changing or
                    // closing the dialog once it shows the installation view with its close
                    // button.
                    this._deviceEngine.AStoreInstallHandler -= this._deviceEngine_AStoreInstallHandler;
                    this._deviceEngine.AStoreSideloadingHandler -= this._deviceEngine_AStoreSideloadingHandler;                    
                    this.KiesSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Help, false);
                    this.KiesSubFrame.Title = CommonResource.StringResource.InstallingStr;
                    this.ui_tbkDownloadnInstall.Text = CommonResource.StringResource.InstallingStr;
                    this.ui_imgFromImg.Visibility = Visibility.Visible;
                    this.ui_imgToImg.Visibility = Visibility.Collapsed;
                    this.popup_basic.Visibility = Visibility.Collapsed;
                    this.ui_imgFromImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("../../Images/installpopup.png", UriKind.RelativeOrAbsolute));
                    this.ui_btnClose.Visibility = Visibility.Visible;
                    this.ui_pgbPopup.Visibility = Visibility.Collapsed;
                    this.ui_tbkInstallationDesc.Visibility = Visibility.Visible;
                    this.ui_btnCancel.Visibility = Visibility.Collapsed;
                    this.ui_tbkProductName.Text = productName;
                }));
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while set progress popup to installation state.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }
    }
}
