/*
 * Builds the phonebook list's GridView columns from a bindable list of column header view models
 * and keeps them in step with that list. Setting ColumnHeaderList rebuilds every column, takes
 * header and cell templates from resources, binds widths two-way and wires the header context
 * menu. It also registers the list's default collection view in a static map, so later Add, Remove
 * and Reset notifications are routed back to the owning list view and applied to its columns.
 * SortBackup saves the current sort and later re-applies a sort. The derived card-mode view sorts
 * again whenever its card sort name or direction changes.
 */
using Kies.UI.Controls;
using Kies.UI.Util;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System;


namespace Kies.Plugin.Phonebook.Views
{
    public class HeaderChanged : EventArgs
    {
        public HeaderChanged()
        {
        }
    }

    public class PhonebookBaseMultiDragListView : MultiDragListView
    {
        /// <summary>
        /// Raised through ColumnHeaderListChange, which ColumnsSource_CollectionChanged calls after
        /// it handles each notification.
        /// </summary>
        public delegate void HeaderChanged(object sender, object o);
        public event HeaderChanged HeaderChangedEvent;

        /// <summary>
        /// Raised through ViewLoadComplete once a new ColumnHeaderList has been turned into
        /// columns.
        /// </summary>
        public delegate void ViewLoadedCompleted(object sender, object o);
        public event ViewLoadedCompleted ViewLoadedCompletedEvent;

        /// <summary>
        /// For multi-selector backup/restore: handle selected items' sorting
        /// </summary>
        public static DependencyProperty SortBackupProperty = DependencyProperty.Register("SortBackup", typeof(bool),
            typeof(PhonebookBaseMultiDragListView), new FrameworkPropertyMetadata(false, OnSortBackupPropertyChanged));

        /// <summary>
        /// A change to this property rebuilds the grid columns in
        /// OnColumnHeaderListPropertyChanged.
        /// </summary>
        public static DependencyProperty ColumnHeaderListProperty = DependencyProperty.Register("ColumnHeaderList", typeof(ColumnHeaderViewModelList),
            typeof(PhonebookBaseMultiDragListView), new FrameworkPropertyMetadata(null, OnColumnHeaderListPropertyChanged));

        // need this property to keep track the sub view for ListViewByColumnsSource context menu add/remove commands
        private static IDictionary<ICollectionView, MultiDragListView> _listViewsByColumnsSource =
            new Dictionary<ICollectionView, MultiDragListView>();

        public PhonebookBaseMultiDragListView()
            : base()
        {
            this.Loaded += new RoutedEventHandler(PhonebookBaseMultiDragListView_Loaded);
        }

        void PhonebookBaseMultiDragListView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// call this function to trigger 'HeaderChangedEvent'
        /// </summary>
        public void ColumnHeaderListChange()
        {
            // Listeners receive null for both sender and argument, so they cannot tell which list
            // view or which change raised the event.
            if (HeaderChangedEvent != null)
            {
                HeaderChangedEvent(null, null);
            }
        }

        /// <summary>
        /// call this function to trigger 'ViewLoadComplete'
        /// </summary>
        public void ViewLoadComplete()
        {
            if (ViewLoadedCompletedEvent != null)
            {
                ViewLoadedCompletedEvent(null, null);
            }
        }

        #region SortBackup
        /// <summary>
        /// Setting this to true records the current sort in BackupSortDirection and BackupSortDesc.
        /// Setting it back to false sorts again. Both steps happen only in list mode with a data
        /// context, and the false step is skipped in the merge items view.
        /// </summary>
        public bool SortBackup
        {
            get
            {
                return (bool)GetValue(SortBackupProperty);
            }
            set
            {
                SetValue(SortBackupProperty, value);
            }
        }

