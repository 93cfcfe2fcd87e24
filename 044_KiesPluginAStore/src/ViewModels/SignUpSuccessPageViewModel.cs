using System.Windows.Controls;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.ViewModels
{
    internal sealed class SignUpSuccessPageViewModel : PageViewModelBase
    {
        private UserControl _signUpSuccessVM;

        public UserControl SignUpSuccessVM
        {
            get { return _signUpSuccessVM; }
        }

        public SignUpSuccessPageViewModel(string pageTitle, AStoreManagedArgs args)
            : base(pageTitle)
        {
            AStoreSignUpPopupArgs signUpArgs = args as AStoreSignUpPopupArgs;
            // When args is not AStoreSignUpPopupArgs no dialog is created and SignUpSuccessVM
            // stays null, leaving nothing to show.
            if (signUpArgs != null)
            {
                _signUpSuccessVM = new SignUpSuccess(ManagedViewModelBase.Manager, signUpArgs);
            }
        }
    }
}
