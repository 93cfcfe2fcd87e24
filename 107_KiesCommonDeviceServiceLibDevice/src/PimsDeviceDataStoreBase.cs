/*
 * Base class for stores that move PIMS data between a device and a local database through a
 * DeviceDataProvider, which the constructor creates and initialises. Requests for counts, loads,
 * sessions and item create, update or delete are forwarded to the provider. Their responses come
 * back through internal handlers that decrement a remaining-item counter and report progress to
 * the caller's delegate. When the final response arrives and nothing is left, the sync status is
 * ended and the caller's completion delegate runs. Subclasses supply database load and save,
 * saving to the data engine and the optional MTP hooks. A progress delegate must be registered
 * through RequestCount or RequestLoadToDENG before any response handler runs, because progress
 * reporting calls it without a null check.
 */
using DeviceDataServiceLib;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;
using Kies.Interface.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
	/// <summary>
	/// T is the in-memory data shape that subclasses load from the database and compare in the
	/// change-log hooks.
	/// </summary>
	public abstract class PimsDeviceDataStoreBase<T> : System.IDisposable
	{
		/// <summary>
		/// NotifyProgressToService passes the current total, the remaining count after
		/// decrementing, and the provider's last error mapped through GetServiceErrorCode.
		/// </summary>
		public delegate void NotifyProgressHandler(int totalCount, int remainCount, SerivceErrorReason reason);

		public delegate void NotifyCountHandler(int totalCount);

		public DataStoreOperation OperationFlag;

		public bool IsSavingEachItem;

		public DeviceDataProvider _deviceDataProvider;

		/// <summary>
		/// When false, a count response that arrives during a load is handled inside
		/// OnResponseLoadInternal instead of through a separate RequestCount call.
		/// </summary>
		public bool IsRequestCountRequired = true;

		protected IDeviceConnection _connection;

		protected string _appNameForDataEngine;

		protected string _appName;

		protected tagDATASTORE _dataStore;

		protected tagDATATYPE _itemType;

		protected tagDATATYPE _categoryType;

		protected IDeviceProfile _deviceProfile;

		public TwoPhoneModeType _twoPhoneMode;

		/// <summary>
		/// Set from the device's count response and doubled when isReadOperationIncluded is true.
		/// _leftCount starts equal to it and drops by one per response.
		/// </summary>
		protected int _totalCount;

		protected int _leftCount;

		protected bool isReadOperationIncluded;

		protected bool _iscalledEndMTPTransfer;

		public bool _isRebootAfterRestore;

		/// <summary>
		/// Filled only through the RecentActionID setter.
		/// </summary>
		private List<ulong> _recentActionID = new List<ulong>();

		private PimsDeviceDataStoreBase<T>.NotifyCountHandler _onResponseCount;

		protected PimsDeviceDataStoreBase<T>.NotifyProgressHandler _onNotifyProgress;

		protected ActionResultHandler _onResponseLoad;

		protected ActionResultHandler _onResponseSave;

		protected bool _isForceMakeChangeLog = true;

		/// <summary>
		/// Static, so it is shared by every instance with the same T. It is copied from
		/// PimsEnvironment in the constructor when that handler is set.
		/// </summary>
		public static Debug_OnTableLoadedHandler _dbgOnTableLoaded;

		protected BackgroundWorker bt;

		protected ulong bu;

		public bool _isSupportAsyncObex;

		public int TotalCount
		{
			get
			{
				return this._totalCount;
			}
		}

		public int LeftCount
		{
			get
			{
				return this._leftCount;
			}
		}

		/// <summary>
		/// Write-only: each assignment appends the ID to the list, except ulong.MaxValue, which is
		/// ignored.
		/// </summary>
		protected ulong RecentActionID
		{
			set
			{
				if (value != ulong.MaxValue)
				{
					this._recentActionID.Add(value);
				}
			}
		}

		/// <summary>
		/// Returns the profile field's value as text, or an empty string when there is no profile
		/// or the field is absent.
		/// </summary>
		public string _supportMMSVersion
		{
			get
			{
				string result = "";
				if (this._deviceProfile != null)
				{
					DataFieldInfo fieldInfo = this._deviceProfile.GetFieldInfo(458785);
					if (fieldInfo != null)
					{
						result = fieldInfo.value.ToString();
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Builds "&lt;temp folder&gt;\&lt;model&gt;_&lt;connection ID&gt;" and creates the
		/// directory on any read where it is missing. For example, model "A1" with connection ID 3
		/// gives "&lt;temp&gt;\A1_3".
		/// </summary>
		public virtual string PimsTempFileFolder
		{
			get
			{
				string text = string.Format("{0}\\{1}_{2}", PimsEnvironment._defaultTempFolderPath, this._connection.Parent.ModelName, this._connection.DeviceConnectionID);
				if (!Directory.Exists(text))
				{
					Directory.CreateDirectory(text);
				}
				return text;
			}
		}

		public IDeviceHelper DeviceHelper
		{
			get;
			set;
		}

		/// <summary>
		/// The provider is created and initialised with the same connection before any request can
		/// be issued through it.
		/// </summary>
		protected PimsDeviceDataStoreBase(IDeviceConnection connection, string appNameForDataEngine, string appName, tagDATASTORE dataStore, tagDATATYPE itemType)
		{
			this._connection = connection;
			this._appNameForDataEngine = appNameForDataEngine;
			this._appName = appName;
			this._dataStore = dataStore;
			this._itemType = itemType;
			this._deviceDataProvider = DeviceDataProvider.CreateInstance(connection, appNameForDataEngine, appName, dataStore, itemType);
			this._deviceDataProvider.Init(connection);
			if (PimsEnvironment._onDataStoreTableLoaded != null)
			{
				PimsDeviceDataStoreBase<T>._dbgOnTableLoaded = PimsEnvironment._onDataStoreTableLoaded;
			}
		}

		/// <summary>
		/// Dispose nulls the provider, so a call from the finalizer after an explicit Dispose does
		/// nothing.
		/// </summary>
		~PimsDeviceDataStoreBase()
		{
			this.Dispose();
		}

		/// <summary>
		/// The session and item methods below return the provider's action ID. Each routes its
		/// response to OnResponseSaveInternal, so every response counts against _leftCount.
		/// </summary>
		internal ulong StartSession(uint actionID, uint count)
		{
			return this._deviceDataProvider.StartSession(actionID, count, new ActionResultHandler(this.OnResponseSaveInternal));
		}

		internal ulong EndSession(ulong sessionID)
		{
			return this._deviceDataProvider.EndSession(sessionID, new ActionResultHandler(this.OnResponseSaveInternal));
		}

		internal ulong CreateItem(uint id)
		{
			return this._deviceDataProvider.SaveItemInDevice(id, new ActionResultHandler(this.OnResponseSaveInternal));
		}

		internal ulong UpdateItem(uint id)
		{
			return this._deviceDataProvider.UpdateItem(id, new ActionResultHandler(this.OnResponseSaveInternal));
		}

		internal ulong UpdateItemEx(tagDATATYPE type, uint id)
		{
			return this._deviceDataProvider.UpdateItemEx(type, id, new ActionResultHandler(this.OnResponseSaveInternal));
		}

		internal ulong DeleteItem(uint id)
		{
			return this._deviceDataProvider.DeleteItem(id, new ActionResultHandler(this.OnResponseSaveInternal));
		}

		/// <summary>
		/// The caller's handler receives this response directly, so it does not change _leftCount.
		/// </summary>
		internal ulong RequestFinishMMS(ActionResultHandler onResponseFinish)
		{
			return this._deviceDataProvider.FinishMMSData(onResponseFinish);
		}

		/// <summary>
		/// Saves the item as a category, with the caller's handler. OnResponseSaveGroupInternal
		/// gives that path the same end-of-save logic as OnResponseSaveInternal.
		/// </summary>
		internal ulong CreateGroupItem(uint id, ActionResultHandler onResponseSaveGroup)
		{
			return this._deviceDataProvider.SaveItemInDeviceEx(tagDATATYPE.PIMS_DATA_CATEGORY, id, onResponseSaveGroup);
		}

		/// <summary>
		/// Completes only when this is the final response and no items remain. Otherwise it just
		/// reports progress.
		/// </summary>
		internal void OnResponseSaveGroupInternal(bool isEnd)
		{
			this.NotifyProgressToService();
			if (isEnd && this.LeftCount <= 0)
			{
				this._deviceDataProvider.SetSyncStatusEnd();
				this._onResponseSave(isEnd);
			}
		}

		public void SetSyncStatusStart()
		{
			this._deviceDataProvider.SetSyncStatusStart();
		}

		/// <summary>
		/// The counters are reset even when there is no provider. In that case the result is false.
		/// </summary>
		public bool CancelAllRequests()
		{
			this._totalCount = 0;
			this._leftCount = 0;
			return this._deviceDataProvider != null && this._deviceDataProvider.CancelAllActions();
		}

		/// <summary>
		/// A nonzero action ID from the provider means the request was issued.
		/// </summary>
		public bool RequestCount(PimsDeviceDataStoreBase<T>.NotifyCountHandler onResponseCount, PimsDeviceDataStoreBase<T>.NotifyProgressHandler onNotifyProgress)
		{
			this._onResponseCount = onResponseCount;
			this._onNotifyProgress = onNotifyProgress;
			return this._deviceDataProvider.RequestCount(new ActionResultHandler(this.OnResponseCountInternal)) != 0uL;
		}

		/// <summary>
		/// On an error, progress is reported as (1, 1, reason) and the counters are left unchanged.
		/// Example: a count response of 10 with isReadOperationIncluded gives total 20 and left 20,
		/// then the count delegate receives 20.
		/// </summary>
		protected void OnResponseCountInternal(bool isEnd)
		{
			tagACTION_RESPONSE actionResponse = this._deviceDataProvider.LastActionResponse;
			bool isLastActionSuccessed = this._deviceDataProvider.IsLastActionSuccessed;
			SerivceErrorReason serviceErrorCode = PimsDeviceDataStoreBase<T>.GetServiceErrorCode(this._deviceDataProvider.GetLastErrorCode());
			if (serviceErrorCode != SerivceErrorReason.Successed)
			{
				this._onNotifyProgress(1, 1, serviceErrorCode);
				return;
			}
			if (actionResponse.actionFlag == tagACTIONFLAG.PIMS_REQUEST_COUNT)
			{
				this._totalCount = (int)actionResponse.response;
				if (this.isReadOperationIncluded)
				{
					this._totalCount *= 2;
				}
				this._leftCount = this._totalCount;
				this.Log(string.Format("itemCount({0})", this.LeftCount));
				if (this._onResponseCount != null)
				{
					this._onResponseCount(this._totalCount);
				}
			}
		}

		/// <summary>
		/// Zero maps to Successed, each listed code maps to its reason, uint.MaxValue maps to
		/// Unknown, and any other value maps to Device.
		/// </summary>
		public static SerivceErrorReason GetServiceErrorCode(uint errorCode)
		{
			if (errorCode == 0u)
			{
				return SerivceErrorReason.Successed;
			}
			SerivceErrorReason result = SerivceErrorReason.Unknown;
			switch (errorCode)
			{
			case 2147745793u:
			case 2147745795u:
			case 2147757796u:
				result = SerivceErrorReason.LoadingFailed;
				break;
			case 2147745796u:
				result = SerivceErrorReason.NotFound;
				break;
			case 134237929u:
			case 2147745797u:
			case 2147745799u:
			case 2147811326u:
				result = SerivceErrorReason.InvalidContent;
				break;
			case 2147745798u:
				result = SerivceErrorReason.MemoryFull;
				break;
			case 2147745800u:
				result = SerivceErrorReason.CallingWhileProcess;
				break;
			case 2147745807u:
				result = SerivceErrorReason.InvalidAccount;
				break;
			case 2147745898u:
				result = SerivceErrorReason.Fatal_DBFileIsExist;
				break;
			case 2147745899u:
			case 2147745901u:
				result = SerivceErrorReason.Disconnected;
				break;
			case 2147795792u:
			case 2147942522u:
				result = SerivceErrorReason.WMSavingError;
				break;
			case 2147943860u:
				result = SerivceErrorReason.Timeout;
				break;
			case uint.MaxValue:
				result = SerivceErrorReason.Unknown;
				break;
			default:
				result = SerivceErrorReason.Device;
				break;
			}
			return result;
		}

		/// <summary>
		/// A null onResponseCount keeps any handler registered earlier. The result is false when
		/// there is no provider or the load returns action ID 0.
		/// </summary>
		public virtual bool RequestLoadToDENG(ActionResultHandler onResponseLoad, PimsDeviceDataStoreBase<T>.NotifyCountHandler onResponseCount, PimsDeviceDataStoreBase<T>.NotifyProgressHandler onNotifyProgress)
		{
			this._onResponseLoad = onResponseLoad;
			this._onNotifyProgress = onNotifyProgress;
			if (onResponseCount != null)
			{
				this._onResponseCount = onResponseCount;
			}
			if (this._deviceDataProvider != null)
			{
				this.SetSyncStatusStart();
				return this._deviceDataProvider.LoadData(new ActionResultHandler(this.OnResponseLoadInternal)) != 0uL;
			}
			return false;
		}

		/// <summary>
		/// A count response also passes through NotifyProgressToService. If it reports 5 items,
		/// _leftCount becomes 5 and is then decremented to 4.
		/// </summary>
		protected virtual void OnResponseLoadInternal(bool isEnd)
		{
			if (this._deviceDataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.PIMS_REQUEST_COUNT && !this.IsRequestCountRequired)
			{
				this.OnResponseCountInternal(isEnd);
			}
			// Every load response, including the count one, reports progress. The load delegate
			// runs only on the final response.
			this.NotifyProgressToService();
			if (isEnd)
			{
				this._onResponseLoad(isEnd);
			}
		}

		/// <summary>
		/// The decrement comes first, so the reported remaining count already excludes this
		/// response. There is no lower bound, so extra responses push it below zero.
		/// </summary>
		protected void NotifyProgressToService()
		{
			this._leftCount--;
			this.Log(string.Format("[{0}/{1}], {2}_{3}", new object[]
			{
				this.LeftCount,
				this.TotalCount,
				this._deviceDataProvider.TypeInfo,
				this._deviceDataProvider.LastActionResponse.actionFlag.ToString()
			}));
			this._onNotifyProgress(this.TotalCount, this.LeftCount, PimsDeviceDataStoreBase<T>.GetServiceErrorCode(this._deviceDataProvider.GetLastErrorCode()));
		}

		/// <summary>
		/// This class never assigns _onResponseSave, so it must be set before the final response
		/// arrives with LeftCount at or below zero.
		/// </summary>
		protected virtual void OnResponseSaveInternal(bool isEnd)
		{
			this.NotifyProgressToService();
			this.Log("OnResponseSaveInternal- isEnd: " + isEnd + ", LeftCount: " + this.LeftCount);
			if (isEnd && this.LeftCount <= 0)
			{
				this._deviceDataProvider.SetSyncStatusEnd();
				this._onResponseSave(isEnd);
			}
		}

		protected virtual void OnResponseSessionTask(bool isEnd)
		{
		}

		protected virtual void OnResponseSaveInternalForMTP(bool isEnd)
		{
		}

		/// <summary>
		/// Treats the transfer callback as a final save response, then clears the MTP-end flag.
		/// </summary>
		protected virtual void OnResponseSaveFileTransfer(bool isEnd)
		{
			this.OnResponseSaveInternal(true);
			this._iscalledEndMTPTransfer = false;
		}

		protected virtual bool OnMTPFileDeleteCallback(CallbackInfo info)
		{
			return true;
		}

		protected virtual bool MTPTransferCallback(CallbackInfo info)
		{
			return true;
		}

		/// <summary>
		/// Only browsable connections are considered, and null is returned if there are none. For
		/// internal storage, the first internal MTP or SD-card volume wins. For external storage,
		/// the first ready external volume wins; otherwise the last browsable connection seen is
		/// returned.
		/// </summary>
		protected virtual IDeviceConnection GetDeviceConnection(IDeviceConnection tempConnection, bool isExternal = false)
		{
			IDeviceConnection result = null;
			foreach (IDeviceConnection deviceConnection in tempConnection.Parent.DeviceConnectionList)
			{
				if (deviceConnection.CanBeBrowsed)
				{
					if (!isExternal)
					{
						if (deviceConnection.VolumeInfo == VolumeInfo.INTERNAL_MEMORY_VOLUME && deviceConnection.ConnectionMode == ConnectionMode.MTP)
						{
							result = deviceConnection;
						}
						else
						{
							if (deviceConnection.VolumeInfo != VolumeInfo.SDCARD_VOLUME)
							{
								continue;
							}
							result = deviceConnection;
						}
						break;
					}
					if (!isExternal)
					{
						continue;
					}
					if (deviceConnection.VolumeInfo == VolumeInfo.EXTERNAL_STORATE_VOLUME && this.DeviceHelper.IsDriveReady(deviceConnection))
					{
						result = deviceConnection;
						break;
					}
					result = deviceConnection;
				}
			}
			return result;
		}

		internal virtual bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev)
		{
			return true;
		}

		/// <summary>
		/// The change-log and MTP data builders return null unless a subclass overrides them.
		/// </summary>
		internal virtual object MakeChangeLog(T oldData, T newData)
		{
			return null;
		}

		internal virtual object MakeImportMTPData(T oldData, T newData)
		{
			return null;
		}

		internal virtual object MakeMTPData(T oldData, ref int totalcount)
		{
			return null;
		}

		/// <summary>
		/// Subclasses fill data from the local database and may report through the worker. The
		/// return value signals success.
		/// </summary>
		public abstract bool LoadDataFromDB(ref T data, BackgroundWorker worker, DoWorkEventArgs ev);

		public abstract bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev);

		/// <summary>
		/// Subclasses must store onResponseSave for OnResponseSaveInternal to call when the save
		/// completes.
		/// </summary>
		public abstract bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave);

		/// <summary>
		/// The MTP save paths report false, meaning not handled, unless overridden.
		/// </summary>
		public virtual bool SaveDataByMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave, PimsDeviceDataStoreBase<T>.NotifyProgressHandler onNotifyProgress)
		{
			return false;
		}

		public virtual bool SaveDataByImportMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave, PimsDeviceDataStoreBase<T>.NotifyProgressHandler onNotifyProgress)
		{
			return false;
		}

		/// <summary>
		/// Saves the change log in one step: into the store's database, then to the data engine.
		/// </summary>
		public virtual bool Save(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
		{
			return SaveDataToDB(changeLog, worker, ev) && RequestSaveToDENG(changeLog, worker, ev, onResponseSave);
		}

		/// <summary>Logs the name of the method that calls it.</summary>
		protected void Log()
		{
			Log(new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().Name);
		}

		protected void Log(string msg)
		{
			KiesLogger.Log(msg, LOG_LEVEL.DEBUG);
		}

		/// <summary>
		/// After this call the provider is null, so the provider-forwarding methods below cannot be
		/// used on a disposed instance.
		/// </summary>
		public void Dispose()
		{
			if (this._deviceDataProvider != null)
			{
				this._deviceDataProvider.Dispose();
				this._deviceDataProvider = null;
			}
		}

		/// <summary>
		/// Maps the ID through the provider for the named table.
		/// </summary>
		public uint GetSuidToLuid(uint suid, string tableName)
		{
			return this._deviceDataProvider.GetSuidtoLuid(suid, tableName);
		}

		public bool GetsupportMemdb(string tableName)
		{
			return this._deviceDataProvider.GetSupportMemdb(tableName);
		}

		/// <summary>
		/// Reads the table through the provider and passes the result, with the state tag, to the
		/// shared table-loaded handler when one is set.
		/// </summary>
		public List<IDataItem> GetFieldValuePairListFromTable(string dbName, string tableName, Debug_TableState state = Debug_TableState.None)
		{
			List<IDataItem> list = this._deviceDataProvider.GetDataStream(dbName, tableName);
			if (PimsDeviceDataStoreBase<T>._dbgOnTableLoaded != null)
			{
				PimsDeviceDataStoreBase<T>._dbgOnTableLoaded(tableName, list, state);
			}
			return list;
		}

		/// <summary>
		/// Group lookup and database update return null unless a subclass overrides them.
		/// </summary>
		internal virtual object GetGroupItemFromDB()
		{
			return null;
		}

		internal virtual object UpdateDataToDB(object updateList)
		{
			return null;
		}

		internal virtual void TestLoadDataFromDB()
		{
		}
	}
}
