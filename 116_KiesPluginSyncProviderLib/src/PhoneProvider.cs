using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Plugin.SyncProviderLib.SQLBuilder;
using Kies.Common.DeviceServiceLib;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using DeviceDataServiceLib;
using System.Security.Cryptography;
using CalleVex.Sync;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Abstract base for one datastore's provider. Derived classes supply the record hash functions
    /// and set _mirrorDBTableName, which TryInvalidateMetadata and FindLocalChangeDFastSync read.
    /// </summary>
    public abstract class PhoneProvider : GeneralProvider, IDisposable
    {
        /// <summary>
        /// Placeholder SUID for metadata items the device has not yet given a real SUID.
        /// TryInvalidateMetadata looks for this value to find items to resolve.
        /// </summary>
        protected const string UnknownUri = "--Unknown--";

        /// <summary>
        /// Set by CreateProvider to a Jet OLE DB 4.0 connection over the connection's .dat mirror
        /// file. It is shared by every OLE DB query in this class.
        /// </summary>
        protected string connectionString;

        /// <summary>
        /// Sentinel last-modified date exposed through getLastModifiedUnchange. It is a mutable
        /// static field, so a write changes it for every instance.
        /// </summary>
        public static DateTime LASTMODIFIEDTIME_UNCHANGE = new DateTime(1900, 1, 1, 6, 0, 0);
        /// <summary>
        /// Mirror table queried by TryInvalidateMetadata and FindLocalChangeDFastSync, and used by
        /// them as the MemDB table name. It is not assigned in this class.
        /// </summary>
        protected string _mirrorDBTableName;

        protected SQLBuilderBase _sqlBuilder;

        /// <summary>
        /// Result handler given to the constructor and kept for use by derived classes.
        /// </summary>
        protected ActionResultHandler _actionHandler;
        /// <summary>
        /// Action type of the session currently open in SendActionToPhoneImmediately. None means no
        /// session is open, so the next immediate send starts one.
        /// </summary>
        protected PhoneActionType _lastActionType = PhoneActionType.None;
        /// <summary>
        /// Session ID returned by the last StartSession in SendActionToPhoneImmediately.
        /// SendLastEndSessionAction later closes this session.
        /// </summary>
        protected ulong _lastSessionId;
        /// <summary>
        /// Second action-type slot, read only when group actions were sent immediately.
        /// SendLastEndSessionAction resets it to None.
        /// </summary>
        protected PhoneActionType _lastActionType2 = PhoneActionType.None;
        /// <summary>
        /// Session ID that SendActionToPhoneImmediately ends once after group sends.
        /// </summary>
        protected ulong _lastSessionId2;

        /// <summary>
        /// Outstanding-request count, static and therefore shared by every PhoneProvider in the
        /// process. Constructing any provider resets it to 0. Each insert, update or delete
        /// response decrements it. Failure, cancel and end responses zero it.
        /// </summary>
        protected static int _requestCount = 0;
        protected string _sCurrentAccount = string.Empty;

        /// <summary>
        /// Set when a cancel-fail response arrives. The response is only recorded here, and callers
        /// check this flag afterwards.
        /// </summary>
        public bool _bDeviceError = false;
        /// <summary>
        /// Set when a failed response maps to COMMON_SERVICE_CALL_CONFLICT.
        /// </summary>
        public bool _bCallError = false;

        /// <summary>
        /// Becomes true once a group item has been sent through
        /// SendActionToPhoneImmediately_forGroup. Nothing in this class sets it back to false.
        /// </summary>
        private bool _sendGroupSendAction = false;
        /// <summary>
        /// Makes sure the group session is ended at most once, on the first action-type change
        /// after group sends.
        /// </summary>
        private bool _sendGroupEndSession = false;

        /// <summary>
        /// True while no end-session reply is pending. The send methods clear it just before
        /// EndSession, and a RESET or cancel-fail response sets it again.
        /// </summary>
        public bool _bReceivedEndSession = true;

        /// <summary>
        /// True when the model property UseMemDB is "true". Consumers apply it only to the contact
        /// datastore.
        /// </summary>
        protected bool _bUseMemDB = false;
        /// <summary>
        /// True only for the calendar datastore when the model property UseMemDBEx is "true".
        /// </summary>
        protected bool _bUseMemDBEx = false;

        /// <summary>
        /// True only for the message datastore when the model property UseMessageMemDB is "true".
        /// </summary>
        protected bool _bUseMemDBMemo = false;

        /// <summary>
        /// Pending non-group actions. SendAction2Phone sorts them by type and clears the list after
        /// sending.
        /// </summary>
        public List<PhoneActionArgs> phoneActionBuffer = new List<PhoneActionArgs>();
        /// <summary>
        /// Pending group actions sent by SendCreatedList2Phone_Group, which does not clear this
        /// list.
        /// </summary>
        public List<PhoneActionArgs> phoneActionBuffer2nd = new List<PhoneActionArgs>();

        public int RequestCount
        {
            get { return _requestCount; }
        }

        public int TotalRequestCount
        {
            get;
            set;
        }
        public int _mAddGroupNum = 0;

        public int _mRealResponceNum = 0;

        public bool SupportDirectSendAction
        {
            get;
            set;
        }

        public bool USEMemDB
        {
            get { return _bUseMemDB; }
        }

        public bool USEMemDBEx
        {
            get { return _bUseMemDBEx; }
        }

        public bool USEMemDBMemo
        {
            get { return _bUseMemDBMemo; }
        }

        public string getConnectionString
        {
            get { return connectionString; }
        }

        public string getCurrentAccount
        {
            get { return _sCurrentAccount; }
        }

        public bool getSupportTwoPhoneMode
        {
            get { return _bIsTwoPhoneModeService; }
        }

        public string getCurrentTwoPhoneMode
        {
            get { return _sCurrentTwoPhoneMode; }
        }

        public DateTime getLastModifiedUnchange
        {
            get { return LASTMODIFIEDTIME_UNCHANGE; }
        }

        public DeviceDataProvider getDataProvider
        {
            get { return _dataProvider; }
        }

        public string getUnknownUri
        {
            get { return UnknownUri; }
        }

        public MetadataStore getMetadataStore
        {
            get { return metadataStore; }
        }

        public SQLBuilderBase getSqlBuilder
        {
            get { return _sqlBuilder; }
        }

        /// <summary>
        /// These wrappers read and write counters kept in the base class.
        /// </summary>
        public int getsetPhonePrevItemCount
        {
            get { return PhonePrevItemCount; }
            set { PhonePrevItemCount = value; }
        }

        public int getsetPhoneRealAddedCount
        {
            get { return PhoneRealAddedCount; }
            set { PhoneRealAddedCount = value; }
        }

        public int getsetPhoneMaxItemCount
        {
            get { return PhoneMaxItemCount; }
            set { PhoneMaxItemCount = value; }
        }

        /// <summary>
        /// The setter writes the static counter, so it affects every provider instance at once.
        /// </summary>
        public int getsetRequestCount
        {
            get { return _requestCount; }
            set { _requestCount = value; }
        }

        /// <summary>
        /// Derived classes build a change-detection string from one mirror row.
        /// TryInvalidateMetadata stores it as the item hash when no last-modification time is
        /// available.
        /// </summary>
        public abstract string GetHashString(OleDbDataReader myReader);
        /// <summary>
        /// Gives the hash fragment for one recurrence-exception row. TryInvalidateMetadata appends
        /// it to the master item's hash.
        /// </summary>
        public abstract string GetExceptionHashString(OleDbDataReader myReader);

        /// <summary>
        /// MemDB-record overloads of the same two hash functions, used when the mirror is held in
        /// memory.
        /// </summary>
        public abstract string GetHashString(MemDBRecord myReader);
        public abstract string GetExceptionHashString(MemDBRecord myReader);

        protected Dictionary<object, List<object>> _exDateList;

        /// <summary>
        /// MemDB table loaded lazily by GetCurrentItems, TryInvalidateMetadata and
        /// FindLocalChangeDFastSync. Each loads it only while it is null, so the first table loaded
        /// stays cached whatever table name later callers pass.
        /// </summary>
        protected MemDBTable _table = null;

        /// <summary>
        /// Lets the base class set up the stores and connection, then runs the shared setup in
        /// CreateProvider.
        /// </summary>
        public PhoneProvider(
            SYNC_DATASTORE datastore,
            Guid replicaId,
            string folderPath,
            string knowledgeFilePath,
            string metadataFilePath,
            string tickCountFilePath,
            IDeviceConnection connection,
            ActionResultHandler actionHandler,
            string sAccount)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
            CreateProvider(
                datastore,
                replicaId,
                folderPath,
                knowledgeFilePath,
                metadataFilePath,
                tickCountFilePath,
                connection,
                actionHandler,
                sAccount);
        }

        /// <summary>
        /// Same as the constructor above, but also passes a sync direction to the base class.
        /// </summary>
        public PhoneProvider(
            SYNC_DATASTORE datastore,
            Guid replicaId,
            string folderPath,
            string knowledgeFilePath,
            string metadataFilePath,
            string tickCountFilePath,
            IDeviceConnection connection,
            ActionResultHandler actionHandler,
            string sAccount,
            int SyncDirection
            )
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection, SyncDirection)
        {
            CreateProvider(
                datastore,
                replicaId,
                folderPath,
                knowledgeFilePath,
                metadataFilePath,
                tickCountFilePath,
                connection,
                actionHandler,
                sAccount);
        }

        /// <summary>
        /// Shared constructor body. It resets the static request count, builds the connection
        /// string, checks that the base class produced a device connection and profile, and reads
        /// the in-memory-table flags from the model properties. The null checks read the base
        /// fields _deviceConnection and _deviceProfile, not the connection parameter.
        /// </summary>
        private void CreateProvider(
            SYNC_DATASTORE datastore,
            Guid replicaId,
            string folderPath,
            string knowledgeFilePath,
            string metadataFilePath,
            string tickCountFilePath,
            IDeviceConnection connection,
            ActionResultHandler actionHandler,
            string sAccount)
        {
            // This is static, so creating any provider discards the count of every other live
            // provider.
            _requestCount = 0;
            // The connection ID is zero-padded to eight digits, so ID 42 gives "00000042.dat"
            // under the app data path.
            string dbPath = string.Format(PimsEnvironment._appDataPath + "\\{0:D8}.dat", ((IDeviceConnectionInfo)connection).DeviceConnectionID);
            connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + dbPath;

            this._actionHandler = actionHandler;
            _sCurrentAccount = sAccount;
            if (_deviceConnection == null)
            {
                SetLastProcessMethodInfo("Device Connection is NULL");
                throw new CustomPhoneException("Device Connection is NULL!");
            }

            if (_deviceProfile == null)
            {
                SetLastProcessMethodInfo("Device Profile is NULL");
                throw new CustomPhoneException("Device Profile is NULL!");
            }

            // Only the exact string "true" enables the flag. Any other value, or a missing one,
            // leaves it false.
            if (((IDeviceConnectionInfo)_deviceConnection).Parent.GetModelDBProperty("UseMemDB") == "true")
            {
                _bUseMemDB = true;
            }
            else
            {
                _bUseMemDB = false;
            }

            if (((IDeviceConnectionInfo)_deviceConnection).Parent.GetModelDBProperty("UseMemDBEx") == "true" && _eSyncDatastore == SYNC_DATASTORE.CALENDAR)
            {
                _bUseMemDBEx = true;
            }
            else
            {
                _bUseMemDBEx = false;
            }

            if (((IDeviceConnectionInfo)_deviceConnection).Parent.GetModelDBProperty("UseMessageMemDB") == "true" && _eSyncDatastore == SYNC_DATASTORE.MESSAGE)
            {
                _bUseMemDBMemo = true;
            }
            else
            {
                _bUseMemDBMemo = false;
            }           
        }

        /// <summary>
        /// Counts mirror records held in memory that match the current sync scope. Records are
        /// skipped when their account differs, their two-phone mode differs (not checked for
        /// messages), they carry a history change type other than "0", or their memo type is not 0,
        /// 1 or 5. It returns 0 when the table or its first record is missing. The table is looked
        /// up by name on every call, not taken from _table.
        /// </summary>
        public int GetLocalItemCountAtMemDB(string sDBTableName)
        {
            SetLastProcessMethodInfo("Begin : GetLocalItemCountAtMemDB");

            MemDBTable MDB = _dataProvider.GetMemDBTable(sDBTableName);

            if (MDB == null)
            {
                return 0;
            }

            MemDBRecord MR = MDB.LoadFirstRecord();

            if (MR == null)
            {
                return 0;
            }

            int localItemCount = 0;

            while (MR != null)
            {
                // An empty account means records from all accounts are counted.
                if (!string.IsNullOrEmpty(_sCurrentAccount))
                {
                    // The record's value is compared untrimmed against the trimmed account string.
                    if (MR.GetField("SYNCACCOUNT").ToString() != _sCurrentAccount.Trim())
                    {
                        // account가 다른 경우.
                        MR = MDB.LoadNextRecord();
                        continue;
                    }
                }

                if (_bIsTwoPhoneModeService)
                {
                    if (_eSyncDatastore == SYNC_DATASTORE.MESSAGE)
                    {
                    }
                    else
                    {
                        // A null _sCurrentTwoPhoneMode never equals a record's string value, so in
                        // that case every record is skipped.
                        if (MR.GetField("TWOPHONE_MODE").ToString() != _sCurrentTwoPhoneMode)
                        {
                            // twophone mode가 다른 경우
                            MR = MDB.LoadNextRecord();
                            continue;
                        }
                    }
                }

                // History filtering applies to every table except PB_GROUP, and only after the
                // first history sync. For example, a record whose SYNC_MODIFIED_TYPE is "2" is not
                // counted.
                if (sDBTableName != "PB_GROUP" && SupportSyncHistory && !IsFirstSyncHistory)
                {
                    if (MR.GetField("SYNC_MODIFIED_TYPE") != null
                        && MR.GetField("SYNC_MODIFIED_TYPE").ToString() != "0")
                    {
                        // history Sync이고 초기 싱크가 아닐경우.
                        MR = MDB.LoadNextRecord();
                        continue;
                    }
                }

                // This filter applies only when message memos are not held in memory and text
                // memos are not managed together.
                if (!USEMemDBMemo && _eSyncDatastore == SYNC_DATASTORE.MESSAGE && !ManageTextMemoIntegrated)
                {
                    if (MR.GetField("MEMOTYPE").ToString() != "0"
                        && MR.GetField("MEMOTYPE").ToString() != "1"
                        && MR.GetField("MEMOTYPE").ToString() != "5")
                    {
                        // memotype이 text, spr, vmemo가 아닐경우
                        MR = MDB.LoadNextRecord();
                        continue;
                    }
                }

                // The cursor advances before the counter increments, so the loop ends as soon as
                // LoadNextRecord returns null.
                MR = MDB.LoadNextRecord();
                localItemCount++;

            }

            SetLastProcessMethodInfo("End : GetLocalItemCountAtMemDB");

            return localItemCount;
        }

        /// <summary>
        /// The finalizer only logs the shared request count. It releases nothing.
        /// </summary>
        ~PhoneProvider()
        {
            DebugPrint(string.Format("Destructor : RequestCount = {0}", RequestCount), SYNC_TYPE.common);
        }

        /// <summary>
        /// Device callback for normal actions. A single if/else chain decides the branch: COUNT is
        /// logged, insert, update and delete decrement the count, a failed CANCEL_FAIL resets
        /// everything, and any other flag reaches the end handling only when isEnd is set or the
        /// count has dropped to zero. After the chain, the added, updated and deleted tallies are
        /// raised by flag alone.
        /// </summary>
        protected void OnDeviceResponse(bool isEnd)
        {
            DebugPrint(string.Format("START : OnDeviceResponse(bool isEnd) : isEnd : {0}, _bReceivedEndSession:{1}, actionFlag:{2}, _requestCount:{3}",
                isEnd.ToString(), _bReceivedEndSession.ToString(), (_dataProvider != null ? _dataProvider.LastActionResponse.actionFlag.ToString() : "DeviceDataProvider is null"), _requestCount), 
                SYNC_TYPE.common);

            SetLastProcessMethodInfo("Begin : OnDeviceResponse");

            if (_enSyncType == SYNC_TYPE.Outlook_Schedule || _enSyncType == SYNC_TYPE.Outlook_Todo)
            {
                if (this.SupportGroup && this._dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_INSERT)
                    this._mRealResponceNum += 1;
            }
            if (_dataProvider == null)
            {
                return;
            }

            if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_COUNT)
            {
                DebugPrint("OnDeviceResponse : count to be loaed(" + _dataProvider.LastActionResponse.response.ToString() + ")", SYNC_TYPE.common);
            }
            else if (
                _dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_INSERT ||
                _dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_UPDATE ||
                _dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_DELETE)
            {
                // Insert, update and delete responses stop at this branch, so they never reach the
                // end handling below, even when isEnd is true.
                _requestCount--;
            }
            else if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_CANCEL_FAIL
                    && !_dataProvider.IsLastActionSuccessed)
            {
                // The device error code is translated through the calendar store's static helper,
                // whatever the datastore is.
                SerivceErrorReason errorCode = PimsDeviceDataStoreBase<Kies.Common.DeviceServiceLib.DeviceDataService.Data.CalendarItems>.GetServiceErrorCode(_dataProvider.GetLastErrorCode());

                // Incomplete work gets no extra flag. It still falls through to the shared reset
                // below.
                if (errorCode == SerivceErrorReason.COMMON_INCOMPLETED_WORK)
                {
                }
                else if (errorCode == SerivceErrorReason.COMMON_SERVICE_CALL_CONFLICT)
                {
                    _bCallError = true;
                }

                // A failed cancel ends the session on this side. The count is zeroed, the sync
                // status is set to ended and the end-session wait is released.
                _requestCount = 0;
                _dataProvider.SetSyncStatusEnd();
                _bReceivedEndSession = true;

                // 응답을 확인 후 에러 처리 하므로 여기서 처리 한다.
                _bDeviceError = true;
                DebugPrint("Received Phone Action Fail response", SYNC_TYPE.common);
            }
            else if (isEnd || _requestCount <= 0)
            {
                // A RESET response keeps the current count. Every other flag that ends the session
                // zeroes it.
                if (_dataProvider.LastActionResponse.actionFlag != tagACTIONFLAG.ACTIONFLAG_RESET)
                {
                    _requestCount = 0;
                }
                _dataProvider.SetSyncStatusEnd();

                // A RESET is the reply that releases a pending end-session wait.
                if (_bReceivedEndSession == false && _dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_RESET)
                {
                    _bReceivedEndSession = true;
                }

                if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_CANCEL_FAIL
                    && !_dataProvider.IsLastActionSuccessed)
                {
                    _bReceivedEndSession = true;
                }
            }

            DebugPrint("ActionFlag : " + _dataProvider.LastActionResponse.actionFlag.ToString(), SYNC_TYPE.common);

            // The tallies are raised by flag alone, without checking IsLastActionSuccessed.
            if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_INSERT)
            {
                AddedCount++;
            }
            else if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_UPDATE)
            {
                UpdatedCount++;
            }

            else if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_DELETE)
            {
                DeletedCount++;
            }

            SetLastProcessMethodInfo("End : OnDeviceResponse");
        }

        /// <summary>
        /// Callback for recurrence-exception sends. Unlike OnDeviceResponse, it never decrements
        /// the count for insert, update or delete and never calls SetSyncStatusEnd. On a failed
        /// cancel it zeroes the count and sets _bDeviceError but leaves _bReceivedEndSession
        /// unchanged.
        /// </summary>
        protected void OnDeviceResponseForRecurException(bool isEnd)
        {
            DebugPrint(string.Format("START : OnDeviceResponseForRecurException(bool isEnd) : isEnd : {0}, _bReceivedEndSession:{1}, actionFlag:{2}, _requestCount:{3}",
                isEnd.ToString(), _bReceivedEndSession.ToString(), (_dataProvider != null ? _dataProvider.LastActionResponse.actionFlag.ToString() : "DeviceDataProvider is null"), _requestCount),
                SYNC_TYPE.common);

            SetLastProcessMethodInfo("Begin : OnDeviceResponseForRecurException");

            if (_dataProvider == null)
            {
                return;
            }

            if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_CANCEL_FAIL
                    && !_dataProvider.IsLastActionSuccessed)
            {
                _requestCount = 0;

                // 응답을 확인 후 에러 처리 하므로 여기서 처리 한다.
                _bDeviceError = true;
                DebugPrint("Received Phone Action Fail response", SYNC_TYPE.common);
            }
            else if (isEnd || _requestCount <= 0)
            {
                if (_bReceivedEndSession == false && _dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_RESET)
                {
                    _bReceivedEndSession = true;
                }

                if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_CANCEL_FAIL
                    && !_dataProvider.IsLastActionSuccessed)
                {
                    _bReceivedEndSession = true;
                }
            }

            DebugPrint("ActionFlag : " + _dataProvider.LastActionResponse.actionFlag.ToString(), SYNC_TYPE.common);

            if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_INSERT)
            {
                AddedCount++;
            }
            else if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_UPDATE)
            {
                UpdatedCount++;
            }

            else if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_DELETE)
            {
                DeletedCount++;
            }

            SetLastProcessMethodInfo("End : OnDeviceResponseForRecurException");
        }

        /// <summary>
        /// Counts mirror rows in scope with a Jet COUNT query. The WHERE clause is built step by
        /// step from the account, two-phone mode, history and memo-type conditions. OLE DB
        /// parameters are positional "?" markers, so values must be added in the same order as
        /// their clauses: account first, then two-phone mode. Any exception is logged and the
        /// method returns 0.
        /// </summary>
        public int GetLocalItemCount(string sDBTableName)
        {
            SetLastProcessMethodInfo("Begin : GetLocalItemCount");

            int localItemCount = 0;

            try
            {
                using (OleDbConnection connectMirror = new OleDbConnection(connectionString))
                {
                    // For example, with an account and two-phone mode set on table T, the query
                    // becomes "SELECT COUNT(0) AS ITEMCOUNT FROM T WHERE SYNCACCOUNT=? AND
                    // TWOPHONE_MODE = ?".
                    string sqlMirrorSelect = string.Format("SELECT COUNT(0) AS ITEMCOUNT FROM {0}", sDBTableName);

                    if (!string.IsNullOrEmpty(_sCurrentAccount))
                    {
                        sqlMirrorSelect += " WHERE SYNCACCOUNT=?";
                    }

                    DebugPrint(_bIsTwoPhoneModeService.ToString(), SYNC_TYPE.common);
                    if (_bIsTwoPhoneModeService)
                    {
                        // MEMOS is left out of the two-phone filter. The parameter added below
                        // uses the same condition so the markers and values stay paired.
                        if (sDBTableName != "MEMOS")
                        {
                            if (sqlMirrorSelect.Contains("WHERE"))
                            {
                                sqlMirrorSelect += string.Format(" AND ");
                            }
                            else
                            {
                                sqlMirrorSelect += string.Format(" WHERE ");
                            }
                            sqlMirrorSelect += "TWOPHONE_MODE = ?";
                        }
                    }

                    if (SupportSyncHistory && !IsFirstSyncHistory)
                    {
                        // CALENDAR_GROUP is left out of the history filter. The value 0 is written
                        // into the SQL as a literal, so it needs no parameter.
                        if (sDBTableName != "CALENDAR_GROUP")
                        {
                            if (sqlMirrorSelect.Contains("WHERE"))
                            {
                                sqlMirrorSelect += string.Format(" AND ");
                            }
                            else
                            {
                                sqlMirrorSelect += string.Format(" WHERE ");
                            }

                            sqlMirrorSelect += string.Format("SYNC_MODIFIED_TYPE = {0}", 0);
                        }
                    }

                    // This single-row probe is used only to read the table's column names. It
                    // decides whether a MEMOTYPE condition can be added.
                    string sqlMirrorSelect_one = string.Format("SELECT TOP 1 * FROM {0}", sDBTableName);

                    OleDbCommand cmdMirrorSelect_one = new OleDbCommand(sqlMirrorSelect_one, connectMirror);

                    // memotype에 condition이 있을 경우 condition을 만족한 record만 count하도록 변경 / wm memodb는 spr data까지 들고 있어서 Kies Backup 기능 보장 위해

                    connectMirror.Open();
                    OleDbDataReader dr = cmdMirrorSelect_one.ExecuteReader();

                     // MEMOS without integrated text memos counts type 0 only. Any other table
                     // that has a MEMOTYPE column counts types 0, 1 and 5.
                     if (sDBTableName == "MEMOS" && !ManageTextMemoIntegrated)
                    {
                        for (int i = 0; i < dr.FieldCount; i++)
                        {
                            if (dr.GetName(i) == "MEMOTYPE")
                            {
                                if (sqlMirrorSelect.Contains("WHERE"))
                                {
                                    sqlMirrorSelect += string.Format(" AND ");
                                }
                                else
                                {
                                    sqlMirrorSelect += string.Format(" WHERE ");
                                }
                                sqlMirrorSelect += string.Format("MEMOTYPE IN (0)");
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < dr.FieldCount; i++)
                        {
                            if (dr.GetName(i) == "MEMOTYPE")
                            {
                                if (sqlMirrorSelect.Contains("WHERE"))
                                {
                                    sqlMirrorSelect += string.Format(" AND ");
                                }
                                else
                                {
                                    sqlMirrorSelect += string.Format(" WHERE ");
                                }
                                sqlMirrorSelect += string.Format("MEMOTYPE IN (0,1,5)");
                            }
                        }
                    }

                    DebugPrint("GetLocalItemCount_SQL : " + sqlMirrorSelect, SYNC_TYPE.common);

                    OleDbCommand cmdMirrorSelect = new OleDbCommand(sqlMirrorSelect, connectMirror);

                    if (!string.IsNullOrEmpty(_sCurrentAccount))
                    {
                        cmdMirrorSelect.Parameters.AddWithValue("@SYNCACCOUNT", _sCurrentAccount.Trim());
                    }

                    if (_bIsTwoPhoneModeService && sDBTableName != "MEMOS")
                    {
                        // A null two-phone mode is bound as an empty string, so the marker always
                        // gets a value.
                        cmdMirrorSelect.Parameters.AddWithValue("@TWOPHONE_MODE", _sCurrentTwoPhoneMode ?? string.Empty);
                    }

                    OleDbDataReader reader = cmdMirrorSelect.ExecuteReader();

                    while (reader.Read())
                    {
                        int count = 0;
                        // Only the first row that parses is used. If no row parses, the count
                        // stays 0.
                        if (int.TryParse(reader["ITEMCOUNT"].ToString(), out count))
                        {
                            localItemCount = count;
                            break;
                        }
                    }
                    reader.Close();
                }

            }
            catch (Exception ex)
            {
                DebugPrint(ex.ToString(), SYNC_TYPE.common);
            }

            SetLastProcessMethodInfo("End : GetLocalItemCount");

            return localItemCount;
        }

        /// <summary>
        /// Appends the SUIDs of the current mirror items to lstTemp without clearing it first. It
        /// reads the cached MemDB table when the datastore's in-memory flag applies, and otherwise
        /// runs a filtered OLE DB SELECT. For calendars that support recurrence exceptions, rows
        /// with EXTYPE "1" or "2" are skipped, so only master items are listed.
        /// </summary>
        protected void GetCurrentItems(DeviceDataProvider dataProvider, string sDBTableName, ref List<string> lstTemp)
        {
            SetLastProcessMethodInfo("Begin : GetCurrentItems");

            if (this.USEMemDB && this._eSyncDatastore == SYNC_DATASTORE.CONTACT)
            {
                if (this._table == null)
                    this._table = _dataProvider.GetMemDBTable(sDBTableName);
            }
            else if (this.USEMemDBEx &&
                (_eSyncDatastore == SYNC_DATASTORE.CALENDAR ||
                _eSyncDatastore == SYNC_DATASTORE.TODO))
            {
                if (this._table == null)
                    this._table = _dataProvider.GetMemDBTable(sDBTableName);
            }
            else if(this.USEMemDBMemo)
            {
                if(_eSyncDatastore == SYNC_DATASTORE.MESSAGE)
                {
                    if (this._table == null)
                        this._table = _dataProvider.GetMemDBTable(sDBTableName);
                }
            }

            // _table may have been loaded by an earlier call under different flags. Once it is
            // set, this path is always taken.
            if (this._table != null)
            {
                MemDBRecord memR = this._table.LoadFirstRecord();
                if (memR != null)
                {
                    while (memR != null)
                    {
                        // In-memory records with no SUID field are skipped, not added as empty
                        // entries.
                        if (memR.GetField("SUID") != null)
                        {
                            if (_eSyncDatastore == SYNC_DATASTORE.CALENDAR && SupportRecurrenceException && memR.GetField("EXTYPE") != null)
                            {
                                if (memR.GetField("EXTYPE").ToString() == "1" || memR.GetField("EXTYPE").ToString() == "2")
                                {
                                    memR = this._table.LoadNextRecord();
                                    continue;
                                }
                            }

                            lstTemp.Add(memR.GetField("SUID").ToString());
                        }

                        memR = this._table.LoadNextRecord();
                    }
                }
            }
            else
            {
                using (OleDbConnection connectPhone = new OleDbConnection(this.connectionString))
                {
                    string sqlPhoneSelect = string.Format("SELECT * FROM {0}", sDBTableName);

                    if (!string.IsNullOrEmpty(_sCurrentAccount))
                    {
                        // The parameters below follow the same order as these clauses, account
                        // then two-phone mode, because the markers are positional.
                        sqlPhoneSelect += " WHERE SYNCACCOUNT = ?";
                    }

                    if (this._bIsTwoPhoneModeService)
                    {
                        if (sqlPhoneSelect.Contains("WHERE"))
                        {
                            sqlPhoneSelect += " AND TWOPHONE_MODE = ?";
                        }
                        else
                        {
                            sqlPhoneSelect += " WHERE TWOPHONE_MODE = ?";
                        }
                    }

                    OleDbCommand cmdPhoneSelect = new OleDbCommand(sqlPhoneSelect, connectPhone);

                    if (!string.IsNullOrEmpty(_sCurrentAccount))
                    {
                        cmdPhoneSelect.Parameters.AddWithValue("@SYNCACCOUNT", _sCurrentAccount.Trim());
                    }

                    if (this._bIsTwoPhoneModeService)
                    {
                        cmdPhoneSelect.Parameters.AddWithValue("@TWOPHONE_MODE", this._sCurrentTwoPhoneMode ?? string.Empty);
                    }

                    connectPhone.Open();
                    OleDbDataReader reader = cmdPhoneSelect.ExecuteReader();

                    while (reader.Read())
                    {
                        if (_eSyncDatastore == SYNC_DATASTORE.CALENDAR && SupportRecurrenceException)
                        {
                            if (reader["EXTYPE"].ToString() == "1" || reader["EXTYPE"].ToString() == "2")
                            {
                                continue;
                            }
                        }

                        lstTemp.Add(reader["SUID"].ToString());
                    }
                    reader.Close();
                }
            }

            SetLastProcessMethodInfo("End : GetCurrentItems");
        }

        /// <summary>
        /// Returns the MD5 digest of the UTF-8 bytes of Value as lowercase hex. The 16 digest bytes
        /// give 32 characters, and a byte 0x0A becomes "0a". When the ViewHashString registry value
        /// under RegistryManager.Root is nonzero, the input is logged first. A missing value falls
        /// back to 0.
        /// </summary>
        protected string HashString(string Value)
        {
            string Root = RegistryManager.Root;
            int viewHashValue = (int)(Microsoft.Win32.Registry.GetValue(Root, "ViewHashString", 0) ?? 0);

            if (viewHashValue != 0)
                DebugPrint(Value, SYNC_TYPE.common);

            // Create a new instance of the MD5CryptoServiceProvider object.
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = System.Text.Encoding.UTF8.GetBytes(Value);
            data = md5Hasher.ComputeHash(data);

            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2").ToLowerInvariant());
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Repeats TryInvalidateMetadata until it returns true. It tries once, then retries with a
        /// 50 ms pause before each retry, and stops after the retry made when i reaches 101. That
        /// is at most 102 attempts and about 5 seconds of sleep. Giving up is silent: the caller
        /// gets no result, and any unsaved changes stay only in memory.
        /// </summary>
        protected void InvalidateMetadata()
        {
            int i = 0;
            bool a = TryInvalidateMetadata();
            while (!a)
            {
                System.Threading.Thread.Sleep(50);
                i++;
                a = TryInvalidateMetadata();
                if (i > 100)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Gives device IDs to metadata items created during this sync. Each pending item is looked
        /// up by InsertID, its SUID is copied, and a last-modification time or hash is stored. It
        /// returns false when a mirror query cannot run or a row has no SUID yet, which tells
        /// InvalidateMetadata to retry. Items resolved before such a failure keep their new SUID in
        /// memory, so a retry no longer picks them up.
        /// </summary>
        protected bool TryInvalidateMetadata()
        {
            SetLastProcessMethodInfo("Begin : TryInvalidateMetadata");

            // For device-only contact syncs from Outlook, the metadata snapshot taken before the
            // sync is restored first. This is repeated on every retry.
            if (this._SyncDirection == SyncApplyDirection.APPLY_ONLY_DEVICE 
                && this._eSyncDatastore == SYNC_DATASTORE.CONTACT 
                && this._enSyncType == SYNC_TYPE.Outlook_Contact)
            {
                DebugPrint("SyncDirection is Outlook Side Only. MetaDataStore is restored to MetadataStore made before Sync.", SYNC_TYPE.Outlook_Contact);
                this.metadataStore.Data = this.tempMetaDataStoreForOneDirectionSync.Data;
            }

            string sqlMirrorSelect = _mirrorDBTableName;

            DebugPrint("InvalidateMetadata start", SYNC_TYPE.common);

            // Each in-memory flag loads the table only for its own datastore, and only if nothing
            // is cached yet.
            if (this.USEMemDB && this._eSyncDatastore == SYNC_DATASTORE.CONTACT && this._table == null)
            {
                this._table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            }

            if (this.USEMemDBEx && this._eSyncDatastore == SYNC_DATASTORE.CALENDAR && this._table == null)
            {
                this._table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            }

            if (this.USEMemDBMemo && this._eSyncDatastore == SYNC_DATASTORE.MESSAGE && this._table == null)
            {
                this._table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            }

            foreach (ItemMetadata itemMetadata in metadataStore.Data)
            {
                // The && binds tighter than ||. An item is pending when it still has the unknown
                // SUID and is not a tombstone, or when it is memo metadata still holding the
                // "TempHash" hash.
                if (itemMetadata.Suid == UnknownUri && !itemMetadata.IsTombstone || itemMetadata is ItemMemoMetadata && itemMetadata.Hash == "TempHash")
                {
                    // This branch requires USEMemDB. A table loaded only through UseMemDBEx or
                    // UseMessageMemDB still sends items to the OLE DB branch below.
                    if (USEMemDB && this._table != null && !(itemMetadata is ItemScheduleGroupMetadata))
                    {
                        uint recno = 0;
                        // A non-numeric InsertID skips the item without returning false.
                        if (uint.TryParse(itemMetadata.InsertID, out recno))
                        {
                            // Up to two passes, each polling the record up to 10 times at 100 ms
                            // until it has a SUID, for at most about 2 seconds per item. Both
                            // success branches break, so the second pass runs only when the first
                            // found no SUID.
                            for (int i = 0; i < 2; i++)
                            {
                                MemDBRecord memRc = null;
                                for (int time = 0; time < 10; time++)
                                {
                                    memRc = this._table.GetRecord(recno);

                                    if (memRc != null)
                                    {
                                        if (memRc.GetField("SUID") != null)
                                            break;
                                    }

                                    System.Threading.Thread.Sleep(100);
                                }

                                if (memRc != null && memRc.GetField("SUID") != null)
                                {
                                    itemMetadata.Suid = memRc.GetField("SUID").ToString();

                                    // A usable last-modification time is stored in place of a
                                    // hash. The hash is computed only when the field is missing or
                                    // empty.
                                    if (SupportLastModificationTime && memRc.GetField(LastModificationField) != null && !string.IsNullOrEmpty(memRc.GetField(LastModificationField).ToString()))
                                    {
                                        itemMetadata.LastWriteTimeUtc = (DateTime)memRc.GetField(LastModificationField);
                                        break;
                                    }
                                    else
                                    {
                                        itemMetadata.Hash = GetHashString(memRc);
                                        break;
                                    }
                                }
                                else
                                {
                                    DebugPrint("Suid is null from InvalidateMetadata", SYNC_TYPE.common);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Schedule and task groups are resolved from their own group tables. Only
                        // their SUID is filled in, with no timestamp or hash.
                        if (itemMetadata is ItemScheduleGroupMetadata)
                        {
                            using (OleDbConnection connectMirror = new OleDbConnection(connectionString))
                            {
                                // The continue leaves the using block, which disposes the
                                // connection before the next item.
                                if (string.IsNullOrEmpty(itemMetadata.InsertID))
                                    continue;

                                string sqlMirrorSelect1 = string.Empty;

                                if (itemMetadata is ItemTaskGroupMetadata)
                                {
                                    sqlMirrorSelect1 = string.Format("SELECT * FROM {0} where ID={1}", "TASK_GROUP", itemMetadata.InsertID);
                                }
                                else
                                {
                                    sqlMirrorSelect1 = string.Format("SELECT * FROM {0} where ID={1}", "CALENDAR_GROUP", itemMetadata.InsertID);
                                }

                                OleDbCommand cmdMirrorSelect1 = null;
                                OleDbDataReader drMirror1 = null;

                                try
                                {
                                    cmdMirrorSelect1 = new OleDbCommand(sqlMirrorSelect1, connectMirror);
                                    connectMirror.Open();
                                    drMirror1 = cmdMirrorSelect1.ExecuteReader();
                                }
                                catch
                                {
                                    // A failure to open or query returns false before
                                    // metadataStore.Save, so nothing from this attempt is written
                                    // to disk.
                                    return false;
                                }

                                // When no row has this ID, the item keeps its unknown SUID and the
                                // method still succeeds.
                                if (drMirror1.Read())
                                {
                                    if (string.IsNullOrEmpty(drMirror1["SUID"].ToString()))
                                    {
                                        drMirror1.Close();
                                        return false;
                                    }
                                    else
                                        itemMetadata.Suid = drMirror1["SUID"].ToString();
                                }
                            }
                        }
                        else
                        {
                            using (OleDbConnection mirrorConnection = new OleDbConnection(connectionString))
                            {
                                if (string.IsNullOrEmpty(itemMetadata.InsertID))
                                    continue;

                                // InsertID is written straight into the SQL text as the numeric
                                // row ID.
                                string sqlMirrorSelect1 = string.Format("SELECT * FROM {0} where ID={1}", sqlMirrorSelect, itemMetadata.InsertID);

                                OleDbCommand cmdMirrorSelect1 = null;
                                OleDbDataReader drMirror1 = null;

                                try
                                {
                                    cmdMirrorSelect1 = new OleDbCommand(sqlMirrorSelect1, mirrorConnection);
                                    mirrorConnection.Open();
                                    drMirror1 = cmdMirrorSelect1.ExecuteReader();
                                }
                                catch
                                {
                                    return false;
                                }


                                if (drMirror1.Read())
                                {
                                    if (string.IsNullOrEmpty(drMirror1["SUID"].ToString()))
                                    {
                                        drMirror1.Close();
                                        return false;
                                    }
                                    else
                                        itemMetadata.Suid = drMirror1["SUID"].ToString();

                                    if (SupportLastModificationTime && !string.IsNullOrEmpty(drMirror1[LastModificationField].ToString()))
                                    {
                                        itemMetadata.LastWriteTimeUtc = (DateTime)drMirror1[LastModificationField];
                                    }
                                    else
                                    {
                                        itemMetadata.Hash = GetHashString(drMirror1);

                                        // For recurring calendar items, the hash of every other
                                        // row sharing this UID is appended to the master's hash,
                                        // in the order the database returns them. A master hash
                                        // "A" with exceptions "B" and "C" becomes "ABC".
                                        if (_eSyncDatastore == SYNC_DATASTORE.CALENDAR && SupportRecurrenceException)
                                        {
                                            if (!string.IsNullOrEmpty(drMirror1["UID"].ToString()))
                                            {
                                                string sqlMirrorSelect_exception = "SELECT * FROM " + sqlMirrorSelect;

                                                if (!string.IsNullOrEmpty(_sCurrentAccount))
                                                {
                                                    sqlMirrorSelect_exception += " WHERE SYNCACCOUNT = ?";
                                                }

                                                if (sqlMirrorSelect_exception.Contains("WHERE"))
                                                {
                                                    // The current row's ID is excluded so the master is
                                                    // not hashed twice. The UID is bound as the last
                                                    // positional parameter, after the optional account.
                                                    sqlMirrorSelect_exception +=
                                                        string.Format(" AND NOT ID = {0} AND UID = ?",
                                                                      drMirror1["ID"].ToString());
                                                }
                                                else
                                                {
                                                    sqlMirrorSelect_exception +=
                                                        string.Format(" WHERE NOT ID = {0} AND UID = ?",
                                                                       drMirror1["ID"].ToString());
                                                }

                                                OleDbCommand cmdMirrorSelect_exception = new OleDbCommand(sqlMirrorSelect_exception, mirrorConnection);

                                                if (!string.IsNullOrEmpty(_sCurrentAccount))
                                                {
                                                    cmdMirrorSelect_exception.Parameters.AddWithValue("@SYNCACCOUNT", _sCurrentAccount.Trim());
                                                }

                                                cmdMirrorSelect_exception.Parameters.AddWithValue("@UID", drMirror1["UID"].ToString());

                                                OleDbDataReader drMirror_exception = cmdMirrorSelect_exception.ExecuteReader();

                                                while (drMirror_exception.Read())
                                                {
                                                    // A cancel stops appending, so the stored hash may
                                                    // cover only some of the exceptions.
                                                    if (this.IsSyncCancel)
                                                        break;

                                                    itemMetadata.Hash += GetExceptionHashString(drMirror_exception);
                                                }
                                            }
                                        }
                                    }
                                }

                                drMirror1.Close();
                            }
                        }
                    }

                }
            }

            DebugPrint("InvalidateMetadata middle", SYNC_TYPE.common);

            // The store is saved once, after all items. The method returns true even when some
            // items are still unresolved.
            metadataStore.Save();

            DebugPrint("InvalidateMetadata end", SYNC_TYPE.common);

            SetLastProcessMethodInfo("End : TryInvalidateMetadata");

            return true;
        }

        /// <summary>
        /// Maps a platform type to its template name. Any value not listed falls back to "WM".
        /// </summary>
        public string GetPhoneTemplateString(PlatformType type)
        {
            string ret = string.Empty;

            switch (type)
            {
                case PlatformType.DOMESTIC:
                    ret = "DOMESTIC";
                    break;
                case PlatformType.SYMBIAN:
                    ret = "SYMBIAN";
                    break;
                case PlatformType.WM:
                    ret = "WM";
                    break;
                default:
                    ret = "WM";
                    break;
            }

            return ret;
        }        

        /// <summary>
        /// Sends all inserts in one device session. StartSession takes flag 0 and the item count,
        /// each item is saved by ID, and the session is ended. An empty list opens no session.
        /// </summary>
        public void SendCreatedList2Phone(List<PhoneActionArgs> list, DeviceDataProvider dataProvider, ActionResultHandler actionResultHandler)
        {
            if (list.Count == 0)
            {
                return;
            }

            ulong sessionId = dataProvider.StartSession(0, (uint)list.Count, actionResultHandler);

            foreach (PhoneActionArgs args in list)
            {
                dataProvider.SaveItemInDevice(args.iID, actionResultHandler);
            }

            // Cleared before EndSession so that a reply arriving during or after the call can set
            // it back to true without being overwritten.
            _bReceivedEndSession = false;

            dataProvider.EndSession(sessionId, actionResultHandler);
        }

        /// <summary>
        /// Same pattern as SendCreatedList2Phone, using session flag 1 and UpdateItem for each
        /// item.
        /// </summary>
        public void SendUpdatedList2Phone(List<PhoneActionArgs> list, DeviceDataProvider dataProvider, ActionResultHandler actionResultHandler)
        {
            if (list.Count == 0)
            {
                return;
            }

            ulong sessionId = dataProvider.StartSession(1, (uint)list.Count, actionResultHandler);

            foreach (PhoneActionArgs args in list)
            {
                dataProvider.UpdateItem(args.iID, actionResultHandler);
            }

            _bReceivedEndSession = false;

            dataProvider.EndSession(sessionId, actionResultHandler);
        }

        /// <summary>
        /// Same pattern using session flag 2 and DeleteItem. Flags 0, 1 and 2 match the insert,
        /// update and delete mapping in SendActionToPhoneImmediately.
        /// </summary>
        public void SendDeletedList2Phone(List<PhoneActionArgs> list, DeviceDataProvider dataProvider, ActionResultHandler actionResultHandler)
        {
            if (list.Count == 0)
            {
                return;
            }

            ulong sessionId = dataProvider.StartSession(2, (uint)list.Count, actionResultHandler);

            foreach (PhoneActionArgs args in list)
            {
                dataProvider.DeleteItem(args.iID, actionResultHandler);
            }

            _bReceivedEndSession = false;

            dataProvider.EndSession(sessionId, actionResultHandler);
        }

        /// <summary>
        /// Sends recurrence-exception actions with the exception callback. Updates go in one
        /// session, then inserts in another. Delete actions in the buffer are ignored, and the
        /// caller's list is not cleared.
        /// </summary>
        public void SendAction2Phone_recurException(List<PhoneActionArgs> ExceptionphoneActionBuffer)
        {
            DebugPrint("SendAction2Phone_recurException stard !!", SYNC_TYPE.common);

            SetLastProcessMethodInfo("Begin : SendAction2Phone_recurException");

            if (ExceptionphoneActionBuffer.Count == 0)
            {
                return;
            }

            List<PhoneActionArgs> listUpdate = new List<PhoneActionArgs>();
            List<PhoneActionArgs> listCreate = new List<PhoneActionArgs>();

            foreach (PhoneActionArgs args in ExceptionphoneActionBuffer)
            {
                switch (args.actionType)
                {
                    case PhoneActionType.Insert:
                        listCreate.Add(args);
                        break;
                    case PhoneActionType.Update:
                        listUpdate.Add(args);
                        break;
                }
            }
            SendUpdatedList2Phone(listUpdate, _dataProvider, OnDeviceResponseForRecurException);

            SendCreatedList2Phone(listCreate, _dataProvider, OnDeviceResponseForRecurException);

            listUpdate.Clear();
            listCreate.Clear();

            SetLastProcessMethodInfo("End : SendAction2Phone_recurException");
        }

        /// <summary>
        /// Flushes the main action buffer. A cancel stops it before anything is sent. Contact
        /// groups are sent first when groups are supported, even if the main buffer turns out to be
        /// empty. The buffered actions are then split by type and sent as update, delete and insert
        /// sessions, and the buffer is cleared. The buffer must not have been set to null by
        /// ClearPhoneActionBuffer.
        /// </summary>
        public void SendAction2Phone()
        {
            if (this.IsSyncCancel)
                return;

            DebugPrint("SendAction2Phone stard !!", SYNC_TYPE.common);

            SetLastProcessMethodInfo("Begin : SendAction2Phone");

            if (this._eSyncDatastore == SYNC_DATASTORE.CONTACT && this.SupportGroup)
            {
                SendCreatedList2Phone_Group();
            }

            if (phoneActionBuffer.Count == 0)
            {
                return;
            }

            List<PhoneActionArgs> listUpdate = new List<PhoneActionArgs>();
            List<PhoneActionArgs> listCreate = new List<PhoneActionArgs>();
            List<PhoneActionArgs> listDelete = new List<PhoneActionArgs>();

            foreach (PhoneActionArgs args in phoneActionBuffer)
            {
                switch (args.actionType)
                {
                    case PhoneActionType.Insert:
                        listCreate.Add(args);
                        break;
                    case PhoneActionType.Update:
                        listUpdate.Add(args);
                        break;
                    case PhoneActionType.Delete:
                        listDelete.Add(args);
                        break;
                }
            }

            SendUpdatedList2Phone(listUpdate, _dataProvider, OnDeviceResponse);

            SendDeletedList2Phone(listDelete, _dataProvider, OnDeviceResponse);

            SendCreatedList2Phone(listCreate, _dataProvider, OnDeviceResponse);

            listUpdate.Clear();
            listCreate.Clear();
            listDelete.Clear();

            phoneActionBuffer.Clear();

            SetLastProcessMethodInfo("End : SendAction2Phone");
        }

        /// <summary>
        /// Sends group actions from phoneActionBuffer2nd one by one with the Ex calls and no
        /// StartSession or EndSession, in delete, insert, update order. It then polls every 100 ms,
        /// up to 500 times (about 50 seconds), for the replies.
        /// </summary>
        public void SendCreatedList2Phone_Group()
        {
            SetLastProcessMethodInfo("Begin : SendCreatedList2Phone_Group");

            if (phoneActionBuffer2nd.Count == 0)
            {
                return;
            }

            List<PhoneActionArgs> listUpdate = new List<PhoneActionArgs>();
            List<PhoneActionArgs> listCreate = new List<PhoneActionArgs>();
            List<PhoneActionArgs> listDelete = new List<PhoneActionArgs>();

            foreach (PhoneActionArgs args in phoneActionBuffer2nd)
            {
                switch (args.actionType)
                {
                    case PhoneActionType.Insert:
                        listCreate.Add(args);
                        break;
                    case PhoneActionType.Update:
                        listUpdate.Add(args);
                        break;
                    case PhoneActionType.Delete:
                        listDelete.Add(args);
                        break;
                }
            }

            if (listCreate.Count + listUpdate.Count + listDelete.Count == 0)
            {
                return;
            }

            DeviceDataProvider dataProvider = _dataProvider;

            ActionResultHandler actionResultHandler = OnDeviceResponse;

            // The wait ends when the request count has fallen by the number sent, for example from
            // 10 to 7 after 3 sends. It also ends when the running added, updated and deleted
            // totals equal the number sent. Those totals are not reset here.
            int preRequestCount = _requestCount;
            int allProcessedCount = listCreate.Count + listUpdate.Count + listDelete.Count;

            DebugPrint("SendCreatedList2Phone_Group start!!!", SYNC_TYPE.common);
            // Fixed order: deletes first, then inserts, then updates.
            for (int i = 0; i < 3; i++)
            {
                List<PhoneActionArgs> listPhoneAction = null;
                switch (i)
                {
                    case 0:
                        listPhoneAction = listDelete;
                        break;
                    case 1:
                        listPhoneAction = listCreate;
                        break;
                    case 2:
                        listPhoneAction = listUpdate;
                        break;
                }

                if (listPhoneAction.Count != 0)
                {
                    foreach (PhoneActionArgs args in listPhoneAction)
                    {
                        switch (args.actionType)
                        {
                            case PhoneActionType.Insert:
                                dataProvider.SaveItemInDeviceEx(tagDATATYPE.DATATYPE_PIMSDB_GROUP, args.iID, actionResultHandler);
                                break;
                            case PhoneActionType.Update:
                                dataProvider.UpdateItemEx(tagDATATYPE.DATATYPE_PIMSDB_GROUP, args.iID, actionResultHandler);
                                break;
                            case PhoneActionType.Delete:
                                dataProvider.DeleteItemEx(tagDATATYPE.DATATYPE_PIMSDB_GROUP, args.iID, actionResultHandler);
                                break;
                        }
                    }

                    // Set even though this method sends no EndSession, so a later RESET or
                    // cancel-fail reply is what sets it true again.
                    _bReceivedEndSession = false;
                }
            }

            listCreate.Clear();
            listUpdate.Clear();
            listDelete.Clear();

            for (int _delay = 0; _delay < 500; _delay++)
            {
                if (preRequestCount - allProcessedCount == _requestCount || (AddedCount + UpdatedCount + DeletedCount) == allProcessedCount)
                    break;

                System.Threading.Thread.Sleep(100);
            }

            DebugPrint("SendCreatedList2Phone_Group end!!!", SYNC_TYPE.common);

            SetLastProcessMethodInfo("End : SendCreatedList2Phone_Group");
        }

        /// <summary>
        /// Does nothing here. Derived classes override it to release their own resources.
        /// </summary>
        public virtual void Dispose()
        {

        }

        /// <summary>
        /// Asks the device to cancel only while requests are outstanding, and returns the device's
        /// result. The count is zeroed and the status ended whatever that result is. With nothing
        /// outstanding it returns true without contacting the device.
        /// </summary>
        public bool CancelAllAction()
        {
            bool a = false;

            if (_requestCount > 0)
            {
                a = _dataProvider.CancelAllActions();

                _requestCount = 0;
                _dataProvider.SetSyncStatusEnd();
            }
            else
            {
                a = true;
            }

            return a;
        }

        /// <summary>
        /// Sets both buffers to null after clearing them. SendAction2Phone and
        /// SendCreatedList2Phone_Group must not run after this.
        /// </summary>
        protected void ClearPhoneActionBuffer()
        {
            if (phoneActionBuffer != null)
            {
                phoneActionBuffer.Clear();
                phoneActionBuffer = null;
            }

            if (phoneActionBuffer2nd != null)
            {
                phoneActionBuffer2nd.Clear();
                phoneActionBuffer2nd = null;
            }
        }

        /// <summary>
        /// Closes the session left open by SendActionToPhoneImmediately, if any, and resets both
        /// action-type slots to None. The next immediate send then starts a fresh session. The
        /// group session ID is not ended here.
        /// </summary>
        public void SendLastEndSessionAction()
        {
            SetLastProcessMethodInfo("Begin : SendLastEndSessionAction");

            DebugPrint("Call SendLastEndSessionAction method ", SYNC_TYPE.common);

            if (_lastActionType != PhoneActionType.None)
            {
                _bReceivedEndSession = false;
                ulong endR = _dataProvider.EndSession(_lastSessionId, OnDeviceResponse);
                DebugPrint("After SendLastEndSessionAction method : Return : " + endR.ToString(), SYNC_TYPE.common);
            }
            _lastActionType = PhoneActionType.None;
            _lastActionType2 = PhoneActionType.None;

            SetLastProcessMethodInfo("End : SendLastEndSessionAction");
        }

        /// <summary>
        /// Sends one action at once while reusing the open session for a run of the same action
        /// type. For example, Insert, Insert, Update opens an insert session, reuses it, then ends
        /// it and opens an update session. The item count passed to StartSession is fixed at 65535
        /// because the run length is not known ahead of time.
        /// </summary>
        public void SendActionToPhoneImmediately(PhoneActionType actionType, uint id, ActionResultHandler resultOfSync)
        {
            SetLastProcessMethodInfo("Begin : SendActionToPhoneImmediately");

            DebugPrint("Call SendActionToPhoneImmediately - " + actionType.ToString() + " Last Action - " + _lastActionType.ToString(), SYNC_TYPE.common);

            if (this._lastActionType != actionType)
            {
                // After group sends, the group session is ended on the first type change only, and
                // only when the second slot is not None.
                if (this._sendGroupSendAction && !this._sendGroupEndSession)
                {
                    if (_lastActionType2 != PhoneActionType.None)
                        this._dataProvider.EndSession(this._lastSessionId2, resultOfSync);

                    this._sendGroupEndSession = true;
                }

                if (_lastActionType != PhoneActionType.None)
                    this._dataProvider.EndSession(this._lastSessionId, resultOfSync);

                uint actionFlag = 0;
                switch (actionType)
                {
                    case PhoneActionType.Insert:
                        actionFlag = 0;
                        break;
                    case PhoneActionType.Update:
                        actionFlag = 1;
                        break;
                    case PhoneActionType.Delete:
                        actionFlag = 2;
                        break;
                }
                // The new session ID replaces the previous one, which was ended just above.
                _lastSessionId = _dataProvider.StartSession(actionFlag, 65535u, resultOfSync);
            }

            if (actionType == PhoneActionType.Insert)
            {
                _dataProvider.SaveItemInDevice(id, resultOfSync);
            }
            else if (actionType == PhoneActionType.Update)
            {
                _dataProvider.UpdateItem(id, resultOfSync);
            }
            else if (actionType == PhoneActionType.Delete)
            {
                _dataProvider.DeleteItem(id, resultOfSync);
            }

            _lastActionType = actionType;

            SetLastProcessMethodInfo("End : SendActionToPhoneImmediately");
        }

        /// <summary>
        /// Sends one group item at once with the Ex calls and no session of its own. It records
        /// that group sends happened, so the next type change in SendActionToPhoneImmediately can
        /// end the group session.
        /// </summary>
        public void SendActionToPhoneImmediately_forGroup(PhoneActionType actionType, uint id, ActionResultHandler resultOfSync)
        {
            DebugPrint("Call SendActionToPhoneImmediately_forGroup - " + actionType.ToString() + " Last Action - " + this._lastActionType2.ToString(), SYNC_TYPE.common);

            SetLastProcessMethodInfo("Begin : SendActionToPhoneImmediately_forGroup");

            if (actionType == PhoneActionType.Insert)
            {
                _dataProvider.SaveItemInDeviceEx(tagDATATYPE.DATATYPE_PIMSDB_GROUP, id, resultOfSync);
            }
            else if (actionType == PhoneActionType.Update)
            {
                _dataProvider.UpdateItemEx(tagDATATYPE.DATATYPE_PIMSDB_GROUP, id, resultOfSync);
            }
            else if (actionType == PhoneActionType.Delete)
            {
                _dataProvider.DeleteItemEx(tagDATATYPE.DATATYPE_PIMSDB_GROUP, id, resultOfSync);
            }

            this._sendGroupSendAction = true;

            SetLastProcessMethodInfo("End : SendActionToPhoneImmediately_forGroup");
        }

        /// <summary>
        /// Marks as deleted the metadata of mirror records whose SYNC_MODIFIED_TYPE is 2. Each one
        /// becomes a tombstone versioned with replica key 0 and the given local tick count. The
        /// in-memory path adds the changed items to toUpdate. The OLE DB path writes them straight
        /// to the store with SetItemInfo and leaves toUpdate unchanged.
        /// </summary>
        protected void FindLocalChangeDFastSync(ulong currentLocalTickCount, List<ItemMetadata> toUpdate)
        {
            DebugPrint("FindLocalChangeDFastSync", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : FindLocalChangeDFastSync");

            if ((_eSyncDatastore == SYNC_DATASTORE.CALENDAR && USEMemDBEx) || (USEMemDB && _eSyncDatastore == SYNC_DATASTORE.CONTACT))
            {
                if (this._table == null)
                    this._table = _dataProvider.GetMemDBTable(_mirrorDBTableName);

                MemDBRecord R = this._table != null ? this._table.LoadFirstRecord() : null;
                if (R != null)
                {
                    while (R != null)
                    {
                        if (this.IsSyncCancel)
                            break;

                        // A record with no SYNC_MODIFIED_TYPE field passes this test and is
                        // treated as deleted, while "0" or "1" is skipped.
                        if (R.GetField("SYNC_MODIFIED_TYPE") != null && R.GetField("SYNC_MODIFIED_TYPE").ToString() != "2")
                        {
                            R = this._table.LoadNextRecord();
                            continue;
                        }

                        bool ret = false;
                        ItemMetadata elem = null;

                        if (_eSyncDatastore == SYNC_DATASTORE.CONTACT)
                        {
                            ret = metadataStore.TryGetItemContact(R.GetField("SUID").ToString(), out elem);
                        }
                        else if(_eSyncDatastore == SYNC_DATASTORE.CALENDAR)
                        {
                            ret = metadataStore.TryGetItemCalendar(R.GetField("SUID").ToString(), out elem);
                        }

                        // Items that are missing or already tombstoned are left as they are, so
                        // the same deletion is never recorded twice.
                        if (ret && !elem.IsTombstone)
                        {
                            elem.IsTombstone = true;

                            elem.ChangeVersion = new Microsoft.Synchronization.SyncVersion(0, currentLocalTickCount);

                            toUpdate.Add(elem);
                        }

                        R = this._table.LoadNextRecord();
                    }
                }
            }
            else
            {
            using (OleDbConnection mirrorConnection = new OleDbConnection(connectionString))
            {
                string sqlMirrorSelect = "SELECT * FROM " + _mirrorDBTableName;
                // The 2 is written into the SQL as a literal, matching the in-memory test above.
                sqlMirrorSelect += string.Format(" WHERE SYNC_MODIFIED_TYPE = {0}", 2);

                OleDbCommand cmdMirrorSelect = new OleDbCommand(sqlMirrorSelect, mirrorConnection);

                mirrorConnection.Open();

                OleDbDataReader drMirror_exception = cmdMirrorSelect.ExecuteReader();

                while (drMirror_exception.Read())
                {
                    if (IsSyncCancel)
                    {
                        break;
                    }

                    bool ret = false;
                    ItemMetadata elem = null;

                    if (_eSyncDatastore == SYNC_DATASTORE.CONTACT)
                    {
                        ret = metadataStore.TryGetItemContact(drMirror_exception["SUID"].ToString(), out elem);
                    }
                    else if(_eSyncDatastore == SYNC_DATASTORE.CALENDAR)
                    {
                        ret = metadataStore.TryGetItemCalendar(drMirror_exception["SUID"].ToString(), out elem);
                    }

                        // Recurrence-exception rows are skipped only on this OLE DB path, and only
                        // after the metadata lookup. The in-memory path does not filter them.
                        if (_eSyncDatastore == SYNC_DATASTORE.CALENDAR && SupportRecurrenceException)
                        {
                            if (drMirror_exception["EXTYPE"] != null && (drMirror_exception["EXTYPE"].ToString() == "1" || drMirror_exception["EXTYPE"].ToString() == "2"))
                            {
                                continue;
                            }
                        }

                    if (ret && !elem.IsTombstone)
                    {
                        elem.IsTombstone = true;

                        elem.ChangeVersion = new Microsoft.Synchronization.SyncVersion(0, currentLocalTickCount);
                        // The change is persisted immediately instead of being collected in
                        // toUpdate.
                        metadataStore.SetItemInfo(elem);
                    }
                }
            }
            }

            SetLastProcessMethodInfo("End : FindLocalChangeDFastSync");
        }
    }
}
