/*
 * Reads a binary data file from disk and turns its records into calendar, memo, D-day, timetable
 * and timetable-setting items, which it appends to a list the caller supplies. LoadPMPFile picks a
 * reader by type, and each reader calls ReadPMPFile. ReadPMPFile loads the whole file at the path
 * given to the constructor, parses six fixed-size section descriptors from the header, and returns
 * one section's bytes together with that section's size, count, offset and format values. The
 * reader cuts the section into records, marshals each record into a DDF_ struct through a pinned
 * handle, and decodes text fields with the system default encoding, dropping NUL characters.
 * Compact date strings are parsed into DateTime values, and several paths fall back to
 * DateTime.MinValue on short or bad input; a separate static helper maps charset names to code
 * page numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

using Microsoft.Win32;
using Kies.Locale;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Keeps no parsed data between calls, so each reader method opens and reads the whole file
    /// again, and results pile up in whatever list the caller passes.
    /// </summary>
    public class ImportPrePIMSData 
    {
        string _filePath = "";

        /// <summary>
        /// Stores the path without checking it; a missing file only shows up later, when
        /// ReadPMPFile returns null.
        /// </summary>
        public ImportPrePIMSData(string filePath)
        {
            _filePath = filePath;
        }

        /// <summary>
        /// Appends to items without clearing them first, so calling this twice with the same list
        /// adds duplicates; a type with no case here does nothing.
        /// </summary>
        public void LoadPMPFile(PIMSType type, List<object> items)
        {
            switch (type)
            {
                case PIMSType.PIMS_MEMO:
                    GetPMPMemo(items);
                    break;
                case PIMSType.PIMS_SCHEDULER:
                    GetPMPScheduler(items);
                    break;
                case PIMSType.PIMS_TODO:
                    GetPMPTodo(items);
                    break;
                case PIMSType.PIMS_DDAY:
                    GetPMPDDay(items);
                    break;
                case PIMSType.PIMS_TIMETABLE:
                    GetPMPTimetable(items);
                    break;
                case PIMSType.PIMS_TIMETABLE_INFO:
                    GetPMPTimetableInfo(items);
                    break;
            }
        }

        /// <summary>
        /// Fills items in two passes over two sections: first the scheduler section, converted with
        /// nType 0, then the memorial section, converted with nType 1. Every item gets the schedule
        /// calendar type, and ConvertSchedulerItem tells the two kinds apart through destItem.Type.
        /// </summary>
        public void GetPMPScheduler(List<object> items)
        {
            Encoding enc = Encoding.Default;
            HeaderInfo headerInfo = new HeaderInfo(0);
            byte[] rcvBuff = ReadPMPFile(PIMSType.PIMS_SCHEDULER, ref headerInfo);


            // Each record is copied at the marshalled size of DDF_SCHEDULER, but the cursor moves
            // by the header's record size; when a record on file is longer than the struct, its
            // extra trailing bytes are skipped.
            int nStructSize = Marshal.SizeOf(typeof(DDF_SCHEDULER));
            int nSeekPos = 0;
            // Stops at the header count, or earlier when the next struct-sized slice would run
            // past the section; ReadSection has already trimmed the count to the bytes present.
            for (int i = 0; i < (int)headerInfo.Count && nSeekPos + nStructSize <= rcvBuff.Length; i++)
            {
                byte[] tempBuff = new byte[nStructSize];
                // Copies the bytes from nSeekPos up to nSeekPos + nStructSize into a fresh buffer,
                // so each struct is marshalled from offset 0.
                for (int j = nSeekPos; j < nStructSize + nSeekPos; j++)
                {
                    tempBuff[j - nSeekPos] = rcvBuff[j];
                }

                DDF_SCHEDULER schedule = SchedulerBytesToStruct(tempBuff);

                CalendarItem item = new CalendarItem();
                item.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;

                // headerInfo.Type is the format value GetContentInfo read from the descriptor;
                // ConvertSchedulerItem uses it to choose between the two alarm-code tables.
                ConvertSchedulerItem(0, headerInfo.Type, schedule, item);
                items.Add(item);

                nSeekPos += (int)headerInfo.Size;
            }

            // The memorial section is read with the same DDF_SCHEDULER layout and size as the
            // scheduler section, but with its own header, count and record stride.
            HeaderInfo headerInfo1 = new HeaderInfo(0);
            byte[] rcvBuff1 = ReadPMPFile(PIMSType.PIMS_MEMORIAL, ref headerInfo1);
            nSeekPos = 0;
            for (int i = 0; i < (int)headerInfo1.Count && nSeekPos + nStructSize <= rcvBuff1.Length; i++)
            {
                byte[] tempBuff = new byte[nStructSize];
                for (int j = nSeekPos; j < nStructSize + nSeekPos; j++)
                {
                    tempBuff[j - nSeekPos] = rcvBuff1[j];
                }

                DDF_SCHEDULER schedule = SchedulerBytesToStruct(tempBuff);

                CalendarItem item = new CalendarItem();
                item.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;

                ConvertSchedulerItem(1, headerInfo1.Type, schedule, item);
                items.Add(item);

                nSeekPos += (int)headerInfo1.Size;
            }
        }

        /// <summary>
        /// Reads the section and fills headerInfo, but puts nothing into items.
        /// </summary>
        public void GetPMPTodo(List<object> items)
        {
            HeaderInfo headerInfo = new HeaderInfo(0);
            byte[] rcvBuff = ReadPMPFile(PIMSType.PIMS_TODO, ref headerInfo);

            // Todo no support
        }

        /// <summary>
        /// Builds one D-day calendar item per record. The record layout is chosen once from the
        /// header's record size, and every record in the section is read with that layout.
        /// </summary>
        public void GetPMPDDay(List<object> items)
        {
            HeaderInfo headerInfo = new HeaderInfo(0);
            byte[] rcvBuff = ReadPMPFile(PIMSType.PIMS_DDAY, ref headerInfo);
            // When the header size equals the DDF_DDAY size, that layout is used; for any other
            // size, DDF_DDAY2 is assumed, and its marshalled size becomes both the copy length and
            // the fit check.
            int nStructSize = ((int)headerInfo.Size == Marshal.SizeOf(typeof(DDF_DDAY))) ? Marshal.SizeOf(typeof(DDF_DDAY)) : Marshal.SizeOf(typeof(DDF_DDAY2));
            int nSeekPos = 0;
            for (int i = 0; i < (int)headerInfo.Count && nSeekPos + nStructSize <= rcvBuff.Length; i++)
            {
                Encoding enc = Encoding.Default;
                byte[] tempBuff = new byte[nStructSize];
                for (int j = nSeekPos; j < nStructSize + nSeekPos; j++)
                {
                    tempBuff[j - nSeekPos] = rcvBuff[j];
                }

                // Because nStructSize is always one of the two sizes, exactly one branch runs for
                // each record.
                if (nStructSize == Marshal.SizeOf(typeof(DDF_DDAY)))
                {
                    DDF_DDAY dday = DDayBytesToStruct(tempBuff);

                    CalendarItem ddayItem = new CalendarItem();
                    ddayItem.CalendarType = CalendarEnumType.CALENDARTYPE_DDAY;
                    // The D-day text is decoded with the system default encoding, and embedded
                    // NULs from the fixed-width field are removed.
                    ddayItem.Detail = enc.GetString(dday.DDay).Replace("\0", "");
                    ddayItem.AlarmTargetDate = TransByte2DateTime(dday.AlarmTime);
                    ddayItem.AlarmType = dday.AlarmType.ToString();
                    ddayItem.BasicDate = TransByte2DateTime(dday.StartDate);
                    // In this layout both StartTime and EndTime take the target date, and
                    // StartDate goes to BasicDate instead.
                    ddayItem.StartTime = ddayItem.EndTime = TransByte2DateTime(dday.TargetDate);

                    // Only a value of 1 is labelled lunar; 0 and any other value get the other
                    // label.
                    if (dday.startdateType == 1)
                        ddayItem.BasicDateType = "LUNAR";
                    else
                        ddayItem.BasicDateType = "SOLOR";

                    if (dday.enddateType == 1)
                        ddayItem.TargetDateType = "LUNAR";
                    else
                        ddayItem.TargetDateType = "SOLOR";

                    items.Add(ddayItem);
                }
                else if (nStructSize == Marshal.SizeOf(typeof(DDF_DDAY2)))
                {
                    // The second layout maps StartDate to StartTime and TargetDate to EndTime, and
                    // leaves BasicDate unset.
                    DDF_DDAY2 dday = DDayBytesToStruct2(tempBuff);

                    CalendarItem ddayItem = new CalendarItem();
                    ddayItem.CalendarType = CalendarEnumType.CALENDARTYPE_DDAY;
                    ddayItem.Detail = enc.GetString(dday.DDay).Replace("\0", "");
                    ddayItem.AlarmTargetDate = TransByte2DateTime(dday.AlarmTime);
                    ddayItem.AlarmType = dday.AlarmType.ToString();
                    ddayItem.StartTime = TransByte2DateTime(dday.StartDate);
                    ddayItem.EndTime = TransByte2DateTime(dday.TargetDate);

                    if (dday.startdateType == 1)
                        ddayItem.BasicDateType = "LUNAR";
                    else
                        ddayItem.BasicDateType = "SOLOR";

                    if (dday.enddateType == 1)
                        ddayItem.TargetDateType = "LUNAR";
                    else
                        ddayItem.TargetDateType = "SOLOR";

                    items.Add(ddayItem);
                }

                // The cursor moves by the header's record size, which equals nStructSize only when
                // the DDF_DDAY size matched.
                nSeekPos += (int)headerInfo.Size;
            }
        }

        /// <summary>
        /// Turns each record into a MemoItem carrying the memo text and a creation date taken from
        /// the record's timestamp.
        /// </summary>
        public void GetPMPMemo(List<object> items)
        {
            HeaderInfo headerInfo = new HeaderInfo(0);
            byte[] rcvBuff = ReadPMPFile(PIMSType.PIMS_MEMO, ref headerInfo);

            // Unlike the other readers, this one moves through the section by the marshalled
            // struct size rather than by the header's record size.
            int nStructSize = Marshal.SizeOf(typeof(DDF_MEMO));
            int nSeekPos = 0;
            for (int i = 0; i < (int)headerInfo.Count && nSeekPos + nStructSize <= rcvBuff.Length; i++)
            {
                Encoding enc = Encoding.Default;
                byte[] tempBuff = new byte[nStructSize];
                for (int j = nSeekPos; j < nStructSize + nSeekPos; j++)
                {
                    tempBuff[j - nSeekPos] = rcvBuff[j];
                }

                DDF_MEMO memo = MemoBytesToStruct(tempBuff);

                MemoItem item = new MemoItem();
                item.Content = enc.GetString(memo.Memo);
                item.Content = item.Content.Replace("\0", "");
                // TransString2Date returns DateTime.MinValue when the decoded timestamp is shorter
                // than 16 characters; a long enough string with an invalid month or day makes the
                // DateTime constructor throw, and nothing here catches it.
                DateTime dt = TransString2Date(enc.GetString(memo.TimeStamp));
                // The date is stored as text in the current culture's default DateTime format, so
                // the string looks different from one machine locale to another.
                item.CreateDate = dt.ToString();
                item.CreateDate = item.CreateDate.Replace("\0", "");

                items.Add(item);

                nSeekPos += nStructSize;
            }
        }

        /// <summary>
        /// Reads timetable cells from the section, which starts with a DDF_TIMETABLE_INFO header
        /// followed by fixed 103-byte cells. Each cell's position gives its class number and
        /// weekday, and cells whose ID starts with a zero byte are passed over.
        /// </summary>
        public void GetPMPTimetable(List<object> items)
        {
            HeaderInfo headerInfo = new HeaderInfo(0);
            byte[] rcvBuff = ReadPMPFile(PIMSType.PIMS_TIMETABLE, ref headerInfo);

            // The settings header is marshalled from the start of the section; PadToStructSize
            // pads with zeros when the section is shorter than the struct.
            DDF_TIMETABLE_INFO timetableInfo = TimetableInfoBytesToStruct(rcvBuff);

            // tBuffer holds everything after the settings header; Math.Max keeps its length at
            // zero, not negative, when the section is shorter than the header.
            int nTimetableSize = Math.Max(0, rcvBuff.Length - Marshal.SizeOf(typeof(DDF_TIMETABLE_INFO)));
            byte[] tBuffer = new byte[nTimetableSize];
            for (int i = Marshal.SizeOf(typeof(DDF_TIMETABLE_INFO)); i < rcvBuff.Length; i++)
            {
                tBuffer[i - Marshal.SizeOf(typeof(DDF_TIMETABLE_INFO))] = rcvBuff[i];
            }

            // Upper bound, in bytes, for how far into tBuffer cells are read: the header record
            // size plus 618 bytes for each start-class value. For example, Size 40 with start
            // class 2 gives 40 + 1236 = 1276.
            ulong seekPos = headerInfo.Size + (ulong)(618 * int.Parse(timetableInfo.byteStartClass.ToString()));
            long nId = 0;
            long nItemCount = 0;
            ulong nContentSeek = 0;
            // Cells are copied at a fixed 103 bytes; if DDF_TIMETABLE marshals larger,
            // PadToStructSize fills the rest with zeros.
            int nStructSize = 103;
            // Three limits apply: the cell must end within the seekPos bound, it must end within
            // tBuffer, and no more than byteCount non-empty cells are taken, since nItemCount
            // counts only accepted cells.
            while (nContentSeek + (ulong)nStructSize <= seekPos && nContentSeek + (ulong)nStructSize <= (ulong)tBuffer.Length && nItemCount < long.Parse(timetableInfo.byteCount.ToString()))
            {
                byte[] cBuffer = new byte[nStructSize];
                for (int i = (int)nContentSeek; i < nStructSize + (int)nContentSeek; i++)
                {
                    cBuffer[i - (int)nContentSeek] = tBuffer[i];
                }

                DDF_TIMETABLE content = TimetableBytesToStruct(cBuffer);

                // A cell whose first ID byte is zero counts as empty; it adds no item, but its
                // position still uses up an nId slot below.
                if (content.byteID != null && content.byteID[0] != 0)
                {
                    // Cells are laid out six to a class, one per weekday. For example, nId 13
                    // gives class 13 / 6 = 2 and weekday 13 % 6 = 1, which is Tuesday.
                    long nClassNumber = nId / 6;
                    long nWeekday = nId % 6;

                    string dayOfWeek = "";
                    // Indexes 0 through 5 map to Monday through Saturday. Because nId is never
                    // negative, the modulo result is always in that range and the default never
                    // applies.
                    switch (nWeekday)
                    {
                        case 0:
                            dayOfWeek = "Monday";
                            break;
                        case 1:
                            dayOfWeek = "Tuesday";
                            break;
                        case 2:
                            dayOfWeek = "Wednesday";
                            break;
                        case 3:
                            dayOfWeek = "Thursday";
                            break;
                        case 4:
                            dayOfWeek = "Friday";
                            break;
                        case 5:
                            dayOfWeek = "Satureday";
                            break;
                        default:
                            dayOfWeek = "Monday";
                            break;
                    }

                    string color = "";
                    // Turns the stored colour index into an ARGB hex string; indexes 0 through 13
                    // each have their own value, and any other index falls back to the value for
                    // 0.
                    switch (content.byteColorIndex)
                    {
                        case 0:
                            color = "#FF80FFFF";
                            break;
                        case 1:
                            color = "#FF0080FF";
                            break;
                        case 2:
                            color = "#FF0080C0";
                            break;
                        case 3:
                            color = "#FF0000FF";
                            break;
                        case 4:
                            color = "#FF400080";
                            break;
                        case 5:
                            color = "#FFFF00FF";
                            break;
                        case 6:
                            color = "#FFFF80FF";
                            break;
                        case 7:
                            color = "#FFFF0000";
                            break;
                        case 8:
                            color = "#FFFF8000";
                            break;
                        case 9:
                            color = "#FFFFFF00";
                            break;
                        case 10:
                            color = "#FF00FF40";
                            break;
                        case 11:
                            color = "#FF00FF00";
                            break;
                        case 12:
                            color = "#FF80FF80";
                            break;
                        case 13:
                            color = "#FF808080";
                            break;
                        default:
                            color = "#FF80FFFF";
                            break;
                    }

                    TimetableItem item = new TimetableItem();
                    Encoding enc = Encoding.Default;

                    // The class number is the zero-based slot index as read, not shifted by the
                    // start-class setting.
                    item.ClassNumber = (int)nClassNumber;
                    item.Content = enc.GetString(content.bstrContent);
                    item.Content = item.Content.Replace("\0", "");
                    item.Classroom = enc.GetString(content.bstrClassroom);
                    item.Classroom = item.Classroom.Replace("\0", "");
                    item.Teacher = enc.GetString(content.bstrTeacher);
                    item.Teacher = item.Teacher.Replace("\0", "");
                    item.Subject = enc.GetString(content.bstrTitle);
                    item.Subject = item.Subject.Replace("\0", "");
                    item.DayOfWeek = dayOfWeek;
                    item.Color = color;

                    items.Add(item);
                    nItemCount++;
                }

                // The cursor and nId move forward for empty cells as well, so later cells keep
                // their weekday and class positions.
                nContentSeek += (ulong)nStructSize;

                nId++;
            }
        }

        /// <summary>
        /// Produces exactly one settings item from the DDF_TIMETABLE_INFO header at the start of
        /// the section; none of the cells after it are read.
        /// </summary>
        public void GetPMPTimetableInfo(List<object> items)
        {
            // Timetable's start class, last class, start time, lesson, break and lunch settings are stored as TimetableTimeSettingItem type.

            HeaderInfo headerInfo = new HeaderInfo(0);
            byte[] rcvBuff = ReadPMPFile(PIMSType.PIMS_TIMETABLE_INFO, ref headerInfo);

            // ReadPMPFile hands this type the same section as PIMS_TIMETABLE, so both readers
            // parse the same leading header.
            DDF_TIMETABLE_INFO timetableInfo = TimetableInfoBytesToStruct(rcvBuff);

            TimetableTimeSettingItem item = new TimetableTimeSettingItem();
            item.RecoredID = 0;
            // Each byte-sized field is turned into an int through its string form.
            item.StartClass = int.Parse(timetableInfo.byteStartClass.ToString());
            item.EndClass = int.Parse(timetableInfo.byteEndClass.ToString());
            // Zero-pads hour and minute to two digits; for example, hour 8 and minute 5 become
            // "08:05".
            item.StartTime = string.Format("{0:D2}:{1:D2}", int.Parse(timetableInfo.byteStartHour.ToString()), int.Parse(timetableInfo.byteStartMin.ToString()));
            item.LessonMinutes = int.Parse(timetableInfo.byteClassMin.ToString());
            item.BreakMinutes = int.Parse(timetableInfo.byteRestMin.ToString());
            item.LunchClass = int.Parse(timetableInfo.byteLunchClass.ToString());
            item.LunchMinute = int.Parse(timetableInfo.byteLunchMin.ToString());

            items.Add(item);
        }

        /// <summary>
        /// Returns the bytes of the section that matches type and sets headerInfo to that section's
        /// descriptor, with its count possibly trimmed by ReadSection. Returns null when the file
        /// is missing, and also returns null, leaving headerInfo unchanged, for a type with no
        /// branch below.
        /// </summary>
        public byte[] ReadPMPFile(PIMSType type, ref HeaderInfo headerInfo)
        {
            if (File.Exists(_filePath))
            {
                // The whole file is read into memory once, then descriptors and sections are
                // sliced from that copy.
                FileStream pmpfile = File.OpenRead(_filePath);
                byte[] fileBuffer = new byte[pmpfile.Length];
                pmpfile.Read(fileBuffer, 0, (int)pmpfile.Length);
                pmpfile.Close();

                // Six 71-byte descriptors start at offset 160, with one byte between each;
                // descriptor k therefore begins at 160 + 72k.
                int nSeekPos = 160;
                int nStructSize = 71;
                byte[] temporaryBuffer = new byte[nStructSize];
                byte[] temporaryBuffer1 = new byte[nStructSize];
                byte[] temporaryBuffer2 = new byte[nStructSize];
                byte[] temporaryBuffer3 = new byte[nStructSize];
                byte[] temporaryBuffer4 = new byte[nStructSize];
                byte[] temporaryBuffer5 = new byte[nStructSize];
                CopyBYTEArray(fileBuffer, temporaryBuffer, nSeekPos, nSeekPos + nStructSize);
                // Second descriptor: it starts at 160 + 71 + 1 = 232 and ends before 232 + 71 =
                // 303.
                CopyBYTEArray(fileBuffer, temporaryBuffer1, nSeekPos + nStructSize + 1, nSeekPos + (nStructSize * 2) + 1);
                CopyBYTEArray(fileBuffer, temporaryBuffer2, nSeekPos + (nStructSize * 2) + 2, nSeekPos + (nStructSize * 3) + 2);
                CopyBYTEArray(fileBuffer, temporaryBuffer3, nSeekPos + (nStructSize * 3) + 3, nSeekPos + (nStructSize * 4) + 3);
                CopyBYTEArray(fileBuffer, temporaryBuffer4, nSeekPos + (nStructSize * 4) + 4, nSeekPos + (nStructSize * 5) + 4);
                CopyBYTEArray(fileBuffer, temporaryBuffer5, nSeekPos + (nStructSize * 5) + 5, nSeekPos + (nStructSize * 6) + 5);

                HeaderInfo scheduleHeaderInfo = new HeaderInfo(0);
                HeaderInfo memoHeaderInfo = new HeaderInfo(0);
                HeaderInfo todoHeaderInfo = new HeaderInfo(0);
                HeaderInfo ddayHeaderInfo = new HeaderInfo(0);
                HeaderInfo timetableHeaderInfo = new HeaderInfo(0);
                HeaderInfo contentHeaderInfo = new HeaderInfo(0);

                GetContentInfo(temporaryBuffer, out scheduleHeaderInfo.Size, out scheduleHeaderInfo.Count, out scheduleHeaderInfo.SeekPos, out scheduleHeaderInfo.Type);
                GetContentInfo(temporaryBuffer1, out memoHeaderInfo.Size, out memoHeaderInfo.Count, out memoHeaderInfo.SeekPos, out memoHeaderInfo.Type);
                GetContentInfo(temporaryBuffer2, out ddayHeaderInfo.Size, out ddayHeaderInfo.Count, out ddayHeaderInfo.SeekPos, out ddayHeaderInfo.Type);
                GetContentInfo(temporaryBuffer3, out todoHeaderInfo.Size, out todoHeaderInfo.Count, out todoHeaderInfo.SeekPos, out todoHeaderInfo.Type);
                GetContentInfo(temporaryBuffer4, out timetableHeaderInfo.Size, out timetableHeaderInfo.Count, out timetableHeaderInfo.SeekPos, out timetableHeaderInfo.Type);
                GetContentInfo(temporaryBuffer5, out contentHeaderInfo.Size, out contentHeaderInfo.Count, out contentHeaderInfo.SeekPos, out contentHeaderInfo.Type);

                // Stays null when no branch below matches.
                byte[] returnBuff = null;

                // Scheduler maps to the first descriptor, and PIMS_MEMORIAL to the second, held in
                // memoHeaderInfo.
                if (type == PIMSType.PIMS_SCHEDULER)
                {
                    headerInfo = scheduleHeaderInfo;

                    returnBuff = ReadSection(fileBuffer, ref headerInfo);
                }
                else if (type == PIMSType.PIMS_MEMORIAL)
                {
                    headerInfo = memoHeaderInfo;

                    returnBuff = ReadSection(fileBuffer, ref headerInfo);
                }
                else if (type == PIMSType.PIMS_TODO)
                {
                    headerInfo = todoHeaderInfo;

                    returnBuff = ReadSection(fileBuffer, ref headerInfo);
                }
                else if (type == PIMSType.PIMS_DDAY)
                {
                    headerInfo = ddayHeaderInfo;

                    returnBuff = ReadSection(fileBuffer, ref headerInfo);
                }
                else if (type == PIMSType.PIMS_TIMETABLE_INFO)
                {
                    // PIMS_TIMETABLE_INFO and PIMS_TIMETABLE both take the sixth descriptor, so
                    // they get the same bytes.
                    headerInfo = contentHeaderInfo;

                    returnBuff = ReadSection(fileBuffer, ref headerInfo);
                }
                else if(type == PIMSType.PIMS_TIMETABLE)
                {
                    headerInfo = contentHeaderInfo;

                    returnBuff = ReadSection(fileBuffer, ref headerInfo);
                }

                return returnBuff;
            }

            // The missing-file case; callers that read .Length from the result without a null
            // check will throw here.
            return null;
        }

        /// <summary>
        /// Copies Size × Count bytes starting at SeekPos. Count is first trimmed so the copy stays
        /// inside the file, and because headerInfo is passed by ref, the caller's loops see the
        /// trimmed count.
        /// </summary>
        private byte[] ReadSection(byte[] fileBuffer, ref HeaderInfo headerInfo)
        {
            ulong nStartPos = headerInfo.SeekPos;
            // Bytes left after the section start; this is zero when SeekPos is at or past the end
            // of the file.
            ulong nAvailable = (nStartPos < (ulong)fileBuffer.Length) ? (ulong)fileBuffer.Length - nStartPos : 0;
            // Example: Size 100, Count 10, SeekPos 500 and a 1200-byte file leave 700 bytes, so
            // Count becomes 7. A Size of 0 skips the trim and yields an empty array.
            if (headerInfo.Size > 0 && headerInfo.Size * headerInfo.Count > nAvailable)
                headerInfo.Count = nAvailable / headerInfo.Size;

            // An offset of zero together with an empty section gives an empty array, and the
            // readers' loops then add nothing.
            byte[] section = new byte[headerInfo.Size * headerInfo.Count];
            CopyBYTEArray(fileBuffer, section, (int)nStartPos, (int)(nStartPos + (headerInfo.Size * headerInfo.Count)));
            return section;
        }

        /// <summary>
        /// Pads input that is shorter than the struct with zeros, so PtrToStructure never reads
        /// past the end of the pinned array. Input that is long enough comes back as the same
        /// array, and so does null.
        /// </summary>
        private static byte[] PadToStructSize(byte[] byteData, Type structType)
        {
            int nSize = Marshal.SizeOf(structType);
            if (byteData == null || byteData.Length >= nSize)
                return byteData;

            byte[] padded = new byte[nSize];
            Array.Copy(byteData, padded, byteData.Length);
            return padded;
        }

        /// <summary>
        /// Pins the buffer so the runtime cannot move it while Marshal.PtrToStructure copies the
        /// struct's fields out of native memory, then frees the pin. The other *BytesToStruct
        /// methods below follow the same steps, each for its own struct type.
        /// </summary>
        public DDF_TIMETABLE TimetableBytesToStruct(byte[] byteData)
        {
            byteData = PadToStructSize(byteData, typeof(DDF_TIMETABLE));
            GCHandle handle = GCHandle.Alloc(byteData, GCHandleType.Pinned);
            IntPtr ptr = handle.AddrOfPinnedObject();
            DDF_TIMETABLE ddf_msg = (DDF_TIMETABLE)Marshal.PtrToStructure(ptr, typeof(DDF_TIMETABLE));
            handle.Free();
            return ddf_msg;
        }

        /// <summary>
        /// Used by both timetable readers on the whole section; only the leading bytes, up to the
        /// struct size, are read.
        /// </summary>
        public DDF_TIMETABLE_INFO TimetableInfoBytesToStruct(byte[] byteData)
        {
            byteData = PadToStructSize(byteData, typeof(DDF_TIMETABLE_INFO));
            GCHandle handle = GCHandle.Alloc(byteData, GCHandleType.Pinned);
            IntPtr ptr = handle.AddrOfPinnedObject();
            DDF_TIMETABLE_INFO ddf_msg = (DDF_TIMETABLE_INFO)Marshal.PtrToStructure(ptr, typeof(DDF_TIMETABLE_INFO));
            handle.Free();
            return ddf_msg;
        }

        /// <summary>
        /// Called once for each memo record, with a buffer already cut to the DDF_MEMO size.
        /// </summary>
        public DDF_MEMO MemoBytesToStruct(byte[] byteData)
        {
            byteData = PadToStructSize(byteData, typeof(DDF_MEMO));
            GCHandle handle = GCHandle.Alloc(byteData, GCHandleType.Pinned);
            IntPtr ptr = handle.AddrOfPinnedObject();
            DDF_MEMO ddf_msg = (DDF_MEMO)Marshal.PtrToStructure(ptr, typeof(DDF_MEMO));
            handle.Free();
            return ddf_msg;
        }

        /// <summary>
        /// Used only when the header record size equals the DDF_DDAY size.
        /// </summary>
        public DDF_DDAY DDayBytesToStruct(byte[] byteData)
        {
            byteData = PadToStructSize(byteData, typeof(DDF_DDAY));
            GCHandle handle = GCHandle.Alloc(byteData, GCHandleType.Pinned);
            IntPtr ptr = handle.AddrOfPinnedObject();
            DDF_DDAY ddf_msg = (DDF_DDAY)Marshal.PtrToStructure(ptr, typeof(DDF_DDAY));
            handle.Free();
            return ddf_msg;
        }

        /// <summary>
        /// Used for D-day sections whose record size is anything other than the DDF_DDAY size.
        /// </summary>
        public DDF_DDAY2 DDayBytesToStruct2(byte[] byteData)
        {
            byteData = PadToStructSize(byteData, typeof(DDF_DDAY2));
            GCHandle handle = GCHandle.Alloc(byteData, GCHandleType.Pinned);
            IntPtr ptr = handle.AddrOfPinnedObject();
            DDF_DDAY2 ddf_msg = (DDF_DDAY2)Marshal.PtrToStructure(ptr, typeof(DDF_DDAY2));
            handle.Free();
            return ddf_msg;
        }

        /// <summary>
        /// Shared by the scheduler and memorial passes, since both use the same record layout.
        /// </summary>
        public DDF_SCHEDULER SchedulerBytesToStruct(byte[] byteData)
        {
            byteData = PadToStructSize(byteData, typeof(DDF_SCHEDULER));
            GCHandle handle = GCHandle.Alloc(byteData, GCHandleType.Pinned);
            IntPtr ptr = handle.AddrOfPinnedObject();
            DDF_SCHEDULER ddf_msg = (DDF_SCHEDULER)Marshal.PtrToStructure(ptr, typeof(DDF_SCHEDULER));
            handle.Free();
            return ddf_msg;
        }

        /// <summary>
        /// Copies source bytes from nStart up to, but not including, nEnd into dest starting at
        /// index 0. dest must hold at least nEnd - nStart bytes, and an out-of-range index on
        /// either array throws IndexOutOfRangeException.
        /// </summary>
        private void CopyBYTEArray(byte[] btSource, byte[] btDest, int nStart, int nEnd)
        {
            for (int i = nStart; i < nEnd; i++)
            {
                btDest[i - nStart] = btSource[i];
            }
        }

        /// <summary>
        /// Reads four little-endian values from a 71-byte descriptor. Type comes from offset 36,
        /// size from 40, count from 44, each two bytes, and the section offset from 48, three bytes
        /// wide.
        /// </summary>
        private void GetContentInfo(byte[] btSource, out ulong nSize, out ulong nNum, out ulong nPos, out ulong nType)
        {
            int nSizeStart = 36;
            int nNumStart = 40;
            int nPosStart = 44;
            int nTypeStart = 48;

            // The out parameters are filled in offset order, so nType takes the value at the
            // offset named nSizeStart, and so on down the list.
            nType = TransBTYE2WORD_INT(btSource[nSizeStart], btSource[nSizeStart + 1]);
            nSize = TransBTYE2WORD_INT(btSource[nNumStart], btSource[nNumStart + 1]);
            nNum = TransBTYE2WORD_INT(btSource[nPosStart], btSource[nPosStart + 1]);
            nPos = TransBTYE2WORD_INT(btSource[nTypeStart], btSource[nTypeStart + 1], btSource[nTypeStart + 2]);
        }

        /// <summary>
        /// Combines two bytes, low byte first: bt1 0x10 and bt2 0x02 give 2 × 256 + 16 = 528.
        /// </summary>
        private ulong TransBTYE2WORD_INT(byte bt1, byte bt2)
        {
            ulong nRet = 0;
            nRet = (ulong)(bt2 * 256) + bt1;
            return nRet;
        }

        /// <summary>
        /// Three bytes, low first: the result is bt3 × 65536 + bt2 × 256 + bt1, at most 16777215,
        /// which fits in int before the cast.
        /// </summary>
        private ulong TransBTYE2WORD_INT(byte bt1, byte bt2, byte bt3)
        {
            ulong nRet = 0;
            nRet = (ulong)(bt3 * 256 * 256) + (ulong)(bt2 * 256) + bt1;
            return nRet;
        }

        /// <summary>
        /// Parses a "YYYYMMDDTHHMMSS" string, with an optional trailing Z, into a DateTime.
        /// Example: "20100315T093000Z" gives 15 March 2010, 09:30:00.
        /// </summary>
        private DateTime TransByte2DateTime(byte[] dateTime)
        {
            try
            {
                Encoding enc = Encoding.Default;
                string buff = enc.GetString(dateTime);
                // The Z is removed before splitting on T, so the time part keeps only its digits.
                buff = buff.Replace("Z", "");
                string[] buff2 = { "T" };
                string[] arrDate = buff.Split(buff2, StringSplitOptions.RemoveEmptyEntries);
                int nYear, nMonth, nDay, nHour, nMinute, nSecond;
                nYear = nMonth = nDay = nHour = nMinute = nSecond = 0;

                // A field that fails TryParse stays 0. A zero month or day then makes the DateTime
                // constructor throw, and a missing T or a short part throws while indexing or in
                // Substring.
                int.TryParse(arrDate[0].Substring(0, 4), out nYear);
                int.TryParse(arrDate[0].Substring(4, 2), out nMonth);
                int.TryParse(arrDate[0].Substring(6, 2), out nDay);
                int.TryParse(arrDate[1].Substring(0, 2), out nHour);
                int.TryParse(arrDate[1].Substring(2, 2), out nMinute);
                int.TryParse(arrDate[1].Substring(4, 2), out nSecond);

                DateTime dt = new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond);
                return dt;
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Fills a CalendarItem from one scheduler-layout record. nType 0 treats it as a schedule
        /// entry and 1 as a memorial entry; nFormatType picks the alarm-code table. Start, end and
        /// alarm times, solar/lunar type, recurrence and priority are set here.
        /// </summary>
        private void ConvertSchedulerItem(int nType, ulong nFormatType, DDF_SCHEDULER srcItem, CalendarItem destItem)
        {
            Encoding enc = Encoding.Default;
            DateTime endDateTime = new DateTime();
            String endDateBuffer = "";
            DateTime endTimeStartTime = new DateTime();
            DateTime startDateTime = new DateTime();
            DateTime alarmBeforeTime = new DateTime();
            String alarmBeforeTimeBuffer = "";
            String detailBuffer = "";
            String startDateBuffer = "";
            String startTimeBuffer = "";
            String endTimeBuffer = "";
            String storedTypeBuffer = "";
            String alarmTimeBuffer = "";
            String StoredTimeBuffer = "";
            String LunarStoredTimeBuffer = "";
            String TimeStampBuffer = "";
            

            // Every fixed-width text field is decoded with the system default encoding and
            // stripped of NUL padding before parsing.
            detailBuffer = enc.GetString(srcItem.Title).Replace("\0", "");
            startTimeBuffer = enc.GetString(srcItem.startTime).Replace("\0", "");
            endTimeBuffer = enc.GetString(srcItem.endTime).Replace("\0", "");
            startDateBuffer = enc.GetString(srcItem.startDate).Replace("\0", "");
            endDateBuffer = enc.GetString(srcItem.endDate).Replace("\0", "");
            String repeatOption = enc.GetString(srcItem.RepeatOption).Replace("\0", "");
            alarmBeforeTimeBuffer = enc.GetString(srcItem.alarmDate).Replace("\0", "");
            alarmTimeBuffer = enc.GetString(srcItem.alarmTime).Replace("\0", "");
            StoredTimeBuffer = enc.GetString(srcItem.StoredTime).Replace("\0", "");
            LunarStoredTimeBuffer = enc.GetString(srcItem.LunarStoredTime).Replace("\0", "");
            TimeStampBuffer = enc.GetString(srcItem.TimeStamp).Replace("\0", "");

            // For schedules, each time is built from a date field plus a time field; note that the
            // item's EndTime comes from the start date combined with the end time.
            if(nType == 0) // scheduler
            {
                endDateTime = MergeDateTime(endDateBuffer, endTimeBuffer);
                endTimeStartTime = MergeDateTime(startDateBuffer, endTimeBuffer);
                startDateTime = MergeDateTime(startDateBuffer, startTimeBuffer);
                alarmBeforeTime = MergeDateTime(alarmBeforeTimeBuffer, alarmTimeBuffer);
            }
            else // memorial day
            {
                // A memorial entry gets a fixed 23:50 end on its start date, and a start at
                // midnight taken from the date alone.
                endTimeStartTime = MergeDateTime(startDateBuffer, "2350Z");
                startDateTime = TransString2Date(startDateBuffer);
                alarmBeforeTime = MergeDateTime(alarmBeforeTimeBuffer, alarmTimeBuffer);
            }

            // A stored type of 0 is solar and 1 or 2 is lunar; any other value leaves
            // BasicDateType as an empty string.
            if (srcItem.StoredType == 0)
            {
                storedTypeBuffer = "SOLAR";
            }
            else if (srcItem.StoredType == 1)
            {
                storedTypeBuffer = "LUNAR";
            }
            else if (srcItem.StoredType == 2)
            {
                storedTypeBuffer = "LUNAR";
            }

            String holidaySetBuffer;
            // Computed for both kinds but only copied to the item for memorial entries, at the end
            // of this method.
            if (srcItem.HolidaySet == 0)
                holidaySetBuffer = "SET";
            else
                holidaySetBuffer = "UNSET";


            destItem.Detail = detailBuffer;

            destItem.StartTime = startDateTime;
            destItem.BasicDateType = storedTypeBuffer;
            // Both branches use the same EndTime and differ only in the Type code.
            if (nType == 1)
            {
                destItem.Type = "1";
                destItem.EndTime = endTimeStartTime;
            }
            else
            {
                destItem.Type = "0";
                destItem.EndTime = endTimeStartTime;
            }
            
            String strAlarmType = srcItem.AlarmType.ToString();
            // Format 3 maps alarm codes 1 to 6 to an offset unit and amount; for example, code 4
            // becomes "Hour" with 1, and code 6 becomes "Minute" with 0. An unmatched code leaves
            // the item's alarm fields as they were.
            if (nFormatType == 3)
            {
                if (strAlarmType == "1")
                {
                    destItem.AlarmType = "Minute";
                    destItem.AlarmMinutes = 5;
                }
                else if (strAlarmType == "2")
                {
                    destItem.AlarmType = "Minute";
                    destItem.AlarmMinutes = 15;
                }
                else if (strAlarmType == "3")
                {
                    destItem.AlarmType = "Minute";
                    destItem.AlarmMinutes = 30;
                }
                else if (strAlarmType == "4")
                {
                    destItem.AlarmType = "Hour";
                    destItem.AlarmMinutes = 1;
                }
                else if (strAlarmType == "5")
                {
                    destItem.AlarmType = "Hour";
                    destItem.AlarmMinutes = 2;
                }
                else if (strAlarmType == "6")
                {
                    destItem.AlarmType = "Minute";
                    destItem.AlarmMinutes = 0;
                }
            }
            else
            {
                // Any other format maps codes 1 to 4 to a before-target alarm, with values 0, 1, 3
                // and 7 and the merged alarm time; other codes set nothing.
                if (strAlarmType == "1")
                {
                    destItem.AlarmType = "BeforeTarget";
                    destItem.AlarmBeforeTargetValue = 0;
                    destItem.AlarmBeforeTargetTime = alarmBeforeTime;
                }
                else if (strAlarmType == "2")
                {
                    destItem.AlarmType = "BeforeTarget";
                    destItem.AlarmBeforeTargetValue = 1;
                    destItem.AlarmBeforeTargetTime = alarmBeforeTime;
                }
                else if (strAlarmType == "3")
                {
                    destItem.AlarmType = "BeforeTarget";
                    destItem.AlarmBeforeTargetValue = 3;
                    destItem.AlarmBeforeTargetTime = alarmBeforeTime;
                }
                else if (strAlarmType == "4")
                {
                    destItem.AlarmType = "BeforeTarget";
                    destItem.AlarmBeforeTargetValue = 7;
                    destItem.AlarmBeforeTargetTime = alarmBeforeTime;
                }
            }
            

            // Repeat codes 1 to 4 (daily, weekly, monthly, yearly) only take effect when an end
            // date string is present; when it is empty, the recurrence fields are left untouched.
            string scheduleRepeat = srcItem.ScheduleRepeat.ToString();
            if (scheduleRepeat == "1") //day
            {
                if (endDateBuffer != "")
                {
                    destItem.RecurrenceType = "1";
                    destItem.RecurrenceEvery = 1;
                    destItem.RecurrenceExpireType = "0";
                    destItem.RecurrenceExpireValue = 1;
                    destItem.RecurrenceExpireDate = endDateTime;
                    destItem.RecurrenceFlag = 1;
                }
            }
            else if (scheduleRepeat == "2") // week
            {
                if (endDateBuffer != "")
                {
                    destItem.RecurrenceType = "2";
                    destItem.RecurrenceEvery = 1;
                    destItem.RecurrenceExpireType = "0";
                    destItem.RecurrenceExpireValue = 1;
                    destItem.RecurrenceExpireDate = endDateTime;
                    // A weekly repeat sets a single weekday bit taken from the start date; see
                    // GetRecurrenceFlag.
                    destItem.RecurrenceFlag = GetRecurrenceFlag(startDateTime);
                }
            }
            else if (scheduleRepeat == "3") // month
            {
                if (endDateBuffer != "")
                {
                    destItem.RecurrenceType = "3";
                    destItem.RecurrenceEvery = 1;
                    destItem.RecurrenceExpireType = "2";
                    destItem.RecurrenceExpireValue = 1;
                    destItem.RecurrenceExpireDate = endDateTime;
                    destItem.RecurrenceFlag = 0;
                }
            }
            else if (scheduleRepeat == "4") // year
            {
                if (endDateBuffer != "")
                {
                    // The yearly code is first set to type "5". Schedule entries then overwrite it
                    // with "0" and an expiry date, while memorial entries keep "5" with expire
                    // type "2" and no expiry date.
                    destItem.RecurrenceType = "5";
                    destItem.RecurrenceEvery = 1;
                    if (nType == 0) //scheduler
                    {
                        destItem.RecurrenceType = "0";
                        destItem.RecurrenceExpireDate = endDateTime;
                    }
                    else // memorial day
                    {
                        destItem.RecurrenceExpireType = "2";
                    }
                    destItem.RecurrenceExpireValue = 1;
                    destItem.RecurrenceFlag = 0;
                }
            }
            else if (scheduleRepeat == "5") // cycle
            {
                // The cycle code is applied without checking the end date: a daily type with an
                // interval of 100.
                destItem.RecurrenceType = "1";
                destItem.RecurrenceEvery = 100;
                destItem.RecurrenceExpireType = "2";
                destItem.RecurrenceExpireValue = 1;
                destItem.RecurrenceFlag = 0;
            }
            else
            {
                // Any other repeat code, including 0, marks the item as non-recurring.
                destItem.RecurrenceType = "0";
            }

            if (nType == 1)
            {
                destItem.IsHoliday = string.Format("{0}", holidaySetBuffer);
            }

            // Every converted item gets normal priority, plus a resource key string as its
            // priority label.
            destItem.PriorityType = PriorityEnumType.NORMAL;
            destItem.Priority = "Res.SCH_MainWnd_Priority_Normal";
        }

        /// <summary>
        /// Returns one bit per weekday, Sunday = 1 up to Saturday = 64, which equals 1 &lt;&lt;
        /// (int)dt.DayOfWeek. Example: a Wednesday gives 8.
        /// </summary>
        private int GetRecurrenceFlag(DateTime dt)
        {
            int nValue = 0;
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    nValue = 1;
                    break;
                case DayOfWeek.Monday:
                    nValue = 2;
                    break;
                case DayOfWeek.Tuesday:
                    nValue = 4;
                    break;
                case DayOfWeek.Wednesday:
                    nValue = 8;
                    break;
                case DayOfWeek.Thursday:
                    nValue = 16;
                    break;
                case DayOfWeek.Friday:
                    nValue = 32;
                    break;
                case DayOfWeek.Saturday:
                    nValue = 64;
                    break;
            }
            return nValue;
        }

        /// <summary>
        /// Takes the date part of a "YYYYMMDDT..." string and returns midnight of that day; the
        /// time digits are ignored.
        /// </summary>
        private DateTime TransString2Date(String strDate)
        {
            // Only strings shorter than 16 characters get the MinValue fallback; longer strings
            // with bad digits reach the constructor and throw.
            if (strDate.Length < 16)
                return DateTime.MinValue;

            // With T and Z removed, the first eight characters are expected to be the year, month
            // and day digits.
            strDate = strDate.Replace("T", "");
            strDate = strDate.Replace("Z", "");

            int nYear, nMonth, nDay;
            nYear = nMonth = nDay = 0;

            int.TryParse(strDate.Substring(0, 4), out nYear);
            int.TryParse(strDate.Substring(4, 2), out nMonth);
            int.TryParse(strDate.Substring(6, 2), out nDay);

            return new DateTime(nYear, nMonth, nDay);
        }

        /// <summary>
        /// Joins a "YYYYMMDDT..." date string with an "HHMMx" time string, where x = '1' marks an
        /// afternoon hour. Seconds are always 0, and a date shorter than 16 characters or a time
        /// shorter than 5 gives DateTime.MinValue.
        /// </summary>
        private DateTime MergeDateTime(String strDate, String strTime)
        {
            if (strDate.Length < 16 || strTime.Length < 5)
                return DateTime.MinValue;

            strDate = strDate.Replace("T", "");
            strDate = strDate.Replace("Z", "");

            int nYear, nMonth, nDay, nHour, nMinute, nSecond;
            nYear = nMonth = nDay = nHour = nMinute = nSecond = 0;

            int.TryParse(strDate.Substring(0, 4), out nYear);
            int.TryParse(strDate.Substring(4, 2), out nMonth);
            int.TryParse(strDate.Substring(6, 2), out nDay);

            // Example: "03301" gives 15:30. "12301" gives 24, which the next line turns into 12,
            // so the result is 12:30.
            if (strTime[4] == '1')
            {
                int.TryParse(strTime.Substring(0, 2), out nHour);
                nHour += 12;

                // Any result of 24 or more after adding 12 is held at 12.
                nHour =  (nHour < 24) ? nHour : 12;
                int.TryParse(strTime.Substring(2, 2), out nMinute);
            }
            else
            {
                // With any other fifth character, such as 'Z' in "2350Z", the hour is taken as
                // written, so that example gives 23:50.
                int.TryParse(strTime.Substring(0, 2), out nHour);
                int.TryParse(strTime.Substring(2, 2), out nMinute);
            }

        

            // Bad date digits leave zeros, and the constructor throws; unlike TransByte2DateTime,
            // nothing here catches that.
            return new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond);
        }

        /// <summary>
        /// Code pages that Charset2CodePage returns and callers compare with (UNICODE is UTF-16).
        /// </summary>
        public enum CHARSET_CODEPAGE
        {
            UNICODE = 1200
        }

        // Code Page ID값을 리턴하는 함수.
        // 각 Charset에 대한 참조는 http://www.iana.org/assignments/character-sets를 참조.
        public static int Charset2CodePage(string charset)
        {
            // Every case, including default, assigns codePage, so this starting value is never
            // what the method returns; an unrecognised name gives 65001.
            int codePage = 1200;
            // The switch compares names exactly and with case, so "UTF-8" matches no case and
            // falls through to the default.
            switch (charset)
            {
                case "IBM037":
                    codePage = 37;
                    break;
                case "IBM437":
                    codePage = 437;
                    break;
                case "IBM500":
                    codePage = 500;
                    break;
                case "ASMO-708":
                    codePage = 708;
                    break;
                case "DOS-720":
                    codePage = 720;
                    break;
                case "ibm737":
                    codePage = 737;
                    break;
                case "ibm775":
                    codePage = 775;
                    break;
                case "ibm850":
                    codePage = 850;
                    break;
                case "ibm852":
                    codePage = 852;
                    break;
                case "IBM855":
                    codePage = 855;
                    break;
                case "ibm857":
                    codePage = 857;
                    break;
                case "IBM00858":
                    codePage = 858;
                    break;
                case "IBM860":
                    codePage = 860;
                    break;
                case "ibm861":
                    codePage = 861;
                    break;
                case "DOS-862":
                    codePage = 862;
                    break;
                case "IBM863":
                    codePage = 863;
                    break;
                case "IBM864":
                    codePage = 864;
                    break;
                case "IBM865":
                    codePage = 865;
                    break;
                case "cp866":
                    codePage = 866;
                    break;
                case "ibm869":
                    codePage = 869;
                    break;
                case "IBM870":
                    codePage = 870;
                    break;
                case "windows-874":
                    codePage = 874;
                    break;
                case "cp875\t875":
                    codePage = 875;
                    break;
                case "iso-2022-jp":
                    codePage = 932;
                    break;
                case "gb2312":
                    codePage = 936;
                    break;
                // Two spellings map to the same code page.
                case "ks_c_5601-1987":
                case "KSC5601": 
                    codePage = 949;
                    break;
                case "big5": 
                    codePage = 950;
                    break;
                case "IBM1026":
                    codePage = 1026;
                    break;
                case "IBM01047":
                    codePage = 1047;
                    break;
                case "IBM01140":
                    codePage = 1140;
                    break;
                case "IBM01141":
                    codePage = 1141;
                    break;
                case "IBM01142":
                    codePage = 1142;
                    break;
                case "IBM01143":
                    codePage = 1143;
                    break;
                case "IBM01144":
                    codePage = 1144;
                    break;
                case "IBM01145":
                    codePage = 1145;
                    break;
                case "IBM01146":
                    codePage = 1146;
                    break;
                case "IBM01147":
                    codePage = 1147;
                    break;
                case "IBM01148":
                    codePage = 1148;
                    break;
                case "IBM01149":
                    codePage = 1149;
                    break;
                case "utf-16":
                    codePage = 1200;
                    break;
                case "unicodeFFFE":
                    codePage = 1201;
                    break;
                case "windows-1250":
                    codePage = 1250;
                    break;
                case "windows-1251":
                    codePage = 1251;
                    break;
                case "Windows-1252":
                    codePage = 1252;
                    break;
                case "windows-1253":
                    codePage = 1253;
                    break;
                case "windows-1254":
                    codePage = 1254;
                    break;
                case "windows-1255":
                    codePage = 1255;
                    break;
                case "windows-1256":
                    codePage = 1256;
                    break;
                case "windows-1257":
                    codePage = 1257;
                    break;
                case "windows-1258":
                    codePage = 1258;
                    break;
                case "Johab":
                    codePage = 1361;
                    break;
                case "macintosh":
                    codePage = 10000;
                    break;
                case "x-mac-japanese":
                    codePage = 10001;
                    break;
                case "x-mac-chinesetrad":
                    codePage = 10002;
                    break;
                case "x-mac-korean":
                    codePage = 10003;
                    break;
                case "x-mac-arabic":
                    codePage = 10004;
                    break;
                case "x-mac-hebrew":
                    codePage = 10005;
                    break;
                case "x-mac-greek":
                    codePage = 10006;
                    break;
                case "x-mac-cyrillic":
                    codePage = 10007;
                    break;
                case "x-mac-chinesesimp":
                    codePage = 10008;
                    break;
                case "x-mac-romanian":
                    codePage = 10010;
                    break;
                case "x-mac-ukrainian":
                    codePage = 10017;
                    break;
                case "x-mac-thai":
                    codePage = 10021;
                    break;
                case "x-mac-ce":
                    codePage = 10029;
                    break;
                case "x-mac-icelandic":
                    codePage = 10079;
                    break;
                case "x-mac-turkish":
                    codePage = 10081;
                    break;
                case "x-mac-croatian":
                    codePage = 10082;
                    break;
                case "x-Chinese-CNS":
                    codePage = 20000;
                    break;
                case "x-cp20001":
                    codePage = 20001;
                    break;
                case "x-Chinese-Eten":
                    codePage = 20002;
                    break;
                case "x-cp20003":
                    codePage = 20003;
                    break;
                case "x-cp20004":
                    codePage = 20004;
                    break;
                case "x-cp20005":
                    codePage = 20005;
                    break;
                case "x-IA5":
                    codePage = 20105;
                    break;
                case "x-IA5-German":
                    codePage = 20106;
                    break;
                case "x-IA5-Swedish":
                    codePage = 20107;
                    break;
                case "x-IA5-Norwegian":
                    codePage = 20108;
                    break;
                case "us-ascii":
                    codePage = 20127;
                    break;
                case "x-cp20261":
                    codePage = 20261;
                    break;
                case "x-cp20269":
                    codePage = 20269;
                    break;
                case "IBM273":
                    codePage = 20273;
                    break;
                case "IBM277":
                    codePage = 20277;
                    break;
                case "IBM278":
                    codePage = 20278;
                    break;
                case "IBM280":
                    codePage = 20280;
                    break;
                case "IBM284":
                    codePage = 20284;
                    break;
                case "IBM290":
                    codePage = 20290;
                    break;
                case "IBM297":
                    codePage = 20297;
                    break;
                case "IBM420":
                    codePage = 20420;
                    break;
                case "IBM423":
                    codePage = 20423;
                    break;
                case "IBM424":
                    codePage = 20424;
                    break;
                case "x-EBCDIC-KoreanExtended":
                    codePage = 20833;
                    break;
                case "IBM-Thai":
                    codePage = 20838;
                    break;
                case "koi8-r":
                    codePage = 20866;
                    break;
                case "IBM871":
                    codePage = 20871;
                    break;
                case "IBM880":
                    codePage = 20880;
                    break;
                case "IBM905":
                    codePage = 20905;
                    break;
                case "IBM00924":
                    codePage = 20924;
                    break;
                // Because matching is case-sensitive, "EUC-JP" and "euc-jp" are separate cases
                // with different numbers.
                case "EUC-JP":
                    codePage = 20932;
                    break;
                case "x-cp20936":
                    codePage = 20936;
                    break;
                case "x-cp20949":
                    codePage = 20949;
                    break;
                case "cp1025":
                    codePage = 21025;
                    break;
                case "x-cp21027":
                    codePage = 21027;
                    break;
                case "koi8-u":
                    codePage = 21866;
                    break;
                case "iso-8859-1":
                    codePage = 28591;
                    break;
                case "iso-8859-2":
                    codePage = 28592;
                    break;
                case "iso-8859-3":
                    codePage = 28593;
                    break;
                case "iso-8859-4":
                    codePage = 28594;
                    break;
                case "iso-8859-5":
                    codePage = 28595;
                    break;
                case "iso-8859-6":
                    codePage = 28596;
                    break;
                case "iso-8859-7":
                    codePage = 28597;
                    break;
                case "iso-8859-8":
                    codePage = 28598;
                    break;
                case "iso-8859-9":
                    codePage = 28599;
                    break;
                case "iso-8859-13":
                    codePage = 28603;
                    break;
                case "iso-8859-15":
                    codePage = 28605;
                    break;
                case "iso-8859-8-i":
                    codePage = 38598;
                    break;
                case "euc-kr":
                    codePage = 51949;
                    break;
                case "x-cp50227":
                    codePage = 50227;
                    break;
                case "euc-jp":
                    codePage = 51932;
                    break;
                case "EUC-CN":
                    codePage = 51936;
                    break;
                case "hz-gb-2312":
                    codePage = 52936;
                    break;
                case "GB18030":
                    codePage = 54936;
                    break;
                case "utf-7":
                    codePage = 65000;
                    break;
                case "gsm7":
                    codePage = 9999;
                    break;
                case "utf-8":
                    codePage = 65001;
                    break;
                // Unknown names and null both land here.
                default:
                    codePage = 65001;
                    break;
            }

            return codePage;
        }
    }
}
