/*
 * Signs in to YouTube through the Google ClientLogin endpoint, keeps the returned token and user
 * name, and uploads queued video files to that user's uploads feed on a background thread.
 * Authenticate must succeed first, because Upload returns at once while not authenticated and each
 * upload request uses the stored token and user name. Upload appends ready files to a shared
 * queue, and a single worker thread drains it front to back, sending each file as a
 * multipart/related body made of an Atom entry plus the raw file. Every outcome, success included,
 * is reported through the Result event, and byte progress through UploadProgress, while the
 * browser helpers open pages in Internet Explorer.
 */
namespace CalleVex.Network.ToWeb
{
    using System;
    using System.IO;
    using System.Net;
    using System.Collections;
    using System.Threading;
    using System.Xml;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text;
    using System.Globalization;

    /// <summary>
    /// Implements IWebApi for YouTube; one instance holds one login and one upload queue.
    /// </summary>
    class ApiYouTube2 : CalleVex.Network.ToWeb.IWebApi
    {
        #region define

        // API
        private bool _isAuthenticated;
        /// <summary>
        /// ClientID goes only into the X-GData-Client upload header, while DeveloperKey is sent
        /// both as a login parameter and as the X-GData-Key upload header; ServiceName and Source
        /// are login parameters.
        /// </summary>
        private const string ClientID = "YOUR_YOUTUBE_CLIENT_ID";
        private const string DeveloperKey = "YOUR_YOUTUBE_DEVELOPER_KEY";
        private const string ServiceName = "youtube";
        private const string Source = "MSToweb-Upload-1.00";

        // Authenticate
        private string _userID = "";
        private string _password = "";
        /// <summary>
        /// Holds the text parsed by GetAuthToken and is empty whenever login failed, since an empty
        /// token is what marks a failed login.
        /// </summary>
        private string _authToken = "";
        /// <summary>
        /// Parsed from the same login response; it forms both the upload feed URL and the channel
        /// page URL.
        /// </summary>
        private string _userName = "";

        // Upload
        ObservableCollection<ToWebFileObj> _waitingFileList = new ObservableCollection<ToWebFileObj>();
        /// <summary>
        /// The single worker thread; _isUploadingThreadRun keeps a second one from starting while
        /// it still drains the queue, and is cleared when the loop ends or on Cancel.
        /// </summary>
        private Thread _uploadThread;
        private bool _isUploadingThreadRun;

        /// <summary>
        /// Link of the last successful upload, taken from the response's alternate link by
        /// SetUploadFeedUrl and opened by ViewUploadedPage; it stays empty until an upload
        /// succeeds.
        /// </summary>
        private String _uploadFeed = "";
        #endregion

        /// <summary>
        /// UploadProgress is raised through the callback handed to ToWebHelper.WriteStream while a
        /// file is streamed by the worker.
        /// </summary>
        public event UploadProgressDelegate UploadProgress;
        public event ToWebResultDelegate Result;

        #region get-set

        public long LimitLength
        {
            // 300 × 1024 × 1024 = 314,572,800 bytes; the worker skips any longer file with an
            // InvalidData result.
            get { return 300L * 1024L * 1024L; } //300MB
        }

        public bool IsAuthenticated
        {
            get { return _isAuthenticated; }
        }
        /// <summary>
        /// Setting Token replaces the stored value but leaves IsAuthenticated unchanged, which only
        /// Authenticate and Logout change.
        /// </summary>
        public string Token
        {
            get { return _authToken; }
            set { _authToken = value; }
        }
        #endregion

        public ApiYouTube2()
        {
            _isAuthenticated = false;
        }

        #region Interface Method

