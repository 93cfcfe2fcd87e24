/*
 * Reads the command line once, in the constructor, to pick one of four update modes: silent, host
 * with parameters, live, or single plugin. It then pushes the chosen mode and its arguments into
 * static setters on UpdateAgentVM. WPF builds the App before calling OnStartup, so those setters
 * run before any view model exists. OnStartup holds a named system-wide mutex so only one instance
 * proceeds, then creates the main window and a new UpdateAgentVM. It sizes the window for the mode
 * and for a EULA, shows it, and starts the view model.
 */
using System;
using System.Data;
using System.Windows;
using Kies.Updater.ViewModel;
using Kies.Updater.Util;
using Kies.MainUpdate.Util;
using System.Windows.Threading;
using System.Threading;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>

namespace Kies.Updater
{
    public partial class App : Application
    {
        /// <summary>
        /// Held in a static field so the named mutex stays referenced, and so owned, for as long as
        /// the application runs.
        /// </summary>
        private static Mutex _instanceMutex;

        private bool _isPluginUpdateMode = false;
        private bool _isSilentUpdateMode = false;
        public bool IsPluginUpdateMode
        {
            get { return _isPluginUpdateMode; }
            set { _isPluginUpdateMode = value; }
        }

        public bool IsSilentUpdateMode
        {
            get { return _isSilentUpdateMode; }
            set { _isSilentUpdateMode = value; }
        }

        private String _silentUpdatePath = string.Empty;
        public String SilentUpdatePath
        {
            get { return _silentUpdatePath; }
            private set { _silentUpdatePath = value; }
        }

        private String _silentUpdateVersion = string.Empty;
        public String SilentUpdateVersion
        {
            get { return _silentUpdateVersion; }
            private set { _silentUpdateVersion = value; }
        }

        private bool _updateWithParamemerMode = false;

        /// <summary>
        /// Set only by a matching branch of the constructor and read in OnStartup to size the
        /// window; if no branch matches it keeps the enum's default value.
        /// </summary>
        private LiveUpdateMode liveUpdateMode;


        // PluginHost Update
        private String _updateStatus = string.Empty;
        public String UpdateStatus
        {
            get { return _updateStatus; }
            private set { _updateStatus = value; }
        }

        private String _updateURL = string.Empty;
        public String UpdateURL
        {
            get { return _updateURL; }
            private set { _updateURL = value; }
        }

        private String _updateSDKVersion = string.Empty;
        public String UpdateSDKVersion
        {
            get { return _updateSDKVersion; }
            private set { _updateSDKVersion = value; }
        }

        private String _localVersion = string.Empty;
        public String LocalVersion
        {
            get { return _localVersion; }
            private set { _localVersion = value; }
        }

        private String _serverURL = string.Empty;
        public String ServerURL
        {
            get { return _serverURL; }
            private set { _serverURL = value; }
        }

