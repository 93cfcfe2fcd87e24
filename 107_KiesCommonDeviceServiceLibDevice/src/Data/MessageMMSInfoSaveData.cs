/*
 * Holds the flat, XML-serializable snapshot of one MMS message: header fields, status codes,
 * attachment descriptors and raw PDU bytes are public fields. The message text is kept as base64
 * of its UTF-8 bytes in EncodedContent and exposed as a MessageItem through the Content property.
 * Construction runs InitSaveData, whose defaults for the status fields depend on the MMS version
 * string passed in. MMSStoreItem is an empty subclass, and MMSAttachData describes one attachment
 * in the AttachData list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    public class MessageMMSInfoSaveData : ICloneable
    {

        public int ID;
        public int DeviceID;
        public string DeviceName;
        public int SUID;
        public SMSMode Mode;
        public FolderType Folder;
        public FolderType OriginalFolder;
        public int MyFolder;
        public AttributeType Attribute;
        public DateTime CreateDate;
        public DateTime ReserveDate;
        public string Sender;
        public List<string> Receivers;
        public string Send_State;

        /// <summary>
        /// Not serialized itself; XmlSerializer writes EncodedContent instead, and this property
        /// converts on every access. The getter builds a new MessageItem on each call, so editing
        /// the returned item changes nothing here until it is assigned back through the setter.
        /// </summary>
        [XmlIgnore]
        public MessageItem Content
        {
            get
            {
                UTF8Encoding MyCoder = new UTF8Encoding();
                MessageItem Content = new MessageItem();
                // A null EncodedContent and an empty one both give empty text, since an empty
                // base64 string decodes to zero bytes. Example: "SGk=" decodes to the bytes 0x48
                // 0x69 and so to the text "Hi".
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
                // Only the first page's text is stored; further pages and any media on them are
                // dropped. A MessageItem with a null or empty page list stores an empty string.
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

        public MessageState MsgState { get; set; }
        public string MyFolder_Path;
        public string MessageID;
        public string Transaction_ID;
        public string Subject;
        public List<string> CC;
        public List<string> BCC;
        public double TimeStamp;
        public int TotalSize;
        public int BodySize;
        public int ReadStatus;
        public int ReadReport;
        public int DeliveryReport;
        public MMSMessageClass MessageClass;
        public int Completed;
        public MMSPriority Priority;
        public int Visibility;
        public int MM_status;
        public DRMType DRM;
        public bool MsgFlagAttachment;
        public bool MsgFlagNoti;
        public bool MsgFlagLock;
        public bool MsgFlagTemplateMSGLock;
        public string EncodedContent;
        public byte[] PDUdata;

        #region OEM를 통한 자료구조
        public string AttachFilePathPhone;
        public int PhoneType;
        public int Sent;
        public int Storage;
        public string AttachFileContentDisposition;
        public string AttachFileCtStart;
        public string AttachFileCtType;
        public int AttachFileDelimiter;
        public string AttachFileFilename;
        public string ContentClass;
        public string ContentLocation;
        public string ContentType;
        public int Expiry;
        public int Locked;
        public int MMSMessageType;
        public string ReportAllowed;
        public int ResponseStatus;
        public string ResponseText;
        public int RetrieveStatus;
        public string RetrieveText;
        public int Seen;
        public int ThreadId;
        public int ReserveTimestamp;
        public int AttachFileCount;
        public int Timezon;
        public List<MMSAttachData> AttachData;
        public int ReadStatusOctet;
        public int MessageType;
        public int MmFlag;
        public string AttachFileType;
        public string AttachFileContentId;
        public string AttachFileContentLocation;
        public string AttachFilePath;
        public string AttachFileName;
        public string AttachFileExt;
        public string MMSBody;
        public string AttachFileSmil;
        #region 모바일에 존재하는 파일
        public string AttachFileLocalPath;
        #endregion
        #endregion

        /// <summary>
        /// Set only by the version-taking constructor. Being private, it is not written by
        /// XmlSerializer, and the parameterless constructor leaves it empty, so such instances get
        /// the non-3.0 defaults.
        /// </summary>
        private string strSupportMMSVersion = string.Empty;
        public MessageMMSInfoSaveData(string supportMMSVersion)
        {
            strSupportMMSVersion = supportMMSVersion;
            InitSaveData();
        }

        public MessageMMSInfoSaveData()
        {
            InitSaveData();
        }

        /// <summary>
        /// Shallow copy: the clone shares the Receivers, CC, BCC and AttachData lists and the
        /// PDUdata array with the original, so changing their contents affects both.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();

        }

        /// <summary>
        /// Resets header, size and attachment fields to empty strings, zero or -1. Fields it does
        /// not assign, such as DeviceID, Receivers, CC, BCC, AttachData, EncodedContent and
        /// PDUdata, keep whatever value they had, which on a new instance is the type default.
        /// </summary>
        public void InitSaveData()
        {
            MessageID = string.Empty;
            Folder = FolderType.NONE;
            Transaction_ID = string.Empty;
            Subject = string.Empty;
            Sender = string.Empty;
            TimeStamp = 0;
            TotalSize = 0;
            BodySize = 0;
            // Exact string match: only "3.0" selects the -1 and NULL markers for the status
            // fields; any other value, including the empty default, selects 0, NOTSET and NODRM.
            if (strSupportMMSVersion == "3.0")
            {
                ReadStatus = -1;
                ReadReport = -1;
                DeliveryReport = -1;
                MessageClass = MMSMessageClass.NULL;
                Completed = -1;
                Priority = MMSPriority.NULL;
                Visibility = -1;
                MM_status = -1;
                DRM = DRMType.NULL;
                MmFlag = -1;
            }
            else
            {
                ReadStatus = 0;
                ReadReport = 0;
                DeliveryReport = 0;
                MessageClass = MMSMessageClass.NOTSET;
                Completed = 0;
                Priority = MMSPriority.NOTSET;
                Visibility = 0;
                MM_status = 0;
                DRM = DRMType.NODRM;
                MmFlag = 0;
            }
            AttachFilePath = string.Empty;
            OriginalFolder = FolderType.NONE;
            AttachFilePathPhone = string.Empty;
            AttachFileType = string.Empty;
            AttachFileExt = string.Empty;
            PhoneType = -1;
            MMSBody = string.Empty;
            Sent = -1;
            Storage = -1;
            ReserveTimestamp = 0;
            AttachFileContentDisposition = string.Empty;
            AttachFileContentId = string.Empty;
            AttachFileContentLocation = string.Empty;
            AttachFileCount = 0;
            AttachFileCtStart = string.Empty;
            AttachFileCtType = string.Empty;
            AttachFileFilename = string.Empty;
            AttachFileName = string.Empty;
            AttachFileSmil = string.Empty;
            ContentClass = string.Empty;
            ContentLocation = string.Empty;
            ContentType = string.Empty;
            Expiry = -1;
            Locked = -1;
            MessageType = 0;
            ReadStatusOctet = -1;
            ReportAllowed = string.Empty;
            ResponseStatus = 0;
            ResponseText = string.Empty;
            RetrieveStatus = 0;
            RetrieveText = string.Empty;
            Seen = -1;
            ThreadId = 0;
            ID = -1;
        }
    }

    /// <summary>
    /// Adds no members. Its implicit parameterless constructor calls the base parameterless one, so
    /// new instances always take the non-3.0 defaults.
    /// </summary>
    public class MMSStoreItem : MessageMMSInfoSaveData
    {

    }

    /// <summary>
    /// Describes one attachment held in a message's AttachData list; every field is a string,
    /// including FileBuffer, and none is initialized.
    /// </summary>
    [Serializable]
    public class MMSAttachData
    {
        public string AttachFileType;
        public string AttachFileContentId;
        public string AttachFileContentLocation;
        public string AttachFilePath;
        public string AttachFileName;
        public string AttachFileExt;
        public string LocalFilePath;
        public string FileBuffer;
    }
}
