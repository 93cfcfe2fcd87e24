/*
 * Apple-specific manager that initializes the native iPhone interface on construction and reads
 * backup metadata through it; progress, export, cancel and teardown come from MDGCommonManager.
 */
using Kies.Plugin.MDGLib.CommonForMDG;
namespace Kies.Plugin.MDGLib
{
    public class AppleManager : MDGCommonManager, IMDGCommonManager
    {
        public AppleManager(BackupType backupType, string backupFolderPath)
        {
            this.Init();
            _backUpType = backupType;
        }

        private bool Init()
        {
            Interface.Util.KiesLogger.Log("[MDG] AppleManager Init");
            return AppleInterface.iPhone_InitInterface();
        }

        public override int GetBackupInfo(string backupFolder, out BackupInfoApple_Import backupInfo)
        {
            Interface.Util.KiesLogger.Log("[MDG] iPhone GetBackupInfo start");
            // The struct is initialized before being passed by ref so the native side fills a
            // prepared value; the native int result is returned as is.
            BackupInfoApple_Import info = new BackupInfoApple_Import();
            info.Init();

            int nRes = AppleInterface.iPhone_GetBackupInfo(backupFolder, ref info);
            backupInfo = info;

            Interface.Util.KiesLogger.Log("[MDG] iPhone GetBackupInfo End");
            return nRes;
        }
    }

    public class DatabaseInfo
    {
        public int count { get; set; }
        public string uid { get; set; }
    }
}
