/*
 * Main store page view model that builds four child view models (cover flow, banner, new products,
 * featured products) from itself and the current arguments. It forwards LoadModel, Activate,
 * DeActivate and disposal to each child that is still present. Three lazily created commands
 * handle the UI actions. See-all clicks navigate to list pages, footer links open a web page
 * through a key-to-URL map, and the current-store popup is throttled by a one-second timer that
 * clears a click flag.
 */
using System;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.UI.Common;
using System.Diagnostics;


namespace CalleVex.Widget.AStore.ViewModels
{
    public class StoreMainViewModel : PageRegionViewModelBase
    {
        /// <summary>
        /// Each command field stays null until its property is first read, then holds the one
        /// RelayCommand that later reads return.
        /// </summary>
        private RelayCommand _seeAllClickCommand = null;
        private RelayCommand _moveWebPageCommand = null;
        private RelayCommand _popUpCurrentStoreCommand = null;

        private CoverFlowViewModel _coverFlowVM;
        private MainViewBannerViewModel _bannerVM;
        private MainViewNewProductListViewModel _newProductVM;
        private MainViewFeaturedProductListViewModel _hotProductVM;

        /// <summary>
        /// Set when the current-store popup opens and cleared by the timer tick, so repeated clicks
        /// within about a second open only one popup.
        /// </summary>
        private bool _isClicked = false;

        /// <summary>
        /// Each child setter raises PropertyChanged, so bindings follow both a replacement and the
        /// null assigned in OnDispose.
        /// </summary>
        public CoverFlowViewModel CoverFlowVM
        {
            get
            {
                return _coverFlowVM;
            }
            set
            {
                _coverFlowVM = value;
                OnPropertyChanged("CoverFlowVM");
            }
        }

        public MainViewBannerViewModel BannerVM
        {
            get
            {
                return _bannerVM;
            }
            set
            {
                _bannerVM = value;
                OnPropertyChanged("BannerVM");
            }
        }

        public MainViewNewProductListViewModel NewProductVM
        {
            get
            {
                return _newProductVM;
            }
            set
            {
                _newProductVM = value;
                OnPropertyChanged("NewProductVM");
            }
        }

        public MainViewFeaturedProductListViewModel HotProductVM
        {
            get
            {
                return _hotProductVM;
            }
            set
            {
                _hotProductVM = value;
                OnPropertyChanged("HotProductVM");
            }
        }

        /// <summary>
        /// Built on first read, so every binding to this property shares one command instance.
        /// </summary>
        public System.Windows.Input.ICommand SeeAllClickCommand
        {
            get
            {
                if (_seeAllClickCommand == null)
                    _seeAllClickCommand = new RelayCommand(param => this.OnSeeAllClick(param));
                return _seeAllClickCommand;
            }
        }

        public System.Windows.Input.ICommand MoveWebPageCommand
        {
            get
            {
                if (_moveWebPageCommand == null)
                    _moveWebPageCommand = new RelayCommand(param => this.OnMoveWebPage(param));
                return _moveWebPageCommand;
            }
        }

        public System.Windows.Input.ICommand PopUpCurrentStoreCommand
        {
            get
            {
                if (_popUpCurrentStoreCommand == null)
                    _popUpCurrentStoreCommand = new RelayCommand(param => this.OnpopUpCurrentStore(param));
                return _popUpCurrentStoreCommand;
            }
        }

        /// <summary>
        /// Initialised with the field, before the constructor body runs, so InitTimer can attach
        /// its handler.
        /// </summary>
        System.Windows.Threading.DispatcherTimer _timer = new System.Windows.Threading.DispatcherTimer();

        public StoreMainViewModel(AStoreManagedArgs args)
        {
            // Must be stored before ViewModelInit, because every child is constructed with
            // _currentArgument.
            _currentArgument = args;
            ViewModelInit();
            InitTimer();
        }

        ~StoreMainViewModel()
        {
        }

