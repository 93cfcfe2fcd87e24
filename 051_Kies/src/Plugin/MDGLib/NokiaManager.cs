using Kies.Interface.Util;
using Kies.Plugin.MDGLib.CommonForMDG;

namespace Kies.Plugin.MDGLib
{
    public class NokiaManager : MDGCommonManager
    {
        /// <summary>
        /// filePath is the .NBU file; it is opened at once, so the imports that MDGCommonManager
        /// runs for Nokia read from it.
        /// </summary>
        public NokiaManager(BackupType backupType, string filePath)
        {
            KiesLogger.Log("[MDG] NokiaManager Init");
            NBUInterface.NBU_OpenNbuFile(filePath);
            _backUpType = backupType;
        }
    }
}
