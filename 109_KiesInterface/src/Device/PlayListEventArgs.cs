/*
 * Event arguments carrying a playlist's name, path, ObjectID and PUOID as public fields, assigned
 * in constructor parameter order.
 */
using System;

namespace Kies.Interface.Device
{
	public class PlayListEventArgs : EventArgs
	{
		public String PlaylistName;
		public String PlaylistPath;
		public String PlaylistObjectID;
		public String PlaylistPUOID;

		public PlayListEventArgs(String name, String path, String objectid, String puoid)
		{
			PlaylistName = name;
			PlaylistPath = path;
			PlaylistObjectID = objectid;
			PlaylistPUOID = puoid;
		}
	}
}
