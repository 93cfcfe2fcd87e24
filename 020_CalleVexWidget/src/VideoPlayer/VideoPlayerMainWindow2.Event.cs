/*
 * Code-behind event handlers for the video player control: they turn toolbar clicks, grid
 * selection and context-menu picks into widget events, popups, playback or playlist edits. Most
 * handlers read the selected grid rows and their "FilePath" column, and fall back to
 * `_videoFileName` for the file being played. Shared fields link handlers across events:
 * `_isColumnRightClicked` and `_isMovingColumn` are set by header mouse-downs and read by later
 * mouse events. `_contextMenuOpenItem` is set when the playlist menu opens and read by the
 * select-none item. The controller show/hide handlers move `_ControllerHeight` pixels between two
 * grid rows.
 */
namespace CalleVex.Widget.VideoPlayer {
    using CalleVex.Common;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.Common.VideoConverter;
    using CalleVex.Media;
    using CalleVex.Services.FileServiceImpl;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers;
    using Xceed.Wpf.DataGrid;
    using DataRow = System.Data.DataRow;
    using Path = System.IO.Path;

    public partial class VideoPlayerMainWindow2 : UserControl {

        /// <summary>
        /// Builds a FileWidgetEventArgs for the given event and destination and sends it through
        /// WidgetEventAgent. Selected rows take priority over the playing file; the playing file is
        /// used only when nothing is selected.
        /// </summary>
        private void RaiseWidgetEvent(WidgetEventName eventName, WidgetEventDestination destination) {
            var dataGridControl = this.GetCurrentDataGridControl();

            // Only rows whose file still exists on disk are sent. If none of the selected files
            // exist, no event is raised and no warning is shown, and the method still returns here
            // without falling back to `_videoFileName`.
            if (dataGridControl.SelectedItems.Count > 0) {
                List<string> list = new List<string>();
                foreach (DataRowView com in dataGridControl.SelectedItems) {
                    if (File.Exists(com["FilePath"].ToString())) {
                        list.Add(com["FilePath"].ToString());
                    }
                }

                if (list.Count > 0) {
                    var ea = new FileWidgetEventArgs {
                        EventName = eventName,
                        Destination = destination,
                        FilePaths = new string[list.Count]
                    };

                    // Copies the list into the preallocated FilePaths array in selection order, so
                    // for two valid rows FilePaths is [first, second].
                    int index = 0;
                    foreach (string data in list) {
                        ea.FilePaths[index] = data;
                        index += 1;
                    }

                    WidgetEventAgent.CallEvent(this, ea);
                }

                return;
            }
            

            // With no selection, the current video name is sent without checking that the file
            // exists; only an empty name produces the select-item warning.
            if (string.IsNullOrEmpty(this._videoFileName) == false) {
                var ea = new FileWidgetEventArgs();
                ea.EventName = eventName;
                ea.Destination = destination;

                ea.FilePaths = new string[1];
                ea.FilePaths[0] = this._videoFileName;

                WidgetEventAgent.CallEvent(this, ea);
            } else {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Exclamation, Res.MEM_MainWnd_SelectItem, Res.CMN_Warning, MessageBoxOption.None);
            }
        }

