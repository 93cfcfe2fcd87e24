/*
 * Implements a device tile button that accepts file drops for transfer and opens the device
 * browser when its device area is clicked. The constructors store the connection and parent tile.
 * OnInitialized applies the template, wires the template parts and builds the DeviceIconTransfer
 * that drops and Cancel use. Drops and clicks pass through one privacy-lock gate, which may prompt
 * through the parent's stack panel. For memory-mode connections, loading starts background polls
 * every half second that swap between the dimmed and normal memory-card images.
 */
namespace CalleVex.UI.Controls
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using CalleVex.Common;
    using CalleVex.Common.Interfaces.DeviceDataService;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Resources;
    using CalleVex.UI.Common;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;

    /// <summary>
    /// Declares the named parts looked up in OnApplyTemplate; each lookup yields null if the
    /// template lacks that part.
    /// </summary>
    [TemplatePart(Name = "PART_imgMemory", Type = typeof(Image))]
    [TemplatePart(Name = "PART_tbkUploadCount", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_ProgressSubWait", Type = typeof(CalleVex.UI.Controls.WaitProgress))]
    [TemplatePart(Name = "PART_bdrSubIconProgressInfo", Type = typeof(Border))]
    [TemplatePart(Name = "PART_pgbSubIconDeviceProgress", Type = typeof(ProgressBar))]
    [TemplatePart(Name = "PART_btnSubIconCancelTransfer", Type = typeof(Button))]
    [TemplatePart(Name = "PART_brdDeviceArea", Type = typeof(Border))]
    [TemplatePart(Name = "PART_txtDisplay", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_tbkCurrentCount", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_tbkTotalCount", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_bdrSubWaitProgressInfo", Type = typeof(Border))]
    public class DeviceIconSubCtrl : Button, IDropable
    {
        /// <summary>
        /// Invoked on the dispatcher just before a dropped data object is handed to the transfer
        /// manager.
        /// </summary>
        public delegate void TransferBegin();

        /// <summary>
        /// Invoked when SetVisibleProgress(false) hides the progress border.
        /// </summary>
        public delegate void TransferEnd();

        private System.Windows.Controls.Border ui_bdrConnecionInfo;

        private System.Windows.Controls.Border ui_bdrProgressInfo;

        private System.Windows.Controls.Button ui_btnCancelAllTransfer;

        private System.Windows.Controls.Border ui_brdDeviceArea;


        public System.Windows.Controls.TextBlock ui_tbkUploadCount;

        private System.Windows.Controls.Image ui_imgMemory;

        public IDeviceConnection DeviceConnection
        {
            get
            {
                return this._connection;
            }
        }

        public DeviceIconTransfer TransferManager
        {
            get
            {
                return this._transferManager;
            }
        }

        private IDeviceConnection _connection;
        private TextBlock ui_tbkConnectionInfo;
        private ProgressBar ui_progressBar;
        /// <summary>
        /// Replaced in OnInitialized by a manager bound to this control, so whatever a constructor
        /// stored here is overwritten once initialization runs.
        /// </summary>
        private DeviceIconTransfer _transferManager;
        private ActivateState _activateDevice;
        private Border ui_bdrWaitProgressInfo;
        private WaitProgress ui_prgWaitProgress;
        /// <summary>
        /// Number of completed half-second drive-ready polls. At 0 no poll has run since the last
        /// reset, which decides whether the dimmed image is drawn and whether a ready drive raises
        /// ChangeIconEvent.
        /// </summary>
        private int _checkCount;
        private DeviceIconCtrl _ParentCtrl;
        public System.Windows.Controls.TextBlock ui_tbkCurrentCount;
        public System.Windows.Controls.TextBlock ui_tbkTotalCount;
        private TransferBegin _transferBeginHandler;
        private TransferEnd _transferEndHandler;
        /// <summary>
        /// Mirrors ui_tbkCurrentCount; starts at 1 and SetTransferCount resets it to 1.
        /// </summary>
        private int _currentCount = 1;
        /// <summary>
        /// Starts with an empty delegate so SetIconimage can invoke it without a null check.
        /// </summary>
        private EventHandler _changeIconHandler = new EventHandler(delegate
        {
            return;
        });
        /// <summary>
        /// Set true once a drop passes the privacy gate; in this class only the constructors set it
        /// back to false.
        /// </summary>
        public bool _IsProgressed { get; set; }
        public event TransferBegin TransferBeginEvent
        {
            // The add and remove accessors lock on this instance, so concurrent subscriptions do
            // not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._transferBeginHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._transferBeginHandler -= value;
            }
        }
        public event TransferEnd TransferEndEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._transferEndHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._transferEndHandler -= value;
            }
        }
        /// <summary>
        /// Runs the privacy-lock gate, clears the drag highlights, then queues the transfer at
        /// SystemIdle priority so the drop event returns before transfer work starts. Only the
        /// constructor without a progress bar attaches this handler.
        /// </summary>
        private void OnIconDrop(object sender, System.Windows.DragEventArgs args)
        {
            MessageBoxResult lockDescription;

            // Marked handled first, so the drop does not bubble on even when the lock prompt later
            // abandons it.
            args.Handled = true;

            // The lock is re-queried only while the parent flag is set. Once the flag is cleared,
            // later drops skip the prompt until it is set true again.
            if (this._ParentCtrl.IsFilePrivacylock)
            {
                if (this.DeviceConnection.IsPrivacyFileLock())
                {
                    this._ParentCtrl.IsFilePrivacylock = true;
                }
                else
                {
                    this._ParentCtrl.IsFilePrivacylock = false;
                }
            }
            if (this._ParentCtrl.IsFilePrivacylock)
            {
                lockDescription = this._stackPanel.PopSecurityWindow(DeviceConnection, SecureMode.ByWidget, (IPrivacyLock)null, DeviceConnection.Parent.DisplayName);

                // Yes or OK unlocks the parent tile and continues; any other answer abandons the
                // drop.
                switch (lockDescription)
                {
                    case MessageBoxResult.Yes:
                    case MessageBoxResult.OK:
                        this._ParentCtrl.IsFilePrivacylock = false;
                        break;
                    default:
                        return;
                }
            }

            this.IsSubDragFocused = false;
            this._IsProgressed = true;

            if (_ParentCtrl != null)
            {
                _ParentCtrl.IsDragFocused = false;
            }

            // args.Data is captured by the lambda and read only when the queued action runs.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
            {
                if (this._transferBeginHandler != null)
                {
                    this._transferBeginHandler();
                }

                this._transferManager.OnDropBegin(args.Data);
            }));
        }


        /// <summary>
        /// Updates IsEmptyConnection only for memory-mode connections; for other modes the field
        /// keeps its previous value, which is false by default.
        /// </summary>
        private void CheckConnection()
        {
            if (this._connection.ConnectionMode == ConnectionMode.Memory)
            {
                if (!DeviceDownloadHelper.IsDriveReady(this._connection))
                {
                    this.IsEmptyConnection = true;
                }
                else
                {
                    this.IsEmptyConnection = false;
                }
            }
        }

        /// <summary>
        /// parent must be non-null because its _Parent stack panel is read at once. This
        /// constructor hooks no Drop handler, and the DeviceIconTransfer it builds from the given
        /// progress bar is replaced in OnInitialized.
        /// </summary>
        public DeviceIconSubCtrl(IDeviceConnection connection, ActivateState activateDevice, DeviceIconTransfer transferManager, System.Windows.Controls.ProgressBar progressBar, DeviceIconCtrl parent)
        {
            this._ParentCtrl = parent;
            this._stackPanel = parent._Parent;
            this._connection = connection;
            this._activateDevice = activateDevice;
            this._transferManager = new DeviceIconTransfer(parent, progressBar, connection);
            this._IsProgressed = false;
        }

        /// <summary>
        /// Unlike the other constructor, this one subscribes OnIconDrop, so only tiles built this
        /// way react to drops.
        /// </summary>
        public DeviceIconSubCtrl(IDeviceConnection connection, ActivateState activateDevice, DeviceIconCtrl parent)
        {
            this._ParentCtrl = parent;
            this._stackPanel = parent._Parent;
            this._connection = connection;
            this._activateDevice = activateDevice;

            this.Drop += new DragEventHandler(this.OnIconDrop);
            this._IsProgressed = false;
        }

        /// <summary>
        /// Caches the template parts by name. OnInitialized requires the device area, the cancel
        /// button, the connection text and the progress and connection borders to be found here.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.ui_btnCancelAllTransfer = this.Template.FindName("PART_btnSubIconCancelTransfer", this) as System.Windows.Controls.Button;
            this.ui_bdrConnecionInfo = this.Template.FindName("PART_bdrConnection", this) as System.Windows.Controls.Border;
            this.ui_bdrProgressInfo = this.Template.FindName("PART_bdrSubIconProgressInfo", this) as System.Windows.Controls.Border;
            this.ui_brdDeviceArea = this.Template.FindName("PART_brdDeviceArea", this) as System.Windows.Controls.Border;
            this.ui_imgMemory = this.Template.FindName("PART_imgMemory", this) as System.Windows.Controls.Image;
            this.ui_tbkConnectionInfo = this.Template.FindName("PART_txtDisplay", this) as System.Windows.Controls.TextBlock;
            this.ui_progressBar = this.Template.FindName("PART_pgbSubIconDeviceProgress", this) as System.Windows.Controls.ProgressBar;
            this.ui_tbkUploadCount = this.Template.FindName("PART_tbkUploadCount", this) as System.Windows.Controls.TextBlock;

            this.ui_tbkCurrentCount = this.Template.FindName("PART_tbkCurrentCount", this) as System.Windows.Controls.TextBlock;

            if (this.ui_tbkCurrentCount != null)
            {
                // The counter display starts at 1, matching _currentCount.
                this.ui_tbkCurrentCount.Text = "1";
            }

            this.ui_tbkTotalCount = this.Template.FindName("PART_tbkTotalCount", this) as System.Windows.Controls.TextBlock;

            this.ui_bdrWaitProgressInfo = this.Template.FindName("PART_bdrSubWaitProgressInfo", this) as System.Windows.Controls.Border;
            this.ui_prgWaitProgress = this.Template.FindName("PART_ProgressSubWait", this) as WaitProgress;
        }

        /// <summary>
        /// Stored through a dependency property declared by DeviceIconCtrl; it is true while a drag
        /// is over this tile and is cleared on leave or on a drop that passes the gate.
        /// </summary>
        public bool IsSubDragFocused
        {
            get
            {
                return (bool)GetValue(DeviceIconCtrl.IsDragFocusedProperty2);
            }
            set
            {
                SetValue(DeviceIconCtrl.IsDragFocusedProperty2, value);
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            this.IsSubDragFocused = true;
            base.OnDragEnter(e);
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            this.IsSubDragFocused = false;
            base.OnDragLeave(e);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Applying the template here makes the parts used below available before Loaded fires.
            this.ApplyTemplate();

            this.ui_brdDeviceArea.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(ui_brdDeviceArea_MouseLeftButtonDown);

            this.ui_btnCancelAllTransfer.Click += new RoutedEventHandler(ui_btnCancelAllTransfer_Click);

            this.Unloaded += new System.Windows.RoutedEventHandler(this.DeviceIconSubCtrl_Unloaded);
            this.Loaded += new System.Windows.RoutedEventHandler(this.DeviceIconSubCtrl_loaded);

            this.ui_tbkConnectionInfo.Text = this._connection.DeviceDisplayName;

            // This manager, bound to this control and its template progress bar, is the one that
            // drops and the cancel button use.
            this._transferManager = new DeviceIconTransfer(this, ui_progressBar, this._connection);

            // The tile starts by showing connection info, with the progress border hidden.
            this.ui_bdrProgressInfo.Visibility = Visibility.Collapsed;
            this.ui_bdrConnecionInfo.Visibility = Visibility.Visible;

            this.ChangeIconEvent += new EventHandler(ChangeIcon_event);
        }

        /// <summary>
        /// Rejects connections with all files disabled, warns if a memory card is not ready, runs
        /// the privacy-lock gate, and then asks MainStage to open the device browser for this
        /// connection.
        /// </summary>
        private void ui_brdDeviceArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MessageBoxResult lockDescription;

            if (this.DeviceConnection.IsDisableAllFiles)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.DIC_NotSupport_Browser, Res.CMN_Ok, MessageBoxOption.OK);
                return;
            }

            if (this.DeviceConnection.ConnectionMode == ConnectionMode.Memory)
            {
                if (!DeviceDownloadHelper.IsDriveReady(this.DeviceConnection))
                {
                    // isPopupMessage stays true while MessageBoxPopup runs, so a click that
                    // arrives during that call returns without a second warning.
                    if (this.isPopupMessage)
                    {
                        return;
                    }
                    this.isPopupMessage = true;
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.CMN_NotReady_ExternalMemory, Res.CMN_Ok, MessageBoxOption.OK);
                    this.isPopupMessage = false;
                    return;
                }
            }

            if (this._ParentCtrl.IsFilePrivacylock)
            {
                if (this.DeviceConnection.IsPrivacyFileLock())
                {
                    this._ParentCtrl.IsFilePrivacylock = true;
                }
                else
                {
                    this._ParentCtrl.IsFilePrivacylock = false;
                }
            }

            if (this._ParentCtrl.IsFilePrivacylock)
            {
                lockDescription = this._stackPanel.PopSecurityWindow(DeviceConnection, SecureMode.ByWidget, (IPrivacyLock)null, DeviceConnection.Parent.DisplayName);

                switch (lockDescription)
                {
                    case MessageBoxResult.Yes:
                    case MessageBoxResult.OK:
                        this._ParentCtrl.IsFilePrivacylock = false;
                        break;
                    default:
                        return;
                }
            }

            // The destination, event name and widget namespace route the request to the device
            // browser on the main stage.
            DeviceBrowserEventArgs args = new DeviceBrowserEventArgs();
            args.Destination = WidgetEventDestination.MainStage;
            args.EventName = WidgetEventName.DeviceBrowser;
            args.WidgetNamespace = "CalleVex.MainStage.DeviceBrowser";
            args.DeviceConnection = this.DeviceConnection;
            args.DisplayName = this.DeviceConnection.DeviceDisplayName;
            WidgetEventAgent.CallEvent(this, args);
        }

        private void DeviceIconSubCtrl_Unloaded(object sender, RoutedEventArgs e)
        {
            ServiceManager.Resolve<IDeviceManagement>();
        }

        /// <summary>
        /// Runs as DoWork on a background thread. It detaches itself from the worker, sleeps 500
        /// ms, counts the poll and posts SetIconimage back to the UI dispatcher, because the image
        /// and the control may only be touched there.
        /// </summary>
        private void StartIconCheck(object sender, EventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            worker.DoWork -= new DoWorkEventHandler(StartIconCheck);

            Thread.Sleep(500);

            _checkCount++;

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
                {
                    SetIconimage();
                }));
        }

        public event EventHandler ChangeIconEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._changeIconHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._changeIconHandler -= value;
            }
        }

        /// <summary>
        /// Drives the memory-card polling loop. While the drive is not ready, the dimmed image is
        /// set on the first pass only, and a new worker starts while fewer than 20 polls have run.
        /// Starting from 0, each worker adds one, so the 20th poll, about 10 seconds in, starts no
        /// worker and the dim image stays. If the drive is ready after at least one poll,
        /// ChangeIconEvent is raised instead; on a first pass the normal image is set directly.
        /// </summary>
        public void SetIconimage()
        {
            Uri source = null;

            CheckConnection();

            if (this.IsEmptyConnection)
            {
                source = new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/memorycard_dim.png");

                if (this._checkCount == 0)
                {
                    this.ui_imgMemory.Source = new BitmapImage(source);
                }

                if (this._checkCount < 20)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.WorkerReportsProgress = true;
                    worker.DoWork += new DoWorkEventHandler(StartIconCheck);
                    worker.RunWorkerAsync();
                }
            }
            else
            {
                if (this._checkCount > 0)
                {
                    this._changeIconHandler(this, null);
                    return;
                }

                try
                {
                    if (this.ui_imgMemory != null)
                    {
                        source = new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/memorycard.png");
                        this.ui_imgMemory.Source = new BitmapImage(source);
                    }
                }
                catch (Exception e)
                {
                    // A failed image load is swallowed, and the previous source stays shown.
                    e.Message.ToString();
                }
            }
        }

        /// <summary>
        /// Subscribed in OnInitialized. It shows the normal image and resets _checkCount, so a
        /// later not-ready check starts a fresh 20-poll cycle with the dim image.
        /// </summary>
        private void ChangeIcon_event(object sender, EventArgs e)
        {
            Uri source = new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/memorycard.png");

            this.ui_imgMemory.Source = new BitmapImage(source);

            this._checkCount = 0;
        }

        /// <summary>
        /// Each Loaded restarts the icon check from the current _checkCount.
        /// </summary>
        private void DeviceIconSubCtrl_loaded(object sender, RoutedEventArgs e)
        {
            this.SetIconimage();
        }

        /// <summary>
        /// Applies the same gate and browser request as the device-area click, but only when the
        /// event's button state equals its left-button state.
        /// </summary>
        private void DeviceSubIconCtrl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MessageBoxResult lockDescription;

            if (e.ButtonState == e.LeftButton)
            {
                if (this._ParentCtrl.IsFilePrivacylock)
                {
                    if (this.DeviceConnection.IsPrivacyFileLock())
                    {
                        this._ParentCtrl.IsFilePrivacylock = true;
                    }
                    else
                    {
                        this._ParentCtrl.IsFilePrivacylock = false;
                    }
                }

                if (this._ParentCtrl.IsFilePrivacylock)
                {
                    lockDescription = this._stackPanel.PopSecurityWindow(DeviceConnection, SecureMode.ByWidget, (IPrivacyLock)null, DeviceConnection.Parent.DisplayName);

                    switch (lockDescription)
                    {
                        case MessageBoxResult.Yes:
                        case MessageBoxResult.OK:
                            this._ParentCtrl.IsFilePrivacylock = false;
                            break;
                        default:
                            return;
                    }
                }

                DeviceBrowserEventArgs args = new DeviceBrowserEventArgs();
                args.Destination = WidgetEventDestination.MainStage;
                args.EventName = WidgetEventName.DeviceBrowser;
                args.WidgetNamespace = "CalleVex.MainStage.DeviceBrowser";
                args.DeviceConnection = this.DeviceConnection;
                args.DisplayName = this.DeviceConnection.DeviceDisplayName;
                WidgetEventAgent.CallEvent(this, args);
            }
        }

        public void DropTargetControl(IDataObject dragData, Point dropPoint)
        {
        }

        /// <summary>
        /// The parent's stack panel, used to show the privacy security prompt.
        /// </summary>
        private DeviceListStackPanel _stackPanel;

        private bool isPopupMessage;

        /// <summary>
        /// Written only by CheckConnection; it is true when a memory-mode drive is not ready.
        /// </summary>
        public bool IsEmptyConnection;

        /// <summary>
        /// Swaps the connection info for the wait indicator and back. Unlike SetVisibleProgress,
        /// hiding the indicator invokes no TransferEnd.
        /// </summary>
        public void SetVisibleWaitProgress(bool isVisible)
        {
            if (isVisible)
            {
                this.ui_bdrConnecionInfo.Visibility = Visibility.Collapsed;
                this.ui_bdrWaitProgressInfo.Visibility = Visibility.Visible;
            }

            else
            {
                this.ui_bdrConnecionInfo.Visibility = Visibility.Visible;
                this.ui_bdrWaitProgressInfo.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Hiding invokes TransferEnd after the progress border collapses and before connection
        /// info is shown again.
        /// </summary>
        public void SetVisibleProgress(bool isVisible)
        {
            if (isVisible)
            {
                this.ui_bdrConnecionInfo.Visibility = Visibility.Collapsed;
                this.ui_bdrProgressInfo.Visibility = Visibility.Visible;
            }
            else
            {
                this.ui_bdrProgressInfo.Visibility = Visibility.Collapsed;
                if (this._transferEndHandler != null)
                {
                    this._transferEndHandler();
                }

                this.ui_bdrConnecionInfo.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// Hands cancellation to the transfer manager's CancelAll.
        /// </summary>
        public void ui_btnCancelAllTransfer_Click(object sender, RoutedEventArgs args)
        {
            this._transferManager.CancelAll();
        }

        /// <summary>
        /// Resets the display to current 1 and total 0, and the internal count to 1.
        /// </summary>
        public void SetTransferCount()
        {
            _currentCount = 1;
            this.ui_tbkCurrentCount.Text = "1";
            this.ui_tbkTotalCount.Text = "0";
        }

        /// <summary>
        /// Each call advances the displayed index by one; after a reset, three calls show 4.
        /// </summary>
        public void AddTransferCount()
        {
            this._currentCount += 1;
            this.ui_tbkCurrentCount.Text = this._currentCount.ToString();
        }
    }
}
