/*
 * Popup that asks for the current password and reports whether the user chose to remove or change
 * it. PasswordChangePopupWindow shows it in a MessageBoxFrame through WidgetEventAgent and reads
 * RetType afterwards, so it relies on PopupSubFrame returning only after the popup has closed.
 * Both buttons compare the stored password with what the password box holds; a match sets Release
 * or Modify and closes the enclosing SubFrame, a mismatch shows the warning and clears the box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common.Util;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// PasswordChangePopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PasswordChangePopup : UserControl
    {
        public SubFrame SubFrameInstance { get; set; }
        private string _currentPassword = "";
        /// <summary>
        /// Holds the enum's zero value, which names no member, until a button or ClosePopupWindow
        /// sets it.
        /// </summary>
        public PasswordChangeType RetType;
        public string MatchPassword { get; set; }

        public PasswordChangePopup(string password)
        {
            InitializeComponent();
            ui_btnRemove.IsEnabled = false;
            ui_btnModify.IsEnabled = false;
            _currentPassword = password;
        }

        public string Password
        {
            get { return _currentPassword; }
            set { _currentPassword = value;}
        }

        private void ui_btnRemove_Click(object sender, RoutedEventArgs e)
        {
            // Plain string equality, so the match is exact and case-sensitive.
            if (_currentPassword == MatchPassword)
            {
                RetType = PasswordChangeType.Release;
                Close();
            }
            else
            {
                RetType = PasswordChangeType.None;
                ui_tbxWrongPass.Visibility = Visibility.Visible;
                ui_tbxWrongText.Text = Res.PHB_AlarmWrongCurrentPassword;
                ui_pwbCurrentPassword.Password = "";
            }
        }

        private void ui_btnModify_Click(object sender, RoutedEventArgs e)
        {
            if (_currentPassword == MatchPassword)
            {
                RetType = PasswordChangeType.Modify;
                Close();
            }
            else
            {
                RetType = PasswordChangeType.None;
                ui_tbxWrongPass.Visibility = Visibility.Visible;
                ui_pwbCurrentPassword.Password = "";
            }
        }

        private void ui_pwbCurrentPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            MatchPassword = (e.Source as PasswordBox).Password;

            // Both buttons stay disabled until at least four characters are typed; three keep them
            // off, a fourth enables them, and deleting one disables them again.
            if (MatchPassword.Length >= 4)
            {
                ui_btnRemove.IsEnabled = true;
                ui_btnModify.IsEnabled = true;
            }
            else
            {
                ui_btnRemove.IsEnabled = false;
                ui_btnModify.IsEnabled = false;
            }
        }

        private void ClosePopupWindow()
        {
            RetType = PasswordChangeType.None;
            Close();
        }

        private void Close()
        {
            // Closes the nearest SubFrame ancestor in the visual tree rather than
            // SubFrameInstance.
            var sub = VisualTreeSearch.FindByParentType(this, typeof (SubFrame)) as SubFrame;
            sub.Close();
        }

        /// <summary>
        /// The aliases share values with the first three members, so ApplyPassword, ChangePassword,
        /// Apply and LockPopup all equal Modify (2) and compare equal to it.
        /// </summary>
        public enum PasswordChangeType
        {
            Release = 1,
            Modify,
            None,
            // Names that the widgets use.
            INPUTPASSWORD,
            /// <summary>
            /// INPUTPASSWORD and INPUTDATA follow None and take the values 4 and 5.
            /// </summary>
            INPUTDATA,
            ReleasePassword = Release,
            ApplyPassword = Modify,
            // Names that the message viewer uses.
            ChangePassword = Modify,
            Cancel = None,
            // Name that the calendar (089) uses.
            Apply = Modify,
            // Names that the phone book widget uses.
            UnlockPopup = Release,
            LockPopup = Modify
        }

        public static PasswordChangeType PasswordChangePopupWindow(object owner, string password)
        {
            var popup = new PasswordChangePopup(password);
            var msgBox = new MessageBoxFrame(popup, Res.PHB_PasswordSettingChange);
            WidgetEventAgent.PopupSubFrame(owner, msgBox, true);
            return popup.RetType;
        }

        private void ui_pwbCurrentPassword_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Spaces are swallowed before they reach the password box, so a password typed here
            // never contains one.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }
    }
}
