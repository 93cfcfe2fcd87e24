using System;
using System.Collections.Generic;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using CalleVex.UI.Common;

namespace CalleVex.Widget.AStore.ViewModels
{
    /// <summary>
    /// 찜한상품목록 Page의 ViewModel입니다.
    /// </summary>
    public class WishListViewModel : PageViewModelBase
    {
        #region Fields
        /// <summary>
        /// 현재 Page Number
        /// </summary>
        private string _currentPageNumber;

        /// <summary>
        /// 상품 정보를 선언합니다.
        /// </summary>
        private ProductList _productList;

        /// <summary>
        /// 상품 목록를 선언합니다.
        /// </summary>
        private IEnumerable<Product> _products;

        private RelayCommand _itemDeleteCommand;

        private RelayCommand _selectedItemDeleteCommand;

        private RelayCommand _listPagingChangedCommand;
        #endregion

        #region Properties

        /// <summary>
        /// 찜한상품 상세 리스트에서 상품 하나를 삭제하는 버튼의 command 입니다.
        /// 버튼을 누르면 찜한상품 상세 리스트의 삭제 이벤트 핸들러 함수인 OnItemDeleteClick 가 호출됩니다.
        /// Command는 재상용이 가능하므로 Property 로 구현해 놓았습니다.
        /// </summary>
        public System.Windows.Input.ICommand ItemDeleteCommand
        {
            get
            {
                if (_itemDeleteCommand == null)
                {
                    _itemDeleteCommand = new RelayCommand((param) => OnItemDeleteClick(param));
                }

                return _itemDeleteCommand;
            }
        }

        /// <summary>
        /// 찜한상품 상세 리스트를 여러개 선택 후 삭제하는 버튼의 command 입니다.
        /// 버튼을 누르면 해당 찜한상품 상세 리스트 주의 선택된 상품을 삭제하는 이벤트 핸들러 함수인 OnSelectedItemDeleteClick 가 호출됩니다.
        /// Command는 재상용이 가능하므로 Property 로 구현해 놓았습니다.
        /// </summary>
        public System.Windows.Input.ICommand SelectedItemDeleteCommand
        {
            get
            {
                if (_selectedItemDeleteCommand == null)
                {
                    _selectedItemDeleteCommand = new RelayCommand((param) => OnSelectedItemDeleteClick(param));
                }

                return _selectedItemDeleteCommand;
            }
        }

        /// <summary>
        /// 페이징을 하는 버튼을 클릭 했을떄 발생하는 이벤트 핸들러에 연결된 Command입니다.
        /// </summary>
        public System.Windows.Input.ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                {
                    _listPagingChangedCommand = new RelayCommand((param) => OnListPagingSettingChanged(param));
                }

