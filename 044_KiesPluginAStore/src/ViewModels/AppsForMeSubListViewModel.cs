/*
 * Drives a small embedded product list. An item click opens product details, and a see-all command
 * navigates to the full page. Loading happens only when AStoreUtil.IsSmartAvailable() and
 * StoreCommon.IsAgreeRecommend both hold; otherwise ListItems and IsLoading stay as they are.
 * Results arrive through OnModelLoaded, filtered by service type and _requestID. Activate retries
 * the load when the item was already activated once and is still marked as loading.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using System.Windows.Input;
using System.Windows;
using Kies.Plugin.AStore.Properties;
using System.Windows.Threading;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class AppsForMeSubListViewModel : PageItemViewModelBase
    {
        #region Fields
        private ProductList _productListItems;
        private RelayCommand _itemClickCommand;
        private RelayCommand _seeAllClickCommand;
        #endregion

        #region Properties
        public ICommand ItemClickCommand
        {
            get
            {
                if (_itemClickCommand == null)
                    _itemClickCommand = new RelayCommand(param => this.OnItemClick(param));

                return _itemClickCommand;
            }
        }
   
        public ICommand SeeAllClickCommand
        {
            get
            {
                // The command is created only once a Manager exists, and until then this getter
                // returns null. Its can-execute test reads the store state on every query, so
                // see-all is enabled only while the store is initialized.
                if (_seeAllClickCommand == null && ManagedViewModelBase.Manager != null)
                    _seeAllClickCommand = new RelayCommand(param => this.OnSeeAllClick(param),
                        param => ManagedViewModelBase.Manager.CurrentStoreState == StoreState.StoreInitialized);

                return _seeAllClickCommand;
            }
        }

        public ProductList ListItems
        {
            get { return _productListItems; }
            set
            {
                _productListItems = value;
                OnPropertyChanged("ListItems");
            }
        }
        #endregion

        #region Overriden members
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Replies for other services or other request IDs are ignored entirely, including the
            // base handler.
            if (e.ServiceType == AStoreServiceRequest.mainProductList &&
                e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is ProductList)
                {
                    ListItems = e.Model as ProductList;
                }

                base.OnModelLoaded(sender, e);
            }
        }


        public override void LoadModel()
        {
            
            // When either condition fails nothing is requested, so the list is not cleared and
            // IsLoading keeps its earlier value.
            if (AStoreUtil.IsSmartAvailable() && StoreCommon.IsAgreeRecommend)
            {
                ListItems = null;
                IsLoading = true;
                base.LoadModel();
            }
        }

        public override void Activate()
        {
            // Only a repeat activation, per _isActivatedOnce, that finds IsLoading still true
            // starts a new LoadModel, and this happens before the base Activate runs.
            if (_isActivatedOnce && IsLoading)
                LoadModel();

            base.Activate();
        }


        protected override void OnDispose()
        {
            // Drops the list reference and raises ListItems so bound views let go of it.
            ListItems = null;
        }


        #endregion
        
        #region Constructor
        public AppsForMeSubListViewModel(ManagedViewModelBase parentRegionViewModel, AStoreManagedArgs args)
        {
            // Only the arguments are kept, stored as _currentArgument for later loads.
            _currentArgument = args;
        }
        #endregion

        #region Event handlers
        private void OnItemClick(object param)
        {
            GoToDetailView(param);
        }

        private void OnSeeAllClick(object sender)
        {
			// The two navigations differ only in the fourth constructor argument, chosen by
			// StoreCommon.IsGlobalFree. Both pass Settings.Default.SeeAllListCount and the same
			// other values.
			if (!StoreCommon.IsGlobalFree)
				Navigate(PageName.MainAppsForMeSeeAll,
                    new AStoreMainProductListRequestArgs("AppsForMe", Settings.Default.SeeAllListCount, "1", "01", "06", "0"));
			else
				Navigate(PageName.MainAppsForMeSeeAll,
                    new AStoreMainProductListRequestArgs("AppsForMe", Settings.Default.SeeAllListCount, "1", "02", "06", "0"));

        }
        #endregion
    }
}
