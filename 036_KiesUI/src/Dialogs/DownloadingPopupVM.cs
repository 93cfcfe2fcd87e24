/*
 * Drives a file download dialog. When the popup loads, LoadedCommand checks network connectivity,
 * then hands DownloadUri and SaveLocalPath to a private HttpClient that streams the file on a
 * BackgroundWorker. Progress reports update the bound percentage properties, and the completion
 * handler closes the popup through OnOk or OnAbort, depending on whether the byte count matched
 * the declared size. Cancelling, through CancelCommand or the popup's Closed event, only sets a
 * flag that the worker loop checks between 1024-byte reads. PopupWindow must be assigned before
 * LoadedCommand runs, and OnOk and OnAbort null it so the popup is closed at most once.
 */
namespace Kies.UI.Dialogs
{
	using System;
	using System.Diagnostics;
	using Kies.MVVM;
	using System.Windows.Input;
	using System.ComponentModel;
	using System.Windows;
	using Kies.Interface.Util;
	using System.Net;
	using System.IO;
	using System.Runtime.InteropServices;
	using Kies.Locale.Resources;

	public class DownloadingPopupVM : ViewModelBase
	{
		/// <summary>
		/// Owns the download worker and the cancel and success flags; the constructor used decides
		/// whether requests can carry Basic credentials.
		/// </summary>
		private HttpClient _httpClient;

		private string _DownloadUri = string.Empty;
		private string _SaveLocalPath = string.Empty;
		private string _DownLoadingErrMessage = string.Empty;
		private string _DownLoadingProgressMessage = string.Empty;
		private double _DownloadingValue = 0.0;
		private double _DownLoadingProgressValue = 0.0;
		private string _DownLoadingProgressValueText = string.Empty;
		private string _DownloadingFileName = string.Empty;

		public DownloadingPopupVM(string downloadUri, string saveLocalPath) 
		{
			this.DownloadUri = downloadUri;
			this.SaveLocalPath = saveLocalPath;
			this.PopupWindow = null;

			_httpClient = new HttpClient();
		}

		/// <summary>
		/// The credentials go to HttpClient, which sets a user agent only when the user name is
		/// non-empty and adds Basic credentials only when the password is also non-empty.
		/// </summary>
		public DownloadingPopupVM(string downloadUri, string saveLocalPath, string UserName, string UserPwd)
		{
			this.DownloadUri = downloadUri;
			this.SaveLocalPath = saveLocalPath;
			this.PopupWindow = null;

			_httpClient = new HttpClient(UserName, UserPwd);
		}

		public string DownloadUri
		{
			get { return _DownloadUri; }
			set { _DownloadUri = value; OnPropertyChanged("DownloadUri"); }
		}

		public string SaveLocalPath
		{
			get { return _SaveLocalPath; }
			set { _SaveLocalPath = value; OnPropertyChanged("SaveLocalPath"); }
		}

		public string DownLoadingErrMessage
		{
			get { return _DownLoadingErrMessage; }
			set { _DownLoadingErrMessage = value; OnPropertyChanged("DownLoadingErrMessage"); }
		}

		public string DownLoadingProgressMessage
		{
			get { return _DownLoadingProgressMessage; }
			set { _DownLoadingProgressMessage = value; OnPropertyChanged("DownLoadingProgressMessage"); }
		}

		public double DownloadingValue
		{
			get { return _DownloadingValue; }
			set 
			{ 
				if (_DownloadingValue == value) return;
				_DownloadingValue = value;
				OnPropertyChanged("DownloadingValue");
			}
		}

		/// <summary>
		/// Also updates the text form, so a value of 42 yields "42%". The equality check skips both
		/// notifications when a repeated report carries the same percentage.
		/// </summary>
		public double DownLoadingProgressValue
		{
			get { return _DownLoadingProgressValue; }
			set 
			{
				if (_DownLoadingProgressValue == value) return;
				_DownLoadingProgressValue = value;
				DownLoadingProgressValueText = (_DownLoadingProgressValue).ToString() + "%";
				OnPropertyChanged("DownLoadingProgressValue"); 
			}
		}

