/*
 * Fetches AMG metadata and artwork for a list of music tracks and reports results through events.
 * LoadAMGTrackBase runs in two passes: first it fetches data track by track into loadedAMG, then,
 * if DB or file update is on, it writes each loaded track to the file tags and/or the database.
 * Between items it calls StopRequested, which blocks on WaitEvent while IsSuspend is set and ends
 * the run when IsStop is set. LoadAMGAlbumBase hands the whole list to the communicator in one
 * call. LoadAlbumArtistImage fetches one album-artist image. All three report only through events.
 */
using System;
using System.IO;
using System.Collections;
using CalleVex.Common.Data;
using CalleVex.Media;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// AMG 데이터 Update xxPlayList, XxFile
    /// </summary>
    class AMGDataThreadWorker
    {
        #region Event
        /// <summary>
        /// Raised at the end of LoadAMGTrackBase with the tracks whose AMG data loaded, or with
        /// null when a stop ends the run early.
        /// </summary>
        public event LoadAMGTrackBaseCompleteEventHandler ThreadTrackBaseCompleteEvent = null;
        public event LoadAMGAlbumBaseCompleteEventHandler ThreadAlbumBaseCompleteEvent = null;
        /// <summary>
        /// Receives a 1-based position, the total for the current pass, the file name and a status
        /// text; the second pass counts from 1 again, over the loaded tracks only.
        /// </summary>
        public event LoadAMGProgressChangeEventHandler ThreadProgressChangeEvent = null;
        public event LoadImageCompleteEventHandler ImageLoadComplete = null;
        public event LoadAMGUpdatePlaylistEventHandler UpdatePlayListEvent = null;
        #endregion Event

        #region Properties
        private ArrayList _musicInfoList;
        /// <summary>
        /// Taken from ContentsManagerData.FileInfoManager when the worker is constructed; it is
        /// used only to write tags back into media files.
        /// </summary>
        private readonly MediaFileManager _mediaFileManager = ContentsManagerData.FileInfoManager;

        public ArrayList MusicInfoList
        {
            get { return _musicInfoList; }
            set { _musicInfoList = value; }
        }


        /// <summary>
        /// IsSuspend and IsStop are meant to be set from outside during a track run; StopRequested
        /// reads them between items.
        /// </summary>
        public bool IsSuspend { get; set; }
        public bool IsStop { get; set; }
        /// <summary>
        /// Replaced with a new unsignalled event at each LoadAMGTrackBase start, so a resume must
        /// Set the instance created for the current run.
        /// </summary>
        public System.Threading.AutoResetEvent WaitEvent { get; set; }

        public object Owner { get; set; }

        // 음원의 경우
        public bool IsFewestAlbumsMode { get; set; }
        public bool IsDBUpdate { get; set; }
        public bool IsFileUpdate { get; set; }
        public bool IsAlbumArtist { get; set; }
        public bool IsTrackArtist { get; set; }
        public bool IsUseAMGArtwork { get; set; }
        #endregion Properties

        #region TrackBase

        /// <summary>
        /// Resets the stop and suspend flags, then processes every track. Example: with 10 tracks,
        /// of which 7 load, pass one reports 1..10 and pass two reports 1..7.
        /// </summary>
        public void LoadAMGTrackBase()
        {
            this.IsStop = false;
            this.IsSuspend = false;
            WaitEvent = new System.Threading.AutoResetEvent(false);
 
            ArrayList loadedAMG = new ArrayList();

            // An empty or missing list returns here without raising any completion event.
            if (_musicInfoList == null || _musicInfoList.Count == 0) return;

            MusicInfo musicInfo;
            String loadPath = String.Empty;
            int totaldata = _musicInfoList.Count;


            for (int i = 0; i < MusicInfoList.Count; i++)
            {
                try
                {
                    musicInfo = (MusicInfo)_musicInfoList[i];
                    loadPath = musicInfo.FilePath;
                    if (ThreadProgressChangeEvent != null)
                    {
                        ThreadProgressChangeEvent(i + 1, totaldata, Path.GetFileName(loadPath), Res.CTM_GettingAMGDB);
                    }

                    //Thread Stop Check
                    if (StopRequested())
                        return;

                    // Tracks whose file is gone or whose MediaProperty is 1 or more are skipped
                    // and never reach loadedAMG.
                    if (File.Exists(loadPath) == false)
                        continue;

                    if (musicInfo.MediaProperty >= 1)
                        continue;

                    #region AMG Info Save
                    // musicInfo is passed by ref so the communicator can fill or replace it; any
                    // result other than None drops the track.
                    AMGLoadError amgResult = AMGCommunicatorEx.Instance.GetLoadAMGData(ref musicInfo, IsFewestAlbumsMode, IsAlbumArtist, IsTrackArtist);
                    if (amgResult != AMGLoadError.None)
                        continue;

                    // Artwork bytes are fetched only when something will be written, and each
                    // image only when its path is non-empty.
                    if (IsDBUpdate || IsFileUpdate)
                    {
                        if (musicInfo.AlbumArtPath != null && musicInfo.AlbumArtPath != "")
                        {
                            musicInfo.AlbumArtBuffer = AMGCommunicatorEx.Instance.GetImgLoad(musicInfo.AlbumArtPath);
                        }

                        if (musicInfo.AlbumArtistArtPath != null && musicInfo.AlbumArtistArtPath != "")
                        {
                            musicInfo.AlbumArtistArtBuffer = AMGCommunicatorEx.Instance.GetImgLoad(musicInfo.AlbumArtistArtPath);
                        }

                        if (musicInfo.ArtistArtPath != null && musicInfo.ArtistArtPath != "")
                        {
                            musicInfo.ArtistArtBuffer = AMGCommunicatorEx.Instance.GetImgLoad(musicInfo.ArtistArtPath);
                        }
                    }
                    #endregion

                    // A track is added only after every step above succeeded; an exception
                    // anywhere in the item silently drops that track.
                    loadedAMG.Add(musicInfo);
                }
                catch (Exception)
                {

                }
            }

            // For each track the file tags are written before the database row, and the playlist
            // event follows each database add.
            if (IsDBUpdate || IsFileUpdate)
            {
                // DataBase & File Write
                totaldata = loadedAMG.Count;
                for (int i = 0; i < loadedAMG.Count; i++)
                {
                    try
                    {
                        //Thread Stop Check
                        if (StopRequested())
                            return;

                        musicInfo = (MusicInfo)loadedAMG[i];

                        if (ThreadProgressChangeEvent != null)
                        {
                            ThreadProgressChangeEvent(i + 1, totaldata, Path.GetFileName(musicInfo.FilePath), Res.CTM_AMGSave);
                        }

                        if (IsFileUpdate)
                        {
                            _mediaFileManager.SetMusicInfo(musicInfo, false, false);
                        }

                        if (IsDBUpdate)
                        {
                            DBManager.Instance.AddMusic(musicInfo, true, IsUseAMGArtwork);

                            if (UpdatePlayListEvent != null)
                            {
                                UpdatePlayListEvent(musicInfo);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }

                
                // The AudioFiles table is refreshed once after the loop, and only when at least
                // one track was loaded.
                if (IsDBUpdate && loadedAMG.Count > 0)
                {
                    DBManager.Instance.UpdateTable(DBManager._tableEnum.AudioFiles);
                }
            }

            if (ThreadTrackBaseCompleteEvent != null)
            {
                ThreadTrackBaseCompleteEvent(loadedAMG);
            }
        }

        /// <summary>
        /// Waits while the run is suspended. When a stop was asked for, reports the run as
        /// cancelled (a null list) and returns true.
        /// </summary>
        private bool StopRequested()
        {
            if (this.IsSuspend)
            {
                WaitEvent.WaitOne();
                // After waking, the suspend flag is cleared only if no stop arrived, so setting
                // IsStop before signalling ends the run, while a signal alone resumes it.
                if (!this.IsStop)
                {
                    this.IsSuspend = false;
                }
            }

            if (this.IsStop)
            {
                if (ThreadTrackBaseCompleteEvent != null)
                {
                    ThreadTrackBaseCompleteEvent(null);
                }

                return true;
            }

            return false;
        }
        #endregion TrackBase

        #region AlbumBase

        /// <summary>
        /// Forwards the communicator's three result lists unchanged; unlike the track run, it has
        /// no stop or suspend checks and raises no progress events.
        /// </summary>
        public void LoadAMGAlbumBase()
        {
            if (_musicInfoList == null || _musicInfoList.Count == 0) return;

            ArrayList albumLoadedAMG;
            ArrayList artistLoadedAMG;
            ArrayList artistofTrackLoadedAMG;
            AMGCommunicatorEx.Instance.GetLoadAMGData(_musicInfoList, out albumLoadedAMG, out artistLoadedAMG, out artistofTrackLoadedAMG, true);

            if (ThreadAlbumBaseCompleteEvent != null)
            {
                ThreadAlbumBaseCompleteEvent(albumLoadedAMG, artistLoadedAMG, artistofTrackLoadedAMG);
            }
        }

        #endregion AlbumBase

        public void LoadAlbumArtistImage(object param)
        {
            // param must be an AlbumInfo; any other type throws at this cast, before any event is
            // raised.
            AlbumInfo info = (AlbumInfo)param;
            byte[] albumArtistImage  = AMGCommunicatorEx.Instance.GetAlbumArtistArtwork(info);

            if (ImageLoadComplete != null)
            {
                ImageLoadComplete(albumArtistImage);
            }
        }
    }
}
