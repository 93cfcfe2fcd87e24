/*
 * Hosts the memo workspace view. It shows the memos of the service picked in the view model,
 * either a local memo file or a connected device, and lets the user add, edit inline, delete,
 * sort, print and save them. It can also copy them to another device within that device's count
 * and byte limits. The view model in DataContext owns the services and the file dialogs, while
 * this control keeps SourceItems, the list it edits, and mirrors the view model's Services
 * collection into the Open and Save As menus. A memo is open for inline editing while its IsUpdate
 * flag is set: opening runs CloseAllDetailMemos, a list refresh, and then SetTextbox queued at
 * Render priority so the item container exists; ItemSave, the cancel button or IsEditMode end it.
 * Button and menu states are recomputed by IsEnableControls and the animation methods after each
 * load, save or change of service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using System.Printing;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Widget.Memo;
using System.Reflection;
using CalleVex.Widget.ViewModel;
using MessageType = CalleVex.UI.Dialogs.TypedMessagePanel.MessageType;

namespace CalleVex.Widget
{
    /// <summary>
    /// MemoMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>

    public partial class MemoMainWindow : UserControl
    {
        #region Members

        private delegate void MyLoadVoiceMemoCallBack();

        /// <summary>
        /// Signature of SetTextbox, so it can be queued on the Dispatcher with the memo and its
        /// service as arguments.
        /// </summary>
        private delegate void SetTextBoxServiceDispatch(MemoItem item, IService service);

        private delegate void MyCallBack(string deviceName);

        private delegate void MyCloseWindowCallBack();

        private delegate void MyOverWriteToDevice();

        /// <summary>
        /// The memo collection the list edits and saves. It is filled lazily from the selected
        /// service's GetItems in ui_btnAdd_Click and Sort, and read by ItemSave, ItemsDelete, the
        /// cancel button and GetOpendDetailMemo, so those paths need it set first.
        /// </summary>
        public MemoItems SourceItems { get; set; }

        /// <summary>
        /// Device targets for Save As. Its CollectionChanged handler, wired in InitControls, picks
        /// the Save As button template and click behaviour from how many entries it holds.
        /// </summary>
        public ObservableCollection<MenuItem> SaveAsItemsSource
        {
            get { return _SaveAsItemsSource; }
            set { _SaveAsItemsSource = value; }
        }

        private ObservableCollection<IService> _menuServices = new ObservableCollection<IService>();
        private ObservableCollection<IService> _saveAsServices = new ObservableCollection<IService>();

        private List<MemoItem> _copiedItems = new List<MemoItem>();
        private Point _clickedPoint;
        private Point _movedPoint;

        /// <summary>
        /// True from the moment the list's context menu opens until it closes or the next
        /// left-button press reaches ListBoxItemDragBegin.
        /// </summary>
        private bool _isOpenedContextMenu;

        /// <summary>
        /// Matched against key events in MemoMainWindow_PreviewKeyDown: Return opens the selected
        /// memo for editing, Delete removes the selection, and Ctrl+A toggles selecting every memo.
        /// </summary>
        private KeyGesture _getsEdit = new KeyGesture(Key.Return);
        private KeyGesture _getsDelete = new KeyGesture(Key.Delete);
        private KeyGesture _getsCut = new KeyGesture(Key.X, ModifierKeys.Control);
        private KeyGesture _getsCopy = new KeyGesture(Key.C, ModifierKeys.Control);
        private KeyGesture _getsSelectAll = new KeyGesture(Key.A, ModifierKeys.Control);
        private KeyGesture _getsPaste = new KeyGesture(Key.V, ModifierKeys.Control);

        private string _initialPath = PimsEnvironment._rootPath + "\\Memo";
        private ObservableCollection<MenuItem> _SaveAsItemsSource = new ObservableCollection<MenuItem>();

        /// <summary>
        /// Save As button templates read in InitControls with TryFindResource, so either can be
        /// null. The non-popup one is used with a single Save As target or more than one device
        /// service, the popup one otherwise.
        /// </summary>
        private ControlTemplate ctNonPopupSaveAs;
        private ControlTemplate ctPopupSaveAs;

        /// <summary>
        /// Localized strings cached by ApplyResource in the constructor; the Open menu's first
        /// entry reads res_mycomputer right after that call, so the order there matters.
        /// </summary>
        private string res_mycomputer;
        private string res_notSuppotedModel;
        private string res_memoTitle;
        private string res_memoCountTitle;
        private string res_selectDeleteItem;
        private string res_selectDeleteItemTitle;
        private string res_deleteMemo;
        private string res_deleteMemos;
        private string res_isnotHelp;
        private string res_openFile;
        private string res_saveAsFile;
        private string res_print;
        private string res_help;
        private string res_versionInfo;
        private string res_wantSave;
        private string res_saveMemo;
        private string res_selectDevice;
        private string res_cannotPrint;
        private string res_selectItem;
        private string res_wannaDisconnect;
        private string res_wanaClose;
        private string res_notCopiedItems;

        /// <summary>
        /// Guards the one-time wiring in MemoMainWindow_Loaded; later Loaded events only mark
        /// themselves handled.
        /// </summary>
        private bool _isFirstStart;
        /// <summary>
        /// Re-entry guard for MemoMainWindow_PreviewKeyDown: a key event arriving while another is
        /// still being processed is ignored. Each early return in that handler resets it, as does
        /// the normal end.
        /// </summary>
        private bool _isKeyDownProcessing;
        /// <summary>
        /// True while a text memo's inline editor is open. SetTextbox sets it; LeaveEditMode and
        /// ItemsDelete clear it. IsEditMode reads it to decide whether opening, saving or printing
        /// must first ask about the open memo.
        /// </summary>
        private bool _isEditMode;

        /// <summary>
        /// 생성자
        /// </summary>
        public MemoMainWindow()
        {
            InitializeComponent();

            // The Loaded handler is attached to the inner grid and removes itself on its first
            // run, so the setup there runs once per attachment.
            ui_grd1st.Loaded += new RoutedEventHandler(MemoMainWindow_Loaded);
            this.Unloaded += new RoutedEventHandler(MemoMainWindow_Unloaded);
            this.PreviewKeyDown += new KeyEventHandler(MemoMainWindow_PreviewKeyDown);

            // When no view model or selected service is available yet, this disables every editing
            // control and hides the save guide.
            IsEnableControls();
            ApplyResource();

            // The local-computer entry of the Open menu. Its Tag of 0 makes ui_menuItem_Click open
            // a file through OpenViewItems, while device entries added in
            // Services_CollectionChanged carry their IService as Tag instead.
            MenuItem tmpItem = new MenuItem();
            tmpItem.Header = res_mycomputer;
            tmpItem.Tag = 0;
            mnuOpen.Items.Add(tmpItem);

            _isFirstStart = true;

            // Print and Delete stay off until lbxContent_SelectionChanged sees a selection.
            btnPrint.IsEnabled = false;
            btnDelete.IsEnabled = false;
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Click handler of the Open menus, attached to the parent items in InitControls, so
        /// e.OriginalSource is the clicked child entry. A Tag that converts to 0 opens a file. An
        /// IService Tag cannot be converted by Convert.ToInt32, so the catch turns it into index -1
        /// together with that service, which then becomes CurrentService and has its path stored.
        /// </summary>
        private void ui_menuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int menuIndex = 0;
                IService item = null;

                // Entries without a Tag, such as a parent menu itself, do nothing.
                MenuItem rootItem = (MenuItem)e.OriginalSource;
                if (rootItem == null || rootItem.Tag == null)
                {
                    return;
                }

                try
                {
                    menuIndex = Convert.ToInt32(rootItem.Tag);
                }
                catch
                {
                    menuIndex = -1;
                    item = rootItem.Tag as IService;
                }

                MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;

                if (menuIndex == 0)
                {
                    OpenViewItems();
                }
                else
                {
                    viewModel.CurrentService = item;
                    IsEnableControls();

                    // Stores the chosen service's file path under the "Memo" key, the same key
                    // OpenViewItems writes and ui_btnDataClose_Click clears.
                    RegistryManager.SetLastestSavedFilePath("Memo", viewModel.CurrentService.FilePath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
        }

        private void MemoMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler first keeps this body from running again for the same
            // attachment; MemoMainWindow_Unloaded removes it too.
            ui_grd1st.Loaded -= new RoutedEventHandler(MemoMainWindow_Loaded);

            // The codec check is queued at ContextIdle, behind the pending layout and input work,
            // so the first render of the control is not held up by it.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                                        new Action(() =>
                                            {
                                                MyFreeCheck.CheckMyfreeCodec(Res.CMN_Install_MyfreeCodec);
                                            }));

            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            // Only a view model that has not picked a service yet gets the queued setup below;
            // with a CurrentService already set, the Services collection is not subscribed here.
            if (viewModel != null && viewModel.CurrentService == null)
            {
                // Postpone Execution to Give Screen Flicker without liblary file(Device specific)
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                                            new Action(() =>
                                                {
                                                    // Subscribed before OnViewLoaded runs, so any
                                                    // service added to the collection from then on gets
                                                    // its menu entries in Services_CollectionChanged.
                                                    viewModel.Services.CollectionChanged +=
                                                    new NotifyCollectionChangedEventHandler(Services_CollectionChanged);
                                                    viewModel.OnViewLoaded();

                                                    // With no services the latest memo file is loaded.
                                                    // Otherwise the first service is selected when none
                                                    // is, and a device reporting IsSupportedDevice false
                                                    // shows the not-supported panel with its name
                                                    // instead of the list.
                                                    if (viewModel.Services.Count == 0)
                                                    {
                                                        viewModel.LoadLastestFile();
                                                    }
                                                    else
                                                    {
                                                        if (viewModel.CurrentService == null)
                                                            viewModel.CurrentService = viewModel.Services[0];

                                                        ui_notSupportMode.Visibility = Visibility.Collapsed;
                                                        if (viewModel.CurrentService is MemoDeviceService)
                                                        {
                                                            if (viewModel.CurrentService.IsSupportedDevice == false)
                                                            {
                                                                ui_notSupportMode.Visibility = Visibility.Visible;
                                                                ui_tbkModelName.Text = viewModel.CurrentService.DisplayName;
                                                                ui_tbkNotsupport.Text = string.Format(Res.CMN_NotSupportDevice, Res.MEM_MainWnd_Title);
                                                                this.IsEnableControls();
                                                            }
                                                        }
                                                    }

                                                    // Gives the view model a reference to this control
                                                    // and lets it update the empty-list text.
                                                    viewModel.MemoView = this;
                                                    viewModel.IsVisibleNoItems();
                                                }));
            }

            // Recomputed on every Loaded event, not only the first.
            IsEnableControls();

            if (_isFirstStart)
            {
                _isFirstStart = false;

                // First run only: InitControls wires the menu and list handlers, then the list's
                // mouse and context-menu events are attached and the host SubFrame's close,
                // caption-menu and closed events hooked; ClearEvent detaches two of those frame
                // events again.
                InitControls();

                lbxContent.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(lbxContent_PreviewMouseLeftButtonUp);
                lbxContent.ContextMenuClosing += new ContextMenuEventHandler(lbxContent_ContextMenuClosing);
                lbxContent.ContextMenuOpening += new ContextMenuEventHandler(lbxContent_ContextMenuOpening);

                // The host frame is read from an attached property; when the control is not inside
                // a SubFrame it is null and no close prompt is hooked.
                var subFrame = (CalleVex.UI.Controls.SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
                if (subFrame != null)
                {
                    subFrame.PreviewClose += new FeedbackEventHandler(subFrame_PreviewClose);
                    subFrame.PopupCaptionContextMenu += new RoutedEventHandler(this.OnPopupCaptionContextMenu);
                    subFrame.Closed += new SubFrameCloseEventHandler(OnSubFrameClosed);
                }

                btnNew.Focus();
            }
            else
            {
                // Later Loaded events are marked handled and do no setup.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Keeps the Open and Save As menus in step with the view model's Services. Only the first
        /// item of OldItems or NewItems is looked at, and Reset, Replace or Move actions change
        /// nothing.
        /// </summary>
        public void Services_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            MemoWorkSpaceViewModel viewModel = DataContext as MemoWorkSpaceViewModel;

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // The not-supported panel is hidden unless the service now current is still
                // NotSupported.
                if (viewModel.CurrentService == null || viewModel.CurrentService.State != ServiceState.NotSupported)
                {
                    ui_notSupportMode.Visibility = Visibility.Collapsed;
                }

                IService item = e.OldItems[0] as IService;
                // Menu entries are found by reference, since Tag is typed object and == then
                // compares references; only the first match is removed.
                for (int i = 0; i < mnuOpen.Items.Count; i++)
                {
                    MenuItem tmp = mnuOpen.Items[i] as MenuItem;
                    if (tmp.Tag == item)
                    {
                        mnuOpen.Items.Remove(tmp);
                        break;
                    }
                }

                for (int i = 0; i < menuSaveAs.Items.Count; i++)
                {
                    MenuItem tmp = menuSaveAs.Items[i] as MenuItem;
                    if (tmp.Tag == item)
                    {
                        menuSaveAs.Items.Remove(tmp);
                        // Removing from SaveAsItemsSource as well triggers
                        // SaveAsItemsSource_CollectionChanged, which may switch the Save As button
                        // back to the popup template or disable it.
                        SaveAsItemsSource.Remove(tmp);
                        break;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                IService item = e.NewItems[0] as IService;

                // Only device services get menu entries; local files are reached through the fixed
                // local entry with Tag 0.
                if (item is MemoDeviceService)
                {
                    MenuItem tmp = new MenuItem();
                    tmp.Header = item.LongDisplayName;
                    tmp.Tag = item;
                    mnuOpen.Items.Add(tmp);

                    MenuItem saveAsTmp = new MenuItem();
                    saveAsTmp.Header = item.LongDisplayName;
                    saveAsTmp.Tag = item;
                    menuSaveAs.Items.Add(saveAsTmp);

                    // Adding here runs SaveAsItemsSource_CollectionChanged, which updates the Save
                    // As button for the new count.
                    SaveAsItemsSource.Add(saveAsTmp);
                }
            }
        }

        private void OnSubFrameClosed(object obj, SubFrameCloseEventArgs args)
        {
        }

        /// <summary>
        /// Asks before the host frame closes when the selected service has unsaved changes. Yes on
        /// a local file saves through RequestSaveData and lets the close go on. Yes on a device
        /// stops this close, disables the list, saves, and then closes the frame itself through
        /// CloseWindowCallBack. Cancel, or a dialog closed without an answer, stops the close; No
        /// drops the change flag and lets it close.
        /// </summary>
        private void subFrame_PreviewClose(object obj, FeedbackEventArgs args)
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            if (GetSelectedServiceFromComboList() != null && viewModel.IsChanged == true)
            {
                MessageBoxResult savedResult = WidgetEventAgent.MessageBoxPopup(this, MessageType.Question, res_wanaClose, res_memoTitle, MessageBoxOption.YesNoCancel);
                if (savedResult == MessageBoxResult.Yes)
                {
                    if (GetSelectedServiceFromComboList() is MemoLocalService)
                    {
                        GetSelectedServiceFromComboList().RequestSaveData(viewModel.CurrentService.GetItems());
                        this.ClearEvent();
                        return;
                    }
                    else
                    {
                        args.ContinueEvent = false;
                        // The list is disabled so nothing is edited while the device save runs.
                        this.lbxContent.IsEnabled = false;
                        viewModel.SaveMemoFile();
                        this.CloseWindowCallBack();
                    }
                }
                else if (savedResult == MessageBoxResult.Cancel || savedResult == MessageBoxResult.None)
                {
                    args.ContinueEvent = false;
                    return;
                }
                else if (savedResult == MessageBoxResult.No)
                {
                    // Clearing IsChanged records that the edits are discarded before the handlers
                    // are detached.
                    viewModel.IsChanged = false;
                    this.ClearEvent();
                    return;
                }
            }
            else
            {
                // With no selected service or no changes, the handlers are detached and the close
                // goes on.
                this.ClearEvent();
            }
        }

        /// <summary>
        /// Builds a fresh context menu for the frame's caption on each request. The shortcut texts
        /// are for display only; the keys themselves are handled in MemoMainWindow_PreviewKeyDown.
        /// Marking the event handled stops it from going on to other handlers.
        /// </summary>
        public void OnPopupCaptionContextMenu(object sender, RoutedEventArgs args)
        {
            ContextMenu menu = new ContextMenu();
            menu.Width = 230;

            MenuItem openMenuItem = new MenuItem();
            openMenuItem.Header = res_openFile;
            openMenuItem.InputGestureText = "Ctrl+O";
            openMenuItem.Click += new RoutedEventHandler(ui_menuItem_Click);

            MenuItem saveAsMenuItem = new MenuItem();
            saveAsMenuItem.Header = res_saveAsFile;
            saveAsMenuItem.InputGestureText = "Ctrl+Shift+S";
            saveAsMenuItem.Click += new RoutedEventHandler(this.ui_btnSaveAs_Click);

            MenuItem printMenuItem = new MenuItem();
            printMenuItem.Header = res_print;
            printMenuItem.InputGestureText = "Ctrl+P";
            printMenuItem.Click += new RoutedEventHandler(ui_btnPrint_Click);

            MenuItem versionInfoMenuItem = new MenuItem();
            versionInfoMenuItem.Header = res_versionInfo;
            versionInfoMenuItem.InputGestureText = "F9";
            versionInfoMenuItem.Click += new RoutedEventHandler(cmnuVersionInfo_Click);

            menu.Items.Add(openMenuItem);
            menu.Items.Add(saveAsMenuItem);
            menu.Items.Add(new Separator());
            menu.Items.Add(printMenuItem);
            menu.Items.Add(new Separator());
            menu.Items.Add(versionInfoMenuItem);

            PopupCaptionContextMenuArgs margs = args as PopupCaptionContextMenuArgs;

            menu.PlacementTarget = this;
            menu.IsOpen = true;

            args.Handled = true;
        }

        private void cmnuHelp_Click(object sender, RoutedEventArgs e)
        {
            PopupHelpWindow();
        }

        private void cmnuVersionInfo_Click(object sender, RoutedEventArgs e)
        {
            // The widget's own assembly version is shown next to RegistryManager.CurrentVersion.
            Version ver = Assembly.GetAssembly(this.GetType()).GetName().Version;

            WidgetEventAgent.VersionInfoPopup(this, "pack://application:,,,/CalleVex.Widget.Memo;component/Images/widget_icon_Memo.png", RegistryManager.CurrentVersion, res_memoTitle, ver.ToString());
        }

        /// <summary>
        /// Suppresses the list's context menu when the right click lands on its scrollbar, found by
        /// walking up the visual tree from the clicked element. A lookup error is swallowed and the
        /// menu opens as usual. The open flag below is set even when the menu was suppressed.
        /// </summary>
        private void lbxContent_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                ScrollBar test = VisualTreeSearch.FindByParentType((DependencyObject)e.OriginalSource, typeof(ScrollBar)) as ScrollBar;
                if (null != test)
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }

            _isOpenedContextMenu = true;
        }

        private void lbxContent_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            _isOpenedContextMenu = false;
        }

        private void lbxContent_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
        }

        /// <summary>
        /// Records where the press happened, in list coordinates, and clears the context-menu flag
        /// before the base handling runs.
        /// </summary>
        private void ListBoxItemDragBegin(object sender, MouseButtonEventArgs e)
        {
            _clickedPoint = _movedPoint = Mouse.GetPosition(lbxContent);
            if (_isOpenedContextMenu)
            {
                _isOpenedContextMenu = false;
            }

            base.OnPreviewMouseLeftButtonDown(e);
        }

        private void CheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private DataObject CreateDataObjectFromList(ListBox list)
        {
            DataObject obj = new DataObject();
            if ((list != null) && (list.SelectedItem != null))
            {
                MemoItem selectedItem2 = (MemoItem)list.SelectedItem;
                string str = "\n" + selectedItem2.CreateDate + "\n" + selectedItem2.Content + "\n";
                if (list.SelectedItem != null)
                {
                    obj.SetData(DataFormats.StringFormat, str);
                }
            }
            return obj;
        }

        /// <summary>
        /// Detaches the Loaded and Unloaded handlers and the Services subscription, then disposes
        /// the view model held in DataContext.
        /// </summary>
        private void MemoMainWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            ui_grd1st.Loaded -= new RoutedEventHandler(MemoMainWindow_Loaded);
            this.Unloaded -= new RoutedEventHandler(MemoMainWindow_Unloaded);

            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            viewModel.Services.CollectionChanged -= new NotifyCollectionChangedEventHandler(Services_CollectionChanged);

            if (viewModel != null)
            {
                viewModel.Dispose();
                viewModel = null;
            }
        }

        /// <summary>
        /// Closes the host frame after a device save started from subFrame_PreviewClose. ClearEvent
        /// runs first, so the close prompt handler is already detached when Close is called.
        /// </summary>
        private void CloseWindowCallBack()
        {
            var subFrame = (CalleVex.UI.Controls.SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
            {
                this.ClearEvent();
                subFrame.Close();
            }
        }

        private void CallBack(string deviceName)
        {
            WrapperMessageBox(this, MessageType.Question, string.Format(Res.MEM_MainWnd_NotSupportModel, deviceName), "", MessageBoxOption.OK);
        }

        /// <summary>
        /// 새로 열기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenViewItems();
        }

        /// <summary>
        /// Returns true when the caller may go on. With no open editor that is immediate. With an
        /// open memo the user is asked to save it, and only Yes followed by a successful ItemSave
        /// returns true. No, Cancel, an empty memo, a thrown exception, or no open memo at all
        /// return false, and the caller stops.
        /// </summary>
        private bool IsEditMode()
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;

            if( _isEditMode == false)
                return true;

            MemoItem selectedItem = GetOpendDetailMemo();

            if (selectedItem != null)
            {
                string isClose = string.Format(Res.MEM_WannaClose, Res.MEM_MainTitle);

                MessageBoxResult isSave = WidgetEventAgent.MessageBoxPopup(MemoWidget.GetMainView(), isClose, Res.MEM_MainTitle, MessageBoxOption.YesNoCancel);
                if (isSave == MessageBoxResult.Yes)
                {
                    try
                    {
                        if (ItemSave())
                            return true;
                    }
                    catch
                    {
                        System.Diagnostics.Trace.WriteLine("[Memo] Close EditMode Fail..");
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 새 파일로 열기
        /// </summary>
        private void OpenViewItems()
        {
            if(IsEditMode() == false)
                return;

            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
        
            viewModel.OpenFileDialog();

            IsEnableControls();

            if (viewModel.CurrentService != null && viewModel.CurrentService.FilePath != null)
            {
                RegistryManager.SetLastestSavedFilePath("Memo", viewModel.CurrentService.FilePath);
            }
        }

        /// <summary>
        /// 새로 만들기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnNew_Click(object sender, RoutedEventArgs e)
        {
            if (IsEditMode() == false)
                return;

            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;

            // IsCreateNewFile is raised around OpenNewFileDialog and lowered again on both exits
            // below.
            viewModel.IsCreateNewFile = true;
            viewModel.OpenNewFileDialog();

            // When the dialog leaves no CurrentService, the last Services entry is removed, which
            // also drops its menu entries through Services_CollectionChanged.
            if (viewModel.CurrentService == null)
            {
                // Remove From Combo List
                if (viewModel.Services.Count > 0)
                {
                    viewModel.Services.RemoveAt(viewModel.Services.Count - 1);
                }
                viewModel.IsCreateNewFile = false;
                return;
            }

            viewModel.IsCreateNewFile = false;

            IsEnableControls();
            viewModel.IsVisibleNoItems();
        }

        /// <summary>
        /// 원래 파일로 저장
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsEditMode() == false)
                    return;

                MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
                // viewModel.Items is pointed at the edited SourceItems before SaveAsFile runs.
                viewModel.Items = this.SourceItems;

                // For a device with pending changes UnchangeService is raised during the save.
                // After a successful save the guide text is hidden only when the flag is not set,
                // and the flag is then lowered; a failed save returns first and leaves it as it
                // is.
                if (viewModel.IsDevice == true && viewModel.IsChanged)
                {
                    viewModel.UnchangeService = true;
                }

                if (!viewModel.SaveAsFile())
                    return;

                if (viewModel.UnchangeService == false)
                {
                    SetGuideText(false);
                }
                viewModel.UnchangeService = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
        }

        /// <summary>
        /// 다른이름으로 저장
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuSaveAs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsEditMode() == false)
                    return;

                // OriginalSource is the clicked target entry, or menuSaveAs itself when
                // ui_menuSaveAs_PreviewMouseLeftButtonUp raises Click on it; either way its Tag
                // holds the target service.
                MenuItem rootItem = (MenuItem)e.OriginalSource;
                if (rootItem == null || rootItem.Tag == null)
                {
                    return;
                }

                MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
                IService item = (IService)rootItem.Tag;

                viewModel.Items = this.SourceItems;
                // SaveFromPcToDevice is set on the shared items before the target is checked, so
                // it stays set even when a local target returns below.
                viewModel.Items.SaveFromPcToDevice = true;

                if (item is MemoLocalService) // If Not MemoDeviceService.
                    return;

                // Saving to the service already shown writes its own items; any other device gets
                // a merged copy built by SaveDataToAnotherDevice.
                if (item == viewModel.CurrentService)
                {
                    viewModel.SaveMemoFile(item);
                }
                else
                {
                    SaveDataToAnotherDevice(item);
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the progress animation, shows the save failure message and
                // writes the stack trace to the trace output.
                EndAnimation();
                
                WrapperMessageBox(this, MessageType.Question, Res.MEM_MainWnd_SerializeFail, res_memoTitle, MessageBoxOption.OK);
                System.Diagnostics.Trace.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Appends the shown memos to another device's memo list and asks the view model to save it
        /// there. It counts what the source will bring, checks that against the target's
        /// MemoMaxCount and MemoCallingTextMaxCount (a value of -1 skips a check), then copies
        /// clones from the last source item back to the first until the budget is used. A failed
        /// check shows a message and leaves the target data untouched.
        /// </summary>
        private void SaveDataToAnotherDevice(IService dstService)
        {
            MemoItems srcdata = this.SourceItems;
            MemoItems dstdata = dstService.GetItems() as MemoItems;
            // Byte lengths are measured in the target's code page, the same one SetTextbox gives
            // the editor.
            System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(dstdata.CopePage);
            int copyLimitByte = dstdata.MemoMaxBytes;
            List<string> copied_strings = new List<string>();
            List<MemoItem> copied_items = new List<MemoItem>();
            int dstTextMemoCount = 0;
            int dstVoiceMemoCount = 0;

            // With MemoMaxBytes of 0 or less nothing is counted here, so the capacity checks below
            // see no incoming memos.
            if (copyLimitByte > 0)
            {
                foreach (MemoItem item in srcdata.Items)
                {
                    if (item.MemoType == MemoEnumType.Normal)
                    {
                        ++dstTextMemoCount;

                        byte[] byteString = encoding.GetBytes(item.Content);

                        // A text memo longer than the target's byte limit is cut into character
                        // pieces that each fit; pieces after the first are collected as new items
                        // with the memo's date and type.
                        if (byteString.Length > copyLimitByte)
                        {
                            int read_start = 0, read_length = 0;
                            string read_line = "";
                            for (int i = 0; i < item.Content.Length; )
                            {
                                read_line = "";

                                // One byte more than the limit is decoded and the last decoded
                                // character dropped, so a character cut at the end of the read is
                                // not kept. Example in a single-byte code page, limit 4, content
                                // "abcdefghij": bytes 0 to 4 decode to "abcde" and "abcd" is kept;
                                // next "efgh"; then only 2 bytes remain, so "ij" is shorter than
                                // the limit and kept whole.
                                read_length = copyLimitByte + 1;
                                if (read_start + read_length > byteString.Length)
                                {
                                    read_length = byteString.Length - read_start;
                                }
                                read_line = encoding.GetString(byteString, read_start, read_length);

                                int available_chars = 0;
                                if (read_length >= copyLimitByte)
                                    available_chars = read_line.Length - 1;
                                else
                                    available_chars = read_line.Length;

                                // A zero would keep the loop from advancing, so at least one
                                // character is taken.
                                if (available_chars == 0)   // Not Available.
                                {
                                    available_chars = 1;
                                }

                                read_line = item.Content.Substring(i, available_chars);
                                if (i != 0)
                                {
                                    MemoItem readitem = new MemoItem();
                                    readitem.Content = read_line;
                                    readitem.CreateDate = item.CreateDate;
                                    readitem.MemoType = item.MemoType;
                                    copied_items.Add(readitem);
                                    copied_strings.Add(read_line);
                                }
                                i += available_chars;
                                // The byte offset advances by the kept piece's encoded length,
                                // keeping it in step with the character index i.
                                read_start += encoding.GetByteCount(read_line);
                            }
                        }
                    }
                    else if (item.MemoType == MemoEnumType.ArrayCallingTextMemo || item.MemoType == MemoEnumType.CallingTextMemo)
                    {
                        // During-call memos count as text memos on a MemoPhoneinfoVersion 2
                        // target; otherwise they go into dstVoiceMemoCount, which the checks below
                        // add to the calling-memo count.
                        if (dstdata.MemoPhoneinfoVersion == 2) // G Memo
                            ++dstTextMemoCount;
                        else
                            ++dstVoiceMemoCount;
                    }
                }
            }

            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;

            int savedTextMemoCount = 0, dstCallingTextMemoCount = 0;

            // Integrated targets share one limit across text and during-call memos. Example on a
            // MemoPhoneinfoVersion 2 target with MemoMaxCount 100: 60 stored text memos plus 10
            // voice and 5 picture memos give 75; bringing 20 text and 6 during-call memos, which
            // count as text on version 2, makes 101, over 100, so nothing is copied.
            if (dstdata.ManageTextMemoIntegrated == true)
            {
                string maxCountMessage = "";
                foreach (MemoItem item in dstdata.Items)
                {
                    if (item.MemoType == MemoEnumType.Normal || item.MemoType == MemoEnumType.CallingTextMemo || item.MemoType == MemoEnumType.ArrayCallingTextMemo)
                    {
                        ++savedTextMemoCount;
                    }
                }

                if (dstdata.MemoPhoneinfoVersion == 2) // G Memo
                {
                    int textMemoCount = savedTextMemoCount;
                    savedTextMemoCount = textMemoCount + dstdata.VoiceMemoCount + dstdata.PictureMemoCount;
                    maxCountMessage = string.Format("{0}메모 갯수가 초과되었습니다. \r\n최대 개수를 확인후 재시도해 주십시요. \r\n최대 개수는 {1}개 입니다. \r\n[현재 메모 수]\r\n문자 : {2}개, 음성: {3}개, 그림: {4}개"
                        , dstService.DisplayName, dstdata.MemoMaxCount, textMemoCount, dstdata.VoiceMemoCount, dstdata.PictureMemoCount);
                }
                else
                {
                    maxCountMessage = string.Format(Res.MEM_MSG_MaxCount, dstdata.MemoMaxCount);
                }

                if (dstdata.MemoMaxCount != -1 && savedTextMemoCount + dstTextMemoCount + dstVoiceMemoCount > dstdata.MemoMaxCount)
                {
                    WrapperMessageBox(this, MessageType.Question, maxCountMessage, Res.MEM_MainWnd_Title, MessageBoxOption.OK);
                    return;
                }
            }
            else
            {
                // Separate limits: stored Normal memos count against MemoMaxCount, and stored
                // during-call memos of the kind matching the target's two-phone mode count against
                // MemoCallingTextMaxCount.
                foreach (MemoItem item in dstdata.Items)
                {
                    if (item.MemoType == MemoEnumType.Normal)
                    {
                        ++savedTextMemoCount;
                    }
                }

                if (dstdata.MemoCallingTextMaxCount != -1)
                {
                    foreach (MemoItem item in dstdata.Items)
                    {
                        if (dstService.TwoPhoneMode != TwoPhoneModeType.Array)
                        {
                            if (item.MemoType == MemoEnumType.CallingTextMemo)
                            {
                                ++dstCallingTextMemoCount;
                            }
                        }
                        else if (item.MemoType == MemoEnumType.ArrayCallingTextMemo)
                        {
                            ++dstCallingTextMemoCount;
                        }
                    }

                    if ((dstdata.MemoMaxCount != -1 && savedTextMemoCount + dstTextMemoCount > dstdata.MemoMaxCount) || (dstCallingTextMemoCount + dstVoiceMemoCount > dstdata.MemoCallingTextMaxCount))
                    {
                        WrapperMessageBox(this, MessageType.Question, string.Format("연결된 기기에 저장 가능한 최대 문자메모수는 {0}개이고 통화중 문자메모수는 {1} 입니다. 더 이상 저장을 할 수 없습니다.", dstdata.MemoMaxCount, dstdata.MemoCallingTextMaxCount), Res.MEM_MainWnd_Title, MessageBoxOption.OK);
                        return;
                    }
                }
                else
                {
                    // Without a calling limit every incoming memo counts against MemoMaxCount; the
                    // progress animation is ended before this message.
                    if (dstdata.MemoMaxCount != -1 && (savedTextMemoCount + dstTextMemoCount + dstVoiceMemoCount > dstdata.MemoMaxCount))
                    {
                        this.EndAnimation();
                        WrapperMessageBox(this, MessageType.Question, string.Format(Res.MEM_MSG_MaxCount, dstdata.MemoMaxCount), Res.MEM_MainWnd_Title, MessageBoxOption.OK);
                        return;
                    }
                }
            }

            // Copy pass for text memos, from the last source item back to the first, so when the
            // budget runs out the earliest-listed memos are left behind. savedTextMemoCount keeps
            // counting up from the stored total and ends the pass at MemoMaxCount. During-call
            // memos are taken in this pass only when the target has no calling limit.
            int MemoLeftCount = dstdata.MemoMaxCount;
            for (int i = srcdata.Items.Count - 1; i >= 0; --i)
            {
                if (MemoLeftCount != -1 && savedTextMemoCount >= MemoLeftCount)
                    break;

                if ( (srcdata.Items[i].MemoType == MemoEnumType.Normal) ||
                    (dstdata.MemoCallingTextMaxCount == -1 &&
                    (srcdata.Items[i].MemoType == MemoEnumType.ArrayCallingTextMemo || srcdata.Items[i].MemoType == MemoEnumType.CallingTextMemo))
                   )
                {
                    savedTextMemoCount++;
                    // The clone gets the target's types: a MemoPhoneinfoVersion 2 target stores
                    // every copied memo as Normal, and a target not in Array mode gets
                    // ArrayCallingTextMemo turned into CallingTextMemo.
                    MemoItem newitem = srcdata.Items[i].Clone() as MemoItem;

                    // The type change is made on the clone, so the shown list keeps its own
                    // types.
                    if (dstdata.MemoPhoneinfoVersion == 2) // G Memo
                    {
                        newitem.MemoType = MemoEnumType.Normal;
                    }
                    else if (newitem.MemoType == MemoEnumType.ArrayCallingTextMemo && dstService.TwoPhoneMode != TwoPhoneModeType.Array)
                    {
                        newitem.MemoType = MemoEnumType.CallingTextMemo;
                    }

                    // Clones are appended after the target's stored memos.
                    dstdata.Items.Add(newitem);
                }
            }

            // Second pass for during-call memos when the target limits them. On an integrated
            // target they continue the shared count against MemoMaxCount; otherwise the count
            // starts from the stored during-call memos and stops at MemoCallingTextMaxCount. These
            // clones keep their source type.
            if (dstdata.MemoCallingTextMaxCount != -1)
            {
                int CallingMemoCount = 0;

                if (dstdata.ManageTextMemoIntegrated == true)
                    CallingMemoCount = savedTextMemoCount;
                else
                {
                    MemoLeftCount = dstdata.MemoCallingTextMaxCount;
                    CallingMemoCount = dstCallingTextMemoCount;
                }

                for (int i = srcdata.Items.Count - 1; i >= 0; --i)
                {
                    if (MemoLeftCount != -1 && CallingMemoCount >= MemoLeftCount)
                        break;

                    if (srcdata.Items[i].MemoType == MemoEnumType.CallingTextMemo || srcdata.Items[i].MemoType == MemoEnumType.ArrayCallingTextMemo)
                    {
                        ++CallingMemoCount;
                        MemoItem newitem = srcdata.Items[i];
                        dstdata.Items.Add(newitem.Clone() as MemoItem);
                    }
                }
            }

            // The merged target list is handed to the view model to be written to dstService.
            viewModel.SaveMemoFile(dstService, dstdata);
        }

        /// <summary>
        /// Asks the selected service to save its data. Without a selection only a message is
        /// shown.
        /// </summary>
        private void ui_btnSaveAs_Click(object sender, RoutedEventArgs e)
        {
            // Also invoked from PreviewKeyDown for Ctrl+Shift+S and from the caption menu with
            // null event args; the body does not read them.
            try
            {
                IService srv = GetSelectedServiceFromComboList();

                if (srv != null)
                {
                    srv.RequestSaveData(srv.GetItems());
                }
                else
                {
                    WrapperMessageBox(this, MessageType.Question, res_selectDevice, res_memoTitle, MessageBoxOption.OK);
                }
            } catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
        }

        /// <summary>
        /// 정렬
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnSort_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton tb = sender as ToggleButton;
            bool IsSortDateUp = tb.IsChecked.Value;

            if (IsSortDateUp == false)
                this.btnSort.ToolTip = Res.SBR_TT_Header3;
            else
                this.btnSort.ToolTip = Res.SBR_TT_Header4;

            Sort(!IsSortDateUp);
        }

        /// <summary>
        /// 인쇄 하기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnPrint_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                if (IsEditMode() == false)
                    return;

                IService srv = GetSelectedServiceFromComboList();

                if (srv != null)
                {
                    // GetSelectedItem leaves out locked memos, and the loop below keeps only text
                    // memo types for the print preview.
                    List<MemoItem> selectedItems = GetSelectedItem();

                    // Find Text Memo Items
                    List<MemoItem> filteredItems = new List<MemoItem>();
                    
                    foreach (MemoItem item in selectedItems)
                    {
                        if (item.MemoType == MemoEnumType.Normal || item.MemoType == MemoEnumType.ArrayCallingTextMemo || item.MemoType == MemoEnumType.CallingTextMemo)
                        {
                            filteredItems.Add(item);
                        }
                    }

                    // Voice Memo can't print.
                    if (filteredItems == null || filteredItems.Count == 0)
                    {
                        // A selection that holds no text memos gets the voice-memo message, while
                        // an empty usable selection, including one made only of locked memos, gets
                        // the select-an-item message.
                        if (selectedItems.Count > 0)
                        {
                            WrapperMessageBox(this, MessageType.Question, Res.MEM_MainWnd_VoiceMemoNotPrint, res_memoTitle, MessageBoxOption.OK);
                        }
                        else
                        {
                            WrapperMessageBox(this, MessageType.Question, Res.MEM_MainWnd_SelectItem, res_memoTitle, MessageBoxOption.OK);
                        }
                        return;
                    }

                    // The preview receives the filtered memos in list order and is shown in a
                    // subframe through WidgetEventAgent.PopupSubFrame.
                    PrintPreviewWindow pw = new PrintPreviewWindow();
                    pw.TableType = EnumTableType.TableMemo;
                    foreach (MemoItem item in filteredItems)
                    {
                        pw.ItemsSource.Add(item);
                    }
                    MessageBoxFrame subframe = new MessageBoxFrame(
                                                pw,
                                                Res.TAB_PrintPreview);
                    WidgetEventAgent.PopupSubFrame(this, subframe, true);
                }
                else
                {
                    WrapperMessageBox(this, MessageType.Question, res_selectDevice, res_memoTitle, MessageBoxOption.OK);
                }
                lbxContent.Focus();
            }
            catch (Exception v)
            {
                // A failure shows the cannot-print message and then the raw stack trace.
                WrapperMessageBox(this, MessageType.Question, res_cannotPrint, res_memoTitle, MessageBoxOption.OK);
                MessageBox.Show(v.StackTrace);
            }
        }

        /// <summary>
        /// 리스트박스 모두선택
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_cmnuSelectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                MenuItem item = (e.Source as MenuItem);
                IService service = GetSelectedServiceFromComboList();
                MemoItems srclist = service.GetItems() as MemoItems;

                if (item.Header.ToString() == Res.TAB_CMenu_SelectAll)
                {
                    if (srclist != null)
                    {
                        foreach (MemoItem medoitem in srclist.Items)
                        {
                            medoitem.IsSelectedAll = true;
                            medoitem.IsUpdate = false;
                        }
                        lbxContent.Items.Refresh();
                        lbxContent.SelectAll();
                    }
                }
                else
                {
                    if (srclist != null)
                    {

                        foreach (MemoItem medoitem in srclist.Items)
                        {
                            medoitem.IsSelectedAll = false;
                            medoitem.IsUpdate = false;
                        }
                        lbxContent.Items.Refresh();
                        lbxContent.UnselectAll();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
        }

        /// <summary>
        /// 리스트박스 보기/편집
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_cmnuEdit_Click(object sender, RoutedEventArgs e)
        {
            MemoItem selectedItem = (MemoItem)lbxContent.SelectedItem;

            if (selectedItem == null)
            {
                WrapperMessageBox(this, MessageType.Question, res_selectItem, res_memoTitle, MessageBoxOption.OK);
                lbxContent.Focus();
                return;
            }

            IService service = GetSelectedServiceFromComboList();
            SetTextBoxServiceDispatch setTextBoxService = new SetTextBoxServiceDispatch(SetTextbox);

            if (!selectedItem.IsLock)
            {
                if (!selectedItem.IsUpdate)
                {
                    CloseAllDetailMemos();
                    if ((selectedItem != null) && (lbxContent.Items != null))
                    {
                        selectedItem.IsUpdate = true;
                        lbxContent.Items.Refresh();
                    }
                }
                Dispatcher.BeginInvoke(DispatcherPriority.Render, setTextBoxService, selectedItem, service);
            }
        }

        /// <summary>
        /// 색상 설정
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_cmnuTextColor_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = e.Source as MenuItem;
            MemoItem selectedItem = GetOpendDetailMemo();
            ListBoxItem listBoxItem = null;
            listBoxItem = (ListBoxItem)lbxContent.ItemContainerGenerator.ContainerFromItem(selectedItem);
            ColorPickButton ColorCtrl = new CalleVex.UI.Controls.ColorPickButton();
            if (menuItem.Header.ToString() == Res.MEM_MainWnd_ColorWhite)       // White
            {
                ColorCtrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "color0") as ColorPickButton;
                ColorCtrl.IsChecked = true;
            }
            else if (menuItem.Header.ToString() == Res.MEM_MainWnd_ColorRed)    // Red
            {
                ColorCtrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "color1") as ColorPickButton;
                ColorCtrl.IsChecked = true;
            }
            else if (menuItem.Header.ToString() == Res.MEM_MainWnd_ColorYellow) // Yellow
            {
                ColorCtrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "color2") as ColorPickButton;
                ColorCtrl.IsChecked = true;
            }
            else if (menuItem.Header.ToString() == Res.MEM_MainWnd_ColorLemon) // Lemon
            {
                ColorCtrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "color3") as ColorPickButton;
                ColorCtrl.IsChecked = true;
            }
            else if (menuItem.Header.ToString() == Res.MEM_MainWnd_ColorYellowgreen) //Yellow Green
            {
                ColorCtrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "color4") as ColorPickButton;
                ColorCtrl.IsChecked = true;
            }
            else if (menuItem.Header.ToString() == Res.MEM_MainWnd_ColorGreen)  // Green
            {
                ColorCtrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "color5") as ColorPickButton;
                ColorCtrl.IsChecked = true;
            }
            else if (menuItem.Header.ToString() == Res.MEM_MainWnd_ColorBlue)  // Blue
            {
                ColorCtrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "color6") as ColorPickButton;
                ColorCtrl.IsChecked = true;
            }
            else if (menuItem.Header.ToString() == Res.MEM_MainWnd_ColorPrussianBlue)  // Prussian Blue
            {
                ColorCtrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "color7") as ColorPickButton;
                ColorCtrl.IsChecked = true;
            }
            else if (menuItem.Header.ToString() == Res.MEM_MainWnd_ColorPurple)  // Purple
            {
                ColorCtrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "color8") as ColorPickButton;
                ColorCtrl.IsChecked = true;
            }

            if (ColorCtrl.Background != null)
                selectedItem.Color = ColorCtrl.Background.ToString();
        }

        /// <summary>
        /// Executed handler of the Delete command bound in SetTextbox: it removes the selected text
        /// of the open memo's editor rather than deleting memos.
        /// </summary>
        private void TextBoxSelectedDelete(object sender, ExecutedRoutedEventArgs args)
        {
            MemoItem selectedItem = GetOpendDetailMemo();
            ListBoxItem listBoxItem = null;
            listBoxItem = (ListBoxItem)lbxContent.ItemContainerGenerator.ContainerFromItem(selectedItem);
            LenTextBox tbxContent = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_tbxMemo") as LenTextBox;
            if (tbxContent != null)
            {
                tbxContent.SelectedText = "";
            }
        }

        /// <summary>
        /// Delete is enabled for the editor only while it has selected text.
        /// </summary>
        private void TextBoxSelected(object sender, CanExecuteRoutedEventArgs args)
        {
            MemoItem selectedItem = GetOpendDetailMemo();
            ListBoxItem listBoxItem = null;
            listBoxItem = (ListBoxItem)lbxContent.ItemContainerGenerator.ContainerFromItem(selectedItem);
            LenTextBox tbxContent = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_tbxMemo") as LenTextBox;
            if (tbxContent != null && tbxContent.SelectionLength > 0)
            {
                args.CanExecute = true;
                return;
            }
            args.CanExecute = false;
        }
        /// <summary>
        /// 삭제
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_cmnuVoiceDelete_Click(object sender, RoutedEventArgs e)
        {
            MemoItem selectedItem = GetOpendDetailMemo();

            IService service = GetSelectedServiceFromComboList();
            MemoItems srclist = service.GetItems() as MemoItems;


            string MemoContent = selectedItem.VisualContent;
            MemoContent = "'" + MemoContent + "'";
            MemoContent = string.Format(res_deleteMemo, MemoContent);

            MessageBoxResult removeMemo = WrapperMessageBox(this, MessageType.Question, MemoContent, res_selectDeleteItemTitle, MessageBoxOption.YesNoCancel);
            if (removeMemo == MessageBoxResult.Yes)
            {
                srclist.Items.Remove(selectedItem);

                MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
                viewModel.IsChanged = true;
                ShowSaveNotice(viewModel);
                viewModel.SetWindowTitle(null);
            }
        }

        /// <summary>
        /// 재생/일시 정지
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_cmnuVoicePlayPause_Click(object sender, RoutedEventArgs e)
        {
            MemoItem selectedItem = GetOpendDetailMemo();
            ListBoxItem listBoxItem = null;
            listBoxItem = (ListBoxItem)lbxContent.ItemContainerGenerator.ContainerFromItem(selectedItem);
            VoiceMemoItemCtrl ctrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_soundPlay") as VoiceMemoItemCtrl;

            ctrl.PlayOrPause();
        }

        /// <summary>
        /// 볼륨 상승
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_cmnuVoiceVolumUp_Click(object sender, RoutedEventArgs e)
        {
            MemoItem selectedItem = GetOpendDetailMemo();
            ListBoxItem listBoxItem = null;
            listBoxItem = (ListBoxItem)lbxContent.ItemContainerGenerator.ContainerFromItem(selectedItem);
            VoiceMemoItemCtrl ctrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_soundPlay") as VoiceMemoItemCtrl;

            ctrl.VolumnControl(0.1);
        }

        /// <summary>
        /// 볼륨 하락
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_cmnuVoiceVolumeDown_Click(object sender, RoutedEventArgs e)
        {
            MemoItem selectedItem = GetOpendDetailMemo();
            ListBoxItem listBoxItem = null;
            listBoxItem = (ListBoxItem)lbxContent.ItemContainerGenerator.ContainerFromItem(selectedItem);
            VoiceMemoItemCtrl ctrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_soundPlay") as VoiceMemoItemCtrl;

            ctrl.VolumnControl(-0.1);
        }

        /// <summary>
        /// 음소거
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_cmnuVoiceMuteOn_Click(object sender, RoutedEventArgs e)
        {
            MemoItem selectedItem = GetOpendDetailMemo();
            ListBoxItem listBoxItem = null;
            listBoxItem = (ListBoxItem)lbxContent.ItemContainerGenerator.ContainerFromItem(selectedItem);
            VoiceMemoItemCtrl ctrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_soundPlay") as VoiceMemoItemCtrl;

            ctrl.VolumnMute();
        }
        #endregion

        #region Utility

        /// <summary>
        /// Keyboard entry point. Global shortcuts come first and need the left Ctrl key
        /// specifically: Ctrl+O opens a file straight through the view model, without the edit-mode
        /// prompt, while Ctrl+Shift+S and Ctrl+P reuse the button handlers with null event args. F9
        /// and F1 are read from the keyboard state rather than e.Key. List keys are handled
        /// afterwards, and only while the list is enabled.
        /// </summary>
        private void MemoMainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;

            if (_isKeyDownProcessing == false)
            {
                _isKeyDownProcessing = true;

                if (Keyboard.IsKeyDown(Key.LeftCtrl) && e.Key == Key.O)
                {
                    viewModel.OpenFileDialog();

                    e.Handled = true;
                }
                else if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftShift) && e.Key == Key.S)
                {
                    ui_btnSaveAs_Click(sender, null);

                    e.Handled = true;
                }
                else if (Keyboard.IsKeyDown(Key.LeftCtrl) && e.Key == Key.P)
                {
                    ui_btnPrint_Click(sender, null);

                    e.Handled = true;
                }
                else if (Keyboard.IsKeyDown(Key.F9))
                {
                    cmnuVersionInfo_Click(sender, null);

                    e.Handled = true;
                }
                else if (Keyboard.IsKeyDown(Key.F1))
                {
                    PopupHelpWindow();

                    e.Handled = true;
                }

                if (lbxContent.IsEnabled)
                {
                    // Only these keys go further, and with no selected memo the handler stops
                    // here.
                    if (e.Key == Key.A || e.Key == Key.V || e.Key == Key.X || e.Key == Key.C || e.Key == Key.Delete || e.Key == Key.Return || e.Key == Key.Space || e.Key == Key.Up || e.Key == Key.Down)
                    {
                        GetSelectedItem();
                        MemoItem tmpItem = (MemoItem)lbxContent.SelectedItem;

                        if (tmpItem == null)
                        {
                            _isKeyDownProcessing = false;
                            return;
                        }

                        // Edit Mode
                        if (_getsEdit.Matches(null, e))
                        {
                            // Return on a closed, unlocked memo opens it the same way the edit
                            // menu does; on an open or locked memo it does nothing here.
                            IService service = GetSelectedServiceFromComboList();
                            SetTextBoxServiceDispatch setTextBoxService = new SetTextBoxServiceDispatch(SetTextbox);

                            if (tmpItem != null && tmpItem.IsUpdate == false && tmpItem.IsLock == false)
                            {
                                CloseAllDetailMemos();
                                if ((tmpItem != null) && (lbxContent.Items != null))
                                {
                                    tmpItem.IsUpdate = true;
                                    lbxContent.Items.Refresh();
                                }
                                Dispatcher.BeginInvoke(DispatcherPriority.Render, setTextBoxService, tmpItem, service);
                            }

                        }
                        // Delete
                        else if (_getsDelete.Matches(null, e)) // Delete
                        {
                            // Delete removes the selection through ItemsDelete unless the selected
                            // memo is open; an open voice memo can still be deleted, while an open
                            // text memo leaves Delete to its editor's bound Delete command.
                            if (tmpItem != null && tmpItem.IsUpdate == false)
                            {
                                ItemsDelete();
                                e.Handled = true;
                            }
                            else if (tmpItem.MemoType == MemoEnumType.Voice || tmpItem.MemoType == MemoEnumType.ArrayVoice)
                            {
                                ItemsDelete();
                                e.Handled = true;
                            }
                        }
                        // SelectAll
                        else if (_getsSelectAll.Matches(null, e))
                        {
                            // Ctrl+A is ignored while an editor is open or the selected memo is
                            // open. Otherwise it toggles from the first memo's IsSelectedAll: a
                            // list whose first memo is marked is cleared, anything else is all
                            // selected.
                            System.Diagnostics.Trace.Write("Ctrl+A");

                            if (_isEditMode)
                            {
                                _isKeyDownProcessing = false;
                                return;
                            }
                            if ((tmpItem != null) && tmpItem.IsUpdate)
                            {
                                _isKeyDownProcessing = false;
                                return;
                            }
                            IService service = GetSelectedServiceFromComboList();
                            MemoItems srclist = service.GetItems() as MemoItems;

                            if (srclist.Items[0].IsSelectedAll)
                            {
                                foreach (MemoItem medoitem in srclist.Items)
                                {
                                    medoitem.IsSelectedAll = false;
                                    medoitem.IsUpdate = false;
                                }
                                lbxContent.Items.Refresh();
                                lbxContent.UnselectAll();
                            }
                            else
                            {
                                foreach (MemoItem medoitem in srclist.Items)
                                {
                                    medoitem.IsSelectedAll = true;
                                    medoitem.IsUpdate = false;
                                }
                                lbxContent.Items.Refresh();
                                lbxContent.SelectAll();
                            }
                        }

                        // PlayPause
                        if ((tmpItem != null) && tmpItem.IsUpdate )
                        {
                            // Space, Up and Down drive the player of an open voice memo: play or
                            // pause, and volume up or down by 0.1. This check runs after the
                            // branches above, independently of them.
                            if ((tmpItem.MemoType == MemoEnumType.ArrayVoice || tmpItem.MemoType == MemoEnumType.Voice))
                            {
                                ListBoxItem listBoxItem = null;
                                listBoxItem = (ListBoxItem)lbxContent.ItemContainerGenerator.ContainerFromItem(tmpItem);
                                VoiceMemoItemCtrl ctrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_soundPlay") as VoiceMemoItemCtrl;

                                if (Keyboard.IsKeyDown(Key.Space))
                                {   
                                    ctrl.PlayOrPause();
                                    e.Handled = true;
                                }
                                else if (Keyboard.IsKeyDown(Key.Up))
                                {
                                    ctrl.VolumnControl(0.1);
                                    e.Handled = true;
                                }
                                else if (Keyboard.IsKeyDown(Key.Down))
                                {
                                    ctrl.VolumnControl(-0.1);
                                    e.Handled = true;
                                }
                            }
                        }
                    }
                }

                // Reached on every path that does not return early, releasing the re-entry guard.
                _isKeyDownProcessing = false;
            }
        }

        /// <summary>
        /// 추가
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnAdd_Click(object sender, RoutedEventArgs e)
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            IService service = GetSelectedServiceFromComboList();

            // SourceItems is loaded from the selected service on first use.
            if( SourceItems == null )
                SourceItems = service.GetItems() as MemoItems;

            SetTextBoxServiceDispatch setTextBoxService = new SetTextBoxServiceDispatch(SetTextbox);

            if (service != null && service is MemoDeviceService)
            {
                if (SourceItems.MemoMaxCount != -1)
                {
                    int newMemocount = 0;

                    // An integrated device counts drafts, text and during-call memos, plus picture
                    // and voice memos on MemoPhoneinfoVersion 2; otherwise only drafts and text
                    // memos count. Example: 7 text memos, 1 draft, 1 picture and 1 voice memo on a
                    // version 2 device give 10, so with MemoMaxCount 10 adding is refused, and the
                    // message reports 8 text memos.
                    if (SourceItems.ManageTextMemoIntegrated == true)
                    {
                        foreach (MemoItem item in SourceItems.Items)
                        {
                            if (item.MemoType == MemoEnumType.Draft || item.MemoType == MemoEnumType.Normal || item.MemoType == MemoEnumType.ArrayCallingTextMemo || item.MemoType == MemoEnumType.CallingTextMemo)
                                ++newMemocount;
                        }

                        if (SourceItems.MemoPhoneinfoVersion == 2) // G Memo
                        {
                            newMemocount += SourceItems.PictureMemoCount + SourceItems.VoiceMemoCount;
                        }

                    }
                    else
                    {
                        foreach (MemoItem item in SourceItems.Items)
                        {
                            if (item.MemoType == MemoEnumType.Draft || item.MemoType == MemoEnumType.Normal)
                                ++newMemocount;
                        }
                    }

                    if (SourceItems.MemoPhoneinfoVersion == 2) // G Memo
                    {
                        int MemoLeftCount = newMemocount - SourceItems.VoiceMemoCount - SourceItems.PictureMemoCount;
                        string maxMemoCountString = string.Format("{0}메모 갯수가 초과되었습니다. \r\n최대 개수를 확인후 재시도해 주십시요. \r\n최대 개수는 {1}개 입니다. \r\n[현재 메모 수]\r\n문자 : {2}개, 음성: {3}개, 그림: {4}개"
                            , SourceItems.ModelName, SourceItems.MemoMaxCount, MemoLeftCount, SourceItems.VoiceMemoCount, SourceItems.PictureMemoCount);

                        if ((SourceItems.MemoMaxCount != -1 && newMemocount >= SourceItems.MemoMaxCount))
                        {
                            WrapperMessageBox(this, MessageType.Question, maxMemoCountString, Res.MEM_MainWnd_Title, MessageBoxOption.OK);
                            return;
                        }
                    }
                    else
                    {
                        if (newMemocount >= SourceItems.MemoMaxCount)
                        {
                            WrapperMessageBox(this, MessageType.Question, string.Format(Res.MEM_MSG_MaxCount, SourceItems.MemoMaxCount), Res.MEM_MainWnd_Title, MessageBoxOption.OK);
                            return;
                        }
                    }
                }
            }

            // Any open editor is closed before the new memo takes the edit state.
            if (SourceItems.Items.Count > 0)
            {
                CloseAllDetailMemos();
            }

            // New memos are flagged IsNew so the cancel button removes them instead of just
            // closing them. CreateDate gets the current time as text right away, while ItemSave
            // stamps OriginalTime once the text is saved.
            MemoItem newItem = new MemoItem();
            newItem.MemoType = MemoEnumType.Normal;
            newItem.IsUpdate = true;
            newItem.IsNew = true;
            newItem.CreateDate = System.DateTime.Now.ToString();
            newItem.Content = "";

            SourceItems.Items.Insert(0, newItem);
            // Rebinds the list to SourceItems.Items before selecting, so the new memo is part of
            // the bound list.
            SetListItemsSource();

            lbxContent.SelectedItem = newItem;
            lbxContent.Items.Refresh();

            lbxContent.ScrollIntoView(lbxContent.SelectedItem);

            viewModel.IsVisibleNoItems();
            // SetTextbox is queued at Render priority, after the refresh, so the new memo's editor
            // container exists when it is looked up.
            Dispatcher.BeginInvoke(DispatcherPriority.Render, setTextBoxService, newItem, service);
        }

        /// <summary>
        /// 삭제
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnDel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ItemsDelete();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
        }

        /// <summary>
        /// Double-click opens a closed, unlocked memo the same way as the edit menu, but passes the
        /// view model's CurrentService rather than the combo selection.
        /// </summary>
        private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            SetTextBoxServiceDispatch setTextBoxService = new SetTextBoxServiceDispatch(SetTextbox);

            MemoItem selectedItem = (((ListBoxItem)sender).Content) as MemoItem;
            if (selectedItem.IsLock)
            {
                return;
            }
            if (!selectedItem.IsUpdate)
            {
                CloseAllDetailMemos();
                if ((selectedItem != null) && (lbxContent.Items != null))
                {
                    selectedItem.IsUpdate = true;
                    lbxContent.Items.Refresh();
                }
                Dispatcher.BeginInvoke(DispatcherPriority.Render, setTextBoxService, selectedItem, viewModel.CurrentService);
            }
        }

        /// <summary>
        /// Completes the opening of a memo once its container exists. For text memo types it sets
        /// the editor's code page and byte limit from the memo list, sets FilterString to a
        /// carriage return, loads the content, binds the Delete command to the editor, and disables
        /// sort, add and delete until LeaveEditMode. Voice memos are only scrolled into view and
        /// focused.
        /// </summary>
        private void SetTextbox(MemoItem item, IService service)
        {
            ListBoxItem listBoxItem = null;
            
            listBoxItem = (ListBoxItem)lbxContent.ItemContainerGenerator.ContainerFromItem(item);
            MemoItems items = service.GetItems() as MemoItems;

            LenTextBox tbxContent = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_tbxMemo") as LenTextBox;
            if (tbxContent != null)
            {
                if (item.MemoType == MemoEnumType.Normal || item.MemoType == MemoEnumType.CallingTextMemo || item.MemoType == MemoEnumType.ArrayCallingTextMemo)
                {
                    tbxContent.CodePage = items.CopePage;
                    tbxContent.MaxBytes = items.MemoMaxBytes;
                    tbxContent.FilterString = "\r";

                    tbxContent.Text = item.Content;
                    tbxContent.Focus();

                    // Routes the Delete command to TextBoxSelectedDelete, with TextBoxSelected
                    // deciding when it may run; a binding is added each time a memo opens.
                    this.CommandBindings.Add(new CommandBinding(
                        ApplicationCommands.Delete,
                        new ExecutedRoutedEventHandler(TextBoxSelectedDelete), new CanExecuteRoutedEventHandler(TextBoxSelected)
                        ));

                    btnSort.IsEnabled = false;
                    btnAdd.IsEnabled = false;
                    btnDelete.IsEnabled = false;

                    _isEditMode = true;
                }
            }
            lbxContent.ScrollIntoView(listBoxItem);
            listBoxItem.Focus();
        }

        /// <summary>
        /// Sort stays disabled while a voice memo plays and is turned back on when playback ends,
        /// if a service is still selected.
        /// </summary>
        private void ctrl_MediaEnded(object sender, RoutedEventArgs e)
        {
            IService service = GetSelectedServiceFromComboList();
            if (service != null)
            {
                btnSort.IsEnabled = true;
            }
        }

        private void ctrl_MediaPlay(object sender, RoutedEventArgs e)
        {
            btnSort.IsEnabled = false;
        }

        /// <summary>
        /// 편집 취소버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            MemoItem selectedItem = GetOpendDetailMemo();
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            IService service = GetSelectedServiceFromComboList();
            MemoItems srclist = SourceItems;


            if (selectedItem.IsNew)
            {
                srclist.Items.Remove(selectedItem);
            }
            else
            {
                selectedItem.IsUpdate = false;
            }
            lbxContent.Items.Refresh();

            viewModel.IsVisibleNoItems();
            LeaveEditMode(srclist.SupportDateTime);

            viewModel.SetWindowTitle(null);
        }

        /// <summary>
        /// Ends edit mode and enables the list buttons again; sort only where the list supports
        /// date and time.
        /// </summary>
        private void LeaveEditMode(bool supportDateTime)
        {
            if (supportDateTime)
            {
                btnSort.IsEnabled = true;
            }
            btnAdd.IsEnabled = true;
            btnDelete.IsEnabled = true;

            _isEditMode = false;
        }
        private void ui_btnItemSave_Click(object sender, RoutedEventArgs e)
        {
            ItemSave();
        }

        /// <summary>
        /// Writes the open editor's text back to its memo and closes the editor. Returns false
        /// without closing when the text is empty and true otherwise; IsEditMode and the item save
        /// button call it.
        /// </summary>
        private bool ItemSave()
        {
            MemoItem selectedItem = GetOpendDetailMemo();
            // Cleared before the empty check. It is restored on failure, so a cancel after a
            // failed save still removes a memo that was never saved.
            bool wasNew = selectedItem.IsNew;
            selectedItem.IsNew = false;

            ListBoxItem listBoxItem = null;
            listBoxItem = (ListBoxItem)lbxContent.ItemContainerGenerator.ContainerFromItem(selectedItem);
            LenTextBox tbxContent = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_tbxMemo") as LenTextBox;

            // An empty editor is refused with a message, and the false result makes IsEditMode
            // stop its caller.
            if (tbxContent.Text == "")
            {
                WrapperMessageBox(this, MessageType.Question, Res.MEM_DetailWnd_EnterContents, res_memoTitle, MessageBoxOption.OK);
                selectedItem.IsNew = wasNew;
                return false;
            }

            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            MemoItems data = SourceItems;

            // The memo's content is compared with the editor text. Only a real change stores the
            // new text, stamps OriginalTime and CreateDate with now, copies SupportDateTime, and
            // marks the memo and the workspace changed; saving unchanged text leaves the
            // timestamps alone.
            if (!(((MemoItem)(listBoxItem.Content)).Content).Equals(tbxContent.Text))
            {
                selectedItem.Content = tbxContent.Text;
                selectedItem.OriginalTime = System.DateTime.Now;
                selectedItem.CreateDate = selectedItem.OriginalTime.ToString();
                selectedItem.SupportCreateDate = data.SupportDateTime;

                viewModel.IsChanged = true;

                selectedItem.IsDataUpdate = true;
            }
            // The notice follows the whole workspace's IsChanged, so earlier unsaved edits keep it
            // visible even when this memo did not change. Devices show the device guide and gate
            // Save As; local files gate Save and show the file notice.
            if (viewModel.CurrentService is MemoDeviceService)
            {
                SetGuideText(viewModel.IsChanged);
                ui_menuSaveAs.IsEnabled = viewModel.IsChanged;
            }
            else    // Local
            {
                btnSave.IsEnabled = viewModel.IsChanged;
                if (viewModel.IsChanged == true)
                {
                    this.ui_btnSaveDeviceNoticePopup.Visibility = Visibility.Collapsed;
                    this.ui_btnSaveNoticePopup.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ui_btnSaveDeviceNoticePopup.Visibility = Visibility.Collapsed;
                    this.ui_btnSaveNoticePopup.Visibility = Visibility.Collapsed;
                }
            }

            // Closing the editor, reselecting and refreshing before LeaveEditMode returns the list
            // to its normal state with this memo selected.
            selectedItem.IsUpdate = false;
            lbxContent.SelectedItem = selectedItem;
            lbxContent.Items.Refresh();

            LeaveEditMode(data.SupportDateTime);

            return true;
        }

        /// <summary>
        /// 데이터 닫기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnDataClose_Click(object sender, RoutedEventArgs e)
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            Button btnClose = (Button)sender;

            if (btnClose == null || btnClose.Tag == null)
            {
                return;
            }

            IService service = (((Button)sender).Tag) as IService;

            if (viewModel.IsChanged == true)
            {
                MessageBoxResult savedResult = viewModel.IsSaveChangedData();
                if (savedResult == MessageBoxResult.Yes)
                {
                    ui_btnSave_Click(sender, e);
                    service.RequestSaveData(service.GetItems());
                    SetGuideText(false);
                }
                else if (savedResult == MessageBoxResult.No)
                {
                    viewModel.RollBackChangedItems();
                }
                else if (savedResult == MessageBoxResult.Cancel || savedResult == MessageBoxResult.None)
                {
                    return;
                }
            }

            // Removing the service also removes its menu entries through
            // Services_CollectionChanged; the first remaining service, if any, becomes current.
            viewModel.Services.Remove(service);
            if (viewModel.Services.Count == 0)
            {
                viewModel.IsVisibleNoItems();
                IsEnableControls();
    
            }
            else
            {
                viewModel.CurrentService = viewModel.Services[0];
            }

            // For a device service, the file at its FilePath is deleted when the view model's
            // items are empty and the file exists.
            if (service is MemoDeviceService)
            {
                if (viewModel.Items != null && viewModel.Items.Items.Count == 0 && File.Exists(service.FilePath))
                    File.Delete(service.FilePath);
            }

            // Remove Lasted Service
            bool isAlone = false;

            // The remembered latest path is cleared when any remaining service's type name is not
            // MemoDeviceService.
            foreach (var svc in viewModel.Services)
            {
                if (svc.GetType().Name != "MemoDeviceService")
                {
                    isAlone = true;
                    break;
                }
            }

            if (isAlone == true)
            {
                RegistryManager.SetLastestSavedFilePath("Memo", "");
            }

            SetFocusToAvailableCtrl();
        }

        /// <summary>
        /// Drags carrying the custom "ToMemoText" format show a move effect and focus the target
        /// editor; the event is marked handled for every format.
        /// </summary>
        private void ui_tbxMemo_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("ToMemoText"))
            {
                e.Effects = DragDropEffects.Move;
                LenTextBox tbx = sender as LenTextBox;
                tbx.Focus();
            }
            e.Handled = true;
        }

        /// <summary>
        /// Drops of "ToMemoText" insert the text at the editor's caret. Example: caret at 3 in
        /// "abcdef" and dropped "XY" give "abcXYdef".
        /// </summary>
        private void ui_tbxMemo_PreviewDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("ToMemoText"))
            {
                string copiedString = e.Data.GetData("ToMemoText").ToString();
                if (copiedString != null)
                {
                    LenTextBox tbx = sender as LenTextBox;

                    int insertPos = tbx.SelectionStart;
                    string text = tbx.Text;

                    tbx.Text = text.Insert(insertPos, copiedString);
                }
            }
        }

        /// <summary>
        /// Adjusts the memo item's context menu before it shows. Entries are told apart by their
        /// localized header text, so a change to those resources changes which entries are
        /// affected. Every entry is first enabled, then entries are disabled for the case at hand.
        /// </summary>
        private void ui_grdlbxItem_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Grid grid = sender as Grid;
            List<MemoItem> items = new List<MemoItem>();

            bool IsVoice = false;
            bool IsLock = false;

            foreach (MemoItem item in lbxContent.SelectedItems)
            {
                if (item.MemoType == MemoEnumType.Voice || item.MemoType == MemoEnumType.ArrayVoice)
                {
                    IsVoice = true;
                    break;
                }
                else if (item.IsLock == true)
                {
                    IsLock = true;
                }
            }

            // lbxContent_SelectionChanged takes locked memos out of the selection, so a right
            // click on a locked memo can leave it empty; the clicked item is then found by walking
            // up the visual tree from the click target.
            if (lbxContent.SelectedItems.Count == 0)
            {
                DependencyObject dep = (DependencyObject)e.OriginalSource;
                while (dep != null && !(dep is ListBoxItem))
                {
                    dep = VisualTreeHelper.GetParent(dep);
                }
                ListBoxItem lbxItem = (ListBoxItem)dep;

                if (lbxItem != null)
                {
                    MemoItem ctlItem = lbxItem.Content as MemoItem;
                    if (ctlItem.IsLock == true)
                    {
                        IsLock = true;
                    }
                }
            }

            foreach (var item in grid.ContextMenu.Items)
            {
                if (item is MenuItem)
                {
                    MenuItem mnuItem = item as MenuItem;
                    mnuItem.IsEnabled = true;
                }
            }

            // Several selected: View/Edit and Add are off, print and mute are off when a voice
            // memo is among them, Select All is off once every memo is selected, and print and
            // delete are off when a locked memo is among them.
            if (lbxContent.SelectedItems.Count > 1)
            {
                foreach (var item in grid.ContextMenu.Items)
                {
                    if (item is MenuItem)
                    {
                        MenuItem mnuItem = item as MenuItem;
                        if (mnuItem.Header.ToString() == Res.MEM_MainWnd_ViewEdit || mnuItem.Header.ToString() == Res.CMN_Add)
                        {
                            mnuItem.IsEnabled = false;
                        }

                        if (IsVoice)
                        {
                            if (mnuItem.Header.ToString() == Res.CMN_Print)
                            {
                                mnuItem.IsEnabled = false;
                            }

                            if (mnuItem.Header.ToString() == Res.MPW_MuteOn || mnuItem.Header.ToString() == Res.MPW_MuteOff)
                            {
                                mnuItem.IsEnabled = false;
                            }
                        }

                        if (mnuItem.Header.ToString() == Res.TAB_CMenu_SelectAll)
                        {
                            if (lbxContent.SelectedItems.Count == lbxContent.Items.Count)
                            {
                                mnuItem.IsEnabled = false;
                            }
                        }
                        if (IsLock)
                        {
                            if (mnuItem.Header.ToString() == Res.CMN_Print || mnuItem.Header.ToString() == Res.CMN_Delete)
                            {
                                mnuItem.IsEnabled = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // One or none selected: Select All is off while editing, a voice memo turns print
                // off and has its mute entry relabeled to match the open player's mute state, and
                // a locked memo turns off print, View/Edit and delete.
                foreach (var item in grid.ContextMenu.Items)
                {
                    if (item is MenuItem)
                    {
                        MenuItem mnuItem = item as MenuItem;

                        if (_isEditMode == true && mnuItem.Header.ToString() == Res.CMN_SelectAll)
                        {
                            mnuItem.IsEnabled = false;
                        }

                        if (IsVoice)
                        {
                            if (mnuItem.Header.ToString() == Res.CMN_Print)
                            {
                                mnuItem.IsEnabled = false;
                            }

                            VoiceMemoItemCtrl ctrl = GetVoiceMemoCtrl();
                            if (ctrl != null)
                            {
                                if (ctrl.IsMute)
                                {
                                    if (mnuItem.Header.ToString() == Res.MPW_Tooltip_MuteOn)
                                    {
                                        mnuItem.Header = Res.MPW_Tooltip_MuteOff;
                                    }
                                }
                                else
                                {
                                    if (mnuItem.Header.ToString() == Res.MPW_Tooltip_MuteOff)
                                    {
                                        mnuItem.Header = Res.MPW_Tooltip_MuteOn;
                                    }
                                }
                            }
                        }

                        if (IsLock)
                        {
                            if (mnuItem.Header.ToString() == Res.CMN_Print || mnuItem.Header.ToString() == Res.MEM_MainWnd_ViewEdit || mnuItem.Header.ToString() == Res.CMN_Delete)
                            {
                                mnuItem.IsEnabled = false;
                            }
                        }
                    }
                }
            }
        }

        #endregion Utility Method
        #region Method

        /// <summary>
        /// Wires the parent menus rather than each entry, so clicks on their entries reach
        /// ui_menuItem_Click and menuSaveAs_Click by bubbling.
        /// </summary>
        private void InitControls()
        {
            mnuOpen.Click += new RoutedEventHandler(ui_menuItem_Click);
            ui_InitialMenuOpen.Click += new RoutedEventHandler(ui_menuItem_Click);
            menuSaveAs.Click += new RoutedEventHandler(menuSaveAs_Click);
            lbxContent.SelectionChanged += new SelectionChangedEventHandler(lbxContent_SelectionChanged);
            SaveAsItemsSource.CollectionChanged += new NotifyCollectionChangedEventHandler(SaveAsItemsSource_CollectionChanged);

            ctNonPopupSaveAs = this.TryFindResource("nonPopupSaveAs") as ControlTemplate;
            ctPopupSaveAs = this.TryFindResource("popupSaveAs") as ControlTemplate;
        }

        /// <summary>
        /// Chooses the Save As button's form from the target count. No target disables it, selects
        /// the popup template and drops the direct-click handler; one target, or more than one
        /// device service, goes to MemoDeviceSaveAsClick; anything else goes to
        /// MemoLocalSaveAsClick.
        /// </summary>
        private void SaveAsItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int deviceCount = 0;
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            deviceCount = CountingMemoDeviceServie(viewModel.Services);

            if (SaveAsItemsSource.Count == 0)
            {
                if (ui_menuSaveAs.IsEnabled)
                {
                    ui_menuSaveAs.IsEnabled = false;
                }

                if (ctPopupSaveAs != null && !menuSaveAs.Template.Equals(ctPopupSaveAs))
                {
                    menuSaveAs.Template = ctPopupSaveAs;
                }

                ui_menuSaveAs.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(ui_menuSaveAs_PreviewMouseLeftButtonUp);
                return;
            }

            if (SaveAsItemsSource.Count == 1 || deviceCount > 1)
            {
                MemoDeviceSaveAsClick();
                return;
            }

            MemoLocalSaveAsClick();
        }

        /// <summary>
        /// Direct Save As: with one target its service is put in menuSaveAs.Tag, with several the
        /// combo selection is used, and Click is raised on menuSaveAs itself so menuSaveAs_Click
        /// sees menuSaveAs as OriginalSource carrying that Tag.
        /// </summary>
        private void ui_menuSaveAs_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SaveAsItemsSource.Count == 1)
            {
                menuSaveAs.Tag = SaveAsItemsSource[0].Tag;
                menuSaveAs.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
                return;
            }

            menuSaveAs.Tag = GetSelectedServiceFromComboList();
            menuSaveAs.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
        }

        /// <summary>
        /// Popup form: the button is enabled when at least one device service exists, the popup
        /// template is applied, and the direct-click handler is removed.
        /// </summary>
        public void MemoLocalSaveAsClick()
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            int deviceCount = CountingMemoDeviceServie(viewModel.Services);

            if (!ui_menuSaveAs.IsEnabled && deviceCount > 0)
            {
                ui_menuSaveAs.IsEnabled = true;
            }

            if (ctPopupSaveAs != null && !menuSaveAs.Template.Equals(ctPopupSaveAs))
            {
                menuSaveAs.Template = ctPopupSaveAs;
            }

            ui_menuSaveAs.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(ui_menuSaveAs_PreviewMouseLeftButtonUp);
        }

        /// <summary>
        /// Non-popup form with direct click. The handler is removed before it is added, so it stays
        /// attached once however often this runs; removing a handler that is not attached does
        /// nothing.
        /// </summary>
        public void MemoDeviceSaveAsClick()
        {
            if (!ui_menuSaveAs.IsEnabled)
            {
                ui_menuSaveAs.IsEnabled = true;
            }

            if (ctNonPopupSaveAs != null && !menuSaveAs.Template.Equals(ctNonPopupSaveAs))
            {
                menuSaveAs.Template = ctNonPopupSaveAs;
            }

            ui_menuSaveAs.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(ui_menuSaveAs_PreviewMouseLeftButtonUp);
            ui_menuSaveAs.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(ui_menuSaveAs_PreviewMouseLeftButtonUp);
        }

        /// <summary>
        /// Counts the MemoDeviceService entries; a null or empty collection gives 0.
        /// </summary>
        public int CountingMemoDeviceServie(ObservableCollection<IService> services)
        {
            int count = 0;

            if (services == null || services.Count == 0)
            {
                return 0;
            }

            foreach (IService service in services)
            {
                if (service is MemoDeviceService)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Print and Delete follow whether anything is selected. Locked memos are then taken out of
        /// the selection; they are gathered first because SelectedItems cannot be changed while it
        /// is enumerated, and each removal raises SelectionChanged again, where no locked memo is
        /// left.
        /// </summary>
        private void lbxContent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lbxContent.SelectedIndex == -1)
            {
                btnPrint.IsEnabled = false;
                btnDelete.IsEnabled = false;
                return;
            }

            btnPrint.IsEnabled = true;
            btnDelete.IsEnabled = true;

            if (lbxContent.SelectedItems == null)
            {
                return;
            }

            MemoItems lockedItems = new MemoItems();
            foreach (MemoItem item in lbxContent.SelectedItems)
            {
                if (item.IsLock)
                {
                    lockedItems.Items.Add(item);
                }
            }

            foreach (MemoItem item in lockedItems.Items)
            {
                lbxContent.SelectedItems.Remove(item);
            }
        }

        private bool CompareConnection(IDeviceConnection newConnection, IDeviceConnection oldConnetion)
        {
            if (newConnection.ConnectionMode == oldConnetion.ConnectionMode &&
                newConnection.DeviceConnectionID == oldConnetion.DeviceConnectionID &&
                newConnection.DeviceDisplayName == oldConnetion.DeviceDisplayName &&
                newConnection.Drive == oldConnetion.Drive &&
                newConnection.OpenState == oldConnetion.OpenState &&
                object.ReferenceEquals(newConnection.Parent, oldConnetion.Parent) &&
                newConnection.TypeOfDevice == oldConnetion.TypeOfDevice)
            {
                return true;
            }

            return false;
        }

        private void devInfo_ChangedMemoCount(object sender, EventArgs e)
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            viewModel.SetWindowTitle(null);
        }

        private void RemoveServiceList(IService service)
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            viewModel.Services.Remove(service);
        }

        /// <summary>
        /// Returns the view model's combo selection, or null when DataContext is not a
        /// MemoWorkSpaceViewModel or has no Services; IsEnableControls relies on this null for its
        /// no-service case.
        /// </summary>
        private IService GetSelectedServiceFromComboList()
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            if (viewModel != null && viewModel.Services != null)
            {
                return viewModel.GetSelectedItemFromComboList();
            }
            return null;
        }

        private void SetItemsSource()
        {
            IService service = GetSelectedServiceFromComboList();
            SourceItems = service.GetItems() as MemoItems;
        }

        /// <summary>
        /// Binds the list to SourceItems.Items, which must be set, and refreshes the window title.
        /// </summary>
        private void SetListItemsSource()
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            lbxContent.ItemsSource = SourceItems.Items;
            viewModel.SetWindowTitle(null);
        }

        /// <summary>
        /// Binds the list to the given memos and sorts by date. Sort works on SourceItems, not on
        /// the argument, and loads SourceItems from the selected service when it is still null.
        /// </summary>
        public void SetListItemsSource(MemoItems memoItems)
        {
            lbxContent.ItemsSource = memoItems.Items;
            Sort(true);
        }

        private bool IsValidDevice(IDeviceConnection connection)
        {
            try
            {
                return connection.CheckSupportApp(29);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Deletes the selected, unlocked memos after one confirmation. Text memo types are
        /// eligible; call recordings and voice memos can be deleted only from a local file, and one
        /// of them selected on a device stops the whole delete with a warning. Other memo types are
        /// skipped.
        /// </summary>
        private void ItemsDelete()
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            IService service = GetSelectedServiceFromComboList();

            if (service == null)
            {
                return;
            }

            List<MemoItem> deleteItems = new List<MemoItem>();
            foreach (MemoItem item in lbxContent.ItemsSource)
            {
                if (lbxContent.SelectedItems.IndexOf(item) >= 0 && !item.IsLock)
                {
                    if (item.MemoType == MemoEnumType.Normal || item.MemoType == MemoEnumType.CallingTextMemo || item.MemoType == MemoEnumType.ArrayCallingTextMemo)
                    {
                        deleteItems.Add(item);
                    }
                    else if (item.MemoType == MemoEnumType.CallRecord || item.MemoType == MemoEnumType.Voice || item.MemoType == MemoEnumType.ArrayVoice)
                    {
                        if (service is MemoDeviceService)
                        {
                            WrapperMessageBox(this, MessageType.Warning, "Kies에서는 단말의 음성메모를 삭제할수 없습니다", res_selectDeleteItemTitle, MessageBoxOption.OK);
                            return;
                        }
                        deleteItems.Add(item);
                    }
                }
            }

            string message = "";
            // Question text: a count for several memos; for one, its VisualContent without line
            // breaks, cut to 80 characters plus "..." and quoted. A 100-character memo thus shows
            // its first 80 characters followed by "...".
            if (deleteItems.Count > 1)
            {
                message = deleteItems.Count.ToString();
                message = string.Format(res_deleteMemos, message);
            }
            else if (deleteItems.Count == 1)
            {
                message = deleteItems[0].VisualContent;
                message = message.Replace("\n", "");
                message = message.Replace("\r", "");
                if (message.Length > 80)
                {
                    message = message.Substring(0, 80);
                    message += "...";
                }
                message = "'" + message + "'";
                message = string.Format(res_deleteMemo, message);
            }
            else
            {
                WrapperMessageBox(this, MessageType.Warning, res_selectDeleteItem, res_selectDeleteItemTitle, MessageBoxOption.OK);
                return;
            }

            MessageBoxResult removeMemo = WrapperMessageBox(this, MessageType.Question, message, res_selectDeleteItemTitle, MessageBoxOption.YesNoCancel);
            if (removeMemo == MessageBoxResult.Yes)
            {
                // Memos are removed from SourceItems, the view model's Items is pointed at it
                // afterwards, the edit state is reset and Add enabled again.
                foreach (MemoItem item in deleteItems)
                {
                    SourceItems.Items.Remove(item);
                    viewModel.IsChanged = true;
                }

                ShowSaveNotice(viewModel);

                _isEditMode = false;
                btnAdd.IsEnabled = true;
                viewModel.Items = SourceItems;
                viewModel.SetWindowTitle(null);
            }
        }

        /// <summary>
        /// Sets every editing control from the selected service and the view model state. No
        /// service disables everything and hides the save guide and lock view. A not-supported or
        /// locked state disables everything and shows the matching panel. Otherwise, unless the
        /// progress spinner is showing, the list and buttons are enabled; while it shows nothing
        /// changes, so StartAnimation's disabled state stays until EndAnimation hides it.
        /// </summary>
        public void IsEnableControls()
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            IService service = GetSelectedServiceFromComboList();

            if (service == null)
            {
                lbxContent.IsEnabled = false;
                btnSave.IsEnabled = false;
                ui_menuSaveAs.IsEnabled = false;
                btnPrint.IsEnabled = false;
                btnAdd.IsEnabled = false;
                btnDelete.IsEnabled = false;
                btnSort.IsEnabled = false;
                SetGuideText(false);
                ui_pimsPrivacyLockView.Visibility = Visibility.Collapsed;
                return;
            }

            if (ui_notSupportMode.Visibility == Visibility.Visible || viewModel.State == ServiceState.NotSupported || viewModel.State == ServiceState.Locked)
            {
                lbxContent.IsEnabled = false;
                btnSave.IsEnabled = false;
                ui_menuSaveAs.IsEnabled = false;
                btnPrint.IsEnabled = false;
                btnAdd.IsEnabled = false;
                btnDelete.IsEnabled = false;
                btnSort.IsEnabled = false;

                // With a Loaded state the not-supported panel is already visible, and only the
                // model name is refreshed.
                if (viewModel.State == ServiceState.Loaded)
                {
                    ui_tbkModelName.Text = viewModel.CurrentService.DisplayName;
                }
                else if (viewModel.State == ServiceState.NotSupported)
                {
                    ui_tbkModelName.Text = viewModel.CurrentService.LongDisplayName;
                    ui_tbkNotsupport.Text = string.Format(Res.CMN_NotSupportDevice, Res.MEM_MainWnd_Title);
                    ui_grdBottom.Visibility = Visibility.Collapsed;
                }
                else if (viewModel.State == ServiceState.Locked)
                {
                    lbxContent.Visibility = Visibility.Collapsed;
                    ui_pimsPrivacyLockView.Visibility = Visibility.Visible;
                    ui_grdBottom.Visibility = Visibility.Collapsed;
                }
            }
            else if (ui_spnProgressBar.Visibility != Visibility.Visible)
            {
                lbxContent.IsEnabled = true;

                if (viewModel.State != ServiceState.Locked)
                {
                    lbxContent.Visibility = Visibility.Visible;
                    ui_pimsPrivacyLockView.Visibility = Visibility.Collapsed;
                    ui_grdBottom.Visibility = Visibility.Visible;
                }

                if (viewModel.State != ServiceState.NotSupported)
                {
                    ui_grdBottom.Visibility = Visibility.Visible;
                }

                // Save on a device is enabled whenever the view model holds memos, while Save As
                // follows IsChanged; a local file enables Save only with changes. Print is left to
                // lbxContent_SelectionChanged, and sort needs a loaded service whose memo list
                // supports date and time.
                btnSave.IsEnabled = false;
                if (service is MemoDeviceService)
                {
                    ui_menuSaveAs.IsEnabled = viewModel.IsChanged;
                    if (viewModel.Items.Items.Count > 0)
                    {
                        btnSave.IsEnabled = true;
                    }
                }
                else
                {
                    btnSave.IsEnabled = viewModel.IsChanged;
                }

                btnAdd.IsEnabled = true;
                btnDelete.IsEnabled = true;

                if (service.State == ServiceState.Loaded && (service.GetItems() as MemoItems).SupportDateTime)
                {
                    btnSort.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Also locks New, Open and the device combo, which EndAnimation turns back on.
        /// </summary>
        public void DisabledControls()
        {
            lbxContent.IsEnabled = false;
            btnSave.IsEnabled = false;
            ui_menuSaveAs.IsEnabled = false;
            btnPrint.IsEnabled = false;
            btnAdd.IsEnabled = false;
            btnDelete.IsEnabled = false;
            btnSort.IsEnabled = false;
            btnNew.IsEnabled = false;
            mnuOpen.IsEnabled = false;
            cbbDeviceList.IsEnabled = false;
        }

        /// <summary>
        /// Shows the progress panel with the given message and disables all controls. The loading
        /// image tells device loads from file loads by viewModel.IsDevice.
        /// </summary>
        public void StartAnimation(string message)
        {
            if (tbkNoItems.Visibility == Visibility.Visible)
            {
                tbkNoItems.Visibility = Visibility.Collapsed;
            }

            ui_notSupportMode.Visibility = Visibility.Collapsed;
            ui_pimsPrivacyLockView.Visibility = Visibility.Collapsed;
            ui_spnProgressBar.Visibility = Visibility.Visible;
            ui_tbkModelInfo.Text = message;
            ui_pgbImporting.IsIndeterminate = true;

            DisabledControls();

            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            IService service = viewModel.CurrentService;
            if (viewModel != null && service != null && viewModel.IsDevice)
            {
                ui_imgLoadingDevice.Visibility = Visibility.Visible;
                ui_imgLoadingFile.Visibility = Visibility.Collapsed;
                return;
            }

            ui_imgLoadingDevice.Visibility = Visibility.Collapsed;
            ui_imgLoadingFile.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Variant for saving or importing: the progress caption says which, and the loading images
        /// are left as they are.
        /// </summary>
        public void StartAnimation(string message, bool isSave)
        {
            if (tbkNoItems.Visibility == Visibility.Visible)
            {
                tbkNoItems.Visibility = Visibility.Collapsed;
            }

            ui_notSupportMode.Visibility = Visibility.Collapsed;
            ui_pimsPrivacyLockView.Visibility = Visibility.Collapsed;
            ui_spnProgressBar.Visibility = Visibility.Visible;

            if (isSave)
            {
                ui_tbkProgressBar.Text = string.Format(Res.MEM_SavingData, res_memoTitle);
            }
            else
            {
                ui_tbkProgressBar.Text = Res.MEM_Message_Importing_Memo;
            }

            ui_tbkModelInfo.Text = message;
            ui_pgbImporting.IsIndeterminate = true;

            DisabledControls();
        }

        /// <summary>
        /// The spinner is collapsed before IsEnableControls runs, since that method leaves controls
        /// untouched while the spinner is visible. Afterwards New and Open come back, the device
        /// combo returns when services exist, and the save guide is hidden when nothing changed;
        /// with changes, Save is enabled for services without SupportImageIcon.
        /// </summary>
        public void EndAnimation()
        {
            ui_spnProgressBar.Visibility = Visibility.Collapsed;
            ui_pgbImporting.IsIndeterminate = false;

            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            viewModel.IsVisibleNoItems();
            IsEnableControls();

            btnNew.IsEnabled = true;
            mnuOpen.IsEnabled = true;

            if (viewModel.Services.Count > 0)
            {
                cbbDeviceList.IsEnabled = true;
            }

            IService service = viewModel.CurrentService;
            if (service != null)
            {
                if (!viewModel.IsChanged)
                {
                    SetGuideText(false);
                    return;
                }

                if (!service.SupportImageIcon)
                {
                    btnSave.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Shows the save notice of the current service: the device notice for a phone, the file
        /// notice for a local file.
        /// </summary>
        private void ShowSaveNotice(MemoWorkSpaceViewModel viewModel)
        {
            if (viewModel.CurrentService is MemoDeviceService)
            {
                SetGuideText(true);
            }
            else
            {
                ui_btnSaveDeviceNoticePopup.Visibility = Visibility.Collapsed;
                ui_btnSaveNoticePopup.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// True shows the device save notice and hides the file one; false hides both. The file
        /// notice is shown by ShowSaveNotice and ItemSave.
        /// </summary>
        public void SetGuideText(bool value)
        {
            if (value)
            {
                ui_btnSaveDeviceNoticePopup.Visibility = Visibility.Visible;
                ui_btnSaveNoticePopup.Visibility = Visibility.Collapsed;
                return;
            }

            ui_btnSaveDeviceNoticePopup.Visibility = Visibility.Collapsed;
            ui_btnSaveNoticePopup.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Asks the widget manager for this widget's easy guide by a fixed namespace;
        /// OnOpenEasyGuide does the same using the assembly name.
        /// </summary>
        private void PopupHelpWindow()
        {
            PopupEasyGuideArgs args = new PopupEasyGuideArgs();
            args.WidgetNamespace = "CalleVex.Widget.Memo";
            args.EventName = WidgetEventName.PopupEasyGuide;
            args.Destination = WidgetEventDestination.Manager;
            WidgetEventAgent.CallEvent(this, args);
        }

        /// <summary>
        /// Puts keyboard focus on the list when it is enabled, otherwise on the New button.
        /// </summary>
        private void SetFocusToAvailableCtrl()
        {
            if (lbxContent.IsEnabled)
            {
                lbxContent.Focus();
                return;
            }

            btnNew.Focus();
        }

        /// <summary>
        /// Message boxes routed through here return focus to the list or the New button after they
        /// close.
        /// </summary>
        private MessageBoxResult WrapperMessageBox(object owner, MessageType type, string message, string title, MessageBoxOption option)
        {
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(owner, type, message, title, option);
            SetFocusToAvailableCtrl();
            return result;
        }

        /// <summary>
        /// res_wanaClose is formatted once here with the memo title.
        /// </summary>
        private void ApplyResource()
        {
            res_mycomputer = Res.SCH_MainWnd_MyComputer;
            res_notSuppotedModel = Res.MEM_MainWnd_NotSupportModel;
            res_memoTitle = Res.MEM_MainWnd_Title;
            res_memoCountTitle = Res.MEM_MainWnd_CountTitle;
            res_selectDeleteItem = Res.MEM_MainWnd_SelectDeleteItem;
            res_selectDeleteItemTitle = Res.MEM_MainWnd_SelectDeleteItemTitle;
            res_deleteMemo = Res.MEM_MainWnd_DeleteMemo;
            res_deleteMemos = Res.MEM_MainWnd_DeleteMemos;
            res_isnotHelp = Res.MEM_MainWnd_NotHelp;
            res_openFile = Res.CMN_Open;
            res_saveAsFile = Res.CMN_SaveAs;
            res_print = Res.CMN_Print;
            res_help = Res.CMN_Help;
            res_versionInfo = Res.CMN_VersionInfo;
            res_wantSave = Res.MEM_MainWnd_WannaSave;
            res_saveMemo = Res.MEM_MainWnd_SaveMemo;
            res_selectDevice = Res.MEM_MainWnd_SelectDevice;
            res_cannotPrint = Res.MEM_MainWnd_CannotPrint;
            res_selectItem = Res.MEM_MainWnd_SelectItem;
            res_wannaDisconnect = Res.MEM_MainWnd_WannaDisconnect;
            res_wanaClose = string.Format(Res.MEM_WannaClose, Res.MEM_MainWnd_Title);
            res_notCopiedItems = Res.MEM_IsNotCopiedItems;
        }

        /// <summary>
        /// Detaches the list handlers attached in InitControls and MemoMainWindow_Loaded.
        /// </summary>
        private void ClearLoadedEvent()
        {
            lbxContent.SelectionChanged -= new SelectionChangedEventHandler(lbxContent_SelectionChanged);
            lbxContent.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(lbxContent_PreviewMouseLeftButtonUp);
            lbxContent.ContextMenuClosing -= new ContextMenuEventHandler(lbxContent_ContextMenuClosing);
            lbxContent.ContextMenuOpening -= new ContextMenuEventHandler(lbxContent_ContextMenuOpening);
        }

        /// <summary>
        /// Detaches the list, frame and keyboard handlers so this control stops reacting after a
        /// close, then, when it exists, deletes the temporary voice memo folder under the user's
        /// documents folder through a file service job.
        /// </summary>
        private void ClearEvent()
        {
            System.Diagnostics.Trace.WriteLine("[Memo] MemoMainWindow_Unloaded enter");

            ClearLoadedEvent();

            var subFrame = (CalleVex.UI.Controls.SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
            {
                subFrame.PopupCaptionContextMenu -= new RoutedEventHandler(OnPopupCaptionContextMenu);
                subFrame.PreviewClose -= new FeedbackEventHandler(subFrame_PreviewClose);
            }

            this.PreviewKeyDown -= new KeyEventHandler(MemoMainWindow_PreviewKeyDown);

            string voiceMemoTempPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Temp\\VoiceMemo\\";
            if (Directory.Exists(voiceMemoTempPath))
            {
                IFileSystemObject_ fileObject = FileService_.GetFileSystemObject((IDeviceConnection)null, voiceMemoTempPath);
                IFileJob_ fileJob = new FileJob_();
                fileObject.Delete(ref fileJob);
                fileJob.Begin();
            }
        }

        private bool IsCheckedItem()
        {
            bool isChecked = false;
            foreach (MemoItem item in lbxContent.ItemsSource)
            {
                if (item.IsChecked)
                {
                    isChecked = true;
                    break;
                }
            }
            return isChecked;
        }

        /// <summary>
        /// Returns only unlocked memos that are selected, in list order.
        /// </summary>
        private List<MemoItem> GetSelectedItem()
        {
            List<MemoItem> selectedItems = new List<MemoItem>();
            foreach (MemoItem item in lbxContent.ItemsSource)
            {
                if (lbxContent.SelectedItems.IndexOf(item) >= 0 && !item.IsLock)
                {
                    selectedItems.Add(item);
                }
            }
            return selectedItems;
        }

        private void CloseMemoDetailWindow()
        {
            MemoWidgetEventArgs args = new MemoWidgetEventArgs();
            args.Destination = WidgetEventDestination.MemoWidget;
            args.EventName = WidgetEventName.CloseMemoDetailWindow;
            WidgetEventAgent.CallEvent(this, args);
        }

        private void CloseMemoMainWindow()
        {
        }

        /// <summary>
        /// Closes every open editor by clearing IsUpdate on all memos of SourceItems; the list must
        /// be refreshed afterwards for this to show, which the callers do.
        /// </summary>
        private void CloseAllDetailMemos()
        {
            GetSelectedServiceFromComboList();

            if (SourceItems != null && SourceItems.Items.Count > 0)
            {
                foreach (MemoItem item in SourceItems.Items)
                {
                    item.IsUpdate = false;
                }
            }
        }

        /// <summary>
        /// Returns the first memo with IsUpdate set, or null when none is open; openings close the
        /// others first, so normally there is at most one.
        /// </summary>
        private MemoItem GetOpendDetailMemo()
        {
            foreach (MemoItem item in SourceItems.Items)
            {
                if (item.IsUpdate)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the voice player inside the open memo's container, or null when none is found.
        /// </summary>
        private VoiceMemoItemCtrl GetVoiceMemoCtrl()
        {
            MemoItem selectedItem = GetOpendDetailMemo();
            ListBoxItem listBoxItem = null;
            listBoxItem = (ListBoxItem)lbxContent.ItemContainerGenerator.ContainerFromItem(selectedItem);
            VoiceMemoItemCtrl ctrl = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_soundPlay") as VoiceMemoItemCtrl;
            return ctrl;
        }

        /// <summary>
        /// Reorders SourceItems in place. With true it orders by OriginalTime. With false it groups
        /// by type: text and drafts first, then during-call memos, then voice memos, then all other
        /// types, each group keeping its current relative order.
        /// </summary>
        private void Sort(bool isSortDate)
        {
            IService service = GetSelectedServiceFromComboList();
            if (SourceItems == null)
            {
                SourceItems = service.GetItems() as MemoItems;
            }

            // Date order is an exchange pass over every pair (i, j), swapping when item i is newer
            // than item j, which leaves the newest first. Example: times 1, 3, 2 become 3, 1, 2 at
            // i = 1 and 3, 2, 1 at i = 2. A memo whose OriginalTime year is 1 or less ends the
            // sort at once, keeping any swaps already made.
            if (isSortDate)
            {
                for (int i = 0; i < SourceItems.Items.Count; i++)
                {
                    for (int j = 0; j < SourceItems.Items.Count; j++)
                    {
                        if (SourceItems.Items[i].OriginalTime.Year <= 1 || SourceItems.Items[j].OriginalTime.Year <= 1)
                        {
                            return;
                        }

                        if (SourceItems.Items[i].OriginalTime > SourceItems.Items[j].OriginalTime)
                        {
                            MemoItem tmpItem = SourceItems.Items[j];
                            SourceItems.Items[j] = SourceItems.Items[i];
                            SourceItems.Items[i] = tmpItem;
                        }
                    }
                }
                return;
            }

            // Type order copies the list first, then writes each group back from index 0. The last
            // group takes every type not named before, so each memo is written back once and the
            // count is unchanged.
            int index = 0;
            MemoItems tmpItems = new MemoItems();
            foreach (MemoItem item in SourceItems.Items)
            {
                tmpItems.Items.Add(item);
            }

            foreach (MemoItem item in tmpItems.Items)
            {
                if (item.MemoType == MemoEnumType.Normal || item.MemoType == MemoEnumType.Draft)
                {
                    SourceItems.Items[index++] = item;
                }
            }

            foreach (MemoItem item in tmpItems.Items)
            {
                if (item.MemoType == MemoEnumType.ArrayCallingTextMemo || item.MemoType == MemoEnumType.CallingTextMemo)
                {
                    SourceItems.Items[index++] = item;
                }
            }

            foreach (MemoItem item in tmpItems.Items)
            {
                if (item.MemoType == MemoEnumType.Voice || item.MemoType == MemoEnumType.ArrayVoice)
                {
                    SourceItems.Items[index++] = item;
                }
            }

            foreach (MemoItem item in tmpItems.Items)
            {
                if (!(item.MemoType == MemoEnumType.Normal || item.MemoType == MemoEnumType.Draft ||
                    item.MemoType == MemoEnumType.ArrayCallingTextMemo || item.MemoType == MemoEnumType.CallingTextMemo ||
                    item.MemoType == MemoEnumType.Voice || item.MemoType == MemoEnumType.ArrayVoice))
                {
                    SourceItems.Items[index++] = item;
                }
            }
        }

        private IService GetItemByDeviceServiceID(int nID)
        {
            MemoWorkSpaceViewModel viewModel = this.DataContext as MemoWorkSpaceViewModel;
            foreach (IService service in viewModel.Services)
            {
                if (service.DeviceConnectionID == nID)
                {
                    return service;
                }
            }
            return null;
        }

        private void LoadLastestSavedFile()
        {
            string path = RegistryManager.GetLastestSavedFilePath("Memo");
            if (path != null && path.Length != 0)
            {
                File.Exists(path);
            }
        }

        #region Device Control
        /// <summary>
        /// Stretches the combo's content presenter so the selected entry fills the box width.
        /// </summary>
        private void cbbDeviceList_Loaded(object sender, RoutedEventArgs e)
        {
            ContentPresenter cp = VisualTreeSearch.GetDescendantByType(sender as ComboBox, typeof(ContentPresenter)) as ContentPresenter;
            if (cp != null)
            {
                cp.HorizontalAlignment = HorizontalAlignment.Stretch;
            }
        }

        private MessageBoxResult PopSecurityWindow(IDeviceConnection connection, IPrivacyLock privacylock)
        {
            DeviceSecurityWindow securityWindow = new DeviceSecurityWindow(connection, SecureMode.PrivacyLock, privacylock);
            SubFrame subSecurityFrame = new MessageBoxFrame(
                securityWindow,
                connection.ModelName);
            securityWindow.SubFrameInstance = subSecurityFrame;
            WidgetEventAgent.PopupSubFrame(this, subSecurityFrame, true);
            return securityWindow.MsgBoxResult;
        }


        #endregion

        #region Unlocked

        private void ui_pimsPrivacyLockView_Unlocked(object sender, EventArgs e)
        {
        }
        #endregion


        #region Popup Help Window
        
        private void ui_btnPopupGuide_Click(object sender, RoutedEventArgs e)
        {
            OnOpenEasyGuide();
        }

        /// <summary>
        /// Runs synchronously on the application dispatcher, so it can be called from any thread;
        /// the widget is named by its assembly name.
        /// </summary>
        public void OnOpenEasyGuide()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                string widgetName = System.Reflection.Assembly.GetAssembly(this.GetType()).GetName().Name;

                PopupEasyGuideArgs args = new PopupEasyGuideArgs();
                args.WidgetNamespace = widgetName;
                args.EventName = WidgetEventName.PopupEasyGuide;
                args.Destination = WidgetEventDestination.Manager;
                WidgetEventAgent.CallEvent(this, args);
            }));
        }
        #endregion
        #endregion
    }
}
