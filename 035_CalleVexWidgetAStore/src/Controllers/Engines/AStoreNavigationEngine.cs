using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CalleVex.Widget.AStore;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.ViewModels;
using CalleVex.Widget.AStore.Controllers.Utils;

namespace CalleVex.Widget.AStore.Controllers.Engines
{
	/// <summary>
	/// Owns the home page view model for its whole life and swaps the active page between it and
	/// newly built pages, keeping bounded undo/redo stacks. The home page is never pushed onto
	/// either stack, so history holds only non-home pages.
	/// </summary>
	internal sealed class AStoreNavigationEngine
	{
		/// <summary>
		/// Initial size of every breadcrumb list built here; lists may still grow past it, because
		/// the list type resizes.
		/// </summary>
		private const int MAX_CAPACITY = 3;

		// ViewModel 멤버
		private PageViewModelBase _homePageVM;
		/// <summary>
		/// Either the same instance as _homePageVM or a page built by CreatePageViewModel; the code
		/// compares the two with Equals to tell which case applies.
		/// </summary>
		private PageViewModelBase _activePageVM;

		// UndoStack & RedoStack
		private AStoreHistoryStack _undoStack;
		/// <summary>
		/// Both stacks dispose the view models they drop or clear, so a page must sit in at most
		/// one place (active, undo or redo) at a time, or it would be disposed while still in use.
		/// </summary>
		private AStoreHistoryStack _redoStack;

		public PageViewModelBase CurrentActivePageVM { get { return _activePageVM; } }

		#region FACTORY METHODS

		/// <summary>
		/// 이 메소드는 세 번째 pivot에서 first-depth AStorePlayPage 이동에 사용하고
		/// 이 메소드를 호출하면 즉시 DirectProductDetail 페이지로 이동합니다.
		/// </summary>
		/// <param name="productId"></param>
		/// <returns></returns>
		public PageViewModelBase NavigateMarketingDetailStart(string productId)
		{
			// AStorePlayPage로 이동 전에 있던 페이지가 HomePageVM이 아니라면
			// HomePageVM으로 초기화 시켜줍니다.
			if(!_homePageVM.Equals(_activePageVM)) this.InitializeNavigator();

			// Direct 페이지는 디테일 페이지와 같되
			// LineMap UI만 < 홈 으로 보이고, BackButton, ForwardButton이 보이지 않습니다.
			return Navigate(PageName.DirectProductDetail, new AStoreProductDetailRequestArgs(productId, CommonResource.StringResource.DproductInformationStr, string.Empty, string.Empty));
		}

		/// <summary>
		/// 이 메소드를 호출함으로써 각 페이지로의 네비게이팅이 가능해집니다.
		/// </summary>
		/// <param name="pageViewName">미리 정해진 상수를 사용합니다.</param>
		/// <returns></returns>
		public PageViewModelBase Navigate(PageName pageViewName, AStoreManagedArgs args)
		{
			// For HOME or an unknown name, CreatePageViewModel returns null and Navigate goes home
			// through NavigateHome below.
			PageViewModelBase newPageVM = CreatePageViewModel(pageViewName, args);

			// 의도하지 않은 argument를 사용했다면 무조건 HomePage로 이동합니다.
			if (newPageVM == null) return NavigateHome();

			// 기존 페이지를 비활성화하고, 홈 페이지가 아니라면 히스토리에 저장합니다.
			if (_activePageVM.Equals(_homePageVM))
			{
				// Leaving home pushes nothing, so Back from the first page after home finds an
				// empty undo stack and falls through to NavigateHome.
				_activePageVM.DeActivate();
				_activePageVM = newPageVM;
			}
			else
			{
				_activePageVM.DeActivate();
				// The page is deactivated but not disposed here; it stays alive in the undo stack
				// until popped, evicted by capacity or cleared.
				_undoStack.Push(new AStoreHistoryItem(_activePageVM));
				_activePageVM = newPageVM;

				// 새 페이지로 이동하면 앞으로 가기 이력은 지워집니다.
				if (_redoStack.CanPop) _redoStack.Clear();
			}

			// The breadcrumb arrows are set after the stack changes so they reflect the new depth.
			// For example, home, then A, then B leaves one item (A) on undo, so the left arrow is
			// enabled and the right is not.
			_activePageVM.IsEnableLineMapLeft = _undoStack.CanPop;
			_activePageVM.IsEnableLineMapRight = _redoStack.CanPop;
			_activePageVM.Activate();

			// 백그라운드에서 모델을 로드합니다.
			Application.Current.Dispatcher.BeginInvoke((Action)(() => { _activePageVM.LoadModel(); }));

			// LoadModel is queued on the dispatcher, so it runs after this method returns and the
			// caller has shown the page.
			return _activePageVM;
		}

