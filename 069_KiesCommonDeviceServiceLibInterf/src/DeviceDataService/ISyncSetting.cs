/*
 * Sync configuration and runner. Targets are added, found, read and changed by uint IDs. Change
 * log entries are recorded per table and local ID. PrepareSync opens a database with a password
 * and an encryption flag. StartSync or StartSync2 runs a sync that reports through a
 * SyncProgressHandler, and EndSync fires when a sync ends.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using Kies.Interface.DeviceDataService;

#endregion

namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public interface ISyncSetting
    {
        event EventHandler EndSync;

        void AddChangelog(SYNC_TABLES table, uint luid, SYNC_CHANGELOG_TYPE type, uint parent);
        uint AddTarget(SYNC_TARGET_TYPE targetType, uint deviceID);
        uint FindTargetbyIndex(uint index);
        uint FindTargetbyType(SYNC_TARGET_TYPE targetType, uint deviceID);
        /// <summary>
        /// Gives the change type through the out parameter and also returns a uint.
        /// </summary>
        uint GetChangelog(SYNC_TABLES table, uint luid, out SYNC_CHANGELOG_TYPE cltype);
        uint GetChangelogCount(uint target);
        /// <summary>
        /// Hands back the target type, setting, resolve choice and device ID at once through out
        /// parameters.
        /// </summary>
        void GetTarget(uint targetID, out SYNC_TARGET_TYPE targetType, out SYNC_SETTING setting, out SYNC_RESOLVE_TYPE resolve, out uint deviceID);
        uint GetTargetCount();
        string GetTargetProperty(uint targetID, string propName);
        void PrepareSync(string dbpath, string password, int bEncrypted, SYNC_DATASTORE datastore);
        void RemoveTarget(uint targetID);
        void SetTarget(uint targetID, SYNC_SETTING setting, SYNC_RESOLVE_TYPE resolve);
        void SetTargetProperty(uint targetID, string propName, string propValue);
        bool CheckSyncTarget(SYNC_DATASTORE dsID);
        void StartSync(uint targetID, SYNC_DATASTORE dataStore, SyncProgressHandler resultOfSync);

        /// <summary>
        /// Same as StartSync, plus a filter string.
        /// </summary>
        void StartSync2(uint targetID, SYNC_DATASTORE dataStore, string filter,
            SyncProgressHandler resultOfSync);

        // FW2.3
        void EndSyncAction();
        void CloseDB();

        List<IDataItem> ItemList { get; }

        IDataItem this[int index] { get; set; }

        void Add(IDataItem item);
        void DeInit();
    }
}
