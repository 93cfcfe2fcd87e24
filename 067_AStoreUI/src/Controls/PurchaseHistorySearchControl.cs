/*
 * Drives the filter and sort bar of a purchase history list. Label strings set through dependency
 * properties are copied into the checkboxes and the sort text block by their change callbacks.
 * When DataProvider is assigned, InsertData reads the status, sort, page, page size and list
 * address from the provider's purchaseHistoryList document. It runs right away, or on the
 * provider's first DataChanged if no document has loaded yet, and then checks the matching box and
 * sort entry. Each later user choice rebuilds a query on the part of the address before '?' and
 * raises a GoToPage event through AStoreUI.GenerateEvent.
 */
#define DEBUG

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalleVex.UI.Common;
using System.Xml;
using CalleVex.Common.Util;

namespace AStoreUI.Controls
{
    public partial class PurchaseHistorySearchControl : UserControl
    {
        //排序值
        public int SortBy
        {
            // Holds the sort code 1 to 4 that SetSortBox maps to combo index code minus one; until
            // data is parsed it keeps the registered default of 0.
            get { return (int)GetValue(SortByProperty); }
            set { SetValue(SortByProperty, value); }
        }
        //当前页码
        public int CurrPageNo
        {
            // Defaults to 1 until InsertData parses pageNo; the sort and discount handlers send it
            // back unchanged.
            get { return (int)GetValue(CurrPageNoProperty); }
            set { SetValue(CurrPageNoProperty, value); }
        }
        //每页条数
        public int PerPage
        {
            // Defaults to 10 and is sent as perPage in every navigation query.
            get { return (int)GetValue(PerPageProperty); }
            set { SetValue(PerPageProperty, value); }
        }

        /// <summary>
        /// 显示所有
        /// </summary>
        public string AllStr
        {
            get { return (string)GetValue(AllStrProperty); }
            set { SetValue(AllStrProperty, value); }
        }

        /// <summary>
        /// 免费
        /// </summary>
        public string FreeStr
        {
            get { return (string)GetValue(FreeStrProperty); }
            set { SetValue(FreeStrProperty, value); }
        }

        /// <summary>
        /// 付费
        /// </summary>
        public string PaidStr
        {
            get { return (string)GetValue(PaidStrProperty); }
            set { SetValue(PaidStrProperty, value); }
        }

        /// <summary>
        /// 最近半年内有更新
        /// </summary>
        public string RecentUpdateStr
        {
            get { return (string)GetValue(RecentUpdateStrProperty); }
            set
            {
                // Setting through this accessor also updates the checkbox directly; bindings and
                // styles call SetValue without the accessor and rely on RecentUpdateStrChanged
                // instead.
                this.ui_chkRecentUpdate.Content = value;/*显示更新文字*/
                SetValue(RecentUpdateStrProperty, value);
            }
        }

        /// <summary>
        /// 排序
        /// </summary>
        public string PurchaseSortByStr
        {
            get { return (string)GetValue(PurchaseSortByStrProperty); }
            set { SetValue(PurchaseSortByStrProperty, value); }
        }

        /// <summary>
        /// 页面跳转Url
        /// </summary>
        public string PurchaseSortUrlStr
        {
            get { return (string)GetValue(PurchaseSortUrlStrProperty); }
            set { SetValue(PurchaseSortUrlStrProperty, value); }
        }

        /// <summary>
        /// XML里的链接
        /// </summary>
        public string HistoryListUrl
        {
            // Holds the full address read from historyListUrl, query string included; the click
            // handlers cut it at the first '?'. It is null until InsertData runs.
            get { return (string)GetValue(HistoryListUrlProperty); }
            set { SetValue(HistoryListUrlProperty, value); }
        }

        public XmlDataProvider DataProvider
        {
            get { return (XmlDataProvider)GetValue(DataProviderProperty); }
            set { SetValue(DataProviderProperty, value); }
        }

