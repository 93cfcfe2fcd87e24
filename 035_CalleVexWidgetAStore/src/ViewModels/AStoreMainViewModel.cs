/*
 * Top-level view model that owns the side menu, both search boxes and the My Downloads view model,
 * and reacts to manager events by switching tabs and the shown page. Activate subscribes to the
 * manager's navigation, tab and phone events and activates each child, and DeActivate undoes both,
 * so the two must be called in pairs to avoid double subscriptions. StartWidget begins
 * initialisation through DoJob; when the store-common model arrives, OnModelLoaded queues the
 * disclaimer check and reloads the side menu. OnDispose drops references and clears the static
 * DownloadManager slots that the constructor fills.
 */
using System;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class AStoreMainViewModel : ManagedViewModelBase
    {

        #region SideMenuViewModel
        private SideMenuViewModel _sideViewModel = new SideMenuViewModel();
        #endregion
        
        private PageViewModelBase _currentPage;

        #region Constructor / Destructor
        public AStoreMainViewModel()
        {
            // Field initialisers run before the constructor body, so MyDownloads already exists
            // here; DownloadManager keeps it until OnDispose sets the slot back to null.
            DownloadManager.MyDownloadsViewModel = MyDownloads;
        }
        ~AStoreMainViewModel()
        {
        }

        #endregion

        /// <summary>
        /// Index 0 is the store tab and 1 is My Downloads, matching TabTypes. Every set to 1
        /// reloads My Downloads, even if the index was already 1, and the change notification is
        /// always raised.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;

                if (_selectedTabIndex == 1 /* MyDownload_View */)
                    MyDownloads.ReloadModel();

                OnPropertyChanged("SelectedTabIndex");
            }
        }
        #region Events



        /// <summary>
        ///     CurrentPage 
        ///     Main Content page
        /// </summary>
        public PageViewModelBase CurrentPage
        {
            get { return _currentPage; }
            
            set
            {
                _currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        #endregion
        public SideMenuViewModel SideMenuVM
        {
            get
            {
                return _sideViewModel;
            }
        }
        private SearchBoxControlViewModel _searchBoxControlViewModel = new SearchBoxControlViewModel();
        public SearchBoxControlViewModel SearchBoxControlViewModel
        {
            get { return _searchBoxControlViewModel; }
        }

        private MyDownloadSearchBoxControlViewModel _myDownloadSearchBoxControlVM = new MyDownloadSearchBoxControlViewModel();
        public MyDownloadSearchBoxControlViewModel MyDownloadSearchBoxControlVM
        {
            get { return _myDownloadSearchBoxControlVM; }
        }

        #region MyDownloads
        private MyDownloadsViewModel _myDownloadsViewModel = new MyDownloadsViewModel();

        public MyDownloadsViewModel MyDownloads
        {
            get
            {
                return _myDownloadsViewModel;
            }
        }
        #endregion


        #region Private Methods

        public void StartWidget()
        {
            AStoreLogger.Information("[AStoreMainViewModel] Widget Start Process...");
            DoJob(AStoreManagerJob.WidgetInit);
        }

        private void AstoreManager_TabChanging(object sender, ChangingTabArgs e)
        {
            // The cast relies on ApplicationStore = 0 and MyDownloads = 1, so a MyDownloads change
            // also passes through the reload in the SelectedTabIndex setter before the switch
            // runs.
            SelectedTabIndex = (int)e.CurrentTabType;
            switch (e.CurrentTabType)
            {
                case TabTypes.ApplicationStore:
                    break;
                case TabTypes.MyDownloads:
                    MyDownloads.ReloadModel();
                    break;
            }
        }

        private void PageNavigating(object sender, NavigatingPageArgs e)
        {            
            // Any navigation event switches to the store tab first; from index 1 it moves to 0
            // even if the page below turns out to be null or already current.
            if (SelectedTabIndex != 0 /* TabViewMode.ApplicationStore */)
                SelectedTabIndex = 0; /* TabViewMode.ApplicationStore */

            // A null page, or the page already shown, is ignored, so no change notification or log
            // entry is produced.
            if (e.PageViewModel == null || e.PageViewModel.Equals(_currentPage))
                return;

            CurrentPage = e.PageViewModel;
            AStoreLogger.Success($"[{GetType().Name}] {CurrentPage.GetType().Name} page is navigated.");
        }

        private int _selectedTabIndex;


        private void AstoreManager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            // Marks My Downloads stale on every phone change, before _needReload is checked, so
            // the flag is set even when the event asks for no reload.
            MyDownloads.NeedReload = true;
            
            if (!e._needReload)
                return;

            switch (_selectedTabIndex)
            {
                case 0:
                    break;
                case 1:
                    break;
            }
        }
        #endregion

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // A string-resource load needs no follow-up here, and the early return ends handling
            // for it.
            if (e.ServiceType == AStoreServiceRequest.stringResources
              && e.Model is StringResource)
            {
                return;
            }

            if (e.ServiceType == AStoreServiceRequest.storeCommon &&
                e.Model is StoreCommon)
            {
                // The disclaimer check is queued before the side menu reload.
                DoJob(AStoreManagerJob.NeedCheckDisclaimer);

                // Refresh menus when following model loaded are loaded.. 
                SideMenuVM.LoadModel();
            }
        }
        /// <summary>
        /// Base disposal runs first, then child references are cleared. Of the children, only the
        /// side menu is disposed explicitly; the search boxes are just released.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            if (CurrentPage != null)
            {
                CurrentPage = null;
            }

            if (_sideViewModel != null)
            {
                _sideViewModel.Dispose();
                _sideViewModel = null;
            }

            if (_searchBoxControlViewModel != null)
                _searchBoxControlViewModel = null;

            if (_myDownloadSearchBoxControlVM != null)
                _myDownloadSearchBoxControlVM = null;

            // One chained assignment clears both the field and the static DownloadManager
            // reference.
            DownloadManager.MyDownloadsViewModel = _myDownloadsViewModel = null;
            DownloadManager.DownloadStatusViewModel = null;
        }

        public override void Activate()
        {
            // When Manager is null, no events are hooked, but the children are still activated.
            if (Manager != null)
            {
                Manager.PageNavigated += PageNavigating;
                Manager.TabChanging += AstoreManager_TabChanging;
                Manager.SelectedPhoneChanged += AstoreManager_SelectedPhoneChanged;
            }

            if (SideMenuVM != null)
                SideMenuVM.Activate();

            if (SearchBoxControlViewModel != null)
                SearchBoxControlViewModel.Activate();

            if (MyDownloadSearchBoxControlVM != null)
                MyDownloadSearchBoxControlVM.Activate();

            if (MyDownloads != null)
                MyDownloads.Activate();

            // Base activation runs after every child; DeActivate follows the same order, with base
            // last.
            base.Activate();
        }
        public override void DeActivate()
        {
            if (Manager != null)
            {
                Manager.PageNavigated -= PageNavigating;
                Manager.TabChanging -= AstoreManager_TabChanging;
                Manager.SelectedPhoneChanged -= AstoreManager_SelectedPhoneChanged;
            }

            if (SideMenuVM != null)
                SideMenuVM.DeActivate();

            if (SearchBoxControlViewModel != null)
                SearchBoxControlViewModel.DeActivate();

            if (MyDownloadSearchBoxControlVM != null)
                MyDownloadSearchBoxControlVM.DeActivate();

            if (MyDownloads != null)
                MyDownloads.DeActivate();

            base.DeActivate();
        }
    }
}
