/*
 * Plays music files and HTTP streams by passing each MediaPlayStrategy operation to a lazily
 * created BassManager, and calls the base implementation only when the manager call succeeds. Open
 * chooses between a local path and a reachable URL. Play and Play(bool) open on demand before
 * starting, and PlayStart reapplies the stored volume each time playback begins. End of track is
 * reported through Ended, either from the manager's end-position event or from the progress timer
 * once Current reaches Total. Volume is kept in _volume so it survives reopening, and it is pushed
 * to the manager on every change.
 */
namespace Kies.Common.MediaPlay
{
    using Un4seen.Bass;
    using Kies.Common.Util;
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.MediaPlay;
    using System;
    using System.IO;
    using System.Net;

    internal class BassPlayerAdaptor : MediaPlayStrategy
    {
        /// <summary>
        /// Created on first access through the BassManager property, which also subscribes to its
        /// end-position event; the constructor triggers that first access.
        /// </summary>
        private BassManager _bassManager;
        private string[] _supportedExtensions = KiesSupportedMediaDefinitions.MusicDefinitions.GetExtensions();
        private TimeSpan _prevTime;
        /// <summary>
        /// Stored volume that PlayStart reapplies; the BassManager property resets it to 0.5 when
        /// it creates the manager.
        /// </summary>
        private double _volume = 0.5;

        public override event Action<IMediaPlayControl> Ended;

        public override event Action<IMediaPlayControl, double> VolumeChanged;

        public BassPlayerAdaptor()
        {
            // Reading BassManager here creates the manager and wires its end event, then marks the
            // manager's play state as stalled before anything is opened.
            this.BassManager._playState = (int)BASSActive.BASS_ACTIVE_STALLED;
        }

