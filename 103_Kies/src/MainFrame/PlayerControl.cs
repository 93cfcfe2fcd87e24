/*
 * Puts one player in front of a play manager and its playlist control. Media calls go to the
 * engine that the manager reports as current, and playlist calls go to the playlist control.
 * Events from both are raised again with this object as the sender, so subscribers deal with one
 * player only. Volume and mute are kept here and applied to the engine whenever Source picks one
 * or either value changes. When there is no current engine, queries return neutral values and
 * commands return false.
 */
using System;
using System.Windows;
using Kies.Common.MediaPlay;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.Multimedia.MediaPlay.Sequence;

namespace Kies.MainFrame
{
    /// <summary>
    /// The main frame's player (the host's Player in full mode): plug-ins set a file as Source
    /// and play it here; the play manager picks the engine for each file, and the playlist
    /// control moves through the plug-in's playlist. The display options are kept here and each
    /// change is announced.
    /// </summary>
    public class PlayerControl : IPlayerControl
    {
        /// <summary>
        /// Set once in the constructor; the media members ask it for the current engine on every
        /// access and do not cache the engine.
        /// </summary>
        private IPlayManager _playManager;
        /// <summary>
        /// Fetched once from the manager in the constructor and used for all playlist calls.
        /// </summary>
        private IPlayListControl _playListControl;
        /// <summary>
        /// Holds the last value set, even when no engine took it; ResetMediaPlayControl clears it.
        /// </summary>
        private string _source;
        /// <summary>
        /// Starts at full volume and is kept while muted, so unmuting can restore it.
        /// </summary>
        private double _volume = 1.0;

        private string _displayMessageMain;
        private string _displayMessageSub;
        private bool _isMute;
        private bool _isRefresh;
        private PlayingTimeDisplayTypeEnum _playingTimeDisplayType;
        private DisplayTypeEnum _displayType;
        private RepeatTypeEnum _repeatType;
        private PlayOrderTypeEnum _playOrderType;

        public PlayerControl(IPlayManager playManager)
        {
            _playManager = playManager;
            _playListControl = playManager.GetPlayListControl();

            // Each handler raises the matching event of this class with this object as the sender;
            // the playlist control's own sender is dropped.
            _playListControl.OnPlayOrderChanged += (s, e) => { if (OnPlayOrderChanged != null) OnPlayOrderChanged(this, e); };
            _playListControl.OnRepeatTypeChanged += (s, e) => { if (OnRepeatTypeChanged != null) OnRepeatTypeChanged(this, e); };
            _playListControl.NextItemPlayed += (s, e) => { if (NextItemPlayed != null) NextItemPlayed(this, e); };
            _playListControl.PrevItemPlayed += (s, e) => { if (PrevItemPlayed != null) PrevItemPlayed(this, e); };
            _playListControl.CurrentItemPlayed += (s, e) => { if (CurrentItemPlayed != null) CurrentItemPlayed(this, e); };
            _playListControl.SpecificItemPlayed += (s, i, e) => { if (SpecificItemPlayed != null) SpecificItemPlayed(this, i, e); };
            _playListControl.PlayListProviderChanged += s => { if (PlayListProviderChanged != null) PlayListProviderChanged(this); };

            // The manager hands on the events of whichever engine plays now.
            MediaPlayManager manager = playManager as MediaPlayManager;
            // The engine events are relayed only when the manager is a MediaPlayManager; with
            // another IPlayManager these events are never raised here.
            if (manager != null)
            {
                // The engine passed by the manager is dropped, and subscribers get this player
                // instead.
                manager.ProgressUpdated += p => Raise(ProgressUpdated);
                manager.Opened += p => Raise(Opened);
                manager.Closed += p => Raise(Closed);
                manager.Played += p => Raise(Played);
                manager.Stopped += p => Raise(Stopped);
                manager.Paused += p => Raise(Paused);
                manager.Resumed += p => Raise(Resumed);
                manager.PlayStopped += p => Raise(PlayStopped);
                manager.PlayStarted += p => Raise(PlayStarted);
                manager.Ended += p => Raise(Ended);
                manager.Seeked += (p, t) => { if (Seeked != null) Seeked(this, t); };
                manager.VolumeChanged += (p, v) => { if (VolumeChanged != null) VolumeChanged(this, v); };
                manager.Failed += (p, ex) => { if (Failed != null) Failed(this, ex); };
                manager.LicenseFailed += (p, ex) => { if (LicenseFailed != null) LicenseFailed(this, ex); };
            }
        }

