/*
 * Backs a page that lists one seller's products next to that seller's details. The constructor
 * accepts only AStoreProductListBySellerRequestArgs. It keeps them as the current argument and
 * seeds the sorting lists and the page, sort and filter values from them. LoadModel starts a load,
 * and OnModelLoaded collects a product-list reply and a seller-detail reply before passing control
 * to the base class once both are in. The paging, sorting and filtering commands write the new
 * value into that same argument object, mark it as a product-list-only reload and call LoadModel
 * again, so the argument object is the state shared between the commands and the load cycle.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    #region SellerMoreViewModel
    public class SellerMoreViewModel : PageRegionViewModelBase, IAStorePageArgsInit
    {
        //primitive types
        private string _currentPageNumber = string.Empty;
        /// <summary>
        /// The sort and filter codes mirror Sortby and Status on the request arguments, and the
        /// commands below keep the two in step.
        /// </summary>
        private string _currentSortingType = string.Empty;
        private string _currentFilteringType = string.Empty;

        //flags
        private bool _isProductListLoaded;
        /// <summary>
        /// Together with _isProductListLoaded, this forms a two-reply join in OnModelLoaded; both
        /// flags go back to false once the base handler has run.
        /// </summary>
        private bool _isSellerDetailLoaded;

        //reference types
        private ProductList _products;
        private Seller _sellerInfo;
        /// <summary>
        /// In this class it is only ever set to one of the two lists below, by reference and not as
        /// a copy, and it is swapped when the filter changes.
        /// </summary>
        private List<AStoreListSortingType> _sortingTypes;
        /// <summary>
        /// Built once in InitializeListSetting; the paid list differs from the free list only by
        /// its extra "04" entry.
        /// </summary>
        private List<AStoreListSortingType> _sortingTypesPaid;//I-Panel Add
        private List<AStoreListSortingType> _sortingTypesFree;//I-Panel Add

        //Command
        private RelayCommand _listSortingChangedCommand;
        private RelayCommand _listPagingChangedCommand;
        private RelayCommand _listFilteringChangedCommand;
        private RelayCommand _moveSellerSiteCommand;

        //Constructor
        public SellerMoreViewModel(string pageTitle, AStoreManagedArgs args)
            : base(pageTitle)
        {
            // Any other argument type skips list initialisation, so SortingTypes stays null and
            // the sort, filter and page strings stay empty.
            AStoreProductListBySellerRequestArgs requestArgs = args as AStoreProductListBySellerRequestArgs;
            if (requestArgs != null)
            {
                this._currentArgument = requestArgs;
                this.InitializeListSetting(requestArgs);
            }
        }

        #region [Properties]

        //I-Panel Add
        public bool IsFreeFirst
        {
            // Read from the shared store settings on every get; no change notification is raised
            // for it.
            get { return CommonResource.StoreCommon.IsFreeFirst; }            
        }

        public string CurrentSortingType
        {
            get
            {
                return this._currentSortingType;
            }
            set
            {
                this._currentSortingType = value;
                OnPropertyChanged("CurrentSortingType");
            }
        }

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

        public List<AStoreListSortingType> SortingTypes
        {
            get
            {
                return this._sortingTypes;
            }
            set
            {
                this._sortingTypes = value;
                OnPropertyChanged("SortingTypes");
            }
        }

        public ICommand ListPagingChangedCommand
        {
            get
            {
                // Created on first access and reused after that; all four command getters follow
                // this pattern.
                if (this._listPagingChangedCommand == null)
                {
                    this._listPagingChangedCommand = new RelayCommand((param) =>
                        this.OnListPagingChanged(param)
                    );
                }

                return this._listPagingChangedCommand;
            }
        }

        public ICommand ListSortingChangedCommand
        {
            get
            {
                if (this._listSortingChangedCommand == null)
                {
                    this._listSortingChangedCommand = new RelayCommand((param) =>
                        this.OnListSortingChanged(param)
                    );
                }

                return this._listSortingChangedCommand;
            }
        }

        public ICommand ListFilteringChangedCommand
        {
            get
            {
                if (this._listFilteringChangedCommand == null)
                {
                    this._listFilteringChangedCommand = new RelayCommand((param) =>
                        this.OnListFilteringChanged(param)
                    );
                }

                return this._listFilteringChangedCommand;
            }
        }

        public ICommand MoveSellerSiteCommand
        {
            get
            {
                if (this._moveSellerSiteCommand == null)
                {
                    this._moveSellerSiteCommand = new RelayCommand((param) =>
                        this.OnMoveSellerSite(param)
                    );
                }

                return this._moveSellerSiteCommand;
            }
        }

        public ProductList ProductList
        {
            get
            {
                return this._products;
            }
            set
            {
                this._products = value;
                OnPropertyChanged("ProductList");
            }
        }

        public Seller SellerInfo
        {
            get
            {
                return this._sellerInfo;
            }
            set
            {
                this._sellerInfo = value;
                OnPropertyChanged("SellerInfo");
            }
        }

        public string CurrentPageNumber
        {
            get
            {
                return this._currentPageNumber;
            }
            set
            {
                this._currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        #endregion

        #region [Methods]

        /// <summary>
        /// Set a current page number to 1, when the Seller more page is opened.
        /// </summary>
        public void ArgsInit()
        {
            // Only acts when the current argument is an AStoreProductListRequestArgs; otherwise
            // the page number is left unchanged.
            AStoreProductListRequestArgs args = this._currentArgument as AStoreProductListRequestArgs;

            if (args != null)
            {
                this.CurrentPageNumber = args.PageNo = "1";//Reinit currnt page index number when the another category was selected.
            }
        }

        public override void LoadModel()
        {
            IsLoading = true;
            // The previous list is dropped before the request; only a productListBySeller reply in
            // OnModelLoaded fills it again.
            this.ProductList = null;

            AStoreProductListBySellerRequestArgs requestArgs = this._currentArgument as AStoreProductListBySellerRequestArgs;
            // A full load replaces SellerInfo with an empty Seller until the seller-detail reply
            // arrives. A product-list-only reload from the paging, sorting or filtering commands
            // keeps the seller already shown.
            if (requestArgs != null && requestArgs.IsProductListLoadOnly == false)
            {
                this.SellerInfo = new Seller();
            }

            base.LoadModel();
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Replies are matched by service type and by the request ids held in the base class,
            // so a reply with a different id does not update either model.
            if (e.ServiceType == AStoreServiceRequest.productListBySeller && e.RequestID == this._requestID)
            {
                // A null reply or one of another type still counts as arrived; ProductList then
                // stays null, as LoadModel left it.
                if (e.Model != null && e.Model is ProductList)
                {
                    this.ProductList = e.Model as ProductList;
                }

                //flag update
                this._isProductListLoaded = true;

                AStoreProductListBySellerRequestArgs requestArgs = this._currentArgument as AStoreProductListBySellerRequestArgs;
                // On a product-list-only reload the seller flag is set here, so the join below
                // completes on this reply alone. The flag on the arguments is cleared so that the
                // next plain LoadModel call does a full load again.
                if (requestArgs != null && requestArgs.IsProductListLoadOnly == true)
                {
                    this._isSellerDetailLoaded = true;
                    requestArgs.IsProductListLoadOnly = false;
                }
            }
            else if (e.ServiceType == AStoreServiceRequest.sellerDetail && e.RequestID == this._subRequestID)
            {
                if (e.Model != null && e.Model is Seller)
                {
                    this.SellerInfo = e.Model as Seller;
                }

                //flag update
                this._isSellerDetailLoaded = true;
            }

            // STOP 1: waiting for all model load.
            if (this._isProductListLoaded == true && this._isSellerDetailLoaded == true)
            {
                //flags
                this._isProductListLoaded = this._isSellerDetailLoaded = false;

                // Example: a page change sets IsProductListLoadOnly, the productListBySeller reply
                // sets both flags to true, they are reset, and the base handler runs once. In a
                // full load the base handler runs only after the second of the two replies.
                base.OnModelLoaded(sender, e);
            }
        }

        /// <summary>
        /// Open a product detail page.
        /// </summary>
        /// <param name="param"></param>
        protected override void GoToDetailView(object param)
        {
            Product product = param as Product;

            // A parameter that is not a Product does nothing.
            if (product != null)
            {
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(product.ProductID,
                    product.ProductName, product.CategoryID, product.CategoryName, product.RestrictedAge);

                // Only when CurrentGALSAREN is "450" is the adult check applied. Everywhere else the
                // detail page opens directly.
                if (Manager.CurrentGALSAREN == "450")
                {
                    // Adult content needs a signed-in user; a signed-out user gets the sign-in
                    // layer popup, which carries the detail arguments as its next job.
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
                            // A name-authenticated user gets through only when the parsed age
                            // limit is at most UserRealAge. For example, a limit of 19 with an age
                            // of 20 navigates, while an age of 18 returns without navigating. A
                            // user without name authentication gets the name check popup, which
                            // has CallbackGotoDetail to continue.
                            if (Manager.UserNameAuthYn == true)
                            {
                                int restrictedAge = AStoreUtil.ParseAgeLimit(product.RestrictedAge);
                                if (restrictedAge <= Manager.UserRealAge)
                                {
                                    this.Navigate(PageName.ProductDetail, args);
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
                        this.Navigate(PageName.ProductDetail, args);
                    }
                }
                else
                {
                    this.Navigate(PageName.ProductDetail, args);
                }
            }
        }

        #endregion
        #region [Events]

        /// <summary>
        /// Called only from the constructor, with arguments already checked for null.
        /// </summary>
        private void InitializeListSetting(AStoreProductListBySellerRequestArgs args)
        {
            this._sortingTypesFree = new List<AStoreListSortingType>(); //I-Panel Add
            this._sortingTypesPaid = new List<AStoreListSortingType>(); //I-Panel Add            

            this._sortingTypesFree.Add(new AStoreListSortingType("02", CommonResource.StringResource.AlphabetStr));
            this._sortingTypesFree.Add(new AStoreListSortingType("03", CommonResource.StringResource.AQuavilorApps144));
            this._sortingTypesFree.Add(new AStoreListSortingType("06", CommonResource.StringResource.MostRecentStr));
            this._sortingTypesFree.Add(new AStoreListSortingType("07", CommonResource.StringResource.HighPriceStr));

            this._sortingTypesPaid.Add(new AStoreListSortingType("02", CommonResource.StringResource.AlphabetStr));
            this._sortingTypesPaid.Add(new AStoreListSortingType("03", CommonResource.StringResource.AQuavilorApps144));
            this._sortingTypesPaid.Add(new AStoreListSortingType("04", CommonResource.StringResource.LowPriceStr));
            this._sortingTypesPaid.Add(new AStoreListSortingType("06", CommonResource.StringResource.MostRecentStr));
            this._sortingTypesPaid.Add(new AStoreListSortingType("07", CommonResource.StringResource.HighPriceStr));

            // IsGlobalFreeStore picks the starting list; later filter changes in
            // OnListFilteringChanged can swap it.
            if (IsGlobalFreeStore == false)
                this.SortingTypes = this._sortingTypesPaid;
            else
                this.SortingTypes = this._sortingTypesFree;

            this.CurrentPageNumber = args.PageNo;
            this.CurrentSortingType = args.Sortby;
            // The filter goes straight into the field, so no CurrentFilteringType change
            // notification is raised at construction, unlike page and sort.
            this._currentFilteringType = args.Status;
        }

        private void OnListPagingChanged(object param)
        {
            string pageNo = param as string;

            // A null, empty or non-string parameter is ignored and no reload happens.
            if (string.IsNullOrEmpty(pageNo) == false)
            {
                AStoreProductListBySellerRequestArgs requestArgs = this._currentArgument as AStoreProductListBySellerRequestArgs;

                if (requestArgs != null)
                {
                    // The chained assignment updates the request and the bound page number
                    // together. The product-list-only flag keeps the current seller details
                    // through the reload.
                    requestArgs.PageNo = this.CurrentPageNumber = pageNo;
                    requestArgs.IsProductListLoadOnly = true;
                }

                LoadModel();
            }
        }

        private void OnListSortingChanged(object param)
        {
            string sortingType = param as string;

            if (string.IsNullOrEmpty(sortingType) == false)
            {
                AStoreProductListBySellerRequestArgs requestArgs = this._currentArgument as AStoreProductListBySellerRequestArgs;

                if (requestArgs != null)
                {
                    // The page number is not reset, so a sort change reloads the same page in the
                    // new order.
                    requestArgs.Sortby = this.CurrentSortingType = sortingType;
                    requestArgs.IsProductListLoadOnly = true;
                }

                LoadModel();
            }
        }

        private void OnListFilteringChanged(object param)
        {
            string filterType = param as string;

            if (string.IsNullOrEmpty(filterType) == false)
            {
                // Choosing the filter that is already active returns early without a reload.
                if (filterType.Equals(this.CurrentFilteringType))
                {
                    return;
                }

                this.CurrentFilteringType = filterType;

                AStoreProductListBySellerRequestArgs requestArgs = this._currentArgument as AStoreProductListBySellerRequestArgs;
                if (requestArgs != null)
                {
                    requestArgs.Status = this.CurrentFilteringType;
                    requestArgs.IsProductListLoadOnly = true;
                    //I-Panel Add
                    if (this.CurrentFilteringType == "02")
                    {
                        // Filter "02" switches to the free sorting list; any other value switches
                        // to the paid list.
                        this.SortingTypes = this._sortingTypesFree;

                        // The free list has no "04" entry, so a current "04" sort would match
                        // nothing and is replaced by "03" in both the property and the request.
                        // Example: with sort "04", changing the filter to "02" reloads with sort
                        // "03".
                        if (this.CurrentSortingType == "04")
                        {
                            //Paid Lowest Price : After Free 
                            this.CurrentSortingType = requestArgs.Sortby = "03";//AQuavilorApp
                        }
                    }
                    else
                    {
                        this.SortingTypes = this._sortingTypesPaid;
                    }
                    // Every accepted filter change restarts at page 1.
                    this.CurrentPageNumber = requestArgs.PageNo = "1";
                }

                // LoadModel runs even when the current argument is not the by-seller type; in that
                // case the request is not updated.
                LoadModel();
            }
        }

        /// <summary>
        /// Launch browser with hompage of product
        /// </summary>
        /// <param name="param"></param>
        private void OnMoveSellerSite(object param)
        {
            string url = param as string;
            // A non-string parameter reaches LaunchWebUrl as null.
            AStoreUtil.LaunchWebUrl(url);
        }
        #endregion
    }
    #endregion
}
