/*
 * Provides three commands for the sign-in popup's ID and password inputs: ID lost focus, ID key
 * down and password key down. Each command is created on first read and cached, ignores its
 * parameter, and calls an empty handler, so none of these events has any effect.
 */
namespace Kies.Plugin.AStore.ViewModels
{
    using Controllers;
    using Kies.MVVM;
    using System.Windows.Input;
    using Views.Dialogs;

    /// <summary>
    /// Popup hosting the SignIn control. On close it cleans up after the job that sign-in was meant
    /// to continue.
    /// </summary>
    public sealed partial class SignInViewModel
    {

#region Field
#endregion Field
#region Command
#endregion  Command
#region Property

        #region IDLostFocusCommand
        ICommand _idLostFocusCommand = null;
        public ICommand IDLostFocusCommand
        {
            get
            {
                // No can-execute predicate is passed, so the command's enabled state is
                // RelayCommand's default.
                if (_idLostFocusCommand == null)
                    _idLostFocusCommand = new RelayCommand(param => OnIDLostFocus());
                return _idLostFocusCommand;
            }
        }

        /// <summary>
        /// Empty, so losing focus on the ID field changes nothing.
        /// </summary>
        private void OnIDLostFocus()
        {
        }
        #endregion


        #region IDKeyDownCommand
        ICommand _idKeyDownCommand = null;
        public ICommand IDKeyDownCommand
        {
            get
            {
                if (_idKeyDownCommand == null)
                    _idKeyDownCommand = new RelayCommand(param => OnIDKeyDown());
                return _idKeyDownCommand;
            }
        }

        /// <summary>
        /// Empty, so key presses in the ID field reach no logic here.
        /// </summary>
        private void OnIDKeyDown()
        {
        }
        #endregion

        #region PasswordKeyDownCommand
        ICommand _passwordKeyDownCommand = null;
        public ICommand PasswordKeyDownCommand
        {
            get
            {
                if (_passwordKeyDownCommand == null)
                    _passwordKeyDownCommand = new RelayCommand(param => OnPasswordKeyDown());
                return _passwordKeyDownCommand;
            }
        }

        /// <summary>
        /// Empty, so key presses in the password field reach no logic here.
        /// </summary>
        private void OnPasswordKeyDown()
        {
        }

#endregion
#endregion Property
#region Constructor
#endregion Constructor
#region Private Method
#endregion Private Method
#region Public Method
#endregion Public Method
#region HeadUnit event Handler
#endregion HeadUnit event Handler
#region Button Handler
        #endregion Button Handler
    }
}