        public ColumnHeaderViewModelList ColumnHeaderList
        {
            get
            {
                return (ColumnHeaderViewModelList)GetValue(ColumnHeaderListProperty);
            }
            set
            {
                SetValue(ColumnHeaderListProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// These are filled only when SortBackup turns true, and BackupSortDesc stays empty until
        /// then.
        /// </summary>
        public ListSortDirection BackupSortDirection;
        public string BackupSortDesc = string.Empty;

        #region private methods

        private static void OnColumnHeaderListPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The owner is cast loosely, so an owner of another type still has its view map entry
            // updated but gets no columns built.
            PhonebookBaseMultiDragListView pbmlv = obj as PhonebookBaseMultiDragListView;
            ColumnHeaderViewModelList cvList = args.NewValue as ColumnHeaderViewModelList;

            // remove the old columns' source
            if (args.OldValue != null)
            {
                // IMPORTANT: Always get the view from ViewSource using the source value, and not from
                // the subscription object
                ICollectionView oldView = CollectionViewSource.GetDefaultView(args.OldValue);
                if (oldView != null)
                {
                    // The map is static and shared by every list view. Dropping the old view's
                    // entry and its handler stops notifications from the old list from reaching
                    // this control.
                    if (_listViewsByColumnsSource.ContainsKey(oldView))
                    {
                        _listViewsByColumnsSource.Remove(oldView);
                    }
                    RemoveHandlers(oldView);
                }
            }

            // update the new columns' source
            if (args.NewValue != null)
            {
                // IMPORTANT: Always get the view from ViewSource using the source value, and not from
                // the subscription object
                ICollectionView newView = CollectionViewSource.GetDefaultView(args.NewValue);
                if (newView != null)
                {
                    // If the same source was already registered, that entry is kept, so changes to
                    // it are applied to whichever list view registered it first.
                    if (!_listViewsByColumnsSource.ContainsKey(newView))
                    {
                        _listViewsByColumnsSource.Add(newView, pbmlv);
                    }
                    AddHandlers(newView);
                }
            }

            // Columns are built only when a GridView with a column collection exists; otherwise
            // only the map and the handlers change.
            if (pbmlv != null && cvList != null && pbmlv.CurrentGridView != null && pbmlv.CurrentGridView.Columns != null)
            {
                // Clearing first makes the rebuilt columns follow the exact order of cvList.
                pbmlv.CurrentGridView.Columns.Clear();
                foreach (ColumnHeaderViewModel column in cvList)
                {
                    // GetNewColumn is static and takes pbmlv only to look up resources from it.
                    SortableGridViewColumn toAdd = PhonebookBaseMultiDragListView.GetNewColumn(pbmlv, column);
                    if (toAdd != null)
                    {
                        pbmlv.CurrentGridView.Columns.Add(toAdd);
                        // SetDefaultSortColumn is called for each flagged column, in list order.
                        if (column.IsDefaultSortColumn)
                        {
                            pbmlv.SetDefaultSortColumn(toAdd);
                        }
                    }
                }
                // The menu resource is named by the list's MenuDataTemplateKey, and FindResource
                // throws if that key is missing. The menu's DataContext is then bound to the
                // header list, so its bindings resolve against that list.
                pbmlv.CurrentGridView.ColumnHeaderContextMenu = pbmlv.FindResource(cvList.MenuDataTemplateKey) as ContextMenu;
                // Clear the binding in advance to avoid the issue 'OverrideMeAccessException' is raised.
                // This exception is raised if we set dependency property more than twice.
                BindingOperations.ClearBinding(pbmlv.CurrentGridView.ColumnHeaderContextMenu, FrameworkElement.DataContextProperty);
                Binding dataContextBinding = new Binding() { Source = cvList };
                pbmlv.CurrentGridView.ColumnHeaderContextMenu.SetBinding(FrameworkElement.DataContextProperty, dataContextBinding);

                // UpdateView runs after the columns exist, and ViewLoadComplete then raises
                // ViewLoadedCompletedEvent.
                pbmlv.UpdateView();
                pbmlv.ViewLoadComplete();
            }


        }

        private static void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// for multi-selector backup/restore: handle selected items' sorting
        /// </summary>
        private static void OnSortBackupPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (!(obj is PhonebookBaseMultiDragListView))
            {
                return;
            }

            PhonebookBaseMultiDragListView pbmlv = obj as PhonebookBaseMultiDragListView;

            // With no data context the callback does nothing, so SortBackup changes made before
            // the view is bound are ignored.
            if (pbmlv.DataContext == null)
            {
                return;
            }

            PhonebookListViewModel pbVM = pbmlv.DataContext as PhonebookListViewModel;

            // Only list mode takes part; other view types ignore the flag whether it turns true or
            // false.
            if (pbmlv.CurrentViewType != ViewType.List || !(args.NewValue is bool))
            {
                return;
            }

            if ((bool)args.NewValue)
            {
                // Example: if the list is sorted descending by a name column, this stores
                // Descending and that column's sort name.
                pbmlv.BackupSortDirection = pbmlv.currentSortDescription;
                pbmlv.BackupSortDesc = pbmlv.CurrentSortName;
            }
            else
            {
                // No sort is done in the merge items view when the flag is cleared.
                if (pbVM.IsMergeItemsView)
                {
                    return;
                }

                // 350461 - progress bar is not hidden after backup with cmdline,
                //  and cannot pass '*.stub' creation
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                        DispatcherPriority.ContextIdle,
                        new Action(() =>
                        {
                            // Queued at ContextIdle, this sort runs after higher priority
                            // dispatcher work such as layout, render and input. It reads
                            // CurrentSortName and currentSortDescription at the moment it runs.
                            pbmlv.Sort(pbmlv.CurrentSortName, pbmlv.currentSortDescription);
                        }));
            }
        }

