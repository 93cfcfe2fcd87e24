/*
 * Wraps a device's SMS message store. Init builds a key from the connection, obtains a data engine
 * for that key and subscribes to its loading callback. Each action method (sync, load, add,
 * modify, delete, send) increments a pending-action counter, stores the caller's result handler
 * and the flag it expects back, and submits a tagACTION to the engine, returning the engine's
 * action ID. The callback compares each report's flag with the expected one and decrements the
 * counter; at zero it reloads the items from a local database file through List and reports
 * success. Init must run first, because actions use the engine and List uses the item list that
 * Init creates; DeInit or Dispose releases the engine by key.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Holds the message items last read from the local database and the state of the pending
    /// action; the handler and the expected flag are single fields, so a new action replaces those
    /// of an earlier one while the counter keeps counting both.
    /// </summary>
    public class Message : IMessage, IDataContainer, IDisposable
    {
        /// <summary>
        /// Null until Init creates it; List swaps in a new list object on each reload.
        /// </summary>
        List<IDataItem> _dataItems;
        
        /// <summary>
        /// Set by each action method before Do, so the callback can tell reports for the current
        /// request from others.
        /// </summary>
        DeviceDataServiceLib.tagACTIONFLAG _currentActionFlag;
        /// <summary>
        /// Overwritten by every callback whatever its flag, so LastActionResponse is the latest
        /// engine report, not necessarily the current action's.
        /// </summary>
        DeviceDataServiceLib.tagACTION_RESPONSE _lastActionResponse;
        
        public DeviceDataServiceLib.tagACTION_RESPONSE LastActionResponse
        {
            get { return _lastActionResponse; }
        }

        void Log(string strMsg)
        {
            // Every message is written in the ERROR category with a "[Message] " prefix.
            CalleVex.Common.Util.OBRARENLogger.Log("[Message] " + strMsg, CalleVex.Common.Util.OBRARENLogger.CATEGORY.ERROR);
        }
               
        /// <summary>
        /// Each action method overwrites this, so only the most recent caller is notified.
        /// </summary>
        ActionResultHandler ResultOfSync = null;
        
        CoreDataEngine _dataService = null;
        IDeviceConnection _connection = null;
        /// <summary>
        /// Built in Init and used again by DeInit and Dispose to release the engine entry; empty
        /// until Init.
        /// </summary>
        string _key = "";

        /// <summary>
        /// Only resets state; the connection is stored and the engine obtained in Init.
        /// </summary>
        public Message(IDeviceConnection connection)
        {
            ActionCount = 0;
            _dataService = null;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_DEFAULT;
        }

        public bool Init(IDeviceConnection connection)
        {
            try
            {
                _connection = connection;
                
                // The same key later removes or disposes this engine entry.
                _key = DeviceDataProvider.MakeKeyForDictionary("MESSAGE", connection, DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_DEVICE);
                // An engine kept from an earlier Init is reused; after DeInit the field is null
                // and a new one is created.
                if (_dataService == null) _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                // On failure the entry under the key is removed and the field cleared so a later
                // Init starts fresh; the thrown exception is caught below and becomes a false
                // return.
                if (!_dataService.IsInitDataEngine("MESSAGE", (uint)connection.DeviceConnectionID, DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_DEVICE, WIN32Message.NPS_MAINLIST_LOADING))
                {
                    CoreDataEngineProvider.RemoveValue(_key);
                    _dataService = null;
                    throw new Exception("Fail to initialize MESSAGE dataengine.");
                }
                 
                // Init can be called again after DeInit, because DeInit sets _dataService to null.
                // A handler added by an earlier Init is removed first, so it is attached once.
                _dataService.LoadingCallBack -= new RoutedEventHandler(_dataService_LoadingCallBack);
                _dataService.LoadingCallBack += new RoutedEventHandler(_dataService_LoadingCallBack);

                // An existing list is kept when Init runs again.
                if (_dataItems == null) _dataItems = new List<IDataItem>();

            }
            catch (Exception e)
            {
                // Any failure, including the one thrown above, is logged and reported as false
                // rather than propagated.
                Log(e.Message + e.StackTrace);
                return false;
            }
            return true;
        }

        public void DeInit()
        {
            // The null check makes DeInit do nothing before Init or when called twice.
            if (_dataService != null)
            {
                // Detaches the handler before the engine entry is disposed, then clears the field
                // so Init can create a new engine.
                _dataService.LoadingCallBack -= new RoutedEventHandler(_dataService_LoadingCallBack);
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        /// <summary>
        /// Example: two DeleteItem calls leave ActionCount at 2 and the expected flag DEL; the
        /// first DEL report drops it to 1 with no other effect, and the second drops it to 0, which
        /// reloads the list and calls the handler with true.
        /// </summary>
        void _dataService_LoadingCallBack(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any other argument type throws here and is handled by the catch below.
                DataServiceMessageArgs de = (DataServiceMessageArgs)e;

                _lastActionResponse = de.action;

                System.Diagnostics.Trace.WriteLine(string.Format("[MESSAGE] current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))", _currentActionFlag, de.action.actionFlag, de.poped, de.isOverflown, de.action.response));
                if (de.action.actionFlag == _currentActionFlag)
                {
                    // The guard keeps the counter from going below zero when more matching reports
                    // arrive than actions were counted.
                    if (ActionCount > 0) ActionCount--;
                    if (ActionCount == 0)
                    {
                        // The list is reloaded before the handler runs, so the handler already
                        // sees the refreshed ItemList.
                        List();

                       if( ResultOfSync != null)
                            ResultOfSync(true);
                    }
                }
                else if (de.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_SYNC || de.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_LOAD)
                {
                    // A SYNC or LOAD report that does not match the expected flag counts as
                    // failure and leaves the counter unchanged; after LoadData, whose expected
                    // flag is DEFAULT, a LOAD report takes this branch.
                    ResultOfSync(false);
                }
                else if(de.isOverflown == -1 && de.poped == -1)
                {
                    // Other unmatched reports count as failure only when poped and isOverflown are
                    // both -1; the rest are ignored.
                    if (ResultOfSync != null)
                        ResultOfSync(false);
                }
            }
            catch (Exception ex)
            {
                // Any exception clears all pending counts, so the next action starts counting from
                // zero.
                ActionCount = 0;
                if (ResultOfSync != null) ResultOfSync(false);
                Log(ex.Message + ex.StackTrace);
            }

        }

        /// <summary>
        /// Returns without effect until Init has set a connection.
        /// </summary>
        public void List()
        {
            if (_connection == null) return;

            PIMSDBHandler _db = new PIMSDBHandler(_connection);
            // D8 pads the connection ID to eight digits, so ID 42 gives "00000042.dat".
            string _dbPath = string.Format("\\Quavilor\\Kies\\{0:D8}.dat", _connection.DeviceConnectionID);
            // The relative path is appended to the current user's application-data folder.
            _dbPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + _dbPath;

            _db.OpenDB(_dbPath);

            List<IDataItem> messageList = new List<IDataItem>();
            _db.readDataFromTable("Message", "MESSAGE", ref messageList);
            // The old list is emptied before being replaced, so a list obtained earlier from
            // ItemList ends up empty rather than holding stale items.
            _dataItems.Clear();
            _dataItems = messageList;
            _db.CloseDB();
        }

        int _action_count = 0;
        /// <summary>
        /// Counts actions submitted and not yet answered by a matching report; the public setter
        /// lets callers reset it.
        /// </summary>
        public int ActionCount
        {
            get
            {
                return _action_count;
            }
            set
            {
                _action_count = value;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy; Add changes it and the next List replaces it.
        /// </summary>
        public List<IDataItem> ItemList
        {
            get
            {
                return _dataItems;
            }
        }

        /// <summary>
        /// 메시지 목록 컬렉션으로 부터 item을 얻습니다.
        /// </summary>
        /// <param name="index">0부터 시작하는 index입니다.</param>
        public IDataItem this[int index]
        {
            get
            {
                // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from List.
                return _dataItems[index];
            }
            set
            {
                _dataItems[index] = value;
            }
        }

        /// <summary>
        /// 메시지의 Devicemanager에서 사용 하기 위해 만든 class object
        /// </summary>
        public IDeviceConnection DeviceConnection
        {
            get
            {
                return _connection;
            }
        }

        /// <summary>
        /// 메시지 목록 컬렉션에 Item을 추가 합니다.
        /// </summary>
        /// <param name="item">추가될 Item 입니다.</param>
        public void Add(IDataItem item)
        {
            // Does nothing before Init has created the list.
            if (_dataItems != null)
                _dataItems.Add(item);
        }

        /// <summary>
        /// DataItem의 Add 시 발생하는 이벤트 입니다.
        /// </summary>
        public event EventHandler ItemCreated = new EventHandler((e, s) => { });
        /// <summary>
        /// DataItem의 Delete 시 발생하는 이벤트 입니다.
        /// </summary>
        public event EventHandler ItemDeleted = new EventHandler((e, s) => { });
        /// <summary>
        /// DataItem의 Update 시 발생하는 이벤트 입니다.
        /// </summary>
        public event EventHandler ItemChanged = new EventHandler((e, s) => { });

        /// <summary>
        /// Submits a SYNC action for the device SMS store with luid 0; the returned ID can be
        /// passed to CancelAction.
        /// </summary>
        public ulong CountItem(ActionResultHandler resultOfSync)
        {            
            ActionCount++;
            ResultOfSync = resultOfSync;

            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_SYNC;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_SYNC;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_DEVICE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.tagDATATYPE_SMS;
            action.luid = (uint)0;
            action.@params = new object();

            return _dataService.Do(action);
        }

        /// <summary>
        /// Same request as CountItem but with the DEFAULT flag, which becomes the flag the callback
        /// expects.
        /// </summary>
        public ulong LoadData(ActionResultHandler resultOfSync)
        {            
            ActionCount++;
            ResultOfSync = resultOfSync;

            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_DEFAULT;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_DEFAULT;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_DEVICE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.tagDATATYPE_SMS;
            action.luid = (uint)0;
            action.@params = new object();
            return _dataService.Do(action);
        }

        /// <summary>
        /// 메시지 ItemId를 가진 Item을 메시지 목록 컬렉션에서 삭제합니다.
        /// </summary>
        public ulong DeleteItem(uint itemID, ActionResultHandler resultOfSync)
        {
            // The item ID travels to the engine as the action's luid.
            ActionCount++;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_DEL;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_DEVICE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.tagDATATYPE_SMS;
            action.luid = (uint)itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_DEL;
            return _dataService.Do(action);

        }

        /// <summary>
        /// 메시지 ItemId를 가진 Item을 메시지 목록 컬렉션에 추가합니다.
        /// </summary>
        public ulong SaveItemInDevice(uint itemID, ActionResultHandler resultOfSync)
        {
            // Sends an ADD action for the given ID; the expected flag becomes ADD.
            ActionCount++;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_ADD;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_DEVICE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.tagDATATYPE_SMS;
            action.luid = (uint)itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_ADD;
            return _dataService.Do(action);
        }

        /// <summary>
        /// 메시지 ItemId를 가진 Item을 메시지 목록 컬렉션에서 업데이트합니다.
        /// </summary>
        public ulong UpdateItem(uint itemID, ActionResultHandler resultOfSync)
        {
            // Sends a MODIFY action for the given ID; the expected flag becomes MODIFY.
            ActionCount++;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_MODIFY;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_DEVICE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.tagDATATYPE_SMS;
            action.luid = (uint)itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_MODIFY;
            return _dataService.Do(action);
        }

        /// <summary>
        /// 메시지를 보냅니다.
        /// </summary>
        /// <param name="recoredID">레코드아이디</param>
        /// <param name="resultOfAction">액션의 리턴 핸들러</param>
        public ulong SendMessage(uint recoredID, ActionResultHandler resultOfAction)
        {
            // The record ID travels as luid and SEND becomes the expected flag.
            ActionCount++;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_SEND;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_DEVICE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.tagDATATYPE_SMS;
            action.luid = (uint)recoredID;
            action.@params = new object();
            ResultOfSync = resultOfAction;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_SEND;
            return _dataService.Do(action);
        }

        /// <summary>
        /// Takes an ID returned by an action method; ActionCount and the stored handler are left
        /// unchanged here.
        /// </summary>
        public bool CancelAction(ulong actionID)
        {
            return _dataService.IsCancelAction(actionID);
        }

        #region IDisposable 멤버

        /// <summary>
        /// Disposes the engine entry by key and clears the field; unlike DeInit, it does not detach
        /// the callback handler first.
        /// </summary>
        public void Dispose()
        {
            if (_dataService != null)
            {
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        #endregion
    }
}
