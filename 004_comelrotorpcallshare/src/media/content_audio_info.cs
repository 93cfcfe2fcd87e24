/*
 * Managed audio metadata, with the album art as a Uri, plain strings, and an integer duration.
 */
using System;


namespace com.elrotor.pc.allshare.media
{
    public struct content_audio_info
    {
        public Uri album_art_url;    
        public String album_title;    
        public String artist;        
        public int duration;    
        public String mime_type;        
        public String extension;        
    }
}
