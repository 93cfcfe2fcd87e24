/*
 * Abstract base for media playback strategies. It keeps the play and open state, runs a
 * background-priority progress timer, and raises lifecycle events to subscribers. Subclasses
 * supply the supported extensions, media types, volume, position, duration and the timer's tick
 * handler. Play, Resume and Pause start the timer, while Stop and Close stop it. CheckIsPlayable
 * filters candidate paths before playback. TimerDispatcher must be set before ProgressTimer is
 * first read, because the timer is built once on that dispatcher and then cached.
 */
using System;
using System.Linq;
using System.Windows.Interop;
using Kies.Interface.Framework;
using System.Linq.Expressions;
using System.IO;
using System.Windows.Threading;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.Multimedia;
using System.Diagnostics;
using Kies.Interface.Multimedia.Metadata;
using Kies.Common.Metadata;
using System.Windows;

namespace Kies.Common.MediaPlay
{
    internal abstract class MediaPlayStrategy : IMediaPlayStrategy
    {
        #region Implements
        /// <summary>
        /// A new instance reports Stop until one of the play methods changes it.
        /// </summary>
        private PlayStates _currentPlayState = PlayStates.Stop;

        #endregion

        #region Abstract
        public abstract event Action<IMediaPlayControl> Ended;
        public abstract string[] SupportedExtensions { get; }
        public abstract event Action<IMediaPlayControl, double> VolumeChanged;
        /// <summary>
        /// Subclass tick handler; ProgressTimer subscribes it when the timer is created and Dispose
        /// unsubscribes it.
        /// </summary>
        protected abstract void _progressTimer_Tick(object sender, EventArgs e);
        public abstract EMediaType MediaType { get; }
        public abstract EMediaType PlayerMediaType { get; }
        public abstract double Volume { get; set; }
        #endregion

        #region Strategy-based
        /// <summary>
        /// Returns true only for a non-empty path whose extension matches a SupportedExtensions
        /// entry. A local file must also exist. Any exception from the Uri or FileInfo checks is
        /// swallowed, so such a path skips the existence test and is judged by extension alone.
        /// </summary>
        public virtual bool CheckIsPlayable(string path)
        {
            if (!String.IsNullOrEmpty(path))
            {
                string extension = System.IO.Path.GetExtension(path);

                try
                {
                    Uri uri = new Uri(path);
                    // Only file URIs get the existence test; other absolute URIs are checked by
                    // scheme.
                    if (uri.IsFile)
                    {
                        FileInfo fileInfo = new FileInfo(path);

                        if (!fileInfo.Exists)
                            return false;
                    }
                    else
                    {
                        // Non-file URIs with this scheme are refused; every other non-file URI
                        // goes on to the extension match.
                        if (path.StartsWith("pcube://", StringComparison.CurrentCultureIgnoreCase))
                            return false;
                    }
                }
                catch
                {
                }
                foreach (string extItem in this.SupportedExtensions)
                {
                    // The match is a substring test on the lower-cased extension, not equality.
                    // For "C:\a\song.MP3", extension ".MP3" becomes ".mp3", which matches an entry
                    // ".mp3" or "mp3". It would also match any shorter entry contained in it, such
                    // as "mp".
                    if (extension.ToLowerInvariant().Contains(extItem))
                    {
                        // When PlayerMediaType includes the WMV video flag and the file is .asf,
                        // it is playable only if audio metadata can be read from it. A failed read
                        // returns false even though the extension matched.
                        if ((PlayerMediaType & EMediaType.MT_VIDEO_WMV) == EMediaType.MT_VIDEO_WMV
                            && extension.ToLower() == ".asf")
                        {
                            MetadataManagerFacade mediaInfo = new MetadataManagerFacade();
                            AudioMetadata audioInfo = null;
                            bool metaResult = mediaInfo.GetAudioMetadata(path, out audioInfo);

                            if (!metaResult)
                                return false;
                        }
                        // The first matching extension decides the result; later entries are not
                        // examined.
                        return true;
                    }
                }
            }
            return false;
        }

        public virtual event Action<IMediaPlayControl> ProgressUpdated;
        /// <summary>
        /// Lets subclasses raise ProgressUpdated with this instance as the sender; nothing happens
        /// when no handler is attached.
        /// </summary>
        protected void ProgessUpdate()
        {
            if (ProgressUpdated != null) { ProgressUpdated(this); }
        }

        public virtual event Action<IMediaPlayControl> Opened;
        public virtual event Action<IMediaPlayControl> Closed;
        public virtual event Action<IMediaPlayControl> Played;
        public virtual event Action<IMediaPlayControl> Stopped;
        public virtual event Action<IMediaPlayControl, Exception> Failed;
        /// <summary>
        /// Raises Failed with this instance and the exception; subclasses call it to report
        /// playback errors.
        /// </summary>
        protected void Error(Exception exc)
        {
            if (Failed != null) { Failed(this, exc); }
        }
        public virtual event Action<IMediaPlayControl, Exception> LicenseFailed;
        /// <summary>
        /// Raises LicenseFailed, which is kept apart from Failed so subscribers can treat license
        /// errors separately.
        /// </summary>
        protected void LicenseError(Exception exc)
        {
            if (LicenseFailed != null) { LicenseFailed(this, exc); }
        }
        public virtual event Action<IMediaPlayControl, TimeSpan> Seeked;
        public virtual event Action<IMediaPlayControl> Resumed;
        public virtual event Action<IMediaPlayControl> Paused;
       
