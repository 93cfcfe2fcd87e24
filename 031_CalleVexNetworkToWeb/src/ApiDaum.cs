/*
 * Implements IWebApi for a video-hosting web service. Authenticate posts the id and password to a
 * login endpoint and checks the reply text and the TS, HTS and PROF cookies. GetToken then
 * exchanges those cookie values for an upload token, which is kept in _authToken. Upload queues
 * ready files in _waitingFileList and starts one background thread that sends them one at a time
 * as multipart requests carrying that token. Outcomes reach callers through the Result event,
 * where the DispatchEvent overloads all end in the five-argument form, while byte counts go out
 * through UploadProgress.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Collections;
using System.Diagnostics;
using System.Threading;

using System.Xml;
using System.IO;

namespace CalleVex.Network.ToWeb
{
    internal class ApiDaum : IWebApi
    {
        /// <summary>
        /// Fixed values sent as the daumid and openkey fields of every token request.
        /// </summary>
        private const string DaumId = "<DAUM_ID>";
        private const string OpenKey = "<DAUM_OPEN_KEY>";

        /// <summary>
        /// The id and password are kept after Authenticate and set back to empty by Logout.
        /// </summary>
        private string _userID = "";
        private string _password = "";
        private string _authToken = "";
        /// <summary>
        /// Becomes true only when Authenticate obtains a non-empty token; Upload does nothing while
        /// it is false.
        /// </summary>
        bool _isAuthenticated;

        /// <summary>
        /// The latest upload worker, kept so that Cancel can abort it.
        /// </summary>
        private Thread _uploadThread;
        /// <summary>
        /// The queue is shared between the caller's thread (Upload, Cancel, RemoveDeviceFile) and
        /// the upload thread, which always takes the item at index 0.
        /// </summary>
        private ObservableCollection<ToWebFileObj> _waitingFileList = new ObservableCollection<ToWebFileObj>();

        /// <summary>
        /// True from the moment Upload starts a worker until the worker drains the queue or Cancel
        /// resets it; it keeps Upload from starting a second thread.
        /// </summary>
        private bool _isUploadingThreadRun;

        /// <summary>
        /// Clip id from the most recent upload reply; ViewUploadedPage builds its page address from
        /// it.
        /// </summary>
        private string _vid = "";
        /// <summary>
        /// Backing delegates for the UploadProgress and Result events; the custom add and remove
        /// accessors combine handlers into them.
        /// </summary>
        private UploadProgressDelegate UploadProg;
        private ToWebResultDelegate Ret;

        public event UploadProgressDelegate UploadProgress
        {
            add
            {
                this.UploadProg += value;
            }
            remove
            {
                this.UploadProg -= value;
            }
        }

        public event ToWebResultDelegate Result
        {
            add
            {
                this.Ret += value;
            }
            remove
            {
                this.Ret -= value;
            }
        }

        public ApiDaum()
        {
            _isAuthenticated = false;
        }

        public long LimitLength
        {
            // 104,857,600 bytes, handed to FileUploadRequest with every file the worker sends.
            get { return 1024L * 1024 * 100; }// 100 Mega
        }

        public bool IsAuthenticated
        {
            get
            {
                return _isAuthenticated;
            }
        }

        /// <summary>
        /// The setter stores a token directly but leaves IsAuthenticated unchanged, so Upload still
        /// refuses until Authenticate succeeds.
        /// </summary>
        public string Token
        {
            get
            {
                return this._authToken;
            }
            set
            {
                this._authToken = value;
            }
        }

        #region private method
        /// <summary>
        /// Posts the three login cookie values together with the fixed id and key, then returns the
        /// value attribute of the token element in the XML reply.
        /// </summary>
        private string GetToken(string ts, string hts, string prof)
        {
            Hashtable hash = new Hashtable();
            hash.Add("daumid", DaumId);
            hash.Add("openkey", OpenKey);
            hash.Add("TS", ts);
            hash.Add("HTS", hts);
            hash.Add("PROF", prof);

            HttpWebResponse res = null;
            XmlDocument root = null;

            res = ToWebHelper.Request("http://api.tvpot.daum.net/tvpotclient/api2/TokenRegister.do", hash);
            root = ToWebHelper.GetResponseXML(res);

            XmlNode node = root.DocumentElement["token"];
            XmlAttributeCollection atts = node.Attributes;
            string retMessage = atts["value"].InnerText;

            return retMessage;
        }

        /// <summary>
        /// Runs on the worker thread: it takes the head of the queue, uploads it and raises one
        /// Result per file until the queue is empty. One boundary string, built from the current
        /// time, serves every file in this run.
        /// </summary>
        private void UploadThreadProcedure()
        {
            _isUploadingThreadRun = true;

            string boundary = "DAUM_MIME_" + DateTime.Now.ToString("yyyyMMddhhmmss");

            if (_waitingFileList == null)
            {
                throw new ArgumentException("argument is null or Type is not List<string>", "fileListObj");
            }

            // Adapts the progress callback of the helper to the UploadProgress event; the null
            // check runs on each call, so handlers attached mid-upload are seen.
            WriteStreamProgress procProgress = delegate(string fileName, int total, int current, bool isComplete)
            {
                if (UploadProg != null)
                {
                    UploadProg(fileName, total, current, isComplete);
                }
            };

            HttpWebResponse res = null;
            Hashtable hash = null;
            XmlDocument root = null;

            string file;
            string title;
            string desc;

            while (_waitingFileList.Count > 0)
            {
                file = _waitingFileList[0].FullPath;
                title = _waitingFileList[0].Title;
                desc = _waitingFileList[0].Desc;

                // The file leaves the queue before the request, so a failed file is not retried,
                // and files added during the upload are still reached.
                _waitingFileList.RemoveAt(0);

                hash = new Hashtable();
                hash.Add("open", "false");
                hash.Add("title", title);
                hash.Add("contents", desc);

                try
                {
                    res = ToWebHelper.FileUploadRequest("http://api.tvpot.daum.net/tvpotclient/api2/clip/UploadClip.do?token=" + _authToken, hash, file, boundary, LimitLength, procProgress);
                    root = ToWebHelper.GetResponseXML(res);
                }
                catch (ToWebException e)
                {
                    ToWebHelper.SetLastErrorMessage(this, e.Message);

                    // A failure at the request, response or cancel stage empties the queue and
                    // drops the remaining files, while other failures skip only this one; both
                    // report and continue.
                    if (e.State == ToWebExceptionState.GetRequest
                        || e.State == ToWebExceptionState.GetResponse
                        || e.State == ToWebExceptionState.CancelProcess)
                    {
                        _waitingFileList.Clear();
                    }

                    DispatchEvent(false, ToWebAction.Upload, e, file);
                    continue;
                }

                // Reset before parsing, so a reply without a clip id can't leave the previous
                // clip's id in place.
                _vid = "";
                if (root != null)
                {
                    // Success needs a clip element with a vid attribute; a reply missing either
                    // one reports InvalidReturn for this file.
                    XmlNode clipNode = root.DocumentElement["clip"];
                    if (clipNode != null)
                    {
                        XmlAttributeCollection atts = clipNode.Attributes;
                        if (atts["vid"] != null)
                        {
                            _vid = atts["vid"].InnerText;
                        }
                    }
                }

                if (_vid == "")
                {
                    DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.InvalidReturn, "", file);
                }
                else
                {
                    DispatchEvent(true, ToWebAction.Upload, ToWebErrorCode.Success, "", file);
                }
            }

            ////// because of canceling upload
            _waitingFileList.Clear();
            // Reset so that the next Upload call starts a fresh worker.
            _isUploadingThreadRun = false;
        }
        #endregion

        #region utility
        /// <summary>
        /// Convenience overload for failures that are not tied to a file; the file name goes on as
        /// an empty string.
        /// </summary>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e)
        {
            DispatchEvent(isSuccess, action, e, "");
        }

        /// <summary>
        /// Maps the stage of the exception to an error code: request, response and cancel become
        /// Network, FileStream becomes InvalidData, ParseResult becomes InvalidReturn, and any
        /// other stage becomes Unknown. The exception message becomes the inner message.
        /// </summary>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e, string workingFile)
        {
            if (e.State == ToWebExceptionState.GetRequest
                || e.State == ToWebExceptionState.GetResponse
                || e.State == ToWebExceptionState.CancelProcess)
            {
                DispatchEvent(isSuccess, action, ToWebErrorCode.Network, e.Message, workingFile);
            }
            else if (e.State == ToWebExceptionState.FileStream)
            {
                DispatchEvent(isSuccess, action, ToWebErrorCode.InvalidData, e.Message, workingFile);
            }
            else if (e.State == ToWebExceptionState.ParseResult)
            {
                DispatchEvent(isSuccess, action, ToWebErrorCode.InvalidReturn, e.Message, workingFile);
            }
            else
            {
                DispatchEvent(isSuccess, action, ToWebErrorCode.Unknown, e.Message, workingFile);
            }

        }

        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode)
        {
            DispatchEvent(isSuccess, action, errorCode, "", "");
        }

        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, string message)
        {
            DispatchEvent(isSuccess, action, errorCode, message, "");
        }

        /// <summary>
        /// Every other overload ends here; it builds the event args and raises Result only when a
        /// handler is attached, otherwise the outcome is dropped.
        /// </summary>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, string message, string workingFile)
        {
            if (Ret != null)
            {
                ToWebResultEventArgs arg = new ToWebResultEventArgs();
                arg.IsSucess = isSuccess;
                arg.Action = action;
                arg.ErrorCode = errorCode;
                arg.InnerMessage = message;
                arg.uploadingFile = workingFile;
                Ret(this, arg);
            }
        }
        #endregion

        #region ToWebApi method
        /// <summary>
        /// Opens the user's page in the default browser when signed in, and the site's front page
        /// otherwise. Like Join, Logout, Cancel and ViewUploadedPage, it reports isSuccess false
        /// with code Success.
        /// </summary>
        public void ShowMainPage()
        {
            if (_isAuthenticated)
            {
                string url = @"http://tvpot.daum.net/my/Gate.do?from=gnb";

                Process.Start(url);

                DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
            }
            else
            {
                string url = "http://www.daum.net/";

                Process.Start(url);

                DispatchEvent(false, ToWebAction.ShowMainPage, ToWebErrorCode.Success);
            }
        }

        public void Join()
        {
            string joinUrl = @"https://register.daum.net/joinindaum/intro.join?t__nil_loginbox=registration";

            Process.Start(joinUrl);
            DispatchEvent(false, ToWebAction.Join, ToWebErrorCode.Success);
        }

        /// <summary>
        /// Each step that fails leaves _isAuthenticated false and raises a failing Result. The
        /// login post must not throw, the reply must be non-empty and free of errorMsg, the TS, HTS
        /// and PROF cookies must all be present, and GetToken must return a non-empty token. Only
        /// then does IsAuthenticated become true.
        /// </summary>
        public void Authenticate(string id, string password)
        {
            this._userID = id;
            this._password = password;

            Hashtable hash = new Hashtable();
            hash.Add("id", _userID);
            hash.Add("pw", _password);

            HttpWebResponse res = null;

            string responseStr = "";

            try
            {
                res = ToWebHelper.Request("https://logins.daum.net/Mail-bin/login.cgi", hash);
                responseStr = ToWebHelper.GetResponseString(res);
            }
            catch (ToWebException e)
            {
                _isAuthenticated = false;
                responseStr = "";

                DispatchEvent(false, ToWebAction.Login, e);
                return;
            }

            if (responseStr == "")
            {
                _isAuthenticated = false;
                DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.InvalidReturn);
                return;
            }

            // A reply text that contains errorMsg is taken as rejected credentials.
            if (responseStr.Contains(@"errorMsg") == true)
            {
                _isAuthenticated = false;
                DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.ID_Password);
                return;
            }

            // A reply that lacks any of the three cookies cannot be exchanged for a token, so it
            // is also reported as ID_Password.
            if (res.Cookies["TS"] == null || res.Cookies["HTS"] == null || res.Cookies["PROF"] == null)
            {
                _isAuthenticated = false;
                DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.ID_Password);
            }
            else
            {
                try
                {
                    _authToken = GetToken(res.Cookies["TS"].Value, res.Cookies["HTS"].Value, res.Cookies["PROF"].Value);
                }
                catch (ToWebException e)
                {
                    _isAuthenticated = false;
                    DispatchEvent(false, ToWebAction.Login, e);
                    return;
                }

                if (_authToken == null || _authToken == "")
                {
                    _isAuthenticated = false;
                    DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.ID_Password);
                }
                else
                {
                    _isAuthenticated = true;
                    DispatchEvent(true, ToWebAction.Login, ToWebErrorCode.Success);
                }
            }
        }

        /// <summary>
        /// Sends the same login post as Authenticate but stores nothing and raises no events. It
        /// returns 1 when the request throws, 2 when the reply is empty or contains errorMsg, and 0
        /// otherwise, without checking cookies or fetching a token.
        /// </summary>
        public int CheckUser(string id, string password)
        {
            Hashtable hash = new Hashtable();
            hash.Add("id", id);
            hash.Add("pw", password);

            HttpWebResponse res = null;

            string responseStr = "";

            try
            {
                res = ToWebHelper.Request("https://logins.daum.net/Mail-bin/login.cgi", hash);
                responseStr = ToWebHelper.GetResponseString(res);
            }
            catch (ToWebException)
            {
                // 통신 에러
                return 1;
            }

            if (responseStr == "")
            {
                // 아이디, 패스워드가 틀림
                return 2;
            }
            if (responseStr.Contains(@"errorMsg") == true)
            {
                // 아이디, 패스워드가 틀림
                return 2;
            }

            return 0;
        }

        /// <summary>
        /// Clears the credentials and the token and unregisters the Daum entry from WebApiManager
        /// before it reports Logout.
        /// </summary>
        public void Logout()
        {
            _userID = "";
            _password = "";
            _authToken = "";
            _isAuthenticated = false;

            WebApiManager.Unregister(WebApiType.Daum);

            DispatchEvent(false, ToWebAction.Logout, ToWebErrorCode.Success);
        }

        /// <summary>
        /// Only files whose IsUploadReady is true are queued. A worker that is still running picks
        /// them up from the shared queue; otherwise a new thread starts. The flag is set before
        /// Start, so a second call right after this one does not start another thread.
        /// </summary>
        public void Upload(ObservableCollection<ToWebFileObj> fileList)
        {
            if (_isAuthenticated == true)
            {
                foreach (ToWebFileObj file in fileList)
                {
                    if (file.IsUploadReady == true)
                    {
                        _waitingFileList.Add(file);
                    }
                }

                if (!_isUploadingThreadRun)
                {
                    _isUploadingThreadRun = true;
                    _uploadThread = new Thread(new ThreadStart(UploadThreadProcedure));
                    _uploadThread.Start();
                }
            }
            else
            {
                // 로그인 하지 않았습니다.
                // 로그인상태를 처리하는 경우 테스하지 않음
            }
        }

        /// <summary>
        /// Aborts the worker if it is alive, empties the queue and clears the running flag so that
        /// a later Upload can start a new thread.
        /// </summary>
        public void Cancel()
        {
            if (_uploadThread != null)
            {
                if (_uploadThread.IsAlive == true)
                {
                    _uploadThread.Abort();
                }
            }

            _waitingFileList.Clear();
            _isUploadingThreadRun = false;

            DispatchEvent(false, ToWebAction.Cancel, ToWebErrorCode.Success);
        }

        /// <summary>
        /// Does nothing until an upload reply has set _vid, so it only opens the page of the last
        /// clip id received.
        /// </summary>
        public void ViewUploadedPage()
        {
            if (_vid != null && _vid != "")
            {
                string baseUrl = "http://tvpot.daum.net/clip/ClipViewByVid.do?vid=";
                string url = baseUrl + _vid;

                Process.Start(url);

                DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
            }
        }

        /// <summary>
        /// Compares the lowercased extension against a fixed list of video formats; a null
        /// extension matches none and returns false. Example: an extension of MP4 becomes mp4 and
        /// returns true.
        /// </summary>
        public bool IsSupportFile(string filePath)
        {
            string ext = ToWebHelper.GetFileExt(filePath);

            if (ext != null)
            {
                ext = ext.ToLower();
            }

            if (ext == "svi" 
                || ext == "asf"
                || ext == "avi" 
                || ext == "dv" 
                || ext == "flv" 
                || ext == "k3g" 
                || ext == "mov" 
                || ext == "mpeg" 
                || ext == "mpg" 
                || ext == "mp4" 
                || ext == "skm" 
                || ext == "wmv" 
                || ext == "3gp")
            {
                return true;
            }

            return false;
        }

        public bool IsSupportFile(ToWebFileObj fileObject)
        {
            return IsSupportFile(fileObject.FullPath);
        }

        /// <summary>
        /// Removes every queued file that belongs to the given connection id. After each RemoveAt,
        /// i and count both step back, so the item that slid into slot i is checked too. Example:
        /// with queue A(1), B(1), C(2) and id 1, A is removed at i=0, B moves to slot 0 and is
        /// removed, and C remains.
        /// </summary>
        public void RemoveDeviceFile(int deviceConnectionID)
        {
            int count = this._waitingFileList.Count;
            ToWebFileObj fileObject = null;

            for (int i = 0; i < count; i++)
            {
                fileObject = this._waitingFileList[i];

                if (fileObject.DeviceConnectionID == deviceConnectionID)
                {
                    this._waitingFileList.RemoveAt(i);
                    i--;
                    count--;
                }
            }
        }
        #endregion
    }
}
