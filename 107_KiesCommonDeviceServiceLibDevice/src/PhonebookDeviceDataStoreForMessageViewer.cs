/*
 * Serves phonebook entries to the message viewer. It reads the "Phonebook"/"PHONEBOOK" data stream
 * from the device data provider and wraps each raw item in a PhonebookItem. Entries are kept only
 * if they match the store's two-phone mode. Nothing is written back: the MTP saves throw
 * NotSupportedException, SaveDataToDB does nothing and returns true, and RequestSaveToDENG just
 * reports success.
 */
using System;
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceManagement;


using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using System.ComponentModel;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    class PhonebookDeviceDataStoreForMessageViewer : PimsDeviceDataStoreBase<EntrySaveData>
    {
        public PhonebookDeviceDataStoreForMessageViewer(IDeviceConnection connection, string appNameForDataEngine, string appName, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE itemType)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            _deviceDataProvider.EnableLoadedDataCache = false;
        }
        public override bool SaveDataByMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave, NotifyProgressHandler onNotifyProgress)
        {
            throw new NotSupportedException();
        }

        public override bool SaveDataByImportMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave, NotifyProgressHandler onNotifyProgress)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Appends matching entries to data.PhonebookList without clearing it first. A null data
        /// gets a new EntrySaveData, so the ref caller still receives the result.
        /// </summary>
        public override bool LoadDataFromDB(ref EntrySaveData data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            if (data == null)
            {
                data = new EntrySaveData();
            }

            List<IDataItem> listContRawdata = this._deviceDataProvider.GetDataStream("Phonebook", "PHONEBOOK");
            if (listContRawdata != null)
            {
                foreach (IDataItem rawData in listContRawdata)
                {
                    PhonebookItem devMatchedRecordItem = new PhonebookItem();
                    devMatchedRecordItem.MakeDevPhoneBookItemList(rawData);
                    // Business mode keeps entries whose TwophoneMode is "business", Home mode
                    // keeps "home", and Disable keeps every entry. For example, a "home" entry
                    // under Business mode is skipped.
                    if((_twoPhoneMode == TwoPhoneModeType.Business && devMatchedRecordItem.TwophoneMode == "business") ||
                       ((_twoPhoneMode == TwoPhoneModeType.Home && devMatchedRecordItem.TwophoneMode == "home") ||
                        (_twoPhoneMode == TwoPhoneModeType.Disable)))
                    data.PhonebookList.Add(devMatchedRecordItem);
                }
                // Returns true whenever the stream exists, even if no entry matched; false only
                // when the stream is null.
                return true;
            }
            return false;

        }

        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            return true;
        }

        /// <summary>
        /// Calls the save handler with true at once, so callers see the save finish without any
        /// data being sent.
        /// </summary>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            onResponseSave(true);
            return true;
        }
    }
}