		/// <summary>
		/// 이 메소드를 호출함으로써 최상위 페이지로의 네비게이팅이 가능해집니다.
		/// </summary>
		/// <returns></returns>
		public PageViewModelBase NavigateHome()
		{
			// Home으로 이동 전에 있던 페이지가 HomePageVM이 아니라면
			// HomePageVM으로 초기화 시켜줍니다.
			// HomePageVM에서 HomePageVM으로 이동이 되지 않게끔 합니다.
			if (!_homePageVM.Equals(_activePageVM)) this.InitializeNavigator();

			// 백그라운드에서 모델을 로드합니다.
			Application.Current.Dispatcher.BeginInvoke((Action)(() => { _activePageVM.LoadModel(); }));

			// Calling from home skips InitializeNavigator, so home is neither re-activated nor its
			// history cleared, but its model is still reloaded.
			return _activePageVM;
		}

		/// <summary>
		/// 이 메소드를 호출함으로써 이전 페이지로의 이동이 가능해집니다.
		/// </summary>
		/// <returns></returns>
		public PageViewModelBase NavigateBack()
		{
			// An empty undo stack means the page before this one was home, so Back becomes a full
			// reset to home.
			if (_undoStack.CanPop)
			{
				// 현재 페이지를 비활성화하고 RedoStack에 저장한 뒤 이전 페이지를 활성화합니다.
				_activePageVM.DeActivate();
				_redoStack.Push(new AStoreHistoryItem(_activePageVM));
				// Popped pages are reused as they were and LoadModel is not queued, so they show
				// whatever data they held when they were left.
				_activePageVM = _undoStack.Pop().PageVM;
				_activePageVM.Activate();
				_activePageVM.IsEnableLineMapLeft = _undoStack.CanPop;
				_activePageVM.IsEnableLineMapRight = _redoStack.CanPop;
			}
			else return NavigateHome();

			// The arrows are set after Activate here, the reverse of the order in Navigate.
			return _activePageVM;
		}

		/// <summary>
		/// 이 메소드를 호출함으로써 다음 페이지로의 이동이 가능해집니다.
		/// </summary>
		/// <returns></returns>
		public PageViewModelBase NavigateForward()
		{
			// With nothing to redo, Forward is treated like Home and resets all history, rather
			// than doing nothing.
			if (_redoStack.CanPop)
			{
				// 현재 페이지를 비활성화하고 UndoStack에 저장한 뒤 다음 페이지를 활성화합니다.
				_activePageVM.DeActivate();
				// Undo has a fixed capacity, so this push may dispose the oldest undo page.
				_undoStack.Push(new AStoreHistoryItem(_activePageVM));
				_activePageVM = _redoStack.Pop().PageVM;
				_activePageVM.Activate();
				_activePageVM.IsEnableLineMapLeft = _undoStack.CanPop;
				_activePageVM.IsEnableLineMapRight = _redoStack.CanPop;
			}
			else return NavigateHome();

			return _activePageVM;
		}

		/// <summary>
		/// 쓰기 권한 부여 후 의도적으로 로딩을 다시 fetch하고자 할 때 사용합니다.
		/// </summary>
		public void RefreshCurrentPage()
		{
			// Runs synchronously on the caller's thread, unlike the queued loads in Navigate and
			// NavigateHome.
			if (_activePageVM != null) _activePageVM.LoadModel();
		}
		#endregion

