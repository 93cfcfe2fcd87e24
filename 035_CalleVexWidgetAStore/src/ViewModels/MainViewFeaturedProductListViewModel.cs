namespace CalleVex.Widget.AStore.ViewModels {
    using System.Windows.Input;
    using CalleVex.UI.Common;
    using CalleVex.Widget.AStore.Controllers;
    using CalleVex.Widget.AStore.Models;

    /// <summary>
    ///  Main View 에 Featured 목록 ViewModel 클래스입니다.
    /// </summary>
    public class MainViewFeaturedProductListViewModel : PageItemViewModelBase {
        private ProductList productListItems;
        private ICommand itemClickCommand;

        public ProductList ListItems {
            get {
                return this.productListItems;
            }
            set {
                if (this.productListItems == null) {
                    this.productListItems = new ProductList();
                }
                this.productListItems = value;
                // Raising the change lets bound lists refresh when a reply assigns a new list.
                OnPropertyChanged("ListItems");
            }
        }

        public ICommand ItemClickCommand {
            get {
                if (this.itemClickCommand == null) {
                    // The command is created on first read and the same instance is returned
                    // afterwards.
                    this.itemClickCommand = new RelayCommand(param => this.OnItemClick(param));
                }
                return this.itemClickCommand;
            }
        }

        /// <summary>
        /// Main View 에 Featured 목록 ViewModel 기본 생성자입니다.
        /// </summary>
        /// <param name="parentRegionViewModel">상위 영역 ViewModel</param>
        /// <param name="args">요청 데이터 클래스</param>
        public MainViewFeaturedProductListViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreManagedArgs args) {
            this._currentArgument = args;
        }

        /// <summary>
        /// Main View 에 Featured 목록 ViewModel 소멸자입니다.
        /// </summary>
        ~MainViewFeaturedProductListViewModel() {

        }
        
        /// <summary>
        /// 이벤트 핸들러 - 모델 로딩이 완료시 컨트롤러로 부터 전달 받은 후 처리를 담당하는 이벤트 핸들러 입니다.
        /// </summary>
        /// <param name="sender">AStoreSCDevice</param>
        /// <param name="e">데이터 모델과, 모델 성격</param>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e) {
            // Only the reply to this view model's own featured-list request is taken; other loaded
            // models are ignored.
            if (e.ServiceType == AStoreServiceRequest.mainFeatured && e.Model is ProductList &&
                e.RequestID == this._requestID) {
                // Base handling runs only for a matching reply, and before the list is replaced.
                base.OnModelLoaded(sender, e);

                this.ListItems = e.Model as ProductList;
            }
        }

        private void OnItemClick(object param) {
            this.GoToDetailView(param);
        }

        protected override void GoToDetailView(object param) {
            // A click on anything other than a Product, including null, does nothing.
            if (param != null && param is Product) {
                Product item = param as Product;
                AStoreProductDetailRequestArgs args
                    = new AStoreProductDetailRequestArgs(item.ProductID, item.ProductName, item.CategoryID, item.CategoryName);
                Navigate(PageName.DirectProductDetail, args);
            }
        }
    }
}
