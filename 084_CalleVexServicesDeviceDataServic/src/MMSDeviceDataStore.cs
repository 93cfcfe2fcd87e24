/*
 * Loads MMS messages from the device data provider in two phases, then hands them to the caller
 * with their attachment paths. When the base load reports its end, OnResponseLoadInternal builds
 * _mmsList from the "MMS" stream, keeping only messages that fit the two-phone mode. It then
 * issues one ReadData request per kept message, chaining each request from the previous response,
 * and calls _onResponseLoad after the last one. LoadDataFromDB relies on _mmsList having been
 * filled by that chain. Saving is done only by deleting MMS entries by ID.
 */
namespace CalleVex.Services.DeviceDataServiceImpl
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using CalleVex.Common.Interfaces.DeviceDataService;
    using CalleVex.Common.Interfaces;
    using DeviceDataServiceLib;
    using System.Collections.ObjectModel;
    using CalleVex.Common.Data;
    using CalleVex.Common.Interfaces.DeviceManagement;
    /// <summary>
    /// Device Data Store for MMS
    /// </summary>
    internal class MMSDeviceDataStore : PimsDeviceDataStoreBase<EntrySaveData>
    {
        /// <summary>
        /// Messages kept after mode filtering; filled by LoadMMSFromDB and used by both the read
        /// chain and LoadDataFromDB.
        /// </summary>
        private ObservableCollection<IMessageInfo> _mmsList = new ObservableCollection<IMessageInfo>();

        /// <summary>
        /// Index of the next message in _mmsList to read, which is also the count of read requests
        /// issued so far.
        /// </summary>
        private int _readCount;

        public MMSDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, tagDATASTORE dataStore, tagDATATYPE itemType)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            this.isReadOperationIncluded = true;
        }

        /// <summary>
        /// Load MMS Message
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool LoadDataFromDB(ref EntrySaveData data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // Pairs each kept message with the stream entry carrying the same ID, so mode
            // filtering does not shift the pairing; the first entry of an ID is used. Each entry
            // is read once. A null stream throws here when there are messages to pair.
            List<IDataItem> attachmentFilePathList = this._deviceDataProvider.GetDataStream("MMS", "MMS");
            Dictionary<int, IDataItem> itemsById = new Dictionary<int, IDataItem>();
            if (this._mmsList.Count > 0)
            {
                foreach (IDataItem item in attachmentFilePathList)
                {
                    int id = new MessageMMSInfo(item).ID;
                    if (!itemsById.ContainsKey(id))
                    {
                        itemsById.Add(id, item);
                    }
                }
            }
            foreach (IMessageInfo message in this._mmsList)
            {
                IDataItem item;
                // A message whose ID has no stream entry gets a null attachment path.
                string filePath = itemsById.TryGetValue(message.ID, out item) ? GetMMSAttachmentFilePathFromDataItemList(item) : null;
                (message as MessageMMSInfo).SetAttachedFilePath(filePath);
                // Messages are added in _mmsList order; those dropped by mode filtering are never
                // added.
                data.MessageList.Add(message);
            }

            return true;
        }

        /// <summary>
        /// Returns the value of the first property named ATTACHMENT_FILE_PATH, cast to string, or
        /// null when no property has that name; a non-string value makes the cast throw.
        /// </summary>
        private string GetMMSAttachmentFilePathFromDataItemList(IDataItem item)
        {
            foreach (IProperty property in item.PropertyList)
            {
                if (property.Name == "ATTACHMENT_FILE_PATH")
                {
                    return (string)property.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Save MMS message
        /// </summary>
        /// <param name="data"></param>
        /// <returns>saving job executed or not</returns>
        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // Reports success without doing any work, because changes are sent as delete requests
            // through RequestSaveToDENG.
            return true;
        }

        /// <summary>
        /// Save changes 
        /// </summary>
        /// <param name="changelogs"></param>
        /// <returns>if changed and request save data return true</returns>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            // Kept so that OnResponseSaveInternal can report each delete result to the caller.
            this._onResponseSave = onResponseSave;
            // The items come from ev.Argument; the changeLog parameter is not read here.
            EntrySaveData newData = ev.Argument as EntrySaveData;
            ObservableCollection<IMessageInfo> deleteItemList = newData.MessageList;
            bool isRequested = false;

            foreach (IMessageInfo messageItem in deleteItemList)
            {
                if (messageItem.MessageType == "MMS")
                {
                    // One delete request is made per MMS item, so RecentActionID ends up holding
                    // the ID of the last request.
                    this.RecentActionID = this._deviceDataProvider.DeleteItem((uint)messageItem.ID, this.OnResponseSaveInternal);
                    isRequested = true;
                }
            }

            // False when the list contains no MMS item, meaning no request was made.
            return isRequested;
        }

        protected override void OnResponseLoadInternal(bool isEnd)
        {
            string recentActionName = this._deviceDataProvider.LastActionResponse.actionFlag.ToString();

            //  call progress
            this.NotifyProgressToService();

            // Nothing happens until the base load reports its end.
            if (isEnd == true)
            {
                if (this.TotalCount > 0)
                {
                    // Reads are started only when the filtered list has entries; otherwise the
                    // load is reported finished at once.
                    this.LoadMMSFromDB();
                    if (this._mmsList.Count > 0)
                    {
                        this.RequestReadToDENG();
                    }
                    else
                    {
                        this._onResponseLoad(isEnd);
                    }
                }
                else
                {
                    this._onResponseLoad(isEnd);
                }
            }
        }

        private void LoadMMSFromDB()
        {
            // _mmsList and _readCount are reset only when this stream has entries; a null or empty
            // stream leaves them as they were.
            List<IDataItem> mmsList = this._deviceDataProvider.GetDataStream("MMS", "MMS");
            if (mmsList != null && mmsList.Count > 0)
            {
                this._mmsList.Clear();
                this._readCount = 0;
                foreach (IDataItem dataItem in mmsList)
                {
                    MessageMMSInfo messageMMSInfo = new MessageMMSInfo(dataItem);

                    // DataMode keeps Home messages, VoiceMode keeps Business messages and None
                    // keeps all of them; any other mode keeps none.
                    if ((_twoPhoneMode == TwoPhoneModeType.DataMode && messageMMSInfo.Mode == SMSMode.Home)
                        || (_twoPhoneMode == TwoPhoneModeType.VoiceMode && messageMMSInfo.Mode == SMSMode.Business)
                        || _twoPhoneMode == TwoPhoneModeType.None)
                    {
                        this._mmsList.Add(messageMMSInfo);
                    }
                }
            }
        }

        private bool RequestReadToDENG()
        {
            // Post-increment reads the current index, then advances it. With 3 messages, the reads
            // use indices 0, 1 and 2 and leave _readCount at 0→1→2→3. Returns whether ReadData
            // gave a nonzero result.
            return (this._deviceDataProvider.ReadData((uint)this._mmsList[this._readCount++].ID, this.OnResponseReadInternal) != 0);
        }

        private void OnResponseReadInternal(bool isEnd)
        {
            string recentActionName = this._deviceDataProvider.LastActionResponse.actionFlag.ToString();

            //  call progress
            this.NotifyProgressToService();

            // Continuing the 3-message example, the responses see _readCount values of 1 and 2 and
            // start the next read each time. At 3 the chain stops and the load is reported
            // finished.
            if (this._readCount < this._mmsList.Count)
            {
                this.RequestReadToDENG();
            }
            else
            {
                this._onResponseLoad(isEnd);
            }
        }

        internal override object MakeChangeLog(EntrySaveData oldData, EntrySaveData newData)
        {
            // Sets _totalCount to the number of MMS entries in the new data, or 0 when there is
            // none. The new data itself is returned as the change log.
            if (newData != null && newData.MMSList != null)
            {
                this._totalCount = newData.MMSList.Count;
            }
            else
            {
                this._totalCount = 0;
            }
            return newData;
        }
    }
}
