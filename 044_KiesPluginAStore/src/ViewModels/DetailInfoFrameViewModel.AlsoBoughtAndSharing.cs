/*
 * Adds the sharing and also-bought parts to the product detail frame. Lazily built commands can
 * open the seller's page, jump to another product's detail, post the product to Twitter or
 * Facebook, show copyable embed HTML, or open an email popup. External addresses are checked with
 * AStoreUtil.IsValidUrl and opened through Process.Start, and a launch failure is logged instead
 * of thrown. SetAgeLimitDP turns the product's age-limit text into display text and, for some
 * categories, an icon path. Most handlers read the current Product, so while it is null they
 * either do nothing or log an error.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;

using System.Diagnostics;
using System.ComponentModel;
using Kies.Plugin.StoreLib.SNS;

using System.Web;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// 상세정보를 보여주는 프레임
    /// </summary>
    public partial class DetailInfoFrameViewModel
    {
        #region Fields

        private DetailProductListViewModel _detailProductListVM;
        private DetailTabControlViewModel _detailTabControlViewModel;
        private bool _isItemEmpty;

        /// <summary>
        /// Command backing fields start null. Each command property below builds its RelayCommand
        /// on first read and returns that same instance on every later read.
        /// </summary>
        private RelayCommand _moveSellerHomePageCommand;
        private RelayCommand _alsoBoughtItemClickCommand;
        private RelayCommand _postMsgToSnsCommand;
        private RelayCommand _showEmailCommand;
        private RelayCommand _showSourceCodeCopyCommand;

#endregion Fields
#region Constructor

        ~DetailInfoFrameViewModel()
        {
        }

#endregion Constructor
#region Properties

        /// <summary>
        /// Setting this raises PropertyChanged even when the same instance is assigned again,
        /// because there is no equality check.
        /// </summary>
        public DetailTabControlViewModel DetailTabControlViewModel
        {
            get { return _detailTabControlViewModel; }
            set
            {
                _detailTabControlViewModel = value;
                OnPropertyChanged("DetailTabControlViewModel");
            }
        }

        public bool IsItemEmpty
        {
            get { return _isItemEmpty; }
            set
            {
                _isItemEmpty = value;
                OnPropertyChanged("IsItemEmpty");
            }
        }

#region Command

        /// <summary>
        /// None of these commands is given a can-execute predicate, so their enabled state is left
        /// to RelayCommand's default.
        /// </summary>
        public ICommand MoveSellerHomePageCommand
        {
            get
            {
                return _moveSellerHomePageCommand ??
                       (_moveSellerHomePageCommand = new RelayCommand(
                                                           param => this.OnMoveSellerHomePage(param)));
            }
        }

        public ICommand AlsoBoughtItemClickCommand
        {
            get
            {
                return _alsoBoughtItemClickCommand ??
                       (_alsoBoughtItemClickCommand = new RelayCommand(
                                                           param => this.OnAlsoBoughtItemClick(param)));
            }
        }

        public ICommand PostMsgToSnsCommand
        {
            get
            {
                return _postMsgToSnsCommand ??
                       (_postMsgToSnsCommand = new RelayCommand(
                                                           param => this.OnPostMsgToSnsCommand(param)));
            }
        }

        public ICommand ShowSourceCodeCopyCommand
        {
            get
            {
                return _showSourceCodeCopyCommand ??
                       (_showSourceCodeCopyCommand = new RelayCommand(
                                                           param => this.ShowSourceCodeCopyDialog(param)));
            }
        }

        public ICommand ShowEmailCommand
        {
            get
            {
                return _showEmailCommand ??
                    (_showEmailCommand = new RelayCommand(
                                            param => this.ShowEmailDialog(param)));
            }
        }

        #endregion  Command

        #region SNS

        public ISNSService SNSService { get; set; }

#endregion SNS
#region List

        private IEnumerable<Product> _alsoBoughtProducts;
        /// <summary>
        /// The sequence reference is stored as given and is not enumerated here, so a lazy query
        /// would run only when a binding enumerates it.
        /// </summary>
        public IEnumerable<Product> AlsoBoughtProducts
        {
            get { return _alsoBoughtProducts; }
            set
            {
                _alsoBoughtProducts = value;
                OnPropertyChanged("AlsoBoughtProducts");
            }
        }

        private string _totalCount;
        /// <summary>
        /// The count is held as a string, so any number formatting has to happen before it is
        /// assigned.
        /// </summary>
        public string TotalCount
        {
            get { return _totalCount; }
            set
            {
                _totalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }

        /// <summary>
        /// Starts Collapsed, so the bound element stays hidden until some code sets it to Visible.
        /// </summary>
        private Visibility _isGlobalVisiblity = Visibility.Collapsed;
        public Visibility IsGlobalVisiblity
        {
            get { return _isGlobalVisiblity; }
            set
            {
                _isGlobalVisiblity = value;
                OnPropertyChanged("IsGlobalVisiblity");
            }

        }

#endregion
#endregion Properties
#region Override Methods
        private bool _isAlsoBoughtReceived = false;

#endregion Override Methods
#region Private Methods
#region Url Check
#endregion  Url Check
#region Update LineMap
#endregion  Update LineMap
#region Detail Information
#endregion Detail Information
#region ScreenShot
#endregion ScreenShot
#region ScreenMovie
#endregion ScreenMovie
#region Comments
#endregion Comments
#region Event
#endregion Event

        /// <summary>
        /// Only a Product argument navigates; anything else, including null, is ignored. The
        /// product ID, product name, category ID and category name are copied into the request so
        /// that the DirectProductDetail page can load that product.
        /// </summary>
        protected override void GoToDetailView(object param)
        {
            Product product = param as Product;

            if (product != null)
            {
                AStoreProductDetailRequestArgs detailArgs = new AStoreProductDetailRequestArgs(
                    product.ProductID
                    , product.ProductName
                    , product.CategoryID
                    , product.CategoryName
                    );

                Navigate(PageName.DirectProductDetail, detailArgs);
            }
        }

#region Commad Events
#region Url Check
#endregion  Url Check

        /// <summary>
        /// 판매자 홈페이지로 이동
        /// </summary>
        private void OnMoveSellerHomePage(object param)
        {
            // A parameter that is not a Product falls through silently, with nothing logged.
            if (param is Product)
            {
                Product tempProduct = param as Product;
                #region Url Check
                if (tempProduct != null)
                {
                    // The seller address is checked before Process.Start, which hands the string
                    // to the system shell. An address that fails the check is only logged and
                    // nothing opens.
                    if (AStoreUtil.IsValidUrl(tempProduct.SellerUri))
                    {
                        try
                        {
                            Process.Start(tempProduct.SellerUri);
                        }
                        catch (Exception exception)
                        {
                            AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while start process!", exception);
                        }
                    }
                    else
                    {
                        AStoreLogger.Error(string.Format("[DetailInfoFrameViewModel] Invalid URL : {0}", tempProduct.SellerUri));
                    }
                }
                #endregion  Url Check
            }
        }

        /// <summary>
        /// Also-bought items reuse the same detail navigation, so a click whose parameter is not a
        /// Product does nothing.
        /// </summary>
        private void OnAlsoBoughtItemClick(object param)
        {
            this.GoToDetailView(param);
        }

        #endregion Commad Events

        #region SNS

        // Command 실행
        private void OnPostMsgToSnsCommand(object param)
        {
            // Nothing happens when the code string is null or empty, or when no product is loaded.
            string cmd = param as string;
            if (!string.IsNullOrEmpty(cmd) && this.Product != null)
            {
                string url = string.Empty;

                // "T" and "F", in any case, choose Twitter and Facebook; any other value leaves
                // url empty, so nothing opens.
                switch (cmd.ToUpper())
                {
                    case "T":
                        // Product name and link are URL-encoded separately because each is a
                        // single query value of the share address.
                        url = string.Format(
                                            "http://twitter.com/intent/tweet?text={0}&url={1}",
                                            HttpUtility.UrlEncode("[" + this.Product.ProductName + "]"),
                                            HttpUtility.UrlEncode(string.Format("http://appstore.example/t.as?k={0}", this.Product.ProductID))
                                            );
                        break;
                    // The Facebook title differs from the Twitter text by a leading space. With
                    // UrlEncode, a product named Foo gives t=+%5bFoo%5d, because the space becomes
                    // a plus sign and the brackets are percent-encoded.
                    case "F":
                        url = string.Format(
                                            "http://www.facebook.com/sharer.php?t={0}&u={1}",
                                            HttpUtility.UrlEncode(" [" + this.Product.ProductName + "]"),
                                            HttpUtility.UrlEncode(string.Format("http://www.appstore.example/topApps/topAppsDetail.as?productId={0}", this.Product.ProductID))
                                            );
                        break;
                    default:
                        break;
                }

                if (!string.IsNullOrEmpty(url))
                {
                    // open url with web browser
                    #region Url Check
                    if (AStoreUtil.IsValidUrl(url))
                    {
                        // The address is validated even though it is built here, because the
                        // encoded product fields are part of it. A Process.Start failure is logged
                        // and never propagates out of the command.
                        try
                        {
                            Process.Start(url);
                        }
                        catch (Exception exception)
                        {
                            AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while start process!", exception);
                        }
                    }
                    else
                    {
                        AStoreLogger.Error(string.Format("[DetailInfoFrameViewModel] Invalid URL : {0}", url));
                    }
                    #endregion  Url Check
                }
            }
        }

        private void ShowSourceCodeCopyDialog(object param)
        {
            try
            {
                // Builds embed HTML and fills it with string.Format: {0} image, {1} category, {2}
                // product id, {3} product name. Literal braces added to this markup would need
                // doubling, or Format throws.
                string SnsDetailUrl = "<table width='520' border='0' cellpadding='0' cellspacing='0'>";

                // The three column widths add up to the table width, 90 + 20 + 410 = 520. They
                // give an image column, a gap column and a text column.
                SnsDetailUrl += "<col width='90'/>";
                SnsDetailUrl += "<col width='20'/>";
                SnsDetailUrl += "<col width='410'/>";

                SnsDetailUrl += "<tr><td colspan='3' height='35'></td></tr>";

                SnsDetailUrl += "<tr valign='top'>";
                SnsDetailUrl += "<td>";
                // Placeholder {2} appears twice, so the image and the product name both link to
                // the same detail page for this product ID.
                SnsDetailUrl += "<a href='http://www.appstore.example/topApps/topAppsDetail.as?productId={2}'><img src='{0}' style='border:0; width:88px; height:90px;'/></a>";
                SnsDetailUrl += "</td>";

                SnsDetailUrl += "<td width='20'></td>";

                SnsDetailUrl += "<td width='410'>";
                // The text column holds a nested table 410 wide. Its first row is the linked
                // product name and its second row is the category.
                SnsDetailUrl += "<table width='410' border='0' cellpadding='0' cellspacing='0'>";
                SnsDetailUrl += "<tr>";
                SnsDetailUrl += "<td style='font-weight:bold; font-size:12px; font-family:Arial; color:#1d53b6; padding-bottom:5px;'>";
                SnsDetailUrl += "<a href='http://www.appstore.example/topApps/topAppsDetail.as?productId={2}'>{3}</a>";
                SnsDetailUrl += "</td>";
                SnsDetailUrl += "</tr>";

                SnsDetailUrl += "<tr valign='top'>";
                SnsDetailUrl += "<td style='font-weight:bold; font-size:12px; font-family:Arial; color:#5b5b5b; height:22px;'>{1}</td>";
                SnsDetailUrl += "</tr>";

                SnsDetailUrl += "<tr valign='top'>";

                // The category and product names are HTML-encoded. If Product is null this throws,
                // and the catch below logs it so no popup opens.
                string url = string.Format(SnsDetailUrl
                    , Product.ContentImgBig
                    , HttpUtility.HtmlEncode(Product.CategoryName)
                    , Product.ProductID
                    , HttpUtility.HtmlEncode(Product.ProductName));

                // The finished HTML is passed to the SourceCodeCopy popup wrapped in
                // AStoreSimpleArgs. The command parameter is not used.
                this.OpenLayerPopup(LayerPopupName.SourceCodeCopy, new AStoreSimpleArgs(url));
            }
            catch (Exception exception)
            {
                AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while process ShowSourceCodeCopyDialog()!", exception);
            }
        }

        private void ShowEmailDialog(object param)
        {
            // The parameter is ignored, and no arguments are passed to the EmailRecommended popup.
            this.OpenLayerPopup(LayerPopupName.EmailRecommended);
        }

#endregion SNS        
#region Data Bindings

        private void SetAgeLimitDP(string ageLimit)
        {
            // The flag is cleared first so the icon shows only when the name-auth branch below
            // sets it again. Every other path, including the catch, leaves it false.
            this.IsAgeLimitIcon = false;            
            try
            {
                // A trailing "+" is removed before parsing, for example "12+" becomes 12. A failed
                // parse leaves 0, which displays as the all-ages text.
                string strAge = ageLimit.Contains("+") ? ageLimit.Replace("+", string.Empty) : ageLimit;
                int AgeLimitNum = 0;
                int.TryParse(strAge, out AgeLimitNum);

                // For GALSAREN "450", name-auth categories get an icon for 0, 12, 15 or 18, with any
                // other age using the all-ages icon. In other categories, ages up to 4 are treated
                // as all ages.
                if (ManagedViewModelBase.Manager.CurrentGALSAREN == "450")
                {                    
                    //  이름인증 대상카테고리면 아이콘을 사용함.
                    if (ManagedViewModelBase.Manager.NameAuthCategoryIDList.Contains(Product.CategoryID))
                    {
                        switch(AgeLimitNum)
                        {
                            case 0:
                                AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_01_all.png";
                                break;
                            case 12:
                                AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_02_12.png";
                                break;
                            case 15:
                                AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_03_15.png";
                                break;
                            case 18:
                                AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_04_18.png";
                                break;
                            default:
                                AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_01_all.png";
                                break;
                        }
                        // This is the only place the icon flag becomes true. In these categories
                        // it is set for every age, because the default case also picks an icon.
                        this.IsAgeLimitIcon = true;
                    }
                    else
                    {
                        if (AgeLimitNum <= 4)
                        {
                            AgeLimitNum = 0;
                        }
                    }                    
                }

                // Worked example under "450": "15+" in a name-auth category gives 15, the 15 icon
                // and the formatted age text. "3+" outside those categories becomes 0 and shows
                // the all-ages text. Outside "450", "3+" stays 3 and is formatted as an age.
                if (AgeLimitNum == 0)
                {
                    AgeLimitDP = StringResource.AQuavilorApps289;
                }
                else
                {                                        
                    // Under GALSAREN "450", ages 18 and over use the adult text instead of the
                    // formatted age, for example 19 shows the same text as 18.
                    if (ManagedViewModelBase.Manager.CurrentGALSAREN == "450" && AgeLimitNum >= 18)
                    {
                        AgeLimitDP = StringResource.AQuavilorApps322;
                    }
                    else
                    {
                        // The age is passed to the resource text as its single format argument.
                        AgeLimitDP = string.Format(StringResource.AQuavilorApps290, AgeLimitNum.ToString());
                    }

                }
            }
            catch (Exception exception)
            {
                AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while process SetAgeLimitDP()!", exception);
                // A null ageLimit throws at Contains and lands here, so the all-ages text is
                // shown.
                AgeLimitDP = StringResource.AQuavilorApps289;
            }
        }

        private static Action<MessageBoxResult> rs;
        private static Action<MessageBoxResult> rt;

        #endregion Data Bindings

        #endregion Private Methods
    }
}
