/*
 * Chains the password-change animations declared in the markup. When the first storyboard
 * finishes, a second storyboard from this control's resources starts, and when the collapse
 * storyboard finishes, the toggle button is unchecked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.Plugin.AStore.Views
{
    public partial class ProfileModifyView : UserControl
    {
        public ProfileModifyView()
        {
            InitializeComponent();
        }

        private void PasswordChangeStoryboard_Completed(object sender, EventArgs e)
        {
            // If the resource is missing or is not a Storyboard, nothing runs.
            Storyboard storyboard = Resources["ui_stbPasswordChangeVisibleContents"] as Storyboard;
            if (storyboard != null)
            {
                storyboard.Begin();
            }
        }

        private void PasswordChangeCollapsedStoryboard_Completed(object sender, EventArgs e)
        {
            // The toggle is reset only after the collapse completes, so it stays checked while the
            // panel animates closed.
            ui_btnPasswordChange.IsChecked = false;
        }

        private void ui_btnPasswordChange_Checked(object sender, RoutedEventArgs e)
        {
        }
    }
}
