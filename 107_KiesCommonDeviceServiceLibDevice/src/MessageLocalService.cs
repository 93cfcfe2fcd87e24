/*
 * Loads and saves message backups on background threads, reporting progress through the inherited
 * State and _eventArgs. A load picks a reader by file extension. .nef goes through
 * MessageDBHandler, .smf is parsed as fixed-size binary records, and anything else is opened as a
 * StreamCrypto container. That container may be password-locked, a gzip or zip backup in the older
 * MessageData schema, or plain EntrySaveData XML. A save writes either an encrypted .sme file of
 * serialized EntrySaveData or an .html page made by an embedded XSLT plus extracted image, CSS and
 * script resources. The field _loadData links the paths: load threads fill it, RequestSaveData
 * sets it, GetItems returns it, and SetMessageList appends display wrappers to its MessageList
 * after a load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using ZipStore;
using Res = Kies.Locale.Resources.Res;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;


namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Message local service for handling .sme file.
    /// </summary>
    public class MessageLocalService : PimsLocalServiceBase<EntrySaveData>
    {

        #region "SMF Data Descriptions"
        /// <summary>
        /// File header at the start of an .smf file; with sequential layout and 4-byte ints
        /// Marshal.SizeOf gives 120 bytes, and ParsingSMFFileContent copies exactly that many bytes
        /// from offset 0 into it.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi )]
        private struct smf_sms_fileHdr
        {
            [MarshalAs( UnmanagedType.U4 )]
            public int nEntryCode;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 32 )]
            public byte[] sEntryName;	 /* 부가정보 버전 문자열 */
            [MarshalAs( UnmanagedType.U4 )]
            public int nUnknown;
            /// <summary>
            /// Compared in ParsingSMFFileContent against four accepted values; any other value
            /// throws NotSupportedException, which LoadSmfFileFormat turns into a null result.
            /// </summary>
            [MarshalAs( UnmanagedType.U4 )]
            public int nVersion;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            public byte[] dwRecordSize;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            public byte[] dwRecordCount;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            public byte[] dwStartRecHeader;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            public byte[] dwStartRecord;
            /// <summary>
            /// The owner's number: decoded with Encoding.Default and stripped to dialing
            /// characters, it becomes the receiver of inbox items and the sender of sent items.
            /// </summary>
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
            public byte[] sPhoneNumber;	// Original Phone Number
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 32 )]
            public byte[] sPhoneModel;	// Original Phone Model
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 2 )]
            public byte[] sModifyFlag;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 2 )]
            public byte[] sSyncState;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 8 )]
            public byte[] sTimeStamp;
        };

        /// <summary>
        /// Contents header read right after the file header; its fields add up to 168 bytes, with
        /// sDummy padding the tail.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi )]
        private struct smf_sms_contentsHdr
        {
            [MarshalAs( UnmanagedType.U4 )]
            public int nRecordCode;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 32 )]
            public byte[] sRecordName;
            [MarshalAs( UnmanagedType.U4 )]
            public int nUnknown;
            [MarshalAs( UnmanagedType.U4 )]
            public int nVersion;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            public byte[] dwItemSize;
            /// <summary>
            /// Read with BitConverter.ToInt32 in the machine's byte order to get how many item
            /// records follow.
            /// </summary>
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            public byte[] dwItemCount;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            public byte[] dwPosition;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 112 )]
            public byte[] sDummy;
        };

        /// <summary>
        /// One message record; every field is a byte or a byte array, so there is no padding and
        /// Marshal.SizeOf gives 2164 bytes per record.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi )]
        private struct smf_sms_itemInfo
        {
            [MarshalAs( UnmanagedType.U1 )]
            public byte bMode;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            public byte[] nPID;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            public byte[] nEntryIndex;
            /// <summary>
            /// GetSMSItem reads this as an int; zero makes the record an inbox message, any other
            /// value a sent message.
            /// </summary>
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            public byte[] nInspectNum;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            public byte[] nGroupIndex;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 21 )]
            public byte[] sSmsTitle;
            /// <summary>
            /// Same length as LENGTHOFSMSCONTENTS; the text is decoded with Encoding.Default and
            /// its NUL padding removed.
            /// </summary>
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 2048 )]  //SMS_LENGTHOFSMSCONTENTS
            public byte[] sSmsConMsg;
            [MarshalAs( UnmanagedType.U1 )]
            public byte sPartnerFlag;
            /// <summary>
            /// Source of the sender number for inbox records.
            /// </summary>
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 32 )]
            public byte[] sPartnerPb;
            [MarshalAs( UnmanagedType.U1 )]
            public byte sAcceptFlag;
            /// <summary>
            /// Source of the single receiver number for sent records.
            /// </summary>
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 32 )]
            public byte[] sAcceptPhone;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 2 )]
            public byte[] sModifyFlag;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 2 )]
            public byte[] sSyncState;
            /// <summary>
            /// Eight bytes decoded as text and given to DateTime.TryParse; unparsable values leave
            /// CreateDate at DateTime.MinValue.
            /// </summary>
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 8 )]
            public byte[] sTimeStamp;
        };
        #endregion

        #region Constants

        //for smf
        private const int SMS_LENGTHOFENTRYNAME = 32;
        private const int SMS_LENGTHOFPHONENUMBER = 16;
        private const int SMS_LENGTHOFPHONEMODEL = 32;
        private const int SMS_LENGTHOFRECORDNAME = 32;
        private const int SMS_DUMMYSIZE = 56;
        /// <summary>
        /// Subtracted from the two header sizes to get where item records start for every accepted
        /// version except 20080617; see ParsingSMFFileContent.
        /// </summary>
        private const int SMS_VERSION_DIFF = 56;

        /// <summary>
        /// Matches the SizeConst of smf_sms_itemInfo.sSmsConMsg.
        /// </summary>
        private const int LENGTHOFSMSCONTENTS = 2048;
        #endregion

        /// <summary>
        /// Written into the HeaderData of every .sme file that SaveSME produces.
        /// </summary>
        public override string _currentDBVersion
        {
            get
            {
                return "0.95";
            }
        }

        /// <summary>
        /// Passed to HeaderData together with the user password when SaveSME encrypts a file.
        /// </summary>
        public override string _superKey
        {
            get
            {
                return "SUPER_KEY_PLACEHOLDER";
            }
        }

        #region for debugging Scenario
        /// <summary>
        /// Static and shared by every instance; this class only ever sets these to true, when a
        /// load, save or attachment read fails.
        /// </summary>
        public static bool IsMessageComputerErrorLoad;
        public static bool IsMessageComputerErrorSave;
        public static bool IsMessageComputerErrorUnknown;
        /// <summary>
        /// Passed to EntrySaveDataHTML.Init by SaveHTML to decide how MMS content is handled in the
        /// HTML export.
        /// </summary>
        public static bool IsHTMLContainMMS;
        #region tempData
        /// <summary>
        /// Shared result slot: the load paths store the parsed data here, RequestSaveData stores
        /// the data to write, and GetItems hands it out.
        /// </summary>
        private EntrySaveData _loadData;
        #endregion
        #endregion

        #region HTML Path Related
        private readonly string _tempKiesDebugPath = @"c:\temp\kiesdebug\";

        #region 로컬 XSL에 들어가는 파라미터
        /// <summary>
        /// Parameter names handed to the XSLT through XsltArgumentList; they must match the
        /// parameter names the embedded stylesheet declares.
        /// </summary>
        private readonly string _HTMLXSLParamInbox = "INBOX";
        private readonly string _HTMLXSLParamSentbox = "SENT";
        private readonly string _HTMLXSLParamDraftbox = "DRAFT";
        private readonly string _HTMLXSLParamReservedbox = "RESERVED";
        private readonly string _HTMLXSLParamOutbox = "OUTBOX";
        private readonly string _HTMLXSLParamMyFolder = "MYFOLDER";
        private readonly string _HTMLXSLParamWarningMSG = "WARNINGMSG";
        private readonly string _HTMLXSLParamCSSPath = "CSSPath";
        private readonly string _HTMLXSLParamJSPath = "JSPath";
        private readonly string _HTMLXSLParamLineImagePath = "LineImagePath";
        private readonly string _HTMLXSLParamDropBtnPath = "DropBtnImagePath";
        private readonly string _HTMLXSLParamAttachIcon = "AttachIcon";
        private readonly string _HTMLXSLParamMMSIcon = "MMSIcon";
        private readonly string _HTMLXSLParamSMSIcon = "SMSIcon";
        private readonly string _HTMLXSLParamAudioIcon = "AudioIcon";
        private readonly string _HTMLXSLParamPhotoIcon = "PhotoIcon";
        private readonly string _HTMLXSLParamVideoIcon = "VideoIcon";
        private readonly string _HTMLXSLParamEtcIcon = "EtcIcon";
        #endregion

        /// <summary>
        /// A manifest resource name containing this text is extracted for the HTML export, and the
        /// path segments after it become the folder and file names.
        /// </summary>
        private readonly string _HTMLResoucesNamespaceString = @"HTMLExport";
        /// <summary>
        /// Folder created next to the exported .html file; resources and MMS content go here, and
        /// the XSLT refers to it by relative path.
        /// </summary>
        private readonly string _HTMLDataFolderName = @"KiesMessageData";
        private readonly string _HTMLMMSContentFolderName = @"MMSContent";
        /// <summary>
        /// Resource names containing this text are the stylesheet itself and are skipped when
        /// resources are copied to disk.
        /// </summary>
        private readonly string _HTMLXSLFileName = @"SMEtoHTML";
        #endregion

        private string _supportMMSVersion { get; set; }

        /// <summary>
        /// The password goes to the base class and is compared with the file header in
        /// LoadMSFileFormat; supportMMSVersion is only stored.
        /// </summary>
        public MessageLocalService( string filePath, OnStateChanged stateChanged, string password, string supportMMSVersion )
            : base( filePath, password, stateChanged )
        {
            _supportMMSVersion = supportMMSVersion;
        }

        /// <summary>
        /// Returns the data from the last finished load or the data last passed to RequestSaveData;
        /// it is null before either happens or after a failed .nef or .smf load.
        /// </summary>
        public override object GetItems()
        {
            return _loadData;
        }

        /// <summary>
        /// Starts an asynchronous load and returns at once; the result arrives through State
        /// changes and GetItems, and a second request while loading or saving is refused.
        /// </summary>
        public override bool RequestLoadData()
        {
            if ( State == ServiceState.Loading || State == ServiceState.Saving )
            {
                Trace.Assert( false, "Exceptional case" );
                return false;
            }

            // Background thread, so a load still running does not keep the process alive at exit.
            Thread thread = new Thread( LoadFileThread );
            thread.IsBackground = true;

            // Reset before the thread starts, so LoadFileThread's wait cannot be satisfied by an
            // earlier signal.
            _autoResetEvent.Reset();

            thread.Start();
            // State is set after Start, so the worker may see the old state first; that is why
            // LoadFileThread waits on the event before going on.
            State = ServiceState.Loading;

            return true;
        }

        /// <summary>
        /// Stores the data in _loadData and writes it on a background thread; the returned value
        /// only says the save was started, and the real outcome arrives later as Saved or Failed.
        /// </summary>
        public override SaveFailReason RequestSaveData( object obj )
        {
            if ( State == ServiceState.Loading || State == ServiceState.Saving )
            {
                Trace.Assert( false, "Exceptional case" );
                return SaveFailReason.None;
            }

            // A value that is not an EntrySaveData becomes null here, and SaveFileThread then
            // writes nothing.
            _loadData = obj as EntrySaveData;

            Thread thread = new Thread( SaveFileThread );
            thread.IsBackground = true;

            _autoResetEvent.Reset();
            thread.Start();
            State = ServiceState.Saving;

            if ( State == ServiceState.Failed )
            {
                return SaveFailReason.Impossible;
            }

            return SaveFailReason.Success;
        }


        /// <summary>
        /// Worker for RequestLoadData: picks a loader by the text after the last dot in _filePath,
        /// case-insensitively, and then fills MessageList.
        /// </summary>
        private void LoadFileThread()
        {
            // Covers the case where the thread runs before RequestLoadData has set Loading; the
            // wait ends when _autoResetEvent is signalled or after ten seconds, whichever comes
            // first.
            if ( State != ServiceState.Loading )
            {
                // wait
                _autoResetEvent.WaitOne( new TimeSpan( 0, 0, 10 ) );
            }

            // A path with no dot, or an extension other than nef or smf, falls through to the
            // encrypted .sme reader.
            int positionOfExtension = _filePath.LastIndexOf(".");
            if (positionOfExtension != -1)
            {
                string fileSurfix = _filePath.Substring(positionOfExtension + 1);
                if (fileSurfix.ToLower() == "nef")
                {
                    // LoadNefFileFormat returns a new object rather than setting the field, so the
                    // result is assigned here.
                    _loadData = this.LoadNefFileFormat();
                    if (_loadData == null)
                    {
                        ServiceEventArgs @event = new ServiceEventArgs();
                        @event.err = SerivceErrorReason.LoadingFailed;
                        _eventArgs = @event;
                        State = ServiceState.Failed;
                        IsMessageComputerErrorLoad = true;
                        return;
                    }
                    else
                    {
                        // Data read from .nef and .smf files is marked as not sendable, the same
                        // as in the .sme paths.
                        _loadData.IsSupportSend = false;
                        State = ServiceState.Loaded;
                    }

                }
                else if (fileSurfix.ToLower() == "smf")
                {
                    _loadData = this.LoadSmfFileFormat();
                    if (_loadData == null)
                    {
                        ServiceEventArgs @event = new ServiceEventArgs();
                        @event.err = SerivceErrorReason.LoadingFailed;
                        _eventArgs = @event;
                        State = ServiceState.Failed;
                        IsMessageComputerErrorLoad = true;
                        return;
                    }
                    else
                    {
                        _loadData.IsSupportSend = false;
                        State = ServiceState.Loaded;
                    }
                }
                else
                {
                    // The return value is not used: LoadMSFileFormat assigns _loadData and sets
                    // State itself, including Locked and Failed.
                    LoadMSFileFormat();
                }
            }
            else
            {
                LoadMSFileFormat();
            }

            // Also runs after a Locked or Failed .sme load; SetMessageList does nothing when
            // _loadData is null.
            SetMessageList( _loadData );
        }

        /// <summary>
        /// Worker for RequestSaveData; the file extension decides the output format, and any
        /// exception from the writer is logged and reported as Failed.
        /// </summary>
        private void SaveFileThread()
        {
            if ( State != ServiceState.Saving )
            {
                _autoResetEvent.WaitOne( new TimeSpan( 0, 0, 10 ) );
            }

            bool result = true;

            if ( _loadData != null )
            {
                FileInfo extFileInfo = new FileInfo( _filePath );
                try
                {
                    // Only .SME and .HTML write anything; another extension, like null data,
                    // leaves result true and ends in Saved.
                    switch ( extFileInfo.Extension.ToUpper() )
                    {
                        case ".SME":
                            result = SaveSME( _filePath, _loadData );
                            break;
                        case ".HTML":
                            result = SaveHTML( _filePath, _loadData );
                            break;
                        default:
                            break;
                    }
                }
                catch ( Exception e )
                {
                    Log( e.ToString() );
                    result = false;
                }
            }

            if ( result )
            {
                State = ServiceState.Saved;
            }
            else
            {
                State = ServiceState.Failed;
                IsMessageComputerErrorSave = true;
            }
        }

        /// <summary>
        /// Serializes data to a temp file and then encrypts it into filePath with StreamCrypto; it
        /// changes the caller's data in place by clearing MMSList or filling attachment
        /// FileBuffers.
        /// </summary>
        private bool SaveSME( string filePath, EntrySaveData data )
        {
            var result = false;

            // Only version "3.0" keeps MMS; for example "2.0" or null empties MMSList, so no MMS
            // is written and the caller's list is emptied.
            if ( data.SupportMMSVersion != "3.0" )
                data.MMSList.Clear();
            else if ( data.MMSList.Count > 0 )
            {
                // For MMS data, each attachment that has an AttachFilePath gets its local file
                // read back into FileBuffer as base64, so the file content travels inside the XML.
                foreach ( var mms in data.MMSList )
                {
                    foreach ( var attach in mms.AttachData )
                    {
                        // item 의 FileBuffer에 값이 들어 있으면
                        if ( !string.IsNullOrEmpty( attach.AttachFilePath ) )
                            attach.FileBuffer = MakeAttachFileDecode( attach );
                    }
                }
            }

            // Creates the destination folder, since StreamCrypto writes to filePath directly.
            if ( !Directory.Exists( Path.GetDirectoryName( filePath ) ) )
                Directory.CreateDirectory( Path.GetDirectoryName( filePath ) );

            // The plain XML first goes to a temp file, which is the source stream for encryption
            // and is deleted once the save succeeds.
            var tempFilePath = Path.GetTempFileName();

            using ( var xmlFileStream = new FileStream( tempFilePath, FileMode.Create ) )
            {
                XmlSerializer xmlSerializer = new XmlSerializer( typeof( EntrySaveData ) );
                XmlWriterSettings xmlSetting = new XmlWriterSettings()
                {
                    CheckCharacters = false,
                    NewLineOnAttributes = true,
                };
                // CheckCharacters is off, so characters that are not valid in XML are written as
                // they are instead of throwing during serialization.
                XmlWriter xmlWriter = XmlWriter.Create( xmlFileStream, xmlSetting );

                xmlSerializer.Serialize( xmlWriter, ( object )data );
                if ( xmlSerializer == null )
                    IsMessageComputerErrorUnknown = true;

                // Bound to the final path; SaveToFileStream encrypts the XML stream into it using
                // the header below.
                StreamCrypto stream = new StreamCrypto( filePath );

                // The header carries the schema version, the user's password and the super key,
                // and the password is checked again when the file is loaded.
                HeaderData header = new HeaderData( _currentDBVersion, InputPassword,
                  _superKey, ( string )null );
                result = stream.SaveToFileStream( header, xmlFileStream ); // 암호화해서 tempXmlFile 을 filepath 로 저장
                // On failure it returns before closing the streams or deleting the temp file.
                if ( !result )
                    return result;

                // Debug option: writes the decrypted copy and the plain XML next to the output
                // file, unencrypted.
                if ( MessageRegistry.LeaveTempFile )
                {
                    using ( var plainXmlFile = new FileStream( Path.GetDirectoryName( filePath ) + @"\NO_CRYPTION.sme", FileMode.Create ) )
                    {
                        stream.LoadStream( plainXmlFile );
                        plainXmlFile.Close();
                    }
                    using ( TextWriter plainTextWriter = new StreamWriter( Path.GetDirectoryName( filePath ) + @"\MSG_SAVE_NO_CRYPTION.xml" ) )
                    {
                        xmlSerializer.Serialize( plainTextWriter, ( object )data );
                        plainTextWriter.Close();
                    }
                }
                // Closes the crypto stream and the temp stream before deleting the temp file,
                // because an open handle would make File.Delete fail.
                stream.Close();
                xmlFileStream.Close();
                xmlFileStream.Dispose();
                File.Delete( tempFilePath );

                result = true;

                // Registry switch, read as the string "false" by default; only text that
                // bool.TryParse reads as true turns the dump on, and unparsable text counts as
                // false.
                string exchangeBehaviorTest = RegistryManager.GetDataEx("", "MessageExportImportTest", "false") as string;
                bool exchangeBehaviorTestValue = false;

                if (!string.IsNullOrEmpty(exchangeBehaviorTest))
                {
                    bool.TryParse(exchangeBehaviorTest, out exchangeBehaviorTestValue);
                }

                if ( exchangeBehaviorTestValue )
                {
                    // Writes one readable block per MMS to MMS_TEXT.txt beside the output file,
                    // overwriting any earlier file.
                    using ( var textWriter = new StreamWriter( Path.GetDirectoryName( filePath ) + @"\MMS_TEXT.txt", false ) )
                    {
                        foreach ( var mms in data.MMSList )
                        {
                            StringBuilder mmsTextBuilder = new StringBuilder();

                            mmsTextBuilder.AppendLine( "==============================================================================" );
                            mmsTextBuilder.AppendLine( "SUBJECT        : " + mms.Subject );
                            mmsTextBuilder.AppendLine( "ID             : " + mms.ID.ToString() );
                            mmsTextBuilder.AppendLine( "SUID           : " + mms.SUID.ToString() );
                            mmsTextBuilder.AppendLine( "TRANSACTION_ID : " + mms.Transaction_ID.ToString() );
                            mmsTextBuilder.AppendLine( "DATETIME       : " + mms.CreateDate.ToString() );
                            mmsTextBuilder.AppendLine( "SIZE           : " + mms.TotalSize.ToString() );
                            mmsTextBuilder.AppendLine( "BODY_SIZE      : " + mms.TotalSize.ToString() );
                            mmsTextBuilder.AppendLine( "SENDER         : " + mms.Sender );
                            mmsTextBuilder.AppendLine( "RECEIPIENTS    : " );
                            foreach ( var receiver in mms.Receivers )
                                mmsTextBuilder.AppendLine( receiver );
                            mmsTextBuilder.AppendLine( "FOLDER_TYPE    : " + mms.Folder.ToString() );
                            // EncodedContent is expected as base64 of UTF-8 text; if decoding
                            // fails, the CONTENT lines are left out for that message and the rest
                            // is still written.
                            try
                            {
                                UTF8Encoding enc = new UTF8Encoding();
                                string decString = enc.GetString( Convert.FromBase64String( mms.EncodedContent ) );
                                mmsTextBuilder.AppendLine( "CONTENT        : " );
                                mmsTextBuilder.AppendLine( decString );
                            }
                            catch
                            {
                            }

                            mmsTextBuilder.AppendLine( "==============================================================================" );
                            mmsTextBuilder.AppendLine( "" );
                            mmsTextBuilder.AppendLine( "" );

                            textWriter.Write( mmsTextBuilder.ToString() );
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Writes an attachment's base64 FileBuffer to the Message temp folder and points
        /// LocalFilePath at it; it is called for each attachment after an .sme load.
        /// </summary>
        private void MakeAttachFileEncode( ref MMSAttachData item )
        {
            if ( item == null )
                return;

            // Nothing to write when the buffer is empty.
            if ( string.IsNullOrEmpty( item.FileBuffer ) || item.FileBuffer.Length == 0 )
                return;

            // Only an attachment whose LocalFilePath is set but missing on disk gets written; an
            // existing file or an empty path leaves the item as it is.
            if ( item.LocalFilePath != null && File.Exists( item.LocalFilePath ) )
                return;
            else if ( item.LocalFilePath == null || item.LocalFilePath.Length == 0 )
                return;

            FileStream fStream = null;
            // PimsTempFileFolder comes from the base class; attachments go to its Message
            // subfolder.
            string tempFolderPath = string.Format( "{0}\\Message\\", PimsTempFileFolder );

            try
            {
                if ( !Directory.Exists( tempFolderPath ) )
                    Directory.CreateDirectory( tempFolderPath );
            }
            catch ( Exception ex )
            {
                Log( "GetProfileContent / no authority about deletion folder " + ex.ToString() );
            }

            // AttachFilePath comes from the loaded file and may hold relative segments, so it is
            // checked before anything is deleted or written.
            string localpath = tempFolderPath + item.AttachFilePath;
            // For example, an AttachFilePath of ..\x.jpg resolves outside the Message folder;
            // LocalFilePath is then cleared and nothing is written.
            if ( !IsPathInsideFolder( tempFolderPath, localpath ) )
            {
                item.LocalFilePath = string.Empty;
                return;
            }
            try
            {
                // Deletes any stale copy first, because OpenOrCreate below does not truncate a
                // longer old file.
                if ( File.Exists( localpath ) )
                    File.Delete( localpath );
            }
            catch ( Exception ex )
            {
                Log( string.Format( "File Delete Error {0}", ex.ToString() ) );
            }

            // Decoded before the try, so base64 that is not valid throws to the caller; in
            // LoadMSFileFormat that fails the whole load.
            byte[] decodedData = Convert.FromBase64String( item.FileBuffer );

            try
            {
                Log( string.Format( "Try to File write {0}", localpath ) );

                // AttachFilePath may hold subfolders, so the attachment's own directory is created
                // as well.
                if ( !Directory.Exists( Path.GetDirectoryName( localpath ) ) )
                {
                    Directory.CreateDirectory( Path.GetDirectoryName( localpath ) );
                }

                fStream = File.Open( localpath,
                    FileMode.OpenOrCreate,
                    FileAccess.Write );

                fStream.Write( decodedData, 0, decodedData.Length );
            }
            catch ( Exception ex )
            {
                string exMsg = ex.ToString();

                // On a write failure LocalFilePath is cleared, so later code sees the attachment
                // as having no local file.
                item.LocalFilePath = string.Empty;
                return;
            }
            finally
            {
                if ( fStream != null )
                {
                    fStream.Close();
                }
            }

            // Set only after the stream is closed with no error.
            item.LocalFilePath = localpath;
        }

        /// <summary>
        /// Reverse of MakeAttachFileEncode: reads the file at LocalFilePath and returns its bytes
        /// as base64, or an empty string when there is no path or the read fails.
        /// </summary>
        private string MakeAttachFileDecode( MMSAttachData item )
        {
            if ( item == null || item.LocalFilePath == null || item.LocalFilePath.Length == 0 )
                return "";

            FileStream fStream = null;
            string encoded = "";

            try
            {
                Log( string.Format( "Try to Read File {0}", item.LocalFilePath ) );

                fStream = File.OpenRead( item.LocalFilePath );

                byte[] decodedData = new byte[fStream.Length];
                // The whole file is read in one call, and the length is cast to int, so the file
                // must fit in a single byte array.
                fStream.Read( decodedData, 0, ( int )fStream.Length );

                encoded = Convert.ToBase64String( decodedData );

            }
            catch ( Exception ex )
            {
                // A failed read sets the shared unknown-error flag, and the attachment is then
                // saved with an empty buffer.
                IsMessageComputerErrorUnknown = true;

                Log( ex.Message );

                encoded = "";
            }
            finally
            {
                if ( fStream != null )
                {
                    fStream.Close();
                }
            }

            return encoded;
        }

        /// <summary>
        /// Exports messages as an HTML page. It serializes an EntrySaveDataHTML view to temp XML,
        /// copies the embedded resources into a data folder beside the page, then runs the embedded
        /// stylesheet to write filePath.
        /// </summary>
        private bool SaveHTML( string filePath, EntrySaveData data )
        {
            // The assembly name is the prefix of its manifest resource names and is used below to
            // find the stylesheet.
            var resourceNamespace = Assembly.GetExecutingAssembly().GetName().Name;

            if ( !string.IsNullOrEmpty( resourceNamespace ) )
            {
                if ( !Directory.Exists( Path.GetDirectoryName( filePath ) ) )
                    Directory.CreateDirectory( Path.GetDirectoryName( filePath ) );

                var tempFilePath = Path.GetTempFileName();

                using ( var xmlFileStream = new FileStream( tempFilePath, FileMode.Create ) )
                {
                    using ( var saveData = new EntrySaveDataHTML() ) //메시지 처리용 특수 Save클래스
                    {
                        FileInfo fileInfo = new FileInfo( filePath );
                        var data_ResourceFolderPath = fileInfo.Directory.FullName + @"\" + this._HTMLDataFolderName;

                        // The MMS folder name ends with a timestamp, so each export writes its MMS
                        // content to a new folder instead of over an earlier one.
                        saveData.Init( data, IsHTMLContainMMS, data_ResourceFolderPath + @"\" + this._HTMLMMSContentFolderName + DateTime.Now.ToString( "yyyyMMddHHmmss" ) ); //메시지 생성자 호출 이전에 MMS의 MMSPath를 Temp폴더에서의 MMS폴더명으로 재지정한다. 그러면 해당 폴더 내의 파일을 HTML데이터루트에 Import한다.

                        XmlSerializer xmlHtmlSerializer = new XmlSerializer( typeof( EntrySaveDataHTML ) ); //HTML용 XML 직렬화
                        XmlWriterSettings xmlHtmlSetting = new XmlWriterSettings()
                        {
                            CheckCharacters = false,
                            NewLineOnAttributes = true,
                        };

                        XmlWriter xmlHtmlWriter = XmlWriter.Create( xmlFileStream, xmlHtmlSetting );

                        // The XML is left in xmlFileStream, which is rewound before the transform
                        // reads it.
                        xmlHtmlSerializer.Serialize( xmlHtmlWriter, ( object )saveData ); //XML 직렬화

                        // The stylesheet is found by its full manifest name; if that resource is
                        // missing, the stream is null and XmlReader.Create throws, which
                        // SaveFileThread reports as a failed save.
                        using ( Stream Data_SMEXSLTStream = Assembly.GetExecutingAssembly().GetManifestResourceStream( resourceNamespace + ".Message.HTMLExport.SMEtoHTML.xslt" ) )
                        {
                            using ( var xmlHtmlFileStream = new FileStream( filePath, FileMode.Create ) ) //작업폴더경로
                            {
                                using ( var xmlDocReader = XmlReader.Create( Data_SMEXSLTStream ) )
                                {
                                    #region XSL에 리터럴 파라미터 추가

                                    XsltArgumentList xslParam = new XsltArgumentList();
                                    xslParam.AddParam( this._HTMLXSLParamInbox, "", Res.MNU_Inbox ); //메시지 타입 Inbox 

                                    xslParam.AddParam( this._HTMLXSLParamSentbox, "", Res.MNU_Sentbox ); //메시지 타입 sentbox

                                    xslParam.AddParam( this._HTMLXSLParamReservedbox, "", Res.MNU_Queued ); //메시지 타입 reservedbox

                                    xslParam.AddParam( this._HTMLXSLParamDraftbox, "", Res.MNU_Draft ); //메시지 타입 draftbox

                                    xslParam.AddParam( this._HTMLXSLParamOutbox, "", Res.MNU_Outbox ); //메시지 타입 outbox

                                    xslParam.AddParam( this._HTMLXSLParamMyFolder, "", Res.MNU_MyFolder ); //메시지 타입 myfolder

                                    xslParam.AddParam( this._HTMLXSLParamWarningMSG, "", Res.MSG_HTMLViewingWarn ); //HTML로컬 뷰 경고메시지 

                                    #endregion

                                    try
                                    {
                                        #region resources 내부 이미지/CSS/JS 리소스 추출

                                        // Resource extraction: every manifest resource with
                                        // HTMLExport in its name except the stylesheet is copied
                                        // to the data folder, with its dotted name turned into
                                        // subfolders.
                                        var lrt = new List<string>(); //리소스에 포함된 HTML파일 목록객체

                                        string[] manifestObjects = Assembly.GetExecutingAssembly().GetManifestResourceNames();

                                        foreach ( string manifestObjectName in manifestObjects )
                                        {
                                            if ( manifestObjectName.Contains( this._HTMLResoucesNamespaceString ) )
                                                lrt.Add( manifestObjectName );
                                        }
                                        foreach ( var s in lrt )
                                        {
                                            var targetPath = data_ResourceFolderPath; //파일 타겟 경로

                                            if ( !s.Contains( this._HTMLXSLFileName ) ) //XSL은 제외
                                            {
                                                using ( BinaryReader br = new BinaryReader( Assembly.GetExecutingAssembly().GetManifestResourceStream( s ) ) )
                                                {
                                                    // Manifest names use dots for both folders and the
                                                    // extension, for example
                                                    // <assembly>.Message.HTMLExport.css.kises.css.
                                                    string[] rfArray = s.Split( new char[] { '.' } );

                                                    bool searchFlag = false;
                                                    foreach ( string folder in rfArray )
                                                    {
                                                        // Segments before HTMLExport are skipped; each one
                                                        // after it adds a path level.
                                                        if ( folder == _HTMLResoucesNamespaceString ) //찾아야 할 상위 폴더명
                                                            searchFlag = true;
                                                        else if ( searchFlag )
                                                        {
                                                            targetPath += @"\";

                                                            // With [.., HTMLExport, css, kises, css] the length
                                                            // is 6: css has index 3, which is below 4, so it
                                                            // becomes a folder; kises has index 4, so it becomes
                                                            // kises.css and the loop ends. Array.IndexOf returns
                                                            // the first match, so a segment that repeats an
                                                            // earlier one takes that earlier index.
                                                            if ( Array.IndexOf( rfArray, folder ) < ( rfArray.Length - 2 ) ) //확장자 포함하여 확장자 명 이전 = 폴더 명(폴더명은 상위폴더.폴더명.파일명.확장자 형식으로 나옴)
                                                            {
                                                                targetPath += folder;

                                                                if ( !Directory.Exists( targetPath ) ) //상위폴더는 폴더 이름과 다르므로 Toggle을 하나씩 낮춰가며 폴더를 생성
                                                                {
                                                                    Directory.CreateDirectory( targetPath );
                                                                }
                                                            }
                                                            else
                                                            {
                                                                targetPath += folder + @"." + rfArray[rfArray.Length - 1]; //확장자 포함 파일 명이 마지막으로 나오므로 Toggle을 붙인다.
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    // Overwrites an existing file of the same name, so a
                                                    // repeated export refreshes the resources.
                                                    using ( BinaryWriter bw = new BinaryWriter( new FileStream( targetPath, FileMode.Create ) ) )
                                                    {
                                                        // 스트림 반복 복사
                                                        long numBytes = br.BaseStream.Length;
                                                        // Copies in blocks of at most 64 KiB until the
                                                        // resource length is used up; a short read lowers
                                                        // numBytes only by the bytes actually read.
                                                        while ( numBytes > 0 )
                                                        {
                                                            var outByte = br.ReadBytes( ( int )Math.Min( numBytes, 65536 ) ); // 최대 64K byte 만큼 (64*1024)
                                                            bw.Write( outByte );
                                                            numBytes -= outByte.Length;
                                                        }

                                                    }
                                                }
                                            }
                                        }

                                        #endregion
                                    }
                                    catch ( Exception ex )
                                    {
                                        Log( ex.ToString() );
                                        // A failed extraction stops the export before any HTML is
                                        // written, and the save ends as Failed.
                                        return false; //파일 추출에 실패할 경우 return false
                                    }

                                    #region XSL Param 추가

                                    #region 리소스폴더 경로를 절대경로가 아닌 상대 경로로 수정

                                    // The paths are relative to the HTML file's folder, since the
                                    // data folder sits next to it; the page keeps working if both
                                    // are moved together.
                                    var relativePath = this._HTMLDataFolderName;
                                    xslParam.AddParam( this._HTMLXSLParamCSSPath, "", relativePath + "/css/kises.css" );
                                    xslParam.AddParam( this._HTMLXSLParamJSPath, "", relativePath + "/js/ui.js" );
                                    xslParam.AddParam( this._HTMLXSLParamLineImagePath, "", relativePath + @"/images/line.gif" );
                                    xslParam.AddParam( this._HTMLXSLParamDropBtnPath, "", relativePath + @"/images/dropdown_btn_down_nor.png" );
                                    xslParam.AddParam( this._HTMLXSLParamAttachIcon, "", relativePath + @"/images/icon_attach.png" );
                                    xslParam.AddParam( this._HTMLXSLParamMMSIcon, "", relativePath + @"/images/mms_icon.png" );
                                    xslParam.AddParam( this._HTMLXSLParamSMSIcon, "", relativePath + @"/images/sms_icon.png" );
                                    xslParam.AddParam( this._HTMLXSLParamAudioIcon, "", relativePath + @"/images/icon_music.gif" );
                                    xslParam.AddParam( this._HTMLXSLParamPhotoIcon, "", relativePath + @"/images/icon_photo.gif" );
                                    xslParam.AddParam( this._HTMLXSLParamVideoIcon, "", relativePath + @"/images/icon_movie.gif" );
                                    xslParam.AddParam( this._HTMLXSLParamEtcIcon, "", relativePath + @"/images/icon_etc.gif" );
                                    #endregion

                                    #endregion

                                    // The resolver uses the current user's credentials to fetch
                                    // any external resources the stylesheet refers to during Load
                                    // and Transform.
                                    XmlUrlResolver xslResolver = new XmlUrlResolver();
                                    xslResolver.Credentials = CredentialCache.DefaultCredentials;

                                    XslTransform xslt = new XslTransform();
                                    xslt.Load( xmlDocReader, xslResolver );

                                    // Serialization left the stream at its end, and XPathDocument
                                    // would read nothing without this rewind.
                                    xmlFileStream.Seek( 0, SeekOrigin.Begin ); //위치커서를 처음으로 이동
                                    xslt.Transform( new XPathDocument( xmlFileStream ), xslParam, xmlHtmlFileStream, xslResolver ); //XML+XSL 변환을 수행하고 Data폴더에 HTML파일 생성

                                    xmlHtmlFileStream.Close(); //파일 닫기
                                }
                            }
                        }

                        xmlFileStream.Close(); //파일 닫기
                    }
                }
            }

            return true;
        }


        /**
        * Load.MS File (format is private)
        *
        **/
        private EntrySaveData LoadMSFileFormat()
        {
            #region variable
            StreamCrypto fileData = null;
            EntrySaveData entrySaveData_return = null;
            MessageData entrySaveData = null;

            FileStream tempFile = null;
            #endregion

            try
            {
                var tempFilePath = Path.GetTempFileName();

                // Initialize reads the container header, which GetHeaderData then returns.
                fileData = new StreamCrypto( _filePath );
                fileData.Initialize(); //ME 파일 초기화

                HeaderData headerData = fileData.GetHeaderData(); //헤더 데이터
                XmlSerializer xmlDataSerializer = new XmlSerializer( typeof( EntrySaveData ) ); //프로토콜 XML
                // Second serializer for the legacy schema, with default namespace
                // Kies.Common.Data, used only for Kies3 and Kies4 backups.
                XmlSerializer xmlDataSerializerOld = new XmlSerializer( typeof( MessageData ), "Kies.Common.Data" );
                // Any non-empty password in the header must match InputPassword exactly before
                // anything is decrypted.
                if ( headerData != null && headerData.password != null && headerData.password.Length > 0 ) //헤더 데이터에 비밀번호가 있으면
                {
                    if ( InputPassword == null || InputPassword != headerData.password ) //입력된 비밀번호가 없거나 입력된 비번과 서로 다르면
                    {
                        // The header password is passed back in the event args; State becomes
                        // Locked, nothing is loaded, and the method returns null.
                        _eventArgs = new ServiceEventArgs
                        {
                            Password = headerData.password,
                        };

                        State = ServiceState.Locked;
                    }
                    else
                    {
                        tempFile = new FileStream( tempFilePath, FileMode.OpenOrCreate );
                        fileData.LoadStream( tempFile );

                        // XmlResolver is null, so DTDs and external entities in the decrypted XML
                        // are not resolved.
                        XmlReader readerFileStream = new XmlTextReader( tempFile ) { XmlResolver = null };

                        entrySaveData_return = ( EntrySaveData )xmlDataSerializer.Deserialize( readerFileStream ); //로드쓰

                        if ( entrySaveData_return != null )
                        {
                            entrySaveData_return.IsSupportSend = false; //send 불가능한 메시지

                            if ( entrySaveData_return.SupportMMSVersion != "3.0" )
                                entrySaveData_return.MMSList.Clear();
                        }

                        _loadData = entrySaveData_return;

                        State = ServiceState.Loaded;

                        // The accepted password is stored in the base header.
                        _header.password = this.InputPassword;

                        readerFileStream.Close();
                    }
                }
                else if ( ( headerData.version.Contains( "Kies3" ) || headerData.version.Contains( "Kies4" ) )
                    && ( headerData.zipType == ZipType.GZip || headerData.zipType == ZipType.ZLib ) )
                {
                    //Kies3 BACKUP File
                    //Backup File 은 zip 파일이 아니므로 DecompressXml 을 통해서는 Unzip 할수가 없다.

                    Log( "SME file that were backed up in the Kies3 or Kies4" );
                    // The decrypted but still compressed backup goes to a random file under
                    // PimsTempFileFolder.
                    string fileName = string.Format( @"{0}\{1}", PimsTempFileFolder, Path.GetRandomFileName() );

                    FileStream _orginFile = new FileStream( fileName, FileMode.Create );

                    // MEMFileData Deserializing => _orginFile;
                    fileData.LoadStream( _orginFile );

                    //File Unzip & FileSave
                    tempFile = new FileStream( tempFilePath, FileMode.OpenOrCreate );
                    // Exact match: a version of exactly Kies3 is gunzipped into tempFile; any
                    // other version, including one that only contains Kies3, is opened as a zip
                    // archive.
                    if ( headerData.version.Equals( "Kies3" ) )
                    {
                        GZip.unZip( _orginFile, tempFile );
                    }
                    else
                    {
                        string xmlFile = string.Empty;
                        ZipStore.ZipStorer extractZipStream = ZipStore.ZipStorer.Open( _orginFile, FileAccess.Read );
                        extractZipStream.EncodeUTF8 = true;

                        List<ZipStore.ZipStorer.ZipFileEntry> dic = extractZipStream.ReadCentralDir();

                        foreach ( ZipStore.ZipStorer.ZipFileEntry entry in dic )
                        {
                            // Re-reads the entry name: it is turned into code page 437 bytes and
                            // then decoded with the system default code page, so names stored in
                            // the local code page come out correctly.
                            string rename = System.Text.Encoding.Default.GetString( System.Text.Encoding.GetEncoding( 437 ).GetBytes( entry.FilenameInZip ) );
                            string extractPath = PimsTempFileFolder + "\\" + rename;
                            // Entries whose names resolve outside the temp folder are skipped, and
                            // so are not extracted.
                            if ( !IsPathInsideFolder( PimsTempFileFolder, extractPath ) )
                                continue;

                            extractZipStream.ExtractFile( entry, extractPath );

                            // The last .XML entry that passes the folder check becomes the
                            // document to read; with no such entry xmlFile stays empty and the
                            // FileStream below throws.
                            if ( Path.GetExtension( entry.FilenameInZip ).ToUpper() == ".XML" )
                            {
                                string xmlPath = PimsTempFileFolder + "\\" + entry.FilenameInZip;
                                if ( IsPathInsideFolder( PimsTempFileFolder, xmlPath ) )
                                    xmlFile = xmlPath;
                            }
                        }

                        extractZipStream.Close();
                        tempFile.Close();
                        tempFile = new FileStream( xmlFile, FileMode.Open );
                    }

                    XmlReader readerFileStream = new XmlTextReader( tempFile ) { XmlResolver = null };
                    entrySaveData = ( MessageData )xmlDataSerializerOld.Deserialize( readerFileStream );

                    // MessageVersion <= 2.0 인 데이터들은 MMSList 를 저장하지 않는다.
                    if ( entrySaveData != null )
                    {
                        // Uses double.Parse, so a missing or non-numeric SupportMMSVersion throws
                        // and fails the load.
                        if ( double.Parse( entrySaveData.SupportMMSVersion ) < 3.0 )
                            entrySaveData.MMSList.Clear();
                    }

                    #region Decode string for non unicode char bug
                    // A subject whose characters all fit in ISO-8859-1 is taken to be UTF-8 bytes
                    // read the wrong way and is decoded again; for example Ã© (0xC3 0xA9) becomes
                    // é, while a subject with any character above U+00FF is left as it is.
                    foreach ( MessageMMSInfoSaveData item in entrySaveData.MMSList )
                    {
                        byte[] iso = Encoding.GetEncoding( "ISO-8859-1" ).GetBytes( item.Subject );
                        string isoStr = Encoding.GetEncoding( "ISO-8859-1" ).GetString( iso );
                        if (!String.Equals(item.Subject, string.Empty) && String.Equals(item.Subject, isoStr))
                            item.Subject = Encoding.UTF8.GetString( iso );
                    }
                    #endregion

                    // The loop variable cannot be passed by ref, so each attachment is copied to a
                    // local first; only the referenced object's LocalFilePath is changed.
                    MMSAttachData a = null;
                    foreach ( var mms in entrySaveData.MMSList )
                    {
                        foreach ( var attach in mms.AttachData )
                        {
                            a = attach;

                            MakeAttachFileEncode( ref a );
                        }
                    }


                    //Save To Temp Format
                    _loadData = new EntrySaveData();

                    // A ReserveDate equal to this value is replaced with DateTime.MinValue.
                    DateTime defReservedDate = Convert.ToDateTime( "1899-12-30" );

                    for ( int i = 0; i < entrySaveData.SMSList.Count; i++ )
                    {
                        MessageItem message = new MessageItem();
                        // Each SMS keeps only the text of its first page, with the last character
                        // removed; for example "abc!" becomes "abc", and an empty text makes
                        // Remove throw, which fails the load.
                        string messageString = entrySaveData.SMSList[i].Content.PageList[0].TextContent;
                        messageString = messageString.Remove( messageString.Length - 1 );
                        message.PageList[0].TextContent = messageString;
                        entrySaveData.SMSList[i].Content = message;

                        if ( DateTime.Compare( entrySaveData.SMSList[i].ReserveDate, defReservedDate ) == 0 )
                        {
                            entrySaveData.SMSList[i].ReserveDate = DateTime.MinValue;
                        }

                        // Legacy items are cast to the current save types one by one and copied
                        // into a new EntrySaveData.
                        _loadData.SMSList.Add( ( MessageSMSInfoSaveData )entrySaveData.SMSList[i] );
                    }

                    for ( int i = 0; i < entrySaveData.MMSList.Count; i++ )
                    {
                        _loadData.MMSList.Add( ( MessageMMSInfoSaveData )entrySaveData.MMSList[i] );
                    }

                    _loadData.ModelName = entrySaveData.ModelName;
                    _loadData.PhoneNumber = entrySaveData.PhoneNumber;
                    _loadData.SupportMMSVersion = entrySaveData.SupportMMSVersion;
                    _loadData.TargetFilePath = entrySaveData.TargetFilePath;

                    State = ServiceState.Loaded;

                    readerFileStream.Close();
                }
                else
                {
                    // Default path: the decrypted container is plain EntrySaveData XML.
                    tempFile = new FileStream( tempFilePath, FileMode.OpenOrCreate );
                    fileData.LoadStream( tempFile );

                    XmlReader readEx = new XmlTextReader( tempFile ) { XmlResolver = null };
                    entrySaveData_return = ( EntrySaveData )xmlDataSerializer.Deserialize( readEx );

                    if ( entrySaveData_return != null )
                    {
                        entrySaveData_return.IsSupportSend = false; //send 불가능한 메시지

                        // MessageVersion <= 2.0 인 데이터들은 MMSList 를 저장하지 않는다.
                        if ( entrySaveData_return.SupportMMSVersion != "3.0" )
                            entrySaveData_return.MMSList.Clear();
                    }

                    // Writes each attachment's embedded content back to a local file so the loaded
                    // data can refer to it by LocalFilePath.
                    foreach ( var mms in entrySaveData_return.MMSList )
                    {
                        MMSAttachData a = null;
                        foreach ( var attach in mms.AttachData )
                        {
                            a = attach;

                            MakeAttachFileEncode( ref a );
                        }
                    }

                    _loadData = entrySaveData_return;

                    State = ServiceState.Loaded;

                    readEx.Close();
                }

                fileData.Close(); //ME 파일 닫기

                // Debug option: dumps the decrypted load as XML beside the source file, using
                // whichever schema the branch above read.
                if ( MessageRegistry.LeaveTempFile )
                {
                    using ( TextWriter plainTextWriter = new StreamWriter( Path.GetDirectoryName( _filePath ) + @"\MSG_LOAD_NO_CRYPTION.xml" ) )
                    {
                        if ( headerData.version.Contains( "Kies3" ) || headerData.version.Contains( "Kies4" ) )
                        {
                            xmlDataSerializerOld.Serialize( plainTextWriter, ( object )entrySaveData );
                        }

                        else
                        {
                            xmlDataSerializer.Serialize( plainTextWriter, ( object )_loadData );
                        }

                        plainTextWriter.Close();
                    }
                }

                if ( tempFile != null )
                {
                    tempFile.Close();
                    tempFile.Dispose();
                }
                // Deleted on success only; the catch below closes the streams but leaves the temp
                // file.
                File.Delete( tempFilePath );
            }
            catch ( Exception ex )
            {
                _eventArgs = new ServiceEventArgs
                {
                    err = SerivceErrorReason.LoadingFailed,
                    errExcetion = ex,
                };

                if ( fileData != null )
                {
                    fileData.Close();
                }

                if ( tempFile != null )
                {
                    tempFile.Close();
                    tempFile.Dispose();
                }

                State = ServiceState.Failed;
                IsMessageComputerErrorLoad = true;
            }

            // Cleared after every attempt, successful or not, so each later load must supply the
            // password again.
            InputPassword = null;

            return entrySaveData_return; ;
        }


        /// <summary>
        /// Wraps the binary .smf parser; MMS, folder and phonebook lists are set to empty, and any
        /// exception marks a load error and returns null.
        /// </summary>
        private EntrySaveData LoadSmfFileFormat()
        {
            try
            {
                EntrySaveData entrySaveData = new EntrySaveData();

                entrySaveData.SMSList = this.ParsingSMFFileContent();
                entrySaveData.MMSList = new ObservableCollection<MessageMMSInfoSaveData>();
                entrySaveData.MessageFolderList = new ObservableCollection<MessageFolderItemSaveData>();
                entrySaveData.PhonebookList = new ObservableCollection<PhonebookItem>();

                return entrySaveData;
            }
            catch
            {
                IsMessageComputerErrorLoad = true;
                return null;
            }
        }

        /// <summary>
        /// Reads a .nef database through MessageDBHandler, opening and closing it for each part.
        /// Folders and SMS are always read, MMS only when the region is not KR, and the phonebook
        /// list is always empty.
        /// </summary>
        private EntrySaveData LoadNefFileFormat()
        {
            try
            {
                // This local hides the _loadData field; the caller assigns the result to the
                // field.
                EntrySaveData _loadData = null;
                MessageDBHandler messageHandler = new MessageDBHandler();

                _loadData = new EntrySaveData();

                #region TreeNodeData
                messageHandler.OpenDB(_filePath);
                ObservableCollection<MessageFolderItem> messageFolderItemList = messageHandler.GetMessageFolderList();
                ObservableCollection<MessageFolderItemSaveData> messageFolderItemSaveDataList = new ObservableCollection<MessageFolderItemSaveData>();

                foreach (MessageFolderItem item in messageFolderItemList)
                    messageFolderItemSaveDataList.Add(item.GetSaveData() as MessageFolderItemSaveData);

                _loadData.MessageFolderList = messageFolderItemSaveDataList;
                messageHandler.CloseDB();
                #endregion

                #region SMSList
                messageHandler.OpenDB(_filePath);

                _loadData.SMSList = messageHandler.GetSMSFromNefFileFormat();
                messageHandler.CloseDB();
                #endregion

                #region MMSList
                // When Region is KR, MMSList is not set here and keeps whatever EntrySaveData's
                // constructor gives it.
                if (RegistryManager.Region != "KR")
                {
                    messageHandler.OpenDB(_filePath);

                    _loadData.MMSList = messageHandler.GetMMSFromNefFileFormat(); 
                    messageHandler.CloseDB();
                }
                #endregion

                #region PhonebookList
                _loadData.PhonebookList = new ObservableCollection<PhonebookItem>();
                #endregion

                messageHandler.CloseDB();

                return _loadData;
            }
            catch
            {
                IsMessageComputerErrorLoad = true;
                return null;
            }
        }

        /// <summary>
        /// Parses the .smf file in memory: the file header, then the contents header, then
        /// dwItemCount fixed-size item records, each converted by GetSMSItem.
        /// </summary>
        private ObservableCollection<MessageSMSInfoSaveData> ParsingSMFFileContent()
        {
            ObservableCollection<MessageSMSInfoSaveData> rt = new ObservableCollection<MessageSMSInfoSaveData>();

            byte[] fileContent = new byte[1024];
            FileStream fileStream = new FileStream(_filePath, FileMode.Open, FileAccess.Read);
            // The length is cast to int and the whole file is read in one call, so it must fit in
            // one array.
            int cntData = (int)fileStream.Length;
            fileContent = new byte[cntData];
            fileStream.Read(fileContent, 0, cntData);
            fileStream.Close();

            Encoding encoding = Encoding.Default;

            #region SMS_HEADERDATA
            int startPos = 0;

            smf_sms_fileHdr readFileHeaderData;
            readFileHeaderData = new smf_sms_fileHdr();
            int dataSize = Marshal.SizeOf( readFileHeaderData.GetType() );
            byte[] readData = new byte[dataSize];
            // Array.Copy throws when the file is shorter than a header or a record;
            // LoadSmfFileFormat then returns null.
            Array.Copy( fileContent, startPos, readData, 0, dataSize );
            startPos += dataSize;

            readFileHeaderData = ( smf_sms_fileHdr )RawDeserialize( readData, readFileHeaderData.GetType() );

            if ( readFileHeaderData.nVersion != 210445 && readFileHeaderData.nVersion != 20051221 && readFileHeaderData.nVersion != 20060608 && readFileHeaderData.nVersion != 20080617 ) // 지원하는 SMF 버전이 아니라면
            {
                throw new NotSupportedException( "미지원 버전입니다." );
            }
            #endregion

            #region SMS_CONTENTDATA
            smf_sms_contentsHdr readContentHeaderData;
            readContentHeaderData = new smf_sms_contentsHdr();
            dataSize = Marshal.SizeOf( readContentHeaderData.GetType() );
            readData = new byte[dataSize];
            Array.Copy( fileContent, startPos, readData, 0, dataSize );
            startPos += dataSize;

            readContentHeaderData = ( smf_sms_contentsHdr )RawDeserialize( readData, readContentHeaderData.GetType() );
            // The contents header is always read at offset 120. For version 20080617 the items
            // start right after it, at 120 + 168 = 288; for the other accepted versions startPos
            // is moved back to 120 + 168 - 56 = 232.
            if ( 20080617 != readFileHeaderData.nVersion )
                startPos = Marshal.SizeOf( readFileHeaderData.GetType() ) + Marshal.SizeOf( readContentHeaderData.GetType() ) - SMS_VERSION_DIFF;
            #endregion

            string ownerPhoneNumber = encoding.GetString( readFileHeaderData.sPhoneNumber );
            // Keeps only dialing characters; for example "+1 (555) 010" becomes "+1555010".
            ownerPhoneNumber = Regex.Replace( ownerPhoneNumber, "[^0-9pPwW+*#]", "" );
            int readFileItemCount = BitConverter.ToInt32( readContentHeaderData.dwItemCount, 0 );

            smf_sms_itemInfo readItemInfoData;
            readItemInfoData = new smf_sms_itemInfo();

            // Records follow one another with no gap, each Marshal.SizeOf = 2164 bytes long; a
            // count larger than the data makes Array.Copy throw.
            for ( int nCnt = 0; nCnt < readFileItemCount; nCnt++ )
            {
                dataSize = Marshal.SizeOf( readItemInfoData.GetType() );
                readData = new byte[dataSize];
                Array.Copy( fileContent, startPos, readData, 0, dataSize );
                startPos += dataSize;
                readItemInfoData = ( smf_sms_itemInfo )RawDeserialize( readData, readItemInfoData.GetType() );

                MessageSMSInfoSaveData smsItem = this.GetSMSItem(readItemInfoData, ownerPhoneNumber);
                if (smsItem != null)
                {
                    rt.Add(smsItem);
                }
            }

            return rt;
        }

        /// <summary>
        /// Resolves both paths in full and checks for a prefix match that ignores case. The
        /// separator added to the base keeps C:\T\Message from matching C:\T\MessageX, and ..
        /// segments are resolved before the check, so C:\T\Message\..\x.jpg is rejected.
        /// </summary>
        private static bool IsPathInsideFolder( string folder, string path )
        {
            string baseFull = Path.GetFullPath( folder ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath( path );
            return full.StartsWith( baseFull, StringComparison.OrdinalIgnoreCase );
        }

        /// <summary>
        /// Copies the bytes into an unmanaged buffer, lets PtrToStructure fill a struct from it,
        /// and frees the buffer. It returns null for short input, but the callers here always pass
        /// exactly Marshal.SizeOf bytes.
        /// </summary>
        private object RawDeserialize( byte[] rawdatas, Type anytype )
        {
            int rawsize = Marshal.SizeOf( anytype );
            if ( rawsize > rawdatas.Length )
                return null;
            IntPtr buffer = Marshal.AllocHGlobal( rawsize );
            Marshal.Copy( rawdatas, 0, buffer, rawsize );
            object retobj = Marshal.PtrToStructure( buffer, anytype );
            Marshal.FreeHGlobal( buffer );
            return retobj;
        }

        /// <summary>
        /// Maps one .smf record to an SMS: a zero nInspectNum gives an inbox item from sPartnerPb
        /// to the owner, any other value a sent item from the owner to sAcceptPhone.
        /// </summary>
        private MessageSMSInfoSaveData GetSMSItem( smf_sms_itemInfo readData, string ownerNumber )
        {
            Encoding defaultEncoding = Encoding.Default;
            MessageSMSInfoSaveData outputItem = null;

            int phoneNumber = BitConverter.ToInt32( readData.nInspectNum, 0 );
            if ( phoneNumber == 0 )
            {
                // 받은 메시지
                outputItem = new MessageSMSInfoSaveData();
                outputItem.Folder = FolderType.INBOX;
                outputItem.Type = SMSType.SMS;

                outputItem.MyFolder = -1;

                outputItem.Receivers = new List<string>();
                outputItem.Receivers.Add( ownerNumber );

                // 본문
                string strConMsg = defaultEncoding.GetString( readData.sSmsConMsg );
                // The text is NUL-padded to 2048 bytes, so the padding is removed after decoding.
                strConMsg = strConMsg.Replace( "\0", "" );
                MessageItem message = new MessageItem();
                message.PageList[0].TextContent = strConMsg;
                outputItem.Content = message;

                // 보낸번호
                string sender = defaultEncoding.GetString( readData.sPartnerPb );
                sender = Regex.Replace( sender, "[^0-9pPwW+*#]", "" );
                outputItem.Sender = sender;

                // 날짜
                string strTime = defaultEncoding.GetString( readData.sTimeStamp );
                DateTime dt = new DateTime();
                // The timestamp is parsed with the current culture; an unparsable value gives
                // DateTime.MinValue.
                if ( DateTime.TryParse( strTime, out dt ) )
                    outputItem.CreateDate = dt;
                else
                {
                    outputItem.CreateDate = new DateTime();
                    outputItem.CreateDate = DateTime.MinValue;
                }
            }
            else
            {
                // 보낸 메시지
                outputItem = new MessageSMSInfoSaveData();
                outputItem.Folder = FolderType.SENT;
                outputItem.Type = SMSType.SMS;

                outputItem.MyFolder = -1;

                outputItem.Sender = ownerNumber;

                // 본문
                string strConMsg = defaultEncoding.GetString( readData.sSmsConMsg );
                strConMsg = strConMsg.Replace( "\0", "" );
                MessageItem message = new MessageItem();
                message.PageList[0].TextContent = strConMsg;
                outputItem.Content = message;

                // 받는번호
                string strphoneNumber = defaultEncoding.GetString( readData.sAcceptPhone );
                strphoneNumber = Regex.Replace( strphoneNumber, "[^0-9pPwW+*#]", "" );
                outputItem.Receivers = new List<string>();
                outputItem.Receivers.Add( strphoneNumber );

                // 날짜
                string strTime = defaultEncoding.GetString( readData.sTimeStamp );
                DateTime dt = new DateTime();
                if ( DateTime.TryParse( strTime, out dt ) )
                    outputItem.CreateDate = dt;
                else
                {
                    outputItem.CreateDate = new DateTime();
                    outputItem.CreateDate = DateTime.MinValue;
                }
            }

            return outputItem;
        }

        /// <summary>
        /// Appends a display wrapper for each SMS and then each MMS to MessageList; it does nothing
        /// if the data or any of the three lists is null, and it does not clear the list first, so
        /// calling it twice adds duplicates.
        /// </summary>
        private void SetMessageList( EntrySaveData targetData )
        {
            if ( targetData == null || targetData.MessageList == null || targetData.SMSList == null || targetData.MMSList == null ) return;

            foreach ( MessageSMSInfoSaveData item in targetData.SMSList )
                targetData.MessageList.Add( new MessageSMSInfo( item ) );

            foreach ( MessageMMSInfoSaveData item in targetData.MMSList )
                targetData.MessageList.Add( new MessageMMSInfo( item ) );
        }
    }
}
