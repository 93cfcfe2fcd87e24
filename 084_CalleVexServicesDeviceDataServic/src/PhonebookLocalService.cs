/*
 * Loads a phonebook from one of five file formats and writes it back as SPB, CSV or vCard, running
 * each load or save on a background thread. RequestLoadData and RequestSaveData refuse to start
 * while another operation runs, start the worker, and set State. The workers pick a reader or
 * writer by file extension, keep the result in the shared _data field, attach a device profile,
 * and finish by setting State to Loaded, Saved, Failed or RequirePassword. SPB is encrypted,
 * optionally GZip-compressed XML; LEF is a fixed-layout binary format read at byte offsets; NPF is
 * read through a database handler; CSV and vCard go through helper utilities. Photos move between
 * base64 text in the data and JPEG files on disk, and 0.95 SPB data is rebuilt into the current
 * item and group layout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common.Util.CSVUtil;
using CalleVex.Common.Util.VCardUtil;
using CalleVex.Services.DeviceDataServiceImpl.Phonebook;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Security.AccessControl;


namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Local file-backed phonebook service; all loaded or edited contacts, groups and
    /// group-membership links live in _data, which both the background workers and GetItems share.
    /// </summary>
    public class PhonebookLocalService : PimsLocalServiceBase
    {
        // Local Phonebook Service
        CalleVex.Common.Data.PhoneBookData _data;
        /// <summary>
        /// Holds the password given to the constructor, and after a successful SPB load the
        /// password that opened the file.
        /// </summary>
        CalleVex.Common.Util.HeaderData _header = new HeaderData();
        /// <summary>
        /// Column mapping and parsed rows for CSV import; only the CSV-parsing constructor sets it,
        /// and LoadCSVThread reads it without a null check.
        /// </summary>
        CSVPasringData _csvparsingData;
        /// <summary>
        /// Delimiter and encoding for CSV export; when null, SaveCSVFile fills in auto-detect and
        /// Encoding.Default before exporting.
        /// </summary>
        CSVEncodingConfig _csvEncodingConfig;
        /// <summary>
        /// Set only when the password constructor receives several paths joined by '|';
        /// LoadVCardThread then reads all of them and FileName lists all of them.
        /// </summary>
        private string[] _filePaths;
        /// <summary>
        /// Folder where SPB photos are written as JPEG files on load; SaveSPBFile creates it before
        /// saving if it is absent.
        /// </summary>
        private readonly string _presnetLocalImagePath = PimsEnvironment._rootPath + @"\Phonebook\Phone_name";
        /// <summary>
        /// Photo type given to LEF entries whose stored picture path points at an existing file.
        /// </summary>
        private readonly string _defaultImageType = "IMAGE_PHOTO";
        /// <summary>
        /// Version string written into every SPB header and compared on load; a file with this
        /// version takes the full password and decompression path.
        /// </summary>
        private readonly string _currentDBVersion = "1.15";
        /// <summary>
        /// Passed as the key argument of the HeaderData that SaveSPBFile writes.
        /// </summary>
        private readonly string _superKey = "SUPER_KEY_PLACEHOLDER";
        private readonly string _tempKiesDebugPath = @"c:\temp\kiesdebug\";
        
        #region Properties
        /// <summary>
        /// Profile built from the device profile during load or SPB/CSV save; it stays at the
        /// base-class value until one of those succeeds.
        /// </summary>
        public override IPimsProfile PIMSProfile
        {
            get { return _pimsProfile; }
        }
        #endregion

        /// <summary>
        /// Get the file name or the file names including the full path
        /// </summary>
        public override string FileName
        {
            // With several paths the result joins their bare file names with commas, e.g.
            // "c:\a\x.vcf" and "c:\b\y.vcf" give "x.vcf,y.vcf"; otherwise it is the name of the
            // single _filePath.
            get 
            {
                if (_filePaths != null)
                {
                    String file = null;
                    foreach (var filepath in _filePaths)
                    {
                        // The first name is appended to null, which yields just that name, so no
                        // leading comma appears.
                        if(file != null)
                            file = file + "," + Path.GetFileName(filepath);
                        else
                            file += Path.GetFileName(filepath);
                    }
                    return file;
                }
                return Path.GetFileName(_filePath);
            }
            
        }

        #region Constructor
        /// <summary>
        /// Passes the path, model name and state callback to the base class; the other constructors
        /// chain through this one.
        /// </summary>
        public PhonebookLocalService(string filePath, string modelName, OnStateChanged stateChanged)
            : base(filePath, modelName, stateChanged)
        {
        }
        /// <summary>
        /// Stores the password both in the header and as InputPassword, which LoadSPBThread
        /// compares against the password stored in an SPB file.
        /// </summary>
        public PhonebookLocalService(string filePath, string modelName, OnStateChanged stateChanged, string password)
            : this(filePath, modelName, stateChanged)
        {
            _header.password = password ;
            this.InputPassword = password;
            // A '|'-joined path such as "c:\a.vcf|c:\b.vcf" is split; the first entry becomes
            // _filePath, so its extension alone decides which loader runs for the whole set.
            if (filePath.Contains("|"))
            {
                _filePaths = filePath.Split('|');
                _filePath = filePath = _filePaths[0];
            }
        }

        /// <summary>
        /// For CSV import: the model name is null and the parsed CSV data is kept for
        /// LoadCSVThread.
        /// </summary>
        public PhonebookLocalService(string filePath, OnStateChanged stateChanged, CSVPasringData parsData)
            : this(filePath, null, stateChanged)
        {
            _csvparsingData = parsData;
        }

        /// <summary>
        /// For CSV export: keeps the delimiter and encoding settings that SaveCSVFile applies.
        /// </summary>
        public PhonebookLocalService(string filePath, OnStateChanged stateChanged, CSVEncodingConfig csvEncodingConfig)
            : this(filePath, null, stateChanged)
        {
            _csvEncodingConfig = csvEncodingConfig;
        }

        #endregion



        #region Request Command
        /// <summary>
        /// Returns the shared PhoneBookData as object; it is null until a load finishes or a save
        /// supplies data.
        /// </summary>
        public override object GetItems()
        {
            return _data;
        }
        /// <summary>
        /// Starts a background load unless a load or save is already running, in which case it
        /// asserts and returns without changing State.
        /// </summary>
        public override void RequestLoadData()
        {
            if (State == ServiceState.Loading || State == ServiceState.Saving)
            {
                Trace.Assert(false, "Exceptional case");
                return;
            }
            // Background threads do not keep the process alive; the event is reset before the
            // thread starts, and State becomes Loading only after Start returns.
            Thread thrdLoad = new Thread(LoadFileThread);
            thrdLoad.IsBackground = true;
            _autoResetEvent.Reset();
            thrdLoad.Start();
            State = ServiceState.Loading;
        }
        #endregion //Notify Command

        #region Internal Function
        /// <summary>
        /// Fallback profile: a Phonebook.xml under the machine-wide CommonApplicationData folder,
        /// used when the loaded data carries no embedded profile content.
        /// </summary>
        private readonly String _localProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Quavilor\DeviceProfile\Static\Local\Phonebook.xml";
        /// <summary>
        /// Worker started by RequestLoadData; it dispatches on extension, fills _data, attaches a
        /// device profile, records the path as the most recent file, and sets the final State.
        /// </summary>
        private void LoadFileThread()
        {
            // The thread can start before RequestLoadData sets State to Loading; in that case it
            // waits on the shared event for at most ten seconds and then carries on either way.
            if (State != ServiceState.Loading)
            {
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
            }
            
            //extension classification
            var fInfo = new FileInfo(_filePath);
            
            // Unknown means the loader gave no specific state; at the end it is turned into
            // Loaded.
            ServiceState resultState = ServiceState.Unknown;

            try
            {
                // All four UI capability flags are cleared first, so only the branch for the
                // detected format turns any back on.
                SaveButtonActive = false;
                SupportImageIcon = false;
                SupportCalendarLeaf = false;
                AllBlockAddnDelete = false;

                // Extensions are compared in lower case, so ".SPB" and ".spb" choose the same
                // reader; any extension not listed throws and the outer catch sets Failed.
                if (fInfo.Extension.ToLower() == ".spb")
                {
                    SaveButtonActive = true;
                    resultState = LoadSPBThread();
                }
                else if (fInfo.Extension.ToLower() == ".lef")
                {
                    SupportImageIcon = true;
                    SupportCalendarLeaf = true;
                    resultState = LoadLEFThread();
                }
                else if (fInfo.Extension.ToLower() == ".npf")
                {
                    SupportImageIcon = true;
                    SupportCalendarLeaf = true;
                    resultState = LoadNPFThread();
                }
                else if (fInfo.Extension.ToLower() == ".csv")
                {
                    resultState = LoadCSVThread();
                }
                else if (fInfo.Extension.ToLower() == ".vcf")
                {
                    SaveButtonActive = false;
                    AllBlockAddnDelete = true;
                    resultState = LoadVCardThread();
                }
                else
                {
                    throw new InvalidDataException();
                }

                // Data that carries its own profile content has it written to a temporary file and
                // loaded from there; a failure here marks the load Failed.
                if (_data != null && !String.IsNullOrEmpty(_data.ProfileContent))
                {
                    string path = _data.SaveTempProfileFile();

                    try
                    {
                        _deviceProfileForApp = GetDeviceProfileFromFile(path);
                        _pimsProfile = new PhonebookProfile(_deviceProfileForApp, null);
                    }
                    catch (Exception e)
                    {
                        string strTemp2 = string.Format("GetDeviceProfileFromFile DeviceProfilePath = {0}", path);
                        Log(strTemp2);
                        resultState = ServiceState.Failed;
                    }
                }
                else
                {

                    try
                    {                        
                        // No embedded profile: the fixed local profile path is recorded in the
                        // data and loaded; if _data is null or the file cannot be read, the
                        // exception is only logged and the load still succeeds.
                        _data.SetProfileContent(null, _localProfilePath);
                        _deviceProfileForApp = GetDeviceProfileFromFile(_localProfilePath);
                        _pimsProfile = new PhonebookProfile(_deviceProfileForApp, null);
                    }
                    catch (Exception e)
                    {
                        string strTemp2 = string.Format("GetDeviceProfileFromFile DeviceProfilePath = {0}", _localProfilePath);
                        Log(strTemp2);
                    }
                }

                // change group name , according to match table
                if (_data != null)
                {
                    // Rebuilds each item's group information from the match list, so group names
                    // follow the current group records.
                    _data.BuildGroupListOfAllItemsFromMatchList();
                }

                //
                // save last loaded file name
                //
                PimsEnvironment last = new PimsEnvironment
                {
                    _recentFilePath = _filePath
                };
                // Saves a PimsEnvironment holding only the loaded path as the recent file; if that
                // throws, the outer catch sets Failed even though the data was read.
                PimsEnvironment.Save(last);

                // A loader result such as RequirePassword or Failed is kept; Unknown becomes
                // Loaded.
                if (resultState != ServiceState.Unknown)
                {
                    State = resultState;
                }
                else
                {
                    State = ServiceState.Loaded;
                }
            }
            catch
            {
                State = ServiceState.Failed;
            }
        }

        /// <summary>
        /// Checks the target's permissions, rotates SPB backups, then starts a background save of
        /// the given object; the returned reason reflects only these checks, not the outcome of the
        /// write.
        /// </summary>
        public override SaveFailReason RequestSaveData(object obj)
        {
            if (State == ServiceState.Loading || State == ServiceState.Saving)
            {
                Trace.Assert(false, "Exceptional case");
                return SaveFailReason.Unknown;
            }

            //check status of saving
            DirectoryInfo dInfo = new DirectoryInfo(_filePath);
            DirectorySecurity sccss;
            // An existing directory, or an existing file whose NTFS rules are checked on its
            // parent below, is rejected when its ACL is protected from inheritance.
            if (Directory.Exists(_filePath))
            {
                sccss = dInfo.GetAccessControl();
                if (sccss.AreAccessRulesProtected)
                {
                    return SaveFailReason.AuthorityProtect;
                }
            }
            else if (File.Exists(_filePath))
            {
                FileInfo fInfo = new FileInfo(_filePath);
                // Read-only files are rejected before any backup is made, so a refused save leaves
                // the .bak files untouched.
                if (fInfo.IsReadOnly)
                {
                    return SaveFailReason.ReadOnlyProtect;
                }

                // Keeps three generations: .bak2 moves to .bak3, .bak moves to .bak2, then the
                // current file becomes .bak; copying the oldest first stops each step from
                // overwriting a copy not yet moved.
                if (_filePath.ToUpper().Contains(".SPB"))
                {
                    //make backup file
                    string bakfilePath3 = string.Format("{0}.bak3", _filePath);
                    string bakfilePath2 = string.Format("{0}.bak2", _filePath);
                    string bakfilePath = string.Format("{0}.bak", _filePath);

                    if (File.Exists(bakfilePath2))
                    {
                        File.Copy(bakfilePath2, bakfilePath3, true);
                    }
                    if (File.Exists(bakfilePath))
                    {
                        File.Copy(bakfilePath, bakfilePath2, true);
                    }
                    byte[] file = File.ReadAllBytes(_filePath);
                    File.WriteAllBytes(bakfilePath, file);
                }
            }
            else
            {
                // The path does not exist yet, so the parent directory's ACL decides whether the
                // new file may be created.
                FileInfo createFile = new FileInfo(_filePath);
                if (createFile.Attributes == FileAttributes.Directory)
                {
                    return SaveFailReason.ReadOnlyProtect;
                }
                dInfo = new DirectoryInfo(createFile.Directory.FullName);
                DirectorySecurity dirInfo = dInfo.GetAccessControl();
                if (dirInfo.AreAccessRulesProtected)
                {
                    return SaveFailReason.AuthorityProtect;
                }
            }

            // A non-PhoneBookData object makes _data null, and the save worker then fails inside
            // its try block.
            _data = obj as CalleVex.Common.Data.PhoneBookData;
            Thread thrdSave = new Thread(SaveFileThread);
            thrdSave.IsBackground = true;
            _autoResetEvent.Reset();
            thrdSave.Start();
            State = ServiceState.Saving;

            if (State == ServiceState.Failed)
                return SaveFailReason.ReadOnlyProtect;
            else
                return SaveFailReason.None;
        }

        /// <summary>
        /// Worker started by RequestSaveData; it writes _data in the format chosen by extension and
        /// sets State to Saved, or to Failed with error details in _eventArgs.
        /// </summary>
        private void SaveFileThread()
        {
            // Same start-up wait as LoadFileThread: at most ten seconds when the thread runs
            // before State is set to Saving.
            if (State != ServiceState.Saving)
            {
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
            }
            
            //extension classification
            var fInfo = new FileInfo(_filePath);
            
            // Flags are reset and then set for the chosen format, matching what the load path
            // would set for the same extension.
            SaveButtonActive = false;
            SupportImageIcon = false;
            SupportCalendarLeaf = false;
            AllBlockAddnDelete = false;

            try
            {
                if (fInfo.Extension.ToLower() == ".spb")
                {
                    SaveButtonActive = true;
                    // Image icons are enabled only when the device profile has a non-empty value
                    // for that field id; with no profile loaded the flag stays false.
                    if (_deviceProfileForApp != null)
                    {
                        var fieldInfo = _deviceProfileForApp.GetFieldInfo(327767);
                        if (fieldInfo != null && fieldInfo.value.Length > 0)
                        {
                            SupportImageIcon = true;
                        }
                        else
                        {
                            SupportImageIcon = false;
                        }
                    }

                    SaveSPBFile();
                }
                else if (fInfo.Extension.ToLower() == ".csv")
                {
                    SaveCSVFile();
                }
                else if (fInfo.Extension.ToLower() == ".vcf")
                {
                    AllBlockAddnDelete = true;
                    SaveVCardFile();
                }
                else if (fInfo.Extension =="")
                {
                    AllBlockAddnDelete = true;
                    SaveVCardFile();        
                }
                // An extension not listed here writes nothing yet still reaches Saved.
                State = ServiceState.Saved;
            }
            catch
            {
                // PrevState is taken before State is assigned, so listeners see the state the save
                // failed from.
                ServiceEventArgs copyarg = new ServiceEventArgs();
                copyarg.err = SerivceErrorReason.ProfileSelected;
                _eventArgs = copyarg;
                copyarg.PrevState = State;
                State = ServiceState.Failed;
            }
        }
        #endregion
        #region Load SPB File
        /// <summary>
        /// Reads an encrypted SPB file; returns RequirePassword, Loaded, or Unknown for a version
        /// that is neither current nor 0.95.
        /// </summary>
        ServiceState LoadSPBThread()
        {
            StreamCrypto crypto = new StreamCrypto(_filePath);
            crypto.Initialize();
            HeaderData data = crypto.GetHeaderData();
            ServiceState resultState = ServiceState.Unknown;
            // Only the current version checks passwords and honours the zip type recorded in the
            // header.
            if (data.version == _currentDBVersion)
            {
                //If input password, password confing
                if (!String.IsNullOrEmpty(data.password))
                {
                    // A stored password must match InputPassword exactly; on mismatch the stored
                    // password is passed out through the event args and nothing is read.
                    if (((InputPassword == null) ||
                    (InputPassword != data.password)))
                    {
                        var evnArgs = new ServiceEventArgs();
                        evnArgs.Password = data.password;
                        _eventArgs = evnArgs;
                        return resultState = ServiceState.RequirePassword;
                    }
                }

                // The decrypted, and for GZip decompressed, XML is staged in a temporary file that
                // the finally block deletes.
                string fileName = System.IO.Path.GetTempFileName();

                FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate);
                switch (data.zipType)
                {
                    case ZipType.ZIP_NONE:  //NO ZIP
                        crypto.LoadStream(fs);
                        break;
                    // GZip data is first decrypted into a second temporary file, then decompressed
                    // into the first; that second file is deleted straight away.
                    case ZipType.GZip:
                        string tempfileName = System.IO.Path.GetTempFileName();
                        FileStream strFile = new FileStream(tempfileName, FileMode.Create);

                        crypto.LoadStream(strFile);

                        GZip.unZip(strFile, fs);
                        strFile.Close();
                        strFile.Dispose();
                        File.Delete(tempfileName);
                        break;
                    default:
                        crypto.LoadStream(fs);
                        break;
                }

                try
                {


                    // DTD processing is prohibited, so a document type declaration in the
                    // decrypted stream makes deserialisation throw rather than be expanded.
                    XmlReader reader = new XmlTextReader(fs) { DtdProcessing = DtdProcessing.Prohibit };
                    XmlSerializer serialize = new XmlSerializer(typeof(CalleVex.Common.Data.PhoneBookData), "CalleVex.Common.Data");
                    _data = (CalleVex.Common.Data.PhoneBookData)serialize.Deserialize(reader);
                }
                finally
                {
                    fs.Close();
                    fs.Dispose();
                    File.Delete(fileName);
                }

                // Remembers the password that opened the file so SaveSPBFile writes it back
                // unchanged.
                _header.password = InputPassword;
                resultState = ServiceState.Loaded;
            }
            else if (data.version == "0.95")
            {
                XmlSerializer serialize = new XmlSerializer(typeof(CalleVex.Common.Data.PhoneBookData), "CalleVex.Common.Data");
                _data = (CalleVex.Common.Data.PhoneBookData)serialize.Deserialize(crypto.LoadStream());

                Convert1_0DataTo1_15Data();
                resultState = ServiceState.Loaded;
            }

            crypto.Close();
            // Every item that carries a base64 photo gets it written to a JPEG file so the UI can
            // show it by path.
            if (_data != null)
            {
                PhonebookItem item = null;
                foreach (PhonebookItem it in _data.dataList)
                {
                    item = it as PhonebookItem;

                    MakePhotoEncode(ref item);
                }
            }

            // make sure set to empty
            foreach (PhoneBookGroupItem it in _data.groupList)
            {
                // The two-phone mode of every group is cleared, whatever the file held.
                it.TwoPhoneMode = string.Empty;
            }

            return resultState;
        }

        /// <summary>
        /// Writes _data as GZip-compressed, encrypted SPB: photos are turned back into base64, a
        /// missing device profile is loaded from the data, the XML is serialised and zipped through
        /// temporary files, and StreamCrypto writes header and body to _filePath.
        /// </summary>
        void SaveSPBFile()
        {
            ZipType ztype = ZipType.GZip;

            if (!Directory.Exists(_presnetLocalImagePath))
            {
                Directory.CreateDirectory(_presnetLocalImagePath);
            }


            // Each item's PhotoDecode is rebuilt from its thumbnail file, so the SPB holds the
            // picture itself and not only a local path.
            foreach (PhonebookItem item in _data.dataList)
            {
                item.PhotoDecode = MakePhotoDecode(item);
            }

            // If device profile has been not loaded, now load device profile
            if (_deviceProfileForApp == null)
            {
                string path = null;
                try
                {
                    path = _data.SaveTempProfileFile();
                    _deviceProfileForApp = GetDeviceProfileFromFile(path);

                    if (_deviceProfileForApp != null)
                    {
                        _pimsProfile = new PhonebookProfile(_deviceProfileForApp, null);
                    }
                }
                catch (Exception e)
                {
                    string strTemp2 = string.Format("GetDeviceProfileFromFile DeviceProfilePath = {0}", path);
                    Log(strTemp2);
                }
            }


            // The XML goes to one temporary file, the compressed copy to another; both are deleted
            // after the encrypted file is written.
            XmlSerializer serialize = new XmlSerializer(typeof(CalleVex.Common.Data.PhoneBookData), "CalleVex.Common.Data");
            string fileName = Path.GetTempFileName();
            System.IO.FileStream test = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
            serialize.Serialize(test, _data);

            string gizipPath = System.IO.Path.GetTempFileName();
            System.IO.FileStream fs3 = new System.IO.FileStream(gizipPath, System.IO.FileMode.Create);
            Stream stream = null;

            if (ztype == ZipType.GZip)
            {
                // When compression succeeds the zip target is reopened from disk and that handle
                // becomes the stream that gets encrypted.
                if (GZip.Zip(test, fs3))
                {
                    fs3 = File.Open(gizipPath, System.IO.FileMode.Open);
                }

                stream = fs3;
            }
            else
            {
                stream = test;
            }

            StreamCrypto crypto = new StreamCrypto(_filePath);
            // The header records the current version, the password in use, the key and the zip
            // type, which LoadSPBThread checks on the next read.
            var header = new HeaderData(_currentDBVersion, InputPassword, _superKey, null, ztype);
            // A failed write throws InvalidDataException, which SaveFileThread turns into the
            // Failed state.
            if (!crypto.SaveToFileStream(header, stream))
            {
                crypto.Close();
                test.Close();
                throw new InvalidDataException();
            }

            crypto.Close();
            test.Close();
            test.Dispose();
            fs3.Close();
            fs3.Dispose();
            File.Delete(fileName);
            File.Delete(gizipPath);

            GC.Collect();
        }

        /// <summary>
        /// Turns an item's base64 photo into a JPEG file and records its path in ThumbNailPath;
        /// items without an image type, with an existing thumbnail, or without photo text are left
        /// as they are.
        /// </summary>
        void MakePhotoEncode(ref PhonebookItem item)
        {
            if (item.Photo_Type == null || item.Photo_Type != PhonebookItem.Photo_Image)
                return;

            // there is already thumbnail path. 
            // this may be set by csv or vcard
            if (item.ThumbNailPath != null && System.IO.File.Exists(item.ThumbNailPath))
                return;

            // no photo info.
            if (item.PhotoDecode == null || item.PhotoDecode.Length == 0)
                return;
            System.IO.FileStream fs = null;

            string presentLocalPath = _presnetLocalImagePath;
            if (!System.IO.Directory.Exists(presentLocalPath))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(presentLocalPath);
                }
                catch (Exception e)
                {
                    Log("[LoadSPBFile][MakePhotoEncode]GetProfileContent / no authority about deletion folder " + e.ToString());
                }
            }
            // Picks the first free name in the series tempProfile0.jpg, tempProfile1.jpg and so
            // on; if 0 and 1 already exist, tempProfile2.jpg is used.
            string photoPath = presentLocalPath + "\\" + "tempProfile";
            string photoFileName = "";
            int count = 0;
            while (true)
            {
                photoFileName = photoPath + Convert.ToString(count) + ".jpg";
                if (File.Exists(photoFileName) != true)
                {
                    break;
                }

                count++;
            }
            // Decoding happens outside the try block, so text that is not valid base64 throws up
            // to LoadFileThread and fails the whole load.
            Byte[] PhotoBytes = Convert.FromBase64String(item.PhotoDecode);
            try
            {
                fs = System.IO.File.Open(photoFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                fs.Write(PhotoBytes, 0, PhotoBytes.Length);       
            }
            catch (Exception e)
            {
                e.ToString();
                // When the file cannot be written the item is marked as having no photo so no
                // broken path remains.
                item.Photo_Type = PhonebookItem.Photo_None;
                item.ThumbNailPath = "";
                return;
            }
            finally
            {
                if(fs!= null)
                    fs.Close();
            }

            item.ThumbNailPath = photoFileName;
        }

        /// Save Format JPG
       
        string MakePhotoDecode(PhonebookItem item)
        {
            //enter this function only decode photo type
            if (item == null || item.Photo_Type == null || item.Photo_Type != PhonebookItem.Photo_Image)
                return "";

            // thumbnail check
            if (item.ThumbNailPath == null || !System.IO.File.Exists(item.ThumbNailPath))
                return "";

            // save
            System.IO.FileStream fs = null;
            // Reads the whole thumbnail file and returns it as base64; the result is "" when the
            // item has no image type, no existing thumbnail, or the read throws.
            string strTemp = "";
            try
            {
                fs = System.IO.File.OpenRead(item.ThumbNailPath);
                Byte[] bytes = new Byte[fs.Length];
                fs.Read(bytes, 0, Convert.ToInt32(fs.Length));
                strTemp = Convert.ToBase64String(bytes);
            }
            catch (Exception e)
            {
                string err = e.ToString();
                Log("[SaveSPBFile]Excetion make photo decode " + err);
                strTemp = "";
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }

            return strTemp;
        }


        /// <summary>
        /// Asks ProfileAccessor for the Phonebook profile path of the given model name.
        /// </summary>
        public static string GetDeviceProfileFilePath(string modelName)
        {
            return new ProfileAccessor().GetDeviceProfilePathByModelName(modelName, "Phonebook", true);
        }

        /// <summary>
        /// Returns null when the file is missing; otherwise the device-management service parses
        /// the file, with -1 passed as the first argument, and its output profile is returned.
        /// </summary>
        public static IDeviceProfile GetDeviceProfileFromFile(string filePath)
        {
            if (!File.Exists(filePath))
                return null;

            IDeviceProfile profile = null;
            IDeviceManagement devicemgr = ServiceManager.Resolve<IDeviceManagement>();
            devicemgr.GetDeviceProfile(-1, filePath, out profile);
            return profile;
        }
        #endregion
        #region Load NPF File

        /// <summary>
        /// Reads an NPF database into new group, member and match lists and drops match records
        /// that point at members or groups not present.
        /// </summary>
        ServiceState LoadNPFThread()
        {
            if (!File.Exists(_filePath))
            {
                throw new InvalidDataException();
            }

            _data = new CalleVex.Common.Data.PhoneBookData();

            PhonebookDBHandler _phoneHandler = new PhonebookDBHandler();
            // A file that cannot be opened, or any of the three reads failing, throws
            // InvalidDataException; the database is closed before the throw.
            if (!_phoneHandler.OpenMDBFormat(_filePath))
            {
                throw new InvalidDataException();
            }

            CalleVex.Common.Data.PhoneBookGroupItems _groupList = new PhoneBookGroupItems();
            PhonebookItems _phoneList = new PhonebookItems();
            CalleVex.Common.Data.GroupMatchItems _matchList = new CalleVex.Common.Data.GroupMatchItems();

            // Match Member
            if (!_phoneHandler.readGroupData(ref _groupList)
                || !_phoneHandler.readMatchData(ref _matchList)
                || !_phoneHandler.readMemberData(ref _phoneList))
            {
                _phoneHandler.CloseDB();
                throw new InvalidDataException();
            }

            _phoneHandler.CloseDB();

            List<int> uniqueMember = new List<int>();
            List<int> uniqueGroup = new List<int>();
            foreach (PhonebookItem member in _phoneList)
            {
                uniqueMember.Add(member.RecordID);
            }
            foreach (PhoneBookGroupItem group in _groupList)
            {
                uniqueGroup.Add(group.RecordID);
            }

            // A match is removed when its member ID is unknown, e.g. member 7 linked to group 3
            // with no member 7 read; the second pass adds unknown-group matches not already
            // listed, so nothing is removed twice.
            GroupMatchItems removeList = new GroupMatchItems();
            foreach (GroupMacthItem item in _matchList)
            {
                if (!uniqueMember.Contains(item.PB_ID))
                    removeList.Add(item);
            }

            foreach (GroupMacthItem item in _matchList)
            {
                if (!uniqueGroup.Contains(item.GROUP_ID)
                    && !removeList.Contains(item))
                    removeList.Add(item);
            }

            foreach (GroupMacthItem item in removeList)
            {
                _matchList.Remove(item);
            }

            //
            // copy to this local service
            //
            _data.groupList = _groupList;
            _data.dataList = _phoneList;
            _data.matchList = _matchList;
            return ServiceState.Loaded;
        }
        #endregion
        #region Load LEF File
        /// <summary>
        /// Parses a LEF file from fixed byte offsets into groups, members and group matches, with a
        /// default group taking the first free record ID.
        /// </summary>
        ServiceState LoadLEFThread()
        {
            PhoneBookData val = new PhoneBookData();
            Encoding utf8 = Encoding.UTF8;
            Byte[] bFile = new Byte[1024];

            FileStream file = new FileStream(_filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            // The whole file is read into memory; every later offset indexes this array, so a
            // short file throws IndexOutOfRangeException and the load fails.
            int iSize = (int)file.Length;
            bFile = new Byte[iSize];
            file.Read(bFile, 0, iSize);
            file.Close();

            Byte[] header = new Byte[2];
            header[0] = bFile[28];
            header[1] = bFile[29];
            String Unicode = utf8.GetString(header);

            Byte[] BooksItemCount = new Byte[2];
            BooksItemCount[0] = bFile[28];
            BooksItemCount[1] = bFile[29];
            // Counts are two-byte little-endian words, e.g. bytes 0x05 and 0x01 give 1*256+5 = 261
            // entries.
            int BooksCount = TransBTYE2WORD_INT(BooksItemCount[0], BooksItemCount[1]);

            BooksItemCount[0] = bFile[48];
            BooksItemCount[1] = bFile[49];
            int MemosCount = TransBTYE2WORD_INT(BooksItemCount[0], BooksItemCount[1]);

            // Group slots start at byte 124, each 96 bytes long; the first slot read here is
            // discarded by the loop, so it only moves ReadPos on, and 49 more slots follow.
            int ReadPos = 124;

            String strBooksGroup = GetLefPhoneBookGroup(bFile, 12, ref ReadPos);

            PhoneBookGroupItems vGroupListtemp = new PhoneBookGroupItems();
            PhoneBookGroupItem newgroup1 = PhoneBookGroupItem.CreateDefaultGroup(String.Empty);
            newgroup1.RecordID = AllocateNewRecordID(false, null, null);
            vGroupListtemp.Add(newgroup1);

            int indx = 0;
            for (int i = 0; i < 49; i++)
            {
                strBooksGroup = GetLefPhoneBookGroup(bFile, 12, ref ReadPos);
                // Empty names and names already in the list are skipped, so each distinct group
                // name gets exactly one record.
                if (strBooksGroup.Length > 0 && SearchGroupItem(vGroupListtemp, strBooksGroup, out indx) == false)
                {
                    CalleVex.Common.Data.PhoneBookGroupItem group = new CalleVex.Common.Data.PhoneBookGroupItem();
                    //新建Group
                    group.GroupName = strBooksGroup;
                    group.RecordID = AllocateNewRecordID(false, vGroupListtemp, null);
                    group.PhotoType = PhonebookItem.Photo_None;
                    vGroupListtemp.Add(group);
                }
            }

            PhonebookItem tempBook;
            PhonebookItem bookitem;
            PhonebookItems vMemberListtemp = new PhonebookItems();
            CalleVex.Common.Data.GroupMatchItems vMatchListtemp = new CalleVex.Common.Data.GroupMatchItems();

            // Member records follow the group slots; each call moves ReadPos forward by one
            // 721-byte record.
            for (int i = 0; i < BooksCount; i++)
            {
                bookitem = GetLefPhoneBookItem(bFile, 12, ref ReadPos);

                if (bookitem != null)
                {
                    tempBook = new PhonebookItem();
                    // Each parsed entry is cloned and given the next free member record ID from
                    // the growing member list.
                    tempBook = (PhonebookItem)bookitem.Clone();
                    tempBook.RecordID = vMemberListtemp.AllocateNewRecordID();

                    // match 
                    if (tempBook.GroupName.Length > 0
                        && tempBook.GroupName != "미지정"
                        && tempBook.GroupName != "미지정")
                    {
                        GroupMacthItem match = new GroupMacthItem();
                        match.PB_ID = tempBook.RecordID;
                        foreach (PhoneBookGroupItem group in vGroupListtemp)
                        {
                            if (group.GroupName == tempBook.GroupName)
                            {
                                match.GROUP_ID = group.RecordID;
                                break;
                            }
                        }
                        vMatchListtemp.Add(match);
                    }
                    vMemberListtemp.Add(tempBook);
                }
            }
            val.groupList = vGroupListtemp;
            val.dataList = vMemberListtemp;
            val.matchList = vMatchListtemp;

            _data = val;

            return ServiceState.Loaded;
        }
        /// <summary>
        /// Decodes one 721-byte LEF contact record starting at ReadPos; the fields read span 538
        /// bytes, and ReadPos always moves by the full 721.
        /// </summary>
        private PhonebookItem GetLefPhoneBookItem(Byte[] bFile, int size, ref int ReadPos)
        {
            PhonebookItem pb = new PhonebookItem();

            Byte[] tempStr;
            Encoding defaultEncoding = Encoding.Default;
            tempStr = new Byte[33];

            int i = 0;
            int j = 0;
            int index = ReadPos;
            String sTempBookField = "";

            index += 6;//跳过特征值 

            // 图片
            tempStr = new Byte[65];
            for (i = 0; i < 65; i++)
            {
                tempStr[i] = bFile[index++];
            }
            // The 65-byte photo field is a file path; an existing file sets the image type and
            // thumbnail, a missing one marks the contact as having no photo.
            sTempBookField = defaultEncoding.GetString(tempStr);
            sTempBookField = sTempBookField.Replace("\0", "");
            if (sTempBookField.Length > 0)
            {
                if (File.Exists(sTempBookField))
                {
                    pb.Photo_Type = _defaultImageType;
                    pb.ThumbNailPath = sTempBookField;
                }
                else
                {
                    pb.Photo_Type = PhonebookItem.Photo_None;
                    pb.ThumbNailPath = null;
                }
            }
            index += 2; //跳过保留字段
            if (bFile[index] == 0)
            {
                pb.VoiceRecognition = false;
            }
            else
            {
                pb.VoiceRecognition = true;
            }
            index++;
            tempStr = new Byte[33];
            // Five phone slots of 36 bytes each: 33 number bytes, a type byte and a two-byte
            // speed-dial word; an empty number skips the last three bytes without reading them.
            for (j = 0; j < 5; j++)
            {
                //telephone
                for (i = 0; i < 33; i++)
                {
                    // Only bytes 48 to 57 are kept; any other byte becomes zero and is later
                    // stripped with the other NULs.
                    if (bFile[index] >= 48 && bFile[index] <= 57)
                    {
                        tempStr[i] = bFile[index];
                    }
                    else
                    {
                        tempStr[i] = 0;
                    }
                    index++;
                }
                sTempBookField = defaultEncoding.GetString(tempStr);
                sTempBookField = sTempBookField.Replace("\0", "");
                if (sTempBookField.Length > 0)
                {
                    pb.TelNum[j].TelNum = sTempBookField;
                    // The first non-empty number becomes the contact's key number.
                    if (pb.KeyNumber == "")
                    {
                        //default number
                        pb.KeyNumber = sTempBookField;
                    }
                    // Type bytes 0 to 4 map to Mobile, Work, HomeFax, PersonalEtc and OfficePager;
                    // any other value falls back to Mobile.
                    if (bFile[index] == 0)
                    {
                        pb.TelNum[j].TelType = TelNumbers.TEL_TYPE.Mobile;
                    }
                    else if (bFile[index] == 1)
                    {
                        pb.TelNum[j].TelType = TelNumbers.TEL_TYPE.Work;

                    }
                    else if (bFile[index] == 2)
                    {
                        pb.TelNum[j].TelType = TelNumbers.TEL_TYPE.HomeFax;

                    }
                    else if (bFile[index] == 3)
                    {
                        pb.TelNum[j].TelType = TelNumbers.TEL_TYPE.PersonalEtc;

                    }
                    else if (bFile[index] == 4)
                    {
                        pb.TelNum[j].TelType = TelNumbers.TEL_TYPE.OfficePager;
                    }
                    else
                    {
                        pb.TelNum[j].TelType = TelNumbers.TEL_TYPE.Mobile;
                    }

                    index++;
                    //speed dial
                    int temp = TransBTYE2WORD_INT(bFile[index], bFile[index + 1]);
                    // The word 0xFFFF means no speed dial, so the shortcut is left unset.
                    if (temp != 0xffff)
                    {
                        pb.TelNum[j].TelShortCut = temp;
                    }
                    index += 2;
                }
                else
                {
                    index += 3;
                }
            }

            //First name
            tempStr = new Byte[17];
            for (i = 0; i < 17; i++)
            {
                tempStr[i] = bFile[index++];
            }
            sTempBookField = defaultEncoding.GetString(tempStr);
            sTempBookField = sTempBookField.Replace("\0", "");
            if (sTempBookField.Length > 0)
            {
                pb.FirstName = sTempBookField;
            }

            //email
            tempStr = new Byte[65];
            for (i = 0; i < 65; i++)
            {
                tempStr[i] = bFile[index++];
            }
            sTempBookField = defaultEncoding.GetString(tempStr);
            sTempBookField = sTempBookField.Replace("\0", "");
            if (sTempBookField.Length > 0)
            {
                pb.Email[0].Value = sTempBookField;
            }

            //Note
            tempStr = new Byte[89];
            for (i = 0; i < 89; i++)
            {
                tempStr[i] = bFile[index++];
            }
            sTempBookField = defaultEncoding.GetString(tempStr);
            sTempBookField = sTempBookField.Replace("\0", "");
            if (sTempBookField.Length > 0)
            {
                pb.Memo = sTempBookField;
            }

            //Anniversary type
            if (bFile[index] == 0x2b)
            {
                pb.AnniversaryType = 1;
            }
            else
            {
                pb.AnniversaryType = 0;
            }

            index++;
            //Anniversary
            tempStr = new Byte[9];
            for (i = 0; i < 9; i++)
            {
                tempStr[i] = bFile[index++];
            }
            sTempBookField = defaultEncoding.GetString(tempStr);
            sTempBookField = sTempBookField.Replace("\0", "");
            if (sTempBookField.Length > 0)
            {
                try
                {
                    // Eight digits in year-month-day order are split 4-2-2 and joined with hyphens
                    // before parsing; text that does not parse is only traced and the date stays
                    // unset.
                    string dateString = sTempBookField.Substring(0, 4) + "-" + sTempBookField.Substring(4, 2) + "-" + sTempBookField.Substring(6, 2);
                    pb.Anniversary = DateTime.Parse(dateString);
                }
                catch
                {
                    Trace.WriteLine("[PhonebookLocalService]Lef중에 유효하지 않은 날짜 값이 있습니다");
                }

            }

            //address
            tempStr = new Byte[33];
            for (i = 0; i < 33; i++)
            {
                tempStr[i] = bFile[index++];
            }
            sTempBookField = defaultEncoding.GetString(tempStr);
            sTempBookField = sTempBookField.Replace("\0", "");
            if (sTempBookField.Length > 0)
            {
                pb.Address[0].AddrExt = sTempBookField;
                pb.Address[0].AddrType = NormalData.TYPE.Home;
            }

            // One byte after the address and five before the group name are skipped.
            index++;
            //groupName
            tempStr = new Byte[64];
            index += 5;
            for (i = 0; i < 64; i++)
            {
                tempStr[i] = bFile[index++];
            }
            sTempBookField = defaultEncoding.GetString(tempStr);
            sTempBookField = sTempBookField.Replace("\0", "");
            // Control characters 0x01 and 0x14 and colons are stripped from the group name along
            // with NULs.
            sTempBookField = sTempBookField.Replace("\x0001", "");
            sTempBookField = sTempBookField.Replace(":", "");
            sTempBookField = sTempBookField.Replace("\u0014", "");
            if (sTempBookField.Length > 0)
            {
                pb.GroupName = sTempBookField;
            }
            ReadPos = ReadPos + 721;

            return pb;
        }

        /// <summary>
        /// Reads a 64-byte group name at offset 5 inside the 96-byte slot at ReadPos, strips NULs
        /// and moves ReadPos to the next slot.
        /// </summary>
        private string GetLefPhoneBookGroup(Byte[] bFile, int size, ref int ReadPos)
        {
            string helper = "";
            Encoding gbk = Encoding.Default;
            Byte[] bRecord = new Byte[64];
            for (int i = 0; i < 64; i++)
            {
                bRecord[i] = bFile[ReadPos + 5 + i];
            }

            helper = gbk.GetString(bRecord);
            helper = helper.Replace("\0", "");
            ReadPos = ReadPos + 96;
            return helper;
        }

        /// <summary>
        /// Combines two bytes as a little-endian word, b1 low and b2 high.
        /// </summary>
        public int TransBTYE2WORD_INT(Byte b1, Byte b2)
        {
            int nData = b2 * 256 + b1;
            return nData;
        }

        /// <summary>
        /// Returns the smallest positive record ID not used in the chosen list, e.g. group IDs 1, 2
        /// and 4 give 3; a null list gives 1, and each step rescans the whole list.
        /// </summary>
        private int AllocateNewRecordID(bool listtype, PhoneBookGroupItems groupList, PhonebookItems members)
        {
            int recordID = 1;
            bool isFind = false;

            if (listtype)
            {
                //member list
                if (members == null)
                    return recordID;

                while (true)
                {
                    foreach (PhonebookItem item in members)
                    {
                        if (item.RecordID == recordID)
                        {
                            isFind = true;
                        }
                    }

                    if (isFind == false)
                        break;

                    isFind = false;
                    recordID++;
                }
            }
            else
            {
                //group list
                if (groupList == null)
                    return recordID;

                while (true)
                {
                    foreach (PhoneBookGroupItem item in groupList)
                    {
                        if (item.RecordID == recordID)
                        {
                            isFind = true;
                        }
                    }

                    if (isFind == false)
                        break;

                    isFind = false;
                    recordID++;
                }
            }

            return recordID;
        }

        /// <summary>
        /// Wraps GetIndexByName: indx receives the index, or -1 when no group has that name, and
        /// the result is whether one was found.
        /// </summary>
        private bool SearchGroupItem(PhoneBookGroupItems grouplist, String groupName, out int indx)
        {
            if ((indx = grouplist.GetIndexByName(groupName)) != -1)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Load CSV File
        /// <summary>
        /// Maps the already parsed CSV rows through the mapping data into a new PhoneBookData;
        /// _csvparsingData must have been set by the CSV-parsing constructor.
        /// </summary>
        ServiceState LoadCSVThread()
        {
            CSVUtil _csvHandler = new CSVUtil();
            _data = _csvHandler.doMapping(this._csvparsingData.MappingData, this._csvparsingData.CSVItemList);
            return ServiceState.Loaded;
        }

        /// <summary>
        /// Exports _data to _filePath through CSVUtil with the configured delimiter and encoding,
        /// loading a device profile first when none is present.
        /// </summary>
        public void SaveCSVFile()
        {
            CSVUtil _csvHandler = new CSVUtil();
            if (_csvEncodingConfig == null)
            {
                _csvEncodingConfig = new CSVEncodingConfig();
                _csvEncodingConfig.DelimiterType = DelimiterType.AUTO_DETECT;
                _csvEncodingConfig.Encoding = Encoding.Default;
            }

            _csvHandler.DelimiterType = _csvEncodingConfig.DelimiterType;
            _csvHandler.Encoding = _csvEncodingConfig.Encoding;

            // If device profile has been not loaded, now load device profile
            if (_deviceProfileForApp == null)
            {
                string path = null;
                try
                {

                    path = _data.SaveTempProfileFile();
                    _deviceProfileForApp = GetDeviceProfileFromFile(path);

                    if (_deviceProfileForApp != null)
                    {
                        _pimsProfile = new PhonebookProfile(_deviceProfileForApp, null);
                    }
                }
                catch (Exception e)
                {
                    string strTemp2 = string.Format("GetDeviceProfileFromFile DeviceProfilePath = {0}", path);
                    Log(strTemp2);
                } 

                
                // Group support is switched on only when the device profile had not been loaded
                // before this save.
                _data.SupportGroup = true; 
            }

            try
            {
                // Any export failure is rethrown as InvalidDataException, so SaveFileThread
                // reports Failed.
                _csvHandler.Export(_data, this._filePath);

            }
            catch
            {
                throw new InvalidDataException();
            }
        }
        #endregion
        #region Load VCard File
        /// <summary>
        /// Adds the contacts of one or several vCard files to _data, creating it when null; errors
        /// are logged and returned as Failed instead of thrown.
        /// </summary>
        ServiceState LoadVCardThread()
        {
            VCardUtil _vcardHandler = new VCardUtil();
            ServiceState resultState = ServiceState.Unknown;
            PhonebookItems books;
            PhonebookItem book;
            try
            {
                if (_data == null)
                {
                    _data = new CalleVex.Common.Data.PhoneBookData();
                }
                // With several paths every file's contacts are appended; with one path a single
                // contact is read and appended.
                if (_filePaths != null)
                {
                    books = _vcardHandler.Reads(_filePaths);
                    foreach (var item in books)
                    {
                        _data.dataList.Add(item);
                    }
                }
                else
                {
                    book = _vcardHandler.Read(_filePath);
                    _data.dataList.Add(book);
                }

               
                resultState = ServiceState.Loaded;
            }
            catch (Exception _excp)
            {
                Log("VCARD Load Exception " + _excp.ToString());
                resultState = ServiceState.Failed;
            }

            return resultState;
        }

        /// <summary>
        /// Writes all contacts as vCard; the writer returns the path it used, which becomes
        /// _filePath.
        /// </summary>
        public void SaveVCardFile()
        {
            VCardUtil _vcardHandler = new VCardUtil();
            string path = _vcardHandler.Save(_filePath,_data.dataList);
            _filePath = path;
        }
        #endregion
        #region 1.0 version merge function

        /// <summary>
        /// Moves the 0.95 contents aside, clears the live lists, and rebuilds groups first and
        /// members second, since member matching looks up groups already in _data by name.
        /// </summary>
        void Convert1_0DataTo1_15Data()
        {
            //deep copy
            PhoneBookData newData = new PhoneBookData();

            //phonebook 1.73 data
            try
            {
                // Exceptions while copying are swallowed, so a list that cannot be enumerated is
                // treated as empty.
                foreach (PhonebookItem item in _data.dataList)
                {
                    newData.dataList.Add(item);
                }
            }
            catch (Exception) {/*null*/}
            _data.dataList.Clear();

            //group data bakcup
            try
            {
                foreach (PhoneBookGroupItem item in _data.groupList)
                {
                    newData.groupList.Add(item);
                }
            }
            catch (Exception) { /*null*/ }
            _data.groupList.Clear();


            //convert new Group version
            try
            {
                foreach (PhoneBookGroupItem item in newData.groupList)
                {
                    _data.groupList.Add(MakeNewGroupOnthisVersion(item));
                }
            }
            catch (Exception) { /*null*/ }

            //convert new memeber version
            try
            {
                foreach (PhonebookItem item in newData.dataList)
                {
                    // add to database
                    try
                    {
                        // Each member converts in its own try block, so one bad item is skipped
                        // without stopping the rest.
                        _data.dataList.Add(MakeNewItemOnthisVersion(item));
                    }
                    catch (Exception) { /*null*/ }
                }
            }
            catch (Exception) { /*null*/ }
        }

        /// <summary>
        /// Builds a current-layout contact from an old one with a fresh record ID, copies the
        /// scalar fields, links its group, and copies contact slots until the first empty one.
        /// </summary>
        PhonebookItem MakeNewItemOnthisVersion(PhonebookItem olditem)
        {
            PhonebookItem item = new PhonebookItem();

            // CreateRecordID
            item.RecordID = _data.dataList.AllocateNewRecordID();

            //Copy from old item to new item
            item.FirstName = (string)olditem.FirstName;
            item.LastName = (string)olditem.LastName;
            item.Action_Code = (Int32)olditem.Action_Code;
            item.DisplayName = (string)olditem.DisplayName;
            item.NickName = (string)olditem.NickName;
            item.ReadingFirstName = (string)olditem.ReadingFirstName;
            item.ReadingLastName = (string)olditem.ReadingLastName;
            item.CompanyName = (string)olditem.CompanyName;
            item.JobTitle = (string)olditem.JoBTitle;
            item.Department = (string)olditem.JoBPart;
            item.Birthday = (DateTime)olditem.Birthday;
            item.BirthdayType = (Int32)olditem.BirthdayType;
            item.Anniversary = (DateTime)olditem.Anniversary;
            item.AnniversaryType = (Int32)olditem.AnniversaryType;

            //Blood Type Data converting from number code to blood group name
            if (olditem.BloodType == "0")
                item.BloodType = "A";
            else if (olditem.BloodType == "1")
                item.BloodType = "B";
            else if (olditem.BloodType == "2")
                item.BloodType = "AB";
            else
                item.BloodType = "O";

            item.Hobby = olditem.Hobby;
            item.Memo = olditem.Memo;
            item.VoiceRecognition = (Boolean)olditem.VoiceRecognition;
            item.TwophoneMode = olditem.TwophoneMode;
            //1.0 pb supports only image path. so no need to migrate.
            if (olditem.ThumbNailPath != null && File.Exists(olditem.ThumbNailPath))
            {
                item.ThumbNailPath = olditem.ThumbNailPath;
                item.Photo_Type = olditem.Photo_Type;
                item.Photo = olditem.Photo;
            }
            else
            {
                item.ThumbNailPath = null;
                item.Photo_Type = PhonebookItem.Photo_None;
            }

            MakeGroupMatchItem(item.RecordID, olditem.GroupName);

            // telephone number
            Int32 cnt = 0;
            do
            {
                // Numbers are copied in order until the first empty slot or the end of the old
                // array; the first becomes the key number.
                if (olditem.TelNum.Length < (cnt + 1) || olditem.TelNum[cnt].TelNum == "")
                    break;

                TelNumbers tel = new TelNumbers();
                tel.TelNum = olditem.TelNum[cnt].TelNum;
                tel.TelShortCut = olditem.TelNum[cnt].TelShortCut;
                item.TelNum[cnt] = tel;

                if (cnt == 0)
                {
                    item.KeyNumber = olditem.TelNum[0].TelNum;
                }
                cnt++;
            } while (true);

            // email
            cnt = 0;
            do
            {
                if (olditem.Email.Length < (cnt + 1) || olditem.Email[cnt].Value == "")
                    break;

                CalleVex.Common.Data.NormalData normal = new CalleVex.Common.Data.NormalData();
                normal.Value = olditem.Email[cnt].Value;
                item.Email[cnt] = normal;

                cnt++;
            } while (true);

            // addr
            cnt = 0;
            do
            {
                // Address slots are copied for every index of the old array, with no stop at empty
                // entries.
                if (olditem.Address.Length < (cnt + 1))
                    break;

                Addresses _Addresses = new Addresses();

                _Addresses.AddrCountry = olditem.Address[cnt].AddrCountry;
                _Addresses.AddrExt = olditem.Address[cnt].AddrExt;
                _Addresses.AddrLocality = olditem.Address[cnt].AddrLocality;
                _Addresses.AddrPobox = olditem.Address[cnt].AddrPobox;
                _Addresses.AddrPostalCode = olditem.Address[cnt].AddrPostalCode;
                _Addresses.AddrRegion = olditem.Address[cnt].AddrRegion;
                _Addresses.AddrStreet = olditem.Address[cnt].AddrStreet;
                _Addresses.AddrType = olditem.Address[cnt].AddrType;
                item.Address[cnt] = olditem.Address[cnt];

                cnt++;
            } while (true);

            // url
            cnt = 0;
            do
            {
                if (olditem.Url.Length < (cnt + 1) || olditem.Url[cnt].Value == "")
                    break;

                CalleVex.Common.Data.NormalData normal = new CalleVex.Common.Data.NormalData();
                normal.Value = olditem.Url[cnt].Value;
                item.Url[cnt] = normal;

                cnt++;
            } while (true);

            return item;
        }

        /// <summary>
        /// Links the member to the first group whose name matches exactly; empty names and the
        /// default group name add no match.
        /// </summary>
        void MakeGroupMatchItem(int id, string groupName)
        {
            if (groupName == null || groupName.Length == 0
                || groupName == PhoneBookGroupItem.DefaultGroupName)
                return;

            foreach (PhoneBookGroupItem item in _data.groupList)
            {
                if (groupName == item.GroupName)
                {
                    CalleVex.Common.Data.GroupMacthItem match = new CalleVex.Common.Data.GroupMacthItem();
                    match.PB_ID = id;
                    match.GROUP_ID = item.RecordID;
                    _data.matchList.Add(match);
                    break;
                }
            }
        }

        /// <summary>
        /// Copies only the group name with a new record ID, and marks the default group with
        /// ATTR_DEFAULT.
        /// </summary>
        PhoneBookGroupItem MakeNewGroupOnthisVersion(PhoneBookGroupItem group)
        {
            PhoneBookGroupItem item = new PhoneBookGroupItem();

            // CreateRecordID
            item.RecordID = _data.groupList.AllocateNewRecordID();

            item.GroupName = group.GroupName;

            if (group.GroupName == PhoneBookGroupItem.DefaultGroupName)
            {
                item.Attribute = PhoneBookGroupItem.ATTR_DEFAULT;
            }

            return item;
        }

        /// <summary>
        /// Returns an empty string when type is false; when true it builds a .jpg name from parts
        /// of the current clock.
        /// </summary>
        string MakeFileName(bool type, string path, int id)
        {
            string name = "";


            if (type)
            {
                name = DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString() + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + ".jpg";
            }

            return name;
        }
        #endregion
    }
}
