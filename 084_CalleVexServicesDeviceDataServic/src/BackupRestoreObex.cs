/*
 * Drives backup and restore of memo and phone book data through a core data engine, which is
 * looked up by a key, and reports progress as events. Init chooses the engine and attaches one of
 * two callback handlers. Each public action method sends a single tagACTION through Do, and the
 * engine reports back through LoadingCallBack. The handlers map the action flag and its params (a
 * boxed int, or a semicolon-separated string whose first field selects the state) to a state and a
 * mode in a BackupRestoreEventArgs, then raise either the general event or the phone book event.
 * Init must succeed before any action method runs, and DeInit, DeInitPhonebook or Dispose release
 * the engine by the same key.
 */
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using System;

namespace CalleVex.Services.DeviceDataServiceImpl
{

    /// <summary>
    /// One instance holds at most one engine at a time, tracked by the pair _dataService and _key.
    /// </summary>
    public class BackupRestoreObex : IBackupRestore, IDisposable
    {
        #region Fields
        /// <summary>
        /// Key under which CoreDataEngineProvider holds this instance's engine. Each Init sets it,
        /// and RemoveValue and Dispose use it, so it must always describe the engine held in
        /// _dataService.
        /// </summary>
        private string _key = "";
        /// <summary>
        /// Connection given to the last Init; it is also one of the parts the key is built from.
        /// </summary>
        private IDeviceConnection _connection;
        /// <summary>
        /// Null until an Init creates an engine, and null again after DeInit, DeInitPhonebook or
        /// Dispose. Every action method dereferences it, so calling one outside that window throws
        /// NullReferenceException.
        /// </summary>
        private CoreDataEngine _dataService;
        /// <summary>
        /// Mode passed to Init. Both handlers seed each event's args with it, so any event whose
        /// branch sets no BnRmode reports this mode.
        /// </summary>
        private BackupRestoreMode _CurrentMode;
        #endregion

        #region Events
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check even
        /// when nobody has subscribed. This one receives general-handler events whose dataStore is
        /// not the phone book store.
        /// </summary>
        public event EventHandler<BackupRestoreEventArgs> BackupRestoreEvent = (e, s) => { };
        /// <summary>
        /// Receives phone book events from both handlers: directly from the general handler, and
        /// queued through the WPF dispatcher from the phone book handler.
        /// </summary>
        public event EventHandler<BackupRestoreEventArgs> BackupRestoreEventPhonebook = (e, s) => { };

        #endregion

        #region Constructor
        public BackupRestoreObex()
        {
            // Leaves the engine unset, so Init must run before any action method or Dispose has
            // anything to release.
            this._dataService = null;
        }
        #endregion

