/*
 * Shows a yes/no prompt about installing the video editor inside a popup frame. On load it fills
 * two text blocks from localized format strings. Each button stores a result in DialogResult and
 * then raises Closed, so the hosting frame can close and read that result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.Locale.Resources;

namespace Kies.UI.Dialogs
{
    public partial class VideoEditorInstallPopup : UserControl, IPopupFrame
    {
        public VideoEditorInstallPopup()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(VideoEditorInstallPopup_Loaded);
        }

        private void VideoEditorInstallPopup_Loaded(object sender, RoutedEventArgs e)
        {
            ui_tbkInstallGuide.Text = string.Format(Res.MSG_UseThisValue, Res.MSG_VideoEditor);
            ui_tbkConfirmInstall.Text = string.Format(Res.MSG_WantToInstallApplication, Res.MSG_VideoEditor);
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The result must be set before Close, because raising Closed lets the host close the
            // window and then read DialogResult.
            DialogResult = false;

            Close();
        }

        public event Close Closed;
        public void Close()
        {
            if (Closed != null)
                Closed();
        }

        private bool dialogResult = false;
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
            if (TitleChange != null)
                TitleChange(title);
        }

        private void ui_btnInstall_Click(object sender, RoutedEventArgs e)
        {
            // Same order as cancel: store true first, then raise Closed.
            DialogResult = true;

            Close();
        }
    }
}
