/*
 * Hosts a two-pane file browser: a folder tree on the left and a file list on the right, with
 * back/forward history, a search box, an address combo box and a loading overlay. The constructor
 * gets the file service and wires the tree, list, search and navigation controls to their
 * handlers. Selection in the list drives the status bar text, the total size shown for selected
 * files and whether device transfer is enabled. Context-menu and command handlers build "send to
 * device" and "send to web" submenus from the current device list and the selected files, then
 * pass the chosen files on through DeviceDownloadHelper or WidgetEventAgent. Column-header
 * commands sort the list and move the arrow template onto the clicked header.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.UI.Events;
using CalleVex.Common.Data;
using CalleVex.Network.ToWeb;
using CalleVex.Common.Interfaces.DeviceManagement;
using System.Windows.Data;
using System.IO;
using System.ComponentModel;

namespace CalleVex.MainStage.DiskBrowser
{
    /// <summary>
    /// MyComputer.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MyComputer : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Reads and writes the IsLoading dependency property through GetValue and SetValue, so
        /// bindings, styles and the property's metadata can all take part.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return (bool)this.GetValue(IsLoadingProperty);
            }
            set
            {
                this.SetValue(IsLoadingProperty, value);
            }
        }

        /// <summary>
        /// Shows or hides ui_grdLoading for a new IsLoading value. It returns without doing
        /// anything if the sender is not a MyComputer or the new value is not a bool. The change is
        /// queued on the application dispatcher at ContextIdle priority, so the overlay's
        /// visibility changes after pending work of higher priority has run, not inside the
        /// property change itself.
        /// </summary>
        private static void OnIsLoadingChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            MyComputer myComputerView = depObj as MyComputer;
            if (myComputerView == null || !(e.NewValue is bool))
                return;
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new System.Action(() =>
            {
                if ((bool)e.NewValue == true)
                {
                    myComputerView.ui_grdLoading.Visibility = Visibility.Visible;
                    Storyboard storyboard = myComputerView.FindResource("ui_stbLoading") as Storyboard;
                    if (storyboard != null)
                        return;
                }
                else
                {
                    Storyboard storyboard = myComputerView.FindResource("ui_stbLoading") as Storyboard;
                    myComputerView.ui_grdLoading.Visibility = Visibility.Collapsed;
                }
            }));
        }

        /// <summary>
        /// Lets callers toggle the loading overlay without touching the dependency property
        /// directly.
        /// </summary>
        public void SetLoadingView(bool visible)
        {
            this.IsLoading = visible;
        }

        #region ListView Resize Fields...

        /// <summary>
        /// Fixed tree-pane widths in device-independent pixels. UpdateExplorerLayout uses the
        /// maximum, and OldColumnWidth falls back to the default.
        /// </summary>
        public double TreeAreaMaxWidth
        {
            get { return 250; }
        }

        public double TreeAreaDefaultWidth
        {
            get { return 200; }
        }

        public double TreeAreaMinWidth
        {
            get { return 60; }
        }

        /// <summary>
        /// A default GridLength has unit type Auto, so before anything is assigned the getter below
        /// swaps in a fixed 200-pixel width.
        /// </summary>
        private GridLength _oldColumnWidth;

        /// <summary>
        /// Holds the tree column width to restore. Any Auto value, including the unassigned
        /// default, is replaced on read by TreeAreaDefaultWidth, so callers always get a fixed
        /// pixel width.
        /// </summary>
        public GridLength OldColumnWidth
        {
            get
            {
                if (_oldColumnWidth.IsAuto)
                {
                    _oldColumnWidth = new GridLength(TreeAreaDefaultWidth);
                }
                return _oldColumnWidth;
            }
            set
            {
                _oldColumnWidth = value;
            }
        }

        private ObservableCollection<IFolder_> _rootFolder = null;
        private readonly FolderHistory _folderHistory;

        /// <summary>
        /// Assigned by GetServiceModules in the constructor, and its create and delete events are
        /// subscribed right after that call.
        /// </summary>
        IFileService_ _fileService = null;

        /// <summary>
        /// Remember the header whose template shows the sort arrow, and the last direction, so
        /// Cmd_Arrow_Executed can clear the previous header's template.
        /// </summary>
        ListSortDirection _lastDirection = ListSortDirection.Ascending;
        GridViewColumnHeader _lastHeaderClicked = null;

        string _initPath = "";
        string _lastcreatedfolder = "";
        string _defaultPath = "";
        string _currentPath = "";
        bool _isDefaultPath;

        /// <summary>
        /// Number of items in the current folder, shown in the status bar when the list has no
        /// selection.
        /// </summary>
        int _curFolderItemsCount = 0;

        private IDeviceManagement _deviceManagement = null;

        private List<string> _searchList;
        private ObservableCollection<string> _selectionList;
        private ObservableCollection<string> searchKeywords = new ObservableCollection<string>();
        private string _selectionPath = "";

        private DispatcherTimer _tm;
        private EditableTextBlock _oldTreeViewTextBlock;
        private EditableTextBlock _oldListViewTextBlock;
        private string _oldTreeViewName = "";
        private string _oldListViewName = "";
        /// <summary>
        /// True while a rename is in progress; subFrame_KeyDown ignores every key while it is set.
        /// </summary>
        private bool _isTextChanging;

        private string lastkeyword;
        private Key lastDownedKey;
        #endregion ListView Resize Fields...

        public bool IsDefaultPath { get { return this._isDefaultPath; } }
        /// <summary>
        /// 선택된 파일/폴더에 대한 RealPath를 넣어준다.
        /// </summary>
        public string CurrentPath { get { return this._currentPath; } }
        #region Constructor
        /// <summary>
        /// this() runs first and does all the control wiring, so the initial path and selection
        /// list are stored only after handlers exist and before Loaded fires.
        /// </summary>
        public MyComputer(string initPath, ObservableCollection<string> selectionList)
            : this()
        {
            _initPath = initPath;
            _selectionList = selectionList;
        }

        public MyComputer()
        {
            // InitializeComponent must come first, because every ui_ field used below is created
            // by it.
            this.InitializeComponent();

            //UserControl Loaded Event Seting
            this.Loaded += new RoutedEventHandler(MyComputer_Loaded);

            //Get File Service Seting
            GetServiceModules();

            //use object to the event of the service
            _fileService.FSObjectCreatedForMyComputer += new EventHandler<FSObjectEventArgs>(_fileService_FSObjectCreatedForMyComputer);

            // GetServiceModules has to have assigned _fileService before these subscriptions; if
            // it is still null, the constructor throws here.
            _fileService.FSObjectDeletedForMyComputer += new EventHandler<FSObjectEventArgs>(_fileService_FSObjectDeletedForMyComputer);

            //Controls Init
            _lastHeaderClicked = (GridViewColumnHeader)FindName("ui_grvColumnHeaderDefault");
            // Tree selection, drag-and-drop on both panes, double-click, selection and mouse-down
            // on the list, and keyboard input on the search box and address combo box are all
            // routed to this class's handlers.
            ui_trvFolderList.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(TrvFolderList_SelectedItemChanged);
            ui_trvFolderList.AllowDrop = true;
            this.ui_trvFolderList.DragEnter += new DragEventHandler(TrvFolderList_DragEnter);
            this.ui_trvFolderList.Drop += new DragEventHandler(TrvFolderList_Drop);
            this.ui_lsvFileList.AllowDrop = true;
            this.ui_lsvFileList.DragEnter += new DragEventHandler(LsvFileList_DragEnter);
            this.ui_lsvFileList.Drop += new DragEventHandler(LsvFileList_Drop);
            this.ui_lsvFileList.PreviewMouseDoubleClick += new MouseButtonEventHandler(LsvFileList_PreviewMouseDoubleClick);
            this.ui_lsvFileList.SelectionChanged += new SelectionChangedEventHandler(ui_lsvFileList_SelectionChanged);
            this.ui_lsvFileList.PreviewMouseDown += new MouseButtonEventHandler(ui_lsvFileList_PreviewMouseDown);
            ui_trvFolderList.KeyDown += new KeyEventHandler(TrvFolderList_KeyDown);
            ui_txbSearch.TextChanged += new TextChangedEventHandler(Search_TextChanged);
            ui_txbSearch.KeyDown += new KeyEventHandler(Search_KeyDown);
            ui_cbUrl.PreviewKeyDown += new KeyEventHandler(ui_cbUrl_PreviewKeyDown);
            ui_cbUrl.DropDownOpened += new EventHandler(this.CbUrl_DropDownOpened);
            ui_cbUrl.DropDownClosed += new EventHandler(this.CbUrl_DropDownClosed);

            _folderHistory = new FolderHistory();
            // OneWay bindings tie the back and forward buttons' IsEnabled to IsBackwardPossible
            // and IsForwardPossible on the history object, so the buttons follow the history state
            // with no manual updates.
            Binding cmdBind1 = new Binding("IsBackwardPossible");
            cmdBind1.Mode = BindingMode.OneWay;
            cmdBind1.Source = _folderHistory;
            BindingOperations.SetBinding(ui_btnBackward, btnGroupStyle.IsEnabledProperty, cmdBind1);
            Binding cmdBind2 = new Binding("IsForwardPossible");
            cmdBind2.Mode = BindingMode.OneWay;
            cmdBind2.Source = _folderHistory;
            BindingOperations.SetBinding(ui_btnForward, btnGroupStyle.IsEnabledProperty, cmdBind2);
            ui_btnBackward.Click += new RoutedEventHandler(BtnBackward_Click);
            ui_btnForward.Click += new RoutedEventHandler(BtnForward_Click);
            ui_btnUpfolder.Click += new RoutedEventHandler(BtnUpfolder_Click);

            _searchList = new List<string>();

            ui_cmbSearch.ItemsSource = searchKeywords;

            // Starts the status bar at zero selected items, using the SBR_ resource string; later
            // updates use DBR_SelectedItemsInfo.
            ui_tbkSelectedItemsInfo.Text = string.Format(Res.SBR_SelectedItemsInfo, 0);

            _curFolderItemsCount = 0;

            // Every resize recomputes the tree column's maximum width.
            this.SizeChanged += new SizeChangedEventHandler(MyComputer_SizeChanged);

            if (_deviceManagement == null)
            {
                _deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
            }
        }

        #endregion Constructor


        #region private 개별 이벤트 handlers(subscribers)

        /// <summary>
        /// Returns true when the given path is the folder now shown, or when no folder has been
        /// shown yet (CurrentPath is empty). A path whose second character is ':' is treated as a
        /// drive path and prefixed with the desktop and computer tree names: "C:\Temp" becomes
        /// SBR_Desktop + "\" + SBR_MyComputer + "\C:\Temp" before comparing. The comparison ignores
        /// case through ToUpper. The path must have at least two characters.
        /// </summary>
        public bool IsSameDirectory(string path)
        {
            string pathString = path;

            if (path[1] == ':')
                pathString = Res.SBR_Desktop + @"\" + Res.SBR_MyComputer + @"\" + path;
            else
                pathString = path;

            if (this.CurrentPath.ToUpper() == pathString.ToUpper() || this.CurrentPath == "")
            {
                return true;
            }
            return false;
        }
        private void ui_cbUrl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.GoComboURLFolder();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles Escape by closing the enclosing SubFrame and Backspace by stepping back in
        /// history. Enter opens the single selected item: a folder expands the tree item kept in
        /// ui_trvFolderList.Tag and selects the folder's tree path, while a file goes to
        /// FileExecute.
        /// </summary>
        private void subFrame_KeyDown(object sender, KeyEventArgs e)
        {
            if (_isTextChanging)  // rename 중일때는 무조건 skip..
                return;

            if (e.Key == Key.Escape)
            {
                SubFrame subFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
                subFrame.Close();
            }
            else if (e.Key == Key.Back)
            {
                // History Freezing
                _folderHistory.Freezing(true);

                string treePath = _folderHistory.Backward();
                if (treePath != null)
                {
                    ui_trvFolderList.SetSelectedItem(treePath);
                }

                // History UnFreezing
                _folderHistory.Freezing(false);
            }
            else if (e.Key == Key.Return)
            {
                // Enter does nothing unless exactly one item is selected.
                if (ui_lsvFileList.SelectedItems.Count == 1)
                {
                    IFileSystemObject_ item = ui_lsvFileList.SelectedItems[0] as IFileSystemObject_;

                    if (item is IFolder_)
                    {
                        TreeViewItem treeViewItem = ui_trvFolderList.Tag as TreeViewItem;
                        treeViewItem.IsExpanded = true;
                        ui_trvFolderList.SetSelectedItem(item.TreePath);
                    }
                    else if (item is IFile_)
                    {
                        IFile_ file = item as IFile_;
                        FileExecute(file);
                    }
                }
            }
        }

        private void MyComputer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    break;
                case Key.Down:
                    break;
                case Key.Left:
                    break;
                case Key.Right:
                    break;
                case Key.Delete:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Gives the file list keyboard focus on any mouse press, except when the press lands
        /// inside an EditableTextBlock that is in edit mode. Both OriginalSource and Source are
        /// checked, so a click inside an open rename box does not pull focus away and end the edit.
        /// </summary>
        private void ui_lsvFileList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            bool isenable = true;

            EditableTextBlock etb = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(EditableTextBlock)) as EditableTextBlock;
            if (etb != null && etb.IsInEditMode == true)
            {
                isenable = false;
            }

            EditableTextBlock etb1 = VisualTreeSearch.FindParentControlOfType(e.Source, typeof(EditableTextBlock)) as EditableTextBlock;
            if (etb1 != null && etb1.IsInEditMode == true)
            {
                isenable = false;
            }
            if (isenable == true && this.ui_lsvFileList.IsFocused == false)
                this.ui_lsvFileList.Focus();
        }

        private void MyComputer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateExplorerLayout();
        }

        /// <summary>
        /// Caps the tree column at the control width minus 250 once the control is wider than 250,
        /// and at 250 otherwise. For example, at an ActualWidth of 800 the cap is 550; at 200 it is
        /// 250.
        /// </summary>
        private void UpdateExplorerLayout()
        {
            if (this.ActualWidth > this.TreeAreaMaxWidth)
            {
                this.ui_grdFileExplorer.ColumnDefinitions[0].MaxWidth = this.ActualWidth - TreeAreaMaxWidth;
            }
            else
            {
                this.ui_grdFileExplorer.ColumnDefinitions[0].MaxWidth = this.TreeAreaMaxWidth;
            }
        }

        /// <summary>
        /// Updates the status bar for the list selection. With items selected, it enables the
        /// transfer button only if a device is listed, shows the selected count, and sums the sizes
        /// of selected files only, ignoring folders. With nothing selected, it shows the folder's
        /// item count, clears the size and disables transfer.
        /// </summary>
        private void ui_lsvFileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ulong itemsSize = 0;
            string szSize = string.Empty;
            string szUnit = string.Empty;

            if (ui_lsvFileList.SelectedItems.Count > 0)
            {
                List<DeviceItemMgr> deviceItems = (List<DeviceItemMgr>)DeviceDownloadHelper.GetDeviceList();
                if (deviceItems.Count > 0)
                    ui_btnTransferToDevice.IsEnabled = true;
                else
                    ui_btnTransferToDevice.IsEnabled = false;

                ui_tbkSelectedItemsInfo.Text = string.Format(Res.DBR_SelectedItemsInfo, ui_lsvFileList.SelectedItems.Count);

                foreach (IFileSystemObject_ item in ui_lsvFileList.SelectedItems)
                {
                    if (item is IFile_)
                        itemsSize += item.FileInfo.Size;
                }

                // A selection holding only folders or empty files leaves the size text blank.
                if (itemsSize == 0)
                {
                    ui_tbkSelectedItemsSize.Text = "";
                    return;
                }
                else
                {
                    double size = itemsSize;
                    // Integer division on the ulong total picks the largest unit that is at least
                    // one whole unit. For 1,600,000 bytes, dividing by 1024³ gives 0 and dividing
                    // by 1024² gives 1, so MB is chosen and size becomes 1.5258...
                    if ((itemsSize / (1024 * 1024 * 1024)) > 0)
                    {
                        size = size / (1024 * 1024 * 1024);
                        szUnit = "GB";
                    }
                    else if ((itemsSize / (1024 * 1024)) > 0)
                    {
                        size = size / (1024 * 1024);
                        szUnit = "MB";
                    }
                    else if ((itemsSize / 1024) > 0)
                    {
                        size = size / 1024;
                        szUnit = "KB";
                    }
                    else
                    {
                        szUnit = "Bytes";
                    }

                    if (size > 0)
                    {
                        // Subtracting 0.005 before formatting to two decimals makes the output
                        // round down rather than to nearest: 1.5258 becomes 1.5208 and shows "1.52
                        // MB" instead of "1.53 MB".
                        size -= 0.005;
                        szSize = size.ToString("F02") + " " + szUnit;
                        ui_tbkSelectedItemsSize.Text = szSize;
                        return;
                    }
                    else
                    {
                        szSize = "0 " + szUnit;
                        ui_tbkSelectedItemsSize.Text = szSize;
                        return;
                    }
                }
            }
            ui_tbkSelectedItemsInfo.Text = string.Format(Res.DBR_SelectedItemsInfo, _curFolderItemsCount);
            ui_tbkSelectedItemsSize.Text = "";

            ui_btnTransferToDevice.IsEnabled = false;
        }

        /// <summary>
        /// The header sort-arrow commands are always enabled.
        /// </summary>
        private void CmdArrow_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void Cmd_ToWeb_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void Cmd_ToDevice_Executed(object sender, ExecutedRoutedEventArgs e)
        {

        }

        private void Cmd_BellToDevice_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs as the list's context menu opens. A right-click on a scroll bar marks the event
        /// handled so no menu appears, and any exception from that lookup is swallowed. The "to
        /// device", "bell to device" and "to web" submenus are then rebuilt from scratch for each
        /// opening, so they reflect the current devices and selection.
        /// </summary>
        private void ListMenuAdjust(object sender, ContextMenuEventArgs e)
        {
            ScrollBar sb;
            try
            {
                sb = VisualTreeSearch.FindByParentType(e.OriginalSource as DependencyObject, typeof(ScrollBar)) as ScrollBar;
                if (sb != null)
                    e.Handled = true;
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }

            // add sub menu item to ui_menuToMobile
            List<DeviceItemMgr> deviceItems = null;
            deviceItems = (List<DeviceItemMgr>)DeviceDownloadHelper.GetDeviceList();

            ui_menuToDevice.Items.Clear();

            IDevice item = null;
            // One entry per device, carrying its connection in DataContext for
            // SendToDeviceMenuItem_Click. A separator is inserted whenever a device's Parent
            // differs from the previous device's Parent, grouping consecutive devices that share a
            // parent.
            foreach (DeviceItemMgr deviceItem in deviceItems)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = deviceItem.DisplayName;
                menuItem.DataContext = deviceItem.DeviceConnection;
                menuItem.Click += new RoutedEventHandler(SendToDeviceMenuItem_Click);

                if (item != null && item != deviceItem.DeviceConnection.Parent)
                {
                    ui_menuToDevice.Items.Add(new Separator());
                }

                // Devices that disable all files stay listed but cannot be clicked.
                if (deviceItem.DeviceConnection.IsDisableAllFiles)
                {
                    menuItem.IsEnabled = false;
                }

                ui_menuToDevice.Items.Add(menuItem);
                item = deviceItem.DeviceConnection.Parent;
            }


            //bell to device menu item
            deviceItems = (List<DeviceItemMgr>)DeviceDownloadHelper.GetDeviceListForMusicBell();

            ui_menuBellToDevice.Items.Clear();

            item = null;
            foreach (DeviceItemMgr deviceItem in deviceItems)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = deviceItem.ModelName;
                menuItem.DataContext = deviceItem.DeviceConnection;
                menuItem.Click += new RoutedEventHandler(SendBellToDeviceMenuItem_Click);

                if (item != null && item != deviceItem.DeviceConnection)
                {
                    ui_menuBellToDevice.Items.Add(new Separator());
                }
                ui_menuBellToDevice.Items.Add(menuItem);
                item = deviceItem.DeviceConnection.Parent;
            }
            // The bell submenu is filled and then always disabled and collapsed, so it never
            // shows.
            ui_menuBellToDevice.IsEnabled = false;

            var code = RegistryManager.Region;
            ui_menuBellToDevice.Visibility = Visibility.Collapsed;

            // add sub menu item to ui_menuToWeb
            ui_menuToWeb.Items.Clear();
            // Each selected image or video file rebuilds the whole web submenu, because
            // GetWebMenuItems clears the collection first. The entries therefore come from the
            // last such file in selection order. Folders and other media types add nothing.
            foreach (IFileSystemObject_ fileObject in ui_lsvFileList.SelectedItems)
            {
                if (fileObject is IFile_)
                {
                    string[] fileFullPath = new string[] { fileObject.FullPath };
                    switch (fileObject.FileMediaType & (int)(EMediaContentTypeFlags.TypeAll))
                    {
                        case (int)EMediaContentTypeFlags.Image:
                            GetWebMenuItems(ui_menuToWeb.Items, fileFullPath, EContentsType.Image);
                            break;
                        case (int)EMediaContentTypeFlags.Video:
                            GetWebMenuItems(ui_menuToWeb.Items, fileFullPath, EContentsType.Movie);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Enabled only when at least one bell-capable device exists and something is selected.
        /// Otherwise CanExecute keeps its default of false.
        /// </summary>
        private void CmdBellToDevice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            List<DeviceItemMgr> deviceItems = null;
            deviceItems = (List<DeviceItemMgr>)DeviceDownloadHelper.GetDeviceListForMusicBell();
            if (deviceItems != null && deviceItems.Count > 0 && ui_lsvFileList.SelectedItems.Count > 0)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Enabled only when at least one device exists and something is selected; otherwise it is
        /// left false.
        /// </summary>
        private void CmdToDevice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            List<DeviceItemMgr> deviceItems = null;
            deviceItems = (List<DeviceItemMgr>)DeviceDownloadHelper.GetDeviceList();
            if (deviceItems != null && deviceItems.Count > 0 && ui_lsvFileList.SelectedItems.Count > 0)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Enabled only if every selected item is a file whose media type, masked with TypeAll, is
        /// exactly Image or Video. The first folder or other type stops the loop with false, and an
        /// empty selection also gives false.
        /// </summary>
        private void CmdToWeb_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool canExecute = false;
            if (ui_lsvFileList.SelectedItems.Count > 0)
            {
                foreach (IFileSystemObject_ fso in ui_lsvFileList.SelectedItems)
                {
                    if (fso is IFile_)
                    {
                        string fullPath = fso.FullPath;
                        if ((fso.FileMediaType & (int)(EMediaContentTypeFlags.TypeAll)) == (int)EMediaContentTypeFlags.Image ||
                            (fso.FileMediaType & (int)(EMediaContentTypeFlags.TypeAll)) == (int)EMediaContentTypeFlags.Video)
                        {
                            canExecute = true;
                        }
                        else
                        {
                            canExecute = false;
                            break;
                        }
                    }
                    else
                    {
                        canExecute = false;
                        break;
                    }
                }
            }

            e.CanExecute = canExecute;
        }

        /// <summary>
        /// Sends the full paths of every selected item, folders included, to the device connection
        /// stored in the clicked menu item's DataContext.
        /// </summary>
        private void SendBellToDeviceMenuItem_Click(object sender, RoutedEventArgs e)
        {
            List<string> files = new List<string>();

            foreach (IFileSystemObject_ fileObject in ui_lsvFileList.SelectedItems)
            {
                files.Add(fileObject.FullPath);
            }

            MenuItem menuItem = sender as MenuItem;
            IDeviceConnection selDeviceConn = menuItem.DataContext as IDeviceConnection;

            DeviceDownloadHelper.RequestDownloadForBell(selDeviceConn, files.ToArray());
        }

        /// <summary>
        /// Same as the bell case but through RequestDownload: every selected item's full path goes
        /// to the device taken from the menu item's DataContext.
        /// </summary>
        private void SendToDeviceMenuItem_Click(object sender, RoutedEventArgs e)
        {
            List<string> files = new List<string>();

            MenuItem menuItem = sender as MenuItem;
            IDeviceConnection selDeviceConn = menuItem.DataContext as IDeviceConnection;

            foreach (IFileSystemObject_ fileObject in ui_lsvFileList.SelectedItems)
            {
                files.Add(fileObject.FullPath);
            }

            DeviceDownloadHelper.RequestDownload(selDeviceConn, files.ToArray());
        }

        /// <summary>
        /// Clears items and adds one menu entry per web site that ToWebDialog reports for the given
        /// content type. Each entry carries a prepared SendToWeb event, aimed at the explorer file
        /// widget, in its DataContext. It always returns true.
        /// </summary>
        public bool GetWebMenuItems(ItemCollection items, string[] filePaths, EContentsType contentsType)
        {
            List<EContentsType> list = new List<EContentsType>();
            list.Add(contentsType);

            List<RegistryManager.SettingToWebType> availableWebSite = ToWebDialog.GetAvailableWebSite(list);
            items.Clear();
            foreach (RegistryManager.SettingToWebType siteType in availableWebSite)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = siteType.ToString();

                ContentsMgrFileToWebEvent widgetEvent = new ContentsMgrFileToWebEvent();
                widgetEvent.EventName = WidgetEventName.SendToWeb;
                widgetEvent.Destination = WidgetEventDestination.OutLookBar_Explorer_FileWidget;
                widgetEvent.SiteType = siteType;
                widgetEvent.fileList = filePaths;

                menuItem.DataContext = widgetEvent;

                menuItem.Click += new RoutedEventHandler(SendToWebMenuItem_Click);

                items.Add(menuItem);
            }

            return true;
        }

        /// <summary>
        /// Gathers the selected items whose masked media type is Image or Video. It overwrites
        /// fileList on the event object stored in the clicked item, so the event sends the current
        /// selection rather than the paths given when the menu was built, then dispatches it
        /// through WidgetEventAgent.
        /// </summary>
        private void SendToWebMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            List<string> files = new List<string>();
            foreach (IFileSystemObject_ fso in ui_lsvFileList.SelectedItems)
            {
                switch (fso.FileMediaType & (int)(EMediaContentTypeFlags.TypeAll))
                {
                    case (int)EMediaContentTypeFlags.Image:
                        files.Add(fso.FullPath);
                        break;
                    case (int)EMediaContentTypeFlags.Video:
                        files.Add(fso.FullPath);
                        break;
                }
            }

            ContentsMgrFileToWebEvent widgetEvent = menuItem.DataContext as ContentsMgrFileToWebEvent;
            widgetEvent.fileList = files.ToArray();

            WidgetEventAgent.CallEvent(this, widgetEvent);
        }

        /// <summary>
        /// Sorts the list by the clicked column. The direction is Ascending for UpArrow and
        /// Descending for DownArrow, and Ascending for any other command. The column name is the
        /// header itself when it is a string, otherwise the Content of a nested
        /// GridViewColumnHeader.
        /// </summary>
        private void Cmd_Arrow_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
            ListSortDirection direction = ListSortDirection.Ascending;

            if (e.Command == FSCommands.UpArrow)
            {
                direction = ListSortDirection.Ascending;
            }
            else if (e.Command == FSCommands.DownArrow)
            {
                direction = ListSortDirection.Descending;
            }

            if (header != null)
            {
                string field = header.Column.Header as string;
                if (field == null)
                {
                    field = (string)((GridViewColumnHeader)(header.Column.Header)).Content;
                }
                Sort(field, direction);

                // The clicked header always gets the HeaderTemplateArrowUp template, whatever the
                // direction. The previously clicked header's template is then reset so only one
                // column shows the arrow.
                header.Column.HeaderTemplate =
                    this.Resources["HeaderTemplateArrowUp"] as DataTemplate;

                if (_lastHeaderClicked != null && _lastHeaderClicked != header)
                {
                    _lastHeaderClicked.Column.HeaderTemplate = null;
                }

                _lastHeaderClicked = header;
                _lastDirection = direction;
            }
        }

        #endregion 개별 이벤트 handlers(subscribers)
    }
}
