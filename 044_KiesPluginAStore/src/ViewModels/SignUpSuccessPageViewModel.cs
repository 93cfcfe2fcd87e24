/*
 * Exposes the sign-up success dialog control of this page view model read-only for binding.
 */
using System.Windows.Controls;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.ViewModels
{
    internal sealed partial class SignUpSuccessPageViewModel
    {
        private UserControl _signUpSuccessVM;

        public UserControl SignUpSuccessVM
        {
            get { return _signUpSuccessVM; }
        }
    }
}
