/*
 * Managed video metadata, with the thumbnail and subtitle as Uris, an integer duration, and string
 * fields.
 */
using System;

namespace com.elrotor.pc.allshare.media
{
    public struct content_video_info
    {
        public Uri thumbmail_url;        
        public Uri subtitle_url;        
        public int duration;            
        public String resolution;        
        public String mime_type;        
        public String extension;         
       
    }
}
