/*
 * Maps phonebook groups (PB_GROUP rows) to calendar categories, reading them from and adding them
 * to the device's data store. LoadDataFromDB rebuilds CalendarItems.CategoryItems from every
 * PB_GROUP row. SaveDataToDB inserts each added category into a per-connection database file and
 * puts the new SUIDs in ev.Result. RequestSaveToDENG reads those SUIDs back from ev.Result and
 * asks the device data provider to save each group within one session. So SaveDataToDB must run
 * before RequestSaveToDENG with the same DoWorkEventArgs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.ComponentModel;
using Kies.Interface.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Calendar
{
    public class PhonebookDeviceDataStoreForCalendar : PimsDeviceDataStoreBase<CalendarItems>
    {
        private BackgroundWorker _curBackgroundWorker = null;

        public PhonebookDeviceDataStoreForCalendar(IDeviceConnection connection, string appNameForDataEngine, string appName, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE itemType, bool isForceMakeChangeLog)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            this._isForceMakeChangeLog = isForceMakeChangeLog;
        }

        public override bool LoadDataFromDB(ref CalendarItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            List<IDataItem> dataItemList = base.GetFieldValuePairListFromTable("Phonebook", "PB_GROUP", Debug_TableState.SelectAll);

            // The list is cleared before the null check, so a failed read leaves it empty rather
            // than holding stale groups.
            data.CategoryItems.Clear();

            if (dataItemList == null)
            {
                return false;
            }

            foreach (IDataItem dataItem in dataItemList)
            {
                CategoryItem anCategoryItem = new CategoryItem();
                List<IProperty> list = dataItemList[dataItemList.IndexOf(dataItem)].PropertyList;

                foreach (IProperty property in list)
                {
                    // Every property value must be a string: any other type makes this cast throw.
                    String value = (String)list[list.IndexOf(property)].Value;

                    switch (list[list.IndexOf(property)].Name)
                    {
                        case "SUID":                            
                            int suid = 0;
                            // A value that does not parse leaves suid at 0, so "12" gives 12 but
                            // "abc" gives 0.
                            int.TryParse((value.ToString()), out suid);
                            anCategoryItem.SUID = suid;
                            break;

                        case "NAME":
                            anCategoryItem.Name = value.ToString();
                            break;

                        // Columns other than SUID and NAME are ignored.
                        default:
                            break;
                    }
                }

                data.CategoryItems.Add(anCategoryItem);
            }

            return true;
        }

        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            CalendarItems data = ev.Argument as CalendarItems;

            if (data == null)
            {
                return false;
            }

            // With nothing added, ev.Result is never set, so a later RequestSaveToDENG call with
            // these arguments also returns false.
            if (data.AddedCategoryItems.Count == 0)
            {
                return false;
            }

            List<uint> retsuidList = AddItem(data.AddedCategoryItems);

            // The SUID list is handed on to RequestSaveToDENG through ev.Result.
            ev.Result = retsuidList;

            return true;
        }

        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, Kies.Common.DeviceServiceLib.Interface.DeviceDataService.ActionResultHandler onResponseSave)
        {

            // The handler and worker are stored before any early return, so they are replaced even
            // when nothing is sent.
            _onResponseSave = onResponseSave;
            _curBackgroundWorker = worker;
            CalendarItems data = ev.Argument as CalendarItems;
            if (data == null)
            {
                return false;
            }

            if (data.AddedCategoryItems.Count == 0)
            {
                return false;
            }

            List<uint> retSUIDList = ev.Result as List<uint>;

            if (retSUIDList == null)
            {
                return false;
            }

            // The session is sized by the number of SUIDs, so three added categories give a count
            // of 3. Each save call's response arrives through OnResponseSaveInternal.
            ulong session = StartSession((uint)NotifyTypeTag.NOTIFY_TYPE_SIMPLE, (uint)retSUIDList.Count);

            foreach (uint suid in retSUIDList)
            {
                _deviceDataProvider.SaveItemInDeviceEx(
                    DeviceDataServiceLib.tagDATATYPE.GROUP,
                    suid,
                    OnResponseSaveInternal);
            }

            EndSession(session);

            return true;
        }

        private List<uint> AddItem(List<CategoryItem> addedItemList)
        {
            List<uint> retUIDList = new List<uint>();

            foreach (CategoryItem addedItem in addedItemList)
            {
                // Output order matches input order, and a failed insert contributes 0 at its
                // position.
                retUIDList.Add(CreateCategoryQuery(addedItem));
            }

            return retUIDList;
        }




        public uint CreateCategoryQuery(CategoryItem item)
        {
            //!   データベースを処理するCalendarDBHandlerクラスのインスタンス生成
            CalendarDBHandler db = new CalendarDBHandler(_connection, false);

            //!   モデル毎の接続IDによってデータベース情報のパスを取得する。
            string fileName = string.Format("{0:D8}.dat", ((IDeviceConnectionInfo)_connection).DeviceConnectionID);
            // The file name is the connection ID padded to eight digits, so ID 42 gives
            // "00000042.dat". The cast requires _connection to implement IDeviceConnectionInfo.
            string strDBFullPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Multistage\\" + fileName;

            //!   取得したデータベースの情報のパスを引数として渡して、データベースにオープンする。
            db.OpenDB(strDBFullPath);

            uint suid = 0;
            string queryString = "INSERT INTO PB_GROUP(NAME ) VALUES";
            // The name is passed through MakeInsertableString and wrapped in single quotes to form
            // the VALUES clause.
            string valueString = string.Format("('{0}')", QueryHelper.MakeInsertableString(item.Name));
            string queryALl = queryString + valueString;

            try
            {
                db.ExecuteQuery(queryALl);
                // The new row's ID is read right after the insert and becomes the returned SUID.
                suid = db.GetLastIDFromTable("PB_GROUP");
                db.CloseDB();
            }
            catch (Exception ex)
            {
                // On any failure the database is closed and the message is logged, and suid stays
                // 0 for the caller.
                db.CloseDB();
                KiesLogger.Log(string.Format("Error...i={0}", ex.Message), LOG_LEVEL.Error);
            }
            return suid;
        }          
    }
}
