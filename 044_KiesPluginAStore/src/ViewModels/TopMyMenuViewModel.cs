/*
 * Holds the state and commands behind the store's top "my" menu: sign-in, sign-out, sign-up,
 * profile, apps-for-me, wish list and purchase history, plus bindable login, smart-visibility,
 * menu-enabled and Korea-store values. Activate subscribes handlers to Manager events and
 * DeActivate removes them. Those handlers keep the properties in step with login, tab, store,
 * phone and apps-for-me changes. Most commands are created lazily on first read, and only once
 * Manager is set. Sign-out is a two-step round trip: OnSignOut clears _isSignOutComplete and sends
 * a logout request, and CallbackLogOut navigates away and sets the flag back.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class TopMyMenuViewModel : ManagedViewModelBase, IAStoreModelLoadable
    {
        private Boolean _selectedMyDownloadView;
        private Boolean _isSmartVisible;
        private Boolean _isEnabledTopMenu;
        private bool _isKoreaStoreFlag;

        private RelayCommand _signInCommand;
        private RelayCommand _signOutCommand;
        private RelayCommand _signUpCommand;
        private RelayCommand _moveViewProfileCommand;
        private RelayCommand _appsForMeCommand;
        private RelayCommand _gotoPurchaseHistoryCommand;
        private RelayCommand _gotoWishListCommand;
        
        /// <summary>
        /// Starts true and is cleared by OnSignOut. Only the last line of CallbackLogOut sets it
        /// back, so while a logout request is outstanding, further sign-out and sign-up actions are
        /// ignored.
        /// </summary>
        private Boolean _isSignOutComplete = true;

        public ICommand SignInCommand
        {
            get
            {
                // Built only when Manager is set; before that the getter returns null and a later
                // read tries again. The can-execute predicate reads Manager.CurrentPageName each
                // time, so sign-in is disabled on the sign-up, temporary-password-change and
                // additional sign-up pages.
                if (_signInCommand == null && Manager != null)
                {
                    _signInCommand = new RelayCommand(param => OnSignIn(), param => ((Manager.CurrentPageName != PageName.SignUp) && (Manager.CurrentPageName != PageName.ChangeTemporaryPassword) && (Manager.CurrentPageName != PageName.SignUpAdditional)));
                }
                return _signInCommand;
            }
        }

        public ICommand SignOutCommand
        {
            get
            {
                // Unlike the other commands, this one is created even without Manager and has no
                // can-execute predicate. OnSignOut checks Manager and the pending-logout flag
                // itself.
                if (_signOutCommand == null)
                {
                    _signOutCommand = new RelayCommand(param => OnSignOut());
                }
                return _signOutCommand;
            }
        }

        public ICommand SignUpCommand
        {
            get
            {
                if (_signUpCommand == null && Manager != null)
                {
                    _signUpCommand = new RelayCommand(param => OnSignUp(), param => ((Manager.CurrentPageName != PageName.SignUp) && (Manager.CurrentPageName != PageName.ChangeTemporaryPassword) && (Manager.CurrentPageName != PageName.SignUpAdditional)));
                }
                return _signUpCommand;
            }
        }

        public ICommand OpenProfileCommand
        {
            get
            {
                if (_moveViewProfileCommand == null && Manager != null)
                {
                    // Disabled while the profile page or the profile-edit page is already shown.
                    _moveViewProfileCommand = new RelayCommand(param => OnMovePersonalProfileView(), param => ((Manager.CurrentPageName != PageName.MyProfile) && (Manager.CurrentPageName != PageName.ProfileModify)));
                }
                return _moveViewProfileCommand;
            }
        }

        public ICommand AppsForMeCommand
        {
            get
            {
                if (_appsForMeCommand == null && Manager != null)
                {
                    _appsForMeCommand = new RelayCommand(param => OnAppsForMeProcess(), param => ((Manager.CurrentPageName != PageName.SignUp) && (Manager.CurrentPageName != PageName.ChangeTemporaryPassword) && (Manager.CurrentPageName != PageName.SignUpAdditional)));
                }
                return _appsForMeCommand;
            }
        }

        public ICommand GotoWishListCommand
        {
            get 
            {
                if (_gotoWishListCommand == null && Manager != null)
                {
                    // Adds the wish-list page itself to the sign-up pages that disable the
                    // command. OnGotoWishList repeats that page check.
                    _gotoWishListCommand = new RelayCommand(param => OnGotoWishList(), param => ((Manager.CurrentPageName != PageName.SignUp) && (Manager.CurrentPageName != PageName.ChangeTemporaryPassword) && (Manager.CurrentPageName != PageName.WishListSeeAll) && (Manager.CurrentPageName != PageName.SignUpAdditional)));
                }
                return _gotoWishListCommand; 
            }
        }

        public ICommand GotoPurchaseHistoryCommand
        {
            get 
            {
                if (_gotoPurchaseHistoryCommand == null && Manager != null)
                {
                    // Adds the purchase history list page to the sign-up pages that disable the
                    // command.
                    _gotoPurchaseHistoryCommand = new RelayCommand(param => OnGotoPurchaseHistory(), param => ((Manager.CurrentPageName != PageName.SignUp) && (Manager.CurrentPageName != PageName.ChangeTemporaryPassword) && (Manager.CurrentPageName != PageName.SignUpAdditional) && (Manager.CurrentPageName != PageName.PurchaseHistoryList)));
                }
                return _gotoPurchaseHistoryCommand;
            }
        }

        /// <summary>
        /// A string holding "true" or "false", not a Boolean. It starts "false" and
        /// Manager_LoginStateChanged switches it.
        /// </summary>
        private string _loginFlag = "false";
        public string LoginFlag
        {
            get 
            { 
                return _loginFlag; 
            }
            set 
            { 
                _loginFlag = value;
                OnPropertyChanged("LoginFlag");
            }
        }

        private string _loginEmailId = string.Empty;
        public string LoginEmailId
        {
            get 
            { 
                return _loginEmailId; 
            }
            set 
            { 
                _loginEmailId = value;
                OnPropertyChanged("LoginEmailId");
            }
        }

        public Boolean IsSmartVisible
        {
            get
            {
                return _isSmartVisible;
            }
            set
            {
                _isSmartVisible = value;
                OnPropertyChanged("IsSmartVisible");
            }
        }

        public Boolean SelectedMyDownloadView
        {
            get
            {
                return _selectedMyDownloadView;
            }
            set
            {
                _selectedMyDownloadView = value;
                OnPropertyChanged("SelectedMyDownloadView");
            }
        }

        public Boolean IsEnabledTopMenu
        {
            get
            {
                return _isEnabledTopMenu;
            }
            set
            {
                _isEnabledTopMenu = value;
                OnPropertyChanged("IsEnabledTopMenu");
            }
        }

        public bool IsKoreaStoreFlag
        {
            get
            {
                return _isKoreaStoreFlag;
            }
            set
            {
                _isKoreaStoreFlag = value;
                OnPropertyChanged("IsKoreaStoreFlag");
            }
        }

        /// <summary>
        /// Needs Manager to be set. The menu stays disabled until Manager_StoreInitialzed sees an
        /// initialized store. The Korea flag is set only when the GALSAREN is exactly "450".
        /// </summary>
        public void LoadModel()
        {
            // Resetting both values first means a store other than "450" ends with the Korea flag
            // false, even after an earlier load set it true.
            IsEnabledTopMenu = false;
            IsKoreaStoreFlag = false;

            if (Manager.CurrentGALSAREN == "450")
            {
                IsKoreaStoreFlag = true;
            }
        }

        public TopMyMenuViewModel()
        {
            IsSmartVisible = false;
            IsEnabledTopMenu = false;
            IsKoreaStoreFlag = false;
        }

        public override void Activate()
        {
            // Handlers are attached only when Manager is set and _canActivate allows it.
            // base.Activate runs in every case.
            if (Manager != null && _canActivate)
            {
                Manager.LoginStateChanged += Manager_LoginStateChanged;
                Manager.TabChanging += Manager_TabChanging;
                Manager.AppsForMeHandler += Manager_AppsForMeHandler;
                Manager.StoreCommonReceived += Manager_StoreCommonReceived;
                Manager.StoreInitialzed += Manager_StoreInitialzed;
                // Removal in DeActivate uses a fresh delegate of the same handler, which matches
                // because delegate equality compares target and method.
                Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            }
            base.Activate();
        }

        public override void DeActivate()
        {
            // Removes the same handlers whether or not _canActivate let Activate attach them.
            if (Manager != null)
            {
                Manager.LoginStateChanged -= Manager_LoginStateChanged;
                Manager.TabChanging -= Manager_TabChanging;
                Manager.AppsForMeHandler -= Manager_AppsForMeHandler;
                Manager.StoreCommonReceived -= Manager_StoreCommonReceived;
                Manager.StoreInitialzed -= Manager_StoreInitialzed;
                Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            }
            base.DeActivate();
        }

        /// <summary>
        /// Runs when the logout request answers. If Manager and a current page exist, it recomputes
        /// IsSmartVisible from the device and then moves off the current page.
        /// </summary>
        private void CallbackLogOut(int requestID, XDocument xDoc, object obj)
        {
            if (Manager != null)
            {
                PageViewModelBase curPageVM = Manager.GetCurrentPageVM();

                if (curPageVM != null)
                {
                    if (AStoreUtil.IsSmartAvailable())
                    {
                        IsSmartVisible = true;
                    }
                    if (IsSupportSmart())
                    {
                        IsSmartVisible = true;
                    }
                    else
                    {
                        IsSmartVisible = false;
                    }

                    Type curPageType = curPageVM.GetType();
                    // These page view model types go home. A product detail page is handled below,
                    // and every other page is reset in place.
                    if (curPageType.Equals(typeof(PersonalProfileViewModel))
                        || curPageType.Equals(typeof(ProfileModifyViewModel))
                        || curPageType.Equals(typeof(PurchaseHistoryListViewModel))
                        || curPageType.Equals(typeof(WishListViewModel))
                        || curPageType.Equals(typeof(QnaListViewModel))
                        || curPageType.Equals(typeof(MyCouponListViewModel))
                        || curPageType.Equals(typeof(AppsForMeListViewModel)))
                    {
                        Manager.NavigateHome();
                    }
                    else if (curPageType.Equals(typeof(DetailInfoFrameViewModel)))
                    {
                        DetailInfoFrameViewModel temp = curPageVM as DetailInfoFrameViewModel;
                        // On the "450" store, a detail page goes home when CheckAdultCertification
                        // returns true for the product's RestrictedAge. Otherwise the detail page
                        // is reset like any other page.
                        if ("450" == Manager.CurrentGALSAREN && AStoreUtil.CheckAdultCertification(temp.Product.RestrictedAge))
                        {
                            Manager.NavigateHome();
                        }
                        else
                        {
                            Manager.NavigateReset();
                        }
                    }
                    else
                    {
                        Manager.NavigateReset();
                    }
                }
            }

            // Runs even without Manager or a current page, so command can-execute states are
            // re-queried and a new sign-out is allowed again.
            CommandManager.InvalidateRequerySuggested();
            _isSignOutComplete = true;
        }

        private void Manager_LoginStateChanged(object sender, LoginStateArgs e)
        {
            if (e != null && Manager != null)
            {
                switch (e.LoginState)
                {
                    case AStoreUserLoginState.Login:
                        {
                            LoginFlag = "true";
                            LoginEmailId = Manager.CurrentEMailID;
                            // Shown only when smart is available, IsAgreeRecommend is false and
                            // the device passes IsSupportSmart. Logout below leaves IsSmartVisible
                            // unchanged.
                            if (AStoreUtil.IsSmartAvailable() && !StoreCommon.IsAgreeRecommend && IsSupportSmart())
                            {
                                IsSmartVisible = true;
                            }
                            else
                            {
                                IsSmartVisible = false;   
                            }
                            break;
                        }
                    case AStoreUserLoginState.Logout:
                        {
                            LoginFlag = "false";
                            LoginEmailId = string.Empty;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        private void Manager_TabChanging(object sender, ChangingTabArgs e)
        {
            // Null arguments count as a tab other than ApplicationStore, so SelectedMyDownloadView
            // becomes true.
            if (e != null && e.CurrentTabType == AStoreTabTypes.ApplicationStore)
            {
                SelectedMyDownloadView = false;
            }
            else
            {
                SelectedMyDownloadView = true;
            }
        }

        private void Manager_AppsForMeHandler(object sender, AppsForMeEventArgs e)
        {
            if (e != null && Manager != null)
            {
                if (AStoreUtil.IsSmartAvailable() == true)
                {
                   
                    // ERROR returns before NavigateReset, so nothing changes. OFF sets
                    // IsAgreeRecommend true and hides smart. Any other status sets
                    // IsAgreeRecommend false, shows smart and then resets navigation.
                    if (e.Status == AStoreAppsForMeStatus.ERROR)
                    {
                        return;
                    }
                    else if (e.Status == AStoreAppsForMeStatus.OFF)
                    {
                        StoreCommon.IsAgreeRecommend = true;
                        IsSmartVisible = false;
                    }
                    else
                    {
                        StoreCommon.IsAgreeRecommend = false;
                        IsSmartVisible = true;
                    }
                    Manager.NavigateReset();
                }
                else
                {
                    // Without smart availability, the status is not read and no navigation
                    // happens.
                    IsSmartVisible = false;
                }
            }
        }

        private void Manager_StoreCommonReceived(object sender, EventArgs e)
        {
            // The result is true only when smart is available, IsAgreeRecommend is false and
            // IsSupportSmart holds. With available smart and no agreement but an unsupported
            // device, it is first set true and then false.
            if (AStoreUtil.IsSmartAvailable() == true)
            {
                if (StoreCommon.IsAgreeRecommend == true)
                {
                    IsSmartVisible = false;
                }
                else
                {
                    IsSmartVisible = true;
                }

                if (!IsSupportSmart())
                {
                    IsSmartVisible = false;
                }
            }
            else
            {
                IsSmartVisible = false;
            }
        }

        private void Manager_StoreInitialzed(object sender, EventArgs e)
        {
            if (e != null && Manager != null)
            {
                // Any state other than StoreInitialized disables the menu again, so this handler
                // can both enable and disable it.
                if (Manager.CurrentStoreState == StoreState.StoreInitialized)
                {
                    IsEnabledTopMenu = true;
                }
                else
                {
                    IsEnabledTopMenu = false;
                }
            }
        }

        private void Manager_SelectedPhoneChanged(object sender, EventArgs e)
        {
            if (e != null)
            {
                // Uses the same three conditions as Manager_StoreCommonReceived. On an unsupported
                // device, a user on the MainAppsForMeSeeAll page is also sent home.
                if (IsSupportSmart())
                {
                    if (AStoreUtil.IsSmartAvailable())
                    {
                        if (StoreCommon.IsAgreeRecommend)
                        {
                            IsSmartVisible = false;
                        }
                        else
                        {
                            IsSmartVisible = true;
                        }
                    }
                    else
                    {
                        IsSmartVisible = false;
                    }
                }
                else
                {
                    IsSmartVisible = false;
                    if (Manager != null && Manager.CurrentPageName == PageName.MainAppsForMeSeeAll)
                    {
                        Manager.NavigateHome();
                    }
                }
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
            if (Manager != null && _isSignOutComplete) // 중복 호출 방지
            {
                // Cleared before the request is sent, so a second click during the round trip is
                // ignored until CallbackLogOut sets the flag back.
                _isSignOutComplete = false;
                // Both the logout web request and the SignOut job start here. The request's answer
                // is handled asynchronously by CallbackLogOut.
                Manager.WebDataEngine.Request(AStoreServiceRequest.logOut, CallbackLogOut, string.Empty);
                DoJob(AStoreManagerJob.SignOut);
            }
        }

        private void OnSignUp()
        {
            // Sign-up does nothing while a sign-out is still waiting for its callback.
            if (_isSignOutComplete)
            {
                Navigate(PageName.SignUp);
            }
        }

        private void OnAppsForMeProcess()
        {
            if (Manager != null)
            {
                // A signed-out user gets the sign-in popup with AppsForMe as its next job. Any
                // other login state opens the AppsForMe popup directly.
                if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
                {
                    OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.AppsForMe));
                }
                else
                {
                    OpenLayerPopup(LayerPopupName.AppsForMe);
                }
            }
        }

        private void OnGotoWishList()
        {
            if (Manager != null)
            {
                // Already on the wish list page, so nothing happens; this matches the command's
                // can-execute check.
                if (Manager.CurrentPageName == PageName.WishListSeeAll)
                {
                    return;
                }
                else if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
                {
                    OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.GoToWishList));
                }
                else
                {
                    // Passes the configured Settings.Default.WishListCount together with the
                    // string "1" as the request arguments.
                    AStoreWishListRequestArgs args = new AStoreWishListRequestArgs(Settings.Default.WishListCount, "1");
                    Navigate(PageName.WishListSeeAll, args);
                }
            }
        }

        private void OnGotoPurchaseHistory()
        {
            if (Manager != null)
            {
                // When signed out, the user is sent to sign-in with PurchaseHistory as the next
                // job. Otherwise the app navigates straight to the list.
                if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
                {
                    OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.PurchaseHistory));
                }
                else
                {
                    Navigate(PageName.PurchaseHistoryList);
                }
            }
        }

        private Boolean IsSupportSmart()
        {
            string currentSelectedDeviceID = string.Empty;
            string curDevicePlatformVer = string.Empty;
            // All three strings start empty, so without Manager the comparison below sees empty
            // values and returns false.
            string curModelName = curDevicePlatformVer = currentSelectedDeviceID;

            if (Manager != null)
            {
                currentSelectedDeviceID = Manager.CurrentSelectedDeviceID;
                Manager.GetDevicePlatformVerFromStoreCommon(currentSelectedDeviceID, out curDevicePlatformVer, out curModelName);
            }

            // Returns true only when the platform value equals "bada" ignoring case and the model
            // value is exactly "2.0". These are the values that
            // GetDevicePlatformVerFromStoreCommon writes for the selected device.
            if (curDevicePlatformVer.ToLowerInvariant() == ("BADA").ToLowerInvariant() && curModelName == ("2.0"))
            {
                return true;
            }
            return false;
        }
    }
}
