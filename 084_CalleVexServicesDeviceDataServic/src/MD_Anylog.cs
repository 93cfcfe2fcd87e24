/*
 * Keeps a local list of activity-log items for one device connection and sends get-count, create,
 * delete and update requests for that store to a shared data engine. Init must run first: it
 * stores the connection, gets or creates the engine under a key built from the store name and
 * connection, and subscribes to the engine's loading callback. Every request raises ActionCount
 * and stores its result handler, and each matching reply lowers the count. When the count reaches
 * zero, List reloads the items from the device's database file and then the handler is called.
 * DeInit and Dispose detach the callback and release the engine under the same key.
 */
using System;
using System.Collections.Generic;
using DeviceDataServiceLib;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using System.Windows;
using System.Diagnostics;
using CalleVex.Common.Util;

namespace CalleVex.Services.DeviceDataServiceImpl
{
  /// <summary>
  /// Mirrors one device's activity-log store. It follows the same pending-count scheme as
  /// TimeTable, but it has no settings list.
  /// </summary>
  public class MD_Anylog : IMD_Anylog, IDataContainer, IDisposable
  {
    #region private member
    /// <summary>
    /// Holds only the handler of the most recent request, because each request overwrites it; with
    /// several requests pending, only the last caller is told the outcome.
    /// </summary>
    private ActionResultHandler ResultOfSync;
    private IDeviceConnection _connection;
    private CoreDataEngine _dataService;
    private List<IDataItem> _dataItems;
    /// <summary>
    /// Written by the constructor and by each request, and read only by the trace line in the
    /// loading callback.
    /// </summary>
    tagACTIONFLAG _currentActionFlag;
    /// <summary>
    /// Backing field for ActionCount, the number of requests sent and not yet answered.
    /// </summary>
    int actionCnt;

    private void Log(string strMsg)
    {
      OBRARENLogger.Log("[MD_Anylog] " + strMsg, 3);
    }
    #endregion

    #region public member
    /// <summary>
    /// The connection argument is not kept here, so _connection stays null until Init runs and List
    /// returns early before then.
    /// </summary>
    public MD_Anylog(IDeviceConnection connection)
    {
      ActionCount = 0;
      _dataService = null;
      _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_GETCOUNT;
    }

    /// <summary>
    /// Key under which the provider holds the engine; Init builds it, and DeInit, Dispose and the
    /// failure path in Init use the same value.
    /// </summary>
    private string _key = "";

    public bool Init(IDeviceConnection connection)
    {
      try
      {
        _connection = connection;

        _key = DeviceDataProvider.MakeKeyForDictionary("MYDIARY_ANYLOG", connection, tagDATASTORE.DATASTORE_ANYLOG);
        // An engine kept from an earlier Init is reused, so calling Init again does not create a
        // second one.
        if (_dataService == null)
        {
          _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
        }

        if (!_dataService.IsInitDataEngine("MYDIARY_ANYLOG", (uint)connection.DeviceConnectionID, tagDATASTORE.DATASTORE_ANYLOG, WIN32Message.NPS_MAINLIST_LOADING))
        {
          // On failure the cached engine is dropped from the provider and the field is cleared, so
          // a later Init starts with a new engine.
          CoreDataEngineProvider.RemoveValue(_key);
          _dataService = null;
          throw new Exception("Fail to initialize MYDIARY_ANYLOG dataengine.");
        }
        // Removing before adding keeps a single subscription when Init runs more than once;
        // removing a handler that is not attached does nothing.
        _dataService.LoadingCallBack -= new RoutedEventHandler(_dataService_LoadingCallBack);
        _dataService.LoadingCallBack += new RoutedEventHandler(_dataService_LoadingCallBack);

        // The list is created once and is kept across repeated Init calls.
        if (_dataItems == null)
          _dataItems = new List<IDataItem>();

      }
      catch (Exception ex)
      {
        // Any failure, including the engine init above, shows the stack trace and returns false
        // instead of throwing.
        MessageBox.Show(ex.StackTrace);
        return false;
      }

      return true;
    }

    public void DeInit()
    {
      if (_dataService != null)
      {
        _dataService.LoadingCallBack -= new RoutedEventHandler(_dataService_LoadingCallBack);

        CoreDataEngineProvider.Dispose(_key);
        _dataService = null;
      }
    }

    private void _dataService_LoadingCallBack(object sender, RoutedEventArgs e)
    {
      try
      {
        DataServiceMessageArgs arg = e as DataServiceMessageArgs;
        Trace.WriteLine(string.Format("[MYDIARY_ANYLOG] current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))", _currentActionFlag, arg.action.actionFlag, arg.poped, arg.isOverflown, arg.action.response));

        // A failed create, delete, update or count reply still counts as done, and the caller
        // receives the success flag of the last reply.
        if (arg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_GETCOUNT ||
          arg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_CREATE ||
          arg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_DELETE ||
          arg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_UPDATE)
        {
          // Example: LoadData then DeleteItem leave ActionCount at 2. The first reply drops it to
          // 1 and nothing else happens; the second drops it to 0, reloads the list and calls the
          // handler. The check keeps the count from going below zero when a reply arrives with
          // none pending.
          if (ActionCount > 0)
            ActionCount--;

          if (ActionCount == 0)
          {
            // List runs before the handler, so the handler already sees the reloaded ItemList.
            List();

            if (ResultOfSync != null)
              ResultOfSync(arg.isSuccessed);
          }
        }
        else if (arg.isOverflown == -1 &&
                arg.poped == -1)
        {
          // Any other reply in which both isOverflown and poped are -1 is reported as a failure,
          // and the pending count is left unchanged.
          if (ResultOfSync != null)
            ResultOfSync(false);
        }
      }
      catch (Exception ex)
      {
        // The pending count is cleared, so later requests count from zero again.
        ActionCount = 0;
        if (ResultOfSync != null)
          ResultOfSync(false);
        List();
        MessageBox.Show(ex.Message);
      }
    }

