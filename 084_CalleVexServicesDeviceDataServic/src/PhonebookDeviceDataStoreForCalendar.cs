/*
 * Keeps calendar category items in the phonebook PB_GROUP table of a device. LoadDataFromDB reads
 * the PB_GROUP data stream into CategoryItems. SaveDataToDB inserts each added category into a
 * local database file and puts the new record IDs in ev.Result. RequestSaveToDENG then reads that
 * ID list from ev.Result and asks the device data provider to save each ID as a group inside one
 * update session. SaveDataToDB must therefore run first, on the same event arguments.
 */
using CalleVex.Common.Interfaces.DeviceManagement;
using DeviceDataServiceLib;
using SyncServiceLib;
using System;
using System.Collections.Generic;
using System.Linq;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Data;
using System.ComponentModel;
using CalleVex.Common; using CalleVex.Common.Util;

#pragma warning disable 1591
namespace CalleVex.Services.DeviceDataServiceImpl
{
    internal class PhonebookDeviceDataStoreForCalendar : PimsDeviceDataStoreBase<CalendarItems>
    {
        /// <summary>
        /// Holds the worker passed to the most recent RequestSaveToDENG call.
        /// </summary>
        private BackgroundWorker _curBackgroundWorker = null;

        public PhonebookDeviceDataStoreForCalendar(IDeviceConnection connection,
                                       string appNameForDataEngine,
                                       string appName,
                                       tagDATASTORE dataStore,
                                       tagDATATYPE itemType,
                                       bool isForceMakeChangeLog)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            _isForceMakeChangeLog = isForceMakeChangeLog;
        }
        
        /// <summary>
        /// CategoryItems is cleared before the null check, so a null stream leaves it empty and the
        /// method returns false. Each data item becomes one CategoryItem, and only the SUID and
        /// NAME properties are read, while other names are ignored.
        /// </summary>
        public override bool LoadDataFromDB(ref CalendarItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            List<IDataItem> list = _deviceDataProvider.GetDataStream("Phonebook", "PB_GROUP");

            data.CategoryItems.Clear();

            if (list == null)
                return false;

            foreach (IDataItem idataitem in list)
            {
                CategoryItem item = new CategoryItem();

                List<IProperty> properties = list[list.IndexOf(idataitem)].PropertyList;

                foreach (IProperty proptety in properties)
                {
                    // Each property value is cast straight to string before it is matched by Name
                    // below.
                    string value  = (string)properties[properties.IndexOf(proptety)].Value;
                    switch (properties[properties.IndexOf(proptety)].Name)
                    {
                         case "SUID":
                            {
                                int temp_i = 0;
                                // A SUID that does not parse leaves temp_i at 0, so that item gets
                                // SUID 0.
                                Int32.TryParse(value.ToString(), out temp_i);
                                item.SUID = temp_i;
                            }
                            break;

                        case "NAME":
                            {
                                item.Name = value.ToString();
                            }
                            break;
                    }
                }

                data.CategoryItems.Add(item);
            }
            return true;
        }

        /// <summary>
        /// When there are no added categories it returns false and leaves ev.Result unset.
        /// Otherwise ev.Result holds one record ID per added item, in the same order.
        /// </summary>
        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            CalendarItems data = ev.Argument as CalendarItems;

            if (data.AddedCategoryItems.Count == 0)
                return false;

            List<UInt32> recordIDList = AddItem(data.AddedCategoryItems);
            ev.Result = recordIDList;

            return true;
        }

        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            _onResponseSave = onResponseSave;

            _curBackgroundWorker = worker;

            CalendarItems data = ev.Argument as CalendarItems;

            if (data.AddedCategoryItems.Count == 0)
                return false;

            // The session size is the count of IDs from SaveDataToDB, and one save request is sent
            // per ID.
            List<UInt32> recordIDList = ev.Result as List<uint>; ;

            ulong sessionID = StartSession((uint)tagITEM_SESSION.UPDATE_SESSION, (uint)recordIDList.Count);

            foreach (UInt32 recordID in recordIDList)
            {
                // The device provider delivers each save's response to OnResponseSaveInternal. The
                // handler passed to this method is kept in _onResponseSave.
                _deviceDataProvider.SaveItemInDeviceEx(
                    tagDATATYPE.PB_DATATYPE_GROUP,
                    recordID,
                    OnResponseSaveInternal);
            }

            EndSession(sessionID);

            return true;
        }

        private List<UInt32> AddItem(List<CategoryItem> addedItemList)
        {
            List<UInt32> recordIDList = new List<uint>();

            foreach (CategoryItem item in addedItemList)
            {
                recordIDList.Add(CreateCategoryQuery(item));
            }

            return recordIDList;
        }

        /// <summary>
        /// Opens the connection's database file, inserts one PB_GROUP row holding the item's name
        /// and returns the table's last ID. On any exception it logs the message, closes the file
        /// and returns 0.
        /// </summary>
        public UInt32 CreateCategoryQuery(CategoryItem item)
        {
            IDeviceDataService deviceDataService = ServiceManager.Resolve<IDeviceDataService>();

            #region create query
            CalleVex.Services.DeviceDataServiceImpl.Calendar.CalendarDBHandler dbHandler = new Calendar.CalendarDBHandler(_connection, false);

            // D8 pads the connection ID to eight digits; for example, 42 becomes 00000042.dat.
            string fileName = String.Format("{0:D8}.dat", _connection.DeviceConnectionID);
            string file_path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Multistage\\" + fileName;
            dbHandler.OpenDB(file_path);

            UInt32 recordID = 0;
            String query = "INSERT INTO PB_GROUP(NAME ) VALUES";
            // The name passes through QueryHelper.MakeInsertableString before it is placed inside
            // single quotes.
            String valueStr =
                String.Format("('{0}')",
                QueryHelper.MakeInsertableString(item.Name));

            #endregion

            try
            {
                
                //Write in DB..
                dbHandler.ExecuteQuery(query + valueStr);
                recordID = dbHandler.GetLastIDFromTable("PB_GROUP");
                // CloseDB is called on both the success path and the catch path, so the file is
                // closed whether or not the insert fails.
                dbHandler.CloseDB();
            }
            catch (Exception ex)
            {
                dbHandler.CloseDB();
                OBRARENLogger.Log(String.Format("Error...i={0}", ex.Message), LOG_LEVEL.ERR);
            }
            return recordID;
        }
    }
}
