/*
 * Page view model for a top products list that switches filters by rewriting the Status of its
 * request argument and reloading. The free-selection command sets "02" and the paid one sets "03".
 * The constructor stores the AStoreSeeAllListRequestArgs as _currentArgument, so the base
 * LoadModel sends it with each load, and it seeds CurrentFilteringType from that Status.
 * OnModelLoaded accepts only topProductList responses for the current request id; it clears
 * ProductList and then sets it from the model when the model is a ProductList.
 */
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;

using System.Windows.Input;

using Kies.MVVM;
using System.Windows;


namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class TopNormalListViewModel : PageViewModelBase
    {
        #region Fields
        private ICommand _topFreeSelectCommand;
        private ICommand _topPaidSelectCommand;
        private string _currentFilteringType;
        private ProductList _products;
        /// <summary>
        /// Starts collapsed; nothing in this class changes it.
        /// </summary>
        private Visibility _globalFreeNotify = Visibility.Collapsed;
        #endregion

        #region Properties
        public ICommand TopFreeSelectCommand
        {
            get
            {
                return _topFreeSelectCommand ?? (_topFreeSelectCommand = new RelayCommand((param) =>
                {
                    OnTopFreeSelected(param);
                }));
            }
        }

        public ICommand TopPaidSelectCommand
        {
            get
            {
                return _topPaidSelectCommand ?? (_topPaidSelectCommand = new RelayCommand((param) =>
                {
                    OnTopPaidSelected(param);
                }));
            }
        }

        public ProductList ProductList
        {
            get { return _products; }
            set
            {
                _products = value;
                OnPropertyChanged("ProductList");
            }
        }

        public Visibility GlobalFreeNotify
        {
            get { return _globalFreeNotify; }
            set
            {
                _globalFreeNotify = value;
                OnPropertyChanged("GlobalFreeNotify");
            }
        }

        public bool IsFreeFirst
        {
            get
            {
                // Reads StoreCommon on each get and raises no change notification.
                return StoreCommon.IsFreeFirst;
            }
        }

        public string CurrentFilteringType
        {
            get { return _currentFilteringType; }
            set
            {
                _currentFilteringType = value;
                OnPropertyChanged("CurrentFilteringType");
            }
        }


        #endregion

        #region Constructors

        public TopNormalListViewModel(AStoreSeeAllListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            // This same object is mutated later by the filter commands, so every reload reflects
            // the latest Status.
            _currentArgument = args;
            CurrentFilteringType = args.Status;
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.topProductList && e.RequestID == _requestID)
            {
                // Cleared first, so a null or wrong-typed model leaves the list empty instead of
                // showing the previous results.
                ProductList = null;
                if (e.Model != null && e.Model is ProductList)
                {
                    var products = e.Model as ProductList;
                    ProductList = products;
                }
                // Base handling runs only for matching responses; other events are ignored.
                base.OnModelLoaded(sender, e);
            }
        }
        #endregion

        #region Methods

        private void OnTopFreeSelected(object param)
        {
            CurrentFilteringType = "02";
            // The cast succeeds for the constructor's argument; the Status is updated in place so
            // the next LoadModel carries "02".
            var freeArgs = this._currentArgument as AStoreSeeAllListRequestArgs;
            if (freeArgs != null)
            {
                freeArgs.Status = CurrentFilteringType;
            }
            // Scroll isn't worked by data binding in list empty
            ProductList = this.EmptyProductList;
            // LoadModel reads _currentArgument, so the Status must be updated before this call.
            LoadModel();
        }

        private void OnTopPaidSelected(object param)
        {
            // Mirrors the free path with "03"; the order is the same: update the status, replace
            // the list, then reload.
            CurrentFilteringType = "03";
            var paidArgs = this._currentArgument as AStoreSeeAllListRequestArgs;
            if (paidArgs != null)
            {
                paidArgs.Status = CurrentFilteringType;
            }
            // Scroll isn't worked by data binding in list empty
            ProductList = this.EmptyProductList;
            LoadModel();
        }


        #endregion
    }
}
