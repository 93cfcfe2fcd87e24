/*
 * Drives a core data engine bound to a device's privacy store and answers whether a widget's data
 * is locked. Init creates the engine, subscribes to its privacy-lock callback and, on Ecs
 * connections, queues a first privacy action. Each request method queues one action carrying a
 * command string and returns the engine's action id. Replies come back later through
 * _dataService_PrivacyLockCallBack, which reports success or failure to the handler saved by the
 * latest request. CheckPrivacyLock and IsPasswordAuthentification read device database properties
 * instead. They use a bit mask for models whose DCA program id contains DU and a comma-separated
 * list for all others.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;

using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.Util;
using System.Diagnostics;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class PrivacyLock : IPrivacyLock
    {
        /// <summary>
        /// Raised by each request that queues an action; it drops back to zero only when the
        /// callback throws.
        /// </summary>
        public int ActionCount
        {
            get;
            set;
        }

        /// <summary>
        /// Handler of the latest request. Each request replaces it, so with several actions
        /// pending, every reply goes to the handler stored last.
        /// </summary>
        private ActionResultHandler ResultOfSync = null;
        private CoreDataEngine _dataService;
        /// <summary>
        /// Created empty by Init and exposed through the indexer and ItemList; this class adds no
        /// items itself.
        /// </summary>
        private List<IDataItem> _dataItems;

        /// <summary>
        /// Set to NONE here and read only by the callback's trace line.
        /// </summary>
        private DeviceDataServiceLib.tagACTIONFLAG _currentActionFlag;

        void Log(string msg)
        {
            OBRARENLogger.Log(string.Format("[PrivacyLock] {0}", msg), 3);
        }

        /// <summary>
        /// The engine is created later, in Init, so before that every request method returns 0 and
        /// queues nothing.
        /// </summary>
        public PrivacyLock(IDeviceConnection connection)
        {
            ActionCount = 0;
            this._dataService = null;
            _currentActionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_NONE;
        }

        /// <summary>
        /// Starts a separate PhoneBook folder engine on the connection and disposes it at once;
        /// this object's own engine is left untouched, and the init result is not checked.
        /// </summary>
        public void InitPrivacyLockOnly(IDeviceConnection connection)
        {
            CoreDataEngine dataService = new CoreDataEngine();
            dataService.IsInitDataEngine("PhoneBook", (uint)connection.DeviceConnectionID,
                  DeviceDataServiceLib.tagDATASTORE.DATASTORE_FOLDER, WIN32Message.NPS_MAINLIST_LOADING, connection.Parent);
            dataService.Dispose();
        }

        private IDeviceConnection _connection;
        public IDeviceConnection DeviceConnection
        {
            get { return _connection; }
        }

        public bool Init(IDeviceConnection connection)
        {
            try
            {
                // Engine and EndSync subscription are made only once, so calling Init again reuses
                // them.
                if (this._dataService == null)
                {
                    this._dataService = new Kies.Common.DeviceServiceLib.DeviceDataService.CoreDataEngine();
                    this._dataService.EndSync += new EventHandler(_dataService_EndSync);
                }

                _connection = connection;

                // Binds the engine to this connection's privacy store. A failed init is raised as
                // an exception, so the catch logs it and Init returns false.
                if (!this._dataService.IsInitDataEngine("PRIVACY_LOCK", (uint)connection.DeviceConnectionID,
                     DeviceDataServiceLib.tagDATASTORE.DATASTORE_PRIVACY, WIN32Message.NPS_COMNCTRL_CHANGE_STATE, connection.Parent))
                {
                    throw new Exception("Fail to Initialize PRIVACY_LOCK dataengine");
                }

                // On Ecs connections a privacy action with no command string is queued right away.
                // It is queued before the callback below is subscribed.
                if (this._connection != null && this._connection.ConnectionMode == ConnectionMode.Ecs)
                {
                    DeviceDataServiceLib.tagACTION ac;
                    ac.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_PRIVACY;
                    ac.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PRIVACY;
                    ac.dataType = DeviceDataServiceLib.tagDATATYPE.DATA_FILE;
                    ac.luid = 0;
                    ac.@params = new object();
                    this._dataService.Do(ac);
                }

                // Added on every call that gets this far; DeInit removes one such subscription.
                this._dataService.PrivacyLockCallBack += new System.Windows.RoutedEventHandler(_dataService_PrivacyLockCallBack);

                if (_dataItems == null)
                {
                    _dataItems = new List<IDataItem>();
                }
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return false;
            }

            return true;
        }

        public void DeInit()
        {
            if (this._dataService != null)
            {
                // A new delegate built from the same method and target compares equal to the one
                // added in Init, so this removes that subscription.
                this._dataService.PrivacyLockCallBack -= new System.Windows.RoutedEventHandler(_dataService_PrivacyLockCallBack);
                this._dataService.DisableEngine();
                this._dataService.Dispose();
                this._dataService = null;
            }
        }

        /// <summary>
        /// Reads and writes the list Init created; an index outside the list throws
        /// ArgumentOutOfRangeException.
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

        public List<IDataItem> ItemList
        {
            get { return _dataItems; }
        }

        public bool CancelAction(ulong actionID)
        {
            // Takes an id returned by one of the request methods and needs a live engine, so call
            // it only between Init and DeInit.
            return this._dataService.IsCancelAction(actionID);
        }

        void _dataService_EndSync(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Maps engine replies onto the stored handler. A SENDLOCK action with response 0 reports
        /// true. A NONE action with response 0 reports false. Any other action reports false only
        /// when both poped and isOverflown are -1. All other replies are ignored.
        /// </summary>
        void _dataService_PrivacyLockCallBack(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                DataServiceMessageArgs messageArg = (DataServiceMessageArgs)e;
                Trace.WriteLine(String.Format("[PrivacyLock] current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))", _currentActionFlag, messageArg.action.actionFlag, messageArg.poped, messageArg.isOverflown, messageArg.action.response));
                if (messageArg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_SENDLOCK)
                {
                    if (messageArg.action.response == 0)
                    {
                        if (ResultOfSync != null)
                            ResultOfSync(true);
                    }
                }
                else if (messageArg.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_NONE)
                {
                    if (messageArg.action.response == 0)
                    {
                        if (ResultOfSync != null)
                            ResultOfSync(false);
                    }
                }
                else if (messageArg.isOverflown == -1 && messageArg.poped == -1)
                {
                    if (ResultOfSync != null)
                        ResultOfSync(false);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // On any error the count is reset and failure is reported.
                ActionCount = 0;
                ResultOfSync(false);
            }
        }

        /// <summary>
        /// Asks the connection directly, bypassing the engine; the starting NONE value is always
        /// replaced by the connection's answer.
        /// </summary>
        private LockResponseInfo CheckPassword(string password)
        {
            LockResponseInfo ret = LockResponseInfo.LOCK_INFO_NONE;

            ret = DeviceConnection.CheckPassword(password);


            return ret;
        }

        /// <summary>
        /// Returns 0 with nothing queued when there is no engine. Otherwise it returns the engine's
        /// id for the queued action, which can later go to CancelAction.
        /// </summary>
        public ulong GetPrivacyLock(ActionResultHandler resultOfSync)
        {
            if (this._dataService == null)
            {
                return 0;
            }

            ActionCount++;

            DeviceDataServiceLib.tagACTION ac;
            ac.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_PRIVACY;
            ac.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PRIVACY;
            ac.dataType = default(DeviceDataServiceLib.tagDATATYPE);
            ac.luid = 0;
            ac.@params = new object();
            // The command string in params tells the engine which privacy operation to run.
            ac.@params = "PRIVACY_GETLOCK";

            // Stored before Do so that a reply arriving during the call already finds the handler.
            ResultOfSync = resultOfSync;
            return this._dataService.Do(ac);

        }


        public ulong GetCertKey(ActionResultHandler resultOfSync)
        {
            if (this._dataService == null)
            {
                return 0;
            }

            ActionCount++;

            DeviceDataServiceLib.tagACTION ac;
            ac.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_PRIVACY;
            ac.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PRIVACY;
            ac.dataType = default(DeviceDataServiceLib.tagDATATYPE);
            ac.luid = 0;
            ac.@params = new object();
            ac.@params = "GET_CERT_KEY";

            ResultOfSync = resultOfSync;
            return this._dataService.Do(ac);

        }

        /// <summary>
        /// Queues an uninstall-storage-driver action on the ATOOLS store with the EnableDrive
        /// command. It stores no handler, so any reply goes to whatever handler an earlier request
        /// left.
        /// </summary>
        public ulong EnableDrive()
        {
            if (this._dataService == null)
            {
                return 0;
            }

            ActionCount++;

            DeviceDataServiceLib.tagACTION ac;
            ac.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_UNINSTALL_STORAGEDRIVER;
            ac.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_ATOOLS;
            ac.dataType = default(DeviceDataServiceLib.tagDATATYPE);
            ac.luid = 0;
            ac.@params = new object();
            ac.@params = "EnableDrive";

            return this._dataService.Do(ac);

        }

        public ulong ConfirmPrivacyLock(string lockCode, ActionResultHandler resultOfSync)
        {
            // Needs both the connection and the engine from Init; without them it returns 0 and
            // the handler is never called.
            if (this._connection == null || this._dataService == null)
            {
                return 0;
            }

            string DcaProgId = (this._connection.Parent).GetModelDBProperty("DCAProgID").ToUpper();
            // For DU composite devices the password is checked at once and the handler is called
            // before returning 0. No action is queued and ActionCount stays the same.
            if (!string.IsNullOrEmpty(DcaProgId) && DcaProgId.Contains("DU") && ((IDevice)this._connection.Parent).IsCompositeDevice)
            {
                ResultOfSync = resultOfSync;
                LockResponseInfo re = CheckPassword(lockCode);

                // Only LOCK_INFO_NONE counts as a correct password; every other answer reports
                // failure.
                if (re == LockResponseInfo.LOCK_INFO_NONE)
                {
                    ResultOfSync(true);
                }
                else
                {
                    ResultOfSync(false);
                }
                return 0;
            }

            ActionCount++;

            DeviceDataServiceLib.tagACTION ac;
            ac.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_PRIVACY;
            ac.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PRIVACY;
            ac.dataType = default(DeviceDataServiceLib.tagDATATYPE);
            ac.luid = 0;
            ac.@params = new object();
            // Example: lock code 1234 becomes the params string PRIVACY_UNLOCK:1234.
            ac.@params = string.Format("PRIVACY_UNLOCK:{0}", lockCode);

            ResultOfSync = resultOfSync;
            return this._dataService.Do(ac);         
        }

        public ulong ConfirmCertKey(string certkey, ActionResultHandler resultOfSync)
        {
            if (this._dataService == null)
            {
                return 0;
            }

            ActionCount++;

            DeviceDataServiceLib.tagACTION ac;
            ac.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_PRIVACY;
            ac.dataStore = DeviceDataServiceLib.tagDATASTORE.DATASTORE_PRIVACY;
            ac.dataType = default(DeviceDataServiceLib.tagDATATYPE);
            ac.luid = 0;
            ac.@params = new object();
            // Example: key abc becomes CONFIRM_CERT_KEY:abc.
            ac.@params = string.Format("CONFIRM_CERT_KEY:{0}", certkey);

            ResultOfSync = resultOfSync;
            return this._dataService.Do(ac);

        }

        /// <summary>
        /// Tests the DU lock mask for one widget. Contacts use 0x40, events 0x400, memos 0x8000,
        /// call logs 0x4 or 0x8, plan events 0x20 and voice recordings 0x800000. Every other widget
        /// type gives false. Example: 0x448 is locked for contacts, events and call logs, but not
        /// for memos.
        /// </summary>
        bool CheckDULock(int lockinfo, PrivacyLockType widget)
        {
            bool ret = false;
            if (widget == PrivacyLockType.ContactsLocked)
            {
                if ((lockinfo & 0x40) > 0)
                {
                    ret = true;
                }
            }
            else if (widget == PrivacyLockType.MessagesLocked)
            {
                ret = false;
            }
            else if (widget == PrivacyLockType.EventsLocked)
            {
                if ((lockinfo & 0x400) > 0)
                {
                    ret = true;
                }
            }
            else if (widget == PrivacyLockType.TaskLocked)
            {
                ret = false;
            }
            else if (widget == PrivacyLockType.MemosLocked)
            {
                if ((lockinfo & 0x8000) > 0)
                {
                    ret = true;
                }

            }
            else if (widget == PrivacyLockType.BookmarkLocked)
            {
                ret = false;
            }
            else if (widget == PrivacyLockType.CallLogLocked)
            {
                if ((lockinfo & 0x4) > 0 || (lockinfo & 0x8) > 0)
                {
                    ret = true;
                }
            }
            else if (widget == PrivacyLockType.PlanEventLocked)
            {
                if ((lockinfo & 0x20) > 0)
                {
                    ret = true;
                }
            }
            else if (widget == PrivacyLockType.VoiceRecordinLocked)
            {
                if ((lockinfo & 0x800000) > 0)
                {
                    ret = true;
                }
            }
            else if (widget == PrivacyLockType.PlanLocked)
            {
                ret = false;
            }
            else if (widget == PrivacyLockType.HiddenItemsLocked)
            {
                ret = false;
            }
            else if (widget == PrivacyLockType.MediaLocked)
            {
                ret = false;
            }


            return ret;
        }

        /// <summary>
        /// Decides whether a password must be asked. Never on Ecs connections, and never while the
        /// device's connection lock is enabled. For DU models, only when the device is composite.
        /// For other models, whenever PRIVACY_LOCK is anything other than the empty string.
        /// </summary>
        public bool IsPasswordAuthentification()
        {
            if (this._connection != null && this._connection.ConnectionMode == ConnectionMode.Ecs)
            {
                return false;
            }

            IDevice dev = (IDevice)_connection.Parent;
            if (dev.ConnectionLock == LockInfo.LOCK_INFO_ENABLED)
            {
                return false;
            }

            string DcaProgId = (this._connection.Parent).GetModelDBProperty("DCAProgID").ToUpper();
            if (DcaProgId.Contains("DU"))
            {
                if (((IDevice)this._connection.Parent).IsCompositeDevice)
                {
                    return true;
                }
                return false;
            }
            else
            {
                string privacyLock = _connection.GetDeviceDBProperty("PRIVACY_LOCK");
                if (privacyLock != "")
                {
                    return true;
                }
            }

            return false;

        }



        /// <summary>
        /// An enabled connection lock locks every widget. Otherwise DU models parse UMSLockInfo as
        /// an integer mask for CheckDULock. Other models split PRIVACY_LOCK on commas and index it
        /// by the widget's integer value, where 1 means locked. Example: with 0,1,0, a widget of
        /// value 1 is locked, one of value 2 is not, and one of value 5 lies beyond the list and
        /// reads as unlocked.
        /// </summary>
        public bool CheckPrivacyLock(PrivacyLockType widget)
        {
            bool result = false;

            if (((IDevice)DeviceConnection.Parent).ConnectionLock == LockInfo.LOCK_INFO_ENABLED)
            {
                result = true;
            }
            else
            {
                string DcaProgId = (this._connection.Parent).GetModelDBProperty("DCAProgID").ToUpper();
                if (DcaProgId.Contains("DU"))
                {
                    string UMSLockInfo = this.DeviceConnection.GetDeviceDBProperty("UMSLockInfo");
                    // An empty UMSLockInfo leaves the widget reported as unlocked.
                    if (UMSLockInfo != "")
                    {
                        int iLockInfo = int.Parse(UMSLockInfo);
                        result = CheckDULock(iLockInfo, widget);
                    }
                }
                else
                {
                    string privacyLock = this.DeviceConnection.GetDeviceDBProperty("PRIVACY_LOCK");
                    if (privacyLock != "")
                    {
                        string[] prvItem = privacyLock.Split(',');
                        int index = (int)widget;
                        if (index >= 0 && prvItem.Length > index)
                        {
                            string res = prvItem[index];
                            if (res == "1")
                            {
                                result = true;
                            }
                            else if (res == "0")
                            {
                                result = false;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Disables and disposes the engine without removing the callback subscription, which
        /// DeInit does remove; after this, request methods return 0.
        /// </summary>
        public void Dispose()
        {
            if (this._dataService != null)
            {
                this._dataService.DisableEngine();
                this._dataService.Dispose(); this._dataService = null;
            }
        }
    }
}
