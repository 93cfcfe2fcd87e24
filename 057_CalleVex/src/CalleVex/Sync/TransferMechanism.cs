/*
 * Wraps a phonebook or calendar record in transit during sync together with the key fields that
 * the matching metadata classes store. The base keeps the current record, fixed at construction,
 * in ItemData and an optional earlier record in OldItemData. The derived classes expose both
 * through typed properties that cast with as, so a record of another type reads as null rather
 * than throwing. Contact transfers carry uri, mobile number and email strings; schedule transfers
 * carry subject, start time, end time and detail.
 */
using System;
using CalleVex.Common.Data;

namespace CalleVex.Sync
{
    public abstract class TransferMechanism
    {
        /// <summary>
        /// Assigned only by the constructor; ItemData has no setter.
        /// </summary>
        protected object itemData;

        public TransferMechanism(object itemData)
        {
            this.itemData = itemData;
        }

        public object ItemData
        {
            get { return itemData; }
        }

        /// <summary>
        /// Untyped storage shared by OldContact and OldSchedule, which read and write it through
        /// their own casts.
        /// </summary>
        public object OldItemData { get; set; }
    }

    public class TransferContactMechanism : TransferMechanism
    {
        private string uri;

        public string Uri
        {
            get { return uri; }
            set { uri = value; }
        }

        private string mobileNumberUri;

        public string MobileNumberUri
        {
            get { return mobileNumberUri; }
            set { mobileNumberUri = value; }
        }

        private string emailAddressUri;

        public string EmailAddressUri
        {
            get { return emailAddressUri; }
            set { emailAddressUri = value; }
        }
        	
        public PhonebookItem Contact
        {
            get { return itemData as PhonebookItem; }
        }

        public PhonebookItem OldContact
        {
            get { return OldItemData as PhonebookItem; }
            set { OldItemData = value; }
        }        

        /// <summary>
        /// Leaves Uri, MobileNumberUri and EmailAddressUri null.
        /// </summary>
        public TransferContactMechanism(PhonebookItem contact)
            : base(contact)            
        {

        }

        /// <summary>
        /// The three strings line up with Uri, MobileNumberUri and EmailAddressUri on
        /// ItemContactMetadata.
        /// </summary>
        public TransferContactMechanism(PhonebookItem contact, string uri, string mobileNumberUri, string emailAddressUri)
            : base(contact)
        {
            this.uri = uri;
            this.mobileNumberUri = mobileNumberUri;
            this.emailAddressUri = emailAddressUri;
        }
    }

    public class TransferScheduleMechanism : TransferMechanism
    {
        private string sSubject;
        private DateTime dtStartTime;
        private DateTime dtEndTime;
        private string sDetail;

        public string Subject
        {
            get { return sSubject; }
            set { sSubject = value; }
        }
        public DateTime StartTime
        {
            get { return dtStartTime; }
            set { dtStartTime = value; }
        }

        public DateTime EndTime
        {
            get { return dtEndTime; }
            set { dtEndTime = value; }
        }

        public string Detail
        {
            get { return sDetail; }
            set { sDetail = value; }
        }

        public CalendarItem Schedule
        {
            get { return itemData as CalendarItem; }
        }

        public CalendarItem OldSchedule
        {
            get { return OldItemData as CalendarItem; }
            set { OldItemData = value; }
        }

        public TransferScheduleMechanism(CalendarItem schedule)
            : base(schedule)
        {

        }

        /// <summary>
        /// The title becomes Subject and the content becomes Detail, the same pairing the schedule
        /// duplicate search uses.
        /// </summary>
        public TransferScheduleMechanism(CalendarItem schedule, string sTitle, DateTime dtStartTime, DateTime dtEndTime, string sContent)
            : base(schedule)
        {
            sSubject = sTitle;
            this.dtStartTime = dtStartTime;
            this.dtEndTime = dtEndTime;
            sDetail = sContent;
        }
    }
}
