/*
 * Writes timetable changes to a device data store, giving each kind of change its own session.
 * Deletions go first, then inserts, then updates. Each batch opens with StartSession, which takes
 * the operation mode and the item count, then makes one store call per record, then closes with
 * EndSession. A separate method pushes one time setting in a one-item session. Both public methods
 * return true unless a store call throws.
 */
using System;
using System.Collections.Generic;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using DeviceDataServiceLib;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    internal class DeviceActionTimetableHelper<T>
    {
        /// <summary>
        /// Store that receives every session and item call; the helper adds no locking or state of
        /// its own.
        /// </summary>
        private PimsDeviceDataStoreBase<T> _dataStore;

        private ActionResultHandler _onResponseSaveInternal;


        public DeviceActionTimetableHelper(PimsDeviceDataStoreBase<T> dataStore, ActionResultHandler onResponseSaveInternal)
        {
            _dataStore = dataStore;
            _onResponseSaveInternal = onResponseSaveInternal;
        }


        private void DeleteItemsFromDevice(List<TimetableItem> deleteItems)
        {
            // An empty list opens no session at all, and a null list throws here.
            if (deleteItems.Count > 0)
            {
                // The count passed here matches the number of DeleteItem calls made before
                // EndSession.
                ulong SessionId = _dataStore.StartSession((uint)OperationMode.Delete, (uint)deleteItems.Count);
                deleteItems.ForEach(item =>
                {
                    _dataStore.DeleteItem((uint)item.RecordID);
                });
                _dataStore.EndSession(SessionId);
            }
        }

        public bool SaveToDevice(List<TimetableItem> added, List<TimetableItem> updated, List<TimetableItem> deleted)
        {
            // Deletions are always sent before inserts and updates, so a record ID deleted and
            // added in one save ends up created.
            DeleteItemsFromDevice(deleted);

            if (added.Count > 0)
            {
                ulong SessionId = _dataStore.StartSession((uint)OperationMode.Insert, (uint)added.Count);
                added.ForEach(item =>
                {
                    _dataStore.CreateItem((uint)item.RecordID);
                });
                _dataStore.EndSession(SessionId);
            }

            if (updated.Count > 0)
            {
                ulong SessionId = _dataStore.StartSession((uint)OperationMode.Update, (uint)updated.Count);
                updated.ForEach(item =>
                {
                    _dataStore.UpdateItem((uint)item.RecordID);
                });
                _dataStore.EndSession(SessionId);
            }
            // The result does not reflect what the store did; only an exception from the store
            // reports failure.
            return true;
        }


        public bool SaveSettingToDevice(CalleVex.Common.Data.TimetableTimeSettingItem setting)
        {
            // A null setting skips the store entirely but still returns true.
            if (setting != null)
            {
                ulong SessionId = _dataStore.StartSession((uint)OperationMode.Insert, 1);

                _dataStore.UpdateItemEx((tagDATATYPE)19, (uint)setting.RecoredID);

                _dataStore.EndSession(SessionId);
            }
            return true;
        }
    }
}
