/*
 * Drives a wish list panel whose content depends on the login state held by the shared manager.
 * Activate subscribes to the manager's login and delete-complete events, and DeActivate removes
 * those handlers. A login or a finished delete reloads the list through LoadModel, while a logout
 * clears it. Loaded ProductList replies land in WishListItems, and ChangeDefaultMessage then
 * decides which message or button is visible.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Interfaces;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.ViewModels;
using System.Windows;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class WishListControlViewModel : ManagedViewModelBase, IAStoreModelLoadable
    {
        #region Consturctor(s)
        public WishListControlViewModel()
        {
            // These request arguments are reused by every LoadModel call; the see-all page gets
            // its own.
            _currentArgs = new AStoreWishListRequestArgs("20", "1");
            // Sets the visibility flags before any data arrives; when the user is logged in and no
            // list exists yet, the null WishListItems sends ChangeDefaultMessage into its catch,
            // which shows the logged-in message.
            ChangeDefaultMessage();
        }
        #endregion


        #region Fields
        private AStoreWishListRequestArgs _currentArgs = null;
        private ProductList _wishListItems = null;
        private RelayCommand removeCommand;
        private RelayCommand gotoWishListClickCommnd;

        private Visibility logoutDefaultMessageVisibility;
        private Visibility loginDefaultMessageVisibility;
        private Visibility goWishListButtonVisibility;

        /// <summary>
        /// ID of the product opened last from this panel, used to ignore a repeated click on that
        /// same product.
        /// </summary>
        private string _currentSelectedId;

        /// <summary>
        /// Set when a delete is requested and cleared by the next wish list load, so further remove
        /// clicks are ignored in between.
        /// </summary>
        private bool _isRemoveClicked = false;
        #endregion

        #region Commands
        public ICommand RemoveCommand
        {
            get
            {
                if (removeCommand == null)
                {
                    removeCommand = new RelayCommand(param => OnRemoveClicked(param));
                }
                return removeCommand;
            }
        }
        public ICommand GotoWishListClickCommnd
        {
            get
            {
                if (gotoWishListClickCommnd == null)
                {
                    gotoWishListClickCommnd = new RelayCommand(param => OnGotoWishListClicked());
                }

                return gotoWishListClickCommnd;
            }
        }
        #endregion

        #region Properties
        public ProductList WishListItems
        {
            get
            {
                return _wishListItems;
            }
            set
            {
                _wishListItems = value;
                this.OnPropertyChanged("WishListItems");
            }
        }

        public Visibility GoWishListButtonVisibility
        {
            get
            {
                return goWishListButtonVisibility;
            }
            private set
            {
                goWishListButtonVisibility = value;
                this.OnPropertyChanged("GoWishListButtonVisibility");
            }
        }
        public Visibility LogoutDefaultMessageVisibility
        {
            get
            {
                return logoutDefaultMessageVisibility;
            }
            private set
            {
                logoutDefaultMessageVisibility = value;
                this.OnPropertyChanged("LogoutDefaultMessageVisibility");
            }
        }
        public Visibility LoginDefaultMessageVisibility
        {
            get
            {
                return loginDefaultMessageVisibility;
            }
            private set
            {
                loginDefaultMessageVisibility = value;
                this.OnPropertyChanged("LoginDefaultMessageVisibility");
            }
        }
        #endregion

        #region Methods

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        private void AstoreManager_LoginStateChanged(object sender, LoginStateArgs e)
        {
            // On login the list is requested and the loading state is raised; any other state
            // drops the items and switches to the logged-out message.
            if (e.LoginState == AStoreUserLoginState.Login)
            {
                this.LoadModel();
                this.IsLoading = true;
            }
            else
            {
                this.IsLoading = false; 
                this.WishListItems = null;
                this.ChangeDefaultMessage();
            }
        }

        void Manager_WishItemDeleteCompleteChanged(object sender, ProcessCompleteEventArgs e)
        {
            // Reloads once the manager reports a finished delete, which is how a removed item
            // disappears from the panel.
            LoadModel();
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // There is no request ID check here, so every ProductList reply for wishListControl
            // replaces the list.
            if (e.ServiceType == AStoreServiceRequest.wishListControl && e.Model is ProductList)
            {
                var wishList = e.Model as ProductList;
                this.WishListItems = wishList;

                this.ChangeDefaultMessage();

                base.OnModelLoaded(sender, e);

                // The flag is cleared only after a load, so the next remove click goes through
                // once the refreshed list is shown.
                if (_isRemoveClicked)
                {
                    this._isRemoveClicked = false; 
                }
            }
        }

        protected override void GoToDetailView(object param)
        {
            Product product = param as Product;
            if (product != null)
            {
                // Clicking the product that was opened last does nothing.
                if (product.ProductID.Equals(this._currentSelectedId))
                    return;

                this._currentSelectedId = product.ProductID;
                AStoreProductDetailRequestArgs controllerArgs = new AStoreProductDetailRequestArgs
                    (product.ProductID, product.ProductName,
                    product.CategoryID, product.CategoryName);

                this.Navigate(PageName.DirectProductDetail, controllerArgs);
            }
        }

        public override void Activate()
        {
            ManagedViewModelBase.Manager.LoginStateChanged += AstoreManager_LoginStateChanged;
            ManagedViewModelBase.Manager.WishItemDeleteCompleteChanged += Manager_WishItemDeleteCompleteChanged;
            base.Activate();
        }

        public override void DeActivate()
        {
            // Must mirror Activate; otherwise the manager's events would keep calling into this
            // view model after deactivation.
            ManagedViewModelBase.Manager.LoginStateChanged -= AstoreManager_LoginStateChanged;
            ManagedViewModelBase.Manager.WishItemDeleteCompleteChanged -= Manager_WishItemDeleteCompleteChanged;
            base.DeActivate();
        }

        private void OnRemoveClicked(object sender)
        {
            string wishListItemID = string.Empty;

            Product product = sender as Product;

            // Duplicate clicks are dropped while an earlier delete is pending.
            if (_isRemoveClicked)
                return;

            if (product != null)
            {
                _isRemoveClicked = true;

                wishListItemID = product.WishListItemID;

                if (!string.IsNullOrEmpty(wishListItemID))
                {
                    // The delete request takes a list of IDs; here it carries exactly one.
                    var wishListItems = new List<string>();
                    wishListItems.Add(wishListItemID);

                    this.IsLoading = true; 
                    ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.DeleteWishList, null, new AStoreDeleteWishListRequestArgs(wishListItems));
                }
            }
        }
        private void OnGotoWishListClicked()
        {
            // Opens the see-all page with fresh arguments of its own instead of the panel's
            // _currentArgs.
            this.Navigate(PageName.WishListSeeAll, new AStoreWishListRequestArgs("10", "1"));
        }

        private void ChangeDefaultMessage()
        {
            // Logged in with TotalCount "0": only the logged-in message shows. Logged in with "3":
            // the message hides and the go-to-list button shows. Logged out: only the logged-out
            // message shows.
            if (ManagedViewModelBase.Manager.CurrentUserLoginState == AStoreUserLoginState.Login)
            {
                LogoutDefaultMessageVisibility = Visibility.Collapsed;
                GoWishListButtonVisibility = Visibility.Collapsed;

                try
                {
                    // TotalCount is compared as a string, and a null WishListItems throws into the
                    // catch block below.
                    if (WishListItems.TotalCount == "0")
                    {
                        LoginDefaultMessageVisibility = Visibility.Visible;
                    }
                    else
                    {
                        LoginDefaultMessageVisibility = Visibility.Collapsed;
                        GoWishListButtonVisibility = Visibility.Visible;
                    }
                }
                catch
                {
                    LoginDefaultMessageVisibility = Visibility.Visible;
                    // The button is already collapsed by the assignment above, so this branch only
                    // needs to show the message.
                    goWishListButtonVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                LogoutDefaultMessageVisibility = Visibility.Visible;
                LoginDefaultMessageVisibility = Visibility.Collapsed;
                GoWishListButtonVisibility = Visibility.Collapsed;
            }
        }

        public void LoadModel()
        {

            this.DoJob(AStoreManagerJob.LoadWishListPanel, _currentArgs);
        }
        #endregion
    }
}
