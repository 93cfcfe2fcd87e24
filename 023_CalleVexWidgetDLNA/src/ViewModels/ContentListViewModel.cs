/*
 * Drives four media list views (general, image, sound, video) from shared state: a root element
 * whose sub-list is the normal item source, a filtered search list, and a
 * ContentsListViewInformation object holding per-type sort, column and play-index data.
 * InitViewModel hooks a view's mouse, menu, search and sort events to handlers here, and these
 * pick their ListView through GetCurrentView by DirType, so the static view fields must be set
 * first. SetListViewType and ResetItemSource refill the root list from directories of the current
 * type. Playback helpers map list positions to player calls and keep PlayIndex in step, and
 * transfer methods open progress windows that call back into wrappers around DAPI calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Serialization;

using CalleVex.Common;
using CalleVex.Media;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.DLNA.View;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Widget.DLNA.Util;

namespace CalleVex.Widget.DLNA.ViewModels
{
    /// <summary>
    /// Instance builds one shared object through the private constructor. The public constructor
    /// taking a MainViewModel creates separate objects that never become Instance. The view
    /// references are static, so every object of this class reads and changes the same four list
    /// views and the same directory view.
    /// </summary>
    public class ContentListViewModel : ViewModelBase
    {
        /// <summary>
        /// List hides both notices, NoItem shows the no-item notice, and NoShare shows the
        /// no-server notice. SetContentListState maps each value to these flags, and either notice
        /// appears only while DmsUDN is empty.
        /// </summary>
        public enum ContentListState { List, NoItem, NoShare };
        private static ContentListViewModel _instance = null;
        public static ContentListViewModel Instance
        {
            get
            {
                // Locking on the type object makes the null check and the creation one step, so
                // two threads reading Instance for the first time at once still get the same
                // object.
                lock (typeof(ContentListViewModel))
                {
                    if (_instance == null)
                    {
                        _instance = new ContentListViewModel();
                    }

                    return _instance;
                }
            }
        }
        /// <summary>
        /// Has the same shape as GetPosition on mouse event arguments. GetCurrentItem can then take
        /// e.GetPosition from either a MouseEventArgs or a MouseButtonEventArgs and test the
        /// pointer against each row in that row's own coordinates.
        /// </summary>
        private delegate Point GetPositionDelegate(IInputElement element);
        /// <summary>
        /// Callback that reports a transfer's state to the open progress window. The transfer
        /// methods set TransferStateMethod to the window's SetDownloadUploadState, and
        /// OnClosedDLNAProgressWindow sets it back to null when the window closes.
        /// </summary>
        public delegate void TransferState(bool complete);

        /// <summary>
        /// Assigned from outside this class. GetCurrentView, IsSelectedAll and
        /// GetListViewSelectedItemsCount use the view that matches the current DirType without a
        /// null check, so that view must be assigned before sorting, selection or menu code runs
        /// for that type.
        /// </summary>
        private static ContentListView _contentsList = null;
        public static ContentListView contentsList
        {
            get { return _contentsList; }
            set { _contentsList = value; }
        }

        private static ImageListView _imageList = null;
        public static ImageListView imageList
        {
            get { return _imageList; }
            set { _imageList = value; }
        }

        private static SoundListView _soundList = null;
        public static SoundListView soundList
        {
            get { return _soundList; }
            set { _soundList = value; }
        }

        private static VideoListView _videoList = null;
        public static VideoListView videoList
        {
            get { return _videoList; }
            set { _videoList = value; }
        }

        private static DirectoryListView _directoryListView = null;
        public static DirectoryListView directoryListView
        {
            get { return _directoryListView; }
            set { _directoryListView = value; }
        }

        /// <summary>
        /// Only the public constructor sets this field. The private constructor behind Instance
        /// leaves it null.
        /// </summary>
        private MainViewModel _mainVM = null;
        /// <summary>
        /// Its SubElement list is the item source bound to the current view when no search text is
        /// entered. SetListViewType clears it. ResetItemSource, SearchListViewItems and
        /// IsSelectedAll read or refill it.
        /// </summary>
        private MediaElement rootElement = new MediaElement();
        public MediaElement RootElement
        {
            get { return rootElement; }
            set { rootElement = value; }
        }
        /// <summary>
        /// Holds the sort, column and play state for each media type: the last header clicked and
        /// its direction, the folder sort property and its direction, backup collections for hidden
        /// columns, the drag flags and PlayIndex. PlayIndex is a position in the current view's
        /// sorted order, not in RootElement.
        /// </summary>
        private ContentsListViewInformation listviewInfo = new ContentsListViewInformation();
        public ContentsListViewInformation ListViewInfo
        {
            get { return listviewInfo; }
            set { listviewInfo = value; }
        }
        /// <summary>
        /// Filled by SearchListViewItems with the root items that match the search text.
        /// SetListViewItemsSource binds it in place of RootElement.SubElement while the search box
        /// has text. Clearing the box rebinds the root list but leaves this list as it was.
        /// </summary>
        private MediaList searchElement = new MediaList();
        public MediaList SearchElement
        {
            get { return searchElement; }
            set { searchElement = value; }
        }
        /// <summary>
        /// Chooses which of the four views the handlers work on. IMAGE, SOUND and VIDEO map to
        /// their own views, and any other value maps to the general contents view. Setting the
        /// property raises DirType change notification.
        /// </summary>
        private DIRTYPE dirType;
        public DIRTYPE DirType
        {
            get { return dirType; }
            set
            {
                dirType = value;
                OnPropertyChanged("DirType");
            }
        }

        private Visibility noItemVisibility = Visibility.Collapsed;
        public Visibility NoItemVisibility
        {
            get { return noItemVisibility; }
            set
            {
                noItemVisibility = value;
                OnPropertyChanged("NoItemVisibility");
            }
        }

        private Visibility closeBtnVisibility = Visibility.Collapsed;
        public Visibility CloseBtnVisibility
        {
            get { return closeBtnVisibility; }
            set
            {
                closeBtnVisibility = value;
                OnPropertyChanged("CloseBtnVisibility");
            }
        }

        /// <summary>
        /// Only stored and returned here. No method shown starts or reads this thread.
        /// </summary>
        private Thread selectedItemChangedThread = null;
        public Thread SelectedItemChangedThread
        {
            get { return selectedItemChangedThread; }
            set { selectedItemChangedThread = value; }
        }

        /// <summary>
        /// Pointer position, relative to the list, saved when the left button goes down over an
        /// item. PreviewMouseMove measures against it to decide when a press turns into a drag.
        /// </summary>
        private Point dragStart;
        /// <summary>
        /// Null or empty means the list shows local shared directories. Any other value is the UDN
        /// of the remote server whose content is listed. It decides which context-menu entries,
        /// notices, close button and drop targets are active.
        /// </summary>
        private string dmsUDN = null;
        public string DmsUDN
        {
            get { return dmsUDN; }
            set { dmsUDN = value; }
        }

        /// <summary>
        /// Set while a transfer progress window is open and cleared when it closes. Anything that
        /// reports transfer state through it must check for null first.
        /// </summary>
        private TransferState transferStateMethod;
        public TransferState TransferStateMethod
        {
            get { return transferStateMethod; }
            set { transferStateMethod = value; }
        }

        /// <summary>
        /// Bound to the folder sort button. SetListViewType sets it to the grouping flag and then
        /// turns it off for a local listing with one or fewer directories of the current type.
        /// </summary>
        private bool folderSortBtnIsEnable = true;
        public bool FolderSortBtnIsEnable
        {
            get { return folderSortBtnIsEnable; }
            set
            {
                folderSortBtnIsEnable = value;
                OnPropertyChanged("FolderSortBtnIsEnable");
            }
        }

        /// <summary>
        /// GridViewColumnHeaderClick writes the field directly rather than this property, so a
        /// header click does not raise ColumnSortedHeader change notification.
        /// </summary>
        private string _columnSortedHeader;
        public string ColumnSortedHeader
        {
            get { return _columnSortedHeader; }
            set
            {
                _columnSortedHeader = value;
                OnPropertyChanged("ColumnSortedHeader");
            }
        }

        /// <summary>
        /// Copy of the root list's Grouping flag, taken in ResetItemSource after the list is
        /// rebound. DirectoryFocus reads it to choose between focusing a group expander and
        /// selecting a single directory item.
        /// </summary>
        private bool DirectoryGrouping
        {
            get;
            set;
        }

        /// <summary>
        /// Directory whose media was last added to the root list. ResetItemSource first replaces it
        /// with a new empty element, and DirectoryFocus matches its NAME against the directory list
        /// box items.
        /// </summary>
        private DirectoryElement DirectoryItemElement
        {
            get;
            set;
        }

        /// <summary>
        /// Raises DMRCount change notification when set. No method shown writes it.
        /// </summary>
        private int _dmrCount = 0;
        public int DMRCount
        {
            get { return _dmrCount; }
            set
            {
                _dmrCount = value;
                OnPropertyChanged("DMRCount");
            }
        }

        private Visibility noDmsVisibility = Visibility.Collapsed;
        public Visibility NoDmsVisibility
        {
            get { return noDmsVisibility; }
            set
            {
                noDmsVisibility = value;
                OnPropertyChanged("NoDmsVisibility");
            }
        }

        private Visibility _loadingVisibility = Visibility.Collapsed;
        public Visibility LoadingVisibility
        {
            get { return _loadingVisibility; }
            set
            {
                _loadingVisibility = value;
                OnPropertyChanged("LoadingVisibility");

                // A synchronous Invoke on the current dispatcher at ApplicationIdle priority runs
                // an empty delegate. The call returns only after the dispatcher has handled all
                // higher-priority work, including the layout and render queued by the change
                // notification, so the loading indicator is drawn before the caller continues.
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.ApplicationIdle, new ThreadStart(delegate
                {

                }));
            }
        }

        // MENU COMMAND BINDING OBJECT
        public CommandBinding cb_CONTENTS_PLAY_DEVICE = new CommandBinding(DLNACommands.CONTENTS_PLAY_DEVICE);

        /// <summary>
        /// Keeps the given main view model. Then, like the private constructor, it calls
        /// InitContextMenu and attaches the play-to-device handler to the command binding. The
        /// binding only reacts once a caller adds it to an element's CommandBindings.
        /// </summary>
        public ContentListViewModel(MainViewModel mainVM)
            : base()
        {
            _mainVM = mainVM;

            InitContextMenu();

            cb_CONTENTS_PLAY_DEVICE.Executed += new ExecutedRoutedEventHandler(CONTENTS_PLAY_TO_DEVICE);
        }

        /// <summary>
        /// Used by Instance. At design time it loads RootElement from a fixed sample XML file with
        /// XmlSerializer, so the designer shows sample rows. At run time it skips that step and
        /// starts with an empty root element.
        /// </summary>
        private ContentListViewModel()
            : base()
        {
            InitContextMenu();

            // GetIsInDesignMode on a new DependencyObject reports whether the code is running
            // inside a visual designer.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                FileStream fs1 = File.OpenRead(@"c:\TempData\ContentListViewModel.xml");
                XmlSerializer xs1 = new XmlSerializer(RootElement.GetType());
                RootElement = (MediaElement)xs1.Deserialize(fs1);
                fs1.Close();
            }

            cb_CONTENTS_PLAY_DEVICE.Executed += new ExecutedRoutedEventHandler(CONTENTS_PLAY_TO_DEVICE);
        }

        /// <summary>
        /// Only the branch whose view is already set and whose media type matches runs. It attaches
        /// drag, context-menu, double-click, header sort, search, folder sort and column menu
        /// handlers to that view. Each call adds another set of subscriptions. An exception, such
        /// as a missing sort button context menu, is logged, and handlers attached before it stay
        /// attached.
        /// </summary>
        public void InitViewModel(Global._enumMediaType mediaType)
        {
            try
            {
                // Mouse Drag Event
                if (_contentsList != null && mediaType == Global._enumMediaType.MediaEtc)
                {
                    // Preview events reach these handlers before the ListView changes its
                    // selection. The button-down handler can then mark the event handled and keep
                    // a multi-selection intact for dragging or Ctrl toggling.
                    _contentsList.LV_FILE.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(LV_FILE_PreviewMouseLeftButtonDown);
                    _contentsList.LV_FILE.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(LV_FILE_PreviewMouseLeftButtonUp);
                    _contentsList.LV_FILE.PreviewMouseMove += new MouseEventHandler(LV_FILE_PreviewMouseMove);

                    // Mouse Click Event
                    _contentsList.LV_FILE.ContextMenuOpening += new ContextMenuEventHandler(ContentsListContextMenuOpening);
                    _contentsList.LV_FILE.ContextMenuClosing += new ContextMenuEventHandler(ContentsListContextMenuClosing);
                    _contentsList.LV_FILE.PreviewMouseDoubleClick += new MouseButtonEventHandler(ContentsListMouseDoubleClick);

                    // Column Header Sort Event
                    _contentsList.LV_FILE.AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(GridViewColumnHeaderClick));

                    // TextBox Changed Event
                    _contentsList.TB_SERACH.TextChanged += new TextChangedEventHandler(TB_SERACH_TextChanged);

                    _contentsList.BTN_SORT.Click += new RoutedEventHandler(FolderSort_Button_Click);
                    // The menu item Click event bubbles up to the context menu, so
                    // FolderSort_MenuItem_Click gets the ContextMenu as sender and the clicked
                    // MenuItem as OriginalSource.
                    _contentsList.BTN_SORT.ContextMenu.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(FolderSort_MenuItem_Click));

                    // Same routing as the sort menu. GridViewColumnHeader_MenuItem_Click expects
                    // the header ContextMenu as sender, because its reset branch indexes into that
                    // menu's items.
                    _contentsList.CM_HEADER.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(GridViewColumnHeader_MenuItem_Click));
                }
                else if (_imageList != null && mediaType == Global._enumMediaType.MediaPhoto)
                {
                    _imageList.LV_FILE.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(LV_FILE_PreviewMouseLeftButtonDown);
                    _imageList.LV_FILE.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(LV_FILE_PreviewMouseLeftButtonUp);
                    _imageList.LV_FILE.PreviewMouseMove += new MouseEventHandler(LV_FILE_PreviewMouseMove);

                    // Mouse Click Event
                    _imageList.LV_FILE.ContextMenuOpening += new ContextMenuEventHandler(ContentsListContextMenuOpening);
                    _imageList.LV_FILE.ContextMenuClosing += new ContextMenuEventHandler(ContentsListContextMenuClosing);
                    _imageList.LV_FILE.PreviewMouseDoubleClick += new MouseButtonEventHandler(ContentsListMouseDoubleClick);

                    // Column Header Sort Event
                    _imageList.LV_FILE.AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(GridViewColumnHeaderClick));

                    // TextBox Changed Event
                    _imageList.TB_SERACH.TextChanged += new TextChangedEventHandler(TB_SERACH_TextChanged);

                    _imageList.BTN_SORT.Click += new RoutedEventHandler(FolderSort_Button_Click);
                    _imageList.BTN_SORT.ContextMenu.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(FolderSort_MenuItem_Click));

                    _imageList.CM_HEADER.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(GridViewColumnHeader_MenuItem_Click));
                }
                else if (_soundList != null && mediaType == Global._enumMediaType.MediaSound)
                {
                    _soundList.LV_FILE.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(LV_FILE_PreviewMouseLeftButtonDown);
                    _soundList.LV_FILE.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(LV_FILE_PreviewMouseLeftButtonUp);
                    _soundList.LV_FILE.PreviewMouseMove += new MouseEventHandler(LV_FILE_PreviewMouseMove);

                    // Mouse Click Event
                    _soundList.LV_FILE.ContextMenuOpening += new ContextMenuEventHandler(ContentsListContextMenuOpening);
                    _soundList.LV_FILE.ContextMenuClosing += new ContextMenuEventHandler(ContentsListContextMenuClosing);
                    _soundList.LV_FILE.PreviewMouseDoubleClick += new MouseButtonEventHandler(ContentsListMouseDoubleClick);

                    // Column Header Sort Event
                    _soundList.LV_FILE.AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(GridViewColumnHeaderClick));

                    // TextBox Changed Event
                    _soundList.TB_SERACH.TextChanged += new TextChangedEventHandler(TB_SERACH_TextChanged);

                    _soundList.BTN_SORT.Click += new RoutedEventHandler(FolderSort_Button_Click);
                    _soundList.BTN_SORT.ContextMenu.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(FolderSort_MenuItem_Click));

                    _soundList.CM_HEADER.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(GridViewColumnHeader_MenuItem_Click));
                }
                else if (_videoList != null && mediaType == Global._enumMediaType.MediaVideo)
                {
                    _videoList.LV_FILE.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(LV_FILE_PreviewMouseLeftButtonDown);
                    _videoList.LV_FILE.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(LV_FILE_PreviewMouseLeftButtonUp);
                    _videoList.LV_FILE.PreviewMouseMove += new MouseEventHandler(LV_FILE_PreviewMouseMove);

                    // Mouse Click Event
                    _videoList.LV_FILE.ContextMenuOpening += new ContextMenuEventHandler(ContentsListContextMenuOpening);
                    _videoList.LV_FILE.ContextMenuClosing += new ContextMenuEventHandler(ContentsListContextMenuClosing);
                    _videoList.LV_FILE.PreviewMouseDoubleClick += new MouseButtonEventHandler(ContentsListMouseDoubleClick);

                    // Column Header Sort Event
                    _videoList.LV_FILE.AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(GridViewColumnHeaderClick));

                    // TextBox Changed Event
                    _videoList.TB_SERACH.TextChanged += new TextChangedEventHandler(TB_SERACH_TextChanged);

                    _videoList.BTN_SORT.Click += new RoutedEventHandler(FolderSort_Button_Click);
                    _videoList.BTN_SORT.ContextMenu.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(FolderSort_MenuItem_Click));

                    _videoList.CM_HEADER.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(GridViewColumnHeader_MenuItem_Click));
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Sets up the row context menu just before it opens, using fixed item positions: 1 play-to
        /// submenu, 3 upload, 4 download, 5 separator, 6 select all, 7 cancel all, 8 separator, 9
        /// sort clear. Reordering the menu's items in the view breaks these lookups. Errors are
        /// logged, and the menu stays as it was.
        /// </summary>
        private void ContentsListContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                if (sender is ListView)
                {
                    ListView lv = sender as ListView;

                    // With nothing selected, the list's own context menu is closed, so a
                    // right-click on an empty list shows nothing.
                    if (GetListViewSelectedItemsCount(DirType) > 0)
                    {
                        // PLAY TO :
                        ListViewItem lvi = VisualTreeSearch.FindParentControlOfType((e.OriginalSource as FrameworkElement), typeof(ListViewItem)) as ListViewItem;
                        // A right-click that did not land inside a ListViewItem, or on a row with
                        // no menu, closes the list menu rather than showing row actions.
                        if (lvi == null || lvi.ContextMenu == null)
                        {
                            lv.ContextMenu.IsOpen = false;
                        }
                        else
                        {
                            // The play-to submenu is rebuilt with one entry per renderer only
                            // while the network is up. Otherwise it is collapsed.
                            MenuItem miAddtoDeviceList = lvi.ContextMenu.Items[1] as MenuItem;
                            if (DLNAManager.Instance.IsNetworkAvailable)
                            {
                                SetAddToDeviceList(miAddtoDeviceList);
                            }
                            else
                            {
                                miAddtoDeviceList.Visibility = Visibility.Collapsed;
                            }

                            // UPLOAD :
                            MenuItem miUploadToDeviceList = lvi.ContextMenu.Items[3] as MenuItem;
                            // SetAddToDeviceList chooses the submenu content by the item's Tag, so
                            // this item must carry the upload tag to be filled with servers.
                            SetAddToDeviceList(miUploadToDeviceList);

                            MenuItem miDownloadLocalDevice = lvi.ContextMenu.Items[4] as MenuItem;

                            MenuItem miSelectAll = lvi.ContextMenu.Items[6] as MenuItem;
                            MenuItem miSelectCancelAll = lvi.ContextMenu.Items[7] as MenuItem;
                            MenuItem miSortClear = lvi.ContextMenu.Items[9] as MenuItem;

                            // A local listing can upload only when at least one server is known
                            // and the network is up, and it can clear the sort. A remote listing
                            // offers download to the local machine in place of both.
                            if (string.IsNullOrEmpty(DmsUDN))
                            {
                                if (DMSListViewModel.Instance.DMS_LIST.Count > 0 && DLNAManager.Instance.IsNetworkAvailable)
                                {
                                    miUploadToDeviceList.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    miUploadToDeviceList.Visibility = Visibility.Collapsed;
                                }

                                miDownloadLocalDevice.Visibility = Visibility.Collapsed;
                                miSortClear.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                miUploadToDeviceList.Visibility = Visibility.Collapsed;
                                miDownloadLocalDevice.Visibility = Visibility.Visible;
                                miSortClear.Visibility = Visibility.Collapsed;
                            }

                            // Separator 5 shows only when an upload or download entry is visible,
                            // so the menu never has a divider with nothing after it.
                            if (miUploadToDeviceList.Visibility == Visibility.Visible
                                || miDownloadLocalDevice.Visibility == Visibility.Visible)
                            {
                                Separator sp = lvi.ContextMenu.Items[5] as Separator;
                                sp.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                Separator sp = lvi.ContextMenu.Items[5] as Separator;
                                sp.Visibility = Visibility.Collapsed;
                            }

                            // IsSelectedAll compares the selection count with the full root list.
                            // The menu then offers either select all or cancel all, never both.
                            if (IsSelectedAll())
                            {
                                miSelectAll.Visibility = Visibility.Collapsed;
                                miSelectCancelAll.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                miSelectAll.Visibility = Visibility.Visible;
                                miSelectCancelAll.Visibility = Visibility.Collapsed;
                            }

                            // Separator 8 follows the sort clear entry, so it is visible only for
                            // local listings, where sort clear is shown.
                            if (miSortClear.Visibility == Visibility.Visible)
                            {
                                Separator sp = lvi.ContextMenu.Items[8] as Separator;
                                sp.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                Separator sp = lvi.ContextMenu.Items[8] as Separator;
                                sp.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                    else
                    {
                        lv.ContextMenu.IsOpen = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        // 메뉴 ClickEvent
        private void ContentsListContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
        }

        /// <summary>
        /// The clicked entry's DataContext is the renderer that SetAddToDeviceList stored. If the
        /// entry's menu was opened from a DockPanel, which is a group header, every item in that
        /// CollectionViewGroup is added. Otherwise the current selection is added. Errors are
        /// logged.
        /// </summary>
        private void AddToDeviceListClick(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mi = sender as MenuItem;

                DMRElement selectedItem = (DMRElement)mi.DataContext;

                // Directory Header의 AllAdd에서 이벤트를 처리한 경우
                CollectionViewGroup cvg;
                ArrayList extList;
                bool bAllAdd = false;
                if (mi != null)
                {
                    MenuItem miParent = mi.Parent as MenuItem;
                    if (miParent != null)
                    {
                        ContextMenu menu = miParent.Parent as ContextMenu;
                        if (menu != null)
                        {
                            DockPanel dockPanel = menu.PlacementTarget as DockPanel;
                            if (dockPanel != null)
                            {
                                // Marks the group case so the selection-based add below is skipped
                                // and items are not added twice.
                                bAllAdd = true;
                                cvg = dockPanel.DataContext as CollectionViewGroup;
                                extList = new ArrayList();
                                // Copies the group's items into a new list, so the renderer
                                // receives a fixed snapshot of the group.
                                extList.AddRange(cvg.Items);
                                AddSelectedItemToDMRList(selectedItem, false, extList);
                            }
                        }
                    }
                }

                if (!bAllAdd)
                {
                    AddSelectedItemToDMRList(selectedItem, false);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        // 업로드 메뉴 컨트롤 설정
        private void UploadToDeviceListClick(object sender, RoutedEventArgs e)
        {
            // Logs entry and exit around the whole handler, including the early return when the
            // sender is not a MenuItem.
            Global.DebugLog("UploadToDeviceListClick(ENTER)");
            MenuItem mi = sender as MenuItem;

            if (mi == null)
            {
                Global.DebugLog("Fail to get sender pointer");
                return;
            }

            try
            {
                // DataContext holds the server's position in DMS_LIST, set when the submenu was
                // built. The list must not change between opening the menu and clicking, or the
                // index may point to another server or fall out of range, which is caught and
                // logged.
                int index = (int)mi.DataContext;
                if (index >= 0)
                {
                    ArrayList extList = new ArrayList();
                    // Copies the live selection into a new ArrayList, so later selection changes
                    // do not alter what the upload receives.
                    extList.AddRange(GetListViewSelectedItems(DirType));
                    DMSElement dmsElement = DMSListViewModel.Instance.DMS_LIST[index];
                    UploadToDeviceListThread(dmsElement, extList);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
            Global.DebugLog("UploadToDeviceListClick(EXIT)");
        }

        private void DownloadToDeviceListClick(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            int index = (int)mi.DataContext;
            if (index >= 0)
            {
                IList SelectedItems = GetListViewSelectedItems(DirType);
                DMSElement dmsElement = DMSListViewModel.Instance.DMS_LIST[index];
            }
        }

        // 로컬 다운로드 컨트롤
        private void DownloadToLocalDeviceClick(object sender, RoutedEventArgs e)
        {
            // Sends the menu click to the public overload with no arguments, which other callers
            // can also use directly.
            DownloadToLocalDeviceClick();
        }

        private void ContentsListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                MediaElement selected = (sender as ListBox).SelectedItem as MediaElement;
                if (selected != null)
                {

                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Runs only when the reported button state matches the current left-button state, which
        /// holds for a left double-click. Scrollbar and header clicks are ignored. The row under
        /// the pointer is played after the current media is stopped.
        /// </summary>
        private void ContentsListMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == Mouse.LeftButton)
            {
                try
                {
                    if (!IsCanDraggable(e))
                    {
                        return;
                    }

                    ListView lv = sender as ListView;
                    if (lv == null)
                    {
                        Global.DebugLog("ListView is null");
                    }

                    // GetCurrentItem : 클릭한 지점에 있는 아이템 정보 반환
                    MediaElement selectedItem = GetCurrentItem(lv, e.GetPosition);
                    // A double-click in empty space below the rows finds no item and does nothing.
                    if (selectedItem == null)
                    {
                        Global.DebugLog("Selected Item is null");
                        return;
                    }

                    // STOP PLAYER
                    PlayerManager.Instance.StopMedia(false);

                    // PlayListItem picks the local or remote player from the item's path, starts
                    // playback and moves PlayIndex to the item.
                    PlayListItem(selectedItem);
                }
                catch (Exception ex)
                {
                    Global.DebugLog(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Same check as the two-argument overload, with the not-found message shown.
        /// </summary>
        public bool CheckFileExist(MediaElement me) 
        {
            return CheckFileExist(me, true);
        }

        /// <summary>
        /// Returns true only when the item has a non-empty ItemPath and the file exists on disk,
        /// and it records the result in FileExist. A null item or empty path returns false and
        /// leaves FileExist unchanged. A missing file can show an information message. Exceptions
        /// return false.
        /// </summary>
        public bool CheckFileExist(MediaElement me, bool bShowMsg) 
        {
            bool bRet = false;

            try
            {
                if (me != null && !string.IsNullOrEmpty(me.ItemPath))
                {
                    if (File.Exists(me.ItemPath))
                    {
                        me.FileExist = true;
                        bRet = true;
                    }
                    else
                    {
                        me.FileExist = false;
                        bRet = false;
                        if (bShowMsg)
                        {
                            WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(),
                                                         TypedMessagePanel.MessageType.Information,
                                                         Res.CHW_NoExistFiles,
                                                         Res.CHW_ExcuteFail);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }

            return bRet;
        }
        /// <summary>
        /// Every text change rebuilds the search results from the whole root list and rebinds the
        /// view, so results follow each keystroke.
        /// </summary>
        private void TB_SERACH_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox tb = sender as TextBox;
                if (tb != null)
                {
                    string text = (sender as TextBox).Text;
                    SearchListViewItems(text);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Records the clicked column's header text, then sorts by that column. Clicks on the
        /// padding header past the last column reach SortListViewItems, which ignores them.
        /// </summary>
        private void GridViewColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            try
            {
                GridViewColumnHeader gvch = e.OriginalSource as GridViewColumnHeader;
                _columnSortedHeader = gvch.Column.Header.ToString();
                if (gvch != null)
                {
                    // 콜럼 Title을 클릭하면 List를 Sortig 시킴
                    SortListViewItems(gvch, DirType);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the sort button's own context menu on a normal click, since a context menu
        /// otherwise opens only on right-click.
        /// </summary>
        private void FolderSort_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    btn.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Makes the sort menu act like a radio group. Only entries whose Tag equals the clicked
        /// entry's Tag are checked, and entries without a Tag, such as separators, are skipped. The
        /// Tag string is the property to group-sort by. Clicking the same entry again flips the
        /// direction in SortListViewItems.
        /// </summary>
        private void FolderSort_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ContextMenu cm = sender as ContextMenu;
                MenuItem mi = e.OriginalSource as MenuItem;

                if (cm == null || mi == null || mi.Tag == null)
                {
                    return;
                }

                // 하나의 MenuItem만 Check 되게끔
                string sortProperty = "";

                foreach (object obj in cm.Items)
                {
                    MenuItem item = obj as MenuItem;
                    if (item != null && item.Tag != null)
                    {
                        if (mi.Tag.Equals(item.Tag))
                        {
                            sortProperty = item.Tag as string;
                            item.IsChecked = true;
                        }
                        else
                        {
                            item.IsChecked = false;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(sortProperty))
                {
                    // FolderSort MenuItem 클릭으로 List를 Sorting시킴
                    SortListViewItems(sortProperty, DirType);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// The Tag chooses the action. "Init" restores the default column set, "Resize" resets
        /// widths, and any other string is a column property name whose column is shown or hidden.
        /// Entries with no string Tag do nothing.
        /// </summary>
        private void GridViewColumnHeader_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = e.OriginalSource as MenuItem;

            if (mi == null)
            {
                return;
            }

            string header = mi.Tag as string;
            if (!string.IsNullOrEmpty(header))
            {
                if (header.CompareTo("Init") == 0)
                {
                    ContextMenu cm = sender as ContextMenu;
                    if (cm == null)
                    {
                        return;
                    }

                    // Expects the column toggles to sit between three leading entries and one
                    // trailing entry. For a 10-entry menu, total is 6, the toggles are entries 3
                    // to 8, and entry 9 is unchecked.
                    int total = cm.Items.Count - 4;

                    string[] headerPropertyName = new string[total];

                    for (int i = 0; i < total; i++)
                    {
                        MenuItem mi1 = (cm.Items[i + 3] as MenuItem);
                        mi1.IsChecked = true;
                        headerPropertyName[i] = mi1.Tag as string;
                    }

                    MenuItem mi2 = cm.Items[total + 3] as MenuItem;
                    mi2.IsChecked = false;

                    // 컬럼 Default 초기화
                    InitListViewHeader(headerPropertyName, null, DirType);
                }
                else if (header.CompareTo("Resize") == 0)
                {
                    // 컬럼 Width 초기화
                    AdjustColmnSize();
                }
                else
                {
                    // The handler flips IsChecked itself and uses the new value to decide between
                    // adding and removing the column.
                    bool bColumnAdd = !mi.IsChecked;
                    mi.IsChecked = bColumnAdd;
                    // GridView Column 추가 및 제거
                    SetGridViewColumnHeader(bColumnAdd, header);
                }
            }
        }

        /// <summary>
        /// Starts a possible drag when the press lands on an item outside the scrollbar and header.
        /// With Ctrl, the event is handled so the ListView does not change the selection and the
        /// button-up handler can toggle the item. With no modifier, a press on an already selected
        /// item is also handled, keeping a multi-selection alive as the drag payload. Shift falls
        /// through to the ListView's own range selection.
        /// </summary>
        private void LV_FILE_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListView)
            {
                if (!IsCanDraggable(e))
                {
                    return;
                }

                ListView lv = sender as ListView;

                // GetCurrentItem : 클릭한 지점에 있는 아이템 정보 반환
                MediaElement selectedItem = GetCurrentItem(lv, e.GetPosition);
                if (selectedItem == null)
                {
                    return;
                }

                // Drag
                ListViewInfo.IsDragging = true;
                ListViewInfo.IsDragged = false;
                dragStart = e.GetPosition(sender as UIElement);

                // Shift key pressed
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {

                }

                // Ctrl key pressed
                else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    e.Handled = true;
                }

                // Normal : SingleSelect
                else
                {
                    // The current selection as a list. Checking membership here decides whether
                    // the press landed on a selected row.
                    ArrayList daa = CreateDataObjectFromList(lv);
                    if (daa.Contains(selectedItem))
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only between a button-down on an item and the drag starting. The row under the
        /// pointer is passed to SetSelectedMedia, which changes the player's media only while
        /// playback is stopped. The drag payload is the whole current selection, and nothing
        /// happens when the selection is empty.
        /// </summary>
        private void LV_FILE_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (ListViewInfo.IsDragging && sender is ListView)
            {
                ListView lv = sender as ListView;

                ArrayList daa = CreateDataObjectFromList(lv);

                if (daa.Count > 0)
                {
                    if (lv != null)
                    {
                        // GetCurrentItem : 클릭한 지점에 있는 아이템 정보 반환
                        MediaElement selectedItem = GetCurrentItem(lv, e.GetPosition);
                        if (selectedItem == null)
                        {
                            return;
                        }

                        // MediaKit Player에서 동적할당된 PlayerContront에서 ContentsListViewModel의 이벤트를 잡고 선택을 바꿀 수 없으므로 이 부분에서 선택을 바꿔줌
                        // + SelectedItem이 Playing Item인 경우 미디어가 바뀌도록 함
                        SetSelectedMedia(selectedItem);
                    }

                    Point curPoint = e.GetPosition(sender as UIElement);

                    // 마우스 이동 체크
                    if (Math.Abs(curPoint.X - dragStart.X) > 5.0 || Math.Abs(curPoint.Y - dragStart.Y) > 5.0)
                    {
                        // Cleared before DoDragDrop, so mouse moves that arrive while the drag
                        // runs cannot start a second drag.
                        ListViewInfo.IsDragging = false;

                        Mouse.Capture(sender as UIElement);

                        // DoDragDrop blocks until the drop ends. Capture is held for its length
                        // and released afterwards. The payload is offered as a copy, so the source
                        // list is not changed by the drop.
                        DragDrop.DoDragDrop(lv, daa, DragDropEffects.Copy);

                        Mouse.Capture(null);

                        // ListViewItem 선택 상태 원위치 !!
                        ListViewInfo.IsDragged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Makes the item under the pointer the player's selected media when playback is stopped,
        /// and ends any drag state. With Ctrl it toggles that item in the selection, which the
        /// button-down handler left untouched. A release outside every row returns before any of
        /// this.
        /// </summary>
        private void LV_FILE_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ListView lv = sender as ListView;

            MediaElement selectedItem = null;
            if (lv != null)
            {
                // GetCurrentItem : 클릭한 지점에 있는 아이템 정보 반환
                selectedItem = GetCurrentItem(lv, e.GetPosition);
                if (selectedItem == null)
                {
                    return;
                }
                // MediaKit Player에서 동적할당된 PlayerContront에서 ContentsListViewModel의 이벤트를 잡고 선택을 바꿀 수 없으므로 이 부분에서 선택을 바꿔줌
                // + SelectedItem이 Playing Item인 경우 미디어가 바뀌도록 함
                SetSelectedMedia(selectedItem);
            }

            // Drag
            ListViewInfo.IsDragging = false;
            ListViewInfo.IsDragged = false;

            // Shift key pressed
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
            }
            // Ctrl key pressed
            else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (lv.SelectedItems.Contains(selectedItem))
                    lv.SelectedItems.Remove(selectedItem);
                else
                    lv.SelectedItems.Add(selectedItem);
            }
            // Normal : SingleSelect
            else
            {
                // Header Drag시 Selected Item 변경 방지
                if (!ListViewInfo.IsDragged)
                {
                    // Replaces the whole selection with the item under the pointer. The
                    // button-down handler leaves the selection alone when an already selected item
                    // is pressed, so the click only becomes a single selection here.
                    lv.UnselectAll();
                    lv.SelectedItem = selectedItem;
                }
            }
        }

        /// <summary>
        /// Rebuilds the GridView's columns in the order of headerPropertyName. It moves every
        /// visible column into the type's backup collection, then moves back each column whose
        /// SortPropertyName matches a name. Names with no match are skipped. A width below the
        /// column's DefaultWidth is raised to it: 80 against a default of 120 gives 120, and 200
        /// stays 200. ColumnWidths, when given, needs an entry for every name.
        /// </summary>
        public void InitListViewHeader(string[] headerPropertyName, int[] ColumnWidths, DIRTYPE type)
        {
            ListView lv = GetCurrentView(type);

            GridView gv = lv.View as GridView;
            GridViewColumnCollection gvcBackup = GetCurrentGridViewBackUpColumn(type);

            // Remove All Columns in ListViewGroup
            int total = gv.Columns.Count;
            for (int i = 0; i < total; i++)
            {
                // Always removes index 0, because each removal shifts the rest down. The column
                // count is read once before the loop starts.
                GroupSortGridViewColumn gsgvc = gv.Columns[0] as GroupSortGridViewColumn;
                gv.Columns.RemoveAt(0);
                gvcBackup.Add(gsgvc);
            }

            for (int i = 0; i < headerPropertyName.Length; i++)
            {
                // The loop breaks right after changing gvcBackup. Going on enumerating a
                // collection that was modified would throw on the next step.
                foreach (GridViewColumn gvc in gvcBackup)
                {
                    GroupSortGridViewColumn gsgvc = gvc as GroupSortGridViewColumn;
                    if (headerPropertyName[i].CompareTo(gsgvc.SortPropertyName) == 0)
                    {
                        if (ColumnWidths != null && ColumnWidths[i] > gsgvc.DefaultWidth)
                        {
                            gsgvc.Width = ColumnWidths[i];
                        }
                        else
                        {
                            gsgvc.Width = gsgvc.DefaultWidth;
                        }

                        gvcBackup.Remove(gsgvc);
                        gv.Columns.Add(gsgvc);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Resets only the visible columns to their DefaultWidth. Hidden columns in the backup
        /// collection keep their widths.
        /// </summary>
        private void AdjustColmnSize()
        {
            ListView lv = GetCurrentView(DirType);
            GridView gv = lv.View as GridView;
            foreach (GridViewColumn gvc in gv.Columns)
            {
                GroupSortGridViewColumn gsgvc = gvc as GroupSortGridViewColumn;
                gsgvc.Width = gsgvc.DefaultWidth;
            }
        }

        /// <summary>
        /// Moves one column between the visible GridView and the type's backup collection, matched
        /// by SortPropertyName. A column shown again is added at the right end. A name that is not
        /// found changes nothing. Each loop breaks right after changing the collection it is
        /// enumerating.
        /// </summary>
        private void SetGridViewColumnHeader(bool AddColumn, string header)
        {
            ListView lv = GetCurrentView(DirType);

            GridView gv = lv.View as GridView;
            GridViewColumnCollection gvcBackup = GetCurrentGridViewBackUpColumn(DirType);

            if (AddColumn)
            {
                // GvcBackup에 넣어진 컬럼은 삭제
                foreach (GridViewColumn gvc in gvcBackup)
                {
                    GroupSortGridViewColumn gsgvc = gvc as GroupSortGridViewColumn;
                    if (header.CompareTo(gsgvc.SortPropertyName) == 0)
                    {
                        gvcBackup.Remove(gsgvc);
                        gv.Columns.Add(gsgvc);
                        break;
                    }
                }
            }
            else
            {
                foreach (GridViewColumn gvc in gv.Columns)
                {
                    GroupSortGridViewColumn gsgvc = gvc as GroupSortGridViewColumn;
                    if (header.CompareTo(gsgvc.SortPropertyName) == 0)
                    {
                        gv.Columns.Remove(gsgvc);
                        gvcBackup.Add(gsgvc);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Each media type keeps its own store of hidden columns. Every value other than IMAGE,
        /// SOUND or VIDEO shares the general contents store.
        /// </summary>
        private GridViewColumnCollection GetCurrentGridViewBackUpColumn(DIRTYPE type)
        {
            switch (type)
            {
                case DIRTYPE.IMAGE:
                    return ListViewInfo.ImageColumns;
                case DIRTYPE.SOUND:
                    return ListViewInfo.SoundColumns;
                case DIRTYPE.VIDEO:
                    return ListViewInfo.VideoColumns;
                default:
                    return ListViewInfo.ContentsColumns;
            }
        }


        /// <summary>
        /// Sorts first by the type's folder sort property, in its last direction, and then by the
        /// clicked column. Clicking the header that was last sorted ascending sorts it descending,
        /// and any other click sorts ascending. A first click on Size sorts ascending, the next
        /// descending, the next ascending again. Headers are matched by object reference. The sort
        /// is applied only when both properties are set, but the header and direction are always
        /// saved.
        /// </summary>
        private void SortListViewItems(GridViewColumnHeader gvch, DIRTYPE type)
        {
            // check null item
            if (gvch == null || gvch.Role == GridViewColumnHeaderRole.Padding)
            {
                return;
            }

            //save selected item
            MediaElement CurrentItem = GetPlayIndexItem();

            ListView lv = GetCurrentView(type);

            ListSortDirection newDirection = ListSortDirection.Ascending;
            GridViewColumnHeader lastSortedGVCH = GetLastSortedGridViewColumnHeader(type);
            ListSortDirection lastSortedLSD = GetLastSortedListSortDirection(type);
            ListSortDirection lastFolderSortedLSD = GetLastFolderSortedListSortDirection(type);
            string folderSortProperty = GetFolderSortProperty(type);

            if (gvch == lastSortedGVCH && lastSortedLSD == ListSortDirection.Ascending)
            {
                newDirection = ListSortDirection.Descending;
            }

            string headerSortProperty = (gvch.Column as GroupSortGridViewColumn).SortPropertyName;

            // Applay sort
            if (lv != null && !string.IsNullOrEmpty(folderSortProperty) && !string.IsNullOrEmpty(headerSortProperty))
            {
                lv.Items.SortDescriptions.Clear();
                lv.Items.SortDescriptions.Add(new SortDescription(folderSortProperty, lastFolderSortedLSD));
                lv.Items.SortDescriptions.Add(new SortDescription(headerSortProperty, newDirection));
                lv.Items.Refresh();
            }

            // Save last header and ListSortDirection
            SetLastSortedInfo(type, gvch, newDirection);

            //restore selected item
            RefreshPlayIndex(CurrentItem);
        }

        /// <summary>
        /// Sorts first by the chosen folder property and then, if a header was sorted earlier for
        /// this type, by that header in its saved direction. Choosing the property that was last
        /// sorted ascending flips it to descending, and any other choice sorts ascending. The new
        /// property and direction are saved even when no view exists.
        /// </summary>
        private void SortListViewItems(string FolderSortProperty, DIRTYPE type)
        {
            //save selected item
            MediaElement CurrentItem = GetPlayIndexItem();

            ListView lv = GetCurrentView(type);

            ListSortDirection newDirection = ListSortDirection.Ascending;
            GridViewColumnHeader lastSortedGVCH = GetLastSortedGridViewColumnHeader(type);
            string folderSortProperty = GetFolderSortProperty(type);
            ListSortDirection lastFolderSortedLSD = GetLastFolderSortedListSortDirection(type);

            if (FolderSortProperty.Equals(folderSortProperty) && lastFolderSortedLSD == ListSortDirection.Ascending)
            {
                newDirection = ListSortDirection.Descending;
            }

            // Applay sort
            if (lv != null && !string.IsNullOrEmpty(FolderSortProperty))
            {
                lv.Items.SortDescriptions.Clear();
                lv.Items.SortDescriptions.Add(new SortDescription(FolderSortProperty, newDirection));

                // Tag (Filename, Filesize, Filetype, Date)
                if (lastSortedGVCH != null)
                {
                    ListSortDirection lastSortedLSD = GetLastSortedListSortDirection(type);
                    string headerSortProperty = (lastSortedGVCH.Column as GroupSortGridViewColumn).SortPropertyName;
                    lv.Items.SortDescriptions.Add(new SortDescription(headerSortProperty, lastSortedLSD));
                }

                lv.Items.Refresh();
            }

            // Save last header and ListSortDirection
            SetLastFolderSortedInfo(type, FolderSortProperty, newDirection);

            //restore selected item
            RefreshPlayIndex(CurrentItem);
        }

        /// <summary>
        /// Reads the last sorted header for the given type. Any type other than IMAGE, SOUND or
        /// VIDEO uses the general contents slot, as do the other getters and setters below.
        /// </summary>
        private GridViewColumnHeader GetLastSortedGridViewColumnHeader(DIRTYPE type)
        {
            switch (type)
            {
                case DIRTYPE.IMAGE:
                    return ListViewInfo.ImageListLastSortedGVCH;
                case DIRTYPE.SOUND:
                    return ListViewInfo.SoundListLastSortedGVCH;
                case DIRTYPE.VIDEO:
                    return ListViewInfo.VideoListLastSortedGVCH;
                default:
                    return ListViewInfo.ContentsListLastSortedGVCH;
            }
        }

        private ListSortDirection GetLastSortedListSortDirection(DIRTYPE type)
        {
            switch (type)
            {
                case DIRTYPE.IMAGE:
                    return ListViewInfo.ImageListLastSortedLSD;
                case DIRTYPE.SOUND:
                    return ListViewInfo.SoundListLastSortedLSD;
                case DIRTYPE.VIDEO:
                    return ListViewInfo.VideoListLastSortedLSD;
                default:
                    return ListViewInfo.ContentsListLastSortedLSD;
            }
        }

        private ListSortDirection GetLastFolderSortedListSortDirection(DIRTYPE type)
        {
            switch (type)
            {
                case DIRTYPE.IMAGE:
                    return ListViewInfo.ImageListLastFolderSortedLSD;
                case DIRTYPE.SOUND:
                    return ListViewInfo.SoundListLastFolderSortedLSD;
                case DIRTYPE.VIDEO:
                    return ListViewInfo.VideoListLastFolderSortedLSD;
                default:
                    return ListViewInfo.ContentsListLastFolderSortedLSD;
            }
        }

        /// <summary>
        /// Saves the header and direction that the next header click compares against to decide
        /// whether to flip the direction.
        /// </summary>
        private void SetLastSortedInfo(DIRTYPE type, GridViewColumnHeader gvch, ListSortDirection lsd)
        {
            switch (type)
            {
                case DIRTYPE.IMAGE:
                    ListViewInfo.ImageListLastSortedGVCH = gvch;
                    ListViewInfo.ImageListLastSortedLSD = lsd;
                    break;
                case DIRTYPE.SOUND:
                    ListViewInfo.SoundListLastSortedGVCH = gvch;
                    ListViewInfo.SoundListLastSortedLSD = lsd;
                    break;
                case DIRTYPE.VIDEO:
                    ListViewInfo.VideoListLastSortedGVCH = gvch;
                    ListViewInfo.VideoListLastSortedLSD = lsd;
                    break;
                default:
                    ListViewInfo.ContentsListLastSortedGVCH = gvch;
                    ListViewInfo.ContentsListLastSortedLSD = lsd;
                    break;
            }
        }

        /// <summary>
        /// Empty or null means no folder sort has been chosen for the type, and SortListViewItems
        /// then skips applying a header sort.
        /// </summary>
        private string GetFolderSortProperty(DIRTYPE type)
        {
            switch (type)
            {
                case DIRTYPE.IMAGE:
                    return ListViewInfo.ImageListFolderSortProperty;
                case DIRTYPE.SOUND:
                    return ListViewInfo.SoundListFolderSortProperty;
                case DIRTYPE.VIDEO:
                    return ListViewInfo.VideoListFolderSortProperty;
                default:
                    return ListViewInfo.ContentsListFolderSortProperty;
            }
        }

        private void SetLastFolderSortedInfo(DIRTYPE type, string property, ListSortDirection lsd)
        {
            switch (type)
            {
                case DIRTYPE.IMAGE:
                    ListViewInfo.ImageListFolderSortProperty = property;
                    ListViewInfo.ImageListLastFolderSortedLSD = lsd;
                    break;
                case DIRTYPE.SOUND:
                    ListViewInfo.SoundListFolderSortProperty = property;
                    ListViewInfo.SoundListLastFolderSortedLSD = lsd;
                    break;
                case DIRTYPE.VIDEO:
                    ListViewInfo.VideoListFolderSortProperty = property;
                    ListViewInfo.VideoListLastFolderSortedLSD = lsd;
                    break;
                default:
                    ListViewInfo.ContentsListFolderSortProperty = property;
                    ListViewInfo.ContentsListLastFolderSortedLSD = lsd;
                    break;
            }
        }

        /// <summary>
        /// Clears the view's sort descriptions only. The saved header, folder property and
        /// directions stay, so the next click still toggles relative to them.
        /// </summary>
        public void ResetSort()
        {
            ListView lv = GetCurrentView(DirType);
            if (lv != null)
            {
                lv.Items.SortDescriptions.Clear();
                lv.Items.Refresh();
            }
        }

        /// <summary>
        /// Lower-cases the text and keeps root items whose Title contains it, and for audio items
        /// also their Artist or Album. Each item is added at most once. For "Lo", a title "Hello"
        /// matches because both sides are lower-cased with the current culture. Empty text rebinds
        /// the full root list. The search list copies the root list's Grouping, so results group
        /// the same way.
        /// </summary>
        private void SearchListViewItems(string text)
        {
            Global.DebugLog("SearchListViewItems(ENTER) : " + text);

            //save selected item
            MediaElement CurrentItem = GetPlayIndexItem();

            text = text.ToLower();
            bool bSearch = false;
            if (!string.IsNullOrEmpty(text))
            {
                bSearch = true;
                SearchElement.Clear();
                SearchElement.Grouping = RootElement.SubElement.Grouping;

                try
                {
                    foreach (MediaElement me in RootElement.SubElement)
                    {
                        ArrayList checkFilder = new ArrayList();

                        if (!string.IsNullOrEmpty(me.Title))
                        {
                            checkFilder.Add(me.Title.ToLower());
                        }
                        if (me.MediaType == EMediaType.AudioItem)
                        {
                            if (!string.IsNullOrEmpty(me.Artist))
                            {
                                checkFilder.Add(me.Artist.ToLower());
                            }
                            if (!string.IsNullOrEmpty(me.Album))
                            {
                                checkFilder.Add(me.Album.ToLower());
                            }
                        }

                        foreach (string check in checkFilder)
                        {
                            if (!string.IsNullOrEmpty(check))
                            {
                                if (check.Contains(text))
                                {
                                    SearchElement.Add(me);
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Global.DebugLog(ex.ToString());
                }
            }
            // Binds either the search results or the full root list to the current type's view.
            // The play position is then recomputed, because the playing item's row number differs
            // between the two lists.
            SetListViewItemsSource(DirType, bSearch);

            //restore selected item
            RefreshPlayIndex(CurrentItem);

            Global.DebugLog("SearchListViewItems(EXIT) : " + text);
        }

        /// <summary>
        /// True when the current view's selection count equals the number of items in the root
        /// list. The count is taken against the root list even while a search shows fewer rows. Any
        /// exception, such as the view not being set, returns false.
        /// </summary>
        private bool IsSelectedAll()
        {
            try
            {
                int selectedCnt = 0;
                int totalCnt = RootElement.SubElement.Count;

                switch (DirType)
                {
                    case DIRTYPE.IMAGE:
                        selectedCnt = _imageList.LV_FILE.SelectedItems.Count;
                        break;
                    case DIRTYPE.SOUND:
                        selectedCnt = _soundList.LV_FILE.SelectedItems.Count;
                        break;
                    case DIRTYPE.VIDEO:
                        selectedCnt = _videoList.LV_FILE.SelectedItems.Count;
                        break;
                    default:
                        selectedCnt = _contentsList.LV_FILE.SelectedItems.Count;
                        break;
                }

                if (selectedCnt == totalCnt)
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Reads the selection count of the view chosen by the given type. This needs that view to
        /// be set.
        /// </summary>
        private int GetListViewSelectedItemsCount(DIRTYPE type)
        {
            int count = 0;

            switch (type)
            {
                case DIRTYPE.IMAGE:
                    count = _imageList.LV_FILE.SelectedItems.Count;
                    break;
                case DIRTYPE.SOUND:
                    count = _soundList.LV_FILE.SelectedItems.Count;
                    break;
                case DIRTYPE.VIDEO:
                    count = _videoList.LV_FILE.SelectedItems.Count;
                    break;
                default:
                    count = _contentsList.LV_FILE.SelectedItems.Count;
                    break;
            }

            return count;
        }

        /// <summary>
        /// Rebuilds a device submenu each time the menu opens, chosen by the item's string Tag.
        /// "PlayToDevice" lists renderers, and "UpLoad" and "DownLoad" list servers. Clearing the
        /// items first keeps the list in step with the current devices. The submenu is hidden when
        /// its device list is empty. mi.Tag must be a string.
        /// </summary>
        public void SetAddToDeviceList(MenuItem mi)
        {
            if (mi != null)
            {
                mi.Items.Clear();

                string menuTag = mi.Tag as string;
                if (menuTag.CompareTo("PlayToDevice") == 0)
                {
                    DMRList dmrList = DMRListViewModel.Instance.DMR_LIST;
                    if (dmrList.Count > 0)
                    {
                        foreach (DMRElement item in dmrList)
                        {
                            MenuItem menu = new MenuItem();
                            menu.Header = item.NAME;
                            // Renderer entries carry the DMRElement itself, which
                            // AddToDeviceListClick reads back from DataContext.
                            menu.DataContext = item;
                            menu.Click += new RoutedEventHandler(AddToDeviceListClick);
                            mi.Items.Add(menu);
                        }

                        mi.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        mi.Visibility = Visibility.Collapsed;
                    }
                }
                else if (menuTag.CompareTo("UpLoad") == 0)
                {
                    DMSList dmsList = DMSListViewModel.Instance.DMS_LIST;
                    if (dmsList.Count > 0)
                    {
                        int i = 0;
                        foreach (DMSElement item in dmsList)
                        {
                            MenuItem menu = new MenuItem();
                            menu.Header = item.NAME;
                            // Server entries carry their position in DMS_LIST rather than the
                            // element. The post-increment gives the first server 0, the second 1,
                            // and so on.
                            menu.DataContext = i++;
                            menu.Click += new RoutedEventHandler(UploadToDeviceListClick);
                            mi.Items.Add(menu);
                        }
                        mi.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        mi.Visibility = Visibility.Collapsed;
                    }
                }
                else if (menuTag.CompareTo("DownLoad") == 0)
                {
                    DMSList dmsList = DMSListViewModel.Instance.DMS_LIST;
                    if (dmsList.Count > 0)
                    {
                        // 모든 DMS에 DownloadToDeviceList를 구현해줘야 하지만 선택된 DMS(DirController Selected Item) 하나에 대해서만 Download를 수행한다
                        int i = 0;
                        foreach (DMSElement item in dmsList)
                        {
                            MenuItem menu = new MenuItem();
                            menu.Header = item.NAME;
                            menu.DataContext = i++;
                            menu.Click += new RoutedEventHandler(DownloadToDeviceListClick);
                            mi.Items.Add(menu);
                        }
                        mi.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        mi.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Asks DAPI to stop the current upload or download. Returns true only for DERR_NO_ERROR,
        /// and an exception counts as DERR_UNKNOWN. The progress windows receive this method as
        /// their stop callback.
        /// </summary>
        public bool StopDownloadUpload()
        {
            dapi_err_code errCode = dapi_err_code.DERR_NO_ERROR;

            try
            {
                errCode = DmcManager.Instance.getDAPI().DAPI_STOP_UP_DOWN_LOADING() ;
                Global.DebugLog("ContentListViewModel.StopDownloadUpload : " + errCode.ToString());
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                errCode = dapi_err_code.DERR_UNKNOWN;
            }

            return errCode == dapi_err_code.DERR_NO_ERROR ? true : false;
        }

        /// <summary>
        /// Passed to the download progress window, which polls it with a transfer id. Returns true
        /// whenever the DAPI call returns without throwing. On an exception both sizes are set to 0
        /// and false is returned.
        /// </summary>
        public bool GetDownloadProgressPosition(int id,out long total_size, out long cur_size)
        {
            try
            {
                DmcManager.Instance.getDAPI().DAPI_GET_DOWNLOAD_PROGRESS(id, out total_size, out cur_size);
                Global.DebugLog(string.Format("ContentListViewModel.GetDownloadProgressPosition : {0} / {1}", cur_size.ToString(), total_size.ToString()));

                return true;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                total_size = 0;
                cur_size = 0;
            }

            return false;
        }

        /// <summary>
        /// Maps a MIME type to a file extension through MediaPropertyHelper's dictionary. Any type
        /// not in the dictionary gets "mpg".
        /// </summary>
        private string GetExt(string mime) 
        {
            if (MediaPropertyHelper.MimeDictionary.ContainsKey(mime)) 
            { 
                return MediaPropertyHelper.MimeDictionary[mime]; 
            }
            else
                return "mpg";
        }

        /// <summary>
        /// Builds a save name from title and MIME type. Characters not allowed in file names become
        /// '-', and a counter is appended until no file with that name exists in path. For title
        /// "a:b" with extension mp3, when a-b.mp3 and a-b0.mp3 already exist, the loop tries a-b0,
        /// then a-b1, and returns a-b1.mp3.
        /// </summary>
        private string GetFileName(string path, string title, string mime)
        {
            string ext = GetExt(mime);
            string filename = title;

            //넘어온 파일 명에 특수문자가 있는지 확인한다. '-' 으로 바꾸면서
            //동일한 파일 명이 있는 지 확인 한다. '-' 으로 바뀐 파일명      
            foreach(char ch in Path.GetInvalidFileNameChars())
            {
                title = title.Replace(ch ,'-');
            }

            //중복된 파일명을 확인하기 위한 변수를 초기화 하고
            //확인을 하기 시작한다.
            filename = title;
            int postfix = 0;
            while (File.Exists(Path.Combine(path, string.Format("{0}.{1}", filename, ext))))
            {
                filename = title + postfix.ToString();
                postfix++;
            }

            return string.Format("{0}.{1}", filename, ext);
        }

        /// <summary>
        /// Starts one DAPI download of itemUri into path under a unique file name, with a trailing
        /// backslash added to the folder. The transfer id comes back through id. Returns true only
        /// for DERR_NO_ERROR. On an exception id is 0 and the result is false. The progress window
        /// calls it once per file.
        /// </summary>
        public bool DownloadToLocalDevice(string path, string itemUri, string title, string mime, out int id)
        {
            dapi_err_code errCode = dapi_err_code.DERR_NO_ERROR;

            try
            {
                string fileName = GetFileName(path, title, mime);

                errCode = DmcManager.Instance.getDAPI().DAPI_DOWNLOAD(itemUri, fileName, path + @"\", 0, out id);

                Global.DebugLog("ContentListViewModel.DownloadToLocalDevice : " + errCode.ToString());
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                id = 0;
                errCode = dapi_err_code.DERR_UNKNOWN;
            }

            return errCode == dapi_err_code.DERR_NO_ERROR ? true : false;
        }

        /// <summary>
        /// Runs on the calling thread. It sums the selected items' sizes and refuses when the total
        /// reaches the free space, so 4 GB selected with 4 GB free is refused. Otherwise it shows
        /// the progress window with download, progress and stop callbacks. It then reads the
        /// window's counters right after the popup call returns: any exit flag or media count shows
        /// the summary window, and none shows a failure message.
        /// </summary>
        public void DownloadToLocalDeviceThread(string path, ArrayList SelectedItems, string DmsName)
        {
            try
            {
                long totalSize = 0;
                foreach (MediaElement me in SelectedItems)
                {
                    totalSize += me.FileSizeValue;
                }

                // Check Free Disk Space
                long freeSpace = Global.GetFreeSpace(path);
                if (totalSize >= freeSpace)
                {
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(),
                                                             TypedMessagePanel.MessageType.Error,
                                                             Res.CMN_Toast_Transfer_Failed_FullDisk,
                                                             Res.FWD_MSG_ERROR_DL);
                    return;
                }

                DLNAProgressWindow progressWindow = new DLNAProgressWindow(path, SelectedItems, totalSize, DmsName);
                progressWindow.DownloadFileMethod = DownloadToLocalDevice;
                progressWindow.ProgressPositionMethod = GetDownloadProgressPosition;
                progressWindow.StopDownloadUploadMethod = StopDownloadUpload;
                SubFrame subframeProgress = new MessageBoxFrame(progressWindow, Res.SBR_FileTransfering);
                progressWindow.SubFrameInstance = subframeProgress;
                subframeProgress.Closed += new SubFrameCloseEventHandler(OnClosedDLNAProgressWindow);

                // Routes transfer state to this window until its Closed handler clears the
                // callback.
                TransferStateMethod = progressWindow.SetDownloadUploadState;
                WidgetEventAgent.PopupSubFrame(DLNAWidget.GetMainView(), subframeProgress, true);

                if (progressWindow.isExit || progressWindow.video_number + progressWindow.image_number + progressWindow.sound_number > 0)
                {
                    DLNACompleteWindow completeWindow = new DLNACompleteWindow(progressWindow.isExit, progressWindow.file_number, progressWindow.sound_number, progressWindow.image_number, progressWindow.video_number);
                    SubFrame subframeComplete = new MessageBoxFrame(completeWindow, "");
                    completeWindow.SubFrameInstance = subframeComplete;

                    WidgetEventAgent.PopupSubFrame(DLNAWidget.GetMainView(), subframeComplete, true);
                }
                else
                {
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Res.CHW_Msg_FailedSendFile, Res.CMN_Transfer_Failed);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Snapshots the selection, asks for a target folder and then downloads. Cancelling the
        /// folder dialog stops with nothing started. The server name is looked up by DmsUDN, with
        /// the last match winning and an empty name when none matches.
        /// </summary>
        public void DownloadToLocalDeviceClick()
        {
            Global.DebugLog("DownloadToLocalDeviceClick(ENTER)");
            try
            {
                // SelectedItem 가져오기
                ArrayList SelectedItems = new System.Collections.ArrayList();
                SelectedItems.AddRange(GetListViewSelectedItems(DirType));

                string folder = "";
                bool isChecked = openAddFolderWindow(ref folder);
                if (!isChecked)
                {
                    Global.DebugLog("Download Folder is not selected");
                    return;
                }

                string dmsName = "";
                foreach (DMSElement element in DMSListViewModel.Instance.DMS_LIST)
                {
                    if (element.UDN.Equals(DmsUDN))
                    {
                        dmsName = element.NAME;
                    }
                }

                DownloadToLocalDeviceThread(folder, SelectedItems, dmsName);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
            Global.DebugLog("DownloadToLocalDeviceClick(EXIT)");
        }

        /// <summary>
        /// Finds the folder by cutting ItemPath at the first occurrence of fileName. For
        /// "D:\Music\song.mp3" and "song.mp3" the index is 9, giving "D:\Music\". If fileName does
        /// not occur, Substring throws and the result is false. If it first occurs earlier in the
        /// path, the cut happens there. Returns true only for DERR_NO_ERROR.
        /// </summary>
        public bool UploadToDeviceList(string fileName, string ItemPath, string dmsUdn)
        {
            dapi_err_code errCode = dapi_err_code.DERR_NO_ERROR;
            try
            {
                // ShareFolder부터 FilePath를 Parsing해서 가져온다
                int shareFolderIndex = ItemPath.IndexOf(fileName);
                string path = ItemPath.Substring(0, shareFolderIndex);

                errCode = DmcManager.Instance.getDAPI().DAPI_UPLOAD(null, fileName, path, dmsUdn);
                Global.DebugLog("ContentListViewModel.UploadToDeviceList : " + errCode.ToString());
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                errCode = dapi_err_code.DERR_UNKNOWN;
            }

            return errCode == dapi_err_code.DERR_NO_ERROR ? true : false;
        }

        /// <summary>
        /// Runs on the calling thread. With one item selected, a missing file shows a message and
        /// stops. With several, each item's FileExist flag is refreshed without messages and the
        /// upload goes on. Then it opens the progress window with upload and stop callbacks, and
        /// chooses between the summary window and a failure message by the window's counters, as
        /// the download path does.
        /// </summary>
        public void UploadToDeviceListThread(DMSElement dmsElement, ArrayList SelectedItems)
        {
            try
            {
                // 하나일때만 Exist체크 후 없으면 리턴
                if (SelectedItems.Count == 1)
                {
                    if (!CheckFileExist(SelectedItems[0] as MediaElement))
                    {
                        return;
                    }
                }
                // 여러개 일때는 Message를 띄우지 않고 진행을 시킨다
                else
                {
                    foreach (MediaElement me in SelectedItems)
                    {
                        CheckFileExist(me, false);
                    }
                }

                // DLNAProgress & Complete Window에서 
                // DMSList를 가지고 있어야 Upload후 목록 갱신을 시킬 수 있다.
                // Upload함수에서 UI와 연결되어 있지 않아서 Upload 종료 후
                // 목록을 갱신시키지 못해 DMSListViewModel에서 가지고 있던
                // DMSList를 넘긴다.
                DLNAProgressWindow progressWindow = new DLNAProgressWindow(dmsElement, SelectedItems);
                progressWindow.UploadFileMethod = UploadToDeviceList;
                progressWindow.StopDownloadUploadMethod = StopDownloadUpload;
                SubFrame subframeProgress = new MessageBoxFrame(progressWindow, Res.SBR_FileTransfering);
                progressWindow.SubFrameInstance = subframeProgress;
                subframeProgress.Closed += new SubFrameCloseEventHandler(OnClosedDLNAProgressWindow);

                TransferStateMethod = progressWindow.SetDownloadUploadState;
                WidgetEventAgent.PopupSubFrame(DLNAWidget.GetMainView(), subframeProgress, true);

                if (progressWindow.isExit || progressWindow.video_number + progressWindow.image_number + progressWindow.sound_number > 0) {
                    DLNACompleteWindow completeWindow = new DLNACompleteWindow(progressWindow.isExit, progressWindow.file_number, progressWindow.sound_number, progressWindow.image_number, progressWindow.video_number);
                    SubFrame subframeComplete = new MessageBoxFrame(completeWindow, "");
                    completeWindow.SubFrameInstance = subframeComplete;

                    WidgetEventAgent.PopupSubFrame(DLNAWidget.GetMainView(), subframeComplete, true);
                } else { 
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Res.CHW_Msg_FailedSendFile, Res.CMN_Transfer_Failed);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Drops the callback when the progress window closes, so no state is reported to a closed
        /// window.
        /// </summary>
        private void OnClosedDLNAProgressWindow(object sender, EventArgs args)
        {
            TransferStateMethod = null;
        }

        /// <summary>
        /// Takes the directory of the first item in the expander's group and asks the directory
        /// view model to cancel that path.
        /// </summary>
        public void DeleteFolder(Expander ep)
        {
            if (ep != null)
            {
                CollectionViewGroup cvg = ep.DataContext as CollectionViewGroup;
                if (cvg != null)
                {
                    MediaElement me = cvg.Items[0] as MediaElement;
                    if (me != null)
                    {
                        DirectoryListViewModel.Instance.CancelDirectory(me.Directory.PATH);
                    }
                }
            }
        }

        // 클릭한 지점에 있는 아이템 정보 반환
        private MediaElement GetCurrentItem(ListView lv, GetPositionDelegate getPosition)
        {
            MediaElement dataObject = null;

            // While the item containers are still being generated, no row can be hit-tested, so
            // null is returned and the caller ignores the mouse event.
            if (lv.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return dataObject;
            }

            // Checks rows in list order and stops at the first whose bounds contain the pointer.
            // Rows without a generated container give null and never match.
            for (int i = 0; i < lv.Items.Count; i++)
            {
                ListViewItem item = lv.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
                if (IsMouseOverItem(item, getPosition))
                {
                    dataObject = lv.Items[i] as MediaElement;
                    break;
                }
            }

            return dataObject;
        }
        /// <summary>
        /// Measures the item's descendant bounds and the pointer position in the item's own
        /// coordinates, so the test needs no transform between the two. A null item is never under
        /// the pointer.
        /// </summary>
        private bool IsMouseOverItem(Visual item, GetPositionDelegate getPosition)
        {
            bool isMouseOver = false;

            if (item != null)
            {
                Rect bounds = VisualTreeHelper.GetDescendantBounds(item);
                Point mousePos = getPosition((IInputElement)item);
                isMouseOver = bounds.Contains(mousePos);
            }
            return isMouseOver;
        }

        // ListView에서 선택된 다중 아이템 ArrayList로 담기
        private ArrayList CreateDataObjectFromList(ListView lv)
        {
            ArrayList da = new ArrayList();

            // Returns an empty list unless something is selected. Otherwise it copies every
            // selected item into a new list, which becomes the drag payload rather than the live
            // selection collection.
            if (lv != null && lv.SelectedItem != null)
            {
                if (lv.SelectedItems.Count > 0)
                {
                    foreach (MediaElement me in lv.SelectedItems)
                    {
                        da.Add(me);
                    }
                }
            }

            return da;
        }

        // ScrollBar 또는 ListView Header에 마우스가 위치했을 경우 X...
        private bool IsCanDraggable(MouseButtonEventArgs e)
        {
            // False when the event came from inside a ScrollBar or the GridView header row.
            // Scrollbar drags and header clicks then neither select, play nor start a drag.
            bool bRet = true;
            ScrollBar sb = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ScrollBar)) as ScrollBar;
            if (sb != null)
            {
                bRet = false;
            }

            GridViewHeaderRowPresenter ghrp = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;
            if (ghrp != null)
            {
                bRet = false;
            }

            return bRet;
        }

        public void InitItemSource()
        {
            // Runs synchronously on the UI thread. Only when no remote server is selected, it
            // switches to the grouped sound view, reloads it from the directory list and turns on
            // automatic vertical scrolling for the sound list.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (string.IsNullOrEmpty(dmsUDN))
                {
                    DIRTYPE type = DIRTYPE.SOUND;
                    SetListViewType(type, true, null);
                    ResetItemSource(true);

                    System.Windows.Controls.ScrollViewer.SetVerticalScrollBarVisibility(_soundList.LV_FILE, ScrollBarVisibility.Auto);
                }
            }));
        }

        /// <summary>
        /// Binds either the search results or the full root list to the view for the type and turns
        /// on its automatic vertical scrollbar. A view that is not set is skipped.
        /// </summary>
        private void SetListViewItemsSource(DIRTYPE type, bool search)
        {
            MediaList tempElement;

            if (search)
            {
                tempElement = SearchElement;
            }
            else
            {
                tempElement = RootElement.SubElement;
            }

            switch (type)
            {
                case DIRTYPE.IMAGE:
                    if (_imageList != null)
                    {
                        _imageList.LV_FILE.ItemsSource = tempElement;
                        System.Windows.Controls.ScrollViewer.SetVerticalScrollBarVisibility(_imageList.LV_FILE, ScrollBarVisibility.Auto);
                    }
                    break;

                case DIRTYPE.SOUND:
                    if (_soundList != null)
                    {
                        _soundList.LV_FILE.ItemsSource = tempElement;
                        System.Windows.Controls.ScrollViewer.SetVerticalScrollBarVisibility(_soundList.LV_FILE, ScrollBarVisibility.Auto);
                    }
                    break;

                case DIRTYPE.VIDEO:
                    if (_videoList != null)
                    {
                        _videoList.LV_FILE.ItemsSource = tempElement;
                        System.Windows.Controls.ScrollViewer.SetVerticalScrollBarVisibility(_videoList.LV_FILE, ScrollBarVisibility.Auto);
                    }
                    break;

                default:
                    if (_contentsList != null)
                    {
                        _contentsList.LV_FILE.ItemsSource = tempElement;
                        System.Windows.Controls.ScrollViewer.SetVerticalScrollBarVisibility(_contentsList.LV_FILE, ScrollBarVisibility.Auto);
                    }
                    break;
            }
        }

        /// <summary>
        /// Empties the root list and rebinds it, which leaves the current view empty.
        /// </summary>
        public void ClearItemSource()
        {
            RootElement.SubElement.Clear();
            SetListViewItemsSource(DirType, false);
        }

        /// <summary>
        /// Chooses the type to show from the directory list, preferring sound, then image, then
        /// video, and using sound when none exist. The loop stops early once all three have been
        /// seen. SetListViewType then clears the root list, turns on grouping and resets DmsUDN to
        /// null.
        /// </summary>
        private void SetDirTypeInContentsList()
        {
            bool bSound = false;
            bool bImage = false;
            bool bVideo = false;

            foreach (DirectoryElement d in DirectoryListViewModel.Instance.DIR_LIST)
            {
                if (bSound && bImage && bVideo)
                {
                    break;
                }

                switch (d.DirType.TYPE)
                {
                    case DIRTYPE.SOUND:
                        bSound = true;
                        break;

                    case DIRTYPE.IMAGE:
                        bImage = true;
                        break;

                    case DIRTYPE.VIDEO:
                        bVideo = true;
                        break;

                    default:
                        break;
                }
            }

            DIRTYPE type = DIRTYPE.SOUND;
            if (bSound)
            {
                type = DIRTYPE.SOUND;
            }
            else if (bImage)
            {
                type = DIRTYPE.IMAGE;
            }
            else if (bVideo)
            {
                type = DIRTYPE.VIDEO;
            }

            SetListViewType(type, true, null);
        }

        // Root Tree가 바뀌면 직함수로 호출, 비우기 버튼에서 호출
        // Fisrt(true) : Root Tree가 바뀌어서 호출하는 경우
        // 비우기 버튼 : false (DmsUDN은 Null)
        public void ResetItemSource(bool directory)
        {
            // Starts each reset with an empty directory element, so DirectoryFocus matches nothing
            // unless a directory is added below.
            DirectoryItemElement = new DirectoryElement();

            // True when the directory list changed. With grouping, the list is rebuilt from every
            // directory of the current type. Without grouping, the list is kept if the first
            // item's directory is still present. Otherwise it is cleared, only the first directory
            // of the current type is added, and the player's playlist is refreshed when no
            // remaining directory holds the selected media.
            if (directory)
            {
                // 현재 선택된 DIR이 변하면 List를 초기화 한다
                if (rootElement.SubElement.Grouping)
                {
                    RootElement.SubElement.Clear();
                    foreach (DirectoryElement item in DirectoryListViewModel.Instance.DIR_LIST)
                    {
                        if (item.DirType.TYPE == DirType)
                        {
                            RootElement.SubElement.AddMediaList(item);
                        }
                    }
                }
                else
                {
                    if (RootElement.SubElement.Count > 0)
                    {
                        bool bReset = true;
                        string currentSelectedDir = (RootElement.SubElement[0] as MediaElement).Directory.PATH;
                        foreach (DirectoryElement item in DirectoryListViewModel.Instance.DIR_LIST)
                        {
                        // View Expander Header에서 선택한 Director 그룹을 포함하면 리셋되지 않음
                            if (item.PATH.CompareTo(currentSelectedDir) == 0)
                            {
                                bReset = false;
                                break;
                            }
                        }

                        if (bReset)
                        {
                            RootElement.SubElement.Clear();
                            // 지워지는 Directory에서 현재 선택된 미디어를 포함했는지 여부 조사 
                            bool bContains = false;
                            foreach (DirectoryElement item in DirectoryListViewModel.Instance.DIR_LIST)
                            {
                                if (item.MEDIALIST.Contains(PlayerManager.Instance.SelectedMedia))
                                {
                                    bContains = true;
                                }

                                if (item.DirType.TYPE == DirType)
                                {
                                    if (RootElement.SubElement.Count == 0)
                                    {
                                        RootElement.SubElement.AddMediaList(item);
                                        DirectoryItemElement = item;
                                    }
                                }
                            }

                            if (!bContains)
                            {
                                // 재생중인 미디어가 삭제된 디렉토리에 있는 것이면 지워진 디렉토리 이하의 미디어는 Playlist에서 삭제한다 
                                PlayerManager.Instance.RefreshPlaylist(false);
                            }
                        }   // end if (bReset)
                    }
                }
            }
            else
            {
                // DMS Delete를 수행했으면 ListViewItemsSource를 Clear, 
                // DMS Delete를 수행하지 않았는데 ResetItemSource호출한 비우기 버튼을 누르면 수행하지 않음
                if (!string.IsNullOrEmpty(DmsUDN))
                {
                    // The remote listing is emptied only when its server is no longer in the
                    // server list. A clear request while the server is still there changes
                    // nothing.
                    bool bReset = true;
                    foreach (DMSElement element in DMSListViewModel.Instance.DMS_LIST)
                    {
                        if (element.UDN.CompareTo(DmsUDN) == 0)
                        {
                            bReset = false;
                            break;
                        }
                    }

                    if (bReset)
                    {
                        RootElement.SubElement.Clear();
                    }
                }
            }

            // 비우기 버튼을 누르는 경우 ListViewItemsSource를 비우기 때문에 항상 Set, 
            // 비우기 버튼을 누르지 않았을 때 다른경우는 Count가 0 이상이면 Set하지 않는다
            if (RootElement.SubElement.Count <= 0)
            {
                // An empty list, from any of the paths above, switches to the preferred type
                // through SetDirTypeInContentsList. That also resets DmsUDN to null and grouping
                // to on, and then every directory of that type is added.
                SetDirTypeInContentsList();
                foreach (DirectoryElement item in DirectoryListViewModel.Instance.DIR_LIST)
                {
                    if (item.DirType.TYPE == DirType)
                    {
                        RootElement.SubElement.AddMediaList(item);
                        DirectoryItemElement = item;
                    }
                }
            }

            SetListViewItemsSource(DirType, false);

            DirectoryGrouping = rootElement.SubElement.Grouping;

            // Focus is set after the new source is bound, and the list or no-item notice follows
            // whether any directory of the current type exists.
            DirectoryFocus();
            if (SharedFolderExist())
            {
                SetContentListState(ContentListState.List);
            }
            else
            {
                SetContentListState(ContentListState.NoItem);
            }

            if (_contentsList != null)
            {
                System.Windows.Controls.ScrollViewer.SetVerticalScrollBarVisibility(_contentsList.LV_FILE, ScrollBarVisibility.Auto);
            }
            if (_videoList != null)
            {
                System.Windows.Controls.ScrollViewer.SetVerticalScrollBarVisibility(_videoList.LV_FILE, ScrollBarVisibility.Auto);
            }
            if (_imageList != null)
            {
                System.Windows.Controls.ScrollViewer.SetVerticalScrollBarVisibility(_imageList.LV_FILE, ScrollBarVisibility.Auto);
            }
            if (_soundList != null)
            {
                System.Windows.Controls.ScrollViewer.SetVerticalScrollBarVisibility(_soundList.LV_FILE, ScrollBarVisibility.Auto);
            }
        }

        // 마지막으로 추가된 Directory가 Focus를 받도록 한다
        // Default는 메뉴로 Groping 되었을 때 마지막에 추가된 Directory의 Expander Header에 Focus를 맞춘다(이 경우 DirectoryGrouping != 0)
        // 비우지 않고 Directory를 추가했을 때는 DType을 비교해서 해당 Type인 사운드/이미지/비디오로 Focus를 맞춘다
        private void DirectoryFocus()
        {
            // With grouping, this finds the first GroupItem in the directory list box and takes
            // its parent panel. It picks child 0 for sound, 1 for image and 2 for video, so it
            // relies on the groups being in that order. It then marks that group's expander toggle
            // as selected and clears the one stored before. The selection runs synchronously at
            // Background priority, after pending layout.
            if (DirectoryGrouping)
            {
                GroupItem gItem = VisualTreeSearch.GetDescendantByType(directoryListView.LB_DIR, typeof(GroupItem)) as GroupItem;
                if (gItem != null)
                {
                    var parent = VisualTreeHelper.GetParent(gItem) as Panel;
                    if (parent != null)
                    {
                        int child = 0;
                        switch (DirType)
                        {
                            case DIRTYPE.IMAGE:
                                child = 1;
                                break;
                            case DIRTYPE.SOUND:
                                child = 0;
                                break;
                            case DIRTYPE.VIDEO:
                                child = 2;
                                break;
                        }

                        GroupItem gitem = VisualTreeHelper.GetChild(parent, child) as GroupItem;
                        if (gitem != null)
                        {
                            Expander ep = VisualTreeSearch.GetDescendantByType(gitem, typeof(Expander)) as Expander;
                            if (ep != null)
                            {
                                ExpanderToggleButton tb = VisualTreeSearch.GetDescendantByType(ep, typeof(ExpanderToggleButton)) as ExpanderToggleButton;
                                if (tb != null)
                                {
                                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
                                    {
                                        if (Global.DirectoryExpanderItem != null)
                                        {
                                            Global.DirectoryExpanderItem.IsSelected = false;
                                        }
                                        Global.DirectoryExpanderItem = tb;
                                        Global.DirectoryExpanderItem.IsSelected = true;
                                    }));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without grouping, this selects the directory list box item whose type matches
                // DirType and whose name matches DirectoryItemElement. Each match selects in turn,
                // so the last match stays selected and the one stored before is cleared.
                if (directoryListView != null && directoryListView.LB_DIR.Items != null)
                {
                    if (directoryListView.LB_DIR.Items.Count > 0)
                    {
                        foreach (DirectoryElement item in directoryListView.LB_DIR.Items)
                        {
                            if (item.DirType.TYPE == DirType && item.NAME == DirectoryItemElement.NAME)
                            {
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
                                {
                                    if (Global.DirectoryItem != null)
                                    {
                                        Global.DirectoryItem.IsSelected = false;
                                    }
                                    Global.DirectoryItem = directoryListView.LB_DIR.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                                    Global.DirectoryItem.IsSelected = true;
                                }));
                            }
                        }
                    }
                }
            }
        }

        // Type을 지정하고 ListView의 Item Source를 지정한다
        public void SetListViewType(DIRTYPE type, bool grouping, string UDN)
        {
            // PlayIndex -1 means no item of the new list is playing. The root list is emptied,
            // given the new grouping flag and bound to the view for the type.
            listviewInfo.PlayIndex = -1;
            DmsUDN = UDN;
            RootElement.SubElement.Clear();
            RootElement.SubElement.Grouping = grouping;
            DirType = type;

            SetListViewItemsSource(type, false);

            // A local listing (no UDN) shows the close button, shows the no-item notice when no
            // directory of the type exists, and allows dropping on the server list but not on the
            // directory list. A remote listing hides the close button and the notices and reverses
            // the drop rules.
            if (string.IsNullOrEmpty(UDN))
            {
                CloseBtnVisibility = Visibility.Visible;
                if (SharedFolderExist())
                {
                    SetContentListState(ContentListState.List);
                }
                else
                {
                    SetContentListState(ContentListState.NoItem);
                }
                DirectoryListViewModel.Instance.AllowDropState = false;
                DMSListViewModel.Instance.AllowDropState = true;
            }
            else
            {
                CloseBtnVisibility = Visibility.Collapsed;
                SetContentListState(ContentListState.List);
                DirectoryListViewModel.Instance.AllowDropState = true;
                DMSListViewModel.Instance.AllowDropState = false;
            }

            FolderSortBtnIsEnable = grouping;

            // For a grouped local listing, the folder sort button is enabled only with at least
            // two directories of the type. Two sound directories enable it and one disables it.
            // Remote listings keep whatever grouping gave.
            if (grouping && string.IsNullOrEmpty(UDN))
            {
                int count = 0;
                foreach (DirectoryElement item in DirectoryListViewModel.Instance.DIR_LIST)
                {
                    if (type.Equals(item.DirType.TYPE))
                    {
                        count++;
                    }
                }

                if (count <= 1)
                {
                    FolderSortBtnIsEnable = false;
                }
            }
        }

        // Set Contents List Layout Logic
        public void SetNoticeNoItem(bool bVisible)
        {
            // The no-item notice can appear only for a local listing. With a server selected it
            // stays collapsed even when asked to show.
            NoItemVisibility = (bVisible == true && string.IsNullOrEmpty(DmsUDN)) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Returns the inner ListView for the type, and any other value gives the general contents
        /// list. The matching static view must be set, because it is used without a null check.
        /// </summary>
        private ListView GetCurrentView(DIRTYPE type)
        {
            switch (type)
            {
                case DIRTYPE.IMAGE:
                    return _imageList.LV_FILE;
                case DIRTYPE.SOUND:
                    return _soundList.LV_FILE;
                case DIRTYPE.VIDEO:
                    return _videoList.LV_FILE;
                default:
                    return _contentsList.LV_FILE;
            }
        }

        /// <summary>
        /// Returns the live SelectedItems collection of the view chosen by the DirType property.
        /// Callers that keep the items past the current event copy them into an ArrayList.
        /// </summary>
        private IList GetListViewSelectedItems(DIRTYPE type)
        {
            switch (DirType)
            {
                case DIRTYPE.IMAGE:
                    return _imageList.LV_FILE.SelectedItems;
                case DIRTYPE.SOUND:
                    return _soundList.LV_FILE.SelectedItems;
                case DIRTYPE.VIDEO:
                    return _videoList.LV_FILE.SelectedItems;
                default:
                    return _contentsList.LV_FILE.SelectedItems;
            }
        }

        /// <summary>
        /// Fills in a local item's server URI by finding it on this machine's own media server. It
        /// gets the UDN from DMSViewModel or, failing that, from DmsManager, and finds the server
        /// entry's child titled "Shared Folder". It browses each folder level only while that
        /// folder has no children cached. A failed browse shows a connection message on the UI
        /// thread and returns false.
        /// </summary>
        public bool FindMediaElementFromDMS(MediaElement selectedItem)
        {
            Global.DebugLog("FindMediaElementFromDMS(ENTER)");
            string DMS_UDN = "";

            // 1. DMSViewModel의 UDN이 없으면 DMSManager의 UDN 상속받기
            DMS_UDN = DMSViewModel.Instance.DmsServer.UDN;
            if (DMS_UDN == null || DMS_UDN.Length == 0)
            {
                DmsManager.Instance.send_DMS_MSG_CMD_GET_UDN(ref DMS_UDN);
                if (DMS_UDN == null || DMS_UDN.Length == 0)
                {
                    Global.DebugLog("Fail to get UDN From DMS Server");
                    return false;
                }
            }

            // 1. DMS Server 상속받기
            DMSElement DMS_Element = null;
            if(DMSListViewModel.Instance.MyDMS != null)
            {
                DMS_Element = DMSListViewModel.Instance.MyDMS;
            }
            if (DMS_Element == null)
            {
                Global.DebugLog("Fail to get DMS Server");
                return false;
            }

            // 2. Shared Folder 찾기
            MediaElement Shared_Folder = null;

            // When several entries carry that title, the last one found is used.
            foreach (MediaElement me in DMS_Element.MEDIA)
            {
                if (me.Title.Equals("Shared Folder"))
                {
                    Shared_Folder = me;
                }
            }

            if (Shared_Folder == null)
            {
                Global.DebugLog("Shared Folder dosen't exist");
                return false;
            }

            // 3. Shared Folder의 SubElement가 없으면 Browsing 하여 SubElement에 MediaElement 삽입
            if (Shared_Folder.SubElement.Count == 0)
            {
                ArrayList arraylist = null;
                dapi_err_code errCode = DmcManager.Instance.DAPI_BROWSE(DMS_UDN, Shared_Folder.Id, ref arraylist);

                if (errCode != dapi_err_code.DERR_NO_ERROR)
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Res.CHW_Msg_FailedConnectToServer, Res.CHW_Title_DisconnectedDevice);
                    }));

                    return false;
                }

                if (arraylist != null)
                {
                    foreach (object o in arraylist)
                    {
                        MediaElement me = (MediaElement)o;
                        Shared_Folder.SubElement.Add(me);
                    }
                }
            }

            // 4. Shared Folder에서 선택된 Item의 Shared Folder 폴더 찾기
            // ex) Type1/.../Type2/select.abc ->  selected_folder = Type1
            MediaList Selected_Folders = new MediaList();

            // Candidates are the shared folder's children whose title equals the name of the
            // item's local directory. Each candidate is searched in turn until one yields the
            // item.
            foreach (MediaElement me in Shared_Folder.SubElement)
            {
                if (selectedItem.Directory.NAME.Equals(me.Title))
                {
                    Selected_Folders.Add(me);
                }
            }

            // 5. Item 선택된 Item의 상세 경로 찾기
            // Ex) selected_folder = Type1 
            // DIR_PATH = Type1/Type2/Type3/
            // FILE_PATH = Type1/Type2/Type3/xx/yy/select.abc
            // path = xx/yy/select.abc
            // 3. List_folder = MediaList("xx","yy")

            char[] sep2 = { '\\' };

            Global.DebugLog("DIR_PATH   " + selectedItem.Directory.PATH);
            Global.DebugLog("FILE_PATH  " + selectedItem.ItemPath);

            // The item path must start with the directory path. Otherwise the method returns
            // false. For directory "D:\Media\Music" and item "D:\Media\Music\Live\Set\song.mp3",
            // the rest is "\Live\Set\song.mp3". The leading backslash is dropped, and the split
            // gives Live, Set and song.mp3.
            if (selectedItem.ItemPath.IndexOf(selectedItem.Directory.PATH) == 0)
            {
                string path = selectedItem.ItemPath.Substring(selectedItem.Directory.PATH.Length);
                if (path.IndexOf(sep2[0]) == 0)
                {
                    path = path.Substring(1);
                }

                Global.DebugLog("S_DIR      " + path);

                string[] path_element = path.Split(sep2); // ("xx","yy","zz.abc")

                // FILE PATH를 가지고 Shared_Folder에서 Shared_Folder_Element를 찾는다
                foreach (MediaElement Shared_Folder_Element in Selected_Folders)
                {
                    MediaElement item = null;
                    item = Shared_Folder_Element; // item = 에서 Type1 

                    // Type1의 SubElement가 없으면 Browsing해서 넣어준다
                    if (item.SubElement.Count == 0)
                    {
                        ArrayList arraylist = null;
                        dapi_err_code errCode = DmcManager.Instance.DAPI_BROWSE(DMS_UDN, item.Id, ref arraylist);

                        if (errCode != dapi_err_code.DERR_NO_ERROR)
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                            {
                                WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Res.CHW_Msg_FailedConnectToServer, Res.CHW_Title_DisconnectedDevice);
                            }));

                            return false;
                        }

                        if (arraylist != null)
                        {
                            foreach (object o in arraylist)
                            {
                                MediaElement me = (MediaElement)o;
                                item.SubElement.Add(me);
                            }
                        }
                    }

                    // xx, yy를 찾는다
                    for (int i = 0; i < path_element.Length - 1; i++)
                    {
                        MediaElement item_tmp = null;

                        foreach (MediaElement item_ele in item.SubElement)
                        {
                            MediaElement me = item_ele;
                            if (me.Title.Equals(path_element[i]))
                            {
                                item_tmp = me;
                            }
                        }

                        if (item_tmp != null)
                        {
                            item = item_tmp; // item은 처음에는 Type1

                            if (item.SubElement.Count == 0)
                            {
                                ArrayList arraylist = null;
                                dapi_err_code errCode = DmcManager.Instance.DAPI_BROWSE(DMS_UDN, item.Id, ref arraylist);

                                if (errCode != dapi_err_code.DERR_NO_ERROR)
                                {
                                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                    {
                                        WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Res.CHW_Msg_FailedConnectToServer, Res.CHW_Title_DisconnectedDevice);
                                    }));

                                    return false;
                                }

                                if (arraylist != null)
                                {
                                    foreach (object o in arraylist)
                                    {
                                        MediaElement me = (MediaElement)o;
                                        item.SubElement.Add(me);
                                    }
                                }
                            }
                        }
                    }

                    // zz.abc를 찾는다
                    if (getUriFromTitle(selectedItem, item))
                    {
                        return true;
                    }
                }
            }

            Global.DebugLog("FindMediaElementFromDMS(EXIT_FALSE)");
            return false;
        }

        /// <summary>
        /// Fills the folder's ContainedMediaList with one browse the first time it is empty, then
        /// looks for a match in three passes. The first pass compares server titles with the item's
        /// Title, the second with its FileName, and the third, when FileName equals Title, with
        /// Title minus its last extension. For "song.mp3", the third pass matches a server item
        /// titled "song". A match copies dmsUdn, Id, ItemUri and ThumbnailUri into selectedItem.
        /// </summary>
        public bool getUriFromTitle(MediaElement selectedItem, MediaElement targetFolder)
        {
            Global.DebugLog("getUriFromTitle(ENTER)");

            // 1. Fisrt, browsing, only first time
            if (targetFolder.ContainedMediaList.Count == 0)
            {
                ArrayList arraylist = null;
                // This browse always uses DMSViewModel's server UDN, without the DmsManager
                // fallback used by FindMediaElementFromDMS.
                dapi_err_code errCode = DmcManager.Instance.DAPI_BROWSE(DMSViewModel.Instance.DmsServer.UDN, targetFolder.Id, ref arraylist, false);

                if (errCode != dapi_err_code.DERR_NO_ERROR)
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Res.CHW_Msg_FailedConnectToServer, Res.CHW_Title_DisconnectedDevice);
                    }));

                    return false;
                }

                foreach (MediaElement me in arraylist)
                {
                    targetFolder.ContainedMediaList.Add(me);
                }
            }

            // 2. Find ME from ContainedMediaElement
            if (!string.IsNullOrEmpty(selectedItem.Title))
            {
                foreach (MediaElement me in targetFolder.ContainedMediaList)
                {
                    if (me.Title.Equals(selectedItem.Title))
                    {
                        selectedItem.dmsUdn = me.dmsUdn;
                        selectedItem.Id = me.Id;
                        selectedItem.ItemUri = me.ItemUri;
                        selectedItem.ThumbnailUri = me.ThumbnailUri;
                        return true;
                    }
                }
            }

            // 3. Find ME from ContainedMediaElement
            if (!string.IsNullOrEmpty(selectedItem.FileName))
            {
                foreach (MediaElement me in targetFolder.ContainedMediaList)
                {
                    if (me.Title.Equals(selectedItem.FileName))
                    {
                        selectedItem.dmsUdn = me.dmsUdn;
                        selectedItem.Id = me.Id;
                        selectedItem.ItemUri = me.ItemUri;
                        selectedItem.ThumbnailUri = me.ThumbnailUri;
                        return true;
                    }
                }
            }

            // 4. Remove Extension and Find ME from ContainedMediaElement
            if (!string.IsNullOrEmpty(selectedItem.FileName))
            {
                if (selectedItem.FileName.Equals(selectedItem.Title))
                {
                    int ext_index = selectedItem.Title.LastIndexOf('.'); //get last '.'
                    if (ext_index >= 0)
                    {
                        string removed_ext_filename = selectedItem.Title.Remove(ext_index);
                        foreach (MediaElement me in targetFolder.ContainedMediaList)
                        {
                            if (me.Title.Equals(removed_ext_filename))
                            {
                                selectedItem.dmsUdn = me.dmsUdn;
                                selectedItem.Id = me.Id;
                                selectedItem.ItemUri = me.ItemUri;
                                selectedItem.ThumbnailUri = me.ThumbnailUri;
                                return true;
                            }
                        }
                    }
                }
            }

            Global.DebugLog("getUriFromTitle(EXIT)");
            return false;
        }

        private void InitContextMenu()
        {
        }

        /// <summary>
        /// Returns the item at PlayIndex in the current view's sorted order, or null when PlayIndex
        /// is -1 or past the end.
        /// </summary>
        private MediaElement GetPlayIndexItem()
        {
            ListView lv = GetCurrentView(DirType);

            MediaElement dataObject = null;

            if (listviewInfo.PlayIndex >= 0 && listviewInfo.PlayIndex < lv.Items.Count)
            {
                dataObject = (MediaElement)lv.Items[listviewInfo.PlayIndex];
            }

            return dataObject;
        }

        /// <summary>
        /// Hides the play marker on every item in the current view and then shows it on the given
        /// item. A null item changes nothing.
        /// </summary>
        public void SetPlayVisibility(MediaElement me)
        {
            if (me != null)
            {
                ListView lv = GetCurrentView(dirType);
                foreach (MediaElement item in lv.Items)
                {
                    item.PlayVisibility = Visibility.Collapsed;
                }

                me.PlayVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Finds the item's position by a linear scan of the view. PlayIndex changes only when the
        /// position is below Count-1. With 5 items, a match at index 3 sets PlayIndex to 3, while a
        /// match at index 4, or no match (count ends at 5), leaves PlayIndex as it was.
        /// </summary>
        public void RefreshPlayIndex(MediaElement me)
        {
            if (me != null)
            {
                ListView lv = GetCurrentView(dirType);
                if (lv != null)
                {
                    int count = 0;
                    foreach (MediaElement item in lv.Items)
                    {
                        if (item.Equals(me))
                        {
                            break;
                        }
                        count++;
                    }

                    if (count < lv.Items.Count-1)  // +1을 해도 SetNext에서 -1을 하기 때문에 여전히 Count가 Index보다 1크다
                    {
                        listviewInfo.PlayIndex = count;
                    }
                }
            }
        }

        /// <summary>
        /// Plays the item at a position in the view's current order. An index outside the list does
        /// nothing and leaves PlayIndex unchanged.
        /// </summary>
        public void PlayListItem(int nIndex)
        {
            try
            {
                ListView lv = GetCurrentView(dirType);

                if (nIndex >= 0 && nIndex < lv.Items.Count)
                {
                    listviewInfo.PlayIndex = nIndex;
                    MediaElement selectedItem = (MediaElement)lv.Items[listviewInfo.PlayIndex];
                    if (selectedItem != null)
                    {
                        PlayListItem(selectedItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        public void SetSelectedMedia(MediaElement me)
        {
            try
            {
                // Changes the player's selected media only while playback is stopped, so pointing
                // at rows during playback does not switch tracks. An empty ItemPath marks a remote
                // item for the DMP player, and a non-empty one marks a local file for the local
                // player.
                if (me != null && PlayerManager.Instance.PlayState == Global._enumPlayState.StateStop)
                {
                    bool bLocalMedia = false;
                    if (me.ItemPath.Length > 0)
                        bLocalMedia = true;

                    if (!bLocalMedia)
                    {
                        PlayerManager.Instance.SetSelectedMedia(me, PlayerManager.PlayerMode.DMP_PLAYER);
                    }
                    else
                    {
                        PlayerManager.Instance.SetSelectedMedia(me, PlayerManager.PlayerMode.LOCAL_PLAYER);
                    }

                    RefreshPlayIndex(me);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Hands the item to the remote or local player by the same ItemPath rule, starts playback,
        /// and then moves PlayIndex to the item.
        /// </summary>
        public void PlayListItem(MediaElement me)
        {
            try
            {
                if (me != null)
                {
                    bool bLocalMedia = false;
                    if (me.ItemPath.Length > 0)
                        bLocalMedia = true;

                    if (!bLocalMedia)
                    {
                        PlayerManager.Instance.SetSelectedMedia(me, PlayerManager.PlayerMode.DMP_PLAYER);
                        PlayerManager.Instance.PlayMedia();
                    }
                    else
                    {
                        PlayerManager.Instance.SetSelectedMedia(me, PlayerManager.PlayerMode.LOCAL_PLAYER);
                        PlayerManager.Instance.PlayMedia();
                    }

                    RefreshPlayIndex(me);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        // 랜덤으로 다음 곡을 결정함
        private int GetRandomIndex(int count)
        {
            // A new Random is seeded for each call. Next(count) gives a value from 0 to count-1,
            // and it gives 0 for an empty list, which PlayListItem then ignores.
            Random rnd = new Random();
            int randomNum = rnd.Next(count);
            return randomNum;
        }

        /// <summary>
        /// Does nothing in renderer mode. RepeatOne stops and replays the current position, using 0
        /// when the position is invalid. Otherwise, without shuffle, -1 goes to 0, a middle
        /// position moves up one, and the last wraps to 0: with 3 items, 0 goes to 1, 1 to 2, and 2
        /// to 0. A position past the end, after the list shrank, is left as is, and PlayListItem
        /// ignores it.
        /// </summary>
        public void SetNext()
        {
            if (PlayerManager.Instance.PlayMode == PlayerManager.PlayerMode.DMR_PLAYER)
                return;

            ListView lv = GetCurrentView(dirType);
            if (lv != null)
            {
                int repeat_count = listviewInfo.PlayIndex;

                if (PlayerManager.Instance.PlayerInfo.RepeatMode == Global._enumRepeatMode.RepeatOne)
                {
                    if (repeat_count < 0 || repeat_count >= lv.Items.Count)
                        repeat_count = 0;

                    PlayerManager.Instance.StopMedia(false);
                    PlayListItem(repeat_count);
                }
                else
                {
                    if (PlayerManager.Instance.PlayerInfo.ShufflePlayIndex == false)
                    {
                        // 최초 결정되는 Index가 END나 NONE일때를 조건적으로 결정됨
                        if (repeat_count < 0)
                            repeat_count = 0;         // index는 0부터시작
                        else
                        {
                            if (repeat_count < lv.Items.Count - 1)
                            {
                                repeat_count++;
                            }
                            else if (repeat_count == lv.Items.Count - 1)
                            {
                                repeat_count = 0;
                            }
                        }
                    }
                    else
                    {
                        repeat_count = GetRandomIndex(lv.Items.Count);
                    }

                    PlayListItem(repeat_count);
                }
            }
        }

        /// <summary>
        /// Mirrors SetNext in reverse: a position above 0 steps down, 0 wraps to the last item, and
        /// -1 goes to 0. With 3 items, 2 goes to 1, 1 to 0, and 0 to 2. Shuffle picks a random
        /// position, and renderer mode does nothing.
        /// </summary>
        public void SetPrev()
        {
            if (PlayerManager.Instance.PlayMode == PlayerManager.PlayerMode.DMR_PLAYER)
                return;

            ListView lv = GetCurrentView(dirType);
            if (lv != null)
            {
                int repeat_count = listviewInfo.PlayIndex;

                if (PlayerManager.Instance.PlayerInfo.RepeatMode == Global._enumRepeatMode.RepeatOne)
                {
                    if (repeat_count < 0 || repeat_count >= lv.Items.Count)
                        repeat_count = 0;

                    PlayerManager.Instance.StopMedia(false);
                    PlayListItem(repeat_count);
                }
                else
                {
                    if (PlayerManager.Instance.PlayerInfo.ShufflePlayIndex == false)
                    {
                        if (repeat_count > 0)
                        {
                            repeat_count--;
                        }
                        else if (repeat_count == 0)
                        {
                            repeat_count = lv.Items.Count - 1;
                        }
                        else
                        {
                            repeat_count = 0;
                        }
                    }
                    else
                    {
                        repeat_count = GetRandomIndex(lv.Items.Count);
                    }

                    PlayListItem(repeat_count);
                }
            }
        }

        public void NextItemPlay()
        {
        }

        /// <summary>
        /// Runs for the play-to-device command. With a selection, it builds a new context menu
        /// listing every renderer and opens it, and the menu is left hidden when there are none.
        /// Errors while building the menu are swallowed. With no selection, it shows an error
        /// message asking the user to select content.
        /// </summary>
        private void CONTENTS_PLAY_TO_DEVICE(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                ListView lv = GetCurrentView(DirType);
                if (lv == null)
                    return;

                if (lv.SelectedItems.Count > 0)
                {
                    try
                    {
                        ContextMenu cm = new ContextMenu();
                        DMRList dmrList = DMRListViewModel.Instance.DMR_LIST;
                        if (dmrList.Count > 0)
                        {
                            foreach (DMRElement item in dmrList)
                            {
                                MenuItem menu = new MenuItem();
                                menu.Header = item.NAME;
                                menu.DataContext = item;
                                menu.Click += new RoutedEventHandler(PlayToDeviceClick);
                                cm.Items.Add(menu);
                            }

                            cm.Visibility = Visibility.Visible;
                            cm.IsOpen = true;
                        }
                        else
                        {
                            cm.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    string caption = Res.CMN_FilePlayer;
                    string msg = Res.CHW_ContentPlayDeviceSelect;
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Error, msg, caption);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Appends the current selection to the chosen renderer's playlist.
        /// </summary>
        private void PlayToDeviceClick(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            DMRElement item = (DMRElement)mi.DataContext;

            AddSelectedItemToDMRList(item, true);
        }

        /// <summary>
        /// Appends each item to the renderer's playlist in the list's order. An exception stops the
        /// loop, and the items added before it stay added.
        /// </summary>
        public void AddSelectedItemToDMRList(DMRElement element, bool bPlay, IList SelectedItems)
        {
            try
            {
                foreach (MediaElement me in SelectedItems)
                {
                    element.AddPlayListItem(me);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the current view's live selection as the items to add.
        /// </summary>
        public void AddSelectedItemToDMRList(DMRElement element, bool bPlay)
        {
            IList SelectedItems = GetListViewSelectedItems(DirType);
            AddSelectedItemToDMRList(element, bPlay, SelectedItems);
        }

        /// <summary>
        /// Opens the file as a BASS stream with prescan. An ID3v1 tag sets title to its first entry
        /// and frees the stream at once. ID3v2 tags are only logged. A WMA entry containing "Title"
        /// gives the text after the first '=', so "Title=Song" yields "Song". Without a match,
        /// title keeps its incoming value.
        /// </summary>
        private void getMusicTitle(ref string title, string path)
        {
            try
            {
                int stream = Un4seen.Bass.Bass.BASS_StreamCreateFile(path, 0, 0, Un4seen.Bass.BASSFlag.BASS_STREAM_PRESCAN);
                string[] tag = Un4seen.Bass.Bass.BASS_ChannelGetTagsID3V1(stream);

                if (tag != null && tag.Length > 0)
                {
                    title = tag[0];
                    Un4seen.Bass.Bass.BASS_StreamFree(stream);
                    return;
                }

                tag = Un4seen.Bass.Bass.BASS_ChannelGetTagsID3V2(stream);
                if (tag != null && tag.Length > 0)
                {
                    string titles = "";
                    foreach (string str in tag)
                    {
                        titles = titles + str + "\n";
                    }
                    Global.DebugLog(titles);
                }

                tag = Un4seen.Bass.Bass.BASS_ChannelGetTagsWMA(stream);
                if (tag != null && tag.Length > 0)
                {
                    foreach (string str in tag)
                    {
                        if (str.Contains("Title"))
                        {
                            string[] strings = str.Split(new char[] { '=' });
                            title = strings[1];
                            break;
                        }
                    }
                }
                Un4seen.Bass.Bass.BASS_StreamFree(stream);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// For the current type's view, removes the header template from the last clicked header,
        /// forgets that header and resets the direction to ascending. UNKNOWN uses the general
        /// contents list. It always acts on Instance, not on the object it is called on.
        /// </summary>
        public void SetListSortHeader()
        {
            try
            {
                if (ContentListViewModel.Instance == null)
                {
                    return;
                }

                if (ContentListViewModel.Instance.DirType == DIRTYPE.SOUND)
                {
                    if (ContentListViewModel.soundList != null)
                    {
                        if (ContentListViewModel.soundList.LastHeaderClicked != null)
                        {
                            ContentListViewModel.soundList.LastHeaderClicked.Column.HeaderTemplate = null;
                            ContentListViewModel.soundList.LastHeaderClicked = null;
                            ContentListViewModel.soundList.LastDirection = ListSortDirection.Ascending;
                        }
                    }
                }
                else if (ContentListViewModel.Instance.DirType == DIRTYPE.IMAGE)
                {
                    if (ContentListViewModel.imageList != null)
                    {
                        if (ContentListViewModel.imageList.LastHeaderClicked != null)
                        {
                            ContentListViewModel.imageList.LastHeaderClicked.Column.HeaderTemplate = null;
                            ContentListViewModel.imageList.LastHeaderClicked = null;
                            ContentListViewModel.imageList.LastDirection = ListSortDirection.Ascending;
                        }
                    }
                }
                else if (ContentListViewModel.Instance.DirType == DIRTYPE.VIDEO)
                {
                    if (ContentListViewModel.videoList != null)
                    {
                        if (ContentListViewModel.videoList.LastHeaderClicked != null)
                        {
                            ContentListViewModel.videoList.LastHeaderClicked.Column.HeaderTemplate = null;
                            ContentListViewModel.videoList.LastHeaderClicked = null;
                            ContentListViewModel.videoList.LastDirection = ListSortDirection.Ascending;
                        }
                    }
                }
                else if (ContentListViewModel.Instance.DirType == DIRTYPE.UNKNOWN)
                {
                    if (ContentListViewModel.contentsList != null)
                    {
                        if (ContentListViewModel.contentsList.LastHeaderClicked != null)
                        {
                            ContentListViewModel.contentsList.LastHeaderClicked.Column.HeaderTemplate = null;
                            ContentListViewModel.contentsList.LastHeaderClicked = null;
                            ContentListViewModel.contentsList.LastDirection = ListSortDirection.Ascending;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
        
        /// <summary>
        /// Maps a state to the two notice flags. Both flags stay collapsed whenever a remote server
        /// is selected.
        /// </summary>
        public void SetContentListState(ContentListState state)
        {
            switch (state)
            {
                case ContentListState.List:
                    SetNoticeNoItem(false);
                    SetNoticeNoShare(false);
                    break;
                case ContentListState.NoItem:
                    SetNoticeNoItem(true);
                    SetNoticeNoShare(false);
                    break;
                case ContentListState.NoShare:
                    SetNoticeNoItem(false);
                    SetNoticeNoShare(true);
                    break;
                default:
                    SetNoticeNoItem(false);
                    SetNoticeNoShare(false);
                    break;
            }
        }

        private void SetNoticeNoShare(bool p)
        {
            // The no-server notice, like the no-item notice, appears only for a local listing.
            NoDmsVisibility = (p == true && string.IsNullOrEmpty(DmsUDN)) ? Visibility.Visible : Visibility.Collapsed;
        }
        
        /// <summary>
        /// True when any directory of the current DirType exists in the directory list. It decides
        /// between the list state and the no-item state.
        /// </summary>
        private bool SharedFolderExist()
        {
            bool bRet = false;

            foreach (DirectoryElement item in DirectoryListViewModel.Instance.DIR_LIST)
            {
                if (item.DirType.TYPE == DirType)
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Opens a folder picker that starts at the last folder stored in the registry when that
        /// folder still exists, and at the user's Documents folder otherwise. Cancelling returns
        /// false and leaves folder unchanged. Any exception is logged and returns false.
        /// </summary>
        public bool openAddFolderWindow(ref string folder)
        {
            try
            {
                string[] initialpath = new string[1];

                if (System.IO.Directory.Exists(RegistryManager.GetLastOpenedFolder(@"\Widgets\CalleVex.Widget.DLNA.DLNAWidget")))
                {
                    initialpath[0] = RegistryManager.GetLastOpenedFolder(@"\Widgets\CalleVex.Widget.DLNA.DLNAWidget");
                }
                else
                {
                    initialpath[0] = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                ShFolderBrowserDialog dialog = new ShFolderBrowserDialog();
                dialog.Init(false, Res.CHW_Msg_SaveMediaInMyFolder, initialpath[0]);
                if (!dialog.ShowDialog())
                {
                    return false;
                }

                initialpath[0] = dialog.SelectedPath;

                if (initialpath.Length <= 0)
                {
                    return false;
                }

                folder = initialpath[0];

                return true;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return false;
            }
        }
    }
}
