/*
 * Static setters fill the plugin, silent and argument fields before a run, and CheckHotFix is the
 * first step, which in silent mode runs KiesUpdateProcess itself. KiesUpdateProcess chains the
 * steps in a fixed order: take or read the item list, keep the items that need work, check free
 * space, download, extract, check for running programs, then install. The list entries travel
 * through every step, and DownloadFiles rewrites each entry's downloadPath to the local copy that
 * ExtractFiles then opens. Working files go into Download, Extract and Backup folders under the
 * temp root, each mirroring the item's path. Only an empty list, an install failure, success or an
 * exception end with completeEvent; the other early returns raise none.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using CabLib;
using ICSharpCode.SharpZipLib.Checksum;
using Microsoft.Win32;

namespace Kies.MainUpdate.Util
{
    /// <summary>
    /// Live update of the installed program: reads the update list (MS_Update_Main.xml) that lies in
    /// the update temp folder, finds the files whose CRC differs from the installed ones, downloads
    /// their cabinets, extracts and installs them, and puts the old files back if installing fails.
    /// Runs on a worker thread; the update window follows it through the events and answers the
    /// popups (the thread is suspended meanwhile) through bConnectIntetnet and IsThreadStop.
    /// </summary>
    public class LiveUpdateProcess
    {
        /// <summary>
        /// Values of bConnectIntetnet: the window sets CONNECT_INTERNET_BY_USER while the download
        /// loop waits in internetCheckPopup, and any other value ends the download.
        /// </summary>
        public enum CONNECT_INTERNET_STATUS
        {
            WAIT_CONNECT_INTERNET_BY_USER = 0,
            CONNECT_INTERNET_BY_USER,
        }

        /// <summary>
        /// Registry key that supplies InstallPath and the default UpdateURL, and receives
        /// UpdateVersion.
        /// </summary>
        private const string REG_ROOT = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0";
        private const string UPDATE_LIST = "MS_Update_Main.xml";

        // set once by the update program from its command line
        private static IList<FileInfo_S> _pluginList = new List<FileInfo_S>();
        private static bool _isPluginUpdateMode = false;
        private static bool _isSilentUpdateMode = false;
        private static string _silentUpdatePath = string.Empty;
        private static string _silentUpdateVersion = string.Empty;
        private static string _updateStatus = string.Empty;
        private static string _updateURL = string.Empty;
        private static string _updateSDKVersion = string.Empty;
        private static string _localVersion = string.Empty;
        private static string _serverURL = string.Empty;
        private static bool _isUpdateWithParameter = false;

        /// <summary>
        /// While this is empty, CombinePath yields relative folders such as "Download", resolved
        /// against the current directory.
        /// </summary>
        private string _updateTempFolderRoot = "";
        private string _updateMode = "A";
        /// <summary>
        /// Read between files and in the retry loops; the window's answer to a popup can set it,
        /// and the next check then ends the run.
        /// </summary>
        private bool _isThreadStop = false;
        private HttpClient _httpDownloader = new HttpClient();
        private MyLog _log = new MyLog();

        /// <summary>
        /// A public field the window writes while the update thread waits in internetCheckPopup;
        /// DownloadFiles resets it to WAIT before each popup so an earlier answer is not reused.
        /// </summary>
        public int bConnectIntetnet = (int)CONNECT_INTERNET_STATUS.WAIT_CONNECT_INTERNET_BY_USER;

        public event DownloadStartEventHandler downloadStartEvent;
        public event FileDownloadStatusEventHandler fileDownloadEvent;
        public event FileCheckStatusEventHandler fileCheckEvent;
        public event InstallStartEventHandler installStartEvent;
        public event CabinetNextExtractEventHandler cabinetExtractEvent;
        public event InstallRunEventHandler installRunEvent;
        public event CompleteEventHandler completeEvent;
        public event InternetCheckEventHandler internetCheckPopup;
        public event FileSizeCheckEventHandler fileSizeCheckPopup;
        public event KillProccessCheckEventHandler killProccessCheckPopup;
        public event DeleteFileCheckEventHandler deleteFileCheckPopup;
        public event FileCopyCheckEventHandler fileCopyCheckPopup;
        public event HotFixInstallStartEventHandler hotFixInstallStartEvent;
        public event HotFixInstallRunEventHandler hotFixInstallRunEvent;
        public event HotFixInstallCompleteEventHandler hotFixInstallCompleteEvent;
        public event SilentInstallStartEventHandler silentInstallStartEvent;
        public event FileRollBackStartEventHandler fileRollBakcStartEvent;
        public event FileRollBackRunEventHandler fileRollBackRunEvent;
        public event FileRollBackCompleteEventHandler fileRollBackCompleteEvent;

        public LiveUpdateProcess()
        {
            // Relays the downloader's progress through this object's own fileDownloadEvent, so the
            // window needs to subscribe only here.
            _httpDownloader.fileDownloadEvent += delegate(double downSize, string fileName)
            {
                if (fileDownloadEvent != null) fileDownloadEvent(downSize, fileName);
            };
        }

        /// <summary>
        /// Folder that holds the update list; downloads, extracted files and backups go below it.
        /// </summary>
        public string UpdateTempFolderPath
        {
            set { _updateTempFolderRoot = value; }
        }

        /// <summary>
        /// "A" for the live server, "T" for the test server.
        /// </summary>
        public string UpdateMode
        {
            set { _updateMode = value; }
        }

        public bool IsThreadStop
        {
            // Passes the flag on to the downloader as well, so a download in progress also sees
            // the stop.
            set
            {
                _isThreadStop = value;
                _httpDownloader.IsThreadStop = value;
            }
        }

        public static void SetList(IList<FileInfo_S> pluginList, bool isPluginUpdateMode)
        {
            _pluginList = pluginList;
            _isPluginUpdateMode = isPluginUpdateMode;
        }

        public static void SetSilentUpdateData(bool isSilentUpdateMode, string silentUpdatePath, string silentUpdateVersion)
        {
            _isSilentUpdateMode = isSilentUpdateMode;
            _silentUpdatePath = silentUpdatePath;
            _silentUpdateVersion = silentUpdateVersion;
        }

        public static void SetPluginArgument(string updateStatus, string updateURL, string updateSDKVersion,
                                             string localVersion, string serverURL, bool isUpdateWithParameter)
        {
            _updateStatus = updateStatus;
            _updateURL = updateURL;
            _updateSDKVersion = updateSDKVersion;
            _localVersion = localVersion;
            _serverURL = serverURL;
            _isUpdateWithParameter = isUpdateWithParameter;
        }

        public bool DownloadEULAFile(string fileUrl, string filePath)
        {
            // Creates the save path's folder first; the result is the downloader's success flag.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            return _httpDownloader.DownloadOneFileNonUac(fileUrl, filePath);
        }

        /// <summary>
        /// First step of the update thread. The runtime hotfix that the window names (4.0.30319.395)
        /// is part of every later runtime, so there is nothing to install before the update itself;
        /// a silent update goes on to the update at once, as its window waits for no step.
        /// </summary>
        public void CheckHotFix()
        {
            // In silent mode the whole update runs inside this call. Otherwise only the start and
            // complete events and a log line happen here, and KiesUpdateProcess is not run.
            if (_isSilentUpdateMode)
            {
                if (silentInstallStartEvent != null) silentInstallStartEvent(_silentUpdateVersion);
                KiesUpdateProcess();
                return;
            }

            if (hotFixInstallStartEvent != null) hotFixInstallStartEvent();
            _log.WriteLog("Runtime version = " + Environment.Version);
            if (hotFixInstallCompleteEvent != null) hotFixInstallCompleteEvent();
        }

        public void KiesUpdateProcess()
        {
            // Declared outside the try so the catch can still report whatever version was known
            // when the failure happened.
            string version = "";
            try
            {
                // If the key is missing, GetValue gives null, and CombinePath later treats a null
                // root as "".
                string installRoot = Registry.GetValue(REG_ROOT, "InstallPath", "") as string;
                // An update URL passed in as an argument takes precedence over the registry one.
                string baseUrl = string.IsNullOrEmpty(_updateURL) ? Registry.GetValue(REG_ROOT, "UpdateURL", "") as string : _updateURL;
                List<FileInfo_S> items;

                // Plugin mode takes its items and version from the static fields instead of
                // reading the XML list.
                if (_isPluginUpdateMode)
                {
                    items = new List<FileInfo_S>(_pluginList);
                    version = _localVersion;
                }
                else
                {
                    // A silent update reads the list from its own folder when the list exists
                    // there, and otherwise from the temp folder.
                    string listFolder = _isSilentUpdateMode && File.Exists(CombinePath(_silentUpdatePath, UPDATE_LIST)) ? _silentUpdatePath : _updateTempFolderRoot;
                    items = ReadUpdateList(CombinePath(listFolder, UPDATE_LIST), ref version);
                    // A non-empty silent version overrides the MSVERSION read from the list.
                    if (_isSilentUpdateMode && _silentUpdateVersion != "")
                        version = _silentUpdateVersion;
                }
                // Written before any file is checked, so it is stored even when everything turns
                // out to be up to date.
                Registry.SetValue(REG_ROOT, "UpdateVersion", version);

                List<FileInfo_S> updateList = CheckFiles(items, installRoot);
                // A stop during the check ends the run without any completeEvent.
                if (_isThreadStop)
                    return;
                if (updateList.Count == 0)
                {
                    if (completeEvent != null) completeEvent((uint)UPDATE_RESULT.LOCALIS_LATEST, version, "");
                    return;
                }

                // Short-circuit order: free space is checked before anything is downloaded. On
                // failure each step has already raised its own popup, and no completeEvent
                // follows.
                if (!CheckDiskSize(updateList, installRoot) || !DownloadFiles(updateList, baseUrl, version))
                    return;

                if (installStartEvent != null) installStartEvent(updateList.Count);
                // Running programs are checked only after extraction; since nothing is installed
                // yet, returning here leaves the installed files untouched.
                if (!ExtractFiles(updateList) || !CheckRunningProcess(updateList))
                    return;

                // A false result means InstallFiles has already rolled back what it changed.
                if (!InstallFiles(updateList, installRoot))
                {
                    if (completeEvent != null) completeEvent((uint)UPDATE_RESULT.FILE_ACCESS_FAIL, version, "");
                    return;
                }

                if (completeEvent != null) completeEvent((uint)UPDATE_RESULT.COMPLETE_END, version, "");
            }
            catch (Exception e)
            {
                _log.WriteLog(e.ToString());
                if (completeEvent != null) completeEvent((uint)UPDATE_RESULT.FAIL, version, "");
            }
        }

        /// <summary>
        /// Items of every GROUP but the EULA groups, which the window fetches itself.
        /// </summary>
        private List<FileInfo_S> ReadUpdateList(string listPath, ref string version)
        {
            List<FileInfo_S> items = new List<FileInfo_S>();
            XmlDocument doc = new XmlDocument();
            // With no resolver, the loader fetches no external DTDs or entities named in the list.
            doc.XmlResolver = null;
            doc.Load(listPath);

            XmlNode versionNode = doc.SelectSingleNode("/MS_UPDATE/HEAD/MSVERSION");
            // When the node is missing, version keeps the value it came in with.
            if (versionNode != null)
                version = versionNode.InnerText;

            foreach (XmlNode group in doc.SelectNodes("/MS_UPDATE/BODY/GROUP"))
            {
                XmlAttribute groupName = group.Attributes["NAME"];
                // Group names are matched case-insensitively by prefix, so "/Eula" and "/EULA_x"
                // are both skipped.
                if (groupName != null && groupName.Value.StartsWith("/EULA", StringComparison.OrdinalIgnoreCase))
                    continue;

                foreach (XmlNode itemNode in group.SelectNodes("ITEM"))
                {
                    FileInfo_S info = new FileInfo_S();
                    info.fileCabName = itemNode.Attributes["NAME"] != null ? itemNode.Attributes["NAME"].Value : "";
                    info.fileRealName = itemNode.Attributes["REALNAME"] != null ? itemNode.Attributes["REALNAME"].Value : "";
                    // FCOPY is the attribute an item keeps when it has no ATTRIBUTE child.
                    info.fileAttribute = (uint)FILE_ATTRIBUTE.FCOPY;
                    foreach (XmlNode node in itemNode.ChildNodes)
                    {
                        switch (node.LocalName)
                        {
                            // A PATH of "/" means the root and becomes "".
                            case "PATH": info.filePath = node.InnerText == "/" ? "" : node.InnerText; break;
                            // ATTRIBUTE and CRC are parsed as hex ("1A" gives 26), and the sizes
                            // as decimal; malformed text throws and ends the run as FAIL.
                            case "ATTRIBUTE": info.fileAttribute = Convert.ToUInt32(node.InnerText, 16); break;
                            case "REALSIZE": info.realSize = uint.Parse(node.InnerText); break;
                            case "CABSIZE": info.cabSize = uint.Parse(node.InnerText); break;
                            case "CRC": info.CRC = Convert.ToUInt32(node.InnerText, 16); break;
                        }
                    }
                    if (IsForThisSystem(info.fileAttribute))
                        items.Add(info);
                }
            }
            return items;
        }

        private static bool IsForThisSystem(uint attribute)
        {
            // For each pair of bits, an item that names either bit must name the bit of this
            // system, and an item that names neither bit passes. For example, FX86 alone on a
            // 64-bit OS is rejected, while FX86|FX64 is kept.
            uint bits = (uint)(FILE_ATTRIBUTE.FX86 | FILE_ATTRIBUTE.FX64);
            if ((attribute & bits) != 0 &&
                (attribute & (uint)(Environment.Is64BitOperatingSystem ? FILE_ATTRIBUTE.FX64 : FILE_ATTRIBUTE.FX86)) == 0)
                return false;

            bits = (uint)(FILE_ATTRIBUTE.FXP | FILE_ATTRIBUTE.FVISTA);
            // OS major version 6 or higher counts as FVISTA, anything lower as FXP.
            if ((attribute & bits) != 0 &&
                (attribute & (uint)(Environment.OSVersion.Version.Major >= 6 ? FILE_ATTRIBUTE.FVISTA : FILE_ATTRIBUTE.FXP)) == 0)
                return false;
            return true;
        }

        /// <summary>
        /// The files to update: those to delete, plugins, and those whose installed copy is missing
        /// or has another CRC than the list gives.
        /// </summary>
        private List<FileInfo_S> CheckFiles(List<FileInfo_S> items, string installRoot)
        {
            List<FileInfo_S> updateList = new List<FileInfo_S>();
            for (int i = 0; i < items.Count; i++)
            {
                // Stopping returns the partial list; the caller tests the flag before using it.
                if (_isThreadStop)
                    break;
                FileInfo_S info = items[i];
                if (fileCheckEvent != null) fileCheckEvent(info.fileRealName, i + 1, items.Count);

                string localPath = GetInstallPath(info, installRoot);
                // A delete entry needs work only if its file is still there.
                if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.FDELETE) != 0)
                {
                    if (File.Exists(localPath))
                        updateList.Add(info);
                }
                else if (_isPluginUpdateMode || !File.Exists(localPath) || GetFileCrc(localPath) != info.CRC)
                {
                    updateList.Add(info);
                }
            }
            return updateList;
        }

        private static uint GetFileCrc(string filePath)
        {
            Crc32 crc = new Crc32();
            // The whole file is read into memory to compute its CRC.
            crc.Update(File.ReadAllBytes(filePath));
            return (uint)crc.Value;
        }

        private bool CheckDiskSize(List<FileInfo_S> updateList, string installRoot)
        {
            long needSize = 0;
            // Both sizes are summed for every entry, delete entries included; for example, two
            // files of 100 real and 40 cab bytes each need 280.
            foreach (FileInfo_S info in updateList)
                needSize += info.realSize + info.cabSize;

            long freeSize;
            try
            {
                // This reads free space on the drive of the install root, with a relative root
                // resolved against the current directory; if it cannot be read, the update goes
                // ahead.
                freeSize = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(installRoot))).AvailableFreeSpace;
            }
            catch (Exception e)
            {
                _log.WriteLog("Free space unknown : " + e.Message);
                return true;
            }
            if (freeSize >= needSize)
                return true;

            if (fileSizeCheckPopup != null) fileSizeCheckPopup();
            return false;
        }

        private bool DownloadFiles(List<FileInfo_S> updateList, string baseUrl, string version)
        {
            double totalSize = 0;
            foreach (FileInfo_S info in updateList)
                totalSize += info.cabSize;
            if (downloadStartEvent != null) downloadStartEvent(totalSize, version);

            for (int i = 0; i < updateList.Count; i++)
            {
                FileInfo_S info = updateList[i];
                if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.FDELETE) != 0)
                    continue;

                // Path separators are normalised for the URL: with path "\Plugins\Sub\", cab
                // "a.cab" and base "root/", the URL becomes "root/Plugins/Sub/a.cab".
                string subPath = (info.filePath ?? "").Replace("\\", "/").Trim('/');
                string url = _isPluginUpdateMode ? info.downloadPath
                                                 : baseUrl.TrimEnd('/') + "/" + (subPath.Length > 0 ? subPath + "/" : "") + info.fileCabName;
                if (_isPluginUpdateMode)
                    info.fileCabName = Path.GetFileName(new Uri(url).LocalPath);
                string savePath = CombinePath(_updateTempFolderRoot, "Download", info.filePath, info.fileCabName);
                // downloadPath now holds the local copy, and the entry is written back into the
                // list because ExtractFiles reads downloadPath from there.
                info.downloadPath = savePath;
                updateList[i] = info;
                Directory.CreateDirectory(Path.GetDirectoryName(savePath));

                if (_isSilentUpdateMode)
                {
                    // A silent update copies the cabinet from its own folder instead of
                    // downloading it, overwriting any earlier copy.
                    File.Copy(CombinePath(_silentUpdatePath, info.filePath, info.fileCabName), savePath, true);
                    continue;
                }

                // Retries the same file for as long as the window answers each failure's popup
                // with CONNECT_INTERNET_BY_USER; a stop or any other answer ends the download.
                while (!_httpDownloader.DownloadOneFileNonUac(url, savePath))
                {
                    _log.WriteLog("Download fail : " + url);
                    bConnectIntetnet = (int)CONNECT_INTERNET_STATUS.WAIT_CONNECT_INTERNET_BY_USER;
                    if (internetCheckPopup != null) internetCheckPopup();
                    if (_isThreadStop || bConnectIntetnet != (int)CONNECT_INTERNET_STATUS.CONNECT_INTERNET_BY_USER)
                        return false;
                }
            }
            // A stop that comes after the last file still makes the download count as failed.
            return !_isThreadStop;
        }

        /// <summary>
        /// Cabinets are unpacked into Extract; a download that is no cabinet goes there as it is.
        /// </summary>
        private bool ExtractFiles(List<FileInfo_S> updateList)
        {
            Extract extract = new Extract();
            // Reports each file taken out of a cabinet by its name alone.
            extract.evAfterCopyFile += delegate(string fileName, byte[] extractMem)
            {
                if (cabinetExtractEvent != null) cabinetExtractEvent(Path.GetFileName(fileName));
            };

            foreach (FileInfo_S info in updateList)
            {
                if (_isThreadStop)
                    return false;
                if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.FDELETE) != 0)
                    continue;

                string extractFolder = CombinePath(_updateTempFolderRoot, "Extract", info.filePath);
                Directory.CreateDirectory(extractFolder);
                // Only a ".cab" file is unpacked; any other download is copied under fileRealName,
                // which is the name InstallFiles looks for.
                if (info.downloadPath.EndsWith(".cab", StringComparison.OrdinalIgnoreCase))
                {
                    extract.ExtractFile(info.downloadPath, extractFolder);
                }
                else
                {
                    File.Copy(info.downloadPath, CombinePath(extractFolder, info.fileRealName), true);
                    if (cabinetExtractEvent != null) cabinetExtractEvent(info.fileRealName);
                }
            }
            return true;
        }

        /// <summary>
        /// A program that is to be replaced must not be running.
        /// </summary>
        private bool CheckRunningProcess(List<FileInfo_S> updateList)
        {
            foreach (FileInfo_S info in updateList)
            {
                if (!info.fileRealName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                    continue;
                // Processes are matched by name alone, not path ("Agent.exe" matches any running
                // "Agent"), and the first match stops the install.
                if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(info.fileRealName)).Length > 0)
                {
                    if (killProccessCheckPopup != null) killProccessCheckPopup(info.fileRealName);
                    return false;
                }
            }
            return true;
        }

        private bool InstallFiles(List<FileInfo_S> updateList, string installRoot)
        {
            string backupRoot = CombinePath(_updateTempFolderRoot, "Backup");
            // Holds pairs of installed path and backup path (null when no file existed before), in
            // install order, for RollBack.
            List<KeyValuePair<string, string>> done = new List<KeyValuePair<string, string>>();

            foreach (FileInfo_S info in updateList)
            {
                string destPath = GetInstallPath(info, installRoot);
                string backupPath = CombinePath(backupRoot, info.filePath, info.fileRealName);
                try
                {
                    if (File.Exists(destPath))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(backupPath));
                        File.Copy(destPath, backupPath, true);
                    }
                    else
                    {
                        // A null backup tells RollBack to delete the file rather than restore it.
                        backupPath = null;
                    }

                    if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.FDELETE) != 0)
                    {
                        // Delete entries are backed up first so a rollback can bring them back.
                        DeleteFile(destPath);
                        done.Add(new KeyValuePair<string, string>(destPath, backupPath));
                        continue;
                    }

                    bool isRun = (info.fileAttribute & (uint)(FILE_ATTRIBUTE.FEXECUTE | FILE_ATTRIBUTE.FREGISTER)) != 0;
                    if (installRunEvent != null) installRunEvent(info.fileRealName, isRun);
                    Directory.CreateDirectory(Path.GetDirectoryName(destPath));
                    // The source is looked up in Extract by fileRealName, so the cabinet must
                    // contain a file with exactly that name.
                    File.Copy(CombinePath(_updateTempFolderRoot, "Extract", info.filePath, info.fileRealName), destPath, true);
                    done.Add(new KeyValuePair<string, string>(destPath, backupPath));

                    // FREGISTER takes precedence over FEXECUTE; regsvr32 /s registers the file
                    // without showing dialogs.
                    if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.FREGISTER) != 0)
                        RunAndWait("regsvr32", "/s \"" + destPath + "\"");
                    else if ((info.fileAttribute & (uint)FILE_ATTRIBUTE.FEXECUTE) != 0)
                        RunAndWait(destPath, "");
                }
                catch (Exception e)
                {
                    _log.WriteLog("Install fail : " + destPath + " " + e.Message);
                    if (fileCopyCheckPopup != null) fileCopyCheckPopup();
                    RollBack(done);
                    return false;
                }
            }
            return true;
        }

        private void DeleteFile(string filePath)
        {
            // Retries until the file is gone, raising a popup after each failure; once the stop
            // flag is set the error is rethrown, and InstallFiles rolls back.
            while (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception e)
                {
                    _log.WriteLog("Delete fail : " + filePath + " " + e.Message);
                    if (deleteFileCheckPopup != null) deleteFileCheckPopup(Path.GetFileName(filePath));
                    if (_isThreadStop)
                        throw;
                }
            }
        }

        /// <summary>
        /// Puts back what was there before, newest first: the backup, or no file where there was none.
        /// </summary>
        private void RollBack(List<KeyValuePair<string, string>> done)
        {
            if (fileRollBakcStartEvent != null) fileRollBakcStartEvent(done.Count);
            // Restores newest first; a failed restore is logged, and the loop still moves on and
            // reports every entry.
            for (int i = done.Count - 1; i >= 0; i--)
            {
                try
                {
                    if (done[i].Value != null)
                        File.Copy(done[i].Value, done[i].Key, true);
                    else if (File.Exists(done[i].Key))
                        File.Delete(done[i].Key);
                }
                catch (Exception e)
                {
                    _log.WriteLog("Restore fail : " + done[i].Key + " " + e.Message);
                }
                if (fileRollBackRunEvent != null) fileRollBackRunEvent(Path.GetFileName(done[i].Key));
            }
            if (fileRollBackCompleteEvent != null) fileRollBackCompleteEvent();
        }

        private void RunAndWait(string fileName, string arguments)
        {
            // Without the shell, fileName must be an executable; the install waits for it to exit,
            // and its exit code is not read.
            using (Process process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
            }
        }

        /// <summary>
        /// Where a file of the list is installed: below the install folder, or for the system,
        /// program files, application data and Windows attributes below that folder, the first
        /// part of its path naming the root.
        /// </summary>
        private static string GetInstallPath(FileInfo_S info, string installRoot)
        {
            string root = installRoot;
            string subPath = info.filePath ?? "";
            Environment.SpecialFolder folder;
            // For example, FPROGRAMFILES with path "\Common\Sub" and name "x.dll" drops "Common"
            // and gives ProgramFiles\Sub\x.dll, while a path without a separator gives
            // ProgramFiles\x.dll.
            if (TryGetSpecialFolder(info.fileAttribute, out folder))
            {
                root = Environment.GetFolderPath(folder);
                subPath = subPath.TrimStart('\\', '/');
                int idx = subPath.IndexOfAny(new char[] { '\\', '/' });
                subPath = idx < 0 ? "" : subPath.Substring(idx + 1);
            }
            return CombinePath(root, subPath, info.fileRealName);
        }

        private static bool TryGetSpecialFolder(uint attribute, out Environment.SpecialFolder folder)
        {
            folder = Environment.SpecialFolder.System;
            // When several folder bits are set, the first match wins, in this order: System,
            // ProgramFiles, ApplicationData, CommonApplicationData, Windows.
            if ((attribute & (uint)FILE_ATTRIBUTE.FSYSTEM32) != 0)
                folder = Environment.SpecialFolder.System;
            else if ((attribute & (uint)FILE_ATTRIBUTE.FPROGRAMFILES) != 0)
                folder = Environment.SpecialFolder.ProgramFiles;
            else if ((attribute & (uint)FILE_ATTRIBUTE.FAPPDATA) != 0)
                folder = Environment.SpecialFolder.ApplicationData;
            else if ((attribute & (uint)FILE_ATTRIBUTE.FCOMMONAPPDATA) != 0)
                folder = Environment.SpecialFolder.CommonApplicationData;
            else if ((attribute & (uint)FILE_ATTRIBUTE.FWINDOWS) != 0)
                folder = Environment.SpecialFolder.Windows;
            else
                return false;
            return true;
        }

        /// <summary>
        /// Joins a root with relative parts that the update list writes with '\' or '/'.
        /// </summary>
        private static string CombinePath(string root, params string[] parts)
        {
            // A null root counts as "", null parts are skipped, and empty pieces are dropped, so
            // CombinePath("T", "\a\\b/", "x.cab") gives T\a\b\x.cab.
            string path = root ?? "";
            foreach (string part in parts)
            {
                if (part == null)
                    continue;
                foreach (string piece in part.Split('\\', '/'))
                {
                    if (piece.Length > 0)
                        path = Path.Combine(path, piece);
                }
            }
            return path;
        }
    }
}
