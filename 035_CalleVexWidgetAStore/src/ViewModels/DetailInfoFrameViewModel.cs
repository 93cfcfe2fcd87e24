using System.Collections.Generic;
using System.Windows.Input;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.ViewModels
{
    /// <summary>
    /// Provides a class which view required to display detail infomation of application.
    /// </summary>
    public class DetailInfoFrameViewModel : PageViewModelBase
    {
        /// <summary>
        /// The child view models below are activated, deactivated and disposed together with this
        /// page.
        /// </summary>
        private DetailTabControlViewModel _detailTabControlViewModel;
        /// <summary>
        /// gets and sets, view model of DetailTabControlViewModel.<br/>
        /// (product detail description, screenshot list view, comments list view, event list view)
        /// </summary>
        public DetailTabControlViewModel DetailTabControlViewModel
        {
            get
            {
                return this._detailTabControlViewModel;
            }
            set
            {
                this._detailTabControlViewModel = value;
                this.OnPropertyChanged("DetailTabControlViewModel");
            }
        }

        private DetailTabDescriptionViewModel _descriptionViewModel;
        /// <summary>
        /// gets and sets, view model of DetailTabDescriptionViewModel.
        /// </summary>
        public DetailTabDescriptionViewModel DescriptionViewModel
        {
            get
            {
                return this._descriptionViewModel;
            }
            set
            {
                this._descriptionViewModel = value;
                this.OnPropertyChanged("DescriptionViewModel");
            }
        }

        private DetailTabScreenShotViewModel _screenShotViewModel;
        /// <summary>
        /// gets and sets, view model of DetailTabScreenShotViewModel.
        /// </summary>
        public DetailTabScreenShotViewModel ScreenShotViewModel
        {
            get
            {
                return this._screenShotViewModel;
            }
            set
            {
                this._screenShotViewModel = value;
                this.OnPropertyChanged("ScreenShotViewModel");
            }
        }

        private DetailTabCommentsViewModel _commentsViewModel;
        /// <summary>
        /// gets and sets, view model of DetailTabCommentsViewModel.
        /// </summary>
        public DetailTabCommentsViewModel CommentsViewModel
        {
            get
            {
                return this._commentsViewModel;
            }
            set
            {
                this._commentsViewModel = value;
                this.OnPropertyChanged("CommentsViewModel");
            }
        }

        private DetailTabEventViewModel _eventViewModel;
        /// <summary>
        /// gets and sets, view model of DetailTabEventViewModel.
        /// </summary>
        public DetailTabEventViewModel EventViewModel
        {
            get
            {
                return this._eventViewModel;
            }
            set
            {
                this._eventViewModel = value;
                this.OnPropertyChanged("EventViewModel");
            }
        }

        private bool _isEventYn;
        /// <summary>
        /// gets and sets, boolean value that product is event product or not.
        /// </summary>
        public bool IsEventYn
        {
            get
            {
                return this._isEventYn;
            }
            set
            {
                this._isEventYn = value;
                this.OnPropertyChanged("IsEventYn");
            }
        }

        private bool _isItemEmpty;
        /// <summary>
        /// gets and sets, boolean value that this product has also bought item or not.
        /// </summary>
        public bool IsItemEmpty
        {
            get
            {
                return this._isItemEmpty;
            }
            set
            {
                this._isItemEmpty = value;
                this.OnPropertyChanged("IsItemEmpty");
            }
        }

        private RelayCommand _moveSellerHomePageCommand;
        /// <summary>
        /// gets, RelayCommand for execute MoveSellerHomePage.<br/>
        /// (further reference : CalleVex.UI.Common.RelayCommand class)
        /// </summary>
        public ICommand MoveSellerHomePageCommand
        {
            get
            {
                return this._moveSellerHomePageCommand ?? (this._moveSellerHomePageCommand = new RelayCommand(param => this.OnMoveSellerHomePage(param)));
            }
        }

        private RelayCommand _alsoBoughtItemClickCommand;
        /// <summary>
        /// gets, RelayCommand for execute AlsoBoughtItemClick.<br/>
        /// (further reference : CalleVex.UI.Common.RelayCommand class)
        /// </summary>
        public ICommand AlsoBoughtItemClickCommand
        {
            get
            {
                return this._alsoBoughtItemClickCommand ?? (this._alsoBoughtItemClickCommand = new RelayCommand(param => this.OnAlsoBoughtItemClick(param)));
            }
        }

        private Product _product;
        /// <summary>
        /// gets and sets, product data what want to show.
        /// </summary>
        public Product Product
        {
            get
            {
                return this._product;
            }

            set
            {
                this._product = value;
                this.OnPropertyChanged("Product");
            }
        }

        private string _availableDeviceDP;
        /// <summary>
        /// gets and sets, string of device name that can use product.
        /// </summary>
        public string AvailableDeviceDP
        {
            get
            {
                return this._availableDeviceDP;
            }

            set
            {
                this._availableDeviceDP = value;
                this.OnPropertyChanged("AvailableDeviceDP");
            }
        }

        private IEnumerable<Product> _alsoBoughtProducts;
        /// <summary>
        /// gets and sets, IEnumerable of Product that also bought product.
        /// </summary>
        public IEnumerable<Product> AlsoBoughtProducts
        {
            get
            {
                return this._alsoBoughtProducts;
            }

            set
            {
                this._alsoBoughtProducts = value;
                this.OnPropertyChanged("AlsoBoughtProducts");
            }
        }

        private bool _deviceConnectFlag = false;
        /// <summary>
        /// gets and sets, boolean value that phone state is connected or not.
        /// </summary>
        public bool DeviceConnectFlag
        {
            /* TRUE : DeviceConnected, UserSelected, Product is support this device,
             * FALSE : DeviceConnected, UserSelected, Product is not support this device,
             *         Expectation
            */
            get
            {
                return this._deviceConnectFlag;
            }
            set
            {
                this._deviceConnectFlag = value;
                this.OnPropertyChanged("DeviceConnectFlag");
            }
        }


        /// <summary>
        /// On view model's disposing, unbinding all objects and remove attached events.
        /// </summary>
        protected override void OnDispose()
        {
            // Child view models are disposed and cleared, so a later Activate or DeActivate skips
            // them.
            base.OnDispose();

            if (this._detailTabControlViewModel != null)
            {
                this._detailTabControlViewModel.Dispose();
                this._detailTabControlViewModel = null;
            }

            if (this._descriptionViewModel != null)
            {
                this._descriptionViewModel.Dispose();
                this._descriptionViewModel = null;
            }

            if (this._screenShotViewModel != null)
            {
                this._screenShotViewModel.Dispose();
                this._screenShotViewModel = null;
            }

            if (this._commentsViewModel != null)
            {
                this._commentsViewModel.Dispose();
                this._commentsViewModel = null;
            }

            if (this._eventViewModel != null)
            {
                this._eventViewModel.Dispose();
                this._eventViewModel = null;
            }
        }

        /// <summary>
        /// Loads models that initiated view.<br/>
        /// Aftre background task is done,
        /// <see cref="OnModelLoaded"/> has been called and interpret loaded model.
        /// (further reference : <seealso cref="OnModelLoaded"/> method)
        /// </summary>
        public override void LoadModel()
        {
            base.LoadModel();

        }

        /// <summary>
        /// Attach event, do initial jobs, before view model will be shown on view area.<br/>
        /// Automatically calls.
        /// </summary>
        public override void Activate()
        {
            // Subscribed here and removed in DeActivate, so phone changes only update the flag
            // while the page is active.
            ManagedViewModelBase.Manager.SelectedPhoneChanged += Manager_SelectedPhoneChanged;

            if (this._detailTabControlViewModel != null)
            {
                this._detailTabControlViewModel.Activate();
            }

            if (this._descriptionViewModel != null)
            {
                this._descriptionViewModel.Activate();
            }

            if (this._screenShotViewModel != null)
            {
                this._screenShotViewModel.Activate();
            }

            if (this._commentsViewModel != null)
            {
                this._commentsViewModel.Activate();
            }

            if (this._eventViewModel != null)
            {
                this._eventViewModel.Activate();
            }

            base.Activate();
        }

        /// <summary>
        /// Detach event, do terminate jobs, before view model will be close on view area.<br/>
        /// Automatically calls.
        /// </summary>
        public override void DeActivate()
        {
            ManagedViewModelBase.Manager.SelectedPhoneChanged -= Manager_SelectedPhoneChanged;

            if (this._detailTabControlViewModel != null)
            {
                this._detailTabControlViewModel.DeActivate();
            }

            if (this._descriptionViewModel != null)
            {
                this._descriptionViewModel.DeActivate();
            }

            if (this._screenShotViewModel != null)
            {
                this._screenShotViewModel.DeActivate();
            }

            if (this._commentsViewModel != null)
            {
                this._commentsViewModel.DeActivate();
            }

            if (this._eventViewModel != null)
            {
                this._eventViewModel.DeActivate();
            }

            base.DeActivate();
        }

        /// <summary>
        /// A destructor
        /// </summary>
        ~DetailInfoFrameViewModel()
        {
        }

        /// <summary>
        /// A basic constructor.
        /// </summary>
        public DetailInfoFrameViewModel(AStoreManagedArgs args)
        {
            // The arguments are kept for the base class, which builds the detail request from
            // them.
            this._currentArgument = args;
        }

        #region Device Changed

        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            // 핸드셋이 있는 경우 제품이 지원되는 제품인지 확인후 UI를 표시.
            if (e.SelectType == SelectedPhoneStatus.UserSelected || e.SelectType == SelectedPhoneStatus.DeviceConnected)
            {
                // AvailableYN is compared as the exact lower-case text "true"; "True" or "Y" count
                // as unsupported.
                if (this.Product != null && this.Product.AvailableYN == "true")
                {
                    this.DeviceConnectFlag = true;
                }
                else
                {
                    this.DeviceConnectFlag = false;
                }
            }
            else
            {
                this.DeviceConnectFlag = false;
            }
        }

        #endregion

        /// <summary>
        /// Prepares known previous request models and matching jobs are done,
        /// It is automatically called by extends interface.
        /// (further reference : <seealso cref="IViewModel"/> interface)
        /// </summary>
        /// <param name="sender">sender of event</param>
        /// <param name="e">event argument</param>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Responses are matched by request id, so a late reply for an earlier product is
            // ignored.
            if (e.ServiceType == AStoreServiceRequest.productDetail && e.Model as Product != null && (e.RequestID == this._requestID))
            {
                Product p = (e.Model as Product);

                // The last breadcrumb entry is renamed to the loaded product.
                foreach (Controllers.Commons.AStoreLineMapItem item in this.LineMapNavigation)
                {
                    if (item.IsLastItem == true)
                    {
                        item.LineMapTitle = p.ProductName;
                    }
                }

                this.Product = p;

                var available = ManagedViewModelBase.Manager.GetAvailableDeviceName(this.Product.AvailableDevice);
                this.AvailableDeviceDP = available;

                // Child view models are created and activated once, then reloaded for every
                // product that loads.
                if (this.DescriptionViewModel == null)
                {
                    this.DescriptionViewModel = new DetailTabDescriptionViewModel(this.Product.ProductID);
                    this.DescriptionViewModel.Activate();
                }
                this.DescriptionViewModel.LoadModel();

                if (this.ScreenShotViewModel == null)
                {
                    this.ScreenShotViewModel = new DetailTabScreenShotViewModel(this.Product.ProductID);
                    this.ScreenShotViewModel.Activate();
                }
                this.ScreenShotViewModel.LoadModel();

                if (this.CommentsViewModel == null)
                {
                    this.CommentsViewModel = new DetailTabCommentsViewModel(this.Product.ProductID);
                    this.CommentsViewModel.Activate();
                }
                this.CommentsViewModel.LoadModel();

                bool result = false;
                // An EventYN that does not parse leaves IsEventYn unchanged, so the event tab
                // keeps its earlier state.
                if (bool.TryParse(this.Product.EventYN, out result))
                {
                    this.IsEventYn = result;
                }
                else
                {
                    result = false;
                }

                if (this.IsEventYn)
                {
                    if (this.EventViewModel == null)
                    {
                        this.EventViewModel = new DetailTabEventViewModel(this.Product.ProductID);
                        this.EventViewModel.Activate();
                    }
                    this.EventViewModel.LoadModel();
                }

                // 핸드셋이 있는 경우 제품이 지원되는 제품인지 확인후 UI를 표시.
                if ((ManagedViewModelBase.Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.UserSelected
                        || ManagedViewModelBase.Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected)
                    && (this.Product != null && this.Product.AvailableYN == "true"))
                {
                    this.DeviceConnectFlag = true;
                }
                else
                {
                    this.DeviceConnectFlag = false;
                    ManagedViewModelBase.Manager.ChangeTab(TabTypes.ApplicationStore);

                    if (ManagedViewModelBase.Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.UserSelected
                    || ManagedViewModelBase.Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected)
                    {
                        this.MessageBoxPopup(AStoreMessageBoxNormal.NotSupportedProduct);

                        ManagedViewModelBase.Manager.NavigateHome();
                    }
                }

                // The base handler is called only for the product detail response, not for the
                // related-purchases one.
                base.OnModelLoaded(sender, e);
            }
            else if (e.ServiceType == AStoreServiceRequest.alsoBoughtProduct && e.Model as ProductList != null && (e.RequestID == this._subRequestID))
            {

                //if request done and result is null
                if ((e.Model as ProductList).TotalCount == "0")
                {
                    this.IsItemEmpty = true;
                }

                this.AlsoBoughtProducts = (e.Model as ProductList).Products;
            }

        }

        /// <summary>
        /// Goes to Navigate method to detailed infomation of product.
        /// </summary>
        /// <param name="param">A param to get a product</param>
        protected override void GoToDetailView(object param)
        {
            Product p = param as Product;

            if(p != null)
            {
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(p.ProductID, p.ProductName, p.CategoryID, p.CategoryName);
                // Each related product opens as a new detail page with its own id, name and
                // category.
                Navigate(PageName.DirectProductDetail, args);
            }
        }

        /// <summary>
        /// Do nothing now.
        /// </summary>
        /// <param name="param">-</param>
        private void OnMoveSellerHomePage(object param)
        {
        }

        /// <summary>
        /// Goes to GoToDetailView to detailed infomation of product by param's param.
        /// </summary>
        /// <param name="param">A param to get a product</param>
        private void OnAlsoBoughtItemClick(object param)
        {
            this.GoToDetailView(param);
        }
    }
}
