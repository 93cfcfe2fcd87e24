/*
 * Pushes timetable changes to a device through a PimsDeviceDataStoreBase<T>. Deletions go first,
 * then additions, then modifications. Each batch is wrapped in StartSession with the batch kind
 * and item count, and closed by EndSession with the handle StartSession returned. Only each item's
 * RecordID, cast to uint, reaches the data store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlTypes;
using System.Xml.Serialization;
using System.Security;

using DeviceDataServiceLib;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// T is used only to type the data store; the helper itself handles TimetableItem lists.
    /// </summary>
    class DeviceActionTimetableHelper<T>
    {
        PimsDeviceDataStoreBase<T> _dataStore = null;
        ActionResultHandler _onResponseSaveInternal = null;
        public DeviceActionTimetableHelper(PimsDeviceDataStoreBase<T> dataStore, ActionResultHandler onResponseSaveInternal)
        {
            _dataStore = dataStore;
            _onResponseSaveInternal = onResponseSaveInternal;
        }

        /// <summary>
        /// A null or empty list is skipped, and the method returns true whatever the store calls
        /// do. For example, three added items give StartSession(SESSION_ADD, 3), three CreateItem
        /// calls, then EndSession.
        /// </summary>
        public bool SaveToDevice(List<TimetableItem> added, List<TimetableItem> updated, List<TimetableItem> deleted)
        {
            ulong ulObjNum;

            // Deletions run before additions and updates, so removed records are gone before new
            // ones are created.
            if (deleted != null && deleted.Count > 0)
            {
                this.DeleteItemsFromDevice(deleted);
            }

            // add
            if (added != null && added.Count > 0)
            {
                ulObjNum = _dataStore.StartSession((uint)_START_SESSION.SESSION_ADD, (uint)added.Count);
                added.ForEach((item) => _dataStore.CreateItem((uint)item.RecordID));
                _dataStore.EndSession(ulObjNum);
            }

            // modify
            if (updated != null && updated.Count > 0)
            {
                ulObjNum = _dataStore.StartSession((uint)_START_SESSION.SESSION_MODIFY, (uint)updated.Count);
                updated.ForEach((item) => _dataStore.UpdateItem((uint)item.RecordID));
                _dataStore.EndSession(ulObjNum);
            }

            return true;
        }

        /// <summary>
        /// A null setting makes no device call and still returns true. A given setting opens an add
        /// session of count 1 and writes the timetable profile record by RecoredID.
        /// </summary>
        public bool SaveSettingToDevice(TimetableTimeSettingItem setting)
        {
            if (setting != null)
            {
                ulong ulObjNum = _dataStore.StartSession((uint)_START_SESSION.SESSION_ADD, 1);
                _dataStore.UpdateItemEx(tagDATATYPE.DATETYPE_PROFILE_SUPPORT_TIMETABLE, (uint)setting.RecoredID);
                _dataStore.EndSession(ulObjNum);
            }
            return true;
        }

        /// <summary>
        /// The count check is repeated so the helper also stays safe when handed an empty list
        /// directly.
        /// </summary>
        private void DeleteItemsFromDevice(List<TimetableItem> deleteItems)
        {
            int deleteItemsCount = deleteItems.Count;
            if (deleteItemsCount > 0)
            {
                ulong ulObjNum = _dataStore.StartSession((uint)(_START_SESSION.SESSION_DELETE), (uint)(deleteItemsCount));
                deleteItems.ForEach((item) => _dataStore.DeleteItem((uint)item.RecordID));
                _dataStore.EndSession(ulObjNum);
            }
        }

    }
}
