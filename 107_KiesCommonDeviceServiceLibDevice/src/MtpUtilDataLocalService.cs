/*
 * Moves MTP utility backup data between a PC file and an XML stream of items, and re-keys call-log
 * and alarm backup archives for another device. On load from a stream, items are deserialized and
 * the source session key is taken from them. Each item's Base64 content is then written to a temp
 * folder, and matching archives are unzipped, given a rewritten manifest, have their encrypted
 * entries decrypted under a key derived from the source session key and re-encrypted under one
 * derived from the target session key, and are rezipped in place. For sending, item files are read
 * back into Base64 and serialized to a temp file, while loading and saving a local file go through
 * base-class zip and encryption routines. Failures are reported through public static flags and
 * the State property.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using comutil = Kies.Common.Util;

using System.Windows;

using System.Security.Cryptography;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using ZipStore;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class MtpUtilDataLocalService : PimsLocalServiceBase<Kies.Common.DeviceServiceLib.DeviceDataService.Data.MtpUtilItems>
    {
        /// <summary>
        /// The flags are static, so every instance shares them, and this class only ever sets them
        /// to true; a caller reads them after an operation to learn which kind of step failed.
        /// </summary>
        public static bool IsMtpUtilDataComputerErrorLoad = false, IsMtpUtilDataComputerErrorSave = false, IsMtpUtilDataComputerErrorUnknown = false;
        private MtpUtilDataType _currentDataType;
        private string _defaultFolder = string.Empty;
        /// <summary>
        /// Returned through _currentDBVersion as the format version string of this data.
        /// </summary>
        private string _version = "Version:1.00;";
        public override string _currentDBVersion
        {
            get { return _version; }
        }

        public override string _superKey
        {
            get { return "YOUR_SUPER_KEY"; }
        }

        /// <summary>
        /// Assigned from the deserialized items in loadOriginalData before any archive is
        /// processed, because Decrypt hashes it to build the decryption key.
        /// </summary>
        public string SourceDeviceSessionKey
        {
            get;
            set;
        }

        /// <summary>
        /// Hashed by Encrypt to build the re-encryption key; nothing in this class assigns it, so
        /// the caller must set it before loadOriginalData runs.
        /// </summary>
        public string TargetDeviceSessionKey
        {
            get;
            set;
        }

        /// <summary>
        /// Written unchanged into the hk element of the rewritten manifest.
        /// </summary>
        public string TargetSessionKeyHashValue
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned in this class only for call-log files; UpdateEncryptedFile uses it to decide
        /// whether any work is needed and to name the _old copy of the archive.
        /// </summary>
        public string BkFileName
        {
            get;
            set;
        }

        /// <summary>
        /// Semicolon-separated names of encrypted entries inside the archive, for example
        /// call_log.exml for call logs.
        /// </summary>
        public string Encryptfilename
        {
            get;
            set;
        }

        /// <summary>
        /// Semicolon-separated plain XML names, matched by position with the entries of
        /// Encryptfilename.
        /// </summary>
        public string Defaultxmlfilename
        {
            get;
            set;
        }

        public override ZipType FileZipType
        {
            get { return ZipType.GZip; }
        }

        /// <summary>
        /// Passes a null path and leaves _data unset, so the load paths that add to _data.Items
        /// need one of the other constructors.
        /// </summary>
        public MtpUtilDataLocalService()
            : base(null, "", null)
        {
            BkFileName = null;
            Defaultxmlfilename = null;
        }

        public MtpUtilDataLocalService(string filePath, OnStateChanged stateChanged, string password)
            : base(filePath, "", stateChanged)
        {
            // The password is kept both in the header and in InputPassword, and the item list
            // starts empty.
            _header.password = password;
            InputPassword = password;
            IsDevice = false;
            _data = new Data.MtpUtilItems();
        }

        public MtpUtilDataLocalService(MtpUtilDataType datatype, string filePath, OnStateChanged stateChanged, string password, string defaultFolder)
            : base(filePath, "", stateChanged)
        {
            // The data type decides which file extension LoadFileThread accepts for a direct load.
            _currentDataType = datatype;
            _header.password = password;
            InputPassword = password;
            IsDevice = false;
            _data = new Data.MtpUtilItems();
            _defaultFolder = defaultFolder;
        }

        ~MtpUtilDataLocalService()
        {
            // The finalizer drops the references to the password and the loaded items.
            _header.password = null;
            InputPassword = null;
            _data = null;
        }

        /// <summary>
        /// Backup 데이타를 관리하는 곳으로 Save 요청
        /// </summary>
        public override SaveFailReason RequestSaveData(object obj)
        {
            DirectoryInfo d = new DirectoryInfo(_filePath);
            // An existing file or folder is refused when its access rules are protected
            // (NoPermissionFolder) or when it is read-only (Impossible).
            if (Directory.Exists(_filePath) || File.Exists(_filePath))
            {
                // Check on Write Permission directory
                System.Security.AccessControl.DirectorySecurity ds = d.GetAccessControl();
                if (ds.AreAccessRulesProtected)
                {
                    return SaveFailReason.NoPermissionFolder;
                }

                // Check on ReadOnly etc...

                FileInfo fi = new FileInfo(_filePath);
                if (fi.IsReadOnly == true)
                {
                    return SaveFailReason.Impossible;
                }
            }

            else
            {
                FileInfo fi = new FileInfo(_filePath);
                // A path that does not exist yet must not name a folder, and its parent directory
                // is checked for protected access rules instead.
                if (fi.Attributes == FileAttributes.Directory)
                {
                    // 최소한 파일명은 있어야한다. 폴더명은 Fail이다.

                    return SaveFailReason.Impossible;
                }
                d = new DirectoryInfo(fi.Directory.FullName);

                // Check on Write Permission directory
                System.Security.AccessControl.DirectorySecurity ds = d.GetAccessControl();
                if (ds.AreAccessRulesProtected)
                {
                    return SaveFailReason.NoPermissionFolder;
                }
            }

            // An argument of any other type becomes null through the as cast.
            _data = obj as Data.MtpUtilItems;
            // Runs on the caller's thread despite its name; Success below only means the
            // permission checks passed, and a failure during the save is reported through State
            // and _eventArgs instead.
            SaveFileThread();

            return SaveFailReason.Success;
        }

        private void SaveFileThread()
        {
            FileInfo fi = new FileInfo(_filePath);

            try
            {
                SaveMtpUtilFile();

                State = ServiceState.Saved;
            }
            catch (Exception ex)
            {
                ServiceEventArgs args = new ServiceEventArgs();

                args.errExcetion = ex;

                // An IOException is treated as a full disk: the partly written file is deleted and
                // the reason is set to MemoryFull, while any other exception sets the static save
                // flag.
                if (ex is IOException)
                {
                    File.Delete(this.FilePath);
                    args.err = SerivceErrorReason.MemoryFull;

                    Log(string.Format("{0} : 저장용량초과로 인한 저장 실패", FileName));
                }
                else
                {
                    IsMtpUtilDataComputerErrorSave = true;
                }

                this._eventArgs = args;

                // PrevState is captured before State is set to Failed, so it holds the state the
                // save started from.
                args.PrevState = State;
                State = ServiceState.Failed;
            }
        }

        /// <summary>
        /// 파일 Open시 파일 Load를 Thread로 처리
        /// </summary>
        public void LoadFileThread()
        {
            FileInfo fi = new FileInfo(_filePath);
            ServiceState state = ServiceState.None;
            string extention = "";

            // Each data type maps to one lower-case extension; for a type not listed the expected
            // extension stays empty, so only a file with no extension takes the direct-load
            // branch.
            if (_currentDataType == MtpUtilDataType.SCL)
            {
                extention = ".scl";
            }
            else if (_currentDataType == MtpUtilDataType.SWP)
            {
                extention = ".swp";
            }
            else if (_currentDataType == MtpUtilDataType.SAL)
            {
                extention = ".sal";
            }
            else if (_currentDataType == MtpUtilDataType.SSH)
            {
                extention = ".ssh";
            }
            else if (_currentDataType == MtpUtilDataType.NMM)
            {
                extention = ".nmm";
            }
            else if (_currentDataType == MtpUtilDataType.SSA)
            {
                extention = ".ssa";
            }
            else if (_currentDataType == MtpUtilDataType.SLV)
            {
                extention = ".slv";
            }
            else if (_currentDataType == MtpUtilDataType.SWI)
            {
                extention = ".swi";
            }
            else if (_currentDataType == MtpUtilDataType.SLS)
            {
                extention = ".sls";
            }
            else if (_currentDataType == MtpUtilDataType.SRA)
            {
                extention = ".sra";
            }

            try
            {
                // The comparison is made in lower case, so for example ".SCL" matches ".scl".
                if (fi.Extension.ToLowerInvariant() == extention)
                {
                    state = LoadMtpUtilFileThread();
                }
                else if (fi.Extension.ToLowerInvariant() == ".ebk")
                {
                    // An .ebk file is accepted whatever the data type is.
                    state = LoadMtpUtilFileThreadForEBK();
                }
                else
                {
                    // Any other extension fails at once and sets the load flag without raising an
                    // exception.
                    Log(string.Format("LoadMtpUtilFileThread extenstion erro current ext= {0} currentDataType = {1}", extention, _currentDataType.ToString()));
                    State = ServiceState.Failed;
                    IsMtpUtilDataComputerErrorLoad = true;
                    return;
                }

                // A loader result of None counts as success and becomes Loaded; any other result
                // is passed on as it is.
                if (state != ServiceState.None)
                {
                    State = state;
                }
                else
                {
                    State = ServiceState.Loaded;
                }
            }
            catch (Exception ex)
            {
                ServiceEventArgs args = new ServiceEventArgs();
                args.errExcetion = ex;
                _eventArgs = args;

                args.PrevState = State;
                Log(string.Format("LoadMtpUtilFileThread {0}", ex));
                State = ServiceState.Failed;
                IsMtpUtilDataComputerErrorLoad = true;
            }
        }

        private ServiceState LoadMtpUtilFileThread()
        {
            string decryptedFileName = "";
            // The decrypted file name filled in by the base loader is not used here; only the
            // resulting state is passed back.
            ServiceState state = LoadZipAndEncryptFile(ref decryptedFileName);

            if (state == ServiceState.Failed)
            {
                IsMtpUtilDataComputerErrorLoad = true;
            }

            return state;
        }

        private ServiceState LoadMtpUtilFileThreadForEBK()
        {
            string decryptedFileName = "";
            ServiceState state = LoadEncryptFileForEBK(ref decryptedFileName);

            // The item is added even when the returned state is Failed, carrying whatever name the
            // base loader filled in.
            Data.MtpUtilItem item = new Data.MtpUtilItem();
            item.PcFilePath = decryptedFileName;
            _data.Items.Add(item);

            return state;
        }

        /// <summary>
        /// 서버에서 받은 스트림 load
        /// </summary>
        public override ServiceState loadOriginalData(HeaderData headerData, Stream dataStream)
        {
            ServiceState ret = ServiceState.None;
            // Setting XmlResolver to null stops the reader from resolving external entities or DTD
            // references.
            XmlReader reader = new XmlTextReader(dataStream) { XmlResolver = null };

            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(Data.MtpUtilItems));

                _data = (Data.MtpUtilItems)ser.Deserialize(reader);

                // Taken before the items are processed, because decrypting each archive needs this
                // key.
                SourceDeviceSessionKey = _data.SessionKey;

                foreach (Data.MtpUtilItem item in _data.Items)
                {
                    // Only a null result stops the load; an empty string, returned for an item
                    // without content or path, is not treated as a failure.
                    if (SaveMtpUtilFilesIntoTempFolder(item, _data.SessionKey) == null)
                    {
                        Log(string.Format("{0} : SaveMtpUtilFilesIntoTempFolder failed", FileName));
                        return ServiceState.Failed;
                    }
                }

                ret = ServiceState.Loaded;
            }
            catch (System.InvalidOperationException ioe)
            {
                // XmlSerializer reports malformed input as InvalidOperationException; other
                // exception types are not caught here and reach the caller.
                ServiceEventArgs args = new ServiceEventArgs();
                args.err = SerivceErrorReason.LoadingFailed;
                args.errExcetion = ioe;
                _eventArgs = args;

                Log(string.Format("{0} : MtpUtilFile 형식이 파일이 아닌 Fake파일", FileName));

                args.PrevState = State;
                return ServiceState.Failed;
            }

            return ret;

        }

        public string SaveMtpUtilFilesIntoTempFolder(Data.MtpUtilItem mitem, string sessionkey)
        {
            if (mitem != null)
            {
                // Every item is written to the same MTpUtil subfolder of the temp folder, created
                // on first use.
                string targetFolder = PimsTempFileFolder + "\\MTpUtil";

                if (!Directory.Exists(targetFolder))
                {
                    Directory.CreateDirectory(targetFolder);
                }

                if (mitem.FileContent == null || mitem.PcFilePath == null)
                {
                    Log("[SaveMtpUtilFilesIntoTempFolder]mitem.FileContent == null || mitem.PcFilePath == null");
                    return "";
                }

                string path = mitem.PcFilePath;
                // Only the file name is kept, so two items with the same name overwrite each
                // other, because File.Create replaces an existing file.
                string filename = "\\" + Path.GetFileName(path);
                string saveTargetPath = targetFolder + filename;


                Log("[SaveMtpUtilFilesIntoTempFolder]첨부된 데이터로 압축된 원본 파일 만들기.(+)" + saveTargetPath);
                FileStream fs = File.Create(saveTargetPath);
                // FileContent holds the archive as Base64 and is written back as raw bytes.
                byte[] res = Convert.FromBase64String(mitem.FileContent);
                fs.Write(res, 0, res.Length);
                fs.Close();
                Log("[SaveMtpUtilFilesIntoTempFolder]첨부된 데이터로 압축된 원본 파일 만들기.(-)");

                // A name containing "calllog" in any case sets all three names for call-log
                // handling; otherwise the property values already set on this instance are used.
                if (filename.ToLower().Contains("calllog"))
                {
                    BkFileName = "Calllog.bk";
                    Encryptfilename = "call_log.exml";
                    Defaultxmlfilename = "call_log.xml";
                }

                // A failed archive update makes this method return null, which makes
                // loadOriginalData fail.
                if (!UpdateEncryptedFile(targetFolder, saveTargetPath, BkFileName, Encryptfilename, Defaultxmlfilename))
                {
                    return null;
                }

                // On success the item points at the temp copy instead of its original path.
                mitem.PcFilePath = saveTargetPath;
                return saveTargetPath;

            }

            return "";
        }

        public bool UpdateEncryptedFile(string targetFolder, string zipfilePath, string fileName, string encryptfilename, string defaultxmlfile)
        {
            // Only archives whose name contains calllog.bk or alarm.bk, in any case, are re-keyed;
            // any other archive is left as written.
            if (!fileName.ToLower().Contains("calllog.bk") && !fileName.ToLower().Contains("alarm.bk"))
            {
                //백업파일이 단말기에서 생성된것일 경우임. 이경우는 집어넣기를 원본복원 용도로 사용하므로 별도의 작업이 필요없음
                Log("[SaveMtpUtilFilesIntoTempFolder]UpdateEncryptedFile Process is not need");
                return true;
            }
            Log("[SaveMtpUtilFilesIntoTempFolder]Start UpdateEncryptedFile Process(+)");
            string sourceFolder = targetFolder + "\\Unzip";

            // The Unzip folder is deleted and recreated, so files from an earlier archive cannot
            // be mixed into this one.
            if (Directory.Exists(sourceFolder))
            {
                Directory.Delete(sourceFolder, true);
            }
            Directory.CreateDirectory(sourceFolder);

            try
            {
                ZipStorer zip = ZipStorer.Open(zipfilePath, FileAccess.Read);
                zip.EncodeUTF8 = true;
                List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();
                // The base path ends with a separator so that a sibling folder such as "Unzip2"
                // does not pass the prefix test below.
                string extractBase = Path.GetFullPath(sourceFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // 파일 하나씩을 압축 푼다.
                foreach (ZipStorer.ZipFileEntry entry in dir)
                {
                    // Each entry path is resolved to a full path, and an entry that resolves
                    // outside the Unzip folder, such as one starting with "..\", is skipped rather
                    // than extracted.
                    string extractPath = Path.GetFullPath(sourceFolder + "\\" + entry.FilenameInZip);
                    if (!extractPath.StartsWith(extractBase, StringComparison.OrdinalIgnoreCase))
                    {
                        Log("[SaveMtpUtilFilesIntoTempFolder]skip entry outside unzip folder " + entry.FilenameInZip);
                        continue;
                    }
                    zip.ExtractFile(entry, extractPath);
                }

                zip.Close();
            }
            catch (Exception ex)
            {
                IsMtpUtilDataComputerErrorUnknown = true;
                Log("[SaveMtpUtilFilesIntoTempFolder]unzip 에러" + ex.ToString());
                return false;
            }


            //원래 백업파일은 이름을 보관하고 있는다.

            string oldZipBkFile = targetFolder +"\\"+ fileName.Replace(".", "_old.");

            Log("[SaveMtpUtilFilesIntoTempFolder] File.Copy(+)" + oldZipBkFile);
            try
            {
                // Replace changes every dot, so "Calllog.bk" becomes "Calllog_old.bk"; File.Copy
                // does not overwrite, so a copy left from an earlier run makes it throw, and that
                // is only logged.
                File.Copy(zipfilePath, oldZipBkFile);
            }
            catch (Exception ex)
            {
                Log("[SaveMtpUtilFilesIntoTempFolder] File.Copy Exception " + ex.ToString());
            }
            Log("[SaveMtpUtilFilesIntoTempFolder] File.Copy(-)");

            Log("[SaveMtpUtilFilesIntoTempFolder] File.Deletey(+)" + zipfilePath);
            // The original archive is removed here and written again from the Unzip folder in the
            // zip step at the end.
            File.Delete(zipfilePath);
            Log("[SaveMtpUtilFilesIntoTempFolder] File.Deletey(-)");

            //[2]Manfest File Update

            if (!UpdateManifestFile(sourceFolder + "\\Manifest.xml"))
            {
                // The archive must contain Manifest.xml at its top level; if it does not, the
                // update stops before any entry is re-encrypted.
                Log("[SaveMtpUtilFilesIntoTempFolder][UpdateManifestFile Fail");
                return false;

            }

            string[] defaultxmlfilename = defaultxmlfile.Split(';');

            //[3]Encryption       
            if (!string.IsNullOrEmpty(encryptfilename))
            {
                Log("[SaveMtpUtilFilesIntoTempFolder]encryptfilename = " + encryptfilename);
                // Replace changes only a literal ".xml", so "call_log.exml" passes through
                // unchanged while "a.xml" would become "a.exml".
                encryptfilename = encryptfilename.Replace(".xml", ".exml");
                string[] encryptfilesname = encryptfilename.Split(';');

                for (int i = 0; i < encryptfilesname.Length; i++)
                {
                    // When the encrypted entry exists it is decrypted with the source key and then
                    // encrypted again with the target key under the same name.
                    string source = sourceFolder + "\\" + encryptfilesname[i];
                    if (!string.IsNullOrEmpty(source) && File.Exists(source))
                    {
                        //encryption and no delete default xml file
                        Log("[SaveMtpUtilFilesIntoTempFolder]Normal Encryption(+)");
                        FileStream fileStream = File.OpenRead(source);
                        byte[] tempByte = new byte[fileStream.Length];
                        fileStream.Read(tempByte, 0, (int)fileStream.Length);
                        fileStream.Close();
                        // If decryption fails, DecryptAES128 returns null and the update stops
                        // before the source file is deleted.
                        byte[] decryptedByte = DecryptAES128(tempByte);
                        if (decryptedByte == null)
                        {
                            return false;
                        }
                        Log("[SaveMtpUtilFilesIntoTempFolder] File.Deletey(+)" + source);
                        // The entry is deleted only after decryption succeeded, and Encrypt
                        // recreates it at the same path.
                        File.Delete(source);
                        Log("[SaveMtpUtilFilesIntoTempFolder] File.Deletey(-)" + source);

                        if (!Encrypt(decryptedByte, source))
                        {
                            return false;
                        }
                        Log("[SaveMtpUtilFilesIntoTempFolder]Normal Encryption(-)");
                    }

                    else
                    {
                        // The plain XML name is taken at the same index, so Defaultxmlfilename
                        // needs at least as many entries as Encryptfilename.
                        string decriptfile = sourceFolder + "\\" + defaultxmlfilename[i];
                        if (!string.IsNullOrEmpty(source) && File.Exists(decriptfile))
                        {
                            Log("[SaveMtpUtilFilesIntoTempFolder]Only Encryption(+)");
                            FileStream fileStream = File.OpenRead(decriptfile);
                            byte[] tempByte = new byte[fileStream.Length];
                            fileStream.Read(tempByte, 0, (int)fileStream.Length);
                            fileStream.Close();
                            // The plain XML is replaced by its encrypted form under the .exml
                            // name.
                            File.Delete(decriptfile);//delete deault xml file
                            Encrypt(tempByte, source);
                            Log("[SaveMtpUtilFilesIntoTempFolder]Only Encryption(-)");
                        }
                        else
                        {
                            Log("[SaveMtpUtilFilesIntoTempFolder]no file name from profile " + encryptfilename);
                        }
                    }
                }
            }

                //No Encryption data
            else
            {
                Log("[SaveMtpUtilFilesIntoTempFolder]encryptfilename = nothing");
                // With no encrypted names given, each plain XML name is paired by index with the
                // same name ending in .exml.
                string exmltemptarget = defaultxmlfile.Replace(".xml", ".exml");
                string[] exmlfilename = exmltemptarget.Split(';');
                for (int i = 0; i < defaultxmlfilename.Length; i++)
                {
                    string defaultxmlfilepath = sourceFolder + "\\" + defaultxmlfilename[i];
                    string exmlfilepath = sourceFolder + "\\" + exmlfilename[i];
                    // Decryption runs only when the .exml entry exists and the plain XML does not,
                    // so an existing plain file is never overwritten.
                    if (!string.IsNullOrEmpty(defaultxmlfilepath) && File.Exists(exmlfilepath) && !File.Exists(defaultxmlfilepath))
                    {
                        Log("[SaveMtpUtilFilesIntoTempFolder]Only Decryption(+)");
                        FileStream fileStream = File.OpenRead(exmlfilepath);
                        byte[] tempByte = new byte[fileStream.Length];
                        fileStream.Read(tempByte, 0, (int)fileStream.Length);
                        fileStream.Close();
                        byte[] returnbyte = DecryptAES128(tempByte);
                        if (returnbyte == null)
                        {
                            return false;
                        }
                        File.Delete(exmlfilepath);
                        FileStream outputFile = File.Create(defaultxmlfilepath);
                        outputFile.Write(returnbyte, 0, returnbyte.Length);
                        outputFile.Close();
                        Log("[SaveMtpUtilFilesIntoTempFolder]Only Decryption(-)");
                    }
                    else
                    {
                        Log("[SaveMtpUtilFilesIntoTempFolder]No Encryption Process");
                    }
                }
            }



            //[4]zip process
            try
            {
                // The archive is rebuilt at its original path, with each file stored under its
                // bare file name using Deflate.
                ZipStorer newZip = ZipStorer.Create(zipfilePath, string.Empty);
                newZip.EncodeUTF8 = true;
                string[] files = Directory.GetFiles(sourceFolder);
                foreach (string file in files)
                {
                    //백업폴더 안에 있는것만 넣고 하위폴더를 안넣어야 한다.
                    newZip.AddFile(ZipStorer.Compression.Deflate, file, Path.GetFileName(file), "");
                }
                newZip.Close();

            }
            catch (Exception ex)
            {
                IsMtpUtilDataComputerErrorUnknown = true;
                Log(string.Format("[SaveMtpUtilFilesIntoTempFolder]zip 에러 filename = {0} / sourcefolder = {1} err = {2}", zipfilePath, sourceFolder, ex.ToString()));
                return false;
            }
            Log("[SaveMtpUtilFilesIntoTempFolder]Start UpdateEncryptedFile Process(-)");
            return true;
        }

        private bool UpdateManifestFile(string filepath)
        {
            try
            {
                // The byte length of the old manifest is read first and recorded in the size
                // element of the new one.
                FileStream stream = File.OpenRead(filepath);
                string length = stream.Length.ToString();
                stream.Close();

                // FileMode.Create truncates the file, so the old manifest content is fully
                // replaced by the fixed layout below.
                StreamWriter writer = new StreamWriter(new FileStream(filepath, FileMode.Create));
                writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n");
                writer.WriteLine("<QuavilorBnR_Manifest>");
                writer.WriteLine("<Creation_Info>");
                writer.WriteLine("<xml_VER>1.0</xml_VER>");
                // The date uses DateTime.Now formatted for the current culture.
                writer.WriteLine("<date>{0}</date>", DateTime.Now.ToString());
                writer.WriteLine("<size>{0}</size>", length);
                writer.WriteLine("</Creation_Info>");
                writer.WriteLine("<Device_Info>");
                writer.WriteLine("<name>kies</name>");
                writer.WriteLine("<platform_VER> </platform_VER>");
                writer.WriteLine("<build_VER> </build_VER>");
                writer.WriteLine("</Device_Info>");
                writer.WriteLine("<Enc_Info>");
                writer.WriteLine("<hk>{0}</hk>", TargetSessionKeyHashValue);
                writer.WriteLine("<target>{0}</target>", "Manifest.xml");
                writer.WriteLine("</Enc_Info>");
                writer.WriteLine("</QuavilorBnR_Manifest>");
                writer.Close();
            }
            catch (Exception ex)
            {
                IsMtpUtilDataComputerErrorUnknown = true;
                Log("[UpdateManifestFile]" + ex.ToString());
                return false;
            }

            return true;

        }

        private byte[] DecryptAES128(byte[] tempbyte)
        {
            // The input is laid out as a 16-byte IV followed by ciphertext; for example, a 48-byte
            // file gives IV bytes 0 to 15 and 32 bytes of ciphertext.
            int length = tempbyte.Length;
            try
            {
                byte[] byteIV = new byte[16];
                Log("[MtpUtilLocalService]IV =  ::(+) ");
                for (int i = 0; i < 16; i++)
                {
                    // An input shorter than 16 bytes throws here and is caught below, so the
                    // method returns null.
                    byteIV[i] = tempbyte[i];

                    Log("[MtpUtilLocalService]" + byteIV[i] + " ");
                }

                Log("[MtpUtilLocalService]IV =  ::(-) ");

                byte[] realbyte = new byte[length - 16];

                for (int i = 16; i < length; i++)
                {
                    realbyte[i - 16] = tempbyte[i];
                }

                // Exceptions from Decrypt, such as a padding error from a wrong key, are caught
                // below, set the unknown-error flag and give null.
                return this.Decrypt(realbyte, byteIV);
            }
            catch (Exception ex)
            {
                IsMtpUtilDataComputerErrorUnknown = true;
                Log("[MtpUtilLocalService] DecryptAES128 = " + ex.ToString());
            }

            return null;
        }

        byte[] Decrypt(byte[] value, byte[] IV)
        {
            //http://msdn.microsoft.com/en-us/library/system.security.cryptography.rijndaelmanaged.aspx

            RijndaelManaged myRijndael = new RijndaelManaged();
            // AES in CBC mode with PKCS7 padding, which is what the encrypted entries use.
            myRijndael.BlockSize = 128;
            myRijndael.Mode = CipherMode.CBC;
            myRijndael.Padding = PaddingMode.PKCS7;

            // The key is the first 16 bytes of the SHA-256 hash of the ASCII bytes of
            // SourceDeviceSessionKey, which gives a 128-bit key.
            byte[] finalTargetByte = new ASCIIEncoding().GetBytes(SourceDeviceSessionKey);

            SHA256 sha256 = SHA256.Create();
            byte[] hash = sha256.ComputeHash(finalTargetByte);
            byte[] sha256ToSessionLey = new byte[16];

            Log("[MtpUtilLocalService]Decrypt sha256ToSessionLey(+)");

            for (int i = 0; i < 16; i++)
            {

                sha256ToSessionLey[i] = hash[i];
            }

            Log("[MtpUtilLocalService]Decrypt sha256ToSessionLey(-)");

            ICryptoTransform decryptor = myRijndael.CreateDecryptor(sha256ToSessionLey, IV);

            // Create the streams used for decryption.
            MemoryStream msDecrypt = new MemoryStream(value);
            CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
            // The buffer is sized to the ciphertext length, and PKCS7 padding only ever makes
            // ciphertext longer, so the plaintext fits. The unused tail is trimmed off.
            byte[] returnbyte = new byte[value.Length];
            int total = 0;
            int read;
            // Read may return fewer bytes than asked for, so the loop runs until it returns 0 and
            // total holds the plaintext length.
            while ((read = csDecrypt.Read(returnbyte, total, returnbyte.Length - total)) > 0)
            {
                total += read;
            }
            // For example, 32 ciphertext bytes that carry 20 bytes of data are trimmed to 20.
            Array.Resize(ref returnbyte, total);


            msDecrypt.Close();
            csDecrypt.Close();

            return returnbyte;
        }

        public bool Encrypt(byte[] tempbyte, string outputfilePath)
        {
            try
            {
                byte[] IV = new byte[16];
                RijndaelManaged rj = new RijndaelManaged();
                // A fresh random IV is created for each call and used for this encryption.
                rj.GenerateIV();

                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
                aes.KeySize = 128;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;


                // The key is derived as in Decrypt, but from TargetDeviceSessionKey, so the output
                // can be read with the target device's key.
                byte[] finalTargetByte = new ASCIIEncoding().GetBytes(TargetDeviceSessionKey);

                SHA256 sha256 = SHA256.Create();
                byte[] hash = sha256.ComputeHash(finalTargetByte);
                byte[] sha256ToSessionLey = new byte[16];
                Log("[MtpUtilLocalService]Encrypt sha256ToSessionLey(+)");
                for (int i = 0; i < 16; i++)
                {

                    sha256ToSessionLey[i] = hash[i];
                }
                Log("[MtpUtilLocalEncrypt Service]sha256ToSessionLey(-)");

                MemoryStream mstream = new MemoryStream();
                CryptoStream encryptor = new CryptoStream(mstream, aes.CreateEncryptor(sha256ToSessionLey, rj.IV), CryptoStreamMode.Write);

                //Write the initial vector to the stream
                encryptor.Write(IV, 0, 16);

                //Write the Data to the stream encrypted
                encryptor.Write(tempbyte, 0, tempbyte.Length);


                // FlushFinalBlock writes the last padded block; without it the output would be
                // missing its final bytes.
                encryptor.FlushFinalBlock();

                mstream.Close();
                encryptor.Close();

                // FileMode.Create replaces any existing file at the output path.
                FileStream fs = File.Open(outputfilePath, FileMode.Create);
                // MemoryStream.ToArray still returns the contents after the stream is closed.
                byte[] bytes = mstream.ToArray();
                fs.Write(bytes, 0, bytes.Length);

                fs.Close();

                return true;
            }
            catch (Exception ex)
            {
                IsMtpUtilDataComputerErrorUnknown = true;
                Log("[MtpUtilLocalService]Encrypt" + ex.ToString());
                return false;
            }            

        }

        private void SaveMtpUtilFile()
        {
            SaveZipAndEncryptFile();

            // The base class reports its save failure through its own flag, which is copied into
            // this class's save flag.
            if (IsZipEncryptFileComputerErrorSave == true)
            {
                IsMtpUtilDataComputerErrorSave = true;
            }
        }

        public override Stream MakeOriginalDataTempFile()
        {
            foreach (Data.MtpUtilItem item in _data.Items)
            {
                // Files that are listed but missing are skipped, so their FileContent keeps
                // whatever value it had before.
                if (item.PcFilePath != null)
                {
                    if (!File.Exists(item.PcFilePath))
                    {
                        Log("[MtpUtilItem]SaveSNBFile File not exist " + item.PcFilePath);
                        continue;
                    }

                    FileStream fileStream = File.OpenRead(item.PcFilePath);
                    byte[] tempByte = new byte[fileStream.Length];
                    fileStream.Read(tempByte, 0, tempByte.Length);
                    try
                    {
                        // Each existing file is read whole and stored as Base64 in the item, so
                        // the serialized XML carries the file content itself.
                        item.FileContent = Convert.ToBase64String(tempByte);
                        fileStream.Close();
                    }
                    catch (Exception ex)
                    {
                        IsMtpUtilDataComputerErrorUnknown = true;
                        Log(ex.ToString());
                    }
                }
            }

            FileStream fs = null;

            // The XML goes to a new temp file; the returned stream and the file it belongs to are
            // owned by the caller.
            string name = Path.GetTempFileName();

            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(Data.MtpUtilItems));

                fs = new FileStream(name, FileMode.Create);
                XmlWriterSettings settings = new XmlWriterSettings();
                // CheckCharacters is off, so characters not allowed in XML are written instead of
                // causing an exception.
                settings.CheckCharacters = false;
                XmlWriter writer = XmlWriter.Create(fs, settings);
                ser.Serialize(writer, _data);
            }
            catch (Exception ex)
            {
                IsMtpUtilDataComputerErrorUnknown = true;
                Log(string.Format("xmlSerialize 중 예외발생 : {0}", ex.ToString()));
                // The unknown-error flag is set and the exception is rethrown, so the caller sees
                // the failure.
                throw;
            }

            return fs;
        }
    }
}
