/*
 * Raw web content record holding pointers to its MIME type and title.
 */
using System;

namespace com.elrotor.pc.allshare.media
{
	/* info structures */

	struct web_content_meta
	{
		public IntPtr mime_type;	
		public IntPtr title;		
	}
}
