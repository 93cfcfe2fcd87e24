/*
 * Holds one MMS message and converts it between three forms: a device data item whose named string
 * properties are parsed into typed fields, a MessageMMSInfoSaveData record that is copied in both
 * directions, and a base64 attachment that is written to a temporary file, reloaded as a
 * MessageItem and then deleted. The IDataItem constructor parses properties by name in list order,
 * so a later property can overwrite or depend on an earlier one. The save-data constructor copies
 * every field and then rebuilds the attachment from the record's encoded content. GetSaveData
 * turns the object back into a record, applying the same flag inversions the loaders use.
 * DisplayName and DisplayContact build list text from phonebook entries or raw addresses according
 * to the folder, and CompareTo orders messages by the other message's sender or first receiver.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Implements IComparable over object rather than a typed comparer, so MMS and SMS entries can
    /// be compared with each other; see CompareTo at the end.
    /// </summary>
    public class MessageMMSInfo : IMessageInfo, System.ComponentModel.INotifyPropertyChanged, System.IComparable
    {
        /// <summary>
        /// Starts as null; Notify checks for subscribers before raising it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = null;
        /// <summary>
        /// Raises PropertyChanged for propName when a handler is attached and does nothing
        /// otherwise. Only the IsChecked and MyFolder setters call it, so every other property,
        /// including the MsgState setter, changes without any notification.
        /// </summary>
        protected void Notify(string propName)
        {
            if (null != this.PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        private bool _isChecked = false;
        public bool IsChecked
        {
            get { return this._isChecked; }
            // Notifies on every set, even when the new value equals the old one, so a binding sees
            // an event for a no-op assignment.
            set
            {
                _isChecked = value;
                Notify("IsChecked");
            }
        }


        /// <summary>
        /// Rebuilds the message from a saved record. A null record throws a NullReferenceException
        /// as soon as InitData reads saveData.ID.
        /// </summary>
        public MessageMMSInfo(MessageMMSInfoSaveData saveData)
        {
            InitData(saveData);
        }

        /// <summary>
        /// Builds the message from a device data item with readMMSFile false, so any
        /// ATTACHMENT_FILE_PATH property is skipped and no attachment file is opened on this path.
        /// A null item returns early and leaves every field at its declared default.
        /// </summary>
        public MessageMMSInfo(IDataItem mmsItem)
        {
            InitData(mmsItem, false);
        }

        #region IMessageInfo member
        public int ID
        {
            get { return this._id; }
        }

        public string MessageType
        {
            get
            {
                return "MMS";
            }
        }

        public int DeviceID
        {
            get { return _deviceID; }
        }

        public string DeviceName
        {
            get { return _deviceName; }
        }

        public int SUID
        {
            get { return _suid; }
        }

        /// <summary>
        /// Set only from the MODE property or a saved record; unmatched MODE text leaves the enum
        /// default.
        /// </summary>
        public SMSMode Mode
        {
            get { return _mode; }
        }

        /// <summary>
        /// Chooses the branch taken by DisplayName and DisplayContact: INBOX shows the sender,
        /// every other folder shows the receivers.
        /// </summary>
        public FolderType Folder
        {
            get { return _folder; }
        }

        /// <summary>
        /// Filled from ORIG_LOCATION with the same text-to-folder table FOLDER uses.
        /// </summary>
        public FolderType OriginalFolder
        {
            get { return _orignalfolder; }
        }

        /// <summary>
        /// -1 when the device sent an empty MY_FOLDER value, and forced to 0 when a non-blank
        /// MY_FOLDER_PATH follows a value of 0 or below. This is one of the two properties whose
        /// setter raises PropertyChanged.
        /// </summary>
        public int MyFolder
        {
            get { return _myFolder; }
            set { _myFolder = value; Notify("MyFolder"); }
        }

        public AttributeType Attribute
        {
            get { return _attribute; }
        }

        public DateTime CreateDate
        {
            get { return _createDate; }
        }

        public DateTime ReserveDate
        {
            get { return _reserveDate; }
        }

        public string Sender
        {
            get { return _sender; }
        }

        public List<string> Receivers
        {
            get { return _receivers; }
        }

        public string Send_State
        {
            get { return _sendState; }
        }

        /// <summary>
        /// Always returns an empty string for this class, whatever the message holds.
        /// </summary>
        public string TextContent
        {
            get { return ""; }
        }

        public string MyFolder_Path
        {
            get { return _myFolder_Path; }
        }

        /// <summary>
        /// Assigned from MSG_STATE or from a saved record; unrecognized MSG_STATE text leaves it at
        /// the enum default. Its setter does not raise PropertyChanged.
        /// </summary>
        public MessageState MsgState
        {
            get;
            set;
        }
        #endregion

        public string MessageID
        {
            get { return _messageID; }
        }

        public string Transaction_ID
        {
            get { return _transaction_ID; }
        }

        public string Subject
        {
            get { return _subject; }
        }

        public List<string> CC
        {
            get { return _cc; }
        }

        public List<string> BCC
        {
            get { return _bcc; }
        }

        public double TimeStamp
        {
            get { return _timeStamp; }
        }

        public int TotalSize
        {
            get { return _totalSize; }
        }

        public int BodySize
        {
            get { return _bodySize; }
        }

        public int ReadStatus
        {
            get { return _readStatus; }
        }

        /// <summary>
        /// Held in the inverted sense relative to the device and saved values; InitData and
        /// SetDataForReturn convert in both directions.
        /// </summary>
        public bool ReadReport
        {
            get { return _readReport; }
        }

        public bool DeliveryReport
        {
            get { return _deliveryReport; }
        }

        public MMSMessageClass MessageClass
        {
            get { return _messageClass; }
        }

        /// <summary>
        /// True only when the source value was exactly 1; any other number gives false.
        /// </summary>
        public bool Completed
        {
            get { return _completed; }
        }

        public MMSPriority Priority
        {
            get { return _priority; }
        }

        public bool Visibility
        {
            get { return _visibility; }
        }

        public int MM_Status
        {
            get { return _mmStatus; }
        }

        public DRMType DRM
        {
            get { return _drm; }
        }

        public bool MSG_Flag_AttachMent
        {
            get { return _msg_flag_attachment; }
        }

        public bool MSG_Flag_Noti
        {
            get { return _msg_flag_noti; }
        }

        public bool MSG_Flag_Lock
        {
            get { return _msg_flag_lock; }
        }

        public bool MSG_Flag_Template_MSG_Lock
        {
            get { return _msg_flag_template_msg_lock; }
        }

        /// <summary>
        /// Null until SetAttachedFilePath finds an existing file; it is then a MessageItem loaded
        /// from that file just before the file is deleted.
        /// </summary>
        public MessageItem Content
        {
            get
            {
                return _content;
            }
        }
		
		/// <summary>
		/// Base64 text of the whole attachment file, set by SetAttachedFilePath. It is an empty
		/// string when reading failed and stays null when no attachment was ever loaded.
		/// SetDataForReturn stores it as EncodedContent, which the save-data constructor decodes
		/// back into a file.
		/// </summary>
		public string EncodedAttach { get; set; }
        /// <summary>
        /// Assigned by callers, never by this class; DisplayName reads SenderPhoneBook for inbox
        /// messages and ReceiverPhonebooks otherwise.
        /// </summary>
        public PhonebookItem SenderPhoneBook { get; set; }
        public List<PhonebookItem> ReceiverPhonebooks { get; set; }
        public IDeviceConnection DeviceConnection { get; set; }
        public bool IsDevice { get; set; }
        public bool IsSupportSend { get; set; }
        public bool IsSelected { get; set; }
        /// <summary>
        /// Builds a display name from phonebook entries rather than raw addresses. Each entry is
        /// shown as FirstName followed directly by LastName, falling back to its DisplayName when
        /// both are empty.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Inbox messages use the single sender entry; a missing entry, or one with no name
                // of any kind, gives string.Empty.
                if (this.Folder == FolderType.INBOX)
                {
                    if (this.SenderPhoneBook == null)
                        return string.Empty;

                    // Concatenates with no separator, and a null part counts as empty: FirstName
                    // "A" with LastName null gives "A".
                    string name = SenderPhoneBook.FirstName + SenderPhoneBook.LastName;
                    if (string.IsNullOrEmpty(name))
                    {
                        if (string.IsNullOrEmpty(SenderPhoneBook.DisplayName))
                            return string.Empty;
                        else
                            return SenderPhoneBook.DisplayName;
                    }
                    else
                        return name;
                }

                else
                {
                    // All other folders join every receiver entry; a null or empty list gives
                    // string.Empty.
                    if (this.ReceiverPhonebooks == null || this.ReceiverPhonebooks.Count == 0)
                        return string.Empty;

                    string ret = string.Empty;
                    foreach (PhonebookItem phonebook in ReceiverPhonebooks)
                    {
                        // The separator is chosen by IndexOf, which returns the first position of
                        // an instance. If the first entry's own object appears again later in the
                        // list, that repeat gets no "; " before it.
                        if (ReceiverPhonebooks.IndexOf(phonebook) > 0)
                            ret += "; ";

                        string name = phonebook.FirstName + phonebook.LastName;

                        if (string.IsNullOrEmpty(name))
                        {
                            // An entry with no name at all contributes a single space, so entries
                            // [First "A" Last "B", unnamed] give "AB;  ".
                            if (string.IsNullOrEmpty(phonebook.DisplayName))
                                ret += " ";
                            else
                                ret += phonebook.DisplayName;
                        }
                        else
                            ret += name;
                    }

                    return ret;
                }
            }
        }
        /// <summary>
        /// Shows raw addresses rather than phonebook names: the sender for inbox messages,
        /// otherwise the receivers joined with "; ".
        /// </summary>
        public string DisplayContact
        {
            get
            {
                if (this.Folder == FolderType.INBOX)
                {
                    // The sender is tested after trimming but returned untrimmed; a sender of only
                    // spaces gives string.Empty. A null Sender throws here.
                    if (this.Sender.Trim().Length == 0)
                        return string.Empty;
                    else
                        return this.Sender;
                }
                else
                {
                    bool first = true;
                    string ret = "";

                    // Joins in list order: ["111", "222"] gives "111; 222". Receivers stays null
                    // for an item parsed without a RECEIVER property, and the foreach throws on a
                    // null list.
                    foreach (string receiver in this.Receivers)
                    {
                        if (false == first)
                        {
                            ret += "; ";
                        }
                        else
                        {
                            first = false;
                        }
                        ret += receiver;
                    }

                    if (string.IsNullOrEmpty(ret))
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return ret;
                    }
                }
            }
        }
		
		/// <summary>
		/// UTF-8 bytes of the PDU_DATA text, a zero-length array when that text was empty, or the
		/// array taken from a saved record.
		/// </summary>
		public byte[] PDUdata
        {
            get { return _pDUdata; }
        }

        public string AttachFilePathPhone
        {
            get { return _attachFilePathPhone; }
        }

        /// <summary>
        /// These private getters are read by SetDataForReturn, which copies them into the save
        /// record; nothing outside this class can read them.
        /// </summary>
        private string AttachFileType
        {
            get { return _attachFileType; }
        }

        private string AttachFileExt
        {
            get { return _attachFileExt; }
        }

        private int PhoneType
        {
            get { return _phoneType; }
        }

        private string MmsBody
        {
            get { return _mmsBody; }
        }

        private int Sent
        {
            get { return _sent; }
        }

        /// <summary>
        /// Kept as text but saved as a number. InitData(saveData) calls ToString on the saved
        /// integer, and SetDataForReturn converts back with Convert.ToInt32, which gives 0 for null
        /// and throws FormatException for non-numeric text.
        /// </summary>
        private string Storage
        {
            get { return _storage; }
        }

        private string ContentClass
        {
            get { return _contentClass; }
        }

        private string ContentLocation
        {
            get { return _contentLocation; }
        }

        private string ContentType
        {
            get { return _contentType; }
        }

        private int Expiry
        {
            get { return _expiry; }
        }

        private int Locked
        {
            get { return _locked; }
        }

        /// <summary>
        /// Filled by both MMS_MESSAGE_TYPE and MESSAGE_TYPE; whichever of the two appears later in
        /// the property list decides the value.
        /// </summary>
        private int MMSMessageType
        {
            get { return _mmsMessageType; }
        }

        private string ReportAllowed
        {
            get { return _reportAllowed; }
        }

        private int ResponseStatus
        {
            get { return _responseStatus; }
        }

        private string ResponseText
        {
            get { return _responseText; }
        }

        private int RetrieveStatus
        {
            get { return _retrieveStatus; }
        }

        private string RetrieveText
        {
            get { return _retrieveText; }
        }

        private int Seen
        {
            get { return _seen; }
        }

        private int ThreadId
        {
            get { return _threadId; }
        }

        private string AttachFilePath
        {
            get { return _attachFilePath; }
        }

        private string AttachFileContentDisposition
        {
            get { return _attachFileContentDisposition; }
        }

        private string AttachFileContentId
        {
            get { return _attachFileContentId; }
        }

        private string AttachFileContentLocation
        {
            get { return _attachFileContentLocation; }
        }

        private string AttachFileCtStart
        {
            get { return _attachFileCtStart; }
        }

        private string AttachFileCtType
        {
            get { return _attachFileCtType; }
        }

        private string AttachFileFilename
        {
            get { return _attachFileFilename; }
        }

        private string AttachFileName
        {
            get { return _attachFileName; }
        }

        private string AttachFileSmil
        {
            get { return _attachFileSmil; }
        }

        private int AttachFileCount
        {
            get { return _attachFileCount; }
        }

        private int AttachFileDelimiter
        {
            get { return _attachFileDelimiter; }
        }

        /// <summary>
        /// Set only from a saved record; the device-item path never assigns it, so it stays null
        /// there.
        /// </summary>
        public string AttachFileLocalPath
        {
            get { return _attachFileLocalPath; }
        }

        /// <summary>
        /// Starts as an empty list, but the save-data path replaces it with whatever the saved
        /// record holds.
        /// </summary>
        public List<MMSAttachData> AttachData
        {
            get { return _attachData; }
        }
        #region private variable

        /// <summary>
        /// -1 when the ID property arrives as empty text.
        /// </summary>
        private int _id; // id for row
        private int _deviceID; // 디바이스 구분자
        private string _deviceName; // 디바이스 Name
        private int _suid; // Shared Unique ID 
        private SMSMode _mode; //Mode 
        private FolderType _folder; //현재 메세지 FolderType
        private FolderType _orignalfolder; //원래 메세지 FolderType
        /// <summary>
        /// See MyFolder: -1 for empty text, 0 when a folder path exists without a positive number.
        /// </summary>
        private int _myFolder;
        private AttributeType _attribute;
        private DateTime _createDate;
        private DateTime _reserveDate;
        private string _sender; // 송신자
        /// <summary>
        /// Null until a RECEIVER property or a saved record sets it; each RECEIVER property
        /// replaces the whole list.
        /// </summary>
        private List<string> _receivers; // 수신자
        private string _sendState;
        private string _myFolder_Path; //My folder 전체 경로
        private string _messageID;
        private string _transaction_ID;
        private string _subject; // MMS 제목
        private List<string> _cc;
        private List<string> _bcc;
        private double _timeStamp;
        private int _totalSize;
        /// <summary>
        /// -1 for an empty BODY_SIZE, unlike TotalSize, which uses 0 for empty text.
        /// </summary>
        private int _bodySize;
        private int _readStatus;
        private bool _readReport;
        private bool _deliveryReport;
        private MMSMessageClass _messageClass;
        private bool _completed;
        private MMSPriority _priority;
        private bool _visibility;
        private int _mmStatus;
        private DRMType _drm;
        private bool _msg_flag_attachment;
        private bool _msg_flag_noti;
        private bool _msg_flag_lock;
        private bool _msg_flag_template_msg_lock;

        //내용은 별도로 처리 
        private MessageItem _content = null;
		
		 // mms import variable	
        private byte[] _pDUdata;
        /// <summary>
        /// Import fields from here down are copied between device items and saved records; most
        /// string fields stay null unless the matching property is present, and several are
        /// assigned only when it is non-empty.
        /// </summary>
        private string _attachFilePathPhone ;
        private string _attachFileType ;
        private string _attachFileExt;// extension
        private int _phoneType;
        private string _mmsBody = String.Empty;
        private int _sent ;
        private string _storage ;
        private string _contentClass;
        private string _contentLocation;
        private string _contentType;
        /// <summary>
        /// Numeric import fields start at 0, the same value InitData writes when their property
        /// text is empty, so a missing property and an empty one end the same way.
        /// </summary>
        private int _expiry = 0 ;
        private int _locked = 0 ;
        private int _mmsMessageType;
        private string _reportAllowed;
        private int _responseStatus = 0;
        private string _responseText;
        private int _retrieveStatus = 0;
        private string _retrieveText;
        private int _seen = 0;
        private int _threadId = 0;
        private string _attachFilePath ;
        private string _attachFileContentDisposition ;
        private string _attachFileContentId ;
        private string _attachFileContentLocation ;
        private string _attachFileCtStart ;
        private string _attachFileCtType ;
        private string _attachFileFilename ;
        private string _attachFileName ;
        private string _attachFileSmil ;
        /// <summary>
        /// Any positive count makes SetDataForReturn write a non-zero MmFlag.
        /// </summary>
        private int _attachFileCount = 0 ;
        private int _attachFileDelimiter = 0;

        private string _attachFileLocalPath;
        /// <summary>
        /// Its initial empty list lasts only on the device-item path.
        /// </summary>
        private List<MMSAttachData> _attachData = new List<MMSAttachData>();
        #endregion
        
        #region private method

        /// <summary>
        /// Walks the item's property list once and dispatches on each property's name, parsing the
        /// string value into the matching field. Names not listed in the switch are ignored. Every
        /// case casts Value to string, so a non-string value throws InvalidCastException; a null
        /// value throws in the cases that call ToString or another string method on it. Any parse
        /// exception leaves the method at once, so the constructor fails and fields after that
        /// property are never read.
        /// </summary>
        private void InitData(IDataItem mmsItem, bool readMMSFile)
        {
            if (mmsItem == null)
                return;

            // Properties are handled in list order, and MY_FOLDER_PATH and MESSAGE_TYPE depend on
            // what an earlier case stored, so a different order from the device can change the
            // result.
            List<IProperty> propList = mmsItem.PropertyList;
            foreach (IProperty prop in propList)
            {
                switch (prop.Name)
                {
                    case "ID":
                        // Empty text becomes -1. Other text goes through Int32.Parse, so
                        // non-numeric text throws FormatException and out-of-range text throws
                        // OverflowException.
                        if (((string)prop.Value).ToString() != "")
                            this._id = Int32.Parse(((string)prop.Value).ToString());
                        else
                            this._id = -1;
                        break;
                    case "DEVICE_ID":
                        if (((string)prop.Value).ToString() != "")
                            this._deviceID = Int32.Parse(((string)prop.Value).ToString());
                        else
                            this._deviceID = -1;
                        break;
                    case "DEVICE_NAME":
                        this._deviceName = (string)prop.Value;
                        break;
                    case "SUID":
                        if (((string)prop.Value).ToString() != "")
                            this._suid = Int32.Parse(((string)prop.Value).ToString());
                        else
                            this._suid = -1;
                        break;
                    case "MODE":
                        // Only the exact texts "Home" and "Business" set the mode; anything else
                        // keeps the previous value, which on a new object is the enum default.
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
                        string strFolder = (string)prop.Value;
                        // "Sent" and "Sentbox" both map to SENT. Text outside the listed cases,
                        // including a different letter case such as "inbox", leaves _folder
                        // unchanged.
                        switch (strFolder)
                        {
                            case "Inbox":
                                this._folder = FolderType.INBOX;
                                break;
                            case "Outbox":
                                this._folder = FolderType.OUTBOX;
                                break;
                            case "Sent":
                            case "Sentbox":
                                this._folder = FolderType.SENT;
                                break;
                            case "Draft":
                                this._folder = FolderType.DRAFT;
                                break;
                            case "Reserved":
                                this._folder = FolderType.RESERVED;
                                break;
                            case "My Folder":
                                this._folder = FolderType.MYFOLDER;
                                break;

                        }
                        break;
                    case "MY_FOLDER":
                        // Empty text gives -1 here, and MY_FOLDER_PATH may then raise it to 0.
                        if (((string)prop.Value).ToString() != "")
                            this._myFolder = Int32.Parse(((string)prop.Value).ToString());
                        else
                            this._myFolder = -1;
                        break;
                    case "MY_FOLDER_PATH":
                        this._myFolder_Path = (string)prop.Value;
                        // Depends on order: MY_FOLDER "" then MY_FOLDER_PATH "Work" gives -1, then
                        // 0. If MY_FOLDER comes after the path, its value overwrites the 0. A null
                        // path throws at Trim.
                        if (this._myFolder <= 0 &&
                            this._myFolder_Path.Trim() != "")
                            this._myFolder = 0;
                        break;
                    case "ATTRIBUTE":
                        // Matched against the enum's own spellings, including READ_ONRY; unlisted
                        // text leaves the attribute unchanged.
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
                    case "CREATE_DATE":
                        // Unparsable text falls back to the current time here, but to
                        // DateTime.MinValue for RESERVED_TIME below. TryParse uses the current
                        // culture's date formats.
                        if (!DateTime.TryParse(((string)prop.Value).ToString(), out this._createDate))
                            this._createDate = DateTime.Now;
                        break;
                    case "RESERVED_TIME":
                        if (!DateTime.TryParse(((string)prop.Value).ToString(), out this._reserveDate))
                            this._reserveDate = DateTime.MinValue;
                        break;
                    case "SENDER":
                        this._sender = (string)prop.Value;
                        break;
                    case "RECEIVER":
                        // Drops one trailing comma, splits on commas and skips empty pieces:
                        // "a,b,," becomes "a,b," and then ["a", "b"]. Pieces are not trimmed, so
                        // "a, b" keeps " b" with its leading space.
                        this._receivers = new List<string>();
                        string reciever = (string)prop.Value;
                        if (reciever.EndsWith(",")) reciever = reciever.Substring(0, reciever.Length - 1);
                        string[] temp = reciever.Split(new char[] { ',' });

                        foreach (string item in temp)
                        {
                            if (!string.IsNullOrEmpty(item))
                                this._receivers.Add(item);
                        }
                        break;
                    case "SEND_STATE":
                        this._sendState = (string)prop.Value;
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
                        // CC and BCC are parsed exactly as RECEIVER is, each replacing its whole
                        // list.
                        this._cc = new List<string>();
                        string cc = (string)prop.Value;
                        if (cc.EndsWith(",")) cc = cc.Substring(0, cc.Length - 1);
                        string[] temp_cc = cc.Split(new char[] { ',' });

                        foreach (string item in temp_cc)
                        {
                            if (!string.IsNullOrEmpty(item))
                                this._cc.Add(item);
                        }
                        break;
                    case "BCC":
                        this._bcc = new List<string>();
                        string bcc = (string)prop.Value;
                        if (bcc.EndsWith(",")) bcc = bcc.Substring(0, bcc.Length - 1);
                        string[] temp_bcc = bcc.Split(new char[] { ',' });

                        foreach (string item in temp_bcc)
                        {
                            if (!string.IsNullOrEmpty(item))
                                this._bcc.Add(item);
                        }
                        break;
                    case "TIME_STAMP":
                        // Parsed with double.Parse under the current culture's number format;
                        // empty text gives 0.
                        if (((string)prop.Value).ToString() != "")
                            this._timeStamp = double.Parse(((string)prop.Value).ToString());
                        else
                            this._timeStamp = 0;
                        break;
                    case "TOTAL_SIZE":

                        if (((string)prop.Value).ToString() != "")
                            this._totalSize = Int32.Parse(((string)prop.Value).ToString());
                        else
                            this._totalSize = 0;
                        break;
                    case "BODY_SIZE":
                        if (((string)prop.Value).ToString() != "")
                            this._bodySize = Int32.Parse(((string)prop.Value).ToString());
                        else
                            this._bodySize = -1;
                        break;
                    case "READ_STATUS":
                        if (((string)prop.Value).ToString().Length > 0)
                            this._readStatus = Int32.Parse(((string)prop.Value).ToString());
                        else
                            this._readStatus = 0;
                        break;
                    case "READ_REPORT":
                        if (((string)prop.Value).ToString().Length > 0)
                            this._readReport = Int32.Parse(((string)prop.Value).ToString()) == 1 ? false : true;
                        else
                            this._readReport = true;
                        break;
                    case "DELIVERY_REPORT":
                        if (((string)prop.Value).ToString().Length > 0)
                            this._deliveryReport = Int32.Parse(((string)prop.Value).ToString()) == 1 ? false : true;
                        else
                            this._deliveryReport = true;
                        break;
                    case "MSG_CLASS":
                        if (((string)prop.Value).ToString().Length > 0)
                            this._messageClass = (MMSMessageClass)Int32.Parse(((string)prop.Value).ToString());
                        break;
                    case "COMPLETED":
                        if (((string)prop.Value).ToString().Length > 0)
                            this._completed = Int32.Parse(((string)prop.Value).ToString()) == 1 ? true : false;
                        else
                            this._completed = false;
                        break;
                    case "PRIORITY":
                        if (((string)prop.Value).ToString().Length > 0)
                            this._priority = (MMSPriority)Int32.Parse(((string)prop.Value).ToString());
                        break;
                    case "VISIBILITY":
                        if (((string)prop.Value).ToString().Length > 0)
                            this._visibility = Int32.Parse(((string)prop.Value).ToString()) == 1 ? true : false;
                        else
                            this._visibility = false;
                        break;
                    case "MM_STATUS":
                        if (((string)prop.Value).ToString() != "")
                            this._mmStatus = Int32.Parse(((string)prop.Value).ToString());
                        else
                            this._mmStatus = -1;
                        break;
                    case "DRM":
                        if (((string)prop.Value).ToString().Length > 0)
                            this._drm = (DRMType)Int32.Parse(((string)prop.Value).ToString());
                        break;
                    case "MSG_FLAG_ATTACHMENT":
                        // Empty text leaves the flag unchanged, unlike COMPLETED and VISIBILITY,
                        // which reset to false; the other MSG_FLAG cases work the same way.
                        if (((string)prop.Value).ToString() != "")
                            this._msg_flag_attachment = Int32.Parse(((string)prop.Value).ToString()) == 1 ? true : false;
                        break;
                    case "MSG_FLAG_NOTI":
                        if (((string)prop.Value).ToString() != "")
                            this._msg_flag_noti = Int32.Parse(((string)prop.Value).ToString()) == 1 ? true : false;
                        break;
                    case "MSG_FLAG_LOCK":
                        if (((string)prop.Value).ToString() != "")
                            this._msg_flag_lock = Int32.Parse(((string)prop.Value).ToString()) == 1 ? true : false;
                        break;
                    case "MSG_FLAG_TEMPLATE_MSG_LOCK":
                        if (((string)prop.Value).ToString() != "")
                            this._msg_flag_template_msg_lock = Int32.Parse(((string)prop.Value).ToString()) == 1 ? true : false;
                        break;
                    case "ATTACHMENT_FILE_PATH":
                        // Honored only when readMMSFile is true, which the public constructor
                        // never passes. SetAttachedFilePath deletes the file after loading it.
                        if (readMMSFile)
                            SetAttachedFilePath((string)prop.Value); 
                        break;
                    case "ORIG_LOCATION":
                        switch ((string)prop.Value)
                        {
                            case "Inbox":
                                this._orignalfolder = FolderType.INBOX;
                                break;
                            case "Outbox":
                                this._orignalfolder = FolderType.OUTBOX;
                                break;
                            case "Sent":
                            case "Sentbox":
                                this._orignalfolder = FolderType.SENT;
                                break;
                            case "Draft":
                                this._orignalfolder = FolderType.DRAFT;
                                break;
                            case "Reserved":
                                this._orignalfolder = FolderType.RESERVED;
                                break;
                            case "My Folder":
                                this._orignalfolder = FolderType.MYFOLDER;
                                break;

                        }
                        break;
                    // Only the four exact texts set MsgState; other text leaves it unchanged.
                    case "MSG_STATE":
                        switch ((string)prop.Value)
                        {
                            case "Read":
                                this.MsgState = MessageState.Read;
                                break;
                            case "Unread":
                                this.MsgState = MessageState.Unread;
                                break;
                            case "Sent":
                                this.MsgState = MessageState.Sent;
                                break;
                            case "Unsent":
                                this.MsgState = MessageState.Unsent;
                                break;
                        }
                        break;
					
					case "PDU_DATA":
                    // Stores the UTF-8 bytes of the text itself; empty text gives a zero-length
                    // array rather than null.
                    if (!string.IsNullOrEmpty((string)prop.Value))
                    {
                        UTF8Encoding textEncoder = new UTF8Encoding();
                        _pDUdata = textEncoder.GetBytes((string)prop.Value);
                    }
                    else
                        _pDUdata = new byte[0];

                    break;
                case "ATTACH_FILE_PATH_PHONE":
                    {
                        _attachFilePathPhone = (string)prop.Value;
                        break;
                    }
                case "ATTACH_FILE_TYPE":
                    {
                        _attachFileType = (string)prop.Value;
                        break;
                    }
                case "ATTACH_FILE_EXT":
                    {
                        _attachFileExt = (string)prop.Value;
                        break;
                    }
                case "PHONE_TYPE":
                    {
                        if (((string)prop.Value).ToString() != "")
                            _phoneType = Int32.Parse(((string)prop.Value).ToString());
                        else
                            _phoneType = 0;
                        break;
                    }
                case "MMS_BODY":
                    {
                        _mmsBody = (string)prop.Value;
                        break;
                    }
                case "SENT":
                    {
                        if (((string)prop.Value).ToString() != "")
                            _sent = Int32.Parse(((string)prop.Value).ToString());
                        else
                            _sent = 0;
                        break;
                    }
                case "STORAGE":
                    // These string fields are assigned only for non-empty text, so an empty value
                    // keeps whatever was stored earlier, which is null on a new object.
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _storage = ((string)prop.Value).ToString();
                    break;
                case "CONTENT_CLASS":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _contentClass = ((string)prop.Value).ToString();
                    break;
                case "CONTENT_LOCATION":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _contentLocation = ((string)prop.Value).ToString();
                    break;
                case "CONTENT_TYPE":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _contentType = ((string)prop.Value).ToString();
                    break;
                case "EXPIRY":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _expiry = Int32.Parse(((string)prop.Value).ToString());
                    else
                        _expiry = 0;
                    break;
                case "LOCKED":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _locked = Int32.Parse(((string)prop.Value).ToString());
                    else
                        _locked = 0;
                    break;
                case "MMS_MESSAGE_TYPE":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _mmsMessageType = Int32.Parse(((string)prop.Value).ToString());
                    else
                        _mmsMessageType = 0;
                    break;
                case "REPORT_ALLOWED":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _reportAllowed = ((string)prop.Value).ToString();
                    break;
                case "RESPONSE_STATUS":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _responseStatus = Int32.Parse(((string)prop.Value).ToString());
                    else
                        _responseStatus = 0;
                    break;
                case "RESPONSE_TEXT":
                    // Assigned as given, even when empty, unlike the content fields above.
                    _responseText = ((string)prop.Value).ToString();
                    break;
                case "RETRIEVE_STATUS":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _retrieveStatus = Int32.Parse(((string)prop.Value).ToString());
                    else
                        _retrieveStatus = 0;
                    break;
                case "RETRIEVE_TEXT":
                    _retrieveText = ((string)prop.Value).ToString();
                    break;
                case "SEEN":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _seen = Int32.Parse(((string)prop.Value).ToString());
                    else
                        _seen = 0;
                    break;
                case "THREAD_ID":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _threadId = Int32.Parse(((string)prop.Value).ToString());
                    else
                        _threadId = 0;
                    break;
                // Separate from ATTACHMENT_FILE_PATH above: this value is only stored as text and
                // never opened.
                case "ATTACH_FILE_PATH":
                    _attachFilePath = ((string)prop.Value).ToString();
                    break;
                case "ATTACH_FILE_CONTENT_DISPOSITION":
                    _attachFileContentDisposition = ((string)prop.Value).ToString();
                    break;
                case "ATTACH_FILE_CONTENT_ID":
                    _attachFileContentId = ((string)prop.Value).ToString();
                    break;
                case "ATTACH_FILE_CONTENT_LOCATION":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _attachFileContentLocation = ((string)prop.Value).ToString();
                    break;
                case "ATTACH_FILE_CT_START":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _attachFileCtStart = ((string)prop.Value).ToString();
                    break;
                case "ATTACH_FILE_CT_TYPE":
                    _attachFileCtType = ((string)prop.Value).ToString();
                    break;
                case "ATTACH_FILE_FILENAME":
                    _attachFileFilename = ((string)prop.Value).ToString();
                    break;
                case "ATTACH_FILE_NAME":
                    _attachFileName = ((string)prop.Value).ToString();
                    break;
                case "ATTACH_FILE_SMIL":
                    _attachFileSmil = ((string)prop.Value).ToString();
                    break;
                case "ATTACH_FILE_COUNT":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _attachFileCount = Int32.Parse(((string)prop.Value).ToString());
                    else
                        _attachFileCount = 0;
                    break;
                case "ATTACH_FILE_DELIMITER":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _attachFileDelimiter = Int32.Parse(((string)prop.Value).ToString());
                    else
                        _attachFileDelimiter = 0;
                    break;
                    // Writes the same field as MMS_MESSAGE_TYPE, and whichever of the two comes
                    // later wins: MMS_MESSAGE_TYPE "5" followed by MESSAGE_TYPE "" leaves 0.
                    case "MESSAGE_TYPE":
                    if (!String.IsNullOrEmpty(((string)prop.Value).ToString()))
                        _mmsMessageType = Int32.Parse(((string)prop.Value).ToString());
                    else
                        _mmsMessageType = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Copies each field from the saved record, converting the integer-coded flags and storage
        /// back to this class's forms, and finally rebuilds the attachment from its encoded text.
        /// </summary>
        private void InitData(MessageMMSInfoSaveData saveData)
        {
            this._id = saveData.ID;
            this._deviceID = saveData.DeviceID;
            this._deviceName = saveData.DeviceName;
            this._suid = saveData.SUID;
            this._mode = saveData.Mode;
            this._folder = saveData.Folder;
            this._orignalfolder = saveData.OriginalFolder;
            this._myFolder = saveData.MyFolder;
            this._attribute = saveData.Attribute;
            this._createDate = saveData.CreateDate;
            this._reserveDate = saveData.ReserveDate;
            this._sender = saveData.Sender;
            this._receivers = saveData.Receivers;
            this._sendState = saveData.Send_State;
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
            this._readReport = saveData.ReadReport == 1 ? false : true; //3.2.6.1 In Phone DB Readreport value: 1 = false, 0 = true.
            this._deliveryReport = saveData.DeliveryReport == 1 ? false : true; //3.2.6.1 In Phone DB DeliveryReport  value: 1 = false, 0 = true.
            this._messageClass = saveData.MessageClass;
            // Only 1 in the record becomes true; every other integer gives false.
            this._completed = saveData.Completed == 1 ? true : false;
            this._priority = saveData.Priority;
            this._visibility = saveData.Visibility == 1 ? true : false;
            this._mmStatus = saveData.MM_status;
            this._drm = saveData.DRM;
            this._msg_flag_attachment = saveData.MsgFlagAttachment;
            this._msg_flag_noti = saveData.MsgFlagNoti;
            this._msg_flag_lock = saveData.MsgFlagLock;
            this._msg_flag_template_msg_lock = saveData.MsgFlagTemplateMSGLock;
            this.MsgState = saveData.MsgState;

            this._pDUdata = saveData.PDUdata;
            this._attachFilePathPhone = saveData.AttachFilePathPhone;
            this._attachFileType = saveData.AttachFileType;
            this._attachFileExt = saveData.AttachFileExt;
            this._phoneType = saveData.PhoneType;
            this._mmsBody = saveData.MMSBody;
            this._sent = saveData.Sent;
            // The saved integer is held as its text; SetDataForReturn converts it back.
            this._storage = saveData.Storage.ToString();
            this._contentClass = saveData.ContentClass;
            this._contentLocation = saveData.ContentLocation;
            this._contentType = saveData.ContentType;
            this._expiry = saveData.Expiry;
            this._locked = saveData.Locked;
            this._mmsMessageType = saveData.MMSMessageType;
            this._reportAllowed = saveData.ReportAllowed;
            this._responseStatus = saveData.ResponseStatus;
            this._responseText = saveData.ResponseText;
            this._retrieveStatus = saveData.RetrieveStatus;
            this._retrieveText = saveData.RetrieveText;
            this._seen = saveData.Seen;
            this._threadId = saveData.ThreadId ;
            this._attachFilePath = saveData.AttachFilePath;
            this._attachFileContentDisposition = saveData.AttachFileContentDisposition;
            this._attachFileContentId = saveData.AttachFileContentId;
            this._attachFileContentLocation = saveData.AttachFileContentLocation;
            this._attachFileCtStart = saveData.AttachFileCtStart;
            this._attachFileCtType = saveData.AttachFileCtType;
            this._attachFileFilename = saveData.AttachFileFilename;
            this._attachFileName = saveData.AttachFileName;
            this._attachFileSmil = saveData.AttachFileSmil;
            this._attachFileCount = saveData.AttachFileCount;
            this._attachFileDelimiter = saveData.AttachFileDelimiter;
            this._attachFileLocalPath = saveData.AttachFileLocalPath;
            this._attachData = saveData.AttachData;

            // Runs last, after every field is set, and rebuilds EncodedAttach and Content from the
            // saved base64 text. Null or empty text leaves both unset.
            SetAttachedEncodedContent(saveData.EncodedContent);
        }

        /// <summary>
        /// Reads the attachment file, stores it as base64 in EncodedAttach, loads it into a new
        /// MessageItem for Content, and then deletes the file. Both constructors' paths and
        /// SetAttachedEncodedContent end here.
        /// </summary>
        public void SetAttachedFilePath(string path)
        {
            // A missing path returns at once, leaving EncodedAttach and Content as they were.
            if (!System.IO.File.Exists(path))
                return;

            System.IO.FileStream fileStream = System.IO.File.OpenRead(path); ;
            try
            {
                // Sizes one buffer from the file's length and reads the whole file into it before
                // encoding.
                byte[] con = new byte[fileStream.Length];

                fileStream.Read(con, 0, (int)fileStream.Length);
                this.EncodedAttach = System.Convert.ToBase64String(con);
            }
            catch (Exception except)
            {
				// A read failure is logged and leaves EncodedAttach empty, but the method still
				// goes on to load Content from the same file.
				Kies.Common.Util.OBRARENLogger.Log("MMS Load Fail : " + except.Message, 3);
                this.EncodedAttach = string.Empty;
            }
            finally
            {
                // Closing here, before the Delete below, keeps this method's own read handle from
                // blocking the deletion.
                if (fileStream != null)
                    fileStream.Close();
            }
            // Content is loaded before the file is deleted, so this step has to stay ahead of the
            // delete.
            this._content = new MessageItem();
            this._content.LoadFromFile(path);

            try
            {
                // Deletion follows loading and any failure is swallowed, leaving the file in place
                // without an error.
                System.IO.File.Delete(path);
            }
            catch { }
        }

        /// <summary>
        /// Decodes base64 attachment text into a temporary file and hands that file to
        /// SetAttachedFilePath. Null or empty text returns at once.
        /// </summary>
        public void SetAttachedEncodedContent(string encodedContent)
        {
            if (string.IsNullOrEmpty(encodedContent)) return;

            // Every call uses the same fixed file under the user's roaming application-data
            // folder, so each call overwrites the file left by the previous one.
            string filePath = string.Format(@"{0}\Quavilor\Kies\MMS\Temp.mms", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath);

            if (!fileInfo.Directory.Exists)
                fileInfo.Directory.Create();

            // FileMode.Create creates or truncates the file before decoding, so text that is not
            // valid base64 leaves it empty.
            System.IO.FileStream fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create);
            try
            {
                byte[] content = System.Convert.FromBase64String(encodedContent);
                fileStream.Write(content, 0, content.Length);
            }
            catch (Exception except)
            {
				// A decode failure is only logged; the empty file still goes to
				// SetAttachedFilePath, which encodes zero bytes as an empty EncodedAttach.
				Kies.Common.Util.OBRARENLogger.Log("MMS Load Faile : " + except.Message, 3);
            }

            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }

            // SetAttachedFilePath re-encodes the written bytes into EncodedAttach, loads Content
            // and deletes the file, so a successful round trip leaves no temporary file behind.
            SetAttachedFilePath(filePath);
        }

        #endregion

        /// <summary>
        /// Passes the version text to the record's constructor, then fills the record through
        /// SetDataForReturn.
        /// </summary>
        public MessageMMSInfoSaveData GetSaveData(string strSupportMMSVersion)
        {
            MessageMMSInfoSaveData saveData = new MessageMMSInfoSaveData(strSupportMMSVersion);
            return SetDataForReturn(saveData);
        }

        /// <summary>
        /// Same as the overload above, but uses the record's parameterless constructor.
        /// </summary>
        public MessageMMSInfoSaveData GetSaveData()
        {
            MessageMMSInfoSaveData saveData = new MessageMMSInfoSaveData();
            return SetDataForReturn(saveData);
            
        }

        /// <summary>
        /// Fills the given record in place and returns that same instance. ID is never written, so
        /// the record keeps whatever ID its constructor set; every other field that
        /// InitData(saveData) reads is written back here.
        /// </summary>
        public MessageMMSInfoSaveData SetDataForReturn(MessageMMSInfoSaveData saveData)
        {
            saveData.SUID = this.SUID;
            saveData.DeviceID = this.DeviceID;
            saveData.DeviceName = this.DeviceName;
            saveData.Mode = this.Mode;
            saveData.MyFolder = this.MyFolder;
            saveData.Attribute = this.Attribute;
            saveData.CreateDate = this.CreateDate;
            saveData.Send_State = this.Send_State;
            saveData.MessageID = this.MessageID;
            saveData.Folder = this.Folder;
            saveData.Transaction_ID = this.Transaction_ID;
            saveData.Subject = this.Subject;
            saveData.Sender = this.Sender;
            saveData.Receivers = this.Receivers;
            saveData.CC = this.CC;
            saveData.BCC = this.BCC;
            saveData.TimeStamp = this.TimeStamp;
            saveData.TotalSize = this.TotalSize;
            saveData.BodySize = this.BodySize;
            saveData.ReadStatus = this.ReadStatus;
            // Writes the phone DB's inverted value (true as 0, false as 1), which the load paths
            // read back.
            saveData.ReadReport = this.ReadReport ? 0 : 1;
            // Uses the same inverted mapping as ReadReport above.
            saveData.DeliveryReport = this.DeliveryReport ? 0 : 1;
            saveData.MessageClass = this.MessageClass;
            // Stored as 1 for true and 0 for false, which InitData(saveData) reads back through
            // its equals-1 test.
            saveData.Completed = this.Completed ? 1 : 0;
            saveData.Priority = this.Priority;
            saveData.Visibility = this.Visibility ? 1 : 0;
            saveData.MM_status = this.MM_Status;
            saveData.DRM = this.DRM;
            saveData.MsgFlagAttachment = this.MSG_Flag_AttachMent;
            saveData.MsgFlagNoti = this.MSG_Flag_Noti;
            saveData.MsgFlagLock = this.MSG_Flag_Lock;
            saveData.MsgFlagTemplateMSGLock = this.MSG_Flag_Template_MSG_Lock;
            saveData.MsgState = this.MsgState;
            saveData.MyFolder_Path = this.MyFolder_Path;
            saveData.OriginalFolder = this.OriginalFolder;
            saveData.PDUdata = this.PDUdata;
            saveData.ReserveDate = this.ReserveDate;
            saveData.AttachFilePathPhone = this.AttachFilePathPhone;
            saveData.AttachFileType = this.AttachFileType;
            saveData.AttachFileExt = this.AttachFileExt;
            saveData.PhoneType = this.PhoneType;
            saveData.MMSBody = this.MmsBody;
            saveData.Sent = this.Sent;
            // Converts the text form back to a number: "3" gives 3, null gives 0, and non-numeric
            // text throws FormatException.
            saveData.Storage = Convert.ToInt32(this.Storage);
            // Carries the base64 attachment, so reloading this record through the save-data
            // constructor rebuilds Content from it.
            saveData.EncodedContent = this.EncodedAttach; ;
            saveData.ContentClass = this.ContentClass;
            saveData.ContentLocation = this.ContentLocation;
            saveData.ContentType = this.ContentType;
            saveData.Expiry = this.Expiry;
            saveData.Locked = this.Locked;
            // The one type value fills both MessageType and MMSMessageType.
            saveData.MessageType = this.MMSMessageType;
            saveData.MMSMessageType = this.MMSMessageType;
            saveData.ReportAllowed = this.ReportAllowed;
            saveData.ResponseStatus = this.ResponseStatus;
            saveData.ResponseText = this.ResponseText;
            saveData.RetrieveStatus = this.RetrieveStatus;
            saveData.RetrieveText = this.RetrieveText;
            saveData.Seen = this.Seen;
            saveData.ThreadId = this.ThreadId;
            saveData.AttachFilePath = this.AttachFilePath;
            saveData.AttachFileContentDisposition = this.AttachFileContentDisposition;
            saveData.AttachFileContentId = this.AttachFileContentId;
            saveData.AttachFileContentLocation = this.AttachFileContentLocation;
            saveData.AttachFileCtStart = this.AttachFileCtStart;
            saveData.AttachFileCtType = this.AttachFileCtType;
            saveData.AttachFileFilename = this.AttachFileFilename;
            saveData.AttachFileName = this.AttachFileName;
            saveData.AttachFileSmil = this.AttachFileSmil;
            saveData.AttachFileCount = this.AttachFileCount;
            saveData.AttachFileDelimiter = this.AttachFileDelimiter;
            // Derived from the count rather than stored: a count of 2 gives 8, and a count of 0
            // gives 0.
            saveData.MmFlag = AttachFileCount > 0 ? 8 : 0;
            saveData.AttachFileLocalPath = this.AttachFileLocalPath;
            saveData.AttachData = this.AttachData;

            return saveData;
        }

        #region A.log sorting
        /// <summary>
        /// Orders by address, choosing the field from the other message's folder rather than this
        /// one's. It compares the other to this, so an ascending sort runs in descending order: a
        /// receiver "200" sorts before "100".
        /// </summary>
        public int CompareTo(object info)
        {
            if (info is MessageMMSInfo)
            {
                MessageMMSInfo mmsInfo = info as MessageMMSInfo;
                // Outgoing folders compare first receivers, so both messages need at least one
                // receiver or indexing throws; INBOX compares senders, which must not be null.
                if (mmsInfo.Folder == FolderType.SENT
                 || mmsInfo.Folder == FolderType.RESERVED
                 || mmsInfo.Folder == FolderType.DRAFT
                 || mmsInfo.Folder == FolderType.OUTBOX)
                    return mmsInfo.Receivers[0].CompareTo(this.Receivers[0]);
                else if (mmsInfo.Folder == FolderType.INBOX)
                    return mmsInfo.Sender.CompareTo(this.Sender);
                // Any other folder, such as MYFOLDER, compares as equal.
                return 0;
            }
            else if (info is MessageSMSInfo)
            {
                // SMS entries are compared by the same rules, so a mixed list of SMS and MMS
                // messages can be sorted together; any other object compares as equal.
                MessageSMSInfo smsInfo = info as MessageSMSInfo;
                if (smsInfo.Folder == FolderType.SENT
                 || smsInfo.Folder == FolderType.RESERVED
                 || smsInfo.Folder == FolderType.DRAFT
                 || smsInfo.Folder == FolderType.OUTBOX)
                    return smsInfo.Receivers[0].CompareTo(this.Receivers[0]);
                else if (smsInfo.Folder == FolderType.INBOX)
                    return smsInfo.Sender.CompareTo(this.Sender);
                return 0;
            }
            else return 0;
        }
        #endregion
    }
}
