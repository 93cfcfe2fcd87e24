/*
 * Handles the music list's context actions on the selected rows: metadata update, star rating,
 * adding to a playlist, lyrics insert/search/view/edit/delete, CD burn and sending files to a
 * device. Rows arrive as DataRowViews. When a user playlist is shown, a row is first matched to
 * the main music table by FilePath through GetDataRowFromMusicTable, and the write then goes
 * through DBManager. A rating can also be held as one pending row/value pair and written later by
 * ApplyStarHolderChangedValue. Most actions open a popup through WidgetEventAgent.PopupSubFrame
 * and read the popup's result property once that call returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Media.DRM;
using CalleVex.Media.MetaData;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget.ContentsManager
{
	/// <summary>
	/// 음악 관리 화면을 표시하는 Widget 입니다.
	/// <remarks>MusicManagerEx Widget 입니다.
	/// 음악 관리 Widget 입니다.</remarks>
	/// </summary>
	public partial class MusicManagerEx : UserControl
	{
		/// <summary>
		/// Stops early unless the device is authenticated. If the user confirms the popup, a full
		/// update runs with the popup's IsFileUpdate choice, but only while the network is
		/// reachable; otherwise an error message is shown.
		/// </summary>
		public void ShowMusicUpdateExec()
		{
			if (!CheckIsDeviceAuthenticated(DeviceAuthenticationInfoType.ShowPopup)) {
				return;
			}

			// In the All cover layout, selecting a cover stands for every track listed under it,
			// so all tracks are selected before the empty-selection check below.
			if (CurrentCoverViewLayoutType == ToggleCoverViewType.All &&
				   ui_lbxCoverWrapView.SelectedItems.Count > 0)
			{
				ui_lsvMusicList.SelectAll();
			}

			if (ui_lsvMusicList.SelectedItems.Count <= 0)
			{
				WidgetEventAgent.MessageBoxPopup(this,
												 TypedMessagePanel.MessageType.Warning,
												 Res.MEM_MainWnd_SelectItem,
												 Res.CMN_Confirm,
												 MessageBoxOption.OK);
				return;
			}
			MusicUpdateExecPopup popup = new MusicUpdateExecPopup();
			SubFrame frame = new MessageBoxFrame(popup, Res.CTM_MusicInfoUpdate);
			WidgetEventAgent.PopupSubFrame(this, frame, true);

			if (popup.PopupResult == MessageBoxResult.OK)
			{
				if (MainWnd.IsNetworkAvailable())
				{
					AllMusicUpdate(popup.IsFileUpdate);
				}
				else
				{
					WidgetEventAgent.MessageBoxPopup(this,
													 TypedMessagePanel.MessageType.Error
													 ,Res.CTM_DisconnectNetErr
													 , Res.CTM_DisconnectNet
													 , MessageBoxOption.OK);
				}
			}
		}

		#region Star Rating
		/// <summary>
		/// Acts on SelectedItem only, which is the first selected row. Nothing happens when the
		/// list has no selection or the item is not a DataRowView.
		/// </summary>
		private void CheckSelItem(bool isCheck)
		{
			var item = ui_lsvMusicList.SelectedItem as DataRowView;
			if (item != null)
				item["IsPlayChecked"] = isCheck;
		}

		#endregion

		/// <summary>
		///  선택 되어진 음악을 play list에 추가한다.
		/// </summary>
		/// <param name="playList"></param>
		/// <param name="albumName"></param>
		private void AddToPlayList(PlayListProperty playList, string albumName)
		{
			if (ui_lsvMusicList.SelectedItems.Count <= 0)
				return;

			// Only playlists with a DBLinkID above -1 take tracks; any other playlist makes this a
			// no-op.
			if (playList.DBLinkID > -1)
			{
				// The array has one slot per selected row. A row that is not a DataRowView, or
				// whose NID does not parse, leaves its slot at 0. For example, selected NIDs "12",
				// "abc" and "40" give {12, 0, 40}.
				long[] ID = new long[ui_lsvMusicList.SelectedItems.Count];
				for (int i = 0; i < ui_lsvMusicList.SelectedItems.Count; i++)
				{
					var view = ui_lsvMusicList.SelectedItems[i] as DataRowView;
					long musicID = 0;

					if (view != null && long.TryParse(view["NID"].ToString(), out musicID))
						ID[i] = musicID;
				}

				// Looks up the library's own PlayListProperty with the same DBLinkID, so the
				// argument may be a different instance, such as a menu Tag. If nothing matches,
				// null is passed on.
				var storedPlayList = ui_ucLibraryArea.CurrentLibraryInfo.PlayList.FirstOrDefault(
					pl => pl.DBLinkID == playList.DBLinkID);

				ui_ucLibraryArea.AddFileToPlayList(ID, storedPlayList);
			}
		}

		/// <summary>
		/// 선택된 음악들 또는 해당 앨범의 모든 음악들의 별점을 바꿔준다.
		/// </summary>
		/// <param name="rating"></param>
		/// <param name="albumName"></param>
		/// <param name="isByDrag"> drag & drop으로 인해 lisview가 새로고침이 되었다면 true, 그렇지 않다면 false.</param>
		private void SetMusicRating(int rating, string albumName, bool isByDrag)
		{
			// A null albumName rates the selected rows. Otherwise it rates every listed row whose
			// Album text compares equal to albumName through the culture-aware string CompareTo.
			if (albumName == null)
			{
				// Copies the selection, so the loop walks a fixed snapshot even if the selection
				// changes during the loop.
				var selectedItems = new ArrayList(ui_lsvMusicList.SelectedItems);

				foreach (DataRowView row in selectedItems)
				{
					var lvitem = (ListViewItem)ui_lsvMusicList.ItemContainerGenerator.ContainerFromItem(row);
					var lbl = (Label)lvitem.GetDescendantByName("ui_lblStarRating");

					if (lbl != null)
					{
						lbl.Content = rating;
						// The holder keeps one row, so on a drag refresh a row already held is
						// written out before the row being looped over is held.
						if (isByDrag) ApplyStarHolderChangedValue();
						SetStarHolderValue(rating, row.Row);
					}	

					// After a drag refresh, the database write is left to the held row; otherwise
					// each row is written at once.
					if (!isByDrag)
					{
						long nID;
						// A user playlist row is mapped to the music table by FilePath. If there
						// is no match, the whole method returns, which also skips the remaining
						// rows, the UpdateTable call and the rebinding.
						if (IsUserPlayListSelected())
						{
							var tmp = GetDataRowFromMusicTable(row["FilePath"].ToString());
							if (tmp == null) return;
							DBManager.Instance.UpdateRating(tmp["FilePath"].ToString(), rating, DBManager._tableEnum.LocalMusic);
							nID = (long)tmp["nID"];
						}
						else
						{
							DBManager.Instance.UpdateRating(row["FilePath"].ToString(), rating, DBManager._tableEnum.LocalMusic);
							nID = (long)row["nID"];
						}

						// Keeps the Rating column of user playlists in step, keyed by nID.
						MainWnd.ui_ucLibraryArea.UpdateUserPlayListColumnValue(nID, "Rating", rating);
					}
				}

				// The table is committed once after the loop rather than once per row.
				if (!isByDrag) DBManager.Instance.UpdateTable(DBManager._tableEnum.LocalMusic);
			}
			else
			{
				foreach (DataRowView row in ui_lsvMusicList.ItemsSource)
				{
					if (row != null && row["Album"].ToString().CompareTo(albumName) == 0)
					{
						long nID;

						if (IsUserPlayListSelected())
						{
							var tmp = GetDataRowFromMusicTable(row["FilePath"].ToString());
							if (tmp == null)
								return;
							DBManager.Instance.UpdateRating(tmp["FilePath"].ToString(), rating, DBManager._tableEnum.LocalMusic);
							nID = (long)tmp["nID"];
						}
						else
						{
							DBManager.Instance.UpdateRating(row["FilePath"].ToString(), rating, DBManager._tableEnum.LocalMusic);
							nID = (long)row["nID"];
						}

						MainWnd.ui_ucLibraryArea.UpdateUserPlayListColumnValue(nID, "Rating", rating);

						var lvitem = (ListViewItem)ui_lsvMusicList.ItemContainerGenerator.ContainerFromItem(row);
						var lbl = (Label)lvitem.GetDescendantByName("ui_lblStarRating");

						if (lbl != null)
							lbl.Content = rating;
					}
				}
				DBManager.Instance.UpdateTable(DBManager._tableEnum.LocalMusic);
			}

			//rebinding userplaylist
			if (!isByDrag && IsUserPlayListSelected()) 
				BindMusicData();
		}

		/// <summary>
		/// Holds only one pending rating. A second call replaces the first without writing it,
		/// which is why a drag refresh applies the held value before setting a new one.
		/// </summary>
		private void SetStarHolderValue(int rating, DataRow row)
		{
			_starHolderChangedValue = rating;
			_starHolderChangedRow = row;
		}

		/// <summary>
		/// -1 marks "no value", but IsChangedStarHolderValue looks only at the row being null.
		/// </summary>
		private void UnSetStarHolderValue()
		{
			_starHolderChangedRow = null;
			_starHolderChangedValue = -1;
		}

		private bool IsChangedStarHolderValue()
		{
			if (_starHolderChangedRow == null)
				return false;
			return true;
		}

		/// <summary>
		/// Writes the held rating to the database, commits the table, updates user playlists by
		/// nID, and then clears the holder.
		/// </summary>
		private void ApplyStarHolderChangedValue()
		{
			try
			{
				if (IsChangedStarHolderValue())
				{
					if (IsUserPlayListSelected())
					{
						// A Detached row is no longer in its table, so its held value is dropped
						// and not written.
						if (_starHolderChangedRow.RowState != DataRowState.Detached)
						{
							var tmp = GetDataRowFromMusicTable(_starHolderChangedRow["FilePath"].ToString());
							if (tmp == null)
								return;
							DBManager.Instance.UpdateRating(tmp["FilePath"].ToString(), _starHolderChangedValue,DBManager._tableEnum.LocalMusic);
						}
						else
						{
							UnSetStarHolderValue();
						}
					}
					else
					{
						DBManager.Instance.UpdateRating(_starHolderChangedRow["FilePath"].ToString(), _starHolderChangedValue,DBManager._tableEnum.LocalMusic);
					}
						

					DBManager.Instance.UpdateTable(DBManager._tableEnum.LocalMusic);
					MainWnd.ui_ucLibraryArea.UpdateUserPlayListColumnValue((long)_starHolderChangedRow["nID"], "Rating", _starHolderChangedValue);
					UnSetStarHolderValue();
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				UnSetStarHolderValue();
			}
		}

		private DataRow GetDataRowFromMusicTable(string filePath)
		{
			// Rows.Find uses the table's primary key, with FilePath as the key value here, and
			// yields null when no row matches.
			var row = AllMusic.Rows.Find(filePath);
			if (row != null)
				return row;
			return null; 
	
		}

		#region Music Context Menu - Lyrics

		/// <summary>
		/// 선택한 음악 파일들의 음악 정보 자동 업데이트
		/// </summary>
		public void GetMusicInfomation()
		{
			if (!CheckIsDeviceAuthenticated(DeviceAuthenticationInfoType.ShowPopup)) {
				return;
			}

			// Collects only rows whose file exists, that are neither read-only nor unmanaged,
			// whose MediaProperty is below 1 after the database values are applied, and whose
			// media type is MP3, OGG or FLAC.
			var selectedMusics = GetSelectedMusics();
			var musicInfoList = new System.Collections.ArrayList();

			string filepath = "";
			foreach (DataRowView row in selectedMusics)
			{
				if (row != null)
				{
					filepath = row["FilePath"].ToString();
					if (System.IO.File.Exists(filepath))
					{
						// bool.Parse needs the column text to be "True" or "False".
						bool bReadOnly = bool.Parse(row["IsReadOnly"].ToString());
						if (!bReadOnly && (bool)row["IsManaged"])
						{
							MusicInfo musicInfo = new MusicInfo(filepath);
							this.ParsingMusicInfoFromDB(ref musicInfo, row.Row);
							if (musicInfo.MediaProperty < 1)
							{
								EMediaType nMediaType = (EMediaType)int.Parse(row["MediaType"].ToString());
								switch (nMediaType)
								{
									case (EMediaType.MP3):
									case (EMediaType.OGG):
									case (EMediaType.FLAC):
										// Art buffers are cleared before the update, so the
										// collected items carry no artwork data.
										musicInfo.AlbumArtBuffer = null;
										musicInfo.AlbumArtistArtBuffer = null;
										musicInfo.ArtistArtBuffer = null;
										musicInfoList.Add(musicInfo);
										break;
									default:
										// Inside the switch, continue moves on to the next row of
										// the foreach.
										continue;
								}
							}
						}
					}
				}
			}

			if (musicInfoList.Count > 0)
			{
				// A single file skips the choice dialog and keeps bAlbumMode true. Choosing
				// AlbumBase sets it to false, which leads to the progress popup with
				// IsTrackBaseMode false.
				bool bAlbumMode = true;
				if (musicInfoList.Count > 1)
				{
					// 1. 업데이트 방식 Dlg 표시
					UpdateType updateType = DialogHelper.ShowHowToUpdateDialog(this);
					if (updateType == UpdateType.Cancel)
					{
						return;
					}
					else if (updateType == UpdateType.AlbumBase)
						bAlbumMode = false;
				}

				// 음악정보 업데이트 수행
				if (bAlbumMode)
				{
					if (DialogHelper.ShowUpdateResultTracksDialog(this, IsUseAMGArtwork, musicInfoList) == MessageBoxResult.OK)
					{
						BindCoverViewData(true);
						ReBindingCurrentPlayListSelectedItems(musicInfoList);
						if (CurrentCoverViewLayoutType == ToggleCoverViewType.All)
						{
							// The cover to jump to comes from the first collected item's album,
							// artist or genre, according to the cover type. Any other cover type
							// leaves the name empty.
							string coverName = "";
							switch (CurrentSelectedCoverViewType)
							{
								case SelectedCoverViewType.Ablum:
									coverName = ((MusicInfo)musicInfoList[0]).Album;
									break;

								case SelectedCoverViewType.Artist:
									coverName = ((MusicInfo)musicInfoList[0]).Artist;
									break;

								case SelectedCoverViewType.Genre:
									coverName = ((MusicInfo)musicInfoList[0]).Genre;
									break;
							}
							GoToCoverNameOfHorizontalViewListBox(coverName);
						}
					}
				}
				else
				{
					MusicUpdateProgressPopup popup = new MusicUpdateProgressPopup(this);
					popup.IsUseAMGArtwork = IsUseAMGArtwork;
					popup.MusicInfoList = musicInfoList;
					popup.IsTrackBaseMode = false;
					SubFrame frame = new MessageBoxFrame(popup, Res.CTM_MusicInfoUpdate);
					WidgetEventAgent.PopupSubFrame(this, frame, true);

					if (popup.DlgResult == MessageBoxResult.OK)
					{
						//update all - coverview binding
						BindCoverViewData(true);
						ReBindingCurrentPlayListSelectedItems(musicInfoList);
					}
				}
			}
		}
		/// <summary>
		/// Expects the horizontal list's ItemsSource to be an
		/// ObservableCollection&lt;CoverViewItem&gt;. SingleOrDefault throws when two covers share
		/// the name. When no cover matches, the selection becomes null and SelectedIndex -1 is
		/// passed on.
		/// </summary>
		public void GoToCoverNameOfHorizontalViewListBox(string coverName)
		{
			var tmp = ui_lbxCoverHorizontalView.ItemsSource as ObservableCollection<CoverViewItem>;

			var coverViewItem = tmp.SingleOrDefault(cvItem => cvItem.CoverName == coverName);

			ui_lbxCoverHorizontalView.SelectedItem = coverViewItem;
			GoToIndexOfHorizontalViewListBox(ui_lbxCoverHorizontalView.SelectedIndex);
		}

		#endregion

		#region CD, iPod burn

		/// <summary>
		/// CD 굽기을 수행한다. - iso file로...
		/// <param name="type"></param>
		/// </summary>
		public void BurnMusicCD(string type)
		{
			// "InWrapView" means a cover was chosen, so every listed track is selected first.
			if (type != null && type.CompareTo("InWrapView") == 0)
			{
				ui_lsvMusicList.SelectAll();
			}

			var filenames = new List<string>();

			var isError = false;
			// Walks the selection backwards, so the file list comes out in reverse selection
			// order.
			for (int i = ui_lsvMusicList.SelectedItems.Count - 1; i >= 0; i--)
			{
				var selectedData = ui_lsvMusicList.SelectedItems[i] as DataRowView;
				var drmObj = new DRMManager();
				// Missing files are left out and set isError. The warning is shown, but burning
				// still goes ahead with the remaining files.
				if (this.IsFileNotExist(selectedData, false))
				{
					isError = true;
				}
				else
				{
					if (selectedData != null) filenames.Add(selectedData["FilePath"].ToString());
				}
			}

			if (isError) {
				WidgetEventAgent.MessageBoxPopup(
					this,
					TypedMessagePanel.MessageType.Warning,
					Res.CMN_FilesNotExists,
					Res.CMN_Confirm,
					MessageBoxOption.OK
				);
			}

			// A second warning ends the call when no usable file is left, whether nothing was
			// selected or every selected file is missing.
			if (filenames.Count == 0)
			{
				WidgetEventAgent.MessageBoxPopup(
					this,
					TypedMessagePanel.MessageType.Warning,
					Res.MEM_MainWnd_SelectItem,
					Res.CMN_Confirm,
					MessageBoxOption.OK
				);
				return;
			}

			// The paths are handed to the ISO burn widget as an event rather than burned here.
			var args = new FileWidgetEventArgs();
			args.EventName = WidgetEventName.CALL_ISO_BURN_FOR_MUSIC;
			args.Destination = WidgetEventDestination.ISOBUIN_WIDGET;

			args.FilePaths = new string[filenames.Count];

			int cnt = 0;
			foreach (var file in filenames)
				args.FilePaths[cnt++] = file;

			WidgetEventAgent.CallEvent(this, args);
		}

		/// <summary>
		/// TApps에 음원을 다운로드한다.
		/// </summary>
		public void SendMusic2Device(IDeviceConnection connection)
		{
			// One slot per selected row; each row is cast to DataRowView by the foreach.
			var selectedMusics = new string[ui_lsvMusicList.SelectedItems.Count];
			var counter = 0;

			foreach (DataRowView music in ui_lsvMusicList.SelectedItems) {
				selectedMusics[counter++] = music["FilePath"].ToString();
			}

			if (selectedMusics.Length == 0) { 
				WidgetEventAgent.MessageBoxPopup(
					this,
					TypedMessagePanel.MessageType.Warning,
					Res.MEM_MainWnd_SelectItem,
					Res.CMN_Confirm,
					MessageBoxOption.OK
				);
				return;
			}

			DeviceDownloadHelper.RequestDownload(connection, selectedMusics);
		}
		/// <summary>
		/// TApps에 벨소리를 다운로드한다.
		/// </summary>
		public void SendRingtone2Device(IDeviceConnection connection)
		{
			IList<string> ringtones = new List<string>();

			foreach (DataRowView selected in ui_lsvMusicList.SelectedItems) {
				// The variable holds the MediaType text, not a path. Only rows whose MediaType
				// parses to EMediaType.AUDIO are sent, and int.Parse throws on text that is not
				// empty and not numeric.
				var filepath = selected["MediaType"].ToString();

				if(!string.IsNullOrEmpty(filepath) && int.Parse(filepath) == (int)EMediaType.AUDIO)
					ringtones.Add(selected["FilePath"].ToString());
			}

			if (ringtones.Count == 0) {
				WidgetEventAgent.MessageBoxPopup(
					this,
					TypedMessagePanel.MessageType.Warning,
					Res.MEM_MainWnd_SelectItem,
					Res.CMN_Confirm,
					MessageBoxOption.OK
				);
				return;
			}

			DeviceDownloadHelper.RequestDownloadForBell(connection, ringtones.ToArray());
		}

		/// <summary>
		/// 선택한 음원 파일에 가사를 호출하여 가사 정보를 입력한다.
		/// </summary>
		private void InsertLyrics()
		{
			if (ui_lsvMusicList.SelectedItems.Count <= 0)
				return;


			// The popup receives the whole selection. The lyrics icons are refreshed only when it
			// reports IsSuccessed.
			LyricsInsertDeleteWindow popup = new LyricsInsertDeleteWindow
				(ui_lsvMusicList.SelectedItems, LyricsInsertDeleteWindow.LyricsMode.INSERT);
			popup.ParentWindowEx = this;

			SubFrame frame = new MessageBoxFrame(popup, Res.CTM_InsertLyrics);
			popup.SubFrameInstance = frame;
			WidgetEventAgent.PopupSubFrame(this, frame, true);

			if (popup.IsSuccessed) // 성공 했을때만 아이콘 갱신
				RefreshSelectedItemsLyricsIcon();
		}

		/// <summary>
		/// 선택한 음원 파일에 가사를 검색한다.
		/// </summary>
		private void SearchLyrics()
		{
			if (ui_lsvMusicList.SelectedItems.Count <= 0)
				return;

			// Only the first selected row is searched.
			var selectedRowView = ui_lsvMusicList.SelectedItems[0] as DataRowView;
			if (selectedRowView != null)
			{
				var selectedRow = selectedRowView.Row;

				if (selectedRow != null)
				{
					LyricsSearchWindow popup = new LyricsSearchWindow(selectedRow);
					SubFrame frame = new MessageBoxFrame(popup, Res.CTM_SearchLyrics);
					popup.SubFrameInstance = frame;
					WidgetEventAgent.PopupSubFrame(this, frame, true);

					if (popup.IsChanged) // 성공 했을때만 아이콘 갱신
						RefreshSelectedItemsLyricsIcon();
				}
			}
		}

		/// <summary>
		/// 선택된 음원 하나의 가사를 나타내는 창을 띄운다.
		/// </summary>
		private void ViewLyrics()
		{
			// Lyrics are shown only when exactly one row is selected.
			if (ui_lsvMusicList.SelectedItems.Count != 1)
				return;
			var selectedRowView = ui_lsvMusicList.SelectedItems[0] as DataRowView;
			if (selectedRowView != null)
			{
				var selectedRow = selectedRowView.Row;
				ViewLyrics(selectedRow);
			}
		}

		/// <summary>
		/// Finds the row by NID through GetDataRowViewFromList and shows the same window as the
		/// other overloads.
		/// </summary>
		private void ViewLyrics(String NID)
		{
			DataRowView datarowView = GetDataRowViewFromList(NID);
			DataRow selectedRow = datarowView.Row;
			ViewLyrics(selectedRow);
		}

		private void ViewLyrics(System.Data.DataRow item)
		{
			if (item != null)
			{
				bool hasLyrics = false;
				// If the HasLyrics text is not a boolean, TryParse leaves the value false and no
				// window opens.
				bool.TryParse(item["HasLyrics"].ToString(), out hasLyrics);
				if (!hasLyrics)
					return;

				var title = item["Title"].ToString();
				var lyrics = string.Empty;

				// When the lyrics service is available, the lyrics come from the Lyrics helper.
				// Otherwise they are read from the file's tags. If that read fails, the window
				// still opens with empty text.
				if (RegistryManager.IsLyricsServiceAvailable())
				{
					Lyrics lyricsHelper = new Lyrics();
					lyricsHelper.GetFullLyrics(item["FilePath"].ToString(), ref lyrics);
				}
				else
				{
					var filepath = item["FilePath"].ToString();
					var musicinfo = new MusicInfo(filepath);
					if (_FileManager.GetMusicInfo(ref musicinfo))
					{
						lyrics = musicinfo.Lyrics;
					}
				}
				LyricsViewWindow popup = new LyricsViewWindow(title, lyrics);
				SubFrame frame = new MessageBoxFrame(popup, Res.CTM_ViewLyrics);
				popup.SubFrameInstance = frame;
				WidgetEventAgent.PopupSubFrame(this, frame, true);
			}
		}

		/// <summary>
		/// 선택한 음원 파일에 가사를 편집한다.
		/// </summary>
		private void EditLyrics()
		{
			OpenLyricsEditWindow();
		}

		public void OpenLyricsEditWindow()
		{
			if (ui_lsvMusicList.SelectedItems.Count <= 0)
				return;

			var selectedRowView = ui_lsvMusicList.SelectedItems[0] as DataRowView;
			if (selectedRowView != null)
			{
				DataRow selectedRow = selectedRowView.Row;
				// Uses the first selected row. The file's tags are read again and saved with
				// AddMusic, and LocalMusic is committed before the edit window opens.
				MusicInfo musicInfo = new MusicInfo(selectedRow["FilePath"].ToString());
				string lyricsContent = string.Empty;
				if (selectedRow != null)
				{
					Lyrics lyricsHelper = new Lyrics();
					lyricsHelper.GetFullLyrics(selectedRow["FilePath"].ToString(), ref lyricsContent);
					if (_FileManager.GetMusicInfo(ref musicInfo))
					{
						DBManager.Instance.AddMusic(musicInfo,true);
						DBManager.Instance.UpdateTable(DBManager._tableEnum.LocalMusic);
					}
					LyricsEditWindow popup = new LyricsEditWindow(lyricsContent, selectedRow, this.MainWnd);
					popup.MusicInfoObj = musicInfo;
					SubFrame frame = new MessageBoxFrame(popup, Res.CTM_EditLyrics);
					popup.SubFrameInstance = frame;
					WidgetEventAgent.PopupSubFrame(this, frame, true);

				}
			}
		}

		/// <summary>
		/// 선택한 음원 파일에 가사 정보를 삭제한다.
		/// </summary>
		private void DeleteLyrics()
		{
			if (ui_lsvMusicList.SelectedItems.Count <= 0)
				return;

			// Nothing is deleted unless the user answers Yes.
			if (WidgetEventAgent.MessageBoxPopup(
			   this,
			   TypedMessagePanel.MessageType.Question,
			   Res.CTM_ConfirmDeleteLyrics,
			   Res.CMN_Confirm,
			   MessageBoxOption.YesNo) != MessageBoxResult.Yes) return;

			LyricsInsertDeleteWindow popup =
				new LyricsInsertDeleteWindow(
					ui_lsvMusicList.SelectedItems, LyricsInsertDeleteWindow.LyricsMode.DELETE);
			popup.ParentWindowEx = this;

			SubFrame frame = new MessageBoxFrame(popup, Res.CMN_Delete_Lyric);
			popup.SubFrameInstance = frame;
			WidgetEventAgent.PopupSubFrame(this, frame, true);

			if (popup.IsSuccessed) // 성공 했을때만 아이콘 갱신
				RefreshSelectedItemsLyricsIcon();
		}

		/// <summary>
		/// BindingCollection refresh 해서 리스트뷰에서의 선택된 아이템을 refresh한다.
		/// </summary>
		private void RefreshSelectedItemsLyricsIcon()
		{
			// DeferRefresh holds back view refreshes until the using block ends, so the per-row
			// edits cause no refresh of their own.
			using (ui_lsvMusicList.Items.DeferRefresh())
			{
				foreach (DataRowView row in ui_lsvMusicList.SelectedItems)
				{
					var filepath = row.Row["FilePath"].ToString();
					var musicTableRow = GetDataRowFromMusicTable(filepath);
					if (musicTableRow == null)
						continue;
					// Takes the music table's current HasLyrics value, writes it back inside
					// BeginEdit/EndEdit, and passes that row to UpdateTable.
					var hasLyrics = (bool)musicTableRow["HasLyrics"];
					musicTableRow.BeginEdit();
					musicTableRow["HasLyrics"] = hasLyrics;
					musicTableRow.EndEdit();
					DBManager.Instance.UpdateTable(DBManager._tableEnum.LocalMusic, musicTableRow);
					// In the All playlist, the list is bound to a separate current table, so the
					// flag is also copied into that table's row, found by FilePath.
					if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.All)
					{
						var currentPlayListRow = MainWnd.GetCurrentTable(ui_lsvMusicList).Rows.Find(filepath);
						currentPlayListRow.BeginEdit();
						currentPlayListRow["HasLyrics"] = hasLyrics;
						currentPlayListRow.EndEdit();
					}
				}
			}

			// Expects the default view to be a BindingListCollectionView and refreshes it once
			// after all the edits.
			BindingListCollectionView view = CollectionViewSource.GetDefaultView(ui_lsvMusicList.ItemsSource) as BindingListCollectionView;
			view.Refresh();
		}

		#endregion

		/// <summary>
		/// 사용자 재생목록과 장치 목록을 context 메뉴에 추가한다.
		/// </summary>
		/// <param name="targetMenu"></param>
		/// <param name="type"></param>
		public void AddDynamicListViewContextMenuItem(ContextMenu targetMenu, ContextMenuType type)
		{
			var subItems = new List<MenuItem>();
			string parentName = "";

			// The playlist submenu is built only for the album image and track list menus. Each
			// user playlist becomes an item whose Tag holds the playlist, and the playlist on
			// screen is disabled by reference identity.
			if (type == ContextMenuType.MusicAlbumImageType || type == ContextMenuType.MusicListType)
			{
				List<PlayListProperty> userPlayLists = ui_ucLibraryArea.GetUserPlayListColl();
				foreach (PlayListProperty playList in userPlayLists)
				{
					var item = new MenuItem();
					item.Header = playList.Title;
					item.Name = "ui_subPlayListItem";
					if (type == ContextMenuType.MusicListType)
						item.Click += ui_cmnuListViewContexMenu_Click;
					else
						item.Click += ui_cmnuImageContexMenu_Click;
					item.Tag = playList;
					if (ReferenceEquals(playList, ui_ucLibraryArea.CurrentSelectedPlayList))
						item.IsEnabled = false;
					subItems.Add(item);
				}

				// The parent item's name depends on the menu type. When no parent is found, no
				// SubmenuOpened handler is attached.
				parentName = "ui_addParentMenu";
				if (type == ContextMenuType.MusicAlbumImageType)
					parentName = "ui_cmnuAddtoPlayList";

				MenuItem parentItem = ContextMenuManager.AddSubItem(targetMenu, parentName, true, subItems);
				if (parentItem != null)
					parentItem.SubmenuOpened += parentMenuItem_SubmenuOpened;
			}

			// subItems is reused, so it is cleared before and after the device entries are added.
			subItems.Clear();
			AddDeviceList2Menu(targetMenu, type, subItems);
			subItems.Clear();

			// Shows the genre image item only when a cover layout is in use and genre covers are
			// selected. It is never hidden here.
			if (CurrentCoverViewLayoutType != ToggleCoverViewType.OnlyTrack)
			{
				MenuItem genreItem = MainWnd.FindMenuItemByHeader(ui_lbxCoverWrapView.ContextMenu.Items, Res.CTM_GenreImage);
				if (genreItem != null && CurrentSelectedCoverViewType == SelectedCoverViewType.Genre)
					genreItem.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// 하위 메뉴가 열릴 때 popup 높이를 화면 높이의 절반으로 제한한다.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void parentMenuItem_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			// Caps the submenu popup at half the primary screen height. For example, a
			// 1080-pixel-high screen gives 540, so a long playlist list scrolls instead of filling
			// the screen.
			var parentItem = sender as MenuItem;
			if (parentItem == null)
				return;

			object popup = parentItem.Template.FindName("PART_Popup", parentItem);
			if (popup != null)
				(popup as Popup).MaxHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2;
		}
	}
}
