/*
 * Wraps one sync item (a contact, contact group, calendar entry, calendar group, task group or
 * memo) together with extra data kept beside it. The base class stores the item as an untyped
 * object that is fixed at construction, and also has a settable OldItemData slot for a second
 * item. Each subclass adds its own fields: remote URIs for contacts and groups, or subject and
 * time values for schedules and memos. Typed accessors read the stored objects back with an `as`
 * cast, which gives null when the object is of another type.
 */
using System;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Plugin.SyncProviderLib
{   
    /// <summary>
    /// ItemData can only be set through the constructor, while OldItemData can be set and cleared
    /// freely; the two are stored separately.
    /// </summary>
    public abstract class TransferMechanism {

        /// <summary>
        /// Protected, so subclasses can replace the item even though there is no public setter.
        /// </summary>
        protected object itemData;
        
        public TransferMechanism(object itemData) {

            this.itemData = itemData;
        }

        public object ItemData {

            get {

                return this.itemData;
            }
        }

        /// <summary>
        /// Null until a caller sets it. The three group subclasses have no typed view of it, so
        /// their callers read this property directly.
        /// </summary>
        public object OldItemData { get; set; }
    }

    /// <summary>
    /// Besides the contact's own URI, it keeps a separate URI for each of the contact's mobile
    /// number, email and messenger entries.
    /// </summary>
    public class TransferContactMechanism : TransferMechanism
    {
        private string uri;

        /// <summary>
        /// These three stay null unless the five-argument constructor or the setters supply them.
        /// </summary>
        private string mobileNumberUri;
        private string emailAddressUri;
        private string messengerAddressUri;

        public string Uri
        {
            get
            {
                return uri;
            }
            set
            {
                uri = value;
            }
        }

        public string MobileNumberUri
        {
            get
            {
                return mobileNumberUri;
            }
            set
            {
                mobileNumberUri = value;
            }
        }

        public string EmailAddressUri
        {
            get
            {
                return emailAddressUri;
            }
            set
            {
                emailAddressUri = value;
            }
        }

        public string MessengerAddressUri
        {
            get
            {
                return messengerAddressUri;
            }
            set
            {
                messengerAddressUri = value;
            }
        }

        /// <summary>
        /// Contact is null when the wrapper was built with a null item, because the constructors
        /// accept only PhonebookItem.
        /// </summary>
        public PhonebookItem Contact
        {
            get
            {
                return ItemData as PhonebookItem;
            }
        }

        /// <summary>
        /// The setter writes through to OldItemData, so OldContact and OldItemData are the same
        /// storage. Assigning a non-contact through OldItemData makes this getter return null.
        /// </summary>
        public PhonebookItem OldContact
        {
            get
            {
                return OldItemData as PhonebookItem;
            }
            set
            {
                OldItemData = value;
            }
        }

        /// <summary>
        /// The URI fields and OldContact stay null.
        /// </summary>
        public TransferContactMechanism(PhonebookItem contact) : base(contact) { }


        public TransferContactMechanism(PhonebookItem contact, string uri,
            string mobileNumberUri,
            string emailAddressUri,
            string messengerAddressUri) : base(contact)
        {            
            this.uri = uri;
            this.mobileNumberUri = mobileNumberUri;
            this.emailAddressUri = emailAddressUri;
            this.messengerAddressUri = messengerAddressUri;            
        }

    }

    /// <summary>
    /// Pairs a contact group with one URI and has no typed accessor for the group.
    /// </summary>
    public class TransferGroupMechanism : TransferMechanism {

        private string uri;

        public string Uri
        {
            get
            {
                return uri;
            }
            set
            {
                uri = value;
            }
        }

        public TransferGroupMechanism(PhoneBookGroupItem item) : base(item) { }

        public TransferGroupMechanism(PhoneBookGroupItem item, string uri) : base(item)
        {
            this.uri = uri;
        }
    }

    /// <summary>
    /// Subject and the three times are copied from the constructor arguments, not read from the
    /// CalendarItem, so they can differ from the item itself.
    /// </summary>
    public class TransferScheduleMechanism : TransferMechanism
    {

        private string sSubject;
        private DateTime dtStartTime;
        private DateTime dtEndTime;
        
        /// <summary>
        /// Kept apart from EndTime; nothing in this class links the two values.
        /// </summary>
        private DateTime dtAlterEndTime;

        public string Subject
        {
            get
            {
                return sSubject;
            }
            set
            {
                sSubject = value;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return dtStartTime;
            }
            set
            {
                dtStartTime = value;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return dtEndTime;
            }
            set
            {
                dtEndTime = value;
            }
        }

        public DateTime AlterEndTime
        {
            get
            {
                return dtAlterEndTime;
            }
            set
            {
                dtAlterEndTime = value;
            }
        }

        public CalendarItem Schedule
        {
            get
            {
                return ItemData as CalendarItem;
            }
        }

        public CalendarItem OldSchedule
        {
            get
            {
                return OldItemData as CalendarItem;
            }
            set
            {
                OldItemData = value;
            }
        }

        /// <summary>
        /// Subject stays null and the three times keep default(DateTime), which is
        /// DateTime.MinValue.
        /// </summary>
        public TransferScheduleMechanism(CalendarItem schedule) : base(schedule) { }

        /// <summary>
        /// sTitle becomes Subject; the three times are stored in the same order they are passed.
        /// </summary>
        public TransferScheduleMechanism(CalendarItem schedule, string sTitle, DateTime dtStartTime, DateTime dtEndTime, DateTime dtAlterEndTime) : base(schedule)
        {
            sSubject = sTitle;
            this.dtStartTime = dtStartTime;
            this.dtEndTime = dtEndTime;
            this.dtAlterEndTime = dtAlterEndTime;
        }
    }

    /// <summary>
    /// Same shape as TransferGroupMechanism, but for calendar groups.
    /// </summary>
    public class TransferScheduleGroupMechanism : TransferMechanism
    {

        private string uri;

        public string Uri
        {
            get
            {
                return uri;
            }
            set
            {
                uri = value;
            }
        }
        public TransferScheduleGroupMechanism(CalendarGroupItem item) : base(item) { }

        public TransferScheduleGroupMechanism(CalendarGroupItem item, string uri) : base(item)
        {
            this.uri = uri;
        }
    }

    /// <summary>
    /// Same shape as TransferGroupMechanism, but for task groups.
    /// </summary>
    public class TransferTaskGroupMechanism : TransferMechanism
    {

        private string uri;

        public string Uri
        {
            get
            {
                return uri;
            }
            set
            {
                uri = value;
            }
        }
        public TransferTaskGroupMechanism(TodoGroupItem item) : base(item) { }

        public TransferTaskGroupMechanism(TodoGroupItem item, string uri) : base(item)
        {
            this.uri = uri;
        }
    }

    /// <summary>
    /// Body and the two times are independent copies held next to the MemoItem, and are filled only
    /// by the four-argument constructor or the setters.
    /// </summary>
    public class TransferMemoMechanism : TransferMechanism
    {

        private string sBody;
        private DateTime dCreateTime;
        private DateTime dLastTime;

        public string Body
        {
            get
            {
                return sBody;
            }
            set
            {
                sBody = value;
            }
        }
        public DateTime CreateTime
        {
            get
            {
                return dCreateTime;
            }
            set
            {
                dCreateTime = value;
            }
        }

        public DateTime LastTime
        {
            get
            {
                return dLastTime;
            }
            set
            {
                dLastTime = value;
            }
        }

        public MemoItem Memo
        {
            get
            {
                return ItemData as MemoItem;
            }
        }

        /// <summary>
        /// Shares its storage with OldItemData, in the same way as OldContact.
        /// </summary>
        public MemoItem OldMemo
        {
            get
            {
                return OldItemData as MemoItem;
            }
            set
            {
                OldItemData = value;
            }
        }

        public TransferMemoMechanism(MemoItem schedule) : base(schedule) { }

        /// <summary>
        /// sDesc becomes Body, dCreate becomes CreateTime and dLast becomes LastTime.
        /// </summary>
        public TransferMemoMechanism(MemoItem Memo, string sDesc, DateTime dCreate, DateTime dLast) : base(Memo)
        {
            
            sBody = sDesc;
            dCreateTime = dCreate;
            dLastTime = dLast;
            
        }
    }
}
