/*
 * Raw item record, where the text fields are unmanaged pointers and the type and size are plain
 * values.
 */
using System;

namespace com.elrotor.pc.allshare.media
{
	/* info structures */
	struct item
	{
		public item_type_e type;	
		public IntPtr object_id;	
		public IntPtr title;		
		public IntPtr url;			
		public IntPtr date;			
		public int file_size;	
		public IntPtr device_id;	
		public IntPtr more_meta;	
	}

}
