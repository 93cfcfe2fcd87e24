/*
 * Managed image metadata, with the thumbnail as a Uri and the other fields as strings.
 */
using System;

namespace com.elrotor.pc.allshare.media
{
    public struct content_image_info
    {
        public Uri thumbmail_url;    
        public String resolution;    
        public String mime_type;        
        public String extension;    
        public String location;        
    }
}
