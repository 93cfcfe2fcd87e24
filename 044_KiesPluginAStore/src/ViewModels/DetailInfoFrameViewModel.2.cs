using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using Kies.MVVM;
using Kies.UI.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.System;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.HtmlParse;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.ViewModels.TabViewModel;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.Controllers.Protocols;
using Kies.Plugin.AStore.Models.Device;

using System.Diagnostics;
using System.ComponentModel;
using Kies.Plugin.StoreLib.SNS;
using Kies.Plugin.StoreLib.SNS.Facebook;

using System.Web;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// 상세정보를 보여주는 프레임
    /// </summary>
    public class DetailInfoFrameViewModel : PageViewModelBase
    {
        #region Fields

        private DetailProductListViewModel _detailProductListVM;
        private DetailTabControlViewModel _detailTabControlViewModel;
        private DetailTabDescriptionViewModel _descriptionViewModel;
        private DetailTabScreenMovieViewModel _screenMovieViewModel;
        private DetailTabScreenShotViewModel _screenShotViewModel;
        private DetailTabCommentsViewModel _commentsViewModel;
        private DetailTabEventViewModel _eventViewModel;
        private bool _isEventYn;
        private bool _isItemEmpty;

        private RelayCommand _moveSellerHomePageCommand;
        private RelayCommand _alsoBoughtItemClickCommand;
        private RelayCommand _openEmailRecommandLayerCommand;
        private RelayCommand _postMsgToSnsCommand;
        private RelayCommand _showEmailCommand;
        private RelayCommand _showSourceCodeCopyCommand;
        private RelayCommand _moreProductCommand;
        private RelayCommand _compatibleOSCommand;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// 상세 페이지 viewmodel 생성자
        /// </summary>
        /// <param name="args"></param>
        /// <param name="pageTitle"></param>
        public DetailInfoFrameViewModel(AStoreManagedArgs args, string pageTitle)
            : base(pageTitle)
        {
            _currentArgument = args;
            // The category list and its view model exist only when the args are detail-request
            // args with a Products list; otherwise DetailProductListVM stays null, and every later
            // use checks for that.
            if (args is AStoreProductDetailRequestArgs && (args as AStoreProductDetailRequestArgs).Products != null
                )
            {
                // category 영역을 그릴 수 있을 때만.
                this.IsEnableCategoryList = true;
                _detailProductListVM = new DetailProductListViewModel(args);
            }
            else
            {
                this.IsEnableCategoryList = false;
            }

            this.IsGlobalVisiblity = Visibility.Visible;

            // SNS buttons are set once at construction from the store settings and are not updated
            // later.
            this.OnSnsVisible();
        }

        ~DetailInfoFrameViewModel()
        {
        }

        #endregion Constructor

        #region Properties

        public DetailProductListViewModel DetailProductListVM
        {
            get { return _detailProductListVM; }
        }

        public DetailTabControlViewModel DetailTabControlViewModel
        {
            get { return _detailTabControlViewModel; }
            set
            {
                _detailTabControlViewModel = value;
                OnPropertyChanged("DetailTabControlViewModel");
            }
        }

        public DetailTabDescriptionViewModel DescriptionViewModel
        {
            get { return _descriptionViewModel; }
            set
            {
                _descriptionViewModel = value;
                OnPropertyChanged("DescriptionViewModel");
            }
        }

        public DetailTabScreenShotViewModel ScreenShotViewModel
        {
            get { return _screenShotViewModel; }
            set
            {
                _screenShotViewModel = value;
                OnPropertyChanged("ScreenShotViewModel");
            }
        }

        public DetailTabScreenMovieViewModel ScreenMovieViewModel
        {
            get { return _screenMovieViewModel; }
            set
            {
                _screenMovieViewModel = value;
                OnPropertyChanged("ScreenMovieViewModel");
            }
        }

        public DetailTabCommentsViewModel CommentsViewModel
        {
            get { return _commentsViewModel; }
            set
            {
                _commentsViewModel = value;
                OnPropertyChanged("CommentsViewModel");
            }
        }

        public DetailTabEventViewModel EventViewModel
        {
            get { return _eventViewModel; }
            set
            {
                _eventViewModel = value;
                OnPropertyChanged("EventViewModel");
            }
        }

        // Category View를 활성화 한다. : for Name Auth
        public bool IsEnableCategoryList { get; set; }

        public bool IsEventYn
        {
            get { return _isEventYn; }
            set
            {
                _isEventYn = value;
                OnPropertyChanged("IsEventYn");
            }
        }

        public bool IsItemEmpty
        {
            get { return _isItemEmpty; }
            set
            {
                _isItemEmpty = value;
                OnPropertyChanged("IsItemEmpty");
            }
        }

        #region Command

        /// <summary>
        /// Each command is created lazily on first get and reused after that, so bindings always
        /// receive the same instance.
        /// </summary>
        public ICommand CompatibleOSCommand
        {
            get
            {
                return _compatibleOSCommand ??
                       (_compatibleOSCommand = new RelayCommand(
                                                           param => this.OnCompatibleOSView(param)));
            }
        }

        public ICommand MoreProductCommand
        {
            get
            {
                return _moreProductCommand ??
                       (_moreProductCommand = new RelayCommand(
                                                           param => this.OnMoreProductView(param)));
            }
        }

        public ICommand MoveSellerHomePageCommand
        {
            get
            {
                return _moveSellerHomePageCommand ??
                       (_moveSellerHomePageCommand = new RelayCommand(
                                                           param => this.OnMoveSellerHomePage(param)));
            }
        }

        public ICommand AlsoBoughtItemClickCommand
        {
            get
            {
                return _alsoBoughtItemClickCommand ??
                       (_alsoBoughtItemClickCommand = new RelayCommand(
                                                           param => this.OnAlsoBoughtItemClick(param)));
            }
        }

        public ICommand OpenEmailRecommandLayerCommand
        {
            get
            {
                return _openEmailRecommandLayerCommand ??
                       (_openEmailRecommandLayerCommand = new RelayCommand(
                                                           param => this.OnOpenEmailRecommandLayer(param)));
            }
        }

        public ICommand PostMsgToSnsCommand
        {
            get
            {
                return _postMsgToSnsCommand ??
                       (_postMsgToSnsCommand = new RelayCommand(
                                                           param => this.OnPostMsgToSnsCommand(param)));
            }
        }

        public ICommand ShowSourceCodeCopyCommand
        {
            get
            {
                return _showSourceCodeCopyCommand ??
                       (_showSourceCodeCopyCommand = new RelayCommand(
                                                           param => this.ShowSourceCodeCopyDialog(param)));
            }
        }

        public ICommand ShowEmailCommand
        {
            get
            {
                return _showEmailCommand ??
                    (_showEmailCommand = new RelayCommand(
                                            param => this.ShowEmailDialog(param)));
            }
        }

        #endregion  Command

        #region SNS

        public ISNSService SNSService { get; set; }

        #endregion SNS

        #region List
        private Product _product;

        public Product Product
        {
            get { return _product; }
            set
            {
                _product = value;
                OnPropertyChanged("Product");
            }
        }

        private string _availableDeviceDP;
        public string AvailableDeviceDP
        {
            get
            {
                return _availableDeviceDP;
            }
            set
            {
                _availableDeviceDP = value;
                OnPropertyChanged("AvailableDeviceDP");
            }
        }

        private string _ageLimitDP;
        public string AgeLimitDP
        {
            get
            {
                return _ageLimitDP;
            }
            set
            {
                _ageLimitDP = value;
                OnPropertyChanged("AgeLimitDP");
            }
        }

        private IEnumerable<Product> _alsoBoughtProducts;
        public IEnumerable<Product> AlsoBoughtProducts
        {
            get { return _alsoBoughtProducts; }
            set
            {
                _alsoBoughtProducts = value;
                OnPropertyChanged("AlsoBoughtProducts");
            }
        }

        private string _totalCount;
        public string TotalCount
        {
            get { return _totalCount; }
            set
            {
                _totalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }

        private string _osCompatibleStr;
        public string OsCompatibleStr
        {
            get
            {
                return _osCompatibleStr;
            }
            set
            {
                _osCompatibleStr = value;
                OnPropertyChanged("OsCompatibleStr");
            }
        }

        private bool _isAgeLimitIcon;
        public bool IsAgeLimitIcon
        {
            get
            {
                return _isAgeLimitIcon;
            }
            set
            {
                _isAgeLimitIcon = value;
                OnPropertyChanged("IsAgeLimitIcon");
            }
        }
        private String _ageLimitIcon;
        public String AgeLimitIcon
        {
            get
            {
                return _ageLimitIcon;
            }
            set
            {
                _ageLimitIcon = value;
                OnPropertyChanged("AgeLimitIcon");
            }
        }

        private bool _deviceConnectFlag;
        public bool DeviceConnectFlag
        {
            get { return _deviceConnectFlag; }
            set
            {
                _deviceConnectFlag = value;
                OnPropertyChanged("DeviceConnectFlag");
            }
        }

        private Visibility _facebookVisibility;
        public Visibility FacebookVisibility
        {
            get { return _facebookVisibility; }
            set
            {
                _facebookVisibility = value;
                OnPropertyChanged("FacebookVisibility");
            }
        }

        private Visibility _twitterVisiblity;
        public Visibility TwitterVisiblity
        {
            get { return _twitterVisiblity; }
            set
            {
                _twitterVisiblity = value;
                OnPropertyChanged("TwitterVisiblity");
            }
        }

        private Visibility _compatibleOSVisiblity = Visibility.Collapsed;
        public Visibility CompatibleOSVisiblity
        {
            get { return _compatibleOSVisiblity; }
            set
            {
                _compatibleOSVisiblity = value;
                OnPropertyChanged("CompatibleOSVisiblity");
            }
        }

        private bool _isSellerMoreInfo;
        public bool IsSellerMoreInfo
        {
            get { return _isSellerMoreInfo; }
            set
            {
                _isSellerMoreInfo = value;
                OnPropertyChanged("IsSellerMoreInfo");
            }
        }

        private Visibility _isGlobalVisiblity = Visibility.Collapsed;
        public Visibility IsGlobalVisiblity
        {
            get { return _isGlobalVisiblity; }
            set
            {
                _isGlobalVisiblity = value;
                OnPropertyChanged("IsGlobalVisiblity");
            }

        }

        private Visibility _gradeImgBorderVisibility = Visibility.Collapsed;
        public Visibility GradeImgBorderVisibility
        {
            get { return _gradeImgBorderVisibility; }
            set
            {
                _gradeImgBorderVisibility = value;
                OnPropertyChanged("GradeImgBorderVisibility");
            }

        }

        private string _contentGradeImgUrl;
        public string ContentGradeImgUrl
        {
            get
            {
                return _contentGradeImgUrl;
            }
            set
            {
                _contentGradeImgUrl = value;
                OnPropertyChanged("ContentGradeImgUrl");
            }
        }

        #endregion

        #endregion Properties

        #region Override Methods

        protected override void OnDispose()
        {
            base.OnDispose();

            // The product list view model is only dropped, not disposed, unlike the tab view
            // models below.
            if (_detailProductListVM != null)
            {
                _detailProductListVM = null;
            }

            if (_detailTabControlViewModel != null)
            {
                _detailTabControlViewModel.Dispose();
                _detailTabControlViewModel = null;
            }

            if (_descriptionViewModel != null)
            {
                _descriptionViewModel.Dispose();
                _descriptionViewModel = null;
            }

            if (_screenShotViewModel != null)
            {
                _screenShotViewModel.Dispose();
                _screenShotViewModel = null;
            }

            if (_commentsViewModel != null)
            {
                _commentsViewModel.Dispose();
                _commentsViewModel = null;
            }

            if (_eventViewModel != null)
            {
                _eventViewModel.Dispose();
                _eventViewModel = null;
            }
        }

        public override void LoadModel()
        {
            // Comments are reloaded before the base load, so review data is refreshed each time
            // the page model loads, not only when a detail reply arrives.
            if (_commentsViewModel != null)
            {
                _commentsViewModel.LoadModel();
            }

            base.LoadModel();
        }

        public override void Activate()
        {
            // Subscribed on Activate and removed on DeActivate, so an inactive page does not react
            // to phone changes; the two calls must stay paired or the handler runs twice or leaks.
            ManagedViewModelBase.Manager.SelectedPhoneChanged += Manager_SelectedPhoneChanged;

            if (_detailProductListVM != null)
            {
                _detailProductListVM.Activate();
            }

            if (_detailTabControlViewModel != null)
            {
                _detailTabControlViewModel.Activate();
            }

            if (_descriptionViewModel != null)
            {
                _descriptionViewModel.Activate();
            }


            if (_screenShotViewModel != null)
            {
                _screenShotViewModel.Activate();
            }

            if (_screenMovieViewModel != null)
            {
                _screenMovieViewModel.Activate();
            }

            if (_commentsViewModel != null)
            {
                _commentsViewModel.Activate();
            }

            if (_eventViewModel != null)
            {
                _eventViewModel.Activate();
            }



            base.Activate();
        }

        public override void DeActivate()
        {
            ManagedViewModelBase.Manager.SelectedPhoneChanged -= Manager_SelectedPhoneChanged;

            if (_detailProductListVM != null)
            {
                _detailProductListVM.DeActivate();
            }

            if (_detailTabControlViewModel != null)
            {
                _detailTabControlViewModel.DeActivate();
            }

            if (_descriptionViewModel != null)
            {
                _descriptionViewModel.DeActivate();
            }


            if (_screenShotViewModel != null)
            {
                _screenShotViewModel.DeActivate();
            }

            if (_screenMovieViewModel != null)
            {
                _screenMovieViewModel.DeActivate();
            }

            if (_commentsViewModel != null)
            {
                _commentsViewModel.DeActivate();
            }

            if (_eventViewModel != null)
            {
                _eventViewModel.DeActivate();
            }

            base.DeActivate();
        }

        public bool IsAllReceived
        {
            get
            {
                return _isDetailReceived && _isAlsoBoughtReceived; 
            }
        }

        private bool _isDetailReceived = false;
        private bool _isAlsoBoughtReceived = false;

        #endregion Override Methods

        #region Private Methods

        private void OnSnsVisible()
        {
            // Facebook Shortcut
            if (StoreCommon.IsServiceFaceBook)
            {
                this.FacebookVisibility = Visibility.Visible;
            }
            else
            {
                this.FacebookVisibility = Visibility.Collapsed;
            }

            // Twitter Shortcut
            if (StoreCommon.IsServiceTwitter)
            {
                this.TwitterVisiblity = Visibility.Visible;
            }
            else
            {
                this.TwitterVisiblity = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 기기 연결 상태를 확인하여 설치버튼 활성화 여부를 정한다.
        /// </summary>
        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            // Same rule as in OnModelLoaded, so the install button follows phone changes while the
            // page is active; any other select type clears the flag.
            if ((e.SelectType == SelectedPhoneStatus.UserSelected || e.SelectType == SelectedPhoneStatus.DeviceConnected)
                && (Product != null && Product.AvailableYN == "true"))
            {
                // Device Connected
                DeviceConnectFlag = true;
            }
            else
            {
                // Device Disconnected
                DeviceConnectFlag = false;
            }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Detail Info 를 받은 경우
            if (e.ServiceType == AStoreServiceRequest.productDetail
                && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is Product)
                {
                    Product curProduct = e.Model as Product;
                    // Cannot be true after the "is Product" test above; the error popup here only
                    // runs if that test changes.
                    if (curProduct == null)
                    {
                        AStoreLogger.Error("[DetailInfoFrameViewModel] curProduct is null when process OnModelLoaded()!");
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError
                            , r =>
                            {
                                ManagedViewModelBase.Manager.NavigateHome();
                            }
                        );
                    }
                    else
                    {
                        #region Url Check
                        if (!AStoreUtil.IsValidUrl(curProduct.SellerUri))
                        {
                            AStoreLogger.Error(string.Format("[DetailInfoFrameViewModel] Invalid URL : {0}", curProduct.SellerUri));
                            // A seller URI that fails the check is blanked here, so the seller
                            // link and OnMoveSellerHomePage later see an empty string instead of a
                            // bad address.
                            curProduct.SellerUri = string.Empty;
                        }
                        #endregion  Url Check
                        #region Update LineMap

                        // Only the last breadcrumb entry is renamed to the product name; earlier
                        // entries keep their own titles.
                        foreach (AStoreLineMapItem lineMapItem in this.LineMapNavigation)
	                    {
		                    if (lineMapItem.IsLastItem)                                          
		                    {                                                                                                             
			                    lineMapItem.LineMapTitle = curProduct.ProductName;
			                    
		                    }
	                    }
                        #endregion  Update LineMap

                        // Product must be set before the Set...DP calls below, because they read
                        // this.Product (OSName, SellerId, CategoryID) rather than only their
                        // arguments.
                        this.Product = curProduct;

                        // 데이터 바인딩 영역
                        this.SetAvailableDeviceDP(this.Product.AvailableDevice);
                        this.SetOsCompatibility(this.Product.ApiVer, this.Product.OSName);
                        this.SetSellerMoreDP(this.Product.SellerId);
                        this.SetAgeLimitDP(this.Product.AgeLimit);
                        this.SetContentGradeImgUrlDP(this.Product.ContentGradeImgUrl);

                        bool temp;

                        #region Detail Information

                        // Each tab view model is created and activated only on first load, then
                        // reloaded on every detail reply, so a repeated reply refreshes the same
                        // instance instead of making a new one.
                        if (DescriptionViewModel == null)
                        {
                            DescriptionViewModel = new DetailTabDescriptionViewModel(curProduct.ProductID);
                            DescriptionViewModel.Activate();
                        }

                        DescriptionViewModel.LoadModel();
                        #endregion Detail Information

                        #region ScreenShot
                        if (ScreenShotViewModel == null)
                        {
                            ScreenShotViewModel = new DetailTabScreenShotViewModel(curProduct.ProductID);
                            ScreenShotViewModel.Activate();
                        }

                        ScreenShotViewModel.LoadModel();
                        #endregion ScreenShot

                        #region ScreenMovie
                        if (ScreenMovieViewModel == null)
                        {
                            ScreenMovieViewModel = new DetailTabScreenMovieViewModel(curProduct.ProductID);
                            ScreenMovieViewModel.Activate();
                        }

                        ScreenMovieViewModel.LoadModel();
                        #endregion ScreenMovie

                        #region Comments
                        if (CommentsViewModel == null)
                        {
                            CommentsViewModel = new DetailTabCommentsViewModel(curProduct.ProductID);
                            CommentsViewModel.Activate();
                        }

                        CommentsViewModel.LoadModel();
                        #endregion Comments

                        #region Event

                        // When EventYN does not parse as a boolean, IsEventYn keeps its previous
                        // value rather than being reset to false.
                        if (bool.TryParse(curProduct.EventYN, out temp))
                        {
                            IsEventYn = temp;
                        }
                        else
                        {
                            temp = false;
                        }

                        // The event tab is built and loaded only for products flagged as having an
                        // event.
                        if (IsEventYn)
                        {
                            if (EventViewModel == null)
                            {
                                EventViewModel = new DetailTabEventViewModel(curProduct.ProductID);
                                EventViewModel.Activate();
                            }

                            EventViewModel.LoadModel();
                        }
                        #endregion Event

                        // Install needs both a selected or connected phone and AvailableYN equal
                        // to "true"; the string compare is case-sensitive, so "True" counts as not
                        // available.
                        if ((ManagedViewModelBase.Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.UserSelected
                            || ManagedViewModelBase.Manager.CurrentSelectPhoneStatus ==
                            SelectedPhoneStatus.DeviceConnected)
                            && (Product != null && Product.AvailableYN == "true"))
                        {
                            // Device Connected
                            DeviceConnectFlag = true;
                        }
                        else
                        {
                            // Device Disconnected
                            DeviceConnectFlag = false;

                            // When install is not possible, the store tab is selected whether or
                            // not a phone is present.
                            ManagedViewModelBase.Manager.ChangeTab(TabTypes.ApplicationStore);

                            // 연결된 기기에서 지원하지 않는 상품
                            if (ManagedViewModelBase.Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.UserSelected                      
                                || ManagedViewModelBase.Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected)
                            {
                                
                                // Loading is turned off and both popup layers are closed first, so
                                // the not-supported message is not hidden behind a spinner or
                                // another popup; confirming it returns home.
                                IsLoading = false;

                                ManagedViewModelBase.Manager.CloseLayerPopup(LayerPopupType.Normal);
                                ManagedViewModelBase.Manager.CloseLayerPopup(LayerPopupType.Top);

                                OpenMessageLayerPopup(AStoreMessageBoxNormal.NotSupportedProduct
                                , r =>
                                {
                                    ManagedViewModelBase.Manager.NavigateHome();
                                }
                                );
                                
                            }
                        }
                    }
                }

                // Set even when the model is missing or not a Product, so a failed detail reply
                // still counts toward IsAllReceived and the page does not wait forever.
                _isDetailReceived = true;
            }
            // 유관상품의 데이터를 받은 경우
            else if (e.ServiceType == AStoreServiceRequest.alsoBoughtProduct
                && e.RequestID == _subRequestID)
            {
                if (e.Model != null && e.Model is ProductList)
                {
                    ProductList products = e.Model as ProductList;

                    if (products != null)
                    {
                        this.TotalCount = products.TotalCount;
                        this.AlsoBoughtProducts = products.Products;
                    }
                }
                // Set even when the model is not a ProductList, for the same reason as the detail
                // flag: the pair must complete for the base handler to run.
                _isAlsoBoughtReceived = true;
            }

            // Detail and also-bought replies can arrive in either order; the base handler runs
            // only once both have arrived, and both flags are then cleared so a later pair of
            // replies is counted afresh.
            if (IsAllReceived)
            {                
                base.OnModelLoaded(sender, e);
                _isDetailReceived = false;
                _isAlsoBoughtReceived = false;
            }
        }

        protected override void GoToDetailView(object param)
        {
            Product product = param as Product;

            if (product != null)
            {
                AStoreProductDetailRequestArgs detailArgs = new AStoreProductDetailRequestArgs(
                    product.ProductID
                    , product.ProductName
                    , product.CategoryID
                    , product.CategoryName
                    );

                Navigate(PageName.DirectProductDetail, detailArgs);
            }
        }

        #region Commad Events

        /// <summary>
        /// OS 호환성을 확인할 수 있는 페이지를 띄운다
        /// </summary>
        /// <param name="param"></param>
        private void OnCompatibleOSView(object param)
        {
            if (this._product == null)
            {
                return;
            }

            // The product id and OS name go into the query string unencoded, and the address is
            // opened only if it passes AStoreUtil.IsValidUrl.
            string url = string.Format("http://www.appstore.example/topApps/topAppsDetail.as?productId={0}&OS={1}"
                , this._product.ProductID
                , this._product.OSName);

            #region Url Check
            if (AStoreUtil.IsValidUrl(url))
            {
                try
                {
                    // Process.Start hands the URL to the system's default handler, normally the
                    // browser; any failure is logged and nothing is shown to the user.
                    Process.Start(url);
                }
                catch (Exception exception)
                {
                    AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while request OS Compatible!", exception);
                }
            }
            else
            {
                AStoreLogger.Error(string.Format("[DetailInfoFrameViewModel] Invalid URL : {0}", url));
            }
            #endregion  Url Check
        }

        /// <summary>
        /// seller product list
        /// </summary>
        /// <param name="param">Product.SellerId 만 필요합니다.</param>
        private void OnMoreProductView(object param)
        {
            // Only a Product parameter opens the seller list; it is sent with the current device
            // id so the list can match the connected phone.
            if (param is Product)
            {
                Product tempProduct = param as Product;

                AStoreProductListBySellerRequestArgs args = new AStoreProductListBySellerRequestArgs(
                    tempProduct.SellerId
                    , ManagedViewModelBase.Manager.GetDeviceID());
                OpenLayerPopup(LayerPopupName.SellerMoreProduct, args);
            }
        }

        /// <summary>
        /// 판매자 홈페이지로 이동
        /// </summary>
        private void OnMoveSellerHomePage(object param)
        {
            if (param is Product)
            {
                Product tempProduct = param as Product;
                #region Url Check
                if (tempProduct != null)
                {
                    if (AStoreUtil.IsValidUrl(tempProduct.SellerUri))
                    {
                        try
                        {
                            Process.Start(tempProduct.SellerUri);
                        }
                        catch (Exception exception)
                        {
                            AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while start process!", exception);
                        }
                    }
                    else
                    {
                        AStoreLogger.Error(string.Format("[DetailInfoFrameViewModel] Invalid URL : {0}", tempProduct.SellerUri));
                    }
                }
                #endregion  Url Check
            }
        }

        private void OnAlsoBoughtItemClick(object param)
        {
            this.GoToDetailView(param);
        }

        /// <summary>
        /// 이메일 추천하기 팝업을 띄운다
        /// </summary>
        /// <param name="param"></param>
        private void OnOpenEmailRecommandLayer(object param)
        {
            // Nothing happens until the description tab has loaded its text, because the
            // recommendation email carries that text.
            if (DescriptionViewModel == null || string.IsNullOrEmpty(DescriptionViewModel.ProductDetailDescriptionString))
            {
                return;
            }

            AStoreEmailRecommendArgs args = new AStoreEmailRecommendArgs(Product, DescriptionViewModel.ProductDetailDescriptionString);
            // A logged-out user goes to sign-in, with the email job passed along to run after
            // sign-in.
            if (ManagedViewModelBase.Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                // 로그아웃 상태에서는 로그인 페이지를 보여준다.
                this.OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.RecommendEmail, args));
            }
            else
            {
                // ID/PW 로 로그인 한 유저는 이메일 정보가 없다.
                if (!string.IsNullOrEmpty(ManagedViewModelBase.Manager.CurrentEMailID))
                this.OpenLayerPopup(LayerPopupName.EmailRecommended, args);
            }
        }

        #endregion Commad Events

        #region SNS

        // Command 실행
        private void OnPostMsgToSnsCommand(object param)
        {
            string cmd = param as string;
            if (!string.IsNullOrEmpty(cmd) && this.Product != null)
            {
                string url = string.Empty;

                // "T" and "F", in any case, choose Twitter and Facebook; any other value leaves
                // url empty, so nothing opens.
                switch (cmd.ToUpper())
                {
                    case "T":
                        // Product name and link are URL-encoded separately because each is a
                        // single query value of the share address.
                        url = string.Format(
                                            "http://twitter.com/intent/tweet?text={0}&url={1}",
                                            HttpUtility.UrlEncode("[" + this.Product.ProductName + "]"),
                                            HttpUtility.UrlEncode(string.Format("http://appstore.example/t.as?k={0}", this.Product.ProductID))
                                            );
                        break;
                    case "F":
                        url = string.Format(
                                            "http://www.facebook.com/sharer.php?t={0}&u={1}",
                                            HttpUtility.UrlEncode(" [" + this.Product.ProductName + "]"),
                                            HttpUtility.UrlEncode(string.Format("http://www.appstore.example/topApps/topAppsDetail.as?productId={0}", this.Product.ProductID))
                                            );
                        break;
                    default:
                        break;
                }

                if (!string.IsNullOrEmpty(url))
                {
                    // open url with web browser
                    #region Url Check
                    if (AStoreUtil.IsValidUrl(url))
                    {
                        try
                        {
                            Process.Start(url);
                        }
                        catch (Exception exception)
                        {
                            AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while start process!", exception);
                        }
                    }
                    else
                    {
                        AStoreLogger.Error(string.Format("[DetailInfoFrameViewModel] Invalid URL : {0}", url));
                    }
                    #endregion  Url Check
                }
            }
        }

        private void ShowSourceCodeCopyDialog(object param)
        {
            try
            {
                // Builds embed HTML and fills it with string.Format: {0} image, {1} category, {2}
                // product id, {3} product name. Literal braces added to this markup would need
                // doubling, or Format throws.
                string SnsDetailUrl = "<table width='520' border='0' cellpadding='0' cellspacing='0'>";

                SnsDetailUrl += "<col width='90'/>";
                SnsDetailUrl += "<col width='20'/>";
                SnsDetailUrl += "<col width='410'/>";

                SnsDetailUrl += "<tr><td colspan='3' height='35'></td></tr>";

                SnsDetailUrl += "<tr valign='top'>";
                SnsDetailUrl += "<td>";
                SnsDetailUrl += "<a href='http://www.appstore.example/topApps/topAppsDetail.as?productId={2}'><img src='{0}' style='border:0; width:88px; height:90px;'/></a>";
                SnsDetailUrl += "</td>";

                SnsDetailUrl += "<td width='20'></td>";

                SnsDetailUrl += "<td width='410'>";
                SnsDetailUrl += "<table width='410' border='0' cellpadding='0' cellspacing='0'>";
                SnsDetailUrl += "<tr>";
                SnsDetailUrl += "<td style='font-weight:bold; font-size:12px; font-family:Arial; color:#1d53b6; padding-bottom:5px;'>";
                SnsDetailUrl += "<a href='http://www.appstore.example/topApps/topAppsDetail.as?productId={2}'>{3}</a>";
                SnsDetailUrl += "</td>";
                SnsDetailUrl += "</tr>";

                SnsDetailUrl += "<tr valign='top'>";
                SnsDetailUrl += "<td style='font-weight:bold; font-size:12px; font-family:Arial; color:#5b5b5b; height:22px;'>{1}</td>";
                SnsDetailUrl += "</tr>";

                SnsDetailUrl += "<tr valign='top'>";

                // Values are inserted without HTML encoding. If Product is null this throws, and
                // the catch below logs it so no popup opens.
                string url = string.Format(SnsDetailUrl
                    , Product.ContentImgBig
                    , Product.CategoryName
                    , Product.ProductID
                    , Product.ProductName);

                this.OpenLayerPopup(LayerPopupName.SourceCodeCopy, new AStoreSimpleArgs(url));
            }
            catch (Exception exception)
            {
                AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while process ShowSourceCodeCopyDialog()!", exception);
            }
        }

        private void ShowEmailDialog(object param)
        {
            this.OpenLayerPopup(LayerPopupName.EmailRecommended);
        }

        #endregion SNS        

        #region Data Bindings

        private void SetAvailableDeviceDP(string availableDevice)
        {
            string availableDeviceId = ManagedViewModelBase.Manager.GetAvailDeviceID(availableDevice);
            // Turns the ", "-separated device list into one device per line, for example "A, B"
            // becomes "A\r\nB".
            AvailableDeviceDP = availableDeviceId.Replace(", ", "\r\n");
        }

        private void SetOsCompatibility(string apiVer, string osName)
        {
            // Windows Mobile products hide the compatibility row; others show it. This reads
            // Product.OSName, not the osName argument, so it throws if OSName is null.
            if (Product.OSName.ToUpper() == "Windows Mobile".ToUpper())
            {
                CompatibleOSVisiblity = Visibility.Collapsed;
            }
            else
            {
                CompatibleOSVisiblity = Visibility.Visible;

                string osVersion = apiVer;
                // With no API version, LiMo is shown as 2.0 and every other OS as 1.0.
                if (string.IsNullOrEmpty(osVersion))
                {
                    if (Product.OSName.ToUpper() == "BADA".ToUpper())
                    {
                        osVersion = "1.0";
                    }
                    else if (Product.OSName.ToUpper() == "LiMo".ToUpper())
                    {
                        osVersion = "2.0";
                    }
                    else
                    {
                        osVersion = "1.0";
                    }
                }

                OsCompatibleStr = string.Format(StringResource.AQuavilorApps280, osName, osVersion);
            }
        }

        private void SetSellerMoreDP(string sellerId)
        {
            // Reads Product.SellerId instead of the sellerId argument; both hold the same value
            // when called from OnModelLoaded.
            if (string.IsNullOrEmpty(Product.SellerId))        
            {                                                  
                this.IsSellerMoreInfo = false;
            }
            else
            {
                this.IsSellerMoreInfo = true;
            }
        }

        private void SetAgeLimitDP(string ageLimit)
        {
            this.IsAgeLimitIcon = false;            
            try
            {
                // A trailing "+" is removed before parsing, for example "12+" becomes 12. A failed
                // parse leaves 0, which displays as the all-ages text.
                string strAge = ageLimit.Contains("+") ? ageLimit.Replace("+", string.Empty) : ageLimit;
                int AgeLimitNum = 0;
                int.TryParse(strAge, out AgeLimitNum);

                // For GALSAREN "450", name-auth categories get an icon for 0, 12, 15 or 18, with any
                // other age using the all-ages icon. In other categories, ages up to 4 are treated
                // as all ages.
                if (ManagedViewModelBase.Manager.CurrentGALSAREN == "450")
                {                    
                    //  이름인증 대상카테고리면 아이콘을 사용함.
                    if (ManagedViewModelBase.Manager.NameAuthCategoryIDList.Contains(Product.CategoryID))
                    {
                        switch(AgeLimitNum)
                        {
                            case 0:
                                AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_01_all.png";
                                break;
                            case 12:
                                AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_02_12.png";
                                break;
                            case 15:
                                AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_03_15.png";
                                break;
                            case 18:
                                AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_04_18.png";
                                break;
                            default:
                                AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_01_all.png";
                                break;
                        }
                        this.IsAgeLimitIcon = true;
                    }
                    else
                    {
                        if (AgeLimitNum <= 4)
                        {
                            AgeLimitNum = 0;
                        }
                    }                    
                }

                if (AgeLimitNum == 0)
                {
                    AgeLimitDP = StringResource.AQuavilorApps289;
                }
                else
                {                                        
                    // Under GALSAREN "450", ages 18 and over use the adult text instead of the
                    // formatted age, for example 19 shows the same text as 18.
                    if (ManagedViewModelBase.Manager.CurrentGALSAREN == "450" && AgeLimitNum >= 18)
                    {
                        AgeLimitDP = StringResource.AQuavilorApps322;
                    }
                    else
                    {
                        AgeLimitDP = string.Format(StringResource.AQuavilorApps290, AgeLimitNum.ToString());
                    }

                }
            }
            catch (Exception exception)
            {
                AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while process SetAgeLimitDP()!", exception);
                // A null ageLimit throws at Contains and lands here, so the all-ages text is
                // shown.
                AgeLimitDP = StringResource.AQuavilorApps289;
            }
        }

        private void SetContentGradeImgUrlDP(string gradeImageUrl)
        {
            ContentGradeImgUrl = gradeImageUrl;

            // The border is only ever made visible here; a later product without a valid grade
            // image does not collapse it again.
            if (!string.IsNullOrEmpty(gradeImageUrl) && AStoreUtil.IsValidUrl(gradeImageUrl))
            {
                GradeImgBorderVisibility = Visibility.Visible;
            }
        }

        private static Action<MessageBoxResult> rs;
        private static Action<MessageBoxResult> rt;

        #endregion Data Bindings

        #endregion Private Methods
    }
}
