/*
 * Popup for the music auto-update preference: update or not, save files or not, and whether to
 * show the popup again. On a first run it starts from fixed defaults; otherwise it loads the
 * current choices from RegistryManager. OK writes all three back to the registry and closes the
 * hosting SubFrame. The file-save box is tied to the update radio, enabled and ticked only while
 * updating is chosen.
 */
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Util;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// MusicUpdateAskPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MusicUpdateAskPopup : UserControl
    {
        #region property


        public bool IsNextOpen
        {
            get
            {
                // The checkbox means "don't open next time", so its value is inverted.
                return !(this.ui_cbxNextNotOpen.IsChecked.Value);
            }
            set
            {
                this.ui_cbxNextNotOpen.IsChecked = !value;
            }
        }
        public Boolean IsUpdate
        {
            get
            {
                return this.ui_rbtUpdate.IsChecked.Value;
            }
            set
            {
                // Sets both radios explicitly and enables the file-save option only while updating
                // is on.
                this.ui_rbtUpdate.IsChecked = value;
                this.ui_cbxFileUpdate.IsEnabled = value;
                this.ui_rbtNoUpdate.IsChecked = !value;
            }
        }
        public Boolean IsFileUpdate
        {
            get
            {
                return this.ui_cbxFileUpdate.IsChecked.Value;
            }
            set
            {
                this.ui_cbxFileUpdate.IsChecked = value;
            }
        }
        #endregion Property

        #region Method
        public MusicUpdateAskPopup(Boolean isFirstTime)
        {
            this.InitializeComponent();

            if (isFirstTime == true)
            { // 첫실행일꺼다.
                // Starts with the don't-open box checked and updating off.
                this.IsNextOpen = false;
                this.IsUpdate = false;
            }
            else
            {
                this.IsNextOpen = true;
                // IsUpdate is set before IsFileUpdate because changing the update radio fires the
                // handlers below, which overwrite the file-save box; the stored value is applied
                // last so it wins.
                this.IsUpdate = RegistryManager.IsMusicUpdateAuto();
                this.IsFileUpdate = RegistryManager.IsMusicUpdateFileSave();
            }
        }
        #endregion Method

        #region Event Method
        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            // All three choices are saved before closing; if no frame is set, they are still saved
            // and the popup stays open.
            RegistryManager.SetMusicUpdateAskPopup(this.IsNextOpen);
            RegistryManager.SetMusicUpdateFileSave(this.IsFileUpdate);
            RegistryManager.SetMusicUpdateAuto(this.IsUpdate);

            SubFrame frame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            if (frame != null)
            {
                frame.Close();
            }
        }

        private void ui_rbtUpdate_Checked(object sender, RoutedEventArgs e)
        {
            this.ui_cbxFileUpdate.IsEnabled = true;
            // Turning updates on enables and ticks file saving; turning them off disables and
            // clears it.
            this.ui_cbxFileUpdate.IsChecked = true;
        }

        private void ui_rbtUpdate_Unchecked(object sender, RoutedEventArgs e)
        {
            this.ui_cbxFileUpdate.IsEnabled = false;
            this.ui_cbxFileUpdate.IsChecked = false;
        }
        #endregion Event Method
    }
}
