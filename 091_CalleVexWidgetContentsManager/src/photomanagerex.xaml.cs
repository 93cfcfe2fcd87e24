/*
 * Shows managed photos in a grid that switches between a table sorted by file name and thumbnail
 * cards grouped by picture date or rating, and routes actions on the selection to the database,
 * the main window or widget events. Edits find rows in the shared PHOTO table by FilePath, save
 * them and mirror them into the grid's current table. The main window must be set before
 * initialisation, which reads it. Ratings are staged and committed on mouse up or focus loss;
 * rotate, auto level and revert run on a BackgroundWorker that writes thumbnail bytes back through
 * the dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Printing;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using CalleVex.UI;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Views;
using System.Windows.Media;
using System.Collections.Specialized;
using System.Windows.Threading;
using DataRow = System.Data.DataRow;
using DataRowContainer = Xceed.Wpf.DataGrid.DataRow;
using Xceed.Wpf.DataGrid.Converters;


namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// PhotoManagerEx.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhotoManagerEx : UserControl
    {
        /// <summary>
        /// Drag helpers for the grid. The source advisor comes from the control's resources and the
        /// target advisor is built in InitControls. The target advisor is attached to both the grid
        /// and the empty-state panel, so either one accepts the same drop formats.
        /// </summary>
        XceedGridDragSourceAdvisor _listDragSourceAdvisor;
        XceedGridDropTargetAdvisor _listDragTargetAdvisor;

        /// <summary>
        /// Shared PHOTO table from DBManager. Every lookup here uses Rows.Find with a file path, so
        /// FilePath acts as this table's primary key. Its default view is narrowed to managed rows.
        /// </summary>
        DataTable _photoTable;
        /// <summary>
        /// Collection view over the PHOTO table's filtered default view. SetBindingData(ALL) binds
        /// it again whenever the whole library is shown.
        /// </summary>
        DataGridCollectionView _photoCollectionView;
        
        
        /// <summary>
        /// Date granularity last chosen in the date combo box (Day, Month or Year). FilterChecked
        /// copies it back into _currentFilterType when the Date button is pressed, so the button
        /// restores the previous date grouping.
        /// </summary>
        PhotoVideoFilterTypes _currentDateFilterType = PhotoVideoFilterTypes.Day;

        /// <summary>
        /// Active layout: FileName selects the table view, and Day, Month, Year or Rating select
        /// thumbnails grouped that way. SaveCurrentView stores it in the registry as a DWord, and
        /// most view methods return early if it holds an undefined enum value.
        /// </summary>
        public PhotoVideoFilterTypes _currentFilterType;
        
        /// <summary>
        /// Kind of source bound to the grid. PLAYLIST changes how drops are added, whether the
        /// property window refreshes the album view, and which viewer event the context menu
        /// raises.
        /// </summary>
        ItemSourceType _currentItemView;
        /// <summary>
        /// Playlist bound to the grid, or -1 when the whole library is bound. The playlist submenu
        /// disables the entry whose NID equals this value, so items can't be added to the playlist
        /// they are already in.
        /// </summary>
        long _currentPlaylistID;

        PlayListProperty _currentPlayListProperty;

        /// <summary>
        /// True from the moment a file-name edit starts until it finishes. DtgPhoto_KeyDown checks
        /// it so that pressing Delete inside the rename box doesn't delete the selected photos.
        /// </summary>
        bool _isInEditMode = false;
        
        /// <summary>
        /// Keyword suggestions loaded from the database. They are bound to the search combo box,
        /// and SelectPhotoItemByKeyword scans them for prefix matches.
        /// </summary>
        TagInfoItems _searchTagInfoItems = new TagInfoItems();
        /// <summary>
        /// Set on a mouse press inside the combo box. The selection handler then copies the picked
        /// keyword into the text box only for mouse picks, not for changes made with the arrow keys
        /// or from code.
        /// </summary>
        bool _isSearchByMouseClick = false;
        /// <summary>
        /// Marks that the search text was just changed by typing. The next PreviewLostKeyboardFocus
        /// consumes the flag and cancels that one focus loss.
        /// </summary>
        bool _isSearchKeywordTextChangedByTextInput = false;
        /// <summary>
        /// When false, the next search skips opening the drop-down and the flag is set back to
        /// true, so the suppression lasts for a single search. ClearSearchTagBox and
        /// RefreshViewFromTagArea use it to refresh results without a pop-up list.
        /// </summary>
        bool _isSearchKeywordText_DropComboBox = true;

        /// <summary>
        /// Name given to the cloned table built for keyword results. SetDataRowValue checks this
        /// name to know that the grid is showing a search copy that also needs the edit.
        /// </summary>
        string _tableNameForKeywordSearching = "KeywordSearchingTable";

        /// <summary>
        /// Column-chooser menu for the table view's header row. ColumnManagerRow_PreviewMouseUp
        /// assigns it to the grid on a right or middle click.
        /// </summary>
        CustomContextMenu _HeaderContextMenu = new CustomContextMenu(EContentsType.PHOTO, false);
        /// <summary>
        /// Row context menu. DtgPhoto_PreviewMouseRightButtonUp rebuilds its enabled state and
        /// submenus each time it opens.
        /// </summary>
        CustomContextMenu _PhotoContextMenu = new CustomContextMenu();
        /// <summary>
        /// Records pending rotate and auto-level edits per file path. Revert removes entries from
        /// it, and SaveModifiedPhoto opens the save prompt whenever it holds any.
        /// </summary>
        RefineFileManager _RefineFileManager = new RefineFileManager();
        /// <summary>
        /// Edit passed as the BackgroundWorker argument and dispatched by BG_BasicImageEdit_DoWork.
        /// </summary>
        public enum BasicImageEdit
        {
            RotateClockWise,
            RotateCounterClockWise,
            AutoLevel,
            Revert
        }

        /// <summary>
        /// Staged star rating. A null row means nothing is pending; OnStarHolderValueChanged and
        /// SetRating set the pair, and ApplyStarHolderChangedValue writes it and clears it.
        /// </summary>
        DataRow _starHolderChangedRow;
        /// <summary>
        /// Rating value waiting to be written for _starHolderChangedRow; it goes back to -1 once
        /// applied.
        /// </summary>
        int _starHolderChangedValue = -1;

        TagArea _tagArea;

        /// <summary>
        /// The main window's send-to-device handler, wrapped once and kept in a field. Because the
        /// same delegate instance is reused, the context-menu code can remove it with -= before
        /// adding it, which keeps at most one subscription across repeated menu openings.
        /// </summary>
        RoutedEventHandler _sendToDeviceMenuItemClick;

        /// <summary>
        /// Thumbnail view created on the first switch to a grouped mode. It is kept so that later
        /// switches back from the table view reuse the same view object.
        /// </summary>
        ThumbnailView _thumbnailView;

        /// <summary>
        /// BackgroundWorker taken from the control's resources that runs rotate, auto level and
        /// revert off the UI thread.
        /// </summary>
        BackgroundWorker _bg_BasicEditWorker;

        /// <summary>
        /// The main window is stored before InitializeComponent and InitControls because
        /// initialisation reads its library area, scan progress area and send-to-device handler.
        /// </summary>
        public PhotoManagerEx(ContentsManagerMainWindow parentWindow)
        {
            MainWnd = parentWindow;

            InitializeComponent();

            InitControls();
        }

        
        public DataGridControl PhotoGrid
        {
            get { return ui_dtgPhoto; }
        }

        public DataTable PhotoTable
        {
            get { return _photoTable; }
        }

        public CustomContextMenu PhotoContextMenu
        {
            get { return _PhotoContextMenu; }
        }

        public ContentsManagerMainWindow MainWnd
        {
            get;
            set;
        }

        public Grid AnimationGrid
        {
            get { return ui_grdMainAni; }
        }

        /// <summary>
        /// Passes through to the main window's library area, so it needs MainWnd to be set.
        /// </summary>
        public LibraryArea ui_ucLibraryArea
        {
            get { return MainWnd.ui_ucLibraryArea; }
        }

        public PhotoVideoFilterTypes CurrentFilterType
        {
            get { return _currentFilterType; }
        }

        public XceedGridDragSourceAdvisor ListDragSourceAdvisor
        {
            get { return _listDragSourceAdvisor; }
        }

        public XceedGridDropTargetAdvisor ListDragTargetAdvisor
        {
            get { return _listDragTargetAdvisor; }
        }

        Style _itemStyle;
        public Style MenuItemStyle
        {
            get { return _itemStyle; }
            set { _itemStyle = value; }
        }

        /// <summary>
        /// True while SetControlStatusWhileDelete has disabled the controls. The grid's mouse-down,
        /// mouse-up, key-down and double-click handlers swallow input while it is set.
        /// </summary>
        private bool _isWrokingThreading;

        #region Initial Methods
        /// <summary>
        /// Binds the data, builds the menus, restores the saved view, tag-pane and slider state,
        /// hooks the event handlers and sets the tooltip texts. The drag advisors and the edit
        /// worker are set up last.
        /// </summary>
        private void InitControls()
        {
            _photoTable = DBManager.Instance.GetTable(DBManager._tableEnum.PHOTO);
            // Hides rows whose IsManaged is false. DeletePhotoFile sets IsManaged to false for
            // files in watched folders instead of deleting their rows.
            _photoTable.DefaultView.RowFilter = "IsManaged = true";
            _photoCollectionView = new DataGridCollectionView(_photoTable.DefaultView);
            // Runs before any column is touched, because it adds the MixItem item property and
            // sets ItemsSource, which are what create the grid's columns.
            SetBindingData(ItemSourceType.ALL);

            // The rating template must be assigned before AddContextMenu builds the star entries
            // that use it.
            _PhotoContextMenu._starRatingDataTemplate = FindResource("contextRatingTemplate") as DataTemplate;
            _PhotoContextMenu.AddContextMenu(EContentsType.PHOTO);
            _PhotoContextMenu.FocusVisualStyle = null;

            // Fills the header menu with one entry per grid column, then applies the saved column
            // visibility.
            _HeaderContextMenu.AddColumnHeaderMenuItem(ui_dtgPhoto);
            _HeaderContextMenu.ShowVisibleColumns(ui_dtgPhoto, true);

            // Menu item style from the control's resources. It is kept in _itemStyle because the
            // device and web submenus built later need the same style.
            _itemStyle = this.Resources["ui_stlCustomContextMenuItem"] as Style;
            if (_itemStyle != null)
            {
                _PhotoContextMenu.SetMenuItemStyle(_itemStyle);
            }


            ui_dtgPhoto.NavigationBehavior = NavigationBehavior.RowOnly;
            // Restores the saved layout mode and checks the matching button. Only the field and
            // the button change here; the grid's view itself is switched later by ApplyFilter.
            GetLastView();
            // The tag pane is given the grid so that it can follow the selection;
            // DtgPhoto_SelectionChanged calls its UpdateTagList.
            _tagArea = new TagArea(EContentsType.PHOTO, ui_dtgPhoto, MainWnd);
            ui_ucPhotoTagArea.Content = _tagArea;

            // 썸네일 크기 컨트롤 Slider 값 Register에서 가져오기. 없으면 Default value 사용.
            long sliderValue = RegistryManager.GetThumbnailSliderValue(EContentsType.PHOTO);
            // A negative value means nothing is stored yet. The slider then starts at the midpoint
            // of its range, for example 150 for a range of 50 to 250, and that value is saved
            // right away.
            if (sliderValue < 0)
            {
                ui_sldThumbnailSize.Value = (ui_sldThumbnailSize.Maximum + ui_sldThumbnailSize.Minimum) / 2;
                RegistryManager.SetThumbnailSliderValue(EContentsType.PHOTO, (long)(ui_sldThumbnailSize.Value));
            }
            else
            {
                ui_sldThumbnailSize.Value = sliderValue;
            }

            // Every star entry shares one handler, which reads the rating from the item's Tag.
            foreach (MenuItem starRating in _PhotoContextMenu.mi_StarRatings)
            {
                starRating.Click += new RoutedEventHandler(MI_Star_Click);
            }

            _PhotoContextMenu.mi_Property.Click += new RoutedEventHandler(MI_Property_Click);
            _PhotoContextMenu.mi_Delete.Click += new RoutedEventHandler(MI_Delete_Click);
            _PhotoContextMenu.mi_SelectAll.Click += new RoutedEventHandler(MI_SelectAll_Click);
            _PhotoContextMenu.mi_PhotoView.Click += new RoutedEventHandler(MI_PhotoView_Click);
            _PhotoContextMenu.mi_DeselectAll.Click += new RoutedEventHandler(MI_DeselectAll_Click);
            _PhotoContextMenu.mi_AddTag.Click += new RoutedEventHandler(MI_AddTag_Click);

            // Built once so the same delegate instance can later be removed and added again.
            _sendToDeviceMenuItemClick = new RoutedEventHandler(MainWnd.SendToDeviceMenuItem_Click);

            // Drag & Drop
            ui_dtgPhoto.AllowDrop = true;
            // Files dropped on the grid go to DtgFileDropHandler. The selection handler subscribes
            // to SelectedItems' CollectionChanged rather than to a grid event, so selections made
            // in code also update the tag pane and the status text.
            ui_dtgPhoto.Drop += new DragEventHandler(DtgFileDropHandler);

            ((INotifyCollectionChanged)ui_dtgPhoto.SelectedItems).CollectionChanged += DtgPhoto_SelectionChanged;

            // The empty-state panel accepts the same drops, so a first set of photos can be
            // dragged in while the grid is hidden.
            ui_ucNoRegistered.AllowDrop = true;
            ui_ucNoRegistered.Drop += new DragEventHandler(
                                          DtgFileDropHandler);

            // Closes the keyword drop-down whenever the main window's scan progress area becomes
            // hidden.
            MainWnd.ui_ucScanProgressArea.IsVisibleChanged += new DependencyPropertyChangedEventHandler(MainWnd_ui_ucScanProgressArea_IsVisibleChanged);

            // Chooses between the empty-state guide and the grid by counting managed rows.
            ShowInfoGuideWhenNoPhotoExist();
            // Opens or closes the tag pane as saved. ShowTagManager also writes the state back to
            // the registry.
            ShowTagManager(RegistryManager.GetLeftAreaOpen(EContentsType.PHOTO));

            // Extra setup waits until the control is loaded, including the SizeChanged
            // subscription.
            this.Loaded += new RoutedEventHandler(PhotoManager_Loaded);

            // Attaches tooltip subjects and descriptions through the TipGuideManager attached
            // properties; two-part descriptions are joined with a newline.
            ui_btnAdd.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_AddPhoto1);
            ui_btnAdd.SetValue(TipGuideManager.TipGuideDescriptionProperty, Res.CTM_TT_AddPhoto2);

            string keywordDescription = Res.CTM_TT_AddPhotoKeyword2 + "\n" + Res.CTM_TT_AddPhotoKeyword3;

            ui_btnShowTag.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_AddPhotoKeyword1);
            ui_btnShowTag.SetValue(TipGuideManager.TipGuideDescriptionProperty, keywordDescription);
            ui_btnSlideShow.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_SlideShow1);
            ui_btnSlideShow.SetValue(TipGuideManager.TipGuideDescriptionProperty, Res.CTM_TT_SlideShow2);

            string editPhotoDescription = Res.CTM_TT_EditPhoto2 + "\n" + Res.CTM_TT_EditPhoto3;

            ui_btnEdit.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_EditPhoto1);
            ui_btnEdit.SetValue(TipGuideManager.TipGuideDescriptionProperty, editPhotoDescription);
            string printPhotoDescription = Res.CTM_TT_PrintPhoto2 + "\n" + Res.CTM_TT_PrintPhoto3;
            ui_btnPrint.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_PrintPhoto1);
            ui_btnPrint.SetValue(TipGuideManager.TipGuideDescriptionProperty, printPhotoDescription);
            string thumbnailSizeDescription = Res.CTM_TT_ControlThumbnailSize2 + "\n" + Res.CTM_TT_ControlThumbnailSize3;
            ui_sldThumbnailSize.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_ControlThumbnailSize1);
            ui_sldThumbnailSize.SetValue(TipGuideManager.TipGuideDescriptionProperty, thumbnailSizeDescription);

            string discBurningDescription = Res.CTM_TT_DiscBurningPhoto2 + "\n" + Res.CTM_TT_DiscBurningPhoto3;
            ui_btnCDBurning.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_BurningDiscMusic1);
            ui_btnCDBurning.SetValue(TipGuideManager.TipGuideDescriptionProperty, discBurningDescription);
            ui_btnExport.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_ExportDeviceMusic1);
            ui_btnExport.SetValue(TipGuideManager.TipGuideDescriptionProperty, Res.CTM_TT_SendPhotoToDevice2); 
            string wobrSharingDescription = Res.CTM_TT_ToWebPhoto2 + "\n" + Res.CTM_TT_ToWebPhoto3;
            ui_btnToWeb.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_SendToWeb1);
            ui_btnToWeb.SetValue(TipGuideManager.TipGuideDescriptionProperty, wobrSharingDescription);

            string photoSlideShowDescription = Res.CTM_TT_photoSlideShowDescription;
            ui_btnPhotoSlide.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_photoSlideShow);
            ui_btnPhotoSlide.SetValue(TipGuideManager.TipGuideDescriptionProperty, photoSlideShowDescription);
                        
            // The drop target accepts the ListFormat, ImageViewer and PhotoManager data formats
            // and only Photo media.
            _listDragTargetAdvisor = new XceedGridDropTargetAdvisor()
            {
                SupportedFormats = "ListFormat,ImageViewer,PhotoManager",
                MediaFormats = "Photo",
            };
            // The drag source advisor is defined in the control's resources under this key.
            _listDragSourceAdvisor = this.FindResource("sourceAdvisor1") as XceedGridDragSourceAdvisor;

            // The same target advisor serves both the grid and the empty-state panel.
            ui_dtgPhoto.SetValue(DragDropManager.DropTargetProperty, _listDragTargetAdvisor);
            ui_ucNoRegistered.SetValue(DragDropManager.DropTargetProperty, _listDragTargetAdvisor);

            // Captures the playlist that is selected in the library area at initialisation time.
            _listDragTargetAdvisor.PlayListInfo = ui_ucLibraryArea.CurrentSelectedPlayList;

            // Copies the main window's music-update flag into the source advisor at
            // initialisation.
            _listDragSourceAdvisor.IsMusicUpdateRunning = MainWnd.IsMusicUpdateRunning;

            // BasicImageEdit_bgWorker is the resource that Do_BasicImageEdit starts.
            _bg_BasicEditWorker = (BackgroundWorker)this.FindResource("BasicImageEdit_bgWorker");
        }

        void MainWnd_ui_ucScanProgressArea_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // e.NewValue is false when the scan progress area hides; the drop-down is closed then
            // so it doesn't stay open over the view.
            if ((bool)e.NewValue == false) ui_cbbSearchKeyword.IsDropDownOpen = false;
        }

        public void ApplyFilter()
        {
            // Refuses to act on an undefined enum value, which can come from an unexpected
            // registry value. The view is switched first so that columns and view type match the
            // mode before grouping or sorting is applied; after that the mode is saved.
            if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), _currentFilterType) == false) return;

            ChangeView();

            // The date modes and Rating group the thumbnails. FileName only sorts the table.
            if (_currentFilterType == PhotoVideoFilterTypes.Day
                || _currentFilterType == PhotoVideoFilterTypes.Month
                || _currentFilterType == PhotoVideoFilterTypes.Year
                || _currentFilterType == PhotoVideoFilterTypes.Rating)
            {
                ApplyGrouping(_currentFilterType);
            }
            else if (_currentFilterType == PhotoVideoFilterTypes.FileName)
            {
                // DeferRefresh batches clearing the groups and replacing the sort, so the grid
                // refreshes once when the block is disposed rather than after each change.
                using (ui_dtgPhoto.Items.DeferRefresh())
                {
                    ui_dtgPhoto.Items.GroupDescriptions.Clear();
                    ((DataGridCollectionView)ui_dtgPhoto.ItemsSource).SortDescriptions.Clear();
                    ((DataGridCollectionView)ui_dtgPhoto.ItemsSource).SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
                }
            }

            SaveCurrentView();
        }

                
        /// <summary>
        /// Reads the saved layout mode from the registry. A missing value gives Day. A value
        /// outside the enum leaves _currentFilterType unchanged.
        /// </summary>
        private void GetLastView()
        {
            //Get Last User View
            string subKeyPath = "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget";
            object viewFilter = RegistryManager.GetDataEx(subKeyPath, "PhotoLastView", null);

            if (viewFilter == null)
            {
                _currentFilterType = PhotoVideoFilterTypes.Day;
            }
            else if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), viewFilter))
            {
                // The registry returns a DWord as a boxed int, so the value is unboxed to int
                // before it is cast to the enum.
                int iViewFilter = (int)viewFilter;
                _currentFilterType = (PhotoVideoFilterTypes)iViewFilter;
            }

            SetFilterButtonChecked();
        }

        /// <summary>
        /// Only FileName and Rating have a button checked here. The date modes leave the buttons
        /// alone; the date button is checked by FilterChecked and the date combo box.
        /// </summary>
        private void SetFilterButtonChecked()
        {
            if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), _currentFilterType) == false) return;
            
            switch (_currentFilterType)
            {
                case PhotoVideoFilterTypes.FileName:
                    ui_btnFileName.IsChecked = true;
                    break;
                case PhotoVideoFilterTypes.Year:
                    break;
                case PhotoVideoFilterTypes.Month:
                    break;
                case PhotoVideoFilterTypes.Day:
                    break;
                case PhotoVideoFilterTypes.Rating:
                    ui_btnRating.IsChecked = true;
                    break;
            }
        }

        private void SaveCurrentView()
        {
            if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), _currentFilterType) == false) return;
            
            string subKeyPath = "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget";
            // The enum is stored as a DWord, which GetLastView reads back as an int.
            RegistryManager.SetValueEx(subKeyPath, "PhotoLastView", _currentFilterType, Microsoft.Win32.RegistryValueKind.DWord);
        }
         
        private void PhotoManager_Loaded(object sender, RoutedEventArgs e)
        {
            // Edit stays disabled until exactly one photo is selected, which
            // DtgPhoto_SelectionChanged enforces.
            ui_btnEdit.IsEnabled = false;
            this.SizeChanged += new SizeChangedEventHandler(PhotoManagerEx_SizeChanged); 
        }

        /// <summary>
        /// When the window narrows while the centre column is already at its minimum width, the
        /// side columns absorb the change. Nothing happens while the centre column is above its
        /// minimum.
        /// </summary>
        void PhotoManagerEx_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // delta is positive when the window shrank. For example, going from 900 to 850 gives
            // 50.
            double delta = e.PreviousSize.Width - e.NewSize.Width; // negative value - 창이 커진 경우

            if (this.ui_cldCenter.ActualWidth <= this.ui_cldCenter.MinWidth)
            {
                // With the right column also at its minimum, the whole delta comes off the left
                // column: a left width of 300 and a delta of 50 give 250. If GridLength rejects
                // the result, for example because it is negative, the catch sets the left column
                // to its minimum.
                if (this.ui_cldRight.ActualWidth <= this.ui_cldRight.MinWidth)
                {
                    try
                    {
                        this.ui_cldLeft.Width = new GridLength(this.ui_cldLeft.ActualWidth - delta);
                    }
                    catch
                    {
                        this.ui_cldLeft.Width = new GridLength(this.ui_cldLeft.MinWidth);
                    }
                }
                else
                {
                    // Otherwise the right column takes the delta first. For example, a right width
                    // of 240 with a minimum of 230 and a delta of 30 gives 210, so the right
                    // column is clamped to 230 and the left width changes by -(210 - 230) = +20.
                    double rightPaneWidth = this.ui_cldRight.ActualWidth - delta;
                    if (rightPaneWidth <= this.ui_cldRight.MinWidth) // 작이졌으면 최소폭 으로 설정하고
                    {
                        this.ui_cldRight.Width = this.ui_cldRight.MinWidth;
                        // 남은 delta 만큼 left 에서 제한다.
                        if (rightPaneWidth > 0)
                            this.ui_cldLeft.Width = new GridLength(this.ui_cldLeft.ActualWidth - (rightPaneWidth - this.ui_cldRight.MinWidth));
                        else
                            this.ui_cldLeft.Width = new GridLength(this.ui_cldLeft.MinWidth);

                        // left pane 이 너무 커졌으면 최대폭으로 조절
                        double gReasOfsetWidth = this.ui_cldCenter.ActualWidth + this.ui_cldRight.Width;
                        // The left column is then capped at the width left over after the centre
                        // and right columns, and reset to its minimum if it exceeds its own
                        // maximum.
                        if (this.ui_cldLeft.Width.Value >= (this.ActualWidth - gReasOfsetWidth))
                        {
                            this.ui_cldLeft.Width = new GridLength(this.ActualWidth - gReasOfsetWidth);
                        }

                        if (this.ui_cldLeft.Width.Value > this.ui_cldLeft.MaxWidth)
                        {
                            this.ui_cldLeft.Width = new GridLength(this.ui_cldLeft.MinWidth);
                        }
                    }
                    else
                    {
                        // When the right column stays above its minimum, it takes the new width. A
                        // result above its maximum, which can happen when the window grows, sets
                        // it back to its minimum instead.
                        if (rightPaneWidth > this.ui_cldRight.MaxWidth)
                        {
                            this.ui_cldRight.Width = this.ui_cldRight.MinWidth;
                        }
                        else
                            this.ui_cldRight.Width = rightPaneWidth;
                    }
                }
            }
        }

        /// <summary>
        /// The left splitter normally resizes on its own. Only when it moves right while the centre
        /// column is at its minimum does this handler give the left column all remaining width and
        /// mark the event handled, so the splitter doesn't squeeze the centre column further.
        /// </summary>
        private void GridSplitter_DragDelta_Left(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // 오른쪽으로 움직이는데 main 창 사이즈가 최소 사이즈가 되었을 때
            if (0 < e.HorizontalChange && ui_cldCenter.ActualWidth <= ui_cldCenter.MinWidth)
            {
                ui_cldLeft.Width = new GridLength(this.ActualWidth - ui_cldRight.ActualWidth - ui_cldCenter.ActualWidth);
                e.Handled = true;
            }
        }

        /// <summary>
        /// A positive HorizontalChange moves the right splitter right and so narrows the right
        /// column. A drag that would take that column to zero or less is ignored.
        /// </summary>
        private void GridSplitter_DragDelta_Right(object sender, DragDeltaEventArgs e)
        {
            if (ui_cldRight.ActualWidth - e.HorizontalChange <= 0)
                return;

            // main 창 크기가 dragging 으로 작아져도 사이즈가 유지 될 때
            if (ui_cldCenter.ActualWidth + e.HorizontalChange > ui_cldCenter.MinWidth)
                ui_cldRight.Width = ui_cldRight.ActualWidth - e.HorizontalChange;

            // drag 가 시작하기전 이미 main 창 크기가 최소로 되어있고 오른쪽으로 움직이면서 main 창이 최소 크기가 되었을 때
            if (0 > e.HorizontalChange && (ui_cldCenter.ActualWidth + e.HorizontalChange) <= ui_cldCenter.MinWidth)
                ui_cldRight.Width = this.ActualWidth - ui_cldLeft.ActualWidth - ui_cldCenter.MinWidth;
        }
                
        /// <summary>
        /// The date modes group by DatePictured through a DateGroupDescription told which
        /// granularity to use. Rating groups by the Rating column. Both sort descending, so the
        /// newest dates or highest ratings come first. FileName has no group column, so the method
        /// returns without clearing the existing groups.
        /// </summary>
        private void ApplyGrouping(PhotoVideoFilterTypes filterTypes)
        {
            if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), filterTypes) == false) return;

            string groupByCategory = string.Empty;

            if (filterTypes == PhotoVideoFilterTypes.Day
                || filterTypes == PhotoVideoFilterTypes.Month
                || filterTypes == PhotoVideoFilterTypes.Year)
            {
                groupByCategory = "DatePictured";
            }
            else if (filterTypes == PhotoVideoFilterTypes.Rating)
            {
                groupByCategory = "Rating";
            }

            if (String.IsNullOrEmpty(groupByCategory)) return;

            ObservableCollection<GroupDescription> groupDescriptions = ui_dtgPhoto.Items.GroupDescriptions;

            // Clearing and adding inside DeferRefresh gives a single regroup. The sort is set on
            // the same property as the group, so groups appear in sort order.
            using (ui_dtgPhoto.Items.DeferRefresh())
            {
                groupDescriptions.Clear();                

                if (groupByCategory.Equals("DatePictured"))
                {
                    ((DataGridCollectionView)ui_dtgPhoto.ItemsSource).SortDescriptions.Clear();
                    ((DataGridCollectionView)ui_dtgPhoto.ItemsSource).SortDescriptions.Add(new SortDescription(groupByCategory, ListSortDirection.Descending));

                    DateGroupDescription description = new DateGroupDescription(groupByCategory);
                    description.SetDatePicturedSubGroup(filterTypes);
                    groupDescriptions.Add(description);
                }
                else
                {
                    ((DataGridCollectionView)ui_dtgPhoto.ItemsSource).SortDescriptions.Clear();
                    ((DataGridCollectionView)ui_dtgPhoto.ItemsSource).SortDescriptions.Add(new SortDescription(groupByCategory, ListSortDirection.Descending));

                    DataGridGroupDescription description = new DataGridGroupDescription(groupByCategory);
                    groupDescriptions.Add(description);
                }
            }
        }

        /// <summary>
        /// Replaces an existing thumbnail view with a fresh one only while a grouped mode is
        /// active. It returns in table mode or when the grid isn't showing thumbnails, and any
        /// exception from the swap is ignored.
        /// </summary>
        private void RefreshViewthumbnail()
        {
            if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), _currentFilterType) == false) return;
                        
            if (ui_dtgPhoto == null) return;

            if (_currentFilterType == PhotoVideoFilterTypes.FileName) return;

            if (ui_dtgPhoto.View is ThumbnailView == false) return;

            try
            {
                Theme theme = new AeroNormalColorTheme();
                ThumbnailView view = new ThumbnailView()
                {
                    Theme = theme,
                    AllowCardResize = true,
                    UseDefaultHeadersFooters = false,
                };
                ui_sldThumbnailSize.Visibility = Visibility.Visible;
                ui_dtgPhoto.View = view;

                (ui_dtgPhoto.View as ThumbnailView).CardWidth = ui_sldThumbnailSize.Value + 10;
                (ui_dtgPhoto.View as ThumbnailView).CardHeight = ui_sldThumbnailSize.Value + 45;
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Builds the table view for FileName, or installs the cached thumbnail view for the other
        /// modes. Column visibility and the rotate, auto-level and revert buttons are set to match
        /// the chosen view.
        /// </summary>
        private void ChangeView()
        {
            if (Enum.IsDefined(typeof(PhotoVideoFilterTypes), _currentFilterType) == false) return;
                        
            if (ui_dtgPhoto == null) return;

            Theme theme = new AeroNormalColorTheme();

            if (_currentFilterType == PhotoVideoFilterTypes.FileName)
            {
                ui_sldThumbnailSize.Visibility = Visibility.Hidden;
                // The splitter, the row selector and the default headers are turned off and all
                // columns stretch. The inline notes tie the header setting to items refreshing on
                // each switch and the stretch mode to column sizing.
                TableView view = new TableView()
                {
                    ShowFixedColumnSplitter = false, // 보이지 않게 
                    ShowRowSelectorPane = false, // 보이지 않게
                    UseDefaultHeadersFooters = false,  // 디폴트 헤더 표시 하지 않아서 전환시 계속 아이템 리프레쉬 함 
                    ColumnStretchMode = ColumnStretchMode.All,   // for 사이즈 조절 이슈 (특히 location)

                };
                // The header row is created from a template built in code, so every header row
                // instance gets the PreviewMouseUp handler that drives column re-stretching and
                // the header menu. The row is at least 25 high.
                DataTemplate columDataTemplate = new DataTemplate(typeof(ColumnManagerRow));
                FrameworkElementFactory colmFac = new FrameworkElementFactory(typeof(ColumnManagerRow));
                colmFac.AddHandler(PreviewMouseUpEvent, new MouseButtonEventHandler(ColumnManagerRow_PreviewMouseUp));
                colmFac.SetValue(ColumnManagerRow.MinHeightProperty, 25.0);
                columDataTemplate.VisualTree = colmFac;
                view.FixedHeaders.Add(columDataTemplate);
                view.Theme = theme;

                try
                {
                    // Failures when assigning the view are ignored, and the column setup below
                    // runs anyway.
                    ui_dtgPhoto.View = view;
                }
                catch
                { }

                // Re-applies the header menu's column visibility after the view switch, then hides
                // the two columns that only the thumbnail cards use.
                _HeaderContextMenu.ShowVisibleColumns(ui_dtgPhoto);

                ui_dtgPhoto.Columns["MixItem"].Visible = false;
                ui_dtgPhoto.Columns["NID"].Visible = false;

                ui_dtgPhoto.SetValue(TextBlock.ForegroundProperty, FindResource("ui_brsDataControlNormalForegound") as Brush);
                ui_dtgPhoto.SelectionMode = SelectionMode.Extended;

                // The basic image edits work on thumbnail cards only, so they are disabled in the
                // table view; Do_BasicImageEdit also refuses to run in FileName mode.
                ui_btnRotateLeft.IsEnabled = false;
                ui_btnRotateRight.IsEnabled = false;
                ui_btnAutoLevel.IsEnabled = false;
                ui_btnRevert.IsEnabled = false;
            }
            else
            {
                ui_sldThumbnailSize.Visibility = Visibility.Visible;
                if (_thumbnailView == null)
                {
                    // THumbNail Attributes 
                    _thumbnailView = new ThumbnailView()
                    {
                        Theme = theme,
                        AllowCardResize = true,
                        UseDefaultHeadersFooters  = false,
                    };
                }

                try
                {
                    ui_dtgPhoto.View = _thumbnailView;
                }
                catch
                { }


                // Hiding every column first means a card shows only the fields made visible below,
                // whatever the table view had shown.
                foreach (Column column in ui_dtgPhoto.Columns)
                {
                    column.Visible = false;
                }

                // MixItem and NID must be visible for the card template to bind to them, but
                // IsShowColumn false keeps them out of the column list.
                ui_dtgPhoto.Columns["MixItem"].Visible = true;
                ui_dtgPhoto.Columns["MixItem"].IsShowColumn = false;

                ui_dtgPhoto.Columns["NID"].Visible = true;
                ui_dtgPhoto.Columns["NID"].IsShowColumn = false;

                ui_dtgPhoto.Columns["DatePictured"].Visible = true;
                ui_dtgPhoto.Columns["Date"].Visible = true;
                ui_dtgPhoto.Columns["Rating"].Visible = true;
                ui_dtgPhoto.Columns["CameraModel"].Visible = true;

                // In card mode NID is drawn with the ThumbnailViewMixValueTemplate resource.
                ui_dtgPhoto.Columns["NID"].CellContentTemplate = ui_dtgPhoto.FindResource("ThumbnailViewMixValueTemplate") as DataTemplate;

                (ui_dtgPhoto.View as ThumbnailView).CardWidth = ui_sldThumbnailSize.Value + 10;
                (ui_dtgPhoto.View as ThumbnailView).CardHeight = ui_sldThumbnailSize.Value + 45;

                ui_dtgPhoto.SelectionMode = SelectionMode.Extended;

                ui_btnRotateLeft.IsEnabled = true;
                ui_btnRotateRight.IsEnabled = true;    
                ui_btnAutoLevel.IsEnabled = true;
                ui_btnRevert.IsEnabled = true;
            }
        }

        #endregion

        #region Basic methods

        /// <summary>
        /// Guard used before every action on the selection. With nothing selected it shows an error
        /// popup and returns false.
        /// </summary>
        private bool IsItemSelected()
        {
            if (ui_dtgPhoto.SelectedItems.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, Res.IVW_Message_NotFineFile,
                                                 Res.CMN_Error, MessageBoxOption.Close);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prints one photo scaled to fit the printable area with its aspect ratio kept, centred on
        /// the page. It returns false without printing if the file is missing, in which case
        /// CheckFileExist has already removed the row. A Width or Height that fails long.Parse
        /// throws to the caller.
        /// </summary>
        private bool PrintItem(DataRow item, PrintDialog dlg)
        {
            if (CheckFileExist(item))
            {
                // Create a DrawingVisual/Context to render with
                double _dpiX = 96;
                double _dpiY = 96;
                RenderTargetBitmap target = new RenderTargetBitmap((int)dlg.PrintableAreaWidth, (int)dlg.PrintableAreaHeight, _dpiX, _dpiY, PixelFormats.Pbgra32);
                DrawingVisual drawingVisual = new DrawingVisual();
                DrawingContext drawingContext = drawingVisual.RenderOpen();


                // Find the center of where we will render our image
                Size size = new Size(
                    long.Parse(item["Width"].ToString()),
                    long.Parse(item["Height"].ToString()));
                // The image is fitted to the page width first. For a 4000×3000 photo on a 768×1056
                // area: height = 768×3000/4000 = 576, which fits, so the image is drawn at
                // 768×576, offset (0, 240).
                size.Height = dlg.PrintableAreaWidth * size.Height / size.Width;
                size.Width = dlg.PrintableAreaWidth;
                // If the image is still too tall, it is fitted to the height. For 2000×4000 on
                // 768×1056: 768 wide would be 1536 high, so the width becomes 1056×768/1536 = 528
                // and the height 1056, offset ((768-528)/2 = 120, 0).
                if (size.Height > dlg.PrintableAreaHeight)
                {
                    size.Width = dlg.PrintableAreaHeight * size.Width / size.Height;
                    size.Height = dlg.PrintableAreaHeight;
                }


                BitmapImage img = new BitmapImage();
                img.BeginInit();
                // RelativeOrAbsolute lets a plain Windows file path be used as the URI. Colour
                // profiles are ignored when decoding.
                img.UriSource = new Uri(item["FilePath"].ToString(), UriKind.RelativeOrAbsolute);
                img.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                img.EndInit();



                // Make the DrawingContext draw the bitmap.
                drawingContext.DrawImage(img,
                                         new Rect(new Point((dlg.PrintableAreaWidth - size.Width) / 2, (dlg.PrintableAreaHeight - size.Height) / 2), size));

                // Persist the drawing content.
                drawingContext.Close();
                target.Render(drawingVisual);

                // Do the printing.
                System.Windows.Xps.XpsDocumentWriter Writer = System.Printing.PrintQueue.CreateXpsDocumentWriter(dlg.PrintQueue);
                // A new XPS writer is created from the chosen queue for every photo, and
                // WriteAsync returns before printing finishes. As a result Printing's catch only
                // covers errors raised while the job is being set up.
                Writer.WriteAsync(drawingVisual, dlg.PrintTicket);
            }
            else
                return false;

            return true;
        }

        private bool CheckFileExist_SelectedFiles()
        {
            return CheckFileExist_SelectedFiles(true);
        }

        /// <summary>
        /// Returns true for an empty selection. One selected row is checked with its own per-file
        /// message. Several rows are checked silently, each missing one is removed, and a single
        /// summary popup plus a view refresh follow if isMsgBoxShow is set.
        /// </summary>
        private bool CheckFileExist_SelectedFiles(bool isMsgBoxShow)
        {
            bool isExist = true;

            if (ui_dtgPhoto.SelectedItems.Count == 1)
            {
                return CheckFileExist((DataRow)ui_dtgPhoto.SelectedItems[0], false);                
            }
            else if(ui_dtgPhoto.SelectedItems.Count > 1)
            {
                // The selection is copied first because CheckFileExist removes missing rows and
                // clears the selection while the loop is running.
                ArrayList selectedItem = new ArrayList(ui_dtgPhoto.SelectedItems);
                foreach (DataRow musicRow in selectedItem)
                {
                    if (CheckFileExist(musicRow, true) == false)
                        isExist = false;
                }

                if (!isExist)
                {
                    if (isMsgBoxShow)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.INFORMATION, Res.CTM_MSG_FileNotExistInSelectedFiles,
                                        Res.CMN_Confirm, MessageBoxOption.Close);
                        RefreshView();
                    }
                }
            }
            return isExist;
        }

        private bool CheckFileExist(DataRow row)
        {
            return CheckFileExist(row, false);
        }

        /// <summary>
        /// Returns false for a null row, a missing file or a row that has left its table
        /// (RowNotInTableException). A missing file is also unregistered through DeletePhotoFile
        /// with isDeleteAllPlaylist true and isDeleteActually false, and the view is refreshed. The
        /// popup is skipped in multi-check mode so callers can show one summary instead.
        /// </summary>
        private bool CheckFileExist(DataRow row, bool isMultiCheck)
        {
            if (row == null) return false;
            try
            {
                string filepath = row["FilePath"].ToString();
                if (!File.Exists(filepath))
                {
                    DataRowContainer drc = ui_dtgPhoto.GetContainerFromItem(row) as DataRowContainer;
                    String msg;
                    if (isMultiCheck == false)
                    {
                        msg = String.Format(Res.CMN_FileNotExists, Path.GetFileName(filepath));
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.INFORMATION, msg,
                                        Res.CMN_Confirm, MessageBoxOption.Close);
                    }

                    PlayListProperty currentPlayList = MainWnd.ui_ucLibraryArea.CurrentSelectedPlayList;
                    // This call never touches the disk. It only marks the row unmanaged when the
                    // file sits in a watched folder, or deletes the database row otherwise.
                    DeletePhotoFile(filepath, true, false, currentPlayList);
                    RefreshView();
                    return false;
                }
            }
            catch (RowNotInTableException e)
            {
                Console.Write(e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects file paths for a widget event and raises it. SHOW_SPECIFIC_PHOTO_FILE sends
        /// album arguments with the first selected path as the start file. Other events send a
        /// FileWidgetEventArgs, and nothing is raised when no paths were gathered.
        /// </summary>
        private void RaiseWidgetEvent(WidgetEventName eventName, WidgetEventDestination destination)
        {
            List<string> list = new List<string>();

            // The album form checks the selection first; a missing file stops it. The album ID is
            // the playlist ID cut down to int, and -1 stands for the whole library.
            if (eventName == WidgetEventName.SHOW_SPECIFIC_PHOTO_FILE)
            {
                    if (CheckFileExist_SelectedFiles() == false) return;

                AddSelectedFilesOnly(list);

                AlbumWidgetEventArgs args = new AlbumWidgetEventArgs();
                args.AlbumID = (int)_currentPlaylistID;
                args.AlbumName = DBManager.Instance.GetAlbumName(_currentPlaylistID);
                args.EventName = eventName;
                args.Destination = destination;

                if (list.Count > 0)
                {
                    args.FirstPlayFile = list[0];
                }
                WidgetEventAgent.CallEvent(this, args);
                return;
            }
            else if (MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.USER_PLAYLIST
                || MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.SHARED_PLAYLIST)
            {
                if (CheckFileExist_SelectedFiles() == false) return;
                AddSelectedFilesOnly(list);
            }
            else if (destination == WidgetEventDestination.VIEWER_PHOTO)
            {
                // Viewer requests outside playlists send every row in the grid's current view, in
                // view order, and silently skip rows whose file is gone. The viewer thus receives
                // the whole visible list, not only the selection.
                foreach (DataRow item in ui_dtgPhoto.Items)
                {
                    string path = item["FilePath"].ToString();

                    if (File.Exists(path))
                    {
                        list.Add(item["FilePath"].ToString());
                    }
                }
            }
            else
            {
                // All other destinations get the selected paths as they are, without an existence
                // check.
                AddSelectedFilesOnly(list);
            }

            if (list.Count > 0)
            {
                FileWidgetEventArgs args = new FileWidgetEventArgs();
                args.EventName = eventName;
                args.Destination = destination;

                args.FilePaths = new string[list.Count];
                int index = 0;
                foreach (string item in list)
                {
                    args.FilePaths[index] = item;
                    index++;
                }

                WidgetEventAgent.CallEvent(this, args);
            }
        }

        private void AddSelectedFilesOnly(List<string> list)
        {
            foreach (DataRow item in ui_dtgPhoto.SelectedItems)
            {
                list.Add(item["FilePath"].ToString());
            }
        }

        /// <summary>
        /// Each selected row is staged and committed at once, so every row gets the new Rating, a
        /// fresh Date and a database update, and the Rating view regroups after each row. The
        /// selection is cleared once all rows are done.
        /// </summary>
        private void SetRating(int rating)
        {
            if (IsItemSelected() == false) return;
                        
            foreach (DataRow item in ui_dtgPhoto.SelectedItems)
            {
                SetStarHolderValue(rating, item);
                ApplyStarHolderChangedValue();
            }
            ui_dtgPhoto.Items.Refresh();
            ui_dtgPhoto.SelectedItems.Clear();
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Binds the whole library through the shared collection view, with -1 as the playlist ID
        /// and the library's all-items playlist as context.
        /// </summary>
        public void SetBindingData(ItemSourceType itemSource)
        {
            PlayListProperty playListinfo = MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.AllPlayList;
            SetBindingData(itemSource, _photoCollectionView, -1, playListinfo);
        }

        public void SetBindingData(ItemSourceType itemSource, DataGridCollectionView collectionView, long playlistID, PlayListProperty playListinfo)
        {
            // The search box is cleared first. Clearing it runs the empty-keyword search, which
            // rebinds the grid, so the collection view assigned below is the one that stays bound.
            ClearSearchTagBox();

            // The MixItem property has ValuePath "." and DataRowConverter, so it hands the whole
            // row to the card template as one value instead of a single field.
            collectionView.ItemProperties.Add(new DataGridItemProperty
            {
                Name = "MixItem",
                Title = "",
                ValuePath = ".",
                Converter = new DataRowConverter(),
                DataType = typeof(DataRowContainer),
            });
            
            ui_dtgPhoto.ItemsSource = collectionView;
            _currentItemView = itemSource;
            // These fields tell drops, the playlist submenu and the property window which
            // playlist, if any, is bound.
            _currentPlaylistID = playlistID;

            _currentPlayListProperty = playListinfo;

            // Playlist sources carry link and ordering columns that are hidden from the grid.
            if (itemSource == ItemSourceType.PLAYLIST)
            {
                ui_dtgPhoto.Columns["NID1"].Visible = false;
                ui_dtgPhoto.Columns["PlayListID"].Visible = false;
                ui_dtgPhoto.Columns["ItemID"].Visible = false;
                ui_dtgPhoto.Columns["NOrder"].Visible = false;
                ui_dtgPhoto.Columns["DNSeID"].Visible = false;
                ui_dtgPhoto.Columns["IsPlay"].Visible = false;
                ui_dtgPhoto.Columns["IsNowPlay"].Visible = false;
            }
        }

        

        public void ToggleLayout()
        {
            ui_grdMusicRoot.ShowGridLines = ui_grdMusicRoot.ShowGridLines == false ? true : false;
        }

        /// <summary>
        /// Flips the empty-state panel and the grid content in opposite directions, so exactly one
        /// of them is visible as long as exactly one was visible before.
        /// </summary>
        public void ToggleInfoGuide()
        {
            ui_ucNoRegistered.Visibility = ui_ucNoRegistered.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            ui_grdContent.Visibility = ui_grdContent.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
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
        /// A null table leaves both panels as they are. Otherwise the guide is shown when no row
        /// has IsManaged true.
        /// </summary>
        public void ShowInfoGuideWhenNoPhotoExist()
        {
            if (PhotoTable != null)
                if (PhotoTable.Select("IsManaged = true").Length > 0)
                    HideInfoGuide();
                else
                    ShowInfoGuide();
        }

        /// <summary>
        /// Files chosen in the dialog are added through the main window. When a folder playlist is
        /// selected they are linked to it by its DBLinkID; otherwise -1 is passed.
        /// </summary>
        public void AddPhoto()
        {
            string[] filePaths = DialogHelper.ShowOpenFileDialog(this, Media.EMediaType.IMAGE);

            if ((filePaths != null) && (filePaths.Length > 0))
            {
                int currentPlayListId = -1;
                if (MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.FOLDER_PLAYLIST)
                {
                    currentPlayListId = MainWnd.ui_ucLibraryArea.CurrentSelectedPlayList.DBLinkID;
                }
                MainWnd.AddFiles( filePaths, Media.EMediaType.IMAGE, currentPlayListId, MainWnd.ui_ucLibraryArea.CurrentSelectedPlayList, true);
            }
        }

        public void SelectedFilesToCheck(bool isCheck)
        {
        }

        /// <summary>
        /// Writes one column value into the PHOTO table row found by FilePath and saves that row to
        /// the database. The same value is then copied into the grid's current table when a folder
        /// playlist or a keyword search is shown, because those are separate tables. A row that
        /// isn't found in either table is skipped.
        /// </summary>
        private void SetDataRowValue(DataRow dataRow, string columnName, object value)
        {
            string filepath = dataRow["FilePath"].ToString();

            DataRow dbRow = PhotoTable.Rows.Find(filepath);
            if (dbRow != null)
            {
                dbRow.BeginEdit();
                dbRow[columnName] = value;
                dbRow.EndEdit();
                DBManager.Instance.UpdateTable(DBManager._tableEnum.PHOTO, dbRow);
            }

            DataTable uiTable = MainWnd.GetCurrentTable(ui_dtgPhoto);
            if (uiTable != null)
            {
                if (ui_ucLibraryArea.CurrentSelectedPlayListType == Common.Data.PlayListProperty.EPlayListType.FOLDER_PLAYLIST
                    || uiTable.TableName == _tableNameForKeywordSearching)
                {
                    dbRow = uiTable.Rows.Find(filepath);
                    if (dbRow != null)
                    {
                        dbRow.BeginEdit();
                        dbRow[columnName] = value;
                        dbRow.EndEdit();
                        // AcceptChanges clears the pending state on the display copy; only the
                        // PHOTO table row is saved.
                        dbRow.AcceptChanges();
                    }
                }
            }
        }
        #endregion

        #region Public methods implementing MediaManager functions
        public void SelectAll()
        {
            // Clears first so that rows outside the view don't stay selected.
            ui_dtgPhoto.SelectedItems.Clear();

            foreach (object item in ui_dtgPhoto.Items)
            {
                ui_dtgPhoto.SelectedItems.Add(item);
            }
        }

        /// <summary>
        /// Selects the rows whose FilePath is in the given list. Matches are looked up in the table
        /// behind the first grid item, and a path is selected only if exactly one row matches.
        /// Paths with no match are skipped, and errors while adding are written to the console.
        /// </summary>
        public void SelectItems(ArrayList itemsToSelect)
        {
            ui_dtgPhoto.SelectedItems.Clear();
            if (ui_dtgPhoto.Items.Count <= 0) return;
            
            DataTable table = ((DataRow)ui_dtgPhoto.Items[0]).Table;
            DataRow[] foundRows = null;

            //타깃 파일 패스 리스트의 항목들에 해당하는 것만 선택해야한다.
            foreach (string filePathItem in itemsToSelect)
            {
                // The path is passed through EscapeSinglequotationMark before it goes inside the
                // quoted expression, so a quote in a file name can't end the string early.
                string find = string.Format("FilePath='{0}'", ContentsManagerData.EscapeSinglequotationMark(filePathItem));             
                foundRows = table.Select(find);
                if (foundRows.Length == 1)
                {
                    try
                    {
                        ui_dtgPhoto.SelectedItems.Add(foundRows[0]);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                }
            }
        }
#endregion

        #region 팝업 창 구현 부분
        
        public void PhotoViewer()
        {
            if (IsItemSelected() == false) return;
            // ViewPhoto repeats the selection check because it is also called with isAlbum true.
            ViewPhoto(false);

            return;
        }

        public void ViewPhoto(bool isAlbum)
        {
            // The selection check is skipped only for an album request while a folder playlist is
            // shown. In that case RaiseWidgetEvent's album form runs, which can send an empty
            // start file.
            if (!(isAlbum && (MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.FOLDER_PLAYLIST)))
            {
                if (IsItemSelected() == false) return;
            }

            // Folder playlists use the album event. Everything else uses the multiple-files event,
            // which sends the selection in user or shared playlists and the whole visible list
            // elsewhere.
            if (MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.FOLDER_PLAYLIST)
            {
                RaiseWidgetEvent(WidgetEventName.SHOW_SPECIFIC_PHOTO_FILE, WidgetEventDestination.VIEWER_PHOTO);
            }
            else
            {
                RaiseWidgetEvent(WidgetEventName.SHOW_SPECIFIC_PHOTO_FILE_IN_MULTIPLE_FILES, WidgetEventDestination.VIEWER_PHOTO);
            }
        }

        public void SlideShow(bool isAlbum)
        {
            if (!(isAlbum && (MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.FOLDER_PLAYLIST)))
            {
                // With nothing selected, the slide show selects and uses every row, except for an
                // album request in a folder playlist.
                if (ui_dtgPhoto.SelectedItems.Count == 0)
                    ui_dtgPhoto.SelectAll();
            }
            RaiseWidgetEvent(WidgetEventName.SLIDESHOW_PHOTO, WidgetEventDestination.VIEWER_PHOTO);
        }
        
        public void EditImage()
        {
            if (IsItemSelected() == false) return;            
            // The editor gets exactly one photo; with more than one selected, nothing happens.
            // Read-only files open only after the user confirms.
            if (ui_dtgPhoto.SelectedItems.Count == 1)
            {
                if (CheckFileExist_SelectedFiles() == false) return;

                DataRow item = ui_dtgPhoto.SelectedItems[0] as DataRow;
                if (item != null)
                {
                    FileAttributes attr = File.GetAttributes(item["FilePath"].ToString());

                    if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.QUESTION, Res.CTM_OpenEditorReadOnlyFile,
                                                         Res.CMN_Question, MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                        {
                            RaiseWidgetEvent(WidgetEventName.PLAY, WidgetEventDestination.EDITOR_PHOTO);
                        }
                    }
                    else
                        RaiseWidgetEvent(WidgetEventName.PLAY, WidgetEventDestination.EDITOR_PHOTO);
                }
            }
        }

        public void SendToVideoEditor()
        {
            if (IsItemSelected() == false) return;
            RaiseWidgetEvent(WidgetEventName.EDIT_MOVIE_WITH_MOVIE, WidgetEventDestination.EDITOR_MOVIE);
        }

        /// <summary>
        /// Prints each selected photo in turn and stops at the first missing file. Any exception
        /// raised while setting up a job shows the printer-not-supported message and ends the loop.
        /// </summary>
        public void Printing()
        {
            if (IsItemSelected() == false) return;   
            if (CheckFileExist_SelectedFiles() == false) return;   
         
            //Printing
            PrintDialog dlg = new PrintDialog();
            // The dialog offers all pages with user page ranges enabled; each photo is sent as its
            // own job regardless of the range chosen.
            dlg.PageRangeSelection = System.Windows.Controls.PageRangeSelection.AllPages;
            dlg.UserPageRangeEnabled = true;

            if (dlg.ShowDialog() == true)
            {
                try
                {
                    foreach (DataRow item in ui_dtgPhoto.SelectedItems)
                    {
                        if (PrintItem(item, dlg) == false)
                            return;
                    }
                }
                catch
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.CMN_PrinterNotSupported);
                    return;
                }
            }
        }
        
        public void CDBurning()
        {
            if (IsItemSelected() == false) return;
            RaiseWidgetEvent(WidgetEventName.BURN, WidgetEventDestination.CDBURN);
        }

        public void TransferToDevice()
        {
            if (IsItemSelected() == false) return;
            // The first missing file ends the transfer. By then that row has already been
            // unregistered and the view refreshed.
            foreach (DataRow item in ui_dtgPhoto.SelectedItems)
            {
                if (CheckFileExist(item) == false) return;
            }
            MainWnd.TransferToDevice(ui_dtgPhoto, FocusArea.MainDataGrid);
        }

        /// <summary>
        /// Uploads the selected files whose paths still exist; missing ones are dropped after
        /// CheckFileExist removes them. The selection is copied first because those removals change
        /// it.
        /// </summary>
        public void ToWeb(RegistryManager.SettingToWebType siteType)
        {
            if (IsItemSelected() == false) return;

            List<string> list = new List<string>();

            foreach (DataRow item in new ArrayList(ui_dtgPhoto.SelectedItems))
            {
                if (CheckFileExist(item))
                {
                    list.Add(item["FilePath"].ToString());
                }
            }

            // When the only selected file was missing, the check runs once more and nothing is
            // uploaded.
            if (ui_dtgPhoto.SelectedItems.Count == 1 && list.Count == 0)
            {
                var items = ui_dtgPhoto.SelectedItem as System.Data.DataRow;
                CheckFileExist(items);
                return;
            }

            if (list.Count > 0)
            {
                ContentsMgrFileToWebEvent webEvent = new ContentsMgrFileToWebEvent();
                webEvent.EventName = WidgetEventName.UPLOAD_ITEM;
                webEvent.Destination = WidgetEventDestination.TUBE_CLIENT;
                webEvent.SiteType = siteType;
                webEvent.fileList = list.ToArray();
                WidgetEventAgent.CallEvent(this, webEvent);
            }
        }

        /// <summary>
        /// The tag pane lives in the right column, which is 230 wide and may be resized up to 350
        /// when shown, and is 0 with all limits 0 when hidden. The toggle button and the saved
        /// registry state are kept in line with the column.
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
            RegistryManager.SetLeftAreaOpen(EContentsType.PHOTO, isShow);
        }

        #endregion

        #region Ui Control's status methods
        /// <summary>
        /// Turns the toolbar buttons and the search text box on or off. The busy flag is set to the
        /// opposite, so while the controls are off the grid handlers also ignore mouse and keyboard
        /// input.
        /// </summary>
        public void SetControlStatusWhileDelete(bool isEnable)
        {

            //버튼들과 광클 방지
            ui_btnAdd.IsEnabled = isEnable;
            ui_btnDay.IsEnabled = isEnable;
            ui_btnFileName.IsEnabled = isEnable;
            ui_btnRating.IsEnabled = isEnable;
            ui_btnCDBurning.IsEnabled = isEnable;
            ui_btnExport.IsEnabled = isEnable;
            ui_btnSlideShow.IsEnabled = isEnable;
            ui_btnEdit.IsEnabled = isEnable;
            ui_btnPrint.IsEnabled = isEnable;
            ui_btnToWeb.IsEnabled = isEnable;
            TextBox textBox = VisualTreeSearch.GetDescendantByName(ui_cbbSearchKeyword, "PART_EditableSearchKeywordTextBox") as TextBox;
            if (textBox != null)
                textBox.IsEnabled = isEnable;

            _isWrokingThreading = !isEnable;
        }

        /// <summary>
        /// Also locks the tag pane, the library area, the main window's content switches and the
        /// edit buttons. The picture content button's IsChecked follows isEnable, so it shows
        /// unchecked during processing and checked again afterwards.
        /// </summary>
        public void SetControlStatus_WhileImageProcessing(bool isEnable)
        {
            //버튼들과 광클 방지
            SetControlStatusWhileDelete(isEnable);

            ui_ucPhotoTagArea.IsEnabled = isEnable;
            ui_ucLibraryArea.IsEnabled = isEnable;

            MainWnd.ui_btnMusicContent.IsEnabled = isEnable;
            MainWnd.ui_btnPictureContent.IsEnabled = isEnable;
            MainWnd.ui_btnPictureContent.IsChecked = isEnable;
            MainWnd.ui_btnMovieContent.IsEnabled = isEnable;

            ui_btnRotateLeft.IsEnabled = isEnable;
            ui_btnRotateRight.IsEnabled = isEnable;    
            ui_btnAutoLevel.IsEnabled = isEnable;
            ui_btnRevert.IsEnabled = isEnable;
        }
        #endregion

        #region Clear methods
        /// <summary>
        /// Unchecks every mode button and sets FileName without applying or saving it; the grid
        /// keeps its current layout until ApplyFilter runs.
        /// </summary>
        public void ClearViewMode()
        {
            ui_btnFileName.IsChecked = false;
            ui_btnDay.IsChecked = false;
            ui_btnRating.IsChecked = false;
            _currentFilterType = PhotoVideoFilterTypes.FileName;
        }
        #endregion

        #region RadioButtons event handler
        /// <summary>
        /// The radio button's Tag gives the mode. Date restores the last date granularity and
        /// checks the Day button.
        /// </summary>
        private void FilterChecked(object sender, RoutedEventArgs e)
        {
            RadioButton btn = sender as RadioButton;
            if (btn == null) return;

            if (btn.Tag != null)
            {
                string groupByCategory = btn.Tag.ToString();

                if (groupByCategory.Equals("FileName"))
                {
                    _currentFilterType = PhotoVideoFilterTypes.FileName;
                }
                else if (groupByCategory.Equals("Date"))
                {
                    _currentFilterType = _currentDateFilterType;
                    ui_btnDay.IsChecked = true;
                }
                else if (groupByCategory.Equals("Rating"))
                {
                    _currentFilterType = PhotoVideoFilterTypes.Rating;
                }

                // If an image album is selected instead of the whole library, the album selection
                // is cleared and the library view is reloaded, and the method returns without
                // ApplyFilter. The new mode is already stored in the field at that point.
                if (ui_ucLibraryArea.ui_lbxAlbumListBar.SelectedItem != null && 
                    (ui_ucLibraryArea.CurrentLibraryInfo.CurrentMediaType == Media.EMediaType.IMAGE) &&
                    ui_ucLibraryArea.CurrentLibraryInfo.IsAllSelected == false)
                {
                    ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayListID = -1;
                    ui_ucLibraryArea.ui_lbxAlbumListBar.SelectedItem = null;
                    ui_ucLibraryArea.ViewAlbum();
                    e.Handled = true;
                    return;
                }

                ApplyFilter();

                // Only the table mode allows SaveVisibleColumnStatus to save the column layout.
                if (groupByCategory.Equals("FileName"))
                {
                    _isRegisterColumnHeader = true;
                }
                else if (groupByCategory.Equals("Date"))
                {
                    _isRegisterColumnHeader = false;
                }
                else if (groupByCategory.Equals("Rating"))
                {
                    _isRegisterColumnHeader = false;
                }
            }
        }
        #endregion

        #region Event handler
        private void ColumnManagerRow_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A left click in table mode switches the stretch mode off and back on so the columns
            // stretch again after a header drag or click. Any other button puts the column-chooser
            // menu on the grid.
            switch (e.ChangedButton)
            {
                case MouseButton.Left:
                    if (_currentFilterType == PhotoVideoFilterTypes.FileName)
                    {
                        ((TableView)ui_dtgPhoto.View).ColumnStretchMode = ColumnStretchMode.None;
                        ((TableView)ui_dtgPhoto.View).ColumnStretchMode = ColumnStretchMode.All;
                    }
                    break;
                case MouseButton.Middle:
                case MouseButton.Right:
                default:
                    {
                        ui_dtgPhoto.ContextMenu = _HeaderContextMenu;
                    }
                    break;
            }
        }

        void ColumnManagerCell_Loaded(object sender, RoutedEventArgs e)
        {
            ColumnManagerCell cell = sender as ColumnManagerCell;
            if (cell != null)
            {
                // Only the IsChecked header cell gets the handler that swallows left presses.
                if (cell.FieldName.Equals("IsChecked"))
                {
                    cell.PreviewMouseDown += new MouseButtonEventHandler(ColumnManagerCell_PreviewMouseDown);
                }
            }
        }

        void ColumnManagerCell_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Marking the left press handled stops that header cell from reacting to clicks.
                e.Handled = true;
            }

        }
              
        /// <summary>
        /// Set by FilterChecked to true for FileName and false for the other modes, and set back to
        /// true after every SaveVisibleColumnStatus call.
        /// </summary>
        private bool _isRegisterColumnHeader = false;

        /// <summary>
        /// Rebuilds the row context menu each time the right button is released. Missing files are
        /// checked and unregistered first, and any missing file stops the menu from opening. With
        /// an empty selection the grid gets no menu at all.
        /// </summary>
        private void DtgPhoto_PreviewMouseRightButtonUp(object sender, MouseEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Released)
            {
                ui_dtgPhoto.Focus();

                if (CheckFileExist_SelectedFiles() == false) return;

                _PhotoContextMenu.BuildDynamicContextMenu(ui_dtgPhoto, ui_btnShowTag.IsChecked.HasValue && ui_btnShowTag.IsChecked.Value);
                // Image editor and Add to playlist start disabled and are enabled below only when
                // their conditions hold.
                _PhotoContextMenu.mi_SendToImageEditor.IsEnabled = false;
                _PhotoContextMenu.mi_AddToPlayList.IsEnabled = false;

                if (ui_dtgPhoto.SelectedItems.Count > 0)
                {
                    // Delete depends on the main window allowing deletion for images. Edit is
                    // offered only in thumbnail mode, matching the edit buttons.
                    _PhotoContextMenu.mi_Delete.IsEnabled = MainWnd.IsDeleteAvailable(Media.EMediaType.IMAGE);
                    _PhotoContextMenu.mi_Property.IsEnabled = true;
                    _PhotoContextMenu.mi_SendToPhotoViewer.IsEnabled = true;

                    if (_currentFilterType == PhotoVideoFilterTypes.FileName)
                    {
                        _PhotoContextMenu.mi_Edit.IsEnabled = false;
                    }
                    else
                    {
                        _PhotoContextMenu.mi_Edit.IsEnabled = true;

                    }

                    // Properties and the image editor apply to a single photo. A single selected
                    // item that isn't a DataRow removes the menu.
                    if (ui_dtgPhoto.SelectedItems.Count == 1)
                    {
                        DataRow selectedItem = ui_dtgPhoto.SelectedItems[0] as DataRow;

                        if (selectedItem == null)
                        {
                            ui_dtgPhoto.ContextMenu = null;
                            return;
                        }
                       
                        _PhotoContextMenu.mi_SendToImageEditor.IsEnabled = true;
                    }
                    else
                    {
                        _PhotoContextMenu.mi_Property.IsEnabled = false;
                    }

                    string[] selectedFiles = MainWnd.GetSelectedFilePaths(PhotoGrid.SelectedItems);
                    // With no device the entry is disabled. With exactly one device the parent
                    // entry becomes the action itself: it takes that item's DataContext and drops
                    // the submenu, so one click sends the files.
                    if (MainWnd.GetDeviceMenuItems(_PhotoContextMenu.mi_TransferToDevice.Items, selectedFiles, _itemStyle) == false)
                    {
                        _PhotoContextMenu.mi_TransferToDevice.IsEnabled = false;
                    }
                    else
                    {
                        _PhotoContextMenu.mi_TransferToDevice.IsEnabled = true;
                        // Removing first keeps the handler from being added again on every menu
                        // opening.
                        _PhotoContextMenu.mi_TransferToDevice.Click -= _sendToDeviceMenuItemClick;
                        if (_PhotoContextMenu.mi_TransferToDevice.Items.Count == 1)
                        {
                            _PhotoContextMenu.mi_TransferToDevice.Click += _sendToDeviceMenuItemClick;
                            _PhotoContextMenu.mi_TransferToDevice.DataContext =
                                ((MenuItem)_PhotoContextMenu.mi_TransferToDevice.Items[0]).DataContext;

                            _PhotoContextMenu.mi_TransferToDevice.Items.Clear();
                        }
                    }

                    MainWnd.GetWebMenuItems(_PhotoContextMenu.mi_ToWeb.Items, selectedFiles, EContentsType.PHOTO, _itemStyle);

                    //Add To Playlist의 sub menu
                    _PhotoContextMenu.mi_AddToPlayList.Items.Clear();
                    // Entries are listed only when folder playlists exist and no scan or music
                    // update is running. Each entry carries its playlist NID as an int in
                    // DataContext, which MI_AddToPlayList_Click unboxes.
                    DataRow[] rows = DBManager.Instance.GetPlayListPropertyRows(EContentsType.PHOTO, Common.Data.PlayListProperty.EPlayListType.FOLDER_PLAYLIST);

                    if (rows != null && rows.Length > 0 && MainWnd.IsWorkingScan == false && MainWnd.IsMusicUpdateRunning == false)
                    {
                        _PhotoContextMenu.mi_AddToPlayList.IsEnabled = true;
                        
                        foreach (DataRow row in rows)
                        {
                            MenuItem menuItem = new MenuItem();
                            menuItem.Header = row["Title"].ToString();
                            int playlistID = int.Parse(row["NID"].ToString());
                            menuItem.DataContext = playlistID;
                            menuItem.Click += new RoutedEventHandler(MI_AddToPlayList_Click);

                            // The playlist now shown can't be chosen as a target.
                            if (_currentPlaylistID == playlistID)
                            {
                                menuItem.IsEnabled = false;
                            }
                            _PhotoContextMenu.mi_AddToPlayList.Items.Add(menuItem);
                        }
                    }
                   
                    ui_dtgPhoto.ContextMenu = _PhotoContextMenu;
                }
                else
                {
                    ui_dtgPhoto.ContextMenu = null;
                }
                
            }
        }

        /// <summary>
        /// Swallows presses while a background task has the controls disabled. On a right press, or
        /// on a left press with nothing selected, the row under the mouse is added to the
        /// selection, so the context menu and dragging act on it.
        /// </summary>
        private void DtgPhoto_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_isWrokingThreading)
            {
                e.Handled = true;
                return;
            }
            
            if (e.RightButton == MouseButtonState.Pressed || (e.LeftButton == MouseButtonState.Pressed && ui_dtgPhoto.SelectedItems.Count == 0))
            {
                // Items are scanned in order until the row container under the mouse is found;
                // items without a row container are passed over.
                foreach (var item in ui_dtgPhoto.Items)
                {
                    DependencyObject obj = ui_dtgPhoto.GetContainerFromItem(item);

                    if ((obj is DataRowContainer) && ((DataRowContainer)obj).IsMouseOver)
                    {
                        if (((DataRowContainer)obj).IsSelected == false)
                        {
                            ui_dtgPhoto.SelectedItems.Add(item);
                            ui_dtgPhoto.SelectedItem = item;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Any change to the selected rows refreshes the tag list, allows Edit only for exactly one
        /// row, and updates the status text.
        /// </summary>
        private void DtgPhoto_SelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_tagArea != null)
                _tagArea.UpdateTagList();

            if (ui_dtgPhoto.SelectedItems.Count == 1)
                ui_btnEdit.IsEnabled = true;
            else
                ui_btnEdit.IsEnabled = false;

            ShowSelectedItemsStatus();
        }

        /// <summary>
        /// Shows the number of selected rows and their summed FileSize. A size that fails to parse
        /// counts as 0; for example, three photos of 1,000,000 bytes give "3 …, " plus
        /// ConvertSizeToString(3000000). With no selection the status text is emptied.
        /// </summary>
        public void ShowSelectedItemsStatus()
        {
            UInt64 sumFileSize = 0;
            string selectedSize = "";

            if (ui_dtgPhoto.SelectedItems.Count == 0)
            {
                MainWnd.ui_txtSelectedItemsStatus.Text = "";
                return;
            }

            selectedSize = ui_dtgPhoto.SelectedItems.Count + " " + Res.CTM_Items + ", ";

            UInt64 itemSize;
            foreach (DataRow entry in ui_dtgPhoto.SelectedItems)
            {
                itemSize = 0;
                UInt64.TryParse(entry["FileSize"].ToString(), out itemSize);
                sumFileSize += itemSize;
            }
            selectedSize += MainWnd.ConvertSizeToString(sumFileSize);

            MainWnd.ui_txtSelectedItemsStatus.Text = selectedSize;
        }

        private void DtgPhoto_MouseMove(object sender, MouseEventArgs e)
        {
            // Each move with the left button down and rows selected checks every selected file.
            // Missing files are unregistered with no playlist context before a drag can carry
            // them, and the view is refreshed.
            if (e.LeftButton == MouseButtonState.Pressed && ui_dtgPhoto.SelectedItems.Count > 0)
            {
                IList nonExistFileList = new List<string>();
                foreach (DataRow item in ui_dtgPhoto.SelectedItems)
                {
                    if (!File.Exists(item["FilePath"].ToString()))
                    {    
                        nonExistFileList.Add(item["FilePath"].ToString());
                    }
                }

                if (nonExistFileList.Count > 0)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.INFORMATION, Res.CTM_MSG_FileNotExistInSelectedFiles,
                            Res.CMN_Confirm, MessageBoxOption.Close);

                    foreach(string nonExisteFilePath in nonExistFileList)
                        DeletePhotoFile(nonExisteFilePath, true, false, null);

                    RefreshView();
                    nonExistFileList.Clear();
                }
            }
        }

        private void DtgPhoto_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isWrokingThreading)
            {
                e.Handled = true;
                return;
            }

            // Releasing the left button in the grid commits a star rating staged by clicking or
            // dragging over the stars.
            ApplyStarHolderChangedValue();            
        }

        private void DtgPhotoGroupHeader_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GroupHeaderControl item = sender as GroupHeaderControl;
            ui_dtgPhoto.SelectedItems.Clear();
            // A press on a group header selects every row in that group, for example all photos of
            // one day.
            foreach (DataRow row in item.Group.Items)
            {
                ui_dtgPhoto.SelectedItems.Add(row);
            }
        }

        private void DtgPhotoGroupHeader_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The release is marked handled so the header's default click doesn't undo the group
            // selection.
            e.Handled = true;
        }

        private void DtgPhoto_KeyDown(object sender, KeyEventArgs e)
        {
            if (_isWrokingThreading)
            {
                e.Handled = true;
                return;
            }
            // While a file name is being edited, Delete belongs to the text box and mustn't remove
            // photos.
            if (_isInEditMode == true && e.Key == Key.Delete) return;
            if (e.Key == Key.Delete)
            {
                if (MainWnd.IsDeleteAvailable(Media.EMediaType.IMAGE))
                {
                    RemoveSelectedPhoto();
                }
                return;
            }
            else if (e.Key == Key.Home || e.Key == Key.End)
            {
                if (_currentFilterType == PhotoVideoFilterTypes.FileName)
                {
                    if (e.Key == Key.Home)
                    {
                        ui_dtgPhoto.Items.MoveCurrentToFirst();
                    }
                    else if (e.Key == Key.End)
                    {
                        ui_dtgPhoto.Items.MoveCurrentToLast();
                    }
                    ui_dtgPhoto.BringItemIntoView(ui_dtgPhoto.Items.CurrentItem);
                    ui_dtgPhoto.CurrentItem = ui_dtgPhoto.Items.CurrentItem;
                }
            }
        }

        /// <summary>
        /// In thumbnail mode only a double click on the card image opens the viewer; in table mode
        /// any double click does. The current row becomes the only selection first, so the viewer
        /// starts at the clicked photo.
        /// </summary>
        private void DtgPhoto_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_isWrokingThreading)
            {
                e.Handled = true;
                return;
            }
            

            Image img = VisualTreeSearch.FindParentControlByName(e.OriginalSource, "thumbnailImg") as Image;
            if (img == null)
            {
                if (_currentFilterType != PhotoVideoFilterTypes.FileName) return;
            }

            DataRow row = ui_dtgPhoto.CurrentItem as DataRow;
            if (row != null)
            {
                ui_dtgPhoto.SelectedItems.Clear();
                ui_dtgPhoto.SelectedItems.Add(row);
            }

            if (MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType == Common.Data.PlayListProperty.EPlayListType.FOLDER_PLAYLIST)
            {
                RaiseWidgetEvent(WidgetEventName.SHOW_SPECIFIC_PHOTO_FILE, WidgetEventDestination.VIEWER_PHOTO);
            }
            else
            {
                RaiseWidgetEvent(WidgetEventName.SHOW_SPECIFIC_PHOTO_FILE_IN_MULTIPLE_FILES, WidgetEventDestination.VIEWER_PHOTO);
            }
        }

        private void ui_sldThumbnailSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            // In table mode the slider is hidden and changes are ignored. Otherwise the cards are
            // resized with the same +10 and +45 margins and the value is saved to the registry.
            // Exceptions, such as one from a view that isn't a thumbnail view, are logged.
            if (_currentFilterType != PhotoVideoFilterTypes.FileName)
            {
                try
                {
                    (ui_dtgPhoto.View as ThumbnailView).CardWidth = e.NewValue + 10;
                    (ui_dtgPhoto.View as ThumbnailView).CardHeight = e.NewValue + 45;
                    RegistryManager.SetThumbnailSliderValue(EContentsType.PHOTO, (long)(ui_sldThumbnailSize.Value));
                    Console.WriteLine("{0} , {1} ", ui_sldThumbnailSize.Value, (ui_dtgPhoto.View as ThumbnailView).CardWidth);
                }
                catch (System.Exception msg) 
                {
                    OBRARENLogger.Log(msg.Message);
                }
            }
        }

        private void StarHolder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OnStarHolderValueChanged(sender);
        }


        /// <summary>
        /// Dragging over the stars with the left button down keeps updating the staged rating, so
        /// releasing the button commits the last star passed.
        /// </summary>
        private void StarHolder_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                OnStarHolderValueChanged(sender);
            }
        }

        private void ui_dtgPhoto_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the grid commits any staged rating, so a change isn't lost when the pointer
            // goes elsewhere.
            ApplyStarHolderChangedValue();
        }

        /// <summary>
        /// Writes the staged rating and a new Date string through SetDataRowValue, so both the
        /// database and the display table change. The Rating view then regroups so the photo moves
        /// to its new group, and the stage is cleared.
        /// </summary>
        private void ApplyStarHolderChangedValue()
        {
            if (IsChangedStarHolderValue())
            {
                SetDataRowValue(_starHolderChangedRow, "Rating", _starHolderChangedValue);
                SetDataRowValue(_starHolderChangedRow, "Date", DateTime.Now.ToString());
                if (_currentFilterType == PhotoVideoFilterTypes.Rating)
                    ApplyGrouping(_currentFilterType);
                UnSetStarHolderValue();
            }
        }

        /// <summary>
        /// Stages a rating only for the grid's current row. The clicked star's row is found in the
        /// PHOTO table and must have the same FilePath as the current row. The star's value comes
        /// from the Image's DataContext. The cell or card label is updated at once, while the
        /// database write waits for ApplyStarHolderChangedValue.
        /// </summary>
        private void OnStarHolderValueChanged(object sender)
        {
            if (ui_dtgPhoto.CurrentItem == null)
                return;
            DataRow selectedItem = ui_dtgPhoto.CurrentItem as DataRow;
            DataRow pickedRow = MainWnd.PickUpTheRow(sender, _photoTable);
            if (pickedRow["FilePath"].ToString() != selectedItem["FilePath"].ToString())
                return;

            int rating = int.Parse((sender as Image).DataContext.ToString());
            SetStarHolderValue(rating, pickedRow);

            if (_currentFilterType == PhotoVideoFilterTypes.FileName)
            {
                DataCell cell = VisualTreeSearch.FindParentControlOfType(sender, typeof(DataCell)) as DataCell;
                if (cell != null)
                {
                    cell.Content = rating;
                }
            }
            else
            {
                Label ll = VisualTreeSearch.FindParentControlByName(sender, "ui_lblStarRating") as Label;
                if (ll != null)
                {
                    ll.Content = rating;
                }
            }
        }

        private void SetStarHolderValue(int rating, DataRow row)
        {
            _starHolderChangedValue = rating;
            _starHolderChangedRow = row;
        }

        private void UnSetStarHolderValue()
        {
            _starHolderChangedRow = null;
            _starHolderChangedValue = -1;
        }

        /// <summary>
        /// Only the row decides whether a rating is pending.
        /// </summary>
        private bool IsChangedStarHolderValue()
        {
            if (_starHolderChangedRow == null)
                return false;
            return true;
        }

        #endregion

        #region Private methods
        /// <summary>
        /// WidgetClose event holder.
        /// </summary> 
        public void Close()
        {
            // Column state is saved first, because the header menu it reads is released just
            // below.
            SaveVisibleColumnStatus();

            // Removing with a new delegate works because delegates compare equal when they share
            // target and method.
            MainWnd.ui_ucScanProgressArea.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(MainWnd_ui_ucScanProgressArea_IsVisibleChanged);
            _listDragTargetAdvisor = null;

            if (_HeaderContextMenu != null)
            {
                _HeaderContextMenu = null;
            }
            if (_PhotoContextMenu != null)
                _PhotoContextMenu = null;

            // The tag pane is closed before the reference and its host are released.
            _tagArea.Close();
            _tagArea = null;
            ui_ucPhotoTagArea = null;
        }

        /// <summary>
        /// In table mode with the layout registered, the visible columns and their widths are saved
        /// to the registry; otherwise the header menu re-applies columns with
        /// ShowVisibleColumns(false). Other modes save nothing. The flag always ends as true.
        /// </summary>
        public void SaveVisibleColumnStatus()
        {
            if (_currentFilterType == PhotoVideoFilterTypes.FileName)
            {
                if (_isRegisterColumnHeader)
                {
                    string visibleColumns = _HeaderContextMenu.GetCurrentVisibleColumns(ui_dtgPhoto);
                    RegistryManager.SetVisibleColumns(visibleColumns, EContentsType.PHOTO);

                    string visibleColumnWidth = _HeaderContextMenu.GetCurrentVisibleColumnsWidth(ui_dtgPhoto);
                    RegistryManager.SetVisibleColumnsWidth(visibleColumnWidth, EContentsType.PHOTO);
                }
                else
                {
                    _HeaderContextMenu.ShowVisibleColumns(ui_dtgPhoto, false);
                }
            }

            _isRegisterColumnHeader = true;
        }
        
        public void PreviewClose()
        {
            // Runs before closing so that unsaved rotate and auto-level edits can be saved from
            // the prompt.
            SaveModifiedPhoto();
        }

        public void SaveModifiedPhoto()
        {
            // Case 1-1 이미지관련 수정 있으면, 메시지창 팝업
            if (_RefineFileManager.GetRefineImageCount() > 0)
            {
                PhotoSavePopUp savePopUp = new PhotoSavePopUp(_RefineFileManager);
                SubFrame subFrame = new MessageBoxFrame(savePopUp, Res.CMN_Save);
                savePopUp.SubFrameInstance = subFrame;
                WidgetEventAgent.PopupSubFrame(this, subFrame, true);
            }
        }



        #endregion
        #region Event handler connections

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            AddPhoto();
            e.Handled = true;
        }


        private void BtnSlideShow_Click(object sender, RoutedEventArgs e)
        {
            SlideShow(false);
            e.Handled = true;
        }
        private void BtnPhotoSlide_Click(object sender, RoutedEventArgs e)
        {
            // The check holds for any non-null selection. More than 20 selected rows trigger an
            // information popup, and only the first 20 in selection order are used: with 25
            // selected, rows 21 to 25 are left out. An empty selection opens the popup with no
            // photos.
            if (ui_dtgPhoto.SelectedItems is Object)
            {
                if (ui_dtgPhoto.SelectedItems.Count > 20)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.INFORMATION, Res.CTM_PhotoSlideMaxInfo,
                                    Res.CTM_PhotoSlide, MessageBoxOption.Close);
                }

                ObservableCollection<DataRow> dataRows = new ObservableCollection<DataRow>();

                int cnt = 0;
                foreach (DataRow item in ui_dtgPhoto.SelectedItems)
                {
                    dataRows.Add(item);
                    cnt++;
                    if (cnt >= 20)    // photoslide max 20
                    {
                        break;
                    }
                }
                    
               PhotoSlide photoSlide = new PhotoSlide(dataRows);
               if (photoSlide != null)
               {

                   SubFrame subFrame = new MessageBoxFrame(photoSlide, Res.CTM_PhotoSlide);
                   WidgetEventAgent.PopupSubFrame(this, subFrame, true);
               }
            }
        }
        private void BtnEditImage_Click(object sender, RoutedEventArgs e)
        {
            EditImage();
            e.Handled = true;
        }

        private void BtnPrinting_Click(object sender, RoutedEventArgs e)
        {
            Printing();
            e.Handled = true;
        }

        private void BtnCDBurning_Click(object sender, RoutedEventArgs e)
        {
            CDBurning();
            e.Handled = true;
        }

        private void BtnExport_Click(object sender, RoutedEventArgs e)
        {
            if (!IsItemSelected()) return;

            // Paths come from the selection, and an empty result shows a warning. Missing files
            // are checked next, and a missing one stops the export.
            string[] filePaths = MainWnd.GetSelectedFilePaths(PhotoGrid.SelectedItems);
            if (filePaths == null || filePaths.Length == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.MEM_MainWnd_SelectItem, Res.CMN_Warning, MessageBoxOption.Close);
                return;
            }

            if (CheckFileExist_SelectedFiles(true) == false) return;

            if (ui_btnExport.ContextMenu != null)
            {
                ui_btnExport.ContextMenu = null;
            }

            ContextMenu menu = new ContextMenu();
            // No connected device shows a warning. With exactly one device the download request is
            // sent straight away; with more, a menu of devices opens under the button.
            if (MainWnd.GetDeviceMenuItems(menu.Items, filePaths, _itemStyle) == false)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.CMN_Connect_Device, Res.CMN_Warning, MessageBoxOption.Close);
                return;
            }

            e.Handled = true;

            if (menu.Items.Count == 1)
            {
                // The single menu item's DataContext holds the device connection and the files to
                // send.
                var item = (DeviceTransferItem)((MenuItem)menu.Items[0]).DataContext;
                DeviceDownloadHelper.RequestDownload(item.deviceConnection, item.filePaths);
            }
            else
            {
                ui_btnExport.ContextMenu = menu;
                ui_btnExport.ContextMenu.IsOpen = true;
            }
        }

        private void BtnToWeb_Click(object sender, RoutedEventArgs e)
        {
            if (!IsItemSelected()) return;

            string[] filePaths = MainWnd.GetSelectedFilePaths(PhotoGrid.SelectedItems);
            if (filePaths == null || filePaths.Length == 0) return;

            if (ui_btnToWeb.ContextMenu != null)
            {
                ui_btnToWeb.ContextMenu = null;
            }

            ContextMenu menu = new ContextMenu();
            // A fresh menu is built on each click; when no web targets are returned, nothing
            // opens.
            if (MainWnd.GetWebMenuItems(menu.Items, filePaths, EContentsType.PHOTO, _itemStyle) == false)
            {
                return;
            }

            ui_btnToWeb.ContextMenu = menu;
            ui_btnToWeb.ContextMenu.IsOpen = true;

            e.Handled = true;
        }

        private void BtnRotateLeft_Click(object sender, RoutedEventArgs e)
        {
            // Each edit button starts the shared background edit with its operation; the worker
            // runs only in thumbnail mode and only with a selection.
            Do_BasicImageEdit(BasicImageEdit.RotateCounterClockWise);
            e.Handled = true;
        }

        private void BtnRotateRight_Click(object sender, RoutedEventArgs e)
        {
            Do_BasicImageEdit(BasicImageEdit.RotateClockWise);
            e.Handled = true;
        }

        private void BtnAutoLevel_Click(object sender, RoutedEventArgs e)
        {
            Do_BasicImageEdit(BasicImageEdit.AutoLevel);
            e.Handled = true;
        }

        private void BtnRevert_Click(object sender, RoutedEventArgs e)
        {
            Do_BasicImageEdit(BasicImageEdit.Revert);
            e.Handled = true;
        }

        private void BtnShowTag_Click(object sender, RoutedEventArgs e)
        {
            // The button's new checked state opens or closes the tag pane.
            ToggleButton btn = sender as ToggleButton;
            if (btn != null)
            {
                bool isTocheck = btn.IsChecked.Value;
                ShowTagManager(isTocheck);
            }
        }
        #endregion
        
        #region Context-menu event handler connections

        //Marking 필터,  미사용
        public void SetBtnMarkingFilter(bool toCheck)
        {
        }

        private void ui_btnMarkingFilter_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Adds or removes an IsChecked condition on the grid's current table. In shared playlists
        /// it is appended to the existing filter, and removing it reloads the album. Other views
        /// get the whole filter replaced. The resulting filter string is copied to the library
        /// area, which the keyword search reads.
        /// </summary>
        private void SetMarkingFilter(bool isMarkingFilterApply)
        {
            if (isMarkingFilterApply)
            {
                if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.SHARED_PLAYLIST)
                {
                    MainWnd.GetCurrentTable(ui_dtgPhoto).DefaultView.RowFilter += " AND IsChecked = true";
                }
                else
                {
                    MainWnd.GetCurrentTable(ui_dtgPhoto).DefaultView.RowFilter = "IsManaged = true AND IsChecked = true";
                }
            }
            else
            {
                if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.SHARED_PLAYLIST)
                {
                    ui_ucLibraryArea.ViewAlbum();
                }
                else
                {
                    MainWnd.GetCurrentTable(ui_dtgPhoto).DefaultView.RowFilter = "IsManaged = true";
                }
            }

            ui_ucLibraryArea.SetBindingRowFilterString = MainWnd.GetCurrentTable(ui_dtgPhoto).DefaultView.RowFilter;
        }

        private void MI_Property_Click(object sender, RoutedEventArgs e)
        {
            if (ui_dtgPhoto.SelectedItems.Count == 1)
            {
                // SelectedIndex is set to the selected row's position so that OpenPropertyWindow's
                // range check passes.
                ui_dtgPhoto.SelectedIndex = ui_dtgPhoto.Items.IndexOf(ui_dtgPhoto.SelectedItems[0]);
                OpenPropertyWindow();
            }
        }

        private void MI_Star_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                // The star's Tag holds the rating as a boxed int; any other Tag type makes the
                // cast throw.
                int rating = (int)item.Tag;
                SetRating(rating);
            }
        }

        public void OpenPropertyWindow()
        {

            // The property window opens only while SelectedIndex points inside the grid's items,
            // and then shows the first selected row.
            if (ui_dtgPhoto.SelectedIndex >= 0 && ui_dtgPhoto.SelectedIndex < ui_dtgPhoto.Items.Count)
            {
                DataRow currentRow = ui_dtgPhoto.SelectedItems[0] as DataRow;
                OpenPropertyWithItem(currentRow);
            }
        }

        private void OpenPropertyWithItem(DataRow row)
        {

            // File details are read from disk first, and the database columns (ID, creator,
            // location, description, date added) then replace or fill the matching fields. If the
            // file can't be read, a read-failure popup is shown.
            if (CheckFileExist(row) == false) return;

            PhotoInfo current = new PhotoInfo(row["FilePath"].ToString());

            if (ContentsManagerData.FileInfoManager.GetPhotoInfo(ref current))
            {
                current.DBLinkID = int.Parse(row["NID"].ToString());
                current.Creator = row["Creator"].ToString();
                current.Location = row["Location"].ToString();
                current.Description = row["Description"].ToString();
                current.DateAdded = row["DateAdded"].ToString();



                PhotoInfoWindow infoPopup = new PhotoInfoWindow(row);
                infoPopup.PhotoInfoData = current;

                SubFrame subFrame = new MessageBoxFrame(infoPopup, Res.CMN_Properties);
                infoPopup.SubFrameInstance = subFrame;
                WidgetEventAgent.PopupSubFrame(this, subFrame, true);

                // PhotoInfoChanged is read right after the popup call returns. The library's album
                // view is reloaded when something changed and the grid isn't bound to a playlist.
                if (infoPopup.PhotoInfoChanged)
                {
                    if (_currentItemView != ItemSourceType.PLAYLIST)
                    {
                        ui_ucLibraryArea.RefreshPhotoAlbumView(true);
                    }
                }

            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.CTM_Property_ReadFail, MessageBoxOption.Close);
            }
        }

        private void MI_Delete_Click(object sender, RoutedEventArgs e)
        {
            RemoveSelectedPhoto();
        }
        

        private void MI_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            ui_dtgPhoto.SelectedItems.Clear();

            foreach (object item in ui_dtgPhoto.Items)
            {
                ui_dtgPhoto.SelectedItems.Add(item);
            }
        }

        private void MI_DeselectAll_Click(object sender, RoutedEventArgs e)
        {
            ui_dtgPhoto.SelectedItems.Clear();
        }

        private void MI_PhotoView_Click(object sender, RoutedEventArgs e)
        {
            // Playlist views use the album form of the viewer event; library views use the
            // multiple-files form.
            if (_currentItemView == ItemSourceType.PLAYLIST)
            {
                RaiseWidgetEvent(WidgetEventName.SHOW_SPECIFIC_PHOTO_FILE, WidgetEventDestination.VIEWER_PHOTO);
            }
            else
            {
                RaiseWidgetEvent(WidgetEventName.SHOW_SPECIFIC_PHOTO_FILE_IN_MULTIPLE_FILES, WidgetEventDestination.VIEWER_PHOTO);
            }
        }
        
        /// <summary>
        /// Adds the selected photos to the playlist stored in the submenu item. IDs come from each
        /// row's NID, and a row that isn't a DataRow or whose NID doesn't parse leaves 0 in its
        /// slot. The playlist is looked up by DBLinkID and may come back null.
        /// </summary>
        private void MI_AddToPlayList_Click(object sender, RoutedEventArgs e)
        {
            MenuItem submenuItem = sender as MenuItem;

            if (submenuItem == null)
            {
                return;
            }

            if (IsItemSelected() == false) return;


            int playListID = (int)submenuItem.DataContext;
            if (playListID > -1)
            {                
                long[] playListItemIDs = new long[ui_dtgPhoto.SelectedItems.Count];
                for (int i = 0; i < ui_dtgPhoto.SelectedItems.Count; i++)
                {
                    DataRow selectedItem = ui_dtgPhoto.SelectedItems[i] as DataRow;
                    long photoID;
                    if(selectedItem != null && long.TryParse(selectedItem["NID"].ToString(), out photoID))
                    {
                        playListItemIDs[i] = photoID;
                    }
                }



                PlayListProperty playlist = ui_ucLibraryArea.CurrentLibraryInfo.PlayList.FirstOrDefault(pl => pl.DBLinkID == playListID);

                ui_ucLibraryArea.AddFileToPlayList(playListItemIDs, playlist);

            }
        }

        private void MI_AddTag_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the tag pane based on the tag button's current checked state.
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
        #endregion

        #region etc
        /// <summary>
        /// Copies the selected rows and their paths before deleting, because the main window runs
        /// the deletion on its delete thread while the selection may change. Folder playlists pass
        /// the remove-everywhere option. The playlist ID is -1 when the whole library is selected.
        /// </summary>
        void RemoveSelectedPhoto()
        {
            if (ui_dtgPhoto.SelectedItems.Count > 0)
            {
                DataRow[] dataRows = new DataRow[ui_dtgPhoto.SelectedItems.Count];
                ui_dtgPhoto.SelectedItems.CopyTo(dataRows, 0);

                string[] paths = new string[dataRows.Length];
                int index = 0;

                foreach (DataRow row in dataRows)
                {
                    paths[index] = (string)(row["FilePath"]);
                    index++;
                }

                bool allDeleteOption = false;
                if (MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayList.PlayListType == (int)PlayListProperty.EPlayListType.FOLDER_PLAYLIST)
                {
                    allDeleteOption = true;
                }

                int dbLinkId = MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.IsAllSelected ? -1 : MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayList.DBLinkID;
                PlayListProperty playListInfo = MainWnd.ui_ucLibraryArea.CurrentSelectedPlayList;

                MainWnd.RunDeleteFilesThread(paths, allDeleteOption, Media.EMediaType.IMAGE, dbLinkId, playListInfo);
            }
        }

        /// Drag & Drop event handler.
        void DtgFileDropHandler(object sender, DragEventArgs e)
        {
            // Drops that carry none of the three accepted formats are ignored.
            if (e.Data.GetDataPresent("ImageViewer") == false && e.Data.GetDataPresent("ListFormat") == false && e.Data.GetDataPresent(DataFormats.FileDrop) == false)
                return;

            // File drops take priority, then ImageViewer items, then ListFormat items; whichever
            // is used is turned into a plain array of paths.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) || e.Data.GetDataPresent("ListFormat") || e.Data.GetDataPresent("ImageViewer") == true)
            {
                string[] filePaths = null;
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    filePaths = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                }
                else if (e.Data.GetDataPresent("ImageViewer"))
                {
                    DraggedData dragData = e.Data.GetData("ImageViewer") as DraggedData;
                    if (dragData != null && dragData.Data is IList)
                    {
                        IList dataItems = dragData.Data as IList;
                        if (dataItems != null)
                        {
                            int count = 0;
                            filePaths = new string[dataItems.Count];

                            // Each ImageViewer item supplies its FullPath.
                            foreach (IFileSystemObject_ item in dataItems)
                            {
                                filePaths[count] = item.FullPath;
                                count++;
                            }
                        }
                    }
                }
                else
                {
                    DraggedData dragData = e.Data.GetData("ListFormat") as DraggedData;
                    if (dragData != null && dragData.Data is IList)
                    {
                        IList dataItems = dragData.Data as IList;
                        // The main window turns the dragged list items into the paths of image
                        // files.
                        filePaths = MainWnd.GetDraggedFilePathList(dataItems, Media.EMediaType.IMAGE).ToArray();
                    }
                }

                // If no paths were gathered, nothing is added.
                if (filePaths == null || filePaths.Length == 0) return;

                ///플레이리스트에 들어 있는 화면이냐 아니냐에 따라서.
                if (_currentItemView == ItemSourceType.PLAYLIST)
                {
                    // In a playlist view the files are added to that playlist and the album is
                    // reloaded; otherwise they go to the library.
                    MainWnd.AddFiles(filePaths,  Media.EMediaType.IMAGE, (int)_currentPlaylistID, _currentPlayListProperty, true);
                    ui_ucLibraryArea.ViewAlbum();
                }
                else
                {
                    MainWnd.AddFiles(filePaths,  Media.EMediaType.IMAGE, true);
                }
            }
            //플레이리스트에 들어 있는 화면이냐 아니냐에 따라서.
            else if (e.Data.GetDataPresent("PhotoViewer"))
            {
                DraggedData dragData = e.Data.GetData("PhotoViewer", true) as DraggedData;
                if (dragData != null)
                {
                    IList dataItems = dragData.Data as IList;
                    if (dataItems != null)
                    {
                        long[] ids = new long[dataItems.Count];

                        for (int i = 0; i < dataItems.Count; i++)
                        {
                            DataRow item = dataItems[i] as DataRow;
                            ids[i] = long.Parse(item["NID"].ToString());

                            if (bool.Parse(item["IsManaged"].ToString()) == false)
                            {
                                DBManager.Instance.MakeManaged(Common.Data.DBManager._tableEnum.PHOTO, item["FilePath"].ToString(), true);
                            }


                            if (_currentItemView == ItemSourceType.PLAYLIST)
                            {
                                DBManager.Instance.AddPlayListItem(_currentPlaylistID, ids[i]);
                                DBManager.Instance.UpdateTable(Common.Data.DBManager._tableEnum.PLAYLIST_ITEM);
                                ui_ucLibraryArea.ViewAlbum();
                            }
                        }
                    }
                }
            }
            // The drop is marked handled so that no outer element processes it again.
            e.Handled = true;
        }

        /// <summary>
        /// Removes one photo by path and returns false when it isn't in the PHOTO table. With
        /// isDeleteAllPlaylist, the file can be deleted from disk and the photo is then marked
        /// unmanaged (in a watched folder, unless it was deleted from disk) or removed from the
        /// database. Without it, the photo is only taken out of the selected playlist.
        /// </summary>
        public bool DeletePhotoFile(string filePath, bool isDeleteAllPlaylist, bool isDeleteActually,PlayListProperty playListInfo)
        {
            DataRow photoRow = PhotoTable.Rows.Find(filePath);

            if(photoRow == null)
                return false;

            long nid = long.Parse(photoRow["NID"].ToString());
            bool isInWatchingFolder = MainWnd.ContentsManagerFolderWatcher.IsThisFileInWatchingFolder(filePath);

            if (isDeleteAllPlaylist)
            {
                if (isDeleteActually)
                {
                    // Watching is paused around the delete so that the app's own deletion isn't
                    // reported back by the folder watcher. Resuming runs even after a failure,
                    // because the catch doesn't rethrow.
                    MainWnd.ContentsManagerFolderWatcher.StopWatching();
                    try
                    {
                        // The attributes are reset to Normal first, so a read-only file can be
                        // deleted too.
                        File.SetAttributes(filePath, FileAttributes.Normal);
                        File.Delete(filePath);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex);
                        string warning = Res.CMN_CanNotDeleteFromPCWidthReason + "\n\n" + ex.Message;
                        // The failure popup goes through the application dispatcher, so it also
                        // works when this runs on the delete thread.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                            new Action(() =>
                            {
                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, warning,
                                Res.CMN_Warning, MessageBoxOption.Close);
                            }));
                    }
                    MainWnd.ContentsManagerFolderWatcher.ResumeWatching();
                }

                // Photos kept on disk in a watched folder remain in the database as unmanaged,
                // which the IsManaged filter hides, and are removed from albums. Everything else
                // is deleted from the database.
                if (isInWatchingFolder && !isDeleteActually)
                {
                    //1. 상태값만 바꿈: ManagedType - 2
                    photoRow["IsManaged"] = false;
                    DBManager.Instance.UpdateTable(Common.Data.DBManager._tableEnum.PHOTO, photoRow);

                    MainWnd.ui_ucLibraryArea.DeleteAlbumItems(nid);
                }
                else
                {
                    DBManager.Instance.DeletePhoto(nid);
                }
            }
            else
            {
                // 앨범(사용자 플레이리스트)에 있는 photo row 지우는 부분.
                MainWnd.ui_ucLibraryArea.DeleteAlbumItems((long)ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayListID, nid);
            }

            // The selection is cleared through the grid's dispatcher, because this method can run
            // off the UI thread.
            ui_dtgPhoto.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        if (ui_dtgPhoto.SelectedItems.Count > 0)
                        {
                            ui_dtgPhoto.SelectedItems.Clear();
                        }
                    }));

            return true;
        }

        private void DeleteUserPlayListPhoto(long nID, DataTable photoTable)
        {
            // Deletes the first row with this NID and accepts the change, so the table holds no
            // pending delete.
            DataRow[] datarows = photoTable.Select("NID=" + nID);

            if (datarows.Length > 0)
            {
                datarows[0].Delete();
                datarows[0].AcceptChanges();
            }
        }


        /// <summary>
        /// Called when a watched file disappears. The photo's database row is deleted, and a folder
        /// playlist view is reloaded on the UI thread.
        /// </summary>
        public void RemovePhotoFromFolderWatcher(string filePath)
        {
            DataRow photoRow = PhotoTable.Rows.Find(filePath);
            if (photoRow == null) return;
            long nid = long.Parse(photoRow["NID"].ToString());

            DBManager.Instance.DeletePhoto(nid);

            ui_ucLibraryArea.Dispatcher.Invoke(DispatcherPriority.Normal,
                new Action(() =>
                {
                    if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.FOLDER_PLAYLIST)
                    {
                        ui_ucLibraryArea.ViewAlbum();
                    }
                }));
        }

        /// <summary>
        /// Called when a watched file is renamed. The stored path is updated through the NID, and a
        /// folder playlist view is reloaded on the UI thread.
        /// </summary>
        public void RenamePhotoFilePathFromFolderWatcher(string oldFilePath, string newFilePath)
        {
            DataRow photoRow = _photoTable.Rows.Find(oldFilePath);
            if (photoRow == null) return;
            long nid = long.Parse(photoRow["NID"].ToString());

            DBManager.Instance.RenamePhotoFilePath(nid, newFilePath);

            ui_ucLibraryArea.Dispatcher.Invoke(DispatcherPriority.Normal,
                new Action(() =>
                {
                    if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.FOLDER_PLAYLIST)
                    {
                        ui_ucLibraryArea.ViewAlbum();
                    }
                }));
        }

        private void ui_ucNoRegistered_Register(object sender, RoutedEventArgs e)
        {
            // The register button on the empty-state panel starts the main window's scan at the
            // path-selection step.
            int scanType = (int)ProgressStatusType.PATH_SELECTIONING;
            MainWnd.AutoScanStart(scanType);
        }

        public bool IsTagManagerOpened()
        {
            // An unset (null) check state counts as closed.
            if (ui_btnShowTag.IsChecked.HasValue == true && ui_btnShowTag.IsChecked.Value == true)
            {
                return true;
            }
            return false;
        }

        private void ui_grdThumbnailInfo_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            Image item = sender as Image;
            // Finds the row of the hovered thumbnail through its row container and builds a
            // three-line tooltip: file name, pixel size and file size.
            DataRow row = ui_dtgPhoto.GetItemFromContainer(VisualTreeSearch.FindParentControlOfType(item, typeof(DataRowContainer)) as DependencyObject) as DataRow;
            if (row != null)
            {
                string filename = GetFileName(row);
                string imgsize = GetSizeToString(row);
                string filesize = GetFileSize(row);
                item.ToolTip = string.Format("{0}\n{1}\n{2}", filename, imgsize, filesize);
            }
        }

        public string GetFileName(DataRow dataRow)
        {
            string path = dataRow["FilePath"].ToString();
            // Returns the text after the last backslash: "C:\\Pics\\a.jpg" gives "a.jpg". A path
            // without a backslash comes back whole, because LastIndexOf returns -1.
            return path.Substring(path.LastIndexOf('\\') + 1, path.Length - (path.LastIndexOf('\\') + 1));
        }

        public string GetSizeToString(DataRow dataRow)
        {
            int width = 0, height = 0;
            int.TryParse(dataRow["Width"].ToString(), out width);
            int.TryParse(dataRow["Height"].ToString(), out height);
            // Width or Height values that fail to parse show as 0, for example "0 X 0 ".
            return string.Format("{0} X {1} ", width, height);
        }

        public string GetFileSize(DataRow dataRow)
        {
            // Uses MB above 1 MB and KB above 1 KB, with up to two decimals: 2,621,440 gives "2.5
            // MB" and 1,536 gives "1.5 KB". Exactly 1,048,576 gives "1024 KB", because the ratio
            // must be greater than 1. FileSize must parse as a float.
            float fileSize = float.Parse(dataRow["FileSize"].ToString());
            if (fileSize / (1024 * 1024) > 1)
            {
                return string.Format("{0:0.##} MB", fileSize / (1024 * 1024));
            }
            else if (fileSize / 1024 > 1)
            {
                return string.Format("{0:0.##} KB", fileSize / 1024);
            }
            else
            {
                return string.Format("{0:0.##} B", fileSize);
            }
        }

        private void ui_btnSearchButton_Click(object sender, RoutedEventArgs e)
        {
            // The search button fills the drop-down with the full keyword list rather than matches
            // for the typed text.
            _searchTagInfoItems.Clear();
            TextBox textBox = ui_cbbSearchKeyword.Template.FindName("PART_EditableSearchKeywordTextBox", ui_cbbSearchKeyword) as TextBox;
            DBManager.Instance.GetKeywordList(_searchTagInfoItems, EContentsType.PHOTO, true);
            _isSearchByMouseClick = false;
            ui_cbbSearchKeyword.ItemsSource = _searchTagInfoItems;
        }

        private void PART_EditableSearchKeywordTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Each change of the search text runs a search, and the clear button appears only
            // while there is text.
            SearchKeywordPhotoItem(textBox.Text);

            Button clearButton = ui_cbbSearchKeyword.Template.FindName("ui_btnClearSearchTagTextBox", ui_cbbSearchKeyword) as Button;
            if (textBox.Text.Length > 0)
                clearButton.Visibility = Visibility.Visible;
            else
                clearButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Reloads keyword suggestions for the text, clears the combo selection, and opens the
        /// drop-down unless one suppression was requested. It marks the change as typed and then
        /// filters the grid.
        /// </summary>
        private void SearchKeywordPhotoItem(string searchText)
        {
            _searchTagInfoItems.Clear();
            DBManager.Instance.GetKeywordList(_searchTagInfoItems, EContentsType.PHOTO, searchText);
            _isSearchByMouseClick = false;
            ui_cbbSearchKeyword.ItemsSource = _searchTagInfoItems;
            ui_cbbSearchKeyword.SelectedIndex = -1;

            if (_isSearchKeywordText_DropComboBox) ui_cbbSearchKeyword.IsDropDownOpen = true;
            else _isSearchKeywordText_DropComboBox = true;
            _isSearchKeywordTextChangedByTextInput = true;

            SelectPhotoItemByKeyword(searchText);
        }

        /// <summary>
        /// Up and Down move through the suggestions while focus stays in the text box. Enter copies
        /// the chosen keyword into the text, which starts a new search, and closes the list. Both
        /// flags are reset after every key.
        /// </summary>
        private void PART_EditableSearchKeywordTextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    {
                        if (ui_cbbSearchKeyword.SelectedIndex > 0) ui_cbbSearchKeyword.SelectedIndex--;
                        e.Handled = true;
                    }
                    break;
                case Key.Down:
                    {
                        if (ui_cbbSearchKeyword.SelectedIndex < ui_cbbSearchKeyword.Items.Count - 1) ui_cbbSearchKeyword.SelectedIndex++;
                        e.Handled = true;
                    }
                    break;
                case Key.Enter:  //Apply the selected item and close dropdown list
                    {
                        if (ui_cbbSearchKeyword.SelectedIndex < 0 || ui_cbbSearchKeyword.SelectedIndex >= ui_cbbSearchKeyword.Items.Count) break;
                        TextBox textBox = ui_cbbSearchKeyword.Template.FindName("PART_EditableSearchKeywordTextBox", ui_cbbSearchKeyword) as TextBox;
                        textBox.Text = ((TagInfo)ui_cbbSearchKeyword.SelectedValue).Keyword;
                        ui_cbbSearchKeyword.IsDropDownOpen = false;                        
                        e.Handled = true;
                    }
                    break;
            }
            _isSearchByMouseClick = false;
            _isSearchKeywordTextChangedByTextInput = false;
        }

        private void ui_cbbSearchKeyword_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a mouse pick copies the selected keyword into the text box; arrow-key and
            // code-made selections are left to the key handler.
            if (ui_cbbSearchKeyword.SelectedIndex != -1 && _isSearchByMouseClick)
            {
                TextBox textBox = ui_cbbSearchKeyword.Template.FindName("PART_EditableSearchKeywordTextBox", ui_cbbSearchKeyword) as TextBox;
                textBox.Text = ((TagInfo)ui_cbbSearchKeyword.SelectedValue).Keyword;
                _isSearchByMouseClick = false;
                _isSearchKeywordTextChangedByTextInput = false;
            }
        }

        private void ui_cbbSearchKeyword_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isSearchByMouseClick = true;
        }
        
        /// <summary>
        /// Filters the grid by keyword. The source is the library area's table, or the PHOTO table
        /// when that is null; the filter is the library's row filter, or the managed filter when
        /// that is empty. An empty keyword restores that filter and rebinds. Otherwise matching
        /// rows are collected into a separate table, and the grouping is applied again.
        /// </summary>
        private void SelectPhotoItemByKeyword(string keywordString)
        {
            DataTable currentDT = MainWnd.ui_ucLibraryArea.GetPhotos();
            if (currentDT == null) currentDT = _photoTable;

            string rowFilterString = ui_ucLibraryArea.SetBindingRowFilterString;
            if (string.IsNullOrEmpty(rowFilterString))
                rowFilterString = "IsManaged = true";

            // 검색 단어가 ""이면
            if (keywordString == "")
            {
                currentDT.DefaultView.RowFilter = rowFilterString;
                ui_dtgPhoto.ItemsSource = new DataGridCollectionView(currentDT.DefaultView);
                ApplyFilter();
                return;
            }
            // 검색 단어가 있으면
            else
            {
                ArrayList selectedTags = new ArrayList();
                foreach (TagInfo item in _searchTagInfoItems)
                {
                    // A tag matches when its keyword begins with the search text, ignoring case:
                    // "ca" matches "Cat" and "car" but not "scar". The compare is limited to the
                    // search text's length.
                    if (String.Compare(keywordString.ToLower(), 0, item.Keyword.ToLower(), 0, keywordString.Length) == 0 && keywordString.Length != 0)
                    {
                        selectedTags.Add(item);
                    }
                }

                // The database also returns the IDs of photos whose file names match the keyword;
                // these are merged with the tag matches.
                long[] FilenameList = DBManager.Instance.GetKeywordItemListByFileName(keywordString, EContentsType.PHOTO);
                if (selectedTags.Count > 0 || FilenameList.Length > 0)
                {
                    // The clone has the same columns but no rows. Matched rows are imported once
                    // per NID, so a photo reached through several tags, or through both a tag and
                    // its name, appears once.
                    DataTable dataTable = currentDT.Clone();
                    dataTable.TableName = _tableNameForKeywordSearching;
                    foreach (TagInfo tagInfo in selectedTags)
                    {
                        long[] keywordItemList = DBManager.Instance.GetKeywordItemList(tagInfo);
                        foreach (long keywordItem in keywordItemList)
                        {
                            DataRow[] selectedRows = currentDT.Select("NID = " + keywordItem);
                            if (selectedRows.Length > 0)
                            {
                                DataRow[] existRows = dataTable.Select("NID = " + keywordItem);
                                if (existRows.Length <= 0)
                                {
                                    dataTable.ImportRow(selectedRows[0]);
                                }
                            }
                        }
                    }
                    foreach (long keywordItem in FilenameList)
                    {
                        DataRow[] selectedRows = currentDT.Select("NID = " + keywordItem);
                        if (selectedRows.Length > 0)
                        {
                            DataRow[] existRows = dataTable.Select("NID = " + keywordItem);
                            if (existRows.Length <= 0)
                            {
                                dataTable.ImportRow(selectedRows[0]);
                            }
                        }
                    }
                    // The result table gets the same row filter as the normal view, so unmanaged
                    // rows stay hidden.
                    dataTable.DefaultView.RowFilter = rowFilterString; // "IsManaged = true";
                    ui_dtgPhoto.ItemsSource = new DataGridCollectionView(dataTable.DefaultView);
                }
                else
                {
                    // With no matches, the source table's own view is filtered to NID = -1, which
                    // leaves the grid empty when no row carries that ID. The filter stays on that
                    // view until a later search resets it.
                    currentDT.DefaultView.RowFilter = "NID = -1";
                    ui_dtgPhoto.ItemsSource = new DataGridCollectionView(currentDT.DefaultView);
                }
                ApplyFilter();
            }
        }
        
        private void PART_EditableSearchKeywordTextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The text is copied into the template's search box before focus leaves.
            TextBox searchTextBox = VisualTreeSearch.GetDescendantByName(ui_cbbSearchKeyword, "PART_EditableSearchKeywordTextBox") as TextBox;
            if (searchTextBox != null)
            {
                TextBox textBox = sender as TextBox;
                if (textBox != null)
                {
                    searchTextBox.Text = textBox.Text;
                }
            }

            // A focus loss that directly follows typing is cancelled once by marking it handled,
            // so the opening drop-down doesn't take focus from the text box.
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
        /// Clearing the text runs the empty-keyword search, which restores the full view; the flag
        /// stops that search from opening the drop-down.
        /// </summary>
        public void ClearSearchTagBox()
        {
            _isSearchKeywordText_DropComboBox = false;
            TextBox textBox = ui_cbbSearchKeyword.Template.FindName("PART_EditableSearchKeywordTextBox", ui_cbbSearchKeyword) as TextBox;
            if (textBox != null)
            {
                textBox.Text = "";
            }
            _isSearchKeywordText_DropComboBox = true;
        }

        private void EtbFileName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            EditableTextBlock textBlock = sender as EditableTextBlock;
            if (textBlock == null) return;

            string newValue = e.Text;            
            // Keystrokes containing any character Windows forbids in file names are discarded
            // while a file name is being edited.
            string invalidChars = "\\/:*?\"<>|";
            char[] carray = invalidChars.ToCharArray();
            if (e.Text.IndexOfAny(carray, 0) >= 0)
            {
                e.Handled = true;
            }
        }

        private void Etb_FileName_EditableTextChanging(object sender, RoutedEventArgs e)
        {
            EditableTextBlock textBlock = sender as EditableTextBlock;
            if (textBlock == null) return;

            _isInEditMode = true;
            // The extension is hidden while editing, so only the base name can change: "beach.jpg"
            // shows as "beach".
            textBlock.Text = textBlock.Text.Remove(textBlock.Text.LastIndexOf('.'));
        }

        /// <summary>
        /// Completes a rename. Empty or cancelled input and names with forbidden characters are
        /// rejected, and the old text comes back. Otherwise the file is moved on disk, then the
        /// PHOTO table row and, in a folder playlist, the display row are updated.
        /// </summary>
        private void Etb_FileName_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            _isInEditMode = false;
            EditableTextBlock textBlock = sender as EditableTextBlock;
            if (textBlock == null) return;

			
            DataRow changedRow = MainWnd.PickUpTheRow(sender, PhotoTable);
            PlayListProperty currentPlayList = MainWnd.ui_ucLibraryArea.CurrentSelectedPlayList;

            if (CheckFileExist(changedRow) == false) return;
            
            string columnName = textBlock.Tag.ToString();


            if ((e.NewValue.Length == 0) || (e.Reason == TextChangedResultReason.Canceled))
            {
                textBlock.Text = e.OldValue;
                e.Handled = true;
                return;
            }
            

            string invalidChars = "\\/:*?\"<>|";
            char[] carray = invalidChars.ToCharArray();
            if (e.NewValue.IndexOfAny(carray, 0) >= 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, Res.CMN_MSG_RestrictFileName,
                    Res.CMN_Error, MessageBoxOption.Close);
                textBlock.Text = e.OldValue;
                e.Handled = true;
                return;
            }

            // The old extension is appended again: "sunset" after "beach.jpg" becomes
            // "sunset.jpg". An unchanged result stops here and leaves the file alone.
            e.NewValue = e.NewValue + e.OldValue.Substring(e.OldValue.LastIndexOf('.'));
            if (e.NewValue.Equals(e.OldValue))
            {
                textBlock.Text = e.OldValue;
                e.Handled = true;

                return;
            }
            string oldFilePath = changedRow["FilePath"].ToString();
            // The new path keeps the old folder: "C:\\Pics\\beach.jpg" renamed to "sunset.jpg"
            // becomes "C:\\Pics\\sunset.jpg".
            string resultPath = oldFilePath.Remove(oldFilePath.LastIndexOf('\\') + 1) + e.NewValue;
            
            try
            {
                // A failed move, for example because the target exists or the file is locked,
                // shows the error and restores the old name without changing any data.
                File.Move(oldFilePath, resultPath);
            }
            catch (Exception ex)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, ex.Message, Res.CMN_Error, MessageBoxOption.Close);
                textBlock.Text = e.OldValue;
                e.Handled = true;
                return;
            }

            // A row already registered under the new path is unregistered first, so two rows don't
            // share the FilePath key.
            DataRow existRowInDB = PhotoTable.Rows.Find(resultPath);
            if (existRowInDB != null)
            {
                DeletePhotoFile(existRowInDB["FilePath"].ToString(), true, false, currentPlayList);
            }
            changedRow["FilePath"] = resultPath;
            changedRow["FileName"] = e.NewValue;
            changedRow["Date"] = DateTime.Now.ToString();
            DBManager.Instance.UpdateTable(DBManager._tableEnum.PHOTO, changedRow);

            if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.FOLDER_PLAYLIST)
            {
                // The folder playlist shows its own table, so its row is found by the old path and
                // updated by hand.
                DataRow dataRow = MainWnd.GetCurrentTable(ui_dtgPhoto).Rows.Find(oldFilePath);
                dataRow["FilePath"] = changedRow["FilePath"];
                dataRow["FileName"] = changedRow["FileName"];
                dataRow["Date"] = changedRow["Date"];
            }

            textBlock.Text = e.NewValue;
        }

        private void ui_lbx_Drop(object sender, DragEventArgs e)
        {
            // Drops on the list box are passed to the library area, which adds them to the
            // selected playlist.
            MainWnd.ui_ucLibraryArea.PlayListItem_DropEx(MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayList, e);
        }

        /// <summary>
        /// Each step is dispatched to the owning control's dispatcher so that callers on other
        /// threads can use it. It puts the library area back into its frame, reloads the album and
        /// moves the status text clear of the quick editor.
        /// </summary>
        public void RefreshView()
        {
            ui_frmLibraryArea.Dispatcher.Invoke(DispatcherPriority.Normal,
                new Action(() =>
                {
                    ui_frmLibraryArea.Content = ui_ucLibraryArea;
                }));


            ui_ucLibraryArea.Dispatcher.Invoke(DispatcherPriority.Normal,
               new Action(() =>
               {
                   ui_ucLibraryArea.ViewAlbum();
               }));


            ui_bdrQuickEditor.Dispatcher.Invoke(DispatcherPriority.Normal,
                new Action(() =>
                {
                    if (ui_bdrQuickEditor.Visibility == Visibility.Visible)
                    {
                        double qpWidth = ui_bdrQuickEditor.ActualWidth;
                        // Before layout the editor width reads 0, so 116 is used instead; the
                        // status margin then becomes 116 + 12 = 128.
                        if (qpWidth == 0.0) qpWidth = 116;
                        MainWnd.ui_txtSelectedItemsStatus.Margin = new Thickness(qpWidth + 12, 0, 0, 10);
                    }
                    else
                    {
                        MainWnd.ui_txtSelectedItemsStatus.Margin = new Thickness(6, 0, 0, 10);
                    }
                }));

  

        }

        public void RefreshViewFromTagArea()
        {
            TextBox textBox = ui_cbbSearchKeyword.Template.FindName("PART_EditableSearchKeywordTextBox", ui_cbbSearchKeyword) as TextBox;
            if (textBox == null) return;
            // Re-runs an active search after tags change, without opening the drop-down; an empty
            // box needs no refresh.
            if (!String.IsNullOrEmpty(textBox.Text))
            {
                _isSearchKeywordText_DropComboBox = false;
                SearchKeywordPhotoItem(textBox.Text);
            }
        }

        #endregion

        #region BasicEdit methods
        public void Do_BasicImageEdit(BasicImageEdit basicImageEdit)
        {
            // Edits apply to thumbnail cards only and need a selection. The busy overlay and the
            // control lock are set before the worker starts, which keeps a second click from
            // reaching RunWorkerAsync while it is busy.
            if (_currentFilterType == PhotoVideoFilterTypes.FileName) return;
            if (IsItemSelected() == false) return;
            ui_grdMainAni.Visibility = Visibility.Visible;
            ui_cpnTempAni.WaitMessage = Res.CMN_WaitAMomnet;
            SetControlStatus_WhileImageProcessing(false);

            _bg_BasicEditWorker.RunWorkerAsync(basicImageEdit);
        }

        private void BG_BasicImageEdit_DoWork(object sender, DoWorkEventArgs e)
        {
            BasicImageEdit basicImageEdit = (BasicImageEdit)e.Argument;

            IList selectedItems = null;
            // The selected items are read through the dispatcher, because the grid belongs to the
            // UI thread.
            this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new Action(() =>
                {
                    selectedItems = ui_dtgPhoto.SelectedItems;
                }));

            // Both rotations share RotateImage, which tells them apart by the argument.
            switch (basicImageEdit)
            {
                case BasicImageEdit.RotateClockWise:
                case BasicImageEdit.RotateCounterClockWise:
                    RotateImage(basicImageEdit, selectedItems);
                    break;
                case BasicImageEdit.AutoLevel:
                    AutoLevel(selectedItems);
                    break;
                case BasicImageEdit.Revert:
                    Revert(selectedItems);
                    break;
            }
        }

        private void BG_BasicImageEdit_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after the edit ends: hides the overlay, refreshes the grid so new thumbnails
            // show, updates playlist cover art and re-enables the controls.
            ui_grdMainAni.Visibility = Visibility.Hidden;
            ((DataGridCollectionView)ui_dtgPhoto.ItemsSource).Refresh();
            ui_ucLibraryArea.UpdateAllPlaylistCoverArt();
            SetControlStatus_WhileImageProcessing(true);
        }

        /// <summary>
        /// Rotates the stored thumbnail bytes of each selected photo by 90 degrees, clockwise or
        /// counter-clockwise, and records the rotation per file in _RefineFileManager. The file on
        /// disk isn't changed here. Any other operation returns at once.
        /// </summary>
        public void RotateImage(BasicImageEdit basicImageEdit, IList selectedItems)
        {
            Rotation rotation = Rotation.Rotate0;
            System.Drawing.RotateFlipType drawingRotate = System.Drawing.RotateFlipType.RotateNoneFlipNone;
            if (basicImageEdit == BasicImageEdit.RotateClockWise)
            {
                rotation = Rotation.Rotate90;
                drawingRotate = System.Drawing.RotateFlipType.Rotate90FlipNone;
            }
            else if (basicImageEdit == BasicImageEdit.RotateCounterClockWise)
            {
                rotation = Rotation.Rotate270;
                drawingRotate = System.Drawing.RotateFlipType.Rotate270FlipNone;
            }
            else
            {
                return;
            }

            foreach (DataRow fvo in selectedItems)
            {
                // The row is found in the PHOTO table by path, so edits go to the row that
                // SetDataRowValue updates and saves.
                DataRow item = PhotoTable.Rows.Find(fvo["FilePath"].ToString());
                _RefineFileManager.AddImage(item["FilePath"].ToString(), rotation, item["Image"] as byte[]);

                MemoryStream ms = new MemoryStream((item["image"] as Byte[]), 0, (item["image"] as Byte[]).Length, false, false);



                // The thumbnail is decoded from its stored bytes, rotated in memory and saved
                // again as GIF.
                System.Drawing.Bitmap img = new System.Drawing.Bitmap(ms);

                if (img != null)
                {
                    img.RotateFlip(drawingRotate);

                    System.Drawing.Imaging.ImageFormat pngFormat = System.Drawing.Imaging.ImageFormat.Gif;

                    MemoryStream memo = new MemoryStream();
                    img.Save(memo, pngFormat);
                    byte[] imgRot = memo.GetBuffer();

                    // The new bytes are written on the UI thread, which owns the tables and the
                    // grid.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal,
                        new Action(() =>
                        {
                            SetDataRowValue(item, "image", imgRot);
                        }));

                    memo.Close();
                    memo.Dispose();
                    memo = null;

                    img.Dispose();
                    img = null;
                }

                ms.Close();
                ms.Dispose();
                ms = null;
            }
        }

        /// <summary>
        /// Stretches each colour channel of a photo's thumbnail to the full 0–255 range. Photos
        /// already auto-levelled are skipped. A photo whose pixels can't be processed is logged and
        /// skipped. The result is re-encoded in the original file's format and written back on the
        /// UI thread.
        /// </summary>
        public void AutoLevel(IList selectedItems)
        {
            unsafe
            {
                foreach (DataRow fvo in selectedItems)
                {
                    DataRow item = PhotoTable.Rows.Find(fvo["FilePath"].ToString());

                    //이미 처리한 파일에 대해서는 skip 하자.
                    if (_RefineFileManager.GetRefinedFile(item["FilePath"].ToString()) == null || _RefineFileManager.GetRefinedFile(item["FilePath"].ToString()).IsAutoLevel == false)
                    {
                        // The edit is recorded before processing, together with the thumbnail
                        // bytes.
                        _RefineFileManager.AddImage(item["FilePath"].ToString(), true, item["Image"] as byte[]);

                        #region 여기서부턴 bytes 를 비트맵으로 바꾸고 다시 bytes 로 바꾸는 전처리임
                        //ms 에서 Bitmap 을 만든다
                        MemoryStream ms = new MemoryStream((item["image"] as Byte[]), 0, (item["image"] as Byte[]).Length, false, false);

                        BitmapImage imgSrc = new BitmapImage();
                        imgSrc.BeginInit();
                        imgSrc.StreamSource = ms;
                        imgSrc.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        imgSrc.EndInit();

                        // A frozen bitmap can't change and can be read from any thread.
                        if (imgSrc.CanFreeze) imgSrc.Freeze();
                        #endregion

                        #region
                        BitmapSource converted = null;

                        try
                        {
                            WriteableBitmap wSrc = new WriteableBitmap(imgSrc);

                            // stride = 한행에 들어가는 바이트 수
                            // buffer's size = stide * pixelHeight(폭)
                            byte[] arrayImage = new byte[(System.Math.Max((int)(wSrc.Format.BitsPerPixel / 8), 1)) * imgSrc.PixelWidth * imgSrc.PixelHeight];
                            wSrc.CopyPixels(arrayImage, imgSrc.PixelWidth * System.Math.Max((int)(wSrc.Format.BitsPerPixel / 8), 1), 0);

                            // Minimums start at 255 and maximums at 0, so the first pixel sets
                            // both for each channel.
                            int[] minValues = new int[System.Math.Max((int)(wSrc.Format.BitsPerPixel / 8), 1)];
                            for (int i = 0; i < System.Math.Max((int)(wSrc.Format.BitsPerPixel / 8), 1); ++i) minValues[i] = 255;

                            int[] maxValues = new int[System.Math.Max((int)(wSrc.Format.BitsPerPixel / 8), 1)];
                            for (int i = 0; i < System.Math.Max((int)(wSrc.Format.BitsPerPixel / 8), 1); ++i) maxValues[i] = 0;

                            // The first pass finds each channel's darkest and brightest value over
                            // all pixels.
                            for (int i = 0; i < arrayImage.Length; i = i + System.Math.Max((int)(wSrc.Format.BitsPerPixel / 8), 1))
                            {
                                for (int j = 0; j < System.Math.Max((int)(wSrc.Format.BitsPerPixel / 8), 1); ++j)
                                {
                                    if (arrayImage[i + j] < minValues[j])
                                        minValues[j] = arrayImage[i + j];

                                    if (arrayImage[i + j] > maxValues[j])
                                        maxValues[j] = arrayImage[i + j];
                                }
                            }

                            // The second pass maps v to (v - min) × 255 / (max - min). With min 50
                            // and max 200, 125 becomes 127.5, which is stored as 127. A flat
                            // channel (max equal to min) is left as it is, and results are clamped
                            // to 0–255.
                            for (int i = 0; i < arrayImage.Length; i = i + System.Math.Max((int)(wSrc.Format.BitsPerPixel / 8), 1))
                            {
                                for (int j = 0; j < System.Math.Max((int)(wSrc.Format.BitsPerPixel / 8), 1); ++j)
                                {
                                    double value = (double)((Int32)arrayImage[i + j]);
                                    if ((maxValues[j] - minValues[j]) > 0)
                                        value = (value - (double)((Int32)minValues[j])) * 255.0d / (double)((Int32)maxValues[j] - (Int32)minValues[j]);

                                    value = System.Math.Min(System.Math.Max(0, value), 255);
                                    arrayImage[i + j] = (byte)value;
                                }
                            }

                            // The stretched bytes go back into the writeable bitmap using the same
                            // stride they were read with.
                            wSrc.WritePixels(new Int32Rect(0, 0, wSrc.PixelWidth, wSrc.PixelHeight), arrayImage, (imgSrc.PixelWidth * System.Math.Max((int)(wSrc.Format.BitsPerPixel / 8), 1)), 0);

                            converted = wSrc;
                        }
                        catch (Exception ex)
                        {
                            System.Console.WriteLine(ex);
                            continue;
                        }

                        #endregion

                        System.Drawing.Bitmap img = null;
                        {
                            int width = (Int32)converted.PixelWidth;
                            int height = (Int32)converted.PixelHeight;
                            // Bytes per pixel are rounded up from bits: 24 bits gives 3 and 32
                            // gives 4. Widths such as 100 at 4 bytes give a stride of 400, which
                            // is already a multiple of 4.
                            int bytesPerPixel = (converted.Format.BitsPerPixel + 7) / 8;
                            int stride = width * bytesPerPixel;
                            if (stride % 4 != 0) // 32비트 단위로 정렬
                                stride *= 4;
                            byte[] imageData = new byte[height * stride];
                            converted.CopyPixels(imageData, stride, 0);

                            // The Bitmap wraps the pinned array without copying it, so a copy is
                            // made while the array is still pinned.
                            fixed (byte* p = imageData)
                            {
                                System.IntPtr iptr = new System.IntPtr(p);
                                using (System.Drawing.Bitmap pinnedImg = new System.Drawing.Bitmap(width, height, stride, System.Drawing.Imaging.PixelFormat.Format32bppRgb, iptr))
                                {
                                    img = new System.Drawing.Bitmap(pinnedImg);
                                }
                            }
                        }

                        if (img != null)
                        {
                            System.Drawing.Imaging.ImageFormat pngFormat;
                            // The original file's own format is read so that the thumbnail is
                            // saved in the same format as the photo.
                            using (System.Drawing.Image srcImg = System.Drawing.Image.FromFile(item["FilePath"].ToString()))
                            {
                                pngFormat = srcImg.RawFormat;
                            }
                            // A new bitmap is created from a GDI handle of the levelled image and
                            // encoded into the stream.
                            System.Drawing.Bitmap img2 = System.Drawing.Image.FromHbitmap(img.GetHbitmap());
                            MemoryStream memo = new MemoryStream();
                            img2.Save(memo, pngFormat);
                            byte[] imgRot = memo.GetBuffer();

                            this.Dispatcher.Invoke(DispatcherPriority.Normal,
                                new Action(() =>
                                {
                                    SetDataRowValue(item, "image", imgRot);
                                }));


                            memo.Close();
                            memo.Dispose();
                            img2.Dispose();
                        }

                        ms.Close();
                        ms.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Restores the thumbnails of selected photos that have recorded edits, by re-reading each
        /// file from disk and storing it in its own format; the photo's record in
        /// _RefineFileManager is removed. Returns at once when no edits exist.
        /// </summary>
        public void Revert(IList selectedItems)
        {
            if (_RefineFileManager.GetRefineImageCount() == 0)
                return;

            foreach (DataRow fvo in selectedItems)
            {
                DataRow item = PhotoTable.Rows.Find(fvo["FilePath"].ToString());


                if (_RefineFileManager.GetRefinedFile(item["FilePath"].ToString()) != null)
                {
                    _RefineFileManager.RemoveImage(item["FilePath"].ToString());


                    System.Drawing.Image img = System.Drawing.Image.FromFile(item["FilePath"].ToString());
                    System.Drawing.Imaging.ImageFormat pngFormat = img.RawFormat;

                    MemoryStream memo = new MemoryStream();
                    img.Save(memo, pngFormat);
                    byte[] imgRot = memo.GetBuffer();

                    this.Dispatcher.Invoke(DispatcherPriority.Normal,
                        new Action(() =>
                        {
                            SetDataRowValue(item, "image", imgRot);
                        }));

                    memo.Close();
                    memo.Dispose();
                    img.Dispose();
                    img = null;
                }
            }
        }

        private void ui_btnOpenDeviceBrowser_Click(object sender, RoutedEventArgs e)
        {
            // The menu is created on first use and emptied after that. The main window fills it
            // with device entries, and it opens at once.
            if (ui_btnOpenDeviceBrowser.ContextMenu == null)
            {
                ui_btnOpenDeviceBrowser.ContextMenu = new ContextMenu();
            }
            else
            {
                ui_btnOpenDeviceBrowser.ContextMenu.Items.Clear();
            }
            MainWnd.GetOpenDeviceMenuItems(ui_btnOpenDeviceBrowser.ContextMenu);
            ui_btnOpenDeviceBrowser.ContextMenu.IsOpen = true;
        }
        #endregion

        private void ui_bdrQuickEditor_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // While the quick editor is shown, the status text starts after it (the measured width
            // + 12, or 128 before layout); otherwise it sits at the left edge.
            if ((bool)e.NewValue)
            {
                double qpWidth = ui_bdrQuickEditor.ActualWidth;
                if (qpWidth == 0.0) qpWidth = 116;
                MainWnd.ui_txtSelectedItemsStatus.Margin = new Thickness(qpWidth + 12, 0, 0, 10);
            }
            else
            {
                MainWnd.ui_txtSelectedItemsStatus.Margin = new Thickness(6, 0, 0, 10);
            }
        }

        /// <summary>
        /// Choosing Day, Month or Year sets both the active mode and the remembered date mode,
        /// applies the grouping and checks the date button. An item without a Tag is ignored.
        /// </summary>
        private void ui_cbbDateItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cbb = sender as ComboBox;
            if (cbb != null)
            {
                ComboBoxItem cbbi = cbb.SelectedItem as ComboBoxItem;
                if (cbbi != null && cbbi.Tag != null)
                {
                    string groupByCategory = cbbi.Tag.ToString();

                    if (groupByCategory.Equals("Day"))
                    {
                        _currentFilterType = PhotoVideoFilterTypes.Day;
                        _currentDateFilterType = PhotoVideoFilterTypes.Day;
                    }
                    else if (groupByCategory.Equals("Month"))
                    {
                        _currentFilterType = PhotoVideoFilterTypes.Month;
                        _currentDateFilterType = PhotoVideoFilterTypes.Month;
                    }
                    else if (groupByCategory.Equals("Year"))
                    {
                        _currentFilterType = PhotoVideoFilterTypes.Year;
                        _currentDateFilterType = PhotoVideoFilterTypes.Year;
                    }

                    ApplyFilter();

                    ui_btnDay.IsChecked = true;
                }
            }
        }
        
    }
}
