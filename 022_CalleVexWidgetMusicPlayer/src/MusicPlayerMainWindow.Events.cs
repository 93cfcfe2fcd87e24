/*
 * Handles events for the music player widget's main window. Add and delete events on the play list
 * items table are copied into the shown list _tableList, and the current track moves off a deleted
 * item. Requests from other widgets (play, play album, append, stop) and device disconnects are
 * answered. Size changes drive the fold layout, and settings are written to the registry on close.
 * The two context menus are built, enabled and handled here. Rows are matched by parsing
 * PlayListID and ItemID to long and comparing them with _playInfo.nAlbumID and _currentItem. Work
 * started from the table handlers runs synchronously on the window's dispatcher through
 * Dispatcher.Invoke.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;

using System.Windows.Threading;
using System.Reflection;

using Microsoft.Win32;

using CalleVex.Media;

using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using System.Windows.Resources;

using CalleVex.Common.Data;
using CalleVex.Common.Util;

using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Views;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;

using DataRow = System.Data.DataRow;

namespace CalleVex.Widget.MusicPlayer
{
    public partial class MusicPlayerMainWindow : UserControl
    {
        #region Event
        #region DBManager Event

        /// <summary>
        /// Reacts only to added rows whose PlayListID equals the play list now shown
        /// (_playInfo.nAlbumID), and adds that item to the view by its ItemID. Changes, commits and
        /// other actions are ignored. long.Parse throws if the stored PlayListID or ItemID is not
        /// numeric text.
        /// </summary>
        private void OnTablePlayListItems_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Add)
            {
                DataRow addRow = e.Row;

                if (_playInfo.nAlbumID == long.Parse(addRow["PlayListID"].ToString()))
                {  // 현재 List와 대조
                    Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                    {
                        AddDataTableItemByNID(long.Parse(addRow["ItemID"].ToString()));

                    })); // Invork
                }
            }
        }
        /// <summary>
        /// Runs on RowDeleting, before the row is marked deleted, so its columns can still be read
        /// by name. It works in two independent steps. First, if the deleted row is the item now
        /// playing, playback moves away from it. Second, if the row belongs to the shown play list,
        /// the matching row is removed from _tableList and MakePlayOrderList is called again.
        /// </summary>
        private void OnTablePlayListItems_RowDeleting(object sender, System.Data.DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Delete)
            {
                DataRow deleteRow = e.Row;

                if (_currentItem != null &&
                    _currentItem.nAlbumID == long.Parse(deleteRow["PlayListID"].ToString()) &&
                    _currentItem.nItemID == long.Parse(deleteRow["ItemID"].ToString()))
                {
                    // Clears the playing mark on the item before deciding whether to stop or
                    // advance.
                    SetIsPlay(_currentItem, false);

                    // With only one playable item, or repeat-one mode, there is no other track to
                    // move to, so playback stops. Otherwise _currentItem becomes the row
                    // GetNextRow returns, and _isDeleteChangeMusic records that the change came
                    // from a delete.
                    if (GetPlayableCount() == 1 || _playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_One)
                    {
                        Stop();
                    }
                    else
                    {
                        _currentItem = GetNextRow(_currentItem);
                        _isDeleteChangeMusic = true;
                    }
                }

                // Runs whether or not the deleted row was the current item. Only rows of the shown
                // play list are mirrored in _tableList.
                if (_playInfo.nAlbumID == long.Parse(deleteRow["PlayListID"].ToString()))
                {
                    // Matches on ItemID compared as text. The break after the first match means at
                    // most one row is removed, and the foreach never moves on over the changed
                    // Rows collection, which would throw.
                    foreach (DataRow tRow in _tableList.Rows)
                    {
                        if (tRow["ItemID"].ToString().Equals(deleteRow["ItemID"].ToString()))
                        {
                            try
                            {
                                // A failed removal is logged and not rethrown, so the deletion in
                                // the source table still goes ahead.
                                _tableList.Rows.Remove(tRow);
                            }
                            catch (Exception ex)
                            {
                                OBRARENLogger.Log("[MPW] OnTablePlayListItems_RowDeleting : "+ex.ToString());
                            }
                            // Both branches call MakePlayOrderList on the dispatcher. With a
                            // current item this happens only if it belongs to the same play list
                            // as the deleted row. With no current item it always happens.
                            if (_currentItem != null)
                            {
                                if (deleteRow["PlayListID"].ToString().Equals(_currentItem.nAlbumID.ToString()))
                                {
                                    try
                                    {
                                        Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                                        {
                                            MakePlayOrderList();

                                        })); // Invork 
                                    }
                                    catch (Exception ex)
                                    {
                                        OBRARENLogger.Log("[MPW] OnTablePlayListItems_RowDeleting : "+ex.ToString());
                                    }
                                }
                            }
                            else
                            {
                                try
                                {
                                    Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                                    {
                                        MakePlayOrderList();

                                    })); // Invork 
                                }
                                catch (Exception ex)
                                {
                                    OBRARENLogger.Log("[MPW] OnTablePlayListItems_RowDeleting : " + ex.ToString());
                                }
                            }

                            break;
                        }
                    }
                }
            }
        }

        #endregion

        #region Widget Event

        /// <summary>
        /// Has two independent parts. Events addressed CALL_FROM_OTHER_WIDGET are handled by
        /// EventName. DEVICE_DISCONNECT is then checked whatever the destination. An event matching
        /// neither part does nothing.
        /// </summary>
        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            #region CALL_FROM_OTHER_WIDGET

            if (args.Destination == WidgetEventDestination.CALL_FROM_OTHER_WIDGET)
            {
                if (args.EventName == WidgetEventName.PLAY_MUSIC)
                {
                    FileWidgetEventArgs fileargs = args as FileWidgetEventArgs;

                    // A PLAY_MUSIC event must carry a FileWidgetEventArgs with at least one path.
                    // Otherwise it is logged and ignored.
                    if (fileargs == null || fileargs.FilePaths == null || fileargs.FilePaths.Length < 1)
                    {
                        OBRARENLogger.Log("[MPW] OnWidgetEventCalled[PlayMusic] : " +
                            "if (fileargs == null || fileargs.FilePaths == null || fileargs.FilePaths.Length < 1)");
                        return;
                    }

                    // Each path is added to the shown album (nAlbumID cast to int), and the play
                    // list items table is saved only when the add returns true. Only the first
                    // path is selected, so with three paths three adds are tried, path 0 is
                    // selected, and the order is rebuilt and played once after the loop.
                    for (int i = 0; i < fileargs.FilePaths.Length; i++)
                    {
                        string filepath = fileargs.FilePaths[i];

                        if (AddMediaFileToAlbum(filepath, false, EMediaType.SONG_ETC_MEDIABUILTIN, (int)_playInfo.nAlbumID))
                        {
                            _dbManager.UpdateTable(DBManager._tableEnum.TablePlayListItems);
                        }

                        if (i == 0)
                        {
                            SetSelectedItemByFilepath(filepath);
                        }
                    }

                    // Rebuilt once after all adds rather than after each file.
                    MakePlayOrderList();

                    PlaySelectedItem();
                }
                else if (args.EventName == WidgetEventName.PLAY_ALBUM)
                {
                    // If FirstPlayFile is given, only that file is tried: when it cannot be
                    // selected nothing plays, because the else-if fallback is not reached. With no
                    // FirstPlayFile, the first row of _tableList is played when the list is not
                    // empty.
                    AlbumWidgetEventArgs albumargs = args as AlbumWidgetEventArgs;

                    if (albumargs.FirstPlayFile != null && albumargs.FirstPlayFile.Length > 0)
                    {
                        if (SetSelectedItemByFilepath(albumargs.FirstPlayFile))
                        {
                            PlaySelectedItem();
                        }
                    }
                    else if (_tableList.Rows.Count > 0 && SetSelectedItemByFilepath(_tableList.Rows[0]["FilePath"].ToString()))
                    {
                        PlaySelectedItem();
                    }
                }
                else if (args.EventName == WidgetEventName.APPEND_MUSIC)
                {
                    // Each path is looked up in the music table, and only files with a positive
                    // NID are added through AddPlayListItem(0, id). Unknown files are skipped
                    // silently.
                    FileWidgetEventArgs fileargs = args as FileWidgetEventArgs;

                    foreach (string file in fileargs.FilePaths)
                    {
                        long musicID = _dbManager.GetNID(file, DBManager._tableEnum.TableMusic);

                        if (0 < musicID)
                        {
                            _dbManager.AddPlayListItem(0, musicID);
                        }
                    }

                    MakePlayOrderList();

                    // The first path is tried for selection even if it was skipped above.
                    // SetSelectedItemByFilepath returning false means nothing plays.
                    if (SetSelectedItemByFilepath(fileargs.FilePaths[0]))
                    {
                        PlaySelectedItem();
                    }
                }
                else if (args.EventName == WidgetEventName.STOP_MUSIC)
                {
                    Stop(false);
                }
            }
            #endregion

            #region GLOBAL

            if (args.EventName == WidgetEventName.DEVICE_DISCONNECT)
            {
                DeviceDisconnectEventArgs device_disconnect = args as DeviceDisconnectEventArgs;

                // Playback stops only while album 0 is shown and the current file's first
                // character appears in DriveLetter. For example, DriveLetter "EF" and "F:\a.mp3"
                // match at index 1. The string IndexOf is case-sensitive, so "f:\a.mp3" would not
                // match "F".
                if (_playInfo.nAlbumID == 0
                    && _currentItem != null
                    && device_disconnect.DriveLetter.IndexOf(_currentItem.strFilePath.Substring(0, 1)) >= 0)
                {
                    // 플레이되는 파일이 디바이스에 있는 경우
                    Stop();

                    // Disconnect message popup
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning,
                        Res.CMN_DeviceDisconnectedNPlayCanceled, Res.CMN_Warning,
                        MessageBoxOption.OKOnly);
                }

                // Treats each character of DriveLetter as one drive. For "E" the filter is
                // FilePath Like 'E%', which selects every music row whose path starts with that
                // letter.
                for (int i = 0; i < device_disconnect.DriveLetter.Length; i++)
                {
                    string query = "FilePath  Like '" +
                        device_disconnect.DriveLetter.Substring(i, 1) + "%'";

                    // Delete file from musiclist
                    DataRow[] drs_music = _dbManager.GetTable(DBManager._tableEnum.TableMusic).Select(query);

                    foreach (DataRow dr_music in drs_music)
                    {
                        // Playlist entries refer to the music row through ItemID equal to its NID.
                        query = "ItemID = " + dr_music["NID"];

                        // Delete file from playlistitem
                        DataRow[] drs_playlistitem = _dbManager.GetTable(DBManager._tableEnum.TablePlayListItems).Select(query);

                        // Delete only marks the rows. The entries are marked before their music
                        // row, and both tables are written by UpdateTable after the loop, play
                        // list items first.
                        foreach (DataRow dr_item in drs_playlistitem)
                        {
                            dr_item.Delete();
                        }

                        dr_music.Delete();
                    }
                }

                // table delete
                _dbManager.UpdateTable(DBManager._tableEnum.TablePlayListItems);
                _dbManager.UpdateTable(DBManager._tableEnum.TableMusic);
            }

            #endregion
        }

        #endregion

        #region MusicPlayerSubFrame Event

        /// <summary>
        /// On the first call while _isNotRegister is set and the sub frame exists, the frame is
        /// sized to 600x400 once. After that, a height of exactly 142 or below MinHeight folds the
        /// list. In that case the list row becomes Auto, the frame's min and max heights are kept
        /// in iTmpCurrentMinHeight and iTmpCurrentMaxHeight, MinHeight drops to 142, and the fold
        /// button tooltip switches to the open text.
        /// </summary>
        public void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_isNotRegister && _mainSubFrame != null)
            {
                _mainSubFrame.Width = 600;
                _mainSubFrame.Height = 400;
                _isNotRegister = false;
            }
            else if (_mainSubFrame.Height == 142)
            {
                RowDefinition rd = LayoutRoot.RowDefinitions[1];
                // For an Auto row the numeric value is ignored and the row sizes to its content.
                rd.Height = new GridLength(0, GridUnitType.Auto);

                iTmpCurrentMinHeight = _mainSubFrame.MinHeight;
                iTmpCurrentMaxHeight = _mainSubFrame.MaxHeight;

                // A frame that reaches exactly 142 is set to _heightFold, while the below-minimum
                // branch keeps its current height.
                _mainSubFrame.Height = _heightFold;
                _mainSubFrame.MinHeight = 142;

                _isFold = true;

                ui_btnFold.ToolTip = Res.MPW_PlaylistOpen;
            }
            else if (_mainSubFrame.Height < _mainSubFrame.MinHeight)
            {
                RowDefinition rd = LayoutRoot.RowDefinitions[1];
                rd.Height = new GridLength(0, GridUnitType.Auto);

                iTmpCurrentMinHeight = _mainSubFrame.MinHeight;
                iTmpCurrentMaxHeight = _mainSubFrame.MaxHeight;

                _mainSubFrame.Height = _mainSubFrame.Height;
                _mainSubFrame.MinHeight = 142;

                _isFold = true;

                ui_btnFold.ToolTip = Res.MPW_PlaylistOpen;
            }

            // The list gets whatever height is left above _heightFold, floored at 0, and the
            // player strip stays at 56. For example, ActualHeight 400 with _heightFold 100 gives
            // 300, and ActualHeight 80 gives -20, clamped to 0.
            if (e.HeightChanged)
            {
                double remainHeight = 0;

                remainHeight = _mainSubFrame.ActualHeight - _heightFold;
                if (remainHeight < 0)
                {
                    remainHeight = 0;
                }

                ui_grdList.Height = remainHeight;
                ui_grdMusicPlayer.Height = 56;
            }

            // Recorded only while unfolded, so _prevHeight keeps the last unfolded height, which
            // OnClosed saves.
            if (e.HeightChanged && (!_isFold))
            {
                _prevHeight = _mainSubFrame.ActualHeight;
            }

            // SetFoldState is skipped while the frame is skewed.
            if (_mainSubFrame.IsSkewed == false)
            {
                SetFoldState();
            }
        }

        /// <summary>
        /// Saves PrevHeight, stops playback (passing whether an item is current) and calls
        /// UnInitializeEventHandler. Play settings and grid layout are saved only when the sub
        /// frame exists. Every value is stored as its ToString text.
        /// </summary>
        public void OnClosed(object sender, EventArgs args)
        {
            RegistryManager.SetValue(_registryKey, "PrevHeight", _prevHeight.ToString());

            Stop(_currentItem != null);

            UnInitializeEventHandler();

            if (_mainSubFrame != null)
            {
                RegistryManager.SetValue(_registryKey, "IsMute", _playInfo.isMute.ToString());
                RegistryManager.SetValue(_registryKey, "nVolume", _playInfo.nVolume.ToString());
                RegistryManager.SetValue(_registryKey, "IsShuffle", _playInfo.isRandom.ToString());
                RegistryManager.SetValue(_registryKey, "nRepeatType", _playInfo.nRepeatType.ToString());
                RegistryManager.SetValue(_registryKey, "nVisualType", _playInfo.nVisualType.ToString());
                RegistryManager.SetValue(_registryKey, "nAlbumID", _playInfo.nAlbumID.ToString());
                RegistryManager.SetValue(_registryKey, "nDNSeType", _playInfo.nDNSeType.ToString());

                // Columns are looked up by field name. Order is saved for five columns and width
                // for three.
                RegistryManager.SetValue(_registryKey, "ColumnOrderIsPlay", ui_dtgList.Columns["IsPlay"].VisiblePosition.ToString());
                RegistryManager.SetValue(_registryKey, "ColumnOrderMediaProperty", ui_dtgList.Columns["MediaProperty"].VisiblePosition.ToString());
                RegistryManager.SetValue(_registryKey, "ColumnOrderFilePath", ui_dtgList.Columns["FilePath"].VisiblePosition.ToString());
                RegistryManager.SetValue(_registryKey, "ColumnOrderArtist", ui_dtgList.Columns["Artist"].VisiblePosition.ToString());
                RegistryManager.SetValue(_registryKey, "ColumnOrderPlayLength", ui_dtgList.Columns["PlayLength"].VisiblePosition.ToString());

                RegistryManager.SetValue(_registryKey, "ColumnWidthFilePath", ui_dtgList.Columns["FilePath"].Width.ToString());
                RegistryManager.SetValue(_registryKey, "ColumnWidthArtist", ui_dtgList.Columns["Artist"].Width.ToString());
                RegistryManager.SetValue(_registryKey, "ColumnWidthPlayLength", ui_dtgList.Columns["PlayLength"].Width.ToString());
            }
        }

        #endregion

        #region ContextMenu Event

        #region ContextMenu Init

        /// <summary>
        /// Works in three stages: localized headers and shortcut text, filling the two menus, then
        /// subscribing click handlers. Each call adds the items and subscribes the handlers again.
        /// </summary>
        private void InitializeContextMenu()
        {
            #region header

            _miViewTitle.Header = Res.MPW_TitleView;
            _miViewSpectrum.Header = Res.MPW_SpectrumView;
            _miViewLyric.Header = Res.MPW_LyricView;

            _miSongPlay.Header = Res.CMN_PlayBack;

            // InputGestureText only displays the shortcut beside the item and does not bind the
            // key.
            _miSongPlay.InputGestureText = Res.CMN_HotKey_Enter;

            _miSongFolder.Header = Res.CMN_OpenFolder;
            _miSongUnSelect.Header = Res.VPW_Select_None;
            _miSongSelectAll.Header = Res.VPW_Select_All;

            _miSongSelectAll.InputGestureText = Res.CMN_HotKey_Ctrl_A;

            _miSongDelete.Header = Res.CMN_Delete;

            _miSongDelete.InputGestureText = Res.CMN_HotKey_Delete;

            _miSongMoveUp.Header = Res.VPW_Move_Up;
            _miSongMoveDown.Header = Res.VPW_Move_Down;
            _miSongProperty.Header = Res.CMN_Properties;
            
            #endregion

            #region menu add

            _contextMenuVisual.Items.Add(_miViewTitle);
            _contextMenuVisual.Items.Add(_miViewSpectrum);
            _contextMenuVisual.Items.Add(_miViewLyric);

            _contextMenuList.Items.Add(_miSongPlay);
            // Each Separator is a new instance, because a WPF element can belong to only one
            // parent.
            _contextMenuList.Items.Add(new Separator());
            _contextMenuList.Items.Add(_miSongFolder);
            _contextMenuList.Items.Add(new Separator());
            _contextMenuList.Items.Add(_miSongSelectAll);
            _contextMenuList.Items.Add(_miSongUnSelect);
            _contextMenuList.Items.Add(new Separator());
            _contextMenuList.Items.Add(_miSongDelete);
            _contextMenuList.Items.Add(new Separator());
            _contextMenuList.Items.Add(_miSongMoveUp);
            _contextMenuList.Items.Add(_miSongMoveDown);
            _contextMenuList.Items.Add(new Separator());
            _contextMenuList.Items.Add(_miSongProperty);

            #endregion

            #region register event

            // The view items reuse the radio-button Checked handlers, so a menu click switches the
            // view in the same way.
            _miViewTitle.Click += new RoutedEventHandler(RdbTitle_Checked);
            _miViewSpectrum.Click += new RoutedEventHandler(RdbSpectrum_Checked);
            _miViewLyric.Click += new RoutedEventHandler(RdbLyrics_Checked);

            _miSongPlay.Click += MenuItem_Click_Play;
            _miSongFolder.Click += MenuItem_Click_OpenOrigFolder;
            _miSongUnSelect.Click += MenuItem_Click_UnSelect;
            _miSongSelectAll.Click += MenuItem_Click_SelectAll;
            // Delete reuses the delete button's click handler.
            _miSongDelete.Click += BtnDeleteMusic_Click;
            _miSongMoveUp.Click += MenuItem_Click_MoveUp;
            _miSongMoveDown.Click += MenuItem_Click_MoveDown;
            _miSongProperty.Click += MenuItem_Click_Property;

            #endregion

            // Position and duration start at 00:00 before anything is loaded.
            ui_txtPosition.Text = "00:00";
            ui_txtDuration.Text = "00:00";
        }
        #endregion
        #region Define

        /// <summary>
        /// Marking the event handled stops it at this handler, so the caption's own context menu
        /// does not open.
        /// </summary>
        public void OnPopupCaptionContextMenu(object sender, RoutedEventArgs args)
        {
            args.Handled = true;
        }

        // 경우별 ContextMenu 지정
        /* 
             * [가시화 레이아웃] -> 파일 없는 상황에서 우클릭시
             * - 타이틀        : 가시화 타입 지정하는 radio 2개 있는 콘텍스트 메뉴 보여준다.
             * - 비타이틀       : 상위 콘텍스트 메뉴를 쓴다.
             *                  
             * - 타이틀        : 가시화 타입 지정하는 radio 2개 있는 콘텍스트 메뉴 보여준다.
             * - 비타이틀       : 상위 콘텍스트 메뉴를 쓴다. 
             */
        private void DtgList_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the grid row under the mouse by scanning item containers. Containers that are
            // not Xceed DataRow, including null ones for items without a container, are skipped.
            // An unselected row becomes the SelectedItem, while right-clicking an already selected
            // row keeps a multi-selection for the menu.
            if (e.RightButton == MouseButtonState.Pressed)
            {

                // 우클릭한 컨트롤이 
                foreach (object item in ui_dtgList.Items)
                {
                    DependencyObject container = ui_dtgList.GetContainerFromItem(item);

                    if (container is Xceed.Wpf.DataGrid.DataRow)
                    {
                        if (((Xceed.Wpf.DataGrid.DataRow)container).IsMouseOver)
                        {
                            if (!((Xceed.Wpf.DataGrid.DataRow)container).IsSelected)
                            {
                                ui_dtgList.SelectedItem = item;
                            }

                            break;
                        }

                    }
                }

                // Clears both menus so the mouse-up handlers on the grid areas decide which menu
                // opens.
                this.ContextMenu = null;
                _mainSubFrame.ContextMenu = null;
            }
        }

        /// <summary>
        /// Releasing the right button over the control area shows the view menu.
        /// </summary>
        private void GrdControl_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Released)
            {
                this.ContextMenu = _contextMenuVisual;
            }
        }

        /// <summary>
        /// The time area gets the same view menu as the control area.
        /// </summary>
        private void GrdTime_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Released)
            {
                this.ContextMenu = _contextMenuVisual;
            }
        }

        /// <summary>
        /// Sets the list menu and enables its items from the selection. For example, with 5 items
        /// and 2 selected and no sorted column, Play, Folder and Properties are off, and Unselect,
        /// Select All and both moves are on. With an empty grid, 0 equals 0, so Select All and the
        /// moves are off and the method returns early.
        /// </summary>
        private void DtgListDataRow_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Released)
            {
                this.ContextMenu = _contextMenuList;

                #region enable or disable

                // INFO: Select
                if (ui_dtgList.SelectedItems.Count == 1)
                {
                    _miSongPlay.IsEnabled = true;
                    _miSongFolder.IsEnabled = true;
                    _miSongProperty.IsEnabled = true;
                }
                else
                {
                    _miSongPlay.IsEnabled = false;
                    _miSongFolder.IsEnabled = false;
                    _miSongProperty.IsEnabled = false;
                }


                // INFO : allSelect or all unselect
                if (ui_dtgList.SelectedItems.Count > 0)
                {
                    _miSongUnSelect.IsEnabled = true;
                }
                else
                {
                    _miSongUnSelect.IsEnabled = false;
                }

                // When everything is selected, moving is also disabled and the sort check below is
                // skipped.
                if (ui_dtgList.SelectedItems.Count == ui_dtgList.Items.Count)
                {
                    _miSongSelectAll.IsEnabled = false;

                    _miSongMoveUp.IsEnabled = false;
                    _miSongMoveDown.IsEnabled = false;

                    return;
                }
                else
                {
                    _miSongSelectAll.IsEnabled = true;
                }


                // INFO : move up move down enable disable
                bool isSort = false;

                // If any column has a sort direction, both move items are disabled.
                foreach (Column column in ui_dtgList.Columns)
                {
                    if (column.SortDirection != SortDirection.None)
                    {
                        isSort = true;
                        break;
                    }
                }

                if (isSort)
                {
                    _miSongMoveUp.IsEnabled = false;
                    _miSongMoveDown.IsEnabled = false;

                    return;
                }
                else
                {
                    _miSongMoveUp.IsEnabled = true;
                    _miSongMoveDown.IsEnabled = true;
                }

                #endregion
            }
        }

        #endregion

        #region ContextMenu Click

        private void MenuItem_Click_Play(object sender, RoutedEventArgs e)
        {
            PlaySelectedItem();
        }

        /// <summary>
        /// Needs at least one selected row and one connected device, and shows an alert and returns
        /// otherwise. It sends the TRANSFER_MANAGER the first connection ID of each device and the
        /// FilePath of each selected row.
        /// </summary>
        private void MenuItem_Click_ExportDevice(object sender, RoutedEventArgs e)
        {
            // 1.   Selected item 이 아무것도 없다면,
            if (ui_dtgList.SelectedItems.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Alert, Res.CMN_NoSelected, Res.CMN_Confirm, MessageBoxOption.OKOnly);
                return;
            }

            // 2.   만약, 상태가 Connected Device 가 없는 경우,
            if (_deviceList.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Alert, Res.CMN_Connect_Device, Res.CMN_Confirm, MessageBoxOption.OKOnly);
                return;
            }

            System.Collections.Generic.List<int> tempDeviceConnectionIDs = new System.Collections.Generic.List<int>();

            foreach (IDevice device in _deviceList)
            {
                // Takes element 0 of each device's connection list.
                tempDeviceConnectionIDs.Add(device.DeviceConnectionList[0].DeviceConnectionID);
            }

            int i = 0;
            string[] currentFile = new string[ui_dtgList.SelectedItems.Count];

            foreach (DataRow dRow in ui_dtgList.SelectedItems)
            {
                currentFile[i] = dRow["FilePath"].ToString();
                i++;
            }

            DownloadTransferEventArgs tEventArgs = new DownloadTransferEventArgs();

            tEventArgs.Destination = WidgetEventDestination.TRANSFER_MANAGER;
            tEventArgs.EventName = WidgetEventName.NETIVE_PLAY_EXPORTTODEVICE;
            tEventArgs.DeviceID = tempDeviceConnectionIDs;
            tEventArgs.FilePath = currentFile;

            WidgetEventAgent.CallEvent(this, tEventArgs);
        }

        /// <summary>
        /// If the selected file exists, a GLOBAL OPEN_MYCOMPUTER event opens its folder. If it does
        /// not exist, a Yes/No prompt offers to delete the item, and Yes passes its ItemID to
        /// DeleteItemFromMusicTable.
        /// </summary>
        private void MenuItem_Click_OpenOrigFolder(object sender, RoutedEventArgs e)
        {
            DataRow selectedRow = ui_dtgList.SelectedItem as DataRow;

            if (selectedRow != null)
            {
                if (File.Exists(selectedRow["FilePath"].ToString()))
                {
                    FileInfo Media_FileInfo = new FileInfo(selectedRow["FilePath"].ToString());
                    MyComputerEventArgs MyComputerargs = new MyComputerEventArgs();

                    MyComputerargs.EventName = WidgetEventName.OPEN_MYCOMPUTER;
                    MyComputerargs.Destination = WidgetEventDestination.GLOBAL;

                    MyComputerargs.InitPath = Media_FileInfo.DirectoryName;

                    WidgetEventAgent.CallEvent(this, MyComputerargs);
                }
                else
                {
                    string orginfileName = string.Format(Res.CMN_Message_Delete,
                        selectedRow["FilePath"].ToString());

                    string labelCaption = string.Format("{0}\r\n{1}",
                        Res.IVW_Message_NotFineFile, orginfileName);

                    if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question,
                        labelCaption, Res.CMN_Question, MessageBoxOption.YesNo)
                        == MessageBoxResult.Yes)
                    {
                        DeleteItemFromMusicTable(long.Parse(selectedRow["ItemID"].ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// The selection is cleared before every item is added, so the result is exactly all items.
        /// </summary>
        private void MenuItem_Click_SelectAll(object sender, RoutedEventArgs e)
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                if (ui_dtgList.Items.Count > 0)
                {
                    ui_dtgList.SelectedItems.Clear();

                    foreach (DataRow dr in ui_dtgList.Items)
                    {
                        ui_dtgList.SelectedItems.Add(dr);
                    }
                }

            })); // Invork           
        }

        /// <summary>
        /// SelectedItem and CurrentItem are cleared too, not just SelectedItems.
        /// </summary>
        private void MenuItem_Click_UnSelect(object sender, RoutedEventArgs e)
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                if (ui_dtgList.Items.Count > 0)
                {
                    ui_dtgList.SelectedItems.Clear();

                    ui_dtgList.SelectedItem = null;
                    ui_dtgList.CurrentItem = null;
                }

            })); // Invork
        }

        /// <summary>
        /// The selected rows are sorted with IndexCompare and handled one by one. Each row is
        /// copied field by field into a new row, the original is removed, and the copy is inserted
        /// one index higher, with index 0 staying at 0. For example, A,B,C with B selected: B is at
        /// index 1, the target is 0, and the result is B,A,C.
        /// </summary>
        private void MenuItem_Click_MoveUp(object sender, RoutedEventArgs e)
        {
            DataGridControl playList = this.ui_dtgList;
            DataTable datatable = _tableList;
            DataRow newDataRow = null;

            // 선택된 Column'들'을 다중 변경한다. 여기서 부턴,
            if (playList.SelectedItems.Count > 0)
            {
                DataRow[] dataRows = new DataRow[playList.SelectedItems.Count];
                playList.SelectedItems.CopyTo(dataRows, 0);
                Array.Sort(dataRows, IndexCompare);

                // do it
                foreach (DataRow dr in dataRows)
                {
                    // 선택된 항목의 index값을 구한다.
                    int index = datatable.Rows.IndexOf(dr);

                    if (index > 0)
                    {
                        index--;
                    }

                    newDataRow = datatable.NewRow();

                    for (int i = 0; i < newDataRow.ItemArray.Length; i++)
                    {
                        newDataRow[i] = dr[i];
                    }

                    datatable.Rows.Remove(dr);

                    datatable.Rows.InsertAt(newDataRow, index);
                }
            }

            // The play order is rebuilt only when the playing item belongs to the shown album.
            if (_currentItem != null && _currentItem.nAlbumID == _playInfo.nAlbumID)
            {
                MakePlayOrderList();
            }
        }

        /// <summary>
        /// Uses IndexReverseCompare order and moves each row one index down, bounded by the grid's
        /// item count. For example, A,B,C with B selected: the target is 2, removing B leaves A,C,
        /// and inserting at 2 gives A,C,B. The last row's target stays equal to its index, so it is
        /// reinserted at the end.
        /// </summary>
        private void MenuItem_Click_MoveDown(object sender, RoutedEventArgs e)
        {
            DataGridControl playList = this.ui_dtgList;
            DataTable datatable = _tableList;
            DataRow newDataRow = null;

            // 선택된 Column'들'을 다중 변경한다. 여기서 부턴,
            if (playList.SelectedItems.Count > 0)
            {
                DataRow[] dataRows = new DataRow[playList.SelectedItems.Count];
                playList.SelectedItems.CopyTo(dataRows, 0);
                Array.Sort(dataRows, IndexReverseCompare);

                // do it
                foreach (DataRow dr in dataRows)
                {
                    // 선택된 항목의 index값을 구한다.
                    int index = datatable.Rows.IndexOf(dr);

                    if (index < playList.Items.Count - 1)
                    {
                        index++;
                    }

                    newDataRow = datatable.NewRow();

                    for (int i = 0; i < newDataRow.ItemArray.Length; i++)
                    {
                        newDataRow[i] = dr[i];
                    }

                    datatable.Rows.Remove(dr);

                    datatable.Rows.InsertAt(newDataRow, index);
                }
            }

            if (_currentItem != null && _currentItem.nAlbumID == _playInfo.nAlbumID)
            {
                MakePlayOrderList();
            }
        }

        /// <summary>
        /// Builds one MusicInfo per selected row: the file is read through _mediaFileManager, then
        /// play count, equalizer, rating, song ID and dates are taken from the row. int.Parse
        /// throws on non-numeric column text. The properties popup opens only when at least one
        /// info was built.
        /// </summary>
        private void MenuItem_Click_Property(object sender, RoutedEventArgs e)
        {
            if (ui_dtgList.SelectedItems.Count < 0)
            {
                return;
            }

            ArrayList musicInfoArray = new ArrayList();
            MusicInfo musicInfo;

            foreach (DataRow dr in ui_dtgList.SelectedItems)
            {
                if (dr != null)
                {
                    musicInfo = new MusicInfo(dr["FilePath"].ToString());
                    _mediaFileManager.GetMusicInfo(ref musicInfo);

                    musicInfo.PlayCount = int.Parse(dr["PlayCount"].ToString());
                    musicInfo.Equalizer = int.Parse(dr["Equalizer"].ToString());
                    musicInfo.Rating = int.Parse(dr["Rating"].ToString());
                    musicInfo.SongID = dr["SongID"].ToString();
                    musicInfo.DateAdded = dr["DateAdded"].ToString();
                    musicInfo.DateLastPlayed = dr["DateLastPlayed"].ToString();

                    musicInfoArray.Add(musicInfo);
                }
            }

            if (musicInfoArray.Count > 0)
            {
                MusicInfoPopup musicinfoPopup = new MusicInfoPopup(this, musicInfoArray, false);
                SubFrame _popup_Caption =
                    new MessageBoxFrame(musicinfoPopup, Res.CMN_Properties);

                WidgetEventAgent.PopupSubFrame(this, _popup_Caption, true);
            }
        }

        /// <summary>
        /// Asks the GLOBAL handler for the easy guide, naming this widget by its assembly's simple
        /// name.
        /// </summary>
        private void MenuItem_Click_Help(object sender, RoutedEventArgs e)
        {
            PopupEasyGuideArgs easyguideargs = new PopupEasyGuideArgs();

            easyguideargs.WidgetNamespace = Assembly.GetAssembly(this.GetType()).GetName().Name;

            easyguideargs.EventName = WidgetEventName.POPUP_EASYGUIDE;
            easyguideargs.Destination = WidgetEventDestination.GLOBAL;

            WidgetEventAgent.CallEvent(this, easyguideargs);
        }

        #endregion
        #endregion

        #endregion

    }
}
