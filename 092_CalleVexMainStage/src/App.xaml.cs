/*
 * Starts the application as a single instance, guarded by a named mutex. When a second copy starts
 * and the registry value named nation is set, it sends that value over IPC remoting to the running
 * instance's AStoreRemoteObject and exits. Otherwise the user may kill the other copies and carry
 * on. Startup then registers this process's own IPC server so that later copies can reach it, and
 * reads command-line switches for a startup widget namespace and the update mode.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Threading;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;
using System.Collections;

using Microsoft.Win32;

using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common;


namespace CalleVex.MainStage
{
    public partial class App : System.Windows.Application
    {
        private IpcChannel                  _astoreRemoteServerChannel;
        private IpcChannel                  _astoreRemoteClientChannel;
        private RemotingObj                 _astoreRemoteClientObject;
        private static Mutex                _mutex = null;

        public bool                         IsShutDown  { get; set; }

        /// <summary>
        /// Defaults to "A". OnStartup sets it to "T" when the first argument is /t or /T.
        /// </summary>
        private string _updateMode = "A";

        public App()
        {
            IsShutDown = false;

            // Relative paths used later resolve against the working folder stored in the registry,
            // when one is recorded.
            if (!String.IsNullOrEmpty (RegistryManager.WorkingFolder)) 
                System.IO.Directory.SetCurrentDirectory(RegistryManager.WorkingFolder);

            // The global dispatcher exception handler is attached only outside a debugger, so
            // unhandled exceptions still break into the debugger while debugging.
            if (!Debugger.IsAttached)
            {
                DipatcherExceptionHandler.Instance.App = this;
            }

            // Removing the default trace listener stops Trace output from going to the debugger
            // output.
            System.Diagnostics.Trace.Listeners.Remove("Default");            
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // When the language culture is missing or empty, regedit silently (/s) imports a .reg
            // file from the common application data folder, and startup blocks until regedit
            // exits.
            if (RegistryManager.LanguageCulture == null || RegistryManager.LanguageCulture == "")
            {
                Process regeditProc = new Process();
                regeditProc.StartInfo.FileName = "regedit";
                regeditProc.StartInfo.Arguments = "/s \"" + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Quavilor\\Kies\\kies.reg\"";
                regeditProc.Start();
                regeditProc.WaitForExit();
            }

            string mutexString = "Guid(9d8fab45-0c11-4995-a8bd-8736cd413369)";

            // Another Thunder!
            try
            {
                // The mutex is created unowned. WaitOne with a zero timeout tries to take it
                // without blocking, and a false result means another process holds it.
                _mutex = new Mutex(false, mutexString);

                if (!_mutex.WaitOne(0, false))
                {
                    // When the nation value is set, it is passed to the running instance and this
                    // process shuts down.
                    string nation = GetAStoreMarketingWebNation();

                    if (!String.IsNullOrEmpty(nation))
                    {
                        Hashtable props = new Hashtable();
                        props.Add("name", "AStoreClient");
                        props.Add("portName", "AStoreClient");
                        props.Add("typeFilterLevel", "Low");
                        _astoreRemoteClientChannel = new IpcChannel(props,
                            new BinaryClientFormatterSinkProvider(props, null),
                            new BinaryServerFormatterSinkProvider(props, null));
                        // Activator.GetObject returns a proxy for the singleton that the first
                        // instance exposes in StartAStoreServer, so SendAStoreEvent runs in that
                        // other process.
                        _astoreRemoteClientObject = Activator.GetObject(typeof(RemotingObj),"ipc://AStoreServer/AStoreRemoteObject") as RemotingObj;

                        if (_astoreRemoteClientObject != null)
                            _astoreRemoteClientObject.SendAStoreEvent(nation);

                        this.Shutdown();
                        IsShutDown = true;
                        return;
                    }
                    else
                    {
                        // Another Thunder is running! Kill All Kies Processes
                        if (System.Windows.MessageBox.Show("Another process is running. Do you want to kill the process?", "Kies", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // Kills every process whose upper-cased name matches either listed
                            // name, except this one.
                            System.Diagnostics.Process[] runningProcesses = System.Diagnostics.Process.GetProcesses();
                            foreach (Process runningProcess in runningProcesses)
                            {
                                if (runningProcess.ProcessName.ToUpper() == "CALLEVEX.MAINSTAGE" ||
                                    runningProcess.ProcessName.ToUpper() == "KIES")
                                {
                                    if (runningProcess.Id != Process.GetCurrentProcess().Id)
                                    {
                                        runningProcess.Kill();
                                    }
                                }
                            }

                            // The handle is closed and the mutex is reopened and taken, so this
                            // process holds it for later launches.
                            _mutex.Close();
                            _mutex = new Mutex(false, mutexString);
                            _mutex.WaitOne(0, false);
                        }
                        else
                        {
                            this.IsShutDown = true;
                            this.Shutdown();
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception here is only logged, and startup continues as if this were the
                // sole instance.
                OBRARENLogger.Log(ex.Message);
            }

            if (!this.IsShutDown)
            {
                // Skipped when an earlier step set IsShutDown.
                ServiceManager.KillCoreJunkProcesses();
            }           

            XceedDeploymentLicense.SetLicense();
            StartAStoreServer();

            base.OnStartup(e);

            // Clears the startup widget namespaces for stage 0 before any argument can set a new
            // one.
            RegistryManager.RemoveStartupWidgetNamespacesofStage(0);

            // The loop stops one short of the last argument, so every "-s" it handles has a value
            // after it and a trailing "-s" is ignored. Each "-s" replaces the previous entry: with
            // "-s A -s B" only B stays registered.
            for (int i = 0; i < e.Args.Length - 1; i++)
            {
                string param = e.Args[i];

                if (param.ToLower() == "-s")
                {
                    i++;
                    string startupWidgetNamespace = e.Args[i];
                    RegistryManager.RemoveStartupWidgetNamespacesofStage(0);
                    RegistryManager.AddStartupWidgetNamespacesofStage(0, startupWidgetNamespace);
                }
            }

            try
            {
                // Only the first argument is checked for the update switch. Any other value leaves
                // UpdateMode at "A".
                if (e.Args.Length > 0 && e.Args[0].Length > 0)
                {
                    if (e.Args[0].Equals("/t") || e.Args[0].Equals("/T"))
                    {
                        this.UpdateMode = "T";
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private string GetAStoreMarketingWebNation()
        {
            string nation = string.Empty;

            try
            {
                // Registry.GetValue returns the empty default when the value is missing and null
                // when the key is missing, and "as string" gives null for non-string data. The
                // caller treats null and empty alike through IsNullOrEmpty.
                nation = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\JavaSoft\Prefs\appket\ms", "nation","") as string;
            }
            catch 
            {
                nation = string.Empty;
            }

            return nation;
        }

        private void StartAStoreServer()
        {
            try
            {
                Hashtable props = new Hashtable();
                props.Add("name", "AStoreServer");
                props.Add("portName", "AStoreServer");
                props.Add("typeFilterLevel", "Low");

                _astoreRemoteServerChannel =
                    new IpcChannel(
                    props,
                    new BinaryClientFormatterSinkProvider(props, null),
                    new BinaryServerFormatterSinkProvider(props, null)
                    );

                ChannelServices.RegisterChannel(_astoreRemoteServerChannel, false);

                // Singleton mode sends every call, from any client, to one shared RemotingObj at
                // the URI AStoreRemoteObject. That URI and the port name AStoreServer make up the
                // address a second instance connects to.
                RemotingConfiguration.RegisterWellKnownServiceType(
                        typeof(RemotingObj),
                        "AStoreRemoteObject",
                        WellKnownObjectMode.Singleton);
            }
            catch (Exception ex)
            {
                // Failures are only logged, and startup goes on without the server.
                OBRARENLogger.Log(string.Format("IpcChannel Create Error: {0}", ex.Message.ToString()));
            }
        }

        public String UpdateMode
        {
            get { return _updateMode; } 
            set { _updateMode = value; }
        }

    }
}
