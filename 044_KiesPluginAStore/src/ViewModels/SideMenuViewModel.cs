/*
 * Drives the side menu: sign-in, sign-up, sign-out and profile commands, a login flag, and two
 * child view models for categories and banners. It forwards activation and loading to both
 * children. Sign-in, sign-up and profile are enabled only while the store is initialized, and
 * sign-up and profile only while not already on their target pages. Sign-out sends a logout
 * request and runs the SignOut job; when the reply returns, the menu navigates away from account
 * pages. Activate subscribes to the manager's login events, and DeActivate unsubscribes and drops
 * both children.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Views;
using System;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
	public class SideMenuViewModel : ManagedViewModelBase, IAStoreModelLoadable
	{
		private RelayCommand _signInCommand;

		private RelayCommand _signOutCommand;

		private RelayCommand _signUpCommand;

		private RelayCommand _moveViewProfileCommand;

		/// <summary>
		/// True when no logout is pending. OnSignOut clears it and CallbackLogOut sets it again, so
		/// a second sign-out or a sign-up is ignored until the reply comes back.
		/// </summary>
		private bool _isSignOutComplete = true;

		/// <summary>
		/// Kept as the strings "true" and "false" rather than a bool.
		/// </summary>
		private string loginFlag = "false";

		public CategoryViewModel CategoryVM { get; set; }

		public BannerControlViewModel BannerControlVM { get; set; }

		public ICommand SignInCommand
		{
			get
			{
				// The command is built only once Manager exists; before that the getter returns
				// null and a later read tries again. The same holds for sign-up and profile.
				if (_signInCommand == null && ManagedViewModelBase.Manager != null)
				{
					_signInCommand = new RelayCommand((object param) => OnSignIn(), (object param) => ManagedViewModelBase.Manager.CurrentStoreState == StoreState.StoreInitialized);
				}
				return _signInCommand;
			}
		}

		public ICommand SignOutCommand
		{
			get
			{
				if (_signOutCommand == null)
				{
					_signOutCommand = new RelayCommand((object param) => OnSignOut());
				}
				return _signOutCommand;
			}
		}

		public ICommand SignUpCommand
		{
			get
			{
				if (_signUpCommand == null && ManagedViewModelBase.Manager != null)
				{
					_signUpCommand = new RelayCommand((object param) => OnSignUp(), (object param) => ManagedViewModelBase.Manager.CurrentPageName != PageName.SignUp && ManagedViewModelBase.Manager.CurrentStoreState == StoreState.StoreInitialized);
				}
				return _signUpCommand;
			}
		}

		public ICommand OpenProfileCommand
		{
			get
			{
				if (_moveViewProfileCommand == null && ManagedViewModelBase.Manager != null)
				{
					// Disabled on MyProfile and on each of the other account pages listed, besides
					// needing an initialized store.
					_moveViewProfileCommand = new RelayCommand((object param) => OnMovePersonalProfileView(), (object param) => ManagedViewModelBase.Manager.CurrentStoreState == StoreState.StoreInitialized && ManagedViewModelBase.Manager.CurrentPageName != PageName.MyProfile && ManagedViewModelBase.Manager.CurrentPageName != PageName.ProfileModify && ManagedViewModelBase.Manager.CurrentPageName != PageName.PurchaseHistoryList && ManagedViewModelBase.Manager.CurrentPageName != PageName.PurchaseHistoryDetail && ManagedViewModelBase.Manager.CurrentPageName != PageName.WishListSeeAll && ManagedViewModelBase.Manager.CurrentPageName != PageName.MyVoucherList && ManagedViewModelBase.Manager.CurrentPageName != PageName.MyQnaList && ManagedViewModelBase.Manager.CurrentPageName != PageName.MyQnaDetail);
				}
				return _moveViewProfileCommand;
			}
		}

		public string LoginFlag
		{
			get
			{
				return loginFlag;
			}
			set
			{
				loginFlag = value;
				OnPropertyChanged("LoginFlag");
			}
		}

		public SideMenuViewModel()
		{
			CategoryVM = new CategoryViewModel();
			BannerControlVM = new BannerControlViewModel();
		}

		private void astoreManager_StoreInitialzed(object sender, EventArgs e)
		{
		}

		private void astoreManager_LoginStateChanged(object sender, LoginStateArgs e)
		{
			// Any other login state leaves LoginFlag unchanged.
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

		private void OnMovePersonalProfileView()
		{
			Navigate(PageName.MyProfile);
		}

		private void OnSignIn()
		{
			OpenLayerPopup(LayerPopupName.SignIn);
		}

		private void OnSignOut()
		{
			if (_isSignOutComplete)
			{
				_isSignOutComplete = false;
				// The logout request goes out before the SignOut job runs; CallbackLogOut does not
				// read the reply's content.
				ManagedViewModelBase.Manager.WebDataEngine.Request(AStoreServiceRequest.logOut, CallbackLogOut, string.Empty);
				DoJob(AStoreManagerJob.SignOut);
			}
		}

		private void OnSignUp()
		{
			if (_isSignOutComplete)
			{
				Navigate(PageName.SignUp);
			}
		}

		private void CallbackLogOut(int requestID, System.Xml.Linq.XDocument xDoc)
		{
			PageViewModelBase currentPageVM = ManagedViewModelBase.Manager.GetCurrentPageVM();
			if (currentPageVM != null)
			{
				ChangeTab(AStoreTabTypes.ApplicationStore);
				Type type = currentPageVM.GetType();
				// On one of these account view models the manager goes home; any other current
				// page gets NavigateReset instead.
				if (type.Equals(typeof(PersonalProfileViewModel)) || type.Equals(typeof(ProfileModifyViewModel)) || type.Equals(typeof(PurchaseHistoryListViewModel)) || type.Equals(typeof(PurchaseHistoryViewModel)) || type.Equals(typeof(ReportAnIssueViewModel)) || type.Equals(typeof(WishListViewModel)) || type.Equals(typeof(QnaListViewModel)) || type.Equals(typeof(QnaDetailViewModel)) || type.Equals(typeof(MyCouponListViewModel)))
				{
					ManagedViewModelBase.Manager.NavigateHome();
				}
				else
				{
					ManagedViewModelBase.Manager.NavigateReset();
				}
			}
			// Reset even when there is no current page, so sign-out and sign-up work again.
			_isSignOutComplete = true;
		}

		public override void Activate()
		{
			ManagedViewModelBase.Manager.LoginStateChanged += astoreManager_LoginStateChanged;
			ManagedViewModelBase.Manager.StoreInitialzed += astoreManager_StoreInitialzed;
			CategoryVM.Activate();
			BannerControlVM.Activate();
			base.Activate();
		}

		public override void DeActivate()
		{
			ManagedViewModelBase.Manager.StoreInitialzed -= astoreManager_StoreInitialzed;
			ManagedViewModelBase.Manager.LoginStateChanged -= astoreManager_LoginStateChanged;
			CategoryVM.DeActivate();
			BannerControlVM.DeActivate();
			// The children are not recreated here, so Activate and LoadModel rely on them still
			// being set and need a fresh instance after this.
			CategoryVM = null;
			BannerControlVM = null;
			base.DeActivate();
		}

		protected override void OnDispose()
		{
			base.OnDispose();
		}

		/// <summary>
		/// Loads both child view models; it relies on both still being set, that is, on being
		/// called before DeActivate.
		/// </summary>
		public void LoadModel()
		{
			CategoryVM.LoadModel();
			BannerControlVM.LoadModel();
		}
	}
}
