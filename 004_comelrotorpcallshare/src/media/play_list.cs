using System;

namespace com.elrotor.pc.allshare.media
{
	/* info structures */
	struct play_list
	{
		/// <summary>
		/// Number of entries behind item_array.
		/// </summary>
		public int total;
		public IntPtr item_array;	// item pointer array - item_list* --> item**
	}

}
