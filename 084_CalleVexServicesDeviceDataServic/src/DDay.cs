/*
 * Wraps a CoreDataEngine for the DDAY data store of one device connection. Init builds a key from
 * the connection, gets or creates the engine under that key and subscribes to its loading
 * callback. LoadData, DeleteItem, SaveItemInDevice and UpdateItem each add one to ActionCount,
 * store the caller's result handler and hand an action to the engine, returning the engine's
 * result. _dataService_LoadingCallBack counts requests down as messages arrive. Once none remain,
 * it reloads ItemList from the local database file through List and calls the stored handler. Init
 * must succeed before any request, and DeInit or Dispose releases the engine under the same key.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using System.Windows;
using System.Diagnostics;
using DeviceDataServiceLib;
using CalleVex.Common.Util;

namespace CalleVex.Services.DeviceDataServiceImpl
{
	/// <summary>
	/// Implementations of IDDay interface for managing devices.
	/// </summary>
	public class DDay : IDDay, IDataContainer, IDisposable
	{
		/// <summary>
		/// Prefixes every message with "[DDay]" and passes it to OBRARENLogger with a second
		/// argument of 0.
		/// </summary>
		private void Log(string strMsg)
		{
			OBRARENLogger.Log("[DDay] " + strMsg, 0);
		}

		#region Private fields
		/// <summary>
		/// One slot is shared by every request, and each request overwrites it. When requests
		/// overlap, only the handler from the latest one is called once the count reaches zero.
		/// </summary>
		private ActionResultHandler ResultOfSync = null;
		private IDeviceConnection _connection = null;
		private CoreDataEngine _dataService = null;
		/// <summary>
		/// Stays null until Init succeeds, so Add ignores items before then. List later replaces
		/// the whole list instead of filling it.
		/// </summary>
		private List<IDataItem> _dataItems = null;
		/// <summary>
		/// Set only in Init. DeInit and Dispose pass the same value to the provider, so the engine
		/// they release is the one Init obtained.
		/// </summary>
		private string _key = "";

		/// <summary>
		/// Records the kind of the latest request. In this class it is only read for the log line
		/// in the callback.
		/// </summary>
		private tagACTIONFLAG _currentActionFlag;

		#endregion
		

		#region Constructor, Desconstructor

		/// <summary>
		/// The connection argument is not stored here; Init takes it again and must be called
		/// before any request.
		/// </summary>
		public DDay(IDeviceConnection connection)
		{
			ActionCount = 0;
			_dataService = null;
			_currentActionFlag = 0;
		}

		#endregion

		public bool Init(IDeviceConnection connection)
		{
			try
			{
				Log("Init - enter init()");
				_connection = connection;
				// Built from the "DDAY" name, the connection and the data store. The same key is
				// later used to remove or dispose the engine in the provider.
				_key = DeviceDataProvider.MakeKeyForDictionary("DDAY", connection, tagDATASTORE.DATASTORE_DDAY);

				// An engine kept from an earlier successful Init is reused instead of being
				// created again.
				if (_dataService == null)
				{
					_dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
				}

				Log("Init - try to IsInitDataEngine key : " + _key);
				// If setup fails, the engine is removed from the provider under this key and
				// dropped before the exception is thrown, so a later Init builds a new one.
				if (_dataService.IsInitDataEngine("DDAY", (uint)connection.DeviceConnectionID, tagDATASTORE.DATASTORE_DDAY, WIN32Message.NPS_MAINLIST_LOADING) == false)
				{
					Log("Init - fail to IsInitDataEngine key : " + _key);
					CoreDataEngineProvider.RemoveValue(_key);
					_dataService = null;
					throw new Exception("Fail to initialize DDAY dataengine.");
				}

				// Removing before adding keeps exactly one subscription when Init runs more than
				// once on the same engine.
				_dataService.LoadingCallBack -= new RoutedEventHandler(_dataService_LoadingCallBack);
				_dataService.LoadingCallBack += new RoutedEventHandler(_dataService_LoadingCallBack);

				if (_dataItems == null)
					_dataItems = new List<IDataItem>();

			}
			catch (Exception e)
			{
				Log(e.Message + e.StackTrace);
				// Any failure, including the setup failure thrown above, is logged and reported as
				// false instead of being thrown.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Does nothing if Init never succeeded or the engine is already released. Otherwise the
		/// handler is unhooked before the provider disposes the engine, so it stops running for it.
		/// </summary>
		public void DeInit()
		{
			if (_dataService != null)
			{
				Log("DeInit - enter Deinit(), key : " + _key);
				_dataService.LoadingCallBack -= new RoutedEventHandler(_dataService_LoadingCallBack);
				CoreDataEngineProvider.Dispose(_key);
				_dataService = null;
			}
		}

		/// <summary>
		/// Aciton Count that is the number of executing action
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

		#region Implemantation of IDateService Interface

		public event EventHandler ItemCreated = delegate { };
		public event EventHandler ItemDeleted = delegate { };
		public event EventHandler ItemChanged = delegate { };
		#endregion

		#region Implemantation of IDataProvider Interface
		/// <summary>
		/// Requires a successful Init, since _dataService is null until then. luid is 0 because no
		/// single item is named, while the other requests pass the item ID.
		/// </summary>
		public ulong LoadData(ActionResultHandler resultOfSync)
		{
			ActionCount += 1;
			tagACTION actionItem;
			actionItem.actionFlag = tagACTIONFLAG.ACTIONFLAG_LOAD;
			actionItem.dataStore = tagDATASTORE.DATASTORE_DDAY;
			actionItem.dataType = tagDATATYPE.DATATYPE_DDAY;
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
			actionItem.dataStore = tagDATASTORE.DATASTORE_DDAY;
			actionItem.dataType = tagDATATYPE.DATATYPE_DDAY;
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
			actionItem.dataStore = tagDATASTORE.DATASTORE_DDAY;
			actionItem.dataType = tagDATATYPE.DATATYPE_DDAY;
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
			actionItem.dataStore = tagDATASTORE.DATASTORE_DDAY;
			actionItem.dataType = tagDATATYPE.DATATYPE_DDAY;
			actionItem.luid = itemID;
			actionItem.@params = new object();

			ResultOfSync = resultOfSync;

			_currentActionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
			return _dataService.Do(actionItem);
		}

		public bool CancelAction(ulong actionID)
		{
			return _dataService.IsCancelAction(actionID);
		}

		#endregion

		private void _dataService_LoadingCallBack(object sender, RoutedEventArgs e)
		{
			try
			{
				// While IsOutlookSync is set, every engine message is ignored: ActionCount is not
				// lowered and no handler is called.
				if (IsOutlookSync) return;
				DataServiceMessageArgs dataArgs = (DataServiceMessageArgs)e;
				Log(String.Format("_dataService_LoadingCallBack - current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))",
					_currentActionFlag, dataArgs.action.actionFlag, dataArgs.poped, dataArgs.isOverflown, dataArgs.action.response));

				// When the engine reports a failure, one pending request is treated as done. If
				// requests are still pending, the message only lowers the count.
				if (dataArgs.isSuccessed == false)
				{
					if (ActionCount > 0)
						ActionCount -= 1;

					// For example, with two requests pending, a failure message lowers ActionCount
					// to 1 and nothing else happens. A later message that brings it to 0 reloads
					// the list and reports false.
					if (ActionCount == 0)
					{
						List();
						if (ResultOfSync != null)
							ResultOfSync(false);
					}
					return;
				}

				// Only success messages for the four request kinds on the DDAY store and type
				// count down. Anything else falls through to the overflow check.
				if ((dataArgs.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_LOAD ||
					 dataArgs.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_DELETE ||
					 dataArgs.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_SAVE ||
					 dataArgs.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_UPDATE) &&
					(dataArgs.action.dataStore == tagDATASTORE.DATASTORE_DDAY && dataArgs.action.dataType == tagDATATYPE.DATATYPE_DDAY))
				{
					if (ActionCount > 0)
						ActionCount -= 1;

					if (ActionCount == 0)
					{
						try
						{
							// After a delete, save or update, the sync status for the store is
							// ended. Any exception from that is swallowed, so the list is still
							// reloaded and the handler still called.
							if (dataArgs.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_DELETE ||
								dataArgs.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_SAVE ||
								dataArgs.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_UPDATE)
								_dataService.SetSyncStatusEnd(tagDATASTORE.DATASTORE_DDAY);
						}
						catch (Exception)
						{
						}

						List();
						if (ResultOfSync != null)
							ResultOfSync(true);
					}
				}
				else if (dataArgs.isOverflown == -1 && dataArgs.poped == -1)
				{
					if (ResultOfSync != null)
						ResultOfSync(false);
				}
			}
			catch (System.Exception ex)
			{
				// On any exception while handling a message, pending requests are forgotten and
				// the list is reloaded, but the stored handler is not called.
				ActionCount = 0;
				List();
				Log(ex.Message + ex.StackTrace);
			}
		}

		public bool IsOutlookSync { get; set; }
		/// <summary>
		/// Reloads items from the local database file for this connection. Does nothing until Init
		/// has set the connection.
		/// </summary>
		public void List()
		{
			Log("List - enter List()");
			if (_connection == null)
				return;

			PIMSDBHandler pimsDB = new PIMSDBHandler(_connection);

			// The file name is the connection ID padded to eight digits, so ID 42 gives
			// "00000042.dat", under the user's application data folder.
			string dbFile = string.Format(@"\Quavilor\Kies\{0:D8}.dat", _connection.DeviceConnectionID);
			dbFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + dbFile;

			pimsDB.OpenDB(dbFile);

			List<IDataItem> list = new List<IDataItem>();
			pimsDB.readDataFromTable("Dday", "DDAY", ref list);
			// The old list is emptied before the swap, so a caller still holding the earlier
			// ItemList reference sees an empty list.
			_dataItems.Clear();
			_dataItems = list;
			
			pimsDB.CloseDB();
			Log("List - Leave List()");
		}

		#region IDisposable implementation
		/// <summary>
		/// Implementation function for disposing object.
		/// </summary>
		public void Dispose()
		{
			// Releases the engine from the provider under the same key DeInit uses.
			if (_dataService != null)
			{
				CoreDataEngineProvider.Dispose(_key);
				_dataService = null;
			}
		}
		#endregion
	}
}
