/*
 * A list box item for timetable cells that turns mouse gestures into three bubbling routed events,
 * so containers can handle them in one place. A left click on the optional Part_CopyBox rectangle
 * raises CopySourceSelected. Each left-button release anywhere in the item raises
 * MoveCellSelected. Moving with the left button held more than iMoveDifLength pixels from the
 * press point raises DataCellSelected. The press point is stored by the preview down handler and
 * read by the preview move handler, so the drag test relies on that order. The item's IsSelected
 * is bound to the data item's IsSelected property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace CalleVex.Widget.Timetable.Controls
{
    [TemplatePart(Name = "Part_CopyBox", Type = typeof(Rectangle))]
    public class TimetableItem : ListBoxItem
    {
        /// <summary>
        /// Bubble routing lets an ancestor, such as the hosting list, handle these events for every
        /// item with a single handler.
        /// </summary>
        public static readonly RoutedEvent DataCellSelectedEvent = EventManager.RegisterRoutedEvent(
            "DataCellSelected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TimetableItem));
        public static readonly RoutedEvent MoveCellSelectedEvent = EventManager.RegisterRoutedEvent(
            "MoveCellSelected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TimetableItem));
        public static readonly RoutedEvent CopySourceSelectedEvent = EventManager.RegisterRoutedEvent(
            "CopySourceSelected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TimetableItem));

        public event RoutedEventHandler DataCellSelected
        {
            add { AddHandler(DataCellSelectedEvent, value); }
            remove { RemoveHandler(DataCellSelectedEvent, value); }
        }
        public event RoutedEventHandler MoveCellSelected
        {
            add { AddHandler(MoveCellSelectedEvent, value); }
            remove { RemoveHandler(MoveCellSelectedEvent, value); }
        }
        public event RoutedEventHandler CopySourceSelected
        {
            add { AddHandler(CopySourceSelectedEvent, value); }
            remove { RemoveHandler(CopySourceSelectedEvent, value); }
        }
        /// <summary>
        /// Stays null when the template has no Part_CopyBox rectangle; CopySourceSelected is then
        /// never raised.
        /// </summary>
        private Rectangle ui_Copybox;
        private Point ptDown;
        private Point ptMove;
        /// <summary>
        /// Drag threshold in device-independent pixels. The movement must exceed it, so a move of
        /// exactly 5 on both axes does not count.
        /// </summary>
        private int iMoveDifLength = 5;


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ui_Copybox = Template.FindName("Part_CopyBox", this) as Rectangle;

            if (ui_Copybox != null)
            {
                // The handler is attached only when the part was found, so templates without the
                // rectangle still work.
                ui_Copybox.MouseLeftButtonDown += ui_Copybox_MouseLeftButtonDown;
            }
        }

        private void ui_Copybox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This comes from the rectangle's own bubbling button-down, which arrives after the
            // item's preview handlers have already recorded the press point.
            RaiseEvent(new RoutedEventArgs(CopySourceSelectedEvent));
        }

        protected override void OnInitialized(EventArgs e)
        {

            base.OnInitialized(e);
            // Preview (tunneling) events reach the item before its child elements, so the item
            // sees presses, moves and releases even when a child handles them.
            this.PreviewMouseMove += TimetableItem_PreviewMouseMove;
            this.PreviewMouseLeftButtonDown += TimetableItem_PreviewMouseLeftButtonDown;
            this.PreviewMouseLeftButtonUp += TimetableItem_PreviewMouseLeftButtonUp;

            // The path is resolved against the item's DataContext, so selection follows the
            // IsSelected property of the bound data object.
            SetBinding(ListBoxItem.IsSelectedProperty, "IsSelected");
        }


        void TimetableItem_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Raised on every release inside the item, whether or not a drag happened.
            RaiseEvent(new RoutedEventArgs(MoveCellSelectedEvent));
        }

        void TimetableItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ptDown = e.GetPosition(this);
        }

        private void TimetableItem_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                bool isMoveClass = false;
                ptMove = e.GetPosition(this);
                double dx = ptMove.X - ptDown.X;
                double dy = ptMove.Y - ptDown.Y;
                if (dx < 0)
                {
                    dx = -dx;
                }
                if (dy < 0)
                {
                    dy = -dy;
                }

                // Example: press at (10,10) and move to (13,17) gives dx 3 and dy 7; 7 > 5, so the
                // move counts. A move to (15,15) gives 5 and 5 and raises nothing.
                if (dx > iMoveDifLength)
                {
                    isMoveClass = true;
                }
                if (dy > iMoveDifLength)
                {
                    isMoveClass = true;
                }

                if (isMoveClass)
                {
                    // Raised again on every further move past the threshold while the button stays
                    // down.
                    RaiseEvent(new RoutedEventArgs(DataCellSelectedEvent));
                }
            }
        }
    }
}
