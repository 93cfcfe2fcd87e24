/*
 * Picks a player for each file path, keeps one player connected at a time, and drives a playlist
 * from how playback turns out. The playlist controller is created on first use, and its next,
 * previous, current and specific-item events all go through TryPlay. TryPlay asks
 * GetMediaPlayContol(path) for a player, then opens it and plays it. When the player changes,
 * GetMediaPlayContol closes the old one if it is still running, moves every event subscription
 * from _prevPlayer to the new one, and sets its source. Events from the connected player are
 * raised again through this object's own events, and Ended advances the playlist on the
 * application dispatcher. _currentPlayer and _prevPlayer are shared by all these paths, and only
 * the path overload and ResetMediaPlayControl take a lock on the instance.
 */
using System;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;
using System.Windows.Threading;
using Kies.Interface.Framework;
using System.Windows;

namespace Kies.Common.MediaPlay
{
    public class MediaPlayManager : IPlayManager, IVideoPlayerUISupport, IDisposable
    {
        /// <summary>
        /// Passed to the player controller, which gives it to every adaptor as its TimerDispatcher.
        /// </summary>
        private Dispatcher _timerDispatcher;
        private IMediaPlayControl _currentPlayer;
        private IPlayListControl _playListControl;
        /// <summary>
        /// Built on first use through MediaPlayControl, and owns the fixed list of candidate
        /// players.
        /// </summary>
        private IMediaPlayerController _mediaPlayControl;
        public IMediaPlayControl CurrentPlayer
        {
            get 
            {
                return _currentPlayer; 
            }

            private set 
            {
                _currentPlayer = value;
            }
        }
        /// <summary>
        /// The player whose events are currently connected. GetMediaPlayContol compares it with
        /// CurrentPlayer to decide whether subscriptions must move. It can stay set and connected
        /// after CurrentPlayer has become null.
        /// </summary>
        private IMediaPlayControl _prevPlayer;
        private IPluginHost _pluginHost;
        /// <summary>
        /// Static, so every instance shares it. It is set when a pause is passed on, and
        /// CheckPrevSourceAndPlay reads it to pause again after restoring an earlier source.
        /// </summary>
        static bool _isCheckPauseFlag;
        public MediaPlayManager(Dispatcher timerDispatcher, IPluginHost pluginHost)
        {
            _timerDispatcher = timerDispatcher;
            _pluginHost = pluginHost;
        }
        public IPlayListControl GetPlayListControl()
        {
            return PlayListControl;
        }

        /// <summary>
        /// Going through the PlayListControl property first creates and wires the controller if
        /// needed, so the field returned below is set by then.
        /// </summary>
        public IPlayListControl GetPlayListControl(IPlaylistProvider provider)
        {
            PlayListControl.PlayListProvider = provider;
            return _playListControl;
        }

        public IPlayListControl PlayListControl
        {
            get
            {
                // Handlers are attached only when the controller is created, so each playlist
                // event is subscribed once.
                if (_playListControl == null)
                {
                    _playListControl = new PlayListController(_pluginHost);
                    _playListControl.NextItemPlayed += new Action<IPlayListControl, string>(_playListControl_NextItemPlayed);
                    _playListControl.PrevItemPlayed += new Action<IPlayListControl, string>(_playListControl_PrevItemPlayed);
                    _playListControl.CurrentItemPlayed+=new Action<IPlayListControl,string>(_playListControl_CurrentItemPlayed);
                    _playListControl.SpecificItemPlayed += new Action<IPlayListControl, int, string>(_playListControl_SpecificItemPlayed); 
                    (_playListControl as PlayListController).PlaylistProviderChanged += new Action<IPlayListControl, IPlaylistProvider>(MediaPlayManager_PlaylistProviderChanged);
                }

                return _playListControl;
            }
        }

        /// <summary>
        /// Runs when a provider is assigned while no player is current. It only picks a player for
        /// the provider's current item, without opening or playing it. A null or empty Current
        /// clears both players instead.
        /// </summary>
        void MediaPlayManager_PlaylistProviderChanged(IPlayListControl control, IPlaylistProvider provider)
        {
            if (CurrentPlayer == null && provider != null)
            {
                CurrentPlayer = GetMediaPlayContol(provider.Current);
            }
        }

        void _playListControl_SpecificItemPlayed(IPlayListControl control, int index, string filePath)
        {
            TryPlay(filePath);
        }

