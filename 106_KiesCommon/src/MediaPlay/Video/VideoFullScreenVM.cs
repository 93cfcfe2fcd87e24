/*
 * Holds the state that the full-screen video view binds to, and sends the view's requests back
 * out. The playing position, volume position and volume toggle raise property changes. ScreenType
 * changes only through SetVideoScreenSize, which remembers the last size that was not full screen
 * so that closing full screen can restore it. The close commands raise CloseWindowRequested or
 * CloseFullScreenRequested for whoever has subscribed. Caption state is a running flag and a tick
 * count that CaptionPlay, CaptionPause, CaptionStop and CaptionSeek set; nothing in this class
 * advances the ticks.
 */
using System;
using System.Windows;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.MVVM;

namespace Kies.Common.MediaPlay.Video
{
    /// <summary>
    /// View model of the full-screen video view: the playing and volume positions the view shows,
    /// the chosen screen size, the caption (subtitle) display and the view's close and
    /// previous/next commands, which the video player adaptor supplies.
    /// </summary>
    public class VideoFullScreenVM : ViewModelBase
    {
        public IPluginHost _pluginHost;

        /// <summary>
        /// The size to go back to when full-screen mode ends.
        /// </summary>
        public VideoScreenSizeType _BeforeScreenType = VideoScreenSizeType.OriginalSize;

        /// <summary>
        /// Handlers for the view's previous and next commands, typed by delegates that the view
        /// declares; they are set from outside this class.
        /// </summary>
        public VideoFullScreenView._PrevCommand_Execute FullScreenPrevCommandExecute;
        public VideoFullScreenView._NextCommand_Execute FullScreenNextCommandExecute;

        /// <summary>
        /// Asked to close the view (the window close command) or to leave full-screen mode.
        /// </summary>
        public event Action CloseWindowRequested;
        public event Action CloseFullScreenRequested;

        private FrameworkElement _view;
        private VideoScreenSizeType _screenType = VideoScreenSizeType.OriginalSize;
        private bool _isShowSubtitle = true;
        private bool _isCaptionRunning;
        private long _captionTicks;
        private double _playingPosition;
        private double _volumePosition;
        private bool _isVidoeVloumeChecked;

        public bool IsDraggingThumb { get; set; }

        public double PlayingPosition
        {
            get { return _playingPosition; }
            set { _playingPosition = value; OnPropertyChanged("PlayingPosition"); }
        }

        public double VolumePosition
        {
            get { return _volumePosition; }
            set { _volumePosition = value; OnPropertyChanged("VolumePosition"); }
        }

        public bool IsVidoeVloumeChecked
        {
            get { return _isVidoeVloumeChecked; }
            set { _isVidoeVloumeChecked = value; OnPropertyChanged("IsVidoeVloumeChecked"); }
        }

        public VideoScreenSizeType ScreenType
        {
            get { return _screenType; }
        }

        public bool IsCaptionRunning
        {
            get { return _isCaptionRunning; }
        }

        public long CaptionTicks
        {
            get { return _captionTicks; }
        }

        public void SetVideoViewFrameworkElement(FrameworkElement view)
        {
            _view = view;
        }

        /// <summary>
        /// Raises a change for "ViewSize", a name with no property in this class, so bindings on
        /// that name in the view read their value again after a resize.
        /// </summary>
        public void VideoFullScreenView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            OnPropertyChanged("ViewSize");
        }

        public void LoadedCommand_Execute(object parameter)
        {
            // The view starts with its playing slider at the beginning each time it loads.
            PlayingPosition = 0;
        }

        public void CloseFullScreenCommand_Execute(object parameter)
        {
            // The saved size is restored before the event fires, so subscribers already see
            // ScreenType back at the earlier size, for example OriginalSize.
            SetVideoScreenSize(_BeforeScreenType);
            if (CloseFullScreenRequested != null)
                CloseFullScreenRequested();
        }

        public void CloseWindowCommand_Execute(object parameter)
        {
            if (CloseWindowRequested != null)
                CloseWindowRequested();
        }

        public void SetCaptionViewToggleCommand_Execute(object parameter)
        {
            // Starts as true, so the first toggle hides the captions and the second shows them
            // again.
            _isShowSubtitle = !_isShowSubtitle;
            OnPropertyChanged("IsShowSubtitle");
        }

        public bool IsShowSubtitleStatus()
        {
            return _isShowSubtitle;
        }

        public void CaptionPlay()
        {
            _isCaptionRunning = true;
        }

        public void CaptionPause()
        {
            _isCaptionRunning = false;
        }

        public void CaptionStop()
        {
            _isCaptionRunning = false;
            // Unlike CaptionPause, stopping also rewinds the caption clock to zero.
            _captionTicks = 0;
        }

        public void CaptionSeek(long ticks)
        {
            _captionTicks = ticks;
        }

        public void SetVideoScreenSize(VideoScreenSizeType screenType)
        {
            // FullScreen never overwrites the saved size: after OriginalSize followed by
            // FullScreen twice, _BeforeScreenType is still OriginalSize.
            if (screenType != VideoScreenSizeType.FullScreen)
                _BeforeScreenType = screenType;
            _screenType = screenType;
            OnPropertyChanged("ScreenType");
        }

        public void SetVideoFullScreen()
        {
            SetVideoScreenSize(VideoScreenSizeType.FullScreen);
        }

        public override void Dispose()
        {
            // Drops the view and every event subscriber so this object no longer references them
            // after disposal; base.Dispose runs last.
            _view = null;
            CloseWindowRequested = null;
            CloseFullScreenRequested = null;
            base.Dispose();
        }
    }
}