        public int Status
        {
            // Filter code: 1 all, 2 paid, 3 free, 5 recent update, as both SetStatus and the click
            // handlers use it.
            get { return (int)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }

        /// <summary>
        /// Label properties default to the empty string, and their callbacks push each new value
        /// into the matching control's Content or Text.
        /// </summary>
        public static readonly DependencyProperty AllStrProperty
        = DependencyProperty.Register(
        "AllStr",
        typeof(string),
        typeof(PurchaseHistorySearchControl),
        new PropertyMetadata(string.Empty, AllStrChanged));

        public static readonly DependencyProperty FreeStrProperty
        = DependencyProperty.Register(
        "FreeStr",
        typeof(string),
        typeof(PurchaseHistorySearchControl),
        new PropertyMetadata(string.Empty, FreeStrChanged));

        public static readonly DependencyProperty PaidStrProperty
        = DependencyProperty.Register(
        "PaidStr",
        typeof(string),
        typeof(PurchaseHistorySearchControl),
        new PropertyMetadata(string.Empty, PaidStrChanged));

        public static readonly DependencyProperty RecentUpdateStrProperty
        = DependencyProperty.Register(
        "RecentUpdateStr",
        typeof(string),
        typeof(PurchaseHistorySearchControl),
        new PropertyMetadata(string.Empty, RecentUpdateStrChanged));

        public static readonly DependencyProperty PurchaseSortByStrProperty
        = DependencyProperty.Register(
        "PurchaseSortByStr",
        typeof(string),
        typeof(PurchaseHistorySearchControl),
        new PropertyMetadata(string.Empty, PurchaseSortByStrChanged));

        public static readonly DependencyProperty PurchaseSortUrlStrProperty
        = DependencyProperty.Register(
        "PurchaseSortUrlStr",
        typeof(string),
        typeof(PurchaseHistorySearchControl),
        new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty HistoryListUrlProperty
        = DependencyProperty.Register(
        "HistoryListUrl",
        typeof(string),
        typeof(PurchaseHistorySearchControl),
        new PropertyMetadata());

        /// <summary>
        /// Its callback either loads data now or waits for the provider's first DataChanged.
        /// </summary>
        public static readonly DependencyProperty DataProviderProperty
            = DependencyProperty.Register(
            "DataProvider",
            typeof(XmlDataProvider),
            typeof(PurchaseHistorySearchControl),
            new PropertyMetadata(DataProviderChanged)
            );

        /// <summary>
        /// Status and SortBy register no default, so WPF gives them 0, which SetStatus and
        /// SetSortBox treat as all items and the first sort entry.
        /// </summary>
        public static readonly DependencyProperty StatusProperty
            = DependencyProperty.Register(
            "Status",
            typeof(int),
            typeof(PurchaseHistorySearchControl),
            new PropertyMetadata()
            );

        public static readonly DependencyProperty SortByProperty
            = DependencyProperty.Register(
            "SortBy",
            typeof(int),
            typeof(PurchaseHistorySearchControl),
            new PropertyMetadata()
            );

        public static readonly DependencyProperty CurrPageNoProperty
            = DependencyProperty.Register(
            "CurrPageNo",
            typeof(int),
            typeof(PurchaseHistorySearchControl),
            new PropertyMetadata(1)
            );

        public static readonly DependencyProperty PerPageProperty
            = DependencyProperty.Register(
            "PerPage",
            typeof(int),
            typeof(PurchaseHistorySearchControl),
            new PropertyMetadata(10)
            );

        private static void AllStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Skips reference-equal values; otherwise the new string becomes the checkbox content.
            if (e.OldValue == e.NewValue) return;
            PurchaseHistorySearchControl control = (PurchaseHistorySearchControl)d;
            control.ui_chkAll.Content = (string)e.NewValue;
        }
        private static void FreeStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            PurchaseHistorySearchControl control = (PurchaseHistorySearchControl)d;
            control.ui_chkFree.Content = (string)e.NewValue;
        }
        private static void PaidStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            PurchaseHistorySearchControl control = (PurchaseHistorySearchControl)d;
            control.ui_chkPaid.Content = (string)e.NewValue;
        }
        private static void RecentUpdateStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            PurchaseHistorySearchControl control = (PurchaseHistorySearchControl)d;
            control.ui_chkRecentUpdate.Content = (string)e.NewValue;
        }
        private static void PurchaseSortByStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            PurchaseHistorySearchControl control = (PurchaseHistorySearchControl)d;
            control.ui_tbkSortByString.Text = (string)e.NewValue;
        }

        private static void DataProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Null and non-provider values are ignored.
            if (e.NewValue is XmlDataProvider)
            {
                // Document is null while the provider has not finished loading, so InsertData is
                // deferred to DataChanged instead of reading an empty provider.
                if ((e.NewValue as XmlDataProvider).Document == null)
                {
                    (e.NewValue as XmlDataProvider).DataChanged += new EventHandler(((PurchaseHistorySearchControl)d).PurchaseHistorySearchControl_DataChanged);
                }
                else
                {
                    ((PurchaseHistorySearchControl)d).InsertData();
                }
            }
        }
        private void PurchaseHistorySearchControl_DataChanged(object sender, EventArgs e)
        {
            InsertData();
            // Detaches after the first load, so later refreshes of the same provider do not rerun
            // InsertData through this handler. Removing a freshly made delegate works because
            // delegates for the same target and method compare equal.
            DataProvider.DataChanged -= new EventHandler(PurchaseHistorySearchControl_DataChanged);
        }

        /// <summary>
        /// Requires DataProvider and its Document to be set, with the document's root element named
        /// purchaseHistoryList.
        /// </summary>
        public void InsertData()
        {

            // This relative XPath, evaluated from the document node, matches only a root element
            // of that name.
            XmlNode node = this.DataProvider.Document.SelectSingleNode("purchaseHistoryList");
            //获取状态
            string status = node.SelectSingleNode("status") == null ? null : node.SelectSingleNode("status").InnerText;
            //获取排序值
            string sortby = node.SelectSingleNode("sortby") == null ? null : node.SelectSingleNode("sortby").InnerText;
            //页码
            string pageno = node.SelectSingleNode("pageNo") == null ? null : node.SelectSingleNode("pageNo").InnerText;
            //每页条数
            string perPage = node.SelectSingleNode("perPage") == null ? null : node.SelectSingleNode("perPage").InnerText;
            //获取本次链接
            this.HistoryListUrl = node.SelectSingleNode("historyListUrl") == null ? null : node.SelectSingleNode("historyListUrl").InnerText;

            // HistoryListUrl was assigned before this check, so it updates even when a numeric
            // field is missing or empty. Example: a document without perPage still sets the
            // address but leaves Status, SortBy, CurrPageNo and PerPage unchanged.
            if (IsNullOrEmpty(status) ||
                IsNullOrEmpty(sortby) ||
                IsNullOrEmpty(pageno) ||
                IsNullOrEmpty(perPage))
            {
                return;
            }
            // int.Parse throws on non-numeric text such as "2a"; only empty or missing values are
            // screened above.
            Status = int.Parse(status);
            SortBy = int.Parse(sortby);
            CurrPageNo = int.Parse(pageno);
            PerPage = int.Parse(perPage);

            // The controls are updated after all four properties are set, so SetSortBox sees the
            // new SortBy.
            SetStatus();
            SetSortBox();
        }

        /// <summary>
        /// 设置状态值
        /// </summary>
        public void SetStatus()
        {
            // Status 4 and any unknown code fall to the default and check the all box. Only one
            // box is checked here; the others keep their state.
            switch (Status)
            {
                case 1:
                    this.ui_chkAll.IsChecked = true;
                    break;
                case 2:
                    this.ui_chkPaid.IsChecked = true;
                    break;
                case 3:
                    this.ui_chkFree.IsChecked = true;
                    break;
                case 5:
                    this.ui_chkRecentUpdate.IsChecked = true;
                    break;
                default:
                    this.ui_chkAll.IsChecked = true;
                    break;
            }
        }
        /// <summary>
        /// 设置排序值
        /// </summary>
        public void SetSortBox()
        {
            // This is the inverse of the sortby=SelectedIndex+1 sent by
            // OnPurchaseSort_SelectionChanged: code 3 selects index 2, which sends 3 again.
            // Out-of-range codes, including the default 0, select index 0.
            switch (SortBy)
            {
                case 1:
                    this.ui_cbbPurchaseSort.SelectedIndex = 0;
                    break;
                case 2:
                    this.ui_cbbPurchaseSort.SelectedIndex = 1;
                    break;
                case 3:
                    this.ui_cbbPurchaseSort.SelectedIndex = 2;
                    break;
                case 4:
                    this.ui_cbbPurchaseSort.SelectedIndex = 3;
                    break;
                default:
                    this.ui_cbbPurchaseSort.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// 检查是否为空
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public Boolean IsNullOrEmpty(string str)
        {
            // Whitespace-only text counts as present, since only null and length zero are
            // rejected.
            return string.IsNullOrEmpty(str);
        }
        public PurchaseHistorySearchControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        /// <summary>
        /// 显示全部
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_chkAll_Click(object sender, RoutedEventArgs e)
        {
            // A null or empty address means no list address has been read yet, so the click
            // navigates nowhere.
            if ((null == this.HistoryListUrl) || (0 >= this.HistoryListUrl.Length)) { return; }

            // Keeps the text before the first '?'; if there is none, or it sits at index 0, the
            // whole string is kept. Example: "list.xml?perPage=10&pageNo=3" becomes "list.xml".
            string url = this.HistoryListUrl.Substring(0, this.HistoryListUrl.IndexOf("?") > 0 ? this.HistoryListUrl.IndexOf("?") : this.HistoryListUrl.Length);
            AStoreEventArgs eventArgs = new AStoreEventArgs();
            eventArgs.EventName = "GoToPage";
            // Changing the filter restarts at page 1 and keeps the current page size and sort.
            // Example: PerPage 10 and SortBy 2 give
            // "list.xml?perPage=10&pageNo=1&status=1&sortby=2".
            eventArgs.Param1 = url + "?perPage=" + this.PerPage + "&pageNo=1&status=1&sortby=" + this.SortBy;
            eventArgs.Param2 = "";
            eventArgs.Param3 = "N";
            AStoreUI.GenerateEvent(sender, eventArgs);
        }

        /// <summary>
        /// 摆出列表行
        /// </summary>
        public void VisibleList()
        {
            // The named elements are requested from this control's logical Parent through
            // VisualTreeSearch; only ui_lsvTableView has its visibility changed.
            FrameworkElement ui_AllFrameworkElement = this.Parent as FrameworkElement;

            FrameworkElement ui_grdListView = VisualTreeSearch.GetDescendantByName(ui_AllFrameworkElement, "ui_grdListView") as FrameworkElement;
            FrameworkElement ui_lsvTableView = VisualTreeSearch.GetDescendantByName(ui_AllFrameworkElement, "ui_lsvTableView") as FrameworkElement;

            ui_lsvTableView.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 关闭列表
        /// </summary>
        public void CollapsedList()
        {
            // Mirror of VisibleList, collapsing the same element.
            FrameworkElement ui_AllFrameworkElement = this.Parent as FrameworkElement;
            FrameworkElement ui_grdListView = VisualTreeSearch.GetDescendantByName(ui_AllFrameworkElement, "ui_grdListView") as FrameworkElement;
            FrameworkElement ui_lsvTableView = VisualTreeSearch.GetDescendantByName(ui_AllFrameworkElement, "ui_lsvTableView") as FrameworkElement;
            ui_lsvTableView.Visibility = Visibility.Collapsed;
        }

        private void ui_chkFree_Click(object sender, RoutedEventArgs e)
        {
            if ((null == this.HistoryListUrl) || (0 >= this.HistoryListUrl.Length)) { return; }

            string url = this.HistoryListUrl.Substring(0, this.HistoryListUrl.IndexOf("?") > 0 ? this.HistoryListUrl.IndexOf("?") : this.HistoryListUrl.Length);
            AStoreEventArgs eventArgs = new AStoreEventArgs();
            eventArgs.EventName = "GoToPage";
            // The free filter sends status=3, the code SetStatus maps to the free box.
            eventArgs.Param1 = url + "?perPage=" + this.PerPage + "&pageNo=1&status=3&sortby=" + this.SortBy;
            eventArgs.Param2 = "";
            eventArgs.Param3 = "N";
            AStoreUI.GenerateEvent(sender, eventArgs);
        }

        private void ui_chkPaid_Click(object sender, RoutedEventArgs e)
        {
            if ((null == this.HistoryListUrl) || (0 >= this.HistoryListUrl.Length)) { return; }

            string url = this.HistoryListUrl.Substring(0, this.HistoryListUrl.IndexOf("?") > 0 ? this.HistoryListUrl.IndexOf("?") : this.HistoryListUrl.Length);
            AStoreEventArgs eventArgs = new AStoreEventArgs();
            eventArgs.EventName = "GoToPage";
            // The paid filter sends status=2.
            eventArgs.Param1 = url + "?perPage=" + this.PerPage + "&pageNo=1&status=2&sortby=" + this.SortBy;
            eventArgs.Param2 = "";
            eventArgs.Param3 = "N";
            AStoreUI.GenerateEvent(sender, eventArgs);
        }

        private void ui_chkRecentUpdate_Click(object sender, RoutedEventArgs e)
        {
            if ((null == this.HistoryListUrl) || (0 >= this.HistoryListUrl.Length)) { return; }

            string url = this.HistoryListUrl.Substring(0, this.HistoryListUrl.IndexOf("?") > 0 ? this.HistoryListUrl.IndexOf("?") : this.HistoryListUrl.Length);
            AStoreEventArgs eventArgs = new AStoreEventArgs();
            eventArgs.EventName = "GoToPage";
            // The recent-update filter sends status=5; SetStatus has no case for 4.
            eventArgs.Param1 = url + "?perPage=" + this.PerPage + "&pageNo=1&status=5&sortby=" + this.SortBy;
            eventArgs.Param2 = "";
            eventArgs.Param3 = "N";
            AStoreUI.GenerateEvent(sender, eventArgs);
        }

        private void OnPurchaseSort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes made before the control has loaded, such as SetSortBox
            // setting the index when data arrives early, so only later changes navigate.
            if (!this.IsLoaded) return;
            if ((null == this.HistoryListUrl) || (0 >= this.HistoryListUrl.Length)) { return; }

            string url = this.HistoryListUrl.Substring(0, this.HistoryListUrl.IndexOf("?") > 0 ? this.HistoryListUrl.IndexOf("?") : this.HistoryListUrl.Length);
            AStoreEventArgs eventArgs = new AStoreEventArgs();
            eventArgs.EventName = "GoToPage";
            // Unlike the filter boxes, a sort change keeps the current page and status and sends
            // the combo index plus one. Example: index 1 on page 3 with Status 2 sends
            // pageNo=3&status=2&sortby=2.
            eventArgs.Param1 = url + "?perPage=" + this.PerPage + "&pageNo=" + this.CurrPageNo + "&status=" + this.Status + "&sortby=" + (this.ui_cbbPurchaseSort.SelectedIndex + 1);
            eventArgs.Param2 = "";
            eventArgs.Param3 = "N";
            AStoreUI.GenerateEvent(sender, eventArgs);
        }

        /// <summary>
        /// 选择折扣商品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_chkDiscount_Click(object sender, RoutedEventArgs e)
        {
            if ((null == this.HistoryListUrl) || (0 >= this.HistoryListUrl.Length)) { return; }

            string url = this.HistoryListUrl.Substring(0, this.HistoryListUrl.IndexOf("?") > 0 ? this.HistoryListUrl.IndexOf("?") : this.HistoryListUrl.Length);
            AStoreEventArgs eventArgs = new AStoreEventArgs();
            eventArgs.EventName = "GoToPage";
            // Builds the same query as a sort change, from the current page, status and selected
            // sort entry; no separate discount value is sent.
            eventArgs.Param1 = url + "?perPage=" + this.PerPage + "&pageNo=" + this.CurrPageNo + "&status=" + this.Status + "&sortby=" + (this.ui_cbbPurchaseSort.SelectedIndex + 1);
            eventArgs.Param2 = "";
            eventArgs.Param3 = "N";
            AStoreUI.GenerateEvent(sender, eventArgs);
        }

    }
}
