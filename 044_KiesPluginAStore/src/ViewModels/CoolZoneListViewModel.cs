/*
 * Backs a tabbed, paged product list. InitStoreTabList builds the visible tabs from
 * StoreCommon.StoreTabList for the current device and picks the active tab. It writes that tab's
 * TabSeq into the shared request argument, plus page 1 when _isDefaultPageNo is set. LoadModel
 * rebuilds the tabs every time and requests products only when a tab was chosen; otherwise it
 * shows an empty list. Paging clears _isDefaultPageNo so the rebuild keeps the chosen page, while
 * tab changes and each finished load set it back.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;
using System.Collections.ObjectModel;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class CoolZoneListViewModel : PageRegionViewModelBase, IAStorePageArgsInit
    {
        #region Needed Properties/Field
		/// <summary>
		/// Tells InitStoreTabList whether to reset paging to page 1. Only the paging command clears
		/// it, and every matching load reply restores it.
		/// </summary>
		private bool _isDefaultPageNo = true;
        private ProductList _products;
        private ObservableCollection<StoreTab> _storeTabListItems;
		private string _currentPageNumber = string.Empty;
        private string _currentTabSeq = string.Empty;

        public ProductList ProductList
        {
            get { return _products; }
            set { _products = value;
            OnPropertyChanged("ProductList");
            }
        }

        public ObservableCollection<StoreTab> StoreTabListItems
        {
            get { return _storeTabListItems; }
            set { _storeTabListItems = value;
            OnPropertyChanged("StoreTabListItems");
            }
        }

        public string CurrentTabSeq
        {
            get { return _currentTabSeq; }
            set { _currentTabSeq = value;
            OnPropertyChanged("CurrentTabSeq");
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
        private RelayCommand _selectStoreTabCommand;
        private RelayCommand _listPagingChangedCommand;
        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                    _listPagingChangedCommand = new RelayCommand(param => this.OnListPagingChanged(param));

                return _listPagingChangedCommand;
            }
        }
        public ICommand SelectStoreTabCommand
        {
            get
            {
                if (_selectStoreTabCommand == null)
                {
                    _selectStoreTabCommand = new RelayCommand(param => this.OnSelectStoreTab(param));
                }

                return _selectStoreTabCommand;
            }
        }
        #endregion
        #endregion

        #region Overriden members
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.mainProductList &&
                e.RequestID == _requestID)
            {
                // Cleared first so that a reply without a usable model, or one arriving while no
                // tabs are available, leaves the list null rather than stale.
                ProductList = null;

                // Products are kept only when at least one tab is shown, since a list without a
                // selectable tab would not match any tab.
                if (e.Model != null &&
                    e.Model is ProductList && StoreTabListItems != null && StoreTabListItems.Count > 0)
                {
                    ProductList = e.Model as ProductList;
                }

				// Restores the default so a later rebuild, such as the one in a tab change's
				// LoadModel, starts again at page 1. The paging command clears it just before its
				// own load.
				_isDefaultPageNo = true;

                base.OnModelLoaded(sender, e);
            }
        }

        protected override void OnDispose()
        {
            // Releases both bound collections and raises their change notifications.
            StoreTabListItems = null;
            ProductList = null;
        }
        #endregion

        #region Constructor
        public CoolZoneListViewModel(AStoreMainProductListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            _currentArgument = args;

            // Tabs are built here so CurrentTabSeq and the argument's TabSeq are set before the
            // first load.
            InitStoreTabList();          
        }
        #endregion

        #region IAStorePageArgsInit Interface member
        public void ArgsInit()
        {
            AStoreProductListRequestArgs args = _currentArgument as AStoreProductListRequestArgs;
            
            if (args != null)
            {
                // A null or differently typed argument leaves paging untouched.
                CurrentPageNumber = args.PageNo = "1";
            }
        }
        #endregion

        #region UtilityMethod
        public override void LoadModel()
        {
            // Tabs and products are cleared and rebuilt on every load, so a change of selected
            // device or store tab list shows up on the next reload.
            StoreTabListItems = null;
            ProductList = null;

            InitStoreTabList();

            // A product request needs a chosen tab. If no tab matches the device group,
            // CurrentTabSeq is empty and the page gets an empty list instead of a request.
            if (StoreTabListItems != null && !string.IsNullOrEmpty(CurrentTabSeq))
            {
				IsLoading = true;
                base.LoadModel();
            }
            else
            {
                // A non-null list with no products is set here, and IsLoading is left unchanged.
                ProductList = new ProductList { Products = new System.Collections.Generic.List<Product>() };
            }
        }

        private void InitStoreTabList()
        {
            StoreTabListItems = null;
            
            string firstTabSeq = string.Empty;
            string selectedTabSeq = string.Empty;

            ObservableCollection<StoreTab> allStoreTabs = 
                Controllers.Utils.AStoreCollectionUtil.ToObservableCollection<StoreTab>(StoreCommon.StoreTabList);

            ObservableCollection<StoreTab> availableStoreTabs = new ObservableCollection<StoreTab>();

            foreach (StoreTab tab in allStoreTabs)
            {
                
                // Tab sequences "0" through "4" are never offered on this page; every other tab
                // goes through the device-group check.
                if (tab.TabSeq != "0" &&
                    tab.TabSeq != "1" &&
                    tab.TabSeq != "2" &&
                    tab.TabSeq != "3" &&
                    tab.TabSeq != "4")
                {
                
                    // Read from the Manager for each tab, so the Manager must be non-null whenever
                    // tabs are built.
                    bool isNoDevice = ManagedViewModelBase.Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.NoSelectedPhone;

                    if (isNoDevice)
                    {
                        // With no phone selected, a tab is kept only when its AvailableDeviceGroup
                        // contains the substring "All"; an empty group hides it.
                        if (!string.IsNullOrEmpty(tab.AvailableDeviceGroup) &&
                            tab.AvailableDeviceGroup.Contains("All"))
                        {
                            availableStoreTabs.Add(tab);
                            // If the incoming argument already names this tab, that tab is
                            // remembered as the selection, so a requested tab survives the rebuild
                            // while it is still available.
                            AStoreMainProductListRequestArgs prdListArgs = _currentArgument as AStoreMainProductListRequestArgs;

                            if (prdListArgs != null && prdListArgs.TabSeq == tab.TabSeq)
                            {
                                selectedTabSeq = tab.TabSeq;
                            }
                        }
                    }
                    else
                    {
                        // With a phone selected, a tab is kept when its AvailableDeviceGroup
                        // contains the selected device group ID as a substring. For example, group
                        // "A,B" matches ID "B".
                        string foundDeviceGrpID = ManagedViewModelBase.Manager.CurrentSelectedDeviceGrpID;

                        if (!string.IsNullOrEmpty(tab.AvailableDeviceGroup) &&
                           tab.AvailableDeviceGroup.Contains(foundDeviceGrpID))
                        {
                            availableStoreTabs.Add(tab);
                            AStoreMainProductListRequestArgs prdListArgs = _currentArgument as AStoreMainProductListRequestArgs;

                            if (prdListArgs != null && prdListArgs.TabSeq == tab.TabSeq)
                            {
                                selectedTabSeq = tab.TabSeq;
                            }
                        }
                    }
                }
            }

            StoreTabListItems = availableStoreTabs;

            if (availableStoreTabs.Count > 0)
            {
                firstTabSeq = availableStoreTabs[0].TabSeq;
            }

            // Going through null clears the bound value before the final one is set, so even an
            // unchanged sequence is applied as a fresh value.
            CurrentTabSeq = null;

            // The previously requested tab wins when it is still available. Otherwise the first
            // available tab is used, or an empty string when there are none.
            if (!string.IsNullOrEmpty(selectedTabSeq))
            {
                CurrentTabSeq = selectedTabSeq;
            }
            else
            {
                CurrentTabSeq = firstTabSeq;
            }

            AStoreMainProductListRequestArgs args = _currentArgument as AStoreMainProductListRequestArgs;

            if (args != null)
            {
                // The chosen sequence becomes the request's TabSeq. With _isDefaultPageNo true,
                // paging also restarts at "1"; after a paging command the chosen page is kept.
                args.TabSeq = CurrentTabSeq;

                if (_isDefaultPageNo)
                    args.PageNo = CurrentPageNumber = "1";
            }  
        }
        #endregion

        #region Event handlers
        private void OnListPagingChanged(object param)
        {
            string pageToMove = param as string;

            if (!string.IsNullOrEmpty(pageToMove))
            {
                AStoreMainProductListRequestArgs args = _currentArgument as AStoreMainProductListRequestArgs;
                if (args != null)
                {
                    // The page is written before LoadModel, and _isDefaultPageNo is cleared, so
                    // the tab rebuild keeps it. For example, moving to "4" requests page 4 of the
                    // current tab.
                    args.PageNo = CurrentPageNumber = pageToMove;
					_isDefaultPageNo = false;
					LoadModel();
                }
            }
        }

        private void OnSelectStoreTab(object param)
        {
            System.Windows.Controls.SelectionChangedEventArgs selArgs =
                param as System.Windows.Controls.SelectionChangedEventArgs;

            StoreTab currentSelectedTab = null;
            StoreTab removedSelectedTab = null;

            // Only selection changes that add an item are handled; any other parameter is ignored.
            if (selArgs != null && selArgs.AddedItems.Count > 0)
            {
                currentSelectedTab = selArgs.AddedItems[0] as StoreTab;

                // When nothing was removed, as on an initial selection, a new StoreTab is used for
                // the removed side. It never equals the added tab by reference, so the change goes
                // through.
                if (selArgs.RemovedItems.Count == 0)
                {
                    removedSelectedTab = new StoreTab();
                }
                else
                {
                    removedSelectedTab = selArgs.RemovedItems[0] as StoreTab;
                }

                if (currentSelectedTab != null &&
                    removedSelectedTab != null &&
                    currentSelectedTab != removedSelectedTab)
                {
                    AStoreMainProductListRequestArgs args = _currentArgument as AStoreMainProductListRequestArgs;

                    // Reselecting the tab that is already current does not reload.
                    if (args != null && CurrentTabSeq != currentSelectedTab.TabSeq)
                    {
                        // Cleared and then set so the binding receives a fresh value. The request
                        // then moves to the new tab, and the reload restarts at page 1.
                        CurrentTabSeq = null;
                        CurrentTabSeq = currentSelectedTab.TabSeq;

                        args.TabSeq = CurrentTabSeq;
						_isDefaultPageNo = true;
						LoadModel();
                    }
                }
            }
        }
        #endregion
    }
}
