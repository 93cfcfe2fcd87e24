/*
 * Shows a notice about too many items inside a popup frame, focuses the left button on load, and
 * raises Closed when Close is called. Result and DialogResult are plain properties that nothing
 * here assigns, so they keep their defaults unless set from outside this class.
 */
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// Interaction logic for PimsItemOverflow.xaml
    /// </summary>
    public partial class PimsItemOverflow : UserControl, IPopupFrame
    {
        public MessageBoxResult Result { get; set; }
        public PimsItemOverflow()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(PimsItemOverflow_Loaded);
        }

        void PimsItemOverflow_Loaded(object sender, RoutedEventArgs e)
        {
            // Gives the left button keyboard focus as soon as the control has loaded.
            btn_LeftButtonText.Focus();
        }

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

        #endregion

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (this.TitleChange != null)
            {
                this.TitleChange(title);
            }
        }
    }
}
