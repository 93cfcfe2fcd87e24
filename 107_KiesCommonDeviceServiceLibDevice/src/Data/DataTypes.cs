using System.Collections.Generic;
using System.ComponentModel;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// The kinds that a phone number type falls into (home, work, mobile, ...); a type may be of
    /// several at once. Other shares no kind with any type.
    /// </summary>
    [System.Flags]
    public enum TypeCategory
    {
        None = 0,
        Other = 0,
        Home = 0x01,
        Work = 0x02,
        Mobile = 0x04,
        Telephone = 0x08,
        Fax = 0x10,
        Video = 0x20,
        InternetPhone = 0x40,
        TRC_CUSTOM = 0x80,
    }

    /// <summary>A phone book field whose entries carry a type.</summary>
    public interface IHasType<T>
    {
        T Type { get; set; }
    }

    /// <summary>An entry of a phone book field (number, address, e-mail, ...).</summary>
    public interface IPhonoebookElement
    {
    }

    /// <summary>The account that a contact is kept in on the phone or the PC.</summary>
    public enum SyncAccountType
    {
        None = 0,
        Mobile,
        SIM,
        SIM1,
        SIM2,
        SIM3,
        USIM,
        LOCAL,
        Google,
        Exchange,
        Quavilor,
        OUTLOOK_EMAIL,
        ALL,
    }

    /// <summary>The service that the phone book is synchronized with.</summary>
    public enum SYNC_TYPES
    {
        Outlook_Contact = 0,
        Google,
        Yahoo,
    }

    /// <summary>The role of an item in a repeating schedule (master, changed or deleted occurrence).</summary>
    public enum RecurrenceExcptionType
    {
        None = 0,
        NONE = 0,
        SUPPORT_EXCEPTION_NONE = 0,
        Master,
        Exception,
        AlteredItem,
        DeletedItem,
        DeletedException,
        Allocation,
        Edit,
        Update,
        Delete,
    }

    /// <summary>Whether a message was read, unread, sent or not sent.</summary>
    public enum MessageState
    {
        Read = 0,
        READ = 0,
        MsgRead = 0,
        Unread,
        UNREAD = Unread,
        MsgUnread = Unread,
        Sent,
        Unsent,
    }

    /// <summary>The attachment fields of an MMS, each a ';'-separated list.</summary>
    public enum MMSAttachDataType
    {
        FILETYPE = 0,
        FILECONTENTID,
        FILECONTENTLOCATION,
        FILEPATH,
        FILENAME,
        FILEEXT,
    }

    /// <summary>What to do with an imported contact that is already in the phone book.</summary>
    public enum ProcessType
    {
        None = 0,
        OverWrite,
        DoNothing,
        Cancel,
        REPLACE,
    }

    /// <summary>A message (SMS or MMS) of the message list.</summary>
    public interface IMessageInfo : INotifyPropertyChanged
    {
        int ID { get; }
        string MessageType { get; }
        int SUID { get; }
        SMSMode Mode { get; }
        FolderType Folder { get; }
        FolderType OriginalFolder { get; }
        System.DateTime CreateDate { get; }
        string Sender { get; }
        List<string> Receivers { get; }
        MessageItem Content { get; }
        PhonebookItem SenderPhoneBook { get; set; }
        List<PhonebookItem> ReceiverPhonebooks { get; set; }
        string AttachFilePathPhone { get; }
    }

    /// <summary>Names of a task's done states in the device profile.</summary>
    public static class TaskType
    {
        public const string Task_DONE = CalleVex.Common.Data.STR_PROFILE_FIELD_VALUE.LABLE_DONE;
        public const string Task_UNDONE = CalleVex.Common.Data.STR_PROFILE_FIELD_VALUE.LABLE_UNDONE;
    }

    /// <summary>Names of a schedule's free/busy states in the device profile.</summary>
    public static class SupportStatus
    {
        public const string FREE = CalleVex.Common.Data.STR_PROFILE_FIELD_VALUE.LABLE_FREE;
        public const string TENTATIVE = CalleVex.Common.Data.STR_PROFILE_FIELD_VALUE.LABLE_TENTATIVE;
        public const string BUSY = CalleVex.Common.Data.STR_PROFILE_FIELD_VALUE.LABLE_BUSY;
        public const string OUT_OF_OFFICE = CalleVex.Common.Data.STR_PROFILE_FIELD_VALUE.LABLE_OUTOFFICE;
    }

    /// <summary>Text styles of an MMS page, combined as bits.</summary>
    [System.Flags]
    public enum MLMTextInfo : uint
    {
        MLMTI_BOLD = 0x01,
        MLMTI_ITALIC = 0x02,
        MLMTI_UNDERLINE = 0x04,
        MLMTI_STRIKETROUGH = 0x08,
    }

    /// <summary>The kind of a data engine session.</summary>
    public enum NotifyTypeTag
    {
        NOTIFY_TYPE_SIMPLE = 0,
    }

    /// <summary>Codes of further device profile fields, cast to int for IDeviceProfile.GetFieldInfo.</summary>
    public enum DataFieldType
    {
        PATH_FORMAT = 1048600,
        EVENT_ATTENDEES,
        ASYNC_OBEX_SUPPORT,
    }
}
