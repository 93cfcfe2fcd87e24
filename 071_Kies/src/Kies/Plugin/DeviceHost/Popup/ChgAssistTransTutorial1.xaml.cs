/*
 * Code-behind for a popup view that implements the popup-frame contract. Close and SetTitle raise
 * their events only when a handler is attached, and the continue button gets focus once the
 * control has loaded. DialogResult is left for a caller, such as a view model command, to set
 * before calling Close.
 */
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// Interaction logic for SyncRecordInitialization.xaml
    /// </summary>
    public partial class SyncRecordInitialization : UserControl, IPopupFrame
    {
        public SyncRecordInitialization()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SyncRecordInitialization_Loaded);
        }

        void SyncRecordInitialization_Loaded(object sender, RoutedEventArgs e)
        {
            btn_Continue.Focus();
        }

        #region IPopupFrame Members


        public event Kies.UI.Dialogs.Close Closed;

        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public bool DialogResult { get; set; }

        public event Kies.UI.Dialogs.SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        #endregion
    }
}
