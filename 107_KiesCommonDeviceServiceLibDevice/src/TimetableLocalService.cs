/*
 * Loads and saves a timetable file on the computer on a background thread. RequestLoadData and
 * RequestSaveData refuse while busy, reset _autoResetEvent, start a thread and then set State. The
 * thread picks a format by file extension: .stt is encrypted XML through StreamCrypto, .ntf goes
 * through TimeTableDBHandler, and .dif through ImportPrePIMSData. It fills _data and ends in
 * Loaded, Locked, Saved or Failed. Errors are put in _eventArgs and in two static flags. Only .stt
 * is ever written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Threading;
using System.Xml.Serialization;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Timetable;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// _data, inherited from the base, is the TimetableItems object every load replaces and every
    /// save reads.
    /// </summary>
    public class TimetableLocalService : PimsLocalServiceBase<TimetableItems>
    {
        #region TimeTable Key
        private const string _rgbKey = "RGB_KEY_PLACEHOLDER";
        private const string _rgbIV = "RGB_IV_PLACEHOLDER";
        #endregion

        /// <summary>
        /// Written into the .stt header on save and compared with the header on load. Only a file
        /// whose header version equals this string gets its password checked and its support and
        /// byte-limit fields restored.
        /// </summary>
        public override string _currentDBVersion
        {
            get { return "Version:1.15;"; }//vcolor support
        }

        /// <summary>
        /// Passed into HeaderData together with the version and password when an .stt file is
        /// written.
        /// </summary>
        public override string _superKey
        {
            get { return "SUPER_KEY_PLACEHOLDER"; }
        }

        /// <summary>
        /// These flags are static, so they are shared by every instance. This class only ever sets
        /// them to true.
        /// </summary>
        public static bool IsTimeTableComputerErrorLoad = false;
        public static bool IsTimeTableComputerErrorSave = false;

        #region Constructor

        public TimetableLocalService(string filePath, OnStateChanged stateChanged, string password)
            : base(filePath, password, stateChanged)
        {
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the live _data reference, so changes by the caller act on the same object a
        /// later save writes.
        /// </summary>
        public override object GetItems()
        {
            return _data;
        }

        /// <summary>
        /// While a load or save is running, this asserts and returns false without starting
        /// anything.
        /// </summary>
        public override bool RequestLoadData()
        {
            if (State == ServiceState.Loading || State == ServiceState.Saving)
            {
                System.Diagnostics.Trace.Assert(false, "Exceptional case");
                return false;
            }

            // A background thread does not keep the process alive if the application exits
            // mid-load.
            Thread th = new Thread(new ThreadStart(LoadFileThread));
            th.IsBackground = true;

            // Resetting before Start keeps a signal left from an earlier run from letting the
            // thread skip its wait.
            _autoResetEvent.Reset();
            th.Start();
            // State is set only after Start. If the thread runs first, it sees a state other than
            // Loading and waits on the event for up to 10 seconds.
            State = ServiceState.Loading;

            return true;
        }

        /// <summary>
        /// Returns None while busy. Otherwise it checks permissions on the target, or on its parent
        /// folder when the target does not exist, and then starts SaveFileThread.
        /// </summary>
        public override SaveFailReason RequestSaveData(object obj)
        {
            if (State == ServiceState.Loading || State == ServiceState.Saving)
            {
                System.Diagnostics.Trace.Assert(false, "Exceptional case");
                return SaveFailReason.None;
            }

            DirectoryInfo di = new DirectoryInfo(_filePath);

            // For an existing path, protected access rules give NoPermissionFolder and a read-only
            // file gives Impossible.
            if (Directory.Exists(_filePath) || File.Exists(_filePath))
            {
                DirectorySecurity security = di.GetAccessControl();
                if (security.AreAccessRulesProtected)
                {
                    return SaveFailReason.NoPermissionFolder;
                }

                FileInfo fi = new FileInfo(_filePath);
                if (fi.IsReadOnly)
                {
                    return SaveFailReason.Impossible;
                }
            }
            else
            {
                // For a new path, a path whose attributes equal exactly Directory is refused.
                // Otherwise the parent folder's access rules are checked.
                FileInfo fi = new FileInfo(_filePath);
                if (fi.Attributes == FileAttributes.Directory)
                {
                    return SaveFailReason.Impossible;
                }

                di = new DirectoryInfo(fi.Directory.FullName);
                DirectorySecurity security = di.GetAccessControl();
                if (security.AreAccessRulesProtected)
                {
                    return SaveFailReason.NoPermissionFolder;
                }
            }

            // The as-cast leaves _data null for any other type. SaveSTTFile then throws, and
            // SaveFileThread turns that into Failed.
            _data = obj as TimetableItems;

            Thread th = new Thread(new ThreadStart(SaveFileThread));
            th.IsBackground = true;

            _autoResetEvent.Reset();
            th.Start();
            State = ServiceState.Saving;

            if (State == ServiceState.Failed)
            {
                return SaveFailReason.Impossible;
            }

            // Success only means the thread was started; the real outcome shows later as Saved or
            // Failed in State.
            return SaveFailReason.Success;
        }
        #endregion


        #region Private Methods

        /// <summary>
        /// Runs on the background thread. The outcome is written to State, and _eventArgs carries
        /// details for Failed and Locked.
        /// </summary>
        private void LoadFileThread()
        {
            if (State != ServiceState.Loading)
            {
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
            }

            // FileInfo가 파일이 없더라도 null은 반환하지 않는다.
            FileInfo fi = new FileInfo(_filePath);
            // None is a sentinel: if it is still None after the loader returns, the result is
            // treated as Loaded.
            ServiceState loadState = ServiceState.None;

            try
            {                
                // Comparison is on the lower-cased extension, so "WEEK.STT" takes the .stt branch.
                if (fi.Extension.ToLowerInvariant() == ".stt")
                {
                    loadState = LoadSTTThread();
                }
                else if (fi.Extension.ToLowerInvariant() == ".ntf")
                {
                    loadState = LoadNPSFileThread();
                }
                else if (fi.Extension.ToLowerInvariant() == ".dif")
                {
                    loadState = LoadDIFThread();
                }
                else
                {
                    // An unsupported extension throws. InvalidDataException is not an IOException,
                    // so the catch below sets IsTimeTableComputerErrorLoad.
                    throw new InvalidDataException();
                }

                // The path is stored as the recent file even when the result is Locked or
                // Failed.
                PimsEnvironment.Save(new PimsEnvironment { _recentFilePath = _filePath });
                if (loadState != ServiceState.None)
                {
                    State = loadState;
                }
                else
                {
                    State = ServiceState.Loaded;
                }
            }
            catch (Exception ex)
            {
                //File Size Exceed
                ServiceEventArgs args = new ServiceEventArgs();
                args.errExcetion = ex;
                // IOException and its subclasses map to MemoryFull; any other exception sets the
                // static load-error flag instead.
                if(ex is System.IO.IOException)
                {
                    args.err = SerivceErrorReason.MemoryFull;
                    Log(string.Format("{0} : 저정용량초과로 인한 저장 실패", FileName));
                }
                else
                {
                    IsTimeTableComputerErrorLoad = true;
                }
                _eventArgs = args;

                // PrevState keeps the state from before the failure, because State is overwritten
                // on the next line.
                args.PrevState = State;
                State = ServiceState.Failed;
            }
        }

        /// <summary>
        /// Save만 관심사란게 확실하다
        /// </summary>
        private void SaveFileThread()
        {
            // Uses the same wait as LoadFileThread, for when the thread starts before
            // RequestSaveData sets Saving.
            if (State != ServiceState.Saving)
            {
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
            }
            FileInfo fi = new FileInfo(_filePath);

            try
            {
                // Only .stt is written. Any other extension goes straight to Saved without
                // touching the file.
                if (fi.Extension.ToLowerInvariant() == ".stt")
                {
                    SaveSTTFile();
                }

                State = ServiceState.Saved;
            }
            catch (Exception)
            {
                State = ServiceState.Failed;
                IsTimeTableComputerErrorSave = true;
            }
        }

        #endregion

        #region private function for stt
        /// <summary>
        /// Decrypts the file with StreamCrypto, reads its header, and deserializes the body into a
        /// temporary TimetableItems. It then copies fields into a fresh _data and re-adds every
        /// item.
        /// </summary>
        private ServiceState LoadSTTThread()
        {
            StreamCrypto sc = null;
            try
            {
                sc = new StreamCrypto(_filePath);

                sc.Initialize();
                HeaderData hd = sc.GetHeaderData();
                
                XmlSerializer ser = new XmlSerializer(typeof(TimetableItems));
                TimetableItems tempItems = (TimetableItems)ser.Deserialize(sc.LoadStream());

                // Model, name, serial and time settings are copied before the version and password
                // check, so a Locked result still leaves them in _data.
                _data = new TimetableItems();
                _data.Items.Clear();

                _data.ModelName = tempItems.ModelName;
                _data.Name = tempItems.Name;
                _data.SerialNumber = tempItems.SerialNumber;
                _data.TimeSetting = tempItems.TimeSetting;

                if (hd.version == _currentDBVersion)
                {
                    if (string.IsNullOrEmpty(hd.password) == false)
                    {
                        // A wrong or missing InputPassword returns Locked before any item is
                        // added. The password from the header is handed on through _eventArgs.
                        if (InputPassword == null || InputPassword != hd.password)
                        {
                            ServiceEventArgs args = new ServiceEventArgs();
                            args.Password = hd.password;
                            _eventArgs = args;
                            return ServiceState.Locked;
                        }
                    }
                    _data.SupportTimetable = tempItems.SupportTimetable;

                    _data.CodePage = tempItems.CodePage;
                    _data.SubjectMaxBytes = tempItems.SubjectMaxBytes;
                    _data.ContentMaxBytes = tempItems.ContentMaxBytes;
                    _data.TeacherMaxBytes = tempItems.TeacherMaxBytes;
                    _data.ClassRoomMaxBytes = tempItems.ClassRoomMaxBytes;
                }

                tempItems.ClearFlags();
                
                // Slots are prepared from the time setting: StartClass 1 and EndClass 8 give (8 −
                // 1 + 1) × 6 = 48 slots starting at class 1.
                _data.Items.InitializeItems((_data.TimeSetting.EndClass - _data.TimeSetting.StartClass + 1) * 6, _data.TimeSetting.StartClass);

                // This pass must come before the next loop, which overwrites every RecordIndex
                // with -1 and would hide negative indexes.
                foreach (TimetableItem it in tempItems.Items)
                {
                    if (it.RecordIndex < 0)
                    {
                        _data.Items._bitemMinus = true;
                    }
                }

                foreach (TimetableItem it in tempItems.Items)
                {
                    // Each item is added with RecordIndex -1 rather than the index stored in the
                    // file.
                    it.RecordIndex = -1;
                    _data.Add(it);
                }

                sc.Close();
            }
            catch (Exception ex)
            {
                // Logs the error and fills _eventArgs with the same IOException-to-MemoryFull
                // mapping used in LoadFileThread, then returns Failed.
                sc.Close();
                this.ExecptionLog(ex.Message, ex.StackTrace);

                ServiceEventArgs args = new ServiceEventArgs();
                args.errExcetion = ex;
                if (ex is System.IO.IOException)
                {
                    args.err = SerivceErrorReason.MemoryFull;
                    Log(string.Format("{0} : 저정용량초과로 인한 저장 실패", FileName));
                }
                else
                {
                    IsTimeTableComputerErrorLoad = true;
                }
                _eventArgs = args;
                args.PrevState = State;
                return ServiceState.Failed;
            }
            return ServiceState.Loaded;
        }
        #endregion

        #region private function for nps

        /// <summary>
        /// Opens the database twice, once for the TIMETABLE_INFO settings and once for the
        /// TIMETABLE items, and closes it after each read. Support fields then come from
        /// DefaultSupportSetting.
        /// </summary>
        private ServiceState LoadNPSFileThread()
        {
            try
            {
                TimeTableDBHandler tDB = new TimeTableDBHandler(null, true);

                _data = new TimetableItems();
                _data.Items.Clear();

                string dbFilePath = _filePath;

                //Setting
                tDB.OpenDB(dbFilePath);

                string tableName = "Timetable";
                string dbName = "TIMETABLE_INFO";
                // The as-cast gives null for any other result type. The TimeSetting of the new
                // TimetableItems is then kept and used for the slot count below.
                TimetableTimeSettingItem tSetting = tDB.readTimetableDataFromTable(tableName, dbName) as TimetableTimeSettingItem;
                
                if (tSetting != null)
                {
                    _data.TimeSetting = tSetting;
                }
                
                tDB.CloseDB();

                //Item
                tDB.OpenDB(dbFilePath);

                tableName = "Timetable";
                dbName = "TIMETABLE";
                TimetableItems tItems = tDB.readTimetableDataFromTable(tableName, dbName) as TimetableItems;

                _data.Items.InitializeItems((_data.TimeSetting.EndClass - _data.TimeSetting.StartClass + 1) * 6, _data.TimeSetting.StartClass);

                if (tItems != null)
                {
                    foreach (TimetableItem it in tItems.Items)
                    {
                        _data.Add(it);
                    }
                }

                tDB.CloseDB();

                DefaultSupportSetting();

                // A missing item table returns Failed without setting _eventArgs. Settings and
                // default support values have already been applied by then.
                if (tItems == null)
                {
                    return ServiceState.Failed;
                }
                else
                {
                    return ServiceState.Loaded;
                }
            }
            catch (Exception ex)
            {
                this.ExecptionLog(ex.Message, ex.StackTrace);
                ServiceEventArgs args = new ServiceEventArgs();
                args.errExcetion = ex;
                if (ex is System.IO.IOException)
                {
                    args.err = SerivceErrorReason.MemoryFull;
                    Log(string.Format("{0} : 저정용량초과로 인한 저장 실패", FileName));
                }
                else
                {
                    IsTimeTableComputerErrorLoad = true;
                }
                _eventArgs = args;
                args.PrevState = State;
                return ServiceState.Failed;
            }
        }

        #region private function for DIF

        /// <summary>
        /// Reads two record lists from the file, timetable items and timetable info, and uses the
        /// first info record as the time setting.
        /// </summary>
        private ServiceState LoadDIFThread()
        {
            try
            {
                _data = new TimetableItems();
                _data.Items.Clear();

                ImportPrePIMSData importPrePIMS = new ImportPrePIMSData(_filePath);

                List<Object> tItems = new List<object>();
                List<Object> tItemsInfo = new List<object>();
                importPrePIMS.LoadPMPFile(PIMSType.PIMS_TIMETABLE, tItems);
                importPrePIMS.LoadPMPFile(PIMSType.PIMS_TIMETABLE_INFO, tItemsInfo);

                if (tItemsInfo.Count > 0)
                {
                    // A first record that is not a TimetableTimeSettingItem sets TimeSetting to
                    // null. The slot computation below then throws and the catch returns Failed.
                    _data.TimeSetting = tItemsInfo[0] as TimetableTimeSettingItem;
                }

                _data.Items.InitializeItems((_data.TimeSetting.EndClass - _data.TimeSetting.StartClass + 1) * 6, _data.TimeSetting.StartClass);

                foreach (Object it in tItems)
                {
                    // Direct cast: any record that is not a TimetableItem throws
                    // InvalidCastException, which ends the load as Failed.
                    _data.Add((TimetableItem)it);
                }

                DefaultSupportSetting();

                return ServiceState.Loaded;
            }
            catch (Exception ex)
            {
                this.ExecptionLog(ex.Message, ex.StackTrace);
                ServiceEventArgs args = new ServiceEventArgs();
                args.errExcetion = ex;
                if (ex is System.IO.IOException)
                {
                    args.err = SerivceErrorReason.MemoryFull;
                    Log(string.Format("{0} : 저정용량초과로 인한 저장 실패", FileName));
                }
                else
                {
                    IsTimeTableComputerErrorLoad = true;
                }
                _eventArgs = args;
                args.PrevState = State;
                return ServiceState.Failed;
            }
        }

        #endregion

        /// <summary>
        /// Fixed support values for .ntf and .dif loads, which do not restore them from the file.
        /// The colour list gets 14 strings appended to whatever it already holds.
        /// </summary>
        void DefaultSupportSetting()
        {
            if (_data == null)
                return;

            _data.CodePage = 65001;
            _data.SubjectMaxBytes = 16;
            _data.ContentMaxBytes = 30;
            _data.TeacherMaxBytes = 16;
            _data.ClassRoomMaxBytes = 16;
            // The timetable name is taken from the file name, as SaveSTTFile also does.
            _data.Name = GetFileNameWithExt(_filePath);

            _data.SupportTimetable.HakWonTimetable = false;

            _data.SupportTimetable.StartClass = EnumProfileStartClassType.STARTCLASS_TYPE_A;
            _data.SupportTimetable.ClassName = true;
            _data.SupportTimetable.ClassNameMaxBytes = 16;
            _data.SupportTimetable.TeacherName = true;
            _data.SupportTimetable.TeacherNameMaxBytes = 16;
            _data.SupportTimetable.Content = true;
            _data.SupportTimetable.ContentMaxBytes = 30;
            _data.SupportTimetable.ClassRoom = true;
            _data.SupportTimetable.ClassRoomMaxBytes = 16;
            _data.SupportTimetable.EndMaxClass = 15;
            _data.SupportTimetable.EndMinClass = 4;
            _data.SupportTimetable.MinClassTime = 1;
            _data.SupportTimetable.Color.Add("80FFFF");
            _data.SupportTimetable.Color.Add("0080FF");
            _data.SupportTimetable.Color.Add("0080C0");
            _data.SupportTimetable.Color.Add("0000FF");
            _data.SupportTimetable.Color.Add("400080");
            _data.SupportTimetable.Color.Add("FF00FF");
            _data.SupportTimetable.Color.Add("FF80FF");
            _data.SupportTimetable.Color.Add("FF0000");
            _data.SupportTimetable.Color.Add("FF8000");
            _data.SupportTimetable.Color.Add("FFFF00");
            _data.SupportTimetable.Color.Add("00FF40");
            _data.SupportTimetable.Color.Add("00FF00");
            _data.SupportTimetable.Color.Add("80FF80");
            _data.SupportTimetable.Color.Add("808080");

            _data.SupportTimetable.Alarm = false;
            _data.SupportTimetable.Support24Hour = true;
            _data.SupportTimetable.DispLunch = false;
            _data.SupportTimetable.LunchMaxMinute = 90;
        }
        #endregion

        #region private function for nps
        /// <summary>
        /// Splits on backslashes only and drops empty parts. "C:\\data\\week.stt" gives "week.stt",
        /// "C:\\data\\" gives "data", and "a/b.stt" comes back whole. Null or empty input returns
        /// "".
        /// </summary>
        public string GetFileNameWithExt(string filename)
        {
            if (filename == null || filename == "")
                return "";

            string[] returnVal = filename.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);

            string res = "";
            if (returnVal.Length > 0)
                res = returnVal[returnVal.Length -1];

            return res;

        }
        #endregion

        #region private function for .stt
        /// <summary>
        /// Serializes the non-empty items plus settings to a memory stream, then has StreamCrypto
        /// write it to _filePath under a header made of the version, InputPassword and _superKey. A
        /// failed write throws InvalidDataException for SaveFileThread to catch.
        /// </summary>
        private void SaveSTTFile()
        {
            MemoryStream _tempstream = new MemoryStream();

            // Every item, empty or not, is marked saved before the write, and the mark stays even
            // if the write then fails.
            foreach (TimetableItem it in _data.Items)
            {
                it.IsSaved = true;
            }
            _data.Name = GetFileNameWithExt(_filePath);

            // Only NonEmptyItems are stored; LoadSTTThread rebuilds the empty slots from the time
            // setting.
            TimetableItemCollection items = _data.Items.NonEmptyItems;

            TimetableItems tempItems = new TimetableItems();
            {
                tempItems.Items = items;
                tempItems.TimeSetting = _data.TimeSetting;
                tempItems.ModelName = _data.ModelName;
                tempItems.Name = _data.Name;
                tempItems.SerialNumber = _data.SerialNumber;
                tempItems.SubjectMaxBytes = _data.SubjectMaxBytes;
                tempItems.SupportTimetable = _data.SupportTimetable;
                tempItems.TeacherMaxBytes = _data.TeacherMaxBytes;
                tempItems.CodePage = _data.CodePage;
                tempItems.ContentMaxBytes = _data.ContentMaxBytes;
                tempItems.ClassRoomMaxBytes = _data.ClassRoomMaxBytes;

                XmlSerializer ser = new XmlSerializer(typeof(TimetableItems));

                // 직렬화
                ser.Serialize(_tempstream, tempItems);

                StreamCrypto sc = new StreamCrypto(_filePath);
                // The password stored is InputPassword as it stands at save time; LoadSTTThread
                // compares later input against it.
                HeaderData hd = new HeaderData(_currentDBVersion, InputPassword, _superKey, null);

                FileInfo fi = new FileInfo(_filePath);
                if (sc.SaveToFileStream(hd, _tempstream) == false)
                {
                    sc.Close();
                    _tempstream.Close();
                    throw new InvalidDataException();
                }

                sc.Close();
                _tempstream.Close();
            }
        }
        #endregion

        #region private function for nts
        /// <summary>
        /// Forwards with doCheckExist set to true.
        /// </summary>
        public static string GetDeviceProfileFilePath(string modelName)
        {
            return GetDeviceProfileFilePath(modelName, true);
        }

        public static string GetDeviceProfileFilePath(string modelName, bool doCheckExist)
        {
            return "";
        }
        #endregion

    }

}
