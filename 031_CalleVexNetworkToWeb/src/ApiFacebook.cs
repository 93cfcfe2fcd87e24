/*
 * Implements the web-upload interface on top of the Facebook REST client. Authenticate opens a
 * desktop session with a fixed set of extended permissions, and only a session holding both key
 * and secret creates the Api object and sets the authenticated flag. Upload queues the ready files
 * in a shared waiting list and starts a background thread that drains the list from the front.
 * That thread reports each file's outcome through Result and byte progress through UploadProgress.
 * Cancel aborts the thread and empties the queue. Every outcome passes through the DispatchEvent
 * overloads, which build one result argument object.
 */
namespace CalleVex.Network.ToWeb
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Facebook;
    using Facebook.Rest;
    using Facebook.Session;
    using Facebook.Schema;
    using Facebook.Schema.Enums;
    using Facebook.BindingHelper;

    class ApiFacebook : CalleVex.Network.ToWeb.IWebApi
    {

        #region define

        // API
        private bool _isAuthenticated;

        private Api api;
        private DesktopSession session;
        private BindingManager service;
        /// <summary>
        /// Overwritten after each successful upload, so it holds the most recent photo link;
        /// ViewUploadedPage opens it only if it parses as an absolute http or https URL.
        /// </summary>
        private string LastUploadImageLink;

        // Upload
        ObservableCollection<ToWebFileObj> _waitingFileList = new ObservableCollection<ToWebFileObj>();
        private Thread _uploadThread;
        /// <summary>
        /// Upload starts a new thread only while this is false; the thread resets it when the queue
        /// is drained, and Cancel resets it too.
        /// </summary>
        private bool _isUploadingThreadRun;
        // Etc
        private string _userName;
        #endregion

        public event UploadProgressDelegate UploadProgress;
        public event ToWebResultDelegate Result;

        #region get-set

        /// <summary>
        /// 10 * 1024 * 1024 = 10,485,760 bytes.
        /// </summary>
        public long LimitLength
        {
            //Facebook photos.upload method takes up to a 10 megabytes JPEG, PNG or GIF attachment.
            get { return 10 * 1024 * 1024; }
        }

        public bool IsAuthenticated
        {
            get { return _isAuthenticated; }
        }
        /// <summary>
        /// Both accessors throw, because this class authenticates through the session login and not
        /// through a token.
        /// </summary>
        public string Token
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        #endregion
        public ApiFacebook()
        {
            _isAuthenticated = false;
        }
        #region Interface Method

        public void ShowMainPage()
        {
            string uri = "http://www.facebook.com/";
            System.Diagnostics.Process.Start(uri);
            // Reports isSuccess false with the Success code, the same pairing that
            // ViewUploadedPage and Cancel use.
            DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
        }

        public void Join()
        {
            string uri = "http://www.facebook.com/";
            System.Diagnostics.Process.Start(uri);
        }

        /// <summary>
        /// The id and password arguments are not read; credentials are gathered by the session's
        /// Login call.
        /// </summary>
        public void Authenticate(string id, string password)
        {

            session = new DesktopSession("YOUR_FACEBOOK_API_KEY",
                null, null, true, 
                new List<ExtendedPermissions>
                {  
                    ExtendedPermissions.offline_access,
                    ExtendedPermissions.user_photos,
                    ExtendedPermissions.publish_stream,
                    ExtendedPermissions.read_stream,
                    ExtendedPermissions.status_update
                });

            session.Login();

            // On failure _isAuthenticated is left as it was, and the Login result is reported as
            // Unknown.
            if (session.SessionKey != null && session.SessionSecret != null)
            {
                api = new Api(session);
                _isAuthenticated = true;
                DispatchEvent(true, ToWebAction.Login, ToWebErrorCode.Success); // 처음접속

            }
            else
            {
                DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Unknown);
            }
        }

        // Webkies 일경우 사용
        public void AuthenticateByToken(string session_str, string session_secret, long _uid)
        {
        }

        private bool CheckToken(string key, string secret)
        {
            return true;
        }

        /// <summary>
        /// The flag is cleared even when no session exists, so any later Upload returns without
        /// queuing anything.
        /// </summary>
        public void Logout()
        {   
            if (session != null)
            {
                session.Logout();
            }
            _isAuthenticated = false;
        }

        public void Upload(ObservableCollection<ToWebFileObj> fileList)
        {
            CalleVex.Common.Util.OBRARENLogger.Log("Upload Function");
            // Returns without raising Result, so callers get no event when they are not logged in.
            if (!_isAuthenticated)
            {
                return;
            }
            foreach(ToWebFileObj item in fileList)
            {
                // Files that are not upload-ready are skipped silently.
                if(item.IsUploadReady)
                {
                    _waitingFileList.Add(item);
                }
            }
            // If a thread is already running, its while loop rechecks Count, so the newly added
            // items are picked up there.
            if (!_isUploadingThreadRun)
            {                
                _uploadThread = new Thread(new ThreadStart(UploadThreadProcedure));
                _isUploadingThreadRun = true;
                _uploadThread.Start();
            }
        }
        /// <summary>
        /// The Body of Thread. It can abort by thread.abort()
        /// </summary>
        private void UploadThreadProcedure()
        {
            
            CalleVex.Common.Util.OBRARENLogger.Log("Upload Thread Start");
            _isUploadingThreadRun = true;

            if(_waitingFileList == null)
            {
                throw new ArgumentException("argument is null or Type is not List<string>", "fileListObj");
            }

            // Checks for subscribers on each callback, so a handler attached mid-upload receives
            // the later progress calls; these run on the upload thread.
            global::Facebook.Rest.WriteStreamProgress progress = (@file, total, current, bComplete) =>
            {
                if(UploadProgress != null)
                {
                    UploadProgress(@file, total, current, bComplete);
                }
            };

            // 업로드
            while (_waitingFileList.Count > 0)
            {
                // Path and title are read before RemoveAt(0), so a failing file is dropped and
                // never retried. For a queue [a, b], a is removed and tried, then b is.
                string path = _waitingFileList[0].FullPath;
                string fileContent = _waitingFileList[0].Title;
                _waitingFileList.RemoveAt(0);

                try
                {
                    // The file's Title goes in as the second argument and the file itself as a
                    // FileInfo; the returned photo's link is kept for ViewUploadedPage.
                    global::Facebook.Schema.photo res = this.api.Photos.Upload("", fileContent, new FileInfo(path), 0, progress);
                    LastUploadImageLink = res.link;
                    DispatchEvent(true, ToWebAction.Upload, ToWebErrorCode.Success, "", path);
                }
                catch (ToWebException ex)
                {
                    // The exception's State is mapped to an error code by the DispatchEvent
                    // overload below.
                    DispatchEvent(false, ToWebAction.Upload, ex, path);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.Unknown, ex.Message, path);

                }
            }
            // Resetting the flag here lets the next Upload start a fresh thread.
            _waitingFileList.Clear();
            _isUploadingThreadRun = false;
            CalleVex.Common.Util.OBRARENLogger.Log("Upload Thread End");
        }

        /// <summary>
        /// Cancel the current action. Use thread.abort() 
        /// </summary>
        public void Cancel()
        {
            // Only a live thread is aborted; the queue, the flag and the Cancel event are handled
            // whether or not a thread ran.
            if (_uploadThread != null)
            {
                if (_uploadThread.IsAlive)
                {
                    _uploadThread.Abort(); //Cancel
                }
            }
            _waitingFileList.Clear(); // Remove waiting file list
            _isUploadingThreadRun = false;
            DispatchEvent(false, ToWebAction.Cancel, ToWebErrorCode.Success);
        }

        public void RemoveDeviceFile(int deviceConnectionID)
        {
            throw new NotSupportedException();
        }

        public bool IsSupportFile(string filePath)
        {
            // The extension is lowercased, so "Photo.JPG" gives "jpg" and returns true; a null
            // extension matches nothing and returns false.
            string fileExt = CalleVex.Network.ToWeb.ToWebHelper.GetFileExt(filePath);
            if (fileExt != null)
                fileExt = fileExt.ToLower();

            if (fileExt == "bmp" || fileExt == "gif" || fileExt == "jpeg" 
                || fileExt == "jpg" || fileExt == "png"  || fileExt == "wbmp")
            {
                return true;
            }
            return false;
        }
        public bool IsSupportFile(ToWebFileObj fileObject)
        {
            return IsSupportFile(fileObject.FullPath);
        }
        
        public void ViewUploadedPage()
        {
            string nav = LastUploadImageLink;
            if (IsWebLink(nav))
            {
                System.Diagnostics.Process.Start(nav);
            }
            DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
        }

        /// <summary>
        /// A null or relative link fails TryCreate, so before any upload nothing is opened.
        /// </summary>
        private static bool IsWebLink(string link)
        {
            Uri uri;
            return Uri.TryCreate(link, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        #endregion

        #region Dispatching
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e)
        {
            DispatchEvent(isSuccess, action, e, "");
        }
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e, string workingFile)
        {
            // Maps GetRequest, GetResponse and None to Network, FileStream to InvalidData,
            // ParseResult to InvalidReturn, and any other state to Unknown.
            if (e.State == ToWebExceptionState.GetRequest || e.State == ToWebExceptionState.GetResponse || e.State == ToWebExceptionState.None)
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
        /// These shorter overloads fill a missing message or file with an empty string.
        /// </summary>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode)
        {
            DispatchEvent(isSuccess, action, errorCode, "", "");
        }
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, String message)
        {
            DispatchEvent(isSuccess, action, errorCode, message, "");
        }
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, String message, String workingFile)
        {
            // With no handler attached, nothing is raised. Result runs synchronously on the
            // calling thread, which is the upload thread for upload outcomes.
            if (this.Result != null)
            {
                ToWebResultEventArgs e = new ToWebResultEventArgs();
                e.IsSucess = isSuccess;
                e.Action = action;
                e.ErrorCode = errorCode;
                e.InnerMessage = message;
                e.uploadingFile = workingFile;

                Result(this, e);
            }
        }
        #endregion
    }
}
