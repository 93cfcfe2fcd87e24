/*
 * Raw audio metadata record, where the text fields are unmanaged pointers and duration is an
 * integer.
 */
using System;

namespace com.elrotor.pc.allshare.media
{
	/* info structures */
	struct audio_info
	{
		public IntPtr album_art_url;	
		public IntPtr album_title;	
		public IntPtr artist;		
		public int duration;	
		public IntPtr mime_type;		
		public IntPtr extension;		
	}
}
