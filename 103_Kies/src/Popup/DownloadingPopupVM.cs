/*
 * Downloads one file over HTTP to a local path while a popup shows progress, then closes that
 * popup with a true or false dialog result. The view model is built with the source URI and target
 * path; the view must set PopupWindow and fire LoadedCommand. LoadedCommand checks WinINet
 * connectivity and hands both paths to the nested HttpClient, which copies the response on a
 * BackgroundWorker thread. Percentages flow back through OnProgressChange into DownloadingValue,
 * and completion reaches OnRunWorkComplete, which picks OnOk or OnAbort from the client's
 * Successed flag. CancelCommand only raises a flag that the worker loop polls.
 */
using System.Windows.Input;

using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using Kies.UI.Dialogs;
using Kies.Common.Util;
using Kies.MVVM;
using Kies.Locale.Resources;
using System.Windows;

namespace Kies.Popup
{
    public class DownloadingPopupVM : Kies.MVVM.ViewModelBase
    {
        /// <summary>
        /// One client per view model, created in the constructor, so the cancel flag and result
        /// flag seen by the commands belong to the same download started in LoadedCommand.
        /// </summary>
        private HttpClient _httpClient;

        string _DownloadUri = string.Empty;
        public string DownloadUri
        {
            get
            {
                return _DownloadUri;
            }
            set
            {
                _DownloadUri = value;
                OnPropertyChanged("DownloadUri");
            }
        }
        string _SaveLocalPath = string.Empty;
        public string SaveLocalPath
        {
            get
            {
                return _SaveLocalPath;
            }
            set
            {
                _SaveLocalPath = value;
                OnPropertyChanged("SaveLocalPath");
            }
        }

        double _DownloadingValue;
        public double DownloadingValue
        {
            get
            {
                return _DownloadingValue;
            }
            set
            {
                // The worker reports after every 1 KB chunk, so the same integer percent repeats
                // many times; this check keeps those repeats from raising PropertyChanged.
                if (_DownloadingValue == value)
                    return;
                _DownloadingValue = value;
                OnPropertyChanged("DownloadingValue");
            }
        }

        string _DownloadingFileName = string.Empty;
        public string DownloadingFileName
        {
            get
            {
                return _DownloadingFileName;
            }
            set
            {
                _DownloadingFileName = value;
                OnPropertyChanged("DownloadingFileName");
            }
        }

        /// <summary>
        /// Starts null and must be assigned by the view before the download ends; while it is null,
        /// OnOk and OnAbort do nothing.
        /// </summary>
        public IPopupFrame PopupWindow
        {
            get;
            set;
        }

