/*
 * Shows a backup confirmation popup whose wording depends on the kind of device. The constructor
 * stores three strings, and the Loaded handler uses them to show one of two dock panels and fill
 * in its text. The Continue and Cancel handlers record the user's choice in DialogResult and then
 * raise Closed, so the host can read the choice when the popup closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Kies.UI.Dialogs;
using Kies.Common.Util;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// Interaction logic for MDGBackupNotifications.xaml
    /// </summary>
    public partial class MDGBackupNotifications : UserControl, IPopupFrame      
    {

        /// <summary>
        /// These three strings are set only by the constructor and read only in the Loaded handler,
        /// so the text shows the values given at construction.
        /// </summary>
        private string DeviceName = string.Empty;
        private string DeviceKind = string.Empty;
        private string DetectDevice = string.Empty;
        public MDGBackupNotifications(string deviceName, string deviceKind, string detectDevice)
        {
            InitializeComponent();          

            DeviceName = deviceName;
            DeviceKind = deviceKind;
            DetectDevice = detectDevice;
            
            // The text is filled in when the control loads, not here, and the handler detaches
            // itself the first time it runs.
            this.Loaded += new RoutedEventHandler(MDGBackupNotifications_Loaded);
        }


        void MDGBackupNotifications_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching first means the setup runs only once, even if the control is loaded again.
            // The removal works because a new delegate for the same method and target is equal to
            // the one that was added.
            this.Loaded -= new RoutedEventHandler(MDGBackupNotifications_Loaded);
            // The comparison is ordinal and case-sensitive, so only exactly "APPLE" selects the
            // first dock. Any other kind, including an empty string, goes to the second dock.
            if (DeviceKind.Equals("APPLE"))
            {
                ui_DockN.Visibility = Visibility.Collapsed;
                ui_DockA.Visibility = Visibility.Visible;                

                // When the name is not empty, it is passed as the format argument with a trailing
                // space added. When it is empty, a fixed message without the name is used instead.
                if (DetectDevice.Length > 0)
                {
                    ui_AppleDetect.Text = string.Format(Kies.Locale.Resources.Res.MSG_AppleDataDetect, DetectDevice + " ");
                }
                else
                {
                    ui_AppleDetect.Text = Kies.Locale.Resources.Res.MSG_AppleDevicesDetect;
                }                

                // DeviceName fills the transfer line in both branches, each time in the text block
                // of the dock that is shown.
                ui_Transfer.Text = string.Format(Kies.Locale.Resources.Res.MSG_DevicesYouTransfer, DeviceName);
                
            }
            else
            {
                ui_DockA.Visibility = Visibility.Collapsed;
                ui_DockN.Visibility = Visibility.Visible;

                if (DetectDevice.Length > 0)
                {
                    ui_NokiaDetect.Text = string.Format(Kies.Locale.Resources.Res.MSG_NokiaFileDetect, DetectDevice + " ");
                }
                else
                {
                    ui_NokiaDetect.Text = Kies.Locale.Resources.Res.MSG_NokiaDevicesDetect;
                }                

                ui_Transfer_2.Text = string.Format(Kies.Locale.Resources.Res.MSG_DevicesYouTransfer, DeviceName);
            }
        }
        #region IPopupFrame Members

        public event Close Closed;
        /// <summary>
        /// Closed is raised only when a handler is attached; with no handler, calling Close has no
        /// effect.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
                Closed();
        }

        /// <summary>
        /// true - StartBackup을 하도록 사용자가 판단했음을 의미한다.
        /// false - StartBackup을 하지 않도록 사용자가 판단했음을 의미한다.
        /// </summary>       
        public bool DialogResult { get; set; }
        public bool IsMultiMediaInclude { get; set; }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        #endregion

        /// <summary>
        /// Continue Button Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Continue(object sender, RoutedEventArgs e)
        {            
            // DialogResult is set before Close so that a Closed handler reading it sees the user's
            // choice.
            DialogResult = true;
            Close();
        }


        /// <summary>
        /// Cancel Button Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancel(object sender, RoutedEventArgs e)
        {
            // Cancel follows the same order as Continue: record false, then raise Closed.
            DialogResult = false;
            Close();
        }

        
    }
}
