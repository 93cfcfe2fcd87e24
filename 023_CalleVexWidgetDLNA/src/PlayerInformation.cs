/*
 * Holds the player's display state as bindable properties. Most setters store the value and raise
 * PropertyChanged with the property's own name so bound views refresh. IsChangedInPlay, FullScreen
 * and ShufflePlayIndex raise nothing, so UI bound to them does not update when they change.
 * Setters do not compare against the old value, so each assignment raises the event even when the
 * value is the same.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Media;

namespace CalleVex.Widget.DLNA
{
    public class PlayerInformation : INotifyPropertyChanged
    {
        /// <summary>
        /// Starting state: window hidden, position 0, volume 1.0, both time strings "00:00", no
        /// repeat, captions on in bold at size 17.
        /// </summary>
        private Visibility playerWindowVisibility = Visibility.Collapsed; //player visibility
        private double _mediaPosition = 0.0;
        private double _mediaVolume = 1.0;
        private bool _isChangedInPlay = false;
        private long _mediaDuration = 0;
        private string _strDuration = "00:00";
        private string _strPosition = "00:00";
        private bool playButtonState = false; // false: Play || true: Pause
        private bool _fullScreen = false;
        private Global._enumRepeatMode _repeatMode = Global._enumRepeatMode.RepeatNone;
        private string _itemTitle = "";
        private bool _isEqualizer = false;
        private DrawingImage _specSource = null;
        private bool _IsMute = false;
        private Visibility _fullscreenControlVisibility = Visibility.Collapsed;
        private string _subTitlePath = "";
        private bool isCaptionOn = true;
        private FontWeight captionFontWeight = FontWeights.Bold;
        private int captionFontSize = 17;
        private bool shufflePlayIndex = false;
        /// <summary>
        /// The media type is kept as the enum member's name, not as the enum, so comparisons must
        /// use strings.
        /// </summary>
        private String _mediaType = Global._enumMediaType.MediaEtc.ToString();
        private double _bufferingPosition = 0.0;
#region NotifyPropertKChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Without subscribers this does nothing; propName must match the property name exactly or
        /// bindings ignore the change.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
#endregion
        public Visibility PlayerWindowVisibility
        {
            set { playerWindowVisibility = value; Notify("PlayerWindowVisibility"); }
            get { return playerWindowVisibility; }
        }
        //playback position.
        public double MediaPosition
        {
            set { _mediaPosition = value; Notify("MediaPosition"); }
            get { return _mediaPosition; }
        }
        public double MediaVolume
        {
            set { _mediaVolume = value; Notify("MediaVolume"); }
            get { return _mediaVolume; }
        }
        public long MediaDuration
        {
            set { _mediaDuration = value; Notify("MediaDuration"); }
            get { return _mediaDuration; }
        }
        /// <summary>
        /// The text forms are separate from MediaDuration and MediaPosition; setting a number does
        /// not update its string, so callers set both.
        /// </summary>
        public string StringDuration
        {
            set { _strDuration = value; Notify("StringDuration"); }
            get { return _strDuration; }
        }
        public string StringPosition
        {
            set { _strPosition = value; Notify("StringPosition"); }
            get { return _strPosition; }
        }
        /// <summary>
        /// Raises no change event, so it serves as plain state for code rather than for bindings.
        /// </summary>
        public bool IsChangedInPlay
        {
            set { _isChangedInPlay = value; }
            get { return _isChangedInPlay; }
        }
        public bool PlayButtonState
        {
            set { playButtonState = value; Notify("PlayButtonState"); }
            get { return playButtonState; }
        }
        /// <summary>
        /// Raises no change event; a view bound to it is not told when it changes.
        /// </summary>
        public bool FullScreen
        {
            set { _fullScreen = value; }
            get { return _fullScreen; }
        }
        public Global._enumRepeatMode RepeatMode
        {
            set { _repeatMode = value; Notify("RepeatMode"); }
            get { return _repeatMode; }
        }
        public string ItemTitle
        {
            set { _itemTitle = value; Notify("ItemTitle"); }
            get { return _itemTitle; }
        }
        //Equalizer
        public bool IsEqualizer
        {
            set { _isEqualizer = value; Notify("IsEqualizer"); }
            get { return _isEqualizer; }
        }
        //Equalizer
        public DrawingImage SpecSource
        {
            set { _specSource = value; Notify("SpecSource"); }
            get { return _specSource; }
        }
        //Volume Mute
        public bool IsMute
        {
            set { _IsMute = value; Notify("IsMute"); }
            get { return _IsMute; }
        }
        public Visibility FullscreenControlVisibility
        {
            set { _fullscreenControlVisibility = value; Notify("FullscreenControlVisibility"); }
            get { return _fullscreenControlVisibility; }
        }
        public string SubTitlePath
        {
            set { _subTitlePath = value; Notify("SubTitlePath"); }
            get { return _subTitlePath; }
        }
        public bool IsCaptionOn
        {
            set { isCaptionOn = value; Notify("IsCaptionOn"); }
            get { return isCaptionOn; }
        }
        public FontWeight CaptionFontWeight
        {
            set { captionFontWeight = value; Notify("CaptionFontWeight"); }
            get { return captionFontWeight; }
        }
        public int CaptionFontSize
        {
            set { captionFontSize = value; Notify("CaptionFontSize"); }
            get { return captionFontSize; }
        }
        /// <summary>
        /// Raises no change event, like IsChangedInPlay and FullScreen.
        /// </summary>
        public bool ShufflePlayIndex
        {
            set { shufflePlayIndex = value; }
            get { return shufflePlayIndex; }
        }
        public string MediaType
        {
            set { _mediaType = value; Notify("MediaType"); }
            get { return _mediaType; }
        }
        public double BufferingPosition
        {
            set { _bufferingPosition = value; Notify("BufferingPosition"); }
            get { return _bufferingPosition; }
        }
    }
}
