using System;
using System.Windows;
using System.Windows.Threading;

namespace CalleVex.Widget.ImageEditor.CustomControl.Panel3DLib
{
    /// <summary>
    /// The thumbnail strip of an effect's menu, in its plainest form: the children stand in a
    /// row from the front item on; MoveItems turns the row by whole items and raises MoveItemEnd
    /// once the move's time has passed.
    /// </summary>
    public class Panel3D : LogicalPanel
    {
        public static readonly RoutedEvent MoveItemEndEvent =
            EventManager.RegisterRoutedEvent("MoveItemEnd", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Panel3D));

        private int _frontIndex;
        private DispatcherTimer _moveTimer;

        public event RoutedEventHandler MoveItemEnd
        {
            add { AddHandler(MoveItemEndEvent, value); }
            remove { RemoveHandler(MoveItemEndEvent, value); }
        }

        /// <summary>
        /// Whether a move is still running.
        /// </summary>
        public bool IsMovingItems
        {
            get { return _moveTimer != null; }
        }

        /// <summary>
        /// Index of the item at the front of the row.
        /// </summary>
        public int FrontIndex
        {
            get { return _frontIndex; }
        }

        /// <summary>
        /// Turns the row by <paramref name="count"/> items, forward (towards later items) or back,
        /// wrapping at the ends.
        /// </summary>
        public void MoveItems(int count, bool forward, TimeSpan duration)
        {
            int total = InternalChildren.Count;
            if (total == 0 || IsMovingItems)
                return;
            int step = forward ? count : -count;
            _frontIndex = ((_frontIndex + step) % total + total) % total;
            InvalidateArrange();

            _moveTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher) { Interval = duration };
            _moveTimer.Tick += MoveTimer_Tick;
            _moveTimer.Start();
        }

        /// <summary>
        /// Stops a running move before the panel is dropped.
        /// </summary>
        public void ReleaseEvent()
        {
            if (_moveTimer != null)
            {
                _moveTimer.Stop();
                _moveTimer.Tick -= MoveTimer_Tick;
                _moveTimer = null;
            }
        }

        private void MoveTimer_Tick(object sender, EventArgs e)
        {
            ReleaseEvent();
            RaiseEvent(new RoutedEventArgs(MoveItemEndEvent, this));
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Size desired = new Size();
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(availableSize);
                desired.Width += child.DesiredSize.Width;
                desired.Height = Math.Max(desired.Height, child.DesiredSize.Height);
            }
            if (!double.IsInfinity(availableSize.Width))
                desired.Width = Math.Min(desired.Width, availableSize.Width);
            return desired;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            int total = InternalChildren.Count;
            double x = 0;
            for (int i = 0; i < total; i++)
            {
                UIElement child = InternalChildren[(_frontIndex + i) % total];
                child.Arrange(new Rect(new Point(x, 0), new Size(child.DesiredSize.Width, finalSize.Height)));
                x += child.DesiredSize.Width;
            }
            return finalSize;
        }
    }
}
