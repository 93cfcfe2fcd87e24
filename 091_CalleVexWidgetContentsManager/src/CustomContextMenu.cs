/*
 * Builds the right-click menus for the music, video and photo lists as one WPF ContextMenu
 * subclass, in four forms: album/playlist menus, per-item menus, column-header menus, and "send to
 * device" menus. The constructor sets _contextMenuType and, for non-album menus, builds
 * _gridColumnHeader from the content type's DataTable columns. The column-header code keeps that
 * list, the Xceed DataGridControl columns and the stored column names and widths in step through
 * RegistryManager. Grouping items rewrite the grid's GroupDescriptions and SortDescriptions, store
 * the choice per view style, and raise the bubbling GroupDescriptionChanged event. The device form
 * collects file paths and forwards them to the device manager through WidgetEventAgent.
 * _gridColumnHeader must exist, and _gridControl must be set by AddColumnHeaderMenuItem or
 * AddGroupMenuItem, before any of their click handlers run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CalleVex.Media;
using CalleVex.UI.Events;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;

using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Views;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    ///  재생 관리에서 재생목록을 우클릭할 때 나타나는 ContextMenu 입니다.
    /// </summary>
    public class CustomContextMenu : ContextMenu
    {
        #region Member Variable Area
        // 음악, 동영상, 사진 공통

        public MenuItem mi_Delete = new MenuItem();

        // 음악, 동영상
        public MenuItem mi_Lyric = new MenuItem();
        public MenuItem mi_LyricsDelete = new MenuItem();
        public MenuItem mi_LyricsEdit = new MenuItem();
        public MenuItem mi_LyricsInsert = new MenuItem();
        public MenuItem mi_LyricsSearch = new MenuItem();
        public MenuItem mi_LyricsView = new MenuItem();
        public MenuItem mi_MusicID = new MenuItem();
        public MenuItem mi_GetAlbumArt = new MenuItem();

        // 사진
        public MenuItem mi_PhotoView = new MenuItem();

        // 공통
        public MenuItem mi_PlayBack = new MenuItem();
        public MenuItem mi_Property = new MenuItem();
        public MenuItem mi_SelectAll = new MenuItem();
        public MenuItem mi_DeselectAll = new MenuItem();
        public MenuItem mi_ResetPlayCount = new MenuItem();
        public MenuItem mi_Grouping = new MenuItem();
        /// <summary>
        /// Stays null until AddMenuItem(deviceList, listContainer) finds at least one connected
        /// device; it is rebuilt with a fresh array on every such call.
        /// </summary>
        public MenuItem[] mi_ToDevice;


        // 스레드 앨범
        public MenuItem mi_CreateNewAlbum = new MenuItem();
        public MenuItem mi_RenameAlbum = new MenuItem();
        public MenuItem mi_AddArtwork = new MenuItem();

        // 사진 미리보기
        public MenuItem mi_AddToPlayList = new MenuItem();
        public MenuItem mi_AddTag = new MenuItem();
        public MenuItem mi_SetRating = new MenuItem();
        public MenuItem mi_Edit = new MenuItem();
        public MenuItem mi_RotateClockwise = new MenuItem();
        public MenuItem mi_RotateCounterClockwise = new MenuItem();
        public MenuItem mi_AutoLevel = new MenuItem();
        public MenuItem mi_Revert = new MenuItem();
        public MenuItem mi_SendTo = new MenuItem();
        public MenuItem mi_SendToPhotoViewer = new MenuItem();
        public MenuItem mi_SendToSlideShow = new MenuItem();
        public MenuItem mi_SendToImageEditor = new MenuItem();
        public MenuItem mi_SendToPrinter = new MenuItem();
        public MenuItem mi_CDBurning = new MenuItem();
        public MenuItem mi_TransferToDevice = new MenuItem();
        public MenuItem mi_ToWeb = new MenuItem();

        // 비디오
        public MenuItem mi_SendToVideoPlayer = new MenuItem();

        /// <summary>
        /// Read only when InitMenuItems first creates the star items, so it must be assigned before
        /// AddMenuItem(type) or AddContextMenu is called; setting it later has no effect on items
        /// that already exist.
        /// </summary>
        public DataTemplate _starRatingDataTemplate = null;
        /// <summary>
        /// Six rating entries; InitMenuItems fills only the null slots, so a second call keeps the
        /// existing items and their Tag values.
        /// </summary>
        public MenuItem[] mi_StarRatings = new MenuItem[6];

        /// <summary>
        /// Chooses which DataTable, registry slot and menu layout every other method uses; it is
        /// set by the two-argument constructor, AddMenuItem(type) or AddContextMenu.
        /// </summary>
        private EContentsType _contextMenuType;
        /// <summary>
        /// Built only by InitColumHeader, so it stays null for album menus and for the
        /// parameterless constructor, and the column-header methods that index into it need the
        /// non-album constructor first.
        /// </summary>
        private ObservableCollection<TableColumnHeader> _gridColumnHeader;
        /// <summary>
        /// Grid that the click handlers act on; it is captured by AddGroupMenuItem and
        /// AddColumnHeaderMenuItem, and those handlers expect it to be non-null.
        /// </summary>
        private DataGridControl _gridControl;

        private IList<IDevice> _deviceList;

        /// <summary>
        /// Key used with the content type when reading and writing the grouping column, so each
        /// view style keeps its own grouping.
        /// </summary>
        private ViewStyle _currentViewStyle;

        /// <summary>
        /// Paths handed to the device transfer; DeviceMenu_Click clears and nulls it after sending,
        /// so each built device menu sends at most once.
        /// </summary>
        private List<string> _temporaryItems = null;

        #endregion

        #region Member Function Area

        /// <summary>
        /// TableView ColumnHeader를 위해 사용될 컬럼리스트
        /// </summary>
        public ObservableCollection<TableColumnHeader> ColumnHeader
        {
            // Exposes the list itself rather than a copy, so callers that change IsChecked or
            // Visible on its entries change what ShowVisibleColumns applies next.
            get { return _gridColumnHeader; }
        }

        #region MenuItem을 초기화하기위한 부분

        /// <summary>
        /// 컨택스트 메뉴의 메뉴아이템들을 초기화한다.
        /// </summary>
        private void InitMenuItems()
        {
            // Sets localized headers, builds the lyrics submenu and the star items, and hooks the
            // playlist popup sizing; AddMenuItem(type) and AddContextMenu call this before adding
            // items to the menu.
            mi_Property.Header = Res.CMN_Properties;
            mi_Delete.Header = Res.CTM_Delete;

            // InputGestureText only shows the key name beside the header; it does not bind the
            // Delete key to this item.
            mi_Delete.InputGestureText = Key.Delete.ToString();
            mi_PlayBack.Header = Res.CMN_PlayBack;
            mi_SelectAll.Header = Res.SET_SelectAll;
            mi_DeselectAll.Header = Res.SET_DeSelectAll;


            #region lyrics menu initialize

            // The lyrics submenu is filled in insert, search, view, edit, delete order, which is
            // the order the user sees.
            mi_Lyric.Header = Res.CMN_Lyrics;
            mi_LyricsInsert.Header = Res.CTM_InsertLyrics;
            mi_LyricsSearch.Header = Res.CTM_SearchLyrics;
            mi_LyricsView.Header = Res.CTM_ViewLyrics;
            mi_LyricsEdit.Header = Res.CTM_EditLyrics;
            mi_LyricsDelete.Header = Res.CTM_DeleteLyrics;
            mi_Lyric.Items.Add(mi_LyricsInsert);
            mi_Lyric.Items.Add(mi_LyricsSearch);
            mi_Lyric.Items.Add(mi_LyricsView);
            mi_Lyric.Items.Add(mi_LyricsEdit);
            mi_Lyric.Items.Add(mi_LyricsDelete);

            #endregion

            mi_ResetPlayCount.Header = Res.CTM_ResetPlayCount;
            mi_MusicID.Header = Res.CTM_GetTrackInfo;
            mi_GetAlbumArt.Header = Res.CTM_GetAlbumArt;
            mi_PhotoView.Header = Res.CMN_View;
            mi_Grouping.Header = Res.CTM_Grouping;
            mi_AddToPlayList.Header = Res.CTM_AddToPlayList;
            mi_AddTag.Header = Res.CTM_ShowTagManager;
            mi_SetRating.Header = Res.CTM_SetRating;
            mi_Edit.Header = Res.CTM_PhotoModify;
            mi_RotateClockwise.Header = Res.IVW_RotateCW;
            mi_RotateCounterClockwise.Header = Res.IVW_RotateCCW;
            mi_AutoLevel.Header = Res.IVW_AutoLevel;
            mi_Revert.Header = Res.IVW_Revert;

            mi_SendTo.Header = Res.CTM_Send;
            mi_SendToPhotoViewer.Header = Res.IVW_MainTitle;
            mi_SendToSlideShow.Header = Res.IVW_SlideShow;
            mi_SendToImageEditor.Header = Res.IEW_MainTitle;
            mi_SendToPrinter.Header = Res.CMN_Print;
            mi_CDBurning.Header = Res.CMN_CDBurning;
            mi_TransferToDevice.Header = Res.CTM_SendToDevice;
            mi_ToWeb.Header = Res.CTM_ToWebTransfer;
            mi_SendToVideoPlayer.Header = Res.VPW_MainTitle;


            // Creates each missing rating item once; Tag holds the rating value that a handler can
            // read from the clicked item.
            for (int i = 0; i < mi_StarRatings.Length; i++)
            {
                if (mi_StarRatings[i] == null)
                {
                    mi_StarRatings[i] = new MenuItem();
                    // With six slots the Tag runs downward: slot 0 gets 6-0-1 = 5 and slot 5 gets
                    // 6-5-1 = 0, so the submenu lists ratings from 5 down to 0.
                    mi_StarRatings[i].Tag = (mi_StarRatings.Length - i - 1);
                    // Without a template the rating items have no header content to display,
                    // because no Header is set here.
                    if (_starRatingDataTemplate != null)
                    {
                        mi_StarRatings[i].HeaderTemplate = _starRatingDataTemplate;
                    }
                }
            }

            // The playlist submenu's popup height is capped each time it opens, since its item
            // list can grow long.
            mi_AddToPlayList.SubmenuOpened += new RoutedEventHandler(mi_AddToPlayList_SubmenuOpened);
        }

        private void mi_AddToPlayList_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // The sender may be any element that raised the routed event; anything that is not a
            // MenuItem is ignored.
            MenuItem mi = sender as MenuItem;
            if (mi == null)
            {
                return;
            }

            //MenuItem가 표시 될 때 PART_Popup을 찾고 PART_Popup의 MaxHeight 값을 변경한다.
            object obj = mi.Template.FindName("PART_Popup", mi);
            // The popup is capped at half the primary screen height using integer division; on a
            // 1080-pixel screen it becomes 540, and on 1081 also 540.
            if (obj != null)
            {
                (obj as System.Windows.Controls.Primitives.Popup).MaxHeight = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2);
            }
        }

        private void InitMenuItems(int deviceCount, ObservableCollection<DeviceMenu> deviceMenus)
        {
            // One menu item per connected device; deviceMenus must hold at least deviceCount
            // entries or the loop reads past its end.
            mi_ToDevice = new MenuItem[deviceCount];

            for (int i = 0; i < deviceCount; i++)
            {
                mi_ToDevice[i] = new MenuItem();
                // The model name is the visible label, and the DeviceMenu in DataContext is what
                // DeviceMenu_Click reads to find the connection ID.
                mi_ToDevice[i].Header = deviceMenus[i].DeviceName;
                mi_ToDevice[i].DataContext = deviceMenus[i];
            }
        }

        /// <summary>
        /// TableView의 ColumHeader의 contextmenu를 초기화한다.
        /// Title, ColumnName 을 관리하는 TableColumnHeader타입의 ObservableCollection을 생성한다.
        /// </summary>
        private void InitColumHeader()
        {

            // Replaced rather than cleared, so a ColumnHeader reference taken before the call
            // keeps the old list.
            _gridColumnHeader = new ObservableCollection<TableColumnHeader>();
            switch (_contextMenuType)
            {
                case EContentsType.MUSIC:

                    // One header is made for each table column in table order, so the list's order
                    // follows the database schema, not the display positions.
                    DataTable musicColumn = DBManager.Instance.GetTable(DBManager._tableEnum.Music);
                    for (int i = 0; i < musicColumn.Columns.Count; i++)
                    {
                        DataColumn tableColumn = musicColumn.Columns[i];
                        TableColumnHeader colHeader = new TableColumnHeader();
                        colHeader.ColumnName = tableColumn.ColumnName;
                        // Each header starts as non-default and non-groupable, and only the cases
                        // below switch these on; that keeps unknown columns out of defaults and
                        // grouping.
                        colHeader.IsDefault = false;
                        colHeader.IsGroupingSupported = false;

                        String title = string.Empty;
                        bool visible = true;


                        switch (tableColumn.ColumnName)
                        {
                            // Internal state columns that never appear as columns or in the column
                            // menu.
                            case "IsManaged":
                            case "FileStateValue":
                            case "MediaType":
                            case "MediaProperty":
                            case "MoodType":
                            case "Theme":
                            case "Volume":
                            case "Equalizer":
                                visible = false;
                                colHeader.TitleVisibility = false;
                                break;

                            // Identifier and bookkeeping columns are hidden as well; Title is
                            // hidden because FilePath is the column labelled as the title.
                            case "Price":
                            case "SongID":
                            case "AlbumID":
                            case "ArtistID":
                            case "LyricsURL":
                            case "IsLicenseExpired":
                            case "Channel":
                            case "Post":
                            case "Date":
                            case "NID":
                            case "DateAdded":
                            case "FileSize":
                            case "Title":
                                visible = false;
                                colHeader.TitleVisibility = false;
                                break;

                            // AlbumArt has position 2 but IsDefault false, so
                            // GetDefaultVisibleColumns leaves it out while
                            // SetRegistryDefaultColumns, which places any in-range position, puts
                            // it in slot 2.
                            case "AlbumArt":
                                title = Res.CMN_AlbumArt;
                                colHeader.TitleVisibility = false;
                                colHeader.IsDefault = false;

                                colHeader.DefalutPosition = 2;
                                colHeader.DefaultWidth = 40;
                                colHeader.MinWidth = 40;

                                break;

                            // FilePath is shown under the title label; AddColumnHeaderMenuItem
                            // makes it non-checkable and gives it no menu entry, so it cannot be
                            // hidden from the menu.
                            case "FilePath":
                                title = Res.CMN_Title;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;

                                colHeader.DefalutPosition = 3;
                                colHeader.DefaultWidth = 150;
                                colHeader.MinWidth = 100;

                                break;

                            case "PlayLength":
                                title = Res.CMN_Duration;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;

                                colHeader.DefalutPosition = 4;
                                colHeader.DefaultWidth = 60;
                                colHeader.MinWidth = 60;

                                break;

                            // Columns with IsGroupingSupported become entries in the grouping
                            // submenu built by AddGroupMenuItem.
                            case "Artist":
                                title = Res.CMN_Artist;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 5;
                                colHeader.DefaultWidth = 100;
                                colHeader.MinWidth = 70;

                                break;

                            case "Rating":
                                title = Res.CTM_Rating;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 6;
                                colHeader.DefaultWidth = 90;
                                colHeader.MinWidth = 90;

                                break;

                            case "Album":
                                title = Res.CMN_Album;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 7;
                                colHeader.DefaultWidth = 100;
                                colHeader.MinWidth = 70;

                                break;

                            case "Genre":
                                title = Res.CMN_Genre;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 8;
                                colHeader.DefaultWidth = 105;
                                colHeader.MinWidth = 105;

                                break;

                            case "TrackNo":
                                title = Res.CMN_TrackNo;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;

                                colHeader.DefalutPosition = 9;
                                colHeader.DefaultWidth = 60;
                                colHeader.MinWidth = 60;

                                break;

                            // TotalTrack and the columns after it are visible and checkable but
                            // not default, so they start hidden and only appear when chosen from
                            // the column menu.
                            case "TotalTrack":
                                title = Res.CMN_TotalTrack;
                                colHeader.TitleVisibility = true;

                                colHeader.DefalutPosition = 10;
                                colHeader.DefaultWidth = 60;
                                colHeader.MinWidth = 60;

                                break;

                            case "Year":
                                title = Res.CMN_Year;
                                colHeader.TitleVisibility = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 11;
                                colHeader.DefaultWidth = 60;
                                colHeader.MinWidth = 60;

                                break;

                            case "Composer":
                                title = Res.CMN_Composer;
                                colHeader.TitleVisibility = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 12;
                                colHeader.DefaultWidth = 100;
                                colHeader.MinWidth = 70;

                                break;

                            case "Bitrate":
                                title = Res.CMN_Bitrate;
                                colHeader.TitleVisibility = true;

                                colHeader.DefalutPosition = 13;
                                colHeader.DefaultWidth = 80;
                                colHeader.MinWidth = 60;

                                break;

                            case "PlayCount":
                                title = Res.CTM_PlayCount;
                                colHeader.TitleVisibility = true;

                                colHeader.DefalutPosition = 14;
                                colHeader.DefaultWidth = 60;
                                colHeader.MinWidth = 60;

                                break;

                            case "DateLastPlayed":
                                title = Res.CTM_DateLastPlayed;
                                colHeader.TitleVisibility = true;

                                colHeader.DefalutPosition = 15;
                                colHeader.DefaultWidth = 140;
                                colHeader.MinWidth = 100;

                                break;

                            // Any column not named above is hidden, so new schema columns stay out
                            // of view until a case is added for them.
                            default:
                                visible = false;
                                colHeader.TitleVisibility = false;
                                break;
                        }

                        // Visible decides whether the column gets a header-menu entry and whether
                        // it counts toward GetDefaultVisibleColumns' slot total.
                        colHeader.Visible = visible;
                        colHeader.Title = title;

                        _gridColumnHeader.Add(colHeader);
                    }
                    break;

                case EContentsType.PHOTO:

                    // The photo table follows the same pattern, but the thumbnail column Image is
                    // a default column here, unlike AlbumArt for music.
                    DataTable photoColumn = DBManager.Instance.GetTable(DBManager._tableEnum.Photo);
                    for (int i = 0; i < photoColumn.Columns.Count; i++)
                    {
                        DataColumn tableColumn = photoColumn.Columns[i];
                        TableColumnHeader colHeader = new TableColumnHeader();
                        colHeader.ColumnName = tableColumn.ColumnName;
                        colHeader.IsDefault = false;

                        String title = string.Empty;
                        bool visible = true;


                        switch (tableColumn.ColumnName)
                        {
                            // The thumbnail keeps its title but hides it, so the header cell stays
                            // blank while the menu entry still shows the label.
                            case "Image":
                                title = Res.CTM_Thumbnail;
                                colHeader.TitleVisibility = false;
                                colHeader.IsDefault = true;

                                colHeader.DefalutPosition = 2;
                                colHeader.DefaultWidth = 40;
                                colHeader.MinWidth = 40;
                                break;

                            case "FileName":
                                title = Res.CMN_FileName;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;

                                colHeader.DefalutPosition = 3;
                                colHeader.DefaultWidth = 120;
                                colHeader.MinWidth = 120;

                                break;

                            // ReservedText1 is the column shown under the dimension label for
                            // photos.
                            case "ReservedText1":
                                title = Res.CMN_Dimension;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 4;
                                colHeader.DefaultWidth = 100;
                                colHeader.MinWidth = 80;

                                break;


                            case "DatePictured":
                                title = Res.CTM_DatePictured;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 5;
                                colHeader.DefaultWidth = 140;
                                colHeader.MinWidth = 100;

                                break;

                            case "Rating":
                                title = Res.CTM_Rating;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 6;
                                colHeader.DefaultWidth = 90;
                                colHeader.MinWidth = 90;

                                break;

                            case "Date":
                                title = Res.CTM_DateModified;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 7;
                                colHeader.DefaultWidth = 140;
                                colHeader.MinWidth = 100;

                                break;

                            case "FileSize":
                                title = Res.CMN_Size;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;

                                colHeader.DefalutPosition = 8;
                                colHeader.DefaultWidth = 80;
                                colHeader.MinWidth = 80;

                                break;


                            case "CameraModel":
                                title = Res.CTM_CameraModel;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 9;
                                colHeader.DefaultWidth = 120;
                                colHeader.MinWidth = 100;

                                break;


                            default:
                                visible = false;
                                colHeader.TitleVisibility = false;
                                break;
                        }

                        colHeader.Visible = visible;
                        colHeader.Title = title;
                        _gridColumnHeader.Add(colHeader);
                    }
                    break;

                case EContentsType.VIDEO:

                    // Video columns follow the same pattern; here FilePath is a narrow untitled
                    // column labelled DRM rather than the title column.
                    DataTable videoColumn = DBManager.Instance.GetTable(DBManager._tableEnum.Video);
                    for (int i = 0; i < videoColumn.Columns.Count; i++)
                    {
                        DataColumn tableColumn = videoColumn.Columns[i];
                        TableColumnHeader colHeader = new TableColumnHeader();
                        colHeader.ColumnName = tableColumn.ColumnName;
                        colHeader.IsDefault = false;

                        String title = string.Empty;
                        bool visible = true;


                        switch (tableColumn.ColumnName)
                        {
                            // The video thumbnail is not a default column, so
                            // SetRegistryDefaultColumns places it in slot 2 but
                            // GetDefaultVisibleColumns does not.
                            case "Image":
                                title = Res.CTM_Thumbnail;
                                colHeader.TitleVisibility = false;

                                colHeader.DefalutPosition = 2;
                                colHeader.DefaultWidth = 40;
                                colHeader.MinWidth = 40;

                                break;

                            case "FilePath":
                                title = Res.CTM_DRM;
                                colHeader.TitleVisibility = false;
                                colHeader.IsDefault = true;

                                colHeader.DefalutPosition = 3;
                                colHeader.DefaultWidth = 30;
                                colHeader.MinWidth = 30;

                                break;

                            case "FileName":
                                title = Res.CMN_FileName;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;

                                colHeader.DefalutPosition = 4;
                                colHeader.DefaultWidth = 120;
                                colHeader.MinWidth = 120;

                                break;


                            case "PlayLength":
                                title = Res.CMN_Duration;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;

                                colHeader.DefalutPosition = 5;
                                colHeader.DefaultWidth = 60;
                                colHeader.MinWidth = 60;

                                break;

                            case "DateAdded":
                                title = Res.CTM_DateAdded;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 6;
                                colHeader.DefaultWidth = 140;
                                colHeader.MinWidth = 100;

                                break;

                            case "Rating":
                                title = Res.CTM_Rating;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 7;
                                colHeader.DefaultWidth = 90;
                                colHeader.MinWidth = 90;

                                break;

                            // The Width column is shown under the dimension label for videos.
                            case "Width":
                                title = Res.CMN_Dimension;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 8;
                                colHeader.DefaultWidth = 100;
                                colHeader.MinWidth = 80;

                                break;

                            case "PlayCount":
                                title = Res.CTM_PlayCount;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;

                                colHeader.DefalutPosition = 9;
                                colHeader.DefaultWidth = 60;
                                colHeader.MinWidth = 60;

                                break;

                            case "DateLastPlayed":
                                title = Res.CTM_DateLastPlayed;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;

                                colHeader.DefalutPosition = 10;
                                colHeader.DefaultWidth = 140;
                                colHeader.MinWidth = 100;

                                break;

                            case "FileSize":
                                title = Res.CMN_Size;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;

                                colHeader.DefalutPosition = 11;
                                colHeader.DefaultWidth = 80;
                                colHeader.MinWidth = 80;

                                break;

                            case "Date":
                                title = Res.CTM_DateModified;
                                colHeader.TitleVisibility = true;
                                colHeader.IsDefault = true;
                                colHeader.IsGroupingSupported = true;

                                colHeader.DefalutPosition = 12;
                                colHeader.DefaultWidth = 120;
                                colHeader.MinWidth = 100;

                                break;

                            default:
                                visible = false;
                                colHeader.TitleVisibility = false;
                                break;
                        }

                        // Title is stored even for hidden-title columns, because the column menu
                        // uses it as the item header.
                        colHeader.Visible = visible;
                        colHeader.Title = title;
                        _gridColumnHeader.Add(colHeader);
                    }
                    break;
            }
        }


        /// <summary>
        /// 앨범뷰 컨택스트 메뉴를 초기화한다.
        /// </summary>
        private void InitAlbumMenus()
        {
            // Album menus start with the play or view action for the content type, then a
            // separator and the album management items; they never build a column list.
            mi_PlayBack.Header = Res.CMN_PlayBack;
            mi_PhotoView.Header = Res.CMN_View;
            mi_AddArtwork.Header = Res.CMN_RegisterAlbumArt;
            mi_Delete.Header = Res.CTM_Delete;
            string rename;

            // Music albums are playlists: the rename header is formatted with the playlist word
            // and the create header is the playlist variant.
            if (_contextMenuType == EContentsType.MUSIC)
            {
                rename = string.Format(Res.CMN_RenameAlbum, Res.CMN_Playlist);

                mi_CreateNewAlbum.Header = Res.CMN_CreatePlaylist;

                Items.Add(mi_PlayBack);
            }
            else
            {
                // CMN_RenameAlbum is used as a format string whose placeholder takes the playlist
                // or album word.
                rename = string.Format(Res.CMN_RenameAlbum, Res.CMN_Album);

                // Photos get the view item and videos the playback item; any other type gets
                // neither before the separator.
                if (_contextMenuType == EContentsType.PHOTO)
                {
                    Items.Add(mi_PhotoView);
                }
                else if (_contextMenuType == EContentsType.VIDEO)
                {
                    Items.Add(mi_PlayBack);
                }

                mi_CreateNewAlbum.Header = Res.CMN_CreateAlbum;
            }

            mi_RenameAlbum.Header = rename;

            // The management items follow in a fixed order: create, rename, add artwork, delete.
            Items.Add(new Separator());
            Items.Add(mi_CreateNewAlbum);
            Items.Add(mi_RenameAlbum);
            Items.Add(mi_AddArtwork);
            Items.Add(mi_Delete);
        }

        /// <summary>
        /// 앨범 썸네일이나 재생목록 메뉴를 제외한 컨텍스트 메뉴를 초기화한다.
        /// </summary>
        public void InitMenus()
        {
        }

        #endregion

        #region ColumnHeader Contextmenu 부분

        /// <summary>
        /// 컬럼 헤더의 기본 위치 설정으로 기본 Visible 컬럼 목록을 만든다.
        /// </summary>
        private string GetDefaultVisibleColumns()
        {
            // Returns an empty string when no column list exists, which GetRegistryVisibleColumns
            // then stores as the saved value.
            if (_gridColumnHeader == null)
            {
                return string.Empty;
            }

            // The slot count is the number of visible columns, and only IsDefault columns whose
            // position falls in 1..count are placed.
            int visibleCount = 0;
            int i;
            for (i = 0; i < _gridColumnHeader.Count; i++)
            {
                if (_gridColumnHeader[i].Visible)
                {
                    visibleCount++;
                }
            }
            // Example for music, if the table holds every named column: 14 visible columns give 14
            // slots; default columns fill slots 3 to 9, slots 1-2 and 10-14 stay empty, giving
            // "FilePath;PlayLength;Artist;Rating;Album;Genre;TrackNo".
            string[] visibleArray = new string[visibleCount];
            int j, visibleIndex;
            for (j = 0; j < _gridColumnHeader.Count; j++)
            {
                if (
                    _gridColumnHeader[j].IsDefault &&
                    _gridColumnHeader[j].DefalutPosition > 0 &&
                    _gridColumnHeader[j].DefalutPosition <= visibleCount
                )
                {
                    // Positions are 1-based, so position 3 goes to index 2; two default columns
                    // with the same position overwrite each other and the later one wins.
                    visibleIndex = _gridColumnHeader[j].DefalutPosition - 1;
                    visibleArray[visibleIndex] = _gridColumnHeader[j].ColumnName;
                }
            }

            string visibles = string.Empty;
            int k;
            // Empty slots are skipped, so gaps in the positions do not produce empty entries
            // between semicolons.
            for (k = 0; k < visibleArray.Length; k++)
            {
                if (!string.IsNullOrEmpty(visibleArray[k]))
                {
                    visibles += visibleArray[k];
                    visibles += ";";
                }
            }

            // Only the trailing separator is removed; an empty result stays empty.
            int len = visibles.Length;
            if (len > 1)
            {
                if (visibles[len - 1] == ';')
                {
                    visibles = visibles.Remove(len - 1);
                }
            }

            return visibles;
        }

        /// <summary>
        /// 레지스트리에서 보일 컬럼 목록을 가져온다.
        /// </summary>
        private string GetRegistryVisibleColumns()
        {
            // contextmenu의 종류가 특정 카테고리 값이 아니면 예외처리
            if (Enum.IsDefined(typeof(EContentsType), _contextMenuType) == false)
                return string.Empty;

            // The stored value is a semicolon-separated list of column names for this content
            // type.
            string result = RegistryManager.GetVisibleColumns(_contextMenuType);

            // When nothing is stored yet, the default list is computed and written back, so later
            // reads return it without recomputing.
            if (result.Length == 0)
            {
                result = GetDefaultVisibleColumns();
                RegistryManager.SetVisibleColumns(result, _contextMenuType);
            }

            return result;
        }

        public void SetRegistryDefaultColumns()
        {
            // Rebuilds and stores both the default column list and the default widths, and marks
            // those columns as checked and visible.
            if (_gridColumnHeader == null)
            {
                return;
            }

            // The slot count is the highest position among IsDefault columns, but every column with a
            // position in range is placed, AlbumArt included. Slots left unfilled are skipped.
            int visibleCount = 0;
            int i;
            for (i = 0; i < _gridColumnHeader.Count; i++)
            {
                // Example for music: the highest position among IsDefault columns is TrackNo's 9,
                // so there are nine slots.
                if (_gridColumnHeader[i].IsDefault && _gridColumnHeader[i].DefalutPosition > visibleCount)
                {
                    visibleCount = _gridColumnHeader[i].DefalutPosition;
                }
            }

            string visibles = "";
            String visibleWidths = "";
            string[] columnNames = new string[visibleCount];
            string[] visibleWidthArray = new string[visibleCount];
            for (int j = 0; j < _gridColumnHeader.Count; j++)
            {
                if (_gridColumnHeader[j].DefalutPosition > 0 && _gridColumnHeader[j].DefalutPosition <= visibleCount)
                {
                    // A column's name and DefaultWidth share the same index, so the stored names
                    // and widths line up one to one.
                    columnNames[_gridColumnHeader[j].DefalutPosition - 1] = _gridColumnHeader[j].ColumnName;
                    visibleWidthArray[_gridColumnHeader[j].DefalutPosition - 1] = _gridColumnHeader[j].DefaultWidth.ToString();
                    // Columns outside the slot range keep their current IsChecked, so a reset only
                    // turns columns on; it does not uncheck extras.
                    _gridColumnHeader[j].IsChecked = true;
                    _gridColumnHeader[j].Visible = true;
                }
            }

            // Names and widths are joined in slot order with ';', and empty slots such as slot 1
            // are skipped in both lists together.
            for (int j = 0; j < visibleCount; j++)
            {
                if (string.IsNullOrEmpty(columnNames[j]))
                {
                    continue;
                }
                visibles += columnNames[j];
                visibleWidths += visibleWidthArray[j];
                visibles += ";";
                visibleWidths += ";";
            }

            // Drops the trailing ';' from each list before storing.
            visibles = visibles.Remove(visibles.Length - 1);
            visibleWidths = visibleWidths.Remove(visibleWidths.Length - 1);
            RegistryManager.SetVisibleColumns(visibles, _contextMenuType);
            RegistryManager.SetVisibleColumnsWidth(visibleWidths, _contextMenuType);

            // Every top-level checkable item is checked, matching the columns just marked; the
            // exact-type test skips separators and subclasses of MenuItem.
            foreach (var mi in this.Items)
            {
                if (mi.GetType() == typeof(MenuItem) && ((MenuItem)mi).IsCheckable)
                {
                    ((MenuItem)mi).IsChecked = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// customcontextmenu 객체를 생성할 때 사용되는 함수 중 하나
        /// </summary>
        public void AddMenuItem(EContentsType type)
        {
            // Builds the per-item menu for a content type; the items are appended to whatever
            // Items already holds.
            _contextMenuType = type;
            InitMenuItems();

            switch (_contextMenuType)
            {
                // Music gets delete, reset play count, playback, lyrics, grouping, select all,
                // track info and properties; DeselectAll is not added in this layout.
                case EContentsType.MUSIC:
                    Items.Add(mi_Delete);
                    Items.Add(mi_ResetPlayCount);
                    Items.Add(new Separator());
                    Items.Add(mi_PlayBack);

                    Items.Add(mi_Lyric);
                    Items.Add(new Separator());
                    Items.Add(mi_Grouping);
                    Items.Add(mi_SelectAll);
                    Items.Add(new Separator());
                    Items.Add(mi_MusicID);
                    Items.Add(mi_Property);
                    break;

                // Video uses the music layout without the lyrics and track-info entries.
                case EContentsType.VIDEO:
                    Items.Add(mi_Delete);
                    Items.Add(mi_ResetPlayCount);
                    Items.Add(new Separator());
                    Items.Add(mi_PlayBack);

                    Items.Add(new Separator());
                    Items.Add(mi_Grouping);
                    Items.Add(mi_SelectAll);

                    Items.Add(new Separator());
                    Items.Add(mi_Property);

                    break;
                // Photos get view in place of playback and have no reset play count item.
                case EContentsType.PHOTO:
                    Items.Add(mi_Delete);

                    Items.Add(new Separator());
                    Items.Add(mi_PhotoView);


                    Items.Add(new Separator());
                    Items.Add(mi_Grouping);

                    Items.Add(mi_SelectAll);

                    Items.Add(new Separator());
                    Items.Add(mi_Property);
                    break;
            }
        }

        /// <summary>
        /// 그리드 컨트롤의 모든 아이템이 선택되었는지 확인한다.
        /// </summary>
        public bool IsAllSelcted(DataGridControl dataGridCotnrol)
        {
            // A missing grid or collection counts as not all selected.
            if (dataGridCotnrol == null || dataGridCotnrol.SelectedItems == null || dataGridCotnrol.Items == null)
            {
                return false;
            }
            // An empty grid has 0 selected of 0 items, so it counts as all selected;
            // BuildDynamicContextMenu then shows only DeselectAll.
            if (dataGridCotnrol.SelectedItems.Count == dataGridCotnrol.Items.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 컨텍스트 메뉴의 보여지는 상태를 동적 설정한다.
        /// </summary>
        public void BuildDynamicContextMenu(DataGridControl dataGridControl, bool isTagManagerOpened)
        {
            // Three states: everything selected shows only DeselectAll, nothing selected shows
            // only SelectAll, and a partial selection shows both.
            if (IsAllSelcted(dataGridControl))
            {
                mi_SelectAll.Visibility = Visibility.Collapsed;
                mi_DeselectAll.Visibility = Visibility.Visible;
            }
            else if (dataGridControl.SelectedItems.Count == 0)
            {
                mi_SelectAll.Visibility = Visibility.Visible;
                mi_DeselectAll.Visibility = Visibility.Collapsed;
            }
            else
            {
                mi_SelectAll.Visibility = Visibility.Visible;
                mi_DeselectAll.Visibility = Visibility.Visible;
            }

            // The tag item's check mark mirrors whether the tag manager is already open, as passed
            // in by the caller.
            mi_AddTag.IsChecked = isTagManagerOpened;
        }

        /// <summary>
        /// ContextMenu를 생성한다.
        /// </summary>
        public void AddContextMenu(EContentsType type)
        {
            // Builds the richer photo and video item menus, with rating, edit and send-to
            // submenus, and binds their commands.
            _contextMenuType = type;
            InitMenuItems();

            switch (_contextMenuType)
            {
                case EContentsType.PHOTO:
                    Items.Add(mi_AddToPlayList);
                    Items.Add(mi_AddTag);
                    Items.Add(new Separator());

                    Items.Add(mi_SetRating);
                    
                    // All six star items go under SetRating, in rating order 5 down to 0 from
                    // their Tag values.
                    foreach (MenuItem m in mi_StarRatings)
                        mi_SetRating.Items.Add(m);

                    Items.Add(new Separator());
                    Items.Add(mi_Delete);

                    Items.Add(new Separator());
                    Items.Add(mi_SelectAll);
                    Items.Add(mi_DeselectAll);

                    Items.Add(new Separator());
                    // The edit submenu is filled here rather than in InitMenuItems, so calling
                    // this twice would add its children again.
                    Items.Add(mi_Edit);
                    mi_Edit.Items.Add(mi_RotateClockwise);
                    mi_Edit.Items.Add(mi_RotateCounterClockwise);
                    mi_Edit.Items.Add(mi_AutoLevel);
                    mi_Edit.Items.Add(mi_Revert);

                    Items.Add(mi_SendTo);
                    mi_SendTo.Items.Add(mi_SendToPhotoViewer);
                    mi_SendTo.Items.Add(mi_SendToSlideShow);
                    mi_SendTo.Items.Add(mi_SendToImageEditor);
                    mi_SendTo.Items.Add(mi_SendToPrinter);
                    mi_SendTo.Items.Add(mi_CDBurning);
                    mi_SendTo.Items.Add(mi_TransferToDevice);
                    mi_SendTo.Items.Add(mi_ToWeb);

                    Items.Add(new Separator());
                    Items.Add(mi_Property);

                    // Photo actions are routed through WPF commands, so their enabled state and
                    // execution come from the command bindings on the target element.
                    mi_RotateClockwise.Command = PhotoManagerCommands.RotateClockwise;
                    mi_RotateCounterClockwise.Command = PhotoManagerCommands.RotateCounterClockwise;
                    mi_AutoLevel.Command = PhotoManagerCommands.AutoLevel;
                    mi_Revert.Command = PhotoManagerCommands.RevertToOriginalImage;
                    mi_SendToPhotoViewer.Command = PhotoManagerCommands.ViewPhoto;
                    mi_SendToSlideShow.Command = PhotoManagerCommands.SlideShowEx;
                    mi_SendToImageEditor.Command = PhotoManagerCommands.ImageEditor;
                    mi_SendToPrinter.Command = PhotoManagerCommands.PrintPhoto;
                    mi_CDBurning.Command = PhotoManagerCommands.CDBurning;
                    break;

                // The video menu drops the edit submenu and offers only the video player, CD
                // burning, device and web transfer under send-to.
                case EContentsType.VIDEO:
                    Items.Add(mi_AddToPlayList);
                    Items.Add(mi_AddTag);
                    Items.Add(new Separator());

                    Items.Add(mi_SetRating);

                    foreach (MenuItem m in mi_StarRatings)
                        mi_SetRating.Items.Add(m);

                    Items.Add(new Separator());
                    Items.Add(mi_Delete);

                    Items.Add(new Separator());
                    Items.Add(mi_SelectAll);
                    Items.Add(mi_DeselectAll);

                    Items.Add(new Separator());
                    Items.Add(mi_SendTo);
                    mi_SendTo.Items.Add(mi_SendToVideoPlayer);
                    mi_SendTo.Items.Add(mi_CDBurning);
                    mi_SendTo.Items.Add(mi_TransferToDevice);
                    mi_SendTo.Items.Add(mi_ToWeb);
                    Items.Add(new Separator());
                    Items.Add(mi_Property);

                    // For video, device transfer is bound to a command; the photo branch does not
                    // assign one to that item.
                    mi_SendToVideoPlayer.Command = VideoManagerCommands.VideoPlayer;
                    mi_CDBurning.Command = VideoManagerCommands.CDBurning;
                    mi_TransferToDevice.Command = VideoManagerCommands.ToDevice;
                    break;
            }
        }

        /// <summary>
        /// TableView ColumHeader의 Grouping contextmenu를 초기화한다.
        /// </summary>
        public void AddGroupMenuItem(DataGridControl grid, ObservableCollection<TableColumnHeader> columnHeader, ViewStyle viewStyle)
        {
            // Nothing is rebuilt when the grid or the column list is missing, and the previous
            // grouping submenu is then kept.
            if (grid == null || columnHeader == null)
            {
                return;
            }
            _gridControl = grid;

            // The grouping submenu is rebuilt from scratch each call, so it reflects the current
            // grouping state.
            mi_Grouping.Items.Clear();

            MenuItem mi = new MenuItem();
            mi.Header = Res.CTM_Ungroup;
            // The ungroup item starts disabled and is enabled below only when a listed column
            // matches the current grouping.
            mi.IsEnabled = false;
            mi.Click += new RoutedEventHandler(UnGroup_Click);

            mi_Grouping.FocusVisualStyle = null;
            mi_Grouping.Items.Add(mi);
            mi_Grouping.Items.Add(new Separator());

            _currentViewStyle = viewStyle;

            // Only the first group description is compared, so nested grouping beyond the first
            // level is not reflected in the check marks.
            ObservableCollection<GroupDescription> groupDescriptions = _gridControl.Items.GroupDescriptions;

            foreach (var col in columnHeader)
            {
                if (!col.IsGroupingSupported)
                {
                    continue;
                }

                // A new header holding only the title and name is used as DataContext, so
                // GroupByItem_Click sets IsChecked on this copy, not on the column list.
                TableColumnHeader colHeader = new TableColumnHeader();
                colHeader.Title = col.Title;
                colHeader.ColumnName = col.ColumnName;

                MenuItem mitem = new MenuItem();
                mitem.Header = col.Title;
                mitem.DataContext = colHeader;
                mitem.Click += new RoutedEventHandler(GroupByItem_Click);

                if (groupDescriptions != null)
                {
                    if (groupDescriptions.Count > 0)
                    {
                        Xceed.Wpf.DataGrid.DataGridGroupDescription groupDescription = groupDescriptions[0] as Xceed.Wpf.DataGrid.DataGridGroupDescription;
                        // The grouped property name is compared with the column name to decide
                        // which entry gets the check mark.
                        string fieldName = groupDescription.PropertyName;

                        if (fieldName.Equals(col.ColumnName))
                        {
                            mitem.IsChecked = true;
                            mi.IsEnabled = true;
                        }
                    }
                }

                // Date-taken grouping gets year, month and day sub-items, each carrying the same
                // header copy so the handler knows the column.
                if (col.ColumnName == "DatePictured")
                {
                    MenuItem mi_Year, mi_Month, mi_Day;
                    mi_Year = new MenuItem();
                    mi_Month = new MenuItem();
                    mi_Day = new MenuItem();

                    mi_Year.Header = CalleVex.Common.Resources.Res.CMN_Year;
                    mi_Month.Header = CalleVex.Common.Resources.Res.CMN_Month;
                    mi_Day.Header = CalleVex.Common.Resources.Res.CMN_Day;

                    mi_Year.DataContext = colHeader;
                    mi_Month.DataContext = colHeader;
                    mi_Day.DataContext = colHeader;

                    mi_Year.Click += new RoutedEventHandler(GroupByItem_Click);
                    mi_Month.Click += new RoutedEventHandler(GroupByItem_Click);
                    mi_Day.Click += new RoutedEventHandler(GroupByItem_Click);

                    mitem.Items.Add(mi_Year);
                    mitem.Items.Add(mi_Month);
                    mitem.Items.Add(mi_Day);

                    string ColumnName = "DatePictured";
                    // The stored grouping value for photos in this view style is read to find
                    // which sub-level to check.
                    string grouping = RegistryManager.GetGroupingColumnByViewStyle(EContentsType.PHOTO, _currentViewStyle);
                    string subColumn = "";
                    if (!string.IsNullOrEmpty(grouping))
                    {
                        if (grouping.StartsWith(ColumnName))
                        {
                            // The stored value is the column name followed by the sub-level text,
                            // so the prefix is cut off; e.g. "DatePictured" plus the year label
                            // leaves the year label, while "UnGroup" leaves an empty string.
                            subColumn = grouping.Substring(ColumnName.Length, grouping.Length - ColumnName.Length);
                        }
                    }

                    // The sub-level is resolved through DateGroupDescription rather than by
                    // comparing strings, so the check mark follows the same parsing the grouping
                    // itself uses.
                    DateGroupDescription dateGroupDescription = new DateGroupDescription(col.ColumnName);
                    dateGroupDescription.SetDatePicturedSubGroup(subColumn);
                    switch (dateGroupDescription.SubGroupingKey)
                    {
                        case DateGroupDescription.EnumSubGroupingKey.Year:
                            mi_Year.IsChecked = true;
                            break;
                        case DateGroupDescription.EnumSubGroupingKey.Month:
                            mi_Month.IsChecked = true;
                            break;
                        case DateGroupDescription.EnumSubGroupingKey.Day:
                            mi_Day.IsChecked = true;
                            break;
                    }
                }



                // Every groupable column becomes an entry, after the ungroup item and separator,
                // in column-list order.
                mi_Grouping.Items.Add(mitem);
            }
        }

        public void AddMenuItem(IList<IDevice> deviceList, object listContainer)
        {
            // Device menus always start from an empty menu, so an early return below leaves the
            // menu with no items.
            this.Items.Clear();
            _deviceList = deviceList;
            // The container type is compared exactly, so a subclass of DataGridControl or
            // List<string> matches neither branch and the previous path list is kept.
            if (listContainer.GetType() == typeof(DataGridControl))
            {
                DataGridControl grid = listContainer as DataGridControl;
                // With no selected rows the method returns before listing devices, leaving the
                // menu empty.
                if (grid.SelectedItems.Count == 0)
                {
                    return;
                }

                if (_temporaryItems == null)
                {
                    _temporaryItems = new List<string>();
                }
                else
                {
                    _temporaryItems.Clear();
                }

                // Each selected item is treated as a System.Data.DataRow with a FilePath field,
                // and only paths that exist on disk are kept.
                foreach (System.Data.DataRow dataRow in grid.SelectedItems)
                {
                    if (File.Exists(dataRow["FilePath"].ToString()))
                    {
                        _temporaryItems.Add(dataRow["FilePath"].ToString());
                    }
                }
            }
            else if (listContainer.GetType() == typeof(List<string>))
            {
                // The old list is cleared before being replaced; if that old list came from a
                // caller, the caller sees it emptied.
                if (_temporaryItems != null)
                {
                    _temporaryItems.Clear();
                }

                // The caller's list is held by reference, not copied, so DeviceMenu_Click clearing
                // it also empties the caller's list.
                _temporaryItems = listContainer as List<string>;
            }

            {
                int deviceCount = 0;
                ObservableCollection<DeviceMenu> deviceListMenu = new ObservableCollection<DeviceMenu>();
                // Only devices with at least one connection are offered, and the first
                // connection's ID identifies the transfer target.
                foreach (IDevice device in deviceList)
                {
                    if (device.DeviceConnectionList.Count > 0)
                    {
                        DeviceMenu deviceMenu = new DeviceMenu();
                        deviceMenu.DeviceID = device.DeviceConnectionList[0].DeviceConnectionID;
                        deviceMenu.DeviceName = device.ModelName;
                        deviceListMenu.Add(deviceMenu);
                        deviceCount++;
                    }
                }
                // With no connected devices the menu stays empty and mi_ToDevice keeps its
                // previous value.
                if (deviceCount == 0)
                {
                    return;
                }

                // Device items are created in the same order as the filtered devices and added to
                // the menu in that order.
                InitMenuItems(deviceCount, deviceListMenu);
                {
                    for (int index = 0; index < deviceCount; index++)
                    {
                        this.Items.Add(mi_ToDevice[index]);
                        // Each new item gets one Click handler; because the items are new on every
                        // call, handlers are not stacked.
                        mi_ToDevice[index].Click += new RoutedEventHandler(DeviceMenu_Click);
                    }
                }
            }
        }

        private void DeviceMenu_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is sent when no paths were collected or a previous click already consumed
            // them.
            if (_temporaryItems == null || _temporaryItems.Count == 0)
            {
                return;
            }
            List<int> _deviceID = new List<int>();
            MenuItem mi = sender as MenuItem;
            if (mi == null)
            {
                return;
            }

            DeviceMenu selectedMenuItem = mi.DataContext as DeviceMenu;

            // Transfers target a single device, the one whose DeviceMenu is the clicked item's
            // DataContext.
            _deviceID.Add(selectedMenuItem.DeviceID);
            string[] _filePath = new string[_temporaryItems.Count];
            // Paths are copied into an array so the event keeps its own list after the clear
            // below.
            _temporaryItems.CopyTo(_filePath);

            DownloadTransferEventArgs eventArgs = new DownloadTransferEventArgs
            {
                Destination = WidgetEventDestination.Devicemanager,
                EventName = WidgetEventName.UploadTransfer,

                DeviceID = _deviceID,
                FilePath = _filePath
            };

            // The upload request is sent as a widget event addressed to the device manager rather
            // than handled here.
            WidgetEventAgent.CallEvent(this, eventArgs);

            // After sending, the path list is cleared and dropped, so the menu must be rebuilt
            // before another transfer can happen.
            _temporaryItems.Clear();
            _temporaryItems = null;
        }

        /// <summary>
        /// TableView의 ColumnHeader contextmenu를 추가한다
        /// </summary>
        public void AddColumnHeaderMenuItem(DataGridControl grid)
        {
            // The grid is stored for the reset and auto-size handlers and for
            // ColumnHeaderMenuItem_Click.
            _gridControl = grid;

            #region column header initialize
            // The reset item carries the grid in its DataContext, but its handler works on
            // _gridControl.
            MenuItem itemReset = new MenuItem();
            itemReset.Header = Res.CTM_ResetColumn;
            itemReset.IsCheckable = false;
            itemReset.Click += new RoutedEventHandler(resetColumnMenuItem_Click);
            itemReset.DataContext = grid;
            Items.Add(itemReset);

            MenuItem itemAdjust = new MenuItem();
            itemAdjust.IsCheckable = false;
            itemAdjust.Header = Res.CTM_AutoSizeColumn;
            itemAdjust.Click += new RoutedEventHandler(adjustColumnWidthMenuItem_Click);
            Items.Add(itemAdjust);

            Items.Add(new Separator());


            // Reads the stored names (writing defaults first if none are stored) to decide which
            // entries start checked.
            string visibleColumns = GetRegistryVisibleColumns();
            string[] visibleNames = visibleColumns.Split(';');
            for (int i = 0; i < _gridColumnHeader.Count; i++)
            {
                if (_gridColumnHeader[i].Visible)
                {
                    MenuItem mItem = new MenuItem();
                    mItem.DataContext = _gridColumnHeader[i];
                    // FilePath is never checkable; together with the exclusion below, the title
                    // column cannot be turned off from this menu.
                    if (_gridColumnHeader[i].ColumnName.CompareTo("FilePath") != 0)
                    {
                        mItem.IsCheckable = true;
                    }
                    mItem.Header = _gridColumnHeader[i].Title;
                    mItem.Click += new RoutedEventHandler(ColumnHeaderMenuItem_Click);
                    for (int j = 0; j < visibleNames.Length; j++)
                    {
                        // A match marks both the menu item and the header, so ShowVisibleColumns
                        // later sees the same checked set.
                        if (_gridColumnHeader[i].ColumnName.CompareTo(visibleNames[j]) == 0)
                        {
                            mItem.IsChecked = true;
                            _gridColumnHeader[i].IsChecked = true;
                        }
                    }
                    // Columns titled with the selection label, and the FileName and FilePath
                    // columns, get no menu entry, although their headers may still be marked
                    // checked above.
                    if (mItem.Header.ToString().CompareTo(Res.CMN_Select) != 0)
                    {
                        if (_gridColumnHeader[i].ColumnName.CompareTo("FileName") != 0 && _gridColumnHeader[i].ColumnName.CompareTo("FilePath") != 0)
                        {
                            Items.Add(mItem);
                        }
                    }
                }
            }
            #endregion
        }

        private void adjustColumnWidthMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Every listed column, visible or hidden, is reset to its DefaultWidth; each header
            // name must exist among the grid's columns for this lookup.
            for (int i = 0; i < _gridColumnHeader.Count; i++)
            {
                _gridControl.Columns[_gridColumnHeader[i].ColumnName].Width = _gridColumnHeader[i].DefaultWidth;
            }

            // Only the widths of the columns now visible are saved, in visible order.
            string visibleColumnsWidth = GetCurrentVisibleColumnsWidth(_gridControl);
            RegistryManager.SetVisibleColumnsWidth(visibleColumnsWidth, _contextMenuType);
        }

        private void resetColumnMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Stores the default names and widths first, then reapplies them to the grid through
            // ShowVisibleColumns.
            SetRegistryDefaultColumns();
            ShowVisibleColumns(_gridControl, true);
        }

        /// <summary>
        /// TableView의 현재 Visible 컬럼들을 가져온다.
        /// </summary>
        public string GetCurrentVisibleColumns(DataGridControl grid)
        {
            string visibles = string.Empty;

            // Names are joined in VisibleColumns order, which ShowVisibleColumns later uses as
            // display positions.
            for (int i = 0; i < grid.VisibleColumns.Count; i++)
            {
                visibles += grid.VisibleColumns[i].FieldName;
                visibles += ";";
            }

            // Only the trailing ';' is removed; a grid with no visible columns yields an empty
            // string.
            int len = visibles.Length;
            if (len > 1)
            {
                if (visibles[len - 1] == ';')
                {
                    visibles = visibles.Remove(len - 1);
                }
            }

            return visibles;
        }

        public string GetCurrentVisibleColumnsWidth(DataGridControl grid)
        {
            string visibles = string.Empty;

            for (int i = 0; i < grid.VisibleColumns.Count; i++)
            {
                // Widths are written with double formatting, so a fractional width such as 95.5
                // later fails ShowVisibleColumns' integer parse and that column keeps its default
                // width.
                visibles += grid.VisibleColumns[i].Width.ToString();
                visibles += ";";
            }

            int len = visibles.Length;
            if (len > 1)
            {
                if (visibles[len - 1] == ';')
                {
                    visibles = visibles.Remove(len - 1);
                }
            }

            return visibles;
        }

        /// <summary>
        /// Shorthand that passes false; the flag is not read inside the two-argument overload.
        /// </summary>
        public void ShowVisibleColumns(DataGridControl grid)
        {
            ShowVisibleColumns(grid, false);
        }

        public void ShowVisibleColumns(DataGridControl grid, bool isFromRegistry)
        {
            // Applies the header list to the grid, then reorders and resizes the columns from the
            // stored names and widths.
            string visibleColumns = string.Empty;
            visibleColumns = GetRegistryVisibleColumns();
            string visibleColumnsWidth = RegistryManager.GetVisibleColumnsWidth(_contextMenuType);
            string[] visibleNames = visibleColumns.Split(';');
            // checkCount counts checked headers and later limits how many stored names are
            // positioned and sized.
            int checkCount = 0;

            for (int i = 0; i < _gridColumnHeader.Count; i++)
            {
                if (_gridColumnHeader[i].IsChecked)
                {
                    checkCount++;
                }
                // Columns missing from the grid are skipped; for the rest, visibility follows
                // IsChecked and position, width and minimum width are reset to the defaults.
                if (grid.Columns[_gridColumnHeader[i].ColumnName] != null)
                {
                    _gridColumnHeader[i].Visible = _gridColumnHeader[i].IsChecked;
                    grid.Columns[_gridColumnHeader[i].ColumnName].Visible = _gridColumnHeader[i].IsChecked;
                    grid.Columns[_gridColumnHeader[i].ColumnName].VisiblePosition = _gridColumnHeader[i].DefalutPosition;
                    grid.Columns[_gridColumnHeader[i].ColumnName].Width = _gridColumnHeader[i].DefaultWidth;
                    grid.Columns[_gridColumnHeader[i].ColumnName].MinWidth = _gridColumnHeader[i].MinWidth;
                    // Headers with TitleVisibility off get a blank title, as the thumbnail and DRM
                    // columns do.
                    if (_gridColumnHeader[i].TitleVisibility)
                    {
                        grid.Columns[_gridColumnHeader[i].ColumnName].Title = _gridColumnHeader[i].Title;
                    }
                    else
                    {
                        grid.Columns[_gridColumnHeader[i].ColumnName].Title = "";
                    }
                }
            }
            // The count is capped at the number of stored names, so the loops below never index
            // past the stored list.
            if (checkCount > visibleNames.Length)
            {
                checkCount = visibleNames.Length;
            }
            if (checkCount > 0)
            {
                for (int i = 0; i < _gridColumnHeader.Count; i++)
                {
                    TableColumnHeader columnHeader = _gridColumnHeader[i];

                    // When a thumbnail column is listed, row layout follows its checked state: a
                    // checked thumbnail gives auto-height rows with centred cells, an unchecked
                    // one gives 20-pixel rows with top-aligned cells.
                    if (columnHeader.ColumnName.Equals("Image") || columnHeader.ColumnName.Equals("AlbumArt"))
                    {
                        VerticalAlignment va = VerticalAlignment.Center;
                        if (!columnHeader.IsChecked)
                        {
                            va = VerticalAlignment.Top;
                        }

                        // Rows are taken from _gridControl, not the grid parameter, and only rows
                        // that currently have a container are changed.
                        foreach (var item in _gridControl.Items)
                        {
                            Xceed.Wpf.DataGrid.DataRow row = (_gridControl.GetContainerFromItem(item) as Xceed.Wpf.DataGrid.DataRow);
                            if (row != null)
                            {
                                if (!columnHeader.IsChecked)
                                {
                                    row.Height = 20;
                                }
                                else
                                {
                                    // NaN lets the row size to its content, which leaves room for
                                    // the thumbnail image.
                                    row.Height = Double.NaN;
                                }

                                foreach (var c in row.Cells)
                                {
                                    DataCell dataCell = c as DataCell;
                                    dataCell.VerticalContentAlignment = va;
                                    dataCell.UpdateLayout();
                                }
                            }
                        }
                    }
                }
            }

            // For photos and videos the stored names take positions 0, 1, 2… in stored order.
            if (_contextMenuType == EContentsType.PHOTO || _contextMenuType == EContentsType.VIDEO)
            {
                for (int i = 0; i < checkCount; i++)
                {
                    if (grid.Columns[visibleNames[i]] != null)
                    {
                        grid.Columns[visibleNames[i]].VisiblePosition = i;
                    }
                }
            }
            else
            {
                // Music always shows the NID column first at a fixed 40-pixel width, so the stored
                // names start at position 1; e.g. "FilePath;PlayLength" gives NID 0, FilePath 1,
                // PlayLength 2.
                grid.Columns["NID"].Visible = true;
                grid.Columns["NID"].VisiblePosition = 0;
                grid.Columns["NID"].MinWidth = 40;
                grid.Columns["NID"].MaxWidth = 40;

                if (checkCount <= visibleNames.Length)
                {
                    for (int i = 0; i < checkCount; i++)
                    {
                        DataGridControl dataGrid = grid;
                        Column dataGridColumn = dataGrid.Columns[visibleNames[i]];
                        if (dataGridColumn != null)
                        {
                            dataGrid.Columns[visibleNames[i]].VisiblePosition = i + 1;
                        }
                    }
                }

            }

            // Stored widths are matched to stored names by index, so both lists must have been
            // written in the same order.
            if (visibleColumnsWidth.Length > 0)
            {
                string[] visibleNamesWidth = visibleColumnsWidth.Split(';');
                if (checkCount <= visibleNamesWidth.Length)
                {
                    for (int i = 0; i < checkCount; i++)
                    {
                        DataGridControl dataGrid = grid;
                        Column dataGridColumn = dataGrid.Columns[visibleNames[i]];
                        int colWidth = 0;

                        // Only widths that parse as whole numbers are applied; others leave the
                        // default width set above.
                        if (dataGridColumn != null && Int32.TryParse(visibleNamesWidth[i], out colWidth))
                        {
                            dataGrid.Columns[visibleNames[i]].Width = colWidth;
                        }
                    }
                }
            }
        }

        private void ColumnHeaderMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // WPF toggles IsChecked on a checkable item before raising Click, so the item's state
            // is already the new choice.
            MenuItem mItem = sender as MenuItem;
            TableColumnHeader columnHeader = mItem.DataContext as TableColumnHeader;
            columnHeader.IsChecked = mItem.IsChecked;
            List<string> strColumns = new List<string>();
            if (columnHeader.IsChecked)
            {
                bool isLast = false;
                // When the column's default position is past the visible count it is appended;
                // e.g. with 3 visible columns, Artist (position 5) goes last.
                if (_gridControl.VisibleColumns.Count < columnHeader.DefalutPosition)
                {
                    isLast = true;
                }
                for (int i = 0; i < _gridControl.VisibleColumns.Count; i++)
                {
                    // Otherwise it is inserted just before the visible column at index position-1;
                    // with 8 visible columns, Album (position 7) lands at index 6.
                    if (!isLast && i == columnHeader.DefalutPosition - 1)
                    {
                        strColumns.Add(columnHeader.ColumnName);
                    }

                    strColumns.Add(_gridControl.VisibleColumns[i].FieldName);
                }
                if (isLast)
                {
                    strColumns.Add(columnHeader.ColumnName);
                }
            }
            else
            {
                // Unchecking rebuilds the list without the column, keeping the order of the rest.
                for (int i = 0; i < _gridControl.VisibleColumns.Count; i++)
                {
                    if (!columnHeader.ColumnName.Equals(_gridControl.VisibleColumns[i].FieldName))
                    {
                        strColumns.Add(_gridControl.VisibleColumns[i].FieldName);
                    }
                }
            }

            if (strColumns.Count > 0)
            {
                // Every grid column is shown at its index in the new list or hidden, so the grid
                // matches the list exactly.
                for (int i = 0; i < _gridControl.Columns.Count; i++)
                {
                    if (strColumns.Contains(_gridControl.Columns[i].FieldName))
                    {
                        int index = strColumns.IndexOf(_gridControl.Columns[i].FieldName);
                        _gridControl.Columns[i].Visible = true;
                        _gridControl.Columns[i].VisiblePosition = index;
                    }
                    else
                    {
                        _gridControl.Columns[i].Visible = false;
                    }

                    // After a column is removed, stretching is turned off so the remaining columns
                    // keep their widths instead of filling the gap.
                    if (!columnHeader.IsChecked)
                    {
                        TableView tableView = _gridControl.View as TableView;
                        if (tableView != null)
                        {
                            tableView.ColumnStretchMode = ColumnStretchMode.None;
                        }
                    }

                    // Toggling a thumbnail column also changes row height and cell alignment, in
                    // the same way as in ShowVisibleColumns.
                    if (columnHeader.ColumnName.CompareTo("Image") == 0 || columnHeader.ColumnName.CompareTo("AlbumArt") == 0)
                    {
                        VerticalAlignment va = VerticalAlignment.Center;
                        if (!columnHeader.IsChecked)
                        {
                            va = VerticalAlignment.Top;
                        }

                        foreach (var item in _gridControl.Items)
                        {
                            Xceed.Wpf.DataGrid.DataRow tRow = (_gridControl.GetContainerFromItem(item) as Xceed.Wpf.DataGrid.DataRow);
                            if (tRow != null)
                            {
                                if (!columnHeader.IsChecked)
                                {
                                    (tRow).Height = 20;
                                }
                                else
                                {
                                    (tRow).Height = Double.NaN;
                                }

                                foreach (var c in tRow.Cells)
                                {
                                    DataCell dataCell = c as DataCell;
                                    dataCell.VerticalContentAlignment = va;
                                    dataCell.UpdateLayout();
                                }
                            }
                        }
                    }
                }
            }

            // The new order and widths are stored before the refresh below, because
            // ShowVisibleColumns rereads them from the registry.
            string visibleColumns = GetCurrentVisibleColumns(_gridControl);
            RegistryManager.SetVisibleColumns(visibleColumns, _contextMenuType);


            // 보여지는 컬럼의 넓이도 레지스트리에 저장되도록 한다.
            string visibleColumnsWidth = GetCurrentVisibleColumnsWidth(_gridControl);
            RegistryManager.SetVisibleColumnsWidth(visibleColumnsWidth, _contextMenuType);

            // Reapplies defaults and then the stored order and widths, so the grid ends in the
            // state just stored.
            ShowVisibleColumns(_gridControl);
        }
        #endregion

        #region Grouping contextmenu 부분
        //---------------------Grouping--------------------------//
        //--------------Click 이벤트 부분------------------//

        /// <summary>
        /// 그루핑 컨텍스트 메뉴 중 하나를 클릭했을 때 수행되는 함수
        /// DataGridControl의 items.GroupDescriptions에 column명을 넣는다.
        /// </summary>
        private void GroupByItem_Click(object sender, RoutedEventArgs e)
        {
            // Handles every grouping entry, including the date sub-items, and replaces any current
            // grouping with one level on the chosen column.
            MenuItem mi = sender as MenuItem;

            if (mi == null)
            {
                return;
            }
            //DB Column Name (FieldName 아님)
            TableColumnHeader colHeader = mi.DataContext as TableColumnHeader;
            if (colHeader == null)
            {
                return;
            }

            // Click bubbles from a date sub-item up to its parent entry, which has this handler
            // too; the parent's header is the column title, so that second call returns here.
            if (colHeader.ColumnName.Equals("DatePictured") &&
                (!mi.Header.Equals(CalleVex.Common.Resources.Res.CMN_Year) &&
                !mi.Header.Equals(CalleVex.Common.Resources.Res.CMN_Month) &&
                !mi.Header.Equals(CalleVex.Common.Resources.Res.CMN_Day)))
            {
                return;
            }

            // This marks the header copy made in AddGroupMenuItem, not the entry in the column
            // list.
            colHeader.IsChecked = true;
            ObservableCollection<GroupDescription> groupDescriptions = _gridControl.Items.GroupDescriptions;

            // DeferRefresh batches the clear, sort and group changes into one refresh of the
            // grid's view.
            using (_gridControl.Items.DeferRefresh())
            {
                groupDescriptions.Clear();

                string fieldName = colHeader.ColumnName;

                // Grouping by date taken sorts newest first; the sub-level is parsed from the
                // clicked item's header.
                if (colHeader.ColumnName.Equals("DatePictured"))
                {
                    // DatePictured 로 그룹핑 시 sorting은 DatePictured순으로 정렬한다. 인접 그룹간의 정렬이 다르면 보기 어색해짐
                    ((DataGridCollectionView)_gridControl.ItemsSource).SortDescriptions.Clear();
                    ((DataGridCollectionView)_gridControl.ItemsSource).SortDescriptions.Add(new System.ComponentModel.SortDescription { PropertyName = fieldName, Direction = ListSortDirection.Descending });

                    DateGroupDescription dateGroupDescription = new DateGroupDescription(fieldName);
                    dateGroupDescription.SetDatePicturedSubGroup(mi.Header.ToString());
                    groupDescriptions.Add(dateGroupDescription);

                    // The stored value joins the column name and the sub-level label, which
                    // AddGroupMenuItem later splits by the prefix.
                    fieldName = fieldName + mi.Header.ToString();
                }
                else
                {
                    ((DataGridCollectionView)_gridControl.ItemsSource).SortDescriptions.Clear();
                    ((DataGridCollectionView)_gridControl.ItemsSource).SortDescriptions.Add(new System.ComponentModel.SortDescription { PropertyName = fieldName, Direction = ListSortDirection.Ascending });

                    // Other columns sort ascending by the same field and group by its raw value;
                    // ItemsSource must be a DataGridCollectionView for these casts to succeed.
                    Xceed.Wpf.DataGrid.DataGridGroupDescription groupDescription = new Xceed.Wpf.DataGrid.DataGridGroupDescription(fieldName);
                    groupDescriptions.Add(groupDescription);
                }

                // The choice is stored per content type and view style so each view restores its
                // own grouping.
                RegistryManager.SetGroupingColumnByViewStyle(_contextMenuType, _currentViewStyle, fieldName);
            }

            // Raised after the refresh has been applied, so listeners see the new grouping.
            this.RaiseEvent(new RoutedEventArgs(GroupDescriptionChangedEvent));
        }

        private void UnGroup_Click(object sender, RoutedEventArgs e)
        {
            // "UnGroup" is the stored value for no grouping; it has no date prefix, so
            // AddGroupMenuItem leaves no sub-level checked.
            RegistryManager.SetGroupingColumnByViewStyle(_contextMenuType, _currentViewStyle, "UnGroup");
            _gridControl.Items.GroupDescriptions.Clear();

            this.RaiseEvent(new RoutedEventArgs(GroupDescriptionChangedEvent));
        }

        #endregion

        #region GroupDescriptionChangedEvent
        /// <summary>
        /// GroupDescription이 변경될 때 발생되는 이벤트
        /// </summary>
        public static RoutedEvent GroupDescriptionChangedEvent = EventManager.RegisterRoutedEvent(
            "GroupDescriptionChanged",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(CustomContextMenu)
        );

        /// <summary>
        /// Standard CLR wrapper over the routed event, so handlers can be attached on this menu or
        /// on any ancestor it bubbles to.
        /// </summary>
        public event RoutedEventHandler GroupDescriptionChanged
        {
            add { this.AddHandler(GroupDescriptionChangedEvent, value); }
            remove { this.RemoveHandler(GroupDescriptionChangedEvent, value); }
        }
        #endregion

        /// <summary>
        /// Leaves the content type at its default and builds no column list; callers must go
        /// through AddMenuItem(type) or AddContextMenu before using it.
        /// </summary>
        public CustomContextMenu()
            : base()
        {

        }

        public CustomContextMenu(EContentsType type, bool isAlbum)
            : this()
        {
            // Album menus get their items immediately; other menus only get the column list here
            // and receive items from the Add methods.
            if (isAlbum)
            {
                _contextMenuType = type;
                InitAlbumMenus();
            }
            else
            {
                _contextMenuType = type;
                InitColumHeader();
            }
        }

        public void SetMenuItemStyle(Style style)
        {
            // Applies one style to the named menu items; the album, device and dynamically created
            // column and grouping items are not in this list.
            mi_Property.Style = style;
            mi_Delete.Style = style;
            mi_PlayBack.Style = style;
            mi_SelectAll.Style = style;
            mi_DeselectAll.Style = style;
            mi_Lyric.Style = style;
            mi_LyricsInsert.Style = style;
            mi_LyricsSearch.Style = style;
            mi_LyricsView.Style = style;
            mi_LyricsEdit.Style = style;
            mi_LyricsDelete.Style = style;
            mi_ResetPlayCount.Style = style;
            mi_MusicID.Style = style;
            mi_GetAlbumArt.Style = style;
            mi_PhotoView.Style = style;
            mi_Grouping.Style = style;
            mi_AddToPlayList.Style = style;
            mi_AddTag.Style = style;
            mi_SetRating.Style = style;
            mi_Edit.Style = style;
            mi_RotateClockwise.Style = style;
            mi_RotateCounterClockwise.Style = style;
            mi_AutoLevel.Style = style;
            mi_Revert.Style = style;
            mi_SendTo.Style = style;
            mi_SendToPhotoViewer.Style = style;
            mi_SendToSlideShow.Style = style;
            mi_SendToImageEditor.Style = style;
            mi_SendToPrinter.Style = style;
            mi_CDBurning.Style = style;
            mi_TransferToDevice.Style = style;
            mi_ToWeb.Style = style;
            mi_SendToVideoPlayer.Style = style;
            // Star items exist only after InitMenuItems, so null slots are skipped when this runs
            // earlier.
            foreach (MenuItem m in mi_StarRatings)
                if (m != null)
                    m.Style = style;
        }
    }
}
