/*
 * Runs a background software update. It asks the update server whether a newer build exists,
 * downloads the update manifest (MS_Update_Main.xml) and compares each listed file's CRC with the
 * local copy. It then downloads and extracts the cabinets for the files that differ, and copies,
 * registers and runs them before writing follow-up registry values. AgentUpdateProcess refreshes
 * only the updater's own files in the AppData UpdateTemp folder, while MainstageUpdateProcess
 * updates the installed application and does most file and folder work through AdminCmdAgent. Both
 * chain four steps in order on one instance: CheckVersionNServerUrl (sets _updateURL), a manifest
 * parser (fills _updateFileInfoTable), CompareDownlodFile (fills _downloadFileList and the size
 * totals), and the download and extract steps that read those fields. Progress and results leave
 * through the synchronized events, and the static _IsThreadStop flag, set through IsThreadStop, is
 * polled between steps to abandon a run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Xml;
using System.Security.AccessControl;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using CabLib;
using CmdAgentLib;


namespace CalleVex.Update.Util
{
    /// <summary>
    /// Background업데이트 수행 클래스.
    /// Agent, Mainstage업데이트 및 설치를 수행한다.
    /// </summary>
    public class BackgroundProcess
    {
        #region Local Field

        /// <summary>
        /// Maps a manifest GROUP NAME to the FileInfo_S items parsed for it; both manifest parsers
        /// clear it before filling it, and CompareDownlodFile walks every group in it.
        /// </summary>
        private Dictionary<string, ArrayList> _updateFileInfoTable = new Dictionary<string, ArrayList>(); // 리스팅한 파일을 저장한다.
        /// <summary>
        /// Holds the items whose local copy is missing or has a different CRC; rebuilt by
        /// CompareDownlodFile and then read in the same order by the cabinet download, extract,
        /// copy and backup steps.
        /// </summary>
        private ArrayList _downloadFileList = new ArrayList();//FileInfo list를 저장한다.

        /// <summary>
        /// Defaults to AppData\...\UpdateTemp when empty (CheckWorkingPath, FileExtract); it
        /// receives the downloaded manifest, UpdateList.txt and, in the agent run, the extracted
        /// updater files.
        /// </summary>
        private string _updateTempFolderRoot=""; //서버에서 파일 다운 받을 임시 폴더
        /// <summary>
        /// Recomputed as the root plus "\Sub" by CheckWorkingPath; cabinets go under Sub\CabFile,
        /// the main-stage run extracts into Sub, and MainstageUpdateProcess deletes Sub in its
        /// finally block.
        /// </summary>
        private string _updateTempSubFolder=""; //서버에서 파일 다운 받을 임시 폴더
        /// <summary>
        /// Base for the three servlet queries; the constructor replaces it with the ServerUrl
        /// registry value.
        /// </summary>
        private string _serverURL = "http://update.example";
        /// <summary>
        /// Base URL for the manifest and every cabinet; set by CheckVersionNServerUrl or
        /// GetServerVersionInfoFile, and null after a version check that found nothing newer.
        /// </summary>
        private string _updateURL=""; //서버에서 파일 다운 받을 URL
        /// <summary>
        /// Starts as the process's current directory; CheckWorkingPath falls back to the current
        /// directory again whenever it has been set to an empty string.
        /// </summary>
        private string _installDir=Directory.GetCurrentDirectory(); //업데이트를 수행할 폴더
        private string _localVersion=""; //현재 Kies버전
        private string _regionCode="KR"; //로컬 지역코드
        /// <summary>
        /// Sent as the mode query parameter; the constructor forces any registry value other than
        /// "T" to "A", but the UpdateMode setter stores whatever it is given.
        /// </summary>
        private string _updateMode = "A"; //실시간 업데이트(A) or test모드(T)
        /// <summary>
        /// Set by InstallCopyFile when FsUsbExService.exe is among the copied files; RestRunProcess
        /// then calls the native device library.
        /// </summary>
        private bool _isFSUSBUpdate = false;

        /// <summary>
        /// Downloader whose DownloadOneFile and DownloadOneFileNonUac calls fetch one URL to one
        /// local path and report success as a bool; the choice between them follows the bUAC flags
        /// below.
        /// </summary>
        private HttpClient _httpDownloader = new HttpClient();//파일 다운로딩 처리 객체 
        /// <summary>
        /// Cleared when GetSystemInfo reports processor architecture 6 (IA64) or 9 (AMD64); no
        /// shown code sets it back to true, so the value sticks for the life of the object.
        /// </summary>
        private bool bX86 = true; //x86 운영체제 인지 여부

        /// <summary>
        /// File names copied as a set by CopyAgentFiles between the install folder and the temp
        /// root; filled in the constructor.
        /// </summary>
        private ArrayList _agentModuleList = new ArrayList();//Agent파일 리스트.
        /// <summary>
        /// This and the three lists after it collect full destination paths by FILE_ATTRIBUTE bit
        /// during InstallCopyFile; RestRunProcess consumes the registration, execute and USB lists
        /// in that order. No shown code clears them.
        /// </summary>
        private ArrayList _regFileList = new ArrayList();//Regist파일 리스트.
        private ArrayList _usbFileList = new ArrayList();//Usb드라이버 파일 리스트.
        private ArrayList _executeFileList = new ArrayList();//실행 파일 리스트.
        /// <summary>
        /// Filled from the ExternalFile children of the version response; every parse appends to
        /// it.
        /// </summary>
        private ArrayList _externalFileUrlList = new ArrayList();//새로 다운 할 별도의 파일 url
        private ArrayList _symbianSetupList = new ArrayList();//symbian agent파일 리스트.

        /// <summary>
        /// Sum of CABSIZE for files to fetch, reported by downloadStartEvent; checkDriveSize adds
        /// it to _downloadRealSize (sum of REALSIZE) before comparing with free space.
        /// </summary>
        private double _downloadTotalSize = 0;
        private double _downloadRealSize = 0;
        private double _downloadCurrentSize = 0;
        /// <summary>
        /// Number of install steps, set by DownloadCabFile and announced by installStartEvent;
        /// OnAfterCopyFile advances _installCurrentCount once per extracted file.
        /// </summary>
        private double _installTotalCount = 0;
        private double _installCurrentCount = 0;

        /// <summary>
        /// Set by the internetCheckPopup handler; DownloadCabFile reads it right after raising that
        /// event and retries the same cabinet when it equals INTERNET_ERROR_CLOSE.
        /// </summary>
        public uint bConnectIntetnet;

        private MyLog _log = null;

        /// <summary>
        /// Static, so a stop requested through any instance is seen by every instance; the update
        /// methods poll it between steps and return early.
        /// </summary>
        private static bool _IsThreadStop = false;
        #endregion

        #region Native
        /// <summary>
        /// Fills SYSTEM_INFO so CompareDownlodFile and MainXMLParssing can read the processor
        /// architecture.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetSystemInfo")]
        public static extern void GetSystemInfo(ref SYSTEM_INFO Info);

        /// <summary>
        /// LoadLibrary, GetProcAddress, FreeLibrary and the DllFunc delegate let RestRunProcess
        /// call parameterless cdecl exports returning uint; the module handle is carried as an int
        /// and 0 means the load failed.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        private static extern int LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpLibFileName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        private static extern IntPtr GetProcAddress(int hModule, [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibrary(int hModule);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate uint DllFunc();
        #endregion
        
        #region Events        
        //다운 받기 시작하면 전체 다운로드 정보를 주기 때문에 해당 이벤트 핸드러를 갱신 해준다.
        private DownloadStartEventHandler _downloadStartHandler = null; // 서버에서 파일 다운로딩 시작을 체크한다.
        /// <summary>
        /// Every event below follows this pattern: add and remove are marked Synchronized, which
        /// locks on this instance, so subscriptions made from several threads do not lose updates
        /// to the private delegate field; the class raises each event by null-checking that field.
        /// </summary>
        public event DownloadStartEventHandler downloadStartEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _downloadStartHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _downloadStartHandler -= value;
            }
        }      
         
        //파일 다운로드 상태(프로그래스바, 수행 라벨 텍스트 처리를 위하여)
        private FileDownloadStatusEventHandler _fileDownloadHandler = null; 
        public event FileDownloadStatusEventHandler fileDownloadEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _fileDownloadHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _fileDownloadHandler -= value;
            }
        }

        //파일 체크 상태(로컬 파일과 해시 비교하여 실제 다운 수행을 결정함)
        private FileCheckStatusEventHandler _fileCheckHandler = null; 
        public event FileCheckStatusEventHandler fileCheckEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _fileCheckHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _fileCheckHandler -= value;
            }
        }

        //설치 수행이 시작됨을 알림(설치 항목에 대한 정보를 설치 도우미 클래스로 알림)
        private InstallStartEventHandler _installStartHandler = null; 
        public event InstallStartEventHandler installStartEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _installStartHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _installStartHandler -= value;
            }
        }

        //파일 추출이 수행된 경우를 처리하기 위한 이벤트(프로그래스바, 수행 라벨 텍스트 처리를 위하여)
        private CabinetNextExtractEventHandler _cabinetExtractHandler = null; 
        public event CabinetNextExtractEventHandler cabinetExtractEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _cabinetExtractHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _cabinetExtractHandler -= value;
            }
        }

        //파일이 복사 되는 경우(프로그래스바, 수행 라벨 텍스트 처리를 위하여)
        private InstallCopyEventHandler _installCopyHandler = null; 
        public event InstallCopyEventHandler installCopyEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _installCopyHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _installCopyHandler -= value;
            }
        }

        //파일이 등록 또는 레지스터 되거나, 실행 되는 경우(프로그래스바, 수행 라벨 텍스트 처리를 위하여)
        private InstallRunEventHandler _installRunHandler = null;
        public event InstallRunEventHandler installRunEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _installRunHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _installRunHandler -= value;
            }
        }

        //수행이 완료 되었다는 이벤트(완료 처리를 위함)
        private CompleteEventHandler _completeHandler = null;
        /// <summary>
        /// Raised with an UPDATE_RESULT value cast to uint, a version or URL string, and a
        /// description string.
        /// </summary>
        public event CompleteEventHandler completeEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _completeHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _completeHandler -= value;
            }
        }

        /// <summary>
        /// 설치폴더의 기존 파일과 새로운 파일 정보를 비교 검사시 파일목록들을 응답한다.
        /// </summary>
        private CheckFileEventHandler _checkFileHandler = null;
        public event CheckFileEventHandler checkfileEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _checkFileHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _checkFileHandler -= value;
            }
        }

        /// <summary>
        /// 인터넷 연결 확인 에러 팝업.
        /// </summary>
        private InternetCheckEventHandler _internetCheckHandler = null;
        /// <summary>
        /// DownloadCabFile reads bConnectIntetnet right after raising this, so a handler that sets
        /// that field decides whether a failed cabinet is retried.
        /// </summary>
        public event InternetCheckEventHandler internetCheckPopup
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _internetCheckHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _internetCheckHandler -= value;
            }
        }

        /// <summary>
        /// 하드 용량 부족 이벤트
        /// </summary>
        private FileSizeCheckEventHandler _fileSizeCheckHandler = null;
        /// <summary>
        /// Raised by checkDriveSize before the download starts; the run does not stop after raising
        /// it.
        /// </summary>
        public event FileSizeCheckEventHandler fileSizeCheckPopup
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _fileSizeCheckHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _fileSizeCheckHandler -= value;
            }
        }

        #endregion
        
        #region Properties
        public string InstallFolderPath
        {
            get { return _installDir; }
            set { _installDir = value;}
        }
        /// <summary>
        /// Set before starting an update to replace the AppData default; CheckWorkingPath only
        /// fills it in when it is empty.
        /// </summary>
        public string UpdateTempFolderPath
        {
            get { return _updateTempFolderRoot; }
            set { _updateTempFolderRoot = value; }
        }

        /// <summary>
        /// Write-only; the constructor already reads it from the registry, so setting it replaces
        /// that value for the version query.
        /// </summary>
        public string LocalVersion
        {
            set { _localVersion = value; }
        }

        public string RegionCode
        {
            set { _regionCode = value; }
        }

        public string UpdateMode
        {
            set { _updateMode = value; }
        }

        /// <summary>
        /// 업데이트 쓰레드 종료 여부.
        /// </summary>
        public bool IsThreadStop
        {
            // Writes the static flag, so it affects every instance at once.
            set { _IsThreadStop = value; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Set by CheckWorkingPath; MainstageUpdateProcess copies agent files and downloads the
        /// manifest only when it is true.
        /// </summary>
        private bool bCreateWorkingFolder=false;//새로 폴더 만들었으면 Agent를 복사 해줘야 함.

        /// <summary>
        /// 클래스 생성자.
        /// 생성자에서 모든 초기화 과정을 거친다.
        /// </summary>
        public BackgroundProcess()
        {
            // The eight names here are the whole set that CopyAgentFiles moves, including the
            // updater's config file and a runtime DLL.
            _agentModuleList = new ArrayList();
            _agentModuleList.Add("BRANELOR.Thunder.Update.exe");
            _agentModuleList.Add("CalleVex.Update.Util.dll");
            _agentModuleList.Add("CabLib.dll");
            _agentModuleList.Add("AdminCmdAgent.dll");
            _agentModuleList.Add("CalleVex.UAC.dll");
            _agentModuleList.Add("Interop.CmdAgentLib.dll");
            _agentModuleList.Add("BRANELOR.Thunder.Update.exe.config");
            _agentModuleList.Add("msvcr100.dll");

            // 서버 정보 가져오기
            string strKey = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies";
            // Registry.GetValue returns the given default when the value is missing and null when
            // the key is missing; an exception leaves the field initializers in place.
            try
            {
                _localVersion = (string)Registry.GetValue(strKey, "LocalVer", "0.0.1");
                // An empty LocalVer is treated like a missing one and falls back to 0.0.1.
                if (_localVersion == "") _localVersion = "0.0.1";
                _regionCode = (string)Registry.GetValue(strKey, "Region", "0.0.0.0");
                _serverURL = (string)Registry.GetValue(strKey, "ServerUrl", "0.0.0.0");
                _updateMode = (string)Registry.GetValue(strKey, "UpdateMode", "0.0.0.0");
                if (_updateMode != "T")
                    _updateMode = "A";
            }
            catch (Exception) { }

            // The log path is fixed to the default temp root, even if UpdateTempFolderPath is
            // changed later.
            _log = new MyLog(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\UpdateTemp\\updatelog.txt");
        }
        #endregion

        #region Member Function
        /// <summary>
        /// Forwards the downloader's per-file progress to fileDownloadEvent listeners;
        /// CompareDownlodFile subscribes it.
        /// </summary>
        private void FileDownloadStatus(double downSize, string fileName)
        {
            if (_fileDownloadHandler != null) _fileDownloadHandler(downSize, fileName);
        }

        // 임시 폴더와 세부폴더 만듦
        private bool CheckWorkingPath(bool bUAC)
        {
            // Fills empty paths with defaults, records whether the temp root had to be created,
            // and makes sure both the root and Sub exist, through AdminCmdAgent.DirCreate when
            // bUAC is set. Returns false only when an exception is thrown.
            if (_installDir == "")
                _installDir = System.IO.Directory.GetCurrentDirectory();

            if (_updateTempFolderRoot == "")
            {
                _updateTempFolderRoot = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\UpdateTemp";
            }

            // Sub is rebuilt on every call so it follows any change to the root.
            _updateTempSubFolder = _updateTempFolderRoot + "\\Sub";

            _log.WriteLog("CheckWorkingPath Func : _installDir = " + _installDir);
            _log.WriteLog("CheckWorkingPath Func : _updateTempFolderRoot = " + _updateTempFolderRoot);
            
            try
            {
                if (!System.IO.Directory.Exists(_updateTempFolderRoot))
                {
                    // Set before the creation call, so it stays true even if creating the folder
                    // throws.
                    bCreateWorkingFolder = true;
                    if (bUAC)
                    {
                        AdminCmdAgent cmd = new AdminCmdAgent();
                        cmd.DirCreate(_updateTempFolderRoot);                    
                    }else
                        System.IO.Directory.CreateDirectory(_updateTempFolderRoot);
                }else
                    bCreateWorkingFolder = false;                   
   
                if (!System.IO.Directory.Exists(_updateTempSubFolder))
                {
                    if (bUAC)
                    {
                        AdminCmdAgent cmd = new AdminCmdAgent();
                        cmd.DirCreate(_updateTempSubFolder);
                    }
                    else
                        System.IO.Directory.CreateDirectory(_updateTempSubFolder);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;  
        }

        /// <summary>
        /// Queries SoftwareServlet with the stored version, region and mode; strLocalVersion is
        /// used only for the comparison in the parser. The chosen URL goes to _updateURL, and the
        /// result is FAIL on any exception or stop request, EQUALS when _updateURL ends up null,
        /// and LESS_THAN for any other value.
        /// </summary>
        public VERSION_RESULT CheckVersionNServerUrl(string strLocalVersion, string strRegion, ref string verDescription, bool bLocalVersionExclusion)            
        {
            // Example: version 3.1.0, region KR, mode A gives
            // <server>/SoftwareServlet?version=3.1.0&region=KR&mode=A; the values are not
            // URL-encoded.
            string urlquery = _serverURL + "/SoftwareServlet?version=" + _localVersion + "&region=" + _regionCode+"&mode="+_updateMode;
            _log.WriteLog("CheckVersionNServerUrl Func : urlquery = " + urlquery);
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(urlquery);
                // The 15-second limits apply to getting the response and to each read of its
                // stream.
                req.Timeout = 15000;
                req.Method = "GET";
                req.UserAgent = "QUAVILOR_KIES";

                // When the address is not well formed, nothing is read and _updateURL keeps its
                // previous value, which then decides the result below.
                if (req.Address.IsWellFormedOriginalString())
                {
                    HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                    Stream so = res.GetResponseStream();
                    so.ReadTimeout = 15000;
                    StreamReader sr = new StreamReader(so, System.Text.Encoding.UTF8);
                    string xmlbuf = sr.ReadToEnd();

                    // Checked after the network wait, which can last up to the timeouts, so a stop
                    // requested meanwhile skips the parser.
                    if (_IsThreadStop)
                        return VERSION_RESULT.FAIL;
                    _updateURL = ParsingServerVersionInfoXml(xmlbuf, strLocalVersion, ref verDescription, bLocalVersionExclusion);
                    _log.WriteLog("_updateURL = " + _updateURL);
                }
            }
            catch (Exception)
            {
                return VERSION_RESULT.FAIL;
            }

            // Only null means no update; an empty URL string still counts as LESS_THAN.
            if (_updateURL == null)
                return VERSION_RESULT.EQUALS;
            else
                return VERSION_RESULT.LESS_THAN;
        }

        /// <summary>
        /// Reads Status, then the ExternalFile, CommonVersion and Region blocks, and picks the
        /// higher of the common and region versions, the common one on a tie. It returns that
        /// block's Url if it is newer than strLocalVersion, or regardless when
        /// bLocalVersionExclusion is set; null means no update. Example: common 3.2.0, region
        /// 3.2.1, local 3.1 picks region, and since local is older it returns the region URL.
        /// </summary>
        private string ParsingServerVersionInfoXml(string xmlBuffer, string strLocalVersion, ref string verDescription, bool bLocalVersionExclusion)
        {
            string ServerVersion = "";
            string ServerURL = "";
            string RegionVersion = "";
            string RegionURL = "";
            // An empty response skips parsing and leaves both versions empty; CheckVersion then
            // throws on int.Parse(""), and the caller's catch turns that into FAIL.
            if (xmlBuffer.Length > 0)
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the document from fetching external DTDs or entities.
                doc.XmlResolver = null;
                try
                {
                    doc.LoadXml(xmlBuffer);
                    XmlElement rootNode = doc.DocumentElement;
                    // The XPaths are absolute, so the root element must be Software. A missing
                    // SwBody makes BodyNode.ChildNodes throw NullReferenceException, which the
                    // XmlException catch below does not handle, so the caller reports FAIL.
                    XmlNode HeadNode = rootNode.SelectSingleNode("/Software/SwHdr/Status");
                    XmlNode BodyNode = rootNode.SelectSingleNode("/Software/SwBody");
                    XmlNodeList BodyNodeList = BodyNode.ChildNodes;

                    if (HeadNode == null || BodyNodeList == null)
                        return null;
                    // A non-numeric Status throws FormatException, which is also passed up and
                    // reported as FAIL.
                    uint status = uint.Parse(HeadNode.InnerText);

                    if (status !=  200 && status != 300)  // 200:[UpdateOnlyShow] or 300:[UpdateEnabled]
                        return null;

                    // Blocks are matched by local name; when a Version or Url element repeats, the
                    // last one wins.
                    foreach (XmlNode BodyItem in BodyNodeList)
                    {
                        if (BodyItem.LocalName == "ExternalFile")
                        {
                            XmlNodeList urlNodeList = BodyItem.ChildNodes;
                            if (urlNodeList == null)
                                continue;

                            foreach (XmlNode Item in urlNodeList)
                            {
                                string url = Item.InnerText;
                                // Added without checking for duplicates.
                                _externalFileUrlList.Add(url);
                            }
                        }
                        else if (BodyItem.LocalName == "CommonVersion")
                        {
                            XmlNodeList VerNodeList = BodyItem.ChildNodes;
                            if (VerNodeList == null)
                                continue;

                            foreach (XmlNode Item in VerNodeList)
                            {
                                if (Item.LocalName == "Version")
                                    ServerVersion = Item.InnerText;
                                else if (Item.LocalName == "Url")
                                    ServerURL = Item.InnerText;
                            }
                        }
                        else if (BodyItem.LocalName == "Region")
                        {
                            XmlNodeList VerNodeList = BodyItem.ChildNodes;
                            if (VerNodeList == null)
                                continue;

                            foreach (XmlNode Item in VerNodeList)
                            {
                                if (Item.LocalName == "Version")
                                    RegionVersion = Item.InnerText;
                                else if (Item.LocalName == "Url")
                                    RegionURL = Item.InnerText;
                                else if(Item.LocalName == "Description")
                                {
                                    // Only the Region block supplies the description handed back
                                    // to the caller.
                                    verDescription = Item.InnerText;
                                }

                            }
                        }
                    }
                }
                catch (System.Xml.XmlException)
                {
                    return null;
                }
            }
            
            string bVersion="";
            string RetUrl="";

            // CheckVersion returns LESS_THAN when its second argument is higher, so the branches
            // below take the region block only when it is strictly newer.
            VERSION_RESULT retBasic = CheckVersion(ServerVersion, RegionVersion);
            if (retBasic == VERSION_RESULT.EQUALS)
            {
                bVersion = ServerVersion;
                RetUrl = ServerURL;
            }
            else if (retBasic == VERSION_RESULT.LESS_THAN)
            {
                bVersion = RegionVersion;
                RetUrl = RegionURL;
            }
            else if (retBasic == VERSION_RESULT.GREATER_THAN)
            {
                bVersion = ServerVersion;
                RetUrl = ServerURL;
            }

            if (bLocalVersionExclusion) // 로컬 버전 비교 안하고 서버 버전을 받음
                return RetUrl;

            // Second comparison, local against the chosen version: only LESS_THAN (server newer)
            // yields a URL. Example: local 3.3.0 against chosen 3.2.1 gives GREATER_THAN and null.
            VERSION_RESULT retAgent = CheckVersion(strLocalVersion, bVersion);
            if (retAgent == VERSION_RESULT.EQUALS)
                return null;
            else if (retAgent == VERSION_RESULT.LESS_THAN)
                return RetUrl;
            else if (retAgent == VERSION_RESULT.GREATER_THAN)
                return null;

            return null;
        }

        /// <summary>
        /// Copies each name in _agentModuleList from srcDir to destDir with overwrite, through
        /// AdminCmdAgent.FileCopy when bUAC is set. It then copies the updater's resource DLL for
        /// the registry Language into a destDir subfolder of that name. The first failing copy
        /// stops the rest and returns false.
        /// </summary>
        private bool CopyAgentFiles(string srcDir, string destDir, bool bUAC)
        {
            try
            {
                foreach (string s in _agentModuleList)
                {
                    string srcFilePath = MergeFilePath(srcDir, s);
                    string destFilePath = MergeFilePath(destDir, s);

                    _log.WriteLog("CopyAgentFiles Func : srcFilePath = " + srcFilePath);
                    _log.WriteLog("CopyAgentFiles Func : destFilePath = " + destFilePath);

                    if (bUAC)
                    {
                        AdminCmdAgent cmd = new AdminCmdAgent();
                        cmd.FileCopy(srcFilePath, destFilePath);
                    }
                    else
                        File.Copy(srcFilePath, destFilePath, true);
                }

                String strKey = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies";
                // The raw Language value names the folder here, so "ar" stays "ar", unlike the
                // mapping in AgentUpdateProcess.
                string language = (string)Registry.GetValue(strKey, "Language", "0.0.0.0");

                // This step uses Directory.CreateDirectory and File.Copy directly, whatever bUAC
                // says.
                Directory.CreateDirectory(MergeFilePath(destDir, language));
                File.Copy(MergeFilePath(srcDir, language, "BRANELOR.Thunder.Update.resources.dll"), MergeFilePath(destDir, language, "BRANELOR.Thunder.Update.resources.dll"), true);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Logs Current/Total from an AdminCmdAgent progress report when it carries no exception;
        /// reports with an exception are not logged.
        /// </summary>
        private void OnFileProgressNull(AdminCmdAgent agent, FileProgress progress)
        {
            if (progress.Exception == null)
            {
                _log.WriteLog(string.Format("{0}/{1}", progress.Current, progress.Total));
            }
        }

        /// <summary>
        /// Agent 업데이트 시작 함수
        /// 업데이트 에이전트 파일을 임시 폴더에 받아 갱신한다.
        /// </summary>
        public void AgentUpdateProcess()
       {
            // bDownloadResource records whether the language resource cabinet arrived, which
            // decides whether it is extracted at the end.
            string downloadURL="";
            string verDescription="";
            bool bDownloadResource = true;
            
            String strKey = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies";
            string language = (string)Registry.GetValue(strKey, "Language", "0.0.0.0");
            // "ar" is mapped to "ar-AE" for the local folder names used below; DownloadInfoFile
            // reads the registry again and builds the URL from the unmapped value.
            if (language.Equals("ar"))
            {
                language = "ar-AE";
            }

            try
            {
                //실행 중인 업데이트 프로세스 종료
                Process[] processes = Process.GetProcessesByName("BRANELOR.Thunder.Update");
                // Every running process with the updater's name is killed before its files are
                // refreshed.
                foreach (Process process in processes)
                {
                    process.Kill();
                }

                // FAIL and EQUALS both end the run as AGENT_DONE with an empty URL, so a failed
                // check looks the same as having nothing to update.
                VERSION_RESULT res = CheckVersionNServerUrl(_localVersion, _regionCode, ref verDescription, false);
                if (res == VERSION_RESULT.FAIL || res == VERSION_RESULT.EQUALS)
                {
                    if (_completeHandler != null) _completeHandler((uint)UPDATE_RESULT.AGENT_DONE, downloadURL, "");
                    _log.WriteLog("AgentUpdateProcess Func : CheckVersionNServerUrl Result = " +res);
                    return;
                }
                // Creates the temp root and Sub in the user's AppData without AdminCmdAgent.
                CheckWorkingPath(false);

                // 에이전트 파일을 임시 폴더(UpdateTemp, 사용자 AppData)에 복사
                CopyAgentFiles(_installDir, _updateTempFolderRoot, false);//agent : os; upper floder-> UpdateTemp

                // Puts the CabLib build matching the installed .NET version next to the copied
                // agent files, named CabLib.dll.
                copyCabLib(_installDir, _updateTempFolderRoot, false);

                // The manifest is saved into the temp root; if the download fails the run ends
                // here.
                if (!DownloadInfoFile(_updateTempFolderRoot, "MS_Update_Main.xml", false))
                    return;

                // downloadURL is reused to carry the manifest's MSVERSION into completeEvent.
                downloadURL = GetVersionForXML(_updateTempFolderRoot + "\\MS_Update_Main.xml");
                // Only the UpdateAgent group is loaded, so the comparison below covers just the
                // updater's own files.
                if (!MainXMLParssingSelectAgent(_updateTempFolderRoot + "\\MS_Update_Main.xml"))
                {
                    if (_completeHandler != null) _completeHandler((uint)UPDATE_RESULT.FAIL, downloadURL, "");
                    return;
                }
                
                // Compared against the temp root, where the agent files were just copied, so only
                // updater files whose copy there differs from the manifest CRC are fetched; if
                // none differ, DONE_WITH_EXIT is raised without downloading.
                if (CompareDownlodFile(_updateTempFolderRoot) == UPDATE_MODE.DONE_UPDATE)
                {
                    if (_completeHandler != null) _completeHandler((uint)UPDATE_RESULT.DONE_WITH_EXIT, downloadURL, verDescription);
                    return;
                }
                
                //찾은 리소스 폴더에서 DownloadInfoFile --> BRANELOR.Thunder.Update.resources.dll.cab
                if (!DownloadInfoFile(_updateTempFolderRoot + "\\Sub\\" + language, "BRANELOR.Thunder.Update.resources.dll.cab", false))
                {
                    // A missing resource cabinet does not stop the update; only its extraction is
                    // skipped.
                    bDownloadResource = false;
                }
                else
                    bDownloadResource = true;
                

                // Cabinets go to Sub\CabFile\<PATH>; the non-UAC extraction then writes files
                // under the temp root itself rather than into Sub.
                DownloadCabFile(false);

                DownloadFileExtract(_updateTempFolderRoot, false);
                if(bDownloadResource)
                    DownloadResourceFileExtract(_updateTempFolderRoot + "\\" + language, language, false);

                if (_completeHandler != null) _completeHandler((uint)UPDATE_RESULT.DONE_WITH_EXIT, downloadURL, verDescription);

            }
            catch (Exception)
            {
                // Any exception, including one from Process.Kill or from loading the manifest,
                // reports FAIL with empty strings.
                if (_completeHandler != null) _completeHandler((uint)UPDATE_RESULT.FAIL, "", "");
           }
        }

        /// <summary>
        /// Compares dotted versions part by part as integers, padding missing parts with "0" up to
        /// five parts. LESS_THAN means version2 is higher and GREATER_THAN means version1 is
        /// higher. Example: ("2.0.3", "2.1") compares 2 = 2, then 1 &gt; 0, giving LESS_THAN;
        /// ("3.1", "3.1.0") gives EQUALS. An empty or non-numeric part makes int.Parse throw.
        /// </summary>
        private VERSION_RESULT CheckVersion(string version1, string version2)
        {
            VERSION_RESULT res = VERSION_RESULT.EQUALS;
            string[] local_ver = { "0", "0", "0", "0", "0" };
            string[] server_ver = { "0", "0", "0", "0", "0" };
            string[] ver1 = version1.Split('.');
            string[] ver2 = version2.Split('.');

            for  (int i = 0; i < ver1.Length; i++)
                local_ver[i] = ver1[i];

             for  (int i = 0; i < ver2.Length; i++)
                server_ver[i] = ver2[i];

             // the first part that differs decides (a lower part counts only when the higher ones are equal)
             for (int i = 0; i < 5 && res == VERSION_RESULT.EQUALS; i++)
             {
                 if (int.Parse(server_ver[i]) > int.Parse(local_ver[i]))
                     res = VERSION_RESULT.LESS_THAN;
                 else if (int.Parse(server_ver[i]) < int.Parse(local_ver[i]))
                     res = VERSION_RESULT.GREATER_THAN;
             }

             return res;
        }
        
        /// <summary>
        /// Kills both tray processes, then stops and unregisters the device service by running
        /// dgdersvc.exe from the system folder through AdminCmdAgent.RunAt. Errors are swallowed
        /// and it always returns true. MainstageUpdateProcess calls it before comparing files, and
        /// StartTray runs the opposite service commands.
        /// </summary>
        private bool KillTrayAgent()
        {
            //트레이 에이전트 죽이기
            string cmd = "";
            string directoryPath = Directory.GetCurrentDirectory();
            string systemPath = Environment.GetFolderPath(Environment.SpecialFolder.System);

            try
            {
                AdminCmdAgent cmdAgent = new AdminCmdAgent();
                // kill tray app
                Process[] processes = Process.GetProcessesByName("MultiStageTrayAgent");
                // Every process with either name is killed, not only the first match.
                foreach (Process process in processes)
                {
                    process.Kill();
                }

                processes = Process.GetProcessesByName("KiesTrayAgent");
                foreach (Process process in processes)
                {
                    process.Kill();
                }

                // kill device deamon
                cmd = systemPath + "\\dgdersvc.exe -stop";
                cmdAgent.RunAt(cmd, directoryPath);

                // dereg device deamon
                cmd = systemPath + "\\dgdersvc.exe -uninstall";
                cmdAgent.RunAt(cmd, directoryPath);
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Registers and starts the device service, then launches the tray executable from the
        /// WorkingFolder registry value, or from the current directory when that value is empty or
        /// reading it throws. Errors are swallowed and it always returns true.
        /// </summary>
        private bool StartTray()
        {
            string cmd = "";
            string directoryPath = Directory.GetCurrentDirectory();
            string systemPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            string workingPath = "";

            string strKey = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies";
            try
            {
                workingPath = (string)Registry.GetValue(strKey, "WorkingFolder", "");
            }
            catch (Exception) { }

            // Only an empty string triggers the fallback; the default passed to GetValue is also
            // empty.
            if (workingPath == "")
                workingPath = directoryPath;

            try
            {
                AdminCmdAgent cmdAgent = new AdminCmdAgent();
                // reg device deamon
                cmd = systemPath + "\\dgdersvc.exe -install";
                // Install comes before start, the reverse of the stop and uninstall order in
                // KillTrayAgent.
                cmdAgent.RunAt(cmd, directoryPath);

                // start device deamon
                cmd = systemPath + "\\dgdersvc.exe -start";
                cmdAgent.RunAt(cmd, directoryPath);

                cmd = workingPath + "\\KiesTrayAgent.exe";
                cmdAgent.RunAt(cmd, directoryPath);
            }
            catch (Exception)
            {
            }

            return true;
        }

        //kies 3.0 background update entry function
        public void MainstageUpdateProcess()
        {
            _log.WriteLog("MainstageUpdateProcess Start");
            string ver = "";
            string verDescription = "";

            //-- client version check and server url, description req
            if (_IsThreadStop)
                return;
            // Same check as the agent run; FAIL or EQUALS reports AGENT_DONE with the local
            // version and skips everything else, including the finally block below.
            VERSION_RESULT res = CheckVersionNServerUrl(_localVersion, _regionCode, ref verDescription, false);
            if (res == VERSION_RESULT.FAIL || res == VERSION_RESULT.EQUALS)
            {
                if (_completeHandler != null) _completeHandler((uint)UPDATE_RESULT.AGENT_DONE, _localVersion, "");
            }
            else
            {
                    //-- background update
                    try
                    {
                        if (_IsThreadStop)
                            return;
                        // Folders are created through AdminCmdAgent here; a false result is thrown
                        // so the catch reports FAIL.
                        if (!CheckWorkingPath(true))
                            throw new Exception();

                        //-- copy agent
                        if (_IsThreadStop)
                            return;
                        // Only when the temp root was just created are the agent files copied from
                        // it into the install folder and the manifest downloaded. Otherwise the
                        // manifest already in the temp root, such as one left by
                        // AgentUpdateProcess, is parsed.
                        if (bCreateWorkingFolder)
                        {
                            CopyAgentFiles(_updateTempFolderRoot, _installDir, true);

                            //-- download main xml
                            if (_IsThreadStop)
                                return;
                            if (!DownloadInfoFile(_updateTempFolderRoot, "MS_Update_Main.xml", true))
                            {
                                if (_completeHandler != null) _completeHandler((uint)UPDATE_RESULT.FAIL, "", "");
                                StartTray();
                                return;
                            }
                        }
                        //-- paring xml
                        if (_IsThreadStop)
                            return;
                        _log.WriteLog("MainstageUpdateProcess MainXMLParssing");
                        // Loads every manifest group, replacing the UpdateAgent-only table; a
                        // parse failure reports FAIL with the local version.
                        if (!MainXMLParssing(_updateTempFolderRoot + "\\MS_Update_Main.xml"))
                        {
                            if (_completeHandler != null) _completeHandler((uint)UPDATE_RESULT.FAIL, _localVersion, "");
                            return;
                        }

                        //-- ready event
                        if (_IsThreadStop)
                            return;
                        _log.WriteLog("MainstageUpdateProcess GetVersionForXML");
                        ver = GetVersionForXML(_updateTempFolderRoot + "\\MS_Update_Main.xml");

                        //-- kill tray agent to be unlock
                        KillTrayAgent();

                        // From here on, early exits call StartTray to undo KillTrayAgent.
                        if (_IsThreadStop)
                        {
                            StartTray();
                            return;
                        }

                        //-- compare downlod file for update
                        _log.WriteLog("MainstageUpdateProcess CompareDownlodFile");
                        // Compared against the install folder. DONE_UPDATE (nothing differs, or a
                        // stop request during the scan) deletes the whole temp root and reports
                        // AGENT_DONE.
                        UPDATE_MODE updateMode = CompareDownlodFile(_installDir);
                        if (updateMode == UPDATE_MODE.DONE_UPDATE)
                        {
                            AdminCmdAgent cmd = new AdminCmdAgent();
                            cmd.DirDelete(_updateTempFolderRoot);                    
                            
                            if (_completeHandler != null) _completeHandler((uint)UPDATE_RESULT.AGENT_DONE, ver, "");
                            StartTray();
                            return;
                        }

                        // Only warns through fileSizeCheckPopup; the update goes on after it.
                        checkDriveSize();
                        
                        //실행부에서 전체 파일 사이즈 알려 줌
                        if (_downloadStartHandler != null) _downloadStartHandler(_downloadTotalSize, ver);
                        

                        //-- down load cab

                        if (_IsThreadStop)
                        {
                            StartTray();
                            return;
                        }

                        _log.WriteLog("MainstageUpdateProcess DownloadCabFile");
                        // Puts the CabLib build matching the installed .NET version in the temp
                        // root as CabLib.dll before the cabinets are handled.
                        copyCabLib(_installDir, _updateTempFolderRoot, false);//agent : os; upper floder-> UpdateTemp
                        _log.WriteLog("insert DownloadCabFile");
                        // DownloadCabFile returns false only on a stop request, because a failed
                        // cabinet raises internetCheckPopup instead. installStartEvent is raised
                        // after it because DownloadCabFile computes _installTotalCount.
                        if (!DownloadCabFile(true))
                        {
                            if (_completeHandler != null) _completeHandler((uint)UPDATE_RESULT.FAIL, "", "");
                            StartTray();
                            return;
                        }

                        //실행부에서 전체 cab인스톨 파일 갯수 알려 줌
                        if (_installStartHandler != null) _installStartHandler(_installTotalCount);
                        //-- down load file from cab

                        if (_IsThreadStop)
                        {
                            StartTray();
                            return;
                        }

                        _log.WriteLog("insert DownloadFileExtract");
                        // Uses the non-UAC branch with Sub as the destination, so files land under
                        // Sub\<PATH>, where InstallCopyFile looks for them.
                        DownloadFileExtract(_updateTempSubFolder, false);
                        
                        //-- copy file

                        if (_IsThreadStop)
                        {
                            StartTray();
                            return;
                        }
                      
                        _log.WriteLog("insert InstallCopyFile");
                        // A false result, meaning an exception while copying, is thrown so the
                        // catch reports FAIL.
                        if (!InstallCopyFile())
                            throw new Exception();

                        //-- run files
                        if (_IsThreadStop)
                        {
                            StartTray();
                            return;
                        }

                        // Files must be in place before registration, execution and driver
                        // installers run, and the registry values and download report follow after
                        // that.
                        RestRunProcess();

                        //-- Regist path infomation
                        Update_Registry_Set();
                        // Reports the installed manifest version to the download-count servlet.
                        DownloadCntRequest(ver);

                        //-- update done
                        if (_completeHandler != null) _completeHandler((uint)UPDATE_RESULT.MAINSTAGE_DONE, ver, "");
                    }
                    catch (Exception)
                    {
                        if (_completeHandler != null) _completeHandler((uint)UPDATE_RESULT.FAIL, "", "");
                    }
                    finally
                    {
                        // Runs on every exit from the try, including the early returns and the
                        // catch, so the tray and device service are started again whatever the
                        // outcome. Sub, with its cabinets and extracted files, is then removed.
                        StartTray();

                        if (Directory.Exists(_updateTempSubFolder))
                            Directory.Delete(_updateTempSubFolder, true);
                    }
            }
        }

        /// <summary>
        /// Joins two pieces with one backslash and strips trailing backslashes; only backslashes
        /// are trimmed, not forward slashes. Example: (C:\A\, \b\) gives C:\A\b; (C:\A, "") gives
        /// C:\A; an empty left piece gives a leading backslash, so ("", x) gives \x.
        /// </summary>
        private string MergeFilePath(string leftPath, string rightPath)
        {
            return (leftPath.TrimEnd('\\') + "\\" + rightPath.TrimStart('\\')).TrimEnd('\\');
        }

        /// <summary>
        /// Three-piece form of the same join; an empty middle piece collapses, so (D, "", f.dll)
        /// gives D\f.dll, which copyCabLib relies on.
        /// </summary>
        private string MergeFilePath(string leftPath, string midPath, string rightPath)
        {
            return ((leftPath.TrimEnd('\\') + "\\" + midPath.TrimStart('\\')).TrimEnd('\\') + "\\" + rightPath.TrimStart('\\')).TrimEnd('\\');
        }

        /// <summary>
        /// Chooses CabLib_40.dll when the HKLM .NET Framework v4 setup key exists, otherwise
        /// CabLib_35.dll, and copies it to destDir as CabLib.dll with overwrite. Returns false on
        /// any exception, for example a missing source file.
        /// </summary>
        private bool copyCabLib(string srcDir, string destDir, bool bUAC)
        {
            try
            {
                string cabFile = "CabLib.dll";
                bool dotNetVersion = true;
                // .NET ver check 후 CabLib ver 복사
                string strKey = "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4";

                RegistryKey k = Registry.LocalMachine.OpenSubKey(strKey);
                if (k == null)
                {//non found .net 4
                    dotNetVersion = false;
                    _log.WriteLog("Installed .Net 3.5");
                }else
                {//released found .net 4
                    dotNetVersion = true;
                    _log.WriteLog("Installed .Net 4.0");
                }

                if (dotNetVersion)
                {//use cablib 4.0
                    cabFile = "CabLib_40.dll";
                }
                else
                    cabFile = "CabLib_35.dll";//use cablib 3.5

                File.Copy(MergeFilePath(srcDir, "", cabFile), MergeFilePath(destDir, "", "CabLib.dll"), true);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the drive letter of the AppData folder, where the temp files go, and raises
        /// fileSizeCheckPopup when the REALSIZE and CABSIZE totals together exceed that drive's
        /// free bytes. Example: totals of 300,000,000 and 120,000,000 need 420,000,000 free.
        /// Exceptions are only logged.
        /// </summary>
        private void checkDriveSize()
        {
            string appRoot = "C";
            string appRootPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            try
            {
                // The first character of the AppData path is taken as the drive letter passed to
                // DriveInfo.
                appRoot = appRootPath.Substring(0, 1);
                DriveInfo drive = new DriveInfo(appRoot);

                int resultSize = (int)_downloadRealSize + (int)_downloadTotalSize;
                if (resultSize > drive.TotalFreeSpace)
                {
                    //실행부 하드 용량 부족 에러 표시
                    if (_fileSizeCheckHandler != null) _fileSizeCheckHandler();
                }
            }
            catch (Exception e)
            {
                _log.WriteLog(e.Message);
            }
        }

        /// <summary>
        /// Deletes a folder tree depth-first through AdminCmdAgent: subfolders first when
        /// bRecursive is set, then each file, then the folder itself. Returns false on the first
        /// exception.
        /// </summary>
        private bool deleteDeviceProfile(string dirPath, bool bRecursive)
        {
            AdminCmdAgent cmd = new AdminCmdAgent();
            try
            {
                System.IO.DirectoryInfo profileDi = new DirectoryInfo(dirPath);
                if (bRecursive)
                {
                    DirectoryInfo[] subDirs = profileDi.GetDirectories();
                    foreach (DirectoryInfo subDir in subDirs)
                    {
                        deleteDeviceProfile(subDir.FullName, bRecursive);
                    }
                }

                FileInfo[] files = profileDi.GetFiles();
                foreach (FileInfo fi in files)
                {
                    cmd.FileDelete(profileDi.ToString() + "\\" + fi.ToString());
                }
                // Read-only is cleared on the folder before AdminCmdAgent deletes it.
                FileAttributes attribute = File.GetAttributes(profileDi.ToString());
                attribute &= ~FileAttributes.ReadOnly;
                File.SetAttributes(profileDi.ToString(), attribute);
                cmd.DirDelete(profileDi.ToString());
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Runs the post-copy steps in a fixed order: register each _regFileList entry, run each
        /// _executeFileList entry, call the device library when _isFSUSBUpdate is set, then run
        /// each USB driver installer with OS- and region-dependent switches. The first exception
        /// stops the rest and returns false.
        /// </summary>
        private bool RestRunProcess()
        {
            string cmd;
            string directoryPath = Directory.GetCurrentDirectory();
            try
            {
                foreach (string ele in _regFileList)
                {
                    string regPath = ele;
                    if (_installRunHandler != null) _installRunHandler(Path.GetFileName(regPath), false);
                    ResigtrationCom(regPath);
                }

                AdminCmdAgent cmdAgent = new AdminCmdAgent();
                foreach (string ele in _executeFileList)
                {
                    string regPath = ele;
                    if (_installRunHandler != null) _installRunHandler(Path.GetFileName(regPath), false);
                    string exePath = regPath;
                    cmdAgent.RunAt(exePath, directoryPath);
                }

                // The four exports are called in the order initialize, unload, load, finalize, and
                // then the library is freed. A handle of 0 skips them; a missing export gives a
                // zero pointer, which GetDelegateForFunctionPointer rejects by throwing.
                if (_isFSUSBUpdate)
                {
                    string commonFileDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) +
                                           "\\Quavilor\\DeviceService";

                    int handle = LoadLibrary(commonFileDir + "\\FsUsbExDeviceLib.dll");
                    if (handle != 0)
                    {
                        IntPtr fsusb_init_ptr = GetProcAddress(handle, "FSUSB_Initize");
                        IntPtr fsusb_unload_ptr = GetProcAddress(handle, "FSUSB_UnloadDevice");
                        IntPtr fsusb_load_ptr = GetProcAddress(handle, "FSUSB_LoadDevice");
                        IntPtr fsusb_fini_ptr = GetProcAddress(handle, "FSUSB_Finalize");

                        uint res;

                        DllFunc fsusb_init = (DllFunc)Marshal.GetDelegateForFunctionPointer(fsusb_init_ptr, typeof(DllFunc));
                        DllFunc fsusb_unload = (DllFunc)Marshal.GetDelegateForFunctionPointer(fsusb_unload_ptr, typeof(DllFunc));
                        DllFunc fsusb_load = (DllFunc)Marshal.GetDelegateForFunctionPointer(fsusb_load_ptr, typeof(DllFunc));
                        DllFunc fsusb_fini = (DllFunc)Marshal.GetDelegateForFunctionPointer(fsusb_fini_ptr, typeof(DllFunc));

                        res = fsusb_init();
                        res = fsusb_unload();
                        res = fsusb_load();
                        res = fsusb_fini();

                        FreeLibrary(handle);
                    }
                }

                // The driver target is a sibling "USB Drivers" folder of the install folder:
                // C:\Program Files\App gives C:\Program Files\USB Drivers. An install path without
                // a backslash makes Substring throw, which returns false before any driver runs.
                string pInstallDriverDir = _installDir;
                int lastIndex = pInstallDriverDir.LastIndexOf("\\");
                pInstallDriverDir = pInstallDriverDir.Substring(0, lastIndex);
                pInstallDriverDir += "\\USB Drivers";

                foreach (string ele in _usbFileList)
                {
                    string regPath = ele;
                    if (_installRunHandler != null) _installRunHandler(Path.GetFileName(regPath), true); // 디바이스 드라이버는 Gap(true) 불 필요.
                    string exePath = regPath;
                    // Versions 5.1, 6.1 and 6.2 (XP, 7, 8) and 6.0 (Vista) get a quiet install
                    // into that folder with a -p list chosen by region; any other version gets
                    // only -quiet.
                    if (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 1
                        || Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1
                        || Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 2)
                    {
                        if (_regionCode == "KR")
                            exePath = exePath + " -quiet -targetdir \"" + pInstallDriverDir + "\" -r -p:3:4:9:11:16:21";
                        else
                            exePath = exePath + " -quiet -targetdir \"" + pInstallDriverDir + "\" -r -p:1:2:3:4:7:9:11:12:15:16";
                    }
                    else if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 0)
                    {
                        if (_regionCode == "KR")
                            exePath = exePath + " -quiet -targetdir \"" + pInstallDriverDir + "\" -r -p:3:4:9:11:16:21";
                        else
                            exePath = exePath + " -quiet -targetdir \"" + pInstallDriverDir + "\" -r -p:1:2:3:4:7:15:16";
                    }
                    else
                        exePath = exePath + " -quiet";

                    // Each installer runs from the process's current directory.
                    cmdAgent.RunAt(exePath, directoryPath);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;

        }
 
        /// <summary>
        /// Starts the quoted file through the shell with the given arguments and, when bWait is
        /// set, polls every 200 ms until it exits. Returns false only when starting throws.
        /// </summary>
        private bool ExecuteProcess(string filePath, string arg, bool bWait)
        {
            filePath = "\"" + filePath + "\"";
            try
            {
                Process pro = new Process();
                pro.StartInfo.FileName = filePath; //실행하고자 하는 파일명
                pro.StartInfo.Arguments = arg; // 인자를 전달

                pro.StartInfo.UseShellExecute = true; // 쉘을 통해 실행하는 것을 설정
                pro.Start();
                if (bWait)
                {
                    while (!pro.HasExited)
                    {
                        pro.WaitForExit(200);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;                    
        }

        /// <summary>
        /// Builds a registration command and runs it through AdminCmdAgent.RunAt: ".exe" or ".EXE"
        /// gets " /regserver", and any other extension, such as ".Exe" or ".ocx", goes through
        /// "regsvr32.exe -s". Example: C:\x\a.ocx gives regsvr32.exe -s "C:\x\a.ocx". No extension
        /// returns false; otherwise it returns true even if the command throws.
        /// </summary>
        private bool ResigtrationCom(string filePath)
        {
            string ext = Path.GetExtension(filePath);
            string arg;

            string directoryPath = Directory.GetCurrentDirectory();

            try
            {           
                filePath = "\"" + filePath + "\"";

                if (ext == "") return false;
                if (ext == ".exe" || ext == ".EXE")
                {// exe
                    arg = filePath + " /regserver";

                }else
                {//*.dll, *.ocx ...
                    arg = "regsvr32.exe -s " + filePath;
                }

                AdminCmdAgent cmdAgent = new AdminCmdAgent();
                cmdAgent.RunAt(arg, directoryPath);
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Copies each _downloadFileList file from the install folder to
        /// UpdateTemp\backup\&lt;PATH&gt;\&lt;name&gt;, creating folders through AdminCmdAgent and
        /// raising installCopyEvent per file, and skips Thumbs.db. An exception silently ends the
        /// loop, and the method still returns true.
        /// </summary>
        private bool FileBackup()
        {
            {
                try
                {
                    for (int i = 0; i < _downloadFileList.Count; i++)
                    {
                        FileInfo_S info = (FileInfo_S)_downloadFileList[i];
                        if (info.fileRealName == "Thumbs.db")
                            continue;
                        string rPath = MergeFilePath(_installDir, info.filePath, info.fileRealName);
                        string wPath = MergeFilePath(_updateTempFolderRoot, "backup", info.filePath);

                        if (!Directory.Exists(wPath))
                        {
                            AdminCmdAgent cmd = new AdminCmdAgent();
                            cmd.DirCreate(wPath);
                        }

                        if (_installCopyHandler != null) _installCopyHandler(info.fileRealName);

                        File.Copy(rPath, wPath + "\\" + info.fileRealName, true);
                    }
                }
                catch (Exception)
                {
                }
            }
            return true;
        }
        
        /// <summary>
        /// Moves each extracted file from Sub\&lt;PATH&gt;\&lt;REALNAME&gt; to a destination folder
        /// chosen by attribute bits (System, Program Files, AppData, common AppData, or the install
        /// folder). It records the destination in the registration, USB, execute and setup lists,
        /// and finishes by copying the main-stage executable to the launcher name. Any exception
        /// returns false, and files copied before it stay in place.
        /// </summary>
        private bool InstallCopyFile()
        {
            string srcFilePath;
            string destFilePath;
            string subPath="";
            string fileRealName="";
            string directoryPath;

            AdminCmdAgent cmdAgent = new AdminCmdAgent();

            // A file named here is first copied into the folder computed for it; the destination
            // then switches to the install folder root for the final copy.
            string[] widgetDependecyList = { "CalleVex.UI.dll",
                                           "CalleVex.Common.dll",
                                           "Bass.Net.xml",
                                           "mfc90.dll",
                                           "MFC90KOR.dll",
                                           "mfc90u.dll",
                                           "mfcm90.dll",
                                           "mfcm90u.dll",
                                           "MSProInfo.dat",
                                           "msvcm90.dll",
                                           "msvcp90.dll",
                                           "msvcr90.dll",
                                           "RASWraper.dll",
                                           "SMPEncoder.dll"};
            // A file named here is copied into <current destination>\Widget, and the final copy
            // then goes to the install folder root. The current destination may already be the
            // install folder if the first list matched the same file.
            string[] widgetDependecyList2 ={"CalleVex.UI.dll",
                                            "CalleVex.Common.dll",
                                            "CalleVex.Xceed.Wpf.DataGrid.dll",
                                            "System.Data.SQLite.dll",
                                            "Microsoft.Office.Interop.Outlook.dll",
                                            "Bass.Net.dll",
                                            "AMG.Lasso.dll",
                                            "CalleVex.Services.DeviceDataServiceImpl.dll",
                                            "Facebook.dll",
                                            "DevComponents.WpfSchedule.dll",
                                            "CalleVex.Network.dll",
                                            "DevComponents.WpfEditors.dll",
                                            "CabLib.dll",
                                            "CalleVex.Media.dll",
                                            "VideoPlayerMediaKit.dll",
                                            "SyncProvider.dll",
                                            "CalleVex.Services.DeviceManagementImpl.dll",
                                            "SecurityManager.2005.dll",
                                            "CalleVex.Services.FileServiceImpl.dll",
                                            "FlickrNetCF.dll",
                                            "CookComputing.XmlRpc.dll",
                                            "CalleVex.BackupRestore.SBU.dll",
                                            "CalleVex.FirmwareUpdate.Common.dll",
                                            "CalleVex.Update.Util.dll",
                                            "OAuth.Net.Common.dll",
                                            "CalleVex.EasyGuide.exe",
                                            "AdminCmdAgent.dll",
                                            "CalleVex.UAC.dll"};


            // When a file's folder (subPath) equals one of these culture names, it is copied to
            // its computed folder and, through the final copy, to <install>\Widget\<culture>.
            string[] localeAnaresViewList = {"ar-AE",
                                             "bg-BG",
                                             "cs-CZ",
                                             "da-DK",
                                             "de-DE",
                                             "el-GR",
                                             "en-GB",
                                             "es-ES",
                                             "es-MX",
                                             "fi-FI",
                                             "fr-CA",
                                             "fr-FR",
                                             "he-IL",
                                             "hi-IN",
                                             "hr-HR",
                                             "hu-HU",
                                             "id-ID",
                                             "it-IT",
                                             "ja-JP",
                                             "ko-KR",
                                             "ms-MY",
                                             "nb-NO",
                                             "nl-NL",
                                             "pl-PL",
                                             "pt-BR",
                                             "pt-PT",
                                             "ro-RO",
                                             "ru-RU",
                                             "sk-SK",
                                             "sv-SE",
                                             "th-TH",
                                             "tr-TR",
                                             "uk-UA",
                                             "vi-VN",
                                             "zh-CN",
                                             "zh-HK",
                                             "zh-TW"};

            try
            {
                for (int i = 0; i < _downloadFileList.Count; i++)
                {                                        
                    FileInfo_S info = (FileInfo_S)_downloadFileList[i];
                    if (info.fileRealName == "Thumbs.db")
                        continue;

                    // Same OsDependent rewrite as CompareDownlodFile:
                    // OsDependent\X64\System32\drivers becomes \drivers, which the WINDOWS_BINARY
                    // branch then cuts to drivers under the System folder.
                    if (info.filePath != null && info.filePath != "" && info.filePath.Length > 0)
                    {
                        try
                        {
                            if (info.filePath.IndexOf("\\") >= 0)
                            {
                                if (info.filePath.Substring(0, info.filePath.IndexOf("\\")) == "OsDependent")
                                {
                                    subPath = info.filePath.Substring(info.filePath.IndexOf("\\") + 1);
                                    subPath = subPath.Substring(subPath.IndexOf("\\") + 1);
                                    subPath = subPath.Replace("System32", "");
                                    fileRealName = info.fileRealName;
                                }
                                else
                                {
                                    subPath = info.filePath;
                                    fileRealName = info.fileRealName;
                                }
                            }
                            else
                            {
                                subPath = info.filePath;
                                fileRealName = info.fileRealName;
                            }

                        }
                        catch (Exception ex)
                        {
                            subPath = info.filePath;
                            fileRealName = info.fileRealName;
                        }                        
                    }
                    else
                    {
                        subPath = info.filePath;
                        fileRealName = info.fileRealName;
                    }
                        
                    // The source matches where DownloadFileExtract(Sub, false) wrote the file.
                    srcFilePath = MergeFilePath(_updateTempSubFolder, info.filePath, info.fileRealName);
                    // The branch order sets precedence when several location bits are set:
                    // WINDOWS_BINARY, PROGRAM_FILES, APPLICATION_DATA, then
                    // COMMON_APPLICATION_DATA. Each drops the first path segment; the two AppData
                    // branches cut info.filePath rather than the rewritten subPath.
                    if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.WINDOWS_BINARY) != 0)
                    {
                        int idx = subPath.IndexOf("\\") + 1;

                        destFilePath = MergeFilePath(Environment.GetFolderPath(Environment.SpecialFolder.System), subPath.Substring(idx));
                    }
                    else if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.PROGRAM_FILES) != 0)
                    {
                        int idx = subPath.IndexOf("\\") + 1;

                        destFilePath = MergeFilePath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), subPath.Substring(idx));
                    }
                    else if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.APPLICATION_DATA) != 0)
                    {
                        int idx = info.filePath.IndexOf("\\") + 1;

                        destFilePath = MergeFilePath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), info.filePath.Substring(idx));

                    }
                    else if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.COMMON_APPLICATION_DATA) != 0)
                    {
                        int idx = info.filePath.IndexOf("\\") + 1;

                        destFilePath = MergeFilePath(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), info.filePath.Substring(idx));
                    }
                    else
                    {
                        destFilePath = MergeFilePath(_installDir, subPath);
                    }

                    // destFilePath names a folder at this point; each copy appends the file name
                    // itself.
                    directoryPath = destFilePath;
                    if (!Directory.Exists(directoryPath))
                    {
                        cmdAgent.DirCreate(directoryPath);
                    }

                    if (_installCopyHandler != null) _installCopyHandler(info.fileRealName);

                    // CmdAgent.dll is not copied in place: it is moved into the user's AppData
                    // application folder and handed to FileMoveAfterReboot with the destination.
                    // It is never added to the run lists and never reaches the FileDelete below.
                    if (info.fileRealName == "CmdAgent.dll")
                    {
                        string appDataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies";
                        cmdAgent.FileMove(srcFilePath, appDataDir + "\\CmdAgent.dll");
                        cmdAgent.FileMoveAfterReboot(appDataDir + "\\CmdAgent.dll", destFilePath);
                    }
                    else
                    {
                        if (info.fileRealName == "FsUsbExService.exe")
                        {
                            // Makes RestRunProcess call the native device library.
                            _isFSUSBUpdate = true;
                        }

                        for (int j = 0; j < localeAnaresViewList.Length; j++)
                        {
                            if (subPath == localeAnaresViewList[j])
                            {
                                cmdAgent.FileCopy(srcFilePath, destFilePath + "\\" + info.fileRealName);

                                // Redirects the final copy of this culture file into the Widget
                                // tree, creating the folder if needed.
                                destFilePath = _installDir + "\\Widget\\" + subPath;
                                if (!Directory.Exists(destFilePath))
                                {
                                    cmdAgent.DirCreate(destFilePath);
                                }
                                break;
                            }
                        }

                        for (int j = 0; j < widgetDependecyList.Length; j++)
                        {
                            if (info.fileRealName == widgetDependecyList[j])
                            {
                                cmdAgent.FileCopy(srcFilePath, destFilePath + "\\" + info.fileRealName);

                                if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.REGISTRATION) != 0)
                                    _regFileList.Add(destFilePath + "\\" + info.fileRealName);
                                if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.USB_DRIVER) != 0)
                                    _usbFileList.Add(destFilePath + "\\" + info.fileRealName);
                                if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.EXECUTE) != 0)
                                    _executeFileList.Add(destFilePath + "\\" + info.fileRealName);
                                if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.SYMBIAN_SETUP) != 0)
                                    _symbianSetupList.Add(destFilePath + "\\" + info.fileRealName);

                                // The final copy below then targets the install folder root.
                                destFilePath = _installDir;
                                break;
                            }
                        }

                        for (int j = 0; j < widgetDependecyList2.Length; j++)
                        {
                            if (info.fileRealName == widgetDependecyList2[j])
                            {
                                cmdAgent.FileCopy(srcFilePath, destFilePath + "\\Widget\\" + info.fileRealName);

                                if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.REGISTRATION) != 0)
                                    _regFileList.Add(destFilePath + "\\Widget\\" + info.fileRealName);
                                if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.USB_DRIVER) != 0)
                                    _usbFileList.Add(destFilePath + "\\Widget\\" + info.fileRealName);
                                if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.EXECUTE) != 0)
                                    _executeFileList.Add(destFilePath + "\\Widget\\" + info.fileRealName);
                                if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.SYMBIAN_SETUP) != 0)
                                    _symbianSetupList.Add(destFilePath + "\\Widget\\" + info.fileRealName);

                                destFilePath = _installDir;
                                break;
                            }
                        }

                        // Final copy for every file except CmdAgent.dll; the extracted source is
                        // then deleted from Sub.
                        cmdAgent.FileCopy(srcFilePath, destFilePath + "\\" + info.fileRealName);
                        cmdAgent.FileDelete(srcFilePath);

                        if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.REGISTRATION) != 0)
                            _regFileList.Add(destFilePath + "\\" + info.fileRealName);
                        if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.USB_DRIVER) != 0)
                            _usbFileList.Add(destFilePath + "\\" + info.fileRealName);
                        if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.EXECUTE) != 0)
                            _executeFileList.Add(destFilePath + "\\" + info.fileRealName);
                        if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.SYMBIAN_SETUP) != 0)
                            _symbianSetupList.Add(destFilePath + "\\" + info.fileRealName);
                    }
                }
                // The launcher name is refreshed from the main-stage executable after all files
                // are in place.
                cmdAgent.FileCopy(_installDir+"\\CalleVex.MainStage.exe", _installDir + "\\Kies.exe");
            }
            catch (Exception en)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Update요청 결과를 전달한다
        /// </summary>
        /// <param name="_version"></param>
        /// <returns></returns>
        public bool DownloadCntRequest(string _version)
        {
            // Sends version and region to SoftwareDlServlet; the response body is read and
            // dropped, so the result only says whether the request and read succeeded.
            string urlquery = _serverURL + "/SoftwareDlServlet?version=" + _version + "&region=" + _regionCode;
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(urlquery);
                req.Timeout = 15000;
                req.Method = "GET";
                req.UserAgent = "QUAVILOR_KIES";

                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                Stream so = res.GetResponseStream();
                so.ReadTimeout = 15000;
                StreamReader sr = new StreamReader(so, System.Text.Encoding.UTF8);
                string xmlbuf = sr.ReadToEnd();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks SoftwareInfoServlet for the update location and takes SwBody/Url as _updateURL only
        /// when Status is exactly 200. It then downloads MS_Update_Main.xml into strDownFolder
        /// through the elevated path and returns the file's full path. Any failure returns null,
        /// and no version comparison is made.
        /// </summary>
        public string GetServerVersionInfoFile(string strDownFolder)
        {
            string urlquery = _serverURL + "/SoftwareInfoServlet?version=" + _localVersion + "&region=" + _regionCode + "&mode=" + _updateMode;
            _log.WriteLog("CheckVersionNServerUrl Func : urlquery = " + urlquery);
            string xmlbuf;

            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(urlquery);
                req.Timeout = 15000;
                req.Method = "GET";
                req.UserAgent = "QUAVILOR_KIES";
              
                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                Stream so = res.GetResponseStream();
                so.ReadTimeout = 15000;
                StreamReader sr = new StreamReader(so, System.Text.Encoding.UTF8);
                xmlbuf = sr.ReadToEnd();
            }
            catch (Exception)
            {
                return null;
            }

            if (xmlbuf.Length > 0)
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                try
                {
                    doc.LoadXml(xmlbuf);
                    XmlElement rootNode = doc.DocumentElement;
                    XmlNode HeadNode = rootNode.SelectSingleNode("/Software/SwHdr/Status");
                    XmlNode BodyNode = rootNode.SelectSingleNode("/Software/SwBody/Url");

                    if (HeadNode == null || BodyNode == null)
                        return null;
                    uint status = uint.Parse(HeadNode.InnerText);

                    if (status != 200)  // 서버 파일이 없음을 의미함.
                        return null;

                    // Stored in the shared field, so later manifest and cabinet downloads and
                    // GetDownloadWidgetList use this location.
                    _updateURL = BodyNode.InnerText;

                    if (_updateURL == null || _updateURL == "")
                        return null;
                }
                catch (System.Xml.XmlException)
                {
                    return null;
                }
            }
            else
                return null;

            if (!DownloadInfoFile(strDownFolder, "MS_Update_Main.xml", true))
                return null;

            return strDownFolder +"\\MS_Update_Main.xml";
        }

        /// <summary>
        /// Finds the ITEM whose REALNAME is &lt;widgetNamespace&gt;.dll in the GROUP named
        /// /Kies\Widget and returns a one-element list with its URL:
        /// _updateURL/&lt;PATH&gt;/&lt;NAME&gt;, or _updateURL/&lt;NAME&gt; when PATH is absent or
        /// empty. Returns null when the item is missing or an exception occurs inside the try.
        /// _updateURL must already be set, for example by GetServerVersionInfoFile.
        /// </summary>
        public ArrayList GetDownloadWidgetList(string binaryInfoFile, string widgetNamespace)
        {
            FileStream fileStreamMain = new FileStream(binaryInfoFile, FileMode.Open);
            XmlDocument docMain = new XmlDocument();
            docMain.XmlResolver = null;
            // Opening and loading run before the try, so a missing or malformed file throws to the
            // caller.
            docMain.Load(fileStreamMain);
            XmlElement rootMain = docMain.DocumentElement;
            ArrayList arrlDownloadUrl = new ArrayList();
            try
            {
                string url = "";
                string folder = "";
                string realName = "";
                string fileName = "";
                string targetName = "";
                string query = "/MS_UPDATE/BODY/GROUP[@NAME='/Kies\\Widget']" +
                               string.Format("/ITEM[@REALNAME='{0}.dll']", widgetNamespace);
                XmlNode rootMainItem = rootMain.SelectSingleNode(query);
                if (rootMainItem == null)
                {
                    fileStreamMain.Close();
                    return null;
                }
                if (rootMainItem.LocalName == "ITEM")
                {
                    folder = "";
                    realName = "";
                    XmlAttribute mainAttr = rootMainItem.Attributes["NAME"];
                    if (mainAttr != null) folder = mainAttr.Value;
                    mainAttr = rootMainItem.Attributes["REALNAME"];
                    if (mainAttr != null) realName = mainAttr.Value;

                    fileName = realName.Substring(0, realName.LastIndexOf("."));

                    // fileName is REALNAME without its last extension, e.g. A.B.dll gives A.B,
                    // compared with the argument by String.Compare.
                    if (String.Compare(fileName, widgetNamespace) == 0)
                    {
                        url = "";
                        XmlNodeList childNodes = rootMainItem.ChildNodes;
                        for (int j = 0; j < childNodes.Count; j++)
                        {
                            XmlNode node = childNodes[j];
                            if (node.LocalName == "PATH")
                            {
                                url = node.InnerText;
                                break;
                            }
                        }
                        if (url != "")
                        {
                             targetName = _updateURL + "/" + url + "/" + folder;
                        }
                        else
                        {
                            targetName = _updateURL + "/" + folder;
                        }
                        arrlDownloadUrl.Add(targetName);
                    }
                }
            }
            catch (Exception e)
            {
                fileStreamMain.Close();
                return null;
            }

            fileStreamMain.Close();

            return arrlDownloadUrl;
        }       

        /// <summary>
        /// Downloads &lt;_updateURL&gt;/&lt;fileName&gt; to downPath\fileName, creating downPath
        /// first. bUAC chooses both the folder-creation method and DownloadOneFile versus
        /// DownloadOneFileNonUac. Returns false on a failed download or any exception.
        /// </summary>
        private bool DownloadInfoFile(string downPath, string fileName, bool bUAC)
        {
            _log.WriteLog("DownloadInfoFile Func : downPath = " + downPath);

            try
            {
                string url = _updateURL;
                String strKey = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies";
                string language = (string)Registry.GetValue(strKey, "Language", "0.0.0.0");

                // Only the resource cabinet gets the raw registry Language as an extra URL
                // segment, e.g. <_updateURL>/ar/<cabinet>.
                if (fileName.Equals("BRANELOR.Thunder.Update.resources.dll.cab"))
                {
                    url = url + "/" + language;
                }

                if (!Directory.Exists(downPath))
                {
                    if (bUAC)
                    {
                        AdminCmdAgent cmdAgent = new AdminCmdAgent();
                        cmdAgent.DirCreate(downPath);
                    }
                    else
                        Directory.CreateDirectory(downPath);
                }

                if (bUAC)
                {
                    if (!_httpDownloader.DownloadOneFile(url + "/" + fileName, downPath + "\\" + fileName))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!_httpDownloader.DownloadOneFileNonUac(url + "/" + fileName, downPath + "\\" + fileName))
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        //krSDK에서 그대로 가져옴 : 다운 받을 파일 리스트를 만듦
        private UPDATE_MODE CompareDownlodFile(string localFileRoot)
        {
            // Builds _downloadFileList from _updateFileInfoTable. For each item that applies to
            // this OS and CPU it resolves the local path and computes the file's CRC; it keeps the
            // item when the CRC differs or the file is missing, adding its sizes to the totals and
            // its path to UpdateList.txt. Returns MAINSTAAGE_UPDATE when anything was kept,
            // otherwise DONE_UPDATE, which is also returned on a stop request.
            _downloadTotalSize = 0;
            _downloadCurrentSize = 0;
            _downloadRealSize = 0;

            // Routes downloader progress to fileDownloadEvent listeners.
            _httpDownloader.fileDownloadEvent += new FileDownloadEventHandler(FileDownloadStatus);

            UInt64 uiCRC;
            String localfilePath;
            bool not_win_7 = true;
            string sysPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            string programFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            string appRootPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string appLocalPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData); // Vista 이상?

            // not_win_7 ends up false on major version 6 or later and true before that.
            if (Environment.OSVersion.Version.Major >= 6) // vista 이상...
                not_win_7 = false;

            Util.SYSTEM_INFO sysInfo = new Util.SYSTEM_INFO();
            GetSystemInfo(ref sysInfo);

            if (sysInfo.uProcessorInfo.wProcessorArchitecture == 6 ||
                sysInfo.uProcessorInfo.wProcessorArchitecture == 9) bX86 = false;

            // Rebuilt from scratch on each call; the totals above are reset for the same reason.
            _downloadFileList.Clear(); //이전에 받아야 하는 파일 리스트 다 지움

            List<string> skippedWidgetNamespace = new List<String>();
            String strKey = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies";

            try
            {
                string rs = (string)Registry.GetValue(strKey, "WidgetNamespaces", "");
                if (rs != null && rs.Length > 0)
                {
                    // WidgetNamespaces is a semicolon-separated list; a trailing semicolon yields
                    // an empty entry, which matches no file name.
                    skippedWidgetNamespace = new List<string>(rs.Split(';'));
                }
            }
            catch (Exception)
            { }

            string srcFilePath = "";
            string fileRealName = "";
            // Overwrites UpdateList.txt in the temp root; the temp root must already exist, or
            // this constructor throws DirectoryNotFoundException before the try. The finally block
            // disposes the writer on every exit, including stop returns.
            StreamWriter sw = new StreamWriter(_updateTempFolderRoot + "\\UpdateList.txt");
            try
            {
                foreach (KeyValuePair<string, ArrayList> de in _updateFileInfoTable)
                {
                    if (_IsThreadStop)
                        return UPDATE_MODE.DONE_UPDATE;

                    ArrayList list = de.Value;
                    for (int i = 0; i < list.Count; i++)
                    {
                        srcFilePath = "";
                        fileRealName = "";

                        if (_IsThreadStop)
                            return UPDATE_MODE.DONE_UPDATE;

                        FileInfo_S info = (FileInfo_S)list[i];
                        if (_checkFileHandler != null) _checkFileHandler(info.fileRealName);

                        // OS filter: on version 6 and later an item needs the WIN7_DEPENDENCY bit,
                        // on older systems the NON_WIN7_DEPENDENCY bit, so items with neither bit
                        // are skipped everywhere.
                        if ((!not_win_7 && (info.fileAttribute & (uint)FILE_ATTRIBUTE.WIN7_DEPENDENCY) == 0) ||
                            (not_win_7 && (info.fileAttribute & (uint)FILE_ATTRIBUTE.NON_WIN7_DEPENDENCY) == 0))
                        {
                            continue;
                        }

                        // The CPU filter applies only on x86; 64-bit systems also keep items
                        // without WIN_X86_DEPENDENCY.
                        if (bX86 == true && (info.fileAttribute & (uint)FILE_ATTRIBUTE.WIN_X86_DEPENDENCY) == 0)
                        {
                            continue;
                        }

                        if (info.fileRealName.Contains("CalleVex.Widget") && System.IO.Path.GetExtension(info.fileRealName) == "dll")
                        {
                            if (skippedWidgetNamespace.Contains(System.IO.Path.GetFileNameWithoutExtension(info.fileRealName)))
                            {
                                // Widgetnamespace에 대해서 실제 다운로드 여부 판단
                                continue;
                            }
                        }


                        // OsDependent paths drop their first two segments and the text System32:
                        // OsDependent\X64\System32\drivers becomes \drivers. The catch keeps the
                        // raw path if a Substring call fails.
                        if (info.filePath != null && info.filePath != "" && info.filePath.Length > 0)
                        {
                            try
                            {
                                if (info.filePath.IndexOf("\\") >= 0)
                                {
                                    if (info.filePath.Substring(0, info.filePath.IndexOf("\\")) == "OsDependent")
                                    {
                                        srcFilePath = info.filePath.Substring(info.filePath.IndexOf("\\") + 1);
                                        srcFilePath = srcFilePath.Substring(srcFilePath.IndexOf("\\") + 1);
                                        srcFilePath = srcFilePath.Replace("System32", "");
                                        fileRealName = info.fileRealName;
                                    }
                                    else
                                    {
                                        srcFilePath = info.filePath;
                                        fileRealName = info.fileRealName;
                                    }
                                }
                                else
                                {
                                    srcFilePath = info.filePath;
                                    fileRealName = info.fileRealName;
                                }

                            }
                            catch (Exception ex)
                            {
                                srcFilePath = info.filePath;
                                fileRealName = info.fileRealName;
                            }
                        }
                        else
                        {
                            srcFilePath = info.filePath;
                            fileRealName = info.fileRealName;
                        }

                        // Location bits choose the root and drop the first path segment; e.g.
                        // WINDOWS_BINARY with \drivers and a.sys gives <System>\drivers\a.sys.
                        // Only items without a location bit go under localFileRoot, and among
                        // those an empty REALNAME is skipped.
                        if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.WINDOWS_BINARY) != 0)
                        {
                            int idx = srcFilePath.IndexOf("\\") + 1;
                            localfilePath = MergeFilePath(sysPath, srcFilePath.Substring(idx), fileRealName);
                        }
                        else if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.PROGRAM_FILES) != 0)
                        {
                            int idx = srcFilePath.IndexOf("\\") + 1;
                            localfilePath = MergeFilePath(programFilePath, srcFilePath.Substring(idx), fileRealName);
                        }
                        else if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.APPLICATION_DATA) != 0)
                        {
                            int idx = srcFilePath.IndexOf("\\") + 1;
                            localfilePath = MergeFilePath(appRootPath, srcFilePath.Substring(idx), fileRealName);
                        }
                        else if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.COMMON_APPLICATION_DATA) != 0)
                        {
                            int idx = srcFilePath.IndexOf("\\") + 1;
                            localfilePath = MergeFilePath(appLocalPath, srcFilePath.Substring(idx), fileRealName);
                        }
                        else
                        {
                            if (fileRealName == "")
                            {
                                continue;
                            }
                            localfilePath = MergeFilePath(localFileRoot, srcFilePath, fileRealName);
                        }

                        // The CRC is computed before the existence check, so GetFileCrc is also
                        // called for files that do not exist yet.
                        uiCRC = GetFileCrc(localfilePath);

                        if (uiCRC != info.CRC || !File.Exists(localfilePath)) //로컬에 다운 받은 파일과 다운 받을 파일 리스트 비교하여 차이 나는 리스트만 저장하여 두기
                        {
                            sw.Write(localfilePath + Environment.NewLine);

                            _downloadFileList.Add(info);
                            _downloadTotalSize += info.cabSize;
                            _downloadRealSize += info.realSize;

                            if (_fileCheckHandler != null) _fileCheckHandler(fileRealName);
                        }
                    }
                }
            }
            finally
            {
                sw.Dispose();
            }

            if (_downloadFileList.Count > 0)
                return UPDATE_MODE.MAINSTAAGE_UPDATE;
            else
                return UPDATE_MODE.DONE_UPDATE;
        }

        /// <summary>
        /// Fetches each listed cabinet from _updateURL/&lt;PATH&gt;/&lt;NAME&gt; to
        /// Sub\CabFile\&lt;PATH&gt;\&lt;NAME&gt;, creating folders as needed, and counts install
        /// steps: one per file plus one, plus one more per file with a REGISTRATION, USB_DRIVER or
        /// EXECUTE bit. Example: 10 files, 3 of them EXECUTE, give 11 + 3 = 14. Returns false only
        /// when a stop is requested.
        /// </summary>
        private bool DownloadCabFile(bool bUAC)
        {//krSDK, _updateTempSubFolder="%appdata%\Quavilor\Kies\UpdateTemp\Sub", CabFile="%appdata%\Quavilor\Kies\UpdateTemp\Sub\CabFile"
            _installTotalCount = _downloadFileList.Count + 1; //개수 +1은 Install Backup을 위함
            _installCurrentCount = 0;

            string CabFile_location = _updateTempSubFolder + "\\CabFile";

            for (int i = 0; i < _downloadFileList.Count; i++)
            {
                if (_IsThreadStop)
                    return false;

                FileInfo_S info = (FileInfo_S)_downloadFileList[i];

                // PATH and NAME are joined with "/", and the same string serves as the URL suffix
                // and as the local file name under CabFile.
                string remotePathString = info.filePath + "/" + info.fileCabName;
                remotePathString.Replace( "\\","/" );
               
                string localPathString = remotePathString;
                localPathString.Replace("/", "\\");

                if (!Directory.Exists(MergeFilePath(CabFile_location, info.filePath)))
                {
                    if (bUAC)
                    {
                        AdminCmdAgent cmdAgent = new AdminCmdAgent();
                        cmdAgent.DirCreate(MergeFilePath(CabFile_location, info.filePath));
                    }else
                        Directory.CreateDirectory(MergeFilePath(CabFile_location, info.filePath));
                }

                _log.WriteLog("Download Cab File = " + CabFile_location + "\\" + localPathString);

                if (bUAC)
                {
                    if (!_httpDownloader.DownloadOneFile(_updateURL + "/" + remotePathString, CabFile_location + "\\" + localPathString))
                    {
                        // A failed download raises internetCheckPopup. If the handler leaves
                        // bConnectIntetnet at INTERNET_ERROR_CLOSE, i is stepped back so the loop
                        // retries the same cabinet; otherwise that file is skipped and the loop
                        // moves on.
                        if (_internetCheckHandler != null) _internetCheckHandler();
                        if (bConnectIntetnet == (uint)INTERNET_ERROR.INTERNET_ERROR_CLOSE)
                        {
                            i = i - 1;
                        }
                    }
                }else
                {
                    if (!_httpDownloader.DownloadOneFileNonUac(_updateURL + "/" + remotePathString, CabFile_location + "\\" + localPathString))
                    {
                        if (_internetCheckHandler != null) _internetCheckHandler();
                        if (bConnectIntetnet == (uint)INTERNET_ERROR.INTERNET_ERROR_CLOSE)
                        {
                            i = i - 1;
                        }
                    }
                }

                if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.REGISTRATION) > 0 || 
                    (info.fileAttribute & (uint)FILE_ATTRIBUTE.USB_DRIVER) > 0 ||
                    (info.fileAttribute & (uint)FILE_ATTRIBUTE.EXECUTE) != 0) // INSTALL Exe 개수 + 1
                    _installTotalCount +=1;
            }

            return true;
        }

        /// <summary>
        /// Extracts each listed cabinet from Sub\CabFile\&lt;PATH&gt;\&lt;NAME&gt;. With bUAC,
        /// files are extracted under Sub\&lt;PATH&gt; and then moved with AdminCmdAgent to
        /// strDestFolder\&lt;PATH&gt;\&lt;REALNAME&gt;; without it they go straight into
        /// strDestFolder\&lt;PATH&gt;. OnAfterCopyFile counts each extracted file, and only the
        /// bUAC loop polls the stop flag.
        /// </summary>
        private bool DownloadFileExtract(string strDestFolder, bool bUAC)         
        {
            string CabFile_location = _updateTempSubFolder + "\\CabFile";

            Extract ext = new Extract();
            ext.evAfterCopyFile += new Extract.delAfterCopyFile(OnAfterCopyFile);

            if (bUAC)
            {
                AdminCmdAgent cmdAgent = new AdminCmdAgent();
                for (int i = 0; i < _downloadFileList.Count; i++)
                {
                    if (_IsThreadStop)
                        return false;

                    FileInfo_S info = (FileInfo_S)_downloadFileList[i];
                    // t is the cabinet's path relative to CabFile, e.g. empty PATH and NAME a.cab
                    // give \a.cab, trimmed to a.cab.
                    string t = MergeFilePath(info.filePath, info.fileCabName).TrimStart('\\');

                    if (!Directory.Exists(MergeFilePath(strDestFolder, info.filePath)))
                    {
                        cmdAgent.DirCreate(MergeFilePath(strDestFolder, info.filePath));
                    }

                    ext.ExtractFile(MergeFilePath(CabFile_location, t), MergeFilePath(_updateTempSubFolder, info.filePath));
                    cmdAgent.FileMove(MergeFilePath(_updateTempSubFolder, info.filePath, t), MergeFilePath(strDestFolder, info.filePath, info.fileRealName));
                }
            }
            else
            {
                for (int i = 0; i < _downloadFileList.Count; i++)
                {
                    FileInfo_S info = (FileInfo_S)_downloadFileList[i];
                    string t = MergeFilePath(info.filePath, info.fileCabName).TrimStart('\\');

                    if (!Directory.Exists(MergeFilePath(strDestFolder, info.filePath)))
                    {
                        Directory.CreateDirectory(MergeFilePath(strDestFolder, info.filePath));
                    }

                    _log.WriteLog("Extract Cab File = " + CabFile_location + "\\" + t);

                    ext.ExtractFile(MergeFilePath(CabFile_location, t), MergeFilePath(strDestFolder, info.filePath));
                }
            }
            return true;
        }

        /// <summary>
        /// Extracts the updater resource cabinet from Sub\&lt;strRegionCode&gt;, where
        /// AgentUpdateProcess downloaded it, into strDestFolder; AgentUpdateProcess passes the
        /// language folder name as strRegionCode. The bUAC branch extracts into Sub and moves the
        /// resulting DLL with AdminCmdAgent.
        /// </summary>
        private bool DownloadResourceFileExtract(string strDestFolder, string strRegionCode, bool bUAC)
        {
            string CabFile_location = _updateTempSubFolder + "\\" + strRegionCode;
            Extract ext = new Extract();
            ext.evAfterCopyFile += new Extract.delAfterCopyFile(OnAfterCopyFile);

            string fileSubRoot = "/";
            if (bUAC)
            {
                AdminCmdAgent cmdAgent = new AdminCmdAgent();

                if (_IsThreadStop)
                    return false;

                string t = MergeFilePath(fileSubRoot, "BRANELOR.Thunder.Update.resources.dll.cab").TrimStart('\\');
                if (!Directory.Exists(MergeFilePath(strDestFolder, "/")))
                {
                    cmdAgent.DirCreate(MergeFilePath(strDestFolder, fileSubRoot));
                }

                ext.ExtractFile(MergeFilePath(CabFile_location, t), MergeFilePath(_updateTempSubFolder, fileSubRoot));
                cmdAgent.FileMove(MergeFilePath(_updateTempSubFolder, fileSubRoot, t), MergeFilePath(strDestFolder, fileSubRoot, "BRANELOR.Thunder.Update.resources.dll"));
            }

            else
            {
                string t = MergeFilePath(fileSubRoot, "\\BRANELOR.Thunder.Update.resources.dll.cab").TrimStart('\\');
                if (!Directory.Exists(MergeFilePath(strDestFolder, fileSubRoot)))
                {
                    Directory.CreateDirectory(MergeFilePath(strDestFolder, fileSubRoot));
                }

                _log.WriteLog("Extract Cab File = " + CabFile_location + "\\" + t);
                ext.ExtractFile(MergeFilePath(CabFile_location, t), MergeFilePath(strDestFolder, fileSubRoot));
            }

            return true;
        }

        /// <summary>
        /// Extracts srcFilePath into the temp root, then moves the file named after the cabinet
        /// minus its last extension (C:\d\Foo.dll.cab gives Foo.dll) to destFolderPath. The move is
        /// tried again if the file is still in the temp root or absent at the destination, and the
        /// result says whether the destination has it. A path without a dot makes Substring throw
        /// to the caller.
        /// </summary>
        public bool FileExtract(string srcFilePath, string destFolderPath)
        {
            if (_updateTempFolderRoot == "")
                _updateTempFolderRoot = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\UpdateTemp";

            Extract ext = new Extract();
            AdminCmdAgent cmdAgent = new AdminCmdAgent();

            ext.ExtractFile(srcFilePath, _updateTempFolderRoot);
            string fileName = Path.GetFileName(srcFilePath.Substring(0, srcFilePath.LastIndexOf(".")));
            cmdAgent.FileMove(MergeFilePath(_updateTempFolderRoot, fileName), MergeFilePath(destFolderPath, fileName));
            if(File.Exists(MergeFilePath(_updateTempFolderRoot, fileName))
                || !File.Exists(MergeFilePath(destFolderPath, fileName)))
            {
                cmdAgent.FileMove(MergeFilePath(_updateTempFolderRoot, fileName), MergeFilePath(destFolderPath, fileName));
            }

            if (!File.Exists(MergeFilePath(destFolderPath, fileName)))
                return false;
            return true;
        }

        /// <summary>
        /// Called by CabLib's Extract after each extracted file; advances the install step counter
        /// and passes only the file name to cabinetExtractEvent listeners.
        /// </summary>
        private void OnAfterCopyFile(string s_File, byte[] u8_ExtractMem)
        {                    
            _installCurrentCount++;
            if (_cabinetExtractHandler != null) _cabinetExtractHandler(string.Format("{0}", Path.GetFileName(s_File)));
        }

        //krSDK에서 그대로 가져옴
        private ulong GetFileCrc(String filePath)
        {
            // Begin, accumulate over filePath, end; the 32-bit result is widened to ulong so it
            // compares directly with the manifest CRC parsed from hex.
            UInt32 crc = Util.Crc32.BeginChecksum();
            crc = Crc32.GetChecksum(crc, filePath);        
            crc = Crc32.EndChecksum(crc);
                
            return crc;
        }
          
        //krSDK에서 그대로 가져옴
        public string GetVersionForXML(String filePath)
        {
            // Returns the /MS_UPDATE/HEAD/MSVERSION text, or null when that node is missing,
            // because the resulting NullReferenceException is caught. The finally closes the
            // stream on both paths.
            string ver = "";

            //krSDK, MS_Update_Main.xml 파일에서 버전 확인
            FileStream fileStreamMain = new FileStream(filePath, FileMode.Open);
            XmlDocument docMain = new XmlDocument();
            docMain.XmlResolver = null;
            docMain.Load(fileStreamMain);
            XmlElement rootMain = docMain.DocumentElement;

            try
            {
                XmlNode rootMainVer = rootMain.SelectSingleNode("/MS_UPDATE/HEAD/MSVERSION");
                ver = rootMainVer.InnerText;
            }
            catch (Exception)
            {
                return null;
            }
            finally 
            {
                fileStreamMain.Close();
            }

            return ver;
        }

        //krSDK에서 그대로 가져옴
        private bool MainXMLParssingSelectAgent(String filepath)
        {
            // Loads only the UpdateAgent group into the table under that key: NAME becomes the
            // cabinet name and REALNAME the installed name. ATTRIBUTE and CRC are hex and the
            // sizes decimal, e.g. ATTRIBUTE 1A gives 26. Returns false when the group is missing
            // or a value does not parse; the finally closes the stream in both cases.
            _updateFileInfoTable.Clear(); //"C:\Users\Administrator\AppData\Roaming\Quavilor\Kies\UpdateTemp\MS_Update_Main.xml"

            FileStream fileStreamMain = new FileStream(filepath, FileMode.Open);
            XmlDocument docMain = new XmlDocument();
            docMain.XmlResolver = null;
            docMain.Load(fileStreamMain);
            XmlElement rootMain = docMain.DocumentElement;

            try
            {
                XmlNode rootMainItem = rootMain.SelectSingleNode("/MS_UPDATE/BODY/GROUP[@NAME='UpdateAgent']");
                if (rootMainItem == null)
                    return false;

                XmlAttribute mainAttr;

                XmlNodeList itemList = rootMainItem.ChildNodes;
                if (itemList == null)
                    return false;

                ArrayList arrlFileInfo = new ArrayList();
                foreach (XmlNode itemNode in itemList)
                {
                    if (itemNode.LocalName == "ITEM")
                    {
                        FileInfo_S fileInfo = new FileInfo_S();
                        mainAttr = itemNode.Attributes["NAME"];
                        if (mainAttr != null) fileInfo.fileCabName = mainAttr.Value;
                        mainAttr = itemNode.Attributes["REALNAME"];
                        if (mainAttr != null) fileInfo.fileRealName = mainAttr.Value;

                        XmlNodeList itemSubNodeList = itemNode.ChildNodes;

                        for (int idx = 0; idx < itemSubNodeList.Count; idx++)
                        {
                            XmlNode itemSubNode = itemSubNodeList[idx];
                            switch (itemSubNode.LocalName)
                            {
                                case "PATH":
                                    {
                                        fileInfo.filePath = itemSubNode.InnerText;
                                    }
                                    break;
                                case "ATTRIBUTE":
                                    {
                                        fileInfo.fileAttribute = Convert.ToUInt32(itemSubNode.InnerText, 16);
                                    }
                                    break;
                                case "REALSIZE":
                                    {
                                        fileInfo.realSize = UInt32.Parse(itemSubNode.InnerText);
                                    }
                                    break;
                                case "CABSIZE":
                                    {
                                        fileInfo.cabSize = UInt32.Parse(itemSubNode.InnerText);
                                    }
                                    break;
                                case "CRC":
                                    {
                                        fileInfo.CRC = Convert.ToUInt32(itemSubNode.InnerText, 16);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        arrlFileInfo.Add(fileInfo);
                    }
                }

                // The single key matches what CompareDownlodFile iterates, so only these items are
                // compared in the agent run.
                _updateFileInfoTable.Add("UpdateAgent", arrlFileInfo);
            }
            catch (Exception)
            {
                return false;
            }
            finally 
            {
                fileStreamMain.Close();
            }

            return true;
        }

        //krSDK에서 그대로 가져옴
        private bool MainXMLParssing(String filepath)        
        {
            // Loads every GROUP under BODY into the table keyed by its NAME, merging groups that
            // share a name, with the same per-ITEM fields as MainXMLParssingSelectAgent. A GROUP
            // without NAME reuses the previous group's name; if the first GROUP has no NAME, the
            // dictionary lookup throws on null and the method returns false.
            _updateFileInfoTable.Clear(); //"C:\Users\Administrator\AppData\Roaming\Quavilor\Kies\UpdateTemp\MS_Update_Main.xml"

            FileStream fileStreamMain = new FileStream(filepath, FileMode.Open);
            XmlDocument docMain = new XmlDocument();            
            docMain.XmlResolver = null;
            docMain.Load(fileStreamMain);
            XmlElement rootMain = docMain.DocumentElement;

            XmlAttribute mainAttr;
            string tmpVersion = null;
            string tmpGroupName = null;
            string tmpFileName = null;
            string tmpRealName = null;
            string tmpFilePath = null;
            string tmpFileAttribute = null; 
            ArrayList arrlFileInfo = null;

            bool not_win_7 = true;
            bool isX86 = true;

            Util.SYSTEM_INFO sysInfo = new Util.SYSTEM_INFO();
            GetSystemInfo(ref sysInfo);

            if (Environment.OSVersion.Version.Major >= 6) // vista 이상...
                not_win_7 = false;

            if (sysInfo.uProcessorInfo.wProcessorArchitecture == 6 ||
                sysInfo.uProcessorInfo.wProcessorArchitecture == 9) isX86 = false;

            try
            {
                if (rootMain.HasChildNodes)
                {
                    XmlNodeList rootMainChildren = rootMain.ChildNodes;
                    for (int i = 0; i < rootMainChildren.Count; i++)
                    {
                        XmlNode main_node = rootMainChildren[i];
                        if (main_node.LocalName == "HEAD")
                        {
                            //Status
                            if (main_node.FirstChild.LocalName == "MSVERSION")
                                tmpVersion = main_node.InnerText;
                        }
                        else if(main_node.LocalName == "BODY")
                        {
                            XmlNodeList childrenNode = main_node.ChildNodes;                            
                            for (int j = 0; j < childrenNode.Count; j++)
                            {
                                XmlNode node = childrenNode[j];


                                if (node.LocalName == "GROUP")
                                {
                                    mainAttr = node.Attributes["NAME"];
                                    if (mainAttr != null) tmpGroupName = mainAttr.Value;

                                    // Groups with the same NAME append to one list, so their items
                                    // are compared and installed together.
                                    if (!_updateFileInfoTable.ContainsKey(tmpGroupName))
                                    {
                                        arrlFileInfo = new ArrayList();
                                        _updateFileInfoTable.Add(tmpGroupName, arrlFileInfo);
                                    }
                                    else
                                        arrlFileInfo = _updateFileInfoTable[tmpGroupName];

                                    XmlNodeList tmpChildNode = node.ChildNodes;

                                    for (int k = 0; k < tmpChildNode.Count; k++)
                                    {
                                        XmlNode detailNode = tmpChildNode[k];
                                        
                                        if (detailNode.LocalName == "ITEM")
                                        {
                                             FileInfo_S item = new FileInfo_S();
                                             mainAttr = detailNode.Attributes["NAME"];
                                             if (mainAttr != null) item.fileCabName = mainAttr.Value;
                                             mainAttr = detailNode.Attributes["REALNAME"];
                                             if (mainAttr != null) item.fileRealName = mainAttr.Value;

                                            XmlNodeList detailItemNodeList = detailNode.ChildNodes;

                                            Regex checkRx = new Regex(@"\D");

                                            for (int l = 0; l < detailItemNodeList.Count; l++)
                                            {
                                                XmlNode detailItemNode = detailItemNodeList[l];
                                            
                                                switch (detailItemNode.LocalName)
                                                {
                                                    case "PATH":
                                                        {
                                                            item.filePath = detailItemNode.InnerText;
                                                        }
                                                        break;

                                                    case "ATTRIBUTE":
                                                        {
                                                            item.fileAttribute = Convert.ToUInt32(detailItemNode.InnerText, 16);
                                                        }
                                                        break;
                              
                                                    case "REALSIZE":
                                                        {
                                                            item.realSize = UInt32.Parse(detailItemNode.InnerText);
                                                        }
                                                        break;

                                                    case "CABSIZE":
                                                        {
                                                            item.cabSize = UInt32.Parse(detailItemNode.InnerText);
                                                        }
                                                        break;

                                                    case "CRC":
                                                        {
                                                            item.CRC = Convert.ToUInt32(detailItemNode.InnerText, 16);
                                                        }
                                                        break;

                                                    default:
                                                        break;
                                                }            
                                            }
                                            arrlFileInfo.Add(item);
                                        }
                                    }
                                }
                            }

                        }
                    }

                }
            }
            catch (Exception)
            {
                return false;
            }
            finally 
            {
                fileStreamMain.Close();
            }

            return true;
        }

        // Kies업데이트 완료 후 임의의 응답이 없어서 계속 재시작 메시지가 뜨는 현상 수정을 위해 임시역으로 복구 타이머 설정
        private bool Update_Registry_Set()
        {
            // Writes post-update values in sequence: HKCU RecoveryTimer, TimezoneVer from the
            // TimeZone.ver file when it exists, InstalledWidgetNamespaces, HKLM USB flags, and
            // HKCR protocol keys. The first failing write, for example on denied access, skips the
            // rest and returns false.
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string regName = "HKEY_LOCAL_MACHINE";

            try
            {
                //업데이트 후 타임아웃 재기동 방지 코드 (디폴트값은 30일로 지정)
                regName = "HKEY_CURRENT_USER";
                string subName = "Software\\Quavilor\\Kies\\Connect";
                string regKeyNameTotal = regName + "\\" + subName;
                Registry.SetValue(regKeyNameTotal, "RecoveryTimer", 30, RegistryValueKind.DWord);


                // TimezoneTable 버전 정보를 레지스트리에 기록
                string timezoneVersion;

                string filepath = appDataPath + "\\Quavilor\\Kies\\TimezoneTable\\ZoneInfo\\TimeZone.ver";
                System.IO.FileInfo fi = new FileInfo(filepath);

                if (fi.Exists)
                {
                    System.IO.StreamReader sr = fi.OpenText();
                    // The whole file, including any trailing newline, is stored as the value.
                    timezoneVersion = sr.ReadToEnd();
                    sr.Close();

                    regName = "HKEY_CURRENT_USER";
                    subName = "Software\\Quavilor\\Kies";
                    regKeyNameTotal = regName + "\\" + subName;
                    Registry.SetValue(regKeyNameTotal, "TimezoneVer", timezoneVersion, RegistryValueKind.String);
                }

                // WidgetNamespaces Update
                regName = "HKEY_CURRENT_USER";
                subName = "Software\\Quavilor\\Kies";
                regKeyNameTotal = regName + "\\" + subName;


                // Built per region. For KR the list is ContentsManager, Onlineshop, PhoneBook,
                // Calendar, MyDiary, MessageViewer, Memo, Timetable, then the eight media widgets;
                // other regions get AStore instead of Onlineshop, no MyDiary or Timetable, and
                // InternetConnector at the end. Every entry ends with a semicolon.
                string widgetNamespaces = "CalleVex.Widget.ContentsManager;";

                if (_regionCode == "KR")
                    widgetNamespaces += "CalleVex.Widget.Onlineshop;";

                if (_regionCode != "KR")
                    widgetNamespaces += "CalleVex.Widget.AStore;";

                widgetNamespaces += 
                    "CalleVex.Widget.PhoneBook;" +
                    "CalleVex.Widget.Calendar;";

                if (_regionCode == "KR")
                    widgetNamespaces += "CalleVex.Widget.MyDiary;";

                widgetNamespaces +=
                    "CalleVex.Widget.MessageViewer;" +
                    "CalleVex.Widget.Memo;";

                if (_regionCode == "KR")
                    widgetNamespaces += "CalleVex.Widget.Timetable;";

                widgetNamespaces +=
                    "CalleVex.Widget.ImageViewer;" +
                    "CalleVex.Widget.ImageEditor;" +
                    "CalleVex.Widget.MusicPlayer;" +
                    "CalleVex.Widget.VideoPlayer;" +
                    "CalleVex.Widget.VideoConverter;" +
                    "CalleVex.Widget.PodCast;" +
                    "CalleVex.Widget.CDBurn;" +
                    "CalleVex.Widget.CDRip;";

                if (_regionCode != "KR")
                    widgetNamespaces += "CalleVex.Widget.InternetConnector;";

                Registry.SetValue(regKeyNameTotal, "InstalledWidgetNamespaces", widgetNamespaces, RegistryValueKind.String);

                // XP, Vista, 7에서 USB 연결 속도 문제 해결
                regName = "HKEY_LOCAL_MACHINE";

                // On major version 6 or later the flag goes under a per-device subkey; older
                // systems get one value under UsbFlags with the identifier in its name.
                if (Environment.OSVersion.Version.Major >= 6) // vista 이상...
                {
                    subName = "SYSTEM\\CurrentControlSet\\Control\\UsbFlags\\04e866010400";
                    regKeyNameTotal = regName + "\\" + subName;

                    Registry.SetValue(regKeyNameTotal, "IgnoreHWSerNum", new byte[] { 0x01 }, RegistryValueKind.Binary);
                }
                else
                {
                    subName = "SYSTEM\\CurrentControlSet\\Control\\UsbFlags";
                    regKeyNameTotal = regName + "\\" + subName;

                    Registry.SetValue(regKeyNameTotal, "IgnoreHWSerNum04e8663b", new byte[] { 0x01 }, RegistryValueKind.Binary);
                }

                subName = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\AutoplayHandlers\\EventHandlers\\PlayMusicFilesOnArrival";
                regKeyNameTotal = regName + "\\" + subName;
                
                // regKeyNameTotal is rebuilt under HKEY_CLASSES_ROOT with the same subName, so the
                // two values below go to that HKCR path.
                regName = "HKEY_CLASSES_ROOT";
                regKeyNameTotal = regName + "\\" + subName;

                Registry.SetValue(regKeyNameTotal, "", "URL: SMS Protocol", RegistryValueKind.String);
                Registry.SetValue(regKeyNameTotal, "URL Protocol", "", RegistryValueKind.String);

                // smas 프로토콜 추가.
                subName = "smas\\DefaultIcon";
                regKeyNameTotal = regName + "\\" + subName;
                // Registers the smas scheme: a DefaultIcon, empty shell and open keys, and a
                // command that starts the launcher in the install folder with the quoted URL as
                // its argument.
                Registry.SetValue(regKeyNameTotal, "", "Kies.exe,0", RegistryValueKind.String);

                subName = "smas\\shell";
                regKeyNameTotal = regName + "\\" + subName;
                Registry.SetValue(regKeyNameTotal, "", "", RegistryValueKind.String);

                subName = "smas\\shell\\open";
                regKeyNameTotal = regName + "\\" + subName;
                Registry.SetValue(regKeyNameTotal, "", "", RegistryValueKind.String);

                subName = "smas\\shell\\open\\command";
                regKeyNameTotal = regName + "\\" + subName;
                Registry.SetValue(regKeyNameTotal, "", "\"" + _installDir + "\\Kies.exe\" \"%1\"", RegistryValueKind.String);
           }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