                return _listPagingChangedCommand;
            }
        }

        /// <summary>
        /// 찜한상품 목록 정보를 가져오거나 설정합니다.
        /// </summary>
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
        /// 찜한상품 List 정보를 가져오거나 설정합니다.
        /// </summary>
        public IEnumerable<Product> Products
        {
            get
            {
                return _products;
            }

            set
            {
                _products = value;
                OnPropertyChanged("Products");
            }
        }

        /// <summary>
        /// 현재 Page Number
        /// </summary>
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

        #endregion

        #region Initialization
        /// <summary>
        /// WishListViewModel 클래스의 인스턴스를 초기화하는 생성자입니다.
        /// <param name="args">
        ///  찜한상품 목록을 가져오기 위한 인수 정보.
        /// </param>
        /// </summary>
        public WishListViewModel(AStoreWishListRequestArgs args)
        {
            _currentArgument = args;
            // The page shown at start comes from the request arguments; paging later changes both
            // copies.
            this._currentPageNumber = args.PageNo;
        }

        #endregion

        #region Handling Methods
        /// <summary>
        /// 찜한상품 삭제가 완료되면 호출되는 핸들러 함수입니다.
        /// </summary>
        /// <param name="sender">이벤트가 발생한 컨트롤</param>
        /// <param name="e">결과 데이터</param>
        void Manager_WishItemDeleteCompleteChanged(object sender, ProcessCompleteEventArgs e)
        {
            this.LoadModel();
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// 모델을 바인딩할때 처리되는 함수입니다.
        /// 찜한상품목록 페이지를 호출했을때 찜한 상품 목록을 가져오는 처리를 합니다.
        /// </summary>
        /// <param name="sender">이벤트가 발생한 모델 인스턴스</param>
        /// <param name="e">발생한 이벤트 데이터</param>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Replies for other services, other model types or an earlier request ID are dropped,
            // so a slow response to an old page cannot overwrite the current list.
            if (e.ServiceType != AStoreServiceRequest.wishList || !(e.Model is ProductList) || e.RequestID != _requestID) { return; }
            ProductList productList = e.Model as ProductList;
            this.ProductList = productList;
            // Products is set separately from ProductList so the list view can bind to the items
            // directly.
            this.Products = productList.Products;
            base.OnModelLoaded(sender, e);
        }

        /// <summary>
        /// ViewModel 이 View 에 의해 Activate 될때의 처리를 합니다.
        /// </summary>
        public override void Activate()
        {
            // Each delete completion reloads the list, whichever page or item caused it; the
            // handler is hooked up only while the page is active.
            ManagedViewModelBase.Manager.WishItemDeleteCompleteChanged += new EventHandler<ProcessCompleteEventArgs>(Manager_WishItemDeleteCompleteChanged);
            base.Activate();
        }

        /// <summary>
        /// ViewModel 이 View 에 의해 DeActivate 될때의 처리를 합니다.
        /// </summary>
        public override void DeActivate()
        {
            // Removing a new delegate instance works because delegates to the same method on the
            // same target compare equal.
            ManagedViewModelBase.Manager.WishItemDeleteCompleteChanged -= new EventHandler<ProcessCompleteEventArgs>(Manager_WishItemDeleteCompleteChanged);
            base.DeActivate();
        }

        #endregion

        #region  Event Handling Methods

        /// <summary>
        /// 찜한 상품 목록에서 상품 한개를 삭제합니다.
        /// </summary>
        /// <param name="param">삭제할 상품 정보입니다.</param>
        private void OnItemDeleteClick(object param)
        {
            this.IsLoading = true;
            List<string> deleteIDList = new List<string>();
            // The parameter must be a Product; any other type throws InvalidCastException after
            // IsLoading has already been set.
            deleteIDList.Add(((Product)param).WishListItemID);
            AStoreDeleteWishListRequestArgs args = new AStoreDeleteWishListRequestArgs(deleteIDList);

            ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.DeleteWishList, this, args);
        }

        /// <summary>
        /// 찜한 상품 목록에서 상품을 선택한 것을 삭제 합니다.
        /// </summary>
        /// <param name="param">선택한 상품 정보 ListViw 입니다.</param>
        private void OnSelectedItemDeleteClick(object param)
        {
            this.IsLoading = true;
            System.Windows.Controls.ListView listView = param as System.Windows.Controls.ListView;
            // IsLoading is reset on every early return, or the loading indicator would stay up
            // with no request pending.
            if (listView == null || listView.Items.Count == 0) { this.IsLoading = false; return; }

            List<string> deleteIDList = new List<string>();
            foreach (Product item in listView.Items)
            {
                // ContainerFromItem returns null for items without a generated container, which
                // can happen for rows scrolled out of view under virtualization.
                System.Windows.Controls.ListViewItem parent =
                    listView.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.Controls.ListViewItem;
                if (parent == null) { continue; }
                System.Windows.Controls.CheckBox checkBox = Common.Util.VisualTreeSearch.GetDescendantByType(parent, typeof(System.Windows.Controls.CheckBox)) as System.Windows.Controls.CheckBox;
                // A row without a CheckBox is skipped; the other marked rows are still deleted.
                if (checkBox == null) { continue; }
                if (checkBox.IsChecked == true)
                {
                    // The ID comes from the CheckBox DataContext, which is expected to be the
                    // row's Product.
                    object key = checkBox.DataContext;
                    deleteIDList.Add(((Product)key).WishListItemID);
                }
            }

            // Nothing checked means no request is sent.
            if (deleteIDList.Count == 0) { this.IsLoading = false; return; }
            AStoreDeleteWishListRequestArgs args = new AStoreDeleteWishListRequestArgs(deleteIDList);
            ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.DeleteWishList, this, args);
        }

         /// <summary>
        /// 찜한 상품목록 Paging 버튼을 클릭시 매칭되는 페이지를 로딩합니다.
        /// </summary>
        /// <param name="param">페이징 버튼에 해당하는 Page Number </param>
        private void OnListPagingSettingChanged(object param)
        {
            string selectedPage = param as string;
            if (selectedPage != null)
            {
                this.CurrentPageNumber = selectedPage;
                AStoreWishListRequestArgs requestArgs = this._currentArgument as AStoreWishListRequestArgs;
                if (requestArgs != null)
                {
                    // The page number is written into the stored request arguments so LoadModel
                    // fetches that page.
                    requestArgs.PageNo = this._currentPageNumber;
                }

                this.LoadModel();
            }
        }

        #endregion
    }
}
