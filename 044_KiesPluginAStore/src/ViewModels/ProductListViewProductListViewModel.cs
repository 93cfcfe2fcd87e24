using System;
using System.ComponentModel;          // INotifyPropertyChanged
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using System.Windows.Resources;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.API;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Models.CommonResource;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Top free/paid strip shown on a category page, which caches each tab's list so switching tabs
    /// again does not refetch.
    /// </summary>
    public class ProductListViewProductListViewModel : PageItemViewModelBase
    {
        private ICommand _itemClickCommand;
        private ICommand _topFreeSelectCommand;
        private ICommand _topPaidSelectCommand;

        private ProductList productListItems;
        private ProductList _listFreeItems;
        private ProductList _listPaidItems;

        private bool _isTopFreeSelected;

        private string _selectedFilteringType;

        public ICommand ItemClickCommand
        {
            get
            {
                if (_itemClickCommand == null)
                {
                    _itemClickCommand = new RelayCommand(param => this.OnItemClick(param));
                }

                return _itemClickCommand;
            }
        }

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

        public ProductList ListItems
        {
            get { return productListItems; }
            set
            {
                productListItems = value;
                OnPropertyChanged("ListItems");
            }
        }

        public bool IsTopFreeSelected
        {
            get { return _isTopFreeSelected; }
            set
            {
                _isTopFreeSelected = value;

                OnPropertyChanged("IsTopFreeSelected", "IsTopPaidSelected");
            }
        }

        public bool IsTopPaidSelected
        {
            get { return !IsTopFreeSelected; }
            set
            {
                IsTopFreeSelected = !value;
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
            get { return _selectedFilteringType; }
            set
            {
                _selectedFilteringType = value;
                OnPropertyChanged("SelectedFilteringType");
            }
        }
    
        public ProductListViewProductListViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreCategoryProductListRequestArgs args)
        {
            // The first tab follows StoreCommon.IsFreeFirst, where "02" is free and "03" is paid.
            this._selectedFilteringType = StoreCommon.IsFreeFirst ? "02" : "03";

            // This is its own args object, so changing its Status never touches the parent page's
            // request; it asks for page 1, sorted by "03", with
            // Settings.Default.CategoryTopListCount items.
            this._currentArgument = new AStoreCategoryProductListRequestArgs(
                    args.CategoryId,
                    args.CategoryName,
                    Settings.Default.CategoryTopListCount,
                    "1", //pageNumber,
                    this.SelectedFilteringType,
                    "03"
                    );
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.categoryProductList &&
                e.RequestID == _requestID)
            {
                if (e.Model != null)
                {
                    if (e.Model is ProductList)
                    {
                        ProductList productList = e.Model as ProductList;

                        if (productList != null)
                        {
                            AStoreCategoryProductListRequestArgs args = _currentArgument as AStoreCategoryProductListRequestArgs;

                            if (args != null)
                            {
                                // The reply goes to the cache that matches the status the request
                                // was sent with.
                                if (args.Status.Equals("03"))
                                {
                                    // Once both caches would be filled, the other one is dropped,
                                    // so at most one extra tab stays cached.
                                    if (_listPaidItems != null)
                                    {
                                        _listFreeItems = null;
                                    }

                                    this.ListItems = _listPaidItems = productList;
                                    this.IsTopPaidSelected = true;
                                }
                                else
                                {
                                    if (_listFreeItems != null)
                                    {
                                        _listPaidItems = null;
                                    }

                                    this.ListItems = _listFreeItems = productList;
                                    this.IsTopFreeSelected = true;
                                }
                            }

                        }
                    }
                }

                base.OnModelLoaded(sender, e);
            }
        }

        private void OnItemClick(object param)
        {
            if (param != null)
            {
                if (param is Product)
                {
                    Product itemClickProduct = param as Product;

                    // No ProductList is passed here, unlike the parent page's GoToDetailView.
                    AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(
                        itemClickProduct.ProductID,
                        itemClickProduct.ProductName,
                        itemClickProduct.CategoryID,
                        itemClickProduct.CategoryName
                        );

                    this.Navigate(PageName.ProductDetail, args);
                }
            }
        }


        private void OnTopFreeSelect(object param)
        {
            this.SelectedFilteringType = "02";

            // The empty placeholder is shown first and stays up until the load finishes when the
            // cache is empty.
            this.ListItems = EmptyProductList;

            // The list is fetched only on a cache miss, and otherwise the cached list is shown at
            // once.
            if (_listFreeItems == null)
            {
                AStoreCategoryProductListRequestArgs args = _currentArgument as AStoreCategoryProductListRequestArgs;

                if (args != null)
                {
                    args.Status = this.SelectedFilteringType;
                    
                    this.LoadModel();
                }
            }
            else
            {
                this.ListItems = _listFreeItems;
            }
            
            // The selection is set after loading is started, and OnModelLoaded sets it again when
            // the reply arrives.
            this.IsTopFreeSelected = true;
        }

        private void OnTopPaidSelect(object param)
        {
            this.SelectedFilteringType = "03";

            this.ListItems = EmptyProductList;

            if(_listPaidItems == null)
            {
                AStoreCategoryProductListRequestArgs args = _currentArgument as AStoreCategoryProductListRequestArgs;
                if (args != null)
                {
                    args.Status = this.SelectedFilteringType;

                    this.LoadModel();
                }
            }
            else
            {
                this.ListItems = _listPaidItems;
            }

            this.IsTopPaidSelected = true;
        }

    }
}
