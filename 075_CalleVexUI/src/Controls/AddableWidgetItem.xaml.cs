/*
 * Shows one widget in an add-widget list, with its icon, title and an install button, and runs the
 * install from click to result. A click first checks the internet connection through WinINet. It
 * then swaps the button for a progress bar, subscribes to the widget info's download progress
 * event and asks the widget manager to download the widget. Progress reports move the bar. A
 * success report marks the item installed and raises the bubbling InstallCompleted event, while a
 * cancel or error report restores the button and shows a message. WidgetInfo and WidgetManager
 * must both be set before the button is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using System.Runtime.InteropServices;

namespace CalleVex.UI.Controls
{
    public partial class AddableWidgetItem : UserControl
    {
        /// <summary>
        /// Mirrors the WinINet connection flags that InternetGetConnectedState writes out;
        /// IsNetworkAvailable receives them but uses only the call's return value.
        /// </summary>
        [Flags]
        enum InternetConnectionState : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40,
        }

    #region INTERNAL PROPERTY

        /// <summary>
        /// Keeps the last value given to WidgetIconUri, even when it failed to load and the
        /// fallback icon is shown.
        /// </summary>
        private string _widgetIconUri;
        
        private bool _isAreadyInstalled;

        private AddableWidgetInfo _widgetInfo;

        private string _description;

        public string Description
        {
            get { return _description; }
            // Only the first non-null value is kept: it is stored and a tip guide shifted 15 units
            // left is attached to the install button, and later assignments are ignored, so the
            // tooltip is built once.
            set
            {
                if (_description == null)
                {
                    _description = value;
                    // tip guide 를 설정한다.
                    TipGuide tip = new TipGuide(ui_btnInstall, Application.Current.MainWindow);
                    tip.HorizontalOffset = -15;
                    tip.Description = _description;
                    ui_btnInstall.SetValue(TipGuideManager.TipGuideProperty, tip);
                }
            }
        }
        
        public AddableWidgetInfo WidgetInfo 
        { 
            get { return _widgetInfo; }
            set
            {
                _widgetInfo = value;
            }
        }

        public IWidgetManager WidgetManager { get; set; }

        #endregion

    #region INTERNAL EVENT

        /// <summary>
        /// Bubbles up from this item when a download succeeds, so an ancestor list can react
        /// without subscribing to each item.
        /// </summary>
        public static RoutedEvent InstallCompletedEvent = EventManager.RegisterRoutedEvent("InstallCompleted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AddableWidgetItem));

        #endregion

        #region CONSTRUCT

        public AddableWidgetItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent must run first because WidgetTitle, WidgetIconUri and
        /// IsAreadyInstalled write straight into the named parts it creates.
        /// </summary>
        public AddableWidgetItem(string widgetNamespace, string title, string widgetIconUri, bool isRemoveable, bool isAreadyInstalled) : this()
        {
            this.WidgetNamespace = widgetNamespace;
            this.WidgetTitle = title;
            this.WidgetIconUri = widgetIconUri;
            this.IsRemoveable = isRemoveable;
            this.IsAreadyInstalled = isAreadyInstalled;
        }

        #endregion

        #region VIRTUAL PROPERTY
        public string WidgetNamespace { get; set; }

        public string WidgetTitle
        {
            set
            {
                ui_tbkWidgetName.Text = (string)value;
            }
            get
            {
                return ui_tbkWidgetName.Text;
            }
        }

        public string WidgetDesc
        {
            set
            {
                ui_tbkWidgetDesc.Text = (string)value;
            }
            get
            {
                return ui_tbkWidgetDesc.Text;
            }
        }

        public string WidgetIconUri
        {
            // Any exception from building the Uri or the image, such as for a null or relative
            // string, falls back to the packaged default icon; either image is shown at 64 by 64.
            set
            {
                _widgetIconUri = value;
                BitmapImage img = null;
                try
                {
                    img = new BitmapImage(new Uri(value));
                }
                catch (Exception)
                {
                    img = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/stage_icon_pmp.png"));
                }
                finally
                {
                    if (img != null)
                    {
                        ui_imgWigetIcon.Source = img;
                        ui_imgWigetIcon.Width = 64;
                        ui_imgWigetIcon.Height = 64;
               
                    }
                }
            }
            get
            {
                return _widgetIconUri;
            }
        }

        public bool IsRemoveable { get; set; }

        public bool IsAreadyInstalled
        {
            get { return _isAreadyInstalled; }
            // Switches between the install button and the installed label; the progress bar is
            // hidden in both states and is shown only by the install click.
            set
            {
                _isAreadyInstalled = value;
                if (_isAreadyInstalled == true)
                {
                    ui_btnInstall.Visibility = Visibility.Collapsed;
                    ui_tbkWidgetInstalled.Visibility = Visibility.Visible;
                    ui_prgInstalling.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ui_btnInstall.Visibility = Visibility.Visible;
                    ui_tbkWidgetInstalled.Visibility = Visibility.Collapsed;
                    ui_prgInstalling.Visibility = Visibility.Collapsed;
                }
            }
        }
        #endregion

        #region EVENT CONFIGURATION

        // Provide CLR accessors for the event
        public event RoutedEventHandler InstallCompleted
        {
            add { AddHandler(InstallCompletedEvent, value); }
            remove { RemoveHandler(InstallCompletedEvent, value); }
        }
        #endregion

        #region VIRTUAL METHOD

        /// <summary>
        /// Centers the name horizontally in its Canvas: a 100-wide canvas with 60-wide text gets a
        /// left offset of 20, while text as wide or wider stays at the left edge. It expects the
        /// sender to be a Canvas whose first child is the TextBlock.
        /// </summary>
        private void OnWidgetName_Loaded(object sender, RoutedEventArgs e)
        {

            Canvas parent = sender as Canvas;
            TextBlock textBlock = parent.Children[0] as TextBlock;
            if (textBlock == null)
            {
                return;
            }
            if (parent.ActualWidth > textBlock.ActualWidth)
            {
                Canvas.SetLeft(textBlock, (parent.ActualWidth - textBlock.ActualWidth) / 2);
            }
        }
       
        [DllImport("WININET", CharSet = CharSet.Auto)]

        static extern bool InternetGetConnectedState(ref
            InternetConnectionState lpdwFlags, int dwReserved);
        public bool IsNetworkAvailable()
        {
            InternetConnectionState Description = 0;
            return InternetGetConnectedState(ref Description, 0);
        }
        
        private void ui_btnInstall_Click(object sender, RoutedEventArgs e)

        {
            // Without a connection only an error box appears, and the install button stays
            // visible.
            if (!IsNetworkAvailable())
            {
                WidgetEventAgent.MessageBoxPopup(this, Dialogs.TypedMessagePanel.MessageType.ERROR, Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error,
                       Dialogs.MessageBoxOption.OK);
                return;
            }
            ui_btnInstall.Visibility = Visibility.Collapsed;
            ui_prgInstalling.Visibility = Visibility.Visible;
            // Any handler from an earlier click is removed first, so the item is notified once
            // per progress report.
            _widgetInfo.WidgetDownloadProgress -= new WidgetDownloadProgressEventHandler(OnWidgetDownloadProgress);
            _widgetInfo.WidgetDownloadProgress += new WidgetDownloadProgressEventHandler(OnWidgetDownloadProgress);
            WidgetManager.DownloadWidget(this.WidgetInfo);
        }
        
        private void OnWidgetDownloadProgress(object sender, WidgetDownloadProgressEventArgs args)
        {
            // A zero current or total shows an empty bar and avoids dividing by zero; otherwise
            // the bar shows a percentage, so 30 of 120 gives 25.
            if (args.CurrentProgress == 0 || args.TotalProgress == 0)
            {
                ui_prgInstalling.Value = 0;
            }
            else
            {
                ui_prgInstalling.Value = ((double)args.CurrentProgress / args.TotalProgress) * 100;
            }
            switch (args.Status)
            {
                case WidgetDownloadStatus.Running:
                    break;

                // A cancelled or failed download puts the install button back and hides the bar
                // before the message is shown.
                case WidgetDownloadStatus.Cancel:
                case WidgetDownloadStatus.Error:
                    this.IsAreadyInstalled = false;
                    WidgetEventAgent.MessageBoxPopup(this, Dialogs.TypedMessagePanel.MessageType.ERROR, Res.WGD_MSG_Cancel_Install, "",
                        Dialogs.MessageBoxOption.OK);
                    break;

                // Success shows the installed label, then raises InstallCompleted from this item.
                case WidgetDownloadStatus.Success:
                    this.IsAreadyInstalled = true;
                    RoutedEventArgs routedEventArgs2 = new RoutedEventArgs(InstallCompletedEvent);
                    RaiseEvent(routedEventArgs2);
                    break;
            }
        }
        #endregion
    }
}
