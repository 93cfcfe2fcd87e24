/*
 * Keeps a local list of voice memo items for one device connection and runs list, create, delete
 * and update actions on the device's file store through a data engine shared by key. Init creates
 * or reuses the engine, checks its initialization, hooks the loading callback and prepares the
 * item list. The action methods count pending work in ActionCount and store the caller's result
 * handler. When the callback brings the count back to zero, List rereads the items from a
 * per-connection database file and success is reported. Further methods pass voice memo file
 * operations straight to the engine, errors are logged instead of shown, and DeInit or Dispose
 * releases the engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;

using System.Diagnostics;
using CalleVex.Common.Util;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Callers pair Init with DeInit or Dispose so that the engine registered under _key is
    /// released.
    /// </summary>
    public class VoiceMemo : IVoiceMemo, IDataContainer, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Each action method overwrites this handler, so only the most recent caller's handler
        /// receives the result.
        /// </summary>
        private ActionResultHandler ResultOfSync;

        private IDeviceConnection _connection;

        /// <summary>
        /// Null before Init, after a failed Init, and after DeInit or Dispose. Every action and
        /// file method dereferences it.
        /// </summary>
        private CoreDataEngine _dataService;

        /// <summary>
        /// Null until Init runs. List swaps in a new list object each time it succeeds.
        /// </summary>
        private List<IDataItem> _dataItems;

        /// <summary>
        /// Written by the constructor and by each action method, and read only by the trace line in
        /// the callback.
        /// </summary>
        private DeviceDataServiceLib.tagACTIONFLAG _currentActionFlag;
        #endregion

        private void Log(string strMsg)
        {
            OBRARENLogger.Log("[VoiceMemo] " + strMsg, LOG_LEVEL.INFO);
        }

        /// <summary>
        /// Rereads all items from the local database into a new list. Exceptions are caught here,
        /// so neither the callback nor outside callers see a failure.
        /// </summary>
        public void List()
        {
            try
            {
                // Without Init there is no connection, so the method returns before touching the
                // database.
                if (_connection == null)
                    return;

                PIMSDBHandler db = new PIMSDBHandler(_connection);
                string user = Environment.UserName;
                // D8 pads the connection ID to eight digits, so ID 42 gives 00000042.dat inside
                // PimsEnvironment._appDataPath.
                string pathOfDB = string.Format(PimsEnvironment._appDataPath + @"\{0:D8}.dat", _connection.DeviceConnectionID);

                db.OpenDB(pathOfDB);

                List<IDataItem> items = new List<IDataItem>();
                db.readDataFromTable("Voicememo", "VOICEMEMO", ref items);
                // Empties the list that ItemList returned earlier, then points the field at the
                // freshly read list.
                _dataItems.Clear();
                _dataItems = items;
                db.CloseDB();
            }
            catch (Exception ex)
            {
                // Any failure, including _dataItems still being null after a failed Init, is
                // written to the console and swallowed. If the error comes before Clear, the old
                // items stay in place.
                Console.WriteLine("[VoiceMemo] {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Key built in Init, and used again by DeInit and Dispose to release the engine.
        /// </summary>
        string _key = "";
        #region Public methods and properties

        /// <summary>
        /// Creates a new instance of the VoiceMemo object using the specified parameters.
        /// </summary>
        public VoiceMemo(IDeviceConnection connection)
        {
            // _connection is left null here and set by Init, so List does nothing until Init has
            // run.
            ActionCount = 0;
            _dataService = null;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_LIST;
        }

        /// <summary>
        /// Loading ended event.
        /// </summary>
        /// <param name="sender"></param>
        void _dataService_LoadingCallBack(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // A non-DataServiceMessageArgs argument leaves msgArgs null, and the trace line
                // then throws into the catch block below.
                DataServiceMessageArgs msgArgs = e as DataServiceMessageArgs;

                Trace.WriteLine(string.Format("[VoiceMemo] current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))",
                                              _currentActionFlag, msgArgs.action.actionFlag, msgArgs.poped, msgArgs.isOverflown, msgArgs.action.response));

                // Only completions of the four action kinds change the count. Any other flag is
                // only checked for the failure markers.
                if (msgArgs.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_LIST ||
                    msgArgs.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_CREATE ||
                    msgArgs.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_DELETE ||
                    msgArgs.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_UPDATE)
                {
                    // The decrement stops at zero. For example, after LoadData and DeleteItem the
                    // count is 2, so the first completion only lowers it to 1. The second lowers
                    // it to 0, rereads the list and calls ResultOfSync(true).
                    if (ActionCount > 0)
                        --ActionCount;

                    if (ActionCount == 0)
                    {
                        //load from database
                        List();

                        if (ResultOfSync != null)
                            ResultOfSync(true);
                    }
                }
                else
                {
                    // When both markers equal -1, failure is reported without changing
                    // ActionCount.
                    if (msgArgs.isOverflown == -1 && msgArgs.poped == -1)
                    {
                        if (ResultOfSync != null)
                            ResultOfSync(false);
                    }
                }

            }
            catch (Exception ex)
            {
                // Resets the pending count, reports failure and reloads. Because List catches its
                // own exceptions, this reload cannot throw out of the callback.
                ActionCount = 0;
                if (ResultOfSync != null)
                    ResultOfSync(false);
                List();
                Log(ex.Message + ex.StackTrace);
            }


        }

        /// <summary>
        /// Initialized the configuration and settings for the voice memow instance object
        /// </summary>
        /// <param name="connection">device connection object</param>
        public bool Init(IDeviceConnection connection)
        {
            try
            {
                _connection = connection;

                // Initialize a DataService instance
                _key = DeviceDataProvider.MakeKeyForDictionary("VOICEMEMO", connection, DeviceDataServiceLib.tagDATASTORE.DATASTORE_FILE);

                // Reuses an existing engine; the callback is attached once.
                if (_dataService == null)
                {
                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                }

                // The name and store passed here match those in the key, so the engine fetched
                // under _key is initialized for the device's file store.
                if (_dataService.IsInitDataEngine("VOICEMEMO", (uint)connection.DeviceConnectionID, DeviceDataServiceLib.tagDATASTORE.DATASTORE_FILE,
                    WIN32Message.NPS_MAINLIST_LOADING) == false)
                {
                    // The key is removed and the engine dropped before throwing, so a later Init
                    // starts with a new engine.
                    CoreDataEngineProvider.RemoveValue(_key);
                    _dataService = null;
                    throw new Exception("Fail to initialize VOICEMEMO dataengine.");
                }

                // Removing the handler first keeps a single subscription when Init runs again on a
                // reused engine.
                _dataService.LoadingCallBack -= _dataService_LoadingCallBack;
                _dataService.LoadingCallBack += _dataService_LoadingCallBack;

                #region Prepare storage for data of item
                // The list is created only once, so a repeated Init keeps the items already
                // loaded.
                if (_dataItems == null)
                    _dataItems = new List<IDataItem>();
                #endregion
            }
            catch (Exception e)
            {
                // The failure is logged with its message and stack trace and reported as false.
                // _connection may already hold the new connection.
                Log(e.Message + e.StackTrace);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Releases the data engine of this container.
        /// </summary>
        public void DeInit()
        {
            // The null check makes repeated calls, or a call after a failed Init, do nothing.
            if (_dataService != null)
            {
                _dataService.LoadingCallBack -= _dataService_LoadingCallBack;

                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        /// <summary>
        /// Number of data service actions that have not completed yet.
        /// </summary>
        public int ActionCount { get; set; }


        /// <summary>
        /// Gets the collection of voice memow items in the container.
        /// </summary>
        /// <value> VoiceMemo item list.</value>
        public List<IDataItem> ItemList
        {
            // Returns the live list. It is null before Init and is replaced by each successful
            // List call.
            get
            {
                return _dataItems;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IDataItem"/> at the specified index.
        /// </summary>
        /// <value><see cref="IDataItem"/>.</value>
        public IDataItem this[int index]
        {
            get
            {
                // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from List<T>.
                return _dataItems[index];
            }
            set
            {
                _dataItems[index] = value;
            }
        }

        /// <summary>
        /// Gets the device connection object.
        /// </summary>
        /// <value>The device connection object.</value>
        public IDeviceConnection DeviceConnection
        {
            get
            {
                return _connection;
            }
        }

        /// <summary>
        /// Adds the <c>item</c> to the container.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(IDataItem item)
        {
            // Ignored before Init. Added items are lost at the next successful List call.
            if (_dataItems != null)
                _dataItems.Add(item);
        }

        #region IVoiceMemo Members

        /// <summary>
        /// Empty delegates let these events be invoked without a null check.
        /// </summary>
        public event EventHandler ItemCreated = delegate { };

        public event EventHandler ItemDeleted = delegate { };

        public event EventHandler ItemChanged = delegate { };
        /// <summary>
        /// Load VoiceMemo items in a separate thread and report the reading progress and result
        /// </summary>
        /// <returns>The ID of the started action.</returns>
        public ulong LoadData(ActionResultHandler resultOfSync)
        {
            // The count rises before the action is handed to Do, so the matching completion in the
            // callback brings it back down.
            ActionCount++;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_LIST;
            // The file store matches the one used to build the key and initialize the engine.
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_FILE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_VOICEMEMO;
            // Listing targets no single item, so luid is 0, while the item methods pass itemID.
            action.luid = 0;
            action.@params = new object();
            ResultOfSync = resultOfSync;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_LIST;
            // Returns the engine's ID for the action, for use with CancelAction.
            return _dataService.Do(action);
        }

        /// <summary>
        /// Delete voice memo item in Device.
        /// </summary>
        /// <returns>The ID of the started action.</returns>
        public ulong DeleteItem(uint itemID, ActionResultHandler resultOfSync)
        {
            // Delete action for itemID. Its completion is counted, and the list reloads when no
            // actions remain.
            ActionCount++;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_DELETE;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_FILE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_VOICEMEMO;
            action.luid = itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_DELETE;
            return _dataService.Do(action);
        }

        /// <summary>
        /// Creates an voice memo item.
        /// </summary>
        /// <returns>The ID of the started action.</returns>
        public ulong SaveItemInDevice(uint itemID, ActionResultHandler resultOfSync)
        {
            // Create action for itemID, counted and completed like the other actions.
            ActionCount++;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_CREATE;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_FILE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_VOICEMEMO;
            action.luid = itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_CREATE;
            return _dataService.Do(action);
        }

        /// <summary>
        /// update an voice memo item.
        /// </summary>
        /// <returns>The ID of the started action.</returns>
        public ulong UpdateItem(uint itemID, ActionResultHandler resultOfSync)
        {
            // Update action for itemID, counted and completed like the other actions.
            ActionCount++;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_UPDATE;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_FILE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_VOICEMEMO;
            action.luid = itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_UPDATE;
            return _dataService.Do(action);
        }

        /// <summary>
        /// cancel data service action
        /// </summary>
        /// <param name="actionID"></param>
        /// <returns></returns>
        public bool CancelAction(ulong actionID)
        {
            // Forwards an action ID to the engine. ActionCount is left unchanged.
            return _dataService.IsCancelAction(actionID);
        }

        /// <summary>
        /// The file methods below forward to the engine and return its answer directly. They change
        /// neither ActionCount nor the item list, and they require a successful Init.
        /// </summary>
        public bool CopyVoiceMemo(string targetPath, string sourcePath)
        {
            return _dataService.CopyVoiceMemo(targetPath, sourcePath);
        }

        public bool DeleteVoiceMemo(string targetPath)
        {
            return _dataService.DeleteVoiceMemo(targetPath);
        }

        public bool IsExistVoiceMemo(string targetPath)
        {
            return _dataService.IsExistVoiceMemo(targetPath);
        }

        public int GetVoiceMemoCount(string targetPath)
        {
            return _dataService.GetVoiceMemoCount(targetPath);
        }

        #endregion
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Performs the same release as DeInit, so calling both releases the engine only once.
            if (_dataService != null)
            {
                _dataService.LoadingCallBack -= _dataService_LoadingCallBack;

                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        #endregion
    }
}
