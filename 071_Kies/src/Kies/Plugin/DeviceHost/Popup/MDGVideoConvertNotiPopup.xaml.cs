/*
 * Asks whether videos should be converted, records the choice from a radio button, and raises
 * Closed for the host frame when Continue or Cancel is pressed. IsVideoConvertSelected starts true
 * and changes only when the radio button raises Checked or Unchecked, whose handlers are attached
 * on Loaded. Both buttons set DialogResult before raising Closed, so a Closed handler can read the
 * answer and the convert choice.
 */
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// Interaction logic for MDGVideoConvertNotiPopup.xaml
    /// </summary>
    public partial class MDGVideoConvertNotiPopup : UserControl, IPopupFrame
    {
        public MDGVideoConvertNotiPopup()
        {
            InitializeComponent();
            Loaded += MDGVideoConvertNotiPopup_Loaded;
        }

        void MDGVideoConvertNotiPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribing here rather than in the constructor means state changes before the first
            // Loaded are not tracked; if Loaded fires again the handlers are added again, which
            // only repeats the same assignment.
            ui_rbtConvertOption.Checked += new RoutedEventHandler(ui_rbtConvertOption_Checked);
            ui_rbtConvertOption.Unchecked += new RoutedEventHandler(ui_rbtConvertOption_Unchecked);
        }

        void ui_rbtConvertOption_Unchecked(object sender, RoutedEventArgs e)
        {
            IsVideoConvertSelected = false;
        }

        void ui_rbtConvertOption_Checked(object sender, RoutedEventArgs e)
        {
            IsVideoConvertSelected = true;
        }

        public bool IsVideoConvertSelected = true;

        #region IPopupFrame 멤버



        public event Close Closed;

        public void Close()
        {
            // With no handler attached to Closed, Close does nothing.
            if (Closed != null)
            {
                Closed();
            }
        }

        public bool DialogResult { get; set; }
        public bool IsMultiMediaInclude { get; set; }

        private void Button_Continue(object sender, RoutedEventArgs e)
        {
            DialogResult = true;

            Close();
        }

        private void Button_Cancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private string DeviceName = string.Empty;
        private string DeviceKind = string.Empty;
        private string DetectDevice = string.Empty;

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (this.TitleChange != null)
            {
                this.TitleChange(title);
            }
        }
        #endregion
    }

}