        public virtual event Action<IMediaPlayControl> PlayStopped;
        public virtual event Action<IMediaPlayControl> PlayStarted;


        /// <summary>
        /// 새로운 파일의 재생 시작시 호출 됩니다.
        /// </summary>
        public virtual bool PlayStart()
        {
            // Starting an already running DispatcherTimer does not create a second timer, so
            // repeated play calls are harmless here.
            ProgressTimer.Start();

            IsPlaying = true;

            CurrentPlayState = PlayStates.Play;

            if (PlayStarted != null)
            {
                PlayStarted(this);
            }

            return true;
        }

        /// <summary>
        /// 파일의 재생 시작시 호출 됩니다.
        /// </summary>
        public virtual bool Play()
        {
            ProgressTimer.Start();

            IsPlaying = true;

            CurrentPlayState = PlayStates.Play;

            if (Played != null)
                Played(this);

            return true;
        }

        /// <summary>
        /// In the base class this does exactly what Play() does.
        /// </summary>
        public virtual bool BasePlay()
        {
            ProgressTimer.Start();

            IsPlaying = true;

            CurrentPlayState = PlayStates.Play;

            if (Played != null)
                Played(this);

            return true;
        }

        /// <summary>
        /// Sets the same state as Play() but raises Played only when isInvokePlayEvent is true, so
        /// a caller can update state without notifying subscribers.
        /// </summary>
        public virtual bool Play(bool isInvokePlayEvent)
        {
            ProgressTimer.Start();

            IsPlaying = true;

            CurrentPlayState = PlayStates.Play;

            if(isInvokePlayEvent == true)
            {
                if (Played != null)
                    Played(this);
            }
                

            return true;
        }
        /// <summary>
        /// The plugin argument is not used in the base class; the behavior matches Play().
        /// </summary>
        public virtual bool Play(IPlugin currentPlugin)
        {
            ProgressTimer.Start();

            IsPlaying = true;

            CurrentPlayState = PlayStates.Play;

            if (Played != null)
                Played(this);

            return true;
        }


        /// <summary>
        /// 파일의 재생 중지시 호출 됩니다.
        /// </summary>
        public virtual bool Stop()
        {
            IsPlaying = false;

            CurrentPlayState = PlayStates.Stop;

            ProgressTimer.Stop();

            if(Stopped != null)
                Stopped(this);

            return true;
        }

        /// <summary>
        /// Resets the play state to Stop and traces the current Source. It does not set IsOpen or
        /// start the timer; subclasses are left to do that.
        /// </summary>
        public virtual bool Open()
        {
            IsPlaying = false;

            CurrentPlayState = PlayStates.Stop;

            System.Diagnostics.Trace.WriteLine("[MediaPlayStrategy Open : ] " + this.Source);

            if(Opened != null)
            { Opened(this); }

            return true;
        }
        /// <summary>
        /// Unlike Stop, this also clears IsOpen. It then stops the timer before raising Closed.
        /// </summary>
        public virtual bool Close()
        {
            IsPlaying = false;

            IsOpen = false;

            CurrentPlayState = PlayStates.Stop;

            ProgressTimer.Stop();

            if(Closed != null)
                Closed(this);

            return true;
        }
        /// <summary>
        /// In the base class there is no handle to release, so this only reports success.
        /// </summary>
        public virtual bool CloseHandle() { return true; }

        /// <summary>
        /// Base version does not move the position; it only reports the requested time to Seeked
        /// subscribers.
        /// </summary>
        public virtual bool Seek(TimeSpan time)
        {
            if (Seeked != null)
                Seeked(this, time);

            return true;
        }

        public virtual bool Resume()
        {
            IsPlaying = true;

            CurrentPlayState = PlayStates.Play;

            ProgressTimer.Start();

            if (Resumed != null)
                Resumed(this);

            return true;
        }
        /// <summary>
        /// IsPlaying stays true while paused and the timer keeps running, so ticks continue. Only
        /// CurrentPlayState (Pause) separates a paused strategy from a playing one.
        /// </summary>
        public virtual bool Pause()
        {
            IsPlaying = true;

            CurrentPlayState = PlayStates.Pause;

            if (!ProgressTimer.IsEnabled)
                ProgressTimer.Start();

            if (Paused != null)
                Paused(this);

            return true;
        }

        /// <summary>
        /// Public trigger for PlayStopped. The base play and stop methods never raise it
        /// themselves.
        /// </summary>
        public virtual void InvokePlayStopEvent()
        {
            if(this.PlayStopped != null)
            {
                this.PlayStopped(this);
            }
        }

        #endregion

