using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Threading;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Controllers.Engines.NavigationEngine
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /** @addtogroup A-Store-Payment 
    *  @{
    */
    /// <summary>
    /// A-Store 메인 화면에서 선택한 페이지의 Navigation 을 담당합니다
    /// </summary>
    internal sealed class AStoreNavigationEngine
    {
        #region Inner Members
        /// <summary>
        /// 기본적인 최대 히스토리 Undo/Redo 수 (default value : 3)
        /// </summary>
        private const Int32 MAX_CAPACITY = 3;
        #endregion

        #region Member Variables
        /// <summary>
        /// Home 페이지가 아닌 다른 페이지로 이동시 이전 Page Name (PageName)이 배정됩니다. UNDO 로 Home 으로 돌아왔을 때 최신 Page Name이 된다.
        /// </summary>
        private PageName _currentPageName;

        /// <summary>
        /// 닷홈 IFrame ViewModel
        /// </summary>
        private PageViewModelBase _homePageVM;

        /// <summary>
        /// 현재 띄워 있는 List Page Content ViewModel. 다음 페이지 이동시 되돌리기를 할 수 있도록 저장 해둔다.
        /// </summary>
        private PageViewModelBase _activePageVM;

        /// <summary>
        /// 히스토리 스택
        /// </summary>
        private AStoreHistoryStack _undoStack;

        /// <summary>
        /// 보류 스택
        /// </summary>
        private AStoreHistoryStack _redoStack;
        #endregion

        #region Properties
        /// <summary>
        /// 현재 페이지이름
        /// </summary>
        public PageName CurrentPageName { get { return _currentPageName; } }

        /// <summary>
        /// 현재 표시되고 있는 Active 페이지 뷰모델을 가져옵니다.
        /// </summary>
        public PageViewModelBase CurrentActivePageVM { get { return _activePageVM; } }
        #endregion

        #region Public Methods
        /// <summary>
        /// A-Store 구조에 대한 리소스들을 해제합니다.
        /// 사용했던 페이지들은 메모리가 자동으로 해제하지 않기 때문에 플러그인 종료시 무조껀 호출해주어야 합니다.
        /// </summary>
        public void Dispose()
        {
            if (_homePageVM != null)
            {
                // When the active page is home, only the home reference is disposed, so the same
                // instance is not disposed twice.
                if (_homePageVM != _activePageVM && _activePageVM != null)
                {
                    _activePageVM.Dispose();
                    _activePageVM = null;
                }

                _homePageVM.Dispose();
                _homePageVM = null;
            }

            // Both stacks are emptied last, after the pages held in fields have been disposed.
            _undoStack.Clear();
            _redoStack.Clear();

            AStoreLogger.Information("AStoreNavigationEngine is disposed");
        }

        public PageViewModelBase NavigateMarketingDetailStart(string productId)
        {
            // InitializeNavigator clears both stacks and disposes the active page, leaving none.
            // The detail page is therefore not pushed to history, and both arrows start off.
            // DirectProductDetail builds a fresh trail instead of copying one.
            InitializeNavigator();
            // The product id is the only request value taken from the caller. The name is a fixed
            // resource string and the other three values are empty.
            PageViewModelBase detailPageVM = Navigate(PageName.DirectProductDetail, new AStoreProductDetailRequestArgs(productId, StringResource.DproductInformationStr, string.Empty, string.Empty, string.Empty));
            return detailPageVM;
        }

        /// <summary>
        /// Navigate 명령어
        /// Store의 PageHost를 해당 Page로 이동
        /// </summary>
        /// <param name="pageViewName">이동하고자 하는 페이지의 name</param>
        /// <param name="args">페이지 이동시 필요한 args 정보</param>
        /// <returns>Page 이동 성공시 해당 뷰모델 인스턴스 반환하며, 페이지이름 및 정보가 잘못되었을경우 홈 화면으로 강제 이동(Navigate)시키고 그 결과를 반환한다</returns>
        public PageViewModelBase Navigate(PageName pageViewName, AStoreManagedArgs args)
        {
            // The new view model is built before the current one is deactivated or replaced. The
            // product detail and profile edit factories copy the breadcrumb trail from the page
            // that is still active. A null result means the name or args were not usable, and
            // NavigateHome then clears all history.
            PageViewModelBase activePageVM = CreatePageViewModel(pageViewName, args);

            // 잘못된 페이지 이름 및 정보로 인하여 활성할 수 없음. 홈 화면으로 돌아감
            if (activePageVM == null)
            {
                return NavigateHome();
            }

            try
            {
                if (_activePageVM != null)
                {
                    _activePageVM.DeActivate();
                    if (_activePageVM.IsEnableHistory == true)
                    {
                        // The page being left is stored under _currentPageName, which still holds
                        // that page's name because the field is only set after the new page is
                        // active. Pages with IsEnableHistory off are never stored, so Back never
                        // returns to them.
                        _undoStack.Push(new AStoreHistoryItem(_currentPageName, _activePageVM));
                    }
                }

                _activePageVM = activePageVM;

                // Any new navigation drops forward history, so Forward can only replay pages that
                // were left by Back.
                if (_redoStack.CanPop == true)
                {
                    _redoStack.Clear();
                }

                // The arrow flags mirror whether each stack holds an item. They are read after the
                // redo stack was cleared.
                _activePageVM.IsEnableLineMapLeft = _undoStack.CanPop;
                _activePageVM.IsEnableLineMapRight = _redoStack.CanPop;

                _activePageVM.Activate();

                // 페이지가 화면에 로드되자를 시점을 기다렸다가 Ajax 비동기 통신 명령어(데이터 파싱) 를 실행시킨다
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { _activePageVM.LoadModel(); }));

                // The name is set only after activation succeeds. If anything above throws, the
                // catch below returns NavigateHome instead.
                _currentPageName = pageViewName;

                return _activePageVM;
            }
            catch (Exception except)
            {
                // Any failure from deactivating the old page to activating the new one ends here.
                // The fallback is home, with all history cleared.
                AStoreLogger.Error("[AStoreNavigationEngine] An exception has occurred while process Navigate()!", except);
            }

            return NavigateHome();
        }

        /// <summary>
        /// Home 을 강제로 Navigation 한다
        /// </summary>
        /// <returns>Home PageViewModel</returns>
        public PageViewModelBase NavigateHome()
        {
            // With no active page, nothing is reset and null is returned, so Navigate and the Back
            // and Forward fallbacks can hand null to their callers.
            if (_activePageVM != null)
            {
                // The page is deactivated before InitializeNavigator disposes it. SetHome then
                // builds a new home view model every time.
                _activePageVM.DeActivate();

                InitializeNavigator();
                SetHome();

                // 닷홈의 경우, IE 웹브라우저는 네비게이션 처리후 로드 이벤트가 뒤늦게 발생하므로, 처리가 원할하지 못함. 때문에 약간의 시간을 벌어서 이동이 정상적으로 처리될 수 있도록 한다
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { if (_activePageVM != null) { _activePageVM.LoadModel(); } }));

                // Main is recorded so that a later Navigate stores home under that name when
                // leaving it.
                _currentPageName = PageName.Main;
            }

            return _activePageVM;
        }

        /// <summary>
        /// 명령된 페이지로 바로 다시 Navigation 한다(큰 의미 없음)
        /// </summary>
        /// <returns>명령한 페이지에 대한 PageViewModel을 반환한다</returns>
        public PageViewModelBase NavigateReset()
        {
            // Pages created with IsEnableHistory off, such as the sign-up and account pages, are
            // stepped over by popping the undo stack. Popping stops at the first page that keeps
            // history or when the stack is empty.
            try
            {
                // 시스템 팝업의 History 제거
                while (_activePageVM.IsEnableHistory == false)
                {
                    if (_undoStack.CanPop == false)
                    {
                        break;
                    }

                    _activePageVM.DeActivate();

                    AStoreHistoryItem historyItem = _undoStack.Pop();

                    if (historyItem != null)
                    {
                        _activePageVM = historyItem.PageVM;
                        _currentPageName = historyItem.PageViewName;
                    }
                }

                // The page reached is deactivated and reactivated in place, and all back and
                // forward history is dropped, so both arrows end up off.
                if (_activePageVM.IsEnableHistory == true)
                {
                    _activePageVM.DeActivate();
                    _activePageVM.Activate();

                    _undoStack.Clear();
                    _redoStack.Clear();

                    _activePageVM.IsEnableLineMapLeft = _undoStack.CanPop;
                    _activePageVM.IsEnableLineMapRight = _redoStack.CanPop;

                    // LoadModel is queued on the WPF dispatcher through Application.Current, and
                    // the lambda reads the field when it runs. It loads whichever page is active
                    // at that moment, which is not necessarily the one activated here.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { _activePageVM.LoadModel(); }));
                }
                else
                {
                    // If the stack ran out while the active page still had history off, there is
                    // nothing to reset to, so the window goes home.
                    return NavigateHome();
                }

                return _activePageVM;
            }
            catch (Exception except)
            {
                AStoreLogger.Error("[AStoreNavigationEngine] An exception has occurred while process NavigateReset()!", except);
            }

            return NavigateHome();
        }

        /// <summary>
        /// Undo 스택에 명령된 이전 페이지로 돌아간다
        /// </summary>
        /// <returns>만일 Undo 스택에 데이터가 없을 경우 자동으로 Navigate Home을 수행한후 대입된다</returns>
        public PageViewModelBase NavigateBack()
        {
            if (_undoStack.CanPop == true)
            {
                // Back and Forward reuse the stored view model as it was. LoadModel is not called
                // again here, so the page keeps the data it loaded before.
                _activePageVM.DeActivate();

                // A page with history off is not pushed to the redo stack, so Forward cannot come
                // back to it.
                if (_activePageVM.IsEnableHistory == true)
                {
                    _redoStack.Push(new AStoreHistoryItem(_currentPageName, _activePageVM));
                }

                AStoreHistoryItem historyItem = _undoStack.Pop();
                if (historyItem != null)
                {
                    _activePageVM = historyItem.PageVM;
                    _currentPageName = historyItem.PageViewName;
                    _activePageVM.Activate();

                    _activePageVM.IsEnableLineMapLeft = _undoStack.CanPop;
                    _activePageVM.IsEnableLineMapRight = _redoStack.CanPop;
                }
            }
            else
            {
                // With nothing to go back to, this goes home, which also clears forward history.
                return NavigateHome();
            }

            return _activePageVM;
        }

        /// <summary>
        /// Redo 스택에 명령된 다음 페이지로 돌아간다
        /// </summary>
        /// <returns>만일 Redo 스택에 데이터가 없을 경우 자동으로 Navigate Home을 수행한후 대입된다</returns>
        public PageViewModelBase NavigateForward()
        {
            if (_redoStack.CanPop == true)
            {
                // Mirror of NavigateBack with the two stacks swapped: the page being left goes to
                // the undo stack if it keeps history.
                _activePageVM.DeActivate();

                if (_activePageVM.IsEnableHistory == true)
                {
                    _undoStack.Push(new AStoreHistoryItem(_currentPageName, _activePageVM));
                }

                AStoreHistoryItem historyItem = _redoStack.Pop();
                if (historyItem != null)
                {
                    _activePageVM = historyItem.PageVM;
                    _currentPageName = historyItem.PageViewName;
                    _activePageVM.Activate();

                    _activePageVM.IsEnableLineMapLeft = _undoStack.CanPop;
                    _activePageVM.IsEnableLineMapRight = _redoStack.CanPop;
                }
            }
            else
            {
                // With nothing to go forward to, this goes home and clears all history.
                return NavigateHome();
            }

            return _activePageVM;
        }

        /// <summary>
        /// 현재 페이지의 데이터 바인딩을 강제로 재수행시켜 갱신시키도록 한다
        /// </summary>
        public void RefreshCurrentPage()
        {
            if (_activePageVM != null)
            {
                // Runs LoadModel at once on the calling thread, unlike navigation, which queues it
                // on the dispatcher.
                _activePageVM.LoadModel();
            }
        }
        #endregion

        #region 생성자 및 소멸자
        /// <summary>
        /// A-Store 닷홈 페이지 Navigation 생성자
        /// </summary>
        public AStoreNavigationEngine(int maxHistoryCapacity)
        {
            // Both stacks get the capacity passed in here. MAX_CAPACITY only sizes the breadcrumb
            // lists.
            _undoStack = new AStoreHistoryStack(maxHistoryCapacity);
            _redoStack = new AStoreHistoryStack(maxHistoryCapacity);

            // On construction there is no active page yet, so InitializeNavigator only empties the
            // stacks before home is created.
            InitializeNavigator();
            SetHome();

            AStoreLogger.Information("AStoreNavigationEngine is created.");
        }

        /// <summary>
        /// A-Store 닷홈 페이지 Navigation 소멸자
        /// </summary>
        ~AStoreNavigationEngine()
        {
            // The finalizer only logs. Nothing is released here, so Dispose must still be called.
            AStoreLogger.Information("AStoreNavigationEngine is destroyed.");
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Navigation Engine을 초기화한다. 페이지들을 네비게이션 하기 때문에 주기적으로 리셋을 해줘야 한다
        /// </summary>
        private void InitializeNavigator()
        {
            // Only the active page is disposed here. SetHome, in the calls that follow this with
            // it, replaces the home reference.
            _undoStack.Clear();
            _redoStack.Clear();
            
            if (_activePageVM != null)
            {
                _activePageVM.Dispose();
                _activePageVM = null;
            }
        }

        /// <summary>
        /// dotomi IFrame 인스턴스 및 페이지를 로드하고 LineMap을 초기화한다
        /// </summary>
        private void SetHome()
        {
            // 네비게이션시 무조껀 새로운 인스턴스를 만든다 (닷홈은 볼 때마다 새롭게 뿌려주므로 매번 갈아엎어도 되는 부분)
            _homePageVM = new StoreMainViewModel(new AStoreDeviceInfoRequstArgs(), string.Empty);
            // MAX_CAPACITY is only the starting capacity of the list. A List grows past it, so it
            // does not cap the trail length. Home starts with an empty trail.
            _homePageVM.LineMapNavigation = new List<AStoreLineMapItem>(MAX_CAPACITY);
            // Every shown call runs InitializeNavigator first, so the stacks are empty and both
            // arrows start off.
            _homePageVM.IsEnableLineMapLeft = _undoStack.CanPop;
            _homePageVM.IsEnableLineMapRight = _redoStack.CanPop;

            _activePageVM = _homePageVM;
            _activePageVM.Activate();
        }

        /// <summary>
        /// 페이지 뷰모델 팩토리
        /// </summary>
        /// <param name="pageViewModelName">생성하고자 하는 페이지 이름</param>
        /// <param name="args">해당 페이지에 요구되는 인자들</param>
        /// <returns>페이지 뷰모델, 페이지 이름이 잘못되거나 네트워크 및 데이터 오류 버그시 null 를 반환한다</returns>
        private PageViewModelBase CreatePageViewModel(PageName pageViewModelName, AStoreManagedArgs args)
        {
            PageViewModelBase createdViewModel = null;

            switch (pageViewModelName)
            {
                case PageName.ProductDetail:
                    // ProductDetail and AgainProductDetail extend a copy of the current page's
                    // trail, while DirectProductDetail starts from an empty one.
                    createdViewModel = GetPageProductDetail(args, GetOldListClone(), false);
                    break;

                case PageName.AgainProductDetail:
                    createdViewModel = GetPageProductDetail(args, GetOldListClone(), true);
                    break;

                case PageName.DirectProductDetail:
                    createdViewModel = GetPageProductDetail(args, new List<AStoreLineMapItem>(MAX_CAPACITY), false);
                    break;

                case PageName.CategoryProductList:
                    createdViewModel = GetPageCategoryProductList(args);
                    break;

                case PageName.SubCategoryProductList:
                    createdViewModel = GetPageSubCategoryProductList(args);
                    break;

                case PageName.MainNewProductSeeAll:
                    createdViewModel = GetPageNewSeeAllList(args);
                    break;

                case PageName.MainHotProductSeeAll:
                    createdViewModel = GetPageHotSeeAllList(args);
                    break;

                case PageName.MainTopProductSeeAll:
                    createdViewModel = GetPageTopSeeAllList(args);
                    break;

                case PageName.BannerProductList:
                    createdViewModel = GetPageBannerList(args);
                    break;

                case PageName.SearchResultList:
                    createdViewModel = GetPageSearchResultList(args);
                    break;

                case PageName.WishListSeeAll:
                    createdViewModel = GetPageWishList(args);
                    break;

                case PageName.PurchaseHistoryList:
                    createdViewModel = GetPagePurchaseHistoryList(args);
                    break;

                case PageName.MyVoucherList:
                    createdViewModel = GetPageMyCouponList(args);
                    break;

                case PageName.MyQnaList:
                    createdViewModel = GetPageQnaList(args);
                    break;

                case PageName.MyProfile:
                    createdViewModel = GetPagePersonalProfile(args);
                    break;

                case PageName.ProfileModify:
                    createdViewModel = GetPageProfileModify(args);
                    // Pages with IsEnableHistory off are never pushed to the undo or redo stack
                    // when left, and NavigateReset steps back over them.
                    createdViewModel.IsEnableHistory = false;
                    break;

                case PageName.AskTheSeller:
                    createdViewModel = GetPageAskTheSeller(args);
                    break;

                case PageName.SignUp:
                    createdViewModel = GetPageSignUp(args);
                    createdViewModel.IsEnableHistory = false;
                    break;

                case PageName.SignUpAdditional:
                    createdViewModel = GetPageSignUpAdditional(args);
                    // GetPageSignUpAdditional returns null when args are not
                    // AStoreOtherChannelArgs, and that null makes Navigate go home.
                    if (createdViewModel != null)
                    {
                        createdViewModel.IsEnableHistory = false;
                    }

                    break;

                case PageName.SignUpSuccess:
                    createdViewModel = GetPageSignUpSuccess(args);
                    createdViewModel.IsEnableHistory = false;
                    break;

                case PageName.ChangeTemporaryPassword:
                    createdViewModel = GetPageChangeTemporaryPassword(args);
                    createdViewModel.IsEnableHistory = false;
                    break;

                case PageName.FindAccount:
                    createdViewModel = GetPageFindAccount(args);
                    createdViewModel.IsEnableHistory = false;
                    break;

                case PageName.SellerMore:
                    createdViewModel = GetPageSellerMore(args);
                    break;

                case PageName.MainCoolZoneSeeAll:
                    createdViewModel = GetPageCoolZoneSeeAllList(args);
                    break;

                case PageName.MainAppsForMeSeeAll:
                    createdViewModel = GetPageAppsForMeSeeAllList(args);
                    break;

                // For Main or any name not listed, no page is created here and null is returned,
                // so Navigate goes home through NavigateHome.
                case PageName.Main:
                default:
                    createdViewModel = null;
                    break;
            }

            return createdViewModel;
        }

        /// <summary>
        /// SignIn 홈 서브 화면 ViewModel을 획득한다(회원가입)
        /// </summary>
        /// <param name="args">페이지가 폼에 요구되는 인자</param>
        /// <returns>SignIn ViewModel 인스턴스</returns>
        private PageViewModelBase GetPageSignUp(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = new SignUpPageViewModel(StringResource.AQuavilorApps612);

            List<AStoreLineMapItem> lineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            lineMap.Add(new AStoreLineMapItem(PageName.SignUp, StringResource.AQuavilorApps612, true));
            viewModel.LineMapNavigation = lineMap;

            return viewModel;
        }

        /// <summary>
        /// SignIn 홈 서브 화면 ViewModel을 획득한다(회원가입 임시ID에 의한 회원가입)
        /// </summary>
        /// <param name="args">페이지가 폼에 요구되는 인자</param>
        /// <returns>SignIn ViewModel 인스턴스</returns>
        private PageViewModelBase GetPageSignUpAdditional(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;

            AStoreOtherChannelArgs otcArgs = args as AStoreOtherChannelArgs;
            if (otcArgs != null)
            {
                viewModel = new SignUpAdditionalPageViewModel(otcArgs, StringResource.AQuavilorApps612);

                List<AStoreLineMapItem> lineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
                lineMap.Add(new AStoreLineMapItem(PageName.SignUpAdditional, StringResource.CAdditionalInfo, true));
                viewModel.LineMapNavigation = lineMap;
            }

            return viewModel;
        }

        /// <summary>
        /// Change Temporary Password 홈 서브 화면 ViewModel을 획득한다(비밀번호 갱신)
        /// </summary>
        /// <param name="args">페이지가 폼에 요구되는 인자</param>
        /// <returns>Change Temporary Password ViewModel 인스턴스</returns>
        private PageViewModelBase GetPageChangeTemporaryPassword(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = new ChangeTemporaryPasswordPageViewModel(StringResource.ChangePasswdStr, args);

            List<AStoreLineMapItem> lineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            lineMap.Add(new AStoreLineMapItem(PageName.ChangeTemporaryPassword, StringResource.ChangePasswdStr, true));
            viewModel.LineMapNavigation = lineMap;

            return viewModel;
        }

        /// <summary>
        /// Find Account 홈 서브 화면 ViewModel을 획득한다(id/pw 찾기)
        /// </summary>
        /// <param name="args">페이지가 폼에 요구되는 인자</param>
        /// <returns>Find Account ViewModel 인스턴스</returns>
        private PageViewModelBase GetPageFindAccount(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = new FindAccountPageViewModel(StringResource.CFindEmailPW);

            List<AStoreLineMapItem> lineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            lineMap.Add(new AStoreLineMapItem(PageName.FindAccount, StringResource.CFindEmailPW, true));
            viewModel.LineMapNavigation = lineMap;

            return viewModel;
        }

        /// <summary>
        /// SignUpSuccess 홈 서브 화면 ViewModel을 획득한다(회원가입 성공 Default)
        /// </summary>
        /// <param name="args">페이지가 폼에 요구되는 인자</param>
        /// <returns>SignUpSuccess ViewModel 인스턴스</returns>
        private PageViewModelBase GetPageSignUpSuccess(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = new SignUpSuccessPageViewModel(StringResource.CWelcome, args);

            List<AStoreLineMapItem> lineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            lineMap.Add(new AStoreLineMapItem(PageName.SignUpSuccess, StringResource.AQuavilorApps612, true));
            viewModel.LineMapNavigation = lineMap;

            return viewModel;
        }

        /// <summary>
        /// 판매자 상품 리스트 서브 화면 ViewModel을 획득한다(판매자 상품 리스트)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>SellerMore 인스턴스</returns>
        private PageViewModelBase GetPageSellerMore(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;

            AStoreProductListBySellerRequestArgs sellerArgs = args as AStoreProductListBySellerRequestArgs;
            // The seller page has no fallback request. Other args yield null, and Navigate goes
            // home.
            if (sellerArgs != null)
            {
                viewModel = new SellerMoreViewModel(StringResource.AQuavilorApps402, args);

                List<AStoreLineMapItem> lineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
                lineMap.Add(new AStoreSellerPageLineMapItem(PageName.SellerMore, sellerArgs, true));
                viewModel.LineMapNavigation = lineMap;
            }

            return viewModel;
        }

        /// <summary>
        /// NEW SeeAll 서브 화면 ViewModel을 획득한다(이번 주 신상품)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>NEW SeeAll 인스턴스</returns>
        private PageViewModelBase GetPageNewSeeAllList(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;

            // When args are not of the expected type, this and the other list factories with an
            // else branch fall back to a built-in request instead of failing. The breadcrumb entry
            // is the same either way.
            if (args as AStoreSeeAllListRequestArgs != null)
            {
                viewModel = new NormalListViewModel(args as AStoreSeeAllListRequestArgs, StringResource.EasyViewNewStr);
            }
            else
            {
                viewModel = new NormalListViewModel(new AStoreSeeAllListRequestArgs("New"), StringResource.EasyViewNewStr);
            }

            List<AStoreLineMapItem> mainLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            mainLineMap.Add(new AStoreLineMapItem(PageName.MainNewProductSeeAll, StringResource.EasyViewNewStr, true));
            viewModel.LineMapNavigation = mainLineMap;

            return viewModel;
        }

        /// <summary>
        /// Hot SeeAll 서브 화면 ViewModel을 획득한다(뜨는 추천 상품)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>Hot SeeAll 인스턴스</returns>
        private PageViewModelBase GetPageHotSeeAllList(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;

            if (args as AStoreSeeAllListRequestArgs != null)
            {
                viewModel = new NormalListViewModel(args as AStoreSeeAllListRequestArgs, StringResource.AQuavilorApps615);
            }
            else
            {
                viewModel = new NormalListViewModel(new AStoreSeeAllListRequestArgs("Hot"), StringResource.AQuavilorApps615);
            }

            List<AStoreLineMapItem> mainLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            mainLineMap.Add(new AStoreLineMapItem(PageName.MainHotProductSeeAll, StringResource.AQuavilorApps615, true));
            viewModel.LineMapNavigation = mainLineMap;

            return viewModel;
        }

        /// <summary>
        /// Main CoolZone See All 홈 서브 화면 ViewModel을 획득한다
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>See All ViewModel 인스턴스</returns>
        private PageViewModelBase GetPageCoolZoneSeeAllList(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;

            if (args as AStoreMainProductListRequestArgs != null)
            {
                viewModel = new CoolZoneListViewModel(args as AStoreMainProductListRequestArgs, StoreCommon.StoreTabDispName);
            }
            else
            {
                viewModel = new CoolZoneListViewModel(new AStoreMainProductListRequestArgs("Cool"), StoreCommon.StoreTabDispName);
            }

            List<AStoreLineMapItem> mainLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            mainLineMap.Add(new AStoreLineMapItem(PageName.MainCoolZoneSeeAll, StoreCommon.StoreTabDispName, true));
            viewModel.LineMapNavigation = mainLineMap;

            return viewModel;
        }

        /// <summary>
        /// Apps For Me See All 홈 서브 화면 ViewModel을 획득한다
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>See All ViewModel 인스턴스</returns>
        private PageViewModelBase GetPageAppsForMeSeeAllList(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;

            if (args as AStoreMainProductListRequestArgs != null)
            {
                viewModel = new AppsForMeListViewModel(args as AStoreMainProductListRequestArgs, StringResource.AQuavilorApps339);
            }
            else
            {
                viewModel = new AppsForMeListViewModel(new AStoreMainProductListRequestArgs("AppsForMe", "0"), StringResource.AQuavilorApps339);
            }

            List<AStoreLineMapItem> mainLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            mainLineMap.Add(new AStoreLineMapItem(PageName.MainAppsForMeSeeAll, StringResource.AQuavilorApps339, true));
            viewModel.LineMapNavigation = mainLineMap;

            return viewModel;
        }

        /// <summary>
        /// TopPaid TopFree SeeAll 서브 화면 ViewModel을 획득한다(유료/무료 TOP)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>Top SeeAll 인스턴스</returns>
        private PageViewModelBase GetPageTopSeeAllList(AStoreManagedArgs args)
        {
            string title = string.Empty;
            PageViewModelBase viewModel = null;
            AStoreSeeAllListRequestArgs seeAllArgs = args as AStoreSeeAllListRequestArgs;

            // With no usable args, the top list defaults to free or paid depending on
            // StoreCommon.IsFreeFirst. The item count comes from TopSeeAllListCount, and the other
            // literal values are passed as they stand.
            if (seeAllArgs == null)
            {
                // 기본 스토어일 경우, 무료가 Default 이다
                if (StoreCommon.IsFreeFirst == true)
                {
                    seeAllArgs = new AStoreSeeAllListRequestArgs("TopFree", Properties.Settings.Default.TopSeeAllListCount, "1", "02", "03");
                }
                else
                {
                    seeAllArgs = new AStoreSeeAllListRequestArgs("TopPaid", Properties.Settings.Default.TopSeeAllListCount, "1", "03", "03");
                }
            }

            title = StringResource.AQuavilorApps313;
            viewModel = new TopNormalListViewModel(seeAllArgs, title);

            List<AStoreLineMapItem> mainLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            mainLineMap.Add(new AStoreLineMapItem(PageName.MainTopProductSeeAll, title, true));
            viewModel.LineMapNavigation = mainLineMap;

            return viewModel;
        }

        /// <summary>
        /// GetPageBannerList 서브 화면 ViewModel을 획득한다(메인 배너)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>GetPageBannerList 인스턴스</returns>
        private PageViewModelBase GetPageBannerList(AStoreManagedArgs args)
        {
            string title = string.Empty;
            PageViewModelBase viewModel = null;

            AStoreBannerProductListRequestArgs seeAllArgs = args as AStoreBannerProductListRequestArgs;
            // The banner page has no fallback request. Other args yield null, and Navigate goes
            // home.
            if (seeAllArgs != null)
            {
                title = seeAllArgs.BannerListTitle;
                viewModel = new EventListViewModel(seeAllArgs, title);

                List<AStoreLineMapItem> bannerLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
                bannerLineMap.Add(new AStoreBannerListLineMapItem(PageName.BannerProductList, seeAllArgs, true));
                viewModel.LineMapNavigation = bannerLineMap;
            }

            return viewModel;
        }

        /// <summary>
        /// SearchResultList 서브 화면 ViewModel을 획득한다(검색 결과)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>SearchResultList 인스턴스</returns>
        private PageViewModelBase GetPageSearchResultList(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;

            // Without search arguments, the view model and the breadcrumb item below both get the
            // fixed keyword.
            AStoreSearchResultListRequestArgs searchResultArgs = (args as AStoreSearchResultListRequestArgs) ?? new AStoreSearchResultListRequestArgs("kies");
            viewModel = new SearchResultListViewModel(searchResultArgs, StringResource.SearchResultTitleStr);

            List<AStoreLineMapItem> searchResultLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            searchResultLineMap.Add(new AStoreSearchResultListLineMapItem(PageName.SearchResultList, StringResource.SearchResultTitleStr, searchResultArgs, true));
            viewModel.LineMapNavigation = searchResultLineMap;

            return viewModel;
        }

        /// <summary>
        /// 스토어 메인 화면 > 우측 SnB MyAccount 패널 > 찜한 목록 서브 화면 ViewModel을 획득한다(찜한 목록)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>WishList 인스턴스</returns>
        private PageViewModelBase GetPageWishList(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;

            if (args as AStoreWishListRequestArgs != null)
            {
                viewModel = new WishListViewModel(args as AStoreWishListRequestArgs, StringResource.WishListHeaderStr);
            }
            else
            {
                viewModel = new WishListViewModel(new AStoreWishListRequestArgs(Properties.Settings.Default.WishListCount, "1"), StringResource.WishListHeaderStr);
            }

            List<AStoreLineMapItem> searchResultLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            searchResultLineMap.Add(new AStoreLineMapItem(PageName.WishListSeeAll, StringResource.WishListHeaderStr, true));
            viewModel.LineMapNavigation = searchResultLineMap;

            return viewModel;
        }


        /// <summary>
        /// 스토어 메인 화면 > 우측 SnB MyAccount 패널 > 다운로드 서브 화면 ViewModel을 획득한다(구매 내역)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>다운로드 인스턴스</returns>
        private PageViewModelBase GetPagePurchaseHistoryList(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;
            AStorePurchaseHistoryListRequestArgs requestArgs = args as AStorePurchaseHistoryListRequestArgs;

            if (requestArgs != null)
            {
                viewModel = new PurchaseHistoryListViewModel(requestArgs, StringResource.PurchaseHistoryHeader);
            }
            else
            {
                viewModel = new PurchaseHistoryListViewModel(new AStorePurchaseHistoryListRequestArgs(), StringResource.PurchaseHistoryHeader);
            }

            List<AStoreLineMapItem> searchResultLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            searchResultLineMap.Add(new AStoreLineMapItem(PageName.PurchaseHistoryList, StringResource.MyDownloadsStr, true));
            viewModel.LineMapNavigation = searchResultLineMap;

            return viewModel;
        }

        /// <summary>
        /// 스토어 메인 화면 > 우측 SnB MyAccount 패널 > 나의 쿠폰함 서브 화면 ViewModel을 획득한다(나의 쿠폰함)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>나의 쿠폰함 인스턴스</returns>
        private PageViewModelBase GetPageMyCouponList(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;
            AStoreMyCouponListRequestArgs requestArgs = args as AStoreMyCouponListRequestArgs;

            if (requestArgs != null)
            {
                viewModel = new MyCouponListViewModel(requestArgs, StringResource.MyCouponListHeader);
            }
            else
            {
                viewModel = new MyCouponListViewModel(new AStoreMyCouponListRequestArgs(), StringResource.MyCouponListHeader);
            }

            List<AStoreLineMapItem> searchResultLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            searchResultLineMap.Add(new AStoreLineMapItem(PageName.MyVoucherList, StringResource.MyCouponListHeader, true));
            viewModel.LineMapNavigation = searchResultLineMap;

            return viewModel;
        }

        /// <summary>
        /// 스토어 메인 화면 > 우측 SnB MyAccount 패널 > 나의 상품Q&A 서브 화면 ViewModel을 획득한다(나의 상품Q&A)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>상품Q&A인스턴스</returns>
        private PageViewModelBase GetPageQnaList(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;
            AStoreQnaListRequestArgs requestArgs = args as AStoreQnaListRequestArgs;

            if (requestArgs != null)
            {
                viewModel = new QnaListViewModel(requestArgs, StringResource.MyQnaHeader);
            }
            else
            {
                viewModel = new QnaListViewModel(new AStoreQnaListRequestArgs(), StringResource.MyQnaHeader);
            }

            List<AStoreLineMapItem> searchResultLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            searchResultLineMap.Add(new AStoreLineMapItem(PageName.MyQnaList, StringResource.MyQnaHeader, true));
            viewModel.LineMapNavigation = searchResultLineMap;

            return viewModel;
        }

        /// <summary>
        /// 스토어 메인 화면 > 우측 SnB MyAccount 패널 > 프로필 확인 서브 화면 ViewModel을 획득한다(프로필 확인)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>프로필 확인 인스턴스</returns>
        private PageViewModelBase GetPagePersonalProfile(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;
            AStoreRequestArgs requestArgs = args as AStoreRequestArgs;

            if (requestArgs != null)
            {
                viewModel = new PersonalProfileViewModel(requestArgs, StringResource.MyprofileHeader);
            }
            else
            {
                viewModel = new PersonalProfileViewModel(new AStoreRequestArgs(), StringResource.MyprofileHeader);
            }

            List<AStoreLineMapItem> secondLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            secondLineMap.Add(new AStoreLineMapItem(PageName.MyProfile, StringResource.MyprofileHeader, true));
            viewModel.LineMapNavigation = secondLineMap;

            return viewModel;
        }

        /// <summary>
        /// 카테고리 상품 리스트 서브 화면 ViewModel을 획득한다(달력, 만화/동화, 게임, 생활/유틸, 미디어/도서, 라이프 스타일 TAB 상품 리스트)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>카테고리 리스트 인스턴스</returns>
        private PageViewModelBase GetPageCategoryProductList(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;
            AStoreCategoryProductListRequestArgs seeAllArgs = args as AStoreCategoryProductListRequestArgs;

            // Category lists, sub-category lists, profile edit and product detail also return null
            // for unexpected args instead of using a fallback.
            if (seeAllArgs != null)
            {
                viewModel = new ProductListViewModel(seeAllArgs, String.Empty);
                // CategoryID is copied from the request onto the view model.
                viewModel.CategoryID = seeAllArgs.CategoryId;
            }
            else
            {
                return null;
            }
            
            List<AStoreLineMapItem> categoryLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
            categoryLineMap.Add(new AStoreCategoryListLineMapItem(PageName.CategoryProductList, seeAllArgs, true));
            viewModel.LineMapNavigation = categoryLineMap;

            return viewModel;
        }

        /// <summary>
        /// 서브 카테고리 상품 리스트 서브 화면 ViewModel을 획득한다(~ 매거진, ~ 갤러리, ~ 에듀 등 상품 리스트)
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>카테고리 리스트 인스턴스</returns>
        private PageViewModelBase GetPageSubCategoryProductList(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;
            AStoreSubCategoryProductListRequestArgs seeAllArgs = args as AStoreSubCategoryProductListRequestArgs;

            if (seeAllArgs != null)
            {
                viewModel = new SubProductListViewModel(seeAllArgs, String.Empty);
                viewModel.CategoryID = seeAllArgs.CategoryId;
            }
            else
            {
                return null;
            }

            // The sub-category trail has two entries, the parent category list first and then the
            // sub-category. Only the last entry is built with the trailing true argument.
            List<AStoreLineMapItem> categoryLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);

            // 상위 카테고리 리스트 보존
            AStoreCategoryProductListRequestArgs requestArgs = new AStoreCategoryProductListRequestArgs(seeAllArgs.ParentCategoryId, seeAllArgs.ParentCategoryName);
            // Status is copied so the parent entry carries the same Status value as the
            // sub-category request.
            requestArgs.Status = seeAllArgs.Status;

            categoryLineMap.Add(new AStoreCategoryListLineMapItem(PageName.CategoryProductList, requestArgs));
            
            // 하위 카테고리 리스트 보존
            categoryLineMap.Add(new AStoreSubCategoryListLineMapItem(PageName.SubCategoryProductList, seeAllArgs, true));
            viewModel.LineMapNavigation = categoryLineMap;

            return viewModel;
        }

        /// <summary>
        /// 정보 수정 서브 화면 ViewModel을 획득한다
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <returns>정보 수정 인스턴스</returns>
        private PageViewModelBase GetPageProfileModify(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;
            MemberProfileModifyArgs modifyArgs = args as MemberProfileModifyArgs;
            if (modifyArgs != null)
            {
                viewModel = new ProfileModifyViewModel(modifyArgs, StringResource.MyprofileHeader);
            }
            else
            {
                return null;
            }

            // The edit page appends to a copy of the current trail, so its breadcrumbs continue
            // from the page it was opened from.
            List<AStoreLineMapItem> secondLineMap = GetOldListClone();
            secondLineMap.Add(new AStoreLineMapItem(PageName.ProfileModify, StringResource.EditAccountInforHeader, true));
            viewModel.LineMapNavigation = secondLineMap;

            return viewModel;
        }

        /// <summary>
        /// 판매자 문의 서브 화면 ViewModel을 획득한다
        /// </summary>
        /// <param name="args">페이지가 폼에 요구되는 인자</param>
        /// <returns>AskTheSeller ViewModel 인스턴스</returns>
        private PageViewModelBase GetPageAskTheSeller(AStoreManagedArgs args)
        {
            PageViewModelBase viewModel = null;
            return viewModel;
        }

        /// <summary>
        /// 상세 정보 서브 화면 ViewModel을 획득한다
        /// </summary>
        /// <param name="args">서브 화면이 폼에 요구되는 인자</param>
        /// <param name="lineMap">라인 맵 정보</param>
        /// <param name="isAgain">같은 상품을 다시 이동했을 경우</param>
        /// <returns>상세 정보 리스트 인스턴스</returns>
        private PageViewModelBase GetPageProductDetail(AStoreManagedArgs args, List<AStoreLineMapItem> lineMap, Boolean isAgain)
        {
            PageViewModelBase viewModel = null;
            AStoreProductDetailRequestArgs pdArgs = args as AStoreProductDetailRequestArgs;

            if (pdArgs != null)
            {
                viewModel = new DetailInfoFrameViewModel(pdArgs, string.Empty);
                viewModel.CategoryID = pdArgs.CategoryId;
            }
            else
            {
                return null;
            }

            // 같은 상세 정보로 다시 이동했을 겡우 기존에 있는 상세 정보를 제거한다
            if (isAgain == true)
            {
                // With isAgain, the last entry of the copied trail is dropped before the scan. On
                // an empty trail RemoveAt(-1) throws ArgumentOutOfRangeException, which Navigate
                // catches and answers by going home.
                lineMap.RemoveAt(lineMap.Count - 1);
            }

            // The new entry is always made under PageName.ProductDetail, also for
            // AgainProductDetail and DirectProductDetail requests.
            AStoreProductDetailLineMapItem pdLineMapItem = new AStoreProductDetailLineMapItem(PageName.ProductDetail, pdArgs, true);

            // 상세정보 뷰의 경우, 상단 카테고리 탭을 통해 직접 이동하는 경우, 리스트에 중복으로 화면 스택이 쌓이는 경우가 있다.
            // 때문에 이것을 방지하기 위해 기존 목록에 중복으로 쌓이는것을 방지한다

            // 기존 목록에 해당 상품 페이지가 중복으로 쌓여 있는지 검사한다
            int nextRemoveIndex = 0;
            // Scans the trail for an entry whose LineMapTitle equals the new detail entry's title.
            // Example: the trail is [Category, DetailA, Seller, DetailB] and the request's title
            // matches DetailA. At the match nextRemoveIndex is 2, so 4 - 2 = 2 entries are cut
            // from the end. That leaves [Category, DetailA], and the existing DetailA entry stands
            // for the new page instead of a new entry being added.
            foreach (AStoreLineMapItem lineMapItem in lineMap)
            {
                nextRemoveIndex++;

                // 중복으로 쌓인 것을 찾았다 ! 그 위에 쌓인 모두 백스페이스를 통해 제거한다
                if (lineMapItem.LineMapTitle == pdLineMapItem.LineMapTitle)
                {
                    Int32 removeSizeToBack = lineMap.Count - nextRemoveIndex;

                    // 중복된 상품 라인을 찾았다 ! 그 위에 모두 백 스페이스해서 제거한다
                    for (Int32 counter = removeSizeToBack; counter > 0; counter--)
                    {
                        // The list is changed inside the foreach only because the method returns
                        // right after. Going on with the loop after a removal would throw
                        // InvalidOperationException.
                        lineMap.RemoveAt(lineMap.Count - 1);
                    }

                    _activePageVM.IsEnableLineMapRight = _undoStack.CanPop;
                    viewModel.LineMapNavigation = lineMap;

                    // The matched entry stays as the last entry of the trail, and no second entry
                    // for the same product is added.
                    return viewModel;
                }
            }

            // 만일 중복이 없다면, 새롭게 추가한다
            lineMap.Add(pdLineMapItem);
            viewModel.LineMapNavigation = lineMap;

            return viewModel;
        }

        /// <summary>
        /// 기존 라인맵 리스트를 복제하여 리턴해준다
        /// </summary>
        /// <returns>라인맵 리스트</returns>
        private List<AStoreLineMapItem> GetOldListClone()
        {
            // With no active page, an empty list is returned.
            List<AStoreLineMapItem> lineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);

            if (_activePageVM != null)
            {
                List<AStoreLineMapItem> backupLineMap = _activePageVM.LineMapNavigation;

                // Every entry is rebuilt with new args objects, so the new trail shares no item
                // with the active page's trail. Trimming it in GetPageProductDetail leaves the
                // current page's breadcrumbs untouched. The copies use the constructors without
                // the trailing true argument, so only the entry the new page adds carries it.
                foreach (AStoreLineMapItem lineMapItem in backupLineMap)
                {
                    // 서브 카테고리 리스트
                    if (lineMapItem is AStoreSubCategoryListLineMapItem)
                    {
                        AStoreSubCategoryListLineMapItem asubCategoryListLineMapItem = lineMapItem as AStoreSubCategoryListLineMapItem;

                        if (asubCategoryListLineMapItem != null)
                        {
                            lineMap.Add(new AStoreSubCategoryListLineMapItem(asubCategoryListLineMapItem.PageViewName, new AStoreSubCategoryProductListRequestArgs(
                                                                             asubCategoryListLineMapItem.SubCategoryArgs.CategoryId,
                                                                             asubCategoryListLineMapItem.SubCategoryArgs.CategoryName,
                                                                             asubCategoryListLineMapItem.SubCategoryArgs.ParentCategoryId,
                                                                             asubCategoryListLineMapItem.SubCategoryArgs.ParentCategoryName,
                                                                             asubCategoryListLineMapItem.SubCategoryArgs.PageNo,
                                                                             asubCategoryListLineMapItem.SubCategoryArgs.Status,
                                                                             asubCategoryListLineMapItem.SubCategoryArgs.Sortby)));
                        }
                    }

                    // 카테고리 리스트
                    else if (lineMapItem is AStoreCategoryListLineMapItem)
                    {
                        AStoreCategoryListLineMapItem acategoryListLineMapItem = lineMapItem as AStoreCategoryListLineMapItem;

                        if (acategoryListLineMapItem != null)
                        {
                            lineMap.Add(new AStoreCategoryListLineMapItem(acategoryListLineMapItem.PageViewName, new AStoreCategoryProductListRequestArgs(
                                                                          acategoryListLineMapItem.CategoryArgs.CategoryId,
                                                                          acategoryListLineMapItem.CategoryArgs.CategoryName,
                                                                          acategoryListLineMapItem.CategoryArgs.PageNo,
                                                                          acategoryListLineMapItem.CategoryArgs.Status,
                                                                          acategoryListLineMapItem.CategoryArgs.Sortby)));
                        }
                    }

                    // 검색 결과 리스트
                    else if (lineMapItem is AStoreSearchResultListLineMapItem)
                    {
                        AStoreSearchResultListLineMapItem asearchResultListLineMapItem = lineMapItem as AStoreSearchResultListLineMapItem;

                        if (asearchResultListLineMapItem != null)
                        {
                            AStoreSearchResultListRequestArgs requestArgs = null;

                            // A search entry keeps only the keyword, and its other request values
                            // are reset. They use the literal codes when
                            // AStoreStatic.IsGlobalFreeStore is set and the single-argument
                            // defaults otherwise.
                            if (AStoreStatic.IsGlobalFreeStore == true)
                            {
                                requestArgs = new AStoreSearchResultListRequestArgs(asearchResultListLineMapItem.SearchResultArgs.SearchKeyword, "1", "02", "08");
                            }
                            else
                            {
                                requestArgs = new AStoreSearchResultListRequestArgs(asearchResultListLineMapItem.SearchResultArgs.SearchKeyword);
                            }

                            lineMap.Add(new AStoreSearchResultListLineMapItem(asearchResultListLineMapItem.PageViewName, asearchResultListLineMapItem.LineMapTitle, requestArgs));
                        }
                    }

                    // 배너 상품 리스트
                    else if (lineMapItem is AStoreBannerListLineMapItem)
                    {
                        AStoreBannerListLineMapItem aerBannerListLineMapItem = lineMapItem as AStoreBannerListLineMapItem;

                        if (aerBannerListLineMapItem != null)
                        {
                            lineMap.Add(new AStoreBannerListLineMapItem(aerBannerListLineMapItem.PageViewName, new AStoreBannerProductListRequestArgs(
                                                                        aerBannerListLineMapItem.BannerListArgs.BannerListId,
                                                                        aerBannerListLineMapItem.BannerListArgs.BannerListTitle,
                                                                        aerBannerListLineMapItem.BannerListArgs.BannerImg,
                                                                        aerBannerListLineMapItem.BannerListArgs.DeviceId)));
                        }
                    }

                    // 판매자 관련 상품 리스트
                    else if (lineMapItem is AStoreSellerPageLineMapItem)
                    {
                        AStoreSellerPageLineMapItem asellerPageLineMapItem = lineMapItem as AStoreSellerPageLineMapItem;

                        if (asellerPageLineMapItem != null)
                        {
                            lineMap.Add(new AStoreSellerPageLineMapItem(asellerPageLineMapItem.PageViewName, new AStoreProductListBySellerRequestArgs(
                                                                        asellerPageLineMapItem.SellerProductListArgs.SellerId,
                                                                        asellerPageLineMapItem.SellerProductListArgs.Status,
                                                                        asellerPageLineMapItem.SellerProductListArgs.DeviceId)));
                        }
                    }
                    else if (lineMapItem is AStoreProductDetailLineMapItem)
                    {
                        AStoreProductDetailLineMapItem aproductDetailLineMapItem = lineMapItem as AStoreProductDetailLineMapItem;

                        if (aproductDetailLineMapItem != null)
                        {
                            lineMap.Add(new AStoreProductDetailLineMapItem(aproductDetailLineMapItem.PageViewName, new AStoreProductDetailRequestArgs(
                                                                           aproductDetailLineMapItem.ProductDetailArgs.ProductId,
                                                                           aproductDetailLineMapItem.ProductDetailArgs.ProductName,
                                                                           aproductDetailLineMapItem.ProductDetailArgs.CategoryId,
                                                                           aproductDetailLineMapItem.ProductDetailArgs.CategoryName,
                                                                           aproductDetailLineMapItem.ProductDetailArgs.RestrictedAge)));
                        }
                    }

                    // 기타 페이지
                    else
                    {
                        // Types not listed above are copied with page name and title only.
                        lineMap.Add(new AStoreLineMapItem(lineMapItem.PageViewName, lineMapItem.LineMapTitle));
                    }
                }
            }

            return lineMap;
        }
        #endregion
    }
    /** @}*/
}
