/*
 * Connects to Flickr from a desktop app so it can sign a user in and upload photos. Signing in
 * takes one of two paths. In the browser path, AllowLink gets a frob and opens a signed approval
 * page in Internet Explorer, and a timer callback then polls for a token. In the other path,
 * AuthenticateByToken checks a stored token. Each REST call goes through GetResponse, which signs
 * the sorted parameters with an MD5 hash, sends them with DoGetResponse and turns the reply into
 * Flickr_Response using a cached XmlSerializer. Upload queues ready files under _uploadLock and
 * starts one worker thread. The worker drains the queue, posts each file as a signed multipart
 * request and reports progress and outcomes through the UploadProgress and Result events.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Threading;
using System.Diagnostics;

using SHDocVw;

namespace CalleVex.Network.ToWeb
{
	/// <summary>
	/// Authenticates with Flickr and uploads photographs.
	/// </summary>	
	public class ApiFlickr : IWebApi
	{
		private const String ApiKey = "FLICKR_API_KEY_PLACEHOLDER";
		private const String SharedSecret = "FLICKR_SHARED_SECRET_PLACEHOLDER";

		/// <summary>
		/// Frob obtained by AllowLink; AuthenticateProcedure polls with it until the user has
		/// approved access in the browser.
		/// </summary>
		private String _frob;
		/// <summary>
		/// Added by GetResponse to every REST call when non-empty, and sent as a signed form field
		/// with each upload.
		/// </summary>
		private String _authToken;
		private String _userName;

		/// <summary>
		/// Set by the browser flow, by AuthenticateByToken and by Logout; Upload does nothing while
		/// it is false.
		/// </summary>
		private bool _isAuthenticated;

		private Thread _uploadThread;
		/// <summary>
		/// Stops a second worker from starting; Upload sets it under _uploadLock, and
		/// HasWaitingFile clears it under the same lock once the queue is empty.
		/// </summary>
		private bool _isUploadingThreadRun;
		private readonly Object _uploadLock = new Object();

		private System.Threading.Timer _authWaitTimer;
		/// <summary>
		/// Number of failed token polls; AuthenticateProcedure stops at 200.
		/// </summary>
		private int _authWaitCounter;

		/// <summary>
		/// Path of the file being uploaded, passed in Result events, including those raised from
		/// the worker's catch blocks.
		/// </summary>
		private String _currentFilePath;

        /// <summary>
        /// FIFO queue: item 0 is always the next file the worker takes.
        /// </summary>
        private ObservableCollection<ToWebFileObj> _waitingFileList = new ObservableCollection<ToWebFileObj>();

		/// <summary>
		/// The explicit event accessors below keep these private multicast delegates so the class
		/// can test them for null and invoke them directly.
		/// </summary>
		private UploadProgressDelegate _uploadProgressHandler;
		private ToWebResultDelegate _resultHandler;

		public event UploadProgressDelegate UploadProgress
		{
			add
			{
				this._uploadProgressHandler = (UploadProgressDelegate)Delegate.Combine(this._uploadProgressHandler, value);
			}
			remove
			{
				this._uploadProgressHandler = (UploadProgressDelegate)Delegate.Remove(this._uploadProgressHandler, value);
			}
		}

		/// <summary>
		/// 처리 완료 후 반응.
		/// </summary>
		public event ToWebResultDelegate Result
		{
			add
			{
				this._resultHandler = (ToWebResultDelegate)Delegate.Combine(this._resultHandler, value);
			}
			remove
			{
				this._resultHandler = (ToWebResultDelegate)Delegate.Remove(this._resultHandler, value);
			}
		}

		public ApiFlickr()
		{
			_isAuthenticated = false;
		}

		/// <summary>
		/// REST endpoint; GetResponse appends "?" and the signed query to it.
		/// </summary>
		private String _baseUrl = "http://api.flickr.com/services/rest/";

		private String BaseUrl
		{
			get { return _baseUrl; }
		}

		public long LimitLength
		{
			// 10 * 1024 * 1024 = 10,485,760 bytes; the worker rejects larger files before opening
			// them.
			get { return 10 * 1024 * 1024; }
		}

		/// <summary>
		/// Authentication state.
		/// </summary>
		public bool IsAuthenticated
		{
			get { return _isAuthenticated; }
		}

		/// <summary>
		/// Authentication token.
		/// </summary>
		public String Token
		{
			get { return _authToken; }
			// Lets a caller restore a saved token, but only AuthenticateByToken sets
			// _isAuthenticated.
			set { _authToken = value; }
		}

        /// <summary>
        /// UserName.
        /// </summary>
        public String UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// Returns false on any exception. AuthCheckToken either returns an Auth or throws, so on
        /// success the username and the token echoed back by the service are stored.
        /// </summary>
        private bool CheckToken(String token)
		{
            Auth auth = null;

            bool isSuccess = false;

			try
			{
                auth = AuthCheckToken(token);
			}
			catch (Exception)
			{
				return false;
			}

            if ( auth != null )
			{
				_userName = auth.User.Username;
				_authToken = auth.Token;
				isSuccess = true;
			}

			return isSuccess;
		}

		/// <summary>
		/// Returns the credentials attached to an authentication token.
		/// <para>
		/// This method does not require authentication.
		/// </para>
		/// </summary>
		/// <param name="token">Authentication token.</param>
		/// <returns>An authentication token.</returns>
        public Auth AuthCheckToken(String token)
		{
			SortedList parms = new SortedList();
			parms.Add("method", "flickr.auth.checkToken");
			parms.Add("auth_token", token);


            Flickr_Response response = GetResponse(parms, TimeSpan.MinValue);
			if (response.Status == ResponseStatus.OK)
			{
				// The first element under rsp is the auth element; Auth reads its token, perms and
				// user children.
				Auth auth = new Auth(response.AllElements[0]);
				return auth;
			}
			else
				throw new FlickrApiException(response.Error);
		}

		/// <summary>
		/// Timer callback for the browser flow. Disposing the timer first stops the 500 ms ticks,
		/// and polling then continues on this thread with 200 ms sleeps. With 200 tries that is
		/// about 40 seconds plus request time. A success or a non-timeout network error breaks out
		/// before the counter is incremented, so the Timeout report below is raised only when every
		/// try has failed.
		/// </summary>
		private void AuthenticateProcedure( Object stateInfo )
		{
			_authWaitTimer.Dispose();
			while ( _authWaitCounter < 200 )
			{
				try
				{
					Auth authentication = AuthGetToken(_frob);
					if ( authentication != null )
					{
						_authToken = authentication.Token;
                        _isAuthenticated = true;
                        this.UserName = authentication.User.Username;
						DispatchEvent(true, ToWebAction.Login, ToWebErrorCode.Success);
						break;
					}
				}
				catch ( FlickrException e )
				{
					ToWebHelper.SetLastErrorMessage(this, e.Message);
				}
				catch ( WebException e )
				{
					// Timeouts are retried; any other network failure ends the flow with one
					// Network result.
					if ( e.Status != WebExceptionStatus.Timeout )
					{
						DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network, e.Message);
						break;
					}
				}
				catch ( IOException )
				{
				}

				System.Threading.Thread.Sleep(200);
				_authWaitCounter++;
			}

			// The counter reaches exactly 200 only when the loop ran out without a break.
			if ( _authWaitCounter == 200 )
			{
				DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network, "Timeout");
			}
		}

		/// <summary>
		/// Returns the auth token for the given frob, if one has been attached.
		/// </summary>
		/// <param name="frob">Frob to check.</param>
		/// <returns>An Authentication object.</returns>
		public Auth AuthGetToken(String frob)
		{
			SortedList parms = new SortedList();
			parms.Add("method", "flickr.auth.getToken");
			parms.Add("frob", frob);

            Flickr_Response response = GetResponse(parms, TimeSpan.MaxValue);
			if (response.Status == ResponseStatus.OK)
			{
				Auth auth = new Auth(response.AllElements[0]);
				return auth;
			}
			else
				throw new FlickrApiException(response.Error);
		}

		/// <summary>
		/// Worker thread body. It runs until HasWaitingFile reports an empty queue, and it raises
		/// one Result event for each dequeued file.
		/// </summary>
		private void UploadThreadProcedure()
		{
			_isUploadingThreadRun = true;

			if ( _waitingFileList == null )
			{
				throw new ArgumentException("argument is null or Type is not List<string>", "fileListObj");
			}

			// Forwards progress to the handler field as it stands at each call, so subscribers
			// added mid-upload receive later ticks.
			WriteStreamProgress writeProgress = new WriteStreamProgress
			(
				delegate( String file, int total, int current, bool bComplete )
				{
					if ( _uploadProgressHandler != null )
					{
						_uploadProgressHandler( file, total, current, bComplete );
					}
				}
			);

            String picId = "";
            String title = "";
            String desc = "";
            String tag = "";
            String openLevel = "";

			// The check and the running-flag reset happen under one lock, so a later Upload call
			// either sees the flag still set (and its items are picked up here) or starts a fresh
			// worker.
			while ( HasWaitingFile() )
			{
				try
				{
                    // Fields are copied before RemoveAt, so the item leaves the queue even if the
                    // upload that follows throws.
                    _currentFilePath = _waitingFileList[0].FullPath;
                    title = _waitingFileList[0].Title;
                    desc = _waitingFileList[0].Desc;
                    openLevel = _waitingFileList[0].OpenLeVel;
                    tag = _waitingFileList[0].TAGS;

                   _waitingFileList.RemoveAt(0);						

					FileInfo fileInfo = new FileInfo(_currentFilePath);
					// Missing or oversize files are reported as InvalidData with "Limit Length"
					// and skipped without any request.
					if ( !fileInfo.Exists || fileInfo.Length > LimitLength )
					{
						DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.InvalidData, "Limit Length", _currentFilePath);
						continue;
					}

                    // Maps the open-level text to flags in the order isPublic, isFamily, isFriend.
                    // The first branch sets none, the second friend only, the third family only
                    // and the fourth both. The fifth branch and any unmatched value set all three.
                    if (openLevel == "나만")
                    {
                        picId = UploadPicture(_currentFilePath, title, desc, tag, writeProgress, false, false, false);
                    }
                    else if (openLevel == "친구에게")
                    {
                        picId = UploadPicture(_currentFilePath, title, desc, tag, writeProgress, false, false, true);
                    }
                    else if (openLevel == "가족에게")
                    {
                        picId = UploadPicture(_currentFilePath, title, desc, tag, writeProgress, false, true, false);
                    }
                    else if (openLevel == "친구와 가족에게")
                    {
                        picId = UploadPicture(_currentFilePath, title, desc, tag, writeProgress, false, true, true);
                    }
                    else if (openLevel == "모두에게")
                    {
                        picId = UploadPicture(_currentFilePath, title, desc, tag, writeProgress, true, true, true);
                    }
                    else
                    {
                        picId = UploadPicture(_currentFilePath, title, desc, tag, writeProgress, true, true, true);
                    }
				}
				catch ( FlickrException e )
				{
					ToWebHelper.SetLastErrorMessage(this, e.Message);
					DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.InvalidData, e.Message, _currentFilePath);							
					continue;
				}
				catch ( WebException e )
				{
					ToWebHelper.SetLastErrorMessage(this, e.Message);
					_waitingFileList.Clear();
					System.Threading.Thread.Sleep(500);
					DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.Network, e.Message, _currentFilePath);							
					continue;
				}	
				catch ( IOException e )
				{
					ToWebHelper.SetLastErrorMessage(this, e.Message);
					_waitingFileList.Clear();
					DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.Network, e.Message, _currentFilePath);							
					continue;
				}
				catch ( UnauthorizedAccessException e )
				{
					DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.InvalidData, e.Message, _currentFilePath);							
					continue;
				}
                // An empty id is reported as InvalidData without a message.
                if (picId == "")
                {
                    DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.InvalidData, "", _currentFilePath);
                }
                else
                {
                    DispatchEvent(true, ToWebAction.Upload, ToWebErrorCode.Success, "", _currentFilePath);
                }
			}
		}

		/// <summary>
		/// Called only from the worker loop. When the queue is empty it also marks the worker as
		/// stopped, so the next Upload starts a new thread.
		/// </summary>
		private bool HasWaitingFile()
		{
			lock ( _uploadLock )
			{
				if ( _waitingFileList.Count > 0 )
				{
					return true;
				}
				_waitingFileList.Clear();
				_isUploadingThreadRun = false;
				return false;
			}
		}

		/// <summary>
		/// Upload picture file to Flickr.
		/// </summary>
		/// <param name="filename">Filename of image to upload.</param>
		/// <param name="WriteProgress">upload progress.</param>
		/// <returns>PhotoId of the newly created photo.</returns>
		public String UploadPicture(String filename, String title, String description, String tags, WriteStreamProgress WriteProgress, bool isPublic, bool isFamily, bool isFriend)
		{
			String displayfilename = Path.GetFileName(filename);
			Stream s = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			return UploadPicture(s, filename, displayfilename, title, description, tags, isPublic, isFamily, isFriend, WriteProgress);
		}
		/// <summary>
		/// Upload a Picture to Flickr.
		/// </summary>
		/// <param name="stream">Stream that contains picture data.</param>
		/// <param name="FilePath">파일 경로</param>
		/// <param name="filename">File name.</param>
		/// <param name="title">Title of the image.</param>
		/// <param name="description">Description of the image.</param>
		/// <param name="tags">Space delimited tags.</param>
		/// <param name="writeProgress">Write progress.</param>
		/// <returns>The photoid of the newly added picture</returns>
		public String UploadPicture(Stream stream, String FilePath, String filename, String title, String description, String tags, bool isPublic, bool isFamily, bool isFriend, WriteStreamProgress writeProgress)
		{
			const String newLine = "\r\n";

			// The boundary comes from the current time, so it changes between uploads made in
			// different seconds.
			String boundary = "FLICKR_MIME_" + DateTime.Now.ToString("yyyyMMddhhmmss");

			String contentType = "multipart/form-data; boundary=" + boundary;

			HttpWebRequest hwRequest = (HttpWebRequest)WebRequest.Create(@"http://api.flickr.com/services/upload/");

			hwRequest.UserAgent = "Mozilla/4.0 FlickrNet API (compatible; MSIE 6.0; Windows NT 5.1)";
			hwRequest.Method = "POST";
			hwRequest.KeepAlive = true;
			// 30-second timeout for this request, half of the 60 seconds used for REST calls.
			hwRequest.Timeout = 30000;
			hwRequest.ContentType = contentType;
			hwRequest.Expect = "";

			StringBuilder sb = new StringBuilder();
			Hashtable contents = new Hashtable();

			// Empty title, description and tags are left out entirely, so they are neither sent
			// nor signed.
			if (title != null && title.Length > 0) contents.Add("title", title);
			if (description != null && description.Length > 0) contents.Add("description", description);
			if (tags != null && tags.Length > 0) contents.Add("tags", tags);


			contents.Add("is_public", isPublic ? "1" : "0");
			contents.Add("is_friend", isFriend ? "1" : "0");
			contents.Add("is_family", isFamily ? "1" : "0");

			contents.Add("api_key", ApiKey);
			contents.Add("auth_token", Token);

			String[] keys = new String[contents.Keys.Count];
			contents.Keys.CopyTo(keys, 0);

			// The signature needs the keys in sorted order. The same loop writes the form parts,
			// so parts and signature follow one order, e.g. api_key, auth_token, description,
			// is_family, is_friend, is_public, tags, title.
			Array.Sort(keys);

			// The signature input starts with the shared secret and then adds each key followed by
			// its value; the hex MD5 of it becomes the api_sig part.
			StringBuilder tosign = new StringBuilder(SharedSecret, 2048);
			foreach (String k in keys)
			{
				tosign.Append(k);
				tosign.Append(contents[k]);

				sb.Append("--" + boundary + newLine);
				sb.Append("Content-Disposition: form-data; name=\"" + k + "\"" + newLine);
				sb.Append(newLine);
				sb.Append(contents[k] + newLine);
			}

			sb.Append("--" + boundary + newLine);
			sb.Append("Content-Disposition: form-data; name=\"api_sig\"" + newLine);
			sb.Append(newLine);
			sb.Append(Md5Hash(tosign.ToString()) + newLine);

			sb.Append("--" + boundary + newLine);
			// The photo part is always labelled image/jpeg, whatever the file's extension.
			sb.Append("Content-Disposition: form-data; name=\"photo\"; filename=\"" + filename + "\"" + newLine);
			sb.Append("Content-Type: image/jpeg" + newLine);
			sb.Append(newLine);

			UTF8Encoding encoding = new UTF8Encoding();
			byte[] headerBuffer = encoding.GetBytes(sb.ToString());

			// read picture file to byte[] buffer
			byte[] pictureData = new byte[stream.Length];
			stream.Read(pictureData, 0, pictureData.Length);
			stream.Close();

			byte[] trailBuffer = encoding.GetBytes(newLine + "--" + boundary + "--" + newLine);

			// Header, picture bytes and closing boundary are joined into one buffer so
			// ContentLength is known before writing.
			byte[] postBuffer = new byte[headerBuffer.Length + pictureData.Length + trailBuffer.Length];

			Buffer.BlockCopy( headerBuffer, 0, postBuffer, 0, headerBuffer.Length );
			Buffer.BlockCopy( pictureData, 0, postBuffer, headerBuffer.Length, pictureData.Length );
			Buffer.BlockCopy( trailBuffer, 0, postBuffer, headerBuffer.Length + pictureData.Length, trailBuffer.Length );

			hwRequest.ContentLength = postBuffer.Length;

			// write to request stream
			Stream uploadStream = hwRequest.GetRequestStream();

			int chunkMinSize = 50 * 1024;
			int totalWriteCount = 0;
			// One percent of the body, but at least 51,200 bytes. For a 3,145,728-byte body,
			// 31,457 is below the minimum, so chunks are 51,200 bytes and there are 62 writes.
			int chunkSize = Math.Max(postBuffer.Length / 100, chunkMinSize);
			int progressCount = 1;

			for ( int i = 0; i < postBuffer.Length; )
			{
				// The last chunk is cut to the bytes that remain.
				int chunkBytes = Math.Min(chunkSize, postBuffer.Length - i);
				totalWriteCount += chunkBytes;

                uploadStream.Write(postBuffer, i, chunkBytes);

				if ( writeProgress != null )
				{
				    // Reports on every fifth chunk and always on the final one, whose completion
				    // flag is true.
				    if ( progressCount++ % 5 == 0 || totalWriteCount == postBuffer.Length )
					{
						writeProgress( FilePath, postBuffer.Length, totalWriteCount, totalWriteCount == postBuffer.Length );
					}
				}
				i += chunkSize;
			}
			uploadStream.Close();

			// The reply is parsed as Uploader, which carries either a photoid or an err element.
			HttpWebResponse webResponse = (HttpWebResponse)hwRequest.GetResponse();
			XmlSerializer xserializer = new XmlSerializer(typeof(Uploader));

			String result;
			using ( StreamReader reader = new StreamReader(webResponse.GetResponseStream()) )
			{
				result = reader.ReadToEnd();
				reader.Close();

				StringReader sr = new StringReader(result);
				Uploader uploader = (Uploader)xserializer.Deserialize(sr);
				if ( uploader.Status == ResponseStatus.OK )
				{
					return uploader.PhotoId;
				}
				else
					throw new FlickrApiException(uploader.Error);
			}
		}

		/// <summary>
		/// Maps the stage at which a ToWebException arose to an error code: request, response or
		/// none becomes Network, file stream becomes InvalidData, result parsing becomes
		/// InvalidReturn, and anything else becomes Unknown.
		/// </summary>
		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e)
		{
			DispatchEvent(isSuccess, action, e, "");
		}
		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e, String workingFile)
		{
			if ( e.State == ToWebExceptionState.GetRequest
				|| e.State == ToWebExceptionState.GetResponse
				|| e.State == ToWebExceptionState.None )
			{
				DispatchEvent(isSuccess, action, ToWebErrorCode.Network, e.Message, workingFile);
			}
			else if ( e.State == ToWebExceptionState.FileStream )
			{
				DispatchEvent(isSuccess, action, ToWebErrorCode.InvalidData, e.Message, workingFile);
			}
			else if ( e.State == ToWebExceptionState.ParseResult )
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

		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, String message)
		{
			DispatchEvent(isSuccess, action, errorCode, message, "");
		}

		/// <summary>
		/// Raises Result synchronously on the calling thread, which may be the upload worker or the
		/// timer thread, so UI subscribers must marshal to their own thread.
		/// </summary>
		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, String message, String workingFile)
		{
			if ( _resultHandler != null )
			{
				ToWebResultEventArgs e = new ToWebResultEventArgs();

				e.IsSucess = isSuccess;
				e.Action = action;
				e.ErrorCode = errorCode;
				e.InnerMessage = message;
				e.uploadingFile = workingFile;

				_resultHandler(this, e);
			}
		}

		/// <summary>
		/// When signed in, opens the user's photostream in the default browser. Otherwise it opens
		/// a sign-in page in Internet Explorer.
		/// </summary>
		public void ShowMainPage()
		{
			if (_isAuthenticated)
			{
				Uri uri = null;

				try
				{
					uri = UrlsGetUserPhotos(null);
				}
				catch ( WebException )
				{
					DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Network);
				}

				// Only absolute http or https addresses are handed to Process.Start.
				if ( uri != null && IsWebUri(uri) )
				{
					System.Diagnostics.Process.Start(uri.AbsoluteUri);
				}
				DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
			}
			else
			{
				SHDocVw.InternetExplorerClass web = new SHDocVw.InternetExplorerClass();
				
				Object nullObj = null;
				web.Navigate("https://login.yahoo.com/config/login?.src=fpctx&.done=http://www.yahoo.com", ref nullObj, ref nullObj, ref nullObj, ref nullObj);
				web.Visible = true; // <- MUST be set to show it...
				DispatchEvent(false, ToWebAction.ShowMainPage, ToWebErrorCode.Success);
			}
		}

		public void Join()
		{
			SHDocVw.InternetExplorerClass web = new SHDocVw.InternetExplorerClass();
			Object nullObj = null;
			web.Navigate("http://www.flickr.com", ref nullObj, ref nullObj, ref nullObj, ref nullObj);
			web.Visible = true; // <- MUST be set to show it...
			DispatchEvent(false, ToWebAction.Join, ToWebErrorCode.Success);
		}

		/// <summary>
		/// The id and password are not used; sign-in always goes through the browser approval flow.
		/// </summary>
		public void Authenticate(String id, String password)
		{
			AllowLink();
		}

		/// <summary>
		/// Sets the authenticated state from the token check and reports the outcome as a Login
		/// result.
		/// </summary>
		public void AuthenticateByToken( String token )
		{
			bool result = CheckToken(token);
			if ( result )
			{
                _isAuthenticated = true;
				DispatchEvent(true, ToWebAction.Login, ToWebErrorCode.Success);
			}
			else
			{
                _isAuthenticated = false;
				DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.InvalidReturn, "Invalid token");
			}
		}

		private void Toweb_Log_Write(String Err_Func, Exception e)
		{
		}

		/// <summary>
		/// Starts the browser sign-in flow. It gets a frob, signs a write-permission request, opens
		/// the approval page and starts the polling timer.
		/// </summary>
		private void AllowLink()
		{
			String authUrl;
			String sourceString;

			try
			{
				_frob = AuthGetFrob();

				// AuthGetFrob returns null on any failure, so that case is raised as a
				// WebException to reach the network-failure path below.
				if ( _frob == null )
				{
					throw new WebException( "Network" );
				}

				// The keys api_key, frob and perms appear in alphabetical order after the secret,
				// following the same scheme GetResponse uses.
				sourceString = String.Format(
						"{0}api_key{1}frob{2}permswrite",
						SharedSecret,
						ApiKey,
						_frob
					);

				System.Security.Cryptography.MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider();

				byte[] bs = Encoding.UTF8.GetBytes(sourceString);
				byte[] hashbytes = x.ComputeHash(bs, 0, bs.Length);

				// Lowercase hex with the dashes removed, the same form Md5Hash returns.
				String resultString = BitConverter.ToString(hashbytes).Replace("-", "").ToLower();

				authUrl =
					String.Format(
						"http://flickr.com/services/auth/fresh/?api_key={0}&api_sig={1}&perms=write&frob={2}",
						ApiKey,
						resultString,
						_frob
					);
			}
			catch ( System.Net.WebException e )
			{
				_isAuthenticated = false;
				DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network, e.Message);
				return;
			}

			SHDocVw.InternetExplorerClass web = new SHDocVw.InternetExplorerClass();

			Object nullObj = null;
			web.Navigate(authUrl, ref nullObj, ref nullObj, ref nullObj, ref nullObj);
			web.Visible = true; // <- MUST be set to show it...

			_authWaitCounter = 0;
			TimerCallback cb = new TimerCallback(AuthenticateProcedure);
			// The timer is created stopped and then started at once with a 500 ms period; its
			// first callback disposes it and does all the polling.
			_authWaitTimer = new System.Threading.Timer(cb, null, Timeout.Infinite, Timeout.Infinite);
			_authWaitTimer.Change(0, 500);
		}

		/// <summary>
		/// Get a Frob from Flickr. A frob is used when authenticating a user.
		/// </summary>
		/// <returns>A Frob used when authenticating a user.</returns>
		public String AuthGetFrob()
		{
			SortedList parms = new SortedList();
			parms.Add("method", "flickr.auth.getFrob");

			try
			{
                Flickr_Response response = GetResponse(parms, TimeSpan.MinValue);
				if ( response.Status == ResponseStatus.OK )
				{
					return response.AllElements[0].InnerText;
				}
				else
				{
					throw new ToWebException(ToWebExceptionState.GetResponse, null, null);
				}
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Static cache of XmlSerializer instances keyed by the short type name and shared by every
		/// instance.
		/// </summary>
		private static readonly Hashtable _serializers = new Hashtable();

		#region		GetResponse, Md5Hash, Deserialize, DoGetResponse

		/// <summary>
		/// Adds api_key and, when set, auth_token, then sorts the keys. It builds an escaped query
		/// and signs the unescaped values. For a getFrob call the signed text is the secret +
		/// "api_key" + key + "method" + "flickr.auth.getFrob".
		/// </summary>
		private Flickr_Response GetResponse(SortedList parameters, TimeSpan cacheTimeout)
		{
			String base_url = BaseUrl;

			StringBuilder url = new StringBuilder("", 2048);
			StringBuilder signing = new StringBuilder(SharedSecret, 2048);

			parameters["api_key"] = ApiKey;

			if ( Token != null && Token.Length > 0 )
			{
				parameters["auth_token"] = Token;
			}

			String[] keys = new String[parameters.Keys.Count];
			parameters.Keys.CopyTo(keys, 0);

			Array.Sort(keys);

			foreach ( String key in keys )
			{
				if ( url.Length > 0 )
					url.Append("&");

				url.Append(key);
				url.Append("=");
				url.Append(Uri.EscapeDataString(Convert.ToString(parameters[key])));

				signing.Append(key);
				signing.Append(parameters[key]);
			}

			// api_sig is appended only when a shared secret is configured.
			if ( SharedSecret.Length > 0 )
			{
				if ( url.Length > BaseUrl.Length + 1 )
					url.Append("&");

				url.Append("api_sig=");
				url.Append(Md5Hash(signing.ToString()));
			}
			String requestUrl = url.ToString();
			String result = DoGetResponse(new Uri(base_url + "?" + requestUrl));

			return Deserialize<Flickr_Response>(result);

		}

		/// <summary>
		/// Sends the request and returns the raw reply body. Any WebException from the response is
		/// rethrown as a ToWebException in the GetResponse state.
		/// </summary>
		private String DoGetResponse(Uri url)
		{
			HttpWebRequest hwRequest = null;
			HttpWebResponse hwResponse = null;
			String formData = String.Empty;


			// Addresses longer than 2,000 characters have their query moved into a form-encoded
			// body and stripped from the URL.
			if ( url.AbsoluteUri.Length > 2000 )
			{
				formData = url.Query.Substring(1);
				url = new Uri(url, "");
			}

			hwRequest = (HttpWebRequest)WebRequest.Create(url);
			hwRequest.Method = "GET";

			if ( hwRequest.Method == "POST" )
			{
				hwRequest.ContentLength = formData.Length;
			}
			hwRequest.UserAgent = "Mozilla/4.0 FlickrNet API (compatible; MSIE 6.0; Windows NT 5.1)";
			hwRequest.Timeout = 60000;
			hwRequest.KeepAlive = false;

			if ( formData.Length > 0 )
			{
				hwRequest.ContentType = "application/x-www-form-urlencoded";
				StreamWriter writer = new StreamWriter(hwRequest.GetRequestStream());
				writer.Write(formData);
				writer.Close();
			}

			try
			{
				hwResponse = (HttpWebResponse)hwRequest.GetResponse();
			}
			catch ( WebException e )
			{
				if ( e.Status == WebExceptionStatus.ProtocolError )
				{
					HttpWebResponse webResponse = (HttpWebResponse)e.Response;
					if ( webResponse != null )
					{
						throw new ToWebException(ToWebExceptionState.GetResponse, e.Message, e.InnerException);
					}
				}
				throw new ToWebException(ToWebExceptionState.GetResponse, e.Message, e.InnerException);
			}

			String result = String.Empty;

			// The whole body is read into one string for XML deserialization.
			using ( StreamReader sr = new StreamReader(hwResponse.GetResponseStream()) )
			{
				result = sr.ReadToEnd();
			}


			return result;
		}

		/// <summary>
		/// UTF-8 bytes, MD5, then lowercase hex without dashes: always 32 characters.
		/// </summary>
		public static String Md5Hash(String unhashed)
		{
			System.Security.Cryptography.MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider();

			byte[] bs = Encoding.UTF8.GetBytes(unhashed);
			byte[] hashbytes = x.ComputeHash(bs, 0, bs.Length);

			return BitConverter.ToString(hashbytes).Replace("-", "").ToLower();
		}

		/// <summary>
		/// XmlSerializer reports malformed or unexpected XML as InvalidOperationException, which is
		/// rethrown here as a ToWebException in the GetResponse state.
		/// </summary>
		internal static T Deserialize<T>(string serializedObject)
		{
			XmlSerializer xmlser = GetSerializer(typeof(T));

			try
			{

				StringReader sr = new StringReader(serializedObject);
				T obj = (T)xmlser.Deserialize(sr);
				sr.Close();
				return obj;
			}
			catch ( InvalidOperationException e )
			{
				throw new ToWebException(ToWebExceptionState.GetResponse, e.Message, e.InnerException);
			}
		}

		private static XmlSerializer GetSerializer(Type type)
		{
			// The lock protects the cache, which is static and may be reached from the worker and
			// timer threads at once.
			lock ( _serializers )
			{
				if ( _serializers.ContainsKey(type.Name) )
				{
					return (XmlSerializer)_serializers[type.Name];
				}
				else
				{
					XmlSerializer xsr = new XmlSerializer(type);
					_serializers.Add(type.Name, xsr);
					return xsr;
				}
			}
		}
		#endregion

		/// <summary>
		/// An empty token makes GetResponse leave auth_token out of later calls. The instance is
		/// also unregistered from WebApiManager.
		/// </summary>
		public void Logout()
		{
			_frob = "";
			_authToken = "";
			_isAuthenticated = false;

			WebApiManager.Unregister(WebApiType.Flickr);
			DispatchEvent(false, ToWebAction.Logout, ToWebErrorCode.Success);
		}

        /// <summary>
        /// Ignored while not signed in. Only items with IsUploadReady are queued.
        /// </summary>
        public void Upload(ObservableCollection<ToWebFileObj> fileList)
        {
			if ( _isAuthenticated == true )
			{
				lock ( _uploadLock )
				{
                foreach (ToWebFileObj fileObj in fileList)
                {
                    if (fileObj.IsUploadReady)
                    {
                        this._waitingFileList.Add(fileObj);
                    }
                }

				if ( _isUploadingThreadRun == false )
				{
					// The flag is set before Start, still inside the lock, so a concurrent Upload
					// cannot start a second worker.
					_isUploadingThreadRun = true;
					this._uploadThread = new Thread( new ThreadStart(UploadThreadProcedure) );
					this._uploadThread.Start();
				}
				}
			}
        }

		public void Cancel()
		{
			// Aborts the worker mid-file if it is running, then empties the queue and resets the
			// flag so the next Upload starts afresh.
			if ( _uploadThread != null && _uploadThread.IsAlive == true )
			{
				_uploadThread.Abort();
			}
			_waitingFileList.Clear();
			_isUploadingThreadRun = false;
			DispatchEvent(false, ToWebAction.Cancel, ToWebErrorCode.Success);
		}

		/// <summary>
		/// Same lookup as the signed-in branch of ShowMainPage, but it reports success to Result.
		/// </summary>
		public void ViewUploadedPage()
		{
			Uri uri = null;

			try
			{
				uri = UrlsGetUserPhotos(null);
			}
			catch ( WebException )
			{
				DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Network);
			}
			if ( uri != null && IsWebUri(uri) )
			{
				System.Diagnostics.Process.Start(uri.AbsoluteUri);
			}
			DispatchEvent(true, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
		}

		private static bool IsWebUri(Uri uri)
		{
			return uri.IsAbsoluteUri
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}

		/// <summary>
		/// Get URL for a users photo stream.
		/// </summary>
		/// <example>http://www.flickr.com/photos/photographer/</example>
		/// <param name="userId">If userId is null then it takes the authenticated users url.</param>
		public Uri UrlsGetUserPhotos(String userId)
		{
			SortedList parms = new SortedList();
			parms.Add("method", "flickr.urls.getUserPhotos");
			if ( userId != null && userId.Length > 0 )
				parms.Add("user_id", userId);

			Flickr_Response response = GetResponse(parms, TimeSpan.MinValue);
			if ( response.Status == ResponseStatus.OK )
			{
				// Returns null when the first element or its url attribute is missing.
				if ( response.AllElements[0] != null && response.AllElements[0].Attributes["url"] != null )
					return new Uri(response.AllElements[0].Attributes["url"].Value);
				else
					return null;
			}
			else
				throw new FlickrApiException(response.Error);
		}

		#region IWebApi 멤버

		/// <summary>
		/// Case-insensitive extension match; a null extension matches none of the listed formats
		/// and returns false.
		/// </summary>
		public bool IsSupportFile(String filePath)
		{
			String ext = ToWebHelper.GetFileExt(filePath);

			if ( ext != null )
			{
				ext = ext.ToLower();
			}

			if ( (ext == "bmp") ||
			     (ext == "gif") ||
			     (ext == "jpeg") ||
			     (ext == "jpg") ||
			     (ext == "png") ||
			     (ext == "wbmp") )
			{
				return true;
			}
			else
				return false;
		}

        /// <summary>
        /// Removes every queued item from the given device connection. After each RemoveAt, i and
        /// cnt are decremented so the item shifted into slot i is checked next. For ids [1,1,2] and
        /// device 1, A and B are removed at index 0 and C is kept.
        /// </summary>
        public void RemoveDeviceFile(int deviceConnectionID)
        {
            int cnt = _waitingFileList.Count;
            ToWebFileObj tmpFileObj = null;
            for (int i = 0; i < cnt; i++)
            {
                tmpFileObj = _waitingFileList[i];
                if ( tmpFileObj.DeviceConnectionID == deviceConnectionID )
                {
                    _waitingFileList.RemoveAt(i);
                    --i;
                    --cnt;
                }
            }			
        }

        public bool IsSupportFile(ToWebFileObj fileObject)
        {
            return IsSupportFile(fileObject.FullPath);
        }
		#endregion
	}
}