        public bool UpdateWithParamemerMode
        {
            get { return _updateWithParamemerMode; }
            set { _updateWithParamemerMode = value; }
        }

       
        /// <summary>
        /// Dispatches on argument count and markers compared with ToUpper, so "-su", "-pu" and
        /// "-lu" match too. Nothing is parsed when there are three or fewer arguments and args[1]
        /// is not a silent-update marker.
        /// </summary>
        public App()
        {
            MyLog log = new MyLog();

            // GetCommandLineArgs puts the executable path at args[0], so user arguments start at
            // index 1.
            string[] args = Environment.GetCommandLineArgs();

            // 현재 Plugin 개별 Update가 아닌 PluginHost로부터 직접 파라미터로 받아오는 PluginHost 자체 Update Mode이다.

            // Silent Update 용 param
            if (args.Length == 5 && args[1].ToUpper().Equals("-SU"))
            {
                // Silent mode needs exactly four user arguments, for example: -SU path serverUrl
                // version. Any other count with -SU falls through to the checks below.
                log.WriteLog("PluginHost Update with Silent Update");

                // Positional mapping: args[2] is the package path, args[3] the server URL, args[4]
                // the version.
                this.SilentUpdatePath = args[2];
                this.ServerURL = args[3];
                this.SilentUpdateVersion = args[4];

                IsSilentUpdateMode = true;

                this.UpdateWithParamemerMode = true;
                this.liveUpdateMode = LiveUpdateMode.SILENTUPDATE;
                UpdateAgentVM.SetLiveUpateMode(this.liveUpdateMode);
                // Mode is set before the silent data so the view model receives both before
                // OnStartup creates an instance.
                UpdateAgentVM.SetSilentUpdateData(IsSilentUpdateMode, SilentUpdatePath, SilentUpdateVersion);

            }
            else if (args.Length > 3)
            {
                // PluginHost Update 용 param
                if (args[2].ToUpper().Equals("-PU"))
                {
                    // In this form the marker sits at args[2] and args[3] is the update status.
                    // Later values are optional and default to empty strings when the command line
                    // is shorter.
                    log.WriteLog("PluginHost Update with parameter");
                    this.UpdateWithParamemerMode = true;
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

                    this.liveUpdateMode = LiveUpdateMode.PLUGINHOSTUPDATE;
                    UpdateAgentVM.SetLiveUpateMode(this.liveUpdateMode);
                    // The status, URL, SDK version, local version and server URL are all
                    // forwarded, together with the flag saying parameters were supplied.
                    UpdateAgentVM.SetPluginHostArgument(UpdateStatus, UpdateURL, UpdateSDKVersion, LocalVersion, ServerURL, UpdateWithParamemerMode);
                }
                else if (args[2].ToUpper().Equals("-LU"))
                {
                    // Live Update용 param
                    log.WriteLog("PluginHost Update with parameter");

                    // Live update reads URL, SDK version and local version from fixed positions 3
                    // to 5, and passes empty strings for status and server URL below.
                    this.UpdateWithParamemerMode = true;
                    UpdateURL = args[3];
                    UpdateSDKVersion = args[4];
                    LocalVersion = args[5];

                    log.WriteLog("UpdateURL = " + UpdateURL);
                    log.WriteLog("UpdateSDKVersion = " + UpdateSDKVersion);
                    log.WriteLog("LocalVersion = " + LocalVersion);

                    this.liveUpdateMode = LiveUpdateMode.LIVEUPDATE;
                    UpdateAgentVM.SetLiveUpateMode(this.liveUpdateMode);
                    UpdateAgentVM.SetPluginHostArgument("", UpdateURL, UpdateSDKVersion, LocalVersion, "", UpdateWithParamemerMode);
                }
                else
                {
                    // Plugin Host aware가 아닌 Plugin의 Download URL과 version 정보를 받아오는 Mode

                    log.WriteLog("Plugin Update with parameter");

                    // Reached for any argument count above three whose args[2] is neither marker.
                    // The first three user arguments are taken as the plugin's real name, its path
                    // and its download location.
                    this.UpdateWithParamemerMode = true;

                    FileInfo_S fileInfo;
                    fileInfo = new FileInfo_S();
                    fileInfo.fileRealName = args[1];
                    fileInfo.filePath = args[2];
                    fileInfo.downloadPath = args[3];
                    LocalVersion = args.Length > 4 ? args[4] : string.Empty;
                    ServerURL = args.Length > 5 ? args[5] : string.Empty;
                    // The download location doubles as the update URL passed to SetPluginArgument.
                    UpdateURL = fileInfo.downloadPath;


                    // Only this branch sets the plugin-update flag; the other modes leave it
                    // false.
                    IsPluginUpdateMode = true;

                    log.WriteLog("fileInfo.fileRealName" + fileInfo.fileRealName);
                    log.WriteLog("fileInfo.filePath" + fileInfo.filePath);
                    log.WriteLog("fileInfo.downloadPath" + fileInfo.downloadPath);
                    log.WriteLog("LocalVersion = " + LocalVersion);
                    log.WriteLog("ServerURL = " + ServerURL);
                    log.WriteLog("IsPluginUpdateMode" + IsPluginUpdateMode);

                    this.liveUpdateMode = LiveUpdateMode.EACHPLUGINUPDATE;
                    UpdateAgentVM.SetLiveUpateMode(this.liveUpdateMode);
                    UpdateAgentVM.SetPluginFileInfo(fileInfo);
                    UpdateAgentVM.SetPluginArgument(UpdateURL, LocalVersion, ServerURL, UpdateWithParamemerMode);
                }
            }
        }

        /// <summary>
        /// Runs after the constructor, so liveUpdateMode and the view model's static settings are
        /// already in place.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Every process that opens a mutex with this exact name shares it, which is what makes
            // the single-instance check work across processes.
            string appName = "MSUpdateAgent(9d8fab45-0c11-4995-a8bd-8736cd413370)";
            try
            {
                Mutex mutex = new Mutex(false, appName);
                _instanceMutex = mutex;
                // WaitOne with a zero timeout tries to take ownership without blocking; false
                // means another process already holds it.
                if (!mutex.WaitOne(0, false))
                {
                    // 프로그램이 중복됨
                    this.Shutdown(); // 메인 윈도우를 종료
                    // Returning here skips window creation, so a second launch shows nothing and
                    // exits.
                    return;

                }
            }

            catch (Exception)
            {
            }
            // 새프로그램 초기화

            UpdateAgentMainWindow win = new UpdateAgentMainWindow();
            // The view model is created only after the constructor's static setters have run, so
            // it can read the selected mode and arguments.
            UpdateAgentVM vm = new UpdateAgentVM();
            win.DataContext = vm;
            if (this.liveUpdateMode == LiveUpdateMode.SILENTUPDATE)
            {
                // Silent mode uses a shorter window of height 200.
                win.ChangeWindowHeightSize(200);
            }
            win.Show();


            // The EULA check reads the fresh view model, and the resize happens after Show.
            if (vm.IsExistEULA)
            {
                win.EULASetSize();

            }
            
            // InitVm runs once the window is bound and visible, before the base startup handler.
            vm.InitVm();
            base.OnStartup(e);

        }
    }
}
