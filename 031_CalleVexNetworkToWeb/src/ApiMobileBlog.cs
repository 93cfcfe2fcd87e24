/*
 * Connects the app to several social sites through one relay service: it logs in, uploads queued
 * files in the background, and reports each outcome through the Result event. The constructor
 * fixes the site key, the site page URLs and a region-based relay base URL, and every relay
 * request sends these along with the machine's MAC address, Region and Lanhuage. Myspace, Facebook
 * and RenRen log in by sending the user name and password to the relay. Picasa, Flickr and YouTube
 * instead open a browser on a callback URL and poll the relay until the login is confirmed. Upload
 * only works once _isAuthenticated is true, and it feeds _waitingFileList, which one worker thread
 * drains while Cancel and RemoveDeviceFile also change it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;

using System.Management;
using System.Windows;
using System.Xml;

using SHDocVw;

using CalleVex.Network;
using CalleVex.Common.Util;

namespace CalleVex.Network.ToWeb
{
    class ApiMobileBlog : IWebApi
    {
        public event UploadProgressDelegate UploadProgress;
        public event ToWebResultDelegate Result;

        /// <summary>
        /// The site key sent as the "site" field in every relay request, so the relay knows which
        /// site to act on.
        /// </summary>
        private string SITEID = "";
        private string UserID = "";
        /// <summary>
        /// Read once in the constructor and sent with the login, login-check and logout requests;
        /// the upload path calls GetMacAddress again instead.
        /// </summary>
        private string MacAddr = "";

        private WebApiType sitetype;
        private bool _isAuthenticated = false;

        /// <summary>
        /// Keeps Upload from starting a second worker; the worker clears it when its loop ends, and
        /// Cancel clears it as well.
        /// </summary>
        private bool _isUploadingThreadRun = false;
        
        private Thread _uploadThread;

	/// <summary>
	/// Created in the parameterless Authenticate only to start AuthenticateProcedure on a pool
	/// thread; that callback disposes it on entry.
	/// </summary>
	private Timer _authWaitTimer;
	/// <summary>
	/// Counts login-check polls; it is reset to 0 just before the timer starts.
	/// </summary>
	private int _authWaitCounter;

        /// <summary>
        /// FIFO queue of files waiting to be sent; the worker always takes index 0.
        /// </summary>
        private ObservableCollection<ToWebFileObj> _waitingFileList = new ObservableCollection<ToWebFileObj>();
		
	/// <summary>
	/// Relay base URL chosen from Region at the end of the constructor; every request path is
	/// appended to it.
	/// </summary>
	string MobileBlogUrl = "";
	string LoginPageUrl = "";
	string MainPageUrl = "";
	string UploadPageUrl = "";
	string JoinPageUrl = "";

	string Region = "";
	string Lanhuage = "";

        public ApiMobileBlog(WebApiType _siteid)
        {
            MacAddr = GetMacAddress();
            sitetype = _siteid;
       
		Region = RegistryManager.Region;
		// Keeps everything before the last hyphen of the culture name, so "ko-KR" gives "ko" and
		// "zh-Hans-CN" gives "zh-Hans"; a name with no hyphen makes LastIndexOf return -1 and
		// Substring throw.
		Lanhuage = RegistryManager.LanguageCulture.Substring(0, RegistryManager.LanguageCulture.LastIndexOf("-"));


	   // Any site type without a case here keeps an empty SITEID and empty page URLs.
	   switch(sitetype) {
		case WebApiType.Myspace :
			SITEID = "myspace";
			LoginPageUrl = "http://www.myspace.com/";
			MainPageUrl = "http://www.myspace.com/";
			UploadPageUrl = "http://www.myspace.com/";
			JoinPageUrl = "https://signups.myspace.com/index.cfm?fuseaction=signup";
			break;
		case WebApiType.Flickr:
			SITEID = "flickr";
			LoginPageUrl = "";
			MainPageUrl = "";
			UploadPageUrl = "";
			JoinPageUrl = "";
			break;
		case WebApiType.Picasa:
			SITEID = "picasa";
			LoginPageUrl = "";
			MainPageUrl = "";
			UploadPageUrl = "";
			JoinPageUrl = "";
			break;
		case WebApiType.Facebook:
			SITEID = "facebook";
			LoginPageUrl = "http://www.facebook.com"; 
			MainPageUrl = "http://www.facebook.com";
			UploadPageUrl = "http://www.facebook.com"; 
			JoinPageUrl = "http://www.facebook.com";
			break;
		case WebApiType.RenRen :
			SITEID = "renren";
			LoginPageUrl = "http://www.renren.com"; 
			MainPageUrl = "http://www.renren.com";
			UploadPageUrl = "http://www.renren.com";
			JoinPageUrl = "http://www.renren.com";
			break;
		case WebApiType.YouTube :
			SITEID = "youtube";
			LoginPageUrl = "";
			MainPageUrl = "";
			UploadPageUrl = "";
			JoinPageUrl = "";
			break;
		}

		if(Region == "CN")
		{
			MobileBlogUrl = "https://cn.blogrelay.example";
		}
		else if(Region == "SG" || Region == "BD" || Region == "NP" || Region == "LK" || Region == "MM" 
		|| Region == "AU" || Region == "MY" || Region == "IN" || Region == "PH" || Region == "THB" 
		|| Region == "VN" || Region == "KH" || Region == "ID" || Region == "KR" || Region == "JP" 
		|| Region == "TW" || Region == "NZ" || Region == "RU" || Region == "UA" || Region == "EE" 
		|| Region == "LT" || Region == "LV" || Region == "KZ" || Region == "UZ" || Region == "ARB" 
		|| Region == "SA" || Region == "AE" || Region == "EG" || Region == "JO" || Region == "IQ" 
		|| Region == "LB" || Region == "PS" || Region == "SY" || Region == "IL" || Region == "PK" 
		|| Region == "IR" || Region == "TR")
		{
			MobileBlogUrl = "https://blogrelay.example";
		}
		else if(Region == "NZ" || Region == "AR" || Region == "CL" || Region == "PEN" || Region == "CO"
		|| Region == "BR" || Region == "EC" || Region == "GTQ" || Region == "VE" || Region == "MX" 
		|| Region == "AB" || Region == "DO" || Region == "JM" || Region == "NI" || Region == "SV" 
		|| Region == "PA" || Region == "PY" || Region == "HN" || Region == "USD" || Region == "CR" 
		|| Region == "UYU" || Region == "TH" || Region == "US" || Region == "CA")
		{
			MobileBlogUrl = "https://us.blogrelay.example";
		}
		else
		{
			MobileBlogUrl = "https://blogrelay.example";
		}
        }

        /// <summary>
        /// max bytes length
        /// </summary>
        public long LimitLength { get { return 10485760; } }

        /// <summary>
        /// Becomes true only after a successful password login or login check, and false after a
        /// failed login or a successful logout.
        /// </summary>
        public bool IsAuthenticated
        {
            get { return _isAuthenticated; }
        }

        public string Token
        {
            // Both accessors throw, so callers must not read or set Token on this class.
            set { throw new NotImplementedException(); }
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// When logged in, opens LoginPageUrl in a new browser window and reports ViewResultPage;
        /// otherwise it opens MainPageUrl and reports ShowMainPage. Both outcomes are reported as
        /// not successful, with ErrorCode Success.
        /// </summary>
        public void ShowMainPage()
        {
            SHDocVw.InternetExplorer IE = new SHDocVw.InternetExplorerClass();

            object objAdrBarFlags = null;
            object objFrameName = null;	// Frame
            object objPostData = null;	// POST data
            object objHeaders = null;	// HTTP headers

            // if already logined show logout page.
            if (_isAuthenticated)
            {
                IE.Navigate(LoginPageUrl, ref objAdrBarFlags, ref objFrameName, ref objPostData, ref objHeaders);
                IE.Visible = true;
                DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
            }
            else
            {
                IE.Navigate(MainPageUrl, ref objAdrBarFlags, ref objFrameName, ref objPostData, ref objHeaders);
                IE.Visible = true;
                DispatchEvent(false, ToWebAction.ShowMainPage, ToWebErrorCode.Success);
            }
        }

        /// <summary>
        /// Opens the site's sign-up page in a new browser window; no request goes to the relay.
        /// </summary>
        public void Join()
        {
            SHDocVw.InternetExplorer IE = new SHDocVw.InternetExplorerClass();

            object objAdrBarFlags = null;
            object objFrameName = null;	// Frame
            object objPostData = null;	// POST data
            object objHeaders = null;	// HTTP headers

            IE.Navigate(JoinPageUrl, ref objAdrBarFlags, ref objFrameName, ref objPostData, ref objHeaders);
            IE.Visible = true;
            DispatchEvent(false, ToWebAction.Join, ToWebErrorCode.Success);
        }

        /// <summary>
        /// Password login through the relay. For the OAuth-only sites the arguments are ignored and
        /// the browser flow runs instead.
        /// </summary>
        public void Authenticate(string _id, string password)
        {
            if (sitetype == WebApiType.Picasa || sitetype == WebApiType.Flickr || sitetype == WebApiType.YouTube)
            {
                Authenticate();
                return;
            }
            Hashtable hash = new Hashtable();
            hash.Add("site", SITEID);
            hash.Add("userId", _id);
            hash.Add("password", password);
            try
            {
                HttpWebResponse res;
                // The relay receives site, userId and password together with the MAC address,
                // region and language; any exception from this point on is reported as a Network
                // error.
                res = ToWebHelper.Request(MobileBlogUrl + "/mblog/v1/auth/login?", hash, MacAddr, Region, Lanhuage);

                string data;
                data = ToWebHelper.GetResponseString(res);
                OBRARENLogger.Log(data);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(data);
                XmlElement RootElement = doc.DocumentElement;
                // An empty first child of the reply root means no error. Any text there is taken
                // as the error message and reported with the Naver_Error code.
                if (RootElement.ChildNodes[0].InnerText == "")
                {
                    _isAuthenticated = true;
                    // UserID is stored here only, so Logout sends the id of the last password
                    // login.
                    UserID = _id;
                    DispatchEvent(true, ToWebAction.Login, ToWebErrorCode.Success);
                }
                else
                {
                    _isAuthenticated = false;
                    DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Naver_Error, RootElement.ChildNodes[0].InnerText);
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                _isAuthenticated = false;
                DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network);
            }

        }

        /// <summary>
        /// Starts the browser-based login. It asks the relay for a callback URL, shows it in a
        /// browser, and starts polling for the result.
        /// </summary>
        public void Authenticate()
        {
            Hashtable hash = new Hashtable();
            hash.Add("site", SITEID);
            try
            {
                HttpWebResponse res;
                res = ToWebHelper.Request(MobileBlogUrl + "/mblog/v1/oauth/login?", hash, MacAddr, Region, Lanhuage);

                string data;
                data = ToWebHelper.GetResponseString(res);
                OBRARENLogger.Log(data);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(data);
                XmlElement RootElement = doc.DocumentElement;
                // If the reply has no call_back_url node, SelectSingleNode returns null and
                // reading InnerText throws; the catch below reports that as a Network failure.
                string url = RootElement.SelectSingleNode("call_back_url").InnerText;

                if (url != "")
                {
                    SHDocVw.InternetExplorer IE = new SHDocVw.InternetExplorerClass();
                    object objAdrBarFlags = null;

                    object objFrameName = null;	// Frame
                    object objPostData = null;	// POST data
                    object objHeaders = null;	// HTTP headers

                    IE.Navigate(url, ref objAdrBarFlags, ref objFrameName, ref objPostData, ref objHeaders);
                    IE.Visible = true;

                    _authWaitCounter = 0;
                    TimerCallback TC = new TimerCallback(AuthenticateProcedure);
                    // The timer is created stopped and then started with a due time of 0 and a 500
                    // ms period, so the first callback fires at once.
                    _authWaitTimer = new System.Threading.Timer(TC, null, Timeout.Infinite, Timeout.Infinite);
                    _authWaitTimer.Change(0, 500);
                }
                else
                {
                    _isAuthenticated = false;
                    DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network);
                }

            }
            catch (Exception e)
            {
                _isAuthenticated = false;
                DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network);
            }


        }

        /// <summary>
        /// Runs on a timer thread and blocks there until the relay confirms the login, a
        /// non-timeout web error occurs, or the poll limit runs out. Each outcome raises exactly
        /// one Login event.
        /// </summary>
        private void AuthenticateProcedure(object stateInfo)
        {
            // Disposing the timer on the first callback stops later ticks from starting more
            // polling loops alongside this one.
            _authWaitTimer.Dispose();

            Hashtable hash = new Hashtable();
            hash.Add("site", SITEID);
            while (true)
            {
                // About 40sec wait auth action.
                if (_authWaitCounter < 200)
                {
                    // Check Authentication
                    try
                    {
                        HttpWebResponse res;
                        res = ToWebHelper.Request(MobileBlogUrl + "/mblog/v1/oauth/logincheck?", hash, MacAddr, Region, Lanhuage);

                        string data;
                        data = ToWebHelper.GetResponseString(res);
                        OBRARENLogger.Log(data);

                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(data);
                        XmlElement RootElement = doc.DocumentElement;
                        // Login is confirmed only when the first child reads "success"; any other
                        // reply, and any unreadable XML, leads to another poll.
                        if (RootElement.ChildNodes.Count > 0 && RootElement.ChildNodes[0].InnerText == "success")
                        {
                            _isAuthenticated = true;
                            DispatchEvent(true, ToWebAction.Login, ToWebErrorCode.Success);
                            break;
                        }

                    }
                    catch (XmlException)
                    {
                    }
                    catch (WebException we)
                    {
                        // Timeouts are retried. Other web errors end the wait, and exceptions of
                        // other types, apart from unreadable XML replies, are not caught here.
                        if (we.Status == WebExceptionStatus.Timeout)
                        {
                        }
                        else
                        {
                            DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network, we.Message);
                            break;
                        }
                    }
                }
                else
                {
                    DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network, "Timeout");
                    break;
                }
                // 200 polls with a 200 ms sleep give about 40 s, plus the time each request takes.
                Thread.Sleep(200);
                _authWaitCounter++;
            }
        }

        /// <summary>
        /// Tells the relay to end the session for UserID. _isAuthenticated is cleared only when the
        /// reply's first child is empty.
        /// </summary>
        public void Logout()
        {
            Hashtable hash = new Hashtable();
            hash.Add("site", SITEID);
            hash.Add("userId", UserID);
            try
            {
                HttpWebResponse res;
                res = ToWebHelper.Request(MobileBlogUrl + "/mblog/v1/auth/logout?", hash, MacAddr, Region, Lanhuage);

                string data;
                data = ToWebHelper.GetResponseString(res);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(data);
                XmlElement RootElement = doc.DocumentElement;
                if (RootElement.ChildNodes[0].InnerText == "")
                {
                    _isAuthenticated = false;
                    DispatchEvent(false, ToWebAction.Logout, ToWebErrorCode.Success);
                }
                else
                {
                    DispatchEvent(false, ToWebAction.Logout, ToWebErrorCode.Network);
                }
            }
            catch (Exception e)
            {
                // A failed request or unreadable reply is reported as InvalidReturn, and
                // _isAuthenticated keeps its value.
                DispatchEvent(false, ToWebAction.Logout, ToWebErrorCode.InvalidReturn);
            }
        }


        /// <summary>
        /// Queues the ready files and makes sure a worker is draining the queue. When the user is
        /// not logged in, the call does nothing and raises no event.
        /// </summary>
        public void Upload(ObservableCollection<ToWebFileObj> fileList)
        {
            if (_isAuthenticated)
            {
                foreach (ToWebFileObj file in fileList)
                {
                    // Files that are not upload-ready are skipped silently.
                    if (file.IsUploadReady)
                        _waitingFileList.Add(file);
                }
                // The flag is set before the new thread starts, so a quick second call does not
                // start another thread.
                if (!_isUploadingThreadRun)
                {
                    _isUploadingThreadRun = true;
                    _uploadThread = new Thread(UploadThreadProcedure);
                    _uploadThread.Start();
                }
            }
        }

        /// <summary>
        /// Worker body. It uploads queued files one at a time until the queue is empty, so files
        /// added by Upload during the loop are picked up too.
        /// </summary>
        private void UploadThreadProcedure()
        {
            _isUploadingThreadRun = true;

            if (_waitingFileList == null)
                throw new ArgumentException("argument is null or Type is not List<string>", "fileListObj");

            // Forwards progress callbacks from the helper to UploadProgress, on this worker
            // thread.
            WriteStreamProgress wsp = (string file, int total, int current, bool bComplete) =>
            {
                if (UploadProgress != null)
                    UploadProgress(file, total, current, bComplete);
            };

            while (_waitingFileList.Count > 0)
            {
                // get current item
                ToWebFileObj currentItem = _waitingFileList[0];
                String titleText = currentItem.Title;
                // A null Desc is sent as empty. Line breaks become <br> for the relay.
                String descText = (currentItem.Desc ?? "").Replace("\r\n", "<br>");
                String openLevel = currentItem.OpenLeVel;

                // The item is removed from the queue before the upload is tried, so a file that
                // fails is reported once and not retried.
                String fileFullPathText = currentItem.FullPath;
                // remove item
                _waitingFileList.RemoveAt(0);
                // Set hashtable
                Hashtable hash = new Hashtable();
                hash.Add("site", SITEID);
                hash.Add("title", titleText);
                hash.Add("content", descText);
                // Each file is sent as a group of one item, with a fresh random group key.
                hash.Add("groupKey", Guid.NewGuid().ToString());
                hash.Add("groupCnt", 1);
                hash.Add("groupItemNum", 1);
                // YouTube uploads are marked as video ("V") and every other site as photo ("P");
                // mimetype is image/jpeg in both cases.
                if (sitetype == WebApiType.YouTube) {
                    hash.Add("type", "V");
                } else {
                    hash.Add("type", "P");
                }
                hash.Add("mimetype", "image/jpeg");

		// Only YouTube requests carry privacy. One open-level label maps to "false", the other
		// label and any other value, including null, map to "true".
		if (sitetype == WebApiType.YouTube)
                {
                    if (openLevel == "공개")
                    {
                        hash.Add("privacy", "true");
                    }
                    else if (openLevel == "비공개")
                    {
                        hash.Add("privacy", "false");
                    }
                    else
                    {
                        hash.Add("privacy", "true");
				    } 
                }
                hash.Add("albumId", 0);
                hash.Add("albumName", "");
                hash.Add("tags", "");
                /////////////////////////////
                //////  Upload File... //////
                try
                {
                    // GetMacAddress is called again here rather than reusing MacAddr, so when it
                    // falls back to a GUID, the value sent with uploads differs from the one sent
                    // at login.
                    HttpWebResponse res = ToWebHelper.FileUploadRequest(MobileBlogUrl + "/mblog/v1/upload", hash, GetMacAddress(), Region, Lanhuage,fileFullPathText, wsp);
                    string data = ToWebHelper.GetResponseString(res);

                    OBRARENLogger.Log(data);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(data);
                    XmlElement RootElement = doc.DocumentElement;
                    // For uploads, non-empty text in the first child means success, which is the
                    // reverse of the login and logout checks.
                    if (RootElement.ChildNodes.Count > 0 && RootElement.ChildNodes[0].InnerText != "")
                    {
                        // send event success
                        DispatchEvent(true, ToWebAction.Upload, ToWebErrorCode.Success, "", fileFullPathText);
                    }
                    else
                    {
                        DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.Network);
                    }
                }
                catch (ToWebException e)
                {
                    // Only ToWebException and XmlException are caught, so any other exception ends
                    // the worker thread before the queue is cleared or the flag is reset.
                    DispatchEvent(false, ToWebAction.Upload, e, fileFullPathText);
                }
                catch (XmlException e)
                {
                    OBRARENLogger.Log(e.ToString());
                    DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.InvalidReturn, e.Message, fileFullPathText);
                }

            }
            // clear waiting list
            _waitingFileList.Clear();
            // Thread complete...
            _isUploadingThreadRun = false;
        }

        /// <summary>
        /// Stops the worker with Thread.Abort, drops every queued file, and reports Cancel. A file
        /// already being sent is reported neither as a success nor as a failure.
        /// </summary>
        public void Cancel()
        {
            if (_uploadThread != null && _uploadThread.IsAlive)
                _uploadThread.Abort();
            _waitingFileList.Clear();
            _isUploadingThreadRun = false;
            DispatchEvent(false, ToWebAction.Cancel, ToWebErrorCode.Success);
        }

        /// <summary>
        /// Drops the queued files that came from one device connection, for example after that
        /// device disconnects.
        /// </summary>
        public void RemoveDeviceFile(int deviceConnectionID)
        {
            // Remove... item.
            int count = _waitingFileList.Count;
            ToWebFileObj temp = null;
            for (int i = 0; i < count; i++)
            {
                temp = _waitingFileList[i];
                if (temp.DeviceConnectionID == deviceConnectionID)
                {
                    // Decrementing i and count keeps the scan on the element that slid into this
                    // index: with [A(1), B(1), C(2)] and id 1, A is removed at i=0, B moves to
                    // index 0 and is removed, and only C remains.
                    _waitingFileList.RemoveAt(i);
                    i--;
                    count--;
                }
            }
        }

        public bool IsSupportFile(string filePath)
        {
            // The extension is lowercased, so "JPG" matches "jpg"; a null extension matches no
            // case and the method returns false.
            string ext = ToWebHelper.GetFileExt(filePath);
            if (ext != null)
                ext = ext.ToLower();
            

	   // Site types with no case here, such as Daum and NaverBlog, support no files.
	   switch(sitetype) {
		case WebApiType.Myspace :
			/* tif, tiff, gif, jpg, png, bmp */
			if (ext == "tif" || ext == "gif" || ext == "tiff" ||
        	        	ext == "jpg" || ext == "png" || ext == "bmp")
                	return true;
			break;
		case WebApiType.YouTube:
			/* avi 3gp mov mp4 mpeg flv mkv wmv */
			if(ext == "avi" || ext == "3gp" || ext == "mov" || ext == "mp4" || ext == "mpeg" ||
			   ext == "flv" || ext == "mkv" || ext == "wmv")
                	return true;
			break;
		case WebApiType.Flickr :
			/* jpg jpeg gif tif png*/
			if(ext == "jpg" || ext == "gif" || ext == "jpeg" || ext == "tif" || ext == "png" || ext == "tiff")
				return true;
			break;
		case WebApiType.Facebook :
			/* bmp jpeg jpg png gif */
			if(ext == "bmp" || ext == "gif" || ext == "jpeg" || ext == "jpg" || ext == "png" || ext == "wbmp")
				return true;
			break;
		case WebApiType.Picasa :
			/* bmp jpeg jpg png gif */
			if(ext == "bmp" || ext == "gif" || ext == "jpeg" || ext == "jpg" || ext == "png")
				return true;
			break;
		case WebApiType.photobucket :
			if(ext == "jpg" || ext == "jpeg" || ext == "gif" || ext == "png" || ext == "bmp" || 
			   ext == "3g2" || ext == "3gp" || ext == "3gp2" || ext == "2gpp" || ext == "3p" || 
			   ext == "asf" || ext == "avi" || ext == "divx" || ext == "dv" || ext == "dvx" || 
			   ext == "flv" || ext == "moov" || ext == "mov" || ext == "mp4" || ext == "mpeg4" || 
			   ext == "mpg4" || ext == "mpe" || ext == "mpeg" || ext == "mpg" || ext == "qt" || 
			   ext == "wmv" || ext == "xvid")
				return true;
			break;
		case WebApiType.RenRen :
			/* bmp gif jpg jpeg png */
			if(ext == "bmp" || ext == "gif" || ext == "jpeg" || ext == "jpg" || ext == "png")
				return true;
			break;
		case WebApiType.Kaixin:
			/* gif jpg jpeg png */
			if(ext == "gif" || ext == "jpeg" || ext == "jpg" || ext == "png")
				return true;
			break;
		}

       		return false;
        }

        /// <summary>
        /// Checks only the file's extension, through FullPath.
        /// </summary>
        public bool IsSupportFile(ToWebFileObj fileObject)
        {
            return IsSupportFile(fileObject.FullPath);
        }

        /// <summary>
        /// Opens UploadPageUrl with the shell's default handler rather than a new browser window.
        /// </summary>
        public void ViewUploadedPage()
        {
            Process.Start(UploadPageUrl);
            DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
        }

        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e)
        {
            DispatchEvent(isSuccess, action, e, "");
        }

        /// <summary>
        /// Turns the exception's failure stage into an error code: request, response or no stage
        /// give Network, FileStream gives InvalidData, ParseResult gives InvalidReturn, and any
        /// other stage gives Unknown.
        /// </summary>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e, string workingFile)
        {
            if (e.State == ToWebExceptionState.GetRequest ||
                e.State == ToWebExceptionState.GetResponse || e.State == ToWebExceptionState.None)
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
        /// Every overload ends here. No event args are built when Result has no subscribers, and
        /// handlers run on the caller's thread, which can be the upload worker or the login timer
        /// thread.
        /// </summary>
        private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, string message, string workingFile)
        {
            if (Result != null)
            {
                ToWebResultEventArgs trea = new ToWebResultEventArgs();
                trea.IsSucess = isSuccess;
                trea.Action = action;
                trea.ErrorCode = errorCode;
                trea.InnerMessage = message;
                trea.uploadingFile = workingFile;
                Result(this, trea);
            }
        }

        /// get MAC Address...
        private string GetMacAddress()
        {
            try
            {

                // Uses WMI to list the network adapter configurations.
                ManagementClass managementclass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection instances = managementclass.GetInstances();


                string macAddr = string.Empty;
                foreach (ManagementObject mo in instances)
                {
                    // Only the first IP-enabled adapter's MAC is kept, but every instance is still
                    // disposed; if no adapter is IP-enabled, the result is the empty string.
                    if (macAddr == string.Empty)
                    {
                        if ((bool)mo["IPEnabled"])
                        {
                            macAddr = mo["MacAddress"].ToString();
                        }
                    }
                    mo.Dispose();
                }
                // Strips the colons, so "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E".
                macAddr = macAddr.Replace(":", "");
                return macAddr;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                // If WMI fails, a new random GUID is returned, so each failing call yields a
                // different value.
                return System.Guid.NewGuid().ToString();
            }


        }
    }
}