        public DownloadingPopupVM(string downloadUri, string saveLocalPath)
        {
            DownloadUri = downloadUri;
            SaveLocalPath = saveLocalPath;
            PopupWindow = null;

            _httpClient = new HttpClient();
        }
        #region LoadedCommand
        private RelayCommand _LoadedCommand;
        public ICommand LoadedCommand
        {
            get
            {
                if (_LoadedCommand == null)
                {
                    _LoadedCommand = new RelayCommand(
                        param => LoadedCommand_execute(param),
                        param => true
                    );
                }
                return _LoadedCommand;
            }
        }
        public void LoadedCommand_execute(object sender)
        {
            // Shows the last segment of the URI as the file name, so a URI ending in
            // "/files/a.zip" displays "a.zip".
            DownloadingFileName = System.IO.Path.GetFileName(DownloadUri);
            DownloadingValue = 0;
            try
            {
                // Stops before any request when WinINet reports no connection, warns the user and
                // closes the popup with a false result.
                if (!_httpClient.IsNetworkAvailable())
                {
                    KiesMessageBox.Show(Res.MNU_WebSyncDisconnectNetwork, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    OnAbort();
                    return;
                }

                _httpClient.ServerFilePath = DownloadUri;
                _httpClient.LocalFilePath = SaveLocalPath;
                // Returns right away; the copy runs on a worker thread and its outcome arrives
                // later through OnRunWorkComplete.
                _httpClient.StartDownload(OnProgressChange, OnRunWorkComplete);
            }
            catch (Exception e)
            {
                // Failures while starting the download are logged and close the popup with a false
                // result.
                OBRARENLogger.Log(e.StackTrace);
                OnAbort();
            }
        }
        #endregion
        #region CancelCommand
        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new RelayCommand(
                        param => CancelCommand_execute(param),
                        param => true
                    );
                }
                return _CancelCommand;
            }
        }
        public void CancelCommand_execute(object sender)
        {
            // Sets a flag only; the worker sees it before its next read, so cancellation takes
            // effect after the current chunk finishes, and completion still arrives through
            // OnRunWorkComplete with Successed false.
            _httpClient.CancelDownload();
        }

        #endregion
        private void OnProgressChange(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage is the integer computed in bw_DoWork from bytes written against
            // ContentLength.
            DownloadingValue = e.ProgressPercentage;
        }

        private void OnRunWorkComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Successed is read only here, after the worker has finished, so it holds the value
            // bw_DoWork left for this run.
            if (_httpClient.Successed)
            {
                OBRARENLogger.Log("다운로드 성공");
                OnOk();
            }
            else
            {
                OBRARENLogger.Log("다운로드 실패(취소나 오류)");
                OnAbort();
            }
        }

        void OnOk()
        {
            // Clearing PopupWindow after closing makes a second call a no-op, so the window is
            // closed at most once even if both paths fire.
            if (PopupWindow == null)
                return;
            PopupWindow.DialogResult = true;
            PopupWindow.Close();
            PopupWindow = null;
        }

        void OnAbort()
        {
            // Same guard as OnOk; used for network loss, start failures, cancellation and failed
            // downloads alike.
            if (PopupWindow == null)
                return;
            PopupWindow.DialogResult = false;
            PopupWindow.Close();
            PopupWindow = null;
        }

        /// <summary>
        /// Wraps one HTTP GET that streams a response body into a file on a BackgroundWorker, with
        /// a polled cancel flag and a success flag read after completion.
        /// </summary>
        private class HttpClient
        {
            [DllImport("WININET", CharSet = CharSet.Auto)]
            private static extern bool InternetGetConnectedState(
            ref InternetConnectionState lpdwFlags,
            int dwReserved);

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
            /// Uses only the return value of InternetGetConnectedState; the connection-type flags
            /// it fills are discarded.
            /// </summary>
            public bool IsNetworkAvailable()
            {
                InternetConnectionState state = 0;
                return InternetGetConnectedState(ref state, 0);
            }

            bool _succesed;
            public bool Successed
            {
                get
                {
                    return _succesed;
                }
            }


            public HttpClient()
            {
                ServerFilePath = null;
                LocalFilePath = null;
                _succesed = false;
                _bCancel = false;
            }

            public string ServerFilePath
            {
                get;
                set;
            }

            public string LocalFilePath
            {
                get;
                set;
            }

            /// <summary>
            /// Builds a new worker per call, wiring the caller's handlers for progress and
            /// completion; the cancel flag is reset so an earlier CancelDownload does not stop this
            /// run.
            /// </summary>
            public void StartDownload(ProgressChangedEventHandler OnProgressChange, RunWorkerCompletedEventHandler OnRunWorkComplete)
            {
                _bCancel = false;
                BackgroundWorker bw = new BackgroundWorker();
                bw.WorkerSupportsCancellation = true;
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                bw.ProgressChanged += OnProgressChange;
                bw.RunWorkerCompleted += OnRunWorkComplete;
                bw.WorkerReportsProgress = true;
                bw.RunWorkerAsync();
            }
            bool _bCancel;
            public void CancelDownload()
            {
                _bCancel = true;
            }
            private void bw_DoWork(object sender, DoWorkEventArgs e)
            {
                // Both paths are copied into locals once, so later changes to the properties do
                // not affect a download already running.
                BackgroundWorker worker = sender as BackgroundWorker;
                string serverPath = ServerFilePath;
                string localPath = LocalFilePath;
                if (string.IsNullOrEmpty(serverPath) || string.IsNullOrEmpty(localPath))
                {
                    OBRARENLogger.Log("Not Assigned Sever or Local file path");
                    _succesed = false;
                    return;
                }

                long totalReadLen = 0;
                long totalPercentLen = 0;
                string FileName = System.IO.Path.GetFileName(localPath);

                long nRecvByte, nTotalRecvByte, nTotalTime;
                int bufferLen = 0;
                FileStream stream = null;
                HttpWebResponse webResponse = null;
                try
                {
                    // Both the connect and each read time out after 20000 ms.
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(serverPath);
                    webRequest.Timeout = 20000;
                    webRequest.ReadWriteTimeout = 20000;
                    webRequest.UserAgent = "QUAVILOR_KIES";
                    webResponse = (HttpWebResponse)webRequest.GetResponse();
                    Stream responseStream = webResponse.GetResponseStream();
                    // FileMode.Create replaces any existing file at the local path.
                    stream = new FileStream(localPath, FileMode.Create);
                    long lastTik = DateTime.Now.Ticks * 100 / (1000 * 1000 * 1000);
                    // ContentLength is the byte count the server declares; success later requires
                    // exactly this many bytes to be written.
                    long totalLen = webResponse.ContentLength;
                    nTotalRecvByte = totalLen;
                    nRecvByte = 0;
                    while (!_bCancel)
                    {
                        bufferLen = 0;
                        byte[] buffer = new byte[1024];
                        // A read of zero bytes means the response body has ended.
                        bufferLen = responseStream.Read(buffer, 0, 1024);
                        if (bufferLen > 0)
                        {
                            stream.Write(buffer, 0, bufferLen);
                            totalReadLen += bufferLen;
                            totalPercentLen += bufferLen;
                            long curTik = DateTime.Now.Ticks * 100 / (1000 * 1000 * 1000);
                            nTotalTime = curTik - lastTik;
                            if (nTotalTime > 0)
                            {
                                lastTik = DateTime.Now.Ticks * 100 / (1000 * 1000 * 1000);
                            }
                            nRecvByte += bufferLen;
                            // Percent is bytes so far over declared length, truncated to int: with
                            // a 2048-byte body, the first 1024-byte chunk reports 1024 * 100 /
                            // 2048.0 = 50.
                            worker.ReportProgress((int)(totalPercentLen * 100 / (double)totalLen));

                        }
                        else
                        {
                            // End of body: the file is closed here, before the success check.
                            stream.Close();
                            stream = null;
                            break;
                        }
                    }

                    // Cancellation set during the loop ends it before end of body, so the partly
                    // written file is closed and the run is marked failed.
                    if (_bCancel)
                    {
                        stream.Close();
                        stream = null;
                        _succesed = false;
                    }
                    else
                    {
                        // A body that ends early, or a length the server did not declare, gives a
                        // count unequal to ContentLength and a failed result.
                        if (totalPercentLen == totalLen)
                        {
                            _succesed = true;
                        }
                        else
                        {
                            _succesed = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and any open file closed; no exception leaves the
                    // worker.
                    OBRARENLogger.Log(ex.StackTrace);
                    if (stream != null)
                    {
                        stream.Close();
                        stream = null;
                    }
                }
                finally
                {
                    // closes the response stream
                    if (webResponse != null)
                    {
                        // Runs on every path, including early errors, so the HTTP response is
                        // released whether or not the copy finished.
                        webResponse.Close();
                    }
                }

            }
            /// <summary>
            /// Sends a full GET and returns only the declared ContentLength, closing the response
            /// without reading the body.
            /// </summary>
            public static long GetURLSize(string serverFilePath)
            {
                HttpWebResponse response = null;
                try
                {
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(serverFilePath);
                    webRequest.Timeout = 20000;
                    webRequest.ReadWriteTimeout = 20000;
                    webRequest.UserAgent = "QUAVILOR_KIES";
                    response = (HttpWebResponse)webRequest.GetResponse();
                    long totalLen = response.ContentLength;
                    response.Close();
                    return totalLen;
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log(ex.StackTrace);
                    // Any request failure is logged and reported as a size of 0.
                    return 0;
                }
                finally
                {
                    // Closes the response when an exception skipped the Close inside the try
                    // block.
                    if (response != null)
                        response.Close();

                }
            }
        }
    }
}