        /// <summary>
        /// Probes a source string with a blocking HTTP GET and returns true only for a 200 OK
        /// response. A malformed URI, a network or HTTP error, any other exception, or any other
        /// status all give false.
        /// </summary>
        private bool IsUrlAvailable(string url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.1; Trident/4.0; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; .NET4.0C; MS-RTC LM 8; Tablet PC 2.0)";
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        return true;
                    }
                }
            }
            catch (WebException)
            {
                return false;
            }
            catch (UriFormatException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        public override bool Close()
        {
            // Playback is stopped before the base close runs; the base close result is returned
            // even when Stop fails.
            this.Stop();
            return base.Close();
        }

        public override bool Resume()
        {
            // Nothing is resumed and false is returned unless a source is open; the manager's Play
            // result is not checked here.
            bool isOpen = this.IsOpen;
            if (isOpen)
            {
                this.BassManager.Play();
                base.Resume();
            }
            return isOpen;
        }

        public override bool Open()
        {
            // A local file wins over a URL: the URL probe runs only when no file exists at Source.
            // Each failure path reports through base.Error, and IsOpen stays false, so the next
            // Play tries Open again.
            this.IsOpen = false;
            if (System.IO.File.Exists(base.Source))
            {
                this.IsOpen = this.BassManager.SetSource(base.Source);
                if (this.IsOpen)
                {
                    base.Open();
                }
                else
                {
                    string lastErrorStr = this.BassManager.GetLastErrorStr();
                    OBRARENLogger.Log("[BassPlayerAdaptor] Open Error : " + lastErrorStr);
                    base.Error(new Exception("파일을 열수 없습니다. : " + lastErrorStr));
                }
            }
            else if (this.IsUrlAvailable(base.Source))
            {
                // Reached only after the probe saw a 200 response; the manager then opens the same
                // string as a stream.
                this.IsOpen = this.BassManager.SetUrlSource(base.Source);
                if (this.IsOpen)
                {
                    base.Open();
                }
                else
                {
                    string lastErrorStr = this.BassManager.GetLastErrorStr();
                    OBRARENLogger.Log("[BassPlayerAdaptor] Open Error : " + lastErrorStr);
                    base.Error(new Exception("파일을 열수 없습니다. : " + lastErrorStr));
                }
            }
            else
            {
                // Neither a file nor a reachable URL. The error is raised without the log entry
                // the other failure paths write, and it uses whatever error text the manager last
                // recorded.
                string lastErrorStr = this.BassManager.GetLastErrorStr();
                base.Error(new Exception("파일을 열수 없습니다. : " + lastErrorStr));
            }
            return this.IsOpen;
        }

        public override bool Pause()
        {
            bool isPaused = this.BassManager.Pause();
            if (isPaused)
            {
                base.Pause();
            }
            return isPaused;
        }

        public override bool Play()
        {
            // Reopens when nothing is open, or when Source differs from what the manager last
            // loaded, so assigning a new Source and calling Play switches tracks. If opening
            // fails, base.Play still runs and false is returned.
            if (!this.IsOpen || ((base.Source != null) && (this.BassManager.Source != base.Source)))
            {
                this.IsOpen = this.Open();
            }
            if (this.IsOpen)
            {
                bool isPlaying = this.BassManager.Play();
                if (isPlaying)
                {
                    this.PlayStart();
                    base.Play();
                    return true;
                }
                string lastErrorStr = this.BassManager.GetLastErrorStr();
                OBRARENLogger.Log("[BassPlayerAdaptor] Play Error : " + lastErrorStr);
                base.Error(new Exception("BassManager : 재생할수 없습니다." + lastErrorStr));
                return false;
            }
            base.Play();
            return false;
        }

        public override bool Play(bool isInvokePlayEvent)
        {
            // Unlike Play(), this overload does not compare Source with the manager's loaded
            // source, so it plays the already loaded track even after Source changes, as long as
            // it is open; isInvokePlayEvent is passed on to the base.
            if (!this.IsOpen)
            {
                this.IsOpen = this.Open();
            }
            if (this.IsOpen)
            {
                bool isPlaying = this.BassManager.Play();
                if (isPlaying)
                {
                    this.PlayStart();
                    base.Play(isInvokePlayEvent);
                    return true;
                }
                string lastErrorStr = this.BassManager.GetLastErrorStr();
                OBRARENLogger.Log("[BassPlayerAdaptor] Play Error : " + lastErrorStr);
                base.Error(new Exception("BassManager : 재생할수 없습니다." + lastErrorStr));
                return false;
            }
            base.Play(isInvokePlayEvent);
            return false;
        }

        public override bool PlayStart()
        {
            // Pushes the stored volume to the manager at each start through the Volume setter, so
            // VolumeChanged is raised every time playback begins.
            this.Volume = this._volume;
            return base.PlayStart();
        }

        protected override void _progressTimer_Tick(object sender, EventArgs e)
        {
            // Current and Total are both read from the manager on each tick. With nothing loaded
            // both are zero, so the track is stopped but the check below suppresses Ended. A
            // 180-second track raises Ended on the first tick at or past 180 seconds.
            if (this.Current >= this.Total)
            {
                this.Stop();
                if (TimeSpan.FromMilliseconds(0.0) < this.Total)
                {
                    Action<IMediaPlayControl> ended = this.Ended;
                    if (null != ended)
                    {
                        ended(this);
                    }
                }
            }
        }

        public override bool Seek(TimeSpan time)
        {
            // The manager takes a fraction of the track rather than a time: seeking to 30 s in a
            // 120 s track passes 0.25. A loaded track with a nonzero Total is needed for a
            // meaningful fraction.
            double pos = time.TotalSeconds / this.Total.TotalSeconds;
            bool isPositionSet = this.BassManager.SetPosition(pos);
            if (isPositionSet)
            {
                base.Seek(time);
            }
            return isPositionSet;
        }

        public void SetEqualizer(int mode)
        {
            // Only preset numbers 0 to 14 reach the manager, and anything else is ignored
            // silently. The field is read directly; the constructor has already filled it.
            if ((mode >= 0) && (mode <= 14))
            {
                this._bassManager.SetPreset(mode);
            }
        }

        public override bool Stop()
        {
            // base.Stop runs only when the manager reports a successful stop, so base state is
            // left unchanged when the stop fails.
            bool isStopped = this.BassManager.Stop();
            if (isStopped)
            {
                base.Stop();
            }
            return isStopped;
        }

        /// <summary>
        /// Raised by the manager when playback reaches its end position; it forwards to Ended the
        /// same way the progress timer does.
        /// </summary>
        private void _bassManager_EndPositionEvent()
        {
            Action<IMediaPlayControl> ended = this.Ended;
            if (null != ended)
            {
                ended(this);
            }
        }

        public override EMediaType MediaType
        {
            get
            {
                // Derived from the extension table for the current Source, while PlayerMediaType
                // always reports audio.
                return KiesSupportedMediaDefinitions.MusicDefinitions.GetMediaType(base.Source);
            }
        }

        public override EMediaType PlayerMediaType
        {
            get
            {
                return EMediaType.MT_AUDIO;
            }
        }

        private BassManager BassManager
        {
            get
            {
                // The field is assigned before Volume is set, so the Volume setter's own read of
                // this property returns the new manager instead of creating another. Creating the
                // manager resets the stored volume to 0.5 and raises VolumeChanged.
                if (this._bassManager == null)
                {
                    this._bassManager = new BassManager();
                    this._bassManager.EndPositionEvent += new BassManager.EndPositionHandler(this._bassManager_EndPositionEvent);
                    this.Volume = 0.5;
                }
                return this._bassManager;
            }
        }

        public override TimeSpan Current
        {
            get
            {
                // Elapsed seconds from the manager, read on every access, including each timer
                // tick.
                return TimeSpan.FromSeconds((double)this.BassManager.GetElapsed());
            }
        }

        public override TimeSpan PrevTime
        {
            get
            {
                return this._prevTime;
            }
            set
            {
                this._prevTime = value;
            }
        }

        public override string[] SupportedExtensions
        {
            get
            {
                return this._supportedExtensions;
            }
        }

        public override TimeSpan Total
        {
            get
            {
                // Track length in seconds from the manager, read again on every access, including
                // each timer tick and each Seek.
                return TimeSpan.FromSeconds(this.BassManager.GetDuration());
            }
        }

        public override double Volume
        {
            get
            {
                return this._volume;
            }
            set
            {
                // The field is set before the manager call, so a later PlayStart reapplies the
                // value even if no track was open yet; subscribers receive the value as assigned.
                this._volume = value;
                this.BassManager.SetVolume(this._volume);
                Action<IMediaPlayControl, double> volumeChanged = this.VolumeChanged;
                if (null != volumeChanged)
                {
                    volumeChanged(this, value);
                }
            }
        }
    }
}
