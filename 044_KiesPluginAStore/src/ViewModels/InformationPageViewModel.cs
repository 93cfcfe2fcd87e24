/*
 * Defines view models for several account pages. The two sign-up page models each build their
 * dialog view in the constructor and expose it as a UserControl for the page to host. The success
 * page model takes the registered email from AStoreSignUpPopupArgs, shows it, and caches it in the
 * shared manager with an empty password. Its sign-in command then sends the user home and opens
 * the sign-in popup.
 */
using System;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.MVVM;
using Kies.Plugin.AStore.Views.Dialogs;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    internal sealed partial class ChangeTemporaryPasswordPageViewModel
    {
    }

    internal sealed partial class FindAccountPageViewModel
    {
    }

    internal sealed class SignUpAdditionalPageViewModel : PageViewModelBase
    {
        private UserControl _signUpAdditionalVM;
        public UserControl SignUpAdditionalVM
        {
            get { return _signUpAdditionalVM; }
        }

        public SignUpAdditionalPageViewModel(AStoreOtherChannelArgs args, String pageTitle)
            : base(pageTitle)
        {
            // The view is built once, with the shared manager and the arguments passed in. The
            // property only returns this instance.
            _signUpAdditionalVM = new Views.Dialogs.SellerMemberSignUp(ManagedViewModelBase.Manager, args);
        }
    }

    internal sealed partial class SignUpPageViewModel : PageViewModelBase
    {
        private UserControl _signUpVM;
        public UserControl SignUpVM
        {
            get { return _signUpVM; }
        }

        public SignUpPageViewModel(String pageTitle)
            : base(pageTitle)
        {
            _signUpVM = new Views.Dialogs.SignUp(ManagedViewModelBase.Manager);
        }

        /// <summary>
        /// The finalizer only drops the reference to the hosted view. It does nothing else.
        /// </summary>
        ~SignUpPageViewModel()
        {
            _signUpVM = null;
        }
    }

    internal sealed partial class SignUpSuccessPageViewModel : PageViewModelBase
    {
        // COMMANDS
        private RelayCommand _signInCommand;
        public ICommand SignInCommand
        {
            get
            {
                if (this._signInCommand == null)
                {
                    this._signInCommand = new RelayCommand(param => OnSignInProcess(param));
                }

                return this._signInCommand;
            }
        }

        // PROPERTIES
        private String _userEmail = String.Empty;
        public String UserEmail
        {
            get { return this._userEmail; }
            set
            {
                this._userEmail = value;
                OnPropertyChanged("UserEmail");
            }
        }

        // PUBLIC
        public SignUpSuccessPageViewModel(String pageTitle, AStoreManagedArgs args)
            : base(pageTitle)
        {
            this._currentArgument = args;

            // Any argument that is not an AStoreSignUpPopupArgs leaves UserEmail empty.
            AStoreSignUpPopupArgs sargs = args as AStoreSignUpPopupArgs;

            if (sargs != null)
            {
                UserEmail = sargs.Email;
            }

            // The email shown is also cached for the sign-in flow. When no email was supplied, the
            // cached value is an empty string. The cached password is always cleared.
            ManagedViewModelBase.Manager.CachedUserEmail = UserEmail;
            ManagedViewModelBase.Manager.CachedUserPassword = String.Empty;
        }

        // PRIVATE
        private void OnSignInProcess(Object param)
        {
            // Nothing happens when there is no manager. Otherwise the page returns home first, so
            // the sign-in popup opens over the home page.
            if (ManagedViewModelBase.Manager != null)
            {
                ManagedViewModelBase.Manager.NavigateHome();
                ManagedViewModelBase.Manager.OpenLayerPopup(LayerPopupName.SignIn);
            }
        }
    }
}
