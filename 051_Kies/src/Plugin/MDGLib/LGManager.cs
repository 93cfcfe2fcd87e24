/*
 * Adapts LGInterface to MDGCommonManager for LG backup folders. The constructor points
 * LGInterface's shared static folder at filePath, so the most recently constructed LGManager
 * decides the folder that every instance reads. GetBackupInfo fills a BackupInfoApple_Import with
 * counts and sizes, one disk scan per value, and returns CheckMediaFileInfo's result.
 */
using Kies.Interface.Util;
using Kies.Plugin.MDGLib.CommonForMDG;

namespace Kies.Plugin.MDGLib
{
    public class LGManager : MDGCommonManager
    {
        public LGManager(BackupType backupType, string filePath)
        {
            LGInterface.OpenFolder(filePath);
            _backUpType = backupType;
        }

        private bool Init(string filePath)
        {
            KiesLogger.Log("[MDG] LGManager Init Start");
            KiesLogger.Log("[MDG] LGManager Init End");
            return true;
        }

        public override int GetBackupInfo(string backupFolder, out BackupInfoApple_Import backupInfo)
        {
            var tempInfo = new BackupInfoApple_Import();
            tempInfo.Init();

            tempInfo._phonebookCount = (uint)LGInterface.GetPhonebookCount();
            tempInfo._calendarCount = (uint)LGInterface.GetCalendarCount();
            tempInfo._memoCount = (uint)LGInterface.GetMemoCount();
            int ret = (int)LGInterface.CheckMediaFileInfo();
            tempInfo._backupImageCount = (uint)LGInterface.GetImageCount();
            tempInfo._backupVideoCount = (uint)LGInterface.GetVideoCount();
            tempInfo._backupImageSize = LGInterface.GetImageSize();
            tempInfo._backupVideoSize = LGInterface.GetVideoSize();

            backupInfo = tempInfo;
            return ret;
        }
    }
}
