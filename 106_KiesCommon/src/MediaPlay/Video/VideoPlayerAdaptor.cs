/*
 * Plays a video file through one WPF media element that is created on first use and placed in the
 * full-screen view. Open checks that the source file exists and gives the element its URI; Play
 * opens first when needed. Pause, Resume, Stop, Close and Seek act on the element before calling
 * the base strategy. The base progress timer's tick records the position and, once the known
 * length is reached, stops and raises Ended. Volume is kept in a field so that it applies even
 * before the element exists.
 */
using System;
using System.IO;
using System.Windows.Controls;
using Kies.Common.MediaPlay.Video.DirectShow.Controls;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Common.MediaPlay.Video
{
    /// <summary>
    /// Plays video files in the full-screen video view, through the media element that the view
    /// hosts.
    /// </summary>
    internal class VideoPlayerAdaptor : MediaPlayStrategy, IVideoPlayerUISupport
    {
        private string[] _supportedExtensions = KiesSupportedMediaDefinitions.VideoDefinitions.GetExtensions();
        private MediaUriElement _element;
        private VideoFullScreenView _view;
        private TimeSpan _prevTime;
        private double _volume = 0.5;

        public override event Action<IMediaPlayControl> Ended;

        public override event Action<IMediaPlayControl, double> VolumeChanged;

        private MediaUriElement Element
        {
            get
            {
                if (_element == null)
                {
                    _element = new MediaUriElement();
                    // With manual behaviour the element neither starts when it is loaded nor stops
                    // when it is unloaded, so the Play, Pause and Stop calls of this class control
                    // it.
                    _element.LoadedBehavior = System.Windows.Controls.MediaState.Manual;
                    _element.UnloadedBehavior = System.Windows.Controls.MediaState.Manual;
                    // A volume set before the element exists is kept in _volume and applied here.
                    _element.Volume = _volume;
                }
                return _element;
            }
        }

        /// <summary>
        /// The view is made on first use, with its view model, and the media element is put into
        /// its video area.
        /// </summary>
        public IVideoPlayerUI VideoFullScreenView
        {
            get
            {
                if (_view == null)
                {
                    _view = new VideoFullScreenView();
                    _view.DataContext = new VideoFullScreenVM();
                    // If the view has no ContentControl of that name, the view is still returned
                    // but shows no video.
                    ContentControl videoArea = _view.FindName("ui_metVideoView") as ContentControl;
                    if (videoArea != null)
                    {
                        videoArea.Content = Element;
                    }
                }
                return _view;
            }
        }

        public override bool Open()
        {
            // IsOpen depends only on the file existing; a missing file is reported as a
            // FileNotFoundException through base.Error, and the method returns false.
            this.IsOpen = File.Exists(base.Source);
            if (this.IsOpen)
            {
                Element.Source = new Uri(base.Source);
                base.Open();
            }
            else
            {
                base.Error(new FileNotFoundException(base.Source));
            }
            return this.IsOpen;
        }

        public override bool Play()
        {
            // Opens on demand; if opening fails, nothing is started and the method returns false.
            if (!this.IsOpen && !this.Open())
            {
                return false;
            }
            Element.Play();
            this.PlayStart();
            base.Play();
            return true;
        }

        public override bool Pause()
        {
            Element.Pause();
            return base.Pause();
        }

        public override bool Resume()
        {
            Element.Play();
            return base.Resume();
        }

        public override bool Stop()
        {
            Element.Stop();
            return base.Stop();
        }

        public override bool Close()
        {
            // Stops first, which also runs base.Stop, and then releases the element's media.
            this.Stop();
            Element.Close();
            return base.Close();
        }

        public override bool Seek(TimeSpan time)
        {
            Element.Position = time;
            return base.Seek(time);
        }

        protected override void _progressTimer_Tick(object sender, EventArgs e)
        {
            this._prevTime = this.Current;
            // Total stays zero until the element knows the length, so no tick can end playback
            // early. With Total 2:00 and Current 2:00, the item stops and then Ended fires.
            if (TimeSpan.Zero < this.Total && this.Current >= this.Total)
            {
                this.Stop();
                if (Ended != null)
                {
                    Ended(this);
                }
            }
        }

        public override EMediaType MediaType
        {
            get { return KiesSupportedMediaDefinitions.VideoDefinitions.GetMediaType(base.Source); }
        }

        public override EMediaType PlayerMediaType
        {
            get { return EMediaType.MT_VIDEO; }
        }

        public override TimeSpan Current
        {
            get { return Element.Position; }
        }

        public override TimeSpan Total
        {
            // NaturalDuration has no time span before the media is opened, which gives zero here.
            get { return Element.NaturalDuration.HasTimeSpan ? Element.NaturalDuration.TimeSpan : TimeSpan.Zero; }
        }

        public override TimeSpan PrevTime
        {
            get { return this._prevTime; }
            set { this._prevTime = value; }
        }

        public override string[] SupportedExtensions
        {
            get { return this._supportedExtensions; }
        }

        public override double Volume
        {
            get { return this._volume; }
            set
            {
                // Setting the volume creates the element if needed, and raises VolumeChanged on
                // every set, even when the value is unchanged.
                this._volume = value;
                Element.Volume = value;
                if (VolumeChanged != null)
                {
                    VolumeChanged(this, value);
                }
            }
        }
    }
}
