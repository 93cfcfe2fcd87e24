using System.Windows.Controls;

using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.ViewModels
{
    internal sealed class SignUpPageViewModel : PageViewModelBase
    {
        private UserControl _signUpVM;
        private bool _checkedSMLogin;

        public UserControl SignUpVM
        {
            get { return _signUpVM; }
        }

        public SignUpPageViewModel(string pageTitle)
            : base(pageTitle)
        {
            _signUpVM = new SignUp(ManagedViewModelBase.Manager);
        }

        /// <summary>
        /// Raises change notification on every set, even when the value is the same, so bound views
        /// always refresh.
        /// </summary>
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
