namespace CalleVex.Common.Util
{
    public enum EnumTableType
    {
        /// <summary>
        /// None is 0, so an unset field of this type reads as None.
        /// </summary>
        None, Calendar, Memo, Message, PhoneBook, Timetable,
        // Names that the message viewer uses.
        Messages = Message,
        // Names that the memo widget uses.
        TableMemo = Memo,
        // Names that the calendar (089) uses.
        CALENDAR = Calendar,
        Mutihead = 6,
        // Names that the phone book widget uses.
        PHONEBOOK = PhoneBook
    };
}
