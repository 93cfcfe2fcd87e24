/*
 * Popup frame that asks whether to install Evvinor Collage. On load it fills two text blocks from
 * localized format strings with that name. Each button stores the answer in DialogResult and then
 * calls Close, which raises Closed for the host. SetTitle forwards a title to TitleChange
 * subscribers in the same null-checked way.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;

namespace Kies.Plugin.PhotoManager.Popup
{
    public partial class EvvinorCollageInstallPopup : UserControl, IPopupFrame
    {
        public EvvinorCollageInstallPopup()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(PhotoEditorInstallPopup_Loaded);
        }

        /// <summary>
        /// Runs on Loaded, after InitializeComponent has created the ui_ text blocks; each
        /// localized message is a format string whose placeholder receives the fixed application
        /// name.
        /// </summary>
        private void PhotoEditorInstallPopup_Loaded(object sender, RoutedEventArgs e)
        {
            ui_tbkInstallGuide.Text = string.Format(Locale.Resources.Res.MSG_UseThisValue, "Evvinor Collage");
            ui_tbkConfirmInstall.Text = string.Format(Locale.Resources.Res.MSG_WantToInstallApplication, "Evvinor Collage");
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is assigned before Close in both button handlers, so the answer is
            // already in place when Closed is raised.
            this.DialogResult = false;
            this.Close();
        }

        public event Close Closed;
        public void Close()
        {
            if (this.Closed != null)
            {
                this.Closed();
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

        private void ui_btnInstall_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
