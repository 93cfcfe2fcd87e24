/*
 * SyncSetting forwards sync target and changelog calls to a SyncHandler. Many of these calls catch
 * any exception, write its message to the console and return 0, "" or false. StartSync and
 * StartSync2 record the datastore and hook the handler's EndSync and the engine's SyncNextEvent.
 * Each SyncNextEvent then advances the handler by one step. When EndSync fires, the item list is
 * reloaded from Guest.dat for the recorded store, both hooks are removed, EndSyncAction runs, and
 * this object's own EndSync event is raised. Dispose releases the engine only, while DeInit
 * releases both the engine and the handler.
 */
using System;
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class SyncSetting : ISyncSetting, IDisposable
    {
        #region PRIVATE
        /// <summary>
        /// EndSyncAction and CloseDB check this for null, because DeInit sets it to null.
        /// </summary>
        private SyncHandler _syncHandler;

        /// <summary>
        /// The engine's HWNDSource handle is passed into each sync start, and its SyncNextEvent
        /// drives the sync step by step. Dispose and DeInit set it to null.
        /// </summary>
        private CoreDataEngine _dataEngine;
        private List<IDataItem> _dataItems;
        /// <summary>
        /// This is the store given to the most recent StartSync or StartSync2 call. List reads it
        /// once the sync has ended.
        /// </summary>
        private SYNC_DATASTORE _datastore;

        #endregion PRIVATE

        public SyncSetting()
        {
            _dataEngine = new CoreDataEngine();
            _syncHandler = new SyncHandler();
            _dataItems = new List<IDataItem>();
        }

        /// <summary>
        /// The path goes only to the SyncHandler. The engine and the item list are built as in the
        /// default constructor.
        /// </summary>
        public SyncSetting(string dbPath)
        {
            _dataEngine = new CoreDataEngine();
            _syncHandler = new SyncHandler(dbPath);
            _dataItems = new List<IDataItem>();
        }

        ~SyncSetting()
        {

        }

        #region EVENT
        /// <summary>
        /// The empty starting delegate lets _endSyncComplete be invoked with no null check, even
        /// when no one has subscribed or every subscriber has been removed.
        /// </summary>
        private EventHandler _endSyncComplete = delegate { };
        public event EventHandler EndSync
        {
            add { _endSyncComplete += value; }
            remove { _endSyncComplete -= value; }
        }
        #endregion EVENT

        #region FUNCTION
        /// <summary>
        /// This call and the others through GetTarget have no catch, so an exception from the
        /// handler reaches the caller.
        /// </summary>
        public void AddChangelog(SYNC_TABLES table, uint luid, SYNC_CHANGELOG_TYPE type, uint parent)
        {
            _syncHandler.AddChangelog(table, luid, type, parent);
        }

        public uint AddTarget(SYNC_TARGET_TYPE targetType, uint deviceID)
        {
            return _syncHandler.AddTarget(targetType, deviceID);
        }

        public uint FindTargetbyIndex(uint index)
        {
            return _syncHandler.FindTargetbyIndex(index);
        }

        public uint FindTargetbyType(SYNC_TARGET_TYPE targetType, uint deviceID)
        {
            return _syncHandler.FindTargetbyType(targetType, deviceID);
        }

        public uint GetChangelog(SYNC_TABLES table, uint luid, out SYNC_CHANGELOG_TYPE cltype)
        {
            return _syncHandler.GetChangelog(table, luid, out cltype);
        }

        public uint GetChangelogCount(uint target)
        {
            return _syncHandler.GetChangelogCount(target);
        }

        public void GetTarget(uint targetID, out SYNC_TARGET_TYPE targetType, out SYNC_SETTING setting, out SYNC_RESOLVE_TYPE resolve, out uint deviceID)
        {
            _syncHandler.GetTarget(targetID, out targetType, out setting, out  resolve, out  deviceID);
        }

        /// <summary>
        /// A failure also returns 0, so to the caller it looks the same as having no targets.
        /// </summary>
        public uint GetTargetCount()
        {
            try
            {
                return _syncHandler.GetTargetCount();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }

        }
        /// <summary>
        /// A failure returns "", which cannot be told apart from an empty property value.
        /// </summary>
        public string GetTargetProperty(uint targetID, string propName)
        {
            try
            {
                return _syncHandler.GetTargetProperty(targetID, propName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return "";
            }
        }
        /// <summary>
        /// A failure is only written to the console, and the caller gets no sign of it.
        /// </summary>
        public void PrepareSync(string dbpath, string password, int bEncrypted, SYNC_DATASTORE datastore)
        {
            try
            {
                _syncHandler.PrepareSync(dbpath, password, bEncrypted, datastore);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Like SetTarget and SetTargetProperty below, this only logs a failure and returns
        /// normally.
        /// </summary>
        public void RemoveTarget(uint targetID)
        {
            try
            {
                _syncHandler.RemoveTarget(targetID);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void SetTarget(uint targetID, SYNC_SETTING setting, SYNC_RESOLVE_TYPE resolve)
        {
            try
            {
                _syncHandler.SetTarget(targetID, setting, resolve);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void SetTargetProperty(uint targetID, string propName, string propValue)
        {
            try
            {
                _syncHandler.SetTargetProperty(targetID, propName, propValue);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// A failure returns false, the same result as a target that the check rejects.
        /// </summary>
        public bool CheckSyncTarget(SYNC_DATASTORE dsID)
        {
            try
            {
                return _syncHandler.CheckSyncTarget(dsID);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        public void StartSync(uint targetID, SYNC_DATASTORE dataStore, SyncProgressHandler resultOfSync)
        {
            // The store is recorded before the start, so that List reads the table matching this
            // sync when it ends.
            _datastore = dataStore;
            // _syncHandler_EndSync removes this hook and the SyncNextEvent hook again, so each
            // sync that reaches its end leaves no subscription behind.
            _syncHandler.EndSync += _syncHandler_EndSync;

            // The engine is recreated here if Dispose or DeInit has cleared it, because its window
            // handle is needed below.
            if (_dataEngine == null)
            {
                _dataEngine = new CoreDataEngine();
            }
            _dataEngine.SyncNextEvent += _dataEngine_SyncNextEvent;
            // The datastore is cast to the enum type that the handler's StartSync takes, and the
            // engine's window handle is passed as a uint.
            _syncHandler.StartSync(targetID, (CalleVex.Common.Interfaces.DeviceDataService.SYNC_DATASTORE)dataStore, resultOfSync, (uint)(_dataEngine.HWNDSource.Handle));
        }

        /// <summary>
        /// Unlike StartSync, this uses _dataEngine as it stands, so the engine must not have been
        /// disposed yet. The filter is passed as the last argument.
        /// </summary>
        public void StartSync2(uint targetID, SYNC_DATASTORE dataStore, string filter, SyncProgressHandler resultOfSync)
        {
            _datastore = dataStore;
            _syncHandler.EndSync += _syncHandler_EndSync;
            _dataEngine.SyncNextEvent += _dataEngine_SyncNextEvent;
            _syncHandler.StartSync2(targetID, (CalleVex.Common.Interfaces.DeviceDataService.SYNC_DATASTORE)dataStore, resultOfSync, (uint)(_dataEngine.HWNDSource.Handle), filter);
        }

        public void EndSyncAction()
        {
            if (_syncHandler != null)
                _syncHandler.EndSyncAction();
        }

        public void CloseDB()
        {
            if (_syncHandler != null)
                _syncHandler.CloseDB();
        }

        /// <summary>
        /// Every SyncNextEvent from the engine becomes one SyncNext call on the handler, with two
        /// zero arguments.
        /// </summary>
        private void _dataEngine_SyncNextEvent(object sender, EventArgs e)
        {
            _syncHandler.SyncNext((UIntPtr)0, (UIntPtr)0);
        }

        /// <summary>
        /// The list is reloaded first, so subscribers to EndSync see the new ItemList. The hooks
        /// are removed before EndSyncAction and before the event is raised, which keeps a later
        /// StartSync from adding them twice.
        /// </summary>
        private void _syncHandler_EndSync(object sender, EventArgs e)
        {
            List();

            _syncHandler.EndSync -= _syncHandler_EndSync;
            _dataEngine.SyncNextEvent -= _dataEngine_SyncNextEvent;

            _syncHandler.EndSyncAction();

            _endSyncComplete(this, e);
        }

        #endregion FUNCTION

        #region IList METHOD
        /// <summary>
        /// List replaces this reference after each sync. A list taken before the sync is emptied by
        /// that replacement and is not refilled.
        /// </summary>
        public List<IDataItem> ItemList
        {
            get
            {
                return _dataItems;
            }
        }

        /// <summary>
        /// Unlike DataItem's indexer, an index out of range throws here.
        /// </summary>
        public IDataItem this[int index]
        {
            get
            {
                return _dataItems[index];
            }
            set
            {
                _dataItems[index] = value;
            }
        }

        public void Add(IDataItem item)
        {
            _dataItems.Add(item);
        }
        #endregion IList METHOD

        private void List()
        {
            PIMSDBHandler _pimsDBHandler = new PIMSDBHandler(null, true);

            string guestPath = "";

            System.Collections.Generic.List<IDataItem> myItemList = new List<IDataItem>();

            string username = System.Environment.UserName;
            guestPath = PimsEnvironment._appDataPath + "\\Guest.dat";
            // The store is read from Guest.dat under PimsEnvironment._appDataPath, opened fresh
            // for each sync end.
            _pimsDBHandler.OpenDB(guestPath);

            // _datastore holds the store passed to the last started sync; a store
            // other than calendar or phonebook leaves the new list empty.
            if (_datastore == SYNC_DATASTORE.SYNC_DATASTORE_CALENDAR)
            {
                _pimsDBHandler.readDataFromGuest("Schedule", "CALENDAR_EVENT", ref myItemList);
            }
            else if (_datastore == SYNC_DATASTORE.SYNC_DATASTORE_PHONEBOOK)
            {
                _pimsDBHandler.readDataFromGuest("Phonebook", "PHONEBOOK", ref myItemList);
            }

            // Clearing empties the old list, including any copy that callers still hold, before
            // the field points to the newly read list.
            _dataItems.Clear();
            _dataItems = myItemList;
            _pimsDBHandler.CloseDB();

        }

        /// <summary>
        /// Only the engine is released, so the handler stays usable. A later StartSync builds a new
        /// engine.
        /// </summary>
        public void Dispose()
        {
            if (_dataEngine != null)
            {
                _dataEngine.Dispose();
                _dataEngine = null;
            }
        }

        /// <summary>
        /// Both objects are released. After this, only EndSyncAction and CloseDB still return
        /// without touching the handler.
        /// </summary>
        public void DeInit()
        {
            if (_dataEngine != null)
            {
                _dataEngine.Dispose();
                _dataEngine = null;
            }
            if (_syncHandler != null)
            {
                _syncHandler.Dispose();
                _syncHandler = null;
            }
        }
    }
}
