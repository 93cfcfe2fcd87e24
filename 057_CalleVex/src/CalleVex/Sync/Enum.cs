using System.Xml.Serialization;

namespace CalleVex.Sync
{
    /// <summary>
    /// 表示了第一次同步的时候，某个条目是否具有重复的可能性，如果不是“毫无重复可能性”，则需要执行2th的sync playbook
    /// </summary>
    public enum FirstSyncDuplicateState
    {
        /// <summary>
        /// 毫无重复可能性，可以直接合并
        /// </summary>
        NoDuplicate = 1,

        /// <summary>
        /// 某条目和某个记录完全一致，对其不进行任何操作
        /// </summary>
        TotallySame = 2,

        /// <summary>
        /// 某条目和某个记录不完全一致，但其中一条属性相同，而没有存在冲突的属性 
        /// </summary>
        SameCanMerge = 3,

        /// <summary>
        /// 某条目和某个记录不完全一致，且其中一条属性相同，但存在冲突的属性
        /// </summary>
        SameButConflict = 4,

        /// <summary>
        /// 某个记录和某个条目虽然有重复的SUID，但记录中的AfterItemMerge不为null，需要排除这种情况 
        /// </summary>
        NoItemMerge = 5,
    }

    /// <summary>
    /// 同步过程传输的数据类型
    /// </summary>
    public enum SyncDataType
    {
        /// <summary>
        /// Zero is the default value, meaning no data type has been chosen.
        /// </summary>
        None = 0,
        /// <summary>
        /// Keep these numbers stable, since other code may compare or store them as integers.
        /// </summary>
        Contact = 1,
        Appointment = 2,        
    }
    /// <summary>
    /// The phone's days-of-week bits in a calendar item's RecurrenceFlag.
    /// </summary>
    public enum PhoneDaysOfWeek
    {
        phoneSunday = 0x0001,
        phoneMonday = 0x0002,
        phoneTuesday = 0x0004,
        phoneWednesday = 0x0008,
        phoneThursday = 0x0010,
        phoneFriday = 0x0020,
        phoneSaturday = 0x0040,
    }

    /// <summary>
    /// The phone's week-of-month bits in RecurrenceFlag, above the day bits (the fifth is the last week).
    /// </summary>
    public enum PhoneWeekIndex
    {
        phone1EveryWeek = 0x0080,
        phone2EveryWeek = 0x0100,
        phone3EveryWeek = 0x0200,
        phone4EveryWeek = 0x0400,
        phone5EveryWeek = 0x0800,
    }
}
