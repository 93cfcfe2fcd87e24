/*
 * Code-behind for a phonebook contact view that hosts two multi-select list views: lsvOne, the
 * main contact list, which switches between a list or card layout and a thumbnail card layout, and
 * lsvMerge, a grouped list of duplicate entries. Loading wires visibility, data-context and layout
 * events, binds the main list's selected item and the empty-contact panel to the list's data
 * context, and hooks the overlay list view so it rebuilds its part view when columns, styles or
 * enabled state change. When the merge list becomes visible, the main list's sort descriptions are
 * saved and the merge list is grouped by MergeItem and sorted by DuplicatedName; when it hides,
 * the saved sort is put back on the main list. Mouse, key and context-menu handlers turn
 * double-clicks, Enter and menu clicks into view-model command calls and bubbling routed events.
 * RemoveView detaches handlers, clears styles, templates, bindings and data contexts, and
 * collapses the control.
 */
namespace Kies.Plugin.Phonebook.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using static System.Windows.Controls.ItemsControl;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using global::Phonebook;
    using global::Phonebook.ViewModels;
    using Kies.Locale.Resources;
    using Kies.UI.Controls;
    using Evvinor.UI.Controls;
    using Kies.UI.Util;
    using Microsoft.Win32;
    using Kies.Interface;
    using System.Windows.Shapes;

    /// <summary>
    /// Interaction logic for PhonebookListView.xaml
    /// </summary>
    public partial class PhonebookListView : UserControl
    {
        /// <summary>
        /// Property-changed callback for IsListCtrRefresh: forwards every change, true or false, to
        /// the instance's IsListCtrRefreshBack, and ignores any object that is not a
        /// PhonebookListView.
        /// </summary>
        private static void IsListCtrRefreshCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            PhonebookListView ctrPb = o as PhonebookListView;

            if (ctrPb != null)
            {
                ctrPb.IsListCtrRefreshBack();
            }
        }

        /// <summary>
        /// Bool dependency property, default false, used as a refresh request flag; Loaded binds it
        /// two-way to the data context's IsListCtrRefresh, so the view model can request a refresh
        /// of the main list by setting its own property to true.
        /// </summary>
        public static readonly DependencyProperty IsListCtrRefreshProperty =
            DependencyProperty.Register("IsListCtrRefresh", typeof(bool),
            typeof(PhonebookListView), new PropertyMetadata(false, IsListCtrRefreshCall));

        public bool IsListCtrRefresh
        {
            get { return (bool)GetValue(IsListCtrRefreshProperty); }
            set { SetValue(IsListCtrRefreshProperty, value); }
        }

        /// <summary>
        /// Refreshes lsvOne's items only when the flag is true, then resets it to false; the reset
        /// travels back to the view model through the two-way binding, and the callback fired by
        /// the reset finds the flag false and does nothing, so one request gives exactly one
        /// refresh.
        /// </summary>
        public void IsListCtrRefreshBack()
        {
            if (IsListCtrRefresh)
            {
                lsvOne.Items.Refresh();
                IsListCtrRefresh = false;
            }            
        }

        /// <summary>
        /// Static field set by every constructor to that instance's lsvOne, so it holds the main
        /// list of the most recently constructed view; RemoveView clears its values and sets it
        /// back to null.
        /// </summary>
        public static PhonebookMultiDragListView listview = null;

        /// <summary>
        /// Makes Loaded build the SelectedItem binding only on the first load; later rebinds come
        /// from lsvOne's data-context and visibility handlers instead.
        /// </summary>
        private bool _hasSetSelectedItemBindingOnce = false;
        /// <summary>
        /// Snapshot of lsvOne's sort descriptions taken when the merge view is entered and replayed
        /// onto lsvOne when it is left; stays null until the first snapshot.
        /// </summary>
        private List<SortDescription> savedSortDescriptions;

        /// <summary>
        /// lsvOne is copied into the static field after InitializeComponent, because the named XAML
        /// elements are only created by that call.
        /// </summary>
        public PhonebookListView()
        {
            InitializeComponent();
            listview = lsvOne;
            this.Loaded += new RoutedEventHandler(PhonebookListView_Loaded);
            this.Unloaded += new RoutedEventHandler(PhonebookListView_Unloaded);
            
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(PhonebookListView_DataContextChanged);
        }

        #region DataContextChanged
        private void PhonebookListView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null data context collapses the whole control and any non-null one shows it again,
            // so the view stays hidden while nothing is bound.
            if (e.NewValue == null)
            {
                this.Visibility = Visibility.Collapsed;
                return;
            }

            this.Visibility = Visibility.Visible;
        }
        #endregion

        #region PhonebookListView_Loaded(object sender, RoutedEventArgs e)
        private void PhonebookListView_Loaded(object sender, RoutedEventArgs e)
        {
            // A visible main list without a data context is collapsed together with the
            // empty-contact panel, so neither empty rows nor the no-contact panel appear before
            // data arrives.
            if (lsvOne.Visibility == Visibility.Visible && lsvOne.DataContext == null)
            {
                lsvOne.Visibility = Visibility.Collapsed;
                ui_panNoContactView.Visibility = Visibility.Collapsed;
            }

            if (!_hasSetSelectedItemBindingOnce)
            {
                _hasSetSelectedItemBindingOnce = true;
                SetLsvOneSelectedItemBinding();
            }

            // These three subscriptions are made on every Loaded and removed again in Unloaded and
            // RemoveView, so a Loaded/Unloaded pair leaves each list with one handler.
            lsvOne.IsVisibleChanged += new DependencyPropertyChangedEventHandler(lsvOne_IsVisibleChanged);
            lsvMerge.IsVisibleChanged += new DependencyPropertyChangedEventHandler(lsvMerge_IsVisibleChanged);
            lsvOne.DataContextChanged += new DependencyPropertyChangedEventHandler(lsvOne_DataContextChanged);

            // The IsVisibleChanged handler attached just above will not fire for a visibility the
            // merge list already has, so a merge list that is visible at load time and has no
            // grouping yet is set up here directly.
            if (lsvMerge != null && lsvMerge.Visibility == Visibility.Visible)
            {
                if (lsvMerge.Items == null || lsvMerge.Items.GroupDescriptions == null || lsvMerge.Items.GroupDescriptions.Count <= 0)
                {
                    SetMergeView(true);
                }
            }

            // With no Source, the binding resolves against this control's DataContext, so the
            // refresh flag follows whichever view model is set; TwoWay lets the reset to false in
            // IsListCtrRefreshBack reach the view model.
            Binding binding = new Binding("IsListCtrRefresh");
            binding.Mode = BindingMode.TwoWay;
            this.SetBinding(IsListCtrRefreshProperty, binding);

            lsvOne.Loaded += new RoutedEventHandler(lsvOne_Loaded);

            // The empty-contact panel's Visibility is bound to PhonebookNoContentViewVisibility on
            // the main list's data context; lsvOne_DataContextChanged rebuilds the same binding
            // when that context changes later.
            if (lsvOne.DataContext != null)
            {
                Binding b = new Binding("PhonebookNoContentViewVisibility");
                b.Source = lsvOne.DataContext;

                this.ui_panNoContactView.SetBinding(VisibilityProperty, b);
            }
        }

        void lsvOne_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself first, so the setup below runs once for each subscription
            // made in Loaded.
            lsvOne.Loaded -= new RoutedEventHandler(lsvOne_Loaded);
            if (lsvOne.DataContext != null && lsvOne.Visibility != Visibility.Visible)
            {
                //Sometimes it may not be visible, I donot know why.
                //It will cause some exceptions later...
                lsvOne.Visibility = Visibility.Visible;
            }

            // ViewLoadedCompleted re-shows the list and watches the new GridView's columns; both
            // subscriptions are removed in RemoveView.
            lsvOne.HeaderChangedEvent += new PhonebookBaseMultiDragListView.HeaderChanged(lsvOne_HeaderChangedEvent);
            lsvOne.ViewLoadedCompletedEvent += new PhonebookBaseMultiDragListView.ViewLoadedCompleted(lsvOne_ViewLoadedCompletedEvent);

            // LastGridView is recorded only when the list is not in thumbnail mode. The card
            // GridView is never stored as the list layout.
            if (lsvOne.CurrentViewType != ViewType.THUMB_NAIL)
            {
                LastGridView = lsvOne.View as GridView;
            }

            // Registers the detail view-model updater and turns overlay virtualization on for
            // lsvOne, then has the overlay list rebuild its part view for the now-loaded list.
            ListViewOverlayVirtualizerHelper.SetUpdater(lsvOne, PhonebookDetailViewModelUpdater.Instance);
            ListViewOverlayVirtualizerHelper.SetIsOverlayVirtualization(lsvOne, true);
            ui_OverLayListView.UpdatePartView();
        }

        void lsvOne_ViewLoadedCompletedEvent(object sender, object o)
        {
            // Each completed view load forces the main list visible and, when the view is a
            // GridView, subscribes to its column collection so the overlay follows column changes.
            lsvOne.Visibility = Visibility.Visible;

            GridView gView = lsvOne.View as GridView;

            if (gView != null)
            {
                gView.Columns.CollectionChanged += Columns_CollectionChanged;
                this.ui_OverLayListView.UpdatePartView();
            }
        }

        /// <summary>
        /// Any change to the GridView's columns (add, remove, move, reset) rebuilds the overlay's
        /// part view to match them.
        /// </summary>
        void Columns_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.ui_OverLayListView.UpdatePartView();
        }

        void lsvOne_HeaderChangedEvent(object sender, object o)
        {
        }

        #endregion

        #region PhonebookListView_Unloaded(object sender, RoutedEventArgs e)
        /// <summary>
        /// Undoes exactly the three subscriptions made in Loaded; handlers wired in lsvOne_Loaded
        /// and on GridView columns stay attached until RemoveView.
        /// </summary>
        private void PhonebookListView_Unloaded(object sender, RoutedEventArgs e)
        {
            lsvMerge.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(lsvMerge_IsVisibleChanged);
            lsvOne.DataContextChanged -= new DependencyPropertyChangedEventHandler(lsvOne_DataContextChanged);
            lsvOne.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(lsvOne_IsVisibleChanged);
        }
        #endregion

        #region lsvOne_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        void lsvOne_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (lsvOne.Visibility != Visibility.Visible) //固定設Visible, 免得閃爍...
            {
                lsvOne.Visibility = Visibility.Visible;
            }

            // Both bindings use an explicit Source, which does not follow DataContext changes, so
            // for a new non-null context they are rebuilt against it; a null context leaves the
            // old bindings in place.
            if (e.NewValue != null)
            {
                SetLsvOneSelectedItemBinding();

                Binding b = new Binding("PhonebookNoContentViewVisibility");
                b.Source = lsvOne.DataContext;

                this.ui_panNoContactView.SetBinding(VisibilityProperty, b);
            }
        }
        #endregion

        #region lsvOne_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        private void lsvOne_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Rebinds SelectedItem each time the main list becomes visible with a data context,
            // which puts back the binding that lsvMerge_IsVisibleChanged clears while the merge
            // list is shown.
            if ((bool)e.NewValue == true && lsvOne.DataContext != null)
            {
                SetLsvOneSelectedItemBinding();
            }
        }
        #endregion

        #region private void SetLsvOneSelectedItemBinding()
        /// <summary>
        /// Binds lsvOne.SelectedItem two-way to SelectedItem of the list's current data context;
        /// the explicit Source pins the binding to that object, and SetBinding replaces any earlier
        /// binding on the property.
        /// </summary>
        private void SetLsvOneSelectedItemBinding()
        {
            if (lsvOne != null)
            {
                Binding selectedItemBinding = new Binding("SelectedItem");
                selectedItemBinding.Source = this.lsvOne.DataContext;
                selectedItemBinding.Mode = BindingMode.TwoWay;
                this.lsvOne.SetBinding(Selector.SelectedItemProperty, selectedItemBinding);
            }
        }
        #endregion

        #region private void SetMergeView(bool set) : change the ManageListView Mode to sorted or grouped mode.
        /// <summary>
        /// With set true, saves lsvOne's current sort descriptions if there are any, then rebuilds
        /// lsvMerge with one grouping by MergeItem and one sort on DuplicatedName in the direction
        /// from settings. With set false, clears lsvMerge's grouping and sorting and adds to lsvOne
        /// either the saved descriptions or the default pair. Both paths then queue a layout update
        /// and refresh of both lists.
        /// </summary>
        private void SetMergeView(bool set)
        {
            if (set)
            {
                // when set Mergelist view...
                // first, need to save the last sortdescription before it was changed
                if (lsvOne.Items.SortDescriptions != null && lsvOne.Items.SortDescriptions.Count > 0)
                {
                    // The list is reused and cleared before copying, so it holds only the latest
                    // snapshot; when lsvOne has no sort descriptions the earlier snapshot is kept.
                    if (savedSortDescriptions == null)
                    {
                        savedSortDescriptions = new List<SortDescription>();
                    }

                    savedSortDescriptions.Clear();

                    foreach (SortDescription item in lsvOne.Items.SortDescriptions)
                    {
                        savedSortDescriptions.Add(item);
                    }
                }

                // set sort order & group order
                lsvMerge.Items.SortDescriptions.Clear();
                lsvMerge.Items.GroupDescriptions.Clear();

                // Grouping by MergeItem puts each set of duplicates in one GroupItem, whose group
                // Name OnGroupItemButtonClick reads as a MergeItemGroup.
                lsvMerge.Items.GroupDescriptions.Add(new PropertyGroupDescription("MergeItem"));

                // Only Ascending and Descending are handled; the setting alone decides the
                // DuplicatedName direction.
                switch (global::Phonebook.Properties.Settings.Default.MergeListSortedType)
                {
                    case ListSortDirection.Ascending:
                        lsvMerge.Items.SortDescriptions.Add(new SortDescription("DuplicatedName", ListSortDirection.Ascending));
                        break;
                    case ListSortDirection.Descending:
                        lsvMerge.Items.SortDescriptions.Add(new SortDescription("DuplicatedName", ListSortDirection.Descending));
                        break;
                }
            }
            else
            {
                // when unset mergelist view...
                // just reset the orders
                lsvMerge.Items.GroupDescriptions.Clear();
                lsvMerge.Items.SortDescriptions.Clear();

                // Saved descriptions are added after whatever lsvOne already holds in its
                // SortDescriptions.
                if (savedSortDescriptions != null && savedSortDescriptions.Count > 0)
                {
                    // restore the lastly sorted order
                    foreach (SortDescription description in savedSortDescriptions)
                    {
                        lsvOne.Items.SortDescriptions.Add(description);
                    }
                }
                else
                {
                    // use default order
                    foreach (ColumnHeaderViewModel model in lsvOne.ColumnHeaderList)
                    {
                        // The first column header flagged IsDefaultSortColumn gives an ascending
                        // primary sort, followed by an ascending sort on
                        // lsvOne.SecondarySortDescription; break stops after one match, and with
                        // no flagged column no sort is added.
                        if (model.IsDefaultSortColumn)
                        {
                            lsvOne.Items.SortDescriptions.Add(new
                                SortDescription(model.SortPropertyName, ListSortDirection.Ascending));

                            lsvOne.Items.SortDescriptions.Add(new
                                SortDescription(lsvOne.SecondarySortDescription, ListSortDirection.Ascending));

                            break;
                        }
                    }
                }
            }

            // Queued at Loaded priority on the application dispatcher, so it runs after this
            // method returns; each list gets UpdateLayout only while visible, and Items.Refresh
            // applies the new grouping and sorting.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                if (lsvMerge != null)
                {
                    if (lsvMerge.Visibility == Visibility.Visible)
                    {
                        lsvMerge.UpdateLayout();
                    }

                    if (lsvMerge.Items != null)
                    {
                        lsvMerge.Items.Refresh();
                    }
                }

                if (lsvOne != null)
                {
                    if (lsvOne.Visibility == Visibility.Visible)
                    {
                        lsvOne.UpdateLayout();
                    }

                    if (lsvOne.Items != null)
                    {
                        lsvOne.Items.Refresh();
                    }
                }
            }));
        }
        #endregion

        #region lsvMerge_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        private void lsvMerge_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // While the merge list is shown, the main list's SelectedItem binding is removed, so
            // lsvOne's selection is no longer tied to the view model.
            if ((bool)e.NewValue)
            {
                BindingOperations.ClearBinding(lsvOne, Selector.SelectedItemProperty);
                SetMergeView(true);
            }
            else
            {
                // Leaving merge view restores the binding and the sort only when the main list is
                // visible; this SetBinding uses a path without Source, so it resolves through
                // lsvOne's DataContext.
                if (lsvOne != null && lsvOne.IsVisible)
                {
                    lsvOne.SetBinding(Selector.SelectedItemProperty, "SelectedItem");
                    SetMergeView(false);
                }
            }
        }
        #endregion

        #region private void OnGroupItemButtonClick(object sender, RoutedEventArgs e)
        /// <summary>
        /// Handles the button in a merge group's header: toggles selection of every item in that
        /// group of duplicates while keeping the selection of items in other groups, and updates
        /// the group's IsAllChecked and SelectedCount.
        /// </summary>
        private void OnGroupItemButtonClick(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            if (button != null)
            {
                GroupItem gi = VisualTreeSearch.FindByParentType(button, typeof(GroupItem)) as GroupItem;
                if (gi != null)
                {
                    // The work is posted to the dispatcher, so it runs on the UI thread after this
                    // click handler has returned.
                    Application.Current.Dispatcher.BeginInvoke(
                      new Action(() =>
                      {
                          if (gi != null)
                          {
                              if (lsvMerge != null && lsvMerge.Visibility == Visibility.Visible
                              && lsvMerge.SelectedItems != null)
                              {
                                  // gi.Items iterator not work.
                                  CollectionViewGroup group = gi.DataContext as CollectionViewGroup;

                                  if (group != null)
                                  {
                                      // change positon of "(N), Select ALL"
                                      MergeItemGroup mg = group.Name as MergeItemGroup;

                                      if (mg != null)
                                      {
                                          mg.IsAllChecked = true;

                                          List<Object> selItems = new List<object>();
                                          foreach (Object o in lsvMerge.SelectedItems)
                                          {
                                              selItems.Add(o);
                                          }

                                          // selItems starts as a copy of lsvMerge's selection;
                                          // group members not yet selected are appended and c
                                          // counts those already selected. Example: a group of 3
                                          // with 1 selected gives c = 1, adds 2, and the group
                                          // ends fully selected with SelectedCount = TotalCount;
                                          // with all 3 selected, c = 3 equals Items.Count, so all
                                          // 3 are removed, IsAllChecked becomes false and
                                          // SelectedCount 0.
                                          int c = 0;
                                          foreach (PhonebookDetailViewModel o in group.Items)
                                          {
                                              if (!selItems.Contains(o))
                                              {
                                                  selItems.Add(o);
                                              }
                                              else
                                              {
                                                  c++;
                                              }
                                          }

                                          mg.SelectedCount = mg.TotalCount;

                                          if (c == group.Items.Count)
                                          {
                                              foreach (PhonebookDetailViewModel o in group.Items)
                                              {
                                                  if (selItems.Contains(o))
                                                  {
                                                      selItems.Remove(o);
                                                  }
                                              }

                                              mg.IsAllChecked = false;
                                              mg.SelectedCount = 0;
                                          }
                                          // The computed list is applied in one call, so items
                                          // outside this group keep their current selection.
                                          lsvMerge.SetSelectedItems(selItems);
                                      }
                                  }
                              }
                          }
                      }));
                }
            }
        }
        #endregion

        #region private void btn_Loaded(object sender, RoutedEventArgs e)
        /// <summary>
        /// Removing itself keeps Click from being attached twice if the button raises Loaded again;
        /// btn_Unloaded puts this Loaded handler back.
        /// </summary>
        private void btn_Loaded(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            if (button != null)
            {
                button.Click += new RoutedEventHandler(OnGroupItemButtonClick);

                button.Loaded -= new RoutedEventHandler(btn_Loaded);
            }
        }
        #endregion

        #region private void btn_Unloaded(object sender, RoutedEventArgs e)
        /// <summary>
        /// Removes the Click handler and this Unloaded handler, and rewires Loaded so Click is
        /// wired again when the button is loaded again.
        /// </summary>
        private void btn_Unloaded(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            if (button != null)
            {
                button.Click -= new RoutedEventHandler(OnGroupItemButtonClick);

                button.Unloaded -= new RoutedEventHandler(btn_Unloaded);
                button.Loaded += new RoutedEventHandler(btn_Loaded);
            }
        }
        #endregion

        #region private void OnGroupColumnHeaderClick(object sender, RoutedEventArgs e) : For retaining sort arrow
        /// <summary>
        /// Sorts the merge list by DuplicatedName when its group column header is clicked, using
        /// the header's SortArrow as the next direction to apply and flipping it after each sort.
        /// An arrow at NONE is first set opposite to the settings direction, so with an Ascending
        /// setting the first click sorts Descending and leaves the arrow at ASCENDING. Headers with
        /// no SortArrow descendant do nothing.
        /// </summary>
        private void OnGroupColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerNameCtr = sender as GridViewColumnHeader;

            if (headerNameCtr != null)
            {
                SortArrow sArrow = VisualTreeSearch.GetDescendantByType(headerNameCtr, typeof(SortArrow)) as SortArrow;

                if (sArrow != null)
                {
                    ListSortDirection direction = ListSortDirection.Ascending;

                    if (sArrow.ColumnSortedType == SortedType.NONE)
                    {
                        // as same as contacts setting.
                        switch (global::Phonebook.Properties.Settings.Default.MergeListSortedType)
                        {
                            case ListSortDirection.Ascending:
                                {
                                    sArrow.ColumnSortedType = SortedType.DESCENDING;
                                    break;
                                }
                            case ListSortDirection.Descending:
                                {
                                    sArrow.ColumnSortedType = SortedType.ASCENDING;
                                    break;
                                }
                        }
                    }

                    switch (sArrow.ColumnSortedType)
                    {
                        case SortedType.DESCENDING:
                            {
                                direction = ListSortDirection.Descending;
                                break;
                            }
                        case SortedType.ASCENDING:
                            {
                                direction = ListSortDirection.Ascending;
                                break;
                            }
                    }

                    if (lsvMerge.Items.SortDescriptions != null && lsvMerge.Items.SortDescriptions.Count > 0)
                    {
                        SortDescription bak = lsvMerge.Items.SortDescriptions[0];

                        lsvMerge.Items.SortDescriptions.Clear();

                        // ListSortDirection.Ascending has the value 0, so this branch is the
                        // ascending case; each branch stores the opposite arrow so the next click
                        // reverses the order.
                        if ((int)direction == 0)
                        {
                            lsvMerge.Items.SortDescriptions.Add(new SortDescription("DuplicatedName", ListSortDirection.Ascending));
                            sArrow.ColumnSortedType = SortedType.DESCENDING;
                        }
                        else
                        {
                            lsvMerge.Items.SortDescriptions.Add(new SortDescription("DuplicatedName", ListSortDirection.Descending));
                            sArrow.ColumnSortedType = SortedType.ASCENDING;
                        }
                    }
                    else
                    {
                        // When lsvMerge has no sort yet, the click always sorts ascending and sets
                        // the arrow to DESCENDING, whatever direction was computed above.
                        lsvMerge.Items.SortDescriptions.Add(new SortDescription("DuplicatedName", ListSortDirection.Ascending));
                        sArrow.ColumnSortedType = SortedType.DESCENDING;
                    }
                }
            }
        }
        #endregion

        #region private void OnGroupComboboxPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        private void OnGroupComboboxPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox combobox = sender as ComboBox;

            if (combobox != null)
            {
                // Only a closed dropdown blocks the wheel; while it is open the event passes on
                // unchanged.
                if (!combobox.IsDropDownOpen)
                {
                    e.Handled = true; // disable select-item with scrollmouse
                }
            }
        }
        #endregion

        #region private void PopupOpened(object sender, EventArgs e) : Fix the popup overlap issue.
        /// <summary>
        /// Centers the popup over its ToggleButton target by moving HorizontalOffset left by half
        /// the difference of the two widths. Example: a 200-wide child Grid under a 40-wide button
        /// gives offset (int)(100 − 20) = 80, so HorizontalOffset becomes −80. It acts only while
        /// the offset is exactly 0.0, so after the first shift later openings keep it; a target
        /// that is not a ToggleButton counts as width 0, shifting by half the grid width.
        /// </summary>
        private void PopupOpened(object sender, EventArgs e)
        {
            Popup popUp = sender as Popup;
            if (popUp != null && popUp.HorizontalOffset == 0.0 && popUp.Child != null)
            {
                Grid childContent = popUp.Child as Grid;
                if (childContent != null)
                {
                    double width = 0.0;
                    ToggleButton button = popUp.PlacementTarget as ToggleButton;
                    if (button != null)
                    {
                        width = button.ActualWidth;
                    }
                    int offset = (int)(childContent.ActualWidth / 2.0 - width / 2.0);
                    popUp.HorizontalOffset -= offset;
                }
            }
        }
        #endregion

        #region private void OnApplyGroupingStyle(object sender, RoutedEventArgs e)
        /// <summary>
        /// Switches lsvOne's style and view for the current view type: LIST and CARD share the main
        /// list style and restore LastGridView, while THUMB_NAIL uses the card style with the
        /// ui_lsvCardView GridView. Each path turns overlay virtualization on and gives the overlay
        /// list its matching style, and the overlay part view is rebuilt at idle.
        /// </summary>
        private void OnApplyGroupingStyle(object sender, RoutedEventArgs e)
        {
            switch (lsvOne.CurrentViewType)
            {
                case ViewType.LIST:
                case ViewType.CARD:
                    {
                        Style mainListViewStyle = this.FindResource("stl_mdlPhoneBook") as Style;
                        Style lastMainListViewStyle = lsvOne.Style;
                        Style overlayStyle = this.FindResource("stl_PhonebookListOverLay") as Style;

                        if (mainListViewStyle != null)
                        {
                            ListViewOverlayVirtualizerHelper.SetIsOverlayVirtualization(lsvOne, true);
                            lsvOne.Style = mainListViewStyle;
                            lsvOne.View = LastGridView;
                            ui_OverLayListView.Style = overlayStyle;
                        }

                        // When lsvOne had a style before this switch, a call is queued at Render
                        // priority that, if bMember has a sort name, resets its SortLevel to NONE
                        // and calls lsvOne.Sort with it.
                        if (lastMainListViewStyle != null && Application.Current != null)
                        {
                            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                            {
                                if (!string.IsNullOrEmpty(lsvOne.bMember.SortName))
                                {
                                    lsvOne.bMember.SortLevel = SortKind.NONE;
                                    lsvOne.Sort(lsvOne.bMember, lsvOne);
                                }
                            }));
                        }

                        break;
                    }
                case ViewType.THUMB_NAIL:
                    {
                        Style cardViewStyle = this.FindResource("stl_mdlCardview") as Style;
                        Style overlayStyle = this.FindResource("stl_PhoneThumbnailOverLay") as Style;

                        // The card GridView resource is looked up once and cached in
                        // GridViewByCardView.
                        if (GridViewByCardView == null)
                        {
                            GridViewByCardView = this.FindResource("ui_lsvCardView") as GridView;
                        }

                        if (cardViewStyle != null)
                        {
                            ListViewOverlayVirtualizerHelper.SetIsOverlayVirtualization(lsvOne, true);
                            lsvOne.Style = cardViewStyle;

                            // The current GridView is remembered before the card view replaces it,
                            // unless the card view is already set, so LastGridView does not become
                            // the card GridView here and LIST or CARD can get the list layout
                            // back.
                            if (lsvOne.View != GridViewByCardView)
                            {
                                LastGridView = lsvOne.View as GridView;
                            }

                            lsvOne.View = GridViewByCardView;
                            ui_OverLayListView.Style = overlayStyle;
                        }
                        break;
                    }
            }


            // ApplicationIdle priority runs the overlay rebuild after pending higher-priority work
            // such as layout and rendering of the new style and view.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                ui_OverLayListView.UpdatePartView();
            }));
        }

        private GridView _LastGridView;
        /// <summary>
        /// GridView restored to lsvOne when leaving thumbnail mode; written in lsvOne_Loaded
        /// outside thumbnail mode and just before switching to the card view.
        /// </summary>
        private GridView LastGridView
        {
            get { return _LastGridView; }
            set
            {
                _LastGridView = value;
            }
        }

        /// <summary>
        /// Cached ui_lsvCardView resource used as lsvOne.View in thumbnail mode.
        /// </summary>
        private GridView GridViewByCardView;
        #endregion

        #region private void OnHeaderCheckBoxClick(object sender, RoutedEventArgs e)
        /// <summary>
        /// The header check box selects or clears all rows of the list that is shown, checking the
        /// merge list first; an indeterminate (null) IsChecked counts as unchecked and clears the
        /// selection.
        /// </summary>
        private void OnHeaderCheckBoxClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;

            if (cb != null)
            {
                if (lsvMerge != null && lsvMerge.Visibility == Visibility.Visible)
                {
                    if (cb.IsChecked == true)
                    {
                        lsvMerge.SelectAll();
                    }
                    else
                    {
                        lsvMerge.UnselectAll();
                    }
                }
                else if (lsvOne != null && lsvOne.Visibility == Visibility.Visible)
                {
                    if (cb.IsChecked == true)
                    {
                        lsvOne.SelectAll();
                    }
                    else
                    {
                        lsvOne.UnselectAll();
                    }
                }
            }
        }
        #endregion

        #region private void MergeListViewCheckBoxHeaderPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        /// <summary>
        /// A left press whose sender is not a CheckBox and whose original source has no CheckBox
        /// ancestor is marked handled, so on this header only the check box reacts; a non-Visual
        /// original source is let through.
        /// </summary>
        private void MergeListViewCheckBoxHeaderPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is CheckBox == false)
            {
                Visual v = e.OriginalSource as Visual;
                if (v != null)
                {
                    CheckBox cb = VisualTreeSearch.FindByParentType(v, typeof(CheckBox)) as CheckBox;

                    if (cb == null)
                    {
                        e.Handled = true;
                    }
                }
            }
        }
        #endregion

        #region private void OnPreviewContextMenuMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        /// <summary>
        /// Finds the clicked MenuItem above the original source and compares its Header with
        /// localized resource strings to pick which bubbling routed event to raise from this
        /// control; any other menu item leaves the event untouched.
        /// </summary>
        private void OnPreviewContextMenuMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UIElement origSource = e.OriginalSource as UIElement;
            
            if (origSource != null)
            {
                MenuItem menuItem = VisualTreeSearch.FindByParentType(origSource, typeof(MenuItem)) as MenuItem;
                if (menuItem != null && menuItem.Header != null)
                {
                    if (menuItem.Header.Equals(Res.MNU_AddNewContact))
                    {
                        try
                        {
                            // Only TargetInvocationException is caught here and written to the
                            // console; any other exception from RaiseEvent propagates.
                            RoutedEventArgs newEventArgs = new RoutedEventArgs(ContextMenuAddNewItemClickedEvent);
                            if (newEventArgs != null)
                            {
                                this.RaiseEvent(newEventArgs);
                            }
                        }
                        catch (TargetInvocationException ex)
                        {
                            Console.Write(ex.ToString());
                        }
                    }
                    else if (menuItem.Header.Equals(Res.MNU_Edit))
                    {
                        try
                        {
                            RoutedEventArgs newEventArgs = new RoutedEventArgs(ContextMenuEditItemClickedEvent);
                            if (newEventArgs != null)
                            {
                                this.RaiseEvent(newEventArgs);
                            }
                        }
                        catch (TargetInvocationException ex)
                        {
                            Console.Write(ex.ToString());
                        }
                    }
                }
            }
        }
        #endregion

        #region ContextMenuClickedEvent
        /// <summary>
        /// Bubbling routed events raised for the context menu's add and edit items; elements higher
        /// in the tree subscribe through AddHandler or the CLR event wrappers below.
        /// </summary>
        public static readonly RoutedEvent ContextMenuAddNewItemClickedEvent =
            EventManager.RegisterRoutedEvent("ContextMenuAddNewItemClicked",
            RoutingStrategy.Bubble,
            typeof(ContextMenuClickedEventHandler), typeof(PhonebookListView));

        public event ContextMenuClickedEventHandler ContextMenuAddNewItemClicked
        {
            add { AddHandler(ContextMenuAddNewItemClickedEvent, value); }
            remove { RemoveHandler(ContextMenuAddNewItemClickedEvent, value); }
        }

        public static readonly RoutedEvent ContextMenuEditItemClickedEvent =
            EventManager.RegisterRoutedEvent("ContextMenuEditItemClicked",
            RoutingStrategy.Bubble,
            typeof(ContextMenuClickedEventHandler), typeof(PhonebookListView));

        public event ContextMenuClickedEventHandler ContextMenuEditItemClicked
        {
            add { AddHandler(ContextMenuEditItemClickedEvent, value); }
            remove { RemoveHandler(ContextMenuEditItemClickedEvent, value); }
        }

        public delegate void ContextMenuClickedEventHandler(object sender, RoutedEventArgs e);
        #endregion

        #region OpenRichInfoEvent
        /// <summary>
        /// OpenRichInfo bubbles up after the open-or-edit command has run from Enter or a
        /// double-click on a row.
        /// </summary>
        public static readonly RoutedEvent OpenRichInfoEvent =
            EventManager.RegisterRoutedEvent("OpenRichInfo",
            RoutingStrategy.Bubble,
            typeof(OpenRichInfoEventHandler), typeof(PhonebookListView));

        public event OpenRichInfoEventHandler OpenRichInfo
        {
            add { AddHandler(OpenRichInfoEvent, value); }
            remove { RemoveHandler(OpenRichInfoEvent, value); }
        }

        public delegate void OpenRichInfoEventHandler(object sender, RoutedEventArgs e);
        #endregion

        #region private void OnListViewPreviewKeyDown(object sender, KeyEventArgs e)
        /// <summary>
        /// Ctrl+Shift+A clears the selection of the ListView that raised the key, when it has one;
        /// Enter on a ListViewItem runs the view model's double-click command and raises
        /// OpenRichInfo. Neither case marks the key event handled.
        /// </summary>
        private void OnListViewPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.A && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
               && (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
            {
                //再設置所有為未選中
                ListView listview = e.Source as ListView;

                if (listview != null && listview.SelectedItems != null && listview.SelectedItems.Count > 0)
                {
                    listview.UnselectAll();
                }
            }

            // Only an Enter whose original source is the ListViewItem itself counts; Enter from
            // any other element inside the list is ignored here.
            if (e.Key == Key.Return && e.OriginalSource is ListViewItem)
            {
                if (lsvOne.DataContext is PhonebookListViewModel)
                {
                    PhonebookListViewModel vm = lsvOne.DataContext as PhonebookListViewModel;

                    if (vm != null)
                    {
                        vm.DoubleClickAddMemberDataOrEditCommand.Execute(null);

                        RaiseOpenRichInfoEvent();
                    }
                }
            }
        }

        /// <summary>
        /// Raises OpenRichInfo from this control; any exception thrown while raising it or by its
        /// handlers is caught and ignored.
        /// </summary>
        private void RaiseOpenRichInfoEvent()
        {
            try
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(OpenRichInfoEvent);

                if (newEventArgs != null)
                {
                    this.RaiseEvent(newEventArgs);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region private void OnListViewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        /// <summary>
        /// Filters double-clicks before acting: returns early for images templated by RepeatButton
        /// or Thumb, rectangles, a pressed right button, group items, column headers, check boxes,
        /// text blocks in edit mode and scroll bars. Only a double-click that passes every check
        /// runs the open-or-edit command and raises OpenRichInfo.
        /// </summary>
        private void OnListViewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is Image)
            {
                Image image = e.OriginalSource as Image;

                if (image.TemplatedParent is RepeatButton)
                {
                    return;
                }
                else if (image.TemplatedParent is Thumb)
                {
                    return;
                }
            }
            else if (e.OriginalSource is Rectangle)
            {
                return;
            }

            // A double-click with the right button down is marked handled and stops here.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
                return;
            }

            // The hit test at the pointer position finds the visual under the cursor, which can
            // differ from OriginalSource; each check below walks up from it with FindByParentType.
            HitTestResult result = VisualTreeHelper.HitTest(this, e.GetPosition(this));
            if (result != null)
            {
                if (result.VisualHit != null)
                {
                    ListViewItem listViewItem = VisualTreeSearch.FindByParentType(result.VisualHit, typeof(ListViewItem)) as ListViewItem;
                    // Group and header checks apply only when the hit is not inside a
                    // ListViewItem, so double-clicks on rows inside a group still count.
                    if (listViewItem == null) // 20110325 : for SW bug~! --> Clear checkbox style header is dobule clicked.
                    {
                        GroupItem listViewGroup = VisualTreeSearch.FindByParentType(result.VisualHit, typeof(GroupItem)) as GroupItem;
                        if (listViewGroup != null)
                        {
                            return;
                        }

                        GridViewHeaderRowPresenter gridViewHeader = VisualTreeSearch.FindByParentType(result.VisualHit, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;

                        if (gridViewHeader != null)
                        {
                            return;
                        }

                        GridViewColumnHeader gridViewColumnHeader = VisualTreeSearch.FindByParentType(result.VisualHit, typeof(GridViewColumnHeader)) as GridViewColumnHeader;

                        if (gridViewColumnHeader != null)
                        {
                            return;
                        }
                    }

                    CheckBox cb = VisualTreeSearch.FindByParentType(result.VisualHit, typeof(CheckBox)) as CheckBox;

                    if (cb != null)
                    {
                        return;
                    }

                    // OriginalSource is checked as well as the hit-test result, so a check box
                    // found by either path stops the double-click.
                    FrameworkElement fe = e.OriginalSource as FrameworkElement;
                    if (fe != null)
                    {
                        if (fe is CheckBox)
                        {
                            return;
                        }
                        else
                        {
                            cb = VisualTreeSearch.FindByParentType(fe, typeof(CheckBox)) as CheckBox;
                            if (cb != null)
                            {
                                return;
                            }
                        }
                    }

                    //2011.07.18 for #142 QA Off, #165 QA Off -- Edit box always appear when select list only...
                    EditableTextBlock eTb = VisualTreeSearch.FindByParentType(result.VisualHit, typeof(EditableTextBlock)) as EditableTextBlock;

                    if (eTb != null && eTb.IsInEditMode)
                    {
                        return;
                    }

                    //2012.02.13 for 225 fixed -->scrollbar --> slide...
                    ScrollBar orientScrollBar = VisualTreeSearch.FindByParentType(result.VisualHit, typeof(ScrollBar)) as ScrollBar;
                    if (orientScrollBar != null)
                    {
                        return;
                    }
                }
            }

            ListView list = sender as ListView;
            // Outside merge view a double-click always runs the command; in merge view it runs
            // only when the view model has a selected item.
            if (list != null && list.DataContext is PhonebookListViewModel)
            {
                PhonebookListViewModel vm = lsvOne.DataContext as PhonebookListViewModel;

                if (vm != null)
                {
                    if (!vm.IsMergeItemsView || (vm.IsMergeItemsView && vm.SelectedItem != null))
                    {
                        vm.DoubleClickAddMemberDataOrEditCommand.Execute(null);
                        RaiseOpenRichInfoEvent();
                    }
                }
            }
        }

        #endregion

        #region UI Default Focus
        /// <summary>
        /// When a list becomes enabled while it is visible, it takes keyboard focus.
        /// </summary>
        private void ui_List_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool && (bool)e.NewValue == true)
            {
                ListView listview = sender as ListView;

                if (listview != null && listview.IsVisible && listview.IsEnabled)
                {
                    listview.Focus();
                }
            }
        }
        #endregion

        #region internal void RemoveView()
        /// <summary>
        /// Teardown: detaches the handlers wired in Loaded and lsvOne_Loaded, unsubscribes from and
        /// empties the current GridView's columns, clears the static listview's values and bindings
        /// and nulls it, clears the same properties on lsvOne and lsvMerge, calls
        /// lsvMerge.RemoveView, and finally nulls this control's DataContext.
        /// </summary>
        internal void RemoveView()
        {
            lsvMerge.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(lsvMerge_IsVisibleChanged);
            lsvOne.DataContextChanged -= new DependencyPropertyChangedEventHandler(lsvOne_DataContextChanged);
            lsvOne.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(lsvOne_IsVisibleChanged);
            lsvOne.HeaderChangedEvent -= new PhonebookBaseMultiDragListView.HeaderChanged(lsvOne_HeaderChangedEvent);
            lsvOne.ViewLoadedCompletedEvent -= new PhonebookBaseMultiDragListView.ViewLoadedCompleted(lsvOne_ViewLoadedCompletedEvent);

            GridView gView = lsvOne.View as GridView;

            if (gView != null)
            {
                gView.Columns.CollectionChanged -= Columns_CollectionChanged;
                gView.Columns.Clear();
                gView = null;
            }

            // The static field holds lsvOne of the most recently constructed view; setting it to
            // null makes any later RemoveView call skip this block.
            if (listview != null)
            {
                listview.RemoveFilter();
                BindingOperations.ClearAllBindings(listview);
                listview.ClearValue(StyleProperty);
                listview.ClearValue(ItemsPanelProperty);
                listview.ClearValue(ItemContainerStyleProperty);
                listview.ClearValue(ItemsPanelProperty);
                listview.ClearValue(ItemsSourceProperty);
                listview.ClearValue(ItemTemplateProperty);
                listview.ClearValue(TemplateProperty);
                listview.ClearValue(ItemsSourceProperty);

                listview.DataContext = null;
                listview = null;
            }

            lsvOne.ClearValue(StyleProperty);
            lsvOne.ClearValue(ItemsPanelProperty);
            lsvOne.ClearValue(ItemContainerStyleProperty);
            lsvOne.ClearValue(ItemsPanelProperty);
            lsvOne.ClearValue(ItemsSourceProperty);
            lsvOne.ClearValue(ItemTemplateProperty);
            lsvOne.ClearValue(TemplateProperty);
            lsvOne.ClearValue(ItemsSourceProperty);
            lsvOne.RemoveFilter();
            lsvOne.DataContext = null;

            lsvMerge.ClearValue(StyleProperty);
            lsvMerge.ClearValue(ItemsPanelProperty);
            lsvMerge.ClearValue(ItemContainerStyleProperty);
            lsvMerge.ClearValue(ItemsPanelProperty);
            lsvMerge.ClearValue(ItemsSourceProperty);
            lsvMerge.ClearValue(ItemTemplateProperty);
            lsvMerge.ClearValue(TemplateProperty);
            lsvMerge.ClearValue(ItemsSourceProperty);
            lsvMerge.DataContext = null;

            lsvMerge.RemoveView();

            BindingOperations.ClearAllBindings(lsvOne);
            BindingOperations.ClearAllBindings(lsvMerge);

            // Setting DataContext to null raises DataContextChanged, whose handler collapses this
            // control.
            this.DataContext = null;
        }
        #endregion

        /// <summary>
        /// Any change in the overlay list's enabled state rebuilds its part view at ApplicationIdle
        /// priority, after pending layout and render work.
        /// </summary>
        private void ui_OverLayListView_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                    ui_OverLayListView.UpdatePartView();

            }));
        }


        private void lsvOne_Scroll(object sender, ScrollEventArgs e)
        {

        }

    }
}
