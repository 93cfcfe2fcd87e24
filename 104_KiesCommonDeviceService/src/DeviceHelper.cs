/*
 * Runs device jobs one at a time through two FIFO queues, each drained by its own background
 * thread, and holds per-device state for file, backup and firmware work. Any thread enqueues a job
 * under the queue's lock and signals an AutoResetEvent. The worker dequeues it, starts it on the
 * WPF dispatcher, and blocks until the job's end event fires. Main-queue jobs publish themselves
 * in _currentJob and _currentJobTask while they run, so cancellation and status queries can reach
 * them. The access-queue methods pass straight through to DeviceCenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Threading;
using System.Threading;

using Kies.Common;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.FileService;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.DeviceServiceLib.Util;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Interface.DeviceDataService;
using Kies.Interface.MainUI;
using Kies.Locale;
using Kies.Locale.Resources;
using Kies.Interface.Multimedia.Metadata;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader;

namespace Kies.Common.DeviceService
{
	public partial class DeviceHelper : IDeviceHelper
	{
		/// <summary>
		/// The empty delegate initializer means raising these events never needs a null check, even
		/// with no subscribers.
		/// </summary>
		public event EventHandler<PlayListEventArgs> CreatePlayListEvent = delegate {};
		public event EventHandler<PlayListItemEventArgs> InsertPlayListItemEvent = delegate {};
		
		private const int MAX_RENAME = 1000;
		string _currentJobTask = "";

		private IDevice _device;

		/// <summary>
		/// Per-connection lists keyed by IDeviceConnectionInfo, one dictionary per media kind.
		/// </summary>
		private Dictionary<IDeviceConnectionInfo, List<FileInfo_>> _dicDeviceVideoCache = new Dictionary<IDeviceConnectionInfo, List<FileInfo_>>();
		private Dictionary<IDeviceConnectionInfo, List<FileInfo_>> _dicDeviceMusicCache = new Dictionary<IDeviceConnectionInfo, List<FileInfo_>>();
		private Dictionary<IDeviceConnectionInfo, List<FileInfo_>> _dicDevicePhotoCache = new Dictionary<IDeviceConnectionInfo, List<FileInfo_>>();
		private Dictionary<IDeviceConnectionInfo, List<FileInfo_>> _dicDeviceEbookCache = new Dictionary<IDeviceConnectionInfo, List<FileInfo_>>();
		private Dictionary<IDeviceConnectionInfo, List<FileInfo_>> _dicDeviceSMICache = new Dictionary<IDeviceConnectionInfo, List<FileInfo_>>();
		private Dictionary<IDeviceConnectionInfo, AutoResetEvent> _dicListedEvent = new Dictionary<IDeviceConnectionInfo, AutoResetEvent>();
		private string _key = "";
		public List<string> _listKey = new List<string>();
		/// <summary>
		/// These public events start unsignaled, so a WaitOne blocks until some code calls Set on
		/// them.
		/// </summary>
		public AutoResetEvent _FusSyscopeObexResponseEvent = new AutoResetEvent(false);
		public AutoResetEvent _FusBatterCheckObexResponseEvent = new AutoResetEvent(false);
		public AutoResetEvent _FusSizeCheckObexResponseEvent = new AutoResetEvent(false);
		public AutoResetEvent _EnterFusModeResponseEvent = new AutoResetEvent(false);
		public AutoResetEvent _FusExtSDCardEncryptionCheckResponseEvent = new AutoResetEvent(false);
		private bool _isTaskCanceled = false;
		/// <summary>
		/// Write-only; the flag can be set from outside but not read through this property.
		/// </summary>
		public bool IsTaskCanceled { set { _isTaskCanceled = value; } }

		private DeviceBatteryLevelChecker _deviceBatteryLevelChecker;
		private AutoWiFiConnection _autoWiFiConnectionChecker;
		private MetafileCreater _MetafileCreaterChecker;
		public bool IsDisConnected { get; set; }
		public bool IsEnableCheckVideoTranscodeing { get; set; }
		public bool IsEnableCheckPhotoTranscodeing { get; set; }
		public bool IsPBFullSizeLoading { get; set; }

		public IDeviceInfo Device
		{
			get { return _device; }
			// The cast means assigning an IDeviceInfo that is not also an IDevice throws
			// InvalidCastException.
			set { _device = (IDevice)value; }
		}

		//BnR
		private event FUSInfoHandler OnFUSInfoResponse;
		private event GetBatteryLevelHandler OnBatteryLevelResponse;
		private EventHandler<BackupRestoreEventArgs> _backupRestoreHandler = delegate {};

		private int _nFusMemSizeCheck = -1;
		private string _FusBatteryResponse = "";
		private string _FusMemSizeResponse = "";
		private string _FusRootingResponse = "";
		private string _EnterFusModeResponse = "";
		private string _FusExtSDCardEncryptionCheckResponse = "";
	
		private bool bIsRebootAfterRestore = false;
		public bool IsRebootAfterRestore
		{
			get { return bIsRebootAfterRestore; }
			set { bIsRebootAfterRestore = value; }
		}

		public DeviceCenter DeviceCenter;
		public event DeviceEventHandler OnDeviceUnlocked;

		public string DeviceName
		{
			get
			{
				if (this.Device == null)
					return string.Empty;
				else
					return this.Device.DisplayName;
			}
		}

		public string ModelNameWithPN
		{
			get
			{
				if (this.Device == null)
					return string.Empty;
				else
				{
					// The result always ends in a space; for example, ModelName "X1" with
					// PhoneNumber "123" gives "X1 (123) ", and an empty number gives "X1 ".
					if (this.Device.PhoneNumber == string.Empty)
						return this.Device.ModelName + " ";
					else
						return this.Device.ModelName + " (" + this.Device.PhoneNumber + ") ";
				}
			}
		}

		private FilterMgr _filterMgr;
		/// <summary>
		/// Created on first access from DeviceCenter.PluginHost, so DeviceCenter must already be
		/// set by then.
		/// </summary>
		public FilterMgr filterMgr
		{
			get
			{
				if (_filterMgr == null)
					_filterMgr = new FilterMgr(this.DeviceCenter.PluginHost);

				return _filterMgr;
			}
		}

		/// <summary>
		/// Returns null while no device is attached, even though DeviceCenter still holds the
		/// service.
		/// </summary>
		private IDeviceDataService DeviceDataService
		{
			get
			{
				if (this.Device != null)
					return this.DeviceCenter.DeviceDataService;
				else
					return null;
			}
		}

		private IFileService_ FileService
		{
			get
			{
				if (this.Device != null)
					return this.DeviceCenter.FileService;
				else
					return null;
			}
		}

		/// <summary>
		/// Each queue object also serves as its own lock, and its AutoResetEvent wakes the matching
		/// worker thread.
		/// </summary>
		private Queue<IDeviceJob> _subJobQueue;
		private Thread _subJobQueueThread;
		private AutoResetEvent _subJobQueueEvent;

		private Queue<IDeviceJob> _jobQueue;
		private Thread _jobQueueThread;
		private AutoResetEvent _jobQueueEvent;
		private AutoResetEvent _duplicateDeleteEvent;

		private bool _isNeedReloadForSA;
		private bool _isNeedReloadForSA_Import;

		/// <summary>
		/// Setting this to true also clears IsNeedReloadForSA_Import; setting it to false leaves
		/// that flag alone.
		/// </summary>
		public bool IsNeedReloadForSA
		{
			get
			{
				return this._isNeedReloadForSA;
			}

			set
			{
				this._isNeedReloadForSA = value;

				if (value == true)
					this.IsNeedReloadForSA_Import = false;
			}
		}

		public bool IsNeedReloadForSA_Import
		{
			get
			{
				return this._isNeedReloadForSA_Import;
			}

			set
			{
				this._isNeedReloadForSA_Import = value;
			}
		}

		public event EventHandler<FileServiceEventArgs> FileEvent;

		public event Kies.Interface.Multimedia.setEBookSourcePathHandler setEBookSourcePathEvent;

		private IDeviceJob _currentJob;
		
		bool IsMadePodcastDefaultFolder = false;

		private IMetadataManager _metadataManager;

		private int _dosirakErrorCnt;

		private IDeviceConnection _connection;
		private CoreDataEngine _dataService;
		BackupRestoreMode _CurrentMode;

		private ITaskProvider _taskProvider;

		/// <summary>
		/// These static flags are shared by every DeviceHelper instance, not kept per device.
		/// </summary>
		public static bool isObexTimeOut_DevHelper = false;
		public static bool isErrorObex = false;
		public static bool isDeviceMemoryFull = false;

		private int _totalAppCount = 0;

		private BnRState _BnRResultState;

		public bool bIsPimsOverFlowData = false;

		//BnR Backup Data Size Estimate
		private bool _bBnRReady;
		private bool _bExceptAppRestore;
		private long _lBatteryLevelResponse;
		private uint _uBatteryLevel;
		private int _BinaryType;
		private bool _bCallPopup;

		public FUSStartHandler _fusStartFunc;
		public FUSCloseConnectAllDeviceHandler _fusDisconnectDevice;

		bool _bIsPimsOverFlow = false;

		/// <summary>
		/// Both worker threads start here as background threads, so they do not keep the
		/// process alive; they have no exit condition.
		/// </summary>
		public DeviceHelper(IDevice device, DeviceCenter deviceCenter)
		{
			_device = device;
			this.DeviceCenter = deviceCenter;

			// The events and queues must exist before the threads start, because each worker reads
			// its event and queue as soon as it runs.
			_jobQueueEvent = new AutoResetEvent(false);
			_subJobQueueEvent = new AutoResetEvent(false);
			_duplicateDeleteEvent = new AutoResetEvent(false);

			_jobQueue = new Queue<IDeviceJob>();
			_jobQueueThread = new Thread(new ParameterizedThreadStart(this.JobQueueThread));
			_jobQueueThread.IsBackground = true;
			_jobQueueThread.Start(this);

			_subJobQueue = new Queue<IDeviceJob>();
			_subJobQueueThread = new Thread(new ParameterizedThreadStart(this.SubJobQueueThread));
			_subJobQueueThread.IsBackground = true;
			_subJobQueueThread.Start(this);
		}

		/// <summary>
		/// Removes every character of trimValue from value, at the ends and inside; for example,
		/// trimValue " -" and value " a-b c " give "abc". A null argument throws.
		/// </summary>
		public string GetMakeTrimString(string trimValue, string value)
		{
			var cSplitExceptInfo = trimValue.ToCharArray();
			string sItemValue = "";
			sItemValue = value.TrimStart(cSplitExceptInfo);
			sItemValue = sItemValue.TrimEnd(cSplitExceptInfo);

			var tmpchar = sItemValue.ToCharArray();
			sItemValue = string.Empty;

			foreach (var chValue in tmpchar) {
				if (!trimValue.Contains(chValue)) {
					sItemValue = sItemValue.Insert(sItemValue.Length, chValue.ToString());
				}
			}
			return sItemValue;
		}

		#region Job Control
		public string GetCurrentTask()
		{
			return _currentJobTask;
		}

		/// <summary>
		/// True only while the running main-queue job is a sync job or a file job.
		/// </summary>
		public bool IsBatchCanceledTask()
		{
			if (this._currentJob != null)
				return this._currentJob is ISyncJob || this._currentJob is FileJob_;

			return false;
		}

		/// <summary>
		/// Counts bytes in the system default encoding; above 20 bytes, it rebuilds the name from
		/// the first 17 bytes plus "...". A byte below 128 is taken as one character, and any other
		/// byte is decoded together with the next one as a double-byte character. For example, a
		/// 25-character ASCII name becomes its first 17 characters followed by "...".
		/// </summary>
		public string AbbreviateDeviceName(string deviceName)
		{
			int nByteCount = System.Text.Encoding.Default.GetByteCount(deviceName);
			string deviceNameAbbreviated = deviceName;
			if (nByteCount > 20) {
				string sbuf = string.Empty;
				byte[] bytestemp = System.Text.Encoding.Default.GetBytes(deviceName);

				for (int i = 0; i < 17; i++) {
					if (bytestemp[i] < 128) {
						sbuf += (char)bytestemp[i];
					} else {
						sbuf += System.Text.Encoding.Default.GetString(new byte[]{bytestemp[i], bytestemp[i+1]});
						i++;
					}

					if (i == 80 || i == 81) {
						break;
					}
				}
				deviceNameAbbreviated = sbuf + "...";
			}
			return deviceNameAbbreviated;
		}

		/// <summary>
		/// Copies the queue under its lock and scans the copy without the lock, so enqueues are not
		/// blocked. It returns true at the first queued FileJob_ that is marked IsAddToPCLib and
		/// whose "provider" entry is a FileTaskProvider with ToPC set. The running job is not
		/// checked.
		/// </summary>
		public bool IsAddToLibJobExist()
		{
			bool bAddToLibExist = false;

			if (_jobQueue != null) {
				IDeviceJob[] jobs;
				lock (_jobQueue) {
					jobs = new IDeviceJob[_jobQueue.Count];
					_jobQueue.CopyTo(jobs, 0);
				}

				for (int i = 0; i < jobs.Length; i++) {
					IDeviceJob job = null;
					try {
						job = jobs[i];
					}
					catch (Exception) {
						break;
					}

					if (job != null && job is IFileJob_) {
						FileJob_ fileJobData = job as FileJob_;
						if (fileJobData != null) {
							FileTaskProvider fileTaskProvider = null;
							if (fileJobData.TemporaryDic.ContainsKey("provider"))
								fileTaskProvider = fileJobData.TemporaryDic["provider"] as FileTaskProvider;

							if (fileTaskProvider != null) {                                    
								if (fileJobData.IsAddToPCLib && fileTaskProvider.ToPC) {
									Common.Util.OBRARENLogger.OutputDebugString("[jdoe]<Helper> File Job exist!");
									bAddToLibExist = true;
									break;
								}
							}
						}
					}
				}
			}
			return bAddToLibExist;

		}

		/// <summary>
		/// Holds the queue lock for the whole cancel, so no job can be enqueued or dequeued
		/// meanwhile. Every queued job's provider is aborted, file providers are also deregistered
		/// from the ProgressManager, and the queue is then cleared. The running job gets the same
		/// abort and then has End called on it. With no device attached, a sync job's title is
		/// first changed to the disconnected message.
		/// </summary>
		public void CancelOperations()
		{
			if (_jobQueue != null) {
				lock (_jobQueue) {

					if (_jobQueue != null) {
						
						IDeviceJob[] jobs = new IDeviceJob[_jobQueue.Count];
						_jobQueue.CopyTo(jobs,0);

						for (int i = 0; i < jobs.Length; i++) {
							IDeviceJob job = null;
							try {
								job = jobs[i];									
							}
							catch (Exception) {
								continue;
							}

							if (job != null) {
								if (job is ISyncJob) {
									ISyncJob _job = job as ISyncJob;

									if (Device == null)
										_job.provider.Title = string.Format(Res.MSG_DeviceDisconnected, AbbreviateDeviceName(_job.DeviceName));
									_job.provider.Abort();
								} else {
									FileJob_ fileJobData = job as FileJob_;
									if (fileJobData != null) {
										FileTaskProvider fileTaskProvider = null;
										if (fileJobData.TemporaryDic.ContainsKey("provider"))
											fileTaskProvider = fileJobData.TemporaryDic["provider"] as FileTaskProvider;
										if (fileTaskProvider != null) {
											((ITaskProvider)fileTaskProvider).Abort();
											this.DeviceCenter.PluginHost.ProgressManager.DeRegisterTask(fileTaskProvider);
										}
									}
								}
							}
						}

						if (_jobQueue != null)
							_jobQueue.Clear();

						if (_currentJob is ISyncJob) {
							ISyncJob _job = (_currentJob as ISyncJob);

							if (Device == null)
								_job.provider.Title = string.Format(Res.MSG_DeviceDisconnected, AbbreviateDeviceName(_job.DeviceName));
							_job.provider.Abort();
						} else {

							FileJob_ fileJobData = _currentJob as FileJob_;
							if (fileJobData != null) {
								FileTaskProvider fileTaskProvider = null;
								if (fileJobData.TemporaryDic.ContainsKey("provider"))
									fileTaskProvider = fileJobData.TemporaryDic["provider"] as FileTaskProvider;
								if (fileTaskProvider != null) {
									((ITaskProvider)fileTaskProvider).Abort();
									this.DeviceCenter.PluginHost.ProgressManager.DeRegisterTask(fileTaskProvider);
								}
							}
							
						}
						if (_currentJob != null)
							_currentJob.End();
					}
				}
					
			}
		}

		/// <summary>
		/// An AutoResetEvent keeps at most one pending signal, so several enqueues before a wake-up
		/// collapse into one. The loop therefore sets the event again after each job it handles, to
		/// drain what remains. It stops re-signalling only when a dequeue returns null.
		/// </summary>
		void JobQueueThread(object obj)
		{
			DeviceHelper helper = obj as DeviceHelper;
			if (helper == null)
				return;
			bool bCheckcanceled;
			while (true) {
				helper._jobQueueEvent.WaitOne();
				IDeviceJob job = helper.JobDeQueue();

				// These two fields are written on this worker thread and read by GetCurrentTask,
				// IsBatchCanceledTask and CancelOperations on other threads.
				if (job != null) _currentJobTask = job.JobTitle;
				_currentJob = job;
				
				if (job != null) {
					if (!job.IsCanceled) {
						bCheckcanceled = false;
						// wait sub job in file job
						if (job is IFileJob_ &&((IFileJob_)job).SubJob != null) {
							
							((IFileJob_)job).SubJobEndEvent.WaitOne();
							bCheckcanceled = ((IDeviceJob)((IFileJob_)job).SubJob).IsCanceled;
						}

						if (!bCheckcanceled) {
							// Begin runs on the UI dispatcher thread while this worker blocks on
							// JobEndEvent, so main-queue jobs never overlap.
							Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
							{
								// The JobEnd handler is attached before Begin, so End is called
								// when the job reports it has finished.
								job.JobEnd += (sender, args) =>
								{
									job.End();
								};
								job.Begin();
							}));

							job.JobEndEvent.WaitOne();
						}
						else {
							job.End();
						}
					}
					// Re-signals itself so that the next loop pass dequeues any remaining job
					// without waiting for a new enqueue.
					helper._jobQueueEvent.Set();
				}
					
				_currentJobTask = "";
				_currentJob = null;
			}
		}

		/// <summary>
		/// Returns false only when the queue is null. The event is set inside the lock, so the
		/// worker cannot miss a job that has just been added.
		/// </summary>
		public bool JobEnQueue(IDeviceJob job)
		{
			bool successEnqueue = false;

			if (_jobQueue != null) {				
				lock (_jobQueue) {
					if (_jobQueue != null) {
						_jobQueue.Enqueue(job);
						_jobQueueEvent.Set();
						successEnqueue = true;
					}
				}				
			}

			return successEnqueue;
		}

		/// <summary>
		/// Returns null when the queue is empty; the worker treats that as the end of the current
		/// drain.
		/// </summary>
		IDeviceJob JobDeQueue()
		{
			IDeviceJob job = null;

			if (_jobQueue != null) {
				lock (_jobQueue) {
					if (_jobQueue != null && _jobQueue.Count > 0) {
						job = _jobQueue.Dequeue();
					}
				}
			}

			return job;
		}

		/// <summary>
		/// Every dequeued job is cast to ConvertJob, so only ConvertJob instances may be enqueued
		/// here; any other type throws InvalidCastException on this thread. Jobs whose IsValidJob
		/// is false are skipped without Begin. Like the main worker, this thread re-signals itself
		/// after each job to drain the queue.
		/// </summary>
		void SubJobQueueThread(object obj)
		{
			DeviceHelper helper = obj as DeviceHelper;
			if (helper == null)
				return;

			while (true) {
				helper._subJobQueueEvent.WaitOne();
				IDeviceJob convertJob = helper.SubJobDeQueue();
				if (convertJob != null) {
					if (((ConvertJob)convertJob).IsValidJob)
					{
						Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => 
						{
							convertJob.Begin();
						}));
						
						convertJob.JobEndEvent.WaitOne();
					}
					helper._subJobQueueEvent.Set();
				}
			}
		}
	
		/// <summary>
		/// Same locking and signalling pattern as JobEnQueue, but for the conversion worker.
		/// </summary>
		public bool SubJobEnQueue(IDeviceJob job)
		{
			bool successEnqueue = false;

			if (_subJobQueue != null) {
				lock (_subJobQueue) {
					if (_subJobQueue != null) {
						_subJobQueue.Enqueue(job);
						_subJobQueueEvent.Set();
						successEnqueue = true;
					}
				}
			}

			return successEnqueue;
		}

		IDeviceJob SubJobDeQueue()
		{
			IDeviceJob job = null;

			if (_subJobQueue != null) {
				lock (_subJobQueue) {
					if (_subJobQueue != null && _subJobQueue.Count > 0) {
						job = _subJobQueue.Dequeue();
					}
				}
			}

			return job;
		}
		#endregion

		#region Phonebook Access Queue
		/// <summary>
		/// The get and release pairs below only forward to DeviceCenter, which decides and tracks
		/// which control holds each access.
		/// </summary>
		public bool GetPhonebookAccess(UserControl control)
		{
			
			return this.DeviceCenter.GetPhonebookAccess(control);
		}

		public bool ReleasePhonebookAccess(UserControl control)
		{
			return this.DeviceCenter.ReleasePhonebookAccess(control);
		}
		#endregion

		#region Schedule Access Queue
		public bool GetScheduleAccess(UserControl control)
		{
			return this.DeviceCenter.GetScheduleAccess(control);
		}

		public bool ReleaseScheduleAccess(UserControl control)
		{
			return this.DeviceCenter.ReleaseScheduleAccess(control);
		}
		#endregion

		#region Memo Access Queue
		public bool GetMemoAccess(UserControl control)
		{
			return this.DeviceCenter.GetMemoAccess(control);
		}

		public bool ReleaseMemoAccess(UserControl control)
		{
			return this.DeviceCenter.ReleaseMemoAccess(control);
		}
		#endregion

		/// <summary>
		/// True only when the device has at least one phone-info element and its operator string,
		/// lowercased, does not contain the substring tested. A null device or null element list
		/// gives false.
		/// </summary>
		bool IsUsePhoneinfo(IDevice device)
		{
			if (device != null && device.PhoneInfoHelper.PhoneInfoElements != null)
				if (device.PhoneInfoHelper.PhoneInfoElements.Count > 0)
				{
					if (!string.IsNullOrEmpty(device.Operator) && device.Operator.ToLower().Contains("skt"))
						return false;
					else
						return true;
				}

			return false;
		}

		/// <summary>
		/// Unlike IsUsePhoneinfo, this one has no null check, so a null device throws
		/// NullReferenceException.
		/// </summary>
		bool IsSupportNetsync(IDevice device)
		{
			return device.IsSupportNetsync;
		}
	}
}
