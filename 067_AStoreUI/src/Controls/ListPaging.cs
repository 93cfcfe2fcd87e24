/*
 * Paging bar whose parts bind to a paging block in an XML document supplied through PagingSource.
 * OnApplyTemplate builds an XPath binding for each named template part, prefixing every path with
 * DataXPath, and binds TotalPageCount to the page total. IsMinimumPaging is derived state: it
 * turns true below ten pages, or whenever page numbers are hidden through IsViewPage. IsDialogUse
 * swaps the whole template between two keyed templates, which applies the template again and
 * rebuilds the bindings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AStoreUI.Controls
{
    public class ListPaging : Control
    {
        #region DependencyProperty
        public static readonly DependencyProperty DataUriProperty =
           DependencyProperty.Register("DataUri", typeof(Uri), typeof(ListPaging), new PropertyMetadata());
        /// <summary>
        /// An empty prefix makes the paths start at "paging/...", while a value of "result" makes
        /// them start at "result/paging/...".
        /// </summary>
        public static readonly DependencyProperty DataXPathProperty =
            DependencyProperty.Register("DataXPath", typeof(string), typeof(ListPaging), new PropertyMetadata(""));
        /// <summary>
        /// Set by the page-count and IsViewPage callbacks and by OnApplyTemplate.
        /// </summary>
        public static readonly DependencyProperty IsMinimumPagingProperty =
            DependencyProperty.Register("IsMinimumPaging", typeof(bool), typeof(ListPaging), new PropertyMetadata());
        public static readonly DependencyProperty TotalPageCountProperty =
            DependencyProperty.Register("TotalPageCount", typeof(int), typeof(ListPaging), new PropertyMetadata(new PropertyChangedCallback(TotalPageCountChanged)));
        /// <summary>
        /// Defaults to true, so page numbers show unless they are turned off.
        /// </summary>
        public static readonly DependencyProperty IsViewPageProperty =
            DependencyProperty.Register("IsViewPage", typeof(bool), typeof(ListPaging), new PropertyMetadata(true, new PropertyChangedCallback(ViewPagePropertyChanged)));
        public static readonly DependencyProperty PagingSourceProperty =
            DependencyProperty.Register("PagingSource", typeof(XmlDataProvider), typeof(ListPaging), new PropertyMetadata());
        public static readonly DependencyProperty IsSimplePageProperty =
            DependencyProperty.Register("IsSimplePage", typeof(bool), typeof(ListPaging), new PropertyMetadata(false));

        #endregion

        #region Acessors
        public bool IsDialogUse
        {
            get { return (bool)GetValue(IsDialogUseProperty); }
            set { SetValue(IsDialogUseProperty, value); }
        }
        /// <summary>
        /// The default is false and the callback runs only on a change, so ui_ctpFramePaging is
        /// applied only after IsDialogUse has been true. Until then the template comes from the
        /// default style.
        /// </summary>
        public static readonly DependencyProperty IsDialogUseProperty =
            DependencyProperty.Register("IsDialogUse", typeof(bool), typeof(ListPaging), new PropertyMetadata(false, new PropertyChangedCallback(IsDialogUsePropertyChanged)));


        public bool IsSimplePage
        {
            get { return (bool)GetValue(IsSimplePageProperty); }
            set { SetValue(IsSimplePageProperty, value); }
        }

        public XmlDataProvider PagingSource
        {
            get { return (XmlDataProvider)GetValue(PagingSourceProperty); }
            set { SetValue(PagingSourceProperty, value); }
        }

        public Uri DataUri
        {
            get { return (Uri)GetValue(DataUriProperty); }
            set { SetValue(DataUriProperty, value); }
        }

        public string DataXPath
        {
            get { return (string)GetValue(DataXPathProperty); }
            set { SetValue(DataXPathProperty, value); }
        }

        public bool IsMinimumPaging
        {
            get { return (bool)GetValue(IsMinimumPagingProperty); }
            set { SetValue(IsMinimumPagingProperty, value); }
        }

        public int TotalPageCount
        {
            get { return (int)GetValue(TotalPageCountProperty); }
            set { SetValue(TotalPageCountProperty, value); }
        }

        public bool IsViewPage
        {
            get { return (bool)GetValue(IsViewPageProperty); }
            set { SetValue(IsViewPageProperty, value); }
        }

        #endregion

        #region Constructor
        public ListPaging()
        {
            // FindResource in IsDialogUsePropertyChanged searches this dictionary first for the
            // two template keys.
            this.Resources = (ResourceDictionary)Application.LoadComponent(
                new Uri("AStoreUI;component/Themes/AStoreListPaging.xaml", UriKind.Relative));
        }

        static ListPaging()
        {
            // Makes WPF look up a theme style keyed by ListPaging rather than the base Control
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ListPaging), new FrameworkPropertyMetadata(typeof(ListPaging)));
        }
        #endregion

        #region StaticMethod
        private static void IsDialogUsePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == e.OldValue) return;
            ListPaging listPaging = d as ListPaging;
            if (listPaging == null) return;
            if ((bool)e.NewValue)
            {
                // Replacing Template causes the new template to be applied, which runs
                // OnApplyTemplate again so its bindings target the new parts.
                listPaging.Template = listPaging.FindResource("ui_ctpDialogPaging") as ControlTemplate;
            }
            else
            {
                listPaging.Template = listPaging.FindResource("ui_ctpFramePaging") as ControlTemplate;
            }
        }

        private static void TotalPageCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            ListPaging listPaging = d as ListPaging;

            if (listPaging != null)
            {
                // Example: a count of 9 gives true, while 10 or 12 gives false.
                listPaging.IsMinimumPaging = ((int)e.NewValue) < 10;
            }

        }

        /// <summary>
        /// Hiding page numbers forces the reduced layout. Showing them again sets it from the
        /// page count.
        /// </summary>
        private static void ViewPagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            ListPaging listPaging = d as ListPaging;
            if (listPaging == null) return;

            // Template is null before any template is applied; OnApplyTemplate then hides the
            // list.
            var uiLstPagingNumbers = listPaging.Template != null ? listPaging.Template.FindName("ui_lstPagingButtons", listPaging) as ListBox : null;
            if (!(bool)e.NewValue)
            {
                if (uiLstPagingNumbers != null)
                {
                    uiLstPagingNumbers.Visibility = System.Windows.Visibility.Collapsed;
                }
                listPaging.IsMinimumPaging = true;
            }
            else
            {
                if (uiLstPagingNumbers != null)
                {
                    uiLstPagingNumbers.Visibility = System.Windows.Visibility.Visible;
                }

                listPaging.IsMinimumPaging = listPaging.TotalPageCount < 10;
            }
        }
        #endregion


        /// <summary>
        /// Every binding captures PagingSource and DataXPath as they are now, so setting either
        /// later has no effect until the template is applied again.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Binding binding1 = new Binding();
            binding1.Source = PagingSource;
            // With DataXPath "list" this becomes "list/paging/pageNoList/pageNoInfo", and each
            // pageNoInfo node becomes one item of the list.
            binding1.XPath = (DataXPath != "" ? DataXPath + "/" : "") + "paging/pageNoList/pageNoInfo";

            // The named list is optional; without it, neither page numbers nor the current page
            // are bound.
            ListBox lstPagingNumbers = Template.FindName("ui_lstPagingButtons", this) as ListBox;
            if (lstPagingNumbers != null)
            {
                if (!IsViewPage)
                {
                    lstPagingNumbers.Visibility = System.Windows.Visibility.Collapsed;
                }

                lstPagingNumbers.SetBinding(ListBox.ItemsSourceProperty, binding1);

                Binding binding2 = new Binding();
                binding2.Source = PagingSource;
                binding2.XPath = (DataXPath != "" ? DataXPath + "/" : "") + "paging/currPageNo";
                // The currPageNo text goes through CurrentPagingNumberConverter before it sets
                // SelectedIndex.
                binding2.Converter = new CalleVex.UI.Common.CurrentPagingNumberConverter();
                lstPagingNumbers.SetBinding(ListBox.SelectedIndexProperty, binding2);
            }

            // The previous and next links are bound the same way, each to the Text of an optional
            // TextBlock found by name; a missing part is skipped.
            Binding binding3 = new Binding();
            binding3.Source = PagingSource;
            binding3.XPath = (DataXPath != "" ? DataXPath + "/" : "") + "paging/prePageTextLink";

            var preText = Template.FindName("prePageTextLink", this) as TextBlock;
            if (preText != null)
            {
                preText.SetBinding(TextBlock.TextProperty, binding3);
            }

            Binding binding4 = new Binding();
            binding4.Source = PagingSource;
            binding4.XPath = (DataXPath != "" ? DataXPath + "/" : "") + "paging/prePageImageLink";

            var preImage = Template.FindName("prePageImageLink", this) as TextBlock;
            if (preImage != null)
            {
                preImage.SetBinding(TextBlock.TextProperty, binding4);
            }

            Binding binding5 = new Binding();
            binding5.Source = PagingSource;
            binding5.XPath = (DataXPath != "" ? DataXPath + "/" : "") + "paging/nextPageImageLink";

            var nextImage = Template.FindName("nextPageImageLink", this) as TextBlock;
            if (nextImage != null)
            {
                nextImage.SetBinding(TextBlock.TextProperty, binding5);
            }

            Binding binding6 = new Binding();
            binding6.Source = PagingSource;
            binding6.XPath = (DataXPath != "" ? DataXPath + "/" : "") + "paging/nextPageTextLink";

            var nextTxt = Template.FindName("nextPageTextLink", this) as TextBlock;
            if (nextTxt != null)
            {
                nextTxt.SetBinding(TextBlock.TextProperty, binding6);
            }

            Binding binding7 = new Binding();
            binding7.Source = PagingSource;
            binding7.XPath = (DataXPath != "" ? DataXPath + "/" : "") + "paging/totalPageNo";

            // Once the bound value arrives and differs from the current one, TotalPageCountChanged
            // updates IsMinimumPaging.
            this.SetBinding(TotalPageCountProperty, binding7);

            // Covers a count that does not change, such as the default 0 with no data yet, because
            // then the callback never runs. This line only ever sets true.
            if (TotalPageCount < 10)
            {
                IsMinimumPaging = true;
            }

        }

    }
}
