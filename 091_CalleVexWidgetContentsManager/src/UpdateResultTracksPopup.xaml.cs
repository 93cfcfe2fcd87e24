/*
 * Shows one row per incoming track, looks up candidate albums for the selected track on a
 * background loader, lets the user pick an album per track, and on Apply writes each checked track
 * to the media file and database on a worker thread before closing. The list rows and
 * _loadAMGMusicInfoList are parallel by index, since both are built from the same input in the
 * same order. _selectTrack is the shared index that selection, load callbacks, album choice and
 * the header check box all use. Selecting a row either redraws cached albums or starts a lookup
 * whose completion draws an album picker, and the picker's selection enables and checks the row.
 * Custom list columns are also kept within their minimum and maximum widths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.Common.Data;
using CalleVex.Media;
using System.Web;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using System.Windows.Media;

namespace CalleVex.Widget.ContentsManager
{
    public partial class UpdateResultTracksPopup : UserControl
    {
        #region Enum

        public enum AniState
        {
            AniNone,
            AniStep1,
            AniStep2
        }

        #endregion

        #region Class
        /// <summary>
        /// Per-track state. IsLoad marks a finished lookup, IsUserSave follows the header check
        /// box, SelectAlbum indexes LoadMusicInfo.Albums, and LoadMusicInfo is replaced by the
        /// lookup result.
        /// </summary>
        public class AMGLoadMusicInfo
        {
            public bool IsLoad { get; set; }
            public bool IsUserSave { get; set; }
            public int SelectAlbum { get; set; }
            public MusicInfo LoadMusicInfo { get; set; }
        }

        public class ListData
        {
            public bool IsSelected { get; set; }
            public int TrackNum { get; set; }
            public string TrackTitle { get; set; }
            public string TrackArtist { get; set; }
            public string AlbumName { get; set; }
        }
        #endregion

        #region Member

        /// <summary>
        /// Index of the current row. It starts at 0, so the header check box handlers have a valid
        /// entry before any selection, provided the input list is not empty.
        /// </summary>
        private int _selectTrack = 0;
        /// <summary>
        /// Guards the Loaded handler, since WPF raises Loaded again whenever the control re-enters
        /// the visual tree.
        /// </summary>
        private bool IsFirst = true;

        private readonly MediaFileManager _mediaFileManager = ContentsManagerData.FileInfoManager;
        
        private IList<AMGLoadMusicInfo> _loadAMGMusicInfoList = new List<AMGLoadMusicInfo>();
        /// <summary>
        /// Holds at most one loader reference; a new lookup replaces it.
        /// </summary>
        private AMGDataLoadThread _AMGLoder = null;
        /// <summary>
        /// Set only by Apply; Close aborts and joins it when it is set.
        /// </summary>
        private Thread _saveThread;
        #endregion

        #region Property
        ///<summary>
        /// 팝업의 호출 결과를 알려줍니다.
        ///</summary>
        public MessageBoxResult DlgResult { get; set; }

        public bool IsUseAMGArtwork { get; set; }
        #endregion


        #region Initial Data

        /// <summary>
        /// Every element of musicInfoList must be a MusicInfo, because the second loop reads
        /// TrackNo from the as-cast result.
        /// </summary>
        public UpdateResultTracksPopup(bool isUseAMGArtwork, ArrayList musicInfoList)
        {
            InitializeComponent();
            DlgResult = MessageBoxResult.Cancel;

            IsUseAMGArtwork = isUseAMGArtwork;

            for (int i = 0; i < musicInfoList.Count; i++)
            {
                AMGLoadMusicInfo albumInfo = new AMGLoadMusicInfo();
                albumInfo.IsLoad = false;
                // Each track starts with IsUserSave true, so it is checked automatically once an
                // album is chosen unless the header box was unchecked for it.
                albumInfo.IsUserSave = true;
                albumInfo.SelectAlbum = 0;
                albumInfo.LoadMusicInfo = musicInfoList[i] as MusicInfo;
                _loadAMGMusicInfoList.Add(albumInfo);                
            }

            var m_selectedValuesDataSource = new System.Collections.ObjectModel.ObservableCollection<SelectedMusicsInfo>();

            for (int i = 0; i < musicInfoList.Count; i++)
            {
                MusicInfo loadMusicInfo = musicInfoList[i] as MusicInfo;
                // Rows start unchecked and not checkable; they become checkable only after an
                // album is picked in albumArea_AlbumSelectChangeEvent.
                SelectedMusicsInfo temp = new SelectedMusicsInfo(false, false, loadMusicInfo.TrackNo.ToString(), loadMusicInfo.Title, loadMusicInfo.Artist, false);
                m_selectedValuesDataSource.Add(temp);
            }

            ui_lsvSelectedMusics.ItemsSource = m_selectedValuesDataSource;

            ui_cpnTempAni.WaitMessage = Res.CTM_GettingAMGDB;

            Loaded += UpdateResultTracksPopup_Loaded;
        }

        private void UpdateResultTracksPopup_Loaded(object sender, RoutedEventArgs e)
        {
            if (!IsFirst)
                return;

            // Setting SelectedIndex to 0 below raises SelectionChanged, which starts the lookup
            // for the first track.
            IsFirst = false;

            //AMG 리스트 로드 완료시

            ui_lsvSelectedMusics.SelectedIndex = 0;
        }

        #endregion


        #region ListEvent

        ///<summary>
        /// Header의 CheckBox처리
        ///</summary>
        private void ui_chkAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // Only the current track's flag changes, not every row; it decides whether that row is
            // checked on its next album choice.
            _loadAMGMusicInfoList[_selectTrack].IsUserSave = false;
        }

        ///<summary>
        /// Header의 CheckBox처리
        ///</summary>
        private void ui_chkAll_Checked(object sender, RoutedEventArgs e)
        {
            _loadAMGMusicInfoList[_selectTrack].IsUserSave = true;
        }

        ///<summary>
        /// 선택된 ListItem이 변경될 경우.
        ///</summary>
        ///<param name="sender"/>
        ///<param name="e"/>
        private void ui_lsvSelectedMusics_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when the selection is cleared; the last selected track is kept
            // then.
            if (ui_lsvSelectedMusics.SelectedIndex < 0)
                return;
            _selectTrack = ui_lsvSelectedMusics.SelectedIndex;

            // A loaded track redraws from its cached LoadMusicInfo without a new lookup; otherwise
            // the wait overlay is shown and a track search starts.
            if (_loadAMGMusicInfoList[_selectTrack].IsLoad)
            {
                DrawAlbums(_loadAMGMusicInfoList[_selectTrack].LoadMusicInfo);
            }
            else
            {
                //로딩 UI를 보여잘것.
                ui_grdMainAni.Visibility = Visibility.Visible;
                ui_splAlbumArea.Visibility = Visibility.Visible;
                ui_tbkNothing.Visibility = Visibility.Collapsed;

                LoadAMGStart(0);
            }
        }

        /// <summary>
        /// Step 0 searches for the selected track; any other step loads the album-artist image for
        /// the album at SelectAlbum.
        /// </summary>
        private void LoadAMGStart(int step)
        {
            // The previous loader is flagged through IsStop and its reference dropped before a new
            // one is created.
            if (_AMGLoder != null)
            {
                _AMGLoder.IsStop = true;
                _AMGLoder = null;
            }

            _AMGLoder = new AMGDataLoadThread();
            _AMGLoder.IsUseAMGArtwork = IsUseAMGArtwork;

            if (step == 0)
            {
                _AMGLoder.ThreadTrackBaseCompleteEvent += AMGLoder_ThreadTrackBaseCompleteEvent;

                ArrayList temp = new ArrayList();
                // The search gets a one-element ArrayList holding only the current track.
                temp.Add(_loadAMGMusicInfoList[_selectTrack].LoadMusicInfo);
                _AMGLoder.LoadTrackBaseThreadStart(temp, this, false, false, false, false, true);
            }
            else
            {
                // SelectAlbum must be a valid index into Albums at this point.
                int selectIndex = _loadAMGMusicInfoList[_selectTrack].SelectAlbum;
                AlbumInfo albumInfo = _loadAMGMusicInfoList[_selectTrack].LoadMusicInfo.Albums[selectIndex];
                _AMGLoder.AlbumArtistLoadComplete += _AMGLoder_AlbumArtistLoadComplete;
                _AMGLoder.LoadAlbumSubInfoImage(albumInfo);
            }
        }

        /// <summary>
        /// Replaces the current track's album-artist image with the loaded bytes.
        /// </summary>
        void _AMGLoder_AlbumArtistLoadComplete(byte[] imgBuffer)
        {
            _loadAMGMusicInfoList[_selectTrack].LoadMusicInfo.AlbumArtistArtBuffer = null;
            _loadAMGMusicInfoList[_selectTrack].LoadMusicInfo.AlbumArtistArtBuffer = imgBuffer;
        }

        void AMGLoder_ThreadProgressChangeEvent(int current, int total, string fileName, string msg)
        {
        }

        /// <summary>
        /// UI changes go through Dispatcher.Invoke, so this may run off the UI thread. The handler
        /// detaches itself first, so one loader reports once.
        /// </summary>
        void AMGLoder_ThreadTrackBaseCompleteEvent(ArrayList musicInfoList)
        {
            _AMGLoder.ThreadTrackBaseCompleteEvent -= AMGLoder_ThreadTrackBaseCompleteEvent;
            // Marked loaded even when nothing is found, so selecting the row again goes to
            // DrawAlbums. Setting Albums to null below makes that redraw show the nothing-found
            // text.
            _loadAMGMusicInfoList[_selectTrack].IsLoad = true;

            Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                ui_grdMainAni.Visibility = Visibility.Hidden;
            }));

            if (musicInfoList == null || musicInfoList.Count == 0)
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                {
                    ui_splAlbumArea.Visibility = Visibility.Hidden;
                    ui_tbkNothing.Visibility = Visibility.Visible;
                }));
                _loadAMGMusicInfoList[_selectTrack].LoadMusicInfo.Albums = null;
                return;
            }

            // Only the first result is used. It replaces the original MusicInfo for this track, so
            // a later save writes the looked-up data.
            MusicInfo m_resultMusicInfo = (MusicInfo)musicInfoList[0];
            _loadAMGMusicInfoList[_selectTrack].LoadMusicInfo = m_resultMusicInfo;

            Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                DrawAlbums(_loadAMGMusicInfoList[_selectTrack].LoadMusicInfo);
            }));

        }

        /// <summary>
        /// Each call builds a new album picker and clears the area's old children, so only one
        /// picker is shown. With null or empty Albums, the nothing-found text shows instead.
        /// </summary>
        public void DrawAlbums(MusicInfo musicInfo)
        {   
            if (musicInfo.Albums == null || musicInfo.Albums.Count == 0)
            {
                ui_splAlbumArea.Visibility = Visibility.Hidden;
                ui_tbkNothing.Visibility = Visibility.Visible;
            }
            else
            {
                UpdateResultSelectAlbumPopup albumArea = new UpdateResultSelectAlbumPopup();
                albumArea.AlbumSelectChangeEvent += albumArea_AlbumSelectChangeEvent;
                albumArea.IsUseAMGArtwork = IsUseAMGArtwork;
                albumArea.MusicInfoData = musicInfo;
                ui_splAlbumArea.Visibility = Visibility.Visible;
                ui_tbkNothing.Visibility = Visibility.Collapsed;
                ui_splAlbumArea.Children.Clear();
                ui_splAlbumArea.Children.Add(albumArea);
            }
        }

        /// <summary>
        /// An index of -1 means no album: the row is made uncheckable and unchecked. Any other
        /// index makes the row checkable, and also checked when the track's IsUserSave is true.
        /// Items.Refresh is needed because SelectedMusicsInfo raises no change notifications.
        /// </summary>
        void albumArea_AlbumSelectChangeEvent(int selectIndex)
        {
            _loadAMGMusicInfoList[_selectTrack].SelectAlbum = selectIndex;
            if (selectIndex == -1)
            {
                (ui_lsvSelectedMusics.SelectedItem as SelectedMusicsInfo).IsEnableCheck = false;
                (ui_lsvSelectedMusics.SelectedItem as SelectedMusicsInfo).IsChecked = false;
                ui_lsvSelectedMusics.Items.Refresh();
                return;
            }

            (ui_lsvSelectedMusics.SelectedItem as SelectedMusicsInfo).IsEnableCheck = true;
            ui_lsvSelectedMusics.Items.Refresh();

            if (_loadAMGMusicInfoList[_selectTrack].IsUserSave)
            {
                (ui_lsvSelectedMusics.SelectedItem as SelectedMusicsInfo).IsEnableCheck = true;
                (ui_lsvSelectedMusics.SelectedItem as SelectedMusicsInfo).IsChecked = true;
                ui_lsvSelectedMusics.Items.Refresh();
            }
        }
        #endregion

        #region ButtonEvent
        /// <summary>
        /// DlgResult becomes OK before saving begins, and Apply is disabled so a second click
        /// cannot start another save thread.
        /// </summary>
        private void ui_btnApply_Click(object sender, RoutedEventArgs e)
        {
            ui_cpnAllAni.WaitMessage = Res.CTM_AMGSave;
                
            ui_grdAllAni.Visibility = Visibility.Visible;
            DlgResult = MessageBoxResult.OK;
            ui_btnApply.IsEnabled = false;

            // The worker is marked as a background thread, so it does not keep the process alive.
            // SetApartmentState must come before Start.
            _saveThread = new Thread(SaveSelectedData);
            _saveThread.IsBackground = true;
            _saveThread.SetApartmentState(ApartmentState.STA);
            _saveThread.Start();
        }

        //thread로 돌림
        private void SaveSelectedData()
        {
            MusicInfo retMusic = null;
            int selectIndex = 0;

            ArrayList selectList = new ArrayList();

            // The ListView belongs to the UI thread, so checked rows are read through the
            // dispatcher. Their positions double as indexes into _loadAMGMusicInfoList because
            // both lists share order.
            Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                for (int i = 0; i < ui_lsvSelectedMusics.Items.Count; i++)
                {
                    if ((ui_lsvSelectedMusics.Items[i] as SelectedMusicsInfo).IsChecked)
                    {
                        selectList.Add(i);
                    }
                }
            }));

            // Example: if rows 0 and 2 are checked, selectList holds 0 and 2, and only those two
            // tracks are written, each with its own SelectAlbum.
            foreach (int item in selectList)
            {
                selectIndex = _loadAMGMusicInfoList[item].SelectAlbum;
                retMusic = _loadAMGMusicInfoList[item].LoadMusicInfo;

                AMGCommunicatorEx.Instance.SetMusicInfoMainAlbum(retMusic.Albums[selectIndex], ref retMusic); // AlbumInfo의 정보 Overwrite됨. 주의!!!!!!!!
                
                // Load Album Art Buffer from temporary AMG Data
                retMusic.AlbumArtBuffer = null;
                // Each buffer is cleared first, so with artwork off or a null or empty path the
                // saved MusicInfo carries no image.
                if (IsUseAMGArtwork && retMusic.AlbumArtPath != null && retMusic.AlbumArtPath != "")
                {
                    retMusic.AlbumArtBuffer = AMGCommunicatorEx.Instance.GetImgLoad(retMusic.AlbumArtPath);
                }

                // Load Artist Art Buffer from temporary AMG Data
                retMusic.ArtistArtBuffer = null;
                if (IsUseAMGArtwork && retMusic.ArtistArtPath != null && retMusic.ArtistArtPath != "")
                {
                    retMusic.ArtistArtBuffer = AMGCommunicatorEx.Instance.GetImgLoad(retMusic.ArtistArtPath);
                }

                // Load AlbumArtist Art Buffer from temporary AMG Data
                retMusic.AlbumArtistArtBuffer = null;
                // The album-artist image comes from the chosen album rather than a path and is
                // fetched only when artwork use is on.
                if (IsUseAMGArtwork)
                {
                    retMusic.AlbumArtistArtBuffer = AMGCommunicatorEx.Instance.GetAlbumArtistArtwork(retMusic.Albums[selectIndex]);
                }

                // The file is written before the database entry is added and the music table is
                // updated.
                _mediaFileManager.SetMusicInfo(retMusic, false, false);

                DBManager.Instance.AddMusic(retMusic, true,IsUseAMGArtwork);
                DBManager.Instance.UpdateTable(DBManager._tableEnum.MUSICS);
            }

            // Closing is sent to the UI thread after every checked track has been written.
            Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                Close();
            }));
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DlgResult = MessageBoxResult.Cancel;
            Close();
        }
       
        /// <summary>
        /// The save thread, if one was started, is aborted and joined before the hosting SubFrame
        /// closes. The frame comes from MainSubFrameProperty; when it is null, nothing closes.
        /// </summary>
        public void Close()
        {
            if (_saveThread != null)
            {
                _saveThread.Abort();
                _saveThread.Join();
            }

            SubFrame subWindow = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if (subWindow != null)
            {
                subWindow.Close();
            }
        }

        /// <summary>
        /// The column headers exist in the visual tree only after Loaded. Hooks added here are
        /// removed on Unloaded so that AddValueChanged stays balanced.
        /// </summary>
        private void ui_lsvSelectedMusics_Loaded(object sender, RoutedEventArgs e)
        {
            RegisterChildEvent(ui_lsvSelectedMusics);
        }

        private void ui_lsvSelectedMusics_Unloaded(object sender, RoutedEventArgs e)
        {
            UnRegisterChildEvent(ui_lsvSelectedMusics);
        }

        /// <summary>
        /// Recursively walks the whole visual tree below sender. Each resize Thumb that sits inside
        /// a GridViewColumnHeader gets its column's Width watched; a Thumb outside a header is
        /// skipped, and so is its subtree.
        /// </summary>
        private void RegisterChildEvent(DependencyObject sender)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(sender); i++)
            {
                Visual subCtrl = VisualTreeHelper.GetChild(sender, i) as Visual;
                if (subCtrl is System.Windows.Controls.Primitives.Thumb)
                {
                    GridViewColumn col = FindParentColumn(subCtrl);
                    if (col == null)
                        continue;
                    DependencyPropertyDescriptor widthProperty = DependencyPropertyDescriptor.FromProperty(GridViewColumn.WidthProperty, typeof(GridViewColumn));
                    widthProperty.AddValueChanged(col, GridColumnWidthChanged);
                }

                RegisterChildEvent(subCtrl);
            }
        }

        /// <summary>
        /// Mirrors RegisterChildEvent with the same walk, removing the width watchers it added.
        /// </summary>
        private void UnRegisterChildEvent(DependencyObject sender)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(sender); i++)
            {
                Visual subCtrl = VisualTreeHelper.GetChild(sender, i) as Visual;
                if (subCtrl is System.Windows.Controls.Primitives.Thumb)
                {
                    GridViewColumn col = FindParentColumn(subCtrl);
                    if (col == null)
                        continue;
                    DependencyPropertyDescriptor widthProperty = DependencyPropertyDescriptor.FromProperty(GridViewColumn.WidthProperty, typeof(GridViewColumn));
                    widthProperty.RemoveValueChanged(col, GridColumnWidthChanged);
                }

                UnRegisterChildEvent(subCtrl);
            }
        }
        #endregion

        #region ListColumnControl

        /// <summary>
        /// Fixed columns are left alone; only columns the custom column helper recognises are
        /// clamped.
        /// </summary>
        private void GridColumnWidthChanged(object sender, EventArgs e)
        {
            GridViewColumn targetCol = sender as GridViewColumn;
            if (CustomListViewColumn.IsFixedColumn(targetCol))
                return;

            if (CustomListViewColumn.IsCustomListViewColumn(targetCol))
            {
                SetRangeColumnToBounds(targetCol);
            }
        }

        /// <summary>
        /// With min 50 and max 200, an ActualWidth of 30 sets Width to 50 and returns 20. An
        /// ActualWidth of 250 sets it to 200 and returns -50. A width in range is written back
        /// unchanged and returns 0.
        /// </summary>
        private double SetRangeColumnToBounds(GridViewColumn column)
        {
            if (column == null)
                return 0;

            double orgWidth = column.ActualWidth;
            double? minWidth = CustomListViewColumn.GetMinWidth(column);
            double? maxWidth = CustomListViewColumn.GetMaxWidth(column);

            if (minWidth != null && minWidth > orgWidth && minWidth != null)
            {
                column.Width = (double)minWidth;
            }
            else if (maxWidth != null && maxWidth < orgWidth && maxWidth != null)
            {
                column.Width = (double)maxWidth;
            }
            else
            {
                column.Width = orgWidth;
            }

            return column.Width - orgWidth;
        }

        /// <summary>
        /// Walks up visual parents until it finds a column header and returns that header's column.
        /// It returns null when the root is reached first.
        /// </summary>
        private GridViewColumn FindParentColumn(DependencyObject element)
        {
            while (element != null)
            {
                if (element is GridViewColumnHeader)
                {
                    return ((GridViewColumnHeader)element).Column;
                }
                element = VisualTreeHelper.GetParent(element);
            }
            return null;
        }

        #endregion
    }
}
