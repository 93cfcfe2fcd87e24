/*
 * Loads and saves a list of memos for one file path on background threads and reports progress
 * through the inherited State property. RequestLoadData picks a loader by extension. .smm files,
 * and any unrecognised extension, are read through StreamCrypto with a version and password check
 * and then XML-deserialized. .nmf files go through MemoDBHandler and .dif files through
 * ImportPrePIMSData. Voice audio is stored inside the items as Base64 text; loading writes it out
 * to files under the user's Personal folder, and SaveSMMFile reads those files back into Base64
 * before serializing. The shared MemoItems in _data is replaced by the loaders and by
 * RequestSaveData, and GetItems stamps fixed limits onto it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalleVex.Common.Util;
using System.Threading;
using System.Windows;
using CalleVex.Common.Data;
using System.Xml.Serialization;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Implements a file service to view memo files
    /// </summary>
    public class MemoLocalService : PimsLocalServiceBase
    {
        /// <summary>
        /// LoadSMMThread compares these exactly against header.version, and only these two values
        /// are accepted. Saves always write _currentDBVersion.
        /// </summary>
        private string _oldDBVersion_1 = "Version:0.95;";
        private string _currentDBVersion = "Version:1.00;";
        private readonly string _superKey = "SUPER_KEY_PLACEHOLDER";

        /// <summary>
        /// Only its password is used. The constructor or a successful .smm load sets it, and
        /// SaveSMMFile falls back to it when InputPassword is null.
        /// </summary>
        private HeaderData _header = new HeaderData();
 
        private MemoItems _data = new MemoItems();

        public MemoLocalService(string filePath, string modelName, OnStateChanged stateChanged)
            : base(filePath, modelName, stateChanged)
        {
        }

        /// <summary>
        /// The password is kept twice. InputPassword lets the first load of a protected file pass
        /// the check, and _header.password survives after LoadSMMThread clears InputPassword, so
        /// later saves still write it.
        /// </summary>
        public MemoLocalService(string filePath, string modelName, OnStateChanged stateChanged, string password)
            : this(filePath, modelName, stateChanged)
        {
            _header.password = password;
            InputPassword = password;
        }

        

        /// <summary>
        /// The limits and the voice memo count are rewritten on every call, so the count reflects
        /// any items changed since the last call.
        /// </summary>
        public override object GetItems()
        {
            if (_data != null)
            {
                SetProfileInfo();
            }

            return _data;
        }

        public override void RequestLoadData()
        {
            // A second request while a worker runs is ignored, and no thread is started.
            if (State == ServiceState.Loading || State == ServiceState.Saving)
            {
                System.Diagnostics.Trace.Assert(false, "Exceptional case");
                return;
            }
            
            // The event is reset before the thread starts and State is set after it. A thread that
            // runs before State becomes Loading waits up to 10 seconds on _autoResetEvent first.
            Thread thd = new Thread(LoadFileThread);
            thd.IsBackground = true;
            _autoResetEvent.Reset();
            thd.Start();
            State = ServiceState.Loading;
            

        }

        /// <summary>
        /// Only the access checks run synchronously. NoReason means just that the save thread was
        /// started; the outcome arrives later through State.
        /// </summary>
        public override SaveFailReason RequestSaveData(object obj)
        {
            if (State == ServiceState.Loading || State == ServiceState.Saving)
            {
                System.Diagnostics.Trace.Assert(false, "Exceptional case");
                return SaveFailReason.Unknown;
            }
            DirectoryInfo dif = new DirectoryInfo(_filePath);

            // For an existing path, both protected access rules and the read-only flag refuse the
            // save.
            if (Directory.Exists(_filePath) || File.Exists(_filePath))
            {
                var ds = dif.GetAccessControl();
                if (ds.AreAccessRulesProtected)
                    return SaveFailReason.DirectoryAccessDenied;

                FileInfo fi = new FileInfo(_filePath);
                if (fi.IsReadOnly)
                    return SaveFailReason.FileReadonlyDenied;
            }
            else
            {
                FileInfo fi = new FileInfo(_filePath);
                if (fi.Attributes == FileAttributes.Directory)
                    return SaveFailReason.FileReadonlyDenied;

                // The file does not exist yet, so the parent directory's access rules are checked
                // instead.
                dif = new DirectoryInfo(fi.Directory.FullName);
                var ds = dif.GetAccessControl();
                if (ds.AreAccessRulesProtected)
                    return SaveFailReason.DirectoryAccessDenied;

            }


            // If obj is not a MemoItems, _data becomes null.
            _data = obj as MemoItems;
                        
            Thread thd = new Thread(SaveFileThread);
            thd.IsBackground = true;
            _autoResetEvent.Reset();
            thd.Start();
            State = ServiceState.Saving;
            return SaveFailReason.NoReason;
        }

        /// <summary>
        /// MemoMaxBytes is 0 here, while the .nmf and .dif loaders set 510.
        /// </summary>
        private void SetProfileInfo()
        {
            _data.SupportDateTime = true;
            _data.CopePage = 1200;
            _data.MemoMaxBytes = 0;
            _data.MemoMaxCount = 100;
            _data.VoiceMemoCount = GetVoiceMemoCout();
        }

        /// <summary>
        /// Only VoiceMemo and VoiceMemo_2nd are counted; Greeting is not. For items [VoiceMemo,
        /// Greeting, VoiceMemo_2nd, MemoItem] the result is 2.
        /// </summary>
        public int GetVoiceMemoCout()
        {
            MemoItems info = _data;
            if (info == null)
                return 0;

            int cout = 0;

            foreach (MemoItem item in info.Items)
            {
                if  (item.MemoType == MemoEnumType.VoiceMemo || item.MemoType == MemoEnumType.VoiceMemo_2nd)
                    cout ++;
            }

            return cout;
        }


        private void SaveFileThread()
        {
            if (State != ServiceState.Saving)
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));

            FileInfo fi = new FileInfo(_filePath);
            SaveButtonActive = false;
            try
            {
                // Only .smm is written. For any other extension nothing is saved and State is not
                // set by this method.
                if (fi.Extension.ToLower() == ".smm")
                {
                    SaveButtonActive = true;
                    State = SaveSMMFile();
                }
            }
            catch
            {
                // The error args are stored in _eventArgs before State changes, and PrevState
                // records the state just before Failed.
                ServiceEventArgs args = new ServiceEventArgs();
                args.err = SerivceErrorReason.UnknownError;
                _eventArgs = args;

                args.PrevState = State;

                State = ServiceState.Failed;

                
            }
        }

        private void LoadFileThread()
        {

            // wait for 10 sec
            if (State != ServiceState.Loading)
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
            FileInfo fi = new FileInfo(_filePath);
            // Unknown is the marker for "loader chose no state", and it is turned into Loaded
            // below.
            ServiceState newState = ServiceState.Unknown;

            try
            {
                SaveButtonActive = false;
                
                // open a file
            
                if (fi.Extension.ToLower() == ".smm")
                {
                    SaveButtonActive = true;
                    newState = LoadSMMThread();
                }
                else if (fi.Extension.ToLower() == ".nmf")
                {
                    newState = LoadNMFThread();
                }
                else if (fi.Extension.ToLower() == ".dif")
                {
                    newState = LoadDifThread();
                }
                else
                {
                    newState = LoadSMMThread();
                }

                // For a version 0.95 file, LoadSMMThread leaves returnState as Unknown, so the
                // load ends as Loaded.
                if (newState != ServiceState.Unknown)
                    State = newState;
                else
                    State = ServiceState.Loaded;

            }
            catch
            {
                State = ServiceState.Failed;
            }

        }

        /// <summary>
        /// A missing or mismatched InputPassword stores the header password in the event args and
        /// returns IntervalRequirePassword, so the caller can prompt and call RequestLoadData
        /// again. Every path that reaches the end clears InputPassword, so each new load needs the
        /// password supplied again.
        /// </summary>
        private ServiceState LoadSMMThread()
        {
            StreamCrypto sc = new StreamCrypto(_filePath);

            sc.Initialize();

            HeaderData header = sc.GetHeaderData();

            ServiceState returnState = ServiceState.Unknown;
            if (header != null && header.version == _currentDBVersion)
            {
                if (header != null && header.password != null && header.password.Length > 0)
                {
                    if (InputPassword == null || InputPassword != header.password)
                    {
                        // require password => state change
                        ServiceEventArgs args = new ServiceEventArgs();
                        args.Password = header.password;
                        _eventArgs = args;
                        returnState = ServiceState.IntervalRequirePassword;
                    }
                    else
                    {

                        // decrypted

                        XmlSerializer serializer = new XmlSerializer(typeof(MemoItems));

                        _data = (MemoItems)serializer.Deserialize(sc.LoadStream());

                        // In the protected branch every type other than MemoItem has its audio
                        // extracted; the unprotected branch below limits this to three voice
                        // types.
                        foreach (MemoItem voiceMemoItem in _data.Items)
                        {
                            if (voiceMemoItem.MemoType != MemoEnumType.MemoItem)
                            {
                                voiceMemoItem.VoiceOrginalFilePath = SaveVoiceMemoFilesIntoTempFolder(voiceMemoItem);
                            }
                        }
                        // The accepted password is kept so a later SaveSMMFile writes the same
                        // one.
                        _header.password = InputPassword;
                        returnState = ServiceState.Loaded;

                    }
                }
                else
                {
                    // not encrypted

                    XmlSerializer serializer = new XmlSerializer(typeof(MemoItems));
                    _data = (MemoItems)serializer.Deserialize(sc.LoadStream());
                    foreach (MemoItem voiceMemoItem in _data.Items)
                    {
                        if (voiceMemoItem.MemoType == MemoEnumType.VoiceMemo ||
                            voiceMemoItem.MemoType == MemoEnumType.VoiceMemo_2nd ||
                            voiceMemoItem.MemoType == MemoEnumType.Greeting)
                        {
                            voiceMemoItem.VoiceOrginalFilePath = SaveVoiceMemoFilesIntoTempFolder(voiceMemoItem);
                        }
                    }
                    _header.password = InputPassword;
                    returnState = ServiceState.Loaded;


                }


            }
            else if (header.version == _oldDBVersion_1)
            {

                // old version
                XmlSerializer serializer = new XmlSerializer(typeof(MemoItems));
                // Old files are remapped in place: TextMemo_Old becomes MemoItem and Greeting
                // becomes VoiceMemo_Old. No audio is extracted.
                _data = (MemoItems)serializer.Deserialize(sc.LoadStream());
                foreach (MemoItem voiceMemoItem in _data.Items)
                {
                    if (voiceMemoItem.MemoType == MemoEnumType.TextMemo_Old)
                    {
                        voiceMemoItem.MemoType = MemoEnumType.MemoItem;
                    }
                    else if (voiceMemoItem.MemoType == MemoEnumType.Greeting)
                    {
                        voiceMemoItem.MemoType = MemoEnumType.VoiceMemo_Old;
                    }
                }
            }
            else
            {
                // Any other version string fails the load.
                returnState = ServiceState.Failed;
            }

            sc.Close();
            InputPassword = null;
            return returnState;
        }


        /// <summary>
        /// save VoiceMemo files into Temp folder and update "filepath" of VoiceMenuItem.
        /// When save data to the file, must recover filepath.
        /// </summary>
        /// <param name="voiceMemoItem"></param>
        public string SaveVoiceMemoFilesIntoTempFolder(MemoItem voiceMemoItem)
        {
            // Only the last backslash-separated part of VoiceFilePath is kept. For example,
            // "A\B\rec1.wav" is written to "<Personal>\Temp\VoiceMemo\rec1.wav", and File.Create
            // replaces a file of the same name. A null item returns "".
            if (voiceMemoItem != null)
            {
                string[] str = voiceMemoItem.VoiceFilePath.Split('\\');
                string PhoneTempDir = string.Format(@"{0}\Temp\VoiceMemo",Environment.GetFolderPath(Environment.SpecialFolder.Personal)) ;
                 if (!Directory.Exists(PhoneTempDir))
                 {
                     Directory.CreateDirectory(PhoneTempDir);
                 }
                 string baseDir = Path.GetFullPath(PhoneTempDir).TrimEnd('\\') + @"\";
                 PhoneTempDir = Path.GetFullPath(Path.Combine(baseDir, Path.GetFileName(str[str.Length - 1])));
                 // The full path must lie under baseDir and be longer than it. An empty last
                 // segment resolves to baseDir itself and throws InvalidDataException.
                 if (!PhoneTempDir.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) || PhoneTempDir.Length <= baseDir.Length)
                 {
                     throw new InvalidDataException();
                 }
                 FileStream Addf = File.Create(PhoneTempDir);
                 byte[] vfr = System.Convert.FromBase64String(voiceMemoItem.VoiceMemoFile);
                 Addf.Write(vfr, 0, vfr.Length);
                 
                 
                // From here the item points at the extracted file and carries no Base64 text.
                // Callers store the returned path in VoiceOrginalFilePath.
                voiceMemoItem.VoiceFilePath = PhoneTempDir;
                voiceMemoItem.VoiceMemoFile = null;
                 voiceMemoItem.VoiceMemoFile = null;
                Addf.Close();
                return PhoneTempDir;
            }
            return "";
        }

        private ServiceState LoadNMFThread()
        {
            try
            {
                if (!this.ReadNPSMemo(_filePath))
                {
                    return ServiceState.Failed;
                }
                // These limits are set only after ReadNPSMemo has filled _data. Any exception is
                // logged and becomes Failed.
                _data.CopePage = 1200;
                _data.MemoMaxBytes = 510;
                _data.Name = GetFileNameWithoutExt(_filePath);
            }
            catch (Exception e)
            {
                Log(e.ToString());
                return ServiceState.Failed;
            }
            return ServiceState.Loaded;
        }

        /// <summary>
        /// MemoDBHandler fills _data through the ref argument. Any exception, or a false result
        /// from GetNmfItems, is reported as false.
        /// </summary>
        public bool ReadNPSMemo(string filePath)
        {
            MemoDBHandler _memoDBHandler = new MemoDBHandler();
            string dbpath = filePath;
            bool result = false;
            try
            {
                _memoDBHandler.OpenDB(dbpath);				
                result = _memoDBHandler.GetNmfItems(ref _data);
                _memoDBHandler.CloseDB();
            }
            catch
            {
                return false;
            }
            return result;
        }

        /// <summary>
        /// Takes the text after the last backslash and drops the part after its last dot.
        /// "C:\m\my.notes.smm" gives "my.notes", "a.smm" gives "a", and "memo" with no dot stays
        /// "memo". A null filename gives "".
        /// </summary>
        private string GetFileNameWithoutExt(string filename)
        {
            if (filename == null)
            {
                return "";
            }

            string[] splitArray = new string[] { "\\" };
            // RemoveEmptyEntries drops empty segments, so a trailing backslash does not produce an
            // empty name.
            string[] strSourcePath = filename.Split(splitArray, StringSplitOptions.RemoveEmptyEntries);

            string[] fileName = strSourcePath[strSourcePath.Length - 1].Split('.');
            string sourceFileName = "";


            sourceFileName = fileName[0];
            if (fileName.Length > 2)
            {
                for (int i = 1; i < fileName.Length - 1; i++)
                {
                    sourceFileName = sourceFileName + "." + fileName[i];
                }
            }

            return sourceFileName;
        }

        /// <summary>
        /// Imported items are appended to the existing _data.Items rather than replacing them.
        /// </summary>
        private ServiceState LoadDifThread()
        {
            try
            {
                if (!this.ReadPMPMemo(_filePath))
                {
                    return ServiceState.Failed;
                }
                _data.CopePage = 1200;
                _data.MemoMaxBytes = 510;
                _data.Name = GetFileNameWithoutExt(_filePath);

            }
            catch (Exception e)
            {
                Log(e.ToString());
                return ServiceState.Failed;
            }
            return ServiceState.Loaded;
        }

        private bool ReadPMPMemo(string filePath)
        {
            try
            {
                ImportPrePIMSData importPrePIMSData = new ImportPrePIMSData(filePath);

                List<object> ImportedData = new List<object>();

                importPrePIMSData.LoadPMPFile(PIMSType.PIMS_MEMO, ImportedData);

                // An imported object that is not a MemoItem throws in the cast and makes the
                // method return false. Items added before that point stay in _data.
                foreach (object ImportData in ImportedData)
                {
                    MemoItem UriItem = (MemoItem)ImportData;

                    UriItem.SupportCreateDate = true;
                    _data.Items.Add(UriItem);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a new MemoItems of clones for serializing. Voice, second-voice and greeting items
        /// that are locked are skipped and left out of the saved file entirely.
        /// </summary>
        private ServiceState SaveSMMFile()
        {
            try
            {
                _data.Name = GetFileNameWithoutExt(_filePath);

                MemoItems tmpData = new MemoItems();
                tmpData.Name = _data.Name;
                foreach (var memoItem in _data.Items)
                {
                    if (memoItem.MemoType == MemoEnumType.VoiceMemo || memoItem.MemoType == MemoEnumType.VoiceMemo_2nd||memoItem.MemoType==MemoEnumType.Greeting)
                    {
                        if (memoItem.IsLock)
                        {
                            continue;
                        }
                        // The item in _data is modified before cloning. Its audio file is embedded
                        // as Base64 and VoiceOrginalFilePath is set to the file just read.
                        FileStream fs = File.OpenRead(memoItem.VoiceFilePath);

                        memoItem.VoiceOrginalFilePath = memoItem.VoiceFilePath;
                        memoItem.VoiceFileSize = fs.Length;

                        byte[] data = new byte[fs.Length];
                        fs.Read(data, 0, data.Length);
                        try
                        {
                            memoItem.VoiceMemoFile = System.Convert.ToBase64String(data);
                             fs.Close();
                        }
                        catch (Exception e)
                        {
                            Log(e.ToString());
                        }

                       

                    }
                    tmpData.Items.Add(memoItem.Clone() as MemoItem);
                }

                // The XML goes to memory first, and StreamCrypto then writes the header and stream
                // to _filePath.
                MemoryStream stream = new MemoryStream();
                XmlSerializer serializer = new XmlSerializer(typeof(MemoItems));
                serializer.Serialize(stream, tmpData);

                StreamCrypto crypto = new StreamCrypto(_filePath);
                // A password given for this session wins; otherwise the one kept from construction
                // or the last load is used.
                HeaderData tmpHeader = new HeaderData(_currentDBVersion, this.InputPassword ?? _header.password, _superKey, null);
                if (!crypto.SaveToFileStream(tmpHeader, stream))
                {
                    crypto.Close();
                    stream.Close();
                    // A failed write is turned into an exception so the catch below logs it and
                    // returns Failed.
                    throw new InvalidDataException();
                }

                crypto.Close();
                stream.Close();
                return ServiceState.Saved;
            }
            catch (Exception e)
            {
                Log(e.ToString());
                return ServiceState.Failed;
            }
        }
    }
}
