/*
 * Hosts the sort, filter and view-mode controls above a product list or search-results list, and
 * turns each user choice into a page navigation request. Each radio button or combo box handler
 * rebuilds a query string from SearchListUrl and the current dependency property values, then
 * passes it to OnSortingEventProc, which raises a "GoToPage" event. The Condition* properties go
 * the other way: when a page sets them, their callbacks check the matching radio button or select
 * the matching combo box entry. The label properties (AllSearchStr, BestSellingStr and the like)
 * only copy their text into the named controls. ControlFlag changes both the query (Search adds
 * keyword and category) and the sort entries offered, and the list/thumbnail choice is kept in
 * VariableRepository so Loaded can restore it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common.Util;

namespace AStoreUI.Controls
{
    /// <summary>
    /// Selects between the two layouts this control serves. Search adds "&amp;keyword=" and
    /// "&amp;category=" to every query and adds a sixth best-match sort entry, and Nomal and Search
    /// pick different ListView container styles.
    /// </summary>
    public enum ChoiseFlag
    {
        Nomal,
        Search
    }

    /// <summary>
    /// GeneralSearchControl.xaml 에 대한 상호 작용 논리
    /// </summary>
    public partial class GeneralSearchControl : UserControl
    {
        /// <summary>
        /// Registered with no default value, so it reads as null until set; no shown code in this
        /// control reads it.
        /// </summary>
        public static readonly DependencyProperty CategoriesUriProperty =
            DependencyProperty.Register("CategoriesUri", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata());

        public string CategoriesUri
        {
            get { return (string)GetValue(CategoriesUriProperty); }
            set { SetValue(CategoriesUriProperty, value); }
        }

        /// <summary>
        /// Typed as Uri with no default value, so it is null until a page assigns it; no shown code
        /// in this control reads it.
        /// </summary>
        public static readonly DependencyProperty SearchCategoryDataProperty =
            DependencyProperty.Register("SearchCategoryData", typeof(Uri), typeof(GeneralSearchControl), new PropertyMetadata());

        public Uri SearchCategoryData
        {
            get { return (Uri)GetValue(SearchCategoryDataProperty); }
            set { SetValue(SearchCategoryDataProperty, value); }
        }

        /// <summary>
        /// The metadata gives no explicit default, so an unset ControlFlag reads as the enum's zero
        /// value, ChoiseFlag.Nomal.
        /// </summary>
        public static readonly DependencyProperty ControlFlagProperty =
            DependencyProperty.Register("ControlFlag", typeof(ChoiseFlag), typeof(GeneralSearchControl), new PropertyMetadata());

        public ChoiseFlag ControlFlag
        {
            get { return (ChoiseFlag)GetValue(ControlFlagProperty); }
            set { SetValue(ControlFlagProperty, value); }
        }

        /// <summary>
        /// Label for the "all" radio button. The change callback copies the text into
        /// ui_rdbAll.Content, so setting it has no other effect on the queries.
        /// </summary>
        public static readonly DependencyProperty AllSearchStrProperty =
            DependencyProperty.Register("AllSearchStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(AllSearchStrChanged)));
        public string AllSearchStr
        {
            get { return (string)GetValue(AllSearchStrProperty); }
            set { SetValue(AllSearchStrProperty, value); }
        }

        /// <summary>
        /// Label for the phone-only radio button, copied into ui_rdbOnlyMyPhone.Content by
        /// PhoneOnlyStrChanged.
        /// </summary>
        public static readonly DependencyProperty PhoneOnlyStrProperty =
            DependencyProperty.Register("PhoneOnlyStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(PhoneOnlyStrChanged)));
        public string PhoneOnlyStr
        {
            get { return (string)GetValue(PhoneOnlyStrProperty); }
            set { SetValue(PhoneOnlyStrProperty, value); }
        }

        /// <summary>
        /// Label for the free-products radio button, copied into ui_rdbFreeProducts.Content.
        /// </summary>
        public static readonly DependencyProperty FreeproductsStrProperty =
            DependencyProperty.Register("FreeproductsStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(FreeproductsStrChanged)));
        public string FreeproductsStr
        {
            get { return (string)GetValue(FreeproductsStrProperty); }
            set { SetValue(FreeproductsStrProperty, value); }
        }

        /// <summary>
        /// Label for the event-products radio button, copied into ui_rdbEventProduct.Content.
        /// </summary>
        public static readonly DependencyProperty EventproductsStrProperty =
            DependencyProperty.Register("EventproductsStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(EventproductsStrChanged)));
        public string EventproductsStr
        {
            get { return (string)GetValue(EventproductsStrProperty); }
            set { SetValue(EventproductsStrProperty, value); }
        }

        /// <summary>
        /// Caption text for the sort-by combo box, written to ui_tbkSortByString.Text.
        /// </summary>
        public static readonly DependencyProperty ListSortByStrProperty =
            DependencyProperty.Register("ListSortByStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(ListSortByStrChanged)));
        public string ListSortByStr
        {
            get { return (string)GetValue(ListSortByStrProperty); }
            set { SetValue(ListSortByStrProperty, value); }
        }

        /// <summary>
        /// Caption text for the items-per-page combo box, written to ui_tbkItemPageString.Text.
        /// </summary>
        public static readonly DependencyProperty ItemPerPageStrProperty =
            DependencyProperty.Register("ItemPerPageStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(ItemPerPageStrChanged)));
        public string ItemPerPageStr
        {
            get { return (string)GetValue(ItemPerPageStrProperty); }
            set { SetValue(ItemPerPageStrProperty, value); }
        }

        public static readonly DependencyProperty SortingUrlStrProperty =
            DependencyProperty.Register("SortingUrlStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty));
        public string SortingUrlStr
        {
            get { return (string)GetValue(SortingUrlStrProperty); }
            set { SetValue(SortingUrlStrProperty, value); }
        }

        /// <summary>
        /// Search keyword appended as "&amp;keyword=" only when ControlFlag is Search. It is
        /// concatenated as is, with no escaping, so a keyword containing "&amp;" or "=" becomes
        /// part of the query syntax.
        /// </summary>
        public static readonly DependencyProperty KeyWordStrProperty =
            DependencyProperty.Register("KeyWordStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty));
        public string KeyWordStr
        {
            get { return (string)GetValue(KeyWordStrProperty); }
            set { SetValue(KeyWordStrProperty, value); }
        }

        /// <summary>
        /// "Y" or "N" value for the all filter. Its callback checks ui_rdbAll only when set to "Y".
        /// The sort and per-page handlers copy it unchanged into "&amp;all=", while the radio
        /// handlers write fixed Y/N values instead of reading it.
        /// </summary>
        public static readonly DependencyProperty ConditionAllProperty =
            DependencyProperty.Register("ConditionAll", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(OnRadioPropertyChanged)));
        public string ConditionAll
        {
            get { return (string)GetValue(ConditionAllProperty); }
            set { SetValue(ConditionAllProperty, value); }
        }

        public static readonly DependencyProperty ConditionPhoneProperty =
            DependencyProperty.Register("ConditionPhone", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(OnRadioPropertyChanged)));
        public string ConditionPhone
        {
            get { return (string)GetValue(ConditionPhoneProperty); }
            set { SetValue(ConditionPhoneProperty, value); }
        }

        public static readonly DependencyProperty ConditionFreeProperty =
            DependencyProperty.Register("ConditionFree", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(OnRadioPropertyChanged)));
        public string ConditionFree
        {
            get { return (string)GetValue(ConditionFreeProperty); }
            set { SetValue(ConditionFreeProperty, value); }
        }

        public static readonly DependencyProperty ConditionEventProperty =
            DependencyProperty.Register("ConditionEvent", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(OnRadioPropertyChanged)));
        public string ConditionEvent
        {
            get { return (string)GetValue(ConditionEventProperty); }
            set { SetValue(ConditionEventProperty, value); }
        }

        /// <summary>
        /// Current sort code, one of the Tag values assigned in SetSortControl such as "02" or
        /// "07". Setting it rebuilds the sort combo box and selects the entry whose Tag matches.
        /// Every handler except the sort handler sends it as "&amp;sortby=".
        /// </summary>
        public static readonly DependencyProperty ConditionSortByProperty =
            DependencyProperty.Register("ConditionSortBy", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(OnSortbyPropertyChanged)));
        public string ConditionSortBy
        {
            get { return (string)GetValue(ConditionSortByProperty); }
            set { SetValue(ConditionSortByProperty, value); }
        }

        /// <summary>
        /// Current page size. It is matched against each ui_cbbItemPage entry's Content text rather
        /// than a Tag, so it must equal the displayed text exactly, for example "20" selects an
        /// entry whose Content is the string "20".
        /// </summary>
        public static readonly DependencyProperty ConditionPerPageProperty =
            DependencyProperty.Register("ConditionPerPage", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(OnItemPerPagePropertyChanged)));

        public string ConditionPerPage
        {
            get { return (string)GetValue(ConditionPerPageProperty); }
            set { SetValue(ConditionPerPageProperty, value); }
        }

        /// <summary>
        /// Passed through to "&amp;viewFlag=" by every handler. This control never changes it
        /// itself.
        /// </summary>
        public static readonly DependencyProperty ConditionViewFlagProperty =
            DependencyProperty.Register("ConditionViewFlag", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty));

        public string ConditionViewFlag
        {
            get { return (string)GetValue(ConditionViewFlagProperty); }
            set { SetValue(ConditionViewFlagProperty, value); }
        }

        /// <summary>
        /// 검색결과 리스트 화면의 uri
        /// </summary>
        public static readonly DependencyProperty SearchListUrlProperty =
            DependencyProperty.Register("SearchListUrl", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Base address for the results page. Every handler keeps only the part before the first
        /// "?" and appends its own query, and each handler sends nothing while this is null or
        /// empty.
        /// </summary>
        public string SearchListUrl
        {
            get { return (string)GetValue(SearchListUrlProperty); }
            set { SetValue(SearchListUrlProperty, value); }
        }

        /// <summary>
        /// 카테고리 코드
        /// </summary>
        public static readonly DependencyProperty SearchCategoryCodeProperty =
            DependencyProperty.Register("SearchCategoryCode", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Sent as "searchCategoryCode", the first parameter of every rebuilt query.
        /// </summary>
        public string SearchCategoryCode
        {
            get { return (string)GetValue(SearchCategoryCodeProperty); }
            set { SetValue(SearchCategoryCodeProperty, value); }
        }

        /// <summary>
        /// 하위카테고리 ID
        /// </summary>
        public static readonly DependencyProperty SubcategoryIDProperty =
            DependencyProperty.Register("SubcategoryID", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Sent as "subcategoryID" in every rebuilt query.
        /// </summary>
        public string SubcategoryID
        {
            get { return (string)GetValue(SubcategoryIDProperty); }
            set { SetValue(SubcategoryIDProperty, value); }
        }

        /// <summary>
        /// 상품정보구분
        /// </summary>
        public static readonly DependencyProperty SubcategoryFlagProperty =
            DependencyProperty.Register("SubcategoryFlag", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata());

        /// <summary>
        /// Unlike most string properties here, it is registered without a default, so it is null
        /// until set and then adds "&amp;subcategoryFlag=" with nothing after it, because C#
        /// concatenation treats null as an empty string.
        /// </summary>
        public string SubcategoryFlag
        {
            get { return (string)GetValue(SubcategoryFlagProperty); }
            set { SetValue(SubcategoryFlagProperty, value); }
        }

        /// <summary>
        /// 페이지 No
        /// </summary>
        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("CurrentPage", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Sent as "pageNo". No handler resets it, so changing the sort, filter or page size keeps
        /// the current page number.
        /// </summary>
        public string CurrentPage
        {
            get { return (string)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        /// <summary>
        /// 단말기명
        /// </summary>
        public static readonly DependencyProperty ModelCodeProperty =
            DependencyProperty.Register("ModelCode", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Not read by the shown handlers; each handler sends the value of
        /// AStoreDevice.GetDefaultPhone() as "modelCode" instead.
        /// </summary>
        public string ModelCode
        {
            get { return (string)GetValue(ModelCodeProperty); }
            set { SetValue(ModelCodeProperty, value); }
        }

        #region Search Property

        /// <summary>
        /// Sent as "&amp;category=" together with KeyWordStr, and only in Search mode.
        /// </summary>
        public static readonly DependencyProperty CategoryProperty =
            DependencyProperty.Register("Category", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty));

        public string Category
        {
            get { return (string)GetValue(CategoryProperty); }
            set { SetValue(CategoryProperty, value); }
        }

        /// <summary>
        /// Sent as "productId" in every rebuilt query regardless of ControlFlag.
        /// </summary>
        public static readonly DependencyProperty ProductIdProperty =
            DependencyProperty.Register("ProductId", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty));

        public string ProductId
        {
            get { return (string)GetValue(ProductIdProperty); }
            set { SetValue(ProductIdProperty, value); }
        }

        #endregion        


        /// <summary>
        /// Text for the sort entry tagged "02". Each sort label property copies its text into one
        /// of the ComboBoxItem fields, not into the combo box itself, so the text stays correct
        /// when SetSortControl clears and refills the list.
        /// </summary>
        public static readonly DependencyProperty AlphabetStrProperty =
            DependencyProperty.Register("AlphabetStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(AlphabetStrChanged)));

        public string AlphabetStr
        {
            get { return (string)GetValue(AlphabetStrProperty); }
            set { SetValue(AlphabetStrProperty, value); }
        }


        /// <summary>
        /// Text for bestSellingItem, the sort entry tagged "03".
        /// </summary>
        public static readonly DependencyProperty BestSellingStrProperty =
            DependencyProperty.Register("BestSellingStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(BestSellingChanged)));

        public string BestSellingStr
        {
            get { return (string)GetValue(BestSellingStrProperty); }
            set { SetValue(BestSellingStrProperty, value); }
        }


        /// <summary>
        /// Text for lowPriceItem, the sort entry tagged "04".
        /// </summary>
        public static readonly DependencyProperty LowPriceStrProperty =
            DependencyProperty.Register("LowPriceStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(LowPriceStrChanged)));

        public string LowPriceStr
        {
            get { return (string)GetValue(LowPriceStrProperty); }
            set { SetValue(LowPriceStrProperty, value); }
        }


        /// <summary>
        /// Text for highPriceItem, the sort entry tagged "07".
        /// </summary>
        public static readonly DependencyProperty HighPriceStrProperty =
            DependencyProperty.Register("HighPriceStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(HighPriceStrChanged)));

        public string HighPriceStr
        {
            get { return (string)GetValue(HighPriceStrProperty); }
            set { SetValue(HighPriceStrProperty, value); }
        }


        /// <summary>
        /// Text for mostRecentItem, the sort entry tagged "06".
        /// </summary>
        public static readonly DependencyProperty MostRecentStrProperty =
            DependencyProperty.Register("MostRecentStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(MostRecentStrChanged)));

        public string MostRecentStr
        {
            get { return (string)GetValue(MostRecentStrProperty); }
            set { SetValue(MostRecentStrProperty, value); }
        }


        /// <summary>
        /// Text for bestMatchItem, the entry tagged "01", which appears only in the Search list.
        /// </summary>
        public static readonly DependencyProperty BestMatchStrProperty =
            DependencyProperty.Register("BestMatchStr", typeof(string), typeof(GeneralSearchControl), new PropertyMetadata(string.Empty,
                new PropertyChangedCallback(BestMatchStrChanged)));

        public string BestMatchStr
        {
            get { return (string)GetValue(BestMatchStrProperty); }
            set { SetValue(BestMatchStrProperty, value); }
        }

        /// <summary>
        /// Like the other label callbacks, it casts d to GeneralSearchControl and writes the new
        /// value into one named element.
        /// </summary>
        private static void AllSearchStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The operands are typed object, so == compares references. It returns early only when
            // both values are the same instance, or both are null.
            if (e.OldValue == e.NewValue)
                return;

            GeneralSearchControl uc = (GeneralSearchControl)d;
            uc.ui_rdbAll.Content = e.NewValue;
        }

        private static void PhoneOnlyStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            GeneralSearchControl uc = (GeneralSearchControl)d;
            uc.ui_rdbOnlyMyPhone.Content = e.NewValue;
        }

        private static void FreeproductsStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            GeneralSearchControl uc = (GeneralSearchControl)d;
            uc.ui_rdbFreeProducts.Content = e.NewValue;
        }

        private static void EventproductsStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            GeneralSearchControl uc = (GeneralSearchControl)d;
            uc.ui_rdbEventProduct.Content = e.NewValue;
        }

        /// <summary>
        /// Unlike the radio button label callbacks, which assign to Content, this one and
        /// ItemPerPageStrChanged cast the value to string to assign to a TextBlock's Text.
        /// </summary>
        private static void ListSortByStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;
            GeneralSearchControl uc = (GeneralSearchControl)d;
            uc.ui_tbkSortByString.Text = (string)e.NewValue;
        }

        private static void ItemPerPageStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            GeneralSearchControl uc = (GeneralSearchControl)d;
            uc.ui_tbkItemPageString.Text = (string)e.NewValue;
        }

        private static void AlphabetStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            GeneralSearchControl uc = (GeneralSearchControl)d;
            uc.alphabetItem.Content = e.NewValue;
        }

        private static void BestSellingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            GeneralSearchControl uc = (GeneralSearchControl)d;
            uc.bestSellingItem.Content = e.NewValue;
        }



        private static void LowPriceStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            GeneralSearchControl uc = (GeneralSearchControl)d;
            uc.lowPriceItem.Content = e.NewValue;
        }



        private static void HighPriceStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            GeneralSearchControl uc = (GeneralSearchControl)d;
            // HighPriceStr labels highPriceItem (tag "07"), the fifth entry; MostRecentStr labels
            // mostRecentItem (tag "06"), the fourth.
            uc.highPriceItem.Content = e.NewValue;
        }

        private static void MostRecentStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            GeneralSearchControl uc = (GeneralSearchControl)d;
            uc.mostRecentItem.Content = e.NewValue;
        }

        private static void BestMatchStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            GeneralSearchControl uc = (GeneralSearchControl)d;
            uc.bestMatchItem.Content = e.NewValue;
        }

        /// <summary>
        /// The six sort entries are created once per control and reused. SetSortControl moves the
        /// same instances in and out of ui_cbbBestSelling, so their Content, set by the label
        /// callbacks, and their Tags survive each rebuild.
        /// </summary>
        ComboBoxItem alphabetItem = new ComboBoxItem();
        ComboBoxItem bestSellingItem = new ComboBoxItem();
        ComboBoxItem lowPriceItem = new ComboBoxItem();
        ComboBoxItem mostRecentItem = new ComboBoxItem();
        ComboBoxItem highPriceItem = new ComboBoxItem();
        ComboBoxItem bestMatchItem = new ComboBoxItem();

        /// <summary>
        /// Only the Loaded handler is attached here; the other handlers in this class are
        /// referenced by name and are not attached in this constructor.
        /// </summary>
        public GeneralSearchControl()
        {
            InitializeComponent();
            // The view mode is restored on Loaded rather than in the constructor, so
            // VariableRepository is read when the control enters the tree, after any earlier
            // instance has stored its choice.
            this.Loaded += new RoutedEventHandler(GeneralSearchControl_Loaded);
        }

        /// <summary>
        /// 화면 ready상태 되었을 때 VariableRepository의 listType에 따른 라디오버튼 초기화 작업
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void GeneralSearchControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the last list/thumbnail choice that the two Checked handlers below store in
            // VariableRepository. Unchecking the other button first keeps the pair in step even if
            // they are not in one group. If ListType is neither LIST nor THUMBNAIL, neither button
            // is changed.
            if (VariableRepository.Instance().ListType == VariableRepository.listType.LIST)
            {
                this.ui_rdbThumbNailView.IsChecked = false;
                this.ui_rdbListView.IsChecked = true;
            }
            else if (VariableRepository.Instance().ListType == VariableRepository.listType.THUMBNAIL)
            {
                this.ui_rdbListView.IsChecked = false;
                this.ui_rdbThumbNailView.IsChecked = true;
            }
        }

        /// <summary>
        /// Sort By 컨트롤을 세팅한다.
        /// </summary>
        private void SetSortControl()
        {
            // Each sort entry carries the code sent as "sortby", and OnSortbyPropertyChanged
            // matches ConditionSortBy against these tags. The entries are appended to the combo
            // box in field order (alphabetItem to highPriceItem, then bestMatchItem), not in tag order, so the fifth
            // entry is "07" and the fourth is "06".
            this.alphabetItem.Tag = "02";
            this.bestSellingItem.Tag = "03";
            this.lowPriceItem.Tag = "04";
            this.mostRecentItem.Tag = "06";
            this.highPriceItem.Tag = "07";
            this.bestMatchItem.Tag = "01";

            // The same six ComboBoxItem instances serve both cases. Clearing first means repeated
            // calls, one per ConditionSortBy change, replace the entries rather than append them
            // again.
            switch (ControlFlag)
            {
                #region 서브페이지에 사용되는 Sort By

                case ChoiseFlag.Nomal:

                    ui_cbbBestSelling.Items.Clear();
                    ui_cbbBestSelling.Items.Add(alphabetItem);
                    ui_cbbBestSelling.Items.Add(bestSellingItem);
                    ui_cbbBestSelling.Items.Add(lowPriceItem);
                    ui_cbbBestSelling.Items.Add(mostRecentItem);
                    ui_cbbBestSelling.Items.Add(highPriceItem);

                    break;

                #endregion

                #region 검색결과 화면에 사용되는 Sort By

                // The search results screen adds bestMatchItem (tag "01") as a sixth entry. It is the only
                // difference from the Nomal list.
                case ChoiseFlag.Search:
                    ui_cbbBestSelling.Items.Clear();
                    ui_cbbBestSelling.Items.Add(alphabetItem);
                    ui_cbbBestSelling.Items.Add(bestSellingItem);
                    ui_cbbBestSelling.Items.Add(lowPriceItem);
                    ui_cbbBestSelling.Items.Add(mostRecentItem);
                    ui_cbbBestSelling.Items.Add(highPriceItem);
                    ui_cbbBestSelling.Items.Add(bestMatchItem);

                    break;

                #endregion
            }
        }

        /// <summary>
        /// 라디오 버튼이 ListView로 되었을 때 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_rdbListView_Checked(object sender, RoutedEventArgs e)
        {
            // The list being restyled is not owned by this control; it is found by name under this
            // control's Parent. If no "ui_lsvTableView" is found, nothing changes, not even the
            // stored ListType.
            ListView listView = VisualTreeSearch.GetDescendantByName(this.Parent, "ui_lsvTableView") as ListView;

            if (listView != null)
            {
                //sortingControl의 라디오버튼 listView 선택 되었을 때 
                Grid listViewGridBg = VisualTreeSearch.GetDescendantByName(listView, "ui_grdListViewBG") as Grid;
                // Each named part is looked up inside the list's template and skipped when absent,
                // so a list without a background grid or a horizontal scroll viewer still gets its
                // panel and style changed.
                if (listViewGridBg != null)
                    listViewGridBg.Background = this.FindResource("AstoreAlternatingRowBackground") as Brush;

                ScrollViewer svListView = VisualTreeSearch.GetDescendantByName(listView, "ListViewHorizonScrollViewer") as ScrollViewer;
                // List mode lays out items in a stack panel. The thumbnail handler swaps in
                // "tplWrapPanel" and the thumbnail container styles, and each handler reverses
                // what the other sets.
                listView.ItemsPanel = this.FindResource("tplStackPanel") as ItemsPanelTemplate;
                // Nomal uses the product-list container style and Search uses the table-view
                // style. CanContentScroll is set to false in both branches, while thumbnail mode
                // sets it to true.
                if (this.ControlFlag == ChoiseFlag.Nomal)
                {
                    //productList의 containryStyle 설정
                    listView.ItemContainerStyle = this.FindResource("ui_stlProductListContainer") as Style;

                    if (svListView != null)
                        svListView.CanContentScroll = false;
                }
                else
                {
                    //table view의 containerStyle 설정
                    listView.ItemContainerStyle = this.FindResource("ui_stlTableViewContainer") as Style;

                    if (svListView != null)
                        svListView.CanContentScroll = false;
                }

                // The column header and horizontal scroll bar are shown only in list mode. The
                // header change is made only when the horizontal scroll viewer is also found.
                if (svListView != null)
                {
                    ScrollViewer gvHeader = VisualTreeSearch.GetDescendantByName(listView, "ui_grdGridViewHeader") as ScrollViewer;
                    if (gvHeader != null)
                    {
                        gvHeader.Visibility = Visibility.Visible;
                    }

                    svListView.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                }

                // Stored in the shared VariableRepository so the Loaded handler of this or another
                // instance checks the same radio button next time.
                VariableRepository.Instance().ListType = VariableRepository.listType.LIST;
            }
        }

        /// <summary>
        /// 라디오 버튼이 Thumbnail View로 되었을 때 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_rdbThumbNailView_Checked(object sender, RoutedEventArgs e)
        {
            // Mirror of ui_rdbListView_Checked: it finds the same named list under Parent and does
            // nothing when the list is missing.
            ListView listView = VisualTreeSearch.GetDescendantByName(Parent, "ui_lsvTableView") as ListView;

            if (listView != null)
            {
                Grid listViewGridBg = VisualTreeSearch.GetDescendantByName(listView, "ui_grdListViewBG") as Grid;
                if (listViewGridBg != null)
                    listViewGridBg.Background = this.FindResource("thumbNailAlternatingRowBackground") as Brush;


                ScrollViewer svListView = VisualTreeSearch.GetDescendantByName(listView, "ListViewHorizonScrollViewer") as ScrollViewer;
                // A wrap panel lays out the thumbnail tiles in rows. The thumbnail container
                // styles are chosen by ControlFlag the same way as in list mode.
                listView.ItemsPanel = this.FindResource("tplWrapPanel") as ItemsPanelTemplate;
                if (this.ControlFlag == ChoiseFlag.Nomal)
                {
                    //productList의 containryStyle 설정
                    listView.ItemContainerStyle = this.FindResource("ui_stlProductThumbnailViewContainer") as Style;

                    if (svListView != null)
                        svListView.CanContentScroll = true;
                }
                else
                {
                    //table view의 containerStyle 설정
                    listView.ItemContainerStyle = this.FindResource("ui_stlThumbnailViewContainer") as Style;

                    if (svListView != null)
                        svListView.CanContentScroll = true;
                }

                // Thumbnails hide the column header and disable horizontal scrolling, the reverse
                // of list mode.
                if (svListView != null)
                {
                    ScrollViewer gvHeader = VisualTreeSearch.GetDescendantByName(listView, "ui_grdGridViewHeader") as ScrollViewer;
                    if (gvHeader != null)
                    {
                        gvHeader.Visibility = Visibility.Collapsed;
                    }

                    svListView.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }

                // Stores THUMBNAIL for the next Loaded restore; it is written only when the list
                // was found.
                VariableRepository.Instance().ListType = VariableRepository.listType.THUMBNAIL;
            }
        }

        /// <summary>
        /// All 라디오 버튼이 선택 되었을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_rdbAll_Checked(object sender, RoutedEventArgs e)
        {
            // The device model is read on every click and sent as "modelCode". A null or empty
            // result still produces a request here, unlike the phone-only handler.
            string modelCode = global::AStoreUI.Common.AStoreDevice.GetDefaultPhone();
            if (!string.IsNullOrEmpty(this.SearchListUrl))
            {
                // Removes any existing query from the base address. For example,
                // "list.xaml?pageNo=3" becomes "list.xaml". If the "?" is at index 0, IndexOf
                // returns 0, the test fails and the whole string is kept.
                String queryStr = SearchListUrl.Substring(0, SearchListUrl.IndexOf("?") > 0 ? SearchListUrl.IndexOf("?") : SearchListUrl.Length);
                // The filter flags are fixed here (all=Y, others N) rather than taken from
                // ConditionAll and the other Condition properties. The sort, page size and page
                // number come from the current Condition properties, so only the filter changes.
                queryStr += "?searchCategoryCode=" + SearchCategoryCode + "&subcategoryFlag=" + SubcategoryFlag + "&subcategoryID=" + SubcategoryID + "&perPage=" + ConditionPerPage + "&pageNo=" + CurrentPage + "&sortby=" + ConditionSortBy + "&all=Y&phone=N&free=N&event=N&viewFlag=" + ConditionViewFlag + "&productId=" + ProductId + "&modelCode=" + modelCode;

                // Search mode also needs the keyword and category, so the results page can repeat
                // the same search under the new filter.
                if (this.ControlFlag == ChoiseFlag.Search)
                {
                    queryStr += "&keyword=" + KeyWordStr + "&category=" + Category;
                }

                // Navigation happens by raising an event rather than by this control loading a
                // page itself.
                OnSortingEventProc(sender, queryStr);
            }
        }

        /// <summary>
        /// onlyphone 라디오 버튼이 선택 되었을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_rdbOnlyMyPhone_Checked(object sender, RoutedEventArgs e)
        {
            // Filtering to the user's phone needs a registered device, so the model code is
            // checked before any query is built.
            string modelCode = global::AStoreUI.Common.AStoreDevice.GetDefaultPhone();
            if (string.IsNullOrEmpty(modelCode))
            {
                // Forces a layout pass on the radio button before the message popup is shown.
                ui_rdbOnlyMyPhone.UpdateLayout();
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.OkCancel, Res.ASW_PlzRegisterPhone, Res.ASW_NoRegisteredPhone, MessageBoxOption.None);
                // Once the user has been told no phone is registered, the selection is moved to
                // the all option, so the phone-only button does not stay checked with no request
                // sent.
                ui_rdbAll.IsChecked = true;
            }
            else
            {
                // Same query shape as ui_rdbAll_Checked, with phone=Y and the others N; modelCode
                // here is known to be non-empty.
                if (!string.IsNullOrEmpty(this.SearchListUrl))
                {
                    String queryStr = SearchListUrl.Substring(0, SearchListUrl.IndexOf("?") > 0 ? SearchListUrl.IndexOf("?") : SearchListUrl.Length);
                    queryStr += "?searchCategoryCode=" + SearchCategoryCode + "&subcategoryFlag=" + SubcategoryFlag + "&subcategoryID=" + SubcategoryID + "&perPage=" + ConditionPerPage + "&pageNo=" + CurrentPage + "&sortby=" + ConditionSortBy + "&all=N&phone=Y&free=N&event=N&viewFlag=" + ConditionViewFlag + "&productId=" + ProductId + "&modelCode=" + modelCode;

                    if (this.ControlFlag == ChoiseFlag.Search)
                    {
                        queryStr += "&keyword=" + KeyWordStr + "&category=" + Category;
                    }

                    OnSortingEventProc(sender, queryStr);
                }
            }
        }

        /// <summary>
        /// Free Products 라디오 버튼이 선택 되었을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_rdbFreeProducts_Checked(object sender, RoutedEventArgs e)
        {
            // Same flow as ui_rdbAll_Checked, but sends free=Y with the other three flags N.
            string modelCode = global::AStoreUI.Common.AStoreDevice.GetDefaultPhone();
            if (!string.IsNullOrEmpty(this.SearchListUrl))
            {
                String queryStr = SearchListUrl.Substring(0, SearchListUrl.IndexOf("?") > 0 ? SearchListUrl.IndexOf("?") : SearchListUrl.Length);
                queryStr += "?searchCategoryCode=" + SearchCategoryCode + "&subcategoryFlag=" + SubcategoryFlag + "&subcategoryID=" + SubcategoryID + "&perPage=" + ConditionPerPage + "&pageNo=" + CurrentPage + "&sortby=" + ConditionSortBy + "&all=N&phone=N&free=Y&event=N&viewFlag=" + ConditionViewFlag + "&productId=" + ProductId + "&modelCode=" + modelCode;

                if (this.ControlFlag == ChoiseFlag.Search)
                {
                    queryStr += "&keyword=" + KeyWordStr + "&category=" + Category;
                }

                OnSortingEventProc(sender, queryStr);
            }
        }

        /// <summary>
        /// Event Products 라디오 버튼이 선택 되었을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_rdbEventProduct_Checked(object sender, RoutedEventArgs e)
        {
            // Same flow as ui_rdbAll_Checked, but sends event=Y with the other three flags N.
            string modelCode = global::AStoreUI.Common.AStoreDevice.GetDefaultPhone();
            if (!string.IsNullOrEmpty(this.SearchListUrl))
            {
                String queryStr = SearchListUrl.Substring(0, SearchListUrl.IndexOf("?") > 0 ? SearchListUrl.IndexOf("?") : SearchListUrl.Length);
                queryStr += "?searchCategoryCode=" + SearchCategoryCode + "&subcategoryFlag=" + SubcategoryFlag + "&subcategoryID=" + SubcategoryID + "&perPage=" + ConditionPerPage + "&pageNo=" + CurrentPage + "&sortby=" + ConditionSortBy + "&all=N&phone=N&free=N&event=Y&viewFlag=" + ConditionViewFlag + "&productId=" + ProductId + "&modelCode=" + modelCode;

                if (this.ControlFlag == ChoiseFlag.Search)
                {
                    queryStr += "&keyword=" + KeyWordStr + "&category=" + Category;
                }

                OnSortingEventProc(sender, queryStr);
            }
        }

        /// <summary>
        /// Best Selling 변경 되었을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBestSelling_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection can change to nothing, for example when SetSortControl clears the items,
            // so a null selected item ends the handler without navigating.
            ComboBoxItem selectedItem = ((ComboBox)sender).SelectedItem as ComboBoxItem;
            if (selectedItem == null)
                return;

            // The item's Tag is the sort code set in SetSortControl. For example, choosing
            // highPriceItem sends "&sortby=07".
            string best = selectedItem.Tag as string;
            string modelCode = global::AStoreUI.Common.AStoreDevice.GetDefaultPhone();

            if (!string.IsNullOrEmpty(this.SearchListUrl))
            {
                String queryStr = SearchListUrl.Substring(0, SearchListUrl.IndexOf("?") > 0 ? SearchListUrl.IndexOf("?") : SearchListUrl.Length);
                // Only the sort code is taken from the new selection. The four filter flags are
                // copied from ConditionAll, ConditionPhone, ConditionFree and ConditionEvent, so
                // the current filter is carried over.
                queryStr += "?searchCategoryCode=" + SearchCategoryCode + "&subcategoryFlag=" + SubcategoryFlag + "&subcategoryID=" + SubcategoryID + "&perPage=" + ConditionPerPage + "&pageNo=" + CurrentPage + "&sortby=" + best + "&all=" + ConditionAll + "&phone=" + ConditionPhone + "&free=" + ConditionFree + "&event=" + ConditionEvent + "&viewFlag=" + ConditionViewFlag + "&productId=" + ProductId + "&modelCode=" + modelCode;

                if (this.ControlFlag == ChoiseFlag.Search)
                {
                    queryStr += "&keyword=" + KeyWordStr + "&category=" + Category;
                }

                OnSortingEventProc(sender, queryStr);
            }

        }

        /// <summary>
        /// Item Per Page 변경 되었을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The page size is read from the selected entry's displayed Content, the same text
            // OnItemPerPagePropertyChanged matches against ConditionPerPage.
            string perpage = ((ComboBoxItem)((ComboBox)sender).SelectedItem).Content as string;
            string modelCode = global::AStoreUI.Common.AStoreDevice.GetDefaultPhone();

            if (!string.IsNullOrEmpty(this.SearchListUrl))
            {
                String queryStr = SearchListUrl.Substring(0, SearchListUrl.IndexOf("?") > 0 ? SearchListUrl.IndexOf("?") : SearchListUrl.Length);
                // Only perPage comes from the new selection; the sort code and filter flags come
                // from the Condition properties, so the current sort and filter are kept.
                queryStr += "?searchCategoryCode=" + SearchCategoryCode + "&subcategoryFlag=" + SubcategoryFlag + "&subcategoryID=" + SubcategoryID + "&perPage=" + perpage + "&pageNo=" + CurrentPage + "&sortby=" + ConditionSortBy + "&all=" + ConditionAll + "&phone=" + ConditionPhone + "&free=" + ConditionFree + "&event=" + ConditionEvent + "&viewFlag=" + ConditionViewFlag + "&productId=" + ProductId + "&modelCode=" + modelCode;

                if (this.ControlFlag == ChoiseFlag.Search)
                {
                    queryStr += "&keyword=" + KeyWordStr + "&category=" + Category;
                }

                OnSortingEventProc(sender, queryStr);
            }
        }

        /// <summary>
        /// 페이지 이동 이벤트를 발생시킨다.
        /// </summary>
        private void OnSortingEventProc(object sender, string queryString)
        {
            // Every handler ends here. The built query becomes Param1 of a "GoToPage" event, and
            // Param2 and Param3 are fixed at "" and "N".
            AStoreEventArgs e = new AStoreEventArgs();
            e.EventName = "GoToPage";
            e.Param1 = queryString;
            e.Param2 = "";
            e.Param3 = "N";

            // The original sender (radio button or combo box) is passed as the event source, not
            // this control.
            AStoreUI.GenerateEvent(sender, e);
        }

        /// <summary>
        /// Shared callback for the four filter properties. It reacts only to a value of "Y", and
        /// uses e.Property to tell which button to check; a change to "N" unchecks nothing.
        /// </summary>
        private static void OnRadioPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            // Each block checks the field and then compares e.Property with it, so exactly one
            // block can match a given change.
            if (GeneralSearchControl.ConditionAllProperty != null)
            {
                //All Select
                if ("Y".Equals(e.NewValue) && e.Property == GeneralSearchControl.ConditionAllProperty)
                {
                    ((GeneralSearchControl)depObj).ui_rdbAll.IsChecked = true;
                }
            }
            if (GeneralSearchControl.ConditionPhoneProperty != null)
            {
                //Phone Select
                if ("Y".Equals(e.NewValue) && e.Property == GeneralSearchControl.ConditionPhoneProperty)
                {
                    ((GeneralSearchControl)depObj).ui_rdbOnlyMyPhone.IsChecked = true;
                }
            }

            if (GeneralSearchControl.ConditionFreeProperty != null)
            {
                //free Select
                if ("Y".Equals(e.NewValue) && e.Property == GeneralSearchControl.ConditionFreeProperty)
                {
                    ((GeneralSearchControl)depObj).ui_rdbFreeProducts.IsChecked = true;
                }
            }

            if (GeneralSearchControl.ConditionEventProperty != null)
            {
                //event select
                if ("Y".Equals(e.NewValue) && e.Property == GeneralSearchControl.ConditionEventProperty)
                {
                    ((GeneralSearchControl)depObj).ui_rdbEventProduct.IsChecked = true;
                }
            }
        }

        private static void OnSortbyPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            // Rebuilding the list first ensures the entry for the new code exists, for example
            // "01" is present only after a Search rebuild.
            string tag = e.NewValue as string;
            ((GeneralSearchControl)depObj).SetSortControl();

            ComboBox cb = ((GeneralSearchControl)depObj).ui_cbbBestSelling;
            // Entries are matched by Tag. A null or unknown code leaves the cleared combo box with
            // no selection, and setting SelectedItem raises the combo box's SelectionChanged
            // event.
            foreach (ComboBoxItem item in cb.Items)
            {
                if (tag != null && tag.Equals(item.Tag as string))
                {
                    cb.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Does not rebuild ui_cbbItemPage; it only selects one of the entries already in it.
        /// </summary>
        private static void OnItemPerPagePropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            string tag = e.NewValue as string;

            if (depObj != null)
            {
                ComboBox cb2 = ((GeneralSearchControl)depObj).ui_cbbItemPage;
                // Matches on Content text. For example, ConditionPerPage "40" selects the entry
                // showing "40", and a value with no matching entry leaves the selection unchanged.
                foreach (ComboBoxItem item in cb2.Items)
                {
                    if (tag != null && tag.Equals(item.Content as string))
                    {
                        cb2.SelectedItem = item;
                        break;
                    }
                }
            }
        }

    }
}
