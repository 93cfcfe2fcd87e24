/*
 * Wraps one SMS message for display and storage. MessageSMSInfo is filled once, either by parsing
 * a device IDataItem's named string properties into typed fields or by copying a
 * MessageSMSInfoSaveData snapshot, and GetSaveData turns it back into such a snapshot; most of its
 * properties are read-only afterward. DisplayName and DisplayContact join sender or receiver names
 * and numbers for the view, and CompareTo orders messages by sender or first receiver.
 * MessageSMSInfoSaveData is the XML-serializable form, storing the text as base64 of UTF-8 bytes,
 * and MtpUtilItems carries a session key with a list of path and content pairs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.ComponentModel;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using System.Xml.Serialization;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    #region SMS
    /// <summary>
    /// Apart from IsChecked, MyFolder, MsgState, AttachFilePathPhone and the front-data properties,
    /// state is written only by the two InitData overloads called from the constructors. Only
    /// IsChecked and MyFolder raise PropertyChanged.
    /// </summary>
    public class MessageSMSInfo : IMessageInfo, INotifyPropertyChanged, IComparable
    {

        /// <summary>
        /// Stays 0 when the device item has no ID property and becomes -1 when that property is an
        /// empty string; DEVICE_ID, SUID and MY_FOLDER follow the same rule.
        /// </summary>
        private int _id;
        private int _deviceID;
        private string _deviceName;
        private int _suid;
        private SMSMode _mode;
        private FolderType _folder;
        /// <summary>
        /// 原位置
        /// </summary>
        private FolderType _orignalfolder;

        private int _myFolder;
        private AttributeType _attribute;
        private DateTime _createDate;
        /// <summary>
        /// 预约时间
        /// </summary>
        private DateTime _reserveDate;
        private string _sender;
        /// <summary>
        /// Null until a RECEIVER property is parsed or a snapshot supplies a list.
        /// </summary>
        private List<string> _receivers;
        private string _send_State;
        private string _myFolder_Path;
        private SMSType _type;
        private MessageItem _content;
        private byte[] _pDUdata;
        private bool _isChecked;

        /// <summary>
        /// Raises PropertyChanged, unlike IsSelected below, and is not carried into GetSaveData.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                Notify("IsChecked");
            }
        }


        #region properties
        public int ID
        {
            get
            {
                return this._id;
            }
        }
        /// <summary>
        /// Fixed text for every instance, independent of the TYPE property parsed into Type.
        /// </summary>
        public string MessageType
        {
            get
            {
                return "SMS";
            }
        }
        public int DeviceID
        {
            get
            {
                return this._deviceID;
            }
        }
        public string DeviceName
        {
            get
            {
                return this._deviceName;
            }
        }
        public int SUID
        {
            get
            {
                return this._suid;
            }
        }
        public SMSMode Mode
        {
            get
            {
                return this._mode;
            }
        }
        public FolderType Folder
        {
            get
            {
                return this._folder;
            }
        }
        public FolderType OriginalFolder
        {
            get
            {
                return this._orignalfolder;
            }
        }
        /// <summary>
        /// The only message field with a public setter that notifies; GetSaveData picks up the new
        /// value.
        /// </summary>
        public int MyFolder
        {
            get
            {
                return this._myFolder;
            }
            set
            {
                this._myFolder = value;
                Notify("MyFolder");
            }
        }
        
        public AttributeType Attribute
        {
            get
            {
                return this._attribute;
            }
        }
        public DateTime CreateDate
        {
            get
            {
                return this._createDate;
            }
        }
        public DateTime ReserveDate
        {
            get
            {
                return this._reserveDate;
            }
        }
        public string Sender
        {
            get
            {
                return this._sender;
            }
        }
        /// <summary>
        /// Returns the stored list itself, so changes made through it are seen by this message and
        /// by any snapshot sharing the list.
        /// </summary>
        public List<string> Receivers
        {
            get
            {
                return this._receivers;
            }
        }
        public string Send_State
        {
            get
            {
                return this._send_State;
            }
        }
        public string MyFolder_Path
        {
            get
            {
                return this._myFolder_Path;
            }
        }

        /// <summary>
        /// Settable without notification; filled from MSG_STATE or the snapshot, and left at the
        /// enum default when MSG_STATE is absent or not one of the four known strings.
        /// </summary>
        public MessageState MsgState { get; set; }
        public SMSType Type
        {
            get
            {
                return this._type;
            }
        }
        /// <summary>
        /// Null when the device item carried no CONTENT property.
        /// </summary>
        public MessageItem Content
        {
            get
            {
                return this._content;
            }
        }


        #region Front Data
        /// <summary>
        /// Filled by callers after construction; none of these properties is copied into
        /// GetSaveData.
        /// </summary>
        public PhonebookItem SenderPhoneBook { get; set; }
        public List<PhonebookItem> ReceiverPhonebooks { get; set; }
        public IDeviceConnection DeviceConnection { get; set; }

        public bool IsDevice { get; set; }
        public bool IsSupportSend { get; set; }
        public bool IsSelected { get; set; }
        #endregion

        /// <summary>
        /// For INBOX the sender's contact name is used, otherwise the receivers' names joined with
        /// "; ". Only Folder is checked, so a message in My Folder is treated as outgoing here
        /// whatever its OriginalFolder, unlike DisplayNumber on the snapshot.
        /// </summary>
        public string DisplayName
        {
            get
            {

                if (Folder == FolderType.INBOX)
                {
                    if (SenderPhoneBook == null)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        // First and last names are joined with no separator, e.g. "Ann" and "Lee"
                        // give "AnnLee"; the contact's DisplayName is used only when both are
                        // empty or null.
                        string name = SenderPhoneBook.FirstName + SenderPhoneBook.LastName;
                        if (string.IsNullOrEmpty(name))
                        {
                            if (string.IsNullOrEmpty(SenderPhoneBook.DisplayName))
                            {
                                return string.Empty;
                            }
                            else
                            {
                                return SenderPhoneBook.DisplayName;
                            }
                        }
                        return name;
                    }

                }
                else
                {
                    string result = string.Empty;
                    // An empty or missing contact list gives an empty string even when Receivers
                    // holds numbers.
                    if (ReceiverPhonebooks == null || ReceiverPhonebooks.Count == 0)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        foreach (PhonebookItem pi in ReceiverPhonebooks)
                        {
                            // Puts "; " before every entry but the first. IndexOf finds the first
                            // equal item, so a contact appearing twice in the list gets no
                            // separator before its second occurrence.
                            if (ReceiverPhonebooks.IndexOf(pi) > 0)
                            {
                                result += "; ";
                            }
                            string name = pi.FirstName + pi.LastName;
                            if (string.IsNullOrEmpty(name))
                            {
                                if (string.IsNullOrEmpty(pi.DisplayName))
                                {
                                    // A contact with no name still takes a slot as a single space,
                                    // e.g. Ann, an unnamed contact and Bob give "Ann;  ; Bob".
                                    result += " ";
                                }
                                else
                                {
                                    result += pi.DisplayName;
                                }
                            }
                            else
                            {
                                result += name;
                            }
                        }
                        return result;
                    }

                }
            }
        }
        /// <summary>
        /// INBOX shows the Sender number, other folders all receivers joined with "; ", e.g. ["A",
        /// "B"] gives "A; B". For INBOX messages Sender must be non-null, since it is trimmed.
        /// </summary>
        public string DisplayContact
        {
            get
            {
                if (Folder == FolderType.INBOX)
                {
                    if (this.Sender.Trim().Length == 0)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return Sender;
                    }
                }
                else
                {
                    bool isFirst = true;
                    string res = "";
                    // Receivers is null when the device sent no RECEIVER property, which gives an
                    // empty result.
                    if (this.Receivers != null)
                    foreach (string s in this.Receivers)
                    {
                        if (isFirst == false)
                        {
                            res += "; ";
                        }
                        else
                        {
                            isFirst = false;
                        }
                        res += s;
                    }
                    if (string.IsNullOrEmpty(res))
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return res;
                    }

                }
            }
        }
        /// <summary>
        /// Bytes from PDU_DATA, an empty array when that property was empty, and null when it was
        /// absent.
        /// </summary>
        public byte[] PDUdata
        {
            get
            {
                return this._pDUdata;
            }
        }

        #region 通过OEM得到相关数据
        public string AttachFilePathPhone { get; set; }
        #endregion
        #endregion

        #region method
        /// <summary>
        /// Walks the properties in list order and fills the matching field; unknown names are
        /// skipped, and a repeated name overwrites the earlier value. A null item leaves every
        /// field at its default. Numeric and date properties call Value.ToString(), so their Value
        /// must be non-null.
        /// </summary>
        private void InitData(IDataItem messageItem)
        {
            if (messageItem == null) return;
            #region SMS

            List<IProperty> properties = messageItem.PropertyList;
            foreach (IProperty property in properties)
            {
                switch (property.Name)
                {
                    case "ID":
                        {
                            if (property.Value.ToString() != "")
                            {
                                // int.Parse throws FormatException on non-numeric text such as
                                // "12a", and the exception leaves the constructor, so no object is
                                // created.
                                _id = int.Parse(property.Value.ToString());
                            }
                            else
                            {
                                _id = -1;
                            }
                            break;
                        }
                    case "DEVICE_ID":
                        {

                            if (property.Value.ToString() != "")
                            {
                                _deviceID = int.Parse(property.Value.ToString());
                            }
                            else
                            {
                                _deviceID = -1;
                            }
                            break;
                        }
                    case "DEVICE_NAME":
                        {
                            _deviceName = (string)property.Value;
                            break;
                        }
                    case "SUID":
                        {
                            if (property.Value.ToString() != "")
                            {
                                _suid = int.Parse(property.Value.ToString());
                            }
                            else
                            {
                                _suid = -1;
                            }
                            break;
                        }
                    // Only "Home" and "Business" are recognized; anything else, including null,
                    // leaves _mode unchanged, since a switch on a null string matches no case.
                    case "MODE":
                        {
                            switch ((string)property.Value)
                            {
                                case "Home":
                                    {
                                        _mode = SMSMode.Home;
                                        break;
                                    }
                                case "Business":
                                    {
                                        _mode = SMSMode.Business;
                                        break;
                                    }
                            }
                            break;
                        }
                    case "FOLDER":
                        {
                            // "Sent" and "Sentbox" both map to SENT; an unmatched name leaves
                            // _folder at its previous value, which is the enum default if no
                            // earlier FOLDER set it.
                            switch ((string)property.Value)
                            {
                                case "Inbox":
                                    {
                                        _folder = FolderType.INBOX;
                                        break;
                                    }
                                case "Outbox":
                                    {
                                        _folder = FolderType.OUTBOX;
                                        break;
                                    }
                                case "Sent":
                                case "Sentbox":
                                    {
                                        _folder = FolderType.SENT;
                                        break;
                                    }
                                case "Draft":
                                    {
                                        _folder = FolderType.DRAFT;
                                        break;
                                    }
                                case "Reserved":
                                    {
                                        _folder = FolderType.RESERVED;
                                        break;
                                    }
                                case "My Folder":
                                    {
                                        _folder = FolderType.MYFOLDER;
                                        break;
                                    }
                            }
                            break;
                        }
                    case "MY_FOLDER":
                        {

                            if (property.Value.ToString() != "")
                            {
                                _myFolder = int.Parse(property.Value.ToString());
                            }
                            else
                            {
                                _myFolder = -1;
                            }
                            break;
                        }
                    case "MY_FOLDER_PATH":
                        {
                            // Depends on order: a non-blank path with MY_FOLDER at 0 or below sets
                            // 0, whether that is -1 from an empty MY_FOLDER or 0 because it has
                            // not arrived yet, and a MY_FOLDER coming later overwrites it.
                            // Example: MY_FOLDER "" gives -1, then path "Work" gives 0; with
                            // MY_FOLDER "3" the value stays 3. A null path makes Trim throw.
                            _myFolder_Path = (string)property.Value;
                            if (_myFolder <= 0 && _myFolder_Path.Trim() != "")
                            {
                                _myFolder = 0;//그러면 My Folder로 이동
                            }
                            break;
                        }
                    case "ATTRIBUTE":
                        {
                            // Values must match these strings exactly and case-sensitively; any
                            // other leaves _attribute unchanged.
                            switch ((string)property.Value)
                            {
                                case "NORMAL":
                                    {
                                        _attribute = AttributeType.NORMAL;
                                        break;
                                    }
                                case "READ_ONRY":
                                    {
                                        _attribute = AttributeType.READ_ONRY;
                                        break;
                                    }
                                case "DISABLE_DEL":
                                    {
                                        _attribute = AttributeType.DISABLE_DEL;
                                        break;
                                    }
                                case "HIDDEN":
                                    {
                                        _attribute = AttributeType.HIDDEN;
                                        break;
                                    }
                                case "LOCK":
                                    {
                                        _attribute = AttributeType.LOCK;
                                        break;
                                    }
                            }
                            break;
                        }
                    case "CREATE_DATE":
                        {
                            // DateTime.TryParse uses the current culture; text it cannot parse
                            // gives the current local time instead.
                            if (!DateTime.TryParse(property.Value.ToString(), out this._createDate))
                            {
                                _createDate = DateTime.Now;
                            }
                            break;
                        }
                    case "RESERVED_TIME":
                        {
                            // Unlike CREATE_DATE, unparsable text leaves DateTime.MinValue.
                            if (!DateTime.TryParse(property.Value.ToString(), out this._reserveDate))
                            {
                                this._reserveDate = DateTime.MinValue;
                            }
                            break;
                        }
                    case "SENDER":
                        {
                            // Cast, not converted: a non-string Value throws InvalidCastException
                            // here, and a null one leaves Sender null.
                            _sender = (string)property.Value;
                            break;
                        }
                    case "RECEIVER":
                        {
                            // One trailing ';' is dropped before splitting, and entries are
                            // neither trimmed nor filtered. Example: "A;B;" gives ["A", "B"],
                            // "A;;B" gives ["A", "", "B"], and "" gives one empty entry.
                            _receivers = new List<string>();
                            string tempStr = (string)property.Value;
                            if (tempStr.EndsWith(";"))
                            {
                                tempStr = tempStr.Substring(0, tempStr.Length - 1);
                            }
                            string[] strs = tempStr.Split(';');
                            foreach (string str in strs)
                            {
                                _receivers.Add(str);
                            }
                            break;
                        }
                    case "SEND_STATE":
                        {
                            _send_State = (string)property.Value;
                            break;
                        }
                    case "TYPE":
                        {
                            // Sets Type only; MessageType stays "SMS" for every value, including
                            // EMS and DeliveryReport.
                            switch ((string)property.Value)
                            {
                                case "SMS":
                                    {
                                        _type = SMSType.SMS;
                                        break;
                                    }
                                case "EMS":
                                    {
                                        _type = SMSType.EMS;
                                        break;
                                    }
                                case "SOS":
                                    {
                                        _type = SMSType.SOS;
                                        break;
                                    }
                                case "DeliveryReport":
                                    {
                                        _type = SMSType.DeliveryReport;
                                        break;
                                    }
                            }
                            break;
                        }
                    case "CONTENT":
                        {
                            // The text goes into the first page of a new MessageItem, with every
                            // run of three of these bar characters removed first; the Contains
                            // check only skips the Replace when there is none.
                            _content = new MessageItem();
                            //익서치에 | 문자열이 들어가면 nullexception QA 파임 부득이 하게 처리한다.
                            string strBody = (string)property.Value;
                            if (strBody.Contains("❘❘❘"))
                            {
                                strBody = strBody.Replace("❘❘❘", "");
                            }
                            _content.PageList[0].TextContent = strBody;
                            break;
                        }
                    case "ORIG_LOCATION":
                        {
                            // Maps the same strings as FOLDER, with "Sent" and "Sentbox" both
                            // meaning SENT.
                            switch ((string)property.Value)
                            {
                                case "Inbox":
                                    {
                                        _orignalfolder = FolderType.INBOX;
                                        break;
                                    }
                                case "Outbox":
                                    {
                                        _orignalfolder = FolderType.OUTBOX;
                                        break;
                                    }
                                case "Sent":
                                case "Sentbox":
                                    {
                                        _orignalfolder = FolderType.SENT;
                                        break;
                                    }
                                case "Draft":
                                    {
                                        _orignalfolder = FolderType.DRAFT;
                                        break;
                                    }
                                case "Reserved":
                                    {
                                        _orignalfolder = FolderType.RESERVED;
                                        break;
                                    }
                                case "My Folder":
                                    {
                                        _orignalfolder = FolderType.MYFOLDER;
                                        break;
                                    }
                            }
                            break;
                        }
                    case "PDU_DATA":
                        {

                            // The string is stored as its UTF-8 bytes, not decoded; an empty
                            // string gives an empty array.
                            if (!string.IsNullOrEmpty((string)property.Value))
                            {
                                UTF8Encoding aa = new UTF8Encoding();
                                _pDUdata = aa.GetBytes((string)property.Value);
                            }
                            else
                            {
                                _pDUdata = new byte[0];
                            }
                            break;
                        }
                    case "MSG_STATE":
                        {
                            switch ((string)property.Value)
                            {
                                case "Read":
                                    {
                                        this.MsgState = MessageState.Read;
                                        break;
                                    }
                                case "Unread":
                                    {
                                        this.MsgState = MessageState.Unread;
                                        break;
                                    }
                                case "Sent":
                                    {
                                        this.MsgState = MessageState.Sent;
                                        break;
                                    }
                                case "Unsent":
                                    {
                                        this.MsgState = MessageState.Unsent;
                                        break;
                                    }
                            }
                            break;
                        }
                    default: break;
                }
            }
            #endregion
        }
        /// <summary>
        /// Copies every snapshot field. Receivers and PDUdata are the snapshot's own list and
        /// array, shared rather than copied, while Content is a new MessageItem decoded from
        /// EncodedContent. A null snapshot throws. DeviceID is XmlIgnore on the snapshot, so after
        /// an XML round trip it arrives as 0.
        /// </summary>
        private void InitData(MessageSMSInfoSaveData saveData)
        {
            this._id = saveData.ID;
            this._deviceID = saveData.DeviceID;
            this._deviceName = saveData.DeviceName;
            this._suid = saveData.SUID;
            this._mode = saveData.Mode;
            this._myFolder = saveData.MyFolder;
            this._folder = saveData.Folder;
            this._orignalfolder = saveData.OriginalFolder;
            this._attribute = saveData.Attribute;
            this._createDate = saveData.CreateDate;
            this._reserveDate = saveData.ReserveDate;
            this._sender = saveData.Sender;
            this._receivers = saveData.Receivers;
            this._send_State = saveData.Send_State;
            this._type = saveData.Type;
            this._content = saveData.Content;
            _myFolder_Path = saveData.MyFolder_Path;
            this._pDUdata = saveData.PDUdata;
            this.MsgState = saveData.MsgState;
        }
        /// <summary>
        /// Builds a snapshot from the current fields; Content goes through the snapshot's setter,
        /// which keeps only the first page's text as base64 and reads PageList, so Content must be
        /// non-null here. Receivers and PDUdata are shared with this message. IsChecked,
        /// AttachFilePathPhone and the front-data properties are not included.
        /// </summary>
        public MessageSMSInfoSaveData GetSaveData()
        {
            MessageSMSInfoSaveData saveData = new MessageSMSInfoSaveData
            {

                DeviceID = this.DeviceID,
                DeviceName = this.DeviceName,
                SUID = this.SUID,
                Mode = this.Mode,
                Folder = this.Folder,
                OriginalFolder = this.OriginalFolder,
                MyFolder = this.MyFolder,
                Attribute = this.Attribute,
                CreateDate = this.CreateDate,
                ReserveDate = this.ReserveDate,
                Sender = this.Sender,
                Receivers = this.Receivers,
                Send_State = this.Send_State,
                Type = this.Type,
                Content = this.Content,
                MyFolder_Path = this._myFolder_Path,
                ID = _id,
                PDUdata = this._pDUdata,
                MsgState = this.MsgState
            };
            return saveData;
        }
        #endregion

        #region constructor
        public MessageSMSInfo(MessageSMSInfoSaveData saveData)
        {
            InitData(saveData);
        }
        public MessageSMSInfo(IDataItem messageItem)
        {
            InitData(messageItem);
        }
        #endregion


        #region IComparable Members

        /// <summary>
        /// Reads the other message's folder to choose the key: SENT, RESERVED, DRAFT and OUTBOX
        /// compare first receivers, INBOX compares senders, and anything else gives 0, as does an
        /// object of another type or null. The other item's value is compared to this one's, so the
        /// order is descending. Example: this Sender "B" against another inbox message with "A"
        /// gives "A".CompareTo("B"), negative, so this one sorts first. For outgoing folders both
        /// Receivers lists must be non-empty.
        /// </summary>
        public int CompareTo(object info)
        {
            #region MMS
            // An MMS message is ordered by the same folder rule through its Folder, Receivers and
            // Sender.
            if (info is MessageMMSInfo)
            {
                MessageMMSInfo mmsInfo = info as MessageMMSInfo;
                if (mmsInfo.Folder == FolderType.SENT || mmsInfo.Folder == FolderType.RESERVED || mmsInfo.Folder == FolderType.DRAFT || mmsInfo.Folder == FolderType.OUTBOX)
                {
                    return mmsInfo.Receivers[0].CompareTo(this.Receivers[0]);
                }
                else if (mmsInfo.Folder == FolderType.INBOX)
                {
                    return mmsInfo.Sender.CompareTo(this.Sender);
                }
                else
                    return 0;
            }
            #endregion
            else if (info is MessageSMSInfo)
            {
                MessageSMSInfo smsInfo = info as MessageSMSInfo;
                if (smsInfo.Folder == FolderType.SENT || smsInfo.Folder == FolderType.RESERVED || smsInfo.Folder == FolderType.DRAFT || smsInfo.Folder == FolderType.OUTBOX)
                {
                    return smsInfo.Receivers[0].CompareTo(this.Receivers[0]);
                }
                else if (smsInfo.Folder == FolderType.INBOX)
                {
                    return smsInfo.Sender.CompareTo(this.Sender);
                }
                else
                    return 0;
            }
            return 0;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion
    }

    /// <summary>
    /// XML-serializable snapshot of an SMS, produced by GetSaveData and consumed by the
    /// MessageSMSInfo constructor; fields are public so XmlSerializer writes them.
    /// </summary>
    public class MessageSMSInfoSaveData : ICloneable
    {
        /// <summary>
        /// Excluded from XML, so a deserialized snapshot has DeviceID 0.
        /// </summary>
        [XmlIgnore]
        public int DeviceID;
        public int ID;
        public string DeviceName;
        public int SUID;
        public SMSMode Mode;
        public FolderType Folder;
        /// <summary>
        /// 원위치
        /// </summary>
        public FolderType OriginalFolder;
        public int MyFolder;
        public AttributeType Attribute;
        public DateTime CreateDate;
        /// <summary>
        /// 예약 시간
        /// </summary>
        public DateTime ReserveDate;
        public string Sender;
        public List<string> Receivers;
        public string Send_State;
        public SMSType Type;

        /// <summary>
        /// Cache for DisplayNumber; private, so XmlSerializer does not write it, but Clone copies
        /// it.
        /// </summary>
        [XmlIgnore]
        string _displayNumber = string.Empty;
        public string MyFolder_Path;
        public MessageState MsgState;
        /// <summary>
        /// Computed and cached when the result is non-empty; later changes to Folder, Sender or
        /// Receivers do not alter a cached value, while an empty result is recomputed on each read.
        /// My Folder messages use OriginalFolder to decide between sender and receivers. For INBOX,
        /// Sender must be non-null.
        /// </summary>
        [XmlIgnore]
        public string DisplayNumber
        {
            get
            {
                if (!string.IsNullOrEmpty(_displayNumber))
                {
                    return _displayNumber;
                }

                FolderType folder = this.Folder;
                if (folder == FolderType.MYFOLDER)
                {
                    folder = this.OriginalFolder;
                }
                if (folder == FolderType.INBOX)
                {
                    if (this.Sender.Trim().Length == 0)
                    {
                        _displayNumber = string.Empty;
                    }
                    else
                    {
                        _displayNumber = Sender;
                    }
                }
                else
                {
                    bool isFirst = true;
                    string res = "";
                    // A null list yields an empty result; otherwise entries are joined with "; "
                    // as in MessageSMSInfo.DisplayContact.
                    if (Receivers != null)
                    {
                        foreach (string s in this.Receivers)
                        {
                            if (isFirst == false)
                            {
                                res += "; ";
                            }
                            else
                            {
                                isFirst = false;
                            }
                            res += s;
                        }
                    }
                    if (string.IsNullOrEmpty(res))
                    {
                        _displayNumber = string.Empty;
                    }
                    else
                    {
                        _displayNumber = res;
                    }

                }
                return _displayNumber;
            }
        }
        /// <summary>
        /// Converts to and from EncodedContent on each access: the getter returns a new MessageItem
        /// whose first page holds the decoded text, so edits to it must be assigned back, and the
        /// setter keeps only the first page's text.
        /// </summary>
        [XmlIgnore]
        public MessageItem Content
        {
            get
            {
                UTF8Encoding MyCoder = new UTF8Encoding();
                MessageItem Content = new MessageItem();
                if (this.EncodedContent != null)
                {
                    byte[] data = Convert.FromBase64String(this.EncodedContent);
                    string s_content = MyCoder.GetString(data);
                    Content.PageList[0].TextContent = s_content;
                }
                else
                {
                    Content.PageList[0].TextContent = "";
                }
                return Content;
            }
            set
            {
                UTF8Encoding MyCoder = new UTF8Encoding();
                // A value with a null or empty PageList stores an empty string; passing null
                // itself throws, since PageList is read.
                if (value.PageList != null && value.PageList.Count >= 1)
                {
                    byte[] databytes = MyCoder.GetBytes(value.PageList[0].TextContent);
                    this.EncodedContent = Convert.ToBase64String(databytes);
                }
                else
                {
                    this.EncodedContent = "";
                }
            }
        }

        /// <summary>
        /// Base64 of the message text's UTF-8 bytes; null and empty both decode to empty text.
        /// Example: "Hi" is stored as "SGk=".
        /// </summary>
        public string EncodedContent;
        public byte[] PDUdata;



        /// <summary>
        /// Shallow copy: Receivers and PDUdata are shared with the original, and the cached display
        /// number is copied too.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();

        }
    }

    /// <summary>
    /// Adds no members; new instances are built with the base parameterless constructor.
    /// </summary>
    public class SMSStoreItem : MessageSMSInfoSaveData
    {

    }

    /// <summary>
    /// Pairs a file path with content held as a string; nothing here reads or writes the file.
    /// </summary>
    [Serializable]
    public class MtpUtilItem
    {
        public string PcFilePath { get; set; }
        public string FileContent { get; set; }
    }

    /// <summary>
    /// Groups MtpUtilItem entries with a session key string; the constructor makes Items an empty
    /// list so callers can add without a null check, though the public setter can still replace it.
    /// </summary>
    [Serializable]
    public class MtpUtilItems
    {
        public List<MtpUtilItem> Items { get; set; }
        public string SessionKey { get; set; }

        public MtpUtilItems()
        {
            Items = new List<MtpUtilItem>();
        }
    }
    #endregion
}
