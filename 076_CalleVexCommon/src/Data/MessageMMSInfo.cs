/*
 * Holds one MMS message's stored fields for display, sorting and saving. An instance is built
 * either from a database item, whose named string properties InitData parses one by one, or from a
 * MessageMMSInfoSaveData snapshot, which GetSaveData produces again from the instance. In the
 * snapshot the attachment travels as Base64 text in EncodedContent: reading AttachmentFilePath
 * writes it to a temporary file, and assigning a path reads a file back in. SetAttachedFilePath
 * loads that file into Content, and the display properties build names and numbers from phonebook
 * entries and address lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;

using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;

namespace CalleVex.Common.Data
{
    public class MessageMMSInfo : IMessageInfo, INotifyPropertyChanged, IComparable
    {
        #region INotifyPropertyChanged Handling
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only the IsChecked and MyFolder setters call this, once per assignment even when the
        /// value does not change.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion

        /// <summary>
        /// Copies every field from the snapshot; reading its AttachmentFilePath along the way
        /// writes EncodedContent to a fresh temporary file, which then becomes the attachment path
        /// and the source of Content.
        /// </summary>
        public MessageMMSInfo(MessageMMSInfoSaveData saveData)
        {
            InitData(saveData);
        }

        /// <summary>
        /// Passing false skips the ATTACHMENT_FILE_PATH property, so an instance built from a
        /// database item keeps AttachmentFilePath and Content null.
        /// </summary>
        public MessageMMSInfo(IDataItem mmsItem)
        {
            InitData(mmsItem, false);
        }

        #region Interface Implementation
        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                Notify("IsChecked");
            }
        }

        private int _id;
        public int ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Fixed for this class, whatever the stored data says.
        /// </summary>
        public String MessageType
        {
            get { return "MMS"; }
        }

        private int _deviceID;
        public int DeviceID
        {
            get { return _deviceID; }
        }

        private string _deviceName;
        public string DeviceName
        {
            get { return _deviceName; }
        }

        private int _suid;
        public int SUID
        {
            get { return _suid; }
        }

        private SMSMode _mode;
        public SMSMode Mode
        {
            get { return _mode; }
        }

        private FolderType _folder;
        public FolderType Folder
        {
            get { return _folder; }
        }

        /// <summary>
        /// Set to -1 when the stored value is empty, and forced to 0 when a folder path is present
        /// but the number is not positive; see the MY_FOLDER_PATH case in InitData.
        /// </summary>
        private int _myFolder;
        public int MyFolder
        {
            get { return _myFolder; }
            set
            {
                _myFolder = value;
                Notify("MyFolder");
            }
        }

        private AttributeType _attribute;
        public AttributeType Attribute
        {
            get { return _attribute; }
        }

        private DateTime _createDate;
        public DateTime CreateDate
        {
            get { return _createDate; }
        }

        private string _sender;
        public String Sender
        {
            get { return _sender; }
        }

        /// <summary>
        /// Parsed from a semicolon-separated string; when built from save data the list object is
        /// the snapshot's own, so changes show in both.
        /// </summary>
        private List<string> _receivers;
        public List<string> Receivers
        {
            get { return _receivers; }
        }

        private string _send_State;
        public string Send_State
        {
            get { return _send_State; }
        }

        public string TextContent
        {
            get { return ""; }
        }

        private string _myFolder_Path;
        public String MyFolder_Path
        {
            get { return _myFolder_Path; }
        }

        private string _messageID;
        public string MessageID
        {
            get { return _messageID; }
        }

        private string _transaction_ID;
        public string Transaction_ID
        {
            get { return _transaction_ID; }
        }

        private string _subject;
        public string Subject
        {
            get { return _subject; }
        }

        private List<string> _cc;
        public List<string> CC
        {
            get { return _cc; }
        }

        private List<string> _bcc;
        public List<string> BCC
        {
            get { return _bcc; }
        }

        /// <summary>
        /// Set to 0.0 when the stored value is empty; a non-empty value is parsed with double.Parse
        /// under the current culture.
        /// </summary>
        private double _timeStamp;
        public double TimeStamp
        {
            get { return _timeStamp; }
        }

        private int _totalSize;
        public int TotalSize
        {
            get { return _totalSize; }
        }

        /// <summary>
        /// Set to -1 when the stored value is empty, unlike TotalSize, which falls back to 0.
        /// </summary>
        private int _bodySize;
        public int BodySize
        {
            get { return _bodySize; }
        }

        private bool _readStatus;
        public bool ReadStatus
        {
            get { return _readStatus; }
        }

        private bool _readReport;
        public bool ReadReport
        {
            get { return _readReport; }
        }

        private bool _deliveryReport;
        public bool DeliveryReport
        {
            get { return _deliveryReport; }
        }

        private MMSMessageClass _messageClass;
        public MMSMessageClass MessageClass
        {
            get { return _messageClass; }
        }

        private bool _completed;
        public bool Completed
        {
            get { return _completed; }
        }

        private MMSPriority _priority;
        public MMSPriority Priority
        {
            get { return _priority; }
        }

        private bool _visibility;
        public bool Visibility
        {
            get { return _visibility; }
        }

        private int _mm_status;
        public int MM_Status
        {
            get { return _mm_status; }
        }

        private DRMType _drm;
        public DRMType DRM
        {
            get { return _drm; }
        }

        private bool _mSG_Flag_AttachMent;
        public bool MSG_Flag_AttachMent
        {
            get { return _mSG_Flag_AttachMent; }
        }

        private bool _mSG_Flag_Noti;
        public bool MSG_Flag_Noti
        {
            get { return _mSG_Flag_Noti; }
        }

        private bool _mSG_Flag_Lock;
        public bool MSG_Flag_Lock
        {
            get { return _mSG_Flag_Lock; }
        }

        private bool _mSG_Flag_Template_MSG_Lock;
        public bool MSG_Flag_Template_MSG_Lock
        {
            get { return _mSG_Flag_Template_MSG_Lock; }
        }

        private string _attachmentFilePath;
        public string AttachmentFilePath
        {
            get { return _attachmentFilePath; }
        }

        /// <summary>
        /// Replaced by a new MessageItem on each SetAttachedFilePath call, and null until that
        /// method first runs.
        /// </summary>
        private MessageItem _content;
        public MessageItem Content
        {
            get { return _content; }
        }

        /// <summary>
        /// These Dummy properties each return the instance itself, so a binding on any of these
        /// paths gets the whole message object rather than one field.
        /// </summary>
        public IMessageInfo DummyThumnailData
        {
            get { return this; }
        }

        public IMessageInfo DummyIsSelect
        {
            get { return this; }
        }

        public IMessageInfo DummyMessageTypeIcon
        {
            get { return this; }
        }

        public IMessageInfo DummyAttachedFileIcon
        {
            get { return this; }
        }

        public IMessageInfo DummyContact
        {
            get { return this; }
        }
        #endregion
        #region Extend Properties
        /// <summary>
        /// Neither InitData sets these, so they keep their defaults until assigned from outside;
        /// DisplayName reads the two phonebook properties.
        /// </summary>
        public PhonebookItem SenderPhoneBook { get; set; }
        public List<PhonebookItem> ReceiverPhonebooks{ get; set; }
        public IDeviceConnection DeviceConnection { get; set; }
        public bool IsDevice { get; set; }
        public bool IsSupportSend { get; set; }
        public bool IsSelected { get; set; }
        /// <summary>
        /// Inbox messages show the sender's contact name; every other folder shows the receivers'
        /// names joined with "; ".
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (this.Folder == FolderType.INBOX)
                {
                    if (this.SenderPhoneBook == null)
                        return Res.MMW_NoName;

                    // First and last names are joined with no space, so "A" and "B" give "AB";
                    // only when both are empty does it fall back to the contact's DisplayName,
                    // then to the no-name text.
                    string senderName = this.SenderPhoneBook.FirstName + this.SenderPhoneBook.LastName;
                    if (string.IsNullOrEmpty(senderName))
                        return string.IsNullOrEmpty(this.SenderPhoneBook.DisplayName) ? Res.MMW_NoName : this.SenderPhoneBook.DisplayName;
                    return senderName;
                }
                else //Send SMS
                {
                    // A null or empty phonebook list yields the no-name text instead of an empty
                    // string.
                    if (this.ReceiverPhonebooks == null || this.ReceiverPhonebooks.Count == 0)
                        return Res.MMW_NoName;

                    string strNames = string.Empty;

                    foreach (var phonebook in this.ReceiverPhonebooks)
                    {
                        // IndexOf returns an entry's first position, so the separator goes before
                        // every entry whose first occurrence is past index 0.
                        if (this.ReceiverPhonebooks.IndexOf(phonebook) > 0)
                            strNames += "; ";

                        // Each receiver uses the same fallback as the sender: for entries named
                        // "AB", one with only DisplayName "C", and one with nothing, the result is
                        // "AB; C; " followed by the no-name text.
                        string name = phonebook.FirstName + phonebook.LastName;
                        if (string.IsNullOrEmpty(name))
                            strNames += string.IsNullOrEmpty(phonebook.DisplayName) ? Res.MMW_NoName : phonebook.DisplayName;
                        else
                            strNames += name;
                    }
                    return strNames;
                }
            }
        }

        /// <summary>
        /// Shows raw numbers rather than contact names, using the same inbox-versus-other split as
        /// DisplayName.
        /// </summary>
        public string DisplayContact
        {
            get
            {
                if (this.Folder == FolderType.INBOX)
                {
                    // A sender made only of spaces counts as missing, but a non-empty sender is
                    // returned untrimmed.
                    return Sender.Trim().Length <= 0 ? Res.MMW_NoNumber : Sender;
                }
                else
                {
                    // isfirst puts "; " between entries but not before the first, so ["1","2"]
                    // gives "1; 2".
                    bool isfirst = true;
                    string to = "";

                    foreach (var str in Receivers)
                    {
                        if (!isfirst)
                            to += "; ";
                        else
                            isfirst = false;

                        to += str;
                    }

                    // An empty RECEIVER string parses to a list holding one empty entry, which
                    // joins to "" and comes out here as the no-number text.
                    return string.IsNullOrEmpty(to) ? Res.MMW_NoNumber : to;
                }
            }
        }
        #endregion

    #region ETC & Init
        /// <summary>
        /// Init from DB
        /// </summary>
        private void InitData(IDataItem mmsItem, bool readMMSFile)
        {
            // A null item leaves every field at its default.
            if (mmsItem == null)
                return;

            // Properties are applied in list order and unknown names are ignored; a later property
            // with the same name overwrites an earlier one.
            List<CalleVex.Common.Interfaces.IProperty> propList = mmsItem.PropertyList;
            foreach (CalleVex.Common.Interfaces.IProperty prop in propList)
            {
                switch (prop.Name)
                {
                    // Numeric properties go through int.Parse, so non-empty, non-numeric text
                    // throws and ends construction; an empty value becomes -1 here.
                    case "ID":
                        if (prop.Value.ToString() != "")
                            this._id = int.Parse(prop.Value.ToString());
                        else
                            this._id = -1;
                        break;

                    case "DEVICE_ID":
                        if (prop.Value.ToString() != "")
                            this._deviceID = int.Parse(prop.Value.ToString());
                        else
                            this._deviceID = -1; //Integer
                        break;

                    case "DEVICE_NAME":
                        this._deviceName = (string)prop.Value;
                        break;

                    case "SUID":
                        if (prop.Value.ToString() != "")
                            this._suid = int.Parse(prop.Value.ToString());
                        else
                            this._suid = -1; //int
                        break;

                    // Mode, folder and attribute strings must match a case label exactly; any
                    // other text leaves the field unchanged, which at first is the enum's zero
                    // value.
                    case "MODE":
                        switch ((string)prop.Value)
                        {
                            case "Home":
                                this._mode = SMSMode.Home;
                                break;

                            case "Business":
                                this._mode = SMSMode.Business;
                                break;
                        }
                        break;

                    case "FOLDER":
                        switch ((string)prop.Value)
                        {
                            case "Inbox":
                                this._folder = FolderType.INBOX;
                                break;

                            case "Outbox":
                                this._folder = FolderType.OUTBOX;
                                break;

                            case "Sent":
                                this._folder = FolderType.SENT;
                                break;

                            case "Draft":
                                this._folder = FolderType.DRAFT;
                                break;

                            case "Reserved":
                                this._folder = FolderType.RESERVED;
                                break;
                        }
                        break;

                    case "MY_FOLDER":
                        if (prop.Value.ToString() != "")
                            this._myFolder = int.Parse(prop.Value.ToString());
                        else
                            this._myFolder = -1; //int
                        break;

                    // Depends on MY_FOLDER having been read first: with MY_FOLDER empty (-1) and a
                    // path "Work", the folder number becomes 0, but a MY_FOLDER property later in
                    // the list overwrites this.
                    case "MY_FOLDER_PATH":
                        this._myFolder_Path = (string)prop.Value; //string
                        if (this._myFolder <= 0 && this._myFolder_Path.Trim() != "")
                            this._myFolder = 0;
                        break;

                    case "ATTRIBUTE":
                        switch ((string)prop.Value)
                        {
                            case "NORMAL":
                                this._attribute = AttributeType.NORMAL;
                                break;

                            case "READ_ONRY":
                                this._attribute = AttributeType.READ_ONRY;
                                break;

                            case "DISABLE_DEL":
                                this._attribute = AttributeType.DISABLE_DEL;
                                break;

                            case "HIDDEN":
                                this._attribute = AttributeType.HIDDEN;
                                break;

                            case "LOCK":
                                this._attribute = AttributeType.LOCK;
                                break;
                        }
                        break;

                    // TryParse uses the current culture; a value it cannot read is replaced by the
                    // current local time rather than failing.
                    case "CREATE_DATE":
                        if (!DateTime.TryParse(prop.Value.ToString(), out this._createDate))
                            this._createDate = DateTime.Now;
                        break;

                    case "SENDER":
                        this._sender = (string)prop.Value;
                        break;

                    case "RECEIVER":
                        this._receivers = new List<string>();
                        string strReceivers = (string)prop.Value;
                        // Only one trailing ';' is removed before splitting, so "a;b;" gives
                        // ["a","b"], "a;;b" keeps an empty middle entry, and "" gives one empty
                        // entry; CC and BCC below are parsed the same way.
                        if (strReceivers.EndsWith(";"))
                            strReceivers = strReceivers.Substring(0, strReceivers.Length - 1);
                        string[] splitReceivers = strReceivers.Split(new char[] { ';' });
                        foreach (var recv in splitReceivers)
                        {
                            _receivers.Add(recv);
                        }
                        break;

                    case "SEND_STATE":
                        this._send_State = (string)prop.Value;
                        break;

                    case "MESSAGE_ID":
                        this._messageID = (string)prop.Value;
                        break;

                    case "TRANSACTION_ID":
                        this._transaction_ID = (string)prop.Value;
                        break;

                    case "SUBJECT":
                        this._subject = (string)prop.Value;
                        break;

                    case "CC":
                        this._cc =  new List<string>();
                        string strCC = (string)prop.Value;
                        if (strCC.EndsWith(";"))
                            strCC = strCC.Substring(0, strCC.Length - 1);
                        string[] splitCC = strCC.Split(new char[] { ';' });
                        foreach (var cc in splitCC)
                        {
                            _cc.Add(cc);
                        }
                        break;

                    case "BCC":
                        _bcc = new List<string>();
                        string strBCC = (string)prop.Value;
                        if (strBCC.EndsWith(";"))
                            strBCC = strBCC.Substring(0, strBCC.Length - 1);
                        string[] splitBCC = strBCC.Split(new char[] { ';' });
                        foreach (var bcc in splitBCC)
                        {
                            _bcc.Add(bcc);
                        }
                        break;

                    // An empty value gives 0.0 here and 0 for TOTAL_SIZE, while BODY_SIZE and
                    // MM_STATUS use -1.
                    case "TIME_STAMP":
                        if (prop.Value.ToString() != "")
                            this._timeStamp = double.Parse(prop.Value.ToString());
                        else
                            this._timeStamp = 0.0;
                        break;

                    case "TOTAL_SIZE":
                        if (prop.Value.ToString() != "")
                            this._totalSize = int.Parse(prop.Value.ToString());
                        else
                            this._totalSize = 0;
                        break;

                    case "BODY_SIZE":
                        if (prop.Value.ToString() != "")
                            this._bodySize = int.Parse(prop.Value.ToString());
                        else
                            this._bodySize = -1;
                        break;

                    // Flags are true only for the number 1; "0", "2" or an empty value give false,
                    // and non-numeric text throws.
                    case "READ_STATUS":
                        if (prop.Value.ToString().Length > 0)
                            this._readStatus = int.Parse(prop.Value.ToString()) == 1 ? true : false;
                        else
                            this._readStatus = false;
                        break;

                    case "READ_REPORT":
                        if (prop.Value.ToString().Length > 0)
                            this._readReport = int.Parse(prop.Value.ToString()) == 1 ? true : false;
                        else
                            this._readReport = false;
                        break;

                    case "DELIVERY_REPORT":
                        if (prop.Value.ToString().Length > 0)
                            this._deliveryReport = int.Parse(prop.Value.ToString()) == 1 ? true : false;
                        else
                            this._deliveryReport = false;
                        break;

                    // The number is cast straight to the enum with no range check, so an unknown
                    // number is kept as an unnamed enum value; an empty value leaves the field
                    // unchanged, and PRIORITY and DRM work the same way.
                    case "MESSAGE_CLASS":
                        if (prop.Value.ToString().Length > 0)
                            this._messageClass = (MMSMessageClass)int.Parse(prop.Value.ToString());
                        break;

                    case "COMPLETED":
                        if (prop.Value.ToString().Length > 0)
                            this._completed = int.Parse(prop.Value.ToString()) == 1 ? true : false;
                        else
                            this._completed = false;
                        break;

                    case "PRIORITY":
                        if (prop.Value.ToString().Length > 0)
                            this._priority = (MMSPriority)int.Parse(prop.Value.ToString());
                        break;

                    case "VISIBILITY":
                        if (prop.Value.ToString().Length > 0)
                            this._visibility = int.Parse(prop.Value.ToString()) == 1 ? true : false;
                        else
                            this._visibility = false;
                        break;

                    case "MM_STATUS":
                        if (prop.Value.ToString() != "")
                            this._mm_status = int.Parse(prop.Value.ToString());
                        else
                            this._mm_status = -1;
                        break;

                    case "DRM":
                        if (prop.Value.ToString().Length > 0)
                            this._drm = (DRMType)int.Parse(prop.Value.ToString());
                        break;

                    // Unlike READ_STATUS and the report flags, an empty value here leaves the flag
                    // as it was instead of setting it to false.
                    case "MSG_FLAG_ATTACHMENT":
                        if (prop.Value.ToString() != "")
                            this._mSG_Flag_AttachMent = int.Parse(prop.Value.ToString()) == 1 ? true : false;
                        break;

                    case "MSG_FLAG_NOTI":
                        if (prop.Value.ToString() != "")
                            this._mSG_Flag_Noti = int.Parse(prop.Value.ToString()) == 1 ? true : false;
                        break;

                    case "MSG_FLAG_LOCK":
                        if (prop.Value.ToString() != "")
                            this._mSG_Flag_Lock = int.Parse(prop.Value.ToString()) == 1 ? true : false;
                        break;

                    case "MSG_FLAG_TEMPLATE_MSG_LOCK":
                        if (prop.Value.ToString() != "")
                            this._mSG_Flag_Template_MSG_Lock = int.Parse(prop.Value.ToString()) == 1 ? true : false;
                        break;

                    // Skipped whenever readMMSFile is false, which is the only value the
                    // constructor passes.
                    case "ATTACHMENT_FILE_PATH":
                        if (readMMSFile)
                            SetAttachedFilePath((string)prop.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Lists and strings are assigned by reference, so the instance shares its Receivers, CC
        /// and BCC lists with the snapshot.
        /// </summary>
        private void InitData(MessageMMSInfoSaveData saveData)
        {
            this._id = saveData.ID;
            this._deviceID = saveData.DeviceID;
            this._deviceName = saveData.DeviceName;
            this._suid = saveData.SUID;
            this._mode = saveData.Mode;
            this._folder = saveData.Folder;
            this._myFolder = saveData.MyFolder;
            this._attribute = saveData.Attribute;
            this._createDate = saveData.CreateDate;
            this._sender = saveData.Sender;
            this._receivers = saveData.Receivers;
            this._send_State = saveData.Send_State;
            this._myFolder_Path = saveData.MyFolder_Path;
            this._messageID = saveData.MessageID;
            this._transaction_ID = saveData.Transaction_ID;
            this._subject = saveData.Subject;
            this._cc = saveData.CC;
            this._bcc = saveData.BCC;
            this._timeStamp = saveData.TimeStamp;
            this._totalSize = saveData.TotalSize;
            this._bodySize = saveData.BodySize;
            this._readStatus = saveData.ReadStatus;
            this._readReport = saveData.ReadReport;
            this._deliveryReport = saveData.DeliveryReport;
            this._messageClass = saveData.MessageClass;
            this._completed = saveData.Completed;
            this._priority = saveData.Priority;
            this._visibility = saveData.Visibility;
            this._mm_status = saveData.MM_status;
            this._drm = saveData.DRM;
            this._mSG_Flag_AttachMent = saveData.MSG_Flag_AttachMent;
            this._mSG_Flag_Noti = saveData.MSG_Flag_Noti;
            this._mSG_Flag_Lock = saveData.MSG_Flag_Lock;
            this._mSG_Flag_Template_MSG_Lock = saveData.MSG_Flag_Template_MSG_Lock;
            // Reading AttachmentFilePath writes a new temporary file on each call; an empty
            // EncodedContent gives an empty path, which is still passed on to LoadFromFile.
            SetAttachedFilePath(saveData.AttachmentFilePath);
        }

        #endregion

        /// <summary>
        /// Sets the path and reloads Content from that file, discarding the previous MessageItem
        /// each time.
        /// </summary>
        public void SetAttachedFilePath(string path)
        {
            _attachmentFilePath = path;
            _content = new MessageItem();
            _content.LoadFromFile(path);
        }

        /// <summary>
        /// ID is copied, so data saved here restores with the same ID. Reading AttachmentFilePath
        /// re-encodes the attachment file into EncodedContent.
        /// </summary>
        public MessageMMSInfoSaveData GetSaveData()
        {
            // The AttachmentFilePath setter runs during this initializer and reads the file into
            // EncodedContent; when the path is null or names no existing file, EncodedContent
            // stays null. The lists are shared with the snapshot, not copied.
            return new MessageMMSInfoSaveData()
            {
                ID = this.ID,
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
                MyFolder_Path = this.MyFolder_Path,
                MessageID = this.MessageID,
                Transaction_ID = this.Transaction_ID,
                Subject = this.Subject,
                CC = this.CC,
                BCC = this.BCC,
                TimeStamp = this.TimeStamp,
                TotalSize = this.TotalSize,
                BodySize = this.BodySize,
                ReadStatus = this.ReadStatus,
                ReadReport = this.ReadReport,
                DeliveryReport = this.DeliveryReport,
                MessageClass = this.MessageClass,
                Completed = this.Completed,
                Priority = this.Priority,
                Visibility = this.Visibility,
                MM_status = this.MM_Status,
                DRM = this.DRM,
                MSG_Flag_AttachMent = this.MSG_Flag_AttachMent,
                MSG_Flag_Noti = this.MSG_Flag_Noti,
                MSG_Flag_Lock = this.MSG_Flag_Lock,
                MSG_Flag_Template_MSG_Lock = this.MSG_Flag_Template_MSG_Lock,
                AttachmentFilePath = this.AttachmentFilePath,
            };
        }

        /// <summary>
        /// Each message's sort key is chosen by its own folder, by the same rule as
        /// MessageSMSInfo.CompareTo. The argument's value comes first in each comparison, so
        /// ascending sorts run in reverse order of receiver or sender. Any other type compares
        /// as equal.
        /// </summary>
        public int CompareTo(object info)
        {
            if (info is MessageMMSInfo || info is MessageSMSInfo)
            {
                // Throws when either Receivers list of an outgoing message is empty or null.
                return string.Compare(MessageSMSInfo.SortKey((IMessageInfo)info), MessageSMSInfo.SortKey(this));
            }
            // Non-message arguments, including null, fall through to equality.
            return 0;
        }
    }

    /// <summary>
    /// Public-field snapshot of a MessageMMSInfo; under XmlSerializer the attachment is carried
    /// only by EncodedContent, because AttachmentFilePath is marked XmlIgnore.
    /// </summary>
    public class MessageMMSInfoSaveData : ICloneable
    {
        public int ID;
        public int DeviceID;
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
        public string MyFolder_Path;
        public string MessageID;
        public string Transaction_ID;
        public string Subject;
        public List<string> CC;
        public List<string> BCC;
        public double TimeStamp;
        public int TotalSize;
        public int BodySize;
        public bool ReadStatus;
        public bool ReadReport;
        public bool DeliveryReport;
        public MMSMessageClass MessageClass;
        public bool Completed;
        public MMSPriority Priority;
        public bool Visibility;
        public int MM_status;
        public DRMType DRM;
        public bool MSG_Flag_AttachMent;
        public bool MSG_Flag_Noti;
        public bool MSG_Flag_Lock;
        public bool MSG_Flag_Template_MSG_Lock;

        /// <summary>
        /// Base64 text of the whole attachment file; null or empty means no attachment.
        /// </summary>
        public string EncodedContent;

        [System.Xml.Serialization.XmlIgnore]
        public string AttachmentFilePath
        {
            // Each read decodes EncodedContent, writes it to a new file named Temp plus a counter
            // under a fixed folder in the roaming application-data directory, and returns that
            // file's path.
            get
            {
                if (string.IsNullOrEmpty(this.EncodedContent))
                    return string.Empty;

                FileStream writeStream = null;
                UTF8Encoding convertor = new UTF8Encoding();
                string outTempFilePath = string.Format("{0}\\Quavilor\\Kies\\MMS", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                string outTempFilePath_ = string.Format("{0}\\Quavilor\\Kies\\MMS\\Temp{1}.mms", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), TempCount);

                // The counter is static and starts at 0 in each process, so reads give Temp0.mms,
                // Temp1.mms and so on, and FileMode.Create overwrites files of the same name left
                // by an earlier run.
                TempCount++;
                // Decoded outside the try block, so invalid Base64 throws FormatException to the
                // caller instead of showing a message.
                byte[] byteContent = Convert.FromBase64String(this.EncodedContent);

                try
                {
                    if(!Directory.Exists(outTempFilePath))
                        Directory.CreateDirectory(outTempFilePath);

                    writeStream = File.Open(outTempFilePath_,  FileMode.Create, FileAccess.Write);
                    writeStream.Write(byteContent, 0, byteContent.Length);
                }
                catch (Exception ex)
                {
                    // On a write failure the user sees the exception text and the getter returns
                    // an empty string.
                    MessageBox.Show(ex.Message, "MMS 불러오기 실패");
                    outTempFilePath_ = "";
                }
                finally
                {
                    if (writeStream != null)
                        writeStream.Close();
                }
                return outTempFilePath_;
            }
            // Assigning a path reads that whole file and stores it as Base64; a null path or a
            // file that does not exist leaves EncodedContent as it was.
            set
            {
                FileStream readStream = null;

                try
                {
                    if (!System.IO.File.Exists(value))
                        return;

                    readStream = File.OpenRead(value);

                    byte[] byteContent = new byte[readStream.Length];
                    readStream.Read(byteContent, 0, (int)readStream.Length);

                    this.EncodedContent = Convert.ToBase64String(byteContent);
                }
                catch (Exception ex)
                {
                    // Any read failure shows the message and sets EncodedContent to an empty
                    // string, which later reads treat as no attachment.
                    MessageBox.Show(ex.Message, "MMS 저장 실패");
                    this.EncodedContent = "";
                }
                finally
                {
                    if (readStream != null)
                        readStream.Close();
                }

            }
        }

        /// <summary>
        /// Shared by all snapshots in the process; each AttachmentFilePath read advances it by one.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private static int TempCount = 0;
        /// <summary>
        /// Shallow copy: the clone shares the Receivers, CC and BCC lists with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
