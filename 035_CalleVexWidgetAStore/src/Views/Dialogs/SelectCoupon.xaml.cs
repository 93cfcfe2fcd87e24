/*
 * A coupon dialog inside a purchase view (_parent, a PurchaseNPayment). It lists the product's
 * coupons as radio buttons, bound by XPath to an XmlDataProvider loaded from the parent's
 * ProductInfoXMLUri. Ok_Click hands the checked coupon's fields to _parent.ApplyCoupon and
 * collapses the enclosing Border. A typed coupon number is validated and sent as a createCoupon
 * job to AStoreManagerRef, and CreateCouponCallback either reloads the list or shows an error.
 * Errors are hidden again by a 3-second one-shot DispatcherTimer. _parent must be set before
 * Refresh loads anything.
 */
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using CalleVex.Common.Util;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    /// <summary>
    /// SelectCoupon.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectCoupon : UserControl
    {
        /// <summary>
        /// Set from the discount sequence text of the coupon last applied in Ok_Click.
        /// UserControl_IsVisibleChanged compares it with each item's coupon ID text to re-check a
        /// radio button.
        /// </summary>
        private string currCouponID;

        private DispatcherTimer _timer;

        /// <summary>
        /// Points the ui_pvdCouponList resource at the new Uri. Refreshing that same provider in
        /// Ok_Click reloads the list.
        /// </summary>
        private static void MyCouponUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
            {
                return;
            }

            XmlDataProvider pvd = (d as SelectCoupon).FindResource("ui_pvdCouponList") as XmlDataProvider;
            pvd.Source = e.NewValue as Uri;
        }

        /// <summary>
        /// Owning purchase view. Nearly every handler dereferences it without a null check; only
        /// Refresh tolerates null.
        /// </summary>
        public PurchaseNPayment _parent { get; set; }

        /// <summary>
        /// Refresh assigns its Source and binds the list to it, so it must hold a provider before
        /// Refresh runs.
        /// </summary>
        public XmlDataProvider MyCouponProvider
        {
            get { return (XmlDataProvider)GetValue(MyCouponProviderProperty); }
            set { SetValue(MyCouponProviderProperty, value); }
        }

        /// <summary>
        /// Coupon 객체들의 bindingPath
        /// </summary>
        public Uri MyCouponList
        {
            get { return (Uri)GetValue(MyCouponListProperty); }
            set { SetValue(MyCouponListProperty, value); }
        }

        public static readonly DependencyProperty MyCouponProviderProperty =
            DependencyProperty.Register("MyCouponProvider", typeof(XmlDataProvider), typeof(SelectCoupon), new PropertyMetadata());

        public static readonly DependencyProperty MyCouponListProperty =
            DependencyProperty.Register("MyCouponList", typeof(Uri), typeof(SelectCoupon), new PropertyMetadata(MyCouponUriPropertyChanged));

        /// <summary>
        /// The timer is built and wired here but not started; only error paths start it.
        /// </summary>
        public SelectCoupon()
        {
            this.InitializeComponent();
            this._timer = new DispatcherTimer();
            InitTimer();
        }

        private void InitTimer()
        {
            // DispatcherTimer raises Tick on the UI thread, so the handler can touch controls
            // directly.
            this._timer.Tick += new EventHandler(_timer_Tick);
            // Timer Interval 3 Seconds;
            this._timer.Interval = new TimeSpan(0, 0, 3);
            // Stop leaves the timer idle. Start is called only when an error message is shown.
            this._timer.Stop();
        }

        /// <summary>
        /// When the dialog becomes visible, re-checks the radio button of the coupon whose ID text
        /// matches currCouponID. A list with no ItemsSource is skipped.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility != Visibility.Visible)
            {
                return;
            }

            // Popup의 서브 콘텐츠 영역 Checked
            CheckBox btn = VisualTreeSearch.GetDescendantByName(this._parent, "ui_chkDiscountCancel") as CheckBox;

            Border applayParent = VisualTreeSearch.FindByParentType(this, typeof(Border)) as Border;

            // 리스트 뷰 찾기
            ListView lsv = this.FindName("ui_lsvCoupons") as ListView;

            // 아이템 소스 체크
            if (lsv.ItemsSource == null)
            {
                return;
            }

            // Stops at the first item that has no generated container, so items after it are not
            // examined.
            foreach (XmlElement _node in lsv.ItemsSource)
            {
                ListViewItem item = lsv.ItemContainerGenerator.ContainerFromItem(_node) as ListViewItem;

                if (item == null)
                {
                    break;
                }
    
                string thisCouponID = (item.Template.FindName("ui_tbkCouponID", item) as TextBlock).Text;
               
                if (thisCouponID == currCouponID)
                {
                    (VisualTreeSearch.GetDescendantByType(item, typeof(RadioButton)) as RadioButton).IsChecked = true;
                }
            }
        }

        public override void OnApplyTemplate()
        {
            // 템플릿 적용 후.
            base.OnApplyTemplate();

            // 리프레시
            this.Refresh();
        }

        /// <summary>
        /// Checking the direct-input option reveals the text box and its submit button. Unchecking
        /// hides them again.
        /// </summary>
        private void DirectInput_Checked(object sender, RoutedEventArgs e)
        {
            this.ui_btnInput.Visibility = Visibility.Visible;
            this.ui_tbxDirectInput.Visibility = Visibility.Visible;
        }

        private void DirectInput_Unchecked(object sender, RoutedEventArgs e)
        {
            this.ui_btnInput.Visibility = Visibility.Collapsed;
            this.ui_tbxDirectInput.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Acts only when the routed click began on a Button. It applies the first checked coupon,
        /// if any. It then checks the parent's ui_chkDiscountCancel box, whether or not a coupon
        /// was applied.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is Button)
            {
                // Popup의 서브 콘텐츠 영역 Checked
                CheckBox btn = VisualTreeSearch.GetDescendantByName(this._parent, "ui_chkDiscountCancel") as CheckBox;
                Border applayParent = VisualTreeSearch.FindByParentType(this, typeof(Border)) as Border;

                // 쿠폰 Radio 버튼 리스트 뷰
                ListView lsv = this.FindName("ui_lsvCoupons") as ListView;

                // 리스트 뷰 참조 체크
                if (lsv != null && lsv.ItemsSource != null)
                {
                    // 레지스터 버튼
                    RadioButton rbtn;

                    // UI 엘리먼트
                    TextBlock uiTbkCouponID;
                    TextBlock uiTbkDiscountType;
                    TextBlock uiTbkDiscountPrice;
                    TextBlock uiTbkDiscountSeq;
                    TextBlock uiTbkDiscountRate;
                    TextBlock uiTbkCouponName;

                    // UI 스트링
                    string strDiscountType;
                    string strDiscountPrice;
                    string strDiscountSeq;
                    string strDiscountRate;
                    string strCouponName;

                    // 리스트 뷰의 아이템 소스용 XmlElement
                    foreach (XmlElement node in lsv.ItemsSource)
                    {
                        // 리스트 뷰에서 XmlElement 에 해당 하는 리스트 뷰 아이템 찾기
                        ListViewItem item = lsv.ItemContainerGenerator.ContainerFromItem(node) as ListViewItem;
                        // Like the visibility handler, the scan ends at the first item without a
                        // generated container.
                        if (item == null)
                        {
                            break;
                        }

                        // 레지스터 버튼
                        rbtn = VisualTreeSearch.GetDescendantByType(item, typeof(RadioButton)) as RadioButton;

                        // 레지스터 버튼이 체크 되냐
                        if (rbtn.IsChecked.GetValueOrDefault() == true)
                        {
                            // UI 엘리먼트 스트링 바인딩 대신 직접. 끌어오기
                            uiTbkCouponID = item.Template.FindName("ui_tbkCouponID", item) as TextBlock;
                            // Values are read from the item's template TextBlocks rather than from
                            // the XmlElement, so they are the displayed strings.
                            uiTbkDiscountType = item.Template.FindName("ui_tbkDiscountType", item) as TextBlock;
                            uiTbkDiscountPrice = item.Template.FindName("ui_tbkDiscountPrice", item) as TextBlock;
                            uiTbkDiscountSeq = item.Template.FindName("ui_tbkDiscountSeq", item) as TextBlock;
                            uiTbkDiscountRate = item.Template.FindName("ui_tbkDiscountRate", item) as TextBlock;
                            uiTbkCouponName = item.Template.FindName("ui_tbkCouponName", item) as TextBlock;

                            // 스트링
                            strDiscountType = uiTbkDiscountType.Text;
                            strDiscountPrice = uiTbkDiscountPrice.Text;
                            strDiscountSeq = uiTbkDiscountSeq.Text;
                            strDiscountRate = uiTbkDiscountRate.Text;
                            strCouponName = uiTbkCouponName.Text;

                            // The discount sequence becomes both the remembered selection and the
                            // last ApplyCoupon argument.
                            currCouponID = strDiscountSeq;

                            // 적용
                            _parent.ApplyCoupon(strCouponName, strDiscountType, strDiscountRate, strDiscountPrice, currCouponID);

                            // 쿠폰 프로바이더 리프레쉬
                            XmlDataProvider pvd = this.FindResource("ui_pvdCouponList") as XmlDataProvider;
                            // Reloads the list so it reflects the applied coupon.
                            pvd.Refresh();

                            // 팝업 끄기
                            applayParent.Visibility = Visibility.Collapsed;
                            // Only one coupon is applied per click.
                            break;
                        } // if radio buton
                    } // foreach liestview item
                } // if list view is not null

                // Runs after the loop on every Button click, including when no radio button was
                // checked.
                btn.IsChecked = true;
            }//Button click
        }//void

        private void Cancel_Click(object sender, RoutedEventArgs e) 
        {
            // Assumes the layout is Border, then Grid, then this control; hiding the Border closes
            // the dialog. Close_Click does the same.
            Border parent = (this.Parent as Grid).Parent as Border;
            parent.Visibility = Visibility.Collapsed;
            this.ui_spnErrorMessage.Visibility = Visibility.Collapsed;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Border parent = (this.Parent as Grid).Parent as Border;
            parent.Visibility = Visibility.Collapsed;
            this.ui_spnErrorMessage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Sends a typed coupon number to be registered for the current product. The reply arrives
        /// later in CreateCouponCallback.
        /// </summary>
        private void RegisterCouponDo(string couponID)
        {
            string errMsg = string.Empty;
       
            try
            {
                // The product ID is read by position from the query part of ProductInfoXMLUri.
                string[] tmpStr = _parent.ProductInfoXMLUri.Split('?');
                // Takes 12 characters starting at index 10 of the query. For example,
                // aaaaaaaaa=000000000001&x=1 yields 000000000001. A missing '?' or a shorter query
                // throws, which the catch below reports as a network error.
                string productID = tmpStr[1].Substring(10, 12);

                AStoreCreateCouponArgs createCouponArgs = new AStoreCreateCouponArgs(couponID, productID);

                // The request is queued by the manager, which passes the numeric request ID and
                // the parsed reply to CreateCouponCallback.
                AStoreStatic.AStoreManagerRef.RequestJob(AStoreServiceRequest.createCoupon, new Action<int, XDocument>(this.CreateCouponCallback), createCouponArgs);
            }
            catch
            {
                // Every exception from building the request ends up here, including the product ID
                // parsing above.
                this._parent.Manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }


        private void CreateCouponCallback(int requestID, XDocument xDoc)
        {
            // A null reply is reported as a network error, in the else branch.
            if (xDoc != null && xDoc.Document != null)
            {
             
                string code = string.Empty;

                try
                {
                    // A reply without a root resultCode element throws, and is reported as a
                    // network error as well.
                    code = xDoc.Root.Element("resultCode").Value;
                }
                catch
                {                  
                    // 파서ㅣ...
                    this._parent.Manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                    return; 
                }

                // "0" means success and reloads the list. Codes 1 to 4 each pick a message, and
                // any other code shows the same text as "2".
                switch (code)
                {
                    case "0":
                        this.Refresh();
                        break;

                    case "1":
                        this.ui_tbkErrorMessage.Text = CommonResource.StringResource.AQuavilorApps106;
                        break;

                    case "2":
                        this.ui_tbkErrorMessage.Text = CommonResource.StringResource.InvalidCouponNumber;
                        break;

                    case "3":
                        this.ui_tbkErrorMessage.Text = CommonResource.StringResource.AleadyDownloaded;
                        break;

                    case "4":
                        this.ui_tbkErrorMessage.Text = CommonResource.StringResource.AQuavilorApps063;
                        break;

                    default:
                        this.ui_tbkErrorMessage.Text = CommonResource.StringResource.InvalidCouponNumber;
                        break;
                }

                // Each failure shows the message and restarts the timer, so it disappears 3
                // seconds after the most recent error.
                if (code.Equals("0") == false)
                {
                    this.ui_spnErrorMessage.Visibility = Visibility.Visible;

                    this._timer.Stop();
                    this._timer.Start();
                }
            }
            else
            {
                this._parent.Manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        /// <summary>
        /// Validates the typed coupon number before registering it. Either rejection shows a timed
        /// message and clears the box.
        /// </summary>
        private void Input_Click(object sender, RoutedEventArgs e)
        {
            string inputStr = ui_tbxDirectInput.Text;

            // Whitespace-only input counts as empty. Validation and registration later use the
            // untrimmed text.
            if (string.IsNullOrEmpty(inputStr.Trim()))
            {
                // Stop followed by Start restarts the 3-second countdown even if a message is
                // already showing.
                _timer.Stop();
                this.ui_tbkErrorMessage.Text = CommonResource.StringResource.CEnterOwnCouponNumber;
                this.ui_spnErrorMessage.Visibility = Visibility.Visible;
                this.ui_tbxDirectInput.Text = string.Empty;

                _timer.Start();

                return;
            }

            if (AStoreFieldValidUtil.CheckNameField(inputStr) == false) 
            {
                _timer.Stop();
                this.ui_tbkErrorMessage.Text = CommonResource.StringResource.InvalidCouponNumber;
                this.ui_spnErrorMessage.Visibility = Visibility.Visible;
                this.ui_tbxDirectInput.Text = string.Empty;

                _timer.Start();
               
                return;
            }

            // The box is cleared right away; success or failure is reported asynchronously by the
            // callback.
            this.RegisterCouponDo(inputStr);
            this.ui_tbxDirectInput.Text = string.Empty;
        }

        /// <summary>
        /// Reloads the coupon list from the parent's product information. It does nothing until
        /// _parent is set, and ignores any exception, such as a relative ProductInfoXMLUri or an
        /// unset MyCouponProvider.
        /// </summary>
        internal void Refresh()
        {
            try
            {
                if (this._parent == null)
                    return;

                // bind
                Binding mBinding = new Binding();

                // new Uri(string) requires an absolute address; a relative one throws into the
                // empty catch.
                MyCouponProvider.Source = new Uri(_parent.ProductInfoXMLUri);
                mBinding.Source = MyCouponProvider;
                // Each couponInfo element under the purchase detail's coupon list becomes one
                // ListView item.
                mBinding.XPath = "purchaseProductDetail/couponList/couponInfo";

                this.Template.FindName("ui_lstPagingButtons", this);

                // 리스트뷰 쿠폰 라디오버튼
                if (ui_lsvCoupons != null)
                {
                    // Rebinding replaces ItemsSource, so the list shows the provider's freshly
                    // loaded data.
                    ui_lsvCoupons.SetBinding(ListView.ItemsSourceProperty, mBinding);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hides the error and stops, so each Start shows the message for one interval only.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            this.ui_spnErrorMessage.Visibility = Visibility.Collapsed;
            this._timer.Stop();
        }
    }
}
