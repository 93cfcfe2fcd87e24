/*
 * Sets up and drives the music view of a WPF contents manager. Construction wires XAML converters,
 * the thumbnail slider, tip texts, drag-and-drop advisors and a genre artwork menu. Three cover
 * collections (album, artist, genre) are built for the selected playlist and cached in fields. The
 * checked radio button decides which one is bound to both the horizontal cover-flow list and the
 * wrap list, so the two share one default collection view. The track list is sorted by mapping a
 * clicked header's localized text to a row property, and the last header and direction are kept
 * both here and on the current playlist so the sort can be redrawn. A guide panel replaces the
 * registered-content grid when no managed music rows exist, and helpers copy database row columns
 * into music records.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using Xceed.Wpf.DataGrid;
using DataRow = System.Data.DataRow;
using CMN = CalleVex.Common;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// MusicManager.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MusicManagerEx : UserControl
    {
        #region local member variable

        private bool isrichinfoAreaShow = true;

        #endregion

        #region member
        
        
        /// <summary>
        /// Parent menu item added to the cover wrap view's context menu by InitControls. It holds
        /// the change and reset genre artwork items as its children.
        /// </summary>
        public MenuItem mi_GenreMenu = new MenuItem();
        public MenuItem mi_ChangeGenreArtwork = new MenuItem();
        public MenuItem mi_ResetGenreArtwork = new MenuItem();

        #endregion

        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="parentWindow">상위 윈도우 핸들.</param>
        public MusicManagerEx(ContentsManagerMainWindow parentWindow)
        {
            // MainWnd must be set before InitControls runs, because InitControls hands it to the
            // playing-icon and thumbnail play-button converters and reads its update flag.
            MainWnd = parentWindow;

            InitializeComponent();

            // InitControls runs after InitializeComponent because it looks up XAML resources and
            // named controls, which only exist once the markup is loaded.
            InitControls();

            _FileManager = ContentsManagerData.FileInfoManager;
            MainWnd.IsMusicUpdateRunning = false;
            DragDropStatus = DragDropStausType.NoDragging;
            _isRichInfoClose = true;
            this.ToggleInfoArea(true);
        }

        /// <summary>
        /// ViewMode를 초기화한다
        /// </summary>
        public void ClearViewMode()
        {
            // With all four cleared, BindCoverViewData matches no branch and leaves both cover
            // lists bound to whatever they already had.
            ui_rdbTrack.IsChecked = false;
            ui_rdbAlbum.IsChecked = false;
            ui_rdbArtist.IsChecked = false;
            ui_rdbGenre.IsChecked = false;
        }

        /// <summary>
        /// 뮤직 업데이트를 중지하고 업데이트 쓰레드가 완전히 중지될 때까지 대기한다.
        /// 프로그램 종료시 안전하게 프로그램을 종료하기 위하여 메인 핸들러에서 호출한다.
        /// </summary>
        public void MusicUpdateStop()
        {
            // The stop flag is set first so the loader can see it, then Join blocks the caller
            // until that thread has ended. Nothing happens when no loader was ever created.
            if (_AMGLoder != null)
            {
                _AMGLoder.IsStop = true;
                _AMGLoder.Join();
            }
            
        }

        /// <summary>
        /// 현재 레이아웃 정보 (Cover의 보기 유형, LibraryArea 등)을 Registry에 Save 한다
        /// </summary>
        public void SaveCurrentLayoutInfo2Registry()
        {
            // Stores the cover view type under its enum name. The track list manager then writes
            // its visible columns and is dropped, so a second call saves only the cover type.
            SetInfo2Registry(_COVERVIEW_TYPE, CurrentSelectedCoverViewType.ToString());
            if (_trackListContextManager != null)
            {
                _trackListContextManager.SetVisibleColumn2Reg();
                _trackListContextManager = null;
            }
        }

        /// <summary>
        /// 가이드 영역을 Toggle 한다.
        /// </summary>
        public void ToggleInfoGuide()
        {
            // Flips each panel on its own. If both start in the same state they stay equal, unlike
            // ShowInfoGuide and HideInfoGuide, which act only on the paired state.
            ui_ucNoRegistered.Visibility = ui_ucNoRegistered.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            ui_grdRegistered.Visibility = ui_grdRegistered.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        private void ShowInfoGuide()
        {
            // Acts only when the registered grid is showing and the guide is hidden. Repeated
            // calls therefore do nothing, and the no-music text is pushed to the info area once
            // per switch.
            if (this.ui_ucNoRegistered.Visibility == Visibility.Collapsed && this.ui_grdRegistered.Visibility == Visibility.Visible)
            {
                this.ui_ucNoRegistered.Visibility = Visibility.Visible;
                this.ui_grdRegistered.Visibility = Visibility.Collapsed;
                ui_ucInfoArea.ShowInfoGuide(Res.CTM_NoMusicInformation);
            }
        }

        private void HideInfoGuide()
        {
            // Mirror of ShowInfoGuide: switches back only when exactly the guide is visible, and
            // leaves any other visibility combination alone.
            if (this.ui_ucNoRegistered.Visibility == Visibility.Visible && this.ui_grdRegistered.Visibility == Visibility.Collapsed)
            {
                this.ui_ucNoRegistered.Visibility = Visibility.Collapsed;
                this.ui_grdRegistered.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 해당 뷰에 음원 파일 컨텐츠가 하나도 없을 때 코치마크를 뿌린다.
        /// </summary>
        public void ShowInfoGuideWhenNoMusicExist()
        {
            // When AllMusic is null, neither panel is touched. Otherwise the filter keeps rows
            // whose IsManaged column is true: 3 such rows hide the guide, while 0 rows show it
            // even if unmanaged rows exist.
            if (AllMusic != null)
            {
                if (AllMusic.Select("IsManaged = true").Length > 0)
                {
                    this.HideInfoGuide();
                }
                else
                {
                    ShowInfoGuide();
                }
            }
        }

        /// <summary>
        /// Add 버튼을 클릭하면, Music 을 추가한다.
        /// </summary>
        private void ui_btnAdd_Click(object sender, RoutedEventArgs e)
        {
            AddMusic();
        }

        /// <summary>
        /// Music 을 추가한다.
        /// </summary>
        public void AddMusic()
        {
            // A null or empty result, when nothing was picked, skips the import entirely.
            string[] filesToAdd = DialogHelper.ShowOpenFileDialog(this, EMediaType.Audios);
            if (filesToAdd != null && filesToAdd.Length > 0)
            {
                // -1 is passed when the selected library entry is not a user playlist. For a user
                // playlist its DBLinkID is passed instead, and the playlist object itself is
                // passed as well.
                int playListID = -1;
                if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.User)
                    playListID = ui_ucLibraryArea.CurrentSelectedPlayList.DBLinkID;

                MainWnd.AddFiles(filesToAdd, EMediaType.Audios, playListID, ui_ucLibraryArea.CurrentSelectedPlayList, true);
            }
        }

        /// <summary>
        /// 컨트롤을 초기화 한다.
        /// </summary>
        void InitControls()
        {
            // The converters and the album description control are XAML resources. Each gets a
            // back-reference to the main window or to this control so it can reach them when it
            // runs.
            PlayingIconConverter _playingIconConverter = this.FindResource("playingIconConverter") as PlayingIconConverter;
            ToggleThumbnailPlayBtnConverter _toggleThumbnailPlayBtnConverter = this.FindResource("toggleThumbnailPlayBtnConverter") as ToggleThumbnailPlayBtnConverter;
            ArrangeAlbumDescriptionControl _arrangeAlbumDescriptionControl = this.FindResource("arrangeAlbumDescriptionControl") as ArrangeAlbumDescriptionControl;
            _toggleThumbnailPlayBtnConverter.MainWnd = MainWnd;
            _playingIconConverter.MainWnd = MainWnd;
            _arrangeAlbumDescriptionControl.MusicManagerWnd = this;
            NoTitleConverter _notTitlceConverter = this.FindResource("noTitleConverter") as NoTitleConverter;
            _notTitlceConverter.musicMgrWnd = this;
            NoArtistConverter _noArtistConverter = this.FindResource("noArtistConverter") as NoArtistConverter;
            _noArtistConverter.musicMgrWnd = this;

            
            // 슬라이더 값 초기화
            long thumbSize = RegistryManager.GetThumbnailSliderValue(EContentsType.Music);
            // A negative stored size means no value was saved. The slider then starts at the
            // midpoint of its range, so Minimum 50 and Maximum 250 give 150.
            if (thumbSize < 0)
            {
                this.ui_sldThumbnail.Value = (this.ui_sldThumbnail.Maximum + this.ui_sldThumbnail.Minimum) / 2;
                RegistryManager.SetThumbnailSliderValue(EContentsType.Thumbnail, (long)this.ui_sldThumbnail.Value);
            }
            else
            {
                this.ui_sldThumbnail.Value = thumbSize;
            }
            // Tiles are sized from the slider value: 150 gives items 165 wide and 225 high. The
            // search returns null when the panel is not in the visual tree yet, and sizing is then
            // skipped.
            VirtualizingTilePanel vtp = VisualTreeSearch.GetDescendantByType(this.ui_lbxCoverWrapView, typeof(VirtualizingTilePanel)) as VirtualizingTilePanel;
            if (vtp != null)
            {
                vtp.ItemWidth = ui_sldThumbnail.Value + 15;
                vtp.ItemHeight = ui_sldThumbnail.Value + 75;
            }

            this.ui_btnAdd.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_AddMusic);
            this.ui_btnAdd.SetValue(TipGuideManager.TipGuideDescriptionProperty, Res.CTM_TT_ImportMusic2);

            // Each description joins two resource strings with a newline, so the tip shows them on
            // separate lines under the subject text.
            string sliderTipDescription = Res.CTM_TT_ControlThumbnailSize2 + "\n" + Res.CTM_TT_ControlThumbnailSize3;
            this.ui_sldThumbnail.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_ControlThumbnailSize1);
            this.ui_sldThumbnail.SetValue(TipGuideManager.TipGuideDescriptionProperty, sliderTipDescription);

            string burningCDTipDescription = Res.CTM_TT_BurningDiscMusic2 + "\n" + Res.CTM_TT_BurningDiscMusic3;
            this.ui_btnCDBurning.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_BurningDiscMusic1);
            this.ui_btnCDBurning.SetValue(TipGuideManager.TipGuideDescriptionProperty, burningCDTipDescription);

            this.ui_btnExportTo.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_ExportDeviceMusic1);
            this.ui_btnExportTo.SetValue(TipGuideManager.TipGuideDescriptionProperty, Res.CTM_TT_ExportDeviceMusic2);

            // Horizon List 관련
            VirtualizingCoverFlowPanel vcfp = VisualTreeSearch.GetDescendantByType(this.ui_lbxCoverHorizontalView, typeof(VirtualizingCoverFlowPanel)) as VirtualizingCoverFlowPanel;
            // Links the cover-flow panel to the separate horizontal scroll bar, whose Maximum is
            // later set by UpdateCoverflowHorizontalScrollBarInfo.
            vcfp.AttachedHorizontalScrollBar = ui_scbHorizontalView;

            // One drop advisor is shared by the track list, the wrap view and the empty-library
            // guide, so a drop on any of them is handled alike. It accepts list, music manager and
            // music player formats and audio media, and is told the playlist selected at this
            // moment.
            _listDragTargetAdvisor = new XceedGridDropTargetAdvisor() { SupportedFormats = "ListFormat,MusicManager,MusicPlayer", MediaFormats = "Audio" };
            this.ui_lsvMusicList.SetValue(DragDropManager.DropTargetProperty, _listDragTargetAdvisor);
            this.ui_lbxCoverWrapView.SetValue(DragDropManager.DropTargetProperty, _listDragTargetAdvisor);
            this.ui_ucNoRegistered.SetValue(DragDropManager.DropTargetProperty, _listDragTargetAdvisor);
            this._listDragTargetAdvisor.PlayListInfo = ui_ucLibraryArea.CurrentSelectedPlayList;

            _listDragSourceAdvisor = this.FindResource("sourceAdvisor1") as XceedGridDragSourceAdvisor;
            _listDragSourceAdvisor.IsMusicUpdateRunning = MainWnd.IsMusicUpdateRunning;

            AttachTableRowChangedEvents();

            // Builds the genre artwork submenu: a change item and an undo item under one parent,
            // each wired to its own click handler.
            mi_GenreMenu.Header = CMN.Resources.Res.CTM_GenreImage;
            mi_ChangeGenreArtwork.Header = CMN.Resources.Res.ASW_Change;
            mi_ResetGenreArtwork.Header = CMN.Resources.Res.CTM_UndoImage;
            mi_GenreMenu.Items.Add(mi_ChangeGenreArtwork);
            mi_GenreMenu.Items.Add(mi_ResetGenreArtwork);
            mi_ChangeGenreArtwork.Click += ui_changeGenreImageMenuClick;
            mi_ResetGenreArtwork.Click += ui_revertGenreImageMenuClick;
            // The genre item sits in the cover wrap view's menu, where AddDynamicListViewContextMenuItem
            // finds it by its header and shows it while the genre covers are shown.
            mi_GenreMenu.Visibility = Visibility.Collapsed;
            ui_lbxCoverWrapView.ContextMenu.Items.Add(mi_GenreMenu);
        }

        /// <summary>
        /// Cover 뷰에 해당하는 itemsSource 를 찾아서 Binding 시킨다.
        /// 위(horizon) 혹은 아래(wrap)의 Cover View에서 동시 진출하도록 하기 위해 공통 데이터 사용한다.
        /// </summary>
        /// <param name="requeryDB">DB 를 직접 쿼리할지 여부.</param>
        public void InitializeCoverViewData(bool requeryDB)
        {
            // Each cover collection is rebuilt for the selected playlist only when it is missing
            // or requeryDB is true. Otherwise the cached collection is kept, even if the selected
            // playlist has changed since it was built.
            PlayListProperty pList = ui_ucLibraryArea.CurrentSelectedPlayList;
            if (_albumCoverViewItems == null || requeryDB)
            {
                if (_albumCoverViewItems != null)
                {
                    // Detaches this control's CollectionChanged handler before dropping the old
                    // collection, so the discarded collection no longer calls back into this
                    // control.
                    _albumCoverViewItems.CollectionChanged -= this.CoverViewItems_CollectionChanged;
                    _albumCoverViewItems = null;
                }
                _albumCoverViewItems = GenerateCoverViewItems(MusicCoverViewType.Album, pList);
            }

            if (_artistCoverViewItems == null || requeryDB)
            {
                if (_artistCoverViewItems != null)
                {
                    _artistCoverViewItems.CollectionChanged -= this.CoverViewItems_CollectionChanged;
                    _artistCoverViewItems = null;
                }
                _artistCoverViewItems = GenerateCoverViewItems(MusicCoverViewType.Artist, pList);
            }

            if (_genreCoverViewItems == null || requeryDB)
            {
                if (_genreCoverViewItems != null)
                {
                    _genreCoverViewItems.CollectionChanged -= this.CoverViewItems_CollectionChanged;
                    _genreCoverViewItems = null;
                }
                _genreCoverViewItems = GenerateCoverViewItems(MusicCoverViewType.Genre, pList);
            }
        }
                
        /// <summary>
        /// DB 를 가져와서 CoverView 를 채운다.
        /// </summary>
        public void BindCoverViewData(bool requeryDB, bool bInit)
        {
            // When bInit is false, nothing is rebuilt and the cached collections, or those the
            // item properties produce, are used. The checked radio button selects one collection;
            // with none checked, nothing is rebound.
            ObservableCollection<CoverViewItem> obCoverViewItems = null;
            if (bInit)
            {
                InitializeCoverViewData(requeryDB);
            }
            if (ui_rdbAlbum.IsChecked == true)
            {
                obCoverViewItems = AlbumCoverViewItems;
            }
            else if (ui_rdbArtist.IsChecked == true)
            {
                obCoverViewItems = ArtistCoverViewItems;
            }
            else if (ui_rdbGenre.IsChecked == true)
            {
                obCoverViewItems = GenreCoverViewItems;
            }
            if (obCoverViewItems != null)
            {
                // Both cover lists get the same collection, so WPF gives them the same default
                // view and the CoverName sort added below applies to both.
                this.ui_lbxCoverHorizontalView.ItemsSource = obCoverViewItems;
                this.ui_lbxCoverWrapView.ItemsSource = obCoverViewItems;
                ICollectionView dataView = CollectionViewSource.GetDefaultView(this.ui_lbxCoverWrapView.ItemsSource);
                dataView.SortDescriptions.Add(new SortDescription("CoverName", ListSortDirection.Ascending));
                UpdateCoverflowHorizontalScrollBarInfo(obCoverViewItems);
            }
        }

        public void BindCoverViewData(bool requeryDB)
        {
            // Shorthand that always runs the cache step (bInit true) and requeries the database
            // only when asked.
            this.BindCoverViewData(requeryDB, bInit: true);
        }


        private void UpdateCoverflowHorizontalScrollBarInfo(ObservableCollection<CoverViewItem> coverViewItems)
        {
            // Updates the bar only when the given collection is the cached one for the cover type
            // now selected; any other collection leaves the bar alone. Maximum is the last index,
            // so 12 covers give 0 to 11 and an empty collection gives -1.
            if ((CurrentSelectedCoverViewType == SelectedCoverViewType.Album && ReferenceEquals(this._albumCoverViewItems, coverViewItems))
                || (CurrentSelectedCoverViewType == SelectedCoverViewType.Artist && ReferenceEquals(this._artistCoverViewItems, coverViewItems))
                || (CurrentSelectedCoverViewType == SelectedCoverViewType.Genre && ReferenceEquals(this._genreCoverViewItems, coverViewItems)))
            {
                this.ui_scbHorizontalView.Maximum = coverViewItems.Count - 1;
            }
        }

        #region EventHandler

        #region Valuechanged

        /// <summary>
        /// 스크롤바 값이 변경되면 Cover 데이터에 연동 시킨다.
        /// </summary>
        private void ui_scbHorizontalView_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
                        
        #endregion

        #endregion

        /// <summary>
        /// 리스트 뷰의 뷰정보를 Refresh 하여 새로고침 한다.
        /// </summary>
        public void RefreshMusicListCollectionView()
        {
            if (ui_lsvMusicList != null)
            {
                // Only a BindingListCollectionView is refreshed, which is the view WPF creates for
                // IBindingList sources such as a DataView. Other item sources are left as they
                // are.
                BindingListCollectionView dataView = CollectionViewSource.GetDefaultView(ui_lsvMusicList.ItemsSource) as BindingListCollectionView;
                if (dataView != null)
                {
                    // If a refresh fails with either of these two exceptions, the failure is
                    // swallowed and the list keeps showing its previous contents.
                    try
                    {
                        dataView.Refresh();
                    }
                    catch (System.InvalidOperationException)
                    {
                    }
                    catch (System.NullReferenceException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// WrapView 의 정보를 Refresh 하여 새로고침 한다.
        /// </summary>
        public void RefreshWrapViewListCollectionView()
        {            
            if (ui_lbxCoverWrapView != null)
            {
                // Takes the generic ICollectionView, so any item source is refreshed. Because the
                // view is shared, this also re-applies its sort for the horizontal list.
                ICollectionView dataView = CollectionViewSource.GetDefaultView(ui_lbxCoverWrapView.ItemsSource);
                if (dataView != null)
                {
                    dataView.Refresh();
                }
            }
        }
        
        /// <summary>
        /// MusicMgr 의 하단 Cover 화면을 WrapView 와 HorizonView 사이를 전환한다.
        /// </summary>
        public void ChangeCoverView()
        {
            // Toggles both areas on their own, so they stay opposite only if they were opposite
            // beforehand.
            ui_grdCoverHorizontalView.Visibility = (ui_grdCoverHorizontalView.Visibility == Visibility.Visible)? Visibility.Collapsed : Visibility.Visible;
            ui_lbxCoverWrapView.Visibility = (ui_lbxCoverWrapView.Visibility == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// coverView 를 HorizonView로 변경한다.
        /// </summary>
        public void ChangeToHorizonCoverView()
        {
            ui_grdCoverHorizontalView.Visibility = Visibility.Visible;
            ui_lbxCoverWrapView.Visibility = Visibility.Collapsed;
            // The previous button is enabled only in horizontal mode; ChangeToWrapCoverView
            // disables it again.
            ui_btnPrevious.IsEnabled = true;

            //이미지 보여주기
            ui_lbxCoverHorizontalView.Items.Refresh();
            ui_lsvMusicList.Items.Refresh();
        }

        /// <summary>
        /// coverView 를 WrapView로 변경한다.
        /// </summary>
        public void ChangeToWrapCoverView()
        {
            ui_grdCoverHorizontalView.Visibility = Visibility.Collapsed;
            ui_lbxCoverWrapView.Visibility = Visibility.Visible;
            ui_btnPrevious.IsEnabled = false;

            //이미지 보여주기
            ui_lbxCoverWrapView.Items.Refresh();
        }


        #region Scroll Bar
        /// <summary>
        /// 좌측으로 스크롤을 한다.
        /// </summary>
        private void ui_btnLeft_Click(object sender, RoutedEventArgs e)
        {
            // Finds the horizontal ScrollBar inside the cover-flow list's visual tree by its
            // Orientation, then runs the standard LineLeft command on it to scroll one step. The
            // right button does the same with LineRight.
            ScrollBar VertHScrollbar = VisualTreeSearch.GetDescendantByType(
                                ui_lbxCoverHorizontalView, typeof(ScrollBar), "Orientation",
                                Orientation.Horizontal) as ScrollBar;
            ScrollBar.LineLeftCommand.Execute(null, VertHScrollbar);
        }

        /// <summary>
        /// 우측으로 스크롤을 한다.
        /// </summary>
        private void ui_btnRight_Click(object sender, RoutedEventArgs e)
        {
            ScrollBar VertHScrollbar = VisualTreeSearch.GetDescendantByType(
                                ui_lbxCoverHorizontalView, typeof(ScrollBar), "Orientation",
                                Orientation.Horizontal) as ScrollBar;
            ScrollBar.LineRightCommand.Execute(null, VertHScrollbar);
        }
        #endregion






        #region RegisterPanel

        /// <summary>
        /// 등록 여부
        /// </summary>
        public bool IsRegistered
        {
            // CLR wrapper over the IsRegisteredProperty dependency property. Reads and writes go
            // through GetValue and SetValue, so bindings and the change callback see them.
            get { return (bool)GetValue(IsRegisteredProperty); }
            set { SetValue(IsRegisteredProperty, value); }
        }

        private static void IsRegisteredChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Sort / Coloring        

        /// <summary>
        /// 리스트뷰 컬럼의 이름을 클릭하면 색인과 정렬을 수행한다.
        /// </summary>
        private void ui_lsvMusicList_ColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            ListSortDirection direction = ListSortDirection.Ascending;

            if (headerClicked != null)
            {
                // The padding header fills the space to the right of the last column and has no
                // column of its own, so clicks on it are ignored.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    // A new header starts ascending, and clicking the same header again flips the
                    // direction. Clicking Title three times gives ascending, then descending, then
                    // ascending.
                    if (headerClicked != _lastHeaderClicked)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    else
                    {
                        if (_lastDirection == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                        }
                    }

                    // 음원의 경우 가사의 경우 Header 값이 아닌 ColumnName(CMN_Lyrics) 값으로 정렬해야 함. ColumnName 이 1인 컬럼의 경우 Lyrics를 의미
                    string strHeaderContent = headerClicked.Content == null ? null : headerClicked.Content.ToString();
                    string strColumnIndex = CustomListViewColumn.GetColumnIndex(headerClicked.Column);
                    // A header without text is ignored unless its column index is "1". Index "0"
                    // is rejected just below, even when it has text.
                    if (strHeaderContent == null && strColumnIndex.CompareTo("1") != 0)
                    {
                        return;
                    }
                    if (CustomListViewColumn.GetColumnIndex(headerClicked.Column) == "1")
                    {
                        strHeaderContent = Res.CMN_Lyrics;
                    }
                    else if (CustomListViewColumn.GetColumnIndex(headerClicked.Column) == "0")
                    {
                        return;
                    }
                    // The label text, not the column, chooses the sort property, so Sort must
                    // recognize the localized label for anything to happen.
                    this.Sort(strHeaderContent, direction);

                    // Add Arrow to sort Direction
                    if (direction == ListSortDirection.Ascending)
                    {
                        // The arrow template marks the sorted column. The previous column's
                        // template is cleared below so only one arrow shows.
                        headerClicked.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Remove arrow from previously sorted header 
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;

                    // The playlist keeps the header and direction so DrawCurrentLastSortColumn can
                    // tell whether this view has drifted from it.
                    ui_ucLibraryArea.CurrentSelectedPlayList.LastSortColumn = headerClicked;
                    ui_ucLibraryArea.CurrentSelectedPlayList.LastSortDirection = direction;
                }
            }
        }

        // 이전에 정렬된 column 에 대해 정렬을 그려준다.
        public void DrawCurrentLastSortColumn()
        {
            try
            {
                if (_lastHeaderClicked != null)
                {
                    // Re-sorts only when the playlist's remembered header or direction differs
                    // from the last one used here, then copies the last one back so the two match
                    // again.
                    ListSortDirection lastViewStateSortDirection = ui_ucLibraryArea.CurrentSelectedPlayList.LastSortDirection;

                    if (ui_ucLibraryArea.CurrentSelectedPlayList.LastSortColumn != _lastHeaderClicked ||
                        _lastDirection != lastViewStateSortDirection)
                    {
                        // Sorts by the column's Header when it is a string, or by the lyrics label
                        // for index "1". Other headers are not sorted here but are still recorded
                        // on the playlist.
                        string sortBy = _lastHeaderClicked.Column.Header as string;
                        if (CustomListViewColumn.GetColumnIndex(_lastHeaderClicked.Column) == "1")
                        {
                            sortBy = Res.CMN_Lyrics;
                        }

                        if (sortBy != null)
                        {
                            Sort(sortBy, _lastDirection);
                        }
                        ui_ucLibraryArea.CurrentSelectedPlayList.LastSortColumn = _lastHeaderClicked;
                        ui_ucLibraryArea.CurrentSelectedPlayList.LastSortDirection = _lastDirection;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged, and the current sort and the playlist's remembered values
                // are left as they were.
                OBRARENLogger.Log("DrawCurrentLastSortColumn() error = " + ex.Message);
            }
        }

        /// <summary>
        /// 컬럼을 이용해 리스트뷰를 정렬한다.
        /// </summary>
        /// <param name="sortBy">정렬에 사용할 컬럼.</param>
        /// <param name="direction">정렬 방향.</param>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            // Sorts DataGrid - uses CollectionView SortDescriptions
            string strPropertyPathName = sortBy;
            // Maps a localized header label to the bound row property. For example, the duration
            // label sorts by PlayLength and the date-modified label by Date. A label not in the
            // list maps to an empty path, and the view keeps its current sort.
            if (strPropertyPathName == null) { return; }
            if (sortBy == Res.CMN_Lyrics)              
            {     
                strPropertyPathName = "HasLyrics";
            }
            else if (sortBy == Res.CMN_Title)  
            {     
                strPropertyPathName = "Title";
            }
            else if (sortBy == Res.CMN_Duration)
            {
                strPropertyPathName = "PlayLength";
            }
            else if (sortBy == Res.CTM_MusicArtist)
            {     
                strPropertyPathName = "Artist";
            }
            else if (sortBy == Res.CMN_Composer) 
            {
                strPropertyPathName = "Composer";
            }
            else if (sortBy == Res.CMN_Albumn)
            {     
                strPropertyPathName = "Album";
            }
            else if (sortBy == Res.CTM_AlbumArtist)
            {     
                strPropertyPathName = "AlbumArtist";
            }
            else if (sortBy == Res.CTM_DiscNo)     
            {     
                strPropertyPathName = "DiscNo";     
            }
            else if (sortBy == Res.CMN_TrackNo)    
            {
                strPropertyPathName = "TrackNo";
            }
            else if (sortBy == Res.CTM_PublishYear)
            {     
                strPropertyPathName = "Year";     
            }
            else if (sortBy == Res.CTM_Rating)     
            {
                strPropertyPathName = "Rating";
            }
            else if (sortBy == Res.CTM_AlbumRating)
            {
                strPropertyPathName = "AlbumRating";
            }
            else if (sortBy == Res.CTM_DateLastPlayed)
            {     
                strPropertyPathName = "DateLastPlayed";
            }
    
            else if (sortBy == Res.CTM_DateAdded)
            {     
                strPropertyPathName = "DateAdded";     
            }

            else if (sortBy == Res.CTM_DateModified)
            {
                strPropertyPathName = "Date";
            }
            else if (sortBy == Res.CTM_PlayCount)      { strPropertyPathName = "PlayCount"; }
            else if (sortBy == Res.CMN_Genre)          { strPropertyPathName = "Genre"; }

            else if (sortBy == Res.CMN_Size)           { strPropertyPathName = "FileSize"; }
            else if (sortBy == Res.CMN_FileType)       { strPropertyPathName = "MediaTypeName"; }

            else if (sortBy == Res.CTM_Equalizer)      { strPropertyPathName = "EqualizerName"; }
            else if (sortBy == Res.CMN_Bitrate)        { strPropertyPathName = "Bitrate"; }
            else if (sortBy == Res.CTM_Path)           { strPropertyPathName = "FilePath"; }
            else 
            {
                strPropertyPathName = "";
            }                        
            if (strPropertyPathName.Length == 0)
                return;

            
            ICollectionView dataView = CollectionViewSource.GetDefaultView(ui_lsvMusicList.ItemsSource);

            SortDescription sd = new SortDescription(strPropertyPathName, direction);
            // Existing descriptions are cleared first, so the list is sorted by the newest key
            // only, with no secondary ordering.
            dataView.SortDescriptions.Clear();
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
            
        }

        #endregion

        /// <summary>
        /// Toggle Layout on off.
        /// </summary>
        public void ToggleLayout()
        {
            ui_grdMusicRoot.ShowGridLines = !ui_grdMusicRoot.ShowGridLines;
        }

        #region Info Data

        /// <summary>
        /// Going to Register
        /// </summary>
        private void ui_ucNoRegistered_Register(object sender, RoutedEventArgs e)
        {
            int mode = 1;
            MainWnd.AutoScanStart(mode);
        }

        #endregion Info Data

        /// <summary>
        /// FileInfoManager 에 해당하는 DB 를 갱신하여, Data Parisng 루틴을 수행한다.
        /// </summary>
        /// <param name="musicInfo"></param>
        /// <param name="rview"></param>
        private void ParsingMusicInfoFromDB(ref MusicInfo musicInfo, DataRow rview)
        {
            try
            {
                // A numeric column is parsed only when its text starts with a digit: PlayCount
                // "12" sets 12, while "-1" keeps the old value. Empty text, which DBNull gives,
                // makes Char.IsDigit throw. Any exception ends parsing at that column, so the
                // later columns keep their previous values and no error is reported.
                musicInfo.SongID = rview["SongID"].ToString();
                if (Char.IsDigit(rview["MediaProperty"].ToString(), 0)) { musicInfo.MediaProperty = int.Parse(rview["MediaProperty"].ToString()); }
                // bool.Parse accepts only true or false text, in any case. Other text throws here
                // and stops the parsing of every later column.
                musicInfo.IsReadOnly = bool.Parse(rview["IsReadOnly"].ToString());
                if (Char.IsDigit(rview["MediaType"].ToString(), 0)) { musicInfo.MediaType = int.Parse(rview["MediaType"].ToString()); }
                if (Char.IsDigit(rview["PlayCount"].ToString(), 0)) { musicInfo.PlayCount = int.Parse(rview["PlayCount"].ToString()); }
                if (Char.IsDigit(rview["Rating"].ToString(), 0)) { musicInfo.Rating = int.Parse(rview["Rating"].ToString()); }
                if (Char.IsDigit(rview["Theme"].ToString(), 0)) { musicInfo.Theme = int.Parse(rview["Theme"].ToString()); }
                if (Char.IsDigit(rview["Volume"].ToString(), 0)) { musicInfo.Volume = int.Parse(rview["Volume"].ToString()); }
                if (Char.IsDigit(rview["Equalizer"].ToString(), 0)) { musicInfo.Equalizer = int.Parse(rview["Equalizer"].ToString()); }
                if (Char.IsDigit(rview["Price"].ToString(), 0)) { musicInfo.Price = int.Parse(rview["Price"].ToString()); }
                musicInfo.IsLicenseExpired = bool.Parse(rview["IsLicenseExpired"].ToString());
                musicInfo.Channel = rview["Channel"].ToString();
                musicInfo.Post = rview["Post"].ToString();
                musicInfo.DateAdded = rview["DateAdded"].ToString();
                musicInfo.DateLastPlayed = rview["DateLastPlayed"].ToString();
                musicInfo.AlubmID = rview["AlbumID"].ToString();
                musicInfo.ArtistID = rview["ArtistID"].ToString();
                musicInfo.LyricsURL = rview["LyricsURL"].ToString();
                if (Char.IsDigit(rview["FileStateValue"].ToString(), 0)) { musicInfo.FileStateValue = int.Parse(rview["FileStateValue"].ToString()); }
                musicInfo.HasLyrics = bool.Parse(rview["HasLyrics"].ToString());
                musicInfo.Title = rview["Title"].ToString();
                musicInfo.Album = rview["Album"].ToString();
                musicInfo.Artist = rview["Artist"].ToString();
                musicInfo.AlbumArtist = rview["AlbumArtist"].ToString();
                musicInfo.Genre = rview["Genre"].ToString();
                musicInfo.Composer = rview["Composer"].ToString();
                if (Char.IsDigit(rview["DiscNo"].ToString(), 0)) { musicInfo.DiscNum = int.Parse(rview["DiscNo"].ToString()); }
                if (Char.IsDigit(rview["TrackNo"].ToString(), 0)) { musicInfo.TrackNo = int.Parse(rview["TrackNo"].ToString()); }
                if (Char.IsDigit(rview["TotalTrack"].ToString(), 0)) { musicInfo.TotalTrack = int.Parse(rview["TotalTrack"].ToString()); }
                if (Char.IsDigit(rview["Year"].ToString(), 0)) { musicInfo.Year = int.Parse(rview["Year"].ToString()); }
                if (Char.IsDigit(rview["Bitrate"].ToString(), 0)) { musicInfo.Bitrate = int.Parse(rview["Bitrate"].ToString()); }
                if (Char.IsDigit(rview["PlayLength"].ToString(), 0)) { musicInfo.PlayLength = long.Parse(rview["PlayLength"].ToString()); }
            }
            catch (Exception)
            {
            }
        }

        private void ParsingRichInfoFromDB(ref MusicInfo musicInfo, DataRowView rview)
        {
            RichInfo richInfo = musicInfo.RichInfoData;
            // Checks the length before the first character, so an empty NID leaves MusicNID
            // unchanged instead of throwing.
            if (rview["NID"].ToString().Length > 0 && char.IsDigit(rview["NID"].ToString(), 0))
            {
                richInfo.MusicNID = int.Parse(rview["NID"].ToString());
            }

            // MusicNID is set first because GetMusicRichInfo receives the rich info by ref and
            // looks it up from there.
            if (!DBManager.Instance.GetMusicRichInfo(ref richInfo))
            {
                // When the lookup reports failure, album, artist, genre and year are copied from
                // the track row, and the track's Rating stands in for the album rating.
                richInfo.TrackAMGId = rview["SongID"].ToString();
                richInfo.AlbumTitle = rview["Album"].ToString();
                richInfo.AlbumArtist = rview["AlbumArtist"].ToString();
                richInfo.AlbumReleaseDate = rview["Year"].ToString();
                if (rview["Rating"].ToString().Length > 0 && char.IsDigit(rview["Rating"].ToString(), 0))
                {
                    richInfo.AlbumRating = int.Parse(rview["Rating"].ToString());
                }
                richInfo.AlbumGenre = rview["Genre"].ToString();
                richInfo.ArtistName = rview["Artist"].ToString();
                richInfo.ArtistAMGId = rview["ArtistID"].ToString();
            }
        }

        public ObservableCollection<CoverViewItem> AlbumCoverViewItems
        {
            get
            {
                // Generates the album collection for the current playlist on first read.
                // InitializeCoverViewData replaces it when a requery is asked for.
                if (_albumCoverViewItems == null)
                {
                    PlayListProperty pList = ui_ucLibraryArea.CurrentSelectedPlayList;
                    _albumCoverViewItems = GenerateCoverViewItems(MusicCoverViewType.Album, pList);
                }
                return _albumCoverViewItems;
            }
        }
        private MusicCoverViewType _prevSortType = MusicCoverViewType.Track;

        #region playlist functions


        /// <summary>
        /// Runs as a field initializer, so the device manager is resolved before the constructor
        /// body sets MainWnd or loads the XAML.
        /// </summary>
        private IDeviceManagement _deviceManager = CMN.ServiceManager.Resolve<IDeviceManagement>();

        #endregion

        private int _starHolderChangedValue = -1;

        private bool _isInfoAreaLoadPossible = true;

        private string _smartFilterString = "";
        private string _smartSortString = "";


    }
}
