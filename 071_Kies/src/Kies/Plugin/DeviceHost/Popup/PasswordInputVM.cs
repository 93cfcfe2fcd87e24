/*
 * Checks a typed password against a known file password. On a match, Confirm closes the view with
 * OK; on a mismatch it switches from first-try to retry state so the view can show a different
 * message. The two Visibility properties are mirror images driven by one private flag, and
 * ButtonEnable follows the typed text. Both commands expect the view itself as their parameter and
 * do nothing for any other value.
 */
using Kies.Locale.Resources;
using Kies.MVVM;
using System;
using System.Windows;
using System.Windows.Input;

namespace Kies.Plugin.DeviceHost.Popup
{
    class PasswordInputVM : ViewModelBase
    {
        public PasswordInputVM(string filePassword)
        {
            FilePassword = filePassword;
            IsFirst = true;
        }

        public string FilePassword { get; set; }
        private string _inputPassword;
        public string InputPassword
        {
            get { return _inputPassword; }
            // Raises a notification on every set, including ButtonEnable, so the confirm button
            // tracks the text.
            set { _inputPassword = value;
            this.OnPropertyChanged("InputPassword");
            this.OnPropertyChanged("ButtonEnable");
            }
        }


        public static bool _IsPopuped = false;

        private bool _isFirst;
        /// <summary>
        /// Starts true in the constructor; after the first wrong attempt it stays false for the
        /// life of this instance.
        /// </summary>
        private bool IsFirst
        {
            get { return _isFirst; }
            set
            {
                _isFirst = value;
                this.OnPropertyChanged("FirstTry");
                this.OnPropertyChanged("NotFirstTry");
            }
        }

        public Visibility FirstTry
        {
            get
            {
                if (IsFirst == true)
                {
                    return Visibility.Visible;

                }
                return Visibility.Collapsed;
            }
        }
        public Visibility NotFirstTry
        {
            get
            {
                if (IsFirst == false)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public bool ButtonEnable
        {
            get
            {
                // Null and empty text both disable the button, while whitespace counts as input.
                if (!String.IsNullOrEmpty(InputPassword))
                {
                    return true;
                }
                return false;
            }
        }


        private RelayCommand _confirm_Command;
        public ICommand Confirm_Command
        {
            get
            {
                if (_confirm_Command == null)
                    _confirm_Command = new RelayCommand(
                        execute => this.ConfirmCommand_Execute(execute),
                        canexecute => true);
                return _confirm_Command;
            }
        }

        private void ConfirmCommand_Execute(object sender)
        {
            PasswordInput passwordInputView = sender as PasswordInput;
            if (passwordInputView != null)
            {
                // Ordinal, case-sensitive comparison: with FilePassword "abc", the input "ABC"
                // fails and switches to the retry message, while "abc" closes with OK.
                if (FilePassword.Equals(InputPassword))
                { //success
                    passwordInputView.Result = MessageBoxResult.OK;
                    passwordInputView.Close();
                }
                else
                {
                    // There is no attempt limit; each further miss simply keeps the retry state.
                    IsFirst = false;
                }
            }
        }

        public string PassNotEqual { get; set; }

        private RelayCommand _cancel_Command;
        public ICommand Cancel_Command
        {
            get
            {
                if (_cancel_Command == null)
                    _cancel_Command = new RelayCommand(
                        execute => this.Cancel_Command_Execute(execute),
                        canexecute => true);
                return _cancel_Command;
            }
        }

        private void Cancel_Command_Execute(object sender)
        {
            PasswordInput passwordInputView = sender as PasswordInput;
            if (passwordInputView != null)
            {
                // Cancel leaves IsFirst and the typed text as they are.
                passwordInputView.Result = MessageBoxResult.Cancel;
                passwordInputView.Close();
            }
        }
    }
}
