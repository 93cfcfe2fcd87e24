/*
 * Steps through a paged list one page at a time with left and right buttons, and moves the window
 * of shown page numbers when the selection crosses its edge. Each click handler updates
 * SelectedPageNumber and the shown first and last numbers, then calls UpdatePageButtonNumbers and
 * UpdateNextButtonEnable, in that order, to redraw the buttons. TotalCountVisibility is a
 * dependency property that defaults to Visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace Kies.Plugin.AStore.Views.Controls
{
    public class NormalNextListPagingControl : NormalListPagingControl
    {
        #region DependencyProperties

        public static readonly DependencyProperty TotalCountVisibilityProperty =
                                DependencyProperty.Register("TotalCountVisibility",
                                typeof(Visibility),
                                typeof(NormalNextListPagingControl),
                                new FrameworkPropertyMetadata(Visibility.Visible));

        public Visibility TotalCountVisibility
        {
            get
            {
                return (Visibility)GetValue(NormalNextListPagingControl.TotalCountVisibilityProperty);
            }
            set
            {
                SetValue(NormalNextListPagingControl.TotalCountVisibilityProperty, value);
            }
        }

        #endregion

        protected override void leftButtonElement_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Going back from the first shown page moves the window down one full block. For
            // example, with PageButtonCount 5 and page 6 selected out of 6..10 shown, the window
            // becomes 1..5 and page 5 is selected.
            if (SelectedPageNumber == DisplayedPrimaryPageNumber)
            {
                DisplayedPrimaryPageNumber = SelectedPageNumber - PageButtonCount;
                DisplayedLastPageNumber = SelectedPageNumber - 1;
            }

            SelectedPageNumber = SelectedPageNumber - 1;

            UpdatePageButtonNumbers();
            UpdateNextButtonEnable();
        }

        protected override void rightButtonElement_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Going forward from the last shown page starts a new block at the new page. With 5
            // buttons and pages 1..5 shown, selecting past 5 shows 6..10.
            if (SelectedPageNumber == DisplayedLastPageNumber)
            {
                SelectedPageNumber = SelectedPageNumber + 1;
                DisplayedPrimaryPageNumber = SelectedPageNumber;
                DisplayedLastPageNumber = SelectedPageNumber + PageButtonCount - 1;

                if (IsLastPageList(SelectedPageNumber, TotalPageCount, PageButtonCount))
                {
                    // On the final block, the remainder trims the window so it does not run past
                    // the total. For example, 12 pages with 5 buttons and page 11 selected gives
                    // 12 % 5 = 2, so the last shown page is 11 + 2 - 1 = 12. A remainder of 0
                    // keeps the full block.
                    int PageButtonEmptyCount = TotalPageCount % PageButtonCount;   //pageButtonNumber가 비어 있는 부분 수
                    if (PageButtonEmptyCount != 0)
                    {
                        DisplayedLastPageNumber = SelectedPageNumber + PageButtonEmptyCount - 1;
                    }
                }
            }
            else
            {
                SelectedPageNumber = SelectedPageNumber + 1;
            }
            UpdatePageButtonNumbers();
            UpdateNextButtonEnable();
        }

        /// <summary>
        /// Left is disabled only on page 1, and right only on TotalPageCount. A button that is null
        /// is skipped.
        /// </summary>
        protected override void UpdateNextButtonEnable()
        {
            if (this.LeftButtonElement != null)
            {
                if (SelectedPageNumber == 1)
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
                if (SelectedPageNumber == TotalPageCount)
                {
                    RightButtonElement.IsEnabled = false;
                }
                else
                {
                    RightButtonElement.IsEnabled = true;
                }
            }
        }
    }
}
