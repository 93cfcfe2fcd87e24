namespace Kies.Plugin.AStore.ViewModels
{
    using Controllers;
    using Kies.MVVM;
    using System.Windows.Input;
    using Views.Dialogs;

    /// <summary>
    /// Popup hosting the SignIn control. On close it cleans up after the job that sign-in was meant
    /// to continue.
    /// </summary>
    public sealed class SignInViewModel : LayerPopupViewModelBase
    {
        #region Field

        #endregion Field

        #region Command

        #endregion  Command

        #region Property
        System.Windows.Controls.UserControl _signInVM = null;
        public System.Windows.Controls.UserControl SignInVM
        {
            get
            {
                return _signInVM;
            }
        }

        #region IDLostFocusCommand
        ICommand _idLostFocusCommand = null;
        public ICommand IDLostFocusCommand
        {
            get
            {
                if (_idLostFocusCommand == null)
                    _idLostFocusCommand = new RelayCommand(param => OnIDLostFocus());
                return _idLostFocusCommand;
            }
        }

        private void OnIDLostFocus()
        {
        }
        #endregion


        #region IDKeyDownCommand
        ICommand _idKeyDownCommand = null;
        public ICommand IDKeyDownCommand
        {
            get
            {
                if (_idKeyDownCommand == null)
                    _idKeyDownCommand = new RelayCommand(param => OnIDKeyDown());
                return _idKeyDownCommand;
            }
        }

        private void OnIDKeyDown()
        {
        }
        #endregion

        #region PasswordKeyDownCommand
        ICommand _passwordKeyDownCommand = null;
        public ICommand PasswordKeyDownCommand
        {
            get
            {
                if (_passwordKeyDownCommand == null)
                    _passwordKeyDownCommand = new RelayCommand(param => OnPasswordKeyDown());
                return _passwordKeyDownCommand;
            }
        }

        private void OnPasswordKeyDown()
        {
        }
        #endregion

        #endregion Property

        #region Constructor
        public SignInViewModel(AStoreManagedArgs args)
        {
            _signInVM = new SignIn(Manager, args);
        }
        #endregion Constructor

        #region Private Method

        #endregion Private Method

        #region Public Method

        #endregion Public Method

        #region HeadUnit event Handler


        #endregion HeadUnit event Handler

        #region Button Handler

        protected override void Close(object param)
        {
            // Any non-string or empty param skips the cleanup and only closes, so the cleanup runs
            // only when a non-empty string is passed.
            string argument = param as string ?? string.Empty;
            //Close Popup
            if (!string.IsNullOrEmpty(argument))
            {
                SignIn vmModel = _signInVM as SignIn;
                if (vmModel != null)
                {
                    switch (vmModel.GetNextJobType())
                    {
                        case AStoreSignInNextJobType.Purchase:
                            string productId = vmModel.GetPurchaseItemProductId();
                            // A purchase that started sign-in had a download status item added.
                            // Closing without finishing removes it so it does not stay shown.
                            Manager.RemoveDownloadStatusItemFromSignIn(productId);
                            break;

                        case AStoreSignInNextJobType.AddWishList:
                            // A built response with result code "2A" is passed to the wish-list
                            // callback, so its caller handles the closed popup through its normal
                            // response path.
                            System.Xml.Linq.XDocument xDocFake =
                                Controllers.Utils.AStoreUtil.CreateDefaultResponse("2A", string.Empty);
                            vmModel.GetAddWishListCallback().Invoke(0, xDocFake);
                            break;


                    }
                }
            }
            base.Close(param);
        }
        #endregion Button Handler
    }
}
