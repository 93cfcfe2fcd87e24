/*
 * Drives the import of track and album info for a set of media rows: each row becomes a MusicFile
 * whose chosen TrackAlbumInfo is copied into the database row and, when IsUpdateFile is set, into
 * the file's tags. The move commands page through MusicFileList, and ConfirmCommand then handles
 * every file in one pass, counting successes, failures and ignored files before raising
 * MusicInfoUpdateCompleted. Start runs a background thread over the original rows under an
 * abortable progress task, pacing itself on _updateResetEvent, which Update sets. A separate
 * background loop keeps IsLoading true while ShowProgress is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Kies.Interface.Database;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia.Metadata;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.Popup
{
    public class ImportMusicInfoVM : ViewModelBase
    {
        /// <summary>
        /// Counts upward from 1 as UpdateMusicInfoThread takes each row, even though the rows are
        /// visited from last to first; it feeds the progress title and percentage.
        /// </summary>
        private int _currentMusicIndex;
        private int _totalMusicCount;
        /// <summary>
        /// Success, fail and ignore counts are only ever added to in this class, so they carry over
        /// between runs on the same instance. Both events receive them in the order total, success,
        /// fail, ignore.
        /// </summary>
        private int _successCount;
        private int _failCount;
        private int _ignoreCount;
        private bool _isLoading;

        private ObservableCollection<MusicFile> _musicFileList;
        private MusicFile _selectedMusicFile;
        private bool _IsEnableNextBtn;
        private bool _IsEnablePrevBtn;
        /// <summary>
        /// Loop flag for ForeverProgress; it is set true before each progress thread starts.
        /// </summary>
        private bool ShowProgress;
        public event Action<int, int, int, int> MusicInfoUpdateCompleted;
        public event Action<int, int, int, int> MusicInfoUpdateAborted;

        private IMusicDB MusicDB { get; set; }
        private AudioMetadata _audioMetaData;
        private IMediaDB _mediaDB;
        private IPlugin _plugin;
        private ITaskProvider _taskProvider;
        /// <summary>
        /// Private copy of the rows handed to the constructor; UpdateMusicInfoThread reads it and
        /// clears it when it finishes or is cancelled.
        /// </summary>
        private IList _datas;
        /// <summary>
        /// Shared wait handle: UpdateMusicInfoThread waits on it up to 30 s per row,
        /// ForeverProgress up to 500 ms per pass, and Update sets it once a file has been handled.
        /// </summary>
        private AutoResetEvent _updateResetEvent;
        private MusicFile _currentMusicFile;
        private bool _isCancel;
        private Thread updateThread;
        public bool IsAutoUpdate { get; set; }
        public bool IsUpdateFile { get; set; }

        /// <summary>
        /// One-based position of SelectedMusicFile in MusicFileList, so item n sits at list index n
        /// - 1.
        /// </summary>
        private int _currentMusicFileIndex = 1;
        public int CurrentMusicFileIndex
        {
            get
            {
                return _currentMusicFileIndex;
            }

            // Both button states are computed from this index, so their notices are raised here
            // along with its own.
            set
            {
                _currentMusicFileIndex = value;
                OnPropertyChanged("CurrentMusicFileIndex");
                OnPropertyChanged("IsEnableNextBtn");
                OnPropertyChanged("IsEnablePrevBtn");
            }
        }

        public int TotalMusicFileCount
        {
            // Reads the backing field rather than the lazy MusicFileList getter, so the list must
            // already have been created.
            get
            {
                return _musicFileList.Count;
            }
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }

            set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        public ObservableCollection<MusicFile> MusicFileList
        {
            get
            {
                if (_musicFileList == null)
                    _musicFileList = new ObservableCollection<MusicFile>();

                return _musicFileList;
            }

            set
            {
                _musicFileList = value;
                OnPropertyChanged("MusicFileList");
            }
        }

        public MusicFile SelectedMusicFile
        {
            get
            {
                return _selectedMusicFile;
            }

            // A null value throws here because TrackList is read at once; a file with no candidate
            // tracks yet triggers RequestTrackInfo before the change notice.
            set
            {
                _selectedMusicFile = value;
                if (_selectedMusicFile.TrackList.Count == 0)
                {
                    RequestTrackInfo();
                }
                OnPropertyChanged("SelectedMusicFile");
            }
        }

        public bool IsEnableNextBtn
        {
            // True while another file follows the current one: with 3 files, index 2 gives 3 > 2,
            // true, and index 3 gives false.
            get
            {
                if (this.MusicFileList.Count > this.CurrentMusicFileIndex)
                    return true;
                else
                    return false;
            }

            // Setting it only raises the change notice; the getter always recomputes from the
            // count and the index.
            set
            {
                _IsEnableNextBtn = value;
                OnPropertyChanged("IsEnableNextBtn");
            }
        }

        public bool IsEnablePrevBtn
        {
            get
            {
                if (this.CurrentMusicFileIndex <= 1)
                    return false;
                else
                    return true;
            }

            set
            {
                _IsEnablePrevBtn = value;
                OnPropertyChanged("IsEnablePrevBtn");
            }
        }

        #region Init
        /// <summary>
        /// A null or empty list returns at once, leaving _datas, _plugin, _mediaDB and MusicDB
        /// unset. The foreach casts each item to DataRowView, so any other item type throws
        /// InvalidCastException.
        /// </summary>
        public ImportMusicInfoVM(IList datas, IPlugin plugin, IMediaDB mediaDB)
        {
            if (datas == null || datas.Count == 0)
                return;

            _mediaDB = mediaDB;
            _datas = new List<object>();
            foreach (DataRowView data in datas)
                _datas.Add(data);

            _plugin = plugin;
            this.MusicDB = plugin.PluginHost.MusicDB;
        }

        /// <summary>
        /// Builds one MusicFile per row and selects the first, with IsLoading true meanwhile; an
        /// empty list makes MusicFileList[0] throw ArgumentOutOfRangeException.
        /// </summary>
        private void InitMusicList(IList datas)
        {
            this.IsLoading = true;

            MusicFile musicFile;

            foreach (DataRowView data in datas)
            {
                musicFile = new MusicFile(data);
                MusicFileList.Add(musicFile);
            }

            OnPropertyChanged("TotalMusicFileCount");
            SelectedMusicFile = MusicFileList[0];
            this.IsLoading = false;
        }
        #endregion

        #region Stop
        private void Stop()
        {
            _taskProvider.Abort();
            _plugin.PluginHost.ProgressManager.DeRegisterTask(_taskProvider);
        }
        #endregion

        #region Move item
        /// <summary>
        /// The index only grows while it is below the count, and the selection is reassigned either
        /// way: with 3 files at index 3, the index stays 3 and MusicFileList[2] is selected again.
        /// </summary>
        public void MoveNextItem()
        {
            if (this.MusicFileList.Count > this.CurrentMusicFileIndex)
                this.CurrentMusicFileIndex++;

            SelectedMusicFile = MusicFileList[CurrentMusicFileIndex - 1];
        }

        /// <summary>
        /// Mirror of MoveNextItem: the index stops at 1, so at the first file MusicFileList[0] is
        /// simply reselected.
        /// </summary>
        public void MovePrevItem()
        {
            if (this.CurrentMusicFileIndex > 1)
                this.CurrentMusicFileIndex--;

            SelectedMusicFile = MusicFileList[CurrentMusicFileIndex - 1];
        }
        #endregion

        #region UpdateDB
        /// <summary>
        /// Copies the selected track's fields into the file's DataRowView, then commits through the
        /// media DB, whose UpdateTable result is returned. SelectedTrack must not be null.
        /// </summary>
        private bool UpdateDB(MusicFile musicFile)
        {
            musicFile.MusicData["Title"] = musicFile.SelectedTrack.TrackTitle;
            musicFile.MusicData["AlbumArt"] = musicFile.SelectedTrack.AlbumArt;
            musicFile.MusicData["Artist"] = musicFile.SelectedTrack.TrackArtist;
            musicFile.MusicData["AlbumArtist"] = musicFile.SelectedTrack.AlbumArtist;
            musicFile.MusicData["Album"] = musicFile.SelectedTrack.AlbumTitle;

            int TrackNoResult = 0;
            // Track and disc numbers are written only when they parse as integers, so "" or "3/12"
            // leaves the column's old value in place.
            if (int.TryParse(musicFile.SelectedTrack.TrackNo, out TrackNoResult))
            {
                musicFile.MusicData["TrackNo"] = TrackNoResult;
            }

            int DiscNoResult = 0;
            if (int.TryParse(musicFile.SelectedTrack.DiscNo, out DiscNoResult))
            {
                musicFile.MusicData["DiscNo"] = DiscNoResult;
            }

            musicFile.MusicData["AlbumID"] = musicFile.SelectedTrack.AlbumID;
            musicFile.MusicData["TrackID"] = musicFile.SelectedTrack.TrackID;

            // Only the year is kept, so "2009-05-01" stores 2009. A non-empty string that does not
            // parse leaves tDT at DateTime.MinValue, and year 1 is stored.
            if (!string.IsNullOrEmpty(musicFile.SelectedTrack.DateOfIssue))
            {
                DateTime tDT;
                DateTime.TryParse(musicFile.SelectedTrack.DateOfIssue, out tDT);
                musicFile.MusicData["DateReleased"] = tDT.Year;
            }

            return _mediaDB.UpdateTable();
        }
        #endregion

        #region SaveMetadata
        /// <summary>
        /// Reads the file's current tags, overwrites fields from the selected track and writes them
        /// back. It returns false for a null file, a failed read or no selected track; the read
        /// result lands in the shared _audioMetaData field.
        /// </summary>
        private bool SaveMetadata(MusicFile musicFile)
        {
            if (musicFile == null)
                return false;

            bool result = _plugin.PluginHost.MetadataManager.GetAudioMetadata(musicFile.FilePath, out _audioMetaData);
            if (_audioMetaData == null || !result)
                return false;

            if (musicFile.SelectedTrack == null)
                return false;

            try
            {
                _audioMetaData.Title = musicFile.SelectedTrack.TrackTitle;
                _audioMetaData.Album = musicFile.SelectedTrack.AlbumTitle;
                _audioMetaData.Artist = musicFile.SelectedTrack.TrackArtist;
                _audioMetaData.AlbumArtist = musicFile.SelectedTrack.AlbumArtist;
                // int.Parse throws on an empty or non-numeric track number, such as the empty
                // string TrackAlbumInfo's constructor sets; the catch logs it and the method
                // returns false.
                _audioMetaData.TrackNo = int.Parse(musicFile.SelectedTrack.TrackNo.ToString());

                if (!string.IsNullOrEmpty(musicFile.SelectedTrack.DateOfIssue))
                {
                    System.DateTime tDT;
                    System.DateTime.TryParse(musicFile.SelectedTrack.DateOfIssue, out tDT);
                    _audioMetaData.Year = tDT.Year;
                }
                return _plugin.PluginHost.MetadataManager.SetMetadata(musicFile.FilePath, _audioMetaData);
            }
            catch (Exception e)
            {
                _plugin.PluginHost.KiesLogger.Log(e.ToString());
            }

            return false;
        }
        #endregion

        #region Update, UpdateMusicInfo
        /// <summary>
        /// Does nothing once cancelled, so the wait handle is not set then; otherwise it records
        /// the outcome in the task title and counters and releases the thread waiting on
        /// _updateResetEvent.
        /// </summary>
        private void Update(MusicFile musicFile)
        {
            if (_isCancel)
                return;

            bool result = UpdateMusicInfo(musicFile);

            if (result)
            {
                _taskProvider.Title = string.Format(Res.MSG_UpdateMusicInfo, musicFile.FileName);
                _successCount++;
            }
            else
            {
                _taskProvider.Title = string.Format(Res.MSG_FailUpdateMusicInfo, musicFile.FileName);
                _failCount++;
            }

            _updateResetEvent.Set();
        }

        private bool UpdateMusicInfo(MusicFile musicFile)
        {
            // With IsUpdateFile false, SaveMetadata is skipped by short-circuit; when it is true
            // and the tag write fails, the database row is left untouched.
            if (IsUpdateFile && !SaveMetadata(musicFile))
                return false;
            else
                return UpdateDB(musicFile);
        }
        #endregion

        #region InitTaskProvider
        /// <summary>
        /// Each call makes a new provider, wires its Aborted and Completed handlers and registers
        /// it with the progress manager, where an abort button is shown.
        /// </summary>
        private void InitTaskProvider()
        {
            _taskProvider = new Kies.Interface.MainUI.TaskProvider();
            _taskProvider.Aborted += new Action<ITaskProvider>(_taskProvider_Aborted);
            _taskProvider.Completed += new Action<ITaskProvider>(_taskProvider_Completed);
            _taskProvider.IsShowAbortButton = true;
            _plugin.PluginHost.ProgressManager.RegisterTask(_taskProvider);
        }

        private void _taskProvider_Completed(ITaskProvider obj)
        {
            _taskProvider.Title = Res.MSG_CompleteUpdateMusicInfo;
            _plugin.PluginHost.ProgressManager.DeRegisterTask(_taskProvider);
        }

        /// <summary>
        /// Handler for the provider's Aborted event: it sets _isCancel before aborting
        /// updateThread, raises MusicInfoUpdateAborted with the counts so far, then deregisters the
        /// task.
        /// </summary>
        private void _taskProvider_Aborted(ITaskProvider obj)
        {
            _isCancel = true;
            updateThread.Abort();

            MusicInfoUpdateAborted(_totalMusicCount, _successCount, _failCount, _ignoreCount);

            _taskProvider.Title = Res.MSG_CancelUpdateMusicInfo;
            _plugin.PluginHost.ProgressManager.DeRegisterTask(_taskProvider);
        }
        #endregion

        #region InitMusicList, ProgressThread
        /// <summary>
        /// Starts the progress loop first, so IsLoading turns true while the rows are wrapped;
        /// selecting the first file may then call RequestTrackInfo. An empty _datas makes
        /// MusicFileList[0] throw.
        /// </summary>
        public void InitMusicList()
        {
            ShowProgress = true;
            ProgressThread();

            MusicFile musicFile;

            foreach (DataRowView data in _datas)
            {
                musicFile = new MusicFile(data);
                MusicFileList.Add(musicFile);
            }

            OnPropertyChanged("TotalMusicFileCount");
            SelectedMusicFile = MusicFileList[0];
        }

        private void RequestTrackInfo()
        {
            // IsRequested makes each file request at most once, however often it is reselected.
            if (SelectedMusicFile.IsRequested)
                return;

            SelectedMusicFile.IsRequested = true;

            Console.WriteLine("Request : {0}", SelectedMusicFile.MusicData["FilePath"].ToString());

            ShowProgress = true;
            ProgressThread();
        }

        /// <summary>
        /// Loops while ShowProgress is true, setting IsLoading on every pass and waiting up to 500
        /// ms or until _updateResetEvent is set; it creates the handle itself if Start has not run
        /// yet.
        /// </summary>
        private void ForeverProgress()
        {
            while (ShowProgress)
            {
                this.IsLoading = true;

                if (_updateResetEvent == null)
                    _updateResetEvent = new AutoResetEvent(false);

                _updateResetEvent.WaitOne(500);
            }
            this.IsLoading = false;
            ShowProgress = false;
        }

        private Thread InitMusicThread;
        private void ProgressThread()
        {
            InitMusicThread = null;
            InitMusicThread = new Thread(ForeverProgress);
            InitMusicThread.IsBackground = true;
            InitMusicThread.Start();
        }
        #endregion

        #region Start, UpdateMusicInfoThread
        /// <summary>
        /// Registers a fresh task, clears the cancel flag and replaces the wait handle so no
        /// earlier signal carries over, then starts the update thread in the background.
        /// </summary>
        public void Start()
        {
            InitTaskProvider();

            _isCancel = false;

            if (_updateResetEvent == null)
                _updateResetEvent = new AutoResetEvent(false);

            _updateResetEvent = new AutoResetEvent(false);
            updateThread = new Thread(UpdateMusicInfoThread);
            updateThread.IsBackground = true;
            updateThread.Start();
        }

        /// <summary>
        /// Walks _datas from last to first while _currentMusicIndex counts up: with 3 rows, i runs
        /// 2, 1, 0 and Current becomes 33, 66, 100 by integer division. Each row waits up to 30 s
        /// for Update's signal before the next. A cancel seen at the top of a pass clears the rows
        /// and raises MusicInfoUpdateCompleted, not the aborted event, with the current counts.
        /// </summary>
        private void UpdateMusicInfoThread()
        {
            _totalMusicCount = _datas.Count;
            for (int i = _totalMusicCount - 1; i > -1; i--)
            {
                DataRowView musicInfo = _datas[i] as DataRowView;
                if (_isCancel)
                {
                    _datas.Clear();
                    MusicInfoUpdateCompleted(_totalMusicCount, _successCount, _failCount, _ignoreCount);
                    return;
                }

                _currentMusicIndex++;

                MusicFile musicFile = new MusicFile(musicInfo);
                _currentMusicFile = musicFile;

                _taskProvider.Title = string.Format(Res.MSG_ProcessUpdateMusicInf, musicFile.FileName, _currentMusicIndex, _totalMusicCount);
                _taskProvider.Current = _currentMusicIndex * 100 / _totalMusicCount;

                string TrackID = musicInfo["TrackID"].ToString();
                string AlbumID = musicInfo["AlbumID"].ToString();
                string PerformerID = musicInfo["PerformerID"].ToString();

                _updateResetEvent.WaitOne(30000);
            }
            _taskProvider.Complete();
            _datas.Clear();
            MusicInfoUpdateCompleted(_totalMusicCount, _successCount, _failCount, _ignoreCount);
        }
        #endregion

        public ICommand ConfirmCommand
        {
            get { return _ConfirmCommand ?? (_ConfirmCommand = new RelayCommand(ConfirmCommand_Execute, delegate (object canexecute) { return true; })); }
        }
        private RelayCommand _ConfirmCommand;

        /// <summary>
        /// Synchronous pass over MusicFileList: a file with no selected track, or whose selection
        /// is not a real track, counts as ignored; otherwise its tags are written when IsUpdateFile
        /// is set, then its row, each failure counting once. Any exception is shown in a message
        /// box, and MusicInfoUpdateCompleted is then not raised.
        /// </summary>
        public void ConfirmCommand_Execute(object sender)
        {
            try
            {
                bool result = false;

                _totalMusicCount = MusicFileList.Count;
                foreach (MusicFile musicFile in MusicFileList)
                {
                    if (musicFile.SelectedTrack == null)
                    {
                        _ignoreCount++;
                    }
                    else if (!musicFile.SelectedTrack.IsTrack)
                    {
                        _ignoreCount++;
                    }
                    else
                    {
                        if (IsUpdateFile && !SaveMetadata(musicFile))
                        {
                            _failCount++;
                        }
                        else
                        {
                            result = UpdateDB(musicFile);

                            if (result)
                                _successCount++;
                            else
                                _failCount++;
                        }
                    }
                }

                // Without auto update, the sender must be the ImportMusicInfo dialog, which gets a
                // true DialogResult before it is closed.
                if (!IsAutoUpdate)
                {
                    ImportMusicInfo ImportMusicView = sender as ImportMusicInfo;
                    ImportMusicView.DialogResult = true;
                    ImportMusicView.Close();
                }

                MusicInfoUpdateCompleted(_totalMusicCount, _successCount, _failCount, _ignoreCount);
            }
            catch (Exception e)
            {
                KiesMessageBox.Show(e.Message);
            }
        }


        public ICommand CancelCommand
        {
            get { return _CancelCommand ?? (_CancelCommand = new RelayCommand(CancelCommand_Execute, delegate (object canexecute) { return true; })); }
        }
        private RelayCommand _CancelCommand;

        /// <summary>
        /// Aborts the progress task only when Start has created one, then closes the dialog when
        /// the sender is ImportMusicInfo.
        /// </summary>
        public void CancelCommand_Execute(object sender)
        {
            if (_taskProvider != null)
            {
                _taskProvider.Abort();
            }
            ImportMusicInfo ImportMusicView = sender as ImportMusicInfo;
            if (ImportMusicView != null)
                ImportMusicView.Close();
        }
        public ICommand MoveNextCommand
        {
            get { return _MoveNextCommand ?? (_MoveNextCommand = new RelayCommand(MoveNextCommand_Execute, delegate (object canexecute) { return true; })); }
        }
        private RelayCommand _MoveNextCommand;

        public void MoveNextCommand_Execute(object sender)
        {
            MoveNextItem();
        }


        public ICommand MovePrevCommand
        {
            get { return _MovePrevCommand ?? (_MovePrevCommand = new RelayCommand(MovePrevCommand_Execute, delegate (object canexecute) { return true; })); }
        }
        private RelayCommand _MovePrevCommand;

        public void MovePrevCommand_Execute(object sender)
        {
            MovePrevItem();
        }
    }
}
