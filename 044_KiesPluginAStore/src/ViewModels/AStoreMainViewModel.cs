/*
 * Acts as the root view model of the store plugin: it owns the child view models for navigation,
 * phone selection, search, categories, top menu, page frame, download status and the downloads
 * list, and exposes each as a notifying property for binding. Activate subscribes to the manager's
 * events, a plugin-initialized event rebuilds every child, and LoadModel starts a store-init job
 * whose matching response makes the children load and checks the disclaimer. Tab, page and phone
 * events keep the selected tab and the downloads list in step, while popup and flash-frame events
 * fill or clear the overlay slots. DeActivate unsubscribes and deactivates the children, and
 * OnDispose disposes them along with the download manager.
 */
using System;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.MVVM;
using System.Windows.Input;
using Kies.Plugin.AStore.Interfaces;
using System.Windows;
using Kies.Plugin.AStore.Controllers.Commons;


namespace Kies.Plugin.AStore.ViewModels
{
    public partial class AStoreMainViewModel : ManagedViewModelBase, IAStoreModelLoadable
    {
        /// <summary>
        /// Result callback that SetAppsForMe hands to the message-box popup it opens.
        /// </summary>
        MessageBoxLayerPopupResultEventHandler test;




        public AStoreMainViewModel() : base()
        {
        }

        #region Private Variables

        /// <summary>
        /// Index of the visible tab; the setter treats 1 as the downloads tab and every other value
        /// as the store side.
        /// </summary>
        private int _selectedTabIndex;
        private bool _selectedMyDownloadView;
        private NavigationViewModel _navigationVM;
        private SelectPhoneControlViewModel _selectPhoneVM;
        private SearchBoxControlViewModel _searchBoxVM;
        private CategoryViewModel _categoryVM;
        private TopMyMenuViewModel _topMyMenuVM;
        private PageFrameViewModel _pageFrameVM;
        private DownloadStatusViewModel _downloadStatusVM;
        private MyDownloadsViewModel _myDownloadsVM;

        /// <summary>
        /// General overlay slot, which receives any popup whose type is not Top, Middle or Cover;
        /// the three fields below hold one popup each for those types, so several overlays can be
        /// shown at once.
        /// </summary>
        private LayerPopupViewModelBase _layerPopupVM;
        private LayerPopupViewModelBase _layerPopupMiddleVM;
        private LayerPopupViewModelBase _layerPopupTopVM;
        private LayerPopupViewModelBase _layerPopupCoverVM;

        /// <summary>
        /// Holds the view model of the flash frame while it is open and is null after the manager's
        /// close event.
        /// </summary>
        private StoreViewModelBase _flashFrameVM;

        #endregion
        #region Commands

        private RelayCommand _setAppsForMeCommand;
        public ICommand SetAppsForMeCommand
        {
            get
            {
                // Builds the command on first access and reuses it afterwards, so every binding
                // shares one instance.
                if (_setAppsForMeCommand == null)
                    _setAppsForMeCommand = new RelayCommand(param => this.SetAppsForMe(param));
                return _setAppsForMeCommand;
            }
        }

        #endregion
        #region Properties

        public bool SelectedMyDownloadView
        {
            get
            {
                return _selectedMyDownloadView;
            }

            set
            {
                _selectedMyDownloadView = value;
                OnPropertyChanged("SelectedMyDownloadView");
            }
        }

        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }

