/*
 * Code-behind for the shared-folder pane. It binds a grouped list of local directories to the
 * directory view model and turns focus, right-click and drop events into updates of the shared
 * content list. When a group header or folder item gets focus, a worker thread restarts and, on
 * the UI dispatcher, loads the chosen group or folder into the content list, while the handler
 * moves the selection highlight kept in Global. Menu commands reset or rescan folders through the
 * media server service and show an update window; drops onto a folder start a download.
 */
namespace CalleVex.Widget.DLNA.View
{
    using CalleVex.Widget.DLNA.ViewModels;
    using System;
    using System.Collections;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Threading;
    using System.Windows.Threading;
    using CalleVex.UI.Common;
    using CalleVex.Common.Util;
    using System.ServiceProcess;
    using System.ComponentModel.Design;

    /// <summary>
    /// DirectoryListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DirectoryListView : UserControl
    {
        private ExpanderToggleButton directoryExpanderItem;

        public DirectoryListView()
        {
            InitializeComponent();

            // Placeholder objects are stored so the focus handler has a previous toggle and item
            // to deselect on the very first selection.
            Global.DirectoryItem = new ListBoxItem();
            Global.DirectoryExpanderItem = new ExpanderToggleButton();

            // The list, the DataContext and the AllowDropState binding all use the same view model
            // singleton, and the static reference lets the content list view model reach this
            // view.
            LB_DIR.ItemsSource = DirectoryListViewModel.Instance.DIR_LIST;
            this.DataContext = DirectoryListViewModel.Instance;
            ContentListViewModel.directoryListView = this;

            // Adds the view model's command binding to this control so that commands raised inside
            // the pane are handled here.
            this.CommandBindings.Add(DirectoryListViewModel.Instance.cb_DMS_CANCEL_DIR);

            // Keeps the dependency property in step with the view model's AllowDropState;
            // ClearBindings removes this binding again.
            Binding b = new Binding("AllowDropState");
            b.Source = DirectoryListViewModel.Instance;
            this.SetBinding(DirectoryListView.AllowDropStateProperty, b);
        }

        public ExpanderToggleButton DirectoryExpanderItem { get => directoryExpanderItem; set => directoryExpanderItem = value; }

        public bool AllowDropState
        {
            get { return (bool)this.GetValue(AllowDropStateProperty); }
            set { this.SetValue(AllowDropStateProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so the value is false until the binding supplies one.
        /// </summary>
        public static readonly DependencyProperty AllowDropStateProperty = DependencyProperty.Register("AllowDropState", typeof(bool), typeof(DirectoryListView), null);

        #region Event Function 및 Thread
        /// <summary>
        /// Expander_GotFocus()
        /// <para>Expander가 선택 될 때 발생하는 함수</para>
        /// <para>Expander가 선택 될 때 Thread를 실행하고 거기서 컨텐츠 리스트를 갱신해줍니다.</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Expander_GotFocus(object sender, RoutedEventArgs e)
        {
            Global.DebugLog("Expander_GotFocus(ENTER)");

            // 기존의 쓰래드를 종료 해주고 새로운 쓰레드를 시작 합니다.
            if (ContentListViewModel.Instance.SelectedItemChangedThread != null && ContentListViewModel.Instance.SelectedItemChangedThread.IsAlive)
            {
                ContentListViewModel.Instance.SelectedItemChangedThread.Abort();
            }

            // The lambda captures sender and e, so the worker acts on the element that raised this
            // focus event; as a background thread it does not keep the process alive.
            ContentListViewModel.Instance.SelectedItemChangedThread = new Thread(() => ExpanderGotFocusThreadProc(sender, e));
            ContentListViewModel.Instance.SelectedItemChangedThread.IsBackground = true;
            ContentListViewModel.Instance.SelectedItemChangedThread.Start();

            Global.DebugLog("Expander_GotFocus(EXIT)");

            //Thread class를 쓰지않아 발생하는 속도 문제를 해결하기 위함
            // 기존의 Focus 에 대한 잔여 부분 해결
            if (sender is Expander && (e.OriginalSource as ExpanderToggleButton) != null)
            {
                if (Global.DirectoryExpanderItem != null)
                    Global.DirectoryExpanderItem.IsSelected = false;
                if (Global.DirectoryItem != null)
                    Global.DirectoryItem.IsSelected = false;

                Global.DirectoryExpanderItem = e.OriginalSource as ExpanderToggleButton;
                Global.DirectoryExpanderItem.IsSelected = true;
            }
                

            if (sender is Expander && (e.OriginalSource as ListBoxItem) != null)
            {
                if (Global.DirectoryExpanderItem != null)
                    Global.DirectoryExpanderItem.IsSelected = false;
                if (Global.DirectoryItem != null)
                    Global.DirectoryItem.IsSelected = false;

                Global.DirectoryItem = e.OriginalSource as ListBoxItem;
                Global.DirectoryItem.IsSelected = true;
            }

            // Focusing a directory also drops the highlight in the media server pane.
            if (Global.DMSItem != null)
                Global.DMSItem.IsSelected = false;
        }
        /// <summary>
        /// The worker only makes a synchronous Invoke, so all of the work below runs on the UI
        /// thread while the worker waits for it to finish.
        /// </summary>
        private void ExpanderGotFocusThreadProc(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
            {
                try
                {
                    // Generic Directory 메뉴를 선택했다면
                    if (e.OriginalSource is ListBoxItem)
                    {
                        ListBoxItem item = e.OriginalSource as ListBoxItem;
                        DirectoryElement dirElement = item.Content as DirectoryElement;
                        if (dirElement != null)
                        {
                            if (DirectoryListViewModel.Instance.DIR_LIST.Contains(dirElement))
                            {
                                ContentListViewModel.Instance.SetListViewType(dirElement.DirType.TYPE, false, null);
                                ContentListViewModel.Instance.RootElement.SubElement.AddMediaList(dirElement);
                            }
                        }
                    }
                    else
                    {
                        // visual tree를 따라서 올라갑니다
                        Expander selectedExpander = sender as Expander;
                        if (selectedExpander != null)
                        {
                            ItemsPresenter itemPresenter = selectedExpander.Content as ItemsPresenter;
                            if (itemPresenter != null)
                            {
                                CollectionViewGroup group = itemPresenter.DataContext as CollectionViewGroup;
                                if (group != null)
                                {
                                    DirectoryType type = group.Name as DirectoryType;
                                    if (type != null)
                                    {
                                        ContentListViewModel.Instance.SetListViewType(type.TYPE, true, null);
                                        ContentListViewModel.Instance.RootElement.SubElement.AddMediaList(group);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Global.DebugLog(ex.ToString());
                }
            }));
        }
        /// <summary>
        /// Set when a right-click on a folder item is handled by the inner presenter, so the
        /// enclosing Expander's handler for the same bubbling event skips the group path.
        /// </summary>
        private bool isGetFocus = false;
        /// <summary>
        /// ContextMenu_ContextMenuOpening()
        /// <para> 우클릭 ContextMenu 를 열기 전 발생하는 함수</para>
        /// <para> ContextMenu를 열기 전 미리 SelectedItem을 바꿔준다</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ItemCollection items = null;
            if (sender is Expander)
            {
                Expander expander = sender as Expander;
                items = expander.ContextMenu.Items;
                ItemsPresenter itemPresenter = expander.Content as ItemsPresenter;
                if (itemPresenter != null)
                {
                    // visual tree를 따라서 올라갑니다
                    CollectionViewGroup group = itemPresenter.DataContext as CollectionViewGroup;

                    // The menu acts on SelectedItems, so it is refilled with the whole group
                    // before the menu opens.
                    DirectoryListViewModel.Instance.SelectedItems.Clear();
                    DirectoryListViewModel.Instance.SelectedItems.AddMediaList(group);

                    // 앞과 동일.
                    if (isGetFocus)
                        isGetFocus = false;
                    else
                    {
                        if (expander != null)
                        {
                            ExpanderToggleButton tmpToggleItem = null as ExpanderToggleButton;
                            // Marks the group's toggle button selected and then runs the normal
                            // focus path, so right-clicking a header selects and loads the group
                            // like a click does; a ContextMenuEventArgs is a RoutedEventArgs, so
                            // it can be passed along.
                            tmpToggleItem = VisualTreeSearch.GetDescendantByType(expander, typeof(ExpanderToggleButton)) as ExpanderToggleButton;
                            if (tmpToggleItem != null)
                                tmpToggleItem.IsSelected = true;
                        }

                        Expander_GotFocus(sender, e);
                    }
                }
            }
            else
            {
                // Set before the null checks, so the following Expander handler skips the group
                // path even when no folder is selected.
                isGetFocus = true;
                ItemsPresenter itemPresenter = sender as ItemsPresenter;
                if (itemPresenter != null)
                {
                    items = itemPresenter.ContextMenu.Items;
                    // The folder comes from the list's current selection, not from the clicked
                    // element, and becomes both SelectedDirectory and the single entry of
                    // SelectedItems.
                    DirectoryElement element = LB_DIR.SelectedItem as DirectoryElement;
                    if (element != null)
                    {
                        DirectoryListViewModel.Instance.SelectedDirectory = element;

                        DirectoryListViewModel.Instance.SelectedItems.Clear();
                        DirectoryListViewModel.Instance.SelectedItems.AddMediaList(element);
                    }
                }
            }
        }
        #endregion

        #region Directory ListView ContextMenu
        /// <summary>
        /// FolderReset_MenuItem_Click()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FolderReset_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sort reset happens first, so it takes effect even when the checks below
                // return early.
                ContentListViewModel.Instance.SetListSortHeader();
                ContentListViewModel.Instance.ResetSort();

                // Nothing further happens unless the named media server service is running, and
                // the return is silent.
                ServiceControllerStatus serviceStatus = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");

                if (serviceStatus != ServiceControllerStatus.Running)
                {
                    return;
                }

                int DB_STATUS = 0;
                int REMAIN_FILE_COUNT = 0;

                int returnCode = DmsManager.Instance.send_DMS_MSG_CMD_GET_BUILD_STATUS(out DB_STATUS, out REMAIN_FILE_COUNT);
                // A successful status query that reports a DB_STATUS of zero shows the server
                // database update warning and stops; REMAIN_FILE_COUNT is not read.
                if (returnCode == 0 && DB_STATUS == 0)
                {
                    CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), UI.Dialogs.TypedMessagePanel.MessageType.Warning, CalleVex.Common.Resources.Res.CHW_ServerDBUpdate, CalleVex.Common.Resources.Res.CMN_Update, CalleVex.UI.Dialogs.MessageBoxOption.Ok);
                    return;
                }
                DirectoryElement element = LB_DIR.SelectedItem as DirectoryElement;
                bool bIsExeist = false;
                // A selected folder that still exists on disk is cleared from the content list,
                // reset and reloaded; a missing one triggers a warning, removal from the shared
                // folders and a reset of the content source. With no selection neither happens.
                if (element != null)
                {
                    bIsExeist = Directory.Exists(element.PATH);
                    if (bIsExeist == true)
                    {
                        ContentListViewModel.Instance.RootElement.SubElement.Clear();
                        DirectoryListViewModel.Instance.ResetDirectory(element);
                        ContentListViewModel.Instance.RootElement.SubElement.AddMediaList(element);
                    }
                    else
                    {
                        CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning, CalleVex.Common.Resources.Res.CHW_Msg_NotExistSharedFolder, CalleVex.Common.Resources.Res.CHW_Title_SharedFolderError, CalleVex.UI.Dialogs.MessageBoxOption.Ok);
                        DirectoryListViewModel.Instance.DeleteSharedFolder(element.PATH);
                        ContentListViewModel.Instance.ResetItemSource(true);
                    }
                }

                // The rebuild request and the update window follow every case that passed the
                // checks, including a missing or unselected folder; SubFrameInstance is set before
                // the frame is shown so the window can reach its frame.
                DmsManager.Instance.send_DMS_MSG_CMD_BUILD_DB();
                DLNADBUpdateWindow dlnaDBUpdateWindow = new DLNADBUpdateWindow();
                var sf = new CalleVex.UI.Controls.MessageBoxFrame(dlnaDBUpdateWindow, CalleVex.Common.Resources.Res.CMN_Update);
                dlnaDBUpdateWindow.SubFrameInstance = sf;
                CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(DLNAWidget.GetMainView(), sf, true);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return;
            }
            finally { }
        }
        /// <summary>
        /// Play_MenuItem_Click()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Play_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Plays from content list index 0, whichever folder the menu was opened on.
                ContentListViewModel.Instance.PlayListItem(0);
            }
            catch (Exception ex)
            {
                Global.DebugLog("Exception:" + ex.Message);
            }
        }
        #endregion

        #region 메모리 파편화 방지 목적 함수

        /// <summary>
        /// Reverses the constructor's wiring: the AllowDropState binding, the list source, the
        /// DataContext and all command bindings.
        /// </summary>
        public void ClearBindings()
        {
            BindingOperations.ClearBinding(this, DirectoryListView.AllowDropStateProperty);
            LB_DIR.ItemsSource = null;
            this.DataContext = null;
            this.CommandBindings.Clear();
        }
        #endregion

        #region 폴더 갱신 및 추가 메뉴
        private void MenuItem_REFRESH_FOLDER(object sender, RoutedEventArgs e)
        {
            try
            {
                // The same checks as the folder reset, but without ResetSort, and the whole
                // directory list is reloaded instead of one folder.
                ContentListViewModel.Instance.SetListSortHeader();
                ServiceControllerStatus serviceStatus = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");

                if (serviceStatus != ServiceControllerStatus.Running)
                {
                    return;
                }

                int DB_STATUS = 0;
                int REMAIN_FILE_COUNT = 0;

                int returnCode = DmsManager.Instance.send_DMS_MSG_CMD_GET_BUILD_STATUS(out DB_STATUS, out REMAIN_FILE_COUNT);
                if (returnCode == 0 && DB_STATUS == 0)
                {
                    CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), UI.Dialogs.TypedMessagePanel.MessageType.Warning, CalleVex.Common.Resources.Res.CHW_ServerDBUpdate, CalleVex.Common.Resources.Res.CMN_Update, CalleVex.UI.Dialogs.MessageBoxOption.Ok);
                    return;
                }

                DirectoryListViewModel.Instance.getCurrDirList();

                DmsManager.Instance.send_DMS_MSG_CMD_BUILD_DB();
                // The add-folder button is disabled while the update window is shown and enabled
                // again once PopupSubFrame returns.
                DirectoryListViewModel.Instance.AddDirBtnEnabled = false;
                DLNADBUpdateWindow dlnaDBUpdateWindow = new DLNADBUpdateWindow();
                var sf = new CalleVex.UI.Controls.MessageBoxFrame(dlnaDBUpdateWindow, CalleVex.Common.Resources.Res.CMN_Update);
                dlnaDBUpdateWindow.SubFrameInstance = sf;
                CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(DLNAWidget.GetMainView(), sf, true);
                DirectoryListViewModel.Instance.AddDirBtnEnabled = true;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return;
            }
        }

        private void MenuItem_ADD_FOLDER(object sender, RoutedEventArgs e)
        {
            DirectoryListViewModel.Instance.addFolder();
        }


        /// <summary>
        /// 다른 곳에서 Drag해서 여기 리스트로 Drop하는 함수
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ItemsPresenter_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // Drops are ignored while the view model's AllowDropState is false.
                if (!DirectoryListViewModel.Instance.AllowDropState)
                    return;

                DirectoryElement targetDirectory = null;
                // Only drops that land on a folder's Image or TextBlock yield a DirectoryElement;
                // any other target leaves it null and the drop is ignored.
                if (e.OriginalSource is Image)
                {
                    Image image = e.OriginalSource as Image;
                    targetDirectory = image.DataContext as DirectoryElement;
                }
                else if (e.OriginalSource is TextBlock)
                {
                    TextBlock element = e.OriginalSource as TextBlock;
                    targetDirectory = element.DataContext as DirectoryElement;
                }

                if (targetDirectory != null)
                {
                    // Items are read by the ArrayList type name; if that format is absent, null is
                    // passed on. The server name comes from matching DmsUDN against the server
                    // list: with several matches the last one wins, and with none it stays empty.
                    ArrayList selectedItems = e.Data.GetData("System.Collections.ArrayList") as ArrayList;
                    string dms = "";
                    foreach (DMSElement element in DMSListViewModel.Instance.DMS_LIST)
                    {
                        if (element.UDN.Equals(ContentListViewModel.Instance.DmsUDN))
                        {
                            dms = element.NAME;
                        }
                    }
                    ContentListViewModel.Instance.DownloadToLocalDeviceThread(targetDirectory.PATH, selectedItems, dms);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Has the same effect as the add-folder menu item.
        /// </summary>
        private void btnGroupStyle_Click(object sender, RoutedEventArgs e)
        {
            DirectoryListViewModel.Instance.addFolder();
        }
        #endregion
    }
}