		#region CONSTRUCTOR & INITIALIZER

		/// <summary>
		/// 이 클래스의 생성자입니다. 스택 사이즈를 초기화합니다.
		/// </summary>
		public AStoreNavigationEngine(int maxHistoryCapacity)
		{
			_undoStack = new AStoreHistoryStack(maxHistoryCapacity);
			_redoStack = new AStoreHistoryStack(maxHistoryCapacity);

			// The home view model is created once and lives until Dispose; InitializeNavigator
			// only re-activates it and never rebuilds it.
			_homePageVM = new StoreMainViewModel(new AStoreDeviceInfoRequstArgs());

			// Requires both stacks and _homePageVM to be set first, because InitializeNavigator
			// clears the stacks and activates home.
			InitializeNavigator();

			AStoreLogger.Information("AStoreNavigationEngine is created.");
		}

		/// <summary>
		/// 이 클래스의 소멸자입니다.
		/// </summary>
		~AStoreNavigationEngine()
		{
			AStoreLogger.Information("AStoreNavigationEngine is destroyed.");
		}

		/// <summary>
		/// 다른 엔진의 Termination 메소드를 호출할 때 Dispose 메소드를 호출합니다.
		/// </summary>
		public void Dispose()
		{
			// Home is disposed only through this path; pages in history are disposed by the Clear
			// calls below.
			if (_homePageVM != null)
			{
				// Guards against disposing home twice when it is also the active page.
				if (!_homePageVM.Equals(_activePageVM) && _activePageVM != null)
				{
					_activePageVM.Dispose();
					_activePageVM = null;
				}

				_homePageVM.Dispose();
				_homePageVM = null;
			}

			_undoStack.Clear();
			_redoStack.Clear();

			AStoreLogger.Information("AStoreNavigationEngine is disposed");
		}

		#endregion

		#region HELPER METHODS

		/// <summary>
		/// 스택과 관련 페이지 핸들을 초기화합니다.
		/// </summary>
		private void InitializeNavigator()
		{
			// 쌓여있는 히스토리를 모두 지워줍니다.
			_undoStack.Clear();
			// Clearing disposes every stored page, so no stacked view model is valid after this.
			_redoStack.Clear();

			// 현재 페이지가 있는 경우 모두 소멸시켜줍니다.
			// 홈 뷰 모델이 여기서 일단 활성화가 되지 않으면 LineMap에서 홈을 클릭할 경우 Backward/Forward 버튼
			// 비활성화 상태가 초기화되지 않은 상태로 이동하게 됨
			if (_activePageVM != null)
			{
				// ViewModel Dispose
				_activePageVM.Dispose();
				// If the active page is home, it is disposed here and then assigned and activated
				// again below. Home is therefore reused after its own Dispose.
				_activePageVM = null;
			}

			//최상위 페이지비에 있는 핸들을 맵핑 해줍니다.
			_activePageVM = _homePageVM;

			//최상위 페이지를 Activate 해줍니다.
			_activePageVM.Activate();
		}

