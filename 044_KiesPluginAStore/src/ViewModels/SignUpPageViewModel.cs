/*
 * Holds a bindable flag for the sign-up page; the setter raises change notification on every
 * assignment, even when the value is unchanged.
 */
using System.Windows.Controls;

using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.ViewModels
{
    internal sealed partial class SignUpPageViewModel
    {
        private bool _checkedSMLogin;

        public bool CheckedSMLogin
        {
            get { return _checkedSMLogin; }
            set
            {
                _checkedSMLogin = value;
                OnPropertyChanged("CheckedSMLogin");
            }
        }
    }
}
