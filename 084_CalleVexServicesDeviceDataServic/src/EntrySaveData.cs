/*
 * Holds one device's saved message and phonebook data in a form XmlSerializer can write and read
 * back: SMS, MMS, folder and phonebook lists, plus the device name, per-folder counts and a
 * send-support flag. MessageList travels alongside the serialized lists but stays out of the XML.
 * The constructor fills every list, and Dispose empties them again.
 */
using System;
using System.Collections.ObjectModel;
using CalleVex.Common.Data;
using System.Xml.Serialization;
using CalleVex.Common.Util;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class EntrySaveData : IDisposable
    {
        #region Property
        /// <summary>
        /// XmlIgnore keeps MessageList out of the XML, since its items are typed by an interface,
        /// which XmlSerializer cannot serialize.
        /// </summary>
        [XmlIgnore()]
        public ObservableCollection<IMessageInfo> MessageList { get; set; }
        public ObservableCollection<MessageSMSInfoSaveData> SMSList { get; set; }
        public ObservableCollection<MessageMMSInfoSaveData> MMSList { get; set; }
        public ObservableCollection<MessageFolderItemSaveData> MessageFolderList { get; set; }
        public ObservableCollection<PhonebookItem> PhonebookList { get; set; }

        public string DeviceName { get; set; }
        public Int32 InboxCount { get; set; }
        public Int32 SentCount { get; set; }
        public Int32 DraftCount { get; set; }
        public Int32 ReservedCount { get; set; }
        public bool IsSupportSend { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Every list starts empty rather than null, so callers and the deserializer can add items
        /// at once, and each count starts at zero.
        /// </summary>
        public EntrySaveData()
        {
            this.InboxCount = 0;
            this.SentCount = 0;
            this.DraftCount = 0;
            this.ReservedCount = 0;
            this.IsSupportSend = false;
            this.SMSList = new ObservableCollection<MessageSMSInfoSaveData>();
            this.MMSList = new ObservableCollection<MessageMMSInfoSaveData>();
            this.MessageFolderList = new ObservableCollection<MessageFolderItemSaveData>();
            this.PhonebookList = new ObservableCollection<PhonebookItem>();
            this.MessageList = new ObservableCollection<IMessageInfo>();
        }
        #endregion
        #region IDisposable
        /// <summary>
        /// The four serialized lists are cleared in place, so any other holder of those same
        /// collection objects also sees them empty. MessageList is only detached by setting it to
        /// null, which leaves its items intact for any other holder. A second call does no harm,
        /// because every step checks for null first.
        /// </summary>
        public void Dispose()
        {
            if (SMSList != null)
                SMSList.Clear();
            if (MMSList != null)
                MMSList.Clear();
            if (MessageFolderList != null)
                MessageFolderList.Clear();
            if (PhonebookList != null)
                PhonebookList.Clear();

            if (MessageList != null)
                MessageList = null;

            
        }
        #endregion
    }
}
