/*
 * Runs the wish list page. It loads a paged ProductList through the base LoadModel, shows it
 * through ProductList and Products, and lets the user delete one item or every checked item. A
 * delete sends one deleteWishItem request per item ID, and _deleteCount tracks the replies still
 * outstanding; the last reply starts a reload. Before deleting, CheckCurrentPageNo may move PageNo
 * in the request arguments back one page, so the reload does not land on an emptied last page.
 * _isDeleteClicked blocks further deletes until a matching wishList response arrives.
 * _isPageChanged keeps a paging change from reloading while a new list is being assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.MVVM;
using Kies.Plugin.AStore.Views.Controls;

using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class WishListViewModel : PageViewModelBase
    {
        // COMMANDS
        private int _deleteCount = 0;
        /// <summary>
        /// Set when a delete batch starts. It is cleared only in OnModelLoaded after a matching
        /// wishList response, so any delete click before then is ignored.
        /// </summary>
        private bool _isDeleteClicked = false;
        /// <summary>
        /// True only while OnModelLoaded assigns ProductList. OnListPagingSettingChanged reads it
        /// to skip a reload during that assignment.
        /// </summary>
        private bool _isPageChanged = false;
        /// <summary>
        /// Holds the page number as a string. It stays empty unless the constructor or a paging
        /// change sets it.
        /// </summary>
        private string _currentPageNumber = string.Empty;
        private ProductList _productList;
        private IEnumerable<Product> _products;
        private MyPageMenuControlViewModel _myPageMenuControlViewModel;

        private RelayCommand _itemDeleteCommand;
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
        private RelayCommand _selectedItemDeleteCommand;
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

        private RelayCommand _listPagingChangedCommand;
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

        // PROPERTIES
        public ProductList ProductList
        {
            get { return this._productList; }
            set
            {
                this._productList = value;
                OnPropertyChanged("ProductList");
            }
        }
        public IEnumerable<Product> Products
        {
            get { return this._products; }
            set
            {
                this._products = value;
                OnPropertyChanged("Products");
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
        public MyPageMenuControlViewModel MyPageMenuControlViewModel
        {
            get
            {
                // A new menu view model for the wish list entry is built on every read, and the
                // field is replaced each time.
                _myPageMenuControlViewModel = new MyPageMenuControlViewModel(PersonalizeInfo.WishList);
                return _myPageMenuControlViewModel;
            }
        }


        // EVENT HANDLER
        /// <summary>
        /// Load model
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnModelLoaded(Object sender, ModelLoadedEventArgs e)
        {
            // Only wishList responses carrying this page's current _requestID are handled. Any
            // other response skips even the base handler.
            if (e.ServiceType == AStoreServiceRequest.wishList && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is ProductList)
                {
                    // A paging command raised while ProductList is being assigned updates the page
                    // number but does not start another LoadModel.
                    this._isPageChanged = true;

                    ProductList = e.Model as ProductList;
                    
                    this._isPageChanged = false;

                    if (ProductList != null)
                    {
                        // Products changes only when the model is a ProductList. Otherwise it
                        // keeps the null that LoadModel set.
                        Products = ProductList.Products;
                    }
                }

                base.OnModelLoaded(sender, e);
                // This is cleared after the base handler runs, which makes the delete commands
                // usable again once the reload that follows a delete has answered.
                this._isDeleteClicked = false;
            }
        }

        public override void LoadModel()
        {
            // The list and its products are cleared before the request, so bound views show no old
            // items while loading.
            IsLoading = true;
            ProductList = null;
            Products = null;
            base.LoadModel();
        }

        public override void Activate()
        {
            base.Activate();

            // The page reloads on activation only when it already holds a list. While ProductList
            // is null, activation does not request anything here.
            if (ProductList != null)
            {
                LoadModel();
            }
        }

        public override void DeActivate()
        {
            base.DeActivate();
        }

        // PUBLIC
        public WishListViewModel(AStoreWishListRequestArgs args, String pageTitle)
            : base(pageTitle)
        {
            // With null args, neither the argument nor the page number is set, and
            // CurrentPageNumber stays empty.
            if (args != null)
            {
                this._currentArgument = args;

                CurrentPageNumber = args.PageNo;
            }
        }

        // PRIVATE
        private void CallbackDeleteWishItem(Int32 requestID, XDocument xDoc, Object obj)
        {
            String result = String.Empty;

            // For a batch of three deletes the count goes 3, 2, 1, 0, and only the third reply
            // reloads. The guard keeps the count from going below zero.
            if (this._deleteCount > 0)
            {
                this._deleteCount--;
            }

            try
            {
                // A null xDoc throws here. The catch block handles it by showing the generic
                // network error instead of the error with a code.
                result = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                // "0" means the delete succeeded. Any other code is logged and shown to the user
                // together with that code.
                switch (result)
                {
                    case "0":
                        #region Success
                        // Reloads once, after the last outstanding delete returns. An error
                        // response also reloads when it is the last one outstanding.
                        if (this._deleteCount == 0)
                        {
                            LoadModel();
                        }
                        #endregion
                        break;

                    default:
                        #region Others
                        AStoreLogger.Error(String.Format("[WishListViewModel] An unhandled resultCode for deleteWishItem.as - resultCode : {0}", result));
                        
                        // Each failed reply opens its own popup, so a batch can show several.
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(result), (Action<MessageBoxResult>)null);

                        if (this._deleteCount == 0)
                        {
                            LoadModel();
                        }
                        #endregion
                        break;
                }     
            }
            catch (Exception excp)
            {
                AStoreLogger.Error("[WishListViewModel] An exception has occurred while parse response of deleteWishItem.as!", excp);
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, (Action<MessageBoxResult>)null);

                if (this._deleteCount == 0)
                {
                    LoadModel();
                }
            }
        }
        private void OnItemDeleteClick(Object param)
        {
            if (this._isDeleteClicked == true)
            {
                return;        // deleteWishItem.as 를 두번 호출 하는 문제점 해결
            }

            List<String> deleteWishItemList = new List<String>();
            // A parameter that is not a Product does nothing. No loading state is shown and the
            // flag is not set.
            Product product = param as Product;

            if (product != null)
            {
                IsLoading = true;
                this._isDeleteClicked = true;

                // The call passes 1 because only one item is removed. The page it picks is written
                // into the request arguments, so the reload after the delete fetches that page.
                String pageNo = CheckCurrentPageNo(1);

                AStoreWishListRequestArgs args = this._currentArgument as AStoreWishListRequestArgs;

                if (args != null)
                {
                    args.PageNo = pageNo;
                }

                deleteWishItemList.Add(product.WishListItemID);

                DeleteWishItem(deleteWishItemList);
            }
        }
        private void OnSelectedItemDeleteClick(Object param)
        {
            if (this._isDeleteClicked == true)
            {
                return;        // deleteWishItem.as 를 두번 호출 하는 문제점 해결
            }

            ListView listView = param as ListView;

            List<String> deleteWishItemList = new List<String>();

            if (listView == null || listView.Items.Count == 0)
            {
                return;
            }
            
            // The foreach cast requires every item to be a Product; any other item type throws
            // InvalidCastException.
            foreach (Product item in listView.Items)
            {
                // ContainerFromItem returns null for items whose container has not been generated,
                // such as rows scrolled out of view; such a row is skipped.
                ListViewItem lvi = listView.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;

                if (lvi == null)
                {
                    continue;
                }

                // The row's checkbox is found by searching its visual tree. The product then comes
                // from the checkbox's DataContext rather than from item.
                CheckBox cb = VisualTreeSearch.GetDescendantByType(lvi, typeof(CheckBox)) as CheckBox;

                if (cb == null)
                {
                    continue;
                }

                if (cb.IsChecked == true)
                {
                    Product product = cb.DataContext as Product;

                    if (product != null)
                    {
						deleteWishItemList.Add(product.WishListItemID);
                    }
                }
            }

            // When nothing is checked, the method returns before setting IsLoading or the delete
            // flag.
            if(deleteWishItemList != null && deleteWishItemList.Count == 0)
            {
                return;
            }

            IsLoading = true;
            this._isDeleteClicked = true;

            // The number of checked items decides whether the last page will be emptied.
            String pageNo = CheckCurrentPageNo(deleteWishItemList.Count);

            AStoreWishListRequestArgs args = this._currentArgument as AStoreWishListRequestArgs;

            if (args != null)
            {
                args.PageNo = pageNo;
            }

            DeleteWishItem(deleteWishItemList);
        }
        private void OnListPagingSettingChanged(Object param)
        {
            String paramPageNumber = param as String;

            // A null or empty page, or the page already shown, is ignored.
            if (!String.IsNullOrEmpty(paramPageNumber) && paramPageNumber != CurrentPageNumber)
            {
                AStoreWishListRequestArgs args = this._currentArgument as AStoreWishListRequestArgs;

                if (args != null)
                {
                    // PageNo and CurrentPageNumber change together, and only when the current
                    // argument is a wish list request.
                    args.PageNo = CurrentPageNumber = paramPageNumber;
                }

                if (this._isPageChanged == false)
                {
                    LoadModel();
                }
            }
        }

        // HELPER

        /// <summary>
        /// refreshing 문제를 방지하기 위해 삭제시 마지막 페이지의 항목이 0으로 될 경우
        /// 전 페이지의 항목을 불러오도록 한다.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        private String CheckCurrentPageNo(Int32 count)
        {
            // By default the current page is kept.
            String pageNo = CurrentPageNumber;

            // Only the last page of several can be emptied by a delete, so only that case steps
            // back one page.
            if (ProductList != null && ProductList.Products != null)
            {
                // 삭제후 이전페이지를 호출이 필요한 조건
                Int32 totalPage = AStoreDataParsingUtil.ParseIntValue(Math.Ceiling(AStoreDataParsingUtil.ParseDoubleValue(ProductList.TotalCount) / 10).ToString());

                // 삭제시 현재 위시리스트를 다 지우게되면
                if ((AStoreDataParsingUtil.ParseIntValue(CurrentPageNumber) == totalPage) && totalPage != 1)
                {
                    // Example: TotalCount 21 at ten items per page gives totalPage = ceil(2.1) =
                    // 3. On page 3 holding 1 product, deleting 1 leaves 1 - 1 = 0 < 1, so pageNo
                    // becomes "2".
                    ObservableCollection<Product> products = AStoreCollectionUtil.ToObservableCollection<Product>(ProductList.Products);
                    Int32 remain = products.Count;

                    // 삭제 전 남은 목록이 삭제할 갯수와 같거나 낮을 때
                    if (remain - count < 1)
                    {
                        Int32 currentPage = -1;

                        Int32.TryParse(CurrentPageNumber, out currentPage);

                        currentPage--;

                        pageNo = currentPage.ToString();
                    }
                }
            }

            return pageNo;
        }
        private void DeleteWishItem(List<String> deleteWishItemList)
        {
            if (deleteWishItemList != null && deleteWishItemList.Count > 0)
            {
                // The count is set to the full batch size before any request is sent, and the
                // callbacks count down from it.
                this._deleteCount = deleteWishItemList.Count;

                for (int i = 0; i < this._deleteCount; i++)
                {
                    AStoreDeleteWishItemRequestArgs args = new AStoreDeleteWishItemRequestArgs(deleteWishItemList[i]);
                    // Each ID gets its own request, and every reply goes to
                    // CallbackDeleteWishItem.
                    RequestJob(AStoreServiceRequest.deleteWishItem, new Action<int, XDocument, object>(CallbackDeleteWishItem), args);
                }
            }
        }
    }
}
