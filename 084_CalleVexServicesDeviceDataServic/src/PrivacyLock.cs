/*
 * Drives privacy-lock queries and unlocks for a connected device through a CoreDataEngine bound to
 * the PRIVACY_LOCK store. Init must run first: it creates the engine, binds the connection and
 * subscribes to the engine's PrivacyLockCallBack. Each request method builds a custom tagACTION,
 * stores the caller's handler in ResultOfSync and returns the action ID from Do; the callback
 * later reports success or failure through that one shared handler. Lock checks read device and
 * model DB properties from the connection, using a bit mask for models whose DCAProgID contains DU
 * and a comma list for the rest.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using System.Windows.Threading;
using System.Linq;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using DeviceDataServiceLib;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class PrivacyLock : IPrivacyLock, IDisposable
    {
        /// <summary>
        /// A single handler shared by all requests; each request that sets it replaces the previous
        /// one, so only the most recent caller hears the result.
        /// </summary>
        private ActionResultHandler ResultOfSync;

        /// <summary>
        /// Set by Init, not by the constructor; the lock checks and ConfirmPrivacyLock dereference
        /// it.
        /// </summary>
        private IDeviceConnection _connection;
        private CoreDataEngine _dataService;

        private List<IDataItem> _dataItems;
        /// <summary>
        /// Written only by the constructor and read only by the trace line in the callback.
        /// </summary>
        private tagACTIONFLAG _currentActionFlag;
    
        /// <summary>
        /// Incremented by each request that goes through the engine; within this class it is reset
        /// only once, to 0, in the callback's catch block.
        /// </summary>
        public int ActionCount { get; set; }

        /// <summary>
        /// Null until Init creates the list.
        /// </summary>
        public List<IDataItem> ItemList
        {
            get { return _dataItems; }
        }

        /// <summary>
        /// Reads and writes the list that Init creates; an index outside it throws, as
        /// List&lt;T&gt; does.
        /// </summary>
        public IDataItem this[int index]
        {
            get { return _dataItems[index]; }
            set { _dataItems[index] = value; }
        }

        public IDeviceConnection DeviceConnection
        {
            get { return _connection; }
        }

        private void Log(string msg)
        {
            OBRARENLogger.Log(string.Format("[PrivacyLock] {0}", msg), LOG_LEVEL.INFO);
        }

        /// <summary>
        /// Leaves _connection and the engine unset, so Init must be called before any request or
        /// check.
        /// </summary>
        public PrivacyLock(IDeviceConnection connection)
		{
			ActionCount = 0;
			_dataService = null;
            _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_ADD;
        }

        /// <summary>
        /// Uses a throwaway engine to initialize the PhoneBook store directly and disposes it at
        /// once; no field of this instance changes, so Init is still needed afterwards.
        /// </summary>
        public void InitPrivacyLockOnly(IDeviceConnection connection)
        {
            CoreDataEngine dataService = new CoreDataEngine();
            dataService.IsInitDataEngine("PhoneBook", connection, tagDATASTORE.DATASTORE_DIRECT, WIN32Message.NPS_MAINLIST_LOADING);
            dataService.Dispose();
        }

        public bool Init(IDeviceConnection connection)
        {
            try
            {
                // The engine and its EndSync subscription are created only once; a repeated Init
                // reuses them and rebinds the connection.
                if (_dataService == null)
                {
                    _dataService = new CoreDataEngine();

                    _dataService.EndSync += (_dataService_EndSync);
                }

                _connection = connection;

                // An initialization failure is turned into an exception so the catch below logs it
                // and Init returns false.
                if (_dataService.IsInitDataEngine("PRIVACY_LOCK", connection, tagDATASTORE.DATASTORE_EXCHANGE, WIN32Message.NPS_COMNCTRL_CHANGE_STATE) == false)
                {
                    throw new Exception("Fail to Initialize PRIVACY_LOCK dataengine");
                }

                // In SERVICEATS mode the engine is also sent a POWERON custom action before the
                // callback is attached.
                if (_connection != null && _connection.ConnectionMode == ConnectionMode.DEVICE_MODE_SERVICEATS)
                {
                    tagACTION act = new tagACTION()
                    {
                        actionFlag = tagACTIONFLAG.ACTIONFLAG_CUSTOM_DATAONLY,
                        dataStore = tagDATASTORE.DATASTORE_EXCHANGE,
                        dataType = tagDATATYPE.DATATYPE_POWERON,
                        luid = 0,
                        @params = new object()
                    }; 
                    _dataService.Do(act);
                }
                // DeInit removes this subscription before it disposes the engine.
                _dataService.PrivacyLockCallBack += _dataService_PrivacyLockCallBack;

                if (_dataItems == null)
                {
                    _dataItems = new List<IDataItem>();
                }
            }
            catch (Exception e)
            {
                // Any failure, including one from the engine or from the POWERON action, is logged
                // with its stack trace and reported as false rather than thrown.
                Log(e.Message + e.StackTrace);
                return false;
            }

            return true;
        } 

        public void DeInit()
        {
            if (_dataService != null)
            {
                // Detaches the handler before Dispose; unlike Dispose below, DeInit leaves no
                // subscription on the engine.
                _dataService.PrivacyLockCallBack -= _dataService_PrivacyLockCallBack;
                _dataService.Dispose();
                _dataService = null;
            }
        }

        public bool CancelAction(ulong actionID)
        {
            // Takes an ID returned by a request method, and needs the engine that Init creates and
            // that DeInit and Dispose set back to null.
            return _dataService.IsCancelAction(actionID);
        }

        #region DeviceDataService Callback

        void _dataService_EndSync(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Routes engine notifications to ResultOfSync. An UNLOCK action with response 0 reports
        /// true, an ADD action with response 0 reports false, and any other action reports false
        /// only when isOverflown and poped are both -1. A nonzero response on UNLOCK or ADD calls
        /// nothing.
        /// </summary>
        void _dataService_PrivacyLockCallBack(object sender, RoutedEventArgs e)
        {
            try
            {
                // The RoutedEventArgs must be a DataServiceMessageArgs; any other type throws into
                // the catch below.
                DataServiceMessageArgs arg = (DataServiceMessageArgs)e;

                Trace.WriteLine(string.Format("[PrivacyLock] current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))", _currentActionFlag, arg.action.actionFlag, arg.poped, arg.isOverflown, arg.action.response));

                if (arg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_UNLOCK)
                {
                    if (arg.action.response == 0 && ResultOfSync != null)
                        ResultOfSync(true);
                }
                else if (arg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_ADD)
                {
                    if (arg.action.response == 0 && ResultOfSync != null)
                        ResultOfSync(false);
                }
                else
                {
                    if (arg.isOverflown ==-1 && arg.poped == -1)
                    {
                        if (ResultOfSync != null)
                            ResultOfSync(false);
                    }
                }
            }
            catch (Exception exp)
            {
                string msg = exp.Message.ToString();
                // A failure while handling the notification resets ActionCount to 0 and reports
                // false to the current handler.
                this.ActionCount = 0;
                ResultOfSync(false);
            }
        }
        #endregion

        private LockResponseInfo CheckPassword(string password)
        {
            LockResponseInfo ret = LockResponseInfo.UNLOCKCODE_NONE;
            

            // The connection performs the check; only the DU composite path of ConfirmPrivacyLock
            // calls this.
            ret = _connection.CheckPassword(password);

            return ret;
        }

        #region DataServices

        public ulong GetPrivacyLock(ActionResultHandler resultOfSync)
        {
        	ActionCount++;			

            // Each request is a custom action on the exchange store, and the command string
            // assigned to @params below replaces the placeholder object.
            tagACTION act = new tagACTION()
            {
                actionFlag = tagACTIONFLAG.ACTIONFLAG_CUSTOM_DATAONLY,
                dataStore = tagDATASTORE.DATASTORE_EXCHANGE,
                dataType = tagDATATYPE.DATATYPE_HARD,
                luid = 0,
                @params = new object()
            };

            act.@params = "PRIVACY_GETLOCK";
            ResultOfSync = resultOfSync;
            return _dataService.Do(act);
        }

        public ulong GetCertKey(ActionResultHandler resultOfSync)
        {
            ActionCount++;

            tagACTION act = new tagACTION()
            {
                actionFlag = tagACTIONFLAG.ACTIONFLAG_CUSTOM_DATAONLY,
                dataStore = tagDATASTORE.DATASTORE_EXCHANGE,
                dataType = tagDATATYPE.DATATYPE_HARD,
                luid = 0,
                @params = new object()
            };

            act.@params = "GET_CERT_KEY";
            ResultOfSync = resultOfSync;
            return _dataService.Do(act);
        }

        /// <summary>
        /// Unlike the other requests it targets the WIN8 misc-function store and does not set
        /// ResultOfSync, so any result the callback reports goes to the handler an earlier request
        /// stored.
        /// </summary>
        public ulong EnableDrive()
        {
            ActionCount++;

            tagACTION act = new tagACTION()
            {
                actionFlag = tagACTIONFLAG.ACTIONFLAG_CUSTOM_ENABLE_DRIVE,
                dataStore = tagDATASTORE.DATASTORE_WIN8_MISC_FUNCTION,
                dataType = tagDATATYPE.DATATYPE_HARD,
                luid = 0,
                @params = new object()
            };

            act.@params = "GET_CERT_KEY";
            return _dataService.Do(act);
        }

        public ulong ConfirmPrivacyLock(string lockCode, ActionResultHandler resultOfSync)
        {
            // The ?? "" keeps a missing DCAProgID from throwing, and upper-casing makes the DU
            // match case-insensitive.
            string type = (_connection.GetModelDBProperty("DCAProgID") ?? "").ToUpper();
            // DU composite devices are checked locally through the connection: the handler runs
            // before this method returns, 0 is returned in place of an engine action ID, and
            // ActionCount is left unchanged.
            if (type.Contains("DU") && _connection.Parent.IsCompositeDevice)
            {
                this.ResultOfSync = resultOfSync;
                LockResponseInfo ret = CheckPassword(lockCode);
                if (ret == LockResponseInfo.Success)
                    this.ResultOfSync(true);
                else
                    this.ResultOfSync(false);
                return 0;
            }
            else
            {
                ActionCount++;

                tagACTION act = new tagACTION()
                {
                    actionFlag = tagACTIONFLAG.ACTIONFLAG_CUSTOM_DATAONLY,
                    dataStore = tagDATASTORE.DATASTORE_EXCHANGE,
                    dataType = tagDATATYPE.DATATYPE_HARD,
                    luid = 0,
                    @params = new object()
                };

                // For example, lockCode "1234" is sent as PRIVACY_UNLOCK:1234.
                act.@params = string.Format("PRIVACY_UNLOCK:{0}", lockCode);
                ResultOfSync = resultOfSync;
                return _dataService.Do(act);
            }
        }

        public ulong ConfirmCertKey(string certkey, ActionResultHandler resultOfSync)
        {
            ActionCount++;

            tagACTION act = new tagACTION()
            {
                actionFlag = tagACTIONFLAG.ACTIONFLAG_CUSTOM_DATAONLY,
                dataStore = tagDATASTORE.DATASTORE_EXCHANGE,
                dataType = tagDATATYPE.DATATYPE_HARD,
                luid = 0,
                @params = new object()
            };

            // For example, certkey "ab12" is sent as CONFIRM_CERT_KEY:ab12.
            act.@params = string.Format("CONFIRM_CERT_KEY:{0}", certkey);
            ResultOfSync = resultOfSync;
            return _dataService.Do(act);
        }
        #endregion

        /// <summary>
        /// Maps a numeric UMSLockInfo value to one widget's locked state by testing that widget's
        /// bit. APPS_INSTALL, MUSIC_ALL, MEMO, SCHEDULE, TASK and any widget not listed here give
        /// false. Example: lockinfo 0x0044 locks APPS_DATA (0x0040) and PHOTO (0x0004) but not
        /// PHONEBOOK (0x0020).
        /// </summary>
        private bool CheckDULock(int lockinfo, PrivacyWidgetType widget)
        {
            bool result = false;
            if (widget == PrivacyWidgetType.APPS_DATA)
            {
                if ((lockinfo & 0x0040) > 0)
                {
                    result = true;                    
                }
            }
            else if (widget == PrivacyWidgetType.APPS_INSTALL)
            {
                result = false;
            }
            else if (widget == PrivacyWidgetType.APPS_SYNC)
            {
                if ((lockinfo & 0x0400) > 0)
                {
                    result = true;
                }
            }
            else if (widget == PrivacyWidgetType.MUSIC)
            {
                if ((lockinfo & 0x8000) > 0)
                {
                    result = true;
                }
            }
            else if (widget == PrivacyWidgetType.MUSIC_ALL)
            {
                result = false;
            }
            else if (widget == PrivacyWidgetType.PHOTO)
            {
                // PHOTO counts as locked when either of its two bits is set.
                if ((lockinfo & 0x0004)>0 || (lockinfo & 0x0008)>0)
                {
                    result = true;
                }
            }
            else if (widget == PrivacyWidgetType.PHONEBOOK)
            {
                if ((lockinfo & 0x0020)>0)
                {
                    result = true;
                }
            }
            else if (widget == PrivacyWidgetType.VIDEO)
            {
                if ((lockinfo & 0x00800000) > 0)
                {
                    result = true;
                }
            }
            else if (widget == PrivacyWidgetType.MEMO)
            {
                result = false;
            }
            else if (widget == PrivacyWidgetType.SCHEDULE)
			{
			    result = false;
			}
            else if (widget == PrivacyWidgetType.TASK)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Decides whether a password unlock applies, checked in this order: SERVICEATS mode or a
        /// locked parent connection gives false, DU models need a composite parent, and other
        /// models need a non-empty PRIVACY_LOCK device property.
        /// </summary>
        public bool IsPasswordAuthentification()
        {
            if (_connection != null && _connection.ConnectionMode == ConnectionMode.DEVICE_MODE_SERVICEATS)
            {
                return false; 
            }
            if (_connection.Parent.ConnectionLock == LockInfo.LockLocked)
            {
                return false;
            }
            string type = (_connection.GetModelDBProperty("DCAProgID") ?? "").ToUpper();
            if (type.Contains("DU"))
            {
                if (_connection.Parent.IsCompositeDevice)
                {
                    return true;
                }
                return false;
            }
            else
            {
                string strPrivacyLock = _connection.GetDeviceDBProperty("PRIVACY_LOCK");
                if (strPrivacyLock != "")
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Reports whether a widget is locked, and a locked parent connection locks every widget.
        /// DU models test bits of UMSLockInfo; other models read a comma list from PRIVACY_LOCK
        /// indexed by the widget's enum value. An empty property gives false.
        /// </summary>
        public bool CheckPrivacyLock(PrivacyWidgetType widget)
        {
            bool result = false;

            if(DeviceConnection.Parent.ConnectionLock == LockInfo.LockLocked)
            {
                result = true;
                return result;
            }
            string type = (_connection.GetModelDBProperty("DCAProgID") ?? "").ToUpper();
            if (type.Contains("DU"))
            {
                string strPrivacyLock = DeviceConnection.GetDeviceDBProperty("UMSLockInfo");
                if (strPrivacyLock != "")
                {
                    // A non-numeric UMSLockInfo makes int.Parse throw out of this method.
                    int lockinfo = int.Parse(strPrivacyLock);
                    result = CheckDULock(lockinfo, widget);
                }
            }
            else
            {
                string strPrivacyLock = DeviceConnection.GetDeviceDBProperty("PRIVACY_LOCK");
                
                if(strPrivacyLock != "")
                {
                    string[] lockedItemArray = strPrivacyLock.Split(new char[] { ',' });

                    int iWidget = (int)widget;

                    // Example: PRIVACY_LOCK "0,1,0" with a widget whose enum value is 1 selects
                    // "1", so the result is true. A value of 3 falls past the list and gives
                    // false, as does any entry other than "1".
                    if (iWidget >= 0 && lockedItemArray.Length > iWidget)
                    {
                        string locked = lockedItemArray[iWidget];

                        if (locked == "1")
                        {
                            result = true;
                        }
                        else if (locked == "0")
                        {
                            result = false;
                        }
                    }
                }
            }
            return result;
        }
        
        #region IDisposable Members

        /// <summary>
        /// Disposes the engine without detaching PrivacyLockCallBack, unlike DeInit; clearing the
        /// field makes a second call, or a call after DeInit, do nothing.
        /// </summary>
        public void Dispose()
        {
            if (_dataService != null)
            {
                _dataService.Dispose();
                _dataService = null;
            }
        }
        #endregion
    }
}