		/// <summary>
		/// 팩토리로 전달된 문자열에 따라 알맞은 Surface의 객체를 생성해줍니다.
		/// </summary>
		/// <param name="pageViewModelName">문자열</param>
		/// <returns></returns>
		private PageViewModelBase CreatePageViewModel(PageName pageViewModelName, AStoreManagedArgs args)
		{
			// Every branch must return either a view model with LineMapNavigation set, or null for
			// wrong argument types so that Navigate can fall back to home.
			PageViewModelBase newPageVM = null;
			switch (pageViewModelName)
			{
				// 상품상세보기 페이지로의 이동
				case PageName.ProductDetail:
					// Retrieved from ProductDetail or no-LineMap DetailPage
					newPageVM = GetPageProductDetail(args, GetOldListClone());
					// The breadcrumb continues from the current page's trail, using copies of its
					// items, with the product entry added at the end.
					break;

				// 다이렉트 모드 Product 페이지로의 이동
				// AStorePlayPage의 IntervalPage입니다.
				case PageName.DirectProductDetail:
					// Retrieved from small hyperlinks in AStorePlayPage
					newPageVM = GetPageProductDetail(args, new List<AStoreLineMapItem>(MAX_CAPACITY));
					// Starts an empty trail, so the direct detail breadcrumb has only the product
					// entry.
					break;

				// 일반 카테고리 상품 상품리스트 페이지로의 이동
				case PageName.CategoryProductList:
					newPageVM = GetPageCategoryProductList(args);
					break;

				// 일반 서브 카테고리 상품 상품리스트 페이지로의 이동
				case PageName.SubCategoryProductList:
					newPageVM = GetPageSubCategoryProductList(args);
					break;

				// 신상품 모두보기 페이지로의 이동
				case PageName.MainNewProductSeeAll:
					newPageVM = GetPageNewSeeAllList(args);
					break;

				// 인기상품 모두보기 페이지로의 이동
				case PageName.MainHotProductSeeAll:
					newPageVM = GetPageHotSeeAllList(args);
					break;

				// 키워드 검색 결과 모두보기 페이지로의 이동
				case PageName.SearchResultList:
					newPageVM = GetPageSearchResultList(args);
					break;

				// 위시리스트 더 보기 페이지로의 이동
				case PageName.WishListSeeAll:
					newPageVM = GetPageWishList(args);
					break;

				// 구매내역 더 보기 페이지로의 이동
				case PageName.PurchaseHistoryList:
					newPageVM = GetPagePurchaseHistoryList(args);
					break;

				// 쿠폰 더 보기 페이지로의 이동
				case PageName.MyVoucherList:
					newPageVM = GetPageMyCouponList(args);
					break;

				// QnA 더 보기 페이지로의 이동
				case PageName.MyQnaList:
					newPageVM = GetPageQnaList(args);
					break;

				// 개인정보 페이지로의 이동
				case PageName.MyProfile:
					newPageVM = GetPagePersonalProfile(args);
					break;

				// 구매내역 상세 페이지로의 이동
				case PageName.PurchaseHistoryDetail:
					newPageVM = GetPagePurchaseHistoryDetail(args);
					break;

				// Profile Modify
				case PageName.ProfileModify:
					newPageVM = GetPageProfileModify(args);
					break;

				// QnA Detail
				case PageName.MyQnaDetail:
					newPageVM = GetPageQnaDetail(args);
					break;

				// Ask the seller
				case PageName.AskTheSeller:
					newPageVM = GetPageAskTheSeller(args);
					break;

				// 여기까지 제한된 네비게이션입니다.
				// 유효하지 않은 인자를 받으면 홈 페이지로 이동합니다.
				case PageName.HOME:
				default:
					// No page is created here; null sends Navigate home through NavigateHome.
					newPageVM = null;
					break;
			}

			return newPageVM;
		}
		/// <summary>
		/// 신상품 모두보기 
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPageNewSeeAllList(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			AStoreSeeAllListRequestArgs allArgs = args as AStoreSeeAllListRequestArgs;
			if (allArgs != null) 
						resultPageVM = new NormalListViewModel(allArgs);
			else {
				// Without see-all arguments, a default "New" request is used; the breadcrumb is
				// still a single entry.
				AStoreSeeAllListRequestArgs newProductInfosArgs = new AStoreSeeAllListRequestArgs("New");
				resultPageVM = new NormalListViewModel(newProductInfosArgs);
			}

			List<AStoreLineMapItem> newLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
			newLineMap.Add(new AStoreLineMapItem(PageName.MainNewProductSeeAll, CommonResource.StringResource.EasyViewNewStr, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// 인기상품 모두보기
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPageHotSeeAllList(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			AStoreSeeAllListRequestArgs allArgs = args as AStoreSeeAllListRequestArgs;
			if (allArgs != null)
				resultPageVM = new NormalListViewModel(allArgs);
			else
			{
				AStoreSeeAllListRequestArgs newProductInfosArgs = new AStoreSeeAllListRequestArgs("Hot");
				resultPageVM = new NormalListViewModel(newProductInfosArgs);
				}

			List<AStoreLineMapItem> newLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
			newLineMap.Add(new AStoreLineMapItem(PageName.MainHotProductSeeAll, CommonResource.StringResource.EasyViewFeatured, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// 키워드 검색결과 
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPageSearchResultList(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			// Without search arguments, the view model and the breadcrumb item below both get the
			// fixed keyword.
			AStoreSearchResultListRequestArgs searchResultArgs = (args as AStoreSearchResultListRequestArgs) ?? new AStoreSearchResultListRequestArgs("kies");
			resultPageVM = new SearchResultListViewModel(searchResultArgs);

			List<AStoreLineMapItem> newLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
			newLineMap.Add(new AStoreSearchResultListLineMapItem(PageName.SearchResultList, CommonResource.StringResource.SearchResultTitleStr, searchResultArgs, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// 위시리스트 더 보기
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPageWishList(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			AStoreWishListRequestArgs wishArgs = args as AStoreWishListRequestArgs;
			if (wishArgs != null)
				resultPageVM = new WishListViewModel(wishArgs);
			else
			{
				// Default wish-list request used when no wish-list arguments were passed; the two
				// strings are passed through as they are.
				AStoreWishListRequestArgs newArgs = new AStoreWishListRequestArgs("10", "1");
				resultPageVM = new WishListViewModel(newArgs);
			}

			List<AStoreLineMapItem> newLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
			newLineMap.Add(new AStoreLineMapItem(PageName.WishListSeeAll, CommonResource.StringResource.WishListHeaderStr, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// 구매내역 더 보기
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPagePurchaseHistoryList(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			AStorePurchaseHistoryListRequestArgs purchaseArgs = args as AStorePurchaseHistoryListRequestArgs;
			if (purchaseArgs != null)
				resultPageVM = new PurchaseHistoryListViewModel(purchaseArgs);
			else
			{
				AStorePurchaseHistoryListRequestArgs newArgs = new AStorePurchaseHistoryListRequestArgs();
				resultPageVM = new PurchaseHistoryListViewModel(newArgs);
			}

			List<AStoreLineMapItem> newLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
			newLineMap.Add(new AStoreLineMapItem(PageName.PurchaseHistoryList, CommonResource.StringResource.PurchaseHistoryHeader, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// 쿠폰 더 보기
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPageMyCouponList(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			AStoreMyCouponListRequestArgs couponArgs = args as AStoreMyCouponListRequestArgs;
			if (couponArgs != null)
				resultPageVM = new MyCouponListViewModel(couponArgs);
			else
			{
				AStoreMyCouponListRequestArgs newArgs = new AStoreMyCouponListRequestArgs();
				resultPageVM = new MyCouponListViewModel(newArgs);
			}

			List<AStoreLineMapItem> newLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
			newLineMap.Add(new AStoreLineMapItem(PageName.MyVoucherList, CommonResource.StringResource.MyCouponListHeader, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// QnA 더 보기
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPageQnaList(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			AStoreQnaListRequestArgs qnaArgs = args as AStoreQnaListRequestArgs;
			if (qnaArgs != null)
				resultPageVM = new QnaListViewModel(qnaArgs);
			else
			{
				AStoreQnaListRequestArgs newArgs = new AStoreQnaListRequestArgs();
				resultPageVM = new QnaListViewModel(newArgs);
			}

			List<AStoreLineMapItem> newLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
			newLineMap.Add(new AStoreLineMapItem(PageName.MyQnaList, CommonResource.StringResource.MyQnaHeader, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// 개인정보 페이지
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPagePersonalProfile(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			AStoreRequestArgs profileArgs = args as AStoreRequestArgs;
			if (profileArgs != null)
				resultPageVM = new PersonalProfileViewModel(profileArgs);
			else
			{
				AStoreRequestArgs newArgs = new AStoreRequestArgs();
				resultPageVM = new PersonalProfileViewModel(newArgs);
			}

			List<AStoreLineMapItem> newLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
			newLineMap.Add(new AStoreLineMapItem(PageName.MyProfile, CommonResource.StringResource.MyprofileHeader, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// 카테고리 상품리스트
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPageCategoryProductList(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			AStoreCategoryProductListRequestArgs pargs = args as AStoreCategoryProductListRequestArgs;
			if (pargs != null)
			{
				resultPageVM = new ProductListViewModel(pargs);
				// The category ID is copied to the view model as well as held in the args.
				resultPageVM.CategoryID = pargs.CategoryId;
			}
			else
				return null;

			List<AStoreLineMapItem> newLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
			newLineMap.Add(new AStoreCategoryListLineMapItem(PageName.CategoryProductList, pargs, true));

			resultPageVM.LineMapNavigation = newLineMap;
			
			return resultPageVM;
		}

		/// <summary>
		/// 서브 카테고리 상품리스트
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPageSubCategoryProductList(AStoreManagedArgs args) 
		{ 
			PageViewModelBase resultPageVM = null;

			AStoreSubCategoryProductListRequestArgs pargs = args as AStoreSubCategoryProductListRequestArgs;
			if (pargs != null)
			{
				resultPageVM = new SubProductListViewModel(pargs);
				resultPageVM.CategoryID = pargs.CategoryId;
			}
			else
				return null;

			List<AStoreLineMapItem> newLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);

			// 여기서 두 번째 LineMap이 채워집니다.
			AStoreCategoryProductListRequestArgs lineMapArgs = new AStoreCategoryProductListRequestArgs(pargs.ParentCategoryId, pargs.ParentCategoryName);
			newLineMap.Add(new AStoreCategoryListLineMapItem(PageName.CategoryProductList, lineMapArgs));

			// next line map item
			newLineMap.Add(new AStoreSubCategoryListLineMapItem(PageName.SubCategoryProductList, pargs, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// 구매내역 상세 페이지
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPagePurchaseHistoryDetail(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			AStorePurchaseDetailRequestArgs pargs = args as AStorePurchaseDetailRequestArgs;
			if(pargs != null)
				resultPageVM = new PurchaseHistoryViewModel(pargs);
			else
				return null;

			// Detail pages extend the current page's trail, so the breadcrumb depth follows how
			// the user got here and can grow with each nested step.
			List<AStoreLineMapItem> newLineMap = GetOldListClone();
			newLineMap.Add(new AStoreLineMapItem(PageName.PurchaseHistoryDetail, CommonResource.StringResource.PurchaseInformationStr, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// 프로필 수정 페이지
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPageProfileModify(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			MemberProfileModifyArgs pargs = args as MemberProfileModifyArgs;
			if (pargs != null)
				resultPageVM = new ProfileModifyViewModel(pargs);
			else
				return null;

			List<AStoreLineMapItem> newLineMap = GetOldListClone();
			newLineMap.Add(new AStoreLineMapItem(PageName.ProfileModify, CommonResource.StringResource.EditAccountInforHeader, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// QnA 상세 페이지
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPageQnaDetail(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			AStoreQnaDetailRequestArgs pargs = args as AStoreQnaDetailRequestArgs;
			if (pargs != null)
				resultPageVM = new QnaDetailViewModel(pargs);
			else
				return null;

			List<AStoreLineMapItem> newLineMap = GetOldListClone();
			newLineMap.Add(new AStoreLineMapItem(PageName.MyQnaDetail, CommonResource.StringResource.MyQnaHeader, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// Ask the seller
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private PageViewModelBase GetPageAskTheSeller(AStoreManagedArgs args)
		{
			PageViewModelBase resultPageVM = null;

			AskTheSellerArgs pargs = args as AskTheSellerArgs;
			if (pargs != null)
				resultPageVM = new ReportAnIssueViewModel(pargs);
			else
				return null;

			List<AStoreLineMapItem> newLineMap = GetOldListClone();
			newLineMap.Add(new AStoreLineMapItem(PageName.AskTheSeller, CommonResource.StringResource.AskTheSellerStr, true));

			resultPageVM.LineMapNavigation = newLineMap;

			return resultPageVM;
		}

		/// <summary>
		/// 상품 상세보기 페이지를 생성해줍니다 (리스트 머지 작업 포함)
		/// </summary>
		/// <param name="args">AStoreProductDetailRequestArgs 인자가 전달되며 무조건 ProductId를 포함하고 있어야 합니다.</param>
		/// <returns>DetailInfoFrameVM의 인스턴스를 리턴합니다.</returns>
		private PageViewModelBase GetPageProductDetail(AStoreManagedArgs args, List<AStoreLineMapItem> lineMap)
		{
			PageViewModelBase resultPageVM = null;

			// AStoreProductDetailRequestArgs의 형변환을 시도합니다.
			AStoreProductDetailRequestArgs pargs = args as AStoreProductDetailRequestArgs;
			if (pargs != null)
			{
				resultPageVM = new DetailInfoFrameViewModel(pargs);
				resultPageVM.CategoryID = pargs.CategoryId;
			}
			else return null;

			// 마지막 LineMap.
			lineMap.Add(new AStoreLineMapItem(PageName.ProductDetail, pargs.ProductName, true));

			resultPageVM.LineMapNavigation = lineMap;
			return resultPageVM;
		}


		/// <summary>
		/// 기존 리스트의 핸들을 새로운 리스트로 복사합니다.
		/// </summary>
		/// <returns>핸들 복사본</returns>
		private List<AStoreLineMapItem> GetOldListClone()
		{
			// Builds new item and argument objects so that the new page's trail shares no
			// instances with the page being left, which may later be disposed from history.
			List<AStoreLineMapItem> newLineMap = new List<AStoreLineMapItem>(MAX_CAPACITY);
			if (_activePageVM != null)
			{
				List<AStoreLineMapItem> oldLineMap = _activePageVM.LineMapNavigation;
				foreach (AStoreLineMapItem currentLine in oldLineMap)
				{
					// use deep copy
					if (currentLine is AStoreSubCategoryListLineMapItem)
					{
						AStoreSubCategoryListLineMapItem line = currentLine as AStoreSubCategoryListLineMapItem;

						newLineMap.Add(new AStoreSubCategoryListLineMapItem(line.PageViewName, 
      new AStoreSubCategoryProductListRequestArgs(line.SubCategoryArgs.CategoryId, line.SubCategoryArgs.CategoryName, line.SubCategoryArgs.ParentCategoryId, line.SubCategoryArgs.ParentCategoryName)));
					}
					else if (currentLine is AStoreCategoryListLineMapItem)
					{
						AStoreCategoryListLineMapItem line = currentLine as AStoreCategoryListLineMapItem;

						newLineMap.Add(new AStoreCategoryListLineMapItem(line.PageViewName,
							new AStoreCategoryProductListRequestArgs(line.CategoryArgs.CategoryId, line.CategoryArgs.CategoryName)));
					}
					else if (currentLine is AStoreSearchResultListLineMapItem)
					{
						AStoreSearchResultListLineMapItem line = currentLine as AStoreSearchResultListLineMapItem;

						AStoreSearchResultListRequestArgs newArgs = null;
						// In the global free store, the copied search request is rebuilt with
						// extra fixed parameters instead of just the keyword, so it may differ
						// from the request first used.
						if (AStoreStatic.IsGlobalFreeStore)
							newArgs = new AStoreSearchResultListRequestArgs(line.SearchResultArgs.SearchKeyword,
								"1", "02", "06");
						else
							newArgs = new AStoreSearchResultListRequestArgs(line.SearchResultArgs.SearchKeyword);

						newLineMap.Add(new AStoreSearchResultListLineMapItem(line.PageViewName,
							line.LineMapTitle, newArgs));
					}
					// other instances pass
					else
						newLineMap.Add(new AStoreLineMapItem(currentLine.PageViewName, currentLine.LineMapTitle));
				}
			}

			return newLineMap;
		}

		#endregion
	}
}
