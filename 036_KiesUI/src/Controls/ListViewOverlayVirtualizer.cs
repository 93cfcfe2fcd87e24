/*
 * Shows a lightweight copy of a list view while its scroll bar thumb is being dragged, filled only
 * with the rows that the dragged offset would bring into view. Once TargetListView is set and
 * loaded, the first ScrollViewer inside it is found and its mouse-capture events and
 * deferred-scroll command are hooked. A deferred scroll computes a start and end item index from
 * the panel type, resizes the overlay's ObservableCollection to that window, refreshes each slot
 * from the target's items and mirrors the target's selection. Releasing mouse capture collapses
 * the overlay and returns focus to the target list.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Data;

namespace Kies.UI.Controls
{
    /// <summary>
    /// The template must supply a ListView named PART_ListView; it is the overlay list whose rows
    /// stand in for the target's rows during a drag.
    /// </summary>
    [TemplatePart(Name = "PART_ListView", Type = typeof(ListView))]
    public class ListViewOverlayVirtualizer : Control
    {
        /// <summary>
        /// Changes to this property are routed through OnPropertyChanged to OnTargetListViewChange,
        /// which hooks the scroll events.
        /// </summary>
        public static readonly DependencyProperty TargetListViewProperty = DependencyProperty.Register("TargetListView", typeof(ListView), typeof(ListViewOverlayVirtualizer), new UIPropertyMetadata(null));
        private ListView _Part_ListView = null;
        private ScrollViewer _TargetScrollViewer = null;
        /// <summary>
        /// Set once the scroll handlers are attached, so a later Loaded event or a second target
        /// does not subscribe them twice.
        /// </summary>
        private bool ListViewLoaded = false;
        /// <summary>
        /// Set when a drag starts, so that only the first deferred scroll of that drag makes the
        /// overlay visible.
        /// </summary>
        private bool RequireShow = false;
        /// <summary>
        /// True between gaining and losing mouse capture; OnApplyTemplate reads it to keep the
        /// overlay visible if the template is reapplied mid-drag.
        /// </summary>
        private bool isStartedScrolling = false;
        /// <summary>
        /// Start index of the last window shown; a deferred scroll that yields the same start index
        /// does no further work.
        /// </summary>
        private int oldStartIndex = 0;

        static ListViewOverlayVirtualizer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ListViewOverlayVirtualizer), new FrameworkPropertyMetadata(typeof(ListViewOverlayVirtualizer)));
        }

        public ListView TargetListView
        {
            get { return (ListView)GetValue(TargetListViewProperty); }
            set { SetValue(TargetListViewProperty, value); }
        }

        private ListView Part_ListView
        {
            get { return _Part_ListView; }
            set { _Part_ListView = value; }
        }

        public ScrollViewer TargetScrollViewer
        {
            get { return _TargetScrollViewer; }
            set { _TargetScrollViewer = value; }
        }

        private Type ItemType { get; set; }

        /// <summary>
        /// Object read from the target list view that creates overlay items and copies data into
        /// them; without it deferred scrolls are ignored.
        /// </summary>
        protected ISupportListViewOverlayVirtualizer Updater
        {
            get
            {
                if (TargetListView == null) return null;
                return ListViewOverlayVirtualizerHelper.GetUpdater(TargetListView);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Part_ListView = GetTemplateChild("PART_ListView") as ListView;
            if (isStartedScrolling)
            {
                Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                Visibility = System.Windows.Visibility.Collapsed;
            }
            if (TargetListView != null)
            {
                TargetListView.Focus();
            }

        }

        /// <summary>
        /// Gives the overlay the same column layout as the target by cloning the target's GridView;
        /// the cast throws if the target uses a different view type.
        /// </summary>
        public void UpdatePartView()
        {
            if (Part_ListView != null && TargetListView != null)
                Part_ListView.View = GridViewCloner((GridView)TargetListView.View);
        }

        /// <summary>
        /// Builds a new GridView rather than sharing the source, so the overlay list can hold its
        /// own columns; returns null for a null source.
        /// </summary>
        public static GridView GridViewCloner(GridView value)
        {
            GridView gvSource = value;
            if (gvSource == null) return null;


            GridView gvTarget = new GridView();
            GridViewColumn gvcNew = null;
            foreach (GridViewColumn gvc in gvSource.Columns)
            {
                // Keeps the sortable column type so the overlay header behaves like the source
                // header.
                gvcNew = gvc is SortableGridViewColumn ? new SortableGridViewColumn() : new GridViewColumn();
                // Each property is bound to the same property on the source column, so later
                // changes there, such as a resized width, show up in the clone as well.
                BindingOperations.SetBinding(gvcNew, GridViewColumn.CellTemplateProperty, new Binding() { Path = new PropertyPath(GridViewColumn.CellTemplateProperty), Source = gvc });
                BindingOperations.SetBinding(gvcNew, GridViewColumn.CellTemplateSelectorProperty, new Binding() { Path = new PropertyPath(GridViewColumn.CellTemplateSelectorProperty), Source = gvc });
                BindingOperations.SetBinding(gvcNew, GridViewColumn.HeaderContainerStyleProperty, new Binding() { Path = new PropertyPath(GridViewColumn.HeaderContainerStyleProperty), Source = gvc });
                BindingOperations.SetBinding(gvcNew, GridViewColumn.HeaderProperty, new Binding() { Path = new PropertyPath(GridViewColumn.HeaderProperty), Source = gvc });
                BindingOperations.SetBinding(gvcNew, GridViewColumn.HeaderStringFormatProperty, new Binding() { Path = new PropertyPath(GridViewColumn.HeaderStringFormatProperty), Source = gvc });
                BindingOperations.SetBinding(gvcNew, GridViewColumn.HeaderTemplateProperty, new Binding() { Path = new PropertyPath(GridViewColumn.HeaderTemplateProperty), Source = gvc });
                BindingOperations.SetBinding(gvcNew, GridViewColumn.HeaderTemplateSelectorProperty, new Binding() { Path = new PropertyPath(GridViewColumn.HeaderTemplateSelectorProperty), Source = gvc });
                BindingOperations.SetBinding(gvcNew, GridViewColumn.WidthProperty, new Binding() { Path = new PropertyPath(GridViewColumn.WidthProperty), Source = gvc });
                // DisplayMemberBinding is assigned directly, so both columns share the same
                // Binding object.
                gvcNew.DisplayMemberBinding = gvc.DisplayMemberBinding;
                gvTarget.Columns.Add(gvcNew);
            }
            return gvTarget;
        }

        /// <summary>
        /// Reacts to a new target before the base handling runs.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == TargetListViewProperty) OnTargetListViewChange(e);
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// A null target is ignored; an unloaded target is hooked when its Loaded event fires,
        /// because its ScrollViewer is not in the visual tree yet.
        /// </summary>
        private void OnTargetListViewChange(DependencyPropertyChangedEventArgs e)
        {
            var ListView = e.NewValue as ListView;
            if (ListView == null) return;
            if (ListView.IsLoaded) OnTargetListViewLoaded(ListView);
            else ListView.Loaded += (ss, ee) => OnTargetListViewLoaded(ListView);
        }

        private void OnTargetListViewLoaded(ListView ListView)
        {
            // The first ScrollViewer found depth-first is taken as the target's scrolling host.
            TargetScrollViewer = GetVisualChild<ScrollViewer>(ListView);
            if (TargetScrollViewer == null) return;
            if (ListViewLoaded) return;
            ListViewLoaded = true;
            TargetScrollViewer.GotMouseCapture += (s, e) => OnBeginScrolling();
            TargetScrollViewer.LostMouseCapture += (s, e) => OnEndScrolling();
            // Handles the thumb's deferred scroll command, whose parameter is the offset the thumb
            // would scroll to, so the overlay can preview that position.
            TargetScrollViewer.CommandBindings.Add(new CommandBinding(ScrollBar.DeferScrollToVerticalOffsetCommand, null, (s, e) => OnDeferScrolling((double)e.Parameter)));
        }

        /// <summary>
        /// Called when the ScrollViewer captures the mouse, typically at the start of a thumb drag.
        /// </summary>
        private void OnBeginScrolling()
        {
            RequireShow = true;
            isStartedScrolling = true;
            FrameworkElement ScrollableItem = TargetScrollViewer.Content as FrameworkElement;
            // Computes the scroll content's bounds in the target list view's coordinates and clips
            // this control to that rectangle, so the overlay stays within the item area.
            Rect Clip = ScrollableItem.TransformToAncestor(TargetListView).TransformBounds(new Rect(0, 0, ScrollableItem.ActualWidth, ScrollableItem.ActualHeight));
            this.Clip = new RectangleGeometry(Clip);
        }

        /// <summary>
        /// Hides the overlay and hands focus back to the target once mouse capture is released.
        /// </summary>
        private void OnEndScrolling()
        {
            isStartedScrolling = false;
            Visibility = Visibility.Collapsed;
            if (TargetListView != null)
            {
                TargetListView.Focus();
            }

        }

        private void OnDeferScrolling(double Position)
        {
            if (Updater == null || Part_ListView == null) return;
            // On the first deferred scroll of a drag, the overlay is shown only for a
            // MultiDragListView whose panel is not a VirtualizingTilePanelInGroup; otherwise the
            // whole scroll is skipped.
            if (RequireShow)
            {
                if (TargetListView != null && TargetListView is MultiDragListView)
                {
                    if (((MultiDragListView)TargetListView).GetPanel() is VirtualizingTilePanelInGroup) return;
                }
                else return;
                RequireShow = false;
                Visibility = Visibility.Visible;
                if (Part_ListView != null)
                {
                    Part_ListView.Focus();
                }
            }

            int StartIndex = 0;
            int EndIndex = 0;
            if (TargetScrollViewer is AutoUpdateScrollViewer)
            {
                var panel = ((AutoUpdateScrollViewer)TargetScrollViewer).GetScrollPanelInfo();
                if (panel is VirtualizingTilePanel)
                {
                    VirtualizingTilePanel tilePanel = panel as VirtualizingTilePanel;
                    // Tile layout: the offset is turned into a row, and the row into the index of
                    // its first tile.
                    int childrenPerRow = tilePanel.GetChildrenPerRow();
                    // real offset
                    StartIndex = (int)(Math.Round(Position / tilePanel.ChildHeight, 0, MidpointRounding.ToEven) * childrenPerRow);
                    // Example: Position 250, ChildHeight 100 and 4 per row give 2.5, rounded to
                    // even as 2, so StartIndex 8 and OverlayStartRow 2; ViewportHeight 320 adds 3
                    // rows of 4 plus one spare row, so EndIndex is 24.
                    StartIndex -= StartIndex % childrenPerRow;
                    tilePanel.OverlayStartRow = StartIndex / childrenPerRow;

                    EndIndex = StartIndex + ((int)Math.Round(TargetScrollViewer.ViewportHeight / tilePanel.ChildHeight, 0, MidpointRounding.AwayFromZero) * childrenPerRow) + childrenPerRow;
                }
                else if (panel is VirtualizingStackPanel)
                {
                    // Stack layout: the offset and viewport height are taken as item counts, and
                    // one extra item covers a partly visible row; for example, 10.7 and 8.5 give
                    // 10 and 19.
                    StartIndex = (int)Position;
                    EndIndex = StartIndex + (int)TargetScrollViewer.ViewportHeight + 1;
                }
            }
            else if (TargetScrollViewer != null)
            {
                StartIndex = (int)Position; ;
                // Any other ScrollViewer: the pixel height is divided by the item height to get
                // the number of visible rows.
                EndIndex = StartIndex + (int)(TargetScrollViewer.ActualHeight / ((MultiDragListView)TargetListView).ChildItemHeight);
            }
            else
            {
                Visibility = Visibility.Collapsed;
                if (TargetListView != null)
                {
                    TargetListView.Focus();
                }
            }
            // Clamps the window to the target's items, so EndIndex never passes Items.Count.
            if (StartIndex < 0) { StartIndex = 0; }
            if (TargetListView != null && TargetListView.Items != null)
            {
                if (EndIndex > TargetListView.Items.Count)
                {
                    EndIndex = TargetListView.Items.Count;
                }
            }

            Trace.WriteLine(string.Format("S:{0} E:{1}", StartIndex.ToString(), EndIndex.ToString()));
            // Returns before touching the overlay when the window has not moved.
            if (oldStartIndex == StartIndex) return;
            oldStartIndex = StartIndex;
            // The overlay's ItemsSource is created lazily on the first change of window and reused
            // after that.
            var ItemsSource = Part_ListView.ItemsSource as ObservableCollection<object>;
            if (Part_ListView.ItemsSource == null)
            {
                ItemsSource = new ObservableCollection<object>();
                Part_ListView.ItemsSource = ItemsSource;
            }
            // Slot count is the window size, reduced by any overshoot past the end of the item
            // list; for example, 20 items with a window from 15 to 24 give 24 - 15 - 4 = 5 slots.
            var EndIndexSubract = TargetListView.Items.Count - EndIndex;
            if (EndIndexSubract < 0) EnsureCollection(ItemsSource, EndIndex - StartIndex + EndIndexSubract);
            else EnsureCollection(ItemsSource, EndIndex - StartIndex);
            // DataRowView items are put into the overlay directly, while other item types keep
            // their overlay instances and have the target's data copied into them by the updater.
            if (ItemsSource.Count != 0 && ItemsSource[0] is DataRowView)
            {
                int i = 0;
                for (; i < ItemsSource.Count; i++)
                {
                    if (ItemsSource[i].Equals(TargetListView.Items[i + StartIndex])) //Substitute instance for same content
                    {
                        ItemsSource[i] = TargetListView.Items[i + StartIndex];
                    }
                    else //Substitute instance for new content
                    {
                        ItemsSource[i] = TargetListView.Items[i + StartIndex];
                    }
                }
                Part_ListView.ItemsSource = ItemsSource;
            }
            else
            {
                int i = 0;
                for (; i < ItemsSource.Count; i++)
                {
                    Updater.Update(ItemsSource[i], TargetListView.Items[i + StartIndex]);
                }
            }
            // Copies the target's selection onto each overlay row; rows whose container has not
            // been generated yet are skipped.
            int si = 0;
            for (; si < ItemsSource.Count; si++)
            {
                var item = Part_ListView.ItemContainerGenerator.ContainerFromIndex(si) as MultiDragListViewItem;
                if (item != null)
                {
                    var containItem = TargetListView.SelectedItems.Contains(TargetListView.Items[si + StartIndex]);
                    if (containItem)
                    {
                        item.IsItemChecked = true;
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsItemChecked = false;
                        item.IsSelected = false;
                    }
                }
            }

            if (Application.Current != null)
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                {
                    if (Part_ListView != null && Part_ListView.Items != null)
                    {
                    }
                }));
        }

        /// <summary>
        /// Grows or shrinks the overlay collection to Count slots; a negative count leaves it
        /// unchanged.
        /// </summary>
        private void EnsureCollection(ObservableCollection<object> Collection, int Count)
        {
            if (Count < 0) return;
            if (Collection.Count == Count) return;
            if (Collection.Count > Count)
            {
                int i = Collection.Count - Count;
                for (int x = 0; x < i; x++)
                {
                    // Extra slots are removed from the front, so the remaining ones are refilled
                    // by the caller's loop.
                    Collection.RemoveAt(0);
                }
                // small fix to remove artifcts
                Measure(new Size(ActualWidth, ActualHeight));
            }
            else if (Collection.Count < Count)
            {
                int i = Count - Collection.Count;
                for (int x = 0; x < i; x++)
                {
                    // New slots come from the updater; if it creates nothing, the target's first
                    // item is used as a placeholder until the caller overwrites it.
                    if (Updater.Create() == null)
                    {
                        Collection.Add(TargetListView.Items[0]);
                    }
                    else
                    {
                        Collection.Add(Updater.Create());
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first descendant of type T, or null if
        /// none is found.
        /// </summary>
        private static T GetVisualChild<T>(DependencyObject Parent) where T : Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(Parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(Parent, i);
                child = v as T;
                if (child == null)
                    child = GetVisualChild<T>(v);
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
    }
}
