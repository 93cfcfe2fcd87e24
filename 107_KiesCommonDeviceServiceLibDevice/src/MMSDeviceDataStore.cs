/*
 * Reads MMS records from the device data engine's "MMS" table and writes them back to a device. On
 * load, version "3.0" rows are parsed field by field into save-data objects, and their
 * ';'-separated attachment columns are split into per-attachment entries. Other versions build
 * message objects, filter them by two-phone mode and start one device read per message in a
 * supported folder; the load finishes when the read count reaches the list size. On save, items go
 * into a local mirror database and get consecutive IDs. They then reach the device through a
 * per-item session or an MTP batch that ends by uploading a temporary file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Data;

using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceManagement;

using Kies.Interface.MainUI;
using Kies.Interface.Device;

using DataType = DeviceDataServiceLib.tagDATATYPE;

namespace Kies.Common.DeviceServiceLib.DeviceDataService {
    /// <summary>
    /// Store for MMS entries. EntrySaveData carries both the MMSList used by version "3.0" and the
    /// MessageList filled for other versions.
    /// </summary>
    class MMSDeviceDataStore : PimsDeviceDataStoreBase<EntrySaveData>
    {
        #region Constructor & Properties
        /// <summary>
        /// When true, a non-3.0 load completes as soon as the table has been read into _mmsList,
        /// without starting per-message device reads.
        /// </summary>
        public bool IsCountOnly;

        /// <summary>
        /// Message objects from the latest LoadMMSFromDB call, already filtered by two-phone mode.
        /// LoadDataFromDB, ExistAttachFile and OnResponseReadInternal all work from this list, so
        /// it must be filled before they run.
        /// </summary>
        private ObservableCollection<IMessageInfo> _mmsList = new ObservableCollection<IMessageInfo>();

        /// <summary>
        /// Decides per folder whether a message is read from the device and copied into the result.
        /// Messages in other folders are skipped, but they still count toward the read total.
        /// </summary>
        private SupportMessageFolder _msgBoxSupport = null;

        /// <summary>
        /// supportBox must be non-null for non-3.0 loads, because every folder check goes through
        /// it. deviceProfile is queried during MTP saves for the async OBEX field.
        /// </summary>
        public MMSDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, DeviceDataServiceLib.tagDATASTORE dataStore, DataType itemType, SupportMessageFolder supportBox, IDeviceProfile deviceProfile)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            isReadOperationIncluded = true;

            this._deviceDataProvider.EnableLoadedDataCache = false;

            _msgBoxSupport = supportBox;
            this._deviceProfile = deviceProfile;
        }

        #endregion

        /// <summary>
        /// Number of read responses received in the current load. LoadMMSFromDB resets it to zero,
        /// and OnResponseReadInternal compares it with _mmsList.Count to detect the end of the
        /// load.
        /// </summary>
        private int _readCount = 0;
        /// <summary>
        /// Worker of the running save. The session, MTP and database helpers check its
        /// CancellationPending, so every save entry point assigns it before calling them.
        /// </summary>
        private BackgroundWorker _curBackgroundWorker;
        /// <summary>
        /// SaveDataByImportMTP sets this to true and SaveDataByMTP sets it to false. Later
        /// callbacks use it to pick the import or bulk temp file and the matching end-of-transfer
        /// call.
        /// </summary>
        private bool ImportMTPTransfer;
        #region Methods of load

        /// <summary>
        /// Fills data from the "MMS" table and returns true on every path. For version "3.0",
        /// MMSList is rebuilt from the rows. Otherwise, messages already in _mmsList that sit in
        /// supported folders are appended to MessageList, each paired with a table row by position.
        /// </summary>
        public override bool LoadDataFromDB(ref EntrySaveData data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            if (data.SupportMMSVersion == "3.0")
            {
                // Cleared first so that a repeated load does not append duplicates.
                data.MMSList.Clear();
                List<IDataItem> mmsList = this.GetFieldValuePairListFromTable("MMS", "MMS");
                // A null table result leaves MMSList empty rather than failing.
                if (mmsList != null)
                {
                    // Logs the number of rows read from the table.
                    Log(mmsList.Count.ToString());
                    for (int i = 0; i < mmsList.Count; i++)
                    {
                        List<IProperty> mmsItem = mmsList[i].PropertyList;

                        MessageMMSInfoSaveData mms = new MessageMMSInfoSaveData(data.SupportMMSVersion);

                        for (int j = 0; j < mmsItem.Count; j++)
                        {
                            // Every property value is cast to string, so columns are expected as
                            // text; numeric columns are parsed in the cases below.
                            string tempVal = (string)mmsItem[j].Value;

                            // Unknown column names fall to the default case and are ignored, so a
                            // new column needs its own case here. Unparseable numbers get a
                            // fallback: 0 for some fields, such as the SUID, sizes and counts, and
                            // -1 for others, such as the report and status fields.
                            switch (mmsItem[j].Name)
                            {
                                case "SUID":
                                    int _suid;
                                    mms.SUID = int.TryParse(tempVal, out _suid) ? _suid : 0;
                                    break;
                                case "MY_FOLDER":
                                    int _myfolder;
                                    mms.MyFolder = int.TryParse(tempVal, out _myfolder) ? _myfolder : 0;
                                    break;
                                case "CREATE_DATE":
                                    DateTime _create;
                                    // DateTime.TryParse uses the current culture. Text it cannot
                                    // read gives DateTime.MinValue, which also places such
                                    // messages first when MakeChangeLog sorts by CreateDate.
                                    mms.CreateDate = DateTime.TryParse(tempVal, out _create) ? _create : DateTime.MinValue;
                                    break;
                                case "MESSAGE_ID":
                                    mms.MessageID = tempVal;
                                    break;
                                case "FOLDER":
                                    // Folder names must match exactly, including case and the
                                    // space in "My Folder". Any other text leaves Folder at its
                                    // default.
                                    switch (tempVal)
                                    {
                                        case "Inbox":
                                            mms.Folder = FolderType.INBOX;                                            
                                            break;
                                        case "Outbox":
                                            mms.Folder = FolderType.OUTBOX;                                            
                                            break;
                                        case "Sent":
                                            mms.Folder = FolderType.SENT;                                            
                                            break;
                                        case "Draft":
                                            mms.Folder = FolderType.DRAFT;                                            
                                            break;
                                        case "Reserved":
                                            mms.Folder = FolderType.RESERVED;                                            
                                            break;
                                        case "My Folder":
                                            mms.Folder = FolderType.MYFOLDER;                                            
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                case "TRANSACTION_ID":
                                    mms.Transaction_ID = tempVal;
                                    break;
                                case "SUBJECT":
                                    mms.Subject = tempVal;
                                    break;
                                case "SENDER":
                                    mms.Sender = tempVal;
                                    break;
                                case "RECEIVER":
                                    // Recipient columns are comma-separated text; for example
                                    // "a,b," becomes the two entries a and b.
                                    mms.Receivers = TryParseList(tempVal);
                                    break;
                                case "CC":
                                    mms.CC = TryParseList(tempVal);
                                    break;
                                case "BCC":
                                    mms.BCC = TryParseList(tempVal);
                                    break;
                                case "TIME_STAMP":
                                    int _timestamp;
                                    mms.TimeStamp = int.TryParse(tempVal, out _timestamp) ? _timestamp : 0;
                                    break;
                                case "TOTAL_SIZE":
                                    int _totalsize;
                                    mms.TotalSize = int.TryParse(tempVal, out _totalsize) ? _totalsize : 0;
                                    break;
                                case "BODY_SIZE":
                                    int _bodysize;
                                    mms.BodySize = int.TryParse(tempVal, out _bodysize) ? _bodysize : 0;
                                    break;
                                case "READ_STATUS":
                                    int _readstatus;
                                    mms.ReadStatus = int.TryParse(tempVal, out _readstatus) ? _readstatus : 0;
                                    break;
                                case "READ_STATUS_OCTET":
                                    int _readstatusoctet;
                                    // For this and the following status-like fields, -1 is the
                                    // value used when the text is not a number.
                                    mms.ReadStatusOctet = int.TryParse(tempVal, out _readstatusoctet) ? _readstatusoctet : -1;
                                    break;
                                case "READ_REPORT":
                                    int _readreport;
                                    mms.ReadReport = int.TryParse(tempVal, out _readreport) ? _readreport : -1;
                                    break;
                                case "DELIVERY_REPORT":
                                    int _deliveryReport;
                                    mms.DeliveryReport = int.TryParse(tempVal, out _deliveryReport) ? _deliveryReport : -1;
                                    break;
                                case "MESSAGE_CLASS":
                                    int _messageClass;
                                    // A parsed integer is cast directly to MMSMessageClass, so any
                                    // number is kept as it is; unparseable text gives the enum's
                                    // zero value.
                                    mms.MessageClass = int.TryParse(tempVal, out _messageClass) ? (MMSMessageClass)_messageClass : 0;
                                    break;
                                case "COMPLETED":
                                    int _completed;
                                    mms.Completed = int.TryParse(tempVal, out _completed) ? _completed : -1;
                                    break;
                                case "PRIORITY":
                                    int _priority;
                                    mms.Priority = int.TryParse(tempVal, out _priority) ? (MMSPriority)_priority : 0;
                                    break;
                                case "VISIBILITY":
                                    int _visibility;
                                    mms.Visibility = int.TryParse(tempVal, out _visibility) ? _visibility : -1;
                                    break;
                                case "MM_STATUS":
                                    int _mMStatus;
                                    mms.MM_status = int.TryParse(tempVal, out _mMStatus) ? _mMStatus : -1;
                                    break;
                                case "DRM":
                                    int _dRM;
                                    mms.DRM = int.TryParse(tempVal, out _dRM) ? (DRMType)_dRM : 0;
                                    break;
                                case "MSG_FLAG_NOTI":
                                    // The flag fields are true only for the value 1; empty or
                                    // non-numeric text gives false.
                                    int _msgFlagNoti;
                                    mms.MsgFlagNoti = int.TryParse(tempVal, out _msgFlagNoti) ? _msgFlagNoti == 1 : false;
                                    break;
                                case "MSG_FLAG_LOCK":
                                    int _msgFlagLock;
                                    mms.MsgFlagLock = int.TryParse(tempVal, out _msgFlagLock) ? _msgFlagLock == 1 : false;
                                    break;
                                case "MSG_FLAG_TEMPLATE_MSG_LOCK":
                                    int _msgFlagTemplate;
                                    mms.MsgFlagTemplateMSGLock = int.TryParse(tempVal, out _msgFlagTemplate) ? _msgFlagTemplate == 1 : false;
                                    break;
                                case "RESERVE_TIMESTAMP":
                                    int _reserveTimestamp;
                                    mms.ReserveTimestamp = int.TryParse(tempVal, out _reserveTimestamp) ? _reserveTimestamp : 0;
                                    break;
                                case "ATTACH_FILE_PATH_PHONE":
                                    mms.AttachFilePathPhone = tempVal;
                                    break;
                                case "SENT":
                                    int _sent;
                                    mms.Sent = int.TryParse(tempVal, out _sent) ? _sent : -1;
                                    break;
                                case "STORAGE":
                                    int _storage;
                                    mms.Storage = int.TryParse(tempVal, out _storage) ? _storage : -1;
                                    break;
                                case "ATTACH_FILE_CONTENT_DISPOSITION":
                                    mms.AttachFileContentDisposition = tempVal;
                                    break;
                                case "ATTACH_FILE_COUNT":
                                    int _attachFileCount;
                                    mms.AttachFileCount = int.TryParse(tempVal, out _attachFileCount) ? _attachFileCount : 0;
                                    break;
                                case "ATTACH_FILE_CT_START":
                                    mms.AttachFileCtStart = tempVal;
                                    break;
                                case "ATTACH_FILE_CT_TYPE":
                                    mms.AttachFileCtType = tempVal;
                                    break;
                                case "ATTACH_FILE_DELIMITER":
                                    int _attachFileDelimiter;
                                    mms.AttachFileDelimiter = int.TryParse(tempVal, out _attachFileDelimiter) ? _attachFileDelimiter : 0;
                                    break;
                                case "ATTACH_FILE_FILENAME":
                                    mms.AttachFileFilename = tempVal;
                                    break;
                                case "ATTRIBUTE":
                                    int _attribute;
                                    mms.Attribute = int.TryParse(tempVal, out _attribute) ? (AttributeType)_attribute : 0;
                                    break;
                                case "CONTENT_CLASS":
                                    mms.ContentClass = tempVal;
                                    break;
                                case "CONTENT_LOCATION":
                                    mms.ContentLocation = tempVal;
                                    break;
                                case "CONTENT_TYPE":
                                    mms.ContentType = tempVal;
                                    break;
                                case "DEVICE_ID":
                                    int _deviceId;
                                    mms.DeviceID = int.TryParse(tempVal, out _deviceId) ? _deviceId : 0;
                                    break;
                                case "DEVICE_NAME":
                                    mms.DeviceName = tempVal;
                                    break;
                                case "EXPIRY":
                                    int _expiry;
                                    mms.Expiry = int.TryParse(tempVal, out _expiry) ? _expiry : -1;
                                    break;
                                case "LOCKED":
                                    int _locked;
                                    mms.Locked = int.TryParse(tempVal, out _locked) ? _locked : -1;
                                    break;
                                case "MESSAGE_TYPE":
                                    int _messageType;
                                    mms.MessageType = int.TryParse(tempVal, out _messageType) ? _messageType : 0;
                                    break;
                                case "MODE":
                                    mms.Mode = int.TryParse(tempVal, out _messageType) ? (SMSMode)_messageType : 0;
                                    break;
                                case "MSG_FLAG_ATTACHMENT":
                                    int _msgFlagAttachment;
                                    mms.MsgFlagAttachment = int.TryParse(tempVal, out _msgFlagAttachment) ? _msgFlagAttachment == 1 : false;
                                    break;
                                case "MSG_STATE":
                                    int _messageState;
                                    mms.MsgState = int.TryParse(tempVal, out _messageState) ? (MessageState)_messageState : 0;
                                    break;
                                case "MY_FOLDER_PATH":
                                    mms.MyFolder_Path = tempVal;
                                    break;
                                case "ORIG_LOCATION":
                                    // Uses the same name mapping as FOLDER but writes to
                                    // OriginalFolder. Unmatched text leaves it unchanged.
                                    switch (tempVal)
                                    {
                                        case "Inbox":
                                            mms.OriginalFolder = FolderType.INBOX;
                                            break;
                                        case "Outbox":
                                            mms.OriginalFolder = FolderType.OUTBOX;
                                            break;
                                        case "Sent":
                                            mms.OriginalFolder = FolderType.SENT;
                                            break;
                                        case "Draft":
                                            mms.OriginalFolder = FolderType.DRAFT;
                                            break;
                                        case "Reserved":
                                            mms.OriginalFolder = FolderType.RESERVED;
                                            break;
                                        case "My Folder":
                                            mms.OriginalFolder = FolderType.MYFOLDER;
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                case "PDUDATA":
                                    // Empty or missing PDU text becomes a zero-length array rather
                                    // than null, so readers can use its Length directly.
                                    if (string.IsNullOrEmpty(tempVal))
                                    {
                                        mms.PDUdata = new byte[0];
                                    }
                                    else
                                    {
                                        // Non-empty PDU text is stored as its UTF-8 bytes.
                                        UTF8Encoding ecU = new UTF8Encoding();
                                        mms.PDUdata = ecU.GetBytes(tempVal);
                                    }
                                    break;
                                case "PHONE_TYPE":
                                    int _phoneType;
                                    mms.PhoneType = int.TryParse(tempVal, out _phoneType) ? _phoneType : -1;
                                    break;
                                case "REPORT_ALLOWED":
                                    mms.ReportAllowed = tempVal;
                                    break;
                                case "RESPONSE_STATUS":
                                    int _responseStatus;
                                    mms.ResponseStatus = int.TryParse(tempVal, out _responseStatus) ? _responseStatus : -1;
                                    break;
                                case "RESPONSE_TEXT":
                                    mms.ResponseText = tempVal;
                                    break;
                                case "RETRIEVE_STATUS":
                                    int _retrieveStatus;
                                    mms.RetrieveStatus = int.TryParse(tempVal, out _retrieveStatus) ? _retrieveStatus : -1;
                                    break;
                                case "RETRIEVE_TEXT":
                                    mms.RetrieveText = tempVal;
                                    break;
                                case "SEEN":
                                    int _seen;
                                    mms.Seen = int.TryParse(tempVal, out _seen) ? _seen : -1;
                                    break;
                                case "SEND_STATE":
                                    mms.Send_State = tempVal;
                                    break;
                                case "THREAD_ID":
                                    int _threadId;
                                    mms.ThreadId = int.TryParse(tempVal, out _threadId) ? _threadId : 0;
                                    break;
                                case "TIMEZON":
                                    int _timezon;
                                    mms.Timezon = int.TryParse(tempVal, out _timezon) ? _timezon : 0;
                                    break;
                                case "ATTACH_FILE_TYPE":
                                    mms.AttachFileType = tempVal;
                                    break;
                                case "ATTACH_FILE_CONTENT_ID":
                                    mms.AttachFileContentId = tempVal;
                                    break;
                                case "ATTACH_FILE_CONTENT_LOCATION":
                                    mms.AttachFileContentLocation = tempVal;
                                    break;
                                case "ATTACH_FILE_PATH":
                                    mms.AttachFilePath = tempVal;
                                    break;
                                case "ATTACH_FILE_NAME":
                                    mms.AttachFileName = tempVal;
                                    break;
                                case "ATTACH_FILE_EXT":
                                    mms.AttachFileExt = tempVal;
                                    break;
                                case "MMS_BODY":
                                    mms.MMSBody = tempVal;
                                    break;
                                case "ATTACH_FILE_SMIL":
                                    mms.AttachFileSmil = tempVal;
                                    break;
                                case "MMFLAG":
                                    int _mmflag;
                                    mms.MmFlag = int.TryParse(tempVal, out _mmflag) ? _mmflag : 0;
                                    break;
                                default:
                                    break;
                            }
                        }

                        // splitAttachData always returns a list, so AttachData ends up non-null
                        // either way.
                        if (mms.AttachData == null)
                        {
                            mms.AttachData = new List<MMSAttachData>();
                        }
                        mms.AttachData = splitAttachData(mms);

                        // Every row is added, even when some columns were missing or could not be
                        // parsed.
                        data.MMSList.Add(mms);
                    }
                }
            }
            else
            {
                // This path depends on OnResponseLoadInternal having already called LoadMMSFromDB,
                // which filled _mmsList from this same table.
                List<IDataItem> messageList = this.GetFieldValuePairListFromTable("MMS", "MMS");
                int idx = 0;
                // idx advances only for messages in supported folders, so the k-th supported
                // message takes its attachment path from the k-th row of messageList.
                foreach (IMessageInfo msgInfo in _mmsList)
                {
                    if (_msgBoxSupport.CheckSupportBox(msgInfo.Folder))
                    {
                        IDataItem item = messageList[idx++];
                        // Null when the row has no ATTACHMENT_FILE_PATH column.
                        string content = GetMMSAttachmentFilePathFromDataItemList(item);
                        (msgInfo as MessageMMSInfo).SetAttachedFilePath(content);

                        data.MessageList.Add(msgInfo);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Splits a comma-separated list into its non-empty items. For example, "x,,y," loses the
        /// trailing comma to become "x,,y", splits into x, "", y, and keeps x and y. An empty
        /// string yields an empty list.
        /// </summary>
        private List<string> TryParseList(string list)
        {
            string tmp = list;
            if (tmp.EndsWith(","))
            {
                tmp = tmp.Substring(0, tmp.Length - 1);
            }
            string[] items = tmp.Split(',');
            List<string> _tmpList = new List<string>();
            foreach (string item in items)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    _tmpList.Add(item);
                }
            }
            return _tmpList;
        }

        /// <summary>
        /// Converts an integer into enum T when it names a defined member; any other value gives
        /// default(T), the zero value.
        /// </summary>
        private T TryParseEnum<T>(int enumVal)
        {
            if (Enum.IsDefined(typeof(T), enumVal))
            {
                return (T)Enum.ToObject(typeof(T), enumVal);
            }
            return default(T);
        }

        /// <summary>
        /// String overload: the text must exactly match a member name, because Enum.IsDefined
        /// compares names case-sensitively. Any other text gives default(T).
        /// </summary>
        private T TryParseEnum<T>(string enumVal)
        {
            if (Enum.IsDefined(typeof(T), enumVal))
            {
                return (T)Enum.Parse(typeof(T), enumVal);
            }
            return default(T);
        }

        /// <summary>
        /// Builds AttachFileCount attachment entries from the ';'-separated attachment columns,
        /// taking the i-th piece of each column for the i-th entry. For example, with count 2,
        /// names "a;b" and extensions "jpg;png", it gives entries (a, jpg) and (b, png), with empty
        /// strings for absent columns.
        /// </summary>
        private List<MMSAttachData> splitAttachData(MessageMMSInfoSaveData mData)
        {
            List<MMSAttachData> lists = new List<MMSAttachData>();
            int i = 0;

            try
            {
                // Columns that are null or empty are left out of the dictionary, and
                // getDicValueBykey then returns an empty string for them.
                Dictionary<MMSAttachDataType, string[]> dic = setDicMMSData(mData);

                //attachfile count만틈 목록을 나누고 조합 한다.                
                for (i = 0; i < mData.AttachFileCount; i++)
                {
                    MMSAttachData attachData = new MMSAttachData();
                    attachData.AttachFileType = getDicValueBykey(i, dic, MMSAttachDataType.FILETYPE);
                    attachData.AttachFileContentId = getDicValueBykey(i, dic, MMSAttachDataType.FILECONTENTID);
                    attachData.AttachFileContentLocation = getDicValueBykey(i, dic, MMSAttachDataType.FILECONTENTLOCATION);
                    attachData.AttachFilePath = getDicValueBykey(i, dic, MMSAttachDataType.FILEPATH);
                    attachData.AttachFileName = getDicValueBykey(i, dic, MMSAttachDataType.FILENAME);
                    attachData.AttachFileExt = getDicValueBykey(i, dic, MMSAttachDataType.FILEEXT);
                    lists.Add(attachData);
                }

            }
            catch (Exception e)
            {
                // Any failure stops the loop at index i. The entries built before it are still
                // returned, and the index is logged.
                Log(string.Format("index:{0} error:{1}", i, e.Message));
            }

            return lists;
        }

        /// <summary>
        /// Maps each non-empty attachment column to its ';'-split pieces. String.Split keeps empty
        /// pieces, so "a;;b" yields three slots and positions stay aligned across columns.
        /// </summary>
        private Dictionary<MMSAttachDataType, string[]> setDicMMSData(MessageMMSInfoSaveData mData)
        {
            Dictionary<MMSAttachDataType, string[]> dic = new Dictionary<MMSAttachDataType, string[]>();

            if (!string.IsNullOrEmpty(mData.AttachFileType))
            {
                dic.Add(MMSAttachDataType.FILETYPE, mData.AttachFileType.Split(';'));
            }
            if (!string.IsNullOrEmpty(mData.AttachFileContentId))
            {
                dic.Add(MMSAttachDataType.FILECONTENTID, mData.AttachFileContentId.Split(';'));
            }
            if (!string.IsNullOrEmpty(mData.AttachFileContentLocation))
            {
                dic.Add(MMSAttachDataType.FILECONTENTLOCATION, mData.AttachFileContentLocation.Split(';'));
            }
            if (!string.IsNullOrEmpty(mData.AttachFilePathPhone))
            {
                // The per-attachment file path comes from AttachFilePathPhone, not from
                // AttachFilePath.
                dic.Add(MMSAttachDataType.FILEPATH, mData.AttachFilePathPhone.Split(';'));
            }
            if (!string.IsNullOrEmpty(mData.AttachFileName))
            {
                dic.Add(MMSAttachDataType.FILENAME, mData.AttachFileName.Split(';'));
            }
            if (!string.IsNullOrEmpty(mData.AttachFileExt))
            {
                dic.Add(MMSAttachDataType.FILEEXT, mData.AttachFileExt.Split(';'));
            }

            return dic;
        }

        /// <summary>
        /// Returns the piece at index for the given column. It returns an empty string when the
        /// column is missing or has fewer than index+1 pieces; the IndexOutOfRangeException in that
        /// case is caught and logged. For example, "a;b" with index 2 gives "".
        /// </summary>
        private string getDicValueBykey(int index, Dictionary<MMSAttachDataType, string[]> dic, MMSAttachDataType mType)
        {
            try
            {
                if (dic.ContainsKey(mType))
                {
                    return dic[mType][index];
                }
            }
            catch (Exception e)
            {
                Log(string.Format("index:{0} error:{1} type:{2}", index, e.Message, mType.ToString()));
            }

            return string.Empty;
        }

        /// <summary>
        /// Scans the row's properties and returns the first ATTACHMENT_FILE_PATH value, or null
        /// when there is none. Names are compared exactly.
        /// </summary>
        private string GetMMSAttachmentFilePathFromDataItemList(IDataItem item)
        {
            foreach (IProperty prop in item.PropertyList)
            {
                if (prop.Name == "ATTACHMENT_FILE_PATH")
                    return (string)(prop.Value);
            }
            return null;
        }

        /// <summary>
        /// Load callback from the data engine. It reports progress on every call but does further
        /// work only on the final one. With no items or version "3.0", the load completes at once.
        /// Otherwise, the table is read into _mmsList, a device read is started per supported
        /// message, and OnResponseReadInternal completes the load.
        /// </summary>
        protected override void OnResponseLoadInternal(bool isEnd)
        {
            DeviceDataServiceLib.tagACTION_RESPONSE cmdInfo = _deviceDataProvider.LastActionResponse;

            this.NotifyProgressToService();

            if (isEnd)
            {
                if (this.TotalCount > 0)
                {
                    if (_supportMMSVersion == "3.0")
                    {
                        _onResponseLoad(isEnd);
                    }
                    else
                    {
                        // Refills _mmsList and resets _readCount, which the read callbacks below
                        // count against.
                        LoadMMSFromDB();

                        // With nothing to read, the load completes immediately instead of waiting
                        // for read callbacks that would never arrive.
                        if (IsCountOnly == true || _mmsList.Count == 0)
                        {
                            _onResponseLoad(isEnd);
                        }
                        else
                        {
                            foreach (IMessageInfo info in _mmsList)
                            {
                                if (_msgBoxSupport.CheckSupportBox(info.Folder))
                                {
                                    // The record ID is the message ID when the "MMS" table has no
                                    // memory-database support; otherwise it is the SUID converted
                                    // through GetSuidToLuid.
                                    RequestReadToDENG((!GetSupportMemdb("MMS")) ? (uint)info.ID : GetSuidToLuid((uint)info.SUID));
                                }
                                else
                                {
                                    // Messages in unsupported folders are counted as read right
                                    // away, so _readCount can still reach _mmsList.Count.
                                    OnResponseReadInternal(true);
                                }

                            }
                        }
                    }
                }
                else
                {
                    _onResponseLoad(isEnd);
                }
            }
        }

        /// <summary>
        /// True when any message in a supported folder has a non-empty AttachFilePathPhone. It
        /// stops at the first match, and an empty _mmsList gives false.
        /// </summary>
        private bool ExistAttachFile()
        {
            bool bExist = false;

            foreach (IMessageInfo info in _mmsList)
            {
                if (_msgBoxSupport.CheckSupportBox(info.Folder))
                {
                    if (string.IsNullOrEmpty(info.AttachFilePathPhone) == false)
                    {
                        bExist = true;
                        break;
                    }
                }
            }

            return bExist;
        }

        /// <summary>
        /// Rebuilds _mmsList from the "MMS" table. Business mode keeps only Business messages, Home
        /// mode keeps only Home messages, and All keeps every row. A null or empty table leaves the
        /// list empty.
        /// </summary>
        private void LoadMMSFromDB()
        {
            List<IDataItem> messageList = this.GetFieldValuePairListFromTable("MMS", "MMS");

            _mmsList.Clear();
            this._readCount = 0;

            if (messageList != null && messageList.Count > 0)
            {
                MessageMMSInfo info;
                foreach (IDataItem item in messageList)
                {
                    info = new MessageMMSInfo(item);
                    if ((_twoPhoneMode == TwoPhoneModeType.Business && info.Mode == SMSMode.Business) ||
                        (_twoPhoneMode == TwoPhoneModeType.Home && info.Mode == SMSMode.Home) ||
                        _twoPhoneMode == TwoPhoneModeType.All)
                        _mmsList.Add(info);
                }
            }
        }
        /// <summary>
        /// Delegates the SUID-to-LUID conversion to the base class for the "MMS" table.
        /// </summary>
        private uint GetSuidToLuid(uint suid)
        {
            return this.GetSuidToLuid(suid, "MMS");
        }
        private bool GetSupportMemdb(string tableName)
        {
            return this.GetsupportMemdb(tableName);
        }
        /// <summary>
        /// Starts a device read for one record with OnResponseReadInternal as its callback. Returns
        /// false when the provider hands back action ID 0.
        /// </summary>
        private bool RequestReadToDENG(uint recordID)
        {
            ulong actionID = _deviceDataProvider.ReadData(recordID, OnResponseReadInternal);

            return (actionID != 0);
        }

        /// <summary>
        /// Called once per completed read, and also directly for skipped messages. The load
        /// finishes when _readCount reaches _mmsList.Count; for example, with three messages the
        /// third call triggers _onResponseLoad.
        /// </summary>
        private void OnResponseReadInternal(bool isEnd)
        {
            DeviceDataServiceLib.tagACTION_RESPONSE cmdInfo = _deviceDataProvider.LastActionResponse;

            this.NotifyProgressToService();
            this._readCount++;
            if (this._readCount >= _mmsList.Count)
            {
                this._onResponseLoad(isEnd);
            }
        }

        #endregion

        #region Methods of save

        /// <summary>
        /// First step of the session save. It writes every MMSList item into the mirror database
        /// file, renumbers the items, and stores changeLog in ev.Result for RequestSaveToDENG.
        /// Cancellation throws ApplicationException with ev.Cancel set.
        /// </summary>
        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // The handler is bound to the "MMS" table and this store's provider; the finally block
            // closes it.
            MessageDBHandler msgDBHandler = new MessageDBHandler("MMS", this._deviceDataProvider);
            Kies.Interface.Util.LOG_LEVEL level = RegistryManager.GetLogLevel();
            EntrySaveData msg = changeLog as EntrySaveData;

            _curBackgroundWorker = worker;

            try
            {
                // The file name is the connection ID padded to eight digits; for example, ID 123
                // gives "\00000123.dat" under the app data folder.
                string dbName = string.Format(@"\{0:D8}.dat", this._deviceDataProvider.DeviceConnection.DeviceConnectionID);
                string dbPath = PimsEnvironment._appDataPath + dbName;

                msgDBHandler.OpenDB(dbPath);

                int createCount = 0;
                int curItemID = -1;
                List<int> posList = new List<int>();

                foreach (MessageMMSInfoSaveData mmsData in msg.MMSList)
                {
					if (_curBackgroundWorker.CancellationPending)
					{
						throw new ApplicationException("CanceledByUser");
					}
                    // CreateItemToMirrorDB returns a position, or -1, which is skipped. A position
                    // is recorded only when it differs from the previous one, so consecutive
                    // repeats appear once in posList.
                    int pos = msgDBHandler.CreateItemToMirrorDB(mmsData, msg.MMSList.Count, ++createCount);
                    if (pos != -1 && curItemID != pos)
                    {
                        curItemID = pos;
                        posList.Add(curItemID);
                    }
                }
                // ItemIDUpdate reads only posList[0], so posList must have an entry whenever
                // MMSList has items.
                ItemIDUpdate(msg.MMSList, posList);
                // Resets the remaining count to the total before the device save starts; the
                // completion callbacks compare LeftCount against zero.
                _leftCount = _totalCount;
                ev.Result = changeLog;
            }
			catch (ApplicationException)
			{
                // Cancellation is reported to the BackgroundWorker through ev.Cancel and then
                // rethrown to the caller.
                ev.Cancel = true;
                throw;
			}
            finally
            {
                // The database is closed on every path, including cancellation.
                msgDBHandler.CloseDB();
                msgDBHandler = null;
            }

            return true;
        }

        /// <summary>
        /// Gives the items consecutive IDs starting one after the first recorded position. For
        /// example, CurentNumList {41, 57} with three items gives IDs 42, 43 and 44; later list
        /// entries are not read. IDs follow collection order, which MakeChangeLog sets to
        /// CreateDate order.
        /// </summary>
        public void ItemIDUpdate(ObservableCollection<MessageMMSInfoSaveData> Data, List<int> CurentNumList)
        {            
            int ChangedValueFlag = 0;            
            int Count = 0;
            int CurentNum = 0;
            foreach (MessageMMSInfoSaveData mms in Data)
            {
                if (ChangedValueFlag == 0)
                {
                    CurentNum = CurentNumList[Count++];
                    ChangedValueFlag++;
                }                
                mms.ID = CurentNum = CurentNum + 1;
            }
        }

        /// <summary>
        /// Second step of the session save. It reads the items from ev.Result, so SaveDataToDB must
        /// have run with the same ev. It opens a provider session sized to the item count, queues
        /// one device save per item ID and ends the session. The completion callbacks arrive
        /// asynchronously.
        /// </summary>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            this._onResponseSave = onResponseSave;
            _curBackgroundWorker = worker;

            // Uses ev.Result rather than changeLog, because ev.Result holds the list after
            // SaveDataToDB renumbered it.
            EntrySaveData msg = ev.Result as EntrySaveData;

            Log(msg.MMSList.Count.ToString());

            // Both the start and the end of the session report back through OnResponseSessionTask.
            ulong stack = this._deviceDataProvider.StartSession(0x00000000, (uint)msg.MMSList.Count, OnResponseSessionTask);

            int nCount = 0;
            foreach (MessageMMSInfoSaveData msgInfo in msg.MMSList)
            {
				if (_curBackgroundWorker.CancellationPending)
				{
					throw new ApplicationException("CanceledByUser");
				}
                Log("RequestSaveToDENG - nCount: " + (++nCount) + "/ TotalCount: " + msg.MMSList.Count);

                // RecentActionID ends up holding the action ID of the last item queued.
                RecentActionID = this._deviceDataProvider.SaveItemInDevice((uint)msgInfo.ID, OnResponseSaveInternal);
            }

            this._deviceDataProvider.EndSession(stack, OnResponseSessionTask);

            return true;
        }
        /// <summary>
        /// Per-item save callback. It finishes the save only for devices flagged for async OBEX;
        /// for other devices, OnResponseSessionTask does this. In both cases, finishing requires
        /// isEnd and a LeftCount of zero or less.
        /// </summary>
        protected override void OnResponseSaveInternal(bool isEnd)
        {
            this.NotifyProgressToService();

            if (_isSupportAsyncObex)
            {
                Log("OnResponseSaveInternal- isEnd: " + isEnd + ", LeftCount: " + LeftCount);
                if (isEnd && LeftCount <= 0)
                {
                    // Marks the sync as finished on the provider before notifying the caller.
                    this._deviceDataProvider.SetSyncStatusEnd();
                    _onResponseSave(isEnd);
                }
            }
        }

        /// <summary>
        /// Session callback for StartSession and EndSession. It ends the save when the final
        /// response arrives and nothing is left.
        /// </summary>
        protected override void OnResponseSessionTask(bool isEnd) 
        {
            this.NotifyProgressToService();

            Log("OnResponseSessionTask- isEnd: " + isEnd + ", LeftCount: " + LeftCount);
            if (isEnd && LeftCount <= 0)
            {
                this._deviceDataProvider.SetSyncStatusEnd();
                _onResponseSave(isEnd);
            }
		}

        #endregion

        #region MTP transfer

        /// <summary>
        /// Prepares the items for saving: copies MMSList, sorts the copy by CreateDate ascending
        /// and puts the sorted copy back into MMSList. _totalCount becomes the item count.
        /// List.Sort is not stable, so messages with equal dates may change relative order.
        /// </summary>
        internal override object MakeChangeLog(EntrySaveData oldData, EntrySaveData newData)
        {
            List<MessageMMSInfoSaveData> tempmmsList = new List<MessageMMSInfoSaveData>(newData.MMSList);

            tempmmsList.Sort(delegate(MessageMMSInfoSaveData p, MessageMMSInfoSaveData p1)
            {
                return p.CreateDate.CompareTo(p1.CreateDate);
            }
            );
            _totalCount = newData.MMSList.Count;
            ObservableCollection<MessageMMSInfoSaveData> tempobCollec = new ObservableCollection<MessageMMSInfoSaveData>(tempmmsList);
            newData.MMSList = tempobCollec;
            return newData;
        }

        /// <summary>
        /// Deep-copies every item of oldData into a new EntrySaveData through Clone. Both
        /// totalcount and _totalCount are set to 1, whatever the item count.
        /// </summary>
        internal override object MakeMTPData(EntrySaveData oldData, ref int totalcount)
        {
            EntrySaveData ChangedLog = new EntrySaveData();
            foreach (MessageMMSInfoSaveData o in oldData.MMSList)
            {
                ChangedLog.MMSList.Add(o.Clone() as MessageMMSInfoSaveData);
            }
            totalcount = _totalCount = 1;
            return ChangedLog;
        }

        /// <summary>
        /// Sorts by CreateDate the same way as MakeChangeLog, but sets _totalCount to 1 instead of
        /// the item count.
        /// </summary>
        internal override object MakeImportMTPData(EntrySaveData oldData, EntrySaveData newData)
        {
            List<MessageMMSInfoSaveData> tempmmsList = new List<MessageMMSInfoSaveData>(newData.MMSList);

            tempmmsList.Sort(delegate(MessageMMSInfoSaveData p, MessageMMSInfoSaveData p1)
            {
                return p.CreateDate.CompareTo(p1.CreateDate);
            }
            );
            _totalCount = 1;
            ObservableCollection<MessageMMSInfoSaveData> tempobCollec = new ObservableCollection<MessageMMSInfoSaveData>(tempmmsList);
            newData.MMSList = tempobCollec;
            return newData;
        }

        /// <summary>
        /// MTP bulk save. It first opens the MTP transfer session, then writes all items into the
        /// mirror database, then asks the provider to build the batch from the first new position.
        /// The temp file upload and the end call happen later, in OnResponseSaveInternalForMTP. An
        /// empty list returns false without touching the device.
        /// </summary>
        public override bool SaveDataByMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev,
            ActionResultHandler onResponseSave, NotifyProgressHandler onNotifyProgress)
        {
            this._onResponseSave = onResponseSave;
            this._onNotifyProgress = onNotifyProgress;
            // Reset so that the file upload in OnResponseSaveInternalForMTP runs only once per
            // save.
            _iscalledEndMTPTransfer = false;
            _curBackgroundWorker = worker;
            // Starts the remaining count from _totalCount, which the preceding Make method set.
            _leftCount = _totalCount;
            ImportMTPTransfer = false;

            EntrySaveData msg = changeLog as EntrySaveData;
            if (msg.MMSList.Count == 0)
            {
                return false;
            }

            try
            {
                Log("MMSDeviceDataStore::SaveDataByMTP(+)");

                if (msg.MMSList.Count > 0)
                {
                    //Session Open. MTPInfo Init

                    Log("AddedMMS.Count: " + msg.MMSList.Count.ToString());
                    AddItemsSessionStartForMTP(OnResponseSaveInternalForMTPStart, msg.MMSList.Count);

                    List<int> posList = new List<int>();
                    Log("MTP MMS write at DB(+)");
                    // A failed database write becomes an error unless the worker is cancelling. In
                    // that case, the check just below reports a cancellation instead.
                    if (!this.SaveItemsToDB(msg.MMSList, posList) && !(worker != null && worker.CancellationPending))     //save mtp
                    {
                        throw new InvalidOperationException("Message mirror database write failed");
                    }
                    Log("MTP MMS write at DB(-)");

                    Log("MTP MMS Action Transfer(+)");
					if (worker != null && worker.CancellationPending)
					{
						throw new ApplicationException("CanceledByUser");
					}
                    // The batch starts one after the first recorded position, which matches the
                    // first ID that ItemIDUpdate assigned; for example, position 41 gives start
                    // index 42.
                    AddMMSItemBatchForMTP(posList[0] + 1, msg.MMSList.Count, OnResponseSaveInternalForMTP);
                    Log("MTP MMS Action Transfer(-)");
                }

                Log("MMSDeviceDataStore::SaveDataByMTP(-)");
            }
			catch (ApplicationException e)
			{
                Log(e.ToString());
                ev.Cancel = true;
                throw e;
			}
            catch (Exception e)
            {
                Log(e.ToString());
                throw;
            }

            return true;
        }

        /// <summary>
        /// Import variant of SaveDataByMTP. It follows the same order of steps, but uses the import
        /// session and batch calls and sets ImportMTPTransfer, so the later upload packs
        /// MMSImport.bin into MMSImport.bk.
        /// </summary>
        public override bool SaveDataByImportMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev,
            ActionResultHandler onResponseSave, NotifyProgressHandler onNotifyProgress)
        {
            this._onResponseSave = onResponseSave;
            this._onNotifyProgress = onNotifyProgress;
            _iscalledEndMTPTransfer = false;
            _curBackgroundWorker = worker;
            _leftCount = _totalCount;
            ImportMTPTransfer = true;

            EntrySaveData msg = changeLog as EntrySaveData;
            if (msg.MMSList.Count == 0)
            {
                return false;
            }

            try
            {
                Log("MMSDeviceDataStore::SaveDataByMTP(+)");

                if (msg.MMSList.Count > 0)
                {
                    //Session Open. MTPInfo Init

                    Log("AddedMMS.Count: " + msg.MMSList.Count.ToString());
                    AddItemsSessionStartForImportMTP(OnResponseSaveInternalForMTPStart, msg.MMSList.Count);

                    List<int> posList = new List<int>();
                    Log("MTP MMS write at DB(+)");
                    if (!this.SaveItemsToDB(msg.MMSList, posList) && !(worker != null && worker.CancellationPending))     //save mtp
                    {
                        throw new InvalidOperationException("Message mirror database write failed");
                    }
                    Log("MTP MMS write at DB(-)");

                    Log("MTP MMS Action Transfer(+)");
					if (worker != null && worker.CancellationPending)
					{
						throw new ApplicationException("CanceledByUser");
					}
                    // The start index is 0 when no position was recorded; otherwise it is one past
                    // the first position.
                    int addindex = 0;
                    if (posList.Count == 0)
                        addindex = 0;
                    else
                        addindex = posList[0] + 1;
                    // Passes zero update items and an empty update list, so the batch carries only
                    // additions.
                    AddMMSImportitemBatchForMTP(addindex, msg.MMSList.Count, 0, "", OnResponseSaveInternalForMTP);
                    Log("MTP MMS Action Transfer(-)");
                }

                Log("MMSDeviceDataStore::SaveDataByMTP(-)");
            }
			catch (ApplicationException e)
			{
                Log(e.ToString());
                ev.Cancel = true;
                throw e;
			}
			catch (Exception e)
			{
                Log(e.ToString());
                throw;
			}

            return true;
        }
        /// <summary>
        /// Throws ApplicationException when cancelling; otherwise opens the MTP transfer for count
        /// MMS items. The provider result is kept in bu, and the method returns true either way.
        /// </summary>
        bool AddItemsSessionStartForMTP(ActionResultHandler dengResultHandler, int count)
        {
			if (_curBackgroundWorker.CancellationPending)
			{
				throw new ApplicationException("CanceledByUser");
			}
            bu = _deviceDataProvider.SetMTPTransfer(DataType.DATA_TYPE_MMS, dengResultHandler, (uint)count);
            return true;
        }

        /// <summary>
        /// Import counterpart of AddItemsSessionStartForMTP, with the same cancellation check and
        /// the same result handling.
        /// </summary>
        bool AddItemsSessionStartForImportMTP(ActionResultHandler dengResultHandler, int count)
        {
			if (_curBackgroundWorker.CancellationPending)
			{
				throw new ApplicationException("CanceledByUser");
			}
            bu = _deviceDataProvider.SetImportMTPTransfer(DataType.DATA_TYPE_MMS, dengResultHandler, (uint)count);
            return true;
        }

        /// <summary>
        /// Asks the provider to store itemcount MMS items from startIndex as one MTP batch, with
        /// dengResultHandler as the callback. Always returns true.
        /// </summary>
        bool AddMMSItemBatchForMTP(int startIndex, int itemcount, ActionResultHandler dengResultHandler)
        {
            Log("AddMMSItemBatchForMTP (+) ");

            _deviceDataProvider.SaveBatchItemInDeviceByMTP(startIndex, itemcount, DataType.DATA_TYPE_MMS, dengResultHandler);

            Log("AddMMSItemBatchForMTP (-) ");
            return true;
        }

        /// <summary>
        /// Import counterpart of AddMMSItemBatchForMTP. It also passes the count and list of
        /// updated items; always returns true.
        /// </summary>
        bool AddMMSImportitemBatchForMTP(int startIndex, int itemcount, int updataitecount, string updatelist, ActionResultHandler dengResultHandler)
        {
            _deviceDataProvider.SaveBatchItemInDeviceByImportMTP(startIndex, itemcount, updataitecount, updatelist, DataType.DATA_TYPE_MMS, dengResultHandler);
            return true;
        }

        /// <summary>
        /// Callback for the MTP session start. It only reports progress and logs.
        /// </summary>
        protected void OnResponseSaveInternalForMTPStart(bool isEnd)
        {
            this.NotifyProgressToService();
            Log("MMSDeviceDataStore::OnResponseSaveInternalForMTPTransfer()");
        }

        /// <summary>
        /// Batch callback. On the final response with nothing left, and only once per save, it
        /// uploads the temp file: MMSImport.bin for import, MMSBulk.bin otherwise. A non-empty
        /// ASYNC_OBEX_SUPPORT profile value sends the file to that folder, deleting an existing
        /// copy first; otherwise it goes to \DCIM\Camera. MTPTransferCallback continues from there.
        /// </summary>
        protected override void OnResponseSaveInternalForMTP(bool isEnd)
        {
            this.NotifyProgressToService();
            Log("MMSDeviceDataStore::OnResponseSaveInternalForMTP - isEnd: " + isEnd + ", LeftCount: " + LeftCount);

            // A LeftCount of -1 is handled as the final response, even when isEnd is false.
            if (LeftCount == -1)
            {
                isEnd = true;
            }

            if (isEnd && LeftCount <= 0 && _iscalledEndMTPTransfer == false)
            {
				string savePath;
                if (ImportMTPTransfer == true)
                {
                    savePath = PimsTempFileFolder + @"\MMSImport.bin";
                }
                else
                {
                    savePath = PimsTempFileFolder + @"\MMSBulk.bin";
                }

                bool useAsyncObex = false;
                // When the temp file does not exist, nothing is uploaded and no end-of-transfer
                // call follows.
                if (File.Exists(savePath))
                {
                    DataFieldInfo fieldInfo = _deviceProfile.GetFieldInfo((int)DataFieldType.ASYNC_OBEX_SUPPORT);
					string AsyncObexFilePath = "";

                    if (fieldInfo == null)
                    {
                        useAsyncObex = false;
                    }
					else
					{
						if (string.IsNullOrEmpty(fieldInfo.value))
						{
							useAsyncObex = false;
						}
						else
						{
							useAsyncObex = true;
							AsyncObexFilePath = fieldInfo.value;
						}
						// Recorded so that OnResponseSaveInternal knows whether to finish saves
						// itself. It is left unchanged when the profile has no such field.
						_isSupportAsyncObex = useAsyncObex;
					}

                    Log("[AsncObex support] = " + useAsyncObex);

					if (useAsyncObex)
					{
                        if (AsyncObexFilePath == null)
						{
							Log("[AsncObex support AsyncObexFilePath] = null");
							return;
						}

						Log("[AsncObex support AsyncObexFilePath](+) = " + AsyncObexFilePath);

						// The profile value may carry an "internal:" prefix, which is stripped to
						// get the device folder.
						string path = AsyncObexFilePath.Replace("internal:", "");

						string existFile;
                        if (ImportMTPTransfer == false)
						{
							existFile = DeviceHelper.IsExistFileInDevice(GetDeviceConnection(_deviceDataProvider.DeviceConnection), path, "MMSBulk.bin", false, false);
						}
                        else
						{
                            // For import, a manifest built with the current session key is
                            // written, and MMSImport.bin is packed into MMSImport.bk; the .bk file
                            // is what gets uploaded.
                            string sessionkey = DeviceHelper.Device.GetCurrentSessionKeyFunc();
                            DeviceHelper.MakeImportManifestfile(PimsTempFileFolder, "MMSImport.bin", "MMSImport", sessionkey);
                            DeviceHelper.MakeImportZIPfile(PimsTempFileFolder, "MMSImport.bin", "MMSImport", "MMSImport.bk");

							existFile = DeviceHelper.IsExistFileInDevice(GetDeviceConnection(_deviceDataProvider.DeviceConnection), path, "MMSImport.bk", false, false);
                            savePath = PimsTempFileFolder + @"\MMSImport.bk";
						}
						Log("[AsncObex support AsyncObexFilePath](-) = " + AsyncObexFilePath);

						// If the file is already on the device, it is deleted first.
						// OnMTPFileDeleteCallback then uploads the new file, so this branch
						// returns without setting _iscalledEndMTPTransfer.
						if (!string.IsNullOrEmpty(existFile))
						{
							Log("[AsncObex support] Existed File Delete");
							if (ImportMTPTransfer == false)
							{
								DeviceHelper.Delete(GetDeviceConnection(_deviceDataProvider.DeviceConnection), path + "\\MMSBulk.bin", null, OnMTPFileDeleteCallback);
								return;
							}
							DeviceHelper.Delete(GetDeviceConnection(_deviceDataProvider.DeviceConnection), path + "\\MMSImport.bk", null, OnMTPFileDeleteCallback);
							return;
						}

						Log("[AsncObex support] File Transfer");
						DeviceHelper.TransferToDevice(GetDeviceConnection(_deviceDataProvider.DeviceConnection), new string[] { savePath }, path, string.Empty, MTPTransferCallback, Kies.Interface.Device.TransferDeviceSyncFlag.PC_TO_DEVICE_SYNCML);
                        // Set once the upload has started, so later final responses do not upload
                        // again.
                        _iscalledEndMTPTransfer = true;
						return;
					}
					else
					{
						Log("[AsncObex support] = NOT Profile");

                        // Destination folder used when the profile gives no async OBEX path.
                        string path = @"\DCIM\Camera";
						Log("[AsncObex support AsyncObexFilePath] = " + AsyncObexFilePath);
						DeviceHelper.TransferToDevice(GetDeviceConnection(_deviceDataProvider.DeviceConnection), new string[] { savePath }, path, string.Empty, MTPTransferCallback, Kies.Interface.Device.TransferDeviceSyncFlag.PC_TO_DEVICE_SYNCML);
                        _iscalledEndMTPTransfer = true;
					}
                } 
                else
                {
					Log("[AsncObex support xxxxxxxxxxxxxxxxxx] = " + useAsyncObex);
                }
            }
        }

        /// <summary>
        /// Upload callback. On failure it returns false and no end call is made. On success it ends
        /// the import or bulk MTP transfer with OnResponseSaveFileTransfer as the handler. Any
        /// other status returns true with no action.
        /// </summary>
        override protected bool MTPTransferCallback(CallbackInfo info)
        {
            if (info.Status == CallStatus.Failed)
            {
                Log("[AsncObex support AsyncObexFilePath Transfer Status] = fail || cancel");
                return false;
            }
            else if (info.Status == CallStatus.Success)
            {
                if (ImportMTPTransfer == true)
                {
                    this.EndImportMTPTransfer(OnResponseSaveFileTransfer);
                }
                else
                {
                    this.EndMTPTransfer(OnResponseSaveFileTransfer);
                }
            }
            return true;
        }

        /// <summary>
        /// Runs after the old device file has been deleted. On success it rebuilds the folder from
        /// the profile field and uploads the import .bk or bulk .bin file; MTPTransferCallback then
        /// finishes as usual. This path relies on the ASYNC_OBEX_SUPPORT field still being present.
        /// </summary>
        override protected bool OnMTPFileDeleteCallback(CallbackInfo info)
        {
            Log("OnMTPFileDeleteCallback(+)");
            if (info.Status == CallStatus.Failed)
            {
                Log("[AsncObex support AsyncObexFilePath Transfer Status] = fail || cancel");
                Log("OnMTPFileDeleteCallback(-)");
                return false;
            }
            else if (info.Status == CallStatus.Success)
            {
                DataFieldInfo fieldInfo = _deviceProfile.GetFieldInfo((int)DataFieldType.ASYNC_OBEX_SUPPORT);
                string path = fieldInfo.value;

                path = path.Replace("internal:", "");

                string savePath;
                if (ImportMTPTransfer == true)
                {
                    savePath = PimsTempFileFolder + @"\MMSImport.bk";
                }
                else
                {
                    savePath = PimsTempFileFolder + @"\MMSBulk.bin";
                }

                Log("[AsncObex support][OnMTPFileDeleteCallback] File Transfer");
                DeviceHelper.TransferToDevice(GetDeviceConnection(_deviceDataProvider.DeviceConnection), new string[] { savePath }, path, string.Empty, MTPTransferCallback, Kies.Interface.Device.TransferDeviceSyncFlag.PC_TO_DEVICE_SYNCML);
                _iscalledEndMTPTransfer = true;
            }
            Log("OnMTPFileDeleteCallback(-)");
            return true;
        }
        /// <summary>
        /// Throws ApplicationException when cancelling; otherwise ends the bulk MTP transfer for
        /// _totalCount items, the value set by the Make method used before the save. The provider
        /// result goes into bu.
        /// </summary>
        bool EndMTPTransfer(ActionResultHandler dengResultHandler)
        {
			if (_curBackgroundWorker.CancellationPending)
			{
				throw new ApplicationException("CanceledByUser");
			}
            bu = _deviceDataProvider.SetMTPTransferEnd(DataType.DATA_TYPE_MMS, dengResultHandler, (uint)_totalCount);
            return true;
        }

        /// <summary>
        /// Import counterpart of EndMTPTransfer, with the same cancellation check.
        /// </summary>
        bool EndImportMTPTransfer(ActionResultHandler dengResultHandler)
        {
			if (_curBackgroundWorker.CancellationPending)
			{
				throw new ApplicationException("CanceledByUser");
			}
            // Passes the reboot-after-restore setting to the provider before the import end call,
            // so the end call can see it.
            _deviceDataProvider._isRebootAfterRestore = _isRebootAfterRestore;
            bu = _deviceDataProvider.SetImportMTPTransferEnd(DataType.DATA_TYPE_MMS, dengResultHandler, (uint)_totalCount);
            return true;
        }

        /// <summary>
        /// Writes every item into the mirror database and renumbers them, adding each new position
        /// to list. On any exception, including cancellation, it logs and returns false; callers
        /// then check the worker to tell cancellation from failure. The database is closed in every
        /// case.
        /// </summary>
        bool SaveItemsToDB(ObservableCollection<MessageMMSInfoSaveData> modifyData, List<int> list)
        {
            MessageDBHandler msgDBHandler = new MessageDBHandler("MMS", this._deviceDataProvider);

            try
            {
                String dbName = String.Format(@"\{0:D8}.dat", this._deviceDataProvider.DeviceConnection.DeviceConnectionID);
                String dbPath = PimsEnvironment._appDataPath + dbName;

                msgDBHandler.OpenDB(dbPath);
                int createCount = 0;
                int curItemID = -1;
                foreach (MessageMMSInfoSaveData mmsData in modifyData)
                {
					if (_curBackgroundWorker.CancellationPending)
					{
						throw new ApplicationException("CanceledByUser");
					}
                    // Positions of -1 and consecutive repeats are not added to list, just as in
                    // SaveDataToDB.
                    int pos = msgDBHandler.CreateItemToMirrorDB(mmsData, modifyData.Count, ++createCount);

                    if (pos != -1 && curItemID != pos)
                    {
                        curItemID = pos;
                        list.Add(curItemID);
                    }
                }
                ItemIDUpdate(modifyData, list);
            }
            catch (Exception ex)
            {
                Log(ex.ToString()); 
                return false;
            }
            finally
            {
                msgDBHandler.CloseDB();
                msgDBHandler = null;
            }

            return true;
        }

        #endregion
        
    }
}