        public void ShowMainPage()
        {
            SHDocVw.InternetExplorer oWebBrowser = new SHDocVw.InternetExplorerClass();
            object o = null;
            // The channel page needs a logged-in state and a non-empty user ID; otherwise the
            // sign-in page opens instead. Both branches report Success, because the method only
            // opens a window and does not check that the page loads.
            if (_isAuthenticated && _userID != null && _userID != "")
            {
                string uri = "http://www.youtube.com/user/" + _userName;
                oWebBrowser.Navigate(uri, ref o, ref o, ref o, ref o);
                oWebBrowser.Visible = true;
                DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
            }
            else
            {
                string strHelpURLKeyPath = @"HKEY_CURRENT_USER\Software\Quavilor\Kies";
                // The stored language value, with '-' replaced by '_' (so "ko-KR" becomes
                // "ko_KR"), becomes the hl parameter of the sign-in URL; the default passed to
                // GetValue is used when the value name is absent.
                string region_url = (string)Microsoft.Win32.Registry.GetValue(strHelpURLKeyPath, "Language", "0.0.0.0");
                region_url = region_url.Replace("-", "_");

                oWebBrowser.Navigate("https://www.google.com/accounts/ServiceLogin?service=youtube&hl=" + region_url + "&passive=true&ltmpl=sso&uilel=3&continue=http%3A//www.youtube.com/signup%3Fhl%3Dko_KR%26warned%3D%26nomobiletemp%3D1%26next%3D/", ref o, ref o, ref o, ref o);
                oWebBrowser.Visible = true;
                DispatchEvent(false, ToWebAction.ShowMainPage, ToWebErrorCode.Success);
            }
        }

        /// <summary>
        /// Opens the signup page in a new Internet Explorer window and reports Success once it is
        /// shown.
        /// </summary>
        public void Join()
        {
            SHDocVw.InternetExplorer oWebBrowser = new SHDocVw.InternetExplorerClass();
            object o = null;
            oWebBrowser.Navigate("http://www.youtube.com/signup", ref o, ref o, ref o, ref o);
            oWebBrowser.Visible = true;
            DispatchEvent(false, ToWebAction.Join, ToWebErrorCode.Success);
        }