        /// <summary>
        /// Builds one SortableGridViewColumn from a header view model. All resources are looked up
        /// from parentElement, so the templates must be reachable from the list view.
        /// </summary>
        private static SortableGridViewColumn GetNewColumn(ListView parentElement, ColumnHeaderViewModel columnVM)
        {
            SortableGridViewColumn newColumn = new SortableGridViewColumn();
            // With HeaderInfo present, the header text and its sort type are set together; without
            // it, only the display text is used as the header.
            if (columnVM.HeaderInfo != null)
            {
                newColumn.SetSortedType(columnVM.HeaderDisplayName, columnVM.HeaderInfo.ColumnSortedType);
            }
            else
            {
                newColumn.HeaderInfo = columnVM.HeaderDisplayName;
            }
            newColumn.MinWidth = columnVM.MinWidth;
            newColumn.MaxWidth = columnVM.MaxWidth;
            newColumn.SortPropertyName = columnVM.SortPropertyName;
            newColumn.IsDefaultSortColumn = columnVM.IsDefaultSortColumn;
            // Header types not listed here leave HeaderTemplate unset.
            switch (columnVM.HeaderType)
            {
                case ColumnHeaderType.CheckboxHeader:
                    newColumn.HeaderTemplate = parentElement.FindResource("dtp_CheckBoxHeader") as DataTemplate;
                    break;
                case ColumnHeaderType.Normal:
                    newColumn.HeaderTemplate = parentElement.FindResource("dtp_NormalHeader") as DataTemplate;
                    break;
                case ColumnHeaderType.CheckBoxOnly:
                    newColumn.HeaderTemplate = parentElement.FindResource("dtp_CheckBoxOnlyHeader") as DataTemplate;
                    break;
                case ColumnHeaderType.PhoneNumberHeader:
                    newColumn.HeaderTemplate = parentElement.FindResource("dtp_NormalRightHeader") as DataTemplate;
                    break;
            }
            // The cell template key comes from the view model. FindResource throws when the key is
            // not found, and a resource that is not a DataTemplate leaves CellTemplate null.
            newColumn.CellTemplate = parentElement.FindResource(columnVM.CellDataTemplateKey) as DataTemplate;

            // bind the new grid view column's width to the view model column's width property
            // Clear the binding in advance to avoid the issue 'OverrideMeAccessException' is raised.
            // This exception is raised if we set dependency property more than twice.
            BindingOperations.ClearBinding(newColumn, GridViewColumn.WidthProperty);
            // TwoWay means a user resize writes the new width back to the view model, and a change
            // to the view model's width resizes the column.
            Binding sizeBinding = new Binding("Width") { Source = columnVM, Mode = System.Windows.Data.BindingMode.TwoWay };
            BindingOperations.SetBinding(newColumn, GridViewColumn.WidthProperty, sizeBinding);
            return newColumn;
        }

