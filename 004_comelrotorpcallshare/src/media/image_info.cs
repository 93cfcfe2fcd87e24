/*
 * Raw image metadata record, where every field is an unmanaged pointer.
 */
using System;

namespace com.elrotor.pc.allshare.media
{
	/* info structures */
	struct image_info
	{
		public IntPtr thumbmail_url;	
		public IntPtr resolution;		
		public IntPtr mime_type;		
		public IntPtr extension;		
		public IntPtr location;		
	}
}
