/*
 * Builds the change-password dialog once in the constructor and exposes it as a UserControl for
 * the page to show.
 */
using System.Windows.Controls;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.ViewModels
{
    internal sealed partial class ChangeTemporaryPasswordPageViewModel : PageViewModelBase
    {
        private UserControl _changeTemporaryPasswordVM;

        public UserControl ChangeTemporaryPasswordVM
        {
            get { return _changeTemporaryPasswordVM; }
        }

        public ChangeTemporaryPasswordPageViewModel(string pageTitle, AStoreManagedArgs args)
            : base(pageTitle)
        {
            // A null args, or one of another type, makes changePasswordArgs null, and that null is
            // passed to ChangePassword as is.
            AStoreChangePasswordArgs changePasswordArgs = args as AStoreChangePasswordArgs;
            _changeTemporaryPasswordVM = new ChangePassword(ManagedViewModelBase.Manager, changePasswordArgs);
        }
    }
}
