/*
 * Lays out a WPF timetable as a ListBox whose items fill a grid of class periods, together with a
 * column-header grid and a ledger grid of time slots. Each layout property runs InvalidatePlate,
 * which rebuilds the columns and rows and then re-places every generated container. A container's
 * cell comes from its item index in row-major order, and one row is skipped for the lunch slot.
 * Mouse handlers keep two flag-driven gestures: a drag that raises ItemDragMoved from one
 * container to another, and a drag-copy that collects the selected data items and raises
 * ItemDragCopied on button release. Private storyboard helpers animate the star weights of one
 * column and one row.
 */
using CalleVex.Common.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex.Widget.Timetable.Helper;

namespace CalleVex.Widget.Timetable.Controls
{
    /// <summary>
    /// A ListBox whose items panel is the Grid found inside PART_Items. PART_Column holds one
    /// header element per entry in Columns, and PART_Ledger holds the time-slot labels, with an
    /// Auto header row at index 0, so ledger row i+1 sits level with panel row i.
    /// </summary>
    [TemplatePart(Name = "PART_Column", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_Items", Type = typeof(ItemsPresenter))]
    [TemplatePart(Name = "PART_Ledger", Type = typeof(Grid))]
    class Timetable : ListBox
    {
        /// <summary>
        /// Each instance gets its own collection because the property's metadata default is null.
        /// Setting it runs OnInvalidatePlate, which does nothing visible before the template parts
        /// exist.
        /// </summary>
        public Timetable()
        {
            Columns = new TimetableColumnCollection();
            
            // The lunch ledger cell stretches across the panel through a negative right margin, so
            // the margin has to follow each change of size.
            this.SizeChanged += Timetable_SizeChanged;
        }

        /// <summary>
        /// Recomputes the lunch cell's margin from the items panel's current width. _lunch stays
        /// null until InvalidateRowDefintion has built a lunch row.
        /// </summary>
        private void Timetable_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_lunch != null)
            {
                // A right margin of minus the panel width makes the lunch cell, which sits in the
                // narrower ledger, run across the whole panel; ClipToBounds is set on it when it
                // is built.
                _lunch.Margin = new Thickness(0, 0, -1 * _panel.ActualWidth, 0);
            }
        }

        #region dependency properties

        /// <summary>
        /// dependency property of Columns
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(TimetableColumnCollection), typeof(Timetable), new FrameworkPropertyMetadata(null, OnInvalidatePlate));

