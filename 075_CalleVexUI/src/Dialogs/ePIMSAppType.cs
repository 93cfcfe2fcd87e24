namespace CalleVex.UI.Dialogs {
    public enum ePIMSAppType {
        /// <summary>
        /// MessageViewer is pinned to 0; the rest follow as 1 to 6, Memo being 6.
        /// </summary>
        MessageViewer = 0,
        MessageSender,
        Phonebook,
        Schedule,
        MyDiary,
        Timetable,
        Memo,
        // Names the CalleVex.UI code uses.
        Default,
        // Names that the widgets use.
        PIMS_MYDIARY,
        DEVICE,
        STARTSCREEN,
        SCH = Schedule,
        // Names that the message viewer uses.
        MESSAGE = MessageViewer,
        App_Message = MessageViewer,
        // Names that the memo widget uses.
        OVERVIEW = STARTSCREEN + 1,
        MEMO = Memo,
        // Names that the calendar (089) uses.
        Calendar = Schedule,
        CALENDAR = Schedule,
        // Names that the phone book widget uses.
        PIMS_DefaultPCService = OVERVIEW + 1,
        PIMS_RequireSerialRead,
        ThunderUI,
        PIMS_Phonebook = Phonebook
    };
}
