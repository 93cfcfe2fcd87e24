/*
 * Drives a product detail page in the store plugin. The constructor reads the request arguments to
 * decide whether a side product list is shown, and reads StoreCommon flags once to set the Global
 * and share-button visibility. OnModelLoaded receives two asynchronous replies, the product detail
 * and the also-bought list, and uses request IDs to tell them apart. The detail reply fills the
 * display properties, creates and loads the tab view models, and decides whether the selected
 * phone can take the product. When both replies have arrived, the page is passed to the base class
 * once and both receipt flags are cleared. Commands open browser URLs, layer popups, or another
 * product's detail page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.StoreLib.Utils;
using Kies.MVVM;
using Kies.Plugin.StoreLib.SNS;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// _currentArgument, _requestID, _subRequestID, IsLoading, LineMapNavigation, Navigate and the
    /// popup helpers are all inherited. Matching a reply against the two request IDs is what lets
    /// OnModelLoaded ignore replies meant for other requests.
    /// </summary>
    public class DetailInfoFrameViewModel : PageViewModelBase
    {
        #region Private Member Variables

        /// <summary>
        /// Built by SetOsCompatibility from a resource format, the OS name and a version that falls
        /// back to a default when the product has no API version.
        /// </summary>
        private string _osCompatibleStr;
        private DetailProductListViewModel _detailProductListVM;
        private DetailTabControlViewModel _detailTabControlViewModel;
        /// <summary>
        /// Created on the first detail reply and reused afterwards. OnOpenEmailRecommandLayer also
        /// reads its description text, so e-mail recommendation does nothing until this model
        /// exists and has text.
        /// </summary>
        private DetailTabDescriptionViewModel _descriptionViewModel = null;
        private DetailTabScreenMovieViewModel _screenMovieViewModel;
        private DetailTabScreenShotViewModel _screenShotViewModel;
        private DetailTabCommentsViewModel _commentsViewModel;
        private DetailTabEventViewModel _eventViewModel;
        /// <summary>
        /// Changed only when Product.EventYN parses as a bool. Text that does not parse leaves the
        /// previous value in place.
        /// </summary>
        private bool _isEventYn = false;
        private bool _isItemEmpty = false;
        private Product _product;
        private string _availableDeviceDP;
        private string _ageLimitDP;
        /// <summary>
        /// Stays null until an also-bought reply arrives carrying a ProductList.
        /// </summary>
        private IEnumerable<Product> _alsoBoughtProducts;
        /// <summary>
        /// Copied as text straight from the ProductList, with no parsing.
        /// </summary>
        private string _totalCount;
        private string _ageLimitIcon;
        /// <summary>
        /// Becomes true only when a phone is user-selected or connected and the product's
        /// AvailableYN is exactly "true". It is recomputed on every detail reply and on every
        /// phone-selection change while the page is active.
        /// </summary>
        private bool _deviceConnectFlag = false;
        /// <summary>
        /// Tracks whether the product has a non-empty SellerId, which decides whether the seller's
        /// other-products entry is offered.
        /// </summary>
        private bool _isSellerMoreInfo = false;

        private RelayCommand _moveSellerHomePageCommand;
        private RelayCommand _alsoBoughtItemClickCommand;
        private RelayCommand _openEmailRecommandLayerCommand;
        private RelayCommand _postMsgToSnsCommand;
        private RelayCommand _showEmailCommand;
        private RelayCommand _showSourceCodeCopyCommand;
        private RelayCommand _moreProductCommand;
        private RelayCommand _compatibleOSCommand;

        // SNS Visible
        private Visibility _facebookVisibility;
        private Visibility _twitterVisiblity;
        /// <summary>
        /// Stays collapsed until SetOsCompatibility runs, and remains collapsed for the OS name
        /// that it special-cases at its top.
        /// </summary>
        private Visibility _compatibleOSVisiblity = Visibility.Collapsed;
        /// <summary>
        /// Set once in the constructor: visible when StoreCommon.IsGlobalFree is false, collapsed
        /// when it is true.
        /// </summary>
        private Visibility _isGlobalVisiblity = Visibility.Collapsed;
        /// <summary>
        /// There is one receipt flag per asynchronous reply. OnModelLoaded sets each flag as its
        /// reply comes in and clears both after handing the completed page to the base class.
        /// </summary>
        private bool _isDetailReceived = false;
        private bool _isAlsoBoughtReceived = false;
        private bool _isAgeLimitIcon = false;

        #endregion

        #region Public Properties

        /// <summary>
        /// Created only when the constructor receives AStoreProductDetailRequestArgs with a
        /// non-null Products list. Otherwise it stays null, which is why every lifecycle method
        /// checks it first.
        /// </summary>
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
                this.OnPropertyChanged("DetailTabControlViewModel");
            }
        }

        public DetailTabDescriptionViewModel DescriptionViewModel
        {
            get { return _descriptionViewModel; }
            set
            {
                _descriptionViewModel = value;
                this.OnPropertyChanged("DescriptionViewModel");
            }
        }

        public DetailTabScreenShotViewModel ScreenShotViewModel
        {
            get { return _screenShotViewModel; }
            set
            {
                _screenShotViewModel = value;
                this.OnPropertyChanged("ScreenShotViewModel");
            }
        }

        public DetailTabScreenMovieViewModel ScreenMovieViewModel
        {
            get { return _screenMovieViewModel; }
            set
            {
                _screenMovieViewModel = value;
                this.OnPropertyChanged("ScreenMovieViewModel");
            }
        }

        public DetailTabCommentsViewModel CommentsViewModel
        {
            get { return _commentsViewModel; }
            set
            {
                _commentsViewModel = value;
                this.OnPropertyChanged("CommentsViewModel");
            }
        }

        public DetailTabEventViewModel EventViewModel
        {
            get { return _eventViewModel; }
            set
            {
                _eventViewModel = value;
                this.OnPropertyChanged("EventViewModel");
            }
        }

        /// <summary>
        /// Set together with DetailProductListVM: true when the detail request carries a product
        /// list, false when it does not. For any other argument type it is left at its default of
        /// false.
        /// </summary>
        public bool IsEnableCategoryList { get; set; }

        public bool IsEventYn
        {
            get { return _isEventYn; }
            set
            {
                _isEventYn = value;
                this.OnPropertyChanged("IsEventYn");
            }
        }

        public bool IsItemEmpty
        {
            get { return _isItemEmpty; }
            set 
            { 
                _isItemEmpty = value;
                this.OnPropertyChanged("IsItemEmpty");
            }
        }

        /// <summary>
        /// Each command is created on first access and then cached, so bindings reuse the same
        /// instance. The lambda simply forwards the command parameter to a private handler further
        /// down.
        /// </summary>
        public ICommand CompatibleOSCommand
        {
            get
            {
                if (_compatibleOSCommand == null)
                {
                    _compatibleOSCommand = new RelayCommand((param) =>
                    {
                        this.OnCompatibleOSView(param);   
                    });
                }

                return _compatibleOSCommand;
            }
        }

        /// <summary>
        /// The parameter must be a Product. OnMoreProductView ignores anything else.
        /// </summary>
        public ICommand MoreProductCommand
        {
            get
            {
                if (_moreProductCommand == null)
                {
                    _moreProductCommand = new RelayCommand((param) =>
                        {
                            this.OnMoreProductView(param);
                        });
                }

                return _moreProductCommand;
            }
        }

        /// <summary>
        /// The parameter must be a Product whose SellerUri passed validation. OnModelLoaded has
        /// already blanked any invalid URI, so that case only logs an error.
        /// </summary>
        public ICommand MoveSellerHomePageCommand
        {
            get
            {
                if (_moveSellerHomePageCommand == null)
                {
                    _moveSellerHomePageCommand = new RelayCommand((param) =>
                        {
                            this.OnMoveSellerHomePage(param);
                        });
                }

                return _moveSellerHomePageCommand;
            }
        }

        /// <summary>
        /// Goes through GoToDetailView, which navigates only when the parameter is a Product.
        /// </summary>
        public ICommand AlsoBoughtItemClickCommand
        {
            get
            {
                if (_alsoBoughtItemClickCommand == null)
                {
                    _alsoBoughtItemClickCommand = new RelayCommand((param) =>
                        {
                            this.OnAlsoBoughtItemClick(param);
                        });
                }

                return _alsoBoughtItemClickCommand;
            }
        }

        public ICommand OpenEmailRecommandLayerCommand
        {
            get
            {
                if (_openEmailRecommandLayerCommand == null)
                {
                    _openEmailRecommandLayerCommand = new RelayCommand((param) =>
                        {
                            this.OnOpenEmailRecommandLayer(param);
                        });
                }

                return _openEmailRecommandLayerCommand;
            }
        }

        /// <summary>
        /// The parameter is a letter that picks the network. See OnPostMsgToSnsCommand for the
        /// accepted values.
        /// </summary>
        public ICommand PostMsgToSnsCommand
        {
            get
            {
                if (_postMsgToSnsCommand == null)
                {
                    _postMsgToSnsCommand = new RelayCommand((param) =>
                        {
                            this.OnPostMsgToSnsCommand(param);
                        });
                }

                return _postMsgToSnsCommand;
            }
        }

        /// <summary>
        /// Builds the embed snippet from the current Product, so it needs a detail reply to have
        /// arrived first.
        /// </summary>
        public ICommand ShowSourceCodeCopyCommand
        {
            get
            {
                if (_showSourceCodeCopyCommand == null)
                {
                    _showSourceCodeCopyCommand = new RelayCommand(param =>
                        {
                            this.ShowSourceCodeCopyDialog(param);
                        });
                }

                return _showSourceCodeCopyCommand;
            }
        }

        /// <summary>
        /// Opens the e-mail popup with no arguments. OpenEmailRecommandLayerCommand, by contrast,
        /// passes the product and its description and checks the login state first.
        /// </summary>
        public ICommand ShowEmailCommand
        {
            get
            {
                if (_showEmailCommand == null)
                {
                    _showEmailCommand = new RelayCommand(param =>
                        {
                            this.ShowEmailDialog(param);
                        });
                }

                return _showEmailCommand;
            }
        }

        /// <summary>
        /// Set from the detail reply. Several handlers below read it without a null check, so they
        /// need that reply to have arrived first.
        /// </summary>
        public Product Product
        {
            get { return _product; }
            set
            {
                _product = value;
                this.OnPropertyChanged("Product");
            }
        }

        /// <summary>
        /// Holds the manager's device text with every ", " replaced by a line break. For example,
        /// "A, B" becomes two lines.
        /// </summary>
        public string AvailableDeviceDP
        {
            get { return _availableDeviceDP; }
            set
            {
                _availableDeviceDP = value;
                this.OnPropertyChanged("AvailableDeviceDP");
            }
        }

        public IEnumerable<Product> AlsoBoughtProducts
        {
            get { return _alsoBoughtProducts; }
            set
            {
                _alsoBoughtProducts = value;
                this.OnPropertyChanged("AlsoBoughtProducts");
            }
        }

        public string TotalCount
        {
            get { return _totalCount; }
            set
            {
                _totalCount = value;
                this.OnPropertyChanged("TotalCount");
            }
        }

        public string AgeLimitDP
        {
            get { return _ageLimitDP; }
            set
            {
                _ageLimitDP = value;
                this.OnPropertyChanged("AgeLimitDP");
            }
        }

        /// <summary>
        /// True only when SetAgeLimitDP chose a rating icon path. It is reset to false at the start
        /// of every call.
        /// </summary>
        public bool IsAgeLimitIcon
        {
            get { return _isAgeLimitIcon; }
            set
            {
                _isAgeLimitIcon = value;
                this.OnPropertyChanged("IsAgeLimitIcon");
            }
        }

        public string AgeLimitIcon
        {
            get { return _ageLimitIcon; }
            set
            {
                _ageLimitIcon = value;
                this.OnPropertyChanged("AgeLimitIcon");
            }
        }

        public bool DeviceConnectFlag
        {
            get { return _deviceConnectFlag; }
            set
            {
                _deviceConnectFlag = value;
                this.OnPropertyChanged("DeviceConnectFlag");
            }
        }

        public string OsCompatibleStr
        {
            get { return _osCompatibleStr; }
            set
            {
                _osCompatibleStr = value;
                this.OnPropertyChanged("OsCompatibleStr");
            }
        }

        public Visibility FacebookVisibility
        {
            get { return _facebookVisibility; }
            set
            {
                _facebookVisibility = value;
                this.OnPropertyChanged("FacebookVisibility");
            }
        }

        public Visibility TwitterVisiblity
        {
            get { return _twitterVisiblity; }
            set
            {
                _twitterVisiblity = value;
                this.OnPropertyChanged("TwitterVisiblity");
            }
        }

        public Visibility CompatibleOSVisiblity
        {
            get { return _compatibleOSVisiblity; }
            set
            {
                _compatibleOSVisiblity = value;
                this.OnPropertyChanged("CompatibleOSVisiblity");
            }
        }

        public bool IsSellerMoreInfo
        {
            get { return _isSellerMoreInfo; }
            set
            {
                _isSellerMoreInfo = value;
                this.OnPropertyChanged("IsSellerMoreInfo");
            }
        }

        public Visibility IsGlobalVisiblity
        {
            get { return _isGlobalVisiblity; }
            set
            {
                _isGlobalVisiblity = value;
                this.OnPropertyChanged("IsGlobalVisiblity");
            }
        }

        /// <summary>
        /// True only after both the detail reply and the also-bought reply have been handled since
        /// the last reset. OnModelLoaded checks it after each reply so the page is handed on only
        /// once per pair.
        /// </summary>
        public bool IsAllReceived
        {
            get
            {
                return this._isDetailReceived && this._isAlsoBoughtReceived;
            }
        }
        public ISNSService SNSService { get; set; }

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Stores args for the base class, then checks the side product list only for a
        /// product-detail request. The Global visibility and the share buttons are decided here
        /// from StoreCommon flags.
        /// </summary>
        public DetailInfoFrameViewModel(AStoreManagedArgs args, string pageTitle)
            : base(pageTitle)
        {
            this._currentArgument = args;

            if (args is AStoreProductDetailRequestArgs)
            {
                AStoreProductDetailRequestArgs detailArgs = args as AStoreProductDetailRequestArgs;
                // A detail request that brings its own product list gets a
                // DetailProductListViewModel built from the same args. Without a list, the
                // category list is disabled and no list model is created.
                if (detailArgs.Products != null)
                {
                    this.IsEnableCategoryList = true;
                    this._detailProductListVM = new DetailProductListViewModel(args);
                }
                else
                {
                    this.IsEnableCategoryList = false;
                }
            }

            if (StoreCommon.IsGlobalFree)
            {
                this.IsGlobalVisiblity = Visibility.Collapsed;
            }
            else
            {
                this.IsGlobalVisiblity = Visibility.Visible;
            }

            OnSnsVisible();
        }

        ~DetailInfoFrameViewModel()
        {

        }

        /// <summary>
        /// Each share button is visible only when StoreCommon reports its service as on. The flags
        /// are read once, at construction.
        /// </summary>
        private void OnSnsVisible()
        {
            if (StoreCommon.IsServiceFaceBook)
            {
                FacebookVisibility = Visibility.Visible;
            }
            else
            {
                FacebookVisibility = Visibility.Collapsed;
            }

            if (StoreCommon.IsServiceTwitter)
            {
                TwitterVisiblity = Visibility.Visible;
            }
            else
            {
                TwitterVisiblity = Visibility.Collapsed;
            }
        }

        #endregion

        #region Override Funcitons

        /// <summary>
        /// Runs the base dispose first, then releases the child view models. The product list model
        /// is only dropped and has no Dispose call here.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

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

        /// <summary>
        /// On the first load the comments tab does not exist yet, so only the base load runs; the
        /// tabs are created when the detail reply arrives. On later loads the comments tab reloads
        /// before the base load.
        /// </summary>
        public override void LoadModel()
        {
            if (_commentsViewModel != null)
            {
                _commentsViewModel.LoadModel();
            }

            base.LoadModel();
        }

        public override void Activate()
        {
            // Subscribes to phone-selection changes for as long as the page is active. DeActivate
            // removes the same handler, so Activate and DeActivate must stay paired or callbacks
            // will repeat. Children that exist so far are activated here; the ones OnModelLoaded
            // creates later activate themselves.
            ManagedViewModelBase.Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(this.Manager_SelectedPhoneChanged);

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
            // Removing a newly built delegate still works, because delegates that point to the
            // same method on the same instance compare equal.
            ManagedViewModelBase.Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(this.Manager_SelectedPhoneChanged);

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

        /// <summary>
        /// Applies the same rule as OnModelLoaded. For example, DeviceConnected with AvailableYN
        /// "true" gives true, while "True" or "false" gives false, because the string comparison is
        /// exact. Unlike OnModelLoaded, this handler switches no tab and shows no message.
        /// </summary>
        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            if (((e.SelectType == SelectedPhoneStatus.UserSelected)
                || (e.SelectType == SelectedPhoneStatus.DeviceConnected))
                && (this.Product != null && this.Product.AvailableYN == "true"))
            {
                this.DeviceConnectFlag = true;
            }
            else
            {
                this.DeviceConnectFlag = false;
            }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Handles a detail reply only when it answers this page's own request. The ID check
            // drops replies to any other detail request.
            if ((e.ServiceType == AStoreServiceRequest.productDetail) && (e.RequestID == this._requestID))
            {
                if ((e.Model != null) && (e.Model is Product))
                {
                    Product product = e.Model as Product;
                    if (product != null)
                    {
                        // A seller URI that fails the URL check is logged and blanked, so the
                        // seller home-page command cannot launch it.
                        if (!Verifier.IsUrl(product.SellerUri))
                        {
                            AStoreLogger.Error(string.Format("[DetailInfoFrameViewModel] Invalid URL : {0}", product.SellerUri));
                            product.SellerUri = string.Empty;
                        }

                        // Sets the breadcrumb's last item, the entry for this page, to the product
                        // name.
                        foreach (AStoreLineMapItem item in this.LineMapNavigation)
                        {
                            if (item.IsLastItem)
                            {
                                item.LineMapTitle = product.ProductName;
                            }
                        }
                    }

                    // The Set… helpers read this.Product, so it has to be assigned before they
                    // run. Reaching this line guarantees e.Model is a Product, so product is
                    // non-null here.
                    this.Product = product;
                    this.SetAvailableDeviceDP(this.Product.AvailableDevice);
                    this.SetOsCompatibility(this.Product.ApiVer, this.Product.OSName);
                    this.SetSellerMoreDP(this.Product.SellerId);
                    this.SetAgeLimitDP(this.Product.AgeLimit);

                    // create sub view models

                    if (this.DescriptionViewModel == null)
                    {
                        // Each tab model is created and activated only on the first detail reply.
                        // Later replies reuse it and only call LoadModel, so it keeps the product
                        // ID it was created with.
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

                    if (ScreenMovieViewModel == null)
                    {
                        this.ScreenMovieViewModel = new DetailTabScreenMovieViewModel(this.Product.ProductID);
                        this.ScreenMovieViewModel.Activate();
                    }

                    this.ScreenMovieViewModel.LoadModel();

                    if (this.CommentsViewModel == null)
                    {
                        this.CommentsViewModel = new DetailTabCommentsViewModel(this.Product.ProductID);
                        this.CommentsViewModel.Activate();
                    }

                    this.CommentsViewModel.LoadModel();

                    bool result = false;
                    // bool.TryParse accepts "true" or "false" in any letter case, with surrounding
                    // whitespace. For example, "TRUE" sets IsEventYn to true, while "Y" leaves it
                    // unchanged.
                    if (bool.TryParse(this.Product.EventYN, out result))
                    {
                        IsEventYn = result;
                    }
                    else
                    {
                        result = false;
                    }

                    // The event tab exists only for event products. If no event reply ever says
                    // true, EventViewModel stays null.
                    if(IsEventYn)
                    {
                        if (this.EventViewModel == null)
                        {
                            this.EventViewModel = new DetailTabEventViewModel(this.Product.ProductID);
                            this.EventViewModel.Activate();
                        }

                        this.EventViewModel.LoadModel();
                    }

                    // The product is usable only with a selected or connected phone and an
                    // AvailableYN of exactly "true". In that case the connect flag is set and
                    // nothing else happens.
                    if (((ManagedViewModelBase.Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.UserSelected)
                         || (ManagedViewModelBase.Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected))
                         && (this.Product.AvailableYN == "true"))
                    {
                        this.DeviceConnectFlag = true;
                    }
                    else
                    {
                        this.DeviceConnectFlag = false;
                        // In every other case the store tab is selected. With no phone chosen,
                        // that is all that happens.
                        ManagedViewModelBase.Manager.ChangeTab(TabTypes.ApplicationStore);

                        if ((ManagedViewModelBase.Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.UserSelected)
                            || (ManagedViewModelBase.Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected))
                        {
                            // With a phone chosen but the product not supported, loading stops and
                            // both popup layers close. A not-supported message then appears, and
                            // its callback returns home whatever button is pressed.
                            this.IsLoading = false;

                            ManagedViewModelBase.Manager.CloseLayerPopup(LayerPopupType.Normal);
                            ManagedViewModelBase.Manager.CloseLayerPopup(LayerPopupType.Top);

                            this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NotSupportedProduct,
                                delegate(MessageBoxResult innerResult)
                                {
                                    ManagedViewModelBase.Manager.NavigateHome();
                                });
                        }
                    }
                }

                // Marked as received even when the model is missing or of the wrong type, so a bad
                // detail reply cannot hold back the page forever.
                this._isDetailReceived = true;
            }           
            else if ((e.ServiceType == AStoreServiceRequest.alsoBoughtProduct) && (e.RequestID == this._subRequestID))
            {
                // Handles an also-bought reply only when it answers this page's sub-request. A
                // non-ProductList model leaves TotalCount and AlsoBoughtProducts unchanged.
                if ((e.Model != null) && (e.Model is ProductList))
                {
                    ProductList list = e.Model as ProductList;

                    if (list != null)
                    {
                        this.TotalCount = list.TotalCount;
                        this.AlsoBoughtProducts = list.Products;
                    }
                }

                // Like the detail flag, this is set whatever the reply held.
                this._isAlsoBoughtReceived = true;
            }

            // 모든 정보들이 다 수신되면 Viewmodel을 Pipe로 Push한다.
            if (this.IsAllReceived)
            {
                // Receives the event of whichever reply arrived second. For example, if the detail
                // comes first, IsAllReceived is false and nothing happens; the also-bought reply
                // then makes it true and the base is called with that reply's event. Clearing both
                // flags lets a later pair of replies trigger the base again.
                base.OnModelLoaded(sender, e);
                this._isDetailReceived = false;
                this._isAlsoBoughtReceived = false;
            }
        }

        /// <summary>
        /// The new args carry no product list, so the page opened this way has IsEnableCategoryList
        /// set to false. A non-Product parameter does nothing.
        /// </summary>
        protected override void GoToDetailView(object param)
        {
            Product product = param as Product;

            if (product != null)
            {
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(product.ProductID, product.ProductName
                    , product.CategoryID, product.CategoryName);
                this.Navigate(PageName.DirectProductDetail, args);
            }
        }

        #region Private Functions

        /// <summary>
        /// Builds the compatibility page URL from the product ID and OS name. It checks the URL
        /// with Verifier, then opens it through Process.Start, which hands it to the default
        /// browser. Launch failures are logged, not rethrown.
        /// </summary>
        private void OnCompatibleOSView(object param)
        {
            if (_product == null)
                return;

            string url = string.Format(@"http://www.appstore.example/topApps/topAppsDetail.as?productId={0}&OS={1}", _product.ProductID, _product.OSName);

            if (Verifier.IsUrl(url))
            {
                try
                {
                    Process.Start(url);
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while request OS Compatible!", ex);
                }
            }
            else
            {
                AStoreLogger.Error(string.Format("[DetailInfoFrameViewModel] Invalid URL : {0}", url));
            }
        }

        /// <summary>
        /// Opens the seller's other-products popup, keyed by the product's SellerId and the
        /// manager's current device ID.
        /// </summary>
        private void OnMoreProductView(object param)
        {
            if (param is Product)
            {
                Product product = param as Product;
                AStoreProductListBySellerRequestArgs args = new AStoreProductListBySellerRequestArgs(product.SellerId
                    , ManagedViewModelBase.Manager.GetDeviceID());
                this.OpenLayerPopup(LayerPopupName.SellerMoreProduct, args);
            }
        }

        /// <summary>
        /// Opens the seller page only when SellerUri passes Verifier.IsUrl. Launch exceptions are
        /// logged and swallowed.
        /// </summary>
        private void OnMoveSellerHomePage(object param)
        {
            if (param is Product)
            {
                Product product = param as Product;

                if (product != null)
                {
                    if (Verifier.IsUrl(product.SellerUri))
                    {
                        try
                        {
                            Process.Start(product.SellerUri);
                        }
                        catch (Exception ex)
                        {
                            AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while start process!", ex);
                        }
                    }
                    else
                    {
                        AStoreLogger.Error(string.Format("[DetailInfoFrameViewModel] Invalid URL : {0}", product.SellerUri));
                    }
                }
            }
        }

        private void OnAlsoBoughtItemClick(object param)
        {
            this.GoToDetailView(param);
        }

        /// <summary>
        /// Needs a loaded, non-empty description. A logged-out user gets the sign-in popup with a
        /// RecommendEmail follow-up job carrying the same args. A logged-in user opens the e-mail
        /// popup only when an e-mail ID is present; otherwise nothing happens.
        /// </summary>
        private void OnOpenEmailRecommandLayer(object param)
        {
            if ((this.DescriptionViewModel == null) || (string.IsNullOrEmpty(this.DescriptionViewModel.ProductDetailDescriptionString)))
            {
                return;
            }

            AStoreEmailRecommendArgs args = new AStoreEmailRecommendArgs(this.Product, this.DescriptionViewModel.ProductDetailDescriptionString);

            if (ManagedViewModelBase.Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                this.OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.RecommendEmail, args));
            }
            else
            {
                if (!string.IsNullOrEmpty(ManagedViewModelBase.Manager.CurrentEMailID))
                {
                    this.OpenLayerPopup(LayerPopupName.EmailRecommended, args);
                }
            }
        }

        /// <summary>
        /// The parameter is matched case-insensitively through ToUpper, so "t" and "T" both choose
        /// Twitter and "f" or "F" chooses Facebook. Any other value leaves url empty, so nothing
        /// opens. A null parameter returns early.
        /// </summary>
        private void OnPostMsgToSnsCommand(object param)
        {
            string url = string.Empty;

            if (param == null)
            {
                return;
            }

            switch (param.ToString().ToUpper())
            {
                case "T":  //Tiwitter
                    // The product link and the bracketed product name are URL-encoded separately,
                    // then joined into the single status parameter.
                    url = string.Format("http://twitter.com/home?status={0}",
                        System.Web.HttpUtility.UrlEncode(string.Format("http://appstore.example/t.as?k={0}", this.Product.ProductID))
                        + System.Web.HttpUtility.UrlEncode(" [" + this.Product.ProductName + "]"));

                    break;
                case "F":   //Facebook
                    // The bracketed name becomes the title parameter and the encoded product page
                    // link becomes the URL parameter.
                    url = string.Format("http://www.facebook.com/sharer.php?t={0}&u={1}",
                    System.Web.HttpUtility.UrlEncode(" [" + this.Product.ProductName + "]"),
                    System.Web.HttpUtility.UrlEncode(string.Format("http://www.appstore.example/topApps/topAppsDetail.as?productId={0}", this.Product.ProductID)));

                    break;
                default:

                    break;
            }

            // Every built URL still has to pass Verifier.IsUrl before launch. Failures are logged,
            // not rethrown.
            if (!string.IsNullOrEmpty(url))
            {
                if (Verifier.IsUrl(url))
                {
                    try
                    {
                        Process.Start(url);
                    }
                    catch (Exception ex)
                    {
                        AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while start process!", ex);
                    }
                }
                else
                {
                    AStoreLogger.Error(string.Format("[DetailInfoFrameViewModel] Invalid URL : {0}", url));
                }
            }
        }

        /// <summary>
        /// Builds an HTML snippet for the user to copy. string.Format fills its placeholders: {0}
        /// is the large image, {1} the category name, {2} the product ID (used in both links) and
        /// {3} the product name. The template must contain no other literal braces, or Format
        /// throws.
        /// </summary>
        private void ShowSourceCodeCopyDialog(object param)
        {
            string needCopyString = "<table width='520' border='0' cellpadding='0' cellspacing='0'>";
            needCopyString +=   "<col width='90'/>";
            needCopyString +=	"<col width='20'/>";
            needCopyString +=	"<col width='410'/>";
            needCopyString +=	"<tr><td colspan='3' height='35'></td></tr>";
            needCopyString +=	"<tr valign='top'>";
            needCopyString +=		 "<td>";
            needCopyString +=           "<a href='http://www.appstore.example/topApps/topAppsDetail.as?productId={2}'><img src='{0}' style='border:0; width:88px; height:90px;'/></a>";
            needCopyString +=		 "</td>";
            needCopyString +=		 "<td width='20'></td>";
            needCopyString +=		 "<td width='410'>";
            needCopyString +=			  "<table width='410' border='0' cellpadding='0' cellspacing='0'>";
            needCopyString +=                   "<tr>";
            needCopyString +=                       "<td style='font-weight:bold; font-size:12px; font-family:Arial; color:#1d53b6; padding-bottom:5px;'>";
            needCopyString +=                                   "<a href='http://www.appstore.example/topApps/topAppsDetail.as?productId={2}'>{3}</a>";
            needCopyString +=                       "</td>";
            needCopyString +=                   "</tr>";
            needCopyString +=                   "<tr valign='top'>";
            needCopyString +=                       "<td style='font-weight:bold; font-size:12px; font-family:Arial; color:#5b5b5b; height:22px;'>{1}</td>";
            needCopyString +=                   "</tr>";
            needCopyString +=                   "<tr valign='top'>";

            string needCopyMessage = string.Format(needCopyString, this.Product.ContentImgBig, this.Product.CategoryName, this.Product.ProductID, this.Product.ProductName);

            // Passes the filled snippet to the source-code-copy popup as plain text.
            this.OpenLayerPopup(LayerPopupName.SourceCodeCopy, new AStoreSimpleArgs(needCopyMessage));
        }

        private void ShowEmailDialog(object param)
        {
            this.OpenLayerPopup(LayerPopupName.EmailRecommended);
        }

        /// <summary>
        /// The manager turns the product's device codes into display text, and each ", " then
        /// becomes "\r\n". For example, "X, Y, Z" is shown as three lines.
        /// </summary>
        private void SetAvailableDeviceDP(string availableDevice)
        {
            string availDeviceDP = ManagedViewModelBase.Manager.GetAvailDeviceID(availableDevice);
            AvailableDeviceDP = availDeviceDP.Replace(", ", "\r\n");
        }

        private void SetOsCompatibility(string apiVer, string osName)
        {
            // The OS name comparisons use ToUpper on both sides, so they ignore case. The first OS
            // name checked hides the compatibility row and skips the text entirely.
            if (this.Product.OSName.ToUpper() == "Windows Mobile".ToUpper())
            {
                this.CompatibleOSVisiblity = Visibility.Collapsed;
                return;
            }

            this.CompatibleOSVisiblity = Visibility.Visible;

            // An empty apiVer falls back to a default: "2.0" for the second special-cased OS name
            // and "1.0" for every other. For example, an OSName of "bada" with an empty apiVer
            // gives "1.0".
            string softVer = apiVer;
            if (string.IsNullOrEmpty(softVer))
            {
                if (this.Product.OSName.ToUpper() == "BADA".ToUpper())
                {
                    softVer = "1.0";
                }
                else if (this.Product.OSName.ToUpper() == "LiMo".ToUpper())
                {
                    softVer = "2.0";
                }
                else
                {
                    softVer = "1.0";
                }
            }

            // The resource format receives the osName argument and the resolved version.
            this.OsCompatibleStr = string.Format(CommonResource.StringResource.AQuavilorApps280, osName, softVer);
        }

        /// <summary>
        /// Shows the seller's other-products entry only when Product.SellerId is non-empty.
        /// </summary>
        private void SetSellerMoreDP(string sellerId)
        {
            if (string.IsNullOrEmpty(this.Product.SellerId))
            {
                this.IsSellerMoreInfo = false;
                return;
            }

            this.IsSellerMoreInfo = true;
        }

        private void SetAgeLimitDP(string ageLimit)
        {
            // The icon flag is reset first, so the icon stays hidden unless a branch below picks
            // one. AgeLimitIcon itself keeps its previous path.
            this.IsAgeLimitIcon = false;
            // A "+" is stripped before parsing, so "12+" parses to 12. Text that does not parse,
            // such as "" or "all", leaves ageLimitInt at 0, which shows as all ages.
            string limit = ageLimit.Contains("+") ? ageLimit.Replace("+", string.Empty) : ageLimit;
            int ageLimitInt = 0;
            int.TryParse(limit, out ageLimitInt);
            // Rating icons apply only when the GALSAREN is "450" and the category is in the manager's
            // name-auth list. In that case 0, 12, 15 and 18 get their own icons, and any other
            // value uses the all-ages icon.
            if (ManagedViewModelBase.Manager.CurrentGALSAREN == "450")
            {
                if (ManagedViewModelBase.Manager.NameAuthCategoryIDList.Contains(this.Product.CategoryID))
                {
                    switch (ageLimitInt)
                    {
                        case 0:
                            this.AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_01_all.png";
                            break;
                        case 12:
                            this.AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_02_12.png";
                            break;
                        case 15:
                            this.AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_03_15.png";
                            break;
                        case 18:
                            this.AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_04_18.png";
                            break;
                        default:
                            this.AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_01_all.png";
                            break;
                    }

                    this.IsAgeLimitIcon = true;
                }
                else
                {
                    // Under the same GALSAREN, outside those categories, ages up to 4 count as all
                    // ages. For example, "4+" shows as all ages, while "7+" keeps 7.
                    if (ageLimitInt <= 4)
                    {
                        ageLimitInt = 0;
                    }
                }
            }

            // A value of 0, whether parsed, defaulted, or lowered from 4 or less above, shows the
            // all-ages resource text.
            if (ageLimitInt == 0)
            {
                this.AgeLimitDP = CommonResource.StringResource.AQuavilorApps289;
            }
            else
            {
                // Under GALSAREN "450", any age of 18 or more uses the fixed adult text instead of the
                // formatted age. Everywhere else the number is inserted, for example 18 or 21.
                if (ManagedViewModelBase.Manager.CurrentGALSAREN == "450" && ageLimitInt >= 18)
                {
                    // 18세 이상이면 18+ (성인물) 로 표시한다.
                    this.AgeLimitDP = CommonResource.StringResource.AQuavilorApps322;
                }
                else
                {
                    // Puts the number into the age format, for example 12, or 18 outside GALSAREN
                    // "450".
                    this.AgeLimitDP = string.Format(CommonResource.StringResource.AQuavilorApps290, ageLimitInt.ToString());
                }
            }
        }
        #endregion

        #endregion
    }
}
