/*
 * Loads and saves a phonebook backup held in the inherited _data. Loading reads the SPB payload
 * through the base's LoadZipAndEncryptFile or the SPBA entries through its SPBA variant, then
 * parses them in loadOriginalData or loadOriginalvCardData. loadOriginalData picks XmlSerializer
 * or a hand-written XmlReader walk by header version; the walk runs one Insert* method per list,
 * and each calls a Fill* method repeatedly, one child element per call. After parsing, photos
 * become temp JPG files and sync-account profiles are rebuilt from embedded base64. A normal save
 * rotates three backup generations, writes the SPB payload from MakeOriginalDataTempFile's XML,
 * then writes an ECSV copy.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Interface.Device;
using System.Xml.Schema;


namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Fixes the version strings, key and archive type through overrides, and overrides LoadFile,
    /// SaveFile, MakeOriginalDataTempFile and both loadOriginal* methods. Every one of these reads
    /// or replaces the inherited _data, so they share a single phonebook object per instance rather
    /// than passing data between each other.
    /// </summary>
    public class PhonebookSPBFileLocalService : PhonebookLocalService
    {
        private readonly string _tempKiesDebugPath = @"c:\temp\kiesdebug\";
        private readonly string _presnetLocalImagePath = PimsEnvironment._defaultPIMSPath + "\\Phone_name";

        /// <summary>
        /// Selects the branch LoadFile takes. The constructor sets Normal, so the Restore branch
        /// runs only when a caller assigns Restore before calling LoadFile.
        /// </summary>
        public LoadFileType loadFileType { get; set; }

        /// <summary>
        /// Both version overrides return constants, so every instance reports old version "1.15"
        /// and current version "2.0" whatever file it reads. The header version tested in
        /// loadOriginalData is a separate value that comes from the file itself.
        /// </summary>
        public override string _oldDBVersion
        {
            get { return "1.15"; }
        }

        public override string _currentDBVersion
        {
            get { return "2.0"; }
        }

        /// <summary>
        /// Returns a fixed key string to the base class through this override. It is not derived
        /// from the password passed to the constructor, which goes to the base separately.
        /// </summary>
        public override string _superKey
        {
            get { return "SUPER_KEY_PLACEHOLDER"; }
        }

        /// <summary>
        /// Reports GZip as the archive format for this file type.
        /// </summary>
        public override ZipType FileZipType
        {
            get { return ZipType.GZip; }
        }

        /// <summary>
        /// The path, state callback and password go straight to the base constructor; only the load
        /// mode is set here, to Normal.
        /// </summary>
        public PhonebookSPBFileLocalService(string filePath, OnStateChanged stateChanged, string password)
            : base(filePath, stateChanged, password)
        {
            loadFileType = LoadFileType.Normal;
        }

        public override ServiceState LoadFile()
        {
            // Failed is the result for any load mode the switch does not list.
            ServiceState state = ServiceState.Failed;
            switch (loadFileType)
            {
                case LoadFileType.Normal:
                    string extension = Path.GetExtension(_filePath);
                    // The extension is upper-cased before comparing, so "book.spba" and
                    // "book.SPBA" both take the SPBA loader. Any other extension, including none
                    // (GetExtension then returns an empty string), takes the SPB loader.
                    if (extension.ToUpper() == ".SPBA")
                        state = LoadSPBAFile();
                    else
                        state = LoadSPBFile();

                    break;

                case LoadFileType.Restore:
                    state = LoadSPBFileForReStore();        //적용안함
                    break;                
            }     

            return state;
        }

        /// <summary>
        /// Copies the current SPB file into the newest backup slot. SaveBackUpFile first shifts the
        /// older generations and returns the .bak path, then the file's bytes are written there,
        /// replacing the previous .bak. When the file does not exist yet, for example before the
        /// first save, neither rotation nor copying happens.
        /// </summary>
        public void SaveSPBBackUpFile()
        {
            if (File.Exists(_filePath))
            {
                string originalFilePath = SaveBackUpFile(_filePath);
                // The copy is byte-for-byte; the whole file is held in memory once, and no parsing
                // or re-encoding takes place.
                byte[] fileContent = File.ReadAllBytes(_filePath);

                File.WriteAllBytes(originalFilePath, fileContent);
            }

        }
        /// <summary>
        /// Writes the in-memory _data as a comma-delimited ECSV backup alongside the SPB backups.
        /// The path is built by swapping the extension: "book.spb" becomes "book.SPB" and then
        /// "book.ecsv", which SaveBackUpFile rotates and turns into
        /// "&lt;dir&gt;\BackUp\book.ecsv.bak". The password is passed through from this instance
        /// and no state callback is supplied.
        /// </summary>
        public void SaveCSVBackUpFile()
        {
            string spb = SaveBackUpFile(_filePath.Replace(".spb", ".SPB").Replace(".SPB", ".ecsv"));

            PhonebookCSVFileLocalService csv = new PhonebookECSVFileLocalService(spb, null, InputPassword, new CSVEncodingConfig(DelimiterType.Comma, Encoding.Default));

            csv.RequestSaveData(_data);
        }

        /// <summary>
        /// Returns the BackUp subfolder of the file's directory, creating it when missing so
        /// callers can write into it directly. For "D:\pb\book.spb" the result is "D:\pb\BackUp".
        /// </summary>
        protected string GetBackupFolderPath(string originalFilePath)
        {
            string backupFolderPath = string.Format(@"{0}\BackUp", Path.GetDirectoryName(originalFilePath));

            if (!Directory.Exists(backupFolderPath))
                Directory.CreateDirectory(backupFolderPath);

            return backupFolderPath;
        }
        /// <summary>
        /// Keeps up to three generations per file name: .bak2 is copied to .bak3, then .bak to
        /// .bak2, and the .bak path is returned for the caller to write the newest copy. For
        /// "D:\pb\book.spb" the slots are "D:\pb\BackUp\book.spb.bak", ".bak2" and ".bak3". Missing
        /// generations are skipped, so after the first save only .bak exists and after the third
        /// all three do.
        /// </summary>
        private string SaveBackUpFile(string originalFilePath)
        {
            string backupFolderPath = GetBackupFolderPath(originalFilePath);

            string fileName = Path.GetFileName(originalFilePath);
            string saveFilePath = string.Format(@"{0}\{1}", backupFolderPath, fileName);

            string saveFrom = saveFilePath + ".bak3";

            string saveAt = saveFilePath + ".bak2";
            string saveTo = saveFilePath + ".bak";
            
            // The oldest generation is shifted first. Copying .bak onto .bak2 before saving .bak2
            // to .bak3 would overwrite the second generation before it was preserved.
            if (File.Exists(saveAt))
            {
                File.Copy(saveAt, saveFrom, true);
            }

            if (File.Exists(saveTo))
            {
                File.Copy(saveTo, saveAt, true);
            }

            // Only the path is returned; this method writes nothing to .bak itself, so the caller
            // must write it or .bak keeps its old contents while .bak2 now duplicates them.
            return saveTo;
        }


        /// <summary>
        /// When true, the next SaveFile writes only the SPB file and then clears the flag, so
        /// skipping the backups applies to one save only.
        /// </summary>
        public bool IsWifiAutoBackup { get; set; }

        /// <summary>
        /// In the normal path the order matters: the backup copy must be taken before SaveSPBFile
        /// overwrites the file, so .bak holds the previous contents. The ECSV copy comes last and
        /// is written from the same _data just saved.
        /// </summary>
        public override void SaveFile()
        {
            if (IsWifiAutoBackup)
            {
                SaveSPBFile();
                IsWifiAutoBackup = false;
            }
            else
            {
                SaveSPBBackUpFile();
                SaveSPBFile();
                SaveCSVBackUpFile();
            }
        }

        /// <summary>
        /// Writes the file through the base's SaveZipAndEncryptFile and copies the base's
        /// computer-error-on-save flag into the phonebook-specific flag. The phonebook flag is only
        /// set here, never cleared, so it stays true after a later successful save.
        /// </summary>
        public void SaveSPBFile()
        {
            SaveZipAndEncryptFile();

            if (IsZipEncryptFileComputerErrorSave)
                IsPhonebookComputerErrorSave = true;
        }

        #region LOAD/SAVE ORIGINAL FILE

        /// <summary>
        /// Builds the XML payload for saving: refreshes each item's embedded photo, creates the app
        /// device profile on first use, then serializes _data into a new temp file. The stream is
        /// returned open and is not closed here, so the caller owns it.
        /// </summary>
        public override Stream MakeOriginalDataTempFile()
        {

            // While loaded, photos live as external thumbnail files. Before serializing, each
            // item's PhotoDecode is refilled with the base64 of its thumbnail so the picture
            // travels inside the XML; items without an image photo get an empty string.
            foreach (PhonebookItem item in _data.dataList)
            {
                item.PhotoDecode = MakePhotoDecode(item);
            }

            // 1. parser device profile data
            if (this._deviceProfileForApp == null)
            {
                // Runs only while _deviceProfileForApp is null, so the profile is built once per
                // instance. The profile content held by _data is written to a temp file, parsed
                // from there and wrapped in a PhonebookProfile. A failure is logged together with
                // the temp path and swallowed, leaving both profile fields unchanged.
                string tempPath = "";

                try
                {
                    // A fresh PhoneBookData is created when none exists, giving
                    // SaveTempProfileFile an object to work on.
                    if (this._data == null)
                    {
                        this._data = new PhoneBookData();
                    }
                    tempPath = this._data.SaveTempProfileFile();
                    _deviceProfileForApp = PimsProfile.CreateDeviceProfileFromFile(tempPath);
                    _pimsProfile = new PhonebookProfile(_deviceProfileForApp);
                }
                catch (Exception e)
                {
                    string msg = string.Format("GetDeviceProfileFromFile DeviceProfilePath = {0}", tempPath);
                    Log(msg);
                    Log(e.ToString());
                }
            }

            FileStream xmlResultFile = null;
            // A random name inside PimsTempFileFolder keeps repeated saves from colliding;
            // FileMode.Create makes a new file or truncates an existing one.
            string tempFileName = string.Format(@"{0}\{1}", PimsTempFileFolder, Path.GetRandomFileName());			
            try
            {
                Log("**********SPB파일을 만들기위해 Serialize시작**********");
                // The default namespace string must equal the one used by the first XmlSerializer
                // in loadOriginalData; otherwise that load path raises InvalidOperationException
                // and falls back to its second namespace.
                XmlSerializer x = new XmlSerializer(typeof(PhoneBookData), "Kies.Common.Data");
                xmlResultFile = new FileStream(tempFileName, FileMode.Create);

                XmlWriterSettings settings = new XmlWriterSettings();
                // With CheckCharacters off, contact text containing characters that XML forbids is
                // written as is instead of making the writer throw.
                settings.CheckCharacters = false;
                XmlWriter xWriter = XmlWriter.Create(xmlResultFile, settings);
                x.Serialize(xWriter, this._data);
                Log("**********SPB파일을 만들기위해 Serialize종료**********");
            }
            catch (Exception e)
            {
                // Any serialization failure sets the unknown-error flag, is logged and is
                // rethrown, so the save stops instead of continuing with a partial payload.
                IsPhonebookComputerErrorUnknown = true;
                Log(string.Format("xmlSerialize 중 예외발생 : {0}",e.ToString()));
                throw;
            }

            return xmlResultFile;
        }

        /// <summary>
        /// SPB파일을로드
        /// </summary>
        private ServiceState LoadSPBFile()
        {
            string errorLog = "";
            // The base loader returns the overall state; the error log it fills is discarded here.
            // Only a Failed result raises the load-error flag, and every state is passed back
            // unchanged.
            ServiceState state = LoadZipAndEncryptFile(ref errorLog);

            if (state == ServiceState.Failed)
                IsPhonebookComputerErrorLoad = true;

            return state;
        }

        private ServiceState LoadSPBAFile()
        {
            string errorLog = "";
            // Same contract as LoadSPBFile, but through the base's SPBA loader.
            ServiceState state = LoadZipAndEncryptFileForSPBA(ref errorLog);

            if (state == ServiceState.Failed)
                IsPhonebookComputerErrorLoad = true;

            return state;
        }

        /// <summary>
        /// Replaces _data with the content of the decrypted payload stream. The stream is copied
        /// into a cleaned in-memory buffer, then parsed either by the manual reader walk or by
        /// XmlSerializer depending on headerData.version. Afterwards photos are extracted and
        /// sync-account profiles rebuilt. It returns None on success and Failed only for the
        /// not-an-SPB case; it never reports Loaded.
        /// </summary>
        public override ServiceState loadOriginalData(HeaderData headerData, Stream dataStream)
        {
            ServiceState lastState = ServiceState.None;
            
            MemoryStream memoryStream = new MemoryStream();
            long size = dataStream.Length;
            long readSize;
            // Chunk size 0x1FFFFFF is 33,554,431 bytes. A 70,000,000-byte payload is processed as
            // 33,554,431 + 33,554,431 + 2,891,138 bytes, each chunk decoded as UTF-8, passed
            // through SanitizeXmlString and re-encoded into memoryStream.
            const long readStep = 0x1FFFFFF;
            while (size > 0)
            {
                if (size > readStep)
                {
                    readSize = readStep;
                    size -= readStep;
                }
                else
                {
                    readSize = size;
                    size = 0;
                }
                
                byte[] buffer = new byte[(int)readSize];
                dataStream.Read(buffer, 0, (int)readSize);

                string content = Encoding.UTF8.GetString(buffer);
                content = SanitizeXmlString(content);
                buffer = Encoding.UTF8.GetBytes(content);
                memoryStream.Write(buffer, 0, buffer.Length);
            }
            // Both streams are rewound. The reader below starts at the first byte of the cleaned
            // copy, and dataStream stays open until the finally block closes it.
            memoryStream.Seek(0, SeekOrigin.Begin);
            dataStream.Seek(0, SeekOrigin.Begin);

            XmlTextReader myReader = new XmlTextReader(memoryStream);
            // A null XmlResolver keeps the reader from fetching external DTDs or entities that the
            // file refers to.
            myReader.XmlResolver = null;

            try
            {
                // Header versions containing either of the two marker substrings take the
                // hand-written reader walk; every other version goes to XmlSerializer.
                if (headerData.version.Contains("Kies3") || headerData.version.Contains("Kies4"))
                {
                    // Starts from an empty object. Each list element found anywhere in the
                    // document is appended to by its Insert* method, so a repeated list adds
                    // entries rather than replacing them.
                    _data = new PhoneBookData();
                    // Set after ReadElementContentAs, which already leaves the reader on the node
                    // after the element's end tag. The next pass must examine that node instead of
                    // reading past it, or a following sibling such as the next list would be
                    // missed.
                    bool bMovePointer = false;

                    while (!myReader.EOF)
                    {
                        if (!bMovePointer)
                            myReader.Read();
                        else
                            bMovePointer = false;

                        // Empty elements are ignored, so an empty list element leaves that list as
                        // PhoneBookData created it.
                        if (myReader.NodeType == XmlNodeType.Element && !myReader.IsEmptyElement)
                        {
                            //PhonebookItem SET
                            if (myReader.IsStartElement("dataList"))
                            {
                                InsertPhonebookItems(myReader);
                            }

                            //Phonebook Group SET
                            else if (myReader.IsStartElement("groupList"))
                            {
                                InsertPhonebookGroupItem(myReader);
                            }

                            //Phonebook Group Match Item SET
                            else if (myReader.IsStartElement("matchList"))
                            {
                                InsertPhonebookGroupMatchItem(myReader);
                            }

                            //SaveFromPcToDevice
                            else if (myReader.IsStartElement("SaveFromPcToDevice"))
                            {
                                // bool.Parse accepts "true" or "false" in any case and throws on
                                // anything else, including empty content. That exception ends the
                                // manual walk and is only logged by the general catch below.
                                _data.SaveFromPcToDevice = bool.Parse((string) myReader.ReadElementContentAs(typeof (string), null));
                                bMovePointer = true;
                            }

                            //sync account list set
                            else if (myReader.IsStartElement("syncAccountList"))
                            {
                                InsertPhonebookSycnAccountItem(myReader);
                            }

                            //profile for app
                            else if (myReader.IsStartElement("ProfileContent"))
                            {
                                _data.ProfileContent = (string) myReader.ReadElementContentAs(typeof (string), null);
                                bMovePointer = true;
                            }

                            else if (myReader.IsStartElement("ShortcutList"))
                            {
                                
                            }

                            else if (myReader.IsStartElement("CurrentTwophoneMode"))
                            {
                                _data.CurrentTwophoneMode = (string) myReader.ReadElementContentAs(typeof (string), null);
                                bMovePointer = true;
                            }
                        }
                    }

                    // When the file lists no sync accounts, one local account is built from a
                    // static phonebook profile under CommonApplicationData, so syncAccountList is
                    // not empty once this branch completes.
                    if (_data.syncAccountList.Count == 0)
                    {
                        string localProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Quavilor\DeviceProfile\Static\Local\Phonebook.xml";

                        PhoneBookData lowData = new PhoneBookData();
                        // The same profile file is used twice: once as raw content for
                        // DeviceProfileContent and once parsed into an IDeviceProfile for the
                        // PhonebookProfile.
                        lowData.SetProfileContent(null, localProfilePath);
                        IDeviceProfile deviceProperty = PimsProfile.CreateDeviceProfileFromFile(localProfilePath);
                        IPimsProfile phonebookProfile = new PhonebookProfile(deviceProperty);

                        SyncAccountInfo curLocalAccountInfo = new SyncAccountInfo();
                        curLocalAccountInfo.DeviceProfileContent = lowData.ProfileContent;
                        curLocalAccountInfo.Profile = phonebookProfile as PhonebookProfile;
                        // Fixed local-account name. The final profile loop passes names through
                        // SyncAccountInfo.IsLocalName to set IsAccount.
                        curLocalAccountInfo.Name = "vnd.sec.contact.phone;vnd.sec.contact.phone";

                        _data.syncAccountList.Add(curLocalAccountInfo);
                    }

                }
                else
                {
                    // Other versions are mapped by XmlSerializer straight onto PhoneBookData with
                    // the same default namespace that MakeOriginalDataTempFile writes.
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(PhoneBookData), "Kies.Common.Data");

                    _data = (PhoneBookData)xmlSerializer.Deserialize(myReader);
                }

            }
            catch (InvalidOperationException e)
            {
                // XmlSerializer throws InvalidOperationException when the document does not match
                // its mapping; the retry uses a second default namespace on the same reader. A
                // null result is treated as a file that is not SPB: the error goes into _eventArgs
                // and Failed is returned, with the finally block still closing dataStream.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(PhoneBookData), "CalleVex.Common.Data");

                _data = (PhoneBookData)xmlSerializer.Deserialize(myReader);
                if (_data == null) // Fake File Check
                {
                    // The event args record LoadingFailed, the exception from the first attempt
                    // and the current State as PrevState.
                    ServiceEventArgs serviceEventArgs = new ServiceEventArgs();
                    serviceEventArgs.err = SerivceErrorReason.LoadingFailed;
                    serviceEventArgs.errExcetion = e;
                    _eventArgs = serviceEventArgs;

                    Log(string.Format("{0} : SPB형식이 파일이 아닌 Fake파일", FileName));

                    serviceEventArgs.PrevState = State;
                    return ServiceState.Failed;
                }
            }
            catch (Exception e)
            {
                // Any other exception, including one thrown inside the manual walk, is only
                // logged; loading continues with whatever _data holds at that point.
                Log(string.Format(e.ToString(), new object[0]));
            }
            finally
            {
                // dataStream is closed on every exit from the try, including the Failed return, so
                // it cannot be read again after this method.
                dataStream.Close();
                dataStream.Dispose();
            }

            // Payloads whose header version is exactly "0.95" are rebuilt by
            // Convert1_0DataTo1_15Data and returned at once; photo extraction and profile
            // rebuilding below do not run for them.
            if (headerData.version == "0.95")
            {
                Convert1_0DataTo1_15Data();
                return lastState;
            }

            // The registry value defaults to "false". Only a value that parses as true keeps
            // photos as base64 in PhotoDecode without writing thumbnail files; an unparsable value
            // leaves the flag false.
            string tmpValue = RegistryManager.GetDataEx("", "DelayedPhotoLoadingMode", "false") as string;
            bool bDelayedPhotoLoadingMode = false;
            if (!string.IsNullOrEmpty(tmpValue))
                bool.TryParse(tmpValue, out bDelayedPhotoLoadingMode);

            // thumbnail path 생성.
            if (!bDelayedPhotoLoadingMode)
            {
                if (_data != null)
                {
                    PhonebookItem item = null;
                    // A foreach variable cannot be passed by ref, hence the copy into item.
                    // MakePhotoEncode changes properties of the same object, so the list entries
                    // see the new ThumbNailPath or Photo_Type.
                    foreach (PhonebookItem curItem in _data.dataList)
                    {
                        item = curItem;                        
                        MakePhotoEncode(ref item);
                    }
                }
            }

            // Each account's embedded base64 profile is written to a temp file, parsed and wrapped
            // as its PhonebookProfile, with IsAccount true only for names IsLocalName rejects.
            // Accounts without content get a null Profile. Either way this replaces any Profile
            // that FillSyncAccountItemInfo read from the XML.
            foreach (SyncAccountInfo info in _data.syncAccountList)
            {
                if (!string.IsNullOrEmpty(info.DeviceProfileContent))
                {
                    string deviceProfilePath = GetTempProfileFileFromContent(info.DeviceProfileContent);
                    IDeviceProfile deviceProperty = CalendarLocalService.GetDeviceProfileFromFile(deviceProfilePath);
                    info.Profile = new PhonebookProfile(deviceProperty);
                    info.Profile.IsAccount = !SyncAccountInfo.IsLocalName(info.Name);
                }
                else
                {
                    info.Profile = null;
                }
            }
            return lastState;
        }

        /// <summary>
        /// Fills _data from the extracted SPBA entry files, appending to anything already there.
        /// Every GROUPBULK.BIN is read before any CONTACT.BIN because vCardUtil.Read receives the
        /// group list to resolve each contact's groups. File names are compared upper-cased, so
        /// "contact.bin" matches too, and other files are ignored.
        /// </summary>
        public override ServiceState loadOriginalvCardData(HeaderData headerData, ArrayList fileList)
        {
            VCardUtil vCardUtil = new VCardUtil();
            // This is a static flag, so it stays set for any later VCardUtil use in the process.
            VCardUtil.LoadSPBA = true;

            try
            {
                if (_data == null)
                {
                    _data = new PhoneBookData();
                }

                foreach (string groupFile in fileList)
                {
                    if (Path.GetFileName(groupFile).ToUpper() == "GROUPBULK.BIN")
                    {
                        PhoneBookGroupItems groupItems = vCardUtil.ReadGroup(groupFile);
                        groupItems.ForEach(groupItem => _data.groupList.Add(groupItem));
                    }
                }

                foreach (string contactFile in fileList)
                {
                    if (Path.GetFileName(contactFile).ToUpper() == "CONTACT.BIN")
                    {
                        PhonebookItems contactItems = vCardUtil.Read(contactFile, _data.groupList);
                        contactItems.ForEach(contactItem => _data.dataList.Add(contactItem));
                    }
                }
            }
            catch (Exception e)
            {
                // A read failure returns Failed, keeping in _data whatever groups and contacts
                // were added before the exception.
                Log("VCARD Load Exception " + e.ToString());
                return ServiceState.Failed;
            }

            // Membership is then turned into match entries: for each contact and each of its
            // groups, MakeGroupMatchItem links the contact's RecordID to the RecordID of the first
            // group with that name. A contact in two groups yields two entries; a name not in
            // groupList yields none.
            foreach (PhonebookItem item in _data.dataList)
            {
                foreach (PhoneBookGroupItem group in item.Groups)
                {
                    MakeGroupMatchItem(item.RecordID, group.GroupName);
                }
            }

            return ServiceState.Loaded;
        }

        public ServiceState LoadSPBFileForReStore()
        {
            return ServiceState.None;
        }

        /// <summary>
        /// Consumes at most one child element of a PhonebookItem or ContactStoreItem and stores its
        /// value on item. It first skips to the next element, returning at once on the item's end
        /// tag, handles that element by upper-cased name, then skips trailing non-element nodes.
        /// Callers loop until the reader stands on the item's end tag and issue their own Read when
        /// the node name did not change, so unknown or empty elements cannot stall them. The same
        /// item object is returned.
        /// </summary>
        private PhonebookItem FillPhonebookItemInfo(XmlReader reader, PhonebookItem item)
        {
            // Leading whitespace, text and end tags are skipped; reaching the item's own end tag
            // ends the item without changes.
            if (reader.NodeType != XmlNodeType.Element)
            {
                if (reader.Name == "PhonebookItem" || reader.Name == "ContactStoreItem")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        return item;
                }

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                        break;
                    else if (reader.Name == "PhonebookItem" || reader.Name == "ContactStoreItem")
                    {
                        if (reader.NodeType == XmlNodeType.EndElement)
                            return item;
                    }
                }
            }

            // Scalar fields use ReadElementContentAs, which consumes the start tag, text and end
            // tag and leaves the reader on the following node. Field names are matched through
            // ToUpper, so case does not matter, while wrapper names such as PhonebookItem are
            // compared exactly.
            if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
            {
                if (reader.Name.ToUpper() == "BIRTHDAYSTRING")
                {
                    item.BirthdayString = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "RECORDID")
                {
                    // An empty RECORDID keeps the item's default; a non-numeric value makes
                    // int.Parse throw FormatException, which ends the whole manual walk.
                    string sTemp = (string)reader.ReadElementContentAs(typeof(string), null);
                    if (!string.IsNullOrEmpty(sTemp))
                        item.RecordID = int.Parse(sTemp);
                }
                else if (reader.Name.ToUpper() == "TITLENAME")
                {
                    item.TitleName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "FIRSTNAME")
                {
                    item.FirstName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "MIDDLENAME")
                {
                    item.MiddleName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "LASTNAME")
                {
                    item.LastName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "SUFFIXNAME")
                {
                    item.SuffixName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "DISPLAYNAME")
                {
                    item.DisplayName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "READINGFIRSTNAME")
                {
                    item.ReadingFirstName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "READINGLASTNAME")
                {
                    item.ReadingLastName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "READINGMIDDLENAME")
                {
                    item.ReadingMiddleName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "NICKNAMELIST" && !reader.IsEmptyElement)
                {
                    // Every list field follows this pattern. The outer loop walks the list's
                    // children until the list's end tag; for each named node an inner loop reads
                    // until the entry's end tag (NormalData here), creating the entry at the first
                    // element it meets and filling fields from child text. The entry is added
                    // after its end tag or at end of document.
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "NICKNAMELIST" && (reader.NodeType == XmlNodeType.EndElement))
                            break;

                        // Whitespace and text nodes have an empty Name, so only element and
                        // end-tag nodes start an entry.
                        if (!string.IsNullOrEmpty(reader.Name))
                        {
                            NormalData normalData = null;
                            // bMovePosition is set when the Read inside a field branch lands on
                            // something other than text, for example the next element when a field
                            // has no text. The next pass then examines that node instead of
                            // reading past it.
                            bool bMovePosition = false;
                            while (!reader.EOF)
                            {
                                if (!bMovePosition)
                                    reader.Read();
                                else
                                    bMovePosition = false;

                                if (reader.NodeType == XmlNodeType.Element && normalData == null)
                                {
                                    normalData = new NormalData();
                                }

                                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                                {
                                    if (reader.Name.ToUpper() == "TYPE")
                                    {
                                        reader.Read();
                                        // Enum.Parse is case-sensitive and throws
                                        // ArgumentException for text that is not a
                                        // CommonTypeElement.TYPE name; the exception propagates
                                        // out of the whole walk.
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.Type = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TYPESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.TypeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "VALUE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.Value = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                }

                                // Only the NormalData end tag closes the entry; end tags of the
                                // TYPE, TYPESTRING and VALUE fields just pass through.
                                if (reader.Name.ToUpper() == "NORMALDATA" && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                            }

                            // An entry with no child elements leaves normalData null, and nothing
                            // is added.
                            if (normalData != null)
                                item.NickNameList.Add(normalData);
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "TELNUM" && !reader.IsEmptyElement)
                {
                    // Phone numbers use the same pattern, but entries end at a TelNumbers end tag
                    // and TELNUM names both the list and the number field inside each entry. The
                    // field's end tag is consumed by the inner loop, so the outer check at the
                    // list level only ever sees the list's own end tag.
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "TELNUM" && (reader.NodeType == XmlNodeType.EndElement))
                            break;

                        if (!string.IsNullOrEmpty(reader.Name))
                        {
                            TelNumbers TelNum = null;
                            bool bMovePosition = false;
                            while (!reader.EOF)
                            {
                                if (!bMovePosition)
                                    reader.Read();
                                else
                                    bMovePosition = false;

                                if (reader.NodeType == XmlNodeType.Element && TelNum == null)
                                {
                                    TelNum = new TelNumbers();
                                }

                                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                                {
                                    if (reader.Name.ToUpper() == "TELTYPE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                        {
                                            // Stored type names are remapped before parsing: "ETC"
                                            // or "NULL" in any case becomes Etc and "SECRETARY"
                                            // becomes VSecretary, so "null" yields TEL_TYPE.Etc.
                                            // Any other text is parsed as is and must exactly
                                            // match a TEL_TYPE name.
                                            if (reader.Value.ToUpper() == "ETC" || reader.Value.ToUpper() == "NULL")
                                            {
                                                string etc = "Etc";
                                                TelNum.Type = (TelNumbers.TEL_TYPE)Enum.Parse(typeof(TelNumbers.TEL_TYPE), etc);
                                            }
                                            else if (reader.Value.ToUpper() == "SECRETARY")
                                            {
                                                string etc = "VSecretary";
                                                TelNum.Type = (TelNumbers.TEL_TYPE)Enum.Parse(typeof(TelNumbers.TEL_TYPE), etc);
                                            }
                                            else
                                                TelNum.Type = (TelNumbers.TEL_TYPE)Enum.Parse(typeof(TelNumbers.TEL_TYPE), reader.Value);
                                        }
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TELNUM")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            TelNum.Value = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TELSHORTCUT")
                                    {
                                        reader.Read();
                                        // int.Parse throws on a non-numeric shortcut, ending the
                                        // walk.
                                        if (reader.NodeType == XmlNodeType.Text)
                                            TelNum.TelShortCut = int.Parse(reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TYPESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            TelNum.TypeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                }

                                if (reader.Name.ToUpper() == "TELNUMBERS" && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                            }

                            if (TelNum != null)
                                item.TelNum.Add(TelNum);
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "EMAIL" && !reader.IsEmptyElement)
                {
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "EMAIL" && (reader.NodeType == XmlNodeType.EndElement))
                            break;

                        if (!string.IsNullOrEmpty(reader.Name))
                        {
                            NormalData normalData = null;
                            bool bMovePosition = false;
                            while (!reader.EOF)
                            {
                                if (!bMovePosition)
                                    reader.Read();
                                else
                                    bMovePosition = false;

                                if (reader.NodeType == XmlNodeType.Element && normalData == null)
                                {
                                    normalData = new NormalData();
                                }

                                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                                {
                                    if (reader.Name.ToUpper() == "TYPE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                        {
                                            // For e-mail a stored type "BUSINESS", in any case, is
                                            // mapped to Office before parsing; other names are
                                            // parsed unchanged.
                                            if (reader.Value.ToUpper() == "BUSINESS")
                                            {
                                                string etc = "Office";
                                                normalData.Type = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), etc);
                                            }
                                            else
                                                normalData.Type = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), reader.Value);
                                        }
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TYPESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.TypeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "VALUE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.Value = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                }

                                if (reader.Name.ToUpper() == "NORMALDATA" && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                            }

                            if (normalData != null)
                                item.Email.Add(normalData);
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "URL" && !reader.IsEmptyElement)
                {
                    // URLs follow the NormalData pattern with no type remapping.
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "URL" && (reader.NodeType == XmlNodeType.EndElement))
                            break;

                        if (!string.IsNullOrEmpty(reader.Name))
                        {
                            NormalData normalData = null;
                            bool bMovePosition = false;
                            while (!reader.EOF)
                            {
                                if (!bMovePosition)
                                    reader.Read();
                                else
                                    bMovePosition = false;

                                if (reader.NodeType == XmlNodeType.Element && normalData == null)
                                {
                                    normalData = new NormalData();
                                }

                                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                                {
                                    if (reader.Name.ToUpper() == "TYPE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.Type = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TYPESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.TypeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "VALUE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.Value = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                }

                                if (reader.Name.ToUpper() == "NORMALDATA" && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                            }

                            if (normalData != null)
                                item.Url.Add(normalData);
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "MESSENGER" && !reader.IsEmptyElement)
                {
                    // Messenger entries follow the NormalData pattern with no type remapping.
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "MESSENGER" && (reader.NodeType == XmlNodeType.EndElement))
                            break;

                        if (!string.IsNullOrEmpty(reader.Name))
                        {
                            NormalData normalData = null;
                            bool bMovePosition = false;
                            while (!reader.EOF)
                            {
                                if (!bMovePosition)
                                    reader.Read();
                                else
                                    bMovePosition = false;

                                if (reader.NodeType == XmlNodeType.Element && normalData == null)
                                {
                                    normalData = new NormalData();
                                }

                                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                                {
                                    if (reader.Name.ToUpper() == "TYPE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.Type = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TYPESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.TypeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "VALUE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.Value = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                }

                                if (reader.Name.ToUpper() == "NORMALDATA" && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                            }

                            if (normalData != null)
                                item.Messenger.Add(normalData);
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "ADDRESS" && !reader.IsEmptyElement)
                {
                    // Address entries end at an Addresses end tag and fill the many address
                    // fields; as for e-mail, type "BUSINESS" maps to Office.
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "ADDRESS" && (reader.NodeType == XmlNodeType.EndElement))
                            break;

                        if (!string.IsNullOrEmpty(reader.Name))
                        {
                            Addresses address = null;
                            bool bMovePosition = false;
                            while (!reader.EOF)
                            {
                                if (!bMovePosition)
                                    reader.Read();
                                else
                                    bMovePosition = false;

                                if (reader.NodeType == XmlNodeType.Element && address == null)
                                {
                                    address = new Addresses();
                                }

                                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                                {
                                    if (reader.Name.ToUpper() == "TYPE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                        {
                                            if (reader.Value.ToUpper() == "BUSINESS")
                                            {
                                                string etc = "Office";
                                                address.AddrType = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), etc);
                                            }
                                            else
                                                address.AddrType = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), reader.Value);
                                        }
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TYPESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            address.TypeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "DOMESTICTYPE")
                                    {
                                        reader.Read();
                                        // DOMESTICTYPE must exactly match an
                                        // Addresses.DOMESTIC_TYPE name or Enum.Parse throws.
                                        if (reader.NodeType == XmlNodeType.Text)
                                            address.DomesticType = (Addresses.DOMESTIC_TYPE)Enum.Parse(typeof(Addresses.DOMESTIC_TYPE), reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "ADDRCOUNTRY")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            address.AddrCountry = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "ADDRREGION")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            address.AddrRegion = reader.Value;
                                    }
                                    else if (reader.Name.ToUpper() == "ADDRLOCALITY")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            address.AddrLocality = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "ADDRSTREET")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            address.AddrStreet = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "ADDREXT")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            address.AddrExt = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "ADDRPOBOX")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            address.AddrPobox = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "ADDRPOSTALCODE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            address.AddrPostalCode = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "NEIGHBORHOOD")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            address.AddrNeighbor = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                }

                                if (reader.Name.ToUpper() == "ADDRESSES" && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                            }

                            if (address != null)
                                item.Address.Add(address);
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "COMPANYLIST" && !reader.IsEmptyElement)
                {
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "COMPANYLIST" && (reader.NodeType == XmlNodeType.EndElement))
                            break;

                        if (!string.IsNullOrEmpty(reader.Name))
                        {
                            Organization organization = null;
                            bool bMovePosition = false;
                            while (!reader.EOF)
                            {
                                if (!bMovePosition)
                                    reader.Read();
                                else
                                    bMovePosition = false;

                                if (reader.NodeType == XmlNodeType.Element && organization == null)
                                {
                                    organization = new Organization();
                                }

                                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                                {
                                    if (reader.Name.ToUpper() == "TYPE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                        {
                                            // For companies "BUSINESS" maps to Work, unlike e-mail
                                            // and addresses, where it maps to Office.
                                            if (reader.Value.ToUpper() == "BUSINESS")
                                                organization.Type = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), (string)"Work");
                                            else
                                                organization.Type = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), reader.Value);
                                        }
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TYPESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            organization.TypeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "NAME")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            organization.Name = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "DEPARTMENT")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            organization.Department = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "POSITION")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            organization.Position = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                }

                                if (reader.Name.ToUpper() == "ORGANIZATION" && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                            }

                            if (organization != null)
                                item.CompanyList.Add(organization);
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "MEMOLIST" && !reader.IsEmptyElement)
                {
                    // Memo entries follow the NormalData pattern with no type remapping.
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "MEMOLIST" && (reader.NodeType == XmlNodeType.EndElement))
                            break;

                        if (!string.IsNullOrEmpty(reader.Name))
                        {
                            NormalData normalData = null;
                            bool bMovePosition = false;
                            while (!reader.EOF)
                            {
                                if (!bMovePosition)
                                    reader.Read();
                                else
                                    bMovePosition = false;

                                if (reader.NodeType == XmlNodeType.Element && normalData == null)
                                {
                                    normalData = new NormalData();
                                }

                                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                                {
                                    if (reader.Name.ToUpper() == "TYPE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.Type = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TYPESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.TypeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "VALUE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.Value = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                }

                                if (reader.Name.ToUpper() == "NORMALDATA" && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                            }

                            if (normalData != null)
                                item.MemoList.Add(normalData);
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "EVENTLIST" && !reader.IsEmptyElement)
                {
                    // Event entries end at an EventDay end tag and carry a type, a raw date
                    // string, a parsed date and an integer date type.
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "EVENTLIST" && (reader.NodeType == XmlNodeType.EndElement))
                            break;

                        if (!string.IsNullOrEmpty(reader.Name))
                        {
                            EventDay eventday = null;
                            bool bMovePosition = false;
                            while (!reader.EOF)
                            {
                                if (!bMovePosition)
                                    reader.Read();
                                else
                                    bMovePosition = false;

                                if (reader.NodeType == XmlNodeType.Element && eventday == null)
                                {
                                    eventday = new EventDay();
                                }

                                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                                {
                                    if (reader.Name.ToUpper() == "TYPE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            eventday.Type = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TYPESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            eventday.TypeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "DATETIMESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            eventday.DateTimeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "DATE")
                                    {
                                        reader.Read();
                                        // DateTime.Parse uses the current culture, so a date
                                        // written in another culture's format may parse to a
                                        // different day or throw.
                                        if (reader.NodeType == XmlNodeType.Text)
                                            eventday.Date = DateTime.Parse(reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "DATETYPE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            eventday.DateType = int.Parse(reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                }

                                if (reader.Name.ToUpper() == "EVENTDAY" && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                            }

                            if (eventday != null)
                                item.EventList.Add(eventday);
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "RELATIONLIST" && !reader.IsEmptyElement)
                {
                    // Relation entries follow the NormalData pattern with no type remapping.
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "RELATIONLIST" && (reader.NodeType == XmlNodeType.EndElement))
                            break;

                        if (!string.IsNullOrEmpty(reader.Name))
                        {
                            NormalData normalData = null;
                            bool bMovePosition = false;
                            while (!reader.EOF)
                            {
                                if (!bMovePosition)
                                    reader.Read();
                                else
                                    bMovePosition = false;

                                if (reader.NodeType == XmlNodeType.Element && normalData == null)
                                {
                                    normalData = new NormalData();
                                }

                                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                                {
                                    if (reader.Name.ToUpper() == "TYPE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.Type = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TYPESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.TypeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "VALUE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            normalData.Value = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                }

                                if (reader.Name.ToUpper() == "NORMALDATA" && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                            }

                            if (normalData != null)
                                item.RelationList.Add(normalData);
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "ASSISTANTNAME")
                {
                    item.AssistantName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "ASSISTANTNUMBER")
                {
                    item.AsisstantNumber = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "MANAGER")
                {
                    item.Manager = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "GOVERMENTID")
                {
                    item.GovermentID = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "CUSTOMERID")
                {
                    item.CustomerID = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "ACCOUNT")
                {
                    item.Account = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "SPOUSE")
                {
                    item.Spouse = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "CHILDREN")
                {
                    item.Children = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "BLOODTYPE")
                {
                    item.BloodType = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "HOBBY")
                {
                    item.Hobby = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "OFFICELOCATION")
                {
                    item.OfficeLocation = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "BIRTHDAY")
                {
                    // An empty Birthday keeps the item's default; non-empty text goes through
                    // DateTime.Parse with the current culture.
                    string sTemp = (string)reader.ReadElementContentAs(typeof(string), null);
                    if (!string.IsNullOrEmpty(sTemp))
                        item.Birthday = DateTime.Parse(sTemp);
                }
                else if (reader.Name.ToUpper() == "BIRTHDAYTYPE")
                {
                    // The typed read throws when the content is not an integer, unlike RECORDID,
                    // which tolerates empty text.
                    item.BirthdayType = (int)reader.ReadElementContentAs(typeof(int), null);
                }
                else if (reader.Name.ToUpper() == "BIRTHDAYYEAR")
                {
                    string sTemp = (string)reader.ReadElementContentAs(typeof(string), null);
                    if (!string.IsNullOrEmpty(sTemp))
                        item.BirthdayYear = bool.Parse(sTemp);
                }
                else if (reader.Name.ToUpper() == "FAVORITE")
                {
                    // bool.Parse throws on empty or other text, so an element like
                    // <Favorite></Favorite> ends the walk.
                    item.Favorite = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                }
                else if (reader.Name.ToUpper() == "ANNIVERSARYS" && !reader.IsEmptyElement)
                {
                    // Same EventDay pattern, filling Anniversarys; the single Anniversary date
                    // below is a separate scalar field.
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "ANNIVERSARYS" && (reader.NodeType == XmlNodeType.EndElement))
                            break;

                        if (!string.IsNullOrEmpty(reader.Name))
                        {
                            EventDay eventday = null;
                            bool bMovePosition = false;
                            while (!reader.EOF)
                            {
                                if (!bMovePosition)
                                    reader.Read();
                                else
                                    bMovePosition = false;

                                if (reader.NodeType == XmlNodeType.Element && eventday == null)
                                {
                                    eventday = new EventDay();
                                }

                                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                                {
                                    if (reader.Name.ToUpper() == "TYPE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            eventday.Type = (CommonTypeElement.TYPE)Enum.Parse(typeof(CommonTypeElement.TYPE), reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "TYPESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            eventday.TypeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "DATETIMESTRING")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            eventday.DateTimeString = reader.Value;
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "DATE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            eventday.Date = DateTime.Parse(reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                    else if (reader.Name.ToUpper() == "DATETYPE")
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                            eventday.DateType = int.Parse(reader.Value);
                                        else
                                            bMovePosition = true;
                                    }
                                }

                                if (reader.Name.ToUpper() == "EVENTDAY" && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                            }

                            if (eventday != null)
                                item.Anniversarys.Add(eventday);
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "NICKNAME")
                {
                    item.NickName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "COMPANYNAME")
                {
                    item.CompanyName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "DEPARTMENT")
                {
                    item.Department = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "JOBTITLE")
                {
                    item.JobTitle = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "MEMO")
                {
                    item.Memo = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "ANNIVERSARY")
                {
                    string sTemp = (string)reader.ReadElementContentAs(typeof(string), null);
                    if (!string.IsNullOrEmpty(sTemp))
                        item.Anniversary = DateTime.Parse(sTemp);
                }
                else if (reader.Name.ToUpper() == "ANNIVERSARYTYPE")
                {
                    string sTemp = (string)reader.ReadElementContentAs(typeof(string), null);
                    if (!string.IsNullOrEmpty(sTemp))
                        item.AnniversaryType = int.Parse(sTemp);
                }
                else if (reader.Name.ToUpper() == "PHOTO_TYPE")
                {
                    item.Photo_Type = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "THUMBNAILPATH")
                {
                    item.ThumbNailPath = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "PHOTO")
                {
                    item.Photo = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "PHOTODECODE")
                {
                    item.PhotoDecode = (string)reader.ReadElementContentAs(typeof(string), null);
                }

                else if (reader.Name.ToUpper() == "ACTION_CODE")
                {
                    // Read as a 64-bit integer; non-numeric content throws.
                    item.Action_Code = (long)reader.ReadElementContentAs(typeof(long), null);
                }

                else if (reader.Name.ToUpper() == "VOICERECOGNITION")
                {
                    item.VoiceRecognition = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                }
                else if (reader.Name.ToUpper() == "TWOPHONEMODE")
                {
                    item.TwophoneMode = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "SYNCACCOUNTNAME")
                {
                    item.SyncAccountName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "FILTERNAME")
                {
                    item.FilterName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
            }

            // After a scalar read the reader may already stand on the item's end tag; returning
            // here lets the caller see it and stop.
            if (reader.Name == "PhonebookItem" || reader.Name == "ContactStoreItem")
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    return item;
                }
            }

            // Otherwise trailing whitespace and end tags are skipped up to the next element or the
            // item's end tag, so the next call starts on a field.
            if (reader.NodeType != XmlNodeType.Element)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                        break;
                    else if (reader.Name == "PhonebookItem" || reader.Name == "ContactStoreItem")
                    {
                        if (reader.NodeType == XmlNodeType.EndElement)
                            break;
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Group counterpart of FillPhonebookItemInfo with the same one-element-per-call contract.
        /// It accepts three wrapper names, PhoneBookGroupItem, DefaultGroup and
        /// ContactGroupStoreItem, so it serves groupList entries, a sync account's Groups and its
        /// DefaultGroup.
        /// </summary>
        private PhoneBookGroupItem FillGroupItemInfo(XmlReader reader, PhoneBookGroupItem item)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                if (reader.Name == "PhoneBookGroupItem" || reader.Name == "DefaultGroup" || reader.Name == "ContactGroupStoreItem")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        return item;
                }

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                        break;

                    if (reader.Name == "PhoneBookGroupItem" || reader.Name == "DefaultGroup" || reader.Name == "ContactGroupStoreItem")
                    {
                        if (reader.NodeType == XmlNodeType.EndElement)
                            return item;
                    }
                }
            }

            if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
            {
                if (reader.Name.ToUpper() == "GROUPNAME")
                {
                    item.GroupName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "DISPLAYGROUPNAME")
                {
                    item.DisplayGroupName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "SYNCACCOUNTNAME")
                {
                    item.SyncAccountName = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "ITEMS" && !reader.IsEmptyElement)
                {
                    // Contacts embedded in a group are parsed with FillPhonebookItemInfo under the
                    // same caller loop as InsertPhonebookItems and stored in the group's Items,
                    // not in _data.dataList.
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "ITEMS" && (reader.NodeType == XmlNodeType.EndElement))
                            break;

                        if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                        {
                            //item SET
                            if (reader.IsStartElement("PhonebookItem") || reader.IsStartElement("ContactStoreItem")) 
                            {
                                // Steps off the item's start tag before the first Fill call.
                                // InsertPhonebookItems does not do this; there the first call
                                // falls through on the start tag and the preTagName check supplies
                                // the Read.
                                reader.Read();
                                PhonebookItem phonebookItem = new PhonebookItem();
                                string preTagName = string.Empty;
                                while (!reader.EOF)
                                {
                                    preTagName = reader.Name;
                                    phonebookItem = (PhonebookItem)FillPhonebookItemInfo(reader, phonebookItem);

                                    if ((reader.Name == "PhonebookItem" || reader.Name == "ContactStoreItem") && (reader.NodeType == XmlNodeType.EndElement))
                                    {
                                        break;
                                    }
                                    // Fill leaves the reader on a node with the same name when it
                                    // consumed nothing, for example an unmatched or empty element,
                                    // and this Read guarantees progress. After a scalar read the
                                    // name differs, so no Read is added and the node Fill stopped
                                    // on is not skipped.
                                    if (preTagName == reader.Name)
                                        reader.Read();
                                }

                                item.Items.Add(phonebookItem);
                            }
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "RECORDID")
                {
                    // This and the other numeric group fields use typed reads, so non-integer
                    // content throws.
                    item.RecordID = (int)reader.ReadElementContentAs(typeof(int), null);
                }
                else if (reader.Name.ToUpper() == "ATTRIBUTE")
                {
                    item.Attribute = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "ICON_GROUP_INDEX")
                {
                    item.ICON_GROUP_INDEX = (int)reader.ReadElementContentAs(typeof(int), null);
                }
                else if (reader.Name.ToUpper() == "ICON_INDEX")
                {
                    item.ICON_INDEX = (int)reader.ReadElementContentAs(typeof(int), null);
                }
                else if (reader.Name.ToUpper() == "PTIMESTAMP")
                {
                    item.PTIMESTAMP = (int)reader.ReadElementContentAs(typeof(int), null);
                }
                else if (reader.Name.ToUpper() == "SAVE_TIME")
                {
                    item.SAVE_TIME = (int)reader.ReadElementContentAs(typeof(int), null);
                }
                else if (reader.Name.ToUpper() == "PCFLAG")
                {
                    item.PCFLAG = (int)reader.ReadElementContentAs(typeof(int), null);
                }
                else if (reader.Name.ToUpper() == "WEBFLAG")
                {
                    item.WEBFLAG = (int)reader.ReadElementContentAs(typeof(int), null);
                }
                else if (reader.Name.ToUpper() == "MODE")
                {
                    item.MODE = (int)reader.ReadElementContentAs(typeof(int), null);
                }
            }

            if (reader.Name == "PhoneBookGroupItem" || reader.Name == "DefaultGroup" || reader.Name == "ContactGroupStoreItem")
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                    return item;
            }

            if (reader.NodeType != XmlNodeType.Element)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                        break;
                    if (reader.Name == "PhoneBookGroupItem" || reader.Name == "DefaultGroup" || reader.Name == "ContactGroupStoreItem")
                    {
                        if (reader.NodeType == XmlNodeType.EndElement)
                            break;
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Accepts both GroupMacthItem and GroupMatchItem as the wrapper, so files using either
        /// spelling load into the same type.
        /// </summary>
        private GroupMacthItem FillGroupMatchItemInfo(XmlReader reader, GroupMacthItem item)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                if (reader.Name == "GroupMacthItem" || reader.Name == "GroupMatchItem")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        return item;
                }

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                        break;
                    else if (reader.Name == "GroupMacthItem" || reader.Name == "GroupMatchItem")
                    {
                        if (reader.NodeType == XmlNodeType.EndElement)
                            return item;
                    }
                }
            }

            if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
            {
                if (reader.Name.ToUpper() == "RECORDID")
                {
                    item.RecordID = (int)reader.ReadElementContentAs(typeof(int), null);
                }
                else if (reader.Name.ToUpper() == "PB_ID")
                {
                    item.PB_ID = (int)reader.ReadElementContentAs(typeof(int), null);
                }
                else if (reader.Name.ToUpper() == "GROUP_ID")
                {
                    item.GROUP_ID = (int)reader.ReadElementContentAs(typeof(int), null);
                }
                else if (reader.Name.ToUpper() == "BCHANGED")
                {
                    // bool.Parse throws on anything but "true" or "false" in any case.
                    item.bChanged = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                }
            }

            if (reader.Name == "GroupMacthItem" || reader.Name == "GroupMatchItem")
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                    return item;
            }

            if (reader.NodeType != XmlNodeType.Element)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                        break;
                    else if (reader.Name == "GroupMacthItem" || reader.Name == "GroupMatchItem")
                    {
                        if (reader.NodeType == XmlNodeType.EndElement)
                            return item;
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Sync-account counterpart of the other Fill methods: one element per call, ending on the
        /// SyncAccountInfo end tag. Nested groups, the default group and the profile are parsed in
        /// place by their own loops inside this call.
        /// </summary>
        private SyncAccountInfo FillSyncAccountItemInfo(XmlReader reader, SyncAccountInfo item)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                if (reader.Name == "SyncAccountInfo")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        return item;
                }

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                        break;
                }
            }

            if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
            {
                // Only PhoneBookGroupItem children are read; each is parsed with FillGroupItemInfo
                // until its end tag and added to the account's Groups.
                if (reader.Name.ToUpper() == "GROUPS")
                {
                    while (reader.Read())
                    {
                        if (reader.Name.ToUpper() == "GROUPS" && reader.NodeType == XmlNodeType.EndElement)
                            break;

                        if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                        {
                            //group SET
                            if (reader.IsStartElement("PhoneBookGroupItem"))
                            {
                                reader.Read();
                                PhoneBookGroupItem groupItem = new PhoneBookGroupItem();
                                string preTagName = string.Empty;
                                while (!reader.EOF)
                                {
                                    preTagName = reader.Name;
                                    groupItem = (PhoneBookGroupItem)FillGroupItemInfo(reader, groupItem);
                                    if (reader.Name == "PhoneBookGroupItem" && reader.NodeType == XmlNodeType.EndElement)
                                        break;
                                    if (preTagName == reader.Name)
                                        reader.Read();
                                }

                                item.Groups.Add(groupItem);
                            }
                        }
                    }
                }
                else if (reader.Name.ToUpper() == "NAME")
                {
                    item.Name = (string)reader.ReadElementContentAs(typeof(string), null);
                }
                else if (reader.Name.ToUpper() == "ID")
                {
                    item.ID = (int)reader.ReadElementContentAs(typeof(int), null);
                }
                else if (reader.Name.ToUpper() == "DEFAULTGROUP")
                {
                    // The DefaultGroup element is parsed in place as one group. The loop stops at
                    // its end tag, which FillGroupItemInfo also treats as a wrapper end.
                    reader.Read();
                    PhoneBookGroupItem defaultItem = new PhoneBookGroupItem();
                    string preTagName = string.Empty;
                    while (!reader.EOF)
                    {
                        preTagName = reader.Name;
                        defaultItem = (PhoneBookGroupItem)FillGroupItemInfo(reader, defaultItem);
                        if (reader.Name == "DefaultGroup" && reader.NodeType == XmlNodeType.EndElement)
                            break;
                        if (preTagName == reader.Name)
                            reader.Read();
                    }

                    item.DefaultGroup = defaultItem;
                }
                else if (reader.Name.ToUpper() == "PROFILE")
                {
                    // Only three profile values are restored: IsPlatformSpace, IsAccount from the
                    // ISACCOUT element and TargetMarket; other children are skipped.
                    // loadOriginalData's final account loop later replaces this Profile, either
                    // with one built from DeviceProfileContent or with null.
                    reader.Read();
                    PhonebookProfile tempProfile = new PhonebookProfile();
                    string preTagName = string.Empty;
                    while (!reader.EOF)
                    {
                        preTagName = reader.Name;
                        if (reader.NodeType != XmlNodeType.Element)
                        {
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element || (reader.Name.ToUpper() == "PROFILE" && (reader.NodeType == XmlNodeType.EndElement)))
                                    break;
                            }
                        }
                        if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                        {
                            if (reader.Name.ToUpper() == "ISPLATFORMSPACE")
                            {
                                tempProfile.IsPlatformSpace = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                            }
                            else if (reader.Name.ToUpper() == "ISACCOUT")
                            {
                                tempProfile.IsAccount = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                            }
                            else if (reader.Name.ToUpper() == "TARGETMARKET")
                            {
                                tempProfile.TargetMarket = (string)reader.ReadElementContentAs(typeof(string), null);
                            }
                        }
                        if (reader.Name == "Profile" && reader.NodeType == XmlNodeType.EndElement)
                            break;
                        if (reader.NodeType != XmlNodeType.Element)
                        {
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element)
                                    break;
                            }
                        }
                        if (preTagName == reader.Name)
                            reader.Read();
                    }

                    item.Profile = tempProfile;
                }
                else if (reader.Name.ToUpper() == "DEVICEPROFILECONTENT")
                {
                    // Kept as the raw base64 string; loadOriginalData decodes it into a temp file
                    // and builds the profile from that file.
                    item.DeviceProfileContent = (string)reader.ReadElementContentAs(typeof(string), null);
                }
            }

            if (reader.Name == "SyncAccountInfo")
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                    return item;
            }

            if (reader.NodeType != XmlNodeType.Element)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                        break;
                }
            }

            return item;
        }

        /// <summary>
        /// Walks a dataList element: each non-empty PhonebookItem or ContactStoreItem child becomes
        /// a new item, filled by repeated FillPhonebookItemInfo calls and appended to
        /// _data.dataList. It returns at the dataList end tag, or when the reader reaches end of
        /// document.
        /// </summary>
        private void InsertPhonebookItems(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.Name == "dataList" && (reader.NodeType == XmlNodeType.EndElement))
                    return;
                else
                {
                    if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                    {
                        if (reader.IsStartElement("PhonebookItem") || reader.IsStartElement("ContactStoreItem"))
                        {
                            PhonebookItem item = new PhonebookItem();
                            string preTagName = string.Empty;
                            while (!reader.EOF)
                            {
                                preTagName = reader.Name;

                                item = (PhonebookItem)FillPhonebookItemInfo(reader, item);

                                if ((reader.Name == "PhonebookItem" || reader.Name == "ContactStoreItem") && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                                if (preTagName == reader.Name)
                                    reader.Read();
                            }
                            _data.dataList.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same walk for groupList, appending to _data.groupList. Here the progress Read comes
        /// before the end-tag test, so an end tag reached by that Read also stops the item.
        /// </summary>
        private void InsertPhonebookGroupItem(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.Name == "groupList" && (reader.NodeType == XmlNodeType.EndElement))
                    return;
                else
                {
                    if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                    {
                        if (reader.IsStartElement("PhoneBookGroupItem") || reader.IsStartElement("ContactGroupStoreItem"))
                        {
                            PhoneBookGroupItem item = new PhoneBookGroupItem();
                            string preTagName = string.Empty;
                            while (!reader.EOF)
                            {
                                preTagName = reader.Name;
                                item = (PhoneBookGroupItem)FillGroupItemInfo(reader, item);
                                if (preTagName == reader.Name)
                                    reader.Read();

                                if ((reader.Name == "PhoneBookGroupItem" || reader.Name == "ContactGroupStoreItem") && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                            }
                            _data.groupList.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same walk for matchList; both wrapper spellings start a GroupMacthItem, which is
        /// appended to _data.matchList.
        /// </summary>
        private void InsertPhonebookGroupMatchItem(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.Name == "matchList" && (reader.NodeType == XmlNodeType.EndElement))
                    return;
                else
                {
                    if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                    {
                        if (reader.IsStartElement("GroupMatchItem") || reader.IsStartElement("GroupMacthItem"))
                        {
                            GroupMacthItem item = new GroupMacthItem();
                            string preTagName = string.Empty;
                            while (!reader.EOF)
                            {
                                preTagName = reader.Name;
                                item = (GroupMacthItem)FillGroupMatchItemInfo(reader, item);

                                if ((reader.Name == "GroupMatchItem" || reader.Name == "GroupMacthItem") && (reader.NodeType == XmlNodeType.EndElement))
                                {
                                    break;
                                }
                                if (preTagName == reader.Name)
                                    reader.Read();
                            }
                            _data.matchList.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same walk for syncAccountList, where only SyncAccountInfo children start an entry
        /// appended to _data.syncAccountList.
        /// </summary>
        private void InsertPhonebookSycnAccountItem(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.Name == "syncAccountList" && (reader.NodeType == XmlNodeType.EndElement))
                    return;
                else
                {
                    if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement && reader.IsStartElement("SyncAccountInfo"))
                    {
                        SyncAccountInfo item = new SyncAccountInfo();
                        string preTagName = string.Empty;
                        while (!reader.EOF)
                        {
                            preTagName = reader.Name;
                            item = (SyncAccountInfo)FillSyncAccountItemInfo(reader, item);
                            if (reader.Name == "SyncAccountInfo" && (reader.NodeType == XmlNodeType.EndElement))
                            {
                                break;
                            }
                            if (preTagName == reader.Name)
                                reader.Read();
                        }

                        _data.syncAccountList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a base64 profile into a file that the profile parser can open. The TempProfiles
        /// folder under the Templates special folder is deleted and recreated on every call,
        /// ignoring deletion errors such as files in use; the file name comes from
        /// GetTempProfileFileName. Empty content returns an empty string and creates nothing.
        /// </summary>
        private string GetTempProfileFileFromContent(string deviceProfileContent)
        {
            if (string.IsNullOrEmpty(deviceProfileContent))
            {
                return string.Empty;
            }
            string profileTempFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath + @"\TempProfiles";
            if (Directory.Exists(profileTempFolderPath))
            {
                try
                {
                    Directory.Delete(profileTempFolderPath, true);
                }
                catch { }
            }
            if (!Directory.Exists(profileTempFolderPath))
            {
                Directory.CreateDirectory(profileTempFolderPath);
            }
            string profileTempFilePath = GetTempProfileFileName(profileTempFolderPath);
            FileStream fsTempProfile = null;


            try
            {
                // On a decode or write failure the exception is swallowed and the same path is
                // still returned, so the file at that path may be absent.
                byte[] profileContent = Convert.FromBase64String(deviceProfileContent);
                if (profileContent != null && profileContent.Length > 0)
                {
                    // OpenOrCreate does not truncate, but the name was chosen because no file
                    // existed there, so the write starts on an empty file.
                    fsTempProfile = File.Open(profileTempFilePath, FileMode.OpenOrCreate, FileAccess.Write);
                    fsTempProfile.Write(profileContent, 0, profileContent.Length);
                }
            }
            catch (Exception e)
            {
                e.ToString();
                profileTempFolderPath = string.Empty;
            }
            finally
            {
                if (fsTempProfile != null)
                    fsTempProfile.Close();
            }
            return profileTempFilePath;
        }

        /// <summary>
        /// Rebuilds data loaded from a "0.95" header. Items and groups are moved into a scratch
        /// PhoneBookData and both lists cleared, then groups and items are recreated through
        /// MakeNewGroupOnthisVersion and MakeNewItemOnthisVersion with newly allocated RecordIDs.
        /// Each step swallows its own exceptions, so a failure midway leaves the lists partly
        /// rebuilt.
        /// </summary>
        private void Convert1_0DataTo1_15Data()
        {
            PhoneBookData oldData = new PhoneBookData();

            try
            {
                foreach (PhonebookItem item in _data.dataList)
                {
                    oldData.dataList.Add(item);
                }
            }
            catch (Exception) { }
            // The lists are cleared only after copying, so the old objects stay reachable through
            // oldData while their replacements are built.
            _data.dataList.Clear();

            try
            {
                foreach (PhoneBookGroupItem item in _data.groupList)
                {
                    oldData.groupList.Add(item);
                }
            }
            catch (Exception) { }
            _data.groupList.Clear();

            try
            {
                foreach (PhoneBookGroupItem curItem in oldData.groupList)
                {
                    PhoneBookGroupItem group = MakeNewGroupOnthisVersion(curItem);
                    _data.groupList.Add(group);
                }
            }
            catch (Exception) { }

            try
            {
                foreach (PhonebookItem curItem in oldData.dataList)
                {
                    _data.dataList.Add(MakeNewItemOnthisVersion(curItem));
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the first "tempProfile&lt;N&gt;" path in PimsTempFileFolder that does not exist,
        /// trying N from 0 upward. If tempProfile0 and tempProfile1 exist, the result ends in
        /// tempProfile2; null is returned only when every index below Int32.MaxValue is taken.
        /// </summary>
        private string GetTempProfileFileName(string folder)
        {
            string fileName = PimsTempFileFolder + @"\tempProfile";
            string result = string.Empty;
            for (int i = 0; i < Int32.MaxValue; i++)
            {
                result = fileName + i;
                if (!File.Exists(result))
                    return result;
            }

            return null;
        }

        /// <summary>
        /// Writes an item's embedded base64 photo to a temp JPG and points ThumbNailPath at it.
        /// Only items with Photo_Type "IMAGE_PHOTO" and non-empty PhotoDecode are handled; all
        /// others return unchanged.
        /// </summary>
        private void MakePhotoEncode(ref PhonebookItem item)
        {
            if (item.Photo_Type == null || item.Photo_Type != "IMAGE_PHOTO" )
                return;
            if ( item.PhotoDecode == null || item.PhotoDecode.Length == 0)   // 사진 데이타가 없슴
                return;

            FileStream fsSaveFile = null;

            string sTempImagePath = this.PimsTempFileFolder;
            // A failure to create the folder is only logged; the later write then fails and the
            // photo is dropped.
            if (!Directory.Exists(sTempImagePath))
            {
                try
                {
                    Directory.CreateDirectory(sTempImagePath);
                }
                catch (Exception e)
                {
                    Log("[LoadSPBFile][MakePhotoEncode]" + "GetProfileContent /" + " no authority about deletion folder " + e.ToString());
                }
            }

            string sTempFile = sTempImagePath + @"\" + "tempProfile";
            string sTempJPGFile = "";
            // Picks the first free "tempProfile<N>.jpg" in the temp folder, counting from 0, so
            // photos of one load get consecutive numbers.
            int idx = 0;
            while (true)
            {
                sTempJPGFile = sTempFile + idx + ".jpg";
                if (!File.Exists(sTempJPGFile))
                {
                    break;
                }
                idx++;
            }

            String str = item.PhotoDecode;
            // Data carried over from a vCard may include the END:VCARD line after the photo;
            // everything from that marker on is cut before decoding.
            if (str.IndexOf("END:VCARD") >= 0)
            {
                str = str.Substring(0, str.IndexOf("END:VCARD"));
            }
            
            if (str.Length % 4 != 0)
            {
                // Pads with '=' up to the next multiple of four. A length of 10 gets (8 + 4) - 10
                // = 2 characters; a length of 13 gets three, a form that FromBase64String rejects
                // with FormatException.
                int paddingSize = ((str.Length / 4) * 4 + 4) - str.Length;
                for (int i = 0; i < paddingSize; i++)
                {
                    str += "=";
                }
            }

            // Decoding happens outside the try, so malformed base64 throws FormatException out of
            // this method and out of loadOriginalData.
            byte[] outStr = Convert.FromBase64String(str);

            try
            {
                fsSaveFile = File.Open(sTempJPGFile, FileMode.OpenOrCreate, FileAccess.Write);
                fsSaveFile.Write(outStr, 0, outStr.Length);
            }
            catch (Exception e)
            {
                e.ToString();
                // A write failure marks the item as having no photo and clears its thumbnail path
                // instead of raising.
                item.Photo_Type = "NONE";
                item.ThumbNailPath = "";
                return;
                
            }
            finally
            {
                if (fsSaveFile != null) fsSaveFile.Close();
            }

            item.ThumbNailPath = sTempJPGFile;
        }

        /// <summary>
        /// Inverse of MakePhotoEncode for saving: reads the thumbnail file and returns it as
        /// base64. Returns an empty string for items that are not image photos or whose thumbnail
        /// path is null or missing on disk.
        /// </summary>
        private string MakePhotoDecode(PhonebookItem item)
        {
            if (item == null || item.Photo_Type == null || item.Photo_Type != "IMAGE_PHOTO")
                return "";
            if (item.ThumbNailPath == null)   
                return "";
            if (!File.Exists(item.ThumbNailPath))   
                return "";


            FileStream fsLoadFile = null;
            string sTagValue = "";

            try
            {
                fsLoadFile = File.OpenRead(item.ThumbNailPath);
                byte[] binaryTag = new byte[fsLoadFile.Length];
                fsLoadFile.Read(binaryTag, 0, (int)fsLoadFile.Length);

                sTagValue = Convert.ToBase64String(binaryTag);
            }
            catch (Exception e)
            {
                // A read failure sets the unknown-error flag, is logged, and yields an empty
                // string, so the save continues without that photo.
                IsPhonebookComputerErrorUnknown = true;
                string msg = e.ToString();
                Log("[SaveSPBFile]" + "Excetion make photo decode " + msg);
                sTagValue = "";
            }
            finally
            {
                if (fsLoadFile != null) fsLoadFile.Close();
            }

            return sTagValue;
        }

        //구장치에서 구성되어있었으나 현재 DB에서는 사용하지 않는 항목 제거와 NEW 추가된 항목들을 DB트랜잭션을 지운다.
        private PhonebookItem MakeNewItemOnthisVersion(PhonebookItem olditem)
        {
            // Creates a current-format item from an old one with a new RecordID, copying a subset
            // of fields. Old JoBTitle and JoBPart become JobTitle and Department, and typed
            // collections are rebuilt with only their values.
            PhonebookItem item = new PhonebookItem();

            item.RecordID = _data.dataList.AllocateNewRecordID();
            item.FirstName = olditem.FirstName;
            item.LastName = olditem.LastName;
            item.Action_Code = olditem.Action_Code;
            item.DisplayName = olditem.DisplayName;
            item.NickName = olditem.NickName;
            item.ReadingFirstName = olditem.ReadingFirstName;
            item.ReadingLastName = olditem.ReadingLastName;
            item.CompanyName = olditem.CompanyName;
            item.JobTitle = olditem.JoBTitle;
            item.Department = olditem.JoBPart;
            item.Birthday = olditem.Birthday;
            item.BirthdayType = olditem.BirthdayType;
            item.Anniversary = olditem.Anniversary;
            item.AnniversaryType = olditem.AnniversaryType;
            // Old blood types are numeric codes: "0" becomes A, "1" B, "2" AB, and anything else,
            // including null or empty, becomes O.
            if (olditem.BloodType == "0")
            {
                item.BloodType = "A";
            }
            else if (olditem.BloodType == "1")
            {
                item.BloodType = "B";
            }
            else if (olditem.BloodType == "2")
            {
                item.BloodType = "AB";
            }
            else
            {
                item.BloodType = "O";
            }

            item.Hobby = olditem.Hobby;
            item.Memo = olditem.Memo;

            item.VoiceRecognition = olditem.VoiceRecognition;
            item.TwophoneMode = olditem.TwophoneMode;

            // The photo is kept only when the old thumbnail file still exists; otherwise
            // Photo_Type becomes "NONE" and the path null.
            if (olditem.ThumbNailPath != null && File.Exists(olditem.ThumbNailPath))
            {
                item.ThumbNailPath = olditem.ThumbNailPath;
                item.Photo_Type = olditem.Photo_Type;
                item.Photo = olditem.Photo;
            }
            else
            {
                item.ThumbNailPath = null;
                item.Photo_Type = "NONE";   // 사진 없음.
            }

            // Tel Number CMD
            foreach (TelNumbers telNum in olditem.TelNum)
            {
                // Copying stops at the first number with an empty value, so later numbers are not
                // carried over; only value and shortcut are copied. E-mail and URL lists below
                // stop the same way.
                if (string.IsNullOrEmpty(telNum.Value))
                    break;

                TelNumbers CmdTelNumber = new TelNumbers();
                CmdTelNumber.Value = telNum.Value;
                CmdTelNumber.TelShortCut = telNum.TelShortCut;
                item.TelNum.Add(CmdTelNumber);
            }

            //Email CMD
            foreach (NormalData email in olditem.Email)
            {
                if (string.IsNullOrEmpty(email.Value))
                    break;

                NormalData CmdEmail = new NormalData();
                CmdEmail.Value = email.Value;
                item.Email.Add(CmdEmail);
            }
            
            //addr
            foreach (Addresses addr in olditem.Address)
            {
                Addresses CmdAddress = new Addresses();
                CmdAddress.AddrCountry = addr.AddrCountry;
                CmdAddress.AddrExt = addr.AddrExt;
                CmdAddress.AddrLocality = addr.AddrLocality;
                CmdAddress.AddrPobox = addr.AddrPobox;
                CmdAddress.AddrPostalCode = addr.AddrPostalCode;
                CmdAddress.AddrRegion = addr.AddrRegion;
                CmdAddress.AddrStreet = addr.AddrStreet;
                // Addresses copy their Type and field values for every entry, without the
                // empty-value stop used for the other lists.
                CmdAddress.Type = addr.Type;
                item.Address.Add(CmdAddress);
            }

            //url
            foreach (NormalData url in olditem.Url)
            {
                if (string.IsNullOrEmpty(url.Value))
                    break;

                NormalData CmdWeb = new NormalData();
                CmdWeb.Value = url.Value;
                item.Url.Add(CmdWeb);
            }

            return item;

        }


        /// <summary>
        /// Adds one match entry linking contact id to the RecordID of the first group whose
        /// GroupName equals groupName exactly; when no group matches, nothing is added.
        /// </summary>
        private void MakeGroupMatchItem(int id, string groupName)
        {
            foreach (PhoneBookGroupItem group in _data.groupList)
            {
                if (groupName == group.GroupName)
                {
                    GroupMacthItem item = new GroupMacthItem();
                    item.PB_ID = id;
                    item.GROUP_ID = group.RecordID;
                    this._data.matchList.Add(item);
                    break;
                }
            }

        }

        //구장치에서 구성되어있었으나 현재 DB에서는 사용하지 않는 항목 제거와 NEW 추가된 항목들을 DB트랜잭션을 지운다.
        private PhoneBookGroupItem MakeNewGroupOnthisVersion(PhoneBookGroupItem group)
        {
            PhoneBookGroupItem item = new PhoneBookGroupItem();


            // Each rebuilt group gets a newly allocated RecordID and only its name. The
            // not-assigned group additionally gets the default attribute; every other group leaves
            // Attribute unset.
            item.RecordID = _data.groupList.AllocateNewRecordID();
            item.GroupName = group.GroupName;
     
            if (group.GroupName == PhoneBookGroupItem.NotAssingedGroupName)
            {
                item.Attribute = PhoneBookGroupItem.ATTR_DEFAULT;
            }

            return item;
        }

        #endregion
    }
}
