/*
 * Reads SMS messages from the device's "MESSAGE" stream into the caller's data, keeping only those
 * that fit the two-phone mode. It also records whether the connection supports sending messages.
 * Saving is done only by deleting SMS entries by ID. The change log is the new data itself, and
 * its SMS count becomes the total.
 */
namespace CalleVex.Services.DeviceDataServiceImpl
{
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
    /// Device Data Store for SMS
    /// </summary>
    internal class SMSDeviceDataStore : PimsDeviceDataStoreBase<EntrySaveData>
    {
        
        public SMSDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, tagDATASTORE dataStore, tagDATATYPE itemType)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
        }

        /// <summary>
        /// Load SMS Message
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool LoadDataFromDB(ref EntrySaveData data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // Without a connection, IsSupportSend is left at whatever value data already had.
            if (this._connection != null)
            {
                data.IsSupportSend = this._connection.CheckSupportApp((int)CalleVex.Common.Util.PROFILECATEGORY_DEVICE.MessageSender);
            }
            List<IDataItem> messageList = this._deviceDataProvider.GetDataStream("MESSAGE", "Message");

            // A null stream makes the load report false, and no messages are added.
            if (messageList != null)
            {
                foreach (IDataItem dataItem in messageList)
                {
                    MessageSMSInfo smsInfo = new MessageSMSInfo(dataItem);

                    // DataMode keeps Home messages, VoiceMode keeps Business messages and None
                    // keeps all of them; any other mode keeps none.
                    if ((_twoPhoneMode == TwoPhoneModeType.DataMode && smsInfo.Mode == SMSMode.Home)
                        || (_twoPhoneMode == TwoPhoneModeType.VoiceMode && smsInfo.Mode == SMSMode.Business)
                        || _twoPhoneMode == TwoPhoneModeType.None)
                    {
                        data.MessageList.Add(smsInfo);
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Save SMS message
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
            this._onResponseSave = onResponseSave;
            // The items come from ev.Argument; the changeLog parameter is not read here.
            EntrySaveData newData = ev.Argument as EntrySaveData;
            ObservableCollection<IMessageInfo> deleteItemList = newData.MessageList;
            bool isRequested = false;

            foreach (IMessageInfo messageItem in deleteItemList)
            {
                // Only items typed "SMS" are deleted; other message types in the same list are
                // skipped.
                if (messageItem.MessageType == "SMS")
                {
                    // One delete request is made per SMS item, so RecentActionID ends up holding
                    // the ID of the last request.
                    this.RecentActionID = this._deviceDataProvider.DeleteItem((uint)messageItem.ID, this.OnResponseSaveInternal);
                    isRequested = true;
                }
            }

            // True only if at least one delete request was made.
            return isRequested;
        }

        internal override object MakeChangeLog(EntrySaveData oldData, EntrySaveData newData)
        {
            // Sets _totalCount to the number of SMS entries in the new data, or 0 when there is
            // none.
            if (newData != null && newData.SMSList != null)
            {
                this._totalCount = newData.SMSList.Count;
            }
            else
            {
                this._totalCount = 0;
            }
            return newData;
        }
    }
}
