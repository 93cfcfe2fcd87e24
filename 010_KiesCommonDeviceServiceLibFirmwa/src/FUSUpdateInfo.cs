/*
 * Holds an agent update query result as plain public fields, filled by FUSAgentHelper's
 * GetUpdateInfo methods by matching agent field names.
 */
namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    public class FUSUpdateInfo
    {
        public string LatestDisplayVersion;
        public string CurrentDisplayVersion;
        public bool IsAlarmNotify;
        /// <summary>
        /// The default of 29 is FUSErrorCode.NoInitialized and stays unless the agent result has an
        /// ErrorCode field.
        /// </summary>
        public int ErrorCode = 29;
        public string DisplayModelName;
        public FactorySupport factorySupport;
        public FactoryFileExist factoryFileExist;
        public string MRLatestDisplayVersion;
        public bool IsOSMRSupport;
        public string ButtonType;
        public ObexSupport supportObex;
        public int nMemorySizeCheck;
        public string strMemoryAnnounce;
        public RootingSupport rootingSupport;
        public int nBinarySize;
    }
}
