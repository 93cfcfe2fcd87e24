/*
 * Draws a row of clickable page numbers with first, previous, next and last buttons for a paged
 * list, and turns each click into a request for another page. The total item count is not passed
 * in directly. A data-context change starts a 100 ms timer that polls the txtTotal text until it
 * is filled. InitPage then computes the page count, picks a block of up to ten numbers around Page
 * and rebuilds myStackPanel. Clicks go through RunCommand, which either rewrites the currentPage
 * parameter in a named XmlDataProvider's Source or navigates to Url with that parameter, depending
 * on MoveType.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Data;

using CalleVex.Common;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// PageNavigation.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PageNavigation : UserControl
    {
        #region Dependency Property
        /// <summary>
        /// Current Page
        /// </summary>
        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("Page", typeof(int), typeof(PageNavigation), new UIPropertyMetadata(1));
        /// <summary>
        /// Current page, counted from 1. RunCommand does nothing when asked for this page, and
        /// InitPage uses it to choose which block of ten numbers to show.
        /// </summary>
        public int Page
        {
            get { return (int)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        /// <summary>
        /// Page Total Count
        /// </summary>
        public static readonly DependencyProperty TotalCountProperty =
            DependencyProperty.Register("TotalCount", typeof(int), typeof(PageNavigation), new UIPropertyMetadata(1));
        /// <summary>
        /// Number of items, not pages. InitPage overwrites it from the txtTotal text once that text
        /// is available.
        /// </summary>
        public int TotalCount
        {
            get { return (int)GetValue(TotalCountProperty); }
            set { SetValue(TotalCountProperty, value); }
        }

        /// <summary>
        /// Page Data Count
        /// </summary>
        public static readonly DependencyProperty DataPerPageProperty =
            DependencyProperty.Register("DataPerPage", typeof(int), typeof(PageNavigation), new UIPropertyMetadata(1));
        /// <summary>
        /// Items per page, the divisor InitPage uses to turn TotalCount into TotalPage.
        /// </summary>
        public int DataPerPage
        {
            get { return (int)GetValue(DataPerPageProperty); }
            set { SetValue(DataPerPageProperty, value); }
        }

        /// <summary>
        /// Base URL
        /// </summary>
        public static readonly DependencyProperty PageLinkProperty =
            DependencyProperty.Register("Url", typeof(string), typeof(PageNavigation), new UIPropertyMetadata(""));
        /// <summary>
        /// Base address used when MoveType is not "data". RunCommand appends currentPage to it with
        /// '?' or '&amp;' depending on whether it already has a query.
        /// </summary>
        public string Url
        {
            get { return (string)GetValue(PageLinkProperty); }
            set { SetValue(PageLinkProperty, value); }
        }

        /// <summary>
        /// Data Source Binding
        /// </summary>
        public static readonly DependencyProperty ProviderProperty =
            DependencyProperty.Register("Provider", typeof(string), typeof(PageNavigation), new UIPropertyMetadata(""));
        /// <summary>
        /// Resource key of the XmlDataProvider whose Source URI gets its currentPage value
        /// rewritten.
        /// </summary>
        public string Provider
        {
            get { return (string)GetValue(ProviderProperty); }
            set { SetValue(ProviderProperty, value); }
        }

        /// <summary>
        /// Move Type 
        /// </summary>
        public static readonly DependencyProperty MoveTypeProperty =
            DependencyProperty.Register("MoveType", typeof(string), typeof(PageNavigation), new UIPropertyMetadata("data"));
        /// <summary>
        /// "data", the default, reloads the XmlDataProvider named by Provider. Any other value
        /// makes RunCommand navigate to Url instead.
        /// </summary>
        public string MoveType
        {
            get { return (string)GetValue(MoveTypeProperty); }
            set { SetValue(MoveTypeProperty, value); }
        }

        #endregion

        /// <summary>
        /// Size of one block of page numbers. It is also the threshold above which the first and
        /// last buttons appear and previous and next jump by whole blocks instead of single pages.
        /// </summary>
        private static readonly int PAGE_UNIT = 10; // 표시될 페이지의 수

        /// <summary>
        /// Started by Total_DataContextChanged and stopped either by InitPage once the total has
        /// arrived or by Unloaded.
        /// </summary>
        DispatcherTimer mTimer = new DispatcherTimer(); // 타이머
        /// <summary>
        /// Page count derived in InitPage. It stays 0 until then, so the public GoPage rejects
        /// every page before the first successful poll.
        /// </summary>
        int TotalPage;                              // 총 페이지수

        #region Constructor

        public PageNavigation()
        {
            InitializeComponent();
            mTimer.Tick += new EventHandler(mTimer_Tick);
            mTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
        }

        #endregion

        #region Private Function

        /// <summary>
        /// make control 
        /// </summary>
        /// <param name="select">선택 유무</param>
        /// <param name="tail">Tail 여부</param>
        /// <param name="text">text</param>
        /// <param name="handle">handler</param>
        private void MakePagingControl(bool select, bool tail, string text, MouseButtonEventHandler handle)
        {
            // The selected number is drawn bold blue and gets no hover handlers, so it keeps that
            // color. Other numbers start gray and turn lighter blue under the mouse.
            TextBlock btn = new TextBlock();
            btn.Text = text;
            btn.FontSize = 10.5;
            btn.Foreground = new SolidColorBrush(Color.FromRgb(142, 142, 142));
            btn.Cursor = Cursors.Hand;

            if (select)
            {
                btn.FontWeight = FontWeights.Bold;
                btn.Foreground = new SolidColorBrush(Color.FromRgb(34, 85, 153));
            }
            else
            {
                btn.MouseEnter += OnMouseEnter;
                btn.MouseLeave += OnMouseLeave;
            }

            // Every number gets the click handler, the current one included; clicking the current
            // one ends in RunCommand's early return.
            btn.MouseLeftButtonDown += handle;

            myStackPanel.Children.Add(btn);

            // A "|" separator follows each number except the last, so a full block of 10 numbers
            // adds 19 children to the panel.
            if (!tail)
            {
                TextBlock line = new TextBlock();
                line.FontSize = 8;
                line.Foreground = new SolidColorBrush(Color.FromRgb(218, 218, 218));
                line.Margin = new Thickness(0, 0, 0, 0);
                line.Text = "|";

                myStackPanel.Children.Add(line);
            }
        }

        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            TextBlock tb = sender as TextBlock;
            // Restores the same gray that MakePagingControl gives unselected numbers.
            tb.Foreground = new SolidColorBrush(Color.FromRgb(142, 142, 142));
        }

        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            TextBlock tb = sender as TextBlock;
            tb.Foreground = new SolidColorBrush(Color.FromRgb(65, 133, 225));
        }

        /// <summary>
        /// 첫 페이지로 이동
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GoFirstPage(object sender, EventArgs e)
        {
            RunCommand(sender, 1);
        }

        /// <summary>
        /// 이전 페이지로 이동
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GoPrevPage(object sender, EventArgs e)
        {
            int prevPage;

            // With more than ten pages, previous jumps back a whole block: page 23 goes to 13.
            // From page 7 the result -3 is below 1, so the target stays 7 and RunCommand does
            // nothing.
            if (TotalPage > PAGE_UNIT)
            {
                prevPage = Page - PAGE_UNIT;

                if (prevPage < 1)
                    prevPage = Page;
            }
            else
            {
                // With ten pages or fewer it steps back one page and stops at page 1.
                if (Page == 1)
                    prevPage = Page;
                else
                    prevPage = Page - 1;
            }

            RunCommand(sender, prevPage);
        }

        /// <summary>
        /// 페이지로 이동
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GoPage(object sender, MouseButtonEventArgs e)
        {
            // The page number comes from the clicked TextBlock's text. MakePagingControl pads it
            // with spaces, which Convert.ToInt32 accepts.
            RunCommand(sender, Convert.ToInt32(((TextBlock)sender).Text));
        }

        /// <summary>
        /// 다음 페이지로 이동
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GoNextPage(object sender, EventArgs e)
        {
            int NextPage;

            // With more than ten pages, next jumps to the first page of the following block. Page
            // 23 gives 20 + 10 + 1 = 31, and page 30, the last of its block, gives 31.
            if (TotalPage > PAGE_UNIT)
            {
                if (Page % PAGE_UNIT == 0)
                    NextPage = Page + 1;
                else
                    NextPage = (Page / PAGE_UNIT * PAGE_UNIT) + PAGE_UNIT + 1;

                // If that block does not exist, for example from page 23 of 28, the target falls
                // back to Page and nothing happens.
                if (NextPage > TotalPage)
                    NextPage = Page;
            }
            else
            {
                // With ten pages or fewer it steps forward one page and stops at the last page.
                if (Page == TotalPage)
                    NextPage = TotalPage;
                else
                    NextPage = Page + 1;
            }

            RunCommand(sender, NextPage);
        }

        /// <summary>
        /// 마지막 페이지로 이동
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GoLastPage(object sender, EventArgs e)
        {
            RunCommand(sender, TotalPage);
        }

        /// <summary>
        /// 실행 Method
        /// </summary>
        /// <param name="page"></param>
        private void RunCommand(object sender, int page)
        {
            // Asking for the page already shown reloads or navigates nothing.
            if (page == Page)
                return;

            if (MoveType == "data")
            {
                // The resource is looked up from this control upward by the key in Provider. If
                // none is found, or it is not an XmlDataProvider, the click is ignored.
                XmlDataProvider xdp = TryFindResource(Provider) as XmlDataProvider;
                if (xdp != null)
                {
                    string temp;
                    temp = xdp.Source.ToString();
                    // Replaces the digits after currentPage= with the target, so
                    // "...?currentPage=3&..." becomes "...?currentPage=4&...". A Source without
                    // that parameter is left unchanged. Assigning the new Source makes the
                    // provider load the new data.
                    temp = System.Text.RegularExpressions.Regex.Replace(temp, "currentPage=([0-9]+)", "currentPage=" + page.ToString());
                    xdp.Source = new Uri(temp);
                }
            }
            else
            {
                string command;

                // The parameter becomes the first query item when Url has no '?', so "list.xaml"
                // becomes "list.xaml?currentPage=4". Otherwise it is appended with '&'.
                if (Url.IndexOf('?') == -1)
                    command = string.Format("{0}?currentPage={1}", this.Url, page);
                else
                    command = string.Format("{0}&currentPage={1}", this.Url, page);

                Utils.GoToPageItem(sender, command);
            }
        }

        /// <summary>
        /// 타이머를 이용해 총수를 얻어온다.
        /// 100ms
        /// </summary>
        private void InitPage()
        {
            // An empty text means the count has not arrived yet. The timer keeps running and this
            // check repeats on the next tick.
            if (txtTotal.Text == "")
            {
                // 아직 못가져 온 경우
            }
            else
            {
                // Stopped first, so the numbers are built once per timer start.
                mTimer.Stop();

                // The text must hold a whole number; Convert.ToInt32 throws on anything else.
                TotalCount = Convert.ToInt32(txtTotal.Text);

                // Zero or one item still counts as one page. Otherwise the count is rounded up: 95
                // items at 10 per page give ceil(9.5) = 10 pages.
                if (TotalCount == 0 || TotalCount == 1)
                {
                    TotalPage = 1;
                }
                else
                    TotalPage = (int)Math.Ceiling((double)TotalCount / DataPerPage);

                // 비활성화된 버튼에 대해서 기본화살표
                if (TotalPage == 1)
                {
                    // With a single page, previous and next lead nowhere, so they show the plain
                    // arrow cursor.
                    prevBtn.Cursor = Cursors.Arrow;
                    nextBtn.Cursor = Cursors.Arrow;
                }

                // 총페이지가 현재 가리키는 페이지보다 이하 일 경우 return
                if (TotalPage < Page)
                    return;

                // Reached only when Page is within TotalPage. Otherwise the method has already
                // returned with nothing drawn, and since the timer is stopped it stays that way
                // until the data context changes again.
                if (TotalPage > PAGE_UNIT)
                {
                    firstBtn.Visibility = Visibility.Visible;
                }

                int Start, End;

                // Examples of the window: page 7 of 35 shows 1..10, page 20 shows 11..20 because a
                // multiple of ten ends its block, page 23 shows 21..30, and page 33 of 35 shows
                // 31..35 after clamping.
                if (Page < PAGE_UNIT)
                {
                    Start = 1;

                    if (TotalPage < PAGE_UNIT)
                        End = TotalPage;
                    else
                        End = PAGE_UNIT;
                }
                else
                {
                    if (Page % PAGE_UNIT == 0)
                    {
                        Start = Page - PAGE_UNIT + 1;
                        End = Page;
                    }
                    else
                    {
                        Start = (Page / PAGE_UNIT * PAGE_UNIT) + 1;
                        End = Start + PAGE_UNIT - 1;
                    }

                    if (End > TotalPage)
                        End = TotalPage;
                }

                // Old numbers are removed first, so repeated runs do not pile up buttons.
                myStackPanel.Children.Clear();

                for (int index = Start; index <= End; index++)
                {
                    bool tail = false;
                    if (index == End)
                        tail = true;

                    if (index == Page)
                    {
                        MakePagingControl(true, tail, string.Format(" {0} ", index.ToString()), GoPage);
                    }
                    else
                    {
                        MakePagingControl(false, tail, string.Format(" {0} ", index.ToString()), GoPage);
                    }
                }

                if (TotalPage > PAGE_UNIT)
                {
                    lastBtn.Visibility = Visibility.Visible;
                }

                // Previous and next become visible in every case that reaches here, even with one
                // page, where only their cursor differs.
                prevBtn.Visibility = Visibility.Visible;
                nextBtn.Visibility = Visibility.Visible;
            }
        }

        private void mTimer_Tick(object sender, EventArgs e)
        {
            InitPage();
        }

        private void Total_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Removing before adding keeps exactly one Tick subscription, since the constructor
            // already attached one and this event can fire many times.
            mTimer.Tick -= new EventHandler(mTimer_Tick);
            mTimer.Tick += new EventHandler(mTimer_Tick);
            // Every data-context change restarts polling, so the numbers are rebuilt for the new
            // total.
            mTimer.Start();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            mTimer.Stop();
            // The handler is detached as well; a later data-context change attaches it again.
            mTimer.Tick -= new EventHandler(mTimer_Tick);
        }
        #endregion

        #region Public Proc

        /// <summary>
        /// Unlike RunCommand, this always reloads the XmlDataProvider, whatever MoveType says, and
        /// does not compare the request with the current page.
        /// </summary>
        public void GoPage(int page)
        {
            // Pages outside 1..TotalPage are ignored.
            if (page < 1 || page > TotalPage)
                return;

            XmlDataProvider xdp = TryFindResource(Provider) as XmlDataProvider;

            if (xdp != null)
            {
                // The numbers are cleared at once, and nothing here redraws them; they return only
                // when InitPage runs again.
                myStackPanel.Children.Clear();

                string temp;
                temp = xdp.Source.ToString();
                temp = System.Text.RegularExpressions.Regex.Replace(temp, "currentPage=([0-9]+)", "currentPage=" + page.ToString());
                xdp.Source = new Uri(temp);
            }
        }
        #endregion
    }
}
