/*
 * Shows a row of at most ten clickable page numbers for MaxPageCount pages and reports the chosen
 * page through the bubbling PageChanged routed event. Setting MaxPageCount rebuilds the row from
 * page 1. The previous and next arrows shift the visible window by up to ten pages, and each
 * rebuild draws the first number as selected and shows or hides the arrows. Clicking a number sets
 * CurrentPage, whose change callback raises PageChanged, and then moves the highlight kept in
 * SelectedPageNumber. The visible range is not stored anywhere; it is read back by parsing the
 * first and last number texts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Automation;
using System.Windows.Controls.Primitives;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// PagingControl
    /// </summary>
    public partial class PagingControl : UserControl
    {
        #region Private Fields

        /// <summary>
        /// 최대 페이지
        /// </summary>
        private static readonly DependencyProperty MaxPageCountProperty =
            DependencyProperty.Register("MaxPageCount", typeof(int), typeof(PagingControl),
            new FrameworkPropertyMetadata(0, new PropertyChangedCallback(MaxPageCountChangedCallback)));

        // 현재 페이지
        private static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("CurrentPage", typeof(int), typeof(PagingControl),
            new FrameworkPropertyMetadata(1, new PropertyChangedCallback(CurrentPageChangedCallback)));

        /// <summary>
        /// PageChanged 이벤트
        /// </summary>
        public static readonly RoutedEvent PageChangedEvent = EventManager.RegisterRoutedEvent(
            "PageChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PagingControl));

        #endregion

        #region Public Properties

        /// <summary>
        /// 최대 페이지
        /// MaxPageCount
        /// </summary>
        public int MaxPageCount
        {
            get { return (int)GetValue(MaxPageCountProperty); }
            set { SetValue(MaxPageCountProperty, value); }
        }

        /// <summary>
        /// Forwards the static dependency-property callback to the virtual instance method, which
        /// subclasses may override.
        /// </summary>
        private static void MaxPageCountChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PagingControl control = d as PagingControl;
            if (control != null)
            {
                control.MaxPageCountChangedCallback((int)e.OldValue, (int)e.NewValue);
            }
        }

        /// <summary>
        /// Every new MaxPageCount value rebuilds the row from page 1 with at most ten numbers; for
        /// example, 25 shows pages 1–10 and makes the next arrow visible.
        /// </summary>
        protected virtual void MaxPageCountChangedCallback(int oldValue, int newValue)
        {
            MakePageButton(1, newValue);
        }

        /// <summary>
        /// 현재 페이지
        /// </summary>
        public int CurrentPage
        {
            get { return (int)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        private static void CurrentPageChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PagingControl control = d as PagingControl;
            if (control != null)
            {
                control.CurrentPageChangedCallback((int)e.OldValue, (int)e.NewValue);
            }
        }

        /// <summary>
        /// The new page number travels as the event's Source, so PageChanged handlers read it from
        /// there. WPF runs this callback only when the value actually changes, so clicking the
        /// current page again raises nothing.
        /// </summary>
        protected virtual void CurrentPageChangedCallback(int oldValue, int newValue)
        {
            RaiseEvent(newValue);
        }

        /// <summary>
        /// 현재 보여지는 컨트롤들의 가장 첫번째 인덱스
        /// </summary>
        public int FirstIndexOfCurrentView
        {
            // Reads the page number from the first child's text rather than from stored state. It
            // returns 0 for an empty row, which TogglePreviewNextButton treats as having no
            // earlier pages.
            get
            {
                if (ui_stkPages.Children.Count > 0)
                {
                    if (ui_stkPages.Children[0] is TextBlock)
                    {
                        return int.Parse((ui_stkPages.Children[0] as TextBlock).Text);
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// 현재 보여지는 컨트롤들의 가장 마지막 인덱스
        /// </summary>
        public int LastIndexOfCurrentView
        {
            // Same as FirstIndexOfCurrentView but for the last child; it also returns 0 when the
            // row is empty.
            get
            {
                if (ui_stkPages.Children.Count > 0)
                {
                    if (ui_stkPages.Children[ui_stkPages.Children.Count - 1] is TextBlock)
                    {
                        return int.Parse((ui_stkPages.Children[ui_stkPages.Children.Count - 1] as TextBlock).Text);
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Holds the number currently drawn as selected, so the next selection can restore its
        /// normal style.
        /// </summary>
        private TextBlock SelectedPageNumber { get; set; }
        #endregion

        #region Event

        public event RoutedEventHandler PageChanged
        {
            add { AddHandler(PageChangedEvent, value); }
            remove { RemoveHandler(PageChangedEvent, value); }
        }

        #endregion

        #region Constructor, Load

        public PagingControl()
        {
            InitializeComponent();

            Unloaded += PagingControl_Unloaded;
            Loaded += PagingControl_Loaded;

            InitControl();
        }

        /// <summary>
        /// Re-attaches click handlers after Unloaded has detached them. Removing each handler
        /// before adding it keeps a number from getting it twice when Loaded fires after the
        /// constructor has already attached it.
        /// </summary>
        private void PagingControl_Loaded(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < ui_stkPages.Children.Count; i++)
            {
                TextBlock pageButton = ui_stkPages.Children[i] as TextBlock;
                if (pageButton != null)
                {
                    pageButton.MouseLeftButtonDown -= new MouseButtonEventHandler(ui_tbk_MouseLeftButtonDown);
                    pageButton.MouseLeftButtonDown += new MouseButtonEventHandler(ui_tbk_MouseLeftButtonDown);
                }
            }
        }

        private void PagingControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the page handlers; they are attached again when the control is loaded
            // again.
            for (int i = 0; i < ui_stkPages.Children.Count; i++)
            {
                if (ui_stkPages.Children[i] is TextBlock)
                {
                    (ui_stkPages.Children[i] as TextBlock).MouseLeftButtonDown -= new MouseButtonEventHandler(ui_tbk_MouseLeftButtonDown);
                }
            }

            return;
        }

        #endregion

        #region User controll event Handler

        /// <summary>
        /// Sets CurrentPage first, which raises PageChanged only if the page differs. It then moves
        /// the highlight from the previously selected number to the clicked one.
        /// </summary>
        private void ui_tbk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CurrentPage = int.Parse((sender as TextBlock).Text);

            TextBlock selectedPageTextBlock = sender as TextBlock;
            if (selectedPageTextBlock != null)
            {
                ResetPageNumberStyle(SelectedPageNumber);
                SetPageNumberStyle(selectedPageTextBlock);

                SelectedPageNumber = selectedPageTextBlock;
            }
        }

        /// <summary>
        /// index is the child's position within the visible row (0 to 9), not a page number; with
        /// pages 11–20 shown, index 2 highlights page 13. It only restyles and leaves CurrentPage
        /// and PageChanged untouched. Any exception, such as one from an out-of-range index, is
        /// caught and ignored.
        /// </summary>
        public void SetSelectedPageButton(int index)
        {
            try
            {
                TextBlock selectedPageTextBlock = ui_stkPages.Children[index] as TextBlock;
                // Skips the restyle when the requested number is already the selected one.
                if (selectedPageTextBlock != null && !SelectedPageNumber.Equals(selectedPageTextBlock))
                {
                    ResetPageNumberStyle(SelectedPageNumber);
                    SetPageNumberStyle(selectedPageTextBlock);

                    SelectedPageNumber = selectedPageTextBlock;
                }
            }
            catch
            {

            }
        }        

        private void ui_btnPreview_Click(object sender, RoutedEventArgs e)
        {
            // There is nothing to go back to when the row already starts at page 1 or is empty.
            if (FirstIndexOfCurrentView <= 1)
            {
                return;
            }
            // Steps back by a full window of ten or to page 1. A first page of 21 gives pages
            // 11–20; a first page of 7 gives count 6 from 1, so pages 1–6.
            int count = FirstIndexOfCurrentView > 10 ? 10 : FirstIndexOfCurrentView - 1;
            int startNum = FirstIndexOfCurrentView > 10 ? FirstIndexOfCurrentView - 10 : 1;

            MakePageButton(startNum, count);
        }
        private void ui_btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Stops when the last visible number has already reached MaxPageCount.
            if (LastIndexOfCurrentView >= MaxPageCount)
            {
                return;
            }
            // Takes the remaining pages, up to ten. Last 20 with MaxPageCount 25 gives pages
            // 21–25; last 10 with MaxPageCount 40 gives pages 11–20.
            int count = MaxPageCount - LastIndexOfCurrentView < 10 ? MaxPageCount - LastIndexOfCurrentView : 10;
            int startNum = LastIndexOfCurrentView + 1;


            MakePageButton(startNum, count);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// MaxPageCount still holds its default of 0 during construction, so this clears the row
        /// and hides both arrows. Numbers appear once MaxPageCount is set.
        /// </summary>
        private void InitControl()
        {
            //1 ~ 10까지 번호 만들기
            MakePageButton(1, MaxPageCount);
        }

        /// <summary>
        /// Rebuilds the row with pages startPage through startPage+count-1, capped at ten numbers.
        /// A count of 0 or less leaves the row empty.
        /// </summary>
        private void MakePageButton(int startPage, int count)
        {
            // Detaches the handlers from the old numbers before clearing, so removed TextBlocks
            // keep no link to this control's handler.
            for (int i = 0; i < ui_stkPages.Children.Count; i++)
            {
                if (ui_stkPages.Children[i] is TextBlock)
                {
                    (ui_stkPages.Children[i] as TextBlock).MouseLeftButtonDown -= new MouseButtonEventHandler(ui_tbk_MouseLeftButtonDown);
                }
            }
            ui_stkPages.Children.Clear();
            ui_stkPages.InvalidateVisual();

            //동적으로 페이지 번호 붙이기
            for (int i = 1; i <= count; i++)
            {
                TextBlock pageButton = new TextBlock()
                {
                    Name = string.Format("ui_btn{0}", i),
                    Text = startPage++.ToString(),
                    Margin = new Thickness(2, 0, 2, 0),
                    Foreground = this.FindResource("ui_tbkpopupForeground") as SolidColorBrush,
                    FontSize = 12,
                    Cursor = Cursors.Hand,
                };

                pageButton.MouseLeftButtonDown += new MouseButtonEventHandler(ui_tbk_MouseLeftButtonDown);
               
                // The first number of every new window is drawn as selected and becomes
                // SelectedPageNumber, although CurrentPage and PageChanged are not touched.
                if (i == 1)
                {
                    SetPageNumberStyle(pageButton);
                    SelectedPageNumber = pageButton;
                 }
               
               ui_stkPages.Children.Add(pageButton);

                //10까지만 보여줌
                if (i >= 10)
                {
                    // Caps the row at ten numbers whatever count was requested.
                    break;
                }
            }

            // Arrow visibility depends on the rebuilt row, so this must run after the children are
            // added.
            TogglePreviewNextButton();
        }

        private void TogglePreviewNextButton()
        {
            // The previous arrow shows only when pages exist before the first number; the next
            // arrow shows only while the last number is below MaxPageCount.
            ui_btnPreview.Visibility = FirstIndexOfCurrentView > 1 ? Visibility.Visible : Visibility.Collapsed;
            ui_btnNext.Visibility = LastIndexOfCurrentView < MaxPageCount ? Visibility.Visible : Visibility.Collapsed;
        }

        private void RaiseEvent(int page)
        {
            // The page number is passed as the routed event's source instead of in a custom args
            // type.
            RoutedEventArgs args = new RoutedEventArgs(PageChangedEvent, page);
            RaiseEvent(args);
        }

        private void SetPageNumberStyle(TextBlock PageNumberTextBlock)
        {
            // The selected look is a fixed opaque brush plus an underline; ResetPageNumberStyle
            // undoes both.
            PageNumberTextBlock.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x4E, 0x8D, 0xFA));
            PageNumberTextBlock.TextDecorations = TextDecorations.Underline;
        }

        private void ResetPageNumberStyle(TextBlock PageNumberTextBlock)
        {
            // FindResource throws when the key is not found. The null check only covers a resource
            // that is not a SolidColorBrush, and in that case the number keeps its selected look.
            var foregroundProperty = this.FindResource("ui_tbkpopupForeground") as SolidColorBrush;
            if (foregroundProperty != null)
            {
                PageNumberTextBlock.Foreground = foregroundProperty;
                PageNumberTextBlock.TextDecorations = null;
            }
        }

        #endregion
    }
}
