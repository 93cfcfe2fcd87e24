/*
 * Restores backed-up contacts or calendar entries onto a connected handset by merging them with
 * what the handset already holds. RestorePims picks a device service for the content type, hooks
 * OnStateChangedHandler to it and initializes it. The service's state changes then drive the flow:
 * Ready triggers a load, Loaded merges the stored restore payload into the handset items and asks
 * to save, and Saved or a failure state raises BackupRestoreEvent. Phonebook merging renumbers
 * each restored contact and its group links into the handset's ID space, while calendar merging
 * keeps only restored entries, adjusted to the handset's supported alarm and recurrence settings.
 * The current service, category and payload are shared fields, so one restore runs per instance at
 * a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.Services.DeviceDataServiceImpl.Phonebook;


namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class BackupRestoreService
    {

        #region Fields

        /// <summary>
        /// Connection whose Parent device and two-phone settings are used when a service is
        /// created.
        /// </summary>
        private IDeviceConnection _connection;

        /// <summary>
        /// Device service for the restore in progress; RestorePims replaces it and KillService sets
        /// it to null.
        /// </summary>
        private IService Service;

        private PROFILECATEGORY_DEVICE _currentCatogory;

        /// <summary>
        /// Echoed in every BackupRestoreEvent raised for the current restore.
        /// </summary>
        private BackupRestoreContent _currentContentType;

        /// <summary>
        /// Starts with an empty delegate so the event can be raised without a null check even when
        /// nobody has subscribed.
        /// </summary>
        public event EventHandler<BackupRestoreEventArgs> BackupRestoreEvent = delegate { };

        /// <summary>
        /// Backup payload handed to RestorePims, kept until the handset's items have been loaded
        /// and merged; KillService clears it.
        /// </summary>
        private object restoreData;

        private IDeviceProfile _deviceprofile;

        /// <summary>
        /// Built by MergeData from the handset's device profile and used by AnnexPhonebookItem to
        /// convert each restored contact, so it must be set before any contact is annexed.
        /// </summary>
        private PhonebookProfile _profile;

        #endregion Fields

        #region Public Types

        /// <summary>
        /// Merge modes for AnnexPhonebookData, which only tells OverWrite apart from the rest;
        /// MergeData always passes AddNew.
        /// </summary>
        public enum ProcessType{
            None             = 0x00000000, // 0x0
            AddNew           = 0x00000001, // 1
            OverWrite        = 0x00000002, // 2
            DoNothing        = 0x00000003  // 3
        }

        #endregion Public Types

        #region Constructors

        public BackupRestoreService(IDeviceConnection con)
        {
            _connection = con;
        }

        #endregion Constructors

        #region Methods

        #region Public Methods

        /// <summary>
        /// Starts a restore: any earlier service is disposed first, a new one is created for the
        /// content's category, and Initialize is called last, after the handlers and payload are in
        /// place, because the rest of the work runs from OnStateChangedHandler as the service
        /// changes state. Categories with no service here, such as message or file, end at once
        /// with a Failed event.
        /// </summary>
        public void RestorePims(object data, BackupRestoreContent contentType, OnNotify OnNotifyHandler)
        {
            try
            {
                IDevice device = _connection.Parent;
            
                _currentContentType =  contentType;
                _currentCatogory = GetCategory(contentType);

                if (Service != null)
                    KillService();
                Service = CreateDeviceService(_currentCatogory, device);

                // Null here means CreateDeviceService has no service for the category; the caller
                // learns of it only through the Failed event.
                if (Service == null) //Support function is disabled, We not consider.
                {
                    BackupRestoreEventArgs arg = new BackupRestoreEventArgs(BackupRestoreMode.Restore);
                    arg.BnRContent = _currentContentType;
                    arg.BnRState = BackupRestoreState.Failed;
                    BackupRestoreEvent(this, arg);
                    return;
                }

                Service.OnStateChangedHandler = OnStateChangedHandler;
                Service.OnNotifyHandler = OnNotifyHandler;
                restoreData = data;
                Service.Initialize();
            }
            catch (Exception e)
            {
                // WriteError logs and then rethrows, so the caller still receives the exception.
                WriteError(e);
            }
        }
                
        /// <summary>
        /// Does by hand what the Loaded state does: fetches the handset's current items, merges the
        /// restore payload into them and saves, or reports Success when the merge gives null. Does
        /// nothing when no restore is running.
        /// </summary>
        public void RequestSave()
        {
            if (Service == null)
                return;

            LoadedData = Service.GetItems();

            int addedNum = 0;
            object data = LoadedData;

            object dst = this.restoreData;
            object src = null;
            if (_currentCatogory == PROFILECATEGORY_DEVICE.UNICA_PROFILECATEGORY_PHONEBOOK)
            {
                // The restore payload goes in as the first argument and the handset items as the
                // second, the same order the Loaded state uses.
                src = MergeData(dst, data, Service.DeviceProfileForApp, ref addedNum);
            }
            else //must be (this._profileCategory == ProfileCategory.PIM_CALENDAR)
            {
                // Every category other than phonebook takes the calendar merge, which casts both
                // sides to CalendarItems.
                src = MergeCalendar(dst, data);
            }

            if (src != null)
            {
                Service.RequestSaveData(src);
            }
            else
            {
                BackupRestoreEventArgs arg = new BackupRestoreEventArgs(BackupRestoreMode.Restore);
                arg.BnRContent = _currentContentType;
                arg.BnRState = BackupRestoreState.Success;
                BackupRestoreEvent(this, arg);
            }
        }

        public void RequestLoad()
        {
            if (Service == null)
                return;

            Service.RequestLoadData();
        }

        public void Cancel()
        {
            if (Service == null)
                return;

            Service.RequestCancelData();
        }

        /// <summary>
        /// Holds the handset's items as last fetched by RequestSave or the Loaded state, before any
        /// merge.
        /// </summary>
        public object LoadedData { get; set; }

        /// <summary>
        /// Clears the payload before disposing the service. Expects Service to be set, which
        /// RestorePims checks before calling it; if Dispose throws, Service stays set and the
        /// exception is rethrown.
        /// </summary>
        public void KillService()
        {
            try
            {
                restoreData = null;
                Service.Dispose();
                Service = null;
            }
            catch (Exception e)
            {
                WriteError(e);
            }
        }

        /// <summary>
        /// Drives the restore from the service's state changes, reading the state from the Service
        /// field rather than the arguments. Ready leads to a load, Loaded to merge and save, Saved
        /// to Success, and ToBeReset or ToSave to Failed; any other state does nothing.
        /// </summary>
        public virtual void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLine("OnStateChangedHandler() - Service State : " + state.ToString());
                DebugLog("OnStateChangedHandler()");

                if (Service.State == ServiceState.Ready)
                {
                    Service.RequestLoadData();
                }
                else if (Service.State == ServiceState.Loaded)
                {
                    LoadedData = Service.GetItems();

                    int addedNum = 0;
                    object src = LoadedData;
                    object dst = this.restoreData;

                    object data = null;
                    if (_currentCatogory == PROFILECATEGORY_DEVICE.UNICA_PROFILECATEGORY_PHONEBOOK)
                    {
                        // MergeData returns a copy of the handset list with the restored contacts
                        // appended, so the save request carries both.
                        data = MergeData(dst, src, Service.DeviceProfileForApp, ref addedNum);
                    }
                    else //must be (this._profileCategory == ProfileCategory.PIM_CALENDAR)
                    {
                        data = MergeCalendar(dst, src);
                    }

                    // When the merge gives null no save is requested and the restore is reported
                    // as Success at once.
                    if (data != null)
                    {
                        Service.RequestSaveData(data);
                    }
                    else
                    {
                        BackupRestoreEventArgs arg = new BackupRestoreEventArgs(BackupRestoreMode.Restore);
                        arg.BnRContent = _currentContentType;
                        arg.BnRState = BackupRestoreState.Success;
                        BackupRestoreEvent(this, arg);
                    }
                }
                else if (Service.State == ServiceState.Saved)
                {
                    BackupRestoreEventArgs arg = new BackupRestoreEventArgs(BackupRestoreMode.Restore);
                    arg.BnRContent = _currentContentType;
                    arg.BnRState = BackupRestoreState.Success;
                    BackupRestoreEvent(this, arg);
                }
                else if ((Service.State == ServiceState.ToBeReset) ||
                         (Service.State == ServiceState.ToSave))
                {
                    BackupRestoreEventArgs arg = new BackupRestoreEventArgs(BackupRestoreMode.Restore);
                    arg.BnRContent = _currentContentType;
                    arg.BnRState = BackupRestoreState.Failed;
                    BackupRestoreEvent(this, arg);
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        /// <summary>
        /// Maps backup content to a device category; content with no case here falls back to
        /// phonebook. Music and picture content share the file category.
        /// </summary>
        private PROFILECATEGORY_DEVICE GetCategory(BackupRestoreContent contentType)
        {
            PROFILECATEGORY_DEVICE category = PROFILECATEGORY_DEVICE.UNICA_PROFILECATEGORY_PHONEBOOK;

            switch (contentType)
            {
                case BackupRestoreContent.Contact:
                    category = PROFILECATEGORY_DEVICE.UNICA_PROFILECATEGORY_PHONEBOOK;
                    break;
                case BackupRestoreContent.Schedule:
                    category = PROFILECATEGORY_DEVICE.UNICA_PROFILECATEGORY_CALENDAR;
                    break;
                case BackupRestoreContent.Message:
                    category = PROFILECATEGORY_DEVICE.UNICA_PROFILECATEGORY_MESSAGE;
                    break;
                case BackupRestoreContent.CATEGORY_MUSIC:
                case BackupRestoreContent.Picture:
                    category = PROFILECATEGORY_DEVICE.UNICA_PROFILECATEGORY_FILE;
                    break;
            }
            return category;
        }

        /// <summary>
        /// Builds the phonebook or calendar service with the restore flag set; any other category
        /// yields null. For phonebook, Both and Secondary two-phone modes are copied from the
        /// connection, any other mode becomes Primary, and Primary is also used when the connection
        /// has no two-phone support.
        /// </summary>
        private IService CreateDeviceService(PROFILECATEGORY_DEVICE _profileCategory, IDevice device)
        {
            IService ret = null;
            try
            {
                // The local shadows the field of the same name and refers to the same connection.
                IDeviceConnection _connection = this._connection; 
                
                bool restoreCommand = true;
                if (_profileCategory == PROFILECATEGORY_DEVICE.UNICA_PROFILECATEGORY_PHONEBOOK)
                {
                    ret = new PhonebookDeviceService(_connection, null, restoreCommand);
                    ret.TwoPhoneSupport = _connection.TwoPhoneSupport;
                    ret.TwoPhoneService = _connection.TwoPhoneService;
                    if (_connection.TwoPhoneSupport)
                    {
                        //required two phone to set two phone mode
                        //set TwoPhoneMode
                        if (_connection.CurrentTwoPhoneMode == TwoPhoneMode.Both)
                            ret.TwoPhoneMode = TwoPhoneModeType.Both;
                        else if (_connection.CurrentTwoPhoneMode == TwoPhoneMode.Secondary)
                            ret.TwoPhoneMode = TwoPhoneModeType.Secondary;
                        else
                            ret.TwoPhoneMode = TwoPhoneModeType.Primary;
                    }
                    else
                    {
                        //not required two phone
                        //set TwoPhoneMode Primary
                        ret.TwoPhoneMode = TwoPhoneModeType.Primary;
                    }
                }
                else if (_profileCategory == PROFILECATEGORY_DEVICE.UNICA_PROFILECATEGORY_CALENDAR)
                {
                    ret = new CalendarDeviceService(_connection, null, restoreCommand, false);
                }
            }
            catch (Exception e)
            {
                WriteError(e);
            }
            return ret;
        }

        #endregion Public Methods

        #region Non-public Methods

        /// <summary>
        /// Here src is the restore payload and dst the handset's loaded items. The result starts as
        /// a copy of the handset list with its items removed, keeping the handset's
        /// SupportDataFields, and is then filled only with restored entries. Entries with an empty
        /// Type are dropped; a non-empty Type must parse as an integer, or int.Parse throws.
        /// </summary>
        private object MergeCalendar(object src, object dst)
        {
            CalendarItems resultItems = (dst as CalendarItems).Clone() as CalendarItems;
            resultItems.Items.Clear();

            foreach (CalendarItem ci in (src as CalendarItems).Items)
            {
                if (!string.IsNullOrEmpty(ci.Type))
                {
                    // Example: Type "1" becomes SCHTYPE_MEETING, and the first support entry with
                    // that TypeValue is used; no such entry gives null.
                    var supportFileInfo = GetSupportData(resultItems.SupportDataFields, GetScheduleType(int.Parse(ci.Type)));

                    // Only items of CalendarType Calendar are checked against the handset's
                    // support data, and only when it lists their schedule type; other items are
                    // added as they are.
                    if (ci.CalendarType != CalendarEnumType.CALENDARTYPE_SCHEDULE || supportFileInfo == null || ValidationCalendarItem(supportFileInfo, ci))
                    {
                        resultItems.Items.Add(ci);
                    }
                }
            }

            return resultItems;
        }

        /// <summary>
        /// Normalizes a schedule item in place against the handset's support data and always
        /// returns true, so in MergeCalendar it changes the item rather than filtering it. The
        /// alarm type becomes "None" when the alert type is unsupported; an empty or unsupported
        /// recurrence type becomes "0".
        /// </summary>
        private bool ValidationCalendarItem(SupportDataFieldWrapper supportDataWrapper, CalendarItem item)
        {
            if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE && !IsSupportAlarmType(supportDataWrapper, item))
                item.AlarmType = "None";

            if (string.IsNullOrEmpty(item.RecurrenceType))
                item.RecurrenceType = "0";
            else if (!IsSupportRecurrenceType(supportDataWrapper, item))
                item.RecurrenceType = "0";

            CustomSupportType cs = supportDataWrapper.SupportDataField.repeatInfoDictionary;
            // Repeat capabilities are looked up by the localized recurrence name; type "4" has no
            // case in GetRecurrenceTypeString, so it is looked up under the None name.
            RepeatSupportType rt = cs.GetValue(GetRecurrenceTypeString(item.RecurrenceType));

            if (!rt.RecurrenceEvery)
                item.RecurrenceEvery = 0;

            // RecurrenceFlag survives only for weekly ("2") with day-of-week support or type "4"
            // with month support; every other type clears it. Example: a weekly item on a handset
            // without day-of-week support keeps type "2" but gets flag 0.
            if (item.RecurrenceType == "2")
            {
                if (!rt.RecurrenceDayOfWeek)
                    item.RecurrenceFlag = 0;
            }
            else if (item.RecurrenceType == "4")
            {
                if (!rt.RecurrenceMonth)
                    item.RecurrenceFlag = 0;
            }
            else
            {
                item.RecurrenceFlag = 0;
            }

            return true;
        }

        /// <summary>
        /// Compares the item's alert type, as text, with each supported alarm value; an exception
        /// while reading the list is traced and the answer is false.
        /// </summary>
        private bool IsSupportAlarmType(SupportDataFieldWrapper supportDataWrapper, CalendarItem item)
        {
            bool ret = false;
            try
            {
                foreach (AlarmInfoData alarmInfo in supportDataWrapper.SupportDataField.AlarmInfoDatas)
                {
                    if (item.AlarmAlertType.ToString().Equals(alarmInfo.Value))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message + e.StackTrace);
            }
            return ret;
        }

        /// <summary>
        /// Recurrence support is matched by localized display name, so RecurrenceTypesArray must
        /// hold the same resource strings GetRecurrenceTypeString returns.
        /// </summary>
        private bool IsSupportRecurrenceType(SupportDataFieldWrapper supportDataWrapper, CalendarItem item)
        {
            bool ret = false;
            string type = GetRecurrenceTypeString(item.RecurrenceType);
            foreach (string str in supportDataWrapper.SupportDataField.RecurrenceTypesArray)
            {
                if (str.Equals(type))
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps a numeric schedule type to its enum; 2 and any value not listed give
        /// CALENDAR_Untyped.
        /// </summary>
        private ScheduleEnumType GetScheduleType(int value)
        {
            ScheduleEnumType type = ScheduleEnumType.CALENDAR_Untyped;
            switch(value)
            {
                case 0:
                    type = ScheduleEnumType.CALENDAR_Untyped;
                    break;
                case 1:
                    type = ScheduleEnumType.SCHTYPE_MEETING;
                    break;
                case 3:
                    type = ScheduleEnumType.SCHTYPE_PRIVATE;
                    break;
                case 4:
                    type = ScheduleEnumType.CALENDAR_Call;
                    break;
                case 5:
                    type = ScheduleEnumType.CALENDAR_Visit;
                    break;
                case 6:
                    type = ScheduleEnumType.CALENDAR_Doc;
                    break;
                case 7:
                    type = ScheduleEnumType.CALENDAR_Seminar;
                    break;
                case 8:
                    type = ScheduleEnumType.CALENDAR_Interview;
                    break;
                case 9:
                    type = ScheduleEnumType.CALENDAR_Invite;
                    break;
                case 10:
                    type = ScheduleEnumType.CALENDAR_Hospital;
                    break;
                case 11:
                    type = ScheduleEnumType.CALENDAR_Hourses;
                    break;
                case 12:
                    type = ScheduleEnumType.CALENDAR_Taxi;
                    break;
                case 13:
                    type = ScheduleEnumType.CALENDAR_Bus;
                    break;
                case 14:
                    type = ScheduleEnumType.CALENDAR_Train;
                    break;
                case 15:
                    type = ScheduleEnumType.CALENDAR_Vessel;
                    break;
                case 16:
                    type = ScheduleEnumType.CALENDAR_Flight;
                    break;
                case 17:
                    type = ScheduleEnumType.CALENDAR_Interior;
                    break;
                case 18:
                    type = ScheduleEnumType.CALENDAR_Exterior;
                    break;
                case 19:
                    type = ScheduleEnumType.CALENDAR_Nature;
                    break;
                case 20:
                    type = ScheduleEnumType.CALENDAR_Pets;
                    break;
                case 21:
                    type = ScheduleEnumType.CALENDAR_ReliefOpportunity;
                    break;
                case 22:
                    type = ScheduleEnumType.CALENDAR_OperationArea;
                    break;
                case 23:
                    type = ScheduleEnumType.CALENDAR_Conditions;
                    break;
                case 24:
                    type = ScheduleEnumType.CALENDAR_Communication;
                    break;
                case 25:
                    type = ScheduleEnumType.CALENDAR_Administration;
                    break;
                case 26:
                    type = ScheduleEnumType.CALENDAR_Sedation;
                    break;
                case 27:
                    type = ScheduleEnumType.CALENDAR_MedicalEquipment;
                    break;
                case 28:
                    type = ScheduleEnumType.CALENDAR_OtherEquipment;
                    break;
                case 29:
                    type = ScheduleEnumType.CALENDAR_Food;
                    break;
                case 30:
                    type = ScheduleEnumType.CALENDAR_Clothing;
                    break;
                case 31:
                    type = ScheduleEnumType.CALENDAR_Shelter;
                    break;
                case 32:
                    type = ScheduleEnumType.CALENDAR_Emergency;
                    break;
                case 33:
                    type = ScheduleEnumType.CALENDAR_Monitoring;
                    break;
                case 34:
                    type = ScheduleEnumType.CALENDAR_Patient;
                    break;
                case 35:
                    type = ScheduleEnumType.CALENDAR_DPReport ;
                    break;
                case 36:
                    type = ScheduleEnumType.CALENDAR_GENReport;
                    break;
                case 37:
                    type = ScheduleEnumType.CALENDAR_BCReport;
                    break;
                case 38:
                    type = ScheduleEnumType.CALENDAR_ACReport;
                    break;
                case 39:
                    type = ScheduleEnumType.CALENDAR_DDReport;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Returns the first wrapper whose TypeValue equals type, or null when none does; list must
        /// not be null.
        /// </summary>
        private SupportDataFieldWrapper GetSupportData(List<SupportDataFieldWrapper> list, ScheduleEnumType type)
        {
            SupportDataFieldWrapper ret = null;
            foreach (SupportDataFieldWrapper item in list)
            {
                if (item.TypeValue == type)
                {
                    ret = item;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Turns a recurrence code into its localized name. Codes "0", "1", "2", "3" and "5" and
        /// the words Fortnightly, ByWeekly and EveryHundred are known; anything else gives the None
        /// name.
        /// </summary>
        private string GetRecurrenceTypeString(string type)
        {
            string ret = Res.SCH_MainWnd_None;
            switch (type)
            {
                case "0":
                    ret = Res.SCH_MainWnd_None;
                    break;
                case "1":
                    ret = Res.SCH_Recurrence_Daily;
                    break;
                case "2":
                    ret = Res.SCH_Recurrence_Weekly;
                    break;
                case "Fortnightly":
                case "ByWeekly":
                    ret = Res.SCH_MainWnd_Repeat_EveryTwoWeeks;
                    break;
                case "3":
                    ret = Res.SCH_Recurrence_Monthly;
                    break;
                case "5":
                    ret = Res.SCH_Recurrence_Yearly;
                    break;
                case "EveryHundred":
                    ret = Res.SCH_EveryHundred;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Here src is the restore payload and dst the handset's phonebook. It stores the device
        /// profile, builds the PhonebookProfile that AnnexPhonebookItem needs, appends every
        /// contact from a clone of src to dst in AddNew mode, and returns a clone of the enlarged
        /// dst. AddedNumber receives the count of appended contacts.
        /// </summary>
        public object MergeData(object src, object dst, IDeviceProfile deviceprofile, ref int AddedNumber)
        {
            var _dataFile = src as CalleVex.Common.Data.PhoneBookData;
            var dataFile = _dataFile.Clone() as PhoneBookData;
            var dataPhone = dst as PhoneBookData;
            
            var mergerData = new PhoneBookData();
            ProcessType dataProcessType = ProcessType.AddNew;
            _deviceprofile = deviceprofile;
            _profile = new CalleVex.Services.DeviceDataServiceImpl.Phonebook.PhonebookProfile(deviceprofile, null);

            // dst itself is changed by this call; the returned clone is what gets saved.
            dataPhone = AnnexPhonebookData(dataProcessType, dataFile, dataPhone, out AddedNumber);

            mergerData = dataPhone.Clone() as PhoneBookData;

            return mergerData;
        }

        /// <summary>
        /// Appends srcData's contacts to dstData and returns dstData. ret is a clone of dstData
        /// used only for reading, so appends don't disturb it. When dstData supports groups, the
        /// group lists are merged first so allNewMatchItems can translate source group IDs;
        /// otherwise dstData's group and match lists are emptied and contacts go in without group
        /// links.
        /// </summary>
        private PhoneBookData AnnexPhonebookData(ProcessType dataProcessType, PhoneBookData srcData, PhoneBookData dstData, out int addedNumber)
        {
            bool isMatch = false;
            int num = 0;
            addedNumber = 0;
            PhoneBookData ret = (PhoneBookData)dstData.Clone();
            GroupMatchItems allNewMatchItems = new GroupMatchItems();
            if (dstData.SupportGroup)
            {
                dstData.groupList = AnnexGroupList(srcData.groupList, dstData.groupList, ref allNewMatchItems);
            }
            else
            {
                if (dstData.groupList != null)
                    dstData.groupList.Clear();
                if (dstData.matchList != null)
                    dstData.matchList.Clear();
            }

            if (dataProcessType != ProcessType.OverWrite)
            {
                // In AddNew mode every source contact is annexed and counted.
                foreach (PhonebookItem itemOut in srcData.dataList)
                {
                    isMatch = false;

                    foreach (PhonebookItem itemIn in ret.dataList)
                    {
                    }

                    //if not exist the same name or same handset
                    if (isMatch == false)
                    {
                        AnnexPhonebookItem(dstData, allNewMatchItems, itemOut, srcData.matchList);
                        num++;
                    }
                    else
                    {
                        if (dataProcessType == ProcessType.AddNew)
                        {
                            AnnexPhonebookItem(dstData, allNewMatchItems, itemOut, srcData.matchList);
                            num++;
                        }
                    }
                }
            }
            else
            {
                // OverWrite mode also annexes every source contact, after calling
                // FindHighestRecordID on the destination list.
                dstData.dataList.FindHighestRecordID();
                for (int i = 0; i < srcData.dataList.Count; i++)
                {
                    for (int j = dstData.dataList.Count - 1; j >= 0; j--)
                    {
                    }
                }

                foreach (PhonebookItem item in srcData.dataList)
                {
                    AnnexPhonebookItem(dstData, allNewMatchItems, item, srcData.matchList);
                    num++;
                }
            }
            addedNumber = num;
            return dstData;
        }

        /// <summary>
        /// Returns the index of the first item with the given RecordID, or -1 when none has it.
        /// </summary>
        private int FindSameItem(PhonebookItems itemList, int id)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].RecordID == id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds the merged group list: all destination groups first, with a default group
        /// inserted at index 0 if none is marked default. Each non-default source group either maps
        /// to a destination group of the same name or is renumbered and appended. matchList is
        /// emptied and refilled with one row per non-default source group, PB_ID holding the source
        /// group ID and GROUP_ID the destination one.
        /// </summary>
        private PhoneBookGroupItems AnnexGroupList(PhoneBookGroupItems srcList, PhoneBookGroupItems dstList, ref GroupMatchItems matchList)
        {
            PhoneBookGroupItems ret = new PhoneBookGroupItems();

            bool hasDefaultGroup = false;
            foreach (PhoneBookGroupItem item in dstList)
            {
                if (!hasDefaultGroup && item.IsDefault)
                {
                    hasDefaultGroup = true;
                }
                ret.Add(item);
            }
            if (!hasDefaultGroup)
            {
                PhoneBookGroupItem pbgItem = PhoneBookGroupItem.CreateDefaultGroup(string.Empty);
                ret.Insert(0, pbgItem);
            }

            if (matchList == null)
            {
                matchList = new GroupMatchItems();
            }
            else
            {
                matchList.Clear();
            }

            bool isMatch = false;
            foreach (PhoneBookGroupItem src in srcList)
            {
                isMatch = false;
                if (src.IsDefault)
                    continue;
                foreach (PhoneBookGroupItem dst in dstList)
                {
                    if (src.GroupName == dst.GroupName)
                        {
                        GroupMacthItem data = new GroupMacthItem();
                        data.PB_ID = src.RecordID;
                        data.GROUP_ID = dst.RecordID;
                        matchList.Add(data);
                        isMatch = true;
                        break;
                    }
                }

                // Example: source group Work with ID 5 and destination Work with ID 2 give row 5
                // to 2. A source group Gym with ID 7 and no namesake gets whatever ID
                // AllocateNewRecordID returns, say 9, giving row 7 to 9; the source object itself
                // is renumbered to 9 and added.
                if (!isMatch)
                {
                    GroupMacthItem data = new GroupMacthItem();
                    data.PB_ID = src.RecordID;
                    data.GROUP_ID = ret.AllocateNewRecordID();
                    matchList.Add(data);
                    src.RecordID = data.GROUP_ID;
                    ret.Add(src);
                }
            }
            return ret;
        }

        /// <summary>
        /// Adds one contact to dstData under a fresh RecordID and copies its group links. The old
        /// ID is kept first because srcMatchItems are keyed by it. The contact is converted to what
        /// the handset profile accepts and its shortcut data weeded against dstData's list before
        /// it is added. Each link's group ID is translated through remainMatchItems. Always returns
        /// true.
        /// </summary>
        private bool AnnexPhonebookItem(PhoneBookData dstData, GroupMatchItems remainMatchItems, PhonebookItem srcItem, GroupMatchItems srcMatchItems)
        {
            //convert to valid destination data
            int oldID = srcItem.RecordID;

            srcItem.RecordID = dstData.dataList.AllocateNewRecordID();

            srcItem = _profile.ConvertValidTargetItem(srcItem);

            srcItem.WeedOutShortcutData(dstData.dataList);

            dstData.dataList.Add(srcItem);

            if (dstData.SupportGroup)
            {
                foreach (GroupMacthItem item in srcMatchItems)
                {
                    if (item.PB_ID == oldID)
                    {
                        GroupMacthItem data = new GroupMacthItem();
                        // The new ID is read from the converted item, the one actually stored.
                        data.PB_ID = srcItem.RecordID;
                        data.GROUP_ID = GetNewMatchGroupID(remainMatchItems, item.GROUP_ID);
                        dstData.matchList.Add(data);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the names of the groups linked to item through matchList, one per matching row
        /// that finds its group; null if any input is null or empty.
        /// </summary>
        private List<string> FindGroupNames(PhonebookItem item, GroupMatchItems matchList, PhoneBookGroupItems groupList)
        {
            List<string> str = new List<string>();
            if (item == null || matchList == null || matchList.Count == 0 || groupList == null || groupList.Count == 0)
            {
                return null;
            }
            foreach (GroupMacthItem itemMatch in matchList)
            {
                if (itemMatch.PB_ID == item.RecordID)
                {
                    foreach (PhoneBookGroupItem itemGroup in groupList)
                    {
                        if (itemGroup.RecordID == itemMatch.GROUP_ID)
                        {
                            str.Add(itemGroup.GroupName);
                            break;
                        }
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// True when both lists have the same count and every name in src has an equal name in dst;
        /// a null list gives false. Duplicates are not paired off, so [A, A] and [A, B] compare
        /// equal.
        /// </summary>
        private bool CompareGroupNames(List<string> src, List<string> dst)
        {
            if (src == null || dst == null)
            {
                return false;
            }
            if (src.Count != dst.Count)
            {
                return false;
            }

            int num = 0;
            foreach (string s in src)
            {
                foreach (string d in dst)
                {
                    if (s == d)
                    {
                        num++;
                        break;
                    }
                }
            }

            if (src.Count != num)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when no match row refers to the item's RecordID, meaning the item belongs to no
        /// group.
        /// </summary>
        private bool CheckNoGroupItem(PhonebookItem item, GroupMatchItems matchList)
        {
            foreach (GroupMacthItem matchItem in matchList)
            {
                if (item.RecordID == matchItem.PB_ID)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Translates a source group ID through the rows built by AnnexGroupList, where PB_ID holds
        /// the source group ID. Example: with row 7 to 9, old ID 7 gives 9; an ID with no row, or
        /// an empty list, comes back unchanged.
        /// </summary>
        private int GetNewMatchGroupID(GroupMatchItems matchList, int oldID)
        {
            if (matchList.Count == 0)
            {
                return oldID;
            }
            foreach (GroupMacthItem matchItem in matchList)
            {
                if (matchItem.PB_ID == oldID)
                {
                    return matchItem.GROUP_ID;
                }
            }
            return oldID;
        }

        private void WriteTraceLog(string msg)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "BackupRestoreService", msg));
        }

        /// <summary>
        /// Writes the message and stack trace to both logs and then rethrows, so every catch that
        /// calls it still lets the exception escape.
        /// </summary>
        private void WriteError(Exception e)
        {
            string errorMsg = string.Format("{0} : [{1}]-Message:{2}\r\n{0} : [{1}]-StacTrace:{3}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "BackupRestoreService", e.Message, e.StackTrace);
            DebugLog(errorMsg);
            WriteTraceLog(errorMsg);
            throw e;
        }

        private void DebugLog(string msg)
        {
            // Each entry carries the current service state, or an empty field when no service
            // exists.
            OBRARENLogger.Log(string.Format("{0} : [{1}][{2}]-{3}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "BackupRestoreService", Service != null ? Service.State.ToString() : "", msg), LOG_LEVEL.INFO);
        }

        #endregion Non-public Methods

        #endregion Methods

        /// <summary>
        /// Reports Uninitialized whenever no service exists, for example before RestorePims or
        /// after KillService.
        /// </summary>
        public ServiceState State {
            get {
                if (Service != null) {
                    return Service.State;
                }
                return ServiceState.Uninitialized;
            }
        }

        public OnStateChanged _stateChanged;
    }
}
