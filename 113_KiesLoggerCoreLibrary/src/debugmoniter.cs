/*
 * Captures debug output strings from running processes through the DbMon.NET monitor, keeps only
 * those from accepted process names, and passes each non-empty line to subscribers. It can also
 * keep the lines in memory, to be saved as a text log plus an HTML log of the "[NPSC]" send and
 * receive lines. The monitor callback puts each message on a shared static queue guarded by a spin
 * lock and schedules one thread-pool work item per message; that work item takes one entry off,
 * splits it into lines and raises the event. The file also holds KiesInfoFile implementations that
 * return memory-DB XML paths or a newly written environment report, plus registry value
 * descriptions and helpers that write or delete them.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Diagnostics;

namespace KiesLogger_CoreLibrary
{
    /// <summary>
    /// Returns the group table XML from the memory DB folder where it already sits, so nothing is
    /// copied and the temp-directory flag is false.
    /// </summary>
    public class GroupMemDBFilePath : KiesInfoFile
    {
        private string GroupDBFilePath
        {
            get
            {
                string filePath = string.Format("{0}\\{1}", Path.MemoryDBRootPath, "DS_PHONEBOOK_DT_GROUP.xml");

                // Returns null instead of a path when the file does not exist, so callers of
                // FilePath must handle null.
                if (File.Exists(filePath))
                    return filePath;
                else
                    return null;
            }
        }

        #region KiesInfoFile 멤버

        private bool _isFileInTempDirectoryAlready;

        public bool IsFileInTempDirectoryAlready
        {
            get { return _isFileInTempDirectoryAlready;  }
            set { _isFileInTempDirectoryAlready = value; }
        }

        public string FilePath
        {
            get
            {
                // Each read clears the flag, so it describes the file returned by the most recent
                // read.
                this.IsFileInTempDirectoryAlready = false;

                return GroupDBFilePath;
            }
        }

        #endregion
    }

    public class ComputerEnviromentFile : KiesInfoFile
    {
        /// <summary>
        /// Builds four CRLF-separated "name : value" lines: the OS version, the current Windows
        /// account name, the built-in roles that account belongs to, and the English name of the
        /// current culture.
        /// </summary>
        private string GetComputerEnviroment()
        {
            string OSInfo = string.Format("{0}", Environment.OSVersion);

            System.Security.Principal.WindowsIdentity userIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
            string userInfo = userIdentity.Name;

            string role = "";

            System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(userIdentity);

            // Every WindowsBuiltInRole value is tested, and each match is appended with a trailing
            // comma, for example "Administrator,User,". The role text stays empty when nothing
            // matches.
            foreach (System.Security.Principal.WindowsBuiltInRole role_var in Enum.GetValues(typeof(System.Security.Principal.WindowsBuiltInRole)))
            {
                if (principal.IsInRole(role_var))
                {
                    role += string.Format("{0},", role_var);
                }
            }

            string languageInfo = System.Globalization.CultureInfo.CurrentCulture.EnglishName;

            string result = string.Format("OS : {0}\r\nUserName : {1}\r\nUserRole : {2}\r\nLanguage : {3}", OSInfo, userInfo, role, languageInfo);

            return result;
        }

        #region KiesInfoFile 멤버

        private bool _isFileInTempDirectoryAlready;

        public bool IsFileInTempDirectoryAlready
        {
            get { return _isFileInTempDirectoryAlready;  }
            set { _isFileInTempDirectoryAlready = value; }
        }

        public string FilePath
        {
            get
            {
                // Each read rewrites User.txt in the temp directory with fresh text, replacing
                // earlier contents. The flag is set to true because this file lives in the temp
                // directory.
                string path = string.Format("{0}\\{1}", Path.TempDirectoryPath, "User.txt");

                File.WriteAllText(path, GetComputerEnviroment());

                this.IsFileInTempDirectoryAlready = true;

                return path;
            }
        }

        #endregion
    }

    public enum RootType
    {
        CURRENTUSER, LOCALMACHINE
    }

    public enum LOG_LEVEL
    {
        DEBUG, INFO, WARN, ERROR, FATAL
    }

    /// <summary>
    /// Describes one registry value to write or delete: the hive, the subkey under it, the value
    /// name, the data and its kind.
    /// </summary>
    public struct RegistryInfo
    {
        public RootType                       RootKeyType;
        public string                         SubKeyName;
        public string                         ValueName;
        public object                         Value;
        public Microsoft.Win32.RegistryValueKind ValueKind;

        public string RootKeyName
        {
            get
            {
                // Any RootType other than CURRENTUSER maps to HKEY_LOCAL_MACHINE.
                if (RootKeyType == RootType.CURRENTUSER)
                    return "HKEY_CURRENT_USER";
                else
                    return "HKEY_LOCAL_MACHINE";
            }
        }

        public string KeyName
        {
            get
            {
                // For example, CURRENTUSER with subkey "A\B" gives "HKEY_CURRENT_USER\A\B", the
                // full key form that Registry.SetValue accepts.
                return string.Format("{0}\\{1}", RootKeyName, SubKeyName);
            }
        }

        public RegistryInfo(RootType rootKeyType, string subKeyName, string valueName, object value, Microsoft.Win32.RegistryValueKind valueKind)
        {
            RootKeyType = rootKeyType;
            SubKeyName  = subKeyName;
            ValueName   = valueName;
            Value       = value;
            ValueKind   = valueKind;
        }

        public override String ToString()
        {
            return string.Format("{0}\\{1} : {2} : {3}", KeyName, ValueName, Value, ValueKind);
        }

    }
    
    public class RegistryPath
    {
        const string _kiesRegRoot              = @"Software\Quavilor\Kies";
        const string _kies20RegRoot            = @"Software\Quavilor\Kies2.0";
        const string _DebugViewerRegRoot       = @"Software\Quavilor\Kies\Debug";
        const string _kiesTestModeRegRoot      = @"Software\Quavilor\KiesTestMode";
        const string _torreVoDebugRegRoot = @"Software\Torrevo\Debug"; 
        const string _ssudmdmRegRoot           = @"SYSTEM\CurrentControlSet\Services\ssudmdm";
        const string _ssumdmdmParametersRoot = @"SYSTEM\CurrentControlSet\services\ssudmdm\parameters";

        /// <summary>
        /// Built on the first read of RegistryInfoDic, and the same instance is returned after
        /// that, so entries that callers add or remove persist for later readers.
        /// </summary>
        private static Dictionary<string, RegistryInfo> _registryInfoDic = null;

        public static Dictionary<string, RegistryInfo> RegistryInfoDic
        {
            get
            {
                if (null == _registryInfoDic)
                {
                    _registryInfoDic = new Dictionary<string, RegistryInfo>();
                    // The keys are the constant names written as strings. Writing the two
                    // LOCALMACHINE entries needs write access to HKEY_LOCAL_MACHINE.
                    _registryInfoDic.Add("_ssudmdmRegRoot", new RegistryInfo( RootType.LOCALMACHINE, _ssudmdmRegRoot,                  "STATIC_SETTING", 2, Microsoft.Win32.RegistryValueKind.DWord));
                    _registryInfoDic.Add("_ssumdmdmParametersRoot", new RegistryInfo(RootType.LOCALMACHINE, _ssumdmdmParametersRoot, "STATIC_SETTING", 2, Microsoft.Win32.RegistryValueKind.DWord));
                    _registryInfoDic.Add("_kies20RegRoot", new RegistryInfo( RootType.CURRENTUSER, _kies20RegRoot,            "LogLevel",       LOG_LEVEL.DEBUG, Microsoft.Win32.RegistryValueKind.DWord));
                }

                return _registryInfoDic;
            }
        }
        
    }

    public class RegistrySetter
    {
        /// <summary>
        /// Writes each entry with Registry.SetValue, which creates the key if it is missing. The
        /// method returns true once the loop finishes, and any exception from SetValue propagates
        /// instead of producing false.
        /// </summary>
        public static bool SettingRegistryValue(Dictionary<string, RegistryInfo> registryInfoDic)
        {
            foreach (var idx in registryInfoDic)
            {
                RegistryInfo rInfo = idx.Value;
                           
                Microsoft.Win32.Registry.SetValue(rInfo.KeyName, rInfo.ValueName, rInfo.Value, rInfo.ValueKind);
            }

            return true;
        }

        /// <summary>
        /// Removes only the named value and keeps its key. The subkey is opened for writing under
        /// the hive chosen by RootKeyType.
        /// </summary>
        public static bool DeleteRegistryValue(Dictionary<string, RegistryInfo> registryInfoDic)
        {
            foreach (var idx in registryInfoDic)
            {
                RegistryInfo rInfo = idx.Value;

                Microsoft.Win32.RegistryKey rootKey = (rInfo.RootKeyType == RootType.CURRENTUSER) ? Microsoft.Win32.Registry.CurrentUser : Microsoft.Win32.Registry.LocalMachine;

                // A key or value that is not there has nothing to delete.
                Microsoft.Win32.RegistryKey tmpKey = rootKey.OpenSubKey( rInfo.SubKeyName, true);
                if (tmpKey == null)
                    continue;

                // Passing false makes a missing value a no-op instead of an exception.
                tmpKey.DeleteValue(rInfo.ValueName, false);
                tmpKey.Close();
            }

            return true;
        }
    }


    /// <summary>
    /// Works the same way as the group file class, but for the phonebook table XML.
    /// </summary>
    public class PhonebookMemDBFile : KiesInfoFile
    {
        private string PhonbookDBFilePath
        {
            get
            {
                string filePath = string.Format("{0}\\{1}", Path.MemoryDBRootPath, "DS_PHONEBOOK_DT_PHONEBOOK.xml");

                if (File.Exists(filePath))
                    return filePath;
                else
                    return null;
            }
        }

        #region KiesInfoFile 멤버

        private bool _isFileInTempDirectoryAlready;

        public bool IsFileInTempDirectoryAlready
        {
            get { return _isFileInTempDirectoryAlready;  }
            set { _isFileInTempDirectoryAlready = value; }
        }

        public string FilePath
        {
            get
            {
                this.IsFileInTempDirectoryAlready = false;

                return PhonbookDBFilePath;
            }
        }

        #endregion
    }
    /// <summary>
    /// Resolves the same group XML file name as GroupMemDBFilePath and follows the same
    /// null-if-missing rule.
    /// </summary>
    public class GroupJoinMemDBFile : KiesInfoFile
    {
        private string GroupJoinDBFilePath
        {
            get
            {
                string filePath = string.Format("{0}\\{1}", Path.MemoryDBRootPath, "DS_PHONEBOOK_DT_GROUP.xml");

                if (File.Exists(filePath))
                    return filePath;
                else
                    return null;
            }
        }

        #region KiesInfoFile 멤버

        private bool _isFileInTempDirectoryAlready;

        public bool IsFileInTempDirectoryAlready
        {
            get { return _isFileInTempDirectoryAlready; }
            set { _isFileInTempDirectoryAlready = value; }
        }

        public string FilePath
        {
            get
            {                
                this.IsFileInTempDirectoryAlready = false;

                return GroupJoinDBFilePath;

            }
        }

        #endregion
    }

    /// <summary>
    /// A process-wide spin lock built on a 0/1 flag. It is not reentrant: a thread that calls Enter
    /// twice without calling Leave spins forever.
    /// </summary>
    public static class CriticalSection
    {
        private static int IsCriticalSection = 0;
        
        public static void Enter()
        {
            // Busy-waits until this thread is the one that turns the flag from 0 to 1, so only one
            // thread passes at a time.
            while(Interlocked.CompareExchange(ref IsCriticalSection, 1, 0) != 0)
            {
            }
        }

        public static void Leave()
        {
            // Resets the flag unconditionally, so only the thread that entered may call Leave;
            // otherwise it would release another thread's hold.
            Interlocked.Exchange(ref IsCriticalSection, 0);
        }
    }


    public class KiesDebugMoniter : IDisposable
    {
        /// <summary>
        /// Null or empty accepts every process. Otherwise names must equal an entry exactly
        /// (ordinal, case-sensitive), compared against Process.ProcessName, which has no ".exe".
        /// </summary>
        public List<string> FilteredProcessList;

        /// <summary>
        /// The single instance is created when the type loads. The constructor is protected, so
        /// callers obtain it through GetKiesDebugMoniter.
        /// </summary>
        private static KiesDebugMoniter     _kiesDebugMoniter = new KiesDebugMoniter();
        private static Queue<DebugStringClass> LogQueue          = new Queue<DebugStringClass>();
        /// <summary>
        /// Caches pid-to-name for accepted processes only. A rejected pid is looked up and filtered
        /// again on every message, and a cached pid keeps its first name.
        /// </summary>
        private static Dictionary<int, string> processSet         = new Dictionary<int, string>();       
        
        private bool _isWorking = false;
        
        private class DebugStringClass
        {
            public int    Pid;
            public string Text;

            public DebugStringClass(int pid, string text)
            {
                Pid  = pid;
                Text = text;
            }
        }

        protected KiesDebugMoniter()
        {
            // The handler is attached once for the instance's lifetime. End and Dispose stop the
            // monitor but do not detach it.
            DbMon.NET.DebugMonitor.OnOutputDebugString += new DbMon.NET.OnOutputDebugStringHandler(DebugMonitor_OnOutputDebugString);
        }

        public static KiesDebugMoniter GetKiesDebugMoniter()
        {
            return _kiesDebugMoniter;
        }

       
        public bool IsWorking
        {
            get
            {
                return _isWorking; 
            }
            set
            {
                _isWorking = value;
            }
        }

        /// <summary>
        /// Builds a new list on each read, so changes a caller makes do not affect later reads.
        /// </summary>
        public static List<string> DefaultFilterdProcessList
        {
            get 
            {
                List<string> ret = new List<string>();
                ret.Add("Kies");
                ret.Add("ConnectionManager");
                ret.Add("DeviceManager"); 
                return ret; 
            }
        
        }

        /// <summary>
        /// IsWorking becomes true only if the monitor starts. An ApplicationException is shown in a
        /// message box; other exceptions propagate to the caller.
        /// </summary>
        public void Start()
        {
            try
            {
                DbMon.NET.DebugMonitor.Start();
                IsWorking = true;
            }
            catch (ApplicationException ex)
            {              
                MessageBox.Show(ex.Message, "Failed to start DebugMonitor", MessageBoxButtons.OK);
            }
        }

        public void End()
        {
            try
            {
                // Does nothing unless Start succeeded, so calling End twice, or calling it without
                // Start, has no effect.
                if (IsWorking)
                {
                    DbMon.NET.DebugMonitor.Stop();
                    IsWorking = false;
                }
            }
            catch (ApplicationException ex)
            {                
                MessageBox.Show(ex.Message, "Failed to stop DebugMonitor", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Created on first access through DebugInfoList and filled only while DebugInfoListUse is
        /// true.
        /// </summary>
        private List<DebugInfo> _debugInfoList;

        public List<DebugInfo> DebugInfoList
        {
            get 
            {
                if (_debugInfoList == null)
                    _debugInfoList = new List<DebugInfo>();

                return _debugInfoList; 
            }
        }

        private bool _debugInfoListUse;

        public bool DebugInfoListUse
        {
            get
            {
                return _debugInfoListUse;
            }

            set
            {
                _debugInfoListUse = value;
            }
        }

        public void ClearDebugInfoList()
        {
            DebugInfoList.Clear();
        }

        /// <summary>
        /// Returns false without touching disk when the list is empty. Otherwise it creates or
        /// overwrites two files, for example ("C:\logs", "run1") gives C:\logs\run1_Log.txt and
        /// C:\logs\run1_SerialLog.html. Any exception yields false and can leave files partly
        /// written.
        /// </summary>
        public bool Save(string directoryPath, string fileName)
        {
            bool ret = false;
            if (DebugInfoList.Count > 0)
            {
                string path = string.Format("{0}\\{1}_Log.txt", directoryPath, fileName);
                string path2 = string.Format("{0}\\{1}_SerialLog.html", directoryPath, fileName);

                TextWriter tw = null;
                TextWriter tw2 = null;

                try
                {
                    tw = new StreamWriter( new FileStream( path, FileMode.Create));
                    tw2 = new StreamWriter(new FileStream(path2, FileMode.Create));
                    // The header opens a PRE/CODE block so that logged lines keep their spacing
                    // and line breaks.
                    string strHTML = "<html><head>\n";
                    strHTML += "<meta HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; CHARSET=UTF-8\">\n";
                    strHTML += "<meta name=\"DESCRIPTION\" CONTENT=\"Device Serial Log\">\n";
                    strHTML += "<meta name=\"GENERATOR\" CONTENT=\"Generator by Jordan\">\n";
                    strHTML += "<meta name=\"COPYLEFT\" content=\"Jordan.Lee\">\n";
                    strHTML += "<meta name=\"Author\" CONTENT=\"Jordan.Lee\">\n";
                    strHTML += "<title>MSG Device Serial Log</title>\n";
                    strHTML += "</head>\n";
                    strHTML += "<body>\n";
                    strHTML += "<PRE><CODE>";

                    tw2.WriteLine(strHTML);

                    foreach (DebugInfo dInfo in DebugInfoList)
                    {
                        if (dInfo != null)
                        {
                            // Null entries and empty messages are left out of both files.
                            if (!string.IsNullOrEmpty(dInfo.DebugMessage))
                            {
                                string strDebugMsg = dInfo.DebugMessage;

                                #region logfile

                                // The text log gets every remaining entry in DebugInfo.ToString
                                // form.
                                tw.WriteLine(dInfo.ToString());

                                #endregion 

                                #region serialLog.html

                                // The HTML log gets only lines beginning "[NPSC]-->" (red) or
                                // "[NPSC]<--" (blue). Any other message appears only in the text
                                // log.
                                if (strDebugMsg.StartsWith("[NPSC]-->"))
                                {
                                    tw2.Write("<FONT face=\"MS Gothic\" color=\"#ff0000\">");
                                    tw2.Write(strDebugMsg);
                                    tw2.Write("</B></FONT>");
                                    tw2.WriteLine();
                                }
                                else if (strDebugMsg.StartsWith("[NPSC]<--"))
                                {
                                    tw2.Write("<FONT face=\"MS Gothic\" color=\"#0000ff\">");
                                    tw2.Write(strDebugMsg);
                                    tw2.Write("</B></FONT>");
                                    tw2.WriteLine();
                                }

                                #endregion 
                            }
                        }
                    }

                    ret = true;
                }
                catch (Exception)
                {
                    ret = false;
                }
                finally
                {
                    // The writers are released in finally, so both files are closed even when
                    // writing fails.
                    if (tw != null)
                    {
                        tw.Dispose();
                        tw.Close();
                    }
                    if (tw2 != null)
                    {
                        tw2.Dispose();
                        tw2.Close();
                    }
                }
                
            }

            return ret;
        }

        public event KiesLoggerDebugStringHandler OnOutputDebugString;
        /// <summary>
        /// The first message from an unknown pid resolves its name and checks the filter. An
        /// accepted pid is cached so its later messages skip the check, and a rejected message
        /// returns without being queued.
        /// </summary>
        private void DebugMonitor_OnOutputDebugString(int pid, string text)
        {
            bool addProcess = false;
            
            if (!processSet.ContainsKey(pid))
            {
                string processName = GetProcessName(pid);

                if ((FilteredProcessList == null) || (FilteredProcessList.Count == 0)) 
                    addProcess = true;
                else
                {
                    foreach (string strIdx in FilteredProcessList)
                    {
                        if (processName.Equals(strIdx))
                        {
                            addProcess = true;  
                            break;
                        }
                    }                
                }

                if (addProcess)
                    processSet.Add(pid, processName);
                else
                    return;
            }

            // The queue is shared with thread-pool work items, so enqueuing happens under the
            // lock.
            CriticalSection.Enter();
            LogQueue.Enqueue(new DebugStringClass(pid, text));
            CriticalSection.Leave();

            // One work item is scheduled per message. Work items can run at the same time, so
            // subscribers may receive lines from different messages interleaved or out of arrival
            // order.
            ThreadPool.QueueUserWorkItem(item => { OutputDebugStringThread(); });
        }

        private void OutputDebugStringThread()
        {
            // The lock covers only the dequeue and is released before splitting and raising the
            // event, so slow subscribers do not hold up the monitor callback.
            CriticalSection.Enter();

            // With no subscriber attached, the entry stays queued for a later work item.
            if ((LogQueue.Count >= 0) && (OnOutputDebugString != null))
            {
                DebugStringClass debugInfo = LogQueue.Dequeue();

                CriticalSection.Leave();

                // CRLF becomes LF before splitting. For example, "a\r\nb\n\n" becomes "a\nb\n\n",
                // which splits into "a", "b", "", ""; the empty parts are skipped, so only a and b
                // are delivered.
                string text = debugInfo.Text.Replace("\r\n", "\n");

                foreach (string log in text.Split('\n'))
                {
                    // 빈 문자열( "" )는 넘기도록...
                    if (!string.IsNullOrEmpty(log))
                    {
                        if (DebugInfoListUse)
                            DebugInfoList.Add(new DebugInfo(System.DateTime.Now.ToString("HH:mm:ss"), debugInfo.Pid, processSet[debugInfo.Pid], log));

                        OnOutputDebugString(debugInfo.Pid, processSet[debugInfo.Pid], log);
                    }
                }
            }
            else
            {
                CriticalSection.Leave();
            }
        }

        // Helper methods
        string GetProcessName(int pid)
        {
            // A pid of -1 maps to the current process. A process that has exited or cannot be
            // opened yields "<exited>", and that name is then filtered like any other.
            if (pid == -1)
                return Process.GetCurrentProcess().ProcessName;
            try
            {
                return Process.GetProcessById(pid).ProcessName;
            }
            catch
            {
                return "<exited>";
            }
        }

        /// <summary>
        /// Only stops the monitor through End. The static instance and its event subscription
        /// remain.
        /// </summary>
        public void Dispose()
        {
            this.End();
        }
    }
}