        /// <summary>
        /// Adding and removing must use the same view instance, and both callers get that instance
        /// from CollectionViewSource.GetDefaultView for the source.
        /// </summary>
        private static void AddHandlers(ICollectionView view)
        {
            view.CollectionChanged += ColumnsSource_CollectionChanged;
        }

        private static void RemoveHandlers(ICollectionView view)
        {
            view.CollectionChanged -= ColumnsSource_CollectionChanged;
        }

        /// <summary>
        /// Routes a change in a column source to the list view registered for its view and applies
        /// it to that list view's GridView columns. Changes from views that are not in the map are
        /// ignored.
        /// </summary>
        private static void ColumnsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ICollectionView view = sender as ICollectionView;
            if (view == null || !_listViewsByColumnsSource.ContainsKey(view))
            {
                return;
            }
            // The map stores MultiDragListView values, so this cast gives null if the registered
            // view is not of this type.
            PhonebookBaseMultiDragListView listView = _listViewsByColumnsSource[view] as PhonebookBaseMultiDragListView;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        for (int i = 0; i < e.NewItems.Count; i++)
                        {
                            // toInsert counts the checked, checkable menu entries with non-empty
                            // text, up to and including the entry whose text matches the new
                            // header. Example: checked entries Name, Phone and Email with a new
                            // Phone column give 2, so the column is inserted at index 2. With no
                            // match, every checked entry is counted.
                            int toInsert = 0;
                            GridViewColumn toAdd = PhonebookBaseMultiDragListView.GetNewColumn(listView, e.NewItems[i] as ColumnHeaderViewModel);
                            if (toAdd != null)
                            {
                                //the index of column menu is not same with the columns'index
                                ContextMenu columnMenu = listView.FindResource("cxt_ListHeaderContextMenu") as ContextMenu;
                                if (columnMenu != null)
                                {
                                    for (int columnMenuIndex = 0; columnMenuIndex < columnMenu.Items.Count; columnMenuIndex++)
                                    {
                                        MenuItemViewModel vm = columnMenu.Items[columnMenuIndex] as MenuItemViewModel;
                                        if (vm != null && !string.IsNullOrEmpty(vm.Text) && vm.IsCheckable && vm.IsChecked)
                                        {
                                            toInsert++;
                                            if (vm.Text.Equals((e.NewItems[i] as ColumnHeaderViewModel).HeaderDisplayName))
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }

                                // A count of zero arises when there is no checked entry or no
                                // ContextMenu under that key, and the column is then appended.
                                // Example: with 3 columns it is inserted at index 3.
                                if (toInsert == 0)
                                {
                                    toInsert = listView.CurrentGridView.Columns.Count;
                                }
                                listView.CurrentGridView.Columns.Insert(toInsert, toAdd);
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        for (int i = 0; i < e.OldItems.Count; i++)
                        {
                            object toRemovedItem = e.OldItems[i];
                            ColumnHeaderViewModel toRemove = toRemovedItem as ColumnHeaderViewModel;
                            if (toRemove != null)
                            {
                                SortableGridViewColumn toRemoveColumn = null;
                                // Columns are matched by comparing their header text with
                                // HeaderDisplayName, and only the first match is removed.
                                foreach (SortableGridViewColumn column in listView.CurrentGridView.Columns)
                                {
                                    if ((column.Header != null) && column.Header.ToString().Equals(toRemove.HeaderDisplayName))
                                    {
                                        toRemoveColumn = column;
                                        break;
                                    }
                                }

                                if (toRemoveColumn != null)
                                {
                                    listView.CurrentGridView.Columns.Remove(toRemoveColumn);
                                }
                            }
                        }

                        break;
                    }
                case NotifyCollectionChangedAction.Reset:
                    {
                        // A reset keeps only the view models marked IsDefault. The others are
                        // removed from the source list itself, and the columns are then rebuilt
                        // from what is left.
                        if (listView != null && view != null && view.SourceCollection != null &&
                           listView.CurrentGridView != null && listView.CurrentGridView.Columns != null)
                        {
                            ColumnHeaderViewModelList headerVMList = (view.SourceCollection as ColumnHeaderViewModelList);

                            List<ColumnHeaderViewModel> itemToRemove = new List<ColumnHeaderViewModel>();
                            // remove the all of the non-default columns
                            foreach (ColumnHeaderViewModel item in headerVMList)
                            {
                                if (!item.IsDefault)
                                {
                                    itemToRemove.Add(item);
                                }
                            }
                            // Removal is done in a second pass, so the list is not changed while
                            // it is being enumerated.
                            foreach (ColumnHeaderViewModel item in itemToRemove)
                            {
                                headerVMList.Remove(item);
                            }

                            // remove all columns from display.
                            listView.CurrentGridView.Columns.Clear();
                            // Rebuilt columns are appended in the order of the list.
                            foreach (ColumnHeaderViewModel item in headerVMList)
                            {
                                // update column's header and ContextMenu's items
                                listView.CurrentGridView.Columns.Add(PhonebookBaseMultiDragListView.GetNewColumn(listView, item));
                            }
                            // The context menu is fetched and rebound to the header list in the
                            // same way as in OnColumnHeaderListPropertyChanged.
                            listView.CurrentGridView.ColumnHeaderContextMenu = listView.FindResource(headerVMList.MenuDataTemplateKey) as ContextMenu;
                            // Clear the binding in advance to avoid the issue 'OverrideMeAccessException' is raised.
                            // This exception is raised if we set dependency property more than twice.
                            BindingOperations.ClearBinding(listView.CurrentGridView.ColumnHeaderContextMenu, FrameworkElement.DataContextProperty);
                            Binding dataContextBinding = new Binding() { Source = headerVMList };
                            listView.CurrentGridView.ColumnHeaderContextMenu.SetBinding(FrameworkElement.DataContextProperty, dataContextBinding);
                        }
                        break;
                    }
                default:
                    break;
            }
            // Raised after every action, including Move and Replace, which change no columns here.
            listView.ColumnHeaderListChange();
        }

        #endregion
    }