        /// <summary>
        /// The lambdas read the event field each time they run, so subscribers added after
        /// construction are reached too.
        /// </summary>
        private void Raise(Action<IMediaPlayControl> handler)
        {
            if (handler != null)
                handler(this);
        }

        #region IPlayerControl

        /// <summary>
        /// Raised by the setters below on every assignment, even when the value does not change.
        /// </summary>
        public event Action<IPlayerControl, DisplayTypeEnum> DisplayTypeChanged;
        public event Action<IPlayerControl, PlayingTimeDisplayTypeEnum> PlayTimeDisplayTypeChanged;
        public event Action<IPlayerControl, bool> MuteStatusChanged;
        public event Action<IPlayerControl, bool> IsRefreshrequired;
        public event Action<IPlayerControl, PlayOrderTypeEnum> PlayOrderChanged;
        public event Action<IPlayerControl, RepeatTypeEnum> RepeatTypeChanged;
        public event Action<IPlayerControl, string> DisplayMessageMainChanged;
        public event Action<IPlayerControl, string> DisplayMessageSubChanged;
        public event Action PlayButtonClicked;

        public string DisplayMessageMain
        {
            get { return _displayMessageMain; }
            set { _displayMessageMain = value; if (DisplayMessageMainChanged != null) DisplayMessageMainChanged(this, value); }
        }

        public string DisplayMessageSub
        {
            get { return _displayMessageSub; }
            set { _displayMessageSub = value; if (DisplayMessageSubChanged != null) DisplayMessageSubChanged(this, value); }
        }

        /// <summary>
        /// Muting silences the playing engine; unmuting gives it back the volume it had.
        /// </summary>
        public bool IsMute
        {
            get { return _isMute; }
            set
            {
                // Example: with Volume at 0.6, muting sets the engine to 0 and unmuting sets it to
                // 0.6 again; _volume is never changed by muting.
                _isMute = value;
                IMediaPlayControl current = CurrentPlayControl;
                if (current != null)
                    current.Volume = value ? 0 : _volume;
                // Raised even when no engine is playing.
                if (MuteStatusChanged != null) MuteStatusChanged(this, value);
            }
        }

        public bool IsRefresh
        {
            get { return _isRefresh; }
            // Only stored and announced; nothing is refreshed here.
            set { _isRefresh = value; if (IsRefreshrequired != null) IsRefreshrequired(this, value); }
        }

        public PlayingTimeDisplayTypeEnum PlayingTimeDisplayType
        {
            get { return _playingTimeDisplayType; }
            set { _playingTimeDisplayType = value; if (PlayTimeDisplayTypeChanged != null) PlayTimeDisplayTypeChanged(this, value); }
        }

        public DisplayTypeEnum DisplayType
        {
            get { return _displayType; }
            set { _displayType = value; if (DisplayTypeChanged != null) DisplayTypeChanged(this, value); }
        }

        public RepeatTypeEnum RepeatType
        {
            get { return _repeatType; }
            set { _repeatType = value; if (RepeatTypeChanged != null) RepeatTypeChanged(this, value); }
        }

        public PlayOrderTypeEnum PlayOrderType
        {
            get { return _playOrderType; }
            set
            {
                // The new order is stored before the playlist is shuffled, so handlers of
                // PlayOrderChanged see the new value.
                _playOrderType = value;
                // Every assignment of Shuffle reshuffles, even when the order already was Shuffle.
                if (value == PlayOrderTypeEnum.Shuffle)
                    _playListControl.SetShufflePlayItem();
                // This event is separate from OnPlayOrderChanged, which comes from the playlist
                // control.
                if (PlayOrderChanged != null) PlayOrderChanged(this, value);
            }
        }

        /// <summary>
        /// Set by Play(IPlugin) and PlayAt(int, IPlugin), even when the call then fails.
        /// </summary>
        public IPlugin OwnerPlugin { get; set; }