        #region Management

        private string _source;

        /// <summary>
        /// Open writes this value to the trace output. The base class does not otherwise read it.
        /// </summary>
        public string Source
        {
            get { return this._source; }
            set { this._source = value; }
        }

        private string _Prevsource;

        public string PrevSource
        {
            get { return this._Prevsource; }
            set { this._Prevsource = value; }
        }

        private bool _isAudioJPEG;

        public bool IsAudioJPEG
        {
            get { return this._isAudioJPEG; }
            set { this._isAudioJPEG = value; }
        }

        private bool _isPrevPlayFlag;

        public bool IsPrevPlayFlag
        {
            get { return this._isPrevPlayFlag; }
            set { this._isPrevPlayFlag = value; }
        }

        private bool _isPlaying;
        /// <summary>
        /// Only this class and subclasses can change it, through the play, pause, stop, open and
        /// close methods.
        /// </summary>
        public bool IsPlaying
        {
            get { return _isPlaying; }
            protected set { _isPlaying = value; }
        }

        public PlayStates CurrentPlayState
        {
            get { return _currentPlayState; }
            protected set { _currentPlayState = value; }
        }

        private bool _isOpen;
        public bool IsOpen
        {
            get { return _isOpen; }
            protected set { _isOpen = value; }
        }

        public abstract TimeSpan Current
        {
            get;
        }

        public abstract TimeSpan Total
        {
            get;
        }

        private DispatcherTimer _progressTimer;
        /// <summary>
        /// Created lazily on first access and reused after that.
        /// </summary>
        public DispatcherTimer ProgressTimer
        {
            get
            {
                if (_progressTimer == null)
                {
                    //※ UI Thread에서 생성해야 OK...
                    _progressTimer = new DispatcherTimer( DispatcherPriority.Background, TimerDispatcher);
                    // Fixed at 50 ms, which gives about 20 ticks per second while the timer runs.
                    _progressTimer.Interval = this.UpdateInterval;
                    _progressTimer.Tick += new EventHandler(_progressTimer_Tick);
                }
                return _progressTimer;
            }
        }

        public TimeSpan UpdateInterval
        {
            // A new TimeSpan of 50 ms is returned on each read; the timer copies it once, at
            // creation.
            get { return TimeSpan.FromMilliseconds(50); }
        }

        public Dispatcher TimerDispatcher
        {
            get;
            set;
        }

        public abstract TimeSpan PrevTime
        {
            get;
            set;
        }


        /// <summary>
        /// Stops the timer and detaches the tick handler, then removes every subscriber from each
        /// base-class event. The timer object itself is kept, so a later ProgressTimer read returns
        /// this stopped timer with no handler.
        /// </summary>
        public virtual void Dispose()
        {
            if (_progressTimer != null)
            {
                _progressTimer.Stop();
                // A new delegate to the same method on the same instance compares equal, so this
                // removes the handler added at creation.
                _progressTimer.Tick -= new EventHandler(_progressTimer_Tick);
            }
            if (ProgressUpdated != null)
                foreach (var item in ProgressUpdated.GetInvocationList())
                {
                    ProgressUpdated -= (Action<IMediaPlayControl>)item;
                }
            if (Opened != null)
                foreach (var item in Opened.GetInvocationList())
                {
                    Opened -= (Action<IMediaPlayControl>)item;
                }
            if (Closed != null)
                foreach (var item in Closed.GetInvocationList())
                {
                    Closed -= (Action<IMediaPlayControl>)item;
                }
            if (Played != null)
                foreach (var item in Played.GetInvocationList())
                {
                    Played -= (Action<IMediaPlayControl>)item;
                }
            if (Stopped != null)
                foreach (var item in Stopped.GetInvocationList())
                {
                    Stopped -= (Action<IMediaPlayControl>)item;
                }
            if (Failed != null)
                foreach (var item in Failed.GetInvocationList())
                {
                    Failed -= (Action<IMediaPlayControl, Exception>)item;
                }
            if (LicenseFailed != null)
                foreach (var item in LicenseFailed.GetInvocationList())
                {
                    LicenseFailed -= (Action<IMediaPlayControl, Exception>)item;
                }
            if (Seeked != null)
                foreach (var item in Seeked.GetInvocationList())
                {
                    Seeked -= (Action<IMediaPlayControl, TimeSpan>)item;
                }
            if (Resumed != null)
                foreach (var item in Resumed.GetInvocationList())
                {
                    Resumed -= (Action<IMediaPlayControl>)item;
                }
            if (Paused != null)
                foreach (var item in Paused.GetInvocationList())
                {
                    Paused -= (Action<IMediaPlayControl>)item;
                }
            if (PlayStopped != null)
                foreach (var item in PlayStopped.GetInvocationList())
                {
                    PlayStopped -= (Action<IMediaPlayControl>)item;
                }
            if (PlayStarted != null)
                foreach (var item in PlayStarted.GetInvocationList())
                {
                    PlayStarted -= (Action<IMediaPlayControl>)item;
                }

        }

        #endregion
    }
}
