/*
 * Code-behind for a phonebook member list. It builds the GridView columns of the member ListView
 * from a column table, turns each column on or off from the bound view model's profile (or uses a
 * fixed set when there is no profile), and sorts the default collection view by the clicked
 * header. Most handlers cast DataContext to PhonebookListViewModel, return when it is not one, and
 * then pass the action (add, edit, delete, move, check all, print) to that view model. Widget
 * events received through the static WidgetEventAgent drive group selection, delayed item focus
 * and column rebuilds; the constructor and Loaded subscribe to them and Unloaded unsubscribes.
 * Dragging from the list packs the selected PhonebookItem objects under the "PhonebookItems"
 * format, and dropping them on a group row asks the view model to move them. Inline edits of
 * number, email and other cells are checked, trimmed and committed through ChangeListData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Threading;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Resources;
using CalleVex.Widget.PhoneBook.ViewModel;
using CalleVex.Widget.PhoneBook.PhonebookWidgetPopup;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Services.DeviceDataServiceImpl.Phonebook;

namespace CalleVex.Widget.PhoneBook.View
{
    /// <summary>
    /// PhonebookListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhonebookListView : UserControl
    {
        /// <summary>
        /// Rebuilds the column table from nothing. Each entry holds the localized header text, the
        /// key of the cell DataTemplate, a default width and the boolean passed as the last
        /// constructor argument. Number columns get width 140 and all others 100. ApplyColumns
        /// walks this dictionary to place the columns. With only Add calls and no removals, the
        /// standard Dictionary returns entries in insertion order, so the order of these Add calls
        /// becomes the left-to-right column order.
        /// </summary>
        private void InitColumnDic()
        {
            columnDic = null;
            // columnDic is static, so replacing it here swaps the table seen by every
            // PhonebookListView instance, not just this one.
            columnDic = new Dictionary<string, PhonbookListViewColInfo>();

            columnDic.Add(_col_Name, new PhonbookListViewColInfo(_rcol_Name, "ui_tbxItem_DisplayName", 100, true));
            // Region "KR" or "CN" (compared after ToUpper, so "kr" matches too) adds the last-name
            // column before the first-name column. Any other region adds first name first. Each
            // key is added exactly once in either branch, so Add never meets a duplicate key.
            if (RegistryManager.Region.ToUpper() == "KR" || RegistryManager.Region.ToUpper() == "CN")
            {
                columnDic.Add(_col_LastName, new PhonbookListViewColInfo(_rcol_LastName, "ui_tbxItem_LastName", 100, true));
                columnDic.Add(_col_FirstName, new PhonbookListViewColInfo(_rcol_FirstName, "ui_tbxItem_FirstName", 100, true));
            }
            else
            {
                columnDic.Add(_col_FirstName, new PhonbookListViewColInfo(_rcol_FirstName, "ui_tbxItem_FirstName", 100, true));
                columnDic.Add(_col_LastName, new PhonbookListViewColInfo(_rcol_LastName, "ui_tbxItem_LastName", 100, true));
            }
            // The three number columns use width 140. ResizeColumnsList restores the same 140 and
            // 100 widths by matching header text against _rcol_Tel_1 to _rcol_Tel_3.
            columnDic.Add(_col_Tel_1, new PhonbookListViewColInfo(_rcol_Tel_1, "ui_tbxEdit_Number_1", 140, true));
            columnDic.Add(_col_Tel_2, new PhonbookListViewColInfo(_rcol_Tel_2, "ui_tbxEdit_Number_2", 140, true));
            columnDic.Add(_col_Tel_3, new PhonbookListViewColInfo(_rcol_Tel_3, "ui_tbxEdit_Number_3", 140, false));
            columnDic.Add(_col_Group, new PhonbookListViewColInfo(_rcol_Group, "ui_tbxItem_Group", 100, true));
            columnDic.Add(_col_Email, new PhonbookListViewColInfo(_rcol_Email, "ui_tbxEdit_Email", 100, true));
            columnDic.Add(_col_Email_P, new PhonbookListViewColInfo(_rcol_Email_P, "ui_tbxEdit_Email_Private", 100, true));
            columnDic.Add(_col_Email_B, new PhonbookListViewColInfo(_rcol_Email_B, "ui_tbxEdit_Email_Office", 100, false));
            columnDic.Add(_col_URL, new PhonbookListViewColInfo(_rcol_URL, "ui_tbxItem_URL", 100, false));
            columnDic.Add(_col_Company, new PhonbookListViewColInfo(_rcol_Company, "ui_tbxItem_Company", 100, false));
            columnDic.Add(_col_Nick, new PhonbookListViewColInfo(_rcol_Nick, "ui_tbxItem_NickName", 100, false));
        }
        /// <summary>
        /// Shared column table, keyed by the _col_ names. The SettingColumnDicFor methods recreate
        /// it and then set IsSupported and IsDisplayed on its entries. It is also passed to
        /// PhonebookListViewColumnsPopup.Show on a header right-click.
        /// </summary>
        public static Dictionary<string, PhonbookListViewColInfo> columnDic;
        /// <summary>
        /// Header that currently carries a sort-arrow template. header_Click clears that template
        /// before marking the newly clicked header.
        /// </summary>
        GridViewColumnHeader OldHeader = null;
        /// <summary>
        /// The single GridView reused for the list. ApplyColumns clears and refills its Columns,
        /// with the check-box column first, so index 0 is that column whenever ApplyColumns has
        /// built the grid.
        /// </summary>
        GridView _grdView = new GridView();
        /// <summary>
        /// Template name taken from the profile in SettingColumnDicForPlatform and also set by
        /// ApplyColumnList. It is compared against the _gui_ constants below.
        /// </summary>
        string _presentGUITemplate = "";
        /// <summary>
        /// Starts as Ascending, the default enum value, so the first header click flips it to
        /// Descending.
        /// </summary>
        private ListSortDirection _sortDirection;
        List<string> _currentColList = new List<string>();
        private bool _supportGroup = true;
        /// <summary>
        /// Each _col_ string is a columnDic key, and its _rcol_ partner is the localized header
        /// text shown in the grid. FindSuitableString turns that header text back into the property
        /// name used for sorting.
        /// </summary>
        public static readonly string _col_Name = "DisplayName";
        public static readonly string _rcol_Name = Res.PHB_DISPLAY_NAME;
        public static readonly string _col_FirstName = "FirstName";
        public static readonly string _rcol_FirstName = Res.PHB_PEP_FirstName;
        public static readonly string _col_LastName = "LastName";
        public static readonly string _rcol_LastName = Res.PHB_PEP_LastName;
        public static readonly string _col_Tel_1 = "Tel_1";
        /// <summary>
        /// Number headers are the phone label followed by a digit, so a label L gives L1, L2 and
        /// L3. Header text is the only thing ResizeColumnsList and FindSuitableString match on, so
        /// these strings must stay identical to the ones rebuilt there.
        /// </summary>
        public static readonly string _rcol_Tel_1 = Res.PHB_DetailPhoneName + "1";
        public static readonly string _col_Tel_2 = "Tel_2";
        public static readonly string _rcol_Tel_2 = Res.PHB_DetailPhoneName + "2";
        public static readonly string _col_Tel_3 = "Tel_3";
        public static readonly string _rcol_Tel_3 = Res.PHB_DetailPhoneName + "3";
        public static readonly string _col_Group = "Group";
        public static readonly string _rcol_Group = Res.PHB_GroupName;
        public static readonly string _col_Email = "Email";
        public static readonly string _rcol_Email = Res.PHB_DetailEmailName;
        public static readonly string _col_Email_P = "EmailPrivate";
        /// <summary>
        /// The email header text is the email label, then the private or office label in
        /// parentheses. FindSuitableString builds the same concatenation to recognise the header.
        /// </summary>
        public static readonly string _rcol_Email_P = Res.PHB_DetailEmailName + "(" + Res.PHB_PEP_Private + ")";
        public static readonly string _col_Email_B = "EmailBusiness";
        public static readonly string _rcol_Email_B = Res.PHB_DetailEmailName + "(" + Res.PHB_PEP_Office + ")";
        public static readonly string _col_URL = "URL";
        public static readonly string _rcol_URL = Res.PHB_DetailHomepageName;
        public static readonly string _col_Company = "Company";
        public static readonly string _rcol_Company = Res.PHB_COMPANY;
        public static readonly string _col_Nick = "Nick";
        public static readonly string _rcol_Nick = Res.PHB_NickName;

        /// <summary>
        /// Template names compared with the profile's GuiTemplate. _gui_3gsm, _gui_wm, _gui_symbian
        /// and _gui_local select separate private and business email columns in
        /// SettingColumnDicForPlatform. _gui_local is also the value ApplyColumnList records when
        /// nothing has been applied yet.
        /// </summary>
        static string _gui_25gsb = "2.5GSM";
        static string _gui_cdma = "CDMA";
        static string _gui_wm = "WM";
        static string _gui_symbian = "SYMBIAN";
        static string _gui_3gsm = "3GSM";
        static string _gui_domestic = "DOMESTIC";
        static string _gui_local = "LOCAL";

        public static List<string> _columnStringList_Super = new List<string>();
        public static List<string> _columnStringList_Default = new List<string>();
        public static List<string> _columnStringList_Domestic = new List<string>();
        public static List<string> _columnStringList_CDMA = new List<string>();
        public static List<string> _columnStringList_25GSM = new List<string>();
        public static List<string> _columnStringList_3GSM = new List<string>();
        public static List<string> _columnStringList_WM = new List<string>();
        public static List<string> _columnStringList_SYM = new List<string>();
        public static List<string> _columnStringList_SIM = new List<string>();
        public static List<string> _columnStringList_Dev_DefaultA = new List<string>();
        public static List<string> _columnStringList_Dev_DefaultB = new List<string>();

        /// <summary>
        /// Drag state. The item left-button-down handler sets it, PreviewMouseMove reads it, and
        /// EndDragMotion resets all four fields together.
        /// </summary>
        private bool _dragStarted = false;
        private Point _mouseStartPos;
        private ListBoxItem _dragStartedItem;
        /// <summary>
        /// These two fields hold back the mouse-down on a row that is already selected, so a
        /// multi-selection survives the start of a drag. If the button is released on the same row
        /// without dragging, the held event is raised again.
        /// </summary>
        private bool _isItemSelectionChangeHolding = false;
        private MouseButtonEventArgs _blockedEvent = null;

        /// <summary>
        /// InitializeComponent must run first, because SetEventHandler attaches to ui_lsvListView
        /// and ui_lbxGroup, which the XAML creates. The column table is filled here, but the grid
        /// columns are only produced later, when BranchGUITemplate runs on the first DataContext
        /// change.
        /// </summary>
        public PhonebookListView()
        {
            InitializeComponent();

            SetEventHandler();

            InitColumnDic();
        }

        ~PhonebookListView()
        {
        }

        /// <summary>
        /// WidgetEventCalled is a static event, so the agent keeps this control reachable until
        /// Unloaded removes the handler. PhonebookListView_Loaded removes the handler and adds it
        /// again so that only one subscription remains.
        /// </summary>
        private void SetEventHandler()
        {
            CalleVex.UI.Events.WidgetEventAgent.WidgetEventCalled += new WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);

            DataContextChanged += new DependencyPropertyChangedEventHandler(PhonebookListView_DataContextChanged);

            // Starts a drag once the item button-down handler has set _dragStarted and the pointer
            // has moved past the threshold.
            ui_lsvListView.PreviewMouseMove += new MouseEventHandler(ui_lsvListView_PreviewMouseMove);

            // Below events are for PhonebookListView_List  key event
            ui_lsvListView.PreviewMouseDown += new MouseButtonEventHandler(ui_lsvListView_PreviewMouseDown);
            ui_lsvListView.PreviewKeyDown += new KeyEventHandler(ui_lsvListView_PreviewKeyDown);
            ui_lbxGroup.PreviewKeyDown += new KeyEventHandler(ui_lbxGroup_KeyDown);

            Loaded += new RoutedEventHandler(PhonebookListView_Loaded);
            Unloaded += new RoutedEventHandler(PhonebookListView_Unloaded);

        }
        /// <summary>
        /// Gives the list keyboard focus on any press over it, so ui_lsvListView_PreviewKeyDown
        /// receives Delete and Ctrl+A.
        /// </summary>
        private void ui_lsvListView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!ui_lsvListView.IsFocused)
            {
                ui_lsvListView.Focus();
            }
        }
        /// <summary>
        /// Runs only once, because the handler detaches itself before building the columns. Later
        /// DataContext replacements therefore do not rebuild the grid here; column changes after
        /// that come through ApplyColumn events.
        /// </summary>
        void PhonebookListView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DataContextChanged -= new DependencyPropertyChangedEventHandler(PhonebookListView_DataContextChanged);

            BranchGUITemplate();
        }

        /// <summary>
        /// Delete on an item border deletes through the view model. The key is marked handled so
        /// that handlers later on the route skip it.
        /// </summary>
        private void ui_bdrItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
                if (vm == null) return;
                vm.DeleteMemberData();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Delete in the group list removes the current group through DeleteGroup, the same path
        /// the group context menu uses.
        /// </summary>
        private void ui_lbxGroup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                DeleteGroup();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Drops the static subscription. Loaded adds it back, so a control that is unloaded and
        /// then loaded again still receives widget events.
        /// </summary>
        void PhonebookListView_Unloaded(object sender, RoutedEventArgs e)
        {
            CalleVex.UI.Events.WidgetEventAgent.WidgetEventCalled -= new WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);
        }

        void PhonebookListView_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding leaves exactly one subscription. The constructor already
            // added one, and Loaded can fire more than once; removing a handler that is not
            // attached does nothing.
            CalleVex.UI.Events.WidgetEventAgent.WidgetEventCalled -= new WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);
            CalleVex.UI.Events.WidgetEventAgent.WidgetEventCalled += new WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);

            // Attaches the GridView that BranchGUITemplate filled when the DataContext arrived.
            ui_lsvListView.View = _grdView;

            // Column 1 is the first data column after the check-box column. Raising Click on its
            // header runs header_Click, which sorts by that column and draws its arrow. Indexing
            // Columns[1] requires that at least two columns are already built when Loaded fires.
            GridViewColumn column = _grdView.Columns[1];
            if (column != null)
            {
                GridViewColumnHeader columnHeader = column.Header as GridViewColumnHeader;
                if (columnHeader != null)
                {
                    columnHeader.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }
            }
        }

        /// <summary>
        /// Queues the work at Background priority, so it runs after pending layout and rendering.
        /// By then the list has had a chance to regenerate its rows after a data change. The focus
        /// target is found by record ID, not by object identity.
        /// </summary>
        private void SetFocus(PhonebookListViewModel vm, int recordID)
        {
            Log("");

            try
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback
                (delegate(object arg)
                    {
                        // GetIndexByRecordID returns the item's position, or Items.Count when no
                        // item has that record ID.
                        int itemCount = ui_lsvListView.Items.Count;
                        int nextIndex = GetIndexByRecordID(recordID);

                        if (itemCount == 0) return null;

                        // An index at or past the end scrolls to the last item. For example, with
                        // 10 items and no match the lookup returns 10, so item 9 is brought into
                        // view.
                        if (nextIndex < 0)
                        {
                            ui_lsvListView.ScrollIntoView(ui_lsvListView.Items[0]);
                        }
                        else if (nextIndex < itemCount)
                        {
                            ui_lsvListView.ScrollIntoView(ui_lsvListView.Items[nextIndex]);
                        }
                        else
                        {
                            ui_lsvListView.ScrollIntoView(ui_lsvListView.Items[itemCount - 1]);
                        }

                        // Row containers exist only for realized rows, which is why ScrollIntoView
                        // runs first. ContainerFromIndex gives null when no container exists at
                        // that index, and the null check then skips focusing.
                        ListViewItem item = ui_lsvListView.ItemContainerGenerator.ContainerFromIndex(nextIndex) as ListViewItem;
                        if (item != null) item.Focus();

                        return null;
                    }
                ), null);
            }
            catch
            {
                // Only failures while queuing the operation reach this catch. Exceptions thrown
                // inside the delegate happen later, on the dispatcher.
                Log("ScrollIntoView is failed!");
            }
        }
        /// <summary>
        /// Linear scan over the list's current items, in their sorted view order. For example,
        /// RecordIDs 7, 3, 9 with recordID 3 return 1, while recordID 4 returns 3, which equals the
        /// item count. Every item is cast to PhonebookItemViewModel.
        /// </summary>
        private int GetIndexByRecordID(int recordID)
        {
            int resultIndex = 0;
            foreach (PhonebookItemViewModel vm in ui_lsvListView.Items)
            {
                if (vm.RecordID != recordID) resultIndex++;
                else return resultIndex;
            }
            return resultIndex;
        }
        /// <summary>
        /// WidgetEventAgent로부터 WidgetEvent 수신
        /// </summary>
        void WidgetEventAgent_WidgetEventCalled(object sender, WidgetEventArgs args)
        {
            // Handles only WidgetNotify events addressed to PhonebookListView. The args are cast
            // to PhonebookEvent and then to the concrete type that matches PeventName, so each
            // event name must arrive with its matching args class or the cast throws.
            if (args.Destination == WidgetEventDestination.PhonebookListView && args.EventName == WidgetEventName.WidgetNotify)
            {
                PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
                if (vm == null) return;

                PhonebookEvent pefEventArgs = (PhonebookEvent)args;

                Log(pefEventArgs.PeventName.ToString());
                if (pefEventArgs.PeventName == PhonebookEventName.SetCurrentGroup)
                {
                    SetGroupEvent sgf = (SetGroupEvent)pefEventArgs;

                    // DisplayName ties the event to this list's view model. Events carrying
                    // another widget's name are ignored.
                    if (vm.DisplayName == sgf.DisplayName && vm.GroupList != null)
                    {
                        ui_lbxGroup.SelectedItem = sgf.Group;
                    }
                }
                else if (pefEventArgs.PeventName == PhonebookEventName.SetFocusedItem)
                {
                    Log("");
                    SetItemEvent sif = (SetItemEvent)pefEventArgs;

                    if (vm.DisplayName == sif.DisplayName && vm.ItemVMs != null)
                    {
                        // A new 500 ms DispatcherTimer carries the target item in Tag.
                        // TimerHandler stops it on the first tick and then scrolls to and focuses
                        // that item, so focusing happens after the list has had time to update.
                        DispatcherTimer timer = new DispatcherTimer();
                        timer.Interval = System.TimeSpan.FromMilliseconds(500);
                        timer.Tick += new EventHandler(TimerHandler);
                        timer.Tag = sif.Item;
                        timer.Start();
                    }
                }
                else if (pefEventArgs.PeventName == PhonebookEventName.ApplyColumnList)
                {
                    // Column rebuild request. ApplyColumnList acts only when the event's TabName
                    // equals this view model's TabName.
                    ColEvent cle = (ColEvent)pefEventArgs;
                    ApplyColumnList(vm, cle);
                }
            }
            // Close Custom Popup 시 호출됨
            else if (args.EventName == WidgetEventName.ClosePopup)
            {
                // ClosePopup is handled whatever its destination. The args are used as
                // PopupSubFrameWidgetEventArgs without a null check after the as-cast.
                PopupSubFrameWidgetEventArgs pwf = args as PopupSubFrameWidgetEventArgs;
                if (pwf.SubFrame == null)
                    return;

                if (pwf.SubFrame.MainWindow == null)
                    return;
                // After a GroupListPopup closes, the spin-button visibility is recomputed from the
                // number of groups in the popup's own list.
                if(pwf.SubFrame.MainWindow is GroupListPopup)
                {
                    GroupListPopup p = pwf.SubFrame.MainWindow as GroupListPopup;
                    SpinButtonState(p.ui_lbxGroup.Items.Count);
                }
             }
        }
        /// <summary>
        /// One-shot timer: stopping it first prevents a second tick. Tag holds the
        /// PhonebookItemViewModel from the SetFocusedItem event, and SetFocus looks it up again by
        /// RecordID.
        /// </summary>
        private void TimerHandler(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            timer.Stop();
            if (timer.Tag != null)
            {
                PhonebookItemViewModel vm = timer.Tag as PhonebookItemViewModel;
                SetFocus(DataContext as PhonebookListViewModel
                    , vm.RecordID);
            }
        }
        /// <summary>
        /// Compares the template already applied (_presentGUITemplate) with the upper-cased profile
        /// template and calls BranchGUITemplate when they differ. That rebuild also resets the sort
        /// to display name. For example, with nothing applied yet ("") the else branch records
        /// LOCAL and rebuilds; if a profile exists, SettingColumnDicForPlatform then overwrites the
        /// field with the profile's own template string.
        /// </summary>
        private void ApplyColumnList(PhonebookListViewModel vm, ColEvent cle)
        {
            string oldColumns = _presentGUITemplate;
            // A missing profile counts as an empty template.
            string tmpColumns = vm.Profile != null ? vm.Profile.GuiTemplate : "";

            if (vm.TabName == cle.TabName)
            {
                if (oldColumns != null && oldColumns.Length > 0)
                {
                    if (tmpColumns.Length > 0)
                    {
                        if (oldColumns != tmpColumns.ToUpper()) //Column List 
                        {
                            oldColumns = tmpColumns.ToUpper();
                            BranchGUITemplate();
                        }
                    }
                    else
                    {
                        if (oldColumns != _gui_local)
                        {
                            oldColumns = _gui_local;
                            BranchGUITemplate();
                        }
                    }
                }
                else
                {
                    // Nothing applied yet: LOCAL is recorded and the columns are built.
                    if (oldColumns.Length == 0)
                    {
                        _presentGUITemplate = _gui_local;
                        BranchGUITemplate();
                    }
                    else if (oldColumns != tmpColumns.ToUpper())
                    {
                        if (tmpColumns.Length > 0)
                        {
                            _presentGUITemplate = tmpColumns.ToUpper();
                            BranchGUITemplate();
                        }
                    }
                }
            }
        }
        #region ListView_DragDrop
        /// <summary>
        /// Walks up the visual tree from the drop point to the enclosing ListBoxItem to find the
        /// target group. The source group is the one currently selected in ui_lbxGroup. A drop onto
        /// the selected group itself stops at the RecordID comparison. Data is read only from the
        /// "PhonebookItems" format; with any other accepted format, items stays an empty collection
        /// and is still passed to MoveGroupMembers.
        /// </summary>
        private void ui_lbxGroup_Drop(object sender, DragEventArgs e)
        {
            if (e.Effects != DragDropEffects.None)
            {
                DependencyObject obj = (DependencyObject)e.OriginalSource;

                while (obj != null && !(obj is ListBoxItem))
                {
                    obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
                }

                // Casting null to ListBoxItem gives null, so a drop outside any row returns here.
                ListBoxItem target = (ListBoxItem)obj;
                if (target == null) return;

                PhoneBookGroupItem targetContext = target.DataContext as PhoneBookGroupItem;

                // No selected group means there is no source group to move from.
                if (ui_lbxGroup.SelectedIndex == -1 || ui_lbxGroup.SelectedItem == null) return;

                PhoneBookGroupItem sourceContext = ui_lbxGroup.SelectedItem as PhoneBookGroupItem;

                if (targetContext.RecordID == sourceContext.RecordID) return;

                PhonebookItems items = new PhonebookItems();

                if (e.Data.GetDataPresent("PhonebookItems"))
                {
                    items = (PhonebookItems)e.Data.GetData("PhonebookItems");

                }
                if (items == null) return;

                PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
                if (vm == null) return;

                vm.MoveGroupMembers(targetContext, sourceContext, items);

                e.Handled = true;
            }
        }

        private void cmnGroupMove_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ui_lbxGroup_DragOver(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Shows the Copy cursor for "PhonebookItems" or "MessageSender" data, and the no-drop
        /// cursor for anything else.
        /// </summary>
        private void ui_lbxGroup_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("PhonebookItems"))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent("MessageSender"))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }

        }

        private void ui_lsvListView_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Resets every drag field together. It runs after a completed or failed DoDragDrop, when a
        /// scrollbar press cancels the drag, when there is no data, and on left-button release over
        /// an item.
        /// </summary>
        private void EndDragMotion()
        {
            _dragStarted = false;
            _dragStartedItem = null;
            _blockedEvent = null;
            _isItemSelectionChangeHolding = false;
        }

        /// <summary>
        /// A drag begins only after the pointer has moved more than 4 device-independent pixels on
        /// either axis from the press point. For example, pressing at (100,50) and moving to
        /// (103,55) gives a Y difference of 5, so the drag starts.
        /// </summary>
        private void ui_lsvListView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStarted && sender is ListBox)
            {
                // 만약 left mouse button 이 눌려지고 mouse 가 움직이지 않았을 경우 drag 가 시작되지 않는 문제 수정        
                Point mousePos = e.GetPosition(this);
                if (Math.Abs(_mouseStartPos.X - mousePos.X) > 4
                    || Math.Abs(_mouseStartPos.Y - mousePos.Y) > 4)
                {
                    // If the pointer is inside a ScrollBar, found by walking up the visual
                    // parents, the drag is cancelled so thumb dragging still scrolls the list.
                    System.Windows.DependencyObject obj = (System.Windows.DependencyObject)e.OriginalSource;
                    while (obj != null)
                    {
                        obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
                        if (obj is System.Windows.Controls.Primitives.ScrollBar)
                        {
                            EndDragMotion();
                            base.OnPreviewMouseMove(e);
                            return;
                        }
                    }

                    ListBox dragSource = sender as ListBox;

                    // CreateDataObjectFromList always returns a DataObject. With no selection it
                    // is empty, so the null branch below is not reached through this method.
                    DataObject data = CreateDataObjectFromList();
                    if (data == null)
                    {
                        EndDragMotion();
                        return;
                    }

                    DragDropEffects de = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link;

                    try
                    {
                        // DoDragDrop blocks until the drop completes or is cancelled, so the
                        // EndDragMotion call after the try block runs once the drag is over.
                        DragDrop.DoDragDrop(dragSource, data, de);
                    }
                    catch (Exception ex)
                    {
                        // A failed drag shows the exception text in a message box and clears the
                        // drag state.
                        MessageBox.Show("PhonebookWidget]DragDrop" + ex.ToString());
                        EndDragMotion();
                        return;
                    }
                    // 2011/08/08  Exception 발생시 drag 가 끝나지 않는 문제 수정
                    EndDragMotion();
                }
            }
            base.OnPreviewMouseMove(e);
        }

        /// <summary>
        /// Packs the PhonebookItem of every selected row, skipping rows whose PhonebookItem is
        /// null, under the "PhonebookItems" format with autoConvert set to false. ui_lbxGroup_Drop
        /// reads this format back.
        /// </summary>
        private DataObject CreateDataObjectFromList()
        {
            DataObject data = new DataObject();

            if (ui_lsvListView.SelectedItem != null)
            {
                PhonebookItems items = new PhonebookItems();

                foreach (PhonebookItemViewModel item in ui_lsvListView.SelectedItems)
                {
                    if (item.PhonebookItem != null) items.Add(item.PhonebookItem);
                }

                data.SetData("PhonebookItems", items, false);

            }
            return data;
        }

        /// <summary>
        /// Walks up the visual parents of the pressed element. It returns false and disarms the
        /// drag if it finds a ScrollBar or a CheckBox, and returns true otherwise. This lets the
        /// check-box cells toggle and the scrollbars scroll without the held-selection logic taking
        /// over.
        /// </summary>
        private bool IsListViewItemEvent(System.Windows.Input.MouseButtonEventArgs e)
        {
            // scroll bar event 는 예외 처리
            System.Windows.DependencyObject obj = (System.Windows.DependencyObject)e.OriginalSource;
            while (obj != null)
            {
                obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
                if (obj is System.Windows.Controls.Primitives.ScrollBar)
                {
                    // PreviewMouseUp event 발생을 기다리는 thumb가 눌러졌으므로 drag 를 시작하지 않도록 처리
                    _dragStarted = false;
                    base.OnPreviewMouseMove(e);
                    return false;
                }
                else if (obj is System.Windows.Controls.CheckBox)
                {
                    // Check box click event 는 예외 처리
                    _dragStarted = false;
                    base.OnPreviewMouseMove(e);
                    return false;
                }
            }
            return true;
        }

        //Enter Drag Motion
        private void ui_lsvListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Every left press over an item arms a drag and records the start point used for the
            // 4-pixel threshold.
            ListBoxItem currItem = sender as ListViewItem;
            _dragStarted = true;
            _mouseStartPos = e.GetPosition(this);

            // if it was already selected do not allow to change selection
            if (currItem.IsSelected == true &&  IsListViewItemEvent(e) == true)
            {
                e.Handled = true;
                _isItemSelectionChangeHolding = true;
                _dragStartedItem = currItem;
                _blockedEvent = e;
            }
            else
            {
                base.OnPreviewMouseLeftButtonDown(e);
            }
        }

        private void ui_lsvListViewItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem currItem = sender as ListViewItem;
            // If the press was held back and the release happens on the same row, the stored args
            // are raised again as MouseDown. Normal click selection then happens now that no drag
            // took place.
            if (_isItemSelectionChangeHolding == true && _dragStartedItem == currItem)
            {
                // Handled must be reset before raising the args again, and RoutedEvent must be set
                // to the event being raised. Handlers registered normally skip args that are
                // already marked handled.
                _blockedEvent.Handled = false;
                _blockedEvent.RoutedEvent = Mouse.MouseDownEvent;
                _dragStartedItem.RaiseEvent(_blockedEvent);
            }
            EndDragMotion();
        }

        /// <summary>
        /// Double-click opens the editor only when a row is selected.
        /// </summary>
        private void ui_lsvListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null || ui_lsvListView.SelectedItem == null || ui_lsvListView.SelectedIndex == -1) return;

            vm.EditMemberData();

        }

        #endregion ListView_DragDrop

        #region PhonbookItemProperty

        /// <summary>
        /// Read from the view model on every access. It requires DataContext to be a
        /// PhonebookListViewModel. The capacity properties below read through Profile, so
        /// SettingColumnDicForPlatform is called only after Profile has been checked for null.
        /// </summary>
        CalleVex.Services.DeviceDataServiceImpl.Phonebook.PhonebookProfile Profile
        {
            get 
            {
                PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
                return vm.Profile;
            }
        }

        /// <summary>
        /// Profile capacities. SettingColumnDicForPlatform treats a value above zero as support for
        /// the matching column, and requires more than two for the third number.
        /// </summary>
        private int TelNumCnt
        {
            get { return Profile.TelNumCnt; }
        }
        private int EmailMaxCnt
        {
            get { return Profile.EmailMaxCnt; }
        }


        private int UrlMaxCount
        {
            get { return Profile.UrlMaxCount; }
        }
        private int DisplayNameMaxByte
        {
            get { return Profile.DisplayNameMaxByte; }
        }
        private int NicknameMaxByte
        {
            get { return Profile.NicknameMaxByte; }
        }
        private int OrganizationNameMaxByte
        {
            get { return Profile.OrganizationNameMaxByte; }
        }
        private bool IsGroupSupported
        {
            get { return Profile.IsGroupSupported; }
        }
        public int FirstNameMaxByte
        {
            get { return Profile.FirstNameMaxByte; }
        }
        public int LastNameMaxByte
        {
            get { return Profile.LastNameMaxByte; }
        }

        /// <summary>
        /// Starts from a fresh table and turns on IsSupported for each capability the profile
        /// reports. Display name is supported whenever its byte limit is positive, but it is
        /// displayed only if neither first nor last name is supported. For example,
        /// FirstNameMaxByte 20, LastNameMaxByte 0 and DisplayNameMaxByte 30 make first name and
        /// display name supported, with display name hidden.
        /// </summary>
        private void SettingColumnDicForPlatform()
        {
            columnDic = null;
            InitColumnDic();
            bool bHasFirstLastAttr = false;
            if (FirstNameMaxByte > 0)
            {
                columnDic[_col_FirstName].IsSupported = true;
                bHasFirstLastAttr = true;
            }
            if (LastNameMaxByte > 0)
            {
                columnDic[_col_LastName].IsSupported = true;
                bHasFirstLastAttr = true;
            }
            if (DisplayNameMaxByte > 0)
            {
                columnDic[_col_Name].IsSupported = true;
                columnDic[_col_Name].IsDisplayed = !bHasFirstLastAttr;
            }

            // Numbers 1 and 2 are always supported. Number 3 needs TelNumCnt of 3 or more.
            columnDic[_col_Tel_1].IsSupported = true;
            columnDic[_col_Tel_2].IsSupported = true;
            if (TelNumCnt > 2) columnDic[_col_Tel_3].IsSupported = true;

            if (IsGroupSupported) columnDic[_col_Group].IsSupported = true;

            // Email
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            // The template is read here, before the email decision, so the email columns follow
            // the current profile. vm.Profile is not null on this path because both callers check
            // Profile first.
            if (vm != null)
            {
                _presentGUITemplate = vm.Profile.GuiTemplate;
            }

            if (EmailMaxCnt > 0)
            {

                // Exact, case-sensitive comparison with the upper-case constants. These four
                // templates get separate private and business email columns; any other template
                // gets the single Email column.
                if (_presentGUITemplate == _gui_3gsm
                    || _presentGUITemplate == _gui_wm
                    || _presentGUITemplate == _gui_symbian
                    || _presentGUITemplate == _gui_local)
                {
                    columnDic[_col_Email_P].IsSupported = true;
                    columnDic[_col_Email_B].IsSupported = true;
                }
                else
                {
                    columnDic[_col_Email].IsSupported = true;
                }
            }
            if (UrlMaxCount > 0) columnDic[_col_URL].IsSupported = true;
            if (OrganizationNameMaxByte > 0) columnDic[_col_Company].IsSupported = true;
            if (NicknameMaxByte > 0) columnDic[_col_Nick].IsSupported = true;
        }

        /// <summary>
        /// Without a profile every column is supported. Only display name and private email are
        /// explicitly hidden here; every other column keeps the display setting it got from
        /// InitColumnDic.
        /// </summary>
        private void SettingColumnDicForLocalFile()
        {
            columnDic = null;
            InitColumnDic();

            columnDic[_col_FirstName].IsSupported = true;
            columnDic[_col_LastName].IsSupported = true;
            columnDic[_col_Name].IsSupported = true;
            columnDic[_col_Name].IsDisplayed = false;

            columnDic[_col_Tel_1].IsSupported = true;
            columnDic[_col_Tel_2].IsSupported = true;
            columnDic[_col_Tel_3].IsSupported = true;

            columnDic[_col_Group].IsSupported = true;

            columnDic[_col_Email].IsSupported = true;
            columnDic[_col_Email_P].IsSupported = true;
            columnDic[_col_Email_P].IsDisplayed = false;
            columnDic[_col_Email_B].IsSupported = true;

            columnDic[_col_Nick].IsSupported = true;

            columnDic[_col_Company].IsSupported = true;

            columnDic[_col_URL].IsSupported = true;
        }

        #endregion PhoneBookProperty

        #region "Auto_Column"
        /// <summary>
        /// Picks profile-driven or fixed column flags, rebuilds the grid, then sorts ascending by
        /// display name. It puts the up-arrow template on the header at column index 0 and attaches
        /// the grid to the list.
        /// </summary>
        private void BranchGUITemplate()
        {
            if (Profile != null)
            {
                SettingColumnDicForPlatform();

                ApplyColumns();

            }
            else
            {
                SettingColumnDicForLocalFile();

                ApplyColumns();
            }

            // _rcol_Name maps to the sort property "PhonebookDisplayName". Sort replaces any
            // earlier sort description.
            string sortBy = FindSuitableString(_rcol_Name);
            Sort(sortBy, ListSortDirection.Ascending);
            OldHeader = _grdView.Columns[0].Header as GridViewColumnHeader;
            if (OldHeader.Column != null)
                OldHeader.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;

            ui_lsvListView.View = _grdView;
        }

        /// <summary>
        /// Clears and refills the GridView. The 30-wide check-box column comes first, then every
        /// columnDic entry that is both supported and displayed, in dictionary order.
        /// AllowsColumnReorder lets the user drag columns around afterwards.
        /// </summary>
        private void ApplyColumns()
        {
            _grdView.Columns.Clear();
            _grdView.AllowsColumnReorder = true;

            AddColumnCheckBoxHeader("ui_stlItemCheckedHeader", "ui_chbItemChecked", 30);

            string s = "";
            foreach (KeyValuePair<string, PhonbookListViewColInfo> kvp in columnDic)
            {
                PhonbookListViewColInfo pci = kvp.Value;
                if (pci.IsSupported && pci.IsDisplayed)
                {
                    s += "; " + kvp.Key;
                    AddColumnHeader(pci.ColumnName, pci.RsrcName, pci.Width);
                }
            }

            ui_lsvListView.View = _grdView;
        }

        /// <summary>
        /// The check-box header gets no Click handler, so clicking it never sorts. A right-click on
        /// it still opens the column popup.
        /// </summary>
        private void AddColumnCheckBoxHeader(string styleName, string columnName, int width)
        {
            GridViewColumnHeader columnHeader = new GridViewColumnHeader();
            columnHeader.PreviewMouseRightButtonUp += new MouseButtonEventHandler(header_PreviewMouseRightButtonUp);
            // FindResource throws when a key is missing, so every style and template key named
            // here and in InitColumnDic must exist in the control's resources.
            columnHeader.Style = FindResource(styleName) as Style;

            // The display template for the content property
            GridViewColumn newColumn = new GridViewColumn();
            newColumn.CellTemplate = FindResource(columnName) as DataTemplate;
            newColumn.Header = columnHeader;
            newColumn.Width = 30;

            // Add to grid view
            _grdView.Columns.Add(newColumn);

        }

        /// <summary>
        /// The header's Content holds the localized header text. header_Click and ResizeColumnsList
        /// later read it back to find the sort property and the default width.
        /// </summary>
        private void AddColumnHeader(string columnName, string rsrcName, int width)
        {
            // Create the style used for the header
            GridViewColumnHeader columnHeader = new GridViewColumnHeader();
            columnHeader.Click += new RoutedEventHandler(header_Click);
            columnHeader.PreviewMouseRightButtonUp += new MouseButtonEventHandler(header_PreviewMouseRightButtonUp);
            columnHeader.Content = columnName;

            // The display template for the content property
            GridViewColumn newColumn = new GridViewColumn();
            newColumn.CellTemplate = FindResource(rsrcName) as DataTemplate;
            newColumn.Header = columnHeader;
            newColumn.Width = width;

            // Add to grid view
            _grdView.Columns.Add(newColumn);

        }

        /// <summary>
        /// A right-click on any header opens the column chooser on columnDic. When the popup
        /// returns true, widths are reset if bResized is set, the flags are recomputed from the
        /// profile or the local defaults if bAttrListChanged is set, and the columns are rebuilt in
        /// either case.
        /// </summary>
        void header_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            bool bAttrListChanged = false;
            bool bResized = false;
            if (PhonebookListViewColumnsPopup.Show(PhoneBookWidget.GetMainView(), columnDic, ref bAttrListChanged, ref bResized) == true)
            {
                if (bResized == true) ResizeColumnsList();
                if (bAttrListChanged == true)
                {
                    if (Profile != null) SettingColumnDicForPlatform();
                    else SettingColumnDicForLocalFile();
                }
                ApplyColumns();
            }
        }

        /// <summary>
        /// Restores default widths by header text: 30 for the check-box column, 140 for any number
        /// header and 100 for all others. Every header from index 1 onward must be a
        /// GridViewColumnHeader with non-null Content, because Content is read directly.
        /// </summary>
        private void ResizeColumnsList()
        {
            _grdView.Columns[0].Width = 30; //Header Size

            for (int i = 1; i < _grdView.Columns.Count; i++)
            {
                string s = (_grdView.Columns[i].Header as GridViewColumnHeader).Content.ToString();

                if (s == _rcol_Tel_1 || s == _rcol_Tel_2 || s == _rcol_Tel_3)
                    _grdView.Columns[i].Width = 140;
                else
                    _grdView.Columns[i].Width = 100;
            }
            

            ui_lsvListView.View = _grdView;
        }

        /// <summary>
        /// One sort direction is shared by all headers. Clicking a different column therefore
        /// continues the toggle instead of starting at ascending. For example, after Loaded's
        /// simulated click sets Descending on column 1, a click on column 2 sorts it Ascending.
        /// </summary>
        private void header_Click(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is PhonebookListViewModel))
                return;

            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;
            // The previous header's arrow is removed before the new one is drawn.
            if (OldHeader != null) OldHeader.Column.HeaderTemplate = null;
            GridViewColumnHeader currentHeader = e.OriginalSource as GridViewColumnHeader;

            if (currentHeader != null)
            {
                OldHeader = currentHeader;

                if (_sortDirection == ListSortDirection.Descending)
                {
                    _sortDirection = ListSortDirection.Ascending;
                }
                else _sortDirection = ListSortDirection.Descending;

                // Header text with no mapping yields "" and returns here, after OldHeader and the
                // direction have already been updated.
                string sortBy = FindSuitableString(currentHeader.Content as string);
                if (sortBy.Length == 0) return;
                Sort(sortBy, _sortDirection);

                if (_sortDirection == ListSortDirection.Ascending)
                    currentHeader.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                else
                    currentHeader.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;


            }
        }

        /// <summary>
        /// Sorts the default collection view of ItemsSource. That view is shared by every control
        /// bound to the same source through the default view. Clearing first keeps a single sort
        /// key. With no ItemsSource, the view is null and nothing happens.
        /// </summary>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(ui_lsvListView.ItemsSource);
            if (dataView == null) return;
            dataView.SortDescriptions.Clear();

            SortDescription sD = new SortDescription(sortBy, direction);

            dataView.SortDescriptions.Add(sD);

            dataView.Refresh();
        }

        /// <summary>
        /// Maps localized header text to the item view model property used as the sort key, using
        /// the same resource concatenations that built the headers. For example, the private email
        /// header returns "Email_Private". Unmatched text returns an empty string, which
        /// header_Click treats as "do not sort".
        /// </summary>
        private string FindSuitableString(string value)
        {
            if (value == Res.PHB_PEP_FirstName) return "FirstName";
            if (value == Res.PHB_PEP_LastName) return "LastName";
            if (value == Res.PHB_DISPLAY_NAME) return "PhonebookDisplayName";
            if (value == Res.PHB_GroupName) return "Groups";
            if (value == Res.PHB_DetailPhoneName + "1") return "Number1";
            if (value == Res.PHB_DetailPhoneName + "2") return "Number2";
            if (value == Res.PHB_DetailPhoneName + "3") return "Number3";
            if (value == Res.PHB_DetailEmailName) return "KeyEmail";
            if (value == Res.PHB_DetailEmailName + "(" + Res.PHB_PEP_Private + ")") return "Email_Private";
            if (value == Res.PHB_DetailEmailName + "(" + Res.PHB_PEP_Office + ")") return "Email_Office";
            if (value == Res.PHB_COMPANY) return "CompanyName";
            if (value == Res.PHB_NickName) return "NickName";
            if (value == Res.PHB_DetailHomepageName) return "URL";

            return "";
        }
        #endregion
        //
        #region TextBoxUpdate
        // ui_EditableNumberTextChanged
        private void ui_EditableNumberTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            // Inline edit of a number cell. The row is found by walking up to its ListBoxItem, the
            // edit is validated and trimmed, and it is committed through ChangeListData followed
            // by a list refresh.
            if (!(DataContext is PhonebookListViewModel))
                return;

            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;

            DependencyObject obj = (DependencyObject)e.OriginalSource;

            while (obj != null && !(obj is ListBoxItem))
            {
                obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
            }

            ListBoxItem currItem = (ListBoxItem)obj;

            if (currItem == null) return;

            PhonebookItemViewModel selectedVM = currItem.Content as PhonebookItemViewModel;


            EditableTextBlock ui = sender as EditableTextBlock;

            // Tel2의 경우 Validation 수행
            if (ui.Name == "us_tbkNumber2")
            {
                if (vm.CheckTel2Insertion(selectedVM.PhonebookItem, e.OldValue) == false)
                {
                    ui.Text = e.OldValue;
                    return;
                }
            }

            // Null results, unchanged values and ImplicitManual results are not committed.
            if (e.NewValue == null) return;
            if (e.NewValue.Equals(e.OldValue)) return;
            if (e.Reason == TextChangedResultReason.ImplicitManual) return;

            if (ui == null) return;

            string s = Res.PHB_InsertTelephoneAtList;

            string sText = e.NewValue.Trim();
            // Text that is empty after trimming is refused. A message box appears, the old text
            // comes back and the cell returns to edit mode. For example, "  " trims to "" and is
            // rejected, while " 0101 " is stored as "0101".
            if (sText.Length == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, s, "", MessageBoxOption.Default);
                ui.Text = e.OldValue;
                ui.IsInEditMode = true;
                e.Handled = true;
                this.Focus();
                return;
            }

            ui.Text = sText;

            // Refreshing the items applies the current sort again, so the edited row moves to its
            // sorted position.
            vm.ChangeListData(selectedVM.PhonebookItem.RecordID);
            ui_lsvListView.Items.Refresh();
        }

        //email
        // ui_EditableEmailTextChanged
        private void ui_EditableEmailTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            // Same flow as the number edit, but CheckEmailInsertion can reject an edit in any
            // email cell. An empty entry is accepted, while non-empty text must pass
            // CheckEmailFormat.
            if (!(DataContext is PhonebookListViewModel))
                return;

            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;

            DependencyObject obj = (DependencyObject)e.OriginalSource;

            while (obj != null && !(obj is ListBoxItem))
            {
                obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
            }

            ListBoxItem currItem = (ListBoxItem)obj;

            if (currItem == null) return;

            PhonebookItemViewModel selectedVM = currItem.Content as PhonebookItemViewModel;

            EditableTextBlock ui2 = sender as EditableTextBlock;

            if (vm.CheckEmailInsertion(selectedVM.PhonebookItem, e.OldValue) == false)
            {
                ui2.Text = e.OldValue;
                return;
            }

            if (e.NewValue == null) return;
            if (e.NewValue.Equals(e.OldValue)) return;
            if (e.Reason == TextChangedResultReason.ImplicitManual) return;

            if (ui2 == null) return;

            string s = Res.PHB_InsertEmailAtList;

            string sText = e.NewValue.Trim();
            // For example, " a@b " trims to "a@b" and is format-checked, while an empty entry
            // skips the format check and is committed.
            if (sText.Length != 0 && PhonebookItem.CheckEmailFormat(sText) == false)
            {
                s = Res.PHB_CheckWrongEmailFormat;
                WidgetEventAgent.MessageBoxPopup(this, s, "", MessageBoxOption.Default);
                ui2.Text = e.OldValue;
                ui2.IsInEditMode = true;
                e.Handled = true;
                this.Focus();
                return;
            }

            ui2.Text = sText;

            vm.ChangeListData(selectedVM.PhonebookItem.RecordID);
            ui_lsvListView.Items.Refresh();
        }


        //Normal TextBox
        //
        //ui_EditableNormalTextChanged
        private void ui_EditableNormalTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            // Commits any other edited text cell without validation or trimming, after the null,
            // ImplicitManual and unchanged checks. Those checks run first, so rejected edits never
            // touch DataContext or the visual tree.
            if (e.NewValue == null) return;
            if (e.Reason == TextChangedResultReason.ImplicitManual) return;

            if (e.NewValue.Equals(e.OldValue))
                return;

            EditableTextBlock ui = sender as EditableTextBlock;
            if (ui == null) return;

            if (!(DataContext is PhonebookListViewModel))
                return;

            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;

            DependencyObject obj = (DependencyObject)e.OriginalSource;


            while (obj != null && !(obj is ListBoxItem))
            {
                obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
            }

            ListBoxItem currItem = (ListBoxItem)obj;

            if (currItem == null) return;

            PhonebookItemViewModel selectedVM = currItem.Content as PhonebookItemViewModel;

            vm.ChangeListData(selectedVM.PhonebookItem.RecordID);
            ui_lsvListView.Items.Refresh();
        }

        #region "New:Telephone Column Case"

        /// <summary>
        /// Filters keystrokes in a number box through CheckValidTelChars, using the view model's
        /// allowed characters. With exactly Shift held, any key that fails the check is swallowed.
        /// Without Shift, a failing key is still allowed if it is Left, Right, Return or Back.
        /// </summary>
        private void TbxTelNumberKeyDown(object sender, KeyEventArgs e)
        {
            if (!(DataContext is PhonebookListViewModel))
                return;

            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;

            if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                // Modifiers must equal Shift exactly, so Shift combined with Ctrl falls into the
                // other branch.
                if (PhonebookItem.CheckValidTelChars(
                    vm.ValidTelChars, true, e.Key, 'a') == false)
                {
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                if (PhonebookItem.CheckValidTelChars(
                    vm.ValidTelChars, true, e.Key, 'a') == false
                    && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Return
                    )
                {
                    if (e.Key == Key.Back) return;
                    e.Handled = true;
                    return;
                }
            }
        }

        private void ui_tbxTelNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Rebuilds the text, keeping only characters that CheckValidTelChars accepts and
            // dropping any '+' after the first position. For example, "+1+2" becomes "+12" if '+'
            // and digits are allowed. The caret is moved to the end because the whole Text is
            // replaced.
            string txtBX = (e.Source as TextBox).Text;
            string newTxt = "";
            if (!(DataContext is PhonebookListViewModel))
                return;

            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;

            if (txtBX.Length > 0)
            {
                int cnt = 0;
                foreach (char tmp in txtBX)
                {
                    // The first character is checked even if it is '+'; a later '+' is skipped
                    // without a check.
                    if (cnt == 0 || tmp != '+')
                    {
                        if (PhonebookItem.CheckValidTelChars(vm.ValidTelChars, false, Key.A, tmp) == true)
                        {
                            newTxt += tmp;
                        }
                    }
                    cnt++;
                }
            }

            TextBox txtBox = e.Source as TextBox;

            //Set TextStr
            txtBox.Text = newTxt;

            //Increase cursor
            txtBox.SelectionStart = newTxt.Length;
        }
        #endregion
        #endregion

        #region Member CheckBox
        private void ui_cbhItemCheckHeader(object sender, RoutedEventArgs e)
        {
        }

        private void ui_cbhItemUnCheckHeader(object sender, RoutedEventArgs e)
        {
        }

        #endregion


        /// <summary>
        /// Member Listview Key Event처리
        /// </summary>
        #region MemberList_KeyEvent
        private void ui_lsvListView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Requires a view model and a selected row. Delete removes members through
            // DeleteMember and Ctrl+A checks every item; Left and Right return early in card view,
            // and other keys are left to the list.
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;

            if (ui_lsvListView.SelectedItem == null || ui_lsvListView.SelectedIndex == -1) return;

            int index = ui_lsvListView.SelectedIndex;

            if (e.Key == Key.Right || e.Key == Key.Left)
            {

                if (vm.ViewType == WidgetListViewStyle.CardView)
                {
                    return;
                }
            }
            else if (e.Key == Key.Prior)
            {

            }
            else if (e.Key == Key.Next)
            {

            }
            else if (e.Key == Key.Delete)
            {
                DeleteMember();
            }
            else if (e.Key == Key.A)
            {
                // Modifiers must equal Control exactly, so Ctrl+Shift+A does not check all.
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    vm.IsAllChecked = true;
                }
            }
        }
        #endregion

        #region Group MenuItem
        private void ui_GroupItem_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Sets the enabled state of each group menu entry by matching its Header text to a
            // resource string. New Group needs both EnableGroupAddition and IsGroupEditEnabled.
            // Rename and Delete need a current group that is not read-only, plus
            // IsGroupEditEnabled.
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;

            List<object> cmnList = new List<object>();

            Border ui = sender as Border;
            if (ui.ContextMenu == null || ui.ContextMenu.Items == null) return;

            bool canAdd = vm.EnableGroupAddition;
            // Reads CurrentGroup directly, so a current group must exist whenever this menu opens.
            bool isReadOnly = vm.CurrentGroup.IsReadOnly;

            foreach (object obj in ui.ContextMenu.Items)
            {
                cmnList.Add(obj);
                MenuItem mnuTemp = obj as MenuItem;
                if (mnuTemp.Header.ToString() == Res.PHB_NewGroup)
                {
                    mnuTemp.IsEnabled = canAdd && vm.IsGroupEditEnabled;
                }
                else if (mnuTemp.Header.ToString() == Res.PHB_RenameGroup)
                {
                    mnuTemp.IsEnabled = !isReadOnly && vm.IsGroupEditEnabled; ;
                }
                else if (mnuTemp.Header.ToString() == Res.CTM_Delete)
                {
                    mnuTemp.IsEnabled = !isReadOnly && vm.IsGroupEditEnabled; ;
                }
            }
        }
        private void cmnAddGroup_Click(object sender, RoutedEventArgs e)
        {
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;
            vm.AddGroupData();
        }

        private void cmnEditGroup_Click(object sender, RoutedEventArgs e)
        {
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;
            vm.EditGroupData();

        }

        /// <summary>
        /// The group menu's delete entry shares DeleteGroup with the Delete key on the group list.
        /// </summary>
        private void cmnDelGroup_Click(object sender, RoutedEventArgs e)
        {
            DeleteGroup();
        }

        private void DeleteGroup()
        {
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;
            vm.DeleteGroupData();
        }
        #endregion

        #region Member MenuItem
        private void ui_Item_PreviewMouseRightButtonUp(object sender, RoutedEventArgs e)
        {
            // Runs on right-button release over the list to prepare its context menu. A release on
            // a scrollbar is marked handled, the row under the pointer becomes CurrentMember, and
            // each menu entry is enabled by matching its Header text to a resource string.
            try
            {
                System.Windows.Controls.Primitives.ScrollBar ui_ScrollBar = VisualTreeSearch.FindByParentType(e.OriginalSource as DependencyObject, typeof(System.Windows.Controls.Primitives.ScrollBar)) as System.Windows.Controls.Primitives.ScrollBar;
                if (ui_ScrollBar != null)
                {
                    e.Handled = true;
                }
            }
            catch(Exception ex)
            {
                String s = ex.Message;
            }

            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;

            // contextmenu enable 정하기.
            
            List<object> cmnList = new List<object>();
            // Copies the menu items first, so the loop below works on a snapshot of the list.
            foreach (object obj in ui_lsvListView.ContextMenu.Items)
            {
                cmnList.Add(obj);
            }

            DependencyObject element = (DependencyObject)e.OriginalSource;

            while (element != null && !(element is ListBoxItem))
            {
                element = System.Windows.Media.VisualTreeHelper.GetParent(element);
            }

            ListBoxItem currItem = (ListBoxItem)element;
            bool canEdit = true;
            // A release outside any row disables Edit, because there is no member to edit.
            if (currItem == null)
            {
                canEdit = false;
            }
            else
            {
                canEdit = true;

                // BlockChangeCurrentMember is set only around this assignment and cleared right
                // after it.
                vm.BlockChangeCurrentMember = true;
                vm.CurrentMember = (PhonebookItemViewModel)currItem.DataContext;
                vm.BlockChangeCurrentMember = false;
            }

            bool canAdd = vm.EnableAddition;

            bool canMove = false;
            // Move to group is offered only in list view with a loaded group list.
            if (vm.ViewType == WidgetListViewStyle.ListiView && vm.GroupList != null)
            {
                canMove = true;
            }

            PhoneBookGroupItems items = new PhoneBookGroupItems();
            string originalGroupName = "";

            List<MenuItem> mItems = new List<MenuItem>();
            if (canMove)
            {
                // The submenu is built from a clone of GroupList, with one entry per group
                // labelled by ValidName. Each entry carries its group as DataContext.
                items = vm.GroupList.Clone() as PhoneBookGroupItems;
                originalGroupName = vm.CurrentGroup.GroupName;

                foreach (PhoneBookGroupItem itemtemp in items)
                {
                    MenuItem mnuNew = new MenuItem();
                    mnuNew.Header = itemtemp.ValidName;
                    mnuNew.DataContext = itemtemp;
                    mnuNew.Click += new RoutedEventHandler(mnuitem_Click);
                    mItems.Add(mnuNew);
                }
            }

            // Checked-item state decides the selection entries: Deselect All is disabled when
            // nothing is checked, and Select All is disabled when everything is.
            bool isOneMoreItemChecked = vm.IsOneMoreItemChecked();
            bool isAllItemChecked = vm.IsAllItemsChecked();

            foreach (object obj in cmnList)
            {
                if (obj is MenuItem)
                {
                    MenuItem mi = obj as MenuItem;
                    #region Move
                    if (mi.Header.ToString() == Res.PHB_MoveGroup)
                    {
                        if (canMove)
                        {
                            mi.IsEnabled = true;
                            // Old subitems are cleared each time so the submenu matches the
                            // current group list.
                            if (mi.HasItems) mi.Items.Clear();

                            foreach (MenuItem mn in mItems)
                            {
                                // The entry named after the current group is disabled, so members
                                // cannot be moved onto their own group.
                                if (mn.Header.ToString() == originalGroupName)
                                {
                                    mn.IsEnabled = false;
                                }
                                mi.Items.Add(mn);
                            }
                        }
                        else
                        {
                            mi.IsEnabled = false;
                        }
                    }
                    #endregion
                    else
                    {
                        // Entries other than Move start enabled and are then narrowed. The else-if
                        // chain means each item matches at most one rule.
                        mi.IsEnabled = true;
                        #region Des/Select All
                        if (!isOneMoreItemChecked && mi.Header.ToString() == Res.TAB_CMenu_DeSelectAll)
                        {
                            mi.IsEnabled = false;
                        }
                        else if (isAllItemChecked && mi.Header.ToString() == Res.CMN_SelectAll)
                        {
                            mi.IsEnabled = false;
                        }
                        #endregion
                        else if (mi.Header.ToString() == Res.CMN_Delete)
                        {
                            // Delete is disabled when the view model blocks adding and deleting,
                            // or when the current member list is empty.
                            if (vm.AllBlockAddnDelete || vm.CurrentMembers.Count == 0)
                            {
                                mi.IsEnabled = false;
                            }
                        }
                        else if (mi.Header.ToString() == Res.CMN_New)
                        {
                            mi.IsEnabled = canAdd;
                        }
                        else if (mi.Header.ToString() == Res.CMN_Edit)
                        {
                            mi.IsEnabled = canEdit;
                        }
                    }
                }
            }
        }

        private void mnuitem_Click(object sender, RoutedEventArgs e)
        {
            // Finds the target group by comparing the clicked header with each cloned group's
            // ValidName; the first match wins. Every selected row's PhonebookItem is then moved
            // from the current group to the target. If no name matches, a new empty
            // PhoneBookGroupItem is passed as the target.
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null || vm.GroupList == null) return;

            MenuItem selectedMenu = sender as MenuItem;

            PhoneBookGroupItems items = new PhoneBookGroupItems();
            PhoneBookGroupItem targetGroup = new PhoneBookGroupItem();

            items = vm.GroupList.Clone() as PhoneBookGroupItems;

            foreach (PhoneBookGroupItem itemtemp in items)
            {
                if (itemtemp.ValidName == selectedMenu.Header.ToString())
                {
                    targetGroup = itemtemp;
                    break;
                }
            }

            PhonebookItems memberItems = new PhonebookItems();
            if (vm.CurrentMembers == null) return;

            foreach (PhonebookItemViewModel item in ui_lsvListView.SelectedItems)
            {
                memberItems.Add(item.PhonebookItem);
            }

            vm.MoveGroupMembers(targetGroup, vm.CurrentGroup, memberItems);
        }



        private void cmnMemberAdd_Click(object sender, RoutedEventArgs e)
        {
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;

            vm.AddMemberData();
        }
        private void cmnMemberEdit_Click(object sender, RoutedEventArgs e)
        {
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;

            vm.EditMemberData();
        }

        private void cmnMemberDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteMember();
        }

        /// <summary>
        /// Shared by the Delete key and the context menu. The view model decides which members are
        /// removed.
        /// </summary>
        private void DeleteMember()
        {
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;

            vm.DeleteMemberData();
        }

        private void cmnMemberSelectAll_Click(object sender, RoutedEventArgs e)
        {
            SelectAllItem();
        }

        private void cmnMemberUnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;
            vm.IsAllChecked = false;
        }

        /// <summary>
        /// Checks every member first, so PrintMember runs with all of them checked.
        /// </summary>
        private void cmnMemberPrintAll_Click(object sender, RoutedEventArgs e)
        {
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;

            SelectAllItem();
            vm.PrintMember();
        }

        /// <summary>
        /// Shared by the Select All entry and Print All.
        /// </summary>
        private void SelectAllItem()
        {
            PhonebookListViewModel vm = DataContext as PhonebookListViewModel;
            if (vm == null) return;
            vm.IsAllChecked = true;
        }
        #endregion

        #region GroupList Spin Button

        /// <summary>
        /// Layout sizes in device-independent units used by SpinButtonState: each spin button is 16
        /// high and each group row is 33 high.
        /// </summary>
        private double _spinButtonHeight = 16;
        private double _groupListItemHeight = 33;

        /// <summary>
        /// Moves the group selection up one row and scrolls to it. With nothing selected (-1) or
        /// the first row selected, nothing changes, because the decremented index would be -1.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            if (ui_lbxGroup.Items.Count < 0)
            {
                return;
            }

            int selIndex = ui_lbxGroup.SelectedIndex;
            if (-1 < selIndex)
            {
                selIndex--;
                if (selIndex != -1)
                {
                    ui_lbxGroup.SelectedIndex = selIndex;

                    if (ui_lbxGroup.SelectedItem != null)
                    {
                        ui_lbxGroup.ScrollIntoView(ui_lbxGroup.SelectedItem);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the group selection down one row and scrolls to it. With nothing selected, nothing
        /// changes.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            int selIndex = ui_lbxGroup.SelectedIndex;
            if (selIndex > -1)
            {
                selIndex++;
                if (selIndex <= ui_lbxGroup.Items.Count)
                {
                    ui_lbxGroup.SelectedIndex = selIndex;
                    if (ui_lbxGroup.SelectedItem != null)
                    {
                        ui_lbxGroup.ScrollIntoView(ui_lbxGroup.SelectedItem);
                    }
                }
            }

        }

        private void ui_lbxGroup_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
        }

        /// <summary>
        /// A change in panel height can make the group rows fit or overflow.
        /// </summary>
        private void DockPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SpinButtonState();
        }

        private void ui_lbxGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SpinButtonState();
        }


        /// <summary>
        /// Shows the up and down buttons only when the group rows plus both buttons no longer fit
        /// the panel height. For example, with height 200 and 4 groups, 200 - 32 - 132 = 36 &gt; 0,
        /// so the buttons collapse. With 6 groups, 200 - 32 - 198 = -30, so they show.
        /// </summary>
        private void SpinButtonState()
        {
            double height = ui_dpnGroup.ActualHeight;
            double count = ui_lbxGroup.Items.Count;

            if (height - 2 * _spinButtonHeight - _groupListItemHeight * count > 0)
            {
                // Resize
                btnUp.Visibility = Visibility.Collapsed;
                btnDown.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Spin Operation
                btnUp.Visibility = Visibility.Visible;
                btnDown.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Same rule, but with a count supplied by the caller. The ClosePopup handler passes the
        /// group count read from the popup's list.
        /// </summary>
        private void SpinButtonState(int _count)
        {
            double height = ui_dpnGroup.ActualHeight;
            double count = _count;

            if (height - 2 * _spinButtonHeight - _groupListItemHeight * count > 0)
            {
                // Resize
                btnUp.Visibility = Visibility.Collapsed;
                btnDown.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Spin Operation
                btnUp.Visibility = Visibility.Visible;
                btnDown.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region LOG_TEXT

        /// <summary>
        /// Writes through the shared logger with the fixed second argument 3. SetFocus and the
        /// widget event handler log through here.
        /// </summary>
        private void Log(string msg)
        {
            OBRARENLogger.Log(msg, 3);
        }
        #endregion
    }
}
