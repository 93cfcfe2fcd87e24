/*
 * Runs a WinForms tool that gathers debug output from filtered processes, screenshots and info
 * files into a temp folder, then zips them to a place the user picks. Main reads an optional
 * command-line flag and, unless that flag is "true", allows only one copy to run through a named
 * mutex. It also serves referenced assemblies from embedded resources. In Form1, the
 * IsCollectingNow property drives which buttons are enabled. Start begins monitoring, and Stop
 * hands saving to a worker thread that routes dialog and UI updates back through tabPage1.Invoke.
 * Buttons on the other tab pass DB, rights and registry tasks to KiesLoggerHelper.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using KiesLogger_CoreLibrary;


namespace KiesLogger
{
  internal static class Program
  {
    static Mutex mutex;

    [STAThread]
    static void Main()
    {
      //내가 직접 DLL을 메모리에 올려서 사용하도록 하는 부분
      AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
      bool go = true;

    string[] args = Environment.GetCommandLineArgs();

    // Only exactly one argument after the executable path counts: "KiesLogger.exe TRUE" sets the
    // flag, while no argument, "false", or two arguments leave it false.
    if(args.Length == 2)
      IsThisProcessFromKies = args[1].ToLower().Equals("true") ? true : false;
    else
      IsThisProcessFromKies = false;

    // Only a launch without the "true" flag goes through the single-instance check, so a flagged
    // launch can run beside another copy.
    if(IsThisProcessFromKies == false)
      {
        //Code to prevent duplicated launch at a time.
        bool newInstance = false;
        // The mutex is named after the assembly's full name and requested as owned; newInstance
        // comes back false when another process already holds that name.
        mutex = new Mutex(true, typeof(Program).Assembly.FullName, out newInstance);

        if (!newInstance)
        {
          string msg = "KiesLogger is already running";

          //check Language in OS
          string lang = System.Globalization.CultureInfo.CurrentCulture.EnglishName;
          // The language is picked by comparing the culture's English name, and any other culture
          // keeps the English text.
          if (lang == "Korean (Korea)")
            msg = "로그수집기가 이미 실행중입니다.";

          MessageBox.Show(msg, "KiesLogger");
          mutex.Close();
          go = false;
        }
      }

      if (go == true)
      {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new Form1());
      }
    }

    /// <summary>
    /// The runtime calls this when it can't find an assembly. It takes the simple name before the
    /// first comma, so "Foo, Version=..., Culture=neutral" becomes "Foo.dll", then looks for the
    /// resource "KiesLogger.DLL.Foo.dll". It returns null when that resource is absent, which lets
    /// normal resolution fail as usual.
    /// </summary>
    static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
    {
      System.Reflection.Assembly YourAssembly = System.Reflection.Assembly.GetExecutingAssembly();
      string fileName = args.Name.Substring(0, args.Name.IndexOf(',')) + ".dll";
      System.IO.Stream resource = YourAssembly.GetManifestResourceStream("KiesLogger.DLL." + fileName);
      if (resource == null)
        return null;
      byte[] bytes = new byte[resource.Length];
      resource.Read(bytes, 0, bytes.Length);
      return System.Reflection.Assembly.Load(bytes);
    }

    /// <summary>
    /// Main sets this from the command line before Form1 exists, and Form1_Load passes its negation
    /// to KiesLoggerHelper.Start.
    /// </summary>
    public static bool IsThisProcessFromKies = false;
  }



    public partial class Form1 : Form
    {
        private const double programVer = 2.4;
        private string closeMessage;
        private KiesDebugMoniter kiesDebugMonitor;
        private bool _isCollectingNow = false;
        private List<string> _debugMessages = new List<string>();

        /// <summary>
        /// Assigning this also switches the buttons, so it must run on the UI thread, which is why
        /// SaveLogFiles sets it only inside Invoke.
        /// </summary>
        private bool IsCollectingNow
        {
            get
            {
                return _isCollectingNow;
            }
            set
            {
                _isCollectingNow = value;
                UpdateButtonState(value);
            }
        }
        
        /// <summary>
        /// While collecting, Start and DB delete are disabled and Stop and Screenshot are enabled;
        /// when idle it is the reverse.
        /// </summary>
        private void UpdateButtonState(bool value)
        {
          btnStart.Enabled = !value;
          btnDeleteMSDB.Enabled = !value;
          btnEnd.Enabled = value;
          btnScreenShot.Enabled = value;
        }
        
        public Form1()
        {
            InitializeComponent();

            this.Load += Form1_Load;
            this.Disposed += Form1_Disposed;
        }
        
        /// <summary>
        /// Sets the idle state first so the buttons start out consistent, then starts the helper
        /// and fills in localized text.
        /// </summary>
        void Form1_Load(object sender, EventArgs e)
        {
            IsCollectingNow = false;
            KiesLoggerHelper.Start(Program.IsThisProcessFromKies == false);

            // Each visible label and button gets Korean or English text here. closeMessage is also
            // chosen here and is later shown by the registry-delete button.
            if (KiesLoggerHelper.IsKoreanOS)
            {
              lbScreenShotMessage.Text = "좀 더 많은 Debuging 정보를 제공하고자, 현재 화면을 캡쳐할 수 있습니다.";
              lbState.Text = "로그 수집을 하시려면, '시작'버튼을 눌러주세요.\n" +
                              "재현을 끝마치면, 수집된 정보들을 저장하기 위해 '종료' 버튼을 눌러주세요.";
                btnScreenShot.Text = "화면 캡쳐";
                btnStart.Text = "시작";
                btnEnd.Text = "종료";
                
                lbDeleteMSDB.Text = "Kies에서 관리하는 DB정보를 삭제 처리 합니다. \n(Kies는 종료됩니다.)";
                btnDeleteMSDB.Text = "DB 정보 삭제";
                lbLetmeknowRight.Text = "Kies와 KiesTrayAgent의 실행권한을 확인합니다.";
                btnCheckRight.Text = "실행권한확인";
                lbusingModelDB.Text = "모델DB가 열려있는지 확인합니다.";
                BtnUsingModelDB.Text = "모델DB확인";
                closeMessage = "로그수집기가 종료됩니다.";
                
                lbDeleteRegitstyKeys.Text = "로그수집을 위해 설정한 Registry 값을 삭제합니다.";
                btnDeleteRegitstyKeys.Text = "Registry 삭제";
            }
            else
            {
                lbScreenShotMessage.Text = "You can Capture the screen for additional debug information.";
                lbState.Text = "To start Kies tracing, Click on Start button. \n" +
                              "After reproducing the problem, Click on Stop button to save log file on your PC";
                btnScreenShot.Text = "Screenshot";
                btnStart.Text = "Start";
                btnEnd.Text = "Stop";

                lbDeleteMSDB.Text = "Reset DB File managed by Kies \n(Running Kies will be closed.)";


                btnDeleteMSDB.Text = "Delete DB File";
                lbLetmeknowRight.Text = "Check running rights of Kies & KiesTrayAgent.";
                btnCheckRight.Text = "Check the Right.";
                lbusingModelDB.Text = "Check that ModelDB is used by Something now.";
                BtnUsingModelDB.Text = "Check ModelDB";
                closeMessage = "KiesLogger will be closed.";
                
                lbDeleteRegitstyKeys.Text = "Delete RegistryKeys which i set before for collecting log.";
                btnDeleteRegitstyKeys.Text = "Delete Registry";
            }
            lbVer.Text = string.Format("Ver : {0}, dev : logger.dev@mail.example", programVer);
            btnScreenShot.Enabled = false;
        }

        /// <summary>
        /// An active collection is ended before the helper shuts down, so the monitor is not left
        /// running after the form goes away.
        /// </summary>
        void Form1_Disposed(object sender, EventArgs e)
        {
            if (IsCollectingNow == true)
            {
                if (null != kiesDebugMonitor)
                    kiesDebugMonitor.End();
                IsCollectingNow = false;
            }

            KiesLoggerHelper.End();
        }
        //------------------------------------------------------------------------------
        //Main 버튼 이벤트 처리 Code
        //------------------------------------------------------------------------------
        
        private static string osLanguage;

        /// <summary>
        /// Saves startScreen.png before monitoring begins. It then sets the process filter, handler
        /// and debug info list, and starts the monitor; IsCollectingNow is set last, so the buttons
        /// switch only after Start returns.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            Bitmap captureBitmap = ScreenCapture.Capture();
            captureBitmap.Save(string.Format("{0}\\startScreen.png", Path.TempSaveDirectoryPath), System.Drawing.Imaging.ImageFormat.Png);

            kiesDebugMonitor = KiesDebugMoniter.GetKiesDebugMoniter();
            
            kiesDebugMonitor.FilteredProcessList = KiesDebugMoniter.DefaultFilterdProcessList;
            kiesDebugMonitor.OnOutputDebugString += kiesDebugMonitor_OnOutputDebugString;
            kiesDebugMonitor.DebugInfoListUse = true;
            kiesDebugMonitor.Start();
            IsCollectingNow = true;

        }

        private void kiesDebugMonitor_OnOutputDebugString(int pid, string processName, string text)
        {
        }

        /// <summary>
        /// Stop is disabled at once so a second click can't launch another save thread. Saving runs
        /// off the UI thread so the form stays responsive while zipping.
        /// </summary>
        private void btnEnd_Click(object sender, EventArgs e)
        {
            btnEnd.Enabled = false;
            
            SavingLogFilesThread = new Thread(SaveLogFiles);
            SavingLogFilesThread.Start();
        }

        private static bool isSavingLogFiles = false;
        private static Thread SavingLogFilesThread = null;
        private static int MaxlbLogMessageLength = 30;

        /// <summary>
        /// Order matters: the monitor output, the copied info files and the end screenshot must all
        /// be in the temp folder before it is zipped and then deleted.
        /// </summary>
        void SaveLogFiles()
        {
          isSavingLogFiles = true;
          
            // On a retry after a cancelled dialog, IsCollectingNow is already false. The monitor
            // is then not ended or saved a second time, and its earlier output stays in the temp
            // folder.
            if (IsCollectingNow == true)
            {
                kiesDebugMonitor.End();
                kiesDebugMonitor.Save(Path.TempSaveDirectoryPath, "KiesDebugMessage");
                kiesDebugMonitor.ClearDebugInfoList();
            }

            KiesInfoCollector.CopyKiesInfoFilesTo();

            Bitmap captureBitmap = ScreenCapture.Capture();
          captureBitmap.Save(string.Format("{0}\\endScreen.png", Path.TempSaveDirectoryPath), System.Drawing.Imaging.ImageFormat.Png);
      
            SaveFileDialog SFD = new SaveFileDialog();

            // The suggested name is the current time with a trailing underscore; "hh" gives a
            // 12-hour clock.
            SFD.FileName = DateTime.Now.ToString("yyyyMMdd_hhmmss_");
            SFD.Filter += "zip File (.zip)|*.zip";
            
            DialogResult SFDShowDialogResult = DialogResult.None;
            // This method runs on the worker thread, so the dialog is shown on the UI thread
            // through Invoke and its result is captured by the closure.
            tabPage1.Invoke(new Action(() =>
            {
              SFDShowDialogResult = SFD.ShowDialog();
            }));

            // On Cancel nothing is zipped or deleted; the gathered files remain in the temp folder,
            // collection is flagged as stopped, and btnEnd is enabled again so saving can be retried.
            if (SFDShowDialogResult != DialogResult.OK)
              tabPage1.Invoke(new Action(() => { IsCollectingNow = false; btnEnd.Enabled = true; }));
            else
            {
              // Zips the temp save directory into the chosen file and tells the user. It then
              // clears the collecting state, removes the temp directory, and opens Explorer on the
              // zip's folder.
              KiesLoggerZip zipor = new KiesLoggerZip();
              zipor.CreateZip(SFD.FileName, Path.TempSaveDirectoryPath, true, "");

              MessageBox.Show("Save Complete~!");

              tabPage1.Invoke(new Action(() => { IsCollectingNow = false; }));

              try
              {
                // A failure to remove the temp directory is ignored, so the save still counts as
                // complete.
                System.IO.Directory.Delete(Path._tempDirectoryPath, true);
              }
              catch (Exception e)
              {
              }

              try
              {
                Process process = new Process();
                process.StartInfo.FileName = "explorer.exe";

                System.IO.FileInfo file = new System.IO.FileInfo(SFD.FileName);
                process.StartInfo.Arguments = file.DirectoryName;
                process.Start();
              }
              catch (Exception e)
              {
              }
            }

            isSavingLogFiles = false;
        }
        
        
        private void btnAbout_Click(object sender, EventArgs e)
        {
        }

        private void btnScreenShot_Click(object sender, EventArgs e)
        {
            Bitmap captureBitmap = ScreenCapture.Capture();
            // Names carry a timestamp down to the second, so captures in different seconds become
            // separate files in the temp folder.
            captureBitmap.Save(string.Format("{0}\\screenshot_{1}.png", Path.TempSaveDirectoryPath, DateTime.Now.ToString("yyyyMMdd_hhmmss_")), System.Drawing.Imaging.ImageFormat.Png);
            MessageBox.Show("Save Picture Complete!!");
        }

        private void btnCheckRight_Click(object sender, EventArgs e)
        {
            KiesLoggerHelper.CheckWhatRolesAre("KiesLogger");
        }

        /// <summary>
        /// Caches the culture's English name on first read; the result is true only for "Korean
        /// (Korea)".
        /// </summary>
        public static bool IsKoreanOS
        {
            get
            {
                if (string.IsNullOrEmpty(osLanguage))
                    osLanguage = System.Globalization.CultureInfo.CurrentCulture.EnglishName;

                if (osLanguage == "Korean (Korea)")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Both helper calls get false, then completion is reported in Korean or English.
        /// </summary>
        private void btnDeleteMSDB_Click(object sender, EventArgs e)
        {
            KiesLoggerHelper.DeleteMSDBFile(false);
            KiesLoggerHelper.DeleteThumbNailFolder(false);
            string msg = "삭제완료";

            if (IsKoreanOS == false)
              msg = "Delete Complated";

            MessageBox.Show(msg, "Kies Logger");
        }

        private void BtnUsingModelDB_Click(object sender, EventArgs e)
        {
            KiesLoggerHelper.CheckCanUseModelDB(true);
        }

        /// <summary>
        /// Shows the close message first, removes the registry values through the helper, then
        /// closes the main form; its Disposed handler then runs the collection and helper cleanup.
        /// </summary>
        private void btnDeleteRegitstyKeys_Click(object sender, EventArgs e)
        {
            MessageBox.Show(closeMessage, "KiesLogger");
            KiesLoggerHelper.DeleteRegistryInfo();
            this.Close();
        }

    }
}
