/*
 * Reads the command line into mode flags, loads the default theme, and creates the plug-in host
 * that the whole run shares. It then opens the remoting channel and builds the main window over
 * that host. Plug-ins load only after the window exists, and the live update then runs on a pool
 * thread. In auto-backup mode the window is built but left hidden, and a tray icon is shown
 * instead. On exit the tray icon is disposed.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using System.Windows;
using Kies.Common.Util;
using Kies.MainFrame;
using Kies.Theme;
using Kies.TrayIcon;

namespace Kies
{
    /// <summary>
    /// The main frame's start. Command line: -lite (lite mode: the device host only), -bat (BAT
    /// mode), -wifi (Wi-Fi screen), -sidesync (auto backup: the window waits hidden behind the
    /// tray icon), -apps (launched for the store apps), -plugin &lt;type name&gt; (plug-in to show
    /// first).
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Read by OnStartup just after the plug-in host is built; when it is already true, startup
        /// goes no further.
        /// </summary>
        public bool IsShutDown { get; set; }
        /// <summary>
        /// True unless -lite was given.
        /// </summary>
        public bool IsKiesFullMode { get; set; }
        public bool IsKiesBATMode { get; set; }
        public bool IsWifiScreenShow { get; set; }
        public bool IsKiesAutoBackupSideSync { get; set; }
        public bool IsLaunchQuavilorApps { get; set; }
        public string StartWithPluginName { get; set; }
        public KiesPluginHost PluginHost { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Switches are matched case-insensitively, so "-LITE" counts as "-lite".
            string[] args = e.Args.Select(arg => arg.ToLowerInvariant()).ToArray();
            IsKiesFullMode = !args.Contains("-lite");
            IsKiesBATMode = args.Contains("-bat");
            IsWifiScreenShow = args.Contains("-wifi");
            IsKiesAutoBackupSideSync = args.Contains("-sidesync");
            IsLaunchQuavilorApps = args.Contains("-apps");
            // The plug-in name is read from the unlowered e.Args at the same index, so its case is
            // kept; a trailing "-plugin" with nothing after it is ignored.
            int pluginArg = Array.IndexOf(args, "-plugin");
            if (pluginArg >= 0 && pluginArg + 1 < e.Args.Length)
                StartWithPluginName = e.Args[pluginArg + 1];

            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = KiesTheme.ThemeList[Themes.DefaultTheme] });

            PluginHost = new KiesPluginHost();
            if (IsShutDown)
                return;
            RegisterRemotingObject();

            MainWindow mainWindow = new MainWindow();
            MainWindow = mainWindow;
            mainWindow.DataContext = new MainWindowVM(PluginHost);
            // In auto-backup mode the window exists and is the application's MainWindow, but only
            // the tray icon is shown.
            if (IsKiesAutoBackupSideSync)
            {
                TrayIconManager.CreateIcon();
                TrayIconManager.CreateContextMenu();
            }
            else
            {
                mainWindow.Show();
            }

            // The PIMS debug view shows the device stores' tables as they load (Debug key).
            if (PimsDebugWindow.IsDebugViewEnabled)
                new PimsDebugWindow().Show();

            // Folders are set and created before the core module and its configuration are loaded.
            PluginHost.EnvironVar.InitDefaultFolder();
            PluginHost.CreateDefaultFolder();
            PluginHost.LoadPluginCoreModule();
            PluginHost.LoadPluginConfiguration();
            PluginHost.IsDeviceDetectTime = false;

            // Runs on a pool thread so OnStartup returns without waiting for the update check; the
            // host's finish event is passed for it to signal.
            ThreadPool.QueueUserWorkItem(state => PluginHost.LiveUpdater.StartLiveUpdateService_PluginHost(PluginHost.PluginHostLiveUpdateFinishEvent));
        }

        /// <summary>
        /// Other programs reach the running frame through RemotingObj (ipc://AStoreServer/AStoreRemoteObject).
        /// </summary>
        private void RegisterRemotingObject()
        {
            // A failed registration is only logged, and the frame runs on without the remoting
            // entry point.
            try
            {
                Hashtable props = new Hashtable();
                props.Add("name", "AStoreServer");
                props.Add("portName", "AStoreServer");
                props.Add("typeFilterLevel", "Low");
                // The same property table names the channel and port and feeds both binary
                // formatter sink providers; false turns off channel security.
                ChannelServices.RegisterChannel(new IpcChannel(props, new BinaryClientFormatterSinkProvider(props, null), new BinaryServerFormatterSinkProvider(props, null)), false);
                // Singleton: one RemotingObj instance answers every client call.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemotingObj), "AStoreRemoteObject", WellKnownObjectMode.Singleton);
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("IpcChannel Create Error: " + ex.Message);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Called in every mode, before the base exit handling.
            TrayIconManager.Dispose();
            base.OnExit(e);
        }
    }
}
