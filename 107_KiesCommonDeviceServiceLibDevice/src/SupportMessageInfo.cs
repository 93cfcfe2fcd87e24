/*
 * Holds two data carriers for message handling. SupportMessageFolder records which of six message
 * folders are supported and answers folder queries by FolderType. MessageCompareResult groups MMS
 * and SMS save data into added, deleted and updated lists. The flags are set once in the
 * constructor and are read-only afterwards.
 */
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class SupportMessageFolder
    {
        public bool IsInboxSupport { get; private set; }
        public bool IsSentboxSupport { get; private set; }
        public bool IsReservedboxSupport { get; private set; }
        public bool IsDraftboxSupport { get; private set; }
        public bool IsMyfolderSupport { get; private set; }
        public bool IsOutboxSupport { get; private set; }

        /// <summary>
        /// The parameter order differs from the property order: the third argument is the outbox
        /// flag, followed by reserved, draft and myfolder. Callers must pass arguments in this
        /// order, not in the order the properties are declared.
        /// </summary>
        public SupportMessageFolder(bool inbox, bool sent, bool outb, bool reserved, bool draft, bool myfolder)
        {
            IsInboxSupport = inbox;
            IsSentboxSupport = sent;
            IsOutboxSupport = outb;
            IsReservedboxSupport = reserved;
            IsDraftboxSupport = draft;
            IsMyfolderSupport = myfolder;
        }

        /// <summary>
        /// Maps each of the six FolderType cases to its matching flag. For example,
        /// FolderType.DRAFT returns IsDraftboxSupport.
        /// </summary>
        public bool CheckSupportBox(FolderType type)
        {
            switch (type)
            {
                case FolderType.INBOX:
                    if (IsInboxSupport)
                        return true;
                    else
                        return false;
                case FolderType.SENT:
                    if (IsSentboxSupport)
                        return true;
                    else
                        return false;
                case FolderType.RESERVED:
                    if (IsReservedboxSupport)
                        return true;
                    else
                        return false;
                case FolderType.DRAFT:
                    if (IsDraftboxSupport)
                        return true;
                    else
                        return false;
                case FolderType.MYFOLDER:
                    if (IsMyfolderSupport)
                        return true;
                    else
                        return false;
                case FolderType.OUTBOX:
                    if (IsOutboxSupport)
                        return true;
                    else
                        return false;
            }
            // Any FolderType value not handled by the switch reaches this line and is reported as
            // unsupported.
            return false;
        }
    }

   
    public class MessageCompareResult
    {
        public List<MessageMMSInfoSaveData> AddedMMS;
        public List<MessageMMSInfoSaveData> DeletedMMS;
        public List<MessageMMSInfoSaveData> UpdatedMMS;

        public List<MessageSMSInfoSaveData> AddedSMS;
        public List<MessageSMSInfoSaveData> DeletedSMS;
        public List<MessageSMSInfoSaveData> UpdatedSMS;
        /// <summary>
        /// Every list starts empty rather than null. A result with no changes in any category
        /// therefore exposes six empty lists.
        /// </summary>
        public MessageCompareResult()
        {
            AddedMMS = new List<MessageMMSInfoSaveData>();
            DeletedMMS = new List<MessageMMSInfoSaveData>();
            UpdatedMMS = new List<MessageMMSInfoSaveData>();
            AddedSMS = new List<MessageSMSInfoSaveData>();
            DeletedSMS = new List<MessageSMSInfoSaveData>();
            UpdatedSMS = new List<MessageSMSInfoSaveData>();
        }
    }
}
