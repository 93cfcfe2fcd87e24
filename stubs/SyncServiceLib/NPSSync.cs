// Stand-in for SyncServiceLib, the interop of the native sync COM server that keeps the sync
// targets of the PC (a phone, the PC, Outlook) and the change logs between them. Targets, their
// properties and the change log are kept for the process; the sync engine exchanges no data
// with a phone, so a sync run reports no change.
using System;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace SyncServiceLib
{
    public interface INPSSyncManager
    {
        uint GetTargetCount();
        uint FindTargetbyIndex(uint index);
        uint FindTargetbyType(SYNC_TARGET_TYPE type, uint deviceID);
        uint AddTarget(SYNC_TARGET_TYPE type, uint deviceID);
        void RemoveTarget(uint targetID);
        void GetTarget(uint targetID, out SYNC_TARGET_TYPE type, out SYNC_SETTING setting, out SYNC_RESOLVE_TYPE resolve, out uint deviceID);
        uint GetChangelogCount(uint targetID);
        void SetTarget(uint targetID, SYNC_SETTING setting, SYNC_RESOLVE_TYPE resolve);
        string GetTargetProperty(uint targetID, string name);
        void SetTargetProperty(uint targetID, string name, string value);
        void AddChangelog(SYNC_TABLES table, uint luid, SYNC_CHANGELOG_TYPE type, uint parent);
        uint GetChangelog(SYNC_TABLES table, uint luid, out SYNC_CHANGELOG_TYPE type);
        void PrepareSync(string dbPath, string password, int encrypted, SYNC_DATASTORE dataStore);
        void CloseDB();
    }

    public interface NPSSyncManager : INPSSyncManager
    {
    }

    public class NPSSyncManagerClass : NPSSyncManager
    {
        private class Target
        {
            public uint ID;
            public SYNC_TARGET_TYPE Type;
            public SYNC_SETTING Setting;
            public SYNC_RESOLVE_TYPE Resolve;
            public uint DeviceID;
            public Dictionary<string, string> Properties = new Dictionary<string, string>();
        }

        private struct Change
        {
            public SYNC_TABLES Table;
            public uint Luid;
            public SYNC_CHANGELOG_TYPE Type;
        }

        private static readonly List<Change> changelog = new List<Change>();

        private static readonly List<Target> targets = new List<Target>();
        private static uint lastID;

        public uint GetTargetCount()
        {
            lock (targets)
            {
                return (uint)targets.Count;
            }
        }

        public uint FindTargetbyIndex(uint index)
        {
            lock (targets)
            {
                return targets[(int)index].ID;
            }
        }

        /// <summary>
        /// Fails, as the server does, when no target of that type and device is registered.
        /// </summary>
        public uint FindTargetbyType(SYNC_TARGET_TYPE type, uint deviceID)
        {
            lock (targets)
            {
                Target target = targets.Find(t => t.Type == type && t.DeviceID == deviceID);
                if (target == null)
                {
                    throw new ArgumentException("No sync target of this type for the device.");
                }
                return target.ID;
            }
        }

        public uint AddTarget(SYNC_TARGET_TYPE type, uint deviceID)
        {
            lock (targets)
            {
                Target target = new Target();
                target.ID = ++lastID;
                target.Type = type;
                target.Setting = SYNC_SETTING.SYNC_SETTING_NO;
                target.Resolve = SYNC_RESOLVE_TYPE.SYNC_RESOLVE_PROMPT;
                target.DeviceID = deviceID;
                targets.Add(target);
                return target.ID;
            }
        }

        public void RemoveTarget(uint targetID)
        {
            lock (targets)
            {
                targets.RemoveAll(t => t.ID == targetID);
            }
        }

        public void GetTarget(uint targetID, out SYNC_TARGET_TYPE type, out SYNC_SETTING setting, out SYNC_RESOLVE_TYPE resolve, out uint deviceID)
        {
            lock (targets)
            {
                Target target = Get(targetID);
                type = target.Type;
                setting = target.Setting;
                resolve = target.Resolve;
                deviceID = target.DeviceID;
            }
        }

        public uint GetChangelogCount(uint targetID)
        {
            lock (targets)
            {
                Get(targetID);
                return (uint)changelog.Count;
            }
        }

        public void SetTarget(uint targetID, SYNC_SETTING setting, SYNC_RESOLVE_TYPE resolve)
        {
            lock (targets)
            {
                Target target = Get(targetID);
                target.Setting = setting;
                target.Resolve = resolve;
            }
        }

        public string GetTargetProperty(uint targetID, string name)
        {
            lock (targets)
            {
                string value;
                return Get(targetID).Properties.TryGetValue(name, out value) ? value : "";
            }
        }

        public void SetTargetProperty(uint targetID, string name, string value)
        {
            lock (targets)
            {
                Get(targetID).Properties[name] = value;
            }
        }

        /// <summary>
        /// Records a change of an item; a later change of the same item replaces it.
        /// </summary>
        public void AddChangelog(SYNC_TABLES table, uint luid, SYNC_CHANGELOG_TYPE type, uint parent)
        {
            lock (targets)
            {
                changelog.RemoveAll(c => c.Table == table && c.Luid == luid);
                changelog.Add(new Change { Table = table, Luid = luid, Type = type });
            }
        }

        /// <summary>
        /// The number of changes logged for the item (0 or 1) and the kind of the last one.
        /// </summary>
        public uint GetChangelog(SYNC_TABLES table, uint luid, out SYNC_CHANGELOG_TYPE type)
        {
            lock (targets)
            {
                int index = changelog.FindIndex(c => c.Table == table && c.Luid == luid);
                type = index < 0 ? SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_NONE : changelog[index].Type;
                return index < 0 ? 0u : 1u;
            }
        }

        public void PrepareSync(string dbPath, string password, int encrypted, SYNC_DATASTORE dataStore)
        {
        }

        public void CloseDB()
        {
        }

        private static Target Get(uint targetID)
        {
            Target target = targets.Find(t => t.ID == targetID);
            if (target == null)
            {
                throw new ArgumentException("No such sync target.");
            }
            return target;
        }
    }

    public interface INPSSyncEngine
    {
        void RegisterCallbackWindow(uint targetID, uint hWnd, uint message, uint wParam, uint lParam);
        void PrepareSync(string dbPath, string password, int option, SYNC_DATASTORE dataStore);
        int StartSync(uint targetID);
        int StartSync2(uint targetID, string filter);
        SYNC_RESULT SyncNext();
        void resolve(ulong luid, SYNC_RESOLVE_TYPE resolve);
        void EndSync();
        void CloseDB();
    }

    public interface NPSSyncEngine : INPSSyncEngine
    {
    }

    public class NPSSyncEngineClass : NPSSyncEngine
    {
        public void RegisterCallbackWindow(uint targetID, uint hWnd, uint message, uint wParam, uint lParam)
        {
        }

        public void PrepareSync(string dbPath, string password, int option, SYNC_DATASTORE dataStore)
        {
        }

        /// <summary>
        /// 0: a normal (not slow) sync.
        /// </summary>
        public int StartSync(uint targetID)
        {
            return 0;
        }

        public int StartSync2(uint targetID, string filter)
        {
            return 0;
        }

        /// <summary>
        /// There is no change log, so the next change is always none, with none left.
        /// </summary>
        public SYNC_RESULT SyncNext()
        {
            SYNC_RESULT result = new SYNC_RESULT();
            result.cltype = SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_NONE;
            return result;
        }

        public void resolve(ulong luid, SYNC_RESOLVE_TYPE resolve)
        {
        }

        public void EndSync()
        {
        }

        public void CloseDB()
        {
        }
    }
}
