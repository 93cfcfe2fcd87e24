using System;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
	/// <summary>
	/// Main store screen model: owns the child view models, rebuilds them on plugin initialization
	/// and releases them on dispose.
	/// </summary>
	public class AStoreMainViewModel : ManagedViewModelBase, IAStoreModelLoadable
    {
        private NavigationViewModel _navigationVM;
        public NavigationViewModel NavigationVM
        {
            get
            {
                return _navigationVM;
            }
            set
            {
                _navigationVM = value;
                OnPropertyChanged("NavigationVM");
            }
        }

        private SelectPhoneControlViewModel _selectPhoneVM;
        public SelectPhoneControlViewModel SelectPhoneVM
        {
            get
            {
                return _selectPhoneVM;
            }
            set
            {
                _selectPhoneVM = value;
                OnPropertyChanged("SelectPhoneVM");
            }
        }

        private SearchBoxControlViewModel _searchBoxVM;
        public SearchBoxControlViewModel SearchBoxVM
        {
            get
            {
                return _searchBoxVM;
            }
            set
            {
                _searchBoxVM = value;
                OnPropertyChanged("SearchBoxVM");
            }
        }
        private SideMenuViewModel _sideMenuVM;
        public SideMenuViewModel SideMenuVM
        {
            get
            {
                return _sideMenuVM;
            }
            set
            {
                _sideMenuVM = value;
                OnPropertyChanged("SideMenuVM");
            }
        }

        PageFrameViewModel _pageFrameVM;
        public PageFrameViewModel PageFrameVM
        {
            get
            {                
                return _pageFrameVM;
            }
            set
            {
                _pageFrameVM = value;
                OnPropertyChanged("PageFrameVM");
            }
        }


       
        DownloadStatusViewModel _downloadStatusVM;
        public DownloadStatusViewModel DownloadStatusVM
        {
            get
            {
                return _downloadStatusVM;
            }
            set
            {
                _downloadStatusVM = value;
                OnPropertyChanged("DownloadStatusVM");
            }
        }

        MyDownloadsViewModel _myDownloadsVM;
        public MyDownloadsViewModel MyDownloadVM
        {
            get
            {
                return _myDownloadsVM;
            }
            set
            {
                _myDownloadsVM = value;
                OnPropertyChanged("MyDownloadVM");
            }
        }

        /// <summary>
        /// Index 0 is the store tab and 1 is My Downloads; the tab-change handler casts TabTypes to
        /// this index, so the enum order must match.
        /// </summary>
        int _selectedTabIndex = 0;
        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            // Setting 1 reloads My Downloads, so _myDownloadsVM must already exist before the tab
            // is switched.
            set
            {
                _selectedTabIndex = value;
                if (_selectedTabIndex == 1)
                {//my downloads
                    SelectedMyDownloadView = true;
                    _myDownloadsVM.ReloadModel();
                }
                else
                {
                    SelectedMyDownloadView = false;
                }
                OnPropertyChanged("SelectedTabIndex");
            }
        }
       private bool _selectedMyDownloadView;
        public bool SelectedMyDownloadView
        {
            get { return _selectedMyDownloadView; }
            set { _selectedMyDownloadView = value; OnPropertyChanged("SelectedMyDownloadView"); }
        }
        /// <summary>
        /// Asks for common store data for the current GALSAREN; OnModelLoaded handles the reply.
        /// </summary>
        public void LoadModel()
        {
            this.DoJob(AStoreManagerJob.LoadModel, new AStoreGalsarenInfoRequestArgs(Manager.CurrentGALSAREN));
        }

        public AStoreMainViewModel()
        {
        }

        /// <summary>
        /// Runs on every plugin initialization: the old children and download manager state are
        /// disposed before new ones replace them, so a second call leaves no live leftovers.
        /// </summary>
        private void InitializeStoreViewModel()
        {
            if (_navigationVM != null)
                _navigationVM.Dispose();
            if (_selectPhoneVM != null)
                _selectPhoneVM.Dispose();
            if (_searchBoxVM != null)
                _searchBoxVM.Dispose();
            if (_sideMenuVM != null)
                _sideMenuVM.Dispose();
            if (_pageFrameVM != null)
                _pageFrameVM.Dispose();
            if (_downloadStatusVM != null)
                _downloadStatusVM.Dispose();             
            if (_myDownloadsVM != null)
                _myDownloadsVM.Dispose();             

            // Cleared before the new status and downloads models are registered below, so the
            // manager only ever holds the current instances.
            DownloadManager.Dispose();

            NavigationVM = new NavigationViewModel();
            SelectPhoneVM = new SelectPhoneControlViewModel();
            SearchBoxVM = new SearchBoxControlViewModel();
            SideMenuVM = new SideMenuViewModel();
            PageFrameVM = new PageFrameViewModel();
            DownloadStatusVM = new DownloadStatusViewModel();
            
            // Must be registered after DownloadStatusVM is assigned, or the manager would hold the
            // disposed instance.
            DownloadManager.SetDownloadStatusViewModel(DownloadStatusVM);
           
            MyDownloadVM = new MyDownloadsViewModel();
            DownloadManager.SetMyDownloadsViewModel(MyDownloadVM);

            // Activation comes only after every child exists and is registered, so no child starts
            // before its siblings or the download manager are ready.
            if (_navigationVM != null)
                _navigationVM.Activate();
            if (_selectPhoneVM != null)
                _selectPhoneVM.Activate();
            if (_searchBoxVM != null)
                _searchBoxVM.Activate();
            if (_sideMenuVM != null)
                _sideMenuVM.Activate();
            if (_pageFrameVM != null)
                _pageFrameVM.Activate();
            if (_downloadStatusVM != null)
                _downloadStatusVM.Activate();          
            if (_myDownloadsVM != null)
                _myDownloadsVM.Activate();            
        }

        private void Manager_PlguinInitialized(object sender, EventArgs e)
        {
            this.InitializeStoreViewModel();           
        }

        private void AstoreManager_TabChanging(object sender, ChangingTabArgs e)
        {
            // Setting the index already reloads My Downloads when it is tab 1, so choosing
            // MyDownloads leads to a second ReloadModel call below.
            SelectedTabIndex = (int)e.CurrentTabType;
            switch (e.CurrentTabType)
            {
                case TabTypes.ApplicationStore:
                    {
                    }
                    break;
                case TabTypes.MyDownloads:
                    {
                        _myDownloadsVM.ReloadModel();
                    }
                    break;
            }
        }

        private void AstoreManager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            // My Downloads is marked stale on every phone change, even when the event asks for no
            // reload.
            _myDownloadsVM.NeedReload = true;
            if (!e._needReload)
                return;
            
            switch (_selectedTabIndex)
            {
                case 0:
                    {
                       
                    }
                    break;
                case 1:
                    {
                        
                    }
                    break;
            }
        }

        private void Manager_PageNavigated(object sender, NavigatingPageArgs e)
        {
            // Any page navigation brings the view back to the store tab; the check skips a
            // redundant change notification.
            if (SelectedTabIndex != 0)
                SelectedTabIndex = 0;
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only the common store reply to this model's own request goes on; other services,
            // model types or request IDs are ignored.
            if (e.ServiceType != AStoreServiceRequest.storeCommonEx2)
                return;
            if (!(e.Model is StoreCommon))
                return;

            if (!(e.RequestID == _requestID))
                return;
            // Side menu and phone picker are loaded only after common data arrives, since they are
            // expected to depend on it.
            if (_sideMenuVM != null)            
                _sideMenuVM.LoadModel();            
            if (_selectPhoneVM != null)
                _selectPhoneVM.LoadModel();

            // The disclaimer check runs after the children are loaded and before the base
            // notification.
            DoJob(AStoreManagerJob.NeedCheckDisclaimer);
            base.OnModelLoaded(sender, e);
        }

        /// <summary>
        /// Popup and flash frame models are released as well as the children, and each field is
        /// nulled so a repeated dispose does nothing.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_layerPopupVM != null)
            {
                _layerPopupVM.Dispose();
                _layerPopupVM = null;
            }
            if (_flashFrameVM != null)
            {
                _flashFrameVM.Dispose();
                _flashFrameVM = null;
            }

            if (_navigationVM != null)
            {
                _navigationVM.Dispose();
                _navigationVM = null;
            }
            if (_selectPhoneVM != null)
            {
                _selectPhoneVM.Dispose();
                _selectPhoneVM = null;
            }
            if (_searchBoxVM != null)
            {
                _searchBoxVM.Dispose();
                _searchBoxVM = null;
            }
            if (_sideMenuVM != null)
            {
                _sideMenuVM.Dispose();
                _sideMenuVM = null;
            }
            if (_pageFrameVM != null)
            {
                _pageFrameVM.Dispose();
                _pageFrameVM = null;
            }            
            if (_downloadStatusVM != null)
            {
                _downloadStatusVM.Dispose();
                _downloadStatusVM = null;
            }          
            if (_myDownloadsVM != null)
            {
                _myDownloadsVM.Dispose();
                _myDownloadsVM = null;
            }           
            DownloadManager.Dispose();
        }

        /// <summary>
        /// Subscribes to manager events; DeActivate removes the same handlers, so each call here
        /// needs a matching DeActivate to avoid duplicate handling.
        /// </summary>
        public override void Activate()
        {
            if(Manager != null)
            {
                Manager.PlguinInitialized += new EventHandler<EventArgs>(Manager_PlguinInitialized);
                Manager.PageNavigated += new EventHandler<NavigatingPageArgs>(Manager_PageNavigated);
                Manager.TabChanging += new EventHandler<ChangingTabArgs>(AstoreManager_TabChanging);
                Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(AstoreManager_SelectedPhoneChanged);
                Manager.LayerPopupOpen += new EventHandler<LayerPopupArgs>(Manager_LayerPopupOpen);
                Manager.LayerPopupClose += new EventHandler<CloseLayerPopupArgs>(Manager_LayerPopupClose);
                Manager.FlashFrameOpen += new EventHandler<FlashFrameArgs>(Manager_FlashFrameOpen);
                Manager.FlashFrameClose += new EventHandler<EventArgs>(Manager_FlashFrameClose);
            }          
            base.Activate();
        }

        public override void DeActivate()
        {
            if (Manager != null)
            {
                // A new delegate still unsubscribes because delegates with the same target and
                // method compare equal.
                Manager.PlguinInitialized -= new EventHandler<EventArgs>(Manager_PlguinInitialized);
                Manager.PageNavigated -= new EventHandler<NavigatingPageArgs>(Manager_PageNavigated);
                Manager.TabChanging -= new EventHandler<ChangingTabArgs>(AstoreManager_TabChanging);
                Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(AstoreManager_SelectedPhoneChanged);
                Manager.LayerPopupOpen -= new EventHandler<LayerPopupArgs>(Manager_LayerPopupOpen);
                Manager.LayerPopupClose -= new EventHandler<CloseLayerPopupArgs>(Manager_LayerPopupClose);
                Manager.FlashFrameOpen -= new EventHandler<FlashFrameArgs>(Manager_FlashFrameOpen);
                Manager.FlashFrameClose -= new EventHandler<EventArgs>(Manager_FlashFrameClose);
               }
            // Children are deactivated but kept; they are disposed only by OnDispose or the next
            // initialization.
            if (_navigationVM != null)
                _navigationVM.DeActivate();
            if (_selectPhoneVM != null)
                _selectPhoneVM.DeActivate();
            if (_searchBoxVM != null)
                _searchBoxVM.DeActivate();
            if (_sideMenuVM != null)
                _sideMenuVM.DeActivate();
            if (_pageFrameVM != null)
                _pageFrameVM.DeActivate();
            if (_downloadStatusVM != null)
                _downloadStatusVM.DeActivate(); 
            if (_myDownloadsVM != null)
                _myDownloadsVM.DeActivate();           
            
            base.DeActivate();
        }

        /// <summary>
        /// Toggles between the two tabs.
        /// </summary>
        private void OnMoveDetailInfoView()
        {
            if (SelectedMyDownloadView)
                SelectedTabIndex = 0; // go to AStore
            else
                SelectedTabIndex = 1; // go to My Downloads
       
        }
            
        private LayerPopupViewModelBase _layerPopupVM;
        public LayerPopupViewModelBase LayerPopupVM
        {
            get
            {
                return _layerPopupVM;
            }
            set
            {
                _layerPopupVM = value;
                OnPropertyChanged("LayerPopupVM");
            }
        }

        private void Manager_LayerPopupOpen(object sender, LayerPopupArgs e)
        {
            // The cast throws if the popup is not a LayerPopupViewModelBase.
            LayerPopupViewModelBase layerPopupVM = (LayerPopupViewModelBase)e.LayerPopupVM;

            // Top popups use their own slot so they can show over a normal popup without replacing
            // it.
            if (layerPopupVM.PopupType == LayerPopupType.Top)
            {
                LayerPopupTopVM = layerPopupVM;
                return;
            }
            LayerPopupVM = layerPopupVM;
        }

        private void Manager_LayerPopupClose(object sender, CloseLayerPopupArgs e)
        {
            // Closing clears only the slot for the given type; the other popup stays open.
            if (e.LayerPopupType == LayerPopupType.Top)
            {
                LayerPopupTopVM = null;
                return;
            }
            LayerPopupVM = null;
        }

        private LayerPopupViewModelBase _layerPopupTopVM;
        public LayerPopupViewModelBase LayerPopupTopVM
        {
            get
            {
                return _layerPopupTopVM;
            }
            set
            {
                _layerPopupTopVM = value;
                OnPropertyChanged("LayerPopupTopVM");
            }
        }

        private StoreViewModelBase _flashFrameVM;
        public StoreViewModelBase FlashFrameVM
        {
            get
            {
                return _flashFrameVM;
            }
            set
            {
                _flashFrameVM = value;
                OnPropertyChanged("FlashFrameVM");
            }
        }

        /// <summary>
        /// Only one flash frame is shown at once; opening another replaces the current one without
        /// disposing it.
        /// </summary>
        private void Manager_FlashFrameOpen(object sender, FlashFrameArgs e)
        {
            FlashFrameVM = e.FlashFrameVM;
        }

        private void Manager_FlashFrameClose(object sender, EventArgs e)
        {
            FlashFrameVM = null;
        }
    }
}
