/*
 * Sends memo requests for one device connection to a shared CoreDataEngine and keeps a local copy
 * of the memos, read back from a per-connection database file. Init must succeed first: it stores
 * the connection, gets or creates the engine under a key and subscribes to the engine's loading
 * callback. LoadData, DeleteItem, SaveItemInDevice and UpdateItem each raise ActionCount, store
 * the caller's result handler and send one action. The callback counts replies down, and when the
 * count reaches zero it reloads the list with List and reports success to the last stored handler.
 */
using System;
using System.Collections.Generic;
using DeviceDataServiceLib;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using DateTime=CalleVex.Common.Interfaces.DeviceDataService.DateTime;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class Memo : IMemo
    {
        /// <summary>
        /// Only the handler from the latest request is kept, so a request sent before the previous
        /// reply arrives replaces the earlier handler.
        /// </summary>
        private ActionResultHandler ResultOfSync;
        private IDeviceConnection _connection;
        private CoreDataEngine _dataService;
        /// <summary>
        /// The engine's key in CoreDataEngineProvider; Init builds it, and DeInit and Dispose use
        /// it to release the engine.
        /// </summary>
        private string _key = "";
        /// <summary>
        /// Stays null until Init runs, so Add does nothing and ItemList returns null before then.
        /// </summary>
        private List<IDataItem> _dataItems;
        private tagACTIONFLAG _currentActionFlag;
        /// <summary>
        /// The number of requests sent and not yet answered; the callback counts it down and
        /// refreshes the list at zero.
        /// </summary>
        private int _actionCount;


        /// <summary>
        /// Rebuilds the item list from the MEMOS table of the device's local database file, and
        /// does nothing when there is no connection.
        /// </summary>
        public void List()
        {
            if (_connection == null)
                return;
            var pimsDB = new PIMSDBHandler(_connection);
            string username = Environment.UserName;
            // D8 pads the connection ID to eight digits, so ID 42 gives a file named 00000042.dat
            // under the application-data folder.
            string connectID = string.Format(@"\Quavilor\Kies\{0:D8}.dat", _connection.DeviceConnectionID);
            connectID = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + connectID;

            pimsDB.OpenDB(connectID);

            var dataItems = new List<IDataItem>();
            pimsDB.readDataFromTable("Memo", "MEMOS", ref dataItems);

            // The old list is emptied and then replaced, so a reference that a caller took earlier
            // from ItemList now sees an empty list.
            _dataItems.Clear();
            _dataItems = dataItems;
            pimsDB.CloseDB();
        }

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
            OBRARENLogger.Log("[Memo] " + strMsg, OBRARENLogger.LogLevels.FilterLevel_VERBOSE);
        }

        /// <summary>
        /// The connection argument is not stored here; Init stores it and creates the engine.
        /// </summary>
        public Memo(IDeviceConnection connection)
        {
            ActionCount = 0;
            _dataService = null;
            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_LOAD;
        }

        /// <summary>
        /// Handles each reply from the engine; replies for load, save, delete and update count down
        /// ActionCount, and the last one triggers a reload and a success report.
        /// </summary>
        private void _dataService_LoadingCallBack(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                DataServiceMessageArgs args = (DataServiceMessageArgs) e;

                System.Diagnostics.Trace.WriteLine(string.Format("[Memo] current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))", _currentActionFlag, args.action.actionFlag, args.poped, args.isOverflown, args.action.response));

                System.Diagnostics.Trace.WriteLine(string.Format("[DeviceDataService Memo] _dataService_LoadingCallBack action flag : {0}", args.action.actionFlag));


                if (args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_SAVE ||
                    args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_DELETE ||
                    args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_UPDATE|| 
                    args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_LOAD)
                {
                    // The count never drops below zero, so an extra reply that arrives at zero
                    // still causes a reload.
                    if (ActionCount > 0)
                        ActionCount--;

                    System.Diagnostics.Trace.WriteLine(string.Format("[DeviceDataService Memo] _dataService_LoadingCallBack action flag : {0} action cnt : {1}", args.action.actionFlag, ActionCount));
                    

                    // Example: with two requests pending, the first reply leaves 1 and does
                    // nothing more; the second leaves 0, reloads and calls the handler with true.
                    if (ActionCount <= 0)
                    {
                        ActionCount = 0;
                        List();
                        if (ResultOfSync != null)
                            ResultOfSync(true);
                    }
                }
                else if (args.isOverflown == -1 && args.poped == -1)
                {
                    // A reply of any other kind is reported as failed only when both poped and
                    // isOverflown are -1, and the count stays unchanged.
                    System.Diagnostics.Trace.WriteLine(string.Format("[DeviceDataService Memo] _dataService_LoadingCallBack fail action flag : {0}", args.action.actionFlag));
                    if (ResultOfSync != null)
                        ResultOfSync(false);
                }
            }
            catch (Exception err)
            {
                // On any exception, including a failed cast of the event args, the count is
                // cleared and the list reloaded, but the stored handler is not called.
                ActionCount = 0;
                List();
                Log(err.Message + err.StackTrace);
            }
        }

        /// <summary>
        /// Binds this instance to a connection and an engine; when anything fails it logs the error
        /// and returns false rather than throwing.
        /// </summary>
        public bool Init(IDeviceConnection connection)
        {
            try
            {
                _connection = connection;

                
                // The key is built from "MEMO", the connection and DATASTORE_SMSMMS, and DeInit
                // and Dispose reuse it.
                _key = DeviceDataProvider.MakeKeyForDictionary("MEMO", connection, tagDATASTORE.DATASTORE_SMSMMS);
                // A repeated Init keeps the engine it already has.
                if (_dataService == null)
                {
                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                }

                if (
                    !_dataService.IsInitDataEngine("MEMO", (uint) connection.DeviceConnectionID,
                                                   tagDATASTORE.DATASTORE_SMSMMS, WIN32Message.NPS_MAINLIST_LOADING))
                {
                    // On failure the engine entry is removed and the field cleared, so a later
                    // Init starts again with a new engine.
                    CoreDataEngineProvider.RemoveValue(_key);
                    _dataService = null;
                    throw new Exception("Fail to initialize MEMO dataengine.");
                }
                // Removing the handler before adding it keeps one subscription even when Init runs
                // more than once, so each reply is handled once.
                _dataService.LoadingCallBack -= _dataService_LoadingCallBack;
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
        /// Unsubscribes and releases the engine but keeps the item list and the connection; a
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

        /// <summary>
        /// DB에 Data Load
        /// </summary>
        /// <param name="resultOfSync"> 
        /// LoadData가 끝나면 ResultOfSync에 DataService 에서 발생한 리턴값을 통해 결과를 전달한다. </param>
        public ulong LoadData(ActionResultHandler resultOfSync)
        {
            System.Diagnostics.Trace.WriteLine("[DeviceDataService Memo] LoadData");

            // The count is raised before Do is called, so the request is already pending if its
            // reply comes back before Do returns.
            ActionCount = ActionCount + 1;

            var action = new tagACTION();
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_LOAD;
            action.dataStore = tagDATASTORE.DATASTORE_SMSMMS;
            action.dataType = tagDATATYPE.DATATYPE_MEMO;
            // A load names no single item, so luid is 0 and params is an empty object.
            action.luid = 0;
            action.@params = new object();
            ResultOfSync = resultOfSync;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_LOAD;
            // Returns the engine's action ID, which CancelAction takes; it throws
            // NullReferenceException unless Init has succeeded.
            return _dataService.Do(action);
        }

        /// <summary>
        /// Works like LoadData but with the DELETE flag and the item's luid; the reply goes through
        /// the same callback and count.
        /// </summary>
        public ulong DeleteItem(uint itemID, ActionResultHandler resultOfSync)
        {
            ActionCount = ActionCount + 1;

            var action = new tagACTION();
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_DELETE;
            action.dataStore = tagDATASTORE.DATASTORE_SMSMMS;
            action.dataType = tagDATATYPE.DATATYPE_MEMO;
            action.luid = itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_DELETE;
            return _dataService.Do(action);
        }

        /// <summary>
        /// Asks the engine to save the item with this luid; its reply counts toward the same
        /// pending total as every other request.
        /// </summary>
        public ulong SaveItemInDevice(uint itemID, ActionResultHandler resultOfSync)
        {
            ActionCount = ActionCount + 1;

            var action = new tagACTION();
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_SAVE;
            action.dataStore = tagDATASTORE.DATASTORE_SMSMMS;
            action.dataType = tagDATATYPE.DATATYPE_MEMO;
            action.luid = itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_SAVE;
            return _dataService.Do(action);
        }

        /// <summary>
        /// Sends an update request for one luid; like the other requests, it replaces the stored
        /// result handler.
        /// </summary>
        public ulong UpdateItem(uint itemID, ActionResultHandler resultOfSync)
        {
            ActionCount = ActionCount + 1;

            var action = new tagACTION();
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
            action.dataStore = tagDATASTORE.DATASTORE_SMSMMS;
            action.dataType = tagDATATYPE.DATATYPE_MEMO;
            action.luid = itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
            return _dataService.Do(action);
        }

        /// <summary>
        /// Takes an ID returned by one of the request methods and returns the engine's answer.
        /// </summary>
        public bool CancelAction(ulong actionID)
        {
            return _dataService.IsCancelAction(actionID);
        }

        public int GetVoiceMemoCount(string targetPath)
        {
            return _dataService.GetVoiceMemoCount(targetPath);
        }

        /// <summary>
        /// Releases the engine entry under _key and clears the field, so a second call does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (_dataService != null)
            {
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }
    }
}
