/*
 * Backs the store's side menu. The constructor builds four child view models for download status,
 * categories, wish list and phone selection, and registers the download status child with
 * DownloadManager. Commands open pages, open the sign-in or sign-up popups, or run the sign-out
 * job. LoginFlag follows the manager's LoginStateChanged event as the string "true" or "false".
 * Activate subscribes to the manager and activates each child. DeActivate undoes this and drops
 * the children, so Activate and LoadModel expect DeActivate not to have run before them.
 */
using System;
using System.Windows.Input;

using CalleVex.Common;
using CalleVex.UI.Common;

using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.Interfaces;
using CalleVex.Widget.AStore.Controllers;
using static CalleVex.Widget.AStore.Models.CommonResource;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Controllers.Commons;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class SideMenuViewModel : ManagedViewModelBase, IAStoreModelLoadable
    {
        /// <summary>
        /// Login state is kept as a string for binding and starts as "false". It changes only
        /// through the LoginFlag setter.
        /// </summary>
        private string loginFlag = "false";

        #region Constructor
        public SideMenuViewModel()
        {
            DownloadStatusVM = new DownloadStatusViewModel();
            CategoryVM = new CategoryViewModel();
            WishListControlVM = new WishListControlViewModel();
            SelectPhoneVM = new SelectPhoneViewModel();
            // This shares the child instance with DownloadManager, so download progress reported
            // there reaches this menu's bindings.
            DownloadManager.DownloadStatusViewModel = DownloadStatusVM;            
        } 
        #endregion

        #region AStore Event Handler
        void astoreManager_StoreInitialzed(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Login sets "true" and Logout sets "false". Any other state leaves the flag as it was.
        /// </summary>
        private void astoreManager_LoginStateChanged(object sender, LoginStateArgs e)
        {
            switch (e.LoginState)
            {
                case AStoreUserLoginState.Login:
                    LoginFlag = "true";
                    break;
                case AStoreUserLoginState.Logout:
                    LoginFlag = "false";
                    break;

            }
        } 
        #endregion

        #region Binding Objects
        public DownloadStatusViewModel DownloadStatusVM { get; set; }

        public SelectPhoneViewModel SelectPhoneVM { get; set; }

        public CategoryViewModel CategoryVM { get; set; }

        public WishListControlViewModel WishListControlVM { get; set; }        
        
        #endregion

        #region Buttons Event

        /// <summary>
        /// Each command is created on the first read of its property and then cached, so every
        /// binding reuses the same instance.
        /// </summary>
        private RelayCommand _signInCommand;
        private RelayCommand _signOutCommand;
        private RelayCommand _signUpCommand;
        private RelayCommand _moveViewProfileCommand;
        private RelayCommand _moveViewPurchaseHistoryListCommand;
        private RelayCommand _moveViewWishListCommand;
        private RelayCommand _moveViewMyCouponListCommand;
        private RelayCommand _moveViewQnaListCommand;

        public ICommand SignInCommand
        {
            get { return _signInCommand ?? (_signInCommand = new RelayCommand(param => this.OnSignIn())); }
        }

        public ICommand SignOutCommand
        {
            get { return _signOutCommand ?? (_signOutCommand = new RelayCommand(param => this.OnSignOut())); }
        }

        public ICommand SignUpCommand
        {
            get { return _signUpCommand ?? (_signUpCommand = new RelayCommand(param => this.OnSignUp())); }
        }

        public ICommand OpenProfileCommand
        {
            get { return _moveViewProfileCommand ?? (_moveViewProfileCommand = new RelayCommand(param => this.OnMovePersonalProfileView())); }
        }

        public ICommand OpenPurchaseHistoryListCommand
        {
            get { return _moveViewPurchaseHistoryListCommand ?? (_moveViewPurchaseHistoryListCommand = new RelayCommand(param => this.OnMovePurchaseHistoryListView())); }
        }

        public ICommand OpenWishListCommand
        {
            get { return _moveViewWishListCommand ?? (_moveViewWishListCommand = new RelayCommand(param => this.OnMoveWishListView())); }
        }

        public ICommand OpenMyCouponListCommand
        {
            get { return _moveViewMyCouponListCommand ?? (_moveViewMyCouponListCommand = new RelayCommand(param => this.OnMoveMyCouponListView())); }
        }

        public ICommand OpenQnaListCommand
        {
            get { return _moveViewQnaListCommand ?? (_moveViewQnaListCommand = new RelayCommand(param => this.OnMoveQnaListView())); }
        }

        #endregion

        #region Command Handler
        private void OnMovePersonalProfileView()
        {
            // Command to open My Profile
            // View 이동 구현
            Navigate(PageName.MyProfile);
        }

        private void OnMovePurchaseHistoryListView()
        {
            // Command to purchase history
            // View 이동 구현
            Navigate(PageName.PurchaseHistoryList);
        } 

        private void OnMoveWishListView()
        {
            // Command to wish list
            // View 이동 구현
            AStoreWishListRequestArgs _args = new AStoreWishListRequestArgs("10", "1");
            Navigate(PageName.WishListSeeAll, _args);
        }

        private void OnMoveMyCouponListView()
        {
            Navigate(PageName.MyVoucherList);
        }

        private void OnMoveQnaListView()
        {
            Navigate(PageName.MyQnaList);
        }

        private void OnSignIn()
        {
            // Command to SignIn Popup
            Popup(PopupName.SignIn);
        }

        private void OnSignOut()
        {
            // Command to Sign Out
            DoJob(AStoreManagerJob.SignOut);
        }

        private void OnSignUp()
        {
            // Command to SignUp Popup
            Popup(PopupName.SignUp);
        } 
        #endregion


        #region ViewModelBase Override Methods
        public override void Activate()
        {
            // Each call adds a new subscription, so Activate and DeActivate must be paired to
            // avoid handling events twice.
            Manager.LoginStateChanged += new EventHandler<LoginStateArgs>(astoreManager_LoginStateChanged);
            Manager.StoreInitialzed += new EventHandler<EventArgs>(astoreManager_StoreInitialzed);

            SelectPhoneVM.Activate();
            CategoryVM.Activate();
            DownloadStatusVM.Activate();
            WishListControlVM.Activate();
            
            // The children are activated before the base class.
            base.Activate();
        }

        public override void DeActivate()
        {
            // Removing a freshly built delegate still works, because delegate equality compares
            // target and method.
            Manager.StoreInitialzed -= new EventHandler<EventArgs>(astoreManager_StoreInitialzed);
            Manager.LoginStateChanged -= new EventHandler<LoginStateArgs>(astoreManager_LoginStateChanged);

            SelectPhoneVM.DeActivate();            
            CategoryVM.DeActivate();
            DownloadStatusVM.DeActivate();
            WishListControlVM.DeActivate();

            // Once these are null, calling LoadModel or Activate again on this instance would
            // throw NullReferenceException.
            SelectPhoneVM = null;
            CategoryVM = null;
            DownloadStatusVM = null;
            WishListControlVM = null;

            base.DeActivate();
        }

        /// <summary>
        /// Cleanup managed resources
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }

        public void LoadModel()
        {
            // Only the category child loads a model here. The other children load through their
            // own Activate or elsewhere.
            CategoryVM.LoadModel();
        } 
        #endregion

        public String LoginFlag 
        {
            get { return loginFlag; }
            set
            {
                loginFlag = value;
                // PropertyChanged is raised on every set, even when the value is unchanged.
                OnPropertyChanged("LoginFlag");
            }
        }
    }
}