        /// <summary>
        /// Gets or sets the columns.
        /// </summary>
        /// <value>The columns.</value>
        public TimetableColumnCollection Columns
        {
            // Changing this collection rebuilds the plate. Each entry is placed as a child of
            // PART_Column, and the entry count sets how many columns both grids get and how item
            // indexes wrap into rows.
            get { return (TimetableColumnCollection)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        /// <summary>
        /// dependency property of LedgerWidth
        /// </summary>
        public static readonly DependencyProperty LedgerWidthProperty = DependencyProperty.Register("LedgerWidth", typeof(double), typeof(Timetable), new FrameworkPropertyMetadata(OnLedgerWidthChanged));

        /// <summary>
        /// Gets or sets the width of the ledger.
        /// </summary>
        /// <value>The width of the ledger.</value>
        public double LedgerWidth
        {
            // Applied to PART_Ledger's Width only when the value changes after the template part
            // is found.
            get { return (double)GetValue(LedgerWidthProperty); }
            set { SetValue(LedgerWidthProperty, value); }
        }
        /// <summary>
        /// Copies the new width onto the ledger grid. Before OnApplyTemplate has found PART_Ledger,
        /// the value is stored but not applied.
        /// </summary>
        private static void OnLedgerWidthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var view = obj as Timetable;
            if (view != null && view._ledger != null)
            {
                view._ledger.Width = view.LedgerWidth;
            }
        }

        /// <summary>
        /// dependency property of ClassDuration
        /// </summary>
        public static readonly DependencyProperty ClassDurationProperty = DependencyProperty.Register("ClassDuration", typeof(double), typeof(Timetable), new FrameworkPropertyMetadata(OnInvalidatePlate));

        /// <summary>
        /// Gets or sets the duration of the every class
        /// </summary>
        /// <value>The duration of the class.</value>
        public double ClassDuration
        {
            // Read as minutes and truncated to an int in InvalidateRowDefintion, where it is added
            // to BreakTime to get the step between slot start times.
            get { return (double)GetValue(ClassDurationProperty); }
            set { SetValue(ClassDurationProperty, value); }
        }

        /// <summary>
        /// dependency property of BreakTime
        /// </summary>
        public static readonly DependencyProperty BreakTimeProperty = DependencyProperty.Register("BreakTime", typeof(double), typeof(Timetable), new FrameworkPropertyMetadata(OnInvalidatePlate));

        /// <summary>
        /// Gets or sets the break time of the every class
        /// </summary>
        /// <value>The break time.</value>
        public double BreakTime
        {
            // Minutes, truncated to an int. Together with ClassDuration it makes the step from one
            // class start to the next.
            get { return (double)GetValue(BreakTimeProperty); }
            set { SetValue(BreakTimeProperty, value); }
        }

        /// <summary>
        /// dependency property of ClassStartIndex
        /// </summary>
        public static readonly DependencyProperty ClassStartIndexProperty = DependencyProperty.Register("ClassStartIndex", typeof(double), typeof(Timetable), new FrameworkPropertyMetadata(OnInvalidatePlate));

        /// <summary>
        /// Gets or sets the 0-time class no.
        /// Equal '0' means there are 0-time class.
        /// If there are no 0-time class, ClassStartIndex should be '1'
        /// </summary>
        /// <value>The index of the class start.</value>
        public double ClassStartIndex
        {
            // Only 0 is treated specially. With 0, the lunch row moves one row later (LunchClass +
            // 1), so that LunchClass classes still come before lunch when numbering starts at
            // zero. Any other value is used only as the first class number on the ledger.
            get { return (double)GetValue(ClassStartIndexProperty); }
            set { SetValue(ClassStartIndexProperty, value); }
        }

        /// <summary>
        /// dependency property of ClassStartHour
        /// </summary>
        public static readonly DependencyProperty ClassStartHourProperty = DependencyProperty.Register("ClassStartHour", typeof(double), typeof(Timetable), new FrameworkPropertyMetadata(OnInvalidatePlate));

        /// <summary>
        /// Gets or sets the time of the day of start class.
        /// </summary>
        /// <value>The start class hour.</value>
        public double ClassStartHour
        {
            // Truncated to an int and used as the hour of the first ledger slot.
            get { return (double)GetValue(ClassStartHourProperty); }
            set { SetValue(ClassStartHourProperty, value); }
        }

        /// <summary>
        /// dependency property of ClassStartMinute
        /// </summary>
        public static readonly DependencyProperty ClassStartMinuteProperty = DependencyProperty.Register("ClassStartMinute", typeof(double), typeof(Timetable), new FrameworkPropertyMetadata(OnInvalidatePlate));

        /// <summary>
        /// Gets or sets the time of the hour of start class.
        /// </summary>
        /// <value>The start class minute.</value>
        public double ClassStartMinute
        {
            // Truncated to an int and used as the minute of the first ledger slot.
            get { return (double)GetValue(ClassStartMinuteProperty); }
            set { SetValue(ClassStartMinuteProperty, value); }
        }

        /// <summary>
        /// dependency property of TotalClass
        /// </summary>
        public static readonly DependencyProperty TotalClassProperty = DependencyProperty.Register("TotalClass", typeof(double), typeof(Timetable), new FrameworkPropertyMetadata(OnInvalidatePlate));

        /// <summary>
        /// Gets or sets the total counts.
        /// </summary>
        /// <value>The total counts.</value>
        public double TotalClass
        {
            // The ledger and panel get TotalClass + 1 rows, one of them for lunch, because the row
            // loop runs from 0 up to and including TotalClass.
            get { return (double)GetValue(TotalClassProperty); }
            set { SetValue(TotalClassProperty, value); }
        }

        /// <summary>
        /// dependency property of LunchDuration
        /// </summary>
        public static readonly DependencyProperty LunchDurationProperty = DependencyProperty.Register("LunchDuration", typeof(double), typeof(Timetable), new FrameworkPropertyMetadata(OnInvalidatePlate));

        /// <summary>
        /// Gets or sets the duration of the lunch break.
        /// </summary>
        /// <value>The duration of the lunch.</value>
        public double LunchDuration
        {
            // Minutes, truncated to an int. Only the lunch slot advances the clock by this amount
            // instead of class duration plus break.
            get { return (double)GetValue(LunchDurationProperty); }
            set { SetValue(LunchDurationProperty, value); }
        }

        /// <summary>
        /// dependency property of LunchClass
        /// </summary>
        public static readonly DependencyProperty LunchClassProperty = DependencyProperty.Register("LunchClass", typeof(double), typeof(Timetable), new FrameworkPropertyMetadata(OnInvalidatePlate));

        /// <summary>
        /// Gets or sets the lunch class.
        /// </summary>
        /// <value>The lunch class.</value>
        public double LunchClass
        {
            // Marks where the lunch row goes. With a nonzero ClassStartIndex it is panel row
            // LunchClass; with ClassStartIndex 0 it is panel row LunchClass + 1. Item rows at or
            // past that point move down one row.
            get { return (double)GetValue(LunchClassProperty); }
            set { SetValue(LunchClassProperty, value); }
        }

        /// <summary>
        /// Shared change callback for every property that affects the grid shape or the time
        /// labels. Each of them triggers a full rebuild.
        /// </summary>
        private static void OnInvalidatePlate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var view = obj as Timetable;
            if (view != null)
            {
                view.InvalidatePlate();
            }
        }

        /// <summary>
        /// dependency property of MoveItem
        /// </summary>
        public static readonly DependencyProperty MoveItemProperty = DependencyProperty.Register("MoveItem", typeof(TimetableItem), typeof(Timetable), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the move item.
        /// </summary>
        /// <value>The move item.</value>
        public TimetableItem MoveItem
        {
            // Holds the container on which a drag-move started. It is cleared when the mouse moves
            // with the left button released, but is kept after ItemDragMoved is raised.
            get { return (TimetableItem)GetValue(MoveItemProperty); }
            set { SetValue(MoveItemProperty, value); }
        }

        #endregion

        #region routed event

        /// <summary>
        /// item drag moved event
        /// </summary>
        public static readonly RoutedEvent ItemDragMovedEvent = EventManager.RegisterRoutedEvent("ItemDragMoved", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<TimetableItem>), typeof(Timetable));
        /// <summary>
        /// Raised when a drag that began on one container reaches a different container. OldValue
        /// is the start container (MoveItem) and NewValue is the target.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<TimetableItem> ItemDragMoved
        {
            add { AddHandler(ItemDragMovedEvent, value); }
            remove { RemoveHandler(ItemDragMovedEvent, value); }
        }

