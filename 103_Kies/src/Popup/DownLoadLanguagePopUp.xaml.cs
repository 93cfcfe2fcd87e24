/*
 * Pop-up content hosted through IPopupFrame: Confirm and Cancel store true or false in
 * DialogResult and then raise Closed, so the host can read the choice from its handler. Title text
 * goes to the host through the TitleChange event. Install hides its own button and the settings
 * grid and shows the progress control instead.
 */
using Kies.UI.Dialogs;

namespace Kies.Popup
{
    public partial class DownLoadLanguagePopUp : IPopupFrame
    {
        #region IPopupFrame 멤버

        /********************* 상속(Override) 된 함수 *********************/
        public event Close Closed;
        /// <summary>
        /// Raises Closed only when a handler is attached; callers set DialogResult first so
        /// handlers see it.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
                this.Closed();
        }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            TitleChange(title);
        }
        /******************************************************************/

        private bool _DialogResult;
        public bool DialogResult
        {
            set { _DialogResult = value; }
            get { return _DialogResult; }
        }

        #endregion

        public DownLoadLanguagePopUp()
        {
            InitializeComponent();
            this.Unloaded += DownLoadLanguagePopUp_Unloaded;
        }

        void DownLoadLanguagePopUp_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void Confirm_event(object sender, System.Windows.RoutedEventArgs e)
        {
            // Confirm records the choice, then closes the pop-up.
            DialogResult = true;
            Close();
        }

        void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// The sender is the clicked button, which is collapsed. The pop-up stays open while the
        /// progress control is shown.
        /// </summary>
        private void btnInstall_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Button).Visibility = System.Windows.Visibility.Collapsed;
            this.ui_grdSet1.Visibility = System.Windows.Visibility.Collapsed;
            this.ui_BasicProgressControl.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
