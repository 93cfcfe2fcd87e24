/*
 * A plain holder of public fields, with no methods, that groups version strings, support and alarm
 * flags, a button type, memory values and a binary size.
 */
using System;
using System.Windows;

namespace FirmwareUpdate.Agent.Enum
{
    public class FUSUpdateInfo
    {
        /// <summary>
        /// Every new instance starts with ErrorCode 29, while all other fields keep their type
        /// defaults: null strings, false, zero, or each enum's zero value.
        /// </summary>
        public int ErrorCode = 29;

        public string LatestDisplayVersion;
        public string CurrentDisplayVersion;
        public bool IsAlarmNotify;

        public string DisplayModelName;
        public FactorySupport factorySupport;
        public FactoryFileExist factoryFileExist;
        public RootingSupport rootingSupport;
        public bool IsOSMRSupport;
        public string ButtonType;
        public string MRLatestDisplayVersion;
        public ObexSupport nSupportObex;
        public int nMemorySizeCheck;
        public string strMemoryAnnounce;
        public int nBinarySize;
    }
}