        /// <summary>
        /// item drag copied event
        /// </summary>
        public static readonly RoutedEvent ItemDragCopiedEvent = EventManager.RegisterRoutedEvent("ItemDragCopied", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Timetable));
        /// <summary>
        /// Raised on left-button release after a drag-copy gesture, only if at least one item was
        /// collected into DragCopyItems.
        /// </summary>
        public event RoutedEventHandler ItemDragCopied
        {
            add { AddHandler(ItemDragCopiedEvent, value); }
            remove { RemoveHandler(ItemDragCopiedEvent, value); }
        }

        #endregion

        #region public properties

        /// <summary>
        /// The data items selected while a drag-copy is active, with no duplicates. The list is
        /// cleared when a new copy source is chosen and is left in place after ItemDragCopied, so
        /// handlers can read it.
        /// </summary>
        private List<CalleVex.Common.Data.TimetableItem> _DragCopyItems = new List<CalleVex.Common.Data.TimetableItem>();
        public List<CalleVex.Common.Data.TimetableItem> DragCopyItems { get { return _DragCopyItems; } }

        /// <summary>
        /// The container that started the current drag-copy. It is cleared when the mouse moves
        /// with the left button up.
        /// </summary>
        public TimetableItem DragCopySourceItem { get; set; }

        #endregion

        #region template applied

        /// <summary>
        /// The Grid used as the items panel, found inside the PART_Items presenter. Item containers
        /// are placed in its cells.
        /// </summary>
        private Grid _panel;
        /// <summary>
        /// The header grid; its columns mirror _panel's columns one for one.
        /// </summary>
        private Grid _column;
        /// <summary>
        /// The time ledger grid; its row 0 is the header, so its row indexes are one more than
        /// _panel's.
        /// </summary>
        private Grid _ledger;
        
        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call has to come first so that the template's named parts exist when they
            // are looked up.
            base.OnApplyTemplate();

            // The items panel is not a named part, so it is found by searching the presenter's
            // visual tree for the first Grid.
            ItemsPresenter presenter = this.Template.FindName("PART_Items", this) as ItemsPresenter;
            if (presenter != null)
            {
                _panel = FindChildElementByType(presenter, typeof(Grid)) as Grid;
            }

            _column = this.Template.FindName("PART_Column", this) as Grid;
            _ledger = this.Template.FindName("PART_Ledger", this) as Grid;
            // Rebuilds now because property changes made before the template existed returned
            // early while _panel was null.
            InvalidatePlate();
        }
        #endregion

        /// <summary>
        /// Creates or identifies the element that is used to display the given item.
        /// </summary>
        /// <returns>The element that is used to display the given item.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each container copies the control's item template and container style, so they match
            // what the ListBox would otherwise use.
            TimetableItem item = new TimetableItem();
            item.ContentTemplate = this.ItemTemplate;
            item.Style = this.ItemContainerStyle;
            // Placement is deferred to the dispatcher because the generator has not yet linked
            // this new container to an item, so its index is not known when it is created.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    int index = this.ItemContainerGenerator.IndexFromContainer(item);
                    // A negative index means the container is no longer linked to any item, and it
                    // is left unplaced with no handlers attached.
                    if (index < 0) return;
                    // Items fill the grid row by row. For example, with 5 columns, index 17 goes
                    // to column 17 % 5 = 2 and row 17 / 5 = 3.
                    Grid.SetColumn(item, index % Columns.Count);

                    int row = index / Columns.Count;
                    // Skips the lunch row, using the same rule as InvalidatePlate. With
                    // ClassStartIndex 1 and LunchClass 4, row 3 stays at 3 because 1 + 3 is not
                    // more than 4, and row 4 moves to 5. With ClassStartIndex 0 and LunchClass 4,
                    // row 4 stays and row 5 moves to 6.
                    if (ClassStartIndex == 0)
                    {
                        if (ClassStartIndex + row >= LunchClass + 1)
                            row++;
                    }
                    else if (ClassStartIndex + row > LunchClass)
                    {
                        row++;
                    }
                    Grid.SetRow(item, row);
                    // The handlers are attached here, once for each container that is placed, and
                    // they drive the move and copy gestures below.
                    item.DataCellSelected += item_DataCellSelected;
                    item.MoveCellSelected += item_MoveCellSelected;
                    item.CopySourceSelected += new RoutedEventHandler(item_CopySourceSelected);
                }));

            return item;
        }

        //複製來源
        void item_CopySourceSelected(object sender, RoutedEventArgs e)
        {
            var item = sender as TimetableItem;
            if (item != null)
            {
                DragCopySourceItem = item;
                DragCopyItems.Clear();
                Cursor = Cursors.Cross;
                // While this flag is set, OnSelectionChanged adds newly selected data items to
                // DragCopyItems.
                this._isDataCopyMove = true;
            }
        }

        /// <summary>
        /// Ends a drag-move when the pointer reaches another container. Nothing happens unless a
        /// drag started with DataCellSelected is in progress.
        /// </summary>
        void item_MoveCellSelected(object sender, RoutedEventArgs e)
        {
            if (!_isDataDragMove) return;

            var item = sender as TimetableItem;
            if (item == null || MoveItem == null) return;

            // Reaching the start container again raises nothing and keeps the drag active.
            if (!item.Equals(MoveItem))
            {
                RoutedPropertyChangedEventArgs<TimetableItem> args = new RoutedPropertyChangedEventArgs<TimetableItem>(MoveItem, item, ItemDragMovedEvent);
                this.RaiseEvent(args);

                // Only the flag is reset. MoveItem keeps the start container until the next mouse
                // move with the button released.
                _isDataDragMove = false;
            }
        }

        /// <summary>
        /// True between a DataCellSelected and either a successful move or a mouse move with the
        /// left button released.
        /// </summary>
        private bool _isDataDragMove = false;
        /// <summary>
        /// True from CopySourceSelected until the left button is released or the mouse moves
        /// without it pressed.
        /// </summary>
        private bool _isDataCopyMove = false;

        /// <summary>
        /// Starts a drag-move. While a drag is already running, later DataCellSelected events do
        /// not replace MoveItem.
        /// </summary>
        void item_DataCellSelected(object sender, RoutedEventArgs e)
        {
            if (!_isDataDragMove)
            {
                MoveItem = sender as TimetableItem;
                _isDataDragMove = true;
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
        }

        /// <summary>
        /// Called before the PreviewMouseMove event occurs.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            // A mouse move with the left button released ends any gesture still open. This covers
            // a button release that happened outside the control.
            base.OnPreviewMouseMove(e);

            if (e.LeftButton != MouseButtonState.Pressed)
            {
                if (_isDataDragMove)
                {
                    _isDataDragMove = false;
                    MoveItem = null;
                }

                // Ending a copy here does not raise ItemDragCopied; only OnMouseLeftButtonUp
                // raises it.
                if (_isDataCopyMove)
                {
                    _isDataCopyMove = false;
                    Cursor = Cursors.Arrow;
                    DragCopySourceItem = null;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Controls.Primitives.Selector.SelectionChanged" /> event.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Copies the ListBox selection onto the data items' own IsSelected flags. Each removed
            // or added item is cast to the data item type by the foreach.
            base.OnSelectionChanged(e);

            if (e.RemovedItems.Count > 0)
            {
                int row;
                foreach (CalleVex.Common.Data.TimetableItem item in e.RemovedItems)
                {
                    int col = (int)item.RecordIndex % _column.Children.Count;
                    row = (int)item.RecordIndex / _column.Children.Count;

                    if (row >= LunchClass)
                    {
                        row++;
                    }

                    // Deselecting an item also closes its detail view.
                    item.IsDetailView = false;
                    item.IsSelected = false;
                }
            }
            foreach (CalleVex.Common.Data.TimetableItem item in e.AddedItems)
            {
                item.IsSelected = true;
            }

            // During a drag-copy, only the first newly added item of each selection change is
            // collected, and one already in the list is skipped.
            if (_isDataCopyMove && e.AddedItems.Count > 0)
            {
                var item = e.AddedItems[0] as CalleVex.Common.Data.TimetableItem;
                if (item != null && !DragCopyItems.Contains(item))
                    DragCopyItems.Add(item);
            }
        }

        /// <summary>
        /// Finishes a drag-copy and then sets the selection flags again on the data items. With one
        /// selected item its detail view is left as it is; with several, each item's detail view is
        /// closed.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (_isDataCopyMove)
            {
                // An empty collection ends the gesture silently, with no event.
                if (DragCopyItems.Count > 0)
                    this.RaiseEvent(new RoutedEventArgs(ItemDragCopiedEvent));
                _isDataCopyMove = false;
                Cursor = Cursors.Arrow;
            }

            // A single selection keeps IsDetailView untouched, so an item's detail view can stay
            // open only while it is the only selected item.
            if (SelectedItems.Count == 1)
            {
                var item = SelectedItems[0] as CalleVex.Common.Data.TimetableItem;
                if (item != null)
                {
                    int col = (int)item.RecordIndex % _column.Children.Count;
                    int row = (int)item.RecordIndex / _column.Children.Count;

                    if (ClassStartIndex == 0)
                    {
                        if (row >= LunchClass + 1)
                        { row++; }
                    }
                    else if (row >= LunchClass)
                    {
                        row++;
                    }

                    item.IsSelected = true;
                }
            }
            else
            {
                // With zero selected items this loop has nothing to do; with two or more, every
                // selected item is marked selected and its detail view is closed.
                foreach (CalleVex.Common.Data.TimetableItem item in SelectedItems)
                {
                    int col = (int)item.RecordIndex % _column.Children.Count;
                    int row = (int)item.RecordIndex / _column.Children.Count;

                    if (ClassStartIndex == 0)
                    {
                        if (row >= LunchClass + 1)
                        { row++; }
                    }
                    else if (row >= LunchClass)
                    {
                        row++;
                    }

                    item.IsDetailView = false;
                    item.IsSelected = true;
                }
            }

        }


        #region row columns auto generation

        /// <summary>
        /// Depth-first, pre-order search that returns the first element whose runtime type is
        /// exactly the given type; subclasses do not match. It returns null when the tree has no
        /// match or dobj is null.
        /// </summary>
        private DependencyObject FindChildElementByType(DependencyObject dobj, Type type)
        {
            if (dobj != null)
            {
                if (dobj.GetType() == type)
                {
                    return dobj;
                }

                // Applying the template first makes a control's templated children exist, so the
                // search can go inside presenters and templated controls.
                if (dobj is FrameworkElement)
                {
                    (dobj as FrameworkElement).ApplyTemplate();
                }

                int count = VisualTreeHelper.GetChildrenCount(dobj);
                for (int i = 0; i < count; i++)
                {
                    var found = FindChildElementByType(VisualTreeHelper.GetChild(dobj, i), type);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds one star-sized column in _panel and in _column for each entry in Columns, and
        /// places each entry as the header of its column. It does nothing until the template parts
        /// have been found.
        /// </summary>
        private void InvalidateColumnDefintion()
        {
            if (_panel == null) return;
            _panel.ColumnDefinitions.Clear();
            _column.ColumnDefinitions.Clear();
            // The header elements are removed before they are added again, because an element can
            // only have one visual parent.
            _column.Children.Clear();

            for (int i = 0; i < Columns.Count; i++)
            {
                // Separate definitions are needed for each grid, because one definition cannot
                // belong to two grids. Both start at 1*, which the zoom animations return to.
                var colPanel = new AnimatedColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };
                var col = new AnimatedColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };

                _panel.ColumnDefinitions.Add(colPanel);
                _column.ColumnDefinitions.Add(col);

                Grid.SetColumn(Columns[i], i);
                _column.Children.Add(Columns[i]);
            }
        }
        private TimetableLedger _lunch;
        /// <summary>
        /// Rebuilds the panel rows and the ledger's time-slot labels, stepping a clock from the
        /// class start time and giving one row to lunch.
        /// </summary>
        private void InvalidateRowDefintion()
        {
            if (_panel == null) return;

            // Cleared first so that a rebuild with no lunch row leaves no stale lunch reference
            // for Timetable_SizeChanged.
            _lunch = null;

            _panel.RowDefinitions.Clear();
            _ledger.RowDefinitions.Clear();
            // Only TimetableLedger children are removed. Other children of the ledger grid stay,
            // and ToList avoids changing the collection while it is being enumerated.
            foreach (var oldSlot in _ledger.Children.OfType<TimetableLedger>().ToList())
                _ledger.Children.Remove(oldSlot);

            // The Auto header row at ledger index 0 is why each slot is placed at row i + 1.
            var ledgerHeader = new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) };
            _ledger.RowDefinitions.Add(ledgerHeader);

            TimeSpan time = new TimeSpan((int)ClassStartHour, (int)ClassStartMinute, 0);
            int minH = 0;
            // The step between class starts as hours and minutes. For example, 50 + 10 = 60
            // becomes 1 hour 0 minutes, and 45 + 10 = 55 stays 0 hours 55 minutes.
            int minM = (int)ClassDuration + (int)BreakTime;
            if (minM >= 60)
            {
                minH = 1;
                minM -= 60;
            }
            TimeSpan span = new TimeSpan(minH, minM, 0);
            TimeSpan span2 = new TimeSpan(0, (int)LunchDuration, 0);
            // The loop index that becomes the lunch row. With ClassStartIndex 1 and LunchClass 4
            // it is 4; with ClassStartIndex 0 and LunchClass 4 it is 5. In both cases four class
            // rows come before lunch.
            int ilunch = ClassStartIndex == 0 ? (int)(LunchClass + 1) : (int)LunchClass;

            // Runs TotalClass + 1 times, one row for each class plus the lunch row, adding a
            // matching star row to both grids.
            for (int i = 0; i <= TotalClass; i++)
            {
                var rowPanel = new AnimatedRowDefinition() { Height = new GridLength(1, GridUnitType.Star) };
                var row = new AnimatedRowDefinition() { Height = new GridLength(1, GridUnitType.Star) };

                _panel.RowDefinitions.Add(rowPanel);
                _ledger.RowDefinitions.Add(row);

                // The next slot starts after the class step, or after LunchDuration when this row
                // is lunch. For example, a start of 08:10 with a 60-minute step gives slots at
                // 08:10, 09:10 and so on.
                TimeSpan time2 = i == ilunch ? time.Add(span2) : time.Add(span);
                string html = string.Empty;
                // The lunch label is formatted with both its start and its end time; the other
                // labels get only their start time, each part padded to two digits.
                if (i == ilunch)
                {
                    html = string.Format(ConstFactory.Instance.LEDGER_LUNCH_TIMESTRING, time.Hours.ToString("00"), time.Minutes.ToString("00"), time2.Hours.ToString("00"), time2.Minutes.ToString("00"));
                }
                else
                {
                    html = string.Format(ConstFactory.Instance.LEDGER_TIMESTRING, time.Hours.ToString("00"), time.Minutes.ToString("00"));
                }

                // Class numbers count from ClassStartIndex and drop by one after lunch, so the
                // numbering runs on without a gap. With ClassStartIndex 1 and lunch at 4, rows 0
                // to 3 show 1 to 4, and row 5 shows 5 again after the lunch slot.
                TimetableLedger timeSlot = new TimetableLedger()
                {
                    ClassNumber = (ClassStartIndex + i + (i > ilunch ? -1 : 0)).ToString(),
                    TimeslotHour = html,
                    IsLunch = (i == ilunch ? 1 : 0) == 1,
                };

                Grid.SetRow(timeSlot, i + 1);
                if (i == ilunch)
                {
                    // The lunch cell reaches across the whole items panel; Timetable_SizeChanged
                    // keeps this margin in step with later width changes.
                    timeSlot.Margin = new Thickness(0, 0, -1 * _panel.ActualWidth, 0);
                    timeSlot.ClipToBounds = true;
                    _lunch = timeSlot;
                }
                _ledger.Children.Add(timeSlot);

                // Each slot's end time becomes the next slot's start time.
                time = time2;
            }

            // The number of panel rows is written to the trace output.
            int pc = _panel.RowDefinitions.Count;
            Trace.WriteLine(pc.ToString());
        }


        #region animation
        /// <summary>
        /// Target star weight of a zoomed column against 1 for the others. With 5 columns and one
        /// at 2, the zoomed column gets 2/6 of the width.
        /// </summary>
        private double _dZoomInColumnValue = 2.0;
        /// <summary>
        /// Target star weight of a zoomed row; with 10 rows and one at 5, that row gets 5/14 of the
        /// height.
        /// </summary>
        private double _dZoomInRowValue = 5;
        /// <summary>
        /// Length in seconds of each zoom keyframe.
        /// </summary>
        private double _dZoomTime = 0.5;
        /// <summary>
        /// Grows column iCol in the panel and in the header grid, and row iRow in the panel and the
        /// ledger, to the zoom weights. HoldEnd keeps the final values until another animation
        /// replaces them.
        /// </summary>
        private void ZoomInAnimation(int iCol, int iRow)
        {
            //panel zoom in...
            Storyboard sb = new Storyboard();
            sb.FillBehavior = FillBehavior.HoldEnd;

            DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
            animation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
            // The animation targets the definition object directly; StarValue is the animated
            // property of AnimatedColumnDefinition.
            Storyboard.SetTarget(animation, _panel.ColumnDefinitions[iCol]);
            Storyboard.SetTargetProperty(animation, new PropertyPath(AnimatedColumnDefinition.StarValueProperty));
            animation.KeyFrames.Add(
                        new SplineDoubleKeyFrame(
                            _dZoomInColumnValue,
                            TimeSpan.FromSeconds(_dZoomTime),
                            new KeySpline(0.3, 0.1, 0.7, 1)));

            DoubleAnimationUsingKeyFrames animation2 = new DoubleAnimationUsingKeyFrames();
            animation2.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
            Storyboard.SetTarget(animation2, _panel.RowDefinitions[iRow]);
            Storyboard.SetTargetProperty(animation2, new PropertyPath(AnimatedRowDefinition.StarValueProperty));
            animation2.KeyFrames.Add(
                        new SplineDoubleKeyFrame(
                            _dZoomInRowValue,
                            TimeSpan.FromSeconds(_dZoomTime),
                            new KeySpline(0.4, 0, 0.7, 1)));

            sb.Children.Add(animation);
            sb.Children.Add(animation2);
            sb.Begin();


            //Column zoom in...
            Storyboard sb1 = new Storyboard();
            sb1.FillBehavior = FillBehavior.HoldEnd;

            DoubleAnimationUsingKeyFrames myAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            myAnimationUsingKeyFrames.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
            Storyboard.SetTarget(myAnimationUsingKeyFrames, _column.ColumnDefinitions[iCol]);
            Storyboard.SetTargetProperty(myAnimationUsingKeyFrames, new PropertyPath(AnimatedColumnDefinition.StarValueProperty));
            myAnimationUsingKeyFrames.KeyFrames.Add(
                            new SplineDoubleKeyFrame(
                                _dZoomInColumnValue,
                                TimeSpan.FromSeconds(_dZoomTime),
                                new KeySpline(0.3, 0.1, 0.7, 1)));

            sb1.Children.Add(myAnimationUsingKeyFrames);
            sb1.Begin();

            //ledger zoom in...
            Storyboard sb2 = new Storyboard();
            sb2.FillBehavior = FillBehavior.HoldEnd;

            DoubleAnimationUsingKeyFrames myAnimationUsingKeyFrames2 = new DoubleAnimationUsingKeyFrames();
            myAnimationUsingKeyFrames2.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
            // The ledger has a header row, so panel row iRow lines up with ledger row iRow + 1;
            // the increment changes only the local copy.
            Storyboard.SetTarget(myAnimationUsingKeyFrames2, _ledger.RowDefinitions[iRow += 1]);
            Storyboard.SetTargetProperty(myAnimationUsingKeyFrames2, new PropertyPath(AnimatedRowDefinition.StarValueProperty));
            myAnimationUsingKeyFrames2.KeyFrames.Add(
                new SplineDoubleKeyFrame(
                    _dZoomInRowValue,
                    TimeSpan.FromSeconds(_dZoomTime),
                    new KeySpline(0.4, 0, 0.7, 1)));

            sb2.Children.Add(myAnimationUsingKeyFrames2);
            sb2.Begin();
        }

        /// <summary>
        /// Mirrors ZoomInAnimation but animates the same four definitions back to a weight of 1,
        /// the value they were created with.
        /// </summary>
        private void ZoomOutAnimation(int iCol, int iRow)
        {
            //panel zoom out...
            Storyboard sb = new Storyboard();
            sb.FillBehavior = FillBehavior.HoldEnd;

            DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
            animation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
            Storyboard.SetTarget(animation, _panel.ColumnDefinitions[iCol]);
            Storyboard.SetTargetProperty(animation, new PropertyPath(AnimatedColumnDefinition.StarValueProperty));
            animation.KeyFrames.Add(
                        new SplineDoubleKeyFrame(
                            1,
                            TimeSpan.FromSeconds(_dZoomTime),
                            new KeySpline(0.3, 0.1, 0.7, 1)));

            DoubleAnimationUsingKeyFrames animation2 = new DoubleAnimationUsingKeyFrames();
            animation2.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
            Storyboard.SetTarget(animation2, _panel.RowDefinitions[iRow]);
            Storyboard.SetTargetProperty(animation2, new PropertyPath(AnimatedRowDefinition.StarValueProperty));
            animation2.KeyFrames.Add(
                        new SplineDoubleKeyFrame(
                            1,
                            TimeSpan.FromSeconds(_dZoomTime),
                            new KeySpline(0.4, 0, 0.7, 1)));

            sb.Children.Add(animation);
            sb.Children.Add(animation2);
            sb.Begin();


            //Column zoom out...
            Storyboard sb1 = new Storyboard();
            sb1.FillBehavior = FillBehavior.HoldEnd;

            DoubleAnimationUsingKeyFrames myAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            myAnimationUsingKeyFrames.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
            Storyboard.SetTarget(myAnimationUsingKeyFrames, _column.ColumnDefinitions[iCol]);
            Storyboard.SetTargetProperty(myAnimationUsingKeyFrames, new PropertyPath(AnimatedColumnDefinition.StarValueProperty));
            myAnimationUsingKeyFrames.KeyFrames.Add(
                            new SplineDoubleKeyFrame(
                                1,
                                TimeSpan.FromSeconds(_dZoomTime),
                                new KeySpline(0.3, 0.1, 0.7, 1)));

            sb1.Children.Add(myAnimationUsingKeyFrames);
            sb1.Begin();

            //ledger zoom out...
            Storyboard sb2 = new Storyboard();
            sb2.FillBehavior = FillBehavior.HoldEnd;

            DoubleAnimationUsingKeyFrames myAnimationUsingKeyFrames2 = new DoubleAnimationUsingKeyFrames();
            myAnimationUsingKeyFrames2.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
            // Uses the same ledger offset of one header row as in ZoomInAnimation.
            Storyboard.SetTarget(myAnimationUsingKeyFrames2, _ledger.RowDefinitions[iRow += 1]);
            Storyboard.SetTargetProperty(myAnimationUsingKeyFrames2, new PropertyPath(AnimatedRowDefinition.StarValueProperty));
            myAnimationUsingKeyFrames2.KeyFrames.Add(
                new SplineDoubleKeyFrame(
                    1,
                    TimeSpan.FromSeconds(_dZoomTime),
                    new KeySpline(0.4, 0, 0.7, 1)));

            sb2.Children.Add(myAnimationUsingKeyFrames2);
            sb2.Begin();
        }

        /// <summary>
        /// Moves the zoom from an old cell to a new one. Only the axes that changed are animated,
        /// so keeping the same column or the same row leaves that axis alone.
        /// </summary>
        private void ZoomInOutAnimation(int iCol, int iRow, int iOldCol, int iOldRow)
        {
            Storyboard sb1 = new Storyboard();
            sb1.FillBehavior = FillBehavior.HoldEnd;

            Storyboard sb2 = new Storyboard();
            sb2.FillBehavior = FillBehavior.HoldEnd;

            #region zoom-out old

            // The panel column change is split across two storyboards: sb2 shrinks the old column
            // and sb1 grows the new one. Both start together below.
            if (iOldCol != iCol)
            {
                DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
                animation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(animation, _panel.ColumnDefinitions[iOldCol]);
                Storyboard.SetTargetProperty(animation, new PropertyPath(AnimatedColumnDefinition.StarValueProperty));
                animation.KeyFrames.Add(
                            new SplineDoubleKeyFrame(
                                1,
                                TimeSpan.FromSeconds(_dZoomTime),
                                new KeySpline(0.3, 0.1, 0.7, 1)));

                sb2.Children.Add(animation);

                //panel column zoom in...
                DoubleAnimationUsingKeyFrames myAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
                myAnimationUsingKeyFrames.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(myAnimationUsingKeyFrames, _panel.ColumnDefinitions[iCol]);
                Storyboard.SetTargetProperty(myAnimationUsingKeyFrames, new PropertyPath(AnimatedColumnDefinition.StarValueProperty));
                myAnimationUsingKeyFrames.KeyFrames.Add(
                                new SplineDoubleKeyFrame(
                                    _dZoomInColumnValue,
                                    TimeSpan.FromSeconds(_dZoomTime),
                                    new KeySpline(0.3, 0.1, 0.7, 1)));

                sb1.Children.Add(myAnimationUsingKeyFrames);
            }
            if (iOldRow != iRow)
            {
                // row zoom out...
                DoubleAnimationUsingKeyFrames anim1 = new DoubleAnimationUsingKeyFrames();
                anim1.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(anim1, _panel.RowDefinitions[iOldRow]);
                Storyboard.SetTargetProperty(anim1, new PropertyPath(AnimatedRowDefinition.StarValueProperty));
                anim1.KeyFrames.Add(
                            new SplineDoubleKeyFrame(
                                1,
                                TimeSpan.FromSeconds(_dZoomTime),
                                new KeySpline(0.4, 0, 0.7, 1)));

                sb2.Children.Add(anim1);

                // row zoom in...
                DoubleAnimationUsingKeyFrames myAnimationUsingKeyFrames2 = new DoubleAnimationUsingKeyFrames();
                myAnimationUsingKeyFrames2.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(myAnimationUsingKeyFrames2, _panel.RowDefinitions[iRow]);
                Storyboard.SetTargetProperty(myAnimationUsingKeyFrames2, new PropertyPath(AnimatedRowDefinition.StarValueProperty));
                myAnimationUsingKeyFrames2.KeyFrames.Add(
                                    new SplineDoubleKeyFrame(
                                        _dZoomInRowValue,
                                        TimeSpan.FromSeconds(_dZoomTime),
                                        new KeySpline(0.4, 0, 0.7, 1)));

                sb1.Children.Add(myAnimationUsingKeyFrames2);
            }

            // An empty storyboard is not started, which happens when the column and the row are
            // both unchanged.
            if (sb2.Children.Count > 0)
                sb2.Begin();
            if (sb1.Children.Count > 0)
                sb1.Begin();

            #endregion


            #region zoom-in new

            // The header and ledger animations below use a keyframe at time zero, so each
            // definition jumps to its start weight before easing. The old one starts at the zoomed
            // weight and the new one at 1.
            Storyboard sb3 = new Storyboard();
            sb3.FillBehavior = FillBehavior.HoldEnd;

            Storyboard sb4 = new Storyboard();
            sb4.FillBehavior = FillBehavior.HoldEnd;

            if (iOldCol != iCol)
            {
                DoubleAnimationUsingKeyFrames animation2 = new DoubleAnimationUsingKeyFrames();
                animation2.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(animation2, _column.ColumnDefinitions[iOldCol]);
                Storyboard.SetTargetProperty(animation2, new PropertyPath(AnimatedColumnDefinition.StarValueProperty));
                animation2.KeyFrames.Add(
                            new SplineDoubleKeyFrame(
                                _dZoomInColumnValue,
                                new TimeSpan(0, 0, 0, 0, 0)));
                animation2.KeyFrames.Add(
                            new SplineDoubleKeyFrame(
                                1,
                                TimeSpan.FromSeconds(_dZoomTime),
                                new KeySpline(0.3, 0.1, 0.7, 1)));

                sb4.Children.Add(animation2);
                sb4.Begin();

                //Column zoom in...
                DoubleAnimationUsingKeyFrames myAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
                myAnimationUsingKeyFrames.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(myAnimationUsingKeyFrames, _column.ColumnDefinitions[iCol]);
                Storyboard.SetTargetProperty(myAnimationUsingKeyFrames, new PropertyPath(AnimatedColumnDefinition.StarValueProperty));
                myAnimationUsingKeyFrames.KeyFrames.Add(
                                new SplineDoubleKeyFrame(
                                    1,
                                    new TimeSpan(0, 0, 0, 0, 0)));
                myAnimationUsingKeyFrames.KeyFrames.Add(
                                new SplineDoubleKeyFrame(
                                    _dZoomInColumnValue,
                                    TimeSpan.FromSeconds(_dZoomTime),
                                    new KeySpline(0.3, 0.1, 0.7, 1)));

                sb3.Children.Add(myAnimationUsingKeyFrames);
                sb3.Begin();
            }

            Storyboard sb5 = new Storyboard();
            sb5.FillBehavior = FillBehavior.HoldEnd;

            Storyboard sb6 = new Storyboard();
            sb6.FillBehavior = FillBehavior.HoldEnd;

            if (iOldRow != iRow)
            {
                // ledger row zoom out...
                DoubleAnimationUsingKeyFrames anim1 = new DoubleAnimationUsingKeyFrames();
                anim1.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                // The old and the new row index are both shifted by one for the ledger's header
                // row, after the panel animations above have already used the unshifted values.
                Storyboard.SetTarget(anim1, _ledger.RowDefinitions[iOldRow += 1]);
                Storyboard.SetTargetProperty(anim1, new PropertyPath(AnimatedRowDefinition.StarValueProperty));
                anim1.KeyFrames.Add(
                            new SplineDoubleKeyFrame(
                                _dZoomInRowValue,
                                new TimeSpan(0, 0, 0, 0, 0)));
                anim1.KeyFrames.Add(
                            new SplineDoubleKeyFrame(
                                1,
                                TimeSpan.FromSeconds(_dZoomTime),
                                new KeySpline(0.4, 0, 0.7, 1)));

                sb6.Children.Add(anim1);
                sb6.Begin();


                // ledger row zoom in...
                DoubleAnimationUsingKeyFrames anim2 = new DoubleAnimationUsingKeyFrames();
                anim2.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(anim2, _ledger.RowDefinitions[iRow += 1]);
                Storyboard.SetTargetProperty(anim2, new PropertyPath(AnimatedRowDefinition.StarValueProperty));
                anim2.KeyFrames.Add(
                            new SplineDoubleKeyFrame(
                                1,
                                new TimeSpan(0, 0, 0, 0, 0)));
                anim2.KeyFrames.Add(
                            new SplineDoubleKeyFrame(
                                _dZoomInRowValue,
                                TimeSpan.FromSeconds(_dZoomTime),
                                new KeySpline(0.4, 0, 0.7, 1)));

                sb5.Children.Add(anim2);
                sb5.Begin();
            }

            #endregion

        }

        #endregion


        /// <summary>
        /// Rebuilds the columns and rows, then re-places every generated container with the same
        /// index-to-cell rule as GetContainerForItemOverride. It is called after template
        /// application and after every change to a layout property.
        /// </summary>
        public void InvalidatePlate()
        {
            InvalidateColumnDefintion();

            InvalidateRowDefintion();

            // ContainerFromIndex returns null for indexes that have no generated container, so
            // those indexes are skipped.
            for (int i = 0; i <= this.Items.Count; i++)
            {
                var item = this.ItemContainerGenerator.ContainerFromIndex(i) as TimetableItem;

                if (item != null)
                {
                    Grid.SetColumn(item, i % Columns.Count);
                    int row = i / Columns.Count;
                    // Shifts rows at or after the lunch point down by one. For example, with
                    // ClassStartIndex 1, LunchClass 2 and 3 columns, index 7 goes to row 2 and
                    // then to row 3, because 1 + 2 is more than 2.
                    if (ClassStartIndex == 0)
                    {
                        if (ClassStartIndex + row >= LunchClass + 1)
                            row++;
                    }
                    else if (ClassStartIndex + row > LunchClass)
                    {
                        row++;
                    }
                    Grid.SetRow(item, row);
                }
            }
        }
        #endregion

    }



}