        public IMediaPlayControl CurrentPlayControl
        {
            // The manager is asked on every access.
            get { return _playManager.GetCurrentMediaPlayContol(); }
        }

        /// <summary>
        /// These values are only stored; setting them raises no event and reaches no engine.
        /// </summary>
        public Visibility VideoViewVisibility { get; set; }
        public FrameworkElement VideoScreenView { get; set; }
        public bool IsEnablePrevButton { get; set; }
        public bool IsEnableNextButton { get; set; }
        public bool EnablePlayPauseButton { get; set; }
        public bool IsEnableRepeatButton { get; set; }
        public bool IsEnablePlayTypeButton { get; set; }

        public void ResetMediaPlayControl()
        {
            // The source is cleared before the manager resets its engines.
            _source = null;
            _playManager.ResetMediaPlayControl();
        }

        #endregion

        #region IMediaPlayControl

        /// <summary>
        /// Relayed from the manager's current engine in the constructor.
        /// </summary>
        public event Action<IMediaPlayControl> ProgressUpdated;
        public event Action<IMediaPlayControl> Opened;
        public event Action<IMediaPlayControl> Closed;
        public event Action<IMediaPlayControl> Played;
        public event Action<IMediaPlayControl> Stopped;
        public event Action<IMediaPlayControl> Paused;
        public event Action<IMediaPlayControl> Resumed;
        public event Action<IMediaPlayControl> PlayStopped;
        public event Action<IMediaPlayControl> PlayStarted;
        public event Action<IMediaPlayControl> Ended;
        public event Action<IMediaPlayControl, TimeSpan> Seeked;
        public event Action<IMediaPlayControl, double> VolumeChanged;
        public event Action<IMediaPlayControl, Exception> Failed;
        public event Action<IMediaPlayControl, Exception> LicenseFailed;

        /// <summary>
        /// Setting a file picks the engine that plays it; null or empty closes the engines.
        /// </summary>
        public string Source
        {
            get { return _source; }
            set
            {
                _source = value;
                // The manager picks an engine for the file, and that engine becomes the current
                // one.
                IMediaPlayControl current = _playManager.GetMediaPlayContol(value);
                if (current != null)
                    current.Volume = _isMute ? 0 : _volume;
            }
        }

        public EMediaType MediaType
        {
            // With no engine, the values are Unknown, false, Stop, null or zero.
            get { return CurrentPlayControl != null ? CurrentPlayControl.MediaType : EMediaType.Unknown; }
        }

        public bool IsPlaying
        {
            get { return CurrentPlayControl != null && CurrentPlayControl.IsPlaying; }
        }

        public PlayStates CurrentPlayState
        {
            get { return CurrentPlayControl != null ? CurrentPlayControl.CurrentPlayState : PlayStates.Stop; }
        }

        public bool IsAudioJPEG
        {
            get { return CurrentPlayControl != null && CurrentPlayControl.IsAudioJPEG; }
            // With no engine, the value set is dropped and the getter then returns false.
            set { if (CurrentPlayControl != null) CurrentPlayControl.IsAudioJPEG = value; }
        }

        public bool IsPrevPlayFlag
        {
            get { return CurrentPlayControl != null && CurrentPlayControl.IsPrevPlayFlag; }
            set { if (CurrentPlayControl != null) CurrentPlayControl.IsPrevPlayFlag = value; }
        }

        public string PrevSource
        {
            get { return CurrentPlayControl != null ? CurrentPlayControl.PrevSource : null; }
            set { if (CurrentPlayControl != null) CurrentPlayControl.PrevSource = value; }
        }

        public TimeSpan PrevTime
        {
            get { return CurrentPlayControl != null ? CurrentPlayControl.PrevTime : TimeSpan.Zero; }
            set { if (CurrentPlayControl != null) CurrentPlayControl.PrevTime = value; }
        }

        public TimeSpan Total
        {
            get { return CurrentPlayControl != null ? CurrentPlayControl.Total : TimeSpan.Zero; }
        }

        public TimeSpan Current
        {
            get { return CurrentPlayControl != null ? CurrentPlayControl.Current : TimeSpan.Zero; }
        }

