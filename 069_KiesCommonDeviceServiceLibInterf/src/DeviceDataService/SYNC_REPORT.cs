/*
 * Value type that counts one sync target's added, removed, updated and connected items. It also
 * holds the target's name, device ID, target ID and target type, plus a count of skipped change
 * log entries and a message about them. The first constructor takes every count and assumes a
 * phone target. The second takes the target type and starts every count at zero.
 */
using Kies.Interface.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    /// <summary>
    /// 동기화 리포트 구조체
    /// </summary>
    public struct SYNC_REPORT
    {
        public SYNC_REPORT(string name, uint add, uint remove, uint update, uint connected, uint deviceID, uint targetID)
        {
            this.add = add;
            this.remove = remove;
            this.name = name;
            this.update = update;
            this.connected = connected;
            this.deviceID = deviceID;
            this.targetID = targetID;
            this.targetType = SYNC_TARGET_TYPE.SYNC_TARGET_PHONE;
            // Both constructors start the skip fields at zero and an empty message.
            skipChangelogCount = 0;
            skipErrorMessage = "";
        }

        public SYNC_REPORT(string str, uint did, uint tid, SYNC_TARGET_TYPE type)
        {
            this.add = 0;
            this.remove = 0;
            this.update = 0;
            this.connected = 0;
            this.name = str;
            this.deviceID = did;
            this.targetID = tid;
            this.targetType = type;
            skipChangelogCount = 0;
            skipErrorMessage = "";
        }

        public uint add;
        public uint connected;
        public uint deviceID;
        public string name;
        public uint remove;
        public uint targetID;
        public uint skipChangelogCount;
        public string skipErrorMessage;
        public SYNC_TARGET_TYPE targetType;
        public uint update;
    }
}
