/*
 * Builds a minimal .pmp organizer file in memory and checks that one schedule record is imported
 * as a CalendarItem. A DDF_SCHEDULER record is filled at field offsets taken from its marshalled
 * layout. The record is placed after a header table whose first entry gives its size and position,
 * then the file is written to disk and loaded through ImportPrePIMSData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using Xunit;

namespace CalleVex.Services.DeviceDataServiceImpl.Tests
{
    /// <summary>
    /// A file of the older organizer (.pmp) as the local calendar service imports it: a header
    /// table at byte 160 whose first entry locates the schedule records.
    /// </summary>
    public class OrganizerFileImportTests
    {
        /// <summary>
        /// Copies ASCII text to a field's marshalled offset with no terminator; the record starts
        /// zeroed, so the unused tail of each field stays zero.
        /// </summary>
        private static void Put(byte[] record, string field, string text)
        {
            int offset = (int)Marshal.OffsetOf(typeof(DDF_SCHEDULER), field);
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            Array.Copy(bytes, 0, record, offset, bytes.Length);
        }

        [Fact]
        public void ImportsTheScheduleRecordsOfTheFile()
        {
            // Marshal.SizeOf gives the unmanaged layout size that the loader's record offsets use.
            int size = Marshal.SizeOf(typeof(DDF_SCHEDULER));
            byte[] record = new byte[size];
            Put(record, "Title", "Dentist");
            Put(record, "startTime", "01301");
            Put(record, "endTime", "02451");
            Put(record, "startDate", "20090315T000000Z");
            Put(record, "endDate", "20090315T000000Z");

            // Here 160 + 72 * 6 = 592, so the schedule section sits right after the table area and
            // the file is 592 + size bytes long.
            int sectionStart = 160 + 72 * 6;
            byte[] file = new byte[sectionStart + size];
            int entry = 160;
            // Size and section offset are written little-endian, low byte first, at entry bytes
            // 40–41 and 48–49; byte 44 holds 1, matching the single record.
            file[entry + 40] = (byte)size;
            file[entry + 41] = (byte)(size >> 8);
            file[entry + 44] = 1;
            file[entry + 48] = (byte)sectionStart;
            file[entry + 49] = (byte)(sectionStart >> 8);
            Array.Copy(record, 0, file, sectionStart, size);

            string path = Path.Combine(Path.GetTempPath(), "organizer-" + Guid.NewGuid().ToString("N") + ".pmp");
            File.WriteAllBytes(path, file);
            try
            {
                List<object> items = new List<object>();
                new ImportPrePIMSData(path).LoadPMPFile(PIMSType.PIMS_SCHEDULER, items);

                CalendarItem item = Assert.IsType<CalendarItem>(Assert.Single(items));
                // The title written into the record is expected in Detail. The asserted times
                // 13:30 and 14:45 come from the startTime and endTime strings combined with the
                // shared date.
                Assert.Equal("Dentist", item.Detail);
                Assert.Equal(CalendarEnumType.CALENDARTYPE_SCHEDULE, item.CalendarType);
                Assert.Equal(new DateTime(2009, 3, 15, 13, 30, 0), item.StartTime);
                Assert.Equal(new DateTime(2009, 3, 15, 14, 45, 0), item.EndTime);
                Assert.Equal("SOLAR", item.BasicDateType);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
