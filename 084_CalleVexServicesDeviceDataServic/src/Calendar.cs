/*
 * Manages calendar events on a connected device through a shared core data engine for the
 * DATASTORE_KIES_MC store, and mirrors them from a local per-device database into an item list.
 * Init gets the engine by key, checks it, subscribes the loading callback, and creates the list.
 * Each request method increments ActionCount, records its flag and result handler, and sends a
 * tagACTION through Do. The callback decrements ActionCount for each counted reply; when the count
 * reaches zero it marks the sync as ended, reloads the list with List, and reports success or
 * failure through the stored handler. The category methods read or clear the group table in the
 * same database, or send a group action to the DATASTORE_SIEM store.
 */
using System;
using System.Collections.Generic;

using DeviceDataServiceLib;
using DevFileServiceLib;
using SyncServiceLib;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.Task;
using CalleVex.Common.Interfaces.TaskFactory;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;


namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class Calendar : ICalendar, IDataContainer, IDisposable
    {
        /// <summary>
        /// Variable for device connection instance.
        /// </summary>
        private IDeviceConnection _connection = null;

        /// <summary>
        /// Variable for an instance of dataengine.
        /// </summary>
        private CoreDataEngine _dataService = null;

        /// <summary>
        /// Variable for key string.
        /// It identifies a dataengine.
        /// </summary>
        private string _key = "";

        /// <summary>
        /// A List of items.
        /// </summary>
        private List<IDataItem> _dataItems = null;

        /// <summary>
        /// variable for current action order
        /// </summary>
        private tagACTIONFLAG _currentActionFlag;

        /// <summary>
        /// ActionCount.
        /// </summary>
        public int ActionCount { get; set; }

        /// <summary>
        /// Action Result Callback.
        /// </summary>
        private ActionResultHandler ResultOfSync = null;

        /// <summary>
        /// Error Reason.
        /// </summary>
        public SerivceErrorReason LastErrorReason { get; set; }

        /// <summary>
        /// A List of data items.
        /// </summary>
        public List<IDataItem> ItemList
        {
            get
            {
                // Returns the current list instance. List() clears that instance and then swaps in
                // a new one, so a reference taken before a reload ends up empty rather than
                // updated.
                return _dataItems;
            }
        }

        /// <summary>
        /// Reads and writes _dataItems directly. It throws before Init has created the list, and
        /// for an index out of range.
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

        /// <summary>
        /// Property for device connection.
        /// </summary>
        public IDeviceConnection DeviceConnection
        {
            get
            {
                return _connection;
            }
        }

        /// <summary>
        /// Method for adding item.
        /// </summary>
        /// <param name="item">An item which is added.</param>
        public void Add(IDataItem item)
        {
            // Does nothing before Init creates the list. An added item lasts only until the next
            // List() call, which rebuilds the list from the database.
            if (_dataItems != null)
                _dataItems.Add(item);
        }

        /// <summary>
        /// Starts with empty delegates, so raising these needs no null check.
        /// </summary>
        public event EventHandler ItemCreated = delegate { };

        public event EventHandler ItemDeleted = delegate { };

        public event EventHandler ItemChanged = delegate { };

        /// <summary>
        /// Constructor.
        /// </summary>
        public Calendar(IDeviceConnection connection)
        {
            // The connection argument is not stored here; _connection is set only by Init. The
            // first request starts with ActionCount at zero and the flag at LOAD.
            ActionCount = 0;
            _dataService = null;
            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_LOAD;
        }

        /// <summary>
        /// Method for initializing this document. 
        /// </summary>
        /// <param name="connection">Connection of the device whose dataengine is used.
        /// If dataengine doesn't exist, create new dataengine.</param>
        /// <returns>Return result value.True if successed.</returns>
        public bool Init(IDeviceConnection connection)
        {
            try
            {
                Log("Init - enter init()");

                _connection = connection;

                // The same name, connection and store give the same key, which is how the provider
                // finds and disposes this engine.
                _key = DeviceDataProvider.MakeKeyForDictionary("CALENDAR", connection, tagDATASTORE.DATASTORE_KIES_MC);

                // An engine from an earlier Init is reused and created only when the field is
                // null.
                if (_dataService == null)
                {
                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                }

                Log("Init - try to IsInitDataEngine key : " + _key);

                if (!_dataService.IsInitDataEngine("CALENDAR", (uint)connection.DeviceConnectionID, tagDATASTORE.DATASTORE_KIES_MC, (int)WIN32Message.NPS_MAINLIST_LOADING))
                {
                    Log("Init - fail to IsInitDataEngine key : " + _key);
                    // If initialisation fails, the engine is removed from the provider and dropped
                    // here, so a later Init builds a fresh one.
                    CoreDataEngineProvider.RemoveValue(_key);
                    _dataService = null;

                    throw new Exception("Fail to initialize CALENDAR dataengine.");
                }

                // A handler added by an earlier Init is removed first, so the callback runs once
                // per message.
                _dataService.LoadingCallBack -= new System.Windows.RoutedEventHandler(_dataService_LoadingCallBack);
                _dataService.LoadingCallBack += new System.Windows.RoutedEventHandler(_dataService_LoadingCallBack);

                // The list is created once and kept across later Init calls, so items loaded
                // earlier survive a re-Init.
                if (_dataItems == null)
                    _dataItems = new List<IDataItem>();
            }
            catch (Exception e)
            {
                // Any failure is logged with its stack trace and reported as false, and no
                // exception leaves Init.
                Log(e.Message + e.StackTrace);

                return false;
            }

            return true;
        }

        private void Log(string msg)
        {
            // Every message gets the "[Calendar]" prefix and is written at developer log level.
            OBRARENLogger.Log(String.Format("[Calendar] {0}", msg), OBRARENLogLevel.TCD_LOG_DEVELOPER);
        }

        /// <summary>
        /// Method for deinitializing this document.
        /// </summary>
        public void DeInit()
        {
            // Logs the key first, so the log shows which engine was released even when the field
            // is already null.
            Log("DeInit - enter Deinit(), key : "+_key);

            if (_dataService != null)
            {
                // The handler is removed before the key is disposed, so no late reply runs List on
                // this instance. A second call does nothing.
                _dataService.LoadingCallBack -= new System.Windows.RoutedEventHandler(_dataService_LoadingCallBack);
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        private void _dataService_EndSync(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Counts replies against ActionCount and finishes only when all outstanding requests have
        /// answered. For example, two UpdateItem calls raise the count to 2. The first successful
        /// reply lowers it to 1 and does nothing else; the second lowers it to 0, ends the sync
        /// status, reloads the list and calls the handler with true. The handler is the one stored
        /// by the last request, since every request overwrites ResultOfSync. LastErrorReason is
        /// overwritten by every message that gets past the Outlook check.
        /// </summary>
        private void _dataService_LoadingCallBack(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (IsOutlookSync)
                    return;

                DataServiceMessageArgs args = (DataServiceMessageArgs)e;

                Log(string.Format("_dataService_LoadingCallBack - current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))", _currentActionFlag, args.action.actionFlag, args.poped, args.isOverflown, args.action.response));
                LastErrorReason = args.errorReason;

                Log(string.Format("arg.isSuccessed = {0}, arg.action.actionFlag = {1}", args.isSuccessed, args.action.actionFlag));
                //Device Removed or disconnected, occured error for sessonID and so on
                if (args.isSuccessed == false)
                {
                    // The count never goes below zero. A failure that arrives with the count
                    // already at zero still reloads the list and reports false.
                    if (ActionCount > 0)
                        ActionCount -= 1;

                    if (ActionCount == 0)
                    {
                        List();
                        if (ResultOfSync != null)
                            ResultOfSync(false);
                    }
                    return;
                }
            
                // Calendar action types from the DATASTORE_KIES_MC store count here, as does the
                // group reply from DATASTORE_SIEM that SaveCategory issues.
                if ((args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_LOAD
                    || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_NEW
                    || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_DELETE
                    || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_CALENDAR_SYNC_START
                    || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_CALENDAR_SYNC_CANCEL
                    || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_UPDATE)
                    && args.action.dataStore == tagDATASTORE.DATASTORE_KIES_MC
                    || (args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_NEW
                    && args.action.dataStore == tagDATASTORE.DATASTORE_SIEM
                    && args.action.dataType == tagDATATYPE.DATATYPE_GROUP))
                {
                    // Uses the same zero floor as the failure path, so a counted reply that
                    // arrives after the count has reached zero still reloads and reports.
                    if (ActionCount > 0)
                        ActionCount -= 1;

                    if (ActionCount == 0)
                    {
                        try
                        {
                            // This inner check lists all six calendar flags of the outer test. The
                            // group reply sent by SaveCategory also passes because its flag is
                            // NEW, so every counted reply that reaches zero ends the sync status
                            // for the calendar store.
                            if (args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_NEW
                                || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_DELETE
                                || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_UPDATE
                                || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_CALENDAR_SYNC_START
                                || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_CALENDAR_SYNC_CANCEL 
                                || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_LOAD)
                                _dataService.SetSyncStatusEnd(tagDATASTORE.DATASTORE_KIES_MC); 
                        }
                        catch (Exception syncEx)
                        {
                            // A failure to end the sync status is only logged; the reload and the
                            // handler call below still run.
                            Log(syncEx.Message + syncEx.StackTrace);
                        }

                        List();
                        if (ResultOfSync != null)
                            ResultOfSync(true);
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception in the handler, including a failed cast of the args, resets the
                // count and reports failure after a reload.
                ActionCount = 0;
                List();
                if (ResultOfSync != null)
                    ResultOfSync(false);

                Log(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Method for loading items.
        /// </summary>
        /// <returns>Not 0 if it's successed.</returns>
        public ulong LoadData(ActionResultHandler resultOfSync)
        {
            // The count goes up before Do, so the matching reply's decrement balances it and the
            // handler fires only once all outstanding requests have replied.
            ActionCount = ActionCount+1;
            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_LOAD;
            tagACTION action;
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_LOAD;
            action.dataStore = tagDATASTORE.DATASTORE_KIES_MC;
            action.dataType = tagDATATYPE.DATATYPE_CALENDAR;
            action.luid = 0;
            action.@params = new Object();
            ResultOfSync = resultOfSync;

            return _dataService.Do(action);
        }

        /// <summary>
        /// Method for deleting an item.
        /// </summary>
        /// <param name="itemID">It identifies the item which is deleted.</param>
        /// <returns>Not 0 if it's successed.</returns>
        public ulong DeleteItem(uint itemID, ActionResultHandler resultOfSync)
        {
            ActionCount = ActionCount + 1;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_DELETE;
            tagACTION action;
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_DELETE;
            action.dataStore = tagDATASTORE.DATASTORE_KIES_MC;
            action.dataType = tagDATATYPE.DATATYPE_CALENDAR;
            // For delete, new and update requests, the device item is named by luid, and params
            // stays a placeholder.
            action.luid = itemID;
            action.@params = new Object();
            ResultOfSync = resultOfSync;

            return _dataService.Do(action);
        }

        /// <summary>
        /// Method for saving an item to device.
        /// </summary>
        /// <param name="itemID">It identifies the item which is saved.</param>
        /// <returns>Not 0 if it's successed.</returns>
        public ulong SaveItemInDevice(uint itemID, ActionResultHandler resultOfSync)
        {
            ActionCount = ActionCount + 1;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_NEW;
            tagACTION action;
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_NEW;
            action.dataStore = tagDATASTORE.DATASTORE_KIES_MC;
            action.dataType = tagDATATYPE.DATATYPE_CALENDAR;
            action.luid = itemID;
            action.@params = new Object();
            ResultOfSync = resultOfSync;

            return _dataService.Do(action);
        }

        /// <summary>
        /// Method for updating an item.
        /// </summary>
        /// <param name="itemID">It identifies the item which is updated.</param>
        /// <returns>Not 0 if it's successed.</returns>
        public ulong UpdateItem(uint itemID, ActionResultHandler resultOfSync)
        {
            ActionCount = ActionCount + 1;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
            tagACTION action;
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
            action.dataStore = tagDATASTORE.DATASTORE_KIES_MC;
            action.dataType = tagDATATYPE.DATATYPE_CALENDAR;
            action.luid = itemID;
            ResultOfSync = resultOfSync;
            action.@params = new Object();

            return _dataService.Do(action);
        }

        public ulong StartSession(uint actionID, uint count, ActionResultHandler resultOfSync)
        {
            ActionCount = ActionCount + 1;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_PCSYNC_CALENDAR_SYNC_START;
            tagACTION action;
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_PCSYNC_CALENDAR_SYNC_START;
            action.dataStore = tagDATASTORE.DATASTORE_KIES_MC;
            action.dataType = tagDATATYPE.DATATYPE_CALENDAR;
            action.luid = 0;
            ResultOfSync = resultOfSync;
            action.@params = new Object();

            // Replaces the placeholder with the item count boxed as a nullable uint.
            action.@params = (uint?)(count);

            return _dataService.Do(action);
        }

        public ulong EndSession(ulong sessionID, ActionResultHandler resultOfSync)
        {
            ActionCount = ActionCount + 1;

            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_PCSYNC_CALENDAR_SYNC_CANCEL;
            tagACTION action;
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_PCSYNC_CALENDAR_SYNC_CANCEL;
            action.dataStore = tagDATASTORE.DATASTORE_KIES_MC;
            action.dataType = tagDATATYPE.DATATYPE_CALENDAR;
            // The session ID is cast to uint, keeping only its low 32 bits; for example,
            // 0x100000005 is sent as 5.
            action.luid = (uint)sessionID;
            ResultOfSync = resultOfSync;
            action.@params = new Object();

            return _dataService.Do(action);
        }
   
        /// <summary>
        /// cancel action by action id
        /// </summary>
        /// <param name="actionID">action id</param>
        /// <returns></returns>
        public bool CancelAction(ulong actionID)
        {
            // Passes straight to the engine and does not change ActionCount or the stored handler.
            return _dataService.IsCancelAction(actionID);
        }

        /// <summary>
        /// Method for load category list.
        /// </summary>
        /// <returns>category list</returns>
        public List<IDataItem> LoadCategories()
        {
            // Opens the per-device database, whose file lies under the user's application-data
            // folder and is named from the connection ID padded to eight digits (ID 42 gives
            // 00000042.dat). It reads the PB_GROUP table into a new list.
            PIMSDBHandler dbHandler = new PIMSDBHandler(_connection);
            String login_id = Environment.UserName;
            String dbPath = String.Format("\\Quavilor\\Kies\\{0:D8}.dat", _connection.DeviceConnectionID);
            dbPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + dbPath;
            dbHandler.OpenDB(dbPath);
            List<IDataItem> list = new List<IDataItem>();            
            dbHandler.readDataFromTable("Phonebook", "PB_GROUP", ref list);

            return list;
        }

        /// <summary>
        /// Method for save category to device.
        /// </summary>
        /// <returns>Not 0 if it's successed.</returns>      
        public ulong SaveCategory(uint nItemID, ActionResultHandler resultHandler)
        {
            // Sends a group NEW to the DATASTORE_SIEM store rather than the calendar store. The
            // callback counts its reply through its second clause, which matches exactly this
            // store and type.
            ActionCount = ActionCount + 1;

            tagACTION action;
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_NEW;
            action.dataStore = tagDATASTORE.DATASTORE_SIEM;
            action.dataType = tagDATATYPE.DATATYPE_GROUP;
            action.luid = nItemID;
            action.@params = new Object();
            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_NEW;
            ulong uResult = _dataService.Do(action);
            ResultOfSync = resultHandler;

            return uResult;
        }

        /// <summary>
        /// Method for delete category from device.
        /// </summary>
        public void DeleteCategories()
        {
            PIMSDBHandler dbHandler = new PIMSDBHandler(_connection);
            String login_id = Environment.UserName;
            String dbPath = String.Format("\\Quavilor\\Kies\\{0:D8}.dat", _connection.DeviceConnectionID);
            dbPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + dbPath;
            dbHandler.OpenDB(dbPath);
            // Removes every group row in the local database only; nothing is sent to the device.
            dbHandler.ExecuteQuery("Delete from PB_GROUP");
            dbHandler.CloseDB();
        }

        /// <summary>
        /// While true, the loading callback returns at once, leaving ActionCount, LastErrorReason
        /// and the handler untouched.
        /// </summary>
        public bool IsOutlookSync { get; set; }

        /// <summary>
        /// Rebuilds the item list from the CALENDAR_EVENT table of the per-device database. The
        /// method returns without change before Init has set a connection.
        /// </summary>
        public void List()
        {
            Log("List - enter List()");
            if (_connection == null)
                return;

            PIMSDBHandler dbHandler = new PIMSDBHandler(_connection);
            String login_id = Environment.UserName;
            String dbPath = String.Format("\\Quavilor\\Kies\\{0:D8}.dat", _connection.DeviceConnectionID);
            dbPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + dbPath;
            dbHandler.OpenDB(dbPath);
            List<IDataItem> list = new List<IDataItem>();
            dbHandler.readDataFromTable("Schedule", "CALENDAR_EVENT", ref list);

            // The old list is cleared before being replaced, which also empties any reference a
            // caller still holds to it.
            _dataItems.Clear();
            _dataItems = list;
            dbHandler.CloseDB();
            Log("List - Leave List()");
        }

        #region IDisposable Members
        public void Dispose()
        {
            if (_dataService != null)
            {
                // Releases the engine by key. Unlike DeInit, it does not remove the
                // LoadingCallBack handler first.
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }
        #endregion
    }
}
