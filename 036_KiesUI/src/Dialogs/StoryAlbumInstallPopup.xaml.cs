/*
 * Asks whether to install a content viewer application and fills its guide, confirmation and
 * description texts with fixed names once the control is loaded. The Install and Cancel buttons
 * record true or false in DialogResult and then raise Closed, so the answer is already set when
 * any Closed handler runs.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Locale.Resources;

namespace Kies.UI.Dialogs
{
    public partial class StoryAlbumInstallPopup : UserControl, IPopupFrame
    {
        public StoryAlbumInstallPopup()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(PhotoEditorInstallPopup_Loaded);
        }

        /// <summary>
        /// The texts are filled on Loaded rather than in the constructor, so they are set again
        /// each time the control is loaded.
        /// </summary>
        void PhotoEditorInstallPopup_Loaded(object sender, RoutedEventArgs e)
        {
            ui_tbkInstallGuide.Text = string.Format(Res.MSG_UseThisValue, "Quavilor Content Viewer");
            ui_tbkConfirmInstall.Text = string.Format(Res.MSG_WantToInstallApplication, "Quavilor Content Viewer");
            ui_tbkContentViewerDiscription.Text = string.Format(Res.MSG_QuavilorContentsViewerInstallDescription, "Quavilor Content Viewer", "Story Album", "Sound & Shot");
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        #region IPopupFrame Members

        public event Close Closed;

        public void Close()
        {
            if (Closed != null)
                Closed();
        }

        private bool dialogResult;
        public bool DialogResult
        {
            get
            {
                return dialogResult;
            }
            set
            {
                dialogResult = value;
            }
        }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (this.TitleChange != null)
                this.TitleChange(title);
        }
        #endregion

        private void ui_btnInstall_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult must be set before Close, because Closed handlers run synchronously
            // inside Close.
            this.DialogResult = true;
            this.Close();
        }
    }
}