        /// <summary>
        /// Setting IsEnabled to true starts a DispatcherTimer, so the Stop right after leaves it
        /// idle until OnpopUpCurrentStore starts it. The interval is one second.
        /// </summary>
        private void InitTimer()
        {
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 1);
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        /// <summary>
        /// Each child is created only if missing; on construction all four are null, so all are
        /// built.
        /// </summary>
        private void ViewModelInit()
        {
            if (CoverFlowVM == null)
            {
                CoverFlowVM = new CoverFlowViewModel(this, _currentArgument);
            }

            if (BannerVM == null)
            {
                BannerVM = new MainViewBannerViewModel(this, _currentArgument);
            }

            if (NewProductVM == null)
            {
                NewProductVM = new MainViewNewProductListViewModel(this, _currentArgument);
            }

            if (HotProductVM == null)
            {
                HotProductVM = new MainViewFeaturedProductListViewModel(this, _currentArgument);
            }
        }


        /// <summary>
        /// One-shot: the first tick after a popup clears the flag and stops the timer, so it does
        /// not keep firing.
        /// </summary>
        void _timer_Tick(object sender, EventArgs e)
        {
            _isClicked = false;
            _timer.Stop();
        }

        /// <summary>
        /// Null checks let this run safely after OnDispose has cleared the children; it then loads
        /// nothing.
        /// </summary>
        public override void LoadModel()
        {
            if (CoverFlowVM != null)
            {
                CoverFlowVM.LoadModel();
            }
            if (BannerVM != null)
            {
                BannerVM.LoadModel();
            }
            if (NewProductVM != null)
            {
                NewProductVM.LoadModel();
            }
            if (HotProductVM != null)
            {
                HotProductVM.LoadModel();
            }
        }

        /// <summary>
        /// Children are activated before the base class, so they are active by the time
        /// base.Activate runs.
        /// </summary>
        public override void Activate()
        {
            if (CoverFlowVM != null)
            {
                CoverFlowVM.Activate();
            }

            if (BannerVM != null)
            {
                 BannerVM.Activate();
            }

            if (NewProductVM != null)
            {
                NewProductVM.Activate();
            }

            if (HotProductVM != null)
            {
                HotProductVM.Activate();
            }

            base.Activate();
        }

        /// <summary>
        /// Same order as Activate: children first, then the base class.
        /// </summary>
        public override void DeActivate()
        {
            if (CoverFlowVM != null)
            {
                CoverFlowVM.DeActivate();
            }
            if (BannerVM != null)
            {
                BannerVM.DeActivate();
            }
            if (NewProductVM != null)
            {
                NewProductVM.DeActivate();
            }
            if (HotProductVM != null)
            {
                HotProductVM.DeActivate();
            }

            base.DeActivate();
        }


        /// <summary>
        /// The base is disposed first, then each child is disposed and set to null. The nulling
        /// raises PropertyChanged and makes later forwarding calls skip that child.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            if (CoverFlowVM != null)
            {
                CoverFlowVM.Dispose();
                CoverFlowVM = null;
            }

            if (BannerVM != null)
            {
                BannerVM.Dispose();
                BannerVM = null;
            }

            if (NewProductVM != null)
            {
                NewProductVM.Dispose();
                NewProductVM = null;
            }

            if (HotProductVM != null)
            {
                HotProductVM.Dispose();
                HotProductVM = null;
            }
        }

        #region Command Method

        private void OnSeeAllClick(object sender)
        {
            // The command parameter is cast directly, so a non-string parameter throws
            // InvalidCastException. A null parameter matches neither flag and does nothing.
            string sentFlag = (string)sender;

            if (sentFlag == "New")
            {
                // When StoreCommon.IsGlobalFree is set, the request args also carry "1", "02" and
                // "06"; otherwise only the flag is passed.
                if (!CalleVex.Widget.AStore.Models.CommonResource.StoreCommon.IsGlobalFree)
                    Manager.Navigate(PageName.MainNewProductSeeAll, new AStoreSeeAllListRequestArgs(sentFlag));
                else
                    Manager.Navigate(PageName.MainNewProductSeeAll, new AStoreSeeAllListRequestArgs(sentFlag, "1", "02", "06"));
            }
            else if (sentFlag == "Hot")
            {
                // Same choice as the "New" branch, but the request goes to the featured list page.
                if (!CalleVex.Widget.AStore.Models.CommonResource.StoreCommon.IsGlobalFree)
                    Manager.Navigate(PageName.MainHotProductSeeAll, new AStoreSeeAllListRequestArgs(sentFlag));
                else
                    Manager.Navigate(PageName.MainHotProductSeeAll, new AStoreSeeAllListRequestArgs(sentFlag, "1", "02", "06"));
            }
        }

