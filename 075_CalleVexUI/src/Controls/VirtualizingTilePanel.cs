/*
 * Virtualising tile panel. Measure finds the number of tiles per row from the width and reports
 * the resulting extent to the ScrollViewer. It then creates containers only for the item range
 * between the vertical offset and the bottom of the view, and CleanUp drops all others. Arrange
 * places each live container at its item's cell in full-extent coordinates. The RenderTransform,
 * moved to minus the offset, slides the whole panel so that the cells in view show.
 * SetVerticalOffset clamps the offset, moves the transform and remeasures so that the live range
 * follows. Horizontal scrolling never moves.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Items panel that lays its items out as tiles of ItemWidth x ItemHeight, row by row, and
    /// makes containers only for the rows in view. It scrolls itself (IScrollInfo) by pixels.
    /// </summary>
    public class VirtualizingTilePanel : VirtualizingPanel, IScrollInfo
    {
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register("ItemWidth", typeof(double), typeof(VirtualizingTilePanel),
            new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register("ItemHeight", typeof(double), typeof(VirtualizingTilePanel),
            new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        private readonly TranslateTransform _trans = new TranslateTransform();
        private Size _extent = new Size(0, 0);
        private Size _viewport = new Size(0, 0);
        private Point _offset;

        public VirtualizingTilePanel()
        {
            RenderTransform = _trans;
        }

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        /// <summary>
        /// Example: width 350 with ItemWidth 100 gives 3 per row; width 50 still gives 1; an
        /// infinite width gives 1.
        /// </summary>
        private int ItemsPerRow(double width)
        {
            if (double.IsInfinity(width) || ItemWidth <= 0)
                return 1;
            return Math.Max(1, (int)Math.Floor(width / ItemWidth));
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            ItemsControl owner = ItemsControl.GetItemsOwner(this);
            int count = owner != null ? owner.Items.Count : 0;
            int perRow = ItemsPerRow(availableSize.Width);
            // Ceiling division: 10 items at 3 per row give 4 rows.
            int rows = (count + perRow - 1) / perRow;

            Size extent = new Size(perRow * ItemWidth, rows * ItemHeight);
            UpdateScrollInfo(availableSize, extent);

            // Example: offset 250, ItemHeight 100 and 3 per row put the first item at row 2, index
            // 6.
            int first = Math.Min(count, (int)Math.Floor(_offset.Y / ItemHeight) * perRow);
            double viewHeight = double.IsInfinity(availableSize.Height) ? extent.Height : availableSize.Height;
            // With a view height of 300, (250+300)/100 rounds up to 6 rows, giving index 17, which
            // is clamped to count-1. An infinite height realises everything from first to the end.
            int last = Math.Min(count - 1, (int)Math.Ceiling((_offset.Y + viewHeight) / ItemHeight) * perRow - 1);

            IItemContainerGenerator generator = ItemContainerGenerator;
            if (generator != null && count > 0 && last >= first)
            {
                GeneratorPosition start = generator.GeneratorPositionFromIndex(first);
                // Offset 0 means the position names an existing container; otherwise new ones go
                // after the child at Index.
                int childIndex = start.Offset == 0 ? start.Index : start.Index + 1;
                // Passing true lets generation start at a container that already exists instead of
                // skipping it.
                using (generator.StartAt(start, GeneratorDirection.Forward, true))
                {
                    for (int i = first; i <= last; i++, childIndex++)
                    {
                        bool isNew;
                        UIElement child = generator.GenerateNext(out isNew) as UIElement;
                        if (child == null)
                            break;
                        // Existing containers are already among the children; only new ones are
                        // inserted, at childIndex, so the children stay in item order.
                        if (isNew)
                        {
                            if (childIndex >= InternalChildren.Count)
                                AddInternalChild(child);
                            else
                                InsertInternalChild(childIndex, child);
                            generator.PrepareItemContainer(child);
                        }
                        // Every tile is measured at exactly the tile size.
                        child.Measure(new Size(ItemWidth, ItemHeight));
                    }
                }
            }
            // With no items, first is 0 and last is -1, so every container is removed.
            CleanUp(first, last);

            // Takes the available size where it is finite and the extent where it is infinite.
            return new Size(double.IsInfinity(availableSize.Width) ? extent.Width : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? extent.Height : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            IItemContainerGenerator generator = ItemContainerGenerator;
            int perRow = ItemsPerRow(finalSize.Width);
            for (int i = 0; i < InternalChildren.Count; i++)
            {
                UIElement child = InternalChildren[i];
                // The item index is used rather than the child index, because the children hold
                // only the live range.
                int index = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
                child.Arrange(new Rect((index % perRow) * ItemWidth, (index / perRow) * ItemHeight, ItemWidth, ItemHeight));
            }
            return finalSize;
        }

        private void CleanUp(int first, int last)
        {
            IItemContainerGenerator generator = ItemContainerGenerator;
            // Walking backwards keeps the removals from shifting children that are not yet
            // visited.
            for (int i = InternalChildren.Count - 1; i >= 0; i--)
            {
                GeneratorPosition position = new GeneratorPosition(i, 0);
                int index = generator.IndexFromGeneratorPosition(position);
                if (index < first || index > last)
                {
                    // The generator and the children are trimmed together so that their positions
                    // stay aligned.
                    generator.Remove(position, 1);
                    RemoveInternalChildRange(i, 1);
                }
            }
        }

        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    // Drops the containers at the generator's position for these actions; other
                    // actions are not handled here.
                    RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    break;
            }
        }

        private void UpdateScrollInfo(Size availableSize, Size extent)
        {
            // Invalidates only on a real change, so a remeasure does not keep re-triggering the
            // ScrollViewer.
            if (extent != _extent || availableSize != _viewport)
            {
                _extent = extent;
                _viewport = availableSize;
                if (ScrollOwner != null)
                    ScrollOwner.InvalidateScrollInfo();
            }
        }

        #region IScrollInfo

        public bool CanHorizontallyScroll { get; set; }

        public bool CanVerticallyScroll { get; set; }

        public double ExtentHeight { get { return _extent.Height; } }

        public double ExtentWidth { get { return _extent.Width; } }

        public double HorizontalOffset { get { return _offset.X; } }

        public double VerticalOffset { get { return _offset.Y; } }

        public double ViewportHeight { get { return _viewport.Height; } }

        public double ViewportWidth { get { return _viewport.Width; } }

        public ScrollViewer ScrollOwner { get; set; }

        /// <summary>
        /// Line and wheel steps are 10 pixels; page steps are one viewport height.
        /// </summary>
        public void LineUp() { SetVerticalOffset(VerticalOffset - 10); }

        public void LineDown() { SetVerticalOffset(VerticalOffset + 10); }

        public void LineLeft() { }

        public void LineRight() { }

        public void PageUp() { SetVerticalOffset(VerticalOffset - _viewport.Height); }

        public void PageDown() { SetVerticalOffset(VerticalOffset + _viewport.Height); }

        public void PageLeft() { }

        public void PageRight() { }

        public void MouseWheelUp() { SetVerticalOffset(VerticalOffset - 10); }

        public void MouseWheelDown() { SetVerticalOffset(VerticalOffset + 10); }

        public void MouseWheelLeft() { }

        public void MouseWheelRight() { }

        public void SetHorizontalOffset(double offset) { }

        public void SetVerticalOffset(double offset)
        {
            // Example: offset 900 with viewport 300 and extent 1000 gives 700. A viewport at least
            // as tall as the extent, or a negative offset, gives 0.
            if (offset < 0 || _viewport.Height >= _extent.Height)
                offset = 0;
            else if (offset + _viewport.Height >= _extent.Height)
                offset = _extent.Height - _viewport.Height;
            _offset.Y = offset;
            // A negative translation moves the content up by the scrolled distance.
            _trans.Y = -offset;
            if (ScrollOwner != null)
                ScrollOwner.InvalidateScrollInfo();
            // Remeasures so that the rows now in view get containers.
            InvalidateMeasure();
        }

        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            // Returns the rectangle unchanged, so bringing an item into view does not move the
            // offset.
            return rectangle;
        }

        #endregion
    }
}
