/*
 * Managed web content entry, with its MIME type, title, and Uri.
 */
using System;

namespace com.elrotor.pc.allshare.media
{
    public struct web_content
    {
	    public String mime_type;	
		public String title;		
		public Uri url;
    }
}
