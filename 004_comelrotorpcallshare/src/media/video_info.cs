/*
 * Raw video metadata record, where the text fields are unmanaged pointers and duration is an
 * integer.
 */
using System;

namespace com.elrotor.pc.allshare.media
{
	/* info structures */
	struct video_info
	{
		public IntPtr thumbmail_url;		
		public IntPtr subtitle_url;		
		public int duration;		
		public IntPtr resolution;		
		public IntPtr mime_type;		
		public IntPtr extension;		
	}
}
