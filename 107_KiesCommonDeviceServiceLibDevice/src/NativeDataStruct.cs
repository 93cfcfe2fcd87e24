/*
 * Fixed binary layouts for exchanging timetable, memo, D-Day and schedule records with native code
 * through marshalling. Each struct uses sequential layout with Pack = 1, so fields follow one
 * another with no padding and their byte sizes add up directly. Inline arrays are marshalled as
 * ByValArray with the given SizeConst. Each constructor's argument is ignored, except in
 * DDF_TIMETABLE_INFO, where it is the fill value. The constructors exist to allocate the arrays; a
 * default or new T() instance holds null arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Four 64-bit fields make 32 bytes. The constructor's argument is ignored and every field
    /// starts at 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HeaderInfo
    {
        public ulong Size;
        public ulong Count;
        public ulong SeekPos;
        public ulong Type;
        
        public HeaderInfo(int value)
        {
            Size = 0;
            Count = 0;
            SeekPos = 0;
            Type = 0;
        }
    };

    /// <summary>
    /// Ten single-byte fields make 10 bytes. The constructor fills every field with the given
    /// value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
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

        public DDF_TIMETABLE_INFO(byte value)
        {
            byteCount = byteStartClass 
            = byteEndClass = byteStartHour = value;

            byteStartMin = byteStartOption =
            byteClassMin = byteRestMin = byteLunchClass =
            byteLunchMin = value;
        }
    };

    /// <summary>
    /// Each record is 2 + 21 + 37 + 21 + 21 + 1 = 103 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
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
        /// Allocates each array at its SizeConst length so the struct can be marshalled.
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
    };
    
    #region DDF_Base

    /// <summary>
    /// 130 bytes: a 16-bit ID followed by a 128-byte name buffer. FileName is private, so only the
    /// constructor or marshalling sets it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TSNDType   // 도래곡
    {
        public UInt16 ID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        byte[] FileName;

        public TSNDType(int temp)
        {
            ID = 0;
            FileName = new byte[128];
        }
    }


    /// <summary>
    /// Seven 16-bit fields make 14 bytes. All of them are private, and the constructor sets them to
    /// 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TJulianType
    {
        UInt16 Year;
        UInt16 Month;
        UInt16 Day;
        UInt16 Hour;
        UInt16 Minute;
        UInt16 Second;
        UInt16 WeekDay;

        public TJulianType(int temp)
        {
            Year = Month = Day = Hour = Minute = Second = WeekDay = 0;
        }
    }

    #endregion

    /// <summary>
    /// By the SizeConst values, 20 + 512 + 8 + 16 + 4 = 560 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DDF_MEMO
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] tempBuff;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] Memo;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] unknown;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] TimeStamp;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] unknown2;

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
    /// 360 bytes in all. With no padding, StartDate sits at offset 149, startdateType at 165,
    /// TargetDate at 166, enddateType at 182, AlarmType at 184 and AlarmTime at 188.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DDF_DDAY
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] tempBuff;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] DDay;
        public byte unknown;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] StartDate;
        public byte startdateType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] TargetDate;
        public byte enddateType;
        public byte unknown1;
        /// <summary>
        /// With Pack = 1 this int takes 4 bytes at offset 184, with no alignment gap before it.
        /// </summary>
        public int AlarmType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] AlarmTime;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 156)]
        public byte[] unkonwnBuff;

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
    /// Has the same leading fields as DDF_DDAY, but the gap arrays temp1 to temp4 move the later
    /// fields. startdateType moves to offset 168, TargetDate to 172, enddateType to 192, AlarmType
    /// to 196 and AlarmTime to 200, for 372 bytes in all. There is no unknown1 field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DDF_DDAY2
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] tempBuff;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] DDay;
        public byte unknown;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] StartDate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] temp1;
        public byte startdateType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] temp2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] TargetDate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] temp3;
        public byte enddateType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] temp4;
        public int AlarmType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] AlarmTime;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 156)]
        public byte[] unkonwnBuff;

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
    /// By the field sizes this is 456 bytes, counting each int as 4 bytes and laying out the
    /// TSNDType (130 bytes) and TJulianType (14 bytes) members inline.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DDF_SCHEDULER
    {
        #region Variables

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] tempBuff;

        public int ScheduleType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] Title;

        public byte unknown;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] startTime;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] endTime;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public byte[] startDate;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public byte[] endDate;

        public int ScheduleRepeat;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] RepeatOption;

        public int AlarmType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] alarmTime;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public byte[] alarmDate;

        public byte unknown2;

        public int RingType;

        public int HolidaySet;

        /// <summary>
        /// An embedded struct marshalled inline; its own constructor has to run so that its
        /// FileName array exists.
        /// </summary>
        public TSNDType AlarmMelody;

        public int Decorate;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public byte[] StoredTime;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public byte[] LunarStoredTime;

        public TJulianType Birth;

        public int StoredType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public byte[] TimeStamp;

        #endregion

        /// <summary>
        /// Allocates each array at its SizeConst length and builds the nested AlarmMelody and Birth
        /// structs through their own constructors.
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
