/*
 * Managed content entry: the common fields that every item carries, plus one metadata block for
 * each kind of content. The item_type_e values folder, image, audio and video correspond to the
 * four blocks below.
 */
using System;

namespace com.elrotor.pc.allshare.media
{
    public struct content_item
    {

        // common info
        public item_type_e type;    
        public String object_id;    
        public String title;        
        public Uri url;            
        public String date;            
        public int file_size;    
        public String device_id;    
        
        // content specific info
        public content_folder_info folderInfo;
        public content_audio_info audioInfo;
        public content_video_info videoInfo;
        public content_image_info imageInfo;        
    }
}
