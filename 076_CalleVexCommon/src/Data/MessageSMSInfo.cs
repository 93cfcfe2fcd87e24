/*
 * Wraps one SMS record as a bindable message item. It is built either from a device data item,
 * whose named properties are parsed into private fields, or from a MessageSMSInfoSaveData
 * snapshot, and GetSaveData produces such a snapshot again. Display properties combine the stored
 * sender or receivers with phonebook entries assigned later to produce UI text. CompareTo orders
 * SMS and MMS items by a key that depends on the folder. The snapshot class keeps the message text
 * as Base64 of its UTF-8 bytes, so only that string, and not the MessageItem, goes into XML.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections.Generic;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;

using CalleVex.Common.Resources;


namespace CalleVex.Common.Data
{

    /// <summary>
    /// Implements IMessageInfo so SMS items can be listed and sorted alongside MMS items. Most
    /// state is set once during construction and exposed read-only, while IsChecked and MyFolder
    /// raise change notifications.
    /// </summary>
    public class MessageSMSInfo : IMessageInfo, INotifyPropertyChanged, System.IComparable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the named property only when a handler is attached. Only the
        /// IsChecked and MyFolder setters call it, so the other settable properties update bindings
        /// silently.
        /// </summary>
        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #region Fields

        private int _id;
        private int _deviceID;
        private string _deviceName;

        private int _suid;

        private SMSMode _mode;
        private FolderType _folder;
        /// <summary>
        /// Holds the user folder number read from MY_FOLDER. An empty value becomes -1, and a
        /// non-blank MY_FOLDER_PATH lifts any value at or below zero to 0.
        /// </summary>
        private int _myFolder;
        private AttributeType _attribute;

        private DateTime _createDate;
        private string _sender;
        private List<string> _receivers;
        private string _send_State;

        private SMSType _type;
        private MessageItem _content;

        private string _myFolder_Path;


        #endregion

        #region State

        private bool _isChecked = false;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                Notify("IsChecked");
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set to -1 when the source ID value is empty.
        /// </summary>
        public int ID { get { return _id; } }

        public string MessageType { get { return "SMS"; } }


        public int DeviceID { get { return _deviceID; } }

        public string DeviceName { get { return _deviceName; } }

        public int SUID { get { return _suid; } }


        public SMSMode Mode { get { return _mode; } }
        public FolderType Folder { get { return _folder; } }
        public int MyFolder
        {
            get { return _myFolder; }
            set
            {
                _myFolder = value;
                Notify("MyFolder");
            }
        }

        public AttributeType Attribute { get { return _attribute; } }

        public DateTime CreateDate { get { return _createDate; } }
        public string Sender { get { return _sender; } }
        public List<string> Receivers { get { return _receivers; } }
        public string Send_State { get { return _send_State; } }

        public string MyFolder_Path { get { return _myFolder_Path; } }

        public SMSType Type { get { return _type; } }
        public MessageItem Content { get { return _content; } }

        #region Dummy binding properties

        /// <summary>
        /// Each dummy property returns the message itself, so a binding path that targets it hands
        /// the whole item to its converter or template rather than a single field.
        /// </summary>
        public IMessageInfo DummyThumnailData { get { return this; } }

        public IMessageInfo DummyIsSelect { get { return this; } }

        public IMessageInfo DummyMessageTypeIcon { get { return this; } }

        public IMessageInfo DummyAttachedFileIcon { get { return this; } }

        public IMessageInfo DummyContact { get { return this; } }

        #endregion
        #endregion

        #region Contact information

        /// <summary>
        /// Neither constructor sets these contact properties; they stay null or false until a
        /// caller assigns them.
        /// </summary>
        public PhonebookItem SenderPhoneBook { get; set; }
        public List<PhonebookItem> ReceiverPhonebooks { get; set; }
        public IDeviceConnection DeviceConnection { get; set; }
        public bool IsDevice { get; set; }
        public bool IsSupportSend { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// For INBOX, shows the sender's FirstName and LastName joined without a space, so "A" and
        /// "B" give "AB". When both are empty it falls back to the phonebook DisplayName and then
        /// to MMW_NoName, and a null phonebook entry gives MMW_NoName directly.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (Folder == FolderType.INBOX)
                {
                    if (SenderPhoneBook == null)
                    {
                        return Res.MMW_NoName;
                    }
                    var name = SenderPhoneBook.FirstName + SenderPhoneBook.LastName;
                    if (string.IsNullOrEmpty(name))
                    {
                        if (string.IsNullOrEmpty(SenderPhoneBook.DisplayName))
                        {
                            return Res.MMW_NoName;
                        }
                        else
                        {
                            return SenderPhoneBook.DisplayName;
                        }
                    }
                    else
                    {
                        return name;
                    }
                }
                // Other folders list each receiver phonebook entry with the same name fallbacks
                // per entry, so an unnamed receiver still appears as MMW_NoName inside the list.
                if (ReceiverPhonebooks == null || ReceiverPhonebooks.Count == 0)
                {
                    return Res.MMW_NoName;
                }
                var tempName = string.Empty;
                foreach (var phoneInfo in ReceiverPhonebooks)
                {
                    // The separator is added when IndexOf finds the entry past position 0, which
                    // gives "X; Y" for two distinct entries.
                    if (ReceiverPhonebooks.IndexOf(phoneInfo) > 0)
                    {
                        tempName += "; ";
                    }
                    var name = phoneInfo.FirstName + phoneInfo.LastName;
                    if (string.IsNullOrEmpty(name))
                    {
                        if (string.IsNullOrEmpty(phoneInfo.DisplayName))
                        {
                            tempName += Res.MMW_NoName;
                        }
                        else
                        {
                            tempName += phoneInfo.DisplayName;
                        }
                    }
                    else
                    {
                        tempName += name;
                    }
                }
                return tempName;
            }
        }

	    /// <summary>
	    /// Shows raw numbers rather than names: the sender for INBOX, or the receivers joined by ";
	    /// " for other folders, so "1" and "2" give "1; 2".
	    /// </summary>
	    public string DisplayContact
        {
            get
            {
                if (Folder == FolderType.INBOX)
                {
                    if (Sender.Trim().Length == 0)
                    {
                        return Res.MMW_NoNumber;
                    }
                    return Sender;
                }
                var isFirst = true;
                var result = "";
                if (Receivers != null)
                foreach (var item in Receivers)
                {
                    if (!isFirst)
                    {
                        result += "; ";
                    }
                    else
                    {
                        isFirst = false;
                    }
                    result += item;
                }
                // Reached when Receivers is null or empty, or holds only empty strings, such as
                // the single empty entry produced by an empty RECEIVER value.
                if (string.IsNullOrEmpty(result))
                {
                    return Res.MMW_NoNumber;
                }
                return result;
            }
        }


        #endregion

        public MessageSMSInfo(IDataItem messageItem)
        {
            InitData(messageItem);
        }
        /// <summary>
        /// Restores the item from a snapshot, for example one read back from XML.
        /// </summary>
        public MessageSMSInfo(MessageSMSInfoSaveData saveData)
        {
            InitData(saveData);
        }
        /// <summary>
        /// Walks the property list once and dispatches on each name. Unknown names are ignored, and
        /// a null item leaves every field at its default.
        /// </summary>
        private void InitData(IDataItem messageItem)
        {
            if (messageItem == null)
                return;

            List<IProperty> listProperty = messageItem.PropertyList;

            foreach (var property in listProperty)
            {
                switch (property.Name)
                {
                    case "ID":
                        // Empty numeric values map to -1, while any other non-numeric text makes
                        // int.Parse throw and ends construction.
                        if (property.Value.ToString() != "")
                            _id = int.Parse(property.Value.ToString());
                        else
                            _id = -1;
                        break;

                    case "DEVICE_ID":
                        if (property.Value.ToString() != "")
                            _deviceID = int.Parse(property.Value.ToString());
                        else
                            _deviceID = -1;

                        break;
                    case "DEVICE_NAME":
                        _deviceName = (string)property.Value;
                        break;

                    case "SUID":
                        if (property.Value.ToString() != "")
                            _suid = int.Parse(property.Value.ToString());
                        else
                            _suid = -1;
                        break;

                    case "MODE":
                        // A string not matched in this or the other enum switches leaves the field
                        // unchanged, at the enum default unless an earlier property with the same
                        // name set it.
                        switch ((string)property.Value)
                        {
                            case "Home":		_mode = SMSMode.Home;		break;
                            case "Business":	_mode = SMSMode.Business;	break;
                        }
                        break;

                    case "FOLDER":
                        switch ((string)property.Value)
                        {
                            case "Inbox": 		_folder = FolderType.INBOX; 		break;
                            case "Outbox": 		_folder = FolderType.OUTBOX; 		break;
                            case "Sent": 		_folder = FolderType.SENT; 		break;
                            case "Draft": 		_folder = FolderType.DRAFT;		break;
                            case "Reserved": 	_folder = FolderType.RESERVED;	break;
                        }
                        break;

                    case "MY_FOLDER":
                        if (property.Value.ToString() != "") _myFolder = int.Parse(property.Value.ToString());
                        else _myFolder = -1;
                        break;

                    case "MY_FOLDER_PATH":
                        _myFolder_Path = (string)property.Value;
                        // Depends on MY_FOLDER having been processed earlier in the list:
                        // MY_FOLDER "" gives -1, then a path "Work" raises it to 0. If MY_FOLDER
                        // comes later, it overwrites this value.
                        if (_myFolder <= 0 && _myFolder_Path.Trim() != "") _myFolder = 0;
                        break;

                    case "ATTRIBUTE":
                        switch ((string)property.Value)
                        {
                            case "NORMAL": 		_attribute = AttributeType.NORMAL; 		break;
                            case "READ_ONRY": 	_attribute = AttributeType.READ_ONRY; 	break;
                            case "DISABLE_DEL": _attribute = AttributeType.DISABLE_DEL; 	break;
                            case "HIDDEN": 		_attribute = AttributeType.HIDDEN; 		break;
                            case "LOCK": 		_attribute = AttributeType.LOCK; 		break;
                        }
                        break;

                    case "CREATE_DATE":
                        // A date that cannot be parsed falls back to the current time instead of
                        // throwing.
                        if (!DateTime.TryParse(property.Value.ToString(), out this._createDate)) this._createDate = DateTime.Now;
                        break;

                    case "SENDER":
                        _sender = (string)property.Value;
                        break;

                    case "RECEIVER":
                        // Each RECEIVER property replaces the list. One trailing semicolon is
                        // dropped before splitting, so "a;b;" yields ["a","b"] and "" yields a
                        // single empty entry.
                        _receivers = new List<string>();
                        {
                            string receiver = (string)property.Value;
                            if (receiver.EndsWith(";")) receiver = receiver.Substring(0, receiver.Length - 1);

                            string[] items = receiver.Split(';');
                            foreach (string item in items)
                                _receivers.Add(item);
                        }
                        break;

                    case "SEND_STATE":
                        _send_State = (string)property.Value;
                        break;

                    case "TYPE":
                        switch ((string)property.Value)
                        {
                            case "SMS": 			_type = SMSType.SMS; 			break;
                            case "EMS": 			_type = SMSType.EMS; 			break;
                            case "SOS": 			_type = SMSType.SOS; 			break;
                            case "DeliveryReport": 	_type = SMSType.DeliveryReport; 	break;
                        }
                        break;

                    case "CONTENT":
                        _content = new MessageItem();
                        var strText = (string)property.Value;
                        // A fixed marker sequence is removed wherever it appears, and the
                        // remaining text is stored on the first page of a new MessageItem.
                        if (strText.Contains("玲셀?"))
                        {
                            strText = strText.Replace("玲셀?", "");
                        }
                        _content.PageList[0].TextContent = strText;
                        break;
                }
            }
        }
        /// <summary>
        /// Copies the snapshot field by field. Receivers keeps the snapshot's list object, while
        /// Content is rebuilt by the snapshot getter from EncodedContent.
        /// </summary>
        private void InitData(MessageSMSInfoSaveData saveData)
        {
            _id = saveData.ID;
            _deviceID = saveData.DeviceID;
            _deviceName = saveData.DeviceName;
            _suid = saveData.SUID;
            _mode = saveData.Mode;
            _myFolder = saveData.MyFolder;
            _folder = saveData.Folder;
            _attribute = saveData.Attribute;
            _createDate = saveData.CreateDate;
            _sender = saveData.Sender;
            _receivers = saveData.Receivers;
            _send_State = saveData.Send_State;
            _type = saveData.Type;
            _content = saveData.Content;
            _myFolder_Path = saveData.MyFolder_Path;
        }
        /// <summary>
        /// Assigning Content here runs the snapshot setter, which encodes the first page's text as
        /// it stands now. Receivers is the same list object, so later changes to it show in both.
        /// </summary>
        public MessageSMSInfoSaveData GetSaveData()
        {
            return new MessageSMSInfoSaveData()
            {
                DeviceID = this.DeviceID,
                DeviceName = this.DeviceName,
                SUID = this.SUID,
                Mode = this.Mode,
                Folder = this.Folder,
                MyFolder = this.MyFolder,
                Attribute = this.Attribute,
                CreateDate = this.CreateDate,
                Sender = this.Sender,
                Receivers = this.Receivers,
                Send_State = this.Send_State,
                Type = this.Type,
                Content = this.Content,
                MyFolder_Path = this._myFolder_Path,
                ID = this._id,
            };
        }

        /// <summary>
        /// Each message's sort key is chosen by its own folder. Outgoing folders use the first
        /// receiver, INBOX uses the sender, and any other folder has no key. The argument's key is
        /// compared against this one's, so the order runs reverse to a plain string sort.
        /// </summary>
        internal static string SortKey(IMessageInfo message)
        {
            if (message.Folder == FolderType.SENT ||
                message.Folder == FolderType.RESERVED ||
                message.Folder == FolderType.DRAFT ||
                message.Folder == FolderType.OUTBOX)
            {
                // Outgoing messages key on the first receiver only, so the other receivers do not
                // affect the order.
                return message.Receivers[0];
            }
            if (message.Folder == FolderType.INBOX)
            {
                return message.Sender;
            }
            return null;
        }

        /// <summary>
        /// An argument that is neither an SMS nor an MMS item compares as equal. A null key, from a
        /// message in no listed folder, sorts before any string because string.Compare treats null
        /// as smallest. Example: this key "1" and argument key "2" give Compare("2","1") &gt; 0,
        /// which places this item after the argument.
        /// </summary>
        public int CompareTo(object info)
        {
            if (info is MessageMMSInfo || info is MessageSMSInfo)
            {
                return string.Compare(SortKey((IMessageInfo)info), SortKey(this));
            }
            return 0;

        }
    }

    #region MessageSMSInfoSaveData
    /// <summary>
    /// SaveData
    /// </summary>
    public class MessageSMSInfoSaveData : ICloneable
    {
        /// <summary>
        /// XmlSerializer skips DeviceID, so after an XML round trip it holds 0.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int DeviceID;
        /// <summary>
        /// XmlSerializer writes these public fields, which mirror the MessageSMSInfo fields one to
        /// one.
        /// </summary>
        public int ID;
        public string DeviceName;
        public int SUID;
        public SMSMode Mode;
        public FolderType Folder;
        public int MyFolder;
        public AttributeType Attribute;
        public DateTime CreateDate;
        public string Sender;
        public List<string> Receivers;
        public string Send_State;
        public SMSType Type;
        public string MyFolder_Path;

        /// <summary>
        /// Content is left out of XML, and only EncodedContent is stored. The getter decodes it
        /// into a new MessageItem on every read, so edits made to a returned item are not kept.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public MessageItem Content
        {
            get
            {
                var utf8Encoding = new UTF8Encoding();

                var content = new MessageItem();

                // EncodedContent must be valid Base64: null makes Convert.FromBase64String throw,
                // and so does malformed text.
                var bytes = Convert.FromBase64String(EncodedContent);
                content.PageList[0].TextContent = utf8Encoding.GetString(bytes);

                return content;
            }
            set
            {
                var utf8Encoding = new UTF8Encoding();

                // Only the first page's text is encoded, so "Hi" becomes "SGk=". A null or empty
                // page list stores an empty string, which decodes back to empty text.
                if (value.PageList != null && value.PageList.Count >= 1)
                {
                    var bytes = utf8Encoding.GetBytes(value.PageList[0].TextContent);
                    EncodedContent = Convert.ToBase64String(bytes);
                }
                else
                {
                    EncodedContent = "";
                }
            }
        }

        /// <summary>
        /// Base64 of the UTF-8 bytes of the first page's text; this is the serialized form of
        /// Content.
        /// </summary>
        public String EncodedContent;

	    #region Implementation of ICloneable

	    /// <summary>
	    /// Creates a new object that is a copy of the current instance.
	    /// </summary>
	    /// <returns>
	    /// A new object that is a copy of this instance.
	    /// </returns>
	    /// <filterpriority>2</filterpriority>
	    public object Clone()
	    {
	        // MemberwiseClone makes a shallow copy: the copy shares the Receivers list with the
	        // original, while EncodedContent and the value fields are independent.
	        return MemberwiseClone();
	    }

	    #endregion
    }
    #endregion
}
