/*
 * Event arguments pairing an EventMode with a FileInfo_; both are set by the constructor and stay
 * writable.
 */
using System;

namespace Kies.Interface.Device
{
	public class FileServiceEventArgs : EventArgs
	{
		public EventMode EventMode { get; set; }
		public FileInfo_ FileInfo { get; set; }

		public FileServiceEventArgs(EventMode eventMode, FileInfo_ fileInfo)
		{
			this.EventMode = eventMode;
			this.FileInfo = fileInfo;
		}
	}
}
