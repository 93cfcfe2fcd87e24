/*
 * Classifies content as unknown, local, remote or web, numbered zero to three.
 */
namespace com.elrotor.pc.allshare.media
{
    public enum ContentType
    {
        UNKNOWN = 0,    
        LOCAL_CONTENT = 1, 
        REMOTE_CONTENT = 2,
        WEB_CONTENT = 3    
    }    
}
