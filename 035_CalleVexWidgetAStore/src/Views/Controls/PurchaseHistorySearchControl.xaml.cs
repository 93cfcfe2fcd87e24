/*
 * A search bar for a purchase history list. It has checkboxes for all, paid, free and recently
 * updated items and a sort combo box, and their labels come from string dependency properties.
 * Assigning DataProvider loads filter and paging values from XML, either at once or after the
 * provider's first DataChanged. These values go into Status, SortBy, CurrPageNo and PerPage, and
 * SetStatus and SetSortBox then show them in the controls. VisibleList and CollapsedList show or
 * hide a table view found by name under the parent element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using CalleVex.UI.Common;
using System;
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// PurchaseHistorySearchControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PurchaseHistorySearchControl : UserControl
    {
        #region Property Definition

        #region SortBy : 해당 문서에서 기준으로 삼는 검색 조건
        /// <summary>
        /// The sort criterion code read from the XML's sortby node. SetSortBox maps 1 to 4 onto
        /// combo box rows. Its default of 0 selects the first row, the same as 1.
        /// </summary>
        public static readonly DependencyProperty SortByProperty =
            DependencyProperty.Register("SortBy", typeof(int), typeof(PurchaseHistorySearchControl),
              new PropertyMetadata());

        public int SortBy
        {
            get { return (int)this.GetValue(SortByProperty); }
            set { this.SetValue(SortByProperty, value); }
        }
        #endregion

        #region CurrPageNo : 현재 페이지
        /// <summary>
        /// The current page number. It stays 1 until InsertData reads a pageNo value.
        /// </summary>
        public static readonly DependencyProperty CurrPageNoProperty =
            DependencyProperty.Register("CurrPageNo", typeof(int), typeof(PurchaseHistorySearchControl),
              new PropertyMetadata(1));

        public int CurrPageNo
        {
            get { return (int)this.GetValue(CurrPageNoProperty); }

            set { this.SetValue(CurrPageNoProperty, value); }
        }


        #endregion

        #region PerPage : 페이지당 데이터 갯수
        /// <summary>
        /// The number of items per page. It stays 10 until InsertData reads a perPage value.
        /// </summary>
        public static readonly DependencyProperty PerPageProperty =
            DependencyProperty.Register("PerPage", typeof(int), typeof(PurchaseHistorySearchControl),
              new PropertyMetadata(10));

        public int PerPage
        {
            get { return (int)this.GetValue(PerPageProperty); }
            set { this.SetValue(PerPageProperty, value); }
        }
        #endregion

        #region AllStr : 전체
        /// <summary>
        /// The label strings follow one pattern. Each change callback copies the new text into the
        /// matching checkbox's Content, so values set through bindings, which skip the CLR setter,
        /// still update the label.
        /// </summary>
        public static readonly DependencyProperty AllStrProperty =
           DependencyProperty.Register("AllStr", typeof(string), typeof(PurchaseHistorySearchControl),
             new PropertyMetadata(string.Empty, AllStrChanged));


        public string AllStr
        {
            get { return (string)this.GetValue(AllStrProperty); }
            set { this.SetValue(AllStrProperty, value); }
        }
        #endregion

        #region FreeStr : 무료
        public static readonly DependencyProperty FreeStrProperty =
            DependencyProperty.Register("FreeStr", typeof(string), typeof(PurchaseHistorySearchControl),
              new PropertyMetadata(string.Empty, FreeStrChanged));


        public string FreeStr
        {
            get { return (string)this.GetValue(FreeStrProperty); }
            set { this.SetValue(FreeStrProperty, value); }
        }
        #endregion

        #region PaidStr : 유료
        public static readonly DependencyProperty PaidStrProperty =
            DependencyProperty.Register("PaidStr", typeof(string), typeof(PurchaseHistorySearchControl),
              new PropertyMetadata(string.Empty, PaidStrChanged));


        public string PaidStr
        {
            get { return (string)this.GetValue(PaidStrProperty); }
            set { this.SetValue(PaidStrProperty, value); }
        }
        #endregion

        #region RecentUpdateStr : 최근 업데이트
        public static readonly DependencyProperty RecentUpdateStrProperty =
            DependencyProperty.Register("RecentUpdateStr", typeof(string), typeof(PurchaseHistorySearchControl),
              new PropertyMetadata(string.Empty, RecentUpdateStrChanged));


        public string RecentUpdateStr
        {
            get { return (string)this.GetValue(RecentUpdateStrProperty); }
            // The setter also writes the checkbox Content directly. RecentUpdateStrChanged does
            // the same for every value change, including changes that come from bindings.
            set
            {
                ui_chkRecentUpdate.Content = value;
                this.SetValue(RecentUpdateStrProperty, value);
            }
        }
        #endregion

        #region PurchaseSortByStr : 정렬기준 텍스트 '
        /// <summary>
        /// The text shown in ui_tbkSortByString beside the sort box, pushed there by
        /// PurchaseSortByStrChanged.
        /// </summary>
        public static readonly DependencyProperty PurchaseSortByStrProperty =
            DependencyProperty.Register("PurchaseSortByStr", typeof(string), typeof(PurchaseHistorySearchControl),
              new PropertyMetadata(string.Empty, PurchaseSortByStrChanged));


        public string PurchaseSortByStr
        {
            get { return (string)this.GetValue(PurchaseSortByStrProperty); }
            set { this.SetValue(PurchaseSortByStrProperty, value); }
        }
        #endregion


        #region PurchaseSortUrlStr : 정렬이벤트시 요청 URL
        /// <summary>
        /// Only stored by this control; no code in this control reads it.
        /// </summary>
        public static readonly DependencyProperty PurchaseSortUrlStrProperty =
            DependencyProperty.Register("PurchaseSortUrlStr", typeof(string), typeof(PurchaseHistorySearchControl),
              new PropertyMetadata(string.Empty));


        public string PurchaseSortUrlStr
        {
            get { return (string)this.GetValue(PurchaseSortUrlStrProperty); }
            set { this.SetValue(PurchaseSortUrlStrProperty, value); }
        }

        #endregion


        #region HistoryListUrl : 페이지 전환시 요청 URL
        /// <summary>
        /// Set by InsertData from the XML's historyListUrl node, or set to null when that node is
        /// missing. This happens even when the paging values are incomplete.
        /// </summary>
        public static readonly DependencyProperty HistoryListUrlProperty =
            DependencyProperty.Register("HistoryListUrl", typeof(string), typeof(PurchaseHistorySearchControl),
              new PropertyMetadata());


        public string HistoryListUrl
        {
            get { return (string)this.GetValue(HistoryListUrlProperty); }
            set { this.SetValue(HistoryListUrlProperty, value); }
        }

        #endregion

        #region DataProvider Property : XmlProvider
        /// <summary>
        /// DataProviderChanged loads the provider's XML into this control when a provider is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty DataProviderProperty =
            DependencyProperty.Register("DataProvider", typeof(XmlDataProvider), typeof(PurchaseHistorySearchControl),
              new PropertyMetadata(DataProviderChanged));

        public XmlDataProvider DataProvider
        {
            get { return (XmlDataProvider)this.GetValue(DataProviderProperty); }
            set { this.SetValue(DataProviderProperty, value); }
        }
        #endregion

        #region Status Property : 검색 조건
        /// <summary>
        /// The filter code read from the XML's status node. SetStatus maps it to one checkbox, and
        /// it defaults to 0.
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register("Status", typeof(int), typeof(PurchaseHistorySearchControl),
              new PropertyMetadata());

        public int Status
        {
            get { return (int)this.GetValue(StatusProperty); }
            set { this.SetValue(StatusProperty, value); }
        }
        #endregion

        #endregion

        #region 이벤트 핸들러 : 속성이 변경되면 호출됨

        private static void AllStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Returns early when the old and new values are the same object. Otherwise the new
            // text becomes the All checkbox label.
            if (e.OldValue == e.NewValue)
                return;
            PurchaseHistorySearchControl PurchaseHistoryControl = (PurchaseHistorySearchControl)d;
            PurchaseHistoryControl.ui_chkAll.Content = (string)e.NewValue;
        }
        /// <summary>
        /// Copies the new text into the Free checkbox label.
        /// </summary>
        private static void FreeStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;
            PurchaseHistorySearchControl PurchaseHistoryControl = (PurchaseHistorySearchControl)d;
            PurchaseHistoryControl.ui_chkFree.Content = (string)e.NewValue;
        }
        /// <summary>
        /// Copies the new text into the Paid checkbox label.
        /// </summary>
        private static void PaidStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;
            PurchaseHistorySearchControl PurchaseHistoryControl = (PurchaseHistorySearchControl)d;
            PurchaseHistoryControl.ui_chkPaid.Content = (string)e.NewValue;
        }

        /// <summary>
        /// Copies the new text into the recent-update checkbox label.
        /// </summary>
        private static void RecentUpdateStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;
            PurchaseHistorySearchControl PurchaseHistoryControl = (PurchaseHistorySearchControl)d;

            PurchaseHistoryControl.ui_chkRecentUpdate.Content = (string)e.NewValue;
        }

        /// <summary>
        /// Copies the new text into the sort caption TextBlock.
        /// </summary>
        private static void PurchaseSortByStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            PurchaseHistorySearchControl PurchaseHistoryControl = (PurchaseHistorySearchControl)d;

            PurchaseHistoryControl.ui_tbkSortByString.Text = (string)e.NewValue;
        }
        #endregion


        #region DataProvider의 새로운 데이타 삽입

        /// <summary>
        /// If the provider has not loaded a Document yet, the control waits for its DataChanged
        /// event. Otherwise it loads the data now. Values that are not an XmlDataProvider,
        /// including null, are ignored.
        /// </summary>
        private static void DataProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is XmlDataProvider)
            {
                if((e.NewValue as XmlDataProvider).Document == null) //Document가 로드되지 않은 경우
                    (e.NewValue as XmlDataProvider).DataChanged += (d as PurchaseHistorySearchControl).PurchaseHistorySearchControl_DataChanged;
                else //Document가 로드된 경우
                    (d as PurchaseHistorySearchControl).InsertData();
            }
        }

        /// <summary>
        /// Runs InsertData for the first load and then unsubscribes, so later reloads of the same
        /// provider do not refill the controls.
        /// </summary>
        void PurchaseHistorySearchControl_DataChanged(object sender, EventArgs e)
        {
            InsertData();
            this.DataProvider.DataChanged -= PurchaseHistorySearchControl_DataChanged;

        }
        /// <summary>
        /// Precondition: the document must have a top-level purchaseHistoryList node. Each child
        /// value is read as inner text, and a missing child node gives null.
        /// </summary>
        public void InsertData()
        {
            XmlNode childNode = DataProvider.Document.SelectSingleNode("purchaseHistoryList");

            //View에 사용되는 XML에는 상태코드, 페이지당 데이터 갯수 등이 포함됨.
            //이들은 각각, 검색 조건, 기준 페이지, 페이지 당 데이터 개수, 검색조건에 맞는 데이터 총 개수에 대한 속성으로 컨트롤의 각종 뷰에 영향을 미침

            #region XML로 부터 값 대입

            string statusStr = childNode.SelectSingleNode("status") == null ? null : childNode.SelectSingleNode("status").InnerText;
            string sortbyStr = childNode.SelectSingleNode("sortby") == null ? null : childNode.SelectSingleNode("sortby").InnerText;
            string pageNoStr = childNode.SelectSingleNode("pageNo") == null ? null : childNode.SelectSingleNode("pageNo").InnerText;
            string perPageStr = childNode.SelectSingleNode("perPage") == null ? null : childNode.SelectSingleNode("perPage").InnerText;

            HistoryListUrl = childNode.SelectSingleNode("historyListUrl") == null ? null : childNode.SelectSingleNode("historyListUrl").InnerText;

            // If any of the four numeric values is missing or empty, the method stops here. The
            // properties and controls then keep their earlier state, and only HistoryListUrl has
            // changed.
            if (IsNullOrEmpty(statusStr) || IsNullOrEmpty(sortbyStr) || IsNullOrEmpty(pageNoStr) || IsNullOrEmpty(perPageStr))
                return;
            #endregion

            #region 전역 멤버 변수에 기록

            // Each value must be integer text. Otherwise int.Parse throws FormatException, and any
            // properties assigned before it keep their new values.
            Status = int.Parse(statusStr);
            SortBy = int.Parse(sortbyStr);
            CurrPageNo = int.Parse(pageNoStr);
            PerPage = int.Parse(perPageStr);

            #endregion

            #region 컨트롤 각종뷰에 기록한 값 대입
            // These calls come after the assignments because both switches read the properties
            // just set.
            SetStatus();
            SetSortBox();
            #endregion
        }
   
        #endregion

        #region Set가시성

        /// <summary>
        /// Checks one filter box based on Status: 1 is All, 2 is Paid, 3 is Free and 5 is Recent
        /// update. Any other value, including 4 and the default 0, checks All. No box is unchecked
        /// here.
        /// </summary>
        public void SetStatus()
        {
            switch (Status)
            {
                case 1: ui_chkAll.IsChecked = true;
                    break;
                case 2: ui_chkPaid.IsChecked = true;
                    break;
                case 3: ui_chkFree.IsChecked = true;
                    break;
                case 5: ui_chkRecentUpdate.IsChecked = true;
                    break;
                default: ui_chkAll.IsChecked = true;
                    break;

            }
        }
        /// <summary>
        /// Maps SortBy 1 to 4 onto combo box index SortBy minus 1. For example, 3 selects index 2,
        /// and any other value selects index 0.
        /// </summary>
        public void SetSortBox()
        {
            switch (SortBy)
            {
                case 1: ui_cbbPurchaseSort.SelectedIndex = 0;
                    break;

                case 2: ui_cbbPurchaseSort.SelectedIndex = 1;

                    break;

                case 3: ui_cbbPurchaseSort.SelectedIndex = 2;
                    break;

                case 4: ui_cbbPurchaseSort.SelectedIndex = 3;
                    break;
                default: ui_cbbPurchaseSort.SelectedIndex = 0;
                    break;
            }
        }
        #endregion

        #region Null Or Empty 테스트
        /// <summary>
        /// A thin wrapper over String.IsNullOrEmpty. Whitespace-only text counts as present, and
        /// int.Parse then receives it.
        /// </summary>
        public bool IsNullOrEmpty(string str)
        {
            return String.IsNullOrEmpty(str);
        }
        #endregion

        #region 생성자 & OnApplyTemplate

        /// <summary>
        /// Creates the ui_ controls that the change callbacks and the Set methods write to.
        /// </summary>
        public PurchaseHistorySearchControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only calls the base implementation.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        #endregion


        #region VisibleList : 리스트 보기

        /// <summary>
        /// Precondition: Parent is a FrameworkElement that contains an element named
        /// ui_lsvTableView, which is found through VisualTreeSearch. That element is made visible.
        /// </summary>
        public void VisibleList()
        {
            System.Windows.FrameworkElement Element = this.Parent as FrameworkElement;
            VisualTreeSearch.GetDescendantByName(Element, "ui_grdListView");
             FrameworkElement ui_grdTableView = VisualTreeSearch.GetDescendantByName(Element, "ui_lsvTableView") as FrameworkElement;

             ui_grdTableView.Visibility = Visibility.Visible;
            }
        #endregion

        #region CollapsedList : 리스트 숨김

        /// <summary>
        /// Uses the same lookup as VisibleList, but collapses the found element so it takes no
        /// layout space.
        /// </summary>
        public void CollapsedList()
        {
            System.Windows.FrameworkElement Element = this.Parent as FrameworkElement;
            VisualTreeSearch.GetDescendantByName(Element, "ui_grdListView");
             FrameworkElement ui_grdTableView = VisualTreeSearch.GetDescendantByName(Element, "ui_lsvTableView") as FrameworkElement;

             ui_grdTableView.Visibility = Visibility.Collapsed;
        }

        #endregion

      


     
    }
}