        /// <summary>
        /// Url에 대한 POST 통신을 하고 Class에 결과값 또는 Exception을 저장한다.
        /// </summary>
        public void Authenticate(string id, string password)
        {
            // Credentials are kept in fields so Logout can clear them; the request posts them with
            // the service, source, key and account type through ToWebHelper.Request.
            _userID = id;
            _password = password;

            Hashtable param = new Hashtable();
            param["Email"] = _userID;
            param["Passwd"] = _password;
            param["service"] = ServiceName;
            param["source"] = Source;
            param["X-GData-Key"] = DeveloperKey;
            param["accountType"] = "HOSTED_OR_GOOGLE";

            try
            {
                HttpWebResponse res = CalleVex.Network.ToWeb.ToWebHelper.Request("https://www.google.com/youtube/accounts/ClientLogin", param);
                string response = CalleVex.Network.ToWeb.ToWebHelper.GetResponseString(res);
                // The response is parsed twice, with GetAuthToken taking the token and GetUserName
                // the name; see their comments for the layout they expect.
                _authToken = GetAuthToken(response);
                _userName = GetUserName(response);
            }
            catch (ToWebException e)
            {
                _isAuthenticated = false;
                _authToken = "";
                // ProtocolError reports ID_Password and NameResolutionFailure reports Network,
                // while a ToWebException with no WebException inside is mapped by its state. A
                // WebException with any other status returns nothing here and falls through to the
                // empty-token check below, which reports ID_Password.
                if (e.InnerException != null && e.InnerException is WebException)
                {
                    WebException w = e.InnerException as WebException;
                    if (w.Status == WebExceptionStatus.ProtocolError) //권한 문제 
                    {
                        DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.ID_Password);
                        return;
                    }
                    if (w.Status == WebExceptionStatus.NameResolutionFailure) //네트워크 문제
                    {
                        DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network);
                        return;
                    }
                }
                else
                {
                    DispatchEvent(false, ToWebAction.Login, e);
                    return;
                }
            }
            // A response that parses to an empty token, for example one without "Auth", also
            // counts as wrong credentials.
            if (_authToken == "")
            {
                _isAuthenticated = false;
                DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.ID_Password);
                    return;
            }

            // Reached only with a non-empty token; this is the one place that sets IsAuthenticated
            // true.
            _isAuthenticated = true;
            DispatchEvent(true, ToWebAction.Login, ToWebErrorCode.Success);
        }
        
        /// <summary>
        /// Sends the same login request as Authenticate but changes no stored state and raises no
        /// event, returning a code instead: 0 when a token was parsed, 2 for a protocol error or an
        /// empty token, and 1 for a ToWebException with no WebException inside. A WebException with
        /// another status, such as a name-resolution failure, also ends at the empty-token check
        /// and returns 2.
        /// </summary>
        public int CheckUser(string id, string password)
        {
            string authToken = "";
            Hashtable param = new Hashtable();
            param["Email"] = id;
            param["Passwd"] = password;
            param["service"] = ServiceName;
            param["source"] = Source;
            param["X-GData-Key"] = DeveloperKey;
            param["accountType"] = "HOSTED_OR_GOOGLE";

            try
            {
                HttpWebResponse res = CalleVex.Network.ToWeb.ToWebHelper.Request("https://www.google.com/youtube/accounts/ClientLogin", param);
                string response = CalleVex.Network.ToWeb.ToWebHelper.GetResponseString(res);
                authToken = GetAuthToken(response);
            }
            catch (ToWebException e)
            {
                authToken = "";
                if (e.InnerException != null && e.InnerException is WebException)
                {
                    WebException w = e.InnerException as WebException;
                    if (w.Status == WebExceptionStatus.ProtocolError) //권한 문제 
                    {
                        return 2;
                    }
                }
                else
                {
                    return 1;// 미지 원인 비정상 종료
                }
            }
            if (authToken == "")
            {
                return 2; // 계정 비정상
            }
            return 0; // 정상 계정
        }

        /// <summary>
        /// Clears the credentials and the flag and unregisters the YouTube API from WebApiManager;
        /// _userName and _uploadFeed are not cleared.
        /// </summary>
        public void Logout()
        {
            _userID = "";
            _password = "";
            _authToken = "";
            _isAuthenticated = false;
            WebApiManager.Unregister(WebApiType.YouTube);
            DispatchEvent(false, ToWebAction.Logout, ToWebErrorCode.Success);
        }

        /// <summary>
        /// Calls made while not authenticated are ignored with no Result event, and files whose
        /// IsUploadReady is false are dropped. While the worker runs, later calls only append to
        /// the shared queue, which the thread picks up because it rechecks the count on each pass.
        /// </summary>
        public void Upload(ObservableCollection<ToWebFileObj> fileList)
        {
            if (!_isAuthenticated)
            {
                return;
            }
            foreach (ToWebFileObj item in fileList)
            {
                if (item.IsUploadReady)
                {
                    _waitingFileList.Add(item);
                }
            }
            if (!_isUploadingThreadRun)
            {
                // The flag is set before the thread starts, so an Upload call right after this one
                // appends to the queue instead of starting another thread.
                _isUploadingThreadRun = true;
                _uploadThread = new Thread(new ThreadStart(UploadThreadProcedure));
                _uploadThread.Start();
            }
        }

        /// <summary>
        /// Cancel the current action. Use thread.abort() 
        /// </summary>
        public void Cancel()
        {
            // Aborting stops the worker wherever it is; the queue is then cleared and the flag
            // reset so the next Upload starts a fresh thread. Success is reported even when no
            // upload was running.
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

        public void ViewUploadedPage()
        {
            string pageNavigate = "";
            // Opens the link from the last successful upload if there is one, and otherwise the
            // user's channel page built from _userName.
            if (_uploadFeed != null && _uploadFeed != "")
            {
                pageNavigate = _uploadFeed;
            }
            else
            {
                pageNavigate = "http://www.youtube.com/user/" + _userName;
            }
            SHDocVw.InternetExplorer oWebBrowser = new SHDocVw.InternetExplorerClass();
            object o = null;
            oWebBrowser.Navigate(pageNavigate, ref o, ref o, ref o, ref o);
            oWebBrowser.Visible = true;
            DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
        }
        public bool IsSupportFile(string filePath)
        {
            // The lower-cased extension is matched against a fixed list of video formats; when
            // GetFileExt returns null nothing matches and the result is false.
            string fileExt = ToWebHelper.GetFileExt(filePath);
            if (fileExt != null)
                fileExt = fileExt.ToLower();

            if (fileExt == "svi" || fileExt == "asf" || fileExt == "avi"
                || fileExt == "divx" || fileExt == "mov" || fileExt == "mpeg" || fileExt == "mpg"
                || fileExt == "mp4" || fileExt == "skm" || fileExt == "wmv" || fileExt == "3gp"
               )
            {
                return true;
            }
            return false;
        }
        public bool IsSupportFile(ToWebFileObj fileObject)
        {
            return IsSupportFile(fileObject.FullPath);
        }

        public void RemoveDeviceFile(int deviceConnectionID)
        {
            // Removes items while iterating by index: after RemoveAt the index steps back and the
            // bound drops, so the item that slid into position i is checked too. With IDs [5,5,7]
            // and deviceConnectionID 5, i=0 removes, returns to 0, removes again, then checks 7,
            // leaving [7]. This is the same list the worker thread drains.
            int maxIndex = _waitingFileList.Count;
            ToWebFileObj tmp = null;
            for (int i = 0; i < maxIndex; i++)
            {
                tmp = _waitingFileList[i];
                if (tmp.DeviceConnectionID == deviceConnectionID)
                {
                    _waitingFileList.RemoveAt(i); // 정확히 맞음
                    i--; //index shifting
                    maxIndex--;
                }
            }
        }
        #endregion

        #region Upload Thread
        /// <summary>
        /// Each file is removed from the front before work on it starts, so a failure for one file
        /// moves to the next through continue, while network-level failures clear the queue and end
        /// the loop. The body goes out in three parts in order: the preamble with the Atom entry
        /// and media part headers, the file bytes, and then the closing boundary.
        /// </summary>
        private void UploadThreadProcedure()
        {
            _isUploadingThreadRun = true;
            // The same fixed boundary string is used in the body and in the Content-Type header
            // set by GetFileUploadRequest, and the two must match.
            string boundary = "YOUTUBE_MIME_";

            if (_waitingFileList == null)
            {
                throw new ArgumentException("argument is null or Type is not List<string>", "fileListObj");
            }

            HttpWebRequest webRequest = null;
            HttpWebResponse response = null;

            Stream rs = null, fs = null;
            MemoryStream ms;

            String entry;
            
            String content = "Content-Type: application/atom+xml; charset=UTF-8"; // Must be "application/atom+xml; charset=UTF-8"
            String mediaType;

            String mediaTransferEncoding = "Content-Transfer-Encoding: binary";
            String curFileName = String.Empty;
            String curFileTitle = String.Empty;
            String curFileDesc = String.Empty;
            String tag = String.Empty;

            // Wraps the UploadProgress event so WriteStream always gets a callback even when no
            // handler is attached; the null check is repeated on each call.
            WriteStreamProgress progress = (@file, total, current, bComplete) =>
            {
                if(UploadProgress != null)
                {
                    UploadProgress(@file, total, current, bComplete);
                }
            };
            
            while (_waitingFileList.Count > 0)
            {
                // Title and description are copied out before the item leaves the queue.
                curFileName = _waitingFileList[0].FullPath;
                curFileTitle = _waitingFileList[0].Title;
                curFileDesc = _waitingFileList[0].Desc;
                _waitingFileList.RemoveAt(0);

                // Every file is labelled video/x-msvideo regardless of its extension, and the tag
                // passed to the entry is always empty.
                mediaType = "Content-Type: video/x-msvideo";
                entry = GetFileUploadEntry(curFileTitle, curFileDesc, tag);

                // Preamble: an intro line, the first boundary, the Atom part's Content-Type, a
                // blank line, the entry XML, the second boundary, then the media part headers and
                // the blank line that comes before the raw bytes.
                ms = new MemoryStream();
                StreamWriter sw = new StreamWriter(ms);
                sw.WriteLine("Media multipart posting");
                sw.WriteLine("--" + boundary);
                sw.WriteLine(content);
                sw.WriteLine();
                sw.WriteLine(entry);
                sw.WriteLine("--" + boundary);
                sw.WriteLine(mediaType);
                sw.WriteLine(mediaTransferEncoding);
                sw.WriteLine();
                sw.Flush();
                sw = null;

                try
                {
                    // FileShare.ReadWrite lets the file open even while another process has it
                    // open for writing. Access or I/O failures report InvalidData for this file
                    // and move to the next.
                    fs = new FileStream(curFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                }
                catch (UnauthorizedAccessException e)
                {
                    DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.InvalidData, e.Message, curFileName);
                    continue;
                }
                catch (IOException e)
                {
                    DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.InvalidData, e.Message, curFileName);
                    continue;
                }

                // The oversized file is closed here because the finally block further down is not
                // reached from this point.
                if (fs.Length > LimitLength)
                {
                    DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.InvalidData, "Limit Length", curFileName);
                    fs.Close();
                    continue;
                }

                // Closing part: a blank line ending the file data, then the final boundary
                // followed by "--".
                MemoryStream ms2 = new MemoryStream();

                StreamWriter sw2= new StreamWriter(ms2);
                sw2.WriteLine("");
                sw2.WriteLine("--" + boundary + "--");
                sw2.Flush();
                sw2 = null;

                try
                {
                    webRequest = GetFileUploadRequest(curFileName, boundary);
                }
                catch(ToWebException e)
                {
                    // A failed request build closes the file and skips only this item.
                    DispatchEvent(false, ToWebAction.Upload, e, curFileName);
                    fs.Close();
                    continue;
                }
                // Allows 50 ms per KiB with a floor of five minutes. A 4 MiB file gives 4096 × 50
                // = 204,800 ms, so 300,000 applies; a 100 MiB file gives 102,400 × 50 = 5,120,000
                // ms. This replaces the five-minute value set in GetFileUploadRequest.
                webRequest.Timeout = Math.Max(300 * 1000, (int)((fs.Length / 1024) * 50));
                // ContentLength must equal the exact byte count of the three parts written below,
                // so it is the sum of both memory streams and the file length.
                long iTotalLen = ms.Length + fs.Length + ms2.Length;
                webRequest.ContentLength = iTotalLen;

                bool bIsError = false;
                try
                {
                    rs = webRequest.GetRequestStream();
                    ToWebHelper.WriteStream(rs, ms);
                    ToWebHelper.WriteStream(rs, fs, progress, curFileName);
                    ToWebHelper.WriteStream(rs, ms2);
                    bIsError = false;
                }
                catch (ToWebException e)
                {
                    bIsError = true;
                    CalleVex.Network.ToWeb.ToWebHelper.SetLastErrorMessage(this, e.Message);

                    // A ToWebException wrapping a WebException or IOException clears the whole
                    // queue, so the loop ends after this file; other ToWebExceptions skip only
                    // this file. A bare WebException below always clears the queue and reports
                    // Network.
                    if (e.InnerException is WebException || e.InnerException is IOException)
                    {
                        _waitingFileList.Clear();
                    }
                    DispatchEvent(false, ToWebAction.Upload, e, curFileName);
                    continue;
                }
                catch (WebException e)
                {
                    bIsError = true;
                    _waitingFileList.Clear();
                    DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.Network, e.Message, curFileName);
                    continue;
                }
                finally
                {
                    // The finally block runs even on continue, so the file and the request stream
                    // are closed on every path; a failure while closing the request stream is
                    // ignored.
                    fs.Close();
                    if(rs != null)
                    {
                        try
                        {
                            rs.Close();
                        }
                        catch
                        {
                        }
                    }
                }

                // The response is read only after all bytes were written. A ToWebException
                // wrapping a WebException here also clears the queue, and that result event
                // carries no file name.
                if (!bIsError)
                {
                    try
                    {
                        response = CalleVex.Network.ToWeb.ToWebHelper.GetResponse(webRequest);
                        bIsError = false;
                    }
                    catch (ToWebException e)
                    {
                        bIsError = true;
                        if (e.InnerException is WebException)
                        {
                            _waitingFileList.Clear();
                        }
                        DispatchEvent(false, ToWebAction.Upload, e);
                        continue;
                    }

                    // Success is reported only when the response XML has an alternate link; an
                    // accepted upload without one is reported as InvalidReturn.
                    if (SetUploadFeedUrl(response))
                    {
                        DispatchEvent(true, ToWebAction.Upload, ToWebErrorCode.Success, "", curFileName);
                    }
                    else
                    {
                        DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.InvalidReturn, "", curFileName);
                    }
                }
            }
            _waitingFileList.Clear();
            // Resetting the flag lets the next Upload call start a new worker.
            _isUploadingThreadRun = false;
        }
        #endregion

        #region Function
        /// <summary>
        /// Builds the POST to the user's uploads feed: the ClientLogin token goes into the
        /// Authorization header, the GData version and key headers identify the client, and the
        /// file name, percent-encoded by EncodeSlugHeader, goes out as the Slug. KeepAlive is off
        /// and Content-Type is multipart/related with the caller's boundary; the caller sets
        /// ContentLength and a new Timeout.
        /// </summary>
        private HttpWebRequest GetFileUploadRequest(string filePath, string boundary)
        {
            string uri = "http://uploads.gdata.youtube.com/feeds/api/users/" + _userName + "/uploads";
            HttpWebRequest webRequest = null;
            string fileName = CalleVex.Network.ToWeb.ToWebHelper.GetFileName(filePath);

            try
            {
                webRequest = (HttpWebRequest)WebRequest.Create(uri);
                webRequest.Timeout = 1000 * 300; //5 Min
                webRequest.Headers.Add("Authorization", "GoogleLogin auth=" + _authToken);
                webRequest.Headers.Add("GData-Version", "2.0");
                webRequest.Headers.Add("X-GData-Client", ClientID);
                webRequest.Headers.Add("X-GData-Key", "key=" + DeveloperKey);
                webRequest.Headers.Add("Slug", EncodeSlugHeader(fileName));
                webRequest.Headers.Add("MIME-version", "1.0");
                webRequest.KeepAlive = false;
                webRequest.UserAgent = "MS_1.00";
                webRequest.Method = "POST";
                webRequest.ContentType = "multipart/related; boundary=" + boundary;
            }
            catch (ToWebException)
            {
                webRequest = null;
            }
            return webRequest;
        }

        /// <summary>
        /// Builds the Atom entry sent as the first part. '&lt;' in the title becomes '[' and '&gt;'
        /// in the description becomes ']' before XML escaping, and the title is cut to its first 30
        /// characters, so a 45-character title keeps characters 0–29. The category is always People
        /// and the keywords text is inserted as given.
        /// </summary>
        private string GetFileUploadEntry(string fileTitle, string fileContents, string Tage)
        {
            fileTitle = fileTitle.Replace('<', '[');
            fileContents = fileContents.Replace('>', ']');
            String entry = "<?xml version=\"1.0\"?>";
            entry += "<entry ";
            entry += "xmlns=\"http://www.w3.org/2005/Atom\" ";
            entry += "xmlns:media=\"http://search.yahoo.com/mrss/\" ";
            entry += "xmlns:yt=\"http://gdata.youtube.com/schemas/2007\">";
            entry += "<media:group>";
            entry += "<media:title type=\"plain\">";
            entry += System.Security.SecurityElement.Escape(fileTitle.Substring(0, Math.Min(fileTitle.Length, 30)));
            entry += "</media:title>";
            entry += "<media:description type=\"plain\">";
            entry += System.Security.SecurityElement.Escape(fileContents);
            entry += "</media:description>";
            entry += "<media:category scheme=\"http://gdata.youtube.com/schemas/2007/categories.cat\">";
            entry += "People";
            entry += "</media:category>";
            entry += "<media:keywords>";
            entry += Tage;
            entry += "</media:keywords>";
            entry += "</media:group>";
            entry += "</entry>";
            return entry;
        }

        /// <summary>
        /// Percent-encodes the UTF-8 bytes of the name: bytes below 32, '%' (37) and every byte
        /// above 126 become '%' plus uppercase hex, and the rest pass through as characters. "é"
        /// (UTF-8 C3 A9) becomes "%C3%A9" and "50%" becomes "50%25". A null name gives an empty
        /// string.
        /// </summary>
        private String EncodeSlugHeader(String slug)
        {
            if (slug == null) { return ""; }

            byte[] bytes = EncodeStringToUtf8(slug);

            if (bytes == null) { return ""; }
            StringBuilder encodedSlug = new StringBuilder(256);

            foreach (byte b in bytes)
            {
                if (b < 32 || b == 37 || b > 126)
                    encodedSlug.AppendFormat(CultureInfo.InvariantCulture, "%{0:X}", b);
                else
                    encodedSlug.Append((char)b);
            }

            return encodedSlug.ToString();
        }

        /// <summary>
        /// Gets UTF-8 bytes by first encoding the string as UTF-16 and then converting those bytes
        /// with Encoding.Convert.
        /// </summary>
        private byte[] EncodeStringToUtf8(string content)
        {
            Encoding utf8 = Encoding.UTF8;
            Encoding unicode = Encoding.Unicode;
            byte[] unicodeBytes = unicode.GetBytes(content);
            byte[] utf8Bytes = Encoding.Convert(unicode, utf8, unicodeBytes);

            return utf8Bytes;
        }

        /// <summary>
        /// Takes the text after "YouTubeUser=" up to, but not including, the response's final
        /// character, such as a trailing line break. For "Auth=abc\nYouTubeUser=bob\n" (25
        /// characters) the start is 9 + 12 = 21, the end is 24, and the result is "bob". Returns
        /// empty when the response lacks "Auth".
        /// </summary>
        private string GetUserName(string responseString)
        {
            string userName = "";
            if (responseString.Contains("Auth"))
            {
                int idx1 = responseString.IndexOf("YouTubeUser=") + 12;
                int idx2 = responseString.Length - 1;

                if (idx1 > 0 && idx2 > -2)
                {
                    userName = responseString.Substring(idx1, idx2 - idx1);
                }
            }
            return userName;
        }

        /// <summary>
        /// Takes the text between the first '=' and the character before "YouTubeUser", so the
        /// token must be the first key and be followed by one separator character. For
        /// "Auth=abc\nYouTubeUser=bob\n" the start is 5, the end is 9 − 1 = 8, and the result is
        /// "abc". Returns empty when the response lacks "Auth".
        /// </summary>
        private string GetAuthToken(string responseString)
        {
            string authToken = "";
            if (responseString.Contains("Auth"))
            {
                int idx1 = responseString.IndexOf("=") + 1;
                int idx2 = responseString.IndexOf("YouTubeUser") - 1;

                if (idx1 > 0 && idx2 > -2)
                {
                    authToken = responseString.Substring(idx1, idx2 - idx1);
                }
            }
            return authToken;
        }

        /// <summary>
        /// Reads the response as XML and stores the href of the first link element whose rel is
        /// "alternate" in _uploadFeed, returning true. A WebException while reading, a missing
        /// document element or no such link returns false and leaves _uploadFeed unchanged.
        /// </summary>
        private bool SetUploadFeedUrl(HttpWebResponse response)
        {
            XmlDocument xDoc = null;

            try
            {
                xDoc = ToWebHelper.GetResponseXML(response);
            }
            catch (WebException)
            {
                return false;
            }

            XmlNodeList linkNode = null;
            if (xDoc != null && xDoc.DocumentElement != null)
            {
                linkNode = xDoc.DocumentElement.GetElementsByTagName("link");
            }
            if (linkNode != null)
            {
                foreach (XmlElement node in linkNode)
                {
                    if (node.Attributes["rel"] != null && node.Attributes["rel"].InnerText == "alternate")
                    {
                        _uploadFeed = node.Attributes["href"].InnerText;
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region Dispatching
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e)
        {
            DispatchEvent(isSuccess, action, e, "");
        }
        /// <summary>
        /// Maps the exception's State to an error code: request, response or no state means
        /// Network, FileStream means InvalidData, ParseResult means InvalidReturn, and anything
        /// else Unknown. The exception message becomes the event's message.
        /// </summary>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e, string workingFile)
        {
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
        /// The shorter overloads fill the message and file name with empty strings.
        /// </summary>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode)
        {
            DispatchEvent(isSuccess, action, errorCode, "", "");
        }
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, String message)
        {
            DispatchEvent(isSuccess, action, errorCode, message, "");
        }
        /// <summary>
        /// Every overload ends here. The event is raised only when Result has handlers, and on
        /// whichever thread made the call, so upload results arrive on the worker thread.
        /// </summary>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, String message, String workingFile)
        {
            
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
