/*
 * Loads and saves a message backup for one file path on a background thread, reporting progress
 * through the inherited State property. RequestLoadData and RequestSaveData refuse to run while a
 * load or save is in progress, reset the shared auto-reset event, start a worker thread and then
 * set State. The worker waits on that event for at most ten seconds if it runs before State
 * changes. Loading picks a reader by extension: "nef" goes through MessageDBHandler, "smf" is
 * parsed as fixed-size binary records, and anything else is read as an encrypted, XML-serialized
 * EntrySaveData checked against InputPassword. Saving serializes _loadData to XML and writes it
 * encrypted; the loaded or saved data stays in _loadData for GetItems.
 */
using System;
using System.IO;
using System.Data;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

using System.Diagnostics;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Data;

using CalleVex.Common.Util;

using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    internal class MessageLocalService : PimsLocalServiceBase
    {
        #region ------ SMF DB Field Length ------
        //smfFileHeader 의 구조체 SMS 부분에 한해서만 사용

        private const int SMS_LENGTHOFENTRYNAME = 32;
        /// <summary>
        /// Same width as the 16-byte sPhoneNumber array in smf_sms_fileHdr.
        /// </summary>
        private const int SMS_LENGTHOFPHONENUMBER = 16;
        /// <summary>
        /// Same width as the 32-byte sPhoneModel array in smf_sms_fileHdr.
        /// </summary>
        private const int SMS_LENGTHOFPHONEMODEL = 32;
        /// <summary>
        /// Same width as the 32-byte sRecordName array in smf_sms_contentsHdr.
        /// </summary>
        private const int SMS_LENGTHOFRECORDNAME = 32;

        private const int SMS_DUMMYSIZE = 52 + 4;
        /// <summary>
        /// Subtracted from the combined header size when nVersion is not 20080617. With
        /// Marshal.SizeOf giving 120 + 168 = 288 bytes for the two headers, records then start at
        /// byte 232 instead of 288.
        /// </summary>
        private const int SMS_VERSION_DIFF = 56;

        /// <summary>
        /// Same width as the 2048-byte sSmsConMsg array in smf_sms_itemInfo.
        /// </summary>
        private const int LENGTHOFSMSCONTENTS = 2048;

        #endregion

        /// <summary>
        /// Holds the result of the last successful load, or the object handed to RequestSaveData.
        /// After a failed nef or smf load it is null.
        /// </summary>
        private EntrySaveData _loadData; // saved data when saving a file
        /// <summary>
        /// Written as the version into the header of every file that SaveFileThread produces.
        /// </summary>
        private readonly string _currentDBVersion = "0.95";
        /// <summary>
        /// Passed as the third HeaderData argument on every save, next to the version and the
        /// password.
        /// </summary>
        private readonly string _superKey = "SUPER_KEY_PLACEHOLDER";
        /// <summary>
        /// Only its password is used here. It is set in the constructor and again after a
        /// password-protected load succeeds. Saving builds its own HeaderData.
        /// </summary>
        private HeaderData _header = new HeaderData();

        /// <summary>
        /// The password goes to InputPassword, which loading compares with the file header and
        /// saving writes into the new header.
        /// </summary>
        public MessageLocalService(string filePath, OnStateChanged stateChanged, string password)
            : base(filePath, null, stateChanged)
        {
            this._header.password = password;
            InputPassword = password;
        }

        public override object GetItems()
        {
            // Returned untyped; callers cast it to EntrySaveData. It is null until a load or save
            // request has set it.
            return _loadData;
        }

        // extract a message data from a file
        public override void RequestLoadData()
        {
            // A second request while a load or save is running is reported through Trace.Assert
            // and ignored, and no thread is started.
            if (this.State == ServiceState.SS_LOADDATA || this.State == ServiceState.SS_SAVEDATA)
            {
                Trace.Assert(false, "Exceptional case");
                return;
            }

            System.Threading.Thread thread = new System.Threading.Thread(LoadFileThread);
            // A background thread does not keep the process alive if the application exits while a
            // file is being read.
            thread.IsBackground = true;

            // The event is reset before the thread starts so that an earlier signal cannot end the
            // worker's wait early.
            this._autoResetEvent.Reset();
            thread.Start();

            // State is set after Start, so the worker may run first; LoadFileThread waits on the
            // event for that case.
            State = ServiceState.SS_LOADDATA;
        }

        // save a message data to a file
        public override SaveFailReason RequestSaveData(object obj)
        {
            if (this.State == ServiceState.SS_LOADDATA || this.State == ServiceState.SS_SAVEDATA)
            {
                Trace.Assert(false, "Exceptional case");
                // A busy service reports NoInitialData rather than a separate busy reason.
                return SaveFailReason.NoInitialData;
            }

            // The 'as' cast turns any argument that is not an EntrySaveData into null.
            // SaveFileThread then writes nothing and still ends in SS_WRITE_SUCCESS.
            _loadData = obj as EntrySaveData;

            System.Threading.Thread thread = new System.Threading.Thread(SaveFileThread);
            thread.IsBackground = true;
            this._autoResetEvent.Reset();
            thread.Start();

            State = ServiceState.SS_SAVEDATA;

            if (State == ServiceState.Failed)
            {
                return SaveFailReason.FailToAccessDevice;
            }

            // Success only means the save thread was started. The outcome comes later as State
            // SS_WRITE_SUCCESS or Failed.
            return SaveFailReason.Success;
        }

        /// <summary>
        /// Load a message backup file according to its extension.
        /// </summary>
        private void LoadFileThread()
        {
            // If the request method has not yet set SS_LOADDATA, the worker waits up to ten
            // seconds on the event before reading.
            if (State != ServiceState.SS_LOADDATA)
            {
                this._autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
            }

            // The extension is everything after the last dot. "Backup.NEF" gives "NEF", which
            // lowercases to "nef". "C:\my.dir\file" gives "dir\file", and a path with no dot skips
            // both checks; either way the XML reader is used.
            int nPos = this._filePath.LastIndexOf(".");
            if (nPos != -1)
            {
                string strExtension = this._filePath.Substring(nPos + 1);
                if (strExtension.ToLower() == "nef")
                {
                    this._loadData = LoadNefFileFormat();
                    if (this._loadData == null)
                    {
                        _eventArgs = new ServiceEventArgs() { err = SerivceErrorReason.ReadError };
                        State = ServiceState.Failed;
                        return;
                    }

                    // Data read from nef or smf files is always marked as not sendable.
                    this._loadData.IsSupportSend = false;

                    State = ServiceState.SS_SUCCESS;
                    return;
                }
                if (strExtension.ToLower() == "smf")
                {
                    this._loadData = LoadSmfFileFormat();
                    if (this._loadData == null)
                    {
                        _eventArgs = new ServiceEventArgs() { err = SerivceErrorReason.ReadError };
                        State = ServiceState.Failed;
                        return;
                    }

                    this._loadData.IsSupportSend = false;

                    State = ServiceState.SS_SUCCESS;
                    return;
                }
            }

            // LoadMSFileFormat sets State and _loadData itself, so its return value is not needed
            // here.
            this.LoadMSFileFormat();
        }

        // save a message data to a file normally
        private void SaveFileThread()
        {


            // Same wait as in LoadFileThread, for when this thread runs before RequestSaveData
            // sets SS_SAVEDATA.
            if (this.State != ServiceState.SS_SAVEDATA)
            {
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
            }

            // Starts as true, so a null _loadData reaches SS_WRITE_SUCCESS without touching the
            // file.
            bool ret = true;
            if (this._loadData != null)
            {
                try
                {
                    // The whole EntrySaveData is serialized into memory first; StreamCrypto then
                    // writes the header and this stream to _filePath.
                    MemoryStream ms = new MemoryStream();
                    XmlSerializer xmlFormat = new XmlSerializer(typeof(EntrySaveData));
                    xmlFormat.Serialize(ms, this._loadData);

                    StreamCrypto crypto = new StreamCrypto(this._filePath);
                    // The header carries _currentDBVersion, the current InputPassword and
                    // _superKey. After any load, InputPassword is null unless it has been set
                    // again.
                    HeaderData header = new HeaderData(this._currentDBVersion, this.InputPassword, this._superKey, null);
                    ret = crypto.SaveToFileStream(header, ms);
                    crypto.Close();
                    ms.Close();
                }
                catch (Exception)
                {
                    // Any exception from serialization or writing is reported only as Failed.
                    ret = false;
                }
            }

            if (ret)
                State = ServiceState.SS_WRITE_SUCCESS;
            else
                State = ServiceState.Failed;

        }

        private EntrySaveData LoadMSFileFormat()
        {
            StreamCrypto sc = null;
            EntrySaveData loadData = null;

            try
            {
                sc = new StreamCrypto(_filePath);
                // Initialize must run before GetHeaderData so that the file header has been read.
                sc.Initialize();
                HeaderData hdrData = sc.GetHeaderData();
                // The password check applies only when the header holds a non-empty password.
                // Otherwise the body is deserialized directly in the else branch.
                if (hdrData != null && hdrData.password != null && hdrData.password.Length > 0)
                {
                    // The comparison is an exact, case-sensitive string match. A null
                    // InputPassword always fails against a protected file.
                    if (InputPassword == null || InputPassword != hdrData.password)
                    {
                        this._eventArgs = new ServiceEventArgs
                                              {
                                                  Password = hdrData.password
                                              };
                        // On a wrong password the stored header password is put into _eventArgs.
                        // loadData stays null and _loadData keeps its previous value.
                        State = ServiceState.SS_PASSWORD_FAIL;
                    }
                    else
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(EntrySaveData));
                        loadData = (EntrySaveData)serializer.Deserialize(sc.LoadStream());
                        if (loadData != null)
                        {
                            // Under region "KR", data that has any MMS list is marked as not
                            // sendable.
                            if (RegistryManager.Region == "KR")
                            {
                                if (loadData.MMSList != null)
                                {
                                    loadData.IsSupportSend = false;
                                }
                            }
                        }
                        this._loadData = loadData;
                        State = ServiceState.SS_SUCCESS;
                        // Keeps the accepted password in _header after a successful protected
                        // load.
                        _header.password = InputPassword;
                    }
                }
                else
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(EntrySaveData));
                    loadData = (EntrySaveData)serializer.Deserialize(sc.LoadStream());
                    if (loadData != null)
                    {
                        if (RegistryManager.Region == "KR")
                        {
                            if (loadData.MMSList != null)
                            {
                                loadData.IsSupportSend = false;
                            }
                        }
                    }
                    this._loadData = loadData;
                    State = ServiceState.SS_SUCCESS;
                }
                sc.Close();
            }
            catch
            {
                // Any failure while opening, decrypting or deserializing ends as ReadError with
                // State Failed, after closing the stream if it was created.
                this._eventArgs = new ServiceEventArgs
                                      {
                                          err = SerivceErrorReason.ReadError
                                      };
                if (sc != null)
                    sc.Close();
                State = ServiceState.Failed;
            }

            // InputPassword is cleared after every attempt, whatever the outcome, so a retry needs
            // the password supplied again.
            this.InputPassword = null;
            return loadData;
        }

        private EntrySaveData LoadSmfFileFormat()
        {
 
            try
            {
                // Only SMS are read from smf files. The MMS, folder and phonebook lists are
                // created empty so later code finds non-null collections.
                var sms = this.ParsingSMFFileContent();

                return new EntrySaveData
                                    {
                                        SMSList = sms,
                                        MMSList = new ObservableCollection<MessageMMSInfoSaveData>(),
                                        MessageFolderList = new ObservableCollection<MessageFolderItemSaveData>(),
                                        PhonebookList = new ObservableCollection<PhonebookItem>()
                                    };
            }
            catch
            {
                // Truncated data, an unsupported version or any other parse exception becomes
                // null, which LoadFileThread reports as ReadError.
                return null;
            }
        }

        private EntrySaveData LoadNefFileFormat()
        {
            EntrySaveData ret;
            try
            {
                ret = null;
                MessageDBHandler msgDbHandler = new MessageDBHandler();
                EntrySaveData loadData = new EntrySaveData();

                msgDbHandler.OpenDB(this._filePath);

                // Load Folder List
                ObservableCollection<MessageFolderItem> folders = msgDbHandler.GetMessageFolderList();
                // Update message folder list after load MessageFolder Information.
                var folderList = new ObservableCollection<MessageFolderItemSaveData>();
                // Each folder is converted to its save form in enumeration order.
                foreach (MessageFolderItem item in folders)
                {
                    folderList.Add(item.GetSaveData());
                }
                loadData.MessageFolderList = folderList;

                #region SMS
                // The database is closed and reopened between the folder, SMS and MMS queries, so
                // each query runs on a freshly opened file.
                msgDbHandler.CloseDB();

                msgDbHandler.OpenDB(this._filePath);

                loadData.SMSList = msgDbHandler.GetSMSFromNefFileFormat();
                #endregion
                #region MMS
                msgDbHandler.CloseDB();
                // MMS are read only outside region "KR". There, MMSList keeps whatever value a new
                // EntrySaveData has.
                if (RegistryManager.Region != "KR")
                {
                    msgDbHandler.OpenDB(this._filePath);

                    loadData.MMSList = msgDbHandler.GetMMSFromNefFileFormat();
                    msgDbHandler.CloseDB();
                }
                #endregion

                // nef files contribute no phonebook, so an empty list is supplied.
                loadData.PhonebookList = new ObservableCollection<PhonebookItem>();

                msgDbHandler.CloseDB();

                ret = loadData;
            }
            catch
            {
                // Any exception from opening or querying the database makes the whole nef load
                // null.
                ret= null;                
            }
            return ret;
        }

        private ObservableCollection<MessageSMSInfoSaveData> ParsingSMFFileContent()
        {

            var smsList = new ObservableCollection<MessageSMSInfoSaveData>();

            byte[] readBuffer = new byte[1024];

            // The whole file is read into one buffer, and its length is cast to int. All later
            // offsets index into this buffer.
            var fileStream = new FileStream(this._filePath, FileMode.Open, FileAccess.Read);

            int nFileSize = (int)fileStream.Length;
            readBuffer = new byte[nFileSize];
            int res = fileStream.Read(readBuffer, 0, nFileSize);
            fileStream.Close();

            // Encoding.Default is the machine's default encoding, so the decoded numbers, text and
            // timestamps depend on the system the code runs on.
            var encoder = System.Text.Encoding.Default;

            // File Header Read
            int pos = 0;
            smf_sms_fileHdr fileHdr = new smf_sms_fileHdr();
            // The file header needs 120 bytes by Marshal.SizeOf. A shorter file throws before
            // anything is copied.
            int entrySize = Marshal.SizeOf(fileHdr.GetType());
            if (readBuffer.Length - pos < entrySize)
            {
                throw new InvalidDataException("SMF file header is truncated.");
            }

            byte[] renew_array = new byte[entrySize];
            Array.Copy(readBuffer, pos, renew_array, 0, entrySize);
            pos += entrySize;

            fileHdr = (smf_sms_fileHdr)RawDeserialize(renew_array, fileHdr.GetType());
            // Only four header versions are accepted. Any other value throws
            // NotSupportedException, which LoadSmfFileFormat turns into null.
            if (fileHdr.nVersion != 210445 && fileHdr.nVersion != 20051221 && fileHdr.nVersion != 20060608 && fileHdr.nVersion != 20080617)
            {
            	throw new NotSupportedException("미지원 버전입니다.");
            }

            // Contents Header Read
            smf_sms_contentsHdr conHdr = new smf_sms_contentsHdr();
            // The 168-byte contents header follows the file header at offset 120.
            entrySize = Marshal.SizeOf(conHdr.GetType());
            if (readBuffer.Length - pos < entrySize)
            {
                throw new InvalidDataException("SMF contents header is truncated.");
            }

            renew_array = new byte[entrySize];
            Array.Copy(readBuffer, pos, renew_array, 0, entrySize);
            pos += entrySize;

            conHdr = (smf_sms_contentsHdr)RawDeserialize(renew_array, conHdr.GetType());

            // File Header의 nVersion이 20080617이 아닌 경우 record 시작 위치를 보정한다.
            if (20080617 != fileHdr.nVersion)
            {
                // Resets pos from the header sizes, so for these versions the first record starts
                // at 120 + 168 - 56 = 232.
                pos = Marshal.SizeOf(fileHdr.GetType())
                        + Marshal.SizeOf(conHdr.GetType()) - SMS_VERSION_DIFF;
            }

            // SMS Record의 전화번호
            string ownerNo = encoder.GetString(fileHdr.sPhoneNumber);
            // Keeps only digits and p, P, w, W, +, * and #. For example "010-1234\0\0" becomes
            // "0101234".
            ownerNo = Regex.Replace(ownerNo, "[^0-9pPwW+*#]", "");

            // dwItemCount is read with BitConverter, so the byte order is that of the machine
            // running the code.
            int totalCnt = BitConverter.ToInt32(conHdr.dwItemCount, 0);
            smf_sms_itemInfo bodyInfo = new smf_sms_itemInfo();
            int itemSize = Marshal.SizeOf(bodyInfo.GetType());
            // Each record is 2164 bytes. Dividing instead of multiplying avoids overflow on a huge
            // count. For example, a 4560-byte file with pos 232 leaves 4328 bytes: a count of 2
            // passes and a count of 3 throws.
            if (totalCnt < 0 || pos < 0 || pos > readBuffer.Length || (readBuffer.Length - pos) / itemSize < totalCnt)
            {
                throw new InvalidDataException("SMF item count exceeds file content.");
            }
            for (int i = 0; i < totalCnt; i++)
            {
                // 실제 Body Read
                entrySize = Marshal.SizeOf(bodyInfo.GetType());
                renew_array = new byte[entrySize];
                // Each record is copied into its own array so that RawDeserialize always receives
                // exactly one struct's worth of bytes.
                Array.Copy(readBuffer, pos, renew_array, 0, entrySize);
                pos += entrySize;

                bodyInfo = (smf_sms_itemInfo)RawDeserialize(renew_array, bodyInfo.GetType());

                // Every record yields an item, and records keep their order in the file.
                MessageSMSInfoSaveData item = this.GetSMSItem(bodyInfo, ownerNo);
                if (item != null)
                    smsList.Add(item);
            }

            return smsList;
        }

        private object RawDeserialize(byte[] rawdatas, Type anytype)
        {
            // A buffer shorter than the struct yields null instead of reading past its end.
            int nNeedSize = Marshal.SizeOf(anytype);
            if (nNeedSize > rawdatas.Length)
            {
                return null;
            }
            // The bytes are copied to unmanaged memory because PtrToStructure reads from a
            // pointer. The memory is freed once the managed struct, with its own byte arrays, has
            // been built.
            IntPtr buffer = Marshal.AllocHGlobal(nNeedSize);
            Marshal.Copy(rawdatas, 0, buffer, nNeedSize);
            object rt = Marshal.PtrToStructure(buffer, anytype);
            Marshal.FreeHGlobal(buffer);
            return rt;
        }

        private MessageSMSInfoSaveData GetSMSItem(smf_sms_itemInfo readData, string ownerNumber)
        {
            var encoder = System.Text.Encoding.Default;

            MessageSMSInfoSaveData ret = null;

            // nInspectNum decides the folder. Zero makes a draft and any other value an inbox
            // message; the owner number is the receiver for drafts and the sender for inbox items.
            int nInspectNum = BitConverter.ToInt32(readData.nInspectNum, 0);
            if (nInspectNum == 0) // Draft
            {
                ret = new MessageSMSInfoSaveData();
                ret.Folder = FolderType.DraftFolder;
                ret.Type = SMSType.SMS;
                ret.MyFolder = -1;

                ret.Receivers = new List<string>();
                ret.Receivers.Add(ownerNumber);

                var strContent = encoder.GetString(readData.sSmsConMsg);

                // remove unused characters
                 strContent = strContent.Replace("\0", "");

                var msgItem = new MessageItem();
                // This assumes a new MessageItem already has at least one page; the whole text
                // goes into the first page.
                msgItem.PageList[0].TextContent = strContent;
                ret.Content = msgItem;

                // Sender Parsing
                strContent = encoder.GetString(readData.sPartnerPb);
                strContent = Regex.Replace(strContent, "[^0-9pPwW+*#]", "");
                ret.Sender = strContent;

                // Date Parsing
                strContent = encoder.GetString(readData.sTimeStamp);
                System.DateTime dateTime = new System.DateTime();
                // The timestamp text is parsed with the current culture's rules. Text that does
                // not parse becomes DateTime.MinValue.
                if (System.DateTime.TryParse(strContent, out dateTime))
                {
                    ret.CreateDate = dateTime;
                }
                else
                {
                    ret.CreateDate = new System.DateTime();
                    ret.CreateDate = System.DateTime.MinValue;
                }
            }
            else // Inbox
            {
                ret = new MessageSMSInfoSaveData();
                ret.Folder = FolderType.InboxFolder;
                ret.Type = SMSType.SMS;
                ret.MyFolder = -1;

                ret.Sender = ownerNumber;

                // Trailing NUL padding from the fixed 2048-byte field is removed below, the same
                // way as for drafts.
                var strContent = encoder.GetString(readData.sSmsConMsg);

                // remove unused characters
                strContent = strContent.Replace("\0", "");

                var msgItem = new MessageItem();
                msgItem.PageList[0].TextContent = strContent;
                ret.Content = msgItem;

                // Receiver Parsing
                strContent = encoder.GetString(readData.sAcceptPhone);
                strContent = Regex.Replace(strContent, "[^0-9pPwW+*#]", "");
                ret.Receivers = new List<string>();
                ret.Receivers.Add(strContent);

                // Date Parsing
                strContent = encoder.GetString(readData.sTimeStamp);
                System.DateTime dateTime = new System.DateTime();
                // Same timestamp handling as for drafts.
                if (System.DateTime.TryParse(strContent, out dateTime))
                {
                    ret.CreateDate = dateTime;
                }
                else
                {
                    ret.CreateDate = new System.DateTime();
                    ret.CreateDate = System.DateTime.MinValue;
                }
            }

            return ret;
        }

        #region SMF Struct
        /// <summary>
        /// SMS File Format structure.
        /// </summary>
        private struct smf_sms_fileHdr
        {
            /// <summary>
            /// Fields are marshalled in declaration order. The ints fall on four-byte offsets, so
            /// Marshal.SizeOf gives 120 bytes, the amount copied for this header.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]				// Entry Code
            public int nEntryCode;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]				// Reserved for Entry(SYSTEM Group) Name, Length 32
            public byte[] sEntryName;
            [MarshalAs(UnmanagedType.U4)]				// reserved = "0"
            public int nUnknown;
            [MarshalAs(UnmanagedType.U4)]				// Version
            public int nVersion;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]				// Header Size
            public byte[] dwRecordSize;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]				// Entry Count
            public byte[] dwRecordCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]				// save Record Header Offset from start of file
            public byte[] dwStartRecHeader; 
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]				// save Data Offset from start of file
            public byte[] dwStartRecord;
            /// <summary>
            /// After filtering to dial characters, this becomes the owner number for every record.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]				// save Phone Number
            public byte[] sPhoneNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]				// save Phone Model 
            public byte[] sPhoneModel;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]				// Modify Flag(not used)
            public byte[] sModifyFlag;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]				// Sync State(not used)
            public byte[] sSyncState;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]				// File time stamp(not used)
            public byte[] sTimeStamp;
        } 

        /// <summary>
        /// SMS Contents structure.
        /// </summary>
        private struct smf_sms_contentsHdr
        {
            /// <summary>
            /// Marshalled the same way as the file header, giving 168 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]				// Record ID
            public int nRecordCode;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]				// Record Data Name(SMS, MMS, Phone Book etc.)
            public byte[] sRecordName;
            [MarshalAs(UnmanagedType.U4)]
            public int nUnknown;
            [MarshalAs(UnmanagedType.U4)]				// Version of Record
            public int nVersion;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]				// record Body Size
            public byte[] dwItemSize;
            /// <summary>
            /// Read as the number of records to parse and checked against the bytes remaining in
            /// the file.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]				// record Body Count
            public byte[] dwItemCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]				// record start position
            public byte[] dwPosition;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 112)]			// reserved
            public byte[] sDummy;
        } 

        /// <summary>
        /// SMS Info Body Data structure.
        /// </summary>
        private struct smf_sms_itemInfo
        {
            /// <summary>
            /// Every field here is one byte or a byte array, so there is no padding and
            /// Marshal.SizeOf gives 2164 bytes per record.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]				// 0 : SMS, 2 : MMS(reserved)
            public byte bMode;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]				// Message Indication(Processing Identifier Number)
            public byte[] nPID;	
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]				// Index of Phone
            public byte[] nEntryIndex;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]				// Service Type, 0 : Draft
            public byte[] nInspectNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]				// SMS folder index
            public byte[] nGroupIndex;	
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]              // Subject(not used)
            public byte[] sSmsTitle;	
            /// <summary>
            /// Decoded with Encoding.Default and stripped of NUL characters to form the message
            /// text.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]          // Contents
            public byte[] sSmsConMsg;
            [MarshalAs(UnmanagedType.U1)]				// 1 : Existing Phone book, 0 : no exist in phone book
            public byte sPartnerFlag;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]             // Partner Phone Number
            public byte[] sPartnerPb;
            [MarshalAs(UnmanagedType.U1)]				// 1 : Existing Phone Book, 0 : no exist in phone book
            public byte sAcceptFlag;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]             // My Phone Number
            public byte[] sAcceptPhone;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]				// Modify Flag(not used)
            public byte[] sModifyFlag;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]				// Sync State(not used)
            public byte[] sSyncState;
            /// <summary>
            /// Decoded as text and parsed with DateTime.TryParse.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]              // Time Stamp
            public byte[] sTimeStamp;
        }

        #endregion SMF Struct
    }

}
