/*
 * Managed folder metadata that holds only a flag for the root folder.
 */
namespace com.elrotor.pc.allshare.media
{
    public struct content_folder_info
    {
        public bool is_root_folder;    
    }
}
