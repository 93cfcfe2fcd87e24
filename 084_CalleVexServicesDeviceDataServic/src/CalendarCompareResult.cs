/*
 * Holds two public lists of calendar items, one for added and one for updated entries. The empty
 * constructor leaves both lists null, so a caller must assign them before use.
 */
using System.Collections.Generic;
using CalleVex.Common.Interfaces;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using System.Data.OleDb;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;

using System.Diagnostics.Eventing;
using DeviceDataServiceLib;
using System.Windows;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    class CalendarCompareResult
    {
        public List<CalendarItem> added;
        public List<CalendarItem> updated;

        public CalendarCompareResult()
        {
        }
    }
}
