using System.Diagnostics;

using Kies.Common.DeviceServiceLib.DeviceDataService.Calendar;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;

using DeviceDataServiceLib;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// The calendar on the phone: events, D-days and to-dos in one CalendarItems, each kind through
    /// its own store (the to-do store is the one the device host takes out for a calendar export
    /// without to-dos). The stores take the change log that the calendar page records in the items
    /// it saves.
    /// </summary>
    public class CalendarDeviceService : PimsDeviceServiceBase<CalendarItems>
    {
        public CalendarDeviceService(IDeviceConnection deviceConnection, OnStateChanged stateChanged, bool isSupportedDevice)
            : base(deviceConnection, "Calendar", stateChanged, isSupportedDevice)
        {
            Log("");
            _data = new CalendarItems();

            _privacyLockTyprForWidgets.Add(PrivacyLockType.CALENDAR);
            _privacyLockTyprForWidgets.Add(PrivacyLockType.TASK);
            _privacyLockTyprForWidgets.Add(PrivacyLockType.DDAY);

            if (deviceConnection == null || !isSupportedDevice)
                return;

            _data.ModelName = deviceConnection.Parent.ModelName;
            _data.Platform = deviceConnection.Parent.Platform;

            IDeviceProfile profile = _deviceProfileForApp;
            if (profile != null)
            {
                _data.IsSupportEvent = profile.CheckItem((int)PROFILECATEGORY_CALENDAR.DeviceSupportCalendar);
                _data.IsSupportDDay = profile.CheckItem((int)PROFILECATEGORY_CALENDAR.DeviceSupportDDay);
                _data.IsSupportTask = profile.CheckItem((int)PROFILECATEGORY_CALENDAR.DeviceSupportTodo);
                // These three are "TRUE"/"FALSE" values, not nodes whose presence tells.
                _data.IsSupportMultiLocalCalendar = profile.GetPropertyValueBoolean((int)PROFILECATEGORY_CALENDAR.SupportMultiLocalCalendar, false);
                _data.IsSupportExceptionRecurrence = profile.GetPropertyValueBoolean((int)PROFILECATEGORY_CALENDAR.SupportExceptionRecurrence, false);
                _data.IsSupportTodoGroup = profile.GetPropertyValueBoolean((int)PROFILECATEGORY_CALENDAR.SupportTodoGroup, false);

                // The contact groups serve as the events' categories where the phone has them
                // (the category field of the schedule node).
                if (profile.GetFieldInfo((int)PROFILECATEGORY_CALENDAR.CalendarDataFieldCategory, "Schedule") != null)
                    _dataStores.Add(new PhonebookDeviceDataStoreForCalendar(deviceConnection, "Phonebook", "PHONEBOOK", tagDATASTORE.DATASTORE_PIM_CONTACT, tagDATATYPE.DATATYPE_NONE, true));
            }

            // Events are always kept; D-days and to-dos only where the phone has them.
            _dataStores.Add(new EventDeviceDataStore(deviceConnection, "Calendar", "Calendar", tagDATASTORE.DATASTORE_PIM_CALENDAR, tagDATATYPE.DATATYPE_PIM_CALENDAR, profile, true));
            if (_data.IsSupportDDay)
                _dataStores.Add(new DDayDeviceDataStore(deviceConnection, "DDay", "DDay", tagDATASTORE.DATASTORE_PIM_CALENDAR_DDAY, tagDATATYPE.DATATYPE_PIM_CALENDAR_DDAY, profile, true));
            if (_data.IsSupportTask)
                _dataStores.Add(new TaskDeviceDataStore(deviceConnection, "Task", "Task", tagDATASTORE.DATASTORE_PIM_CALENDAR_TODO, tagDATATYPE.DATATYPE_PIM_TODO, profile, true));
        }

        ~CalendarDeviceService()
        {
            Dispose(false);
        }

        public override object GetItems()
        {
            if (State != ServiceState.Loaded && State != ServiceState.Saved)
            {
                Log("State is invalid.");
                Trace.WriteLine("[CalendarDeviceService]Device Data == null");
                return null;
            }

            return _data.Clone();
        }
    }
}