    /// <summary>
    /// Adds card-mode sorting. CardViewSortPropertyName and CardViewSortDirection each call Sort
    /// while View is null, and each uses the other property's current value.
    /// </summary>
    public class PhonebookMultiDragListView : PhonebookBaseMultiDragListView
    {
        /// <summary>
        /// The property that orders contacts equal under the default sort column.
        /// </summary>
        public string SecondarySortDescription { get; set; } = "DisplayName";

        /// <summary>
        /// Change the PhonebookMultiDragListView's CardViewSortPropertyName default value will trigger this 
        /// </summary>
        public string CardViewSortPropertyName
        {
            get
            {
                return (string)GetValue(CardViewSortPropertyNameProperty);
            }
            set
            {
                SetValue(CardViewSortPropertyNameProperty, value);
            }
        }

        /// <summary>
        /// The default is empty, so no card sort happens until a name is set.
        /// </summary>
        public static readonly DependencyProperty CardViewSortPropertyNameProperty =
            DependencyProperty.Register("CardViewSortPropertyName", typeof(string), typeof(PhonebookMultiDragListView),
            new PropertyMetadata("", OnCardViewSortPropertyNamePropertyChanged));


        /// <summary>
        /// For same reason as CardViewSortPropertyName
        /// </summary>
        public ListSortDirection CardViewSortDirection
        {
            get
            {
                return (ListSortDirection)GetValue(CardViewSortDirectionProperty);
            }
            set
            {
                SetValue(CardViewSortDirectionProperty, value);
            }
        }

