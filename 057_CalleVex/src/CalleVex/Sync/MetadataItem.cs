/*
 * Keeps per-item sync metadata, with an abstract base that holds identity, versions, tombstone
 * state, write time, hash and suid, and two derived classes that add contact or schedule fields
 * plus the earlier phonebook or calendar record. ItemId, LastWriteTimeUtc and the contact Uri
 * throw InvalidOperationException when read before being assigned, so whoever builds an item must
 * set them first. Both Clone overrides use MemberwiseClone, a shallow copy, so the UnitChange list
 * and ItemOldData stay shared between a clone and its source. Every class is marked Serializable
 * because the metadata store writes the whole list with BinaryFormatter.
 */
using System;
using System.Collections.Generic;
using Microsoft.Synchronization;

namespace CalleVex.Sync
{
    /// <summary>
    /// BinaryFormatter needs Serializable on every class in the hierarchy, which is why each
    /// derived class repeats it.
    /// </summary>
    [Serializable]
    abstract public class ItemMetadata
    {
        private SyncId itemId;
        private SyncVersion creationVersion;
        private SyncVersion changeVersion;
        private bool isTombstone;
        /// <summary>
        /// Nullable so the getter can tell "never set" apart from a real time; a plain DateTime
        /// would silently default to MinValue.
        /// </summary>
        private DateTime? lastWriteTimeUtc;
        private string hash;

        string insertID;
        string suid;
        /// <summary>
        /// The duplicate searches in MetadataStore skip entries with this flag set, so an entry
        /// already matched once is not offered again.
        /// </summary>
        bool mappedItem = false;
        /// <summary>
        /// Clone copies only this reference, so a clone and its source share one list.
        /// </summary>
        List<ChangeUnitChange> unitChange;

        public List<ChangeUnitChange> UnitChange
        {
            get { return unitChange; }
            set { unitChange = value; }
        }

        public bool MappedItem
        {
            get { return mappedItem; }
            set { mappedItem = value; }
        }        

        public string InsertID        
        {
            get { return insertID; }
            set { insertID = value; }
        }

        public SyncId ItemId
        {
            // Every store lookup that compares ItemId goes through this getter, so a single stored
            // entry without an ItemId makes those searches throw.
            get
            {
                if (itemId == null)
                {
                    throw new InvalidOperationException("ItemId not yet set.");
                }

                return itemId;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "ItemId cannot be null.");
                }

                itemId = value;
            }
        }

        public SyncVersion CreationVersion
        {
            get { return creationVersion; }
            set { creationVersion = value; }
        }

        public SyncVersion ChangeVersion
        {
            get { return changeVersion; }
            set { changeVersion = value; }
        }

        public bool IsTombstone
        {
            get { return isTombstone; }
            set { isTombstone = value; }
        }

        public DateTime LastWriteTimeUtc
        {
            get
            {
                if (lastWriteTimeUtc == null)
                {
                    throw new InvalidOperationException("LastWriteTimeUtc not yet set.");
                }

                return lastWriteTimeUtc.Value;
            }
            set { lastWriteTimeUtc = value; }
        }

        public string Hash
        {
            get { return hash; }
            set { hash = value; }
        }

        /// <summary>
        /// MetadataStore uses Suid as a dictionary key and as a lookup key, so two live entries
        /// with the same suid make GetTemporaryHashData throw.
        /// </summary>
        public string Suid
        {
            get { return suid; }
            set { suid = value; }
        }

        /// <summary>
        /// Callers of the store get results through this method, so each derived class must return
        /// an instance of its own type for the casts in the store to succeed.
        /// </summary>
        abstract public ItemMetadata Clone();
    }

    [Serializable]
    public class ItemContactMetadata : ItemMetadata
    {
        private string uri;

        private string mobileNumberUri;

        public string MobileNumberUri
        {
            get { return mobileNumberUri; }
            set { mobileNumberUri = value;  }
        }
        private string emailAddressUri;

        public string EmailAddressUri
        {
            get { return emailAddressUri; }
            set { emailAddressUri = value; }
        }
       
        public string Uri
        {
            // Unlike the other string fields, this getter throws when the value is unset instead
            // of returning null.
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
        /// <summary>
        /// Shared with clones by reference, because Clone is shallow.
        /// </summary>
        CalleVex.Common.Data.PhonebookItem itemOldData;

        public CalleVex.Common.Data.PhonebookItem ItemOldData
        {
            get { return itemOldData; }
            set { itemOldData = value; }
        }

        public override ItemMetadata Clone()
        {
            return MemberwiseClone() as ItemMetadata;
        }
    }
    [Serializable]
    public class ItemScheduleMetadata : ItemMetadata
    {
        private string sSubject;
        private DateTime dtStartTime;
        private DateTime dtEndTime;
        private string sDetail;
        /// <summary>
        /// TryGetItemCalendar and the schedule duplicate search read CalendarType from this record,
        /// so schedule entries in the store need it set.
        /// </summary>
        CalleVex.Common.Data.CalendarItem itemOldData;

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
       

        public CalleVex.Common.Data.CalendarItem ItemOldData
        {
            get { return itemOldData; }
            set { itemOldData = value; }
        }
	
        public override ItemMetadata Clone()
        {
            return MemberwiseClone() as ItemMetadata;
        }
    }
}
