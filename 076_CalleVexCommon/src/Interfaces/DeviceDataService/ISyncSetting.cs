/*
 * Sync configuration and runs: targets are added, found, read and set by uint ID, each with a
 * SYNC_SETTING, a SYNC_RESOLVE_TYPE, a device ID and named string properties, and change logs
 * record changes per table and item. PrepareSync takes a database path, a password and an
 * encryption flag for a datastore; StartSync, or StartSync2 with a filter, runs a target with a
 * progress callback. ICommonDelegate separately exposes result and progress events.
 */
using System;
using System.Collections.Generic;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    public interface ICommonDelegate
    {
        event ActionResultHandler ResultOfSync;
        event SyncProgressHandler ProgressSatusOfSync;
    }

    public interface ISyncSetting
    {
        event EventHandler EndSync;
        void AddChangelog(SYNC_TABLES table, uint luid, SYNC_CHANGELOG_TYPE type, uint parent);
        uint AddTarget(SYNC_TARGET_TYPE targetType, uint deviceID);
        uint FindTargetbyIndex(uint index);
        uint FindTargetbyType(SYNC_TARGET_TYPE targetType, uint deviceID);
        uint GetChangelog(SYNC_TABLES table, uint luid, out SYNC_CHANGELOG_TYPE cltype);
        uint GetChangelogCount(uint target);
        /// <summary>
        /// All four target fields come back through out parameters in one call.
        /// </summary>
        void GetTarget(uint targetID, out SYNC_TARGET_TYPE targetType, out SYNC_SETTING setting, out SYNC_RESOLVE_TYPE resolve, out uint deviceID);
        uint GetTargetCount();
        string GetTargetProperty(uint targetID, string propName);
        /// <summary>
        /// bEncrypted is an int, not a bool.
        /// </summary>
        void PrepareSync(string dbpath, string password, int bEncrypted, SYNC_DATASTORE datastore);
        void RemoveTarget(uint targetID);
        void SetTarget(uint targetID, SYNC_SETTING setting, SYNC_RESOLVE_TYPE resolve);
        void SetTargetProperty(uint targetID, string propName, string propValue);
        bool CheckSyncTarget(SYNC_DATASTORE dsID);
        void StartSync(uint targetID, SYNC_DATASTORE dataStore, SyncProgressHandler resultOfSync);
        void StartSync2(uint targetID, SYNC_DATASTORE dataStore, string filter, SyncProgressHandler resultOfSync);
        void EndSyncAction();
        void CloseDB();
        /// <summary>
        /// It also holds IDataItem records by list and index, like IDataContainer.
        /// </summary>
        List<IDataItem> ItemList { get; }
        IDataItem this[int index]
        {
            get;
            set;
        }
        void Add(IDataItem item);
        void DeInit();
    }
}
