/*
 * Keeps a local list of diary items for one device connection and sends list, create, delete and
 * update actions for them to a data engine that is shared by key. Init must run first: it builds
 * the key, gets and checks the engine, hooks the loading callback and creates the item list. Each
 * action method increments ActionCount and stores the caller's result handler. The callback
 * decrements the count, and once it reaches zero it rereads the items from a local database file
 * and reports success. DeInit or Dispose unhooks the callback and releases the engine under the
 * same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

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
    public class MD_Diary : IMD_Diary, IDataContainer, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Holds the handler from the most recent action call, because each action method
        /// overwrites it. With several actions pending, only the last caller's handler is called
        /// when the count returns to zero.
        /// </summary>
        private ActionResultHandler ResultOfSync;

        private IDeviceConnection _connection;

        /// <summary>
        /// Engine obtained from CoreDataEngineProvider under _key. It is null before Init, after a
        /// failed Init, and after DeInit or Dispose.
        /// </summary>
        private CoreDataEngine _dataService;

        /// <summary>
        /// Null until Init runs. List replaces it with a new list object rather than filling the
        /// existing one.
        /// </summary>
        private List<IDataItem> _dataItems;

        /// <summary>
        /// Set by the constructor and by each action method, and read only by the trace line in the
        /// callback.
        /// </summary>
        private DeviceDataServiceLib.tagACTIONFLAG _currentActionFlag;
        #endregion

        private void Log(string strMsg)
        {
            OBRARENLogger.Log("[MD_Diary] " + strMsg, LOG_LEVEL.INFO);
        }

        /// <summary>
        /// Key built in Init. DeInit and Dispose pass it back to the provider to release the
        /// engine.
        /// </summary>
        string _key = "";

        #region Public methods and properties

        /// <summary>
        /// Creates a new instance of the MD_Diary object using the specified parameters.
        /// </summary>
        public MD_Diary(IDeviceConnection connection)
        {
            // _connection is set only by Init, so DeviceConnection is null and List returns at
            // once until Init has run.
            ActionCount = 0;
            _dataService = null;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_LIST;
        }

        /// <summary>
        /// Initialize MD_Diary Object
        /// </summary>
        /// <param name="connection">device connection object</param>
        public bool Init(IDeviceConnection connection)
        {
            try
            {
                _connection = connection;
                _key = string.Format("{0}_{1}_{2}", "MYDIARY_DIARY", (uint)connection.DeviceConnectionID, DeviceDataServiceLib.tagDATASTORE.DATASTORE_PHONE);
                // Replaces the value formatted on the line above. This is the key used to fetch,
                // remove and dispose the engine.
                _key = DeviceDataProvider.MakeKeyForDictionary("MYDIARY_DIARY", connection, DeviceDataServiceLib.tagDATASTORE.DATASTORE_PHONE);

                // Reuses the engine if Init is called again; the callback is attached once.
                if (_dataService == null)
                {
                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                }

                // On failure the key is removed from the provider and the engine dropped before
                // throwing, so a later Init creates a new engine under that key.
                if (_dataService.IsInitDataEngine("MYDIARY_DIARY", (uint)connection.DeviceConnectionID, DeviceDataServiceLib.tagDATASTORE.DATASTORE_PHONE,WIN32Message.NPS_MAINLIST_LOADING) == false)
                {
                    CoreDataEngineProvider.RemoveValue(_key);
                    _dataService = null;
                    throw new Exception("Fail to initialize MYDIARY_DIARY dataengine.");
                }

                // Removing the handler before adding it keeps a single subscription when Init runs
                // again on the same engine, so each completion is handled once.
                _dataService.LoadingCallBack -= _dataService_LoadingCallBack;
                _dataService.LoadingCallBack += _dataService_LoadingCallBack;

                #region Prepare storage for data of item
                // The existing list is kept across repeated Init calls, so items loaded earlier
                // stay in place.
                if (_dataItems == null)
                    _dataItems = new List<IDataItem>();
                #endregion
            }
            catch (Exception e)
            {
                // Any failure, including the one thrown above, shows the stack trace in a message
                // box and returns false. _connection may already be set at this point.
                System.Windows.MessageBox.Show( e.StackTrace );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Releases the data engine of this container.
        /// </summary>
        public void DeInit()
        {
            // The null check makes a second call, or a call after a failed Init, do nothing.
            if (_dataService != null)
            {               
                _dataService.LoadingCallBack -= _dataService_LoadingCallBack;

                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        /// <summary>
        /// Loading ended event.
        /// </summary>
        /// <param name="sender"></param>
        void _dataService_LoadingCallBack(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // If e is not a DataServiceMessageArgs, msgArgs is null and the trace line throws,
                // which sends control to the catch block below.
                DataServiceMessageArgs msgArgs = e as DataServiceMessageArgs;

                Trace.WriteLine(string.Format("[MYDIARY_DIARY] current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))",
                                              _currentActionFlag, msgArgs.action.actionFlag, msgArgs.poped, msgArgs.isOverflown, msgArgs.action.response));

                // Completions of the four action kinds are counted. Any other flag is only checked
                // for the two failure markers.
                if (msgArgs.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_LIST ||
                    msgArgs.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_CREATE ||
                    msgArgs.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_DELETE ||
                    msgArgs.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_UPDATE)
                {
                    // The decrement stops at zero, so extra completions cannot push the count
                    // negative. For example, starting two actions gives ActionCount 2. The first
                    // completion leaves 1 and nothing else happens; the second reaches 0, reloads
                    // the list and calls ResultOfSync(true).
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
                    // When both markers equal -1, failure is reported and ActionCount is left
                    // unchanged.
                    if (msgArgs.isOverflown == -1 && msgArgs.poped == -1 )
                    {
                        if (ResultOfSync != null)
                            ResultOfSync(false);
                    }
                }

            }
            catch (Exception ex)
            {
                // On any error, the pending count is reset so the next completion starts from
                // zero, failure is reported, the list is reread and the message is shown.
                ActionCount = 0;
                if (ResultOfSync != null)
                    ResultOfSync(false);
                List();
                System.Windows.MessageBox.Show(ex.Message);
            }


        }

        /// <summary>
        /// Load MD_Diary items in Database.
        /// </summary>
        public void List()
        {
            // Without Init there is no connection, so nothing is read. Past this check, the method
            // relies on _dataItems having been created by a successful Init.
            if (_connection == null)
                return;

            PIMSDBHandler db = new PIMSDBHandler(_connection);
            string user = Environment.UserName;
            // D8 pads the connection ID to eight digits, so ID 42 gives
            // \Quavilor\Kies\00000042.dat, which the next line places under the roaming
            // application data folder.
            string pathOfDB = string.Format(@"\{0}\{1}\{2:D8}.dat", "Quavilor", "Kies", _connection.DeviceConnectionID);

            pathOfDB = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + pathOfDB;
            db.OpenDB(pathOfDB);
            
            List<IDataItem> items = new List<IDataItem>();
            db.readDataFromTable("MYDIARY_DIARY", "MYDIARY_DIARY", ref items);
            // Clearing empties the list that ItemList handed out earlier, and the field then
            // points at the new list. A caller still holding the old reference therefore sees no
            // items.
            _dataItems.Clear();
            _dataItems = items;
            db.CloseDB();
        }

        /// <summary>
        /// Number of data service actions that have not completed yet.
        /// </summary>
        public int ActionCount { get; set; }


        /// <summary>
        /// Gets the collection of MD_Diary items in the container.
        /// </summary>
        /// <value>The MD_Diary item list.</value>
        public List<IDataItem> ItemList
        {
            // Returns the live list, not a copy. It is null before Init and a different object
            // after each List call.
            get
            {
                return this._dataItems;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IDataItem"/> at the specified index.
        /// </summary>
        /// <value><see cref="IDataItem"/>.</value>
        public IDataItem this[int index]
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from List<T>.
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
            // Items added before Init are dropped. Items added later are lost at the next List
            // call, because that call replaces the list.
            if (_dataItems != null)
                _dataItems.Add(item);
        }

        #region IMD_Diary Members

        /// <summary>
        /// Initializing with empty delegates lets these events be invoked without a null check.
        /// </summary>
        public event EventHandler ItemCreated = delegate { };

        public event EventHandler ItemDeleted = delegate { };

        public event EventHandler ItemChanged = delegate { };
        /// <summary>
        /// Load MD_Diary items in a separate thread and report the reading progress and result
        /// </summary>
        /// <returns>The ID of the started action.</returns>
        public ulong LoadData(ActionResultHandler resultOfSync)
        {
            // The count rises before Do is called, and the callback lowers it when a completion
            // for this action arrives.
            ActionCount++;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_LIST;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PHONE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_DIARY;
            // A list action targets no single item, so luid is 0. The other action methods pass
            // the item ID here.
            action.luid = 0;
            action.@params = new object();
            ResultOfSync = resultOfSync;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_LIST;
            // Returns the engine's ID for the action, which CancelAction accepts. This needs the
            // engine from a successful Init.
            return _dataService.Do(action);
        }

        /// <summary>
        /// Delete MD_Diary item in Device.
        /// </summary>
        /// <returns>The ID of the started action.</returns>
        public ulong DeleteItem(uint itemID, ActionResultHandler resultOfSync)
        {
            // Builds the same action as LoadData but with the delete flag and the item ID as luid.
            ActionCount++;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_DELETE;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PHONE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_DIARY;
            action.luid = itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_DELETE;
            return _dataService.Do(action);
        }

        /// <summary>
        /// Creates an MD_Diary item.
        /// </summary>
        /// <returns>The ID of the started action.</returns>
        public ulong SaveItemInDevice(uint itemID, ActionResultHandler resultOfSync)
        {
            // Same pattern with the create flag. Completion is counted like a list action, and the
            // list reloads when the count reaches zero.
            ActionCount++;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_CREATE;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PHONE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_DIARY;
            action.luid = itemID;
            action.@params = new object();
            ResultOfSync = resultOfSync;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_CREATE;
            return _dataService.Do(action);
        }

        /// <summary>
        /// update an MD_Diary item.
        /// </summary>
        /// <returns>The ID of the started action.</returns>
        public ulong UpdateItem(uint itemID, ActionResultHandler resultOfSync)
        {
            // Same pattern with the update flag and the item ID as luid.
            ActionCount++;
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_UPDATE;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PHONE;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.DATATYPE_DIARY;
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
            // Passes an ID returned by an action method to the engine and returns its answer.
            // ActionCount is not changed here.
            return _dataService.IsCancelAction(actionID);
        }

        #endregion
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Performs the same release as DeInit, so calling both, in either order, releases the
            // engine once.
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
