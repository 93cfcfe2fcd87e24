/*
 * Install-prompt control shown inside a popup frame through IPopupFrame. When it loads, it fills
 * two text blocks by inserting an application name into resource format strings. The Install and
 * Cancel buttons set DialogResult to true or false and then raise Closed, so the host can read the
 * answer once it is notified.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;

namespace Kies.Popup
{
    /// <summary>
    /// Story Album 뷰어 설치 안내 팝업
    /// </summary>
    public partial class StoryAlbumInstallPopup : UserControl, IPopupFrame
    {
        public StoryAlbumInstallPopup()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(StoryAlbumInstallPopup_Loaded);
        }

        private void StoryAlbumInstallPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // Filled in Loaded rather than in the constructor, after the named text blocks exist.
            ui_tbkInstallGuide.Text = string.Format(Res.MSG_UseThisValue, "Quavilor Content Viewer");
            ui_tbkConfirmInstall.Text = string.Format(Res.MSG_WantToInstallApplication, "Quavilor Content Viewer");
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before Close so that a Closed handler reading it sees the user's
            // answer.
            DialogResult = false;
            Close();
        }

        #region IPopupFrame

        public event Kies.UI.Dialogs.Close Closed;

        /// <summary>
        /// Only raises Closed; closing the surrounding window is left to whoever subscribes.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public bool DialogResult
        {
            get;
            set;
        }

        public event Kies.UI.Dialogs.SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        #endregion

        private void ui_btnInstall_Click(object sender, RoutedEventArgs e)
        {
            // Same order as Cancel: the result first, then the notification.
            DialogResult = true;
            Close();
        }
    }
}
