/*
 * Raw folder record that holds only a flag for the root folder.
 */
namespace com.elrotor.pc.allshare.media
{
	/* info structures */
	struct folder_info
	{																	
		public bool is_root_folder;	
	}
}
