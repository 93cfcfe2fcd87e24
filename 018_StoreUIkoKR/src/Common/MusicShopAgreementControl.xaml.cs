/*
 * Shows the terms of use for one goods item and starts the purchase flow once the user agrees.
 * Setting PRIVINIXGoodsInfo to a non-empty value runs the change callback, which splits the text
 * into service type, pay type, product id, collection id and sequence number, stores them in
 * fields and binds the matching agreement XML into ctAgreementInfo. The purchase command then
 * reads price, name and pay type from the XmlNode items in DataContext and opens either the
 * season-ticket popup or the period-payment browser window. Both openers and the back command read
 * the stored fields, so the goods info must be set before either command is used.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using System.Windows.Input;

using CalleVex.UI.Dialogs;

using StoreUI_ko_KR.WindowControl;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// MusicShopAgreementControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MusicShopAgreementControl : UserControl
    {
        /// <summary>
        /// Registered with an empty-string default, so the change callback runs only when the value
        /// actually changes; assigning the empty default again does nothing.
        /// </summary>
        public static readonly DependencyProperty PRIVINIXGoodsInfoProperty = DependencyProperty.RegisterAttached("PRIVINIXGoodsInfo", typeof(string), typeof(MusicShopAgreementControl), new UIPropertyMetadata("", ServiceTypeChangedCallBack));

        /// <summary>
        /// 상품 정보
        /// </summary>
        public string PRIVINIXGoodsInfo
        {
            get { return (string)GetValue(PRIVINIXGoodsInfoProperty); }
            set { SetValue(PRIVINIXGoodsInfoProperty, value); }
        }

        /// <summary>
        /// 상품 정보가 변경되었을시 이벤트 핸들
        /// </summary>
        /// <param name="property"></param>
        /// <param name="args"></param>
        private static void ServiceTypeChangedCallBack(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            // An empty new value is ignored, so the stored fields and the bound agreement content
            // keep whatever an earlier value set.
            if (!args.NewValue.Equals(""))
            {
                if (args.Property.Name == "PRIVINIXGoodsInfo")
                {
                    (property as MusicShopAgreementControl).SetPageBinding(args.NewValue.ToString());
                }
            }
        }

        /// <summary>
        /// 서비스 인증 방식을 구분하는 타입
        /// </summary>
        private string strServiceType = string.Empty;

        /// <summary>
        /// 서비스 결재 타입을 구분하기 위한 구분자
        /// </summary>
        private string strPayType = string.Empty;

        // 초기 셋팅에 필요한 변수
        private string strProdId = string.Empty;
        private string strCollId = string.Empty;
        private string strSeqNo = string.Empty;
        private string strGoodsInfo = string.Empty;

        public MusicShopAgreementControl()
        {
            InitializeComponent();
        }

        #region Event

        /// <summary>
        /// 구매 버튼을 처리한다.(업무 실행)
        /// </summary>
        /// <param name="sender">이벤트 리스너</param>
        /// <param name="e">실행 이벤트 파라메타</param>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            string blng_cd = string.Empty;
            string goodsTitle = string.Empty;
            int totPrice = 0;
            string payType = string.Empty;
            
            // The footer lives inside a DataTemplate, so its checkboxes are reached through the
            // presenter that the template generated under ctAgreementFooter, not by their names on
            // this control.
            DataTemplate dt = (sender as MusicShopAgreementControl).FindResource("dtAgreementFooter") as DataTemplate;
            ContentPresenter cp = Utils.FindVisualChild<ContentPresenter>(ctAgreementFooter);
            Grid footerControl = (Grid)dt.FindName("spAgreementFooter", cp);

            CheckBox chkSms = footerControl.FindName("chkSMSEmail") as CheckBox;
            CheckBox chkAgreementAgree = footerControl.FindName("chkAgreement") as CheckBox;

            // 공통으로 사용
            if (!(bool)chkAgreementAgree.IsChecked)
            {
                Utils.MessageBox(this, "서비스 이용약관에 동의하지 않으시면 가입할 수 없습니다.", "상품 구매 안내", TypedMessagePanel.MessageType.Information, MessageBoxOption.OK);
                return;
            }

            // Every node overwrites price, title and pay type, so when DataContext holds several
            // items only the last one's values are used.
            System.Collections.ICollection goodsCollection = this.DataContext as System.Collections.ICollection;
            foreach (XmlNode node in goodsCollection)
            {
                totPrice = Convert.ToInt32(node.SelectSingleNode("GoodsPrice").InnerText);
                goodsTitle = node.SelectSingleNode("GoodsName").InnerText;
                payType = node.SelectSingleNode("PayType").InnerText;
            }

            // Only "season" and "period" start a purchase; any other pay type, including the empty
            // one left by an empty DataContext, ends the command silently. For a season ticket,
            // cash and point text such as "12,000" arrives as "12000".
            switch (payType)
            {
                case "season":
                    // 시작 정기권
                    OpenBuySeasonTiket(txtCash.Text.Replace(",","").Trim(), txtPoint.Text.Replace(",", "").Trim(), totPrice, goodsTitle);
                    break;
                case "period":
                    // 기간제 무제한
                    OpenBuyPeriodTiket();
                    break;
            }
        }

        /// <summary>
        /// 이전 페이지로 이동
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackClick(object sender, ExecutedRoutedEventArgs e)
        {
            string goPage = string.Empty;
            // The stored service type picks the target: "unlimited" goes back to the device
            // purchase page with the original goods string and ids in the query, and every other
            // value, including an unset one, goes to the service page.
            switch (strServiceType)
            {
                case "unlimited":
                    goPage = string.Format("{0}?goodsInfo={1}&prodId={2}&collId={3}&paySeqNo={4}", Properties.Resources.PAGE_PURCHASE_DEVICE, strGoodsInfo, strProdId, strCollId, strSeqNo);
                    break;
                default:
                    goPage = Properties.Resources.PAGE_SERVICE_SERVICE;
                    break;
            }

            // 돌아가기 버튼은 무조건 비로그인 시점으로 이동함 : S1, S3 페이지 환경으로 변경
            Utils.GoToPageItem(sender, StoreUITemplate.XAML_DOMAIN + goPage, GoPageType.SecurePage, "N");
        }

        /// <summary>
        /// 구매 버튼 CommandBinding 이벤트 핸들러
        /// </summary>
        /// <param name="sender">이벤트 발생 리스너</param>
        /// <param name="e">이벤트 핸들 정보</param>
        private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The purchase command is always enabled; the agreement checkbox is checked inside the
            // executed handler instead.
            e.CanExecute = true;
        }

        #endregion

        #region Method

        /// <summary>
        /// Splits the goods string on the "|^|" separator. For example
        /// "unlimited|^|season|^|P1|^|C1|^|3" gives service "unlimited", pay "season", product
        /// "P1", collection "C1" and sequence "3". The agreement content is rebound even when the
        /// split fails, using the previous service and pay types.
        /// </summary>
        private void SetPageBinding(string goodsInfo)
        {
            string[] splitGoodsInfo = null;

            if (!string.IsNullOrEmpty(goodsInfo))
            {
                strGoodsInfo = goodsInfo;
                splitGoodsInfo = goodsInfo.Split(new string[] { "|^|" }, StringSplitOptions.None);
                // Exactly five parts are required; with any other count the raw string is still
                // kept for the back link, but the five fields stay unchanged.
                if (splitGoodsInfo.Length == 5)
                {
                    strServiceType = splitGoodsInfo[0];
                    strPayType = splitGoodsInfo[1];
                    strProdId = splitGoodsInfo[2];
                    strCollId = splitGoodsInfo[3];
                    strSeqNo = splitGoodsInfo[4];
                }
            }

            SetAgreementContentBindig(strServiceType, strPayType);
        }

        /// <summary>
        /// 이용약관 바인딩 처리
        /// </summary>
        /// <param name="serviceType">서비스 타입</param>
        /// <param name="payType">결재 타입</param>
        private void SetAgreementContentBindig(string serviceType, string payType)
        {
            XmlDataProvider xmlProvider = null;
            try
            {
                xmlProvider = new XmlDataProvider();
                xmlProvider.Source = new Uri(StoreUITemplate.XAML_DOMAIN + "/xml/common/goodsAgreementData.xml");
                // The element path is built from the upper-cased types, so service "unlimited"
                // with pay "season" selects /GoodsRoot/Goods/AgreementInfo/UNLIMITED/SEASON in the
                // agreement XML.
                xmlProvider.XPath = string.Format("/GoodsRoot/Goods/AgreementInfo/{0}/{1}", serviceType.ToUpper(), payType.ToUpper());
                ctAgreementInfo.Content = xmlProvider;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (xmlProvider != null)
                    xmlProvider = null;
            }
        }

        // 시즌 티켓 구매창 이동
        private void OpenBuySeasonTiket(string chash, string point, int totalPrice, string title)
        {
            int intTotalCash = 0;
            int intTotalPoint = 0;
            BuySeasonTicketsControl paySeasonPage = null;

            try
            {
                // An empty amount counts as 0; any other text that is not a whole number makes
                // Convert.ToInt32 throw, and the exception is rethrown to the caller.
                intTotalCash = chash.Equals(string.Empty) ? 0 : Convert.ToInt32(chash);
                intTotalPoint = point.Equals(string.Empty) ? 0 : Convert.ToInt32(point);
                paySeasonPage = new BuySeasonTicketsControl(this, intTotalCash, intTotalPoint, totalPrice, title, strProdId, strCollId, strSeqNo);
                Utils.OpenWidgetPopup(this, title, paySeasonPage, "P");
            }
            catch
            {
                throw;
            }
            finally
            {
                if (paySeasonPage != null)
                    paySeasonPage = null;
            }
        }

        // 기간제 팝업창 OPEN
        private void OpenBuyPeriodTiket()
        {
            // The payment URL carries the product, collection and sequence ids stored by
            // SetPageBinding, so they are empty when no five-part goods string has been set.
            string url = string.Format("{0}/billing/batchPayRequest.do?prodId={1}&collId={2}&paySeqNo={3}",StoreUITemplate.XAML_DOMAIN, strProdId, strCollId, strSeqNo);
            BrowserControl pdp = new BrowserControl(this, url, "정기권 결재창", 380, 550, "payment", false);
        }
        #endregion

        /// <summary>
        /// AgreementControl Unload Event Callback
        /// </summary>
        /// <param name="sender">이벤트 리스너</param>
        /// <param name="e">핸들러</param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // The bindings are removed here and restored when this same instance is loaded again.
            Utils.ClearCommandBindingsUntilLoaded(this);
        }

    }//end of class
}//end of namespace
