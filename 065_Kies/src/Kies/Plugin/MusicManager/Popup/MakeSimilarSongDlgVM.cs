/*
 * Analyzes mood for library tracks that lack it, then builds a mood-based playlist around the
 * selected track. The constructor starts a background STA thread that walks rows with
 * IsMoodAnalyzed false and pushes AnalyzeMoodProgressValue toward 100, which sets DoClose for the
 * bound dialog. Unless the cancel command has set IsAnalyzeCanceled, the thread then calls
 * BeWitch. BeWitch hands all analyzed rows to WitchPlaylist and, on success, adds the result as a
 * new user playlist, selects it in the plugin tree and puts its tree item into edit mode.
 */
using Kies.Interface.Database;
using Kies.Interface.Framework;
using Kies.MVVM;
using Kies.UI.Dialogs;
using Quavilor.WitchPlaylist;
using System;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;
using Kies.Locale.Resources;
using System.IO;
using Kies.Interface.Multimedia;

namespace Kies.Plugin.MusicManager.Popup
{
    public class MakeSimilarSongDlgVM : ViewModelBase
    {
        private MusicManagerVM _musicManagerVM = null;
        private Thread _AnalyzeMoodThread = null;

        private string _title = "";
        private int _constraint = 30;

        private int _currentIndex = 0;
        private int _mode = 0;
        private int _playlistResult = 0;

        /// <summary>
        /// Constraint and Mode are interpreted by BeWitch; Mode also seeds _playlistResult, which
        /// BeWitchedPlaylist receives by reference. Analysis starts immediately, so the manager's
        /// selected item must already be set.
        /// </summary>
        public MakeSimilarSongDlgVM(MusicManagerVM musicManagerVM, int Constraint, int Mode)
        {
            _musicManagerVM = musicManagerVM;
            _constraint = Constraint;
            _mode = Mode;
            _playlistResult = Mode;
            AnalyzeMood();
        }

        private int _AnalyzeMoodProgressValue = 0;
        /// <summary>
        /// Reaching exactly 100 blocks the setting thread for half a second and then sets DoClose,
        /// whose change notification the dialog can use to close itself.
        /// </summary>
        public int AnalyzeMoodProgressValue
        {
            get { return _AnalyzeMoodProgressValue; }
            set 
            { 
                _AnalyzeMoodProgressValue = value;
                OnPropertyChanged("AnalyzeMoodProgressValue");                
                if (_AnalyzeMoodProgressValue == 100)
                {
                    Thread.Sleep(500);
                    DoClose = true;
                }
            }
        }

        private bool _DoClose = false;
        public bool DoClose
        {
            get { return _DoClose; }
            set
            {
                _DoClose = value;
                OnPropertyChanged("DoClose");
            }
        }

        /// <summary>
        /// Reads the selected row's Title on every get, so the text follows the current selection;
        /// SelectedItem must be a DataRowView.
        /// </summary>
        public string MakeSimilarText
        {
            get
            {
                _title = (_musicManagerVM.SelectedItem as DataRowView).Row.Field<string>("Title");
                return string.Format(Res.MSG_FindSimilarMood, _title);
            }
        }

        private bool _IsAnalyzeCanceled = false;
        public bool IsAnalyzeCanceled
        {
            get { return _IsAnalyzeCanceled; }
            set
            {
                if (_IsAnalyzeCanceled != value)
                {
                    _IsAnalyzeCanceled = value;
                    OnPropertyChanged("IsAnalyzeCanceled");
                }
            }
        }

        private RelayCommand _AnalyzeMoodCancelCommand;
        public ICommand AnalyzeMoodCancelCommand
        {
            get
            {
                if (_AnalyzeMoodCancelCommand == null)
                    _AnalyzeMoodCancelCommand = new RelayCommand(param => this.AnalyzeMoodCancelCommand_Execute(param), canexecute => { return true; });
                return _AnalyzeMoodCancelCommand;
            }
        }

        /// <summary>
        /// Closes the progress dialog with a false result when it is the command parameter, and in
        /// any case sets the flag the analysis thread checks before each row and before building
        /// the playlist.
        /// </summary>
        public void AnalyzeMoodCancelCommand_Execute(object sender)
        {
            SmilarProgress makeSimilarSongDlg = sender as SmilarProgress;
            if (makeSimilarSongDlg != null)
            {
                makeSimilarSongDlg.DialogResult = false;
                makeSimilarSongDlg.Close();
            }

            IsAnalyzeCanceled = true;
        }

        /// <summary>
        /// As a background thread it does not keep the process alive if the application exits
        /// mid-analysis.
        /// </summary>
        private void AnalyzeMood()
        {
            _AnalyzeMoodThread = new Thread(AnalyzeMoodThread);
            _AnalyzeMoodThread.SetApartmentState(ApartmentState.STA);
            _AnalyzeMoodThread.IsBackground = true;
            _AnalyzeMoodThread.Start();
        }

