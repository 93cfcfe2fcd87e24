namespace BackupRestoreLib
{
	using System;
	
	/// <summary>The _MODE_TASK defines the backup and restore modes.</summary>
	/// <remarks>Use this type to set parameters and call methods instead of passing Int32 directly.</remarks>
	public enum _MODE_TASK
	{
		/// <summary>
		/// Passed to SetMobileInfo as an integer; renumbering would swap backup and restore.
		/// </summary>
		MODE_BACKUP = 0,
		MODE_RESTORE = 1,
		// Names that the device host (071) uses.
		_MODE_TASK_BACKUP = MODE_BACKUP,
		WM_BRMODE_RESTORE = MODE_RESTORE
	}
}
