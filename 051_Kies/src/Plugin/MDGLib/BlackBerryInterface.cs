/*
 * Exposes the contents of a BlackBerry backup file through static calls on one shared BBBParser.
 * OpenBBBFile loads the file, the count methods report totals for each category, and the list
 * methods turn parsed phonebook, calendar, memo and SMS items into SBU objects through
 * SBUItemConverter. The parser is a single static instance, so every caller sees whichever file
 * was opened last, and OpenBBBFile has to run before any count or list call. The media counts and
 * sizes return zero, and the media file list is empty.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using Kies.Plugin.MDGLib.CommonForMDG;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
namespace Kies.Plugin.MDGLib
{
    public class BlackBerryInterface
    {
        /// <summary>
        /// Holds the state of the most recently opened file for every caller in the process.
        /// </summary>
        static BBBParser _bbbParser = new BBBParser();

        /// <summary>
        /// The parser's result is passed back unchanged, so callers decide whether to act on a
        /// failed open.
        /// </summary>
        public static bool OpenBBBFile(String filePath)
        {
            return _bbbParser.OpenBBBFile(filePath);
        }

        public static uint GetPhonebookCount()
        {
            return _bbbParser.GetPhonebookCount();
        }

        public static uint GetCalendarCount()
        {
            return _bbbParser.GetCalendarCount();
        }

        public static uint GetSMSCount()
        {
            return _bbbParser.GetSMSCount();
        }

        public static uint GetMemoCount()
        {
            return _bbbParser.GetMemoCount();
        }

        /// <summary>
        /// Each parsed phonebook item becomes one SBUContact, in parser order. The loop relies on
        /// PhonebookItems being a List&lt;PhonebookItem&gt;, because the as-cast otherwise yields
        /// null and the foreach throws.
        /// </summary>
        public static List<SBUContact> GetPhonebooks()
        {
            PhonebookItems phonebookItems = _bbbParser.GetPhonebookItems();

            List<SBUContact> sbuCs = new List<SBUContact>();
            SBUContact sbuC;
            foreach (PhonebookItem phonebookItem in phonebookItems as List<PhonebookItem>)
            {
                sbuC = new SBUContact();
                sbuC = SBUItemConverter.PhonebookItemToSBU(phonebookItem);
                sbuCs.Add(sbuC);
            }

            return sbuCs;
        }

        /// <summary>
        /// Iterates the container's Items collection and keeps the parser's order, one SBUCalendar
        /// per item.
        /// </summary>
        public static List<SBUCalendar> GetCalendars()
        {
            CalendarItems calendarItems = _bbbParser.GetCalendarItems();
            List<SBUCalendar> sbuCs = new List<SBUCalendar>();
            SBUCalendar sbuC;
            foreach (CalendarItem _calendarItem in calendarItems.Items)
            {
                sbuC = new SBUCalendar();
                sbuC = SBUItemConverter.CalendarItemToSBU(_calendarItem);
                sbuCs.Add(sbuC);
            }
            return sbuCs;
        }

        /// <summary>
        /// Same pattern as the calendar list, with one SBUMemo per parsed memo.
        /// </summary>
        public static List<SBUMemo> GetMemos()
        {
            MemoItems memoItems = _bbbParser.GetMemoItems();
            List<SBUMemo> sbuMs = new List<SBUMemo>();
            SBUMemo sbuM;
            foreach (MemoItem _memoItem in memoItems.Items)
            {
                sbuM = new SBUMemo();
                sbuM = SBUItemConverter.MemoItemToSBU(_memoItem);
                sbuMs.Add(sbuM);
            }
            return sbuMs;
        }

        public static List<SBUSMS> GetSMSs()
        {
            // SMS items come back as a plain list of MessageSMSInfo, so they are iterated directly
            // without an Items property.
            List<MessageSMSInfo> smsItem = _bbbParser.GetSMSItems();
            List<SBUSMS> sbuMs = new List<SBUSMS>();
            SBUSMS sbuM;
            foreach (MessageSMSInfo _sMSItem in smsItem)
            {
                sbuM = new SBUSMS();
                sbuM = SBUItemConverter.SMSItemToSBU(_sMSItem);
                sbuMs.Add(sbuM);
            }
            return sbuMs;
        }

        /// <summary>
        /// Returns 0. GetBackupInfo in the manager returns this value as its status, so a
        /// non-encrypted backup reports 0 there.
        /// </summary>
        public static uint CheckMediaFileInfo()
        {
            return 0;
        }

        public static uint GetImageCount()
        {
            return 0;
        }

        public static uint GetVideoCount()
        {
            return 0;
        }

        public static uint GetAudioCount()
        {
            return 0;
        }

        public static uint GetAudioSize()
        {
            return 0;
        }

        public static uint GetImageSize()
        {
            return 0;
        }

        public static uint GetVideoSize()
        {
            return 0;

        }

        public static List<SBUFile> GetMultimediaFiles()
        {
            List<SBUFile> sbuFiles = new List<SBUFile>();

            return sbuFiles;
        }

        /// <summary>
        /// The body is empty, so the callbacks and user data are neither stored nor invoked.
        /// </summary>
        public static void SetProgress(PROGRESS_NOTIFY importProgress, PROGRESS_NOTIFY exportProgress, IntPtr ptrUserData)
        {
        }

        /// <summary>
        /// Forwards to the three-argument overload with IntPtr.Zero as the user data.
        /// </summary>
        public static void SetProgress(PROGRESS_NOTIFY importProgress, PROGRESS_NOTIFY exportProgress)
        {
            SetProgress(importProgress, exportProgress, IntPtr.Zero);
        }
    }
}
