/*
 * Lists the 24 hours of a day and turns a left-button press and release over them into routed
 * events. The press records the hour under the pointer and captures the mouse, so the release
 * still arrives here when it happens outside the ruler. The release looks up the hour under the
 * pointer again. The same hour, or no hour, raises a click with the pressed hour as the source. A
 * different hour raises a drag whose argument spans both hours, whichever order they were crossed
 * in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Times of a drag over the time ruler, passed as the source of the TimeRulerDragging event.
    /// </summary>
    public class TimeRulerDraggindArg
    {
        public int StartHour { get; set; }
        public int StartMinute { get; set; }
        public int EndHour { get; set; }
        public int EndMiniute { get; set; }
    }

    /// <summary>
    /// The hour column beside the week and day views (PART_TimeRuler): one TimeRulerHour for each hour
    /// of the day. A click on an hour raises TimeRulerHourClicked with that hour as source; a drag over
    /// several hours raises TimeRulerDragging with the dragged hours.
    /// </summary>
    public class TimeRuler : ItemsControl, IDisposable
    {
        public static readonly RoutedEvent TimeRulerHourClickedEvent =
            EventManager.RegisterRoutedEvent("TimeRulerHourClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TimeRuler));
        public static readonly RoutedEvent TimeRulerDraggingEvent =
            EventManager.RegisterRoutedEvent("TimeRulerDragging", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TimeRuler));

        /// <summary>
        /// This is the hour under the last press. It is null when no drag is in progress or when
        /// the press missed every hour.
        /// </summary>
        private TimeRulerHour _DragStart;

        public TimeRuler()
        {
            for (int hour = 0; hour < 24; hour++)
            {
                TimeRulerHour item = new TimeRulerHour();
                item.RealHour = hour;
                item.Hour = hour.ToString();
                // Only hour 0 is flagged as the first hour.
                item.IsFirstHour = hour == 0;
                Items.Add(item);
            }
        }

        public event RoutedEventHandler TimeRulerHourClicked
        {
            add { AddHandler(TimeRulerHourClickedEvent, value); }
            remove { RemoveHandler(TimeRulerHourClickedEvent, value); }
        }

        public event RoutedEventHandler TimeRulerDragging
        {
            add { AddHandler(TimeRulerDraggingEvent, value); }
            remove { RemoveHandler(TimeRulerDraggingEvent, value); }
        }

        /// <summary>
        /// Walks up the visual parents from the hit element until it reaches a TimeRulerHour. It
        /// returns null when the walk stops at the ruler itself or runs off the top of the tree.
        /// </summary>
        private TimeRulerHour HourAt(object source)
        {
            DependencyObject o = source as DependencyObject;
            while (o != null && !(o is TimeRulerHour) && o != this)
                o = VisualTreeHelper.GetParent(o);
            return o as TimeRulerHour;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            _DragStart = HourAt(e.OriginalSource);
            if (_DragStart != null)
                CaptureMouse();
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            TimeRulerHour start = _DragStart;
            // The field is cleared first, so a later release without a new press does nothing.
            _DragStart = null;
            if (IsMouseCaptured)
                ReleaseMouseCapture();
            if (start == null || !start.RealHour.HasValue)
                return;
            // With the mouse captured, the release point can lie outside the ruler. The hit test
            // then finds no hour, and the event becomes a click on the start hour.
            TimeRulerHour end = HourAt(InputHitTest(e.GetPosition(this)));
            if (end == null || end == start || !end.RealHour.HasValue)
            {
                RaiseEvent(new RoutedEventArgs(TimeRulerHourClickedEvent, start));
                return;
            }
            // For example, a press on 14 and a release on 9 give first 9 and last 14, so the
            // argument runs from 9:00 to 14:59.
            int first = Math.Min(start.RealHour.Value, end.RealHour.Value);
            int last = Math.Max(start.RealHour.Value, end.RealHour.Value);
            TimeRulerDraggindArg arg = new TimeRulerDraggindArg();
            arg.StartHour = first;
            arg.StartMinute = 0;
            arg.EndHour = last;
            arg.EndMiniute = 59;
            RaiseEvent(new RoutedEventArgs(TimeRulerDraggingEvent, arg));
        }

        /// <summary>
        /// Drops any pending drag and removes every hour item, which leaves the ruler empty.
        /// </summary>
        public void Dispose()
        {
            _DragStart = null;
            Items.Clear();
        }
    }
}
