/*
 * Loads and saves a diary data set (today items, missions, diary entries, diary decorations and
 * log entries) for one local file, and runs each load or save on its own background thread that
 * reports progress through the inherited State property. Loading picks a path from the file
 * extension. An ".nft" file is decrypted through StreamCrypto and XML-deserialized into _data, and
 * it stops in Locked when the header carries a password that InputPassword does not match. An
 * ".ndf" file is read table by table through MyDiaryDBHandler, and MyDiaryHelper appends the rows
 * to _data. Saving trims TodayList to the StartTime–EndTime window, serializes _data into memory
 * and writes it encrypted with a header holding the version, password and key. RequestCancelData
 * sets the shared isCanceled flag, which the workers poll to stop and discard partial data, and
 * the static flags record load, save and unknown failures for callers to read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Serialization;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceManagement;

using Kies.Interface;
using Kies.Interface.Device;
using System.Threading;

using System.Security.AccessControl;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class MyDiaryLocalService : PimsLocalServiceBase<MyDiaryData>
    {
        /// <summary>
        /// Path under the current user's Personal folder, built once when the instance is created.
        /// </summary>
        private readonly string _presnetLocalImagePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\Mydiary";

        /// <summary>
        /// Created lazily by RequestLoadData or RequestSaveData and then reused across requests;
        /// each save result points back to it through Args.
        /// </summary>
        private ServiceEventArgs serviceEvent;
        /// <summary>
        /// Result object of the latest save request; load and save workers set its Response to
        /// Cancel when isCanceled is set at the end of their work.
        /// </summary>
        private DiarySavedEventArgs savedResult;
        /// <summary>
        /// Reset to false at the start of each load or save request and set by RequestCancelData;
        /// worker threads read it between steps and once per database row.
        /// </summary>
        private bool isCanceled = false;

        /// <summary>
        /// Holds the current loading worker so that RequestCancelData can abort it; RequestLoadData
        /// replaces it with a new thread on each call.
        /// </summary>
        private Thread loadThread = null;

        /// <summary>
        /// Static, so these flags are shared by every instance; this class only sets them to true
        /// and does not reset them.
        /// </summary>
        public static bool IsMyDiaryComputerErrorLoad = false;
        public static bool IsMyDiaryComputerErrorSave = false;
        public static bool IsMyDiaryComputerErrorUnknown = false;

        /// <summary>
        /// Written into the header of each file saved by SaveFileThread.
        /// </summary>
        public override string _currentDBVersion
        {
            get { return "1.15"; }
        }
        /// <summary>
        /// Passed to HeaderData as the key argument when SaveFileThread builds the file header.
        /// </summary>
        public override string _superKey
        {
            get { return "KiesWin"; }
        }

        /// <summary>
        /// With EndTime, bounds RemoveDate: before a save, today items dated earlier than StartTime
        /// or later than EndTime are dropped, and both ends are inclusive.
        /// </summary>
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        /// <summary>
        /// The base constructor takes the password before the callback, so the argument order
        /// differs from this constructor's order.
        /// </summary>
        public MyDiaryLocalService(string filePath, OnStateChanged stateChanged, string password)
            : base(filePath, password, stateChanged)
        {
        }
        public string DisplayNameWithSupportMode
        {
            get { return string.Empty; }
        }
        /// <summary>
        /// Empties the four lists in place rather than replacing _data, so any holder of the object
        /// from GetItems sees the lists become empty; nothing happens while _data is null.
        /// </summary>
        private void ClearData()
        {
            if (_data == null)
                return;
            _data.TodayList.Clear();
            _data.MissionList.Clear();
            _data.DiaryList.Clear();
            _data.AnyLogList.Clear();
        }
        /// <summary>
        /// Returns the same _data reference the worker threads fill, so a caller sees changes made
        /// after this call returns.
        /// </summary>
        public override object GetItems()
        {
            return _data as object;
        }
        /// <summary>
        /// Sets the cancel flag for any running worker, but acts directly only while loading with a
        /// live thread: it aborts that thread, clears the data and returns to Ready. A running save
        /// only sees the flag, and SaveFileThread handles it.
        /// </summary>
        public override void RequestCancelData()
        {
            isCanceled = true;
            if (State == ServiceState.Loading)
            {
                if (loadThread != null)
                {
                    try
                    {
                        // Abort raises ThreadAbortException inside LoadFileThread, whose catch
                        // returns without touching State; the finally block below therefore sets
                        // Ready, even when Abort itself throws.
                        loadThread.Abort();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                    finally
                    {
                        ClearData();
                        State = ServiceState.Ready;
                    }
                }
            }
        }
        public void SetFilePath(string filePath)
        {
            _filePath = filePath;
        }
        /// <summary>
        /// Starts an asynchronous load and returns true once the worker is started, not once data
        /// is loaded; the outcome arrives later as State becomes Loaded, Locked, Failed or Ready. A
        /// call made while a load or save is running returns false and starts nothing.
        /// </summary>
        public override bool RequestLoadData()
        {
            // Static, so the folder is shared by all instances and set again by the most recent
            // load request.
            MyDiaryData.localMyDiaryFilePath = (PimsTempFileFolder + "\\MyDiary");
            isCanceled = false;
            if (State == ServiceState.Loading || State == ServiceState.Saving)
            {
                Trace.Assert(false, "Exceptional case");
                return false;
            }
            else
            {
                if (serviceEvent == null)
                {
                    serviceEvent = new ServiceEventArgs();
                }
                if (serviceEvent.DiaryResult == null)
                {
                    serviceEvent.DiaryResult = new DiarySavedEventArgs();
                }

                isCanceled = false;
                // Puts the base class's event into the non-signaled state before the new worker
                // starts, so the event's earlier signaled state does not leak into this load.
                _autoResetEvent.Reset();
                if (loadThread != null)
                {
                    loadThread = null;
                }

                loadThread = new Thread(LoadFileThread);
                // The apartment must be set before Start; calling SetApartmentState on a started
                // thread throws.
                loadThread.SetApartmentState(ApartmentState.STA);
                loadThread.IsBackground = true;
                loadThread.Start();

                // Set after Start; the worker sleeps one second before its own State writes, so in
                // normal timing Loading is in place before the worker replaces it.
                State = ServiceState.Loading;
            }
            return true;
        }

        /// <summary>
        /// Checks the target folder, creates it when missing, then hands obj to SaveFileThread and
        /// returns Success once that thread starts; the save itself finishes later as State Saved
        /// or Failed. A call made during a load or save returns None, a protected folder returns
        /// NoPermissionFolder, and an existing file in a read-only folder returns Impossible.
        /// </summary>
        public override SaveFailReason RequestSaveData(object obj)
        {
            isCanceled = false;
            if (State == ServiceState.Loading || State == ServiceState.Saving)
            {
                Trace.Assert(false, "Exceptional case");
                return SaveFailReason.None;
            }
            else
            {
                if (serviceEvent == null)
                {
                    serviceEvent = new ServiceEventArgs();
                }
                // The cast throws InvalidCastException when obj is not a MyDiaryData; a null obj
                // passes the cast.
                savedResult = new DiarySavedEventArgs((MyDiaryData)obj);
                savedResult.Args = serviceEvent;
                savedResult.Response = ServiceResponseType.None;

                DiaryResult = savedResult;

                isCanceled = false;

                // FileInfo.Directory is the parent folder; for example "C:\\Data\\diary.nft" gives
                // "C:\\Data", and that parent folder is what gets checked or created below.
                FileInfo file = new FileInfo(_filePath);
                DirectoryInfo folder = new DirectoryInfo(_filePath);
                if (Directory.Exists(file.Directory.FullName))
                {
                    folder = new DirectoryInfo(file.Directory.FullName);
                    DirectorySecurity folderSecurity = folder.GetAccessControl();
                    // AreAccessRulesProtected is true when the folder's access rules are not
                    // inherited from its parent, and such a folder is reported as having no
                    // permission.
                    if (folderSecurity.AreAccessRulesProtected)
                    {
                        return SaveFailReason.NoPermissionFolder;
                    }
                    else if (File.Exists(_filePath))
                    {
                        // The read-only test only runs when the file already exists. Attributes is
                        // a bit mask, so a folder with ReadOnly|Directory (0x11) fails the
                        // equality test but passes the mask test, because 0x11 & 0x01 equals
                        // ReadOnly.
                        if ((file.Directory.Attributes == FileAttributes.ReadOnly) || ((file.Directory.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
                        {
                            return SaveFailReason.Impossible;
                        }
                    }
                }
                else
                {
                    // Creates the missing parent folder and any missing folders above it.
                    Directory.CreateDirectory(file.Directory.FullName);
                }
                _data = obj as MyDiaryData;

                Thread thread = new Thread(SaveFileThread);
                thread.IsBackground = true;
                // The event is reset before Start so the worker's completion is the next signal
                // rather than an older one.
                _autoResetEvent.Reset();
                thread.Start();
                State = ServiceState.Saving;

                if (State == ServiceState.Failed)
                {
                    return SaveFailReason.Impossible;
                }
            }
            return SaveFailReason.Success;
        }
        /// <summary>
        /// Background worker for RequestLoadData. It waits one second, then picks the loader by
        /// extension, matched without regard to case, so "Diary.NFT" goes to the encrypted XML path
        /// and "Diary.ndf" to the database path. Any other extension throws InvalidDataException,
        /// and the catch below turns that into Failed.
        /// </summary>
        void LoadFileThread()
        {
            Thread.Sleep(1000);
            FileInfo filePathCheck = new FileInfo(_filePath);
            ServiceState serverState = ServiceState.None;
            try
            {
                // FileInfo.Extension includes the leading dot, which is why the comparisons use
                // ".nft" and ".ndf".
                if (filePathCheck.Extension.ToLowerInvariant().Equals(".nft"))
                {
                    serverState = LoadKiesFileThread();
                    if (serverState == ServiceState.Failed)
                    {
                        IsMyDiaryComputerErrorLoad = true;
                    }
                }
                else if (filePathCheck.Extension.ToLowerInvariant().Equals(".ndf"))
                {
                    serverState = LoadNPSFileThread();
                    if (serverState == ServiceState.Failed)
                    {
                        IsMyDiaryComputerErrorLoad = true;
                    }
                }
                else
                {
                    throw new InvalidDataException();
                }
             
                // A cancel that arrives during the load throws away whatever was read and reports
                // Ready instead of the load result.
                if (isCanceled == true)
                {
                    ClearData();
                    State = ServiceState.Ready;
                    return;
                }

                // Locked, Failed and Loaded from the loaders pass through unchanged. None, which
                // the ".ndf" loader returns and the ".nft" loader returns after a correct
                // password, becomes Loaded.
                if (serverState != ServiceState.None)
                {
                    State = serverState;
                }
                else
                {
                    State = ServiceState.Loaded;
                }
            }
            catch (Exception e)
            {
                // An abort from RequestCancelData ends up here; returning leaves State to
                // RequestCancelData, which sets Ready.
                if (e is ThreadAbortException)
                {
                    return;
                }
                ServiceEventArgs errorEvent = new ServiceEventArgs();
                errorEvent.errExcetion = e;

                // An IOException is reported with the MemoryFull reason and a log line naming the
                // file; any other exception only sets the static load flag.
                if (e is IOException)
                {
                    errorEvent.err = SerivceErrorReason.MemoryFull;
                    this.Log(string.Format("{0} : 저정용량초과로 인한 저장 실패", this.FileName));
                }
                else
                {
                    IsMyDiaryComputerErrorLoad = true;
                }
                // errorEvent is the same object now held in _eventArgs, so setting PrevState
                // afterwards still reaches listeners; State has not yet changed, so PrevState
                // records the state from before the failure.
                _eventArgs = errorEvent;
                errorEvent.PrevState = State;

                State = ServiceState.Failed;
            }
        }


        /// <summary>
        /// Overload that reads the encrypted XML from the given path instead of _filePath. On an
        /// exception it only traces the error and sets the static load flag, and the returned state
        /// stays None.
        /// </summary>
        private ServiceState LoadKiesFileThread(string filePath)
        {
            ServiceState serviceState = ServiceState.None;
            StreamCrypto decStream = null;
            try
            {
                decStream = new StreamCrypto(filePath);
                decStream.Initialize();
                HeaderData headerData = decStream.GetHeaderData();
                if ((headerData != null) && (headerData.password != null)
                    && (headerData.password.Length > 0))
                {
                    // Input the password
                    if ((InputPassword == null) ||
                        (InputPassword != headerData.password))
                    {
                        // The header demands a password and InputPassword is missing or different.
                        // The expected value goes out in the event args and Locked is returned; a
                        // later load with InputPassword set to that value takes the else branch.
                        ServiceEventArgs eventArgs = new ServiceEventArgs();
                        eventArgs.Password = headerData.password;
                        _eventArgs = eventArgs;
                        serviceState = ServiceState.Locked;
                    }
                    else
                    {
                        // The default namespace passed here must match the one used for saving in
                        // SaveFileThread; otherwise the root element does not match and
                        // Deserialize throws.
                        XmlSerializer serializer = new XmlSerializer(typeof(MyDiaryData), "CalleVex.Common.Data");
                        _data = (MyDiaryData)serializer.Deserialize(decStream.LoadStream());
                        // Keeps the accepted password in the header so that a later save can reuse
                        // it after InputPassword is cleared below.
                        _header.password = InputPassword;
                    }
                }
                else
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(MyDiaryData), "CalleVex.Common.Data");
                    _data = (MyDiaryData)serializer.Deserialize(decStream.LoadStream());
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                IsMyDiaryComputerErrorLoad = true;
            }
            finally
            {
                if (decStream != null)
                {
                    decStream.Close();
                }
            }
            // InputPassword is cleared after every attempt, so a retry must set it again.
            InputPassword = null;
            if (isCanceled == true)
            {
                ClearData();
                savedResult.Response = ServiceResponseType.Cancel;
            }
            return serviceState;
        }
        /// <summary>
        /// Loader used for ".nft" files. It returns Loaded for a file without a password, None
        /// after a correct password, Locked when the password is missing or wrong, and Failed with
        /// error args on an exception. The stream is closed in every case.
        /// </summary>
        private ServiceState LoadKiesFileThread()
        {
            StreamCrypto decStream = null;
            ServiceState serviceState = ServiceState.None;

            try
            {
                // Gives _data a value before reading, so ClearData and GetItems have an object
                // even when decryption or deserialization fails.
                if (this._data == null)
                {
                    this._data = new MyDiaryData();
                }

                decStream = new StreamCrypto(_filePath);
                decStream.Initialize();
                HeaderData headerData = decStream.GetHeaderData();
                if ((headerData != null) && (headerData.password != null)
                    && (headerData.password.Length > 0))
                {
                    // Input the password
                    if ((InputPassword == null)
                        || (InputPassword != headerData.password))
                    {
                        ServiceEventArgs eventArgs = new ServiceEventArgs();
                        eventArgs.Password = headerData.password;
                        _eventArgs = eventArgs;
                        serviceState = ServiceState.Locked;
                    }
                    else
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(MyDiaryData), "CalleVex.Common.Data");
                        _data = (MyDiaryData)serializer.Deserialize(decStream.LoadStream());
                        // Stores the accepted password so that SaveFileThread can fall back to it
                        // once InputPassword is null.
                        _header.password = InputPassword;
                    }
                }
                else
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(MyDiaryData), "CalleVex.Common.Data");
                    _data = (MyDiaryData)serializer.Deserialize(decStream.LoadStream());
                    // Only the branch without a password sets Loaded here; the branch with a
                    // matching password returns None, which LoadFileThread also maps to Loaded.
                    serviceState = ServiceState.Loaded;
                }
            }
            catch (Exception e)
            {
                // The timestamp format uses "hh", a 12-hour clock with no AM/PM marker.
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));

                ServiceEventArgs errorEvent = new ServiceEventArgs();
                errorEvent.errExcetion = e;

                // As in LoadFileThread, an IOException is tagged MemoryFull and logged with the
                // file name, while other exceptions set the static load flag.
                if (e is IOException)
                {
                    errorEvent.err = SerivceErrorReason.MemoryFull;
                    this.Log(string.Format("{0} : 저정용량초과로 인한 저장 실패", this.FileName));
                }
                else
                {
                    IsMyDiaryComputerErrorLoad = true;
                }
                _eventArgs = errorEvent;
                errorEvent.PrevState = State;

                serviceState = ServiceState.Failed;

            }
            finally
            {
                if (decStream != null)
                {
                    decStream.Close();
                }
            }
            InputPassword = null;
            // When a cancel was requested during the read, the lists filled so far are cleared and
            // the last save result is marked Cancel.
            if (isCanceled == true)
            {
                ClearData();
                savedResult.Response = ServiceResponseType.Cancel;
            }
            return serviceState;
        }


        /// <summary>
        /// Overload that runs the same six parameterless table readers. On an exception it logs,
        /// sets the load flag and returns None.
        /// </summary>
        private ServiceState LoadNPSFileThread(string filePath)
        {
            ServiceState serviceState = ServiceState.None;

            try
            {
                GetCalendar();
                GetDDay();
                GetMission();
                GetAnylog();

                GetDiary();
                GetDiaryDeco();
            }
            catch (Exception e)
            {
                WriteError(e);
                IsMyDiaryComputerErrorLoad = true;
            }



            return serviceState;
        }


        /// <summary>
        /// Loader used for ".ndf" database files. It reads the schedule and D-Day rows into
        /// TodayList, then missions, log entries, diary entries and decorations. An exception stops
        /// the remaining tables, keeps the rows already added and is only logged, and the method
        /// returns None, which LoadFileThread reports as Loaded.
        /// </summary>
        private ServiceState LoadNPSFileThread()
        {
            ServiceState serviceState = ServiceState.None;

            // Rows are appended to whatever lists _data already holds; nothing here clears them
            // first.
            if (this._data == null)
            {
                this._data = new MyDiaryData();
            }

            try
            {
                GetCalendar();
                GetDDay();
                GetMission();
                GetAnylog();

                GetDiary();
                GetDiaryDeco();
            }
            catch (Exception e)
            {
                WriteError(e);
                IsMyDiaryComputerErrorLoad = true;
            }



            return serviceState;
        }

        /// <summary>
        /// Reads the DDAY table of the "DDay" database and adds each row to TodayList as a DDay
        /// item; on cancel it empties TodayList and stops reading rows.
        /// </summary>
        private void GetDDay()
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> dataSteam = GetDataStream("DDay", "DDAY");
            foreach (IDataItem dataItem in dataSteam)
            {
                if (isCanceled == true)
                {
                    _data.TodayList.Clear();
                    break;
                }
                myDiaryHelper.AddTodayList(_data, dataItem, TodayType.DDay);
            }
            // Empties the temporary row list once its items have been copied into _data.
            dataSteam.Clear();
        }

        /// <summary>
        /// Overload that adds schedule rows to tempData instead of _data.
        /// </summary>
        private void GetCalendar(MyDiaryData tempData)
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> dataSteam = GetDataStream("Schedule", "CALENDAR_EVENT");
            foreach (IDataItem dataItem in dataSteam)
            {
                if (isCanceled == true)
                {
                    _data.TodayList.Clear();
                    break;
                }
                myDiaryHelper.AddTodayList(tempData, dataItem, TodayType.Schedule);
            }
            dataSteam.Clear();
        }

        /// <summary>
        /// Overload that adds mission rows to tempData instead of _data.
        /// </summary>
        private void GetMission(MyDiaryData tempData)
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> dataSteam = GetDataStream("Mydiary_Mission", "MYDIARY_MISSION");

            foreach (IDataItem dataItem in dataSteam)
            {
                if (isCanceled == true)
                {
                    _data.MissionList.Clear();
                    break;
                }
                myDiaryHelper.AddMissionList(tempData, dataItem);
            }
            dataSteam.Clear();

        }
        /// <summary>
        /// Overload that adds diary rows to tempData instead of _data.
        /// </summary>
        private void GetDiary(MyDiaryData tempData)
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> dataSteam = GetDataStream("Mydiary_Diary", "MYDIARY_DIARY");

            foreach (IDataItem dataItem in dataSteam)
            {
                if (isCanceled == true)
                {
                    _data.DiaryList.Clear();
                    break;
                }
                myDiaryHelper.AddDiaryList(tempData, dataItem);
            }
            dataSteam.Clear();
        }
        /// <summary>
        /// Overload that adds decoration rows to tempData instead of _data.
        /// </summary>
        private void GetDiaryDeco(MyDiaryData tempData)
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> dataSteam = GetDataStream("Mydiary_DiaryDeco", "MYDIARY_DIARYDECO");


            foreach (IDataItem dataItem in dataSteam)
            {
                if (isCanceled == true)
                {
                    _data.TodayList.Clear();
                    break;
                }
                myDiaryHelper.AddDiaryDeco(tempData, dataItem);
            }
            dataSteam.Clear();
        }
        /// <summary>
        /// Overload that adds log rows to tempData instead of _data.
        /// </summary>
        private void GetAnylog(MyDiaryData tempData)
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> dataSteam = GetDataStream("Mydiary_Anylog", "MYDIARY_ANYLOG");
            foreach (IDataItem dataItem in dataSteam)
            {
                if (isCanceled == true)
                {
                    _data.TodayList.Clear();
                    break;
                }
                myDiaryHelper.AddAnylogList(tempData, dataItem);
            }
            dataSteam.Clear();
        }

        /// <summary>
        /// Reads the CALENDAR_EVENT table of the "Schedule" database into TodayList as Schedule
        /// items; it runs first, so D-Day items follow the schedule items in the list.
        /// </summary>
        private void GetCalendar()
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> dataSteam = GetDataStream("Schedule", "CALENDAR_EVENT");
            foreach (IDataItem dataItem in dataSteam)
            {
                if (isCanceled == true)
                {
                    _data.TodayList.Clear();
                    break;
                }
                myDiaryHelper.AddTodayList(_data, dataItem, TodayType.Schedule);
            }
            dataSteam.Clear();
        }

        /// <summary>
        /// Adds each MYDIARY_MISSION row to _data through MyDiaryHelper; on cancel it empties
        /// MissionList and stops.
        /// </summary>
        private void GetMission()
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> dataSteam = GetDataStream("Mydiary_Mission", "MYDIARY_MISSION");

            foreach (IDataItem dataItem in dataSteam)
            {
                if (isCanceled == true)
                {
                    _data.MissionList.Clear();
                    break;
                }
                myDiaryHelper.AddMissionList(_data, dataItem);
            }
            dataSteam.Clear();

        }

        /// <summary>
        /// Adds each MYDIARY_DIARY row to _data; on cancel it empties DiaryList and stops.
        /// </summary>
        private void GetDiary()
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> dataSteam = GetDataStream("Mydiary_Diary", "MYDIARY_DIARY");

            foreach (IDataItem dataItem in dataSteam)
            {
                if (isCanceled == true)
                {
                    _data.DiaryList.Clear();
                    break;
                }
                myDiaryHelper.AddDiaryList(_data, dataItem);
            }
            dataSteam.Clear();
        }

        /// <summary>
        /// Adds each MYDIARY_DIARYDECO row to _data through AddDiaryDeco; it runs last, after the
        /// diary rows have been added.
        /// </summary>
        private void GetDiaryDeco()
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> dataSteam = GetDataStream("Mydiary_DiaryDeco", "MYDIARY_DIARYDECO");


            foreach (IDataItem dataItem in dataSteam)
            {
                if (isCanceled == true)
                {
                    _data.TodayList.Clear();
                    break;
                }
                myDiaryHelper.AddDiaryDeco(_data, dataItem);
            }
            dataSteam.Clear();
        }

        /// <summary>
        /// Adds each MYDIARY_ANYLOG row to _data through AddAnylogList.
        /// </summary>
        private void GetAnylog()
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> dataSteam = GetDataStream("Mydiary_Anylog", "MYDIARY_ANYLOG");
            foreach (IDataItem dataItem in dataSteam)
            {
                if (isCanceled == true)
                {
                    _data.TodayList.Clear();
                    break;
                }
                myDiaryHelper.AddAnylogList(_data, dataItem);
            }
            dataSteam.Clear();
        }



        /// <summary>
        /// Opens _filePath as a database, reads every row of one table into a new list and closes
        /// the database again; each table reader calls this once, so the file is opened six times
        /// per ".ndf" load.
        /// </summary>
        public List<IDataItem> GetDataStream(string dbName, string tableName)
        {
            string fileName = Environment.UserName;
            MyDiaryDBHandler diaryDBHandler = new MyDiaryDBHandler();
            string winCustFile = _filePath;

            diaryDBHandler.OpenDB(winCustFile);
            List<IDataItem> ReadData = new List<IDataItem>();

            diaryDBHandler.readDataFromTable(dbName, tableName, ref ReadData);
            diaryDBHandler.CloseDB();

            return ReadData;
        }
        /// <summary>
        /// Same as the overload above, but reads from the given file instead of _filePath.
        /// </summary>
        public List<IDataItem> GetDataStream(string fileName, string dbName, string tableName)
        {
            string userName = Environment.UserName;
            MyDiaryDBHandler diaryDBHandler = new MyDiaryDBHandler();
            string winCustFile = fileName;

            diaryDBHandler.OpenDB(winCustFile);
            List<IDataItem> ReadData = new List<IDataItem>();

            diaryDBHandler.readDataFromTable(dbName, tableName, ref ReadData);
            diaryDBHandler.CloseDB();

            return ReadData;
        }



        /// <summary>
        /// Reads _filePath as plain, unencrypted XML with no default namespace and returns Loaded
        /// or Failed; it also clears InputPassword.
        /// </summary>
        ServiceState LoadKiesFileThread2()
        {
            if (this._data == null)
            {
                this._data = new MyDiaryData();
            }


            FileStream fStream = null;
            ServiceState serviceState = ServiceState.None;
            try
            {
                if (this._data == null)
                {
                    this._data = new MyDiaryData();
                }

                fStream = File.OpenRead(_filePath);

                XmlSerializer serializer = new XmlSerializer(typeof(MyDiaryData));
                _data = (MyDiaryData)serializer.Deserialize(fStream);
                serviceState = ServiceState.Loaded;
            }
            catch (Exception e)
            {
                serviceState = ServiceState.Failed;
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                IsMyDiaryComputerErrorLoad = true;
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
            }
            InputPassword = null;
            return serviceState;
        }
        /// <summary>
        /// Walks TodayList from the end so that RemoveAt does not shift items that have not been
        /// visited yet. For example, with StartTime = 1 March and EndTime = 31 March, items dated
        /// 28 February and 1 April are removed, and items dated 1 March and 31 March stay, because
        /// both comparisons are strict.
        /// </summary>
        private void RemoveDate()
        {
            for (int i = (_data.TodayList.Count - 1); i >= 0; i--)
            {
                TodayItem item = _data.TodayList[i];
                if (item.Date.Ticks < StartTime.Ticks)
                {
                    _data.TodayList.RemoveAt(i);
                }
                else
                {
                    if (item.Date.Ticks > EndTime.Ticks)
                    {
                        _data.TodayList.RemoveAt(i);
                    }
                }
            }
        }
        /// <summary>
        /// Background worker for RequestSaveData: it trims dates, serializes and then writes the
        /// encrypted file. A cancel found before writing throws, so control jumps to the catch,
        /// which skips Failed when canceled; the finally block then marks the result Cancel and
        /// sets Saved.
        /// </summary>
        void SaveFileThread()
        {
            try
            {
                // Trimming runs before the cancel check and changes the shared _data in place, so
                // the removed items are gone even when the save is canceled.
                RemoveDate();

                if (isCanceled == true)
                {
                    throw new Exception();
                }
                XmlSerializer serializer = null;

                MyDiaryData.DiaryLog(_data);
                serializer = new XmlSerializer(typeof(MyDiaryData), "CalleVex.Common.Data");

                // The whole document is serialized into memory first, and only then is it handed
                // to StreamCrypto for encryption and writing.
                MemoryStream memStream = new MemoryStream();
                serializer.Serialize(memStream, _data);
                StreamCrypto stream = new StreamCrypto(_filePath);
                // The password is InputPassword when set, otherwise the one kept from the header
                // of the last loaded file.
                HeaderData header = new HeaderData(_currentDBVersion, InputPassword ?? _header.password, _superKey, null);

                // A false result becomes an exception, so a failed write takes the same logging
                // and Failed path as other errors.
                if (!stream.SaveToFileStream(header, memStream))
                {
                    throw new InvalidDataException();
                }
                stream.Close();
                memStream.Close();
                State = ServiceState.Saved;
            }
            catch (Exception e)
            {
                Kies.Common.Util.OBRARENLogger.Log(string.Format("[MyDiary] SaveFileException"));
                Kies.Common.Util.OBRARENLogger.Log(string.Format("[MyDiary] Exception Message : {0}", e.Message));
                Kies.Common.Util.OBRARENLogger.Log(string.Format("[MyDiary] StackTrace : {0}", e.StackTrace));
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                IsMyDiaryComputerErrorSave = true;
                // A canceled save is not reported as Failed; the finally block below reports it as
                // Saved with a Cancel response.
                if (isCanceled == false)
                    State = ServiceState.Failed;
            }
            finally
            {
                // Runs after a successful save too, so a cancel that arrives after State became
                // Saved still marks the response Cancel.
                if (isCanceled == true)
                {
                    savedResult.Response = ServiceResponseType.Cancel;
                    State = ServiceState.Saved;
                }
            }
        }
        /// <summary>
        /// Reads _filePath as plain XML on the calling thread and sets State directly to Loaded or
        /// Failed.
        /// </summary>
        void LoadFile()
        {
            if (this._data == null)
            {
                this._data = new MyDiaryData();
            }


            FileStream fStream = null;
            try
            {
                fStream = File.OpenRead(_filePath);

                XmlSerializer serializer = new XmlSerializer(typeof(MyDiaryData));
                _data = (MyDiaryData)serializer.Deserialize(fStream);
                State = ServiceState.Loaded;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                State = ServiceState.Failed;
                IsMyDiaryComputerErrorLoad = true;
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
            }
        }
        /// <summary>
        /// Writes _data as plain XML with no default namespace; File.Create truncates an existing
        /// file first. An access error sets the unknown-error flag, and any other exception sets
        /// the save flag.
        /// </summary>
        void SaveFile()
        {
            FileStream fStream = null;
            try
            {
                fStream = File.Create(_filePath);
                XmlSerializer serializer = new XmlSerializer(typeof(MyDiaryData));
                serializer.Serialize(fStream, _data);
            }
            catch (UnauthorizedAccessException e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                State = ServiceState.Failed;
                IsMyDiaryComputerErrorUnknown = true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                State = ServiceState.Failed;
                IsMyDiaryComputerErrorSave = true;
            }

            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
            }

            State = ServiceState.Saved;

        }
        /// <summary>
        /// Same plain XML read as LoadFile, but it also returns _data. After a failure it returns
        /// whatever _data held before, which is a new empty object when _data was null.
        /// </summary>
        MyDiaryData Load()
        {
            if (this._data == null)
            {
                this._data = new MyDiaryData();
            }

            FileStream fStream = null;

            try
            {
                fStream = File.OpenRead(_filePath);

                XmlSerializer serializer = new XmlSerializer(typeof(MyDiaryData));
                _data = (MyDiaryData)serializer.Deserialize(fStream);
                State = ServiceState.Loaded;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                State = ServiceState.Failed;
                IsMyDiaryComputerErrorLoad = true;
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
            }
            return this._data as MyDiaryData;
        }
        /// <summary>
        /// Returns "" for a null or empty model name. Otherwise it looks for
        /// &lt;base&gt;\\Cache\\&lt;model&gt;\\&lt;category&gt;.xml, then the same path with Static
        /// in place of Cache, and returns null when neither file exists.
        /// </summary>
        string GetDeviceProfileFilePath(String modelName)
        {
            if (modelName == null || modelName.Length == 0)
            {
                return "";
            }
            else
            {
                String fileName;
                string pathName = null;
                String basePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Quavilor\\DeviceProfile\\";
                fileName = basePath + "Cache" + "\\" + modelName;

                // Concatenating the enum value inserts its member name, so the file name is the
                // category name followed by ".xml".
                fileName = fileName + "\\" + (PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_RICH);
                fileName = fileName + ".xml";
                if (File.Exists(fileName))
                {
                    pathName = fileName;
                }
                else
                {
                    fileName = fileName.Replace("Cache\\", "Static\\");
                    if (File.Exists(fileName))
                    {
                        pathName = fileName;
                    }
                }
                return pathName;
            }
        }

        /// <summary>
        /// When type is true, builds a name from the current month, day, hour, minute, minute again
        /// and second, with no padding. For example, 5 March at 14:07:09 gives
        /// "3"+"5"+"14"+"7"+"7"+"9" = "3514779.jpg". When type is false it returns "".
        /// </summary>
        string MakeFileName(bool type, string path, int id)
        {
            string result = "";
            if (type)
            {
                result = DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString() + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + ".jpg";
            }
            return result;
        }

        /// <summary>
        /// Sends one formatted message, with the timestamp on both the message and stack-trace
        /// lines, to both the trace output and the base Log method.
        /// </summary>
        void WriteError(Exception e)
        {
            string message = string.Format("{0} : [{1}]-Message:{2}\r\n{0} : [{1}]-StacTrace:{3}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", e.Message, e.StackTrace);
            System.Diagnostics.Trace.WriteLine(message);
            Log(message);
        }
        /// <summary>
        /// Writes only to the trace output and does not call Log.
        /// </summary>
        void WriteLog(string msg)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", msg));
        }


    }
}
