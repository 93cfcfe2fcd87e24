/*
 * Loads SMS messages from the device data provider and writes edited message lists back, either
 * item by item through a data engine session or in bulk over MTP. Every save path first writes the
 * messages into a per-connection mirror database file. The numbers that file returns become the
 * item IDs or the batch start index used for the device. The Make* methods sort or copy the list
 * and set _totalCount before a save runs. The MTP paths open a transfer, queue one batch and, once
 * the engine reports nothing left, push a temp file to the device and end the transfer from the
 * file-transfer callback. Cancellation is polled on the stored BackgroundWorker and surfaces as
 * ApplicationException "CanceledByUser".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceManagement;

using DeviceDataServiceLib;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using System.IO;

using Kies.UI;
using Kies.Locale;
using Kies.Interface.Device;
using Kies.Interface.MainUI;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    class SMSDeviceDataStore : PimsDeviceDataStoreBase<EntrySaveData>
    {
        /// <summary>The data engine action of the last MTP transfer step that was started.</summary>
        private ulong RecentActionID_forSession;

        /// <summary>
        /// Decides which message folders LoadDataFromDB keeps. It is consulted for every
        /// mode-matched message, so it must be set before loading.
        /// </summary>
        SupportMessageFolder _msgBoxSupport = null;
        
        
        /// <summary>
        /// True for import transfers. It selects the SMSImport file names, the import batch call
        /// and EndImportMTPTransfer instead of the bulk ones.
        /// </summary>
        bool ImportMTPTransfer = false;

        /// <summary>
        /// Set by each save entry point and polled for CancellationPending by the loops and MTP
        /// helpers, so an entry point must run before those helpers.
        /// </summary>
        private BackgroundWorker _curBackgroundWorker;

        public SMSDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE itemType, SupportMessageFolder supportBox, Kies.Interface.Device.IDeviceProfile deviceProfile)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            _deviceDataProvider.EnableLoadedDataCache = false;
            _msgBoxSupport = supportBox;
            this._deviceProfile = deviceProfile;
        }

        public override bool LoadDataFromDB(ref EntrySaveData data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // IsSupportSend reflects whether the device profile supports local SMS. With no
            // connection, the flag keeps whatever value it had.
            if (_connection != null)
            {
                data.IsSupportSend = _connection.Parent.CheckSupportApp(PROFILECATEGORY_DEVICE.LOCAL_SMS) ? true : false;
            }
            // Only SMSList is cleared; the loaded messages are appended to MessageList.
            data.SMSList.Clear();
            
            List<IDataItem> dataItemList = this.GetFieldValuePairListFromTable("MESSAGE", "Message");

            if (dataItemList != null)
            {
                foreach (IDataItem dataItem in dataItemList)
                {
                    MessageSMSInfo info = new MessageSMSInfo(dataItem);

                    // Two-phone filter: Business mode passes only Business messages, Home mode
                    // only Home messages, and Disable passes every message. For example, a Home
                    // message under Business mode is dropped.
                    if ((_twoPhoneMode == TwoPhoneModeType.Business && info.Mode == SMSMode.Business) ||
                        ((_twoPhoneMode == TwoPhoneModeType.Home && info.Mode == SMSMode.Home) ||
                         (_twoPhoneMode == TwoPhoneModeType.Disable)))
                    {
                        if(_msgBoxSupport.CheckSupportBox(info.Folder))
                           data.MessageList.Add(info);
                    }
                    
                }

                // Returns true even when nothing matched; false only when the table read returned
                // null.
                return true;
            }

            return false;
        }

        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // The handler writes into the local mirror database file, not to the device.
            MessageDBHandler handler = new MessageDBHandler("Message", _deviceDataProvider);

            Kies.Interface.Util.LOG_LEVEL logLevel = RegistryManager.GetLogLevel();

            EntrySaveData modifyData = changeLog as EntrySaveData;
            _curBackgroundWorker = worker;

            try
            {
                // The mirror file name is the connection ID zero-padded to eight digits; for
                // example, ID 42 gives \00000042.dat under the app data path.
                string deviceDB = string.Format(@"\{0:D8}.dat", _deviceDataProvider.DeviceConnection.DeviceConnectionID);
                string path = PimsEnvironment._appDataPath + deviceDB;
                handler.OpenDB(path);

                int idx = 0;
                int contactID = -1;
                List<int> CurentNumList = new List<int>();

                // Each message is written in list order with its 1-based position and the list
                // total; the list order is the CreateDate order set by MakeChangeLog.
                foreach (MessageSMSInfoSaveData contact in modifyData.SMSList)
                {
                    if (_curBackgroundWorker.CancellationPending)
                    {
                        throw new ApplicationException("CanceledByUser");
                    }
                    int num = handler.CreateItemToMirrorDB(contact, modifyData.SMSList.Count, ++idx);
                    // A returned number is recorded only if it is not -1 and differs from the last
                    // recorded one, so consecutive repeats of the same value are added once.
                    if (num != -1 && contactID != num)
                    {
                        contactID = num;
                        CurentNumList.Add(contactID);
                    }
                }

                // Renumbers the messages from the first recorded number; see ItemIDUpdate.
                ItemIDUpdate(modifyData.SMSList, CurentNumList);

                // _totalCount is set in MakeChangeLog, so that method must have run before this
                // save.
                _leftCount = _totalCount; //make LeftCount as non-zero
                // RequestSaveToDENG reads the list back from ev.Result, so this method must run
                // before it.
                ev.Result = changeLog;
            }
            catch (ApplicationException msg)
            {
                // On cancellation the work is marked cancelled and the exception is rethrown.
                // Other exceptions pass through uncaught, and the finally block closes the
                // database in both cases.
                ev.Cancel = true;
                throw msg;
            }
            finally
            {
                handler.CloseDB();
                handler = null;
            }

            return true;
        }

        /// <summary>
        /// Uses only the first recorded number and gives every message a consecutive ID after it.
        /// For example, first number 40 with three messages yields IDs 41, 42 and 43. An empty
        /// number list throws ArgumentOutOfRangeException at the first message; with no messages
        /// the list is never read.
        /// </summary>
        public void ItemIDUpdate(ObservableCollection<MessageSMSInfoSaveData> Data, List<int> CurentNumList)
        {
            int flagNum = 0;
            int iCurentNumList = 0;
            int curentNum = 0;

            foreach (MessageSMSInfoSaveData contact in Data)
            {
                if (flagNum == 0)
                {
                    curentNum = CurentNumList[iCurentNumList];
                    iCurentNumList++;
                    flagNum++;

                }

                // The pre-increment makes the first ID one past the recorded number.
                contact.ID = ++curentNum;
            }
        }




        /// <summary>
        /// Sends each saved message to the device by its ID inside one data engine session sized to
        /// the list count. Per-item results arrive at OnResponseSaveInternal and session results at
        /// OnResponseSessionTask.
        /// </summary>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            _onResponseSave = onResponseSave;
            _curBackgroundWorker = worker;

            // Uses ev.Result as set by SaveDataToDB, not the changeLog argument.
            EntrySaveData modifyData = ev.Result as EntrySaveData;
            Log(modifyData.SMSList.Count.ToString());

            UInt64 sessionIndex = _deviceDataProvider.StartSession(0, (UInt32)modifyData.SMSList.Count, OnResponseSessionTask);

            foreach (MessageSMSInfoSaveData item in modifyData.SMSList)
            {
                // A cancel in the middle of the loop throws before EndSession is reached.
                if (_curBackgroundWorker.CancellationPending)
                {
                    throw new ApplicationException("CanceledByUser");
                }

               // Only the action ID of the last item is kept.
               RecentActionID = _deviceDataProvider.SaveItemInDevice((uint)item.ID, OnResponseSaveInternal);
            }

            _deviceDataProvider.EndSession(sessionIndex, OnResponseSessionTask);

            return true;
        }

        /// <summary>
        /// Per-item callback. It always reports progress, but finishes the save only when async
        /// OBEX support was detected and the engine signals the end with nothing left.
        /// </summary>
        protected override void OnResponseSaveInternal(bool isEnd)
        {            
            NotifyProgressToService();

            if (_isSupportAsyncObex == true)
            {
                Log("OnResponseSaveInternal- isEnd: " + isEnd + ", LeftCount: " + LeftCount);

                if (isEnd == true && LeftCount <= 0)
                {
                    _deviceDataProvider.SetSyncStatusEnd();
                    _onResponseSave(isEnd);
                }
            }           
        }

        protected override void OnResponseSessionTask(bool isEnd)
        {
            NotifyProgressToService();

            Log("OnResponseSessionTask- isEnd: " + isEnd + ", LeftCount: " + LeftCount);

            // At session end, once LeftCount is zero or below, the sync status is ended and the
            // stored save handler receives the result.
            if (isEnd == true && LeftCount <= 0)
            {   
                _deviceDataProvider.SetSyncStatusEnd();
                _onResponseSave(isEnd);
            }
        }

        /// <summary>
        /// Sorts the new messages by CreateDate ascending, so the mirror database writes and the
        /// assigned IDs follow creation time, and sets _totalCount to the message count. List.Sort
        /// is not stable, so messages with equal dates may swap order. It returns newData itself
        /// with SMSList replaced by the sorted copy.
        /// </summary>
        internal override object MakeChangeLog(EntrySaveData oldData, EntrySaveData newData)
        {
            List<MessageSMSInfoSaveData> infoList = new List<MessageSMSInfoSaveData>(newData.SMSList);
            infoList.Sort((p, p1) => p.CreateDate.CompareTo(p1.CreateDate));
            _totalCount = newData.SMSList.Count;

            ObservableCollection<MessageSMSInfoSaveData> sortedListData = new ObservableCollection<MessageSMSInfoSaveData>(infoList);
            newData.SMSList = sortedListData;


            return newData;
        }

        /// <summary>
        /// Clones each message into a new EntrySaveData. The whole MTP transfer counts as one unit,
        /// so totalcount and _totalCount both become 1 whatever the message count; for example, 250
        /// messages still give 1.
        /// </summary>
        internal override object MakeMTPData(EntrySaveData oldData, ref int totalcount)
        {        
            EntrySaveData newData = new EntrySaveData();

              foreach (MessageSMSInfoSaveData item in oldData.SMSList)
              {
                  newData.SMSList.Add(item.Clone() as MessageSMSInfoSaveData);
              }

              totalcount = _totalCount = 1;

              return newData;
        }

        /// <summary>
        /// Same CreateDate sort as MakeChangeLog, but the import transfer also counts as a single
        /// unit.
        /// </summary>
        internal override object MakeImportMTPData(EntrySaveData oldData, EntrySaveData newData)
        {
            List<MessageSMSInfoSaveData> infoList = new List<MessageSMSInfoSaveData>(newData.SMSList);
            infoList.Sort((p, p1) => p.CreateDate.CompareTo(p1.CreateDate));
            _totalCount = 1;

            ObservableCollection<MessageSMSInfoSaveData> sortedListData = new ObservableCollection<MessageSMSInfoSaveData>(infoList);
            newData.SMSList = sortedListData;

            return newData;
        }

        /// <summary>
        /// Bulk MTP save. It resets the transfer state, opens an MTP transfer for the message
        /// count, writes all messages into the mirror database, then asks the engine to send them
        /// as one batch. Completion is driven by OnResponseSaveInternalForMTP. An empty list
        /// returns false before any transfer is opened.
        /// </summary>
        public override bool SaveDataByMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave, NotifyProgressHandler onNotifyProgress)
        {
            _onResponseSave = onResponseSave;
            _onNotifyProgress = onNotifyProgress;
            _iscalledEndMTPTransfer = false;
            _curBackgroundWorker = worker;
            // _leftCount starts from _totalCount, which MakeMTPData sets to 1.
            _leftCount = _totalCount;
            ImportMTPTransfer = false;

            EntrySaveData modifyData = changeLog as EntrySaveData;

            if (modifyData.SMSList.Count == 0)
            {
                return false;
            }

            try
            {
                Log("SMSDeviceDataStore::SaveDataByMTP(+)");

                if (modifyData.SMSList.Count > 0)
                {
                    Log("AddedSMS.Count: " + modifyData.SMSList.Count.ToString());
                    // start session
                    AddItemsSessionStartForMTP(OnResponseSaveInternalForMTPStart, modifyData.SMSList.Count);
                    List<int> CurntNumberList = new List<int>();
                    Log("MTP SMS write at DB(+)");
                    // SaveItemsToDB catches its own exceptions, cancellation included, and returns
                    // false. The failure is raised as an error only when no cancellation is
                    // pending; otherwise the check below turns it into CanceledByUser.
                    if (!SaveItemsToDB(modifyData.SMSList, CurntNumberList) && !(worker != null && worker.CancellationPending))
                    {
                        throw new InvalidOperationException("Message mirror database write failed");
                    }
                    Log("MTP SMS write at DB(-)");
                    Log("MTP SMS Action Transfer(+)");

                    // A cancel during the database write stops here, before the batch is queued.
                    // The batch then starts one past the first mirror number; for example, first
                    // number 99 gives start index 100.
                    if (worker != null && worker.CancellationPending)
                    {
                        throw new ApplicationException("CanceledByUser");
                    }

                    // If no number was recorded, CurntNumberList[0] throws and the handler below
                    // passes it on.
                    AddSMSItemBatchForMTP(CurntNumberList[0] + 1, modifyData.SMSList.Count, OnResponseSaveInternalForMTP);

                    Log("MTP SMS Action Transfer(-)");
                }

                Log("SMSDeviceDataStore::SaveDataByMTP(-)");
            }
            catch (ApplicationException msg)
            {
                // Cancellation is logged, ev.Cancel is set, and the exception goes back to the
                // caller.
                Log(msg.ToString());
                ev.Cancel = true;
                throw msg;
            }
            catch (Exception ex)
            {
                // Errors other than cancellation are logged and passed on to the caller.
                Log(ex.ToString());
                throw;
            }

            return true;
        }

        /// <summary>
        /// Import variant of SaveDataByMTP. It follows the same steps but opens an import transfer
        /// and queues an import batch. Setting ImportMTPTransfer makes the completion path package
        /// and send SMSImport files.
        /// </summary>
        public override bool SaveDataByImportMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave, NotifyProgressHandler onNotifyProgress)
        {
            _onResponseSave = onResponseSave;
            _onNotifyProgress = onNotifyProgress;
            _iscalledEndMTPTransfer = false;
            _curBackgroundWorker = worker;
            _leftCount = _totalCount;
            ImportMTPTransfer = true;

            EntrySaveData modifyData = changeLog as EntrySaveData;

            if (modifyData.SMSList.Count == 0)
            {
                return false;
            }

            try
            {
                Log("SMSDeviceDataStore::SaveDataByMTP(+)");

                if (modifyData.SMSList.Count > 0)
                {
                    Log("AddedSMS.Count: " + modifyData.SMSList.Count.ToString());
                    // start session
                    AddItemsSessionStartForImportMTP(OnResponseSaveInternalForMTPStart, modifyData.SMSList.Count);
                    List<int> CurntNumberList = new List<int>();
                    Log("MTP SMS write at DB(+)");
                    if (!SaveItemsToDB(modifyData.SMSList, CurntNumberList) && !(worker != null && worker.CancellationPending))
                    {
                        throw new InvalidOperationException("Message mirror database write failed");
                    }
                    Log("MTP SMS write at DB(-)");
                    Log("MTP SMS Action Transfer(+)");

                    if (worker != null && worker.CancellationPending)
                    {
                        throw new ApplicationException("CanceledByUser");
                    }

                    int itemStartIndex = 0;

                    // Unlike the bulk path, an empty number list falls back to start index 0.
                    // Otherwise the batch starts one past the first number, e.g. 99 gives 100.
                    if (CurntNumberList.Count == 0)
                    {
                        itemStartIndex = (int)0;
                    }
                    else
                    {
                        itemStartIndex = (int)CurntNumberList[0] + 1;
                    }

                    // Passes zero update items and an empty update list.
                    AddSMSImportitemBatchForMTP(itemStartIndex, modifyData.SMSList.Count, 0, "", OnResponseSaveInternalForMTP);

                    Log("MTP SMS Action Transfer(-)");
                }

                Log("SMSDeviceDataStore::SaveDataByMTP(-)");
            }
            catch (ApplicationException msg)
            {
                Log(msg.ToString());
                ev.Cancel = true;
                throw msg;
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
                throw;
            }

            return true;
        }        

        /// <summary>
        /// Checks for cancellation, then opens the engine's MTP transfer for the message count. It
        /// returns true whenever it does not throw.
        /// </summary>
        bool AddItemsSessionStartForMTP(ActionResultHandler dengResultHandler, int count)
        {
            if (_curBackgroundWorker.CancellationPending)
            {
                throw new ApplicationException("CanceledByUser");
            }

           RecentActionID_forSession = _deviceDataProvider.SetMTPTransfer(DeviceDataServiceLib.tagDATATYPE.DATATYPE_MESSAGE1, 
                                             dengResultHandler, (uint)count);

            return true;
        }

        /// <summary>
        /// Import counterpart of AddItemsSessionStartForMTP, opening an import MTP transfer
        /// instead.
        /// </summary>
        bool AddItemsSessionStartForImportMTP(ActionResultHandler dengResultHandler, int count)
        {
            if (_curBackgroundWorker.CancellationPending)
            {
                throw new ApplicationException("CanceledByUser");
            }

           RecentActionID_forSession = _deviceDataProvider.SetImportMTPTransfer(DeviceDataServiceLib.tagDATATYPE.DATATYPE_MESSAGE1, 
                                             dengResultHandler, (uint)count);

            return true;
        }

        /// <summary>
        /// Asks the engine to send itemcount mirror-database items, starting at startIndex, to the
        /// device as one message batch.
        /// </summary>
        bool AddSMSItemBatchForMTP(int startIndex, int itemcount, ActionResultHandler dengResultHandler)
        {
            Log("AddSMSItemBatchForMTP (+) ");

            _deviceDataProvider.SaveBatchItemInDeviceByMTP(
                startIndex,
                itemcount,
                DeviceDataServiceLib.tagDATATYPE.DATATYPE_MESSAGE1,
                dengResultHandler);

            Log("AddSMSItemBatchForMTP (-) ");

            return true;
        }

        bool AddSMSImportitemBatchForMTP(int startIndex, int itemcount, int updataitecount, string updatelist, ActionResultHandler dengResultHandler)
        {
            _deviceDataProvider.SaveBatchItemInDeviceByImportMTP(
                startIndex,
                itemcount,
                updataitecount,
                updatelist,
                DeviceDataServiceLib.tagDATATYPE.DATATYPE_MESSAGE1,
                dengResultHandler);

            return true;
        }

        /// <summary>
        /// The transfer-start callback only reports progress; completion is handled in
        /// OnResponseSaveInternalForMTP.
        /// </summary>
        protected void OnResponseSaveInternalForMTPStart(bool isEnd)
        {
            NotifyProgressToService();
            Log("SMSDeviceDataStore::OnResponseSaveInternalForMTPTransfer()");
        }


        /// <summary>
        /// Batch callback. It pushes the temp file only when the engine signals the end with
        /// nothing left, and a LeftCount of -1 also counts as the end. Once _iscalledEndMTPTransfer
        /// is set, later calls do not push the file again.
        /// </summary>
        protected override void OnResponseSaveInternalForMTP(bool isEnd)
        {
            NotifyProgressToService();
            Log("SMSDeviceDataStore::OnResponseSaveInternalForMTP - isEnd: " + isEnd + ", LeftCount: " + LeftCount);

            if (LeftCount == -1)
            {
                isEnd = true;
            }

            if ((isEnd == true && LeftCount <= 0) && _iscalledEndMTPTransfer == false)
            {
                string tempFileName;

                // Import transfers use SMSImport.bin and bulk transfers use SMSBulk.bin, both in
                // the temp folder.
                if (ImportMTPTransfer == true)
                {
                    tempFileName = PimsTempFileFolder + @"\SMSImport.bin";
                }
                else
                {
                    tempFileName = PimsTempFileFolder + @"\SMSBulk.bin";
                }


                bool isExistTempFileName = false;

                // If the temp file is absent, nothing is sent and the transfer is not ended; only
                // a log line is written.
                if (File.Exists(tempFileName))
                {
                    //[AsyncObex Support]-[AsyncObex Profile Exist]
                    Kies.Interface.Device.DataFieldInfo asyncObexInfo = _deviceProfile.GetFieldInfo(458787);
                    // A non-empty value in the queried profile field is taken as the device folder
                    // for the file, and it switches on async OBEX handling.
                    string asyncObexFilePath = "";

                    if (asyncObexInfo == null)
                    {
                        isExistTempFileName = false;
                    }
                    else
                    {
                       

                        if (String.IsNullOrEmpty(asyncObexInfo.value))
                        {
                            isExistTempFileName = false;
                        }
                        else
                        {
                            isExistTempFileName = true;
                            asyncObexFilePath = asyncObexInfo.value;
                        }

                        // _isSupportAsyncObex is updated only when the field exists, so a missing
                        // field leaves its earlier value. That flag gates OnResponseSaveInternal.
                        _isSupportAsyncObex = isExistTempFileName;
                    }

                    Log("[AsncObex support] = " + isExistTempFileName);
                    //------------------------------------------------------[ Enable AsyncObex Profile]
                    if (isExistTempFileName)
                    {
                        if (asyncObexFilePath == null)
                        {
                           Log("[AsncObex support AsyncObexFilePath] = null");
                        }
                        else
                        {
                            Log("[AsncObex support AsyncObexFilePath](+) = " + asyncObexFilePath);

                            // Strips the "internal:" prefix to get the device folder path.
                            string result = asyncObexFilePath.Replace("internal:", "");

                            string resultPath = "";

                            // Bulk transfers look for an existing SMSBulk.bin in that folder.
                            // Import transfers first build a manifest with the current session key
                            // and zip SMSImport.bin into SMSImport.bk, then look for that file and
                            // send the .bk instead.
                            if (ImportMTPTransfer == false)
                            {
                                resultPath = DeviceHelper.IsExistFileInDevice(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection), result, "SMSBulk.bin", false, false);
                            }
                            else
                            {
                                string sessionid = DeviceHelper.Device.GetCurrentSessionKeyFunc();
                                DeviceHelper.MakeImportManifestfile(PimsTempFileFolder, "SMSImport.bin", "SMSImport", sessionid);
                                DeviceHelper.MakeImportZIPfile(PimsTempFileFolder, "SMSImport.bin", "SMSImport", "SMSImport.bk");
                                resultPath = DeviceHelper.IsExistFileInDevice(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection), result, "SMSImport.bk", false, false);

                                tempFileName = PimsTempFileFolder + @"\SMSImport.bk";
                            }

                            Log("[AsncObex support AsyncObexFilePath](-) = " + asyncObexFilePath);

                            // If the file already exists on the device, it is deleted first and
                            // OnMTPFileDeleteCallback sends the new file once the delete
                            // completes. In that case _iscalledEndMTPTransfer is set only there.
                            if (!String.IsNullOrEmpty(resultPath))
                            {
                                Log("[AsncObex support] Existed File Delete");
                                if (ImportMTPTransfer == false)
                                {
                                    DeviceHelper.Delete(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection), result + @"\SMSBulk.bin", null, OnMTPFileDeleteCallback);
                                }
                                else
                                {
                                    DeviceHelper.Delete(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection), result + @"\SMSImport.bk", null, OnMTPFileDeleteCallback);
                                }
                            }
                            else
                            {
                                // Otherwise the file is sent now, and MTPTransferCallback ends the
                                // transfer when the send completes.
                                Log("[AsncObex support] File Transfer");
                                DeviceHelper.TransferToDevice(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection), new string[] { tempFileName }, result, "", MTPTransferCallback, Kies.Interface.Device.TransferDeviceSyncFlag.PC_TO_DEVICE_SYNCML);
                                _iscalledEndMTPTransfer = true;
                            }
                        }
                    }
                    else
                    {
                        //-------------------------------------------------[ Disable AsyncObex Profile]
                        Log("[AsncObex support] = NOT Profile");

                        // Without the profile field, the file goes to \DCIM\Camera.
                        string result = @"\DCIM\Camera";

                        Log("[AsncObex support AsyncObexFilePath] = " + asyncObexFilePath);

                        {
                            DeviceHelper.TransferToDevice(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection), new string[] { tempFileName }, result, "", MTPTransferCallback, Kies.Interface.Device.TransferDeviceSyncFlag.PC_TO_DEVICE_SYNCML);
                            _iscalledEndMTPTransfer = true;
                        }
                    }
                }
                else
                {
                    Log("[AsncObex support xxxxxxxxxxxxxxxxxx] = " + isExistTempFileName);
                }
            }
        }


        /// <summary>
        /// A cancelled transfer returns false and ends nothing. A completed one ends the import or
        /// bulk MTP transfer with OnResponseSaveFileTransfer. Any other status returns true with no
        /// action.
        /// </summary>
        protected override bool MTPTransferCallback(Kies.Interface.Device.CallbackInfo info)
        {
            if (info.Status == Kies.Interface.Device.CallStatus.Cancelled)
            {
                Log("[AsncObex support AsyncObexFilePath Transfer Status] = fail || cancel");
                return false;
            }

            if (info.Status == Kies.Interface.Device.CallStatus.Completed)
            {
                if (ImportMTPTransfer == true)
                {
                    EndImportMTPTransfer(OnResponseSaveFileTransfer);
                }
                else
                {
                    EndMTPTransfer(OnResponseSaveFileTransfer);
                }
            }

            return true;
        }

        /// <summary>
        /// Runs after an existing device file is deleted. On completion it rereads the profile
        /// field, strips "internal:", and sends SMSImport.bk or SMSBulk.bin to that folder. A
        /// cancelled delete sends nothing.
        /// </summary>
        protected override bool OnMTPFileDeleteCallback(Kies.Interface.Device.CallbackInfo info)
        {
            Log("OnMTPFileDeleteCallback(+)");

            if (info.Status == Kies.Interface.Device.CallStatus.Cancelled)
            {
                Log("[AsncObex support AsyncObexFilePath Transfer Status] = fail || cancel");
                Log("OnMTPFileDeleteCallback(-)");
                return false;
            }

            //Devic file delete Success, PC file Transfer
            if (info.Status == Kies.Interface.Device.CallStatus.Completed)
            {
                Kies.Interface.Device.DataFieldInfo asyncObexInfo = _deviceProfile.GetFieldInfo(458787);
                // The delete is only requested after OnResponseSaveInternalForMTP found this field
                // non-empty, which is why the value is read directly here.
                string asyncObexFilePath = asyncObexInfo.value;
                string sourceFilePath;

                string result = asyncObexFilePath.Replace("internal:", "");

                if (ImportMTPTransfer == true)
                {
                    sourceFilePath = PimsTempFileFolder + @"\SMSImport.bk";
                }
                else
                {
                    sourceFilePath = PimsTempFileFolder + @"\SMSBulk.bin";
                }

                Log("[AsncObex support][OnMTPFileDeleteCallback] File Transfer");

                DeviceHelper.TransferToDevice(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection), new string[] { sourceFilePath }, result, "", MTPTransferCallback, Kies.Interface.Device.TransferDeviceSyncFlag.PC_TO_DEVICE_SYNCML);
                _iscalledEndMTPTransfer = true;                

                Log("OnMTPFileDeleteCallback(-)");
                return true;
            }

            Log("OnMTPFileDeleteCallback(-)");
            return true;
        }        

        /// <summary>
        /// Ends the bulk MTP transfer, passing _totalCount, which is 1 after MakeMTPData.
        /// </summary>
        bool EndMTPTransfer(ActionResultHandler dengResultHandler)
        {
            if (_curBackgroundWorker.CancellationPending)
            {
                throw new ApplicationException("CanceledByUser");
            }

            RecentActionID_forSession = _deviceDataProvider.SetMTPTransferEnd(DeviceDataServiceLib.tagDATATYPE.DATATYPE_MESSAGE1,
                                                      dengResultHandler, (uint)_totalCount);

            return true;
        }

        bool EndImportMTPTransfer(ActionResultHandler dengResultHandler)
        {
            if (_curBackgroundWorker.CancellationPending)
            {
                throw new ApplicationException("CanceledByUser");
            }

            // Copies this store's reboot-after-restore flag to the provider before ending the
            // import transfer.
            _deviceDataProvider._isRebootAfterRestore = this._isRebootAfterRestore;
            RecentActionID_forSession = _deviceDataProvider.SetImportMTPTransferEnd(DeviceDataServiceLib.tagDATATYPE.DATATYPE_MESSAGE1,
                                                      dengResultHandler, (UInt32)_totalCount);

            return true;
        }

        /// <summary>
        /// Writes each message to the mirror database, fills list with the distinct numbers
        /// returned, and renumbers the message IDs from the first one. Any exception, including
        /// CanceledByUser or an empty list reaching ItemIDUpdate, is logged and reported as false.
        /// The database is closed in every case.
        /// </summary>
        private bool SaveItemsToDB(ObservableCollection<MessageSMSInfoSaveData> modifyData, List<int> list)
        {
            MessageDBHandler handler = new MessageDBHandler("Message", _deviceDataProvider);

            try
            {
                string deviceDB = string.Format(@"\{0:D8}.dat", _deviceDataProvider.DeviceConnection.DeviceConnectionID);
                string path = PimsEnvironment._appDataPath + deviceDB;
                handler.OpenDB(path);

                int idx = 0;
                int contactID = -1;

                foreach (MessageSMSInfoSaveData msg in modifyData)
                {
                    if (_curBackgroundWorker.CancellationPending)
                    {
                        throw new ApplicationException("CanceledByUser");
                    }

                    // Passes the 1-based position and the total count for each message, as
                    // SaveDataToDB does.
                    int num = handler.CreateItemToMirrorDB(msg, modifyData.Count, ++idx);
                    if (num != -1 && contactID != num)
                    {
                        contactID = num;
                        list.Add(contactID);
                    }
                }

                ItemIDUpdate(modifyData, list);
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
                return false;
            }
            finally
            {
                handler.CloseDB();
                handler = null;
            }

            return true;
        }
    }
}
