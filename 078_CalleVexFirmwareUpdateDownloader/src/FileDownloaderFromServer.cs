/*
 * Downloads a firmware package over HTTP into a temp file, then runs it through decryption and
 * unzip on background threads, and reports every step through one caller-supplied callback.
 * StartDownload runs the download on the caller's thread while a checker thread watches for
 * stalls. Decryption then runs on its own thread, and its crypt callbacks start the unzip thread,
 * which sets UpgradeFilePath and reports Finish. The threads share _downState, which moves from
 * DOWNLOAD to DECRYPT, UNZIP and FINISH. Temp paths are kept in fields so the delete methods can
 * later remove the binary, the zip and the extracted folder.
 */
using System;
using System.IO;
using System.Net;

using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using FUSCryptLib;
using Microsoft.Win32;

using CalleVex.FirmwareUpdate.Common;

namespace CalleVex.FirmwareUpdate.Downloader
{
    public partial class FileDownloaderFromServer
    {
        /// <summary>
        /// Event codes passed as the first argument of DownResultFunc. For DownloadError the
        /// progress argument carries a small error code instead of a percentage: 1 for low disk
        /// space, 2 for an exception and 3 for a failed, missing or stalled download.
        /// </summary>
        public enum DownInfo : int
        {
            NoDevice = 0,
            DownloadError,
            DownStart,
            Progress,
            FileStart,
            FileEnd,
            CryptStart,
            CryptoEnd,
            CryptoError,
            UnzipStart,
            Finish
        }

        public delegate void DownResultFunc(DownInfo ex, double progress, string displayStr);

        /// <summary>
        /// Decryption progress fills the range 70 to 90, and UncompressThread jumps straight to 100
        /// when it finishes.
        /// </summary>
        private const double DOWN_PROGRESS_MAX = 70.0;					// Down로드 진행 상황 수치는 0 ~ 70 그리고 나머지 Decrypt + Unzip = 30. 누적하여 100으로 설정됨.
        private const int PROGRESS_TIMEOUT = 30000;                     // 30초를 다운로드 PROGRESS의 TIMEOUT 설정으로 함. - ProgressChecker 쓰레드용 
        private const int WAIT_TIME_THREAD_KILL = 3000;                 // 강제 Thread Kill 시 안전하게 3초 Sleep해서 Process정지한 Thread를 Kill.

        private enum DownState
        {
            DOWNLOAD = 0,
            DECRYPT,
            UNZIP,
            FINISH
        }

        /// <summary>
        /// InternetGetConnectedState fills in these flags, but IsNetworkAvailable uses only the
        /// bool that the call returns.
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
        /// Open only while DownloadOneFile is writing. It is kept in a field so CancelDownload can
        /// close it from another thread; the next Write then throws and the download ends with
        /// false.
        /// </summary>
        private FileStream _fileStream;
        /// <summary>
        /// ProgressChecker reads this on its own thread, and any value other than DOWNLOAD ends its
        /// loop.
        /// </summary>
        private DownState _downState;
        /// <summary>
        /// Multicast delegate. StartDownload adds to it with +=, so calling StartDownload twice on
        /// one instance delivers each report twice.
        /// </summary>
        private DownResultFunc _resultFunc;
        private CryptMngr _crypt;

        /// <summary>
        /// Path of the downloaded binary. In service-center mode it is a fixed name in the temp
        /// folder, otherwise it comes from GetTempFileName, and it is EmergencyFilePath when an
        /// existing binary is reused.
        /// </summary>
        private string _tmpFilePath;
        /// <summary>
        /// UncompressThread builds _tmpZipFolderPath by appending "folder" to this path.
        /// </summary>
        private string _tmpZipFilePath;
        private string _tmpZipFolderPath;

        private Thread _uncompressThread;
        private Thread _decryptThread;
        private Thread _progressCheckerThread;

