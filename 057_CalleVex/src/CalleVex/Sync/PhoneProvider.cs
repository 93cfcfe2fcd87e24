using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;
#if INHOUSE_SYNC_ADO
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.Runtime;
#endif
using DeviceDataServiceLib;
using CalleVex.Common;
using CalleVex.Services.DeviceDataServiceImpl;
using SyncProvider.SQLBuilder;
using System.Diagnostics;
using System.Security.Cryptography;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Sync
{
    public class SettingInfo
    {
        public Boolean Name { get; set; }
        public Boolean Tel { get; set; }
        public Boolean Email { get; set; }
    }

    public abstract class PhoneProvider : GeneralProvider, IDisposable
    {
        protected const string UnknownUri = "--Unknown--";
        protected string connectionString;
        protected SyncDataType _syncDataType;

        protected List<PhoneActionArgs> phoneActionBuffer = new List<PhoneActionArgs>();
        protected List<PhoneActionArgs> phoneActionBuffer2nd = new List<PhoneActionArgs>();

        protected static int _requestCount;
        public int RequestCount { get { return _requestCount; } }
        protected static int _requestCount2nd;
        public int RequestCount2nd { get { return _requestCount2nd; } }

        public int TotalRequestCount { get; set; }
        public int TotalRequestCount2nd { get; set; }

        public bool SupportDirectSendAction { get; set; }

        protected string _mirrorDBTableName;
        protected string _mirrorDBTableNameTask;
        protected SQLBuilderBase _sqlBuilder;

        protected ActionResultHandler _actionHandler;

        protected bool _bIsTwoPhoneModeService;

        protected PhoneActionType _lastActionType;
        protected ulong _lastSessionId;


        protected string _sCurrentAccount = string.Empty;
        public abstract string GetHashString(System.Data.OleDb.OleDbDataReader myReader);
        public abstract string GetHashString(MemDBRecord myReader);

        protected string _sCurrentTwoPhoneMode = TwoPhoneMode.TWOPHONE_MODE_SMARTPHONE.ToString().ToLower();//default

        //정상 동기화가 완료 시점에만 종료 세션 보냄: 다른 싱크DLL이 동시에 도는 케이스에서 문제가 여지가 있음.
        public bool _bReceivedEndSession = true;

        public PhoneProvider(Guid replicaId, string folderPath, string knowledgeFilePath,
            string metadataFilePath, string tickCountFilePath, IDeviceConnection connection, SyncDataType syncDataType, ActionResultHandler actionHandler, String sAccount)
            : base(replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
            _requestCount = 0;

            string profileDBPath = string.Format(PimsEnvironment._appDataPath + @"\{0:D8}.dat", connection.DeviceConnectionID);
            this.connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + profileDBPath;
            this._syncDataType = syncDataType;

            this._actionHandler = actionHandler;
            this._sCurrentAccount = sAccount;
        }

        ~PhoneProvider()
        {
            DebugPrint(String.Format("[Sync] Destructor : RequestCount = {0}", RequestCount));
        }

        protected void OnDeviceResponse(bool isEnd)
        {
            if (isEnd || _requestCount <= 0)
            {
                _requestCount = 0;
                _dataProvider.SetSyncStatusEnd();

                if (_bReceivedEndSession == false
                    && _dataProvider.LastActionResponse.actionFlag == (DeviceDataServiceLib.tagACTIONFLAG)(DeviceDataServiceLib.tagSYNC_ERROR_CODE.E_SYNC_SUCCESS_END_SESSION))
                {
                    _bReceivedEndSession = true;
                }
            }
            else
            {
                if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_COUNT_TO_BE_LOADED)
                {
                    DebugPrint(String.Format("[Sync] OnDeviceResponse : count to be loaed({0})", _dataProvider.LastActionResponse.response));
                }
                else if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_CREATED
                    || _dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_UPDATED
                    || _dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_DELETED)
                {
                    _requestCount--;
                }
                else if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.AF_FAIL && !_dataProvider.IsLastActionSuccessed)
                {
                    _requestCount = 0;
                    _dataProvider.SetSyncStatusEnd();
                    DebugPrint("Received Phone Action Fail response");
                }
            }

            System.Diagnostics.Trace.WriteLine("[sync test] ActionFlag : " + _dataProvider.LastActionResponse.actionFlag.ToString());
            if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_CREATED)
            {
                this.AddedCount += 1;
            }
            else if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_UPDATED)
            {
                this.UpdatedCount += 1;
            }
            else if (_dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_DELETED)
            {
                this.DeletedCount += 1;
            }

            DebugPrint(String.Format("[Sync] OnDeviceResponse : {0}  <----- RequestCount={1}", isEnd, _requestCount));
        }

        protected void OnDeviceResponse2nd(bool isEnd)
        {
            if (isEnd || _requestCount2nd <= 0)
            {
                _requestCount2nd = 0;
                _dataProvider2nd.SetSyncStatusEnd();
            }
            else
            {
                if (_dataProvider2nd.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_COUNT_TO_BE_LOADED)
                {
                    DebugPrint(String.Format("[Sync] OnDeviceResponse : count to be loaed({0})", _dataProvider2nd.LastActionResponse.response));
                }
                else if (_dataProvider2nd.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_CREATED
                    || _dataProvider2nd.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_UPDATED
                    || _dataProvider2nd.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_DELETED)
                {
                    _requestCount2nd--;
                }
                else if (_dataProvider2nd.LastActionResponse.actionFlag == tagACTIONFLAG.AF_FAIL && !_dataProvider2nd.IsLastActionSuccessed)
                {
                    _requestCount2nd = 0;
                    _dataProvider2nd.SetSyncStatusEnd();
                    DebugPrint("Received Phone Action Fail response");
                }
            }

            System.Diagnostics.Trace.WriteLine("[sync test] ActionFlag : " + _dataProvider2nd.LastActionResponse.actionFlag.ToString());
            if (_dataProvider2nd.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_CREATED)
            {
                this.AddedCount += 1;
            }
            else if (_dataProvider2nd.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_UPDATED)
            {
                this.UpdatedCount += 1;
            }
            else if (_dataProvider2nd.LastActionResponse.actionFlag == tagACTIONFLAG.AF_ACK_DELETED)
            {
                this.DeletedCount += 1;
            }

            DebugPrint(String.Format("[Sync] OnDeviceResponse : {0}  <----- RequestCount={1}", isEnd, _requestCount2nd));
        }

        /// <summary>
        /// True for a record of another sync account, or of another two-phone mode when the
        /// service runs in two-phone mode; such records are not this sync's.
        /// </summary>
        protected bool IsOtherAccountOrMode(MemDBRecord record)
        {
            return (!string.IsNullOrEmpty(_sCurrentAccount) && record.GetField("SYNCACCOUNT").ToString() != _sCurrentAccount.Trim())
                || (this._bIsTwoPhoneModeService && record.GetField("TWOPHONE_MODE").ToString() != _sCurrentTwoPhoneMode);
        }

        protected int GetLocalItemCountAtMemDB(string sDBTableName)
        {
            int nCnt = 0;

            //MemDB에서 데이터 찾음.
            MemDBTable memTable = _dataProvider.GetMemDBTable(sDBTableName);

            MemDBRecord record = memTable.LoadFirstRecord();
            {
                if (record != null)
                {
                    while (record != null)
                    {
                        if (IsOtherAccountOrMode(record))
                        {
                            record = memTable.LoadNextRecord();
                            continue;
                        }

                        if (SupportSyncHistory && !IsFirstSyncHistory)
                        {
                            if ((record.GetField("SYNC_MODIFIED_TYPE") != null) && (record.GetField("SYNC_MODIFIED_TYPE").ToString() != "0"))
                            {
                                record = memTable.LoadNextRecord();
                                continue;
                            }
                        }
                        nCnt++;
                        record = memTable.LoadNextRecord();
                    }
                }
            }

            return nCnt;
        }

        protected int GetLocalItemCount(string sDBTableName)
        {
            int nCnt = 0;

            #region OLEDB
            using (OleDbConnection cn = new OleDbConnection(this.connectionString))
            {
                string sTemp = string.Format("SELECT COUNT(0) AS ITEMCOUNT FROM {0}", sDBTableName);
                if (!string.IsNullOrEmpty(_sCurrentAccount))
                {
                    sTemp += " WHERE SYNCACCOUNT=?";
                }

                if (this._bIsTwoPhoneModeService)
                {
                    if (sTemp.Contains("WHERE"))
                    {
                        sTemp += " AND TWOPHONE_MODE = ?";
                    }
                    else
                    {
                        sTemp += " WHERE TWOPHONE_MODE = ?";
                    }
                }
                    

                OleDbCommand cmd = new OleDbCommand(sTemp, cn);
                if (!string.IsNullOrEmpty(_sCurrentAccount))
                {
                    cmd.Parameters.AddWithValue("@SYNCACCOUNT", _sCurrentAccount.Trim());
                }
                if (this._bIsTwoPhoneModeService)
                {
                    cmd.Parameters.AddWithValue("@TWOPHONE_MODE", _sCurrentTwoPhoneMode);
                }

                cn.Open();
                OleDbDataReader myReader = cmd.ExecuteReader();

                while (myReader.Read())
                {
                    int nTemp;

                    if (int.TryParse(myReader["ITEMCOUNT"].ToString(), out nTemp))
                    {
                        nCnt = nTemp;
                        break;
                    }
                }

                myReader.Close();
            }
            #endregion
            return nCnt;
        }

        protected void GetCurrentItems(DeviceDataProvider dataProvider, String sDBTableName, ref List<string> lstTemp)
        {
            MemDBTable memTable = null;

            if (this._deviceConnection != null)
            {
                if (this._deviceConnection.GetModelDBProperty("UseMemDB") == "true"
                    && this._syncType != SyncDataType.Appointment)
                {
                    memTable = dataProvider.GetMemDBTable(sDBTableName);
                }
                if (memTable != null)
                {
                    //MemDB에서 데이터 찾음.
                    MemDBRecord record = memTable.LoadFirstRecord();
                    if (record != null)
                    {
                        while (record != null)
                        {
                            if (IsOtherAccountOrMode(record))
                            {
                                record = memTable.LoadNextRecord();
                                continue;
                            }
                            if (record.GetField("SUID") != null)
                            {
                                lstTemp.Add(record.GetField("SUID").ToString());
                            }
                            record = memTable.LoadNextRecord();
                        }
                    }
                }
                else
                {
                    #region OLEDB
                    using (OleDbConnection cn = new OleDbConnection(this.connectionString))
                    {
                        string sTemp = string.Format("SELECT * FROM {0}", sDBTableName);
                        if (!string.IsNullOrEmpty(_sCurrentAccount))
                        {
                            sTemp += " WHERE SYNCACCOUNT = ?";
                        }

                        if (this._bIsTwoPhoneModeService)
                        {
                            if (sTemp.Contains("WHERE"))
                            {
                                sTemp += " AND TWOPHONE_MODE = ?";
                            }
                            else
                            {
                                sTemp += " WHERE TWOPHONE_MODE = ?";
                            }
                        }

                        OleDbCommand cmd = new OleDbCommand(sTemp, cn);
                        if (!string.IsNullOrEmpty(_sCurrentAccount))
                        {
                            cmd.Parameters.AddWithValue("@SYNCACCOUNT", _sCurrentAccount.Trim());
                        }
                        if (this._bIsTwoPhoneModeService)
                        {
                            cmd.Parameters.AddWithValue("@TWOPHONE_MODE", _sCurrentTwoPhoneMode);
                        }

                        cn.Open();
                        OleDbDataReader myReader = cmd.ExecuteReader();

                        while (myReader.Read())
                        {
                            lstTemp.Add(myReader["SUID"].ToString());
                        }

                        myReader.Close();
                    }
                    #endregion
                }
            }
        }

        protected string HashString(string Value)
        {
            DebugPrint(Value);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] data = System.Text.Encoding.ASCII.GetBytes(Value);
            data = md5.ComputeHash(data);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
                sb.Append(data[i].ToString("x2").ToLower());
            return sb.ToString();
        }

        protected void InvalidateMetadata()
        {
            InvalidateMetadata(false);
        }

        protected void InvalidateMetadata(bool bIsTask)
        {
            string sDBTableName = _mirrorDBTableName;
            DeviceDataProvider dataProvider = _dataProvider;

            if (bIsTask)
            {
                sDBTableName = _mirrorDBTableNameTask;
                dataProvider = _dataProvider2nd;
            }

            Trace.WriteLine("[SYNC2] InvalidateMetadata start");

            bool bIsMemDB = false;
            MemDBTable memTable = null;

            if (!string.IsNullOrEmpty(this._deviceConnection.GetModelDBProperty("UseMemDB"))
                && this._deviceConnection.GetModelDBProperty("UseMemDB") == "true"
                && this._syncType != SyncDataType.Appointment)
            {
                bIsMemDB = true;
                memTable = dataProvider.GetMemDBTable(sDBTableName);
            }

            foreach (ItemMetadata t in metadataStore.Data)
            {
                if (t.Suid == UnknownUri && !t.IsTombstone)
                {
                    if ((bIsMemDB && memTable != null))
                    {
                        uint nInsertID;
                        if (uint.TryParse(t.InsertID, out nInsertID))
                        {
                            MemDBRecord myReader = memTable.GetRecord(nInsertID);

                            if (myReader != null)
                            {
                                if (myReader.GetField("SUID") != null)
                                {
                                    t.Suid = myReader.GetField("SUID").ToString();

                                    if (this.SupportLastModificationTime &&
                                        myReader.GetField(this.LastModificationField) != null
                                        && !string.IsNullOrEmpty(myReader.GetField(this.LastModificationField).ToString()))
                                    {
                                        t.LastWriteTimeUtc = (DateTime)myReader.GetField(this.LastModificationField);
                                    }
                                    else
                                    {
                                        t.Hash = GetHashString(myReader);
                                    }
                                }
                                else
                                {
                                    DebugPrint("Suid is null from InvalidateMetadata");
                                }
                            }
                        }
                    }
                    else
                    {
                        using (OleDbConnection cn = new OleDbConnection(this.connectionString))
                        {
                            if (String.IsNullOrEmpty(t.InsertID))
                                continue;
                            int nID;
                            if (!int.TryParse(t.InsertID, out nID))
                                continue;
                            string findCommand = String.Format("SELECT * FROM {0} where ID=?", sDBTableName);
                            OleDbCommand command = new OleDbCommand(findCommand, cn);
                            command.Parameters.AddWithValue("@ID", nID);
                            cn.Open();
                            OleDbDataReader myReader = command.ExecuteReader();
                            if (myReader.Read())
                            {
                                t.Suid = myReader["SUID"].ToString();
                                if (this.SupportLastModificationTime &&
                                    !String.IsNullOrEmpty(myReader[this.LastModificationField].ToString()))
                                {
                                    t.LastWriteTimeUtc = (DateTime)myReader[this.LastModificationField];
                                }
                                else
                                {
                                    t.Hash = GetHashString(myReader);
                                }
                            }
                            myReader.Close();
                        }
                    }
                }
            }
            Trace.WriteLine("[SYNC2] InvalidateMetadata middle");
            metadataStore.Save();
            Trace.WriteLine("[SYNC2] InvalidateMetadata end");
        }

        public string GetPhoneTemplateString(PlatformType type)
        {
            string sTemplate = string.Empty;
            switch ((int)type)
            {
                case (int)PlatformType.DeviceDataKOREAHSP:
                    sTemplate = "DOMESTIC";
                    break;
                case (int)PlatformType.DeviceDataSYM:
                    sTemplate = "SYMBIAN";
                    break;
                case (int)PlatformType.DeviceDataWM:
                    sTemplate = "WM";
                    break;
                default:
                    sTemplate = "WM";
                    break;
            }

            return sTemplate;
        }

        #region request send process starts.
        public void SendCreatedList2Phone(List<PhoneActionArgs> list, DeviceDataProvider dataProvider, ActionResultHandler actionResultHandler)
        {
            if (list.Count == 0)
                return;
            ulong sessionID = dataProvider.StartSession(0,  (uint)list.Count, actionResultHandler);
            foreach (PhoneActionArgs phoneAction in list)
            {
                dataProvider.SaveItemInDevice(phoneAction.iID, actionResultHandler);
            }
            dataProvider.EndSession(sessionID, actionResultHandler);
        }

        public void SendUpdatedList2Phone(List<PhoneActionArgs> list, DeviceDataProvider dataProvider, ActionResultHandler actionResultHandler)
        {
            if (list.Count == 0)
                return;
            ulong sessionID = dataProvider.StartSession(1, (uint)list.Count, actionResultHandler);
            foreach (PhoneActionArgs phoneAction in list)
                dataProvider.UpdateItem(phoneAction.iID, actionResultHandler);
            dataProvider.EndSession(sessionID, actionResultHandler);
        }

        public void SendDeletedList2Phone(List<PhoneActionArgs> list, DeviceDataProvider dataProvider, ActionResultHandler actionResultHandler)
        {
            if (list.Count == 0)
                return;
            ulong sessionID = dataProvider.StartSession(2, (uint)list.Count, actionResultHandler);
            foreach (PhoneActionArgs phoneAction in list)
                dataProvider.DeleteItem(phoneAction.iID, actionResultHandler);
            dataProvider.EndSession(sessionID, actionResultHandler);
        }


        public void SendAction2Phone()
        {
            //for test code
            DebugPrint("[synctime] SendAction2Phone stard !!");

            List<PhoneActionArgs> updatedList = new List<PhoneActionArgs>();
            List<PhoneActionArgs> insertedList = new List<PhoneActionArgs>();
            List<PhoneActionArgs> removedList = new List<PhoneActionArgs>();

            foreach (PhoneActionArgs phoneAction in this.phoneActionBuffer)
            {
                switch (phoneAction.actionType)
                {
                    case PhoneActionType.Insert:
                        insertedList.Add(phoneAction);
                        break;
                    case PhoneActionType.Update:
                        updatedList.Add(phoneAction);
                        break;
                    case PhoneActionType.Delete:
                        removedList.Add(phoneAction);
                        break;
                }
            }

            this.SendCreatedList2Phone(insertedList, _dataProvider, new ActionResultHandler(OnDeviceResponse));
            this.SendUpdatedList2Phone(updatedList, _dataProvider, new ActionResultHandler(OnDeviceResponse));
            this.SendDeletedList2Phone(removedList, _dataProvider, new ActionResultHandler(OnDeviceResponse));

            updatedList.Clear();
            insertedList.Clear();
            removedList.Clear();
        }

        public void SendAction2Phone2nd()
        {
            //for test code
            DebugPrint("[synctime] SendAction2Phone stard !!");

            List<PhoneActionArgs> updatedList = new List<PhoneActionArgs>();
            List<PhoneActionArgs> insertedList = new List<PhoneActionArgs>();
            List<PhoneActionArgs> removedList = new List<PhoneActionArgs>();

            foreach (PhoneActionArgs phoneAction in this.phoneActionBuffer2nd)
            {
                switch (phoneAction.actionType)
                {
                    case PhoneActionType.Insert:
                        insertedList.Add(phoneAction);
                        break;
                    case PhoneActionType.Update:
                        updatedList.Add(phoneAction);
                        break;
                    case PhoneActionType.Delete:
                        removedList.Add(phoneAction);
                        break;
                }
            }

            this.SendCreatedList2Phone(insertedList, _dataProvider2nd, new ActionResultHandler(OnDeviceResponse2nd));
            this.SendUpdatedList2Phone(updatedList, _dataProvider2nd, new ActionResultHandler(OnDeviceResponse2nd));
            this.SendDeletedList2Phone(removedList, _dataProvider2nd, new ActionResultHandler(OnDeviceResponse2nd));

            updatedList.Clear();
            insertedList.Clear();
            removedList.Clear();
        }

        public bool CancelAllAction()
        {
            bool bReturn = false;

            if (_requestCount > 0)
            {
                bReturn = _dataProvider.CancelAllActions();
                _requestCount = 0;
                _dataProvider.SetSyncStatusEnd();
            }
            else
            {
                bReturn = true;
            }

            return bReturn;
        }

        public bool CancelAllAction2nd()
        {
            bool bReturn = false;

            if (_requestCount2nd > 0)
            {
                bReturn = _dataProvider2nd.CancelAllActions();
                _requestCount2nd = 0;
                _dataProvider2nd.SetSyncStatusEnd();
            }
            else
            {
                bReturn = true;
            }

            return bReturn;
        }
        #endregion request send process ends.

        protected void ClearPhoneActionBuffer()
        {
            this.phoneActionBuffer.Clear();
            this.phoneActionBuffer = null;
        }

        public void SendLastEndSessionAction()
        {
            _dataProvider.EndSession(_lastSessionId, new ActionResultHandler(OnDeviceResponse));
            _bReceivedEndSession = false;
        }


        protected void SendSetSyncStatusEnd()
        {
            _dataProvider.SetSyncStatusEnd(DeviceDataServiceLib.tagDATASTORE.DS_PIMS);
        }

        public virtual void Dispose()
        {
        }
    }
}
