/*
 * Code-behind for the profile edit view that chains its password-change animations and filters
 * keys on a password field. When one storyboard completes, the next one starts or the toggle
 * button is unchecked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views.Controls;
using Kies.UI.Util;
using System.Windows.Input;


namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// 개인정보 수정 뷰
    /// </summary>
    public partial class ProfileModifyView : UserControl
    {
        public ProfileModifyView()
        {
            // XAML 정의 초기화
            InitializeComponent();
        }

        private void PasswordChangeStoryboard_Completed(object sender, EventArgs e)
        {
            // Starts the reveal storyboard from resources once the expand animation ends; if the
            // resource is missing or not a Storyboard, nothing happens.
            Storyboard pwVisibleContents = this.Resources["ui_stbPasswordChangeVisibleContents"] as Storyboard;
            if (pwVisibleContents != null) pwVisibleContents.Begin();
        }

        private void PasswordChangeCollapsedStoryboard_Completed(object sender, EventArgs e)
        {
            ui_btnPasswordChange.IsChecked = false;
        }

        private void ui_btnPasswordChange_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void OnChkPasswordPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking Space and IME-processed keys as handled stops them from reaching the field.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }
            
    }
}
