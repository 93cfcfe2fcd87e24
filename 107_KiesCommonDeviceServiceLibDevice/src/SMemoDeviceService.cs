/*
 * Loads and saves S Memo items for a connected device through the data stores set up in the
 * constructor, and copies each memo's attached files between the device and the PC. Loading reads
 * items from the stores, lists the device folders that hold uncopied attachments, then copies them
 * into a local temp folder. Saving builds change logs, lists device folders to find attachments
 * not yet on the device, pushes those files, then hands the change logs back to the stores. Both
 * paths run on a worker thread. They block on _autoResetEvent until device-helper callbacks count
 * shared fields down to zero and set it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
	/// <summary>
	/// Device-side PIMS service for S Memo data, with file transfer of memo attachments layered
	/// over the base store load and save flow.
	/// </summary>
	public class SMemoDeviceService : PimsDeviceServiceBase<SMemoItems>
	{
		/// <summary>
		/// Picks the browsable internal connection used for every listing and transfer, and
		/// registers one S Memo store with its loaded-data cache switched off.
		/// </summary>
		public SMemoDeviceService(IDeviceHelper deviceHelper, IDeviceConnection deviceConnection, OnStateChanged stateChanged, bool isSupportedDevice)
			: base(deviceConnection, "SMemo", stateChanged, isSupportedDevice)
		{
			Log("");
			this._isSupportDevice = isSupportedDevice;
			this._deviceConnection = deviceConnection;
			this._deviceConnectionForAttached = this.GetDeviceConnection(deviceConnection, false);
			this._privacyLockTyprForWidgets.Add(PrivacyLockType.SMemo);
			this._deviceHelper = deviceHelper;
			this.IsDevice = true;
			SMemoDeviceDataStore dataStore = new SMemoDeviceDataStore(deviceConnection, "SMEMO", "SMEMOS", DeviceDataServiceLib.tagDATASTORE.DATASTORE_SMEMO, DeviceDataServiceLib.tagDATATYPE.DATATYPE_SMEMO);
			dataStore._deviceDataProvider.EnableLoadedDataCache = false;
			this._dataStores.Add(dataStore);
		}

		/// <summary>
		/// Finalizer path into Dispose(false).
		/// </summary>
		~SMemoDeviceService()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Returns null unless the service is Loaded or Saved, so callers never see data from a
		/// load or save in progress; otherwise it returns the result of Clone rather than _data
		/// itself.
		/// </summary>
		public override object GetItems()
		{
			SMemoItems items = this._data;
			if (this.State != ServiceState.Loaded && this.State != ServiceState.Saved)
			{
				Log("State is invalid.");
				Trace.WriteLine("[MemoDeviceService]Device Data == null");
				return null;
			}
			return items.Clone();
		}

		/// <summary>
		/// Reports zero when no data has been loaded yet.
		/// </summary>
		public override int GetItemCount()
		{
			SMemoItems items = this._data;
			if (items == null)
			{
				return 0;
			}
			return this._data.Items.Count;
		}

		/// <summary>
		/// S Memo has no PIMS profile, so this is always null.
		/// </summary>
		public override IPimsProfile PIMSProfile
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// After all saves respond, each store reloads _data from its database so the cached items
		/// reflect what was written.
		/// </summary>
		protected override void OnResponseAllSaved(object sender, RunWorkerCompletedEventArgs e)
		{
			foreach (PimsDeviceDataStoreBase<SMemoItems> dataStore in this._dataStores)
			{
				dataStore.LoadDataFromDB(ref this._data, null, null);
			}
		}

		/// <summary>
		/// Cancels every pending request with User as the reason.
		/// </summary>
		public override void RequestCancelData()
		{
			ServiceEventArgs args = new ServiceEventArgs();
			args.err = SerivceErrorReason.User;
			this.CancelAllRequests(args);
		}

		/// <summary>
		/// Fills _data from the load stores, then fetches missing attachment files to the PC; only
		/// InvalidOperationException is caught and logged.
		/// </summary>
		protected override void DoLoadingWork(object sender, DoWorkEventArgs ev)
		{
			Log("");
			try
			{
				foreach (PimsDeviceDataStoreBase<SMemoItems> dataStore in this._dataStores.LoadStores)
				{
					dataStore.LoadDataFromDB(ref this._data, this._worker, ev);
				}
				Log("[SMEMO]Support SMemo Loading");
				List<SMemolink> linksToTransfer = new List<SMemolink>();
				// Attachments are cached under the data store's temp folder in an SMemo subfolder,
				// which is created when missing.
				string targetPCFolder = this._curDataStore.PimsTempFileFolder + "\\SMemo";
				if (targetPCFolder == null)
				{
					Log("[SMEMO]Support SMemo Loading / targetPCFolder / TEMP folder");
					targetPCFolder = Environment.GetEnvironmentVariable("TEMP").TrimEnd(new char[] { '\\' });
					if (!Directory.Exists(targetPCFolder))
					{
						Log("[SMEMO]Support SMemo Loading / targetPCFolder / TEMP folder Create");
						Directory.CreateDirectory(targetPCFolder);
					}
				}
				else if (!Directory.Exists(targetPCFolder))
				{
					Directory.CreateDirectory(targetPCFolder);
				}

				// Device paths still to be copied; the listing callback prunes it and TransferToPC
				// receives what remains.
				this._deviceFileList = new List<string>();
				foreach (SMemoItem item in this._data.Items)
				{
					if (item.FilePath != null)
					{
						foreach (SMemolink link in item.FilePath)
						{
							if (!this._deviceFileList.Contains(link.DeviceLocalPath))
							{
								// Substring keeps the leading backslash, so a device path such as
								// \a\b\x.jpg gives \x.jpg and a PC path of targetPCFolder\x.jpg.
								int nameIndex = link.DeviceLocalPath.LastIndexOf('\\');
								string fileName = link.DeviceLocalPath.Substring(nameIndex);
								link.PCLocalPath = targetPCFolder + fileName;
								// Files already in the cache are not fetched again, and a device
								// path already queued is not queued twice.
								if (!File.Exists(link.PCLocalPath))
								{
									linksToTransfer.Add(link);
									this._deviceFileList.Add(link.DeviceLocalPath);
								}
							}
						}
					}
				}

				Log(string.Format("[SMEMO] transferring files {0} ", linksToTransfer.Count));
				Log("[SMEMO] ListFile Start");
				// Reset before listing so a stale signal cannot end the wait early.
				this._transferListFileCount = 0;
				this._autoResetEvent.Reset();
				if (linksToTransfer.Count > 0)
				{
					List<string> listedFolders = new List<string>();
					// Over Bluetooth or Modem only the root is listed, once, so the folder counter
					// is one. Otherwise each distinct parent folder of a device path is
					// listed once, and _transferFolderCount is the number of Complete callbacks to
					// wait for.
					if (this._deviceConnectionForAttached.ConnectionMode == ConnectionMode.Bluetooth || this._deviceConnectionForAttached.ConnectionMode == ConnectionMode.Modem)
					{
						Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
						{
							this._deviceHelper.ListFilesForPims(this._deviceConnectionForAttached, "\\", new ExecCallback(this.TransferListFileInfoCallback));
						}));
						this._transferListFileCount = linksToTransfer.Count;
						this._transferFolderCount = 1;
						Log("[SMEMO] ListFile For Root by BLuTooth || Modem");
					}
					else
					{
						Log("[SMEMO] ListFile For Folders by others");
						for (int i = 0; i < linksToTransfer.Count; i++)
						{
							string devicePath = linksToTransfer[i].DeviceLocalPath;
							int folderIndex = devicePath.LastIndexOf('\\');
							string targetfolder = devicePath.Substring(0, folderIndex);
							if (!listedFolders.Contains(targetfolder))
							{
								// The lambda captures the loop's own targetfolder variable, so
								// each queued listing uses its own folder even though it runs
								// later on the UI dispatcher.
								Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
								{
									this._deviceHelper.ListFilesForPims(this._deviceConnectionForAttached, targetfolder, new ExecCallback(this.TransferListFileInfoCallback));
								}));
								listedFolders.Add(targetfolder);
							}
							this._transferListFileCount++;
						}
						this._transferFolderCount = listedFolders.Count;
					}

					if (this._transferListFileCount > 0)
					{
						// The timeout scales at three minutes per file: five links wait up to 5 *
						// 1000 * 60 * 3 = 900000 ms. The return value is ignored, so a timeout
						// still continues to the transfer.
						this._autoResetEvent.WaitOne(this._transferListFileCount * 1000 * 60 * 3);
					}
					Log("[SMEMO] ListFile End");
					Log("[SMEMO] TrasnferToPC Start");
					if (this._deviceFileList.Count > 0)
					{
						string[] deviceFiles = this._deviceFileList.ToArray();
						// The counter now holds the number of files actually sent, which is used
						// only to size this wait.
						this._transferListFileCount = this._deviceFileList.Count;
						// One call copies every remaining file, with _totalSize summed from the
						// listing; TransferListFileCallback sets the event on completion or error.
						this._deviceHelper.TransferToPC(this._deviceConnectionForAttached, deviceFiles, this._totalSize, targetPCFolder, new ExecCallback(this.TransferListFileCallback), TransferPCFlag.None);
						this._autoResetEvent.WaitOne(this._transferListFileCount * 1000 * 60 * 3);
					}
					else
					{
						Log("[SMEMO] there is no possible transfer file info");
					}
					Log("[SMEMO] TrasnferToPC End");
					Log("[SMEMO] Transfer from Device is Completed");
				}
				else
				{
					Log("[SMEMO] There are no files for SMEMO");
				}

				// Zero remaining tells listeners loading has finished; the flag is cleared so the
				// next load adds its two extra progress steps again.
				this._remainedResponse = 0;
				this.OnNotifyProgress(this._totalActionCount, this._remainedResponse, SerivceErrorReason.Successed);
				this._isProgressControlforSImage = false;
				Log("[SMEMO] Loading Progress Set");
			}
			catch (InvalidOperationException exception)
			{
				Log(exception.Message);
			}
		}

		/// <summary>
		/// Listing callback for loading: each Progress entry for a wanted file either removes it on
		/// error or adds its size to _totalSize. Each Complete marks one folder done and sets the
		/// event at zero; Error sets it at once.
		/// </summary>
		private bool TransferListFileInfoCallback(CallbackInfo info)
		{
			if (info.Status == CallStatus.Progress)
			{
				Log(string.Format("[SMEMO] TransferListFileInfoCallback Status {0} ", info.Status));
				if (info.FileInfo != null && this._deviceFileList.Contains(info.FileInfo.Path))
				{
					if (info.Error != CallError.None)
					{
						this._deviceFileList.Remove(info.FileInfo.Path);
					}
					else
					{
						this._totalSize += info.FileInfo.Size;
					}
					this._transferListFileCount--;
					Log(string.Format("[SMEMO] TransferListFileInfoCallback = {0} / remainCount {1} ", info.FileInfo.Path, this._transferListFileCount));
				}
			}
			else if (info.Status == CallStatus.Complete)
			{
				this._transferFolderCount--;
				if (this._transferListFileCount == 0)
				{
					Log("[SMEMO] TransferListFileInfoCallback End");
				}
				else
				{
					Log("[SMEMO] TransferListFileInfoCallback End Remain = " + this._transferListFileCount);
				}
				if (this._transferFolderCount == 0)
				{
					this._autoResetEvent.Set();
				}
			}
			else if (info.Status == CallStatus.Error)
			{
				Log("[SMEMO] TransferListFileInfoCallback CANCEL");
				this._autoResetEvent.Set();
			}
			return true;
		}

		/// <summary>
		/// Progress is ignored; either end state releases the wait in DoLoadingWork.
		/// </summary>
		private bool TransferListFileCallback(CallbackInfo info)
		{
			if (info.Status != CallStatus.Progress)
			{
				if (info.Status == CallStatus.Complete)
				{
					Log("[SMEMO] TransferListFileCallback End");
					this._autoResetEvent.Set();
				}
				else if (info.Status == CallStatus.Error)
				{
					Log("[SMEMO] TransferListFileCallback Cancel");
					this._autoResetEvent.Set();
				}
			}
			return true;
		}

		/// <summary>
		/// Listing callback for saving: a wanted file found on the device without error is dropped
		/// from _deviceFileList, so only files missing on the device are pushed. Entries named
		/// .nomedia are skipped.
		/// </summary>
		private bool TransferListFileInfoCallbackToDevice(CallbackInfo info)
		{
			if (info.Status == CallStatus.Progress)
			{
				if (info.FileInfo != null)
				{
					int nameIndex = info.FileInfo.Path.LastIndexOf('\\');
					string fileName = info.FileInfo.Path.Substring(nameIndex);
					// The compared name keeps its leading backslash, as in the loading path.
					if (fileName != "\\.nomedia")
					{
						if (this._deviceFileList.Contains(info.FileInfo.Path) && info.Error == CallError.None)
						{
							this._deviceFileList.Remove(info.FileInfo.Path);
							this._transferListFileCount--;
						}
						Log(string.Format("[SMEMO] TransferListFileInfoCallbackToDevice = {0} / remainCount {1} ", info.FileInfo.Path, this._transferListFileCount));
					}
				}
			}
			else if (info.Status == CallStatus.Complete)
			{
				this._transferFolderCount--;
				if (this._transferListFileCount == 0)
				{
					Log("[SMEMO] TransferListFileInfoCallbackToDevice End");
				}
				else
				{
					Log("[SMEMO] TransferListFileInfoCallbackToDevice End Remain = " + this._transferListFileCount);
				}
				if (this._transferFolderCount == 0)
				{
					this._autoResetEvent.Set();
				}
				Log("[SMEMO] TransferListFileInfoCallback End");
			}
			else if (info.Status == CallStatus.Error)
			{
				Log("[SMEMO] TransferListFileInfoCallback CANCEL");
				this._autoResetEvent.Set();
			}
			return true;
		}

		/// <summary>
		/// Saving runs in two phases: attachment files are pushed to the device, then each save
		/// store writes its change log and waits for the device's responses.
		/// </summary>
		protected override void DoSavingWork(object sender, DoWorkEventArgs ev)
		{
			Log("[SMEMO] DoSavingWork");
			bool result = false;
			this._totalActionCount = 0;
			object changeLog = null;
			List<object> changeLogs = new List<object>();
			BackgroundWorker worker = sender as BackgroundWorker;
			foreach (PimsDeviceDataStoreBase<SMemoItems> dataStore in this._dataStores.SaveStores)
			{
				if (worker.CancellationPending)
				{
					ev.Cancel = true;
					return;
				}
				// Each store compares the current _data with the edited items passed in as the
				// argument; a null log adds nothing to _totalActionCount but still takes its slot
				// in changeLogs.
				changeLog = dataStore.MakeChangeLog(this._data, ev.Argument as SMemoItems);
				if (changeLog != null)
				{
					this._totalActionCount += dataStore.TotalCount;
					Log("Smemo1_ChangeLog Added Count : " + dataStore.TotalCount);
				}
				changeLogs.Add(changeLog);
			}

			this._transferTotalCount = 0;
			this._transferListFileCount = 0;
			this._autoResetEvent.Reset();
			Log("[SMemo] transferring Saving");
			Log("[SMEMO] ListFile Start");
			this._deviceFileList = new List<string>();
			List<string> listedFolders = new List<string>();
			List<SMemolink> linksToTransfer = new List<SMemolink>();
			// Attachments are taken from the added items in the change log of the last store in
			// SaveStores; only links with both paths set are queued.
			SMemoDeviceDataStore.SMemoCompareResult compareResult = changeLog as SMemoDeviceDataStore.SMemoCompareResult;
			if (compareResult != null)
			{
				foreach (SMemoItem item in compareResult.added)
				{
					if (item.FilePath != null)
					{
						foreach (SMemolink link in item.FilePath)
						{
							if (!string.IsNullOrEmpty(link.DeviceLocalPath) && !string.IsNullOrEmpty(link.PCLocalPath) && !this._deviceFileList.Contains(link.DeviceLocalPath))
							{
								this._deviceFileList.Add(link.DeviceLocalPath);
								linksToTransfer.Add(link);
							}
						}
					}
				}
			}

			if (linksToTransfer.Count > 0)
			{
				Log(string.Format("Smemo1_Must Send Smemo Link File Count Before Listing : {0}", linksToTransfer.Count));
				if (this._deviceConnectionForAttached.ConnectionMode == ConnectionMode.Bluetooth || this._deviceConnectionForAttached.ConnectionMode == ConnectionMode.Modem)
				{
					Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
					{
						this._deviceHelper.ListFilesForPims(this._deviceConnectionForAttached, "\\", new ExecCallback(this.TransferListFileInfoCallbackToDevice));
					}));
					this._transferListFileCount = linksToTransfer.Count;
					this._transferFolderCount = 1;
					Log("[SMEMO] ListFile For Root by BLuTooth || Modem");
				}
				else
				{
					Log("[SMEMO] ListFile For Folders by others");
					for (int i = 0; i < linksToTransfer.Count; i++)
					{
						string devicePath = linksToTransfer[i].DeviceLocalPath;
						int folderIndex = devicePath.LastIndexOf('\\');
						string targetfolder = devicePath.Substring(0, folderIndex);
						if (!listedFolders.Contains(targetfolder))
						{
							Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
							{
								this._deviceHelper.ListFilesForPims(this._deviceConnectionForAttached, targetfolder, new ExecCallback(this.TransferListFileInfoCallbackToDevice));
							}));
							listedFolders.Add(targetfolder);
						}
						this._transferListFileCount++;
					}
					this._transferFolderCount = listedFolders.Count;
				}
			}

			// With no links, the counter stays zero and the listing wait is skipped.
			if (this._transferListFileCount > 0)
			{
				this._autoResetEvent.WaitOne(this._transferListFileCount * 1000 * 60 * 3);
			}
			Log("[SMEMO] ListFile End");
			Log("[SMEMO]SMemo file transfer to Device Start");
			if (this._deviceFileList.Count > 0)
			{
				Log("Smemo1_Must Transfer Files Count : " + this._deviceFileList.Count);
				int transferredCount = 0;
				// Held at one while transfers are queued, so the count cannot reach zero early.
				this._transferTotalCount = 1;
				foreach (string deviceFile in this._deviceFileList)
				{
					foreach (SMemolink link in linksToTransfer)
					{
						if (link.DeviceLocalPath == deviceFile)
						{
							this._transferTotalCount++;
							// Each file goes to the directory of its device path with \external_sd
							// removed, so \external_sd\SMemo\x.jpg is sent to \SMemo, with folder
							// creation and overwrite enabled.
							this._deviceHelper.TransferToDevice(this._deviceConnectionForAttached, new string[] { link.PCLocalPath }, Path.GetDirectoryName(link.DeviceLocalPath.Replace("\\external_sd", "")), string.Empty, new ExecCallback(this.TransferCallback), TransferDeviceSyncFlag.Overwrite | TransferDeviceSyncFlag.CreateFolder | TransferDeviceSyncFlag.SkipMediaScan);
							transferredCount++;
							Log("Smemo1_Try Transfer File : " + link.PCLocalPath);
						}
					}
				}
				Log("[SMEMO] ListFile End");
				// With three files queued the count rises to 4; dropping the hold leaves 3 minus
				// any that already finished, and TransferCallback sets the event when it reaches
				// zero.
				this._transferTotalCount--;
				if (this._transferTotalCount > 0)
				{
					this._autoResetEvent.WaitOne(this._transferTotalCount * 1000 * 60 * 3);
				}
				Log("Smemo1_All SMemo Files TransferToDevice Complete, Count : " + transferredCount);
			}
			else
			{
				Log("There are no tranfer file");
			}
			Log("All SMemo Files Transfered");

			bool isSavingEachItem = false;
			foreach (PimsDeviceDataStoreBase<SMemoItems> dataStore in this._dataStores.SaveStores)
			{
				dataStore.IsSavingEachItem = isSavingEachItem;
			}
			// Cleared so signals left over from the file transfers cannot release the per-store
			// waits below.
			this._autoResetEvent.Reset();
			// With no changes, the current data is the result and no database or device save runs.
			if (this._totalActionCount == 0)
			{
				ev.Result = this._data;
				return;
			}

			ev.Result = ev.Argument;
			this._remainedResponse = this._totalActionCount;
			// When this profile property reads TRUE, one more progress response is expected than
			// the change logs account for.
			string contentsValue = this._deviceHelper.Device.GetPropertyValueFromProfile("Contents", 2162690);
			if (!string.IsNullOrEmpty(contentsValue) && contentsValue.ToUpper() == "TRUE")
			{
				this._remainedResponse++;
			}
			try
			{
				foreach (PimsDeviceDataStoreBase<SMemoItems> dataStore in this._dataStores.SaveStores)
				{
					try
					{
						if (worker.CancellationPending)
						{
							// Cancellation is raised as ApplicationException so the catch below
							// can turn it into ev.Cancel for this store.
							throw new ApplicationException("CanceledByUser");
						}
						dataStore.DeviceHelper = this.DeviceHelper;
						// Each store gets the change log built for it in the first loop, since
						// both follow SaveStores order; the device request runs only after the
						// database save succeeds.
						result = dataStore.SaveDataToDB(changeLogs[this._dataStores.SaveStores.IndexOf(dataStore)], worker, ev);
						if (result)
						{
							dataStore.SetSyncStatusStart();
							result = dataStore.RequestSaveToDENG(changeLogs[this._dataStores.SaveStores.IndexOf(dataStore)], worker, ev, new ActionResultHandler(this.OnResponseSave));
						}
					}
					catch (ApplicationException)
					{
						ev.Cancel = true;
					}

					if (!ev.Cancel && result)
					{
						// Waits without a timeout until the event is set.
						this._autoResetEvent.WaitOne();
						this._endTick = Environment.TickCount;
						this._endMemory = Process.GetCurrentProcess().WorkingSet64;
						if (worker.CancellationPending)
						{
							ev.Cancel = true;
						}
						else
						{
							dataStore.OnSavingWorkCompleted(sender, ev);
						}
					}
				}
			}
			catch (Exception exception)
			{
				Log(exception.ToString());
				// Logged and rethrown so the worker completion still sees the failure.
				throw;
			}
		}

		/// <summary>
		/// Failures during loading, saving, or closing after a save cancel every request instead of
		/// reporting progress. Success reports the counts, then consumes one remaining response.
		/// </summary>
		public override void OnNotifyProgress(int totalCount, int remainCount, SerivceErrorReason reason)
		{
			if (reason != SerivceErrorReason.Successed)
			{
				if (this.State == ServiceState.Saving || this.State == ServiceState.Loading || (this.State == ServiceState.Closing && this.PrevState == ServiceState.Saving))
				{
					ServiceEventArgs args = new ServiceEventArgs();
					args.err = reason;
					this.CancelAllRequests(args);
					return;
				}
			}
			if (this.OnNotifyHandler != null)
			{
				// The first notification of a load adds two steps to both the total and the
				// remaining count, once per load until DoLoadingWork clears the flag.
				if (this.State == ServiceState.Loading && !this._isProgressControlforSImage)
				{
					this._totalActionCount += 2;
					this._remainedResponse += 2;
					this._isProgressControlforSImage = true;
				}
				ServiceEventArgs newEvnet = new ServiceEventArgs();
				newEvnet.totalActionCount = this._totalActionCount;
				newEvnet.remainedActionCount = this._remainedResponse;
				// Handlers are invoked on the application dispatcher; from another thread the call
				// is queued instead of run inline.
				if (Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
				{
					Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
					{
						this.OnNotifyHandler.Invoke(this, newEvnet);
					}));
				}
				else
				{
					this.OnNotifyHandler.Invoke(this, newEvnet);
				}
			}
			// The decrement comes after the event is built, so listeners see the count before this
			// response.
			this._remainedResponse--;
		}

		/// <summary>
		/// For internal, this returns the first browsable connection that is Internal or is Mtp
		/// with no volume info. For external, it returns the first ready External one, and
		/// otherwise the last browsable connection seen; with none browsable it returns null.
		/// </summary>
		private IDeviceConnection GetDeviceConnection(IDeviceConnection tempConnection, bool isExternal)
		{
			IDeviceConnection result = null;
			foreach (IDeviceConnection connection in tempConnection.Parent.DeviceConnectionList)
			{
				if (!connection.CanBeBrowsed)
				{
					continue;
				}
				if (!isExternal)
				{
					if ((connection.VolumeInfo == VolumeInfo.None && connection.ConnectionMode == ConnectionMode.Mtp) || connection.VolumeInfo == VolumeInfo.Internal)
					{
						result = connection;
						break;
					}
				}
				else
				{
					if (connection.VolumeInfo == VolumeInfo.External && this._deviceHelper.IsDriveReady(connection))
					{
						result = connection;
						break;
					}
					result = connection;
				}
			}
			return result;
		}

		/// <summary>
		/// Complete and Error both count as one finished transfer; the event is set when the count
		/// reaches zero.
		/// </summary>
		private bool TransferCallback(CallbackInfo info)
		{
			bool transferDone = info.Status == CallStatus.Complete || info.Status == CallStatus.Error;
			if (transferDone)
			{
				this._transferTotalCount--;
				bool allTransferred = this._transferTotalCount == 0;
				if (allTransferred)
				{
					this._autoResetEvent.Set();
				}
			}
			return true;
		}

		private IDeviceHelper _deviceHelper;

		/// <summary>
		/// Connection used for all file listing and transfer calls.
		/// </summary>
		private IDeviceConnection _deviceConnectionForAttached;

		/// <summary>
		/// Loading and saving both reuse this count: first as listed files still awaited, then to
		/// size wait timeouts.
		/// </summary>
		private int _transferListFileCount = 0;

		/// <summary>
		/// Folder listings not yet completed; the event is set when this reaches zero.
		/// </summary>
		private int _transferFolderCount = 0;

		/// <summary>
		/// Sum of listed file sizes passed to TransferToPC.
		/// </summary>
		private ulong _totalSize = 0UL;

		/// <summary>
		/// Outstanding device transfers, plus one hold while they are being queued.
		/// </summary>
		private int _transferTotalCount = 0;

		/// <summary>
		/// Set once the two extra loading steps have been added to the progress counts.
		/// </summary>
		private bool _isProgressControlforSImage = false;

		/// <summary>
		/// Device paths awaiting transfer, shared between the work methods and the listing
		/// callbacks that prune it.
		/// </summary>
		private List<string> _deviceFileList = new List<string>();
	}
}
