/*
 * Sends task requests for one device connection to a shared CoreDataEngine in the
 * DATASTORE_MAINMEM store and mirrors the tasks from a per-connection local database file. Init
 * must succeed before the request methods are used; each request method raises ActionCount, stores
 * the caller's result handler and sends one action. Replies arrive in the loading callback, which
 * ignores them all while IsOutlookSync is set. Otherwise it counts pending requests down, and at
 * zero it ends the store's sync status, reloads the list with List and reports to the handler. A
 * failed last reply, or an exception in the callback, also reloads the list and reports false.
 */
using System;
using System.Collections.Generic;
using DeviceDataServiceLib;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using DateTime=CalleVex.Common.Interfaces.DeviceDataService.DateTime;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class Task : ITask
    {
        /// <summary>
        /// Only the handler passed with the latest request is kept and called.
        /// </summary>
        private ActionResultHandler ResultOfSync;
        private IDeviceConnection _connection;
        private CoreDataEngine _dataService;
        /// <summary>
        /// The engine's key in CoreDataEngineProvider; Init builds it, and DeInit and Dispose
        /// release the engine by it.
        /// </summary>
        private string _key = "";
        /// <summary>
        /// Null until Init runs, so Add ignores items and ItemList returns null before then.
        /// </summary>
        private List<IDataItem> _dataItems;
        private tagACTIONFLAG _currentActionFlag;
        /// <summary>
        /// The number of requests sent and not yet answered; the callback counts it down and acts
        /// at zero.
        /// </summary>
        private int _actionCount;

        public int ActionCount
        {
            get { return _actionCount; }
            set { _actionCount = value; }
        }

        public List<IDataItem> ItemList
        {
            get { return _dataItems; }
        }

        public IDataItem this[int index]
        {
            get { return _dataItems[index]; }

            set { _dataItems[index] = value; }
        }

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event EventHandler ItemCreated = delegate { };
        public event EventHandler ItemDeleted = delegate { };
        public event EventHandler ItemChanged = delegate { };

        public IDeviceConnection DeviceConnection
        {
            get { return _connection; }
        }

        public void Add(IDataItem item)
        {
            if (_dataItems != null)
                _dataItems.Add(item);
        }


        private void Log(string strMsg)
        {
            OBRARENLogger.Log("[Task] " + strMsg, OBRARENLogger.LogLevels.FilterLevel_VERBOSE);
        }

        /// <summary>
        /// The connection argument is not kept here; Init stores it and creates the engine.
        /// </summary>
        public Task(IDeviceConnection connection)
        {
            ActionCount = 0;
            _dataService = null;
            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_LOAD;
        }

        /// <summary>
        /// Binds this instance to a connection and the TASK engine; on any failure it logs the
        /// error and returns false instead of throwing.
        /// </summary>
        public bool Init(IDeviceConnection connection)
        {
            try
            {
                _connection = connection;

                // The key is built from "TASK", the connection and DATASTORE_MAINMEM, and later
                // calls reuse it to release the engine.
                _key = DeviceDataProvider.MakeKeyForDictionary("TASK", connection, tagDATASTORE.DATASTORE_MAINMEM);
                // A repeated Init keeps the engine it already has.
                if (_dataService == null)
                {
                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                }

                if (
                    !_dataService.IsInitDataEngine("TASK", (uint)connection.DeviceConnectionID,
                                                   tagDATASTORE.DATASTORE_MAINMEM, WIN32Message.NPS_MAINLIST_LOADING))
                {
                    // On failure the engine entry is removed and the field cleared, so the next
                    // Init creates a fresh engine.
                    CoreDataEngineProvider.RemoveValue(_key);
                    _dataService = null;
                    throw new Exception("Fail to initialize TASK dataengine.");
                }
                _dataService.LoadingCallBack += _dataService_LoadingCallBack;

                if (_dataItems == null)
                    _dataItems = new List<IDataItem>();
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unsubscribes and releases the engine; the item list and connection are kept, and a
        /// second call does nothing.
        /// </summary>
        public void DeInit()
        {
            if (_dataService != null)
            {
                _dataService.LoadingCallBack -= _dataService_LoadingCallBack;
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        private void _dataService_LoadingCallBack(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // While IsOutlookSync is true, replies are dropped entirely: the count is not
                // lowered and no handler runs, so requests answered in that time stay pending.
                if (IsOutlookSync) return;

                // A failed cast throws and is handled by the catch below.
                DataServiceMessageArgs args = (DataServiceMessageArgs) e;

                System.Diagnostics.Trace.WriteLine(string.Format("[TASK] current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))", _currentActionFlag, args.action.actionFlag, args.poped, args.isOverflown, args.action.response));

                // A failed reply still uses up one request. The failure is reported only when it
                // is the last one; otherwise the reply only lowers the count.
                if (!args.isSuccessed)
                {
                    if (ActionCount >0) ActionCount--;

                    if (ActionCount == 0)
                    {
                        List();
                        if (ResultOfSync != null)
                            ResultOfSync(false);
                    }
                    return;
                }

                // A successful reply counts down only when it is for DATATYPE_SCH_TASK in
                // DATASTORE_MAINMEM; a success for another store or type falls to the branch
                // below.
                if ((args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_SAVE ||
                     args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_DELETE ||
                     args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_UPDATE ||
                     args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_LOAD) &&
                    (args.action.dataStore == tagDATASTORE.DATASTORE_MAINMEM &&
                     args.action.dataType == tagDATATYPE.DATATYPE_SCH_TASK))
                {
                    // 트리거가 발동되었을 때는 데이터를 갱신한다.
                    if (ActionCount > 0) ActionCount--;

                    // Example: with two requests pending, the first matching reply leaves 1 and
                    // stops there; the second leaves 0, ends the sync status, reloads and reports
                    // true.
                    if (ActionCount == 0)
                    {
                        // Any error from ending the sync status is swallowed, so the reload and
                        // the report still happen.
                        try
                        {
                            if (args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_LOAD ||
                                 args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_DELETE ||
                                 args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_SAVE ||
                                 args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_UPDATE)
                                _dataService.SetSyncStatusEnd(tagDATASTORE.DATASTORE_MAINMEM);
                        }
                        catch (Exception)
                        {
                        }
                        List();
                        if (ResultOfSync != null)
                            ResultOfSync(true);
                    }
                }
                else if (args.isOverflown == -1 && args.poped == -1)
                {
                    // Other successful replies report false only when both poped and isOverflown
                    // are -1, and the count stays unchanged.
                    if (ResultOfSync != null)
                        ResultOfSync(false);
                }
            }
            catch (Exception err)
            {
                // An exception clears the count and reports false before reloading, so the handler
                // runs before the list is refreshed.
                ActionCount = 0;
                if (ResultOfSync != null)
                    ResultOfSync(false);
                List();
                Log(err.Message + err.StackTrace);                
            }
        }

        /// <summary>
        /// Set from outside this class; while it is true, the callback above ignores every reply.
        /// </summary>
        public bool IsOutlookSync { get; set; }


        /// <summary>
        /// DB에 Data Load
        /// </summary>
        /// <param name="resultOfSync"> 
        /// LoadData가 끝나면 ResultOfSync에 DataService 에서 발생한 리턴값을 통해 결과를 전달한다. </param>
        public ulong LoadData(ActionResultHandler resultOfSync)
        {
            // The count is raised before Do, so the request is already pending if its reply
            // arrives before Do returns.
            ActionCount = ActionCount + 1;

            var action = new tagACTION();
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_LOAD;
            action.dataStore = tagDATASTORE.DATASTORE_MAINMEM;
            action.dataType = tagDATATYPE.DATATYPE_SCH_TASK;
            // A load targets the whole task store, so luid is 0 and params is an empty object.
            action.luid = 0;
            action.@params = new object();
            ResultOfSync = resultOfSync;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_LOAD;
            // Returns the engine's action ID for CancelAction; it throws NullReferenceException
            // unless Init has succeeded.
            return _dataService.Do(action);
        }

        /// <summary>
        /// Works like LoadData but with the DELETE flag and the item's luid; it shares the callback
        /// and the count.
        /// </summary>
        public ulong DeleteItem(uint itemID, ActionResultHandler resultOfSync)
        {
            ActionCount = ActionCount + 1;

            var action = new tagACTION();
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_DELETE;
            action.dataStore = tagDATASTORE.DATASTORE_MAINMEM;
            action.dataType = tagDATATYPE.DATATYPE_SCH_TASK;
            action.luid = itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_DELETE;
            return _dataService.Do(action);
        }

        /// <summary>
        /// Asks the engine to save the task with this luid; its reply counts toward the same
        /// pending total.
        /// </summary>
        public ulong SaveItemInDevice(uint itemID, ActionResultHandler resultOfSync)
        {
            ActionCount = ActionCount + 1;

            var action = new tagACTION();
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_SAVE;
            action.dataStore = tagDATASTORE.DATASTORE_MAINMEM;
            action.dataType = tagDATATYPE.DATATYPE_SCH_TASK;
            action.luid = itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_SAVE;
            return _dataService.Do(action);
        }

        /// <summary>
        /// Sends an update for one luid and, like every request, replaces the stored result
        /// handler.
        /// </summary>
        public ulong UpdateItem(uint itemID, ActionResultHandler resultOfSync)
        {
            ActionCount = ActionCount + 1;

            var action = new tagACTION();
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
            action.dataStore = tagDATASTORE.DATASTORE_MAINMEM;
            action.dataType = tagDATATYPE.DATATYPE_SCH_TASK;
            action.luid = itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
            return _dataService.Do(action);
        }

        /// <summary>
        /// Takes an ID returned by a request method and returns the engine's answer.
        /// </summary>
        public bool CancelAction(ulong actionID)
        {
            return _dataService.IsCancelAction(actionID);
        }

        /// <summary>
        /// Reads the TASK table of the connection's local database into a new list that replaces
        /// the current one; it returns at once without a connection.
        /// </summary>
        public void List()
        {
            if (_connection == null) return;
            PIMSDBHandler pimsDB = new PIMSDBHandler(_connection);
            string username = Environment.UserName;
            // The file lies in PimsEnvironment._appDataPath and is named by the connection ID
            // padded to eight digits, so ID 7 gives 00000007.dat.
            string connectID = String.Format(PimsEnvironment._appDataPath + @"\{0:D8}.dat", _connection.DeviceConnectionID);

            pimsDB.OpenDB(connectID);

            List<IDataItem> dataItems = new List<IDataItem>();
            pimsDB.readDataFromTable("TASK", "TASK", ref dataItems);

            // The old list is emptied before it is replaced, so a reference that a caller took
            // earlier from ItemList now sees no items.
            _dataItems.Clear();
            _dataItems = dataItems;
            pimsDB.CloseDB();
        }
        /// <summary>
        /// Unsubscribes and releases the engine as DeInit does; after the first call the field is
        /// null and later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (_dataService != null)
            {
                _dataService.LoadingCallBack -= _dataService_LoadingCallBack;
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }
    }
}
