/*
 * Handles the video player's menu, button and media events: subtitle font size and timing offsets,
 * the three screen ratio modes, loading subtitle and video files through a modal OpenFileWindow
 * (from the local disk or from a connected device), the play/pause toggle, and the player's
 * failure and initialization notifications. Nearly every handler checks or changes the shared
 * _playState, and subtitle work goes through _caption, which is kept in step with
 * ui_metVideoView.MediaPosition. File dialogs share a start folder through the static
 * OpenFileWindow.InitialDirectory, seeded from the registry's last opened folder. Once media is
 * initialized, a one-shot handler chain hides the placeholder and then reapplies the stored
 * _screenRatio on the first resize.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers;
using CalleVex.UI;

namespace CalleVex.Widget.VideoPlayer
{
	public partial class VideoPlayerMainWindow2 : UserControl
	{
		#region Event Handler

        /// <summary>
        /// Acts only when a subtitle file is loaded; the size is stepped down by one and
        /// SetSubtitleFontSize applies it.
        /// </summary>
        private void MenuItem_Subtitle_FontSmaller_Click(object sender, RoutedEventArgs e)
        {
            if (_caption != null &&
                _caption.IsSubtitleFile())
            {
                _subtitleFontSize--;

                SetSubtitleFontSize();
            }
        }

        /// <summary>
        /// Each click moves _subtitleSync by 5 and reseeks the caption to the media position plus
        /// _subtitleSync * 1000000. For example, two clicks give 10, so 10,000,000 is added, and
        /// the label shows 10 / 10.0 = "1".
        /// </summary>
        private void MenuItem_Subtitle_SyncFaster_Click(object sender, RoutedEventArgs e)
        {
            if (_caption != null &&
                _caption.IsSubtitleFile())
            {
                _subtitleSync += 5;

                _caption.SetPosition(Convert.ToInt64(ui_metVideoView.MediaPosition + (_subtitleSync * 1000000)));

                // A timer is created only when none is pending, so in a burst of clicks the label
                // hides 2 seconds after the first click, not the last.
                if (_subtitleSyncLableViewTiemr == null)
                {
                    _subtitleSyncLableViewTiemr = new DispatcherTimer();
                    _subtitleSyncLableViewTiemr.Interval = new TimeSpan(0, 0, 2);
                    _subtitleSyncLableViewTiemr.IsEnabled = true;
                    _subtitleSyncLableViewTiemr.Tick += SubtitleSyncTimeView;
                    _subtitleSyncLableViewTiemr.Start();
                }

                // Scales the label with the view width, 15 at 640 wide: at 1280 the font size is
                // 30.
                ui_lblSubtitleSync.FontSize = ui_metVideoView.ActualWidth / 640 * 15;
                ui_lblSubtitleSync.Content = string.Format(Res.VPW_SubTitle_SyncFaster, (_subtitleSync / 10.0).ToString());
                ui_lblSubtitleSync.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Mirror of SyncFaster: subtracts 5, so the offset can go negative, and the caption is
        /// reseeked the same way.
        /// </summary>
        private void MenuItem_Subtitle_SyncSlower_Click(object sender, RoutedEventArgs e)
        {
            if (_caption != null &&
                _caption.IsSubtitleFile())
            {
                _subtitleSync -= 5;

                _caption.SetPosition(Convert.ToInt64(ui_metVideoView.MediaPosition + (_subtitleSync * 1000000)));

                if (_subtitleSyncLableViewTiemr == null)
                {
                    _subtitleSyncLableViewTiemr = new DispatcherTimer();
                    _subtitleSyncLableViewTiemr.Interval = new TimeSpan(0, 0, 2);
                    _subtitleSyncLableViewTiemr.IsEnabled = true;
                    _subtitleSyncLableViewTiemr.Tick += SubtitleSyncTimeView;
                    _subtitleSyncLableViewTiemr.Start();
                }

                ui_lblSubtitleSync.FontSize = ui_metVideoView.ActualWidth / 640 * 15;
                ui_lblSubtitleSync.Content = string.Format(Res.VPW_SubTitle_SyncSlower, (_subtitleSync / 10.0).ToString());
                ui_lblSubtitleSync.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Resets the offset to zero and reseeks the caption to the plain media position, then
        /// shows the default label under the same 2-second hide timer.
        /// </summary>
        private void MenuItem_Subtitle_SyncDefault_Click(object sender, RoutedEventArgs e)
        {
            if (_caption != null &&
                _caption.IsSubtitleFile())
            {
                _subtitleSync = 0;

                _caption.SetPosition(Convert.ToInt64(ui_metVideoView.MediaPosition));

                ui_lblSubtitleSync.Content = Res.VPW_SubTitle_SyncDefault;

                if (_subtitleSyncLableViewTiemr == null)
                {
                    _subtitleSyncLableViewTiemr = new DispatcherTimer();
                    _subtitleSyncLableViewTiemr.Interval = new TimeSpan(0, 0, 2);
                    _subtitleSyncLableViewTiemr.IsEnabled = true;
                    _subtitleSyncLableViewTiemr.Tick += SubtitleSyncTimeView;
                    _subtitleSyncLableViewTiemr.Start();
                }

                ui_lblSubtitleSync.FontSize = ui_metVideoView.ActualWidth / 640 * 15;
                ui_lblSubtitleSync.Content = Res.VPW_SubTitle_SyncDefault;
                ui_lblSubtitleSync.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Ratio codes are 0 default, 1 normal and 2 wide. Clicks are ignored while Idle. The value
        /// is also kept in _screenRatio so it can be reapplied after the view is resized.
        /// </summary>
        private void MenuItem_ScreenRatio_Default_Click(object sender, RoutedEventArgs e)
        {
            if (_playState != PlayingState.Idle)
            {
                ui_metVideoView.ScreenRatio = 0;
                menuItem_ScreenRatio_Default.IsChecked = true;
                menuItem_ScreenRatio_Normal.IsChecked = false;
                menuItem_ScreenRatio_Wide.IsChecked = false;
                _screenRatio = 0;
            }
        }

        private void MenuItem_ScreenRatio_Normal_Click(object sender, RoutedEventArgs e)
        {
            if (_playState != PlayingState.Idle)
            {
                ui_metVideoView.ScreenRatio = 1;
                menuItem_ScreenRatio_Default.IsChecked = false;
                menuItem_ScreenRatio_Normal.IsChecked = true;
                menuItem_ScreenRatio_Wide.IsChecked = false;
                _screenRatio = 1;
            }
        }

        private void MenuItem_ScreenRatio_Wide_Click(object sender, RoutedEventArgs e)
        {
            if (_playState != PlayingState.Idle)
            {
                ui_metVideoView.ScreenRatio = 2;
                menuItem_ScreenRatio_Default.IsChecked = false;
                menuItem_ScreenRatio_Normal.IsChecked = false;
                menuItem_ScreenRatio_Wide.IsChecked = true;
                _screenRatio = 2;
            }
        }

        /// <summary>
        /// Timer tick: hides the sync label, then unhooks and discards the timer so the next sync
        /// click starts a fresh 2-second countdown.
        /// </summary>
        private void SubtitleSyncTimeView(object sender, EventArgs e)
        {
            ui_lblSubtitleSync.Visibility = Visibility.Hidden;

            _subtitleSyncLableViewTiemr.Tick -= SubtitleSyncTimeView;
            _subtitleSyncLableViewTiemr.Stop();
            _subtitleSyncLableViewTiemr = null;
        }

        #endregion

        private void DtgVideo_MouseRightButtonDown(object sender, MouseEventArgs e) { }

        #region UI Event Handler

        #region Preview Control ---------------------------------

		/// <summary>
		/// Works only while media is loaded (not Idle), since the new subtitle is synced to the
		/// current media position.
		/// </summary>
		private void BtnAddSubtitle_Click(object sender, RoutedEventArgs e)
		{
            if (_playState != PlayingState.Idle)
            {
                OpenFileWindow openFileWindow = new OpenFileWindow();
                openFileWindow.MultiSelect = false;
                openFileWindow.Filter = Res.CMN_AllSupportedMediaType + "|*.smi;*.smil|SubTitle File(*.smi;*.smil)|;*.smi;*.smil";
                openFileWindow.FolderSelectable = false;

                // InitialDirectory is set through the type name, so it is shared by every
                // OpenFileWindow. The Personal folder is used when the saved folder no longer
                // exists.
                if (Directory.Exists(RegistryManager.GetLastOpenedFolder(_registryKey)))
                {
                    OpenFileWindow.InitialDirectory = RegistryManager.GetLastOpenedFolder(_registryKey);
                }
                else
                {
                    OpenFileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                MessageBoxFrame messageBox = new MessageBoxFrame(openFileWindow, Res.CMN_OpenFile);
                WidgetEventAgent.PopupSubFrame(this, messageBox, true);

                // The result is read as soon as PopupSubFrame returns; anything other than OK ends
                // the handler before any state changes.
                if (messageBox.ReturnMessageBoxResult != MessageBoxResult.OK)
                {
                    return;
                }

                if (string.IsNullOrEmpty(openFileWindow.FileName))
                {
                    return;
                }

                RegistryManager.SetLastOpenedFolder(_registryKey, new string[] { openFileWindow.FileName });

                // Old subtitle text is cleared before the new file is loaded, so no line from the
                // previous file stays on screen.
                ui_txtSmiView.Text = string.Empty;
                ui_txtShadeSmiView.Text = string.Empty;

                _videoSubtitleFileName = openFileWindow.FileName;
                _caption.SetSubtitleFile(openFileWindow.FileName);
                // The new file is seeked to the current position. Caption playback resumes only if
                // the video is playing; when paused, the caption waits for the next play.
                _caption.SetPosition(Convert.ToInt64(ui_metVideoView.MediaPosition));
                if (_playState == PlayingState.Play)
                {
                    _caption.CaptionPlay();
                }
            }
		}

		private void BtnVideoSizeHalf_Click(object sender, RoutedEventArgs e)
		{
            ResizeVideoSize(0.5);
		}

		private void BtnVideoSizeNormal_Click(object sender, RoutedEventArgs e)
		{
            ResizeVideoSize(1);
		}

		private void BtnVideoSizeDouble_Click(object sender, RoutedEventArgs e)
		{
            ResizeVideoSize(2);
		}

		#endregion

		#region File List --------------------------------------

		/// <summary>
		/// With connected devices, shows a context menu (My Computer first, then one item per
		/// device) instead of opening the dialog directly. With none, goes straight to the local
		/// file dialog.
		/// </summary>
		private void BtnAddButton_Click(object sender, RoutedEventArgs e)
		{
            if (Directory.Exists(RegistryManager.GetLastOpenedFolder(_registryKey)))
            {
                OpenFileWindow.InitialDirectory = RegistryManager.GetLastOpenedFolder(_registryKey);
            }
            else
            {
                OpenFileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            IDeviceManagement deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
            if (deviceManagement != null && deviceManagement.DeviceList.Count > 0)
            {
                // DeviceMenuList and the menu items are rebuilt together in the same order, so
                // menu index minus one equals the list index used in OpenFileFromDevice.
                this.DeviceMenuList.Clear();

                if (this.ui_btnBtnAddVideoFile.ContextMenu == null)
                {
                    this.ui_btnBtnAddVideoFile.ContextMenu = new ContextMenu();
                }
                this.ui_btnBtnAddVideoFile.ContextMenu.Items.Clear();

                MenuItem menuItem = new MenuItem();
                menuItem.Header = Res.CMN_My_Computer;
                menuItem.Click += BtnAddVideoFile_Click;
                this.ui_btnBtnAddVideoFile.ContextMenu.Items.Add(menuItem);

                foreach (IDevice iDevice in deviceManagement.DeviceList)
                {
                    DeviceMenu deviceMenu = new DeviceMenu();
                    // Only the first entry of each device's connection list supplies the ID and
                    // device type.
                    deviceMenu.DeviceID = iDevice.DeviceConnectionList[0].DeviceConnectionID;
                    deviceMenu.DeviceName = iDevice.ModelName;
                    deviceMenu.DeviceType = iDevice.DeviceConnectionList[0].TypeOfDevice;

                    // Drive letters are read from the registry under "\DeviceDB\<DeviceID>", one
                    // value each for Drive, InternalDrive and ExternalDrive.
                    deviceMenu.Drive = RegistryManager.GetData("\\DeviceDB\\" + deviceMenu.DeviceID.ToString(), "Drive");
                    deviceMenu.InternalDrive = RegistryManager.GetData("\\DeviceDB\\" + deviceMenu.DeviceID.ToString(), "InternalDrive");
                    deviceMenu.ExternalDrive = RegistryManager.GetData("\\DeviceDB\\" + deviceMenu.DeviceID.ToString(), "ExternalDrive");
                    this.DeviceMenuList.Add(deviceMenu);

                    MenuItem item = new MenuItem();
                    item.Header = deviceMenu.DeviceName;
                    item.Click += OpenFileFromDevice;
                    this.ui_btnBtnAddVideoFile.ContextMenu.Items.Add(item);
                }
                this.ui_btnBtnAddVideoFile.ContextMenu.Visibility = Visibility.Visible;
                this.ui_btnBtnAddVideoFile.ContextMenu.IsOpen = true;
            }
            else
            {
                // A null RoutedEventArgs is passed; BtnAddVideoFile_Click does not read it.
                BtnAddVideoFile_Click(this, null);
            }
		}

		/// <summary>
		/// Same flow as BtnAddVideoFile_Click, differing only in the frame title: multi-select
		/// video and external subtitle files, remember the folder, filter the list, then add.
		/// </summary>
		private void MnuOpenVideoFile_Click(object sender, RoutedEventArgs e)
		{
			String videoFilter = string.Empty;

			FileFormat.Instance.SetFileDialogDefExt(ref videoFilter, EMediaType.Video |
													EMediaType.ExternalSubtitle);

			OpenFileWindow openFileWindow = new OpenFileWindow();
			openFileWindow.MultiSelect = true;
			// Drops the final character of the filter string built by SetFileDialogDefExt before
			// handing it to the dialog.
			openFileWindow.Filter = videoFilter.Substring(0, videoFilter.Length - 1);
			openFileWindow.FolderSelectable = false;
			openFileWindow.ThumbnailViewMode = true;

			if (Directory.Exists(RegistryManager.GetLastOpenedFolder(_registryKey)))
			{
				OpenFileWindow.InitialDirectory = RegistryManager.GetLastOpenedFolder(_registryKey);
			}
			else
			{
				OpenFileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}

			MessageBoxFrame messageBox = new MessageBoxFrame(openFileWindow, Res.CMN_OpenFile);
			WidgetEventAgent.PopupSubFrame(this, messageBox, true);

			if (messageBox.ReturnMessageBoxResult != MessageBoxResult.OK)
			{
				return;
			}

			if (openFileWindow.FileNames.Length <= 0)
			{
				return;
			}

			// The folder is saved before CheckFileList runs, so it is remembered even if every
			// picked file is later rejected.
			RegistryManager.SetLastOpenedFolder(_registryKey, openFileWindow.FileNames);

			// CheckFileList may drop entries; an empty result ends the handler without calling
			// AddFiles.
			string[] fileNames = CheckFileList(openFileWindow.FileNames);

			if (fileNames.Length <= 0)
			{
				return;
			}

			AddFiles(fileNames);
		}

		private void BtnAddVideoFile_Click(object sender, RoutedEventArgs e)
		{
			String videoFilter = string.Empty;

			FileFormat.Instance.SetFileDialogDefExt(ref videoFilter, EMediaType.Video |
													EMediaType.ExternalSubtitle);

			OpenFileWindow openFileWindow = new OpenFileWindow();
			openFileWindow.MultiSelect = true;
			openFileWindow.Filter = videoFilter.Substring(0, videoFilter.Length - 1);
			openFileWindow.FolderSelectable = false;
			openFileWindow.ThumbnailViewMode = true;

			if (Directory.Exists(RegistryManager.GetLastOpenedFolder(_registryKey)))
			{
				OpenFileWindow.InitialDirectory = RegistryManager.GetLastOpenedFolder(_registryKey);
			}
			else
			{
				OpenFileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}

			MessageBoxFrame messageBox = new MessageBoxFrame(openFileWindow, Res.CMN_Add_File);
			WidgetEventAgent.PopupSubFrame(this, messageBox, true);

			if (messageBox.ReturnMessageBoxResult != MessageBoxResult.OK)
			{
				return;
			}

			if (openFileWindow.FileNames.Length <= 0)
			{
				return;
			}

			RegistryManager.SetLastOpenedFolder(_registryKey, openFileWindow.FileNames);

			string[] fileNames = CheckFileList(openFileWindow.FileNames);

			if (fileNames.Length <= 0)
			{
				return;
			}

			AddFiles(fileNames);
		}

		private void OpenFileFromDevice(object sender, RoutedEventArgs e)
		{
			MenuItem item = sender as MenuItem;

			// The menu index is shifted by one because the My Computer item comes before the
			// device items.
			int selected = this.ui_btnBtnAddVideoFile.ContextMenu.Items.IndexOf(item) - 1; //내 PC는 빼야한다.
			DeviceMenu deviceMenu = (DeviceMenu)DeviceMenuList[selected];

			OpenFileWindow openFileWindow = new OpenFileWindow();
			// Type 0 devices with both an internal and an external drive get a two-entry drive
			// list; others get a single entry named after the device. For example, internal E and
			// external F give "E:|Internal Drive|F:|External Drive" and a start folder of "E:\".
			if (deviceMenu.DeviceType == 0)
			{
				if (deviceMenu.InternalDrive != "" && deviceMenu.ExternalDrive != "")
				{
					openFileWindow.DriveFilter = deviceMenu.InternalDrive + ":|Internal Drive|" + deviceMenu.ExternalDrive + ":|External Drive";
					OpenFileWindow.InitialDirectory = deviceMenu.InternalDrive + ":\\";
				}
				else
				{
					openFileWindow.DriveFilter = deviceMenu.InternalDrive + ":|" + deviceMenu.DeviceName;
					OpenFileWindow.InitialDirectory = deviceMenu.InternalDrive + ":\\";
				}
			}
			else
			{
				openFileWindow.DriveFilter = deviceMenu.Drive + ":|" + deviceMenu.DeviceName;
				OpenFileWindow.InitialDirectory = deviceMenu.Drive + ":\\";
			}

			String videoFilter = string.Empty;
			//currently CMN_AllSupportedMediaType filtering is not working.
			FileFormat.Instance.SetFileDialogDefExt(ref videoFilter, EMediaType.Video |
													EMediaType.ExternalSubtitle);

			openFileWindow.Filter = videoFilter.Substring(0, videoFilter.Length - 1);

			MessageBoxFrame messageBox = new MessageBoxFrame(openFileWindow, Res.CMN_Add_File + " - " + deviceMenu.DeviceName);
			WidgetEventAgent.PopupSubFrame(this, messageBox, true);

			if (messageBox.ReturnMessageBoxResult != MessageBoxResult.OK)
			{
				return;
			}

			// Unlike the local dialogs, this path does not save the device folder as the last
			// opened folder, so the next local dialog still starts from the previous location.
			if (openFileWindow.FileNames.Length <= 0)
			{
				return;
			}

			string[] fileNames = CheckFileList(openFileWindow.FileNames);

			if (fileNames.Length <= 0)
			{
				return;
			}

			AddFiles(fileNames);
		}

		private void BtnRemoveVideoFile_Click(object sender, RoutedEventArgs e)
		{
			DeleteVideoList();
		}

		#endregion

		#region Button Group -----------------------------------

		/// <summary>
		/// While _isFileOpened is true, the click is ignored and the button is put back to its
		/// unchecked play look.
		/// </summary>
		private void BtnTogglePlayPause_Click(object sender, RoutedEventArgs e)
		{
			//Error 처리
			if (_isFileOpened)
			{
				ui_btnPlayPause.Content = ">>";
				ui_btnTogglePlayPause.IsChecked = false;
				ui_btnTogglePlayPause.ToolTip = Res.CMN_PlayBack;
				return;
			}

            Xceed.Wpf.DataGrid.DataGridControl dtgVideoList = this.GetCurrentDataGridControl();
            DataTable dtVideoList = this.GetCurrentDataTable();

            //체크 상태 바꾸기 Start
            if (dtgVideoList.Items.Count > 0)
            {
                if (_playState == PlayingState.Idle || _playState == PlayingState.Stop)
                {
                    //xaml에 CheckBox의 Binding을 TwoWay로 하려고 했으나, (DataTable이라서 그런가?) 잘 되지 않았으며, 
                    //아예 체크하면 WaitClip으로 가는 경우 수정과정에서 각각 하는 것이 더 좋을 것 같아서
                    //그냥 아래와 같이 소스한 것임. 바꿀 필요 있으면 바꾸면 됨.
                    _videoFileName = string.Empty;

                    // With no selection, the first row whose column 0 is true is selected. Grid
                    // items and table rows are indexed together here, so they are assumed to line
                    // up one to one.
                    if (dtgVideoList.SelectedIndex == -1)
                    {
                        for (int i = 0; i < dtgVideoList.Items.Count; i++)
                        {
                            if ((bool)dtVideoList.Rows[i][0])
                            {
                                dtgVideoList.SelectedIndex = i;
                                DataRowView selectedRowView = dtgVideoList.SelectedItem as DataRowView;
                                _videoFileName = selectedRowView.Row.ItemArray[3] as string;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // With a selection, the row's column 0 is set to true and its column 3 is
                        // used as the file name, the same column read in the no-selection branch.
                        DataRowView selectedRowView = dtgVideoList.SelectedItem as DataRowView;
                        if (selectedRowView != null)
                        {
                            dtVideoList.Rows[dtVideoList.Rows.IndexOf(selectedRowView.Row)][0] = true;
                            _videoFileName = selectedRowView.Row.ItemArray[3] as string;
                        }
                    }

                    // A found file is opened by OpenFileProcess. With no file found, the button is
                    // reset and nothing plays.
                    if (!string.IsNullOrEmpty(_videoFileName))
                    {
                        this.OpenFileProcess();
                        return;
                    }
                    else
                    {
                        ui_btnPlayPause.Content = ">>";
                        ui_btnTogglePlayPause.IsChecked = false;
                        return;
                    }
                }
            }
            //체크 상태 바꾸기 End

            if (_playState == PlayingState.Pause || _playState == PlayingState.Stop)
            {
                ui_metVideoView.Play();
                _playState = PlayingState.Play;
                _caption.CaptionPlay();
                // The volume saved at pause is restored only when the mute toggle is unchecked, so
                // a muted player stays silent when playback resumes.
                if (ui_btnVolumControlImage.IsChecked != null &&
                    false == (bool)ui_btnVolumControlImage.IsChecked)
                {
                    ui_metVideoView.Volume = _prevVolume;
                    ui_btnTogglePlayPause.ToolTip = Res.CMN_PlayBack;
                }
                ui_btnPlayPause.Content = "||";
                ui_btnTogglePlayPause.IsChecked = true;
                ui_btnTogglePlayPause.ToolTip = Res.CMN_Pause;
            }
            else if (_playState == PlayingState.Play)
            {
                // The current volume is saved only when not muted, and the output is then forced
                // to 0 before pausing. For example, a volume of 80 is stored in _prevVolume and
                // comes back as 80 when play resumes.
                if (ui_btnVolumControlImage.IsChecked != null &&
                    false == (bool)ui_btnVolumControlImage.IsChecked)
                {
                    _prevVolume = ui_metVideoView.Volume;
                    ui_btnTogglePlayPause.ToolTip = Res.CMN_PlayBack;
                }
                ui_metVideoView.Volume = 0;

                ui_metVideoView.Pause();
                _playState = PlayingState.Pause;
                _caption.CaptionPause();
                ui_btnPlayPause.Content = ">>";
                ui_btnTogglePlayPause.IsChecked = false;
            }
            else
            {
                ui_btnPlayPause.Content = ">>";
                ui_btnTogglePlayPause.IsChecked = false;
            }
		}
        #endregion

        #region Media Player

        /// <summary>
        /// Clears the slider drag flag before UpdateTimeStatus(true), so the refreshed time is not
        /// treated as part of a drag.
        /// </summary>
        private void VideoTimeStatusReport(object sender, EventArgs e)
        {
            _isTimeSliderDrag = false;
            UpdateTimeStatus(true);
        }

        /// <summary>
        /// Only records the failure in _isMediaOpenFailed; no button or play state changes here.
        /// </summary>
        private void MetMediaFailed_Event(object sender, EventArgs e)
        {
            TraceLog("MetMediaFailed_Event", string.Empty, LOG_LEVEL.DBG);

            _isMediaOpenFailed = true;
        }

        /// <summary>
        /// Clears _isFileOpened so the play toggle works again, then shows the license warning.
        /// </summary>
        private void MetMediaLicenseFailed_Event(object sender, EventArgs e)
        {
            _isFileOpened = false;
            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm, Res.VPW_LicenseFailed, Res.CMN_Warning, MessageBoxOption.OK);
        }

        /// <summary>
        /// Returns the player to Idle with the play button enabled and unchecked, pauses the
        /// caption and clears both subtitle text boxes.
        /// </summary>
        private void MetVideoView_MediaExceptionInvoked(object sender, EventArgs e)
        {
            _isFileOpened = false;
            ui_btnPlayPause.Content = ">>";
            ui_btnTogglePlayPause.IsChecked = false;
            ui_btnTogglePlayPause.IsEnabled = true;
            _playState = PlayingState.Idle;
            _caption.CaptionPause();
            ui_txtSmiView.Text = string.Empty;
            ui_txtShadeSmiView.Text = string.Empty;
        }

        /// <summary>
        /// Acts only on alternate calls: the first call sets _isRendererFailed, closes
        /// _videoSubFrame and sets the count to 1, and the next call just resets the count to 0.
        /// Calls 1, 2 and 3 therefore act, skip and act.
        /// </summary>
        private void MetVideoView_MediaRendererFailInvoked(object sender, EventArgs e)
        {
            if (_renderFaileCount == 0)
            {
                _isRendererFailed = true;
                _videoSubFrame.Close();

                _renderFaileCount++;
            }
            else
            {
                _renderFaileCount = 0;
            }
        }

        /// <summary>
        /// One-shot handler: reapplies the stored ratio on the first resize after initialization,
        /// then unhooks itself.
        /// </summary>
        private void MetVideoView_SizeChangedForScreenRatio(object sender, SizeChangedEventArgs e)
        {
            SetScreenRatio(_screenRatio);
            ui_metVideoView.SizeChanged -= MetVideoView_SizeChangedForScreenRatio;
        }

        #endregion

        /// <summary>
        /// One-shot handler that unhooks itself. It brings the video and caption into line with the
        /// _playState chosen before opening, either playing or paused.
        /// </summary>
        private void MetVideoView_MediaInitialized(object sender, RoutedEventArgs e)
        {
            if (_playState == PlayingState.Play)
            {
                _caption.CaptionPlay();
                ui_btnTogglePlayPause.IsChecked = true;
                ui_btnPlayPause.Content = "||";
                ui_metVideoView.Play();
            }
            else if (_playState == PlayingState.Pause)
            {
                ui_metVideoView.Pause();
                ui_btnTogglePlayPause.IsChecked = false;
                ui_btnPlayPause.Content = ">>";
            }
            if (ui_metVideoView.IsCaptionFilterUsed)
            {
                // _isCaptionOn is set before BtnCaption_Click runs, so that handler sees the
                // caption as on.
                _isCaptionOn = true;
                this.BtnCaption_Click(this, null);
			}

            ui_metVideoView.MediaInitialized -= MetVideoView_MediaInitialized;
			MoviePlayer_default.Visibility = Visibility.Collapsed;
            // Hooked last, after the placeholder is collapsed, so the screen ratio is applied once
            // the view gets its real size.
            ui_metVideoView.SizeChanged += MetVideoView_SizeChangedForScreenRatio;
        }

        #endregion
	}
}
