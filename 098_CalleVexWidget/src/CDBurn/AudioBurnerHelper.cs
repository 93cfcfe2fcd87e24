/*
 * Wraps a StarBurnX AudioBurner that collects audio tracks and burns them to an audio CD on a
 * background thread. Callers add and remove tracks, set the CD-Text artist and title, choose the
 * drive and speed, and then call BurnAudioCD. The burn thread talks to the main window: it stores
 * the burner there, checks its cancel flag and shows messages through its Dispatcher. Progress,
 * session-close, state, eject and error notifications reach callers through the public events.
 */
using System;
using System.Collections.Generic;
using CalleVex.UI.Dialogs;
using RocketDivision.StarBurnX;
using System.Collections.ObjectModel;
using System.IO;
using System.Diagnostics;

namespace CalleVex.Widget.CDBurn {
    public partial class AudioBurnerHelper {
        #region Cross Thread Params
        /// <summary>
        /// The burner that collects tracks. BurnAudioCD points m_currentAudioBurner at this same
        /// object.
        /// </summary>
        AudioBurner m_audioBurner;
        AudioBurner m_currentAudioBurner;
        /// <summary>
        /// The track returned by the latest AddFile call, which SetTime reads afterwards.
        /// </summary>
        IAudioTrack m_crossThreadParam_addedTrack;
        Drive m_activeDrive;
        DriveSpeed m_driveSpeed;
        #endregion

        System.Threading.Thread burningThread;

        #region Events
        public event EjectedEventHandler EjectEvent;
        public event OnProgressEventHandler OnBurnProgressEvent;
        public event ChangeBurnStateEventHandler ChangeStateEvent;
        public event ErrorEventHandler ErrorEvent;
        public event SessionCloseEventHandler SessionCloseEvent;
        #endregion

        #region Property
        /// <summary>
        /// Tracks added through this helper: raised on a successful add, lowered on a remove, reset
        /// by RemoveAll.
        /// </summary>
        public int Count { set; get; }
        public int TrackNum { set; get; }
        public STARBURN_RESULT_CODES GetLastCode{
            get { return m_audioBurner.LastErrorCode; }
        }
        public ObservableCollection<CDBurnData.FileItem> fileList { set; get; }
        public bool bFinalized { set; get; }
        public Drive ActiveDrive {
            set { m_activeDrive = value; }
        }
        public DriveSpeed ActiveDriveSpeed {
            set { m_driveSpeed = value; }
        }
        #endregion
        public AudioBurnerHelper() {
            m_audioBurner = new AudioBurnerClass();
            
        }

