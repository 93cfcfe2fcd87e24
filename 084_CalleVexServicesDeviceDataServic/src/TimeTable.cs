/*
 * Keeps a local copy of one device's timetable entries and its timetable settings, and sends
 * get-count, create, delete and update requests for them to a shared data engine. Init stores the
 * connection, gets or creates the engine under a key built from the store name and connection, and
 * subscribes to the engine's loading callback. Each request raises ActionCount and stores its
 * result handler, and each reply lowers the count. When the count reaches zero, the callback
 * reloads the entries from the device's database file, and on success also the settings, before it
 * calls the handler. Failed replies are counted like successful ones but are reported as false.
 */
using System;
using System.Collections.Generic;
using DeviceDataServiceLib;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using System.Data.OleDb;
using CalleVex.Common;
using CalleVex.Common.Util;
using System.Windows;
using System.Diagnostics;

namespace CalleVex.Services.DeviceDataServiceImpl
{
  public class TimeTable : ITimeTable, IDataContainer
  {
    #region private member
    /// <summary>
    /// Holds only the handler of the most recent request; each request overwrites it, so with
    /// several requests pending, only the last caller hears the outcome.
    /// </summary>
    private ActionResultHandler ResultOfSync;
    private CoreDataEngine _dataService;
    private IDeviceConnection _connection;
    private List<IDataItem> _dataItems;
    /// <summary>
    /// Written by the constructor and by each request, and read only by the callback's trace line.
    /// </summary>
    tagACTIONFLAG _currentActionFlag;
    int actionCnt;
    /// <summary>
    /// Backing field for TimetableSetting; it is null until LoadSetting runs or a caller sets the
    /// property.
    /// </summary>
    List<IDataItem> settingItems;

    private void Log(string strMsg)
    {
      OBRARENLogger.Log("[TimeTable] " + strMsg, 3);
    }
    #endregion
    #region public member
    /// <summary>
    /// The connection argument is not stored here; _connection stays null until Init, so List and
    /// LoadSetting return early before then.
    /// </summary>
    public TimeTable(IDeviceConnection connection)
    {
      ActionCount = 0;
      _dataService = null;
      _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_GETCOUNT;
    }

    public void List()
    {
      if (_connection == null)
        return;

      PIMSDBHandler pimsDBHandler = new PIMSDBHandler(_connection);
      // The connection ID is padded to eight digits, so ID 1234 gives a file named 00001234.dat
      // under the application data path.
      string datadevice_dbpath = string.Format(PimsEnvironment._appDataPath + "\\{0:D8}.dat", _connection.DeviceConnectionID);
      // Open
      pimsDBHandler.OpenDB(datadevice_dbpath);

      List<IDataItem> dataItems2 = new List<IDataItem>();
      // Entries come from the TIMETABLE table; LoadSetting reads TIMETABLE_INFO from the same
      // file.
      pimsDBHandler.readDataFromTable("Timetable", "TIMETABLE", ref dataItems2);

      // The old list is emptied before it is replaced, so a reference taken earlier from ItemList
      // ends up empty.
      _dataItems.Clear();
      _dataItems = dataItems2;

      pimsDBHandler.CloseDB();
    }

    public void LoadSetting()
    {
      if (_connection == null)
        return;


      PIMSDBHandler pimsDBHandler = new PIMSDBHandler(_connection);
      string datadevice_dbpath = string.Format(PimsEnvironment._appDataPath + "\\{0:D8}.dat", _connection.DeviceConnectionID);
      // Open
      pimsDBHandler.OpenDB(datadevice_dbpath);

      List<IDataItem> dataItems2 = new List<IDataItem>();
      pimsDBHandler.readDataFromTable("Timetable", "TIMETABLE_INFO", ref dataItems2);

      // The settings list is replaced outright, not merged with the earlier one.
      TimetableSetting = dataItems2;

      pimsDBHandler.CloseDB();
    }

    /// <summary>
    /// Each backing field starts as an empty delegate, so it is never null.
    /// </summary>
    private EventHandler _ItemCreated = delegate { };
    private EventHandler _ItemDeleted = delegate { };
    private EventHandler _ItemChanged = delegate { };

    private void _dataService_LoadingCallBack(object sender, RoutedEventArgs e)
    {
      try
      {
        DataServiceMessageArgs arg = e as DataServiceMessageArgs;
        Trace.WriteLine(string.Format("[TimeTable] current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}), successed({5}))", _currentActionFlag, arg.action.actionFlag, arg.poped, arg.isOverflown, arg.action.response, arg.isSuccessed));
        if (!arg.isSuccessed)
        {
          // A failed reply counts against the pending total. With requests still pending, the reply
          // is consumed here and the flag checks below are skipped.
          if (ActionCount > 0)
            ActionCount--;

          // When the last pending reply fails, only the entries are reloaded, and TimetableSetting
          // keeps its earlier value.
          if (ActionCount == 0)
          {
            List();
            if (ResultOfSync != null)
              ResultOfSync(false);
          }
          return;
        }
          

        // Example: with two requests pending, a failed first reply leaves the count at 1 and
        // returns at once. If the second reply then succeeds, the count reaches 0 here and the
        // handler receives true, so the earlier failure is not passed on.
        if (arg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_GETCOUNT ||
          arg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_CREATE ||
          arg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_DELETE ||
          arg.action.actionFlag == tagACTIONFLAG.ACTIONFLAG_UPDATE)
        {
          if (ActionCount > 0)
            ActionCount--;

          if (ActionCount == 0)
          {
            // Settings load before entries, and both load before the handler runs, so the handler
            // sees fresh values of both.
            LoadSetting();
            List();

            if (ResultOfSync != null)
              ResultOfSync(true);
          }
        }
        else if (arg.isOverflown == -1 &&
                arg.poped == -1)
        {
          // This branch is reached only by a successful reply with another flag in which both
          // isOverflown and poped are -1; the pending count is left unchanged.
          if (ResultOfSync != null)
            ResultOfSync(false);
        }
      }
      catch (Exception ex)
      {
        // After an exception the pending count is reset, so the next request starts from zero. The
        // caller's handler is told the request failed.
        ActionCount = 0;
        if (ResultOfSync != null)
          ResultOfSync(false);
        // Here the handler is called before List, so it runs before the entries are reloaded.
        List();
        // The exception is written to the log rather than shown to the user.
        Log(ex.Message + ex.StackTrace);
      }
    }
    #endregion
    #region IDataContainer Member
    public int ActionCount
    {
      get { return actionCnt; }
      set { actionCnt = value; }
    }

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
      if (_dataItems != null)
        _dataItems.Add(item);
    }

