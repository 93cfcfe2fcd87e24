/*
 * Drives the MMS data store through a CoreDataEngine for one device connection. Init gets or
 * creates the engine under a key built from the connection and subscribes to its loading callback.
 * Each request method (count, load, delete, save, update, send, read) adds one to ActionCount,
 * stores the caller's result handler, records its kind in _currentActionFlag and hands an action
 * to the engine. _dataService_LoadingCallBack counts down only messages of the last recorded kind.
 * When none remain, it reloads ItemList from the local database file and reports success. Every
 * message also updates LastActionResponse.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using SyncServiceLib;
using DeviceDataServiceLib;
using System.Diagnostics;
using System.Windows;

namespace CalleVex.Services.DeviceDataServiceImpl
{
	/// <summary>
	/// Implementation of IMMS interface for managnig devices.
	/// </summary>
	public class MMS : IMMS, IDataContainer, IDisposable
	{
		#region Private fields

		/// <summary>
		/// Null until Init succeeds, and List replaces it with a new list each time it runs.
		/// </summary>
		private List<IDataItem> _dataItems = null;

		/// <summary>
		/// Kind of the most recent request, and the callback counts down only messages whose kind
		/// equals it. Sending a request of another kind therefore changes which messages are
		/// counted.
		/// </summary>
		private tagACTIONFLAG _currentActionFlag;

		/// <summary>
		/// Set from every engine message before any check, so it also reflects messages that are
		/// not counted down or that end in an exception later.
		/// </summary>
		private tagACTION_RESPONSE _lastActionResponse = 0;
		public tagACTION_RESPONSE LastActionResponse
		{
			get
			{
				return _lastActionResponse;
			}
		}

		/// <summary>
		/// A single slot overwritten by each request, so only the latest caller learns the outcome.
		/// </summary>
		private ActionResultHandler ResultOfSync = null;
		private CoreDataEngine _dataService = null;
		private IDeviceConnection _connection = null;
		private string _key = "";
		#endregion

		private void Log(string strMsg)
		{
			// Prefixes every message with "[MMS]" and passes it to OBRARENLogger with a second
			// argument of 3.
			CalleVex.Common.Util.OBRARENLogger.Log("[MMS] " + strMsg, 3);
		}


		#region Constructor, Desconstructor
		/// <summary>
		/// Regarding to set the connection informations.
		/// </summary>
		/// <param name="connection">connection info</param>
		public MMS(IDeviceConnection connection)
		{
			// The connection argument is not kept here; Init stores it.
			ActionCount = 0;
			_dataService = null;
			_currentActionFlag = 0;
		}
		#endregion

		#region Override functions

		/// <summary>
		/// Initializes the MMS data engine for the connection.
		/// </summary>
		/// <param name="connection">connection info</param>
		/// <returns>If succeeded, TRUE is returned. Otherwise, FALSE is returned.</returns>
		public bool Init(IDeviceConnection connection)
		{
			try
			{
				_connection = connection;
				// Built from the "MMS" name, the connection and the data store. DeInit and Dispose
				// pass the same key to the provider.
				_key = DeviceDataProvider.MakeKeyForDictionary("MMS", connection, tagDATASTORE.DATASTORE_MMS);

				// An engine kept from an earlier successful Init is reused.
				if (_dataService == null)
				{
					_dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
				}

				if (_dataService.IsInitDataEngine("MMS", (uint)connection.DeviceConnectionID, tagDATASTORE.DATASTORE_MMS, WIN32Message.NPS_MAINLIST_LOADING) == false)
				{
					// The engine is removed from the provider and dropped before throwing, so a
					// later Init starts with a new one.
					CoreDataEngineProvider.RemoveValue(_key);
					_dataService = null;
					throw new Exception("Fail to initialize MMS dataengine.");
				}

				// The handler is attached once, even when Init runs again, and DeInit and Dispose
				// detach it again.
				_dataService.LoadingCallBack -= new RoutedEventHandler(_dataService_LoadingCallBack);
				_dataService.LoadingCallBack += new RoutedEventHandler(_dataService_LoadingCallBack);

				if (_dataItems == null)
					_dataItems = new List<IDataItem>();

			}
			catch (Exception e)
			{
				Log(e.Message + e.StackTrace);
				// Setup failures and any other exception are logged and turned into false.
				return false;
			}

			return true;
		}

		public void DeInit()
		{
			if (_dataService != null)
			{
				// Unhooking before the provider disposes the engine stops this handler from
				// running for it.
				_dataService.LoadingCallBack -= new RoutedEventHandler(_dataService_LoadingCallBack);
				// sync 어레이에서 제거 
				CoreDataEngineProvider.Dispose(_key);
				_dataService = null;
			}
		}

		private void _dataService_LoadingCallBack(object sender, RoutedEventArgs e)
		{
			try
			{
				DataServiceMessageArgs dataArgs = (DataServiceMessageArgs)e;
				_lastActionResponse = dataArgs.action.response;

				System.Diagnostics.Trace.WriteLine(
					String.Format(
					"[MMS] current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))",
					_currentActionFlag, dataArgs.action.actionFlag, dataArgs.poped, dataArgs.isOverflown, dataArgs.action.response));

				// For example, LoadData then UpdateItem leaves ActionCount at 2 and the current
				// kind at UPDATE. A LOAD message then fails this test, so two UPDATE messages are
				// needed to bring the count to 0 and reload the list.
				if (dataArgs.action.actionFlag == _currentActionFlag)
				{
					if (ActionCount > 0)
						ActionCount -= 1;

					if (ActionCount == 0)
					{
						List();
						if (ResultOfSync != null)
							ResultOfSync(true);
					}
				}
				else if (dataArgs.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_COUNT ||
						dataArgs.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_READ)
				{
					// A COUNT or READ message reaches here only when it is not the current kind.
					// It reports false and leaves ActionCount unchanged.
					ResultOfSync(false);
				}
				else if (dataArgs.isOverflown == -1 && dataArgs.poped == -1)
				{
					// A message with both isOverflown and poped at -1 reports false without
					// changing ActionCount or the list.
					if (ResultOfSync != null)
						ResultOfSync(false);
				}
			}
			catch (System.Exception ex)
			{
				// On an exception, pending requests are forgotten and false is reported to the
				// stored handler, but the list is not reloaded.
				ActionCount = 0;
				
				if (ResultOfSync != null)
					ResultOfSync(false);
				Log(ex.Message + ex.StackTrace);
			}
		}

		/// <summary>
		/// List data.
		/// </summary>
		public void List()
		{
			// Reads the "MMS" table of the local database file into a new list. Does nothing until
			// Init has set the connection.
			if (_connection == null)
				return;

			PIMSDBHandler pimsDB = new PIMSDBHandler(_connection);

			// The connection ID is padded to eight digits, so ID 7 gives "00000007.dat", under the
			// user's application data folder.
			string dbFile = string.Format(@"\Quavilor\Kies\{0:D8}.dat", _connection.DeviceConnectionID);
			dbFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + dbFile;

			pimsDB.OpenDB(dbFile);

			List<IDataItem> list = new List<IDataItem>();
			pimsDB.readDataFromTable("MMS", "MMS", ref list);
			// The old list is emptied before the swap, so a caller still holding the earlier
			// ItemList reference sees it empty.
			_dataItems.Clear();
			_dataItems = list;

			pimsDB.CloseDB();
		}

		#endregion

		#region Implemantation of IDateService Interface

		/// <summary>
		/// Requests sent but not yet counted down by the callback. Each request method adds one
		/// before calling the engine.
		/// </summary>
		public int ActionCount { get; set; }

		
		public List<IDataItem> ItemList
		{
			get
			{
				return _dataItems;
			}
		}

		public IDataItem this[int index]
		{
			get
			{
				return _dataItems[index];
			}
			set
			{
				_dataItems[index] = value;
			}
		}
		public IDeviceConnection DeviceConnection
		{
			get
			{
				return _connection;
			}
		}

		public void Add(IDataItem item)
		{
			if (_dataItems != null)
				_dataItems.Add(item);
		}

		public event EventHandler ItemCreated = delegate { };
		public event EventHandler ItemDeleted = delegate { };
		public event EventHandler ItemChanged = delegate { };
		#endregion

		#region Implemantation of IDataProvider Interface

		/// <summary>
		/// A successful COUNT message is counted down only while COUNT is still the current kind.
		/// Otherwise the callback reports false for it.
		/// </summary>
		public ulong CountItem(ActionResultHandler resultOfSync)
		{
			ActionCount += 1;
			tagACTION actionItem;
			actionItem.actionFlag = tagACTIONFLAG.ACTIONFLAG_COUNT;
			actionItem.dataStore = tagDATASTORE.DATASTORE_MMS;
			actionItem.dataType = tagDATATYPE.DATATYPE_MMS;
			actionItem.luid = 0;
			actionItem.@params = new object();
			ResultOfSync = resultOfSync;
			_currentActionFlag = tagACTIONFLAG.ACTIONFLAG_COUNT;
			
			return _dataService.Do(actionItem);
		}

		public ulong LoadData(ActionResultHandler resultOfSync)
		{
			ActionCount += 1;
			tagACTION actionItem;
			actionItem.actionFlag = tagACTIONFLAG.ACTIONFLAG_LOAD;
			actionItem.dataStore = tagDATASTORE.DATASTORE_MMS;
			actionItem.dataType = tagDATATYPE.DATATYPE_MMS;
			actionItem.luid = 0;
			actionItem.@params = new object();

			ResultOfSync = resultOfSync;

			_currentActionFlag = tagACTIONFLAG.ACTIONFLAG_LOAD;
			return _dataService.Do(actionItem);
		}

		public ulong DeleteItem(uint itemID, ActionResultHandler resultOfSync)
		{
			ActionCount += 1;
			tagACTION actionItem;
			actionItem.actionFlag = tagACTIONFLAG.ACTIONFLAG_DELETE;
			actionItem.dataStore = tagDATASTORE.DATASTORE_MMS;
			actionItem.dataType = tagDATATYPE.DATATYPE_MMS;
			actionItem.luid = itemID;
			actionItem.@params = new object();
			ResultOfSync = resultOfSync;

			_currentActionFlag = tagACTIONFLAG.ACTIONFLAG_DELETE;
			return _dataService.Do(actionItem);
		}

		public ulong SaveItemInDevice(uint itemID, ActionResultHandler resultOfSync)
		{
			ActionCount += 1;
			tagACTION actionItem;
			actionItem.actionFlag = tagACTIONFLAG.ACTIONFLAG_SAVE;
			actionItem.dataStore = tagDATASTORE.DATASTORE_MMS;
			actionItem.dataType = tagDATATYPE.DATATYPE_MMS;
			actionItem.luid = itemID;
			actionItem.@params = new object();
			ResultOfSync = resultOfSync;

			_currentActionFlag = tagACTIONFLAG.ACTIONFLAG_SAVE;
			return _dataService.Do(actionItem);
		}

		public ulong UpdateItem(uint itemID, ActionResultHandler resultOfSync)
		{
			ActionCount += 1;
			tagACTION actionItem;
			actionItem.actionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
			actionItem.dataStore = tagDATASTORE.DATASTORE_MMS;
			actionItem.dataType = tagDATATYPE.DATATYPE_MMS;
			actionItem.luid = itemID;
			actionItem.@params = new object();

			ResultOfSync = resultOfSync;

			_currentActionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
			return _dataService.Do(actionItem);
		}

		/// <summary>
		/// The record ID is sent as luid, and the handler goes into the same slot that the other
		/// requests use.
		/// </summary>
		public ulong SendMessage(uint recoredID, ActionResultHandler resultOfAction)
		{
			ActionCount += 1;
			tagACTION actionItem;
			actionItem.actionFlag = tagACTIONFLAG.ACTIONFLAG_SEND;
			actionItem.dataStore = tagDATASTORE.DATASTORE_MMS;
			actionItem.dataType = tagDATATYPE.DATATYPE_MMS;
			actionItem.luid = recoredID;
			actionItem.@params = new object();

			ResultOfSync = resultOfAction;

			_currentActionFlag = tagACTIONFLAG.ACTIONFLAG_SEND;
			return _dataService.Do(actionItem);
		}

		/// <summary>
		/// A READ message that arrives after another kind of request has been sent is reported as
		/// false.
		/// </summary>
		public ulong ReadData(uint recoredID, ActionResultHandler resultOfAction)
		{
			ActionCount += 1;
			tagACTION actionItem;
			actionItem.actionFlag = tagACTIONFLAG.ACTIONFLAG_READ;
			actionItem.dataStore = tagDATASTORE.DATASTORE_MMS;
			actionItem.dataType = tagDATATYPE.DATATYPE_MMS;
			actionItem.luid = recoredID;
			actionItem.@params = new object();

			ResultOfSync = resultOfAction;

			_currentActionFlag = tagACTIONFLAG.ACTIONFLAG_READ;
			return _dataService.Do(actionItem);
		}

		/// <summary>
		/// Passes the ID straight to the engine. ActionCount is not lowered here, so a cancelled
		/// request stays counted unless the engine still sends a matching message.
		/// </summary>
		public bool CancelAction(ulong actionID)
		{
			return _dataService.IsCancelAction(actionID);
		}
		#endregion

		#region IDisposable implementation
		public void Dispose()
		{
			if (_dataService != null)
			{
				// Unhooks the callback before releasing the engine, in the same order as DeInit.
				_dataService.LoadingCallBack -= new RoutedEventHandler(_dataService_LoadingCallBack);
				CoreDataEngineProvider.Dispose(_key);
				_dataService = null;
			}
		}
		#endregion
	}
}
