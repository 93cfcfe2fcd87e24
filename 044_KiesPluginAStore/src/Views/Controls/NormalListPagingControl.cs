/*
 * Shows a row of numbered page buttons for a list split into pages, plus left and right buttons
 * that jump to the previous or next window of PageButtonCount pages. TotalItemCount and
 * ItemCountPerPage give the page count. The bound PageNumber or a clicked button sets the selected
 * page, and CalculateDisplayedPageNumber places it in a window aligned to multiples of
 * PageButtonCount, trimmed at the last page. OnApplyTemplate finds the template parts and builds
 * the radio buttons; until it finishes, the callbacks only compute numbers. A page the user picks
 * is reported by executing Command with the page number as its parameter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Media.Animation;

namespace Kies.Plugin.AStore.Views.Controls
{
    public class NormalListPagingControl : UserControl, ICommandSource, INotifyPropertyChanged
    {
        #region Fields

        // =========================== records =========================

        private bool IsInitializedTotalCount = false;
        /// <summary>
        /// IsInitializing is true from the constructor until the end of OnApplyTemplate.
        /// IsInitializedTotalCount is set once a nonzero total item count arrives, so
        /// OnApplyTemplate can lay out the buttons from it.
        /// </summary>
        private bool IsInitializing = false;

        /// <summary>
        /// The selected page is kept apart from PageNumber: PageNumber pushes into it, but it never
        /// writes back to PageNumber.
        /// </summary>
        private int selectedPageNumber;
        /// <summary>
        /// Set by OnPageNumberPropertyChanged. The Checked handler that follows then knows the
        /// change came from PageNumber, keeps SelectedPageNumber and raises no command; that
        /// handler clears the flag again.
        /// </summary>
        private bool IsPageNumberChanged = false;

        #endregion

        /// <summary>
        /// 생성자
        /// </summary>
        public NormalListPagingControl()
        {
            // Default values for paging logics.
            ItemCountPerPage = 1;
            PageButtonCount = 1;
            // With one item per page and one button per window, an unconfigured control shows just
            // page 1. An ItemCountPerPage of 1 also keeps the page-count division from dividing by
            // zero.
            TotalPageCount = 1;
            SelectedPageNumber = 1;
            DisplayedPrimaryPageNumber = 1;
            // Stays true until OnApplyTemplate has built the page buttons; until then the
            // callbacks leave the buttons and Command alone.
            IsInitializing = true;
        }

        #region Event Handling

        /// <summary>
        /// Property의 값이 변경될 경우, PropertyChanged event에 이 핸들러가 자신을 연결(connect)하여,
        /// PropertyChanged event 핸들러를 subscribe할 수 있도록 한다.
        /// Property의 값이 변경됨과 동시에 PropertyChanged event에 연결된 핸들러에도 값이 변경됨을 Callback으로 알려준다.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Dependency Properties

        // ============================= records =============================

        public static readonly DependencyProperty PageNumerButtonStyleProperty =
                                DependencyProperty.Register("PageNumerButtonStyle",
                                typeof(Style),
                                typeof(NormalListPagingControl),
                                new PropertyMetadata(null));

        /// <summary>
        /// Read only while OnApplyTemplate builds the page buttons, so a style set after the
        /// template is applied does not reach buttons that already exist.
        /// </summary>
        public Style PageNumerButtonStyle
        {
            get
            {
                return (Style)GetValue(NormalListPagingControl.PageNumerButtonStyleProperty);
            }
            set
            {
                SetValue(NormalListPagingControl.PageNumerButtonStyleProperty, value);
            }
        }

        public static readonly DependencyProperty PageNumberProperty =
                                DependencyProperty.Register("PageNumber",
                                typeof(int),
                                typeof(NormalListPagingControl),
                                new PropertyMetadata(0, new PropertyChangedCallback(OnPageNumberPropertyChanged)));

        /// <summary>
        /// Setting it moves the selection and the window of buttons without executing Command. The
        /// control itself never writes to it, so user clicks are reported only through Command.
        /// </summary>
        public int PageNumber
        {
            get
            {
                return (int)GetValue(NormalListPagingControl.PageNumberProperty);
            }
            set
            {
                SetValue(NormalListPagingControl.PageNumberProperty, value);
            }
        }

        protected int SelectedPageNumber
        {
            get { return selectedPageNumber; }
            set { selectedPageNumber = value; }
        }

        /// <summary>
        /// Setting it moves the Click handler from the old button to the new one, so re-applying
        /// the template leaves no handler on a discarded button.
        /// </summary>
        protected Button LeftButtonElement
        {
            get { return leftButtonElement; }
            set
            {
                if (leftButtonElement != null)
                    leftButtonElement.Click -= new RoutedEventHandler(this.leftButtonElement_Click);
                leftButtonElement = value;
                if (leftButtonElement != null)
                    leftButtonElement.Click += new RoutedEventHandler(this.leftButtonElement_Click);
            }
        }

        /// <summary>
        /// Same handler swap as LeftButtonElement, for the next-window button.
        /// </summary>
        protected Button RightButtonElement
        {
            get { return rightButtonElement; }
            set
            {
                if (rightButtonElement != null)
                    rightButtonElement.Click -= new RoutedEventHandler(this.rightButtonElement_Click);
                rightButtonElement = value;
                if (rightButtonElement != null)
                    rightButtonElement.Click += new RoutedEventHandler(this.rightButtonElement_Click);
            }
        }

        /// <summary>
        /// The template's list box that holds the page radio buttons; UpdatePageButtonNumbers casts
        /// its items to RadioButton by index.
        /// </summary>
        System.Windows.Controls.ListBox pageButtonsElement;
        private System.Windows.Controls.ListBox PageButtonsElement
        {
            get { return pageButtonsElement; }
            set { pageButtonsElement = value; }
        }

        [Category("Command Properties")]
        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        [Category("Command Properties")]
        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        [Category("Command Properties")]
        public IInputElement CommandTarget
        {
            get
            {
                return (IInputElement)GetValue(CommandTargetProperty);
            }
            set
            {
                SetValue(CommandTargetProperty, value);
            }
        }

        /// <summary>
        /// Defaults to -1, and the callback runs only when a value is assigned; an assigned 0 is
        /// treated as a single page.
        /// </summary>
        public static readonly DependencyProperty TotalItemCountProperty =
                                DependencyProperty.Register("TotalItemCount",
                                typeof(int),
                                typeof(NormalListPagingControl),
                                new PropertyMetadata(-1, new PropertyChangedCallback(OnTotalItemCountPropertyChanged)));

        public int TotalItemCount
        {
            get
            {
                return (int)GetValue(NormalListPagingControl.TotalItemCountProperty);
            }
            set
            {
                SetValue(NormalListPagingControl.TotalItemCountProperty, value);
            }
        }

        public static readonly DependencyProperty PageButtonCountProperty =
                                DependencyProperty.Register("PageButtonCount",
                                typeof(int),
                                typeof(NormalListPagingControl),
                                new PropertyMetadata(0));

        /// <summary>
        /// The number of buttons in one window. OnApplyTemplate builds that many radio buttons, and
        /// the window arithmetic divides the page count by it.
        /// </summary>
        public int PageButtonCount
        {
            get
            {
                return (int)GetValue(NormalListPagingControl.PageButtonCountProperty);
            }
            set
            {
                SetValue(NormalListPagingControl.PageButtonCountProperty, value);
            }
        }

        /// <summary>
        /// A plain CLR property with no change callback, so it has to be set before TotalItemCount
        /// for the page count to use it.
        /// </summary>
        public int ItemCountPerPage { get; set; }
        /// <summary>
        /// TotalPageCount is the number of pages; DisplayedPrimaryPageNumber and
        /// DisplayedLastPageNumber are the first and last page numbers in the current window of
        /// buttons.
        /// </summary>
        protected int TotalPageCount { get; set; }
        protected int DisplayedLastPageNumber { get; set; }
        protected int DisplayedPrimaryPageNumber { get; set; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs both for a user's click and for the check that UpdatePageButtonNumbers makes when
        /// it relabels the buttons.
        /// </summary>
        private void PageButton_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // A button's label is its page number, so a user's click reads the page from Content;
            // after a PageNumber change the page is already set.
            if (!IsPageNumberChanged)
                SelectedPageNumber = int.Parse((sender as RadioButton).Content.ToString());
            CalculateDisplayedPageNumber(SelectedPageNumber);

            // Before the template is applied the buttons are still being built, so only the
            // numbers are updated.
            if (!IsInitializing)
            {


                UpdatePageButtonNumbers();
                UpdateNextButtonEnable();

                // A check caused by PageNumber is not echoed back through Command.
                if (!IsPageNumberChanged)
                {
                    //Normal일때는 검색이 아닌 다른 페이지로 이동
                    RaisePagingInfoChanged(SelectedPageNumber.ToString());
                }
            }

            // Cleared on every check, so the flag covers only the one check that follows a
            // PageNumber change.
            IsPageNumberChanged = false;
        }

        /// <summary>
        /// Steps to the previous window and selects its last page. With PageButtonCount 5 and a
        /// window of 11 to 13, the selection becomes 10 and the window becomes 6 to 10, because
        /// windows start at 1, 6, 11 and so on.
        /// </summary>
        protected virtual void leftButtonElement_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SelectedPageNumber = DisplayedPrimaryPageNumber - 1;
            DisplayedPrimaryPageNumber = SelectedPageNumber - PageButtonCount + 1;
            DisplayedLastPageNumber = SelectedPageNumber;

            UpdatePageButtonNumbers();
            UpdateNextButtonEnable();
            RaisePagingInfoChanged(SelectedPageNumber.ToString());

        }

        /// <summary>
        /// Steps to the next window and selects its first page. With PageButtonCount 5 and a window
        /// ending at 10, the selection becomes 11 and the window becomes 11 to 15 before trimming.
        /// </summary>
        protected virtual void rightButtonElement_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SelectedPageNumber = DisplayedLastPageNumber + 1;
            DisplayedPrimaryPageNumber = SelectedPageNumber;
            DisplayedLastPageNumber = SelectedPageNumber + PageButtonCount - 1;

            // In the final window the last number is cut back to the real last page: with 13
            // pages, 13 % 5 = 3 gives a window of 11 to 13. When the page count divides evenly,
            // the full window already ends on the last page.
            if (IsLastPageList(SelectedPageNumber, TotalPageCount, PageButtonCount))
            {
                int PageButtonEmptyCount = TotalPageCount % PageButtonCount;
                if (PageButtonEmptyCount != 0)
                {
                    DisplayedLastPageNumber = SelectedPageNumber + PageButtonEmptyCount - 1;
                }
            }

            // The buttons are relabeled before reporting, and Command then receives the new page
            // as a string.
            UpdatePageButtonNumbers();
            UpdateNextButtonEnable();
            RaisePagingInfoChanged(SelectedPageNumber.ToString());
        }

        /// <summary>
        /// Handles a PageNumber set from outside, parsing the new value's text as the selected
        /// page.
        /// </summary>
        public static void OnPageNumberPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            NormalListPagingControl c = d as NormalListPagingControl;
            c.SelectedPageNumber = int.Parse(args.NewValue.ToString());
            c.CalculateDisplayedPageNumber(c.SelectedPageNumber);
            // Set after the window is computed but before UpdatePageButtonNumbers checks the
            // matching button, so the Checked handler that this may trigger sees it.
            c.IsPageNumberChanged = true;

            // Before the template is applied only the numbers are kept, because the buttons do not
            // exist yet.
            if (!c.IsInitializing)
            {
                c.UpdatePageButtonNumbers();
                c.UpdateNextButtonEnable();
            }
        }

        /// <summary>
        /// Recomputes the page count and the window whenever the total item count changes.
        /// </summary>
        public static void OnTotalItemCountPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            NormalListPagingControl c = d as NormalListPagingControl;

            if (args.NewValue == null)
            {
                if (!c.IsPageNumberChanged)
                {
                    c.SelectedPageNumber = 1;
                }

                c.TotalPageCount = 1;
                c.DisplayedLastPageNumber = 1;

                c.UpdatePageButtonNumbers();
                c.UpdateNextButtonEnable();
                return;
            }
            else if (args.NewValue.ToString() == "" || args.NewValue.ToString() == "0")
            {
                // A total of 0 leaves one page and one button; the selection returns to page 1
                // unless PageNumber has just chosen it.
                if (!c.IsPageNumberChanged)
                {
                    c.SelectedPageNumber = 1;
                }
                c.DisplayedLastPageNumber = 1;
                c.TotalPageCount = 1;

                c.UpdatePageButtonNumbers();
                c.UpdateNextButtonEnable();
                return;
            }

            // While this stays true, CalculateDisplayedPageNumber leaves the first window's last
            // page as set here. It also tells OnApplyTemplate that a total arrived before the
            // buttons existed.
            c.IsInitializedTotalCount = true;

            // For example, 23 items at 5 per page give 5 pages.
            c.CalculateTotalPageCount();

            // A selection past the new last page is pulled back to it, so page 7 of what is now 5
            // pages becomes page 5.
            if (c.TotalPageCount < c.SelectedPageNumber)
            {
                c.SelectedPageNumber = c.TotalPageCount;
            }

            // A fresh total starts the window at page 1, unless PageNumber has just placed the
            // window.
            if (!c.IsPageNumberChanged)
                c.DisplayedPrimaryPageNumber = 1;

            // With 5 pages and 3 buttons the window is 1 to 3. IsLastPageList(1, 5, 3) finds that
            // the last window is 4 to 5, so no trim happens.
            c.DisplayedLastPageNumber = c.DisplayedPrimaryPageNumber + c.PageButtonCount - 1;

            if (c.IsLastPageList(c.SelectedPageNumber, c.TotalPageCount, c.PageButtonCount))
            {
                int PageButtonEmptyCount = c.TotalPageCount % c.PageButtonCount;
                if (PageButtonEmptyCount != 0)
                {
                    c.DisplayedLastPageNumber = c.DisplayedPrimaryPageNumber + PageButtonEmptyCount - 1;
                }
            }

            c.UpdatePageButtonNumbers();
            c.UpdateNextButtonEnable();
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NormalListPagingControl c = (NormalListPagingControl)d;
            c.HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);
        }

        /// <summary>
        /// Enables the whole control only while the command can execute with the current parameter,
        /// which after a page change is the last page reported.
        /// </summary>
        private void CanExecuteChanged(object sender, EventArgs e)
        {
            if (Command != null)
            {
                RoutedCommand command = Command as RoutedCommand;

                if (command != null)
                {
                    if (command.CanExecute(CommandParameter, CommandTarget))
                        IsEnabled = true;
                    else
                        IsEnabled = false;
                }
                else
                {
                    if (Command.CanExecute(CommandParameter))
                        IsEnabled = true;
                    else
                        IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Finds the window that holds pageNumber. Windows start at 1, N+1, 2N+1 and so on, where N
        /// is PageButtonCount. For page 12 with N = 5, the loop tries 6 (window 6 to 10), then 11
        /// (window 11 to 15), and stops there.
        /// </summary>
        private void CalculateDisplayedPageNumber(int pageNumber)
        {
            //Calculate the number of pages to display.
            if (pageNumber > PageButtonCount)
            {
                int count = 0;
                while (true)
                {
                    DisplayedPrimaryPageNumber = count * PageButtonCount + PageButtonCount + 1;

                    if (pageNumber <= DisplayedPrimaryPageNumber + PageButtonCount - 1)
                    {
                        break;
                    }
                    count++;
                }

                DisplayedLastPageNumber = DisplayedPrimaryPageNumber + PageButtonCount - 1;

                // With 13 pages and N = 5, this trims the window 11 to 15 to 11 to 13.
                if (IsLastPageList(pageNumber, TotalPageCount, PageButtonCount))
                {
                    int PageButtonEmptyCount = TotalPageCount % PageButtonCount;
                    if (PageButtonEmptyCount != 0)
                    {
                        DisplayedLastPageNumber = DisplayedPrimaryPageNumber + PageButtonEmptyCount - 1;
                    }
                }
            }
            else
            {
                // Pages up to PageButtonCount all share the first window.
                DisplayedPrimaryPageNumber = 1;

                if (IsInitializedTotalCount == false)   //TotalCount를 초기화 하지 않았다면, TotalCount로 인한 PageButton의 배치를 하지 않음
                {
                    // With no pages counted, the window is just page 1.
                    if (TotalPageCount == 0)
                    {
                        DisplayedLastPageNumber = 1;
                        return;
                    }
                    else
                    {
                        DisplayedLastPageNumber = DisplayedPrimaryPageNumber + PageButtonCount - 1;

                        if (IsLastPageList(pageNumber, TotalPageCount, PageButtonCount))
                        {
                            int PageButtonEmptyCount = TotalPageCount % PageButtonCount;
                            if (PageButtonEmptyCount != 0)
                            {
                                DisplayedLastPageNumber = DisplayedPrimaryPageNumber + PageButtonEmptyCount - 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Left is enabled only when the window starts after page 1, and right only when the window
        /// ends before the last page. For example, window 11 to 13 of 13 pages enables left and
        /// disables right.
        /// </summary>
        protected virtual void UpdateNextButtonEnable()
        {
            if (this.LeftButtonElement != null)
            {
                if (DisplayedPrimaryPageNumber <= 1)
                {
                    LeftButtonElement.IsEnabled = false;
                }
                else
                {
                    LeftButtonElement.IsEnabled = true;
                }
            }

            if (this.RightButtonElement != null)
            {
                if (DisplayedLastPageNumber >= TotalPageCount)
                {
                    RightButtonElement.IsEnabled = false;
                }
                else
                {
                    RightButtonElement.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Relabels the buttons for the current window and checks the one for SelectedPageNumber.
        /// With a window of 11 to 13 and five buttons, buttons 0 to 2 show 11, 12 and 13, and
        /// buttons 3 and 4 are collapsed.
        /// </summary>
        protected void UpdatePageButtonNumbers()
        {
            int DisplayedPageButtonCount = DisplayedLastPageNumber - DisplayedPrimaryPageNumber + 1;

            if (PageButtonsElement == null)
            {
                return;
            }

            for (int i = 0; i < PageButtonCount; i++)
            {
                if (i < DisplayedPageButtonCount)
                {
                    (PageButtonsElement.Items[i] as RadioButton).Visibility = System.Windows.Visibility.Visible;
                    int PageButtonNumber = i + DisplayedPrimaryPageNumber;
                    (PageButtonsElement.Items[i] as RadioButton).Content = PageButtonNumber.ToString();

                    if (PageButtonNumber == SelectedPageNumber)
                    {
                        bool? value = (PageButtonsElement.Items[i] as RadioButton).IsChecked;
                        // Only a button that is not yet checked gets checked, and checking it
                        // raises PageButton_Checked.
                        if (value == false)
                        {
                            (PageButtonsElement.Items[i] as RadioButton).IsChecked = true;
                        }
                    }
                }
                else
                {
                    (PageButtonsElement.Items[i] as RadioButton).Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Tells whether selectedPageNumber lies in the final window. That window starts one past
        /// the page count minus its remainder, or one full window back when the count divides
        /// evenly: 13 pages with 5 buttons give 11 to 13, and 10 pages give 6 to 10.
        /// </summary>
        protected bool IsLastPageList(int selectedPageNumber, int totalPageNumber, int pageButtonCount)
        {
            int lastPageListFirstPageNumber = 0;
            int lastPageListLastPageNumber = totalPageNumber;
            int emptyPageCount = totalPageNumber % pageButtonCount;

            if (emptyPageCount == 0)
            {
                // 마지막 Page button링크가 윈도우에 꽉차게 표시됨
                lastPageListFirstPageNumber = totalPageNumber - pageButtonCount + 1;
            }
            else
            {
                lastPageListFirstPageNumber = totalPageNumber - emptyPageCount + 1;
            }

            // 현재 페이지가 속해진 Page button링크 윈도우가 마지막 Page button링크 윈도우와 같은지를 체크한다.
            if (lastPageListFirstPageNumber <= selectedPageNumber && selectedPageNumber <= lastPageListLastPageNumber)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void CalculateTotalPageCount()
        {
            TotalPageCount = CalculateTotalPageCount(TotalItemCount, ItemCountPerPage);
        }

        /// <summary>
        /// Rounds up. For example, 23 items at 5 per page give 4 full pages plus one partial page,
        /// so 5 pages; 20 items give exactly 4.
        /// </summary>
        private int CalculateTotalPageCount(int totalItemCount, int itemCountPerPage)
        {
            int totalPageCount = 0;

            totalPageCount = totalItemCount / itemCountPerPage;

            if (totalItemCount % itemCountPerPage != 0)
            {
                totalPageCount++;
            }
            return totalPageCount;
        }

        /// <summary>
        /// Stores the page as CommandParameter before executing, so a later CanExecute check sees
        /// the same page; a RoutedCommand is run against CommandTarget.
        /// </summary>
        protected void RaisePagingInfoChanged(int requestPageNumber)
        {
            if (this.Command != null)
            {
                RoutedCommand routedCommand = this.Command as RoutedCommand;

                this.CommandParameter = requestPageNumber;

                if (routedCommand != null)
                    routedCommand.Execute(CommandParameter, CommandTarget);
                else
                    Command.Execute(CommandParameter);
            }
        }

        /// <summary>
        /// Same as the int overload, but the parameter is the page number's text, which is the form
        /// the control's own buttons send.
        /// </summary>
        protected void RaisePagingInfoChanged(string requestPageNumber)
        {
            if (this.Command != null)
            {
                RoutedCommand routedCommand = this.Command as RoutedCommand;

                this.CommandParameter = requestPageNumber;

                if (routedCommand != null)
                    routedCommand.Execute(CommandParameter, CommandTarget);
                else
                    Command.Execute(CommandParameter);
            }
        }

        /// <summary>
        /// Used by OnApplyTemplate when a total item count arrived before the buttons existed.
        /// </summary>
        private void UpdateTotalCount()
        {
            CalculateTotalPageCount();

            UpdatePageButtonNumbers();
            UpdateNextButtonEnable();
        }

        #endregion

        private Button leftButtonElement;
        private Button rightButtonElement;

        #region Functions

        // ============================= functions =============================

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Template parts are looked up by name. A missing part only switches off what depends
            // on it, since every use checks for null.
            PageButtonsElement = this.GetTemplateChild("ui_lbxPageButtons") as System.Windows.Controls.ListBox;           
            LeftButtonElement = GetTemplateChild("ui_btnLeft") as Button;
            RightButtonElement = GetTemplateChild("ui_btnRight") as Button;

            // Both arrows start disabled until a page count lays out a window that needs them.
            if (this.LeftButtonElement != null)
                LeftButtonElement.IsEnabled = false;
            if (this.RightButtonElement != null)
                RightButtonElement.IsEnabled = false;

            if (PageButtonsElement != null)
            {
                // Builds one radio button per window slot, labeled 1 to PageButtonCount; at first
                // only the first button is shown and checked.
                for (int i = 0; i < PageButtonCount; i++)
                {
                    RadioButton pageButton = new RadioButton();
                    pageButton.Content = (i + 1).ToString();
                    pageButton.Checked += PageButton_Checked;
                    pageButton.Style = PageNumerButtonStyle;

                    if (i == 0)
                    {
                        pageButton.Visibility = System.Windows.Visibility.Visible;
                        // Checking it fires PageButton_Checked while IsInitializing is still true.
                        // That sets page 1 unless PageNumber has already chosen a page, and
                        // reports nothing.
                        pageButton.IsChecked = true;
                    }
                    else
                    {
                        pageButton.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    if (PageButtonsElement != null)
                        PageButtonsElement.Items.Add(pageButton);
                }
            }

            // A total that arrived before the template was applied now lays out the buttons, and
            // the flag is cleared.
            if (IsInitializedTotalCount)
            {
                UpdateTotalCount();
                IsInitializedTotalCount = false ;
            }

            // From here on, page changes update the buttons and clicks execute Command.
            IsInitializing = false;
        }

        /// <summary>
        /// Moves the CanExecuteChanged subscription from the old command to the new one.
        /// </summary>
        private void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            if (oldCommand != null)
                RemoveCommand(oldCommand, newCommand);

            AddCommand(oldCommand, newCommand);
        }

        private void RemoveCommand(ICommand oldCommand, ICommand newCommand)
        {
            EventHandler handler = new EventHandler(CanExecuteChanged);
            // Removing a freshly built delegate works because delegates with the same target and
            // method compare equal.
            oldCommand.CanExecuteChanged -= handler;
        }

        private void AddCommand(ICommand oldCommand, ICommand newCommand)
        {
            EventHandler handler = new EventHandler(CanExecuteChanged);
            canExecuteChangedHandler = handler;

            if (newCommand != null)
                newCommand.CanExecuteChanged += canExecuteChangedHandler;
        }

        private static EventHandler canExecuteChangedHandler;

        /// <summary>
        /// Registered with OnCommandChanged, so assigning Command subscribes the control to that
        /// command's CanExecuteChanged.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof
        (ICommand), typeof(NormalListPagingControl), new FrameworkPropertyMetadata((ICommand)null, new
        PropertyChangedCallback(OnCommandChanged)));

        public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.Register("CommandParameter", typeof(object), typeof(NormalListPagingControl), new
        FrameworkPropertyMetadata((PropertyChangedCallback)null));

        public static readonly DependencyProperty CommandTargetProperty =
        DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(NormalListPagingControl),
        new
        FrameworkPropertyMetadata((PropertyChangedCallback)null));

        #endregion

        /// <summary>
        /// PropertyChanged 이벤트에 이 핸들러가 자신을 연결(connect)하여, PropertyChanged event 핸들러를
        /// subscribe할 수 있도록 한다.
        /// </summary>

        public void OnPropertyChanged(String name)
        {
            // Copies the handler to a local first, so a subscriber that leaves between the null
            // check and the call cannot make the call fail.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
