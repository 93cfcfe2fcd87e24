/*
 * Event data for backup and restore notifications; the constructor sets only the mode, and every
 * other public field keeps its default until assigned.
 */
using System;

namespace Kies.Interface.Device
{
	public class BackupRestoreEventArgs : EventArgs
	{
		public String EventStringMessage;
		public BackupRestoreMode BnRmode;
		public BackupRestoreState BnRState;
		public BackupRestoreItem BnRContent;
		public Boolean bCount;
		public String EventStringParams;

		public BackupRestoreEventArgs(BackupRestoreMode Mode)
		{
			this.BnRmode = Mode;
		}
	}
}
