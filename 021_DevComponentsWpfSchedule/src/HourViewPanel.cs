/*
 * Lays out and paints one day's hour column for a WPF schedule view. OnRender fills 48 half-hour
 * slices from top to bottom with the selection, busy or work-hours brush, draws the hour and
 * half-hour lines, and records each slice rectangle so GetTimeAt can turn a point back into a
 * time. MeasureOverride sorts the timed children by start, counts the overlapping children in each
 * slice, and stores those counts in _HalfHourSliceCount. ArrangeOverride reads those counts to
 * split the width into columns and puts each child in the first free column of its starting slice,
 * so it depends on a measure pass having run first. AppointmentSliceSpan turns a child's start and
 * end into slice indexes for both passes. A child is either an AppointmentView carrying its own
 * times or any element carrying CalendarView start and end attached values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Collections;
using System.Windows;
using System.Windows.Media;
using DevComponents.WpfSchedule.Model;


namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Panel whose desired height is always 48 half-hour slices; children without start and end
    /// times are placed at their Canvas.Left and Canvas.Top values instead of in the time grid.
    /// </summary>
    public class HourViewPanel : Panel
    {
        #region Static
        /// <summary>
        /// Registers the panel's dependency properties. Brushes and times flagged AffectsRender
        /// cause a redraw when changed; the rest only store values.
        /// </summary>
        static HourViewPanel()
        {
            HourBorderBrushProperty = DependencyProperty.Register("HourBorderBrush", typeof(Brush), typeof(HourViewPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            HalfHourBorderBrushProperty = DependencyProperty.Register("HalfHourBorderBrush", typeof(Brush), typeof(HourViewPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            SelectionBackgroundProperty = DependencyProperty.Register("SelectionBackground", typeof(Brush), typeof(HourViewPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            WorkHoursBackgroundProperty = DependencyProperty.Register("WorkHoursBackground", typeof(Brush), typeof(HourViewPanel), new FrameworkPropertyMetadata(null));
            BusyTimeBackgroundProperty = DependencyProperty.Register("BusyTimeBackground", typeof(Brush), typeof(HourViewPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            // The default slice height is 23, so the measured height defaults to 48 * 23 = 1104.
            // The property carries no layout flags.
            HalfHourSliceHeightProperty = DependencyProperty.Register("HalfHourSliceHeight", typeof(double), typeof(HourViewPanel), new FrameworkPropertyMetadata(23d));
            BorderBrushProperty = DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(HourViewPanel), new FrameworkPropertyMetadata(null));
            PaddingProperty = DependencyProperty.Register("Padding", typeof(Thickness), typeof(HourViewPanel), new FrameworkPropertyMetadata(new Thickness(0d)));
            // Work hours default to 8:00 through 17:00. GetSliceBrush treats the start as
            // inclusive and the end as exclusive.
            WorkTimeStartProperty = DependencyProperty.Register("WorkTimeStart", typeof(WorkHour), typeof(HourViewPanel), new FrameworkPropertyMetadata(new WorkHour(8, 0), FrameworkPropertyMetadataOptions.AffectsRender));
            WorkTimeEndProperty = DependencyProperty.Register("WorkTimeEnd", typeof(WorkHour), typeof(HourViewPanel), new FrameworkPropertyMetadata(new WorkHour(17, 0), FrameworkPropertyMetadataOptions.AffectsRender));
            BusyTimeStartProperty = DependencyProperty.Register("BusyTimeStart", typeof(WorkHour), typeof(HourViewPanel), new FrameworkPropertyMetadata(new WorkHour(), FrameworkPropertyMetadataOptions.AffectsRender));
            BusyTimeEndProperty = DependencyProperty.Register("BusyTimeEnd", typeof(WorkHour), typeof(HourViewPanel), new FrameworkPropertyMetadata(new WorkHour(), FrameworkPropertyMetadataOptions.AffectsRender));
            // Registered read-only, so only code holding DisplayedDatePropertyKey (the internal
            // setter) can change it.
            DisplayedDatePropertyKey = DependencyProperty.RegisterReadOnly("DisplayedDate", typeof(DateTime), typeof(HourViewPanel), new FrameworkPropertyMetadata(DateTime.MinValue));
            DisplayedDateProperty = DisplayedDatePropertyKey.DependencyProperty;
            DateSelectionStartProperty = DependencyProperty.Register("DateSelectionStart", typeof(DateTime?), typeof(HourViewPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            DateSelectionEndProperty = DependencyProperty.Register("DateSelectionEnd", typeof(DateTime?), typeof(HourViewPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            IsSelectedTimeRulerProperty = DependencyProperty.Register("IsSelectedTimeRuler", typeof(bool), typeof(HourViewPanel), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
            // Snaps to device pixels by default so the one-pixel slice lines stay sharp.
            SnapsToDevicePixelsProperty.OverrideMetadata(typeof(HourViewPanel), new FrameworkPropertyMetadata(true));
        }

        public static readonly DependencyProperty HourBorderBrushProperty;
        public static readonly DependencyProperty HalfHourBorderBrushProperty;
        public static readonly DependencyProperty SelectionBackgroundProperty;
        public static readonly DependencyProperty WorkHoursBackgroundProperty;
        public static readonly DependencyProperty BusyTimeBackgroundProperty;
        public static readonly DependencyProperty HalfHourSliceHeightProperty;
        public static readonly DependencyProperty BorderBrushProperty;
        public static readonly DependencyProperty PaddingProperty;
        public static readonly DependencyProperty WorkTimeStartProperty;
        public static readonly DependencyProperty WorkTimeEndProperty;
        public static readonly DependencyProperty BusyTimeStartProperty;
        public static readonly DependencyProperty BusyTimeEndProperty;
        private static readonly DependencyPropertyKey DisplayedDatePropertyKey;
        public static readonly DependencyProperty DisplayedDateProperty;
        public static readonly DependencyProperty DateSelectionStartProperty;
        public static readonly DependencyProperty DateSelectionEndProperty;
        public static readonly DependencyProperty IsSelectedTimeRulerProperty;
        #endregion

        /// <summary>
        /// Rectangles of the 48 slices in time order, rebuilt on every render; index i is the slice
        /// starting i * 30 minutes after midnight. GetTimeAt relies on that order.
        /// </summary>
        private List<Rect> _HalfHourRectangles = new List<Rect>(48);


        /// <summary>
        /// Children are held in an HourViewPanelUIElementCollection built with this panel and the
        /// logical parent.
        /// </summary>
        protected override UIElementCollection CreateUIElementCollection(FrameworkElement logicalParent)
        {
            return new HourViewPanelUIElementCollection(this, logicalParent);
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            // Cleared before every render. Until the first render, or when the render area is
            // empty, the list stays empty and GetTimeAt returns null.
            _HalfHourRectangles.Clear();
            Rect renderRect = new Rect(RenderSize);
            // draw border
            if (BorderBrush != null)
            {
                Pen borderPen = new Pen(BorderBrush, 1);
                Rect r = renderRect;
                // Shifts the outline half a pixel horizontally so its one-pixel line falls on
                // pixel centers.
                r.Offset(0.5, 0);
                dc.DrawRectangle(null, borderPen, r);
                // Shrinks the drawing area by one pixel on each side so the slices sit inside the
                // border.
                renderRect.Inflate(-1, -1);
            }
            // Inflating a rectangle narrower than two pixels by -1 yields Rect.Empty. No slices
            // are drawn or recorded in that case.
            if (renderRect.IsEmpty)
                return;
            // The extra half pixel centers the horizontal lines on device pixels.
            double y = renderRect.Y + 0.5;
            double x = renderRect.X;
            double delta = this.HalfHourSliceHeight;

            Pen borderPenBrush = null;
            if (HourBorderBrush != null)
            {
                borderPenBrush = new Pen(HourBorderBrush, 1);
            }
            Pen halfhourBorderPen = null;
            if (HalfHourBorderBrush != null)
                halfhourBorderPen = new Pen(HalfHourBorderBrush, 1);
            // Each hour produces two slices of HalfHourSliceHeight each. The fill is drawn first
            // and the line on the slice's top edge after it, so the line stays visible above the
            // fill.
            for (int hour = 0; hour < 24; hour++)
            {
                Rect r = new Rect(x, y, renderRect.Width, delta);
                Brush b = GetSliceBrush(hour, 0);
                if (b != null)
                {
                    dc.DrawRectangle(b, null, r);
                }
                // No hour line is drawn above hour 0, because that edge is the top of the panel or
                // its border.
                if (hour > 0 && borderPenBrush != null)
                    dc.DrawLine(borderPenBrush, r.TopLeft, r.TopRight);
                _HalfHourRectangles.Add(r);
                y += delta;
                // Rect is a struct, so r is reused with only its Y moved down for the half-hour
                // slice. Width and height stay the same.
                r.Y = y;
                b = GetSliceBrush(hour, 30);
                if (b != null)
                {
                    dc.DrawRectangle(b, null, r);
                }
                if (halfhourBorderPen != null)
                    dc.DrawLine(halfhourBorderPen, r.TopLeft, r.TopRight);
                _HalfHourRectangles.Add(r);
                y += delta;
            }
            // When DateHelper.KeyValidated is false, a notice is centered over the whole render
            // size. It is drawn after the slices so it sits on top of them.
            if (!DateHelper.KeyValidated)
            {
                FormattedText t = new FormattedText("License not found. See Customer Only web site for activation details.",
                    System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 9, Brushes.Maroon);
                dc.DrawText(t, new Point((RenderSize.Width - t.Width)/ 2, (RenderSize.Height - t.Height) / 2));
            }
        }

        // Returns null if the point is not inside any of the half-hour slices.
        public DateTime? GetTimeAt(Point p)
        {
            return this.GetTimeAt(p.X, p.Y);
        }

        /// <summary>
        /// Walks the slices in order while adding 30 minutes per slice to the start of
        /// DisplayedDate. A point in the third rectangle (index 2) returns 1:00. Rect.Contains
        /// includes edges, so a point on a shared edge maps to the earlier slice.
        /// </summary>
        public DateTime? GetTimeAt(double x, double y)
        {
            DateTime t = DateTimeHelper.BeginningOfDay(DisplayedDate);
            foreach (Rect r in _HalfHourRectangles)
            {
                if (r.Contains(x, y))
                {
                    return t;
                }
                t = t.AddMinutes(30);
            }
            return null;
        }

        /// <summary>
        /// Chooses a slice's fill in priority order: the selection brush first, then the busy
        /// brush, then the work-hours brush. Returns null when no rule matches, and OnRender then
        /// leaves the slice unfilled.
        /// </summary>
        private Brush GetSliceBrush(int hour, int minute)
        {
            if (this.IsSelectedTimeRuler)
            {
                // Combines DisplayedDate's calendar day with the slice's hour and minute.
                DateTime sliceTime = new DateTime(this.DisplayedDate.Year, this.DisplayedDate.Month, this.DisplayedDate.Day, hour, minute, 0);
                if (this.DateSelectionStart != null && this.DateSelectionEnd != null && sliceTime >= this.DateSelectionStart && sliceTime <= this.DateSelectionEnd)
                {
                    // Besides the full date range, the slice's clock time must lie between the
                    // clock times of the selection start and end, whatever their dates. For a
                    // selection from Monday 10:00 to Wednesday 11:30, the Tuesday column
                    // highlights only 10:00, 10:30, 11:00 and 11:30: for 12:00, hour 12 is neither
                    // below 11 nor equal to 11.
                    if ((hour > this.DateSelectionStart.Value.Hour || (hour == this.DateSelectionStart.Value.Hour && this.DateSelectionStart.Value.Minute <= minute)) &&
                        (hour < this.DateSelectionEnd.Value.Hour || (hour == this.DateSelectionEnd.Value.Hour && this.DateSelectionEnd.Value.Minute >= minute)))
                        return this.SelectionBackground;
                }
            }
            else
            {
                if (this.DateSelectionStart != null && this.DateSelectionEnd != null)
                {
                    DateTime sliceTime = new DateTime(this.DisplayedDate.Year, this.DisplayedDate.Month, this.DisplayedDate.Day, hour, minute, 0);
                    // Both bounds are inclusive, so a selection from 9:00 to 10:00 highlights the
                    // 9:00, 9:30 and 10:00 slices.
                    if (sliceTime >= this.DateSelectionStart && sliceTime <= this.DateSelectionEnd)
                        return this.SelectionBackground;
                }
            }
            // Compares minutes since midnight, with the start inclusive and the end exclusive.
            // Busy time from 12:00 to 13:00 shades the 12:00 and 12:30 slices but not 13:00.
            if (!this.BusyTimeStart.IsEmpty || !this.BusyTimeEnd.IsEmpty)
            {
                if (hour * 60 + minute >= BusyTimeStart.Hour * 60 + BusyTimeStart.Minute && hour * 60 + minute < BusyTimeEnd.Hour * 60 + BusyTimeEnd.Minute)
                {
                    return this.BusyTimeBackground;
                }
            }

            // Converts times to fractional hours. With the defaults 8:00 to 17:00, slice 16:30
            // gives 16.5 < 17 and is work time; slice 17:00 gives 17, which is not below 17.
            double timeCode = hour + ((double)minute) / 60.0;
            double startTime = ((double)WorkTimeStart.Hour) + ((double)WorkTimeStart.Minute) / 60.0;
            double endTime = ((double)WorkTimeEnd.Hour) + ((double)WorkTimeEnd.Minute) / 60.0;
            if (timeCode >= startTime && timeCode < endTime)
            {
                return WorkHoursBackground;
            }
            return null;
        }

        /// <summary>
        /// Gets or sets the border brush.
        /// </summary>
        /// <value>The border brush.</value>
        public Brush HourBorderBrush
        {
            get { return (Brush)GetValue(HourBorderBrushProperty); }
            set { SetValue(HourBorderBrushProperty, value); }
        }
        /// <summary>
        /// Gets or sets the border brush.
        /// </summary>
        /// <value>The border brush.</value>
        public Brush HalfHourBorderBrush
        {
            get { return (Brush)GetValue(HalfHourBorderBrushProperty); }
            set { SetValue(HalfHourBorderBrushProperty, value); }
        }
        /// <summary>
        /// Gets or sets the selection background.
        /// </summary>
        /// <value>The selection background.</value>
        public Brush SelectionBackground
        {
            get { return (Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }
        public Brush WorkHoursBackground
        {
            get { return (Brush)GetValue(WorkHoursBackgroundProperty); }
            set { SetValue(WorkHoursBackgroundProperty, value); }
        }
        public Brush BusyTimeBackground
        {
            get { return (Brush)GetValue(BusyTimeBackgroundProperty); }
            set { SetValue(BusyTimeBackgroundProperty, value); }
        }
        /// <summary>
        /// Hidden from designer property browsers.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public double HalfHourSliceHeight
        {
            get { return (double)GetValue(HalfHourSliceHeightProperty); }
            set { SetValue(HalfHourSliceHeightProperty, value); }
        }
        public Brush BorderBrush
        {
            get { return (Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }
        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the work time start.
        /// </summary>
        /// <value>The work time start.</value>
        public WorkHour WorkTimeStart
        {
            get { return (WorkHour)GetValue(WorkTimeStartProperty); }
            set { SetValue(WorkTimeStartProperty, value); }
        }
        /// <summary>
        /// Gets or sets the work time end.
        /// </summary>
        /// <value>The work time end.</value>
        public WorkHour WorkTimeEnd
        {
            get { return (WorkHour)GetValue(WorkTimeEndProperty); }
            set { SetValue(WorkTimeEndProperty, value); }
        }
        public WorkHour BusyTimeStart
        {
            get { return (WorkHour)GetValue(BusyTimeStartProperty); }
            set { SetValue(BusyTimeStartProperty, value); }
        }
        public WorkHour BusyTimeEnd
        {
            get { return (WorkHour)GetValue(BusyTimeEndProperty); }
            set { SetValue(BusyTimeEndProperty, value); }
        }

        /// <summary>
        /// Read-only to outside code; only this assembly can set it, through
        /// DisplayedDatePropertyKey.
        /// </summary>
        public DateTime DisplayedDate
        {
            get { return (DateTime)GetValue(DisplayedDateProperty); }
            internal set { SetValue(DisplayedDatePropertyKey, value); }
        }
        public DateTime? DateSelectionStart
        {
            get { return (DateTime?)GetValue(DateSelectionStartProperty); }
            set { SetValue(DateSelectionStartProperty, value); }
        }
        public DateTime? DateSelectionEnd
        {
            get { return (DateTime?)GetValue(DateSelectionEndProperty); }
            set { SetValue(DateSelectionEndProperty, value); }
        }
        public bool IsSelectedTimeRuler
        {
            get { return (bool)GetValue(IsSelectedTimeRulerProperty); }
            set { SetValue(IsSelectedTimeRulerProperty, value); }
        }

        /// <summary>
        /// Column occupancy for one slice during an arrange pass. Both arrays stay null until an
        /// element first covers the slice, and then have one entry per column.
        /// </summary>
        struct SliceUsageInfo
        {
            public bool[] ColumnUsed;
            public double[] ColumnPositions;
        }

        /// <summary>
        /// Measures every child and returns a fixed-height size. On the way it fills
        /// _HalfHourSliceCount with the number of overlapping columns in each slice.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Width is 800 when the available width is infinite, NaN or zero. Otherwise it is the
            // available width minus 8 and the horizontal padding, rounded and never below 0: 500
            // with no padding gives 492. Height is always 48 slices.
            Size size = new Size(Math.Max(0,
                double.IsInfinity(availableSize.Width) || double.IsNaN(availableSize.Width) || availableSize.Width == 0 ? 800 : Math.Round(availableSize.Width - (8 + Padding.Left + Padding.Right))),
                HalfHourSliceHeight * 48d);

            // Copies the children before sorting so InternalChildren keeps its order.
            List<UIElement> items = new List<UIElement>(this.InternalChildren.Count);
            foreach (UIElement elem in InternalChildren)
            {
                items.Add(elem);
            }

            // Sorting by start, with longer items first on equal starts, makes earlier and longer
            // children take the low columns.
            items.Sort(GetStartTimeComparer());

            // Max number of overlapping boxes within a time slice
            int[] halfHourSliceCount = new int[48];

            // Array of spans that each time slice belongs to
            List<AppointmentSliceSpan>[] slices = new List<AppointmentSliceSpan>[48];

            foreach (UIElement elem in items)
            {
                // Children without both times take no part in the overlap counts.
                if (!AppointmentSliceSpan.HasTimeSet(elem))
                    continue;

                AppointmentSliceSpan span = AppointmentSliceSpan.FromElement(elem);
                bool handleAdjust = false;
                int lastSpanColumns = -1;
                int maxColumns = -1;
                // loop through slices
                for (int s = span.StartSlice; s <= span.EndSlice; s++)
                {
                    if (slices[s] == null)
                        slices[s] = new List<AppointmentSliceSpan>();

                    // The first and last slices may be only partly covered, so a span already
                    // there might not share any real time with this one. In those slices the count
                    // grows only if DateHelper.TimePeriodsOverlap reports an overlap with at least
                    // one existing span.
                    if (slices[s].Count > 0 && (s == span.StartSlice || s == span.EndSlice))
                    {
                        // Check the spans already in the first or last slice for a real time overlap
                        foreach (AppointmentSliceSpan existingSpan in slices[s])
                        {
                            if (DateHelper.TimePeriodsOverlap(span.StartTime, span.EndTime, existingSpan.StartTime, existingSpan.EndTime))
                            {
                                halfHourSliceCount[s]++;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Quick shortcut
                        halfHourSliceCount[s]++;
                    }
                    // Notes whether the column count changes from slice to slice within this
                    // child's span.
                    if (lastSpanColumns != -1 && lastSpanColumns != halfHourSliceCount[s])
                    {
                        handleAdjust = true;
                    }
                    lastSpanColumns = halfHourSliceCount[s];
                    maxColumns = Math.Max(maxColumns, halfHourSliceCount[s]);
                    slices[s].Add(span); // add all slices the item spans to
                }
                // Levels the whole span to its highest count. With counts 1, 2, 1 over three
                // slices, all three become 2, so the child gets the same column width along its
                // whole height.
                if (handleAdjust)
                {
                    // Make sure all the slices have the max column height
                    for (int s = span.StartSlice; s <= span.EndSlice; s++)
                    {
                        halfHourSliceCount[s] = maxColumns;
                    }
                }
            }

            // Second pass: sizes each child from the overlap counts.
            foreach (UIElement elem in items)
            {
                AppointmentView apv = elem as AppointmentView;
                if (apv != null && apv.StartTime != null && apv.EndTime != null)
                {
                    // An AppointmentView gets the width divided by its span's highest column
                    // count, rounded down, and the full panel height. A width of 492 with 3
                    // columns gives 164. Math.Max(1, ...) avoids dividing by zero.
                    Size s = new Size(Math.Floor(size.Width / Math.Max(1, MaxSliceNumberInSpan(apv, halfHourSliceCount))), size.Height);
                    apv.Measure(s);
                    continue;
                }
                if (AppointmentSliceSpan.HasTimeSet(elem))
                {
                    // Other timed elements get a height of one slice per 30 minutes, at least one
                    // slice (ScheduleSettings.HalfHourViewSliceHeight). If that setting were 23,
                    // 90 minutes would give 3 * 23 = 69.
                    double minHeight = ScheduleSettings.HalfHourViewSliceHeight;
                    TimeSpan ts = CalendarView.GetEndTime(elem).Value.Subtract(CalendarView.GetStartTime(elem).Value);
                    Size s = new Size(Math.Floor(size.Width / Math.Max(1, MaxSliceNumberInSpan(elem, halfHourSliceCount))), 
                        Math.Max(minHeight, Math.Round(ts.TotalMinutes / 30d * minHeight)));
                    elem.Measure(s);
                }
                else
                {
                    // Untimed children are measured with the panel's whole available size.
                    elem.Measure(availableSize);
                }
            }

            // Kept for ArrangeOverride, which reads these counts instead of recounting.
            _HalfHourSliceCount = halfHourSliceCount;

            return size;
        }

        /// <summary>
        /// Per-slice column counts from the last measure pass.
        /// </summary>
        int[] _HalfHourSliceCount;

        /// <summary>
        /// Creates the comparer once and reuses it for every sort.
        /// </summary>
        private IComparer<UIElement> GetStartTimeComparer()
        {
            if (_StartTimeComparer == null)
                _StartTimeComparer = new StartTimeComparer();
            return _StartTimeComparer;
        }
        private StartTimeComparer _StartTimeComparer;

        private class StartTimeComparer : IComparer<UIElement>
        {
            #region IComparer<UIElement> Members

            /// <summary>
            /// Items with no start or end compare as greater, so they sort toward the end; two such
            /// items compare as equal. Past that check every item has both times.
            /// </summary>
            public int Compare(UIElement x, UIElement y)
            {
                DateTime xsdate, ysdate, xedate, yedate;
                bool xHasTime = AppointmentSliceSpan.HasTimeSet(x), yHasTime = AppointmentSliceSpan.HasTimeSet(y);
                if (!xHasTime || !yHasTime)
                    return xHasTime == yHasTime ? 0 : (xHasTime ? -1 : 1);
                if (x is AppointmentView)
                {
                    xsdate = ((AppointmentView)x).StartTime.Value;
                    xedate = ((AppointmentView)x).EndTime.Value;
                }
                else
                {
                    xsdate = CalendarView.GetStartTime(x).Value;
                    xedate = CalendarView.GetEndTime(x).Value;
                }

                if (y is AppointmentView)
                {
                    ysdate = ((AppointmentView)y).StartTime.Value;
                    yedate = ((AppointmentView)y).EndTime.Value;
                }
                else
                {
                    ysdate = CalendarView.GetStartTime(y).Value;
                    yedate = CalendarView.GetEndTime(y).Value;
                }
                // On equal starts the later end sorts first, so the longer item is placed ahead of
                // the shorter one.
                if (xsdate == ysdate)
                {
                    if (xedate > yedate)
                        return -1;
                    return xedate < yedate ? 1 : 0;
                }
                if (xsdate < ysdate)
                    return -1;
                return 1;
            }

            #endregion
        }

        /// <summary>
        /// Returns the highest column count across the slices the element covers, or 0 when it
        /// lacks either time. MeasureOverride wraps the result in Math.Max(1, ...);
        /// GetAppointmentRect uses it directly as an array length.
        /// </summary>
        private int MaxSliceNumberInSpan(UIElement apv, int[] halfHourSliceCount)
        {
            if (AppointmentSliceSpan.HasTimeSet(apv))
            {
                AppointmentSliceSpan span = AppointmentSliceSpan.FromElement(apv);
                int max = 0;
                for (int s = span.StartSlice; s <= span.EndSlice; s++)
                {
                    max = Math.Max(max, halfHourSliceCount[s]);
                }
                return max;
            }
            return 0;
        }

        /// <summary>
        /// Places each child using the counts from the last measure. Children are handled in the
        /// same start-time order as in measure, so column assignment follows the same precedence.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            int[] halfHourSliceCount = _HalfHourSliceCount;
            // Created fresh on every arrange, so column occupancy starts empty each pass.
            SliceUsageInfo[] sliceInfo = new SliceUsageInfo[48];

            List<UIElement> items = new List<UIElement>(this.InternalChildren.Count);
            foreach (UIElement elem in InternalChildren)
            {
                items.Add(elem);
            }

            items.Sort(GetStartTimeComparer());

            // The content width subtracts 8 plus the horizontal padding, as MeasureOverride does.
            // Columns start one pixel to the right of the left padding.
            double innerWidth = Math.Max(0, finalSize.Width - (8 + Padding.Left + Padding.Right));
            double defaultX = Padding.Left + 1;

            foreach (UIElement elem in items)
            {
                AppointmentView apv = elem as AppointmentView;
                if (apv != null && apv.StartTime != null)
                {
                    // An AppointmentView is positioned from its own StartTime and EndTime.
                    Rect r = GetAppointmentRect(apv, sliceInfo, halfHourSliceCount, defaultX, innerWidth);
                    apv.Arrange(r);
                    continue;
                }
                if (AppointmentSliceSpan.HasTimeSet(elem))
                {
                    Rect r = GetAppointmentRect(elem, CalendarView.GetStartTime(elem).Value, CalendarView.GetEndTime(elem).Value, sliceInfo, halfHourSliceCount, defaultX, innerWidth);
                    elem.Arrange(r);
                }
                else
                {
                    // Untimed children are placed at their Canvas.Left and Canvas.Top with their
                    // desired size.
                    elem.Arrange(new
                        Rect(Canvas.GetLeft(elem), Canvas.GetTop(elem),
                        elem.DesiredSize.Width, elem.DesiredSize.Height));
                }
            }

            return base.ArrangeOverride(finalSize);
        }

        private Rect GetAppointmentRect(AppointmentView apv, SliceUsageInfo[] sliceInfo, int[] halfHourSliceCount, double defaultX, double innerWidth)
        {
            return GetAppointmentRect(apv, apv.StartTime.Value, apv.EndTime.Value, sliceInfo, halfHourSliceCount, defaultX, innerWidth);
        }
        /// <summary>
        /// Builds a child's rectangle. Y comes from the start time of day, the column comes from
        /// the first free column in the starting slice, and height comes from duration or desired
        /// size.
        /// </summary>
        private Rect GetAppointmentRect(UIElement elem, DateTime startTime, DateTime endTime, SliceUsageInfo[] sliceInfo, int[] halfHourSliceCount, double defaultX, double innerWidth)
        {
            Rect rect = new Rect();
            // Y is minutes since midnight divided by 30, times the slice height. 9:15 with a
            // height of 23 gives 18.5 * 23 = 425.5, which rounds to 426.
            rect.Y = Math.Round((startTime.Subtract(startTime.Date).TotalMinutes / 30 * HalfHourSliceHeight));
            AppointmentSliceSpan span = AppointmentSliceSpan.FromElement(elem);

            for (int s = span.StartSlice; s <= span.EndSlice; s++)
            {
                // Columns of a slice are created by the first element that covers it, sized to
                // that element's highest count. Later elements reuse them. Positions are evenly
                // spaced: an innerWidth of 300 with 3 columns gives steps of 100 from defaultX.
                if (sliceInfo[s].ColumnUsed == null)
                {
                    sliceInfo[s].ColumnUsed = new bool[MaxSliceNumberInSpan(elem, halfHourSliceCount)];
                    sliceInfo[s].ColumnPositions = new double[sliceInfo[s].ColumnUsed.Length];
                    double x = defaultX;
                    double width = Math.Floor(innerWidth / sliceInfo[s].ColumnPositions.Length);
                    for (int i = 0; i < sliceInfo[s].ColumnPositions.Length; i++)
                    {
                        sliceInfo[s].ColumnPositions[i] = x;
                        x += width;
                    }
                }
            }

            bool found = false;
            // Looks for the leftmost free column in the starting slice only.
            for (int col = 0; col < sliceInfo[span.StartSlice].ColumnUsed.Length; col++)
            {
                if (!sliceInfo[span.StartSlice].ColumnUsed[col])
                {
                    rect.X = sliceInfo[span.StartSlice].ColumnPositions[col];
                    // Width is one column times (columns in the start slice − this element's
                    // highest count + 1). When the two counts match, that is exactly one column.
                    // Three columns with a highest count of 2 give two columns of width.
                    rect.Width = Math.Floor(innerWidth / sliceInfo[span.StartSlice].ColumnPositions.Length) * (sliceInfo[span.StartSlice].ColumnPositions.Length - MaxSliceNumberInSpan(elem, halfHourSliceCount) + 1);
                    // Marks the chosen column as taken in every covered slice whose position for
                    // that column is at or right of rect.X.
                    for (int s = span.StartSlice; s <= span.EndSlice; s++)
                    {
                        if (sliceInfo[s].ColumnPositions[col] >= rect.X)
                            sliceInfo[s].ColumnUsed[col] = true;
                    }
                    found = true;
                    break;
                }
            }
            // When every column is taken, the element goes into the last column at one column's
            // width. When the start slice has no columns at all, X and Width stay 0.
            if (!found && sliceInfo[span.StartSlice].ColumnUsed.Length > 0)
            {
                rect.X = sliceInfo[span.StartSlice].ColumnPositions[sliceInfo[span.StartSlice].ColumnPositions.Length - 1];
                rect.Width = Math.Floor(innerWidth / sliceInfo[span.StartSlice].ColumnPositions.Length);
            }
            // A non-AppointmentView element is at least as tall as its duration (one slice per 30
            // minutes, never under one slice). It grows to its desired height when that is larger.
            if (!(elem is AppointmentView))
            {
                double minHeight = ScheduleSettings.HalfHourViewSliceHeight;
                TimeSpan ts = endTime.Subtract(startTime);
                double height = Math.Max(minHeight, Math.Round(ts.TotalMinutes / 30d * minHeight));
                Size s = elem.DesiredSize;
                // Height is the duration height when the desired height is below it.
                // Otherwise the desired height is used.
                if (s.Height < height)
                    rect.Height = height;
                else
                    rect.Height = s.Height;
            }
            else
            {
                // An AppointmentView uses its desired height from measure unchanged.
                rect.Height = elem.DesiredSize.Height;
            }
            return rect;
        }

        private void IncreaseMaxSliceXPositions(AppointmentView apv, int[] sliceXPositions, double r)
        {
            if (apv == null || apv.StartTime == null || apv.EndTime == null)
                return;
            AppointmentSliceSpan span = new AppointmentSliceSpan(apv);

            for (int slice = span.StartSlice; slice <= span.EndSlice; slice++)
            {
                sliceXPositions[slice] = (int)Math.Max(sliceXPositions[slice], r);
            }
        }

        /// <summary>
        /// Structure of time slice info, used for calculating layout
        /// </summary>
        struct AppointmentSliceSpan
        {
            /// <summary>
            /// A span with all fields at their defaults: slice 0 and DateTime.MinValue.
            /// </summary>
            public static AppointmentSliceSpan Empty = new AppointmentSliceSpan();

            /// <summary>
            /// Leaves slice 0 and DateTime.MinValue in place when the appointment lacks either
            /// time.
            /// </summary>
            public AppointmentSliceSpan(AppointmentView apv)
            {
                StartSlice = 0;
                EndSlice = 0;
                StartTime = DateTime.MinValue;
                EndTime = DateTime.MinValue;
                if (apv != null && apv.StartTime != null && apv.EndTime != null)
                    Initialize(apv.StartTime.Value, apv.EndTime.Value);
            }
            /// <summary>
            /// Same as the AppointmentView constructor, but reads the CalendarView attached start
            /// and end values.
            /// </summary>
            public AppointmentSliceSpan(UIElement element)
            {
                StartSlice = 0;
                EndSlice = 0;
                StartTime = DateTime.MinValue;
                EndTime = DateTime.MinValue;
                DateTime? start = CalendarView.GetStartTime(element);
                DateTime? end = CalendarView.GetEndTime(element);
                if (start != null && end != null)
                    Initialize(start.Value, end.Value);
            }

            private void Initialize(DateTime startTime, DateTime endTime)
            {
                TimeSpan ts = endTime.Subtract(startTime);
                // Counts the 30-minute steps the item runs past its starting slice, minus one when
                // it starts exactly on a slice boundary. 9:00 to 10:00 gives ceil(2) − 1 = 1,
                // covering slices 18 and 19. 9:10 to 9:40 gives ceil(1) − 0 = 1, also covering 18
                // and 19. A zero-length item gives max(0, −1) = 0.
                int span = Math.Max(0, (int)Math.Ceiling(ts.TotalMinutes / 30) - ((startTime.Minute == 0 || startTime.Minute == 30) ? 1 : 0));
                // Hour times two, plus one for the second half of the hour: 9:10 is slice 18 and
                // 9:40 is slice 19. The largest start slice is 47, for 23:30.
                int s = startTime.Hour * 2 + (startTime.Minute >= 30 ? 1 : 0);
                StartSlice = s;
                // Capped at the last slice, so items running past midnight stop at 47.
                EndSlice = Math.Min(47, s + span);
                StartTime = startTime;
                EndTime = endTime;
            }

            /// <summary>
            /// Determines whether the specified element is an UIElement with set attached Start and Time property values.
            /// </summary>
            /// <param name="elem">The elem.</param>
            /// <returns>
            /// 	<c>true</c> if the specified element has time set; otherwise, <c>false</c>.
            /// </returns>
            public static bool HasTimeSet(UIElement elem)
            {
                // An AppointmentView is judged by its own StartTime and EndTime, not by the
                // attached values.
                if (elem is AppointmentView)
                {
                    AppointmentView apv = (AppointmentView)elem;
                    return apv.StartTime != null && apv.EndTime != null;
                }
                return CalendarView.GetStartTime(elem)!= null && CalendarView.GetEndTime(elem) != null;
            }

            /// <summary>
            /// Chooses the constructor matching the element's kind, so both sources of times yield
            /// the same slice math.
            /// </summary>
            public static AppointmentSliceSpan FromElement(UIElement elem)
            {
                if (elem is AppointmentView)
                {
                    return new AppointmentSliceSpan((AppointmentView)elem);
                }
                return new AppointmentSliceSpan(elem);
            }

            /// <summary>
            /// Inclusive slice indexes from 0 to 47, alongside the exact times used for the overlap
            /// checks in MeasureOverride.
            /// </summary>
            public int StartSlice;
            public int EndSlice;
            public DateTime StartTime;
            public DateTime EndTime;
        }

        /// <summary>
        /// Adds the element to this panel's logical tree.
        /// </summary>
        internal void SetLogicalParent(UIElement element)
        {
            AddLogicalChild(element);
        }

        /// <summary>
        /// Removes the element from this panel's logical tree.
        /// </summary>
        internal void ClearLogicalParent(UIElement element)
        {
            RemoveLogicalChild(element);
        }

        /// <summary>
        /// Exposes only the AppointmentView children as logical children. The rest of the base
        /// enumeration is filtered out into a new list on each call.
        /// </summary>
        protected override System.Collections.IEnumerator LogicalChildren
        {
            get
            {
                ArrayList elements = new ArrayList();
                IEnumerator enumerator = base.LogicalChildren;
                enumerator.Reset();
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current is AppointmentView)
                        elements.Add(enumerator.Current);
                }
                return elements.GetEnumerator();
            }
        }
    }
}
