/*
 * Backs the music list's playback and tag-editing actions. Every playback path builds a new
 * MusicPlaylistProvider over a view of ItemsTable (or over the selection), stores it in
 * _playListProvider, hands the PlayListProvider property to Player, and then calls Play on one
 * row. The automated-test entry points report each outcome through EndBatTest with a BATErrorCode.
 * Multi-item tag edits run in a fixed order: InitTaskProvider registers the progress task, a
 * background thread rewrites each file's tags and then its row, and the thread's finally block
 * completes the task on the dispatcher. The abort handler stops that thread through both
 * Thread.Abort and the _isMusicInfoUpdateCancel flag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Collections.Generic;
using Kies.MVVM;
using Kies.Interface.Database;
using Kies.Interface.MainUI;
using System.Windows.Input;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.UI.Dialogs;
using Kies.UI.Util;
using System.Windows.Threading;
using Kies.Interface.Multimedia.Metadata;
using System.Threading;
using System.Linq;
using System.Windows.Controls.Primitives;
using Kies.Locale.Resources;
using Kies.Interface.Multimedia;
using Kies.Plugin.ContentsManagerLib;
using System.Windows.Controls;
using Kies.Interface.Framework;
using System.Data;
using MusicListView = Kies.Plugin.MusicManager.Converters.MusicStateContextConverter.MusicListView;

namespace Kies.Plugin.MusicManager
{
    public partial class MusicManagerVM : ContentsManagerBaseVM, IRichInfoArea
    {
        #region override Methods

        /// <summary>
        /// After the base class handles the aborted scan, the group table is rebuilt for every view
        /// except the plain list, so the grouped views are regenerated from the rows that now
        /// exist.
        /// </summary>
        public override void progressScanTaskProvider_Aborted(ITaskProvider obj)
        {
            base.progressScanTaskProvider_Aborted(obj);

            if (MusicListView != MusicListView.List)
            {
                SetProfitMusicGroupTable();
            }
        }

        /// <summary>
        /// Runs once per lyrics-removal reply. It advances the shared counter, reports an integer
        /// percentage, and releases the waiting batch loop through _RemoveLyricsResetEvent.
        /// Multiplying before dividing keeps the precision: for 3 of 8 files, 3 * 100 / 8 gives 37.
        /// A successful removal writes HasLyrics = !result, which is false. The row keeps its flag
        /// when the removal fails.
        /// </summary>
        void _lyricsCommunicator_RequestLyricsRemoveCompleted(LyricsParameter response, bool result)
        {
            _currentIndex++;
            _RemoveLyricTaskProvider.Current = ((_currentIndex) * 100) / _totalCount;
            if (result)
            {
                SetDataRowValue(response.FilePath, "HasLyrics", !result);
            }

            Console.WriteLine("Current:{0:d},Total:{1:d},Percent:{2:d},FilePath:{3}", _currentIndex, _totalCount, _RemoveLyricTaskProvider.Current, response.FilePath);
            // With a one-item batch, the reply pauses 500 ms before signalling. A failed reply
            // still signals, so the waiting loop always moves on.
            if (_totalCount == 1)
            {
                Thread.Sleep(500);
            }

            _RemoveLyricsResetEvent.Set();


        }
        /// <summary>
        /// Plays the group (album, artist, etc.) that the selection points at. It copies the list's
        /// row filter into a view of ItemsTable and sorts it by the grouping column. From one end
        /// of the group selection it takes the group that sorts first, and uses FindRows to get
        /// that group's first track. When the album row is already playing or paused, the call
        /// toggles pause or resume instead of restarting.
        /// </summary>
        void PlayAlbumPlaylist(DataRowView albumItem)
        {

            if (albumItem == null)
            {
                return;
            }

            if (MusicGroupSelectedItems.Count <= 0)
            {
                return;
            }

            DataView needPlayItemLook;
            needPlayItemLook = ItemsTable.AsDataView();
            needPlayItemLook.RowFilter = this.ItemsTable.DefaultView.RowFilter;

            // The sort key is the name of the current MusicGroupType enum member, used as a column
            // name. A member named X sorts by column "X", or by "X DESC" when SortType is
            // descending. FindRows below needs this Sort to be set.
            needPlayItemLook.Sort = Enum.GetName(this.MusicGroupType.GetType(), this.MusicGroupType);
            if (this.SortType == ListSortDirection.Descending)
            {
                needPlayItemLook.Sort = needPlayItemLook.Sort + " DESC";
            }
            DataRowView firstPlayItem = null;
            if (needPlayItemLook.Count > 0)
            {
                // With one selected group, index 0 is used. With several, only the first and last
                // selected rows are compared.
                int selectedIndex = 0;
                if (MusicGroupSelectedItems.Count > 1)
                {
                    // Reading a field of a Deleted row throws, and a Detached row has left the
                    // table. If either end of the selection is in one of those states, nothing is
                    // played.
                    if (((DataRowView)MusicGroupSelectedItems[0]).Row.RowState == DataRowState.Deleted || ((DataRowView)MusicGroupSelectedItems[0]).Row.RowState == DataRowState.Detached || ((DataRowView)MusicGroupSelectedItems[MusicGroupSelectedItems.Count - 1]).Row.RowState == DataRowState.Deleted || ((DataRowView)MusicGroupSelectedItems[MusicGroupSelectedItems.Count - 1]).Row.RowState == DataRowState.Detached)
                    {
                        return;
                    }

                    // Picks the end of the selection that sorts first in the current direction.
                    // For the selection ["B", "A"], the comparison is >= 0. Ascending then picks
                    // the last index ("A"), and descending picks index 0 ("B"). For ["A", "B"],
                    // the choice is reversed.
                    if (String.Compare(((DataRowView)MusicGroupSelectedItems[0]).Row["GroupName"].ToString(), ((DataRowView)MusicGroupSelectedItems[MusicGroupSelectedItems.Count - 1]).Row["GroupName"].ToString()) >= 0)
                    {
                        if (this.SortType == ListSortDirection.Descending)
                        {
                            selectedIndex = 0;
                        }
                        else
                        {
                            selectedIndex = MusicGroupSelectedItems.Count - 1;
                        }
                    }
                    else
                    {
                        if (this.SortType == ListSortDirection.Descending)
                        {
                            selectedIndex = MusicGroupSelectedItems.Count - 1;
                        }
                        else
                        {
                            selectedIndex = 0;
                        }
                    }
                }

                string filterToUsed = ((DataRowView)MusicGroupSelectedItems[selectedIndex]).Row["GroupName"].ToString();
                // FindRows matches the group name against the sort column. In the sorted view, the
                // first match is the group's first track. With no match, firstPlayItem stays null
                // and nothing plays, although a playlist is still installed.
                DataRowView[] selectedItems = needPlayItemLook.FindRows(filterToUsed);
                if (selectedItems.Length > 0)
                {
                    firstPlayItem = selectedItems[0];
                }
            }

            bool FileExsit = false;
            if (firstPlayItem != null)
            {
                if (firstPlayItem.Row.RowState == DataRowState.Detached || firstPlayItem.Row.RowState == DataRowState.Deleted)
                    return;

                string path = firstPlayItem.Row.Field<string>("FilePath");
                string errorPath = null;
                // FileExsit is computed from the original first track. When errorPath comes back
                // filled, the loop below replaces firstPlayItem with the row whose FilePath equals
                // errorPath. If no row matches, firstPlayItem becomes null and the play step is
                // skipped.
                FileExsit = CheckFileExist(path, true, out errorPath);

                if (!String.IsNullOrEmpty(errorPath))
                {
                    //파일이 없고, repath 이후 파일이 있는경우
                    firstPlayItem = null;
                    foreach (DataRowView dataRowView in ItemsTable.DefaultView)
                    {
                        // A failing row is logged and skipped, so one bad row does not stop the
                        // search.
                        try
                        {
                            if (dataRowView.Row.RowState == DataRowState.Deleted || dataRowView.Row.RowState == DataRowState.Detached)
                                continue;
                            if (dataRowView.Row["FilePath"].ToString() == errorPath)
                            {
                                firstPlayItem = dataRowView;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                        }


                    }
                }

                _playListProvider = null;
                // The playlist is always the whole sorted and filtered view, not only the selected
                // group. It is installed on Player even when the file check fails and playback
                // never starts.
                _playListProvider = new MusicPlaylistProvider(needPlayItemLook, true);
                Player.PlayListProvider = PlayListProvider;

                // add the playmode switching process.                 
                {
                    if (FileExsit && firstPlayItem != null)
                    {
                        // albumItem is checked again before its PlayState field is read, because
                        // Field throws on a deleted row.
                        if (albumItem == null || albumItem.Row.RowState == DataRowState.Deleted || albumItem.Row.RowState == DataRowState.Detached)
                            return;

                        // PlayState is stored as Int64 and cast through int to the enum. Play
                        // pauses the player, Pause resumes it, and any other state starts a fresh
                        // play from firstPlayItem.
                        PlayStates playstate = (PlayStates)(int)albumItem.Row.Field<Int64>("PlayState");
                        if (playstate == PlayStates.Play)
                            Player.Pause();
                        else if (playstate == PlayStates.Pause)
                            Player.Play();
                        else
                        {
                            Play(firstPlayItem);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Each call adds another set of handlers to Player. Calling it twice makes every event run
        /// its handler twice.
        /// </summary>
        void InitializePlayList()
        {
            Player.Played += new Action<IMediaPlayControl>(Player_Played);
            Player.NextItemPlayed += new Action<IPlayListControl, string>(PlayList_NextItemPlayed);
            Player.PrevItemPlayed += new Action<IPlayListControl, string>(PlayList_PrevItemPlayed);
            Player.SpecificItemPlayed += new Action<IPlayListControl, int, string>(Player_SpecificItemPlayed);
            Player.Paused += new Action<IMediaPlayControl>(Player_Paused);
            Player.Stopped += new Action<IMediaPlayControl>(Player_Stopped);
            Player.Failed += new Action<IMediaPlayControl, Exception>(Player_Failed);
            Player.Ended += new Action<IMediaPlayControl>(Player_Ended);
            Player.RepeatTypeChanged += new Action<IPlayerControl, RepeatTypeEnum>(Player_RepeatTypeChanged);
        }

        /// <summary>
        /// A stop by a player that another plugin owns leaves this list's play markers as they are.
        /// Only a stop while this plugin owns the player clears them.
        /// </summary>
        void Player_Stopped(IMediaPlayControl obj)
        {
            if (Player.OwnerPlugin == Plugin)
            {
                ResetPlayState();
            }

        }

        #endregion

        #region batPlay~

        /// <summary>
        /// Test hook that plays a track and reports the outcome. An empty or null filePath selects
        /// the first row of DefaultView. Otherwise the row with that FilePath is selected. Every
        /// exit calls EndBatTest exactly once, with one of four codes.
        /// </summary>
        public void BATMusicPlay(string filePath, ActionResponse response)
        {
            if ((ItemsTable == null) || (ItemsTable.Rows.Count == 0))
            {
                response.Parameter.ErrorCode = BATErrorCode.PreConditionSettingFailed;
                EndBatTest(response);
                return;

            }

            DataRowView playItem = null;

            if (string.IsNullOrEmpty(filePath))
            {
                playItem = ItemsTable.DefaultView[0];
            }
            else
            {
                // The loop does not break, so when several rows share the same FilePath, the last
                // one found is used.
                foreach (DataRow dataRow in ItemsTable.Rows)
                {
                    if (dataRow["FilePath"].ToString() == filePath)
                    {
                        // The row's position in Rows is used as the index into DefaultView.
                        playItem = ItemsTable.DefaultView[ItemsTable.Rows.IndexOf(dataRow)];
                    }
                }
            }

            if (playItem == null)
            {
                response.Parameter.ErrorCode = BATErrorCode.PreConditionSettingFailed;
                EndBatTest(response);
                return;
            }

            // The test reports AlreadyPlaying and does nothing when the player is busy, so a
            // running track is never replaced.
            if (Player.IsPlaying)
            {
                response.Parameter.ErrorCode = BATErrorCode.AlreadyPlaying;
                EndBatTest(response);
                return;
            }
            _playListProvider = new MusicPlaylistProvider(ItemsTable.DefaultView);
            Player.PlayListProvider = PlayListProvider;
            // Invoke blocks until Play has run on the UI thread, so the hook can be called from
            // another thread. None is reported once Play has been called, whatever Play itself
            // then does.
            Application.Current.Dispatcher.Invoke(new Action(() => { Play(playItem); }));

            response.Parameter.ErrorCode = BATErrorCode.None;
            EndBatTest(response);
        }

        /// <summary>
        /// Test hook that builds its own response. It reports AlreadyStopped when nothing is
        /// playing. Otherwise it stops the player and clears both display lines before reporting
        /// None.
        /// </summary>
        public void BATMusicStop()
        {
            ActionResponse response = new ActionResponse();
            if (!Player.IsPlaying)
            {
                response.Parameter.ErrorCode = BATErrorCode.AlreadyStopped;
                EndBatTest(response);
                return;
            }

            Player.Stop();
            Player.DisplayMessageMain = string.Empty;
            Player.DisplayMessageSub = string.Empty;
            response.Parameter.ErrorCode = BATErrorCode.None;
            EndBatTest(response);
        }
        #endregion

        /// <summary>
        /// Does its work only once after each completed add. The flag is cleared at the end of the
        /// call, before the queued check has run.
        /// </summary>
        public void RefreshPlayList()
        {
            if (_isAddComplete)
            {
                // 음악 PlayList를 다시 만들어주는 곳은
                // Player의 PlayListProvider가 null이 아니고, CurrentPlayControl이 있고, 
                // 이 음악 중이고, 음악 플레이어 컨트롤의 PlayListProvider는 null이면
                // 가수 or 장르 탭에서 플레이 리스트를 재생하면서 Player의 PlayListProvider는 바뀌었지만
                // 일반 음악 리스트는 PlayListProvider가 세팅되지 않은 경우이다.
                // 그러므로 DB를 바라보는 기본 PlayListProvider를 Player 컨트롤에 재 설정해 준다.
                if (Player != null)
                {
                    // The check is queued at ContextIdle priority, so it runs after the pending UI
                    // work has finished rather than inside this call.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(
                    () =>
                         {
                             // The list's playlist is rebuilt when the player has no provider or
                             // no current item, when it has no current play control, or when
                             // another plugin owns it.
                             if (Player.PlayListProvider == null ||
                                 String.IsNullOrEmpty(Player.PlayListProvider.Current) ||
                                 Player.CurrentPlayControl == null ||
                                 Plugin != Player.OwnerPlugin)
                             {
                                 if (ItemsTable != null)
                                 {
                                     _playListProvider = new MusicPlaylistProvider(ItemsTable.DefaultView);
                                 }
                                 // The player's provider is replaced only when the player is idle,
                                 // or when it is playing from an empty playlist (Total == 0). A
                                 // track that is playing from a filled playlist keeps that
                                 // playlist, and only the local provider is refreshed.
                                 if ((!Player.IsPlaying) ||
                                     (Player.IsPlaying && Player.PlayListProvider != null && Player.PlayListProvider.Total == 0))
                                 {
                                     Player.PlayListProvider = PlayListProvider;
                                 }
                             }
                         }));
                }
                _isAddComplete = false;
            }
        }

        /// <summary>
        /// Unconditionally rebuilds the provider from the current DefaultView and hands it to the
        /// player. ItemsTable must be non-null here, because no check guards it.
        /// </summary>
        public void RefreshPlayerPlaylistProvider()
        {
            if (Player != null)
            {
                _playListProvider = new MusicPlaylistProvider(ItemsTable.DefaultView);
                Player.PlayListProvider = PlayListProvider;
            }

        }

        /// <summary>
        /// The music list's visibility is always the opposite of the add-files panel's. Visible
        /// collapses the list, and Collapsed or Hidden shows it.
        /// </summary>
        public override System.Windows.Visibility AddFilesViewVisibility
        {
            get
            {
                return base.AddFilesViewVisibility;
            }
            set
            {
                base.AddFilesViewVisibility = value;

                if (AddFilesViewVisibility == System.Windows.Visibility.Visible)
                {
                    MusicListViewVisibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    MusicListViewVisibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// After the base stores the value, the delete and send-to-device availability flags are
        /// recomputed from the new selection. Only then is the change announced, so listeners see
        /// flags that are already up to date.
        /// </summary>
        public override object SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }
            set
            {
                base.SelectedItem = value;
                IsExistDeleteTargetItems = base.DeleteCommand_CanExecute(null);
                IsExistTransferDeviceTargetItems = TransferToDeviceMenuMouseDownCommand_CanExecute(null);
                OnPropertyChanged("SelectedItem");
            }
        }




        /// <summary>
        /// The playlist scope depends on the view. Thumbnail view plays only the selected items,
        /// and the other views play the whole filtered list. The provider is replaced before the
        /// file check, so it changes even when playback is refused.
        /// </summary>
        public override void OpenCommand_Execute(object sender)
        {
            if (MusicListView == MusicListView.Thumbnail)//썸네일 뷰 인경우
            {
                if (SelectedItems != null && SelectedItems.Count > 0)
                {
                    _playListProvider = new MusicPlaylistProvider(SelectedItems);
                    Player.PlayListProvider = PlayListProvider;
                }
            }
            else
            {
                if (ItemsTable != null && ItemsTable.DefaultView != null)
                {
                    _playListProvider = new MusicPlaylistProvider(ItemsTable.DefaultView);
                    Player.PlayListProvider = PlayListProvider;
                }
            }


            if (SelectedItem != null)
            {
                DataRowView item = SelectedItem as DataRowView;
                if (item != null)
                {
                    if (item.Row != null)
                    {
                        string filePath = item.Row.Field<string>("FilePath");
                        bool isExist = CheckFileExist(filePath, true);

                        if (!isExist)
                            return;

                        // If the selected file is already the player's source, Play is called
                        // without resetting the state, so a paused track resumes where it stopped.
                        // Any other file resets the play markers first and then starts.
                        if (filePath == Player.Source)
                        {
                            Player.Play();
                            return;
                        }

                        ResetPlayState();
                        Play(SelectedItem as DataRowView);
                    }
                }
            }

        }

        /// <summary>
        /// With one selected item, the file is registered in MyContentsDB and the detail dialog
        /// opens. A confirmed edit saves the table, rebuilds the grouping outside list view, and
        /// marks the player for refresh.
        /// </summary>
        public override void ViewPropertiesCommand_Execute(object sender)
        {
            if (SelectedItems != null)
            {
                if (SelectedItems.Count == 1)
                {
                    DataRowView item = SelectedItems[0] as DataRowView;
                    bool isExist = CheckFileExist(GetFilePath(item), true);
                    if (!isExist)
                        return;

                    MyContentsDB.AddItem(item["FilePath"].ToString());

                    MusicRegistrationInfo registrationInfo = new MusicRegistrationInfo();
                    registrationInfo.DataContext = new MusicRegistrationInfoVM(Plugin.PluginHost, item, this);

                    KiesPopupFrame.Show(Application.Current.MainWindow, registrationInfo, Res.MNU_FileInfo);

                    if (registrationInfo.DialogResult)//수정한 경우
                    {
                        MyContentsDB.UpdateTable();

                        //그룹화 리스트 갱신
                        if (MusicListView != MusicListView.List)
                        {
                            // Setting PluginSearchTextChanged before the rebuild makes
                            // SetProfitMusicGroupTable rebuild the groups from the edited rows.
                            PluginSearchTextChanged = true;
                            SetProfitMusicGroupTable();
                        }

                        Plugin.PluginHost.Player.IsRefresh = true;
                    }
                }
                else if (SelectedItems.Count > 1)
                {
                    //선택한 0번째 이전에 몇개의 파일이 눈에 보이지 않아 감춰졌을까를 알아보기 위한 코드.
                    bool isFirstExist = CheckFileExist(GetFilePath(SelectedItems[0] as DataRowView), true);
                    foreach (DataRowView item in SelectedItems)
                    {
                        //아무 행동없이 비활성화된 파일을 찾아내 보이지 않게함.
                        CheckFileExist(GetFilePath(item));
                    }

                    // Only the first selected file decides whether the dialog opens. The other
                    // missing files have already been checked by the loop.
                    if (!isFirstExist)
                        return;

                    Popup.MultiSelectedRegistrationInfo registrationInfo = new Popup.MultiSelectedRegistrationInfo();
                    Popup.MultiSelectedRegistrationInfoVM multiSelRiVM = new Popup.MultiSelectedRegistrationInfoVM(Plugin.PluginHost);
                    // Each field of the multi-edit dialog starts with the value that all selected
                    // rows share. When the rows differ, a text field starts empty and the album
                    // art starts null.
                    multiSelRiVM.AlbumArt = GetSameAlbumArt(SelectedItems);
                    multiSelRiVM.Artist = GetSameItem(SelectedItems, "Artist");
                    multiSelRiVM.AlbumArtist = GetSameItem(SelectedItems, "AlbumArtist");
                    multiSelRiVM.Album = GetSameItem(SelectedItems, "Album");
                    multiSelRiVM.Composer = GetSameItem(SelectedItems, "Composer");
                    multiSelRiVM.DateReleased = GetSameItem(SelectedItems, "DateReleased");
                    multiSelRiVM.Genre = GetSameItem(SelectedItems, "Genre");
                    multiSelRiVM.IsEditable = IsEditableRegistrationInfo(SelectedItems);
                    registrationInfo.DataContext = multiSelRiVM;
                    KiesPopupFrame.Show(Application.Current.MainWindow, registrationInfo, Res.MNU_FileInfo);

                    if (registrationInfo.DialogResult && multiSelRiVM.IsEditable)
                    {
                        // The task provider must exist before the thread starts, because the
                        // thread writes _taskProvider.Current and calls Complete on it.
                        InitTaskProvider(Res.MSG_MusicInfoUpdate);

                        _musicRegistrationInfoUpdateThread = new Thread(
                            new ParameterizedThreadStart(UpdateRegistrationInfosThread));

                        // The worker runs in a single-threaded apartment. As a background thread,
                        // it does not keep the process alive on exit.
                        _musicRegistrationInfoUpdateThread.SetApartmentState(ApartmentState.STA);
                        _musicRegistrationInfoUpdateThread.IsBackground = true;
                        _musicRegistrationInfoUpdateThread.Start(registrationInfo.DataContext);
                    }
                }
            }
        }
        /// <summary>
        /// Worker for multi-item tag edits. It walks the live SelectedItems list and updates only
        /// files whose tags can be written. Progress counts only updated items against the full
        /// selection count. With 4 selected items of which 3 are writable, progress reaches 25, 50
        /// and 75.
        /// </summary>
        private void UpdateRegistrationInfosThread(object msriViewModel)
        {
            IsThreadAlive = true;
            try
            {
                Popup.MultiSelectedRegistrationInfoVM msriVM = msriViewModel as Popup.MultiSelectedRegistrationInfoVM;
                _isMusicInfoUpdateCancel = false;
                int current = 0;
                int total = SelectedItems.Count;
                foreach (DataRowView item in SelectedItems)
                {
                    // The cancel flag is checked before each item. Returning here still runs the
                    // finally block, so the UI is restored after a cancel too.
                    if (_isMusicInfoUpdateCancel)
                        return;

                    if (IsUpdatableMetadata(item))
                    {
                        var result = UpdateRegistrationInfo(item, msriVM);
                        Plugin.KiesLogger.Log(string.Format("UpdateRegistrationInfosThread() - {0}, FilePath={1}", result.ToString(), item["FilePath"].ToString()));
                        current++;
                        _taskProvider.Current = (((int)current) * 100) / total;
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            finally
            {
                // Group rebuild, task completion and flag updates all run on the UI dispatcher,
                // because they touch bound state. Invoke waits for them before the thread exits.
                Plugin.Dispatcher.Invoke(new Action(() =>
                {
                    if (MusicListView != MusicListView.List)
                    {
                        SetProfitMusicGroupTable();
                    }

                    _taskProvider.Complete();
                    IsThreadAlive = false;
                    IsNeedListViewRefresh = true;
                }));
            }
        }

        /// <summary>
        /// When a row's genre changes to one that does not allow mood analysis, its IsMoodAnalyzed
        /// flag is cleared. TryParse leaves the value false for text it cannot parse, so no write
        /// is made in that case.
        /// </summary>
        private void ResetMoodFlagIfNeeded(DataRowView item, string genre)
        {
            if (!Plugin.PluginHost.MetadataManager.GenreManager.IsMoodAnalysisAvaiableGenre(genre))
            {
                bool isMoodAnalyzedOrg = false;
                bool.TryParse(item["IsMoodAnalyzed"].ToString(), out isMoodAnalyzedOrg);
                if (isMoodAnalyzedOrg)
                    SetDataRowValue(item, "IsMoodAnalyzed", false);
            }
        }

        /// <summary>
        /// Writes the tags into the file first. Only when that succeeds are the same flagged fields
        /// copied into the row and the table saved. The result is that of the database save, and a
        /// failed file write leaves the row unchanged.
        /// </summary>
        private bool UpdateRegistrationInfo(DataRowView item, Popup.MultiSelectedRegistrationInfoVM msriVM)
        {
            bool result = UpdateMetadata(item["FilePath"].ToString(), msriVM);

            if (result)
            {
                if (msriVM.IsArtist)
                {
                    item["Artist"] = msriVM.Artist;
                }

                if (msriVM.IsAlbumArtist)
                {
                    item["AlbumArtist"] = msriVM.AlbumArtist;
                }

                if (msriVM.IsAlbum)
                {
                    item["Album"] = msriVM.Album;
                }

                if (msriVM.IsComposer)
                {
                    item["Composer"] = msriVM.Composer;
                }

                if (msriVM.IsDateReleased)
                {
                    // The row receives the DateReleased text as typed. The file's Year changes
                    // only when that text parses as an integer.
                    item["DateReleased"] = msriVM.DateReleased;
                }

                if (msriVM.IsGenre)
                {
                    item["Genre"] = msriVM.Genre;
                    ResetMoodFlagIfNeeded(item, msriVM.Genre);
                }

                if (msriVM.IsAlbumArt)
                {
                    item["AlbumArt"] = msriVM.AlbumArt;
                }
                return MyContentsDB.UpdateTable();
            }

            return false;
        }

        /// <summary>
        /// Only MP3, M4A and M4V files have their tags rewritten. Any other type returns true
        /// without touching the file. A failed read, a null metadata object or any exception gives
        /// false.
        /// </summary>
        private bool UpdateMetadata(string filePath, Popup.MultiSelectedRegistrationInfoVM multiSelectedRegistrationInfoVM)
        {
            try
            {
                AudioMetadata metadata = null;
                EMediaType type = Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(filePath);
                switch (type)
                {
                    case EMediaType.MT_AUDIO_MP3:
                    case EMediaType.MT_AUDIO_M4A:
                    case EMediaType.MT_VIDEO_M4V:
                        break;
                    default:
                        return true;
                }

                bool result = Plugin.PluginHost.MetadataManager.GetAudioMetadata(filePath, out metadata);

                if (metadata == null || !result)
                {
                    return false;
                }

                if (multiSelectedRegistrationInfoVM.IsAlbum)
                {
                    metadata.Album = multiSelectedRegistrationInfoVM.Album;
                }

                if (multiSelectedRegistrationInfoVM.IsArtist)
                {
                    metadata.Artist = multiSelectedRegistrationInfoVM.Artist;
                }

                if (multiSelectedRegistrationInfoVM.IsAlbumArtist)
                {
                    metadata.AlbumArtist = multiSelectedRegistrationInfoVM.AlbumArtist;
                }

                if (multiSelectedRegistrationInfoVM.IsGenre)
                {
                    metadata.Genre = multiSelectedRegistrationInfoVM.Genre;
                }

                if (multiSelectedRegistrationInfoVM.IsComposer)
                {
                    metadata.Composer = multiSelectedRegistrationInfoVM.Composer;
                }

                Int32 year = 0;
                // "2010" sets Year to 2010. Non-numeric text leaves the file's Year as it was
                // read.
                if (multiSelectedRegistrationInfoVM.IsDateReleased && Int32.TryParse(multiSelectedRegistrationInfoVM.DateReleased, out year))
                {
                    metadata.Year = year;
                }

                byte[] albumArt = multiSelectedRegistrationInfoVM.AlbumArt;
                if (multiSelectedRegistrationInfoVM.IsAlbumArt)
                {
                    metadata.AlbumArt = albumArt;
                }

                // The IsAlbumArt flag is also passed to SetMetadata, so album art is handled only
                // when it was chosen for editing.
                return Plugin.PluginHost.MetadataManager.SetMetadata(filePath, metadata, false, multiSelectedRegistrationInfoVM.IsAlbumArt);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True as soon as one item is writable. An empty list gives false.
        /// </summary>
        private bool IsEditableRegistrationInfo(IList datas)
        {
            foreach (DataRowView item in datas)
            {
                if (IsUpdatableMetadata(item))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An item is writable only if its type is MP3, M4A or M4V and its DRMProperty is 0. The
        /// unboxing cast requires the column to hold an Int64. A DBNull or another numeric type
        /// throws InvalidCastException.
        /// </summary>
        private bool IsUpdatableMetadata(DataRowView data)
        {
            EMediaType type = Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(data["FilePath"].ToString());
            switch (type)
            {
                case EMediaType.MT_AUDIO_MP3:
                case EMediaType.MT_AUDIO_M4A:
                case EMediaType.MT_VIDEO_M4V:
                    break;
                default:
                    return false;
            }

            if ((long)data["DRMProperty"] == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the column value shared by every item, or an empty string as soon as one
        /// differs. The comparison is ordinal and case-sensitive, so "Rock" and "rock" give an
        /// empty string. The list must have at least one item, because index 0 is read
        /// unconditionally.
        /// </summary>
        private string GetSameItem(IList datas, string columnName)
        {
            string sameItem = (datas[0] as DataRowView)[columnName].ToString();

            for (int i = 1; i < datas.Count; i++)
            {
                if (!sameItem.Equals((datas[i] as DataRowView)[columnName].ToString()))
                {
                    return string.Empty;
                }
            }

            return sameItem;
        }

        /// <summary>
        /// Returns the first item's art only if every item holds art of the same length and the
        /// same bytes. A null or empty list, any missing art, or any difference gives null.
        /// </summary>
        private Byte[] GetSameAlbumArt(IList datas)
        {
            if (datas == null)
                return null;

            if (datas.Count == 0)
                return null;

            Byte[] sameItem = (datas[0] as DataRowView)["AlbumArt"] as Byte[];
            if (sameItem == null)
                return null;
            for (int i = 1; i < datas.Count; i++)
            {
                Byte[] compareItem = (datas[i] as DataRowView)["AlbumArt"] as Byte[];
                if (compareItem == null)
                {
                    return null;

                }
                if (sameItem.Length != compareItem.Length)
                {
                    return null;
                }
                if (!CompareByte(sameItem, compareItem))
                {
                    return null;
                }
            }

            return sameItem;
        }
        /// <summary>
        /// Advances i while the bytes match and succeeds when i reaches compareB.Length. For
        /// [1,2,3] and [1,2,4], the loop stops at i = 2, so the result is false. The caller checks
        /// the lengths first, which keeps both indexes in range.
        /// </summary>
        private Boolean CompareByte(Byte[] compareA, Byte[] compareB)
        {
            Boolean bReturn = false;

            int i = 0;
            for (; i < compareA.Length && compareA[i] == compareB[i]; i++) ;
            if (i == compareB.Length)
                bReturn = true;

            return bReturn;

        }

        /// <summary>
        /// Each call replaces _taskProvider with a new task, wires its completion and abort
        /// handlers, and registers it with the progress manager. Both handlers deregister the task
        /// and turn off the loading animation again.
        /// </summary>
        private void InitTaskProvider(string msg)
        {
            _taskProvider = new TaskProvider();
            _taskProvider.Aborted += new Action<ITaskProvider>(_taskProvider_Aborted);
            _taskProvider.Completed += new Action<ITaskProvider>(_taskProvider_Completed);

            _taskProvider.IsShowAbortButton = true;
            _taskProvider.Title = msg;
            Plugin.PluginHost.ProgressManager.RegisterTask(_taskProvider);

            ShowLoadingAnimation = true;
        }

        void _taskProvider_Completed(ITaskProvider obj)
        {
            _taskProvider.Title = Res.MSG_CompleteAssignMusicInfo;
            Plugin.PluginHost.ProgressManager.DeRegisterTask(_taskProvider);
            ShowLoadingAnimation = false;
        }

        /// <summary>
        /// The abort handler stops the worker in two ways: Abort interrupts it at once, and the
        /// flag makes it return if it checks again. The task's title then shows the cancellation
        /// message.
        /// </summary>
        void _taskProvider_Aborted(ITaskProvider obj)
        {
            _musicRegistrationInfoUpdateThread.Abort();
            _isMusicInfoUpdateCancel = true;
            _taskProvider.Title = Res.MSG_CancelAssignMusicInfo;
            Plugin.PluginHost.ProgressManager.DeRegisterTask(_taskProvider);
            ShowLoadingAnimation = false;
        }

        /// <summary>
        /// Switching to the list view also turns off the duplicate filter. Switching to the
        /// thumbnail view leaves that filter as it is.
        /// </summary>
        public override void ListViewCheckedCommand_Execute(object sender)
        {
            ShowDuplicated = false;
            MusicListView = MusicListView.List;
        }

        public override void ThumnailViewCheckedCommand_Execute(object sender)
        {
            MusicListView = MusicListView.Thumbnail;
        }

        /// <summary>
        /// Left double-clicks play the row under the pointer. Clicks on a column header, a
        /// checkbox, or the image or grid inside a checkbox's template are ignored. When the target
        /// has no row as its DataContext but is a TextBlock, the selected item is played instead.
        /// </summary>
        public override void DoubleClickCommand_Executed(object sender)
        {
            MouseButtonEventArgs args = sender as MouseButtonEventArgs;
            if (args != null && args.LeftButton == MouseButtonState.Pressed)
            {
                UIElement o = args.OriginalSource as UIElement;

                if (o != null)
                {
                    //그리드의 해더 부분인지 체크한다.
                    GridViewColumnHeader gridviewColumnHeader = VisualTreeSearch.FindByParentType(o, typeof(GridViewColumnHeader)) as GridViewColumnHeader;
                    if (gridviewColumnHeader != null)
                        return;

                    //체크를 시키는 부분이면 실행하지 않는다.
                    CheckBox checkBox = args.OriginalSource as CheckBox;
                    if (checkBox == null)
                    {
                        Image image = args.OriginalSource as Image;
                        if (image != null)
                            checkBox = image.TemplatedParent as CheckBox;

                        Grid grid = args.OriginalSource as Grid;
                        if(grid != null)
                            checkBox = grid.TemplatedParent as CheckBox;
                    }
                    if (checkBox != null)
                        return;
                }

                FrameworkElement fe = args.Device.Target as FrameworkElement;
                if (fe != null)
                {
                    DataRowView item = fe.DataContext as DataRowView;
                    if (item != null)
                    {
                        // The whole filtered list becomes the playlist before the file check. The
                        // provider is therefore replaced even when the file is missing and nothing
                        // plays.
                        _playListProvider = new MusicPlaylistProvider(ItemsTable.DefaultView);
                        Player.PlayListProvider = PlayListProvider;
                        if (item.Row != null)
                        {
                            string filePath = GetFilePath(item);

                            bool isExist = CheckFileExist(filePath, true);

                            if (!isExist)
                                return;
                        }

                        // Album play mode is turned off before the prompt, so a track started this
                        // way is treated as a single-track play.
                        _isAlbumPlayMode = false;
                        if (!AskAllShareMediaChangeNPlay(GetFilePath(item)))
                        {
                            return;
                        }
                        Play(item);
                    }
                    else if (fe is TextBlock && SelectedItem != null)
                    {
                        // Fallback for a text cell whose DataContext is not a row. The current
                        // selection supplies the track, and it goes through the same checks and
                        // the same prompt.
                        item = SelectedItem as DataRowView;

                        if (item != null)
                        {
                            if (item.Row != null)
                            {
                                string filePath = GetFilePath(item);

                                bool isExist = CheckFileExist(filePath, true);

                                if (!isExist)
                                    return;
                            }

                            _isAlbumPlayMode = false;
                            if (!AskAllShareMediaChangeNPlay(GetFilePath(item)))
                            {
                                return;
                            }
                            Play(item);
                        }
                    }
                }
            }
        }

        #region Pause command
        /// <summary>
        /// The command is created on first access and reused after that. Its predicate returns
        /// true, so it can always execute.
        /// </summary>
        public ICommand PauseCommand
        {
            get
            {
                if (_PauseCommand == null)
                    _PauseCommand = new RelayCommand(PauseCommand_Execute,
                                                     (object canexecute) =>
                                                     {
                                                         return true;
                                                     });

                return _PauseCommand;
            }
        }

        /// <summary>
        /// Pauses only when the selected file exists and is the file the player is playing. In
        /// every other case the call does nothing, even while another track plays.
        /// </summary>
        public void PauseCommand_Execute(object sender)
        {
            if (SelectedItem != null)
            {
                DataRowView item = SelectedItem as DataRowView;
                if (item != null)
                {
                    if (item.Row != null)
                    {
                        string filePath = item.Row.Field<string>("FilePath");
                        bool isExist = CheckFileExist(filePath, true);

                        if (!isExist)
                            return;

                        //같은위치의 곡이 아니면 일시 중지 효과를 적용시키면안되기 때문에,
                        if (filePath == Player.Source)
                        {

                            Player.Pause();
                        }
                    }


                }
            }

        }
        #endregion
    }
}
