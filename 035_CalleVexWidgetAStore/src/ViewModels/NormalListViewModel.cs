/*
 * Drives a paged, sortable and filterable product list page. The constructor copies the page, sort
 * and filter codes from the request arguments and builds the sort options. User actions arrive
 * through four lazily created commands. The paging, sorting and filtering handlers write the new
 * value into local state and into the argument object held in _currentArgument, then call
 * LoadModel. OnModelLoaded accepts only a matching list response for the current request ID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using System.Windows;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class NormalListViewModel : PageViewModelBase
    {
        #region Properties
        private ProductList _products;
        private string _currentPageNumber;
        private string _currentSortingType;
        private string _currentFilteringType;
        private double _currentDisplayMode;
        private List<AStoreListSortingType> _sortingTypes;
        private RelayCommand _listPagingChangedCommand;
        private RelayCommand _listSortingChangedCommand;
        private RelayCommand _listFilteringChangedCommand;
        private RelayCommand _listDisplayModeChangedCommand;
        private Visibility _globalFreeNotify = Visibility.Collapsed;
        
        /// <summary>
        /// Each command is created on first read and then reused, so repeated reads by bindings
        /// share one RelayCommand instance.
        /// </summary>
        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                {
                    _listPagingChangedCommand = new RelayCommand((param) => OnListPagingChanged(param));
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
                    _listSortingChangedCommand = new RelayCommand((param) => OnListSortingChanged(param));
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
                    _listFilteringChangedCommand = new RelayCommand((param) => OnListFilteringChanged(param));
                }
                return _listFilteringChangedCommand;
            }
        }

        public ICommand ListDisplayModeChangedCommand
        {
            get
            {
                if (_listDisplayModeChangedCommand == null)
                {
                    _listDisplayModeChangedCommand = new RelayCommand((param) => OnListDisplayModeChanged(param));
                }
                return _listDisplayModeChangedCommand;
            }
        }

        public ProductList ProductList
        {
            get
            {
                return _products;
            }
            set
            {
                _products = value;
                this.OnPropertyChanged("ProductList");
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
		/// CurrentSortingType, CurrentFilteringType and CurrentDisplayMode have no setters and
		/// raise no change notification. The handlers below change their fields directly, so a view
		/// bound to them does not refresh.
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
        }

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
        }

        public Visibility GlobalFreeNotify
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
		#endregion

        #region Constructor
        /// <summary>
        /// The arguments are stored before InitializeListSetting runs. The handlers later cast
        /// _currentArgument back to AStoreSeeAllListRequestArgs and change it in place, so it must
        /// keep this type. No load is started here.
        /// </summary>
        public NormalListViewModel(AStoreSeeAllListRequestArgs args)
        {
            _currentArgument = args;
            InitializeListSetting(args);
        }
        #endregion
        #region Public Interfaces
        private void InitializeListSetting(AStoreSeeAllListRequestArgs args)
        {
            List<AStoreListSortingType> sortBys = new List<AStoreListSortingType>();
            sortBys.Add(new AStoreListSortingType("02", CommonResource.StringResource.AlphabetStr));
            sortBys.Add(new AStoreListSortingType("03", CommonResource.StringResource.AQuavilorApps144));

            // The low-price option "04" is left out for the global free store, so that list has
            // four sort codes instead of five.
            if (!IsGlobalFreeStore)
            {
                sortBys.Add(new AStoreListSortingType("04", CommonResource.StringResource.LowPriceStr));
            }

			sortBys.Add(new AStoreListSortingType("06", CommonResource.StringResource.MostRecentStr));
            sortBys.Add(new AStoreListSortingType("07", CommonResource.StringResource.HighPriceStr));

			_sortingTypes = sortBys;

			// Only the page number goes through its property and raises PropertyChanged; the other
			// three values are written straight to fields. The display mode always starts at 1.
			CurrentPageNumber = args.PageNo;
			_currentSortingType = args.Sortby;
            _currentFilteringType = args.Status;
            _currentDisplayMode = 1d;
		}

		protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only the two see-all service responses are handled, and only when the RequestID
            // matches _requestID, so late replies to an earlier request are dropped. The base
            // handler runs only for an accepted ProductList.
            if (e.ServiceType == AStoreServiceRequest.mainNewProductSeeAll || e.ServiceType == AStoreServiceRequest.mainFeaturedSeeAll)
            {
                if (e.RequestID == _requestID && e.Model is ProductList)
                {
                    ProductList products = e.Model as ProductList;
                    this.ProductList = products;
                    
                    base.OnModelLoaded(sender, e);
                }
            }
		}

        /// <summary>
        /// Parameters that are not strings, including null, are ignored. The new page is written
        /// into the same argument object held by _currentArgument before LoadModel is called.
        /// </summary>
        private void OnListPagingChanged(object param)
        {
            string value = param as string;
            if (value == null)
            {
                return;
            }
            CurrentPageNumber = value;

			AStoreSeeAllListRequestArgs args = (AStoreSeeAllListRequestArgs)_currentArgument;
			args.PageNo = CurrentPageNumber;

            LoadModel();
        }

        /// <summary>
        /// Unlike a filter change, a sort change leaves the current page number in the arguments
        /// unchanged.
        /// </summary>
        private void OnListSortingChanged(object param)
        {
            if (param == null)
                return;

            string value = param as string;
            if (value == null)
            {
                return;
            }
            _currentSortingType = value;

			AStoreSeeAllListRequestArgs args = (AStoreSeeAllListRequestArgs)_currentArgument;
			args.Sortby = _currentSortingType;
            LoadModel();
        }

        private void OnListFilteringChanged(object param)
        {
            string value = param as string;
            if (value == null)
            {
                return;
            }
            _currentFilteringType = value;

            AStoreSeeAllListRequestArgs args = (AStoreSeeAllListRequestArgs)_currentArgument;
            args.Status = _currentFilteringType;
            // Runs before LoadModel, so the reload starts from page 1.
            this.CurrentPageNumber = args.PageNo = "1";
            // In the global free store, picking filter "03" only shows the notice and does not
            // reload, although the filter and page 1 are still written into the arguments. Any
            // other choice hides the notice and reloads.
            if (IsGlobalFreeStore && value.Equals("03"))
            {
                GlobalFreeNotify = Visibility.Visible;
            }
            else
            {
                GlobalFreeNotify = Visibility.Collapsed;
                LoadModel();
            }
        }

        private void OnListDisplayModeChanged(object param)
        {
            // The parameter must be a boxed double; a null or a boxed int throws on this unboxing
            // cast. Only the field changes, so neither a reload nor a notification follows.
            _currentDisplayMode = (double)param;
        }
        #endregion
    }
}
