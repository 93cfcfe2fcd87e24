/*
 * A WPF FAQ search panel: the host sets three string properties that preload the category to
 * select, the search text and a page label, and the user's searches navigate to a FAQ result page.
 * Searches start from the search button, the Enter key, a click on a keyword text block, or a
 * mouse-driven change of the category combo box. Each path passes the selected combo value and a
 * trimmed keyword to SerchFaqList, which builds the result URL. The bIsMouseDown flag separates
 * user selection changes, which search, from others, which restore the category remembered in
 * selectedMenu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Input;

using StoreUI_ko_KR.Common;
using CalleVex.UI.Dialogs;
using MessageType = CalleVex.UI.Dialogs.TypedMessagePanel.MessageType;

using StoreUI_ko_KR;

namespace StoreUI_ko_KR.Board
{
    /// <summary>
    /// Faq.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Faq : UserControl
    {
        /// <summary>
        /// All three properties default to an empty string and share FaqContentChangedCallBack,
        /// which uses the registered name ("PRIVINIXFaqCategory" and so on) to tell them apart.
        /// </summary>
        public static readonly DependencyProperty PRIVINIXFaqCategoryProviderProperty = DependencyProperty.RegisterAttached("PRIVINIXFaqCategory", typeof(string),
           typeof(Faq), new UIPropertyMetadata(string.Empty, FaqContentChangedCallBack));
        public static readonly DependencyProperty PRIVINIXFaqQueryProviderProperty = DependencyProperty.RegisterAttached("PRIVINIXFaqQuery", typeof(string),
            typeof(Faq), new UIPropertyMetadata(string.Empty, FaqContentChangedCallBack));
        public static readonly DependencyProperty PRIVINIXCurrentPageProviderProperty = DependencyProperty.RegisterAttached("PRIVINIXCurrentPage", typeof(string),
            typeof(Faq), new UIPropertyMetadata(string.Empty, FaqContentChangedCallBack));
        
        /// <summary>
        /// These wrappers read and write the attached properties on this instance, so setting them
        /// also runs FaqContentChangedCallBack.
        /// </summary>
        public string PRIVINIXFaqCategory { get { return (string)GetValue(PRIVINIXFaqCategoryProviderProperty); } set { SetValue(PRIVINIXFaqCategoryProviderProperty, value); } }
        public string PRIVINIXFaqQuery { get { return (string)GetValue(PRIVINIXFaqQueryProviderProperty); } set { SetValue(PRIVINIXFaqQueryProviderProperty, value); } }
        public string PRIVINIXCurrentPage { get { return (string)GetValue(PRIVINIXCurrentPageProviderProperty); } set { SetValue(PRIVINIXCurrentPageProviderProperty, value); } }


        /// <summary>
        /// Becomes true on the first left mouse press on the combo box; from then on
        /// comboKeyword_SelectionChanged runs a search instead of restoring selectedMenu.
        /// </summary>
        private bool bIsMouseDown = false;
        /// <summary>
        /// Category value to reselect after a non-mouse selection change; empty means there is
        /// nothing to restore.
        /// </summary>
        string selectedMenu = string.Empty;

        #region Init, Close
        // ------------------------------------------------------------------------------------------------------------
        //                    I N I T   &   C L O S E
        // ------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Faq 생성자
        /// </summary>
        public Faq()
        {
            InitializeComponent();

            // Wired in code rather than XAML so that UserControl_Unloaded can detach exactly these
            // handlers.
            comboKeyword.SelectionChanged += new SelectionChangedEventHandler(comboKeyword_SelectionChanged);            
            comboKeyword.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(comboKeyword_PreviewMouseLeftButtonDown);
        }

        /// <summary>
        /// UserControl_Unloaded 이벤트 핸들러
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 개체</param>
        /// <param name="e">RoutedEventArgs</param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // A new delegate for the same method and instance compares equal to the one added, so
            // this removes the handler attached in the constructor.
            comboKeyword.SelectionChanged -= new SelectionChangedEventHandler(comboKeyword_SelectionChanged);            
            comboKeyword.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(comboKeyword_PreviewMouseLeftButtonDown);
        }

        #endregion

        #region EventHandler

        private void comboKeyword_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Null 체크
            ComboBox cb = e.Source as ComboBox;
            // Only presses whose source is the ComboBox itself mark the selection as user-driven.
            if (cb == null)
                return;

            bIsMouseDown = true;
        }

        /// <summary>
        /// searchButton_Click 이벤트 핸들러
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 개체</param>
        /// <param name="e">RoutedEventArgs</param>
        private void searchButton_Click(object sender, RoutedEventArgs e)
        {
            // The empty check uses the untrimmed text, so "  " passes and the search then runs
            // with an empty keyword.
            if (txtSearch.Text.Length == 0)
            {
                // Focus moves back to the box so the user can type straight away.
                Utils.MessageBox(sender, "검색어를 입력하여 주십시오.",
                    "고객센터", MessageType.Warning, MessageBoxOption.OK);
                txtSearch.Focus();
            }
            else if (comboKeyword.SelectedIndex == -1)
            {
                // SelectedIndex of -1 means SelectedValue is null, and calling ToString on it
                // would throw.
                Utils.MessageBox(sender, "선택된 검색메뉴가 없습니다. 새로고침을 클릭해 주십시오.",
                    "고객센터", MessageType.Warning, MessageBoxOption.OK);
            }
            else
                SerchFaqList(comboKeyword.SelectedValue.ToString(), txtSearch.Text.Trim());
        }

        /// <summary>
        /// TextBlock_MouseLeftButtonDown 이벤트 핸들러
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 개체</param>
        /// <param name="e">RoutedEventArgs</param>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked block's text becomes both the visible search text and the keyword.
            TextBlock textblock = sender as TextBlock;
            this.txtSearch.Text = textblock.Text.Trim();
            // As on the button path, no selected category means SelectedValue is null.
            if (comboKeyword.SelectedIndex == -1)
                Utils.MessageBox(sender, "선택된 검색메뉴가 없습니다. 새로고침을 클릭해 주십시오.",
                    "고객센터", MessageType.Warning, MessageBoxOption.OK);
            else
                SerchFaqList(comboKeyword.SelectedValue.ToString(), textblock.Text.Trim());
        }

        private void txtSearch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // searchButton_Click does not read its event arguments, so passing null is fine.
                searchButton_Click(sender, e: null);
            }
        }

        /// <summary>
        /// comboKeyword_SelectionChanged 이벤트 핸들러
        /// </summary>
        /// <param name="sender">이벤트 발생시킨 개체</param>
        /// <param name="e">SelectionChangedEventArgs</param>
        private void comboKeyword_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Null 체크
            ComboBox cb = e.Source as ComboBox;
            // Only changes raised by the ComboBox itself are handled.
            if (cb == null)
                return;

            // Without a mouse press, the change comes from loading or refreshing the items, so the
            // remembered category is put back instead of searching.
            if (!bIsMouseDown)
            {
                //새로고침으로올때 selectedMenu를 Selected할수있도록
                if(!selectedMenu.Equals(string.Empty))
                    cb.SelectedValue = selectedMenu;
            }
            else
            {
                // A mouse-chosen category starts a new search with no keyword, so the box is
                // cleared before its trimmed text is read.
                this.txtSearch.Text = string.Empty;
                SerchFaqList(cb.SelectedValue.ToString(), txtSearch.Text.Trim());
            }
        }

        #endregion

        #region BindFunc

        /// <summary>
        /// SerchFaqList : 검색 결과 페이지로 이동.
        /// </summary>
        /// <param name="category">검색 카테고리</param>           
        /// <param name="keyword">검색어</param>
        private void SerchFaqList(string category, string keyword)
        {            
            // For category "A" and keyword "x" this gives
            // "<XAML_DOMAIN>/xaml/faq/faq.xaml?faqCategory=A&query=x"; both values go into the
            // string exactly as given.
            string url = string.Format("{0}/xaml/faq/faq.xaml?faqCategory={1}&query={2}",
                StoreUITemplate.XAML_DOMAIN, category, keyword);
            Utils.GoToPageItem(this, url);
        }
        #endregion

        /// <summary>
        /// type is the registered property name passed in by FaqContentChangedCallBack; names that
        /// match none of the three branches are ignored.
        /// </summary>
        private void BindingInitialize(string type, string bindingData)
        {
            if (type == "PRIVINIXFaqCategory")
            {
                // Only remembered here; the combo takes it on the next non-mouse SelectionChanged.
                selectedMenu = bindingData;
            }
            else if (type == "PRIVINIXFaqQuery")
            {
                this.txtSearch.Text = bindingData;
            }            
            else if (type == "PRIVINIXCurrentPage")
            {
                htxtCurrentPage.Text = bindingData;
            }
        }

        #region StaticFunc

        /// <summary>
        /// Faq 속성 변경이 발생했을때 호출된다.
        /// </summary>
        /// <param name="property">속성</param>
        /// <param name="args">DependencyPropertyChangedEventArgs</param>
        static private void FaqContentChangedCallBack(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            // Empty values are skipped, so setting a property back to empty leaves the earlier
            // value in the control.
            if (args.NewValue.Equals(string.Empty) == false)
            {
                // The cast requires the property's target to be a Faq instance.
                Faq faq = (Faq)property;
                faq.BindingInitialize(args.Property.Name, args.NewValue.ToString());
            }
        }

        #endregion

    }
    
}
