/*
 * Pairs a content URL with an integer position.
 */
using System;

namespace com.elrotor.pc.allshare.media
{
    public struct Resp
    {
		public Uri url;
	    public int position;
    }
}