    /// <summary>
    /// Requests the entry count for the timetable-event data type with luid 0 and returns Do's
    /// value unchanged.
    /// </summary>
    public ulong LoadData(ActionResultHandler resultOfSync)
    {
      ActionCount += 1;
      tagACTION action = new tagACTION();
      action.actionFlag = tagACTIONFLAG.ACTIONFLAG_GETCOUNT;
      action.dataStore = tagDATASTORE.DATASTORE_TIMETABLE;
      action.dataType = tagDATATYPE.DATATYPE_TIMETABLE_EVENT;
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
      action.dataStore = tagDATASTORE.DATASTORE_TIMETABLE;
      action.dataType = tagDATATYPE.DATATYPE_TIMETABLE_EVENT;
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
      action.dataStore = tagDATASTORE.DATASTORE_TIMETABLE;
      action.dataType = tagDATATYPE.DATATYPE_TIMETABLE_EVENT;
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
      action.dataStore = tagDATASTORE.DATASTORE_TIMETABLE;
      action.dataType = tagDATATYPE.DATATYPE_TIMETABLE_EVENT;
      action.luid = itemID;
      action.@params = new object();

      ResultOfSync = resultOfSync;
      _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
      return _dataService.Do(action);
    }

    public bool CancelAction(ulong actionID)
    {
      // Passes the given id to the engine and returns the engine's answer.
      return _dataService.IsCancelAction(actionID);
    }

    public bool Init(IDeviceConnection connection)
    {
      try
      {
        _connection = connection;

        _key = DeviceDataProvider.MakeKeyForDictionary("TIMETABLE", connection, tagDATASTORE.DATASTORE_TIMETABLE);
        // An engine kept from an earlier Init is reused rather than created again.
        if (_dataService == null)
        {
          _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
        }

        if (!_dataService.IsInitDataEngine("TIMETABLE", (uint)connection.DeviceConnectionID, tagDATASTORE.DATASTORE_TIMETABLE, WIN32Message.NPS_MAINLIST_LOADING))
        {
          // On a failed engine init the cached engine is removed from the provider and
          // _dataService is cleared, so a later Init creates a new one.
          CoreDataEngineProvider.RemoveValue(_key);
          _dataService = null;
          throw new Exception("Fail to initialize TIMETABLE dataengine.");
        }
        // From here on, replies for this store arrive in _dataService_LoadingCallBack.
        _dataService.LoadingCallBack += new RoutedEventHandler(_dataService_LoadingCallBack);

        if (_dataItems == null)
          _dataItems = new List<IDataItem>();
      }
      catch (Exception ex)
      {
        // Failures are logged and reported as false instead of being thrown.
        Log(ex.Message + ex.StackTrace);
        return false;
      }

      return true;
    }

    public void DeInit()
    {
      if (_dataService != null)
      {
        _dataService.LoadingCallBack -= new RoutedEventHandler(_dataService_LoadingCallBack);

        // Releases the engine under the key built in Init; clearing the field makes a second call
        // do nothing.
        CoreDataEngineProvider.Dispose(_key);
        _dataService = null;
      }
    }

    /// <summary>
    /// Key under which the provider holds this store's engine; it is set by Init.
    /// </summary>
    string _key = "";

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
    #endregion

    #region ITimeTable Member


    /// <summary>
    /// Filled by LoadSetting after a successful round of replies; callers may also set it directly.
    /// </summary>
    public List<IDataItem> TimetableSetting
    {
      get { return settingItems; }
      set { settingItems = value; }
    }

    /// <summary>
    /// Sends an update for the setting data type rather than the entry type. It counts toward
    /// ActionCount like the other requests, but the value Do returns is not passed back to the
    /// caller.
    /// </summary>
    public void UpdateTimetableSetting(uint itemID, ActionResultHandler resultOfSync)
    {
      ActionCount += 1;
      tagACTION action = new tagACTION();
      action.actionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
      action.dataStore = tagDATASTORE.DATASTORE_TIMETABLE;
      action.dataType = tagDATATYPE.DATATYPE_TIMETABLE_SETTING_EVENT;
      action.luid = itemID;
      action.@params = new object();

      ResultOfSync = resultOfSync;
      _currentActionFlag = tagACTIONFLAG.ACTIONFLAG_UPDATE;
      _dataService.Do(action);
    }    
    #endregion
  }
}
