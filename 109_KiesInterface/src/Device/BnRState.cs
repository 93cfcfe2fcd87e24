using Kies.Interface.MainUI;

namespace Kies.Interface.Device
{
	/// <summary>
	/// BackupRestore Task와 통신하기 위한 용도.
	/// </summary>
	public class BnRState
	{
		public int progressValue;
		public TaskStatus taskStatus;
		public BackupRestoreMode	BnRmode;
		public BackupRestoreItem	BnRContent;
	}
}
