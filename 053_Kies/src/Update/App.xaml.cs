/*
 * Parses the process command line into one of three update modes while the WPF application is
 * being constructed. It then hands the parsed values to the static LiveUpdateProcess, and the
 * update URL to the main window's EULA setting, before any window exists. Silent mode needs
 * exactly four user arguments starting with -SU. A -PU command line supplies positional values.
 * Any other command line with at least three user arguments is read as a run of plugin file
 * entries. At startup, a named mutex allows only one running instance, and only the instance that
 * acquires it opens UpdateAgentMainWindow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using Kies.MainUpdate.Util;

namespace Kies.Update
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Only the plugin-entry branch fills this list, and it is handed to
        /// LiveUpdateProcess.SetList.
        /// </summary>
        private IList<FileInfo_S> _updatePluginList = new List<FileInfo_S>();
        public IList<FileInfo_S> UpdatePluginList
        {
            get { return _updatePluginList; }
        }

        /// <summary>
        /// Becomes true only after at least one plugin entry has been parsed.
        /// </summary>
        private bool _isPluginUpdateMode = false;
        public bool IsPluginUpdateMode
        {
            get { return _isPluginUpdateMode; }
            set { _isPluginUpdateMode = value; }
        }

        private bool _isSilentUpdateMode = false;
        public bool IsSilentUpdateMode
        {
            get { return _isSilentUpdateMode; }
            set { _isSilentUpdateMode = value; }
        }

        private string _silentUpdatePath = string.Empty;
        public string SilentUpdatePath
        {
            get { return _silentUpdatePath; }
            private set { _silentUpdatePath = value; }
        }

        private string _silentUpdateVersion = string.Empty;
        public string SilentUpdateVersion
        {
            get { return _silentUpdateVersion; }
            private set { _silentUpdateVersion = value; }
        }

        private string _updateStatus = string.Empty;
        public string UpdateStatus
        {
            get { return _updateStatus; }
            private set { _updateStatus = value; }
        }
        private string _updateURL = string.Empty;
        public string UpdateURL
        {
            get { return _updateURL; }
            private set { _updateURL = value; }
        }
        private string _updateSDKVersion = string.Empty;
        public string UpdateSDKVersion
        {
            get { return _updateSDKVersion; }
            private set { _updateSDKVersion = value; }
        }
        private string _localVersion = string.Empty;
        public string LocalVersion
        {
            get { return _localVersion; }
            private set { _localVersion = value; }
        }
        private string _serverURL = string.Empty;
        public string ServerURL
        {
            get { return _serverURL; }
            private set { _serverURL = value; }
        }
        /// <summary>
        /// Set true by all three parsing branches, so it stays false only when no branch matches.
        /// </summary>
        private bool _isPluginHoseUpdateWithParamemerMode = false;
        public bool IsPluginHoseUpdateWithParamemerMode
        {
            get { return _isPluginHoseUpdateWithParamemerMode; }
            set { _isPluginHoseUpdateWithParamemerMode = value; }
        }

        public App()
        {
            MyLog log = new MyLog();
            // GetCommandLineArgs puts the executable path at index 0, so user arguments start at
            // args[1]; for example, "Update.exe -su p u v" gives a Length of 5.
            string[] args = Environment.GetCommandLineArgs();
            // ToUpper makes the switch case-insensitive; a -SU line with any other argument count
            // falls through to the later branches.
            if (args.Length == 5 && args[1].ToUpper().Equals("-SU"))
            {
                log.WriteLog("PluginHost Update with Silent Update");
                SilentUpdatePath = args[2];
                ServerURL = args[3];
                SilentUpdateVersion = args[4];
                IsSilentUpdateMode = true;
                IsPluginHoseUpdateWithParamemerMode = true;
            }
            else if (args.Length > 3)
            {

                // The -PU switch is matched at the second user argument; this branch reads up to
                // args[7], and entries past the end read as empty.
                if (args[2].ToUpper().Equals("-PU"))
                {// For PluginHost Updater with parameter
                    log.WriteLog("PluginHost Update with parameter");
                    // Because -PU is matched at args[2], args[1] is never read in this branch.
                    IsPluginHoseUpdateWithParamemerMode = true;
                    UpdateStatus = args[3];
                    UpdateURL = args.Length > 4 ? args[4] : string.Empty;
                    UpdateSDKVersion = args.Length > 5 ? args[5] : string.Empty;
                    LocalVersion = args.Length > 6 ? args[6] : string.Empty;
                    ServerURL = args.Length > 7 ? args[7] : string.Empty;

                    log.WriteLog("UpdateStatus = " + UpdateStatus);
                    log.WriteLog("UpdateURL = " + UpdateURL);
                    log.WriteLog("UpdateSDKVersion = " + UpdateSDKVersion);
                    log.WriteLog("LocalVersion = " + LocalVersion);
                    log.WriteLog("ServerURL = " + ServerURL);
                }
                else
                {// For Plugin Updater with parameter
                    log.WriteLog("Plugin Update with parameter");
                    IsPluginHoseUpdateWithParamemerMode = true;

                    // With Length 6, i=1 passes (5 > 5 is false) and reads args[1..5], then i=4
                    // stops (8 > 5), giving one entry; with Length 4 no entry is read, but the
                    // parameter-mode flag is still set.
                    for (int i = 1; i < args.Length; i += 3)
                    {
                        // Stops once a full triple and its two following entries no longer fit
                        // before the end of the array.
                        if (i + 4 > args.Length - 1)
                            break;
                        FileInfo_S fileInfo = new FileInfo_S();

                        fileInfo.fileRealName = args[i];
                        fileInfo.filePath = args[i + 1];
                        fileInfo.downloadPath = args[i + 2];
                        // These are overwritten on each pass, so after the loop LocalVersion and
                        // ServerURL hold the values from the last entry read.
                        LocalVersion = args[i + 3];
                        ServerURL = args[i + 4];

                        UpdatePluginList.Add(fileInfo);
                        IsPluginUpdateMode = true;
                        log.WriteLog("fileInfo.fileRealName" + fileInfo.fileRealName);
                        log.WriteLog("fileInfo.filePath" + fileInfo.filePath);
                        log.WriteLog("fileInfo.downloadPath" + fileInfo.downloadPath);
                        log.WriteLog("LocalVersion = " + LocalVersion);
                        log.WriteLog("ServerURL = " + ServerURL);
                        log.WriteLog("IsPluginUpdateMode" + IsPluginUpdateMode);
                    }
                }
            }

            // UpdateURL is only assigned in the -PU branch, so every other mode passes an empty
            // string here.
            UpdateAgentMainWindow.SetEulaArgument(UpdateURL);
            // Copy Data to static LiveUpdateProcess
            LiveUpdateProcess.SetList(_updatePluginList, IsPluginUpdateMode);
            // Runs in every mode; any value that no branch set arrives as false or as an empty
            // string.
            LiveUpdateProcess.SetSilentUpdateData(IsSilentUpdateMode, SilentUpdatePath,SilentUpdateVersion);
            LiveUpdateProcess.SetPluginArgument(UpdateStatus, UpdateURL,
                                                UpdateSDKVersion, LocalVersion, ServerURL, IsPluginHoseUpdateWithParamemerMode);
        }

        /// <summary>
        /// Kept in a static field so the handle stays referenced, and the single-instance lock
        /// stays held, for the life of the process.
        /// </summary>
        private static System.Threading.Mutex mutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            string mutexName = "MSUpdateAgent(9d8fab45-0c11-4995-a8bd-8736cd413370)";
            // Any exception while creating or waiting on the mutex is swallowed, and startup
            // continues without the single-instance check.
            try
            {
                mutex = new System.Threading.Mutex(false, mutexName);
                // A zero timeout tests the mutex without blocking; false means another process
                // holds it, so this instance shuts down before showing a window or calling
                // base.OnStartup.
                if (!mutex.WaitOne(0, false))
                {
                    Shutdown();
                    return;
                }
            }
            catch (Exception ex)
            {

            }

            // e.Args excludes the executable path, so e.Args[0] matches args[1] of the
            // constructor; with no arguments the indexing throws, and the catch leaves this string
            // empty.
            string commandLineArgs = "";
            try
            {
                if (e.Args[0] != null)
                {
                    commandLineArgs = e.Args[0];
                }
            }
            catch (Exception ex)
            {

            }

            // The window receives only the first user argument, for example the -SU switch in
            // silent mode or the first file name in plugin mode.
            UpdateAgentMainWindow w = new UpdateAgentMainWindow(commandLineArgs);
            w.Show();

            base.OnStartup(e);
        }
    }
}
