/*
 * Connects to a photo-sharing site: logs in, opens its pages in Internet Explorer, and uploads
 * image files in the background. Authenticate posts the e-mail and an MD5 hash of the password,
 * then reads verify, wapverify, ret and uid out of the reply with a regex. Upload does nothing
 * until that login has matched, and every upload request carries the stored uid and verify values.
 * Upload queues files into a shared collection, and one worker thread drains it one file at a
 * time. All outcomes go through the DispatchEvent overloads to the Result event, and upload
 * progress goes to UploadProgress.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using CookComputing.XmlRpc;
using SHDocVw;

#endregion

namespace CalleVex.Network.ToWeb
{
	class ApiKaixin : IWebApi
	{
        /// <summary>
        /// Session token taken from the login reply, exposed through Token and sent with each
        /// upload as the "verify" query value.
        /// </summary>
        private string verify;
        private string wapverify;
        private int ret;
        /// <summary>
        /// Account id from the login reply; it goes into the home-page address and into every
        /// upload query.
        /// </summary>
        private int uid;

		/// <summary>
		/// Set true only when the login reply matches the pattern; cleared by login failures and by
		/// Logout.
		/// </summary>
		private bool _isAuthenticated;

		// field for Upload
		private bool _isUploadingThreadRun;
		/// <summary>
		/// Worker thread for uploads. The _isUploadingThreadRun flag guarding it and the queue
		/// below are read and written under a lock on the queue, which keeps the thread and its
		/// callers from working on the list at the same moment.
		/// </summary>
		private Thread _uploadThread;
		private ObservableCollection<ToWebFileObj> _waitingFileList = new ObservableCollection<ToWebFileObj>();

		// event handler
		event UploadProgressDelegate _uploadProgressHandler;
		/// <summary>
		/// Raised only from the five-argument DispatchEvent.
		/// </summary>
		event ToWebResultDelegate _resultHandler;
		#region << IWebApi.Kaixin >>
		public event UploadProgressDelegate UploadProgress
		{
			add { _uploadProgressHandler += value; } // evnet add
			remove { _uploadProgressHandler -= value; } // event remove
		}

		public event ToWebResultDelegate Result
		{
			add { _resultHandler += value; } // evnet add
			remove { _resultHandler -= value; } // event remove
		}
		#endregion

		#region << public members >>
		/// <summary>
		/// 1024 * 1024 * 10 = 10,485,760 bytes; the upload thread reports any longer file as
		/// InvalidData and skips it.
		/// </summary>
		public long LimitLength { get { return 1024 * 1024 * 10; } }

		public ApiKaixin()
		{
			this._isAuthenticated = false;
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="ApiKaixin"/> is authenticated.
		/// </summary>
		/// <value>
		///     <c>true</c> if authenticated; otherwise, <c>false</c>.
		/// </value>
		public bool IsAuthenticated
		{
			get { return this._isAuthenticated; }
		}

        public string Token
        {
            get { return this.verify; }
            set { this.verify = value; }
        }

		/// <summary>
		/// Opens a new browser window on every call. Logged in, it shows the user's home page by
		/// uid and reports ViewResultPage; otherwise it shows the front page and reports
		/// ShowMainPage. Both report isSuccess false with a Success code.
		/// </summary>
		public void ShowMainPage()
		{
			InternetExplorer _webBrowser = new InternetExplorer();
			object nullObj = null;
			if (this._isAuthenticated)
			{
				string destination = "http://www.kaixin001.com/home/?uid=" + this.uid.ToString();
				_webBrowser.Navigate(destination,
					ref nullObj, ref nullObj, ref nullObj, ref nullObj);
				_webBrowser.Visible = true;

				this.DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
			}
			else
			{
				_webBrowser.Navigate("http://www.kaixin001.com/",
					ref nullObj, ref nullObj,
					ref nullObj, ref nullObj);
				_webBrowser.Visible = true;

				this.DispatchEvent(false, ToWebAction.ShowMainPage, ToWebErrorCode.Success);
			}
		}

		public void Join()
		{
			InternetExplorer _webBrowser = new InternetExplorer();
			object nullObj = null;
			_webBrowser.Navigate("http://www.kaixin001.com/", ref nullObj, ref nullObj, ref nullObj, ref nullObj);
			_webBrowser.Visible = true;

			this.DispatchEvent(false, ToWebAction.Join, ToWebErrorCode.Success);
		}

		/// <summary>
		/// Success here depends only on the reply matching the pattern; ret is stored but not
		/// checked.
		/// </summary>
		public void Authenticate(string id, string password)
		{
			string pWord = ApiKaixin.EncodePassword(password);
			Hashtable pairs = new Hashtable();
			pairs.Add("login", "force");
            pairs.Add("email", id);
			pairs.Add("password", pWord);
			pairs.Add("ctype", "test");
			pairs.Add("from", "quavilor");

			try
			{
				HttpWebResponse webResponse = ToWebHelper.Request("http://ksa2.kaixin002.com/login/login.php?", pairs);

				string stringData = ToWebHelper.GetResponseString(webResponse);

				// Handles replies with or without a leading "msg" field. For
				// {"verify":"abc","wapverify":"def","ret":1,"uid":"42"} the msg group is empty,
				// verify = abc and uid = 42. The .* groups are greedy, so each one runs to the
				// last place its closing delimiter fits.
				string rgxStr = @"{(""msg"":"")?(?<msg>.*)("",)?""verify"":""(?<verify>.*)"",""wapverify"":""(?<wapverify>.*)"",""ret"":(?<ret>.*),""uid"":""(?<uid>.*)""}";
				Regex rgx = new Regex(rgxStr);
				Match match = rgx.Match(stringData);
				if (match.Success)
				{
					this.verify = match.Groups["verify"].Value;
					this.wapverify = match.Groups["wapverify"].Value;
					// A non-numeric ret or uid throws FormatException here, which the general
					// catch reports as Naver_Error.
					this.ret = int.Parse(match.Groups["ret"].Value);
					this.uid = int.Parse(match.Groups["uid"].Value);

					this._isAuthenticated = true;
					this.DispatchEvent(true, ToWebAction.Login, ToWebErrorCode.Success);
				}
				else
					this.DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.ID_Password);
			}
			catch (ToWebException etWeb)
			{
				this._isAuthenticated = false;
				// An HTTP error status is reported as a wrong ID or password. Name-resolution
				// failures and all other WebException statuses are reported as Network. Any other
				// inner exception is mapped by its ToWebException state.
				if (etWeb.InnerException != null && etWeb.InnerException is WebException)
				{
					WebException e = etWeb.InnerException as WebException;
					if (e.Status == WebExceptionStatus.ProtocolError)
					{	// ServerError: 500
						this.DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.ID_Password);
						return;
					}
					else if (e.Status == WebExceptionStatus.NameResolutionFailure)
					{
                        this.DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network);
						return;
					}
					this.DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network);
				}
				else
					this.DispatchEvent(false, ToWebAction.Login, etWeb);
			}
			catch (Exception e)
			{
				this._isAuthenticated = false;
				this.DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Naver_Error, e.Message);
			}
		}

		/// <summary>
		/// Appends a fixed suffix and hashes the result with MD5. The text is encoded with
		/// Encoding.Default, the machine's ANSI code page, so non-ASCII passwords hash differently
		/// on different systems. BitConverter output such as "AB-CD-…" loses its hyphens and is
		/// lower-cased, which gives 32 hex characters.
		/// </summary>
		public static string EncodePassword(string originalPassword)
		{
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] originalBytes = Encoding.Default.GetBytes(originalPassword+"YOUR_PASSWORD_SALT");
			byte[] encodedBytes = md5.ComputeHash(originalBytes);
			return Regex.Replace(BitConverter.ToString(encodedBytes), "-", "").ToLower();
		}

		/// <summary>
		/// Clears the session values, removes this API from WebApiManager and reports Logout.
		/// </summary>
		public void Logout()
		{
			this.verify = "";
			this.wapverify = "";
			this.ret = 0;
			this.uid = 0;
			this._isAuthenticated = false;

			WebApiManager.Unregister(WebApiType.Kaixin);
			this.DispatchEvent(false, ToWebAction.Logout, ToWebErrorCode.Success);
		}

		/// <summary>
		/// Uploads the specified file list.
		/// </summary>
		/// <param name="fileList">The file objects to upload.</param>
		public void Upload(ObservableCollection<ToWebFileObj> fileList)
		{
			// Nothing is queued unless logged in, and only files with IsUploadReady set are added.
			// Adding files and checking the flag happen under the same lock the worker uses to
			// find an empty queue and clear the flag. The worker therefore either sees the new
			// files, or has already stopped, in which case a new thread is started here.
			if (this.IsAuthenticated)
			{
				lock (_waitingFileList)
				{
					foreach (ToWebFileObj obj in fileList)
					{
						if (obj.IsUploadReady)
						{
							_waitingFileList.Add(obj);
						}
					}

					if (!_isUploadingThreadRun)
					{
						_isUploadingThreadRun = true;
						_uploadThread = new Thread(new ThreadStart(this.UploadThreadProcedure));
						_uploadThread.Start();
					}
				}
			}
		}
		/// <summary>
		/// Thread.Abort raises ThreadAbortException in the worker. The queue is then cleared and
		/// the flag reset, so the next Upload starts a fresh thread.
		/// </summary>
		public void Cancel()
		{
			if (_uploadThread != null && _uploadThread.IsAlive)
				_uploadThread.Abort();

			lock (_waitingFileList)
			{
				_waitingFileList.Clear();
				_isUploadingThreadRun = false;
			}

			this.DispatchEvent(false, ToWebAction.Cancel, ToWebErrorCode.Success);
		}

		/// <summary>
		/// After a RemoveAt, the next item moves into slot i, so i and count step back and that
		/// slot is checked again. With device ids [5,5,7] and 5 given, both 5s are removed and 7
		/// stays.
		/// </summary>
		public void RemoveDeviceFile(int deviceConnectionID)
		{
			lock (this._waitingFileList)
			{
				int count = this._waitingFileList.Count;
				ToWebFileObj fileObj = null;
				for (int i = 0; i < count; i++)
				{
					fileObj = this._waitingFileList[i];
					if (fileObj.DeviceConnectionID == deviceConnectionID)
					{
						this._waitingFileList.RemoveAt(i);
						i--; count--;
					}
				}
			}
		}

		/// <summary>
		/// Accepts gif, jpeg, jpg and png in any letter case; a null extension gives false.
		/// </summary>
		public bool IsSupportFile(string filePath)
		{
			string ext = ToWebHelper.GetFileExt(filePath);

			if (ext != null) ext = ext.ToLower();

			if (ext == "gif" || ext == "jpeg" || ext == "jpg" || ext == "png")
				return true;
			else
				return false;
		}

		public bool IsSupportFile(ToWebFileObj fileObject)
		{
			return IsSupportFile(fileObject.FullPath);
		}

		#region << iListener Events >>
		/// <summary>
		/// Acts like the logged-in branch of ShowMainPage; when not logged in it opens nothing and
		/// raises no event.
		/// </summary>
		public void ViewUploadedPage()
		{
			InternetExplorer _webBrowser = new InternetExplorer();
			object nullObj = null;
			if (this._isAuthenticated)
			{
				string destination = "http://www.kaixin001.com/home/?uid=" + this.uid.ToString();
				_webBrowser.Navigate(destination,
					ref nullObj, ref nullObj, ref nullObj, ref nullObj);
				_webBrowser.Visible = true;

				this.DispatchEvent(false, ToWebAction.ViewResultPage, ToWebErrorCode.Success);
			}
		}
		#endregion << iListener Events >>

		/// <summary>
		/// 사용자 체크 결과를 반환한다.
		/// </summary>
		/// <returns>
		///	  0, // 성공
		///	  1, // 네트워크 오류
		///	  2, // ID PW 불일치
		/// </returns>
		public int CheckUser(string id, string password)
		{
			// Makes the same login request as Authenticate but stores nothing. This pattern has no
			// "msg" prefix, so a reply carrying msg does not match, ret stays 0 and the method
			// returns 2. Only a server ret of 1 gives 0. Exceptions other than ToWebException
			// reach the caller.
			int ret = 0;
			string pWord = ApiKaixin.EncodePassword(password);
			Hashtable pairs = new Hashtable();
			pairs.Add("login", "force");
			pairs.Add("email", id);
			pairs.Add("password", pWord);
			pairs.Add("ctype", "test");
			pairs.Add("from", "quavilor");

			try
			{
				HttpWebResponse webResponse = ToWebHelper.Request("http://ksa2.kaixin002.com/login/login.php?", pairs);
				string stringData = ToWebHelper.GetResponseString(webResponse);

				string rgxStr = @"{""verify"":""(?<verify>.*)"",""wapverify"":""(?<wapverify>.*)"",""ret"":(?<ret>.*),""uid"":""(?<uid>.*)""}";
				Regex rgx = new Regex(rgxStr);
				Match match = rgx.Match(stringData);
				int.TryParse(match.Groups["ret"].Value, out ret);
			}
			catch (ToWebException etWeb)
			{
				if (etWeb.InnerException != null && etWeb.InnerException is WebException)
				{
					WebException e = etWeb.InnerException as WebException;
					// An HTTP error status gives 2; any other request failure gives 1.
					if (e.Status == WebExceptionStatus.ProtocolError)
					{	// ServerError: 500
						return 2;
					}
					return 1;
				}
				else
					return 1;
			}

			if (ret == 1)
				return 0;
			else
				return 2;
			
		}
		#endregion << public members >>

		#region << private methods >>
		/// <summary>
		/// Each pass takes the head of the queue under the lock and builds a query from uid,
		/// verify, title and srcfilename. It POSTs the raw file bytes, reads the reply and reports
		/// the result for that file. The loop ends when it finds the queue empty.
		/// </summary>
		private void UploadThreadProcedure()
		{
			this._isUploadingThreadRun = true;

			if (this._waitingFileList == null)
			{
				throw new ArgumentException("argument is null or Type is not List<string>", "fileListObj");
			}

			HttpWebRequest webRequest = null;
			HttpWebResponse webResponse = null;
			Hashtable pairs = null;

			Stream requestStream = null;
			Stream fileStream = null;

			UTF8Encoding enc = new UTF8Encoding();

			// System.Net.ServicePointManager.Expect100Continue 속성을 false로 지정하지 않으면, 이미지 전송이 이상하게 처리 됨.
			System.Net.ServicePointManager.Expect100Continue = false;

			// Set the MIME boundary.
			string boundary = "KAIXIN_MIME_" + DateTime.Now.ToString("yyyyMMddhhmmss");

			// File Info
			string currFile = string.Empty;
			string desc = string.Empty;
			string title = string.Empty;

			// Passed to ToWebHelper.WriteStream so that write progress reaches UploadProgress
			// subscribers.
			WriteStreamProgress OnWritingData = delegate(string file, int total, int current, bool bComplete)
			{
				if (_uploadProgressHandler != null)
				{
					_uploadProgressHandler(file, total, current, bComplete);
				}
			};

			string queryString = string.Empty;
			while (true)
			{
				lock (this._waitingFileList)
				{
					if (this._waitingFileList.Count == 0)
					{
						this._waitingFileList.Clear();
						_isUploadingThreadRun = false;
						break;
					}
					currFile = this._waitingFileList[0].FullPath;
					desc = this._waitingFileList[0].Desc;
					title = this._waitingFileList[0].Title;
					this._waitingFileList.RemoveAt(0);
				}

				pairs = new Hashtable();
				pairs.Add("uid", this.uid);
                pairs.Add("verify", this.verify);
				// A blank title falls back to the title ToWebHelper derives from the file path.
				if (title == "")
					pairs.Add("title", ToWebHelper.GetFileTitle(currFile));
				else
					pairs.Add("title", title);
				pairs.Add("srcfilename", currFile);
				queryString = ToWebHelper.MakeNameValuePairString(pairs);

				try
				{
					// Httprequest 생성
					webRequest = (HttpWebRequest)WebRequest.Create(
						"http://ksa2.kaixin002.com/photo/post.php?" + queryString);

					// 파일을 읽을 Stream을 만든다.
					fileStream = new FileStream(currFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

					if (fileStream.Length > LimitLength)
						throw new ToWebException(ToWebExceptionState.FileStream, "Limit Length", null);

					// ToWebRequest의 세부 속성 지정
					webRequest.Method = "POST";
					webRequest.ContentType = "application/octet-stream";
					// The body is sent in chunks, so no Content-Length is set.
					webRequest.SendChunked = true;

					// Encoding String Data and Get Content-length 
					// for writing last boundary
					enc.GetBytes("\r\n--" + boundary + "--\r\n");

					// ToWebRequest에서 데이터를 전송할 수 있는 Stream을 얻는다.
					requestStream = webRequest.GetRequestStream();

					ToWebHelper.WriteStream(requestStream, fileStream, OnWritingData, currFile);
				}
				catch (ToWebException etWeb)
				{
					// Errors while opening, sizing or writing skip to the next file. The finally
					// block still runs first and closes both streams; errors when closing the
					// request stream are ignored.
					this.DispatchEvent(false, ToWebAction.Upload, etWeb, currFile);
					continue;
				}
				catch (Exception e)
				{	// Write Stream 예외 처리
					this.DispatchEvent(false, ToWebAction.Upload, new ToWebException(ToWebExceptionState.WriteStream, e.Message, e), currFile);
					continue;
				}
				finally
				{
					if (requestStream != null) 
					{
						try { requestStream.Close(); }
						catch { }
					}
					if (fileStream != null)
						fileStream.Close();
				}

				try
				{
					webResponse = ToWebHelper.GetResponse(webRequest);

					string sss = ToWebHelper.GetResponseString(webResponse);
				}
				catch (ToWebException etWeb)
				{
					// A failed response clears the whole queue, so the next pass finds it empty
					// and the thread stops.
					lock (this._waitingFileList)
					{
						this._waitingFileList.Clear();
					}
					this.DispatchEvent(false, ToWebAction.Upload, etWeb, currFile);
					continue;
				}

				this.DispatchEvent(true, ToWebAction.Upload, ToWebErrorCode.Success, "", currFile);
			}//while (true)
		}

		/// <summary>
		/// ToWebException을 사용자 덧글을 포함하여 호출할  때
		/// </summary>
		/// <param name="isSuccess">if set to <c>true</c> [is success].</param>
		/// <param name="action">The action.</param>
		/// <param name="e">The ToWebException.</param>
		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e)
		{
			this.DispatchEvent(isSuccess, action, e, "");
		}

		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e, string workingFile)
		{
			// GetRequest, GetResponse and None states become Network, FileStream becomes
			// InvalidData (this includes the size limit), ParseResult becomes InvalidReturn, and
			// anything else becomes Unknown.
			if (e.State == ToWebExceptionState.GetRequest ||
				e.State == ToWebExceptionState.GetResponse ||
				e.State == ToWebExceptionState.None)
				this.DispatchEvent(isSuccess, action, ToWebErrorCode.Network, e.Message, workingFile);
			else if (e.State == ToWebExceptionState.FileStream)
				this.DispatchEvent(isSuccess, action, ToWebErrorCode.InvalidData, e.Message, workingFile);
			else if (e.State == ToWebExceptionState.ParseResult)
				this.DispatchEvent(isSuccess, action, ToWebErrorCode.InvalidReturn, e.Message, workingFile);
			else
				this.DispatchEvent(isSuccess, action, ToWebErrorCode.Unknown, e.Message, workingFile);
		}

		/// <summary>
		/// ToWeb Event를 AP에게 발생시킨다. 하나의 DispatchEvent에서만 Instance에 접근하게 한다.
		/// </summary>
		/// <param name="isSuccess">if set to <c>true</c> [is success].</param>
		/// <param name="action">The action.</param>
		/// <param name="errorCode">The error code.</param>
		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode)
		{
			// Fills message and file with empty strings.
			this.DispatchEvent(isSuccess, action, errorCode, "", "");
		}

		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, string message)
		{
			this.DispatchEvent(isSuccess, action, errorCode, message, "");
		}

		/// <summary>
		/// Raises Result synchronously on the calling thread, so upload results arrive on the
		/// worker thread rather than the caller's. With no subscribers nothing happens.
		/// </summary>
		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, string message, string workingFile)
		{
			if (_resultHandler != null)
			{
				ToWebResultEventArgs eventArgs = new ToWebResultEventArgs();
				eventArgs.IsSucess = isSuccess;
				eventArgs.Action = action;
				eventArgs.ErrorCode = errorCode;
				eventArgs.InnerMessage = message;
				eventArgs.uploadingFile = workingFile;

				_resultHandler(this, eventArgs);	// Dispatch Event
			}
		}
		#endregion << private methods >>
	}
}
