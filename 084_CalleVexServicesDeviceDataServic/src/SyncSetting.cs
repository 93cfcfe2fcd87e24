/*
 * Wraps a SyncHandler and a CoreDataEngine behind ISyncSetting and keeps the item list produced by
 * the last sync. Most members pass straight through to the handler. Several catch any exception,
 * print its message to the console and return a neutral value. During a run, StartSync or
 * StartSync2 records the datastore, hooks the handler's EndSync and the engine's SyncNextEvent,
 * and hands over the engine's window handle. Each SyncNextEvent then drives one SyncNext call. On
 * EndSync the class reloads items from Guest.dat, unhooks both handlers, ends the sync action and
 * raises its own EndSync.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;

using DeviceDataServiceLib;
using SyncServiceLib;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    #region Sync Setting Implementation

    /// <summary>
    /// Sync Setting class
    /// </summary>
    public class SyncSetting : ISyncSetting, IDisposable
    {
        #region fields

        /// <summary>
        /// Target of the pass-through calls; DeInit disposes it and sets it to null, and after that
        /// only EndSyncAction and CloseDB check for null.
        /// </summary>
        private SyncHandler _syncHandler;
        /// <summary>
        /// Source of the window handle and of SyncNextEvent. Dispose and DeInit set it to null;
        /// StartSync recreates it, but StartSync2 needs it to still exist.
        /// </summary>
        private CoreDataEngine _dataEngine;
        /// <summary>
        /// Replaced wholesale by List at the end of each sync, so a reference taken earlier from
        /// ItemList will not show newer results.
        /// </summary>
        private List<IDataItem> _dataItems;
        /// <summary>
        /// Datastore from the latest StartSync or StartSync2 call; List reads it to pick the guest
        /// table.
        /// </summary>
        private SYNC_DATASTORE _datastore;

        #endregion fields

        #region construction
        /// <summary>
        /// create data engine and sync handler
        /// </summary>
        public SyncSetting()
        {
            _dataEngine = new CoreDataEngine();
            _syncHandler = new SyncHandler();
            _dataItems = new List<IDataItem>();

        }
        /// <summary>
        /// create data engine and sync handler for dbpath
        /// </summary>
        /// <param name="dbPath"></param>
        public SyncSetting(string dbPath)
        {
            _dataEngine = new CoreDataEngine();
            // Only the handler receives the database path; the engine is built the same way as in
            // the parameterless constructor.
            _syncHandler = new SyncHandler(dbPath);
            _dataItems = new List<IDataItem>();
        }
        /// <summary>
        /// destructor
        /// </summary>
        ~SyncSetting()
        {

        }
        #endregion construction

        #region events
        private event EventHandler EndSyncEvent = delegate { };

        public event EventHandler EndSync
        {
            add { EndSyncEvent += value; }
            remove { EndSyncEvent -= value; }
        }
        #endregion events


        #region ISyncSetting Members
        /// <summary>
        /// Add Changelog item
        /// </summary>
        /// <param name="table"></param>
        /// <param name="luid"></param>
        /// <param name="type"></param>
        /// <param name="parent"></param>
        public void AddChangelog(SYNC_TABLES table, uint luid, SYNC_CHANGELOG_TYPE type, uint parent)
        {
            _syncHandler.AddChangelog(table, luid, type, parent);
        }
        /// <summary>
        /// aAdd Target 
        /// </summary>
        /// <param name="targetType"></param>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public uint AddTarget(SYNC_TARGET_TYPE targetType, uint deviceID)
        {
            return _syncHandler.AddTarget(targetType, deviceID);
        }
        /// <summary>
        /// find Target Device by indext
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public uint FindTargetbyIndex(uint index)
        {
            return _syncHandler.FindTargetbyIndex(index);
        }
        /// <summary>
        /// Find target device by device type
        /// </summary>
        /// <param name="targetType"></param>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public uint FindTargetbyType(SYNC_TARGET_TYPE targetType,
            uint deviceID)
        {
            return _syncHandler.FindTargetbyType(targetType, deviceID);
        }
        /// <summary>
        /// Get Change log type
        /// </summary>
        /// <param name="table"></param>
        /// <param name="luid"></param>
        /// <param name="cltype"></param>
        /// <returns></returns>
        public uint GetChangelog(SYNC_TABLES table, uint luid, out SYNC_CHANGELOG_TYPE cltype)
        {
            return _syncHandler.GetChangelog(table, luid, out cltype);
        }
        /// <summary>
        /// get Changelog count
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public uint GetChangelogCount(uint target)
        {
            return _syncHandler.GetChangelogCount(target);
        }
        /// <summary>
        /// get Target
        /// </summary>
        /// <param name="targetID"></param>
        /// <param name="targetType"></param>
        /// <param name="setting"></param>
        /// <param name="resolve"></param>
        /// <param name="deviceID"></param>
        public void GetTarget(uint targetID, out SYNC_TARGET_TYPE targetType, out SYNC_SETTING setting,
            out SYNC_RESOLVE_TYPE resolve, out uint deviceID)
        {
            _syncHandler.GetTarget(targetID, out targetType, out setting, out resolve, out deviceID);
        }
        /// <summary>
        /// get target couont
        /// </summary>
        /// <returns></returns>
        public uint GetTargetCount()
        {
            // A failure returns 0, which looks the same as having no targets.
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
        /// get target property
        /// </summary>
        /// <param name="targetID"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        public string GetTargetProperty(uint targetID, string propName)
        {
            try
            {
                return _syncHandler.GetTargetProperty(targetID, propName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // A failure returns an empty string, which looks the same as an empty property
                // value.
                return "";
            }
        }
        /// <summary>
        /// Prepare sync process
        /// </summary>
        /// <param name="dbpath"></param>
        /// <param name="password"></param>
        /// <param name="bEncrypted"></param>
        /// <param name="datastore"></param>
        public void PrepareSync(string dbpath, string password, int bEncrypted, SYNC_DATASTORE datastore)
        {
            // Failures are only printed, so the caller cannot tell that preparation failed.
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
        /// remov target
        /// </summary>
        /// <param name="targetID"></param>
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
        /// <summary>
        /// set Target
        /// </summary>
        /// <param name="targetID"></param>
        /// <param name="setting"></param>
        /// <param name="resolve"></param>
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
        /// <summary>
        /// set target property
        /// </summary>
        /// <param name="targetID"></param>
        /// <param name="propName"></param>
        /// <param name="propValue"></param>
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
        /// Check Sync Target
        /// </summary>
        /// <param name="dsID"></param>
        /// <returns></returns>
        public bool CheckSyncTarget(SYNC_DATASTORE dsID)
        {
            try
            {
                // A failure returns false, the same result as a missing target.
                return _syncHandler.CheckSyncTarget(dsID);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// start sync
        /// </summary>
        /// <param name="targetID"></param>
        /// <param name="dataStore"></param>
        public void StartSync(uint targetID, SYNC_DATASTORE dataStore, SyncProgressHandler resultOfSync)
        {
            // Stored before the sync starts, because List reads it when EndSync fires.
            _datastore = dataStore;
            // Both subscriptions are removed in _syncHandler_EndSync, so each start is meant to
            // end with exactly one EndSync.
            _syncHandler.EndSync += new EventHandler(_syncHandler_EndSync);
            if (_dataEngine == null)
            {
                _dataEngine = new CoreDataEngine();
            }
            _dataEngine.SyncNextEvent += new EventHandler(_dataEngine_SyncNextEvent);
            // The engine's window handle is passed as a 32-bit value, together with the caller's
            // progress callback.
            _syncHandler.StartSync(targetID, dataStore, resultOfSync, (UInt32)_dataEngine.HWNDSource.Handle);
        }
        public void StartSync2(uint targetID, SYNC_DATASTORE dataStore, String filter, SyncProgressHandler resultOfSync)
        {
            _datastore = dataStore;
            _syncHandler.EndSync += new EventHandler(_syncHandler_EndSync);
            _dataEngine.SyncNextEvent += new EventHandler(_dataEngine_SyncNextEvent);
            // Same sequence as StartSync, with the filter passed last.
            _syncHandler.StartSync2(targetID, dataStore, resultOfSync, (UInt32)_dataEngine.HWNDSource.Handle, filter);
        }
        /// <summary>
        /// end sync action
        /// </summary>
        public void EndSyncAction()
        {
            // Does nothing after DeInit has set the handler to null.
            if (_syncHandler != null)
            {
                _syncHandler.EndSyncAction();
            }
        }
        public void CloseDB()
        {
            if (_syncHandler != null)
            {
                _syncHandler.CloseDB();
            }
        }
        private void _dataEngine_SyncNextEvent(object sender, EventArgs e)
        {
            // Each engine tick moves the handler one step forward, passing zero for both
            // arguments.
            _syncHandler.SyncNext((UIntPtr)0, (UIntPtr)0);

        }
        private void _syncHandler_EndSync(object sender, EventArgs e)
        {
            // The items are reloaded before the event is raised, so EndSync subscribers already
            // see the new ItemList.
            List();
            // Removing a new delegate instance works because delegates with the same target and
            // method compare equal.
            _syncHandler.EndSync -= new EventHandler(_syncHandler_EndSync);
            _dataEngine.SyncNextEvent -= new EventHandler(_dataEngine_SyncNextEvent);
            _syncHandler.EndSyncAction();
            // Forwards the handler's EventArgs, with this object as the sender.
            EndSyncEvent(this, e);
        }

        public List<IDataItem> ItemList
        {
            get { return _dataItems; }
        }

        public IDataItem this[int index]
        {
            get {
                // Relies on List<T> bounds checking, so an index outside 0..Count-1 throws
                // ArgumentOutOfRangeException.
                return (IDataItem)_dataItems[index];
            }
            set {
                _dataItems[index] = value;
            }
        }

        public void Add(IDataItem item)
        {
            _dataItems.Add(item);
        }
        #endregion

        private void List()
        {
            PIMSDBHandler handler = new PIMSDBHandler(null, true);

            string userName = Environment.UserName;
            string USERDATAPATH = CalleVex.Common.PimsEnvironment._appDataPath;
            // Always reads Guest.dat under the application data path, whichever database was given
            // to the constructor or PrepareSync.
            string DBPATH = USERDATAPATH + "\\Guest.dat";


            handler.OpenDB(DBPATH);
            List<IDataItem> items = new List<IDataItem>();
            // Calendar reads Schedule/CALENDAR_EVENT and contacts read Phonebook/PHONEBOOK. Any
            // other datastore reads nothing, so _dataItems ends up empty.
            if (_datastore == SYNC_DATASTORE.SYNC_DS_CALENDAR)
            {
                handler.readDataFromGuest("Schedule", "CALENDAR_EVENT", ref items);
            }
            else if (_datastore == SYNC_DATASTORE.SYNC_DATASTORE_CONTACT)
            {
                handler.readDataFromGuest("Phonebook", "PHONEBOOK", ref items);
            }
            // Clearing the old list first means anyone still holding the previous ItemList sees it
            // empty.
            _dataItems.Clear();

            _dataItems = items;
            handler.CloseDB();


        }

        /// <summary>
        /// Releases only the engine and leaves the sync handler alive; DeInit releases both.
        /// </summary>
        public void Dispose()
        {
            if (_dataEngine != null)
            {
                _dataEngine.Dispose();
                _dataEngine = null;
            }
        }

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
    #endregion
}
