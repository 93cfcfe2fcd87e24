/*
 * Copies a staged folder of agent files from under APPDATA into the application's working folder
 * and shows progress in a small window while it does so. On load it stops two named processes,
 * asks for elevation if needed, counts the staged files and starts a worker thread that copies and
 * checks the copy by comparing the product version of FirmwareUpdateAgent.dll in both folders,
 * retrying on a mismatch. The worker reports through the StateChanged and CopyProgressChanged
 * events, whose handlers update the controls on the dispatcher thread. The state moves from Start
 * to Copy to Finish, and only Finish lets the buttons close the window or start the main
 * executable. A successful check also writes the agent version into the current user's registry.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Reflection;
using System.Diagnostics;

using Microsoft.Win32;
using Kies.UI.Dialogs;
using CommonModule.Resources;
using FirmwareUpdate.Agent.Common;
using CmdAgentLib;
namespace AgentUpdate
{
    public partial class AgentUpdateView : Window
    {
               
        /// <summary>
        /// Event data for CopyProgressChanged, holding a percentage that ProgressValueChange has
        /// already clamped to 0–100.
        /// </summary>
        public class EventProgressArg : EventArgs
        {
            public EventProgressArg(double progressValue)
            {
                Progress = progressValue;
            }

            public double Progress { get; set; }
        }

        // Enums

        public enum State
        {
            Start,
            Copy,
            Finish
        }
        /// <summary>
        /// Read and written from both the UI thread and the copy thread, so state changes can come
        /// from either one.
        /// </summary>
        private State _currentState;
        public State CurrentState
        {
            get
            {
                return _currentState;
            }
            protected set
            {
                // StateChanged is raised on whatever thread sets the state, and on the copy thread
                // that is a background thread; AgentUpdateView_StateChanged therefore goes through
                // the dispatcher before it touches controls.
                _currentState = value;

                EventArgs e = new EventArgs();
                if(this.StateChanged != null)
                    this.StateChanged(this, e);
            }
        }
        // Fields
        string sourceFolder = Environment.GetEnvironmentVariable("APPDATA") + @"\Quavilor\Kies\FirmwareUpdateTemp\Agent";
        /// <summary>
        /// Joined by plain concatenation, here and in SetFusAgentVersion and CompareAgentVersion,
        /// so file names appended later land inside the folder only if this value ends with a path
        /// separator.
        /// </summary>
        string targetFolder = CommonUtils.GetApplicationWorkingFolder() + CommonUtils.MidPath;

        /// <summary>
        /// Set once elevation has been granted, so later GetAdminPermission calls return true
        /// without asking again.
        /// </summary>
        bool m_isConfirmUAC = false;
        // Events

        public event EventHandler<EventProgressArg> CopyProgressChanged;
        public event EventHandler<EventArgs> StateChanged;

        // Properties

        private double _progressValue;
        public double ProgressValue
        {
            
            get
            {
                return _progressValue;
            } 
            
            protected set
            {
                if (_progressValue != value)
                {
                    _progressValue = value;

                }
            }
        }

        private int _fileCount;
        /// <summary>
        /// Total number of files under sourceFolder, counted in Window_Loaded; it is the
        /// denominator of the progress percentage.
        /// </summary>
        public int FileCount
        {
            get
            {
                return _fileCount;
            }
            protected set
            {
                _fileCount = value;
            }
        }

        private int _fileCopyCount;
        /// <summary>
        /// Running count of files confirmed at the target; it is never reset between copy attempts,
        /// so a retry keeps adding to it.
        /// </summary>
        public int FileCopyCount
        {
            get
            {
                return _fileCopyCount;
            }
            protected set
            {
                _fileCopyCount = value;
            }
        }
        /// <summary>
        /// Records whether elevation was obtained; SetFusAgentVersion writes the registry value
        /// only when it is true.
        /// </summary>
        private bool _bAdmin = false;
        public bool bAdmin
        {
            get { return _bAdmin; }
            set { _bAdmin = value; }
        }

        public AgentUpdateView()
        {            
            this.InitializeComponent();
            // Sets the resource culture before any Res string is read, so every caption set later
            // follows the application language.
            Res.Culture = new System.Globalization.CultureInfo(CommonUtils.GetApplicationLanguage());            
        }

        private void LeftMouseDown_Move(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
            // StateChanged has no handler yet at this point, so this first change raises the event
            // to nobody.
            CurrentState = AgentUpdateView.State.Start;
            Button1.IsEnabled = false;
            Button1.Content = Res.FUS_MNU_Cancel;
            tbk_Title.Text = Res.MSG_FWU_LiveUpdate;
            textUpdateText.Text = Res.MSG_FWU_AgentSetup;
            
            // These steps run on the UI thread, so the window stays unresponsive for the two
            // pauses of 2 seconds each around the process kills.
            Thread.Sleep(2000);
            KillProcess("AgentUpdate");
            KillProcess("KiesPDLR");
            Thread.Sleep(2000);

            // Without a staged folder there is nothing to install, so the window closes and no
            // copy thread is started.
            if (!Directory.Exists(sourceFolder))
            {
                Close();
                return;
            }            
            FileCount = GetFileCount(sourceFolder);            
            FileCopyCount = 0;

            // The handlers are attached only after the file count is known, since the progress
            // handler depends on it.
            CopyProgressChanged += new EventHandler<EventProgressArg>(AgentUpdateView_CopyProgressChanged);
            StateChanged += new EventHandler<EventArgs>(AgentUpdateView_StateChanged);

            int count = 0;
            // At most two tries: the message box appears only after the first refusal, and the
            // loop ends on the second attempt whether or not elevation was granted.
            do
            {
                count++;
                //Admin 권한 체크
                bAdmin = GetAdminPermission();
                FUSDebug.WriteTrace("AgentInstaller ");
                if (!bAdmin)
                {                    
                    if (count == 1)
                    {
                        KiesMessageBox.Show(Res.MSG_FWU_UACCancle, Res.FUS_MNU_Popup);
                    }
                }

            } while (!bAdmin && count < 2);

            if (!bAdmin) // user refuse UAC -> close the window
            {
                FUSDebug.WriteTrace("AgnetINS FALSE....", false);

                // Stops every running process named AgentInstaller; when that includes this
                // program, the lines below do not run.
                foreach (Process process in Process.GetProcessesByName("AgentInstaller"))
                {
                    FUSDebug.WriteTrace(string.Format("{0} 프로세스 종료!!", "AgentInstaller"), false);
                    process.Kill();
                    process.WaitForExit(3000);
                }
                
            }

            // The copy runs on a separate thread so that the dispatcher stays free to process the
            // progress and state updates it posts.
            Thread thread = new Thread(CopyNewAgentFiles);
            thread.Start();
            
        }
        private void AgentUpdateView_StateChanged(object sender, System.EventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
               System.Windows.Threading.DispatcherPriority.Normal,
               new Action(
                   delegate()
                   {
                       string log = string.Format("StateChanged - {0}", CurrentState.ToString());
                       FUSDebug.WriteTrace(log, false);

                       // Only Finish changes the UI here: the button that was disabled as Cancel
                       // becomes an enabled Confirm button and the file name is cleared.
                       if (CurrentState == AgentUpdateView.State.Finish)
                       {
                           textUpdateText.Text = Res.MSG_FWU_CompleteAgent;
                           Button1.Content = Res.FUS_MNU_Confirm;
                           Button1.IsEnabled = true;
                           textFileName.Text = "";
                       }
                   }
                   )
               );
        }

        private void AgentUpdateView_CopyProgressChanged(object sender, EventProgressArg e)
        {
            // Runs inside the dispatcher delegate of ProgressValueChange, so it is already on the
            // UI thread when it sets the bar.
            progressFileDownloadBar.Value = e.Progress;                        
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {            
            if (CurrentState == AgentUpdateView.State.Finish)
                    this.Close();
        }

        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            // Before Finish the button is disabled, and this check keeps a click from doing
            // anything. At Finish the main executable is started on its own thread and the window
            // closes.
            if (CurrentState == AgentUpdateView.State.Finish)
            {
                Thread thread = new Thread(StartKies);
                thread.Start();
                this.Close();
            }
        }

        /// <summary>
        /// Elevation is requested only when the OS major version is above 5, the process is not
        /// already an administrator and no earlier request succeeded; every other case returns true
        /// without asking.
        /// </summary>
        private bool GetAdminPermission()
        {                                    
            if (Environment.OSVersion.Version.Major > 5 && !PCInfo.IsAdministrator() && !m_isConfirmUAC)
            {                
                if (!AdminDelegator.GetAuthorityAsAdmin())
                    return false;            
                m_isConfirmUAC = true;
            }
            return true;
        }
        // Methods
        private void ProgressValueChange(string fileName)
        {
            // Called from the copy thread once for each file found at the target; BeginInvoke
            // queues the work, so the count and the controls are updated on the UI thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new Action(
                    delegate()
                    {
                        FileCopyCount += 1;
                        // Example: with 12 staged files, the 3rd copied file gives 3/12×100 = 25.
                        // A second full copy attempt keeps counting past 12, so a value such as
                        // 24/12 = 200 is possible.
                        double progress = ((double)FileCopyCount / (double)FileCount) * 100.0f;

                        textUpdateText.Text = Res.MSG_DownloadUpdateFile;
                        // The percentage text is formatted before the clamp below, so only the bar
                        // value is limited to 0–100.
                        textUpdatePercentText.Text = string.Format("{0} %", Convert.ToInt16(progress));
                        textFileName.Text = fileName;
                        string log = string.Format("Current : {1} Total : {2}--{0}", progress, FileCopyCount, FileCount);
                        FUSDebug.WriteTrace(log, false);

                        if (progress > 100)
                            progress = 100f;

                        if (progress < 0)
                            progress = 0;

                        // Invoke event..
                        EventProgressArg e = new EventProgressArg(progress);
                        if (this.CopyProgressChanged != null)
                            this.CopyProgressChanged(this, e);           
                    }
                )
            );

        }

        /// <summary>
        /// Runs on the worker thread. It sets Copy, then repeats kill, copy and version check up to
        /// 10 times until the versions match. It sets Finish whether or not they match and records
        /// the version only when they do. An exception also sets Finish, so the Confirm button is
        /// still enabled.
        /// </summary>
        private void CopyNewAgentFiles()
        {
            try
            {
                string srcFolder = sourceFolder;
                string tgtFolder = targetFolder;
                DirectoryInfo srcFolderInfo = new DirectoryInfo(sourceFolder);

                if (srcFolderInfo.Exists)
                {
                    CurrentState = AgentUpdateView.State.Copy;
                    int count = 0;
                    bool bCopy = false;
                    do
                    {
                        count++;
                        KillProcess("KiesPDLR");
                        CopyFolder(srcFolder, tgtFolder);
                        bCopy = CompareAgentVersion();
                    } while (!bCopy && count < 10);
                    CurrentState = AgentUpdateView.State.Finish;


                    if (bCopy)
                    {
                        SetFusAgentVersion();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                FUSDebug.WriteTrace("CopyNewAgentFiles Exception : " + ex.Message);
                CurrentState = AgentUpdateView.State.Finish;
            }
        }
        
        /// <summary>
        /// Kills every process with the given name and waits up to 3 seconds for each one to exit
        /// before it moves on.
        /// </summary>
        private void KillProcess(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {                
                process.Kill();
                process.WaitForExit(3000);
            }
        }
        /// <summary>
        /// Copies the tree recursively through AdminCmdAgent: it first makes sure the destination
        /// exists, then handles the subfolders and then the files. A failed directory creation is
        /// only logged. It returns true in every case, and callers check the result through
        /// CompareAgentVersion.
        /// </summary>
        private bool CopyFolder(string Source, string Destination)
        {
            AdminCmdAgent d = new AdminCmdAgent();            
            if (!Directory.Exists(Destination))
            {                
                try
                {
                    d.DirCreate(Destination);
                }
                catch (Exception ex)
                {
                    string log = "FUS-CopyFolder Error \n Destination : (   " + Destination + "    )\n" + ex.ToString();
                    FUSDebug.WriteTrace(log, false);
                }
            }


            DirectoryInfo sourceFolder = new DirectoryInfo(Source);
            FileInfo[] sourceFiles = sourceFolder.GetFiles();
            DirectoryInfo[] sourceSubFolders = sourceFolder.GetDirectories();

            foreach (DirectoryInfo sourceSubFolder in sourceSubFolders)
            {
                string cDestination = sourceSubFolder.FullName;
                // Maps the subfolder path by replacing the Source prefix with Destination.
                // Example: with Source C:\a and Destination D:\b, C:\a\x becomes D:\b\x.
                cDestination = cDestination.Replace(Source, Destination);
                CopyFolder(sourceSubFolder.FullName, cDestination);
            }

            foreach (FileInfo sourceFile in sourceFiles)
            {
                string targetFile = sourceFile.FullName.Replace(Source + "\\", "");                
                targetFile = Path.Combine(Destination, targetFile);              
                d.FileCopy(sourceFile.FullName, targetFile);
                string log = string.Format("FullName->{0}", sourceFile.FullName);
                FUSDebug.WriteTrace(log, false);
                // Progress advances only for files that exist at the target after the copy, so a
                // failed copy does not move the bar.
                if (File.Exists(targetFile))
                {
                   ProgressValueChange(sourceFile.Name);
                }

            }
            return true;
        }

        /// <summary>
        /// Counts files in all subfolders, matching the recursive walk of CopyFolder; a missing
        /// folder gives 0.
        /// </summary>
        private int GetFileCount(string folder)
        {
            if (Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
                return files.Length;
            }
            return 0;
        }

        /// <summary>
        /// Deletes the files first, then the subfolders recursively, then the now empty folder with
        /// a non-recursive Delete. Any error in that order stops this call without being reported.
        /// </summary>
        private void DeleteDirectory(string target_dir)
        {
            try
            {
                string[] files = Directory.GetFiles(target_dir);
                string[] dirs = Directory.GetDirectories(target_dir);

                foreach (string file in files)
                {
                    FileDelete(file);
                }

                foreach (string dir in dirs)
                {
                    DeleteDirectory(dir);
                }

                Directory.Delete(target_dir, false);
                Thread.Sleep(100);
            }
            catch { }
        }

        private void FileDelete(string fileName)
        {
            try
            {
                FileInfo fInfo = new FileInfo(fileName);
                FileAttributes attr = fInfo.Attributes;
                // File.Delete fails on a read-only file, so the ReadOnly bit is cleared first and
                // the other attributes are left as they were.
                fInfo.Attributes = attr & ~FileAttributes.ReadOnly;

                File.Delete(fileName);
            }
            catch { }
        }

        /// <summary>
        /// Reads the assembly version from the copied agent DLL. It opens the FUS key under
        /// HKEY_CURRENT_USER, creating it if missing, and stores the version there only when
        /// elevation was obtained. Errors are logged only.
        /// </summary>
        private void SetFusAgentVersion()
        {

            try
            {
                string strDstAgent = targetFolder + "FirmwareUpdateAgent.dll";
                Assembly assembly = Assembly.LoadFile(strDstAgent);
                string strFUSAgentVer = "";
                Version version = assembly.GetName().Version;
                string subKeyPath = @"Software\Quavilor\Kies2.0\FUS";
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(subKeyPath);
                if (registryKey == null)
                {
                    registryKey = Registry.CurrentUser.CreateSubKey(subKeyPath);
                }

                strFUSAgentVer = string.Format("{0:D2}.{1:D2}.{2:D2}.{3:D2}", version.Major, version.Minor, version.Build, version.Revision);
                if (_bAdmin == true)
                {
                    // registryKey.Name is the full path beginning with HKEY_CURRENT_USER, which is
                    // the form Registry.SetValue takes.
                    Registry.SetValue(registryKey.Name, "AgentVer", strFUSAgentVer);
                }

            }
            catch (Exception ex)
            {
                FUSDebug.WriteTrace("SetFusAgentVersion Exception: " + ex.Message);
            }

        }
        /// <summary>
        /// Returns true only when both DLLs exist and their product versions turn into the same
        /// number. A missing file or any exception gives false, which makes CopyNewAgentFiles
        /// retry.
        /// </summary>
        private bool CompareAgentVersion()
        {

            try
            {
                string curFile = targetFolder + "FirmwareUpdateAgent.dll";
                string upgradeFile = Environment.GetEnvironmentVariable("APPDATA") + @"\Quavilor\Kies\FirmwareUpdateTemp\AGENT\FirmwareUpdateAgent.dll";

                FileInfo curFileInfo = new FileInfo(curFile);
                FileInfo upgradeFileInfo = new FileInfo(upgradeFile);

                if (curFileInfo.Exists && upgradeFileInfo.Exists)
                {

                    FileVersionInfo curfileInfo = FileVersionInfo.GetVersionInfo(curFile);
                    FileVersionInfo upgradeFileInfos = FileVersionInfo.GetVersionInfo(upgradeFile);
                    string currnet = string.Format("{0:D2}{1:D2}{2:D2}{3:D2}", curfileInfo.ProductMajorPart, curfileInfo.ProductMinorPart, curfileInfo.ProductBuildPart, curfileInfo.ProductPrivatePart);
                    string upgrade = string.Format("{0:D2}{1:D2}{2:D2}{3:D2}", upgradeFileInfos.ProductMajorPart, upgradeFileInfos.ProductMinorPart, upgradeFileInfos.ProductBuildPart, upgradeFileInfos.ProductPrivatePart);
                    FUSDebug.WriteTrace(string.Format("Currnet : {0}\nUpgrade : {1}\n", currnet, upgrade));
                    // A major part of 22 or more produces a number above Int32.MaxValue.
                    // Convert.ToInt32 then throws OverflowException, which the catch below turns
                    // into false.
                    if (Convert.ToInt32(upgrade) == Convert.ToInt32(currnet))
                    {
                        FUSDebug.WriteTrace("AgentFileCopy Success");
                        return true;
                    }
                    else
                    {
                        FUSDebug.WriteTrace("AgentFileCopy Fail");
                        return false;
                    }
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                FUSDebug.WriteTrace("CompareAgentVersion Exception : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Starts the executable under Program Files only if the file exists; otherwise it only
        /// logs that the file was not found.
        /// </summary>
        private void StartKies()
        {
            string kiesPath = Environment.GetEnvironmentVariable("ProgramFiles") + @"\Quavilor\Kies\Kies.exe";

            if (File.Exists(kiesPath))
            {
                Process kies = new Process();
                kies.StartInfo = new ProcessStartInfo(kiesPath);
                kies.Start();
            }
            else
                FUSDebug.WriteTrace("Kies.exe not found!!", false);
        }
    }
}
