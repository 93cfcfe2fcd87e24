/*
 * A profile view with a password-change overlay that one button opens and the cancel and close
 * buttons dismiss.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Views
{
    public partial class ProfileModifyView : UserControl
    {
        public ProfileModifyView()
        {
            InitializeComponent();
        }

        #region ==== Events ==================
        private void OnChangeCancel_Click(object sender, RoutedEventArgs e)
        {
            EnableControl(false);
        }

        private void OnPasswordChangeClose_Click(object sender, RoutedEventArgs e)
        {
            EnableControl(false);
        }

        private void OnPasswordChange_Click(object sender, RoutedEventArgs e)
        {
            EnableControl(true);
        }

        /// <summary>
        /// Hiding the overlay also clears the alert message and all three password boxes, so
        /// reopening it starts empty; showing it changes only visibility.
        /// </summary>
        private void EnableControl(bool flag)
        {
            if (!flag)
            {
                ui_ctlPasswordAlertTbk.Message = string.Empty;
                ui_tbkCurrentPassword.Password = string.Empty;
                ui_tbkNewPassword.Password = string.Empty;
                ui_tbkConfirmPassword.Password = string.Empty;
                ui_cvsProfileModifyAdorner.Visibility = Visibility.Collapsed;
            }
            else
            {
                ui_cvsProfileModifyAdorner.Visibility = Visibility.Visible;
            }
        }
        #endregion
    }
}
