/*
 * Creates the seller member sign-up dialog once from the other-channel arguments and the shared
 * Manager, and exposes it read-only for the page.
 */
using System.Windows.Controls;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.ViewModels
{
    internal sealed class SignUpAdditionalPageViewModel : PageViewModelBase
    {
        private UserControl _signUpAdditionalVM;

        public UserControl SignUpAdditionalVM
        {
            get { return _signUpAdditionalVM; }
        }

        /// <summary>
        /// In this constructor args comes before pageTitle, so callers must pass them in that
        /// order.
        /// </summary>
        public SignUpAdditionalPageViewModel(AStoreOtherChannelArgs args, string pageTitle)
            : base(pageTitle)
        {
            _signUpAdditionalVM = new SellerMemberSignUp(ManagedViewModelBase.Manager, args);
        }
    }
}
