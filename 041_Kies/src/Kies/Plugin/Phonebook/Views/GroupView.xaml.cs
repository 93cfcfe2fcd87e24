/*
 * Code-behind for a phonebook group list grouped under sync-account expanders. It mirrors list
 * selection into a SelectedItem dependency property and into the PhonebookGroupListViewModel, and
 * it clears selection when the view is hidden. Two bool dependency properties are bound to view
 * model flags. When IsAllTabGroupSave becomes true, the view records which sync-account expanders
 * are open; when IsAllTabGroupChanged becomes true, it reopens those expanders, reselects the view
 * model's selected group and resets the flag. A save must happen before a change request for
 * anything to be restored, and RemoveView detaches handlers and bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.UI.Controls;
using System.Windows.Data;
namespace Kies.Plugin.Phonebook.Views
{
    public partial class GroupView : UserControl
    {
        /// <summary>
        /// Holds whatever the selection handlers write: the raw ListBox item from
        /// lsvGroup_SelectionChanged, or the matching PhonebookGroupViewModel from
        /// lsvGroup_SelectionChanged_1.
        /// </summary>
        public object SelectedItem
        {
           get
            {
                return GetValue(SelectedItemProperty);
            }

            set
            {
                SetValue(SelectedItemProperty, value);
            }
        }

        public static PropertyMetadata SelectedItemMetadata = new PropertyMetadata(null);
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(GroupView), SelectedItemMetadata);

        private string _prevFilterName = string.Empty;

        public GroupView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnGroupViewLoaded);
            this.Unloaded += new RoutedEventHandler(OnGroupViewUnloaded);
        }

        private void OnGroupViewLoaded(object sender, RoutedEventArgs e)
        {
            this.dp_buttons.PreviewMouseRightButtonUp += new MouseButtonEventHandler(dp_buttons_PreviewMouseRightButtonUp);
            this.lsvGroup.SelectionChanged += new SelectionChangedEventHandler(lsvGroup_SelectionChanged);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(GroupView_IsVisibleChanged);

            // Paths resolve against the DataContext. A reset of the view model flag to false must
            // reach these properties through the binding, because the change callbacks run only
            // when the value changes, so a property stuck at true would never fire again.
            Binding BindIsAllTabGroupChanged = new Binding("IsAllTabGroupChanged"); //modelproperty
            BindIsAllTabGroupChanged.Mode = BindingMode.TwoWay; //bindingsource update
            SetBinding(IsAllTabGroupChangedProperty, BindIsAllTabGroupChanged); //uiproperty

            Binding BindIsAllTabGroupSave = new Binding("IsAllTabGroupSave"); //modelproperty
            BindIsAllTabGroupSave.Mode = BindingMode.TwoWay; //bindingsource update
            SetBinding(IsAllTabGroupSaveProperty, BindIsAllTabGroupSave); //uiproperty
        }

        #region DependencyProperty
        public bool IsAllTabGroupChanged
        {
            set
            {
                SetValue(IsAllTabGroupChangedProperty, value);
            }

            get
            {
                return (bool)GetValue(IsAllTabGroupChangedProperty);
            }
        }

        public static readonly DependencyProperty IsAllTabGroupChangedProperty =
                DependencyProperty.Register("IsAllTabGroupChanged", typeof(bool), typeof(GroupView),
                new PropertyMetadata(OnIsAllTabGroupChangedPropertyChanged));

        /// <summary>
        /// Acts only on a change to true; a change to false, which is how the flag is reset, is
        /// ignored.
        /// </summary>
        private static void OnIsAllTabGroupChangedPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue == null || args.NewValue == args.OldValue)
            {
                return;
            }

            if (!(bool)args.NewValue)
            {
                return;
            }

            GroupView groupview = depObj as GroupView;
            if (groupview == null)
            {
                return;
            }

            groupview.OnIsAllTabGroupChanged();    
        }

        /// <summary>
        /// Snapshot of the sync-account view models whose expanders were open at the last save. It
        /// stays null until the first save and is cleared and refilled on later saves. It is kept
        /// after a restore, so a second restore replays the same snapshot.
        /// </summary>
        System.Collections.Generic.List<PhonebookSyncAccountViewModel> _selectedExpanderList = null;
        private void OnIsAllTabGroupChanged()
        {
            // Rechecks the view model's own flag, so nothing happens if the DataContext is not a
            // PhonebookGroupListViewModel or its flag is already false.
            var groupvm = this.DataContext as PhonebookGroupListViewModel;
            if (groupvm == null || !groupvm.IsAllTabGroupChanged)
            {
                return;
            }

            // With no sync accounts or no saved snapshot there is nothing to restore, so the flag
            // is reset at once to let the next request fire.
            if (this.ui_lbSyncAccounts.Items == null || this.ui_lbSyncAccounts.Items.Count <= 0)
            {
                groupvm.IsAllTabGroupChanged = false;
                return;
            }

            if (_selectedExpanderList == null || _selectedExpanderList.Count <= 0)
            {
                groupvm.IsAllTabGroupChanged = false;
                return;
            }

            // Queued on the dispatcher at Render priority rather than run inline, so it executes
            // after the current call returns and the list has had a chance to generate the item
            // containers that ContainerFromIndex needs.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(delegate()
            {
                Expander tempExpander_selected = null;
                // Saved entries are matched to current items by Name rather than by reference, so
                // a different instance with the same Name still matches. Example: saved [A, C],
                // items [A, B, C] and a selected group whose SyncAccountName is C reopens A and C
                // and remembers C's expander for the selection step.
                foreach (PhonebookSyncAccountViewModel syncvm in _selectedExpanderList)
                {
                    for (int i = 0; i < this.ui_lbSyncAccounts.Items.Count; i++)
                    {
                        PhonebookSyncAccountViewModel item = this.ui_lbSyncAccounts.Items[i] as PhonebookSyncAccountViewModel;

                        if (item.Name == syncvm.Name)
                        {
                            Expander tempExpander = VisualTreeHelperEx.FindChildElementByName(this.ui_lbSyncAccounts.ItemContainerGenerator.ContainerFromIndex(i), "ui_ExpanderSyncAccounts") as Expander;
                            if (tempExpander != null)
                            {
                                tempExpander.IsExpanded = true;
                                if (groupvm.SelectedItem != null)
                                {
                                    if (item.Name == groupvm.SelectedItem.SyncAccountName)
                                    {
                                        tempExpander_selected = tempExpander;
                                    }
                                }
                                // Stops at the first item with that Name whose expander was found;
                                // if no expander was found, the scan continues to later items with
                                // the same Name.
                                break;
                            }
                        }
                    }
                }

                // With no selected group, or when its account was not among the reopened ones, no
                // selection is restored.
                if (tempExpander_selected != null)
                {
                    ListBox tempListbox = VisualTreeHelperEx.FindChildElementByName(tempExpander_selected, "lsvGroup") as ListBox;
                    if (tempListbox != null)
                    {
                        if (tempListbox.Items != null)
                        {
                            if (groupvm.SelectedItem != null)
                            {
                                // The group is found by RecordID in the ListBox named lsvGroup
                                // inside that expander. FirstOrDefault gives null when no item
                                // matches, which clears that list's selection.
                                tempListbox.SelectedItem = tempListbox.Items.Cast<PhoneBookGroupItem>().Where(item => item.RecordID == groupvm.SelectedItem.RecordID).FirstOrDefault();
                            }
                        }
                    }
                }

                // Reset inside the deferred work so the flag stays true until the restore has
                // actually run, and the next true from the view model fires the callback again.
                groupvm.IsAllTabGroupChanged = false;

            }));
        }

        public bool IsAllTabGroupSave
        {
            set
            {
                SetValue(IsAllTabGroupSaveProperty, value);
            }

            get
            {
                return (bool)GetValue(IsAllTabGroupSaveProperty);
            }
        }

        public static readonly DependencyProperty IsAllTabGroupSaveProperty =
                DependencyProperty.Register("IsAllTabGroupSave", typeof(bool), typeof(GroupView),
                new PropertyMetadata(OnIsAllTabGroupSavePropertyChanged));

        private static void OnIsAllTabGroupSavePropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue == null || args.NewValue == args.OldValue)
            {
                return;
            }

            if (!(bool)args.NewValue)
            {
                return;
            }

            GroupView groupview = depObj as GroupView;
            if (groupview == null)
            {
                return;
            }

            groupview.OnIsAllTabGroupSave();
        }

        private void OnIsAllTabGroupSave()
        {
            // With no sync-account items, the snapshot is left unchanged.
            if (this.ui_lbSyncAccounts.Items == null || this.ui_lbSyncAccounts.Items.Count <= 0)
            {
                return;
            }

            // The list is reused and cleared instead of replaced, so each save holds only the
            // accounts open at that moment.
            if (this._selectedExpanderList == null)
            {
                _selectedExpanderList = new System.Collections.Generic.List<PhonebookSyncAccountViewModel>();
            }
            else
            {
                _selectedExpanderList.Clear();
            }

            foreach (PhonebookSyncAccountViewModel item in this.ui_lbSyncAccounts.Items)
            {
                // ContainerFromIndex returns null for items whose container has not been
                // generated, so their expanders are not recorded.
                var targetContainer = this.ui_lbSyncAccounts.ItemContainerGenerator.ContainerFromIndex(this.ui_lbSyncAccounts.Items.IndexOf(item));
                if (targetContainer != null)
                {
                    Expander tempExpander = VisualTreeHelperEx.FindChildElementByName(targetContainer, "ui_ExpanderSyncAccounts") as Expander;

                    if (tempExpander != null)
                    {
                        if (tempExpander.IsExpanded)
                        {
                            // The expander's DataContext is stored rather than the loop item; it
                            // is the object later matched by Name.
                            if (tempExpander.DataContext is PhonebookSyncAccountViewModel)
                            {
                                PhonebookSyncAccountViewModel tempPhonebookSync = tempExpander.DataContext as PhonebookSyncAccountViewModel;
                                _selectedExpanderList.Add(tempPhonebookSync);
                            }
                        }                                           
                    }
                }
            }

            (this.DataContext as PhonebookGroupListViewModel).IsAllTabGroupSave = false;
        }
        #endregion

        /// <summary>
        /// Marking the tunneling preview as handled stops the right-button release from reaching
        /// elements inside dp_buttons. It also stops the bubbling MouseRightButtonUp from being
        /// raised for handlers that don't ask for handled events.
        /// </summary>
        private void dp_buttons_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void OnGroupViewUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaches exactly the three handlers attached in OnGroupViewLoaded, so a later reload
            // does not attach them twice.
            this.dp_buttons.PreviewMouseRightButtonUp -= new MouseButtonEventHandler(dp_buttons_PreviewMouseRightButtonUp);
            this.lsvGroup.SelectionChanged -= new SelectionChangedEventHandler(lsvGroup_SelectionChanged);
            this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(GroupView_IsVisibleChanged);
        }

        private void lsvGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (lb != null)
            {
                // Copies the list item itself, which is null when the selection is cleared.
                this.SelectedItem = lb.SelectedItem;
            }
        }

        private void GroupView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(e.NewValue is bool))
            {
                return;
            }

            // Clearing the selection when hidden raises SelectionChanged, so
            // lsvGroup_SelectionChanged then sets SelectedItem to null.
            if (!(bool)e.NewValue)
            {
                lsvGroup.SelectedItem = null;
            }
        }

        private void Sort()
        {
            // GetDefaultView returns the view shared by every control bound to the same
            // collection, so this sort shows wherever that collection is displayed.
            ICollectionView dataView = CollectionViewSource.GetDefaultView(this.lsvGroup.ItemsSource);
            if (dataView != null)
            {
                // Existing descriptions are cleared first so Name ends up as the only sort key.
                // Any exception from adding it or refreshing is swallowed, and the view is left as
                // it stood.
                dataView.SortDescriptions.Clear();
                try{
                    SortDescription SortOrder_long = new SortDescription("Name", ListSortDirection.Ascending);
                    dataView.SortDescriptions.Add(SortOrder_long);
                    dataView.Refresh();
                }catch(Exception){}
            }
        }

        internal void RemoveView()
        {
            // Removing a handler that is not attached, as after Unloaded, is harmless.
            this.dp_buttons.PreviewMouseRightButtonUp -= new MouseButtonEventHandler(dp_buttons_PreviewMouseRightButtonUp);
            this.lsvGroup.SelectionChanged -= new SelectionChangedEventHandler(lsvGroup_SelectionChanged);
            this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(GroupView_IsVisibleChanged);

            // Clears lsvGroup's selection, styles, templates, items and DataContext, then all
            // bindings on the list and on this view, including the two flag bindings made in
            // OnGroupViewLoaded, which a later Loaded would set again.
            this.lsvGroup.SelectedItems.Clear();
            this.lsvGroup.ClearValue(FrameworkElement.StyleProperty);
            this.lsvGroup.ClearValue(ItemsControl.ItemsPanelProperty);
            this.lsvGroup.ClearValue(ItemsControl.ItemContainerStyleProperty);
            this.lsvGroup.ClearValue(ItemsControl.ItemTemplateProperty);
            this.lsvGroup.ClearValue(ItemsControl.ItemsSourceProperty);
            this.lsvGroup.ClearValue(FrameworkElement.DataContextProperty);
            BindingOperations.ClearAllBindings(this.lsvGroup);
            BindingOperations.ClearAllBindings(this);
        }      

        private void lsvGroup_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            // Maps the selected PhoneBookGroupItem to the view model in the group list with the
            // same RecordID and stores it both here and on the view model. The first match wins,
            // and clearing the selection changes nothing.
            if ((sender as ListBox).SelectedItem != null && (sender as ListBox).SelectedItem is PhoneBookGroupItem && (this.DataContext as PhonebookGroupListViewModel).Items != null)
            {
                foreach (PhonebookGroupViewModel vm in (this.DataContext as PhonebookGroupListViewModel).Items)
                {
                    if (vm.RecordID == ((sender as ListBox).SelectedItem as PhoneBookGroupItem).RecordID)
                    {
                        SelectedItem = vm;
                        (this.DataContext as PhonebookGroupListViewModel).SelectedItem = vm;
                        break;
                    }
                }
            }
        }
    }
}
