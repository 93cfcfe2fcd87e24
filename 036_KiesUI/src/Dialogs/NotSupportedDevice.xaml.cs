/*
 * Shows an unsupported-device notice whose content is chosen once by the constructor's mode
 * number, and then serves as a popup frame body through IPopupFrame. The mode makes one of three
 * panels visible and fills its two text lines from localized resources. Modes 3 and 4 first turn
 * printf-style placeholders into .NET format placeholders. Closing and title changes reach the
 * host only through events.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for NotSupportedDevice.xaml
    /// </summary>
    public partial class NotSupportedDevice : UserControl, IPopupFrame
    {
        public NotSupportedDevice(int Mode)
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(NotSupportedDevice_Loaded);

            // Modes 1 and 2 set identical texts but show different panels. Modes 3 and 4 share
            // panel 2 and its first line and differ only in the second line. Any other mode,
            // including a negative one, shows panel 1 without setting its texts here.
            switch (Mode)
            {
                case 0:
                    ui_Mode1.Visibility = Visibility.Visible;
                    ui_Mode1_Des1.Text = Locale.Resources.Res.MSG_NotSupportedDevice1;
                    ui_Mode1_Des2.Text = Locale.Resources.Res.MSG_NotSupportedDevice2;
                    break;
                case 1:
                    ui_Mode2.Visibility = Visibility.Visible;
                    ui_Mode2_Des1.Text = String.Format(Locale.Resources.Res.MSG_NotSupportDevice, "2.6");
                    ui_Mode2_Des2.Text = String.Format(Locale.Resources.Res.MSG_DoKiesAndConnect, "3");
                    break;
                case 2:
                    ui_Mode3.Visibility = Visibility.Visible;
                    ui_Mode3_Des1.Text = String.Format(Locale.Resources.Res.MSG_NotSupportDevice, "2.6");
                    ui_Mode3_Des2.Text = String.Format(Locale.Resources.Res.MSG_DoKiesAndConnect, "3");
                    break;
                case 3:
                    ui_Mode2.Visibility = Visibility.Visible;
                    ui_Mode2_Des1.Text = String.Format(ChangeCastingMessage(Locale.Resources.Res.IDS_SETTING_AS_NOT_SUPPORT_THIS_CONNECTION), Locale.Resources.Res.MNU_QuavilorKies);
                    ui_Mode2_Des2.Text = Locale.Resources.Res.IDS_QUAVILOR_KIES_MODE_OR_PC_STUDIO_MODE;
                    break;
                
                case 4:
                    ui_Mode2.Visibility = Visibility.Visible;
                    ui_Mode2_Des1.Text = String.Format(ChangeCastingMessage(Locale.Resources.Res.IDS_SETTING_AS_NOT_SUPPORT_THIS_CONNECTION), Locale.Resources.Res.MNU_QuavilorKies);
                    ui_Mode2_Des2.Text = Locale.Resources.Res.IDS_CONNECT_BY_CHANGING_MTP_MODE;
                    break;

                default:
                    ui_Mode1.Visibility = Visibility.Visible;
                    break;
            }

            
        }

        /// <summary>
        /// Rewrites every %s into {0} so that String.Format can fill it; for example, "Not
        /// supported on %s" becomes "Not supported on {0}". Every occurrence receives the same
        /// argument. A null message throws at Contains.
        /// </summary>
        private string ChangeCastingMessage(string Message)
        {
            if (Message.Contains("%s"))
            {
                Message = Message.Replace("%s", "{0}");
            }
            return Message;
        }

        private void NotSupportedDevice_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set on Loaded rather than in the constructor because the button cannot take
            // focus before it is in the visual tree.
            btn_Confirm.Focus();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("www.vendor.example/kies");
            }
            catch (Exception)
            {
            }
        }
        #region IPopupFrame members

        public event Close Closed;

        /// <summary>
        /// Only raises Closed; with no handler attached, nothing happens.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
                Closed();
        }

        public System.Windows.Window Owner { get; set; }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (this.TitleChange != null)
                this.TitleChange(title);
        }

        private bool _dialogResult = false;
        /// <summary>
        /// Stored without any change notification. Nothing in this control sets it, so it stays
        /// false.
        /// </summary>
        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
            }
        }
        #endregion
    }
}
