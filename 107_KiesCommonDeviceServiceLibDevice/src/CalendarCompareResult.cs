using System.Collections.Generic;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    class CalendarCompareResult {
        /// <summary>
        /// No list is initialized here, so each field stays null until assigned.
        /// </summary>
        public List<CalendarItem> added;
        public List<CalendarItem> updated;
        public List<CalendarGroupItem> addedGroup;
        public List<TodoGroupItem> addedTodoGroup;
    }
}