        private void OnpopUpCurrentStore(object o)
        {
            // Opens only when nothing is queued for install or download and no popup opened in the
            // last second. For example, a click at 0 s opens it, a click at 0.5 s is ignored, and
            // after the 1 s tick the next click opens it again.
            if (Manager.GetInstallListCount() == 0 && Manager.GetDownloadListCount() == 0 && !_isClicked)
            {
                _isClicked = true;
                // Stop before Start restarts the one-second interval from this click.
                _timer.Stop();
                _timer.Start();

                Popup(PopupName.CurrentStore);
            }
        }


        private void OnMoveWebPage(object param)
        {
            // The parameter's ToString() is used as the key, so a null parameter throws here. Keys
            // not listed fall through and do nothing.
            switch (param.ToString())
            {
                // Every case forwards its own key unchanged, so only keys that ViewWebSite knows
                // ever reach it from this method.
                case "userguide":
                    ViewWebSite("userguide");
                    break;
                case "faq":
                    ViewWebSite("faq");
                    break;
                case "notice":
                    ViewWebSite("notice");
                    break;
                case "onlinesupport":
                    ViewWebSite("onlinesupport");
                    break;
                case "partnerdeveloper":
                    ViewWebSite("partnerdeveloper");
                    break;
                case "quavilormobiledevices":
                    ViewWebSite("quavilormobiledevices");
                    break;
                case "quavilormobileinnovator":
                    ViewWebSite("quavilormobileinnovator");
                    break;
                case "quavilorappstv":
                    ViewWebSite("quavilorappstv");
                    break;
                case "privacypolicy":
                    ViewWebSite("privacypolicy");
                    break;
                case "termsandconditions":
                    ViewWebSite("termsandconditions");
                    break;
                case "sitemap":
                    ViewWebSite("sitemap");
                    break;
                case "becomeapartner":
                    ViewWebSite("becomeapartner");
                    break;
                case "websitecredits":
                    ViewWebSite("websitecredits");
                    break;
            }
        }

        /// <summary>
        /// Maps a key to a URL and opens it with the default handler. Several pages take the
        /// current GALSAREN as a query value.
        /// </summary>
        private void ViewWebSite(string siteFlag)
        {
            // Stays empty unless a case below matches.
            string path = string.Empty;
            if (siteFlag == null)
            {
                return;
            }
            switch (siteFlag)
            {
                case "userguide":
                    // The GALSAREN value is read when the link is clicked. The keys userguide,
                    // faq, notice, onlinesupport and websitecredits use it; the others are fixed
                    // URLs.
                    path = string.Format("http://www.appstore.example/about/onPc.as?galsaren={0}",Manager.CurrentGALSAREN);
                    break;
                case "faq":
                    path = string.Format("http://www.appstore.example/faq/getfaqList.as?galsaren={0}", Manager.CurrentGALSAREN);
                    break;
                case "notice":
                    path = string.Format("http://www.appstore.example/notice/getNoticeList.as?galsaren={0}", Manager.CurrentGALSAREN);
                    break;
                case "onlinesupport":
                    path = string.Format("http://www.appstore.example/mypage/getQnaList.as?galsaren={0}", Manager.CurrentGALSAREN);
                    break;
                case "partnerdeveloper":
                    path = "http://developer.mobile.example";
                    break;
                case "quavilormobiledevices":
                    path = "http://www.mobile.example";
                    break;
                case "quavilormobileinnovator":
                    // Same address as partnerdeveloper.
                    path = "http://developer.mobile.example";
                    break;
                case "quavilorappstv":
                    path = "http://tv.appstore.example";
                    break;
                case "privacypolicy":
                    path = "http://www.appstore.example/common/privacy.as";
                    break;
                case "termsandconditions":
                    path = "http://www.appstore.example/common/term.as";
                    break;
                case "sitemap":
                    path = "http://www.appstore.example/common/sitemap.as";
                    break;
                case "becomeapartner":
                    path = "http://www.appstore.example/about/becomePartner.as";
                    break;
                case "websitecredits":
                    path = string.Format("http://www.appstore.example/common/Imprint.as?galsaren={0}", Manager.CurrentGALSAREN);
                    break;
            }
            Process.Start(path);
        }
        #endregion
    }
}
