using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Wish list page: loads one page of products, deletes single or checked items, and switches
    /// pages by rewriting the request's page number.
    /// </summary>
    public class WishListViewModel : PageViewModelBase
    {
        private string _currentPageNumber;
        private ProductList _productList;
        private IEnumerable<Product> _products;
        private MyPageMenuControlViewModel _myPageMenuControlViewModel;
        private RelayCommand _itemDeleteCommand;
        private RelayCommand _selectedItemDeleteCommand;
        private RelayCommand _listPagingChangedCommand;

        /// <summary>
        /// Created on first access and then reused, so every binding gets the same command
        /// instance.
        /// </summary>
        public ICommand ItemDeleteCommand
        {
            get
            {
                if (_itemDeleteCommand == null)
                {
                    _itemDeleteCommand = new RelayCommand(param => OnItemDeleteClick(param));
                }
                return _itemDeleteCommand;
            }
        }

        public ICommand SelectedItemDeleteCommand
        {
            get
            {
                if (_selectedItemDeleteCommand == null)
                {
                    _selectedItemDeleteCommand = new RelayCommand(param => OnSelectedItemDeleteClick(param));
                }
                return _selectedItemDeleteCommand;
            }
        }

        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                {
                    _listPagingChangedCommand = new RelayCommand(param => OnListPagingSettingChanged(param));
                }
                return _listPagingChangedCommand;
            }
        }

        public ProductList ProductList
        {
            get { return _productList; }
            set
            {
                _productList = value;
                OnPropertyChanged("ProductList");
            }
        }

        public IEnumerable<Product> Products
        {
            get { return _products; }
            set
            {
                _products = value;
                OnPropertyChanged("Products");
            }
        }

        public string CurrentPageNumber
        {
            get { return _currentPageNumber; }
            set
            {
                _currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        public MyPageMenuControlViewModel MyPageMenuControlViewModel
        {
            get
            {
                _myPageMenuControlViewModel = new MyPageMenuControlViewModel(PersonalizeInfo.WishList);
                return _myPageMenuControlViewModel;
            }
        }

        /// <summary>
        /// The request arguments are kept as the current argument so paging can later change their
        /// PageNo and reload with them.
        /// </summary>
        public WishListViewModel(AStoreWishListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            _currentArgument = args;
            _currentPageNumber = args.PageNo;
        }

        /// <summary>
        /// resultCode "0" needs no action; "1" means the list is now empty, so the page is
        /// reloaded. Any other code is shown to the user.
        /// </summary>
        private void CallbackDeleteWishItem(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            try
            {
                resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        break;
                    case "1":
                        AStoreLogger.Information("[WishListViewModel] All item has been deleted. Now reload current VM.");
                        LoadModel();
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[WishListViewModel] An unhandled resultCode for deleteWishItem.as - resultCode : {0}", resultCode));
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading the reply shows the generic network error, without a
                // result code.
                AStoreLogger.Error("[WishListViewModel] An exception has occurred while parse response of deleteWishItem.as!", ex);
                ManagedViewModelBase.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only replies to the wish-list request carrying the current request ID are taken, so
            // replies to older requests are ignored.
            if (e.ServiceType == AStoreServiceRequest.wishList && e.RequestID == _requestID)
            {
                ProductList productList = e.Model as ProductList;
                // A reply whose model is not a ProductList keeps the shown list but still
                // completes the load in the base class.
                if (productList != null)
                {
                    ProductList = productList;
                    Products = productList.Products;
                }
                base.OnModelLoaded(sender, e);
            }
        }

        public override void Activate()
        {
            base.Activate();
        }

        public override void DeActivate()
        {
            base.DeActivate();
        }

        private void OnItemDeleteClick(object param)
        {
            List<string> itemIDs = new List<string>();
            Product product = param as Product;
            if (product != null)
            {
                // Marks the page busy before sending; a single delete sends a one-element ID list.
                IsLoading = true;
                itemIDs.Add(product.WishListItemID);
                AStoreDeleteWishListRequestArgs args = new AStoreDeleteWishListRequestArgs(itemIDs);
                ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.DeleteWishList, this, args, new Action<int, XDocument>(CallbackDeleteWishItem));
            }
        }

        private void OnSelectedItemDeleteClick(object param)
        {
            ListView listView = param as ListView;
            if (listView == null || listView.Items.Count == 0)
            {
                return;
            }

            List<string> itemIDs = new List<string>();
            foreach (Product item in listView.Items)
            {
                ListViewItem container = listView.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;
                // An item without a generated container or without a checkbox ends the whole
                // method, so nothing is deleted.
                if (container == null)
                {
                    return;
                }

                CheckBox checkBox = VisualTreeSearch.GetDescendantByType(container, typeof(CheckBox)) as CheckBox;
                if (checkBox == null)
                {
                    return;
                }

                if (checkBox.IsChecked == true)
                {
                    // The ID comes from the checkbox's DataContext rather than from the loop item.
                    Product product = checkBox.DataContext as Product;
                    if (product != null)
                    {
                        itemIDs.Add(product.WishListItemID);
                    }
                }
            }

            // The request goes out only when at least one box is checked.
            if (itemIDs != null && itemIDs.Count != 0)
            {
                IsLoading = true;
                AStoreDeleteWishListRequestArgs args = new AStoreDeleteWishListRequestArgs(itemIDs);
                ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.DeleteWishList, this, args, new Action<int, XDocument>(CallbackDeleteWishItem));
            }
        }

        /// <summary>
        /// A non-string parameter is ignored. The page number is written into the stored request
        /// arguments before LoadModel so the reload fetches that page.
        /// </summary>
        private void OnListPagingSettingChanged(object param)
        {
            string pageNumber = param as string;
            if (pageNumber != null)
            {
                CurrentPageNumber = pageNumber;
                AStoreWishListRequestArgs args = _currentArgument as AStoreWishListRequestArgs;
                if (args != null)
                {
                    args.PageNo = _currentPageNumber;
                }
                LoadModel();
            }
        }
    }
}