        /// <summary>
        /// Set by the first DeleteFileFor* call, so the delete work runs at most once per instance.
        /// </summary>
        private bool _deletedByUser;
        /// <summary>
        /// True only for instances built with the UpdateDeviceInfo constructor; while true, every
        /// delete path leaves the temp files in place.
        /// </summary>
        private bool _localTest;

        private UpdateDeviceInfo _updateInfo;
        /// <summary>
        /// Heartbeat flag. DownloadOneFile sets it after each chunk and ProgressChecker clears it
        /// after each wait. It starts true, so the first 30-second window never fails.
        /// </summary>
        private bool _isDownloading = true;


        [System.Runtime.InteropServices.DllImport("WININET", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);

        public string BinaryFilePath
        {
            get { return _tmpFilePath; }
        }

        public string BinaryZipFolderPath
        {
            get { return _tmpZipFolderPath; }
        }

        /// <summary>
        /// Returns the WinINet connected-state result. DownloadOneFile checks it before the request
        /// and before every read.
        /// </summary>
        public bool IsNetworkAvailable()
        {
            InternetConnectionState flags = 0;
            bool result = InternetGetConnectedState(ref flags, 0);

            return result;
        }

        /// <summary>
        /// Streams serverFilePath to saveFilePath in 1 KB chunks, reports progress after each
        /// chunk, and returns true when the response stream ends. Any exception, including a lost
        /// network or a timeout, is logged and turned into false, and the response is closed in
        /// every case. Example: with a ContentLength of 2,048,000 bytes, the report after 1,024,000
        /// bytes is 0.5 × 70 = 35.
        /// </summary>
        public bool DownloadOneFile(string serverFilePath, string saveFilePath)
        {
            long curFileSize = 0;
            long ellapsedDataSize = 0;

            Path.GetFileName(saveFilePath);
            long ticks;
            long chkFileSize;
            long ellapsedTick;

            int readCount;
            HttpWebResponse httpWebResponse = null;

            try
            {
                if (IsNetworkAvailable() == false)
                {
                    _isDownloading = false;
                    throw new WebException("Network is not available.");
                }

                HttpWebRequest httpw = (HttpWebRequest)WebRequest.Create(serverFilePath);
                httpw.Timeout = 15000; //제한 시간으로 응답을 기다릴 수 있는 최대 시간(밀리 초). - 기본 설정 Timeout은 300초
                httpw.ReadWriteTimeout = 15000; //Gets or sets a time-out in milliseconds when writing to or reading from a stream. // 기본 설정 Timeout은 300초
                httpw.UserAgent = "QUAVILOR_KIES";

                httpWebResponse = (HttpWebResponse)httpw.GetResponse();
                Stream s = httpWebResponse.GetResponseStream();

                // FileMode.Create truncates any file already at this path, so a repeated download
                // starts from zero.
                _fileStream = new FileStream(saveFilePath, FileMode.Create);

                // Converts DateTime ticks of 100 ns into whole seconds: ticks × 100 gives
                // nanoseconds, which are divided by 10^9.
                ticks = (DateTime.Now.Ticks * 100) / 1000000000;

                // ContentLength is the denominator of the progress ratio computed below.
                chkFileSize = httpWebResponse.ContentLength;

                while (true)
                {
                    ellapsedTick = 0;

                    if (IsNetworkAvailable() == false)
                    {
                        _isDownloading = false;
                        throw new WebException("Network is not available.");
                    }

                    readCount = 0;
                    byte[] readBuf = new byte[1024];

                    // Read returns 0 once the server has sent everything, which is the only normal
                    // exit from the loop.
                    readCount = s.Read(readBuf, 0, 1024);

                    if (readCount <= 0)
                        break;

                    _fileStream.Write(readBuf, 0, readCount);

                    curFileSize += readCount;
                    ellapsedDataSize += readCount;

                    ellapsedTick = ((DateTime.Now.Ticks * 100) / 1000000000) - ticks;

                    if (ellapsedTick > 0)
                    {
                        ticks = (DateTime.Now.Ticks * 100) / 1000000000;
                    }

                    double progValue = (((double)curFileSize) / ((double)chkFileSize)) * DOWN_PROGRESS_MAX;


                    // Marks activity for ProgressChecker before the report goes out.
                    _isDownloading = true;
                    SendReport(DownInfo.Progress, progValue, "");
                }

                // Closed and cleared here only on success; on failure the catch block closes it.
                _fileStream.Close();
                _fileStream = null;
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.Message);

                if (_fileStream != null)
                {
                    _fileStream.Close();
                }

                return false;
            }
            finally
            {
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns free space, in whole megabytes, on the drive that holds the temp folder, taking
        /// the drive letter from the first character of GetTempPath. Example: 5,368,709,120 free
        /// bytes / 1024 / 1024 = 5120. The raw byte count is logged first.
        /// </summary>
        public long CheckDiskFreeSpace()
        {
            // 임시 파일 패스
            string strSaveFileDir = System.IO.Path.GetTempPath();

            // 드라이브명을 얻는다.
            string drvName = strSaveFileDir.Substring(0, 1);

            DriveInfo info = new DriveInfo(drvName);

            FirmwareUpdateInfo.WriteTraceNotUseReg(string.Format("{0} : [{1}]", drvName, info.AvailableFreeSpace));

            // 사용 가능한 저장 공간 출력(MB단위)
            return info.AvailableFreeSpace / 1024 / 1024;
        }

        /// <summary>
        /// Runs the download stage synchronously and hands decryption to a background thread. It
        /// registers the callback, stops with NoDevice if info is null, starts the stall checker,
        /// and removes older service-center binaries. It then requires more than 1000 MB free,
        /// either downloads or reuses the emergency binary, and finally starts DecryptThread.
        /// Errors go to the callback rather than being thrown.
        /// </summary>
        public void StartDownload(DownResultFunc fileDownResult, UpdateDeviceInfo info)
        {
            // add event
            _resultFunc += fileDownResult;

            if (info == null)
            {
                this.SendReport(DownInfo.NoDevice, 0, "");
                return;
            }

            // set updateDeviceInfo
            this._updateInfo = info;

            // state
            this._downState = DownState.DOWNLOAD;

            // progress checker
            this.RunProgressChecker();


            // 서비스 센터에서 실행 시 전에 AP의 Download 폴더에 있던 펌웨어를 전부 제거하고 다운로드 시작.
            if (_updateInfo.IsServiceCenter == true)
            {
                string tmpDir = System.IO.Path.GetTempPath();

                // In service-center mode the binary gets a fixed name made of the model name and
                // the version with all slashes removed. Example: ModelName "M1" and NewVersion
                // "A/B" give "M1/A/B", then "M1AB", so the file is the temp folder plus "M1AB".
                string fullFilePath = _updateInfo.ModelName + "/" + _updateInfo.NewVersion;
                string[] strlist = fullFilePath.Split('/');

                fullFilePath = "";
                foreach (string str in strlist)
                {
                    fullFilePath += str;
                }

                _tmpFilePath = tmpDir + fullFilePath;

                // Storing this path lets a later run reuse the same file through the
                // EmergencyFilePath branch below.
                _updateInfo.EmergencyFilePath = _tmpFilePath; // emergency file path

                string[] files = System.IO.Directory.GetFileSystemEntries(tmpDir);

                foreach (string item in files)
                {
                    // Contains matches anywhere in the full entry path, so any temp file whose
                    // path includes the model name is deleted, except the current target. The
                    // File.Exists check skips directories.
                    if (item.Contains(_updateInfo.ModelName) == true)
                    {
                        if (System.IO.File.Exists(item) == true)
                        {
                            if (item.CompareTo(_tmpFilePath) != 0)
                            {
                                System.IO.File.Delete(item);
                            }
                        }
                    }
                }
            }

            // Free space of 1000 MB or less stops here with error code 1.
            long availableSpace = this.CheckDiskFreeSpace();
            // < 1G Free Space
            if (availableSpace <= 1000)
            {
                this.SendReport(DownInfo.DownloadError, 1, CalleVex.Common.Resources.Res.FWU_Caution_Not_Enough_DiskSpace);
                return;
            }


            RegistryKey regkey;

            // A fresh download runs when a binary update is requested or when no file exists at
            // EmergencyFilePath. Otherwise the existing file is reused and progress jumps straight
            // to 70.
            if (this._updateInfo.IsBinaryUpdate == true || System.IO.File.Exists(_updateInfo.EmergencyFilePath) == false)
            {
                // get url
                Item item = _updateInfo.FWInfo.GetItemFromRecv("BINARY_URI");

                // ctp adapt
                #region ctp adapt
                try
                {
                    // A non-empty server value in a per-user registry key replaces a fixed server
                    // prefix in the URL. A null item throws NullReferenceException when item.Data
                    // is read here; that is only logged, and the null check below then reports
                    // error 3.
                    regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
                    if (regkey != null)
                    {
                        string kiesServer = (string)regkey.GetValue("KiesServer", "");
                        if (kiesServer != "")
                        {
                            item.Data = item.Data.Replace("http://fus.quavilormobile.com/", kiesServer);
                        }
                    }
                }
                catch (NullReferenceException ex)
                {
                    FirmwareUpdateInfo.WriteTraceNotUseReg(ex.StackTrace);
                }
                #endregion
                if (item != null)
                    FirmwareUpdateInfo.WriteTrace(item.Data);

                if (item != null)
                {
                    try
                    {
                        if (this._updateInfo.IsServiceCenter == false)
                        {
                            // Outside service-center mode, each download goes to a new unique temp
                            // file.
                            this._tmpFilePath = System.IO.Path.GetTempFileName();
                        }

                        this.SendReport(DownInfo.FileStart, 0, "Start Download\r\n");

                        // download binary file
                        this.SendReport(DownInfo.DownStart, 0, "");

                        // DownloadOneFile returns false instead of throwing, so this branch
                        // reports error 3 and sets FINISH, which also ends ProgressChecker's loop.
                        if (this.DownloadOneFile(item.Data, this._tmpFilePath) == true)
                        {
                            this.SendReport(DownInfo.FileEnd, 0, "End Download\r\n");
                        }
                        else
                        {
                            this.SendReport(DownInfo.DownloadError, 3, CalleVex.Common.Resources.Res.FWU_Popup16);
                            this._downState = DownState.FINISH;
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        FirmwareUpdateInfo.WriteTraceNotUseReg(ex.Message);
                        this.SendReport(DownInfo.DownloadError, 2, ex.Message);
                        this._downState = DownState.FINISH;
                        return;
                    }
                }
                else
                {
                    this.SendReport(DownInfo.DownloadError, 3, CalleVex.Common.Resources.Res.FWU_Popup16);
                    this._downState = DownState.FINISH;
                    return;
                }
            }
            else
            {
                // Reuses the stored binary, and the two reports below make the caller's progress
                // look like a completed download.
                this._tmpFilePath = _updateInfo.EmergencyFilePath;

                // Report Download Start
                this.SendReport(DownInfo.DownStart, 0, "");

                // Report Download Finish
                this.SendReport(DownInfo.Progress, DOWN_PROGRESS_MAX, "");
            }

            this.SendReport(DownInfo.CryptStart, 0, "Start Decode\r\n");

            // decrypt
            this._downState = DownState.DECRYPT;
            // From here on, progress and completion come from the decrypt thread and the crypt
            // callbacks, not from this method.
            this._decryptThread = this.ThreadCreate(this.DecryptThread);
            this._decryptThread.Start();
        }

        /// <summary>
        /// Closes the open download file from any thread; DownloadOneFile then fails on its next
        /// Write and returns false. Exceptions from Close are only logged.
        /// </summary>
        public void CancelDownload()
        {
            try
            {
                if (this._fileStream != null)
                {
                    this._fileStream.Close();
                    this._fileStream = null;
                }
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.Message);
            }
        }

        /// <summary>
        /// Cleanup after success: removes the zip and the extracted folder, and removes the binary
        /// only outside service-center mode, where the fixed-name file stays for the
        /// EmergencyFilePath branch. Does nothing after an earlier delete call or while _localTest
        /// is true.
        /// </summary>
        public void DeleteFileForSuccess()
        {
            if (this._deletedByUser == true)
                return;

            this._deletedByUser = true;

            // remove tmp files
            if (this._localTest == false)
            {
                if (this._updateInfo.IsServiceCenter == false)
                {
                    this.FileDelete(this._tmpFilePath);
                }

                this.FileDelete(this._tmpZipFilePath);
                this.DeleteDirectory(this._tmpZipFolderPath);
            }
        }

        /// <summary>
        /// Uses the same once-only guard as DeleteFileForSuccess, but here the caller decides
        /// whether the binary is removed.
        /// </summary>
        public void DeleteFileForEmergency(bool isDeleteBinary)
        {
            if (this._deletedByUser == true)
                return;

            this._deletedByUser = true;

            // remove tmp files
            if (this._localTest == false)
            {
                if (isDeleteBinary == true)
                {
                    this.FileDelete(this._tmpFilePath);
                }
                this.FileDelete(this._tmpZipFilePath);
                this.DeleteDirectory(this._tmpZipFolderPath);
            }
        }

        #region public construct

        /// <summary>
        /// Normal instance with _localTest false, so the delete methods really remove files;
        /// StartDownload sets _updateInfo later.
        /// </summary>
        public FileDownloaderFromServer()
        {
            this._fileStream = null;
            this._downState = DownState.FINISH;

            this._tmpFilePath = "";
            this._tmpZipFilePath = "";
            this._tmpZipFolderPath = "";

            this._updateInfo = null;
            this._crypt = null;

            this._resultFunc = null;
            this._uncompressThread = null;

            this._decryptThread = null;
            this._progressCheckerThread = null;

            this._deletedByUser = false;
            this._localTest = false;
        }

        /// <summary>
        /// Test instance: stores info up front and sets _localTest true, so both delete methods and
        /// tmpFileDeleter keep the temp files.
        /// </summary>
        public FileDownloaderFromServer(UpdateDeviceInfo info)
        {
            this._fileStream = null;
            this._downState = DownState.FINISH;
            this._tmpFilePath = "";
            this._tmpZipFilePath = "";
            this._tmpZipFolderPath = "";

            this._updateInfo = info;
            this._crypt = null;

            this._resultFunc = null;
            this._uncompressThread = null;

            this._decryptThread = null;
            this._progressCheckerThread = null;

            this._deletedByUser = false;
            this._localTest = true;
        }
        #endregion

        #region public static member

        public static FileDownloaderFromServer GetFileDownloaderFromServer(string devicePlatform)
        {
            return new FileDownloaderFromServer();
        }
        public static FileDownloaderFromServer GetFileDownloaderFromServer(UpdateDeviceInfo info)
        {
            return new FileDownloaderFromServer(info);
        }

        #endregion

        #region private member

        private void RunProgressChecker()
        {
            this._progressCheckerThread = this.ThreadCreate(this.ProgressChecker);
            this._progressCheckerThread.Start();
        }
        /// <summary>
        /// Stall watchdog that wakes every 30 seconds while the state is DOWNLOAD. If no chunk
        /// arrived in that window, it reports error 3 and exits. Example: chunks arrive from 0 to
        /// 10 s and then stop; the flag is cleared at 30 s, stays false, and the error is reported
        /// at 60 s. A state change ends the loop after the current sleep.
        /// </summary>
        private void ProgressChecker(object obj)
        {
            while (this._downState == DownState.DOWNLOAD)
            {
                System.Threading.Thread.Sleep(PROGRESS_TIMEOUT);

                if (this._downState == DownState.DOWNLOAD && this._isDownloading == false)
                {
                    this.SendReport(DownInfo.DownloadError, 3, CalleVex.Common.Resources.Res.FWU_Popup16);
                    break;
                }

                this._isDownloading = false;
            }
        }

        /// <summary>
        /// Calls every registered handler synchronously on whichever thread reports, including the
        /// checker, decrypt and unzip threads, so handlers that touch the UI must marshal to the UI
        /// thread themselves.
        /// </summary>
        private void SendReport(DownInfo ex, double progress, string displayStr)
        {
            // send message
            if (this._resultFunc != null)
            {
                this._resultFunc(ex, progress, displayStr);
            }
        }

        /// <summary>
        /// Acts only on code 4, which it reports as CryptoError; other codes are ignored.
        /// </summary>
        private void crypt_CrcCheck(ref int msg, ref int data)
        {
            if (msg == 4)
            {
                this.SendReport(DownInfo.CryptoError, 0, "CrcCheck Error");
            }
        }

        /// <summary>
        /// Maps crypt events to reports. Code 2 carries a percent mapped into 70 to 90, code 3 ends
        /// decryption and starts the unzip thread, and code 4 reports CryptoError. Example: data 50
        /// gives 50 / 100 × 20 = 10, reported as 80.
        /// </summary>
        private void crypt_Decrypt(ref int msg, ref int data)
        {
            int crypt = msg;
            int percent = data;

            string.Format("--- {0} : {1}\r\n", crypt, percent);

            switch (crypt)
            {
                case 1:
                    // CRYPT_BEGIN -> nothing....
                    break;

                case 2:
                    double val = ((double)percent / 100.0) * 20.0;
                    this.SendReport(DownInfo.Progress, DOWN_PROGRESS_MAX + val, "");
                    break;

                case 3:
                    // CRYPT_FINISH
                    this.SendReport(DownInfo.CryptoEnd, 0, "End Decode\r\n");

                    // decryt state
                    this._downState = DownState.UNZIP;

                    this.SendReport(DownInfo.UnzipStart, 0, "Start Unzip\r\n");
                    this._uncompressThread = this.ThreadCreate(this.UncompressThread);
                    this._uncompressThread.Start();
                    break;

                case 4:
                    this.SendReport(DownInfo.CryptoError, 0, "CryptoError");
                    break;
            }
        }

        /// <summary>
        /// Extracts the zip into a folder named after it, deletes the zip, sets UpgradeFilePath,
        /// and reports 100 and then Finish. An extraction failure is reported as CryptoError
        /// "Uncompress Fail" and leaves _downState at UNZIP.
        /// </summary>
        private void UncompressThread(object obj)
        {
            this._tmpZipFolderPath = this._tmpZipFilePath + "folder";

            try
            {
                this.ExtractZipFile(this._tmpZipFilePath, this._tmpZipFolderPath);
            }
            catch (Exception ex)
            {
                this.SendReport(DownInfo.CryptoError, 0, "Uncompress Fail");
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.StackTrace);
                return;
            }

            //delete zip file
            this.FileDelete(this._tmpZipFilePath);

            this._downState = DownState.FINISH;

            // Firmware file Path
            _updateInfo.UpgradeFilePath = _tmpZipFolderPath;


            // send progress 100 percent
            this.SendReport(DownInfo.Progress, 100, "");
            this.SendReport(DownInfo.Finish, 0, "End Unzip\r\n");
        }

        /// <summary>
        /// Writes each file entry of the zip under targetFolder and creates subfolders as needed.
        /// Directory entries are skipped because each file's own path creates its folders. The
        /// ZipFile is closed even on error.
        /// </summary>
        private void ExtractZipFile(string zipFilePath, string targetFolder)
        {
            string targetRoot = Path.GetFullPath(targetFolder);
            // The trailing separator stops the prefix check below from accepting a sibling folder,
            // for example "outfolder2" when the root is "outfolder".
            if (!targetRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                targetRoot += Path.DirectorySeparatorChar;

            Directory.CreateDirectory(targetRoot);

            ZipFile zipFile = new ZipFile(zipFilePath);
            try
            {
                foreach (ZipEntry entry in zipFile)
                {
                    if (!entry.IsFile)
                        continue;

                    string entryPath = Path.GetFullPath(Path.Combine(targetRoot, entry.Name));
                    // An entry whose full path leaves the root, such as "../x.bin", throws
                    // IOException, which UncompressThread reports as a failure.
                    if (!entryPath.StartsWith(targetRoot, StringComparison.OrdinalIgnoreCase))
                        throw new IOException("Zip entry is outside the target folder: " + entry.Name);

                    Directory.CreateDirectory(Path.GetDirectoryName(entryPath));

                    using (Stream input = zipFile.GetInputStream(entry))
                    using (FileStream output = new FileStream(entryPath, FileMode.Create))
                    {
                        byte[] buffer = new byte[4096];
                        int count;
                        while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, count);
                        }
                    }
                }
            }
            finally
            {
                zipFile.Close();
            }
        }

