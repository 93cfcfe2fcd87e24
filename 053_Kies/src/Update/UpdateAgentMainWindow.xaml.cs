/*
 * Runs a single-instance update window that may first fetch and show a license agreement, then
 * starts a LiveUpdateProcess worker thread and mirrors its download, extraction, install, hotfix
 * and rollback events on screen. Worker-side handlers update the shared counters and post the
 * matching UI method to the dispatcher with BeginInvoke. Popup handlers instead post a modal
 * dialog and suspend the worker; the dialog code resumes it, setting IsThreadStop first when the
 * run must end. The hotfix check runs first, and a timer started on its completion launches the
 * main update on a new thread. The completion, error and cancel paths relaunch the installed tray
 * agent and main program, preferring a process started with the desktop shell's token, and close
 * the window from a timer.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using Kies.MainUpdate.Util;
using Kies.Update.Properties;
using System.Xml;
using CabLib;
using System.IO;
using System.Globalization;
using System.Diagnostics;
using System.Reflection;

namespace Kies.Update
{
    /// <summary>
    /// Interaction logic for UpdateAgentMainWindow.xaml
    /// </summary>
    public partial class UpdateAgentMainWindow : Window
    {
        /// <summary>
        /// A named system-wide mutex. The constructor tries it with a zero timeout, so a second
        /// copy of the updater shuts down instead of showing a window.
        /// </summary>
        private static Mutex _mutex = new Mutex(false, "GUID{7C97E515-5DC6-4450-BDFB-C2F93D674E62}");
        /// <summary>
        /// The worker object. InitProcess creates it and subscribes to its events. Its IsThreadStop
        /// and bConnectIntetnet fields are how the popups steer the suspended worker.
        /// </summary>
        private LiveUpdateProcess _realProcess = null;

        /// <summary>
        /// Flags written back by the WinINet connection query. IsNetworkAvailable passes them but
        /// reads only the call's return value.
        /// </summary>
        [Flags]
        private enum InternetConnectionState : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }

        /// <summary>
        /// WinINet's connected-state query. It returns true when the machine reports some
        /// connection and fills the flags by reference.
        /// </summary>
        [DllImport("WININET", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);

        private string _InstallDirRoot = "";
        /// <summary>
        /// The parent of the updater's own folder. InitProcess computes it and hands it to the
        /// worker as its temp root.
        /// </summary>
        private string _UpdateTempFolderPath = "";
        /// <summary>
        /// Set to "A" or "T". The constructor may take it from the "mode;path" argument, but
        /// InitProcess overwrites it from the registry before the worker is told.
        /// </summary>
        private string _updateMode = "A";

        /// <summary>
        /// Bytes announced by DownloadStartEvent and bytes received so far. Both are written on the
        /// worker thread and read by the UI methods.
        /// </summary>
        private double _downloadTotalSize = 0;
        private double _downloadCurrentSize = 0;

        /// <summary>
        /// File counts for the extraction, install and rollback phases. The *Start events reset
        /// them and the per-file events bump the current count.
        /// </summary>
        private double _installTotalCount = 0;
        private double _installCurrentCount = 0;
        /// <summary>
        /// Registry key under the current user that holds language, versions, install path, update
        /// mode and update URL. Every registry read and write in the window uses it.
        /// </summary>
        private static string _regRoot = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0";

        private MyLog _log = new MyLog();

        /// <summary>
        /// The folder of the running updater. The EULA language subfolders are created and read
        /// beneath it.
        /// </summary>
        private string _runUpdaterPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// The folder one level above the updater folder. For example, "C:\A\Updater" becomes
        /// "C:\A". The update manifest and the Download folder live there.
        /// </summary>
        private string _updateTempFolderRoot = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).Substring(0, Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).LastIndexOf("\\"));
        private string SilentUpdateVersion;
        private string old_fileName = "";
        private DispatcherTimer _timer;
        private Thread _realProcessThread;
        private bool IsKiesUpdate = false;
        private bool _isExistEULA = false;
        /// <summary>
        /// Culture name read from the registry, for example "ko-KR". It picks the EULA group, the
        /// EULA folder and the right-to-left and font rules in the Loaded handler.
        /// </summary>
        private string RegistryLanguage { get; set; }

        public bool IsExistEULA
        {
            get { return _isExistEULA; }
            set { _isExistEULA = value; }
        }

        /// <summary>
        /// Base address for EULA downloads. It is static so SetEulaArgument can fill it before the
        /// window is constructed. If it is still empty, item URLs begin with "/".
        /// </summary>
        static string UpdateURL = string.Empty;

        /// <summary>
        /// Asks WinINet whether any connection is reported. OpenPopup uses it to decide whether Try
        /// Again may end the retry loop.
        /// </summary>
        public bool IsNetworkAvailable()
        {
            InternetConnectionState state = (InternetConnectionState)0;
            // The flag value is discarded; only the boolean result matters to callers.
            return InternetGetConnectedState(ref state, 0);
        }

        public UpdateAgentMainWindow()
        {

        }

        /// <summary>
        /// The argument is either "mode;installPath" or a bare install path. The constructor builds
        /// the UI, chooses the resource culture and decides whether the EULA page or the update
        /// page shows first.
        /// </summary>
        public UpdateAgentMainWindow(string root)
        {
            try
            {
                // A zero timeout means the wait does not block. False means another instance holds
                // the mutex, so the application is shut down and nothing else is set up.
                if (!_mutex.WaitOne(0, false))
                {
                    Application.Current.Shutdown();
                }
                else
                {
                    try
                    {
                        RegistryLanguage = (string)Registry.GetValue(_regRoot, "Language", "0.0.0.0");
                        // Resource lookups made from here on, including the button captions below,
                        // use this culture.
                        Properties.Resources.Culture = new System.Globalization.CultureInfo(RegistryLanguage);

                        // CheckEULAVersion opens the manifest before its own try. A missing
                        // manifest therefore throws into the catch below, which leaves IsExistEULA
                        // false and sets the culture to en-US.
                        IsExistEULA = CheckEULAVersion();

                        if (IsExistEULA)
                        {
                            bool result = false;
                            // Downloads the language-specific EULA group into a folder named after
                            // the culture. For "ko-KR" the group name is "/EULA\ko-KR" and the
                            // target is "<updater>\ko-KR".
                            result = DownloadGroupItems("/EULA\\" + RegistryLanguage, _runUpdaterPath + "\\" + RegistryLanguage);
                            if (result == false)
                            {
                                // When the language group is absent or fails, English is fetched
                                // instead and any partial language folder is removed. The Loaded
                                // handler then finds no language folder and reads the en-US text.
                                DownloadGroupItems("/EULA\\en-US", _runUpdaterPath + "\\en-US");
                                DeleteDirectory(_runUpdaterPath + "\\" + RegistryLanguage);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure in language or EULA setup is logged and the UI falls back to
                        // English resources. Construction then continues.
                        _log.WriteLog(e.Message);
                        Properties.Resources.Culture = new System.Globalization.CultureInfo("en-US");
                    }

                    // InitializeComponent must run before any ui_ element is touched below, since
                    // those fields are created by it.
                    InitializeComponent();

                    // Centers the window in the work area. For a 1920-wide work area and a
                    // 600-wide window, Left = 960 - 300 = 660.
                    Left = SystemParameters.WorkArea.Width / 2 - this.Width / 2;
                    Top = SystemParameters.WorkArea.Height / 2 - this.Height / 2;

                    int split = 0;

                    ui_tbkUpdateDate.Text = Properties.Resources.MUA_UpdateDate;
                    ui_btn_cancel.Content = Properties.Resources.MUA_UpdateCancel;
                    ui_btnKiesDownload.Content = Properties.Resources.MUA_Update; ;

                    try
                    {
                        // If root is null, IndexOf throws, the error is logged, and split stays 0,
                        // so the whole (null) value becomes the install root.
                        split = root.IndexOf(";");
                    }
                    catch (Exception e)
                    {
                        _log.WriteLog("Exception : " + e.Message);
                    }

                    // Only a separator after the first character splits the argument. For example,
                    // "T;C:\App" gives mode "T" and root "C:\App". A leading ";" or no ";" keeps
                    // the whole string as the root.
                    if (split > 0)
                    {
                        _updateMode = root.Substring(0, split);
                        _InstallDirRoot = root.Substring(split + 1);
                    }
                    else
                    {
                        _InstallDirRoot = root;
                    }
                    // The EULA text and localized labels are filled in when the window loads,
                    // after this constructor has finished.
                    this.Loaded += new RoutedEventHandler(UpdateAgentMainWindow_Loaded);

                    // Without a newer EULA, ShowEula(false) skips the agreement page and starts
                    // the update process straight away.
                    if (IsExistEULA)
                    {
                        ShowEula(true);
                    }
                    else
                    {
                        ShowEula(false);
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Returns true only when the manifest has a EULAVERSION node and it is newer than the
        /// registry's EULA_Ver. Any error inside the try, such as a non-numeric part, is logged and
        /// gives false.
        /// </summary>
        bool CheckEULAVersion()
        {
            // The manifest is read from the temp root. Opening it sits outside the try, so a
            // missing file throws to the caller.
            FileStream fs = new FileStream(_updateTempFolderRoot + "\\MS_Update_Main.xml", FileMode.Open);

            XmlDocument Document = new XmlDocument();
            Document.Load(fs);
            fs.Close();
            XmlElement xmlRoot = Document.DocumentElement;
            bool result = false;

            try
            {
                // An absolute XPath. The manifest root must be MS_UPDATE with a HEAD section for
                // the check to succeed.
                XmlNode node = xmlRoot.SelectSingleNode("/MS_UPDATE/HEAD/EULAVERSION");

                if (node == null)
                {
                    return false;
                }

                string updateVersion = node.InnerText;
                string localVersion = Registry.GetValue(_regRoot, "EULA_Ver", "0.0.0.0") as string;

                // CompareVersion returns true when updateVersion is higher, meaning the user must
                // accept a new agreement.
                if (CompareVersion(localVersion, updateVersion))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception e)
            {
                _log.WriteLog(e.ToString());
                return result;
            }

            return result;
        }

        /// <summary>
        /// Finds the manifest GROUP whose NAME equals groupName, downloads each ITEM file into the
        /// Download folder and unpacks it into targetLocalPath. It returns false if the group is
        /// missing or anything throws. It returns true otherwise, even when individual downloads
        /// return false.
        /// </summary>
        bool DownloadGroupItems(string groupName, string targetLocalPath)
        {
            FileStream fs = new FileStream(_updateTempFolderRoot + "\\MS_Update_Main.xml", FileMode.Open);

            XmlDocument Document = new XmlDocument();
            Document.Load(fs);
            fs.Close();
            XmlElement xmlRoot = Document.DocumentElement;

            try
            {
                // groupName is pasted into the XPath literal as-is. A name containing a single
                // quote breaks the expression, which then throws into the catch below.
                XmlNode node = xmlRoot.SelectSingleNode("/MS_UPDATE/BODY/GROUP[@NAME='" + groupName + "']");

                if (node == null)
                {
                    // Group이 없는 경우다.
                    return false;
                }

                // One CabLib Extract instance is reused for every item in the group.
                Extract extract = new Extract();
                XmlNodeList itemNodes = node.ChildNodes;
                if (itemNodes == null)
                {
                    return false;
                }
                foreach (XmlNode itemNode in itemNodes)
                {
                    // ITEM 이면
                    if (itemNode.LocalName == "ITEM")
                    {
                        string name = string.Empty;
                        string realname = string.Empty;
                        string path = string.Empty;
                        uint crc = 0;

                        // Attributes["NAME"]로 접근한 값을 반드시 체크해야한다. (NULL 참조)
                        XmlAttribute attrs;

                        // Item의 속성을 가지고 온다.
                        attrs = itemNode.Attributes["NAME"];
                        if (attrs != null)
                            name = attrs.Value;
                        attrs = itemNode.Attributes["REALNAME"];
                        if (attrs != null)
                            realname = attrs.Value;

                        // ITEM의 하위 노드들을 검색한다.
                        XmlNodeList childNodes = itemNode.ChildNodes;
                        // Only PATH and CRC children are read. Any other child element of an ITEM
                        // is ignored, and a repeated PATH keeps the last one.
                        for (int i = 0; i < childNodes.Count; i++)
                        {
                            XmlNode node2 = childNodes[i];
                            switch (node2.LocalName)
                            {
                                case ("PATH"):
                                    path = node2.InnerText;
                                    break;
                                case ("CRC"):
                                    // The CRC text is parsed as hexadecimal. For example, "1A2B"
                                    // gives 6699. Non-hex text throws and ends the whole group
                                    // with false.
                                    crc = Convert.ToUInt32(node2.InnerText, 16);
                                    break;
                            }
                        }

                        // A root path of "/" becomes empty. The URL then reads "base//name",
                        // because the slashes around path are added unconditionally.
                        if (path == "/")
                            path = "";

                        // Backslashes in PATH are turned into URL slashes. For example, PATH
                        // "EULA\ko-KR" and NAME "a.cab" give "base/EULA/ko-KR/a.cab".
                        string fileUrl = UpdateURL + "/" + path.Replace("\\", "/") + "/" + name;
                        string filePath = _updateTempFolderRoot + "\\Download\\" + name;

                        // Resolves both paths and skips any item whose NAME would land outside the
                        // Download folder, for example a name beginning with "..\". The other
                        // items still proceed.
                        string downloadFolder = Path.GetFullPath(_updateTempFolderRoot + "\\Download\\");
                        if (!Path.GetFullPath(filePath).StartsWith(downloadFolder, StringComparison.OrdinalIgnoreCase))
                        {
                            _log.WriteLog("Invalid item name : " + name);
                            continue;
                        }

                        // A separate LiveUpdateProcess is created just for this download.
                        // Extraction happens only when DownloadEULAFile reports true.
                        LiveUpdateProcess process = new LiveUpdateProcess();
                        if (process.DownloadEULAFile(fileUrl, filePath) == true)
                        {
                            extract.ExtractFile(filePath, targetLocalPath);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _log.WriteLog(e.ToString());
                return false;
            }

            // Reaching here means the group existed and no exception escaped. Skipped or failed
            // items do not change the result.
            return true;
        }

        /// <summary>
        /// Compares dot- or underscore-separated numeric parts left to right and returns true when
        /// updateVersion is newer. For example, "1.2" vs "1.10" gives true because 2 &lt; 10, and
        /// "1.2.1" vs "1.2" gives false. int.Parse throws on a non-numeric part.
        /// </summary>
        private bool CompareVersion(string localVersion, string updateVersion)
        {
            char[] seperator = { '.', '_' };
            string[] localVersion2 = localVersion.Split(seperator);
            string[] downVersion2 = updateVersion.Split(seperator);

            bool result = false;
            // Only the shorter part count is compared; longer tails are handled after the loop.
            int count = (localVersion2.Length > downVersion2.Length) ? downVersion2.Length : localVersion2.Length;

            int i;
            for (i = 0; i < count; i++)
            {
                int localVersion3 = int.Parse(localVersion2[i]);
                int downVersion3 = int.Parse(downVersion2[i]);

                // The first differing part decides. The loop breaks, so i stays below count and
                // the length rule after the loop cannot apply.
                if (localVersion3 < downVersion3)
                {
                    result = true;
                    break;
                }
                else if (localVersion3 > downVersion3)
                {
                    break;
                }
            }

            // All shared parts were equal. A longer update string counts as newer, so "1.2" vs
            // "1.2.0" gives true even though the extra part is zero.
            if (i == count && localVersion2.Length < downVersion2.Length)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Removes a folder tree if it exists. Any failure is written to the console instead of the
        /// update log.
        /// </summary>
        void DeleteDirectory(string directoryPath)
        {
            try
            {
                if (Directory.Exists(directoryPath))
                {
                    string[] subDirectory = Directory.GetDirectories(directoryPath);

                    foreach (string directory in subDirectory)
                    {
                        DeleteDirectory(directory);
                    }

                    // The recursive flag removes any files left in this folder after the
                    // subfolders above are gone.
                    Directory.Delete(directoryPath, true);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Static setter for the EULA base URL. An empty or null argument falls back to the
        /// UpdateURL registry value. Because the constructor downloads the EULA, this has to run
        /// before the window is built.
        /// </summary>
        public static void SetEulaArgument(string updateURL)
        {
            if (string.IsNullOrEmpty(updateURL))
            {
                UpdateURL = Registry.GetValue(_regRoot, "UpdateURL", string.Empty) as string;
            }
            else
            {
                UpdateURL = updateURL;
            }
        }

#region ui eula

        /// <summary>
        /// Unticking the agreement box disables Next again. Continuing requires the box to be
        /// ticked.
        /// </summary>
        void cb_Unchecked(object sender, RoutedEventArgs e)
        {
            ui_btn_next.IsEnabled = false;
        }

        void cb_Checked(object sender, RoutedEventArgs e)
        {
            ui_btn_next.IsEnabled = true;
        }

        /// <summary>
        /// true shows the agreement page with a Next button wired to ui_btn_next_Click. false hides
        /// the agreement area, shows the update grid and starts the worker at once.
        /// </summary>
        void ShowEula(bool show)
        {
            if (show == true)
            {
                ui_btn_next.Visibility = Visibility.Visible;
                // Called once per window from the constructor, so the handler is attached a single
                // time.
                ui_btn_next.Click += new RoutedEventHandler(ui_btn_next_Click);
                ui_grdUpdateKies.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Same steps as ui_btn_next_Click. Both paths converge on InitProcess.
                grd_EulaAgreementArea.Visibility = Visibility.Collapsed;
                ui_grdUpdate.Visibility = Visibility.Visible;

                ui_btn_next.Visibility = Visibility.Collapsed;
                InitProcess();
            }
        }

        /// <summary>
        /// Runs after the user ticked the agreement box, since the button is disabled otherwise. It
        /// switches to the update page and starts the worker.
        /// </summary>
        void ui_btn_next_Click(object sender, RoutedEventArgs e)
        {
            grd_EulaAgreementArea.Visibility = Visibility.Collapsed;
            ui_grdUpdate.Visibility = Visibility.Visible;

            ui_btn_next.Visibility = Visibility.Collapsed;
            InitProcess();
        }

#endregion

#region ui login

        /// <summary>
        /// Fills the agreement text and localized labels once the window exists. It then applies
        /// right-to-left flow and font overrides to application-wide resources for a few languages.
        /// </summary>
        void UpdateAgentMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            string runUpdaterPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string explainPath = "";

            try
            {
                // EULA.txt comes from the language folder the constructor downloaded into, or from
                // en-US when that folder is absent. A read failure leaves the text box empty and
                // is only logged.
                explainPath = runUpdaterPath + "\\" + RegistryLanguage;

                if (Directory.Exists(explainPath) == false)
                    explainPath = runUpdaterPath + "\\en-US";

                using (StreamReader sr = new StreamReader(explainPath + "\\EULA.txt"))
                {
                    string fileContents = sr.ReadToEnd();
                    tb_AgreementContent.Text = fileContents;
                }
            }
            catch (Exception fe)
            {
                _log.WriteLog(@"The file could not be read:");
                _log.WriteLog(fe.Message);
            }

            // The agreement box is enabled even when the text failed to load.
            cb_CheckIfAgreed.IsEnabled = true;
            //For L10n
            tbk_LicenseAgree.Text = Properties.Resources.MUA_LicenseAgree;
            tbk_LicenseInformatioText1.Text = Properties.Resources.MUA_LicenseInformatioText1;
            tbk_LicenseInformatioText2.Text = Properties.Resources.MUA_LicenseInformatioText2;
            tbk_LicenseAgreement.Text = Properties.Resources.MUA_LicenseAgreement;
            cb_CheckIfAgreed.Content = Properties.Resources.MUA_Agree;
            ui_btn_next.Content = Properties.Resources.MUA_Next;

            // Set Language
            string language = (RegistryLanguage ?? "en-US").ToUpper();
            // Comparisons use the upper-cased culture name, so registry values in any letter case
            // match. A null language is treated as en-US.
            if (language.Equals("AR-AE") || language.Equals("HE-IL"))
                Application.Current.Resources["stl_fdDefault"] = FlowDirection.RightToLeft;
            if (language.Equals("ZH-CN"))
                Application.Current.Resources["stl_ffDefault"] = new FontFamily("SimSun,Arial");
            if (language.Equals("JA-JP"))
                Application.Current.Resources["stl_ffDefault"] = new FontFamily("MS P Gothic,Arial");
            try
            {
                this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(language);
            }
            catch (ArgumentException le)
            {
                _log.WriteLog(le.Message);
            }
        }

        private void ui_btnKiesDownload_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://download.example/kies.jsp?lang=ko");
        }

        /// <summary>
        /// Write-only. InitProcess later replaces this value with the registry InstallPath.
        /// </summary>
        public string InstallDirRoot
        {
            set { _InstallDirRoot = value; }
        }

#endregion

#region GUI Update Event

        /// <summary>
        /// Subscribes every worker event, reads the mode and paths, and starts CheckHotFix on a new
        /// thread. It returns early with no thread when InstallPath is missing, which leaves
        /// _realProcessThread null; the cancel button then just closes.
        /// </summary>
        void InitProcess()
        {
            _realProcess = new LiveUpdateProcess();
            // The worker raises these events from its own thread. Each handler below either posts
            // a UI method through the dispatcher or suspends the worker behind a popup.
            _realProcess.downloadStartEvent += new DownloadStartEventHandler(DownloadStartEvent);
            _realProcess.fileDownloadEvent += new FileDownloadStatusEventHandler(FileDownloadEvent);
            _realProcess.fileCheckEvent += new FileCheckStatusEventHandler(FileCheckEvent);
            _realProcess.installStartEvent += new InstallStartEventHandler(InstallStartEvent);
            _realProcess.cabinetExtractEvent += new CabinetNextExtractEventHandler(CabinetExtractEvent);
            _realProcess.installRunEvent += new InstallRunEventHandler(InstallRunEvent);
            _realProcess.completeEvent += new CompleteEventHandler(CompleteEvent);
            _realProcess.internetCheckPopup += new InternetCheckEventHandler(internetCheckPopup);
            _realProcess.fileSizeCheckPopup += new FileSizeCheckEventHandler(fileSizeCheckPopup);
            _realProcess.killProccessCheckPopup += new KillProccessCheckEventHandler(killProccessCheckPopup);
            _realProcess.deleteFileCheckPopup += new DeleteFileCheckEventHandler(deleteFileCheckPopup);
            _realProcess.fileCopyCheckPopup += new FileCopyCheckEventHandler(fileCopyCheckPopup);

            _realProcess.hotFixInstallStartEvent += new HotFixInstallStartEventHandler(HotFixInstallStartEvent);
            _realProcess.hotFixInstallRunEvent += new HotFixInstallRunEventHandler(HotFixInstallRunEvent);
            _realProcess.hotFixInstallCompleteEvent += new HotFixInstallCompleteEventHandler(HotFixInstallCompleteEvent);

            _realProcess.silentInstallStartEvent += new SilentInstallStartEventHandler(SilentInstallStartEvent);
            _realProcess.fileRollBakcStartEvent += new FileRollBackStartEventHandler(FileRollBackStartEvent);
            _realProcess.fileRollBackRunEvent += new FileRollBackRunEventHandler(FileRollBackRunEvent);
            _realProcess.fileRollBackCompleteEvent += new FileRollBackCompleteEventHandler(FileRollBackCompleteEvent);

            // Added here so Alt+F4 is blocked only once the update page is active.
            this.KeyDown += new KeyEventHandler(wnd_KeyDown);

            try
            {
                _updateMode = (string)Registry.GetValue(_regRoot, "UpdateMode", "0.0.0.0");
                if (_updateMode != "T")
                    _updateMode = "A";
            }
            catch (Exception e)
            {
            }

            string runUpdaterPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Parent of the updater folder, the same value as _updateTempFolderRoot. For example,
            // "C:\A\Updater" gives "C:\A".
            _UpdateTempFolderPath = (runUpdaterPath).Substring(0, (runUpdaterPath).LastIndexOf("\\"));

            _log.WriteLog("runUpdaterPath" + runUpdaterPath);
            _log.WriteLog("_UpdateTempFolderPath" + _UpdateTempFolderPath);

            // The registry path replaces whatever the constructor argument supplied. The relaunch
            // methods build executable paths from it.
            _InstallDirRoot = (string)Registry.GetValue(_regRoot, "InstallPath", null);

            if (_InstallDirRoot == null || _InstallDirRoot == "")
            {
                _log.WriteLog("Can't find Install directory");
                return;
            }

            _realProcess.UpdateTempFolderPath = _UpdateTempFolderPath;
            _realProcess.UpdateMode = _updateMode;
            // CheckHotFix runs first. HotFixInstallComplete later aborts this thread, and its
            // timer starts KiesUpdateProcess on a fresh one.
            _realProcessThread = new Thread(new ThreadStart(_realProcess.CheckHotFix));
            _realProcessThread.Start();
        }

        /// <summary>
        /// Swallows Alt+F4 (reported as Key.System with SystemKey F4), so the window cannot be
        /// closed that way while the worker runs.
        /// </summary>
        private void wnd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.System && e.SystemKey == Key.F4)
                e.Handled = true;
        }

        /// <summary>
        /// Rollback finishing reuses the normal completion screen, which also relaunches the apps
        /// and closes the window.
        /// </summary>
        void FileRollBackCompleteEvent()
        {
            DispatcherDelegate handler = new DispatcherDelegate(InstallComplete);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler);
        }

        /// <summary>
        /// Posts the per-file rollback update to the UI thread. The counter itself is incremented
        /// there, not here.
        /// </summary>
        void FileRollBackRunEvent(string fileName)
        {
            DispatcherDelegateEx handler = new DispatcherDelegateEx(FileRollBackRun);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, fileName);
        }

        void FileRollBackRun(string fileName)
        {
            // The pre-increment counts this file before display. With a total of 12, the third
            // call shows 3 of 12 and 25 percent.
            ui_progress_download.Value = ++_installCurrentCount;

            // Percentage = current / total × 100, converted to an unsigned integer.
            ui_tbkPercentage.Text = Convert.ToUInt32((_installCurrentCount / _installTotalCount) * 100).ToString();
            ui_tbkProcessingCount.Text = _installCurrentCount.ToString();
            ui_tbkAllCount.Text = _installTotalCount.ToString();

            ui_tbkFileName.Text = fileName;
            ui_tbxUpdateResult.AppendText(Environment.NewLine + Properties.Resources.MUA_Restore + " : " + fileName);
            ui_tbxUpdateResult.ScrollToEnd();

            ui_progress_download.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The counters are reset on the worker thread before FileRollBackStart is posted, so the
        /// UI reads fresh values.
        /// </summary>
        void FileRollBackStartEvent(double installTotalCount)
        {
            _installTotalCount = installTotalCount;
            _installCurrentCount = 0;
            DispatcherDelegate handler = new DispatcherDelegate(FileRollBackStart);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler);
        }

        void FileRollBackStart()
        {
            ui_btn_cancel.IsEnabled = false;
            // Because the count was just reset to 0, this shows 0 whenever the total is positive.
            ui_tbkPercentage.Text = Convert.ToUInt32(_installCurrentCount / _installTotalCount).ToString();
            ui_tbkState.Text = string.Format(Properties.Resources.MUA_FileRestoring);
            ui_progress_download.Maximum = _installTotalCount;
            ui_progress_download.Value = 0;
            ui_tbkProcessingCount.Text = _installCurrentCount.ToString();
            ui_tbkAllCount.Text = _installTotalCount.ToString();

            // log window
            ui_tbxUpdateResult.Clear();
            ui_tbxUpdateResult.AppendText(Environment.NewLine + string.Format(Properties.Resources.MUA_UpdateFail));
            ui_tbxUpdateResult.ScrollToEnd();
        }

        /// <summary>
        /// Posted so the thread abort and the timer setup run on the UI thread.
        /// </summary>
        void HotFixInstallCompleteEvent()
        {
            DispatcherDelegate handler = new DispatcherDelegate(HotFixInstallComplete);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler);
        }


        /// <summary>
        /// Ends the hotfix phase. It waits for the CheckHotFix thread to abort and join, resets the
        /// progress display, then starts a timer whose tick launches the main update.
        /// </summary>
        void HotFixInstallComplete()
        {
            // Join blocks the UI thread until the worker has actually ended, so timer_Tick can
            // safely replace _realProcessThread.
            _realProcessThread.Abort();
            _realProcessThread.Join();

            // Flashes 100 and then resets to 0 for the upcoming phase. Only the final 0 remains on
            // screen once the method returns.
            ui_progress_download.Value = 100;
            ui_tbkPercentage.Text = ui_progress_download.Value.ToString();
            ui_progress_download.Value = 0;

            ui_tbkPercentage.Text = ui_progress_download.Value.ToString();
            ui_tbkProcessingCount.Text = Convert.ToString(1);
            ui_btn_cancel.Visibility = Visibility.Visible;

            ui_tbkPercentage.Visibility = Visibility.Visible;
            ui_tbkPercentMark.Visibility = Visibility.Visible;
            // The same timer field is reused by every phase. timer_Tick stops it on its first
            // tick, so it fires once.
            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(500);
            _timer.Tick += new EventHandler(timer_Tick);
            _timer.Start();
        }

        void HotFixInstallStartEvent()
        {
            DispatcherDelegate handler = new DispatcherDelegate(HotFixInstallStart);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler);
        }

        /// <summary>
        /// Hides cancel and the percent text for the hotfix phase. The progress bar is driven as a
        /// looping indicator by HotFixInstallRun.
        /// </summary>
        void HotFixInstallStart()
        {
            ui_btn_cancel.Visibility = Visibility.Hidden;
            ui_tbkPercentage.Visibility = Visibility.Hidden;
            ui_tbkPercentMark.Visibility = Visibility.Hidden;

            ui_tbkState.Text = string.Format(Properties.Resources.MUA_HotFixInstall);
            ui_progress_download.Value = 0;
            ui_tbkPercentage.Text = ui_progress_download.Value.ToString();
            ui_tbkAllCount.Text = Convert.ToString(1);

            ui_tbkVersion.Text = "HotFix Version : 4.0.30319.395";
            ui_tbkDate.Text = DateTime.Today.ToString("yyyy-MM-dd");

        }

        /// <summary>
        /// Each worker tick posts one step of the looping bar.
        /// </summary>
        void HotFixInstallRunEvent()
        {
            DispatcherDelegate handler = new DispatcherDelegate(HotFixInstallRun);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler);
        }

        /// <summary>
        /// Steps the bar by one and wraps from 100 back to 0. For example, 99 becomes 100 and the
        /// next call gives 0, so it cycles instead of tracking real progress.
        /// </summary>
        void HotFixInstallRun()
        {
            if (ui_progress_download.Value < 100)
            {
                ui_progress_download.Value += 1;
            }
            else
            {
                ui_progress_download.Value = 0;
            }
            ui_tbkPercentage.Text = ui_progress_download.Value.ToString();
        }

        /// <summary>
        /// The version is stored on the worker thread before posting, so SilentInstallStart can
        /// show it.
        /// </summary>
        void SilentInstallStartEvent(string version)
        {
            SilentUpdateVersion = version;

            DispatcherDelegate handler = new DispatcherDelegate(SilentInstallStart);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler);
        }

        /// <summary>
        /// Switches to a compact view for a silent install: detail panels, counters, the bar and
        /// the log are collapsed, and the window shrinks by 167 units to fit.
        /// </summary>
        void SilentInstallStart()
        {
            ui_btn_cancel.Visibility = Visibility.Hidden;
            ui_tbkPercentage.Visibility = Visibility.Collapsed;
            ui_tbkPercentMark.Visibility = Visibility.Collapsed;

            ui_stpFileCount.Visibility = Visibility.Collapsed;
            ui_dpnFileNameInformation.Visibility = Visibility.Collapsed;
            ui_progress_download.Visibility = Visibility.Collapsed;
            ui_tbxUpdateResult.Visibility = Visibility.Collapsed;
            ui_tbkAllCount.Visibility = Visibility.Collapsed;
            this.Height -= 167;

            ui_tbkState.Text = string.Format(Properties.Resources.MSG_UpgradeProgress);
            ui_tbkVersion.Text = "Version : " + SilentUpdateVersion;
            ui_tbkDate.Text = DateTime.Today.ToString("yyyy-MM-dd");
        }
        /// <summary>
        /// Ends a silent install the same way as the hotfix phase. It aborts and joins the worker,
        /// hides progress, and starts the timer that launches KiesUpdateProcess.
        /// </summary>
        void SilentInstallComplete()
        {
            _realProcessThread.Abort();
            _realProcessThread.Join();

            ui_progress_download.Visibility = Visibility.Hidden;
            ui_tbkPercentage.Visibility = Visibility.Hidden;
            ui_progress_download.Visibility = Visibility.Hidden;
            ui_tbkPercentage.Visibility = Visibility.Hidden;
            ui_tbkProcessingCount.Visibility = Visibility.Hidden;
            ui_btn_cancel.Visibility = Visibility.Visible;
            ui_tbkPercentage.Visibility = Visibility.Hidden;
            ui_tbkPercentMark.Visibility = Visibility.Hidden;

            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(500);
            _timer.Tick += new EventHandler(timer_Tick);
            _timer.Start();
        }

        /// <summary>
        /// Same wrap-around stepping as HotFixInstallRun: 0 to 100, then back to 0.
        /// </summary>
        void SilentInstallRun()
        {
            if (ui_progress_download.Value < 100)
            {
                ui_progress_download.Value += 1;
            }
            else
            {
                ui_progress_download.Value = 0;
            }
            ui_tbkPercentage.Text = ui_progress_download.Value.ToString();
        }

        /// <summary>
        /// Fires once: the timer is stopped first, then the main update process starts on a new
        /// worker thread stored in _realProcessThread.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            _timer.Stop();

            ui_tbkState.Text = string.Format(Properties.Resources.MUA_DownAnalysis);

            // Replaces the reference to the thread joined earlier. Later suspend, resume and abort
            // calls target this new thread.
            _realProcessThread = new Thread(new ThreadStart(_realProcess.KiesUpdateProcess));
            _realProcessThread.Start();
        }

        /// <summary>
        /// Called on the worker thread when the update ends.
        /// </summary>
        void CompleteEvent(uint endResult, string version, string verDiscription)
        {
            // A result of 1 is success. Only then are the new version and today's date written to
            // the registry, and the registry write happens before the UI is posted.
            if (endResult == 1)
            {
                Registry.SetValue(_regRoot, "LocalVer", version);
                Registry.SetValue(_regRoot, "BinaryDate", DateTime.Today.ToString("yyyy-MM-dd"));

                DispatcherDelegate handler = new DispatcherDelegate(InstallComplete);
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler);
            }

            else
            {
                DispatcherDelegate handler = new DispatcherDelegate(InstallError);
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler);
            }
        }

        /// <summary>
        /// On failure nothing is reported in the window; the apps are relaunched and timer_Tick2
        /// closes it.
        /// </summary>
        void InstallError()
        {
            ExcuteTrayAgent();
            ExcuteKiesAirMessage();
            ExcuteMainstage();

            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(500);
            _timer.Tick += new EventHandler(timer_Tick2);
            _timer.Start();
        }

        /// <summary>
        /// Shows the final state, relaunches the installed apps and schedules the close. Rollback
        /// completion also lands here.
        /// </summary>
        void InstallComplete()
        {
            ui_tbkState.Text = string.Format(Properties.Resources.MUA_UpdateComplete);
            ui_tbkProcessingCount.Text = _installTotalCount.ToString();
            ui_tbkAllCount.Text = _installTotalCount.ToString();
            // Matches the Maximum of total × 2 set by InstallStart, so the bar reads full. With a
            // total of 10: 20 / 20 gives 100 percent.
            ui_progress_download.Value = _installTotalCount * 2;

            // Guards against dividing 0 by 0 when nothing was downloaded or installed. With
            // Maximum forced to 1 and Value 0, the percentage shows 0.
            if (ui_progress_download.Maximum == 0)
                ui_progress_download.Maximum = 1;
            ui_tbkPercentage.Text = Convert.ToUInt32(ui_progress_download.Value / ui_progress_download.Maximum * 100).ToString();
            ui_tbxUpdateResult.AppendText(Environment.NewLine + string.Format(Properties.Resources.MUA_UpdateComplete));
            ui_tbxUpdateResult.ScrollToEnd();

            // The apps are started before the close timer. If the token-based start fails on newer
            // Windows, the fallback start hides this window right away.
            ExcuteTrayAgent();
            ExcuteKiesAirMessage();
            ExcuteMainstage();

            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(500);
            _timer.Tick += new EventHandler(timer_Tick2);
            _timer.Start();
        }

        /// <summary>
        /// Runs on the UI thread while the worker is suspended by internetCheckPopup. It asks the
        /// user to retry or cancel and then resumes the worker with the matching state.
        /// </summary>
        void OpenPopup()
        {
            if (IsKiesUpdate)
            {
                Close();
                return;
            }

            PopupDlg popupDlg = null;
            bool? dialogResult = new Nullable<bool>();


            // Loops until Try Again finds a connection or the user picks anything else. Each pass
            // builds and shows a new dialog.
            while (true)
            {
                popupDlg = new PopupDlg(Properties.Resources.MUA_Network_Connect_Check, Properties.Resources.MUA_TryAgain, Properties.Resources.MUA_Cancel);
                popupDlg.Owner = this;
                dialogResult = popupDlg.ShowDialog();

                // Try Again with no connection still records WAIT_CONNECT_INTERNET_BY_USER and
                // shows the dialog again.
                if (dialogResult == true)
                {
                    if (IsNetworkAvailable())
                        break;
                    popupDlg.Close();
                    _realProcess.bConnectIntetnet = (int)LiveUpdateProcess.CONNECT_INTERNET_STATUS.WAIT_CONNECT_INTERNET_BY_USER;
                }
                else
                {
                    break;
                }
            }
            popupDlg.Close();


            // A false or null result means cancel: the worker is told to stop, resumed so it can
            // notice, and the apps are relaunched before the close timer.
            if (dialogResult == false || dialogResult == null)
            {
                try
                {
                    if (_realProcessThread.IsAlive == true)
                    {
                        // IsThreadStop must be set before Resume so the worker sees it as soon as
                        // it continues.
                        _realProcess.IsThreadStop = true;
                        _realProcessThread.Resume();
                    }
                }
                catch (Exception e)
                {
                    _log.WriteLog(e.Message);
                }

                try
                {
                    ui_tbkState.Text = Properties.Resources.MUA_UpdateCanceled;

                    ExcuteTrayAgent();

                    ExcuteMainstage();

                    _timer = new DispatcherTimer();
                    _timer.Interval = new TimeSpan(500);
                    _timer.Tick += new EventHandler(timer_Tick2);
                    _timer.Start();
                }
                catch (ThreadInterruptedException e)
                {
                    _log.WriteLog(e.Message);
                }
            }
            else
            {
                // Reached only after a successful connection check. The worker resumes, told the
                // user restored the connection.
                _realProcess.bConnectIntetnet = (int)LiveUpdateProcess.CONNECT_INTERNET_STATUS.CONNECT_INTERNET_BY_USER;
                _realProcessThread.Resume();
            }
        }

        /// <summary>
        /// Called on the worker thread. The popup is queued at Send priority, then the worker
        /// suspends itself until OpenPopup resumes it. The four handlers below follow the same
        /// pattern with their own popups.
        /// </summary>
        void internetCheckPopup()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new InternetCheckEventHandler(OpenPopup));
            // The worker is paused here; the UI-thread popup handler is what calls Resume.
            _realProcessThread.Suspend();
        }

        void fileSizeCheckPopup()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new InternetCheckEventHandler(OpenFileSizePopup));
            _realProcessThread.Suspend();
        }

        void killProccessCheckPopup(string processName)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new KillProccessCheckEventHandler(KillProccessPopup), processName);
            _realProcessThread.Suspend();
        }

        void fileCopyCheckPopup()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new InternetCheckEventHandler(FileCopyPopup));
            _realProcessThread.Suspend();
        }

        void deleteFileCheckPopup(string deleteFile)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new DeleteFileCheckEventHandler(FileDeletePopup), deleteFile);
            _realProcessThread.Suspend();
        }

        /// <summary>
        /// The copy-failure notice has one button. Whatever the answer, the worker is told to stop
        /// and is resumed, but the window is not closed here.
        /// </summary>
        void FileCopyPopup()
        {
            PopupDlg popupDlg = new PopupDlg("Can't copy some files.\nPlease reboot your PC and liveupdate again.", Properties.Resources.MUA_UpdateOK);
            popupDlg.Owner = this;
            bool? dialogResult = new Nullable<bool>();

            dialogResult = popupDlg.ShowDialog();

            try
            {
                if (_realProcessThread.IsAlive == true)
                {
                    // Checking IsAlive first skips Resume when the worker has already ended. Any
                    // remaining exception is logged.
                    _realProcess.IsThreadStop = true;
                    _realProcessThread.Resume();
                }
            }
            catch (Exception e)
            {
                _log.WriteLog(e.Message);
            }
        }

        /// <summary>
        /// Uses the same localized message as KillProccessPopup with the file name inserted. After
        /// the dialog the worker resumes with IsThreadStop false, so the update continues.
        /// </summary>
        void FileDeletePopup(string fileName)
        {
            _log.WriteLog("FileDeletePopup(+)");

            string proccessString = string.Format(Properties.Resources.MUA_KillProcess, fileName);

            PopupDlg popupDlg = new PopupDlg(proccessString, Properties.Resources.MUA_UpdateOK);
            popupDlg.Owner = this;
            popupDlg.ShowDialog();

            try
            {
                if (_realProcessThread.IsAlive == true)
                {
                    _realProcess.IsThreadStop = false;
                    _realProcessThread.Resume();
                }
            }
            catch (Exception e)
            {
                _log.WriteLog(e.Message);
            }
        }

        /// <summary>
        /// Asks the user about a running process. OK relaunches the apps and closes the window
        /// while the worker is still alive. In every case the worker is then told to stop and
        /// resumed.
        /// </summary>
        void KillProccessPopup(string processName)
        {
            _log.WriteLog("KillProccessPopup(+)");

            string proccessString = string.Format(Properties.Resources.MUA_KillProcess, processName);

            PopupDlg popupDlg = new PopupDlg(proccessString, Properties.Resources.MUA_UpdateOK);
            popupDlg.Owner = this;
            bool? dialogResult = new Nullable<bool>();

            dialogResult = popupDlg.ShowDialog();

            // Only an explicit OK (true) takes the relaunch-and-close branch; closing the dialog
            // otherwise skips it.
            if (true == dialogResult)
            {
                try
                {
                    if (_realProcessThread.IsAlive == true)
                    {
                        ExcuteTrayAgent();

                        ExcuteMainstage();

                        // Close runs before the stop-and-resume block below, so the worker is
                        // released even on this path.
                        Close();
                    }
                }

                catch (Exception e)
                {
                    _log.WriteLog(e.Message);
                }
            }

            // Always reached, so the worker is never left suspended by this popup.
            try
            {
                if (_realProcessThread.IsAlive == true)
                {
                    _realProcess.IsThreadStop = true;
                    _realProcessThread.Resume();
                }
            }
            catch (Exception e)
            {
                _log.WriteLog(e.Message);
            }

            ui_tbkState.Text = Properties.Resources.MUA_UpdateCanceled;
        }

        /// <summary>
        /// Reports insufficient disk space, stops and resumes the worker, relaunches the apps and
        /// schedules the close, whatever the dialog returns.
        /// </summary>
        void OpenFileSizePopup()
        {
            PopupDlg popupDlg = new PopupDlg(Properties.Resources.CMN_NotEnoughDiskSpace1, Properties.Resources.MUA_UpdateOK);
            popupDlg.Owner = this;
            bool? dialogResult = new Nullable<bool>();

            dialogResult = popupDlg.ShowDialog();

            try
            {
                if (_realProcessThread.IsAlive == true)
                {
                    _realProcess.IsThreadStop = true;
                    _realProcessThread.Resume();
                }
            }
            catch (Exception e)
            {
                _log.WriteLog(e.Message);
            }

            ui_tbkState.Text = Properties.Resources.MUA_UpdateCanceled;

            ExcuteTrayAgent();

            ExcuteMainstage();

            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(500);
            _timer.Tick += new EventHandler(timer_Tick2);
            _timer.Start();
        }

        #region Create Low Process

        /// <summary>
        /// Token information classes passed to SetTokenInformation. The first entry is 1 and each
        /// later entry counts up by one.
        /// </summary>
        private enum TOKEN_INFORMATION_CLASS
        {
            /// <summary>
            /// The buffer receives a TOKEN_USER structure that contains the user account of the token.
            /// </summary>
            TokenUser = 1,

            /// <summary>
            /// The buffer receives a TOKEN_GROUPS structure that contains the group accounts associated with the token.
            /// </summary>
            TokenGroups,

            /// <summary>
            /// The buffer receives a TOKEN_PRIVILEGES structure that contains the privileges of the token.
            /// </summary>
            TokenPrivileges,

            /// <summary>
            /// The buffer receives a TOKEN_OWNER structure that contains the default owner security identifier (SID) for newly created objects.
            /// </summary>
            TokenOwner,

            /// <summary>
            /// The buffer receives a TOKEN_PRIMARY_GROUP structure that contains the default primary group SID for newly created objects.
            /// </summary>
            TokenPrimaryGroup,

            /// <summary>
            /// The buffer receives a TOKEN_DEFAULT_DACL structure that contains the default DACL for newly created objects.
            /// </summary>
            TokenDefaultDacl,

            /// <summary>
            /// The buffer receives a TOKEN_SOURCE structure that contains the source of the token. TOKEN_QUERY_SOURCE access is needed to retrieve this information.
            /// </summary>
            TokenSource,

            /// <summary>
            /// The buffer receives a TOKEN_TYPE value that indicates whether the token is a primary or impersonation token.
            /// </summary>
            TokenType,

            /// <summary>
            /// The buffer receives a SECURITY_IMPERSONATION_LEVEL value that indicates the impersonation level of the token. If the access token is not an impersonation token, the function fails.
            /// </summary>
            TokenImpersonationLevel,

            /// <summary>
            /// The buffer receives a TOKEN_STATISTICS structure that contains various token statistics.
            /// </summary>
            TokenStatistics,

            /// <summary>
            /// The buffer receives a TOKEN_GROUPS structure that contains the list of restricting SIDs in a restricted token.
            /// </summary>
            TokenRestrictedSids,

            /// <summary>
            /// The buffer receives a DWORD value that indicates the Terminal Services session identifier that is associated with the token. 
            /// </summary>
            TokenSessionId,

            /// <summary>
            /// The buffer receives a TOKEN_GROUPS_AND_PRIVILEGES structure that contains the user SID, the group accounts, the restricted SIDs, and the authentication ID associated with the token.
            /// </summary>
            TokenGroupsAndPrivileges,

            /// <summary>
            /// Reserved.
            /// </summary>
            TokenSessionReference,

            /// <summary>
            /// The buffer receives a DWORD value that is nonzero if the token includes the SANDBOX_INERT flag. 
            /// </summary>
            TokenSandBoxInert,

            /// <summary>
            /// Reserved.
            /// </summary>
            TokenAuditPolicy,

            /// <summary>
            /// The buffer receives a TOKEN_ORIGIN value. 
            /// </summary>
            TokenOrigin,

            /// <summary>
            /// The buffer receives a TOKEN_ELEVATION_TYPE value that specifies the elevation level of the token. 
            /// </summary>
            TokenElevationType,

            /// <summary>
            /// The buffer receives a TOKEN_LINKED_TOKEN structure that contains a handle to another token that is linked to this token.
            /// </summary>
            TokenLinkedToken,

            /// <summary>
            /// The buffer receives a TOKEN_ELEVATION structure that specifies whether the token is elevated.
            /// </summary>
            TokenElevation,

            /// <summary>
            /// The buffer receives a DWORD value that is nonzero if the token has ever been filtered.
            /// </summary>
            TokenHasRestrictions,

            /// <summary>
            /// The buffer receives a TOKEN_ACCESS_INFORMATION structure that specifies security information contained in the token.
            /// </summary>
            TokenAccessInformation,

            /// <summary>
            /// The buffer receives a DWORD value that is nonzero if virtualization is allowed for the token.
            /// </summary>
            TokenVirtualizationAllowed,

            /// <summary>
            /// The buffer receives a DWORD value that is nonzero if virtualization is enabled for the token. 
            /// </summary>
            TokenVirtualizationEnabled,

            /// <summary>
            /// The buffer receives a TOKEN_MANDATORY_LABEL structure that specifies the token's integrity level. 
            /// </summary>
            TokenIntegrityLevel,

            /// <summary>
            /// The buffer receives a DWORD value that is nonzero if the token has the UIAccess flag set. 
            /// </summary>
            TokenUIAccess,

            /// <summary>
            /// The buffer receives a TOKEN_MANDATORY_POLICY structure that specifies the token's mandatory integrity policy.
            /// </summary>
            TokenMandatoryPolicy,

            /// <summary>
            /// The buffer receives the token's logon security identifier (SID). 
            /// </summary>
            TokenLogonSid,

            /// <summary>
            /// The maximum value for this enumeration
            /// </summary>
            MaxTokenInfoClass
        }

        /// <summary>
        /// Native imports and constants used by CreateLowProcess to start a program with another
        /// process's token.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess")]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId", SetLastError = true)]
        private static extern UInt32 GetWindowThreadProcessId(IntPtr hWnd, ref UInt32 lpdwProcessId);

        [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow([MarshalAs(UnmanagedType.LPTStr)] string lpClassName, [MarshalAs(UnmanagedType.LPTStr)] string lpWindowName);

        [DllImport("kernel32.dll", EntryPoint = "OpenProcess")]
        public static extern IntPtr OpenProcess(UInt32 dwDesiredAccess, int bInheritHandle, UInt32 dwProcessId);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        public static extern int CloseHandle(IntPtr hObject);

        /// <summary>
        /// Token access rights; TOKEN_READ combines the standard read right with TOKEN_QUERY.
        /// </summary>
        public const UInt32 STANDARD_RIGHTS_REQUIRED = 0x000F0000;
        public const UInt32 STANDARD_RIGHTS_READ = 0x00020000;
        public const UInt32 TOKEN_ASSIGN_PRIMARY = 0x00000001;
        public const UInt32 TOKEN_DUPLICATE = 0x00000002;
        public const UInt32 TOKEN_IMPERSONATE = 0x00000004;
        public const UInt32 TOKEN_QUERY = 0x00000008;
        public const UInt32 TOKEN_QUERY_SOURCE = 0x00000010;
        public const UInt32 TOKEN_ADJUST_PRIVILEGES = 0x00000020;
        public const UInt32 TOKEN_ADJUST_GROUPS = 0x00000040;
        public const UInt32 TOKEN_ADJUST_DEFAULT = 0x00000080;
        public const UInt32 TOKEN_ADJUST_SESSIONID = 0x00000100;
        public const UInt32 TOKEN_READ = ((STANDARD_RIGHTS_READ | TOKEN_QUERY));
        public const UInt32 TOKEN_ALL_ACCESS = 0x000F01FF;

        /// <summary>
        /// Duplicates an existing token into a new one with the requested access, impersonation
        /// level and token type.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "DuplicateTokenEx")]
        public static extern Boolean DuplicateTokenEx(IntPtr hExistingToken, UInt32 dwDesiredAccess, ref SECURITY_ATTRIBUTES lpTokenAttributes, Int32 ImpersonationLevel, Int32 TokenType, ref IntPtr phNewToken);

        /// <summary>
        /// Passed to DuplicateTokenEx. Length must hold the marshaled struct size, which
        /// CreateLowProcess sets with Marshal.SizeOf.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SECURITY_ATTRIBUTES
        {
            public Int32 Length;
            public IntPtr lpSecurityDescriptor;
            public Boolean bInheritHandle;
        }

        [DllImport("advapi32.dll", EntryPoint = "AllocateAndInitializeSid")]
        private static extern bool AllocateAndInitializeSid(ref SidIdentifierAuthority pIdentifierAuthority, byte nSubAuthorityCount, int dwSubAuthority0, int dwSubAuthority1, int dwSubAuthority2, int dwSubAuthority3, int dwSubAuthority4, int dwSubAuthority5, int dwSubAuthority6, int dwSubAuthority7, ref IntPtr pSid);

        [DllImport("advapi32", EntryPoint = "OpenProcessToken", SetLastError = true), SuppressUnmanagedCodeSecurityAttribute]
        extern static int OpenProcessToken(IntPtr ProcessHandle, UInt32 DesiredAccess, ref IntPtr TokenHandle);

        /// <summary>
        /// Starts a program under the given primary token. Unicode marshaling matches the W entry
        /// point.
        /// </summary>
        [DllImport("advapi32", EntryPoint = "CreateProcessWithTokenW", SetLastError = true, CharSet = CharSet.Unicode)]
        public extern static bool CreateProcessWithTokenW(
            IntPtr hToken,
            int dwLogonFlags,
            StringBuilder lpApplicationName,
            string lpCommandLine,
            int dwCreationFlags,
            IntPtr lpEnvironment,
            string lpCurrentDirectory,
            [In] ref STARTUPINFO lpStartupInfo,
            ref PROCESS_INFORMATION lpProcessInformation
        );

        [StructLayout(LayoutKind.Sequential)]
        public struct STARTUPINFO
        {
            private int cb;
            private IntPtr lpReserved;
            private IntPtr lpDesktop;
            private IntPtr lpTitle;
            private int dwX;
            private int dwY;
            private int dwXSize;
            private int dwYSize;
            private int dwXCountChars;
            private int dwYCountChars;
            private int dwFillAttribute;
            private int dwFlags;
            private int wShowWindow;
            private int cbReserved2;
            private IntPtr lpReserved2;
            private IntPtr hStdInput;
            private IntPtr hStdOutput;
            private IntPtr hStdError;

        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PROCESS_INFORMATION
        {
            private IntPtr hProcess;
            private IntPtr hThread;
            private int dwProcessId;
            private int dwThreadId;

        }

        [DllImport("advapi32.dll", EntryPoint = "SetTokenInformation", SetLastError = true)]
        private static extern bool SetTokenInformation(IntPtr TokenHandle, TOKEN_INFORMATION_CLASS TokenInformationClass, ref UInt32 TokenInformation, UInt32 TokenInformationLength);

        /// <summary>
        /// Six-byte identifier authority, marshaled by value as a fixed array for
        /// AllocateAndInitializeSid.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SidIdentifierAuthority
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6, ArraySubType = UnmanagedType.I1)]
            public Byte[] Value;
        }

        [DllImport("kernel32.dll", EntryPoint = "WTSGetActiveConsoleSessionId")]
        public static extern UInt32 WTSGetActiveConsoleSessionId();

        [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
        private static extern IntPtr LocalFree(IntPtr hMem);

        [DllImport("advapi32.dll", EntryPoint = "GetLengthSid")]
        private static extern int GetLengthSid(IntPtr pSID);

        /// <summary>
        /// Starts strModuleName with a duplicate of the token of the process that owns the
        /// "Progman" window, or of this process when no such window exists. Returns whether
        /// CreateProcessWithTokenW succeeded, and false when a handle, the token or the duplicate
        /// cannot be obtained.
        /// </summary>
        private static bool CreateLowProcess(UpdateAgentMainWindow pThis, string strModuleName)
        {
            pThis._log.WriteLog("CreateLowProcess(+)");

            bool bCreated = false;

            IntPtr hToken = IntPtr.Zero;			// Access token of the explorer.exe process
            IntPtr hNewToken = IntPtr.Zero;			// Duplicated access token of the explorer.exe process
            PROCESS_INFORMATION pi = new PROCESS_INFORMATION();
            STARTUPINFO si = new STARTUPINFO();
            SidIdentifierAuthority SIDAuthLabel = new SidIdentifierAuthority() { Value = new byte[] { 0, 0, 0, 0, 0, 16 } };
            IntPtr pLowIntegritySid = IntPtr.Zero;

            // Read here but only reaches SetTokenInformation inside the block below.
            UInt32 dwSessionId = WTSGetActiveConsoleSessionId();

            // The module path is passed as the application name and the command line is null, so
            // the program starts with no arguments.
            StringBuilder strCommand = new StringBuilder();
            strCommand.Append(strModuleName);
            // The Local Security Authority (LSA) authenticates interactive users, 
            // and creates access tokens. An access token is an object that describes the 
            // security context of a process or thread. The information in a token includes the 
            // identity and privileges of the user account associated with the process or thread.
            // When a user logs on, the LSA compares the logon information with the information 
            // in an authentication database. If the logon is successful, the LSA collects user 
            // information from the authentication database and passes it to the Security 
            // Reference Monitor. The Security Reference Monitor creates an access token.
            // Afterward, when the user launches applications, a copy of the access token 
            // is attached to each process.

            IntPtr hWnd = FindWindow("Progman", null);
            IntPtr hProcessClone = IntPtr.Zero;
            // With a window found, its owning process is opened with query rights only. That is
            // enough for OpenProcessToken below.
            if (hWnd != IntPtr.Zero)
            {
                const int PROCESS_QUERY_INFORMATION = 0x00000400;
                UInt32 ui32Id = 0;
                GetWindowThreadProcessId(hWnd, ref ui32Id);
                hProcessClone = OpenProcess((UInt32)PROCESS_QUERY_INFORMATION, 0, ui32Id);
            }
            else
            {
                // Fallback: the updater's own process supplies the token.
                hProcessClone = GetCurrentProcess();
            }

            // OpenProcess returns zero on failure, for example when access is denied; the caller
            // then uses a normal start.
            if (hProcessClone == IntPtr.Zero)
                return false;


            // Duplicate access on the source token is all DuplicateTokenEx needs. A zero return
            // means failure and the process handle is released.
            if (0 == OpenProcessToken(hProcessClone, TOKEN_DUPLICATE, ref hToken))
            {
                CloseHandle(hProcessClone);
                return false;
            }

            // Non-inheritable attributes for the duplicated token. Length must be filled before
            // the call.
            SECURITY_ATTRIBUTES SA = new SECURITY_ATTRIBUTES();
            SA.bInheritHandle = false;
            SA.Length = Marshal.SizeOf(SA);
            SA.lpSecurityDescriptor = (IntPtr)0;

            //Copies an access token from an existing process.
            if (!DuplicateTokenEx(hToken, TOKEN_ALL_ACCESS, ref SA, 0x2, 1 /* Primary Token */, ref hNewToken))
            {
                CloseHandle(hProcessClone);
                CloseHandle(hToken);
                return false;
            }

            if (hProcessClone == IntPtr.Zero)
            {
                if (!AllocateAndInitializeSid(ref SIDAuthLabel, 1,
                    2000,
                    0, 0, 0, 0, 0, 0, 0, ref pLowIntegritySid))
                {
                    CloseHandle(hNewToken);
                    CloseHandle(hToken);
                    CloseHandle(hProcessClone);
                    return false;
                }

                if (!SetTokenInformation(hNewToken, TOKEN_INFORMATION_CLASS.TokenIntegrityLevel, ref dwSessionId,
                    (UInt32)(IntPtr.Size + GetLengthSid(pLowIntegritySid))))
                {
                    CloseHandle(hNewToken);
                    CloseHandle(hToken);
                    CloseHandle(hProcessClone);
                }
            }

            // Create the low integrity process
            bCreated = CreateProcessWithTokenW(hNewToken, 0, strCommand, null, 0, IntPtr.Zero, null, ref si, ref pi);
            if (hWnd == IntPtr.Zero)
                LocalFree(pLowIntegritySid);

            // Releases both tokens and the process handle once the new process has been requested,
            // whatever the outcome.
            CloseHandle(hNewToken);
            CloseHandle(hToken);
            CloseHandle(hProcessClone);

            return bCreated;
        }

        #endregion Create Low Process


        /// <summary>
        /// Relaunches the installed main program from the install root. For example, "C:\App\"
        /// becomes "C:\App" plus the executable name. The token-based start is tried first on major
        /// version 6 and above.
        /// </summary>
        void ExcuteMainstage()
        {
            string strFilepath = "";
            strFilepath = (_InstallDirRoot).TrimEnd('\\') + @"\Kies.exe";

            // Major version 6 and above takes the token path. Older systems go straight to a shell
            // start and hide the window.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                // Vista or Later : execute medium process
                try
                {
                    _log.WriteLog("CreateLowProcess(+) : " + strFilepath);
                    bool bRet;
                    bRet = CreateLowProcess(this, strFilepath);
                    _log.WriteLog("CreateLowProcess(-) : " + bRet);

                    // The shell-start fallback runs only when the token-based start fails. Only on
                    // that path is the window hidden here. Exceptions from either attempt are
                    // logged with their stack trace.
                    if (!bRet)
                    {
                        _log.WriteLog("Execute File : " + strFilepath);
                        Process process = new Process();
                        process.StartInfo.FileName = strFilepath;
                        process.StartInfo.UseShellExecute = true;
                        process.Start();
                        this.Visibility = Visibility.Hidden;
                    }
                }
                catch (Exception e)
                {
                    _log.WriteLog(e.StackTrace);
                }
            }
            else
            {
                _log.WriteLog("Execute File : " + strFilepath);
                Process process = new Process();
                process.StartInfo.FileName = strFilepath;
                process.StartInfo.UseShellExecute = true;
                process.Start();
                this.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Relaunches the tray agent from the install root, with the same two-step start as
        /// ExcuteMainstage.
        /// </summary>
        void ExcuteTrayAgent()
        {
            string strFilepath = "";
            strFilepath = (_InstallDirRoot).TrimEnd('\\') + @"\KiesTrayAgent.exe";

            if (Environment.OSVersion.Version.Major >= 6)
            {
                try
                {
                    _log.WriteLog("CreateLowProcess(+) : " + strFilepath);
                    bool bRet;
                    bRet = CreateLowProcess(this, strFilepath);
                    _log.WriteLog("CreateLowProcess(-) : " + bRet);

                    if (!bRet)
                    {
                        _log.WriteLog("Execute File : " + strFilepath);
                        Process process = new Process();
                        process.StartInfo.FileName = strFilepath;
                        process.StartInfo.UseShellExecute = true;
                        process.Start();
                        this.Visibility = Visibility.Hidden;
                    }
                }
                catch (Exception e)
                {
                    _log.WriteLog(e.StackTrace);
                }
            }
            else
            {
                _log.WriteLog("Execute File : " + strFilepath);
                Process process = new Process();
                process.StartInfo.FileName = strFilepath;
                process.StartInfo.UseShellExecute = true;
                process.Start();
                this.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Called alongside the other relaunch methods, but its body is empty, so the calls have no
        /// effect.
        /// </summary>
        void ExcuteKiesAirMessage()
        {
        }

        /// <summary>
        /// Fires once: it stops the timer, aborts and joins a still-running worker, then closes the
        /// window. Any exception is logged and leaves the window open.
        /// </summary>
        void timer_Tick2(object sender, EventArgs e)
        {
            _timer.Stop();

            try
            {
                // IsAlive is read only when _realProcess exists. Otherwise the window closes
                // straight away.
                if (_realProcess != null && _realProcessThread.IsAlive == true)
                {
                    _realProcessThread.Abort();
                    _realProcessThread.Join();
                }
                this.Close();
            }

            catch (Exception e2)
            {
                _log.WriteLog(e2.Message);
            }
        }

        /// <summary>
        /// Called on the worker thread. The counter is bumped here, before the UI post, so
        /// InstallRun shows the updated count.
        /// </summary>
        void InstallRunEvent(string fileName, bool isMarquee)
        {
            // The file whose name contains this driver package marker is shown in the log but not
            // counted toward the installed-file total.
            if (!fileName.Contains("QUAVILOR_USB_Driver_for_Mobile_Phones"))
                this._installCurrentCount += 1;

            DispatcherDelegateEx2 handler = new DispatcherDelegateEx2(InstallRun);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, fileName, isMarquee);
        }

        /// <summary>
        /// Moves the bar through the install half of the range. With a total of 10 and 4 done:
        /// Value 14 of Maximum 20 gives 70 percent.
        /// </summary>
        void InstallRun(string fileName, bool isMarquee)
        {
            // The offset by the total matches InstallStart, which sets Value to total and Maximum
            // to total × 2.
            ui_progress_download.Value = _installTotalCount + _installCurrentCount;
            ui_tbkPercentage.Text = Convert.ToUInt32(ui_progress_download.Value / ui_progress_download.Maximum * 100).ToString();
            ui_tbkProcessingCount.Text = _installCurrentCount.ToString();
            ui_tbkAllCount.Text = _installTotalCount.ToString();

            ui_tbkFileName.Text = fileName;
            ui_tbxUpdateResult.AppendText(Environment.NewLine + Properties.Resources.MUA_Install + " : " + fileName);
            ui_tbxUpdateResult.ScrollToEnd();

            // Marquee steps hide the bar instead of showing a count that does not move.
            if (isMarquee)
                ui_progress_download.Visibility = Visibility.Hidden;
            else
                ui_progress_download.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same progress math as InstallRun, without the file name or log line.
        /// </summary>
        void InstallCopy()
        {
            ui_progress_download.Value = _installTotalCount + _installCurrentCount;
            ui_tbkPercentage.Text = Convert.ToUInt32(ui_progress_download.Value / ui_progress_download.Maximum * 100).ToString();
            ui_tbkProcessingCount.Text = _installCurrentCount.ToString();
            ui_tbkAllCount.Text = _installTotalCount.ToString();
        }

        /// <summary>
        /// Each extracted cabinet file counts one step. There is no name exclusion here, unlike
        /// InstallRunEvent.
        /// </summary>
        void CabinetExtractEvent(string fileName)
        {
            // Incremented on the worker thread before the post, so CabinetExtract reads the
            // updated value.
            _installCurrentCount++;

            DispatcherDelegateEx handler = new DispatcherDelegateEx(CabinetExtract);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, fileName);
        }

        void CabinetExtract(string fileName)
        {
            ui_progress_download.Value = _installTotalCount + _installCurrentCount;
            ui_tbkPercentage.Text = Convert.ToUInt32(ui_progress_download.Value / ui_progress_download.Maximum * 100).ToString();
            ui_tbkProcessingCount.Text = _installCurrentCount.ToString();
            ui_tbkAllCount.Text = _installTotalCount.ToString();
            ui_tbkFileName.Text = fileName;
            ui_tbxUpdateResult.AppendText(Environment.NewLine + Properties.Resources.MUA_Extract + " : " + fileName);
            ui_tbxUpdateResult.ScrollToEnd();
        }

        /// <summary>
        /// The total is stored and the count reset on the worker thread before InstallStart is
        /// posted.
        /// </summary>
        void InstallStartEvent(double installTotalCount)
        {
            _installTotalCount = installTotalCount;
            _installCurrentCount = 0;
            DispatcherDelegate handler = new DispatcherDelegate(InstallStart);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler);
        }

        /// <summary>
        /// Disables cancel for the install phase and rescales the bar. From here on, progress runs
        /// from total to total × 2.
        /// </summary>
        void InstallStart()
        {
            ui_btn_cancel.IsEnabled = false;

            // A zero Maximum means no download size was announced. Counts are then forced to 1 of
            // 1 and the bar range is left at 0 until InstallComplete handles it.
            if (ui_progress_download.Maximum == 0)
            {
                _installCurrentCount = 1;
                _installTotalCount = 1;
            }
            else
            {
                ui_tbkPercentage.Text = Convert.ToUInt32(ui_progress_download.Value / ui_progress_download.Maximum * 100).ToString();
                ui_tbkState.Text = String.Format(Properties.Resources.MUA_UnZip);
                // The percentage above is computed before the range changes, so it reflects the
                // download phase's final value.
                ui_progress_download.Maximum = _installTotalCount * 2;
                ui_progress_download.Value = _installTotalCount;
            }

            ui_tbkProcessingCount.Text = _installCurrentCount.ToString();
            ui_tbkAllCount.Text = _installTotalCount.ToString();

            ui_tbxUpdateResult.AppendText(Environment.NewLine + String.Format(Properties.Resources.MUA_UnZip));
            ui_tbxUpdateResult.ScrollToEnd();

        }

        /// <summary>
        /// Called on the worker thread per chunk. downSize is added to the running total before
        /// FileDownload is posted.
        /// </summary>
        void FileDownloadEvent(double downSize, string fileName)
        {
            _downloadCurrentSize += downSize;
            DispatcherDelegateEx handler = new DispatcherDelegateEx(FileDownload);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, fileName);
        }

        /// <summary>
        /// Posts the file-check progress to the UI thread without touching shared counters.
        /// </summary>
        void FileCheckEvent(string fileName, int count, int totalCount)
        {
            DispatcherDelegateEx3 handler = new DispatcherDelegateEx3(FileCheck);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, fileName, count, totalCount);
        }

        /// <summary>
        /// Shows bytes received against the doubled download range, so a complete download reads 50
        /// percent. For example, 1024 of 2048 bytes gives 1024 / 4096, or 25 percent.
        /// </summary>
        void FileDownload(string fileName)
        {
            ui_progress_download.Value = _downloadCurrentSize;
            ui_tbkPercentage.Text = Convert.ToUInt32(ui_progress_download.Value / ui_progress_download.Maximum * 100).ToString();
            // Counts are shown in whole KB by truncation. For example, 1536 bytes shows 1.
            ui_tbkProcessingCount.Text = ((uint)(_downloadCurrentSize / 1024)).ToString();
            ui_tbkAllCount.Text = ((uint)(_downloadTotalSize / 1024)).ToString() + " KB";

            // The log gets one line per file, not one per chunk. old_fileName remembers the last
            // file reported.
            if (old_fileName != fileName)
            {
                ui_tbxUpdateResult.AppendText(Environment.NewLine + String.Format(Properties.Resources.MUA_Download) + " : " + fileName);
                ui_tbxUpdateResult.ScrollToEnd();
                ui_tbkFileName.Text = fileName;
                old_fileName = fileName;
            }
        }

        /// <summary>
        /// Shows the check counters and reads the version straight from the registry each time,
        /// since the worker passes no version here.
        /// </summary>
        void FileCheck(string fileName, int count, int totalCount)
        {
            ui_tbkProcessingCount.Text = count.ToString();
            ui_tbkAllCount.Text = totalCount.ToString();
            ui_tbkVersion.Text = "Version : " + (string)Registry.GetValue(_regRoot, "UpdateVersion", "");
            ui_tbkDate.Text = DateTime.Today.ToString("yyyy-MM-dd");
            ui_tbxUpdateResult.AppendText(Environment.NewLine + String.Format(Properties.Resources.MUA_CheckFile) + " : " + fileName);
            ui_tbxUpdateResult.ScrollToEnd();
        }


        /// <summary>
        /// Stores the announced size and resets the received bytes on the worker thread before
        /// posting DownloadStart.
        /// </summary>
        public void DownloadStartEvent(double downTotalSize, string version)
        {
            _downloadTotalSize = downTotalSize;
            _downloadCurrentSize = 0;

            DispatcherDelegateEx handler = new DispatcherDelegateEx(DownloadStart);
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, version);
        }

        /// <summary>
        /// Starts the download display. With a zero size it shows fixed 100, 1 and 1 KB values
        /// instead of dividing by a zero range.
        /// </summary>
        void DownloadStart(string version)
        {
            ui_tbkVersion.Text = "Version : " + version;
            ui_tbkState.Text = string.Format(Properties.Resources.MUA_FileDownLoading);
            // Doubling leaves the second half of the bar for the install phase that follows.
            ui_progress_download.Maximum = _downloadTotalSize * 2;

            if (ui_progress_download.Maximum == 0)
            {
                ui_tbkPercentage.Text = "100";
                ui_tbkProcessingCount.Text = "1";
                ui_tbkAllCount.Text = "1 KB";
            }
            else
            {
                ui_tbkPercentage.Text = Convert.ToUInt32(ui_progress_download.Value / ui_progress_download.Maximum * 100).ToString();
                ui_tbkProcessingCount.Text = ((uint)(_downloadCurrentSize / 1024)).ToString();
                ui_tbkAllCount.Text = ((uint)(_downloadTotalSize / 1024)).ToString() + " KB";
            }

            ui_tbxUpdateResult.AppendText(Environment.NewLine + String.Format(Properties.Resources.MUA_FileDownLoading));
            ui_tbxUpdateResult.ScrollToEnd();
        }


        /// <summary>
        /// Cancel pauses the worker while the user decides, then either stops it and closes or lets
        /// it continue.
        /// </summary>
        private void ui_btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            if (IsKiesUpdate)
            {
                Close();
                return;
            }

            // No worker thread means the update never started, for example because InstallPath was
            // missing. Closing needs no cleanup then.
            if (_realProcessThread == null)
            {
                Close();
                return;
            }

            // The worker is paused before the question so it makes no progress while the dialog is
            // open. Both branches below resume it.
            _realProcessThread.Suspend();

            PopupDlg popupDlg = new PopupDlg(Properties.Resources.MUA_UpdateCancelQ, Properties.Resources.MUA_Ok, Properties.Resources.MUA_Cancel);
            popupDlg.Owner = this;
            bool? dialogResult = new Nullable<bool>();

            dialogResult = popupDlg.ShowDialog();

            // On OK the stop flag is set before Resume so the worker ends its run. Then the apps
            // are relaunched and the close timer starts.
            if (true == dialogResult)
            {
                try
                {
                    if (_realProcessThread.IsAlive == true)
                    {
                        _realProcess.IsThreadStop = true;
                        _realProcessThread.Resume();
                        _log.WriteLog("User cancel : true");
                    }
                }

                catch (Exception e2)
                {
                    _log.WriteLog(e2.Message);
                }

                ui_tbkState.Text = Properties.Resources.MUA_UpdateCanceled;

                ExcuteTrayAgent();
                ExcuteMainstage();

                _timer = new DispatcherTimer();
                _timer.Interval = new TimeSpan(500);
                _timer.Tick += new EventHandler(timer_Tick2);
                _timer.Start();
            }
            else
            {
                // Any answer other than OK lets the worker continue where it was paused.
                _realProcessThread.Resume();
                _log.WriteLog("User cancel : false");
            }
        }

        /// <summary>
        /// Relaunches the tray agent and main program and closes the window through the one-shot
        /// timer.
        /// </summary>
        void ui_btn_Launch_Click(object sender, RoutedEventArgs e)
        {
            ExcuteTrayAgent();
            ExcuteMainstage();

            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(500);
            _timer.Tick += new EventHandler(timer_Tick2);
            _timer.Start();
        }
#endregion
        /// <summary>
        /// Lets the user drag the borderless window by pressing anywhere on it.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch (InvalidOperationException)
            {
                // Note that there is still a problem: if you *hold* your mouse button down, 
                // when the window loses it's parent, it'll still throw this exception.
                // It can be countered by simply releasing the mouse up event.
            }
        }
    }
}