    public void List()
     {
       if (_connection == null)
         return;

       // Each call opens the device database file, reads the store's table into a new list and
       // then closes the file.
       PIMSDBHandler pimsDBHandler = new PIMSDBHandler(_connection);
       // This path is built under the roaming ApplicationData folder. For connection ID 7 it
       // yields "...\Quavilor\Kies\00000007.dat".
       string datadevice_dbpath = string.Format("\\Quavilor\\Kies\\{0:D8}.dat", _connection.DeviceConnectionID);
       datadevice_dbpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + datadevice_dbpath;
       // Open
       pimsDBHandler.OpenDB(datadevice_dbpath);

       List<IDataItem> dataItems2 = new List<IDataItem>();
       pimsDBHandler.readDataFromTable("MYDIARY_ANYLOG", "MYDIARY_ANYLOG", ref dataItems2);

       // The old list is emptied before it is replaced, so a reference taken earlier from ItemList
       // ends up empty rather than holding stale items.
       _dataItems.Clear();
       _dataItems = dataItems2;

       pimsDBHandler.CloseDB();
     }

    #endregion

    #region IDataContainer member
    public int ActionCount
    {
      get { return actionCnt; }
      set { actionCnt = value; }
    }

    /// <summary>
    /// Returns the current list itself; List replaces this instance after each completed round of
    /// requests.
    /// </summary>
    public List<IDataItem> ItemList
    {
      get { return _dataItems; }
    }

    public IDataItem this[int index]
    {
      get { return _dataItems[index]; }
      set { _dataItems[index] = value; }
    }

    public IDeviceConnection DeviceConnection
    {
      get { return _connection; }
    }

    public void Add(IDataItem item)
    {
      // Before Init the list is null and the item is dropped.
      if (_dataItems != null)
        _dataItems.Add(item);
    }

    /// <summary>
    /// Each backing field starts as an empty delegate, so it is never null.
    /// </summary>
    private EventHandler _ItemCreated = delegate { };
    private EventHandler _ItemDeleted = delegate { };
    private EventHandler _ItemChanged = delegate { };
    public event EventHandler ItemCreated
    {
      add { _ItemCreated += value; }
      remove { _ItemCreated -= value; }
    }

    public event EventHandler ItemDeleted
    {
      add { _ItemDeleted += value; }
      remove { _ItemDeleted -= value; }
    }

    public event EventHandler ItemChanged
    {
      add { _ItemChanged += value; }
      remove { _ItemChanged -= value; }
    }

    /// <summary>
    /// Asks the engine for the store's item count with luid 0 and returns the value from Do
    /// unchanged.
    /// </summary>
    public ulong LoadData(ActionResultHandler resultOfSync)
    {
      ActionCount += 1;
      tagACTION action = new tagACTION();
      action.actionFlag = tagACTIONFLAG.ACTIONFLAG_GETCOUNT;
      action.dataStore = tagDATASTORE.DATASTORE_ANYLOG;
      action.dataType = tagDATATYPE.DATATYPE_ANYLOG;
      action.luid = 0;
      action.@params = new object();

      ResultOfSync = resultOfSync;
      _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_GETCOUNT;
      return _dataService.Do(action);
    }

    /// <summary>
    /// Follows the same pattern as LoadData, but uses the delete flag and passes the given item id
    /// as luid.
    /// </summary>
    public ulong DeleteItem(uint itemID, ActionResultHandler resultOfSync)
    {
      ActionCount += 1;
      tagACTION action = new tagACTION();
      action.actionFlag = tagACTIONFLAG.ACTIONFLAG_DELETE;
      action.dataStore = tagDATASTORE.DATASTORE_ANYLOG;
      action.dataType = tagDATATYPE.DATATYPE_ANYLOG;
      action.luid = itemID;
      action.@params = new object();

      ResultOfSync = resultOfSync;
      _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_DELETE;
      return _dataService.Do(action);
    }

    public ulong SaveItemInDevice(uint itemID, ActionResultHandler resultOfSync)
    {
      ActionCount += 1;
      tagACTION action = new tagACTION();
      action.actionFlag = tagACTIONFLAG.ACTIONFLAG_CREATE;
      action.dataStore = tagDATASTORE.DATASTORE_ANYLOG;
      action.dataType = tagDATATYPE.DATATYPE_ANYLOG;
      action.luid = itemID;
      action.@params = new object();

      ResultOfSync = resultOfSync;
      _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_CREATE;
      return _dataService.Do(action);
    }

    public ulong UpdateItem(uint itemID, ActionResultHandler resultOfSync)
    {
      ActionCount += 1;
      tagACTION action = new tagACTION();
      action.actionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
      action.dataStore = tagDATASTORE.DATASTORE_ANYLOG;
      action.dataType = tagDATATYPE.DATATYPE_ANYLOG;
      action.luid = itemID;
      action.@params = new object();

      ResultOfSync = resultOfSync;
      _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
      return _dataService.Do(action);
    }

    /// <summary>
    /// Passes the given id to the engine and returns the engine's answer.
    /// </summary>
    public bool CancelAction(ulong actionID)
    {
      return _dataService.IsCancelAction(actionID);
    }

    /// <summary>
    /// Does the same as DeInit; after either call, _dataService is null, so a second call does
    /// nothing.
    /// </summary>
    public void Dispose()
    {
      if (_dataService != null)
      {
        _dataService.LoadingCallBack -= new RoutedEventHandler(_dataService_LoadingCallBack);

        CoreDataEngineProvider.Dispose(_key);
        _dataService = null;
      }
    }

    #endregion
  }
}
