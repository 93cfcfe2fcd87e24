using System;
using System.Runtime.CompilerServices;
using System.Windows;

using Kies.Core;
using Kies.MVVM;
using Kies.MVVM.Commons;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utilities;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Views.Controls;
using Kies.Plugin.AStore.Views.Dialogs;
using Kies.Plugin.AStore.Views.Layers.Popup;
using Kies.UI;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Main store screen view model: owns the child view models for navigation, phone picker,
    /// search, side menu, page frame and downloads, plus the current popup and flash frame, and
    /// tracks which tab is shown.
    /// </summary>
    public class AStoreMainViewModel : ManagedViewModelBase, IAStoreModelLoadable
    {
        NavigationViewModel _navigationVM;
        public NavigationViewModel NavigationVM
        {
            get { return _navigationVM; }
            set
            {
                _navigationVM = value;
                OnPropertyChanged("NavigationVM");
            }
        }

        SelectPhoneControlViewModel _selectPhoneVM;
        public SelectPhoneControlViewModel SelectPhoneVM
        {
            get { return _selectPhoneVM; }
            set
            {
                _selectPhoneVM = value;
                OnPropertyChanged("SelectPhoneVM");
            }
        }

        SearchBoxControlViewModel _searchBoxVM;
        public SearchBoxControlViewModel SearchBoxVM
        {
            get { return _searchBoxVM; }
            set
            {
                _searchBoxVM = value;
                OnPropertyChanged("SearchBoxVM");
            }
        }

        SideMenuViewModel _sideMenuVM;
        public SideMenuViewModel SideMenuVM
        {
            get { return _sideMenuVM; }
            set
            {
                _sideMenuVM = value;
                OnPropertyChanged("SideMenuVM");
            }
        }

        private PageFrameViewModel _pageFrameVM;
        public PageFrameViewModel PageFrameVM
        {
            get { return _pageFrameVM; }
            set
            {
                _pageFrameVM = value;
                OnPropertyChanged("PageFrameVM");
            }
        }
        
        DownloadStatusViewModel _downloadStatusVM;
        public DownloadStatusViewModel DownloadStatusVM
        {
            get { return _downloadStatusVM; }
            set
            {
                _downloadStatusVM = value;
                OnPropertyChanged("DownloadStatusVM");
            }
        }

        MyDownloadsViewModel _myDownloadsVM;
        public MyDownloadsViewModel MyDownloadVM
        {
            get { return _myDownloadsVM; }
            set
            {
                _myDownloadsVM = value;
                OnPropertyChanged("MyDownloadVM");
            }
        }

        /// <summary>
        /// Tab index 0 is the application store and 1 is My Downloads; the setter also moves
        /// SelectedMyDownloadView, so set the index rather than the flag.
        /// </summary>
        int _selectedTabIndex;
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;

                if (_selectedTabIndex == 1)
                {
                    SelectedMyDownloadView = true;
                    // Reloads on every switch to index 1, so _myDownloadsVM must already exist;
                    // setting index 1 before InitializeStoreViewModel has run throws a
                    // NullReferenceException.
                    _myDownloadsVM.ReloadModel();
                }
                else
                    SelectedMyDownloadView = false;

                OnPropertyChanged("SelectedTabIndex");
            }
        }

        bool _selectedMyDownloadView;
        public bool SelectedMyDownloadView
        {
            get { return _selectedMyDownloadView; }
            set
            {
                _selectedMyDownloadView = value;
                OnPropertyChanged("SelectedMyDownloadView");
            }
        }

        public void LoadModel()
        {
            // Requests the model for the manager's current GALSAREN; OnModelLoaded only accepts the
            // reply whose RequestID matches _requestID.
            DoJob(AStoreManagerJob.LoadModel, new AStoreGalsarenInfoRequestArgs(Manager.CurrentGALSAREN));
        }

        public AStoreMainViewModel()
        {
        }

        /// <summary>
        /// Rebuilds every child view model. Old instances and the DownloadManager state are
        /// disposed first, so nothing from the previous run keeps its subscriptions or stale
        /// references.
        /// </summary>
        private void InitializeStoreViewModel()
        {
            if (_navigationVM != null) _navigationVM.Dispose();
            if (_selectPhoneVM != null) _selectPhoneVM.Dispose();
            if (_searchBoxVM != null) _searchBoxVM.Dispose();
            if (_sideMenuVM != null) _sideMenuVM.Dispose();
            if (_pageFrameVM != null) _pageFrameVM.Dispose();
            if (_downloadStatusVM != null) _downloadStatusVM.Dispose();
            if (_myDownloadsVM != null) _myDownloadsVM.Dispose();

            DownloadManager.Dispose();

            NavigationVM = new NavigationViewModel();
            SelectPhoneVM = new SelectPhoneControlViewModel();
            SearchBoxVM = new SearchBoxControlViewModel();
            SideMenuVM = new SideMenuViewModel();
            PageFrameVM = new PageFrameViewModel();
            DownloadStatusVM = new DownloadStatusViewModel();
            // The new download view models are handed to DownloadManager right after creation,
            // because its earlier references went stale with the Dispose above.
            DownloadManager.SetDownloadStatusViewModel(DownloadStatusVM);
            MyDownloadVM = new MyDownloadsViewModel();
            DownloadManager.SetMyDownloadsViewModel(MyDownloadVM);

            // Children are only activated once all of them exist and DownloadManager has both
            // references. The null checks cannot fail here, since every field was just assigned.
            if (_navigationVM != null) _navigationVM.Activate();
            if (_selectPhoneVM != null) _selectPhoneVM.Activate();
            if (_searchBoxVM != null) _searchBoxVM.Activate();
            if (_sideMenuVM != null) _sideMenuVM.Activate();
            if (_pageFrameVM != null) _pageFrameVM.Activate();
            if (_downloadStatusVM != null) _downloadStatusVM.Activate();
            if (_myDownloadsVM != null) _myDownloadsVM.Activate();
        }

        private void Manager_PlguinInitialized(object sender, EventArgs e)
        {
            InitializeStoreViewModel();
        }

        private void AstoreManager_TabChanging(object sender, ChangingTabArgs e)
        {
            // The enum value is cast straight to the tab index, so TabTypes must keep
            // ApplicationStore as 0 and MyDownloads as 1.
            SelectedTabIndex = (int)e.CurrentTabType;
            switch (e.CurrentTabType)
            {
                case TabTypes.MyDownloads:
                    // When this switches to MyDownloads, the SelectedTabIndex setter has already
                    // reloaded, so ReloadModel runs twice.
                    _myDownloadsVM.ReloadModel();
                    break;
                case TabTypes.ApplicationStore:
                    break;
            }
        }

        private void AstoreManager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            // Set before the early return, so My Downloads is marked for reload on every phone
            // change, even when the event asks for no reload.
            _myDownloadsVM.NeedReload = true;
            if (!e._needReload) return;

            switch (_selectedTabIndex)
            {
                case 0:   // ApplicationStore
                    break;
                case 1:   // My Downloads
                    break;
            }
        }

        private void Manager_PageNavigated(object sender, NavigatingPageArgs e)
        {
            // Any page navigation returns to the store tab; the check avoids a needless reload and
            // property notice when already on tab 0.
            if (SelectedTabIndex != 0) SelectedTabIndex = 0;
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only the storeCommonEx2 StoreCommon reply for this view model's own request is
            // handled. Other replies are dropped and never reach the base handler.
            if (e.ServiceType == AStoreServiceRequest.storeCommonEx2 &&
                e.Model is StoreCommon &&
                e.RequestID == _requestID)
            {
                if (_sideMenuVM != null) _sideMenuVM.LoadModel();
                if (_selectPhoneVM != null) _selectPhoneVM.LoadModel();

                // The disclaimer check is queued only after the side menu and phone picker have
                // started loading from the common data.
                DoJob(AStoreManagerJob.NeedCheckDisclaimer);
                base.OnModelLoaded(sender, e);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // Popup and flash frame view models come from the manager's events, yet this class
            // disposes them here. Fields are nulled so a second Dispose does nothing to them.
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

            // Runs after the children are disposed, matching the order in
            // InitializeStoreViewModel.
            DownloadManager.Dispose();
        }

        public override void Activate()
        {
            if (Manager != null)
            {
                // Each handler added here must be removed in DeActivate with the same method.
                // Otherwise the manager keeps this instance alive and handlers run twice after
                // reactivation.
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
                Manager.PlguinInitialized -= new EventHandler<EventArgs>(Manager_PlguinInitialized);
                Manager.PageNavigated -= new EventHandler<NavigatingPageArgs>(Manager_PageNavigated);
                Manager.TabChanging -= new EventHandler<ChangingTabArgs>(AstoreManager_TabChanging);
                Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(AstoreManager_SelectedPhoneChanged);
                Manager.LayerPopupOpen -= new EventHandler<LayerPopupArgs>(Manager_LayerPopupOpen);
                Manager.LayerPopupClose -= new EventHandler<CloseLayerPopupArgs>(Manager_LayerPopupClose);
                Manager.FlashFrameOpen -= new EventHandler<FlashFrameArgs>(Manager_FlashFrameOpen);
                Manager.FlashFrameClose -= new EventHandler<EventArgs>(Manager_FlashFrameClose);
            }

            // Only the children are deactivated here; they are disposed in OnDispose or when
            // InitializeStoreViewModel rebuilds them.
            if (_navigationVM != null) _navigationVM.DeActivate();
            if (_selectPhoneVM != null) _selectPhoneVM.DeActivate();
            if (_searchBoxVM != null) _searchBoxVM.DeActivate();
            if (_sideMenuVM != null) _sideMenuVM.DeActivate();
            if (_pageFrameVM != null) _pageFrameVM.DeActivate();
            if (_downloadStatusVM != null) _downloadStatusVM.DeActivate();
            if (_myDownloadsVM != null) _myDownloadsVM.DeActivate();

            base.DeActivate();
        }

        private void OnMoveDetailInfoView()
        {
            // Toggles between the two tabs, so from My Downloads it goes to the store and
            // otherwise to My Downloads.
            if (SelectedMyDownloadView)
                SelectedTabIndex = 0;
            else
                SelectedTabIndex = 1;
        }

        LayerPopupViewModelBase _layerPopupVM;
        public LayerPopupViewModelBase LayerPopupVM
        {
            get { return _layerPopupVM; }
            set
            {
                _layerPopupVM = value;
                OnPropertyChanged("LayerPopupVM");
            }
        }

        LayerPopupViewModelBase _layerPopupTopVM;
        public LayerPopupViewModelBase LayerPopupTopVM
        {
            get { return _layerPopupTopVM; }
            set
            {
                _layerPopupTopVM = value;
                OnPropertyChanged("LayerPopupTopVM");
            }
        }

        private void Manager_LayerPopupOpen(object sender, LayerPopupArgs e)
        {
            LayerPopupViewModelBase vmLayerPopup =  e.LayerPopupVM;

            // Top popups go to a separate slot, so a top popup can show over a normal one without
            // replacing it.
            if (vmLayerPopup.PopupType == LayerPopupType.Top)
                LayerPopupTopVM = vmLayerPopup;
            else
                LayerPopupVM = vmLayerPopup;
        }

        private void Manager_LayerPopupClose(object sender, CloseLayerPopupArgs e)
        {
            // Closing clears only the slot of the given type; the popup view model is not disposed
            // here.
            if (e.LayerPopupType == LayerPopupType.Top)
                LayerPopupTopVM = null;
            else
                LayerPopupVM = null;
        }

        StoreViewModelBase _flashFrameVM;
        public StoreViewModelBase FlashFrameVM
        {
            get { return _flashFrameVM; }
            set
            {
                _flashFrameVM = value;
                OnPropertyChanged("FlashFrameVM");
            }
        }

        private void Manager_FlashFrameOpen(object sender, FlashFrameArgs e)
        {
            FlashFrameVM = e.FlashFrameVM;
        }

        private void Manager_FlashFrameClose(object sender, EventArgs e)
        {
            FlashFrameVM = null;
        }

        /// <summary>
        /// Setting this creates a new dialog view for values 1 to 5; 0 hides it, and any other
        /// value changes nothing on screen.
        /// </summary>
        int _selectedView;
        public int SelectedView
        {
            get { return _selectedView; }
            set
            {
                _selectedView = value;
                ChangeView(value);
                OnPropertyChanged("SelectedView");
            }
        }

        /// <summary>
        /// Values 1 to 14 open the matching named layer popup; 0 and other values do nothing.
        /// </summary>
        int _selectedLayerView;
        public int SelectedLayerView
        {
            get { return _selectedLayerView; }
            set
            {
                _selectedLayerView = value;
                ChangeLayerView(value);
                OnPropertyChanged("SelectedLayerView");
            }
        }

        object _testView;
        public object TestView
        {
            get { return _testView; }
            set
            {
                _testView = value;
                OnPropertyChanged("TestView");
            }
        }

        Visibility _testVisibility = Visibility.Collapsed;
        public Visibility TestVisibility
        {
            get { return _testVisibility; }
            set
            {
                _testVisibility = value;
                OnPropertyChanged("TestVisibility");
            }
        }

        private void ChangeView(int value)
        {
            switch (value)
            {
                case 0:
                    TestVisibility = Visibility.Collapsed;
                    break;

                case 1:
                    TestView = new Views.Dialogs.ChangePassword();
                    TestVisibility = Visibility.Visible;
                    break;

                case 2:
                    TestView = new SellerMemberSignUp();
                    TestVisibility = Visibility.Visible;
                    break;

                case 3:
                    TestView = new SignIn(Manager);
                    TestVisibility = Visibility.Visible;
                    break;

                case 4:
                    TestView = new SignUp(Manager);
                    TestVisibility = Visibility.Visible;
                    break;

                case 5:
                    TestView = new SignUpSuccess();
                    TestVisibility = Visibility.Visible;
                    break;
            }
        }

        private void ChangeLayerView(int value)
        {
            switch (value)
            {
                case 0:
                    break;

                case 1:
                    OpenLayerPopup(LayerPopupName.EmailMessageBox);
                    break;

                case 2:
                    OpenLayerPopup(LayerPopupName.EmailRecommended);
                    break;

                case 3:
                    OpenLayerPopup(LayerPopupName.SellerMoreProduct);
                    break;

                case 4:
                    OpenLayerPopup(LayerPopupName.SourceCodeCopy);
                    break;

                case 5:
                    OpenLayerPopup(LayerPopupName.TermsNConditions);
                    break;

                case 6:
                    OpenLayerPopup(LayerPopupName.PropertiesWindow);
                    break;

                case 7:
                    OpenLayerPopup(LayerPopupName.ViewEligibleItems);
                    break;

                case 8:
                    OpenLayerPopup(LayerPopupName.ServiceAvailability);
                    break;

                case 9:
                    OpenLayerPopup(LayerPopupName.SelectDefaultPhone);
                    break;

                case 10:
                    OpenLayerPopup(LayerPopupName.AvailablePlatform);
                    break;

                case 11:
                    OpenLayerPopup(LayerPopupName.PlatformConfirm);
                    break;

                case 12:
                    OpenLayerPopup(LayerPopupName.SupportPhoneCorfirm);
                    break;

                case 13:
                    OpenLayerPopup(LayerPopupName.Receipt);
                    break;

                case 14:
                    OpenLayerPopup(LayerPopupName.ReportAnIssue);
                    break;
            }
        }
    }
}
