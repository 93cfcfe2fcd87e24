/*
 * Drives a stamp event page that shows one slot per stamp and stamps slots for purchases made
 * during the event period. The constructor stores the page size and the event start and end dates,
 * and picks the terms link and event images from the current GALSAREN. LoadModel branches on login
 * state. A signed-in user triggers a purchase history request through the base class; a signed-out
 * user gets PerPage empty slots and the sign-in prompt. When the purchase list arrives,
 * OnModelLoaded stamps orders dated within the period, sorts them by order ID and pads with empty
 * slots up to PerPage, setting IsMissionComplete when no padding was needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    public class StampEventViewModel : PageViewModelBase
    {
        /// <summary>
        /// Image paths bound by the view; all of them are set in the constructor when Manager is
        /// present.
        /// </summary>
        private string _goImage1Path = string.Empty;
        private string _goImage2Path = string.Empty;
        private string _goImage3Path = string.Empty;
        private string _bgStampImagePath = string.Empty;
        private string _eventInfoImagePath = string.Empty;
        private string _completeImagePath = string.Empty;
        private string _tncLinkPath = string.Empty;

        /// <summary>
        /// Both start collapsed; LoadModel sets them according to login state.
        /// </summary>
        private Visibility _goSignInVisibility = Visibility.Collapsed;
        private Visibility _stampImageVisibility = Visibility.Collapsed;

        /// <summary>
        /// The slots bound by the view. After a load there are at least PerPage entries, and more
        /// only when more matching orders than PerPage arrive.
        /// </summary>
        IEnumerable<StempEventItem> _stampEventProducts;
        private RelayCommand _signInCommand;
        private RelayCommand _onViewTncCommand;

        private bool _isMissionComplete = false;
        /// <summary>
        /// Copied from the request args. PerPage must parse as an integer, and each date must have
        /// at least eight characters in yyyyMMdd form, because it is cut into year, month and day.
        /// </summary>
        private string _perPage = string.Empty;
        private string _startDate = string.Empty;
        private string _endDate = string.Empty;

        public ICommand SignInCommand
        {
            get
            {
                if (this._signInCommand == null)
                {
                    // Created on the first read; the command parameter is ignored.
                    _signInCommand = new RelayCommand(param => OnSignIn());
                }
                return this._signInCommand;

            }
        }
        public ICommand OnViewTncCommand
        {
            get
            {
                if (this._onViewTncCommand == null)
                {
                    _onViewTncCommand = new RelayCommand(param => OnViewTnc());
                }
                return this._onViewTncCommand;

            }
        }

        public IEnumerable<StempEventItem> StampEventProducts
        {
            get
            {
                return _stampEventProducts;
            }
            set
            {
                _stampEventProducts = value;
                this.OnPropertyChanged("StampEventProducts");
            }
        }

        public bool IsMissionComplete
        {
            get
            {
                return _isMissionComplete;
            }
            set
            {
                _isMissionComplete = value;
                this.OnPropertyChanged("IsMissionComplete");
            }
        }


        public Visibility GoSignInVisibility
        {
            get
            {
                return this._goSignInVisibility;
            }
            set
            {
                this._goSignInVisibility = value;
                this.OnPropertyChanged("GoSignInVisibility");
            }
        }

        public Visibility StampImageVisibility
        {
            get
            {
                return this._stampImageVisibility;
            }
            set
            {
                this._stampImageVisibility = value;
                this.OnPropertyChanged("StampImageVisibility");
            }
        }

        public string EventInfoImagePath
        {
            get
            {
                return _eventInfoImagePath;
            }
            set
            {
                _eventInfoImagePath = value;
                this.OnPropertyChanged("EventInfoImagePath");
            }
        }
        public string CompleteImagePath
        {
            get
            {
                return _completeImagePath;
            }
            set
            {
                _completeImagePath = value;
                this.OnPropertyChanged("CompleteImagePath");
            }
        }

        public string GoImage1Path
        {
            get
            {
                return _goImage1Path;
            }
            set
            {
                _goImage1Path = value;
                this.OnPropertyChanged("GoImage1Path");
            }
        }
        public string GoImage2Path
        {
            get
            {
                return _goImage2Path;
            }
            set
            {
                _goImage2Path = value;
                this.OnPropertyChanged("GoImage2Path");
            }
        }
        public string GoImage3Path
        {
            get
            {
                return _goImage3Path;
            }
            set
            {
                _goImage3Path = value;
                this.OnPropertyChanged("GoImage3Path");
            }
        }
        public string BgStampImagePath
        {
            get
            {
                return _bgStampImagePath;
            }
            set
            {
                _bgStampImagePath = value;
                this.OnPropertyChanged("BgStampImagePath");
            }
        }
        public string TncLinkPath
        {
            get
            {
                return _tncLinkPath;
            }
            set
            {
                _tncLinkPath = value;
                this.OnPropertyChanged("TncLinkPath");
            }
        }
        public StampEventViewModel(AStoreStempEventRequestArgs args, string pageTitle)
            : base(pageTitle)
        {    
            // args must not be null; its PerPage, StartDate and EndDate are copied as given.
            this._perPage = args.PerPage;
            this._startDate = args.StartDate;
            this._endDate = args.EndDate;

            string sCoutry="";
            
            // Without a Manager, the terms link and all image paths stay empty strings.
            if (Manager != null)
            {
                                      
                // Picks the terms locale by GALSAREN; unlisted codes fall back to ko_KR.
                switch (Manager.CurrentGALSAREN)
                {                    
                    case "450":
                        sCoutry = "ko_KR";
                        break;

                    case "286":
                        sCoutry = "tr_TR";
                        break;

                    case "460":
                        sCoutry = "zh_CN";
                        break;

                    case "255":
                        sCoutry = "uk_UA";
                        break;
                    default:
                        sCoutry = "ko_KR";
                        break;
                }

                // The chosen locale becomes the first path segment of the terms page URL.
                this.TncLinkPath = string.Format("http://www.appstore.example/{0}/html/tnc_120326.html", sCoutry);


                // Only these two codes have their own "go" images; every other code uses the
                // shared ones.
                if (Manager.CurrentGALSAREN == "286" ||
                    Manager.CurrentGALSAREN == "255")
                {
                    GoImage1Path = string.Format("pack://application:,,,/AStorePlugin;component/Images/Event/Event_{0}_go.png", Manager.CurrentGALSAREN);
                    GoImage2Path = string.Format("pack://application:,,,/AStorePlugin;component/Images/Event/Event_{0}_go2.png", Manager.CurrentGALSAREN);
                    GoImage3Path = string.Format("pack://application:,,,/AStorePlugin;component/Images/Event/Event_{0}_go3.png", Manager.CurrentGALSAREN);
                }
                else
                {
                    GoImage1Path = "pack://application:,,,/AStorePlugin;component/Images/Event/Event_go.png";
                    GoImage2Path = "pack://application:,,,/AStorePlugin;component/Images/Event/Event_go2.png";
                    GoImage3Path = "pack://application:,,,/AStorePlugin;component/Images/Event/Event_go3.png";
                }

                // These three paths use the GALSAREN for every code, including codes that fell back in
                // the switch above.
                EventInfoImagePath = string.Format("pack://application:,,,/AStorePlugin;component/Images/Event/Event_{0}_1.png", Manager.CurrentGALSAREN);
                CompleteImagePath = string.Format("pack://application:,,,/AStorePlugin;component/Images/Event/Event_{0}_Complete.png", Manager.CurrentGALSAREN);
                BgStampImagePath = string.Format("pack://application:,,,/AStorePlugin;component/Images/Event/Event_bgStamp_{0}.png", Manager.CurrentGALSAREN);
            }           
        }

        public override void LoadModel()
        {           
            AStorePurchaseHistoryListRequestArgs _purchaseRequestArgs;

            // Only the Login state sends a request; every other state is handled as signed out.
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Login)
            {
                // Replaces the constructor-era argument with a purchase history request sized to
                // PerPage, so base.LoadModel sends this request.
                _purchaseRequestArgs = new AStorePurchaseHistoryListRequestArgs();
                _purchaseRequestArgs.PerPage = this._perPage;
                _currentArgument = _purchaseRequestArgs;
                base.LoadModel();
                // Visibility switches as soon as the request is sent, without waiting for the
                // response.
                this.GoSignInVisibility = System.Windows.Visibility.Collapsed;
                this.StampImageVisibility = System.Windows.Visibility.Visible;
            }
            else
            {                
                this.StampEventProducts = null;

                List<StempEventItem> items = new List<StempEventItem>();

                // int.Parse runs on every loop check, and a PerPage that is not an integer throws.
                // For example, "10" gives ten unstamped slots.
                for (int i = 0; i < int.Parse(this._perPage); i++ )
                {
                    StempEventItem item = new StempEventItem();
                    item.IsStamp = false;

                    items.Add(item);
                }
                this.StampEventProducts = items;

                this.GoSignInVisibility = System.Windows.Visibility.Visible;
                this.StampImageVisibility = System.Windows.Visibility.Collapsed;
                this.IsMissionComplete = false;
            }          
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {       
            // Other model types go straight to base handling and leave the slots unchanged.
            if (e.Model != null && e.Model is PurchaseProductList)
            {                
                PurchaseProductList products = e.Model as PurchaseProductList;                

                List<StempEventItem> orderedItems = new List<StempEventItem>();
                List<StempEventItem> stampEventProducts = new List<StempEventItem>();                

                foreach (PurchaseProduct item in products.PurchaseProducts)
                {
                    // The yyyyMMdd strings are rebuilt as yyyy-MM-dd on each pass so
                    // DateTime.Parse can read them.
                    string sStartDate = String.Format("{0}-{1}-{2}", this._startDate.Substring(0, 4), this._startDate.Substring(4, 2), this._startDate.Substring(6, 2));
                    string sEndDate = String.Format("{0}-{1}-{2}", this._endDate.Substring(0, 4), this._endDate.Substring(4, 2), this._endDate.Substring(6, 2));                    

                    // OrderDate is parsed with the current culture, and a value that cannot be
                    // parsed throws.
                    DateTime orderDate = DateTime.Parse(item.OrderDate);
                    DateTime startDate = DateTime.Parse(sStartDate);
                    DateTime endDate = DateTime.Parse(sEndDate);

                    // Both bounds are inclusive and compare full DateTime values; the end bound is
                    // midnight at the start of the end day.
                    if (startDate <= orderDate && orderDate <= endDate)
                    {
                        StempEventItem stampItems = new StempEventItem();
                        stampItems.IsStamp = true;
                        stampItems.ProductID = item.ProductID;
                        stampItems.CategoryID = item.CategoryID;
                        stampItems.CategoryName = item.CategoryName;
                        stampItems.ContentImgSmall = item.ContentImgSmall;
                        stampItems.ProductName = item.ProductName;
                        stampItems.OrderID = item.OrderID;
                        stampItems.OrderDate = item.OrderDate;

                        orderedItems.Add(stampItems);
                    }                    
                }      
                if (orderedItems.Count > 0)
                {
                    // Slots are ordered by OrderID using its type's default ordering, not by order
                    // date.
                    var query = from eventStampItem in orderedItems
                                orderby eventStampItem.OrderID
                                select eventStampItem;

                    foreach (StempEventItem item in query)
                    {
                        stampEventProducts.Add(item);
                    }
                }

                // With PerPage "6" and 4 stamped items the gap is 2, so two empty slots are added
                // and the mission is not complete. Six or more stamped items give a gap of 0 or
                // less, keep every item and complete the mission.
                int iGapCount = int.Parse(this._perPage) - stampEventProducts.Count;

                if (iGapCount > 0)
                {
                    for (int i = 0; i < iGapCount; i++)
                    {
                        StempEventItem item = new StempEventItem();
                        item.IsStamp = false;

                        stampEventProducts.Add(item);
                    }
                    this.StampEventProducts = stampEventProducts;
                    this.IsMissionComplete = false;
                }
                else
                {
                    this.StampEventProducts = stampEventProducts;
                    this.IsMissionComplete = true;
                }
            }

            // Base handling runs for every model, including when no purchase list arrived.
            base.OnModelLoaded(sender, e);
        }

        /// <summary>
        /// A parameter that is not a Product, or a Product with an empty ID, does nothing. Any
        /// other Product goes straight to the direct detail page, without the age checks done in
        /// the related-apps tab.
        /// </summary>
        protected override void GoToDetailView(object param)
        {
            Product _product = param as Product;
            if (_product != null)
            {
                AStoreProductDetailRequestArgs _detailArgs = new AStoreProductDetailRequestArgs(_product.ProductID, _product.ProductName, _product.CategoryID, _product.CategoryName, _product.RestrictedAge);
                if(!string.IsNullOrEmpty(_detailArgs.ProductId))
                Navigate(PageName.DirectProductDetail, _detailArgs);
            }            
        }

        private void OnSignIn()
        {
            // Opens the sign-in popup with no follow-up job.
            OpenLayerPopup(LayerPopupName.SignIn);
        }

        private void OnViewTnc()
        {
            // Opens the terms link chosen in the constructor, which is empty when there was no
            // Manager.
            AStoreUtil.LaunchWebUrl(this.TncLinkPath);
        }       
    }
}
