/*
 * Keeps the music view's play-state markers in step with the shared media player, and runs lyric
 * add/remove jobs on background threads. Player events (played, paused, ended,
 * next/previous/specific item) lead to SetPlayState. SetPlayState clears PlayState markers to Stop
 * through ResetPlayState before marking the newly playing file, then copies that state onto the
 * album (group) table through RefreshThumbnailPlayState. Play and Player_Played choose which
 * playlist provider the player uses, based on whether this plugin owns the player and whether the
 * thumbnail (album) view is shown. Lyric jobs copy the selection, start an STA background thread,
 * and send one request at a time, each time waiting on a reset event that the add completion
 * callback sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using Kies.Interface.Database;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.Plugin.ContentsManagerLib;
using Kies.UI.Dialogs;
using MusicListView = Kies.Plugin.MusicManager.Converters.MusicStateContextConverter.MusicListView;

namespace Kies.Plugin.MusicManager
{
    public partial class MusicManagerVM : ContentsManagerBaseVM, IRichInfoArea
    {
        #region virtual function overrides

        /// <summary>
        /// Works only in thumbnail view with a group table. It first sets every group row to Stop.
        /// It then takes the first non-stopped row of ItemsTable and reads its group key from the
        /// column named by MusicGroupType's string form. That row's PlayState is copied onto the
        /// group row with the same GroupName. Example: if a track in album "A" is paused, the group
        /// row 'A' becomes Pause and every other group row is Stop.
        /// </summary>
        public void RefreshThumbnailPlayState()
        {
            if (this.MusicGroupTable == null || MusicListView != MusicListView.Thumbnail) return;
            
            // The filter is built from Stop's integer value, so Select returns only rows in some
            // other state and only those rows are rewritten.
            DataRow[] rows = MusicGroupTable.Select("PlayState<>"+ (int)PlayStates.Stop);
            
            foreach (DataRow row in rows)
            {
                row["PlayState"] = (int)PlayStates.Stop;
            }

            DataRow[] aRow = null;
            // Only the first non-stopped item is used for group marking; any further non-stopped
            // items are ignored here.
            if (ItemsTable != null)
            {
                // playing 상태에서 popup window를 열지 않은 상태에서 데이터가 삭제되는 경우
                aRow = ItemsTable.Select("PlayState<>" + (int)PlayStates.Stop);

                if (aRow != null && aRow.Length > 0)
                {
                    string groupName = aRow[0].Field<string>(MusicGroupType.ToString());
                    // The group name goes through MakeArgumentForEqualStatement before it is
                    // placed between single quotes in the filter expression.
                    DataRow[] tmpRow = MusicGroupTable.Select("GroupName='" + Plugin.PluginHost.CoreDBManager.MakeArgumentForEqualStatement(groupName) + "'");
                    if (tmpRow != null  && tmpRow.Length > 0)
                    {
                        // The item's state is copied unchanged, so a paused track shows its album
                        // as Pause rather than Play.
                        tmpRow[0]["PlayState"] = aRow[0]["PlayState"];
                        Console.WriteLine("지금 재생되는 앨범은 " + MusicGroupType.ToString() + "  :  " + tmpRow[0]["GroupName"].ToString());
                    }
                }
            }
		}

        /// <summary>
        /// Clears in-memory markers in up to two tables, then the stored state. ItemsTable is
        /// cleared only while a user playlist is selected, and the group table only in thumbnail
        /// view. Columns.Contains keeps Select from running on a table without a PlayState column.
        /// SetPlayState (before Play), Player_Ended and a failed Play call this.
        /// </summary>
        public void ResetPlayState()
        {
            //리셋 시에는 선택 되지 않은 리스트는 정보가 남아 있지 않도록 합니다.
			if (IsUserPlaylistSelected == true && ItemsTable != null && ItemsTable.Columns.Contains("PlayState") == true)
            {
                DataRow[] rows = ItemsTable.Select("PlayState<>" + (int)PlayStates.Stop);
                foreach (DataRow row in rows)
                {
                    row["PlayState"] = (int)PlayStates.Stop;
                }
            }
            
            if (MusicListView == MusicListView.Thumbnail && MusicGroupTable != null && MusicGroupTable.Columns.Contains("PlayState") == true)
            {
                DataRow[] rows = MusicGroupTable.Select("PlayState<>" + (int)PlayStates.Stop);

                foreach (DataRow row in rows)
                {
                    row["PlayState"] = (int)PlayStates.Stop;
                }
            }

            //DB에도 처리 해줘야함.
            if(this.MyContentsDB != null)
                ((IMusicDB)this.MyContentsDB).ResetPlayState();
        }
        
        /// <summary>
        /// Deleted and detached rows are skipped, so their fields are never read or marked. Title
        /// and artist text goes to the player only when the player's current source is this row's
        /// file. The row is marked Play in every case that passes the guards.
        /// </summary>
        void ShowDisplay(DataRowView data)
        {
            if (data == null) return;

            if (data.Row.RowState == DataRowState.Deleted || data.Row.RowState == DataRowState.Detached) return;

            var title = data["Title"] as string;
            var artist = data["Artist"] as string;

            if (Player.Source == data["FilePath"] as String)
            {
                Player.DisplayMessageMain = title.ToString();
                Player.DisplayMessageSub = artist.ToString();
            }

            SetPlayState(data.Row.Field<string>("FilePath"), PlayStates.Play);

            
        }

        /// <summary>
        /// Order matters. For Play, ResetPlayState clears the markers first, so the new file is the
        /// only Play row in the cleared tables; writing first would let the reset wipe the new
        /// value. Pause and Stop overwrite only this file's value. SetDataRowValue finds the row by
        /// file path, and RefreshThumbnailPlayState then carries the result to the album rows.
        /// </summary>
        public void SetPlayState(string filePath, PlayStates playState)
        {
            if (playState == PlayStates.Play)
            {
                ResetPlayState();
            }

            SetDataRowValue(filePath, "PlayState", playState);

            RefreshThumbnailPlayState();
        }

        /// <summary>
        /// Created lazily on the first add or remove. The add completion handler advances progress
        /// and sets the reset event that the add worker waits on.
        /// </summary>
        private void InitLyricsCommunicator()
        {
            _lyricsCommunicator = new LyricsCommunicator(Plugin.PluginHost);
            _lyricsCommunicator.RequestAddLyricsCompleted += new Action<LyricsParameter, bool>(_lyricsCommunicator_RequestLyricsAddCompleted);
            _lyricsCommunicator.RequestRemoveLyricsCompleted += new Action<LyricsParameter, bool>(_lyricsCommunicator_RequestLyricsRemoveCompleted);
        }

        /// <summary>
        /// SelectedItems is copied into a new list before the thread starts, so the worker walks
        /// its own list and not the live selection. The thread is STA and a background thread, so
        /// it does not keep the process alive. The loading animation is switched off by the worker
        /// or by the abort handler.
        /// </summary>
        private void AddLyrics()
        {
            if (_lyricsCommunicator == null)
                InitLyricsCommunicator();
                
            IList selectList = new List<object>();
            foreach ( DataRowView row in this.SelectedItems)
            {
                selectList.Add(row);
            }

            _AddLyricThread = new Thread(new ParameterizedThreadStart(AddLyricsThread));
            _AddLyricThread.SetApartmentState(ApartmentState.STA);
            _AddLyricThread.IsBackground = true;
            _AddLyricThread.Start(selectList);
            ShowLoadingAnimation = true;
        }

        /// <summary>
        /// Registers an abortable progress task, then sends one request per eligible file. After
        /// each request it blocks for up to 30 s on _AddLyricsResetEvent until the completion
        /// callback sets it, so requests go out one after another. _currentIndex and _totalCount
        /// are shared with that callback, which uses them to compute the percentage.
        /// </summary>
        private void AddLyricsThread(object request)
        {

            IList selectList = request as IList;

            _AddLyricsTaskProvider = new TaskProvider();
            _AddLyricsTaskProvider.IsShowAbortButton = true;
            _AddLyricsTaskProvider.Aborted += new Action<ITaskProvider>(lyricInsertTaskProvider_Aborted);
            _AddLyricsTaskProvider.Title = Res.MSG_AddLyrics;
            Plugin.PluginHost.ProgressManager.RegisterTask(_AddLyricsTaskProvider);

            // Example: four rows are selected and the first points to a missing file. _totalCount
            // starts at 4 and drops to 3 when that file is skipped, so titles read 1/3, 2/3, 3/3
            // and the callback percentages are 33, 66 and 100.
            _currentIndex = 0;
            _totalCount = selectList.Count;

            foreach (DataRowView drv in selectList)
            {
                string filepath = drv["FilePath"].ToString();
                EMediaType mtype = Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(filepath);
                // Only missing files and files that are not audio are
                // skipped; anything else is sent to the lyrics service.
                if (CheckFileExist(filepath) == false || (mtype & EMediaType.MT_AUDIO) != EMediaType.MT_AUDIO)
                {
                    _totalCount--;
                    continue;
                }

                string fileName = drv["FileName"].ToString();
                string title = drv["Title"].ToString();
                string artist = drv["Artist"].ToString();
                string playlength = drv["PlayLength"].ToString();
                string bitrate = drv["Bitrate"].ToString();

                // The request is asynchronous; its result arrives in
                // _lyricsCommunicator_RequestLyricsAddCompleted.
                _lyricsCommunicator.RequestAddLyricsAsync(new LyricsParameter(filepath, title, artist, playlength, bitrate));

                _AddLyricsTaskProvider.Title = string.Format("{0}[{1}]({2:d}/{3:d})", Res.MSG_AddLyrics, fileName, _currentIndex + 1, _totalCount);
                // If no completion arrives within 30000 ms, the loop moves to the next file
                // anyway.
                _AddLyricsResetEvent.WaitOne(30000);

            }

            // With a single file, the success or failure title set by the callback stays visible.
            // Only runs over more than one row replace it with the generic completion message.
            if (selectList.Count > 1) /*다중 일때*/
            {
                _AddLyricsTaskProvider.Title = Res.MSG_AddLyricsComplete;
            }

            _AddLyricsTaskProvider.Complete();
            Plugin.PluginHost.ProgressManager.DeRegisterTask(_AddLyricsTaskProvider);
            // Empties only the copied list; the underlying rows are untouched.
            selectList.Clear();
            ShowLoadingAnimation = false;
        }

        /// <summary>
        /// Runs when the abort button is pressed. Thread.Abort stops the worker before it reaches
        /// its own Complete and DeRegisterTask steps, so this handler deregisters the task and
        /// hides the loading animation itself.
        /// </summary>
        private void lyricInsertTaskProvider_Aborted(ITaskProvider obj)
        {
            if (_AddLyricsTaskProvider == null)
                return;
            if (_AddLyricThread != null)
                _AddLyricThread.Abort();

            _AddLyricsTaskProvider.Title = Res.MSG_AddLyricsCancle;
            Plugin.PluginHost.ProgressManager.DeRegisterTask(_AddLyricsTaskProvider);
            ShowLoadingAnimation = false;
            
        }

        /// <summary>
        /// Advances the shared counter and percentage by integer division; for example, 2 of 3 done
        /// gives 2*100/3 = 66. HasLyrics is written for the file whatever the result, then the
        /// title is set and a GetLyrics action is recorded with the result flag. The reset event is
        /// set last, so the worker sends the next request only after this row has been updated.
        /// </summary>
        private void _lyricsCommunicator_RequestLyricsAddCompleted(LyricsParameter response, bool result)
        {
            _currentIndex++;
            _AddLyricsTaskProvider.Current = _currentIndex * 100 / _totalCount;

            SetDataRowValue(response.FilePath, "HasLyrics", result);

            if (result)
            {
                _AddLyricsTaskProvider.Title = Res.MSG_AddLyricsComplete;
                Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.GetLyrics, true);

            }
            else
            {
                _AddLyricsTaskProvider.Title = Res.MSG_FailedUpdateLyrics;
                Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.GetLyrics, false);

            }

            // With only one file, a 500 ms pause keeps the result title visible before the worker
            // moves on to Complete and deregistration.
            if (_totalCount == 1) Thread.Sleep(500);
            _AddLyricsResetEvent.Set();
        }

        /// <summary>
        /// Follows the same snapshot-and-thread pattern as AddLyrics, but for removal.
        /// </summary>
        private void RemoveLyrics()
        {
            if (_lyricsCommunicator == null)
                InitLyricsCommunicator();

            IList selectList = new List<object>();
            foreach (DataRowView row in this.SelectedItems)
            {
                selectList.Add(row);
            }

            _RemoveLyricsThread = new Thread(new ParameterizedThreadStart(RemoveLyricsThread));
            _RemoveLyricsThread.SetApartmentState(ApartmentState.STA);
            _RemoveLyricsThread.IsBackground = true;
            _RemoveLyricsThread.Start(selectList);
            ShowLoadingAnimation = true;
        }

        /// <summary>
        /// Unlike the add job, there is no existence or media-type filter: every selected row gets
        /// a remove request, and the final title is always the completion message. It reuses the
        /// _currentIndex and _totalCount fields shared with the add job and waits up to 30 s on
        /// _RemoveLyricsResetEvent for each file.
        /// </summary>
        private void RemoveLyricsThread(object request)
        {
            IList selectList = request as IList;

            _RemoveLyricTaskProvider = new TaskProvider();
            _RemoveLyricTaskProvider.IsShowAbortButton = true;
            _RemoveLyricTaskProvider.Aborted += new Action<ITaskProvider>(taskProvider_Aborted);
            Plugin.PluginHost.ProgressManager.RegisterTask(_RemoveLyricTaskProvider);

            _currentIndex = 0;
            _totalCount = selectList.Count;

            foreach (DataRowView drv in selectList)
            {
                string filepath = drv["FilePath"].ToString();
                _lyricsCommunicator.RequestRemoveLyricsAsync(new LyricsParameter(filepath));
                _RemoveLyricTaskProvider.Title = string.Format("[{0}]{1}({2:d}/{3:d})", filepath, Res.MSG_RemovingLyrics, _currentIndex + 1, _totalCount);
                _RemoveLyricsResetEvent.WaitOne(30000);

            }

            _RemoveLyricTaskProvider.Title = Res.MSG__RemoveLyricsComplete;
            _RemoveLyricTaskProvider.Complete();
            Plugin.PluginHost.ProgressManager.DeRegisterTask(_RemoveLyricTaskProvider);
            selectList.Clear();
            ShowLoadingAnimation = false;
        }

        /// <summary>
        /// Abort handler for the remove job. It aborts the worker thread, then deregisters the task
        /// and hides the animation in the worker's place.
        /// </summary>
        private void taskProvider_Aborted(ITaskProvider obj)
        {
            if (_RemoveLyricTaskProvider == null)
                return;
            if (_RemoveLyricsThread != null)
                _RemoveLyricsThread.Abort();
            _RemoveLyricTaskProvider.Title = Res.MSG_RemoveLyricsCancle;
            Plugin.PluginHost.ProgressManager.DeRegisterTask(_RemoveLyricTaskProvider);
            ShowLoadingAnimation = false;
        }
        #endregion

        #region Playlist & player

        /// <summary>
        /// Rows.Find looks the finished file up by the table's primary key, using the player's
        /// source path. Only files found in this database get their play count incremented and
        /// last-played time set before all markers are cleared.
        /// </summary>
        private void Player_Ended(IMediaPlayControl obj)
        {
            String mediaFilePath = obj.Source;
            DataRow foundRow = this.MyContentsDB.ContentsDataTable.Rows.Find(mediaFilePath);
            if (foundRow != null)
            {
                ((IMusicDB)this.MyContentsDB).IncreasePlayCount(foundRow["FilePath"].ToString());
                ((IMusicDB)this.MyContentsDB).SetLastPlayedDateTime(foundRow["FilePath"].ToString());
                ResetPlayState();
            }
        }

        /// <summary>
        /// Acts only while this plugin owns the player. RepeatOne disables the next and previous
        /// buttons. NoRepeat and RepeatAll enable them again and reattach this view's playlist
        /// provider.
        /// </summary>
        private void Player_RepeatTypeChanged(IPlayerControl obj, RepeatTypeEnum repeatType)
        {

            if (Player.OwnerPlugin == this.Plugin)
            {
                switch (repeatType)
                {
                    case RepeatTypeEnum.NoRepeat:
                    case RepeatTypeEnum.RepeatAll:
                        Player.IsEnableNextButton = true;
                        Player.IsEnablePrevButton = true;
                        Player.PlayListProvider = this.PlayListProvider;
                        break;
                    case RepeatTypeEnum.RepeatOne:
                        Player.IsEnableNextButton = false;
                        Player.IsEnablePrevButton = false;
                        break;
                }
            }


        }

        /// <summary>
        /// Main playback handler. Audio-JPEG playback returns at once. While this plugin is
        /// current, playback started by another owner is taken over, from the list view or as an
        /// album playlist. For audio, it then picks the provider, syncs CurrentIndex, claims
        /// ownership, updates the display and marks Play. When this plugin is not current, video
        /// stops the player, and audio with a selected device and empty display text refreshes the
        /// display. Finally it records the played group, the view and CurrentPlayRow.
        /// </summary>
        private void Player_Played(IMediaPlayControl obj)
        {
            String current = obj.Source;


            if (Player.IsAudioJPEG)
            {
                /// Music 와 Photo의 재생 요청이 동시에 됐다면 Photo가 재생되고
                /// Music은 재생되지 않음.
                /// Main Player에서는 JPEG 파일만 재생하고(Misc 파일)
                /// MusicProvider에서는 자기가 재생하던 파일로 Playlist, Current File를 변경할 필요없이
                /// Current File을 재생하도록 유도.

                return;
            }
            if (this.Plugin.PluginHost.PluginTree.CurrentPlugin == this.Plugin)
            {
                //재생 요청한 Plugin이 MusicManager가 아니면.
                if (Player.OwnerPlugin != this.Plugin && !IsThumbnailViewSelected && current != GetFilePath(SelectedItem as DataRowView))
                {
                    _isAlbumPlayMode = false;

                    if (Player.PlayListProvider == null)
                        Player.PlayListProvider = PlayListProvider;

                    // With an empty list, the player is closed and its source cleared instead of
                    // staying on the other plugin's file.
                    if (PlayListProvider.Total > 0)
                    {
                        // With no selection playback starts at index 0, otherwise at the selected
                        // row's index. current is then reset to the provider's Current, so the
                        // audio block below works with the file that was actually started.
                        if (SelectedItem == null)
                            Player.PlayListProvider.CurrentIndex = 0;
                        else
                            Player.PlayListProvider.CurrentIndex = PlayListProvider.GetIndexOf(SelectedItem as DataRowView);

                        current = Player.PlayListProvider.Current;
                        Play(PlayListProvider.GetDataView(Player.PlayListProvider.Current) as DataRowView);
                    }
                    else
                    {
                        if (Player.Source != null)
                        {
                            Player.Close();
                            Player.Source = null;
                        }
                    }
                }
                else if (Player.OwnerPlugin != this.Plugin && this.IsThumbnailViewSelected)// 앨범 뷰의 재생에다 플레이어 UI로 요청할 MusicMgr가 등록 되어 있지 X
                {
                    // _isAlbumPlayMode stays true until the audio block below sees the list view
                    // shown and builds a provider from ItemsTable.DefaultView.
                    _isAlbumPlayMode= true;

                    //Album view 에서 선택된 앨범의 타인을 가지고 playListProvider를 생성하여 플레이 수행함..
                    PlayAlbumPlaylist(this.MusicGroupSelectedItem as DataRowView);
                }

                //if already set outer embedded and repeat type is RepeatAll, then set returned playlist provider to player.
                if ((Player.MediaType & EMediaType.MT_AUDIO) == EMediaType.MT_AUDIO)
                {
                    if (PlayListProvider != null)
                    {
                        // The provider is replaced when the player has none, or when album-mode
                        // playback is now seen from the list view with a different source. In the
                        // second case a new MusicPlaylistProvider over the item table's default
                        // view is stored in _playListProvider and album mode is cleared.
                        if (Player.PlayListProvider == null ||
                            (_isAlbumPlayMode == true && IsThumbnailViewSelected == false && Player.Source != current))
                        {
                            if (_isAlbumPlayMode && IsThumbnailViewSelected == false)
                            {
                                _playListProvider = new MusicPlaylistProvider(this.ItemsTable.DefaultView);
                                _isAlbumPlayMode = false;
                            }

                            Player.PlayListProvider = PlayListProvider;
                            Player.PlayListProvider.CurrentIndex = PlayListProvider.GetIndexOf(PlayListProvider.GetDataView(current));
                        }
                        else if (Player.PlayListProvider.CurrentIndex != PlayListProvider.GetIndexOf(PlayListProvider.GetDataView(current)))
                        {
                            Player.PlayListProvider.CurrentIndex = PlayListProvider.GetIndexOf(PlayListProvider.GetDataView(current));
                        }

                        if (Player.OwnerPlugin != this.Plugin)
                        {
                            Player.OwnerPlugin = this.Plugin;
                        }

                        ShowDisplay(PlayListProvider.GetDataView(current));
                    }

                    DataRow dataRow = null;
                    try
                    {
                        // Rows.Find throws when the table has no primary key. The exception is
                        // traced and dataRow stays null, so the state update below is skipped.
                        dataRow = MyContentsDB.ContentsDataTable.Rows.Find(current);

                    }
                    catch (Exception e1)
                    {
                        System.Diagnostics.Trace.WriteLine(e1.Message + e1.StackTrace);
                    }

                    // PlayState is read as Int64. SetPlayState runs only when the row is not
                    // already Play, which avoids another reset pass over the tables.
                    if (dataRow != null && dataRow.Field<Int64>("PlayState") != (int)PlayStates.Play)
                    {
                        SetPlayState(current, PlayStates.Play);
                    }
                    //In case of play by playlist, sets the playlist instance to playlist finally player used 
                    this.PlayedPlaylist = this.SelectedPlaylist;
                }
            }
            else if ((Player.MediaType & EMediaType.MT_VIDEO) == EMediaType.MT_VIDEO && this.Plugin.PluginHost.PluginTree.CurrentPlugin == this.Plugin)
            {
                // A video started while this plugin is current is stopped, and the player is
                // pointed back at this view's music playlist.
                Player.Close();
                Player.Source = null;
                Player.PlayListProvider = PlayListProvider;
            }
            else if ((Player.MediaType & EMediaType.MT_AUDIO) == EMediaType.MT_AUDIO && this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice != null && string.IsNullOrEmpty(this.Player.DisplayMessageMain))
            {
                ShowDisplay(PlayListProvider.GetDataView(current));
            }

            // Runs for any audio playback, whichever branch above was taken.
            if ((Player.MediaType & EMediaType.MT_AUDIO) == EMediaType.MT_AUDIO)
            {
                this.PlayedGroupSelected = this.MusicGroupSelectedItem;
                this.PlayedListView = this.MusicListView;
            }

            // Taken from this view's provider, not from the player's, so it can differ from what
            // the player holds.
            this.CurrentPlayRow = PlayListProvider.GetDataView(PlayListProvider.Current);
        }

        private void Player_Failed(IMediaPlayControl obj, Exception e)
        {
        }

        /// <summary>
        /// Marks Pause only when the player uses this view's provider. Pause does not reset the
        /// other rows.
        /// </summary>
        private void Player_Paused(IMediaPlayControl obj)
        {
            if (Player.PlayListProvider == PlayListProvider)
            {
                String current = obj.Source;
                this.SetPlayState(current, PlayStates.Pause);
            }
        }

        /// <summary>
        /// When the player uses this view's provider, the row is looked up there. If its license is
        /// not expired and the player reports a positive total duration, the display is updated and
        /// a PlayMusic action is recorded; a zero duration clears the source. For another
        /// MusicPlaylistProvider, such as an album list, the row comes from that provider and there
        /// is no duration check.
        /// </summary>
        private void PlayList_PrevItemPlayed(IPlayListControl arg1, String arg2)
        {
            if (Player.PlayListProvider == PlayListProvider)
            {
                if (PlayListProvider != null)
                {
                    DataRowView data = PlayListProvider.GetDataView(arg2) as DataRowView;
                    if (CheckDRMLicenseExpired(data) == false)
                    {
                        if (Player.Total > TimeSpan.FromMilliseconds(0))
                        {
                            ShowDisplay(data);
                            this.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.PlayMusic, Path.GetExtension(Player.Source), true);

                        }
                        else
                        {
                            Player.Source = null;
                        }
                    }
                }
            }
            else
            {
                if (Player.PlayListProvider != null && Player.PlayListProvider is MusicPlaylistProvider)
                {
                    DataRowView data = (Player.PlayListProvider as MusicPlaylistProvider).GetDataView(arg2) as DataRowView;
                    if (CheckDRMLicenseExpired(data) == false)
                    {
                        ShowDisplay(data);
                        this.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.PlayMusic, Path.GetExtension(Player.Source), true);

                    }
                }
            }
        }

        /// <summary>
        /// Same handling as PlayList_PrevItemPlayed, and it also refreshes CurrentPlayRow from this
        /// view's provider at the end.
        /// </summary>
        private void PlayList_NextItemPlayed(IPlayListControl arg1, String arg2)
        {
            if (Player.PlayListProvider == PlayListProvider)
            {
                if (PlayListProvider != null)
                {
                    DataRowView data = PlayListProvider.GetDataView(arg2) as DataRowView;
                    if (CheckDRMLicenseExpired(data) == false)
                    {
                        if (Player.Total > TimeSpan.FromMilliseconds(0))
                        {
                            ShowDisplay(data);
                            this.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.PlayMusic, Path.GetExtension(Player.Source), true);

                        }
                        else
                        {
                            Player.Source = null; ;
                        }
                    }
                }
            }
            else
            {
                if (Player.PlayListProvider != null && Player.PlayListProvider is MusicPlaylistProvider)
                {
                    DataRowView data = (Player.PlayListProvider as MusicPlaylistProvider).GetDataView(arg2) as DataRowView;
                    if (CheckDRMLicenseExpired(data) == false)
                    {
                        ShowDisplay(data);
                        this.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.PlayMusic, Path.GetExtension(Player.Source), true);

                    }
                }
            }

            this.CurrentPlayRow = PlayListProvider.GetDataView(PlayListProvider.Current);
        }

        /// <summary>
        /// The list selection follows the played index only in list view. The DRM check gates the
        /// display update, and no duration check or action record happens here.
        /// </summary>
        private void Player_SpecificItemPlayed(IPlayListControl arg1, Int32 arg2, String arg3)
        {
            if (IsThumbnailViewSelected == false)
                SelectedIndex = arg2;
            if (PlayListProvider != null)
            {
                DataRowView data = PlayListProvider.GetDataView(arg3) as DataRowView;
                if (CheckDRMLicenseExpired(data) == false)
                {
                    ShowDisplay(data);
                }
            }
        }

        /// <summary>
        /// 재생 목록 만료를 확인하고 UI상 보여지는 만료표시를 변경함.
        /// </summary>
        /// <param name="dataRowView"></param>
        /// <returns></returns>
        public bool CheckDRMLicenseExpired(DataRowView dataRowView)
        {
            // 데이터로우가 널값이거나 데이터 row의 status가 detaches 또는 deleted 상태일 경우에는 license expired를 false 로 전송
            if (dataRowView == null || 
                dataRowView.Row.RowState == DataRowState.Detached || dataRowView.Row.RowState == DataRowState.Deleted)
            {
                return false ;
            }

            // DRMProperty is stored as Int64 and cast to EMediaProperty. Non-DRM files are never
            // checked and return false. For DRM files, expired means no license exists for the
            // path, and the result is also written to IsLicenseExpired so the row shows it.
            EMediaProperty mediaProp = (EMediaProperty)dataRowView.Row.Field<Int64>("DRMProperty");

            bool isLicenseExpired = false;
            if (mediaProp != EMediaProperty.MP_NON_DRM)
            {
                isLicenseExpired = !DRMManager.IsLicenseExist(dataRowView.Row.Field<string>("FilePath"));
                SetDataRowValue(dataRowView, "IsLicenseExpired", isLicenseExpired);
            }

            return isLicenseExpired;
        }

        /// <summary>
        /// After items are added from outside, it flags a search refresh, rebuilds the default view
        /// and group table, and requests a re-sort. In thumbnail view it reruns the group selection
        /// handler so the item list follows the rebuilt groups.
        /// </summary>
        private void MyContentsDB_ExternalAddItemsCompleted()
        {
            PluginSearchTextChanged = true;
            this.RefreshDefaultView();

            SetProfitMusicGroupTable();
            this.Sortupdate = true;

            if (this.MusicListView == MusicListView.Thumbnail)
                this.OnThumbnailViewItemsSelectionChanged();
        }

        #endregion

        #region Play
        /// <summary>
        /// Returns false without playing when there is no provider, the row is null, deleted or
        /// detached, or its index lies outside FirstIndex..LastIndex. It registers the
        /// move-to-playing menu command and makes sure the player uses this provider before PlayAt.
        /// </summary>
        private Boolean Play(DataRowView data)
        {
            if (PlayListProvider == null || data == null || data.Row.RowState == DataRowState.Deleted || data.Row.RowState == DataRowState.Detached)
            {
                return false;
            }

            this.Plugin.PluginHost.MainMenu.SetMenuCommand(Res.MNU_View, Res.MNU_MoveToPlayingMusic, MovePlayingItemCommand);

            if (Player.PlayListProvider != PlayListProvider)
                Player.PlayListProvider = PlayListProvider;

                        
            Int32 index = PlayListProvider.GetIndexOf(data);
            // int.Parse runs before the range check, so a non-numeric Equalizer value throws even
            // for a row that would not be played.
            int EqualizerType = int.Parse(data["Equalizer"].ToString());

            if (PlayListProvider.FirstIndex <= index && index <= PlayListProvider.LastIndex)
            {
                bool result = Player.PlayAt(index, this.Plugin);
                // The DRM check runs whatever PlayAt returned, so IsLicenseExpired is refreshed
                // either way; its value is used only on failure.
                bool isDrmExpired = CheckDRMLicenseExpired(data);
                
                if (result == true)
                {
                    Player.SetMusicEqualizer(EqualizerType);
                    ShowDisplay(data);

                    // A start that reports zero total duration is treated as unplayable, and the
                    // source is cleared.
                    if (Player.Total == TimeSpan.FromMilliseconds(0))
                    {
                        Player.Source = null;
                    }
                }
                else
                {
                    if (isDrmExpired == true)// 로그인을 안하고 기간등(platinium 등) 만료됐다고 Method failed로 에러가 나면 실패 팝업 띄워줌. (No license & Extended License)
                    {
                        // Dispatcher.Invoke shows the message box synchronously on the plugin's
                        // dispatcher thread.
                        this.Plugin.Dispatcher.Invoke(new Action(() =>
                        {
                            KiesMessageBox.Show(Res.MSG_InvalidDRMFilePlay, Res.MNU_Notice);
                        }));
                    }

                    ResetPlayState();
                    Player.DisplayMessageMain = string.Empty;
                    Player.DisplayMessageSub = string.Empty;
                }

                // The play action is recorded after every in-range attempt, successful or not.
                this.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.PlayMusic, Path.GetExtension(Player.Source), true);
                return result;


            }
            return false;
        }
        #endregion

        #region CallBack

        /// <summary>
        /// Clears the duplicate-view flag before the base transfer logic runs.
        /// </summary>
        protected override bool Callback_TransferToPC(CallbackInfo info)
        {
            this.ShowDuplicated = false;

            return base.Callback_TransferToPC(info);
        }

        #endregion

        #region Music Manager
        /// <summary>
        /// Reattaches this view's provider when the player has no list, no current item or no play
        /// control, or when another plugin owns the player but is not playing. A list from another
        /// plugin that is still playing is left alone.
        /// </summary>
        public override void TaskProvider_Completed(ITaskProvider obj)
        {
            if (Player.PlayListProvider == null || string.IsNullOrEmpty(Player.PlayListProvider.Current) || Player.CurrentPlayControl == null
                || (this.Plugin != Player.OwnerPlugin && Player.IsPlaying == false))
            {
                Player.PlayListProvider = PlayListProvider;
            }

            base.TaskProvider_Completed(obj);
        }

        /// <summary>
        /// Rebuilds the group table unless the Detail view is shown. If this plugin owns the
        /// player, it gives the player its provider again before the base completion runs.
        /// </summary>
        public override void DeleteItemsWorkerThreadCompleted(ActionResponse response)
        {
            if (this.MusicListView != MusicListView.Detail)
                SetProfitMusicGroupTable();

            if (Player.OwnerPlugin == this.Plugin)
            {
                Player.PlayListProvider = PlayListProvider;
            }
            base.DeleteItemsWorkerThreadCompleted(response);
            base.IsRefreshed = true;
            this.EndBatTest(response);
        }

        /// <summary>
        /// In Detail view with a live selected group row, its GroupName is saved in MusicgroupName
        /// before the base add runs. ShowDuplicated is cleared after the base add.
        /// </summary>
        public override void AddMediaItemsWorker(object addMediaItemsParameter)
        {
            //지우지 마세요: Thumbnail View에서 Add에 의한 갱신 후에 재생 상태 유지를 위함.
            if (this.MusicListView == MusicListView.Detail && this.MusicGroupSelectedItem != null)
            {
                DataRowView drv = this.MusicGroupSelectedItem as DataRowView;
                if (drv != null && drv.Row.RowState != DataRowState.Deleted && drv.Row.RowState != DataRowState.Detached)
                    this.MusicgroupName = drv.Row.Field<string>("GroupName");
            }

            base.AddMediaItemsWorker(addMediaItemsParameter);

            ShowDuplicated = false;
        }

        /// <summary>
        /// After the base deletion, Invoke waits while the dispatcher runs the block at ContextIdle
        /// priority. When duplicates are shown, ItemsTable ends up as the freshly computed
        /// duplicate table.
        /// </summary>
        public override void DeleteItemsWorker(object deleteItemsParameter)
        {
            base.DeleteItemsWorker(deleteItemsParameter);

            base.Plugin.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                // 중복 체크 상태에서 중복 삭제 후 UI를 복구
                if (ShowDuplicated)
                {
                    this.ItemsTable = this.MyContentsDB.ContentsDataTable;
                    this.ItemsTable = this.MyContentsDB.GetDuplicateItemsTable();
                }
            }));
        }
        
        /// <summary>
        /// When nothing is playing, album mode is off and this plugin is current, the selected file
        /// becomes the player's source without being played. IsEmptyPlaceSelected is true exactly
        /// when an item is selected.
        /// </summary>
        public override void OnItemSelectionChanged()
        {
            if (SelectedItem != null && Player.IsPlaying == false && _isAlbumPlayMode == false)
            {
                if (this.Plugin.PluginHost.PluginTree.CurrentPlugin == this.Plugin)
                    Player.Source = GetFilePath(SelectedItem as DataRowView);
            }

            IsEmptyPlaceSelected = SelectedItem == null ? false : true;

            base.OnItemSelectionChanged();
        }
        #endregion

        /// <summary>
        /// Saves the player's current item before the base delete. If the deleted file was loaded
        /// while this plugin is current, the player is closed and then loaded with whatever its
        /// playlist now reports as current. It returns true whatever the base call returned.
        /// </summary>
        public override bool DelMediaFile(string filePath)
        {
            string strPrePlayFile = Player.PlayListProvider != null ? Player.PlayListProvider.Current : null;

            base.DelMediaFile(filePath);

            if (this.Plugin.PluginHost.PluginTree.CurrentPlugin == this.Plugin && Player.Source == filePath)
            {
                Player.Close();
                Player.Source = null;
                if (Player.PlayListProvider != null)
                    Player.Source = Player.PlayListProvider.Current;
            }

            string strAftPlayFile = Player.PlayListProvider != null ? Player.PlayListProvider.Current : null;
            // If the current item changed across the delete, CurrentIndex on this view's provider
            // goes back by one, for example from 3 to 2.
            if (strPrePlayFile != strAftPlayFile)
            {
                PlayListProvider.CurrentIndex -= 1;
            }

            return true;
        }

    }
}
