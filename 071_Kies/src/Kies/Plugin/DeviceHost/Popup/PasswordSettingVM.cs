/*
 * Collects a new password typed twice and exposes a maximum length and an allowed-character
 * pattern for the view. On Confirm it hands the password to the view only when both entries match.
 * A mismatch shows the error through CheckFalse and leaves the view open. The commands take the
 * view as their parameter, and any other parameter leaves the view untouched.
 */
using System;
using Kies.MVVM;
using System.Windows.Input;
using System.Windows;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class PasswordSettingVM : ViewModelBase
    {
        public PasswordSettingVM()
        {
            // Empty starting values mean the Equals call in Confirm does not run on null when
            // nothing has been typed.
            Password = String.Empty;
            CheckPassword = String.Empty;
            CheckFalse = Visibility.Collapsed;
        }


       
        private string _password;
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                this.OnPropertyChanged("Password");
                this.OnPropertyChanged("ButtonEnable");
            }
        }

        private string _checkPassword;
        public string CheckPassword
        {
            get { return _checkPassword; }
            set
            {
                _checkPassword = value;
                this.OnPropertyChanged("CheckPassword");
            }
        }

        private Visibility _checkFalse;
        public Visibility CheckFalse
        {
            get { return _checkFalse; }
            set { _checkFalse = value;
            this.OnPropertyChanged("CheckFalse");
            }
        }


        public bool ButtonEnable
        {
            get
            {
                // Only the first entry gates the button; setting CheckPassword does not raise
                // ButtonEnable.
                if (!String.IsNullOrEmpty(Password))
                {
                    return true;
                }
                return false;
            }
        }
       
        public int PasswordLength { get { return 10; } }

        /// <summary>
        /// A bracketed character class, so the pattern describes a single allowed character rather
        /// than a whole password.
        /// </summary>
        public string ValidationRegEx { get { return "[a-zA-Z0-9._%+-@]"; } }

        private RelayCommand _confirm_Command;
        public ICommand Confirm_Command
        {
            get
            {
                if (_confirm_Command == null)
                    _confirm_Command = new RelayCommand(
                        execute => this.Confirm_Command_Execute(execute),
                        canexecute => true);
                return _confirm_Command;
            }
        }

        private void Confirm_Command_Execute(object sender)
        {
            // Exact, case-sensitive comparison: "abc" against "abd" shows the error and returns
            // before the view is examined.
            if (!Password.Equals(CheckPassword))
            {
                // Nothing in this class sets it back to Collapsed, so once shown it stays visible
                // while the user retries.
                CheckFalse = Visibility.Visible;
                return;
            }

            PasswordSetting passwordInputView = sender as PasswordSetting;
            if (passwordInputView != null)
            {
                passwordInputView.Result = MessageBoxResult.OK;
                // The password is copied onto the view before Close so it can be read from the
                // view afterwards.
                passwordInputView.Password = Password;
                passwordInputView.Close();
            }
        }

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
            PasswordSetting passwordInputView = sender as PasswordSetting;
            if (passwordInputView != null)
            {
                passwordInputView.Result = MessageBoxResult.Cancel;
                passwordInputView.Close();
            }
        }

    }

}
