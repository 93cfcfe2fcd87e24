/*
 * Code-behind for a WPF user control that lists calendar items in a ListView with a check box
 * column, keeping each item's IsChecked flag, the row check boxes and the ListView selection in
 * step. On Loaded it gives itself to the CalendarListViewModel taken from DataContext and creates
 * routed commands. It then binds Executed and CanExecute handlers for the menu commands on its own
 * CommandBindings and attaches a context menu built from those commands; Unloaded removes the
 * double-click hook that Loaded added. Most command handlers forward to the workspace view model
 * reached through ViewModel.WorkSpaceViewModel, which exposes the current item set
 * (CurrentCalendarItems) and the add, edit, delete and print entry points. Mouse-up, header and
 * cell check box handlers rebuild the checked state from the selection and resync the header box
 * through RefreshHeaderCheckBox, while a private list carries cloned items from copy to paste.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using CalleVex.UI.Common;
using CalleVex.Widget.Calendar.ViewModel;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Util;
using System.Windows.Threading;
namespace CalleVex.Widget.Calendar.Controls
{
    /// <summary>
    /// CalendarListViewer for showing the calendar items.
    /// </summary>
    public partial class CalendarListView : UserControl
    {
        #region members
        /// <summary>
        /// Clipboard for copy and paste, holding clones made by Executed_Copy rather than the
        /// listed items themselves; it stays null until the first copy, and CanExecute_Paste treats
        /// null and empty alike as nothing to paste.
        /// </summary>
        private List<CalendarItem> _copiedItems;
        /// <summary>
        /// When true, Executed_Paste empties _copiedItems after pasting so the same clones go in
        /// only once; when false the same clipboard can be pasted again and again.
        /// </summary>
        private bool _isCut;
        #endregion

        #region commands
        /// <summary>
        /// The command fields are static, so every CalendarListView instance shares them, and
        /// CreateContextMenuCommands assigns new command objects to them each time any instance
        /// raises Loaded.
        /// </summary>
        private static RoutedUICommand AddEventCommand;
        /// <summary>
        /// The binding fields keep the CommandBinding that pairs each command with its handlers;
        /// BindingContextMenuCommands fills them and adds them to this control's CommandBindings.
        /// </summary>
        private CommandBinding AddEventCommandBinding;//CommandBinding for Executing and CanExecute delegates

        private static RoutedUICommand AddAnniversaryCommand;
        private CommandBinding AddAnniversaryCommandBinding;//CommandBinding for Executing and CanExecute delegates
        
        private static RoutedUICommand AddTodoCommand;
        private CommandBinding AddTodoCommandBinding;//CommandBinding for Executing and CanExecute delegates
        
        private static RoutedUICommand AddDDayCommand;
        private CommandBinding AddDDayCommandBinding;//CommandBinding for Executing and CanExecute delegates
        
        private static RoutedUICommand UpdateCommand;
        private CommandBinding UpdateCommandBinding;//CommandBinding for Executing and CanExecute delegates
        
        private static RoutedUICommand DeleteCommand;
        private CommandBinding DeleteCommandBinding;//CommandBinding for Executing and CanExecute delegates

        private static RoutedUICommand SaveSelectedCommand;
        private CommandBinding SaveSelectedCommandBinding;//CommandBinding for Executing and CanExecute delegates
        
        private static RoutedUICommand CopyCommand;
        private CommandBinding CopyCommandBinding;//CommandBinding for Executing and CanExecute delegates
        
        private static RoutedUICommand CutCommand;
        private CommandBinding CutCommandBinding;//CommandBinding for Executing and CanExecute delegates
        
        private static RoutedUICommand PasteCommand;
        private CommandBinding PasteCommandBinding;//CommandBinding for Executing and CanExecute delegates

        private static RoutedUICommand SelectAllCommand;
        private CommandBinding SelectAllCommandBinding;//CommandBinding for Executing and CanExecute delegates

        private static RoutedUICommand UnSelectAllCommand;
        private CommandBinding UnSelectAllCommandBinding;//CommandBinding for Executing and CanExecute delegates
        private static RoutedUICommand DeleteAllCommand;
        private CommandBinding DeleteAllCommandBinding;//CommandBinding for Executing and CanExecute delegates

        private static RoutedUICommand PrintAllCommand;
        private CommandBinding PrintAllCommandBinding;//CommandBinding for Executing and CanExecute delegates
        #endregion

        /// <summary>
        /// Setup that needs the DataContext and the named list is deferred to Loaded, since at
        /// construction time the DataContext may not be set yet.
        /// </summary>
        public CalendarListView()
        {
            InitializeComponent();
            this.Loaded += CalendarListView_Loaded;
            this.Unloaded += CalendarListView_Unloaded;
        }

        #region 多県刪修

        /// <summary>
        /// ViewModel object ref
        /// </summary>
        public CalendarListViewModel ViewModel
        {
            // Yields null whenever DataContext is not a CalendarListViewModel; Loaded checks for
            // that, but the other handlers below use the result directly and rely on the
            // DataContext being set by the time they run.
            get { return this.DataContext as CalendarListViewModel; }
        }
        /// <summary>
        /// Undoes the double-click subscription made in Loaded so that a control that is unloaded
        /// and loaded again does not end up with the handler attached twice.
        /// </summary>
        void CalendarListView_Unloaded(object sender, RoutedEventArgs e)
        {
            ui_calendarListView.MouseDoubleClick -= ui_calendarListView_MouseDoubleClick;
        }

        void CalendarListView_Loaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                // Gives the view model a back reference to this control so it can reach the view.
                ViewModel.View = this;
            }
            ui_calendarListView.MouseDoubleClick += ui_calendarListView_MouseDoubleClick;
            // Commands are created before the menu is composed because ComposeContextMenu reads
            // the static command fields; composing first would give the menu items null commands
            // on the first load.
            CreateContextMenuCommands();
            ContextMenu newContext = ComposeContextMenu();
            ui_calendarListView.ContextMenu = newContext;

        }

        /// <summary>
        /// Opens the edit popup for the view model's SelectedItem rather than for the row found
        /// under the pointer, so the result depends on the selection binding having already moved
        /// to the clicked row.
        /// </summary>
        private void ui_calendarListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListViewItem lvi = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ListViewItem)) as ListViewItem;
            // A double-click with nothing selected, such as on empty space, does nothing.
            if (ViewModel.SelectedItem != null)
            {
                ViewModel.WorkSpaceViewModel.PopupEditEvent(ViewModel.SelectedItem);
            }
        }

        /// <summary>
        /// Runs before the ListView finishes handling the mouse release and rewrites the checked
        /// state so that exactly the selected rows are checked.
        /// </summary>
        private void ui_calendarListView_PreviewMouseButtonUp(object sender, MouseButtonEventArgs e)
        {

            CheckBox cb = e.OriginalSource as CheckBox;
            if (cb != null)
            {
                // Clicks on the row or header check box are left to those boxes' own Checked and
                // Unchecked handlers, so this handler does not also rewrite the state.
                if (cb.Name == "ui_chkCell" || cb.Name == "ui_chkHeaderCell")
                {
                    return;
                }
            }
            ListViewItem lvi = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ListViewItem)) as ListViewItem;

            // A click outside any row only moves keyboard focus to the list and leaves the checked
            // state untouched.
            if (lvi == null)
            {
                ui_calendarListView.Focus();
                return;
            }
            // The selection is copied first because the loop below unchecks every row check box,
            // and when a row box raises ui_chkCell_UNChecked that handler removes the item from
            // SelectedItems.
            List<CalendarItem> tempItems = new List<CalendarItem>();
            foreach (CalendarItem item in ui_calendarListView.SelectedItems)
            {
                tempItems.Add(item);
            }

            //當點擊儲存格時鎖定中間選項
            if (ViewModel != null && ViewModel.WorkSpaceViewModel != null)
            {
                // Clears the checked flags in the workspace's item set first, then the loop clears
                // the visible boxes so the screen matches the data.
                ViewModel.WorkSpaceViewModel.CurrentCalendarItems.UnSelectAll();
                foreach (var item in ui_calendarListView.Items)
                {
                    // ContainerFromItem yields null for rows that have no generated container;
                    // only check boxes that are actually found get cleared.
                    ListViewItem listItem = ui_calendarListView.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;
                    CheckBox cbItem = VisualTreeSearch.GetDescendantByType(listItem, typeof(CheckBox)) as CheckBox;
                    if (cbItem != null)
                    {
                        cbItem.IsChecked = false;
                    }
                }
            }

            // Re-checks the items captured before the reset, in the data, in the row check box and
            // in the row's selection state; for example, with rows A, B and C where A and C are
            // selected, all three are first cleared and then only A and C end up checked and
            // selected.
            for (int i = 0; i < tempItems.Count; i++)
            {
                tempItems[i].IsChecked = true;
                ListViewItem listItem = ui_calendarListView.ItemContainerGenerator.ContainerFromItem(tempItems[i]) as ListViewItem;
                CheckBox cbItem = VisualTreeSearch.GetDescendantByType(listItem, typeof(CheckBox)) as CheckBox;
                if (cbItem != null)
                {
                    cbItem.IsChecked = true;
                }
                if (listItem != null)
                {
                    listItem.IsSelected = true;
                }
            }
            // The header box is recomputed last, after every row flag has its final value.
            ViewModel.RefreshHeaderCheckBox();
        }

        private void ui_calendarListView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only the left Ctrl key is tested; the handler passes nulls because
            // Executed_SelectAll does not read its arguments.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && e.Key == Key.A)
            {
                Executed_SelectAll(null, null);
            }
        }

        /// <summary>
        /// Keeps the ListView selection in step when a row box is unchecked; the sender must sit
        /// inside a ListViewItem whose DataContext is the CalendarItem to drop from the selection.
        /// </summary>
        private void ui_chkCell_UNChecked(object sender, RoutedEventArgs e)
        {
            ListViewItem lvi = VisualTreeSearch.FindParentControlOfType(sender, typeof(ListViewItem)) as ListViewItem;
            CalendarItem cItem = lvi.DataContext as CalendarItem;
            ui_calendarListView.SelectedItems.Remove(cItem);
            ViewModel.RefreshHeaderCheckBox();
        }

        /// <summary>
        /// 點選checkBox
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // While the view model's _isCalledByMouseLbtnUp flag is set, the event is marked
            // handled and ignored; otherwise checking the box marks every item in the workspace's
            // CurrentCalendarItems checked, re-renders the rows and selects every row in the list.
            if (ViewModel._isCalledByMouseLbtnUp)
            {
                e.Handled = true;
                return;
            }
            for (int i = 0; i < ViewModel.WorkSpaceViewModel.CurrentCalendarItems.Items.Count; i++)
            {
                ViewModel.WorkSpaceViewModel.CurrentCalendarItems.Items[i].IsChecked = true;
            }
            // Items.Refresh regenerates the row containers so the bound check boxes show the
            // IsChecked values just written; the selection change comes after it, once the rows
            // exist again.
            ui_calendarListView.Items.Refresh();
            ui_calendarListView.SelectAll();
        }

        /// <summary>
        /// 取消點選checkBox
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Mirror of CheckBox_Checked: ignored while _isCalledByMouseLbtnUp is set, otherwise
            // it clears the flag on every item in the workspace's set, re-renders the rows and
            // deselects them all.
            if (ViewModel._isCalledByMouseLbtnUp)
            {
                e.Handled = true;
                return;
            }
            for (int i = 0; i < ViewModel.WorkSpaceViewModel.CurrentCalendarItems.Items.Count; i++)
            {
                ViewModel.WorkSpaceViewModel.CurrentCalendarItems.Items[i].IsChecked = false;
            }
            ui_calendarListView.Items.Refresh();
            ui_calendarListView.UnselectAll();

        }

        /// <summary>
        /// Checking a single row box only resyncs the header; unlike the Unchecked handler it does
        /// not change the ListView selection.
        /// </summary>
        private void ui_chkCell_Checked(object sender, RoutedEventArgs e)
        {
            ViewModel.RefreshHeaderCheckBox();
        }
        #endregion 多県刪修

        private void CreateContextMenuCommands()
        {
            // Each command takes its display text from the localized Res resources; menu items
            // built from these commands carry no Header, so WPF shows this text as the label.
            AddEventCommand = new RoutedUICommand(Res.SCH_Event_add_event, "AddEvent", typeof(CalendarListView));

            AddAnniversaryCommand = new RoutedUICommand(Res.SCH_Event_add_anniversary, "AddAnniversary", typeof(CalendarListView));


            AddTodoCommand = new RoutedUICommand(Res.SCH_ToDo_add_todo, "AddTodo", typeof(CalendarListView));

            AddDDayCommand = new RoutedUICommand(Res.SCH_Tooltip_AddDDay, "AddDDay", typeof(CalendarListView));

            UpdateCommand = new RoutedUICommand(Res.CMN_Edit, "Edit", typeof(CalendarListView));

            // The KeyGesture entries make the key (Delete, Ctrl+C, Ctrl+X, Ctrl+V, Ctrl+A) raise
            // the command while focus is inside this control, and WPF shows the gesture next to
            // the menu label.
            DeleteCommand = new RoutedUICommand(Res.SCH_Tooltip_Delete, "Delete", typeof(CalendarListView), new InputGestureCollection { new KeyGesture(Key.Delete) });

            CopyCommand = new RoutedUICommand(Res.CMN_Copy, "Copy", typeof(CalendarListView), new InputGestureCollection { new KeyGesture(Key.C, ModifierKeys.Control) });

            CutCommand = new RoutedUICommand(Res.MEM_MainWnd_Cut, "Cut", typeof(CalendarListView), new InputGestureCollection { new KeyGesture(Key.X, ModifierKeys.Control) });

            PasteCommand = new RoutedUICommand(Res.TAB_CMenu_Paste, "Paste", typeof(CalendarListView), new InputGestureCollection { new KeyGesture(Key.V, ModifierKeys.Control) });

            SelectAllCommand = new RoutedUICommand(Res.CTM_SelectAll, "SelectAll", typeof(CalendarListView), new InputGestureCollection { new KeyGesture(Key.A, ModifierKeys.Control) });

            UnSelectAllCommand = new RoutedUICommand(Res.CTM_SelectAllCancel, "UnSelectAll", typeof(CalendarListView));

            DeleteAllCommand = new RoutedUICommand(Res.CMN_DeleteAll, "DeleteAll", typeof(CalendarListView));

            PrintAllCommand = new RoutedUICommand(Res.CMN_Print, "PrintAll", typeof(CalendarListView));

            // Bindings are created after the commands because each CommandBinding keeps the
            // command instance it was given; binding before this point would attach handlers to
            // the previous objects.
            BindingContextMenuCommands();
        }
        /// <summary>
        /// Compose context menu for data grid
        /// </summary>
        /// <returns></returns>
        private ContextMenu ComposeContextMenu()
        {
            // Builds the menu in a fixed order: the four add items, edit and delete, a separator,
            // select all, unselect all and delete all, another separator, then print; each item is
            // enabled or greyed out according to the CanExecute handler bound to its command.
            ContextMenu newContextMenu = new ContextMenu();
            MenuItem addEventMenuItem = new MenuItem();
            addEventMenuItem.Command = AddEventCommand;
            newContextMenu.Items.Add(addEventMenuItem);
            MenuItem addAnniversaryMenuItem = new MenuItem();
            addAnniversaryMenuItem.Command = AddAnniversaryCommand;
            newContextMenu.Items.Add(addAnniversaryMenuItem);
            MenuItem addDDayMenuItem = new MenuItem();
            addDDayMenuItem.Command = AddDDayCommand;
            newContextMenu.Items.Add(addDDayMenuItem);
            MenuItem addTodoMenuItem = new MenuItem();
            addTodoMenuItem.Command = AddTodoCommand;
            newContextMenu.Items.Add(addTodoMenuItem);
            MenuItem editMenuItem = new MenuItem();
            editMenuItem.Command = UpdateCommand;
            newContextMenu.Items.Add(editMenuItem);
            MenuItem deleteMenuItem = new MenuItem();
            deleteMenuItem.Command = DeleteCommand;
            newContextMenu.Items.Add(deleteMenuItem);
            //--------------------
            Separator seg1 = new Separator();
            newContextMenu.Items.Add(seg1);
            //--------------------
            MenuItem selectAllMenuItem = new MenuItem();
            selectAllMenuItem.Command = SelectAllCommand;
            newContextMenu.Items.Add(selectAllMenuItem);
            MenuItem unSelectAllMenuItem = new MenuItem();
            unSelectAllMenuItem.Command = UnSelectAllCommand;
            newContextMenu.Items.Add(unSelectAllMenuItem);
            MenuItem deleteAllMenuItem = new MenuItem();
            deleteAllMenuItem.Command = DeleteAllCommand;
            newContextMenu.Items.Add(deleteAllMenuItem);
            //--------------------
            Separator seg2 = new Separator();
            newContextMenu.Items.Add(seg2);
            //--------------------
            MenuItem printMenuItem = new MenuItem();
            printMenuItem.Command = PrintAllCommand;
            newContextMenu.Items.Add(printMenuItem);

            return newContextMenu;
        }




        /// <summary>
        /// initail command binding ,add executed and canexecuted
        /// </summary>
        private void BindingContextMenuCommands()
        {
            //initial the CommandBinding
            AddEventCommandBinding = new CommandBinding(AddEventCommand, Executed_AddEvent, CanExecute_AddEvent);
            //add CommandBinding to the collection
            this.CommandBindings.Add(AddEventCommandBinding);

            // Each binding joins a command to its Executed and CanExecute handlers and is added to
            // this control's CommandBindings, so commands raised from the context menu or by key
            // gestures inside the control reach these handlers.
            AddAnniversaryCommandBinding = new CommandBinding(AddAnniversaryCommand, Executed_AddAnniversary, CanExecute_AddAnniversary);
            //add CommandBinding to the collection
            this.CommandBindings.Add(AddAnniversaryCommandBinding);

            AddTodoCommandBinding = new CommandBinding(AddTodoCommand, Executed_AddTodo, CanExecute_AddTodo);
            //add CommandBinding to the collection
            this.CommandBindings.Add(AddTodoCommandBinding);

            AddDDayCommandBinding = new CommandBinding(AddDDayCommand, Executed_AddDDay, CanExecute_AddDDay);
            //add CommandBinding to the collection
            this.CommandBindings.Add(AddDDayCommandBinding);

            UpdateCommandBinding = new CommandBinding(UpdateCommand, Executed_Update, CanExecute_Update);
            //add CommandBinding to the collection
            this.CommandBindings.Add(UpdateCommandBinding);

            DeleteCommandBinding = new CommandBinding(DeleteCommand, Executed_Delete, CanExecute_Delete);
            //add CommandBinding to the collection
            this.CommandBindings.Add(DeleteCommandBinding);

            SelectAllCommandBinding = new CommandBinding(SelectAllCommand, Executed_SelectAll, CanExecute_SelectAll);
            //add CommandBinding to the collection
            this.CommandBindings.Add(SelectAllCommandBinding);

            UnSelectAllCommandBinding = new CommandBinding(UnSelectAllCommand, Executed_UnSelectAll, CanExecute_UnSelectAll);
            //add CommandBinding to the collection
            this.CommandBindings.Add(UnSelectAllCommandBinding);

            DeleteAllCommandBinding = new CommandBinding(DeleteAllCommand, Executed_DeleteAll, CanExecute_DeleteAll);
            //add CommandBinding to the collection
            this.CommandBindings.Add(DeleteAllCommandBinding);

            PrintAllCommandBinding = new CommandBinding(PrintAllCommand, Executed_PrintAll, CanExecute_PrintAll);
            //add CommandBinding to the collection
            this.CommandBindings.Add(PrintAllCommandBinding);
        }


        /// <summary>
        /// add event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_AddEvent(object sender, ExecutedRoutedEventArgs e)
        {
            // Adding is left to the workspace view model, which opens its own popup for a new
            // event.
            ViewModel.WorkSpaceViewModel.PopupAddEvent();
        }
        /// <summary>
        /// check addevent status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_AddEvent(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only when there is a workspace with a current item set and that set reports
            // event support; with no workspace or set the item stays disabled.
            if (ViewModel.WorkSpaceViewModel != null && ViewModel.WorkSpaceViewModel.CurrentCalendarItems != null)
            {
                e.CanExecute = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportEvent;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// add anniversary
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_AddAnniversary(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModel.WorkSpaceViewModel.PopupAddAnniversary();
        }
        /// <summary>
        /// check addanniversary status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_AddAnniversary(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel.WorkSpaceViewModel != null && ViewModel.WorkSpaceViewModel.CurrentCalendarItems != null)
            {
                // Anniversaries need event support plus a SupportDataFields entry whose TypeValue
                // is ScheduleEnumType.ANIVERSARY; for example, a set that supports events but
                // lists only other field types leaves this command disabled.
                e.CanExecute = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportEvent &&
                    ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportDataFields.Find(item => item.TypeValue == ScheduleEnumType.ANIVERSARY) != null;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// add todo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_AddTodo(object sender, ExecutedRoutedEventArgs e)
        {
            // Forwards to the workspace popup for a new to-do.
            ViewModel.WorkSpaceViewModel.PopupAddTodo();
        }

        /// <summary>
        /// check addtodo status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_AddTodo(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel.WorkSpaceViewModel != null && ViewModel.WorkSpaceViewModel.CurrentCalendarItems != null)
            {
                // To-dos depend on the set's IsSupportTask flag rather than on event support.
                e.CanExecute = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportTask;
            }
            else
            {
                e.CanExecute = false;
            }
        }


        /// <summary>
        /// add DDay
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_AddDDay(object sender, ExecutedRoutedEventArgs e)
        {
            // Forwards to the workspace popup for a new D-Day item.
            ViewModel.WorkSpaceViewModel.PopupAddDDay();
        }
        /// <summary>
        /// check adddday status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_AddDDay(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel.WorkSpaceViewModel != null && ViewModel.WorkSpaceViewModel.CurrentCalendarItems != null)
            {
                // Enabled only when the current set reports IsSupportDDay.
                e.CanExecute = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportDDay;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// update item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_Update(object sender, ExecutedRoutedEventArgs e)
        {
            // Edits the view model's SelectedItem through the same workspace popup that the
            // double-click handler uses.
            if (ViewModel.SelectedItem != null)
            {
                CalendarItem item = ViewModel.SelectedItem;
                if (item != null)
                {
                    ViewModel.WorkSpaceViewModel.PopupEditEvent(item);
                }
            }
        }
        /// <summary>
        /// check update status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_Update(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled exactly when the view model has a selected item.
            e.CanExecute = ViewModel.SelectedItem == null ? false : true;
        }


        /// <summary>
        /// delete item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_Delete(object sender, ExecutedRoutedEventArgs e)
        {
            // The Delete command passes false to DelteItems, while DeleteAll passes true.
            ViewModel.WorkSpaceViewModel.DelteItems(false);
        }
        /// <summary>
        /// check delete status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_Delete(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete is offered only on the CalendarTab.All tab and only when at least one entry
            // in ViewModel.ItemsSource is checked; the scan stops at the first checked item, so
            // with three items where the second is checked it returns true after two steps, and
            // any other tab gives false no matter what is checked.
            if (ViewModel.WorkSpaceViewModel.SelectedTabType == CalendarTab.All)
            {
                e.CanExecute = false;
                foreach (var item in ViewModel.ItemsSource)
                {
                    if (item.IsChecked)
                    {
                        e.CanExecute = true;
                        break;
                    }
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// save selected items
        /// </summary>
        /// <param name="sencer"></param>
        /// <param name="e"></param>
        private void Executed_SaveSelected(object sencer, ExecutedRoutedEventArgs e)
        {
            ObservableCollection<CalendarItem> list = new ObservableCollection<CalendarItem>();
            CalendarItems items = new CalendarItems();
            foreach (CalendarItem item in ui_calendarListView.SelectedItems)
            {
                list.Add(item as CalendarItem);
            }
            items.Items = list;
            items.ModelName = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.ModelName;
            items.SerialNumber = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SerialNumber;
            items.CodePage = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.CodePage;
            items.EventDiscMaxBytes = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.EventDiscMaxBytes;
            items.DDayDiscMaxBytes = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.DDayDiscMaxBytes;
            items.TodoDiscMaxBytes = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.TodoDiscMaxBytes;
            items.SupportDataFields = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportDataFields;
            items.SupportTodoType = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportTodoType;
            items.SupportDDayType = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportDDayType;

            items.IsSupportEvent = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportEvent;
            items.IsSupportTask = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportTask;
            items.IsSupportDDay = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportDDay;
            items.IsSupportLunar = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportLunar;
        }
        /// <summary>
        /// check save selected status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_SaveSelected(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ui_calendarListView.SelectedItems == null || ui_calendarListView.SelectedItems.Count <= 0 ? false : true;
        }


        /// <summary>
        /// copy item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_Copy(object sender, ExecutedRoutedEventArgs e)
        {
            // Each copy replaces what the previous copy left behind; the list is created only the
            // first time and reused after that.
            if (_copiedItems != null)
            {
                _copiedItems.Clear();
            }
            else
            {
                _copiedItems = new List<CalendarItem>();
            }
            CalendarItem copiedItem;
            // Every selected row is cloned, and the clone is made non-repeating (RecurrenceType
            // "0", every 1) with UniqueID reset to 0, so pasting adds separate one-off items
            // rather than copies tied to the original.
            foreach (CalendarItem item in ui_calendarListView.SelectedItems)
            {
                copiedItem = (CalendarItem)item.Clone();
                copiedItem.RecurrenceType = "0";
                copiedItem.RecurrenceEvery = 1;
                copiedItem.UniqueID = 0;
                //因為設定紀念日時，開始date跟結束date是相同的，但選擇不同年份時EndTime會跟者與StartTime相差一年，所以當兩者不同時需要重新設定為同一天
                if (item.StartTime != copiedItem.StartTime)
                {
                    copiedItem.StartTime = item.StartTime;
                    copiedItem.EndTime = item.EndTime;
                }
                _copiedItems.Add(copiedItem);
            }
        }

        /// <summary>
        /// check copy status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_Copy(object sender, CanExecuteRoutedEventArgs e)
        {
            // Copy is offered only when at least one row is selected; a null selection collection
            // counts as empty.
            e.CanExecute = ui_calendarListView.SelectedItems == null || ui_calendarListView.SelectedItems.Count <= 0 ? false : true;
        }

        /// <summary>
        /// cut item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_Cut(object sender, ExecutedRoutedEventArgs e)
        {
        }
        /// <summary>
        /// check cut status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_Cut(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
        }

        /// <summary>
        /// paste item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_Paste(object sender, ExecutedRoutedEventArgs e)
        {
            //依日期排序
            _copiedItems.Sort(SortByDate);
            // _copiedItems has just been sorted in place by SortByDate, so pasted items are added
            // earliest first; every item is cloned again so the clipboard keeps its own objects
            // and a second paste adds new instances.
            CalendarItem newItem;
            foreach (CalendarItem item in _copiedItems)
            {
                newItem = item.Clone() as CalendarItem;
                newItem.RecurrenceType = "0";
                // Besides recurrence, the alarm is reset to "0" so pasted items start without an
                // alarm.
                newItem.AlarmType = "0";
                // Each item goes both into the workspace's item set and into the view model's
                // ItemsSource that feeds the list, and the list and count fields are refreshed
                // after every item rather than once at the end.
                ViewModel.WorkSpaceViewModel.CurrentCalendarItems.AddItem(newItem);
                ViewModel.ItemsSource.Add(newItem);
                ui_calendarListView.Items.Refresh();
                ViewModel.WorkSpaceViewModel.RefreshCountFields();
            }
            // After a cut the clipboard is emptied so the same items cannot be pasted twice; after
            // a plain copy it keeps its contents.
            if (_isCut && _copiedItems != null)
            {
                _copiedItems.Clear();
            }
        }

        /// <summary>
        /// 將項目依時間排序
        /// </summary>
        /// <param name="item1"></param>
        /// <param name="item2"></param>
        /// <returns></returns>
        private int SortByDate(CalendarItem item1, CalendarItem item2)
        {
            // Orders by StartTime, then by EndTime on a tie, and treats a null item as equal to
            // anything; for example, two items starting at 9:00 that end at 10:00 and 9:30 give a
            // positive result, so the one ending at 9:30 sorts first.
            if (item1 == null || item2 == null)
                return 0;
            int result;
            result = DateTime.Compare(item1.StartTime, item2.StartTime);
            if (result == 0)
                result = DateTime.Compare(item1.EndTime, item2.EndTime);

            return result;
        }

        /// <summary>
        /// check paste status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_Paste(object sender, CanExecuteRoutedEventArgs e)
        {
            // Paste is offered only once a copy has left at least one item in _copiedItems.
            e.CanExecute = _copiedItems == null || _copiedItems.Count <= 0 ? false : true;
        }

        /// <summary>
        /// select all items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_SelectAll(object sender, ExecutedRoutedEventArgs e)
        {
            // Select-all is done by checking the header box found by name in the list's visual
            // tree, leaving the header's Checked handling to update the items and the selection;
            // if no such box is found nothing happens.
            CheckBox chkHeader = VisualTreeSearch.GetDescendantByName(ui_calendarListView, "ui_chkHeaderCell") as CheckBox;
            if (chkHeader != null)
            {
                chkHeader.IsChecked = true;
            }
        }
        /// <summary>
        /// check selectall status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_SelectAll(object sender, CanExecuteRoutedEventArgs e)
        {
            // Offered only while the header box exists and is unchecked, so select-all and
            // unselect-all are never enabled at the same time.
            CheckBox chkHeader = VisualTreeSearch.GetDescendantByName(ui_calendarListView, "ui_chkHeaderCell") as CheckBox;
            if (chkHeader != null)
            {
                e.CanExecute = !chkHeader.IsChecked.Value;
            }
            else
            {
                e.CanExecute = false;
            }
        }
        /// <summary>
        /// unselect all items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_UnSelectAll(object sender, ExecutedRoutedEventArgs e)
        {
            // Clearing the header box leaves the header's Unchecked handling to clear the flags
            // and the selection.
            CheckBox chkHeader = VisualTreeSearch.GetDescendantByName(ui_calendarListView, "ui_chkHeaderCell") as CheckBox;
            if (chkHeader != null)
            {
                chkHeader.IsChecked = false;
            }
        }
        /// <summary>
        /// check unselect all status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_UnSelectAll(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while the header box exists and is checked, the mirror of
            // CanExecute_SelectAll.
            CheckBox chkHeader = VisualTreeSearch.GetDescendantByName(ui_calendarListView, "ui_chkHeaderCell") as CheckBox;
            if (chkHeader != null)
            {
                e.CanExecute = chkHeader.IsChecked.Value;
            }
            else
            {
                e.CanExecute = false;
            }
        }
        /// <summary>
        /// delete all items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_DeleteAll(object sender, ExecutedRoutedEventArgs e)
        {
            // Delete-all passes true to DelteItems, unlike the single Delete command.
            ViewModel.WorkSpaceViewModel.DelteItems(true);
        }

        /// <summary>
        /// check deleteall status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_DeleteAll(object sender, CanExecuteRoutedEventArgs e)
        {
            // Offered whenever the current set has at least one item, whatever the selection or
            // the active tab; an empty set or a missing workspace disables it.
            if (ViewModel.WorkSpaceViewModel != null && ViewModel.WorkSpaceViewModel.CurrentCalendarItems != null)
            {
                if (ViewModel.WorkSpaceViewModel.CurrentCalendarItems.Items.Count > 0)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }
        /// <summary>
        /// print all items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Executed_PrintAll(object sender, ExecutedRoutedEventArgs e)
        {
            // Without a workspace or a current item set there is nothing to print, so the command
            // quietly ends even though CanExecute_PrintAll always enables it.
            if (ViewModel.WorkSpaceViewModel == null || ViewModel.WorkSpaceViewModel.CurrentCalendarItems == null)
            {
                return;
            }
            var tempItems = new List<CalendarItem>();
            foreach (var item in ViewModel.WorkSpaceViewModel.CurrentCalendarItems.Items)
            {
                tempItems.Add(item);
            }
            // The dialogs are deferred to ContextIdle priority so they open after the dispatcher
            // has finished the pending input and layout work from the menu click, instead of
            // inside the command routing.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                // The period dialog is seeded with today as both start and end date and with the
                // current service's display name.
                PeriodSelectPopup popup = new PeriodSelectPopup(DateTime.Now, DateTime.Now, ViewModel.WorkSpaceViewModel.CurrentService.DisplayName,false,false);
                MessageBoxFrame frame = new MessageBoxFrame(popup, Res.SCH_Print_Section);
                popup.SubFrameInstance = frame;
                // IsOk is read right after this call, so the code relies on the call returning
                // only once the period dialog has closed; a cancelled dialog ends the print.
                WidgetEventAgent.PopupSubFrame(this, frame, true);
                if (!popup.IsOk)
                    return;
                DateTime tempStartDate, tempEndDate;
                ObservableCollection<CalendarItem> items = new ObservableCollection<CalendarItem>();
                // With a period chosen, GetItemsBetweenDate fills a fresh collection with the
                // items in that range; otherwise the set's own Items collection is used as it is,
                // not a copy.
                if (popup.IsSelectPeriod)
                {
                    tempStartDate = popup.StartDate;
                    tempEndDate = popup.EndDate;
                    ViewModel.WorkSpaceViewModel.CurrentCalendarItems.GetItemsBetweenDate(tempStartDate, tempEndDate, CalendarEnumType.CALENDARTYPE_NONE, items);
                }
                else
                {
                    items = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.Items;
                }
                PrintPreviewWindow win = new PrintPreviewWindow();
                // The preview uses the Mutihead table type and shows a title column when any
                // supported data field has Subject set or the to-do type supports a title.
                win.TableType = EnumTableType.Mutihead;
                if (ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportDataFields.FindAll(item => item.SupportDataField.Subject) .Count > 0 ||
                    (ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportTodoType != null && ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportTodoType.Title))
                {
                    win.IsSupportTitle = true;
                }
                // The chosen items are added one by one to the preview window's own ItemsSource.
                foreach (var item in items)
                {
                    win.ItemsSource.Add(item);
                }

                // The preview opens as a second sub-frame with a fixed English caption.
                MessageBoxFrame frame1 = new MessageBoxFrame(win, "Print Preview");
                WidgetEventAgent.PopupSubFrame(this, frame1, true);
            }));
        }
        /// <summary>
        /// check printall status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecute_PrintAll(object sender, CanExecuteRoutedEventArgs e)
        {
            // Printing is always offered; Executed_PrintAll itself returns when there is no
            // workspace or item set.
            e.CanExecute = true;
        }
    }
}
