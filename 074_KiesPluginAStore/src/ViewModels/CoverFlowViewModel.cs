/*
 * Displays a category's top free or top paid products in a cover flow, with paging through a More
 * command. CollectionUtils supplies the list-to-ObservableCollection copy used for display. Each
 * filter has its own cache, page counter and more-available flag, and the select and More handlers
 * write Status and PageNo into the one shared request argument before LoadModel. OnModelLoaded
 * either replaces the cache with a first page or appends a further page with shifted rankings,
 * then recomputes whether more items exist. Cover images are downloaded on a background thread
 * once the UI is idle, and each processed product is announced through UpdatedItem on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public static class CollectionUtils
    {
        /// <summary>
        /// Copies the sequence into a new collection in enumeration order; the result is an
        /// independent collection, so later adds to it do not change the source list.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerable)
        {
            ObservableCollection<T> observableCollection = new ObservableCollection<T>();
            foreach (T item in enumerable)
            {
                observableCollection.Add(item);
            }

            return observableCollection;
        }
    }

    public class CoverFlowViewModel : PageItemViewModelBase
    {
        #region Private Members
        private Visibility emptyMessageVisibility;
        private object _updatedItem;

        private ICommand _topFreeSelectCommand;
        private ICommand _topPaidSelectCommand;
        private ICommand _viewAllSelectCommand;
        
        private ICommand _itemSelectedCommand;
        private ICommand _moreItemsCommand;

        /// <summary>
        /// "02" selects top free and "03" top paid throughout this class; the value picks which
        /// cache, page counter and availability flag every handler uses.
        /// </summary>
        private string _selectedFilteringType;
        private ObservableCollection<Product> _coverflowItems;
        /// <summary>
        /// Per-filter caches of everything loaded so far, kept apart from CoverflowItems so that
        /// switching filters can redisplay them without a request.
        /// </summary>
        private IList<Product> _topFreeItems;
        private IList<Product> _topPaidItems;
        /// <summary>
        /// Serialises image-download threads so that only one runs its loop at a time.
        /// </summary>
        private object sync = new object();

        /// <summary>
        /// True from a More click until its response arrives; it blocks repeated clicks and sends
        /// the response down the append path.
        /// </summary>
        private bool _isMoreClicked;
        /// <summary>
        /// Both flags start true so More is enabled before the first total count is known.
        /// </summary>
        private bool _isAvailMoreFreeItems = true;
        private bool _isAvailMorePaidItems = true;
        /// <summary>
        /// Last page requested for each filter; both start at 1 in the constructor.
        /// </summary>
        private int _currentFreePageNo;
        private int _currentPaidPageNo;
        #endregion

        #region Properties

        public ICommand TopFreeSelectCommand
        {
            get
            {
                if (_topFreeSelectCommand == null)
                {
                    _topFreeSelectCommand = new RelayCommand(param => this.OnTopFreeSelect(param));
                }

                return _topFreeSelectCommand;
            }
        }

        public ICommand TopPaidSelectCommand
        {
            get
            {
                if (_topPaidSelectCommand == null)
                {
                    _topPaidSelectCommand = new RelayCommand(param => this.OnTopPaidSelect(param));
                }

                return _topPaidSelectCommand;
            }
        }

        public ICommand ViewAllSelectCommand
        {
            get
            {
                if (_viewAllSelectCommand == null)
                {
                    _viewAllSelectCommand = new RelayCommand(param => this.OnViewAllSelect(param));
                }

                return _viewAllSelectCommand;
            }
        }

        public ICommand ItemSelectedCommand
        {
            get
            {
                if (_itemSelectedCommand == null)
                {
                    _itemSelectedCommand = new RelayCommand(param => this.OnItemSelected(param));
                }
                return _itemSelectedCommand;
            }
        }

        public ICommand MoreItemsCommand
        {
            get
            {
                if (_moreItemsCommand == null)
                {
                    // CanExecute reads the current filter's availability flag; OnModelLoaded calls
                    // InvalidateRequerySuggested so the button state is re-evaluated after each
                    // load.
                    _moreItemsCommand = new RelayCommand(param => this.OnMoreItems(param), param => this.OnMoreItems_CanExecute(param));
                }
                return _moreItemsCommand;
            }
        }

        public ObservableCollection<Product> CoverflowItems
        {
            get
            {
                return _coverflowItems;
            }
            set
            {
                _coverflowItems = value;
                OnPropertyChanged("CoverflowItems");
            }
        }

        public bool IsFreeFirst
        {
            get
            {
                return StoreCommon.IsFreeFirst;
            }
        }

        public string SelectedFilteringType
        {
            get
            {
                return _selectedFilteringType;
            }
            set
            {
                _selectedFilteringType = value;

                // The empty-message visibility is recalculated on every filter change, before the
                // filter's own change notification.
                ShowEmptyMessage(value);

                OnPropertyChanged("SelectedFilteringType");
            }
        }

        public Visibility EmptyMessageVisibility
        {
            get
            {
                return emptyMessageVisibility;
            }
            set
            {
                emptyMessageVisibility = value;

                OnPropertyChanged("EmptyMessageVisibility");
            }
        }

        /// <summary>
        /// Set once per product after the background image fetch, even when the download failed and
        /// CoverImage stayed null; the view can use it to refresh that single item.
        /// </summary>
        public object UpdatedItem
        {
            get
            {
                return _updatedItem;
            }
            set
            {
                _updatedItem = value;
                OnPropertyChanged("UpdatedItem");
            }
        }
        #endregion

        #region Constructors
        public CoverFlowViewModel(ManagedViewModelBase parentRegionViewModel,
                                    AStoreManagedArgs args)
        {
            // Only category product-list arguments initialise this view model; for any other type
            // the constructor sets nothing.
            AStoreCategoryProductListRequestArgs reqArgs = args as AStoreCategoryProductListRequestArgs;

            if(null != reqArgs)
            {
                _currentArgument = reqArgs;               
                _currentPaidPageNo = _currentFreePageNo = 1;
                // The first filter follows the store setting: free-first gives "02", otherwise
                // "03".
                this.SelectedFilteringType = StoreCommon.IsFreeFirst ? "02" : "03";

                _topFreeItems = new List<Product>();
                _topPaidItems = new List<Product>();

                // The caller's argument is replaced with a fresh one for page "1" of
                // MainTopListCount items, so later edits to Status and PageNo never touch the
                // caller's object.
                _currentArgument = new AStoreCategoryProductListRequestArgs(reqArgs.CategoryId, reqArgs.CategoryName, Settings.Default.MainTopListCount, "1", this.SelectedFilteringType, string.Empty);
            }
        }
        #endregion
        #region Methods
        public override void Activate()
        {
            ManagedViewModelBase.Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);

            base.Activate();
        }

        public override void DeActivate()
        {
            ManagedViewModelBase.Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);

            base.DeActivate();
        }

        /// <summary>
        /// Resets both page counters and the argument's page to 1; the cached lists and displayed
        /// items are left as they are, and no load is started here.
        /// </summary>
        void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            _currentFreePageNo = _currentPaidPageNo = 1;

            AStoreCategoryProductListRequestArgs currentArg = _currentArgument as AStoreCategoryProductListRequestArgs;

            if(currentArg != null)
            {
                currentArg.PageNo = _currentFreePageNo.ToString();
            }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.topProductList && e.RequestID == this._requestID)
            {
                if ((e.Model != null) && (e.Model is ProductList))
                {
                    ProductList productlist = e.Model as ProductList;

                    // Count of the active cache before anything is appended, used to continue the
                    // ranking: with 20 items cached, a new page's ranking 1 becomes 21.
                    int productIndex = SelectedFilteringType == "02" ? _topFreeItems.Count : _topPaidItems.Count;

                    if(_isMoreClicked)
                    {
#region For more items
                        try
                        {
                            List<Product> moreProductItems = new List<Product>();
                            foreach(Product item in productlist.Products)
                            {
                                item.Ranking = (item.Ranking + productIndex);
                                moreProductItems.Add(item);
                            }

                            // An empty page rolls the page counter back, so the next More asks for
                            // the same page again instead of skipping past it.
                            if(moreProductItems.Count == 0)
                            {
                                if (SelectedFilteringType == "02")
                                {
                                    _currentFreePageNo--;
                                }
                                else
                                {
                                    _currentPaidPageNo--;
                                }
                            }

                            // Runs even for an empty page, in which case nothing is added.
                            OnAddMoreItems(moreProductItems);                            
                        }
                        catch(Exception exception)
                        {
                            AStoreLogger.Error("[CoverFlowViewModel] An exception has occurred while add more item!", exception);
                        }

                        _isMoreClicked = false;
#endregion
                    }
                    else
                    {
                        List<Product> productItems = productlist.Products as List<Product>;

                        // The first-page path picks the cache by the argument's Status, which the
                        // select handlers keep equal to SelectedFilteringType.
                        if( (_currentArgument as AStoreCategoryProductListRequestArgs).Status.Equals("03"))
                        {
                            _topPaidItems = productItems;
                            this.CoverflowItems = _topPaidItems.ToObservableCollection();
                        }
                        else
                        {
                            _topFreeItems = productItems;
                            this.CoverflowItems = _topFreeItems.ToObservableCollection();
                        }

                        LoadBitmapInfoItems(productItems);
                    }

                    // More stays available while the cached count differs from the server's
                    // TotalCount string: 20 cached with "45" leaves it enabled, while 20 with "20"
                    // disables it.
                    if(SelectedFilteringType == "02")
                    {
                        _isAvailMoreFreeItems = !(_topFreeItems.Count.ToString().Equals(productlist.TotalCount));
                    }
                    else
                    {
                        _isAvailMorePaidItems = !(_topPaidItems.Count.ToString().Equals(productlist.TotalCount));
                    }

                    CommandManager.InvalidateRequerySuggested();
                }
                base.OnModelLoaded(sender, e);
            }
        }

#region Event Handling
        void OnTopFreeSelect(object param)
        {
            // Setting the filter first also updates the empty message; Status and PageNo are then
            // copied into the shared argument so that a load asks for this filter's current page.
            this.SelectedFilteringType = "02";

            AStoreCategoryProductListRequestArgs currentArg = _currentArgument as AStoreCategoryProductListRequestArgs;

            if(currentArg != null)
            {
                currentArg.Status = this.SelectedFilteringType;
                currentArg.PageNo = _currentFreePageNo.ToString();
            
                // Only an empty cache triggers a request; otherwise the cached items are shown
                // again without touching the network.
                if(_topFreeItems.Count == 0)
                {                          
                    this.LoadModel();
                    return;
                }
                this.CoverflowItems = _topFreeItems.ToObservableCollection();
            }
        }

        /// <summary>
        /// Mirror of OnTopFreeSelect for the paid filter, with its own page counter and cache.
        /// </summary>
        void OnTopPaidSelect(object param)
        {
            this.SelectedFilteringType = "03";

            AStoreCategoryProductListRequestArgs currentArg = _currentArgument as AStoreCategoryProductListRequestArgs;

            if(currentArg != null)
            {
                currentArg.Status = this.SelectedFilteringType;
                currentArg.PageNo = _currentPaidPageNo.ToString();
            

                if(_topPaidItems.Count == 0)
                {
                    this.LoadModel();
                    return;
                }
                this.CoverflowItems = _topPaidItems.ToObservableCollection();
            }
        }

        void OnViewAllSelect(object param)
        {
            if(SelectedFilteringType == "02")
            {
                ManagedViewModelBase.Manager.Navigate(PageName.MainTopProductSeeAll, new AStoreSeeAllListRequestArgs("TopFree", Settings.Default.TopSeeAllListCount, "1", "02", "03"));
            }
            else if(SelectedFilteringType == "03")
            {
                // When IsGlobalFree is set, View All from the paid filter opens the same TopFree
                // list as the free filter; a filter other than "02" or "03" does nothing.
                if(!StoreCommon.IsGlobalFree)
                {
                    ManagedViewModelBase.Manager.Navigate(PageName.MainTopProductSeeAll, new AStoreSeeAllListRequestArgs("TopPaid", Settings.Default.TopSeeAllListCount, "1", "03", "03"));
                }
                else
                {
                    ManagedViewModelBase.Manager.Navigate(PageName.MainTopProductSeeAll, new AStoreSeeAllListRequestArgs("TopFree", Settings.Default.TopSeeAllListCount, "1", "02", "03"));
                }
            }
        }

        void OnItemSelected(object param)
        {
            if(param != null && param is Product)
            {
                Product itemObject = param as Product;


                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(
                                                            itemObject.ProductID,
                                                            itemObject.ProductName,
                                                            itemObject.CategoryID,
                                                            itemObject.CategoryName);
                this.Navigate(PageName.ProductDetail, args);
            }
        }

        void OnMoreItems(object param)
        {
            // A second click while a More request is pending is ignored; otherwise the active
            // filter's page is advanced before loading, for example free page 1 becomes 2.
            if(!_isMoreClicked)
            {
                AStoreCategoryProductListRequestArgs args = _currentArgument as AStoreCategoryProductListRequestArgs;

                if(null != args)
                {
                    if(_selectedFilteringType == "02")
                    {
                        _currentFreePageNo++;
                        args.PageNo = _currentFreePageNo.ToString();
                    }
                    else
                    {
                        _currentPaidPageNo++;
                        args.PageNo = _currentPaidPageNo.ToString();
                    }

                    _isMoreClicked = true;
                    this.LoadModel();
                }
            }
        }

        private void OnAddMoreItems(IList<Product> items)
        {
            // Each item goes into both the active cache and the displayed collection, which are
            // separate objects, so the cache count compared with TotalCount matches what is shown.
            foreach(Product item in items)
            {
                if(SelectedFilteringType == "02")
                {
                    _topFreeItems.Add(item);
                }
                else
                {
                    _topPaidItems.Add(item);
                }
                CoverflowItems.Add(item);
            }
            LoadBitmapInfoItems(items);
        }

        bool OnMoreItems_CanExecute(object param)
        {
            if (SelectedFilteringType == "02")
                return _isAvailMoreFreeItems;
            else
                return _isAvailMorePaidItems;
        }
#endregion

        private void LoadBitmapInfoItems(IList<Product> productList)
        {
            // The list is copied so the thread enumerates a fixed snapshot even if the caller's
            // list grows later. The thread starts at ApplicationIdle priority, after pending UI
            // work, and as a background thread it does not keep the process alive.
            List<Product> snapshot = new List<Product>(productList);
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => {
                ParameterizedThreadStart start = new ParameterizedThreadStart(RequestItemsInfoThread);
                Thread itemInfoThread = new Thread(start)
                { IsBackground = true };
                itemInfoThread.Start(snapshot);
            }));
        }
        private void OnItemBitmapLoadedCompleted(Product obj)
        {
            // Skipped when there is no current Application; otherwise UpdatedItem is set on the UI
            // thread.
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    UpdatedItem = obj;
                }));
            }
        }

        private void RequestItemsInfoThread(object request)
        {
            // Holding sync for the whole loop makes a later batch wait until the current one
            // finishes.
            lock (sync)
            {
                IList<Product> products = request as IList<Product>;

                if (products == null)
                    return;

                try
                {
                    foreach (Product item in products)
                    {
                        // Products that already have a cover image are skipped; a failed download
                        // stores null, so that product is tried again by a later batch.
                        if (item.CoverImage == null)
                        {
                            int readBuf = 1024;
                            int startIndex = 0;
                            byte[] imgInfo = null;
                            try
                            {
                                WebRequest request1 = WebRequest.Create(new Uri(item.ContentImgBig, UriKind.Absolute));
                                // CacheIfAvailable lets the request be answered from the local
                                // cache instead of the server.
                                request1.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.CacheIfAvailable);
                                using (WebResponse response = request1.GetResponse())
                                using (Stream stream = response.GetResponseStream())
                                if (stream.CanRead)
                                {
                                    imgInfo = new byte[response.ContentLength];
                                    while (readBuf > 0)
                                    {
                                        // Reads into a buffer sized by ContentLength, in chunks of
                                        // at most the last read size: with 2500 bytes and full
                                        // reads it asks for 1024, 1024, 452 and then 0, and the 0
                                        // returned ends the loop.
                                        readBuf = stream.Read(imgInfo, startIndex, (int)response.ContentLength - startIndex > readBuf ? readBuf : (int)response.ContentLength - startIndex);
                                        startIndex = startIndex + readBuf;
                                    }
                                }
                            }
                            catch
                            {
                                imgInfo = null;
                            }
                            item.CoverImage = imgInfo;

                            OnItemBitmapLoadedCompleted(item);
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

        }

        private void ShowEmptyMessage(string value)
        {
            // The empty message shows only for the paid filter when the store is globally free;
            // every other case hides it.
            if (value.Equals("03"))
            {
                if (StoreCommon.IsGlobalFree)
                {
                    EmptyMessageVisibility = Visibility.Visible;
                }
                else
                {
                    EmptyMessageVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                EmptyMessageVisibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}
