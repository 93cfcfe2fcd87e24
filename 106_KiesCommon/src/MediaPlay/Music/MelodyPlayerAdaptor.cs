/*
 * Plays ringtone-type audio through a lazily created MelodyDecoder, while the MediaPlayStrategy
 * base tracks open state, playback events and the progress timer. Play opens on demand, records
 * playState, queues the decoder's Play onto the WPF UI dispatcher and then calls the base. Pause,
 * Seek and Close read playState to decide how to drive the decoder. Close hands decoder teardown
 * to the UI thread, either queued or waited on, then clears the decoder so the next MelodyDecoder
 * access creates a new one. The constructor hooks the main window's Closing event so an open track
 * is closed when the window goes away.
 */
namespace Kies.Common.MediaPlay.Music
{
    using System;
    using System.Threading;
    using System.Windows.Threading;
    using System.Runtime.CompilerServices;

    using Kies.Common.Multimedia;
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.MediaPlay;
    using System.Diagnostics;

    /// <summary>
    /// MelodyPlayerAdaptor 의 Summary 설명입니다.
    /// </summary>
#pragma warning disable CS0067 // The event 'MelodyPlayerAdaptor.ErrorOccurred' is never used
    class MelodyPlayerAdaptor : MediaPlayStrategy
    {
        /// <summary>
        /// Extensions come from the music definitions, filtered to entries whose media type is
        /// MT_AUDIO_RINGTONE, and are computed once per instance.
        /// </summary>
        private string[] _supportedExtensions = KiesSupportedMediaDefinitions.MusicDefinitions.GetExtensions(info => info.MediaType == EMediaType.MT_AUDIO_RINGTONE);

        /// <summary>
        /// Backing delegate for Ended; the progress timer invokes it when Current reaches Total,
        /// and closes the player itself when nobody is subscribed.
        /// </summary>
        private Action<IMediaPlayControl> _canplaythrough;
        private Action<IMediaPlayControl, double> _volumeChanged;
        private TimeSpan _prevTime;
        /// <summary>
        /// Tracks which decoder calls Seek and Close must issue; it is set by Play, Pause, Stop and
        /// Close and is never read back from the decoder.
        /// </summary>
        private PlayStates playState = PlayStates.Stop;
        /// <summary>
        /// Starts at 0.5, but the decoder only receives a volume once the Volume setter runs.
        /// </summary>
        private double _volume = 0.5;

        // 디코더
        private MelodyDecoder _decoder = null;
        /// <summary>
        /// Creates the decoder on first access. Close sets _decoder to null, so any later access,
        /// including reading Total, Current or Volume, builds a fresh, unopened decoder.
        /// </summary>
        private MelodyDecoder MelodyDecoder
        {
            get 
            {
                if ( _decoder == null )
                    _decoder = new MelodyDecoder();

                return _decoder;
            }
        }

        #region Public Properteis

        /// <summary>
        /// 지원되는 확장자 목록 반환
        /// </summary>
        #region public override string[] SupportedExtensions
        public override string[] SupportedExtensions { get { return _supportedExtensions; } }
        #endregion
        /// <summary>
        /// 지원 되는 연속된 미디어 타입을 반환
        /// </summary>
        #region public override EMediaType MediaType
        public override EMediaType MediaType { get { return KiesSupportedMediaDefinitions.MusicDefinitions.GetMediaType(Source); } }
        #endregion

        /// <summary>
        /// 실제 이 플레이어가 실행되는 미디어 타입을 반환
        /// </summary>
        #region public override EMediaType PlayerMediaType
        public override EMediaType PlayerMediaType { get { return EMediaType.MT_AUDIO_MP3; } }
        #endregion

        #endregion

        #region Public Events
        
