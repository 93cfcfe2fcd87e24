/*
 * Implements a two-button popup frame: each button stores the choice in DialogResult (true for
 * Continue, false for Cancel) and then raises Closed. Handlers of Closed can therefore read the
 * choice, and TitleChange is raised only through SetTitle.
 */
using System.Windows;
using System.Windows.Controls;

using Evvinor.UI.Dialogs;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// ApplicationsExitPopup.xaml의 상호 작용 논리
    /// </summary>
    public partial class ApplicationsExitPopup : UserControl, IPopupFrame
    {
        public ApplicationsExitPopup()
        {
            InitializeComponent();
        }



        #region IPopupFrame 인터페이스 구현

        public event Close Closed;

        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public bool DialogResult { get; set; }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        #endregion

        private void Button_Continue(object sender, RoutedEventArgs e)
        {
            // DialogResult must be set before Close, because the Closed handlers run synchronously
            // inside Close.
            DialogResult = true;
            this.Close();
        }

        private void Button_Cancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }


    }
}
