/*
 * Pushes calendar changes to a device data store, keeping only items whose CalendarType equals the
 * given filter. Added items are created, then updated items are updated, then deleted items are
 * deleted. Each group with at least one matching item is wrapped in its own
 * StartSession/EndSession pair, and the item count passed to StartSession is that group's filtered
 * count. The session type differs per group: auto-sync create, update or delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Data;
using DeviceDataServiceLib;
using SyncServiceLib;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    internal class DeviceActionHelper<T>
    {
        /// <summary>
        /// Store that receives every session and item call; it is set once in the constructor.
        /// </summary>
        PimsDeviceDataStoreBase<T> _dataStore;

        ActionResultHandler _onResponseSaveInternal;

        public DeviceActionHelper(PimsDeviceDataStoreBase<T> dataStore, ActionResultHandler onResponseSaveInternal)
        {
            _dataStore = dataStore;

            _onResponseSaveInternal = onResponseSaveInternal;
        }

        /// <summary>
        /// Returns true in every case, and a group with no matching items opens no session.
        /// Example: of 3 added items, 2 match the filter, so a create session of size 2 is opened
        /// and CreateItem is called twice.
        /// </summary>
        public bool SaveToDevice(List<CalendarItem> added, List<CalendarItem> updated, List<CalendarItem> deleted, 
                                 CalendarEnumType typeFilter)
        {
            List<CalendarItem> list = new List<CalendarItem>();
            ulong sessionid;

            list = added.FindAll(delegate(CalendarItem item)
            {
                return item.CalendarType == typeFilter;
            }
            );

            // The filtered count is passed as the session size, so it equals the number of
            // CreateItem calls made before EndSession.
            if (list.Count > 0)
            {
                //CREATE
                sessionid = _dataStore.StartSession((uint)tagITEM_SESSION.CREATE_SESSION_AUTO_SYNC, (uint)list.Count);

                list.ForEach(delegate(CalendarItem item)
                {
                    _dataStore.CreateItem((uint)item.RecordID);
                }
                );
                _dataStore.EndSession(sessionid);
            }

            list = updated.FindAll(delegate(CalendarItem item)
            {
                return item.CalendarType == typeFilter;
            }
            );

            if (list.Count > 0)
            {
                //UPDATE
                sessionid = _dataStore.StartSession((uint)tagITEM_SESSION.UPDATE_SESSION, (uint)list.Count);

                list.ForEach(delegate(CalendarItem item)
                {
                    _dataStore.UpdateItem((uint)item.RecordID);
                }
                );

                _dataStore.EndSession(sessionid);
            }

            // Deletes run last, after the create and update sessions have been closed.
            DeleteItemsFromDevice(deleted, typeFilter);

            return true;
        }

        private void DeleteItemsFromDevice(List<CalendarItem> deleteItems, CalendarEnumType typeFilter)
        {
            ulong sessionid;

            int cnt = deleteItems.Count(delegate(CalendarItem item)
            {
                return item.CalendarType == typeFilter;
            }); // Similar to 'FindAll' 

            // The count from the first pass sizes the delete session. The same predicate then
            // selects the items, so the size and the number of DeleteItem calls agree.
            if (cnt > 0)
            {
                sessionid = _dataStore.StartSession((uint)tagITEM_SESSION.DELETE_SESSION, (uint)cnt);

                List<CalendarItem> tmpDelList = deleteItems.FindAll(delegate(CalendarItem item)
                {
                    return item.CalendarType == typeFilter;
                });

                tmpDelList.ForEach(delegate(CalendarItem item)
                {
                    _dataStore.DeleteItem((uint)item.RecordID);
                }
                );

                _dataStore.EndSession(sessionid);
            }
        }
    }
}
