/*
 * Picks the MDGCommonManager subclass that matches a backup type and passes the type and folder
 * path on to its constructor.
 */
using System.Windows.Forms;
using Kies.Plugin.MDGLib;
using Kies.Plugin.MDGLib.CommonForMDG;
using System.Windows;

namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
	public class SimpleManagerFactory
	{
		public MDGCommonManager createManager(BackupType backupType, string backupFolderPath)
		{
			MDGCommonManager manager = null;
			if (backupType == BackupType.iPhone)
			{
				manager = new AppleManager(backupType, backupFolderPath);
			}
			else if (backupType == BackupType.DsNote)
			{
				manager = new NokiaManager(backupType, backupFolderPath);
			}
			else if (backupType == BackupType.LG)
			{
				manager = new LGManager(backupType, backupFolderPath);
			}
			else if (backupType == BackupType.BlackBerry)
			{
				manager = new BlackBerryManager(backupType, backupFolderPath);
			}
			// A backup type other than these four leaves manager null, so callers must check the
			// result before using it.
			return manager;
		}
	}
}
