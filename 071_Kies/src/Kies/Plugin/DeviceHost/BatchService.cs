/*
 * Base class for batch import and export jobs run against a connected device. Most data properties
 * forward to a BatchInformation object created in the constructor, while State, SaveFailReason,
 * ImportingItemsCount and ImportingFileSize are dependency properties that bindings can observe. A
 * caller runs Init, which stores the host and progress manager and moves State to Ing. The
 * subclass then runs its overridden Import, Export, Cancel or ExportToOtherDevice and finishes
 * through EndBatchService. That method copies static error flags from shared local and device
 * services into instance fields, clears those statics, derives the final State and SaveFailReason,
 * logs, and raises BatchItemImportExport_Finished. AddCalendarTodoGroupToMirrorDB separately
 * creates a calendar or task group table in each connected device's mirror Access database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Kies.MVVM;
using Kies.Interface;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using System.Windows;
using System.Collections;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Interface.Util;
using Kies.Common.Util;
using Kies.Common.DeviceService;
using Kies.Common.DeviceServiceLib.DeviceDataService.MtpUtilData;
using Microsoft.Synchronization;
using Kies.Common.DeviceServiceLib.DeviceDataService.AsynObex;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Abstract base that concrete batch services derive from; the base Import, Export, Cancel and
    /// ExportToOtherDevice do nothing, so the real work lives in the subclasses.
    /// </summary>
    public abstract class BatchService : BatchObejct, IBatchService, IHaveBatchInformation
    {
        /// <summary>
        /// Starts as Ready, becomes Ing in Init, and receives its final value only in
        /// EndBatchService.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(BatchServiceState), typeof(BatchService),
            new UIPropertyMetadata(BatchServiceState.Ready));

        public static readonly DependencyProperty SaveFailReasonProperty =
            DependencyProperty.Register("SaveFailReason", typeof(BatchServiceSaveFailReason), typeof(BatchService),
            new UIPropertyMetadata(BatchServiceSaveFailReason.None));

        public static readonly DependencyProperty ImportingItemsCountProperty =
            DependencyProperty.Register("ImportingItemsCount", typeof(int), typeof(BatchService),
            new UIPropertyMetadata(0));

        public static readonly DependencyProperty ImportingFileSizeProperty =
            DependencyProperty.Register("ImportingFileSize", typeof(long), typeof(BatchService),
            new UIPropertyMetadata((long)0));

        /// <summary>
        /// The helper is fetched lazily from DeviceHost and cached on the first non-null result.
        /// While DeviceHost is null it returns null and tries again on the next read. Once cached,
        /// a later SetDeviceHost call does not refresh it.
        /// </summary>
        protected IDeviceHelper DeviceHelper
        {
            get
            {
                if (_deviceHelper == null && DeviceHost != null)
                {
                    _deviceHelper = DeviceHost.DeviceHelper;
                }
                return _deviceHelper;
            }
        }

        public uint CheckedItems
        {
            get { return _checkedItems; }
            set { _checkedItems = value; }
        }

        public uint CurrentIndex
        {
            get { return _currentIndex; }
            set { _currentIndex = value; }
        }

        /// <summary>
        /// Assigned in the constructor. The forwarding properties below dereference it without a
        /// check, so setting it to null makes them throw NullReferenceException.
        /// </summary>
        public BatchInformation Information
        {
            get;
            set;
        }

        public BatchServiceWorkMode Mode
        {
            get
            {
                return Information.Mode;
            }
            set
            {
                if (Information.Mode != value)
                {
                    Information.Mode = value;
                }
            }
        }

        public BundlePurpose Purpose
        {
            get;
            set;
        }

        public BatchServiceProperty ServiceProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Stored through SetValue, so BatchObejct must be a DependencyObject. Reads and writes are
        /// therefore bound to the thread that created the service.
        /// </summary>
        public BatchServiceState State
        {
            get
            {
                return (BatchServiceState)GetValue(StateProperty);
            }
            set
            {
                SetValue(StateProperty, value);
            }
        }

        public BatchServiceSaveFailReason SaveFailReason
        {
            get
            {
                return (BatchServiceSaveFailReason)GetValue(SaveFailReasonProperty);
            }
            set
            {
                SetValue(SaveFailReasonProperty, value);
            }
        }

        public BatchServiceType Type
        {
            get
            {
                return Information.Type;
            }
            set
            {
                if (Information.Type != value)
                {
                    Information.Type = value;
                }
            }
        }

        public string FolderPath
        {
            get { return Information.FolderPath; }
            set
            {
                if (Information.FolderPath != value)
                {
                    Information.FolderPath = value;
                }
            }
        }

        public string FileName
        {
            get { return Information.FileName; }
            set
            {
                if (Information.FileName != value)
                {
                    Information.FileName = value;
                }
            }
        }

        /// <summary>
        /// Read-only here; the path is composed inside BatchInformation, presumably from FolderPath
        /// and FileName.
        /// </summary>
        public string FilePath
        {
            get { return Information.FilePath; }
        }

        public int ItemsCount
        {
            get { return Information.ItemsCount; }
            set
            {
                if (Information.ItemsCount != value)
                {
                    Information.ItemsCount = value;
                }
            }
        }

        public int AccountCount
        {
            get { return Information.AccountCount; }
            set
            {
                if (Information.AccountCount != value)
                {
                    Information.AccountCount = value;
                }
            }
        }

        public long FileSize
        {
            get { return Information.FileSize; }
            set
            {
                if (Information.FileSize != value)
                {
                    Information.FileSize = value;
                }
            }
        }

        public int ImportingItemsCount
        {
            get
            {
                return (int)GetValue(ImportingItemsCountProperty);
            }
            set
            {
                SetValue(ImportingItemsCountProperty, value);
            }
        }

        /// <summary>
        /// Reaches through Information.BNRInformation, so a null BNRInformation makes both get and
        /// set throw.
        /// </summary>
        public string BnRType
        {
            get { return Information.BNRInformation.BnRType; }
            set
            {
                if (Information.BNRInformation.BnRType != value)
                {
                    Information.BNRInformation.BnRType = value;
                }
            }
        }

        public string BnRVersion
        {
            get { return Information.BNRInformation.BnRVersion; }
            set
            {
                if (Information.BNRInformation.BnRVersion != value)
                {
                    Information.BNRInformation.BnRVersion = value;
                }
            }
        }

        /// <summary>
        /// Unlike most setters here, BnRPlatform and BnRIMEI write without first comparing against
        /// the current value.
        /// </summary>
        public string BnRPlatform
        {
            get { return Information.BNRInformation.BnRPlatform; }
            set
            {
                Information.BNRInformation.BnRPlatform = value;
            }
        }

        public string BnRIMEI
        {
            get { return Information.BNRInformation.BnRIMEI; }
            set
            {
                Information.BNRInformation.BnRIMEI = value;
            }
        }
        
        /// <summary>
        /// The comparison is by reference, so a different list instance with identical content
        /// still replaces the stored list.
        /// </summary>
        public List<BnRApplicationInfo> AppInfoList
        {
            get
            {
                return Information.AppInfoList;
            }
            set
            {
                if ( Information.AppInfoList != value )
                {
                    Information.AppInfoList = value;
                }
            }
        }
        
        public long ImportingFileSize
        {
            get
            {
                return (long)GetValue(ImportingFileSizeProperty);
            }
            set
            {
                SetValue(ImportingFileSizeProperty, value);
            }
        }

        /// <summary>
        /// EndBatchService reads this service's State to choose between Successed, PartialSuccess
        /// and Fail. A null value counts as "no related service".
        /// </summary>
        public BatchService RelatedService
        {
            get;
            set;
        }

        public IDeviceHost DeviceHost
        {
            get;
            set;
        }

        public IDeviceHost otherDeviceHost
        {
            get;
            set;
        }

        public IProgressManager ProgressManager
        {
            get;
            set;
        }

        /// <summary>
        /// Raised at the end of EndBatchService with the caller's resultState and the derived
        /// SaveFailReason, not the raw reason argument.
        /// </summary>
        public event BatchServiceEventHandler BatchItemImportExport_Finished;

        #region Construct Interface

        /// <summary>
        /// Creates Information first, so the forwarding properties are usable right after
        /// construction.
        /// </summary>
        public BatchService()
        {
            Information = new BatchInformation();
        }

        public virtual void Import()
        {
        }

        public virtual void Export()
        {
        }

        public virtual void Cancel()
        {
        }

        public virtual void ExportToOtherDevice(IDeviceHelper deviceHelper)
        {
        }

        /// <summary>
        /// Host and progress manager are stored before the state changes. Resetting SaveFailReason
        /// to None clears any reason left from an earlier run of the same instance.
        /// </summary>
        public virtual void Init(IDeviceHost deviceHost, IProgressManager progressManager)
        {
            SetDeviceHost(deviceHost);
            SetProgressManager(progressManager);
            State = BatchServiceState.Ing;
            SaveFailReason = BatchServiceSaveFailReason.None;
        }

        public void SetDeviceHost(IDeviceHost deviceHost)
        {
            this.DeviceHost = deviceHost;
        }

        public void SetProgressManager(IProgressManager progressManager)
        {
            this.ProgressManager = progressManager;
        }

        /// <summary>
        /// These flags are static members of the local services, so clearing them affects every
        /// batch service, not only this one.
        /// </summary>
        public void ResetVariableValuesForFailCaseSTATUS_COMPUTER_ERROR_LOAD()
        {
            CalendarLocalService.IsCalendarComputerErrorLoad = false;
            PhonebookLocalService.IsPhonebookComputerErrorLoad = false;
            SMemoLocalService.IsSmemoComputerErrorLoad = false;
            SNoteLocalService.IsSnoteComputerErrorLoad = false;
            MessageLocalService.IsMessageComputerErrorLoad = false;
            MtpUtilDataLocalService.IsMtpUtilDataComputerErrorLoad = false;
            MyDiaryLocalService.IsMyDiaryComputerErrorLoad = false;
            TimetableLocalService.IsTimeTableComputerErrorLoad = false;
            MemoLocalService.IsMemoComputerErrorLoad = false;
        }

        public void ResetVariableValuesForFailCaseSTATUS_COMPUTER_ERROR_SAVE()
        {
            CalendarLocalService.IsCalendarComputerErrorSave = false;
            PhonebookLocalService.IsPhonebookComputerErrorSave = false;
            SMemoLocalService.IsSmemoComputerErrorSave = false;
            SNoteLocalService.IsSnoteComputerErrorSave = false;
            MessageLocalService.IsMessageComputerErrorSave = false;
            MtpUtilDataLocalService.IsMtpUtilDataComputerErrorSave = false;
            MyDiaryLocalService.IsMyDiaryComputerErrorSave = false;
            TimetableLocalService.IsTimeTableComputerErrorSave = false;
            MemoLocalService.IsMemoComputerErrorSave = false;
        }
        
        /// <summary>
        /// Covers eight services with no Timetable flag, which matches the set tested in
        /// EndBatchService.
        /// </summary>
        public void ResetVariableValuesForFailCaseSTATUS_COMPUTER_ERROR_UNKNOWN()
        {
            CalendarLocalService.IsCalendarComputerErrorUnknown = false;
            PhonebookLocalService.IsPhonebookComputerErrorUnknown = false;
            SMemoLocalService.IsSmemoComputerErrorUnknown = false;
            SNoteLocalService.IsSnoteComputerErrorUnknown = false;
            MessageLocalService.IsMessageComputerErrorUnknown = false;
            MtpUtilDataLocalService.IsMtpUtilDataComputerErrorUnknown = false;
            MemoLocalService.IsMemoComputerErrorUnknown = false;
            MyDiaryLocalService.IsMyDiaryComputerErrorUnknown = false;
        }
        /// <summary>
        /// Each shared static error condition is turned into a flag on this instance and then
        /// cleared, so the next batch starts without stale statics. The instance flags are only
        /// ever set here, never cleared. Returns true only when a Finished handler is attached.
        /// State and SaveFailReason are updated either way.
        /// </summary>
        protected bool EndBatchService(BatchServiceResultState resultState, BatchServiceSaveFailReason saveFailReason)
        {
            // Latches the no-app condition reported by AsyncObex and clears the shared flag.
            if (AsyncObex.IsNoApp)
            {
                _isNoApp = true;
                AsyncObex.IsNoApp = false;
            }
            // Any one of the nine load flags being set is enough; all nine are then cleared
            // together.
            if (CalendarLocalService.IsCalendarComputerErrorLoad || PhonebookLocalService.IsPhonebookComputerErrorLoad || SMemoLocalService.IsSmemoComputerErrorLoad || SNoteLocalService.IsSnoteComputerErrorLoad || MessageLocalService.IsMessageComputerErrorLoad || MtpUtilDataLocalService.IsMtpUtilDataComputerErrorLoad || MyDiaryLocalService.IsMyDiaryComputerErrorLoad || TimetableLocalService.IsTimeTableComputerErrorLoad || MemoLocalService.IsMemoComputerErrorLoad)
            {
                _isComputerErrorLoad = true;
                ResetVariableValuesForFailCaseSTATUS_COMPUTER_ERROR_LOAD();
            }
            if (CalendarLocalService.IsCalendarComputerErrorSave || PhonebookLocalService.IsPhonebookComputerErrorSave || SMemoLocalService.IsSmemoComputerErrorSave || SNoteLocalService.IsSnoteComputerErrorSave || MessageLocalService.IsMessageComputerErrorSave
                || MemoLocalService.IsMemoComputerErrorSave
                || MtpUtilDataLocalService.IsMtpUtilDataComputerErrorSave || MyDiaryLocalService.IsMyDiaryComputerErrorSave || TimetableLocalService.IsTimeTableComputerErrorSave)
            {
                _isComputerErrorSave = true;
                ResetVariableValuesForFailCaseSTATUS_COMPUTER_ERROR_SAVE();
            }
            // The Unknown flags are tested after the save group, and the save reset leaves them
            // untouched.
            if (PhonebookLocalService.IsPhonebookComputerErrorUnknown || CalendarLocalService.IsCalendarComputerErrorUnknown || SMemoLocalService.IsSmemoComputerErrorUnknown || SNoteLocalService.IsSnoteComputerErrorUnknown || MessageLocalService.IsMessageComputerErrorUnknown || MemoLocalService.IsMemoComputerErrorUnknown || MtpUtilDataLocalService.IsMtpUtilDataComputerErrorUnknown || MyDiaryLocalService.IsMyDiaryComputerErrorUnknown)
            {
                _isComputerErrorUnknown = true;
                ResetVariableValuesForFailCaseSTATUS_COMPUTER_ERROR_UNKNOWN();
            }
            // A timeout from any of the three sources sets CheckIsObexTimeOut, and all three
            // sources are cleared at once.
            if (MtpUtilDataDeviceService.isObexTimeOut_MtpUtilDataDeviceService || AsyncObex.isObexTimeOut_AsyncObex || Kies.Common.DeviceService.DeviceHelper.isObexTimeOut_DevHelper)
            {
                CheckIsObexTimeOut = true;
                MtpUtilDataDeviceService.isObexTimeOut_MtpUtilDataDeviceService= false;
                AsyncObex.isObexTimeOut_AsyncObex= false;
                Kies.Common.DeviceService.DeviceHelper.isObexTimeOut_DevHelper = false;
                
            }
            // A memory-full report from either the core engine or the device helper sets
            // _isDeviceMemoryFull, and both sources are cleared.
            if(CoreDataEngine.isDeviceMemoryFull || Kies.Common.DeviceService.DeviceHelper.isDeviceMemoryFull)
            {
                _isDeviceMemoryFull = true;
                CoreDataEngine.isDeviceMemoryFull = false;
                Kies.Common.DeviceService.DeviceHelper.isDeviceMemoryFull = false;
            }
            if(CoreDataEngine.isErrorObex|| Kies.Common.DeviceService.DeviceHelper.isErrorObex)
            {
                _isErrorObex = true;
                CoreDataEngine.isErrorObex= false;
                Kies.Common.DeviceService.DeviceHelper.isErrorObex = false;
            }
            #region Global State 설정
            
            // Worked example: resultState Successed while RelatedService.State is Fail gives
            // PartialSuccess, and with no related service it gives Successed. A resultState
            // outside the four handled values leaves State as it was.
            if (resultState == BatchServiceResultState.Successed)
            {
                if (RelatedService == null || RelatedService.State == BatchServiceState.Successed)
                {
                    State = BatchServiceState.Successed;
                }
                else
                {
                    State = BatchServiceState.PartialSuccess;
                }
            }
            else if (resultState == BatchServiceResultState.Fail)
            {
                // NoDataToSave turns a Fail into Successed whatever the related service did.
                // Otherwise a Fail paired with a successful related service becomes
                // PartialSuccess.
                if (saveFailReason == BatchServiceSaveFailReason.NoDataToSave)
                {
                    State = BatchServiceState.Successed;
                }
                else if (RelatedService == null || RelatedService.State != BatchServiceState.Successed)
                {
                    State = BatchServiceState.Fail;
                }
                else
                {
                    State = BatchServiceState.PartialSuccess;
                }
            }
            else if (resultState == BatchServiceResultState.PartialSuccess)
            {
                State = BatchServiceState.PartialSuccess;
            }
            else if (resultState == BatchServiceResultState.Cancel)
            {
                State = BatchServiceState.Cancel;
            }

            // Worked example: State PartialSuccess with reason None stores PartialSuccess, while
            // reason PartialSuccessMaxcount is kept as given. For Fail with NoDataToSave, State is
            // Successed and SaveFailReason stays NoDataToSave.
            SaveFailReason = (State == BatchServiceState.PartialSuccess) &&
                             (saveFailReason != BatchServiceSaveFailReason.PartialSuccessMaxcount)
                                 ? BatchServiceSaveFailReason.PartialSuccess
                                 : saveFailReason;
            #endregion

            // Logs the saveFailReason argument as received, which can differ from the derived
            // SaveFailReason property.
            OBRARENLogger.Log(string.Format("EndBatchService : {0} : {1} : {2}/{3}",Type, saveFailReason, ImportingItemsCount, ItemsCount));

            if (BatchItemImportExport_Finished == null)
            {
                return false;
            }
            
            BatchItemImportExport_Finished(resultState, SaveFailReason);
            return true;
        }

        /// <summary>
        /// Walks every connected device and, for a data store name containing CALENDAR or TASK,
        /// makes sure the matching group table exists in that device's mirror database. CALENDAR is
        /// checked first, so a name containing both is treated as calendar. Any failure uses break,
        /// which ends the loop for all remaining devices, not just the current one.
        /// </summary>
        public void AddCalendarTodoGroupToMirrorDB(string dataStore)
        {
            IList<IDeviceInfo> connectedDeviceList = DeviceHost.PluginHost.DeviceCenter.GetConnectedDeviceList();

            for (int i = 0; i < connectedDeviceList.Count; i++)
            {
                var deviceHelper = DeviceHost.PluginHost.DeviceCenter.GetDeviceHelper(connectedDeviceList[i]);
                Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection pcLinkConnection = null;
                if (DeviceHost != null && deviceHelper != null)
                {
                    pcLinkConnection = (Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection)deviceHelper.Device.GetPCLinkConnection();
                }

                if ((dataStore.Contains("CALENDAR") && IsCalendarGroupMakeInMirrorDB == false) || (dataStore.Contains("TASK") && IsTaskGroupMakeInMirrorDB == false) )
                {
                    if (pcLinkConnection != null)
                    {
                        // The mirror database file is named by the connection ID zero-padded to
                        // eight digits, so ID 42 gives "00000042.dat" under the application data
                        // path. It is opened through the Jet OLE DB 4.0 provider.
                        string filePath = string.Format(PimsEnvironment._appDataPath + "\\{0:D8}.dat", pcLinkConnection.DeviceConnectionID);
                        string connectionstring = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source="+ filePath;;

                        string strGroupTable = string.Empty;
                        string strGroupCreateQuery = string.Empty;
                        DeviceDataProvider mirrordb = null;
                        // The table name and the model-specific column list both come from the
                        // data provider's model DB properties for the chosen store.
                        if (dataStore.Contains("CALENDAR"))
                        {
                            strGroupTable = "CALENDAR_GROUP";
                            mirrordb = DeviceDataProvider.CreateCalendarInstance(pcLinkConnection);
                            strGroupCreateQuery = mirrordb.GetModelDBProperty("Schedule.schema.CALENDAR_GROUP.createTable");
                        }
                        else if (dataStore.Contains("TASK"))
                        {
                            strGroupTable = "TASK_GROUP";
                            mirrordb = DeviceDataProvider.CreateTaskInstance(pcLinkConnection);
                            strGroupCreateQuery = mirrordb.GetModelDBProperty("TASK.schema.TASK_GROUP.createTable");
                        }

                        // Without a provider, or if Init throws, the method stops processing
                        // devices entirely, and the done flags stay false so a later call tries
                        // again.
                        try
                        {
                            if (mirrordb != null)
                            {
                                mirrordb.Init(pcLinkConnection);
                            }
                            else
                                break;
                        }
                        catch (Exception e)
                        {
                            KiesLogger.Log(string.Format("[SYNC] Init DataProvider Fail in ReloadMetadataforCheckAccount - {0}",e.ToString()));
                            break;
                        }

                        string queryExisted = string.Format("SELECT MSysObjects.Name, MSysObjects.Type FROM MSysObjects WHERE (MSysObjects.Name={0}) AND (MSysObjects.Type=1)",strGroupTable);
                        // Builds a table with an auto-number ID starting at 1 and stepping by 1,
                        // plus SUID and ACTION_FLAG, followed by the model fragment. For calendar
                        // this reads "CREATE TABLE CALENDAR_GROUP ( ID COUNTER(1, 1), SUID
                        // INTEGER, ACTION_FLAG INTEGER, <fragment> )".
                        string queryGroupTableCreate = string.Format("CREATE TABLE {0} ( ID COUNTER(1, 1), SUID INTEGER, ACTION_FLAG INTEGER, {1} )", strGroupTable, strGroupCreateQuery);
                        bool bGroupTableExisted = false;

                        using (System.Data.OleDb.OleDbConnection client = new System.Data.OleDb.OleDbConnection(connectionstring))
                        {
                            try
                            {
                                System.Data.OleDb.OleDbCommand command = new System.Data.OleDb.OleDbCommand(queryExisted, client);
                                client.Open();
                                // Existence is decided from the schema rows of
                                // GetSchema("Tables"), where column index 2 holds TABLE_NAME.
                                DataTable dtTables = client.GetSchema("Tables");
                                command.Dispose();
                                foreach (DataRow tableinfo in dtTables.Rows)
                                {
                                    if (tableinfo.ItemArray[2].ToString() == strGroupTable)
                                    {
                                        bGroupTableExisted = true;
                                        break;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                KiesLogger.Log(e.Message);
                                break;
                            }
                            

                            try
                            {
                                // Creating only when absent lets repeated calls run without
                                // failing on a table that already exists.
                                if (!bGroupTableExisted)
                                {
                                    System.Data.OleDb.OleDbCommand createGroupOleDbCommand = new System.Data.OleDb.OleDbCommand(queryGroupTableCreate, client);
                                    createGroupOleDbCommand.ExecuteNonQuery();
                                    createGroupOleDbCommand.Dispose();
                                }
                            }
                            catch (Exception e)
                            {
                                KiesLogger.Log(e.Message);
                                break;
                            }
                           
                            client.Close();
                            client.Dispose();

                            // The done flag is set only while handling the last device index. An
                            // early break therefore leaves it false, and once it is true, later
                            // calls on this instance skip all work for that store.
                            if (dataStore.Contains("CALENDAR") && connectedDeviceList.Count == i + 1)
                            {
                                IsCalendarGroupMakeInMirrorDB = true;
                            }
                            else if (dataStore.Contains("TASK") && connectedDeviceList.Count == i + 1)
                            {
                                IsTaskGroupMakeInMirrorDB = true;
                            }
                        }
                        mirrordb.Dispose();
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// Instance flags latched by EndBatchService and left public so callers can inspect them
        /// after the Finished event. Nothing in this class resets them.
        /// </summary>
        public bool _isNoApp;
        public bool _isLocalMemoryFull;
        public bool _isComputerErrorLoad;
        public bool _isComputerErrorSave;
        public bool _isComputerErrorUnknown;
        public bool _isDeviceMemoryFull;
        /// <summary>
        /// Static, so this value is shared by every batch service instance.
        /// </summary>
        public static bool _isMemoryFullBackupApp = false;
        public static bool _isUserCancel = false;
        public bool isMemoryFullBackupApp;
        public bool CheckIsObexTimeOut;
        public bool _isErrorObex;

        /// <summary>
        /// Per instance, so a new service object checks the mirror databases again.
        /// </summary>
        public bool IsCalendarGroupMakeInMirrorDB;
        public bool IsTaskGroupMakeInMirrorDB;

        /// <summary>
        /// Cache behind the DeviceHelper property; it is filled only once a non-null DeviceHost
        /// supplies a helper.
        /// </summary>
        private IDeviceHelper _deviceHelper;

        private uint _checkedItems;
        private uint _currentIndex;
        
    }
}
