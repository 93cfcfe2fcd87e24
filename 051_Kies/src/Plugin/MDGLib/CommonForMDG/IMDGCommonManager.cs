namespace Kies.Plugin.MDGLib.CommonForMDG
{
	/// <summary>
	/// What a conversion popup asks of a backup manager before converting: the counts and sizes of
	/// the backup.
	/// </summary>
	public interface IMDGCommonManager
	{
		int GetBackupInfo(string backupFolder, out BackupInfoApple_Import backupInfo);
	}
}
