/*
 * Connects the app to a blog service. It signs in by posting the user's id and password to an auth
 * endpoint, then turns the returned tokens into an OAuth HMAC-SHA1 Authorization header. Later it
 * uploads image files through XML-RPC metaWeblog calls that carry that header. Authenticate must
 * run first; Upload queues ready files into a shared waiting list and starts a background thread
 * that drains it front to back, posting each image as a new entry. Every outcome reaches the UI
 * through the Result event, built by a chain of DispatchEvent overloads that fill in an empty
 * message and file name.
 */
namespace CalleVex.Network.ToWeb
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Xml;
    using System.Xml.Serialization;
    using Microsoft.Win32;
    using CookComputing.XmlRpc;
    using System.Collections.ObjectModel;
    using OAuth.Net.Common;
    using OAuth.Net.Components;
    using SHDocVw;
    using System.Threading;

    /// <summary>
    /// 네이버 블로그 웹 API
    /// </summary>
    internal class ApiNaverBlog : IWebApi
    {
        #region 파일 업로드 관련 프로퍼티, 필드

        /// <summary>
        /// Set true only by a successful Authenticate. Upload does nothing while it is false, and
        /// ShowMainPage uses it to choose between the user's page and the front page.
        /// </summary>
        private bool _isAuthenticated = false;                  // 인증 성공 상태
        /// <summary>
        /// Kept so Cancel can abort the worker; it is replaced each time Upload starts a new
        /// thread.
        /// </summary>
        private Thread _uploadThread = null;                    // 파일 업로드 쓰레드

        /// <summary>
        /// Upload starts a thread only while this is false; the worker or Cancel sets it back to
        /// false.
        /// </summary>
        private bool _isUploadingThreadRun = false;             // 업로드 쓰레드 작동 상태
        #endregion

        /// <summary>
        /// 업로드 진행률 이벤트. 파일 등록 시점부터 파일 전송 끝날 때까지이다.
        /// </summary>
        public event UploadProgressDelegate UploadProgress;

        /// <summary>
        /// 수신 이벤트, 요청한후 결과가 넘어오면 쓰레드가 종료되며 UI단으로 결과값을 알려줌
        /// </summary>
        public event ToWebResultDelegate Result;

        /// <summary>
        /// Also used to build the user's blog page address in ShowMainPage and ViewUploadedPage.
        /// </summary>
        private string _userID = "";
        private string _password = "";

        /// <summary>
        /// Filled from the auth response. The token and its secret feed the OAuth signature, and
        /// Logout resets all four values to empty strings.
        /// </summary>
        private string oauth_token = "";
        private string oauth_token_secret = "";
        private string oauth_consumer_key = "";
        /// <summary>
        /// The OAuth header produced by Authenticate. Each upload adds it to the XML-RPC request
        /// headers, while the XML-RPC arguments for blog id, user and password are sent empty.
        /// </summary>
        private string Authorization_Header = "";

        /// <summary>
        /// Shared by the caller's thread (Upload, RemoveDeviceFile, Cancel) and the upload thread,
        /// which removes items from index 0.
        /// </summary>
        private ObservableCollection<ToWebFileObj> _waitingFileList = new ObservableCollection<ToWebFileObj>();

        /// <summary>
        /// XML-RPC.NET client proxy; the attribute gives the endpoint that every call of this class
        /// posts to.
        /// </summary>
        [XmlRpcUrl("https://api.blog.naver.com/xmlrpc")]
        public class MetaWeblogApi : XmlRpcClientProtocol
        {
            [XmlRpcMethod("metaWeblog.newPost")]
            public String newPost(string BlogID, string ID, string Password, Post Content, bool Publish)
            {
                // Invoke finds the XmlRpcMethod attribute of the method named here, so the remote
                // call is metaWeblog.newPost. The Post struct is sent with its field names as
                // member names, and the reply is cast to a string.
                return (string)Invoke("newPost", new object[] { BlogID, ID, Password, Content, Publish });
            }

            [XmlRpcMethod("metaWeblog.newMediaObject")]
            public MediaObjectUrl newMediaObject(string BlogID, string ID, string Password, MediaObject MediaObject)
            {
                // Same pattern as newPost: the reply struct is mapped back onto MediaObjectUrl by
                // member name, and its url is what the upload loop embeds in the post body.
                return (MediaObjectUrl)Invoke("newMediaObject", new object[] { BlogID, ID, Password, MediaObject });
            }

            /// <summary>
            /// Builds the upload payload from a local file, reading the whole file into memory at
            /// once.
            /// </summary>
            public MediaObject CreateMediaObject(string FilePath)
            {
                if (!System.IO.File.Exists(FilePath))
                {
                    // In the upload loop this exception is caught and reported as a failed upload
                    // for that file.
                    throw new Exception("파일이 없습니다.");
                }

                MediaObject MediaObject = new MediaObject();
                string strFileExt;
                RegistryKey regKey;

                MediaObject.name = Path.GetFileName(FilePath);
                MediaObject.bits = File.ReadAllBytes(FilePath);

                strFileExt = System.IO.Path.GetExtension(FilePath);
                // Fallback type built from the extension, kept when the registry has no content
                // type for it.
                MediaObject.type = "application/" + strFileExt;

                // Windows keeps per-extension MIME types under HKEY_CLASSES_ROOT. For example, if
                // the key for ".png" holds a Content Type value of "image/png", that value
                // replaces the fallback.
                regKey = Registry.ClassesRoot.OpenSubKey(strFileExt);
                if (regKey != null)
                {
                    string strContentType = (string)regKey.GetValue("Content Type");
                    if (strContentType != null)
                    {
                        MediaObject.type = strContentType;
                    }
                }

                return MediaObject;
            }
        }

        //네이버 블로그와 호환성때문에 만든 클래스, 인터페이스(필드 이름 동일해야함)
        public struct MediaObject
        {
            /// <summary>
            /// Field names become the XML-RPC member names, so renaming any of them changes what
            /// the server receives.
            /// </summary>
            public string name;
            public string type;
            public byte[] bits;
        }

        public struct MediaObjectUrl
        {
            /// <summary>
            /// Filled from the newMediaObject reply; the upload loop places it in an img tag.
            /// </summary>
            public string url;
        }

        /// <summary>
        /// Sent by newPost; description holds HTML built from the uploaded image url and the file's
        /// description.
        /// </summary>
        public struct Post
        {
            public DateTime dateCreated;
            public string description;
            public string title;
            public string tags;
        }

        public ApiNaverBlog()
        {
            _isAuthenticated = false;
        }

        /// <summary>
        /// 업로드 제한 길이
        /// </summary>
        public long LimitLength
        {
            get
            {
                // 10 × 1024 × 1024 bytes.
                return 10485760;        //10MB
            }
        }

        /// <summary>
        /// 인증 결과
        /// </summary>
        public bool IsAuthenticated
        {
            get
            {
                return _isAuthenticated;
            }
        }

        /// <summary>
        /// api 관련 토큰(있으면 쓰고 아니면 NULL 리턴)
        /// </summary>
        public string Token
        {
            get
            {
                // The getter always returns null and the setter ignores its value; the credential
                // used for uploads is the Authorization header instead.
                return null;
            }
            set
            {
            }
        }

        #region 블로그 메인 페이지 보기
        /// <summary>
        /// Opens a new Internet Explorer window through COM; the null object is passed by ref for
        /// each optional Navigate argument.
        /// </summary>
        public void ShowMainPage()
        {
            InternetExplorer ie = new InternetExplorerClass();
            object obj = null;

            // When signed in, the user's own blog page is shown and reported as ViewResultPage.
            // Otherwise the front page is shown and reported as ShowMainPage. Both branches report
            // isSuccess false with the Success code.
            if (_isAuthenticated)
            {
                string url = "http://blog.naver.com/" + _userID;
                ie.Navigate(url, ref obj, ref obj, ref obj, ref obj);
                ie.Visible = true;
                DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
            }
            else
            {
                ie.Navigate("http://blog.naver.com/", ref obj, ref obj, ref obj, ref obj);
                ie.Visible = true;
                DispatchEvent(false, ToWebAction.ShowMainPage, ToWebErrorCode.Success);
            }
        }
        #endregion

        /// <summary>
        /// 회원가입 페이지
        /// </summary>
        public void Join()
        {
            // Opens the sign-up page in a new browser window and reports Join; no state changes.
            InternetExplorer ie = new InternetExplorerClass();
            object obj = null;

            ie.Navigate("https://nid.naver.com/user/join.html?url=http%3A%2F%2Fsection.blog.naver.com%2FSectionMain.nhn", ref obj, ref obj, ref obj, ref obj);
            ie.Visible = true;
            DispatchEvent(false, ToWebAction.Join, ToWebErrorCode.Success);
        }

        #region 인증(유저 체크 --> 토큰 발급 --> 인증 완료)
        /// <summary>
        /// 유저 체크 후 인증 완료
        /// </summary>
        /// <param name="id">아이디</param>
        /// <param name="password">비밀번호</param>
        public void Authenticate(string id, string password)
        {
            // Stored before the request, so the id stays set even when sign-in fails; only Logout
            // clears it.
            _userID = id;
            _password = password;

            // These parameters are posted to the auth endpoint. The reply is an XML message whose
            // result code picks the branch below.
            Hashtable parameter = new Hashtable();
            parameter.Add("code", "AAC_auth_04");
            parameter.Add("id", _userID);
            parameter.Add("pw", _password);
            parameter.Add("consumer_key", "YOUR_CONSUMER_KEY");
            parameter.Add("consumer_secret", "YOUR_CONSUMER_SECRET");

            try
            {
                HttpWebResponse response = ToWebHelper.Request("https://nid.naver.com/user/auth_api.nhn?", parameter);
                string responseString = ToWebHelper.GetResponseString(response);

                XmlDocument messageResult = new XmlDocument();
                messageResult.LoadXml(responseString);

                XmlElement xmlRoot = messageResult.DocumentElement;
                // SelectSingleNode returns null for a missing node. A reply without these elements
                // therefore throws at InnerText and ends in the catch below as a Network error.
                string resultCode = xmlRoot.SelectSingleNode("/message/result/code").InnerText;
                string resultText = xmlRoot.SelectSingleNode("/message/result/text").InnerText;

                // "00" means success and "01" a wrong id or password. Any other code is passed on
                // as Naver_Error with the server's text.
                if (resultCode == "00")
                {
                    oauth_token = xmlRoot.SelectSingleNode("/message/result/params/oauth_token").InnerText;
                    oauth_token_secret = xmlRoot.SelectSingleNode("/message/result/params/oauth_token_secret").InnerText;
                    oauth_consumer_key = xmlRoot.SelectSingleNode("/message/result/params/oauth_consumer_key").InnerText;

                    // The OAuth timestamp is whole seconds since the Unix epoch, and the nonce
                    // generator is given the same value.
                    int unixTimestamp = UnixTime.ToUnixTime(DateTime.Now);
                    OAuthParameters parameters = new OAuthParameters
                    {
                        SignatureMethod = "HMAC-SHA1",
                        Version = "1.0",
                        ConsumerKey = oauth_consumer_key,
                        Timestamp = unixTimestamp.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        Nonce = new GuidNonceProvider().GenerateNonce(unixTimestamp),
                        Token = oauth_token
                    };

                    Uri requestUri = new Uri("https://nid.naver.com/nidlogin.auth");
                    // The signature base joins the method, the request URI and the OAuth
                    // parameters. Signing it with the consumer secret and token secret gives the
                    // HMAC-SHA1 signature, which must be set before ToHeaderFormat so it appears
                    // in the header.
                    string signatureBase = SignatureBase.Create("POST", requestUri, parameters);
                    HmacSha1SigningProvider signingProvider = new HmacSha1SigningProvider();
                    parameters.Signature = signingProvider.ComputeSignature(signatureBase, "YOUR_CONSUMER_SECRET", oauth_token_secret);
                    Authorization_Header = parameters.ToHeaderFormat();

                    // Set only after the header is built, so an upload started from the Login
                    // event handler already has a header to send.
                    _isAuthenticated = true;
                    DispatchEvent(true, ToWebAction.Login, ToWebErrorCode.Success);
                }
                else if (resultCode == "01")
                {
                    _isAuthenticated = false;
                    DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.ID_Password);
                }
                else
                {
                    _isAuthenticated = false;
                    DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Naver_Error, resultText);
                }
            }
            catch
            {
                // Any failure here, whether from the request, XML parsing or a missing node, is
                // reported as a Network error.
                _isAuthenticated = false;
                DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network);
            }
        }

        public void Logout()
        {
            // All credentials and tokens are cleared before the event fires, so handlers see a
            // signed-out instance. WebApiManager then drops its registration of this API.
            _userID = "";
            _password = "";
            oauth_token = "";
            oauth_token_secret = "";
            oauth_consumer_key = "";
            Authorization_Header = "";

            _isAuthenticated = false;
            WebApiManager.Unregister(WebApiType.NaverBlog);
            DispatchEvent(false, ToWebAction.Logout, ToWebErrorCode.Success);
        }
        #endregion

        #region 업로드 관련 함수
        /// <summary>
        /// 리스트 요청
        /// </summary>
        /// <param name="fileList">
        /// 업로드 목록
        /// </param>
        public void Upload(ObservableCollection<ToWebFileObj> fileList)
        {
            // When not authenticated, the call returns without queuing anything and without
            // raising an event.
            if (_isAuthenticated)
            {
                foreach (ToWebFileObj obj in fileList)
                {
                    // Only items marked ready are queued; the rest of fileList is skipped.
                    if (obj.IsUploadReady)
                    {
                        this._waitingFileList.Add(obj);
                    }
                }
                // A worker that is already running picks up the new items, since it loops until
                // the list is empty; otherwise one is started here.
                if (this._isUploadingThreadRun == false)
                {
                    this._isUploadingThreadRun = true;
                    this._uploadThread = new Thread(this.UploadThreadProcedure);
                    this._uploadThread.Start();
                }
            }
        }

        /// <summary>
        /// 실제 전송
        /// </summary>
        private void UploadThreadProcedure()
        {
            // Upload also sets the flag before it starts this thread, so two Upload calls close
            // together start one thread over the list.
            this._isUploadingThreadRun = true;

            if (this._waitingFileList == null)
            {
                throw new ArgumentException("argument is null or Type is not List<string>", "fileListObj");
            }

            // Items are taken from the front one at a time, in the order Upload added them. The
            // loop ends only when the list is empty.
            while (this._waitingFileList.Count > 0)
            {
                // All fields of the head item are read before it is removed.
                string fileToUpload = this._waitingFileList[0].FullPath;
                string title = this._waitingFileList[0].Title;
                // Line breaks in the description become HTML breaks; for example, "a\r\nb" becomes
                // "a<br>b".
                string desc = this._waitingFileList[0].Desc.Replace("\r\n", "<br>");
                string openlevel = this._waitingFileList[0].OpenLeVel;
                string tags = this._waitingFileList[0].TAGS;

                // The item leaves the queue before its upload. A failing file is therefore not
                // retried, and RemoveDeviceFile can no longer remove it.
                this._waitingFileList.RemoveAt(0);

                // A new proxy is made for each file; the header and empty network credentials are
                // set before any call on it.
                ApiNaverBlog.MetaWeblogApi NaverBlogService = new ApiNaverBlog.MetaWeblogApi();
                NaverBlogService.Headers.Add("Authorization: " + Authorization_Header);
                NaverBlogService.Credentials = new NetworkCredential("", "");

                try
                {
                    // The image is uploaded first, and its returned url becomes the image tag at
                    // the top of the post body.
                    MediaObjectUrl murl = NaverBlogService.newMediaObject("", "", "", NaverBlogService.CreateMediaObject(fileToUpload));

                    Post p;

                    p.title = title;
                    p.description = " <img src='" + murl.url + "' > <br>" + desc;
                    p.tags = tags;
                    bool publish = true;

                    // Only these two exact values are checked; any other open level, including an
                    // empty one, leaves publish true.
                    if (openlevel == "공개")
                        publish = true;
                    else if (openlevel == "비공개")
                        publish = false;

                    p.dateCreated = System.DateTime.Now;

                    NaverBlogService.newPost("", "", "", p, publish);
                    // The file path is passed along so the handler can match the result to its
                    // file.
                    DispatchEvent(true, ToWebAction.Upload, ToWebErrorCode.Success, "", fileToUpload);
                }
                catch (Exception ae)
                {
                    // A failed file is reported as a failure result and the loop goes on with
                    // the next file, so the lines below still reset _isUploadingThreadRun.
                    DispatchEvent(false, ToWebAction.Upload, new ToWebException(ToWebExceptionState.WriteStream, ae.Message, ae), fileToUpload);
                }
            }

            // Reached only when the list is empty. Resetting the flag lets the next Upload start a
            // new worker.
            this._waitingFileList.Clear();
            this._isUploadingThreadRun = false;
        }

        /// <summary>
        /// 웹에 업로드 중인 파일 작업을 취소한다.
        /// </summary>
        public void Cancel()
        {
            // Aborting stops the worker mid-file. The queue is then cleared and the flag reset, so
            // a later Upload starts a fresh thread.
            if (_uploadThread != null)
            {
                if (_uploadThread.IsAlive)
                {
                    _uploadThread.Abort();
                }
            }
            this._waitingFileList.Clear();
            this._isUploadingThreadRun = false;
            // Raised on every Cancel, whether or not a thread was running.
            DispatchEvent(false, ToWebAction.Cancel, ToWebErrorCode.Success);
        }

        /// <summary>
        /// 업로드 리스트 중에서 특정 기기에서 등록된 파일이 존재하면 동기화 기기가 분리되면 
        /// 파일 등록을 자동 해제 하기 위해 사용한다.
        /// </summary>
        /// <param name="deviceConnectionID">
        /// 기기 번호
        /// </param>
        public void RemoveDeviceFile(int deviceConnectionID)
        {
            // The count is kept by hand. After each removal, both i and countFile step back, so
            // the item that shifted into index i is checked next. For example, with device ids [1,
            // 2, 1] and id 1, the first and last items are removed and [2] remains.
            int countFile = _waitingFileList.Count;
            ToWebFileObj tempObj = null;

            for (int i = 0; i < countFile; i++)
            {
                tempObj = _waitingFileList[i];
                if (tempObj.DeviceConnectionID == deviceConnectionID)
                {
                    _waitingFileList.RemoveAt(i);
                    i--;
                    countFile--;
                }
            }
        }

        /// <summary>
        /// 업로드 가능한 파일인지 확인한다.
        /// </summary>
        /// <param name="filePath">파일</param>
        /// <returns>True이면 업로드 가능. False는 온라인에 업로드 불가능한 파일.</returns>
        public bool IsSupportFile(string filePath)
        {
            // A null extension fails every comparison below, so the method returns false.
            string ext = ToWebHelper.GetFileExt(filePath);

            if (ext != null)
            {
                ext = ext.ToLower();
            }

            // Only these four image extensions are accepted, compared in lower case after the
            // lowering above.
            if (ext == "gif" || ext == "jpeg" || ext == "jpg" || ext == "png")
            {
                return true;
            }

            return false;
        }

        public bool IsSupportFile(ToWebFileObj fileObject)
        {
            // Applies the same rule to the object's FullPath.
            return (IsSupportFile(fileObject.FullPath));
        }

        /// <summary>
        /// 활동 로그 보기
        /// </summary>
        public void ViewUploadedPage()
        {
            // Unlike ShowMainPage, this ignores the sign-in state and always builds the user's
            // page address, which is just the base address when _userID is empty.
            InternetExplorer ie = new InternetExplorerClass();
            object obj = null;

            string url = "http://blog.naver.com/" + _userID;
            ie.Navigate(url, ref obj, ref obj, ref obj, ref obj);
            ie.Visible = true;

            DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
        }
        #endregion

        #region 이벤트 처리
        /// <summary>
        /// 시스템 정보(Exception)에 근거한 에러 이벤트 뿌리기
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="action"></param>
        /// <param name="e"></param>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e)
        {
            // Forwards with an empty working file name.
            DispatchEvent(isSuccess, action, e, "");
        }

        /// <summary>
        /// 시스템 정보(Exception)에 근거한 에러 이벤트 뿌리기
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="action"></param>
        /// <param name="e"></param>
        /// <param name="workingFile"> </param>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e, string workingFile)
        {
            // Maps exception states to error codes. The three request and response states become
            // Network, FileStream becomes InvalidData, and ParseResult becomes InvalidReturn. Any
            // other state, such as the WriteStream used by the upload loop, becomes Unknown. The
            // exception's message is passed on in every case.
            if (e.State == ToWebExceptionState.GetRequest ||
                e.State == ToWebExceptionState.GetResponse ||
                e.State == ToWebExceptionState.WebRequest
            )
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

        /// <summary>
        /// 성공, 실패 정보, 에러 코드에 근거한 에러 이벤트 뿌리기
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="action"></param>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode)
        {
            // The shorter overloads all end in the five-argument version, with "" for whatever
            // they omit.
            DispatchEvent(isSuccess, action, errorCode, "", "");
        }

        /// <summary>
        /// 성공, 실패 정보, 에러 코드, 메시지에 근거한 에러 이벤트 뿌리기
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="action"></param>
        /// <param name="errorCode"></param>
        /// <param name="message"></param>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, string message)
        {
            DispatchEvent(isSuccess, action, errorCode, message, "");
        }

        /// <summary>
        /// 성공, 실패 정보, 에러 코드, 메시지, 파일명에 근거한 에러 이벤트 뿌리기
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="action"></param>
        /// <param name="errorCode"></param>
        /// <param name="message"></param>
        /// <param name="workingFile">작업 중인 결과 파일명, 없으면 ""</param>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, string message, string workingFile)
        {
            // With no subscriber the result is dropped. For uploads, the handler is called on the
            // upload thread, not on the caller's thread.
            if (Result != null)
            {
                ToWebResultEventArgs eventArg = new ToWebResultEventArgs();

                eventArg.IsSucess = isSuccess;
                eventArg.Action = action;
                eventArg.ErrorCode = errorCode;
                eventArg.InnerMessage = message;
                eventArg.uploadingFile = workingFile;
                // Handlers run synchronously, so the sender, including the upload loop, waits
                // until they return.
                Result(this, eventArg);
            }
        }
        #endregion

        /// <summary>
        /// 유저 체크(* 최초 한번만 실행)
        /// </summary>
        /// <param name="id">아이디</param>
        /// <param name="password">비밀번호</param>
        /// <returns>0: 성공, 1: 네트워크 에러, 2: 애플리케이션 에러</returns>
        public int CheckUser(string id, string password)
        {
            // Same request and reply parsing as Authenticate, but it stores nothing and raises no
            // event; it only turns the result into a number.
            Hashtable parameter = new Hashtable();
            parameter.Add("code", "AAC_auth_04");
            parameter.Add("id", id);
            parameter.Add("pw", password);
            parameter.Add("consumer_key", "YOUR_CONSUMER_KEY");
            parameter.Add("consumer_secret", "YOUR_CONSUMER_SECRET");

            try
            {
                HttpWebResponse response = ToWebHelper.Request("https://nid.naver.com/user/auth_api.nhn?", parameter);
                string responseString = ToWebHelper.GetResponseString(response);

                XmlDocument messageResult = new XmlDocument();
                messageResult.LoadXml(responseString);

                XmlElement xmlRoot = messageResult.DocumentElement;
                string resultCode = xmlRoot.SelectSingleNode("/message/result/code").InnerText;
                string resultText = xmlRoot.SelectSingleNode("/message/result/text").InnerText;

                if (resultCode == "00")
                {
                    //성공
                    return 0;
                }
                else
                {
                    // Any code other than "00", including a wrong password, gives 2.
                    return 2;
                }
            }
            catch
            {
                // Any exception, including one from a malformed or incomplete reply, gives 1.
                return 1;
            }
        }
    }
}
