/*
 * A paging bar whose parts are bound by XPath to the XmlDataProvider held in PagingSource.
 * OnApplyTemplate builds every binding, each path prefixed by DataXPath. These cover the
 * page-number list and its selected index, the previous and next text and image links, and
 * TotalPageCount. TotalPageCount drives IsMinimumPaging, which is true under 10 pages, and
 * IsViewPage can hide the page list and force IsMinimumPaging to true. Changing PagingSource
 * reruns OnApplyTemplate so the bindings point at the new provider, and IsDialogUse swaps Template
 * between two resource templates.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;

    using CalleVex.UI.Common;

    public class ListPaging : Control
    {
        public static readonly DependencyProperty DataUriProperty =
                DependencyProperty.Register("DataUri", typeof(Uri), typeof(ListPaging), new PropertyMetadata());

        /// <summary>
        /// Prefix for every paging XPath; an empty value means the paging
        /// element sits at the root of the data.
        /// </summary>
        public static readonly DependencyProperty DataXPathProperty =
                DependencyProperty.Register("DataXPath", typeof(string), typeof(ListPaging), new PropertyMetadata(""));

        /// <summary>
        /// The control sets this from TotalPageCount and IsViewPage rather than from the data. It
        /// is true when fewer than 10 pages exist or the page list is hidden.
        /// </summary>
        public static readonly DependencyProperty IsMinimumPagingProperty =
                DependencyProperty.Register("IsMinimumPaging", typeof(bool), typeof(ListPaging), new PropertyMetadata());

        /// <summary>
        /// OnApplyTemplate binds this to paging/totalPageNo in the XML, and its change callback
        /// recomputes IsMinimumPaging.
        /// </summary>
        public static readonly DependencyProperty TotalPageCountProperty =
                DependencyProperty.Register("TotalPageCount", typeof(int), typeof(ListPaging), new PropertyMetadata(TotalPageCountChanged));

        /// <summary>
        /// Defaults to true. Setting it to false collapses the page-number list.
        /// </summary>
        public static readonly DependencyProperty IsViewPageProperty =
                DependencyProperty.Register("IsViewPage", typeof(bool), typeof(ListPaging), new PropertyMetadata(true, ViewPagePropertyChanged));

        /// <summary>
        /// Every binding built in OnApplyTemplate uses this provider as its Source, so setting a
        /// new value rebinds through PagingSourceChanged.
        /// </summary>
        public static readonly DependencyProperty PagingSourceProperty =
                DependencyProperty.Register("PagingSource", typeof(XmlDataProvider), typeof(ListPaging), new PropertyMetadata(PagingSourceChanged));

        public static readonly DependencyProperty IsSimplePageProperty = 
                DependencyProperty.Register("IsSimplePage", typeof(bool), typeof(ListPaging), new PropertyMetadata(false));

        /// <summary>
        /// Changing the value swaps Template between the ui_ctpDialogPaging and ui_ctpFramePaging
        /// resources.
        /// </summary>
        public static readonly DependencyProperty IsDialogUseProperty =
                DependencyProperty.Register("IsDialogUse", typeof(bool), typeof(ListPaging), new PropertyMetadata(false, IsDialogUsePropertyChanged));

        public bool IsDialogUse
        {
            get { return (bool)GetValue(IsDialogUseProperty); }
            set { this.SetValue(IsDialogUseProperty, value); }
        }

        public bool IsSimplePage
        {
            get { return (bool)GetValue(IsSimplePageProperty); }
            set { SetValue(IsSimplePageProperty, value); }
        }

        public XmlDataProvider PagingSource
        {
            get { return (XmlDataProvider)this.GetValue(PagingSourceProperty); }
            set { SetValue(PagingSourceProperty, value); }
        }

        public Uri DataUri
        {
            get { return (Uri)this.GetValue(DataUriProperty); }
            set { this.SetValue(DataUriProperty, value); }
        }

        public string DataXPath
        {
            get { return (string)this.GetValue(DataXPathProperty); }
            set { this.SetValue(DataXPathProperty, value); }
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

        public ListPaging()
        {
            // The dialog and frame templates that IsDialogUse switches between, in plainest form.
            this.Resources.Add("ui_ctpDialogPaging", new ControlTemplate(typeof(ListPaging)));
            // Resources.Add throws on a duplicate key, so each key is added once, here in the
            // instance constructor.
            this.Resources.Add("ui_ctpFramePaging", new ControlTemplate(typeof(ListPaging)));
        }

        #region DependencyProperty

        static ListPaging()
        {
            // Makes WPF look up the default style keyed by ListPaging for this control.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ListPaging), 
                                                                        new FrameworkPropertyMetadata(typeof(ListPaging)));
        }

        private static void IsDialogUsePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == e.OldValue) return;
            var lp = d as ListPaging;
            if (lp == null) return;

            bool isDialogUsed = (bool)e.NewValue;
            if (isDialogUsed)
            {
                // FindResource searches the control's own Resources first, and the constructor
                // added both keys there, so the lookup finds them unless Resources has been
                // replaced.
                lp.Template = lp.FindResource("ui_ctpDialogPaging") as ControlTemplate;
            }
            else
            {
                lp.Template = lp.FindResource("ui_ctpFramePaging") as ControlTemplate;
            }
        }

        private static void TotalPageCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;

            var lp = d as ListPaging;
            if (lp != null)
            {
                // Example: a new count of 9 sets IsMinimumPaging to true, and 10 or more sets it
                // to false. IsViewPage is not consulted here.
                lp.IsMinimumPaging = (int)e.NewValue < 10;
            }
        }

        private static void PagingSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var lp = d as ListPaging;
            // Without a template there are no parts to bind, and OnApplyTemplate would fail on
            // Template.FindName. The bindings are built later, when the template is applied.
            if (lp == null || lp.Template == null) return;
            lp.OnApplyTemplate();
        }

        /// <summary>
        /// Looks the list up in the current Template; before one is applied, OnApplyTemplate hides
        /// the list instead.
        /// </summary>
        private static void ViewPagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            var lp = d as ListPaging;
            if (lp == null) return;

            var list = lp.Template != null ? lp.Template.FindName("ui_lstPagingButtons", lp) as ListBox : null;
            // Hiding the list also forces minimum paging, whether or not the list was found.
            if (!(bool) e.NewValue)
            {
                if (list != null)
                {
                    list.Visibility = Visibility.Collapsed;
                }

                lp.IsMinimumPaging = true;
            }
            else
            {
                if (list != null)
                {
                    list.Visibility = Visibility.Visible;
                }

                // Showing the list again recomputes the flag from the page count. For example, 12
                // pages gives false.
                lp.IsMinimumPaging = lp.TotalPageCount < 10;
            }
        }

        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Binding pageNoListBinding = new Binding();
            pageNoListBinding.Source = PagingSource;
            // Example: a DataXPath of "result" gives "result/paging/pageNoList/pageNoInfo", and
            // the default empty DataXPath gives "paging/pageNoList/pageNoInfo".
            pageNoListBinding.XPath = (DataXPath != "" ? DataXPath+"/" : "") + "paging/pageNoList/pageNoInfo";

            // Each named part is optional. A missing or differently typed element just leaves its
            // binding unset.
            var list = this.Template.FindName("ui_lstPagingButtons", this) as ListBox;
            if (list != null)
            {
                // The list is collapsed here as well, because ViewPagePropertyChanged cannot reach
                // the list before a template exists.
                if (!IsViewPage)
                {
                    list.Visibility = Visibility.Collapsed;
                }

                list.SetBinding(ListBox.ItemsSourceProperty, pageNoListBinding);

                Binding currentPagingNumberBinding = new Binding();
                currentPagingNumberBinding.Source = PagingSource;
                currentPagingNumberBinding.XPath = (DataXPath != "" ? DataXPath+"/" : "") + "paging/currPageNo";
                currentPagingNumberBinding.Converter = new CurrentPagingNumberConverter();
                // SelectedIndex follows currPageNo through CurrentPagingNumberConverter, so the
                // selected button tracks the current page in the data.
                list.SetBinding(Selector.SelectedIndexProperty, currentPagingNumberBinding);
            }

            Binding prePageTextLinkBinding = new Binding();
            prePageTextLinkBinding.Source = PagingSource;
            prePageTextLinkBinding.XPath = (DataXPath != "" ? DataXPath + "/" : "") + "paging/prePageTextLink";

            // The previous and next links, including the image links, are all TextBlocks whose
            // Text comes from the matching paging element.
            var prePageTextLink = Template.FindName("prePageTextLink", this) as TextBlock;
            if (prePageTextLink != null)
            {
                prePageTextLink.SetBinding(TextBlock.TextProperty, prePageTextLinkBinding);
            }

            Binding prePageImageLinkBinding = new Binding();
            prePageImageLinkBinding.Source = PagingSource;
            prePageImageLinkBinding.XPath = (DataXPath != "" ? DataXPath + "/" : "") + "paging/prePageImageLink";

            var prePageImageLink = Template.FindName("prePageImageLink", this) as TextBlock;
            if (prePageImageLink != null)
            {
                prePageImageLink.SetBinding(TextBlock.TextProperty, prePageImageLinkBinding);
            }

            Binding nextPageImageLinkBinding = new Binding();
            nextPageImageLinkBinding.Source = PagingSource;
            nextPageImageLinkBinding.XPath = (DataXPath != "" ? DataXPath + "/" : "") + "paging/nextPageImageLink";

            var nextPageImageLink = Template.FindName("nextPageImageLink", this) as TextBlock;
            if (nextPageImageLink != null)
            {
                nextPageImageLink.SetBinding(TextBlock.TextProperty, nextPageImageLinkBinding);
            }

            Binding nextPageTextLinkBinding = new Binding();
            nextPageTextLinkBinding.Source = PagingSource;
            nextPageTextLinkBinding.XPath = (DataXPath != "" ? DataXPath + "/" : "") + "paging/nextPageTextLink";

            var nextPageTextLink = Template.FindName("nextPageTextLink", this) as TextBlock;
            if (nextPageTextLink != null)
            {
                nextPageTextLink.SetBinding(TextBlock.TextProperty, nextPageTextLinkBinding);
            }

            Binding totalPageCountBinding = new Binding();
            totalPageCountBinding.Source = PagingSource;
            totalPageCountBinding.XPath = (DataXPath != "" ? DataXPath + "/" : "") + "paging/totalPageNo";
            // Binding on the control itself means TotalPageCountChanged runs whenever the bound
            // XML count changes, which keeps IsMinimumPaging current.
            SetBinding(TotalPageCountProperty, totalPageCountBinding);

            // Covers the case where no change callback fires. For example, before the XML loads,
            // TotalPageCount stays at its default of 0, so this check sets IsMinimumPaging to
            // true. It only ever sets true, never false.
            if (TotalPageCount < 10)
            {
                IsMinimumPaging = true;
            }
        }
    }
}