        public double Volume
        {
            get { return _volume; }
            set
            {
                // The level is always stored, but it reaches the engine only while unmuted: if
                // muted, setting 0.3 leaves the engine at 0, and unmuting later applies 0.3.
                _volume = value;
                if (CurrentPlayControl != null && !_isMute)
                    CurrentPlayControl.Volume = value;
            }
        }

        public bool Play()
        {
            // Raised before the engine check, so it fires even when there is no engine and Play
            // returns false.
            if (PlayButtonClicked != null) PlayButtonClicked();
            return CurrentPlayControl != null && CurrentPlayControl.Play();
        }

        public bool BasePlay()
        {
            // Plays without raising PlayButtonClicked.
            return CurrentPlayControl != null && CurrentPlayControl.BasePlay();
        }

        public bool Play(bool isInvokePlayEvent)
        {
            return CurrentPlayControl != null && CurrentPlayControl.Play(isInvokePlayEvent);
        }

        public bool Play(IPlugin currentPlugin)
        {
            // The owner is recorded before the engine check.
            OwnerPlugin = currentPlugin;
            return CurrentPlayControl != null && CurrentPlayControl.Play(currentPlugin);
        }

        public bool Stop()
        {
            return CurrentPlayControl != null && CurrentPlayControl.Stop();
        }

        public bool Open()
        {
            return CurrentPlayControl != null && CurrentPlayControl.Open();
        }

        public bool Close()
        {
            return CurrentPlayControl != null && CurrentPlayControl.Close();
        }

        public bool CloseHandle()
        {
            return CurrentPlayControl != null && CurrentPlayControl.CloseHandle();
        }

        public bool Resume()
        {
            return CurrentPlayControl != null && CurrentPlayControl.Resume();
        }

        public bool Pause()
        {
            return CurrentPlayControl != null && CurrentPlayControl.Pause();
        }

        public bool Seek(TimeSpan time)
        {
            return CurrentPlayControl != null && CurrentPlayControl.Seek(time);
        }

        public void InvokePlayStopEvent()
        {
            // Does nothing when there is no engine.
            if (CurrentPlayControl != null)
                CurrentPlayControl.InvokePlayStopEvent();
        }

        #endregion

        #region IPlayListControl

        /// <summary>
        /// Relayed from the playlist control in the constructor with this object as the sender.
        /// </summary>
        public event Action<IPlayListControl, IPlayOrderStrategy> OnPlayOrderChanged;
        public event Action<IPlayListControl, IRepeatStrategy> OnRepeatTypeChanged;
        public event Action<IPlayListControl, string> NextItemPlayed;
        public event Action<IPlayListControl, string> PrevItemPlayed;
        public event Action<IPlayListControl, string> CurrentItemPlayed;
        public event Action<IPlayListControl, int, string> SpecificItemPlayed;
        public event Action<IPlayListControl> PlayListProviderChanged;

        public IPlaylistProvider PlayListProvider
        {
            // Not stored here; both directions go to the playlist control.
            get { return _playListControl.PlayListProvider; }
            set { _playListControl.PlayListProvider = value; }
        }

        public bool PlayNext()
        {
            // The playlist calls go to the playlist control whether or not an engine is current.
            return _playListControl.PlayNext();
        }

        public bool PlayPrev()
        {
            return _playListControl.PlayPrev();
        }

        public bool PlayCurrent()
        {
            return _playListControl.PlayCurrent();
        }

        public bool PlayAt(int index)
        {
            return _playListControl.PlayAt(index);
        }

        public bool PlayAt(int index, IPlugin currentPlugin)
        {
            // The owner is recorded before the playlist control is asked to play.
            OwnerPlugin = currentPlugin;
            return _playListControl.PlayAt(index, currentPlugin);
        }

        public void SetMusicEqualizer(int index)
        {
            _playListControl.SetMusicEqualizer(index);
        }

        public bool IsPrevPlayItem()
        {
            return _playListControl.IsPrevPlayItem();
        }

        public bool IsNextPlayItem()
        {
            return _playListControl.IsNextPlayItem();
        }

        public void SetShufflePlayItem()
        {
            _playListControl.SetShufflePlayItem();
        }

        #endregion
    }
}