        /// <summary>
        /// Shows one save dialog for each selected row of `ui_dtgVideo` and copies that file to the
        /// chosen target.
        /// </summary>
        private void BtnSaveToPC_Click(object sender, RoutedEventArgs e) {
            if (this.ui_dtgVideo.SelectedItems.Count > 0) {
                foreach (DataRowView com in this.ui_dtgVideo.SelectedItems) {
                    var downloadFileName = com["FilePath"].ToString();

                    FileWindow.InitialDirectory = RegistryManager.GetDownloadVideoFolderPath();
                    // Takes the text after the last '.' as the extension used in the filter. For
                    // "C:\v\clip.mp4" this is "mp4", so the filter becomes "Video
                    // Format(*.mp4)|*.mp4". With no '.', LastIndexOf gives -1 and the whole path
                    // is used.
                    var mediaFormat = downloadFileName.Substring(downloadFileName.LastIndexOf('.') + 1, (downloadFileName.Length - downloadFileName.LastIndexOf('.')) - 1);

                    var save = new SaveFileWindow();
                    save.Filter = string.Format("Video Format(*.{0})|*.{0}", mediaFormat);
                    // Same slicing on the last '\\' gives the bare file name, "clip.mp4" for the
                    // example above, as the dialog's proposed name.
                    save.InitialFileName = downloadFileName.Substring(downloadFileName.LastIndexOf('\\') + 1, (downloadFileName.Length - downloadFileName.LastIndexOf('\\')) - 1);

                    var wfrm = new MessageBoxFrame(save, Res.CMN_SaveToPc);
                    WidgetEventAgent.PopupSubFrame(this, wfrm, true);

                    // save.FileName is read as soon as PopupSubFrame returns. A null or empty name
                    // means the user chose nothing, and that row is skipped without copying.
                    if ((save.FileName != null) && (save.FileName != string.Empty)) {
                        try {
                            // Overwrites an existing target. A copy failure is shown to the user,
                            // and the loop goes on to the next selected row.
                            System.IO.File.Copy(downloadFileName, save.FileName, true);
                        } catch (Exception exp) {
                            TraceLog("BtnSaveToPC_Click", exp.Message, LOG_LEVEL.ERROR);
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, exp.Message, Res.CMN_Error, MessageBoxOption.None);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a file name (not a full path) under `folder` that FileService_ does not report
        /// as existing. It tries candidates until GetFileSystemObject returns null.
        /// </summary>
        private string GetNewName(string folder, string name, bool isAddCopyText) {
            int nCount = 1;
            string newFileName = string.Empty;
            // The name is split into base and extension. For name "a.mp4", tempName is "a" and
            // extension is ".mp4".
            string tempName = Path.GetFileNameWithoutExtension(folder + "\\" + name);
            string extension = Path.GetExtension(folder + "\\" + name);
            // With isAddCopyText the first candidate is "a" + SBR_NewName + ".mp4". Without it,
            // the first candidate is the bare base "a" with no extension.
            if (isAddCopyText) {
                newFileName = tempName + Res.SBR_NewName + extension;
            } else {
                newFileName = tempName;
            }

            string path = "";
            // Each taken candidate is replaced with a numbered one. nCount is post-incremented, so
            // the retries are base + SBR_NewName + "(1)" + ext, then "(2)", and so on. These
            // retries always carry SBR_NewName and the extension, whatever isAddCopyText was.
            while (true) {
                path = folder +"\\" + newFileName;
                var info = FileService_.GetFileSystemObject(null, path);
                if (info == null) {
                    break;
                } else {
                    newFileName = tempName + Res.SBR_NewName + "(" + (nCount++) + ")" + extension;
                }
            }

            return newFileName;
        }

        private void BtnCDBurning_Click(object sender, RoutedEventArgs e) {
            this.RaiseWidgetEvent(WidgetEventName.FileBurnToCD, WidgetEventDestination.BurningWidgetWindow);
        }

        /// <summary>
        /// Opens the send-to-device popup. It needs a resolved IDeviceManagement with at least one
        /// device; otherwise it only shows the connect-device information message.
        /// </summary>
        private void BtnExportTo_Click(object sender, RoutedEventArgs e) {
            IDeviceManagement deviceService = ServiceManager.Resolve<IDeviceManagement>();
            if ((deviceService != null) && (deviceService.DeviceList.Count > 0)) {

                var dataGridControl = this.GetCurrentDataGridControl();

                // A warning is shown only when there is no selection and playback is stopped. If
                // something is playing, the empty selection falls through to sending the playing
                // file.
                if (dataGridControl.SelectedItems.Count == 0 && _playState == PlayingState.Stop) {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Exclamation, Res.MEM_MainWnd_SelectItem, Res.CMN_Warning, MessageBoxOption.None);
                    return;
                }

                if (dataGridControl.SelectedItems.Count > 0) {
                    var index = 0;
                    // Unlike RaiseWidgetEvent, selected paths are passed as they are, with no
                    // check that the files exist.
                    var arr = new string[dataGridControl.SelectedItems.Count];
                    foreach (DataRowView com in dataGridControl.SelectedItems) {

                        arr[index] = com["FilePath"].ToString();
                        index += 1;
                    }

                    var sendToDevice = new SendToDevicePopup(arr);
                    var wfrm = new MessageBoxFrame(sendToDevice, Res.MMW_SelectDevice);
                    // SubFrameInstance is assigned before the popup is shown, so the popup holds a
                    // reference to the frame it is shown in.
                    sendToDevice.SubFrameInstance = wfrm;
                    WidgetEventAgent.PopupSubFrame(this, wfrm, true);
                } else {
                    if (this._playState != PlayingState.Stop) {
                        var sendToDevice = new SendToDevicePopup(new string[] { _videoFileName });
                        var wfrm = new MessageBoxFrame(sendToDevice, Res.MMW_SelectDevice);
                        sendToDevice.SubFrameInstance = wfrm;
                        WidgetEventAgent.PopupSubFrame(this, wfrm, true);
                    } 
                }
            } else {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.CMN_Connect_Device, Res.CMN_Confirm, MessageBoxOption.None);
            }
        }

        private void BtnVideoEdit_Click(object sender, RoutedEventArgs e) {
            this.RaiseWidgetEvent(WidgetEventName.ShowVideoEditor, WidgetEventDestination.VideoConvertWidgetWindow);
        }

        /// <summary>
        /// After a binding update on the grid, the highlight of the playing row is applied again,
        /// but only while playback is not stopped.
        /// </summary>
        private void DtgVideo_TargetUpdated(object sender, DataTransferEventArgs e) {
            if (_playState != PlayingState.Stop) {
                this.SetCurrentPlayingItemStyle();
            }
        }

        /// <summary>
        /// A press on a header cell is forwarded to ChkAllItem_Click with the first CheckBox found
        /// inside that cell and null event args. The event is marked handled whether or not the
        /// button was pressed, so the press does not reach the grid's own header handling.
        /// </summary>
        private void ColumnManagerCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if (e.ButtonState == MouseButtonState.Pressed) {
                var ccell = sender as ColumnManagerCell;
                var chkBox = VisualTreeSearch.GetDescendantByType(ccell, typeof(CheckBox)) as CheckBox;
                this.ChkAllItem_Click(chkBox, null);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Marks a column drag as allowed only when the press lands on a Rectangle in the header
        /// row. The flag is cleared first, so each new press decides again.
        /// </summary>
        private void ColumnManagerRow_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if (e.LeftButton == MouseButtonState.Pressed) {
                if (this._isMovingColumn) {
                    _isMovingColumn = false;
                }

                var crow = sender as Xceed.Wpf.DataGrid.ColumnManagerRow;
                var ptMouse = MouseUtilities.GetMousePosition(crow as Visual);
                HitTestResult htResult = VisualTreeHelper.HitTest((Visual)crow, ptMouse);
                if (htResult != null) {
                    DependencyObject dbHit = htResult.VisualHit;
                    if (dbHit != null) {
                        if (dbHit is Rectangle) {
                            this._isMovingColumn = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// While the left button is held, header mouse moves are swallowed unless the press that
        /// started them hit a Rectangle. This blocks dragging from any other part of the header.
        /// </summary>
        private void ColumnManagerRow_PreviewMouseMove(object sender, MouseEventArgs e) {
            if (e.LeftButton == MouseButtonState.Pressed) {
                if (this._isMovingColumn) {
                    return;
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Sets a flag that the next playlist right-button-up reads and clears, so a right click on
        /// the header does not open the row context menu.
        /// </summary>
        private void ColumnManagerRow_RightButtonDown(object sender, MouseButtonEventArgs e) {
            this._isColumnRightClicked = true;
        }

        /// <summary>
        /// Enables the media-area menu items by their position, so these indexes must match the
        /// order in which `_mediaAreaContextMenu` is built. Items 0, 2 and 7 are left untouched
        /// here.
        /// </summary>
        private void MediaArea_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e) {
            if (e.RightButton == MouseButtonState.Released) {
                if (_playState == PlayingState.Stop) {
                    (_mediaAreaContextMenu.Items[1] as MenuItem).IsEnabled = false;
                    (_mediaAreaContextMenu.Items[3] as MenuItem).IsEnabled = false;
                    (_mediaAreaContextMenu.Items[4] as MenuItem).IsEnabled = false;
                    (_mediaAreaContextMenu.Items[5] as MenuItem).IsEnabled = false;
                    (_mediaAreaContextMenu.Items[6] as MenuItem).IsEnabled = false;
                    (_mediaAreaContextMenu.Items[8] as MenuItem).IsEnabled = false;
                    (_mediaAreaContextMenu.Items[9] as MenuItem).IsEnabled = false;
                } else {
                    (_mediaAreaContextMenu.Items[1] as MenuItem).IsEnabled = true;
                    (_mediaAreaContextMenu.Items[3] as MenuItem).IsEnabled = true;
                    (_mediaAreaContextMenu.Items[4] as MenuItem).IsEnabled = true;
                    (_mediaAreaContextMenu.Items[5] as MenuItem).IsEnabled = true;
                    (_mediaAreaContextMenu.Items[6] as MenuItem).IsEnabled = true;
                    // Item 8 needs a loaded caption that is a subtitle file, even during playback.
                    // All other listed items follow only the play state.
                    if (this._caption != null && this._caption.IsSubtitleFile()) {
                        (_mediaAreaContextMenu.Items[8] as MenuItem).IsEnabled = true;
                    } else {
                        (_mediaAreaContextMenu.Items[8] as MenuItem).IsEnabled = false;
                    }
                    (_mediaAreaContextMenu.Items[9] as MenuItem).IsEnabled = true;
                }

                // The state is still updated in full screen, but the menu is opened only outside
                // full-screen mode.
                if (!this._isFullScreenMode) {
                    this._mediaAreaContextMenu.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// Prepares and opens the playlist context menu. It finds the row under the mouse, then
        /// enables items by position from the selection, the sort state and the item count.
        /// </summary>
        private void DtgPlayListDataRow_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e) {
            if (e.RightButton == MouseButtonState.Released) {
                // A right click that began on the column header (see
                // ColumnManagerRow_RightButtonDown) is consumed here. The flag is reset and no
                // menu opens.
                if (_isColumnRightClicked) {
                    _isColumnRightClicked = false;
                    return;
                }

                bool bDataRowExist = false;
                var dtg = sender as DataGridControl;
                // Cleared before the search, so a right click on empty grid space leaves no row
                // for MnuSelectNone_Click to act on.
                _contextMenuOpenItem = null;
               
                foreach (var data in dtg.Items) {
                    var gCon = dtg.GetContainerFromItem(data);
                    if ((gCon is Xceed.Wpf.DataGrid.DataRow) && ((gCon as Xceed.Wpf.DataGrid.DataRow).IsMouseOver)) {

                        // Right-clicking an unselected row makes it the only selection and the
                        // current item. Right-clicking a row that is already selected keeps a
                        // multi-row selection.
                        if (((gCon as Xceed.Wpf.DataGrid.DataRow).IsSelected) == false) {
                            dtg.SelectedItem = data;
                            dtg.CurrentItem = data;
                        }

                        _contextMenuOpenItem = data;
                        bDataRowExist = true;
                        break;
                    }
                }

                // Row-specific items (0, 4, 10, 12, 13, 15) are enabled only when the click hit a
                // row and there is a current item.
                if ((dtg.CurrentItem != null) && (bDataRowExist != false)) {

                    var bExistSortOption = false;

                    #region Check Exist Sorting Column
                    // Any column with a sort direction counts as an active sort, which keeps items
                    // 12 and 13 disabled.
                    foreach (Column cl in dtg.Columns) {
                        if (cl.SortDirection != SortDirection.None) {
                            bExistSortOption = true;
                            break;
                        }
                    }
                    #endregion

                    (_playListContextMenu.Items[0] as MenuItem).IsEnabled = true;
                    (_playListContextMenu.Items[4] as MenuItem).IsEnabled = true;
                    (_playListContextMenu.Items[10] as MenuItem).IsEnabled = true;

                    if (bExistSortOption) {
                        (_playListContextMenu.Items[12] as MenuItem).IsEnabled = false;
                        (_playListContextMenu.Items[13] as MenuItem).IsEnabled = false;
                    } else {
                        (_playListContextMenu.Items[12] as MenuItem).IsEnabled = true;
                        (_playListContextMenu.Items[13] as MenuItem).IsEnabled = true;
                    }

                    (_playListContextMenu.Items[15] as MenuItem).IsEnabled = true;
                } else {
                    (_playListContextMenu.Items[0] as MenuItem).IsEnabled = false;
                    (_playListContextMenu.Items[4] as MenuItem).IsEnabled = false;
                    (_playListContextMenu.Items[10] as MenuItem).IsEnabled = false;
                    (_playListContextMenu.Items[12] as MenuItem).IsEnabled = false;
                    (_playListContextMenu.Items[13] as MenuItem).IsEnabled = false;
                    (_playListContextMenu.Items[15] as MenuItem).IsEnabled = false;
                }

                // Item 6 depends only on there being a selection, and items 2 and 8 only on the
                // grid having items. These are set whether or not a row was hit.
                if (dtg.SelectedItems.Count > 0) {
                    (_playListContextMenu.Items[6] as MenuItem).IsEnabled = true;
                } else {
                    (_playListContextMenu.Items[6] as MenuItem).IsEnabled = false;
                }

                if (dtg.Items.Count > 0) {
                    (_playListContextMenu.Items[2] as MenuItem).IsEnabled = true;
                    (_playListContextMenu.Items[8] as MenuItem).IsEnabled = true;
                } else {
                    (_playListContextMenu.Items[2] as MenuItem).IsEnabled = false;
                    (_playListContextMenu.Items[8] as MenuItem).IsEnabled = false;
                }
               
                _playListContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Plays the selected row on double click. Any exception, including a null row when nothing
        /// is selected, is logged and not rethrown.
        /// </summary>
        private void VideoPlayList_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            var dataGridControl = this.GetCurrentDataGridControl();

            if (dataGridControl.Items.Count > 0) {
                DataRowView dv = dataGridControl.SelectedItem as DataRowView;

                try {
                    // Reads the path by position (ItemArray index 3), not by the "FilePath" name
                    // used elsewhere, so it depends on the table's column order.
                    _videoFileName = (dv.Row.ItemArray[3] as string);
                    if (string.IsNullOrEmpty(_videoFileName) == false) {
                        if (!System.IO.File.Exists(_videoFileName)) {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.VPW_MissingFile, Res.CMN_Error, MessageBoxOption.None);
                            // Removes the first row of `_tempPlayList` with the missing path, then
                            // refreshes `ui_dtgVideo`. The break is needed because removing a row
                            // while the foreach is still enumerating the collection would throw.
                            foreach (DataRow da in _tempPlayList.Rows) {
                                if (da["FilePath"].ToString() == _videoFileName) {
                                    _tempPlayList.Rows.Remove(da);
                                    this.ui_dtgVideo.Items.Refresh();
                                    break;
                                }                            
                            }
                            return;
                        }

                        this.OpenFileProcess();
                    }

                    // Runs even when the row's path is empty and OpenFileProcess was skipped.
                    this.SetSpeakerIcon();
                    this.EnableNextPrevButton();

                    // In random play mode the random order is rebuilt after the new file is
                    // opened.
                    if (_playType == PLAYTYPE.Random) {
                        this.MakeRandomList();
                    }

                } catch (Exception exp) {
                    TraceLog("VideoPlayList_MouseDoubleClick", exp.Message, LOG_LEVEL.ERROR);
                }
            }
        }

        /// <summary>
        /// In auto-hide mode, shows the hidden controller when the mouse enters. A panel height of
        /// exactly 0 marks it as hidden. With `_ControllerHeight` 40 and a media row of 400, the
        /// media row becomes 360 and the panel becomes 45.
        /// </summary>
        private void GrdPlayer_MouseEnter(object sender, MouseEventArgs e) {
            if (this._isFullScreenMode) {
                return;
            }

            if (_isAutoHideController) {
                if (this.ui_rdfControlPanelArea.Height.Value == 0) {
                    this.ui_rdfMediaArea.Height = new GridLength(this.ui_rdfMediaArea.Height.Value - _ControllerHeight, GridUnitType.Pixel);
                    this.ui_rdfControlPanelArea.Height = new GridLength((_ControllerHeight + 5), GridUnitType.Pixel);
                }
            }
        }

        private void GrdPlayer_MouseLeave(object sender, MouseEventArgs e) {
            if (this._isFullScreenMode) {
                return;
            }
            
            if (_isAutoHideController) {
                // Hides the controller only if the panel is at its shown height
                // (`_ControllerHeight` + 5) and the mouse is over none of the player grid,
                // controller menu, media context menu or media border. Moving onto the open
                // context menu therefore keeps the controller visible.
                if ((this.ui_rdfControlPanelArea.Height.Value == (_ControllerHeight+5)) && 
                    (this.ui_grdPlayer.IsMouseOver == false) && 
                    (this.ui_mnuPlayerController.IsMouseOver == false) && 
                    (this._mediaAreaContextMenu.IsMouseOver == false) &&
                    (this.ui_brdMediaArea.IsMouseOver == false)) {
                    // Reverses MouseEnter. With the numbers above, the media row goes from 360
                    // back to 400 and the panel goes to 0.
                    this.ui_rdfMediaArea.Height = new GridLength(this.ui_rdfMediaArea.Height.Value + _ControllerHeight, GridUnitType.Pixel);
                    this.ui_rdfControlPanelArea.Height = new GridLength(0, GridUnitType.Pixel);
                }
            }
        }

        /// <summary>
        /// Turns on auto-hide and collapses the panel at once, giving its `_ControllerHeight` back
        /// to the media row without checking the current panel height.
        /// </summary>
        private void MnuAutoHideController_Click(object sender, RoutedEventArgs e) {
            this._isAutoHideController = true;
            this.ui_rdfControlPanelArea.Height = new GridLength(0, GridUnitType.Pixel);
            this.ui_rdfMediaArea.Height = new GridLength(this.ui_rdfMediaArea.Height.Value + _ControllerHeight, GridUnitType.Pixel);
        }

        private void MnuAlwaysDisplayController_Click(object sender, RoutedEventArgs e) {
            this._isAutoHideController = false;
            // Restores the panel only when it is collapsed, so a second click does not shrink the
            // media row again.
            if (this.ui_rdfControlPanelArea.Height.Value == 0) {
                this.ui_rdfControlPanelArea.Height = new GridLength((_ControllerHeight + 5), GridUnitType.Pixel);
                this.ui_rdfMediaArea.Height = new GridLength(this.ui_rdfMediaArea.Height.Value - _ControllerHeight, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// Plays the selected row's "FilePath". Unlike the double-click handler, it does not check
        /// here that the file exists, and it does not rebuild the random list.
        /// </summary>
        private void MnuPlayback_Click(object sender, RoutedEventArgs e) {
            var dataGridControl = this.GetCurrentDataGridControl();

            if (dataGridControl.Items.Count > 0) {
                try {
                    if (dataGridControl.SelectedItem != null) {
                        _videoFileName = (dataGridControl.SelectedItem as DataRowView).Row["FilePath"].ToString();

                        if (string.IsNullOrEmpty(_videoFileName) == false) {
                            this.OpenFileProcess();
                        }

                        this.SetSpeakerIcon();
                    }
                }
                catch (Exception exp) {
                    TraceLog("MnuPlayback_Click", exp.Message, LOG_LEVEL.ERROR);
                }
            }
        }

        private void MnuPlaybackFromFirstItem_Click(object sender, RoutedEventArgs e) {
            var dataGridControl = this.GetCurrentDataGridControl();

            if (dataGridControl.Items.Count > 0) {
                DataRowView firstItem = null;
                // Starts at the first row, in grid order, whose column 0 holds true; rows with
                // false are skipped. If no row qualifies, nothing plays.
                foreach (DataRowView dataRowView in dataGridControl.Items) {
                    if ((bool)dataRowView[0]) {
                        firstItem = dataRowView;
                        break;
                    }
                }

                if (firstItem != null) {
                    try {
                        _videoFileName = firstItem["FilePath"].ToString();

                        if (string.IsNullOrEmpty(_videoFileName) == false) {
                            this.OpenFileProcess();
                        }

                        this.SetSpeakerIcon();
                    }
                    catch (Exception exp) {
                        TraceLog("MnuPlaybackFromFirstItem_Click", exp.Message, LOG_LEVEL.ERROR);
                    }
                }
            }
        }

        /// <summary>
        /// If the selected file exists, sends an event asking to open the computer library at the
        /// file's directory. Otherwise it offers, in a yes/no box, to delete the entry.
        /// </summary>
        private void MnuOpenOriginalFolder_Click(object sender, RoutedEventArgs e) {
            var dataGridControl = this.GetCurrentDataGridControl();

            if (dataGridControl.Items.Count > 0 && dataGridControl.SelectedIndex >= 0) {

                var dv = dataGridControl.SelectedItem as DataRowView;
                if (dv != null) {
                    if (System.IO.File.Exists(dv["FilePath"].ToString())) {
                        System.IO.FileInfo fi = new System.IO.FileInfo(dv["FilePath"].ToString());

                        var ea = new MyComputerEventArgs();
                        ea.EventName = WidgetEventName.OpenMyComputerLibrary;
                        ea.Destination = WidgetEventDestination.MainWindow_MyComputer;
                        ea.InitPath = fi.DirectoryName;

                        WidgetEventAgent.CallEvent(this, ea);
                    } else {
                        if (this == null) {
                            return;
                        }

                        var deleteMessage = string.Format(Res.CMN_Message_Delete, dv["FilePath"].ToString());
                        // The prompt is the not-found text and the formatted delete question
                        // joined by CRLF. The Cancel button is hidden, so only Yes triggers
                        // DeleteVideoList.
                        var message = string.Format("{0}\r\n{1}", Res.IVW_Message_NotFineFile, deleteMessage);

                        var reslt = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.YesNoQuestion, message, Res.CMN_Question, MessageBoxOption.HiddenCancelButton);
                        if (reslt == MessageBoxResult.Yes) {
                            this.DeleteVideoList();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deselects only the row the playlist menu was opened on, not the whole selection. This
        /// does nothing if the right click did not hit a row.
        /// </summary>
        private void MnuSelectNone_Click(object sender, RoutedEventArgs e) {
            var dataGridControl = this.GetCurrentDataGridControl();
            
            if (dataGridControl.Items.Count > 0) {
                if (this._contextMenuOpenItem != null) {
                    dataGridControl.SelectedItems.Remove(this._contextMenuOpenItem);
                }
            }
        }

        private void MnuSelectAll_Click(object sender, RoutedEventArgs e) {
            var dataGridControl = this.GetCurrentDataGridControl();

            if (dataGridControl.Items.Count > 0) {
                // Clears the selection first, then adds each item, so the final selection is every
                // row in grid order.
                dataGridControl.SelectedItems.Clear();
                foreach (DataRowView dr in dataGridControl.Items) {
                    dataGridControl.SelectedItems.Add(dr);
                }

                // If adding items left no selected index, the first row becomes the selected
                // index.
                if (dataGridControl.SelectedIndex == -1) {
                    dataGridControl.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Moves each selected row one place up in the current DataTable. It returns without
        /// changes when every row is selected, because there is nowhere to move them.
        /// </summary>
        private void MnuListItemMoveUp_Click(object sender, RoutedEventArgs e) {
            var dataGridControl = this.GetCurrentDataGridControl();
            var dataTable = this.GetCurrentDataTable();

            var focusedItem = dataGridControl.SelectedItems[0];
            if (dataGridControl.SelectedItems.Count == dataGridControl.Items.Count) {
                return;
            }

            DataRow row = null;
            if (dataGridControl.SelectedItems.Count > 0) {
                var stage2 = new DataRowView[dataGridControl.SelectedItems.Count];
                // Works on a copied array because SelectedItems may change as rows are removed and
                // reinserted below. The array is ordered by IndexCompare before moving.
                dataGridControl.SelectedItems.CopyTo(stage2, 0);
                Array.Sort(stage2, this.IndexCompare);

                foreach (DataRowView data in stage2) {
                    // The target index is computed before removal. A row at index 3 gets 2, and
                    // the row at index 0 keeps 0 and stays at the top.
                    var newIndex = dataTable.Rows.IndexOf(data.Row);
                    if (newIndex > 0) {
                        newIndex -= 1;
                    }

                    // The values are copied from the old row's view into a fresh row before the
                    // old row is removed, because that view is read during the copy.
                    row = dataTable.NewRow();
                    for (int i = 0; i < row.ItemArray.Length; i++) {
                        row[i] = data[i];
                    }

                    dataTable.Rows.Remove(data.Row);
                    // Removing a row shifts later rows up, but the target is above the old
                    // position, so InsertAt(2) puts the row from index 3 exactly one place up.
                    dataTable.Rows.InsertAt(row, newIndex);
                }
            }

            // The playlist order changed, so the next and previous button states are recalculated.
            this.EnableNextPrevButton();
        }

        /// <summary>
        /// Mirror of MnuListItemMoveUp_Click: each selected row moves one place down, with the
        /// array ordered by IndexReverseCompare.
        /// </summary>
        private void MnuListItemMoveDown_Click(object sender, RoutedEventArgs e) {
            var dataGridControl = this.GetCurrentDataGridControl();
            var dataTable = this.GetCurrentDataTable();

            var focusedItem = dataGridControl.SelectedItems[0];
            if (dataGridControl.SelectedItems.Count == dataGridControl.Items.Count) {
                return;
            }

            DataRow row = null;
            if (dataGridControl.SelectedItems.Count > 0) {
                var stage2 = new DataRowView[dataGridControl.SelectedItems.Count];
                dataGridControl.SelectedItems.CopyTo(stage2, 0);
                Array.Sort(stage2, this.IndexReverseCompare);

                foreach (DataRowView data in stage2) {
                    // A row at index 1 gets target 2. After removal the old row at 2 slides to 1,
                    // so inserting at 2 places the moved row just after it. A row at the last grid
                    // index keeps its position.
                    var newIndex = dataTable.Rows.IndexOf(data.Row);
                    if (newIndex < dataGridControl.Items.Count - 1) {
                        newIndex += 1;
                    }

                    row = dataTable.NewRow();
                    for (int i = 0; i < row.ItemArray.Length; i++) {
                        row[i] = data[i];
                    }

                    dataTable.Rows.Remove(data.Row);
                    dataTable.Rows.InsertAt(row, newIndex);
                }
            }

            this.EnableNextPrevButton();
        }

        /// <summary>
        /// Shows a properties popup for the selected row of `ui_dtgVideo`. A missing file is
        /// reported and its entry dropped from `_tempPlayList`, as in the double-click handler.
        /// </summary>
        private void MnuVideoPropertyWindow_Click(object sender, RoutedEventArgs e) {
            if (this.ui_dtgVideo.SelectedIndex >= 0) {
                VideoInfoWindow vif = new VideoInfoWindow(true);
                if (vif != null) {
                    DataRowView dv = this.ui_dtgVideo.SelectedItem as DataRowView;
                    if (dv != null) {
                        string file = dv.Row["FilePath"].ToString();
                        if (System.IO.File.Exists(file) == false) {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.VPW_MissingFile, Res.CMN_Error, MessageBoxOption.None);
                            foreach (DataRow da in _tempPlayList.Rows) {
                                if (da["FilePath"].ToString() == file) {
                                    _tempPlayList.Rows.Remove(da);
                                    this.ui_dtgVideo.Items.Refresh();
                                    break;
                                }
                            }
                            return;
                        }

                        VideoInfo info = new VideoInfo(dv.Row["FilePath"].ToString());
                        // GetVideoInfo is given the VideoInfo by reference, and the popup uses
                        // that object once the call returns.
                        this._FileManager.GetVideoInfo(ref info, true);

                        vif.VideoInfoData = info;
                        SubFrame sub = new MessageBoxFrame(vif, Res.CMN_Properties);
                        vif.SubFrameInstance = sub;
                        WidgetEventAgent.PopupSubFrame(this, sub);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles bold on both the subtitle text and its shade copy so they stay in step, and the
        /// menu check mark mirrors the new weight.
        /// </summary>
        private void MenuItem_Subtitle_BoldFont_Click(object sender, RoutedEventArgs e) {
            if (this.ui_txtSmiView.FontWeight == FontWeights.Bold) {
                this.ui_txtSmiView.FontWeight = FontWeights.Normal;
                this.ui_txtShadeSmiView.FontWeight = FontWeights.Normal;
                this.menuItem_Subtitle_BoldFont.IsChecked = false;
            } else {
                this.ui_txtSmiView.FontWeight = FontWeights.Bold;
                this.ui_txtShadeSmiView.FontWeight = FontWeights.Bold;
                this.menuItem_Subtitle_BoldFont.IsChecked = true;
            }
        }

        /// <summary>
        /// Grows the subtitle font one step at a time, only while a subtitle file is loaded.
        /// SetSubtitleFontSize is called to apply the new `_subtitleFontSize`.
        /// </summary>
        private void MenuItem_Subtitle_FontLarger_Click(object sender, RoutedEventArgs e) {
            if (this._caption != null && this._caption.IsSubtitleFile()) {
                _subtitleFontSize++;
                SetSubtitleFontSize();
            }
        }

    }
}
