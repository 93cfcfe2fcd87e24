/*
 * Keeps the video playlist table `_tempPlayList` in step with the grid `ui_dtgVideo` and drives
 * playback navigation, file adding and device handling around it. The current item is identified
 * everywhere by its path in `_videoFileName`. Rows are matched through column 0 (the IsPlay flag)
 * and column 3 (the file path). Shuffle play keeps a separate one-column table of paths,
 * `_RandomPlayList`, with a cursor `_currentRandomIndex`; `MakeRandomList` must have built it
 * before `RandomPlay` or the random branch of `EnableNextPrevButton` can index it. Files arrive
 * either from widget events or from the add dialog, which calls back into `AddMediaFile` to append
 * rows. Device-disconnect events remove rows whose drive letter belongs to the device.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media.Animation;

using CalleVex.Common;

using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

using Xceed.Wpf.DataGrid;

using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit;

using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Common.VideoConverter;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.DataGrid.Views;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Input;


using System.Resources;
using System.Diagnostics;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls;

using DataRow = System.Data.DataRow;


namespace CalleVex.Widget.VideoPlayer
{
	public partial class VideoPlayerMainWindow2 : UserControl
	{
		/// <summary>
		/// Sets the previous, next, rewind and fast-forward buttons together. With
		/// `REPEATMODE.None` all four are enabled, because stepping past either end wraps around in
		/// that mode. In any other mode a button is enabled only when a playable item exists in
		/// that direction.
		/// </summary>
		private void EnableNextPrevButton()
		{
			#region ** check enable Prev_Next Button(for Normal Play) **
				// ㄴ 전역 함수로써, 타 처리(double click, initialize_MC, ... 에서 예상되는 Exception등을 막고, 유지보수에 용이하도록 하기 위함.
			if (_repeatMode != REPEATMODE.None)
			{
				// The shuffled branch is used only once a shuffled list exists; otherwise the grid
				// scan below runs even in random play.
				if (_playType == PLAYTYPE.Random && _RandomPlayList != null)
				{
					// With zero or one shuffled entries there is nothing to step to.
					if (_RandomPlayList.Rows.Count <= 1)
					{
						ui_btnPrevPlay.IsEnabled = false;
						ui_btnNextPlay.IsEnabled = false;
						ui_btnRew.IsEnabled = false;
						ui_btnFf.IsEnabled = false;
					}
					else if (_currentRandomIndex == _RandomPlayList.Rows.Count - 1)
					{
						// At the last shuffled position, for example index 4 of 5 entries, only
						// backward stepping is possible.
						ui_btnPrevPlay.IsEnabled = true;
						ui_btnNextPlay.IsEnabled = false;
						ui_btnRew.IsEnabled = true;
						ui_btnFf.IsEnabled = false;
					}
					else if (_currentRandomIndex == 0)
					{
						ui_btnPrevPlay.IsEnabled = false;
						ui_btnNextPlay.IsEnabled = true;
						ui_btnRew.IsEnabled = false;
						ui_btnFf.IsEnabled = true;
					}
					else
					{
						ui_btnPrevPlay.IsEnabled = true;
						ui_btnNextPlay.IsEnabled = true;
						ui_btnRew.IsEnabled = true;
						ui_btnFf.IsEnabled = true;
					}
				}
				else
				{
					// `grid.Items` is in display order, so "previous" and "next" follow the grid's
					// current sort rather than the table's row order.
					DataGridControl grid = GetCurrentDataGridControl();
					if (grid.Items.Count == 0)
					{
						ui_btnPrevPlay.IsEnabled = false;
						ui_btnNextPlay.IsEnabled = false;
						ui_btnRew.IsEnabled = false;
						ui_btnFf.IsEnabled = false;
						return;
					}

					// Counts the rows whose IsPlay flag is set; unchecked rows are skipped during
					// navigation.
					int itemValidCount=0;
					int index = 0;

					foreach (DataRowView row in grid.Items)
					{
						if ((bool)row["IsPlay"] == true)
							itemValidCount++;
						index++;
					}

					// Fewer than two playable rows means the current one has no neighbour to step
					// to.
					if (itemValidCount < 2)
					{
						ui_btnPrevPlay.IsEnabled = false;
						ui_btnNextPlay.IsEnabled = false;
						ui_btnRew.IsEnabled = false;
						ui_btnFf.IsEnabled = false;
						return;
					}


					// Returns -1 when the current file is not in the grid; clamping to 0 makes the
					// scans start from the top. For example, with items [A on, B off, C on] and A
					// current at 0, the backward scan finds nothing, and the forward scan skips B
					// and finds C.
					int currentIndex = GetPlayingDataIndexFromGridControl();
					if (currentIndex < 0)
						currentIndex = 0;
					
					index = currentIndex - 1;
					bool bFind = false;

					// Scans backward for the nearest playable row before the current one.
					for (; index >= 0; index--)
					{
						DataRowView data = grid.Items[index] as DataRowView;
						if ((bool)data["IsPlay"] == true)
						{
							bFind = true;
							ui_btnPrevPlay.IsEnabled = true;
							ui_btnRew.IsEnabled = true;
							break;
						}
					}

					if (bFind == false)
					{
						ui_btnPrevPlay.IsEnabled = false;
						ui_btnRew.IsEnabled = false;
					}
				
					index = currentIndex + 1;
					bFind = false;

					// Scans forward for the nearest playable row after the current one.
					for (; index < grid.Items.Count; index++)
					{
						DataRowView data = grid.Items[index] as DataRowView;
						if ((bool)data["IsPlay"] == true)
						{
							bFind = true;
							ui_btnNextPlay.IsEnabled = true;
							ui_btnFf.IsEnabled = true;
							break;
						}
					}

					if (bFind == false)
					{
						ui_btnNextPlay.IsEnabled = false;
						ui_btnFf.IsEnabled = false;
					}
				}
			}
			else
			{
				// Wrap-around mode: there is always somewhere to step.
				ui_btnPrevPlay.IsEnabled = true;
				ui_btnNextPlay.IsEnabled = true;
				ui_btnRew.IsEnabled = true;
				ui_btnFf.IsEnabled = true;
			}			
			#endregion
		}

		#region ** InitializeTitleAnimation **
		// Inititalize Title Animation
		private void InitializeTitleAnimation()
		{
			// The animation loops forever and reverses at each end, sliding the text back and
			// forth.
			_titleStoryBoard.RepeatBehavior = RepeatBehavior.Forever;
			_titleStoryBoard.AutoReverse = true;

			// A single effect with `PositionCount` at `int.MaxValue` covers every character of the
			// text, so the whole title moves as one.
			ui_tbkFileNameStatusBar.TextEffects = new TextEffectCollection();
			TextEffect effect = new TextEffect();
			effect.PositionCount = int.MaxValue;
			effect.Transform = new TranslateTransform();
			ui_tbkFileNameStatusBar.TextEffects.Add(effect);

			// The target is resolved by name within this control's name scope, which is why
			// `Begin` is given `this`.
			Storyboard.SetTargetName(_titleAnimation, "ui_tbkFileNameStatusBar");
			PropertyPath path = new PropertyPath("TextEffects[0].Transform.X");
			Storyboard.SetTargetProperty(_titleAnimation, path);

			_titleAnimation.Duration = new Duration(TimeSpan.FromSeconds(5));
			_titleAnimation.From = 0;

			_titleStoryBoard.Children.Add(_titleAnimation);
			// Starting it as controllable and stopping it at once leaves the storyboard prepared
			// but idle, so it can later be started or stopped through the same control.
			_titleStoryBoard.Begin(this, true);
			_titleStoryBoard.Stop(this);
		}
		/// <summary>
		/// Measures the rendered width of the block's text with its own font settings, in
		/// device-independent units. The brush passed to `FormattedText` does not affect the width.
		/// </summary>
		private double GetTextBlockLength(TextBlock tbl)
		{
			double fontSize;
			FontFamily family;
			FontStyle style;
			FontWeight weight;
			FontStretch stretch;
			Typeface face;
			FormattedText txt;

			fontSize = tbl.FontSize;
			family = tbl.FontFamily;
			style = tbl.FontStyle;
			weight = tbl.FontWeight;
			stretch = tbl.FontStretch;
			face = new Typeface(family, style, weight, stretch);
			txt = new FormattedText(tbl.Text,
				System.Globalization.CultureInfo.CurrentCulture,
				FlowDirection.LeftToRight,
				face, fontSize, Brushes.Gray);

			return txt.Width;
		}
		#endregion

		// ok
		private void TraceLog(string functionName, string infoString, LOG_LEVEL logLevel)
		{
			// For example, a function name of "Open" and info "done" gives
			// "[VideoPlayerWidget][Open]done".
			string traceString = "[VideoPlayerWidget][" + functionName + "]" + infoString;
			OBRARENLogger.Log(traceString, logLevel);
		}

		#region ** Get Method **
		/// <summary>
		/// All three getters below hand back the single shared grid or table, so the "current" and
		/// "playing" tables are the same object and edits through either show in both.
		/// </summary>
		private DataGridControl GetCurrentDataGridControl()
		{
			return ui_dtgVideo;
		}
		private DataTable GetCurrentDataTable()
		{		
				return _tempPlayList;
		}
		private DataTable GetPlayingDataTable()
		{
				return _tempPlayList;
		}
		#endregion

		#region ** Operate Method **
		// 추가
		// ok
		private void AddFiles(string[] fileNames)
		{
			// When playback is running and the widget is neither open, maximized nor in full
			// screen, the start guide is hidden and the playlist view shown before the add dialog
			// appears. The single `&` means all three conditions are always evaluated.
			if (_playState == PlayingState.Play)
			{
				if (_isOpen == false & _videoSubFrame.IsMaximized == false & _isFullScreenMode == false)
				{
					ui_grdStartGuide.Visibility = Visibility.Collapsed;

					BtnPlayListView_Checked(this, null);
				}
			}
			// The boolean result is ignored here; an empty or unusable selection simply shows no
			// dialog.
			AddFilesThread(fileNames, true);
		}

		//ㅇ	화면비율 결정 함수
		private void SetScreenRatio(int mode)
		{
			// The player's ratio is only changed while media is loaded, but the menu checks below
			// are updated in every state. Mode 1 is 4:3, 2 is 16:9, and any other value is
			// default.
			if (_playState != PlayingState.Stop)
				ui_metVideoView.ScreenRatio = mode;

			if (mode == 1)		// 4:3
			{
				menuItem_ScreenRatio_Default.IsChecked = false;
				menuItem_ScreenRatio_Normal.IsChecked = true;
				menuItem_ScreenRatio_Wide.IsChecked = false;
				
			}
			else if (mode == 2)	// 16:9
			{
				menuItem_ScreenRatio_Default.IsChecked = false;
				menuItem_ScreenRatio_Normal.IsChecked = false;
				menuItem_ScreenRatio_Wide.IsChecked = true;
			}
			else					// default
			{
				menuItem_ScreenRatio_Default.IsChecked = true;
				menuItem_ScreenRatio_Normal.IsChecked = false;
				menuItem_ScreenRatio_Wide.IsChecked = false;
			}
		}

		// ㅇ	시간값 읽어들이는 함수
		private long GetVideoTime(string filePath)
		{
			// 재생시간 받는 부분
			VideoInfo infoObject = new VideoInfo(filePath);
			// A failure is logged and yields 0, so the file is still listed, with a duration of
			// 00:00:00.
			try
			{
				_FileManager.GetVideoInfo(ref infoObject, true);
			}
			catch (Exception e)
			{
                CalleVex.Common.Util.OBRARENLogger.Log(e.Message + "-" + e.StackTrace);
				return 0;
			}
			return infoObject.PlayLength;
		}

		// ㅇ	speaker icon을 변경하기 위한 함수
		private void SetSpeakerIcon()
		{
			// Returns -1 when no row matches the current file, and then no row is flagged.
			int currentItemIndex= GetPlayingDataIndex();
			// Column 0 is the IsPlay flag; the index is in table order, so it matches the table
			// row whatever the grid sort.
			if (currentItemIndex >= 0)
				_tempPlayList.Rows[currentItemIndex][0] = true;
		}

		// ok
		private int IndexCompare(DataRowView x, DataRowView y)
		{
			// Orders rows by their current position in the grid, which suits a `List.Sort`
			// comparison. A row not in the grid has index -1 and sorts first.
			int x_index;
			int y_index;

			DataGridControl grid = GetCurrentDataGridControl();
			x_index = grid.Items.IndexOf(x);
			y_index = grid.Items.IndexOf(y);

			return x_index.CompareTo(y_index);
		}

		// ok
		private int IndexReverseCompare(DataRowView x, DataRowView y)
		{
			// Same as `IndexCompare` with the arguments swapped, giving descending display order.
			int x_index;
			int y_index;

			DataGridControl grid = GetCurrentDataGridControl();
			x_index = grid.Items.IndexOf(x);
			y_index = grid.Items.IndexOf(y);

			return y_index.CompareTo(x_index);
		}
		// ok
		private void SetCurrentPlayingItemStyle()
		{
			// Bolds the row whose path equals the current file and sets every other row to normal.
			// Rows with no generated container are skipped and keep their previous weight.
			if (string.IsNullOrEmpty(_videoFileName) == false)
			{
				DataGridControl grid = GetCurrentDataGridControl();

				foreach (DataRowView row in grid.Items)
				{
					Xceed.Wpf.DataGrid.DataRow container = grid.GetContainerFromItem(row) as Xceed.Wpf.DataGrid.DataRow;
					if (container != null)
					{
						if (row["FilePath"].ToString() == _videoFileName)
						{
							container.FontWeight = FontWeights.Bold;
						}
						else
						{
							container.FontWeight = FontWeights.Normal;
						}
					}
				}
			}
			else
			{
				// With no current file, every row with a container goes back to normal weight.
				DataGridControl grid = GetCurrentDataGridControl();

				foreach (DataRowView row in grid.Items)
				{
					Xceed.Wpf.DataGrid.DataRow container = grid.GetContainerFromItem(row) as Xceed.Wpf.DataGrid.DataRow;
					if (container != null)
					{
						container.FontWeight = FontWeights.Normal;
					}
				}
			}
		}

		// 랜덤 재생
		private void RandomPlay(int mode)
		{
			// Steps the shuffled cursor forward when `mode` is 1 and backward for any other value.
			// The loop repeats until a file is opened, nothing is playable or the row path is
			// empty.
			DataTable playList = GetPlayingDataTable();
			int index;
			int headerCount;

			while (true)
			{
				index = 0;
				headerCount = 0;
				string filePath = _videoFileName;

				// Stops at the first checked row, so `headerCount` ends as either 0 or 1.
				for (index = 0; index < playList.Rows.Count; index++)
				{
					if ((bool)playList.Rows[index][0])	//	하나라도 체크된 항목이 있으면
					{
						headerCount++;
						break;
					}
				}

				// 체크된 항목이 하나도 없으면
				if (headerCount == 0)
				{
					// 플레이 목록이 모두 hide되거나 IsPlay항목이 false이면
					mediaClose();
					// Nothing is playable: media is closed and the play toggle is reset.
					ui_btnTogglePlayPause.IsChecked = false;
					ui_btnPlayPause.Content = ">>";
					return;
				}

				if (mode == 1)
				{
					// For example, with 3 shuffled entries and the cursor at 2: in
					// `REPEATMODE.None` it wraps to 0. In other modes it stays at 2, so the same
					// file is opened again.
					if (_currentRandomIndex < _RandomPlayList.Rows.Count - 1)
						_currentRandomIndex++;
					else if (_repeatMode == REPEATMODE.None)
						_currentRandomIndex = 0;
				}
				else
				{
					// Mirror of the forward step: at 0 it wraps to the last entry in
					// `REPEATMODE.None` and otherwise stays put.
					if (_currentRandomIndex > 0)
						_currentRandomIndex--;
					else if (_repeatMode == REPEATMODE.None)
						_currentRandomIndex = _RandomPlayList.Rows.Count - 1;
				}

				index = 0;
				// If the shuffled path is no longer in the table, index ends at Rows.Count and the
				// shuffled list is rebuilt from the table before stepping again.
				foreach (DataRow row in playList.Rows)
				{
					if (row["FilePath"].ToString() == _RandomPlayList.Rows[_currentRandomIndex][0].ToString())
						break;
					index++;
				}

				// After the rebuild, `MakeRandomList` resets the cursor to 0 with the current file
				// first, and the loop then steps from there.
				if (index >= playList.Rows.Count)
				{
					MakeRandomList();
					continue;
				}

				DataRow dataRow = playList.Rows[index];

				// Column 3 holds the full path, the same value the "FilePath" lookup above
				// compared against.
				_videoFileName = dataRow.ItemArray[3].ToString();
				if (string.IsNullOrEmpty(_videoFileName))
					break;

				// When `CheckIsExistFile` accepts the path it is opened and the loop ends.
				if (CheckIsExistFile(_videoFileName))
				{
					OpenFileProcess();
					break;
				}
				// 실제 파일이 없음 (예: 디바이스 연결 끊어짐)
				else
				{
					// Removes the missing file's row from the table; the `break` right after
					// `Remove` keeps the enumeration from continuing over the changed collection.
					foreach (DataRow row in _tempPlayList.Rows)
					{
						if (row["FilePath"].ToString() == _videoFileName)
						{
							_tempPlayList.Rows.Remove(row);
							ui_dtgVideo.Items.Refresh();
							break;
						}
					}
					// Restores the previous path before the next pass advances the cursor again.
					// The shuffled list still holds the removed path; landing on it later fails
					// the table lookup and triggers a rebuild.
					_videoFileName = filePath;
				}

			}
		}

		// ok
		private int GetPlayingDataIndexFromGridControl()
		{
			// Gives the current file's position in grid display order, or -1 when no file is set
			// or it is not listed. `GetPlayingDataIndex` below gives the table row order instead;
			// the two differ once the grid is sorted, so each must index only its own collection.
			DataGridControl grid;
			int index = 0;
			if (string.IsNullOrEmpty(_videoFileName) == false)
			{
				grid = GetCurrentDataGridControl();

				index = 0;
				foreach (DataRowView row in grid.Items)
				{
				    if (row["FilePath"].ToString() == _videoFileName)
						return index;
					index++;
				}
			}
			return -1;
		}
		// ok
		private int GetPlayingDataIndex()
		{
			// Table-order counterpart of the method above, matching on column 3; -1 when no file
			// is set or no row matches.
			DataTable dt;
			int index = 0;
			if (string.IsNullOrEmpty(_videoFileName) == false)
			{
				dt = GetPlayingDataTable();

				index = 0;
				foreach (DataRow row in dt.Rows)
				{
                    if (row.ItemArray[3].ToString() == _videoFileName)
						return index;
					index++;
				}
			}
			return -1;
		}

		//	랜덤 매치 리스트 작성함수
		private void MakeRandomList()
		{
			// Rebuilds the shuffled path list from the rows whose IsPlay flag is set. With an
			// empty source table nothing changes, including the cursor.
			DataTable source = GetPlayingDataTable();

			if (source.Rows.Count > 0)
			{
				if (_RandomPlayList == null)
				{
					_RandomPlayList = new DataTable("Random Play List");
					_RandomPlayList.Columns.Add("FilePath", typeof(string));
				}
				else
				{
					// Reuses the existing table by clearing its rows instead of creating a new
					// one.
					_RandomPlayList.Clear();
				}

                if (source.Rows.Count > 0)
                {
                    // Pool of not-yet-picked indices into the filtered copy.
                    DataTable listIndex = new DataTable("ListIndex");
                    listIndex.Columns.Add("Index", typeof(int));

                    int rowCount = 0;

                    // Active 상태인 Row만 Copy
                    DataTable sourceCopy = source.Copy();
                    rowCount = 0;
                    // Removes inactive rows from the copy; decrementing the counter offsets the
                    // shift. With [on, off, off, on], removing at 1 makes the next check look at 1
                    // again, which now holds the former row 2.
                    for (; rowCount < sourceCopy.Rows.Count; rowCount++)
                    {
                        if (((bool)sourceCopy.Rows[rowCount][0]) == false)
                        {
                            sourceCopy.Rows.RemoveAt(rowCount);
                            rowCount--;
                        }
                    }

                    // Active Row 인덱스 Copy
                    rowCount = 0;
                    for (; rowCount < sourceCopy.Rows.Count; rowCount++)
                    {
                        listIndex.Rows.Add(rowCount);
                    }

                    int[] targetIndex = new int[sourceCopy.Rows.Count];
                    rowCount = 0;
                    Random rand = new Random();
                    // Draws without replacement: each pick is taken out of the pool, so every
                    // active row appears exactly once. For example, with pool [0,1,2] and pick 1,
                    // the target is 1 and the pool becomes [0,2].
                    while (listIndex.Rows.Count > 0)
                    {
                        int pick = rand.Next(listIndex.Rows.Count);

                        targetIndex[rowCount] = Convert.ToInt32(listIndex.Rows[pick].ItemArray[0]);

                        DataRow sourceRow = sourceCopy.Rows[targetIndex[rowCount]];
                        _RandomPlayList.Rows.Add(sourceRow.ItemArray[3]);

                        listIndex.Rows.RemoveAt(pick);
                        rowCount++;
                    }

                    // The cursor restarts at the front of the new order.
                    _currentRandomIndex = 0;

                    // Moves the current file to position 0 so the cursor points at what is already
                    // playing. Its values are copied into a fresh row, the old row is removed, and
                    // the copy is inserted at 0; the loop then breaks.
                    if (string.IsNullOrEmpty(_videoFileName) == false)
                    {
                        rowCount = 0;
                        foreach (DataRow row in _RandomPlayList.Rows)
                        {
                            if (row[0].ToString() == _videoFileName)
                            {
                                DataRow targetRow = _RandomPlayList.NewRow();
                                for (int col = 0; col < targetRow.ItemArray.Length; col++)
                                {
                                    targetRow[col] = _RandomPlayList.Rows[rowCount][col];
                                }

                                _RandomPlayList.Rows.RemoveAt(rowCount);
                                _RandomPlayList.Rows.InsertAt(targetRow, 0);
                                break;
                            }
                            rowCount++;
                        }
                    }
                }
			}
		}

		//ㅇ	해당 path에 대응되는 Device 객체를 반환함. 없으면 null 반환
		private CalleVex.Common.Interfaces.DeviceManagement.IDevice
			GetDeviceFromFile(string filePath)
		{
			//수화교육영상에서 디바이스가 있는 파일이 PC에서 재생될수 있음
			CalleVex.Common.Interfaces.DeviceManagement.IDeviceManagement _IDeviceManagement
				= CalleVex.Common.ServiceManager.Resolve<CalleVex.Common.Interfaces.DeviceManagement.IDeviceManagement>();

			// Checks only the first connection of each device. Its registry value ENTIREDRIVE is a
			// string of drive letters, compared case-sensitively with the path's first character.
			// For example, a path starting with "E" matches "DEFGI" at its second letter. Returns
			// the first matching device, or null.
			if (_IDeviceManagement != null && _IDeviceManagement.DeviceList.Count > 0)
			{
				foreach (CalleVex.Common.Interfaces.DeviceManagement.IDevice dvc in _IDeviceManagement.DeviceList)
				{
					if (dvc.DeviceConnectionList.Count > 0)
					{
						// ex) [\DeviceDB\{CONNECTIONID}\ENTIREDRIVE] = "DEFGI"

						string resPath = string.Format("\\DeviceDB\\{0}", dvc.DeviceConnectionList[0].DeviceConnectionID);
						string rmDrv = RegistryManager.GetData(resPath, "ENTIREDRIVE");
						for (int i = 0; i < rmDrv.Length; ++i)
						{
							if (rmDrv.Substring(i, 1).Equals(filePath.Substring(0, 1)))
							{
								return dvc;
							}
						}
					}
				}
			}
			return null;
		}

		//ㅇ	해당 path에 대응되는 Device 객체에 대한 파일 여부를 반환함.
		private bool IsDeviceFiles(string[] fileNames)
		{
			// Returns true as soon as any one path's drive letter appears in any connection of any
			// device; unlike `GetDeviceFromFile`, every connection is checked.
			bool recheck_DevFile = false;	//device에 문서화되어있지 않은(invalid device path) 수화 "기타" 영상 재생.
			bool isValidDev = false;		//device에 문서화되어 있는(valid device path) 수화 "기타" 영상 재생.
			
			//수화교육영상에서 디바이스가 있는 파일이 PC에서 재생될수 있음
			CalleVex.Common.Interfaces.DeviceManagement.IDeviceManagement _IDeviceManagement
				= CalleVex.Common.ServiceManager.Resolve<CalleVex.Common.Interfaces.DeviceManagement.IDeviceManagement>();
			if (_IDeviceManagement != null && _IDeviceManagement.DeviceList.Count > 0)
			{
				isValidDev = true;
			}
			
			bool inc_dev;
			foreach (string fpath in fileNames)
			{
				// Reset per file, so a match for one path is carried only through the OR below.
				inc_dev = false;

				if (isValidDev)
				{
					foreach (CalleVex.Common.Interfaces.DeviceManagement.IDevice device in _IDeviceManagement.DeviceList)
					{
						foreach (var dc in device.DeviceConnectionList)
						{
							// ex) [\DeviceDB\{CONNECTIONID}\ENTIREDRIVE] = "DEFGI"

							string resPath = string.Format("\\DeviceDB\\{0}", dc.DeviceConnectionID);
							string rmDrv = RegistryManager.GetData(resPath, "ENTIREDRIVE");
							for (int j = 0; j < rmDrv.Length; ++j)
							{
								string chrDrv = rmDrv.Substring(j, 1);
								if (chrDrv.Equals(fpath.Substring(0, 1)))
								{
									inc_dev = true;
									break;
								}
							}

							if (inc_dev)
								break;
						}
					}
				}

				//	디바이스 파일인지 여부 선별
				recheck_DevFile |= inc_dev;
			}

			//device에 문서화되어있지 않은(invalid device path) 수화 "기타" 영상 재생..
			if (recheck_DevFile)
				return true;

			return false;
		}

		//ㅇ	Directory 체크 및 생성
		private void CheckDirectory(string fullPath)
		{
			// Creates each level in turn. For example, "C:\a\b" checks "C:", then "C:\a", then
			// "C:\a\b", creating whichever is missing.
			if (!Directory.Exists(fullPath))
			{
				string[] dirs = fullPath.Split('\\');
				string destPath = string.Empty;
				for (int i = 0; i < dirs.Length; i++)
				{
					destPath = destPath + dirs[i];
					if (!Directory.Exists(destPath))
					{
						Directory.CreateDirectory(destPath);
					}
					destPath = destPath + "\\";
				}
			}
		}

		//ㅇ	parmameter의 string 문자열에서 파일의 list를 파악하고, 1차배열 형태로 반환함.
		private string[] CheckFileList(string[] filePaths)
		{
			// Existing files are kept only when their media type has the video-player bit.
			// Directories are expanded recursively, and their files are added without that type
			// check. Paths that are neither a file nor a directory are dropped.
			List<string> result = new List<string>();
			foreach (string path in filePaths)
			{
				if (!File.Exists(path))
				{
					if (Directory.Exists(path))
					{
						result.AddRange(GetSubFileList(path));
					}
				}
				else
				{
					int _mediaType = (int)(Media.FileFormat.Instance.RetrieveFileMediaType(path));
					int _nSubF = (int)Media.EMediaType.Widget_VideoPlayer;
					// Masking with the flag and comparing against it tests that the flag's bits
					// are all set in the file's type.
					int _nFMBit = _mediaType & _nSubF;
					if (_nFMBit ==(int)Media.EMediaType.Widget_VideoPlayer)
					{
						// 지원가능한 동영상 형식이라면,.
						result.Add(path);
					}
				}
			}
			return result.ToArray();
		}

		//ㅇ	끌어온 목록(IFileSystemObject_)의 파일 경로로 CheckFileList; 목록에 파일이 없으면 null.
		private string[] CheckFileList(System.Collections.IList list, CalleVex.Services.FileServiceImpl.DeviceFile_ deviceFile)
		{
			// Collects full paths from the items that are file-system objects, ignoring others,
			// and then filters them as above.
			List<string> filePaths = new List<string>();
			foreach (object item in list)
			{
				Common.Interfaces.FileService.IFileSystemObject_ fileSystemObject = item as Common.Interfaces.FileService.IFileSystemObject_;
				if (fileSystemObject != null)
					filePaths.Add(fileSystemObject.FullPath);
			}
			if (filePaths.Count <= 0)
				return null;
			return CheckFileList(filePaths.ToArray());
		}

		//ㅇ	parameter folder와 sub folder의 file list를 파악하여 1차 배열 형태로 반환함.
		private string[] GetSubFileList(string folderName)
		{
			//		필요한 자원 : System.IO 네입스페이스

			List<string> result = new List<string>();
			// Depth-first: a folder's own files come first, then each subfolder's files in turn.
			DirectoryInfo dinfo = new DirectoryInfo(folderName);
			FileInfo[] fiArr = dinfo.GetFiles();
			foreach (FileInfo fi in fiArr)
			{
				result.Add(fi.FullName);
			}
			DirectoryInfo[] diArr = dinfo.GetDirectories();
			foreach (DirectoryInfo di in diArr)
			{
				result.AddRange(GetSubFileList(di.FullName));
			}
			return result.ToArray();
		}

		//ㅇ	파일을 가져오는 함수
		private bool AddFilesThread(string[] filePaths, bool isManaged)
		{
			// Returns false for empty input or when nothing usable remains; otherwise it keeps the
			// list in `_addFilesInThread` and shows the add dialog as a popup. The dialog receives
			// `AddMediaFile` as its add callback, and `OnClosedAddDialog` runs when it closes.
			if (filePaths.Length == 0) return false;

			string[] checkedArr = CheckFileList(filePaths);

			if (checkedArr.Length <= 0) return false;

			_addFilesInThread = checkedArr;

			AddFileWindow afw = new AddFileWindow(checkedArr, isManaged, Media.EMediaType.Widget_VideoPlayer, 0);
			afw.AddMediaFileToAlbumMethod = AddMediaFile; // 사진은 앨범 아이디 인자를 받는다.

			MessageBoxFrame msgframe = new MessageBoxFrame(afw, Common.Resources.Res.CMN_AddFiles);
			afw.SubFrameInstance = msgframe;
			msgframe.Closed += OnClosedAddDialog;
			WidgetEventAgent.PopupSubFrame(this, msgframe, true);

			return true;

		}

		//ㅇ	Media 파일 추가함수
		private bool AddMediaFile(string filepath, bool isManaged, Media.EMediaType contentsType, int albumID)
		{
			// Directories are rejected here; they have already been expanded by `CheckFileList`.
			if (Directory.Exists(filepath))
			{
				OBRARENLogger.Log("[VPW] AddMediaFile : if (Directory.Exists(filePath))");
				return false;
			}



			DataTable playList = GetCurrentDataTable();
			int index;
			long totalTime;
			TimeSpan playTimeSpan;
			string playTime;
			string fileName;

			Media.EMediaType _mediaType = Media.FileFormat.Instance.RetrieveFileMediaType(filepath);
			// Unsupported types and duplicates add no row, yet the method still returns true;
			// false only means the path was a directory.
			if (Media.FileFormat.Instance.IsSubMediaType(_mediaType, Media.EMediaType.Widget_VideoPlayer))
			{
				// 지원가능한 파일 형식이라면,.
				if (!CheckSameItem(filepath))
				{
					// Takes the name between the last backslash and the last dot. For example,
					// "C:\v\clip.avi" has its separator at 4 and its dot at 9, giving
					// `Substring(5, 4)`, which is "clip".
					fileName = filepath.Substring(filepath.LastIndexOf('\\') + 1, filepath.LastIndexOf('.') - filepath.LastIndexOf('\\') - 1);

					// 재생시간 받는 부분
					index = 0;

					totalTime = (long)GetVideoTime(filepath);
					// The length is taken as seconds: multiplying by 10,000,000 converts it to
					// ticks. For example, 3725 seconds formats as "01:02:05".
					playTimeSpan = new TimeSpan(Convert.ToInt64(totalTime * 10000000));
					playTime = string.Format("{0:00}", playTimeSpan.Hours) + ":"
							 + string.Format("{0:00}", playTimeSpan.Minutes) + ":"
							 + string.Format("{0:00}", playTimeSpan.Seconds);

					// Columns in order: IsPlay, title, duration text, full path, id (always 0 for
					// files added this way).
					playList.Rows.Add(true, fileName, playTime, filepath, index);
				}
			}

			// Queued on the dispatcher so the start guide and grid are updated on the UI thread
			// after the row is added.
			Dispatcher.BeginInvoke((Action)(() =>
			{
				if (ui_grdStartGuide.Visibility == Visibility.Visible)
				{
					ui_grdStartGuide.Visibility = Visibility.Collapsed;
				}

				ui_dtgVideo.Items.Refresh();
			}));

			return true;
		}

		//	업로드 완료 'Item'을 추가하는 함수
		private void AddUploadCompleteItem(Common.Interfaces.FileService.IFileJob_ fileJob)
		{
			// Finds the upload entry for the finished job, removes it and adds its path; the
			// `break` right after `Remove` ends the enumeration.
			foreach (UploadItem ui in _uploadItems)
			{
				if (ui.FileJob == fileJob)
				{
					string[] args;
					args = new string[1];
					args[0] = ui.FullPath;

					_uploadItems.Remove(ui);
					AddFilesThread(args, true); // 외부 파일과 Device 파일을 구분한다.
					break;
				}
			}

		}
		private void SetSubtitleFontSize()
		{
			// The base size scales with the view width, 17 at 640 pixels, and `_subtitleFontSize`
			// is a user offset on top. At width 320 the base is 8.5; with offset 0 the total is
			// below 10, so the size becomes 10 and the offset is stored as (int)1.5, which is 1.
			double subtitleMinFontSize = (ui_metVideoView.ActualWidth / 640) * 17;

			if ((subtitleMinFontSize + _subtitleFontSize) < 10)
			{
				ui_txtShadeSmiView.FontSize = 10;
				ui_txtSmiView.FontSize = 10;

				_subtitleFontSize = (int)(10 - subtitleMinFontSize);
				return;
			}

			// Caps the offset at 30, so the largest size is base + 30; at width 1280 that is 34 +
			// 30.
			if (_subtitleFontSize > 30)
				_subtitleFontSize = 30;

			ui_txtShadeSmiView.FontSize = subtitleMinFontSize + _subtitleFontSize;
			ui_txtSmiView.FontSize = subtitleMinFontSize + _subtitleFontSize;
		}
		#endregion

		private void DtgVideo_PreviewMouseLeftButtonDown(object sender,
														 MouseButtonEventArgs e)
		{
			// Marks the playlist as the keyboard focus target and records that the list was
			// clicked. The hit test below only returns early when nothing is hit.
			_nCurrentKeyDownFocus = (int)DepthFocusedID.PlayListItem;
			_isListClicked = true;

			Rect sf = new Rect(Canvas.GetLeft(_videoSubFrame), Canvas.GetTop(_videoSubFrame),
							   _videoSubFrame.ActualWidth, _videoSubFrame.ActualHeight);//safezone
			DataGridControl grid = GetCurrentDataGridControl();

			Point current = MouseUtilities.GetMousePosition(grid);
			HitTestResult result = VisualTreeHelper.HitTest(grid, current);

			if (result == null)
			{
				return;
			}

			DependencyObject d = result.VisualHit;

			if (d == null)
			{
				return;
			}
		}
		#region ** subframe **
		#region ** SubFrame handling Method **
		/// <summary>
		/// Detaches this widget from widget events and from its sub-frame. Removing a newly created
		/// delegate works because delegates compare equal by target and method.
		/// </summary>
		public void OnClosed(object sender, EventArgs args)
		{
			// Remove event handler.
			WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
			_widgetEventHandler = null;
			_videoSubFrame.Closed -=
			  new SubFrameCloseEventHandler(OnClosed);
			// There's nothing else to do when this widget closes.
		}

		public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
		{
            // Only file-play and album requests addressed to this widget are handled here. A
            // device-disconnect event is reached only through the `else` branch, that is, when the
            // destination is a different widget.
            if (args.Destination == WidgetEventDestination.VideoPlayerWidget)
            {
                if (args.EventName == WidgetEventName.PlayFilesRequest)
                {
                    FileWidgetEventArgs fileArgs = args as FileWidgetEventArgs;
                    // Filters the requested paths, then queues `AddFiles` on the dispatcher; the
                    // flag is set before queuing, so it is already on when the add runs.
                    if (fileArgs.FilePaths.Length <= 0) return;

                    string[] subFiles = CheckFileList(fileArgs.FilePaths);
                    if (subFiles.Length <= 0) return;

                    _isPlayWidgetEvent = true;	// 플레이 위젯 이벤트를 통한 AddFile 체크

                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        AddFiles(subFiles);
                    }));
                }
                else if (args.EventName == WidgetEventName.ShowSelectedAlbum)
                {
                    AlbumWidgetEventArgs albumArgs = (args as AlbumWidgetEventArgs);
                    if (albumArgs != null)
                    {
                        //앨버엄 정보가 있는지 확인
                        ObservableCollection<CalleVex.Common.Data.PlayListProperty> playListItems = GetAlbumItem();
                        if (playListItems.Count > 0)
                        {
                            foreach (CalleVex.Common.Data.PlayListProperty pl in playListItems)
                            {
                                if (pl.DBLinkID == albumArgs.AlbumID)
                                {
                                    break;
                                }
                            }
                        }

                        // Loads the album's rows and replaces the playlist with them, formatting
                        // PlayLength as seconds in the same hh:mm:ss style and using NID as the
                        // id.
                        DataTable dtable = CalleVex.Common.Data.DBManager.Instance.GetPlayListItemsTable((long)albumArgs.AlbumID, DBManager._tableEnum.PlayListResource, albumArgs.AlbumName);
                        if (dtable.Rows.Count > 0)
                        {
                            DataRow[] dirRows = new DataRow[dtable.Rows.Count];
                            dtable.Rows.CopyTo(dirRows, 0);

                            _tempPlayList.Clear();

                            foreach (DataRow dr in dirRows)
                            {
                                Int64 totalTime = Convert.ToInt64(dr["PlayLength"].ToString());
                                TimeSpan playTimeSpan = new TimeSpan(Convert.ToInt64(totalTime * 10000000));
                                string playTime = string.Format("{0:00}", playTimeSpan.Hours) + ":"
                                 + string.Format("{0:00}", playTimeSpan.Minutes) + ":"
                                 + string.Format("{0:00}", playTimeSpan.Seconds);
                                _tempPlayList.Rows.Add(Convert.ToBoolean(dr["IsPlay"].ToString()), dr["Title"].ToString(), playTime, dr["FilePath"].ToString(), long.Parse(dr["NID"].ToString()));
                            }

                            // The new list is shown before the first file is opened below.
                            UpdateVideoFileList(false);
                            if (_playState == PlayingState.Play)
                            {
                                if (_isOpen == false & _videoSubFrame.IsMaximized == false & _isFullScreenMode == false)
                                {
                                    ui_grdStartGuide.Visibility = Visibility.Collapsed;
                                    BtnPlayListView_Checked(this, null);
                                }
                            }

                            // The album's first file becomes current, and grid row 0 is selected
                            // before it opens; nothing opens when the album names no first file.
                            _videoFileName = albumArgs.FirstPlayFile;
                            if (string.IsNullOrEmpty(_videoFileName) == false)
                            {
                                ui_dtgVideo.SelectedIndex = 0;
                                ui_dtgVideo.CurrentItem = ui_dtgVideo.SelectedItem;
                                OpenFileProcess();
                            }
                        }
                    }
                }
            }
            #region ** Device disconnected **
            else if (args.EventName == WidgetEventName.DeviceDisconnected)
            {
                // `DriveLetter` is treated as a string of letters, each compared with the first
                // character of the current file's path.
                DeviceDisconnectEventArgs deviceArgs = (args as DeviceDisconnectEventArgs);
                if ((_playState != PlayingState.Stop) &&
                    (string.IsNullOrEmpty(_videoFileName) == false))
                {
                    // 재생중인 디바이스가 연결해제될 경우,
                    DataTable playList = GetPlayingDataTable();
                    // The table row index of the current file; -1 skips the drive comparison.
                    int headerCount = GetPlayingDataIndex();

                    for (int i = 0; i < deviceArgs.DriveLetter.Length; i++)
                    {
                        // 현재 플레이 목록 리스트에서 등록된 드라이브이면
                        if ((headerCount >= 0) &&
                            playList.Rows[headerCount].ItemArray[3].ToString().Substring(0, 1).Equals(deviceArgs.DriveLetter.Substring(i, 1)))
                        {
                            // Closing playback and clearing the name also clears the bold row
                            // style; the warning is queued on the dispatcher.
                            mediaClose();
                            _videoFileName = string.Empty;
                            SetCurrentPlayingItemStyle();

                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Information,
                                Common.Resources.Res.CMN_DeviceDisconnectedNPlayCanceled,
                                Common.Resources.Res.CMN_Warning,
                                MessageBoxOption.None);
                            }));
                        }
                    }
                }

                // Iterates over an array snapshot so that rows can be removed from the table
                // during the loop.
                DataRow[] dirRows = new DataRow[_tempPlayList.Rows.Count];
                _tempPlayList.Rows.CopyTo(dirRows, 0);

                // 플레이 목록 리스트에서 등록된 드라이브를 등록 해제
                foreach (DataRow row in dirRows)
                {
                    for (int i = 0; i < deviceArgs.DriveLetter.Length; i++)
                    {
                        if (row.ItemArray[3].ToString().Substring(0, 1).Equals(deviceArgs.DriveLetter.Substring(i, 1)))
                        {
                            _tempPlayList.Rows.Remove(row);
                            break;
                        }
                    }
                }
            }
            #endregion
        }
        #endregion
        #endregion
    }
}
