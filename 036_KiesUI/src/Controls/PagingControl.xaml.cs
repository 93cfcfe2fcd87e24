/*
 * Shows a row of at most ten clickable page numbers, with preview and next buttons that shift the
 * window by up to ten pages, and reports the chosen page through the bubbling PageChanged routed
 * event. Setting MaxPageCount rebuilds the row from page 1. Clicking a number sets CurrentPage,
 * whose change callback raises PageChanged, and restyles the selected number. The displayed range
 * is not stored separately: FirstIndexOfCurrentView and LastIndexOfCurrentView parse it back from
 * the first and last TextBlock in ui_stkPages, so MakePageButton must rebuild the children before
 * TogglePreviewNextButton reads them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Kies.UI.Controls
{
    public partial class PagingControl : UserControl
    {
        #region"DependencyProperty"

        /// <summary>
        /// MaxPageCount property.
        /// </summary>
        private static readonly DependencyProperty MaxPageCountProperty
            = DependencyProperty.Register("MaxPageCount", typeof(int), typeof(PagingControl),
            new FrameworkPropertyMetadata(0, MaxPageCountChangedCallback));

        /// <summary>
        /// Property change callback function for MaxPageCount property.
        /// </summary>
        private static void MaxPageCountChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PagingControl control = d as PagingControl;
            if (control != null)
            {
                // Forwards to the virtual instance overload so a subclass can override the
                // reaction; WPF calls this only when the value actually changes.
                control.MaxPageCountChangedCallback((int)e.OldValue, (int)e.NewValue);
            }
        }

        /// <summary>
        /// The new count becomes the button count, and MakePageButton stops at ten, so a
        /// MaxPageCount of 35 shows pages 1 to 10 with the next button visible.
        /// </summary>
        protected virtual void MaxPageCountChangedCallback(int oldValue, int newValue)
        {
            // Init the PageControl when the PageCount is changed.
            MakePageButton(1, newValue);
        }

        /// <summary>
        /// Gets or sets the MaxPageCount property.
        /// </summary>
        public int MaxPageCount
        {
            get { return (int)GetValue(MaxPageCountProperty); }
            set { SetValue(MaxPageCountProperty, value); }
        }

        /// <summary>
        /// CurrentPage property.
        /// </summary>
        private static readonly DependencyProperty CurrentPageProperty
            = DependencyProperty.Register("CurrentPage", typeof(int), typeof(PagingControl),
            new FrameworkPropertyMetadata(1, CurrentPageChangedCallback));

        /// <summary>
        /// Property change callback function for CurrentPage property.
        /// </summary>
        private static void CurrentPageChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PagingControl control = d as PagingControl;
            if (control != null) control.CurrentPageChangedCallback((int)e.OldValue, (int)e.NewValue);
        }

        /// <summary>
        /// Because the property calls this only on a real change, clicking the number of the page
        /// that is already current raises no PageChanged.
        /// </summary>
        protected virtual void CurrentPageChangedCallback(int oldValue, int newValue)
        {
            // Fire a routed event when the current page's index is changed.
            RaiseEvent(newValue);
        }

        /// <summary>
        /// Gets or sets the CurrentPage property.
        /// </summary>
        public int CurrentPage
        {
            get { return (int)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        /// <summary>
        /// Get the first index of the current displayed pages' buttons.
        /// </summary>
        public int FirstIndexOfCurrentView
        {
            get
            {
                // Takes the first child's text as the page it shows; with no children, e.g.
                // MaxPageCount 0, it returns 0, which keeps the preview button hidden.
                if (ui_stkPages.Children.Count > 0)
                {
                    if (ui_stkPages.Children[0] is TextBlock)
                        return Int32.Parse(((TextBlock)ui_stkPages.Children[0]).Text);
                    else
                        return 0;

                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Get the last index of the current displayed pages' buttons.
        /// </summary>
        public int LastIndexOfCurrentView
        {
            get
            {
                if (ui_stkPages.Children.Count > 0)
                {
                    // Parses the last child the same way, so a row showing 11 to 20 yields 20.
                    if(ui_stkPages.Children[ui_stkPages.Children.Count - 1] is TextBlock)
                        return Int32.Parse(((TextBlock)ui_stkPages.Children[ui_stkPages.Children.Count - 1]).Text);
                    else
                        return 0;
                }
                else
                {
                    return 0;
                }
            }
        }
        
        /// <summary>
        /// The page number that is currently selected.
        /// </summary>
        TextBlock SelectedPageNumber { get; set; }
        #endregion

        #region "RoutedEvent"

        /// <summary>
        /// Bubbling lets a parent element handle PageChanged without holding a reference to this
        /// control.
        /// </summary>
        public static readonly RoutedEvent PageChangedEvent
            = EventManager.RegisterRoutedEvent("PageChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PagingControl));

        /// <summary>
        /// A event handler of the PageChangedEvent routed event.
        /// </summary>
        public event RoutedEventHandler PageChanged
        {
            add
            {
                this.AddHandler(PageChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(PageChangedEvent, value);
            }
        }

        #endregion
        public PagingControl()
        {
            this.InitializeComponent();
            this.Unloaded += new RoutedEventHandler(PagingControl_Unloaded);

            // Runs while MaxPageCount still has its default of 0, so the row starts empty and both
            // arrow buttons stay collapsed until a count is set.
            InitControl();
        }

        /// <summary>
        /// Uninstall event handlers from the page number buttons.
        /// </summary>
        void PagingControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removes itself first, so this cleanup runs only for the first unload after
            // construction.
            this.Unloaded -= new RoutedEventHandler(PagingControl_Unloaded);
            for (int i = 0; i < ui_stkPages.Children.Count; i++)
            {
                if(ui_stkPages.Children[i] is TextBlock)
                    ((TextBlock)ui_stkPages.Children[i]).MouseLeftButtonDown -= this.ui_tbk_MouseLeftButtonDown;
            }
        }
        #region"Event handler"

        /// <summary>
        /// Event handler of the PageButton.
        /// </summary>
        private void ui_tbk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock pageNumTextBlock = sender as TextBlock;
            if (pageNumTextBlock != null)
            {
                try
                {
                    // A parse failure is swallowed and leaves CurrentPage unchanged, but the
                    // clicked number is still restyled below.
                    CurrentPage = Int32.Parse(pageNumTextBlock.Text);
                }
                catch { }

                // Set the style of the clicked button.
                ResetPageNumberStyle(SelectedPageNumber);
                SetPageNumberStyle(pageNumTextBlock);

                // Remembered so the next click or SetSelectedPageButton can restore this number's
                // normal look.
                SelectedPageNumber = pageNumTextBlock;
            }
        }

        /// <summary>
        /// index is a position among the displayed children, not a page number: with pages 11 to 20
        /// shown, index 0 selects page 11. Any exception, such as an index out of range, is
        /// swallowed, and CurrentPage is not changed here.
        /// </summary>
        public void SetSelectedPageButton(int index)
        {
            try
            {
                TextBlock btn = this.ui_stkPages.Children[index] as TextBlock;
                if (btn != null)
                {
                    if (!SelectedPageNumber.Equals(btn))
                    {
                        // Set the style of the clicked button.
                        ResetPageNumberStyle(SelectedPageNumber);
                        SetPageNumberStyle(btn);
                        SelectedPageNumber = btn;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Event handler of the preview button.
        /// </summary>
        private void ui_btnPreview_Click(object sender, RoutedEventArgs e)
        {

            // The view already starts at page 1, so there is nothing earlier to show.
            if (this.FirstIndexOfCurrentView <= 1) return;

            // Steps back a full window of ten where possible, otherwise to page 1: a first page of
            // 21 gives pages 11 to 20, and a first page of 5 gives 1 to 4.
            int length = this.FirstIndexOfCurrentView > 10 ? 10 : this.FirstIndexOfCurrentView - 1;
            int startPage = this.FirstIndexOfCurrentView > 10 ? this.FirstIndexOfCurrentView - 10 : 1;
            MakePageButton(startPage, length);
        }

        /// <summary>
        /// Event handler of the next button.
        /// </summary>
        private void ui_btnNext_Click(object sender, RoutedEventArgs e)
        {

            // The last displayed number is already the final page, so nothing follows.
            if (this.LastIndexOfCurrentView >= MaxPageCount) return;

            // Shows up to ten following pages: a last page of 20 with MaxPageCount 25 gives pages
            // 21 to 25.
            int length = MaxPageCount - this.LastIndexOfCurrentView < 10 ? MaxPageCount - this.LastIndexOfCurrentView : 10;
            int startpage = this.LastIndexOfCurrentView + 1;


            MakePageButton(startpage, length);
        }
        #endregion

        #region "Private Function"

        /// <summary>
        /// Initialize the properties of this control.
        /// </summary>
        private void InitControl()
        {
            MakePageButton(1, MaxPageCount);

        }

        /// <summary>
        /// Make page buttons.
        /// </summary>
        /// <param name="startPage">start page of the page numbers to be displayed.</param>
        /// <param name="count">page length.</param>
        private void MakePageButton(int startPage, int count)
        {
            // Old page numbers lose their click handler before they are removed, so the discarded
            // TextBlocks keep no subscription to this control.
            for (int i = 0; i < this.ui_stkPages.Children.Count; i++)
            {
                if(ui_stkPages.Children[i] is TextBlock)
                    ((TextBlock)ui_stkPages.Children[i]).MouseLeftButtonDown -= this.ui_tbk_MouseLeftButtonDown;
            }
            this.ui_stkPages.Children.Clear();
            this.ui_stkPages.InvalidateVisual();

            for (int i = 1; i <= count; i++)
            {
                TextBlock pageNumTextBlock = new TextBlock();
                pageNumTextBlock.Name = string.Format("ui_btn{0}", i);
                // startPage is incremented per button, so the texts run startPage, startPage+1,
                // and so on.
                pageNumTextBlock.Text = (startPage++).ToString();
                pageNumTextBlock.MouseLeftButtonDown += this.ui_tbk_MouseLeftButtonDown;

                pageNumTextBlock.Margin = new Thickness(2, 0, 2, 0);
                // FindResource throws if the key is absent; the as cast yields null only when the
                // resource is not a SolidColorBrush.
                pageNumTextBlock.Foreground = this.FindResource("ui_tbkpopupForeground") as SolidColorBrush;
                pageNumTextBlock.FontSize = 12;
                pageNumTextBlock.Cursor = Cursors.Hand;

                // First page number's style
                if (i == 1)
                {
                    // The first number of every rebuilt row is styled as selected, while
                    // CurrentPage keeps its old value.
                    SetPageNumberStyle(pageNumTextBlock);
                    SelectedPageNumber = pageNumTextBlock;
                }

                this.ui_stkPages.Children.Add(pageNumTextBlock);

                // Caps the row at ten numbers whatever count is passed.
                if (i >= 10) break;
            }

            // Must follow the rebuild, because both visibilities are derived from the new first
            // and last children.
            TogglePreviewNextButton();
        }

        /// <summary>
        /// Change visibilities of the preview/next button.
        /// </summary>
        private void TogglePreviewNextButton()
        {
            ui_btnPreview.Visibility = this.FirstIndexOfCurrentView > 1 ? Visibility.Visible : Visibility.Collapsed;
            // With pages 1 to 10 of 10 shown, 10 < 10 is false and the next button collapses.
            ui_btnNext.Visibility = this.LastIndexOfCurrentView < MaxPageCount ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Raise a routed event.
        /// </summary>
        /// <param name="page"></param>
        private void RaiseEvent(int page)
        {
           // The page number goes in as the source argument of the event data, which is how
           // handlers learn the new page.
           RoutedEventArgs newEvenArgs = new RoutedEventArgs(PageChangedEvent, page);
           RaiseEvent(newEvenArgs);
        }

        private void SetPageNumberStyle(TextBlock PageNumberTextBlock)
        {
            PageNumberTextBlock.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x4E, 0x8D, 0xFA));
            PageNumberTextBlock.TextDecorations = TextDecorations.Underline;
        }

        /// <summary>
        /// If the foreground resource is not a SolidColorBrush, the number keeps its selected look.
        /// </summary>
        private void ResetPageNumberStyle(TextBlock PageNumberTextBlock)
        {
            SolidColorBrush colorBrush = this.FindResource("ui_tbkpopupForeground") as SolidColorBrush;
            if (colorBrush != null)
            {
                PageNumberTextBlock.Foreground = colorBrush;
                PageNumberTextBlock.TextDecorations = null;
            }
        }
        #endregion
    }
}
