/*
 * Defines serializable metadata records for synced data kinds (contacts, contact groups, calendar
 * entries, calendar and task groups, memos), each adding to the ItemMetadata base the fields that
 * MetadataStore compares when it looks for duplicates. Each type also keeps an ItemOldData slot
 * holding a device data object. MetadataStore keeps these records in one list and writes it with
 * BinaryFormatter, so every field has to be serializable. Every Clone is a MemberwiseClone: a
 * shallow copy whose strings and ItemOldData reference are shared with the original. The Uri
 * properties reject null on set and throw on get until they have been set.
 */
using System;
using Microsoft.Synchronization;
using CalleVex.Sync;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Contact record: Uri holds the name text that MetadataStore compares with spaces removed, and
    /// the three address fields are the phone, e-mail and messenger values it checks for a second
    /// match.
    /// </summary>
    [Serializable()]
    public class ItemContactMetadata : ItemMetadata
    {
        private string uri;
        /// <summary>
        /// Unlike uri, these three fields have no null checks and may stay null; MetadataStore's
        /// contact duplicate search treats null the same as empty.
        /// </summary>
        private string mobileNumberUri;
        private string emailAddressUri;
        private string messengerAddressUri;

        // 2012.02.11 : Due to micro signature, Exception occurs when serialize contact item data (preventing Contact item updated hash data serialization) 
        private PhonebookItem itemOldData;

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
        /// Guarded so a record can never hold a null Uri: reading before any set throws
        /// InvalidOperationException, and setting null throws ArgumentNullException, leaving the
        /// old value in place.
        /// </summary>
        public string Uri
        {
            get
            {
                if (uri == null)
                {
                    throw new InvalidOperationException("Uri not yet set.");
                }

                return uri;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Uri cannot be null.");
                }

                uri = value;
            }
        }

        public PhonebookItem ItemOldData
        {
            get { return itemOldData; }
            set { itemOldData = value; }
        }
      

        /// <summary>
        /// Shallow copy: changing a field on the clone leaves the stored record alone, but
        /// ItemOldData is the same object in both.
        /// </summary>
        public override ItemMetadata Clone()
        {
            return (ItemMetadata)MemberwiseClone();
        }
    }

    /// <summary>
    /// Contact-group record matched by exact Uri in MetadataStore's group duplicate search.
    /// </summary>
    [Serializable()]
    public class ItemGroupMetadata : ItemMetadata
    {
        private string uri;
        private PhoneBookGroupItem itemOldData;

        public string Uri
        {
            get
            {
                if (uri == null)
                {
                    throw new InvalidOperationException("Uri not yet set.");
                }

                return uri;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Uri cannot be null.");
                }

                uri = value;
            }
        }
        

        public PhoneBookGroupItem ItemOldData
        {
            get { return itemOldData; }
            set { itemOldData = value; }
        }
                       
        public override ItemMetadata Clone()
        {
            return (ItemMetadata)MemberwiseClone();
        }
    }

    /// <summary>
    /// Calendar record whose Subject, StartTime and EndTime feed MetadataStore's schedule duplicate
    /// search; that search also reads ItemOldData.CalendarType, so stored schedule records need
    /// ItemOldData set.
    /// </summary>
    [Serializable()]
    public class ItemScheduleMetadata : ItemMetadata
    {
        private string sSubject;
        private DateTime dtStartTime;
        private DateTime dtEndTime;        
        private DateTime dtAlterEndTime;        

        private CalendarItem itemOldData;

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

        public DateTime AlterEndTime
        {
            get { return dtAlterEndTime; }
            set { dtAlterEndTime = value; }
        }

        public CalendarItem ItemOldData
        {
            get { return itemOldData; }
            set { itemOldData = value; }
        }
       
        public override ItemMetadata Clone()
        {
            return (ItemMetadata)MemberwiseClone();
        }
    }

    [Serializable()]
    public class ItemScheduleGroupMetadata : ItemMetadata
    {
        /// <summary>
        /// Protected so ItemTaskGroupMetadata can read and write the same backing field through its
        /// own Uri property.
        /// </summary>
        protected string uri;
        private CalendarGroupItem itemOldData;

        public string Uri
        {
            get
            {
                if (uri == null)
                {
                    throw new InvalidOperationException("Uri not yet set.");
                }

                return uri;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Uri cannot be null.");
                }

                uri = value;
            }
        }
        public CalendarGroupItem ItemOldData
        {
            get { return itemOldData; }
            set { itemOldData = value; }
        }

        public override ItemMetadata Clone()
        {
            return (ItemMetadata)MemberwiseClone();
        }
    }

    /// <summary>
    /// Because this type derives from ItemScheduleGroupMetadata, every `is
    /// ItemScheduleGroupMetadata` test in MetadataStore is also true for task groups.
    /// </summary>
    [Serializable()]
    public class ItemTaskGroupMetadata : ItemScheduleGroupMetadata
    {
        private TodoGroupItem itemOldData;

        /// <summary>
        /// Hides the base Uri with identical checks over the same uri field, so either property
        /// gives the same value on a task group.
        /// </summary>
        public new string Uri
        {
            get
            {
                if (uri == null)
                {
                    throw new InvalidOperationException("Uri not yet set.");
                }

                return uri;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Uri cannot be null.");
                }

                uri = value;
            }
        }

        public new TodoGroupItem ItemOldData
        {
            get { return itemOldData; }
            set { itemOldData = value; }
        }

        public override ItemMetadata Clone()
        {
            return (ItemMetadata)MemberwiseClone();
        }
    }

    /// <summary>
    /// Memo record; MetadataStore's memo duplicate search compares only Body.
    /// </summary>
    [Serializable()]
    public class ItemMemoMetadata : ItemMetadata
    {
        private string body;
        private DateTime dCreateTime;
        private DateTime dLastTime;

        private MemoItem itemOldData;

        public string Body
        {
            get { return body; }
            set { body = value; }
        }

        public DateTime CreateTime
        {
            get { return dCreateTime; }
            set { dCreateTime = value; }
        }

        public DateTime LastTime
        {
            get { return dLastTime; }
            set { dLastTime = value; }
        }         

        public MemoItem ItemOldData
        {
            get { return itemOldData; }
            set { itemOldData = value; }
        }
        
        public override ItemMetadata Clone()
        {
            return (ItemMetadata)MemberwiseClone();
        }
    }

}
