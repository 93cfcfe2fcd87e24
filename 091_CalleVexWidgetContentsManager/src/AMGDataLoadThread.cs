/*
 * Runs the worker's loading jobs on a background STA thread and re-raises the worker's events to
 * this class's subscribers. Each Load*ThreadStart method copies its arguments into the one shared
 * worker, hooks forwarding handlers onto the worker's events, and then starts a new thread on the
 * matching worker method. The completion handlers clear the thread reference, which turns IsStop
 * and Join into no-ops until the next start. Suspend, Resume and Abort only change worker flags
 * and signal WaitEvent. IsStop and Join end the thread itself with Thread.Abort.
 */
using System;
using System.Collections;
using System.Threading;
using CalleVex.Common.Data;
using CalleVex.Common.Util;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Description : AMGData를 확인하기 위한 쓰레드
    /// Date        : 2011-07-19
    /// </summary>
    internal class AMGDataLoadThread
    {
        /// <summary>
        /// One worker serves every job, so settings last as long as it does: the album path never
        /// sets IsAlbumArtist or IsTrackArtist, so those keep the values from an earlier track-base
        /// run.
        /// </summary>
        private AMGDataThreadWorker _worker = new AMGDataThreadWorker();

        #region Event
        public event LoadAMGTrackBaseCompleteEventHandler ThreadTrackBaseCompleteEvent;
        public event LoadAMGAlbumBaseCompleteEventHandler ThreadAlbumBaseCompleteEvent;
        public event LoadAMGProgressChangeEventHandler ThreadProgressChangeEvent;
        public event LoadImageCompleteEventHandler AlbumArtistLoadComplete;
        public event LoadAMGUpdatePlaylistEventHandler UpdatePlayListEvent;
        #endregion

        #region Thread
        private Thread _threadHandleAMG;
        #endregion

        /// <summary>
        /// Any value assigned here goes to the worker, and the running thread is then aborted and
        /// waited on for up to one second. When no thread is held, nothing happens, not even the
        /// flag change.
        /// </summary>
        public bool IsStop
        {
            set
            {
                if (_threadHandleAMG != null && _worker != null)
                {
                    _worker.IsStop = value;
                    _threadHandleAMG.Abort();
                    _threadHandleAMG.Join(1000);
                }
            }
        }

        public void Suspend()
        {
            if (_worker != null)
            {
                _worker.IsSuspend = true;
            }
        }

        /// <summary>
        /// Clears both flags, so a Resume after Abort cancels the stop. Setting WaitEvent releases
        /// a worker blocked on it.
        /// </summary>
        public void Resume()
        {
            if (_worker != null)
            {
                _worker.IsSuspend = false;
                _worker.IsStop = false;
                _worker.WaitEvent.Set(); 
            }
        }

        /// <summary>
        /// Waits up to 1000 ms and aborts on timeout. Either way the reference is dropped, so a
        /// second Join does nothing.
        /// </summary>
        public void Join()
        {
            if (_threadHandleAMG != null)
            {
                if (_threadHandleAMG.Join(1000))
                {
                    OBRARENLogger.Log("[CTM] AMG Thread Join Success");
                }
                else
                {
                    OBRARENLogger.Log("[CTM] AMG Thread Join Fail");
                    _threadHandleAMG.Abort();
                }

                _threadHandleAMG = null;
            }
        }

        /// <summary>
        /// Unlike IsStop, this never touches the Thread; it sets the flag and wakes the worker so
        /// it can see the flag.
        /// </summary>
        public void Abort()
        {
            if (_worker != null)
            {
                _worker.IsStop = true;
                _worker.WaitEvent.Set(); 
            }
        }

        /// <summary>
        /// Copied into the worker only when a load starts, so a change made during a run does not
        /// reach the running thread.
        /// </summary>
        public bool IsUseAMGArtwork { get; set; }

        #region Artist
        public void LoadTrackBaseThreadStart(ArrayList musicInfoList, object owner, bool isFewestAlbumMode, bool isDBUpdate, bool isFileUpdate, bool isAlbumArtist, bool isTrackArtist)
        {
            _worker.MusicInfoList = musicInfoList;
            _worker.Owner = owner;
            _worker.IsFewestAlbumsMode = isFewestAlbumMode;
            _worker.IsDBUpdate = isDBUpdate;
            _worker.IsFileUpdate = isFileUpdate;
            _worker.IsUseAMGArtwork = IsUseAMGArtwork;
            _worker.IsAlbumArtist = isAlbumArtist;
            _worker.IsTrackArtist = isTrackArtist;

            // The forwarders are attached before Start, so no event raised early by the new thread
            // is missed.
            _worker.ThreadTrackBaseCompleteEvent += new LoadAMGTrackBaseCompleteEventHandler(_worker_ThreadTrackBaseCompleteEvent);
            _worker.ThreadProgressChangeEvent += new LoadAMGProgressChangeEventHandler(_worker_ThreadProgressChangeEvent);
            _worker.UpdatePlayListEvent += new LoadAMGUpdatePlaylistEventHandler(_worker_UpdatePlayListEvent);

            _threadHandleAMG = new Thread(_worker.LoadAMGTrackBase);
            // A background thread does not keep the process alive at exit.
            _threadHandleAMG.IsBackground = true;
            _threadHandleAMG.SetApartmentState(ApartmentState.STA);
            _threadHandleAMG.Start();
        }

        void _worker_UpdatePlayListEvent(MusicInfo info)
        {
            if (UpdatePlayListEvent != null)
            {
                UpdatePlayListEvent(info);
            }
        }

        void _worker_ThreadProgressChangeEvent(int current, int total, string fileName, string msg)
        {
            if (ThreadProgressChangeEvent != null)
            {
                ThreadProgressChangeEvent(current, total, fileName, msg);
            }
        }

        void _worker_ThreadTrackBaseCompleteEvent(ArrayList musicInfoList)
        {
            if (ThreadTrackBaseCompleteEvent != null)
            {
                ThreadTrackBaseCompleteEvent(musicInfoList);
            }

            // Runs after subscribers are notified; from here on, IsStop and Join find no thread.
            _threadHandleAMG = null;
        }

        #endregion

        #region Album
        public void LoadAlbumBaseThreadStart(ArrayList musicInfoList, object owner, bool isFewestAlbumMode, bool isDBUpdate, bool isFileUpdate)
        {
            _worker.MusicInfoList = musicInfoList;
            _worker.Owner = owner;
            _worker.IsFewestAlbumsMode = isFewestAlbumMode;
            _worker.IsDBUpdate = isDBUpdate;
            _worker.IsFileUpdate = isFileUpdate;
            _worker.IsUseAMGArtwork = IsUseAMGArtwork;

            _worker.ThreadAlbumBaseCompleteEvent += new LoadAMGAlbumBaseCompleteEventHandler(_worker_ThreadAlbumBaseCompleteEvent);
            _worker.ThreadProgressChangeEvent += new LoadAMGProgressChangeEventHandler(_worker_ThreadProgressChangeEvent);

            _threadHandleAMG = new Thread(_worker.LoadAMGAlbumBase);
            _threadHandleAMG.IsBackground = true;
            _threadHandleAMG.SetApartmentState(ApartmentState.STA);
            _threadHandleAMG.Start();
        }

        void _worker_ThreadAlbumBaseCompleteEvent(ArrayList musicInfoList, ArrayList notFindList, ArrayList albumInfoList)
        {
            if (ThreadAlbumBaseCompleteEvent != null)
            {
                ThreadAlbumBaseCompleteEvent(musicInfoList, notFindList, albumInfoList);
            }

            _threadHandleAMG = null;
        }

        /// <summary>
        /// The thread starts with info as its parameter. It replaces _threadHandleAMG, so IsStop
        /// and Join then act on this image thread.
        /// </summary>
        public void LoadAlbumSubInfoImage(AlbumInfo info)
        {
            _threadHandleAMG = new Thread(_worker.LoadAlbumArtistImage);
            _worker.ImageLoadComplete += new LoadImageCompleteEventHandler(_worker_ImageLoadComplete);
            _threadHandleAMG.IsBackground = true;
            _threadHandleAMG.SetApartmentState(ApartmentState.STA);
            _threadHandleAMG.Start(info);
        }

        void _worker_ImageLoadComplete(byte[] imgBuffer)
        {
            if (AlbumArtistLoadComplete != null)
            {
                AlbumArtistLoadComplete(imgBuffer);
            }
        }
        #endregion
    }
}