        private void AnalyzeMoodThread()
        {
            // Mood 정보가 없는 것들 중( 음원만, 3GA 제외) 분석한다.
            DataRow[] drContentsAudio = _musicManagerVM.Plugin.PluginHost.MusicDB.ContentsDataTable.Select("IsMoodAnalyzed=false");
            _currentIndex = 0;
            if (drContentsAudio.Length != 0) // 분석할 것이 없으면 Progress 100%
            {
                foreach (DataRow row in drContentsAudio)
                {
                    if (_IsAnalyzeCanceled) break;

                    _currentIndex++;
                    // Integer progress: with 3 rows the values are 33, 66 and 100, so the last row
                    // triggers DoClose before that row is analyzed.
                    AnalyzeMoodProgressValue = _currentIndex * 100 / (drContentsAudio.Length);

                    string _MoodAnalyzePath = row["FilePath"].ToString();
                    FileInfo fileInfo = new FileInfo(_MoodAnalyzePath);
                    String ex = fileInfo.Extension.ToUpperInvariant();
                    // .3GA files are skipped but still count toward progress.
                    if (!ex.ToUpper().Equals(".3GA"))
                    {
                        // Files missing on disk or rows already marked as analyzed are skipped,
                        // and scores are stored only when GetMoodScores returns an array.
                        if (File.Exists(_MoodAnalyzePath) && row.Field<bool>("IsMoodAnalyzed") == false)
                        {
                            int[] moodPoint = _musicManagerVM.Plugin.PluginHost.MetadataManager.MoodManager.GetMoodScores(_MoodAnalyzePath);
                            if (moodPoint != null)
                            {
                                _musicManagerVM.Plugin.PluginHost.MusicDB.SetMoodScores(_MoodAnalyzePath);
                            }
                        }
                    }
                }
            }
            else
            {
                // With nothing to analyze the progress jumps straight to 100, and BeWitch still
                // runs afterwards.
                AnalyzeMoodProgressValue = 100;
            }
    
            if (!_IsAnalyzeCanceled)
                BeWitch();
        }

        /// <summary>
        /// _mode and _constraint are remapped in place, so each call remaps their current values
        /// again.
        /// </summary>
        public void BeWitch()
        {
            // Mood 정보를 다시 읽어서 
            DataRow[] drContentsAudioRetry = _musicManagerVM.Plugin.PluginHost.MusicDB.ContentsDataTable.Select("IsMoodAnalyzed=true");

            string selectedDataPath = (_musicManagerVM.SelectedItem as DataRowView).Row.Field<string>("FilePath");
            _title = (_musicManagerVM.SelectedItem as DataRowView).Row.Field<string>("Title");
            WitchPlaylist _witchPlaylist = new WitchPlaylist(drContentsAudioRetry);
            string[] mgrs = null;

            // Mode 1 multiplies the constraint by 60 (30 becomes 1800), mode 2 becomes mode 1,
            // mode 3 becomes mode 2, and mode 4 multiplies by 1000 (30 becomes 30000) and becomes
            // mode 2; other values pass through unchanged.
            switch (_mode)
            {
                case 1:
                    _constraint = _constraint * 60;      
                    break;
                case 2:
                    _mode = 1;
                    break;
                case 3:
                    _mode = 2;
                    break;
                case 4:
                    _constraint = _constraint * 1000;
                    _mode = 2;
                    break;
                default: break;
            }
         
            mgrs = _witchPlaylist.BeWitchedPlaylist(selectedDataPath, _constraint, ref _playlistResult, _mode, false);

            // A playlist is created only when paths came back and _playlistResult is positive
            // after the call.
            if ((mgrs != null) && (_playlistResult > 0))
            {
                // The title from GetNewSimilarPlaylistTitle is reused to add each path and to find
                // the playlist in the plugin tree.
                PlaylistProperty playlistProperty = new PlaylistProperty(_musicManagerVM.GetNewSimilarPlaylistTitle(), EContentsType.Music, EPlaylistType.User);
                _musicManagerVM.Plugin.PluginHost.MusicDB.AddPlaylist( playlistProperty );
                foreach (string path in mgrs)
                {
                    _musicManagerVM.Plugin.PluginHost.MusicDB.AddToPlaylist(playlistProperty.Title, path);
                }
                _musicManagerVM.Plugin.PluginHost.PluginTree.GotoPlugin(_musicManagerVM.Plugin);
                _musicManagerVM.Plugin.PluginHost.PluginTree.SelectPlaylist(_musicManagerVM.Plugin, playlistProperty.Title);
                IPluginTreeItem pluginTreeItem = _musicManagerVM.Plugin.PluginHost.PluginTree.GetPluginPlaylistVM(_musicManagerVM.Plugin, playlistProperty.Title);
                if (pluginTreeItem != null)
                    pluginTreeItem.IsInEditMode = true;
            }
            else
            {
                // The message box goes through the plugin's dispatcher because, when called from
                // the analysis thread, this code is not on the UI thread.
                string msg = string.Format(Res.MSG_FailedToMakeMoodPlaylist, _title);
                _musicManagerVM.Plugin.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => { KiesMessageBox.Show(Application.Current.MainWindow, msg, Res.MNU_NewMoodPlaylist); }));
            }
        }
    }
}
