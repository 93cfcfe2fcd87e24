/*
 * Wraps a remote photo service behind IWebApi: it logs in with an MD5-hashed password, keeps the
 * returned uid and session key, and uploads queued image files as multipart POSTs on one
 * background thread. Upload adds files to a shared queue under a lock and starts the worker only
 * if none is running; the worker takes the front entry, sends it, and exits when the queue is
 * empty. Cancel and RemoveDeviceFile change the same queue under the same lock. Results of each
 * action reach callers through the Result event, which the DispatchEvent overloads funnel into one
 * place.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.ObjectModel;
using System.Net;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using SHDocVw;
using System.Threading;

namespace CalleVex.Network.ToWeb
{
	class ApiRenRen : IWebApi
	{
        private bool _isAuthenticated;
        private int uid;
        private string session_Key;
        /// <summary>
        /// Set and cleared only while holding the _waitingFileList lock, so concurrent Upload calls
        /// start at most one worker.
        /// </summary>
        private bool _isUploadingThreadRun;
        private Thread _uploadThread;
        public ApiRenRen()
        {
            _isAuthenticated = false;
        }

		public event UploadProgressDelegate UploadProgress;
		public event ToWebResultDelegate Result;


		public long LimitLength
		{
			get
			{
				// 10 * 1024 * 1024 = 10,485,760 bytes; the worker rejects larger files.
				return 10 * 1024 * 1024;
			}
		}
		public bool IsAuthenticated
		{
			get
			{
				return _isAuthenticated;
			}
		}
		public string Token
		{
			get
			{
				return session_Key;
			}
			// Setting the key does not change IsAuthenticated, so Upload still does nothing until
			// Authenticate succeeds.
			set
			{
				session_Key = value;
			}
		}

		public void ShowMainPage()
		{
			InternetExplorer IE = new InternetExplorerClass();
			object obj = null;
			IE.Navigate("http://www.renren.com", ref obj, ref obj, ref obj, ref obj);
			IE.Visible = true;
			DispatchEvent(false, ToWebAction.Join, ToWebErrorCode.Success);
		}
		public void Join()
		{
			InternetExplorer IE = new InternetExplorerClass();
			object obj = null;
			IE.Navigate("http://www.renren.com", ref obj, ref obj, ref obj, ref obj);
			IE.Visible = true;
			DispatchEvent(false, ToWebAction.Join, ToWebErrorCode.Success);
		}

		/// <summary>
		/// Blocks the caller for the whole request and reports the outcome only through Result,
		/// never by return value.
		/// </summary>
		public void Authenticate(string id, string password)
		{
			string PassWordMD5 = EncodePassword(password);
			Hashtable postPara = new Hashtable();
			postPara.Add("api_key", "YOUR_RENREN_API_KEY");
			postPara.Add("v" , "1.0");
			postPara.Add("user", id);
			postPara.Add("password", PassWordMD5);

			try
			{
			   HttpWebResponse r= ToWebHelper.Request("http://login.api.renren.com/CL.do?",postPara);
			   string Result = ToWebHelper.GetResponseString(r);
						   XmlDocument doc = new XmlDocument();
						   doc.LoadXml(Result);
						   XmlElement root = doc.DocumentElement;
						   // The first child of the reply root holds an error code when login
						   // fails; codes 1001 and 1003 are reported as a bad ID or password, and
						   // any other reply is read as a success.
						   if (root.ChildNodes[0].InnerText == "1001" || root.ChildNodes[0].InnerText == "1003")
						   {
							   // 用户名密码错误
							   DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.ID_Password);
							   return;
						   }
						   // A reply missing uid or session_key throws here and is caught below,
						   // so it is reported as a network error rather than a bad password.
						   uid = int.Parse(root.SelectSingleNode("uid").InnerText);
						   session_Key=root.SelectSingleNode("session_key").InnerText;
						   _isAuthenticated = true;
						   DispatchEvent(true, ToWebAction.Login, ToWebErrorCode.Success);
			}
			catch (Exception)
			{
							   DispatchEvent(false, ToWebAction.Login, ToWebErrorCode.Network);
			}
		}
		public int CheckUser(string id, string password)
		{

			return 0;
		}

		public void Logout()
		{

						uid = 0;
						session_Key = "";
						_isAuthenticated = false;
						// Unregistering means the manager no longer holds this instance once the
						// user logs out.
						WebApiManager.Unregister(WebApiType.RenRen);
						DispatchEvent(false, ToWebAction.Logout, ToWebErrorCode.Success);
		}
		public void Upload(ObservableCollection<ToWebFileObj> fileList)
		{
			// Calls made before a successful login are dropped silently, with no Result event.
			if (_isAuthenticated)
			{
				lock (_waitingFileList)
				{
					foreach (ToWebFileObj fileObj in fileList)
					{
						// Entries whose IsUploadReady is false are skipped and do not stay queued
						// for a later call.
						if (fileObj.IsUploadReady)
							_waitingFileList.Add(fileObj);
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
		public void Cancel()
		{
			if (_uploadThread != null && _uploadThread.IsAlive)
				_uploadThread.Abort();
			lock (_waitingFileList)
			{
				_waitingFileList.Clear();
				_isUploadingThreadRun = false;
			}

			DispatchEvent(false, ToWebAction.Cancel, ToWebErrorCode.Success);
		}

		public void RemoveDeviceFile(int deviceConnectionID)
		{
			lock (_waitingFileList)
			{
				int iLength = _waitingFileList.Count;
				ToWebFileObj fileObj = null;
				// After a removal the index and bound are both stepped back so the next item, now
				// shifted into slot i, is still checked. Example: IDs [1,1,2] removing 1 removes
				// slot 0 twice and keeps the 2.
				for (int i = 0; i < iLength; i++)
				{
					fileObj = _waitingFileList[i];
					if (fileObj.DeviceConnectionID == deviceConnectionID)
					{
						_waitingFileList.RemoveAt(i);
						i--;
						iLength--;
					}
				}
			}
		}

		public bool IsSupportFile(string filePath)
		{
			string ext = ToWebHelper.GetFileExt(filePath);
			// A null extension is left null and fails every comparison below, so the path is
			// unsupported.
			if (ext != null)
				ext = ext.ToLower();
			if (ext == "bmp" ||
				ext == "gif" ||
				ext == "jpeg" ||
				ext == "jpg" ||
				ext == "png")
				return true;
			else
				return false;
		}

		public bool IsSupportFile(ToWebFileObj fileObject)
		{
			return IsSupportFile(fileObject.FullPath);
		}

		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e)
		{
			DispatchEvent(isSuccess, action, e, "");
		}

		/// <summary>
		/// Maps the exception state to an error code: request, response and unknown states become
		/// Network, FileStream becomes InvalidData, ParseResult becomes InvalidReturn, and anything
		/// else, including WriteStream, becomes Unknown.
		/// </summary>
		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebException e, string workingFile)
		{
			if (e.State == ToWebExceptionState.GetRequest || e.State == ToWebExceptionState.GetResponse || e.State == ToWebExceptionState.Unknown)
				DispatchEvent(isSuccess, action, ToWebErrorCode.Network, e.Message, workingFile);
			else if (e.State == ToWebExceptionState.FileStream)
				DispatchEvent(isSuccess, action, ToWebErrorCode.InvalidData, e.Message, workingFile);
			else if (e.State == ToWebExceptionState.ParseResult)
				DispatchEvent(isSuccess, action, ToWebErrorCode.InvalidReturn, e.Message, workingFile);
			else
				DispatchEvent(isSuccess, action, ToWebErrorCode.Unknown, e.Message, workingFile);
		}

		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode)
		{
			DispatchEvent(isSuccess, action, errorCode, "", "");
		}
		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, string message)
		{
			DispatchEvent(isSuccess, action, errorCode, message, "");
		}
		private void DispatchEvent(bool isSuccess, ToWebAction action, ToWebErrorCode errorCode, string message, string workingFile)
		{
			// The handler runs on the calling thread, which for uploads is the worker thread, not
			// the thread that called Upload.
			if (Result != null)
			{
				ToWebResultEventArgs arg = new ToWebResultEventArgs();
				arg.IsSucess = isSuccess;
				arg.Action = action;
				arg.ErrorCode = errorCode;
				arg.InnerMessage = message;
				arg.uploadingFile = workingFile;
				Result(this, arg);
			}
		}

        /// <summary>
        /// Hashes the bytes of Encoding.Default (the system code page), so characters outside it
        /// may not round-trip. The 16-byte digest becomes 32 lowercase hex characters once
        /// BitConverter's dashes are removed.
        /// </summary>
        public static string EncodePassword(string originalPassword)
        {
            Byte[] originalBytes;
            Byte[] encodedBytes;
            MD5 md5 = new MD5CryptoServiceProvider();

            originalBytes = ASCIIEncoding.Default.GetBytes(originalPassword);
            encodedBytes = md5.ComputeHash(originalBytes);
            return BitConverter.ToString(encodedBytes).Replace("-", "").ToLower();
        }
		/// <summary>
		/// Holds the page link of the most recently finished upload; it stays empty until an upload
		/// succeeds.
		/// </summary>
		private string uploadurl="";
		private ObservableCollection<ToWebFileObj> _waitingFileList=new ObservableCollection<ToWebFileObj>();
		private void UploadThreadProcedure()
		{
			_isUploadingThreadRun = true;
			HttpWebRequest  request = null;
			HttpWebResponse response = null;
			Hashtable postPara = null;
			Stream stream =null;
			Stream fileStream=null;
			UTF8Encoding encoding = new UTF8Encoding();
			string uploadingFile = string.Empty;
			string title = string.Empty;
	
			string boundary = "SoMeTeXtWeWiLlNeVeRsEe";

			WriteStreamProgress wsp = new WriteStreamProgress(delegate(string file, int total, int current, bool bComplete)
			{
				if (UploadProgress != null)
					UploadProgress(file, total, current, bComplete);
			});
			while (true)
			{
				// Each file is taken off the front under the lock and the lock is released before
				// any network work, so Upload and Cancel are not blocked during a transfer.
				lock (_waitingFileList)
				{
					if (_waitingFileList.Count == 0)
					{
						_waitingFileList.Clear();
						_isUploadingThreadRun = false;
						break;
					}
					uploadingFile = _waitingFileList[0].FullPath;
					title = _waitingFileList[0].Title;
					_waitingFileList.RemoveAt(0);
				}
				postPara = new Hashtable();
				postPara.Add("api_key", "YOUR_RENREN_API_KEY");
				postPara.Add("method", "photos.upload");
				postPara.Add("session_key", session_Key);
				//获取图片标题
				if (title == "")
				{
					postPara.Add("caption", ToWebHelper.GetFileTitle(uploadingFile));
				}
				else
				{
					postPara.Add("caption", title);
				}
				postPara.Add("sig", EncodePassword("YOUR_RENREN_APP_SECRET"));
				postPara.Add("v" , "1.0");

				StringBuilder sb = new StringBuilder();
				// Every form field becomes its own part, followed by the opening of the file part;
				// the file bytes and the closing boundary are written to the request stream
				// afterwards.
				foreach (string k in postPara.Keys)
				{
					sb.Append("--" + boundary + "\r\n");
					sb.Append("Content-Disposition: form-data; name=\"" + k + "\"" + "\r\n");
					sb.Append("\r\n");
					sb.Append(postPara[k] + "\r\n");
				}
				sb.Append("--" + boundary + "\r\n");
				sb.Append("Content-Disposition: form-data; name=\"" + "upload" + "\"; filename=\"" + ToWebHelper.GetFileName(uploadingFile) + "\"" + "\r\n");
				sb.Append("Content-Type: image/jpeg" + "\r\n");
				sb.Append("\r\n");

				try
				{
					Uri baseurl = new Uri("http://api.renren.com");
					Uri url = new Uri(baseurl,"/restserver.do");
					request = (HttpWebRequest)HttpWebRequest.Create(url);
					fileStream = new FileStream(uploadingFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					byte[] fileStreamBytes = new byte[fileStream.Length];
					fileStream.Read(fileStreamBytes, 0, fileStreamBytes.Length);
					// The size check runs after the whole file has been read into memory. An
					// oversized file raises a FileStream error, which is reported as InvalidData,
					// and the loop moves on to the next file.
					if (fileStream.Length > LimitLength)
						throw new ToWebException(ToWebExceptionState.FileStream, "Limit Length", null);
				   
					request.Method = "POST";
					request.ContentType = "multipart/form-data;  boundary=" + boundary;
					request.Headers.Add("MIME-version", "1.0");
					byte[] postHeader = encoding.GetBytes(sb.ToString());
					byte[] boundayEnd = encoding.GetBytes("\r\n--" + boundary + "--\r\n");

					try
					{
						stream = request.GetRequestStream();
						ToWebHelper.WriteStream(stream, postHeader);
						ToWebHelper.WriteStream(stream, fileStream, wsp, uploadingFile);
						ToWebHelper.WriteStream(stream, boundayEnd);
					}
					catch (ToWebException we)
					{
						throw we;
					}
					catch (System.Exception ex)
					{
						// Failures while writing the body are wrapped with the WriteStream state,
						// so DispatchEvent reports them as Unknown.
						throw new ToWebException(ToWebExceptionState.WriteStream, ex.Message, ex);
					}
					finally
					{
						if (stream != null)
						{
							try
							{
								stream.Close();
							}
							catch { ;}
						}
					}

					try
					{
						response = ToWebHelper.GetResponse(request);
						string result = ToWebHelper.GetResponseString(response);
						XmlDocument doc = new XmlDocument();
						doc.LoadXml(result);
						XmlElement photo = doc.DocumentElement;			
						// The first child of the reply root is taken as the photo id and combined
						// with the login uid to build the link used by ViewUploadedPage.
						string pid = photo.ChildNodes[0].InnerText;
						uploadurl = "http://photo.renren.com/photo/" + uid.ToString() + "/photo-" + pid.ToString() + "?curpage=0&t=";
						DispatchEvent(true, ToWebAction.Upload, ToWebErrorCode.Success, "", uploadingFile);
					}
					catch (ToWebException we)
					{
						lock (_waitingFileList)
						{
							// A ToWebException while reading the reply empties the queue, so the
							// worker exits on its next pass; other exceptions are reported as
							// InvalidReturn and the remaining files still upload.
							_waitingFileList.Clear();
						}
						DispatchEvent(false, ToWebAction.Upload, we, uploadingFile);
					}
					catch (System.Exception ex)
					{
						DispatchEvent(false, ToWebAction.Upload, ToWebErrorCode.InvalidReturn, ex.Message, uploadingFile);
					}
				}
				catch (ToWebException e)
				{
					DispatchEvent(false, ToWebAction.Upload, e, uploadingFile);
				}
				catch (System.Exception e)
				{
					DispatchEvent(false, ToWebAction.Upload, new ToWebException(ToWebExceptionState.WriteStream, e.Message, e), uploadingFile);
				}
				finally
				{
					// Runs after every attempt, successful or not, so the file handle is released
					// before the next file is opened.
					if (fileStream != null)
						fileStream.Close();
				}
			}
		}

		public void ViewUploadedPage()
		{
			InternetExplorer IE = new InternetExplorerClass();
			object obj = null;
			// Before any upload has succeeded, uploadurl is still an empty string.
			IE.Navigate(uploadurl, ref obj, ref obj, ref obj, ref obj);
			IE.Visible = true;
			DispatchEvent(false, ToWebAction.Join, ToWebErrorCode.Success);
		}   
	}
}
