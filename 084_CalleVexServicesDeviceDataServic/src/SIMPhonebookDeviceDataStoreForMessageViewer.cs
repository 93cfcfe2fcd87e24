using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using DeviceDataServiceLib;



namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Read-only store of SIM contacts for the message viewer. The data store value picks the first
    /// or second SIM.
    /// </summary>
    class SIMPhonebookDeviceDataStoreForMessageViewer : PimsDeviceDataStoreBase<EntrySaveData>
    {
        /// <summary>
        /// constructor(base)
        /// </summary>
        /// <param name="appName">application Name</param>
        /// <param name="dataStore">dataStore Type</param>
        /// <param name="itemType">dataType</param>
        public SIMPhonebookDeviceDataStoreForMessageViewer(IDeviceConnection connection, string appNameForDataEngine, string appName, tagDATASTORE dataStore, tagDATATYPE itemType)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
        }

        /// <summary>
        /// Load contact data from data engine
        /// </summary>
        /// <param name="data">to load data</param>
        /// <returns>load operation type</returns>
        public override bool LoadDataFromDB(ref EntrySaveData data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            Log("");

            // Any store other than SIM is read from the SIM2 source. Its table comes from
            // GetTableNameByDataStore, which is null for anything besides SIM and SIM_DS.
            string app = this._dataStore == tagDATASTORE.SIM ? "SIM" : "SIM2";
            List<IDataItem> SIMPhonebookDataItem = this._deviceDataProvider.GetDataStream(app, GetTableNameByDataStore(this._dataStore));

            if (SIMPhonebookDataItem != null)
            {
                foreach (IDataItem dataItem in SIMPhonebookDataItem)
                {
                    PhonebookItem phonebookItem = new PhonebookItem();
                    phonebookItem.MakeDevSIMPhoneBookItemList(dataItem);

                    // The same inverted pairing as phone contacts: DataMode keeps business,
                    // VoiceMode keeps home.
                    if ((_twoPhoneMode == TwoPhoneModeType.DataMode && phonebookItem.TwophoneMode == PhonebookItem.TwoPhoneMode_Business)
                        || (_twoPhoneMode == TwoPhoneModeType.VoiceMode && phonebookItem.TwophoneMode == PhonebookItem.TwoPhoneMode_Home)
                        || _twoPhoneMode == TwoPhoneModeType.None)
                    {
                        // Appends to the caller's list without replacing it, so data and its
                        // PhonebookList must already exist.
                        data.PhonebookList.Add(phonebookItem);
                    }
                }
                return true;
            }
            else
            {
                // A missing stream is still reported as success, with no contacts added.
                return true;
            }
        }

        /// <summary>
        /// Stubbed - should not be called for contacts.
        /// </summary>
        /// <param name="newData">new data to save</param>
        /// <param name="oldData">old data read from pims before app's edit</param>
        /// <returns>save operation type</returns>
        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            return false;
        }

        /// <summary>
        /// Stubbed - should not be called for contacts.
        /// </summary>
        /// <param name="newData">new data to save</param>
        /// <param name="oldData">old data read from pims before app's edit</param>
        /// <returns>if saving is requested</returns>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            return false;
        }

        /// <summary>
        /// Maps the two SIM slots to their table names and returns null for any other store.
        /// </summary>
        private string GetTableNameByDataStore(tagDATASTORE dataStore)
        {
            string tableName = null;

            if (dataStore == tagDATASTORE.SIM)
                tableName = "SIM_PHONEBOOK";
            else if (dataStore == tagDATASTORE.SIM_DS)
                tableName = "SIM_PHONEBOOK2";

            return tableName;
        }
    }
}
