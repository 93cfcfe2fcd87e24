/*
 * Creates the sign-in dialog once with the shared Manager when the page is built, and exposes it
 * read-only for binding.
 */
using System.Windows.Controls;

using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.ViewModels
{
    internal sealed class SignInPageViewModel : PageViewModelBase
    {
        private UserControl _signInVM;

        public UserControl SignInVM
        {
            get { return _signInVM; }
        }

        public SignInPageViewModel(string pageTitle)
            : base(pageTitle)
        {
            _signInVM = new SignIn(ManagedViewModelBase.Manager);
        }
    }
}
