/*
 * Declares fixed-layout structs that mirror binary records of a DDF file: a chunk header, a
 * timetable setting block and timetable cell, memo, D-day and scheduler entries, plus two small
 * helper records that the scheduler embeds. Each byte-array field carries a MarshalAs ByValArray
 * size, which fixes how many bytes it fills inline when the struct is marshalled. C# structs
 * default to sequential layout, so fields occupy bytes in declaration order. The struct's default
 * value leaves every array null, so each struct has a one-argument constructor that allocates its
 * buffers before it is filled or marshalled.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using CalleVex.Common.Util.VCardUtil;
using CalleVex.Common.Data;


namespace CalleVex.Common.Util
{
    /// <summary>
    /// Describes one chunk of the DDF file with four 64-bit fields, 32 bytes in sequential layout.
    /// </summary>
    public struct HeaderInfo
    {
        /// <summary>Size of this header</summary>
        public UInt64 Size;

        /// <summary>Number of entries in this header</summary>
        public UInt64 Count;

        /// <summary>Data position in the DDF file</summary>
        public UInt64 SeekPos;

        /// <summary>Type of the chunk</summary>
        public UInt64 Type;

        /// <summary>
        /// The argument is not read; every field is zeroed, the same as default(HeaderInfo).
        /// </summary>
        public HeaderInfo(int value)
        {
            Size = 0;
            Count = 0;
            SeekPos = 0;
            Type = 0;
        }
    }

    /// <summary>
    /// Ten single-byte settings with no arrays, so the record is exactly 10 bytes with no padding.
    /// </summary>
    public struct DDF_TIMETABLE_INFO
    {
        public byte byteCount;
        public byte byteStartClass;
        public byte byteEndClass;
        public byte byteStartHour;
        public byte byteStartMin;
        public byte byteStartOption;
        public byte byteClassMin;
        public byte byteRestMin;
        public byte byteLunchClass;
        public byte byteLunchMin;

        /// <summary>
        /// Unlike the other constructors here, the argument is used: every field gets it, so new
        /// DDF_TIMETABLE_INFO(0) zeroes all ten bytes.
        /// </summary>
        public DDF_TIMETABLE_INFO(byte value)
        {
            byteCount = byteStartClass = byteEndClass = byteStartHour = value;
            byteStartMin = byteStartOption = byteClassMin = byteRestMin = byteLunchClass = byteLunchMin = value;
        }
    }


    /// <summary>
    /// Text fields are raw byte buffers with no encoding applied here; by the SizeConst values the
    /// record spans 2 + 21 + 37 + 21 + 21 + 1 = 103 bytes.
    /// </summary>
    public struct DDF_TIMETABLE
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] byteID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
        public byte[] bstrTitle;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37)]
        public byte[] bstrContent;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
        public byte[] bstrTeacher;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
        public byte[] bstrClassroom;
        public byte byteColorIndex;

        /// <summary>
        /// The argument is not read; it only gives a constructor that allocates each buffer at its
        /// SizeConst length.
        /// </summary>
        public DDF_TIMETABLE(int temp)
        {
            byteID = new byte[2];
            bstrTitle = new byte[21];
            bstrContent = new byte[37];
            bstrTeacher = new byte[21];
            bstrClassroom = new byte[21];
            byteColorIndex = 0;
        }
    }

    /// <summary>
    /// A 16-bit ID followed by a 128-byte name buffer; FileName is private, so outside code can set
    /// only ID.
    /// </summary>
    public struct TSNDType
    {
        public UInt16 ID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        private byte[] FileName;

        public TSNDType(int temp)
        {
            ID = 0;
            FileName = new byte[128];
        }
    }

    /// <summary>
    /// Seven 16-bit date and time parts, 14 bytes; every field is private and only zeroed here, so
    /// outside code can neither read nor set them.
    /// </summary>
    public struct TJulianType
    {
        private UInt16 Year;
        private UInt16 Month;
        private UInt16 Day;
        private UInt16 Hour;
        private UInt16 Minute;
        private UInt16 Second;
        private UInt16 WeekDay;

        public TJulianType(int temp)
        {
            Year = Month = Day = Hour = Minute = Second = WeekDay = 0;
        }
    }

    /// <summary>
    /// By the SizeConst values the record is 20 + 512 + 8 + 16 + 4 = 560 bytes, with the memo text
    /// in the 512-byte Memo buffer.
    /// </summary>
    public struct DDF_MEMO
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public Byte[] tempBuff;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public Byte[] Memo;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public Byte[] unknown;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] TimeStamp;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] unknown2;

        public DDF_MEMO(int temp)
        {
            tempBuff = new byte[20];
            Memo = new byte[512];
            unknown = new byte[8];
            TimeStamp = new byte[17];
            unknown2 = new byte[4];

        }
    }

    /// <summary>
    /// Single-byte fields sit directly between the arrays, so TargetDate starts at byte 20 + 128 +
    /// 1 + 16 + 1 = 166 and AlarmType at 166 + 16 + 1 + 1 = 184.
    /// </summary>
    public struct DDF_DDAY
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public Byte[] tempBuff;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] DDay;

        public byte unknown;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] StartDate;
        public byte startdateType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] TargetDate;
        public byte enddateType;

        public byte unknown1;

        public int AlarmType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] AlarmTime;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 156)]
        public Byte[] unkonwnBuff;

        public DDF_DDAY(int temp)
        {
            tempBuff = new byte[20];
            DDay = new byte[128];
            StartDate = new byte[16];
            TargetDate = new byte[16];
            AlarmTime = new byte[16];
            unknown1 = 0;
            unknown = 0;
            AlarmType = 0;
            unkonwnBuff = new byte[157];
            startdateType = 0;
            enddateType = 0;
        }
    }


    /// <summary>
    /// Same data as DDF_DDAY, but the filler arrays temp1 to temp4 replace unknown1 and move later
    /// fields: TargetDate starts at 20 + 128 + 1 + 16 + 3 + 1 + 3 = 172 and AlarmType at 172 + 16 +
    /// 4 + 1 + 3 = 196.
    /// </summary>
    public struct DDF_DDAY2
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public Byte[] tempBuff;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] DDay;

        public byte unknown;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] StartDate;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Byte[] temp1;

        public byte startdateType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Byte[] temp2;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] TargetDate;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] temp3;

        public byte enddateType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Byte[] temp4;

        public int AlarmType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] AlarmTime;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 156)]
        public Byte[] unkonwnBuff;

        public DDF_DDAY2(int temp)
        {
            tempBuff = new byte[20];
            DDay = new byte[128];
            StartDate = new byte[16];
            TargetDate = new byte[16];
            AlarmTime = new byte[16];
            temp1 = new byte[3];
            temp2 = new byte[3];
            temp3 = new byte[4];
            temp4 = new byte[3];
            unknown = 0;
            AlarmType = 0;
            unkonwnBuff = new byte[157];
            startdateType = 0;
            enddateType = 0;
        }
    }



    /// <summary>
    /// TSNDType and TJulianType are embedded inline, not referenced. Int fields following
    /// odd-length byte runs are aligned to 4-byte boundaries by the default sequential layout, so
    /// padding can sit before them.
    /// </summary>
    public struct DDF_SCHEDULER
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public Byte[] tempBuff;

        public int ScheduleType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] Title;

        public byte unknown;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] startTime;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] endTime;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public Byte[] startDate;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public Byte[] endDate;

        public int ScheduleRepeat;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public Byte[] RepeatOption;
        public int AlarmType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public Byte[] alarmTime;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public Byte[] alarmDate;

        public byte unknown2;

        public int RingType;

        public int HolidaySet;

        public TSNDType AlarmMelody;

        public int Decorate;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public Byte[] StoredTime;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public Byte[] LunarStoredTime;

        public TJulianType Birth;

        public int StoredType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public Byte[] TimeStamp;

        /// <summary>
        /// The nested structs are built with their own constructors so AlarmMelody gets its
        /// 128-byte buffer; default values would leave it null.
        /// </summary>
        public DDF_SCHEDULER(int temp)
        {

            tempBuff = new byte[20];
            ScheduleType = 0;
            Title = new byte[128];
            startTime = new byte[6];
            endTime = new byte[6];
            startDate = new byte[17];
            endDate = new byte[17];
            ScheduleRepeat = 0;
            RepeatOption = new byte[10];
            AlarmType = 0;
            alarmTime = new byte[10];
            alarmDate = new byte[17];
            RingType = 0;
            HolidaySet = 0;
            AlarmMelody = new TSNDType(0);
            Decorate = 0;
            StoredTime = new byte[17];
            LunarStoredTime = new byte[17];
            Birth = new TJulianType(0);
            StoredType = 0;
            TimeStamp = new byte[17];
            unknown = 0;
            unknown2 = 0;
        }
    }


}