        /// <summary>
        /// Must follow AddTrack for the same item, because it copies the duration of the most
        /// recently added track.
        /// </summary>
        public void SetTime(CDBurnData.FileItem fileitem) {
            fileitem.RealRunningSeconds = m_crossThreadParam_addedTrack.Duration;
            fileitem.FormattedRunningtime = FormatDurationTime(m_crossThreadParam_addedTrack.Duration);
        }
        /// <summary>
        /// Placeholder CD-Text is set before each add. Success is judged by the burner's
        /// LastErrorCode and not by the returned track, so a non-null track can still come with a
        /// false result.
        /// </summary>
        public bool AddTrack(CDBurnData.FileItem fileitem) {
            bool rtn = false;
            try {
                m_audioBurner.Artist = "Artist";
                m_audioBurner.Title = "Title";

                m_crossThreadParam_addedTrack =m_audioBurner.AddFile(fileitem.FullSourcePath);

                if (m_audioBurner.LastErrorCode == STARBURN_RESULT_CODES.STARBURN_RESULT_CODE_NO_ERROR) {
                    Count+=1;
                    Trace.WriteLine(string.Format("Added Item:{0},Path:{1},Destination Path:{2}", fileitem.Name, fileitem.FullSourcePath, fileitem.DestinationPath));
                    rtn = true;
                }

                if (m_crossThreadParam_addedTrack!=null) {
                    Trace.WriteLine(string.Format("Add Audio File - Title:{0},Artist:{1},Duration:{2},Path:{3}", m_crossThreadParam_addedTrack.Title, m_crossThreadParam_addedTrack.Artist, m_crossThreadParam_addedTrack.Duration, m_crossThreadParam_addedTrack.Path));
                }
            } catch (Exception e) {
                Trace.WriteLine(string.Format("LastErrorCode:{0},LastError:{1}", m_audioBurner.LastErrorCode, m_audioBurner.LastError));
                ErrorEvent(new ErrorEventArgs(e));
            }
            return rtn;
        }
        // 秒数変換
        private string FormatDurationTime(long pSeconds) {
            if (pSeconds <= 0)
                return " 00:00 ";
            if (pSeconds < 60)
                return " 00:" + pSeconds + " ";

            long sec;
            long min;
            long hour;
            long total = 0;


            if (pSeconds < 3600) {

                min = pSeconds / 60;
                sec = pSeconds - (min * 60);
                return string.Format(" {0:00}:{1:00} ", min, sec);
            }
            else {

                // Takes off whole hours first, then whole minutes from the rest, so 3725 gives 1
                // hour, 2 minutes and 5 seconds.
                hour = pSeconds / 60 / 60;
                total += hour * 60 * 60;
                min = (pSeconds - total) / 60;
                total += min * 60;
                sec = pSeconds - total;

                return string.Format(" {0:00}:{1:00}:{2:00} ", hour, min, sec);
            }

        }
        /// <summary>
        /// Matches on the full source path and removes only the first matching track.
        /// </summary>
        public bool RemoveTrack(CDBurnData.FileItem fileitem) {
            bool rtn = false;
            try {
                if (m_audioBurner.Tracks == null) return false;
                AudioTracks tracks = m_audioBurner.Tracks;
                for (int i = 0; i < tracks.Count; i++) { 
                    AudioTrack _tmp = tracks[i];
                    if (_tmp.Path == fileitem.FullSourcePath) {
                        tracks.Remove(i);
                        Count-=1;
                        Trace.WriteLine(string.Format("Removed Item:{0},Path:{1},Destination Path:{2}", fileitem.Name, fileitem.FullSourcePath, fileitem.DestinationPath));
                        rtn = true;
                        break;
                    }
                }
            } catch (Exception e) {
                Trace.WriteLine(e.Message + e.StackTrace);
                ErrorEvent(new ErrorEventArgs(e));
            }
            return rtn;
        }
        public void RemoveAll() {
            try {
                AudioTracks tracks = m_audioBurner.Tracks;
                tracks.Clear();
                Count=0;
            } catch (Exception e) {
                Trace.WriteLine(e.Message + e.StackTrace);
                ErrorEvent(new ErrorEventArgs(e));
            }
        }
        /// <summary>
        /// Compares only the file name after the last backslash of each track path with the item's
        /// Name, so files with the same name in different folders count as duplicates.
        /// </summary>
        public bool IsExist(CDBurnData.FileItem fileitem) {
            bool rtn = false;
            try {
                AudioTracks _tracks = m_audioBurner.Tracks;
                for (int i = 0; i < _tracks.Count; i++) {
                    AudioTrack _tmp = _tracks[i];
                    int LastIndex =_tmp.Path.LastIndexOf("\\");
                    string filename=_tmp.Path.Substring(LastIndex).Replace("\\", "");
                    Trace.WriteLine(string.Format("Item:{0}", filename));
                    if (filename.Equals(fileitem.Name)) {
                        rtn = true;
                        break;
                    }
                }
            } catch (Exception e) {
                Trace.WriteLine(e.Message + e.StackTrace);
                ErrorEvent(new ErrorEventArgs(e));
            }
            return rtn;
        }
        public void SetCDText(string artist, string title) {
            m_audioBurner.Artist = artist;
            m_audioBurner.Title = title;
        }
        /// <summary>
        /// Reads the burner's own track list, not Count.
        /// </summary>
        public bool IsBurnable() {
            if (m_audioBurner.Tracks.Count > 0) {
                return true;
            } else {
                return false;
            }
        }

