/*
 * Lays out the containers of a vertically scrolling ItemsControl and realizes only those near the
 * viewport: one container per item, or one GroupItem per group when the control groups its items.
 * Scroll changes from the ancestor ScrollViewer reach UpdateScrollInfo, which calls GenerateItems.
 * GenerateItems takes the item range from GetVisibleRange, realizes missing containers through the
 * ItemContainerGenerator, and lets CleanUpOutRange drop containers outside that range. Measure and
 * arrange count every item as a 24-unit row, so a group is placed at the row of its first item and
 * the grouped height is the item count times 24. The panel exposes itself to descendants through
 * the inherited VirtualizingOwner property and forwards scroll updates to the panels in
 * ChildPanels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;

using Kies.Interface.MainUI;

namespace Kies.UI.Controls
{
    public class VirtualizingGroupPanel : VirtualizingStackPanel
    {
        /// <summary>
        /// Width of one item column. GetVisibleRangeByVertical divides the viewport width by it to
        /// get the column count, and MeasureOverride reports it as the panel's width; a change
        /// re-measures every registered child panel.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register("ItemWidth", typeof(double), typeof(VirtualizingGroupPanel), new PropertyMetadata(200.0, OnItemWidthChanged));

        /// <summary>
        /// Column, row and item counts, rewritten on each GetVisibleRangeByVertical call.
        /// </summary>
        int _cols;
        int _rows;
        int _totalRows;

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        static void OnItemWidthChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            VirtualizingGroupPanel panel = dobj as VirtualizingGroupPanel;
            if (panel != null)
            {
                // The foreach casts each entry to VirtualizingStackPanelInGroup, so an entry of
                // another type throws InvalidCastException here.
                foreach (VirtualizingStackPanelInGroup item in panel.ChildPanels)
                {
                    item.InvalidateMeasure();
                }
            }
        }
                
        public VirtualizingGroupPanel()
        {
            // ScrollChanged is subscribed while the panel is loaded and released on unload, so the
            // ScrollViewer stops calling into a panel that has left the tree.
            this.Loaded += VirtualizingGroupPanel_Loaded;
            this.Unloaded += VirtualizingGroupPanel_Unloaded;
            // Because the attached property inherits, every descendant element, nested child
            // panels included, can read this panel back through GetVirtualizingOwner.
            SetValue(VirtualizingGroupPanel.VirtualizingOwnerProperty, this);
        }

        void VirtualizingGroupPanel_Loaded(object sender, RoutedEventArgs e)
        {
            if (ScrollOwner != null) ScrollOwner.ScrollChanged += ScrollOwner_ScrollChanged;
        }

        void VirtualizingGroupPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            if (ScrollOwner != null) ScrollOwner.ScrollChanged -= ScrollOwner_ScrollChanged;
        }

        void ScrollOwner_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // In vertical mode the visible item range can only change with the extent height, the
            // vertical offset or the viewport height, so purely horizontal scrolling is ignored.
            if (this.Orientation == Orientation.Vertical)
            {
                if (e.ExtentHeightChange != 0 ||
                e.VerticalChange != 0 ||
                e.ViewportHeightChange != 0) UpdateScrollInfo();
            }
            else UpdateScrollInfo();
        }
        
        private ScrollViewer _ScrollOwner;
        public ScrollViewer ScrollOwner
        {
            get
            {
                // Resolved lazily on first access. While no ScrollViewer ancestor is found the
                // field stays null, and the lookup and the binding are repeated on the next
                // access.
                if (_ScrollOwner == null)
                {
                    _ScrollOwner = this.FindParentElementByType<ScrollViewer>();
                    // The panel's Background follows the found ScrollViewer's Background through
                    // this binding.
                    var bind = new Binding("Background") { Source = _ScrollOwner };
                    this.SetBinding(VirtualizingGroupPanel.BackgroundProperty, bind);
                }
                return _ScrollOwner;
            }
        }

        /// <summary>
        /// Works on any element below the panel, since the property value inherits down the tree.
        /// </summary>
        public static VirtualizingGroupPanel GetVirtualizingOwner(DependencyObject obj)
        {
            return (VirtualizingGroupPanel)obj.GetValue(VirtualizingOwnerProperty);
        }

        public static readonly DependencyProperty VirtualizingOwnerProperty = DependencyProperty.RegisterAttached("VirtualizingOwner", typeof(VirtualizingGroupPanel), typeof(VirtualizingGroupPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Receives scroll updates from OnUpdateScrollInfoToChild and is re-measured on ItemWidth
        /// changes; this class only reads the list and never adds to it.
        /// </summary>
        List<IGroupVirtualizingChildPanel> _childPanels = new List<IGroupVirtualizingChildPanel>();

        public List<IGroupVirtualizingChildPanel> ChildPanels
        {
            get { return _childPanels; }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double y = 0;
            VisibleRangeIndex visible = GetVisibleRange();            

            ItemsControl ownerControl = ItemsControl.GetItemsOwner(this);

            foreach (UIElement child in InternalChildren)
            {
                double x = 0;
                double q = y;

                // A GroupItem is positioned by where its group's first item sits in the flat item
                // list, at 24 units per item, regardless of the children before it. For example, a
                // group whose first item is item 10 gets its top at 240.
                var dp = child as GroupItem;
                if (dp != null)
                {
                    var viewgroup = dp.DataContext as CollectionViewGroup;
                    if (viewgroup != null)
                    {                        
                        int idx = ownerControl.Items.IndexOf(viewgroup.Items[0]);
                        child.Arrange(new Rect(x, idx * 24, finalSize.Width, child.DesiredSize.Height));
                    }                    
                }
                else
                {
                    // Other children are stacked in child order using their measured heights;
                    // GroupItems do not advance this running offset.
                    child.Arrange(new Rect(x, q, finalSize.Width, child.DesiredSize.Height));
                    y += child.DesiredSize.Height;
                }
            }

            return finalSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            double height = 0;

            bool isGrouping = false;

            ItemsControl ownerControl = ItemsControl.GetItemsOwner(this);
            if (ownerControl != null)
            {
                if (ownerControl.IsGrouping)
                {
                    isGrouping = true;
                    // With grouping the height comes from the item count alone, so 50 items report
                    // 1200 whatever the realized GroupItems measure. This matches the 24-per-item
                    // offsets that ArrangeOverride uses.
                    height = ownerControl.Items.Count * 24;
                }
            }

            foreach (UIElement child in InternalChildren)
            {                
                child.Measure(availableSize);
                // Without grouping the height is the sum of the realized children, so it changes
                // as containers are realized and removed.
                if (!isGrouping)
                {
                    height += child.DesiredSize.Height;
                }
            }

            double width = 0;
            // double.Equals, unlike ==, treats NaN as equal to NaN, so an ItemWidth of NaN falls
            // back to a width of 200.
            if (this.ItemWidth.Equals(double.NaN))
            {
                width = 200;
            }
            else width = this.ItemWidth;

            return new Size(width, height);
        }

        public Size ScrollingOffset
        {
            get { return _ScrollingOffset; }
            set { _ScrollingOffset = value; }
        }

        Size _ScrollingOffset = new Size(10,10);
        protected void UpdateItems()
        {
            this.GenerateItems();
        }

        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            base.OnItemsChanged(sender, args);
            switch (args.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    {
                        
                        // An Offset of 0 means the position names an existing realized container,
                        // so the new child goes at that index; any other offset puts it right
                        // after that container.
                        GeneratorPosition position = args.Position;
                        int itemIndex = this.ItemContainerGenerator.IndexFromGeneratorPosition(position);
                        int childIndex = (position.Offset == 0) ? position.Index : position.Index + 1;

                        bool newlyRealized = false;
                        // Only one container is generated for the added item, and only if it was
                        // not realized before. The break leaves the whole switch and disposes the
                        // generator scope on the way out.
                        using (IDisposable disposable = this.ItemContainerGenerator.StartAt(position, GeneratorDirection.Forward, true))
                        {
                            UIElement child = this.ItemContainerGenerator.GenerateNext(out newlyRealized) as UIElement;
                            if (!newlyRealized)
                                break;

                            if (childIndex >= this.InternalChildren.Count)
                                this.AddInternalChild(child);
                            else
                                this.InsertInternalChild(childIndex, child);

                            this.ItemContainerGenerator.PrepareItemContainer(child);
                        }
                    }
                    break;
                // Move and Replace leave the realized children as they are.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    try
                    {
                        if (args.ItemUICount > 0)
                        {
                        // The generator has already dropped the containers, so the same number of
                        // children is removed at that position to keep both aligned; the regenerate then refills
                        // the visible range. Any exception from the removal is swallowed.
                        if (this.InternalChildren.Count > 0 && (args.Position.Index <= this.InternalChildren.Count))
                        {
                            this.RemoveInternalChildRange(args.Position.Index, args.ItemUICount);

                            this.InvalidateArrange();

                            UpdateItems();
                            }
                        }
                    }
                    catch { }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // A reset regenerates containers for the current visible range through
                    // GenerateItems.
                    UpdateItems();
                    break;

            }
        }

        private void CleanUpAllItems()
        {
            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;

            if (children.Count == 0)
                return;

            // The generator's containers are released before the children are removed, so both
            // stay in step. With no children the method returns before touching the generator.
            generator.RemoveAll();
            this.RemoveInternalChildRange(0, children.Count);
        }

        public void UpdateScrollInfo()
        {
            // pt is the viewport's top-left corner in panel coordinates. The four checks return
            // early when the two do not overlap: when the viewport lies wholly right of or below
            // the panel, or when the panel starts more than a viewport width or height past the
            // viewport's left or top edge.
            Point pt = ScrollOwner.TranslatePoint(new Point(), this);
            if (pt.X > this.ActualWidth)
            {
                return;
            }

            if (pt.Y > this.ActualHeight)
            {
                return;
            }

            if ((-pt.X) > ScrollOwner.ViewportWidth)
            {
                return;
            }
            if ((-pt.Y) > ScrollOwner.ViewportHeight)
            {
                return;
            }

            // After realizing, a re-measure updates the reported height, and the child panels are
            // handed the same scroll owner.
            GenerateItems();
            this.InvalidateMeasure();

            OnUpdateScrollInfoToChild();
        }
        
        /// <summary>
        /// First and last group indexes holding at least one item of the visible range. They are
        /// rebuilt on every grouped GenerateItems call, and -1 means no group was found.
        /// </summary>
        int groupStartIndex = -1;
        int groupEndIndex = -1;
        protected void GenerateItems()
        {
            ItemsControl ownerControl = ItemsControl.GetItemsOwner(this);

            if (ownerControl != null)
            {
                if (ownerControl.IsGrouping == false)
                {
                    VisibleRangeIndex visible = GetVisibleRange();

                    UIElementCollection children = this.InternalChildren;
                    IItemContainerGenerator generator = this.ItemContainerGenerator;
                    if (generator != null)
                    {
                        // The generator position of the first visible item gives the child index
                        // where realized containers begin, using the same Offset rule as in
                        // OnItemsChanged.
                        GeneratorPosition p = generator.GeneratorPositionFromIndex(visible.FirstIndex);
                        int childIndex = p.Offset == 0 ? p.Index : p.Index + 1;
                        // Walking forward from that position, each item of the inclusive range is
                        // generated; an already realized item returns its existing container with
                        // newlyRealized false and is left in place.
                        using (generator.StartAt(p, System.Windows.Controls.Primitives.GeneratorDirection.Forward, true))
                        {
                            for (int i = visible.FirstIndex; i <= visible.LastIndex; i++)
                            {
                                bool newlyRealized = false;
                                var child = generator.GenerateNext(out newlyRealized) as UIElement;
                                if (newlyRealized)
                                {
                                    if (children != null)
                                    {
                                        if (childIndex >= children.Count)
                                        {
                                            this.AddInternalChild(child);
                                        }
                                        else
                                        {
                                            this.InsertInternalChild(childIndex, child);
                                        }
                                        generator.PrepareItemContainer(child);
                                    }
                                }
                                // childIndex advances for existing and new containers alike. For
                                // visible items 10..30 with only 12..20 realized, items 10 and 11
                                // are inserted in front of them and 21..30 after them.
                                childIndex++;
                            }
                        }
                    }
                    // Containers outside the range are removed afterwards, so the realized set
                    // ends up matching the visible range.
                    CleanUpOutRange(visible.FirstIndex, visible.LastIndex);
                }
                else
                {
                    groupStartIndex = -1;
                    groupEndIndex = -1;

                    VisibleRangeIndex visible = GetVisibleRange();

                    UIElementCollection children = this.InternalChildren;
                    IItemContainerGenerator generator = this.ItemContainerGenerator;

                    ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);

                    if (generator != null && itemsControl != null && itemsControl.Items != null && itemsControl.Items.Groups != null)
                    {
                        // A group is counted when any item of the visible range belongs to it.
                        // Since groups are enumerated in order, the first hit sets groupStartIndex
                        // and each later hit moves groupEndIndex, so items 15..38 spanning groups
                        // 2 and 3 give 2 and 3.
                        foreach (CollectionViewGroup viewgroup in itemsControl.Items.Groups)
                        {
                            for (int i = visible.FirstIndex; i <= visible.LastIndex; i++)
                            {
                                int index = viewgroup.Items.IndexOf(itemsControl.Items[i]);
                                if (index == -1)
                                {
                                    continue;
                                }
                                int groupItemSourceIndex = itemsControl.Items.Groups.IndexOf(viewgroup);
                                if (groupStartIndex == -1)
                                {
                                    groupStartIndex = groupItemSourceIndex;
                                }
                                groupEndIndex = groupItemSourceIndex;
                                break;
                            }
                        }

                        // With grouping the generator produces GroupItems indexed by group, so the
                        // group range is realized the same way the ungrouped branch realizes
                        // items.
                        GeneratorPosition p = generator.GeneratorPositionFromIndex(groupStartIndex);
                        int childIndex = p.Offset == 0 ? p.Index : p.Index + 1;
                        using (generator.StartAt(p, System.Windows.Controls.Primitives.GeneratorDirection.Forward, true))
                        {
                            if (groupStartIndex != -1 && groupEndIndex != -1)
                            {
                                for (int i = groupStartIndex; i <= groupEndIndex; i++)
                                {
                                    bool newlyRealized = false;
                                    var child = generator.GenerateNext(out newlyRealized) as UIElement;
                                    if (newlyRealized)
                                    {
                                        if (children != null)
                                        {
                                            if (childIndex >= children.Count)
                                            {
                                                this.AddInternalChild(child);
                                            }
                                            else
                                            {
                                                this.InsertInternalChild(childIndex, child);
                                            }
                                            generator.PrepareItemContainer(child);
                                        }
                                    }
                                    childIndex++;
                                }
                            }
                        }
                    }

                    // Cleanup runs only when some group was found. The panel is then re-arranged
                    // so that the GroupItems move to their rows.
                    if ((groupStartIndex != -1 && groupEndIndex != -1))
                        CleanUpOutRange(visible.FirstIndex, visible.LastIndex);

                    this.InvalidateArrange();
                }
            }
        }
        
        /// <summary>
        /// Removes realized group containers whose group has no item in firstIndex..lastIndex. It
        /// walks backwards so removing a child does not shift the indices still to be checked. In
        /// the ungrouped case, containers whose item index lies outside that range are removed.
        /// </summary>
        protected virtual void CleanUpOutRange(int firstIndex, int lastIndex)
        {
            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
            
            VisibleRangeIndex visible = this.GetVisibleRange();

            if (children != null)
            {
                if (generator != null)
                {
                    if (itemsControl != null)
                    {
                        for (int childIndex = children.Count - 1; childIndex >= 0; childIndex--)
                        {
                            bool inCacheRange = false;
                            UIElement child = children[childIndex];
                            var groupItem = child as GroupItem;
                            if (groupItem != null)
                            {
                                var viewgroup = groupItem.DataContext as CollectionViewGroup;
                                if (viewgroup != null)
                                {
                                    for (int i = firstIndex; i <= lastIndex; i++)
                                    {
                                        int index = viewgroup.Items.IndexOf(itemsControl.Items[i]);
                                        if (index == -1)
                                        {
                                            continue;
                                        }
                                        inCacheRange = true;
                                        break;
                                    }
                                    if (inCacheRange == false)
                                    {
                                        try
                                        {
                                            // The position names the childIndex-th realized
                                            // container, which relies on the children staying in
                                            // the same order as the generator's realized
                                            // containers. A result of -1 means it maps to no item,
                                            // and nothing is removed.
                                            var removeGenPos = new GeneratorPosition(childIndex, 0);
                                            if (removeGenPos.Index < 0)
                                            {
                                                removeGenPos.Index = 0;
                                                removeGenPos.Offset = 0;
                                            }
                                            int _childIndex = generator.IndexFromGeneratorPosition(removeGenPos);
                                            if (_childIndex != -1)
                                            {
                                                // The generator entry and the child are removed
                                                // together, keeping both aligned for the remaining
                                                // iterations. Any exception here is swallowed and
                                                // that child stays.
                                                generator.Remove(removeGenPos, 1);
                                                this.RemoveInternalChildRange(childIndex, 1);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            else if (!itemsControl.IsGrouping)
                            {
                                // A child that is not a GroupItem is only removed when the owner
                                // is not grouping, and only if its item index lies outside the
                                // inclusive range.
                                var childGenPos = new GeneratorPosition(childIndex, 0);
                                int itemIndex = generator.IndexFromGeneratorPosition(childGenPos);
                                if (itemIndex != -1 && (itemIndex < firstIndex || itemIndex > lastIndex))
                                {
                                    generator.Remove(childGenPos, 1);
                                    this.RemoveInternalChildRange(childIndex, 1);
                                }
                            }
                        }
                    }
                }
            }
        }

        protected VisibleRangeIndex GetVisibleRange()
        {
            // Without a ScrollViewer the default range 0..0 is returned, which still names item 0.
            if (ScrollOwner != null)
            {
                // Mapping the viewport origin into panel coordinates makes the rectangle's Top
                // equal to how far the panel is scrolled past the viewport's top.
                Point ptInScrollOwner = this.ScrollOwner.TranslatePoint(new Point(), this);

                Rect visibleRect = new Rect(
                                                                    ptInScrollOwner.X, ptInScrollOwner.Y,
                                                                    this.ScrollOwner.ViewportWidth, this.ScrollOwner.ViewportHeight
                                                                    );
                
                // Only vertical orientation is handled; any other orientation throws
                // NotSupportedException.
                if (this.Orientation == Orientation.Vertical)
                {
                    return GetVisibleRangeByVertical(visibleRect);
                }
                else
                    throw new NotSupportedException("이 패널은 Vertical Orientation 만 제공하고 있습니다. 추후 시간이 된다면 Horizontal 제공 가능.");
            }
            else
                return new VisibleRangeIndex();
        }
        
        VisibleRangeIndex GetVisibleRangeByVertical(Rect visibleRect)
        {
            VisibleRangeIndex result = new VisibleRangeIndex();

            ItemsControl owner = ItemsControl.GetItemsOwner(this);

            if (owner != null)
            {
                if (owner.IsGrouping == false)
                {
                    // The column count is the viewport width divided by ItemWidth, truncated and
                    // raised to at least 1.
                    _cols = Math.Max((int)(visibleRect.Width / this.ItemWidth), 0);
                    if (_cols == 0) _cols = 1;
                    
                        // Rows are 24 units tall, so a top of 480 and a bottom of 780 give first
                        // 20 and last ceil(32.5) = 33.
                        int first = Math.Max(0, (int)Math.Truncate(visibleRect.Top / 24d));

                        int last = Math.Max(0, (int)Math.Ceiling(visibleRect.Bottom / 24d));

                    _rows = Math.Max(last - first, 0);
                    result.FirstIndex = first;
                    // LastIndex lies rows times columns items past first, inclusive: 13 rows by 2
                    // columns gives 20 + 26 = 46. It is then clamped to Items.Count - 1, so 40
                    // items give 39, and an empty list gives -1, which leaves the loops in
                    // GenerateItems empty.
                    result.LastIndex = result.FirstIndex + (_rows * _cols);

                    if (result.LastIndex >= owner.Items.Count)
                    {
                        result.LastIndex = owner.Items.Count - 1;
                    }

                    _totalRows = owner.Items.Count;

                    return result;
                }
                else
                {
                    _cols = Math.Max((int)(visibleRect.Width / this.ItemWidth), 0);
                    if (_cols == 0) _cols = 1;

                    // The grouped range adds five rows of margin above and below. A top of 480 and
                    // a bottom of 780 give 15 and 38, so 23 rows, and with one column LastIndex is
                    // 38.
                    int first = Math.Max(0, (int)Math.Truncate(visibleRect.Top / 24d)) - 5;
                    if (first < 0) first = 0;

                    int last = Math.Max(0, (int)Math.Ceiling(visibleRect.Bottom / 24d)) + 5;
                    // last is clamped before rows are counted, so near the end of the list the
                    // lower margin shrinks rather than running past the last item.
                    if (last > owner.Items.Count - 1)
                        last = owner.Items.Count - 1;

                    _rows = Math.Max(last - first, 0);
                    result.FirstIndex = first;
                    result.LastIndex = result.FirstIndex + (_rows * _cols);

                    int itemsCount = 0;
                    if (owner.Items != null)
                    {
                        itemsCount = owner.Items.Count;
                        // A second clamp is still needed because several columns multiply the row
                        // span past the clamped last.
                        if (result.LastIndex >= itemsCount)
                        {
                            result.LastIndex = itemsCount - 1;
                        }

                        _totalRows = itemsCount;
                    }
                    else
                    {
                        // With no Items collection the range collapses to 0..0 and the item count
                        // to 0.
                        result.FirstIndex = 0;
                        result.LastIndex = 0;
                        _totalRows = 0;
                    }

                    return result;
                }
            }
            else return result;
        }

        public void OnUpdateScrollInfoToChild()
        {
           // Passes this panel's ScrollViewer to every panel in ChildPanels, in list order.
           foreach (var childPanel in ChildPanels)
            {
                childPanel.UpdateScrollInfo(this.ScrollOwner);
            }
        }
    }
}
