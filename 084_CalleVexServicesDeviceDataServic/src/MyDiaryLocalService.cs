/*
 * Loads and saves one MyDiaryData set for a local file on worker threads and reports progress
 * through the inherited State property. RequestLoadData starts an STA thread that picks a reader
 * by file extension: ".nft" files are decrypted through StreamCrypto and XML-deserialized after a
 * password check against the file header, while ".ndf" files are read table by table through
 * MyDiaryDBHandler and added into the lists by MyDiaryHelper. RequestSaveData checks the target
 * folder's access rules and read-only attribute, then starts a thread that serializes _data to XML
 * and writes it encrypted behind a header holding version, password and key. The isCanceled flag,
 * set by RequestCancelData, is polled by both worker threads and makes them clear partial data.
 * The remaining private loaders and savers read or write plain, unencrypted XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Threading;

using System.Diagnostics;
using System.Windows.Threading;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Util;
using CalleVex.Services.FileServiceImpl;


using SyncServiceLib;
using System.Security.AccessControl;


namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class MyDiaryLocalService : PimsLocalServiceBase
    {
        /// <summary>
        /// Current data set, shared by the caller, the load thread and the save thread;
        /// deserializing replaces the whole object rather than filling the existing one.
        /// </summary>
        private MyDiaryData _data = null;

        /// <summary>
        /// Created lazily by the first load or save request and reused afterwards.
        /// </summary>
        private ServiceEventArgs serviceEvent;
        /// <summary>
        /// Set only by RequestSaveData; the cancel paths of the load and save threads write a
        /// CANCELED response into it.
        /// </summary>
        private DiarySavedEventArgs savedResult;
        /// <summary>
        /// Reset by every load or save request, set by RequestCancelData, and polled by the worker
        /// threads between steps and before each record.
        /// </summary>
        private bool isCanceled;
        /// <summary>
        /// Last thread started by RequestLoadData; RequestCancelData aborts it while the state is
        /// WAITING.
        /// </summary>
        private Thread loadThread;
        readonly string _presnetLocalImagePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\Mydiary";

        /// <summary>
        /// This version and the key below go into the header that SaveFileThread builds for every
        /// encrypted save.
        /// </summary>
        readonly string _currentDBVersion = "1.15";
        readonly string _superKey = "Kies";
        /// <summary>
        /// Keeps the password given to the constructor or accepted during a load, so SaveFileThread
        /// can still use it after a load has cleared InputPassword.
        /// </summary>
        HeaderData _header = new HeaderData();

        public MyDiaryLocalService(string filePath, string modelName, OnStateChanged stateChanged) : base(filePath, modelName, stateChanged)
        {
        }

        public MyDiaryLocalService(string filePath, string modelName, OnStateChanged stateChanged, string password)
            : this(filePath, modelName, stateChanged)
        {
            // Stored twice: _header keeps it for later saves, while InputPassword is what
            // LoadKiesFileThread compares against the file header and then clears.
            _header.password = password;
            InputPassword = password;
        }

        public string DisplayNameWithSupportMode
        {
            get
            {
                // Always an empty string.
                return string.Empty;

            }
        }

         /// <summary>
         /// Empties the four lists but keeps the object itself; does nothing when no load or save
         /// has created _data yet.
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

        public override object GetItems()
        {
            return _data;
        }

        /// <summary>
        /// The flag is always set, but the thread is aborted only during a load; during a save only
        /// the flag acts and SaveFileThread reacts to it. The finally block runs whether Abort
        /// throws or not, so the data is cleared and the state returns to Ready either way.
        /// </summary>
        public override void RequestCancelData()
        {

            isCanceled = true;
            if (State == ServiceState.WAITING && loadThread != null)
            {
                try
                {
                    loadThread.Abort();

                }
                catch ( Exception e )
                {
                    Trace.WriteLine( e.Message );
                }
                finally
                {
                    ClearData();
                    State = ServiceState.Ready;
                }
            }
        }

        public override void RequestLoadData()
        {
            isCanceled = false;
            // A load or save already in progress makes this request a no-op apart from the
            // assertion.
            if( State == ServiceState.WAITING || State == ServiceState.Saving )
            {
                Trace.Assert( false, "Exceptional case" );
                return;
            }

            if ( null == serviceEvent )
                serviceEvent = new ServiceEventArgs();

            if ( null == serviceEvent.DiaryResult )
                serviceEvent.DiaryResult = new DiarySavedEventArgs();

            isCanceled = false;
            _autoResetEvent.Reset();

            if( null != loadThread )
            {
                loadThread = null;
            }

            // The apartment state can only be set before Start; as a background thread it does not
            // keep the process alive on exit.
            loadThread = new Thread( LoadFileThread );
            loadThread.SetApartmentState(ApartmentState.STA);
            loadThread.IsBackground = true;
            loadThread.Start();

            // WAITING blocks further load and save requests and is the only state in which
            // RequestCancelData aborts the thread.
            State = ServiceState.WAITING;
        }

        public override SaveFailReason RequestSaveData( object obj )
        {
            isCanceled = false;
            // While busy this returns SaveFailReason.None and starts nothing.
            if ( State == ServiceState.WAITING || State == ServiceState.Saving )
            {
                Trace.Assert( false, "Exceptional case" );
                return SaveFailReason.None;
            }

            if ( null == serviceEvent )
                serviceEvent = new ServiceEventArgs();

            // The explicit cast throws for a non-null object of another type before any state
            // changes beyond the reset flag.
            savedResult = new DiarySavedEventArgs( ( MyDiaryData )obj );

          savedResult.Args = serviceEvent;
          savedResult.Response = ServiceResponseType.None;

            // Publishes the result object through the inherited DiaryResult property so callers
            // can read the response once the thread ends.
            DiaryResult = savedResult;

            isCanceled = false;

            FileInfo fileinfo = new FileInfo(_filePath);
          DirectoryInfo dif = new DirectoryInfo(_filePath);
          DirectorySecurity dsec;
            // When the folder exists, a protected access list (inheritance from the parent
            // disabled) stops the save, and so does a read-only folder attribute if the file
            // already exists; a missing folder is created instead.
            if (Directory.Exists(fileinfo.Directory.FullName))
            {
                dif = new DirectoryInfo(fileinfo.Directory.FullName);
                dsec = dif.GetAccessControl();

                if (dsec.AreAccessRulesProtected)
                {
                    return SaveFailReason.WINDOWS_PROTECTED;
                }
                // The bit mask also catches combined values such as ReadOnly | Directory, which
                // the equality test alone would miss.
                if (File.Exists(_filePath) && ((fileinfo.Directory.Attributes == FileAttributes.ReadOnly) || ((fileinfo.Directory.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)))
                {
                    return SaveFailReason.CANT_SAVE_READONLY;
                }
            }
            else
            {
                Directory.CreateDirectory(fileinfo.Directory.FullName);
            }


            _data = obj as MyDiaryData;

            // The save thread keeps the default apartment state; the outcome arrives later as
            // State COMPLETE or Failed.
            Thread thread = new Thread(SaveFileThread);
            thread.IsBackground = true;
            _autoResetEvent.Reset();
            thread.Start();
            State = ServiceState.Saving;

            if(this.State == ServiceState.Failed)
            {
                return SaveFailReason.CANT_SAVE_READONLY;
            }
            else
            {
                return SaveFailReason.Success;
            }

        }

        /// <summary>
        /// Extensions are compared case-insensitively; any other extension runs no loader, so
        /// _nextState stays None, State becomes DONE and _data is left unchanged. A cancel seen
        /// after the loader overrides its result with Ready.
        /// </summary>
        private void LoadFileThread()
        {

            Thread.Sleep(1000); // fake loading...

            FileInfo file = new FileInfo(_filePath);

            ServiceState _nextState = ServiceState.None;

            try
            {
                if (file.Extension.ToLower().Equals(".nft"))
                {
                    _nextState = LoadKiesFileThread();
                }
                else if (file.Extension.ToLower().Equals(".ndf"))
                {
                    _nextState = LoadNPSFileThread();
                }

                if (isCanceled)
                {
                    ClearData();
                    State = ServiceState.Ready;
                    return;
                }

                // None counts as success: for example, LoadNPSFileThread returns None when all six
                // table reads succeed, and State then becomes DONE.
                if (_nextState != ServiceState.None)
                {
                    State = _nextState;
                }
                else
                {
                    State = ServiceState.DONE;
                }
            }
            catch (Exception e)
            {
                // An abort from RequestCancelData lands here; returning leaves the state to that
                // method's finally block.
                if (e is ThreadAbortException)
                    return;
                State = ServiceState.Failed;
            }
        }

        /// <summary>
        /// A non-empty header password must equal InputPassword; a mismatch or a null InputPassword
        /// yields PASSWD_WRONG and passes the header password on through _eventArgs without reading
        /// the body. A match deserializes and leaves next as None, which LoadFileThread turns into
        /// DONE; a file without a password yields DONE directly, and any exception yields Failed.
        /// </summary>
        private ServiceState LoadKiesFileThread()
        {
            StreamCrypto crypto = null;
            ServiceState next = ServiceState.None;
            try
            {
                if (_data == null)
                    _data = new MyDiaryData();
                crypto = new StreamCrypto( _filePath );
                crypto.Initialize();
                HeaderData _headerData = crypto.GetHeaderData();
                if (null != _headerData && null != _headerData.password && _headerData.password.Length > 0)
                {
                    if (null == InputPassword || InputPassword != _headerData.password)
                    {
                        ServiceEventArgs args = new ServiceEventArgs();
                        args.Password = _headerData.password;
                        _eventArgs = args;

                        next = ServiceState.PASSWD_WRONG;
                    }
                    else
                    {
                        // The default namespace must match the one SaveFileThread serializes with,
                        // otherwise the elements would not be recognized on reading.
                        XmlSerializer x = new XmlSerializer(typeof(MyDiaryData), "CalleVex.Common.Data");
                        _data = (MyDiaryData)x.Deserialize(crypto.LoadStream());
                        // Remembers the accepted password so a later save can reuse it after
                        // InputPassword is cleared below.
                        _header.password = InputPassword;
                    }

                }
                else
                {
                    XmlSerializer x = new XmlSerializer(typeof(MyDiaryData), "CalleVex.Common.Data");
                    _data = (MyDiaryData)x.Deserialize(crypto.LoadStream());
                    next = ServiceState.DONE;
                }

            }
            catch (Exception e)
            {
                next = ServiceState.Failed;
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
            }
            finally
            {
                if (crypto != null)
                {
                    // Closed in finally so the file handle is released on success, wrong password
                    // and failure alike.
                    crypto.Close();
                }
            }

            // Cleared on every outcome, so each load needs the password to be supplied again.
            InputPassword = null;
            if (isCanceled )
            {
                ClearData();
                savedResult.Response = ServiceResponseType.CANCELED;
            }

            return next;
        }

        /// <summary>
        /// Tables are read in a fixed order: calendar and D-day rows into TodayList first, then
        /// missions, logs, diary entries and decorations. The first exception stops the remaining
        /// reads and returns Failed, and rows added by earlier steps stay in _data.
        /// </summary>
        private ServiceState LoadNPSFileThread()
        {

            ServiceState _nextState = ServiceState.None;

            if (_data == null)
                _data = new MyDiaryData();

            try
            {
                GetCalendar();
                GetDDay();
                GetMission();
                GetAnylog();
                GetDiary();
                GetDiaryDeco();
            }
            catch( Exception e )
            {
                _nextState = ServiceState.Failed;
                WriteError(e);
            }

            return _nextState;

        }

        /// <summary>
        /// Each Get method follows one pattern: read all rows of one table through GetDataStream,
        /// hand each row to MyDiaryHelper together with _data, and on cancel clear a list and stop.
        /// D-day rows go into TodayList tagged TodayType.DDay, after the calendar rows added by
        /// GetCalendar.
        /// </summary>
        private void GetDDay()
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> resultList = GetDataStream("DDay", "DDAY");
            
            foreach (IDataItem item in resultList)
            {
                if( isCanceled )
                {
                    _data.TodayList.Clear();
                    break;
                }

                myDiaryHelper.AddTodayList(_data, item, TodayType.DDay);

            }
            
            // Releases the temporary row list once its items have been copied into _data.
            resultList.Clear();
        }

        /// <summary>
        /// Calendar rows go into TodayList tagged TodayType.EVENT; this runs first in
        /// LoadNPSFileThread.
        /// </summary>
        private void GetCalendar()
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> resultList = GetDataStream("Schedule", "CALENDAR_EVENT");
            
            foreach (IDataItem item in resultList)
            {
                if (isCanceled)
                {
                    _data.TodayList.Clear();
                    break;
                }
                
                myDiaryHelper.AddTodayList(_data, item, TodayType.EVENT);
                
            }
            
            resultList.Clear();
        }

        /// <summary>
        /// Mission rows are added through AddMissionList; a cancel empties MissionList.
        /// </summary>
        private void GetMission()
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> resultList = GetDataStream("Mydiary_Mission", "MYDIARY_MISSION");

            foreach (IDataItem item in resultList)
            {
                if (isCanceled)
                {
                    _data.MissionList.Clear();
                    break;
                }

                myDiaryHelper.AddMissionList(_data, item);

            }

            resultList.Clear();
        }

        /// <summary>
        /// Diary rows are added through AddDiaryList; a cancel empties DiaryList.
        /// </summary>
        private void GetDiary()
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> resultList = GetDataStream("Mydiary_Diary", "MYDIARY_DIARY");

            foreach (IDataItem item in resultList)
            {
                if (isCanceled)
                {
                    _data.DiaryList.Clear();
                    break;
                }

                myDiaryHelper.AddDiaryList(_data, item);

            }

            resultList.Clear();
        }

        /// <summary>
        /// Decoration rows are applied through AddDiaryDeco and run last in LoadNPSFileThread.
        /// </summary>
        private void GetDiaryDeco()
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> resultList = GetDataStream("Mydiary_DiaryDeco", "MYDIARY_DIARYDECO");

            foreach (IDataItem item in resultList)
            {
                if (isCanceled)
                {
                    _data.TodayList.Clear();
                    break;
                }

                myDiaryHelper.AddDiaryDeco(_data, item);

            }
            resultList.Clear();
        }

        /// <summary>
        /// Log rows are added through AddAnylogList.
        /// </summary>
        private void GetAnylog()
        {
            MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
            List<IDataItem> resultList = GetDataStream("Mydiary_Anylog", "MYDIARY_ANYLOG");

            
            foreach (IDataItem item in resultList)
            {
                if (isCanceled)
                {
                    _data.TodayList.Clear();
                    break;
                }

                myDiaryHelper.AddAnylogList(_data, item);

            }

            resultList.Clear();
        }

       /// <summary>
       /// Opens the database at _filePath anew on each call, so one NPS load opens and closes it
       /// six times; the rows come back through the list passed by ref.
       /// </summary>
       public List<IDataItem> GetDataStream(string dbName, string tableName)
        {
            string userName = Environment.UserName;

           MyDiaryDBHandler dbHandler = new MyDiaryDBHandler();

           string path = _filePath;
           dbHandler.OpenDB(path);

           List<IDataItem> itemList = new List<IDataItem>();
           dbHandler.readDataFromTable(dbName, tableName, ref itemList);
           dbHandler.CloseDB();

            return itemList;
        }
 

        /// <summary>
        /// Reads plain XML without decryption, password check or namespace argument, so it matches
        /// the format SaveFile writes, not the one SaveFileThread writes; it does not check
        /// isCanceled.
        /// </summary>
        private ServiceState LoadKiesFileThread2()
        {
            if (_data == null)
                _data = new MyDiaryData();

            FileStream f = null;
            ServiceState next = ServiceState.None;
            try
            {
                if (_data == null)
                    _data = new MyDiaryData();
                f = File.OpenRead(_filePath);
                XmlSerializer x = new XmlSerializer(typeof(MyDiaryData));                
                _data = (MyDiaryData)x.Deserialize(f);
                next = ServiceState.DONE;
           
            }
            catch ( Exception e )
            {
                next = ServiceState.Failed;
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
            }
            finally
            {
                if (f != null)
                {
                    f.Close();
                }
            }

            InputPassword = null;
            return next;

        }

        /// <summary>
        /// A cancel before the work starts throws at once; the catch then leaves the state alone,
        /// and the finally block marks the response CANCELED and the state COMPLETE. Otherwise
        /// _data is serialized into memory and StreamCrypto writes header and body, and a false
        /// result from SaveToFileStream becomes an InvalidDataException and State Failed.
        /// </summary>
        private void SaveFileThread()
        {
            Thread.Sleep(1000); // fake loading...

            try
            {
                if (isCanceled)
                    throw new Exception();

                XmlSerializer x = null;

                x = new XmlSerializer(typeof(MyDiaryData), "CalleVex.Common.Data");
                MemoryStream stream = new MemoryStream();

                x.Serialize(stream, _data);

                StreamCrypto crypto = new StreamCrypto(_filePath);
                // Example: an instance built with a password and never loaded still has that value
                // in InputPassword; after any load InputPassword is null and the copy kept in
                // _header is used.
                HeaderData header = new HeaderData( _currentDBVersion, InputPassword ?? _header.password, _superKey, null );
                if (!crypto.SaveToFileStream( header, stream ))
                {
                    throw new InvalidDataException();
                }
                crypto.Close();
                stream.Close();

                State = ServiceState.COMPLETE;
            }
            catch ( Exception e )
            {
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                if (!isCanceled)
                    State = ServiceState.Failed;
            }
            finally
            {
                // Also runs after a successful write, so a cancel that came in during the write
                // still ends with COMPLETE and a CANCELED response.
                if (isCanceled)
                {
                    savedResult.Response = ServiceResponseType.CANCELED;
                    State = ServiceState.COMPLETE;
                }
            }

        }

        /// <summary>
        /// Synchronous plain-XML load that sets DONE or Failed itself; on failure _data keeps its
        /// previous or newly created empty object.
        /// </summary>
        private void LoadFile()
        {
            if (_data == null)
                _data = new MyDiaryData();

            FileStream f = null;
            try
            {
                f = File.OpenRead(_filePath);
           
                XmlSerializer x = new XmlSerializer(typeof(MyDiaryData));
                
                _data = (MyDiaryData)x.Deserialize(f);
                State = ServiceState.DONE;
            }
            catch ( Exception e )
            {
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                State = ServiceState.Failed;
            }
            finally
            {
                if (f != null)
                {
                    f.Close();
                }
            }
        }

        /// <summary>
        /// File.Create creates or truncates the target before serializing; both catch branches log
        /// the same way.
        /// </summary>
        private void SaveFile()
        {
            FileStream f = null;

            try
            {
                f = File.Create(_filePath);

                XmlSerializer x = new XmlSerializer(typeof(MyDiaryData));
                x.Serialize(f, _data);
           }
            catch ( UnauthorizedAccessException e )
            {
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                State = ServiceState.Failed;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                State = ServiceState.Failed;
            }
            finally
            {
                if (f != null)
                {
                    f.Close();
                }
            }

            State = ServiceState.COMPLETE;
        }

        /// <summary>
        /// Same steps as LoadFile but returns _data, which after a failure is the previous or an
        /// empty object.
        /// </summary>
        private MyDiaryData Load()
        {
            if (_data == null)
                _data = new MyDiaryData();

            FileStream f = null;
            try
            {
                f = File.OpenRead(_filePath);

                XmlSerializer x = new XmlSerializer(typeof(MyDiaryData));

                _data = (MyDiaryData)x.Deserialize(f);
                State = ServiceState.DONE;
            }
            catch ( Exception e )
            {
                System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                State = ServiceState.Failed;
            }
            finally
            {
                if (f != null)
                {
                    f.Close();
                }
            }


            return _data;
        }

        /// <summary>
        /// Returns "" for a null or empty model name and null when neither file exists. For a model
        /// name X it first tries the Cache\X folder under the common application data folder, then
        /// the same path with the Static folder in place of Cache.
        /// </summary>
        private string GetDeviceProfileFilePath( string modelName )
        {
            if ( null == modelName || modelName.Length == 0 )
                return "";

          string path;
          string loadPath = null;
          string progData = Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData );
            path = progData + "\\Quavilor\\DeviceProfile\\Cache\\";
            path += modelName;
            path += "\\";
            path += PROFILECATEGORY_DEVICE.DEVICE;
            path += ".xml";

            if ( File.Exists( path ) )
            {
                loadPath = path;
            }
            else
            {
                path = path.Replace( "Cache\\", "Static\\" );
                if ( File.Exists( path ) )
                {
                    loadPath = path;
                }
            }

            return loadPath;
        }

        /// <summary>
        /// When type is true the name is built from the current date and time fields written
        /// without zero padding, followed by ".jpg"; when false the result is an empty string.
        /// </summary>
        private string MakeFileName(bool type, string path, int id )
        {
            string fileName = "";
            
            if( type == true )
            {
                fileName = System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString()
                           + System.DateTime.Now.Hour.ToString() + System.DateTime.Now.Minute.ToString() + System.DateTime.Now.Minute.ToString() + System.DateTime.Now.Second.ToString() + ".jpg";
            }
                
            return fileName;
        }

        /// <summary>
        /// Error Log 출력
        /// </summary>
        /// <param name="e">Exception</param>
        private void WriteError( System.Exception e )
        {
            // Unlike WriteLog, errors also go to the inherited Log method, not only to Trace.
            string logMessage = string.Format( "{0} : [{1}]-Message:{2}\r\n{0} : [{1}]-StacTrace:{3}",
                System.DateTime.Now.ToString( "yyyy-MM-dd hh:mm:ss" ),
                "MyDiary",
                e.Message,
                e.StackTrace );

            System.Diagnostics.Trace.WriteLine( logMessage );
            this.Log( logMessage );
        }

        /// <summary>
        /// Info Log 출력
        /// </summary>
        /// <param name="msg">Message</param>
        private void WriteLog( string msg )
        {
            string logMessage = string.Format( "{0} : [{1}]-{2}",
                                               System.DateTime.Now.ToString( "yyyy-MM-dd hh:mm:ss" ),
                                               "MyDiary",
                                               msg );

            System.Diagnostics.Trace.WriteLine( logMessage );
        }
    }
}