        void _playListControl_CurrentItemPlayed(IPlayListControl control, string filePath)
        {
            TryPlay(filePath);
        }

        /// <summary>
        /// If the previous item cannot be opened, this steps back again, so unplayable items are
        /// skipped. BeginInvoke posts the retry instead of calling it directly, so each attempt
        /// runs after this handler returns rather than nesting deeper.
        /// </summary>
        void _playListControl_PrevItemPlayed(IPlayListControl control, string filePath)
        {
            if (!TryPlay(filePath, false))
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (control != null)
                        {
                            control.PlayPrev();
                        }
                    }));
            }
        }

        /// <summary>
        /// Same skipping as the previous-item handler, but moving forward. For example, if items 3
        /// and 4 fail to open, PlayNext is posted twice and playback lands on item 5.
        /// </summary>
        void _playListControl_NextItemPlayed(IPlayListControl control, string filePath)
        {
            if (!TryPlay(filePath, false))
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (control != null)
                    {
                        control.PlayNext();
                    }
                }));
            }
        }

        /// <summary>
        /// Sends the stop notification for the outgoing player before switching. A player that is
        /// missing or fails to open is ignored here, while the two-argument overload reports it.
        /// </summary>
        private void TryPlay(string filePath)
        {
            if (CurrentPlayer != null)
            {
                CurrentPlayer.InvokePlayStopEvent();
            }

            IMediaPlayControl player = GetMediaPlayContol(filePath);
            if (player != null)
            {
                bool isOpen = player.Open();
                if (isOpen)
                {
                    player.Play();
                }
            }
        }

        /// <summary>
        /// Returns true only when a player was found and opened. The next and previous handlers
        /// pass false for isInvokePlayEvent and use the result to decide whether to skip.
        /// </summary>
        private bool TryPlay(string filePath,bool isInvokePlayEvent)
        {
            if (CurrentPlayer != null)
            {
                CurrentPlayer.InvokePlayStopEvent();
            }
            IMediaPlayControl player = GetMediaPlayContol(filePath);
            if (player != null)
            {
                bool isOpen = player.Open();
                if (isOpen)
                {
                    player.Play(isInvokePlayEvent);
                    return true;
                }
            }
            return false;
        }

        public void SetMusicEqualizer(int index)
        {
            // The equalizer applies only when the current player is a BassPlayerAdaptor; with any
            // other player the call does nothing.
            if (CurrentPlayer is BassPlayerAdaptor)
            {
                BassPlayerAdaptor adapter = (BassPlayerAdaptor)CurrentPlayer;
                if (adapter != null)
                {
                    adapter.SetEqualizer(index);
                }
            }
        }


        private IMediaPlayerController MediaPlayControl
        {
            get
            {
                if (_mediaPlayControl == null)
                {
                    _mediaPlayControl = new MediaPlayerController(_timerDispatcher, _pluginHost);
                }

                return _mediaPlayControl;
            }
        }


        /// <summary>
        /// A null or empty path closes and clears both the current and the connected player and
        /// returns null. Otherwise the controller's choice becomes CurrentPlayer, even when that
        /// choice is null.
        /// </summary>
        public IMediaPlayControl GetMediaPlayContol(string path)
        {
            lock (this)
            {
                if (string.IsNullOrEmpty(path))
                {
                    if (CurrentPlayer != null)
                    {
                        CurrentPlayer.Close();
                        CurrentPlayer.Source = null;
                        CurrentPlayer = null;
                    }
                    if (_prevPlayer != null)
                    {
                        Disconnect(_prevPlayer);
                        _prevPlayer.Close();
                        _prevPlayer.Source = null;
                        _prevPlayer = null;
                    }
                    return null;
                }
                // The controller hands out shared adaptor instances. Two files of the same kind
                // get the same object back, so the Connect and Disconnect step below is skipped
                // and only Source changes.
                CurrentPlayer = MediaPlayControl.GetMediaPlayer(path);
                if (CurrentPlayer != null)
                {
                    // Only a different player that is still running is closed, so an adaptor being
                    // reused for the next file is not interrupted.
                    if (_prevPlayer != null&&CurrentPlayer!=_prevPlayer&& _prevPlayer.CurrentPlayState != PlayStates.Stop)
                    {
                        _prevPlayer.Close();
                    }

                    // Subscriptions move only when the player changes. Connecting the same player
                    // again would add each handler a second time, and every event would then be
                    // passed on twice.
                    if (CurrentPlayer != _prevPlayer)
                    {
                        Disconnect(_prevPlayer);
                        Connect(_playListControl, CurrentPlayer);
                        _prevPlayer = CurrentPlayer;
                    }
                    // Source is written only when it differs, so asking again for the file already
                    // loaded leaves the player as it is.
                    if (CurrentPlayer != null && CurrentPlayer.Source != path)
                    {
                        CurrentPlayer.Source = path;
                    }
                }
                else
                {
                    // No adaptor accepted the path, so CurrentPlayer is now null. The previous
                    // player is closed if running, but it stays in _prevPlayer with its handlers
                    // attached.
                    if (_prevPlayer != null && _prevPlayer.CurrentPlayState != PlayStates.Stop)
                    {
                        _prevPlayer.Close();
                    }
                }
                return CurrentPlayer;
            }
        }
        public IMediaPlayControl GetCurrentMediaPlayContol()
        {
            return CurrentPlayer;
        }
        /// <summary>
        /// Matches the player to the device selection by asking for the same source again. When a
        /// real (non-dummy) device is selected and the current player is local, this moves playback
        /// to the AllSharePlayToAdaptor. When no such device is selected and that adaptor is
        /// current, it moves back to a local adaptor. Either way, the source is copied to the
        /// plugin host's Player.
        /// </summary>
        public IMediaPlayControl GetMediaPlayContol()
        {
            if (_pluginHost != null && _pluginHost.AllShareCenter.CurrentSelectedDevice != null && !_pluginHost.AllShareCenter.CurrentSelectedDevice.IsDummy)
            {
                if (CurrentPlayer != null && !(CurrentPlayer is AllSharePlayToAdaptor))
                {
                    string currentPath = CurrentPlayer.Source;
                    // This branch goes through the path overload, so the new adaptor is
                    // connected to the handlers and recorded in _prevPlayer.
                    CurrentPlayer = GetMediaPlayContol(currentPath);
                    if (CurrentPlayer != null)
                        CurrentPlayer.Source = currentPath;
                    // The host player's source is rewritten only when it already has one and it
                    // differs.
                    if (!string.IsNullOrEmpty(_pluginHost.Player.Source) && _pluginHost.Player.Source != currentPath)
                    {
                        _pluginHost.Player.Source = currentPath;
                    }
                }
            }
            else if(CurrentPlayer != null && CurrentPlayer is AllSharePlayToAdaptor)
            {
                string currentPath = CurrentPlayer.Source;
                CurrentPlayer = GetMediaPlayContol(CurrentPlayer.Source);
                CurrentPlayer.Source = currentPath;
                _pluginHost.Player.Source = currentPath;
            }
            return CurrentPlayer;
        }
        /// <summary>
        /// Clears CurrentPlayer and empties the connected player, but keeps it in _prevPlayer with
        /// its handlers. The next GetMediaPlayContol call can then disconnect it if a different
        /// player is chosen.
        /// </summary>
        public void ResetMediaPlayControl()
        {
            lock (this)
            {
                CurrentPlayer = null;
                if (_prevPlayer != null)
                {
                    _prevPlayer.Close();
                    _prevPlayer.Source = null;
                }
            }
        }

        public event Action<IMediaPlayControl> ProgressUpdated;

        public event Action<IMediaPlayControl> Opened;

        public event Action<IMediaPlayControl> Closed;

        public event Action<IMediaPlayControl> Played;

        public event Action<IMediaPlayControl> Stopped;

        public event Action<IMediaPlayControl> Ended;

        public event Action<IMediaPlayControl, Exception> Failed;

        public event Action<IMediaPlayControl, Exception> LicenseFailed;

        public event Action<IMediaPlayControl, double> VolumeChanged;

        public event Action<IMediaPlayControl, TimeSpan> Seeked;

        public event Action<IMediaPlayControl> Resumed;

        public event Action<IMediaPlayControl> Paused;

        public event Action<IMediaPlayControl> PlayStopped;

        public event Action<IMediaPlayControl> PlayStarted;


        /// <summary>
        /// Passes the event on, closes the finished player, and moves to the next item. This
        /// happens only when a provider exists, an application is running, a player is current, and
        /// the finished item was not flagged IsAudioJPEG.
        /// </summary>
        void player_Ended(IMediaPlayControl obj)
        {
            if (Ended != null)
            {
                Ended(obj);
            }

            // Read before Close, because if closing raises Closed, CheckPrevSourceAndPlay resets
            // IsAudioJPEG to false.
            bool isAudioJPEG = CurrentPlayer != null ? CurrentPlayer.IsAudioJPEG : false;
            obj.Close();
            if (PlayListControl.PlayListProvider != null && System.Windows.Application.Current != null && _currentPlayer != null && !isAudioJPEG)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    PlayListControl.PlayNext();
                }));
            }

        }
        /// <summary>
        /// Ticks from the timer of any connected strategy are passed on only when someone listens
        /// and the current player is not stopped. The sender is ignored and CurrentPlayer is
        /// reported instead.
        /// </summary>
        void ProgressTimer_Tick(object sender, EventArgs e)
        {
            if (ProgressUpdated != null)
            {
                if (CurrentPlayer != null && CurrentPlayer.CurrentPlayState != PlayStates.Stop)
                {
                    ProgressUpdated(CurrentPlayer);
                }
            }

        }
        void player_Failed(IMediaPlayControl arg1, Exception arg2)
        {
            if (Failed != null)
            {
                Failed(arg1, arg2);
            }
        }

        void player_PlayStopped(IMediaPlayControl arg1)
        {
            if (PlayStopped != null)
            {
                PlayStopped(arg1);
            }
        }

        void player_PlayStarted(IMediaPlayControl arg1)
        {
            if (PlayStarted != null)
            {
                PlayStarted(arg1);
            }
        }


        /// <summary>
        /// Must stay in step with Disconnect. Delegates compare equal by target and method, so the
        /// new delegate instances created there remove the ones added here.
        /// </summary>
        void Connect(IPlayListControl playlist, IMediaPlayControl player)
        {
            if (player != null)
            {
                player.Opened += new Action<IMediaPlayControl>(player_Opened);
                player.Closed += new Action<IMediaPlayControl>(player_Closed);
                player.Played += new Action<IMediaPlayControl>(player_Played);
                player.Stopped += new Action<IMediaPlayControl>(player_Stopped);
                player.Ended += new Action<IMediaPlayControl>(player_Ended);
                player.Paused += new Action<IMediaPlayControl>(player_Paused);
                player.Resumed += new Action<IMediaPlayControl>(player_Resumed);
                player.Seeked += new Action<IMediaPlayControl, TimeSpan>(player_Seeked);
                player.VolumeChanged += new Action<IMediaPlayControl, double>(player_VolumeChanged);
                player.LicenseFailed += new Action<IMediaPlayControl, Exception>(player_LicenseFailed);
                player.Failed += new Action<IMediaPlayControl, Exception>(player_Failed);

                player.PlayStopped += new Action<IMediaPlayControl>(player_PlayStopped);
                player.PlayStarted += new Action<IMediaPlayControl>(player_PlayStarted);

                // Only players that are MediaPlayStrategy have a progress timer, and that timer
                // feeds ProgressUpdated.
                MediaPlayStrategy strategy = player as MediaPlayStrategy;
                if (strategy != null)
                {
                    strategy.ProgressTimer.Tick += new EventHandler(ProgressTimer_Tick);
                }


            }
        }
        /// <summary>
        /// Accepts null, so the first switch, when no player was connected before, needs no check.
        /// </summary>
        void Disconnect(IMediaPlayControl player)
        {
            if (player != null)
            {
                player.Opened -= new Action<IMediaPlayControl>(player_Opened);
                player.Closed -= new Action<IMediaPlayControl>(player_Closed);
                player.Played -= new Action<IMediaPlayControl>(player_Played);
                player.Stopped -= new Action<IMediaPlayControl>(player_Stopped);
                player.Ended -= new Action<IMediaPlayControl>(player_Ended);
                player.Paused -= new Action<IMediaPlayControl>(player_Paused);
                player.Resumed -= new Action<IMediaPlayControl>(player_Resumed);
                player.Seeked -= new Action<IMediaPlayControl, TimeSpan>(player_Seeked);
                player.VolumeChanged -= new Action<IMediaPlayControl, double>(player_VolumeChanged);
                player.LicenseFailed -= new Action<IMediaPlayControl, Exception>(player_LicenseFailed);
                player.Failed -= new Action<IMediaPlayControl, Exception>(player_Failed);

                player.PlayStopped -= new Action<IMediaPlayControl>(player_PlayStopped);
                player.PlayStarted -= new Action<IMediaPlayControl>(player_PlayStarted);
                MediaPlayStrategy strategy = player as MediaPlayStrategy;
                if (strategy != null)
                {
                    strategy.ProgressTimer.Tick -= new EventHandler(ProgressTimer_Tick);
                }
            }
        }


        void player_LicenseFailed(IMediaPlayControl arg1, Exception arg2)
        {
            if (LicenseFailed != null)
            {
                LicenseFailed(arg1, arg2);
            }
        }

        void player_VolumeChanged(IMediaPlayControl arg1, double arg2)
        {
            if (VolumeChanged != null)
            {
                VolumeChanged(arg1, arg2);
            }
        }

        void player_Seeked(IMediaPlayControl arg1, TimeSpan arg2)
        {
            if (Seeked != null)
            {
                Seeked(arg1, arg2);
            }
        }

        void player_Resumed(IMediaPlayControl obj)
        {
            if (Resumed != null)
            {
                Resumed(obj);
            }
        }

        /// <summary>
        /// The flag is set only if a Paused subscriber exists, so a pause with no listener is not
        /// remembered for the later restore.
        /// </summary>
        void player_Paused(IMediaPlayControl obj)
        {
            if (Paused != null)
            {
                Paused(obj);
                _isCheckPauseFlag = true;
            }
        }

        void player_Stopped(IMediaPlayControl obj)
        {
            if (Stopped != null)
            {
                Stopped(obj);
            }
        }

        /// <summary>
        /// Goes back to an earlier source after a temporary item. When the current player shows an
        /// IsAudioJPEG item and IsPrevPlayFlag is set, it reloads PrevSource, plays it, seeks to
        /// PrevTime, and pauses again if a pause was recorded. IsAudioJPEG is cleared whenever a
        /// player exists.
        /// </summary>
        private void CheckPrevSourceAndPlay()
        {
            if (CurrentPlayer != null && CurrentPlayer.IsAudioJPEG && CurrentPlayer.IsPrevPlayFlag)
            {
                CurrentPlayer.IsAudioJPEG = false;

                CurrentPlayer.Source = CurrentPlayer.PrevSource;

                CurrentPlayer.Play();
                CurrentPlayer.Seek(CurrentPlayer.PrevTime);
                CurrentPlayer.IsPrevPlayFlag = false;

                if (_isCheckPauseFlag)
                {
                    CurrentPlayer.Pause();
                    _isCheckPauseFlag = false;
                }
            }
            if (CurrentPlayer != null)
                CurrentPlayer.IsAudioJPEG = false;
        }
        void player_Closed(IMediaPlayControl obj)
        {
            if (Closed != null)
            {
                Closed(obj);
            }
            // Runs after the Closed subscribers, so they see the player before any earlier source
            // is restored.
            CheckPrevSourceAndPlay();
        }

        void player_Opened(IMediaPlayControl obj)
        {
            if (Opened != null)
            {
                Opened(obj);
            }
        }
        void player_Played(IMediaPlayControl obj)
        {
            if (Played != null)
            {
                Played(obj);
            }
        }
        /// <summary>
        /// Uses the first entry in the controller's player list that supports the video UI, and
        /// returns null if there is none. Reading it builds the controller and its list if they do
        /// not exist yet.
        /// </summary>
        IVideoPlayerUI IVideoPlayerUISupport.VideoFullScreenView
        {
            get
            {
                IVideoPlayerUISupport support = MediaPlayControl.Players.Find(p => p is IVideoPlayerUISupport) as IVideoPlayerUISupport;
                if (support != null)
                {
                    return support.VideoFullScreenView;
                }
                return null;
            }
        }

        /// <summary>
        /// Closes and disconnects the current player, disposes the playlist controller when it is a
        /// PlayListController, and drops the references to the dispatcher and the host.
        /// </summary>
        public void Dispose()
        {
            if (_currentPlayer != null)
            {
                _currentPlayer.Close();
                Disconnect(_currentPlayer);
                _currentPlayer = null;
            }
            if (PlayListControl != null)
            {
                PlayListController listController = _playListControl as PlayListController;
                if (listController != null)
                {
                    listController.Dispose();
                }
                _playListControl = null;
            }
            _timerDispatcher = null;
            _pluginHost = null;
        }
    }
}
