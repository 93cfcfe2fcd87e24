/*
 * Lets the user pick how music updates are handled: ask each time, update automatically, or never
 * update. The constructor preselects a choice from RegistryManager values. Confirm turns the
 * selected radio button into an UpdateSetting and sets PopupResult to OK; Cancel leaves it as
 * Cancel. Both buttons close the hosting SubFrame. The file-save checkbox is enabled only while
 * automatic update is selected.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// MusicUpdateSettingPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MusicUpdateSettingPopup : UserControl
    {
        /// <summary>
        /// The caller reads this after the popup closes; Setting and IsFileUpdate mean something
        /// only when PopupResult is OK.
        /// </summary>
        public UpdateSetResult SetResult = new UpdateSetResult();

        public MusicUpdateSettingPopup()
        {
            InitializeComponent();

            // Starts as Cancel, so closing the frame any way other than Confirm reports Cancel.
            SetResult.PopupResult = MessageBoxResult.Cancel;

            // Stays disabled unless automatic update is the stored choice or the auto radio button
            // is checked later.
            this.ui_cbxFileUpdate.IsEnabled = false;

            bool? isAskPopup = CalleVex.Common.Util.RegistryManager.IsMusicUpdateAskPopup();
			// A null registry value is treated like false, and the Ask flag takes priority over
			// the Auto flag.
			if (isAskPopup.HasValue && isAskPopup.Value)
            {
                this.ui_rdbUpdateAsk.IsChecked = true;
            }
            else
            {
                if (CalleVex.Common.Util.RegistryManager.IsMusicUpdateAuto())
                {
                    this.ui_rdbAutoUpdate.IsChecked = true;
                    this.ui_cbxFileUpdate.IsEnabled = true;
                    this.ui_cbxFileUpdate.IsChecked = CalleVex.Common.Util.RegistryManager.IsMusicUpdateFileSave();
                }
                else
                {
                    this.ui_rdbNoAutoUpdate.IsChecked = true;
                }
            }
        }

        #region *** Events and Handlers ***
        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            SetResult.PopupResult = MessageBoxResult.OK;

            // The radio buttons are tested in order (auto, no-auto, otherwise ask); IsFileUpdate
            // is set only for auto with the box ticked and is left unchanged otherwise.
            if (this.ui_rdbAutoUpdate.IsChecked.Value)
            {
                SetResult.Setting = UpdateSetting.AutoUpdate;
                if (this.ui_cbxFileUpdate.IsChecked.Value)
                {
                    SetResult.IsFileUpdate = true;
                }
            }
            else if (this.ui_rdbNoAutoUpdate.IsChecked.Value)
            {
                SetResult.Setting = UpdateSetting.NoUpdate;
            }
            else
            {
                SetResult.Setting = UpdateSetting.AskUpdate;
            }
            
            Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            SetResult.PopupResult = MessageBoxResult.Cancel;

            Close();
        }
        #endregion

        #region *** Functions ***
        /// <summary>
        /// Finds the SubFrame stored in MainSubFrameProperty on this control; if none is set,
        /// nothing closes.
        /// </summary>
        public void Close()
        {
            CalleVex.UI.Controls.SubFrame frame = (CalleVex.UI.Controls.SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            if (frame != null)
            {
                frame.Close();
            }
        }
        #endregion

        /// <summary>
        /// Selecting auto update ticks file saving by default.
        /// </summary>
        private void ui_rdbAutoUpdate_Checked(object sender, RoutedEventArgs e)
        {
            this.ui_cbxFileUpdate.IsEnabled = true;
            this.ui_cbxFileUpdate.IsChecked = true;
        }

        /// <summary>
        /// Leaving auto update clears and disables the box, so it never shows a tick while
        /// inactive.
        /// </summary>
        private void ui_rdbAutoUpdate_Unchecked(object sender, RoutedEventArgs e)
        {
            this.ui_cbxFileUpdate.IsEnabled = false;
            this.ui_cbxFileUpdate.IsChecked = false; 
        }
    }
}
