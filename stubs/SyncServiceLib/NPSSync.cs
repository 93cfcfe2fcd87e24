// Stand-in for SyncServiceLib, the interop of the native sync COM server that keeps the sync
// targets of the PC (a phone, the PC, Outlook) and the change logs between them. The targets
// are kept for the process; no change log is recorded here, so every target has no changes and
// a sync run reports none.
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
        }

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
                return 0;
            }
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
    }
}
