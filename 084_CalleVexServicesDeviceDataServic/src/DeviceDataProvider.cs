/*
 * Keeps one data-engine session per device connection, engine application name and data store, and
 * sends item requests to that engine while matching each completion back to the callback that
 * asked for it. Instances live in a static registry keyed by MakeKeyForDictionary: the factory
 * methods return the registered one or build and register a new one. Init must run before any
 * request, because it creates the engine and subscribes the loading callback, and it is reference
 * counted against DeInit and Dispose. Every request passes through
 * RequestActionToDataServiceWithParam, which either sends it and records it in _requestActions or
 * parks it in _waitingActions while a GETRECORDS or COUNT is current. The loading callback invokes
 * handlers by action ID and replays one parked request when a batch ends. Table data is read
 * either from an in-memory engine table or from a per-connection database file.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Util;
using DeviceDataServiceLib;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;
using System.Xml.Serialization;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// The five-argument constructor registers each instance in _dataProviders under its key. A
    /// later instance with the same key disposes the earlier one and takes its place, so at most
    /// one provider is registered per key.
    /// </summary>
    public class DeviceDataProvider : IDataContainer, IDisposable
    {        
        /// <summary>
        /// Returned as the action ID instead of an engine ID when a request is parked in
        /// _waitingActions, so callers can tell that nothing has been sent to the engine yet.
        /// </summary>
        public const ulong DELAYED_REQUEST = ulong.MaxValue;

        public enum ActionID
        {
            Create, 
            Update,
            Delete
        }

        /// <summary>
        /// None until a GETRECORDS is sent, Loading while it is outstanding, and Loaded after its
        /// completion. LoadDataEx and ReadData use Loaded to answer repeat callers without sending
        /// another request.
        /// </summary>
        private enum State
        {
            None,
            Loading,
            Loaded
        }

        /// <summary>
        /// Reference count kept by Init and DeInit. A value above 1 means the instance is shared,
        /// which is what lets LoadDataEx and ReadData answer from an earlier load.
        /// </summary>
        private int _initCount = 0;
        /// <summary>
        /// Engine ID of the GETRECORDS being loaded. It is reset to 0 on completion, so callers
        /// served from a finished load get 0 back.
        /// </summary>
        private ulong _idActionLoading = 0;

        protected CoreDataEngine                    _dataService;     
        protected IDeviceConnection                 _connection;
        protected List<IDataItem>                   _dataItems;
        /// <summary>
        /// Flag of the last action sent to the engine, or FIN when a batch has ended. The callback
        /// treats responses carrying this flag as the current batch, and new requests are parked
        /// while it is GETRECORDS or COUNT.
        /// </summary>
        private tagACTIONFLAG                       _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_FIN;
        private State                               _state = State.None;
        
        /// <summary>
        /// Built anew for each file read in GetDataStream. It is kept as a field so that
        /// ReadDBTableEx can close it afterwards.
        /// </summary>
        private PIMSDBHandler                       _dbHandler;

        /// <summary>
        /// Part of the registry and engine key, passed to engine init, and used as the log prefix.
        /// </summary>
        protected string                            _appNameForDataEngine;        
        /// <summary>
        /// Used by ReadDBTable as the database name.
        /// </summary>
        protected string                            _appName;  
      
        /// <summary>
        /// Store used in the key and stamped on every action this instance sends.
        /// </summary>
        protected tagDATASTORE                      _dataStore;
        /// <summary>
        /// Default item type for LoadData and for the item operations that take no type.
        /// </summary>
        protected tagDATATYPE                       _itemType;
        /// <summary>
        /// Set only by the default branch of CreateInstance, and only on a newly built instance.
        /// The Ex overloads that take just an item ID use it.
        /// </summary>
        protected tagDATATYPE                       _categoryType;

        /// <summary>
        /// The callback refreshes this and the two members below before it calls any handler, so a
        /// handler can read the outcome of its own response.
        /// </summary>
        public tagACTION_RESPONSE LastActionResponse
        {
            get 
            {
                return _lastActionResponse;
            }
        }

        public bool IsLastActionSuccessed
        {
            get { return _isLastActionSuccessed; }
        }
             
        public SerivceErrorReason GetLastErrorReason()
        {
            return _lastErrorReason;
        }

        /// <summary>
        /// When set, the next LoadDataEx may answer from a finished load even with a single Init.
        /// The flag is cleared on that call whether or not the load was finished.
        /// </summary>
        public bool SkipRequestOnce;

        public tagACTION_RESPONSE                   _lastActionResponse;
        private bool                                _isLastActionSuccessed;
        private SerivceErrorReason                  _lastErrorReason = SerivceErrorReason.None;

        /// <summary>
        /// Pairs an engine action ID with the action sent and the handler to call when it
        /// completes. Being a struct, list entries are copies.
        /// </summary>
        private struct ActionInfo
        {
            public ulong                            idAction;
            public tagACTION                        action;
            public ActionResultHandler              handler;

            public ActionInfo(ulong idAction, tagACTION action, ActionResultHandler handler)
            {
                this.idAction = idAction;
                this.action = action;
                this.handler = handler;
            }
        }

        /// <summary>
        /// Actions sent to the engine and not yet completed, in send order. Index 0 is the oldest.
        /// </summary>
        private List<ActionInfo>                    _requestActions = new List<ActionInfo>();
        /// <summary>
        /// Requests parked while a GETRECORDS or COUNT is current. They are replayed first-in
        /// first-out, one each time a batch ends.
        /// </summary>
        private List<ActionInfo>                    _waitingActions = new List<ActionInfo>();

        /// <summary>
        /// Static, so one lock is shared by every instance. It is taken around adds to
        /// _requestActions and around some of the removals.
        /// </summary>
        private static object                       _requestActionsLock = new object();
        /// <summary>
        /// Registry behind CreateInstance, filled by the constructor and emptied per key by DeInit.
        /// </summary>
        private static Dictionary<string, DeviceDataProvider> _dataProviders = new Dictionary<string, DeviceDataProvider>();

        private string                              _key = "";

        #region Init

        /// <summary>
        /// No engine exists until Init creates it, so requests made before then fail at the engine
        /// call.
        /// </summary>
        public DeviceDataProvider()
        {
            _dataService = null;
            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_FIN;
        }

        public DeviceDataProvider(IDeviceConnection connection)
            : this()
        {
            _connection = connection;
        }

        /// <summary>
        /// Registers the new instance under a key built from the given connection. Any instance
        /// already holding that key is disposed, which releases one of its Init references, and is
        /// then replaced.
        /// </summary>
        public DeviceDataProvider(IDeviceConnection connection, string appNameForDataEngine, string appName, 
                                    tagDATASTORE dataStore, tagDATATYPE itemType)
            : this(connection)
        {
            
            _appNameForDataEngine = appNameForDataEngine;
            _appName = appName;            
            _dataStore = dataStore;
            _itemType = itemType;

            Log("- created.");

            _key = MakeKeyForDictionary(appNameForDataEngine, connection, _dataStore);
            if (_dataProviders.ContainsKey(_key))
            {
                Log(_key + " is alreadu exist!!");
                _dataProviders[_key].Dispose();
                _dataProviders.Remove(_key);
            }
            _dataProviders.Add(_key, this);          
        }

        /// <summary>
        /// Returns the registered provider for the key if there is one, even if its appName or
        /// itemType differ from these arguments. Calling CreateCalendarInstance twice on one
        /// connection therefore yields the same object. The two branches differ only in that the
        /// default branch also sets _categoryType on a new instance.
        /// </summary>
        public static DeviceDataProvider CreateInstance(IDeviceConnection connection, string appNameForDataEngine, string appName, 
                                                        tagDATASTORE dataStore, tagDATATYPE itemType)
        {
            switch (dataStore)
            {
                case tagDATASTORE.DATASTORE_CONTACT:
                case tagDATASTORE.DATASTORE_SIM_PHOTO:
                case tagDATASTORE.DATASTORE_MOBILEOD:
                    {
                        DeviceDataProvider provider = null;

                        string key = MakeKeyForDictionary(appNameForDataEngine, connection, dataStore);
                        if (_dataProviders.ContainsKey(key) == false)
                        {
                            provider = new DeviceDataProvider(connection, appNameForDataEngine, appName, dataStore, itemType);
                            
                        }
                        else
                        {
                            provider = _dataProviders[key];
                        }

                        return provider;
                    }
                default:
                    {
                        DeviceDataProvider provider = null;

                        string key = MakeKeyForDictionary(appNameForDataEngine, connection, dataStore);
                        if (_dataProviders.ContainsKey(key) == false)
                        {
                            provider = new DeviceDataProvider(connection, appNameForDataEngine, appName, dataStore, itemType);
                            provider._categoryType = itemType;
                        }
                        else
                        {
                            provider = _dataProviders[key];
                        }

                        return provider;
                    }
            }

        }

        /// <summary>
        /// Joins device display name, engine app name, connection ID and store name with
        /// underscores. For example, display name "Phone", app "CALENDAR", ID 3 and
        /// DATASTORE_CALENDAR give "Phone_CALENDAR_3_DATASTORE_CALENDAR". The connection is
        /// dereferenced, so a null connection throws.
        /// </summary>
        public static string MakeKeyForDictionary(string appNameForDataEngine, IDeviceConnection dc, tagDATASTORE dataStore)
        {
            return dc.DeviceDisplayName + "_" + appNameForDataEngine + "_" + dc.DeviceConnectionID.ToString() + "_" + dataStore.ToString();
        }
       
        /// <summary>
        /// Uses the contact store, so CreateInstance takes its first branch and _categoryType keeps
        /// its default value.
        /// </summary>
        public static DeviceDataProvider CreatePhonebookInstance(IDeviceConnection connection)
        {
            return CreateInstance(connection, "Phonebook", "PHONEBOOK", tagDATASTORE.DATASTORE_CONTACT, tagDATATYPE.DATATYPE_UNKNOWN);           
        }

        public static DeviceDataProvider CreateCalendarInstance(IDeviceConnection connection)
        {
            return CreateInstance(connection, "CALENDAR", "CALENDAR", tagDATASTORE.DATASTORE_CALENDAR, tagDATATYPE.DATATYPE_EVENT);
        }

        public static DeviceDataProvider CreateTaskInstance(IDeviceConnection connection)
        {
            return CreateInstance(connection, "Task", "Task", tagDATASTORE.DATASTORE_TASK, tagDATATYPE.DATATYPE_TASK);
        }


        /// <summary>
        /// Uses the auto store, so a new instance gets DATATYPE_UNKNOWN as its _categoryType.
        /// </summary>
        public static DeviceDataProvider CreateMetaDataReloaderInstance(IDeviceConnection connection)
        {
            return CreateInstance(connection, "METADATA", "METADATA", tagDATASTORE.DATASTORE_L2PC_AUTO, tagDATATYPE.DATATYPE_UNKNOWN);
        }

        /// <summary>
        /// Scans from the newest entry and removes only the first match, so one ID removes at most
        /// one entry.
        /// </summary>
        private void RemoveAction(ulong idActioin)
        {
            for (int i = _requestActions.Count-1; i >= 0; i--)
            {
                if (_requestActions[i].idAction == idActioin)
                {
                    lock (_requestActionsLock)
                    {
                        _requestActions.RemoveAt(i);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Each event starts with an empty delegate, so raising it needs no null check.
        /// </summary>
        public event EventHandler  ItemCreated = delegate { };
        public event EventHandler  ItemDeleted = delegate { };
        public event EventHandler ItemChanged = delegate { };

        void _dataService_EndSync(object sender, EventArgs e)
        {
        }
        

        /// <summary>
        /// Receives every engine response. It stores the outcome, runs the handlers of matching
        /// entries in _requestActions, decides whether the current batch has ended, and then
        /// replays one parked request.
        /// </summary>
        void _dataService_LoadingCallBack(object sender, RoutedEventArgs e)
        {
            try
            {
                // Assumes the engine raises DataServiceMessageArgs. Any other type throws
                // InvalidCastException, which the catch below turns into a failed result plus
                // CancelAllActions.
                DataServiceMessageArgs msg = (DataServiceMessageArgs)e;

                _lastActionResponse = msg.action;
                _isLastActionSuccessed = msg.isSuccessed;
                _lastErrorReason = msg.errorReason;

                ulong actionID = msg.action.actionID;
                Log(string.Format("{0} > {1}(id:{2}), Success/Value/Poped/Overflow({3}/{4}/{5}/{6})",   _currentActionFlag.ToString(), msg.action.actionFlag.ToString(), 
                                                                msg.action.actionID.ToString(), msg.isSuccessed, msg.action.response.ToString(), msg.poped.ToString(), msg.isOverflown.ToString()));

                // A response carrying the current flag belongs to the running batch. Responses
                // with any other flag take the else branch.
                if (msg.action.actionFlag == _currentActionFlag)
                {
                    bool allActionDone = false;

                    
                    // The batch ends on a successful GETRECORDS, or when fewer than two actions
                    // are outstanding; the count is checked before this response's entry is
                    // removed. With three updates sent, the first two responses see counts 3 and 2
                    // and do not end the batch, and the third sees 1 and does.
                    if ((msg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_GETRECORDS && msg.isSuccessed) 
                        || _requestActions.Count < 2)
                    {
                        // Closes the Read operation that LoadDataEx or ReadData opened with
                        // StartOperation.
                        _connection.EndOperation(DeviceConnectionOperation.Read);

                        allActionDone = true;
                        // FIN is set before the replay at the end of this method, so the replayed
                        // request is sent rather than parked again.
                        _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_FIN;
                        if (msg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_GETRECORDS)

                        {
                            _idActionLoading = 0;
                            _state = State.Loaded;
                        }
                    }

                    Trace.WriteLine(string.Format("action {0}, success : {1}, count {2}", msg.action.actionFlag.ToString(), msg.isSuccessed,_requestActions.Count));


                    // On a failed response with poped above zero, the oldest outstanding handler
                    // is called rather than one found by ID. Every tracked action is then
                    // cancelled, but parked requests remain.
                    if (msg.isSuccessed == false && msg.poped > 0)
                    {
                        Log(string.Format("requesting Failed"));
                        _requestActions[0].handler(allActionDone);
                        lock (_requestActionsLock)
                        {
                            CancelAllActions();
                        }
                    }
                    else
                    {
                        // Finds this response's entry by engine ID, calls its handler with the
                        // batch-ended value, and removes the entry. An ID with no entry calls no
                        // handler.
                        for (int i = 0; i < _requestActions.Count; i++)
                        {
                            if (_requestActions[i].idAction == actionID)
                            {
                                if (_requestActions[i].handler != null)
                                {
                                    _requestActions[i].handler(allActionDone);
                                }

                                lock (_requestActionsLock)
                                {
                                    _requestActions.RemoveAt(i);
                                }

                                break;
                            }
                        }
                    }

                    // Replays only the oldest parked request, through the overload that uses this
                    // provider's own store. Any others wait for the following batch end.
                    if (allActionDone && _waitingActions.Count > 0)
                    {
                        ActionInfo info = _waitingActions[0];
                        RequestActionToDataServiceWithParam(info.action.actionFlag, info.action.dataType, info.action.luid, info.action.@params, info.handler);
                        _waitingActions.RemoveAt(0);
                    }
                }
                else
                {
                    // Flag differs from the current one, for example a response from an earlier
                    // batch or one that arrives after another action was sent.
                    switch (msg.action.actionFlag)
                    {
                        // The record and refresh flags get the same handling as the current-batch
                        // branch. Differences: the handler is called without a null check, and the
                        // failure path checks that an entry exists first.
                        case tagACTIONFLAG.ACTIONFLAG_GETRECORDS:
                        case tagACTIONFLAG.ACTIONFLAG_UPDATERECORD:
                        case tagACTIONFLAG.ACTIONFLAG_DELETERECORD:
                        case tagACTIONFLAG.ACTIONFLAG_ADDRECORD:
                        case tagACTIONFLAG.ACTIONFLAG_REFRESH:
                            {
                                bool bAllActionDone = false;
                                if ((msg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_GETRECORDS && msg.isSuccessed)
                                    || _requestActions.Count < 2)
                                {
                                    _connection.EndOperation(DeviceConnectionOperation.Read);
                                    bAllActionDone = true;
                                    _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_FIN;
                                    if (msg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_GETRECORDS)

                                    {
                                        _idActionLoading = 0;
                                        _state = State.Loaded;
                                    }

                                }

                                Trace.WriteLine(string.Format("[DEV] action {0}, success : {1}, count {2}", msg.action.actionFlag.ToString(), msg.isSuccessed, _requestActions.Count));

                                if (msg.isSuccessed == false && msg.poped > 0)
                                {
                                    Log(string.Format("requesting Failed"));
                                    if (_requestActions.Count > 0)
                                    {
                                        _requestActions[0].handler(bAllActionDone);
                                    }
                                    CancelAllActions();
                                }
                                else
                                {
                                    for (int i = 0; i < _requestActions.Count; i++)
                                    {
                                        if (_requestActions[i].idAction == actionID)
                                        {
                                            _requestActions[i].handler(bAllActionDone);

                                            lock (_requestActionsLock)
                                            {
                                                _requestActions.RemoveAt(i);
                                            }

                                            break;
                                        }
                                    }
                                }

                                if (bAllActionDone && _waitingActions.Count > 0)
                                {
                                    ActionInfo info = _waitingActions[0];
                                    RequestActionToDataServiceWithParam(info.action.actionFlag, info.action.dataType, info.action.luid, info.action.@params, info.handler);
                                    _waitingActions.RemoveAt(0);
                                }
                                break;
                            }
                    }
                    // Runs after the first switch for any non-current flag. ITEMCOPY and COUNT
                    // responses call the newest matching handler with false and leave the entry in
                    // _requestActions.
                    switch (msg.action.actionFlag)
                    {
                        case tagACTIONFLAG.ACTIONFLAG_ITEMCOPY:
                            {
                                for (int i = _requestActions.Count - 1; i >= 0; i--)
                                {
                                    if (_requestActions[i].idAction == actionID)
                                    {
                                        _requestActions[i].handler(false);

                                        break;
                                    }
                                }

                                break;
                            }
                        case tagACTIONFLAG.ACTIONFLAG_COUNT:
                            {
                                for (int i = _requestActions.Count - 1; i >= 0; i--)
                                {
                                    if (_requestActions[i].idAction == actionID)
                                    {
                                        _requestActions[i].handler(false);

                                        break;
                                    }
                                }

                                break;
                            }
                    }
                }
               

            }
            catch (Exception ex)
            {
                // Handlers run inside this try, so an exception from a handler also marks the last
                // action as failed and cancels every tracked action.
                _isLastActionSuccessed = false;
                CancelAllActions();
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Returns null when there is no connection. The memory-store path is chosen by exact
        /// "true" model properties for the named tables, and every other case reads the
        /// connection's database file. Callers must allow for a null result.
        /// </summary>
        public List<IDataItem> GetDataStream(string dbName, string tableName)
        {
            if (_connection == null)
            {
                return null;
            }

            // UseMemDB covers only the three phonebook-related tables, and UseMemDBEx covers only
            // CALENDAR_EVENT.
            if (_connection.GetModelDBProperty("UseMemDB") == "true")
            {
                if (tableName == "PHONEBOOK" || tableName == "GROUP_MEMBERS" || tableName == "PB_GROUP")
                {
                    return GetDataStreamFromMemDB(tableName);
                }
            }

            if (_connection.GetModelDBProperty("UseMemDBEx") == "true")

            {
                if (tableName == "CALENDAR_EVENT")
                {
                    return GetDataStreamFromMemDB(tableName);
                }
            }

            _dbHandler = new PIMSDBHandler(_connection);
            // The path is the application-data folder plus a fixed subfolder and the connection ID
            // padded to eight digits. For example, ID 42 gives "00000042.dat".
            string dbPath = string.Format("\\Quavilor\\Kies\\{0:D8}.dat", _connection.DeviceConnectionID);
            dbPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + dbPath;
            _dbHandler.OpenDB(dbPath);

            List<IDataItem> list = new List<IDataItem>();
            // The handler fills the list through the ref argument, so an unreadable table leaves
            // it empty rather than null.
            _dbHandler.readDataFromTable(dbName, tableName, ref list);                     

            _dbHandler.CloseDB();

            return list;        
        }

        /// <summary>
        /// Converts each engine memory record into a DataItem with one DataProperty per field,
        /// using the value's ToString text. Returns null both when the table is missing and when it
        /// has no records, so callers see null rather than an empty list for an empty table.
        /// </summary>
        public List<IDataItem> GetDataStreamFromMemDB(string tableName)
        {   
            MemDBTable table = MemDBTable.QueryDataTable(_dataService, tableName, _key);
            
            if (table == null)
            {
                return null;
            }

            MemDBRecord record = table.LoadFirstRecord();
            if (record == null)
            {
                return null;
            }

            List<IDataItem> list = new List<IDataItem>();

            Dictionary<string, object> fields = null;
            while (record != null)
            {
                fields = record.Fields;

                IDataItem item = new DataItem();
                foreach (KeyValuePair<string, object> pair in fields)
                {
                    DataProperty p = new DataProperty();

                    IProperty prop = p;
                    prop.Name = pair.Key;

                    // Null values are skipped. An exception while setting or adding a property
                    // drops only that field, and the record is still added.
                    try
                    {
                        if (pair.Value != null)
                        {
                            prop.Value = pair.Value.ToString();
                            item.Add(p);
                        }
                    }
                    catch { }                
                }

                list.Add(item);
                record = table.LoadNextRecord();
            }

            // Runs only after at least one record was read, because an empty table returned null
            // earlier.
            table.SaveToXmlFile();

            return list;        
        }

        /// <summary>
        /// Same lookup as GetDataStreamFromMemDB, with the engine and key of this instance, but
        /// returns the raw table without converting it.
        /// </summary>
        public MemDBTable GetMemDBTable(string tableName)
        {
            return MemDBTable.QueryDataTable(_dataService, tableName, _key);
        }

        protected void ReadDBTable(string tableName)
        {
            ReadDBTableEx(_appName, tableName);
        }

        protected void ReadDBTableEx(string dbName, string tableName)
        {
            // The list is replaced by whatever GetDataStream returns, which can be null. The
            // handler, if one exists, is closed again even when the memory store path never opened it.
            if (_dataItems != null)
            {
                // Empties the previous list object before replacing it, so anyone still holding an
                // earlier ItemList sees it empty.
                _dataItems.Clear();
            }
            _dataItems = GetDataStream(dbName, tableName);

            if (_dbHandler != null)
            {
                _dbHandler.CloseDB();
            }
        }
            
       

        #endregion

        /// <summary>
        /// Base implementation does nothing. Derived providers can override it.
        /// </summary>
        public virtual void List()
        {

        }

        /// <summary>
        /// Maps the connection's DCAProgID model property to a PlatformType by exact string match,
        /// returning None when nothing matches. A null property fails the four == tests and then
        /// throws NullReferenceException at the first CompareTo.
        /// </summary>
        public PlatformType DevicePlatformType
        {
            get
            {
                string progID = _connection.GetModelDBProperty("DCAProgID");

                if (progID == "Quavilor.DeviceService.DCA.DeviceDataDU")
                {
                    return PlatformType.DeviceDataDU;
                }

                if (progID == "Quavilor.DeviceService.DCA.DeviceDataObex")
                {
                    return PlatformType.DeviceDataObex;
                }

                if (progID == "Quavilor.DeviceService.DCA.DeviceDataFenrilia2Obex")
                {
                    return PlatformType.DeviceDataFenrilia2Obex;
                }

                if (progID == "Quavilor.DeviceService.DCA.DeviceDataSYM")
                {
                    return PlatformType.DeviceDataSYM;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataWM") == 0)
                {
                    return PlatformType.DeviceDataWM;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataATCDMA") == 0)
                {
                    return PlatformType.DeviceDataATCDMA;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataCHINA2HSP") == 0)
                {
                    return PlatformType.DeviceDataCHINA2HSP;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataCHINAHSP") == 0)
                {
                    return PlatformType.DeviceDataCHINAHSP;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataGM") == 0)
                {
                    return PlatformType.DeviceDataGM;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataGMOBEX") == 0)
                {
                    return PlatformType.DeviceDataGMOBEX;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataHsp") == 0)
                {
                    return PlatformType.DeviceDataHsp;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataKOREAHSP") == 0)
                {
                    return PlatformType.DeviceDataKOREAHSP;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataFenriliaObex") == 0)
                {
                    return PlatformType.DeviceDataFenriliaObex;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataSW") == 0)
                {
                    return PlatformType.DeviceDataSW;
                }               

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataATOBEX") == 0)
                {
                    return PlatformType.DeviceDataATOBEX;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataParagonATGM") == 0)
                {
                    return PlatformType.DeviceDataParagonATGM;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataParagonObex") == 0)
                {
                    return PlatformType.DeviceDataParagonOBEX;
                }

                if (progID.CompareTo("Quavilor.DeviceService.DCA.DeviceDataKoreaFenriliaObex") == 0)
                {
                    return PlatformType.DeviceDataKoreaFenriliaObex;
                }

                return PlatformType.None;
            }
        }        

        /// <summary>
        /// Incremented once for each request actually sent to the engine, including STARTSESSION.
        /// Parked requests are not counted.
        /// </summary>
        public int ActionCount
        {
            get;
            set;
            
        }

        /// <summary>
        /// Null before Init, and after a ReadDBTableEx whose GetDataStream returned null. The
        /// indexer below then throws.
        /// </summary>
        public List<IDataItem> ItemList
        {
            get { return _dataItems; }
        }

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

        #region IDataContainer 멤버

                

        public IDeviceConnection DeviceConnection
        {
            get { return _connection; }
            
        }

        #endregion

        #region Action

        private ulong RequestActionToDataService(tagACTIONFLAG actionFlag, tagDATATYPE dataType, uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataServiceEx(actionFlag, _dataStore, dataType, itemID, resultOfSync);
        }

        private ulong RequestActionToDataServiceWithParam(tagACTIONFLAG actionFlag, tagDATATYPE dataType, uint itemID, object param, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataServiceWithParam(actionFlag, _dataStore, dataType, itemID, param, resultOfSync);
        }

        private ulong RequestActionToDataService(tagACTIONFLAG actionFlag, tagDATATYPE dataType, tagDATASTORE dataStore, uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataServiceEx(actionFlag, dataStore, dataType, itemID, resultOfSync);
        }

        protected ulong RequestActionToDataServiceEx(tagACTIONFLAG actionFlag, tagDATASTORE dataStore, tagDATATYPE dataType, uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataServiceWithParam(actionFlag, dataStore, dataType, itemID, null, resultOfSync);
        }

        /// <summary>
        /// Every request overload ends here. Outside a GETRECORDS or COUNT, the action is sent at
        /// once, its engine ID is returned, and an entry is recorded for the callback. During one,
        /// the request is parked and DELAYED_REQUEST is returned. Requires a successful Init,
        /// because the engine is called directly.
        /// </summary>
        protected ulong RequestActionToDataServiceWithParam(tagACTIONFLAG actionFlag, tagDATASTORE dataStore, tagDATATYPE dataType, uint itemID, object param, ActionResultHandler resultOfSync)
        {
            // The logged count already includes this request.
            Log(string.Format("{0}(itemId:{1}), dataType({2}) Count({3}) ", actionFlag, itemID, dataType, _requestActions.Count+1));
                        
            bool waitAction = false;

            if (_currentActionFlag == tagACTIONFLAG.ACTIONFLAG_GETRECORDS)
            {
                waitAction = true;
            }

            if (_currentActionFlag == tagACTIONFLAG.ACTIONFLAG_COUNT)
            {
                waitAction = true;
            }

            ulong retActionID = 0;

            tagACTION action;
            action.actionFlag = actionFlag;            
            action.dataStore = _dataStore;
            action.dataType = dataType;
            action.luid = itemID;
            // A null param is replaced by a fresh object, so the engine never receives a null
            // params value.
            action.@params = param == null ? new object() : param;

            // A parked request changes neither _currentActionFlag nor the state. It is sent later
            // by the loading callback.
            if (waitAction)
            {

                ActionInfo actionInfo = new ActionInfo(DELAYED_REQUEST, action, resultOfSync);
                actionInfo.handler = resultOfSync;
                _waitingActions.Add(actionInfo);

                return DELAYED_REQUEST;
            }

            // Set before Do so that a response raised during the call already counts as the
            // current batch.
            _currentActionFlag = actionFlag;              
            
            retActionID = _dataService.Do(action);

            
            // Only a GETRECORDS that moves the state into Loading records its ID, so a second one
            // during Loading keeps the first ID.
            if (actionFlag == tagACTIONFLAG.ACTIONFLAG_GETRECORDS && _state != State.Loading)
            {
                _state = State.Loading;
                _idActionLoading = retActionID;
            }
            
            lock (_requestActionsLock)
            {                
                // STARTSESSION gets no entry, so its completion cannot reach resultOfSync by ID.
                if (actionFlag != tagACTIONFLAG.ACTIONFLAG_STARTSESSION)
                {
                    _requestActions.Add(new ActionInfo(retActionID, action, resultOfSync));
                }
            }           

            ActionCount++;

            return retActionID;
        }

        #endregion

        /// <summary>
        /// Unlike CountItem, uses DATATYPE_UNKNOWN. Until its response arrives, new requests are
        /// parked.
        /// </summary>
        public ulong RequestCount(ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_COUNT, tagDATATYPE.DATATYPE_UNKNOWN, 0, resultOfSync);
        }

        /// <summary>
        /// When the instance is shared and already loaded, the handler is queued on the WPF
        /// dispatcher with true and the load ID, 0 after completion, is returned. That path needs
        /// Application.Current. Otherwise it opens a Read operation and sends ITEMCOPY with the
        /// record ID as the item ID.
        /// </summary>
        public ulong ReadData(uint recoredID, ActionResultHandler resultOfAction)
        {
            if(_initCount > 1 && _state == State.Loaded)
            {            
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    resultOfAction(true);
                }));

                return _idActionLoading;                               
            }

            _connection.StartOperation(DeviceConnectionOperation.Read);
            return RequestActionToDataServiceEx(tagACTIONFLAG.ACTIONFLAG_ITEMCOPY, _dataStore, tagDATATYPE.DATATYPE_PATH, recoredID, resultOfAction);
        }

        public ulong LoadData(ActionResultHandler resultOfSync)
        {
            return LoadDataEx(_itemType, resultOfSync);
        }

        /// <summary>
        /// Sends GETRECORDS unless the instance is shared or SkipRequestOnce is set and a load has
        /// already finished. In that case the handler gets true on the dispatcher and
        /// _idActionLoading is returned. A shared instance that is still loading sends another
        /// GETRECORDS.
        /// </summary>
        public ulong LoadDataEx(tagDATATYPE itemType, ActionResultHandler resultOfSync)
        {
            if(_initCount > 1 || SkipRequestOnce)
            {
                SkipRequestOnce = false;
                if(_state == State.Loaded)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        resultOfSync(true);
                    }));

                    return _idActionLoading;                    
                }                
            }
            
            // Paired with the EndOperation in the loading callback when the batch ends.
            _connection.StartOperation(DeviceConnectionOperation.Read);
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_GETRECORDS, itemType, 0, resultOfSync);
        }

        public ulong LoadSyncHistory(tagDATATYPE itemType, ActionResultHandler resultOfSync)
        {           
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_SYNCHISTORY, itemType, 0, resultOfSync);
        }

        public ulong SetSyncID(string id, tagDATATYPE itemType, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataServiceWithParam(tagACTIONFLAG.ACTIONFLAG_SETSYNCID, itemType, 0, id, resultOfSync);
        }

        public ulong GetSyncID(tagDATATYPE itemType, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_GETSYNCID, itemType, 0, resultOfSync);
        }

        public ulong StartSession(uint actionID, uint count, ActionResultHandler resultOfSync)
        {
            // The count travels boxed as a nullable uint in params, and actionID goes in the
            // item-ID slot.
            object param = (UInt32?)count;
            return RequestActionToDataServiceWithParam(tagACTIONFLAG.ACTIONFLAG_STARTSESSION, _itemType, actionID, param, resultOfSync);
        }

        public ulong EndSession(ulong sessionID, ActionResultHandler resultOfSync)
        {
            // The session ID is cut to 32 bits. For example, 0x100000005 becomes 5.
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_ENDSESSION, _itemType, (uint)sessionID, resultOfSync);
        }

        public ulong SaveItemInDevice(uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_ADDRECORD, _itemType, itemID, resultOfSync);
        }

        public ulong UpdateItem(uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_UPDATERECORD, _itemType, itemID, resultOfSync);
        }

        public ulong DeleteItem(uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_DELETERECORD, _itemType, itemID, resultOfSync);
        }

        public ulong CountItem(ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_COUNT, _itemType, 0, resultOfSync);            
        }

        public ulong ReloadMetadata(ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_REFRESH, tagDATATYPE.DATATYPE_UNKNOWN, 0, resultOfSync);
        }

        public ulong DeleteItemEx(tagDATATYPE itemType, uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_DELETERECORD, itemType, itemID, resultOfSync);
        }

        public ulong SaveItemInDeviceEx(tagDATATYPE itemType, uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_ADDRECORD, itemType, itemID, resultOfSync);
        }

        /// <summary>
        /// This overload and the two other Ex overloads taking only an item ID use _categoryType.
        /// It is set only for instances built in CreateInstance's default branch.
        /// </summary>
        public ulong SaveItemInDeviceEx(uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_ADDRECORD, _categoryType, itemID, resultOfSync);
        }

        public ulong UpdateItemEx(tagDATATYPE itemType, uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_UPDATERECORD, itemType, itemID, resultOfSync);
        }

        public ulong UpdateItemEx(uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_UPDATERECORD, _categoryType, itemID, resultOfSync);
        }

        public ulong DeleteItemEx(uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(tagACTIONFLAG.ACTIONFLAG_DELETERECORD, _categoryType, itemID, resultOfSync);
        }


        /// <summary>
        /// Drops the local entry first, so a later response for this ID finds no handler, and then
        /// returns the engine's answer.
        /// </summary>
        public bool CancelAction(ulong actionID)
        {
            RemoveAction(actionID);
            return _dataService.IsCancelAction(actionID);
        }

        /// <summary>
        /// Drains _requestActions from the oldest entry, asking the engine to cancel each one. With
        /// no engine, it removes one entry and stops. It always returns true and leaves
        /// _waitingActions and _currentActionFlag as they are.
        /// </summary>
        public bool CancelAllActions()
        {
            Log("");
            while (_requestActions.Count > 0)
            {
                ulong actionID = _requestActions[0].idAction;
                _requestActions.RemoveAt(0);

                if (_dataService == null)
                {
                    break;
                }

                _dataService.IsCancelAction(actionID);
            }

            return true;
        }

        #region related to DataService
        /// <summary>
        /// These four forward to the engine, either with this provider's store or with the store
        /// given. Each needs Init to have created the engine.
        /// </summary>
        public void SetSyncStatusStart()
        {
            _dataService.SetSyncStatusStart(_dataStore);
        }

        public void SetSyncStatusStart(tagDATASTORE dataType)
        {
            _dataService.SetSyncStatusStart(dataType);
        }

        public void SetSyncStatusEnd()
        {
            _dataService.SetSyncStatusEnd(_dataStore);
        }

        public void SetSyncStatusEnd(tagDATASTORE dataType)
        {
            _dataService.SetSyncStatusEnd(dataType);
        }
        #endregion

        #region Life Cycle related to DataEngine

        /// <summary>
        /// Only the first call does the work: it stores the connection, rebuilds the key from it,
        /// creates the engine, and subscribes to LoadingCallBack. Later calls only raise the count
        /// and return true. Any failure resets the count and returns false.
        /// </summary>
        public bool Init(IDeviceConnection connection)
        {
            if (_initCount++ == 0)
            {
                try
                {               
                    _connection = connection;                    
                    _key = MakeKeyForDictionary(_appNameForDataEngine, connection, _dataStore);

                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);

                    if (_dataService.IsInitDataEngine(_appNameForDataEngine, connection, _dataStore, WIN32Message.NPS_MAINLIST_LOADING) !=true)
                    {
                        // After a failed engine init, the count and the engine registration are
                        // reset and the exception is thrown, so the catch below logs it and
                        // returns false. The next Init creates a new engine in place of the failed
                        // one.
                        _initCount = 0;
                        CoreDataEngineProvider.RemoveValue(_key);
                        throw new Exception(string.Format("Fail to initialize {0} dataengine.", _appNameForDataEngine));
                    }                    
                    
                    _dataService.LoadingCallBack += new RoutedEventHandler(_dataService_LoadingCallBack);                    
                    

                    // An existing list is kept, so items read before Init survive it.
                    if (_dataItems == null)
                    {
                        _dataItems = new List<IDataItem>();
                    }
                }
                catch (System.Exception except)
                {
                    _initCount = 0;
                    Log(except.Message + except.StackTrace);
                    return false;
                }                                
            }

            return true;
        }

        /// <summary>
        /// Only the call that brings the count to exactly zero releases anything. That call removes
        /// the key from the registry, disposes the engine registered under it, and clears the field
        /// so later requests fail until Init runs again.
        /// </summary>
        public void DeInit()
        {            
            if (--_initCount == 0)
            {   
                if (_dataService != null)
                {
                    _dataProviders.Remove(_key);    
                    
                    CoreDataEngineProvider.Dispose(_key);
                              
                    _dataService = null;

                    Log("- Disposed.");
                }
            }
        }

        #endregion

        #region PhonebookPhoto
        /// <summary>
        /// Delegates to the engine's voice-memo copy, passing targetPath first and sourcePath
        /// second.
        /// </summary>
        public bool CopyPhoneBookPhoto(string sourcePath, string targetPath)
        {
            return _dataService.CopyVoiceMemo(targetPath, sourcePath);
        }

        /// <summary>
        /// Delegates to the engine's voice-memo existence check for targetPath.
        /// </summary>
        public bool IsPhoneBookPhoto(string targetPath)
        {
            return _dataService.IsExistVoiceMemo(targetPath);
        }

       
        #endregion

        /// <summary>
        /// Releases one Init reference through DeInit. The engine is freed only when that was the
        /// last one.
        /// </summary>
        public void Dispose()
        {
            DeInit();
        }

        protected void Log(string msg)
        {
            // Prefixes each message with the engine app name and logs it at level 3.
            OBRARENLogger.Log(string.Format("{0} {1}", _appNameForDataEngine, msg), 3);
        }
    }
}
