/*
 * Wraps a core data engine for one application data store on a connected device. It turns calls
 * such as load, create, update, delete, sync-ID and MTP transfers into engine actions, and routes
 * the engine's callbacks back to the caller's result handlers. Providers are cached in a static
 * dictionary keyed by model, engine app name, connection ID and store. Init and DeInit are
 * reference-counted, and until Init succeeds no request reaches the engine. Submitted actions stay
 * in _requestActions until their callback arrives; requests made while a load or count is current
 * wait in _waitingActions and are resubmitted one per response. Table data can also be read from
 * the engine's in-memory tables or from a per-connection database file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Kies.Interface.Device;
using Kies.Interface.Util;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;

using DATASTORE = DeviceDataServiceLib.tagDATASTORE;
using DATATYPE = DeviceDataServiceLib.tagDATATYPE;
using ACTIONFLAG = DeviceDataServiceLib.tagACTIONFLAG;
using ACTIONRESPONSE = DeviceDataServiceLib.tagACTION_RESPONSE;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Registering through the full constructor replaces any earlier provider under the same key,
    /// so the static cache holds at most one provider per key.
    /// </summary>
    public class DeviceDataProvider : IDataContainer, IPhonebookDataContainer, IDisposable
    {
        /// <summary>
        /// Returned instead of an engine action ID when a request is parked in _waitingActions, and
        /// stored as the ID of each parked entry. When HandleResponse later resubmits the entry,
        /// the new engine ID is not passed back to the caller.
        /// </summary>
        public const UInt64 DELAYED_REQUEST = UInt64.MaxValue;

        /// <summary>
        /// The Unix epoch read as UTC and converted to local time. GetNowTimeStamp subtracts it
        /// from DateTime.Now, so both sides are local and the difference counts seconds since the
        /// epoch.
        /// </summary>
        private static DateTime _standardTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime();

        /// <summary>
        /// Static, so one lock object is shared by every provider instance; it wraps the changes to
        /// _requestActions in the submit, response and RemoveAction paths.
        /// </summary>
        private static object _requestActionsLock = new object();
        /// <summary>
        /// Process-wide cache of providers by MakeKeyForDictionary key: CreateInstance reads it,
        /// the full constructor adds to it and the final DeInit removes from it.
        /// </summary>
        private static Dictionary<string, DeviceDataProvider> _dataProviders = new Dictionary<string, DeviceDataProvider>();

        /// <summary>
        /// Actions handed to the engine and awaiting a callback, in submission order.
        /// HandleResponse matches entries by engine action ID and removes each one after calling
        /// its handler.
        /// </summary>
        private List<ActionInfo> _requestActions = new List<ActionInfo>();
        /// <summary>
        /// Requests parked while a load or count is current. HandleResponse resubmits the head
        /// entry when a response allows going on; CancelAllActions leaves this list untouched.
        /// </summary>
        private List<ActionInfo> _waitingActions = new List<ActionInfo>();
        private string _key = String.Empty;


        /// <summary>
        /// When true, an MMS load on the MMS store is sent with the parameter string "Create"
        /// instead of no parameter (see RequestActionToDataServiceEx).
        /// </summary>
        public bool IsProcessingImportMessage = false;

        /// <summary>
        /// Reference count for Init/DeInit. Only the call that moves it from 0 to 1 builds the
        /// engine, and only the DeInit that brings it back to 0 tears it down.
        /// </summary>
        private int _initCount = 0;

        public bool IsAllActionsComplete
        {
            get
            {
                // True only when nothing is in flight with the engine and nothing is parked.
                if (_waitingActions.Count == 0 && _requestActions.Count == 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// One pending request: the engine action ID (or DELAYED_REQUEST while parked), the action
        /// exactly as built for the engine, and the callback that HandleResponse invokes with its
        /// go-on flag.
        /// </summary>
        private struct ActionInfo
        {
            public UInt64 idAction;
            public DeviceDataServiceLib.tagACTION action;
            public ActionResultHandler handler;

            public ActionInfo(UInt64 idAction, DeviceDataServiceLib.tagACTION action, ActionResultHandler handler)
            {
                this.idAction = idAction;
                this.action = action;
                this.handler = handler;
            }
        }

        /// <summary>
        /// Phonebook load mode sent as the parameter of phonebook loads; it is set through
        /// LoadingType, which ignores NONE.
        /// </summary>
        private PhonebookLoadingType _phonebookLoadingType;
        #region fields

        public enum ActionID
        {
            Create,
            Update,
            Delete
        }

        private enum State
        {
            None,
            Loading,
            Loaded
        }

        /// <summary>
        /// Null until Init succeeds and again after the last DeInit. While it is null, every
        /// request returns 0 without sending or parking anything.
        /// </summary>
        protected CoreDataEngine _dataService;
        public bool EnableLoadedDataCache = true;
        protected IDeviceConnection _connection;
        /// <summary>
        /// Created empty in the first successful Init and kept across DeInit; ItemList and the
        /// indexer read it directly.
        /// </summary>
        protected List<IDataItem> _dataItems;

        /// <summary>
        /// Flag of the most recently submitted action. While it is AF_LOAD or AF_COUNT, new
        /// requests are parked. HandleResponse resets it to AF_NONE when a load succeeds or fewer
        /// than two requests remain.
        /// </summary>
        private ACTIONFLAG _currentActionFlag;

        /// <summary>
        /// This field and the two after it are overwritten by every engine callback before
        /// dispatch, so they describe the latest callback even when it belongs to a different
        /// request than the caller expects.
        /// </summary>
        public ACTIONRESPONSE _lastActionResponse;
        private bool _isLastActionSuccessed;
        private uint _lastErrorCode;
        private bool _isInSession;
        #endregion

        public string TypeInfo
        {
            get
            {
                // Enum ToString gives the member name, so app name PHONEBOOK with DS_PHONEBOOK and
                // DT_PHONEBOOK yields "PHONEBOOK/DS_PHONEBOOK/DT_PHONEBOOK".
                return string.Format("{0}/{1}/{2}", _appName, _dataStore.ToString(), _itemType.ToString());
            }
        }

        #region for action status

        public ACTIONRESPONSE LastActionResponse
        {
            get
            {
                return _lastActionResponse;
            }
        }
        public bool IsLastActionSuccessed
        {
            get
            {
                return _isLastActionSuccessed;
            }
        }

        public uint GetLastErrorCode()
        {
            return _lastErrorCode;
        }

        /// <summary>
        /// Retrieve last modified timestamp in UTC format 
        /// </summary>
        public double LastModifiedTimeStamp = -1;

        #endregion //for action status

        #region Constructs, Destruct

        public DeviceDataProvider()
        {
            // A provider built only this way has no engine and no key until Init runs, and it is
            // not entered in the static cache.
            _dataService = null;
            _currentActionFlag = ACTIONFLAG.AF_NONE;
        }

        public DeviceDataProvider(IDeviceConnection connection)
            : this()
        {
            _connection = connection;
        }

        protected string _appNameForDataEngine;
        protected string _appName;
        protected DATASTORE _dataStore;
        protected DATATYPE _itemType;

        protected DATATYPE _categoryType;


        public DeviceDataProvider(IDeviceConnection connection, string appNameForDataEngine, string appName, DATASTORE dataStore, DATATYPE itemType)
            : this(connection)
        {
            _appNameForDataEngine = appNameForDataEngine;
            _appName = appName;
            _dataStore = dataStore;
            _itemType = itemType;

            Log("- created.");

            // If another provider already holds this key, it is disposed and replaced, so the
            // newest instance wins. Dispose only runs DeInit on that provider, which lowers its
            // init count by one.
            _key = MakeKeyForDictionary(appNameForDataEngine, connection, _dataStore);
            if (_dataProviders.ContainsKey(_key))
            {
                Log(_key + " is alreadu exist!!");
                _dataProviders[_key].Dispose();
                _dataProviders.Remove(_key);
            }
            _dataProviders.Add(_key, this);
        }

        public static DeviceDataProvider CreateInstance(IDeviceConnection connection, string appNameForDataEngine, string appName, DATASTORE dataStore, DATATYPE itemType)
        {
            // A cached provider is returned whenever the key exists, even if appName or itemType
            // differ, because the key is built without them. Only a miss constructs, and so
            // registers, a new provider.
            string key = MakeKeyForDictionary(appNameForDataEngine, connection, dataStore);

            if (_dataProviders.ContainsKey(key))
            {
                return _dataProviders[key];
            }

            DeviceDataProvider ret = new DeviceDataProvider(connection, appNameForDataEngine, appName, dataStore, itemType);
            return ret;
        }

        public static string MakeKeyForDictionary(string appNameForDataEngine, IDeviceConnection dc, DATASTORE dataStore)
        {
            // Example: model name M, engine app "Phonebook", connection ID 7 and DS_PHONEBOOK give
            // "M_Phonebook_7_DS_PHONEBOOK". Both dc and dc.Parent must be non-null.
            return string.Format("{0}_{1}_{2}_{3}", dc.Parent.ModelName, appNameForDataEngine, dc.DeviceConnectionID.ToString(), dataStore.ToString());
        }

        public static DeviceDataProvider CreatePhonebookInstance(IDeviceConnection connection)
        {
            DeviceDataProvider ret = DeviceDataProvider.CreateInstance(connection,
                                                                       "Phonebook",
                                                                       "PHONEBOOK",
                                                                       DATASTORE.DS_PHONEBOOK,
                                                                       DATATYPE.DT_PHONEBOOK);
            return ret;
        }

        public static DeviceDataProvider CreateCalendarInstance(IDeviceConnection connection)
        {
            DeviceDataProvider ret = DeviceDataProvider.CreateInstance(connection,
                                                                       "CALENDAR",
                                                                       "CALENDAR",
                                                                       DATASTORE.DS_PIM,
                                                                       DATATYPE.DT_CALENDAR);
            return ret;
        }

        public static DeviceDataProvider CreateTaskInstance(IDeviceConnection connection)
        {
            DeviceDataProvider ret = DeviceDataProvider.CreateInstance(connection,
                                                                       "Task",
                                                                       "Task",
                                                                       DATASTORE.DS_TASK,
                                                                       DATATYPE.DT_TASK);
            return ret;
        }

        public static DeviceDataProvider CreateMemoInstance(IDeviceConnection connection)
        {
            DeviceDataProvider ret = DeviceDataProvider.CreateInstance(connection,
                                                                       "MEMO",
                                                                       "MEMO",
                                                                       DATASTORE.DS_MEMO,
                                                                       DATATYPE.DT_MEMO);
            return ret;
        }

        public static DeviceDataProvider CreateMetaDataReloaderInstance(IDeviceConnection connection)
        {
            // Pairs the profile store with DT_PHONEBOOK, the same item type that ReloadMetadata
            // sends.
            DeviceDataProvider ret = DeviceDataProvider.CreateInstance(connection,
                                                           "METADATA",
                                                           "METADATA",
                                                           DATASTORE.DS_PROFILE,
                                                           DATATYPE.DT_PHONEBOOK);
            return ret;
        }

        private void RemoveAction(ulong idActioin)
        {
            // Scans from the end and removes only the last entry with the given ID; only the
            // removal itself runs inside the lock.
            for (int i = _requestActions.Count - 1; i >= 0; i--)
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

        #endregion //Construct,destruct

        void _dataService_EndSync(object sender, EventArgs e)
        {
        }

        #region DataCallback

        /// <summary>
        /// DataCallback for all Core DataService
        /// </summary>
        void _dataService_LoadingCallBack(object sender, RoutedEventArgs e)
        {
            // Engine callback for every action this provider submitted. It records the outcome
            // fields first, then dispatches: a response whose flag equals _currentActionFlag
            // always goes to HandleResponse, and other flags are routed by the switch below. Any
            // exception marks the last action failed and cancels every in-flight action.
            try
            {
                DataServiceMessageArgs arg = (DataServiceMessageArgs)e;

                _lastActionResponse = arg.action;
                _isLastActionSuccessed = arg.isSuccessed;
                _lastErrorCode = arg.errorCode;

                UInt64 idAction = arg.action.actionID;

                if (arg.action.actionFlag == _currentActionFlag)
                {
                    Log(String.Format("[bmwe3]_loadingcallback Action = {0} id = {1}", arg.action.actionFlag, arg.action.actionID));
                    HandleResponse(arg, idAction);
                    // callback DataProvider Actionhandler
                }
                else
                {
                    switch (arg.action.actionFlag)
                    {
                        case ACTIONFLAG.AF_CREATE:   // Write
                        case ACTIONFLAG.AF_DELETE:   // Delete
                        case ACTIONFLAG.AF_LOAD:     // Read
                        case ACTIONFLAG.AF_UPDATE:   // Write
                        case ACTIONFLAG.AF_RELOAD_METADATA: // ReloadMetadata
                        case ACTIONFLAG.AF_END_SESSION:
                        case ACTIONFLAG.AF_GET_SYNC_HISTORY:
                        case ACTIONFLAG.AF_GET_SYNC_ID:
                        case ACTIONFLAG.AF_SET_SYNC_ID:
                        case ACTIONFLAG.AF_READ_GROUP:
                            HandleResponse(arg, idAction);
                            break;
                        case ACTIONFLAG.AF_READ_MTP_STREAM:
                        case ACTIONFLAG.AF_COUNT:


                            // A stream-read or count response that does not match the current flag
                            // only calls the matching handler with false. The entry stays in
                            // _requestActions, _currentActionFlag is not reset, and no parked
                            // request is resubmitted.
                            if (_currentActionFlag != ACTIONFLAG.AF_LOAD)
                            {
                                KiesLogger.Log("_currentActionFlag != tagACTIONFLAG.AF_LOAD: " + _currentActionFlag.ToString());
                            }
                            for (int i = _requestActions.Count - 1; i >= 0; i--)
                            {
                                if (_requestActions[i].idAction == idAction)
                                {
                                    _requestActions[i].handler(false);
                                    break;
                                }
                            }
                            break;

                        case ACTIONFLAG.AF_START_MTP:
                        case ACTIONFLAG.AF_WRITE_MTP_STREAM:
                        case ACTIONFLAG.AF_START_MTP_IMPORT:
                        case ACTIONFLAG.AF_WRITE_MTP_STREAM_IMPORT:
                            // MTP start and write responses are logged, then handled like the
                            // flags in the first group.
                            Log(String.Format("[bmwe3]_loadingcallback (tagACTIONFLAG) Action = {0} id = {1}", arg.action.actionFlag, arg.action.actionID));
                            HandleResponse(arg, idAction);
                            break;
                        // Any other flag, such as AF_START_BACKUP when it is not current, is
                        // dropped without calling a handler.
                        default:
                            break;
                    }
                } // end of else - useless but for coverity
            }
            catch (Exception ex)
            {
                _isLastActionSuccessed = false;
                CancelAllActions();
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void HandleResponse(DataServiceMessageArgs arg, UInt64 idAction)
        {
            // goNext is the value handlers receive. It also decides whether the head of
            // _waitingActions is resubmitted at the end.
            bool goNext = false;

            // Session end and sync-ID reads always let the queue move on. Unlike the next branch,
            // they neither reset _currentActionFlag nor end the device operation.
            if (arg.action.actionFlag == ACTIONFLAG.AF_END_SESSION
                || arg.action.actionFlag == ACTIONFLAG.AF_GET_SYNC_ID)
            {
                goNext = true;
            }

            // A successful load, or any response while fewer than two requests are in flight, ends
            // the operation opened by StartOperation and clears the current flag, so new requests
            // go straight to the engine. Example: with one outstanding AF_CREATE, Count is 1 < 2,
            // so goNext is true even when the create failed.
            if ((arg.action.actionFlag == ACTIONFLAG.AF_LOAD && arg.isSuccessed)
                || _requestActions.Count < 2)
            {
                if (_connection != null && _connection.Parent != null)
                {
                    _connection.Parent.EndOperation(DeviceOperation.None);
                }
                goNext = true;
                _currentActionFlag = ACTIONFLAG.AF_NONE;
            }
            // A failure with a nonzero popped count calls the handler at the head of
            // _requestActions, then cancels every in-flight action with the engine.
            if (!arg.isSuccessed && arg.poped > 0)
            {
                Log(String.Format("requesting Failed", idAction));
                if (_requestActions.Count > 0)
                {
                    _requestActions[0].handler(goNext);
                }

                lock (_requestActionsLock)
                {
                    CancelAllActions();
                }
            }
            else
            {
                // Otherwise the entry with this ID gets the go-on flag and is removed. A response
                // with an unknown ID leaves the list as it is.
                lock (_requestActionsLock)
                {
                    for (int i = 0; i < _requestActions.Count; i++)
                    {
                        if (_requestActions[i].idAction == idAction)
                        {
                            if (_requestActions[i].handler != null)
                            {
                                _requestActions[i].handler(goNext);
                            }
                            _requestActions.RemoveAt(i);
                            break;
                        }
                    }
                }
            }

            // The resubmission runs before RemoveAt(0). If the current flag is still a load or
            // count, the request is parked again at the end of _waitingActions and the old head is
            // then removed, so it is rotated, not lost. At most one parked request is resubmitted
            // per response.
            if (goNext && _waitingActions.Count > 0)
            {
                ActionInfo action = _waitingActions[0];
                // Resubmitting goes through the overload that uses the provider's own data store,
                // so a waiting request keeps its type, luid and param.
                RequestActionToDataServiceWithParam(action.action.actionFlag, action.action.dataType, action.action.luid, action.action.@params, action.handler);
                _waitingActions.RemoveAt(0);
            }
        }

        #endregion //DataCallback

        #region GET METADB
        public bool GetSupportMemdb(string tableName)
        {
            // Property values must equal the exact string "true". For example, UseMemDB "true"
            // covers PHONEBOOK, GROUP_MEMBERS and PB_GROUP; any other table, or a value of "True",
            // falls through to false.
            if (_connection.Parent.GetModelDBProperty("UseMemDB") == "true")
            {
                if (tableName == "PHONEBOOK" ||
                    tableName == "GROUP_MEMBERS" ||
                    tableName == "PB_GROUP") return true;
            }
            if (_connection.Parent.GetModelDBProperty("UseMemDBEx") == "true")
            {
                if (tableName == "CALENDAR_EVENT") return true;
            }
            if (_connection.Parent.GetModelDBProperty("UseFileMemDB") == "true")
            {
                if (tableName == "FILE") return true;
            }
            if (_connection.Parent.GetModelDBProperty("UseMessageMemDB") == "true")
            {
                if (tableName == "Message" ||
                    tableName == "MMS") return true;
            }
            return false;
        }
        public List<IDataItem> GetDataStream(string dbName, string tableName)
        {
            // Chooses the source for a table: in-memory engine tables for the flagged tables, then
            // a DCA-specific set, and otherwise the per-connection database file. With no
            // connection it returns null; the memory path also returns null for a missing or empty
            // table.
            if (_connection == null)
            {
                return null;
            }
            if (_connection.Parent.GetModelDBProperty("UseMemDB") == "true")
            {
                if (tableName == "PHONEBOOK" ||
                    tableName == "GROUP_MEMBERS" ||
                    tableName == "PB_GROUP") return GetDataStreamFromMemDB(tableName);
            }
            if (_connection.Parent.GetModelDBProperty("UseMemDBEx") == "true")
            {
                if (tableName == "CALENDAR_EVENT") return GetDataStreamFromMemDB(tableName);
            }
            if (_connection.Parent.GetModelDBProperty("UseMessageMemDB") == "true")
            {
                if (tableName == "Message" ||
                    tableName == "MMS") return GetDataStreamFromMemDB(tableName);
            }
            string dcaType = _connection.Parent.DCAProgID;
            // For this DCA ProgID, memo and task tables always come from memory, and SIM phonebook
            // tables do when UseMemDB is "true".
            if (dcaType == "QUAVILOR.DEVICESERVICE.DCA.DEVICEDATAKOREAMITSOBEX")
            {
                if (tableName == "MEMOS" ||
                    tableName == "SMEMO" ||
                    tableName == "TASK") return GetDataStreamFromMemDB(tableName);
                if (_connection.Parent.GetModelDBProperty("UseMemDB") == "true")
                {
                    if (tableName == "SIM_PHONEBOOK" ||
                        tableName == "SIM_PHONEBOOK2" ||
                        tableName == "SIM_PHONEBOOK3") return GetDataStreamFromMemDB(tableName);
                }
            }
            // Fallback path: opens the file, reads the whole table into a new list and closes it.
            // The file name is the connection ID padded to eight digits, e.g. ID 42 gives
            // 00000042.dat, under a fixed subfolder of the roaming application-data folder.
            PIMSDBHandler dbHandler = new PIMSDBHandler(_connection);
            string filePath = string.Format("\\Quavilor\\Kies\\{0:D8}.dat", _connection.DeviceConnectionID);
            filePath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + filePath;
            dbHandler.OpenDB(filePath);
            List<IDataItem> itemList = new List<IDataItem>();
            dbHandler.readDataFromTable(dbName, tableName, ref itemList);
            dbHandler.CloseDB();
            return itemList;
        }
        public uint GetSuidtoLuid(uint suid, string tableName)
        {
            // Returns 0 when the table is not found, the same value as an unmapped suid would
            // need.
            MemDBTable memTable = MemDBTable.QueryDataTable(_dataService, tableName, _key);
            if (memTable == null) return 0;
            return memTable.GetSuidToLuid(suid);
        }
        public List<IDataItem> GetDataStreamFromMemDB(string tableName)
        {
            // Walks the table record by record and builds one DataItem per record, with one string
            // property per non-null field. A table with no first record yields null rather than an
            // empty list.
            MemDBTable memTable = MemDBTable.QueryDataTable(_dataService, tableName, _key);
            if (memTable == null) return null;
            MemDBRecord record = memTable.LoadFirstRecord();
            if (record == null) return null;
            List<IDataItem> itemList = new List<IDataItem>();
            Dictionary<string, object> FieldList = null;
            while (record != null)
            {
                FieldList = record.Fields;
                IDataItem newItem = new DataItem();
                foreach (KeyValuePair<string, object> field in FieldList)
                {
                    DataProperty newProp = new DataProperty();
                    IProperty prop = newProp;
                    prop.Name = field.Key;
                    // Null fields are skipped and DateTime values are written in 24-hour
                    // "yyyy-MM-dd HH:mm:ss" form. An exception while converting or adding a field
                    // drops only that field.
                    try
                    {
                        if (field.Value != null)
                        {
                            if (field.Value is DateTime)
                            {
                                prop.Value = ((DateTime)field.Value).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else
                            {
                                prop.Value = field.Value.ToString();
                            }
                            newItem.Add(newProp);
                        }
                    }
                    catch
                    {

                    }
                }
                itemList.Add(newItem); 
                record = memTable.LoadNextRecord();
            }
            try
            {
                // At debug log level the table is also dumped to XML. A failure there is only
                // logged and does not change the returned list.
                if (RegistryManager.GetLogLevel() == LOG_LEVEL.KIES_DEBUG)
                {
                    memTable.SaveToXmlFile();
                }
            }
            catch (Exception e)
            {
                Log("error: " + e.Message);
            }

            return itemList;
        }
        public MemDBTable GetMemDBTable(string tableName)
        {
            // Returns whatever QueryDataTable gives; the other methods here treat a null result as
            // a missing table.
            return MemDBTable.QueryDataTable(_dataService, tableName, _key);
        }
        #endregion

        public PlatformType DevicePlatformType
        {
            get
            {
                // Reads the ProgID from the model DB property, not from Parent.DCAProgID as
                // GetDataStream does. Matching is exact and case-sensitive, and anything unlisted,
                // including null, maps to None.
                string dcaType = _connection.Parent.GetModelDBProperty("DCAProgID");
                switch (dcaType)
                {
                    case "Quavilor.DeviceService.DCA.DeviceDataDU":
                        return PlatformType.DeviceDataDU;
                    case "Quavilor.DeviceService.DCA.DeviceDataObex":
                        return PlatformType.DeviceDataObex;
                    case "Quavilor.DeviceService.DCA.DeviceDataFenrilia2Obex":
                        return PlatformType.DeviceDataFenrilia2Obex;
                    case "Quavilor.DeviceService.DCA.DeviceDataSYM":
                        return PlatformType.DeviceDataSYM;
                    case "Quavilor.DeviceService.DCA.DeviceDataWM":
                        return PlatformType.DeviceDataWM;
                    case "Quavilor.DeviceService.DCA.DeviceDataATCDMA":
                        return PlatformType.DeviceDataATCDMA;
                    case "Quavilor.DeviceService.DCA.DeviceDataCHINA2HSP":
                        return PlatformType.DeviceDataCHINA2HSP;
                    case "Quavilor.DeviceService.DCA.DeviceDataCHINAHSP":
                        return PlatformType.DeviceDataCHINAHSP;
                    case "Quavilor.DeviceService.DCA.DeviceDataGM":
                        return PlatformType.DeviceDataGM;
                    case "Quavilor.DeviceService.DCA.DeviceDataGMOBEX":
                        return PlatformType.DeviceDataGMOBEX;
                    case "Quavilor.DeviceService.DCA.DeviceDataHsp":
                        return PlatformType.DeviceDataHsp;
                    case "Quavilor.DeviceService.DCA.DeviceDataKOREAHSP":
                        return PlatformType.DeviceDataKOREAHSP;
                    case "Quavilor.DeviceService.DCA.DeviceDataFenriliaObex":
                        return PlatformType.DeviceDataFenriliaObex;
                    case "Quavilor.DeviceService.DCA.DeviceDataSW":
                        return PlatformType.DeviceDataSW;
                    case "Quavilor.DeviceService.DCA.DeviceDataATOBEX":
                        return PlatformType.DeviceDataATOBEX;
                    case "Quavilor.DeviceService.DCA.DeviceDataParagonATGM":
                        return PlatformType.DeviceDataParagonATGM;
                    case "Quavilor.DeviceService.DCA.DeviceDataParagonObex":
                        return PlatformType.DeviceDataParagonOBEX;
                    case "Quavilor.DeviceService.DCA.DeviceDataKoreaFenriliaObex":
                        return PlatformType.DeviceDataKoreaFenriliaObex;
                    default:
                        return PlatformType.None;
                }
            }
        }

        /// <summary>
        /// Incremented for each action actually sent to the engine, not for parked ones, and never
        /// reset in this class.
        /// </summary>
        public int ActionCount { get; set; }

        #region IDataContainer Members

        public List<IDataItem> ItemList //for UI
        {
            get
            {
                // Null until the first successful Init.
                return _dataItems;
            }
        }

        public IDataItem this[int index]
        {
            get
            {
                // Throws for an index outside the list, and before Init because the list does not
                // exist yet.
                return _dataItems[index];
            }
            set
            {
                _dataItems[index] = value;
            }
        }

        public IDeviceConnection DeviceConnection
        {
            get
            {
                return _connection;
            }
        }
        /// <summary>
        /// These events start with an empty handler, so raising them needs no null check.
        /// SyncStatusEnded has none, hence the check in SetSyncStatusEnd.
        /// </summary>
        public event EventHandler ItemCreated = (e, x) => { };
        public event EventHandler ItemDeleted = (e, x) => { };
        public event EventHandler ItemChanged = (e, x) => { };

        public event EventHandler SyncStatusEnded;

        #endregion

        #region IDataProvider

        private ulong RequestActionToDataService(ACTIONFLAG actionFlag, DATATYPE dataType, uint itemID, ActionResultHandler resultOfSync)
        {
            // The three private shorthands fill in the provider's own store. Those without a
            // parameter pass through RequestActionToDataServiceEx, which derives one from the
            // request.
            return RequestActionToDataServiceEx(actionFlag, _dataStore, dataType, itemID, resultOfSync);
        }

        private ulong RequestActionToDataServiceWithParam(ACTIONFLAG actionFlag, DATATYPE dataType, uint itemID, object param, ActionResultHandler resultOfSync)
        {
            // Bypasses RequestActionToDataServiceEx, so the given param is used as is and no
            // phonebook or MMS parameter is added; HandleResponse relies on this when it resubmits
            // a parked request.
            return RequestActionToDataServiceWithParam(actionFlag, _dataStore, dataType, itemID, param, resultOfSync);
        }

        private ulong RequestActionToDataService(ACTIONFLAG actionFlag, DATATYPE dataType, DATASTORE dataStore, uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataServiceEx(actionFlag, dataStore, dataType, itemID, resultOfSync);
        }

        protected ulong RequestActionToDataServiceEx(ACTIONFLAG actionFlag, DATASTORE dataStore, DATATYPE dataType, uint itemID, ActionResultHandler resultOfSync)
        {
            // Chooses the parameter: an MMS load during message import gets "Create", a phonebook
            // load gets the LoadingType name, and everything else gets null, which the next method
            // turns into an empty object.
            if (actionFlag == ACTIONFLAG.AF_LOAD && dataStore == DATASTORE.DS_MMS && dataType == DATATYPE.DT_MMS && IsProcessingImportMessage)
            {
                return RequestActionToDataServiceWithParam(actionFlag, dataStore, dataType, itemID, string.Format("Create") ,resultOfSync);
            }
            if (actionFlag == ACTIONFLAG.AF_LOAD && dataStore == DATASTORE.DS_PHONEBOOK && dataType == DATATYPE.DT_PHONEBOOK)
            {
                Log(String.Format("Phonebook LoadingType : {0}", LoadingType));
                return RequestActionToDataServiceWithParam(actionFlag, dataStore, dataType, itemID, LoadingType.ToString(), resultOfSync);
            }
            return RequestActionToDataServiceWithParam(actionFlag, dataStore, dataType, itemID, null, resultOfSync);
        }


        protected ulong RequestActionToDataServiceWithParam(ACTIONFLAG actionFlag, DATASTORE dataStore, DATATYPE dataType, uint itemID, object param, ActionResultHandler resultOfSync)
        {
            // The logged count is the number of in-flight requests including this one.
            Log(String.Format("{0}(itemId:{1}), dataType({2}) Count({3}) _currentActionFlag({4}) ",
                    actionFlag,
                    itemID,
                    dataType,
                    _requestActions.Count + 1,
                    _currentActionFlag));
            Log(String.Format("parameter : {0}", param));
            ulong idAction = 0;
            // With no engine, nothing is sent or parked and 0 is returned.
            if (_dataService != null)
            {
                DeviceDataServiceLib.tagACTION act;
                act.actionFlag = actionFlag;
                act.dataStore = _dataStore;
                act.dataType = dataType;
                act.luid = itemID;
                // The engine never receives a null parameter; null becomes a plain new object().
                act.@params = param == null ? new object() : param;

                // Only one load or count runs at a time. While one is current, any new request is
                // parked under DELAYED_REQUEST, and its handler runs only after a later response
                // resubmits it.
                switch (_currentActionFlag) // request only one load requesting
                {
                    case ACTIONFLAG.AF_LOAD:
                    case ACTIONFLAG.AF_COUNT:
                        ActionInfo newAction = new ActionInfo(DELAYED_REQUEST, act, resultOfSync);
                        newAction.handler = resultOfSync;
                        _waitingActions.Add(newAction);
                        return DELAYED_REQUEST;
                }

                // The flag changes before the engine call, so while this action is a load or count
                // the next request is parked.
                _currentActionFlag = actionFlag;
                // The engine call and the list insert share the lock, so a response handled on
                // another thread waits for the entry to be recorded.
                lock (_requestActionsLock)
                {
                    idAction = _dataService.Do(act);
                    // AF_START_BACKUP is never tracked, and on the special store AF_END_SESSION is
                    // not tracked either. Their callbacks find no entry by ID, so their own
                    // handlers are not called from the ID match.
                    if (this._dataStore == DATASTORE.DS_SPECIAL)
                    {
                        if (actionFlag != ACTIONFLAG.AF_START_BACKUP && actionFlag != ACTIONFLAG.AF_END_SESSION)
                            _requestActions.Add(new ActionInfo(idAction, act, resultOfSync));
                    }
                    else if (actionFlag != ACTIONFLAG.AF_START_BACKUP) // AF_START_BACKUP
                        _requestActions.Add(new ActionInfo(idAction, act, resultOfSync));
                }
                ActionCount++;//for progress
            }

            // The engine's action ID, which callers can pass to CancelAction.
            return idAction; // requested id
        }

        // count
        public ulong RequestCount(ActionResultHandler resultOfSync)
        {
            // Always counts DT_PHONEBOOK on the provider's store, unlike CountItem, which uses
            // _itemType.
            return RequestActionToDataService(ACTIONFLAG.AF_COUNT, DATATYPE.DT_PHONEBOOK, 0, resultOfSync);
        }

        //level 2 read
        public ulong ReadData(uint recoredID, ActionResultHandler resultOfAction)
        {
            // StartOperation here is matched by the EndOperation call in HandleResponse, which
            // runs only after a successful load or when fewer than two requests are in flight.
            _connection.Parent.StartOperation(DeviceOperation.None);
            return RequestActionToDataServiceEx(ACTIONFLAG.AF_READ_MTP_STREAM, _dataStore,
                             DATATYPE.DT_MMS, recoredID, resultOfAction);
        }

        public ulong FinishMMSData(ActionResultHandler resultOfAction)
        {
            _connection.Parent.StartOperation(DeviceOperation.None);
            // No parameter is derived for AF_READ_MTP_STREAM_END, so the engine receives an empty
            // object.
            return RequestActionToDataServiceEx(ACTIONFLAG.AF_READ_MTP_STREAM_END, DATASTORE.DS_MMS,
                             DATATYPE.DT_MMS, 0, resultOfAction);
        }

        // 1. LOAD
        public ulong LoadData(ActionResultHandler resultOfSync)
        {
            // Loads the provider's own item type; on the phonebook store the load carries the
            // LoadingType name as its parameter.
            return LoadDataEx(_itemType, resultOfSync);
        }

        public ulong LoadDataEx(DATATYPE itemType,
                                ActionResultHandler resultOfSync)
        {
            _connection.Parent.StartOperation(DeviceOperation.None);

            // If a load or count is already current, this returns DELAYED_REQUEST and the load is
            // sent later from HandleResponse.
            return RequestActionToDataService(ACTIONFLAG.AF_LOAD, itemType, 0, resultOfSync);
        }

        public ulong LoadSyncHistory(DATATYPE itemType, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(ACTIONFLAG.AF_GET_SYNC_HISTORY, itemType, 0, resultOfSync);
        }

        public ulong SetSyncID(string id, DATATYPE itemType, ActionResultHandler resultOfSync)
        {
            // The sync ID string is the action parameter and the item ID is 0.
            return RequestActionToDataServiceWithParam(ACTIONFLAG.AF_SET_SYNC_ID, itemType, 0, id, resultOfSync);
        }

        public ulong GetSyncID(DATATYPE itemType, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(ACTIONFLAG.AF_GET_SYNC_ID, itemType, 0, resultOfSync);
        }

        public ulong LoadGroup(DATATYPE itemType, ActionResultHandler resultOfSync)
        {
            _connection.Parent.StartOperation(DeviceOperation.None);
            return RequestActionToDataService(ACTIONFLAG.AF_READ_GROUP, itemType, 0, resultOfSync);
        }

        public ulong StartSession(uint actionID, uint count, ActionResultHandler resultOfSync)
        {
            // The count is boxed through a nullable uint, so the engine receives a boxed uint;
            // actionID travels as the luid. The timestamp and session flag are set even when no
            // engine exists.
            object cnt = (uint?)count;
            LastModifiedTimeStamp = GetNowTimeStamp();
            _isInSession = true;

            // AF_START_BACKUP is not added to _requestActions, so resultOfSync is not found by ID
            // when the callback arrives.
            return RequestActionToDataServiceWithParam(ACTIONFLAG.AF_START_BACKUP,
                                                        _itemType, actionID, cnt, resultOfSync);
        }

        public ulong EndSession(ulong sessionID, ActionResultHandler resultOfSync)
        {
            _isInSession = false;
            // The cast keeps only the low 32 bits of the session ID; for example, 0x100000005
            // becomes 5.
            return RequestActionToDataService(ACTIONFLAG.AF_END_SESSION, _itemType, (uint)sessionID, resultOfSync);
        }

        public ulong SaveItemInDevice(uint itemID, ActionResultHandler resultOfSync)
        {
            // The engine learns the item only by its ID; the action carries no parameter beyond an
            // empty object.
            return RequestActionToDataService(ACTIONFLAG.AF_CREATE, _itemType, itemID, resultOfSync);
        }

        public ulong UpdateItem(uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(ACTIONFLAG.AF_UPDATE, _itemType, itemID, resultOfSync);
        }

        public ulong DeleteItem(uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(ACTIONFLAG.AF_DELETE, _itemType, itemID, resultOfSync);
        }

        public ulong CountItem(ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(ACTIONFLAG.AF_COUNT, _itemType, 0, resultOfSync);
        }

        public ulong AckSMemoFinsih(ActionResultHandler resultOfSync)
        {
            // Acknowledges the end of a stream read for DT_SMEMO on the provider's store.
            return RequestActionToDataService(ACTIONFLAG.AF_READ_MTP_STREAM_END, DATATYPE.DT_SMEMO, 0, resultOfSync);
        }

        public ulong ReloadMetadata(ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(ACTIONFLAG.AF_RELOAD_METADATA, DATATYPE.DT_PHONEBOOK, 0, resultOfSync);
        }

        public ulong DeleteItemEx(DATATYPE itemType, uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(ACTIONFLAG.AF_DELETE, itemType, itemID, resultOfSync);
        }

        public ulong SaveItemInDeviceEx(DATATYPE itemType, uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(ACTIONFLAG.AF_CREATE, itemType, itemID, resultOfSync);
        }

        public ulong SaveItemInDeviceEx(uint itemID, ActionResultHandler resultOfSync)
        {
            // The overloads without a type use _categoryType, a protected field that this class
            // never assigns, so only a derived class can give it a value.
            return RequestActionToDataService(ACTIONFLAG.AF_CREATE, _categoryType, itemID, resultOfSync);
        }

        public ulong UpdateItemEx(DATATYPE itemType, uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(ACTIONFLAG.AF_UPDATE, itemType, itemID, resultOfSync);
        }

        public ulong UpdateItemEx(uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(ACTIONFLAG.AF_UPDATE, _categoryType, itemID, resultOfSync);
        }

        public ulong DeleteItemEx(uint itemID, ActionResultHandler resultOfSync)
        {
            return RequestActionToDataService(ACTIONFLAG.AF_DELETE, _categoryType, itemID, resultOfSync);
        }

        public ulong SetMTPTransfer(DATATYPE itemType, ActionResultHandler resultOfSync, uint itemCount)
        {
            // The item count is the action parameter and the luid is 0.
            return RequestActionToDataServiceWithParam(ACTIONFLAG.AF_START_MTP, itemType, 0, itemCount, resultOfSync);
        }

        public ulong SetImportMTPTransfer(DATATYPE itemType, ActionResultHandler resultOfSync, uint itemCount)
        {
            return RequestActionToDataServiceWithParam(ACTIONFLAG.AF_START_MTP_IMPORT, itemType, 0, itemCount, resultOfSync);
        }

        public ulong SetMTPTransferEnd(DATATYPE itemType, ActionResultHandler resultOfSync, uint itemCount)
        {
            // Here the count goes in the luid slot and the parameter is a boxed 0, which is not
            // null, so no empty object is substituted.
            return RequestActionToDataServiceWithParam(ACTIONFLAG.AF_END_MTP, itemType, itemCount, 0, resultOfSync);
        }

		public ulong SetImportMTPTransferEnd(DATATYPE itemType, ActionResultHandler resultOfSync, uint itemCount)
        {
			// _isRebootAfterRestore selects between the import-end flag and its no-reboot variant;
			// both send the count as luid and 0 as parameter.
			if (_isRebootAfterRestore) return RequestActionToDataServiceWithParam(ACTIONFLAG.AF_END_MTP_IMPORT, itemType, itemCount, 0, resultOfSync);
			return RequestActionToDataServiceWithParam(ACTIONFLAG.AF_END_MTP_IMPORT_WITHOUT_REBOOT, itemType, itemCount, 0, resultOfSync);
        }
        /// <summary>
        /// Read only by SetImportMTPTransferEnd; its default of false selects the no-reboot end.
        /// </summary>
        public bool _isRebootAfterRestore = false;

        public ulong SaveItemInDeviceByMTP(uint itemID, DATATYPE itemType, ActionResultHandler resultOfSync)
        {
            // Writes one item by ID. The batch overloads below send luid 0 and describe the range
            // in the parameter instead.
            return RequestActionToDataService(ACTIONFLAG.AF_WRITE_MTP_STREAM, itemType, itemID, resultOfSync);
        }

        public ulong SaveBatchItemInDeviceByMTP(int startindex, int itemcount, DATATYPE itemType, ActionResultHandler resultOfSync)
        {
            // For example, startindex 10 and itemcount 5 give "10,5".
            string listStrage = startindex + "," + itemcount;
            return RequestActionToDataServiceWithParam(ACTIONFLAG.AF_WRITE_MTP_STREAM, itemType, 0, listStrage, resultOfSync);
        }

        public ulong SaveBatchItemInDeviceByImportMTP(int startindex, int itemcount, int updatecount, string updatelist, DATATYPE itemType, ActionResultHandler resultOfSync)
        {
            string listStrage = null;
            // For example, 0, 3 and 1 with updatelist "4" give "0,3,1,4"; with a null updatelist
            // the last field is left out.
            if (updatelist != null)
            {
                listStrage = (startindex + "," + itemcount + "," + updatecount + "," + updatelist);
            }
            else
            {
                listStrage = (startindex + "," + itemcount + "," + updatecount);
            }
            return RequestActionToDataServiceWithParam(ACTIONFLAG.AF_WRITE_MTP_STREAM_IMPORT, itemType, 0, listStrage, resultOfSync);
        }

        public ulong SaveBatchItemInDeviceByImportMTP(string IDList, int itemcount, int updatecount, string updatelist, DATATYPE itemType, ActionResultHandler resultOfSync)
        {
            string listStrage = null;
            // A null IDList is sent as "0". For example, IDList "1;2", itemcount 2, updatecount 0
            // and no updatelist give "IDcount:2,IDList:1;2,2,0", so itemcount appears twice.
            if (IDList == null) IDList = "0";
            if (updatelist != null)
            {
                listStrage = "IDcount:" + itemcount + ",IDList:" + IDList + "," + itemcount + "," + updatecount + "," + updatelist;
            }
            else
            {
                listStrage = "IDcount:" + itemcount + ",IDList:" + IDList + "," + itemcount + "," + updatecount;
            }
            return RequestActionToDataServiceWithParam(ACTIONFLAG.AF_WRITE_MTP_STREAM_IMPORT, itemType, 0, listStrage, resultOfSync);
        }

        public ulong SaveGroupInDeviceByMTP(uint itemID, ActionResultHandler resultOfSync)
        {
            // Group writes use DT_GROUP on the provider's store, whatever _itemType is.
            return RequestActionToDataService(ACTIONFLAG.AF_WRITE_MTP_STREAM, DATATYPE.DT_GROUP, itemID, resultOfSync);
        }

        #endregion

        #region etc
        public bool CancelAction(UInt64 actionID)
        {
            // The local entry is dropped first, then the engine's answer is returned. With no
            // engine, the entry is still removed and false is returned.
            RemoveAction(actionID);
            if (_dataService != null && _dataService.IsCancelAction(actionID)) return true;
            return false;
        }

        public bool CancelAllActions()
        {
            Log("");
            // Removes in-flight entries from the front and asks the engine to cancel each. Parked
            // requests stay, and none of the handlers are called. Always returns true.
            while (_requestActions.Count > 0)
            {
                UInt64 actionID = _requestActions[0].idAction;
                _requestActions.RemoveAt(0);
                if (_dataService == null) break;
                _dataService.IsCancelAction(actionID);
            }
            return true;
        }

        public void SetSyncStatusStart()
        {
            SetSyncStatusStart(_dataStore);
        }

        public void SetSyncStatusEnd()
        {
            SetSyncStatusEnd(_dataStore);
        }

        public bool SetSyncStatusStart(DATASTORE dataType)
        {
            // With no engine this reports success and leaves LastModifiedTimeStamp unchanged.
            if (_dataService == null)
            {
                return true;
            }

            if (!_dataService.SetSyncStatusStart(dataType))
            {
                return false;
            }

            // The timestamp is refreshed only when the engine accepts the start.
            LastModifiedTimeStamp = GetNowTimeStamp();
            return true;
        }

        public void SetSyncStatusEnd(DATASTORE dataType)
        {
            if (_dataService == null)
            {
                return;
            }

            _dataService.SetSyncStatusEnd(dataType);
            // Only the DS_NPS store raises SyncStatusEnded. Setting the event to null drops every
            // subscriber, so listeners must subscribe again before the next end.
            if (dataType == DATASTORE.DS_NPS && SyncStatusEnded != null)
            {
                SyncStatusEnded(null, null);
                SyncStatusEnded = null; // For preventing duplicate event handling, Depend on UI
            }

        }

        public static double GetNowTimeStamp()
        {
            // For example, one hour past the epoch in local time gives 3600.0; fractions of a
            // second are kept.
            TimeSpan diff = DateTime.Now - _standardTime;
            return diff.TotalSeconds;
        }

        #endregion

        #region Init, DeInit
        public bool Init(IDeviceConnection connection)
        {
            // Post-increment: only the call that finds 0 initialises. Later calls just raise the
            // count and return true without using the connection argument.
            if (_initCount++ == 0)
            {
                try
                {
                    // If this throws, the catch resets the count to 0, logs and rethrows before
                    // any field is assigned.
                    connection.Parent.CheckAccessibility(_dataStore.ToString());

                    _connection = connection;
                    // The key is rebuilt from the connection passed here and also names the engine
                    // instance in CoreDataEngineProvider.
                    _key = MakeKeyForDictionary(_appNameForDataEngine, connection, _dataStore);

                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);

                    // If the engine refuses to initialise, its cached engine is removed, and the
                    // exception thrown below is caught, logged and rethrown by the catch.
                    if (!_dataService.IsInitDataEngine(_appNameForDataEngine, (uint)connection.DeviceConnectionID, _dataStore, WIN32Message.NPS_MAINLIST_LOADING, connection.Parent))
                    {
                        _initCount = 0;
                        CoreDataEngineProvider.RemoveValue(_key);
                        throw new Exception(String.Format("Fail to initialize {0} dataengine.", _appNameForDataEngine));
                    }

                    // The callback is attached only after the engine initialised, so every
                    // response from the first request on reaches _dataService_LoadingCallBack.
                    _dataService.LoadingCallBack += new RoutedEventHandler(_dataService_LoadingCallBack);
                    if (_dataItems == null)
                    {
                        _dataItems = new List<IDataItem>();
                    }
                }
                catch (Exception e)
                {
                    _initCount = 0;
                    Log(e.Message + e.StackTrace);
                    throw;
                }
            }

            return true;
        }

        public void DeInit()
        {
            // Only the call that brings the count to 0 releases the engine and drops this provider
            // from the static cache; _dataItems is kept.
            if (--_initCount == 0)
            {
                if (_dataService != null)
                {
                    // remove from dictionary
                    _dataProviders.Remove(_key);

                    CoreDataEngineProvider.Dispose(_key);
                    _dataService = null;

                    Log("- Disposed.");
                }
            }
        }
        #endregion

        #region other functions
        public bool CopyPhoneBookPhoto(string sourcePath, string targetPath)
        {
            // Delegates to the engine's CopyVoiceMemo, passing targetPath before sourcePath; it
            // throws if no engine exists.
            return _dataService.CopyVoiceMemo(targetPath, sourcePath);
        }

        public bool IsPhoneBookPhoto(string targetPath)
        {
            // Checks for the file through the engine's IsExistVoiceMemo; it throws if no engine
            // exists.
            return _dataService.IsExistVoiceMemo(targetPath);
        }
        #endregion



        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                // Undoes a single Init, so a provider initialised twice stays live after one
                // Dispose. Errors are logged, never thrown.
                DeInit();
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
            }

        }

        #endregion

        public string GetModelDBProperty(string property)
        {
            // Requires a connection with a parent; it throws before one is set.
            return _connection.Parent.GetModelDBProperty(property);
        }

        protected void Log(string msg)
        {
            // Every message is prefixed with the engine app name and written at log level 3.
            KiesLogger.Log(string.Format("{0} {1}", _appNameForDataEngine, msg), 3);
        }


        #region Phonebook Loading Type support
        public PhonebookLoadingType LoadingType
        {
            set
            {
                // NONE is ignored, so once a mode is set it can be changed but not cleared.
                if (value != PhonebookLoadingType.NONE)
                {
                    if (_phonebookLoadingType != value)
                    {
                        _phonebookLoadingType = value;
                    }
                }
            }
            get
            {
                return _phonebookLoadingType;
            }
        }
        #endregion

    }
}
