// Stand-in for MediaUriElement of the VideoPlayerMediaKit assembly (a DirectShow media
// element that no registry serves). It plays its Source or SoundSource through WPF's own
// MediaPlayer and draws the video frame; positions and durations are in 100 ns units.
using System;
using System.Windows;
using System.Windows.Media;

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

        public MediaUriElement()
        {
            _player.MediaOpened += delegate { RaiseEvent(new RoutedEventArgs(MediaOpenedEvent, this)); InvalidateVisual(); };
            _player.MediaEnded += delegate { RaiseEvent(new RoutedEventArgs(MediaEndedEvent, this)); };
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
            set { _source = value; if (value != null) _player.Open(value); }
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
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (_player.HasVideo)
                drawingContext.DrawVideo(_player, new Rect(RenderSize));
        }
    }
}
