/*
 * Backs a paged product list page. The page number is kept in two places: CurrentPageNumber for
 * binding and the request argument's PageNo. Every page change writes both before reloading.
 * LoadModel clears the old list and raises IsLoading before calling the base load. OnModelLoaded
 * then takes only main-product-list replies whose RequestID matches _requestID, so replies to
 * other requests are dropped. ArgsInit resets paging to the first page, and a second command opens
 * an informational layer popup.
 */
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class AppsForMeListViewModel : PageRegionViewModelBase, IAStorePageArgsInit
    {
        #region Needed Properties/Field
        private ProductList _products;
		/// <summary>
		/// Starts empty rather than null; the constructor replaces it with the argument's PageNo
		/// when arguments are given.
		/// </summary>
		private string _currentPageNumber = string.Empty;
        public ProductList ProductList
        {
            get { return _products; }
            set { _products = value;
            OnPropertyChanged("ProductList");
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

        #region Command
        private RelayCommand _listPagingChangedCommand;
        public ICommand ListPagingChangedCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance.
                if (_listPagingChangedCommand == null)
                    _listPagingChangedCommand = new RelayCommand(param => this.OnListPagingChanged(param));

                return _listPagingChangedCommand;
            }
        }
        private RelayCommand _aboutAppsForMeCommnad;
        public ICommand AboutAppsForMeCommnad
        {
            get
            {
                if (_aboutAppsForMeCommnad == null)
                {
                    _aboutAppsForMeCommnad = new RelayCommand(param => this.OnAboutAppsForMe(param));
                }
                return _aboutAppsForMeCommnad;
            }
        }
        #endregion
        #endregion

        #region IAStorePageArgsInit Interface member
        public void ArgsInit()
        {
            // A null or differently typed argument makes the reset do nothing.
            AStoreProductListRequestArgs args = _currentArgument as AStoreProductListRequestArgs;

            if (args != null)
            {
                // The chained assignment writes "1" into the request argument and then raises the
                // bound page number with the same value, so the next load starts at page 1.
                CurrentPageNumber = args.PageNo = "1";
            }
        }
        #endregion  

        #region Overriden members
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Both checks are needed because other view models here react to the same service
            // type; the request ID picks out this instance's reply. A reply that does not match
            // also skips the base handler.
            if (e.ServiceType == AStoreServiceRequest.mainProductList &&
                e.RequestID == _requestID)
            {
                // A matching reply with a null or non-ProductList model leaves ProductList as it
                // is, which is null after LoadModel, but still reaches the base handler.
                if (e.Model != null &&
                    e.Model is ProductList)
                {
                    ProductList = e.Model as ProductList;
                }

                base.OnModelLoaded(sender, e);
            }
        }
        public override void LoadModel()
        {
            // Clearing first means no stale page stays bound while the new one loads.
            ProductList = null;
            IsLoading = true;
            base.LoadModel();
        }
        #endregion

        #region Constructor
        public AppsForMeListViewModel(AStoreMainProductListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            _currentArgument = args;

            if (args != null)
            {
                CurrentPageNumber = args.PageNo;
            }
        }
        #endregion
               
        #region Event handlers
        private void OnListPagingChanged(object param)
        {
            string pageToMove = param as string;

            // Null, non-string or empty parameters are ignored, so the command never reloads
            // without a target page.
            if (!string.IsNullOrEmpty(pageToMove))
            {
                AStoreMainProductListRequestArgs args = _currentArgument as AStoreMainProductListRequestArgs;

                if (args != null)
                {
                    // The page goes into the argument before LoadModel so the reload asks for it.
                    // For example, param "3" sets both PageNo and CurrentPageNumber to "3".
                    args.PageNo = CurrentPageNumber = pageToMove;
                    LoadModel();
                }
            }
        }
        private void OnAboutAppsForMe(object param)
        {
            OpenLayerPopup(LayerPopupName.AboutAppsForMe);
        }
        #endregion
    }
}
