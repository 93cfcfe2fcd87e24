/*
 * Builds and drives the store's main page, which is made of child view models: new and featured
 * product lists and a banner, plus an optional cover flow, promotion banner, top paid and free
 * lists, cool-zone tab and apps-for-me list. The constructor creates the fixed children. It
 * creates the optional ones at once if the shared store-common model is already initialized.
 * Otherwise Activate subscribes to the manager's StoreCommonReceived event, and the optional
 * children are built when that data arrives. LoadModel, Activate and DeActivate pass the call to
 * whichever children exist, repeating the theme-type checks used at creation. OnDispose disposes
 * every child and clears its property.
 */
using System;
using System.Linq;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.MVVM;
using System.Windows.Input;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Interfaces;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Every child view model is exposed through a property whose setter raises change
    /// notification, so the view rebinds when a child is created or set back to null.
    /// </summary>
    public class DynamicMainViewModel : PageItemViewModelBase
    {
        /// <summary>
        /// Starts false. Set from the user's IsAgreeRecommend flag only when smart features are
        /// available and IsSupportSmart accepts the current device and login.
        /// </summary>
        private bool _isSmartVisible = false;
        /// <summary>
        /// Records which top-list branch InitStoreCommonRelatedViewModels took; true means only the
        /// single free-first list was built.
        /// </summary>
        private bool _isGlobalFree = false;

        #region ViewModel Property

        private CoverFlowViewModel _coverFlowVM;
        private PromotionBannerViewModel _promotionBannerVM;
        private MainViewNewProductListViewModel _newProductVM;
        private MainViewFeaturedProductListViewModel _featuredProductVM;
        private BannerControlViewModel _bannerControlVM;
        private AppsForMeSubListViewModel _appsForMeVM;
        private CoolZoneTabViewModel _coolZoneTabVM;
        private TopProductSubListViewModel _topPaidSubListVM;
        private TopProductSubListViewModel _topFreeSubListVM;
        /// <summary>
        /// InitViewModels resets this to false before anything else, so the initial true is not
        /// what the view first sees.
        /// </summary>
        private bool _useCoolZoneTab = true;
        public BannerControlViewModel BannerControlVM
        {
            get
            {
                return _bannerControlVM;
            }
            set
            {
                _bannerControlVM = value;
                OnPropertyChanged("BannerControlVM");
            }
        }
        public CoverFlowViewModel CoverFlowVM
        {
            get
            {
                return _coverFlowVM;
            }
            set
            {
                _coverFlowVM = value;
                OnPropertyChanged("CoverFlowVM");
            }
        }
        public PromotionBannerViewModel PromotionBannerVM
        {
            get
            {
                return _promotionBannerVM;
            }
            set
            {
                _promotionBannerVM = value;
                OnPropertyChanged("PromotionBannerVM");
            }
        }
        public MainViewNewProductListViewModel NewProductVM
        {
            get
            {
                return _newProductVM;
            }
            set
            {
                _newProductVM = value;
                OnPropertyChanged("NewProductVM");
            }
        }
        public MainViewFeaturedProductListViewModel FeaturedProductVM
        {
            get
            {
                return _featuredProductVM;
            }
            set
            {
                _featuredProductVM = value;
                OnPropertyChanged("FeaturedProductVM");
            }
        }
        public AppsForMeSubListViewModel AppsForMeVM
        {
            get
            {
                return _appsForMeVM;
            }
            set
            {
                _appsForMeVM = value;
                OnPropertyChanged("AppsForMeVM");
            }
        }
        public CoolZoneTabViewModel CoolZoneTabVM
        {
            get
            {
                return _coolZoneTabVM;
            }
            set
            {
                _coolZoneTabVM = value;
                OnPropertyChanged("CoolZoneTabVM");
            }
        }
        public TopProductSubListViewModel TopPaidSubListVM
        {
            get
            {
                return _topPaidSubListVM;
            }
            set
            {
                _topPaidSubListVM = value;
                OnPropertyChanged("TopPaidSubListVM");
            }
        }
        public TopProductSubListViewModel TopFreeSubListVM
        {
            get
            {
                return _topFreeSubListVM;
            }
            set
            {
                _topFreeSubListVM = value;
                OnPropertyChanged("TopFreeSubListVM");
            }
        }

        #endregion
        #region Command

        private RelayCommand _seeAllClickCommand;
        /// <summary>
        /// Built lazily and only once Manager is non-null, so the getter returns null until then.
        /// After that the same instance is cached. Its can-execute check is re-evaluated on every
        /// query and allows a click only while the store state is StoreInitialized.
        /// </summary>
        public ICommand SeeAllClickCommand
        {
            get
            {
                if (_seeAllClickCommand == null && Manager != null)
                    _seeAllClickCommand = new RelayCommand((param) => OnSeeAllClick(param), (param) => Manager.CurrentStoreState == StoreState.StoreInitialized);
                return _seeAllClickCommand;
            }
        }

        #endregion


        public bool IsSmartVisible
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

        public bool UseCoolZoneTab
        {
            get
            {
                return _useCoolZoneTab;
            }
            set
            {
                _useCoolZoneTab = value;
                OnPropertyChanged("UseCoolZoneTab");
            }
        }

        public bool IsGlobalFree
        {
            get
            {
                return _isGlobalFree;
            }
            set
            {
                _isGlobalFree = value;
                OnPropertyChanged("IsGlobalFree");
            }
        }

        public DynamicMainViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreManagedArgs args)
            : base()
        {
            // Must be stored before InitViewModels runs, because the new and featured list view
            // models receive it in their constructors.
            _currentArgument = args;

            InitViewModels();
        }

        /// <summary>
        /// Each child is created only if its property is still null. Repeated calls therefore keep
        /// the existing children.
        /// </summary>
        private void InitViewModels()
        {
            if (NewProductVM == null)
                NewProductVM = new MainViewNewProductListViewModel(this, _currentArgument);
            if (FeaturedProductVM == null)
                FeaturedProductVM = new MainViewFeaturedProductListViewModel(this, _currentArgument);
            if (BannerControlVM == null)
                BannerControlVM = new BannerControlViewModel(new AStoreMainBannerRequestArgs("01"));

            // Cleared first so the cool-zone tab shows only if InitStoreCommonRelatedViewModels
            // finds a qualifying tab.
            UseCoolZoneTab = false;
            // When store-common data has not arrived yet, the dependent children are left null.
            // Manager_StoreCommonReceived builds them later, once Activate has subscribed it.
            if (CommonResource.StoreCommon.IsModelInitialized)
            {
                InitStoreCommonRelatedViewModels();
            }

            // Both checks must pass. If they do, visibility follows the user's recommendation
            // consent; otherwise the smart section stays hidden regardless of consent.
            if (AStoreUtil.IsSmartAvailable() && IsSupportSmart())
            {
                IsSmartVisible = CommonResource.StoreCommon.IsAgreeRecommend;
            }
            else
            {
                IsSmartVisible = false;
            }
        }

        /// <summary>
        /// Can run twice, from the constructor and from the StoreCommonReceived handler. Each child
        /// is created only while its property is null, so the second run adds nothing that already
        /// exists. Most new children are activated at once, unlike AppsForMeVM, which is activated
        /// only through Activate.
        /// </summary>
        private void InitStoreCommonRelatedViewModels()
        {
            // The cool-zone tab is created only when at least one store tab qualifies for the
            // current device group (see CheckUseCoolZone).
            if (CheckUseCoolZone() && CoolZoneTabVM == null)
            {
                UseCoolZoneTab = true;
                CoolZoneTabVM = new CoolZoneTabViewModel();
                CoolZoneTabVM.Activate();

            }

            // Theme types "2" and "4" both create the same promotion banner with the literal "02".
            // The null check keeps it to a single instance.
            if (CommonResource.StoreCommon.StoreThemeType == "2")
            {
                if (PromotionBannerVM == null)
                {
                    PromotionBannerVM = new PromotionBannerViewModel(this, new AStoreSimpleArgs("02"));
                    PromotionBannerVM.Activate();
                }
            }
            if (CommonResource.StoreCommon.StoreThemeType == "4")
            {
                if (PromotionBannerVM == null)
                {
                    PromotionBannerVM = new PromotionBannerViewModel(this, new AStoreSimpleArgs("02"));
                    PromotionBannerVM.Activate();
                }
            }

            // Theme "1" uses the cover flow. Any other value, including an empty or unknown one,
            // takes the top-list branch below.
            if (CommonResource.StoreCommon.StoreThemeType == "1")
            {
                if (CoverFlowVM == null)
                {
                    CoverFlowVM = new CoverFlowViewModel(this, new AStoreCategoryProductListRequestArgs(string.Empty, string.Empty, Settings.Default.MainTopListCount, "1", "03", string.Empty));
                    CoverFlowVM.Activate();
                }
            }
            else
            {
                // Not free-first: two lists are built with MainTopSubListCount items each. They
                // differ in the fifth request argument ("03" versus "02") and in the trailing flag
                // (true versus false).
                if (CommonResource.StoreCommon.IsFreeFirst == false)
                {
                    IsGlobalFree = false;
                    if (TopPaidSubListVM == null)
                    {
                        TopPaidSubListVM = new TopProductSubListViewModel(this, new AStoreCategoryProductListRequestArgs(string.Empty, string.Empty, Settings.Default.MainTopSubListCount, "1", "03", string.Empty), true);
                        TopPaidSubListVM.Activate();
                    }

                    if (TopFreeSubListVM == null)
                    {
                        TopFreeSubListVM = new TopProductSubListViewModel(this, new AStoreCategoryProductListRequestArgs(string.Empty, string.Empty, Settings.Default.MainTopSubListCount, "1", "02", string.Empty), false);
                        TopFreeSubListVM.Activate();
                    }
                }
                else
                {
                    // Free-first: only TopPaidSubListVM is built, with a fixed count of "20" and
                    // the same "02" argument and false flag that the free list uses in the other
                    // branch. TopFreeSubListVM stays null, so later calls skip it.
                    IsGlobalFree = true;
                    if (TopPaidSubListVM == null)
                    {
                        TopPaidSubListVM = new TopProductSubListViewModel(this, new AStoreCategoryProductListRequestArgs(string.Empty, string.Empty, "20", "1", "02", string.Empty), false);
                        TopPaidSubListVM.Activate();
                    }
                }

            }
            // Created whenever smart features are available, regardless of consent. LoadModel,
            // Activate and DeActivate check IsAgreeRecommend before driving it.
            if (AStoreUtil.IsSmartAvailable())
            {
                if (AppsForMeVM == null)
                {
                    AppsForMeVM = new AppsForMeSubListViewModel(this, new AStoreMainProductListRequestArgs("AppsForMe", Settings.Default.MainFeaturedListCount, "1", "01", "06", "0"));
                }
            }
        }

        /// <summary>
        /// Loads every existing child and reconciles the cool-zone tab against the current tab list
        /// and device group. base.LoadModel runs last, after all children have started loading.
        /// </summary>
        public override void LoadModel()
        {
            if (NewProductVM != null)
                NewProductVM.LoadModel();
            if (FeaturedProductVM != null)
                FeaturedProductVM.LoadModel();
            if (BannerControlVM != null)
                BannerControlVM.LoadModel();
            // Suppose the selected phone changes and no qualifying tab lists its device group any
            // more. CheckUseCoolZone then returns false, the existing tab is disposed and set to
            // null, and UseCoolZoneTab hides it. In the opposite case a new tab is created,
            // activated and loaded here.
            if (CoolZoneTabVM != null)
            {
                if (CheckUseCoolZone())
                {
                    UseCoolZoneTab = true;
                    CoolZoneTabVM.LoadModel();
                }
                else
                {
                    UseCoolZoneTab = false;
                    CoolZoneTabVM.Dispose();
                    CoolZoneTabVM = null;
                }
            }
            else
            {
                if (CheckUseCoolZone())
                {
                    UseCoolZoneTab = true;
                    CoolZoneTabVM = new CoolZoneTabViewModel();
                    CoolZoneTabVM.Activate();
                    CoolZoneTabVM.LoadModel();

                }
            }

            // The apps-for-me list is loaded only when smart features are available and the user
            // has agreed to recommendations.
            if (AStoreUtil.IsSmartAvailable() && CommonResource.StoreCommon.IsAgreeRecommend && AppsForMeVM != null)
                AppsForMeVM.LoadModel();

            if (CommonResource.StoreCommon.StoreThemeType == "2" && PromotionBannerVM != null)
                PromotionBannerVM.LoadModel();
            if (CommonResource.StoreCommon.StoreThemeType == "4" && PromotionBannerVM != null)
                PromotionBannerVM.LoadModel();

            // Mirrors the theme branch used at creation, so only the children built for the
            // current theme are loaded.
            if (CommonResource.StoreCommon.StoreThemeType == "1")
            {
                if (CoverFlowVM != null)
                    CoverFlowVM.LoadModel();
            }
            else
            {
                if (TopPaidSubListVM != null)
                    TopPaidSubListVM.LoadModel();
                if (TopFreeSubListVM != null)
                    TopFreeSubListVM.LoadModel();
            }

            base.LoadModel();
        }

        /// <summary>
        /// Subscribes to the store-common events only while that data is still missing and the base
        /// class's _canActivate flag allows it. Children are then activated in the same grouping
        /// LoadModel uses, and base.Activate runs last.
        /// </summary>
        public override void Activate()
        {
            if (Manager != null && !CommonResource.StoreCommon.IsModelInitialized && _canActivate)
            {
                Manager.StoreCommonReceived += new EventHandler<EventArgs>(Manager_StoreCommonReceived);
                Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            }

            if (NewProductVM != null)
                NewProductVM.Activate();
            if (FeaturedProductVM != null)
                FeaturedProductVM.Activate();
            if (BannerControlVM != null)
                BannerControlVM.Activate();

            // Unlike LoadModel and DeActivate, activation also requires IsSupportSmart to accept
            // the current device.
            if (AStoreUtil.IsSmartAvailable() && CommonResource.StoreCommon.IsAgreeRecommend && IsSupportSmart() && AppsForMeVM != null)
                AppsForMeVM.Activate();

            if (CoolZoneTabVM != null)
                CoolZoneTabVM.Activate();
            if (CommonResource.StoreCommon.StoreThemeType == "2" && PromotionBannerVM != null)
                PromotionBannerVM.Activate();
            if (CommonResource.StoreCommon.StoreThemeType == "4" && PromotionBannerVM != null)
                PromotionBannerVM.Activate();

            if (CommonResource.StoreCommon.StoreThemeType == "1")
            {
                if (CoverFlowVM != null)
                    CoverFlowVM.Activate();
            }
            else
            {
                if (TopPaidSubListVM != null)
                    TopPaidSubListVM.Activate();
                if (TopFreeSubListVM != null)
                    TopFreeSubListVM.Activate();
            }

            // Recomputed on every activation, because the login state or selected device may have
            // changed since the constructor ran.
            if (CommonResource.StoreCommon != null)
            {
                if (AStoreUtil.IsSmartAvailable() && IsSupportSmart())
                {
                    IsSmartVisible = CommonResource.StoreCommon.IsAgreeRecommend;
                }
                else
                {
                    IsSmartVisible = false;
                }
            }
            base.Activate();
        }

        /// <summary>
        /// Detaches StoreCommonReceived, then deactivates children with the same conditions as
        /// Activate, except the IsSupportSmart check. Removing a newly constructed delegate works
        /// because delegates with the same target and method compare equal, and removing one that
        /// is not attached does nothing.
        /// </summary>
        public override void DeActivate()
        {
            if (Manager != null)
            {
                Manager.StoreCommonReceived -= new EventHandler<EventArgs>(Manager_StoreCommonReceived);
            }
            if (NewProductVM != null)
                NewProductVM.DeActivate();
            if (FeaturedProductVM != null)
                FeaturedProductVM.DeActivate();
            if (BannerControlVM != null)
                BannerControlVM.DeActivate();
            if (AStoreUtil.IsSmartAvailable() && CommonResource.StoreCommon.IsAgreeRecommend && AppsForMeVM != null)
                AppsForMeVM.DeActivate();
            if (CoolZoneTabVM != null)
                CoolZoneTabVM.DeActivate();
            if (CommonResource.StoreCommon.StoreThemeType == "2" && PromotionBannerVM != null)
                PromotionBannerVM.DeActivate();
            if (CommonResource.StoreCommon.StoreThemeType == "4" && PromotionBannerVM != null)
                PromotionBannerVM.DeActivate();

            if (CommonResource.StoreCommon.StoreThemeType == "1")
            {
                if (CoverFlowVM != null)
                    CoverFlowVM.DeActivate();
            }
            else
            {
                if (TopPaidSubListVM != null)
                    TopPaidSubListVM.DeActivate();
                if (TopFreeSubListVM != null)
                    TopFreeSubListVM.DeActivate();
            }
            base.DeActivate();
        }

        /// <summary>
        /// The command parameter must be a string. A non-string or empty parameter, or any value
        /// other than "New" and "Hot", does nothing. The free check reads the shared
        /// StoreCommon.IsGlobalFree, not this class's IsGlobalFree property.
        /// </summary>
        private void OnSeeAllClick(object sender)
        {
            string category = sender as string;

            if (!string.IsNullOrEmpty(category))
            {
                switch (category)
                {
                    case "New":
                        {
                            if (CommonResource.StoreCommon.IsGlobalFree == false)
                            {
                                Navigate(PageName.MainNewProductSeeAll, new AStoreSeeAllListRequestArgs(category));
                            }
                            else
                            {
                                // In the global-free case the request gets an explicit count from
                                // SeeAllListCount and the literals "1", "02" and "06". Otherwise
                                // only the category is passed.
                                Navigate(PageName.MainNewProductSeeAll, new AStoreSeeAllListRequestArgs(category, Settings.Default.SeeAllListCount, "1", "02", "06"));
                            }
                            break;
                        }
                    case "Hot":
                        {
                            if (CommonResource.StoreCommon.IsGlobalFree == false)
                            {
                                Navigate(PageName.MainHotProductSeeAll, new AStoreSeeAllListRequestArgs(category));
                            }
                            else
                            {
                                Navigate(PageName.MainHotProductSeeAll, new AStoreSeeAllListRequestArgs(category, Settings.Default.SeeAllListCount, "1", "02", "06"));
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// Runs when the shared store data arrives and builds the optional children, which
        /// InitStoreCommonRelatedViewModels activates itself. It then detaches, so it fires at most
        /// once per subscription.
        /// </summary>
        void Manager_StoreCommonReceived(object sender, EventArgs e)
        {
            InitStoreCommonRelatedViewModels();

            if (Manager != null)
                Manager.StoreCommonReceived -= new EventHandler<EventArgs>(Manager_StoreCommonReceived);
        }

        /// <summary>
        /// Sets visibility purely from IsSupportSmart. A null event argument leaves the current
        /// value unchanged.
        /// </summary>
        void Manager_SelectedPhoneChanged(object sender, EventArgs e)
        {
            if (e != null)
            {
                if (IsSupportSmart())
                {
                    IsSmartVisible = true;
                }
                else
                {
                    IsSmartVisible = false;
                }
            }
        }

        /// <summary>
        /// Counts store tabs whose TabSeq is none of "0" to "4" and whose non-empty
        /// AvailableDeviceGroup string contains the current device group id. With no phone selected
        /// the id searched for is "All". Example: a tab with TabSeq "5" and AvailableDeviceGroup
        /// "All,G1", with no phone selected, matches on "All" and makes the result true. If Manager
        /// is null, no tab counts.
        /// </summary>
        private bool CheckUseCoolZone()
        {
            int coolZoneCount = 0;
            if (CommonResource.StoreCommon != null && CommonResource.StoreCommon.StoreTabList != null)
            {
                foreach (StoreTab tab in CommonResource.StoreCommon.StoreTabList)
                {
                    if (tab.TabSeq != "0" && tab.TabSeq != "1"
                        && tab.TabSeq != "2" && tab.TabSeq != "3"
                        && tab.TabSeq != "4")
                    {

                        string deviceGroupID = string.Empty;
                        if (Manager != null)
                        {
                            if (Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.NoSelectedPhone)
                            {
                                deviceGroupID = "All";
                            }
                            else
                            {
                                deviceGroupID = Manager.CurrentSelectedDeviceGrpID;
                            }

                            if (string.IsNullOrEmpty(tab.AvailableDeviceGroup) == false && tab.AvailableDeviceGroup.Contains(deviceGroupID))
                            {
                                coolZoneCount++;
                            }
                        }

                    }
                }
            }
            // Any single matching tab is enough for the cool zone to be used.
            if (coolZoneCount > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false for a logged-out user. Otherwise it asks the manager for the selected
        /// device's platform type and version. The result is true only when the type equals the
        /// compared literal, ignoring case, and the version is exactly "2.0". With no Manager the
        /// type stays empty and the result is false.
        /// </summary>
        private bool IsSupportSmart()
        {
            if (Manager != null && Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                return false;
            }

            string platformType = string.Empty;
            string platformVer = string.Empty;
            string smartDeviceID = string.Empty;
            if (Manager != null)
            {
                smartDeviceID = Manager.CurrentSelectedDeviceID;
                Manager.GetDevicePlatformVerFromStoreCommon(smartDeviceID, out platformType, out platformVer);
            }

            if (platformType.ToLowerInvariant() == "BADA".ToLowerInvariant() && platformVer == "2.0")
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Disposes each existing child and sets its property to null, which raises change
        /// notification so bindings release the disposed instances.
        /// </summary>
        protected override void OnDispose()
        {
            if (CoverFlowVM != null)
            { CoverFlowVM.Dispose(); CoverFlowVM = null; }
            if (NewProductVM != null)
            { NewProductVM.Dispose(); NewProductVM = null; }
            if (FeaturedProductVM != null)
            { FeaturedProductVM.Dispose(); FeaturedProductVM = null; }
            if (AppsForMeVM != null)
            { AppsForMeVM.Dispose(); AppsForMeVM = null; }
            if (BannerControlVM != null)
            { BannerControlVM.Dispose(); BannerControlVM = null; }
            if (CoolZoneTabVM != null)
            { CoolZoneTabVM.Dispose(); CoolZoneTabVM = null; }
            if (TopPaidSubListVM != null)
            { TopPaidSubListVM.Dispose(); TopPaidSubListVM = null; }
            if (TopFreeSubListVM != null)
            { TopFreeSubListVM.Dispose(); TopFreeSubListVM = null; }
            if (PromotionBannerVM != null)
            { PromotionBannerVM.Dispose(); PromotionBannerVM = null; }
        }
    }
}
