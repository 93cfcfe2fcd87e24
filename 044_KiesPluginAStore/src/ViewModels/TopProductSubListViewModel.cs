/*
 * Drives one of the two top-product lists on the main page, free or paid as chosen by the
 * constructor flag, which also fixes its Title and filter code. LoadModel clears the shown items
 * and marks the list as loading before the base class loads. OnModelLoaded accepts only a
 * topProductList reply carrying this list's request id and passes the products to InitProductList,
 * which sets FirstItem and a capped ListItems. Item clicks go to the base class detail handling,
 * the see-all command opens the full list page with arguments matching this list's kind, and
 * Activate repeats the load for a list that is still loading.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using System;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace Kies.Plugin.AStore.ViewModels
{  
    /// <summary>
    /// Sub ViewModel for Top free/pain list. This is used in main page.
    /// </summary>
    public class TopProductSubListViewModel : PageItemViewModelBase
    {
        /// <summary>
        /// Set once in the constructor; it selects the title, the filter code and the see-all
        /// arguments.
        /// </summary>
        private bool _isTopPaid; //False : Top - Free
        private Product _firstItem;
        private ObservableCollection<Product> _listItems;
        
        //Command
        private ICommand _itemClickCommand;
        private ICommand _seeAllClickCommand;
        
        // Properties -------------------------------------------------------------
        #region Properties
        /// <summary>
        /// Event of see all click.
        /// </summary>
        public ICommand SeeAllClickCommand
        {
            get
            {
                // The command is built only when Manager exists; until then the getter returns
                // null and tries again on the next access. It can execute only while the store
                // state is StoreInitialized.
                if (this._seeAllClickCommand == null && Manager != null)
                {
                    this._seeAllClickCommand = new RelayCommand(
                        (param) => this.OnSeeAllClick(param),
                        (param) => Manager.CurrentStoreState == StoreState.StoreInitialized);
                }

                return this._seeAllClickCommand;
            }
        }

        /// <summary>
        /// Event of list item click.
        /// </summary>
        public ICommand ItemClickCommand
        {
            get
            {
                // Created on first access and reused after that.
                if (this._itemClickCommand == null)
                {
                    this._itemClickCommand = new RelayCommand((param) =>
                        this.OnItemClick(param));
                }

                return this._itemClickCommand;
            }
        }

        public ObservableCollection<Product> ListItems
        {
            get
            {
                return this._listItems;
            }
            set
            {
                this._listItems = value;
                OnPropertyChanged("ListItems");
            }
        }

        public Product FirstItem
        {
            get
            {
                return this._firstItem;
            }
            set
            {
                this._firstItem = value;
                OnPropertyChanged("FirstItem");
            }
        }
        
        private string _title=string.Empty;
        /// <summary>
        /// Title for this list view.
        /// </summary>
        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
                OnPropertyChanged("Title");
            }
        }

        private string _currentFilteringType = string.Empty;
        public string CurrentFilteringType
        {
            get
            {
                return this._currentFilteringType;
            }
            set
            {
                this._currentFilteringType = value;
                OnPropertyChanged("CurrentFilteringType");
            }
        }

        #endregion Properties
        // Constructor ------------------------------------------------------------
        #region Constructor
        public TopProductSubListViewModel(ManagedViewModelBase parentRegionViewModel, AStoreManagedArgs args, bool isTopPaid)
        {
            //Current Argument
            this._currentArgument = args;
            this._isTopPaid = isTopPaid;
            this.FirstItem = null;
            this.ListItems = null;

            //Initialize Title
            if (this._isTopPaid == true)
            {
                // The paid list uses filter "03" and the free list uses "02"; OnSeeAllClick passes
                // the same codes.
                this.Title = CommonResource.StringResource.AQuavilorApps029;
                this.CurrentFilteringType = "03";
            }
            else
            {
                this.Title = CommonResource.StringResource.AQuavilorApps028;
                this.CurrentFilteringType = "02";
            }
        }
        #endregion [Constructor]
        // Method ------------------------------------------------------------
        #region Method

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Replies for other services or other request ids are ignored entirely, including by
            // the base handler.
            if (e.ServiceType == AStoreServiceRequest.topProductList && e.RequestID == this._requestID)
            {
                if (e.Model != null && e.Model is ProductList)
                {
                    ProductList productList = e.Model as ProductList;
                    this.InitProductList(productList);                    
                }
                // The base handler runs even when the model is null or not a ProductList, and
                // FirstItem and ListItems then stay null as LoadModel set them.
                base.OnModelLoaded(sender, e);
            }
        }

        /// <summary>
        /// The event occurs when the sub region becomes visible.
        /// </summary>
        public override void Activate()
        {
            // Both flags come from the base class; a reload happens only for a list that was
            // activated before and is still loading.
            if (this._isActivatedOnce == true && this.IsLoading == true)
            {
                this.LoadModel(); //while go to back page loadmodel will  be called again
            }
            base.Activate();
        }

        protected override void GoToDetailView(object param)
        {
            // Uses the same adult-content rules as the seller page, but every path that navigates
            // goes to DirectProductDetail.
            if (param != null && param is Product)
            {
                Product product = param as Product;

                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(product.ProductID,
                    product.ProductName, product.CategoryID, product.CategoryName, product.RestrictedAge);

                // Restricted products are checked only when CurrentGALSAREN equals "450". A
                // signed-out user gets sign-in, and a name-authenticated user passes only if the
                // parsed age limit is at most UserRealAge. Any other user gets the name check
                // popup.
                if (Manager.CurrentGALSAREN == "450")
                {
                    bool isAdultContent = AStoreUtil.CheckAdultCertification(product.RestrictedAge);

                    if (isAdultContent == true)
                    {
                        if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
                        {
                            this.OpenLayerPopup(LayerPopupName.SignIn,
                                new AStoreSignInNextJobArgs(AStoreSignInNextJobType.ProductDetail, args));
                            return;
                        }
                        else
                        {
                            if (Manager.UserNameAuthYn == true)
                            {
                                
                                int restrictedAge = AStoreUtil.ParseAgeLimit(product.RestrictedAge);
                                if (restrictedAge <= Manager.UserRealAge)
                                {
                                    this.Navigate(PageName.DirectProductDetail, args);
                                }
                            }
                            else
                            {
                                this.Popup(PopupName.NameCheck, new AStoreNameAuthForGoDetailArgs(CallbackGotoDetail, args));
                            }
                        }
                    }
                    else
                    {
                        this.Navigate(PageName.DirectProductDetail, args);
                    }
                }
                else
                {
                    this.Navigate(PageName.DirectProductDetail, args);
                }
            }
        }

        protected override void OnDispose()
        {
            // Both references are dropped through their setters, so change notifications are
            // raised for each.
            this.ListItems = null;
            this.FirstItem = null;
        }

        public override void LoadModel()
        {
            // Clearing FirstItem is required because InitProductList only assigns it while it is
            // null; without this, the first item of the previous list would stay.
            this.FirstItem = null;
            this.ListItems = null;

            this.IsLoading = true;

            base.LoadModel();
        }

        #endregion  Method
        // Events ------------------------------------------------------------
        #region Events
        /// <summary>
        /// Set Initial data for first item.
        /// </summary>
        /// <param name="productList"></param>
        private void InitProductList(ProductList productList)
        {
            ObservableCollection<Product> items = new ObservableCollection<Product>();

            // If the list or its products are null, ListItems is not assigned and stays null from
            // LoadModel.
            if (productList != null && productList.Products != null)
            {
                ObservableCollection<Product> oriItems = AStoreCollectionUtil.ToObservableCollection<Product>(productList.Products);
                foreach (Product item in oriItems)
                {
                    // The first product becomes FirstItem and is also added to ListItems.
                    if (this.FirstItem == null)
                    {
                        this.FirstItem = item;
                    }
                    items.Add(item);
                    // The cap depends on IsFreeFirst: false stops after 10 items and true after
                    // 20. Example: 25 products with IsFreeFirst true gives 20 items, while 7
                    // products keeps all 7 either way.
                    if (CommonResource.StoreCommon.IsFreeFirst == false)
                    {
                        if (items.Count < 10)
                        {
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (items.Count >= 20)
                        {
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
                // Assigned once after the loop, so the full collection arrives in a single
                // ListItems change notification.
                this.ListItems = items;
            }
        }


        /// <summary>
        /// On item click to start product detail page.
        /// </summary>
        /// <param name="param"></param>
        private void OnItemClick(object param)
        {
            // Calls the base class implementation directly, not the GoToDetailView override in
            // this class.
            base.GoToDetailView(param);            
        }

        private void OnSeeAllClick(object param)
        {
            // Both cases ask for page "1" and sort "03", with the count taken from settings. The
            // fourth argument matches the filter code the constructor stored for this list kind.
            if(this._isTopPaid == false)
            {
                this.Navigate(PageName.MainTopProductSeeAll, new AStoreSeeAllListRequestArgs("TopFree",
                        Settings.Default.TopSeeAllListCount, 
                        "1",
                        "02",
                        "03"));    
            }
            else
            {
                this.Navigate(PageName.MainTopProductSeeAll, new AStoreSeeAllListRequestArgs("TopPaid",
                        Settings.Default.TopSeeAllListCount,
                        "1",
                        "03",
                        "03"));
            }
        }
        #endregion Events        
    }
}
