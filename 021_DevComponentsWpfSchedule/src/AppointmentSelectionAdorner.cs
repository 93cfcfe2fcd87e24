/*
 * Draws a selection outline and small resize handles over a selected appointment view, and turns
 * mouse drags on it into changes of the appointment's start and end times. OnRender draws the
 * outline and stores the handle rectangles in four bounds fields. With no button pressed,
 * OnMouseMove tests the pointer against those bounds to pick a resize direction and cursor. With
 * the left button held, it either resizes in that direction or, once HandleMouseLeftButtonDown has
 * captured the mouse and started a move, shifts the appointment by half-hour steps in week view or
 * by whole days in month view. Losing mouse capture reports the move or resize and ends the move,
 * Escape restores the start time saved when the move began, and second presses of either button
 * become this adorner's own double-click events, which are also forwarded to the adorned view.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DevComponents.WpfSchedule.Model;
using System.Windows.Media.Animation;
using Adorners = System.Windows.Documents;

namespace DevComponents.WpfSchedule
{
	/// <summary>
	/// Adorner over one AppointmentView; members fetch that view by casting AdornedElement, so most
	/// drawing and drag code does nothing view-specific when the element is another type.
	/// </summary>
	public class AppointmentSelectionAdorner : Adorner
	{
		/// <summary>
		/// Outline pen; AffectsRender makes any change redraw the adorner. OnInitialized binds it
		/// to a theme resource, and OnRender falls back to a 2-pixel black pen when it is null.
		/// </summary>
		public static readonly DependencyProperty SelectionPenProperty = DependencyProperty.Register("SelectionPen", typeof(Pen), typeof(AppointmentSelectionAdorner), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
		/// <summary>
		/// Fill of the resize handle boxes; OnRender uses white when this is null.
		/// </summary>
		public static readonly DependencyProperty SelectionBoxBackgroundProperty = DependencyProperty.Register("SelectionBoxBackground", typeof(Brush), typeof(AppointmentSelectionAdorner), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
		/// <summary>
		/// Border pen of the resize handle boxes; OnRender uses a 1-pixel black pen when this is
		/// null.
		/// </summary>
		public static readonly DependencyProperty SelectionBoxPenProperty = DependencyProperty.Register("SelectionBoxPen", typeof(Pen), typeof(AppointmentSelectionAdorner), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Identifies the MouseDoubleClick routed event.
		/// </summary>
		public static readonly RoutedEvent MouseDoubleClickEvent = EventManager.RegisterRoutedEvent(
			"MouseDoubleClick", RoutingStrategy.Bubble, typeof(MouseButtonEventHandler), typeof(AppointmentSelectionAdorner));

		/// <summary>
		/// Identifies the PreviewMouseDoubleClick routed event.
		/// </summary>
		public static readonly RoutedEvent PreviewMouseDoubleClickEvent = EventManager.RegisterRoutedEvent(
			"PreviewMouseDoubleClick", RoutingStrategy.Tunnel, typeof(MouseButtonEventHandler), typeof(AppointmentSelectionAdorner));

		public Pen SelectionPen
		{
			get { return (Pen)GetValue(SelectionPenProperty); }
			set { SetValue(SelectionPenProperty, value); }
		}

		public Brush SelectionBoxBackground
		{
			get { return (Brush)GetValue(SelectionBoxBackgroundProperty); }
			set { SetValue(SelectionBoxBackgroundProperty, value); }
		}

		public Pen SelectionBoxPen
		{
			get { return (Pen)GetValue(SelectionBoxPenProperty); }
			set { SetValue(SelectionBoxPenProperty, value); }
		}

		/// <summary>
		/// Occurs when a the left mouse button is clicked twice over the Control.
		/// </summary>
		public event MouseButtonEventHandler MouseDoubleClick
		{
			add { AddHandler(MouseDoubleClickEvent, value); }
			remove { RemoveHandler(MouseDoubleClickEvent, value); }
		}

		/// <summary>
		/// Occurs when a the left mouse button is clicked twice over the Control.
		/// </summary>
		public event MouseButtonEventHandler PreviewMouseDoubleClick
		{
			add { AddHandler(PreviewMouseDoubleClickEvent, value); }
			remove { RemoveHandler(PreviewMouseDoubleClickEvent, value); }
		}

		/// <summary>
		/// Raises the MouseDoubleClick event.
		/// </summary>
		/// <param name="e">An object that contains information about this routed event.</param>
		protected virtual void OnMouseDoubleClick(MouseButtonEventArgs e)
		{
			// The adorner's own bubbling event is raised first. A fresh argument object is then
			// built for the view, because a routed args instance carries its own RoutedEvent and
			// Source; the view gets the standard Control double-click event with itself as the
			// source.
			RaiseEvent(e);

			AppointmentView av = AdornedElement as AppointmentView;
			if (av != null)
			{
				MouseButtonEventArgs args = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton, e.StylusDevice);
				args.RoutedEvent = Control.MouseDoubleClickEvent;
				args.Source = av;
				av.InvokeOnMouseDoubleClick(args);
			}
		}

		/// <summary>
		/// Raises the PreviewMouseDoubleClick event.
		/// </summary>
		/// <param name="e">An object that contains information about this routed event.</param>
		protected virtual void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
		{
			// Same order as OnMouseDoubleClick: the adorner's tunnelling event first, then the
			// standard Control preview event, with new arguments sourced at the view.
			RaiseEvent(e);
			AppointmentView av = AdornedElement as AppointmentView;
			if (av != null)
			{
				MouseButtonEventArgs args = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton, e.StylusDevice);
				args.RoutedEvent = Control.PreviewMouseDoubleClickEvent;
				args.Source = av;
				av.InvokeOnPreviewMouseDoubleClick(args);
			}
		}

		/// <summary>
		/// Class handlers are registered with handledEventsToo set to true, so a second press is
		/// seen even after another handler, such as OnMouseLeftButtonDown setting Handled, has
		/// marked it handled. Tunnel and bubble presses of both buttons all feed HandleDoubleClick.
		/// </summary>
		static AppointmentSelectionAdorner()
		{
			EventManager.RegisterClassHandler(typeof(AppointmentSelectionAdorner), PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(HandleDoubleClick), true);
			EventManager.RegisterClassHandler(typeof(AppointmentSelectionAdorner), MouseLeftButtonDownEvent, new MouseButtonEventHandler(HandleDoubleClick), true);
			EventManager.RegisterClassHandler(typeof(AppointmentSelectionAdorner), PreviewMouseRightButtonDownEvent, new MouseButtonEventHandler(HandleDoubleClick), true);
			EventManager.RegisterClassHandler(typeof(AppointmentSelectionAdorner), MouseRightButtonDownEvent, new MouseButtonEventHandler(HandleDoubleClick), true);
		}

		/// <summary>
		/// Which handle the pointer is over. It is chosen in OnMouseMove while no button is pressed
		/// and kept during the drag, so a resize continues even after the pointer leaves the
		/// handle.
		/// </summary>
		private enum eMouseOverResize
		{
			None = 0,
			Top,
			Bottom,
			Left,
			Right
		}

		public AppointmentSelectionAdorner(AppointmentView adornedElement)
			: base(adornedElement)
		{
			// Keeps the thin outline and handle edges on device pixels; the .5 offsets in OnRender
			// put 1-pixel lines on pixel centres.
			SnapsToDevicePixels = true;
		}
		public AppointmentView AppointmentView
		{
			get { return AdornedElement as AppointmentView; }
		}
		protected override void OnInitialized(EventArgs e)
		{
			// Bound by resource reference rather than by value, so a theme or resource change
			// updates the pens and brush later.
			this.SetResourceReference(SelectionPenProperty, new ComponentResourceKey(typeof(ScheduleColors), ScheduleColors.SelectionPen));
			this.SetResourceReference(SelectionBoxBackgroundProperty, new ComponentResourceKey(typeof(ScheduleColors), ScheduleColors.SelectionBoxBackground));
			this.SetResourceReference(SelectionBoxPenProperty, new ComponentResourceKey(typeof(ScheduleColors), ScheduleColors.SelectionBoxPen));
			base.OnInitialized(e);
		}

		/// <summary>
		/// Moving and resizing need a view that is not locked, has an appointment, and whose
		/// appointment is not one occurrence of a recurring series.
		/// </summary>
		private bool IsEditable(AppointmentView app)
		{
			return (!app.Locked && app.Appointment != null && !app.Appointment.IsRecurringInstance);
		}

		protected override void OnRender(DrawingContext dc)
		{
			// The adorner takes the adorned view's size; below 2 pixels in either direction
			// nothing is drawn, not even by the base class.
			Rect r = new Rect(RenderSize);
			if (r.Width < 2 || r.Height < 2) return;

			AppointmentView av = AdornedElement as AppointmentView;
			Pen p = SelectionPen;
			if (p == null)
				p = new Pen(Brushes.Black, 2d);

			if (av != null)
			{
				// A hidden or unselected view gets no outline and no handles.
				if (av.AppointmentViewVisibility == Visibility.Hidden || !av.IsSelected)
				{
					base.OnRender(dc);
					return;
				}

                // A single rounded rectangle is used only when both ends are in view and all four
                // corners share one radius; otherwise the outline comes from
                // DrawingHelpers.CreateCornerRadiusGeometry using the view's corner radii and
                // border thickness.
                if (av.StartTimeInView && av.EndTimeInView && (DrawingHelpers.IsUniform(av.CornerRadius)))
                {
                    dc.DrawRoundedRectangle(Brushes.Transparent, p, r, av.CornerRadius.TopLeft, av.CornerRadius.TopLeft);
                }
                else
                {
                    StreamGeometry geo = new StreamGeometry();
                    using (StreamGeometryContext sgc = geo.Open())
                    {
                        DrawingHelpers.CreateCornerRadiusGeometry(sgc, r, new CornerRadiusDescriptor(av.CornerRadius, av.BorderThickness, true));
                    }
                    dc.DrawGeometry(Brushes.Transparent, p, geo);
                }

                // Handle bounds are cleared on each draw and filled again only for handles
                // actually drawn, so OnMouseMove hit-tests only the handles that are currently
                // shown.
                _TopResizeBounds = Rect.Empty;
                _BottomResizeBounds = Rect.Empty;
                _LeftResizeBounds = Rect.Empty;
                _RightResizeBounds = Rect.Empty;

                if (IsEditable(av))
                {
                    if (av.IsMonthView && av.Appointment != null && av.Appointment.IsCannotResizing)
                    {
                        Rect tgt = new Rect(new Size(5, 5));
                        tgt.X = Math.Round(r.X + (r.Width - tgt.Width) / 2d) + 0.5;
                        tgt.Y = Math.Round(r.Bottom - (tgt.Height - 1)) + 0.5;
                        p = SelectionBoxPen;
                        if (p == null)
                            p = new Pen(Brushes.Black, 1d);
                        Brush either = SelectionBoxBackground;
                        if (either == null)
                            either = Brushes.White;
                    }
                    else if (!av.IsAllDayEvent && !av.IsMonthView)
                    {
                        // Timed appointments outside month view get top and bottom handles. For a
                        // 100 by 60 outline at 0,0: X = round(95 / 2) + 0.5 = 48.5 (47.5 rounds to
                        // even 48), and Y = round(60 - 4) + 0.5 = 56.5. The bottom box therefore
                        // spans 56.5 to 61.5, straddling the lower edge.
                        Rect tgt = new Rect(new Size(5, 5));
                        tgt.X = Math.Round(r.X + (r.Width - tgt.Width) / 2d) + 0.5;
                        tgt.Y = Math.Round(r.Bottom - (tgt.Height - 1)) + 0.5;
                        p = SelectionBoxPen;
                        if (p == null)
                            p = new Pen(Brushes.Black, 1d);
                        Brush b = SelectionBoxBackground;
                        if (b == null)
                            b = Brushes.White;
                        dc.DrawRectangle(b, p, tgt);
                        _BottomResizeBounds = tgt;
                        // Hit areas are the boxes grown 2 pixels up and down, giving 9 pixels of
                        // height. OnMouseMove compares only the Y range of these bounds, so the
                        // whole band across the outline acts as the handle.
                        _BottomResizeBounds.Inflate(0, 2);

                        // The top box keeps the same X and sits at r.Y - 1.5, straddling the upper
                        // edge.
                        tgt.Y = r.Y - 1 - 0.5;
                        dc.DrawRectangle(b, p, tgt);
                        _TopResizeBounds = tgt;
                        _TopResizeBounds.Inflate(0, 2);
                    }
                    else if (av.IsMonthView && av.IsAllDayOrMultiDayEvent)
                    {
                        // All-day or multi-day bars in month view get left and right handles
                        // instead, centred vertically. Each box starts at round(r.Right - 3) + 0.5
                        // on the right and at r.X - 2.5 on the left.
                        Rect tgtHoriz = new Rect(new Size(5, 5));
                        tgtHoriz.Y = Math.Round(r.Y + (r.Height - tgtHoriz.Height) / 2d) + 0.5;
                        tgtHoriz.X = Math.Round(r.Right - (tgtHoriz.Width - 2)) + 0.5;
                        p = SelectionBoxPen;
                        if (p == null)
                            p = new Pen(Brushes.Black, 1d);
                        Brush b = SelectionBoxBackground;
                        if (b == null)
                            b = Brushes.White;

                        // An end that lies outside the view gets no handle and empty bounds, so it
                        // cannot be dragged from there.
                        if (av.EndTimeInView)
                        {
                            dc.DrawRectangle(b, p, tgtHoriz);
                            _RightResizeBounds = tgtHoriz;
                            // Grown 2 pixels sideways only, because OnMouseMove checks just the X
                            // range for the left and right handles.
                            _RightResizeBounds.Inflate(2, 0);
                        }
                        else
                            _RightResizeBounds = Rect.Empty;

                        tgtHoriz.X = r.X - 2 - 0.5;
                        if (av.StartTimeInView)
                        {
                            dc.DrawRectangle(b, p, tgtHoriz);
                            _LeftResizeBounds = tgtHoriz;
                            _LeftResizeBounds.Inflate(2, 0);
                        }
                        else
                            _LeftResizeBounds = Rect.Empty;
                    }
                }
            }
            else
                dc.DrawRoundedRectangle(Brushes.Transparent, p, r, 6, 6);

			base.OnRender(dc);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			// While the left button is down a drag may be running and may leave the adorner, so
			// the cursor and resize direction are kept; they are reset only when the button is up.
			if (e.LeftButton != MouseButtonState.Pressed)
				RestoreCursor();

			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Hit areas of the four handles in adorner coordinates, written by OnRender and read by
		/// OnMouseMove; Rect.Empty means that handle is not shown.
		/// </summary>
		private Rect _BottomResizeBounds = Rect.Empty;
		private Rect _TopResizeBounds = Rect.Empty;
		private Rect _LeftResizeBounds = Rect.Empty;
		private Rect _RightResizeBounds = Rect.Empty;

		/// <summary>
		/// Puts back the cursor saved by the first SetCursor call and clears the resize direction,
		/// so the next hover test starts from no handle.
		/// </summary>
		private void RestoreCursor()
		{
			if (_CursorSet)
				Cursor = _OldCursor;

			_OldCursor = null;
			_CursorSet = false;
			_MouseOverResize = eMouseOverResize.None;
		}

		/// <summary>
		/// Cursor in effect before the first SetCursor. _CursorSet tells whether it was saved,
		/// since null is also a value the Cursor property can hold.
		/// </summary>
		private Cursor _OldCursor;
		private bool _CursorSet;
		private eMouseOverResize _MouseOverResize;

		protected override void OnMouseMove(MouseEventArgs e)
		{
			AppointmentView app = AdornedElement as AppointmentView;
			if (app != null && IsEditable(app))
			{
				Point p = e.GetPosition(this);
				// With the button held, the direction picked while hovering decides the action;
				// the hover tests further down run only while the button is up.
				if (e.LeftButton == MouseButtonState.Pressed)
				{
					if (app.StartTime != null && app.EndTime != null)
					{
                        // Drag threshold of half of ScheduleSettings.HalfHourViewSliceHeight. With
                        // a slice height of 20 it is 10: dragging the top handle to y = -10 or
                        // above calls GetNext30Minute with false, and dragging below y = 10 calls
                        // it with true.
                        double halfHourSliceHeight = GetHalfHourHeight() / 2;

                        // Handles the top or bottom resize
                        if (_MouseOverResize == eMouseOverResize.Top)
                        {
                            // Each mouse move past the threshold applies one step. The new start
                            // is kept only if it falls on the end's day and stays before the end,
                            // so a resize never crosses into another day or empties the
                            // appointment.
                            if (p.Y <= -halfHourSliceHeight)
                            {
                                DateTime d = DateHelper.GetNext30Minute(app.StartTime.Value, false);
                                if (DateTimeHelper.IsSameDay(d, app.EndTime.Value))
                                {
                                    if (d < app.EndTime.Value)
                                        app.StartTime = d;
                                }
                            }
                            else if (p.Y > halfHourSliceHeight)
                            {
                                DateTime d = DateHelper.GetNext30Minute(app.StartTime.Value, true);
                                if (DateTimeHelper.IsSameDay(d, app.EndTime.Value))
                                {
                                    if (d < app.EndTime.Value)
                                        app.StartTime = d;
                                }
                                
                            }
                        }
                        else if (_MouseOverResize == eMouseOverResize.Bottom)
                        {
                            // The bottom handle uses thresholds half a slice on either side of the
                            // adorner's bottom edge. The new end must stay on the start's day and
                            // after the start.
                            if (p.Y <= RenderSize.Height - halfHourSliceHeight)
                            {
                                // move a 30
                                DateTime v = DateHelper.GetNext30Minute(app.EndTime.Value, false);
                                if (DateTimeHelper.IsSameDay(v, app.StartTime.Value))
                                {
                                    if (v > app.StartTime.Value)
                                        app.EndTime = v;
                                }
                            }
                            else if (p.Y > RenderSize.Height + halfHourSliceHeight)
                            {
                                // move a 30
                                DateTime v = DateHelper.GetNext30Minute(app.EndTime.Value, true);
                                if (DateTimeHelper.IsSameDay(v, app.StartTime.Value))
                                {
                                    if (v > app.StartTime.Value)
                                        app.EndTime = v;
                                }
                                
                            }
                        }
                        // Handles the left and right resize
						else if (_MouseOverResize == eMouseOverResize.Left)
						{
							// Month view resizes turn the pointer into a date through the week row
							// that directly holds the view; without such a row nothing changes.
							MonthWeekPart mwp = GetMonthWeekPart();
							if (mwp != null)
							{
								DateTime? dt = mwp.GetDateAt(e.GetPosition(mwp));
								if (dt != null)
								{
									// When the pointer is on another day, the start shifts by
									// whole days and keeps its time of day. For a start on the 3rd
									// at 09:00 and a pointer date of the 1st at midnight, the 3rd
									// minus the 1st is 2 days; it is made negative because the
									// start is later, giving the 1st at 09:00. The result is kept
									// only if it is still before the end.
									if (!(dt.Value.IsSameDay(app.StartTime.Value) || dt.Value.IsSameDay(app.EndTime.Value)))
									{
										int dif = (int)Math.Ceiling(Math.Abs((app.StartTime.Value.Date - dt.Value).TotalDays));
										if (app.StartTime.Value > dt)
											dif *= -1;
										DateTime temp = app.StartTime.Value.AddDays(dif);
										if (temp < app.EndTime.Value)
											app.StartTime = temp;
									}
									else if (dt.Value.IsSameDay(app.EndTime.Value))
									{
										// Pointer on the end's day: the start moves onto that day
										// with its own time of day, allowed only if it is still
										// before the end. A pointer on the start's own day changes
										// nothing.
										DateTime temp = new DateTime(app.EndTime.Value.Year, app.EndTime.Value.Month, app.EndTime.Value.Day, app.StartTime.Value.Hour, app.StartTime.Value.Minute, app.StartTime.Value.Second);
										if (temp < app.EndTime.Value)
											app.StartTime = temp;
									}

								}
								// Opacity is refreshed on every move over the row, whether or not
								// the start changed.
								SetAppointmentOpacity(app, true);
							}
						}
						else if (_MouseOverResize == eMouseOverResize.Right)
						{
							MonthWeekPart mwp = GetMonthWeekPart();
							if (mwp != null)
							{
								DateTime? dt = mwp.GetDateAt(e.GetPosition(mwp));
								if (dt != null)
								{
									if (!(dt.Value.IsSameDay(app.StartTime.Value) || dt.Value.IsSameDay(app.EndTime.Value)))
									{
										// Mirrors the left handle for the end. For an end on the
										// 5th at 17:00 and a pointer date of the 7th, the 5th
										// minus the 7th gives 2 days after Abs; it stays positive
										// because the end is earlier, giving the 7th at 17:00. The
										// result is kept only if it is after the start.
										int dif = (int)Math.Ceiling(Math.Abs((app.EndTime.Value.Date - dt.Value).TotalDays));
										if (app.EndTime.Value > dt)
											dif *= -1;

										DateTime dtNew = app.EndTime.Value.AddDays(dif);
										if (dtNew > app.StartTime.Value)
											app.EndTime = dtNew;
									}
									else if (dt.Value.IsSameDay(app.StartTime.Value))
									{
										// Pointer on the start's day: the end moves onto that day
										// with its own time of day, allowed only if it is still
										// after the start.
										DateTime dtNew = new DateTime(app.StartTime.Value.Year, app.StartTime.Value.Month, app.StartTime.Value.Day, app.EndTime.Value.Hour, app.EndTime.Value.Minute, app.EndTime.Value.Second);
										if (dtNew > app.StartTime.Value)
											app.EndTime = dtNew;
									}
									SetAppointmentOpacity(app, true);
								}
							}
						}
                        // Handles the move
						else if (_IsMoving)
						{
							if (app.IsMonthView)
							{
								// handles Month View
								MonthCalendarView mcv = GetMonthCalendarView();
								if (mcv != null)
								{
                                    // Each week row is asked for the date under the pointer, so a
                                    // drag can cross into another week. The first row that reports
                                    // a day other than the start's day wins.
                                    foreach (MonthWeekPart mwp in mcv.WeekParts)
                                    {
                                        Point pt = e.GetPosition(mwp);
                                        if (app.IsAllDayOrMultiDayEvent)
                                            pt.Offset(-_MouseDownPoint.X, 0);
                                        DateTime? dt = mwp.GetDateAt(pt);
                                        if (dt != null)
                                        {
                                            if (!dt.Value.IsSameDay(app.StartTime.Value.Date))
                                            {
                                                // Moves to the target day, keeping the start's hour
                                                // and minute; seconds become zero.
                                                app.Appointment.MoveTo(new DateTime(dt.Value.Year, dt.Value.Month, dt.Value.Day, app.StartTime.Value.Hour, app.StartTime.Value.Minute, 0));
                                                // The view can be left without an appointment after
                                                // MoveTo; in that case the method stops before using
                                                // it.
                                                if (app.Appointment == null)
                                                    return;
                                                SetAppointmentOpacity(app, true);
                                                break;
                                            }
                                        }
                                    }
								}
							}
							else if (_ParentView == eCalendarView.Week)
							{
                                // The pointer is mapped into the hour panel that holds the view.
                                // Leaving the panel sideways moves the appointment one whole day
                                // and returns, so no vertical step is applied on the same mouse
                                // move.
                                HourViewPanel currentHourViewPanel = app.Parent as HourViewPanel;

                                // if user drag-n-drop not in HourViewPanel but adorned appointment move.
                                Point pointFromScreen = currentHourViewPanel.PointFromScreen(PointToScreen(p));
                                
                                if ((pointFromScreen.X < 0) || pointFromScreen.X > currentHourViewPanel.ActualWidth)
                                {
                                    // we need move app.
                                    WeekCalendarView wCalendarView = GetWeekCalendarView();

                                    if (wCalendarView != null)
                                    {
                                        if (pointFromScreen.X < 0)
                                        { //- We need to move app to one day earlier and stop moving appointments,
                                          //  but only if appointment cannot overlap start calendar view border.
                                            if (app.StartTime.Value.Date > wCalendarView.StartDate) // if appointment start is after start date of calendar view
                                            {
                                                DateTime newAppStart = app.StartTime.Value.AddDays(-1);

                                                app.Appointment.MoveTo(newAppStart);

                                                // Passing false sets only this view's opacity and
                                                // sends nothing to a month view.
                                                SetAppointmentOpacity(app, false);

                                                return;
                                            }
                                        }
                                        else
                                        {// - We need to move app to one day later and stop moving appointments, 
                                            // but only if appointment cannot overlap end calendar view border.
                                            if (app.EndTime.Value.Date < wCalendarView.EndDate) // if appointment end is less than end date of calendar view.
                                            {
                                                DateTime newAppStart = app.StartTime.Value.AddDays(1);
                                                app.Appointment.MoveTo(newAppStart);
                                                SetAppointmentOpacity(app, false);
                                                
                                                return;
                                            }
                                        }
                                        
                                    }
                                }
                                
                                // handles Week View
								if (p.Y <= -halfHourSliceHeight)
								{
									// A move keeps the duration: the start takes one
									// GetNext30Minute step and the end is the new start plus the
									// old span. For 10:00 to 11:30 the span is 90 minutes, so a
									// new start of 09:30 gives an end of 11:00.
									TimeSpan span = app.EndTime.Value - app.StartTime.Value;
									DateTime newStart = DateHelper.GetNext30Minute(app.StartTime.Value, false);
									DateTime newEnd = newStart.Add(span);
                                    // A step that lands on an earlier day stops here, so the
                                    // appointment stays within its day.
                                    if(!newStart.IsSameDay(app.StartTime.Value)
                                        && newStart < app.StartTime.Value)
                                        return;
                                    // Applied only when the moved appointment still starts and
                                    // ends on the same day.
                                    if (newStart.IsSameDay(newEnd) && newStart <= newEnd)
                                    {
                                        app.StartTime = newStart;
                                        app.EndTime = newEnd;
                                    }
								}
								else if (p.Y - halfHourSliceHeight >= RenderSize.Height)
								{
									// Dragging half a slice below the bottom edge steps the start
									// with true; a step onto a later day stops the move.
									TimeSpan span = app.EndTime.Value - app.StartTime.Value;
									DateTime newStart = DateHelper.GetNext30Minute(app.StartTime.Value, true);
                                    DateTime newEnd = newStart.Add(span);
                                    if (!newStart.IsSameDay(app.StartTime.Value)
                                        && newStart > app.StartTime.Value)
                                        return;
                                    if (newStart.IsSameDay(newEnd) && newStart <= newEnd)
                                    {
                                        app.StartTime = newStart;
                                        app.EndTime = newEnd;
                                    }
								}
							}
						}
					}
				}
				else if (!_TopResizeBounds.IsEmpty &&
						p.Y >= _TopResizeBounds.Y &&
						p.Y <= _TopResizeBounds.Bottom)
				{
					// The direction is set only when no cursor is set yet, so the first handle
					// entered keeps its direction until RestoreCursor runs when the pointer leaves
					// every handle.
					if (!_CursorSet)
					{
						SetCursor(Cursors.SizeNS);
						_MouseOverResize = eMouseOverResize.Top;
					}
				}
				else if (!_BottomResizeBounds.IsEmpty &&
						 p.Y >= _BottomResizeBounds.Y &&
						 p.Y <= _BottomResizeBounds.Bottom)
				{
					if (!_CursorSet)
					{
						SetCursor(Cursors.SizeNS);
						_MouseOverResize = eMouseOverResize.Bottom;
					}
				}

				else if (!_LeftResizeBounds.IsEmpty &&
						 p.X >= _LeftResizeBounds.X && p.X <= _LeftResizeBounds.Right)
				{
					if (!_CursorSet)
					{
						SetCursor(Cursors.SizeWE);
						_MouseOverResize = eMouseOverResize.Left;
					}
				}
				else if (!_RightResizeBounds.IsEmpty &&
						 p.X >= _RightResizeBounds.X && p.X <= _RightResizeBounds.Right)
				{
					if (!_CursorSet)
					{
						SetCursor(Cursors.SizeWE);
						_MouseOverResize = eMouseOverResize.Right;
					}
				}
				else
					RestoreCursor();
			}

			base.OnMouseMove(e);
		}

		/// <summary>
		/// Opacity is 1 for appointments that end today or later and 0.5 for those that ended
		/// before today. When isMonth is true, the appointment's UniqueID and the new opacity are
		/// passed to the month view.
		/// </summary>
		private void SetAppointmentOpacity(AppointmentView app, bool isMonth)
		{
			MonthCalendarView MonView = GetMonthCalendarView();
			app.Opacity = (app.EndTime.Value.IsSameDay(System.DateTime.Today) || app.EndTime.Value >= System.DateTime.Today) ? 1.0 : 0.5;

			if (MonView != null)
			{
				if (isMonth && app.Appointment != null)
				{
					MonView.SetAppointmentViewOpacity(app.Appointment.UniqueID, app.Opacity);
				}
			}
		}

		/// <summary>
		/// Walks up the visual tree from the view's parent and returns the first WeekCalendarView
		/// found, or null.
		/// </summary>
		private WeekCalendarView GetWeekCalendarView()
		{
			AppointmentView av = AdornedElement as AppointmentView;
			if (av == null || av.Parent == null)
				return null;
			for (DependencyObject item = VisualTreeHelper.GetParent(av.Parent); item != null; item = VisualTreeHelper.GetParent(item))
			{
				if (item is WeekCalendarView)
					return (WeekCalendarView)item;
			}

			return null;
		}

		/// <summary>
		/// Gets the MonthWeekPart
		/// </summary>
		/// <returns>MonthWeekPart</returns>
		private MonthWeekPart GetMonthWeekPart()
		{
			AppointmentView av = AdornedElement as AppointmentView;
			if (av == null)
				return null;

			// Only a view placed directly in a MonthWeekPart counts; otherwise the result is null,
			// which turns off left and right resizing.
			return av.Parent as MonthWeekPart;
		}

		/// <summary>
		/// Gets the CalendarParentView
		/// </summary>
		/// <returns></returns>
		private MonthCalendarView GetMonthCalendarView()
		{
			AppointmentView av = AdornedElement as AppointmentView;
			if (av == null)
				return null;
			
			MonthWeekPart m = av.Parent as MonthWeekPart;
			if (m == null)
				return null;

			return m.MonthCalendarView;
		}

		/// <summary>
		/// True from a press that starts a drag until capture is lost or Escape is pressed;
		/// OnMouseMove moves the appointment only while it is set.
		/// </summary>
		private bool _IsMoving;
		/// <summary>
		/// Start time when the move began, used by Escape; DateTime.MinValue means none was
		/// recorded.
		/// </summary>
		private DateTime _InitialMoveStartTime = DateTime.MinValue;

		/// <summary>
		/// Kind of calendar the view sits in, read once when a move starts; week-view moves run
		/// only when it is Week.
		/// </summary>
		private eCalendarView _ParentView = eCalendarView.None;
		/// <summary>
		/// Press position inside the view, used to offset multi-day bars while they are moved in
		/// month view.
		/// </summary>
		private Point _MouseDownPoint = new Point();
		/// <summary>
		/// Starting a move records the start time and calendar kind and sets the move cursor.
		/// Stopping clears that state and restores the cursor. Both set the view's IsMoving flag.
		/// </summary>
		private void SetIsMoving(bool moving)
		{
			if (moving)
			{
				AppointmentView av = AdornedElement as AppointmentView;

				_IsMoving = true;
				if (av != null)
				{
					if (av.StartTime != null)
						_InitialMoveStartTime = av.StartTime.Value;
					av.IsMoving = true;
				}
				_ParentView = CalendarView.GetParentView(av);
				SetCursor(Cursors.SizeAll);
			}
			else
			{
				AppointmentView av = AdornedElement as AppointmentView;
				if (av != null)
					av.IsMoving = false;
				RestoreCursor();
				_IsMoving = false;
				_InitialMoveStartTime = DateTime.MinValue;
				_ParentView = eCalendarView.None;
			}
		}

		/// <summary>
		/// Returns height of half hour view slice.
		/// </summary>
		/// <returns></returns>
		private double GetHalfHourHeight()
		{
			// The slice height comes from shared schedule settings, so every adorner uses the same
			// drag thresholds.
			return ScheduleSettings.HalfHourViewSliceHeight;
		}

		private void SetCursor(Cursor cursor)
		{
			// Only the first call saves the current cursor, so a later call still leaves
			// RestoreCursor able to return to the cursor that was in effect before either.
			if (!_CursorSet)
			{
				_CursorSet = true;
				_OldCursor = Cursor;
			}

			Cursor = cursor;
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// Tries to start a drag first. Then Ctrl or Shift alone, on a selected appointment,
			// deselects it and clears any select-all state of the month or week view; both keys
			// together match neither test.
			HandleMouseLeftButtonDown();
			if ((((Keyboard.Modifiers == ModifierKeys.Control) || (Keyboard.Modifiers == ModifierKeys.Shift)) && AppointmentView.IsSelected))
			{
				if (GetMonthCalendarView() != null && GetMonthCalendarView().IsSelectedAll)
				{
					GetMonthCalendarView().IsSelectedAll = false;
				}
				else if (GetWeekCalendarView() != null && GetWeekCalendarView().IsSelectedAll)
				{
					GetWeekCalendarView().IsSelectedAll = false;
				}
				AppointmentView.IsSelected = false;
				base.OnMouseLeftButtonDown(e);
				return;
			}
			// A plain press while several appointments are selected, or all of them, clears that
			// selection. Otherwise the press is marked handled, so ordinary handlers further up
			// skip it.
			if (GetMonthCalendarView() != null && (GetMonthCalendarView().IsSelectedAll || GetMonthCalendarView().ParentView.SelectedAppointments.Count > 1))
				GetMonthCalendarView().UnSelectAllAppointment();
			else if (GetWeekCalendarView() != null && (GetWeekCalendarView().IsSelectedAll || GetWeekCalendarView().ParentView.SelectedAppointments.Count > 1))
				GetWeekCalendarView().UnSelectAllAppointment();
			else
				e.Handled = true;
			base.OnMouseLeftButtonDown(e);
		}

		internal void HandleMouseLeftButtonDown()
		{
			AppointmentView app = AdornedElement as AppointmentView;
			// A drag starts only for editable appointments that are not all-day outside month
			// view, and only when the pointer lies inside the view.
			if (app == null || !IsEditable(app))
				return;

			if (((app.IsAllDayEvent && !app.IsMonthView) || app.Locked))
				return;

			Rect appBounds = new Rect(AdornedElement.RenderSize);
			Point renderSizePoint = Mouse.GetPosition(AdornedElement);
			if (!appBounds.Contains(renderSizePoint))
				return;

			// The mouse is captured even when a resize handle is under the pointer, so the resize
			// keeps receiving moves; a move starts only when no handle is active.
			bool gotCapture = CaptureMouse();
			if (gotCapture && _MouseOverResize == eMouseOverResize.None)
			{
				_MouseDownPoint = Mouse.GetPosition(AdornedElement);
				// Focus lets OnKeyDown receive Escape during the move.
				Focus();
				SetIsMoving(true);
			}
		}

		/// <summary>
		/// Capture ends on button release or when it is taken away. A move is reported as moved,
		/// otherwise an active handle is reported as resized, and then the move state is cleared.
		/// </summary>
		protected override void OnLostMouseCapture(MouseEventArgs e)
		{
			if (_IsMoving)
			{
				AppointmentView app = AdornedElement as AppointmentView;
				app.InvokeAppointmentChanged(eAppointmentChangeType.AppointmentMoved);
			}
			else if (_MouseOverResize != eMouseOverResize.None)
			{
				AppointmentView app = AdornedElement as AppointmentView;
				app.InvokeAppointmentChanged(eAppointmentChangeType.AppointmentResized);
			}
			if (_IsMoving)
				SetIsMoving(false);

			base.OnLostMouseCapture(e);
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// Releasing capture leads to OnLostMouseCapture, which reports the change and ends the
			// drag.
			if (IsMouseCaptured)
				ReleaseMouseCapture();

			base.OnMouseLeftButtonUp(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Escape cancels a move by moving the appointment back to its start time, keeping its
			// duration. Resizes cannot be cancelled
			// this way.
			if (_IsMoving && e.Key == Key.Escape)
			{
				AppointmentView app = AdornedElement as AppointmentView;
				// Nothing is moved back when no start time was recorded.
				if (app != null && app.Appointment != null && _InitialMoveStartTime != DateTime.MinValue)
					app.Appointment.MoveTo(_InitialMoveStartTime);
				SetIsMoving(false);
				e.Handled = true;
			}

			base.OnKeyDown(e);
		}

		private static void HandleDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// A ClickCount of 2 marks the second press of a double click. The press's routing
			// picks the event: the tunnelling press raises the preview double click and the
			// bubbling press raises the plain one.
			if (e.ClickCount == 2)
			{
				AppointmentSelectionAdorner control = (AppointmentSelectionAdorner)sender;

				MouseButtonEventArgs newEventArgs = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton, e.StylusDevice);
				if (e.RoutedEvent == PreviewMouseLeftButtonDownEvent || e.RoutedEvent == PreviewMouseRightButtonDownEvent)
				{
					newEventArgs.RoutedEvent = PreviewMouseDoubleClickEvent;
					newEventArgs.Source = e.OriginalSource;
					control.OnPreviewMouseDoubleClick(newEventArgs);
				}
				else
				{
					newEventArgs.RoutedEvent = MouseDoubleClickEvent;
					newEventArgs.Source = e.OriginalSource;
					control.OnMouseDoubleClick(newEventArgs);
				}

				// If a double-click handler marked the new event handled, the original press is
				// marked handled as well, so ordinary handlers later on its route skip it.
				if (newEventArgs.Handled)
				{
					e.Handled = true;
				}
			}
		}
	}
}
