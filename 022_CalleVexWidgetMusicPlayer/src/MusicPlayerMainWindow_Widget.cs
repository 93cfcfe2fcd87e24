/*
 * Hosts the event handlers of a music-player widget control: files dropped on the widget or picked
 * in an open-file dialog go into the playlist, and rows dragged within the grid are reordered in
 * `_tableList` and saved through `_dbManager`. Buttons and sliders change the shared `_playInfo`
 * settings (repeat, shuffle, EQ preset, volume, mute, top view) and pass them to
 * `_musicPlayManager` when `_currentItem` is set. When there is no current item, the setting is
 * only stored in `_playInfo`. Upload jobs that finish well are matched against `_uploadItems` and
 * their local paths are then added like files dropped from the PC.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Windows.Controls;

using Xceed.Wpf.DataGrid;

using CalleVex.Media;
using CalleVex.Media.Play;
using CalleVex.Media.MetaData;

using CalleVex.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Resources;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.UI;

namespace CalleVex.Widget.MusicPlayer
{
    public partial class MusicPlayerMainWindow : System.Windows.Controls.UserControl
    {
        #region Definition
        /// <summary>
        /// Holds the player settings shared by the handlers; enum-backed fields are stored as plain
        /// ints and cast back to `_enumPlayInfo` where needed.
        /// </summary>
        private class PlayInfo
        {
            /// <summary>
            /// Defaults are: no EQ preset (0), repeat mode `Repeat_One` (2), title top view (3),
            /// volume 10, sound on, sequential order, album id 0 and no lyrics.
            /// </summary>
            public PlayInfo()
            {
                nDNSeType = (int)_enumPlayInfo.DNSe_None;
                nRepeatType = (int)_enumPlayInfo.Repeat_One;
                nVisualType = (int)_enumPlayInfo.Top_Title;
                nVolume = 10;
                isMute = false;
                isRandom = false;
                nAlbumID = 0;
                hasLyrics = false;
            }

            // RepeatType
            public int nRepeatType
            {
                get;
                set;
            }

            // DNSeType
            public int nDNSeType
            {
                get;
                set;
            }

            // VisualType
            public int nVisualType
            {
                get;
                set;
            }

            // Volume
            public double nVolume
            {
                get;
                set;
            }

            // IsMute
            public bool isMute
            {
                get;
                set;
            }
            // IsRandom
            public bool isRandom
            {
                get;
                set;
            }

            // Album Index
            public long nAlbumID
            {
                get;
                set;
            }

            // Lyrics Pages
            public bool hasLyrics
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Three value groups share one enum and overlap numerically: DNSe presets run 0–11, repeat
        /// modes 0–2 and top views 3–5. Each value is compared only against the `PlayInfo` field of
        /// its own group.
        /// </summary>
        private enum _enumPlayInfo
        {
            // DNSe Option
            DNSe_None = 0,
            DNSe_Studio,
            DNSe_Rock,
            DNSe_Classic,
            DNSe_Jazz,
            DNSe_Ballad,
            DNSe_Club,
            DNSe_RnB,
            DNSe_Dance,
            DNSe_LiveCafe,
            DNSe_Concert,
            DNSe_Church,
            // Repeat
            Repeat_None = 0,
            Repeat_All,
            Repeat_One,
            // Top_View
            Top_Title = 3,
            Top_Specturum,
            Top_Lyrics

        }
        #endregion
        #region -  Event Handlers for Widget -
        /// <summary>
        /// MenuItem_Click_Version
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void MenuItem_Click_Version(object sender, RoutedEventArgs e)
        {
            // Reads the version of the assembly that holds this control's type, so the popup shows
            // the widget's own build number beside `RegistryManager.CurrentVersion`.
            Version v = System.Reflection.Assembly.GetAssembly(GetType()).GetName().Version;
            WidgetEventAgent.VersionInfoPopup(this, "pack://application:,,,/CalleVex.Widget.MusicPlayer;component/images/widget_icon_MusicPlayer.png", RegistryManager.CurrentVersion, Res.MPW_MainTitle, v.ToString());
        }

        /// <summary>
        /// OnDrop event handler
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event</param>
        public void OnDrop_Widget(object sender, DragEventArgs e)
        {
            // Starts with no drop effect; each branch below consumes the payload itself, and the
            // event is marked handled in every case.
            e.Effects = DragDropEffects.None;

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] paths = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                this.AddFilesFromPC(paths);
            }
            else if (e.Data.GetDataPresent("MusicManager"))
            {
                // The "MusicManager" payload carries grid rows, which `GetFilelistFromDataRow`
                // turns into paths before the PC import.
                DraggedData file = e.Data.GetData("MusicManager", true) as DraggedData;
                this.AddFilesFromPC(GetFilelistFromDataRow(file.Data as System.Collections.IList));
            }
            else if (e.Data.GetDataPresent("ListFormat"))
            {
                DraggedData draggedData = e.Data.GetData("ListFormat") as DraggedData;
                if (draggedData != null)
                {
                    System.Collections.IList draggedImageList = draggedData.Data as System.Collections.IList;
                    if (draggedImageList != null)
                    {
                        int i = 0;
                        String[] paths = new String[draggedImageList.Count];
                        DeviceFile_ deviceFile = null;

                        // `deviceFile` is overwritten on every pass, so the choice between PC and
                        // device import rests on the list's last element. An empty list leaves it
                        // null and sends an empty path array to `AddFilesFromPC`.
                        foreach (IFileSystemObject_ file in draggedImageList)
                        {
                            deviceFile = file as DeviceFile_;
                            paths[i] = file.FullPath;
                            i++;
                        }

                        if (deviceFile == null)
                        {
                            this.AddFilesFromPC(paths);
                        }
                        else
                        {
                            this.AddFilesFromDevice(draggedImageList, deviceFile);
                        }
                    }
                }
            }
            else if (e.Data.GetDataPresent("ImageViewer") || e.Data.GetDataPresent("VideoPlayer") 
                || e.Data.GetDataPresent("VideoViewArea"))
            {
                // Drags coming from image or video widgets are rejected with an alert instead of
                // being imported.
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Alert, Res.IVW_Message_NotSupportFormat, Res.CMN_Error, MessageBoxOption.Ok);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Creates a missing directory one level at a time. For "C:\a\b" it checks and creates
        /// "C:", then "C:\a", then "C:\a\b", appending a backslash after each part. It does nothing
        /// when the full path already exists.
        /// </summary>
        private void CheckDirectory(string fullPath)
        {
            if (!Directory.Exists(fullPath))
            {
                String[] dir = fullPath.Split(new char[] { '\\' });
                String dirs = String.Empty;

                for (int i = 0; i < dir.Length; i++)
                {
                    dirs += dir[i];

                    if (!Directory.Exists(dirs))
                    {
                        Directory.CreateDirectory(dirs);
                    }

                    dirs += "\\";
                }
            }
        }
        #region FileTranfer event handler
        /// <summary>
        /// Finds the pending upload whose job matches and adds its local path to the playlist. The
        /// break right after `Remove` stops the loop so it never continues over the changed
        /// collection; a job with no pending entry adds nothing.
        /// </summary>
        private void AddUploadCompleteItem(IFileJob_ fileJob)
        {
            foreach (UploadItem item in _uploadItems)
            {
                if (item.FileJob == fileJob)
                {
                    String[] files = new String[] { item.FullPath };
                    _uploadItems.Remove(item);
                    AddFilesFromPC(files);
                    break;
                }
            }
        }

        /// <summary>
        /// Only a FINISH state whose error is NONE or OVERWRITE adds the file. FINISH with any
        /// other error is dropped silently, and every other state is only written to debug output.
        /// </summary>
        private void FileTransfer_JobEnd(object sender, JobEndEventArgs e)
        {
            if (e.JobInfo.State == JobState.FINISH)
            {
                if (e.JobInfo.Error == JobError.NONE || e.JobInfo.Error == JobError.OVERWRITE)
                {
                    this.AddUploadCompleteItem(sender as IFileJob_);
                }
            }
            else
            {
                Debug.WriteLine(String.Format("[MSPW] JobEnd - {0}, {1}", e.JobInfo.State.ToString(), e.JobInfo.Error.ToString()));
            }
        }

        /// <summary>
        /// Closing the transfer frame forgets all pending uploads, so jobs that end afterwards find
        /// no match in `AddUploadCompleteItem`.
        /// </summary>
        private void FileXferFrame_Closed(object sender, SubFrameCloseEventArgs e)
        {
            if (_uploadItems.Count > 0)
            {
                _uploadItems.Clear();
            }
        }
        
   

        #endregion
        #endregion

        #region - Event Handlers for Xceed DataGrid -

        /// <summary>
        /// Orders rows by their displayed position in the grid, not by table position; used to sort
        /// a selection into on-screen order. Each comparison does two linear `IndexOf` scans.
        /// </summary>
        private int IndexCompare(System.Data.DataRow x, System.Data.DataRow y)
        {
            int xIndex = ui_dtgList.Items.IndexOf(x);
            int yIndex = ui_dtgList.Items.IndexOf(y);

            return xIndex.CompareTo(yIndex);
        }
        /// <summary>
        /// Same as `IndexCompare` with the operands swapped, giving bottom-to-top display order.
        /// </summary>
        private int IndexReverseCompare(System.Data.DataRow x, System.Data.DataRow y)
        {
            int xIndex = ui_dtgList.Items.IndexOf(x);
            int yIndex = ui_dtgList.Items.IndexOf(y);

            return yIndex.CompareTo(xIndex);
        }

        /// <summary>
        /// At grid level an internal "MusicPlayer" drag is only marked handled with no effect; the
        /// actual reordering happens in the row-level drop handler.
        /// </summary>
        private void OnDrop_DtgList(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;

            if (e.Data.GetDataPresent("MusicPlayer"))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Moves the selected rows to the drop target row and persists the new order.
        /// </summary>
        private void OnDrop_DtgListDataRow(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;

            if (e.Data.GetDataPresent("MusicPlayer"))
            {               
                bool isSort = false;

                // Reads the grid's sort descriptions on the UI thread. If any column is sorted,
                // the reorder is skipped, because display order then differs from table order.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                          new Action(() =>
                          {
                              System.ComponentModel.SortDescriptionCollection sorted = ui_dtgList.Items.SortDescriptions;
                              
                              if (sorted.Count > 0)
                              {
                                  isSort = true;
                              }
                          }));
                if (isSort)
                {
                    return;
                }
                
                // Play order may change only if neither the drop target nor any moved row sits at
                // position 0; the flag is passed to `ReorderPlaylistItems`.
                bool canChangePlayOrder = true;
                Xceed.Wpf.DataGrid.DataRow droppedItem = sender as Xceed.Wpf.DataGrid.DataRow;

                // Clears the WhiteSmoke highlight that `OnDragOver_DtgListDataRow` left on the
                // target row.
                droppedItem.Background = new SolidColorBrush(Colors.White);

                System.Data.DataRow droppedInnerData = ui_dtgList.GetItemFromContainer(droppedItem) as System.Data.DataRow;
                // The target index is taken before any rows are removed. For rows A B C D E,
                // moving B onto D gives index 3, and after removal and insert the order is A C D B
                // E (lands after D). Moving E onto B gives index 1 and yields A E B C D.
                int droppedIndex = _tableList.Rows.IndexOf(droppedInnerData);
                if (droppedIndex == 0)
                {
                    canChangePlayOrder = false;
                }

                if (ui_dtgList.SelectedItems.Count > 0)
                {
                    System.Data.DataRow[] selectedSortedItems = new System.Data.DataRow[ui_dtgList.SelectedItems.Count];
                    ui_dtgList.SelectedItems.CopyTo(selectedSortedItems, 0);
                    // Sorting by display position keeps the moved rows in their on-screen order
                    // when they are reinserted as a block.
                    System.Array.Sort(selectedSortedItems, IndexCompare);

                    System.Data.DataRow[] newSelectedItem = new System.Data.DataRow[ui_dtgList.SelectedItems.Count];
                    int j = 0;
                    foreach (System.Data.DataRow item in selectedSortedItems)
                    {
                        if (ui_dtgList.Items.IndexOf(item) == 0)
                        {
                            canChangePlayOrder = false;
                        }

                        // Copies every column value, by position, into a fresh row from
                        // `_tableList.NewRow()`; that copy is inserted in place of the original.
                        newSelectedItem[j] = _tableList.NewRow();
                        for (int i = 0; i < newSelectedItem[j].ItemArray.Length; i++)
                        {
                            newSelectedItem[j][i] = item[i];
                        }
                        j++;

                        // A failed removal is only logged, and the copy is still inserted below.
                        try
                        {
                            _tableList.Rows.Remove(item);
                        }
                        catch (Exception ex)
                        {
                            OBRARENLogger.Log(ex.ToString());
                        }
                    }

                    foreach (System.Data.DataRow item in newSelectedItem)
                    {
                        // `droppedIndex` is advanced after each insert, so the copies land
                        // contiguously starting at the target's old index.
                        _tableList.Rows.InsertAt(item, droppedIndex++);
                    }
                    _dbManager.ReorderPlaylistItems(_tableList, canChangePlayOrder);

                    // The play order list is rebuilt only when the playing item belongs to the
                    // album currently loaded in `_playInfo`.
                    if (_currentItem != null && _currentItem.nAlbumID == _playInfo.nAlbumID)
                    {
                        this.MakePlayOrderList();
                    }
                }
                
                e.Handled = true;
            }
        }

        private void OnDragOver_DtgListDataRow(object sender, DragEventArgs e)
        {
            // External file drags get no row highlight or scrolling here.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				return;
			}

            if (e.Data.GetDataPresent("MusicPlayer"))
            {                
                Xceed.Wpf.DataGrid.DataGridControl dtgList = ui_dtgList as Xceed.Wpf.DataGrid.DataGridControl;

                // background color 초기화 & Sorting 유무 판단
                foreach (Xceed.Wpf.DataGrid.Column column in dtgList.Columns)
                {
                    if (column.SortDirection != Xceed.Wpf.DataGrid.SortDirection.None)
                    {
                        return;
                    }
                }

                // Only rows that currently have a container are reset; `GetContainerFromItem`
                // returns null for items without one, and those are skipped.
                foreach (var item in dtgList.Items)
                {
                    DependencyObject container = dtgList.GetContainerFromItem(item);
                    if (container != null)
                    {
                        (container as Xceed.Wpf.DataGrid.DataRow).Background = new SolidColorBrush(Colors.White);
                    }
                }

                // Mouse up해도 background color 유지
                Xceed.Wpf.DataGrid.DataRow target = sender as Xceed.Wpf.DataGrid.DataRow;
                // A new brush is assigned to the hovered row. Since only the reset loop above and
                // the drop handler set White again, the highlight stays after the pointer moves
                // on.
                target.Background = new SolidColorBrush(Colors.WhiteSmoke);

                // Scroll 애니메이션
                ScrollViewer scrollViewer = dtgList.Template.FindName("PART_ScrollViewer", dtgList) as ScrollViewer;
                // Auto-scrolls by one unit per drag-over event. With rows 20 high, a pointer above
                // y=40 scrolls up. With a 300-high grid, a pointer below y=280 scrolls down.
                if (((FrameworkElement)target).ActualHeight * 2 > e.GetPosition(ui_dtgList).Y)
                {
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 1);
                    scrollViewer.FocusVisualStyle = null;
                }
                else if (((FrameworkElement)dtgList).ActualHeight - ((FrameworkElement)target).ActualHeight < e.GetPosition(ui_dtgList).Y)
                {
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 1);
                    scrollViewer.FocusVisualStyle = null;
                }                
            }
        }
        #endregion

        #region - Event Handlers for Top View Option of Control Bar -
        /// <summary>
        /// Each top-view radio button stores its mode in `_playInfo` and lets `SetTopType` rebuild
        /// the view and menu state.
        /// </summary>
        private void RdbTitle_Checked(object sender, RoutedEventArgs e)
        {
            _playInfo.nVisualType = (int)_enumPlayInfo.Top_Title;

            this.SetTopType(_playInfo.nVisualType);
        }

        private void RdbSpectrum_Checked(object sender, RoutedEventArgs e)
        {
            _playInfo.nVisualType = (int)_enumPlayInfo.Top_Specturum;

            this.SetTopType(_playInfo.nVisualType);
        }

        private void RdbLyrics_Checked(object sender, RoutedEventArgs e)
        {
            _playInfo.nVisualType = (int)_enumPlayInfo.Top_Lyrics;

            this.SetTopType(_playInfo.nVisualType);
        }

        /// <summary>
        /// Hides every top-view element and re-enables all three view menu items, then shows only
        /// the chosen one and disables its menu item. Title and spectrum collapse, while lyric
        /// lines are Hidden and so keep their layout space. A value outside 3–5 leaves everything
        /// hidden and all menu items enabled.
        /// </summary>
        private void SetTopType(int nTopType)
        {
            ui_txtTitle.Visibility = Visibility.Collapsed;
            ui_imgSpecrum.Visibility = Visibility.Collapsed;
            ui_txtLyrics1.Visibility = Visibility.Hidden;
            ui_txtLyrics2.Visibility = Visibility.Hidden;
            ui_txtNoneLyrics.Visibility = Visibility.Hidden;

            _miViewTitle.IsEnabled = true;
            _miViewSpectrum.IsEnabled = true;
            _miViewLyric.IsEnabled = true;

            switch (nTopType)
            {
                case (int)_enumPlayInfo.Top_Title:
                    {
                        ui_rdbTitle.IsChecked = true;
                        ui_txtTitle.Visibility = Visibility.Visible;

                        _miViewTitle.IsEnabled = false;
                    }
                    break;
                case (int)_enumPlayInfo.Top_Specturum:
                    {
                        ui_rdbSpectrum.IsChecked = true;
                        ui_imgSpecrum.Visibility = Visibility.Visible;

                        _miViewSpectrum.IsEnabled = false;
                    }
                    break;
                case (int)_enumPlayInfo.Top_Lyrics:
                    {
                        ui_rdbLyrics.IsChecked = true;

                        // In lyrics mode, `_playInfo.hasLyrics` decides between the two lyric
                        // lines and the no-lyrics text.
                        if (_playInfo.hasLyrics)
                        {
                            ui_txtLyrics1.Visibility = Visibility.Visible;
                            ui_txtLyrics2.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            ui_txtNoneLyrics.Visibility = Visibility.Visible;
                        }

                        _miViewLyric.IsEnabled = false;
                    }
                    break;
            }
        }
        #endregion

        #region - Event Handlers for Music Control Buttons - 
        /// <summary>
        /// With no current item or play state 2, the slider is pinned to 0. While the user drags
        /// (`_isSkeeping`), the label previews the time for the slider value.
        /// </summary>
        private void SldMusic_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this._currentItem == null || this._musicPlayManager._playState == 2)
            {
                ui_sldMusic.Value = 0;
                return;
            }
            if (this._isSkeeping)
            {
                this.ui_txtPosition.Text = this._musicPlayManager.GetPositionString(this.ui_sldMusic.Value);
            }
            else
            {
                // Outside a drag and outside a source change, the label is refreshed only when the
                // value drops by at least 1. For example, 40→41 gives -1 and returns, while 41→39
                // gives 2 and proceeds. The refresh runs after a 100 ms sleep on the calling
                // thread, using the manager's own position.
                if (!this._isChangeInSource)
                {
                    if ((int)e.OldValue - (int)e.NewValue < 1)
                    {
                        return;
                    }
                    System.Threading.Thread.Sleep(100);
                    this.ui_txtPosition.Text = this._musicPlayManager.GetPositionString();
                }
            }
        }

        /// <summary>
        /// Marks a seek only when something is loaded, and captures the mouse so the matching
        /// button-up reaches the slider even if the pointer leaves it.
        /// </summary>
        private void SldMusic_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this._currentItem != null)
            {
                this._isSkeeping = true;
            }
            if (!ui_sldMusic.IsMouseCaptured)
            {
                ui_sldMusic.CaptureMouse();
            }
            IsSldMusicLeftButton = true;
        }

        /// <summary>
        /// Ends a seek. The slider's 0–100 value is scaled to a fraction, so 37 becomes
        /// `SetPosition(0.37)`. The label is then refreshed from the manager's new position.
        /// </summary>
        private void SldMusic_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ui_sldMusic.IsMouseCaptured)
            {
                ui_sldMusic.ReleaseMouseCapture();
            }
            IsSldMusicLeftButton = false;
            if (this._currentItem == null || this._musicPlayManager._playState == 2)
            {
                ui_sldMusic.Value = 0;
            }
            else
            {
                this._musicPlayManager.SetPosition(ui_sldMusic.Value / 100);
                ui_txtPosition.Text = this._musicPlayManager.GetPositionString();
            }
            _isSkeeping = false;
        }

        /// <summary>
        /// A drag that began with the button already pressed outside the slider never raised
        /// button-down, so this raises it once. The null arguments are not read by that handler.
        /// </summary>
        private void SldMusic_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && !IsSldMusicLeftButton)
            {
                IsSldMusicLeftButton = true;
                SldMusic_PreviewMouseLeftButtonDown(null, null);
            }
        }
        /// <summary>
        /// Stores the slider volume first. If muted, unchecking the mute button and calling
        /// `BtnMute_Click` flips mute off, so any slider change also unmutes. Without a current
        /// item the value is only kept for later playback.
        /// </summary>
        private void SldVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this._playInfo.nVolume = this.ui_sldVolume.Value;

            if (_playInfo.isMute)
            {
                ui_btnMute.IsChecked = false;
                this.BtnMute_Click(sender, e);         
            }
            else
            {
                if (_currentItem != null)
                {
                    _musicPlayManager.SetVolume((float)_playInfo.nVolume);
                }
            }
        }

        /// <summary>
        /// Pressing the volume slider applies the same store, unmute and apply-volume logic as a
        /// value change, even when the value does not move.
        /// </summary>
        private void SldVloume_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this._playInfo.nVolume = this.ui_sldVolume.Value;

            if (_playInfo.isMute)
            {
                ui_btnMute.IsChecked = false;
                this.BtnMute_Click(sender, e);
            }
            else
            {
                if (_currentItem != null)
                {
                    _musicPlayManager.SetVolume((float)_playInfo.nVolume);
                }
            }
        }

        /// <summary>
        /// Muting sends volume 0 to the player but leaves `_playInfo.nVolume` untouched. Unmuting
        /// re-reads the slider, so the restored level is whatever the slider shows.
        /// </summary>
        private void BtnMute_Click(object sender, RoutedEventArgs e)
        {            
            _playInfo.isMute = !_playInfo.isMute;
            
            if (_playInfo.isMute)
            {
                if (_currentItem != null)
                {
                    _musicPlayManager.SetVolume(0);
                }
                ui_btnMute.ToolTip = Res.CTM_TIP_Mute_On;
            }
            else
            {
                _playInfo.nVolume = this.ui_sldVolume.Value;
                
                if (_currentItem != null)
                {
                    _musicPlayManager.SetVolume((float)_playInfo.nVolume);
                }
                ui_btnMute.ToolTip = Res.CTM_TIP_Mute_On;
            }
        }

        /// <summary>
        /// Play state 0 with a loaded item pauses, stopping the timer only if `Pause` succeeds.
        /// State 1 resumes, restarting the timer and switching to the pause look only if `Play`
        /// succeeds.
        /// </summary>
        private void BtnPlay_Click(object sender, RoutedEventArgs e)
        {
            if (this._currentItem != null && this._musicPlayManager._playState == 0)
            {
                if (this._musicPlayManager.Pause())
                {
                    _timerHandler.Stop();
                }
                ui_btnPlay.IsChecked = false;
                ui_btnPlay.ToolTip = Res.CMN_PlayBack;
            }
            else if (this._currentItem != null && this._musicPlayManager._playState == 1)
            {
                if (this._musicPlayManager.Play())
                {
                    _timerHandler.Start();                    

                    ui_btnPlay.IsChecked = true;
                    ui_btnPlay.ToolTip = Res.CMN_Pause;
                }
            }
            else
            {
                // Any other state starts playback fresh: the order list is rebuilt first, so
                // `_playOrderList[0]` reflects the current repeat and shuffle settings.
                MakePlayOrderList();

                System.Data.DataRow selectedItem = ui_dtgList.SelectedItem as System.Data.DataRow;
                // A missing or detached selection is replaced by the first entry of the play
                // order. If no entries are playable, the selection stays as is and
                // `PlaySelectedItem` still runs.
                if ((ui_dtgList.SelectedItem == null) || selectedItem.RowState == DataRowState.Detached)
                {
                    if (GetPlayableCount() > 0)
                    {
                        if (!SetSelectedItemByFilepath(_playOrderList[0].strFilePath))
                        {
                            return;
                        }
                    }
                }
                this.PlaySelectedItem();
            }
        }

        /// <summary>
        /// Walks forward from the current item until `PlayMusicItem` succeeds. Under `Repeat_One`
        /// it gives up after the first failed attempt without stopping. If `GetNextRow` runs out
        /// (null), playback is stopped.
        /// </summary>
        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            if (GetPlayableCount() == 0)
            {
                OBRARENLogger.Log("[MPW] BtnNext_Click : if (this.GetPlayableCount() == 0)");
                return;
            }

            if (_currentItem == null)
            {
                OBRARENLogger.Log("[MPW] BtnNext_Click : if(this._currentItem == null)");
                return;
            }
            
            MusicItem nextItem = null;
            nextItem = GetNextRow(_currentItem);
            while (nextItem != null && GetPlayableCount() > 0)
            {
                if (this.PlayMusicItem(nextItem))
                {
                    return;
                }
                if (_playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_One)
                {
                    return;
                }
                nextItem = GetNextRow(nextItem);
            }
            
            Stop();
        }

        /// <summary>
        /// Mirror of `BtnNext_Click` using `GetPrevRow`, with the same `Repeat_One` early return
        /// and the same `Stop` when no earlier item plays.
        /// </summary>
        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (GetPlayableCount() == 0)
            {
                OBRARENLogger.Log("[MPW] BtnPrev_Click : if (this.GetPlayableCount() == 0)");
                return;
            }

            if (_currentItem == null)
            {
                OBRARENLogger.Log("[MPW] BtnPrev_Click : if(this._currentItem == null)");
                return;
            }
            
            MusicItem prevItem = null;
            prevItem = GetPrevRow(_currentItem);
            while (prevItem != null && GetPlayableCount() > 0)
            {
                if (this.PlayMusicItem(prevItem))
                {
                    return;
                }
                if (_playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_One)
                {
                    return;
                }
                prevItem = GetPrevRow(prevItem);
            }
            Stop();
        }

        /// <summary>
        /// Cycles repeat mode None(0) → All(1) → One(2) → None; from 2 the increment gives 3, which
        /// wraps to 0. The button look and play order are then refreshed.
        /// </summary>
        private void BtnRepeat_Click(object sender, RoutedEventArgs e)
        {
            _playInfo.nRepeatType++;
            if (_playInfo.nRepeatType > (int)_enumPlayInfo.Repeat_One)
            {
                _playInfo.nRepeatType = (int)_enumPlayInfo.Repeat_None;
            }

            SetPlayListRepeat((_enumPlayInfo)_playInfo.nRepeatType);
            MakePlayOrder();
        }

        /// <summary>
        /// Only swaps the button's style and tooltip; the playback effect comes from
        /// `MakePlayOrder` and the next/previous handlers reading `_playInfo.nRepeatType`.
        /// </summary>
        private void SetPlayListRepeat(_enumPlayInfo repeatType)
        {
            switch (repeatType)
            {
                case _enumPlayInfo.Repeat_None:
                    ui_btnRepeat.Style = this.FindResource("ui_stlbtnRepeatNone") as Style;
                    ui_btnRepeat.ToolTip = Res.MPW_RepeatNone;
                    break;
                case _enumPlayInfo.Repeat_All:
                    ui_btnRepeat.Style = this.FindResource("ui_stlbtnRepeatAll") as Style;
                    ui_btnRepeat.ToolTip = Res.MPW_RepeatAll;
                    break;
                case _enumPlayInfo.Repeat_One:
                    ui_btnRepeat.Style = this.FindResource("ui_stlbtnRepeatOne") as Style;
                    ui_btnRepeat.ToolTip = Res.MPW_RepeatOne;
                    break;
            }
        }

        /// <summary>
        /// Toggles shuffle and rebuilds the play order so the next track follows the new mode.
        /// </summary>
        private void BtnShuffle_Click(object sender, RoutedEventArgs e)
        {
            _playInfo.isRandom = !_playInfo.isRandom;
            SetPlayListShuffle(_playInfo.isRandom);
            MakePlayOrder();
        }

        /// <summary>
        /// The style and tooltip are chosen from `_playInfo.isRandom`.
        /// </summary>
        private void SetPlayListShuffle(bool isShuffle)
        {

            if (_playInfo.isRandom)
            {
                ui_btnShuffle.Style = this.FindResource("ui_stlbtnShuffle") as Style;
                ui_btnShuffle.ToolTip = Res.MPW_OrderRandom;
            }
            else
            {
                ui_btnShuffle.Style = this.FindResource("ui_stlbtnShuffleNormal") as Style;
                ui_btnShuffle.ToolTip = Res.MPW_OrderSequence;                
            }
        }

        /// <summary>
        /// Cycles through the twelve EQ presets 0–11 and wraps from 11 (`DNSe_Church`) back to 0.
        /// The new preset reaches the player and button only when an item is loaded; otherwise it
        /// is just stored.
        /// </summary>
        private void BtnEQ_Click(object sender, RoutedEventArgs e)
        {
            this._playInfo.nDNSeType++;
            if (this._playInfo.nDNSeType > (int)_enumPlayInfo.DNSe_Church)
            {
                this._playInfo.nDNSeType = (int)_enumPlayInfo.DNSe_None;
            }

            if (this._currentItem != null)
            {
                this.SetPreset();
            }
        }

        /// <summary>
        /// Each case sets the button template for the preset and passes the same integer to
        /// `_musicPlayManager.SetPreset`. A value outside 0–11 changes nothing.
        /// </summary>
        private void SetPreset()
        {
            switch (this._playInfo.nDNSeType)
            {
                case (int)_enumPlayInfo.DNSe_None:
                    ui_btnEQ.Template = this.FindResource("ui_ctpEQNormalButton") as ControlTemplate;
                    this._musicPlayManager.SetPreset((int)_enumPlayInfo.DNSe_None);
                    break;
                case (int)_enumPlayInfo.DNSe_Studio:
                    ui_btnEQ.Template = this.FindResource("ui_ctpEQStudioButton") as ControlTemplate;
                    this._musicPlayManager.SetPreset((int)_enumPlayInfo.DNSe_Studio);
                    break;
                case (int)_enumPlayInfo.DNSe_Rock:
                    ui_btnEQ.Template = this.FindResource("ui_ctpEQRockButton") as ControlTemplate;
                    this._musicPlayManager.SetPreset((int)_enumPlayInfo.DNSe_Rock);
                    break;
                case (int)_enumPlayInfo.DNSe_Classic:
                    ui_btnEQ.Template = this.FindResource("ui_ctpEQClassicButton") as ControlTemplate;
                    this._musicPlayManager.SetPreset((int)_enumPlayInfo.DNSe_Classic);
                    break;
                case (int)_enumPlayInfo.DNSe_Jazz:
                    ui_btnEQ.Template = this.FindResource("ui_ctpEQJazzButton") as ControlTemplate;
                    this._musicPlayManager.SetPreset((int)_enumPlayInfo.DNSe_Jazz);
                    break;
                case (int)_enumPlayInfo.DNSe_Ballad:
                    ui_btnEQ.Template = this.FindResource("ui_ctpEQBalladButton") as ControlTemplate;
                    this._musicPlayManager.SetPreset((int)_enumPlayInfo.DNSe_Ballad);
                    break;
                case (int)_enumPlayInfo.DNSe_Club:
                    ui_btnEQ.Template = this.FindResource("ui_ctpEQClubButton") as ControlTemplate;
                    this._musicPlayManager.SetPreset((int)_enumPlayInfo.DNSe_Club);
                    break;
                case (int)_enumPlayInfo.DNSe_RnB:
                    ui_btnEQ.Template = this.FindResource("ui_ctpEQRnbButton") as ControlTemplate;
                    this._musicPlayManager.SetPreset((int)_enumPlayInfo.DNSe_RnB);
                    break;
                case (int)_enumPlayInfo.DNSe_Dance:
                    ui_btnEQ.Template = this.FindResource("ui_ctpEQDanceButton") as ControlTemplate;
                    this._musicPlayManager.SetPreset((int)_enumPlayInfo.DNSe_Dance);
                    break;
                case (int)_enumPlayInfo.DNSe_LiveCafe:
                    ui_btnEQ.Template = this.FindResource("ui_ctpEQCafeButton") as ControlTemplate;
                    this._musicPlayManager.SetPreset((int)_enumPlayInfo.DNSe_LiveCafe);
                    break;
                case (int)_enumPlayInfo.DNSe_Concert:
                    ui_btnEQ.Template = this.FindResource("ui_ctpEQConcertButton") as ControlTemplate;
                    this._musicPlayManager.SetPreset((int)_enumPlayInfo.DNSe_Concert);
                    break;
                case (int)_enumPlayInfo.DNSe_Church:
                    ui_btnEQ.Template = this.FindResource("ui_ctpEQChurchButton") as ControlTemplate;
                    this._musicPlayManager.SetPreset((int)_enumPlayInfo.DNSe_Church);
                    break;
            }
        }

        private void BtnLyric_Click(object sender, RoutedEventArgs e)
        {
            // Needs a loaded item with a file path, because lyrics are read straight from that
            // file.
            if (_currentItem == null || string.IsNullOrEmpty(_currentItem.strFilePath))
            {
                OBRARENLogger.Log("[MPW] BtnLyric_Click : if (string.IsNullOrEmpty(this._currentItem.strFilePath))");
                return;
            }

            string sTitle = _currentItem.strTitle;
            string sLyrics = string.Empty;

            Lyrics inLyrics = new Lyrics();
            inLyrics.GetFullLyrics(_currentItem.strFilePath, ref sLyrics);

            // A file with no lyrics text is logged and no window opens.
            if (string.IsNullOrEmpty(sLyrics))
            {
                OBRARENLogger.Log("[MPW] BtnLyric_Click : if (string.IsNullOrEmpty(strLyrics))");
                return;
            }
            LyricsViewWindow child = new LyricsViewWindow(sTitle, sLyrics);
            MessageBoxFrame msgFrame = new MessageBoxFrame(child, Res.MPW_LyricView);
            // The lyrics window gets a reference to its hosting frame before the frame is shown.
            child.SubFrameInstance = msgFrame;
            WidgetEventAgent.PopupSubFrame(this, msgFrame, true);
        }
        #endregion

        #region - Open Files -
        private void OpenFileFromMyCom()
        {
            string filters = string.Empty;
            // Builds the dialog filter string for media files.
            FileFormat.Instance.SetFileDialogDefExt(ref filters, EMediaType.EMEDIA_TYPE_UNKOWN, EMediaType.EMEDIA_TYPE_UNKOWN);

            OpenFileWindow child = new OpenFileWindow();
            // Drops the last character of the filter string, so this expects at least one
            // character back; `Substring` with length -1 on an empty string would throw.
            child.Filter = filters.Substring(0, (filters.Length) - 1);

            child.MultiSelect = true;
            child.FolderSelectable = false;

            MessageBoxFrame msgFrame = new MessageBoxFrame(child, Res.CMN_Add_File);
            WidgetEventAgent.PopupSubFrame(this, msgFrame, true);

            // The result is read right after `PopupSubFrame` returns. A cancel or an empty
            // selection adds nothing and leaves the last-opened folder unchanged.
            if (msgFrame.ReturnMessageBoxResult != MessageBoxResult.OK || child.FileNames == null || child.FileNames.Length == 0)
            {
                OBRARENLogger.Log("[MPW] OpenFileFromMyCom : msgFrame.ReturnMessageBoxResult != MessageBoxResult.OK || child.FileNames == null || child.FileNames.Length == 0");
                return;
            }

            // Only a confirmed selection updates the remembered folder under this widget's
            // registry key.
            RegistryManager.SetLastOpenedFolder(this._registryKey, child.FileNames);

            int i = 0;
            // Copies the chosen names into a new array in dialog order and adds them through the
            // same path used for files dropped from the PC.
            String[] opened = new String[child.FileNames.Length];
            foreach (String file in child.FileNames)
            {
                opened[i] = file;
                i++;
            }

            this.AddFilesFromPC(opened);
        }
        #endregion

    }
}
