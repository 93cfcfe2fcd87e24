namespace CalleVex.Common.Data
{
    /// <summary>
    /// INBOX is 0 and is the default for a zeroed field.
    /// </summary>
    public enum FolderType
    {   // 두페이스 C++ Enum 값에서 보고 수정한 Enum 값
        INBOX,
        SENT,
        DRAFT,
        OUTBOX,
        RESERVED,
        // Names that the device data service uses.
        DraftFolder,
        InboxFolder,
        // Names that the device data service (024/107) uses.
        MYFOLDER = 7,
        NONE = 8,
        // Names that the message viewer uses.
        Inbox = INBOX,
        SENTBOX = SENT,
        SENTITEMS = SENT,
        Sent = SENT,
        DRAFTBOX = DRAFT,
        DRAFTS = DRAFT,
        Draft = DRAFT,
        RESERVEDBOX = RESERVED,
        Reserved = RESERVED,
        // Names that the backup-file converters (051) use.
        INBOX_INTERNAL = INBOX,
        USER = MYFOLDER,
        OTHER = DRAFT,
        RECEIVED = INBOX
    }
}
