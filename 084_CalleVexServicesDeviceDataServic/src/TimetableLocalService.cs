/*
 * Loads a timetable from an encrypted .stt file, an .ntf database file or a .dif import file into
 * one TimetableItems object, and saves that object back as an encrypted .stt file. RequestLoadData
 * and RequestSaveData start a background thread and set State to Loading or Saving at once; the
 * thread later sets State to the outcome, so callers learn the result through state changes, not
 * through return values. Loaders and the saver share _data, _filePath, InputPassword and
 * _eventArgs. Every loader sizes the item grid from the time setting before adding items. For
 * formats that carry no device limits, DefaultSupportSetting fills in fixed defaults.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Data;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Diagnostics;
using System.Security.AccessControl;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Services.DeviceDataServiceImpl.TimeTable;

namespace CalleVex.Services.DeviceDataServiceImpl
{
  internal class TimetableLocalService : PimsLocalServiceBase
  {
    private const string _rgbKey = @"RGB_KEY_PLACEHOLDER";
    private const string _rgbIV = @"RGB_IV_PLACEHOLDER";

    private TimetableItems _data;
    /// <summary>
    /// Written into the header of every saved .stt file; on load, only files whose header carries
    /// this exact version get the password check and have their device limits copied.
    /// </summary>
    private string _currentDBVersion = "Version:1.15;";

    /// <summary>
    /// Passed into the header of each saved file along with the version and InputPassword.
    /// </summary>
    private string _superKey = "SUPER_KEY_PLACEHOLDER";
    private HeaderData _header = new HeaderData();

    #region Constructor

    public TimetableLocalService(string filePath, string modelName, OnStateChanged stateChanged)
      : base(filePath, modelName, stateChanged)
    {
    }

    public TimetableLocalService(string filePath, string modelName, OnStateChanged stateChanged, string password)
      : this(filePath, modelName, stateChanged)
    {
      // The password is stored in the header field and in InputPassword; loading compares a file's
      // stored password against InputPassword.
      _header.password = password;
      InputPassword = password;
    }

    #endregion

    public override object GetItems()
    {
      return _data;
    }

    public override void RequestLoadData()
    {
      // Requests made while a load or save is still running are refused.
      if (State == ServiceState.Loading
          || State == ServiceState.Saving)
      {
        Trace.Assert(false, "Exceptional case");
        return;
      }

      // The thread starts before State becomes Loading, so LoadFileThread may find the old state
      // and must wait.
      Thread thread = new Thread(new ThreadStart(LoadFileThread));
      thread.IsBackground = true;

      _autoResetEvent.Reset();
      thread.Start();

      // 상태를 바꾼다.
      State = ServiceState.Loading;
    }

    private void LoadFileThread()
    {
      // Waits at most ten seconds on the shared event, which was reset just before the thread
      // started, then continues either way.
      if (State != ServiceState.Loading)
      {
        _autoResetEvent.WaitOne(TimeSpan.FromSeconds(10));
      }

      FileInfo fi = new FileInfo(_filePath);
      ServiceState retState = ServiceState.None;

      try
      {
        // Disabled first and enabled only for .stt, since that is the only format SaveFileThread
        // writes.
        SaveButtonActive = false;

        // The extension is lowercased, so ".STT" and ".stt" both take the encrypted XML path.
        if(fi.Extension.ToLower() == ".stt")
        {
          SaveButtonActive = true;
          retState = LoadSTTThread();
        }
        else if(fi.Extension.ToLower() == ".ntf")
        {
            retState = LoadNPSFileThread();
        }
        else if (fi.Extension.ToLower() == ".dif")
        {
            retState = LoadDIFThread();
        }
        else
        {
          // An unknown extension ends in the catch below, so State becomes Failed and the path is
          // not recorded as recent.
          throw new InvalidDataException();
        }

        // Recorded whenever a loader returns, even when it returns Failed or asks for a password.
        PimsEnvironment.Save(new PimsEnvironment { _recentFilePath = _filePath });

        // 동작 후 상태를 바꾼다.
        if (retState != ServiceState.None)
        {
          State = retState;
        }
        else
        {
          // A loader result of None falls back to Loaded.
          State = ServiceState.Loaded;
        }
      }
      catch (Exception)
      {
        State = ServiceState.Failed;
      }
    }

    public override SaveFailReason RequestSaveData(object obj)
    {
      if (State == ServiceState.Loading
          || State == ServiceState.Saving)
      {
        Trace.Assert(false, "Exceptional case");
        return SaveFailReason.EXCEPTION_HANDLE;
      }

      // A DirectoryInfo is used even when the path is a file; it serves only to read the access
      // rules of whatever exists there.
      DirectoryInfo info = new DirectoryInfo(_filePath);

      if (Directory.Exists(_filePath) || File.Exists(_filePath))
      {
        DirectorySecurity security = info.GetAccessControl();
        // A protected ACL blocks inherited rules, and it is reported as CAN_NOT_CREATE.
        if (security.AreAccessRulesProtected)
        {
          return SaveFailReason.CAN_NOT_CREATE;
        }

        FileInfo fi = new FileInfo(_filePath);
        if (fi.IsReadOnly)
        {
            return SaveFailReason.READ_ONLY_FILE_PATH;
        }
      }
      else
      {
        FileInfo fi = new FileInfo(_filePath);
        if (fi.Attributes == FileAttributes.Directory)
        {
            return SaveFailReason.READ_ONLY_FILE_PATH;
        }

        // For a new file, the access rules of the parent directory decide whether the file can be
        // created.
        info = new DirectoryInfo(fi.Directory.FullName);
        DirectorySecurity security = info.GetAccessControl();
        if (security.AreAccessRulesProtected)
        {
          return SaveFailReason.CAN_NOT_CREATE;
        }
      }

      // When obj is not a TimetableItems, _data becomes null.
      _data = obj as TimetableItems;

      Thread thread = new Thread(new ThreadStart(SaveFileThread));
      thread.IsBackground = true;
      _autoResetEvent.Reset();
      thread.Start();

      State = ServiceState.Saving;

      if (State == ServiceState.Failed)
      {
        return SaveFailReason.READ_ONLY_FILE_PATH;
      }
      else
      {
        // Success here only means the save thread was started; the real outcome arrives later as
        // State Saved or Failed.
        return SaveFailReason.Success;
      }

    }

    #region Stream Read & Write
    private ServiceState LoadSTTThread()
    {
      StreamCrypto pcStream = null;
      try
      {
        pcStream = new StreamCrypto(_filePath);
        pcStream.Initialize();

        HeaderData decryptedData = pcStream.GetHeaderData();

        XmlSerializer formatter = new XmlSerializer(typeof(TimetableItems));

        // DTD processing is prohibited and no resolver is set, so the XML cannot pull in external
        // entities.
        XmlReader reader = XmlReader.Create(pcStream.LoadStream(), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
        TimetableItems tempData = (TimetableItems)formatter.Deserialize(reader);
        _data = new TimetableItems();
        _data.Items.Clear();

        // These four fields are copied for every version; the device limit fields further down are
        // copied only when the version matches.
        _data.ModelName = tempData.ModelName;
        _data.Name = tempData.Name;
        _data.SerialNumber = tempData.SerialNumber;
        _data.TimeSetting = tempData.TimeSetting;
        // If Version is different Part, ignored this logic.
        if (decryptedData.version == _currentDBVersion)
        {
          // PortionCrypto에서도 체크 가능하긴 한데, Timetable 버전이 규격에 다른 경우
          // 다른 프로그램에서는 대응 못하길래 추가함. 보안에 취약하지만...
          if(!string.IsNullOrEmpty(decryptedData.password))
          {
            // A file with a stored password loads only when InputPassword equals it; otherwise the
            // password goes into _eventArgs and the load stops with STATE_INPUT_PASSWORD.
            if (InputPassword == null || InputPassword != decryptedData.password)
            {
                _eventArgs = new ServiceEventArgs { Password = decryptedData.password };
                return ServiceState.STATE_INPUT_PASSWORD;
            }
          }
          _data.SupportTimetable = tempData.SupportTimetable;
          _data.CodePage = tempData.CodePage;
          _data.SubjectMaxBytes = tempData.SubjectMaxBytes;
          _data.ContentMaxBytes = tempData.ContentMaxBytes;
          _data.TeacherMaxBytes = tempData.TeacherMaxBytes;
          _data.ClassRoomMaxBytes = tempData.ClassRoomMaxBytes;
        }
        tempData.ClearFlags();

        // Six slots per class row: with StartClass 1 and EndClass 7 the grid gets (7 - 1 + 1) * 6
        // = 42 slots.
        _data.Items.InitializeItems((_data.TimeSetting.EndClass - _data.TimeSetting.StartClass + 1) * 6, _data.TimeSetting.StartClass);
        // Check & change Minus class time.
        foreach (TimetableItem Item in tempData.Items)
        {
            // One negative RecordIndex is enough to set the minus-class flag on the grid; the
            // check runs before the loop below overwrites every index.
            if (Item.RecordIndex < 0)
            {
                _data.Items._bitemMinus = true;
            }
        }
        foreach (TimetableItem Item in tempData.Items)
        {
          // Each index is reset to -1 before Add, so a file's stored record positions are not
          // handed over to the new grid.
          Item.RecordIndex = -1;
          _data.Add(Item);
        }
        pcStream.Close();
      }
      catch (Exception ex)
      {
        pcStream.Close();
        ExecptionLog(ex.Message, ex.StackTrace);
        return ServiceState.Failed;
      }

      return ServiceState.Loaded;
    }

    /// <summary>
    /// NTF File == Database File, read DatabaseFile
    /// </summary>
    private ServiceState LoadNPSFileThread()
    {
        try
        {
            // The info table and the item table are read in two separate open and close cycles on
            // the same file.
            var tableDBHandler = new TimeTableDBHandler(null, true);

            _data = new TimetableItems();
            _data.Items.Clear();

            var filePath = _filePath;
            tableDBHandler.OpenDB(filePath);

            var lpDBName = "Timetable";
            var lpTableName = "TIMETABLE_INFO";
            var timeData = tableDBHandler.readTimetableDataFromTable(lpDBName, lpTableName);

            if (timeData is TimetableTimeSettingItem)
            {
                // When the info read returns another type, the default TimeSetting of the new
                // TimetableItems stays in place for grid sizing.
                _data.TimeSetting = timeData as TimetableTimeSettingItem;
            }
            tableDBHandler.CloseDB();

            tableDBHandler.OpenDB(filePath);

            lpDBName = "Timetable";
            lpTableName = "TIMETABLE";
            var itemCollection = tableDBHandler.readTimetableDataFromTable(lpDBName, lpTableName);

            _data.Items.InitializeItems((_data.TimeSetting.EndClass - _data.TimeSetting.StartClass + 1) * 6,
                _data.TimeSetting.StartClass);

            if (itemCollection is TimetableItems)
            {
                foreach (TimetableItem Item in (itemCollection as TimetableItems).Items)
                {
                    _data.Add(Item);
                }
            }
            tableDBHandler.CloseDB();
            // Runs before the result check, so the defaults are applied even when the method goes
            // on to return Failed.
            DefaultSupportSetting();
            if (itemCollection is TimetableItems)
            {
                return ServiceState.Loaded;
            }
            // Failed only when the item table did not yield a TimetableItems; the time setting and
            // defaults have still been applied to _data.
            return ServiceState.Failed;
        }
        catch (Exception ex)
        {
            ExecptionLog(ex.Message, ex.StackTrace);
            return ServiceState.Failed;
        }
    }

    private ServiceState LoadDIFThread()
    {
        try
        {
            _data = new TimetableItems();
            _data.Items.Clear();
            var importPrePIMSData = new ImportPrePIMSData(_filePath);
            var lstTT = new List<object>();
            var lstTableInfo = new List<object>();
            importPrePIMSData.LoadPMPFile(PIMSType.PIMS_TIMETABLE, lstTT);
            importPrePIMSData.LoadPMPFile(PIMSType.PIMS_TIMETABLE_INFO, lstTableInfo);

            if (lstTableInfo.Count > 0)
            {
                // Only the first info entry is used; if it is not a TimetableItemsSetting the cast
                // yields null, the grid sizing below throws, and the load returns Failed.
                _data.TimeSetting = lstTableInfo[0] as TimetableTimeSettingItem;
            }
            _data.Items.InitializeItems((_data.TimeSetting.EndClass - _data.TimeSetting.StartClass + 1) * 6,
                                    _data.TimeSetting.StartClass);
            // The foreach casts each entry, so any entry that is not a TimetableItem ends the load
            // as Failed.
            foreach (TimetableItem Item in lstTT)
            {
                _data.Add(Item);
            }
            DefaultSupportSetting();

            return ServiceState.Loaded;
        }
        catch (Exception ex)
        {
            ExecptionLog(ex.Message, ex.StackTrace);
            return ServiceState.Failed;
        }
    }

    /// <summary>
    /// Gives .ntf and .dif data the same limits that a matching-version .stt header would supply;
    /// code page 65001 is UTF-8.
    /// </summary>
    private void DefaultSupportSetting()
    {
        if (_data == null)
        {
            return;
        }
        _data.CodePage = 65001;
        _data.SubjectMaxBytes = 16;
        _data.ContentMaxBytes = 30;
        _data.TeacherMaxBytes = 16;
        _data.ClassRoomMaxBytes = 16;
        _data.Name = GetFileNameWithExt(_filePath);
        _data.SupportTimetable.HakWonTimetable = false;
        _data.SupportTimetable.StartClass = EnumProfileStartClassType.DRIVING;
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
        // The fourteen colors are appended to the existing list rather than replacing it, so
        // calling this twice on the same data duplicates them.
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

    private void SaveFileThread()
    {
      // Same ten-second wait as LoadFileThread, since RequestSaveData sets State to Saving only
      // after starting this thread.
      if (State != ServiceState.Saving)
      {
        _autoResetEvent.WaitOne(TimeSpan.FromSeconds(10));
      }

      FileInfo fi = new FileInfo(_filePath);

      try
      {
        // Any other extension writes nothing, yet State still becomes Saved.
        if (fi.Extension.ToLower() == ".stt")
        {
          SaveButtonActive = true;
          SaveSTTFile();
        }

        // 동작 후 상태를 바꾼다.
        State = ServiceState.Saved;
      }
      catch (Exception)
      {
        ServiceEventArgs args = new ServiceEventArgs();
        args.err = SerivceErrorReason.CAN_NOT_WRITE_DATA;
        this._eventArgs = args;
        // The state before Failed is recorded so a listener can tell which operation failed.
        args.PrevState = State;
        State = ServiceState.Failed;
      }
    }

    public string GetFileNameWithExt(string filename)
    {
        if (filename == null || filename == "")
        {
            return "";
        }
        string[] strSeperator = { "\\" };
        // Splits on backslash only and drops empty parts: "C:\\dir\\a.stt" gives "a.stt", a
        // trailing backslash as in "C:\\dir\\" gives "dir", and a path with forward slashes comes
        // back whole.
        var tokens = filename.Split(strSeperator, StringSplitOptions.RemoveEmptyEntries);
        string _filename = "";

        if (tokens.Length > 0)
        {
            _filename = tokens[tokens.Length - 1];
        }
        return _filename;
    }

    private void SaveSTTFile()
    {
      MemoryStream ms = new MemoryStream();

      // Every item in the grid is marked saved, including those left out of the file below.
      foreach (TimetableItem Item in _data.Items)
      {
        Item.IsSaved = true;
      }

      _data.Name = GetFileNameWithExt(_filePath);
      // Only non-empty slots are written; loading rebuilds the full grid from TimeSetting, so
      // empty slots need not be stored.
      var SaveData = _data.Items.NonEmptyItems;

      TimetableItems saveTimetableItems = new TimetableItems();
      saveTimetableItems.Items = SaveData;
      saveTimetableItems.TimeSetting = _data.TimeSetting;
      saveTimetableItems.ModelName = _data.ModelName;
      saveTimetableItems.Name = _data.Name;
      saveTimetableItems.SerialNumber = _data.SerialNumber;
      saveTimetableItems.SubjectMaxBytes = _data.SubjectMaxBytes;
      saveTimetableItems.SupportTimetable = _data.SupportTimetable;
      saveTimetableItems.TeacherMaxBytes = _data.TeacherMaxBytes;
      saveTimetableItems.CodePage = _data.CodePage;
      saveTimetableItems.ContentMaxBytes = _data.ContentMaxBytes;
      saveTimetableItems.ClassRoomMaxBytes = _data.ClassRoomMaxBytes;

      XmlSerializer formatter = new XmlSerializer(typeof(TimetableItems));
      // The XML is built in memory first, so nothing is written to the file unless serialization
      // succeeds.
      formatter.Serialize(ms, saveTimetableItems);

      StreamCrypto pcStream = new StreamCrypto(_filePath);
      // The header carries the current version, the entered password and the super key, so a later
      // load of this file runs the password check.
      HeaderData encryptedData = new HeaderData(_currentDBVersion, InputPassword, _superKey, null);

      FileInfo fi = new FileInfo(_filePath);

      if (!pcStream.SaveToFileStream(encryptedData, ms))
      {
          pcStream.Close();
          ms.Close();
          // Reporting failure by throwing makes SaveFileThread set the CAN_NOT_WRITE_DATA error
          // and the Failed state.
          throw new InvalidDataException();
      }
      pcStream.Close();
      ms.Close();
    }
    #endregion

    public static string GetDeviceProfileFilePath(string modelName)
    {
      return GetDeviceProfileFilePath(modelName, true);
    }

    /// <summary>
    /// Returns an empty string for every model, whichever value doCheckExist has.
    /// </summary>
    public static string GetDeviceProfileFilePath(string modelName, bool doCheckExist)
    {
      return "";
    }



  }
}