        #region Process of burning.
        /// <summary>
        /// Sets up the burner for Disc-At-Once writing to the chosen drive, raises the BURNING
        /// state and starts DoBurn on a new thread. TrackNum restarts at 1 for each burn.
        /// </summary>
        public void BurnAudioCD() {
            try {
                TrackNum = 1;

                m_currentAudioBurner = (AudioBurner)m_audioBurner;
                InitAudioBurner();
                m_currentAudioBurner.Artist = m_audioBurner.Artist;
                m_currentAudioBurner.Title = m_audioBurner.Title;
                m_currentAudioBurner.Drive = m_activeDrive;
                m_currentAudioBurner.Mode = STARBURN_WRITE_MODE.STARBURN_WRITE_MODE_DAO;

                ChangeStateEvent(BurnStatus.BURNING);
                burningThread = new System.Threading.Thread(DoBurn);
                burningThread.Start();
            } catch (Exception e) {
                Trace.WriteLine(e.Message + e.StackTrace);
                ErrorEvent(new ErrorEventArgs(e));
            }
        }
        public CDBurnMainWindow _MainWindow { set; get; }
        /// <summary>
        /// Runs on the burning thread. The burner is stored on the main window and its cancel flag
        /// is cleared before the blocking Burn call.
        /// </summary>
        private void DoBurn() {
            try {
                _MainWindow.audioBurner = m_currentAudioBurner;
                _MainWindow.IsBurningCancel = false;
                m_currentAudioBurner.Burn(false);
                 // After a cancel, the message is shown on the UI thread and the method returns
                 // without ejecting.
                 if(_MainWindow.IsBurningCancel)
                    {
                        _MainWindow.Dispatcher.Invoke((Action)delegate() {
                            MessageBoxPopupSayOk(TypedMessagePanel.MessageType.INFO, CalleVex.Common.Resources.Res.CDB_MSG_DISK_BURN_CALCEL); 
                           });
                        return;
                    }
                
            } catch (Exception) {
                // On a burn exception, the failure message and the DONE status are set through the
                // UI dispatcher, then the error code is reported and the burner is uninitialized.
                _MainWindow.Dispatcher.Invoke((Action)delegate() {
                    MessageBoxPopupSayOk(TypedMessagePanel.MessageType.ERROR, CalleVex.Common.Resources.Res.CDB_MSG_DISK_BURN_FAILE);
                    _MainWindow._burnStatus = BurnStatus.DONE;                 
                });
                ErrorEvent(new ErrorEventArgs(m_currentAudioBurner.LastErrorCode, m_currentAudioBurner.LastError));
                UninitAudioBurner();
                return;
            }
            Trace.WriteLine(string.Format("LastErrorCode:{0}", m_currentAudioBurner.LastErrorCode));
                try{
                // The disc is ejected only when the burn ends with no error. Exceptions from the
                // eject are dropped, and the finally uninitializes the burner either way.
                if (m_currentAudioBurner.LastErrorCode == STARBURN_RESULT_CODES.STARBURN_RESULT_CODE_NO_ERROR) {
                        EjectEvent(m_activeDrive.DriveInfo.Letter);
                    }
                    }
                    catch (Exception) {
                   }

                    finally {
                        UninitAudioBurner();
                    }
        }
        /// <summary>
        /// Shows an OK-only message box on the main window's MainSubFrame, titled with the CD burn
        /// title resource.
        /// </summary>
        public void MessageBoxPopupSayOk(TypedMessagePanel.MessageType msgType, string msg){
            CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(_MainWindow.MainSubFrame,
                                      msgType,
                                      msg ,
                                      CalleVex.Common.Resources.Res.CDB_MainTitle,
                                      MessageBoxOption.OK);
        }

        private System.Windows.MessageBoxResult MessageBoxPopupSayYes(TypedMessagePanel.MessageType msgType, string msg) {
            System.Windows.MessageBoxResult Result =  CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(_MainWindow.MainSubFrame,
                                      msgType,
                                      msg,
                                      CalleVex.Common.Resources.Res.CDB_MainTitle,
                                      MessageBoxOption.YESNO);
            return Result;
        } 
        /// <summary>
        /// Has effect only after BurnAudioCD has set the current burner. Any exception from Cancel
        /// is dropped.
        /// </summary>
        public void Cancel() {
            try {
                if (m_currentAudioBurner != null) {
                    m_currentAudioBurner.Cancel();
                }
            } catch {
            }
        }
        #endregion

        #region Handling events.
        /// <summary>
        /// Forwards burn progress percent and remaining time to OnBurnProgressEvent.
        /// </summary>
        void OnProgress(int Percent, int TimeRemaining) {
            OnBurnProgressEvent(Percent,TimeRemaining);
        }

        /// <summary>
        /// The session-close callbacks are turned into SessionCloseEvent START and END.
        /// </summary>
        void OnCloseSessionEnd() {
            Trace.WriteLine("OncloseSessionEnd");
            SessionCloseEvent(SessionCloseMode.END);
        }

        void OnCloseSessionBegin() {
            Trace.WriteLine("OnCloseSessionBegin");
           SessionCloseEvent(SessionCloseMode.START);
        }

        void OnBufferUnderrun() {
            Trace.WriteLine("OnBufferUnderrun");
        }
        void OnBuffer(int Percent) {
          Trace.WriteLine(string.Format("Buffer:{0}%", Percent.ToString()));

        }

        void OnTestWriteDisabled(ref bool CancelBurning) {
            Trace.WriteLine("OnTestWriteDisable");
        }
        #endregion
    }
}
