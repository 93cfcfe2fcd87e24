// Stand-in for MediaUriElement of the VideoPlayerMediaKit assembly (a DirectShow media
// element that no registry serves). It plays its Source or SoundSource through WPF's own
// MediaPlayer and draws the video frame; positions and durations are in 100 ns units.
using System;
using System.Windows;
using System.Windows.Media;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers;

namespace CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls
{
    public class MediaUriElement : FrameworkElement
    {
        public static readonly RoutedEvent MediaOpenedEvent = EventManager.RegisterRoutedEvent(
            "MediaOpened", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MediaUriElement));

        public static readonly RoutedEvent MediaEndedEvent = EventManager.RegisterRoutedEvent(
            "MediaEnded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MediaUriElement));

        private readonly MediaPlayer _player = new MediaPlayer();
        private Uri _source;
        private MediaUriPlayer _customPlayer;

        /// <summary>
        /// A subclass hands in its own player here; null keeps WPF's player. A player it hands in
        /// opens the sources and reports back through this element's events.
        /// </summary>
        protected virtual MediaPlayerBase OnRequestMediaPlayer()
        {
            return null;
        }

        public static readonly RoutedEvent MediaInitializedEvent = EventManager.RegisterRoutedEvent(
            "MediaInitialized", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MediaUriElement));

        public static readonly RoutedEvent MediaLicenseFailedEvent = EventManager.RegisterRoutedEvent(
            "MediaLicenseFailed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MediaUriElement));

        /// <summary>The image the video frame is drawn into; the player scales it for the screen ratio.</summary>
        public System.Windows.Controls.Image m_videoImage = new System.Windows.Controls.Image();

        public MediaUriElement()
        {
            _player.MediaOpened += delegate { RaiseEvent(new RoutedEventArgs(MediaOpenedEvent, this)); InvalidateVisual(); };
            _player.MediaEnded += delegate { RaiseEvent(new RoutedEventArgs(MediaEndedEvent, this)); };
            _player.MediaFailed += delegate(object sender, ExceptionEventArgs e)
            {
                if (MediaFailed != null)
                    MediaFailed(this, new CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers.MediaFailedEventArgs(e.ErrorException.Message, e.ErrorException));
            };
        }

        public event RoutedEventHandler MediaInitialized
        {
            add { AddHandler(MediaInitializedEvent, value); }
            remove { RemoveHandler(MediaInitializedEvent, value); }
        }

        /// <summary>Raised by protected media that may not play; WPF's player never raises it.</summary>
        public event RoutedEventHandler MediaLicenseFailed
        {
            add { AddHandler(MediaLicenseFailedEvent, value); }
            remove { RemoveHandler(MediaLicenseFailedEvent, value); }
        }

        public event EventHandler<CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers.MediaFailedEventArgs> MediaFailed;

        public static readonly RoutedEvent MediaClosedEvent = EventManager.RegisterRoutedEvent(
            "MediaClosed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MediaUriElement));

        public event RoutedEventHandler MediaClosed
        {
            add { AddHandler(MediaClosedEvent, value); }
            remove { RemoveHandler(MediaClosedEvent, value); }
        }

        /// <summary>Raised by a DirectShow graph that throws; WPF's player reports through MediaFailed.</summary>
        public event EventHandler MediaExceptionInvoked;

        /// <summary>Raised when no video renderer can be made; WPF's player always has one.</summary>
        public event EventHandler MediaRendererFailInvoked;

        /// <summary>0 keeps the video's own ratio, 1 the normal (4:3) and 2 the wide (16:9) screen.</summary>
        public int ScreenRatio { get; set; }

        public bool HasVideo
        {
            get { return _player.HasVideo; }
        }

        /// <summary>No caption filter is in WPF's player; captions come from CaptionLibrary.</summary>
        public bool IsCaptionFilterUsed
        {
            get { return false; }
        }

        public bool IsMediaSeek
        {
            get { return _source != null && _player.NaturalDuration.HasTimeSpan; }
        }

        /// <summary>Set by the caller before Source: open through the Windows Media graph; WPF's player opens every kind alike.</summary>
        public bool IsWMVFormat { get; set; }

        public void ClearSurface()
        {
            InvalidateVisual();
        }

        public event RoutedEventHandler MediaOpened
        {
            add { AddHandler(MediaOpenedEvent, value); }
            remove { RemoveHandler(MediaOpenedEvent, value); }
        }

        public event RoutedEventHandler MediaEnded
        {
            add { AddHandler(MediaEndedEvent, value); }
            remove { RemoveHandler(MediaEndedEvent, value); }
        }

        /// <summary>Video (or any media) to open.</summary>
        public Uri Source
        {
            get { return _source; }
            set
            {
                _source = value;
                if (value != null && _customPlayer == null)
                {
                    _customPlayer = OnRequestMediaPlayer() as MediaUriPlayer;
                    if (_customPlayer != null)
                    {
                        _customPlayer.MediaOpened += delegate { Dispatcher.BeginInvoke((Action)delegate { RaiseEvent(new RoutedEventArgs(MediaOpenedEvent, this)); }); };
                        _customPlayer.MediaFailed += delegate(object sender, MediaFailedEventArgs e) { Dispatcher.BeginInvoke((Action)delegate { if (MediaFailed != null) MediaFailed(this, e); }); };
                    }
                }
                if (value != null && _customPlayer != null)
                {
                    _customPlayer.Source = value;
                    RaiseEvent(new RoutedEventArgs(MediaInitializedEvent, this));
                }
                else if (value != null)
                {
                    _player.Open(value);
                    RaiseEvent(new RoutedEventArgs(MediaInitializedEvent, this));
                }
            }
        }

        /// <summary>Sound only media to open.</summary>
        public Uri SoundSource
        {
            get { return _source; }
            set { Source = value; }
        }

        public long MediaPosition
        {
            get { return _player.Position.Ticks; }
            set { _player.Position = new TimeSpan(value); }
        }

        public long MediaDuration
        {
            get { return _player.NaturalDuration.HasTimeSpan ? _player.NaturalDuration.TimeSpan.Ticks : 0; }
        }

        public int NaturalVideoWidth
        {
            get { return _player.NaturalVideoWidth; }
        }

        public int NaturalVideoHeight
        {
            get { return _player.NaturalVideoHeight; }
        }

        /// <summary>Playback speed, 1 being normal.</summary>
        public double SpeedRatio
        {
            get { return _player.SpeedRatio; }
            set { _player.SpeedRatio = value; }
        }

        public double Volume
        {
            get { return _player.Volume; }
            set { _player.Volume = value; }
        }

        public void Play()
        {
            _player.Play();
        }

        public void Pause()
        {
            _player.Pause();
        }

        public void Stop()
        {
            _player.Stop();
        }

        public void Close()
        {
            _player.Close();
            _source = null;
            RaiseEvent(new RoutedEventArgs(MediaClosedEvent, this));
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (_player.HasVideo)
                drawingContext.DrawVideo(_player, new Rect(RenderSize));
        }
    }
}
