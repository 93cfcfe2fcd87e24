/*
 * Chains the password-change animations: when the first storyboard completes, the
 * "ui_stbPasswordChangeVisibleContents" resource storyboard starts, and when the collapse
 * storyboard completes, the toggle button is unchecked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// ProfileModifyView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProfileModifyView : UserControl
    {
        public ProfileModifyView()
        {
            this.InitializeComponent();
        }

        private void PasswordChangeStoryboard_Completed(object sender, EventArgs e)
        {
            // A missing resource, or one that is not a Storyboard, gives null through "as", and
            // the reveal step is skipped.
            Storyboard visibleStoryboard = this.Resources["ui_stbPasswordChangeVisibleContents"] as Storyboard;

            if (visibleStoryboard != null)
            {
                visibleStoryboard.Begin();
            }
        }

        private void PasswordChangeCollapsedStoryboard_Completed(object sender, EventArgs e)
        {   
            // 매번 재시작을 위해 닫힘 명령을 처리
            ui_btnPasswordChange.IsChecked = false;
        }

        private void ui_btnPasswordChange_Checked(object sender, RoutedEventArgs e)
        {
        }

    }
}
