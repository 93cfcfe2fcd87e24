/*
 * Lists the display states of an image viewer, numbered from zero starting at STOPPED.
 */
namespace com.elrotor.pc.allshare.media
{
    public enum ImageViewerState
    {
        STOPPED = 0,
        BUFFERING,
        SHOWING,
        UNKNOWN
    }
}
