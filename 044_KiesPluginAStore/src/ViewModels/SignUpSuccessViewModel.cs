/*
 * A page view model shown after sign-up. It passes the page title to the base, keeps the given
 * args as the current argument, and exposes a display id and a sign-in command for binding.
 */
using System.Windows.Input;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class SignUpSuccessViewModel : PageViewModelBase
    {
        private RelayCommand _signInCommand;
        private string _displayId;

        public ICommand SignInCommand
        {
            // Created on first read and reused afterwards, so every binding shares one command
            // instance.
            get { return _signInCommand ?? (_signInCommand = new RelayCommand(param => OnSignInProcess(param))); }
        }

        public string DisplayId
        {
            get { return _displayId; }
            set { _displayId = value; OnPropertyChanged("DisplayId"); }
        }

        #region Constructor, Destructor
        public SignUpSuccessViewModel(AStoreManagedArgs args, string pageTitle): base(pageTitle)
        {
            // The args are stored in the inherited _currentArgument field.
            _currentArgument = args;
            this.DisplayId = "E-mail 바인딩 필요";
        }
        #endregion

        #region Event Handler
        private void OnSignInProcess(object param)
        {
        }
        #endregion
    }
}
