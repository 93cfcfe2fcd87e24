/*
 * Runs a multi-target sync session through COM sync objects and keeps the sync manager's target
 * list in step with the device database. StartSync or StartSync2 first removes phone targets
 * without a readable model name, then builds one report per enabled target. SyncNextTarget then
 * opens an engine for each target in turn, while SyncNext pulls changes and tallies them into the
 * current report. After the last target, checkEnd may restart the pass; otherwise EndProgress
 * closes both COM objects and raises EndSync. The public pass-through methods share the same sync
 * manager and stop working once EndSyncAction has run.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

using CalleVex.Common.Interfaces.DeviceDataService;
using SyncServiceLib;
using DeviceDataServiceLib;
using DeviceServiceModelDBLib;
using DeviceManagerLib;

using Microsoft.Win32;

namespace CalleVex.Services.DeviceDataServiceImpl
{
	public class SyncHandler : System.IDisposable
	{
		/// <summary>
		/// Items still to process for the current target, as last reported by the engine;
		/// SetProgressLeftCount compares each new report against it.
		/// </summary>
		uint _leftCount = 0;
		/// <summary>
		/// Steps counted for the current target; SyncNextTarget resets it to 0 and EndProgress adds
		/// the remaining count to it for the final report.
		/// </summary>
		uint _elapsed = 0;
		SYNC_PROGRESS_STATE _state;

		// private data member
		SYNC_DATASTORE _syncDataStoreType;
		/// <summary>
		/// Tally of add, delete and update changes that SyncNext sees while the engine is not
		/// sending.
		/// </summary>
		SYNC_REPORT mySelf;

		/// <summary>
		/// One-based position in _results of the target being synced; 0 means none has started, and
		/// EndProgress sets it past the end.
		/// </summary>
		uint _syncedTargetCount = 0;

		NPSSyncEngine _syncEngine;
		uint _hwndHandle = 0;
		/// <summary>
		/// Value returned by the engine's StartSync or StartSync2 for the current target.
		/// </summary>
		int _bIsSlow = 0;
		bool _isDeleteWarning = false;
		uint _targetID = 0;
		NPSSyncManager _syncManager = null;
		string _filter = null;
		/// <summary>
		/// Counts the checkEnd calls that found pending changes; once it passes 2 the session ends
		/// regardless. StartSync does not reset it.
		/// </summary>
		int recurrenceCount;

		private static ActionResultHandler m_ResultOfSyncDevice;
		private static SyncProgressHandler m_ProgressOfSyncDevice;
		private static ActionResultHandler m_ResultOfSyncPC;
		private static SyncProgressHandler m_ProgressOfSyncPC;
		public event System.EventHandler EndSync;

		/// <summary>
		/// One report per enabled target, in the sync manager's index order; the current entry is
		/// at _syncedTargetCount - 1.
		/// </summary>
		private List<SYNC_REPORT> _results = new List<SYNC_REPORT>();
		private string m_curTarget = "";
		private string _dbPath = "";

		/// <summary>
		/// Both start as no-op delegates; StartSync and StartSync2 replace the progress one with
		/// the caller's handler.
		/// </summary>
		private ActionResultHandler _ResultOfSync = new ActionResultHandler(delegate(bool arg) { return; });
		private SyncProgressHandler _ProgressOfSync = new SyncProgressHandler(delegate(List<SYNC_REPORT> arg) { return; });

		public SyncHandler()
		{
			recurrenceCount = 0;
			// Uses a fixed database file under the current user's roaming application data folder;
			// SyncNextTarget hands this path to every new engine.
			_dbPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor\Kies\Guest.dat";
			_syncManager = new NPSSyncManagerClass();
		}
		public SyncHandler(string dbPath)
		{
			recurrenceCount = 0;
			_dbPath = dbPath;
			_syncManager = new NPSSyncManagerClass();
		}

		/// <summary>
		/// Only drops the reference; the COM object itself is released in Dispose.
		/// </summary>
		~SyncHandler()
		{
			_syncManager = null;
		}

		/// <summary>
		/// The order matters: the report list is built from the pruned target list before the first
		/// engine starts. _filter is left as is, so a value set by an earlier StartSync2 still
		/// applies. On any failure both databases are closed, the COM objects released and the
		/// exception rethrown.
		/// </summary>
		public void StartSync(UInt32 targetID, SYNC_DATASTORE dataStore, SyncProgressHandler resultOfSync, UInt32 hwndHandle)
		{
			_hwndHandle = hwndHandle;
			_ProgressOfSync = resultOfSync;
			_syncDataStoreType = dataStore;
			_targetID = targetID;
			_syncedTargetCount = 0;
			try
			{
				FixSyncTarget();
				InitTargetList();
				SyncNextTarget(UIntPtr.Zero, UIntPtr.Zero);
			}
			catch (Exception e)
			{
				CloseDB();
				CloseSyncEngineDB();

				Dispose();
				throw e;
			}
		}

		/// <summary>
		/// Same flow as StartSync, but stores a filter that SyncNextTarget passes to the engine's
		/// StartSync2 whenever it is non-empty.
		/// </summary>
		public void StartSync2(UInt32 targetID, SYNC_DATASTORE dataStore, SyncProgressHandler resultOfSync, UInt32 hwndHandle, string filter)
		{
			_hwndHandle = hwndHandle;
			_ProgressOfSync = resultOfSync;
			_syncDataStoreType = dataStore;
			_targetID = targetID;
			_syncedTargetCount = 0;
			_filter = filter;
			try
			{
				FixSyncTarget();
				InitTargetList();
				SyncNextTarget(UIntPtr.Zero, UIntPtr.Zero);
			}
			catch (Exception e)
			{
				CloseDB();
				CloseSyncEngineDB();

				Dispose();
				throw e;
			}
		}

		/// <summary>
		/// Appends a report for each target whose setting is SYNC_SETTING_YES; other targets get no
		/// report and are left out of the whole session. _results is not cleared here, so each call
		/// appends to what is already there.
		/// </summary>
		private void InitTargetList()
		{
            DeviceManager dm = new DeviceManagerClass();
			uint cTarget = _syncManager.GetTargetCount();
			for (uint iTarget = 0; iTarget < cTarget; iTarget++)
			{
				uint targetID = _syncManager.FindTargetbyIndex(iTarget);

				SYNC_TARGET_TYPE TType;
				SYNC_SETTING TSetting;
				SYNC_RESOLVE_TYPE TResolve;
				uint TDeviceID;

				_syncManager.GetTarget(targetID, out TType, out TSetting, out TResolve, out TDeviceID);

				if (TSetting == SYNC_SETTING.SYNC_SETTING_YES)
				{
                    if (TType == SYNC_TARGET_TYPE.SYNC_TARGET_PHONE)
                    {
						// The display name comes from the Name property, falling back to Model
						// Name when Name is empty or its read throws; a throw from the fallback
						// read propagates.
						string modelName = "";
						try
						{
							modelName = dm.getDeviceDBProperty(TDeviceID, "Name");
						}
						catch (Exception e)
						{
							Trace.WriteLine(e.Message);
						}

						if (modelName.Length == 0)
						{
							modelName = dm.getDeviceDBProperty(TDeviceID, "Model Name");
						}

                        _results.Add(new SYNC_REPORT(modelName, TDeviceID, targetID, SYNC_TARGET_TYPE.SYNC_TARGET_PHONE));
                    }
                    else
                    {
                        // PC targets need no device connection check, so their report is marked
                        // connected at once.
                        _results.Add(new SYNC_REPORT("Outlook", 0, targetID, SYNC_TARGET_TYPE.SYNC_TARGET_PC));
                        SYNC_REPORT result = _results[_results.Count - 1];
                        result.connected = 1;
                        _results[_results.Count - 1] = result;
                    }
				}
			}
		}

		/// <summary>
		/// Example: with _leftCount 5, a report of 3 adds one to _elapsed, stores 3 and sends
		/// progress. A report of 7 stores 7 without counting a step. A report of 5 with a real
		/// change counts a step only, and 5 with no change sends nothing.
		/// </summary>
		private void SetProgressLeftCount(bool synced, uint leftCount)
		{
			if (leftCount > _leftCount)
			{
				_leftCount = leftCount;
				SetProgress();
				return;
			}
			else if (_leftCount > leftCount)
			{
				_elapsed++;
				_leftCount = leftCount;
				SetProgress();
				return;
			}
			else if (synced)
			{
				_elapsed++;
				SetProgress();
			}
		}

		private void SetProgress()
		{
			// Hands the whole report list to the caller's handler, so each call reports every
			// target.
			_ProgressOfSync(_results);
		}

		/// <summary>
		/// Any exception, including one thrown by EndSync itself, is shown in a message box instead
		/// of propagating.
		/// </summary>
		private void EndProgress()
		{
			try
			{
				EndSyncAction();
				EndSync(this, new System.EventArgs());
				// Count + 1 puts the index past every report, marking the session as finished.
				_syncedTargetCount = (uint)(_results.Count + 1);
				_elapsed += _leftCount;
				_leftCount = 0;
				SetProgress();
			}
			catch (Exception err)
			{
				System.Windows.MessageBox.Show(err.Message);
			}
		}

		/// <summary>
		/// Each target with connected &gt;= 0 is asked for its pending changelog count, and each
		/// check overwrites retVal, so the result follows the last checked target. Example: with
		/// pending changes, recurrenceCount goes 0→1 and returns false (restart), then 2 and false,
		/// then 3, which is above 2, so true ends the session.
		/// </summary>
		private bool checkEnd(NPSSyncManager pManager)
		{
			bool retVal = true;
			uint cCount = 0;
			for (int i = 0; i < _results.Count; i++)
			{
				if (_results[i].connected >= 0)
				{
					cCount = pManager.GetChangelogCount(_results[i].targetID);
					if (cCount > 0)
					{
						retVal = false;
					}
					else
					{
						retVal = true;
					}
				}
			}
			if (retVal == false)
			{
				recurrenceCount++;

				if (recurrenceCount > 2)
				{
					retVal = true;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Pulls one change from the engine and books it, then moves on to the next target,
		/// recurses for the next change, or stops while the engine is blocked. Returns false when
		/// there is no engine or anything throws; the exception is only traced.
		/// </summary>
		public bool SyncNext(UIntPtr wParam, UIntPtr lParam)
		{
			SYNC_RESULT result = new SYNC_RESULT();
			result.isSending = 0;
			result.luid = 0;
			result.cltype = SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_NONE;
			try
			{
				if (_syncEngine == null)
				{
					return false;
				}

				result = _syncEngine.SyncNext();

				// A delete conflict is resolved at once with the latest-wins rule and then counted
				// as no change.
				if (result.cltype == SYNC_CHANGELOG_TYPE.CLTYPE_CONFLICTDELETE)
				{
					result.cltype = SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_NONE;
					_syncEngine.resolve(result.luid, SYNC_RESOLVE_TYPE.SYNC_RESOLVE_COLLISION_LATEST);
				}

				// Outgoing changes are tallied on the current target's report; the
				// _syncedTargetCount > 0 check keeps the index _syncedTargetCount - 1 from going
				// below zero.
				if (result.isSending == 1)
				{
					if (_state != SYNC_PROGRESS_STATE.SYNC_PROGRESS_SENDING_DATA)
					{
						_state = SYNC_PROGRESS_STATE.SYNC_PROGRESS_SENDING_DATA;
					}

					if (_syncedTargetCount > 0)
					{
						switch (result.cltype)
						{
							case SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_NONE:
							case SYNC_CHANGELOG_TYPE.CLTYPE_CONFLICTDELETE:
								break;

							case SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_ADD:
								{
									SYNC_REPORT TmpResult = _results[(int)_syncedTargetCount - 1];
									TmpResult.add++;
									_results[(int)_syncedTargetCount - 1] = TmpResult;
								}
								break;

							case SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_DELETE:
								{
									SYNC_REPORT TmpResult = _results[(int)_syncedTargetCount - 1];
									TmpResult.remove++;
									_results[(int)_syncedTargetCount - 1] = TmpResult;
								}
								break;

							case SYNC_CHANGELOG_TYPE.CLTYPE_UPDATE:
								{
									SYNC_REPORT TmpResult = _results[(int)_syncedTargetCount - 1];
									TmpResult.update++;
									_results[(int)_syncedTargetCount - 1] = TmpResult;
								}
								break;
						}
					}
				}
				else
				{
					// Incoming changes go to mySelf, and the state switches to receiving only once
					// the engine reports items left.
					if (_state != SYNC_PROGRESS_STATE.SYNC_PROGRESS_RECEIVING_DATA)
					{
						if (result.leftCount > 0)
						{
							_state = SYNC_PROGRESS_STATE.SYNC_PROGRESS_RECEIVING_DATA;
						}
					}
					switch (result.cltype)
					{
						case SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_ADD:
							mySelf.add++;
							break;

						case SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_DELETE:
							mySelf.remove++;
							break;

						case SYNC_CHANGELOG_TYPE.CLTYPE_UPDATE:
							mySelf.update++;
							break;

						case SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_NONE:
						case SYNC_CHANGELOG_TYPE.CLTYPE_CONFLICTDELETE:
							break;
					}
				}

				// Not blocked and nothing left means the target is done, so progress is settled
				// and the next target, or the end check, begins from here.
				if ((result.isBlocked == 0) && (result.leftCount == 0))
				{
					SetProgressLeftCount((result.cltype != SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_NONE), (uint)result.leftCount);
					SyncNextTarget((UIntPtr)(uint)_syncDataStoreType, UIntPtr.Zero);
				}
				else if ((result.isBlocked == 0))
				{
					// Not blocked with items left: the call recurses for the next change, so one
					// call can drain a whole target; a false from the inner call is passed up.
					SetProgressLeftCount(result.cltype != SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_NONE, (uint)result.leftCount);
					if (!SyncNext((UIntPtr)_elapsed, (UIntPtr)result.luid))
					{
						return false;
					}
				}
				else
				{
					// Blocked: progress is updated and true returned; nothing further happens
					// until SyncNext is called again.
					SetProgressLeftCount(result.cltype != SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_NONE, (uint)result.leftCount);
				}
				return true;
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
				return false;
			}
		}

		/// <summary>
		/// Phone targets are polled through the device manager. If the device is not in
		/// CONNECTED_WITH_DL and the report's connected flag is still 0, the method returns without
		/// starting an engine. A report whose flag is already nonzero keeps polling until that
		/// state is reached.
		/// </summary>
		private void SyncNextTarget(UIntPtr wParam, UIntPtr lParam)
		{
			_state = SYNC_PROGRESS_STATE.SYNC_PROGRESS_READY;
			try
			{
				// Once the last target has run, checkEnd decides whether the session ends. If it
				// returns false, the session starts again at the first target.
				if (_syncedTargetCount >= (_results.Count))
				{
					bool bEnd = false;

					bEnd = checkEnd(_syncManager);
					if (bEnd == true)
					{
						_state = SYNC_PROGRESS_STATE.SYNC_PROGRESS_ENDED;
						EndProgress();
						return;
					}
					_syncedTargetCount = 0;
				}

				_syncedTargetCount++;

				_elapsed = 0;
				// Starting at 1 means a first engine report of 0 counts as one elapsed step.
				_leftCount = 1;

				_state = SYNC_PROGRESS_STATE.SYNC_PROGRESS_START;

				m_curTarget = _results[(int)_syncedTargetCount - 1].name;

				uint deviceID = _results[(int)_syncedTargetCount - 1].deviceID;

                DeviceManager dm = new DeviceManagerClass();


				if (_results[(int)_syncedTargetCount - 1].targetType == SYNC_TARGET_TYPE.SYNC_TARGET_PHONE)
				{
					DEVICESTATE state;
					while (true)
					{
						try
						{
							state = dm.GetDeviceState(deviceID);
							if (state == DEVICESTATE.CONNECTED_WITH_DL)
							{
								SYNC_REPORT result = _results[(int)_syncedTargetCount - 1];
								result.connected = 1;
								_results[(int)_syncedTargetCount - 1] = result;
								break;
							}
						}
						catch (Exception err)
						{
							// Failures of the state query are shown but don't end the loop; the
							// connected flag below decides.
							System.Windows.MessageBox.Show(err.StackTrace);
						}

						if (_results[(int)_syncedTargetCount - 1].connected == 0)
						{
							return;
						}
					}
				}

				uint TargetID = _results[(int)_syncedTargetCount - 1].targetID;
				dm = null;
				// Each target gets a new engine. Its callback window is registered with message
				// UM_USER + 1, and the database at _dbPath is opened with an empty password for
				// the chosen data store before syncing starts.
				_syncEngine = new NPSSyncEngineClass();
				_syncEngine.RegisterCallbackWindow(TargetID, _hwndHandle, WIN32Message.UM_USER + 1, 0, 0);
				_syncEngine.PrepareSync(_dbPath, "", 1, _syncDataStoreType);
				if (_filter == null || _filter.Length <= 0)
				{
					_bIsSlow = _syncEngine.StartSync(TargetID);
				}
				else
				{
					_bIsSlow = _syncEngine.StartSync2(TargetID, _filter);
				}


				_state = SYNC_PROGRESS_STATE.SYNC_PROGRESS_RUNNING;

				// From StartSync, this throw leads to cleanup and a rethrow; when SyncNext calls
				// this method, the throw lands in SyncNext's catch and becomes a false result.
				if (!SyncNext(wParam, lParam))
				{
					throw new Exception("Sync가 실패 하였습니다.");
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Removes each phone target whose Model Name is empty or can't be read, using a device
		/// manager created for this process. After a removal the index is reset so the scan
		/// continues over the shrunk list.
		/// </summary>
		private bool FixSyncTarget()
		{
			DeviceManager dm = new DeviceManagerClass();
			DeviceManagerFactory factory = new DeviceManagerFactoryClass();
			int processID = Process.GetCurrentProcess().Id;

            dm = factory.CreateDeviceManager((uint)processID);

            uint i;
            for (i = 0; i < _syncManager.GetTargetCount(); i++)
			{
				uint targetid = _syncManager.FindTargetbyIndex(i);
				SYNC_TARGET_TYPE TType;
				SYNC_SETTING TSetting;
				SYNC_RESOLVE_TYPE TResolve;
				uint TDeviceID;

				_syncManager.GetTarget(targetid, out TType, out TSetting, out TResolve, out TDeviceID);
				if (TType == SYNC_TARGET_TYPE.SYNC_TARGET_PHONE)
				{
					string modelName = "";

					try
					{
						modelName = dm.getDeviceDBProperty(TDeviceID, "Model Name");
					}
					catch (Exception)
					{

					}

					if (modelName.Length == 0)
					{
						_syncManager.RemoveTarget(targetid);
						i = 0;
					}
				}
			}

			dm = null;

			return true;
		}

		/// <summary>
		/// Adds a PC target and a phone target for each qualifying device, unless they already
		/// exist. A target counts as present when it can be found and its changelog count read; if
		/// either call throws, a new target is added. Returns true when it completes.
		/// </summary>
		public bool CheckSyncTarget(SYNC_DATASTORE dsID)
		{
            DeviceManager dm = new DeviceManagerClass();
            DeviceManagerFactory factory = new DeviceManagerFactoryClass();
			int processID = Process.GetCurrentProcess().Id;

            dm = factory.CreateDeviceManager((uint)processID);

			ModelDB mdb = new ModelDBClass();
			uint TargetPC = 0;

			try
			{
				TargetPC = _syncManager.FindTargetbyType(SYNC_TARGET_TYPE.SYNC_TARGET_PC, 0);
				try
				{
					_syncManager.GetChangelogCount(TargetPC);
				}
				catch (Exception e)
				{
					Trace.WriteLine(e.Message);
					TargetPC = _syncManager.AddTarget(SYNC_TARGET_TYPE.SYNC_TARGET_PC, 0);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
				TargetPC = _syncManager.AddTarget(SYNC_TARGET_TYPE.SYNC_TARGET_PC, 0);
			}

			Array devices = dm.GetDeviceDBList();

			for (int i = 0; i < devices.Length; i++)
			{
				uint deviceID = (uint)(devices.GetValue(i));
				string modelName = "";
				string TYPE = "";
				string TEMPORARY_IMEI_FLAG = "";
				string DCAProgID = "";
				string AUI_IMEI = "";

				// A throw part-way leaves the later properties empty; an empty DCAProgID then
				// skips the device.
				try
				{
					modelName = dm.getDeviceDBProperty(deviceID, "Model Name");
					AUI_IMEI = dm.getDeviceDBProperty(deviceID, "IMEI");
					TYPE = dm.getDeviceDBProperty(deviceID, "TYPE");
					model m = mdb.getModel(modelName);
					DCAProgID = m.getProperty("DCAProgID");
					TEMPORARY_IMEI_FLAG = dm.getDeviceDBProperty(deviceID, "TEMPORARY_IMEI");
				}
				catch (Exception e)
				{
					Trace.WriteLine(e.Message);
				}

				if (DCAProgID == null || DCAProgID.Length == 0)
				{
					continue;
				}

				// With a TEMPORARY_IMEI flag, the device is skipped when the flag is TRUE and the
				// IMEI is not ERROR. Without the flag, only devices whose TYPE is PHONE in any
				// case are kept. Example: flag TRUE and IMEI ERROR is kept.
				if (TEMPORARY_IMEI_FLAG.Length != 0)
				{
					if ((TEMPORARY_IMEI_FLAG == "TRUE") && (AUI_IMEI != "ERROR"))
					{
						continue;
					}
				}
				else
				{
					if (TYPE.ToUpper() != "PHONE")
					{
						continue;
					}
				}

				try
				{
					try
					{
						uint TargetID = _syncManager.FindTargetbyType(SYNC_TARGET_TYPE.SYNC_TARGET_PHONE, deviceID);
						_syncManager.GetChangelogCount(TargetID);
					}
					catch (Exception e)
					{
						Trace.WriteLine(e.Message);
						_syncManager.AddTarget(SYNC_TARGET_TYPE.SYNC_TARGET_PHONE, deviceID);
					}
				}
				catch (Exception e)
				{
					Trace.WriteLine(e.Message);
					_syncManager.AddTarget(SYNC_TARGET_TYPE.SYNC_TARGET_PHONE, deviceID);
				}
			}

			dm = null;

			return true;
		}

		/// <summary>
		/// Both references are dropped, and only the constructors create a manager, so afterwards
		/// the pass-through methods below have nothing to call.
		/// </summary>
		public void EndSyncAction()
		{
			if (_syncEngine != null)
			{
				_syncEngine.EndSync();
				_syncEngine.CloseDB();
				_syncEngine = null;
			}

			if (_syncManager != null)
			{
				_syncManager.CloseDB();
				_syncManager = null;
			}
		}

		/// <summary>
		/// Closes the manager's database but keeps the reference, unlike EndSyncAction.
		/// </summary>
		public void CloseDB()
		{
			if (_syncManager != null)
			{
				_syncManager.CloseDB();
			}
		}

		public void CloseSyncEngineDB()
		{
			if (_syncEngine != null)
			{
				_syncEngine.CloseDB();
			}
		}

		/// <summary>
		/// This method and those below pass straight through to the shared sync manager and rethrow
		/// whatever it throws.
		/// </summary>
		public void AddChangelog(SYNC_TABLES table, uint luid, SYNC_CHANGELOG_TYPE type, uint parent)
		{
			try
			{
				_syncManager.AddChangelog(table, luid, type, parent);
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		public uint AddTarget(SYNC_TARGET_TYPE targetType, uint deviceID)
		{
			try
			{
				return _syncManager.AddTarget(targetType, deviceID);
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		public uint FindTargetbyIndex(uint index)
		{
			try
			{
				return _syncManager.FindTargetbyIndex(index);
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		public uint FindTargetbyType(SYNC_TARGET_TYPE targetType, uint deviceID)
		{
			try
			{
				return _syncManager.FindTargetbyType(targetType, deviceID);
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		public uint GetChangelog(SYNC_TABLES table, uint luid, out SYNC_CHANGELOG_TYPE cltype)
		{
			try
			{
				SYNC_CHANGELOG_TYPE type = SYNC_CHANGELOG_TYPE.SYNC_CHANGELOG_NONE;
				uint count = _syncManager.GetChangelog(table, luid, out type);
				cltype = type;
				return count;
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		public uint GetChangelogCount(uint target)
		{
			try
			{
				return _syncManager.GetChangelogCount(target);
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		public void GetTarget(uint targetID, out SYNC_TARGET_TYPE targetType, out SYNC_SETTING setting, out SYNC_RESOLVE_TYPE resolve, out uint deviceID)
		{
			SYNC_TARGET_TYPE type = SYNC_TARGET_TYPE.SYNC_TARGET_PC;
			SYNC_SETTING tSetting = SYNC_SETTING.SYNC_SETTING_NO;
			SYNC_RESOLVE_TYPE tResolve = SYNC_RESOLVE_TYPE.SYNC_RESOLVE_COLLISION_LATEST;

			try
			{
				_syncManager.GetTarget(targetID, out type, out tSetting, out tResolve, out deviceID);
			}
			catch (Exception err)
			{
				throw err;
			}
			targetType = type;
			setting = tSetting;
			resolve = tResolve;
		}

		public uint GetTargetCount()
		{
			try
			{
				return _syncManager.GetTargetCount();
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		public string GetTargetProperty(uint targetID, string propName)
		{
			try
			{
				return _syncManager.GetTargetProperty(targetID, propName);
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		public void PrepareSync(string dbpath, string password, int bEncrypted, SYNC_DATASTORE datastore)
		{
			try
			{
				// The stored path is the one SyncNextTarget later passes to each new engine.
				_dbPath = dbpath;
				_syncManager.PrepareSync(dbpath, password, bEncrypted, datastore);
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		public void RemoveTarget(uint targetID)
		{
			try
			{
				_syncManager.RemoveTarget(targetID);
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		public void SetTarget(uint targetID, SYNC_SETTING setting, SYNC_RESOLVE_TYPE resolve)
		{
			try
			{
				_syncManager.SetTarget(targetID, setting, resolve);
			}
			catch (Exception err)
			{
				throw err;
			}
		}

		public void SetTargetProperty(uint targetID, string propName, string propValue)
		{
			try
			{
				_syncManager.SetTargetProperty(targetID, propName, propValue);
			}
			catch (Exception err)
			{
				throw err;
			}
		}
		#region IDisposable Members

		/// <summary>
		/// Releases the COM references for whichever of the engine and manager are still held;
		/// closing the databases is left to EndSyncAction or the CloseDB methods.
		/// </summary>
		public void Dispose()
		{
			if (_syncEngine != null)
			{
				Marshal.ReleaseComObject(_syncEngine);
			}

			if (_syncManager != null)
			{
				Marshal.ReleaseComObject(_syncManager);
			}
		}

		#endregion
	}
}
