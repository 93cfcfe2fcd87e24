/*
 * Drives the updater window: it reads the language and the agreed license version from the current
 * user's registry key and, unless in silent mode, checks the update list one folder above the
 * updater for a newer license, downloading and extracting it when there is one. The static setters
 * store the command-line mode and pass the silent and plugin arguments on to LiveUpdateProcess.
 * They must run before the view model is built, because the constructor reads both the silent flag
 * and the update URL. InitVm starts the update at once, or waits until agreement to the license is
 * set. StartUpdate wires the process's events to the bound State, FileName and Progress properties
 * and runs the work on a background thread. Popups go to the UI thread through Ask, and the
 * completion event records the result and shuts the application down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Xml;
using CabLib;
using Kies.MainUpdate.Util;
using Kies.Updater.Properties;
using Kies.Updater.Util;
using Microsoft.Win32;

namespace Kies.Updater.ViewModel
{
    /// <summary>
    /// What the command line asks the updater to do.
    /// </summary>
    public enum LiveUpdateMode
    {
        LIVEUPDATE = 0,
        PLUGINHOSTUPDATE,
        EACHPLUGINUPDATE,
        SILENTUPDATE,
    }

    /// <summary>
    /// View model of the update window: shows the license when the update list brings a newer one,
    /// then runs the live update (LiveUpdateProcess) on a worker thread and reports its progress.
    /// </summary>
    public class UpdateAgentVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds Language, EULA_Ver, UpdateURL, UpdateMode, LocalVer and BinaryDate.
        /// Registry.GetValue returns null when the key itself is absent and the given default only
        /// when the key exists without the value, which is why most reads below also fall back with
        /// ?? or compare against a literal.
        /// </summary>
        private const string REG_ROOT = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0";

        /// <summary>
        /// These are static, so they are shared by every instance and are set before any view model
        /// exists.
        /// </summary>
        private static LiveUpdateMode _liveUpdateMode = LiveUpdateMode.LIVEUPDATE;
        /// <summary>
        /// This flag is read twice: in the constructor, to skip the license check, and on the
        /// worker thread, to skip the main update. Setting it after construction cannot undo a
        /// license check already made.
        /// </summary>
        private static bool _isSilentUpdateMode = false;
        private static string _updateURL = string.Empty;

        /// <summary>
        /// This is the folder of the running updater assembly. Its parent holds the update list,
        /// the Download folder and the update temp folder.
        /// </summary>
        private readonly string _runUpdaterPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        private readonly string _language;
        private LiveUpdateProcess _process;
        private MyLog _log = new MyLog();

        public event PropertyChangedEventHandler PropertyChanged;

        public static void SetLiveUpateMode(LiveUpdateMode mode)
        {
            _liveUpdateMode = mode;
        }

        // The arguments go on to the update process as they come.
        public static void SetSilentUpdateData(bool isSilentUpdateMode, string silentUpdatePath, string silentUpdateVersion)
        {
            // The flag is also kept here because this class consults it itself, beyond handing it
            // to LiveUpdateProcess.
            _isSilentUpdateMode = isSilentUpdateMode;
            LiveUpdateProcess.SetSilentUpdateData(isSilentUpdateMode, silentUpdatePath, silentUpdateVersion);
        }

        public static void SetPluginHostArgument(string updateStatus, string updateURL, string updateSDKVersion,
                                                 string localVersion, string serverURL, bool updateWithParameter)
        {
            // This becomes the base URL for license downloads. An empty value makes FetchNewerEULA
            // use the registry UpdateURL instead.
            _updateURL = updateURL;
            LiveUpdateProcess.SetPluginArgument(updateStatus, updateURL, updateSDKVersion, localVersion, serverURL, updateWithParameter);
        }

        public static void SetPluginFileInfo(FileInfo_S fileInfo)
        {
            // The single file is handed over as a one-item list.
            LiveUpdateProcess.SetList(new List<FileInfo_S> { fileInfo }, true);
        }

        public static void SetPluginArgument(string updateURL, string localVersion, string serverURL, bool updateWithParameter)
        {
            // This is the host call with an empty update status and an empty SDK version.
            SetPluginHostArgument("", updateURL, "", localVersion, serverURL, updateWithParameter);
        }

        public UpdateAgentVM()
        {
            // The value is taken as a culture name. A missing key or a non-string value gives
            // en-US.
            _language = Registry.GetValue(REG_ROOT, "Language", "en-US") as string ?? "en-US";
            try
            {
                // An unknown culture name throws ArgumentException (CultureNotFoundException
                // derives from it), so the resources fall back to en-US. _language keeps the
                // original name, so the license lookup makes its own fallback.
                Resources.Culture = new System.Globalization.CultureInfo(_language);
            }
            catch (ArgumentException)
            {
                Resources.Culture = new System.Globalization.CultureInfo("en-US");
            }
            // Silent mode never shows a license. Otherwise FetchNewerEULA runs synchronously, so
            // the constructor waits on any license download.
            IsExistEULA = !_isSilentUpdateMode && FetchNewerEULA();
        }

        /// <summary>
        /// This is true only when a newer license version was found and its EULA.txt was read.
        /// InitVm branches on it.
        /// </summary>
        public bool IsExistEULA { get; private set; }

        /// <summary>
        /// Stays null unless FetchNewerEULA read the text.
        /// </summary>
        public string EulaText { get; private set; }

        private bool _isEulaAgreed;
        public bool IsEulaAgreed
        {
            get { return _isEulaAgreed; }
            set
            {
                // PropertyChanged is raised even when the value is unchanged. The handler in
                // InitVm guards with IsUpdating, so a repeated true does not start a second
                // update.
                _isEulaAgreed = value;
                OnPropertyChanged("IsEulaAgreed");
            }
        }

        private bool _isUpdating;
        public bool IsUpdating
        {
            get { return _isUpdating; }
            private set { _isUpdating = value; OnPropertyChanged("IsUpdating"); }
        }

        private string _state = string.Empty;
        public string State
        {
            get { return _state; }
            private set { _state = value; OnPropertyChanged("State"); }
        }

        private string _fileName = string.Empty;
        public string FileName
        {
            get { return _fileName; }
            private set { _fileName = value; OnPropertyChanged("FileName"); }
        }

        private double _progress;
        public double Progress
        {
            get { return _progress; }
            private set { _progress = value; OnPropertyChanged("Progress"); }
        }

        /// <summary>
        /// Starts at 1 rather than 0; the download and install handlers also clamp their maxima to
        /// at least 1.
        /// </summary>
        private double _progressMaximum = 1;
        public double ProgressMaximum
        {
            get { return _progressMaximum; }
            private set { _progressMaximum = value; OnPropertyChanged("ProgressMaximum"); }
        }

        /// <summary>
        /// Starts the update at once, or once the user has agreed to a new license.
        /// </summary>
        public void InitVm()
        {
            if (!IsExistEULA)
            {
                StartUpdate();
                return;
            }
            // The handler stays attached for the view model's lifetime. The license version is
            // written only after agreement, so a license that is never agreed to is offered again
            // on the next run.
            PropertyChanged += delegate(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "IsEulaAgreed" && IsEulaAgreed && !IsUpdating)
                {
                    Registry.SetValue(REG_ROOT, "EULA_Ver", _eulaVersion);
                    StartUpdate();
                }
            };
        }

        public void Cancel()
        {
            // IsThreadStop only asks the worker to stop, and Shutdown follows without waiting.
            // Because the worker is a background thread, it does not keep the process alive.
            if (_process != null)
                _process.IsThreadStop = true;
            Application.Current.Shutdown();
        }

        /// <summary>
        /// This holds the EULAVERSION text from the update list. It stays empty until
        /// FetchNewerEULA reads it.
        /// </summary>
        private string _eulaVersion = string.Empty;

        /// <summary>
        /// The update list names a license version; a newer one than the user agreed to is fetched
        /// from its EULA group (cabinets holding EULA.txt) into the language folder.
        /// </summary>
        private bool FetchNewerEULA()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, the XML document fetches no external DTDs or entities.
                doc.XmlResolver = null;
                doc.Load(Path.Combine(Path.GetDirectoryName(_runUpdaterPath), "MS_Update_Main.xml"));
                XmlNode versionNode = doc.SelectSingleNode("/MS_UPDATE/HEAD/EULAVERSION");
                if (versionNode == null)
                    return false;
                _eulaVersion = versionNode.InnerText;
                string agreedVersion = Registry.GetValue(REG_ROOT, "EULA_Ver", "0.0.0.0") as string ?? "0.0.0.0";
                if (new Version(agreedVersion) >= new Version(_eulaVersion))
                    return false;

                string baseUrl = string.IsNullOrEmpty(_updateURL) ? Registry.GetValue(REG_ROOT, "UpdateURL", "") as string : _updateURL;
                string language = _language;
                // The group name is "/EULA\" plus the culture, for example /EULA\en-US; the
                // backslash is doubled only in the C# literal. When there is no group for the
                // user's language, the en-US group is used.
                XmlNode group = doc.SelectSingleNode("/MS_UPDATE/BODY/GROUP[@NAME='/EULA\\" + language + "']");
                if (group == null)
                {
                    language = "en-US";
                    group = doc.SelectSingleNode("/MS_UPDATE/BODY/GROUP[@NAME='/EULA\\en-US']");
                }
                // Cabinets are extracted into a folder beside the updater that is named after the
                // culture actually chosen.
                string eulaFolder = Path.Combine(_runUpdaterPath, language);
                // When neither group exists, nothing is downloaded, but a EULA.txt already in the
                // folder is still read. If that file is missing too, ReadAllText throws and the
                // method returns false.
                if (group != null)
                {
                    HttpClient http = new HttpClient();
                    http.Progress += delegate(long current, long total) { };
                    http.Complete += delegate(bool result) { };
                    // Only ITEM elements with a NAME are taken. GetFileName strips any folder part
                    // from the name, so every cabinet lands directly in the Download folder.
                    foreach (XmlNode item in group.SelectNodes("ITEM[@NAME]"))
                    {
                        string name = Path.GetFileName(item.Attributes["NAME"].Value);
                        string downloadPath = Path.Combine(Path.Combine(Path.GetDirectoryName(_runUpdaterPath), "Download"), name);
                        Directory.CreateDirectory(Path.GetDirectoryName(downloadPath));
                        XmlNode pathNode = item.SelectSingleNode("PATH");
                        // Backslashes become slashes and outer slashes are trimmed. For example,
                        // PATH "\EULA\en-US\" with NAME a.cab gives baseUrl + "/EULA/en-US/a.cab";
                        // an item with no PATH gives baseUrl + "/a.cab".
                        string path = pathNode == null ? "" : pathNode.InnerText.Replace("\\", "/").Trim('/');
                        // A failed download skips extraction of that item and moves on to the
                        // next.
                        if (http.DownloadFile(baseUrl + "/" + (path.Length > 0 ? path + "/" : "") + name, downloadPath, 0))
                            new Extract().ExtractFile(downloadPath, eulaFolder);
                    }
                }
                EulaText = File.ReadAllText(Path.Combine(eulaFolder, "EULA.txt"));
                return true;
            }
            catch (Exception e)
            {
                // Any failure, whether a missing list, a bad version, a download error or a
                // missing text, is logged and reported as no license. The update then proceeds
                // without asking.
                _log.WriteLog(e.Message);
                return false;
            }
        }

        private void StartUpdate()
        {
            // IsUpdating is set first, so the agreement handler cannot start a second run.
            IsUpdating = true;
            State = Resources.MUA_DownAnalysis;

            _process = new LiveUpdateProcess();
            _process.UpdateTempFolderPath = Path.GetDirectoryName(_runUpdaterPath);
            // A registry value of "T" is kept; any other value, or none at all, becomes "A".
            _process.UpdateMode = (Registry.GetValue(REG_ROOT, "UpdateMode", "A") as string) == "T" ? "T" : "A";
            _process.fileCheckEvent += delegate(string fileName, int count, int totalCount)
            {
                State = Resources.MUA_CheckFile;
                FileName = fileName;
                ProgressMaximum = totalCount;
                Progress = count;
            };
            _process.downloadStartEvent += delegate(double totalSize, string version)
            {
                State = Resources.MUA_FileDownLoading;
                // A total size of 0 becomes a maximum of 1. Progress then grows by each downloaded
                // file's size.
                ProgressMaximum = Math.Max(totalSize, 1);
                Progress = 0;
            };
            _process.fileDownloadEvent += delegate(double size, string fileName) { FileName = fileName; Progress += size; };
            // The maximum allows two steps per item, one for each cabinetExtractEvent and one for
            // each installRunEvent; a count of 3 gives a maximum of 6.
            _process.installStartEvent += delegate(double count) { State = Resources.MUA_UnZip; ProgressMaximum = Math.Max(count, 1) * 2; Progress = 0; };
            _process.cabinetExtractEvent += delegate(string fileName) { FileName = fileName; Progress += 1; };
            _process.installRunEvent += delegate(string fileName, bool isRun) { State = Resources.MUA_Install; FileName = fileName; Progress += 1; };
            _process.fileRollBakcStartEvent += delegate(double count) { State = Resources.MUA_FileRestoring; };
            _process.fileRollBackRunEvent += delegate(string fileName) { FileName = fileName; };
            // The question is asked on the UI thread through Ask. OK marks the connection as
            // confirmed by the user, while Cancel asks the worker to stop.
            _process.internetCheckPopup += delegate
            {
                if (Ask(Resources.MUA_Network_Connect_Check, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    _process.bConnectIntetnet = (int)LiveUpdateProcess.CONNECT_INTERNET_STATUS.CONNECT_INTERNET_BY_USER;
                else
                    _process.IsThreadStop = true;
            };
            _process.fileSizeCheckPopup += delegate { Ask(string.Format(Resources.CMN_NotEnoughDiskSpace1, "", "", Resources.MUA_Title), MessageBoxButton.OK); };
            _process.killProccessCheckPopup += delegate(string processName) { Ask(string.Format(Resources.MUA_KillProcess, processName, processName), MessageBoxButton.OK); };
            _process.deleteFileCheckPopup += delegate(string fileName) { Ask(string.Format(Resources.MUA_KillProcess, fileName, fileName), MessageBoxButton.OK); };
            _process.fileCopyCheckPopup += delegate { Ask(Resources.MUA_UpdateFail, MessageBoxButton.OK); };
            _process.hotFixInstallStartEvent += delegate { State = Resources.MUA_HotFixInstall; };
            _process.silentInstallStartEvent += delegate(string version) { State = Resources.MSG_UpgradeProgress; };
            // Only COMPLETE_END stores the new version and today's date as yyyy-MM-dd. Either way,
            // shutdown is queued onto the UI dispatcher, the thread Application.Shutdown has to
            // run on.
            _process.completeEvent += delegate(uint endResult, string version, string description)
            {
                if (endResult == (uint)UPDATE_RESULT.COMPLETE_END)
                {
                    Registry.SetValue(REG_ROOT, "LocalVer", version);
                    Registry.SetValue(REG_ROOT, "BinaryDate", DateTime.Today.ToString("yyyy-MM-dd"));
                    State = Resources.MUA_UpdateComplete;
                }
                else
                {
                    State = Resources.MUA_Update_Fail;
                }
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate { Application.Current.Shutdown(); }));
            };

            // The hot fix check always runs; the main update runs only outside silent mode.
            Thread thread = new Thread(delegate()
            {
                _process.CheckHotFix();
                if (!_isSilentUpdateMode)
                    _process.KiesUpdateProcess();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Dispatcher.Invoke blocks the calling worker thread until the message box closes, so the
        /// update waits for the answer. The result is carried out through the captured local.
        /// </summary>
        private MessageBoxResult Ask(string message, MessageBoxButton buttons)
        {
            MessageBoxResult result = MessageBoxResult.None;
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                result = MessageBox.Show(message, Resources.MUA_Title, buttons);
            }));
            return result;
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
