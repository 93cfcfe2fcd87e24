namespace Kies.Plugin.AStore.Controllers.Engines
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Kies.Plugin.AStore.Controllers.Commons;
    using Kies.Plugin.AStore.Controllers.Utils;
    using static Kies.Plugin.AStore.Models.CommonResource;
    using Kies.Plugin.AStore.ViewModels;

    /// <summary>
    /// AStoreNavigationEngine is Page Navigating control class.
    /// </summary>
    internal sealed class AStoreNavigationEngine
    {
        /// <summary>
        /// Constant variable that has max capacity value for Undo, Redo stack.
        /// </summary>
        private const int MAX_CAPACITY = 3;

        #region fields

        /// <summary>
        /// Current Page Name.
        /// </summary>
        private PageName _currentPageName;

        /// <summary>
        /// Store Main Page(Home) view model.
        /// </summary>
        private PageViewModelBase _homePageVM;
        
        /// <summary>
        /// Current Active Page view model.
        /// </summary>
        private PageViewModelBase _activePageVM;

        /// <summary>
        /// Undo(<=Left/back) History stack.
        /// </summary>
        private AStoreHistoryStack _undoStack;

        /// <summary>
        /// Redo(Right/forward=>) History stack.
        /// </summary>
        private AStoreHistoryStack _redoStack;

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Initializes a new instance of the AStoreNavigationEngine class.
        /// </summary>
        public AStoreNavigationEngine(int maxHistoryCapacity)
        {
            // create fixed capacity history-stack.
            this._undoStack = new AStoreHistoryStack(maxHistoryCapacity);
            this._redoStack = new AStoreHistoryStack(maxHistoryCapacity);

            // Initialize navigator.
            this.InitializeNavigator();

            // create and set home page.
            this.SetHome();

            AStoreLogger.Information("AStoreNavigationEngine is created.");
        }

        /// <summary>
        /// AStoreNavigationEngine destructor.
        /// </summary>
        ~AStoreNavigationEngine()
        {
            AStoreLogger.Information("AStoreNavigationEngine is destroyed.");
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets current active page name.
        /// </summary>
        public PageName CurrentPageName
        {
            get { return this._currentPageName; }
        }

        /// <summary>
        /// Gets current active page view-modle.
        /// </summary>
        public PageViewModelBase CurrentActivePageVM
        {
            get { return this._activePageVM; }
        }
        #endregion

        /// <summary>
        /// Release any resources that being used.
        /// </summary>
        public void Dispose()
        {
            // If there not navigate() was called from activate method.
            if (this._homePageVM != null)
            {
                // dispose active page view model (1 page case)
                if (this._homePageVM != this._activePageVM && this._activePageVM != null)
                {
                    this._activePageVM.Dispose();
                    this._activePageVM = null;
                }

                // dispose home page view model.
                this._homePageVM.Dispose();
                this._homePageVM = null;
            }

            // clear stack.
            this._undoStack.Clear();
            this._redoStack.Clear();

            AStoreLogger.Information("AStoreNavigationEngine is disposed");
        }

        #region Navigate

        /// <summary>
        /// Navigate to product detail information display.
        /// </summary>
        /// <param name="productId">The product Id to need to display.</param>
        /// <returns>Returns the home page view model.</returns>
        public PageViewModelBase NavigateMarketingDetailStart(string productId)
        {
            // Opening a product directly clears all history, and the page starts a new trail
            // instead of copying the active one.
            this.InitializeNavigator();
            return this.Navigate(
                PageName.DirectProductDetail, 
                new AStoreProductDetailRequestArgs(productId, StringResource.DproductInformationStr, string.Empty, string.Empty));
        }

        /// <summary>
        /// Navigate to the page of the name.
        /// </summary>
        /// <param name="pageViewName">Page name.</param>
        /// <param name="args">The arguments for navigating.</param>
        public PageViewModelBase Navigate(PageName pageViewName, AStoreManagedArgs args)
        {
            // Creating the page runs before the active page is deactivated, so builders that copy
            // the trail read the current page's trail; Main and unknown names give null and go
            // home through NavigateHome below.
            PageViewModelBase targetPageVM = this.CreatePageViewModel(pageViewName, args);
            
            // check target page is home
            if (targetPageVM == null)
            {
                return this.NavigateHome();
            }
            
            try
            {
                // Pages with history turned off are deactivated but never pushed, so they cannot
                // be reached again by going back.
                if (this._activePageVM != null)
                {
                    // deactivate
                    this._activePageVM.DeActivate();

                    // if current page need to show on Undo(Left) stack.
                    if (this._activePageVM.IsEnableHistory)
                    {
                        // push to Undo(<=Left/back) stack.
                        this._undoStack.Push(new AStoreHistoryItem(this._currentPageName, this._activePageVM));
                    }
                }

                // switch current active page
                this._activePageVM = targetPageVM;

                // new page navigate need to refresh redo stack.
                if (this._redoStack.CanPop)
                {
                    this._redoStack.Clear();
                }

                // enable button left/right refresh.
                this._activePageVM.IsEnableLineMapLeft = this._undoStack.CanPop;
                this._activePageVM.IsEnableLineMapRight = this._redoStack.CanPop;

                // execute active page.
                this._activePageVM.Activate();
                // LoadModel is queued on the UI dispatcher so the page is returned and shown first
                // and its data loads after.
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                {
                    // Refresh new active page model.
                    this._activePageVM.LoadModel();
                }));

                // set current page name.
                this._currentPageName = pageViewName;
                return this._activePageVM;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreNavigationEngine] An exception has occurred while process Navigate()!", e);
                return this.NavigateHome();
            }
        }

        /// <summary>
        /// Navigate to store main page.
        /// </summary>
        public PageViewModelBase NavigateHome()
        {
            // Going home throws away all history and disposes the active page before a new home
            // page is built, so the old home page object is not reused.
            this.InitializeNavigator();
            this.SetHome();
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    // Refresh new active page model.
                    this._activePageVM.LoadModel();
                }));

            // set current page name.
            this._currentPageName = PageName.Main;
            return this._activePageVM;
        }

        /// <summary>
        /// Navigate to page that isn't saved with navigating history.
        /// </summary>
        public PageViewModelBase NavigateReset()
        {
            AStoreHistoryItem item;

            try
            {
                // Loop Undo(Left) stack until to current page enable history option.
                // If stack don't have any item, set home.
                while (!this._activePageVM.IsEnableHistory)
                {
                    // check Undo(Left) stack empty.
                    if (!this._undoStack.CanPop)
                    {
                        // Undo stack is empty, set home.
                        break;
                    }

                    // deactivate current page.
                    this._activePageVM.DeActivate();

                    // changing page switching.
                    item = this._undoStack.Pop();
                    if (item != null)
                    {
                        this._activePageVM = item.PageVM;
                        this._currentPageName = item.PageViewName;
                    }
                }

                // check current page viewModel is setting or not.
                if (this._activePageVM.IsEnableHistory)
                {
                    this._activePageVM.Activate();

                    // clear undo/redo stacks
                    this._undoStack.Clear();
                    this._redoStack.Clear();
                    this._activePageVM.IsEnableLineMapLeft = this._undoStack.CanPop;
                    this._activePageVM.IsEnableLineMapRight = this._redoStack.CanPop;

                    Application.Current.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                // Refresh new active page model.
                                this._activePageVM.LoadModel();
                            }));
                }
                else
                {
                    return this.NavigateHome();
                }

                return this._activePageVM;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreNavigationEngine] An exception has occurred while process NavigateReset()!", e);
                return this.NavigateHome();
            }
        }

        /// <summary>
        /// Navigate to back.
        /// </summary>
        public PageViewModelBase NavigateBack()
        {
            // if there is a history to go back
            if (this._undoStack.CanPop)
            {
                // call DeActivate in current page
                this._activePageVM.DeActivate();

                // push to Redo(Right/forward=>) stack.
                if (this._activePageVM.IsEnableHistory)
                {
                    this._redoStack.Push(new AStoreHistoryItem(this._currentPageName, this._activePageVM));
                }

                // pop history & switch to the page before
                AStoreHistoryItem item = this._undoStack.Pop();
                if (item != null)
                {
                    this._activePageVM = item.PageVM;
                    this._currentPageName = item.PageViewName;

                    // call Activate when it's shown again
                    this._activePageVM.Activate();

                    // enable button left/right refresh.if popped all left stack, button left is will be enable false
                    this._activePageVM.IsEnableLineMapLeft = this._undoStack.CanPop;
                    this._activePageVM.IsEnableLineMapRight = this._redoStack.CanPop;
                }
            }
            else
            {
                // there is no history, navigate home
                return this.NavigateHome();
            }

            return this._activePageVM;
        }

        /// <summary>
        /// Navigate to Forward.
        /// </summary>
        public PageViewModelBase NavigateForward()
        {
            // if there is a history to go forward
            if (this._redoStack.CanPop)
            {
                // call DeActivate in current page
                this._activePageVM.DeActivate();

                // back up current page
                if (this._activePageVM.IsEnableHistory)
                {
                    this._undoStack.Push(new AStoreHistoryItem(this._currentPageName, this._activePageVM));
                }

                // pop history & switch to the page after
                AStoreHistoryItem item = this._redoStack.Pop();
                if (item != null)
                {
                    this._activePageVM = item.PageVM;
                    this._currentPageName = item.PageViewName;

                    // call Activate when it's shown again
                    this._activePageVM.Activate();

                    // enable button left/right refresh.if popped all right stack, button right is will be enable false
                    this._activePageVM.IsEnableLineMapLeft = this._undoStack.CanPop;
                    this._activePageVM.IsEnableLineMapRight = this._redoStack.CanPop;
                }
            }
            else
            {
                // there is no history go. navigate home.
                return this.NavigateHome();
            }

            return this._activePageVM;
        }

        /// <summary>
        /// current forcibly reload list page.
        /// </summary>
        public void RefreshCurrentPage()
        {
            // Reloads synchronously, unlike the dispatcher-queued loads after navigation.
            if (this._activePageVM != null)
            {
                this._activePageVM.LoadModel();
            }
        }

        #endregion

        /// <summary>
        /// Initialize navigator.
        /// </summary>
        private void InitializeNavigator()
        {
            // clear all stack.
            this._undoStack.Clear();
            this._redoStack.Clear();

            // if active page not clear, dispose.
            if (this._activePageVM != null)
            {
                this._activePageVM.Dispose();
                this._activePageVM = null;
            }
        }

        /// <summary>
        /// Set home.
        /// If undo&redo stack doesn't exist, Undo&Redo menu(line map) will be disabled.
        /// </summary>
        private void SetHome()
        {
            #region Create Home page
            // Home starts with an empty trail, and its arrow flags follow the stacks, which
            // callers have just cleared.
            this._homePageVM = new StoreMainViewModel(new AStoreDeviceInfoRequstArgs(), string.Empty);
            this._homePageVM.LineMapNavigation = new List<AStoreLineMapItem>(MAX_CAPACITY);
            this._homePageVM.IsEnableLineMapLeft = this._undoStack.CanPop;
            this._homePageVM.IsEnableLineMapRight = this._redoStack.CanPop;
            #endregion

            this._activePageVM = this._homePageVM;
            this._activePageVM.Activate();
        }

        /// <summary>
        /// Create page view-model.
        /// </summary>
        /// <param name="pageViewModelName">Page View-Model name, Same as enum PageName</param>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase CreatePageViewModel(PageName pageViewModelName, AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;

            switch (pageViewModelName)
            {
                case PageName.ProductDetail:
                    // menu product detail
                    pageVM = this.GetPageProductDetail(args, this.GetOldListClone(), false);
                    break;

                case PageName.AgainProductDetail:
                    // back from child page to this page.
                    // isAgain = true
                    pageVM = this.GetPageProductDetail(args, this.GetOldListClone(), true);
                    break;

                case PageName.DirectProductDetail:
                    // menu product detail
                    pageVM = this.GetPageProductDetail(args, new List<AStoreLineMapItem>(MAX_CAPACITY), false);
                    break;

                case PageName.CategoryProductList:
                    pageVM = this.GetPageCategoryProductList(args);
                    break;

                case PageName.SubCategoryProductList:
                    pageVM = this.GetPageSubCategoryProductList(args);
                    break;

                case PageName.MainNewProductSeeAll:
                    pageVM = this.GetPageNewSeeAllList(args);
                    break;

                case PageName.MainHotProductSeeAll:
                    pageVM = this.GetPageHotSeeAllList(args);
                    break;

                case PageName.MainTopProductSeeAll:
                    pageVM = this.GetPageTopSeeAllList(args);
                    break;

                case PageName.BannerProductList:
                    pageVM = this.GetPageBannerList(args);
                    break;

                case PageName.SearchResultList:
                    pageVM = this.GetPageSearchResultList(args);
                    break;

                case PageName.WishListSeeAll:
                    pageVM = this.GetPageWishList(args);
                    break;

                case PageName.PurchaseHistoryList:
                    pageVM = this.GetPagePurchaseHistoryList(args);
                    break;

                case PageName.MyVoucherList:
                    pageVM = this.GetPageMyCouponList(args);
                    break;

                case PageName.MyQnaList:
                    pageVM = this.GetPageQnaList(args);
                    break;

                case PageName.MyProfile:
                    pageVM = this.GetPagePersonalProfile(args);
                    break;

                case PageName.PurchaseHistoryDetail:
                    pageVM = this.GetPagePurchaseHistoryDetail(args);
                    break;

                case PageName.ProfileModify:
                    pageVM = this.GetPageProfileModify(args);
                    break;

                case PageName.MyQnaDetail:
                    pageVM = this.GetPageQnaDetail(args);
                    break;

                case PageName.AskTheSeller:
                    pageVM = this.GetPageAskTheSeller(args);
                    break;

                // Sign-up pages have history turned off, so Navigate never pushes them and
                // NavigateReset walks back past them.
                case PageName.SignUp:
                    pageVM = this.GetPageSignUp(args);
                    pageVM.IsEnableHistory = false;
                    break;

                case PageName.SignUpAdditional:
                    // This is the only sign-up page whose builder can return null, when args are
                    // not AStoreOtherChannelArgs, so only here is the result checked before the
                    // flag is set.
                    pageVM = this.GetPageSignUpAdditional(args);
                    if (pageVM != null)
                    {
                        pageVM.IsEnableHistory = false;
                    }

                    break;

                case PageName.SignUpSuccess:
                    pageVM = this.GetPageSignUpSuccess(args);
                    pageVM.IsEnableHistory = false;
                    break;

                case PageName.ChangeTemporaryPassword:
                    pageVM = this.GetPageChangeTemporaryPassword(args);
                    pageVM.IsEnableHistory = false;
                    break;

                case PageName.FindAccount:
                    pageVM = this.GetPageFindAccount(args);
                    pageVM.IsEnableHistory = false;
                    break;

                // For Main or an unknown name, no page is created here and null is returned, so
                // Navigate goes home through NavigateHome.
                case PageName.Main:
                default:
                    pageVM = null;
                    break;
            }

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for sign-up.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageSignUp(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            pageVM = new SignUpPageViewModel(StringResource.SignUpStr);
            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreLineMapItem(PageName.SignUp, StringResource.SignUpStr, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for the account addtional information signup.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageSignUpAdditional(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;

            AStoreOtherChannelArgs sheet = args as AStoreOtherChannelArgs;
            if (sheet != null)
            {
                pageVM = new SignUpAdditionalPageViewModel(sheet, StringResource.SignUpStr);
                List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
                newMap.Add(new AStoreLineMapItem(PageName.SignUpAdditional, StringResource.CAdditionalInfo, true));
                pageVM.LineMapNavigation = newMap;
            }

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for the account change-temporary-password.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageChangeTemporaryPassword(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            pageVM = new ChangeTemporaryPasswordPageViewModel(StringResource.ChangePasswdStr, args);
            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreLineMapItem(PageName.ChangeTemporaryPassword, StringResource.ChangePasswdStr, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for find email and passwd.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageFindAccount(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            pageVM = new FindAccountPageViewModel(StringResource.CFindEmailPW);
            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreLineMapItem(PageName.FindAccount, StringResource.CFindEmailPW, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for creating account success.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageSignUpSuccess(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            pageVM = new SignUpSuccessPageViewModel(StringResource.CWelcome, args);
            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreLineMapItem(PageName.SignUpSuccess, StringResource.SignUpStr, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for new seeAllList.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageNewSeeAllList(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            
            AStoreSeeAllListRequestArgs sheet = args as AStoreSeeAllListRequestArgs;
            if (sheet != null)
            {
                pageVM = new NormalListViewModel(sheet, StringResource.EasyViewNewStr);
            }
            else
            {
                AStoreSeeAllListRequestArgs new_args = new AStoreSeeAllListRequestArgs("New");
                pageVM = new NormalListViewModel(new_args, StringResource.EasyViewNewStr);
            }

            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreLineMapItem(PageName.MainNewProductSeeAll, StringResource.EasyViewNewStr, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for hot seeAllList.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageHotSeeAllList(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            AStoreSeeAllListRequestArgs sheet = args as AStoreSeeAllListRequestArgs;
            if (sheet != null)
            {
                pageVM = new NormalListViewModel(sheet, StringResource.EasyViewFeatured);
            }
            else
            {
                AStoreSeeAllListRequestArgs new_args = new AStoreSeeAllListRequestArgs("Hot");
                pageVM = new NormalListViewModel(new_args, StringResource.EasyViewFeatured);
            }

            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreLineMapItem(PageName.MainHotProductSeeAll, StringResource.EasyViewFeatured, true));
            pageVM.LineMapNavigation = newMap;
            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for free/paid top seeAllList.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageTopSeeAllList(AStoreManagedArgs args)
        {
            string topSeeAllListTitle = string.Empty;

            PageViewModelBase pageVM = null;

            AStoreSeeAllListRequestArgs sheet = args as AStoreSeeAllListRequestArgs;
            // Without typed args, the free or paid top list is picked by StoreCommon.IsFreeFirst,
            // with the page size taken from the plugin settings.
            if (sheet == null)
            {
                if (StoreCommon.IsFreeFirst)
                {
                    sheet = new AStoreSeeAllListRequestArgs(
                        "TopFree",
                        Kies.Plugin.AStore.Properties.Settings.Default.TopSeeAllListCount,
                        "1",
                        "02",
                        "03");
                }
                else
                {
                    sheet = new AStoreSeeAllListRequestArgs(
                        "TopPaid",
                        Kies.Plugin.AStore.Properties.Settings.Default.TopSeeAllListCount,
                        "1",
                        "03",
                        "03");
                }
            }

            topSeeAllListTitle = StringResource.AQuavilorApps313;
            pageVM = new TopNormalListViewModel(sheet, topSeeAllListTitle);
            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreLineMapItem(PageName.MainTopProductSeeAll, topSeeAllListTitle, true));
            pageVM.LineMapNavigation = newMap;
            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for the banner sales component type list.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageBannerList(AStoreManagedArgs args)
        {
            string bannerListTitle = string.Empty;

            PageViewModelBase pageVM = null;
            AStoreBannerProductListRequestArgs sheet = args as AStoreBannerProductListRequestArgs;

            if (sheet != null)
            {
                // An empty or null banner title falls back to the shared resource title, for both
                // the page and its trail entry.
                bannerListTitle = string.IsNullOrEmpty(sheet.BannerListTitle) ? StringResource.AQuavilorApps299 : sheet.BannerListTitle;
                pageVM = new NormalListViewModel(sheet, bannerListTitle);
                List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
                newMap.Add(new AStoreLineMapItem(PageName.BannerProductList, bannerListTitle, true));
                pageVM.LineMapNavigation = newMap;
            }

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for the searchResultList.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageSearchResultList(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            AStoreSearchResultListRequestArgs sheet = args as AStoreSearchResultListRequestArgs;
            if (sheet != null)
            {
                pageVM = new SearchResultListViewModel(sheet, StringResource.SearchResultTitleStr);
            }
            else
            {
                AStoreSearchResultListRequestArgs new_args = new AStoreSearchResultListRequestArgs("kies");
                pageVM = new SearchResultListViewModel(new_args, StringResource.SearchResultTitleStr);
                // The fallback args are kept in sheet so the trail entry carries the same args as
                // the page.
                sheet = new_args;
            }
            
            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreSearchResultListLineMapItem(PageName.SearchResultList, StringResource.SearchResultTitleStr, sheet, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for wish list product.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageWishList(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            AStoreWishListRequestArgs sheet = args as AStoreWishListRequestArgs;
            if (sheet != null)
            {
                pageVM = new WishListViewModel(sheet, StringResource.WishListHeaderStr);
            }
            else
            {
                AStoreWishListRequestArgs new_args = new AStoreWishListRequestArgs(Kies.Plugin.AStore.Properties.Settings.Default.WishListCount, "1");
                pageVM = new WishListViewModel(new_args, StringResource.WishListHeaderStr);
            }

            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreLineMapItem(PageName.WishListSeeAll, StringResource.WishListHeaderStr, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for purchase history product list page.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPagePurchaseHistoryList(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            AStorePurchaseHistoryListRequestArgs sheet = args as AStorePurchaseHistoryListRequestArgs;
            if (sheet != null)
            {
                pageVM = new PurchaseHistoryListViewModel(sheet, StringResource.PurchaseHistoryHeader);
            }
            else
            {
                AStorePurchaseHistoryListRequestArgs new_args = new AStorePurchaseHistoryListRequestArgs();
                pageVM = new PurchaseHistoryListViewModel(new_args, StringResource.PurchaseHistoryHeader);
            }

            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreLineMapItem(PageName.PurchaseHistoryList, StringResource.PurchaseHistoryHeader, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for myCoupon list page.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageMyCouponList(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            AStoreMyCouponListRequestArgs sheet = args as AStoreMyCouponListRequestArgs;
            if (sheet != null)
            {
                pageVM = new MyCouponListViewModel(sheet, StringResource.MyCouponListHeader);
            }
            else
            {
                AStoreMyCouponListRequestArgs new_args = new AStoreMyCouponListRequestArgs();
                pageVM = new MyCouponListViewModel(new_args, StringResource.MyCouponListHeader);
            }

            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreLineMapItem(PageName.MyVoucherList, StringResource.MyCouponListHeader, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for Qna list page.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageQnaList(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            AStoreQnaListRequestArgs sheet = args as AStoreQnaListRequestArgs;
            if (sheet != null)
            {
                pageVM = new QnaListViewModel(sheet, StringResource.MyQnaHeader);
            }
            else
            {
                AStoreQnaListRequestArgs new_args = new AStoreQnaListRequestArgs();
                pageVM = new QnaListViewModel(new_args, StringResource.MyQnaHeader);
            }

            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreLineMapItem(PageName.MyQnaList, StringResource.MyQnaHeader, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for Personal Profile page.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPagePersonalProfile(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            AStoreRequestArgs sheet = args as AStoreRequestArgs;
            if (sheet != null)
            {
                pageVM = new PersonalProfileViewModel(sheet, StringResource.MyprofileHeader);
            }
            else
            {
                AStoreRequestArgs new_args = new AStoreRequestArgs();
                pageVM = new PersonalProfileViewModel(new_args, StringResource.MyprofileHeader);
            }

            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreLineMapItem(PageName.MyProfile, StringResource.MyprofileHeader, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for in category product list.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageCategoryProductList(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            AStoreCategoryProductListRequestArgs sheet = args as AStoreCategoryProductListRequestArgs;
            if (sheet != null)
            {
                pageVM = new ProductListViewModel(sheet, string.Empty);   // custom title
                pageVM.CategoryID = sheet.CategoryId;
            }
            else
            {
                // Category lists need typed args; without them the page is null and Navigate goes
                // home.
                return null;
            }

            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            newMap.Add(new AStoreCategoryListLineMapItem(PageName.CategoryProductList, sheet, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for in subCategory product list.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageSubCategoryProductList(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            AStoreSubCategoryProductListRequestArgs sheet = args as AStoreSubCategoryProductListRequestArgs;
            if (sheet != null)
            {
                pageVM = new SubProductListViewModel(sheet, string.Empty);   // custom title
                pageVM.CategoryID = sheet.CategoryId;
            }
            else
            {
                return null;
            }

            List<AStoreLineMapItem> newMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            // The parent category entry is rebuilt from the sheet's parent id and name, so the
            // trail reads category then subcategory; only the last entry gets the trailing true
            // argument.
            newMap.Add(new AStoreCategoryListLineMapItem(PageName.CategoryProductList, new AStoreCategoryProductListRequestArgs(sheet.ParentCategoryId, sheet.ParentCategoryName)));
            newMap.Add(new AStoreSubCategoryListLineMapItem(PageName.SubCategoryProductList, sheet, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for purchase history detail information page.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPagePurchaseHistoryDetail(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            AStorePurchaseDetailRequestArgs sheet = args as AStorePurchaseDetailRequestArgs;
            if (sheet != null)
            {
                pageVM = new PurchaseHistoryViewModel(sheet, StringResource.PurchaseHistoryHeader);
            }
            else
            {
                return null;
            }

            // Detail pages extend the active page's copied trail, so their trail depends on which
            // page was active when they were opened.
            List<AStoreLineMapItem> newMap = this.GetOldListClone();
            newMap.Add(new AStoreLineMapItem(PageName.PurchaseHistoryDetail, StringResource.PurchaseInformationStr, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for profile modify.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageProfileModify(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            MemberProfileModifyArgs sheet = args as MemberProfileModifyArgs;
            if (sheet != null)
            {
                pageVM = new ProfileModifyViewModel(sheet, StringResource.MyprofileHeader);
            }
            else
            {
                return null;
            }

            List<AStoreLineMapItem> newMap = this.GetOldListClone();
            newMap.Add(new AStoreLineMapItem(PageName.ProfileModify, StringResource.EditAccountInforHeader, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for my qna detail page.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageQnaDetail(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            AStoreQnaDetailRequestArgs sheet = args as AStoreQnaDetailRequestArgs;
            if (sheet != null)
            {
                pageVM = new QnaDetailViewModel(sheet, StringResource.MyQnaHeader);
            }
            else
            {
                return null;
            }

            List<AStoreLineMapItem> newMap = this.GetOldListClone();
            newMap.Add(new AStoreLineMapItem(PageName.MyQnaDetail, StringResource.MyQnaHeader, true));
            pageVM.LineMapNavigation = newMap;

            return pageVM;
        }

        /// <summary>
        /// Gets a page view-model for Ask a question.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageAskTheSeller(AStoreManagedArgs args)
        {
            PageViewModelBase pageVM = null;
            // This builder always returns null, so navigating to AskTheSeller always ends on the
            // home page.
            return pageVM;
        }

        /// <summary>
        /// Gets a page product detail information page.
        /// </summary>
        /// <param name="args">The arguments for page view-model created.</param>
        /// <param name="lineMap">The line map object for infomation display.</param>
        /// <param name="isAgain">Caller is back from child page.</param>
        /// <returns>Created page view-model.</returns>
        private PageViewModelBase GetPageProductDetail(AStoreManagedArgs args, List<AStoreLineMapItem> lineMap, bool isAgain)
        {
            PageViewModelBase pageVM = null;
            AStoreProductDetailRequestArgs sheet = args as AStoreProductDetailRequestArgs;
            if (sheet != null)
            {
                // The title is empty, as it is for the category lists, and the trail entry takes
                // the product name instead.
                pageVM = new DetailInfoFrameViewModel(sheet, string.Empty);   // custom title
                pageVM.CategoryID = sheet.CategoryId;
            }
            else
            {
                return null;
            }

            if (isAgain)
            {
                // When coming back from a child page, the copied trail's last entry is replaced by
                // this product, so an empty trail here would throw ArgumentOutOfRangeException
                // from RemoveAt(-1).
                lineMap.RemoveAt(lineMap.Count - 1);
            }

            // The trail entry is tagged ProductDetail even when the page was opened as
            // AgainProductDetail or DirectProductDetail.
            lineMap.Add(new AStoreLineMapItem(PageName.ProductDetail, sheet.ProductName, true));
            pageVM.LineMapNavigation = lineMap;

            return pageVM;
        }

        /// <summary>
        /// Gets copy of current active page line-map(navigation) image.
        /// Because current active line-map will be change when you using Undo or Redo.
        /// </summary>
        /// <returns>Current active line-map image.</returns>
        private List<AStoreLineMapItem> GetOldListClone()
        {
            // Each entry is rebuilt with fresh request args rather than shared, so a later page's
            // trail does not change when the active page's trail changes during back and forward.
            List<AStoreLineMapItem> clone = new List<AStoreLineMapItem>(MAX_CAPACITY);

            if (this._activePageVM != null)
            {
                List<AStoreLineMapItem> oldList = this._activePageVM.LineMapNavigation;
                AStoreSubCategoryListLineMapItem subCategoryItem;
                AStoreCategoryListLineMapItem categoryItem;
                AStoreSearchResultListLineMapItem searchResultItem;

                // Each trail entry's type decides which request args are copied.
                foreach (AStoreLineMapItem oldItem in oldList)
                {
                    // The subcategory check must come before the category check; the is-test order
                    // picks which typed copy is made, and a category-first order would turn a
                    // subcategory entry into a category entry.
                    if (oldItem is AStoreSubCategoryListLineMapItem)
                    {
                        subCategoryItem = oldItem as AStoreSubCategoryListLineMapItem;
                        clone.Add(new AStoreSubCategoryListLineMapItem(
                            subCategoryItem.PageViewName,
                            new AStoreSubCategoryProductListRequestArgs(
                                subCategoryItem.SubCategoryArgs.CategoryId,
                                subCategoryItem.SubCategoryArgs.CategoryName,
                                subCategoryItem.SubCategoryArgs.ParentCategoryId,
                                subCategoryItem.SubCategoryArgs.ParentCategoryName)));
                    }
                    else if (oldItem is AStoreCategoryListLineMapItem)
                    {
                        categoryItem = oldItem as AStoreCategoryListLineMapItem;
                        clone.Add(new AStoreCategoryListLineMapItem(
                            categoryItem.PageViewName,
                            new AStoreCategoryProductListRequestArgs(
                                categoryItem.CategoryArgs.CategoryId,
                                categoryItem.CategoryArgs.CategoryName)));
                    }
                    else if (oldItem is AStoreSearchResultListLineMapItem)
                    {
                        searchResultItem = oldItem as AStoreSearchResultListLineMapItem;
                        AStoreSearchResultListRequestArgs new_searchArgs = null;

                        // The search args are rebuilt from the keyword alone, so only the keyword
                        // carries over into the copy; the global free store builds its args with
                        // extra fixed values.
                        if (AStoreStatic.IsGlobalFreeStore)
                        {
                            new_searchArgs = new AStoreSearchResultListRequestArgs(searchResultItem.SearchResultArgs.SearchKeyword, "1", "02", "06");
                        }
                        else
                        {
                            new_searchArgs = new AStoreSearchResultListRequestArgs(searchResultItem.SearchResultArgs.SearchKeyword);
                        }

                        // The copy is made without the trailing true argument that the current
                        // page's own entry is built with.
                        clone.Add(new AStoreSearchResultListLineMapItem(searchResultItem.PageViewName, searchResultItem.LineMapTitle, new_searchArgs));
                    }
                    else
                    {
                        // Plain entries are copied with title and page name only, and the copy is
                        // made without the trailing true argument that new pages pass for their
                        // own last entry.
                        clone.Add(new AStoreLineMapItem(oldItem.PageViewName, oldItem.LineMapTitle));
                    }
                }
            }

            return clone;
        }
    }
}
