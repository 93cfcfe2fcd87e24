/*
 * Reads SIM phonebook entries from a connected device into an EntrySaveData and keeps only those
 * matching the current two-phone mode, while its save overrides write nothing. The constructor
 * turns off the provider's loaded-data cache. LoadDataFromDB then chooses the stream name and
 * table from the same data store value.
 */
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using DeviceDataServiceLib;
using System.Collections.Generic;
using System.ComponentModel;


namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    class SIMPhonebookDeviceDataStoreForMessageViewer : PimsDeviceDataStoreBase<EntrySaveData>
    {
        public SIMPhonebookDeviceDataStoreForMessageViewer(Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection connection, string appNameForDataEngine, string appName, tagDATASTORE dataStore, tagDATATYPE itemType)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            _deviceDataProvider.EnableLoadedDataCache = false;
        }

        public override bool LoadDataFromDB(ref EntrySaveData data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            if (data == null)
            {
                data = new EntrySaveData();
            }
            Log("");

            // Any store other than DATASTORE_SIM maps to "SIM2"; for DATASTORE_SIM2 this pairs
            // with table "SIM_PHONEBOOK2".
            string dataStoreString = (_dataStore == tagDATASTORE.DATASTORE_SIM) ? "SIM" : "SIM2";
            List<IDataItem> simPhonebookList = _deviceDataProvider.GetDataStream(dataStoreString, GetTableNameByDataStore(_dataStore));
            // A null list adds nothing, and the method still returns true, so data stays empty
            // when it was just created.
            if (simPhonebookList != null)
            {
                foreach (IDataItem dataItem in simPhonebookList)
                {
                    PhonebookItem phonebookItem = new PhonebookItem();
                    phonebookItem.MakeDevSIMPhoneBookItemList(dataItem);
                    // && binds tighter than ||, so Both accepts every item, while Business or Home
                    // accepts only items whose mode string matches exactly, case included.
                    if (_twoPhoneMode == TwoPhoneModeType.Business && phonebookItem.TwophoneMode == "business"
                        || _twoPhoneMode == TwoPhoneModeType.Home && phonebookItem.TwophoneMode == "home"
                        || _twoPhoneMode == TwoPhoneModeType.Both)
                    {
                        data.PhonebookList.Add(phonebookItem);
                    }
                }
                return true;
            }

            return true;
        }

        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            return false;
        }

        public override bool RequestSaveToDENG(object changeLog,
            BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            // The callback is told the save succeeded, even though nothing is sent and false is
            // returned.
            onResponseSave(true);
            return false;
        }

        /// <summary>
        /// Any store other than SIM or SIM2 yields a null table name.
        /// </summary>
        private string GetTableNameByDataStore(tagDATASTORE dataStore)
        {
            string tableName = null;
            if (dataStore == tagDATASTORE.DATASTORE_SIM)
            {
                tableName = "SIM_PHONEBOOK";
            }
            else if (dataStore == tagDATASTORE.DATASTORE_SIM2)
            {
                tableName = "SIM_PHONEBOOK2";
            }

            return tableName;
        }
    }
}
