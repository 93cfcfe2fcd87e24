/*
 * Keeps track of which child elements of this ItemsControl are selected, using a private
 * SelectionManager that pairs each element's Selector.IsSelected value with an entry in its own
 * list. When a descendant sets IsSelected, the bubbling Selector.Selected or Unselected event
 * reaches a class handler, which calls NotifyIsSelectedChanged and from there Select or Deselect.
 * A reentrancy counter in the manager stops the IsSelected changes the manager makes itself from
 * being processed a second time. A mouse click outside every selected element, or a loss of focus,
 * clears the selection. Selected appointment views and their appointments are exposed as read-only
 * collections built from the tracked list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using DevComponents.WpfSchedule.Model;
using System.Collections.ObjectModel;
namespace DevComponents.WpfSchedule
{

    public class CalendarViewSelection : ItemsControl
    {
        #region Events
        /// <summary>
        /// Registered in the static constructor with the Bubble strategy, so handlers on ancestors
        /// of this control also receive it.
        /// </summary>
        public static readonly RoutedEvent DateSelectionChangedEvent;

        public event RoutedEventHandler DateSelectionChanged
        {
            add { AddHandler(DateSelectionChangedEvent, value); }
            remove { RemoveHandler(DateSelectionChangedEvent, value); }
        }

        /// <summary>
        /// Raises the DateSelectionChanged event.
        /// </summary>
        protected virtual void OnDateSelectionChanged()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(DateSelectionChangedEvent);
            RaiseEvent(newEventArgs);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Class handlers run for every instance of this type. They catch Selected and Unselected
        /// as they bubble up from descendants, and ItemTimeChanged events raised under the
        /// CalendarView event.
        /// </summary>
        static CalendarViewSelection()
        {
            DateSelectionChangedEvent = EventManager.RegisterRoutedEvent("DateSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CalendarViewSelection));
            EventManager.RegisterClassHandler(typeof(CalendarViewSelection), Selector.SelectedEvent, new RoutedEventHandler(OnSelected));
            EventManager.RegisterClassHandler(typeof(CalendarViewSelection), Selector.UnselectedEvent, new RoutedEventHandler(OnUnselected));
            EventManager.RegisterClassHandler(typeof(CalendarViewSelection), CalendarView.ItemTimeChangedEvent, new RoutedEventHandler(OnHandleItemTimeChanged));
        }
        #endregion

        /// <summary>
        /// Forwards to the instance method. That method does nothing here, so only derived classes
        /// that override it react to time changes.
        /// </summary>
        private static void OnHandleItemTimeChanged(object sender, RoutedEventArgs e)
        {
            CalendarViewSelection senders = sender as CalendarViewSelection;
            if (senders != null)
            {
                senders.OnHandleItemTimeChanged(e);
            }

        }

        protected virtual void OnHandleItemTimeChanged(RoutedEventArgs e)
        {


        }

        #region Event Handlers

        /// <summary>
        /// A left click inside the bounds of any selected element keeps the selection. Any other
        /// click clears it, unless the event is already handled or a selection operation is
        /// running. The finally block makes sure the base handler still runs after the early
        /// return.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            try
            {
                if (!e.Handled && !Selection.IsSelecting)
                {
                    if (Selection.Count > 0)
                    {
                        foreach (FrameworkElement element in Selection.GetSelectedElements())
                        {
                            UIElement container = element;
                            if (container != null)
                            {
                                Point containerPos = e.GetPosition(container);
                                // The rect starts at (0,0) in the element's own coordinates, which
                                // matches GetPosition(container). For example, a point at (5,5)
                                // inside a 100x20 element is contained, so the method returns
                                // without clearing.
                                Rect containerBounds = new Rect(container.RenderSize);
                                if (containerBounds.Contains(containerPos))
                                {
                                    return;
                                }
                            }
                        }
                    }
                    Selection.ClearSelection();
                }

            }
            finally
            {
                base.OnMouseLeftButtonDown(e);
            }
        }

        /// <summary>
        /// Any loss of focus drops the whole selection and resets IsSelected on every tracked
        /// element.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            Selection.ClearSelection();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Uses the same hit test as the left button. A right click on a selected element keeps the
        /// selection, for example while a context menu is open.
        /// </summary>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            try
            {
                if (!e.Handled && !Selection.IsSelecting)
                {
                    if (Selection.Count > 0)
                    {
                        foreach (FrameworkElement element in Selection.GetSelectedElements())
                        {
                            UIElement container = element;
                            if (container != null)
                            {
                                Point containerPos = e.GetPosition(container);
                                Rect containerBounds = new Rect(container.RenderSize);
                                if (containerBounds.Contains(containerPos))
                                {
                                    return;
                                }
                            }
                        }
                    }
                    Selection.ClearSelection();
                }
            }
            finally
            {
                base.OnMouseRightButtonDown(e);
            }
        }


        /// <summary>
        /// The direct cast relies on this handler being registered only for CalendarViewSelection.
        /// </summary>
        private static void OnSelected(object sender, RoutedEventArgs e)
        {
            ((CalendarViewSelection)sender).NotifyIsSelectedChanged(e.OriginalSource as FrameworkElement, true, e);
        }
        private static void OnUnselected(object sender, RoutedEventArgs e)
        {
            ((CalendarViewSelection)sender).NotifyIsSelectedChanged(e.OriginalSource as FrameworkElement, false, e);
        }

        /// <summary>
        /// Calls to Select, Deselect and ClearSelection set IsSelected themselves, which raises
        /// Selected or Unselected again and lands back here. The IsSelecting guard stops that
        /// nested event from reaching the manager a second time. The event is marked handled on
        /// both branches so it stops bubbling. OnSelectionChanged runs either way, even when the
        /// container is null.
        /// </summary>
        internal void NotifyIsSelectedChanged(FrameworkElement container, bool isSelected, RoutedEventArgs e)
        {
            if (!Selection.IsSelecting && container != null)
            {
                if (isSelected)
                {
                    Selection.Select(container);
                }
                else
                {
                    Selection.Deselect(container);
                }
                e.Handled = true;
            }
            else
            {
                e.Handled = true;
            }
            OnSelectionChanged(container, isSelected);
        }
        #endregion

        /// <summary>
        /// Called after an element has been selected or deselected.
        /// </summary>
        protected virtual void OnSelectionChanged(FrameworkElement selectedElement, bool isSelected)
        {
        }

        protected virtual bool MultiSelectionEnabled
        {
            get { return Selection.MultiSelection; }
            set { Selection.MultiSelection = value; }
        }

        /// <summary>
        /// The setter ties multi-selection to select-all: true enables both, false disables both.
        /// </summary>
        public virtual bool IsSelectedAll
        {
            get { return Selection.IsSelectedAll; }
            set
            {
                Selection.MultiSelection = value;   
                Selection.IsSelectedAll = value;
            }
        }

        /// <summary>
        /// Builds a fresh list on every read. An element is included only if it is an
        /// AppointmentView whose IsSelected is still true.
        /// </summary>
        public ReadOnlyCollection<AppointmentView> SelectedAppointments
        {
            get
            {
                List<AppointmentView> items = new List<AppointmentView>();
                var selectedItem = Selection.GetSelectedElements();
                foreach (FrameworkElement item in selectedItem)
                {
                    if (item is AppointmentView && ((AppointmentView)item).IsSelected)
                        items.Add((AppointmentView)item);
                }
                return new ReadOnlyCollection<AppointmentView>(items);
            }
        }

        /// <summary>
        /// Removes duplicates both by reference and by UniqueID. For example, if two selected views
        /// refer to appointments that share a UniqueID, only the first one's appointment is added.
        /// </summary>
        public ReadOnlyCollection<Appointment> SelectedRealAppointments
        {
            get
            {
                List<Appointment> items = new List<Appointment>();
                var selectedItem = Selection.GetSelectedElements(); 
                foreach (FrameworkElement item in selectedItem)
                {
                    var itemView = item as AppointmentView;
                    if (itemView != null && !items.Contains(itemView.Appointment) && itemView.Appointment != null&&itemView.IsSelected && 
                        !IsContainByUID(items,itemView.Appointment) )
                        items.Add(itemView.Appointment);
                }
                return new ReadOnlyCollection<Appointment>(items);
            }
        }
        /// <summary>
        /// A linear scan of the list, so each read of SelectedRealAppointments costs time quadratic
        /// in the number of results.
        /// </summary>
        private bool IsContainByUID(List<Appointment> list, Appointment appitem)
        {
            foreach (var item in list)
                if (item.UniqueID == appitem.UniqueID) return true;
            return false;
        
        }
        public void ClearSelection()
        {
            if (Selection != null)
            {
                Selection.ClearSelection();
            }
        }   

        #region Fields

        private SelectionManager _Selection = new SelectionManager();
        #endregion

        #region Properties
        private SelectionManager Selection
        {
            get { return _Selection; }
        }

        #endregion
        /// <summary>
        /// Holds the ordered list of selected elements and a counter of selection operations in
        /// progress. It is reached only through the Selection property of its owner.
        /// </summary>
        private class SelectionManager
        {
            #region Properties
            /// <summary>
            /// The value is true while any Select, Deselect or ClearSelection call is running,
            /// including nested calls such as ClearSelection inside Select.
            /// </summary>
            public bool IsSelecting
            {
                get { return _IsSelecting > 0; }
            }


            public bool MultiSelection
            {
                get { return _MultiSelection; }
                set { _MultiSelection = value; }
            }

            public bool IsSelectedAll { get; set; }
            #endregion

            #region Methods
            /// <summary>
            /// Resets IsSelected before removing the element, so the Unselected event it raises
            /// finds IsSelecting true and is ignored.
            /// </summary>
            public void Deselect(FrameworkElement elem)
            {
                BeginSelection();
                try
                {
                    if ((bool)elem.GetValue(Selector.IsSelectedProperty))
                    {
                        elem.SetValue(Selector.IsSelectedProperty, false);
                    }
                    if (_Selection.Contains(elem))
                    {
                        _Selection.Remove(elem);
                    }
                    // Deselecting one item while everything is selected turns off select-all and
                    // drops the rest of the tracked list. Their IsSelected values are reset
                    // as well.
                    if (IsSelectedAll && _Selection.Count > 0)
                    {
                        IsSelectedAll = false;
                        ClearSelection();
                    }
                }
                finally
                {
                    EndSelection();
                }
            }
            /// <summary>
            /// In single-selection mode the old selection is cleared first, unless exactly Ctrl or
            /// exactly Shift is held. The modifier check compares for equality, so Ctrl+Shift
            /// pressed together counts as neither and the selection is cleared.
            /// </summary>
            public void Select(FrameworkElement elem)
            {
                BeginSelection();
                try
                {
                    if (!_MultiSelection && Keyboard.Modifiers != ModifierKeys.Control && Keyboard.Modifiers != ModifierKeys.Shift)
                    {
                        ClearSelection();
                    }
                    if (!(bool)elem.GetValue(Selector.IsSelectedProperty))
                    {
                        elem.SetValue(Selector.IsSelectedProperty, true);
                    }
                    // The Contains check keeps the list free of duplicates when an element that is
                    // already selected is selected again.
                    if (!_Selection.Contains(elem))
                    {
                        _Selection.Add(elem);
                    }
                }
                finally
                {
                    EndSelection();
                }
            }
            /// <summary>
            /// Sets IsSelected false on each element and then empties the list. When called from
            /// Select or Deselect, the counter goes from 1 to 2 and back, so IsSelecting stays true
            /// throughout.
            /// </summary>
            public void ClearSelection()
            {
                BeginSelection();
                try
                {

                    foreach (FrameworkElement elem in _Selection)
                    {
                        elem.SetValue(Selector.IsSelectedProperty, false);
                    }
                    _Selection.Clear();
                }
                finally
                {
                    EndSelection();
                }
            }

            private void BeginSelection()
            {
                _IsSelecting++;
            }

            /// <summary>
            /// Each call must follow a matching BeginSelection. A counter that drops below zero
            /// means the calls are unbalanced, and an exception is thrown.
            /// </summary>
            private void EndSelection()
            {
                _IsSelecting--;
                if (_IsSelecting < 0)
                {
                    throw new InvalidOperationException("EndSelection called without coresponding BeginSelection");
                }
            }
            /// <summary>
            /// Returns a copy in an array, so later changes to the list do not affect a caller that
            /// is iterating over it.
            /// </summary>
            public FrameworkElement[] GetSelectedElements()
            {
                FrameworkElement[] elements = new FrameworkElement[_Selection.Count];
                _Selection.CopyTo(elements);
                return elements;
            }
            #endregion
            public int Count
            {
                get { return _Selection.Count; }
            }

            /// <summary>
            /// Elements are kept in the order they were selected.
            /// </summary>
            private List<FrameworkElement> _Selection = new List<FrameworkElement>();
            private int _IsSelecting;
            private bool _MultiSelection;
        }
    }
}
