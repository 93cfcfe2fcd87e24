/*
 * Shows the progress of one of two jobs: a store download to the PC, or an install to a connected
 * device. The choice depends on which constructor built it. On Loaded it switches the manager to
 * the MyDownloads tab, attaches its handlers and starts the job. Engine events can arrive off the
 * UI thread, so every UI change is queued through the Dispatcher. The three flags and the
 * visibility of the Close button together decide whether Closing lets the popup go. When it does,
 * Closing detaches the handlers and, in the device flow, removes the current engine job.
 */
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines.DeviceEngine;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.UI.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// ProgressPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProgressPopup : UserControl, IPopupFrame, IPopupFrameClosing
    {
        //Popup 이 사라지기전에 engine에서 event handler를 제거해 주어야 한다. 왜냐하면 각 Tab, GridItem에서는 한 번만 이벤트를 받아오도록 했다
        //리소스를 아끼기 위해서. 그런데 tab, gridItem에서 사라진 engine의 이벤트 핸들러를 먼저 지워주면, Previous 버튼을 눌렀을 경우에 다시 이벤트 핸들러를 받아오지 못한다.

        private AStoreManager _manager;
        /// <summary>
        /// Set only by the device constructor and null in the web flow, which is why Closing checks
        /// it before cleaning up.
        /// </summary>
        private AStoreDeviceEngine _deviceEngine;

        /// <summary>
        /// Holds the last doubled progress value. Sideloading compares each new value against it to
        /// detect a stalled transfer.
        /// </summary>
        private int _prevProgress;
        /// <summary>
        /// Counts consecutive sideloading updates whose doubled progress equals _prevProgress. It
        /// is reset to zero whenever the value changes.
        /// </summary>
        private int _terminateCount;

        private string _productName;

        /// <summary>
        /// Fixed by the constructor. It selects the branch in startJob, CancelProcess and Closing.
        /// </summary>
        private bool _isWebDownload;
        /// <summary>
        /// Set once the download reports success or failure, so that Closing no longer cancels it.
        /// </summary>
        private bool _isWebDownloadComplete;
        /// <summary>
        /// Set by any sideloading or install failure, which lets Closing close the popup before the
        /// Close button is shown.
        /// </summary>
        private bool _isInstallFailed;

        private AStoreWebDownloadProgressPopupArgs _webDownloadArg;

        #region Popup event

        /// <summary>
        /// Raised by ClosePopup. Close() does nothing, so this event is the only way the popup asks
        /// to be closed.
        /// </summary>
        private event Close _closedHandler;
        public event Close Closed
        {
            add { _closedHandler += value; }
            remove { _closedHandler -= value; }
        }

        public void Close()
        {
            //Dummy for the event
        }

        public bool DialogResult { set; get; }

        private event SetTitle _titleChangeHandler;
        public event SetTitle TitleChange
        {
            add
            {
                _titleChangeHandler += value;
            }

            remove
            {
                _titleChangeHandler -= value;
            }
        }

        /// <summary>
        /// Unlike the state methods, which call _titleChangeHandler directly, this public path
        /// tolerates having no subscriber.
        /// </summary>
        public void SetTitle(string title)
        {
            if (_titleChangeHandler != null)
            {
                _titleChangeHandler(title);
            }
        }

        #endregion


        /// <summary>
        /// Web-download flow. It only stores its inputs; nothing starts until Loaded runs startJob,
        /// and _deviceEngine stays null.
        /// </summary>
        public ProgressPopup(AStoreManager manager, AStoreWebDownloadProgressPopupArgs args)
        {
            InitializeComponent();

            _manager = manager;
            _isWebDownload = true;
            _webDownloadArg = args;
            _productName = args.Item.ProductName;
        }

        /// <summary>
        /// Device-install flow. Only the product name is taken from args, and _webDownloadArg stays
        /// null; CancelProcess reads it only when _isWebDownload is true.
        /// </summary>
        public ProgressPopup(AStoreManager manager, AStoreProgressPopupArgs args, AStoreDeviceEngine deviceEngine)
        {
            InitializeComponent();

            _manager = manager;
            _deviceEngine = deviceEngine;
            _productName = args.ProductName;
            _isWebDownload = false;
        }

        /// <summary>
        /// Handlers are attached before the download or install is started, so events raised as
        /// soon as the job begins reach this popup.
        /// </summary>
        private void startJob()
        {
            if (_isWebDownload)
            {
                SetDownloadState();
                _manager.AStoreWebDownloadHandler += _webEngine_AStoreWebDownloadHandler;
                _manager.AddDownloadItemFromPopup(_webDownloadArg.Item, _webDownloadArg.DownUri, false);
            }
            else
            {
                _deviceEngine.AStoreInstallHandler += _deviceEngine_AStoreInstallHandler;
                _deviceEngine.AStoreSideloadingHandler += _deviceEngine_AStoreSideloadingHandler;

                SetPhoneDownloadState(_productName);
                _deviceEngine.DoInstallFromPopup_WM();         
            }
        }

        /// <summary>
        /// May run on a non-UI thread, so every control change is queued to the Dispatcher. Cancel
        /// starts disabled in SetDownloadState and is enabled by the first event of any status.
        /// </summary>
        void _webEngine_AStoreWebDownloadHandler(object sender, AStoreWebDownloadEventArgs args)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                if (!this.ui_btnCancel.IsEnabled)
                {
                    this.ui_btnCancel.IsEnabled = true;
                }
            }));
            switch (args.Status)
            {
                case AStoreWebDownloadStatus.Downloading:
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        // The engine value is doubled for display. A reported 30 puts 60 on the
                        // bar.
                        int progress = args.Progress * 2;
                        this._prevProgress = progress;
                        this.ui_pgbPopup.Value = progress;
                        if (progress == 95)
                        {
                            this.ui_btnCancel.IsEnabled = false;
                        }
                    }));
                    break;

                case AStoreWebDownloadStatus.DownloadFail:
                    // Set on the calling thread before the close is queued, so Closing sees the
                    // download as finished and does not cancel it.
                    this._isWebDownloadComplete = true;
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        this.ClosePopup();
                    }));
                    break;

                case AStoreWebDownloadStatus.DownloadSuccess:
                    // The final bar update and the close are queued at the same priority, so the
                    // bar is set before ClosePopup runs.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        int progress = args.Progress * 2;
                        this.ui_pgbPopup.Value = progress;
                    }));
                    this._isWebDownloadComplete = true;
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        this.ClosePopup();
                    }));
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Tracks sideloading progress and detects a stall. For example, if the engine keeps
        /// reporting 20, the first report stores 40 and resets the count. Each later identical
        /// report adds one. On the 200th repeat the popup fakes an InstallFail/Disconnect, which
        /// marks the failure, shows the disconnect message and queues a close, and then closes
        /// immediately without updating the bar.
        /// </summary>
        void _deviceEngine_AStoreSideloadingHandler(object sender, AStoreSideloadingEventArgs args)
        {
            switch (args.Status)
            {
                case AStoreInstallStatus.Sideloading:
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                int progress = args.Progress * 2;

                if (this._prevProgress == progress)
                {
                    this._terminateCount++;
                    if (this._terminateCount == 200)
                    {
                        this._deviceEngine_AStoreInstallHandler(this, new AStoreInstallEventArgs(AStoreInstallStatus.InstallFail, AStoreInstallError.Disconnect));
                        this.ClosePopup();
                        return;
                    }
                }
                else
                {
                    this._terminateCount = 0;
                    this._prevProgress = progress;
                }

                this.ui_pgbPopup.Value = progress;
            }));
                    break;

                case AStoreInstallStatus.SideloadingFail:
                    // Only these three errors close the popup. A SideloadingFail with any other
                    // error leaves it open with its current state.
                    if (args.Error == AStoreInstallError.Disconnect ||
                        args.Error == AStoreInstallError.DeviceNotConnected ||
                        args.Error == AStoreInstallError.Fail)
                    {
                        this._isInstallFailed = true;
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                        {
                            this.ClosePopup();
                        }));
                    }
                    break;

                // The bar update is queued before SetInstallationState queues its own work at the
                // same priority. The final value is therefore drawn first and then hidden by the
                // installation view.
                case AStoreInstallStatus.SideloadingSuccess:
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        int progress = args.Progress * 2;
                        this.ui_pgbPopup.Value = progress;
                    }));
                    this.SetInstallationState(this._productName);
                    break;
            }
        }

        /// <summary>
        /// Installing and InstallSuccess are ignored. After sideloading succeeds,
        /// SetInstallationState detaches this handler, so later install events never arrive here.
        /// </summary>
        void _deviceEngine_AStoreInstallHandler(object sender, AStoreInstallEventArgs args)
        {
            switch (args.Status)
            {
                case AStoreInstallStatus.Installing:
                case AStoreInstallStatus.InstallSuccess:
                    break;
                case AStoreInstallStatus.InstallFail:
                    // Marks the failure so that Closing will accept the close that is queued
                    // below.
                    this._isInstallFailed = true;
                    if (args.Error == AStoreInstallError.Disconnect)
                    {
                        this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.DisconnectError, null);
                    }
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        this.ClosePopup();
                    }));
                    break;
                default:
                    break;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        #region Page event handling

        /// <summary>
        /// The tab switch happens before the job starts, so the MyDownloads view is current while
        /// the popup runs.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this._manager.ChangeTab(AStoreTabTypes.MyDownloads);

            this.startJob();
        }

        void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Disabled at once so that a second click cannot raise Closed again. ClosePopup only
            // raises the event; the download is cancelled in Closing through CancelProcess.
            this.ui_btnCancel.IsEnabled = false;
            this.ClosePopup();
        }

        void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // Queued rather than called directly, so the close runs after the click has finished
            // being handled.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                this.ClosePopup();
            }));
        }
        #endregion

        #region Page state
        /// <summary>
        /// Called from Loaded on the UI thread. The work is still queued through the Dispatcher,
        /// and _titleChangeHandler is invoked without a null check, so a TitleChange subscriber must exist by then.
        /// An exception raised inside the queued action is not caught by this try.
        /// </summary>
        private void SetDownloadState()
        {
            try
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    _titleChangeHandler(StringResource.CDownloading);
                    this.ui_tbkDownloadnInstall.Text = StringResource.CDownloading;
                    this.ui_imgFromImg.Source = new BitmapImage(new Uri("../../Images/StoreToPC.png", UriKind.RelativeOrAbsolute));

                    this.popup_basic.Visibility = System.Windows.Visibility.Visible;
                    this.ui_btnClose.Visibility = System.Windows.Visibility.Hidden;
                    this.ui_pgbPopup.Visibility = System.Windows.Visibility.Visible;
                    this.ui_spnProgressValue.Visibility = System.Windows.Visibility.Visible;
                    this.ui_tbkInstallationDesc.Visibility = System.Windows.Visibility.Hidden;

                    this.ui_btnCancel.Visibility = System.Windows.Visibility.Visible;
                    this.ui_btnCancel.IsEnabled = false;

                    this.ui_tbkProductName.Text = _productName;
                }));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[ProgressPopup] An exception has occurred while set progress popup to downloading state.", e);
            }
        }

        /// <summary>
        /// Runs synchronously on the UI thread. Cancel is hidden because a device install cannot be
        /// cancelled from this popup; Closing refuses to close until the Close button is shown or
        /// the install has failed.
        /// </summary>
        private void SetPhoneDownloadState(string productName)
        {
            try
            {
                _titleChangeHandler(StringResource.InstallingStr);
                this.ui_tbkDownloadnInstall.Text = StringResource.InstallingStr;
                this.ui_imgFromImg.Source = new BitmapImage(new Uri("../../Images/PCToPhone.png", UriKind.RelativeOrAbsolute));

                this.popup_basic.Visibility = System.Windows.Visibility.Visible;
                this.ui_btnClose.Visibility = System.Windows.Visibility.Hidden;
                this.ui_pgbPopup.Visibility = System.Windows.Visibility.Visible;
                this.ui_spnProgressValue.Visibility = System.Windows.Visibility.Visible;
                this.ui_tbkInstallationDesc.Visibility = System.Windows.Visibility.Hidden;

                this.ui_btnCancel.Visibility = System.Windows.Visibility.Hidden;
                this.ui_tbkProductName.Text = productName;

            }
            catch (Exception e)
            {
                AStoreLogger.Error("[ProgressPopup] An exception has occurred while set progress popup to sideloading state.", e);
            }
        }

        /// <summary>
        /// Switches from the transfer view to the finished-install view. It is called from the
        /// sideloading handler, which may be off the UI thread, so all of its work is queued.
        /// </summary>
        private void SetInstallationState(string productName)
        {
            try
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    // Detached here as well as in Closing, so that no further sideloading or
                    // install event can change the finished view.
                    this._deviceEngine.AStoreInstallHandler -= _deviceEngine_AStoreInstallHandler;
                    this._deviceEngine.AStoreSideloadingHandler -= _deviceEngine_AStoreSideloadingHandler;

                    _titleChangeHandler(StringResource.InstallingStr);
                    this.ui_tbkDownloadnInstall.Text = StringResource.InstallingStr;
                    this.ui_imgFromImg.Visibility = Visibility.Visible;
                    this.popup_basic.Visibility = System.Windows.Visibility.Hidden;    
                    this.ui_imgFromImg.Source = new BitmapImage(new Uri("../../Images/installpopup.png", UriKind.RelativeOrAbsolute));
                    // Showing Close is the condition that lets Closing accept a close in the
                    // device flow.
                    this.ui_btnClose.Visibility = System.Windows.Visibility.Visible;
                    this.ui_pgbPopup.Visibility = System.Windows.Visibility.Hidden;
                    this.ui_spnProgressValue.Visibility = System.Windows.Visibility.Hidden;
                    this.ui_tbkInstallationDesc.Visibility = System.Windows.Visibility.Visible;
                    this.ui_btnCancel.Visibility = System.Windows.Visibility.Hidden;
                    this.ui_tbkProductName.Text = productName;
                }));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[ProgressPopup] An exception has occurred while set progress popup to installation state.", e);
            }
        }
        #endregion

        /// <summary>
        /// Only raises Closed when someone has subscribed. Cleanup and cancellation are left to
        /// Closing.
        /// </summary>
        private void ClosePopup()
        {
            if (this._closedHandler != null)
            {
                this._closedHandler();
            }
        }

        /// <summary>
        /// Has an effect only in the web flow; for a device install it does nothing. The download
        /// is cancelled by item key, an error message is recorded under the same key, and the
        /// user-cancel message is shown.
        /// </summary>
        private void CancelProcess()
        {
            if (this._isWebDownload)
            {
                this._manager.CancelDownloadPackage(_webDownloadArg.Item.Key);
                DownloadManager.UpdateErrorMessage(_webDownloadArg.Item.Key, StringResource.AQuavilorApps126);
                this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError, null);
            }
        }

        /// <summary>
        /// In the web flow, closing before success or failure cancels the download. In the device
        /// flow, closing is refused until the Close button is visible, which happens only after
        /// sideloading succeeds, or until the install has failed.
        /// </summary>
        public void Closing(out bool Cancel)
        {
            Cancel = false;
            if (this._isWebDownload)
            {
                if (!this._isWebDownloadComplete)
                {
                    this.CancelProcess();
                }
            }
            else
            {
                if (this.ui_btnClose.Visibility != Visibility.Visible && !this._isInstallFailed)
                {
                    Cancel = true;
                    return;
                }
            }

            // Reached only when the close is accepted. The device engine exists only in the device
            // flow, where the current job is removed and both handlers are detached.
            if (_deviceEngine != null)
            {
                _deviceEngine.RemoveCurrentJob();
                this._deviceEngine.AStoreInstallHandler -= _deviceEngine_AStoreInstallHandler;
                this._deviceEngine.AStoreSideloadingHandler -= _deviceEngine_AStoreSideloadingHandler;
            }
            // Runs in both flows, so the manager stops delivering download events to this popup
            // once it has closed.
            this._manager.AStoreWebDownloadHandler -= _webEngine_AStoreWebDownloadHandler;
        }
    }

}
