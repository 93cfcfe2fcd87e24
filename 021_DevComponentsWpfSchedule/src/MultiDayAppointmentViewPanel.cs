/*
 * Lays out appointment views and other dated elements across a strip of DisplayNumberOfDays days
 * starting at DisplayFromDate. With one day, children stack vertically at full width. With more
 * days, each dated child gets an X offset and width in proportion to its date range, clipped to
 * the shown days, and a per-day height array stacks items that share a day. MeasureOverride and
 * ArrangeOverride each rebuild that array through CalculatePerDayHeight, and ArrangeOverride first
 * sorts children with DurationComparer. Items that start before or end after the shown range grow
 * into the panel's padding.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Represents container that handles the correct layout of the multi-day appointment view element.
    /// </summary>
    public class MultiDayAppointmentViewPanel : Panel, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Identifies the BorderBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderBrushProperty =
            DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(MultiDayAppointmentViewPanel), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Created lazily by GetDurationComparer and set back to null by Dispose. The comparer has
        /// no fields, so one instance serves every sort.
        /// </summary>
        private DurationComparer _DurationComparer = null;

        /// <summary>
        /// Identifies the MultiDayAppointmentViewPanel.Padding dependency property.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register("Padding", typeof(Thickness), typeof(MultiDayAppointmentViewPanel), new FrameworkPropertyMetadata(new Thickness()));

        /// <summary>
        /// Identifies the MultiDayAppointmentViewPanel.DisplayFromDate dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayFromDateProperty =
            DependencyProperty.Register("DisplayFromDate", typeof(DateTime), typeof(MultiDayAppointmentViewPanel), new FrameworkPropertyMetadata(DateTime.MinValue));

        /// <summary>
        /// Identifies the MultiDayAppointmentViewPanel.DisplayNumberOfDays dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayNumberOfDaysProperty =
            DependencyProperty.Register("DisplayNumberOfDays", typeof(int), typeof(MultiDayAppointmentViewPanel), new FrameworkPropertyMetadata(1));

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the border brush.
        /// </summary>
        public Brush BorderBrush
        {
            // Only OnRender reads this. A null brush means no border is drawn.
            get { return (Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Padding used to Inflate bounding rectangle when doing layout for child appointments.
        /// </summary>
        public Thickness Padding
        {
            // Padding is taken off the width given to children. It is added back to an item's
            // width when the item runs past either end of the displayed range.
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DisplayFromDate.
        /// </summary>
        public DateTime DisplayFromDate
        {
            // Start of the first day column. In multi-day mode every X offset is the number of
            // days, including fractions from the time of day, measured from this value.
            get { return (DateTime)GetValue(DisplayFromDateProperty); }
            set { SetValue(DisplayFromDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of days that are displayed.
        /// </summary>
        public int DisplayNumberOfDays
        {
            // A value of 1 selects vertical stacking. Any larger value switches measure and
            // arrange to day columns. The value also sets the length of the per-day height arrays.
            get { return (int)GetValue(DisplayNumberOfDaysProperty); }
            set { SetValue(DisplayNumberOfDaysProperty, value); }
        }

        #endregion
        
        #region Internal Implementation

        /// <summary>
        /// Destructor.
        /// </summary>
        ~MultiDayAppointmentViewPanel()
        {
        }
        /// <summary>
        /// Creates MultiDayPanelUIElementCollection for the panel.
        /// </summary>
        /// <param name="logicalParent">Logical parent element.</param>
        /// <returns></returns>
        protected override UIElementCollection CreateUIElementCollection(FrameworkElement logicalParent)
        {
            // On Add the returned collection makes each AppointmentView child a logical child of
            // this panel through SetLogicalParent. On Remove it drops that link through
            // ClearLogicalParent.
            return new MultiDayPanelUIElementCollection(this, logicalParent);
        }
        /// <summary>
        /// Called from OnRender
        /// </summary>
        /// <param name="dc">DrawingContext parameter.</param>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            Rect bounds = new Rect(RenderSize);

            if (BorderBrush != null)
            {
                // The border is a 1-pixel pen drawn around the full render size.
                Pen borderPen = new Pen(BorderBrush, 1);
                dc.DrawRectangle(null, borderPen, bounds);
                bounds.Inflate(-1, -1);
            }
        }

        /// <summary>
        /// Measures the children.
        /// </summary>
        /// <param name="availableSize">Available size.</param>
        /// <returns>Desired size.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Width falls back to 800 when the available width is unbounded, NaN or zero.
            // Otherwise the horizontal padding is removed and the result is rounded and clamped at
            // zero. For example, 710 available with 5 padding on each side gives 700. Height
            // starts at 0 and is built up below.
            Size panelDesiredSize = new Size(Math.Max(0, double.IsInfinity(availableSize.Width) || double.IsNaN(availableSize.Width) || availableSize.Width == 0 ? 800 : Math.Round(availableSize.Width - Padding.Left - Padding.Right)), 0);
            UIElementCollection children = this.InternalChildren;
            // Only the width of children is limited; their height may be anything.
            Size childConstraint = new Size(panelDesiredSize.Width, double.PositiveInfinity);
            DateTime displayFromDate = this.DisplayFromDate;
            // Exclusive end of the shown range: the start of the day after the last column.
            DateTime displayToDate = this.DisplayFromDate.AddDays(this.DisplayNumberOfDays);
            // Holds one running height per day column. It is used only when more than one day is
            // shown.
            double[] dayHeight = new double[this.DisplayNumberOfDays];
            double maxHeightPerDay = 0;

            foreach (UIElement child in children)
            {
                AppointmentView appView = child as AppointmentView;
                // A child counts as dated if it is an AppointmentView or carries both attached
                // CalendarView times. Any other child is measured at the plain constraint.
                if (appView != null || HasDateAssigned(child))
                {
                    DateTime appViewStart, appViewEnd;
                    if (appView != null)
                    {
                        appViewStart = appView.StartTime.Value;
                        appViewEnd = appView.EndTime.Value;
                        if (appViewStart.CompareTo(appViewEnd) == 0)
                        {
                            // Add 1 minute to frame if it is 0 time appointment since 0 minute appointment do not display
                            appViewEnd = appViewEnd.AddMinutes(1);
                        }
                    }
                    else
                    {
                        appViewStart = CalendarView.GetStartTime(child).Value;
                        appViewEnd = CalendarView.GetEndTime(child).Value;
                    }
                    Size finalSize = childConstraint;
                    // An item that starts before the range gets the left padding added to its
                    // width so it can reach into it. The right side works the same way for an item
                    // that ends after the range.
                    if (appViewStart < displayFromDate)
                        finalSize.Width += this.Padding.Left;
                    
                    if (appViewEnd > displayToDate)
                        finalSize.Width += this.Padding.Right;

                    if (this.DisplayNumberOfDays > 1)
                    {
                        // Split into per day part and arrange...
                        DateTime partStart = appViewStart > displayFromDate ? appViewStart : displayFromDate;
                        // Clipping to the shown window keeps the width and the day indexes inside
                        // the displayed days.
                        DateTime partEnd = appViewEnd > displayToDate ? displayToDate : appViewEnd;
                        double perDayWidth = finalSize.Width / this.DisplayNumberOfDays;
                        // With a width of 700 and 7 days, each day is 100 wide. A part covering
                        // 2.5 days measures 250 wide, and a part shorter than one day still gets
                        // the full 100.
                        finalSize.Width = Math.Max(1, partEnd.Subtract(partStart).TotalDays) * perDayWidth;
                        child.Measure(finalSize);
                        // maxHeightPerDay ends as the tallest per-day stack over all dated
                        // children, and that becomes the content height.
                        maxHeightPerDay = Math.Max(maxHeightPerDay, CalculatePerDayHeight(ref dayHeight, child.DesiredSize.Height, partStart, partEnd));
                    }
                    else
                    {
                        child.Measure(finalSize);
                    }
                }
                else
                {
                    // Undated children take the full panel width.
                    child.Measure(childConstraint);
                }

                // In single-day mode child heights are added together, each rounded up first.
                if (this.DisplayNumberOfDays == 1)
                    panelDesiredSize.Height += Math.Ceiling(child.DesiredSize.Height);
            }

            if (this.DisplayNumberOfDays > 1)
            {
                panelDesiredSize.Height += maxHeightPerDay;
            }
            // Vertical padding is added once, whichever mode is active.
            panelDesiredSize.Height += (Padding.Top + Padding.Bottom);
            return panelDesiredSize;
        }

        /// <summary>
        /// A child with only one of the two attached times counts as undated.
        /// </summary>
        private bool HasDateAssigned(UIElement item)
        {
            return (CalendarView.GetStartTime(item) != null && CalendarView.GetEndTime(item) != null);
        }

        private double CalculatePerDayHeight(ref double[] dayHeight, double elementHeight, DateTime appViewStart, DateTime appViewEnd)
        {
            // Index of the column holding the part's start, counted in whole days from
            // DisplayFromDate. A start before DisplayFromDate clamps to column 0.
            int firstDayIndex = (int)Math.Max(Math.Floor(appViewStart.Subtract(this.DisplayFromDate).TotalDays), 0);
            // Adds the number of days covered, rounded up. For a range of Tue 00:00 to Thu 00:00
            // with DisplayFromDate Mon 00:00, the first index is 1 and the span is 2, so columns 1
            // and 2 are stacked.
            int lastDayIndex = firstDayIndex + (int)Math.Min(dayHeight.Length, Math.Ceiling(Math.Abs((appViewStart < this.DisplayFromDate ? this.DisplayFromDate : appViewStart).Subtract(appViewEnd).TotalDays)));
            double maxHeight = 0;
            for (int dayIndex = firstDayIndex; dayIndex < lastDayIndex; dayIndex++)
            {
                // The array is passed by reference and shared across calls, so each element stacks
                // on top of those added before it in the same pass.
                dayHeight[dayIndex] += elementHeight;
                maxHeight = Math.Max(maxHeight, dayHeight[dayIndex]);
            }
            // Returns the tallest covered column after this element is added. ArrangeOverride
            // subtracts the element's own height from this value to find its top.
            return maxHeight;
        }

        /// <summary>
        /// Arranges the children.
        /// </summary>
        /// <param name="finalSize">Final size.</param>
        /// <returns>Desired size.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Sorting a copy leaves the order of InternalChildren unchanged.
            List<UIElement> childElements = new List<UIElement>(this.InternalChildren.Count);
            foreach (UIElement elm in this.InternalChildren)
                childElements.Add(elm);

            // In multi-day mode, children are stacked in comparer order: higher appointment type
            // first, then shorter duration first, and then later start first.
            if (this.DisplayNumberOfDays > 1)
                childElements.Sort(GetDurationComparer());

            Rect childRect = new Rect(finalSize);
            // Children start below the top padding; X starts at the left padding.
            childRect.Location = new Point(this.Padding.Left, this.Padding.Top);
            // Children get the width left after horizontal padding, never less than zero.
            childRect.Width = Math.Max(0, childRect.Width - this.Padding.Left - this.Padding.Right);

            DateTime displayFromDate = this.DisplayFromDate;
            DateTime displayToDate = this.DisplayFromDate.AddDays(this.DisplayNumberOfDays);

            // A fresh array, so arranging restacks from zero and does not reuse the totals built
            // in MeasureOverride.
            double[] dayHeight = new double[this.DisplayNumberOfDays];
            foreach (UIElement child in childElements)
            {
                AppointmentView appView = child as AppointmentView;
                if (appView != null || HasDateAssigned(child))
                {
                    DateTime appViewStart, appViewEnd;
                    if (appView != null)
                    {
                        appViewStart = appView.StartTime.Value;
                        appViewEnd = appView.EndTime.Value;
                        if (appViewStart.CompareTo(appViewEnd) == 0)
                        {
                            // Add 1 minute to frame if it is 0 time appointment since 0 minute appointment do not display
                            appViewEnd = appViewEnd.AddMinutes(1);
                        }
                    }
                    else
                    {
                        appViewStart = CalendarView.GetStartTime(child).Value;
                        appViewEnd = CalendarView.GetEndTime(child).Value;
                    }
                    Rect finalRect = childRect;
                    // Each child keeps the height it reported in MeasureOverride.
                    finalRect.Height = child.DesiredSize.Height;
                    if (appViewStart < displayFromDate)
                    {
                        // X is reset to 0 so the item starts at the panel edge, inside the left
                        // padding, and its width grows by that same padding.
                        finalRect.X = 0;
                        finalRect.Width += this.Padding.Left;
                    }
                    if (appViewEnd > displayToDate)
                        finalRect.Width += this.Padding.Right;

                    if (this.DisplayNumberOfDays > 1)
                    {
                        // Split into per day part and arrange...
                        DateTime partStart = appViewStart > displayFromDate ? appViewStart : displayFromDate;
                        DateTime partEnd = appViewEnd > displayToDate ? displayToDate : appViewEnd;

                        double perDayWidth = finalRect.Width / this.DisplayNumberOfDays;
                        // With each day 100 wide, a part starting 2.5 days after DisplayFromDate
                        // moves right by 250.
                        finalRect.X += (perDayWidth * partStart.Subtract(displayFromDate).TotalDays);
                        finalRect.Width = perDayWidth * Math.Max(1, partEnd.Subtract(partStart).TotalDays);

                        // If the covered columns already hold 20 and 0 and the element is 20 tall,
                        // the returned maximum is 40, so the element is placed 20 below the top
                        // padding.
                        finalRect.Y = childRect.Y + (CalculatePerDayHeight(ref dayHeight, finalRect.Height, partStart, partEnd) - finalRect.Height);
                    }

                    child.Arrange(finalRect);
                }
                else
                {
                    // Undated children span the full content width at the current row.
                    child.Arrange(new Rect(childRect.Location, new Size(childRect.Width, child.DesiredSize.Height)));
                }
                
                // Only single-day mode moves the next row down. In multi-day mode, undated
                // children all sit at the top padding.
                if (this.DisplayNumberOfDays == 1)
                    childRect.Y += child.DesiredSize.Height;
            }

            // The panel takes whatever size it was given.
            return finalSize;
        }

        internal void SetLogicalParent(UIElement element)
        {
            this.AddLogicalChild(element);
        }

        internal void ClearLogicalParent(UIElement element)
        {
            this.RemoveLogicalChild(element);
        }

        /// <summary>
        /// Creates the comparer on first use and reuses it afterwards.
        /// </summary>
        private IComparer<UIElement> GetDurationComparer()
        {
            if (_DurationComparer == null)
            {
                _DurationComparer = new DurationComparer();
            }
            return _DurationComparer;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Realeses unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // Only drops the cached comparer. A later arrange recreates it through
            // GetDurationComparer.
            this._DurationComparer = null;
        }

        #endregion

        #region DurationComparer

        /// <summary>
        /// Orders children for multi-day stacking, so that items sorted earlier claim the lower
        /// rows of each day column.
        /// </summary>
        private class DurationComparer : IComparer<UIElement>
        {

            #region IComparer<UIElement> Members

            public int Compare(UIElement x, UIElement y)
            {
                DateTime xStart, yStart, xEnd, yEnd;
                Model.eAppointmentType xAppType, yAppType;
                if (x is AppointmentView)
                {
                    xStart = ((AppointmentView)x).StartTime.Value;
                    xEnd = ((AppointmentView)x).EndTime.Value;
                    xAppType = ((AppointmentView)x).AppointmentType;
                }
                else
                {
                    // A non-appointment element that lacks either attached time makes the
                    // comparison return 0, so it ranks equal to anything.
                    DateTime? dtX = CalendarView.GetStartTime(x);
                    if (dtX != null)
                        xStart = dtX.Value;
                    else
                        return 0;

                    dtX = CalendarView.GetEndTime(x);
                    if (dtX != null)
                        xEnd = dtX.Value;
                    else
                        return 0;
                    // Attached-time elements use the None type, so they are grouped apart from
                    // appointments of other types.
                    xAppType = Model.eAppointmentType.None;
                }

                if (y is AppointmentView)
                {
                    yStart = ((AppointmentView)y).StartTime.Value;
                    yEnd = ((AppointmentView)y).EndTime.Value;
                    yAppType = ((AppointmentView)y).AppointmentType;
                }
                else
                {
                    DateTime? dtY = CalendarView.GetStartTime(y);
                    if (dtY != null)
                        yStart = dtY.Value;
                    else
                        return 0;

                    dtY = CalendarView.GetEndTime(y);
                    if (dtY != null)
                        yEnd = dtY.Value;
                    else
                        return 0;
                    yAppType = Model.eAppointmentType.None;
                }

                TimeSpan xDuration = xEnd.Subtract(xStart);
                TimeSpan yDuration = yEnd.Subtract(yStart);

                // Duration and start time decide the order only between items of the same type.
                if (xAppType == yAppType)
                {
                    if (xDuration == yDuration)
                    {
                        // The later start returns -1, the earlier start 1, and an equal start 0.
                        if (xStart > yStart)
                            return -1;
                        if (xStart < yStart)
                            return 1;
                        return 0;
                    }

                    // The shorter duration sorts first.
                    if (xDuration < yDuration)
                        return -1;
                    return 1;
                }

                // The higher type value sorts earlier, regardless of duration.
                if (xAppType > yAppType)
                    return -1;
                return 1;
            }

            #endregion
        }
        #endregion
    }
}
