/*
 * Shows a list of store items five at a time, with previous and next arrows and a row of page
 * icons, and opens a detail popup over a hovered item. Paging collapses and restores item
 * containers rather than changing the items: Next hides the first five visible ones, and Preview
 * reveals up to five hidden ones next to the visible block. Both then move the current-page text
 * and the highlighted page icon. The page count and icons are rebuilt whenever the list's current
 * item changes. Item data is read from XmlElement content, and the popup is added to the Grid two
 * levels above this control, tracked in shared fields and removed on several mouse and menu
 * events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml;
using System.Xml.Linq;
using CalleVex.UI.Common;
using AStoreUI;
using CalleVex.Common.Util;

namespace AStoreUI.Controls
{
    public partial class EasyViewControl : UserControl
    {
        #region DependencyProperty
        /// <summary>
        /// Header text shown above the list; its change callback copies each new value into the
        /// header text block, and it defaults to an empty string.
        /// </summary>
        public static readonly DependencyProperty ViewHeaderProperty
             = DependencyProperty.Register("ViewHeader",
                                  typeof(string),
                                  typeof(EasyViewControl),
                                  new PropertyMetadata(string.Empty, new PropertyChangedCallback(ViewHeaderChanged)));
        public string ViewHeader
        {
            get
            {
                return (string)GetValue(ViewHeaderProperty);
            }
            set
            {
                SetValue(ViewHeaderProperty, value);
            }
        }

        /// <summary>
        /// Bindable string with no change callback, so setting it updates nothing else in this
        /// class by itself.
        /// </summary>
        public static readonly DependencyProperty SeeAllUriProperty
            = DependencyProperty.Register("SeeAllUri",
                                  typeof(string),
                                  typeof(EasyViewControl),
                                  new PropertyMetadata());
        public string SeeAllUri
        {
            get
            {
                return (string)GetValue(SeeAllUriProperty);
            }
            set
            {
                SetValue(SeeAllUriProperty, value);
            }
        }

        public static readonly DependencyProperty ViewItemsUriProperty
            = DependencyProperty.Register("ViewItemsUri",
                                  typeof(Uri),
                                  typeof(EasyViewControl),
                                  new PropertyMetadata());
        public Uri ViewItemsUri
        {
            get
            {
                return (Uri)GetValue(ViewItemsUriProperty);
            }
            set
            {
                SetValue(ViewItemsUriProperty, value);
            }
        }

        /// <summary>
        /// Caption of the "see all" button; ButtonTitleChanged copies each new value into the
        /// button's Content.
        /// </summary>
        public static readonly DependencyProperty ButtonTitleProperty
           = DependencyProperty.Register("ButtonTitle",
                                 typeof(string),
                                 typeof(EasyViewControl),
                                 new PropertyMetadata(string.Empty, new PropertyChangedCallback(ButtonTitleChanged)));

        public string ButtonTitle
        {
            get
            {
                return (string)GetValue(ButtonTitleProperty);
            }
            set
            {
                SetValue(ButtonTitleProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// The item last hovered and the popup last opened. OnEasyViewBox_MouseMove compares
        /// against them so it does not rebuild the popup for the same item, and the removal
        /// handlers use tmpEasyViewOver to find what to take out of the grid.
        /// </summary>
        private ListBoxItem tempItem = null;
        private EasyViewOver tmpEasyViewOver = null;

        private readonly Thickness closeThickness = new Thickness(0, 0, -220, 0);
        private readonly Thickness openThickness = new Thickness(0, 0, 0, 0);
        private readonly TimeSpan animationTime = TimeSpan.FromMilliseconds(500);

        public EasyViewControl()
        {
            InitializeComponent();
            // Recomputes the page count and page icons each time the list's current item changes,
            // so the counters follow the bound items.
            ui_lsbEasyViewBox.Items.CurrentChanged += new EventHandler(Items_CurrentChanged);
        }

        private static void OnViewHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d != null)
                ((EasyViewControl)d).ui_tbkEasyViewHeader.Text = e.NewValue.ToString();
        }

        /// <summary>
        /// The early return skips the assignment when the old and new values are the same object.
        /// </summary>
        private static void ButtonTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            EasyViewControl t = (EasyViewControl)d;
            t.ui_btnSeeAll.Content = (string)e.NewValue;
        }

        /// <summary>
        /// Same pattern as ButtonTitleChanged for the header; a non-string value becomes null
        /// through the as cast.
        /// </summary>
        private static void ViewHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            EasyViewControl t = (EasyViewControl)d;
            t.ui_tbkEasyViewHeader.Text = e.NewValue as string;
        }

        /// <summary>
        /// Derives the page figures from the item count at five items per page.
        /// </summary>
        private void Items_CurrentChanged(object sender, EventArgs e)
        {
            if (sender != null)
            {
                ItemCollection itemCollection = (ItemCollection)sender;
                int totalCount = itemCollection.Count;
                int ind = 0;
                // Ceiling division: 12 items gives 12 / 5 = 2 with remainder 2, so 3 pages; 10
                // items gives exactly 2; 0 items gives 0.
                ui_tblTotalPage.Text = (totalCount % 5 == 0) ? (totalCount / 5).ToString() : (totalCount / 5 + 1).ToString();
                ind = (totalCount % 5 == 0) ? (totalCount / 5) : (totalCount / 5 + 1);

                // With no pages the old icons are left in place; otherwise they are rebuilt with
                // one button per page, and the first is highlighted.
                if (ind > 0)
                {
                    ui_lsbCurrentPage.Items.Clear();
                    for (int i = 1; i <= ind; i++)
                    {
                        Button oPage = new Button();
                        oPage.Style = this.FindResource("ui_stlPageIcon") as Style;
                        ui_lsbCurrentPage.Items.Add(oPage);
                    }

                    ui_lsbCurrentPage.SelectedIndex = 0;
                    (ui_lsbCurrentPage.SelectedItem as Button).Style = this.FindResource("ui_stlPageSelectIcon") as Style;
                }

                // The current page reads 0 only for an empty list, matching a total of 0.
                if (totalCount == 0)
                {
                    ui_tblCurrentPage.Text = "0";
                }
                else
                {
                    ui_tblCurrentPage.Text = "1";
                }
            }

            // With zero or one page there is nothing to move between, so both arrows are disabled.
            // When the count later grows past one page, both arrows are enabled again.
            if (ui_tblTotalPage.Text == "0" || ui_tblTotalPage.Text == "1")
            {
                ui_btnEasyViewPreview.IsEnabled = false;
                ui_btnEasyViewNext.IsEnabled = false;
            }
            else
            {
                ui_btnEasyViewPreview.IsEnabled = true;
                ui_btnEasyViewNext.IsEnabled = true;
            }
        }

        /// <summary>
        /// Moves one page back by making hidden containers visible again.
        /// </summary>
        private void BtnEasyViewPreview_Click(object sender, RoutedEventArgs e)
        {
            if (ui_lsbEasyViewBox.Items == null)
                return;

            int showLength = 0;
            // Walks from the end, so visible items are passed over and the hidden items just
            // before them are restored first. For example, with 12 items and 0–9 hidden, items 11
            // and 10 are skipped, 9 down to 5 are shown, and the loop stops at 4, leaving 5–11
            // visible. Indices without a generated container are skipped.
            for (int i = ui_lsbEasyViewBox.Items.Count - 1; i >= 0; i--)
            {
                ListBoxItem item = ui_lsbEasyViewBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (item != null && item.Visibility == System.Windows.Visibility.Collapsed && showLength < 5)
                {
                    item.Visibility = System.Windows.Visibility.Visible;
                    showLength++;
                }
                else if (item != null && showLength >= 5)
                {
                    break;
                }
            }

            int tempInt = 0;
            // TryParse guards the int.Parse calls below; the counter is lowered only while the
            // result stays at 1 or above.
            if (int.TryParse(ui_tblCurrentPage.Text, out tempInt))
            {
                if (int.Parse(ui_tblCurrentPage.Text) - 1 >= 1)
                {
                    ui_tblCurrentPage.Text = (int.Parse(ui_tblCurrentPage.Text) - 1).ToString();
                    ui_lsbCurrentPage.SelectedIndex = int.Parse(ui_tblCurrentPage.Text) - 1;

                    // Resets every page icon to the normal style before highlighting the newly
                    // selected one, so only one icon looks selected.
                    for (int i = 0; i < ui_lsbCurrentPage.Items.Count; i++)
                    {
                        (ui_lsbCurrentPage.Items[i] as Button).Style = this.FindResource("ui_stlPageIcon") as Style;
                    }

                    (ui_lsbCurrentPage.SelectedItem as Button).Style = this.FindResource("ui_stlPageSelectIcon") as Style;
                }
            }

            // Returns keyboard focus from the clicked arrow to the item list.
            ui_lsbEasyViewBox.Focus();
        }

        /// <summary>
        /// Moves one page forward by collapsing the first five visible containers.
        /// </summary>
        private void BtnEasyViewNext_Click(object sender, RoutedEventArgs e)
        {
            if (ui_lsbEasyViewBox.Items == null)
                return;

            int showLength = 0;
            int hideLength = 0;

            // Counts collapsed containers so the check below can tell how many items remain
            // unhidden.
            for (int i = 0; ui_lsbEasyViewBox.Items != null && i < ui_lsbEasyViewBox.Items.Count; i++)
            {
                ListBoxItem item = ui_lsbEasyViewBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (item != null && item.Visibility == System.Windows.Visibility.Visible)
                {
                    showLength++;
                }
                else if (item != null && item.Visibility == System.Windows.Visibility.Collapsed)
                {
                    hideLength++;
                }
            }

            // Stops when five or fewer items remain unhidden, which means the last page is already
            // showing. For example, with 12 items and 10 hidden, 12 - 10 = 2, so nothing changes.
            if (ui_lsbEasyViewBox.Items != null && ui_lsbEasyViewBox.Items.Count - hideLength <= 5)
                return;

            int hideTempLength = 0;
            // Collapses visible containers from the front until five are hidden; with 12 items and
            // 0–4 already hidden, items 5–9 are collapsed next.
            for (int i = 0; ui_lsbEasyViewBox.Items != null && i < ui_lsbEasyViewBox.Items.Count; i++)
            {
                ListBoxItem item = ui_lsbEasyViewBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (item != null && item.Visibility == System.Windows.Visibility.Visible && hideTempLength < 5)
                {
                    item.Visibility = System.Windows.Visibility.Collapsed;
                    hideTempLength++;
                }
                else if (item != null && hideTempLength >= 5)
                {
                    break;
                }
            }

            int tempInt = 0;
            if (int.TryParse(ui_tblCurrentPage.Text, out tempInt))
            {
                // The counter rises only while it stays within the total from ui_tblTotalPage, and
                // that text must also parse as an integer here.
                if (int.Parse(ui_tblCurrentPage.Text) + 1 <= int.Parse(ui_tblTotalPage.Text))
                {
                    ui_tblCurrentPage.Text = (int.Parse(ui_tblCurrentPage.Text) + 1).ToString();
                    ui_lsbCurrentPage.SelectedIndex = int.Parse(ui_tblCurrentPage.Text) - 1;

                    for (int i = 0; i < ui_lsbCurrentPage.Items.Count; i++)
                    {
                        (ui_lsbCurrentPage.Items[i] as Button).Style = this.FindResource("ui_stlPageIcon") as Style;
                    }

                    (ui_lsbCurrentPage.SelectedItem as Button).Style = this.FindResource("ui_stlPageSelectIcon") as Style;
                }
            }

            ui_lsbEasyViewBox.Focus();
        }

        /// <summary>
        /// When the mouse button is released on an item, raises a "GoToPage" AStoreEventArgs that
        /// carries the item's link.
        /// </summary>
        private void OnItemMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem li = sender as ListBoxItem;

            if (li != null)
            {
                // The item's DataContext must be an XmlElement, or the cast throws. The link is
                // the "uri" attribute of its first child node, and no event is raised when that
                // attribute is absent.
                XmlElement el = (XmlElement)li.DataContext;

                if (el != null)
                {
                    XmlNode nd = el.FirstChild;

                    XmlAttribute uri = nd.Attributes["uri"];
                    AStoreEventArgs eventArgs = new AStoreEventArgs();

                    eventArgs.EventName = "GoToPage";
                    if (uri != null)
                    {
                        eventArgs.Param1 = uri.Value;
                        eventArgs.Param2 = "";
                        eventArgs.Param3 = "N";

                        AStoreUI.GenerateEvent(sender, eventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Opens a detail popup for the list item under the pointer.
        /// </summary>
        private void OnEasyViewBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Climbs from the element actually hit to its enclosing ListBoxItem; moving over
            // anything outside an item does nothing.
            ListBoxItem hitTestItem = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ListBoxItem)) as ListBoxItem;
            if (hitTestItem != null)
            {
                // The popup is placed in the Grid two levels up, the parent of this control's
                // parent Grid, rather than inside this control.
                Grid tempGrid = ((this.Parent as Grid).Parent as Grid);
                if (tempGrid != null)
                {
                    // Mouse-move fires repeatedly over one item; returning here keeps the existing
                    // popup instead of replacing it on every move.
                    if (tempItem == hitTestItem && tempGrid.Children.IndexOf(tmpEasyViewOver) != -1)
                        return;
                }
                
                Point p = hitTestItem.TranslatePoint(new Point(-8, -13), tempGrid); // 좌표값 특정값 빼준것은 버튼위치및 ListBoxItem의 마진값 보정.
                
                // A new popup is built each time the hovered item changes, spans five grid
                // columns, and is placed from the item's position translated into the outer grid's
                // coordinates.
                EasyViewOver over = new EasyViewOver(1000, 300);
                Grid.SetColumnSpan(over, 5);
                over.Margin = new Thickness(p.X + 50, p.Y + 50, 0, 0); //50은 그림자 보정 값.
                // Leaving the popup removes it through OnEasyViewOver_MouseLeave.
                over.MouseLeave += new MouseEventHandler(OnEasyViewOver_MouseLeave);
                SetEasyViewListOver(over, hitTestItem);
                
                // Only one popup is kept in the grid: the previous one is removed before the new
                // one is added.
                if (tempGrid != null)
                {
                    if (tempGrid.Children.IndexOf(tmpEasyViewOver) != -1)
                        tempGrid.Children.RemoveAt(tempGrid.Children.IndexOf(tmpEasyViewOver));

                    tempGrid.Children.Add(over);
                }

                // Recorded so the next mouse move and the removal handlers can find this popup and
                // item.
                tmpEasyViewOver = over;
                tempItem = hitTestItem;
            }
        }

        /// <summary>
        /// Removes the popup the pointer has just left and detaches this handler from the tracked
        /// popup.
        /// </summary>
        private void OnEasyViewOver_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid parentGrid = ((this.Parent as Grid).Parent as Grid);

            if (parentGrid != null)
                if (parentGrid.Children.IndexOf(tmpEasyViewOver) != -1)
                {
                    tmpEasyViewOver.MouseLeave -= new MouseEventHandler(OnEasyViewOver_MouseLeave);
                    parentGrid.Children.RemoveAt(parentGrid.Children.IndexOf(sender as EasyViewOver));
                }
        }

        /// <summary>
        /// Copies the item's XML child elements into the popup's properties. SelectSingleNode
        /// returns null for a missing element, so each of these elements must be present or the
        /// assignment throws.
        /// </summary>
        private void SetEasyViewListOver(EasyViewOver easyViewOver, ListBoxItem item)
        {
            XmlElement ele = item.Content as XmlElement;

            if (ele != null)
            {
                // new Uri(string) accepts only an absolute URI, so contentImgfileNm must hold one;
                // its "uri" attribute supplies the detail link.
                easyViewOver.ImageUri = new Uri(ele.SelectSingleNode("contentImgfileNm").InnerText);
                easyViewOver.DetailUrl = ele.SelectSingleNode("contentImgfileNm").Attributes["uri"].InnerText;
                easyViewOver.Title = ele.SelectSingleNode("productName").InnerText;
                easyViewOver.Category = ele.SelectSingleNode("categoryName").InnerText;
                // An empty averageRating becomes 0, and any other text must parse as an int.
                easyViewOver.Rating = string.IsNullOrEmpty(ele.SelectSingleNode("averageRating").InnerText) ? 0 : int.Parse(ele.SelectSingleNode("averageRating").InnerText);
                easyViewOver.Price = ele.SelectSingleNode("sellingPrice").InnerText;
                easyViewOver.buyUri = ele.SelectSingleNode("buyUri").InnerText;
                easyViewOver.freeTrialUri = ele.SelectSingleNode("freeTrialUri").InnerText;
                easyViewOver.getUri = ele.SelectSingleNode("getUri").InnerText;
                easyViewOver.wishListUri = ele.SelectSingleNode("wishListuri").InnerText;
                // bool.Parse accepts only "True" or "False", case-insensitive with surrounding
                // white space allowed, and throws on anything else.
                easyViewOver.availableDevice = bool.Parse(ele.SelectSingleNode("availableDevice").InnerText);
            }
        }

        /// <summary>
        /// Hovering the header closes any popup still in the outer grid.
        /// </summary>
        private void OnHeaderContent_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid parentGrid = ((this.Parent as Grid).Parent as Grid);

            if (parentGrid != null)
                if (parentGrid.Children.IndexOf(tmpEasyViewOver) != -1)
                    parentGrid.Children.RemoveAt(parentGrid.Children.IndexOf(tmpEasyViewOver));
        }
        
        /// <summary>
        /// Opening a context menu closes the popup through RemoveOpenedEasyViewOver.
        /// </summary>
        private void OnContextMenuOpened(object sender, RoutedEventArgs e)
        {
            RemoveOpenedEasyViewOver();
        }

        /// <summary>
        /// Hit-tests the point where the pointer left. If that point is not over a ListBoxItem, the
        /// popup is closed and the selection cleared; if nothing is hit at all, nothing changes.
        /// </summary>
        private void OnEasyViewBoxMouseLeave(object sender, MouseEventArgs e)
        {
            HitTestResult ht = VisualTreeHelper.HitTest(this, e.GetPosition(this));

            if (ht != null)
            {
                if(VisualTreeSearch.FindByParentType(ht.VisualHit, typeof(ListBoxItem)) == null)
                {
                    RemoveOpenedEasyViewOver();
                    ui_lsbEasyViewBox.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Public, so other code can close the popup. It looks the popup up in the outer grid's
        /// visual tree instead of using tmpEasyViewOver, and removes it only when it is a direct
        /// child of that grid, detaching the leave handler first.
        /// </summary>
        public void RemoveOpenedEasyViewOver()
        {
            Grid mainGrid = ((this.Parent as Grid).Parent as Grid);
            EasyViewOver easyViewOver = VisualTreeSearch.GetDescendantByType(mainGrid, typeof(EasyViewOver)) as EasyViewOver;

            if (mainGrid != null)
                if (mainGrid.Children.IndexOf(easyViewOver) != -1)
                {
                    if (easyViewOver != null)
                    {
                        easyViewOver.MouseLeave -= new MouseEventHandler(OnEasyViewOver_MouseLeave);
                        mainGrid.Children.RemoveAt(mainGrid.Children.IndexOf(easyViewOver));
                    }
                }
        }
    }
}