            set
            {
                // The field is stored before the branch so that code reacting to the
                // SelectedMyDownloadView notification already sees the new index.
                _selectedTabIndex = value;

                // Selecting index 1 shows the downloads view and reloads its list each time. Index
                // 0 or any other value hides it. For example, setting 2 leaves
                // SelectedMyDownloadView false. The reload dereferences _myDownloadsVM, so it
                // needs InitializeStoreViewModel to have run first.
                if (_selectedTabIndex == 1)
                {
                    this.SelectedMyDownloadView = true;
                    _myDownloadsVM.ReloadModel();
                }
                else
                {
                    this.SelectedMyDownloadView = false;
                }
                OnPropertyChanged("SelectedTabIndex");
            }
        }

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

        public CategoryViewModel CategoryVM
        {
            get
            {
                return _categoryVM;
            }

            set
            {
                _categoryVM = value;
                OnPropertyChanged("CategoryVM");
            }
        }

        public TopMyMenuViewModel TopMyMenuVM
        {
            get
            {
                return _topMyMenuVM;
            }

            set
            {
                _topMyMenuVM = value;
                OnPropertyChanged("TopMyMenuVM");
            }
        }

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

        public MyDownloadsViewModel MyDownloadVM
        {
            get
            {
                return _myDownloadsVM;
            }

            set
            {
                // The notification is raised under the name MyDownloadVM, which matches this
                // property rather than the field, so bindings must use that name.
                _myDownloadsVM = value;
                OnPropertyChanged("MyDownloadVM");
            }
        }

        public LayerPopupViewModelBase LayerPopupVM
        {
            get { return _layerPopupVM; }
            set
            {
                _layerPopupVM = value;
                OnPropertyChanged("LayerPopupVM");
            }
        }

        public LayerPopupViewModelBase LayerPopupMiddleVM
        {
            get { return _layerPopupMiddleVM; }
            set
            {
                _layerPopupMiddleVM = value;
                OnPropertyChanged("LayerPopupMiddleVM");
            }
        }

        public LayerPopupViewModelBase LayerPopupTopVM
        {
            get { return _layerPopupTopVM; }
            set
            {
                _layerPopupTopVM = value;
                OnPropertyChanged("LayerPopupTopVM");
            }
        }

        public LayerPopupViewModelBase LayerPopupCoverVM
        {
            get { return _layerPopupCoverVM; }
            set
            {
                _layerPopupCoverVM = value;
                OnPropertyChanged("LayerPopupCoverVM");
            }
        }

        public StoreViewModelBase FlashFrameVM
        {
            get { return _flashFrameVM; }
            set
            {
                _flashFrameVM = value;
                OnPropertyChanged("FlashFrameVM");
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Starts the store-init request. IsLoading stays true until OnModelLoaded receives the
        /// matching response.
        /// </summary>
        public void LoadModel()
        {
            IsLoading = true;
            // A new random key is stored in the shared resources before the request is built, so
            // the request and any later code reading CommonResource.RandomKey use the same value.
            // The helper is given the bounds 100000 and 999999, so the key has six digits as long
            // as the result stays within them.
            CommonResource.RandomKey = AStoreUtil.GetRandomNumInt(100000,999999).ToString();
            DoJob(AStoreManagerJob.LoadModel, new AStoreStoreInitRequestArgs(AStoreUtil.GetCurrentPluginVersion(), CommonResource.RandomKey, Manager.CurrentGALSAREN));
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Acts only on a storeInitDataEx response carrying a StoreCommon model whose RequestID
            // equals _requestID. Responses to other requests, or to an earlier request, fall
            // through with no effect and leave IsLoading unchanged.
            if ((e.ServiceType == AStoreServiceRequest.storeInitDataEx) && e.Model is StoreCommon && (e.RequestID == this._requestID))
            {

                // The children load only after store init has succeeded, because they depend on
                // data from that response. The null checks skip any child that
                // InitializeStoreViewModel has not created yet.
                if (this._topMyMenuVM != null)
                    this._topMyMenuVM.LoadModel();

                if (this._selectPhoneVM != null)
                    this._selectPhoneVM.LoadModel();

                if (this._categoryVM != null)
                    this._categoryVM.LoadModel();

                // The disclaimer check is queued after the children start loading. IsLoading is
                // cleared before the base handler runs, so listeners notified by the base already
                // see loading as finished.
                DoJob(AStoreManagerJob.NeedCheckDisclaimer);

                this.IsLoading = false;

                base.OnModelLoaded(sender, e);
            }
        }

        #endregion
        #region Overrides

        public override void Activate()
        {
            // Subscribes only when a manager exists and the base allows activation; otherwise only
            // the base activation runs.
            if ((Manager != null) && this._canActivate)
            {
                Manager.PlguinInitialized += new EventHandler<EventArgs>(Manager_PlguinInitialized);
                Manager.PageNavigated += new EventHandler<NavigatingPageArgs>(Manager_PageNavigated);
                Manager.TabChanging += new EventHandler<ChangingTabArgs>(AstoreManager_TabChanging);
                Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(AstoreManager_SelectedPhoneChanged);

                Manager.LayerPopupOpen += new EventHandler<LayerPopupArgs>(Manager_LayerPopupOpen);
                Manager.LayerPopupClose += new EventHandler<CloseLayerPopupArgs>(Manager_LayerPopupClose);
                Manager.FlashFrameOpen += new EventHandler<FlashFrameArgs>(Manager_FlashFrameOpen);
                // FlashFrameClose carries plain EventArgs, so the handler is attached through a
                // method-group conversion instead of a typed EventHandler.
                Manager.FlashFrameClose += Manager_FlashFrameClose;
            }

            base.Activate();
        }

        public override void DeActivate()
        {
            if (Manager != null)
            {
                // Removing a freshly created delegate works because delegates compare equal when
                // they share the same target and method, so each line detaches the handler that
                // Activate attached.
                Manager.PlguinInitialized -= new EventHandler<EventArgs>(Manager_PlguinInitialized);
                Manager.PageNavigated -= new EventHandler<NavigatingPageArgs>(Manager_PageNavigated);
                Manager.TabChanging -= new EventHandler<ChangingTabArgs>(AstoreManager_TabChanging);
                Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(AstoreManager_SelectedPhoneChanged);

                Manager.LayerPopupOpen -= new EventHandler<LayerPopupArgs>(Manager_LayerPopupOpen);
                Manager.LayerPopupClose -= new EventHandler<CloseLayerPopupArgs>(Manager_LayerPopupClose);
                Manager.FlashFrameOpen -= new EventHandler<FlashFrameArgs>(Manager_FlashFrameOpen);
                Manager.FlashFrameClose -= Manager_FlashFrameClose;
            }

            // The children are deactivated but kept, so a later Activate and plugin-initialized
            // event can rebuild or reuse them. Disposal happens only in OnDispose.
            if (this._navigationVM != null)
                _navigationVM.DeActivate();

            if (this._categoryVM != null)
                _categoryVM.DeActivate();

            if (this._selectPhoneVM != null)
                _selectPhoneVM.DeActivate();

            if (this._searchBoxVM != null)
                _searchBoxVM.DeActivate();

            if (this._topMyMenuVM != null)
                _topMyMenuVM.DeActivate();

            if (this._pageFrameVM != null)
                _pageFrameVM.DeActivate();

            if (this._downloadStatusVM != null)
                _downloadStatusVM.DeActivate();

            if (this._myDownloadsVM != null)
                _myDownloadsVM.DeActivate();

            base.DeActivate();
        }

        protected override void OnDispose()
        {
            // Each owned child is disposed and its field set to null, so a second pass through
            // this method finds null and skips it. Of the four popup slots, only the general one
            // is disposed here.
            if (this._layerPopupVM != null)
            {
                _layerPopupVM.Dispose();
                _layerPopupVM = null;
            }

            if (this._flashFrameVM != null)
            {
                _flashFrameVM.Dispose();
                _flashFrameVM = null;
            }

            if (this._navigationVM != null)
            {
                _navigationVM.Dispose();
                _navigationVM = null;
            }

            if (this._categoryVM != null)
            {
                _categoryVM.Dispose();
                _categoryVM = null;
            }

            if (this._selectPhoneVM != null)
            {
                _selectPhoneVM.Dispose();
                _selectPhoneVM = null;
            }

            if (this._searchBoxVM != null)
            {
                _searchBoxVM.Dispose();
                _searchBoxVM = null;
            }

            if (this._topMyMenuVM != null)
            {
                _topMyMenuVM.Dispose();
                _topMyMenuVM = null;
            }

            if (this._pageFrameVM != null)
            {
                _pageFrameVM.Dispose();
                _pageFrameVM = null;
            }

            if (this._downloadStatusVM != null)
            {
                _downloadStatusVM.Dispose();
                _downloadStatusVM = null;
            }

            if (this._myDownloadsVM != null)
            {
                _myDownloadsVM.Dispose();
                _myDownloadsVM = null;
            }

            // The download manager is disposed last, after the status and downloads view models it
            // was handed in InitializeStoreViewModel.
            DownloadManager.Dispose();
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Rebuilds every child view model. Old instances are disposed first so that a repeated
        /// plugin-initialized event does not leave earlier children alive, and the download manager
        /// is reset before it receives the new instances.
        /// </summary>
        private void InitializeStoreViewModel()
        {
            if (this._navigationVM != null)
                _navigationVM.Dispose();

            if (this._categoryVM != null)
                _categoryVM.Dispose();

            if (this._selectPhoneVM != null)
                _selectPhoneVM.Dispose();

            if (this._searchBoxVM != null)
                _searchBoxVM.Dispose();

            if (this._topMyMenuVM != null)
                _topMyMenuVM.Dispose();

            if (this._pageFrameVM != null)
                _pageFrameVM.Dispose();

            if (this._downloadStatusVM != null)
                _downloadStatusVM.Dispose();

            if (this._myDownloadsVM != null)
                _myDownloadsVM.Dispose();

            DownloadManager.Dispose();

            // Assigning through the properties instead of the fields raises change notifications,
            // so bound views switch to the new children.
            NavigationVM = new NavigationViewModel();
            CategoryVM = new CategoryViewModel();
            SelectPhoneVM = new SelectPhoneControlViewModel();
            SearchBoxVM = new SearchBoxControlViewModel();
            TopMyMenuVM = new TopMyMenuViewModel();
            PageFrameVM = new PageFrameViewModel();
            DownloadStatusVM = new DownloadStatusViewModel();
            // The download manager gets the new status view model straight after its creation, and
            // the downloads view model below the same way, so download progress is reported to the
            // current instances.
            DownloadManager.SetDownloadStatusViewModel(this.DownloadStatusVM);

            MyDownloadVM = new MyDownloadsViewModel();
            DownloadManager.SetMyDownloadsViewModel(this.MyDownloadVM);

            // Activation runs only after all children exist and the download manager is wired, in
            // the same order they were created.
            if (this._navigationVM != null)
                _navigationVM.Activate();

            if (this._categoryVM != null)
                _categoryVM.Activate();

            if (this._selectPhoneVM != null)
                _selectPhoneVM.Activate();

            if (this._searchBoxVM != null)
                _searchBoxVM.Activate();

            if (this._topMyMenuVM != null)
                _topMyMenuVM.Activate();

            if (this._pageFrameVM != null)
                _pageFrameVM.Activate();

            if (this._downloadStatusVM != null)
                _downloadStatusVM.Activate();

            if (this._myDownloadsVM != null)
                _myDownloadsVM.Activate();
        }

        #endregion
        #region Handler

        private void Manager_PlguinInitialized(object sender, EventArgs e)
        {
            InitializeStoreViewModel();
        }

        private void AstoreManager_TabChanging(object sender, ChangingTabArgs e)
        {
            // The enum value is cast straight to the tab index, so the order of AStoreTabTypes
            // must match the order of the tabs. Going through the property also runs its index-1
            // reload logic before the switch below.
            SelectedTabIndex = (int)e.CurrentTabType;

            switch (e.CurrentTabType)
            {
                case AStoreTabTypes.ApplicationStore:
                    break;
                case AStoreTabTypes.MyDownloads:
                    this._myDownloadsVM.ReloadModel();
                    break;
            }
        }

        private void AstoreManager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            // Page arguments are reset and the downloads list is marked for reload on every phone
            // change, even when the event says no reload is needed, so the list is refreshed the
            // next time it is shown.
            Manager.PageArgsReset();
            this._myDownloadsVM.NeedReload = true;
            if (!e._needReload)
            {
                return;
            }

            switch (_selectedTabIndex)
            {
                case 0:
                    break;

                case 1:
                    break;
            }
        }

        private void Manager_PageNavigated(object sender, NavigatingPageArgs e)
        {
            // Any page navigation returns the view to tab 0. The guard avoids a repeated
            // assignment and notification when that tab is already shown.
            if (SelectedTabIndex != 0)
            {
                SelectedTabIndex = 0;
            }
        }

        private void Manager_LayerPopupOpen(object sender, LayerPopupArgs e)
        {
            // Routes the popup to the slot for its type, so opening one type replaces only the
            // popup in that slot. For example, a Middle popup sets LayerPopupMiddleVM and leaves
            // the Top, Cover and general slots as they are. The popup's view model is read without
            // a null check.
            LayerPopupViewModelBase layerPopupVM = e.LayerPopupVM;
            if (layerPopupVM.PopupType == LayerPopupType.Top)
            {
                LayerPopupTopVM = layerPopupVM;
            }
            else if (layerPopupVM.PopupType == LayerPopupType.Middle)
            {
                LayerPopupMiddleVM = layerPopupVM;
            }
            else if (layerPopupVM.PopupType == LayerPopupType.Cover)
            {
                LayerPopupCoverVM = layerPopupVM;
            }
            else
            {
                LayerPopupVM = layerPopupVM;
            }
        }

        private void Manager_LayerPopupClose(object sender, CloseLayerPopupArgs e)
        {
            // Clears only the slot for the given type, mirroring the routing in
            // Manager_LayerPopupOpen. For example, closing Cover nulls LayerPopupCoverVM, and any
            // type other than Top, Middle or Cover clears the general slot.
            if (e.LayerPopupType == LayerPopupType.Top)
                LayerPopupTopVM = null;
            else if (e.LayerPopupType == LayerPopupType.Middle)
                LayerPopupMiddleVM = null;
            else if(e.LayerPopupType == LayerPopupType.Cover)
                LayerPopupCoverVM = null;
            else
                LayerPopupVM = null;
        }

        private void Manager_FlashFrameOpen(object sender, FlashFrameArgs e)
        {
            FlashFrameVM = e.FlashFrameVM;
        }

        private void Manager_FlashFrameClose(object sender, EventArgs e)
        {
            FlashFrameVM = null;
        }
        #endregion
        #region
        /// <summary>
        /// Switches to the other side: from the downloads view it goes to tab 0, and from anywhere
        /// else to tab 1, which also reloads the downloads list through the SelectedTabIndex
        /// setter.
        /// </summary>
        private void OnMoveDetailInfoView()
        {
            if (this.SelectedMyDownloadView == true)
            {
                this.SelectedTabIndex = 0;
            }
            else
            {
                this.SelectedTabIndex = 1;
            }
        }
        #endregion
     

        private void SetAppsForMe(object param)
        {
            // Builds a message-box popup with no icon and the test field as its result callback,
            // then asks the manager to open it. The manager's LayerPopupOpen event then places it
            // in one of the overlay slots through Manager_LayerPopupOpen.
            AStoreMessageBoxLayerPopupExArgs args2 = new AStoreMessageBoxLayerPopupExArgs("AppsForme", "블라블라", "사용하기", MessageBoxImage.None, this.test);
            Manager.OpenLayerPopup(LayerPopupName.MessageBox, args2);
        }
    }

}