        /// <summary>
        /// Aborts the checker, decrypt and unzip threads, waits 3 seconds, then deletes the zip and
        /// the extracted folder. It also deletes the binary when the argument is the string "true".
        /// It keeps everything while _localTest is true, and it takes an object so it can serve as
        /// a ParameterizedThreadStart.
        /// </summary>
        private void tmpFileDeleter(object obj)
        {
            string arg = obj as string;

            #region Force Thread Kill
            if (this._progressCheckerThread != null)
            {
                this._progressCheckerThread.Abort();
                this._progressCheckerThread = null;
            }

            if (this._decryptThread != null)
            {
                this._decryptThread.Abort();
                this._decryptThread = null;
            }

            if (this._uncompressThread != null)
            {
                this._uncompressThread.Abort();
                this._uncompressThread = null;
            }
            #endregion

            System.Threading.Thread.Sleep(WAIT_TIME_THREAD_KILL);

            if (this._localTest == false)
            {
                if (arg == "true")
                {
                    this.FileDelete(this._tmpFilePath); // only emergnecy - download file delete
                }

                this.FileDelete(this._tmpZipFilePath);
                this.DeleteDirectory(this._tmpZipFolderPath);
            }
        }

        /// <summary>
        /// Clears ReadOnly first because File.Delete throws UnauthorizedAccessException on a
        /// read-only file. Failures, including a missing file or an empty name, are logged and not
        /// rethrown.
        /// </summary>
        private void FileDelete(string fileName)
        {
            try
            {

                FileInfo fi = new FileInfo(fileName);

                FileAttributes fa = fi.Attributes;
                fi.Attributes = fa & ~FileAttributes.ReadOnly;

                File.Delete(fileName);

            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTrace(ex.Message + " :[" + fileName + "] can't deleted!");
            }
        }

        /// <summary>
        /// Deletes depth-first: the files, then each subfolder recursively, then the now-empty
        /// folder with recursive set to false. Any failure is logged and stops the rest of that
        /// folder, leaving it in place.
        /// </summary>
        private void DeleteDirectory(string target_dir)
        {
            try
            {
                string[] files = Directory.GetFiles(target_dir);
                string[] dirs = Directory.GetDirectories(target_dir);

                foreach (string file in files)
                {
                    this.FileDelete(file);
                }

                foreach (string dir in dirs)
                {
                    this.DeleteDirectory(dir);
                }

                Directory.Delete(target_dir, false);

                System.Threading.Thread.Sleep(100);
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTrace(ex.Message + " :[" + target_dir + "] can't deleted!");
            }
        }

        /// <summary>
        /// Background threads do not keep the process alive once the foreground threads exit.
        /// </summary>
        private Thread ThreadCreate(ParameterizedThreadStart start)
        {
            Thread t = new Thread(start);

            t.IsBackground = true;

            return t;
        }
        #endregion

    }

}
