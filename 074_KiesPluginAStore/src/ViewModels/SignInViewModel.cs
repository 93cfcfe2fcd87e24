/*
 * Layer-popup view model that hosts a SignIn control, built from the Manager and the caller's args
 * and exposed through SignInVM for display. When Close gets a non-empty string, it asks the
 * control which job was waiting on sign-in and cleans it up before the base close runs. A pending
 * purchase has its download status item removed. A pending wish-list add has its callback invoked
 * with a default response carrying code "2A". The three key and focus commands are wired to empty
 * handlers.
 */
using System.Windows.Controls;
using System.Windows.Input;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.ViewModels
{
    public sealed class SignInViewModel : LayerPopupViewModelBase
    {
        #region Fields

        private UserControl _signInVM;
        private ICommand _idLostFocusCommand;
        private ICommand _idKeyDownCommand;
        private ICommand _passwordKeyDownCommand;

        #endregion

        #region Properties

        public UserControl SignInVM
        {
            get { return _signInVM; }
        }

        public ICommand IDLostFocusCommand
        {
            get
            {
                // Created once and cached; the handler it calls does nothing.
                return _idLostFocusCommand ?? (_idLostFocusCommand = new RelayCommand(((param) =>
                    {
                        OnIDLostFocus();
                    })));
            }
        }
        private void OnIDLostFocus()
        {

        }

        public ICommand IDKeyDownCommand
        {
            get
            {
                return _idKeyDownCommand ?? (_idKeyDownCommand = new RelayCommand(((param) =>
                    {
                        OnIDKeyDown();
                    })));
            }
        }
        private void OnIDKeyDown()
        {

        }

        public ICommand PasswordKeyDownCommand
        {
            get
            {
                return _passwordKeyDownCommand ?? (_passwordKeyDownCommand = new RelayCommand(((param) =>
                    {
                        OnPasswordKeyDown();
                    })));
            }
        }
        private void OnPasswordKeyDown()
        {

        }

        #endregion

        #region ~Ctor

        public SignInViewModel(AStoreManagedArgs args)
        {
            // The control is built once here, and SignInVM returns this same instance for the life
            // of the view model.
            this._signInVM = new SignIn(this.Manager, args);
        }

        #endregion

        protected override void Close(object param)
        {
            // A null or non-string parameter becomes empty, so the cleanup is skipped and only
            // base.Close runs.
            var id = param as string ?? string.Empty;
            if (!string.IsNullOrEmpty(id))
            {
                var signIn = this._signInVM as SignIn;
                if (signIn != null)
                {
                    // Next-job types other than these two get no cleanup.
                    switch (signIn.GetNextJobType())
                    {
                        case AStoreSignInNextJobType.Purchase:
                            var productId = signIn.GetPurchaseItemProductId();
                            this.Manager.RemoveDownloadStatusItemFromSignIn(productId);
                            break;
                        case AStoreSignInNextJobType.AddWishList:
                            var renewAddWishListDoc = AStoreXmlUtil.CreateDefaultResponse("2A", string.Empty);
                            // The callback is invoked with request id 0 and the synthetic
                            // response, so the wish-list caller gets a reply even though sign-in
                            // was closed.
                            signIn.GetAddWishListCallback().Invoke(0, renewAddWishListDoc);
                            break;
                    }
                }
            }

            // Runs on every path, whether or not any cleanup happened.
            base.Close(param);
        }
    }
}