        #region public override event Action<IMediaPlayControl> Ended
        public override event Action<IMediaPlayControl> Ended
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this._canplaythrough += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._canplaythrough -= value; }
        }
		#endregion
        
		#region public override event Action<IMediaPlayControl, double> VolumeChanged
        public override event Action<IMediaPlayControl, double> VolumeChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this._volumeChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._volumeChanged -= value; }
        }
        #endregion

        #endregion

        public MelodyPlayerAdaptor()
        {
            // Requires a running WPF Application with a MainWindow at construction time; without
            // one this line throws NullReferenceException.
            System.Windows.Application.Current.MainWindow.Closing += MainWindow_Closing;
        }

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing the window with nothing open does nothing, so the window can close without
            // touching the decoder.
            if ( this.IsOpen )
            {
                this.Close();
            }
        }

        #region Public Virtual Methods

        #region public override bool Play()

        public override bool Play()
        {
            bool ret = false;

            // Opens lazily; a failed Open leaves IsOpen false, skips both the decoder and base
            // calls, and Play returns false.
            if ( this.IsOpen == false )
            {
                this.IsOpen = this.Open();
            }

            // 오픈 성공시에 실행
            if ( this.IsOpen == true )
            {
                this.playState = PlayStates.Play;

                // BeginInvoke only queues the decoder's Play on the UI thread, so base.Play and
                // the return happen before the decoder starts; even when called on the UI thread
                // it runs after this method returns.
                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    this.MelodyDecoder.Play();
                }));

                ret = base.Play();
            }

            Debug.WriteLine(string.Format("{0} => Play ret : {1}", "MelodyPlayerAdaptor", ret));
            return ret;
        }

        /// <summary>
        /// Same sequence as Play(), but passes isInvokePlayEvent on to the base, which decides
        /// whether the play event is raised.
        /// </summary>
        public override bool Play(bool isInvokePlayEvent)
        {
            bool ret = false;
            if ( this.IsOpen == false )
            {
                this.IsOpen = this.Open();
            }

            // 오픈 성공시에 실행
            if ( this.IsOpen == true )
            {
                playState = PlayStates.Play;

                System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    MelodyDecoder.Play();
                }));

                ret = base.Play(isInvokePlayEvent);
            }

            Debug.WriteLine(string.Format("{0} => Play ret : {1}", "MelodyPlayerAdaptor", ret));
            return ret;
        }
		#endregion

        #region public override bool Stop()
        public override bool Stop()
        {
            // Only the local state and the base change here; the decoder itself is not stopped,
            // and Close is what stops and releases it.
            this.playState = PlayStates.Stop;
            return base.Stop();
        }
		#endregion

        #region public override bool Open()
        public override bool Open()
        {
            // Blocks the calling thread for 300 ms before every open, including opens triggered
            // from Play.
            Thread.Sleep(300);

            // IsOpen is taken straight from the decoder's result, so a failed open both reports
            // the error and leaves the adaptor closed.
            this.IsOpen = MelodyDecoder.Open( Source );

            // 오픈 성공시에 실행
            if ( this.IsOpen == true )
            {
                // base.Open runs only on success, so the base never sees a source that the decoder
                // rejected.
                base.Open(); 
            }
            else
            {
                Error( new Exception( "MelodyDecoder : 파일을 열수 없습니다." ));
            }

            Debug.WriteLine(string.Format("{0} => Open ret : {1}", "MelodyPlayerAdaptor", this.IsOpen));

            return this.IsOpen;
        }
		#endregion
        
		#region public override bool Close()
        public override bool Close()
        {
			// ThreadState.Aborted  상태일시에도 UI Thread에서 Invoke를 호출하면 
            // 해당 Thread의 동작을 기다리게되므로 교착 상태에 빠지게된다. 
            // 따라서 이런 형태로 구성했다.
            

            // ApplicationClosingProcessor 호출로 Main Window에서 ShutDown exception이 발생할경우의 예외처리
            // 예외가 발생하면 MediaPlayStrategy의 Close 메소드가 호출 안되어 warning 및 critical error 발생을 방지
            if ( System.Windows.Application.Current != null )
            {
                // When stopped and called off the UI thread, teardown is queued with BeginInvoke so
                // this call never waits on the UI thread. On the UI thread it runs at once below, so
                // a Play that follows opens the next track after it, not before.
                if ( playState == PlayStates.Stop && !System.Windows.Application.Current.Dispatcher.CheckAccess() )
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                    {
                        if ( _decoder != null )
                        {
                            MelodyDecoder.Stop();
                            MelodyDecoder.Close();
                        }
                        _decoder = null;
                    })); 
                }
                else
                {
                    // When playing or paused, or on the UI thread, the call waits for the UI thread to
                    // stop and close the decoder, plus a 300 ms pause; any exception, such as one thrown
                    // during shutdown, is swallowed so base.Close still runs.
                    try
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
                        {                            
                            if ( _decoder != null )
                            {
                                MelodyDecoder.Stop();
                                MelodyDecoder.Close();
                                Thread.Sleep(300);
                            }
                            _decoder = null;
                        }));
                    }
                    catch ( Exception e )
                    {
                        e.ToString();
                    }
                }

            }
            // Reset whichever branch ran, so a later Close from a worker thread takes the queued
            // path.
            playState = PlayStates.Stop;
            Debug.WriteLine(string.Format("{0} => Close ret : {1}", "MelodyPlayerAdaptor", true ));

            return base.Close();
        }
		#endregion

        #region protected override void _progressTimer_Tick(object sender, EventArgs e)
        /// <summary>
        /// While Current is at or past Total, Ended subscribers are raised on every tick until they
        /// stop or close the player; with no subscriber, the adaptor closes itself. Exceptions,
        /// such as ones from the decoder getters, are only traced, so the timer keeps running.
        /// </summary>
        protected override void _progressTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Example: with GetLength returning 30 and GetPosition returning 30, Total and
                // Current are both 30 s, so the end branch runs.
                if (this.Total <= this.Current)
                {
                    if (_canplaythrough != null)
                    {
                        _canplaythrough(this);
                    }
                    else
                    {
                        this.Close();
                    }
                }
            }
            catch ( Exception ex )
            {
                Trace.WriteLine(string.Format("progressTick Exception : {0}", ex.StackTrace));
            }
        }
		#endregion
        #endregion

        #region Public Override Properties

        #region public override double Volume
        public override double Volume
        {
            get { return _volume; }
            set
            {
                _volume = value;
                // set volume
                this.MelodyDecoder.SetVolume((long)(_volume * 127));
                if (_volumeChanged != null)
                {
                    _volumeChanged(this, value);
                }
            }
        }

        #endregion

        #region public override TimeSpan Total
        public override TimeSpan Total
        {
            get
            {
                // Read from the decoder on each access, in seconds.
                return TimeSpan.FromSeconds(this.MelodyDecoder.GetLength());
            }
        }

        #endregion

        #region public override TimeSpan Current
        public override TimeSpan Current
        {
            get
            {
                return TimeSpan.FromSeconds(this.MelodyDecoder.GetPosition());
            }
        }

        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        public override TimeSpan PrevTime
        {
            get
            {
                return _prevTime;
            }
            set
            {
                _prevTime = value;
            }
        }

        #endregion

        #endregion

        #region public override bool Seek(TimeSpan time)

        public override bool Seek(TimeSpan time)
        {
            // The position is set synchronously on the UI thread, so the calls below run after the
            // move has finished.
            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                MelodyDecoder.SetPosition(time.TotalSeconds);
            }));

            // When playing, Play is issued again on the calling thread. When paused, Play then
            // Pause is issued so the decoder ends up paused. When stopped, only the position
            // changes.
            if (playState == PlayStates.Play)
            {
                MelodyDecoder.Play();
            }
            else if (playState == PlayStates.Pause)
            {
                MelodyDecoder.Play();
                MelodyDecoder.Pause();
            }
            base.Seek(time);
            return true;
        }
        #endregion

        #region public override bool Resume()
        public override bool Resume()
        {
            // Acts only when open, and unlike Play it calls the decoder directly on the calling
            // thread and leaves playState unchanged.
            bool ret = IsOpen;

            if (ret)
            {
                MelodyDecoder.Play();
                base.Resume();
            }

            return ret;
        }
        #endregion
        
		#region public override bool Pause()
        public override bool Pause()
        {
            // playState is set first, so a Seek made during the pause re-pauses the decoder.
            this.playState = PlayStates.Pause;
            MelodyDecoder.Pause();
            return base.Pause();
        }
        #endregion

    }

}
