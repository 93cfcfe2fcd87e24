namespace com.elrotor.pc.allshare.media
{
    /// <summary>
    /// AV player states
    /// </summary>
    public enum AVPlayerState
    {
        /// <summary> device is at STOPPED state </summary>
        STOPPED,
        /// <summary> device is at BUFFERING state </summary>
        BUFFERING,
        /// <summary> device is at PLAYING state </summary>
        PLAYING,
        /// <summary> device is at PAUSED state </summary>
        PAUSED,
        /// <summary> device is at some unknown state </summary>
        UNKNOWN
    }
    /// <summary>
    /// Represents the type of <see cref="Content"/>
    /// </summary>
    public enum ContentType
    {
        /// <summary> content is unknown </summary>
        UNKNOWN,
        /// <summary> content is in the device </summary>
        LOCAL_CONTENT
    }
    /// <summary>
    /// Image viewer states
    /// </summary>
    public enum ImageViewerState
    {
        /// <summary> device is at STOPPED state </summary>
        STOPPED,
        /// <summary> device is at BUFFERING state </summary>
        BUFFERING,
        /// <summary> device is at SHOWING state </summary>
        SHOWING,
        /// <summary> device is at some unknown state </summary>
        UNKNOWN
    }
}
