/*
 * Holds file-clipboard data: an ordered list of ClipboardItemFS entries, each an index plus a full
 * path, and an IsCopy flag, with position-checked reads.
 */
using System;
using System.Collections.Generic;

namespace CalleVex.Common.Data
{
	[Serializable]
	public class ClipboardItemFS
	{
		public int ConDicIndex { get; set; }
		public string FullPath { get; set; }
	}

	[Serializable]
	public class ClipboardDataFS
	{
		public bool IsCopy { get; set; }
		public int Count { get { return _list.Count; } }

		private List<ClipboardItemFS> _list;

		public ClipboardDataFS()
		{
			_list = new List<ClipboardItemFS>();
		}

		public void AddItem( ClipboardItemFS item )
		{
			_list.Add( item );
		}
		public ClipboardItemFS GetItem( int index )
		{
			// Valid indexes run from 0 to Count-1; any other index throws before the list is
			// touched.
			if( index < 0 || index >= Count )
			{
				throw new ArgumentOutOfRangeException( "index" );
			}

			return _list[index];
		}
	}
}