        #region PrivateMethods
        private void _dataService_LoadingCallBackPhonebook(object sender, System.Windows.RoutedEventArgs e)
        {
            // Phone book handler, attached by the three-argument Init when the content is
            // CATEGORY_PHONEBOOK. It posts BackupRestoreEventPhonebook whatever the reply's
            // dataStore is. Any exception, from the cast onward, is swallowed, so a malformed
            // reply raises no event.
            try
            {

                // The cast throws InvalidCastException when e is not a DataServiceMessageArgs, and
                // the catch then drops the callback.
                DataServiceMessageArgs arg = (DataServiceMessageArgs)e;
                BackupRestoreEventArgs ar = new BackupRestoreEventArgs(_CurrentMode);
                if (arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_START)
                {
                    if (arg.action.dataStore == DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK && arg.action.dataType == DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_TODO)
                    {
                        // These are substring tests and "0;" is checked before "2;". For example,
                        // "2;10;" contains "0;" and so reports Finish. A string containing neither
                        // leaves the args as constructed, and the event still fires.
                        if (arg.action.@params.ToString().Contains("0;"))
                        {
                            ar.BnRState = BackupRestoreState.Finish;
                            ar.BnRmode = BackupRestoreMode.ModeBackup;
                            ar.EventStringMessage = arg.action.@params.ToString();
                            ar.BnRContent = BackupRestoreContent.CATEGORY_PHONEBOOK;
                        }
                        else if (arg.action.@params.ToString().Contains("2;"))
                        {
                            // In this phone book path "2;" maps to ProgressState, while the
                            // other-store path below maps a leading '2' to TransferState.
                            ar.BnRState = BackupRestoreState.ProgressState;
                            ar.BnRmode = BackupRestoreMode.ModeBackup;
                            ar.EventStringMessage = arg.action.@params.ToString();
                            ar.BnRContent = BackupRestoreContent.CATEGORY_PHONEBOOK;
                        }
                    }
                    else if (arg.action.@params.ToString().Contains(";"))
                    {
                        // The string contains ';', so index 0 exists. Only the first character
                        // decides: "2;…" is Transfer and "0;…" is Finish. This handler has no case
                        // for a leading '1', so "1;…" keeps the constructed state.
                        ar.EventStringMessage = arg.action.@params.ToString();
                        if (ar.EventStringMessage[0] == '2') 
                        {
                            ar.BnRState = BackupRestoreState.TransferState;
                            ar.BnRmode = BackupRestoreMode.ModeBackup;
                        }
                        else if (ar.EventStringMessage[0] == '0')
                        {
                            ar.BnRState = BackupRestoreState.Finish;
                            ar.BnRmode = BackupRestoreMode.ModeBackup;
                        }
                    }
                    else if ((int)arg.action.@params == 0)
                    {
                        // Reached only when params holds no semicolon. Each cast unboxes and needs
                        // a boxed int, so any other type (a uint or a plain string, for instance)
                        // throws and the callback is dropped.
                        ar.BnRState = BackupRestoreState.Finish;
                        ar.BnRmode = BackupRestoreMode.ModeBackup;
                    }
                    else if ((int)arg.action.@params == 2)
                    {
                        ar.BnRState = BackupRestoreState.TransferState;
                        ar.BnRmode = BackupRestoreMode.ModeBackup;
                    }
                    else if ((int)arg.action.@params == 1)
                    {
                        ar.BnRState = BackupRestoreState.ProgressState;
                        ar.BnRmode = BackupRestoreMode.ModeBackup;
                    }
                }
                else if (arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_READY)
                {
                    // With no ';' in params, field 0 is the whole text. If params is null,
                    // ToString throws and the catch drops the callback.
                    string[] infoString;
                    infoString = arg.action.@params.ToString().Split(';');
                    // A "1" or a "6" anywhere in field 0 means progress. Everything else,
                    // including "2" and "3", reports Finish here: "16;x" is Progress and "0;x" is
                    // Finish.
                    if (infoString[0].Contains("1") || infoString[0].Contains("6"))
                    {
                        ar.BnRState = BackupRestoreState.ProgressState;
                        ar.BnRmode = BackupRestoreMode.Restore;
                    }
                    else
                    {
                        ar.BnRState = BackupRestoreState.Finish;
                        ar.BnRmode = BackupRestoreMode.Restore;
                    }
                    if (arg.action.dataStore == DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK && arg.action.dataType == DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_TODO)
                    {
                        ar.BnRContent = BackupRestoreContent.CATEGORY_PHONEBOOK;
                    }
                }
                else if (arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_START)
                {
                    // In this handler RESTORE_START ignores params and always reports Finish with
                    // ExecuteAll.
                    if (arg.action.dataStore == DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK && arg.action.dataType == DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_TODO)
                    {
                        ar.BnRContent = BackupRestoreContent.CATEGORY_PHONEBOOK;
                    }
                    ar.BnRState = BackupRestoreState.Finish;
                    ar.BnRmode = BackupRestoreMode.ExecuteAll;
                }
                else if (arg.isOverflown == -1 && arg.poped == -1)
                {
                    // Runs only for flags no branch above handled, and it leaves the mode from
                    // _CurrentMode. Of those flags, only BACKUP_CANCEL, BACKUP_FINISH and
                    // RESTORE_CANCEL pass the raise check below, so this state reaches subscribers
                    // only for them.
                    ar.BnRState = BackupRestoreState.ProgressState;
                }
                // Only these flags raise an event. Any other flag, RESTORE_FINISH included, is
                // mapped and then dropped.
                if (arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_START || arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_CANCEL || arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_FINISH ||
                arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_READY || arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_CANCEL || arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_START)
                {
                    // BeginInvoke queues the raise on the WPF application dispatcher and returns
                    // at once. Subscribers therefore run on the UI thread after this handler has
                    // exited, using the ar captured by the closure.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                                                                       System.Windows.Threading.DispatcherPriority.Normal,
                                                                       new System.Action(() =>
                                                                       {
                                                                           BackupRestoreEventPhonebook(this, ar);
                                                                       })
                                                                       );
                }

            }
            catch (Exception)
            {
                // An exception thrown by a subscriber does not reach this catch, because the raise
                // is deferred to the dispatcher.
                return;
            }
        }
        
        
        /// <summary>
        /// Call back requested from the dataengine
        /// </summary>
        /// <param name="sender">the object calling call back.</param>
        /// <param name="e">the action parameter passed with the event.</param>
        private void _dataService_LoadingCallBack(object sender, System.Windows.RoutedEventArgs e)
        {
            // General handler, attached by the two-argument Init and by the three-argument Init
            // for content other than the phone book. Unlike the phone book handler, it raises its
            // events synchronously on the thread that raises LoadingCallBack and routes them by
            // dataStore.
            try
            {

                DataServiceMessageArgs arg = (DataServiceMessageArgs)e;
                BackupRestoreEventArgs ar = new BackupRestoreEventArgs(_CurrentMode);
                if (arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_START)
                {
                    if (arg.action.dataStore == DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK && arg.action.dataType == DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_TODO)
                    {
                        if (arg.action.@params.ToString().Contains("0;"))
                        {
                            ar.BnRState = BackupRestoreState.Finish;
                            ar.BnRmode = BackupRestoreMode.ModeBackup;
                            ar.EventStringMessage = arg.action.@params.ToString();
                            ar.BnRContent = BackupRestoreContent.CATEGORY_PHONEBOOK;
                        }
                        else if (arg.action.@params.ToString().Contains("2;"))
                        {
                            ar.BnRState = BackupRestoreState.ProgressState;
                            ar.BnRmode = BackupRestoreMode.ModeBackup;
                            ar.EventStringMessage = arg.action.@params.ToString();
                            ar.BnRContent = BackupRestoreContent.CATEGORY_PHONEBOOK;
                        }

                    }
                    else if (arg.action.@params.ToString().Contains(";"))
                    {
                        ar.EventStringMessage = arg.action.@params.ToString();
                        if (ar.EventStringMessage[0] == '2')
                        {
                            ar.BnRState = BackupRestoreState.TransferState;
                            ar.BnRmode = BackupRestoreMode.ModeBackup;
                        }
                        else if (ar.EventStringMessage[0] == '0')
                        {
                            ar.BnRState = BackupRestoreState.Finish;
                            ar.BnRmode = BackupRestoreMode.ModeBackup;
                        }
                        else if (ar.EventStringMessage[0] == '1')
                        {
                            // Unlike the phone book handler, this one handles a leading '1' and
                            // reports it as progress.
                            ar.BnRState = BackupRestoreState.ProgressState;
                            ar.BnRmode = BackupRestoreMode.ModeBackup;
                        }
                    }
                    else if ((int)arg.action.@params == 0)
                    {
                        ar.BnRState = BackupRestoreState.Finish;
                        ar.BnRmode = BackupRestoreMode.ModeBackup;
                    }
                    else if ((int)arg.action.@params == 2)
                    {
                        ar.BnRState = BackupRestoreState.TransferState;
                        ar.BnRmode = BackupRestoreMode.ModeBackup;
                    }
                    else if ((int)arg.action.@params == 1)
                    {
                        ar.BnRState = BackupRestoreState.ProgressState;
                        ar.BnRmode = BackupRestoreMode.ModeBackup;
                    }
                }
                else if (arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_FINISH)
                {
                    // BACKUP_FINISH is reported as Finish with the fixed message "FINISH" instead
                    // of the params text.
                    ar.BnRState = BackupRestoreState.Finish;
                    ar.BnRmode = BackupRestoreMode.ModeBackup;
                    ar.EventStringMessage = "FINISH";
                }
                else if (arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_CANCEL)
                {
                    // RESTORE_CANCEL, RESTORE_READY and RESTORE_START share one mapping of field
                    // 0. They differ only in mode: Overwrite, Restore and ExecuteAll.
                    if (arg.action.dataStore == DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK && arg.action.dataType == DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_TODO)
                    {
                        ar.BnRContent = BackupRestoreContent.CATEGORY_PHONEBOOK;
                    }
                    string[] infoString;
                    infoString = arg.action.@params.ToString().Split(';');
                    // The tests run in order on substrings, so a "1", "6" or "3" anywhere beats a
                    // "2". For example, "12" is Progress, "20" is Transfer, and "0" or "5" is
                    // Finish.
                    if (infoString[0].Contains("1") || infoString[0].Contains("6") || infoString[0].Contains("3"))
                    {
                        ar.BnRState = BackupRestoreState.ProgressState;
                        ar.BnRmode = BackupRestoreMode.Overwrite;
                    }
                    else if(infoString[0].Contains("2"))
                    {
                        ar.BnRState = BackupRestoreState.TransferState;
                        ar.BnRmode = BackupRestoreMode.Overwrite;
                    }
                    else
                    {
                        ar.BnRState = BackupRestoreState.Finish;
                        ar.BnRmode = BackupRestoreMode.Overwrite;
                    }
                    
                }
                else if (arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_READY)
                {
                    if (arg.action.dataStore == DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK && arg.action.dataType == DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_TODO)
                    {
                        ar.BnRContent = BackupRestoreContent.CATEGORY_PHONEBOOK;
                    }
                    string[] infoString;
                    infoString = arg.action.@params.ToString().Split(';');
                    if (infoString[0].Contains("1") || infoString[0].Contains("6") || infoString[0].Contains("3"))
                    {
                        ar.BnRState = BackupRestoreState.ProgressState;
                        ar.BnRmode = BackupRestoreMode.Restore;
                    }
                    else if (infoString[0].Contains("2"))
                    {
                        ar.BnRState = BackupRestoreState.TransferState;
                        ar.BnRmode = BackupRestoreMode.Restore;
                    }
                    else
                    {
                        ar.BnRState = BackupRestoreState.Finish;
                        ar.BnRmode = BackupRestoreMode.Restore;
                    }
                }
                else if (arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_START)
                {
                    if (arg.action.dataStore == DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK && arg.action.dataType == DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_TODO)
                    {
                        ar.BnRContent = BackupRestoreContent.CATEGORY_PHONEBOOK;
                    }
                    string[] infoString;
                    infoString = arg.action.@params.ToString().Split(';');
                    if (infoString[0].Contains("1") || infoString[0].Contains("6") || infoString[0].Contains("3"))
                    {
                        ar.BnRState = BackupRestoreState.ProgressState;
                        ar.BnRmode = BackupRestoreMode.ExecuteAll;
                    }
                    else if (infoString[0].Contains("2"))
                    {
                        ar.BnRState = BackupRestoreState.TransferState;
                        ar.BnRmode = BackupRestoreMode.ExecuteAll;
                    }
                    else
                    {
                        ar.BnRState = BackupRestoreState.Finish;
                        ar.BnRmode = BackupRestoreMode.ExecuteAll;
                    }
                }
                else if (arg.isOverflown == -1 && arg.poped == -1)
                {
                    // Among the raised flags, only BACKUP_CANCEL reaches this branch in this
                    // handler; otherwise its event keeps the constructed state.
                    ar.BnRState = BackupRestoreState.ProgressState;
                }
                // RESTORE_FINISH is not in this list, so the RestoreFinish action produces no
                // event here.
                if (arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_START || arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_CANCEL || arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_FINISH ||
                arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_READY || arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_CANCEL || arg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_START)
                {
                    // Routing looks only at dataStore, not dataType, so a phone book store reply
                    // goes to the phone book event whatever its type.
                    if (arg.action.dataStore == DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK)
                    {
                        BackupRestoreEventPhonebook(this, ar);
                    }
                    else
                    {
                        BackupRestoreEvent(this, ar);
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions thrown by subscribers are swallowed here too, because they run
                // synchronously inside the try.
                return;
            }
        }
        #endregion

        #region PublicMethods - CallBack Register
        /// <summary>
        /// Interface initialize.
        /// </summary>
        /// <param name="connection">the connection type.</param>
        /// <returns>return interface successful or not.</returns>
        public bool Init(IDeviceConnection connection, BackupRestoreMode mode)
        {
            try
            {
                // This overload always keys and checks the engine against the memo store, whatever
                // mode says. It replaces _dataService with an engine from the provider on every
                // call.
                this._CurrentMode = mode;
                this._connection = connection;
                // The key combines "BACKUPRESTORE", the connection and the data store, and it must
                // be the key later given to RemoveValue or Dispose.
                this._key = DeviceDataProvider.MakeKeyForDictionary("BACKUPRESTORE", connection, DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_MEMO);
                this._dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                // The check is given the same three parts as the key, so the engine and the key
                // describe the same store.
                bool isInit = _dataService.IsInitDataEngine("BACKUPRESTORE", connection, DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_MEMO, WIN32Message.NPS_MAINLIST_LOADING);
                if (!isInit)
                {
                    // Drops the provider's entry for this key, so a failed engine is not left
                    // registered.
                    CoreDataEngineProvider.RemoveValue(this._key);
                    // The throw only jumps to the catch, which returns false, so callers never see
                    // this message.
                    throw new Exception("Fail to initialize MEMO dataengine.");
                }
                // Subscribed only after a successful init, so a failed Init leaves no handler
                // attached; one from an earlier Init is removed first.
                this._dataService.LoadingCallBack -= new System.Windows.RoutedEventHandler(this._dataService_LoadingCallBack);
                this._dataService.LoadingCallBack += new System.Windows.RoutedEventHandler(this._dataService_LoadingCallBack);
            }
            catch (Exception)
            {
                // Any failure, including one from the provider, returns false, while _CurrentMode,
                // _connection and _key keep the values assigned above.
                return false;
            }
            return true;
        }
        /// <summary>
        /// Interface initialize.
        /// </summary>
        /// <param name="connection">the connection type.</param>
        /// <returns>return interface successful or not.</returns>
        public bool Init(IDeviceConnection connection, BackupRestoreMode mode, BackupRestoreContent content)
        {
            try
            {
                // Phone book content selects the phone book store and the phone book handler; any
                // other content selects the memo store and the general handler. Pair this call
                // with DeInitPhonebook or DeInit to match, since each removes only its own
                // handler.
                this._CurrentMode = mode;
                this._connection = connection;
                if (content == BackupRestoreContent.CATEGORY_PHONEBOOK)
                {
                    this._key = DeviceDataProvider.MakeKeyForDictionary("BACKUPRESTORE", connection, DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK);
                }
                else
                {
                    this._key = DeviceDataProvider.MakeKeyForDictionary("BACKUPRESTORE", connection, DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_MEMO);
                }
                // Reuses an existing engine, so calling Init twice keeps the first engine even if
                // the key changed; its handler is attached once.
                if (this._dataService == null)
                {
                    this._dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                }
                bool isInit = false;
                if (content == BackupRestoreContent.CATEGORY_PHONEBOOK)
                {
                    // The store chosen here matches the one in the key, so the check and the key
                    // agree.
                    isInit = _dataService.IsInitDataEngine("BACKUPRESTORE", connection, DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK, WIN32Message.NPS_MAINLIST_LOADING);
                }
                else
                {
                    isInit = _dataService.IsInitDataEngine("BACKUPRESTORE", connection, DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_MEMO, WIN32Message.NPS_MAINLIST_LOADING);
                }
                if (!isInit)
                {
                    CoreDataEngineProvider.RemoveValue(this._key);
                    throw new Exception("Fail to initialize MEMO dataengine.");
                }
                if (content == BackupRestoreContent.CATEGORY_PHONEBOOK)
                {
                    // Removing only this handler before adding it means that a second Init with
                    // the other content leaves both handlers attached to the reused engine.
                    this._dataService.LoadingCallBack -= new System.Windows.RoutedEventHandler(this._dataService_LoadingCallBackPhonebook);
                    this._dataService.LoadingCallBack += new System.Windows.RoutedEventHandler(this._dataService_LoadingCallBackPhonebook);
                }
                else
                {
                    this._dataService.LoadingCallBack -= new System.Windows.RoutedEventHandler(this._dataService_LoadingCallBack);
                    this._dataService.LoadingCallBack += new System.Windows.RoutedEventHandler(this._dataService_LoadingCallBack);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// DeInitialize.
        /// </summary>
        public void DeInit()
        {
            // Detaches only the general handler, then releases the provider entry by _key and
            // clears the field, so a second call does nothing. It pairs with the two-argument Init
            // or with memo content.
            if (this._dataService != null)
            {
               this._dataService.LoadingCallBack -= new System.Windows.RoutedEventHandler(this._dataService_LoadingCallBack);
               CoreDataEngineProvider.Dispose(this._key);
               this._dataService = null;
            }
        }
        /// <summary>
        /// DeInitialize phonebook.
        /// </summary>
        public void DeInitPhonebook()
        {
            if (this._dataService != null)
            {
                // Counterpart of the phone book Init; it detaches only the phone book handler
                // before releasing the engine.
                this._dataService.LoadingCallBack -= new System.Windows.RoutedEventHandler(this._dataService_LoadingCallBackPhonebook);
                CoreDataEngineProvider.Dispose(this._key);
                this._dataService = null;
            }
        }
        #endregion

        #region PublicMethods - BackupRestore
        /// <summary>
        /// BackupRestore Phonebook : BackupStart
        /// </summary>
        public void PhonebookBackupStart()
        {
            DeviceDataServiceLib.tagACTION param = new DeviceDataServiceLib.tagACTION();
            param.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_START;
            param.dataStore = DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK;// for Phonebook
            param.dataType = DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_TODO;
            param.luid = 0;
            param.@params = new object();
            // Do hands the action to the engine, and replies come back through LoadingCallBack to
            // whichever handler Init attached.
            this._dataService.Do(param);
        }
        /// <summary>
        /// BackupRestore Phonebook : RestroeReady
        /// </summary>
        public void PhonebookRestroeReady(string path)
        {
            DeviceDataServiceLib.tagACTION param = new DeviceDataServiceLib.tagACTION();
            param.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_READY;
            param.dataStore = DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK;// for Phonebook
            param.dataType = DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_TODO;
            param.luid = 0;
            param.@params = new object();
            // The restore file path travels in params.
            param.@params = path;
            this._dataService.Do(param);
        }
        /// <summary>
        /// BackupRestore Phonebook : RestoreStart
        /// </summary>
        public void PhonebookRestoreStart()
        {
            DeviceDataServiceLib.tagACTION param = new DeviceDataServiceLib.tagACTION();
            param.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_START;
            param.dataStore = DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK;// for Phonebook 
            param.dataType = DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_TODO;
            param.luid = 0;
            param.@params = new object();
            // In the phone book handler a RESTORE_START reply is always reported as Finish with
            // ExecuteAll.
            this._dataService.Do(param);
        }
        /// <summary>
        /// BackupRestore Phonebook : RestoreCancel
        /// </summary>
        public void PhonebookRestoreCancel()
        {
            DeviceDataServiceLib.tagACTION param = new DeviceDataServiceLib.tagACTION();
            param.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_CANCEL;
            param.dataStore = DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_PHONEBOOK;// for Phonebook 
            param.dataType = DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_TODO;
            param.luid = 0;
            param.@params = new object();
            // The phone book handler has no branch for RESTORE_CANCEL, so its event carries the
            // constructed state, or ProgressState when isOverflown and poped are both -1.
            this._dataService.Do(param);
        }
        /// <summary>
        /// BackupRestore : BackupCancel
        /// </summary>
        public void BackupCancel()
        {
            // The memo actions below use the memo store and memo type. The general handler sends
            // replies carrying this store to BackupRestoreEvent, never with CATEGORY_PHONEBOOK.
            DeviceDataServiceLib.tagACTION param = new DeviceDataServiceLib.tagACTION();
            param.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_CANCEL;
            param.dataStore = DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_MEMO;
            param.dataType = DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_MEMO;
            param.luid = 0;
            param.@params = new object();
            this._dataService.Do(param);
        }
        /// <summary>
        /// BackupRestore : BackupFinish
        /// </summary>
        public void BackupFinish()
        {
            DeviceDataServiceLib.tagACTION param = new DeviceDataServiceLib.tagACTION();
            // The general handler reports a BACKUP_FINISH reply as Finish with the message
            // "FINISH".
            param.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_FINISH;
            param.dataStore = DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_MEMO;
            param.dataType = DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_MEMO;
            param.luid = 0;
            param.@params = new object();
            this._dataService.Do(param);
        }
        /// <summary>
        /// BackupRestore : BackupStart
        /// </summary>
        /// <param name="uBackupFlag">backup type flag</param>
        public void BackupStart(uint uBackupFlag)
        {
            DeviceDataServiceLib.tagACTION param = new DeviceDataServiceLib.tagACTION();
            param.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.NCISDS_BACKUP_START;
            param.dataStore = DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_MEMO;
            param.dataType = DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_MEMO;
            param.luid = 0;
            param.@params = new object();
            // The flag travels in params boxed as uint.
            param.@params = uBackupFlag;
            this._dataService.Do(param);
        }
        /// <summary>
        /// BackupRestore : RestoreReady
        /// </summary>
        /// <param name="sParam">file path</param>
        public void RestoreReady(string sParam)
        {
            DeviceDataServiceLib.tagACTION param = new DeviceDataServiceLib.tagACTION();
            param.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_READY;
            param.dataStore = DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_MEMO;
            param.dataType = DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_MEMO;
            param.luid = 0;
            param.@params = new object();
            param.@params = sParam;
            this._dataService.Do(param);
        }
        /// <summary>
        /// BackupRestore : RestoreStart
        /// </summary>
        public void RestoreStart(bool busy)
        {
            DeviceDataServiceLib.tagACTION param = new DeviceDataServiceLib.tagACTION();
            param.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_START;
            param.dataStore = DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_MEMO;
            param.dataType = DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_MEMO;
            // busy selects luid 2 instead of 0; this is the only action that sends a nonzero luid.
            if (!busy)
            {
                param.luid = 0;
            }
            else
            {
                param.luid = 2;
            }
            param.@params = new object();
            this._dataService.Do(param);
        }
        /// <summary>
        /// BackupRestore : RestoreCancel
        /// </summary>
        public void RestoreCancel()
        {
            DeviceDataServiceLib.tagACTION param = new DeviceDataServiceLib.tagACTION();
            param.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_CANCEL;
            param.dataStore = DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_MEMO;
            param.dataType = DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_MEMO;
            param.luid = 0;
            param.@params = new object();
            this._dataService.Do(param);
        }
        /// <summary>
        /// BackupRestore : RestoreFinish
        /// </summary>
        public void RestoreFinish()
        {
            DeviceDataServiceLib.tagACTION param = new DeviceDataServiceLib.tagACTION();
            // RESTORE_FINISH is absent from both handlers' raise lists, so this action raises no
            // event even if the engine replies.
            param.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.NCISDS_RESTORE_FINISH;
            param.dataStore = DeviceDataServiceLib.tagDATASTORE.NCISDS_DATASTORE_MEMO;
            param.dataType = DeviceDataServiceLib.tagDATATYPE.NCISDS_DATATYPE_MEMO;
            param.luid = 0;
            param.@params = new object();
            this._dataService.Do(param);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Releases the provider entry by _key and clears the field, so a second call does
            // nothing.
            if (this._dataService != null)
            {
                CoreDataEngineProvider.Dispose(this._key);
                this._dataService = null;
            }
        }
        #endregion
    }
}
