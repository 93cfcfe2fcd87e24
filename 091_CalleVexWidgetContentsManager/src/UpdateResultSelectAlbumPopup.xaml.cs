/*
 * Lists the candidate albums found for one music item and lets the user pick one, or a trailing
 * row that applies none. Setting MusicInfoData builds one ListData row per album plus that last
 * row, binds them and selects the first. Each selection change checks the row's radio button,
 * raises AlbumSelectChangeEvent with the album index or -1, and fills or clears the detail fields.
 * Radio clicks are routed back into list selection. While the list is loaded, header column widths
 * are watched, and columns carrying CustomListViewColumn bounds are clamped.
 */
using System;
using CalleVex.Common.Util;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using CalleVex.Media;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Music Update Result Select Album pop-up
    /// AMG 음악 정보 업데이트 결과 선택창
    /// AMG 검색에서 3개의 앨범에 동일하게 매된된 음악을 업데이트 하기 위해 앨범을 선택하는 부분
    /// </summary>
    public partial class UpdateResultSelectAlbumPopup : UserControl
    {
        #region EventHandler
        /// <summary>
        /// Raised on every selection change with the zero-based album index, or -1 when the last
        /// row is chosen.
        /// </summary>
        public event AlbumSelectChangeEventHandler AlbumSelectChangeEvent;
        #endregion

        #region variable
        private readonly MediaFileManager _mediaFileManager = ContentsManagerData.FileInfoManager;
        private MusicInfo _musicInfo;
        /// <summary>
        /// Index of the selected row; it equals the album index except for the last row, which has
        /// no album.
        /// </summary>
        private int _selectAlbum;
        #endregion

        #region property
        /// <summary>
        /// Setting it rebuilds the list at once, and the selection made there can draw the first
        /// album, so IsUseAMGArtwork should already be set.
        /// </summary>
        public MusicInfo MusicInfoData
        {
            set
            {
                _musicInfo = value;
                DrawAlbumList(_musicInfo);
            }
        }
        public bool IsUseAMGArtwork { get; set; }// AMG 사용 여부     
        #endregion

        #region constructor
        public UpdateResultSelectAlbumPopup()
        {
            InitializeComponent();
        }
        #endregion

        #region function
      

        /// <summary>
        /// Artwork is shown only when IsUseAMGArtwork is on and the album has a non-empty image
        /// URL; otherwise the image stays cleared.
        /// </summary>
        private void DrawAlbumArea(AlbumInfo album)
        {
            ui_imgAlbumArtwork.Source = null;

            if (IsUseAMGArtwork)
            {
                if (album.ImageUrl != null && album.ImageUrl != "")
                {
                    BitmapImage image = new BitmapImage();
                  
                    image = new BitmapImage(new Uri(album.ImageUrl));
                    ui_imgAlbumArtwork.Source = image;
                }
            }
            // SelectTrack is one-based: SelectTrack 3 shows Tracks[2], and 0 or a value past the
            // track count throws here.
            ui_tbxTrackTitle.Text = album.Tracks[album.SelectTrack - 1].Title;
            ui_tbxAlbum.Text = album.Title;
            ui_tbxAlbumArtist.Text = album.Performer; //artist - > Performer
            ui_tbxTrackNum.Text = (album.SelectTrack).ToString();
            ui_tbxDiscNum.Text = (album.DiscNum).ToString();
            ui_tbxReleaseDate.Text = album.ReleaseDate;
            ui_tbxGenre.Text = album.Genre;
        }

        /// <summary>
        /// Used for the last row, leaving every detail field blank.
        /// </summary>
        private void ClearAlbumArea()
        {
            ui_imgAlbumArtwork.Source = null;
            
            ui_tbxTrackTitle.Text = string.Empty;
            ui_tbxAlbum.Text = string.Empty;
            ui_tbxAlbumArtist.Text = string.Empty;
            ui_tbxTrackNum.Text = string.Empty;
            ui_tbxDiscNum.Text = string.Empty;
            ui_tbxReleaseDate.Text = string.Empty;
            ui_tbxGenre.Text = string.Empty;
        }

        /// <summary>
        /// Adds one row per album in album order, then one extra row: with three albums, rows 0 to
        /// 2 are albums and row 3 is the extra one. Any exception, such as from a bad SelectTrack,
        /// is shown in a message box instead of propagating.
        /// </summary>
        private void DrawAlbumList(MusicInfo musicInfo)
        {
            try
            {
                ui_tbkSearch.Text = string.Format(Res.CTM_UpdateSearchResult, musicInfo.Title);
                ObservableCollection<ListData> albumResult = new ObservableCollection<ListData>();
                for (int i = 0; i < musicInfo.Albums.Count; i++)
                {
                    AlbumInfo album = musicInfo.Albums[i];
                    ListData data = new ListData();
                    if (i == 0)
                    {
                        data.IsSelected = true; ;
                    }
                    else
                    {
                        data.IsSelected = false;
                    }
                    data.TrackNum = (album.SelectTrack).ToString();
                    data.TrackTitle = album.Tracks[album.SelectTrack - 1].Title;
                    data.TrackArtist = album.Tracks[album.SelectTrack - 1].ArtistName;
                    data.AlbumName = album.Title;

                    albumResult.Add(data);
                }
                // The extra row sets only AlbumName, so its track fields stay null.
                ListData None = new ListData();
                None.AlbumName = Res.CTM_NotApplySearchResult;
                albumResult.Add(None);

                // WPF throws InvalidOperationException when Items is cleared while ItemsSource is
                // set, so direct items are removed only before a source is bound.
                if (ui_lvwAlbums.ItemsSource == null)
                    ui_lvwAlbums.Items.Clear();
                ui_lvwAlbums.ItemsSource = albumResult;
                ui_lvwAlbums.Items.Refresh();
                // Setting the index can raise SelectionChanged, which fills the detail area and
                // raises AlbumSelectChangeEvent for the first album.
                ui_lvwAlbums.SelectedIndex = 0;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }


        #endregion

        #region event
        /// <summary>
        /// ListData raises no change notifications, so the radio button in the row's container is
        /// checked directly. If no container has been generated yet, the radio is left as is.
        /// </summary>
        private void ui_lvwAlbums_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                ListData liatData = e.AddedItems[0] as ListData;

                if (liatData != null)
                {
                    liatData.IsSelected = true;
                    ListViewItem item = ui_lvwAlbums.ItemContainerGenerator.ContainerFromItem(liatData) as ListViewItem;

                    if (item != null)
                    {
                        var radio = (RadioButton)VisualTreeSearch.GetDescendantByName(item, "ui_rdtSelect");
                        radio.IsChecked = true;
                    }
                }
            }

            _selectAlbum = ui_lvwAlbums.SelectedIndex;
       
            if (AlbumSelectChangeEvent != null)
            {
                // With three albums, the last row is index 3 and is reported as -1.
                if (_selectAlbum == ui_lvwAlbums.Items.Count - 1)
                {
                    AlbumSelectChangeEvent(-1);
                }
                else
                {
                    AlbumSelectChangeEvent(_selectAlbum);
                }
            }

            if (_musicInfo != null)
            {
                if(_selectAlbum == ui_lvwAlbums.Items.Count-1)
                {
                    ClearAlbumArea();
                }
                else
                    DrawAlbumArea(_musicInfo.Albums[_selectAlbum]);
            }
        }

        /// <summary>
        /// Turns a radio click into a list selection by finding the enclosing ListViewItem and
        /// selecting its data, which then runs the SelectionChanged logic.
        /// </summary>
        private void ui_rdtSelect_Clicked(object sender, RoutedEventArgs e)
        {
            ListViewItem item = VisualTreeSearch.FindByParentType((DependencyObject)sender, typeof(ListViewItem)) as ListViewItem;
            ui_lvwAlbums.SelectedItem = item.Content;
        }

        private byte[] GetImgLoad(string url)
        {
            try
            {
                if (url != null && url != "")
                {
                    return AMGCommunicatorEx.Instance.CheckExistAndDownloadArtwork(url);
                }
                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Width watching is added on load and removed on unload; AddValueChanged holds the handler
        /// until RemoveValueChanged is called, so the pairing matters.
        /// </summary>
        private void ui_lvwAlbums_Loaded(object sender, RoutedEventArgs e)
        {
            RegisterChildEvent(ui_lvwAlbums);
        }

        private void ui_lvwAlbums_Unloaded(object sender, RoutedEventArgs e)
        {
            UnRegisterChildEvent(ui_lvwAlbums);
        }

        /// <summary>
        /// Walks the whole visual tree depth first. Each Thumb is traced up to its
        /// GridViewColumnHeader, and that column's Width is watched.
        /// </summary>
        private void RegisterChildEvent(DependencyObject sender)
        {
            for (var i = 0;
                i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(sender);
                i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(sender, i) as Visual;

                if (child is Thumb)
                {
                    var column = FindParentColumn(child);

                    if (column == null) continue;

                    DependencyPropertyDescriptor.FromProperty(GridViewColumn.WidthProperty, typeof(GridViewColumn))
                        .AddValueChanged(column, GridColumnWidthChanged);
                }

                RegisterChildEvent(child);
            }
        }

        private void UnRegisterChildEvent(DependencyObject sender)
        {
            for (var i = 0;
                i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(sender);
                i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(sender, i) as Visual;

                if (child is Thumb)
                {
                    var column = FindParentColumn(child);

                    if (column == null) continue;

                    DependencyPropertyDescriptor.FromProperty(GridViewColumn.WidthProperty, typeof(GridViewColumn))
                        .RemoveValueChanged(column, GridColumnWidthChanged);
                }

                UnRegisterChildEvent(child);
            }
        }

        /// <summary>
        /// Fixed-width columns are left alone, columns with any CustomListViewColumn bound are
        /// clamped, and all others are ignored.
        /// </summary>
        private void GridColumnWidthChanged(object sender, EventArgs e)
        {
            var column = sender as GridViewColumn;

            if (CustomListViewColumn.IsFixedColumn(column)) return;

            if (CustomListViewColumn.IsCustomListViewColumn(column))
                SetRangeColumnToBounds(column);
        }

        /// <summary>
        /// Clamps to the locally set bounds and returns the change. With min 50 and max 200, an
        /// ActualWidth of 30 becomes 50 (returns 20) and 250 becomes 200 (returns -50).
        /// </summary>
        private double SetRangeColumnToBounds(GridViewColumn column)
        {
            if (column == null) return 0;

            var oldWidth = column.ActualWidth;
            var minWidth = CustomListViewColumn.GetMinWidth(column);
            var maxWidth = CustomListViewColumn.GetMaxWidth(column);

            // Within bounds, Width is still set to ActualWidth, so a width of 120 stays 120 but
            // becomes a concrete value instead of an automatic one.
            if (minWidth.HasValue && minWidth > oldWidth)
                column.Width = minWidth.Value;
            else if (maxWidth.HasValue && maxWidth < oldWidth)
                column.Width = maxWidth.Value;
            else
                column.Width = oldWidth;

            return (column.Width - oldWidth);
        }

        /// <summary>
        /// Climbs visual parents until a GridViewColumnHeader is found and returns its column, or
        /// null at the tree root.
        /// </summary>
        private GridViewColumn FindParentColumn(DependencyObject element)
        {
            while (element != null)
            {
                if (element is GridViewColumnHeader)
                    return ((GridViewColumnHeader)element).Column;

                element = System.Windows.Media.VisualTreeHelper.GetParent(element);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Row model for the album list; a plain class without change notification.
        /// </summary>
        public class ListData
        {
            public bool IsSelected { get; set; }
            public string TrackNum { get; set; }
            public string TrackTitle { get; set; }
            public string TrackArtist { get; set; }
            public string AlbumName { get; set; }
        }
    }
}
