/*
 * Event arguments carrying one playlist item's name and path, assigned by the constructor.
 */
using System;

namespace Kies.Interface.Device
{
	public class PlayListItemEventArgs : EventArgs
	{
		public String ItemName;
		public String ItemPath;

		public PlayListItemEventArgs(String name, String path)
		{
			ItemName = name;
			ItemPath = path;
		}
	}
}