		public string DownLoadingProgressValueText
		{
			get { return _DownLoadingProgressValueText; }
			set
			{
				if (_DownLoadingProgressValueText == value) return;
				_DownLoadingProgressValueText = value;
				OnPropertyChanged("DownLoadingProgressValueText");
			}
		}

		public string DownloadingFileName
		{
			get { return _DownloadingFileName; }
			set { _DownloadingFileName = value; OnPropertyChanged("DownloadingFileName"); }
		}

		private IPopupFrame _popupWindow;

		public IPopupFrame PopupWindow
		{
			get { return _popupWindow; }
			set { _popupWindow = value; }
		}

		private RelayCommand _LoadedCommand;

		public ICommand LoadedCommand
		{
			get
			{
				if (_LoadedCommand == null)
				{
					_LoadedCommand = new RelayCommand(new Action<object>(LoadedCommand_execute), (canexecute => true));
				}
				return _LoadedCommand;
			}
		}

		/// <summary>
		/// Subscribes to PopupWindow.Closed first so that closing the frame cancels the transfer;
		/// OnOk and OnAbort remove the subscription again.
		/// </summary>
		public void LoadedCommand_execute(object sender)
		{
			PopupWindow.Closed += new Close(PopupWindow_Closed);
			
			// The displayed name is the last path segment of the URI; for example, a URI ending in
			// /files/setup.exe shows setup.exe.
			DownloadingFileName = Path.GetFileName(DownloadUri);
			DownloadingValue = 0.0;

			try
			{
				if (!_httpClient.IsNetworkAvailable())
				{
					// OnAbort clears PopupWindow and the download is not started after the warning.
					KiesMessageBox.Show(Res.MNU_WebSyncDisconnectNetwork,Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
					this.OnAbort();
					return;
				}

				// bw_DoWork reads these paths on the worker thread and ends without downloading if
				// either is null or empty.
				_httpClient.ServerFilePath = DownloadUri;
				_httpClient.LocalFilePath = SaveLocalPath;
				
				// StartDownload returns immediately, and progress and completion arrive through
				// the two handlers. BackgroundWorker raises them through the starting thread's
				// synchronization context, such as the WPF dispatcher, so the bound setters run
				// there.
				_httpClient.StartDownload(new ProgressChangedEventHandler(OnProgressChange), 
										   new RunWorkerCompletedEventHandler(OnRunWorkComplete));
			}
			catch (Exception e)
			{
				KiesLogger.Log(e.StackTrace);
				this.OnAbort();
			}

		}

		/// <summary>
		/// Runs when the frame closes by any route while subscribed; the worker then stops at its
		/// next read.
		/// </summary>
		private void PopupWindow_Closed()
		{
			_httpClient.CancelDownload();
		}

		private RelayCommand _CancelCommand;

		public ICommand CancelCommand
		{
			get
			{
				if (_CancelCommand == null)
				{
					_CancelCommand = new RelayCommand(new Action<object>(CancelCommand_execute), (canexecute => true));
				}
				return _CancelCommand;
			}
		}

		/// <summary>
		/// Only sets the cancel flag. The popup closes later, when the worker ends and
		/// OnRunWorkComplete calls OnAbort because Successed stays false.
		/// </summary>
		public void CancelCommand_execute(object sender)
		{
			_httpClient.CancelDownload();
		}
       
		/// <summary>
		/// Both bound values take the same integer percentage computed in bw_DoWork.
		/// </summary>
		private void OnProgressChange(object sender, ProgressChangedEventArgs e)
		{
			DownloadingValue = e.ProgressPercentage;
			DownLoadingProgressValue = e.ProgressPercentage;
		}

		/// <summary>
		/// Runs once the worker ends, whether it finished, was cancelled or threw; Successed
		/// chooses between a true and a false dialog result.
		/// </summary>
		private void OnRunWorkComplete(object sender, RunWorkerCompletedEventArgs e)
		{
			if (_httpClient.Successed)
			{
				KiesLogger.Log("다운로드 성공");
				this.OnOk();				
			}
			else
			{
				KiesLogger.Log("다운로드 실패(취소나 오류)");
				this.OnAbort();
			}
		}

		/// <summary>
		/// The null check turns a second close request into a no-op. Unsubscribing before Close
		/// stops the frame's Closed event from calling CancelDownload on a download that already
		/// ended. A new Close delegate removes the old one because delegates with the same target
		/// and method compare equal.
		/// </summary>
		private void OnOk()
		{
			if (PopupWindow == null) return;

			PopupWindow.Closed -= new Close(PopupWindow_Closed);
			PopupWindow.DialogResult = true;
			PopupWindow.Close();
			PopupWindow = null;
		}

		/// <summary>
		/// Same sequence as OnOk, but it leaves DialogResult false.
		/// </summary>
		private void OnAbort()
		{
			if (PopupWindow == null) return;

			PopupWindow.Closed -= new Close(PopupWindow_Closed);
			PopupWindow.DialogResult = false;
			PopupWindow.Close();
			PopupWindow = null;
		}

		/// <summary>
		/// Streams one HTTP resource to a local file on a background worker; _bCancel and _succesed
		/// are fields shared between the UI thread and the worker.
		/// </summary>
		private class HttpClient
		{
			private bool _succesed;

			/// <summary>
			/// Asks WinINet through InternetGetConnectedState; the connection-type flags it fills
			/// in are ignored, and only the boolean result is used.
			/// </summary>
			public bool IsNetworkAvailable()
			{
				InternetConnectionState flags = (InternetConnectionState)0;
				return InternetGetConnectedState(ref flags, 0);
			}

			[DllImport("WININET", CharSet = CharSet.Auto)]
			static extern bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);

			[Flags]
			enum InternetConnectionState : int
			{
				INTERNET_CONNECTION_MODEM = 0x1,
				INTERNET_CONNECTION_LAN = 0x2,
				INTERNET_CONNECTION_PROXY = 0x4,
				INTERNET_RAS_INSTALLED = 0x10,
				INTERNET_CONNECTION_OFFLINE = 0x20,
				INTERNET_CONNECTION_CONFIGURED = 0x40
			}

			public bool Successed
			{
				get { return _succesed; }
			}

			private bool _bCancel;
            private string _UserName;
            private string _UserPwd;

			public HttpClient() 
			{
				this.ServerFilePath = null;
				this.LocalFilePath = null;

				_succesed = false;
				_bCancel = false;
			}

			public HttpClient(string UserName, string UserPwd) 
			{
				this.ServerFilePath = null;
				this.LocalFilePath = null;

				_succesed = false;
				_bCancel = false;

                this._UserName = UserName;
                this._UserPwd = UserPwd;
			}

			public string ServerFilePath { get; set;  }

			public string LocalFilePath { get; set; }

			/// <summary>
			/// Resets the cancel flag and runs bw_DoWork on a new BackgroundWorker; the caller's
			/// handlers are attached before RunWorkerAsync, so no report is missed.
			/// </summary>
			public void StartDownload(ProgressChangedEventHandler OnProgressChange,
									  RunWorkerCompletedEventHandler OnRunWorkComplete)
			{
				_bCancel = false;

				BackgroundWorker transferWorker = new BackgroundWorker();
				transferWorker.WorkerSupportsCancellation = true;
				transferWorker.DoWork += new DoWorkEventHandler(bw_DoWork);
				transferWorker.ProgressChanged += OnProgressChange;
				transferWorker.RunWorkerCompleted += OnRunWorkComplete;
				transferWorker.WorkerReportsProgress = true;
				transferWorker.RunWorkerAsync();
			}

			public void CancelDownload()
			{
				_bCancel = true;
			}

			/// <summary>
			/// Copies the paths into locals first, then reads the response in 1024-byte blocks
			/// until the stream ends or _bCancel is set.
			/// </summary>
			private void bw_DoWork(object sender, DoWorkEventArgs e)
			{
				BackgroundWorker worker = sender as BackgroundWorker;
				string downloadFilePath = ServerFilePath;
				string writeFilePath = LocalFilePath;

				if (string.IsNullOrEmpty(downloadFilePath) || string.IsNullOrEmpty(writeFilePath))
				{
					KiesLogger.Log("Not Assigned Sever or Local file path");
					_succesed = false;
					return;
				}

				long iBytesProcessed = 0;
				long iTotalBytesProcessed = 0;

				long lStartPos = 0;
				long lFileSize;
				string saveFileName = Path.GetFileName(writeFilePath);
				byte[] bContent = new byte[1024];
				int BytesDownloaded = 0;

				FileStream fs = null;
				HttpWebResponse response = null;

				try
				{
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(downloadFilePath);
					// Both the connection and each read give up after 20 seconds; the values are
					// in milliseconds.
					request.Timeout = 20000;
					request.ReadWriteTimeout = 20000;

                    if (!string.IsNullOrEmpty(_UserName))
                    {
                        request.UserAgent = "QUAVILOR_KIES";

						if (!string.IsNullOrEmpty(_UserPwd)) 
						{
							CredentialCache credentialCache = new CredentialCache();
							// Basic credentials are registered for this exact URI through a
							// CredentialCache.
							credentialCache.Add(new Uri(downloadFilePath), "Basic", new NetworkCredential(_UserName, _UserPwd));
							request.Credentials = credentialCache;
						}
                    }

					// FileMode.Create truncates any existing file at this path, and it does so
					// before the request is sent.
					fs = new FileStream(writeFilePath, FileMode.Create);

					response = (HttpWebResponse)request.GetResponse();
					Stream stream = response.GetResponseStream();

					long LastTick = DateTime.Now.Ticks * 100 / 1000000000;
					// ContentLength is the server-declared size that the byte count is compared
					// against, both for progress and for success.
					lFileSize = response.ContentLength;
					iTotalBytesProcessed = 0;

					while (!_bCancel)
					{
						BytesDownloaded = 0;

						byte[] Content = new byte[1024];
						BytesDownloaded = stream.Read(Content, 0, 1024);

						if (BytesDownloaded > 0)
						{
							fs.Write(Content, 0, BytesDownloaded);
							lStartPos += BytesDownloaded;

							iBytesProcessed += BytesDownloaded;

							long tick = DateTime.Now.Ticks * 100 / 1000000000;
							long difftick = tick - LastTick;
							if (difftick > 0)
							{
								LastTick = DateTime.Now.Ticks * 100 / 1000000000;
							}

							iTotalBytesProcessed += BytesDownloaded;

							// Percentage of the declared size: 512 bytes of a 2048-byte file
							// reports 25. The cast truncates, so 2047 of 2048 reports 99 until the
							// last block arrives.
							worker.ReportProgress((int)(((double)(iTotalBytesProcessed * 100)) / (double)lFileSize));
						}
						else
						{
							// A zero-byte read means the response stream ended; the file is closed
							// here so the checks below only judge the byte count.
							fs.Close();
							fs = null;
							break;
						}
					}

					// Success needs no cancellation and a byte count exactly equal to
					// ContentLength; a shorter or longer stream counts as failure.
					if (_bCancel)
					{
						fs.Close();
						fs = null;

						_succesed = false;
					}
					else if (iTotalBytesProcessed == lFileSize)
					{
						_succesed = true;
					}
					else
					{
						_succesed = false;
					}

				}
				catch (Exception err)
				{
					KiesLogger.Log(err.StackTrace);
					if (fs != null)
					{
						fs.Close();
						fs = null;
					}
				}
				finally
				{
					// The response is closed on every path, including errors.
					if (response != null) response.Close();
				}
			}

			/// <summary>
			/// Sends a request and returns the declared ContentLength without reading the body, or
			/// 0 if the request throws.
			/// </summary>
			static public long GetURLSize(string serverFilePath)
			{
				HttpWebResponse response = null;

				try
				{
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serverFilePath);
					request.Timeout = 20000;
					request.ReadWriteTimeout = 20000;
					request.UserAgent = "QUAVILOR_KIES";

					response = (HttpWebResponse)request.GetResponse();

					long iSize = response.ContentLength;
					response.Close();

					return iSize;
				}
				catch (Exception err)
				{
					KiesLogger.Log(err.StackTrace);
				}
				finally
				{
					if (response != null) response.Close();
				}

				return 0;
			}
		}

	}
}
