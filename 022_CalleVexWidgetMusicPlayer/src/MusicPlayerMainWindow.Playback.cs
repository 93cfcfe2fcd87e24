/*
 * Handles the music widget's playlist buttons, device context menu and playback control. Files
 * chosen in a dialog, from a connected device or from the PC, are passed to the album-add helpers;
 * selected grid rows are deleted, burned to CD or exported through popups. To start playback,
 * PlaySelectedItem checks the selected row, rebuilds _playOrderList, drops rows whose files are
 * gone and calls PlayMusicItem. That method stops playback, checks codec and length, then
 * SetPlayInfo loads the source, title and lyrics, and Play starts the engine and the timer. The
 * Stop variants and ClearPlayInfo undo this state. The methods share _currentItem, _playInfo,
 * _playOrderList and _timerHandler, and they touch controls only inside Dispatcher.Invoke calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;
using Xceed.Wpf.DataGrid;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Media.DRM;
using CalleVex.Media.MetaData;
using CalleVex.Media.Play;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using System.Windows.Interop;
using DataRow = System.Data.DataRow;

namespace CalleVex.Widget.MusicPlayer
{
	/// <summary>
	/// Interaction logic for MusicPlayerMainWindow.xaml
	/// </summary>
	public partial class MusicPlayerMainWindow : UserControl
	{
        #region [ 컨텍스트 메뉴 관련 함수 ]
        /// <summary>
        /// Maps the clicked menu item to a device by its index in the parent menu minus one, so the
        /// first entry of the menu has no device entry; for example, the item at index 3 uses
        /// DeviceMenuList[2].
        /// </summary>
        private void OpenFileFromDevice(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;

            // Only items hosted directly in a Menu or a ContextMenu are handled; any other parent
            // makes the click do nothing.
            if (!(menuItem.Parent is Menu) && !(menuItem.Parent is ContextMenu)) return;

            DeviceMenu dev = null;
            if (menuItem.Parent is Menu)
            {                
                dev = (DeviceMenu)this.DeviceMenuList[(menuItem.Parent as Menu).Items.IndexOf(menuItem) - 1];
            }
            else if (menuItem.Parent is ContextMenu)
            {
                dev = (DeviceMenu)this.DeviceMenuList[(menuItem.Parent as ContextMenu).Items.IndexOf(menuItem) - 1];
            }
            // The cast yields null when that slot of DeviceMenuList holds null, and the dialog is
            // then not opened.
            if (dev == null) return;

            OpenDeviceFileWindow wc = new OpenDeviceFileWindow();

            // The drive filter is a '|'-separated list of "letter:" and label pairs. An MTP device
            // with internal "E" and external "F" gives "E:|Internal Drive|F:|External Drive" and
            // starts in "E:\".
            if (dev.DeviceType == ConnectedDeviceType.MTPDevice)
            {
                /// 내부메모리와, SD카드
                if (!dev.InternalDrive.Equals("") && !dev.ExternalDrive.Equals(""))
                {
                    wc.DriveFilter = dev.InternalDrive + ":|Internal Drive|" + dev.ExternalDrive + ":|External Drive";
                    FileWindow.InitialDirectory = dev.InternalDrive + ":\\";
                }
                else
                {
                    // An MTP device that is missing either drive letter gets a single entry built
                    // from the internal drive and labelled with the device name.
                    wc.DriveFilter = dev.InternalDrive + ":|" + dev.DeviceName;
                    FileWindow.InitialDirectory = dev.InternalDrive + ":\\";
                }
            }
            else
            {
                // A device that is not MTP uses its single Drive letter for both the filter and
                // the starting folder.
                wc.DriveFilter = dev.Drive + ":|" + dev.DeviceName;
                FileWindow.InitialDirectory = dev.Drive + ":\\";
            }

            // Filter string
            string strFilter = string.Empty;
            // SetFileDialogDefExt fills strFilter through the ref parameter for music files and
            // streams. The Substring below drops its last character, so this string must not come
            // back empty.
            FileFormat.Instance.SetFileDialogDefExt(ref strFilter, EMediaType.MUSIC_FILE, EMediaType.MUSIC_STREAM);

            wc.MultiSelect = true;
            wc.FolderSelectable = false;
            wc.Filter = strFilter.Substring(0, strFilter.Length - 1); ;

            MessageBoxFrame popup = new MessageBoxFrame(wc, Res.CMN_Add_File + " - " + dev.DeviceName);

            // The dialog result is read on the next line, so this relies on PopupSubFrame with
            // true returning only after the popup has closed.
            WidgetEventAgent.PopupSubFrame((this), popup, true);

            if (popup.ReturnMessageBoxResult == MessageBoxResult.OK &&
                wc.FileNames != null && wc.FileNames.Length > 0)
            {
                // Copies the chosen paths into a plain array for AddFilesToAlbumThread.
                int i = 0;
                string[] filesName = new string[wc.FileNames.Length];
                foreach (String filename in wc.FileNames)
                {
                    filesName[i] = filename;
                    i++;
                }                
    
                // New files go into the album currently shown (_playInfo.nAlbumID), not into the
                // album of the item that is playing.
                AddFilesToAlbumThread(filesName,  _playInfo.nAlbumID, null);
          }
        }
        #endregion

        #region [ 리스트 버튼 관련 함수 ]
        /// <summary>
        /// Starts the PC file dialog in the last folder saved in the registry under _registryKey,
        /// or in the user's Personal folder when that folder no longer exists.
        /// </summary>
        private void BtnAddMusic_Click(object sender, RoutedEventArgs e)
        {
            if (Directory.Exists(RegistryManager.GetLastOpenedFolder(_registryKey)))
                FileWindow.InitialDirectory = RegistryManager.GetLastOpenedFolder(_registryKey);
            else
                FileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            string strFilter = string.Empty;
            _fileFormat.SetFileDialogDefExt(ref strFilter, EMediaType.MUSIC_FILE, EMediaType.MUSIC_STREAM);

            OpenFileWindow wc = new OpenFileWindow();
            wc.Filter = strFilter.Substring(0, strFilter.Length - 1); ;
            wc.MultiSelect = true;
            // Unlike the device dialog, this one allows folders to be selected as well as files.
            wc.FolderSelectable = true;
            MessageBoxFrame popup = new MessageBoxFrame(wc, Res.CMN_Add_File);

            WidgetEventAgent.PopupSubFrame((this), popup, true);

            // Cancel, a missing result or an empty selection returns before the registry is
            // updated.
            if (popup.ReturnMessageBoxResult != MessageBoxResult.OK || wc.FileNames == null || wc.FileNames.Length <= 0)
            {
                return;
            }

            // Saves the last folder from the chosen names before the files are added, so the next
            // dialog opens there.
            RegistryManager.SetLastOpenedFolder(_registryKey, wc.FileNames);

            int i = 0;
            string[] filesName = new string[wc.FileNames.Length];
            foreach (String filename in wc.FileNames)
            {
                filesName[i] = filename;
                i++;
            }

            AddFilesFromPC(filesName);
        }

        /// <summary>
        /// 선택한 항목들을 제거합니다.
        /// </summary>
        private void BtnDeleteMusic_Click(object sender, RoutedEventArgs e)
        {
            if (ui_dtgList.SelectedItems.Count > 0)
            {
                string message = string.Format(Res.CMN_QuestionDeleteSelected, Res.CMN_Files);

                // The OR skips the question once _isNotShowDeletePopupChecked is set. When the
                // popup is shown, its "don't ask again" box is written back into that field
                // through the out parameter, whatever answer is given.
                if (_isNotShowDeletePopupChecked == true ||
                    (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question,
                                                      Res.CMN_Question, Res.CTM_Delete_Selected_Files,
                                                      string.Empty, MessageBoxOption.YesNo,
                                                      null, out _isNotShowDeletePopupChecked, false, Res.CMN_NoQuestionLater) == MessageBoxResult.Yes))
                {
                    long[] nIDList = null;
                    string[] fileList = null;
                    // Collects IDs and paths on the dispatcher thread; if the selection has
                    // emptied by then, the arrays stay null.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
                    {
                        if (this.ui_dtgList.SelectedItems.Count == 0)
                        {
                            OBRARENLogger.Log("[MPW] DeleteListSelectedItems : if (this.ui_dtgList.SelectedItems.Count == 0)");
                            return;
                        }

                        nIDList = new long[this.ui_dtgList.SelectedItems.Count];
                        fileList = new string[this.ui_dtgList.SelectedItems.Count];
                        int i = 0;
                        foreach (DataRow row in this.ui_dtgList.SelectedItems)
                        {
                            // ItemID is read as text and parsed with Int64.Parse, so a non-numeric
                            // value throws here.
                            nIDList[i] = Int64.Parse(row["ItemID"].ToString());
                            fileList[i] = row["FilePath"].ToString();
                            i++;
                        }
                    }));

                    DeleteFileWindow dw = new DeleteFileWindow(fileList, nIDList, true, EMediaType.MUSIC_FILE);

                    // The delete window calls DeleteMusicFile for each ID, which removes that
                    // entry from the shown album's playlist.
                    dw.DeleteMediaFileByNIDMethod = DeleteMusicFile;

                    SubFrame popup = new MessageBoxFrame(dw, Res.CMN_RemoveFiles);

                    dw.SubFrameInstance = popup;
                    WidgetEventAgent.PopupSubFrame(this, popup, true);

                    // Reloads the music table and refreshes the list only after the delete popup
                    // has returned.
                    _dbManager.UpdateTable(DBManager._tableEnum.TableMusic);

                    RefreshList();

                    // _isDeleteChangeMusic is set outside these methods. When it is set, playback
                    // restarts on _currentItem, or stops if there is none, and the flag is then
                    // cleared so this happens once.
                    if (_isDeleteChangeMusic)
                    {
                        if (_currentItem != null)
                            PlayMusicItem(_currentItem);
                        else
                            Stop();
                        _isDeleteChangeMusic = false;
                    }
                }
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning,
                                            Res.IVW_PleaseSelectImage, Res.CMN_Warning, MessageBoxOption.Ok);
            }
        }

        /// <summary>
        /// Removes item nID from the playlist of the shown album (_playInfo.nAlbumID) and reports
        /// true in every case.
        /// </summary>
        public bool DeleteMusicFile(long nID)
        {
            DBManager.Instance.DeletePlayListItem(_playInfo.nAlbumID, nID);

            return true;
        }

        /// <summary>
        /// 리스트를 펼치거나 숨깁니다.
        /// </summary>
        private void BtnFold_Click(object sender, RoutedEventArgs e)
        {
            // Unfolding restores the height, minimum and maximum that were saved in iTmpCurrent*
            // when the list was folded.
            if (_isFold == true)
            {
				if (_prevHeight == _heightFold)
				{
					this._mainSubFrame.Height = 550;
				}
				else
				{
					this._mainSubFrame.Height = this._prevHeight;
				}
				this._mainSubFrame.MaxHeight = double.MaxValue;
                this._isFold = false;
                this.ui_btnFold.ToolTip = Res.MPW_PlaylistClose;
                // These three assignments run last in the branch, so the saved sizes are what the
                // frame ends up with.
                this._mainSubFrame.Height = iTmpCurrentHeight;
                this._mainSubFrame.MinHeight = iTmpCurrentMinHeight;
                this._mainSubFrame.MaxHeight = iTmpCurrentMaxHeight;
            }
            else
            {
                // Folding sets grid row 1 to Auto height and saves the frame's current sizes
                // before shrinking it to _heightFold with a minimum of 142.
                RowDefinition row = LayoutRoot.RowDefinitions[1];
                row.Height = new GridLength(0, GridUnitType.Auto);
                iTmpCurrentHeight = this._mainSubFrame.Height;
                iTmpCurrentMinHeight = this._mainSubFrame.MinHeight;
                iTmpCurrentMaxHeight = this._mainSubFrame.MaxHeight;
                this._mainSubFrame.Height = _heightFold;
                _mainSubFrame.MinHeight = 142;
                this._isFold = true;
                this.ui_btnFold.ToolTip = Res.MPW_PlaylistOpen;
            }
        }
        #endregion

        #region [ 기능버튼 관련 함수 ]
        /// <summary>
        /// 선택한 항목들로 CD를 굽습니다.
        /// </summary>
        private void BtnCDBurn_Click(object sender, RoutedEventArgs e)
        {
            // Burning needs at least one selected row; otherwise a warning is shown and no event
            // is raised.
            if (ui_dtgList.SelectedItems.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning,
                    Res.CMN_NoSelected, Res.CMN_Warning, MessageBoxOption.Ok);
                return;
            }

            string[] fileList;
            int k = 0;
            fileList = new string[ui_dtgList.SelectedItems.Count];
            foreach (DataRow row in ui_dtgList.SelectedItems)
            {
                fileList[k] = row["FilePath"].ToString();
                k++;
            }

            // Sends the selected file paths to every widget as a CopyCD event.
            RaiseFileWidgetEvent(fileList, WidgetEventName.CopyCD, WidgetEventDestination.Broadcasting);
        }

        /// <summary>
        /// 기기로 내보냅니다.
        /// </summary>
        private void BtnExport_Click(object sender, RoutedEventArgs e)
        {
            // Export needs a resolved device service with at least one device, and then a
            // non-empty selection; each check shows its own prompt and returns.
            IDeviceManagement devMgr = ServiceManager.Resolve<IDeviceManagement>();

            if (devMgr == null || devMgr.DeviceList.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm,
                    Res.CMN_Connect_Device, Res.CMN_Confirm, MessageBoxOption.Ok);
                return;
            }
            if (ui_dtgList.SelectedItems.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm,
                    Res.MEM_MainWnd_SelectItem, Res.CMN_Confirm, MessageBoxOption.Ok);
                return;
            }

            ArrayList list = new ArrayList();
            DataRow[] tempRows =null;




            // The selection is copied into an array first, so the loop walks a snapshot while rows
            // with missing files are deleted from the table.
            tempRows = new DataRow[ui_dtgList.SelectedItems.Count];
            ui_dtgList.SelectedItems.CopyTo(tempRows, 0);

            foreach (DataRow row in tempRows)
            {
                MusicItem item = DataRow2MusicItem(row);

                // Each selected file that no longer exists gets its own message and is removed
                // from the database and the table. Other rows, including any that give a null
                // item, are exported by their FilePath.
                if (item != null && !File.Exists(item.strFilePath))
                {
                    long nItemID = item.nItemID;
                    string message = string.Format(Res.CMN_FileNotExists, item.strFilePath);

                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm,
                        message, Res.CMN_Confirm, MessageBoxOption.Ok);

                    // 디비와 테이블에서 해당 행 삭제
                    DeleteItemFromMusicTable(nItemID);
                    continue;
                }
                else
                {
                    list.Add(row["FilePath"].ToString());
                }
            }

            /// 전송받을 단말기 선택창을 팝업시킨다.
            if (list.Count > 0)
            {
                string[] fileList;
                int k = 0;
                fileList = new string[list.Count];
                foreach (string file in list)
                {
                    fileList[k] = file;
                    k++;
                }

                SendToDevicePopup selectDevice = new SendToDevicePopup(fileList);
                SubFrame popup = new MessageBoxFrame(selectDevice, Res.MMW_SelectDevice);
                selectDevice.SubFrameInstance = popup;

                WidgetEventAgent.PopupSubFrame(this, popup, true);
            }
        }

        private void BtnBuy_Click(object sender, RoutedEventArgs e)
        {
            // Raises a Purchase event to the main contents with no file list.
            RaiseFileWidgetEvent(null, WidgetEventName.Purchase, WidgetEventDestination.MainContents);
        }
        #endregion

        #region [ 리스트 컨트롤 이벤트 ]
        private void ChkAllItem_Loaded(object sender, RoutedEventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;

            // 리스트에 항목이 없으면 체크 상태로 만듦
            if (_tableList.Rows.Count == 0)
            {
                chkBox.IsChecked = true;
            }
            else
            {
                // The header box is checked unless IsExistChecked(false) reports true; an empty
                // list, handled above, always shows it checked.
                chkBox.IsChecked = IsExistChecked(false) ? false : true;
            }
            
            SetControlButtonState();
        }

        /// <summary>
        /// 헤더에 있는 체크박스를 클릭하면 모든 항목의 체크를 변경합니다.
        /// </summary>
        private void ChkAllItem_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkHeader = sender as CheckBox;

            if (chkHeader == null)
            {
                return;
            }

            /// 어떤 상태로 바꿔도 chkHeader.IsChecked는 false가 된다.
            /// (아마도 마우스 클릭시 이벤트가 바인딩 된 값을 바꾸는 것 같다.)
            /// checked = false면 chkHeader.IsChecked = false를 모든 아이템에 적용
            /// checked = true면 chkHeader.IsChecked = true를 모든 아이템에 적용
            /// 이므로 chkHeader.IsChecked 값이 false면 true로, true면 false로 바꾼다.
            chkHeader.IsChecked = !chkHeader.IsChecked.Value;

            bool isChecked = chkHeader.IsChecked.Value;
            
            // Applies the flipped header state to the IsPlay flag of every row in _tableList.
            foreach (DataRow row in _tableList.Rows)
            {
                SetIsPlay(row, isChecked);
            }
            
            // With nothing playing, only the play order is rebuilt, and the method returns.
            if (_currentItem == null)
            {
                MakePlayOrderList();
                return;
            }

            // The order is rebuilt only when the playing item belongs to the album being shown.
            if (_currentItem.nAlbumID == _playInfo.nAlbumID)
            {
                MakePlayOrderList();
            }

            // Unchecking everything stops playback even when the playing item is from another
            // album.
            if (!isChecked)
            {
                Stop();
            }
        }


        #endregion

        // 현재 선택된 행을 재생합니다.
        private void PlaySelectedItem()
        {
            SetTopType(3);

            DataRow selectedRow = ui_dtgList.SelectedItem as DataRow;

            if (selectedRow == null)
            {
                return;
            }

            // 체크가 되어 있지 않으면(IsPlay == False) 재생순서에 포함도록 체크상태로 만듦.
            if (!(GetIsPlay(selectedRow)))
            {
                SetIsPlay(selectedRow, true);
            }

            MakePlayOrderList();
                                                     
            MusicItem item = DataRow2MusicItem(selectedRow);
            bool isFirst = true;

            // 파일이 없는 항목은 디비와 테이블에서 삭제하고, 처음 항목에 대해서만 메시지를 표시함
            while (item != null && !File.Exists(item.strFilePath))
            {
                long nItemID = item.nItemID;

                if (isFirst)
                {
                    string message = string.Format(Res.CMN_FileNotExists, item.strFilePath);
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm,
                        message, Res.CMN_Confirm, MessageBoxOption.Ok);

                    isFirst = false;
                }

                item = GetNextRow(item);
                DeleteItemFromMusicTable(nItemID);
            }

            // 재생 가능한 항목이 남아 있는 동안 재생을 시도함
            while (item != null && GetPlayableCount() > 0)
            {
                _fileFormat.RetrieveFileMediaType(item.strFilePath);

                if (this.PlayMusicItem(item))
                {
                    break;
                }

                if (_playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_None)
                {
                    break;
                }

                item = GetNextRow(item);
            }
        }

        // 해당 행을 재생합니다.
        private bool PlayMusicItem(MusicItem item)
        {
            // A null item is logged and reported as a failure without stopping the current
            // playback.
            if (item == null)
            {
                OBRARENLogger.Log("[MPW] PlayMusicItem : item == null");
                return false;
            }

            // Stops first, so a failed attempt below leaves nothing playing.
            Stop();

            if (File.Exists(item.strFilePath))
            {
                bool isNeedCodec = false;
                MusicInfo info = new MusicInfo(item.strFilePath);
                // When GetMusicInfo fails with one of the three no-codec media types, the codec
                // check runs on the dispatcher. The item is rejected only if that check returns
                // false; other failures go on to the length test.
                if (_mediaFileManager.GetMusicInfo(ref info) == false)
                {
                    if (info.MediaType == (int)EMediaType.MUSIC_FILE_ERROR_NO_CODEC ||
                        info.MediaType == (int)EMediaType.MUSIC_STREAM_ERROR_NO_CODEC ||
                        info.MediaType == (int)EMediaType.VIDEO_FILE_CLIP_ERROR_NO_CODEC)
                    {
                        this.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
                        {
                            if (!MyFreeCheck.CheckMyfreeCodecEx(this, Res.CTM_Codec_Required, true))
                            {
                                isNeedCodec = true;
                            }
                        }));
                    }

                    if (isNeedCodec)
                    {
                        OBRARENLogger.Log("[MPW] PlayMusicItem : if (isNeedCodec)");
                        return false;
                    }
                }

                // A length of zero or less rejects the item before any play state is changed.
                if (info.PlayLength <= 0)
                {
                    return false;
                }
                
                SetPlayInfo(item);

                // If the engine fails and the file has DRM with no license, the row is marked as
                // license-expired. This happens only when the row has a container in the grid and
                // the database update succeeds, and the play order is then rebuilt.
                if (!Play())
                {
                    DRMManager drm = new DRMManager();
                    if (drm.GetDRMType(item.strFilePath) == (long)DRM_FILE_TYPE.HAS_DRM && !drm.IsLicenseExist(item.strFilePath))
                    {
                        DataRow row = MusicItem2DataRow(item);
                        Xceed.Wpf.DataGrid.DataRow containerRow = ui_dtgList.GetContainerFromItem(row) as Xceed.Wpf.DataGrid.DataRow;

                        if (containerRow != null)
                        {
                            if (_dbManager.SetIsLicenseExpired(item.nItemID, true))
                            {
                                SetIsLicenseExpired(row, true);
                                MakePlayOrderList();
                            }
                        }
                    }
 
                    // Stop runs again because SetPlayInfo has already made this item current.
                    Stop();
                    return false;
                }

                return true;
            }
            else
            {
                // 디비와 테이블에서 해당 행 삭제
                DeleteItemFromMusicTable(item.nItemID);
                return false;
            }
        }

        private void SetPlayInfo(MusicItem row)
        {
            // 재생중 체크 표시 변경
            if (_currentItem != null)
            {
                // Clears the now-playing mark on the previous row before moving it to the new
                // item.
                SetIsNowPlay(MusicItem2DataRow(_currentItem), false);
            }

            _currentItem = row;

            SetIsNowPlay(MusicItem2DataRow(_currentItem), true);

            // 한 번에 바꿔버리면 애니메이션 할때 버벅버벅해진다
            // 글자 길이 바꾸는 것과 애니메이션 돌리는 쓰레드 처리를 분리해야

            this.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
            {
                // The text is cleared and laid out before the new title is set; the existing
                // comment above gives the reason.
                ui_txtTitle.Text = string.Empty;

                ui_txtTitle.UpdateLayout();
                
                // The title shows "Title - Artist", for example "Song - Band", and just the title
                // when the artist string is empty.
                if (row.strArtist.Length <= 0)
                {
                    ui_txtTitle.Text = row.strTitle;
                }
                else
                {
                    ui_txtTitle.Text = row.strTitle + " - " + row.strArtist;
                }

                // Background 이미지 길이보다 Textblock의 글이 길면 애니메이션 시작
                if (GetTextBlockLenght(ui_txtTitle) > ui_txtTitle.ActualWidth)
                {
                    // The scroll target is the overflow plus 10 units. A width of 200 and a text
                    // length of 260 give To = -70, so the text slides left until its end is
                    // visible; shorter text stops the animation.
                    _titleAnimation.To = ui_txtTitle.ActualWidth - GetTextBlockLenght(ui_txtTitle) - 10;
                    _titleStoryBoard.Begin(this, true);
                }
                else
                {
                    _titleStoryBoard.Stop(this);
                }
            }));
            
            // Loads the file into the engine, then applies the volume: 0 when muted, otherwise
            // _playInfo.nVolume.
            _musicPlayManager.SetSource(_currentItem.strFilePath);

            /// 볼륨 프리셋 설정
            if(_playInfo.isMute)
                _musicPlayManager.SetVolume(0);
            else
                _musicPlayManager.SetVolume(_playInfo.nVolume);

            SetLyricsButtonState(_currentItem.strFilePath);            

            _playInfo.hasLyrics = _lyrics.HasLyrics(_currentItem.strFilePath);
            
            if (_playInfo.hasLyrics)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
                {
                    ui_txtLyrics1.Text = string.Empty;
                }));
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
                {
                    ui_txtNoneLyrics.Text = Res.MPW_NoLyrics;
                }));
            }

            this.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
            {
                ui_txtLyrics2.Text = string.Empty;
            }));
        }

        private bool Play()
        {
            // Stops the timer and rewinds to 0 before starting. If the engine fails, the method
            // returns false with the timer still stopped and the UI unchanged.
            _timerHandler.Stop();

            _musicPlayManager.SetPosition(0);

            if (!_musicPlayManager.Play())
            {
                return false;
            }

            this.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
            {
                SetPreset();

                // _isChangeInSource is set only while the code itself resets the slider, and
                // cleared right after.
                _isChangeInSource = true;
                ui_sldMusic.Value = 0;
                _isChangeInSource = false;

                ui_btnPlay.IsChecked = true;
                ui_btnPlay.ToolTip = Res.CMN_Pause;
            }));

            // The duration comes from _currentItem.nPlayLength in seconds. 3725 gives "01:02:05",
            // while 245 has no hours and gives "04:05".
            double sec = Double.Parse(_currentItem.nPlayLength.ToString());

            this.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
            {
                TimeSpan ttotal = TimeSpan.FromSeconds(sec);
                if (ttotal.Hours > 0)
                {
                    ui_txtDuration.Text = string.Format("{0:00}:{1:00}:{2:00}", TimeSpan.FromSeconds(sec).Hours, TimeSpan.FromSeconds(sec).Minutes, TimeSpan.FromSeconds(sec).Seconds);
                }
                else
                {
                    ui_txtDuration.Text = string.Format("{0:00}:{1:00}", TimeSpan.FromSeconds(sec).Minutes, TimeSpan.FromSeconds(sec).Seconds); 
                }                     
            }));

            // The timer restarts only after the source, position and duration are all set.
            _timerHandler.Start();

            RaiseFileWidgetEvent(null, WidgetEventName.Play, WidgetEventDestination.PreviewWidget);

            SetControlButtonState();
            
            return true;
        }

        /// <summary>
        /// 현재 연주중인 음악을 정지하고 원래대로 되돌립니다.
        /// </summary>
        private void Stop()
        {
            // A full stop that also stops the engine.
            Stop(true);
        }

        /// <summary>
        /// _musicPlayManager.Stop() 해야하는 지 체크하는 용도
        /// </summary>
        private void Stop(bool isBassStop)
        {
            // The play flags, play button, timer, title animation and display are reset in every
            // case; passing false leaves the engine itself untouched.
            if (_currentItem != null)
            {
                SetIsNowPlay(_currentItem, false);
                _currentItem = null;

                SetLyricsButtonState(false);
            }
            _playInfo.hasLyrics = false;
            ui_btnPlay.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
            {
                ui_btnPlay.IsChecked = false;
                ui_btnPlay.ToolTip = Res.CMN_PlayBack;
            }));

            if (isBassStop)
            {
                _musicPlayManager.Stop();
            }
            _timerHandler.Stop();

            _titleStoryBoard.Stop(this);
           
            ClearPlayInfo();
        }

        /// <summary>
        /// 창이 닫힐 때 재생을 정지합니다.
        /// </summary>
        /// <param name="isBassStop"></param>
        private void StopNClose(bool isBassStop)
        {
            // Matches Stop(bool), except that the engine is ended with StopWithWidgetEnd when the
            // window closes.
            if (_currentItem != null)
            {
                SetIsNowPlay(_currentItem, false);
                _currentItem = null;

                SetLyricsButtonState(false);
            }

            _playInfo.hasLyrics = false;

            ui_btnPlay.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
            {
                ui_btnPlay.IsChecked = false;
                ui_btnPlay.ToolTip = Res.CMN_PlayBack;
            }));

            if (isBassStop)
            {
                _musicPlayManager.StopWithWidgetEnd();
            }

            _timerHandler.Stop();

            _titleStoryBoard.Stop(this);

            ClearPlayInfo();
        }

        private void ClearPlayInfo()
        {
            _mainSubFrame.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
            {
                // The slider reset is wrapped in the same _isChangeInSource flag that Play uses.
                _isChangeInSource = true;
                ui_sldMusic.Value = 0;
                _isChangeInSource = false;

                ui_txtTitle.Text = string.Empty;
                SetTitleText();
                ui_imgSpecrum.Source = null;

                ui_txtLyrics1.Text = string.Empty;
                ui_txtLyrics2.Text = string.Empty;
                ui_txtNoneLyrics.Text = Res.MPW_NoLyrics;
                // Both times go back to "00:00" along with the empty title, spectrum image and
                // lyrics.
                ui_txtDuration.Text = "00:00";
                ui_txtPosition.Text = "00:00";
            }));
        }

        private bool EffectCurrentItem()
        {
            // Returns false when nothing is playing or when the shown album is not the album of
            // the playing item.
            if (_currentItem == null || _playInfo.nAlbumID != _currentItem.nAlbumID)
            {
                return false;
            }

            foreach (DataRow row in _tableList.Rows)
            {
                // Finds the playing item's row by ItemID, marks it as playing and replaces
                // _currentItem with a fresh item built from that row. It returns false if no row
                // matches.
                if (Int64.Parse(row["ItemID"].ToString()) == _currentItem.nItemID)
                {
                    SetIsNowPlay(row, true);
                    _currentItem = DataRow2MusicItem(row);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds _playOrderList from the grid's Items in display order and returns how many
        /// items were added; rows for which MakeMusicItem returns null are skipped.
        /// </summary>
        private int MakePlayOrderList()
        {
            int count = 0;

            int dtgCnt=0;
            DataRow row = null;

            if (_playOrderList != null)
            {
                _playOrderList.Clear();
            }

            // The item count and each row are read through synchronous dispatcher calls, so the
            // captured i is still current when each lambda runs.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
            {
                dtgCnt=ui_dtgList.Items.Count;
            }));
            
            for (int i = 0; i < dtgCnt; i++)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Delegate)new Action(() =>
                {
                    row = ui_dtgList.Items[i] as DataRow;
                }));

                MusicItem item = MakeMusicItem(row);

                if (item != null)
                {
                    _playOrderList.Add(item);
                    count++;
                }
            }

            // Once the list is filled, MakePlayOrder(false) builds the order from it.
            MakePlayOrder();

            return count;
        }

        private void MakePlayOrder()
        {
            // Delegates with false, the same argument MakePlayOrderList passes.
            MakePlayOrder(false);
        }
	}
}
