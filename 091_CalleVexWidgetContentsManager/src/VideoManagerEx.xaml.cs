/*
 * Shows the managed video library in an Xceed data grid and handles its toolbar, context menus,
 * drag and drop, star ratings, keyword search and file renaming. The mode in _currentFilterType is
 * the main shared state: ChangeView uses it to pick a table view sorted by file name or a
 * thumbnail card view, ApplyGrouping uses it to group cards by date added or rating, and
 * SaveCurrentView stores it in the registry so GetLastView can restore it. Grid rows are
 * System.Data rows, found by file path with Rows.Find, and edits are written both to the table and
 * through DBManager. Actions such as play, edit, burn and send to web check that the selected
 * files still exist, which can remove missing entries from the library, and then raise widget
 * events. While the main window runs a delete thread, _isWrokingThreading makes most grid input
 * handlers swallow their events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Media = System.Windows.Media;
using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Views;
using DataRow = System.Data.DataRow;

using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.Media;


namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// VideoManagerEx.xaml에 대한 상호 작용 논리
    /// </summary>
    
    public partial class VideoManagerEx : UserControl
    {
        #region Variables

        /// <summary>
        /// Remembers the last date grouping (Day, Month or Year) picked in the date combo box, so
        /// checking the "Date" radio button again restores that grouping instead of always using
        /// Day.
        /// </summary>
        private PhotoVideoFilterTypes _currentDateFilterType = PhotoVideoFilterTypes.Day;

        /// <summary>
        /// Drag source advisor, loaded from the "sourceAdvisor1" resource in InitControls.
        /// </summary>
        private XceedGridDragSourceAdvisor _listDragSourceAdvisor = null;
        /// <summary>
        /// Drop target advisor, created in InitControls and attached to both the grid and the
        /// empty-library panel.
        /// </summary>
        private XceedGridDropTargetAdvisor _listDragTargetAdvisor = null;

        /// <summary>
        /// The whole video table from DBManager. Its DefaultView is filtered to managed rows, and
        /// its rows are looked up by file path with Rows.Find throughout this class.
        /// </summary>
        private DataTable _videoTable = null;
        /// <summary>
        /// Collection view over _videoTable.DefaultView, bound to the grid by
        /// SetBindingData(ItemSourceType.ALL).
        /// </summary>
        private DataGridCollectionView _videoCollectionView = null;

        /// <summary>
        /// Current display mode. FileName gives the table view sorted by name. Day, Month, Year and
        /// Rating give grouped thumbnail cards. The value is saved to the registry as a DWORD.
        /// </summary>
        private PhotoVideoFilterTypes _currentFilterType;
        /// <summary>
        /// Kind of source bound to the grid. Drop handlers check it for PLAYLIST to decide whether
        /// dropped files also go into the current playlist.
        /// </summary>
        private ItemSourceType _currentItemView;
        /// <summary>
        /// Playlist shown in the grid, or -1 for the whole library. SetBindingData sets it together
        /// with _currentItemView and _currentPlayListProperty.
        /// </summary>
        private long _currentPlaylistID = -1;
        private PlayListProperty _currentPlayListProperty = null;

        /// <summary>
        /// True while a file name editor is open, so pressing Delete to edit text does not delete
        /// the selected videos.
        /// </summary>
        private bool _isInEditMode = false;
        /// <summary>
        /// Keyword suggestions loaded from the database. They feed the search combo box and are
        /// also prefix-matched in SelectVideoItemByKeyword.
        /// </summary>
        private TagInfoItems _searchTagInfoItems = new TagInfoItems();
        /// <summary>
        /// Set by a mouse press on the search combo box, so SelectionChanged copies the chosen
        /// keyword into the text box only for mouse picks. Key presses and new searches reset it.
        /// </summary>
        private bool _isSearchByMouseClick = false;
        /// <summary>
        /// Set after a search started by typing. The next PreviewLostKeyboardFocus is then marked
        /// handled once, which keeps keyboard focus in the search text box.
        /// </summary>
        private bool _isSearchKeywordTextChangedByTextInput = false;
        /// <summary>
        /// When false, the next keyword search does not open the drop-down and sets the flag back
        /// to true. ClearSearchTagBox and RefreshViewFromTagArea clear it.
        /// </summary>
        private bool _isSearchKeywordText_DropComboBox = true;

        /// <summary>
        /// Name given to the filtered copy of the table built for keyword search. SetDataRowValue
        /// uses this name to detect that the bound table is that copy.
        /// </summary>
        private string _tableNameForKeywordSearching = "KeywordSearchingTable";

        /// <summary>
        /// Column chooser menu for the table view header, used for both showing and saving visible
        /// columns.
        /// </summary>
        private readonly CustomContextMenu _HeaderContextMenu = new CustomContextMenu(EContentsType.LIST_TYPE_VIDEO, false);
        /// <summary>
        /// Row context menu. Its items are wired once in InitControls and rebuilt each time on
        /// right button up.
        /// </summary>
        private readonly CustomContextMenu _VideoContextMenu = new CustomContextMenu();

        /// <summary>
        /// Pending star rating: the row whose stars were clicked or dragged over. Null means
        /// nothing is pending.
        /// </summary>
        private DataRow _starHolderChangedRow = null;
        /// <summary>
        /// Rating waiting for _starHolderChangedRow. -1 when nothing is pending.
        /// </summary>
        private int _starHolderChangedValue = -1;

        private TagArea _tagArea;

        /// <summary>
        /// Handler for sending to a single device. It is kept in a field so it can be detached
        /// before being attached again when the context menu is rebuilt.
        /// </summary>
        private RoutedEventHandler _sendToDeviceMenuItemClick = null;

        /// <summary>
        /// True while the main window runs a delete thread (set through
        /// SetControlStatusWhileDelete). Mouse, key and context menu handlers on the grid return
        /// early and mark events handled while it is set.
        /// </summary>
        private bool _isWrokingThreading = false;

        #region [thumbnailView]
        /// <summary>
        /// Thumbnail view, created on first use and reused each time a grouped mode is chosen. The
        /// table view is rebuilt on every switch instead.
        /// </summary>
        ThumbnailView _thumbnailView;
        /// <summary>
        /// Style for context menu items, taken from resources. It is also passed to the main window
        /// when it builds device and web menu items.
        /// </summary>
        Style _itemStyle;
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// MainWnd must be assigned before InitControls, because binding and tag area setup read
        /// the main window's library area.
        /// </summary>
        public VideoManagerEx(ContentsManagerMainWindow parentWindow)
        {
            MainWnd = parentWindow;

            InitializeComponent();
            InitControls();
        }
        #endregion

        #region Properties
        public DataGridControl VideoGrid
        {
            get { return ui_dtgVideo; }
        }

        public DataTable VideoTable
        {
            get { return _videoTable; }
        }

        public CustomContextMenu VideoContextMenu
        {
            get { return _VideoContextMenu; }
        }

        public ContentsManagerMainWindow MainWnd { get; set; }

        public Grid AnimationGrid
        {
            get { return ui_grdMainAni; }
        }

        /// <summary>
        /// Passes through to the main window's library area, which holds the current playlist
        /// selection and album views.
        /// </summary>
        public LibraryArea ui_ucLibraryArea
        {
            get { return MainWnd.ui_ucLibraryArea; }
        }

        public XceedGridDragSourceAdvisor ListDragSourceAdvisor
        {
            get { return _listDragSourceAdvisor; }
        }

        public XceedGridDropTargetAdvisor ListDragTargetAdvisor
        {
            get { return _listDragTargetAdvisor; }
        }
        #endregion

        #region UI Event Handlers

        /// <summary>
        /// Resizing starts only after the control has loaded. Size changes during the first layout
        /// therefore do not adjust the panes.
        /// </summary>
        private void VideoManagerEx_Loaded(object sender, RoutedEventArgs e)
        {
            SizeChanged += VideoManagerEx_SizeChanged;
        }

        /// <summary>
        /// Keeps the three panes inside the control when its width changes. changedWidth is
        /// positive when the control shrinks: a 1000 wide control going to 950 gives 50. Widths are
        /// only adjusted when the center pane is already at its minimum; otherwise the grid layout
        /// absorbs the change.
        /// </summary>
        private void VideoManagerEx_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double changedWidth, cldCenterWidth, centerRightWidth;

            Size previousSize = e.PreviousSize;
            changedWidth = previousSize.Width - e.NewSize.Width;

            if (ui_cldCenter.ActualWidth <= ui_cldCenter.MinWidth)
            {
                // Right pane already at its minimum, so the left pane takes the whole change.
                if (ui_cldRight.ActualWidth <= ui_cldRight.MinWidth)
                {
                    try
                    {
                        // A negative width makes the GridLength constructor throw, and the catch
                        // then sets the left pane to its minimum.
                        ui_cldLeft.Width = new GridLength(ui_cldLeft.ActualWidth - changedWidth);
                    }
                    catch
                    {
                        ui_cldLeft.Width = new GridLength(ui_cldLeft.MinWidth);
                    }
                    return;
                }
                // Despite its name, this is the proposed width of the right pane: for example 300
                // - 50 = 250 when the control shrinks by 50.
                cldCenterWidth = ui_cldRight.ActualWidth - changedWidth;
                // The proposed right width would go below the right minimum, so the right pane is
                // pinned at its minimum and the left pane is recomputed from the difference.
                if (cldCenterWidth <= ui_cldRight.MinWidth)
                {
                    ui_cldRight.Width = ui_cldRight.MinWidth;
                    if(cldCenterWidth > 0)
                        ui_cldLeft.Width = new GridLength(ui_cldLeft.ActualWidth - (cldCenterWidth - ui_cldRight.MinWidth));
                    else
                        ui_cldLeft.Width = new GridLength(ui_cldLeft.MinWidth);

                    // Center plus right is what the left pane must leave room for. The left width
                    // is capped at ActualWidth minus that sum.
                    centerRightWidth = ui_cldCenter.ActualWidth + ui_cldRight.Width;

                    if (ui_cldLeft.Width.Value >= (this.ActualWidth - centerRightWidth))
                    {
                        ui_cldLeft.Width = new GridLength((this.ActualWidth - centerRightWidth));                        
                    }
                    // If the cap still leaves the left pane above its maximum, the left pane goes
                    // back to its minimum width.
                    if(ui_cldLeft.Width.Value > ui_cldLeft.MaxWidth)    // 왼쪽 조각의 폭이 최대 폭 보다 클 때
                    {
                        ui_cldLeft.Width = new GridLength(ui_cldLeft.MinWidth); // 최초 폭으로 복귀
                    }
                    return;
                }
                // A right width above its maximum resets the right pane to its minimum instead of
                // clamping it to the maximum.
                if (cldCenterWidth > ui_cldRight.MaxWidth)
                {
                    ui_cldRight.Width = ui_cldRight.MinWidth;
                    return;
                }

                // Normal case: the right pane takes the change, for example from 300 to 250.
                ui_cldRight.Width = cldCenterWidth;
            }
        }

        /// <summary>
        /// Dragging the left splitter to the right while the center pane is at its minimum gives
        /// the left pane only the room left over after the right and center panes. Marking the
        /// event handled stops the splitter from squeezing the center pane further.
        /// </summary>
        private void GridSplitter_DragDelta_Left(object sender, DragDeltaEventArgs e)
        {            
            if (0 < e.HorizontalChange && ui_cldCenter.ActualWidth <= ui_cldCenter.MinWidth)
            {
                ui_cldLeft.Width = new GridLength(ActualWidth - ui_cldRight.ActualWidth - ui_cldCenter.ActualWidth);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Positive HorizontalChange moves the splitter right and shrinks the right pane. A drag
        /// that would take the right pane to zero or below is ignored.
        /// </summary>
        private void GridSplitter_DragDelta_Right(object sender, DragDeltaEventArgs e)
        {
            if (ui_cldRight.ActualWidth - e.HorizontalChange <= 0)
            {
                return;
            }

            // The right pane is resized only while the center pane would stay above its minimum.
            if (ui_cldCenter.ActualWidth + e.HorizontalChange > ui_cldCenter.MinWidth)
            {
                ui_cldRight.Width = ui_cldRight.ActualWidth - e.HorizontalChange;
            }

            // When dragging left would push the center pane to its minimum, the right pane gets
            // everything else: width 1000, left 200 and center minimum 300 give a right pane of
            // 500.
            if (0 > e.HorizontalChange && ui_cldCenter.ActualWidth + e.HorizontalChange <= ui_cldCenter.MinWidth)
            {
                ui_cldRight.Width = ActualWidth - ui_cldLeft.ActualWidth - ui_cldCenter.MinWidth;
            }
        }
        #endregion

        #region Basic Implementation
        
        /// <summary>
        /// NewValue is the new IsVisible value, so only the change to hidden closes the keyword
        /// drop-down.
        /// </summary>
        private void MainWnd_ui_ucScanProgressArea_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //스캔 드로워가 열려있을 때, KeywordWords 텍스트 밖은 부분 마우스 클릭 시, KeyWords 콤보박스 숨김
            if(!(bool)e.NewValue)
                ui_cbbSearchKeyword.IsDropDownOpen = false;
        }

        /// <summary>
        /// Sets up data, views, menus and drag and drop in dependency order. The table and
        /// collection view must exist before SetBindingData, and the last view must be restored
        /// before the tag area and guide panel are shown. Menu items are created by AddContextMenu
        /// before their Click events are wired. The drag advisors come last, because they read the
        /// library area's current playlist.
        /// </summary>
        private void InitControls()
        {
            _videoTable = DBManager.Instance.GetTable(DBManager._tableEnum.Video);
            // Rows with IsManaged false stay in the table but are hidden. DeleteVideoFile sets
            // that flag for files inside watched folders.
            _videoTable.DefaultView.RowFilter = "IsManaged = true";

            _videoCollectionView = new DataGridCollectionView(_videoTable.DefaultView);
            // Binds the grid to the whole-library view, with playlist id -1 and the library's
            // all-items playlist.
            SetBindingData(ItemSourceType.ALL);

            _VideoContextMenu._starRatingDataTemplate  = this.FindResource("contextRatingTemplate") as DataTemplate;
            _VideoContextMenu.AddContextMenu(EContentsType.LIST_TYPE_VIDEO);
            _VideoContextMenu.FocusVisualStyle = null;
            // Fills the header menu with column items and applies the column visibility stored in
            // the registry.
            _HeaderContextMenu.AddColumnHeaderMenuItem(ui_dtgVideo);
            _HeaderContextMenu.ShowVisibleColumns(ui_dtgVideo, true);

            _itemStyle = Resources["ui_stlCustomContextMenuItem"] as Style;
            if (_itemStyle != null)
                _VideoContextMenu.SetMenuItemStyle(_itemStyle);
            // Keyboard navigation moves between rows, not cells.
            ui_dtgVideo.NavigationBehavior = NavigationBehavior.RowOnly;

            // Sets _currentFilterType and the matching radio button from the registry before the
            // views are built.
            GetLastView();

            _tagArea = new TagArea(EContentsType.LIST_TYPE_VIDEO, ui_dtgVideo, MainWnd);
            ui_ucVideoTagArea.Content = _tagArea;

            // A negative stored value means no size has been saved yet, so the slider starts
            // midway: a range of 50 to 150 would give 100, which is then saved.
            long thumbnailSliderValue = RegistryManager.GetThumbnailSliderValue(EContentsType.LIST_TYPE_VIDEO);
            if (thumbnailSliderValue < 0)
            {
                ui_sldThumbnailSize.Value = (ui_sldThumbnailSize.Maximum + ui_sldThumbnailSize.Minimum) / 2;
                RegistryManager.SetThumbnailSliderValue(EContentsType.LIST_TYPE_VIDEO, (long)ui_sldThumbnailSize.Value);
            }
            else
            {
                ui_sldThumbnailSize.Value = thumbnailSliderValue;
            }

            //Subscribe context Menu Events
            foreach (MenuItem menuItem in _VideoContextMenu.mi_StarRatings)
            {
                // Every star rating item goes to MI_Star_Click, which reads the rating from the
                // item's Tag.
                menuItem.Click += new RoutedEventHandler(MI_Star_Click);
            }
            _VideoContextMenu.mi_Property.Click += new RoutedEventHandler(MI_Property_Click);
            _VideoContextMenu.mi_Delete.Click += new RoutedEventHandler(MI_Delete_Click);
            _VideoContextMenu.mi_SelectAll.Click += new RoutedEventHandler(MI_SelectAll_Click);
            _VideoContextMenu.mi_DeselectAll.Click += new RoutedEventHandler(MI_DeselectAll_Click);
            _VideoContextMenu.mi_AddTag.Click += new RoutedEventHandler(MI_AddTag_Click);
            // Only stored here. The handler is attached to the transfer menu item when exactly one
            // device target is offered.
            _sendToDeviceMenuItemClick = new RoutedEventHandler(MainWnd.SendToDeviceMenuItem_Click);
            

            // The grid and the empty-library panel share one drop handler, so files can be dropped
            // whether or not any videos are listed.
            ui_dtgVideo.AllowDrop = true;
            ui_dtgVideo.Drop += new DragEventHandler(DtgFileDropHandler);

            ((INotifyCollectionChanged)ui_dtgVideo.SelectedItems).CollectionChanged += new NotifyCollectionChangedEventHandler(DtgVideo_SelectionChanged);

            ui_ucNoRegistered.AllowDrop = true;
            ui_ucNoRegistered.Drop += new DragEventHandler(DtgFileDropHandler);
            MainWnd.ui_ucScanProgressArea.IsVisibleChanged += MainWnd_ui_ucScanProgressArea_IsVisibleChanged;

            // Picks between the empty-library panel and the content grid.
            ShowInfoGuideWhenNoVideoExist();

            // Restores whether the tag pane on the right was open, using the state ShowTagManager
            // writes.
            ShowTagManager(RegistryManager.GetLeftAreaOpen(EContentsType.LIST_TYPE_VIDEO));    

            #region 도움말
            // Subject and description for the tip guide of each toolbar button. Multi-line
            // descriptions are two resource strings joined by a newline.
            ui_btnAdd.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_MovieAdd);
            ui_btnAdd.SetValue(TipGuideManager.TipGuideDescriptionProperty, Res.CTM_TT_AddMovie2);

            string checkedFiles = Res.CTM_TT_CheckedFiles2 + "\n" + Res.CTM_TT_CheckedMovieFiles3;

            string enterKeyword = Res.CTM_TT_EnterKeywordVideo2 + "\n" + Res.CTM_TT_EnterKeywordVideo3;
            ui_btnShowTag.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_EnterKeywordVideo1);
            ui_btnShowTag.SetValue(TipGuideManager.TipGuideDescriptionProperty, enterKeyword);

            string controlThumbnailSize = Res.CTM_TT_ControlThumbnailSize2 + "\n" + Res.CTM_TT_ControlThumbnailSize3;
            ui_sldThumbnailSize.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_ControlThumbnailSize1);
            ui_sldThumbnailSize.SetValue(TipGuideManager.TipGuideDescriptionProperty, controlThumbnailSize);

            string btnBurningDisc = Res.CTM_TT_BurningDiscVideo2 + "\n" + Res.CTM_TT_BurningDiscVideo3;
            ui_btnCDBurning.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_BurningDiscMusic1);
            ui_btnCDBurning.SetValue(TipGuideManager.TipGuideDescriptionProperty, btnBurningDisc);

            ui_btnExport.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_ExportDeviceVideo1);
            ui_btnExport.SetValue(TipGuideManager.TipGuideDescriptionProperty, Res.CTM_TT_ExportDeviceVideo2);

            string btnToWeb = Res.CTM_TT_SendToWeb2 + "\n" + Res.CTM_TT_SendToWeb3;
            ui_btnToWeb.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_SendToWeb1);
            ui_btnToWeb.SetValue(TipGuideManager.TipGuideDescriptionProperty, btnToWeb);

            #endregion

            // The drop target accepts list, player, manager and view-area drags, limited to video
            // media.
            this._listDragTargetAdvisor = new XceedGridDropTargetAdvisor();
            this._listDragTargetAdvisor.SupportedFormats = "ListFormat,VideoPlayer,VideoManager,VideoViewArea";
            this._listDragTargetAdvisor.MediaFormats = "Video";
            this._listDragSourceAdvisor = this.FindResource("sourceAdvisor1") as XceedGridDragSourceAdvisor;

            // The same advisor instance is attached to the empty-library panel below, so drops
            // work there too.
            ui_dtgVideo.SetValue(DragDropManager.DropTargetProperty, this._listDragTargetAdvisor);

            //Drag&Drop
            //4238 TM_ Manager의 동영상에서 파일 추가 시 드래그앤드랍으로 추가가 되지 않음
            ui_ucNoRegistered.SetValue(DragDropManager.DropTargetProperty, this._listDragTargetAdvisor);

            // The playlist and music update state are read from the library area and main window
            // once, when the control is initialised.
            this._listDragTargetAdvisor.PlayListInfo = this.ui_ucLibraryArea.CurrentSelectedPlayList;
            this._listDragSourceAdvisor.IsMusicUpdateRunning = MainWnd.IsMusicUpdateRunning;

            // SizeChanged is wired only from Loaded, after the initial layout.
            this.Loaded += VideoManagerEx_Loaded;
        }

        /// <summary>
        /// Reads the last display mode stored under the widget's registry key. A missing value
        /// gives Day. A value that is not a defined enum member leaves _currentFilterType
        /// unchanged.
        /// </summary>
        private void GetLastView()
        {
            string sPath = @"\Widgets\CalleVex.Widget.ContentsManager.ContentsManagerWidget";
            object view = RegistryManager.GetDataEx(sPath, @"VideoLastView", null);

            if (view == null)
            {
                // 기본 보기는 '날짜'
                _currentFilterType = PhotoVideoFilterTypes.Day;
            }
            else
            {
                // The registry value is the enum's integer, as written with DWord by
                // SaveCurrentView.
                if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), view))
                {
                    int viewType = (int)view;
                    _currentFilterType = (PhotoVideoFilterTypes)viewType;
                }
            }

            SetFilterButtonChecked();
        }

        /// <summary>
        /// Only the FileName and Rating buttons are checked here. Date modes check no button in
        /// this method.
        /// </summary>
        private void SetFilterButtonChecked()
        {
            if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), _currentFilterType) == false)
                return;

            switch (_currentFilterType)
            {
                case PhotoVideoFilterTypes.FileName:
                    ui_btnFileName.IsChecked = true;
                    break;
                case PhotoVideoFilterTypes.Rating:
                    ui_btnRating.IsChecked = true;
                    break;

            }
        }

        /// <summary>
        /// Stores the current mode as a DWORD, for GetLastView on the next start.
        /// </summary>
        private void SaveCurrentView()
        {
            if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), _currentFilterType) == false)
                return;

            string sPath = @"\Widgets\CalleVex.Widget.ContentsManager.ContentsManagerWidget";
            RegistryManager.SetValueEx(sPath, @"VideoLastView", _currentFilterType, Microsoft.Win32.RegistryValueKind.DWord);
        }


        /// <summary>
        /// Switches the grid to the view for the current mode, then sorts or groups it, then stores
        /// the mode. In FileName mode, groups are removed and rows are sorted by FileName
        /// ascending. Every other mode goes through ApplyGrouping. The cast to
        /// DataGridCollectionView holds because every assignment of ItemsSource in this class uses
        /// that type.
        /// </summary>
        public void ApplyFilter()
        {
            if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), _currentFilterType) == false)
                return;

            ChangeView();

            if (_currentFilterType == PhotoVideoFilterTypes.FileName)
            {
                // DeferRefresh batches the clear, unsort and sort into a single refresh when the
                // using block ends.
                using (ui_dtgVideo.Items.DeferRefresh())
                {
                    //Clear group description
                    ui_dtgVideo.Items.GroupDescriptions.Clear();

                    //Clear Sort
                    ((DataGridCollectionView)ui_dtgVideo.ItemsSource).SortDescriptions.Clear();
                    //Sortsetting
                    ((DataGridCollectionView)ui_dtgVideo.ItemsSource).SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                }
            }
            else
            {
                 ApplyGrouping(_currentFilterType);
            }

            SaveCurrentView();
        }

        /// <summary>
        /// Day, Month and Year group by DateAdded using a date group description set to that
        /// granularity. Rating groups by the raw rating value. Both sort descending, so newest or
        /// highest come first. Any other mode, such as FileName, returns without touching the grid.
        /// </summary>
        private void ApplyGrouping(PhotoVideoFilterTypes filterTypes)
        {
            if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), filterTypes) == false)
                return;
            if (ui_dtgVideo == null)
                return;

            string groupName = string.Empty;
            if (filterTypes == PhotoVideoFilterTypes.Day || filterTypes == PhotoVideoFilterTypes.Month || filterTypes == PhotoVideoFilterTypes.Year)
            {
                groupName = "DateAdded";
            }
            else if (filterTypes == PhotoVideoFilterTypes.Rating)
            {
                groupName = "Rating";
            }
            else
            {
                return;
            }

            // The grid's own group collection, cleared and refilled inside one deferred refresh.
            ObservableCollection<GroupDescription> groups = ui_dtgVideo.Items.GroupDescriptions;

            using (IDisposable defer = ui_dtgVideo.Items.DeferRefresh())
            {

                groups.Clear();

                if (groupName.Equals("DateAdded"))
                {
                    //Sortsetting
                    ((DataGridCollectionView)ui_dtgVideo.ItemsSource).SortDescriptions.Clear();
                    ((DataGridCollectionView)ui_dtgVideo.ItemsSource).SortDescriptions.Add(new SortDescription(groupName, ListSortDirection.Descending));

                    // SetDatePicturedSubGroup receives the Day, Month or Year mode and sets how
                    // dates are bucketed.
                    DateGroupDescription desc = new DateGroupDescription(groupName);
                    desc.SetDatePicturedSubGroup(filterTypes);
                    groups.Add(desc);
                }
                else
                {
                    //Sortsetting
                    ((DataGridCollectionView)ui_dtgVideo.ItemsSource).SortDescriptions.Clear();
                    ((DataGridCollectionView)ui_dtgVideo.ItemsSource).SortDescriptions.Add(new SortDescription(groupName, ListSortDirection.Descending));

                    DataGridGroupDescription desc = new DataGridGroupDescription(groupName);
                    groups.Add(desc);
                }
            }
        }

        /// <summary>
        /// FileName mode builds a new TableView on every call. Its column header row is created in
        /// code so the header's mouse-up handler can be attached. The other modes reuse the cached
        /// ThumbnailView and show only the columns the card template uses. Exceptions from
        /// assigning View are swallowed, and setup continues.
        /// </summary>
        private void ChangeView()
        {
            if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), _currentFilterType) == false)
                return;

            if (ui_dtgVideo == null)
                return;

            Theme theme = new AeroNormalColorTheme();

            // The thumbnail size slider only matters in card modes, so it is hidden in the table
            // view.
            if (_currentFilterType == PhotoVideoFilterTypes.FileName)
            {
                ui_sldThumbnailSize.Visibility = System.Windows.Visibility.Collapsed;
                TableView tableView = new TableView();
                tableView.ShowFixedColumnSplitter = false;
                tableView.ShowRowSelectorPane = false;
                tableView.UseDefaultHeadersFooters = false;
                tableView.ColumnStretchMode = ColumnStretchMode.Last;
                // The fixed header template builds a ColumnManagerRow, at least 25 high, with
                // ColumnManagerRow_PreviewMouseUp attached.
                DataTemplate columnManagerRowTemplate = new DataTemplate(typeof(ColumnManagerRow));                
                FrameworkElementFactory rowFactory = new FrameworkElementFactory(typeof(ColumnManagerRow));
                rowFactory.AddHandler(ColumnManagerRow.PreviewMouseUpEvent, new MouseButtonEventHandler(ColumnManagerRow_PreviewMouseUp));
                rowFactory.SetValue(ColumnManagerRow.MinHeightProperty, 25.0);
                columnManagerRowTemplate.VisualTree = rowFactory;
                tableView.FixedHeaders.Add(columnManagerRowTemplate);
                tableView.Theme = theme;
                try
                {
                    ui_dtgVideo.View = tableView;
                }
                catch { }
                // Reapplies the columns chosen through the header menu, then forces MixItem and
                // NID hidden, because they only serve the card template.
                _HeaderContextMenu.ShowVisibleColumns(ui_dtgVideo);
                ui_dtgVideo.Columns["MixItem"].Visible = false;
                ui_dtgVideo.Columns["NID"].Visible = false;

                ui_dtgVideo.SetValue(TextBlock.ForegroundProperty, this.FindResource("ui_brsDataControlNormalForegound") as Brush);
                ui_dtgVideo.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
            }
            else
            {
                ui_sldThumbnailSize.Visibility = System.Windows.Visibility.Visible;
                if (_thumbnailView == null)
                {
                    _thumbnailView = new ThumbnailView { Theme = theme, AllowCardResize = true, UseDefaultHeadersFooters = false };
                }
                try
                {
                    ui_dtgVideo.View = _thumbnailView;
                }
                catch { }

                // All columns are hidden first, then only the fields read by the card template are
                // made visible again.
                foreach (Column c in ui_dtgVideo.Columns)
                    c.Visible = false;

                ui_dtgVideo.Columns["MixItem"].Visible = true;
                ui_dtgVideo.Columns["MixItem"].IsShowColumn = false;
                ui_dtgVideo.Columns["NID"].Visible = true;
                ui_dtgVideo.Columns["NID"].IsShowColumn = false;
                ui_dtgVideo.Columns["Width"].Visible = true;
                ui_dtgVideo.Columns["DateAdded"].Visible = true;
                ui_dtgVideo.Columns["Date"].Visible = true;
                ui_dtgVideo.Columns["Rating"].Visible = true;

                // The NID column's cell template is replaced with the thumbnail template, so each
                // card's content is drawn from it.
                ui_dtgVideo.Columns["NID"].CellContentTemplate = ui_dtgVideo.FindResource("ThumbnailViewMixValueTemplate") as DataTemplate;
                (ui_dtgVideo.View as ThumbnailView).CardWidth = ui_sldThumbnailSize.Value + 10;
                (ui_dtgVideo.View as ThumbnailView).CardHeight = ui_sldThumbnailSize.Value + 45;  //컨트롤 영역 + 파일명 64X64 (임시하드코딩)

                // Card size follows the slider: a value of 100 gives cards 110 wide and 145 high.
                // ui_sldThumbnailSize_ValueChanged uses the same formula.
                ui_dtgVideo.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
            }
        }

        /// <summary>
        /// Shows an error message and returns false when nothing is selected. Most toolbar actions
        /// call this first.
        /// </summary>
        private bool IsItemSelected()
        {
            if (ui_dtgVideo.SelectedItems.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.NORMAL, Res.IVW_Message_NotFineFile, Res.CMN_Error, MessageBoxOption.OkOnly);
                return false;
            }
            return true;
        }

        private bool CheckFileExist_SelectedFiles()
        {
            return CheckFileExist_SelectedFiles(true);
        }

        /// <summary>
        /// One selected row is checked with its own message. With several rows, each missing one is
        /// removed silently, and a single summary message follows when isMsgBoxShow is true. No
        /// selection returns true.
        /// </summary>
        private bool CheckFileExist_SelectedFiles(bool isMsgBoxShow)
        {
            bool isExistFile = true;
            if (ui_dtgVideo.SelectedItems.Count == 1)
            {
                return CheckFileExist(ui_dtgVideo.SelectedItems[0] as DataRow, false);
            }
            else if (ui_dtgVideo.SelectedItems.Count > 1)
            {
                // The selection is copied first, because removing a missing file clears
                // SelectedItems while the loop is still running.
                ArrayList selectedItems = new ArrayList(ui_dtgVideo.SelectedItems);

                foreach (DataRow selectedRow in selectedItems)
                {
                    if (!CheckFileExist(selectedRow, true))
                        isExistFile = false;
                }

                if (!isExistFile)
                {
                    if (isMsgBoxShow)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.QUESTION, Res.CTM_MSG_FileNotExistInSelectedFiles, Res.CMN_Confirm, MessageBoxOption.OkOnly);
                        RefreshView();
                    }
                }
            }

            return isExistFile;
        }

        private bool CheckFileExist(DataRow row)
        {
            return CheckFileExist(row, false);
        }

        /// <summary>
        /// Returns false for a null row, a row no longer in its table, or a file that is gone from
        /// disk. A missing file is also removed from the library and all playlists, without
        /// deleting anything on disk, and the view is refreshed. Checking a row can therefore
        /// remove it.
        /// </summary>
        private bool CheckFileExist(DataRow row, bool isMultiCheck)
        {
            string filePath;
            if (row == null)
                return false;

            try
            {
                // FilePath is read from the row; a deleted or detached row throws
                // RowNotInTableException here, which the catch below turns into false.
                filePath = row["FilePath"].ToString();

                if (!File.Exists(filePath))
                {
                    Xceed.Wpf.DataGrid.DataRow dataRow = ui_dtgVideo.GetContainerFromItem(row) as Xceed.Wpf.DataGrid.DataRow;
                    string messageString;

                    // In multi-row checks the caller shows one summary message, so the per-file
                    // message appears only for single checks.
                    if (isMultiCheck == false)
                    {
                        messageString = string.Format(Res.CMN_FileNotExists, Path.GetFileName(filePath));
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.QUESTION, messageString, Res.CMN_Confirm, MessageBoxOption.OkOnly);
                    }                   

                    //데이터베이스에서 삭제                    
                    PlayListProperty playListInfo = MainWnd.ui_ucLibraryArea.CurrentSelectedPlayList;
                    // isDeleteAllPlaylist true and isDeleteActually false: the entry leaves the
                    // library and its albums, but nothing on disk is touched.
                    DeleteVideoFile(filePath, true, false, playListInfo);
                    RefreshView();

                    return false;
                }
            }
            catch (RowNotInTableException ex)
            {
                Console.Write(ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects file paths and raises the matching widget event. Anything sent to the player
        /// stops music playback first. An album play sends the album id, its name and the first
        /// selected file. Recent and user playlists send only the selection. A player event from
        /// any other view sends every listed row whose file exists, in grid order. Other
        /// destinations send only the selection. No event is raised when no paths were collected.
        /// </summary>
        private void RaiseWidgetEvent(WidgetEventName eventName, WidgetEventDestination destination)
        {

            //WidgetEventDestination.PLAYER && 음악 재생 중 이면
            //음악 재생 중이면 음악 재생 멈춤.
            if (destination == WidgetEventDestination.PLAYER)
            {
                MainWnd._PlayerArea.StopMusic();
            }

            List<string> paths = new List<string>();
            if (eventName == WidgetEventName.SHOW_VIDEO_FROM_ALBUM)  // player -> Play + from Album
            {

                // Missing selected files are removed and the action is abandoned. With nothing
                // selected the check passes, and the album event then has no FirstPlayFile.
                if(CheckFileExist_SelectedFiles() == false)
                    return;     //  if file missing -> exit

                AddSelectedFilesOnly(paths);

                AlbumWidgetEventArgs AlbumEvent = new AlbumWidgetEventArgs();
                // The playlist id is narrowed to int for the event.
                AlbumEvent.AlbumID = (int)_currentPlaylistID;
                AlbumEvent.AlbumName = DBManager.Instance.GetAlbumName(_currentPlaylistID);
                AlbumEvent.EventName = eventName;
                AlbumEvent.Destination = destination;
                if (paths.Count > 0)
                {
                    AlbumEvent.FirstPlayFile = paths[0];
                }
                    
                WidgetEventAgent.CallEvent(this, AlbumEvent);
                return;
            }

            // The playlist type value -2 or a user playlist: only the selected files are sent,
            // after their existence is checked.
            if (MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType == (PlayListProperty.EPlayListType)(-2) || MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.UserPlayList)    // Recent, User list
            {
                if (CheckFileExist_SelectedFiles() == false)
                    return;     //  if file missing -> exit

                AddSelectedFilesOnly(paths);
            }

            else if (destination == WidgetEventDestination.PLAYER)
            {
                // Iterates the grid's current items, so filtering, grouping and sort order decide
                // the playlist sent to the player.
                foreach (DataRow row in ui_dtgVideo.Items)
                {
                    string filePath = row["FilePath"].ToString();
                    if (File.Exists(filePath))
                        paths.Add(row["FilePath"].ToString());
                }
            }
            else
            {
                // Other destinations, such as the editor, disc burning or web, get the selection
                // without an existence check here.
                AddSelectedFilesOnly(paths);
            }

            {
                if (paths.Count > 0)
                {
                    FileWidgetEventArgs fileEvent = new FileWidgetEventArgs();    // From , Browser All List ...
                    fileEvent.EventName = eventName;
                    fileEvent.Destination = destination;

                    // Copies the list into a fixed array in the same order.
                    fileEvent.FilePaths = new string[paths.Count];

                    int i = 0;
                    foreach (var file in paths)
                    {
                        fileEvent.FilePaths[i] = file;
                        i++;
                    }
                    WidgetEventAgent.CallEvent(this, fileEvent);
                }
            }
        }

        /// <summary>
        /// Appends each selected row's FilePath to the list, in selection order.
        /// </summary>
        private void AddSelectedFilesOnly(List<string> list)
        {
            foreach(DataRow row in ui_dtgVideo.SelectedItems)
            {
                list.Add(row["FilePath"].ToString());
            }            
        }

        /// <summary>
        /// The SelectedIndex range check guards against an empty or stale selection. The row itself
        /// comes from the first selected item.
        /// </summary>
        public void OpenPropertyWindow()
        {
            if ((ui_dtgVideo.SelectedIndex >= 0) && (ui_dtgVideo.SelectedIndex < ui_dtgVideo.Items.Count))
            {
                DataRow row = ui_dtgVideo.SelectedItems[0] as DataRow;
                OpenPropertyWithItem(row);
            }
        }

        /// <summary>
        /// The file must still exist, or the row is removed and nothing opens. Media details are
        /// read from the file, and database fields (NID, creator, location, description, date
        /// added) are copied over them before the property window is shown.
        /// </summary>
        private void OpenPropertyWithItem(DataRow row)
        {
            if (!CheckFileExist(row))
                return;
            CalleVex.Common.VideoConverter.VideoInfo videoInfo = new CalleVex.Common.VideoConverter.VideoInfo(row["FilePath"].ToString());
            // A false result means the file's media information could not be read, and a
            // read-failure message is shown instead.
            if (ContentsManagerData.FileInfoManager.GetVideoInfo(ref videoInfo, true))
            {
                videoInfo.DBLinkID = int.Parse(row["NID"].ToString());

                videoInfo.Creator = row["Creator"].ToString();
                videoInfo.Location = row["Location"].ToString();
                videoInfo.Description = row["Description"].ToString();
                videoInfo.DateAdded = row["DateAdded"].ToString();

                VideoInfoWindow subFrame = new VideoInfoWindow();
                subFrame.VideoInfoData = videoInfo;

                SubFrame frame = new MessageBoxFrame(subFrame, Res.CMN_Properties);
                subFrame.SubFrameInstance = frame;

                WidgetEventAgent.PopupSubFrame(this, frame, true);
                // VideoInfoChanged is read after PopupSubFrame returns. Only a view other than the
                // whole library has its album view reloaded.
                if (subFrame.VideoInfoChanged && _currentItemView != ItemSourceType.ALL)
                    ui_ucLibraryArea.RefreshVideoAlbumView(true);
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.CTM_Property_ReadFail, MessageBoxOption.OkOnly);
            }
        }

        #endregion



        /// <summary>
        /// Binds the whole library: the shared collection view, playlist id -1, and the library's
        /// all-items playlist.
        /// </summary>
        public void SetBindingData(ItemSourceType itemSource)
        {
            PlayListProperty allList = MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.AllPlayList;
            SetBindingData(itemSource, _videoCollectionView, -1, allList);
        }

        /// <summary>
        /// Clears the keyword box, adds a computed MixItem property whose value is the row itself
        /// (ValuePath "."), wraps it as an Xceed data row for the card template, and then binds the
        /// view. Playlist views hide their join columns.
        /// </summary>
        public void SetBindingData(ItemSourceType itemSource, DataGridCollectionView collectionView, long playlistID, PlayListProperty playListinfo)
        {
            // Clearing the search text resets any keyword filter before the new source is bound.
            ClearSearchTagBox();

            collectionView.ItemProperties.Add(
                new DataGridItemProperty()
                {
                    Name = "MixItem",
                    Title = "",
                    ValuePath = ".",
                    Converter = new Xceed.Wpf.DataGrid.Converters.DataRowConverter(),
                    DataType = typeof(Xceed.Wpf.DataGrid.DataRow)
                });
            ui_dtgVideo.ItemsSource = collectionView;

            _currentItemView = itemSource;
            _currentPlaylistID = playlistID;
            _currentPlayListProperty = playListinfo;
            // Playlist sources carry extra join and ordering columns that are hidden here.
            if(itemSource == ItemSourceType.PLAYLIST)
            {
                ui_dtgVideo.Columns["NID1"].Visible = false;
                ui_dtgVideo.Columns["PlayListID"].Visible = false;
                ui_dtgVideo.Columns["ItemID"].Visible = false;
                ui_dtgVideo.Columns["NOrder"].Visible = false;
                ui_dtgVideo.Columns["DNSeID"].Visible = false;
                ui_dtgVideo.Columns["IsPlay"].Visible = false;
                ui_dtgVideo.Columns["IsNowPlay"].Visible = false;                
            }
        }

        /// <summary>
        /// Toggles grid lines on the root layout grid.
        /// </summary>
        public void ToggleLayout()
        {
            ui_grdMusicRoot.ShowGridLines = !ui_grdMusicRoot.ShowGridLines;            
            return;
        }

        /// <summary>
        /// Flips the empty-library panel and the content grid. They stay opposite as long as they
        /// start opposite.
        /// </summary>
        public void ToggleInfoGuide()
        {
            ui_ucNoRegistered.Visibility = ui_ucNoRegistered.Visibility == Visibility.Visible
                                            ? Visibility.Collapsed : Visibility.Visible;

            ui_grdContent.Visibility = ui_grdContent.Visibility == Visibility.Visible
                                            ? Visibility.Collapsed : Visibility.Visible;
        }

        private void ShowInfoGuide()
        {
            ui_ucNoRegistered.Visibility = Visibility.Visible;
            ui_grdContent.Visibility = Visibility.Collapsed;
        }

        private void HideInfoGuide()
        {
            ui_ucNoRegistered.Visibility = Visibility.Collapsed;
            ui_grdContent.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Looks at the whole video table, not the current view. So a playlist or search with no
        /// results still shows the grid as long as any managed video exists.
        /// </summary>
        public void ShowInfoGuideWhenNoVideoExist()
        {
            if (VideoTable != null)
            {
                if (VideoTable.Select("IsManaged = true").Length > 0)
                {
                    HideInfoGuide();
                }
                else
                {
                    ShowInfoGuide();
                }
            }
        }

        /// <summary>
        /// Opens a file dialog for video files. When an album of type InnerList is selected, its
        /// DBLinkID becomes the group the files are added to; otherwise the group is -1.
        /// </summary>
        public void AddVideo()
        {
            string[] paths = DialogHelper.ShowOpenFileDialog(this, EMediaType.VIDEO);
            if (paths == null || paths.Length <= 0)
                return;

            int groupID = -1;
            if(ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.InnerList)
            {
                groupID = ui_ucLibraryArea.CurrentSelectedPlayList.DBLinkID;
            }

            MainWnd.AddFiles(paths, EMediaType.VIDEO, groupID, this.ui_ucLibraryArea.CurrentSelectedPlayList, true);
        }        

        public void VideoPlayer()
        {
            if (!IsItemSelected())
                return;
            PlayVideo(false);
        }

        /// <summary>
        /// A selection is required unless isAlbum is true and an InnerList album is selected. In
        /// that case the whole album is sent to the player.
        /// </summary>
        public void PlayVideo(bool isAlbum)
        {
            if (!isAlbum || MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType != PlayListProperty.EPlayListType.InnerList)
            {
                if(!IsItemSelected())
                    return;
            }
            
            if (this.MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.InnerList)
                RaiseWidgetEvent(WidgetEventName.SHOW_VIDEO_FROM_ALBUM, WidgetEventDestination.PLAYER); //Player + Play from Select Album
            else
                RaiseWidgetEvent(WidgetEventName.SHOW_VIDEO, WidgetEventDestination.PLAYER);    //Player
        }        

        /// <summary>
        /// Sends the selected files to the video editor.
        /// </summary>
        public void EditVideo()
        {
            if(!IsItemSelected())
                return;
            
            RaiseWidgetEvent(WidgetEventName.EDIT_VIDEO, WidgetEventDestination.VIDEO_EDITOR);
        }

        /// <summary>
        /// Sends the selected files to disc burning.
        /// </summary>
        public void CDBurning()
        {
            if (!IsItemSelected())
                return;
            RaiseWidgetEvent(WidgetEventName.SHOW_VIDEO_TO_DISC, WidgetEventDestination.CDBURNING);
        }

        public void TransferToDevice()
        {
            if (!IsItemSelected())
                return;
            
            foreach (DataRow selectedRow in ui_dtgVideo.SelectedItems)
            {

                if (!CheckFileExist(selectedRow))
                    return;               
            }
        }

        /// <summary>
        /// Collects selected files that still exist, checking each on a copy of the selection
        /// because failures remove rows. When the only selected file was missing, it is checked
        /// again and nothing is sent. Otherwise the surviving paths go to the web popup for the
        /// chosen site type.
        /// </summary>
        public void ToWeb(RegistryManager.SettingToWebType siteType)
        {
            if (!IsItemSelected())
                return;

            List<string> paths = new List<string>();
            foreach (DataRow row in new ArrayList(ui_dtgVideo.SelectedItems))
            {
                if (CheckFileExist(row))
                    paths.Add(row["FilePath"].ToString());
            }

            if (ui_dtgVideo.SelectedItems.Count == 1 && paths.Count == 0)
            {
                DataRow row = (ui_dtgVideo.SelectedItem as DataRow);
                CheckFileExist(row);
                return;
            }

            if (paths.Count > 0)
            {
                ContentsMgrFileToWebEvent toWebEvent = new ContentsMgrFileToWebEvent();
                toWebEvent.EventName = WidgetEventName.CONTENTS_TO_WEB;
                toWebEvent.Destination = WidgetEventDestination.WEB_POPUP;
                toWebEvent.SiteType = siteType;
                toWebEvent.fileList = paths.ToArray();
                WidgetEventAgent.CallEvent(this, toWebEvent);
            }
        }

        /// <summary>
        /// Shows the right-hand tag pane at 230 wide, resizable between 230 and 350, or collapses
        /// it to zero. It then syncs the toggle button and stores the state for InitControls.
        /// </summary>
        public void ShowTagManager(bool isShow)
        {
            if (isShow)
            {
                ui_cldRight.Width = 230;
                ui_cldRight.MinWidth = 230;
                ui_cldRight.MaxWidth = 350;
            }
            else
            { 
                ui_cldRight.Width = 0;
                ui_cldRight.MinWidth = 0;
                ui_cldRight.MaxWidth = 0;
            }

            ui_btnShowTag.IsChecked = isShow;
            
            RegistryManager.SetLeftAreaOpen(EContentsType.LIST_TYPE_VIDEO, isShow);
        }

        /// <summary>
        /// Saves column state, then unhooks from the main window's scan area, which outlives this
        /// control, and closes the tag area.
        /// </summary>
        public void Close()
        {
            SaveVisibleColumnStatus();

            MainWnd.ui_ucScanProgressArea.IsVisibleChanged -= MainWnd_ui_ucScanProgressArea_IsVisibleChanged;
            _tagArea.Close();
            _tagArea = null;
            ui_ucVideoTagArea = null;
        }

        /// <summary>
        /// Runs only in FileName mode. When the table view came from the FileName radio button, the
        /// visible columns and widths go to the registry. Otherwise the stored columns are applied
        /// again.
        /// </summary>
        public void SaveVisibleColumnStatus()
        {
            if (_currentFilterType == PhotoVideoFilterTypes.FileName)
            {
                if (_isRegisterColumnHeader)
                {
                    string columnInfo = _HeaderContextMenu.GetCurrentVisibleColumns(ui_dtgVideo);
                    RegistryManager.SetVisibleColumns(columnInfo, EContentsType.LIST_TYPE_VIDEO);
                    string columnWidthInfo = _HeaderContextMenu.GetCurrentVisibleColumnsWidth(ui_dtgVideo);
                    RegistryManager.SetVisibleColumnsWidth(columnWidthInfo, EContentsType.LIST_TYPE_VIDEO);
                    return;
                }
                _HeaderContextMenu.ShowVisibleColumns(ui_dtgVideo, false);
            }
        }

        /// <summary>
        /// Unchecks every mode button and sets FileName mode without rebuilding the view.
        /// </summary>
        public void ClearViewMode()
        {
            ui_btnFileName.IsChecked = false;
            ui_btnDay.IsChecked = false;
            ui_btnRating.IsChecked = false;
            _currentFilterType = PhotoVideoFilterTypes.FileName;
        }

        /// <summary>
        /// Maps the radio button's Tag to a mode. "Date" uses the remembered date granularity and
        /// checks the Day button. While a video album is selected, changing the mode clears that
        /// selection, reloads the full library through ViewAlbum and returns without calling
        /// ApplyFilter here. Otherwise the filter is applied, and column saving is enabled only for
        /// the table view.
        /// </summary>
        private void FilterChecked(object sender, RoutedEventArgs e)
        {
            RadioButton btn = sender as RadioButton;
            if (btn == null)
                return;

            if (btn.Tag != null)
            {
                String tag = btn.Tag.ToString();
                if (tag.Equals("FileName"))
                {
                    _currentFilterType = PhotoVideoFilterTypes.FileName;
                }
                else if (tag.Equals("Date"))
                {
                    // _currentDateFilterType keeps the last Day, Month or Year chosen in the date
                    // combo box.
                    _currentFilterType = _currentDateFilterType;
                    ui_btnDay.IsChecked = true;
                }
                else if (tag.Equals("Rating"))
                {
                    _currentFilterType = PhotoVideoFilterTypes.Rating;
                }

                //작업 15072 - Music, Video - 앨범을 지정한 상태에서 정렬을 바꾸었을 때 전체 보기로 돌아가도록

                if (ui_ucLibraryArea.ui_lbxAlbumListBar.SelectedItem != null &&
                    ui_ucLibraryArea.CurrentLibraryInfo.CurrentMediaType == EMediaType.VIDEO &&
                    ui_ucLibraryArea.CurrentLibraryInfo.IsAllSelected == false)
                {
                    // Playlist id -1 plus a cleared list selection is how the whole-library view
                    // is requested from the library area.
                    ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayListID = -1;
                    ui_ucLibraryArea.ui_lbxAlbumListBar.SelectedItem = null;
                    ui_ucLibraryArea.ViewAlbum();
                    e.Handled = true;
                    return;
                }

                ApplyFilter();



                // Only the FileName table has columns worth saving, so SaveVisibleColumnStatus
                // writes to the registry only after that button was used.
                if (tag.Equals("FileName"))
                {
                    _isRegisterColumnHeader = true;
                }
                else if (tag.Equals("Date"))
                {
                    _isRegisterColumnHeader = false;
                }
                else if (tag.Equals("Rating"))
                {
                    _isRegisterColumnHeader = false;
                }
            }
        }

        #region DataGrid
        /// <summary>
        /// True after the FileName radio button was chosen, false after Date or Rating.
        /// SaveVisibleColumnStatus reads it.
        /// </summary>
        private bool _isRegisterColumnHeader = false;

        /// <summary>
        /// A left click on the header row sets the table view's stretch mode to None and back to
        /// Last, so the last column fills the width again. Any other button makes the header menu
        /// the grid's context menu, so the column chooser opens instead of the row menu.
        /// </summary>
        private void ColumnManagerRow_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            switch (e.ChangedButton)
            {
                case MouseButton.Left:
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        if (_currentFilterType == PhotoVideoFilterTypes.FileName)
                        {
                            ((TableView)ui_dtgVideo.View).ColumnStretchMode = ColumnStretchMode.None;
                            ((TableView)ui_dtgVideo.View).ColumnStretchMode = ColumnStretchMode.Last;
                        }
                    }
                    break;
                case MouseButton.Middle:
                case MouseButton.Right:
                default:
                    ui_dtgVideo.ContextMenu = _HeaderContextMenu;
                    break;
            }
        }

        /// <summary>
        /// Attaches a preview handler to the header cells of the IsChecked and FilePath columns
        /// only.
        /// </summary>
        private void ColumnManagerCell_Loaded(object sender, RoutedEventArgs e)
        {
            ColumnManagerCell cell = sender as ColumnManagerCell;
            if (cell != null)
            {
                if (cell.FieldName.Equals("IsChecked") || cell.FieldName.Equals("FilePath"))
                {
                    cell.PreviewMouseDown += new MouseButtonEventHandler(ColumnManagerCell_PreviewMouseDown);
                }
            }
        }

        /// <summary>
        /// Handles left presses on those header cells, so the header's own click handling does not
        /// run for them.
        /// </summary>
        private void ColumnManagerCell_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
            }
        }
        #endregion

        #region ContextMenu Events
        /// <summary>
        /// Rebuilds the row context menu on each right button release. Missing selected files are
        /// removed first and stop the menu. Delete depends on the main window. Properties is
        /// enabled only for a single row. Device and web items are built from the selected paths.
        /// Add-to-playlist lists every video album, except while a scan or music update is running.
        /// With no selection the grid gets no menu.
        /// </summary>
        private void DtgVideo_PreviewMouseRightButtonUp(object sender, MouseEventArgs e)
        {
            if(_isWrokingThreading)
            {
                e.Handled = true;
                return;
            }

            if (e.RightButton == MouseButtonState.Released)
            {
                ui_dtgVideo.Focus();

                if(CheckFileExist_SelectedFiles() == false)
                    return;

                // Disabled first, and enabled below only when albums exist and no scan or update
                // is running.
                _VideoContextMenu.mi_AddToPlayList.IsEnabled = false;
                
                if (ui_dtgVideo.SelectedItems.Count > 0)
                {
                    _VideoContextMenu.mi_Delete.IsEnabled = MainWnd.IsDeleteAvailable(EMediaType.VIDEO);
                    // The tag-related items are built knowing whether the tag pane is open.
                    _VideoContextMenu.BuildDynamicContextMenu(ui_dtgVideo, (ui_btnShowTag.IsChecked == true) ? true : false);
                    _VideoContextMenu.mi_Property.IsEnabled = true;

                    if (ui_dtgVideo.SelectedItems.Count == 1)
                    {
                        DataRow row = ui_dtgVideo.SelectedItems[0] as DataRow;
                        if (row == null)
                        {
                            ui_dtgVideo.ContextMenu = null;
                            return;
                        }
                    }
                    else
                    {
                        _VideoContextMenu.mi_Property.IsEnabled = false;
                    }

                    string[] paths = MainWnd.GetSelectedFilePaths(VideoGrid.SelectedItems);

                    // False means no device can receive the files, so the transfer item is
                    // disabled.
                    if (!MainWnd.GetDeviceMenuItems(_VideoContextMenu.mi_TransferToDevice.Items, paths, _itemStyle))
                    {
                        _VideoContextMenu.mi_TransferToDevice.IsEnabled = false;
                    }
                    else
                    {
                        _VideoContextMenu.mi_TransferToDevice.IsEnabled = true;

                        // Detached before it can be attached again, so repeated menu openings
                        // never stack duplicate handlers.
                        _VideoContextMenu.mi_TransferToDevice.Click -= _sendToDeviceMenuItemClick;
                        // With one device, the parent item takes that device's DataContext and
                        // sends on its own click, and the submenu is removed.
                        if (_VideoContextMenu.mi_TransferToDevice.Items.Count == 1)
                        {
                            _VideoContextMenu.mi_TransferToDevice.DataContext = (_VideoContextMenu.mi_TransferToDevice.Items[0] as MenuItem).DataContext;
                            _VideoContextMenu.mi_TransferToDevice.Click += _sendToDeviceMenuItemClick;
                            _VideoContextMenu.mi_TransferToDevice.Items.Clear();
                        }
                    }

                    MainWnd.GetWebMenuItems(_VideoContextMenu.mi_ToWeb.Items, paths, EContentsType.LIST_TYPE_VIDEO, _itemStyle);

                    // The album list is rebuilt from the database on each opening.
                    _VideoContextMenu.mi_AddToPlayList.Items.Clear();

                    DataRow[] playListRows = DBManager.Instance.GetPlayListPropertyRows(EContentsType.LIST_TYPE_VIDEO, PlayListProperty.EPlayListType.InnerList);
                    if (playListRows != null && playListRows.Length > 0 && MainWnd.IsWorkingScan == false && MainWnd.IsMusicUpdateRunning == false)
                    {
                        _VideoContextMenu.mi_AddToPlayList.IsEnabled = true;

                        foreach (DataRow row in playListRows)
                        {
                            MenuItem menuItem = new MenuItem();
                            menuItem.Style = _itemStyle;
                            menuItem.Header = row["Title"].ToString();
                            int playListID = int.Parse(row["NID"].ToString());
                            menuItem.DataContext = playListID;

                            menuItem.Click += MI_AddToPlayList_Click;

                            // The album being viewed is listed but disabled, so videos are not
                            // added to the album they came from.
                            if (_currentPlaylistID == playListID)
                                menuItem.IsEnabled = false;
                            _VideoContextMenu.mi_AddToPlayList.Items.Add(menuItem);
                        }
                    }
                    // Assigned only now, after PreviewMouseDown cleared it, so the menu that opens
                    // is the one built here.
                    ui_dtgVideo.ContextMenu = _VideoContextMenu;
                }
                else
                {
                    ui_dtgVideo.ContextMenu = null;
                }
            }
        }
        #endregion

        #region SelectItemStatus
        /// <summary>
        /// The status bar text always follows the selection. The tag list is not updated while a
        /// delete thread is running.
        /// </summary>
        private void DtgVideo_SelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowSelectedItemsStatus();

            if (_isWrokingThreading)
            {
                return;
            }

            if (_tagArea != null)
            {
                _tagArea.UpdateTagList();
            }
        }

        /// <summary>
        /// Builds the status text as the item count plus the summed file size. Values that do not
        /// parse count as 0. Two rows of 1,048,576 and 524,288 bytes give 1,572,864, which
        /// ConvertSizeToString formats.
        /// </summary>
        public void ShowSelectedItemsStatus()
        {
            ulong size = 0;
            string sizeString = "";
            if (ui_dtgVideo.SelectedItems.Count == 0)
            {
                MainWnd.ui_txtSelectedItemsStatus.Text = "";
                return;
            }
            sizeString = ui_dtgVideo.SelectedItems.Count + " " + Res.CTM_Items + ", ";
            foreach (DataRow row in ui_dtgVideo.SelectedItems)
            {
                ulong fileSize = 0;
                ulong.TryParse(row["FileSize"].ToString(), out fileSize);
                size += fileSize;
            }

            sizeString += MainWnd.ConvertSizeToString(size);
            MainWnd.ui_txtSelectedItemsStatus.Text = sizeString;
        }        
        #endregion        
        
        #region DataGrid Event
        /// <summary>
        /// Input is swallowed while a delete thread runs. Delete removes the selection unless a
        /// name is being edited or the main window disallows deletion. Home and End move to the
        /// first or last row only in the table view, and scroll that row into view.
        /// </summary>
        private void DtgVideo_KeyDown(object sender, KeyEventArgs e)
        {
            if(_isWrokingThreading)
            {
                e.Handled = true;
                return;
            }

            //4100 파일명 변경시 키보드 이벤트 먹지 않도록 수정
            if (_isInEditMode && e.Key == Key.Delete)
            {
                return;
            }

            if (e.Key == Key.Delete && MainWnd.IsDeleteAvailable(EMediaType.VIDEO))
            {
                RemoveSelectedVideo();
            }
            else if (e.Key == Key.Home || e.Key == Key.End)
            {
                if (_currentFilterType == PhotoVideoFilterTypes.FileName)
                {
                    if (e.Key == Key.Home)
                        ui_dtgVideo.Items.MoveCurrentToFirst();
                    else if (e.Key == Key.End)
                        ui_dtgVideo.Items.MoveCurrentToLast();

                    ui_dtgVideo.BringItemIntoView(ui_dtgVideo.Items.CurrentItem);
                    ui_dtgVideo.CurrentItem = ui_dtgVideo.Items.CurrentItem;
                }
            }
        }

        /// <summary>
        /// Accepts drops from Explorer (file drop), from internal lists ("ListFormat"), from the
        /// video player, and from the video view area. File paths are collected and passed to
        /// MainWnd.AddFiles. While a playlist is shown they also go into that playlist, and the
        /// album view is reloaded. Any other data is ignored.
        /// </summary>
        private void DtgFileDropHandler(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("VideoPlayer") == false && e.Data.GetDataPresent("VideoViewArea") == false &&
                e.Data.GetDataPresent("ListFormat") == false && e.Data.GetDataPresent(DataFormats.FileDrop) == false)
            {
                return;
            }

            // Explorer and list drops return from inside this branch, so e.Handled is set only for
            // player and view-area drops.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) || e.Data.GetDataPresent("ListFormat"))
            {
                string[] fileNames = null;

                //Windows 탐색기에서의 Drag & Drop
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    fileNames = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                    OBRARENLogger.Log("[CTM-Video] File Drag Drop from Windows Explorer");
                }
                else //CTM 리스트, 플레이어, 재생목록에서 Drag & Drop
                {
                    // Internal list drags carry a list of items that the main window turns into
                    // video file paths.
                    DraggedData draggedData = e.Data.GetData("ListFormat") as DraggedData;
                    if (draggedData != null && draggedData.Data is IList)
                    {
                        IList selectedItems = draggedData.Data as IList;
                        fileNames = MainWnd.GetDraggedFilePathList(selectedItems, EMediaType.VIDEO).ToArray();
                    }
                }

                // Nothing usable was dropped, so the drop is logged and ignored.
                if (fileNames == null || fileNames.Length == 0)
                {
                    OBRARENLogger.Log("[CTM-Video] File Drag Drop from Windows Explorer : fileNames == null || fileNames.Length == 0");
                    return;
                }

                // While a playlist is shown, the files are added to it, and the album view is
                // reloaded so they appear.
                if (_currentItemView == ItemSourceType.PLAYLIST)  //UserPlayList
                {
                    MainWnd.AddFiles(fileNames, EMediaType.VIDEO, (int)_currentPlaylistID, this._currentPlayListProperty, true);
                    ui_ucLibraryArea.ViewAlbum();
                }
                else    //전체보기
                {
                    MainWnd.AddFiles(fileNames, EMediaType.VIDEO, true);
                }
                return;
            }

            //Video Player에서의 Drag & Drop
            if (e.Data.GetDataPresent("VideoPlayer"))
            {
                DraggedData draggedData = e.Data.GetData("VideoPlayer") as DraggedData;
                if (draggedData != null)
                {
                    // Player drags carry DataRowView items, and only their FilePath is used.
                    IList rowList = (IList)draggedData.Data;
                    if (rowList != null)
                    {
                        int length = 0;
                        string[] fileNames = new string[rowList.Count];
                        foreach (DataRowView rowView in rowList)
                        {
                            fileNames[length] = rowView["FilePath"].ToString();
                            length++;
                        }

                        if (_currentItemView == ItemSourceType.PLAYLIST)
                        {
                            MainWnd.AddFiles(fileNames, EMediaType.VIDEO, (int)_currentPlaylistID, this._currentPlayListProperty, true);
                            // The playlist table is updated again here before the album view is
                            // reloaded.
                            DBManager.Instance.UpdateTable(DBManager._tableEnum.PlayList);
                            ui_ucLibraryArea.ViewAlbum();
                        }
                        else
                        {
                            MainWnd.AddFiles(fileNames, EMediaType.VIDEO, true);
                        }
                    }
                }
            }
            //Video Viewer에서의 Drag & Drop
            else if (e.Data.GetDataPresent("VideoViewArea"))
            {
                DraggedData draggedData = e.Data.GetData("VideoViewArea") as DraggedData;
                if (draggedData != null)
                {
                    // View-area drags carry a list of path strings, passed on to AddFiles as they
                    // are.
                    IList folderPath = (IList)draggedData.Data;
                    if (folderPath != null)
                    {
                        int length = 0;
                        string[] FolderPaths = new string[folderPath.Count];
                        foreach (string path in folderPath)
                        {
                            FolderPaths[length] = path;
                            length++;
                        }

                        if (_currentItemView == ItemSourceType.PLAYLIST)
                        {
                            MainWnd.AddFiles(FolderPaths, EMediaType.VIDEO, (int)_currentPlaylistID, this._currentPlayListProperty, true);
                            DBManager.Instance.UpdateTable(DBManager._tableEnum.PlayList);
                            ui_ucLibraryArea.ViewAlbum();
                        }
                        else
                        {
                            MainWnd.AddFiles(FolderPaths, EMediaType.VIDEO, true);
                        }
                    }
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// For a right press, or a left press with no selection, the row under the mouse is found.
        /// If that row is not selected it is added to the selection and made the selected item; a
        /// row that is already selected ends the search. The grid's context menu is then cleared,
        /// so right button up builds a fresh one.
        /// </summary>
        private void DtgVideo_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if(_isWrokingThreading)
            {
                e.Handled = true;
                return;
            }

            //Right Click
            if (e.RightButton == MouseButtonState.Pressed ||
            //Blank area Left click -> release all items
                (e.LeftButton == MouseButtonState.Pressed && ui_dtgVideo.SelectedItems.Count == 0))
            {
                foreach (Object obj in ui_dtgVideo.Items)
                {
                    // Items without a realised row container give null here and are skipped by the
                    // type test.
                    DependencyObject dep = ui_dtgVideo.GetContainerFromItem(obj);
                    if ((dep is Xceed.Wpf.DataGrid.DataRow) && (dep as Xceed.Wpf.DataGrid.DataRow).IsMouseOver)
                    {
                        if ((dep as Xceed.Wpf.DataGrid.DataRow).IsSelected)
                        {
                            break;
                        }
                        else
                        {
                            // The row is added to any existing selection rather than replacing it.
                            ui_dtgVideo.SelectedItems.Add(obj);
                            ui_dtgVideo.SelectedItem = obj;
                            break;
                        }
                    }
                }
                ui_dtgVideo.ContextMenu = null;
            }
        }

        /// <summary>
        /// While the left button is held with rows selected, every mouse move checks the selected
        /// files. Missing ones are removed from the library and albums (not from disk), the view is
        /// refreshed, and one message is shown.
        /// </summary>
        private void DtgVideo_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (ui_dtgVideo.SelectedItems.Count > 0)
                {
                    // Paths are gathered first, because each removal clears SelectedItems.
                    IList<string> fileNotFound = new List<string>();
                    foreach (DataRow dataRow in ui_dtgVideo.SelectedItems)
                    {
                        if (System.IO.File.Exists(dataRow["FilePath"].ToString()) == false)
                        {
                            fileNotFound.Add(dataRow["FilePath"].ToString());
                        }
                    }
                    if (fileNotFound.Count > 0)
                    {
                        foreach (string filePath in fileNotFound)
                        {
                            DeleteVideoFile(filePath, true,false,null);
                        }
                        RefreshView();
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.QUESTION, Res.CTM_MSG_FileNotExistInSelectedFiles, Res.CMN_Confirm, MessageBoxOption.OkOnly);
                        fileNotFound.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Commits any pending star rating. Releasing the button on the scroll viewer background,
        /// rather than on a row, clears the selection.
        /// </summary>
        private void DtgVideo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if(_isWrokingThreading)
            {
                e.Handled = true;
                return;
            }

            ApplyStarHolderChangedValue();
            if (e.OriginalSource is TableViewScrollViewer || e.OriginalSource is ThumbnailViewScrollViewer)
            {
                ui_dtgVideo.SelectedItems.Clear();
            }
        }

        /// <summary>
        /// In card modes only a double click on the thumbnail image plays the video. In the table
        /// view a double click anywhere does. The current row becomes the only selection, then
        /// plays as an album or a single video depending on the library selection.
        /// </summary>
        private void DtgVideo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if(_isWrokingThreading)
            {
                e.Handled = true;
                return;
            }

            // Walks up from the clicked element to a parent named "thumbnailImg"; null means the
            // click was outside the thumbnail.
            Image thumbnailImage = VisualTreeSearch.FindParentControlByName(e.OriginalSource, "thumbnailImg") as Image;

            if (thumbnailImage == null && _currentFilterType != PhotoVideoFilterTypes.FileName)
                return;

            DataRow row = ui_dtgVideo.CurrentItem as DataRow;
            if (row != null)
            {
                ui_dtgVideo.SelectedItems.Clear();
                ui_dtgVideo.SelectedItems.Add(row);
            }

            if (this.MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.InnerList)
                RaiseWidgetEvent(WidgetEventName.SHOW_VIDEO_FROM_ALBUM, WidgetEventDestination.PLAYER); //Player + Play from Select Album
            else
                RaiseWidgetEvent(WidgetEventName.SHOW_VIDEO, WidgetEventDestination.PLAYER);    //Player
        }
        
        /// <summary>
        /// A left press on a group header replaces the selection with every row in that group.
        /// </summary>
        private void DtgVideoGroupHeader_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(_isWrokingThreading)
            {
                e.Handled = true;
                return;
            }

            GroupHeaderControl groupHeader = sender as GroupHeaderControl;
            ui_dtgVideo.SelectedItems.Clear();
            foreach (DataRow row in groupHeader.Group.Items)
            {
                ui_dtgVideo.SelectedItems.Add(row);
            }
        }

        /// <summary>
        /// Marks the matching button release handled, so no later handler reacts to it.
        /// </summary>
        private void DtgVideoGroupHeader_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        #endregion


        /// <summary>
        /// Only card modes resize cards, using the same formula as ChangeView (value + 10 wide,
        /// value + 45 high). The slider value is stored as a long, so the fraction is dropped.
        /// Exceptions are logged and ignored.
        /// </summary>
        private void ui_sldThumbnailSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_currentFilterType != PhotoVideoFilterTypes.FileName)
            {
                try
                {
                    (ui_dtgVideo.View as ThumbnailView).CardWidth = e.NewValue + 10;
                    (ui_dtgVideo.View as ThumbnailView).CardHeight = e.NewValue + 45;
                    RegistryManager.SetThumbnailSliderValue(EContentsType.LIST_TYPE_VIDEO, (long)ui_sldThumbnailSize.Value);
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log(ex.Message);
                }                
            }
        }

        /// <summary>
        /// Sets SelectedIndex from the single selected row, so OpenPropertyWindow's index range
        /// check passes.
        /// </summary>
        private void MI_Property_Click(object sender, RoutedEventArgs e)
        {
            if (ui_dtgVideo.SelectedItems.Count == 1)
            {
                ui_dtgVideo.SelectedIndex = ui_dtgVideo.Items.IndexOf(ui_dtgVideo.SelectedItems[0]);
                OpenPropertyWindow();
            }
        }
        
        /// <summary>
        /// Each star item's Tag must hold a boxed int, because it is unboxed directly as the
        /// rating.
        /// </summary>
        private void MI_Star_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                int nRating = (int)menuItem.Tag;
                SetRating(nRating);
            }
        }

        /// <summary>
        /// The menu item's DataContext holds the album id stored when the menu was built. Ids of
        /// selected rows are collected in selection order. A row whose NID does not parse leaves 0
        /// at its position. The album is then found among the library's playlists by DBLinkID and
        /// passed to the library area.
        /// </summary>
        private void MI_AddToPlayList_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null)
                return;
            if (!IsItemSelected())
                return;

            int playListID = (int)menuItem.DataContext;
            if (playListID > -1)
            {
                long[] ids = new long[ui_dtgVideo.SelectedItems.Count];
                for (int i = 0; i < ui_dtgVideo.SelectedItems.Count; i++)
                {
                    DataRow row = ui_dtgVideo.SelectedItems[i] as DataRow;
                    if (row != null)
                    {
                        long id;
                        if (long.TryParse(row["NID"].ToString(), out id))
                            ids[i] = id;
                    }
                }
                // FirstOrDefault gives null if no playlist has that DBLinkID.
                PlayListProperty playListItem = ui_ucLibraryArea.CurrentLibraryInfo.PlayList.FirstOrDefault(pl => pl.DBLinkID == playListID);


                ui_ucLibraryArea.AddFileToPlayList(ids, playListItem);
            }
        }
       

        #region ProgressBar
        /// <summary>
        /// A click on a star records the new rating for the row.
        /// </summary>
        private void StarHolder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OnStarHolderValueChanged(sender);
        }

        /// <summary>
        /// Dragging across the stars with the left button down keeps updating the pending rating.
        /// </summary>
        private void StarHolder_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                OnStarHolderValueChanged(sender);
            }
        }

        /// <summary>
        /// Losing focus commits any pending rating, just like releasing the left button on the
        /// grid.
        /// </summary>
        private void ui_dtgVideo_LostFocus(object sender, RoutedEventArgs e)
        {
            ApplyStarHolderChangedValue();
        }

        /// <summary>
        /// Writes the pending rating and a new Date value (the current time as text) to the table,
        /// the database and any separate bound table. In Rating mode the groups are rebuilt so the
        /// row moves to its new group. The pending state is then cleared so it is applied only
        /// once.
        /// </summary>
        private void ApplyStarHolderChangedValue()
        {
            if (IsChangedStarHolderValue())
            {
                SetDataRowValue(_starHolderChangedRow, "Rating", _starHolderChangedValue);
                SetDataRowValue(_starHolderChangedRow, "Date", DateTime.Now.ToString());

                //별점으로 보기 중인 경우
                if (_currentFilterType == PhotoVideoFilterTypes.Rating)
                {
                    ApplyGrouping(_currentFilterType); 
                }
               
                UnSetStarHolderValue();
            }
        }

        /// <summary>
        /// The sender is a star Image whose DataContext is its rating number. The rating is
        /// recorded only when that star's row is the grid's current row, compared by FilePath, so
        /// dragging onto another row's stars does nothing. The displayed cell or card label is
        /// updated at once. The database write waits for ApplyStarHolderChangedValue.
        /// </summary>
        private void OnStarHolderValueChanged(object sender)
        {
            if (ui_dtgVideo.CurrentItem == null)
                return;

            DataRow dataRow = ui_dtgVideo.CurrentItem as DataRow;
            // Finds the data row that the star image belongs to in the video table.
            DataRow dr = MainWnd.PickUpTheRow(sender, _videoTable);

            if (dr["FilePath"].ToString() != dataRow["FilePath"].ToString())
                return;

            int rating = Int32.Parse((sender as Image).DataContext.ToString());

            SetStarHolderValue(rating, dr);

            // The table view shows the rating in a DataCell, while cards show it in a label named
            // "ui_lblStarRating".
            if (_currentFilterType == PhotoVideoFilterTypes.FileName)
            {
                DataCell dataCell = VisualTreeSearch.FindParentControlOfType(sender, typeof(DataCell)) as DataCell;
                if (dataCell != null)
                {
                    dataCell.Content = rating;
                }
            }
            else
            {
                Label parentForm = VisualTreeSearch.FindParentControlByName(sender, "ui_lblStarRating") as Label;
                if (parentForm != null)
                {
                    parentForm.Content = rating;
                }
            }
        }

        /// <summary>
        /// Records the rating and row to write later. ApplyStarHolderChangedValue needs both.
        /// </summary>
        private void SetStarHolderValue(int rating, DataRow row)
        {
            _starHolderChangedValue = rating;
            _starHolderChangedRow = row;
        }

        /// <summary>
        /// Clears the pending rating, so IsChangedStarHolderValue returns false.
        /// </summary>
        private void UnSetStarHolderValue()
        {
            _starHolderChangedRow = null;
            _starHolderChangedValue = -1;
        }

        /// <summary>
        /// Only the row decides whether a rating is pending; the value is not checked.
        /// </summary>
        private bool IsChangedStarHolderValue()
        {
            if (_starHolderChangedRow == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region Ribbon Tool Events

        /// <summary>
        /// Toolbar add button: opens the file dialog through AddVideo.
        /// </summary>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {            
            AddVideo();

            e.Handled = true;
        }        

        private void BtnEditVideo_Click(object sender, RoutedEventArgs e)
        {
            EditVideo();

            e.Handled = true;
        }

        private void BtnCDBurning_Click(object sender, RoutedEventArgs e)
        {
            CDBurning();

            e.Handled = true;
        }

        /// <summary>
        /// Requires a selection, resolvable paths and existing files. The device menu is built
        /// fresh on each click. With no device a warning is shown. With exactly one device the
        /// download is requested straight away; with several, the menu opens on the button.
        /// </summary>
        private void BtnExport_Click(object sender, RoutedEventArgs e)
        {
            if (!IsItemSelected())
                return;

            string[] paths = MainWnd.GetSelectedFilePaths(VideoGrid.SelectedItems);
            if (paths == null || paths.Length == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.MEM_MainWnd_SelectItem, Res.CMN_Warning, MessageBoxOption.OkOnly);
                return;
            }

            if (CheckFileExist_SelectedFiles() == false)
                return;

            // Any menu left over from an earlier click is dropped before a new one is built.
            if (ui_btnExport.ContextMenu != null)
            {
                ui_btnExport.ContextMenu = null;
            }

            ContextMenu contextMenu = new ContextMenu();
            if (!MainWnd.GetDeviceMenuItems(contextMenu.Items, paths, _itemStyle))
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.CMN_Connect_Device, Res.CMN_Warning, MessageBoxOption.OkOnly);
                return;
            }

            e.Handled = true;

            if (contextMenu.Items.Count == 1)
            {
                // The single item's DataContext holds the device connection and the file paths to
                // send.
                DeviceTransferItem deviceItem = (DeviceTransferItem)(contextMenu.Items[0] as MenuItem).DataContext;

                DeviceDownloadHelper.RequestDownload(deviceItem.deviceConnection, deviceItem.filePaths);
            }
            else
            {
                ui_btnExport.ContextMenu = contextMenu;
                ui_btnExport.ContextMenu.IsOpen = true;
            }
        }        
        
        /// <summary>
        /// Same flow as export, but for web targets. Failures return without a message.
        /// </summary>
        private void BtnToWeb_Click(object sender, RoutedEventArgs e)
        {
            if (!IsItemSelected())
                return;

            string[] paths = MainWnd.GetSelectedFilePaths(VideoGrid.SelectedItems);
            if (paths == null || paths.Length == 0)
            {
                return;
            }

            if (ui_btnToWeb.ContextMenu != null)
            {
                ui_btnToWeb.ContextMenu = null;
            }

            ContextMenu contextMenu = new ContextMenu();
            if (!MainWnd.GetWebMenuItems(contextMenu.Items, paths, EContentsType.LIST_TYPE_VIDEO, _itemStyle))
            {
                return;
            }

            ui_btnToWeb.ContextMenu = contextMenu;
            ui_btnToWeb.ContextMenu.IsOpen = true;
            e.Handled = true;
        }

        /// <summary>
        /// Reads the toggle's new state and shows or hides the tag pane to match.
        /// </summary>
        private void BtnShowTag_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton toggle = sender as ToggleButton;
            if (toggle != null)
            {
                bool isShow = toggle.IsChecked.Value;
                ShowTagManager(isShow);
            }
        }

        public void SetBtnMarkingFilter(bool toCheck)
        {
        }

        private void ui_btnMarkingFilter_Click(object sender, RoutedEventArgs e)
        {
        }

        private void SetMarkingFilter(bool isMarkingFilterApply)
        {
            if (isMarkingFilterApply)
            {
                if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.UserPlayList)
                {
                    MainWnd.GetCurrentTable(ui_dtgVideo).DefaultView.RowFilter += " AND IsChecked = true";
                }
                else
                {
                    MainWnd.GetCurrentTable(ui_dtgVideo).DefaultView.RowFilter = "IsManaged = true AND IsChecked = true";
                }
            }
            else
            {
                if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.UserPlayList)
                {
                    ui_ucLibraryArea.ViewAlbum();
                }
                else
                {
                    MainWnd.GetCurrentTable(ui_dtgVideo).DefaultView.RowFilter = "IsManaged = true";
                }
            }
            ui_ucLibraryArea.SetBindingRowFilterString = MainWnd.GetCurrentTable(ui_dtgVideo).DefaultView.RowFilter;
        }

        #endregion

        /// <summary>
        /// Context menu delete runs the same removal as the Delete key.
        /// </summary>
        private void MI_Delete_Click(object sender, RoutedEventArgs e)
        {            
            RemoveSelectedVideo();            
        }

        /// <summary>
        /// Selects every row in the current view, after clearing the old selection.
        /// </summary>
        private void MI_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            ui_dtgVideo.SelectedItems.Clear();
            foreach (DataRow row in ui_dtgVideo.Items)
            {                
                ui_dtgVideo.SelectedItems.Add(row);
            }
        }

        private void MI_DeselectAll_Click(object sender, RoutedEventArgs e)
        {
            ui_dtgVideo.SelectedItems.Clear();
        }

        /// <summary>
        /// Toggles the tag pane based on the state of the tag toggle button.
        /// </summary>
        private void MI_AddTag_Click(object sender, RoutedEventArgs e)
        {
            ShowTagManager(!IsTagManagerOpened());
        }

        private void MI_UnCheck_Click(object sender, RoutedEventArgs e)
        {
            SelectedFilesToCheck(false);
        }

        private void MI_Check_Click(object sender, RoutedEventArgs e)
        {
            SelectedFilesToCheck(true);
        }
        
        /// <summary>
        /// Takes a snapshot of the selected rows' file paths and hands them to the main window's
        /// delete thread. Entries are removed from the database only when an InnerList album is
        /// selected. The playlist id is -1 for the whole library, otherwise the selected playlist's
        /// DBLinkID.
        /// </summary>
        private void RemoveSelectedVideo()
        {
            if (ui_dtgVideo.SelectedItems.Count > 0)
            {
                DataRow[] selectRows = new DataRow[ui_dtgVideo.SelectedItems.Count];
                // The selection is copied into an array first, because deletion clears the live
                // selection.
                ui_dtgVideo.SelectedItems.CopyTo(selectRows, 0);
                
                string []fileNames = new string[selectRows.Length];
                int i = 0;
                foreach (DataRow row in selectRows)
                {
                    fileNames[i] = (string)row["FilePath"];
                    i++;
                }
                
                //작업 15063 - Movie - 전체보기에서 래핑한 앨범에 속한 미디어들 구분
                bool isRemoveDB = false;
                if (MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayList.PlayListType == (int)PlayListProperty.EPlayListType.InnerList)
                    isRemoveDB = true;  //이너(앨범)에서는 DB 제거

                int playListID = MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.IsAllSelected ? -1 : MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayList.DBLinkID;

                PlayListProperty list = MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayList;
                MainWnd.RunDeleteFilesThread(fileNames, isRemoveDB, EMediaType.VIDEO, playListID, list);
            }
        }

        /// <summary>
        /// Runs a scan in mode 4 after the codec check passes. A failed check stops here.
        /// </summary>
        private void ui_ucNoRegistered_Register(object sender, RoutedEventArgs e)
        {
            string message = Res.CTM_Codec_Required;
            if (!MyFreeCheck.CheckMyfreeCodec(this, message))
                return;
            
            int isScanMode = 4; // add Video file to videotable
            MainWnd.AutoScanStart(isScanMode);
        }

        /// <summary>
        /// Finds the row by its file path key, returning false when none exists. With
        /// isDeleteAllPlaylist false, the video is removed only from the selected playlist. With
        /// true, the file may also be deleted from disk, and then a file inside a watched folder
        /// that was not deleted is only marked unmanaged and taken out of albums, while anything
        /// else is deleted from the database. The selection is cleared afterwards, and true is
        /// returned.
        /// </summary>
        public bool DeleteVideoFile(string filePath, bool isDeleteAllPlaylist, bool isDeleteActually, PlayListProperty playListInfo)
        {
            
            DataRow dr = VideoTable.Rows.Find(filePath);
            if(dr == null)
                return false;

            long dbNID = long.Parse(dr["NID"].ToString());

            // Checked before any disk delete, so the answer reflects where the file was located.
            bool isInThisWatchingFolder = MainWnd.ContentsManagerFolderWatcher.IsThisFileInWatchingFolder(filePath);            

            if (isDeleteAllPlaylist)
            {
                if (isDeleteActually)
                {
                    // Folder watching is stopped around the disk delete and resumed after it,
                    // whether the delete succeeded or failed.
                    MainWnd.ContentsManagerFolderWatcher.StopWatching();
                    try
                    {
                        // Attributes are reset to Normal first, because File.Delete throws on
                        // read-only files.
                        File.SetAttributes(filePath, FileAttributes.Normal);
                        File.Delete(filePath);
                    }
                    catch(Exception ex)
                    {
                        Console.WriteLine(ex);
                        string warning = Res.CMN_CanNotDeleteFromPCWidthReason + "\n\n" + ex.Message;
                        // The warning is shown through the application dispatcher, which is the UI
                        // thread, with the exception message appended.
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
                        {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, warning, Res.CMN_Warning, MessageBoxOption.OkOnly);
                        }));
                    }
                    MainWnd.ContentsManagerFolderWatcher.ResumeWatching();
                }

                //폴더매니저에서 삭제여부 체크
                if (isInThisWatchingFolder && isDeleteActually == false)
                {
                    // Marking the row unmanaged keeps it in the table but hides it, because views
                    // filter on IsManaged = true.
                    dr["IsManaged"] = false;
                    DBManager.Instance.UpdateTable(DBManager._tableEnum.Video, dr);
                    MainWnd.ui_ucLibraryArea.DeleteAlbumItems(dbNID);
                }
                else
                {
                    DBManager.Instance.DeleteVideo(dbNID);
                }
            }
            else
            {
                // Removes the link between the selected playlist and this video only; the video
                // stays in the library.
                MainWnd.ui_ucLibraryArea.DeleteAlbumItems((long)ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayListID ,dbNID);
            }

            // Dispatcher.Invoke clears the selection on the control's thread and waits until that
            // is done.
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
                            {
                                if (ui_dtgVideo.SelectedItems.Count > 0)
                                {
                                    ui_dtgVideo.SelectedItems.Clear();
                                }
                            }));
                            

            return true;
        }

        private void DeleteUserPlayListVideo(long nID, DataTable videoTable)
        {
            DataRow[] drArr = videoTable.Select("NID=" + nID);
            if (drArr.Length > 0)
            {
                drArr[0].Delete();
                drArr[0].AcceptChanges();
            }
        }

        /// <summary>
        /// Removes a video reported by the folder watcher from the database by its NID. The album
        /// view is reloaded only when an InnerList album is shown. That runs on the library area's
        /// dispatcher.
        /// </summary>
        public void RemoveVideoFromFolderWatcher(string filePath)
        {
            DataRow dr = _videoTable.Rows.Find(filePath);
            if (dr == null)
                return;

            DBManager.Instance.DeleteVideo(Int64.Parse(dr["NID"].ToString()));

            ui_ucLibraryArea.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
            {
                bool shouldRefresh;
                if (ui_ucLibraryArea.CurrentSelectedPlayListType != PlayListProperty.EPlayListType.InnerList)
                {
                    shouldRefresh = false;
                }
                else
                {
                    shouldRefresh = true;
                }

                if (shouldRefresh == true)
                {
                    ui_ucLibraryArea.ViewAlbum();
                }
            }));
        }

        // 변경된 이름에 맞게 업데이트를 해주자.
        public void RenameVideoFilePathFromFolderWatcher(string oldFilePath, string newFilePath)
        {
            // Updates the database path of a file renamed in a watched folder, looked up by its
            // old path. Reloads the album view only when an InnerList album is shown.
            DataRow dr = _videoTable.Rows.Find(oldFilePath);
            if (dr == null)
                return;

            DBManager.Instance.RenameVideoFilePath(Int64.Parse(dr["NID"].ToString()), newFilePath);

            ui_ucLibraryArea.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
            {
                bool shouldRefresh;
                if (ui_ucLibraryArea.CurrentSelectedPlayListType != PlayListProperty.EPlayListType.InnerList)
                {
                    shouldRefresh = false;
                }
                else
                {
                    shouldRefresh = true;
                }

                if (shouldRefresh == true)
                {
                    ui_ucLibraryArea.ViewAlbum();
                }
            }));
        }

        /// <summary>
        /// Applies the rating to each selected row in turn through the pending-rating path, so
        /// every row gets the new Date value too. In Rating mode the groups are rebuilt once per
        /// row. The grid is then refreshed and the selection cleared.
        /// </summary>
        private void SetRating(int rating)
        {
            if (!IsItemSelected())
                return;

            foreach (DataRow row in ui_dtgVideo.SelectedItems)
            {
                SetStarHolderValue(rating, row);
                ApplyStarHolderChangedValue();                
            }

            ui_dtgVideo.Items.Refresh();
            ui_dtgVideo.SelectedItems.Clear();
        }

        public void SelectedFilesToCheck(bool isCheck)
        {
        }       

        public bool IsTagManagerOpened()
        {
            if (ui_btnShowTag.IsChecked == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region Search KeyWord
        
        /// <summary>
        /// Builds a thumbnail tooltip of three lines: file name, "W X H" and size. The tooltip's
        /// image is mapped to its Xceed row container and then back to the data row.
        /// </summary>
        private void ui_grdThumbnailInfo_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            Image img = sender as Image;
            Xceed.Wpf.DataGrid.DataRow row = VisualTreeSearch.FindParentControlOfType(img, typeof(Xceed.Wpf.DataGrid.DataRow)) as Xceed.Wpf.DataGrid.DataRow;
            DataRow currentRow = this.ui_dtgVideo.GetItemFromContainer(row) as DataRow;
            if(currentRow != null)
            {
                string fileNameOnly = this.GetFileName(currentRow);
                string widthAndHeight = this.GetSizeToString(currentRow);
                string fileSize = this.GetFileSize(currentRow);
                img.ToolTip = string.Format("{0}\n{1}\n{2}", fileNameOnly, widthAndHeight, fileSize);
            }            
        }      

        /// <summary>
        /// Returns the text after the last backslash: "C:\v\a.mp4" gives "a.mp4". A path without a
        /// backslash gives LastIndexOf -1 and so the whole string.
        /// </summary>
        public string GetFileName(DataRow dataRow)
        {
            string filePath = dataRow["FilePath"].ToString();
            return filePath.Substring(filePath.LastIndexOf('\\') + 1, filePath.Length - (filePath.LastIndexOf('\\') + 1));
        }

        /// <summary>
        /// Values that do not parse become 0, giving "0 X 0 ".
        /// </summary>
        public string GetSizeToString(DataRow dataRow)
        {
            int videoWidth = 0, videoHeight = 0;
            Int32.TryParse(dataRow["Width"].ToString(), out videoWidth);
            Int32.TryParse(dataRow["Height"].ToString(), out videoHeight);
            return string.Format("{0} X {1} ", videoWidth, videoHeight);
        }

        /// <summary>
        /// Uses binary units and strict greater-than tests with at most two decimals. 1,572,864
        /// gives "1.5 MB". Exactly 1,048,576 is not above 1 MB, so it shows as "1024 KB". 500 gives
        /// "500 B".
        /// </summary>
        public string GetFileSize(DataRow dataRow)
        {
            float length = float.Parse(dataRow["FileSize"].ToString());
            if (length / (1024.0f * 1024.0f) > 1.0f)
            {
                return string.Format("{0:0.##} MB", (length / (1024.0f * 1024.0f)));
            }
            else if (length / 1024.0f > 1.0f)
            {
                return string.Format("{0:0.##} KB", (length / 1024.0f));
            }
            else
            {
                return string.Format("{0:0.##} B", length);
            }
        }

        /// <summary>
        /// Fills the suggestions with all video keywords (the true argument) and binds them to the
        /// combo box.
        /// </summary>
        private void ui_btnSearchButton_Click(object sender, RoutedEventArgs e)
        {
            _searchTagInfoItems.Clear();
            TextBox cbbTextBox = ui_cbbSearchKeyword.Template.FindName("PART_EditableSearchKeywordTextBox", ui_cbbSearchKeyword) as TextBox;
            DBManager.Instance.GetKeywordList(_searchTagInfoItems, EContentsType.LIST_TYPE_VIDEO, true);
            _isSearchByMouseClick = false;
            ui_cbbSearchKeyword.ItemsSource = _searchTagInfoItems;
        }

        /// <summary>
        /// Every text change runs a new keyword search. The clear button is shown only while there
        /// is text.
        /// </summary>
        private void PART_EditableSearchKeywordTextBox_TextChanged(object sender, TextChangedEventArgs e) // EditableTextChangingEventHandler
        {
            TextBox textBox = sender as TextBox;
            SearchKeywordVideoItem(textBox.Text);
            Button clearSearchTagTextButton = ui_cbbSearchKeyword.Template.FindName("ui_btnClearSearchTagTextBox", ui_cbbSearchKeyword) as Button;
            if (textBox.Text.Length > 0)
                clearSearchTagTextButton.Visibility = Visibility.Visible;
            else
                clearSearchTagTextButton.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Reloads suggestions matching the text and shows them in the drop-down (unless opening is
        /// suppressed once). It also marks the change as typed and filters the grid to matching
        /// videos.
        /// </summary>
        private void SearchKeywordVideoItem(string searchText)
        {
            _searchTagInfoItems.Clear();
            DBManager.Instance.GetKeywordList(_searchTagInfoItems, EContentsType.LIST_TYPE_VIDEO, searchText);
            _isSearchByMouseClick = false;
            ui_cbbSearchKeyword.ItemsSource = _searchTagInfoItems;
            ui_cbbSearchKeyword.SelectedIndex = -1;
            // A false flag skips opening the drop-down for this one search and is then reset.
            if (_isSearchKeywordText_DropComboBox)
                ui_cbbSearchKeyword.IsDropDownOpen = true;
            else
                _isSearchKeywordText_DropComboBox = true;
            _isSearchKeywordTextChangedByTextInput = true;
            SelectVideoItemByKeyword(searchText);
        }

        /// <summary>
        /// Up and Down move through the suggestions within their bounds, and marking them handled
        /// stops the combo box's own navigation. Enter copies the selected keyword into the text
        /// box, which runs a new search, and closes the drop-down. Every key clears both search
        /// flags.
        /// </summary>
        private void PART_EditableSearchKeywordTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    if (ui_cbbSearchKeyword.SelectedIndex > 0)
                        ui_cbbSearchKeyword.SelectedIndex -= 1;
                    e.Handled = true;
                    break;
                case Key.Down:
                    if (ui_cbbSearchKeyword.SelectedIndex < ui_cbbSearchKeyword.Items.Count - 1)
                        ui_cbbSearchKeyword.SelectedIndex += 1;
                    e.Handled = true;
                    break;
                case Key.Enter:
                    if (ui_cbbSearchKeyword.SelectedIndex >= 0 && ui_cbbSearchKeyword.SelectedIndex < ui_cbbSearchKeyword.Items.Count)
                    {
                        TextBox cbbTextBox = ui_cbbSearchKeyword.Template.FindName("PART_EditableSearchKeywordTextBox", ui_cbbSearchKeyword) as TextBox;
                        cbbTextBox.Text = (ui_cbbSearchKeyword.SelectedValue as TagInfo).Keyword;
                        ui_cbbSearchKeyword.IsDropDownOpen = false;
                        e.Handled = true;
                    }
                    break;
                case Key.Right:
                    break;
                default:
                    break;
            }
            _isSearchByMouseClick = false;
            _isSearchKeywordTextChangedByTextInput = false;
        }

        /// <summary>
        /// 마우스 클릭으로 선택했을 때만 동작
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_cbbSearchKeyword_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only mouse picks copy the keyword. Setting the text raises TextChanged, which runs
            // the search.
            if (ui_cbbSearchKeyword.SelectedIndex != -1 && _isSearchByMouseClick)
            {
                TextBox cbbTextBox = ui_cbbSearchKeyword.Template.FindName("PART_EditableSearchKeywordTextBox", ui_cbbSearchKeyword) as TextBox;
                cbbTextBox.Text = (ui_cbbSearchKeyword.SelectedValue as TagInfo).Keyword;
                _isSearchByMouseClick = false;
                _isSearchKeywordTextChangedByTextInput = false;
            }
        }

        /// <summary>
        ///  GotFocus와 같이 쓰면 Bind되어있는 Data받지 못함
        /// </summary>
        private void ui_cbbSearchKeyword_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stays set until a key press or the next search clears it.
            _isSearchByMouseClick = true;
        }

        /// <summary>
        /// Filters the grid to videos that have a keyword starting with the typed text (ignoring
        /// case) or a file name the database matches. The source is the library area's current
        /// table, or the full table, and the library area's filter string (default IsManaged =
        /// true) is applied. Empty text restores that source unfiltered. Matches are copied into a
        /// separate table. No match binds an empty result. ApplyFilter then reapplies the current
        /// mode to the new source.
        /// </summary>
        private void SelectVideoItemByKeyword(string keywordString)
        {
            DataTable videoTable = MainWnd.ui_ucLibraryArea.GetVideos();
            if (videoTable == null)
                videoTable = this.VideoTable;            
            string filterString = ui_ucLibraryArea.SetBindingRowFilterString;
            if (string.IsNullOrEmpty(filterString))
                filterString = "IsManaged = true";
            // Empty text restores the normal filtered source and reapplies the view mode.
            if (keywordString == "")
            {                
                videoTable.DefaultView.RowFilter = filterString;
                this.ui_dtgVideo.ItemsSource = new DataGridCollectionView(videoTable.DefaultView);
                this.ApplyFilter();
                return;
            }

            ArrayList tagList = new ArrayList();
            foreach (var keyword in this._searchTagInfoItems)
            {
                // Compares only the first keywordString.Length characters of each lower-cased
                // keyword: "hol" matches "Holiday", but not "Ho", which is shorter than the search
                // text.
                if (string.Compare(keywordString.ToLower(), 0, keyword.Keyword.ToLower(), 0, keywordString.Length) == 0 && keywordString.Length != 0) //대소문자 구분없음
                {
                    tagList.Add(keyword);
                }
            }

            // Ids of videos whose file names match the text, as reported by the database.
            long[] itemsWithTheFilename = DBManager.Instance.GetKeywordItemListByFileName(keywordString,EContentsType.LIST_TYPE_VIDEO);
            if (tagList.Count > 0 || itemsWithTheFilename.Length > 0)
            {            
                // Clone copies the schema only. Matching rows are imported below, so edits to this
                // copy do not reach the source table.
                DataTable subVideoTable = videoTable.Clone();
                // The special name lets SetDataRowValue recognise this copy and update it
                // alongside the main table.
                subVideoTable.TableName = this._tableNameForKeywordSearching;
                {
                    foreach (TagInfo keyword in tagList)
                    {
                        long[] items = DBManager.Instance.GetKeywordItemList(keyword);
                        foreach (long item in items)
                        {
                            DataRow[] tableRows = videoTable.Select("NID = " + item);
                            if (tableRows.Length > 0)
                            {
                                // Each NID is imported once, even when several keywords or the
                                // file name match it.
                                DataRow[] rows = subVideoTable.Select("NID = " + item);
                                if (rows.Length <= 0)
                                {
                                    subVideoTable.ImportRow(tableRows[0]);
                                }
                            }
                        }
                    }

                    foreach (long item in itemsWithTheFilename)
                    {
                        DataRow[] tableRows = videoTable.Select("NID = " + item);
                        if (tableRows.Length > 0)
                        {
                            DataRow[] rows = subVideoTable.Select("NID = " + item);
                            if (rows.Length <= 0)
                            {
                                subVideoTable.ImportRow(tableRows[0]);
                            }
                        }
                    }
                }        
                // The copy gets the same row filter, so unmanaged videos stay hidden in search
                // results.
                subVideoTable.DefaultView.RowFilter = filterString;
                this.ui_dtgVideo.ItemsSource = new DataGridCollectionView(subVideoTable.DefaultView);
            }
            else
            {
                // A filter on NID -1 is used as the no-match case. The grid shows any row whose
                // NID is -1.
                videoTable.DefaultView.RowFilter = "NID = -1";
                this.ui_dtgVideo.ItemsSource = new DataGridCollectionView(videoTable.DefaultView);
            }
            // The grid now has a new collection view, so grouping, sorting and the view are
            // applied again.
            this.ApplyFilter();
        }

        /// <summary>
        /// Copies the sender's text into the combo box's template text box. After a typed search,
        /// the event is marked handled once so keyboard focus stays in the box.
        /// </summary>
        private void PART_EditableSearchKeywordTextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox cbbTextBox = VisualTreeSearch.GetDescendantByName(this.ui_cbbSearchKeyword, "PART_EditableSearchKeywordTextBox") as TextBox;
            if (cbbTextBox != null)
            {
                TextBox textBox = sender as TextBox;
                if (textBox != null)
                {
                    cbbTextBox.Text = textBox.Text;
                }
            }

            if (_isSearchKeywordTextChangedByTextInput)
            {
                _isSearchKeywordTextChangedByTextInput = false;
                e.Handled = true;
            }
        }

        private void ui_btnClearSearchTagTextBox_Click(object sender, RoutedEventArgs e)
        {
            ClearSearchTagBox();
        }

        /// <summary>
        /// Clears the search text with drop-down opening suppressed. Clearing raises TextChanged,
        /// which searches for "" and so restores the unfiltered source. The flag is then set back
        /// to true.
        /// </summary>
        public void ClearSearchTagBox()
        {
            _isSearchKeywordText_DropComboBox = false;
            TextBox cbbTextBox = ui_cbbSearchKeyword.Template.FindName("PART_EditableSearchKeywordTextBox", ui_cbbSearchKeyword) as TextBox;
            if (cbbTextBox != null)
            {
                cbbTextBox.Text = "";
            }

            _isSearchKeywordText_DropComboBox = true;
        }     

        #endregion

     
        #region FileName Edit action
        /// <summary>
        /// Blocks typing of characters that Windows does not allow in file names.
        /// </summary>
        private void EtbFileName_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            EditableTextBlock etbSender = sender as EditableTextBlock;
            if (etbSender == null)
                return;
            string filterCharacter = "\\/:*?\"<>|";
            char[] charArray = filterCharacter.ToCharArray();
            if (e.Text.IndexOfAny(charArray) >= 0)
                e.Handled = true;
        }

        /// <summary>
        /// On entering edit mode the extension is stripped, so the user edits only the base name:
        /// "clip.mp4" is shown as "clip". The Delete key in the grid is ignored until editing ends.
        /// </summary>
        private void Etb_FileName_EditableTextChanging(object sender, RoutedEventArgs e)
        {
            EditableTextBlock etbSender = sender as EditableTextBlock;
            if (etbSender == null)
                return;
            _isInEditMode = true;
            etbSender.Text = etbSender.Text.Remove(etbSender.Text.LastIndexOf('.'));
        }
        
        /// <summary>
        /// Empty, cancelled or invalid names restore the old text. Otherwise the old extension is
        /// appended again and the file is renamed on disk. Any other library entry already at the
        /// new path is removed. The row's path, name and Date are updated in the table and the
        /// database, and in the album table too when an InnerList album is shown.
        /// </summary>
        private void Etb_FileName_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            _isInEditMode = false;
            EditableTextBlock etbSender = sender as EditableTextBlock;
            if (etbSender == null)
                return;
            // A missing file stops the rename, and the row is removed from the library.
            DataRow row = MainWnd.PickUpTheRow(sender, VideoTable);
            if (!CheckFileExist(row))
                return;
            string nid = etbSender.Tag.ToString();
            if (e.NewValue.Length == 0 || (e.Reason == TextChangedResultReason.Canceled))
            {
                etbSender.Text = e.OldValue;
                e.Handled = true;
                return;
            }
            string filterCharacter = "\\/:*?\"<>|";
            char[] charArray = filterCharacter.ToCharArray();
            if (e.NewValue.IndexOfAny(charArray) >= 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.NORMAL, Res.CMN_MSG_RestrictFileName, Res.CMN_Error, MessageBoxOption.OkOnly);
                etbSender.Text = e.OldValue;
                e.Handled = true;
                return;
            }
            // Re-adds the old extension: "trip" plus ".mp4" gives "trip.mp4". An unchanged result
            // is treated as nothing to do.
            e.NewValue = e.NewValue + e.OldValue.Substring(e.OldValue.LastIndexOf('.'));
            if (e.NewValue.Equals(e.OldValue))
            {
                etbSender.Text = e.OldValue;
                e.Handled = true;
                return;
            }
            string path = row["FilePath"].ToString();
            // Keeps the directory part of the old path, up to the last backslash, and adds the new
            // file name.
            string newPath = path.Remove(path.LastIndexOf('\\') + 1) + e.NewValue;
            try
            {
                // A failed move, for example because the target exists or is locked, shows the
                // error and restores the old name without touching the database.
                System.IO.File.Move(path, newPath);
            }
            catch (System.Exception ex)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.NORMAL, ex.Message, Res.CMN_Error, MessageBoxOption.OkOnly);
                etbSender.Text = e.OldValue;
                e.Handled = true;
                return;
            }
            DataRow sameNamerow = VideoTable.Rows.Find(newPath);
            PlayListProperty playListInfo = MainWnd.ui_ucLibraryArea.CurrentSelectedPlayList;
            // An existing entry at the new path is removed from the library and every playlist, so
            // no two rows share the path key.
            if (sameNamerow != null)
                DeleteVideoFile(sameNamerow["FilePath"].ToString(), true, false, playListInfo);    // playlist 내의 같은파일 삭제
            row["FilePath"] = newPath;
            row["FileName"] = e.NewValue;
            row["Date"] = DateTime.Now.ToString();
            DBManager.Instance.UpdateTable(DBManager._tableEnum.Video, row);
            DataRow changeRow;            
            if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.InnerList)
            {
                // The album view uses its own table, where the row is found by the old path and
                // updated the same way.
                changeRow = MainWnd.GetCurrentTable(ui_dtgVideo).Rows.Find(path);
                changeRow["FilePath"] = row["FilePath"];
                changeRow["FileName"] = row["FileName"];
                changeRow["Date"] = row["Date"];
            }
            // Shows the full new name, extension included, once editing ends.
            etbSender.Text = e.NewValue;
        }

        /// <summary>
        /// Passes drops on the list to the library area, with the currently selected playlist.
        /// </summary>
        private void ui_lbx_Drop(object sender, DragEventArgs e)
        {
            MainWnd.ui_ucLibraryArea.PlayListItem_DropEx(MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayList, e);
        }
        #endregion

        #region DataRow Edit
        /// <summary>
        /// Writes a column to the main video table row with the same FilePath and saves that row to
        /// the database. When the grid shows an album table or the keyword search copy, the value
        /// is also written there, because those rows are separate. A path missing from the main
        /// table skips the database write.
        /// </summary>
        private void SetDataRowValue(DataRow dataRow, String columnName, object value)
        {
            string path = dataRow["FilePath"].ToString();

            DataRow dr = VideoTable.Rows.Find(path);
            if (dr != null)
            {
                // BeginEdit and EndEdit wrap the change so it is committed as one edit before the
                // row is saved.
                dr.BeginEdit();
                dr[columnName] = value;
                dr.EndEdit();
                DBManager.Instance.UpdateTable(DBManager._tableEnum.Video, dr);
            }

            DataTable nowTable = MainWnd.GetCurrentTable(ui_dtgVideo);
            if (nowTable != null)
            {
                // Other bound tables are the main table's own view and already show the change.
                if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.InnerList || nowTable.TableName == this._tableNameForKeywordSearching)
                {
                    dr = nowTable.Rows.Find(path);
                    if (dr != null)
                    {
                        dr.BeginEdit();
                        dr[columnName] = value;
                        dr.EndEdit();
                    }
                }
            }
        }         
        #endregion


        #region Interface
        /// <summary>
        /// Replaces the selection with rows whose FilePath exactly matches each given path. Rows
        /// come from the table of the first listed item. A path with no match, or more than one, is
        /// skipped. An empty grid leaves nothing selected.
        /// </summary>
        public void SelectItems(ArrayList itemsToSelect)
        {
            ui_dtgVideo.SelectedItems.Clear();

            if (ui_dtgVideo.Items.Count <= 0) return;

            DataTable dataTable = (ui_dtgVideo.Items[0] as DataRow).Table;
            DataRow[] dataRows = null;
            
            foreach (string strFullPath in itemsToSelect)
            {
                //파일 경로에 '가 있을 경우 Select 구문 오류 발생
                //명확하게 하기 위해서 임시로 끊어서 처리
                string szFilter = String.Format("FilePath='{0}'", ContentsManagerData.EscapeSinglequotationMark(strFullPath));
                // Single quotes in the path are escaped before building the filter expression.
                dataRows = dataTable.Select(szFilter);
                if (dataRows.Length == 1)
                {
                    try
                    {
                        ui_dtgVideo.SelectedItems.Add(dataRows[0]);          
                    }
                    catch (Exception ex)
                    { OBRARENLogger.Log("[CTM] Video SelectItems Error"+ex.ToString()); }
                }
            }

        }
        #endregion       


        /// <summary>
        /// Enables or disables the toolbar, search box and tag area together. _isWrokingThreading
        /// is set to the opposite value, and the grid input handlers check it.
        /// </summary>
        public void SetControlStatusWhileDelete(bool isEnable)
        {
            ui_btnAdd.IsEnabled = isEnable;
            ui_btnDay.IsEnabled = isEnable;
            ui_btnFileName.IsEnabled = isEnable;
            ui_btnRating.IsEnabled = isEnable;
            ui_btnCDBurning.IsEnabled = isEnable;
            ui_btnExport.IsEnabled = isEnable;
            ui_btnToWeb.IsEnabled = isEnable;

            TextBox cbbTextBox = VisualTreeSearch.GetDescendantByName(ui_cbbSearchKeyword, "PART_EditableSearchKeywordTextBox") as TextBox;
            if (cbbTextBox != null)
            {
                cbbTextBox.IsEnabled = isEnable;
            }
            ui_ucVideoTagArea.IsEnabled = isEnable;

            _isWrokingThreading = !isEnable;
        }

        /// <summary>
        /// Sets the library area as the frame's content again, then reloads its album view. Each
        /// step runs through Dispatcher.Invoke, which waits for the element's thread.
        /// </summary>
        public void RefreshView()
        {
            //Refresh
            ui_frmLibraryArea.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
            {
                ui_frmLibraryArea.Content = ui_ucLibraryArea;
            }));

            
            ui_ucLibraryArea.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
            {
                ui_ucLibraryArea.ViewAlbum();
            }));
            
        }

        /// <summary>
        /// Reruns the current keyword search after tags change, so the results reflect new tags,
        /// without opening the drop-down. An empty search box does nothing.
        /// </summary>
        public void RefreshViewFromTagArea()
        {
            TextBox cbbTextBox = ui_cbbSearchKeyword.Template.FindName("PART_EditableSearchKeywordTextBox", ui_cbbSearchKeyword) as TextBox;
            if (cbbTextBox == null)
                return;
            if (!String.IsNullOrEmpty(cbbTextBox.Text))
            {
                this._isSearchKeywordText_DropComboBox = false;
                this.SearchKeywordVideoItem(cbbTextBox.Text);
            }
        }

        /// <summary>
        /// The button's Tag holds the row view of the video, whose path opens the license window.
        /// </summary>
        private void ui_btnDRM_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            DataRowView dataRow = (DataRowView)button.Tag;

            string filePath = dataRow["FilePath"].ToString();

            LicenseWindow licenseWindow = new LicenseWindow(filePath);
            SubFrame frame = new MessageBoxFrame(licenseWindow, Res.CMN_License);
            licenseWindow.SubFrameInstance = frame;

            WidgetEventAgent.PopupSubFrame(this, frame, true);
        }

        /// <summary>
        /// Reuses the button's context menu when one exists, clearing its items, then refills it
        /// with device browser entries and opens it.
        /// </summary>
        private void ui_btnOpenDeviceBrowser_Click(object sender, RoutedEventArgs e)
        {
            if (ui_btnOpenDeviceBrowser.ContextMenu == null)
                ui_btnOpenDeviceBrowser.ContextMenu = new ContextMenu();
            else
                ui_btnOpenDeviceBrowser.ContextMenu.Items.Clear();

            MainWnd.GetOpenDeviceMenuItems(ui_btnOpenDeviceBrowser.ContextMenu);
            ui_btnOpenDeviceBrowser.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Sets both the current mode and the remembered date granularity from the chosen item's
        /// Tag. An unknown tag leaves the mode unchanged. In every case ApplyFilter runs, which
        /// regroups the cards, and the Date button is checked.
        /// </summary>
        private void ui_cbbDateItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cbb = sender as ComboBox;
            if (cbb != null)
            {
                ComboBoxItem item = cbb.SelectedItem as ComboBoxItem;
                if (item != null && item.Tag != null)
                {
                    string value = item.Tag.ToString();
                    if (value.Equals("Day"))
                    {
                        this._currentFilterType = PhotoVideoFilterTypes.Day;
                        this._currentDateFilterType = PhotoVideoFilterTypes.Day;
                    }
                    else if (value.Equals("Month"))
                    {
                        this._currentFilterType = PhotoVideoFilterTypes.Month;
                        this._currentDateFilterType = PhotoVideoFilterTypes.Month;
                    }
                    else if (value.Equals("Year"))
                    {
                        this._currentFilterType = PhotoVideoFilterTypes.Year;
                        this._currentDateFilterType = PhotoVideoFilterTypes.Year;
                    }

                    ApplyFilter();
                    ui_btnDay.IsChecked = true;
                }
            }
        }
    }
}
