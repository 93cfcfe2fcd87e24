/*
 * Plays local music files on the networked AllShare renderer currently selected in the plugin
 * host, mapping the MediaPlayStrategy contract onto the device's PlayMedia, PauseMedia,
 * ResumeMedia, StopMedia and SeekMedia calls. Renderer state comes back through
 * CurrentStateChanged, which copies device pauses and plays into this player and raises Ended when
 * the device stops by itself. The Play overloads remember the last source sent to the device in
 * prevSource, so the file is opened and its metadata looked up only when the track changes. Before
 * sending a new track they loop in CheckAllSharePlayable until the renderer has left PLAYING or
 * PAUSED. _isForceStop tells stops requested here apart from stops the device reports, and the
 * base progress timer asks the device for its time once per second.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using Kies.Interface.AllShare;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.Metadata;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Data;

namespace Kies.Common.MediaPlay
{
    /// <summary>
    /// Relies on the base strategy for ProgressTimer, IsOpen, Source and CurrentPlayState, and adds
    /// device calls around the base Play, Stop, Seek, Pause and Resume.
    /// </summary>
    class AllSharePlayToAdaptor : MediaPlayStrategy
    {
        private IPluginHost _pluginHost = null;
        private string[] _supportedExtensions = KiesSupportedMediaDefinitions.MusicDefinitions.GetExtensions();
        /// <summary>
        /// Set by Open from the file's metadata duration; it stays zero until a file has been
        /// opened.
        /// </summary>
        private TimeSpan _total = TimeSpan.FromSeconds(0);
        private TimeSpan _prevTime;
        private double _volume = 0.5;
        /// <summary>
        /// Last renderer state handled by the state handler, used to drop repeated notifications
        /// and to spot a STOPPED that follows BUFFERING.
        /// </summary>
        private AllShareState prevState = AllShareState.UNKNOWN;
        /// <summary>
        /// Set by Stop just before StopMedia and cleared just before each PlayMedia, so the STOPPED
        /// notification caused by our own stop does not raise Ended.
        /// </summary>
        private bool _isForceStop = false;
        private event Action<IMediaPlayControl> _EndedEvent;
        /// <summary>
        /// Source last pushed to the device; it is cleared to null when Play is called with an
        /// empty Source.
        /// </summary>
        private string prevSource = string.Empty;
        private event Action<IMediaPlayControl, double> _VolumeChangedEvent;
        /// <summary>
        /// Set by the progress tick once the device time reaches Total.
        /// </summary>
        private bool _isReachEnd = false;
        /// <summary>
        /// Both handlers are wired only when the host has an AllShareCenter; without one no device
        /// events reach this player.
        /// </summary>
        public AllSharePlayToAdaptor(IPluginHost pluginHost)
        {
            this._pluginHost = pluginHost;
            if (pluginHost.AllShareCenter != null)
            {
                pluginHost.AllShareCenter.CurrentSelectionChanged += new OnCurrentSelectedDeviceChangedEvent(AllShareCenter_CurrentSelectionChanged);
                pluginHost.AllShareCenter.CurrentStateChanged += new OnCurrentStateChangedEvent(AllShareCenter_CurrentStateChanged);
            }
        }

        /// <summary>
        /// Repeated notifications of the same state are ignored, because prevState is updated only
        /// at the end of this method.
        /// </summary>
        void AllShareCenter_CurrentStateChanged(AllShareState state)
        {
            if (prevState == state)
            {
                return;
            }

            switch (state)
            {
                case AllShareState.PAUSED:
                    if (this.CurrentPlayState != PlayStates.Pause)
                    {
                        this.Pause();
                    }
                    break;

                case AllShareState.PLAYING:
                    if (this.CurrentPlayState != PlayStates.Play)
                    {
                        // The restart is queued on the application dispatcher rather than run
                        // inline, and it is skipped if by then the host player has no source.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                        new System.Action(() =>
                        {
                            if (this._pluginHost.Player.Source != null)
                                this.Play();
                        }));
                    }
                    break;

                case AllShareState.STOPPED:
                    // A device stop counts as end of track only when this player is not already
                    // stopped, the stop did not come from our own Stop, and the renderer was not
                    // buffering just before.
                    if (this.CurrentPlayState != PlayStates.Stop && _isForceStop == false)
                    {
                        if (_EndedEvent != null && prevState != AllShareState.BUFFERING)
                        {
                            _EndedEvent(this);
                        }
                    }
                    break;
            }
            prevState = state;
        }


        void AllShareCenter_CurrentSelectionChanged(IAllShareDevice oldDevice, IAllShareDevice newDevice)
        {
        }

        public override EMediaType MediaType
        {
            get { return KiesSupportedMediaDefinitions.MusicDefinitions.GetMediaType(this.Source); }
        }

        public override EMediaType PlayerMediaType
        {
            get { return EMediaType.MT_AUDIO; }
        }

        public override string[] SupportedExtensions
        {
            get { return this._supportedExtensions; }
        }

        public override TimeSpan Total
        {
            get { return this._total; }
        }

        /// <summary>
        /// Reads the selected device's CurrentTime, which the progress tick asks the device to
        /// refresh through RequestCurrentTime; without a device it is zero.
        /// </summary>
        public override TimeSpan Current
        {
            get
            {
                if (this._pluginHost != null && this._pluginHost.AllShareCenter != null && this._pluginHost.AllShareCenter.CurrentSelectedDevice != null)
                    return this._pluginHost.AllShareCenter.CurrentSelectedDevice.CurrentTime;
                else
                    return TimeSpan.FromSeconds(0);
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

        public override double Volume
        {
            get
            {
                return _volume;
            }

            set
            {
                this._volume = value;
            }
        }


        /// <summary>
        /// Compares Source with the device's current media path. For a new track, a playing or
        /// paused device is stopped first, a buffering device makes the call fail and Source fall
        /// back to prevSource, and CheckAllSharePlayable must succeed before PlayMedia. For the
        /// same track, a paused device resumes and a stopped or unknown one is restarted. If no
        /// device is selected, no device call is made but the base timer still starts and true is
        /// returned.
        /// </summary>
        public override bool Play()
        {
            if (this._pluginHost.AllShareCenter.CurrentSelectedDevice != null)
            {
                // An empty source clears prevSource, so the next non-empty source always counts as
                // changed and is reopened.
                if (string.IsNullOrEmpty(this.Source))
                {
                    prevSource = null;
                    return false;
                }

                if (this._pluginHost.AllShareCenter.CurrentSelectedDevice.CurrentMediaPath != this.Source)
                {
                    switch (this._pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState)
                    {
                        case AllShareState.PLAYING:
                        case AllShareState.PAUSED:
                            this.Stop();
                            break;

                        case AllShareState.BUFFERING:
                            this.Source = this.prevSource;
                            return false;

                    }

                    if (CheckAllSharePlayable() == false)
                        return false;


                    // Open runs only when the source really changed, which keeps the file stat and
                    // metadata lookup off repeated plays of the same track.
                    if (prevSource != Source)
                    {
                        this.prevSource = this.Source;
                        this.Open();
                    }

                    _isForceStop = false;
                    _pluginHost.AllShareCenter.CurrentSelectedDevice.PlayMedia(this.Source, SetMusicMetadata());
                }
                else
                {
                    switch (this._pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState)
                    {
                        case AllShareState.PAUSED:
                            _pluginHost.AllShareCenter.CurrentSelectedDevice.ResumeMedia();
                            break;

                        case AllShareState.UNKNOWN:
                        case AllShareState.STOPPED:

                            if (this.prevSource != Source)
                            {
                                this.prevSource = Source;
                                this.Open();
                            }

                            _isForceStop = false;
                            _pluginHost.AllShareCenter.CurrentSelectedDevice.PlayMedia(this.Source, this.SetMusicMetadata());

                            break;
                    }
                }
            }
            // The one-second interval sets how often the tick polls the device for its time.
            this.ProgressTimer.Interval = TimeSpan.FromMilliseconds(1000);
            base.Play();

            return true;
        }

        public override bool BasePlay()
        {
            this.ProgressTimer.Interval = TimeSpan.FromMilliseconds(1000);
            base.BasePlay();
            return true;
        }

        /// <summary>
        /// Decides a track change by comparing with prevSource instead of the device's media path.
        /// On the same track it returns false while the device is PLAYING or BUFFERING, so no
        /// second PlayMedia is sent, and base.Play is skipped.
        /// </summary>
        public override bool Play(bool isInvokePlayEvent)
        {
            if (this._pluginHost.AllShareCenter.CurrentSelectedDevice != null)
            {
                if (this.prevSource != Source)
                {
                    switch (this._pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState)
                    {
                        case AllShareState.PLAYING:
                        case AllShareState.PAUSED:
                            this.Stop();
                            break;

                        case AllShareState.BUFFERING:
                            this.Source = this.prevSource;
                            return false;
                    }
                    if (CheckAllSharePlayable() == false)
                        return false;


                    if (this.prevSource != Source)
                    {
                        this.prevSource = this.Source;
                        this.Open();

                        this._isForceStop = false;
                        _pluginHost.AllShareCenter.CurrentSelectedDevice.PlayMedia(this.Source, this.SetMusicMetadata());
                    }
                }
                else
                {
                    switch (this._pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState)
                    {
                        case AllShareState.PAUSED:
                            _pluginHost.AllShareCenter.CurrentSelectedDevice.ResumeMedia();
                            break;

                        case AllShareState.BUFFERING:
                        case AllShareState.PLAYING:
                            return false;

                        case AllShareState.UNKNOWN:

                        case AllShareState.STOPPED:
                            if (CheckAllSharePlayable() == false)
                                return false;

                            if (this.prevSource != Source)
                            {
                                this.prevSource = Source;
                                this.Open();
                            }

                            this._isForceStop = false;
                            _pluginHost.AllShareCenter.CurrentSelectedDevice.PlayMedia(this.Source, this.SetMusicMetadata());

                            break;
                    }
                }
            }
            this.ProgressTimer.Interval = TimeSpan.FromMilliseconds(1000);
            base.Play(isInvokePlayEvent);

            return true;
        }

        /// <summary>
        /// Metadata is filled only when the host playlist provider's ToString matches the music
        /// manager provider name and its Source is a DataView that has an AlbumArtLocalPath column.
        /// Otherwise an empty metadata object is returned.
        /// </summary>
        private AllShareMusicMetaData SetMusicMetadata()
        {
            AllShareMusicMetaData allShareMetaData = new AllShareMusicMetaData();

            if (this._pluginHost.Player.PlayListProvider != null && this._pluginHost.Player.PlayListProvider.ToString() == "Kies.Plugin.MusicManager.MusicPlaylistProvider")
            {
                DataView dv = (this._pluginHost.Player.PlayListProvider as PlaylistProviderBase).Source as DataView;
                if (dv != null)
                {
                    try
                    {
                        if (dv.Table.Columns.Contains("AlbumArtLocalPath") == true)
                        {
                            // Single quotes in the path are doubled so they stay inside the filter
                            // literal; for example O'Neil.mp3 becomes FilePath='O''Neil.mp3'.
                            var row = dv.ToTable().Select("FilePath='" + (Source ?? string.Empty).Replace("'", "''") + "'");

                            if (row.Length > 0)
                            {
                                allShareMetaData.Title = row[0]["Title"].ToString();
                                allShareMetaData.Artist = row[0]["Artist"].ToString();
                                allShareMetaData.Genre = row[0]["Genre"].ToString();
                                // DateModified is expected to hold the Int64 text form of a
                                // DateTime binary value; a parse failure lands in the catch below.
                                allShareMetaData.AlbumDate = DateTime.FromBinary(Int64.Parse(row[0]["DateModified"].ToString()));
                                allShareMetaData.AlbumArtPath = row[0]["AlbumArtLocalPath"].ToString();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Kies.Interface.Util.KiesLogger.Log(e.ToString());
                    }
                }
                else
                {
                    allShareMetaData = ResetAllShareMusicMetadata();
                }
            }
            else
            {
                allShareMetaData = ResetAllShareMusicMetadata();
            }

            return allShareMetaData;
        }

        /// <summary>
        /// Sets every string field to empty, while AlbumDate keeps its default value.
        /// </summary>
        private AllShareMusicMetaData ResetAllShareMusicMetadata()
        {
            return new AllShareMusicMetaData()
                {
                    AlbumArtPath = String.Empty,
                    Artist = String.Empty,
                    Genre = String.Empty,
                    Title = String.Empty,
                    UserName = String.Empty,
                };
        }

        /// <summary>
        /// Loops while the device reports PLAYING or PAUSED. Each pass runs synchronously on the
        /// dispatcher thread, sleeps one second, and re-sends StopMedia on passes where count is 4,
        /// 8 or 12. Once count passes 15, which takes sixteen passes or about sixteen seconds, the
        /// host player is closed and false is returned.
        /// </summary>
        private bool CheckAllSharePlayable()
        {
            int count = 0;

            while (_pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState == AllShareState.PLAYING ||
                   _pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState == AllShareState.PAUSED)
            {
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate()
                {
                    System.Threading.Thread.Sleep(1000);
                    if (count > 0 && count % 4 == 0)
                    {
                        _pluginHost.AllShareCenter.CurrentSelectedDevice.StopMedia();
                    }
                    Trace.WriteLine("AllShare Play Waiting");
                    count++;
                });

                if (count > 15)
                {
                    _pluginHost.Player.Close();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends StopMedia only when the device is neither STOPPED nor UNKNOWN. base.Stop runs only
        /// while a WPF Application exists, and RequestPlayState then asks the device to report its
        /// state again so the state handler can catch up.
        /// </summary>
        public override bool Stop()
        {
            if (this._pluginHost.AllShareCenter.CurrentSelectedDevice != null)
            {
                if (this._pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState != AllShareState.STOPPED &&
                    this._pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState != AllShareState.UNKNOWN)
                {
                    _isForceStop = true;
                    this._pluginHost.AllShareCenter.CurrentSelectedDevice.StopMedia();
                }
            }

            if (System.Windows.Application.Current != null)
            {
                base.Stop();
            }

            if (this._pluginHost.AllShareCenter.CurrentSelectedDevice != null)
            {
                this._pluginHost.AllShareCenter.CurrentSelectedDevice.RequestPlayState();
            }

            return true;
        }

        /// <summary>
        /// IsOpen is reset first, so a missing file returns false but leaves _total at its old
        /// value. The audio flag is tested before the video flag, and a file that is neither sets
        /// _total to zero and stays closed.
        /// </summary>
        public override bool Open()
        {
            this.IsOpen = false;

            if (File.Exists(this.Source))
            {
                if (this._pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState != AllShareState.UNKNOWN &&
                    this._pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState != AllShareState.STOPPED)
                {
                    // An active device is stopped before the new file is read, and that goes
                    // through Stop, so the resulting STOPPED event does not raise Ended.
                    this.Stop();
                }

                EMediaType type = _pluginHost.FileFormatManager.RetrieveFileMediaType(Source);
                if ((type & EMediaType.MT_AUDIO) == EMediaType.MT_AUDIO)
                {
                    AudioMetadata metadata = null;
                    this._pluginHost.MetadataManager.GetAudioMetadata(this.Source, out metadata);
                    this._total = TimeSpan.FromSeconds(metadata.Duration);
                    this.IsOpen = true;
                }
                else if ((type & EMediaType.MT_VIDEO) == EMediaType.MT_VIDEO)
                {
                    VideoMetadata metadata = null;
                    this._pluginHost.MetadataManager.GetVideoMetadata(this.Source, out metadata);
                    this._total = TimeSpan.FromSeconds(metadata.Duration);
                    this.IsOpen = true;
                }
                else
                {
                    this._total = TimeSpan.FromSeconds(0);
                }
            }

            return this.IsOpen;
        }

        /// <summary>
        /// Stops the device before the base close, so the renderer does not keep playing after the
        /// player closes.
        /// </summary>
        public override bool Close()
        {
            this.Stop();
            base.Close();
            return true;
        }

        /// <summary>
        /// Waits one second, then seeks the device to whole seconds; for example 83.9 s becomes 83.
        /// base.Seek runs even when no device is selected.
        /// </summary>
        public override bool Seek(TimeSpan time)
        {
            if (this._pluginHost.AllShareCenter.CurrentSelectedDevice != null)
            {
                System.Threading.Thread.Sleep(1000);
                this._pluginHost.AllShareCenter.CurrentSelectedDevice.SeekMedia((long)time.TotalSeconds);
            }

            base.Seek(time);
            return true;
        }


        public override event Action<IMediaPlayControl> Ended
        {
            add
            {
                this._EndedEvent += value;
            }

            remove
            {
                this._EndedEvent -= value;
            }
        }

        public override event Action<IMediaPlayControl, double> VolumeChanged
        {
            add
            {
                this._VolumeChangedEvent += value;
            }

            remove
            {
                this._VolumeChangedEvent -= value;
            }
        }

        /// <summary>
        /// Replaces the base tick and only polls while the device is PLAYING. Current is read right
        /// after the time request is sent.
        /// </summary>
        protected override void _progressTimer_Tick(object sender, EventArgs e)
        {
            if (this._pluginHost.AllShareCenter.CurrentSelectedDevice == null)
                return;

            if (this._pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState == AllShareState.PLAYING)
            {
                this._pluginHost.AllShareCenter.CurrentSelectedDevice.RequestCurrentTime();
                if (this.Current >= this.Total)
                {
                    this._isReachEnd = true;
                }
            }
        }

        /// <summary>
        /// Returns IsOpen as it was on entry, and sends ResumeMedia only when the device is not
        /// already playing.
        /// </summary>
        public override bool Resume()
        {
            bool res = IsOpen;

            if (this._pluginHost.AllShareCenter.CurrentSelectedDevice != null &&
                this._pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState != AllShareState.PLAYING)
            {
                this._pluginHost.AllShareCenter.CurrentSelectedDevice.ResumeMedia();
            }

            base.Resume();

            return res;
        }

        /// <summary>
        /// Always returns true, and sends PauseMedia only when the device is not already paused.
        /// </summary>
        public override bool Pause()
        {
            bool res = true;

            if (this._pluginHost.AllShareCenter.CurrentSelectedDevice != null &&
                this._pluginHost.AllShareCenter.CurrentSelectedDevice.PlayState != AllShareState.PAUSED)
            {
                this._pluginHost.AllShareCenter.CurrentSelectedDevice.PauseMedia();
            }

            base.Pause();

            return res;
        }

    }
}
