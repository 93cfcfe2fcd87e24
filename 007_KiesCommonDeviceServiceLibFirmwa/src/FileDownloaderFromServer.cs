/*
 * Fetches a firmware binary on a background thread, decrypts it to a zip with CryptMngr, unzips it
 * and reports each step to the registered DownResultFunc. The file chain is the temp file, then
 * the same path plus ".zip", then that path plus "folder". The getters return these paths, and
 * FinishDownload deletes them. CancelDownload sets a flag that the transfer checks after each
 * read. Progress runs 0 to 70 for the download, 70 to 90 for decryption, then 100 at the end.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;

using FUSCryptLib;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Interface.Device;
using Kies.Locale.Resources;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader
{
    /// <summary>
    /// Fetches a device's firmware binary from the update server (the host's
    /// FUSFileDownloaderFromServer), turns it into its zip with the crypt library and unzips it
    /// into a folder, reporting each step and the progress (download 0 ~ 70, decrypt ~ 90, unzip
    /// 100) to the caller's DownResultFunc.
    /// </summary>
    public class FileDownloaderFromServer : IFUSFileDownloaderFromServer
    {
        /// <summary>
        /// Share of the progress bar given to the transfer; decryption adds up to 20 more.
        /// </summary>
        private const double DOWN_PROGRESS_MAX = 70.0;

        private DownResultFunc _resultFunc;
        private UpdateDeviceInfo _updateInfo;
        private bool _localTest;
        /// <summary>
        /// Volatile because the caller's thread writes it while the download thread reads it.
        /// </summary>
        private volatile bool _canceled;

        /// <summary>
        /// These stay empty until a download sets them. FileDelete checks that a file exists before
        /// deleting it.
        /// </summary>
        private string _tmpFilePath = "";
        private string _tmpZipFilePath = "";
        private string _tmpZipFolderPath = "";

        public FileDownloaderFromServer()
        {
        }

        /// <summary>
        /// Local test: the info is given up front and the downloaded files are kept.
        /// </summary>
        public FileDownloaderFromServer(UpdateDeviceInfo info)
        {
            this._updateInfo = info;
            this._localTest = true;
        }

        public string GetBinaryFilePath()
        {
            return this._tmpFilePath;
        }

        public string GetBinaryZipFilePath()
        {
            return this._tmpZipFilePath;
        }

        public string GetBinaryZipFolderPath()
        {
            return this._tmpZipFolderPath;
        }

        public void StartDownload(DownResultFunc fileDownResult, IFUSUpdateDeviceInfo itfUpdateDeviceInfo)
        {
            // Callbacks accumulate: each call adds one, so the same delegate given twice gets
            // every report twice.
            this._resultFunc += fileDownResult;

            // An argument passed here takes precedence over the info given to the constructor.
            IFUSUpdateDeviceInfo info = itfUpdateDeviceInfo ?? this._updateInfo;
            if (info == null)
            {
                // Reported on the caller's thread; no thread is started.
                this.SendReport(DownInfo.NoDevice, 0, "");
                return;
            }

            this._canceled = false;
            Thread thread = new Thread(() => this.Download(info));
            // A background thread does not keep the process alive at exit.
            thread.IsBackground = true;
            thread.Start();
        }

        public void CancelDownload()
        {
            this._canceled = true;
        }

        public void FinishDownload(bool deleteBinary)
        {
            if (this._localTest)
                return;

            // The binary is deleted only on request. The zip and the folder are always removed.
            if (deleteBinary)
                this.FileDelete(this._tmpFilePath);

            this.FileDelete(this._tmpZipFilePath);
            try
            {
                if (Directory.Exists(this._tmpZipFolderPath))
                    Directory.Delete(this._tmpZipFolderPath, true);
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTrace(ex.Message + " :[" + this._tmpZipFolderPath + "] can't deleted!");
            }
        }

        private void Download(IFUSUpdateDeviceInfo info)
        {
            // Null for other implementations of the interface; then the reuse branch is skipped
            // and UpgradeFilePath is not set.
            UpdateDeviceInfo updateInfo = info as UpdateDeviceInfo;

            // Emergency recovery re-uses the binary that an earlier download left.
            if (updateInfo != null && !info.IsBinaryUpdate && File.Exists(updateInfo.EmergencyFilePath))
            {
                this._tmpFilePath = updateInfo.EmergencyFilePath;
                this.SendReport(DownInfo.DownStart, 0, "");
                this.SendReport(DownInfo.Progress, DOWN_PROGRESS_MAX, "");
            }
            else
            {
                string url = info.GetDownloadFileName();
                if (string.IsNullOrEmpty(url))
                {
                    // The progress argument carries an error detail: 2 for no URL, 3 for a failed
                    // transfer.
                    this.SendReport(DownInfo.DownloadError, 2, Res.MSG_FWU_Popup16);
                    return;
                }

                // GetTempFileName creates an empty file, which the transfer then overwrites.
                this._tmpFilePath = Path.GetTempFileName();
                this.SendReport(DownInfo.FileStart, 0, "Start Download\r\n");
                this.SendReport(DownInfo.DownStart, 0, "");

                // A cancel also returns false here, so it is reported as DownloadError 3.
                if (!this.DownloadOneFile(url, this._tmpFilePath))
                {
                    this.SendReport(DownInfo.DownloadError, 3, Res.MSG_FWU_Popup16);
                    return;
                }
                this.SendReport(DownInfo.FileEnd, 0, "End Download\r\n");
            }

            this.SendReport(DownInfo.CryptStart, 0, "Start Decode\r\n");
            this._tmpZipFilePath = this._tmpFilePath + ".zip";

            bool decrypted = false;
            CryptMngr crypt = new CryptMngr();
            crypt.Decrypt += delegate(ref int msg, ref int data)
            {
                // Message 2 maps its data (0 to 100) into 70 to 90; for example, 50 gives 80.
                // Message 3 marks success.
                if (msg == 2)
                    this.SendReport(DownInfo.Progress, DOWN_PROGRESS_MAX + data / 100.0 * 20.0, "");
                else if (msg == 3)
                    decrypted = true;
            };
            crypt.DecryptFile(this._tmpFilePath, this._tmpZipFilePath);

            // Without message 3 the step counts as failed.
            if (!decrypted)
            {
                this.SendReport(DownInfo.CryptoError, 0, "CryptoError");
                return;
            }
            this.SendReport(DownInfo.CryptoEnd, 0, "End Decode\r\n");

            this.SendReport(DownInfo.UnzipStart, 0, "Start Unzip\r\n");
            // Example: "C:\T\tmp1.tmp" gives the zip "C:\T\tmp1.tmp.zip" and the folder
            // "C:\T\tmp1.tmp.zipfolder".
            this._tmpZipFolderPath = this._tmpZipFilePath + "folder";
            try
            {
                // ExtractToDirectory throws if a file it writes already exists; that failure is
                // reported as CryptoError with "Uncompress Fail".
                ZipFile.ExtractToDirectory(this._tmpZipFilePath, this._tmpZipFolderPath);
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTrace(ex.Message);
                this.SendReport(DownInfo.CryptoError, 0, "Uncompress Fail");
                return;
            }
            // The zip is removed once extracted. The binary stays until FinishDownload.
            this.FileDelete(this._tmpZipFilePath);

            if (updateInfo != null)
                updateInfo.UpgradeFilePath = this._tmpZipFolderPath;

            this.SendReport(DownInfo.Progress, 100, "");
            this.SendReport(DownInfo.Finish, 0, "End Unzip\r\n");
        }

        private bool DownloadOneFile(string serverFilePath, string saveFilePath)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serverFilePath);
                // 15 seconds for the response and for each read.
                request.Timeout = 15000;
                request.ReadWriteTimeout = 15000;
                request.UserAgent = "QUAVILOR_KIES";

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = new FileStream(saveFilePath, FileMode.Create))
                {
                    // ContentLength is -1 when the server doesn't send it, and then no progress is
                    // reported. Example: 500 of 1000 bytes gives 35.
                    long total = response.ContentLength;
                    long done = 0;
                    byte[] buffer = new byte[4096];
                    int count;

                    while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // Checked after each read and before writing, so a cancel leaves a partial
                        // file behind.
                        if (this._canceled)
                            return false;

                        output.Write(buffer, 0, count);
                        done += count;
                        if (total > 0)
                            this.SendReport(DownInfo.Progress, (double)done / total * DOWN_PROGRESS_MAX, "");
                    }
                }
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTrace(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on whichever thread reports, which is usually the download thread.
        /// </summary>
        private void SendReport(DownInfo info, double progress, string displayStr)
        {
            if (this._resultFunc != null)
            {
                this._resultFunc(info, progress, displayStr);
            }
        }

        private void FileDelete(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                    File.Delete(fileName);
            }
            catch (Exception ex)
            {
                // A failed delete is only traced; no exception reaches the caller.
                FirmwareUpdateInfo.WriteTrace(ex.Message + " :[" + fileName + "] can't deleted!");
            }
        }
    }
}
