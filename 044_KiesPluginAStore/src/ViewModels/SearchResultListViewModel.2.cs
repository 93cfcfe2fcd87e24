/*
 * Backs a paged list of search results that the view can narrow by category, re-sort, filter and
 * page through. Each of the four view commands ignores empty or unchanged input and writes the new
 * value into the shared request arguments in _currentArgument. It then goes back to page 1, except
 * when paging, shows EmptyProductList and calls LoadModel. A load finishes only after
 * OnModelLoaded has matched both the product list reply and the category list reply by request ID.
 * Only then is the base completion handler called.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Views;
using System.Collections.Generic;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	public class SearchResultListViewModel : PageViewModelBase
	{
		private ICommand _listCategoryFilteringChangedCommand;

		private ICommand _listPagingChangedCommand;

		private ICommand _listSortingChangedCommand;

		private ICommand _listFilteringChangedCommand;

		private string _currentPageNumber;

		private string _currentCategoryFilteringID;

		private string _currentSortingType;

		private string _currentFilteringType;

		private double _currentDisplayMode;

		private List<AStoreListSortingType> _sortingTypes;

		private List<AStoreListSortingType> _sortingTypesPaid;

		/// <summary>
		/// The free list has no "04" entry. SortingTypes points at one of these two lists, chosen
		/// by store type at start and by filter status afterwards.
		/// </summary>
		private List<AStoreListSortingType> _sortingTypesFree;

		private List<Category> _categoryListItems;

		private bool _globalFreeNotify;

		private ProductList _productList;

		/// <summary>
		/// _isIndexLoaded is set by the category-list reply and _isListLoaded by the product-list
		/// reply; IsAllLoaded needs both.
		/// </summary>
		private bool _isIndexLoaded;

		private bool _isListLoaded;

		public ICommand ListCategoryFilteringCommand
		{
			get
			{
				if (_listCategoryFilteringChangedCommand == null)
				{
					_listCategoryFilteringChangedCommand = new RelayCommand((object param) => OnListCategoryFilteringChanged(param));
				}
				return _listCategoryFilteringChangedCommand;
			}
		}

		public ICommand ListPagingChangedCommand
		{
			get
			{
				if (_listPagingChangedCommand == null)
				{
					_listPagingChangedCommand = new RelayCommand((object param) => OnListPagingChanged(param));
				}
				return _listPagingChangedCommand;
			}
		}

		public ICommand ListSortingChangedCommand
		{
			get
			{
				if (_listSortingChangedCommand == null)
				{
					_listSortingChangedCommand = new RelayCommand((object param) => OnListSortingChanged(param));
				}
				return _listSortingChangedCommand;
			}
		}

		public ICommand ListFilteringChangedCommand
		{
			get
			{
				if (_listFilteringChangedCommand == null)
				{
					_listFilteringChangedCommand = new RelayCommand((object param) => OnListFilteringChanged(param));
				}
				return _listFilteringChangedCommand;
			}
		}

		public List<Category> CategoryListItems
		{
			get
			{
				return _categoryListItems;
			}
			set
			{
				_categoryListItems = value;
				OnPropertyChanged("CategoryListItems");
			}
		}

		public ProductList ProductList
		{
			get
			{
				return _productList;
			}
			set
			{
				_productList = value;
				OnPropertyChanged("ProductList");
			}
		}

		/// <summary>
		/// Reads shared StoreCommon state directly and raises no change notice of its own.
		/// </summary>
		public bool IsFreeFirst
		{
			get
			{
				return StoreCommon.IsFreeFirst;
			}
		}

		public string CurrentPageNumber
		{
			get
			{
				return _currentPageNumber;
			}
			set
			{
				_currentPageNumber = value;
				OnPropertyChanged("CurrentPageNumber");
			}
		}

		/// <summary>
		/// Read-only to the view. The field is changed only by the category command and by
		/// OnModelLoaded, which raises the change notice by hand.
		/// </summary>
		public string CurrentCategoryFilteringID
		{
			get
			{
				return _currentCategoryFilteringID;
			}
		}

		/// <summary>
		/// Raises no change notice when the sorting command sets the field.
		/// </summary>
		public string CurrentSortingType
		{
			get
			{
				return _currentSortingType;
			}
		}

		public string CurrentFilteringType
		{
			get
			{
				return _currentFilteringType;
			}
			set
			{
				_currentFilteringType = value;
				OnPropertyChanged("CurrentFilteringType");
			}
		}

		/// <summary>
		/// Set to 1.0 at start and not changed anywhere in this class.
		/// </summary>
		public double CurrentDisplayMode
		{
			get
			{
				return _currentDisplayMode;
			}
		}

		public List<AStoreListSortingType> SortingTypes
		{
			get
			{
				return _sortingTypes;
			}
			set
			{
				_sortingTypes = value;
				OnPropertyChanged("SortingTypes");
			}
		}

		public bool GlobalFreeNotify
		{
			get
			{
				return _globalFreeNotify;
			}
			set
			{
				_globalFreeNotify = value;
				OnPropertyChanged("GlobalFreeNotify");
			}
		}

		private bool IsAllLoaded
		{
			get
			{
				return _isIndexLoaded && _isListLoaded;
			}
		}

		/// <summary>
		/// Keeps args as the one request object that the paging, category, sorting and filtering
		/// commands later mutate before each reload.
		/// </summary>
		public SearchResultListViewModel(AStoreSearchResultListRequestArgs args, string pageTitle)
			: base(pageTitle)
		{
			_currentArgument = args;
			InitializeListSetting(args);
		}

		private void InitializeListSetting(AStoreSearchResultListRequestArgs args)
		{
			_sortingTypesFree = new List<AStoreListSortingType>();
			_sortingTypesPaid = new List<AStoreListSortingType>();
			// Each entry pairs a sort code sent as Sortby with its display label; the paid list
			// adds code "04" between "03" and "06".
			_sortingTypesFree.Add(new AStoreListSortingType("02", StringResource.AlphabetStr));
			_sortingTypesFree.Add(new AStoreListSortingType("03", StringResource.AQuavilorApps144));
			_sortingTypesFree.Add(new AStoreListSortingType("06", StringResource.MostRecentStr));
			_sortingTypesFree.Add(new AStoreListSortingType("07", StringResource.HighPriceStr));
			_sortingTypesPaid.Add(new AStoreListSortingType("02", StringResource.AlphabetStr));
			_sortingTypesPaid.Add(new AStoreListSortingType("03", StringResource.AQuavilorApps144));
			_sortingTypesPaid.Add(new AStoreListSortingType("04", StringResource.LowPriceStr));
			_sortingTypesPaid.Add(new AStoreListSortingType("06", StringResource.MostRecentStr));
			_sortingTypesPaid.Add(new AStoreListSortingType("07", StringResource.HighPriceStr));
			if (!base.IsGlobalFreeStore)
			{
				SortingTypes = _sortingTypesPaid;
			}
			else
			{
				SortingTypes = _sortingTypesFree;
			}
			// Page, sort and status come from args; the category ID stays unset until the category
			// list arrives or the view picks one.
			CurrentPageNumber = args.PageNo;
			_currentSortingType = args.Sortby;
			_currentFilteringType = args.Status;
			_currentDisplayMode = 1.0;
		}

		public override void LoadModel()
		{
			// Both flags are cleared before the base load so IsAllLoaded stays false until both
			// replies of this load have arrived.
			_isListLoaded = (_isIndexLoaded = false);
			base.IsLoading = true;
			base.LoadModel();
		}

		protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
		{
			// Replies are matched on service type and on the stored request ID; a reply whose ID
			// differs is ignored.
			if (e.ServiceType == AStoreServiceRequest.searchResultIndexList && e.RequestID == _requestID)
			{
				// Cleared first so a reply without a ProductList leaves the list null rather than
				// showing the previous page; the flag is still set so loading can finish.
				ProductList = null;
				if (e.Model != null && e.Model is ProductList)
				{
					ProductList = (e.Model as ProductList);
				}
				_isListLoaded = true;
			}
			else if (e.ServiceType == AStoreServiceRequest.searchResultCategoryList && e.RequestID == _subRequestID)
			{
				if (e.Model is CategoryList)
				{
					// Copies the categories into a new list, so the setter always hands the view a
					// fresh instance along with the change notice.
					List<Category> list = new List<Category>();
					foreach (Category category in (e.Model as CategoryList).Categories)
					{
						list.Add(category);
					}
					CategoryListItems = list;
					// Turns a null ID into an empty string so the view binds to "" until a
					// category is chosen; an ID already chosen is kept across reloads.
					if (string.IsNullOrEmpty(_currentCategoryFilteringID))
					{
						_currentCategoryFilteringID = string.Empty;
					}
					OnPropertyChanged("CurrentCategoryFilteringID");
				}
				_isIndexLoaded = true;
			}
			// Example: if the category reply arrives first, only _isIndexLoaded is true and
			// nothing is passed on. The product reply then completes the pair, and the base
			// handler runs once with that reply's arguments.
			if (IsAllLoaded)
			{
				base.OnModelLoaded(sender, e);
			}
		}

		private void OnListPagingChanged(object param)
		{
			string text = param as string;
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			// Asking for the page already shown does nothing.
			if (text.Equals(_currentPageNumber))
			{
				return;
			}
			AStoreSearchResultListRequestArgs aStoreSearchResultListRequestArgs = _currentArgument as AStoreSearchResultListRequestArgs;
			if (aStoreSearchResultListRequestArgs != null)
			{
				// Sets the page on the request and the bound property in one step; category, sort
				// and filter stay as they are.
				CurrentPageNumber = (aStoreSearchResultListRequestArgs.PageNo = text);
			}
			ProductList = EmptyProductList;
			LoadModel();
		}

		private void OnListCategoryFilteringChanged(object param)
		{
			string text = param as string;
			// Only null is rejected: an empty string is accepted as a category ID here, unlike the
			// inputs of the other commands.
			if (text == null)
			{
				return;
			}
			if (text.Equals(_currentCategoryFilteringID))
			{
				return;
			}
			AStoreSearchResultListRequestArgs aStoreSearchResultListRequestArgs = _currentArgument as AStoreSearchResultListRequestArgs;
			if (aStoreSearchResultListRequestArgs != null)
			{
				aStoreSearchResultListRequestArgs.CategoryId = (_currentCategoryFilteringID = text);
				// A new category starts again at page 1, e.g. moving from page 3 sends PageNo "1".
				CurrentPageNumber = (aStoreSearchResultListRequestArgs.PageNo = "1");
			}
			ProductList = EmptyProductList;
			LoadModel();
		}

		private void OnListSortingChanged(object param)
		{
			string text = param as string;
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			if (text.Equals(_currentSortingType))
			{
				return;
			}
			AStoreSearchResultListRequestArgs obj = _currentArgument as AStoreSearchResultListRequestArgs;
			if (obj != null)
			{
				// A sort change, like a category or filter change, goes back to page 1.
				obj.Sortby = (_currentSortingType = text);
				CurrentPageNumber = (obj.PageNo = "1");
			}
			ProductList = EmptyProductList;
			LoadModel();
		}

		private void OnListFilteringChanged(object param)
		{
			string text = param as string;
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			if (text.Equals(CurrentFilteringType))
			{
				return;
			}
			// Unlike the other commands, the new value is stored even when _currentArgument is not
			// a search-result request.
			CurrentFilteringType = text;
			AStoreSearchResultListRequestArgs aStoreSearchResultListRequestArgs = _currentArgument as AStoreSearchResultListRequestArgs;
			if (aStoreSearchResultListRequestArgs != null)
			{
				aStoreSearchResultListRequestArgs.Status = CurrentFilteringType;
				// Status "02" switches to the sort list without the "04" entry; any other status
				// uses the full list. The current sort code is not checked against the new list.
				if (CurrentFilteringType.Equals("02"))
				{
					SortingTypes = _sortingTypesFree;
				}
				else
				{
					SortingTypes = _sortingTypesPaid;
				}
				CurrentPageNumber = (aStoreSearchResultListRequestArgs.PageNo = "1");
			}
			ProductList = EmptyProductList;
			LoadModel();
		}
	}
}
