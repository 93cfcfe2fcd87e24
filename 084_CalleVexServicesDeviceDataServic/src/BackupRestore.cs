/*
 * Drives device backup and restore through a shared core data engine for the PC-sync store, and
 * turns the engine's loading callbacks into BackupRestoreEvent notifications. Init must run first.
 * It builds the engine key from the connection, gets or creates the engine through
 * CoreDataEngineProvider, checks that the engine initialised, and subscribes the callback. Each
 * command method fills a tagACTION with the PC-sync store and type and hands it to the engine's
 * Do. Replies come back later through _dataService_LoadingCallBack, which maps the action flag and
 * its parameters to a state and mode. DeInit or Dispose releases the engine by key.
 */
using System;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using DeviceDataServiceLib;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class BackupRestore : IBackupRestore, IDisposable
    {
        /// <summary>
        /// Starts with an empty delegate, so raising it needs no null check when nothing has
        /// subscribed.
        /// </summary>
        public event EventHandler<BackupRestoreEventArgs> BackupRestoreEvent = delegate { };

        /// <summary>
        /// Variable for device connection instance.
        /// </summary>
        private IDeviceConnection _connection;

        /// <summary>
        /// Variable for an instance of dataengine.
        /// </summary>
        private CoreDataEngine _dataService;

        /// <summary>
        /// Variable for key string.
        /// It identifies a dataengine.
        /// </summary>
        private string _key = "";


        /// <summary>
        /// Mode passed to the last Init. Every event args object starts with it, and some branches
        /// of the callback then overwrite the mode on the args.
        /// </summary>
        private BackupRestoreMode _CurrentMode;

        /// <summary>
        /// The engine is not created here; Init creates it on first use, so nothing works before
        /// Init.
        /// </summary>
        public BackupRestore()
        {
            _dataService = null;
        }

        /// <summary>
        /// Casts the routed args to DataServiceMessageArgs and builds event args from the current
        /// mode. It then picks a state and mode from the action flag, and raises BackupRestoreEvent
        /// only for the six backup and restore flags. Messages with any other flag are dropped. Any
        /// exception, including a failed cast, is swallowed, so nothing propagates back into the
        /// engine.
        /// </summary>
        void _dataService_LoadingCallBack(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                DataServiceMessageArgs args = (DataServiceMessageArgs)e;
                BackupRestoreEventArgs msgArgs = new BackupRestoreEventArgs(_CurrentMode);

                if (args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_START)
                {
                    // For a backup start, params is either a progress string that contains ';',
                    // which is forwarded as EventStringMessage, or a boxed int busy state. An int
                    // that is neither DONE nor ERROR leaves the state at its default, and the
                    // event is still raised.
                    if (args.action.@params.ToString().Contains(";"))
                    {
                        msgArgs.EventStringMessage = args.action.@params.ToString();
                    }
                    else if ((int)args.action.@params == (int)InternalBackupRestoreBusyState.DONE)
                    {
                        msgArgs.BnRState = BackupRestoreState.Done;
                        msgArgs.BnRmode = BackupRestoreMode.ModeBackup;
                    }
                    else if ((int)args.action.@params == (int)InternalBackupRestoreBusyState.ERROR)
                    {
                        msgArgs.BnRState = BackupRestoreState.Error;
                        msgArgs.BnRmode = BackupRestoreMode.ModeBackup;
                    }
                }
                else if (args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_READY)
                {
                    //should be Synced with server application
                    msgArgs.BnRState = BackupRestoreState.Done;
                    msgArgs.BnRmode = BackupRestoreMode.Restore;
                }
                else if (args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_START)
                {
                    msgArgs.BnRState = BackupRestoreState.Done;
                    msgArgs.BnRmode = BackupRestoreMode.ConnectPhone;
                }
                else if (args.isOverflown == -1 && args.poped == -1)
                {
                    // Reached only for flags that match none of the branches above. When both
                    // poped and isOverflown are -1, a cancel or finish reply is raised with state
                    // None; otherwise it keeps the default state.
                    msgArgs.BnRState = BackupRestoreState.None;
                }
                if (args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_START
                     || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_CANCEL
                     || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_FINISH
                     || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_READY
                     || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_CANCEL
                     || args.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_START)
                {
                    //event handler calls Deinit method. set an event after all processes
                    BackupRestoreEvent(this, msgArgs);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method for initializing this document. 
        /// </summary>
        /// <returns>Return result value. True if successed.</returns>
        public bool Init(IDeviceConnection connection, BackupRestoreMode mode)
        {
            // Mode and connection are stored before the engine is touched, so the callback uses
            // this mode even if the same engine was set up by an earlier Init.
            try
            {
                _CurrentMode = mode;

                _connection = connection;

                // The same name, connection and store always give the same key, and that key is
                // how the provider finds and later disposes this engine.
                _key = DeviceDataProvider.MakeKeyForDictionary("BACKUPRESTORE",
                    connection,
                    tagDATASTORE.DATASTORE_PCSYNC);
           
                // An engine from an earlier Init on this instance is reused, and a new one is
                // created only after DeInit, Dispose or a failed check has nulled the field.
                if (_dataService == null)
                {
                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                }

                // If the check fails, the engine is removed from the provider and the field is
                // nulled so that the next Init starts fresh. The thrown exception is caught below
                // and becomes a false result.
                if (!_dataService.IsInitDataEngine("BACKUPRESTORE", (uint)connection.DeviceConnectionID, tagDATASTORE.DATASTORE_PCSYNC, (int)WIN32Message.NPS_MAINLIST_LOADING))
                {
                    CoreDataEngineProvider.RemoveValue(_key);
                    _dataService = null;

                    throw new Exception("Fail to initialize MEMO dataengine.");
                }

                // As in the calendar class, a subscription from an earlier Init is removed first.
                _dataService.LoadingCallBack -= new System.Windows.RoutedEventHandler(_dataService_LoadingCallBack);
                _dataService.LoadingCallBack +=new System.Windows.RoutedEventHandler(_dataService_LoadingCallBack);
            }
            catch (Exception)
            {
                // Every failure, from the check or from the provider, comes back as false, and no
                // exception leaves Init.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Method for deinitializing this document.
        /// </summary>
        public void DeInit()
        {
            // The callback is removed before the key is disposed, so no further messages reach
            // this object. A second call does nothing because the field is then null.
            if (_dataService != null)
            {
                _dataService.LoadingCallBack -= new System.Windows.RoutedEventHandler(_dataService_LoadingCallBack);
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        /// <summary>
        /// This method cancels backup the embeded device.
        /// </summary>
        /// <returns></returns>
        public void BackupCancel()
        {
            // Like every command method, this needs a successful Init; with _dataService null, the
            // Do call throws.
            tagACTION action;
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_CANCEL;
            action.dataStore = tagDATASTORE.DATASTORE_PCSYNC;
            action.dataType = tagDATATYPE.DATATYPE_PCSYNC;
            action.luid = 0;
            // The action carries no argument, so params is a plain placeholder object and luid is
            // 0.
            action.@params = new Object();

            _dataService.Do(action);
        }

        /// <summary>
        /// This method concludes to backup the embeded device.
        /// </summary>
        /// <returns></returns>
        public void BackupFinish()
        {
            tagACTION action;
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_FINISH;
            action.dataStore = tagDATASTORE.DATASTORE_PCSYNC;
            action.dataType = tagDATATYPE.DATATYPE_PCSYNC;
            action.luid = 0;
            action.@params = new Object();

            _dataService.Do(action);
        }

        /// <summary>
        /// This method starts to backup the embeded device.
        /// </summary>
        /// <param name="uBackupFlag">define the backup options, which options are backup </param>
        /// <param name="bBusy">busy means phone is doing other things or not?(like gameplaying, video, voice chatting, 3d...etc)</param>
        /// <returns></returns>
        public void BackupStart( uint uBackupFlag, bool bBusy )
        {
            tagACTION action;
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_START;
            action.dataStore = tagDATASTORE.DATASTORE_PCSYNC;
            action.dataType = tagDATATYPE.DATATYPE_PCSYNC;
            // The busy flag travels in luid: 2 when the device is busy, 0 otherwise.
            if (bBusy)
                action.luid = 2;// "busy",
            else
                action.luid = 0;

            action.@params = new Object();
            // Replaces the placeholder with the caller's backup-option bitmask boxed as uint,
            // which is what the engine reads for this action.
            action.@params = (uint)uBackupFlag;

            _dataService.Do(action);
        }

        /// <summary>
        /// This method prepare to restore the embeded device.
        /// </summary>
        /// <returns></returns>
        public void RestoreReady()
        {
            tagACTION action;

            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_READY;
            action.dataStore = tagDATASTORE.DATASTORE_PCSYNC;
            action.dataType = tagDATATYPE.DATATYPE_PCSYNC;
            action.luid = 0;
            action.@params = new Object();
            // A fixed parameter string is sent unchanged with every restore-ready request.
            action.@params = "3;1,1000;2,2000;4,3000;";

            _dataService.Do(action);
        }

        /// <summary>
        /// This method starts to restore the embeded device.
        /// </summary>
        /// <returns></returns>
        public void RestoreStart()
        {
            tagACTION action;
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_START;
            action.dataStore = tagDATASTORE.DATASTORE_PCSYNC;
            action.dataType = tagDATATYPE.DATATYPE_PCSYNC;
            action.luid = 0;
            action.@params = new Object();

            _dataService.Do(action);
        }

        /// <summary>
        /// This method cancel to restore the embeded device.
        /// </summary>
        /// <returns></returns>
        public void RestoreCancel()
        {
            tagACTION action;
            action.actionFlag = tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_CANCEL;
            action.dataStore = tagDATASTORE.DATASTORE_PCSYNC;
            action.dataType = tagDATATYPE.DATATYPE_PCSYNC;
            action.luid = 0;
            action.@params = new Object();

            _dataService.Do(action);
        }

        #region IDisposable Members
        public void Dispose()
        {
            // Releases the engine by key. Unlike DeInit, it does not remove the LoadingCallBack
            // handler first.
            if (_dataService != null)
            {
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }
        #endregion
    }
}
