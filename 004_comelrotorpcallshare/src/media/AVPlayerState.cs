/*
 * Lists the playback states of an AV player, numbered from zero starting at STOPPED.
 */
namespace com.elrotor.pc.allshare.media
{
    public enum AVPlayerState
    {
        STOPPED = 0,    
        BUFFERING, 
        PLAYING, 
        PAUSED, 
        UNKNOWN       
    }
}
