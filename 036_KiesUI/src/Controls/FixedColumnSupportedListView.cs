/*
 * Keeps the leading columns of a GridView-based list in place while protection is on. The
 * constructor hooks Loaded and Unloaded. Loading hooks the header mouse-down preview and a
 * one-time GotFocus. The first focus with a GridView view attaches the column-move watcher, and
 * unloading detaches it again. On each header press the control turns column reordering on or off,
 * depending on whether the pressed column is in the protected range, and any move that still lands
 * in that range is moved back.
 */
using Kies.UI.Util;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Adds optional protection for the leading columns of a GridView. When it is on, pressing a
    /// header toggles reordering, and any column move into the protected range is undone.
    /// </summary>
    public class FixedColumnSupportedListView : KeepFocusStyleRegardlessContextMenuListView
    {
        #region Constructors
        public FixedColumnSupportedListView() : base()
        {
            // Hooks are added on Loaded rather than here, so they come back each time the control
            // re-enters the tree after Unloaded removed them.
            this.Loaded += OnFixedColumnSupportedListViewLoaded;
            this.Unloaded += OnFixedColumnSupportedListViewUnloaded;
        }
        #endregion Constructors

        #region Dependency Property

        /// <summary>
        /// The protection only applies when this is true; only then are moves into the protected
        /// range undone.
        /// </summary>
        public static readonly DependencyProperty IsFirstColumnAlwaysFixedProperty =
          DependencyProperty.Register("IsFirstColumnAlwaysFixed", typeof(bool), typeof(FixedColumnSupportedListView), new PropertyMetadata(false));

        /// <summary>
        /// How many leading columns are protected, two unless set; an index below this value is
        /// inside the range, so zero protects none. It is only read while IsFirstColumnAlwaysFixed
        /// is true.
        /// </summary>
        public static readonly DependencyProperty NumberOfFirstColumnsToFixProperty =
          DependencyProperty.Register("NumberOfFirstColumnsToFix", typeof(int), typeof(FixedColumnSupportedListView), new PropertyMetadata(2));

        #endregion Dependency Property

        #region Properties
        public bool IsFirstColumnAlwaysFixed
        {
            get { return (bool)this.GetValue(IsFirstColumnAlwaysFixedProperty); }
            set { this.SetValue(IsFirstColumnAlwaysFixedProperty, value); }
        }

        public int NumberOfFirstColumnsToFix
        {
            get { return (int)this.GetValue(NumberOfFirstColumnsToFixProperty); }
            set { this.SetValue(NumberOfFirstColumnsToFixProperty, value); }
        }

        #endregion Properties

        #region Event Handlers
        private void OnFixedColumnSupportedListViewLoaded(object sender, RoutedEventArgs e)
        {
            this.GotFocus += OnFixedColumnSupportedListViewGotFocus;
            // Registered as a preview handler, so the reorder setting is updated before the header
            // handles the same press.
            AddHandler(ListView.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(GridViewColumnHeaderPreviewMouseLeftButtonDownHandler));
        }

        private void OnFixedColumnSupportedListViewUnloaded(object sender, RoutedEventArgs e)
        {
            this.GotFocus -= OnFixedColumnSupportedListViewGotFocus;
            // A new delegate to the same method and target compares equal to the one added on
            // load, so this removes it.
            RemoveHandler(ListView.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(GridViewColumnHeaderPreviewMouseLeftButtonDownHandler));

            if (this.View != null)
            {
                GridView gridView = this.View as GridView;
                if (gridView != null)
                {
                    if (gridView.Columns != null)
                        gridView.Columns.CollectionChanged -= OnColumnsCollectionChanged;
                }
            }
        }

        /// <summary>
        /// Attaches the column watcher the first time the control gains focus while its view is a
        /// GridView, then unsubscribes itself so the watcher is attached once per load. If the view
        /// is not yet a GridView, it stays subscribed and tries again on the next focus.
        /// </summary>
        private void OnFixedColumnSupportedListViewGotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            GridView gridView = this.View as GridView;
            if (gridView != null)
            {
                if (gridView.Columns != null)
                    gridView.Columns.CollectionChanged += OnColumnsCollectionChanged;
                this.GotFocus -= OnFixedColumnSupportedListViewGotFocus;
            }
        }
        #endregion Event Handlers

        #region Methods
        /// <summary>
        /// True only when the selection collection exists and holds at least one item.
        /// </summary>
        protected bool IsSelectedItemsValid()
        {
            if (this.SelectedItems != null && this.SelectedItems.Count > 0)
            {
                return true;
            }
            else
                return false;
        }
        #endregion Methods

        #region Public methods
        public void CheckAndFocusListView()
        {
            if (!this.IsFocused)
            {
                this.Focus();
            }
        }

        /// <summary>
        /// According to selected items, to set the listview selected items.
        /// </summary>
        /// <param name="list">The selected items list.</param>
        public void SetSelectedItems(List<object> list)
        {
            // A null list is ignored, leaving the current selection as it is.
            if (list != null)
                base.SetSelectedItems(list);
        }
        #endregion

        #region Event Handlers
        private void OnColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    break;
                case NotifyCollectionChangedAction.Move:
                    // With protection on, a move that lands inside the protected range is undone by
                    // moving the column back. Moves that start inside the range and land outside
                    // it are not undone here.
                    if (IsFirstColumnAlwaysFixed && e.OldStartingIndex != e.NewStartingIndex && e.NewStartingIndex < NumberOfFirstColumnsToFix)
                    {
                        // Any exception from the move back is swallowed, leaving the column where
                        // it was dropped.
                        try
                        {
                            var gridView = this.View as GridView;
                            if (gridView != null)
                            {
                                // The watcher is detached during the move back because that move
                                // raises its own Move event. For example, with two protected
                                // columns a move from 3 to 0 is reversed by moving 0 to 3. If the
                                // original start had also been below the limit, the reversal would
                                // itself be undone.
                                gridView.Columns.CollectionChanged -= OnColumnsCollectionChanged;
                                gridView.Columns.Move(e.NewStartingIndex, e.OldStartingIndex);
                                gridView.Columns.CollectionChanged += OnColumnsCollectionChanged;
                            }
                        }
                        catch { }
                    }
                    break;
            }
        }
        /// <summary>
        /// Decides per header press whether the pressed column may be dragged. It walks up from the
        /// element under the pointer to the header and compares the header's column index with the
        /// protected count. Example: with two protected columns, pressing index 1 turns reordering
        /// off and pressing index 2 turns it on. A column missing from Columns gives index -1,
        /// which also turns reordering off. Presses outside a header leave the setting unchanged,
        /// and errors are swallowed.
        /// </summary>
        private void GridViewColumnHeaderPreviewMouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (IsFirstColumnAlwaysFixed)
                {
                    var originalElement = e.OriginalSource as UIElement;
                    if (originalElement != null)
                    {
                        var gridViewColumnHeader = VisualTreeSearch.FindByParentType(originalElement, typeof(GridViewColumnHeader)) as GridViewColumnHeader;
                        if (gridViewColumnHeader != null)
                        {
                            var gridView = this.View as GridView;
                            if (gridView != null)
                            {
                                if (gridViewColumnHeader != null)
                                {
                                    var column = gridViewColumnHeader.Column;
                                    if (column != null)
                                    {
                                        var columnIndex = gridView.Columns.IndexOf(column);
                                        if (columnIndex < NumberOfFirstColumnsToFix)
                                        {
                                            gridView.AllowsColumnReorder = false;
                                        }
                                        else
                                        {
                                            gridView.AllowsColumnReorder = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion Event Handlers
    }
}
