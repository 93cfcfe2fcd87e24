/*
 * Backs a page listing top products with a free or paid filter. The constructor keeps the request
 * args and starts CurrentFilteringType from their Status. Each select command writes its status
 * code, "02" for free or "03" for paid, into that same args object, swaps in EmptyProductList and
 * calls LoadModel. OnModelLoaded accepts only a topProductList reply whose RequestID matches
 * _requestID. It sets ProductList when the model is a ProductList and leaves it null otherwise,
 * then passes the event to the base class.
 */
namespace Kies.Plugin.AStore.ViewModels
{
    using System.Windows.Input;
    using Kies.MVVM;
    using Controllers;
    using System.Windows;
    using static Kies.Plugin.AStore.Models.CommonResource;

    public class TopNormalListViewModel : PageViewModelBase
    {
        #region Data

        #region Field

        private ICommand _topFreeSelectCommand;
        private ICommand _topPaidSelectCommand;

        /// <summary>
        /// Status code of the active filter: "02" or "03" once a select command has run, and
        /// whatever args.Status held before that.
        /// </summary>
        private string _currentFilteringType;
        #endregion Field

        #region Property

        public ICommand TopFreeSelectCommand
        {
            get
            {
                if (_topFreeSelectCommand == null)
                    _topFreeSelectCommand = new RelayCommand(param => OnTopFreeSelected(param));
                return _topFreeSelectCommand;
            }
        }

        public ICommand TopPaidSelectCommand
        {
            get
            {
                if (_topPaidSelectCommand == null)
                    _topPaidSelectCommand = new RelayCommand(param => OnTopPaidSelected(param));
                return _topPaidSelectCommand;
            }
        }

        private Models.ProductList _products;
        public Models.ProductList ProductList
        {
            get { return _products; }
            set { _products = value; OnPropertyChanged("ProductList"); }
        }

        private Visibility _globalFreeNotify = Visibility.Collapsed;
        public Visibility GlobalFreeNotify
        {
            get { return _globalFreeNotify; }
            set { _globalFreeNotify = value; OnPropertyChanged("GlobalFreeNotify"); }
        }

        /// <summary>
        /// Read straight from StoreCommon on every access. No change notification is raised for it
        /// here.
        /// </summary>
        public bool IsFreeFirst
        {
            get { return StoreCommon.IsFreeFirst; }
        }

        public string CurrentFilteringType
        {
            get { return _currentFilteringType; }
            set { _currentFilteringType = value; OnPropertyChanged("CurrentFilteringType"); }
        }
        #endregion Property

        #endregion Data

        #region Constructor

        public TopNormalListViewModel(AStoreSeeAllListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            // The args object is kept and changed in place by the select handlers, so its Status
            // always tracks the chosen filter.
            _currentArgument = args;
            CurrentFilteringType = args.Status;
        }

        #endregion Construtor

        #region Private Method

        #endregion Private Method

        #region Public Method

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Replies for other services, or with a different request ID, are ignored completely,
            // and the base handler is not called for them.
            if (e.ServiceType == AStoreServiceRequest.topProductList
                && e.RequestID == this._requestID)
            {
                // Cleared first, so a reply with a null or non-ProductList model leaves the list
                // empty rather than showing stale items.
                ProductList = null;
                if (e.Model != null && e.Model is Models.ProductList)
                {
                    Models.ProductList tmpProductList = e.Model as Models.ProductList;
                    ProductList = tmpProductList;
                }
                base.OnModelLoaded(sender, e);
            }
        }

        #endregion Public Method

        #region HeadUnit event Handler

        #endregion HeadUnit event Handler

        #region Button Handler

        private void OnTopFreeSelected(object param)
        {
            CurrentFilteringType = "02";

            // If _currentArgument is not AStoreSeeAllListRequestArgs, the as-cast gives null, and
            // only CurrentFilteringType changes before the reload.
            AStoreSeeAllListRequestArgs argument = _currentArgument as AStoreSeeAllListRequestArgs;
            if (argument != null)
            {
                argument.Status = CurrentFilteringType;
            }
            // The old items are replaced with EmptyProductList while the newly filtered list
            // loads.
            ProductList = EmptyProductList;
            LoadModel();
        }

        private void OnTopPaidSelected(object param)
        {
            CurrentFilteringType = "03";

            AStoreSeeAllListRequestArgs argument = _currentArgument as AStoreSeeAllListRequestArgs;
            if (argument != null)
            {
                argument.Status = CurrentFilteringType;
            }
            ProductList = EmptyProductList;
            LoadModel();
        }

        #endregion Button Handler

    }
}
