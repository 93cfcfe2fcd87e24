namespace CalleVex.Services.DeviceDataServiceImpl
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using CalleVex.Common.Interfaces;
    using CalleVex.Common.Interfaces.DeviceDataService;
    using DeviceDataServiceLib;
    using CalleVex.Common.Data;
    using CalleVex.Common.Interfaces.DeviceManagement;
    /// <summary>
    /// Read-only store of phone contacts for the message viewer; both save paths report that
    /// nothing was done.
    /// </summary>
    class PhonebookDeviceDataStoreForMessageViewer : PimsDeviceDataStoreBase<EntrySaveData>
    {
        /// <summary>
        /// constructor(base)
        /// </summary>
        /// <param name="appName">application Name</param>
        /// <param name="dataStore">dataStore Type, pass tagDataStore.Empty for dummy</param>
        /// <param name="itemType">dataType, pass tagDataType.Empty for dummy</param>
        public PhonebookDeviceDataStoreForMessageViewer(IDeviceConnection connection, string appNameForDataEngine, string appName, tagDATASTORE dataStore, tagDATATYPE itemType)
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
            // Replaces the caller's object with a fresh one, so whatever was passed in is
            // discarded rather than appended to.
            data = new EntrySaveData();
            List<IDataItem> phonebookDataItem = this._deviceDataProvider.GetDataStream("Phonebook", "PHONEBOOK");
            if (phonebookDataItem != null)
            {
                foreach (IDataItem dataItem in phonebookDataItem)
                {
                    PhonebookItem phonebookItem = new PhonebookItem();
                    phonebookItem.MakeDevPhoneBookItemList(dataItem);

                    // The mapping is inverted compared with messages: DataMode keeps business
                    // contacts, VoiceMode keeps home contacts, None keeps all.
                    if ((_twoPhoneMode == TwoPhoneModeType.DataMode && phonebookItem.TwophoneMode == PhonebookItem.TwoPhoneMode_Business)
                    || (_twoPhoneMode == TwoPhoneModeType.VoiceMode && phonebookItem.TwophoneMode == PhonebookItem.TwoPhoneMode_Home)
                    || _twoPhoneMode == TwoPhoneModeType.None)
                    {
                        data.PhonebookList.Add(phonebookItem);
                    }
                }
                // Both branches succeed, so a missing stream yields an empty contact list rather
                // than a failure.
                return true;
            }
            else
            {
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
    }
}
