/*
 * Checks how the to-do store builds its change log from a page of calendar data. The store is made
 * by reflection without its constructor and given the calendar type, table name and force flag
 * that its base classes keep. The base class's private MakeChangeLog is then invoked on it. With
 * the flag on, the log is filtered from the new data's own log; with it off, it comes from the new
 * items alone. TotalCount after each call is checked as well.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using CalendarEnumType = CalleVex.Common.Data.CalendarEnumType;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Calendar;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Xunit;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Tests
{
    public class TaskDeviceDataStoreTests
    {
        /// <summary>
        /// Lets the reflection lookups below find instance members whatever their access.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // The store's constructor opens the phone's data engine; the change log needs none of it,
        // so the store is made without its constructor and given the fields that it sets.
        private static TaskDeviceDataStore NewStore(bool isForceMakeChangeLog)
        {
            var store = (TaskDeviceDataStore)FormatterServices.GetUninitializedObject(typeof(TaskDeviceDataStore));
            // Stops a finalizer from running on an object whose constructor never set its fields.
            GC.SuppressFinalize(store);
            typeof(CalendarTypeDeviceDataStore).GetField("_calendarType", Any).SetValue(store, CalendarEnumType.CALENDARTYPE_TODO);
            typeof(CalendarTypeDeviceDataStore).GetField("_tableName", Any).SetValue(store, "TASK");
            // The flag lives on the generic base closed over CalendarItems, so the field is looked
            // up on that type.
            typeof(PimsDeviceDataStoreBase<CalendarItems>).GetField("_isForceMakeChangeLog", Any).SetValue(store, isForceMakeChangeLog);
            return store;
        }

        private static CalendarItems.ChangeLogClass MakeChangeLog(TaskDeviceDataStore store, CalendarItems oldData, CalendarItems newData)
        {
            return (CalendarItems.ChangeLogClass)typeof(CalendarTypeDeviceDataStore).GetMethod("MakeChangeLog", Any)
                .Invoke(store, new object[] { oldData, newData });
        }

        private static CalendarItem Item(CalendarEnumType type, int id)
        {
            return new CalendarItem { CalendarType = type, RecordID = id };
        }

        [Fact]
        public void ChangeLogHoldsOnlyToDosAndCountsThem()
        {
            CalendarItem newTodo = Item(CalendarEnumType.CALENDARTYPE_TODO, 1);
            CalendarItem changedTodo = Item(CalendarEnumType.CALENDARTYPE_TODO, 2);
            CalendarItem deletedTodo = Item(CalendarEnumType.CALENDARTYPE_TODO, 3);
            CalendarItems newData = new CalendarItems();
            newData.ChangeLog = new CalendarItems.ChangeLogClass();
            newData.ChangeLog.Added.Add(newTodo);
            newData.ChangeLog.Added.Add(Item(CalendarEnumType.CALENDARTYPE_SCHEDULE, 4));
            newData.ChangeLog.Updated.Add(Item(CalendarEnumType.CALENDARTYPE_DDAY, 5));
            newData.ChangeLog.Updated.Add(changedTodo);
            newData.ChangeLog.Deleted.Add(deletedTodo);
            newData.Items.Add(newTodo);
            // Schedule item 4 is both in the added list and among the items, so each mode has to
            // drop it as not a to-do.
            newData.Items.Add(Item(CalendarEnumType.CALENDARTYPE_SCHEDULE, 4));

            // Forced (as the calendar device service makes it): the to-do part of the page's log.
            TaskDeviceDataStore store = NewStore(true);
            CalendarItems.ChangeLogClass log = MakeChangeLog(store, new CalendarItems(), newData);
            Assert.Equal(new[] { newTodo }, log.Added);
            Assert.Equal(new[] { changedTodo }, log.Updated);
            Assert.Equal(new[] { deletedTodo }, log.Deleted);
            // Three, one each of added, updated and deleted to-dos; the schedule and D-day entries
            // aren't counted.
            Assert.Equal(3, store.TotalCount);

            // Not forced: every to-do of the new items is added, none changed or deleted.
            store = NewStore(false);
            log = MakeChangeLog(store, new CalendarItems(), newData);
            Assert.Equal(new[] { newTodo }, log.Added);
            Assert.Empty(log.Updated);
            Assert.Empty(log.Deleted);
            // newTodo is the only to-do among the items, so the count is 1; the updated and
            // deleted entries in the page's log don't appear, and the empty old data gives nothing
            // to update or delete.
            Assert.Equal(1, store.TotalCount);
        }
    }
}