        /// <summary>
        /// The default is Ascending. A change causes a sort only when a card sort name is already
        /// set.
        /// </summary>
        public static readonly DependencyProperty CardViewSortDirectionProperty =
           DependencyProperty.Register("CardViewSortDirection", typeof(ListSortDirection), typeof(PhonebookMultiDragListView),
           new PropertyMetadata(ListSortDirection.Ascending, OnCardViewSortDirectionPropertyChanged));


        public PhonebookMultiDragListView() :
            base()
        {

        }


        private static void OnCardViewSortDirectionPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Update list sort only when user changes between Ascending/Descending.
            // When user changes between LIST<->Card, do not update sort on Card view in advance.
            // It makes unexpected scroll to the sorted item.
            // It makes confusion to user and blocks beginning editing item.

            PhonebookMultiDragListView lv = obj as PhonebookMultiDragListView;
            // In the case of select scroll bar to go to next page, ignore this event.
            if (lv != null && lv.View == null)
            {
                // the first time CardViewSortDirection being set, CardViewSortPropertyName is not set yet.
                // sort will be performed when CardViewSortPropertyName is being set.
                if (!String.IsNullOrEmpty(lv.CardViewSortPropertyName)
                    && args.OldValue != args.NewValue && args.NewValue is ListSortDirection)
                {
                    System.Diagnostics.Debug.WriteLine("PhonebookMultiDragListView: OnCardViewSortDirectionPropertyChanged");
                    // Example: with the name "DisplayName" set, switching from Ascending to
                    // Descending sorts by DisplayName descending.
                    lv.Sort(lv.CardViewSortPropertyName, (ListSortDirection)args.NewValue);
                }
            }
        }

        /// <summary>
        /// Scrolls to the item only when the items panel is a VirtualizingStackPanel or
        /// VirtualizingTilePanel that has a ScrollOwner and the item already has a generated
        /// container. In every other case nothing happens.
        /// </summary>
        public void AutoScrollToNewItem(Object item)
        {
            {
                Panel panel = this.GetPanel();
                if (panel != null)
                {

                    if (panel is VirtualizingStackPanel)
                    {
                        VirtualizingStackPanel vsp = panel as VirtualizingStackPanel;
                        if (vsp.ScrollOwner != null)
                        {
                            // Under virtualization, ContainerFromItem returns null for items whose
                            // containers have not been created, so those items are not scrolled
                            // to.
                            MultiDragListViewItem listItem = this.ItemContainerGenerator.ContainerFromItem(item) as MultiDragListViewItem;
                            if (listItem != null)
                            {
                                listItem.BringIntoView();
                            }

                        }
                    }
                    else if (panel is VirtualizingTilePanel)
                    {
                        VirtualizingTilePanel vtp = panel as VirtualizingTilePanel;
                        if (vtp.ScrollOwner != null)
                        {
                            MultiDragListViewItem listItem = this.ItemContainerGenerator.ContainerFromItem(item) as MultiDragListViewItem;
                            if (listItem != null)
                            {
                                listItem.BringIntoView();
                            }
                        }
                    }
                }
            }
        }

        private static void OnCardViewSortPropertyNamePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            PhonebookMultiDragListView lv = obj as PhonebookMultiDragListView;
            // In the case of select scroll bar to go to next page, ignore this event.
            if (lv != null && lv.View == null)
            {
                // When this callback runs, the property already holds the new value, so an empty
                // new name skips sorting.
                if (!String.IsNullOrEmpty(lv.CardViewSortPropertyName))
                {
                    System.Diagnostics.Debug.WriteLine("PhonebookMultiDragListViewBase: OnCardViewSortPropertyNamePropertyChanged");
                    // Sorts by the new name in the current CardViewSortDirection.
                    lv.Sort(args.NewValue.ToString(), lv.CardViewSortDirection);
                } 
            }
        }
    }
}
