/*
 * Builds the calendar side of a connected device: it creates a CalendarItems record, fills it with
 * what the device's application profile says about events, tasks and DDay items, and registers one
 * data store per supported kind. The constructor runs the chain in order: it resolves the device
 * data service, calls GetProfileFromDevice to fill _data, reads the event, task and DDay flags
 * through IsSupportApplication, then adds the phonebook, event, DDay and task stores to the
 * inherited _dataStores. GetProfileFromDevice hands each schedule category to
 * GetProfileByDataField, which turns profile field and enum entries into a SupportType with
 * resource labels, while CheckSupportField can veto a category. When the connection has no
 * positive id, fixed fallback capabilities are written instead. GetItems hands out _data, live or
 * cloned depending on service state, and the static SetSyncAccountsInfo builds phonebook account
 * entries from device metadata.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using DeviceDataServiceLib;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Specializes the generic PIM service base for CalendarItems; everything GetItems returns
    /// lives in the inherited _data, which this class fills during construction. Profile access
    /// goes through the inherited DeviceProfileForApp property and _deviceProfileForApp field,
    /// which this class reads but never assigns.
    /// </summary>
    class CalendarDeviceService : PimsDeviceServiceBase<CalendarItems>
    {
        #region variable
        /// <summary>
        /// Category path of the event store; the same string is passed to EventDeviceDataStore as
        /// both the store name and the profile category.
        /// </summary>
        private const string DEVICEPROFILE_EVENT_CATEGORY = "Calendar";       // Event
        /// <summary>
        /// Probed with the single-argument GetFieldInfo in GetProfileFromDevice: when the app
        /// profile has an entry under this path, DeviceProfileTask is taken from the app profile
        /// and the task section is read; otherwise DeviceProfileTask stays null and the whole task
        /// section is skipped.
        /// </summary>
        private const string DEVICEPROFILE_TASK_CATEGORY = "Calendar/Todo";       // Task
        /// <summary>
        /// Same role as the task path for the DDay section: a hit makes DeviceProfileDDay non-null,
        /// and that is the only gate for reading DDay capabilities.
        /// </summary>
        private const string DEVICEPROFILE_DDAY_CATEGORY = "Calendar/DDay";
        /// <summary>
        /// Backing field for IsLoaded; nothing in this class writes it except the property setter,
        /// so it stays false until a caller sets it.
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// Filled only through the out parameters of IsSupportApplication in the constructor and
        /// then copied into _data; they stay false when the device is unsupported or the connection
        /// is null, and they decide whether the DDay and task stores are created.
        /// </summary>
        private bool _eventSupported = false;  // Event Support Flags
        private bool _ddaySupproted = false;
        private bool _taskSupported = false;   // Task Support Flags

        #region override

        #region interface IDeviceInfoCalendar

        #region property DeviceProfileDevice

        /// <summary>
        /// Profile fetched under the name "Device" by GetProfileFromDevice; its item 4 supplies
        /// CalendarItems.Platform. It stays null until that method reaches the profile-reading
        /// path.
        /// </summary>
        public IDeviceProfile DeviceProfileDevice
        {
            get;
            set;
        }

        #endregion
        /// <summary>
        /// Assigned from DeviceProfileForApp when the app profile lists the task category path,
        /// never from a separate profile; while it is null GetProfileFromDevice skips every task
        /// capability.
        /// </summary>
        public IDeviceProfile DeviceProfileTask
        {
            get;
            set;
        }
        /// <summary>
        /// Like DeviceProfileTask, assigned from DeviceProfileForApp only when the DDay category
        /// path is found; a non-null value is the condition for reading DDay capabilities.
        /// </summary>
        public IDeviceProfile DeviceProfileDDay
        {
            get;
            set;
        }

        public IDeviceConnection Connection
        {
            get;
            set;
        }

        /// <summary>
        /// Plain wrapper over _isLoaded with no side effects; callers decide when the calendar
        /// counts as loaded.
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                return this._isLoaded;
            }
            set
            {
                this._isLoaded = value;
            }
        }
        #endregion


        #endregion

        #endregion

        /// <summary>
        /// Defaults to true but the constructor always overwrites it with its argument; the value
        /// is then passed unchanged into each data store the constructor creates.
        /// </summary>
        private bool _isForceMakeChangeLog = true;
        /// <summary>
        /// Builds the service in a fixed order: the CalendarItems record is created and stamped
        /// with the model name, inherited fields and privacy widget types are set, and only for a
        /// non-null connection on a supported device are the profile read and the data stores
        /// added. For an unsupported device this constructor adds no store and writes nothing but
        /// the model name into _data.
        /// </summary>
        public CalendarDeviceService(IDeviceConnection deviceConnection, OnStateChanged stateChanged,
            bool isSupportedDevice, bool isForceMakeChangeLog) 
            : base(deviceConnection, "Calendar", stateChanged, isSupportedDevice)
        {
            // _data must exist before GetProfileFromDevice runs, because that method fills this
            // object in place through its deviceInfoCalendar alias.
            _data = new CalendarItems();

            // #ADB_SMS2CALL# Set Connection Profile to Device Info
            _data.ModelName = deviceConnection.ModelName;

        
            // The base constructor is also given these values; assigning the inherited fields here
            // guarantees that GetProfileFromDevice sees this connection through _deviceConnection,
            // whatever the base did with them.
            _isSupportDevice = isSupportedDevice;
            _deviceConnection = deviceConnection;
            this._isForceMakeChangeLog = isForceMakeChangeLog;
            // Registers the three widget kinds tied to this service in the inherited privacy lock
            // list; this precedes the connection and support checks, so it happens for unsupported
            // devices too.
            _privacyLockTyprForWidgets.Add(PrivacyWidgetType.CALENDAR);
            _privacyLockTyprForWidgets.Add(PrivacyWidgetType.TASK);
            _privacyLockTyprForWidgets.Add(PrivacyWidgetType.InternetCalendar); // #1596 imtem 18

            // Profile reading and store creation need both a connection and a supported device; if
            // either is missing, GetProfileFromDevice is never called from here and no data store
            // is added.
            if (deviceConnection != null)
            {
                if (isSupportedDevice)
                {
                    // Resolved before the profile work and kept in the inherited
                    // _deviceDataService field.
                    _deviceDataService = CalleVex.Common.ServiceManager.Resolve<IDeviceDataService>();
                    // Must run before IsSupportApplication. When the connection id is not
                    // positive, GetProfileFromDevice writes fallback values such as IsSupportEvent
                    // = true, but the next lines replace IsSupportEvent, IsSupportTask and
                    // IsSupportDDay with the profile flags; for example a null app profile ends
                    // with all three false despite the fallback.
                    GetProfileFromDevice();

                    // Reads the three support flags from the app profile into the fields, which
                    // then drive both the _data flags and which optional stores get created below.
                    IsSupportApplication(_deviceConnection, out _eventSupported, out _taskSupported, out _ddaySupproted, _deviceProfileForApp);
                    _data.IsSupportEvent = _eventSupported;
                    _data.IsSupportTask = _taskSupported;
                    // #1596 item 17 start
                    _data.IsSupportDDay = _ddaySupproted;
                    // #1596 item 17 end

                    {
                        // modify #1036 START: Supprort professional internet applications
                        bool isSupportPhonebook = false;
                        // The phonebook store is added only when the app profile has entry 589836
                        // for the "Schedule" sub path; the entry's value is never read, presence
                        // alone counts.
                        DataFieldInfo di = _deviceProfileForApp.GetFieldInfo(589836, "Schedule");
                        if (di != null)
                        {
                            isSupportPhonebook = true;
                        }
                        
                        if (isSupportPhonebook)
                        {
                            // #1722 : Contacts link
                            PhonebookDeviceDataStoreForCalendar phonebookDataStore = new PhonebookDeviceDataStoreForCalendar(deviceConnection, "Phonebook", "PHONEBOOK", tagDATASTORE.DATASTORE_PIM_CONTACT, tagDATATYPE.DATATYPE_NONE, _isForceMakeChangeLog);
                            // Stores are appended in the order phonebook, event, DDay, task, so a
                            // device with every feature ends with four entries in that sequence
                            // and one with none of the optional ones ends with the event store
                            // alone.
                            _dataStores.Add(phonebookDataStore);
                        }

                        // Created for every supported device with a connection, whatever
                        // _eventSupported says; it receives the app profile and the change-log
                        // flag.
                        EventDeviceDataStore eventDataStore = new EventDeviceDataStore(deviceConnection, DEVICEPROFILE_EVENT_CATEGORY,
                            DEVICEPROFILE_EVENT_CATEGORY, //Calendar
                            tagDATASTORE.DATASTORE_PIM_CALENDAR, tagDATATYPE.DATATYPE_PIM_CALENDAR, _deviceProfileForApp, _isForceMakeChangeLog);

                        _dataStores.Add(eventDataStore);

                        // Created only when the app profile reported DDay support through
                        // IsSupportApplication.
                        if (_ddaySupproted)
                        {

                            DDayDeviceDataStore dDayDataStore = new DDayDeviceDataStore(deviceConnection, "DDay",
                                "DDay", //DDay
                                tagDATASTORE.DATASTORE_PIM_CALENDAR_DDAY, tagDATATYPE.DATATYPE_PIM_CALENDAR_DDAY, _deviceProfileForApp, _isForceMakeChangeLog);

                            _dataStores.Add(dDayDataStore);
                        }

                        if (_taskSupported)
                        {
                            TaskDeviceDataStore taskDataStore = new TaskDeviceDataStore(deviceConnection, "Task",
                                "Task", //Task
                                tagDATASTORE.DATASTORE_PIM_CALENDAR_TODO, tagDATATYPE.DATATYPE_PIM_TODO, _deviceProfileForApp, _isForceMakeChangeLog);

                            _dataStores.Add(taskDataStore);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Finalizer path: writes an empty log entry, then calls the inherited Dispose with false,
        /// which in the standard dispose pattern means the call comes from finalization rather than
        /// from user code.
        /// </summary>
        ~CalendarDeviceService()
        {
            Log("");
            Dispose(false);

        }






        #region IDeviceCalendarService members

        /// <summary>
        /// Hands out the calendar data only in the ACTIVE or IDLE state; any other state is logged
        /// and yields null, so callers must check for null.
        /// </summary>
        public override object GetItems()
        {
            if (this.State != ServiceState.ACTIVE &&
                this.State != ServiceState.IDLE)
            {
                Log("State is invalid.");
                return null;
            }

            // In IDLE a clone is returned, so the caller can change it without touching _data; in
            // ACTIVE the live object is shared. The as-cast yields null if Clone produces
            // something other than a CalendarItems.
            if (this.State == ServiceState.IDLE)
            {
                return _data.Clone() as CalendarItems;
            }
            else
            {
                return _data;
            }
        }



        #endregion

        #region private methods

        /// <summary>
        /// Each out flag is the result of CheckItem on the given profile for its own id (589916
        /// event, 589918 task, 589917 DDay), so the three flags are independent of one another.
        /// </summary>
        private void IsSupportApplication(IDeviceConnection connection, out bool isSupportEvent, out bool isSupportTask, out bool isSupportDDay, IDeviceProfile pf)
        {
            if (pf != null)
            {
                isSupportEvent = pf.CheckItem(589916);
                isSupportTask = pf.CheckItem(589918);
                isSupportDDay = pf.CheckItem(589917);
            }
            else
            {
                // A null profile makes every flag false, which in turn keeps the DDay and task
                // stores from being created.
                isSupportEvent = false;
                isSupportTask = false;
                isSupportDDay = false;
            }
        }

        // #32127 REQ_Schedule AutoDeviceInfo(added subType)
        public void GetProfileFromDevice()
        {
            // Fills _data in place through this alias, so every write below is visible through
            // GetItems. There are three outcomes: a positive connection id with CodePage still 0
            // reads capabilities from the profiles, a missing connection or non-positive id writes
            // fixed fallback capabilities, and a positive id with a non-zero CodePage does
            // nothing.
            CalendarItems deviceInfoCalendar = _data;

            // The catch at the end swallows every exception, so a failure part way, such as
            // Enum.Parse meeting an unknown alarm type name, ends the method quietly and leaves
            // _data with whatever was written before the failing step.
            try
            {
                IDeviceConnection con = this._deviceConnection;
                // Only a connection with a positive DeviceConnectionID is read from; a null
                // connection or an id of 0 or below goes to the fallback branch.
                if (con != null && con.DeviceConnectionID > 0)
                {
                    // CodePage doubles as a loaded marker: it is set to 65001 at once and later
                    // charset reads may change it, so a repeated call finds it non-zero and skips
                    // the whole profile read. The fallback branch sets 1200, which likewise keeps
                    // a later call from reading the profile.
                    if (deviceInfoCalendar.CodePage == 0)
                    {
                        DataFieldInfo dataFieldInfo = null;

                        deviceInfoCalendar.CodePage = 65001;
                        deviceInfoCalendar.TodoDiscMaxBytes = 250;
                        deviceInfoCalendar.DDayDiscMaxBytes = 32;
                        int value = 0;

                        // A fresh accessor for this connection; here it only fetches the "Device"
                        // profile, while every other entry comes from DeviceProfileForApp.
                        ProfileAccessor pa = new ProfileAccessor(con);
                        // Device Profile
                        this.DeviceProfileDevice = pa.GetDeviceProfile("Device");

                        // Task Profile

                        if (DeviceProfileForApp.GetFieldInfo(DEVICEPROFILE_TASK_CATEGORY) != null)
                        {
                            // Both task and DDay properties are taken from the app profile itself,
                            // so later reads through DeviceProfileTask or DeviceProfileDDay query
                            // that profile; the category lookups only decide whether those
                            // sections run at all.
                            this.DeviceProfileTask = this.DeviceProfileForApp;
                        }
                        if (DeviceProfileForApp.GetFieldInfo(DEVICEPROFILE_DDAY_CATEGORY) != null)
                        {
                            this.DeviceProfileDDay = this.DeviceProfileForApp;
                        }

                        //Device Profile
                        dataFieldInfo = this.DeviceProfileDevice.GetFieldInfo(4);
                        // Platform is copied straight from the value of item 4 of the Device
                        // profile.
                        deviceInfoCalendar.Platform = dataFieldInfo.value;

                        dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589824);  //Maximum Event
                        if (dataFieldInfo != null)
                        {
                            // TryParse failure gives 0 and an absent entry gives -1, so "500"
                            // yields 500, "abc" yields 0 and no entry yields -1; the two cases
                            // stay distinguishable for callers.
                            deviceInfoCalendar.EventMaxCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;
                        }
                        else
                        {
                            deviceInfoCalendar.EventMaxCount = -1; // invalid value
                        }

                        // Event data fields
                        dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589914);  // Lunor
                        if (dataFieldInfo != null)
                        {
                            // Upper-casing makes the test case-insensitive: "true" or "True"
                            // enables lunar support, any other text disables it, and an absent
                            // entry leaves IsSupportLunar as it was.
                            deviceInfoCalendar.IsSupportLunar = dataFieldInfo.value.ToUpper() == "TRUE" ? true : false;
                        }

                        //Start Open : 3050 UI support dynamic end date
                        dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589915);
                        if (dataFieldInfo != null)
                        {
                            // Same TRUE test as the lunar flag; an absent entry leaves
                            // IsSupportDynamicEndDate as it was.
                            deviceInfoCalendar.IsSupportDynamicEndDate = dataFieldInfo.value.ToUpper() == "TRUE" ? true : false;
                        }
                        // End Open
                        dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589922); //Multi Account
                        if (dataFieldInfo != null)
                        {
                            // Presence of entry 589922 alone decides multi-account support; its
                            // value is never looked at, and absence sets the flag false
                            // explicitly.
                            deviceInfoCalendar.IsSupportMultiAccount = true;
                        }
                        else
                        {
                            deviceInfoCalendar.IsSupportMultiAccount = false;
                        }

                        // Each category block below follows one pattern: CheckItem must report the
                        // category's item and CheckSupportField must not veto the sub path; then a
                        // fresh SupportType is filled by GetProfileByDataField and wrapped with a
                        // resource label and a ScheduleEnumType. SupportDataFields ends up in the
                        // order of these blocks, not in the order of the item ids.
                        if (this.DeviceProfileForApp.CheckItem(589854)
                            && CheckSupportField("Schedule")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {

                            // A new SupportType per category keeps each category's limits and
                            // lists separate; GetProfileByDataField fills it in place.
                            SupportType support = new SupportType();
                            GetProfileByDataField("Schedule", support);
                            // The wrapper pairs the SupportType with its label and enum value;
                            // code reading SupportDataFields sees one entry per category that
                            // passed both checks.
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Scheduler, ScheduleEnumType.CAL_TYPE_SCHEDULER, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589858)
                           && CheckSupportField("Appointment")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Appointment", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Appointment, ScheduleEnumType.SCHTYPE_APPOINTMENT, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589856)
                            && CheckSupportField("Miscellaneous")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Miscellaneous", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Other, ScheduleEnumType.SCHTYPE_MISCELLANEOUS, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589855)
                            && CheckSupportField("Anniversary")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Anniversary", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Anniversary, ScheduleEnumType.SCHTYPE_ANNIVERSARY, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589859)
                            && CheckSupportField("Business")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Business", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Work, ScheduleEnumType.SCHTYPE_BUSINESS, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589860)
                            && CheckSupportField("BussinessTrip")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("BussinessTrip", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_TraverlForWork, ScheduleEnumType.CAL_TYPE_BUSSINESSTRIP, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589861)
                            && CheckSupportField("Birthday")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Birthday", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Birthday, ScheduleEnumType.SCHTYPE_BIRTHDAY, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589862)
                           && CheckSupportField("Crammer")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Crammer", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Arcademy, ScheduleEnumType.SCHTYPE_CRAMMER, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589863)
                            && CheckSupportField("Circle")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Circle", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Circle, ScheduleEnumType.SCHTYPE_CIRCLE, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589864)
                            && CheckSupportField("Club")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Club", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_BigFamily, ScheduleEnumType.SCHTYPE_CLUB, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589865)
                            && CheckSupportField("Drive")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Drive", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Driver, ScheduleEnumType.SCHTYPE_DRIVE, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589866)
                            && CheckSupportField("Dinner")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Dinner", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Dinner, ScheduleEnumType.SCHTYPE_DINNER, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589867)
                            && CheckSupportField("Education")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Education", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_School, ScheduleEnumType.SCHTYPE_EDUCATION, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589868)
                            && CheckSupportField("Examination")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Examination", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Test, ScheduleEnumType.SCHTYPE_EXAMINATION, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589869)
                            && CheckSupportField("Feast")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Feast", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Mess, ScheduleEnumType.CAL_TYPE_FEAST, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589870)
                            && CheckSupportField("Famble")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Famble", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Bet, ScheduleEnumType.SCHTYPE_FAMBLE, support));
                        }

                        // Holiday is checked here, after Famble, although its item id is lower;
                        // moving a block changes the position of its entry in SupportDataFields.
                        if (this.DeviceProfileForApp.CheckItem(589857)
                            && CheckSupportField("Holiday")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Holiday", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Holiday, ScheduleEnumType.SCHTYPE_HOLIDAY, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589871)
                            && CheckSupportField("Hobby")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Hobby", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Hobby, ScheduleEnumType.SCHTYPE_HOBBY, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589872)
                           && CheckSupportField("HairSalon")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("HairSalon", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_HairBeautyShop, ScheduleEnumType.SCHTYPE_HAIRSALON, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589873)
                            && CheckSupportField("Important")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Important", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Important, ScheduleEnumType.SCHTYPE_IMPORTANT, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589874)
                            && CheckSupportField("Karaoke")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Karaoke", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Song, ScheduleEnumType.SCHTYPE_KARAOKE, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589875)
                            && CheckSupportField("Lesson")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Lesson", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Habit, ScheduleEnumType.CAL_TYPE_LESSON, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589876)
                            && CheckSupportField("Meeting")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Meeting", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Metting, ScheduleEnumType.SCHTYPE_MEETING, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589877)
                            && CheckSupportField("Personal")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Personal", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Individual, ScheduleEnumType.CAL_TYPE_PERSONAL, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589878)
                            && CheckSupportField("Private")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Private", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Private, ScheduleEnumType.SCHTYPE_PRIVATE, support));
                        }
                        // SpecialOccasion lands between Private and SideJob in the list, again by
                        // code order rather than by id.
                        if (this.DeviceProfileForApp.CheckItem(589888)
                            && CheckSupportField("SpecialOccasion")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("SpecialOccasion", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Special, ScheduleEnumType.SCHTYPE_SPECIALOCCASION, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589879)
                            && CheckSupportField("SideJob")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("SideJob", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_, ScheduleEnumType.SCHTYPE_SIDEJOB, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589880)
                            && CheckSupportField("Sports")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Sports", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Sports, ScheduleEnumType.SCHTYPE_SPORTS, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589881)
                            && CheckSupportField("Shopping")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Shopping", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Shopping, ScheduleEnumType.SCHTYPE_SHOPPING, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589882)
                            && CheckSupportField("SickDay")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("SickDay", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Hospital, ScheduleEnumType.SCHTYPE_SICKDAY, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589883)
                            && CheckSupportField("Travel")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Travel", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Travel, ScheduleEnumType.SCHTYPE_TRAVEL, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589884)
                            && CheckSupportField("Training")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Training", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_1, ScheduleEnumType.SCHTYPE_TRAINING, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589885)
                            && CheckSupportField("Viewing")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Viewing", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_2, ScheduleEnumType.SCHTYPE_VIEWING, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589886)
                            && CheckSupportField("Wedding")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Wedding", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Wedding, ScheduleEnumType.SCHTYPE_WEDDING, support));
                        }

                        if (this.DeviceProfileForApp.CheckItem(589887)
                            && CheckSupportField("Event")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            SupportType support = new SupportType();
                            GetProfileByDataField("Event", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Event, ScheduleEnumType.SCHTYPE_EVENT, support));
                        }
                        // #1596 item18 START
                        if (this.DeviceProfileForApp.CheckItem(589889)
                            && CheckSupportField("Memo")) // #3516 UI support dataField "Help(NDAS No. S090624-03)
                        {
                            // Memo is labelled with the memo title resource instead of a
                            // calendar-type string.
                            SupportType support = new SupportType();
                            GetProfileByDataField("Memo", support);
                            deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.MEM_MainTitle, ScheduleEnumType.SCHTYPE_MEMO, support));
                        }
                        // #1596 item18 END

                        // Task Profile
                        if (this.DeviceProfileTask != null)
                        {
                            // Task Profile

                            //Device Profile
                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589830);  //Maximum Task
                            // Task section: every read below goes through DeviceProfileTask. An
                            // unparsable count gives 0; an absent entry leaves TaskMaxCount as it
                            // was.
                            if (dataFieldInfo != null)
                            {
                                deviceInfoCalendar.TaskMaxCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;
                            }

                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589890);  //Category in Task
                            if (dataFieldInfo != null)
                            {
                                deviceInfoCalendar.SupportTodoType.Category = true;
                                // Every field with a charset rewrites the shared CodePage, so the
                                // last one read wins: the event category fields run earlier and
                                // the DDay content later, so when present the DDay content charset
                                // decides the final value.
                                deviceInfoCalendar.CodePage = ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
                                deviceInfoCalendar.SupportTodoType.CategoryMaxBytes = dataFieldInfo.maxLength;
                            }

                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589891);  //Subject in Task
                            if (dataFieldInfo != null)
                            {
                                deviceInfoCalendar.SupportTodoType.Title = true;
                                deviceInfoCalendar.SupportTodoType.TitleMaxBytes = dataFieldInfo.maxLength;
                                deviceInfoCalendar.CodePage = ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
                            }

                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589892);  //Content in Task
                            if (dataFieldInfo != null)
                            {
                                deviceInfoCalendar.SupportTodoType.Content = true;
                                deviceInfoCalendar.CodePage = ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
                                deviceInfoCalendar.SupportTodoType.ContentMaxBytes = dataFieldInfo.maxLength;
                            }

                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589893);  //StartDateTime in Task
                            {
                                if (dataFieldInfo != null)
                                {
                                    // The data type picks the flags: "Date" sets StartDate only,
                                    // "Time" StartTime only, "DateTime" both; any other type
                                    // string leaves both as they were.
                                    switch (dataFieldInfo.dataType)
                                    {
                                        case "Date":
                                            deviceInfoCalendar.SupportTodoType.StartDate = true;
                                            break;

                                        case "Time":
                                            deviceInfoCalendar.SupportTodoType.StartTime = true;
                                            break;

                                        case "DateTime":
                                            deviceInfoCalendar.SupportTodoType.StartDate = true;
                                            deviceInfoCalendar.SupportTodoType.StartTime = true;
                                            break;


                                    }
                                }
                            }

                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589894);  //EndDateTime in Task
                            {
                                if (dataFieldInfo != null)
                                {
                                    // Same mapping as the start field, applied to EndDate and
                                    // EndTime.
                                    switch (dataFieldInfo.dataType)
                                    {
                                        case "Date":
                                            deviceInfoCalendar.SupportTodoType.EndDate = true;
                                            break;

                                        case "Time":
                                            deviceInfoCalendar.SupportTodoType.EndTime = true;
                                            break;

                                        case "DateTime":
                                            deviceInfoCalendar.SupportTodoType.EndDate = true;
                                            deviceInfoCalendar.SupportTodoType.EndTime = true;
                                            break;


                                    }
                                }
                            }

                            //BMP_PIM2_Calendar_UI_Support_Task_Priority
                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589895);  //  ITEM: Priority
                            {
                                if (dataFieldInfo != null)
                                {
                                    // Priority counts as supported as soon as the entry exists,
                                    // even if the enum lookup below finds nothing and ProrityArray
                                    // stays empty.
                                    deviceInfoCalendar.SupportTodoType.Priority = true;

                                    string enumName = dataFieldInfo.dataType;
                                    if (enumName != null)
                                    {
                                        // The field's data type names the enum, which is looked up
                                        // in set 589920 rather than the 589919 set used for alarms
                                        // and recurrence.
                                        EnumInfo enumInfo = this.DeviceProfileTask.GetEnumInfo(589920, enumName);
                                        if (enumInfo != null)
                                        {
                                            // Labels follow the enum's element order and names
                                            // other than Low, Normal and High add nothing, so an
                                            // enum of High, Low, Urgent yields two labels, the
                                            // high one then the low one.
                                            foreach (EnumElement element in enumInfo.elements)
                                            {
                                                switch (element.name)
                                                {
                                                    case "Low":
                                                        deviceInfoCalendar.SupportTodoType.ProrityArray.Add(Res.SCH_MainWnd_Priority_Low);
                                                        break;
                                                    case "Normal":
                                                        deviceInfoCalendar.SupportTodoType.ProrityArray.Add(Res.VEW_QUALITY_MIDDLE);
                                                        break;


                                                    case "High":
                                                        deviceInfoCalendar.SupportTodoType.ProrityArray.Add(Res.SCH_MainWnd_Priority_High);
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            //End BMP_PIM2_Calendar_UI_Support_Task_Priority

                            //BMP_PIM2_Calendar_UI_Support_Task_Done
                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589896);  //  ITEM: Done
                            {
                                if (dataFieldInfo != null)
                                {
                                    // Done works like priority: the flag is set on presence, and
                                    // labels are added only for the names Done and UnDone.
                                    deviceInfoCalendar.SupportTodoType.Done = true;

                                    string enumName = dataFieldInfo.dataType;
                                    if (enumName != null)
                                    {
                                        EnumInfo enumInfo = this.DeviceProfileTask.GetEnumInfo(589920, enumName);
                                        if (enumInfo != null)
                                        {
                                            foreach (EnumElement element in enumInfo.elements)
                                            {
                                                switch (element.name)
                                                {
                                                    case "Done":
                                                        deviceInfoCalendar.SupportTodoType.DoneArray.Add(Res.SCH_MainWnd_Done);
                                                        break;
                                                    case "UnDone":
                                                        deviceInfoCalendar.SupportTodoType.DoneArray.Add(Res.SCH_MainWnd_UnDone);
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            //End BMP_PIM2_Calendar_UI_Support_Task_Done

                            //BMP_PIM2_Calendar_UI_Support_Task_Recurrence
                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589897);  //  ITEM: Recurrence
                            {
                                // Recurrence is cleared before the lookup, so an absent entry
                                // leaves it false rather than at an earlier value.
                                deviceInfoCalendar.SupportTodoType.Recurrence = false;
                                if (dataFieldInfo != null)
                                {
                                    deviceInfoCalendar.SupportTodoType.Recurrence = true;
                                    // Recurrence types come from enum set 589919 under the field's
                                    // data type; each element yields one label and one pattern
                                    // entry.
                                    EnumInfo enumInfo = this.DeviceProfileTask.GetEnumInfo(589919, dataFieldInfo.dataType);
                                    foreach (EnumElement typeElement in enumInfo.elements)
                                    {
                                        if (typeElement != null)
                                        {
                                            string typeString = "";
                                            // Known names map to resource strings, "ByWeekly" is
                                            // kept as the literal text, and any other name leaves
                                            // typeString empty, which is still added to the list.
                                            switch (typeElement.name)
                                            {
                                                case "None":
                                                    typeString = Res.SCH_MainWnd_None;
                                                    break;

                                                case "Daily":
                                                    typeString = Res.SCH_Recurrence_Daily;
                                                    break;

                                                case "Weekly":
                                                    typeString = Res.SCH_Recurrence_Weekly;
                                                    break;

                                                case "ByWeekly":
                                                    typeString = "ByWeekly";
                                                    break;

                                                case "Monthly":
                                                    typeString = Res.SCH_Recurrence_Monthly;
                                                    break;

                                                case "Yearly":
                                                    typeString = Res.SCH_Recurrence_Yearly;
                                                    break;
                                            }

                                            deviceInfoCalendar.SupportTodoType.RecurrenceTypesArray.Add(typeString);

                                            RepeatSupportType repeatSupport = new RepeatSupportType();
                                            // The element's type names a second enum in the same
                                            // set that holds the patterns allowed for this
                                            // recurrence type.
                                            EnumInfo patternInfo = this.DeviceProfileTask.GetEnumInfo(589919, typeElement.type);
                                            foreach (EnumElement patternElement in patternInfo.elements)
                                            {
                                                switch (patternElement.name)
                                                {
                                                    case "Every":
                                                        repeatSupport.RecurrenceEvery = true;

                                                        // One "Every" pattern under any type marks the whole
                                                        // task support as pattern-capable, while the other
                                                        // names only mark the per-type RepeatSupportType.
                                                        deviceInfoCalendar.SupportTodoType.RecurrenceIsPattern = true;
                                                        break;

                                                    case "ExceptWeekends":
                                                        repeatSupport.RecurrenceExceptWeekend = true;
                                                        break;

                                                    case "DayOfWeek":
                                                        repeatSupport.RecurrenceDayOfWeek = true;
                                                        break;

                                                    case "Week":
                                                        repeatSupport.RecurrenceWeek = true;
                                                        break;

                                                    case "Month":
                                                        repeatSupport.RecurrenceMonth = true;
                                                        break;

                                                    case "Day":
                                                        repeatSupport.RecurrenceDay = true;
                                                        break;

                                                    case "Date":
                                                        repeatSupport.RecurrenceDate = true;
                                                        break;

                                                    case "ExpiryDate":
                                                        repeatSupport.RecurrenceExpiryDate = true;
                                                        break;
                                                }
                                            }
                                            // Per-type pattern flags are keyed by the display
                                            // label, so the UI can look them up with the same
                                            // string it shows.
                                            deviceInfoCalendar.SupportTodoType.repeatInfoDictionary.Add(typeString, repeatSupport);
                                        }
                                    }
                                }
                            }
                            //End BMP_PIM2_Calendar_UI_Support_Task_Recurrence

                            //BMP_PIM2_Calendar_UI_Support_Task_Alarm_Type
                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589898);  //  ITEM: AlarmType
                            // Alarm is cleared first; an entry makes it true and adds its enum
                            // labels in profile order, skipping names other than None, Minute,
                            // Hour, Day and Week.
                            deviceInfoCalendar.SupportTodoType.Alarm = false;
                            if (dataFieldInfo != null)
                            {
                                deviceInfoCalendar.SupportTodoType.Alarm = true;
                                string enumName = dataFieldInfo.dataType;
                                if (enumName != null)
                                {
                                    EnumInfo enumInfo = this.DeviceProfileTask.GetEnumInfo(589919, enumName);
                                    if (enumInfo != null)
                                    {
                                        foreach (EnumElement element in enumInfo.elements)
                                        {
                                            switch (element.name)
                                            {
                                                case "None":
                                                    deviceInfoCalendar.SupportTodoType.AlarmTypesArray.Add(Res.SCH_MainWnd_None);
                                                    break;
                                                case "Minute":
                                                    deviceInfoCalendar.SupportTodoType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Minute);
                                                    break;
                                                case "Hour":
                                                    deviceInfoCalendar.SupportTodoType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Hour);
                                                    break;
                                                case "Day":
                                                    deviceInfoCalendar.SupportTodoType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Day);
                                                    break;
                                                case "Week":
                                                    deviceInfoCalendar.SupportTodoType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Week);
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                            //end BMP_PIM2_Calendar_UI_Support_Task_Alarm_Type

                            //BMP_PIM2_Calendar_UI_Support_Task_Alarm
                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589903);  //  ITEM: Alarm/Value
                            {
                                // AlarmValue is only ever set true here; without the entry it
                                // keeps its earlier value.
                                if (dataFieldInfo != null)
                                {
                                    deviceInfoCalendar.SupportTodoType.AlarmValue = true;
                                }

                            }
                            //End BMP_PIM2_Calendar_UI_Support_Task_Alarm
                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589900);  //  ITEM: AlarmTime

                            //BMP_PIM2_Calendar_UI_Support_Task_Alarm_AlarmTime
                            {
                                if (dataFieldInfo != null)
                                {
                                    string dataType = dataFieldInfo.dataType;
                                    // The data type text is parsed into EnumProfileAlarmTimeType
                                    // by exact member name; an unknown name makes Enum.Parse throw
                                    // ArgumentException, which the outer catch absorbs, ending the
                                    // whole profile read at this point.
                                    deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), dataType);
                                    if (deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TIME_BEFORE ||
                                        deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.DATE_BEFORE ||
                                        deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME ||
                                        deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.DATE ||
                                        deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TIME_RECUR)
                                    {
                                        // For the five listed types each enum element becomes one
                                        // AlarmInfoData carrying the element's name, value text
                                        // and unit type, plus a display name built below.
                                        EnumInfo enumInfo = this.DeviceProfileTask.GetEnumInfo(589919, dataType);
                                        foreach (EnumElement element in enumInfo.elements)
                                        {
                                            AlarmInfoData infoData = new AlarmInfoData();
                                            infoData.Name = element.name;
                                            infoData.Value = element.value.ToString();
                                            infoData.Type = element.type;

                                            // Defect #12909 : Resolved typing to the time fields
                                            if ((deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TIME_BEFORE)
                                                || (deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME)
                                                || (deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TIME_RECUR))
                                            {
                                                switch (infoData.Type)
                                                {
                                                    case "Minute":  //  BMP_PIM2_Calendar_UI_Support_AlarmTime_TIME_BEFORE_POSSIBILITY
                                                        // Time-style types put the number in front: an
                                                        // element with value 15 and type Minute shows as
                                                        // "15", the minute label and the before label,
                                                        // joined by spaces.
                                                        infoData.DisplayName = infoData.Value + " " + Res.SCH_DetailWindow_Minute + " " + Res.SCH_Before;
                                                        break;

                                                    case "Hour":
                                                        infoData.DisplayName = infoData.Value + " " + Res.SCH_DetailWindow_Hour + " " + Res.SCH_Before;
                                                        break;

                                                    case "None":    //BMP_PIM2_Calendar_UI_Support_AlarmTime_TIME
                                                        infoData.DisplayName = Res.SCH_MainWnd_None;
                                                        break;

                                                    case "OnTime":
                                                        // OnTime reads as the at-the-day label under
                                                        // ALARM_TIME and as the at-the-time label under
                                                        // TIME_BEFORE or TIME_RECUR.
                                                        if (deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME)
                                                        {
                                                            infoData.DisplayName = Res.SCH_Recurrence_AtTheDay;
                                                        }
                                                        else
                                                        {
                                                            infoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
                                                        }
                                                        break;

                                                    case "Day":
                                                        infoData.DisplayName = infoData.Value + " " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before;
                                                        break;

                                                    case "Week":
                                                        infoData.DisplayName = infoData.Value + " " + Res.SCH_DetailWindow_Week + " " + Res.SCH_Before;
                                                        break;

                                                    case "StartDate":
                                                        infoData.DisplayName = Res.SCH_StartDate;
                                                        break;

                                                    case "EndDate":
                                                        infoData.DisplayName = Res.SCH_EndDate;
                                                        break;

                                                    case "DirectInput":
                                                        infoData.DisplayName = Res.CMN_DirectInput;
                                                        break;
                                                }
                                            }
                                            else if ((deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.DATE)
                                                || (deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.DATE_BEFORE))
                                            {
                                                // Date-style types use fixed before-labels that
                                                // ignore the element's value, so elements of type
                                                // Day with values 1 and 2 both show the day-before
                                                // label.
                                                switch (infoData.Type)
                                                {
                                                    case "Week":
                                                        infoData.DisplayName = Res.SCH_Alarm_WeekBefore;
                                                        break;

                                                    case "Day":
                                                        infoData.DisplayName = Res.SCH_Alarm_DayBefore;
                                                        break;

                                                    case "Minute":
                                                        infoData.DisplayName = Res.SCH_Alarm_MinuteBefore;
                                                        break;

                                                    case "Hour":
                                                        infoData.DisplayName = Res.SCH_Alarm_HourBefore;
                                                        break;

                                                    case "None":
                                                        infoData.DisplayName = Res.SCH_MainWnd_None;
                                                        break;

                                                    case "OnTime":
                                                        infoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
                                                        break;
                                                }
                                            }
                                            // Elements whose type matches no case are still added,
                                            // just without a DisplayName.
                                            deviceInfoCalendar.SupportTodoType.AlarmInfoDatas.Add(infoData);
                                        }
                                    }
                                    else if (deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.BOOLEAN_TYPE)
                                    {
                                        AlarmInfoData infoData = new AlarmInfoData();
                                        infoData.IsBooleanType = true;
                                    }
                                }
                            }
                            //End BMP_PIM2_Calendar_UI_Support_Task_Alarm_AlarmTime

                            //BMP_PIM2_Calendar_UI_Support_Task_Alarm_DateTime
                            DataFieldInfo dataFieldInfo1 = this.DeviceProfileTask.GetFieldInfo(589901);  //   ITEM: AlarmDateTime
                            DataFieldInfo dataFieldInfo2 = this.DeviceProfileTask.GetFieldInfo(589902);  //  ITEM: AlarmConflictForResetDateTime
                            {
                                // Two presence checks give four outcomes: both entries present is
                                // ALARM_DATE_BOTH, only 589901 is ALARM_DATE, only 589902 is
                                // ALARM_RESET_DATE, neither is ALARM_NONE_DATE.
                                if (dataFieldInfo1 != null && dataFieldInfo2 != null)
                                {
                                    deviceInfoCalendar.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_DATE_BOTH;
                                }
                                else if (dataFieldInfo1 != null && dataFieldInfo2 == null)
                                {
                                    deviceInfoCalendar.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_DATE;
                                }
                                else if (dataFieldInfo1 == null && dataFieldInfo2 != null)
                                {
                                    deviceInfoCalendar.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_RESET_DATE;
                                }
                                else
                                {
                                    deviceInfoCalendar.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_NONE_DATE;
                                }
                            }
                            //End BMP_PIM2_Calendar_UI_Support_Task_Alarm_DateTime


                            //BMP_PIM2_Calendar_UI_Support_Task_Sensitivity
                            dataFieldInfo = this.DeviceProfileTask.GetFieldInfo(589899);  //  ITEM: Sensitivity
                            {
                                // Sensitivity uses enum set 589920 like priority, but keeps each
                                // element as a DetailInfoData with its name and value.
                                if (dataFieldInfo != null)//BMP_PIM2_Calendar_UI_Support_Task_Sensitivity
                                {
                                    deviceInfoCalendar.SupportTodoType.Sensitivity = true;
                                    string enumName = dataFieldInfo.dataType;

                                    if (enumName != null)
                                    {
                                        EnumInfo enumInfo = this.DeviceProfileTask.GetEnumInfo(589920, enumName);
                                        if (enumInfo != null)
                                        {
                                            foreach (EnumElement element in enumInfo.elements)
                                            {
                                                DetailInfoData infoData = new DetailInfoData();
                                                infoData.Name = element.name;
                                                infoData.Value = element.value;


                                                // Unlike priority, names outside the four cases are
                                                // kept in SensitivityArray, with DisplayName left
                                                // unset.
                                                switch (element.name)
                                                {
                                                    case "Normal":
                                                        infoData.DisplayName = Res.SCH_Todo_Normal;
                                                        break;

                                                    case "Personal":
                                                        infoData.DisplayName = Res.SCH_Todo_Personal;
                                                        break;

                                                    case "Private":
                                                        infoData.DisplayName = Res.SCH_Todo_Private;
                                                        break;

                                                    case "Confidential":
                                                        infoData.DisplayName = Res.SCH_Todo_Contidential;
                                                        break;
                                                }
                                                deviceInfoCalendar.SupportTodoType.SensitivityArray.Add(infoData);
                                            }
                                        }
                                    }
                                }
                            }
                            //End BMP_PIM2_Calendar_UI_Support_Task_Sensitivity

                            // BMP_PIM2_Calendar_UI_Support_Task_Lunar
                            dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589904);  // Lunor
                            // Read from DeviceProfileForApp, the profile DeviceProfileTask was
                            // taken from; the flag is raised only on a case-insensitive TRUE and
                            // never cleared here.
                            if (dataFieldInfo != null && dataFieldInfo.value.ToUpper() == "TRUE")
                            {
                                deviceInfoCalendar.SupportTodoType.SuportLunar = true;
                            }
                            // End BMP_PIM2_Calendar_UI_Support_Task_Lunar

                        }

                        // DDay Profile 
                        if (this.DeviceProfileDDay != null)
                        {
                            //BMP_PIM2_Calendar_UI_Support_DDay_BeginDate
                            this.DeviceProfileDDay = this.DeviceProfileForApp;
                            // DDay section: DeviceProfileDDay is assigned from DeviceProfileForApp
                            // again, so every read below hits the app profile. The max count
                            // follows the task rule: unparsable gives 0, absent leaves
                            // DDayMaxCount as it was.
                            dataFieldInfo = this.DeviceProfileDDay.GetFieldInfo(589831);  //Maximum DDay
                            if (dataFieldInfo != null)
                            {
                                deviceInfoCalendar.DDayMaxCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;
                            }

                            dataFieldInfo = this.DeviceProfileDDay.GetFieldInfo(589906);    //ITEM: BeginDate
                            // BeginDate needs the entry and a data type other than NONE in any
                            // letter case, so a type of "None" counts as unsupported.
                            if (dataFieldInfo != null && dataFieldInfo.dataType.ToUpper() != "NONE")
                            {
                                deviceInfoCalendar.SupportDDayType.BeginDate = true;
                            }


                            //End BMP_PIM2_Calendar_UI_Support_DDay_BeginDate

                            //BMP_PIM2_Calendar_UI_Support_DDay_EndDate
                            deviceInfoCalendar.SupportDDayType.EndDate = this.DeviceProfileDDay.CheckItem(589907);
                            //End BMP_PIM2_Calendar_UI_Support_DDay_EndDate


                            //BMP_PIM2_Calendar_UI_Support_DDay_Content
                            dataFieldInfo = this.DeviceProfileDDay.GetFieldInfo(589905);   //ITEM: Content

                            {
                                if (dataFieldInfo != null)
                                {
                                    deviceInfoCalendar.SupportDDayType.Content = true;
                                    // When present, this is the last CodePage write on the profile
                                    // path, so the DDay content charset overrides every earlier
                                    // one.
                                    deviceInfoCalendar.CodePage = ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
                                    deviceInfoCalendar.SupportDDayType.ContentMaxBytes = dataFieldInfo.maxLength;
                                }

                            }
                            //End BMP_PIM2_Calendar_UI_Support_DDay_Content


                            //BMP_PIM2_Calendar_UI_Support_DDay_Alarm_Type
                            dataFieldInfo = this.DeviceProfileDDay.GetFieldInfo(589908);    //ITEM: AlarmType
                            // Same alarm-type mapping as for tasks, but the labels come from enum
                            // set 589921.
                            deviceInfoCalendar.SupportDDayType.Alarm = false;
                            if (dataFieldInfo != null)
                            {
                                deviceInfoCalendar.SupportDDayType.Alarm = true;
                                string enumName = dataFieldInfo.dataType;
                                if (enumName != null)
                                {
                                    // DDay enums, including the alarm time enum further down, are
                                    // looked up in set 589921 rather than in the task or event
                                    // sets.
                                    EnumInfo enumInfo = this.DeviceProfileDDay.GetEnumInfo(589921, enumName);
                                    if (enumInfo != null)
                                    {
                                        foreach (EnumElement element in enumInfo.elements)
                                        {
                                            switch (element.name)
                                            {
                                                case "None":
                                                    deviceInfoCalendar.SupportDDayType.AlarmTypesArray.Add(Res.SCH_MainWnd_None);
                                                    break;
                                                case "Minute":
                                                    deviceInfoCalendar.SupportDDayType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Minute);
                                                    break;
                                                case "Hour":
                                                    deviceInfoCalendar.SupportDDayType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Hour);
                                                    break;
                                                case "Day":
                                                    deviceInfoCalendar.SupportDDayType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Day);
                                                    break;
                                                case "Week":
                                                    deviceInfoCalendar.SupportDDayType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Week);
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                            //End BMP_PIM2_Calendar_UI_Support_DDay_Alarm_Type


                            //BMP_PIM2_Calendar_UI_Support_DDay_Alarm
                            dataFieldInfo = this.DeviceProfileDDay.GetFieldInfo(589912);  //  ITEM: Alarm/Value
                            {
                                if (dataFieldInfo != null)
                                {
                                    deviceInfoCalendar.SupportDDayType.AlarmValue = true;
                                }

                            }
                            //End BMP_PIM2_Calendar_UI_Support_DDay_Alarm

                            dataFieldInfo = this.DeviceProfileDDay.GetFieldInfo(589909);  //ITEM: AlarmTime

                            //BMP_PIM2_Calendar_UI_Support_DDay_Alarm_AlarmTime
                            {
                                if (dataFieldInfo != null)
                                {
                                    string dataType = dataFieldInfo.dataType;
                                    // DDay runs the same parse but handles only four types in the
                                    // element loop; TIME_RECUR, which the task code includes,
                                    // produces no AlarmInfoData entries here.
                                    deviceInfoCalendar.SupportDDayType.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), dataType);
                                    if (deviceInfoCalendar.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TIME_BEFORE ||
                                        deviceInfoCalendar.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.DATE_BEFORE ||
                                        deviceInfoCalendar.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME ||
                                        deviceInfoCalendar.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.DATE)
                                    {
                                        EnumInfo enumInfo = this.DeviceProfileDDay.GetEnumInfo(589921, dataType);
                                        foreach (EnumElement element in enumInfo.elements)
                                        {
                                            AlarmInfoData infoData = new AlarmInfoData();
                                            infoData.Name = element.name;
                                            infoData.Value = element.value.ToString();
                                            infoData.Type = element.type;

                                            // Defect #12909 : Resolved typing to the time fields
                                            if ((deviceInfoCalendar.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TIME_BEFORE)
                                                || (deviceInfoCalendar.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME))
                                            {
                                                // Time-style DDay labels cover Minute, Hour and Day
                                                // with the value prefix plus None and OnTime; a Week
                                                // element falls through with no DisplayName.
                                                switch (infoData.Type)
                                                {
                                                    case "Minute":  //  BMP_PIM2_Calendar_UI_Support_AlarmTime_TIME_BEFORE_POSSIBILITY
                                                        infoData.DisplayName = infoData.Value + " " + Res.SCH_DetailWindow_Minute + " " + Res.SCH_Before;
                                                        break;

                                                    case "Hour":
                                                        infoData.DisplayName = infoData.Value + " " + Res.SCH_DetailWindow_Hour + " " + Res.SCH_Before;
                                                        break;

                                                    case "Day":
                                                        infoData.DisplayName = infoData.Value + " " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before;
                                                        break;

                                                    case "None":    //BMP_PIM2_Calendar_UI_Support_AlarmTime_TIME
                                                        infoData.DisplayName = Res.SCH_MainWnd_None;
                                                        break;

                                                    case "OnTime":
                                                        if (deviceInfoCalendar.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME)
                                                        {
                                                            infoData.DisplayName = Res.SCH_Recurrence_AtTheDay;
                                                        }
                                                        else
                                                        {
                                                            infoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
                                                        }
                                                        break;
                                                }
                                            }
                                            else if ((deviceInfoCalendar.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.DATE)
                                                || (deviceInfoCalendar.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.DATE_BEFORE))
                                            {
                                                switch (infoData.Type)
                                                {
                                                    case "Week":
                                                        infoData.DisplayName = Res.SCH_Alarm_WeekBefore;
                                                        break;

                                                    case "Day":
                                                        infoData.DisplayName = Res.SCH_Alarm_DayBefore;
                                                        break;

                                                    case "Minute":
                                                        infoData.DisplayName = Res.SCH_Alarm_MinuteBefore;
                                                        break;

                                                    case "Hour":
                                                        infoData.DisplayName = Res.SCH_Alarm_HourBefore;
                                                        break;

                                                    case "None":
                                                        infoData.DisplayName = Res.SCH_MainWnd_None;
                                                        break;

                                                    case "OnTime":
                                                        infoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
                                                        break;
                                                }
                                            }
                                            deviceInfoCalendar.SupportDDayType.AlarmInfoDatas.Add(infoData);
                                        }
                                    }
                                    else if (deviceInfoCalendar.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.BOOLEAN_TYPE)
                                    {
                                        AlarmInfoData infoData = new AlarmInfoData();
                                        infoData.IsBooleanType = true;
                                    }
                                }
                            }
                            //End BMP_PIM2_Calendar_UI_Support_DDay_Alarm_AlarmTime

                            //BMP_PIM2_Calendar_UI_Support_DDay_Alarm_DateTime
                            DataFieldInfo dDayAlarmDateInfo = this.DeviceProfileDDay.GetFieldInfo(589910);  //   ITEM: AlarmDateTime
                            DataFieldInfo dDayAlarmResetInfo = this.DeviceProfileDDay.GetFieldInfo(589911);  //  ITEM: AlarmConflictForResetDateTime
                            {
                                // Same four-way presence mapping as for tasks, using entries
                                // 589910 and 589911.
                                if (dDayAlarmDateInfo != null && dDayAlarmResetInfo != null)
                                {
                                    deviceInfoCalendar.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_DATE_BOTH;
                                }
                                else if (dDayAlarmDateInfo != null && dDayAlarmResetInfo == null)
                                {
                                    deviceInfoCalendar.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_DATE;
                                }
                                else if (dDayAlarmDateInfo == null && dDayAlarmResetInfo != null)
                                {
                                    deviceInfoCalendar.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_RESET_DATE;
                                }
                                else
                                {
                                    deviceInfoCalendar.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_NONE_DATE;
                                }
                            }
                            //End BMP_PIM2_Calendar_UI_Support_DDay_Alarm_DateTime


                            // BMP_PIM2_Calendar_UI_Support_Task_Lunar
                            dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589913);  // Lunor
                            // DDay lunar support comes from entry 589913 of the app profile and
                            // needs a case-insensitive TRUE.
                            if (dataFieldInfo != null && dataFieldInfo.value.ToUpper() == "TRUE")
                            {
                                deviceInfoCalendar.SupportDDayType.SuportLunar = true;
                            }
                            // End BMP_PIM2_Calendar_UI_Support_Task_Lunar
                        }
                    }
                }
                else
                {
                    // Dummy Support Types
                    deviceInfoCalendar.IsSupportEvent = true;
                    // Fallback branch for a missing connection or non-positive id: every
                    // capability here is a fixed value rather than a profile read, and when this
                    // runs from the constructor the three IsSupport flags set here are replaced
                    // afterwards by the IsSupportApplication results.
                    deviceInfoCalendar.IsSupportTask = true;
                    deviceInfoCalendar.IsSupportDDay = true;
                    deviceInfoCalendar.IsSupportLunar = true;


                    // One SupportType instance serves every fallback event category, so all
                    // wrappers added below share its flags and lists.
                    SupportType dummySupport = new SupportType();

                    dummySupport.StartDate = true; //  ITEM: StartDateTime,  TYPE: Date
                    dummySupport.StartTime = true; //ITEM: StartDateTime,  TYPE: Time
                    dummySupport.EndDate = true; // ITEM: EndDateTime,  TYPE: Date
                    dummySupport.EndTime = true; // ITEM: EndDateTime, TYPE: Time

                    //Category
                    dummySupport.Category = false;

                    //Subject - Title
                    dummySupport.Subject = true;
                    dummySupport.SubjectMaxBytes = 0; // Has not max bytes

                    // Location
                    dummySupport.Location = true;
                    dummySupport.LocationMaxBytes = 0; // Has not max bytes

                    //Content
                    dummySupport.Content = true;
                    dummySupport.ContentMaxBytes = 0; // Has not max bytes

                    // Status
                    dummySupport.Status = false;

                    // Sensitivity
                    dummySupport.Sensitivity = false;

                    //Alarm
                    dummySupport.Alarm = true;

                    //Alarm / Value
                    dummySupport.AlarmValue = false;

                    //BMP_PIM2_Calendar_UI_Support_Event_IconType
                    dummySupport.IsSupportIconType = true;
                    //End BMP_PIM2_Calendar_UI_Support_Event_IconType

                    //BMP_PIM2_Calendar_UI_Support_Event_Status
                    dummySupport.Status = true;
                    //End BMP_PIM2_Calendar_UI_Support_Event_Status

                    //BMP_PIM2_Calendar_UI_Support_Event_Sensitivity
                    dummySupport.Sensitivity = true;


                    // Add detail at fixed Sensitivities type of Event.
                    DetailInfoData freeInfo = new DetailInfoData();
                    freeInfo.Name = "Free";
                    freeInfo.DisplayName = Res.SCH_Status_Free;
                    // Status entries are added in the order Free, Tentative, Busy, OutofOffice,
                    // the same names the profile path maps to these labels in
                    // GetProfileByDataField.
                    dummySupport.StatusArray.Add(freeInfo);

                    DetailInfoData tentativeInfo = new DetailInfoData();
                    tentativeInfo.Name = "Tentative";
                    tentativeInfo.DisplayName = Res.SCH_Status_Tentative;
                    dummySupport.StatusArray.Add(tentativeInfo);

                    DetailInfoData busyInfo = new DetailInfoData();
                    busyInfo.Name = "Busy";
                    busyInfo.DisplayName = Res.SCH_Status_Busy;
                    dummySupport.StatusArray.Add(busyInfo);

                    DetailInfoData outInfo = new DetailInfoData();
                    outInfo.Name = "OutofOffice";
                    outInfo.DisplayName = Res.SCH_Status_OutOfOffice;
                    dummySupport.StatusArray.Add(outInfo);

                    // The None entry is not put into StatusArray; it heads the sensitivity lists
                    // instead.
                    DetailInfoData noneInfo = new DetailInfoData();
                    noneInfo.Name = "None";
                    noneInfo.DisplayName = Res.SCH_MainWnd_None;

                    //BMP_PIM2_Calendar_UI_Support_Sensitivity
                    DetailInfoData normalInfo = new DetailInfoData();
                    normalInfo.Name = "Normal";
                    normalInfo.DisplayName = Res.SCH_Todo_Normal;


                    DetailInfoData personalInfo = new DetailInfoData();
                    personalInfo.Name = "Personal";
                    personalInfo.DisplayName = Res.SCH_Todo_Personal;

                    DetailInfoData privateInfo = new DetailInfoData();
                    privateInfo.Name = "Private";
                    privateInfo.DisplayName = Res.SCH_Todo_Private;


                    DetailInfoData confidentialInfo = new DetailInfoData();
                    confidentialInfo.Name = "Confidential";
                    confidentialInfo.DisplayName = Res.SCH_Todo_Contidential;

                    // These five DetailInfoData objects are added to both this event list and the
                    // task sensitivity list, so the two lists hold the same instances.
                    dummySupport.SensitivityArray.Add(noneInfo);
                    dummySupport.SensitivityArray.Add(normalInfo);
                    dummySupport.SensitivityArray.Add(personalInfo);
                    dummySupport.SensitivityArray.Add(privateInfo);
                    dummySupport.SensitivityArray.Add(confidentialInfo);

                    //End BMP_PIM2_Calendar_UI_Support_Event_Sensitivity




                    //BMP_PIM2_Calendar_UI_Support_Event_Alarm_Type
                    dummySupport.ProfileAlarmTimeType = EnumProfileAlarmTimeType.ALARM_TIME;

                    // Five fixed alarm choices built with ReturnAlarmInfoData, whose second
                    // argument becomes Name ("0" to "4") and fourth becomes Value; for example the
                    // last entry has Value "7", type Day and a display text of "7", the day label
                    // and the before label.
                    List<AlarmInfoData> infoDataList = new List<AlarmInfoData>();
                    infoDataList.Add(ReturnAlarmInfoData(false, "0", Res.SCH_MainWnd_None, "None", "None"));
                    infoDataList.Add(ReturnAlarmInfoData(false, "1", Res.SCH_MainWnd_AtTheTime, "0", "OnTime"));
                    infoDataList.Add(ReturnAlarmInfoData(false, "2", "1 " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before, "1", "Day"));
                    infoDataList.Add(ReturnAlarmInfoData(false, "3", "3 " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before, "3", "Day"));
                    infoDataList.Add(ReturnAlarmInfoData(false, "4", "7 " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before, "7", "Day"));

                    // The same list object is later given to the task and DDay support as well, so
                    // all three point at one list.
                    dummySupport.AlarmInfoDatas = infoDataList;
                    //End BMP_PIM2_Calendar_UI_Support_Event_Alarm_Type


                    //BMP_PIM2_Calendar_UI_Support_Event_Alarm_DateTime
                    //ITEM: AlarmDateTime
                    //ITEM: AlarmConflictForResetDateTime
                    dummySupport.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_DATE_BOTH;
                    //End BMP_PIM2_Calendar_UI_Support_Alarm_DateTime


                    //BMP_PIM2_Calendar_UI_Support_Event_Repeat
                    // ITEM: Repeat
                    dummySupport.Recurrence = true;
                    // Recurrence is on with a fixed list of eight labels but no pattern support:
                    // RecurrenceIsPattern is false and no repeatInfoDictionary entries are added.
                    dummySupport.RecurrenceIsPattern = false;

                    // This list is assigned to both the event SupportType and the task support, so
                    // both share one instance.
                    List<String> enumRepeatUI = new List<string>();
                    enumRepeatUI.Add(Res.SCH_MainWnd_Repeat_Off);
                    enumRepeatUI.Add(Res.SCH_MainWnd_Repeat_EveryDay);
                    enumRepeatUI.Add(Res.SCH_MainWnd_Repeat_EveryWeek);
                    enumRepeatUI.Add(Res.SCH_MainWnd_Repeat_EveryTwoWeeks);
                    enumRepeatUI.Add(Res.SCH_MainWnd_Repeat_EveryMonth);
                    enumRepeatUI.Add(Res.SCH_EveryHundred);
                    enumRepeatUI.Add(Res.SCH_MainWnd_Repeat_EveryYear);
                    enumRepeatUI.Add(Res.SCH_PatternEdit);
                    dummySupport.RecurrenceTypesArray = enumRepeatUI;

                    // The fallback code page is 1200, and all three description limits are 0.
                    deviceInfoCalendar.CodePage = 1200;
                    deviceInfoCalendar.EventDiscMaxBytes = 0;
                    deviceInfoCalendar.TodoDiscMaxBytes = 0;
                    deviceInfoCalendar.DDayDiscMaxBytes = 0;

                    // Eleven wrappers, each around the shared dummySupport, fix the fallback
                    // category list and its order.
                    deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Scheduler, ScheduleEnumType.CAL_TYPE_SCHEDULER, dummySupport));
                    deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Work, ScheduleEnumType.SCHTYPE_BUSINESS, dummySupport));
                    deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Appointment, ScheduleEnumType.SCHTYPE_APPOINTMENT, dummySupport));
                    deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Important, ScheduleEnumType.SCHTYPE_IMPORTANT, dummySupport));
                    deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Individual, ScheduleEnumType.CAL_TYPE_PERSONAL, dummySupport));
                    deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Habit, ScheduleEnumType.CAL_TYPE_LESSON, dummySupport));
                    deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Scheduler, ScheduleEnumType.CAL_TYPE_SCHEDULER, dummySupport));
                    deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Anniversary, ScheduleEnumType.SCHTYPE_ANNIVERSARY, dummySupport));
                    deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Holiday, ScheduleEnumType.SCHTYPE_HOLIDAY, dummySupport));
                    deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Special, ScheduleEnumType.SCHTYPE_SPECIALOCCASION, dummySupport));
                    deviceInfoCalendar.SupportDataFields.Add(new SupportDataFieldWrapper((string)Res.SCH_MainWnd_CalTye_Other, ScheduleEnumType.SCHTYPE_MISCELLANEOUS, dummySupport));


                    //BMP_PIM2_Calendar_UI_Support_Task_StartDateTime
                    deviceInfoCalendar.SupportTodoType.StartDate = true;
                    deviceInfoCalendar.SupportTodoType.StartTime = true;
                    //End BMP_PIM2_Calendar_UI_Support_Task_StartDateTime

                    //BMP_PIM2_Calendar_UI_Support_Task_EndDateTime
                    deviceInfoCalendar.SupportTodoType.EndDate = true;
                    deviceInfoCalendar.SupportTodoType.EndTime = true;
                    //End BMP_PIM2_Calendar_UI_Support_Task_EndDateTime

                    //BMP_PIM2_Calendar_UI_Support_Task_Category
                    deviceInfoCalendar.SupportTodoType.Category = false;
                    //End BMP_PIM2_Calendar_UI_Support_Task_Category

                    //BMP_PIM2_Calendar_UI_Support_Task_Title
                    deviceInfoCalendar.SupportTodoType.Title = true;
                    deviceInfoCalendar.SupportTodoType.TitleMaxBytes = 0;  // Has not max bytes
                    //End BMP_PIM2_Calendar_UI_Support_Task_Title

                    //BMP_PIM2_Calendar_UI_Support_Task_Content
                    deviceInfoCalendar.SupportTodoType.Content = true;
                    deviceInfoCalendar.SupportTodoType.ContentMaxBytes = 0;  // Has not max bytes
                    //End BMP_PIM2_Calendar_UI_Support_Task_Content

                    //BMP_PIM2_Calendar_UI_Support_Task_Priority
                    deviceInfoCalendar.SupportTodoType.Priority = true;  //  ITEM: Priority
                    // Fallback priority order is High, Normal (the middle-quality label), Low,
                    // whereas the profile path follows the enum's element order.
                    deviceInfoCalendar.SupportTodoType.ProrityArray.Add(Res.SCH_MainWnd_Priority_High);
                    deviceInfoCalendar.SupportTodoType.ProrityArray.Add(Res.VEW_QUALITY_MIDDLE);
                    deviceInfoCalendar.SupportTodoType.ProrityArray.Add(Res.SCH_MainWnd_Priority_Low);
                    //End BMP_PIM2_Calendar_UI_Support_Task_Priority


                    //BMP_PIM2_Calendar_UI_Support_Task_Sensitivity
                    deviceInfoCalendar.SupportTodoType.Sensitivity = true;  //  ITEM: Sensitivity

                    deviceInfoCalendar.SupportTodoType.SensitivityArray.Add(noneInfo);
                    deviceInfoCalendar.SupportTodoType.SensitivityArray.Add(normalInfo);
                    deviceInfoCalendar.SupportTodoType.SensitivityArray.Add(personalInfo);
                    deviceInfoCalendar.SupportTodoType.SensitivityArray.Add(privateInfo);
                    deviceInfoCalendar.SupportTodoType.SensitivityArray.Add(confidentialInfo);
                    //End BMP_PIM2_Calendar_UI_Support_Task_Sensitivity


                    //BMP_PIM2_Calendar_UI_Support_Task_Alarm
                    deviceInfoCalendar.SupportTodoType.Alarm = true;  //  ITEM: Alarm (for on time)
                    //End BMP_PIM2_Calendar_UI_Support_Task_Alarm

                    // BMP_PIM2_Calendar_UI_Support_Task_Alarm_Value
                    // ITEM: Value ( reminder before time )
                    deviceInfoCalendar.SupportTodoType.AlarmValue = false;
                    // End BMP_PIM2_Calendar_UI_Support_Task_Alarm_Value

                    // BMP_PIM2_Calendar_UI_Support_Task_Alarm_AlarmTime
                    // ITEM: AlarmTime
                    deviceInfoCalendar.SupportTodoType.ProfileAlarmTimeType = EnumProfileAlarmTimeType.ALARM_TIME;    //  ITEM: AlarmTime  , TYPE: TIME

                    // Task alarms reuse infoDataList, the same instance as the event support.
                    deviceInfoCalendar.SupportTodoType.AlarmInfoDatas = infoDataList;
                    // End BMP_PIM2_Calendar_UI_Support_Task_Alarm_AlarmTime

                    //BMP_PIM2_Calendar_UI_Support_Task_Alarm_DateTime
                    deviceInfoCalendar.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_DATE_BOTH;    //   ITEM: AlarmDateTime      ITEM: AlarmConflictForResetDateTime
                    //End BMP_PIM2_Calendar_UI_Support_Task_Alarm_DateTime


                    //BMP_PIM2_Calendar_UI_Support_Task_Repeat
                    deviceInfoCalendar.SupportTodoType.Recurrence = true;  //  ITEM: Repeat
                    deviceInfoCalendar.SupportTodoType.RecurrenceTypesArray = enumRepeatUI;
                    //End BMP_PIM2_Calendar_UI_Support_Task_Repeat


                    //BMP_PIM2_Calendar_UI_Support_DDay_Content
                    deviceInfoCalendar.SupportDDayType.Content = true;
                    deviceInfoCalendar.SupportDDayType.ContentMaxBytes = 0;  // Has not max bytes
                    //End BMP_PIM2_Calendar_UI_Support_DDay_Content

                    //BMP_PIM2_Calendar_UI_Support_DDay_Alarm

                    deviceInfoCalendar.SupportDDayType.BeginDate = true;  //  ITEM: BeginDate
                    // The DDay fallback supports a begin date and alarms but no end date.
                    deviceInfoCalendar.SupportDDayType.EndDate = false;  //  ITEM: EndDate

                    deviceInfoCalendar.SupportDDayType.Alarm = true;    //  ITEM: Alarm

                    // BMP_PIM2_Calendar_UI_Support_DDay_Alarm_AlarmTime
                    // ITEM: AlarmTime
                    deviceInfoCalendar.SupportDDayType.ProfileAlarmTimeType = EnumProfileAlarmTimeType.TIME_BEFORE;    //  ITEM: AlarmTime  , TYPE: TIME_BEFORE

                    // DDay gets the same five alarm entries under TIME_BEFORE, while tasks and
                    // events carry them under ALARM_TIME.
                    deviceInfoCalendar.SupportDDayType.AlarmInfoDatas = infoDataList;
                    // End BMP_PIM2_Calendar_UI_Support_DDay_Alarm_AlarmTime

                    //BMP_PIM2_Calendar_UI_Support_DDay_Alarm_DateTime
                    deviceInfoCalendar.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_DATE_BOTH;    //   ITEM: AlarmDateTime      ITEM: AlarmConflictForResetDateTime
                    //End BMP_PIM2_Calendar_UI_Support_DDay_Alarm_DateTime
                    //End BMP_PIM2_Calendar_UI_Support_Alarm


                }

            }
            catch
            {
            }
        }
        /// <summary>
        /// To get Supported DataField from the device's profile
        /// </summary>
        /// <param name="strDataField">Data field to be displayed in UI</param>
        /// <param name="supportType">SupportType instance which has pim calendar properity</param>
        private void GetProfileByDataField(string strDataField, CalleVex.Common.Data.SupportType supportType)
        {
            // Fills the given SupportType in place for one schedule category; each lookup is the
            // two-argument GetFieldInfo with strDataField as sub path, so each category has its
            // own limits. It also writes _data.CodePage whenever a text field carries a charset.
            // Because the caller's catch is silent, the last trace line written shows how far the
            // method got before any exception.
            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField dataField : " + strDataField);

            // BMP_PIM2_Calendar_UI_Support_Event_Category //MPL special
            DataFieldInfo dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589836, strDataField);
            // Category, subject, location and content each set their flag and byte limit from the
            // entry and each overwrite _data.CodePage, so within one category the content charset,
            // read last, decides.
            if (dataFieldInfo != null)
            {
                supportType.Category = true;
                _data.CodePage = ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
                supportType.CategoryMaxBytes = dataFieldInfo.maxLength;

            }
            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Category");
            dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589923, strDataField);
            if (dataFieldInfo != null)
            {
                int value = 0;
                // TryParse failure leaves value at 0, so unreadable text gives MaxCount 0; without
                // the entry MaxCount is untouched.
                Int32.TryParse(dataFieldInfo.value, out value);
                supportType.MaxCount = value;
            }

            dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589832, strDataField);  // ITEM: StartDateTime
            {
                if (dataFieldInfo != null)
                {
                    // Same Date / Time / DateTime mapping as the task fields; other data types set
                    // nothing.
                    switch (dataFieldInfo.dataType)
                    {
                        case "Date":
                            supportType.StartDate = true;
                            break;

                        case "Time":
                            supportType.StartTime = true;
                            break;

                        case "DateTime":
                            supportType.StartDate = true;
                            supportType.StartTime = true;
                            break;


                    }
                }
            }
            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : StartDateTime");

            dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589833, strDataField);  // ITEM: EndDateTime 
            {
                if (dataFieldInfo != null)
                {

                    switch (dataFieldInfo.dataType)
                    {
                        case "Date":
                            supportType.EndDate = true;
                            break;

                        case "Time":
                            supportType.EndTime = true;
                            break;

                        case "DateTime":
                            supportType.EndDate = true;
                            supportType.EndTime = true;
                            break;


                    }
                }
            }
            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : EndDateTime");

            dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589837, strDataField);  // BMP_PIM2_Calendar_UI_Support_Event_Subject //MPL special
            if (dataFieldInfo != null)
            {
                supportType.Subject = true;
                _data.CodePage = ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
                supportType.SubjectMaxBytes = dataFieldInfo.maxLength;
            }
            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Subject");
            dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589838, strDataField);  //BMP_PIM2_Calendar_UI_Support_Event_Location //MPL special
            if (dataFieldInfo != null)
            {
                supportType.Location = true;
                _data.CodePage = ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
                supportType.LocationMaxBytes = dataFieldInfo.maxLength;
            }
            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Location");
            dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589839, strDataField);  //BMP_PIM2_Calendar_UI_Support_Event_Content //MPL special
            if (dataFieldInfo != null)
            {
                supportType.Content = true;
                _data.CodePage = ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
                supportType.ContentMaxBytes = dataFieldInfo.maxLength;
            }
            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Content");
            // Defect #1492 : Allday Event Check box exists but should not exist
            dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589840, strDataField);  //BMP_PIM2_Calendar_UI_Support_Event_AllDay
            // AllDay depends on the entry's presence only.
            if (dataFieldInfo != null)
            {
                supportType.AllDay = true;
            }
            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : AllDay");


            //BMP_PIM2_Calendar_UI_Support_Event_Status//MPL special
            dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589841, strDataField);
            // Status labels come from enum set 589919; each element keeps its name, value and
            // type, and names other than the four known ones are kept without a DisplayName.
            if (dataFieldInfo != null)
            {
                supportType.Status = true;
                string enumName = dataFieldInfo.dataType;
                if (enumName != null)
                {
                    EnumInfo enumInfo = this.DeviceProfileForApp.GetEnumInfo(589919, enumName);
                    if (enumInfo != null)
                    {
                        foreach (EnumElement element in enumInfo.elements)
                        {
                            DetailInfoData infoData = new DetailInfoData();
                            infoData.Name = element.name;
                            infoData.Value = element.value;
                            infoData.Type = element.type;

                            switch (element.name)
                            {
                                case "Free":
                                    infoData.DisplayName = Res.SCH_Status_Free;
                                    break;

                                case "Tentative":
                                    infoData.DisplayName = Res.SCH_Status_Tentative;
                                    break;

                                case "Busy":
                                    infoData.DisplayName = Res.SCH_Status_Busy;
                                    break;

                                case "OutofOffice":
                                    infoData.DisplayName = Res.SCH_Status_OutOfOffice;
                                    break;
                            }

                            supportType.StatusArray.Add(infoData);
                        }
                    }
                }
            }
            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Status");
            dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589842, strDataField);  //BMP_PIM2_Calendar_UI_Support_Event_Sensitivity //MPL special
            {
                {
                    // Event sensitivity mirrors the task version but reads enum set 589919 and,
                    // unlike status, does not copy the element type.
                    if (dataFieldInfo != null)//BMP_PIM2_Calendar_UI_Support_Task_Sensitivity
                    {
                        supportType.Sensitivity = true;
                        string enumName = dataFieldInfo.dataType;

                        if (enumName != null)
                        {
                            EnumInfo enumInfo = this.DeviceProfileForApp.GetEnumInfo(589919, enumName);
                            if (enumInfo != null)
                            {
                                foreach (EnumElement element in enumInfo.elements)
                                {
                                    DetailInfoData infoData = new DetailInfoData();
                                    infoData.Name = element.name;
                                    infoData.Value = element.value;

                                    switch (element.name)
                                    {
                                        case "Normal":
                                            infoData.DisplayName = Res.SCH_Todo_Normal;
                                            break;

                                        case "Personal":
                                            infoData.DisplayName = Res.SCH_Todo_Personal;
                                            break;

                                        case "Private":
                                            infoData.DisplayName = Res.SCH_Todo_Private;
                                            break;

                                        case "Confidential":
                                            infoData.DisplayName = Res.SCH_Todo_Contidential;
                                            break;
                                    }
                                    supportType.SensitivityArray.Add(infoData);
                                }
                            }
                        }
                    }
                    Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Sensitivity");
                    dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589843, strDataField);  //BMP_PIM2_Calendar_UI_Support_Event_Holiday //MPL special
                    if (dataFieldInfo != null)
                    {
                        // Holiday is set both ways: TRUE in any letter case gives true, any other
                        // present value gives false, absence leaves it.
                        supportType.Holiday = dataFieldInfo.value.ToUpper() == "TRUE" ? true : false;
                    }
                    dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589850, strDataField);  //BMP_PIM2_Calendar_UI_Support_Event_Attendees
                    if (dataFieldInfo != null)
                    {
                        // Attendees take presence for the flag and the entry's max length for the
                        // byte limit; no charset is read, so CodePage is not touched here.
                        supportType.Attendees = true;
                        supportType.AttendeesMaxBytes = dataFieldInfo.maxLength;
                    }

                    dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589851, strDataField);  //BMP_PIM2_Calendar_UI_Support_Event_Priority
                    // Priority needs the entry's value to be TRUE; presence alone is not enough,
                    // and it is never set false here.
                    if (dataFieldInfo != null && dataFieldInfo.value.ToUpper() == "TRUE")
                    {
                        supportType.Priority = true;
                    }
                    dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589845, strDataField);  //BMP_PIM2_Calendar_UI_Support_Event_Alarm_Type
                    {
                        // Alarm is cleared first and raised only when entry 589845 exists; the
                        // alarm-type labels follow the enum order with unknown names skipped.
                        supportType.Alarm = false;
                        if (dataFieldInfo != null)
                        {
                            supportType.Alarm = true;

                            string enumName = dataFieldInfo.dataType;

                            if (enumName != null)
                            {
                                EnumInfo enumInfo = this.DeviceProfileForApp.GetEnumInfo(589919, enumName);
                                if (enumInfo != null)
                                {
                                    foreach (EnumElement element in enumInfo.elements)
                                    {
                                        switch (element.name)
                                        {
                                            case "None":
                                                supportType.AlarmTypesArray.Add(Res.SCH_MainWnd_None);
                                                break;
                                            case "Minute":
                                                supportType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Minute);
                                                break;
                                            case "Hour":
                                                supportType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Hour);
                                                break;
                                            case "Day":
                                                supportType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Day);
                                                break;
                                            case "Week":
                                                supportType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Week);
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Alarm");
                        dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589849, strDataField);  //BMP_PIM2_Calendar_UI_Support_Event_Alarm_Value
                        {
                            if (dataFieldInfo != null)
                            {
                                supportType.AlarmValue = true;
                            }
                        }
                        Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Alarm/Value");
                        dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589846, strDataField);  //ITEM: AlarmTime
                        //BMP_PIM2_Calendar_UI_Support_Event_Alarm_AlarmTime
                        {
                            {
                                if (dataFieldInfo != null)
                                {
                                    string enumName = dataFieldInfo.dataType;
                                    Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Alarm/AlarmTime ==> " + enumName);
                                    // The alarm time type is parsed by name with Enum.Parse; an
                                    // unknown name throws and, through GetProfileFromDevice's
                                    // catch, stops all further profile reading, including the
                                    // remaining categories.
                                    supportType.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), enumName);
                                    if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TIME_BEFORE ||
                                        supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.DATE_BEFORE ||
                                        supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME ||
                                        supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.DATE)
                                    {
                                        EnumInfo enumInfo = this.DeviceProfileForApp.GetEnumInfo(589919, enumName);
                                        foreach (EnumElement element in enumInfo.elements)
                                        {
                                            AlarmInfoData infoData = new AlarmInfoData();
                                            infoData.Name = element.name;
                                            infoData.Value = element.value.ToString();
                                            infoData.Type = element.type;

                                            // Defect #12909 : Resolved typing to the time fields
                                            if ((supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TIME_BEFORE) || (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME))
                                            {
                                                switch (infoData.Type)
                                                {
                                                    case "Minute":  //  BMP_PIM2_Calendar_UI_Support_AlarmTime_TIME_BEFORE_POSSIBILITY
                                                        // A Minute entry with value "0" is shown with the
                                                        // at-the-time label rather than a zero-minute label;
                                                        // any other value, such as "5", gives the number,
                                                        // the minute label and the before label.
                                                        if (infoData.Value == "0") // NDAS #Serialize(Defect)-S100916-05625(Schedule: Unable to the spell When I select the event associated mother to alarm)
                                                            infoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
                                                        else
                                                            infoData.DisplayName = infoData.Value + " " + Res.SCH_DetailWindow_Minute + " " + Res.SCH_Before;
                                                        break;

                                                    case "Hour":
                                                        infoData.DisplayName = infoData.Value + " " + Res.SCH_DetailWindow_Hour + " " + Res.SCH_Before;
                                                        break;

                                                    case "Day":
                                                        infoData.DisplayName = infoData.Value + " " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before;
                                                        break;

                                                    case "None":    //BMP_PIM2_Calendar_UI_Support_AlarmTime_TIME
                                                        infoData.DisplayName = Res.SCH_MainWnd_None;
                                                        break;

                                                    case "OnTime":
                                                        if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME)
                                                        {
                                                            infoData.DisplayName = Res.SCH_Recurrence_AtTheDay;
                                                        }
                                                        else
                                                        {
                                                            infoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
                                                        }
                                                        break;
                                                }
                                            }
                                            else if ((supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.DATE)
                                                || (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.DATE_BEFORE))
                                            {
                                                switch (infoData.Type)
                                                {
                                                    case "Week":
                                                        infoData.DisplayName = Res.SCH_Alarm_WeekBefore;
                                                        break;

                                                    case "Day":
                                                        infoData.DisplayName = Res.SCH_Alarm_DayBefore;
                                                        break;

                                                    case "Minute":
                                                        infoData.DisplayName = Res.SCH_Alarm_MinuteBefore;
                                                        break;

                                                    case "Hour":
                                                        infoData.DisplayName = Res.SCH_Alarm_HourBefore;
                                                        break;

                                                    case "None":
                                                        infoData.DisplayName = Res.SCH_MainWnd_None;
                                                        break;

                                                    case "OnTime":
                                                        infoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
                                                        break;
                                                }
                                            }
                                            supportType.AlarmInfoDatas.Add(infoData);
                                        }
                                    }
                                    else if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.BOOLEAN_TYPE)
                                    {
                                        AlarmInfoData infoData = new AlarmInfoData();
                                        infoData.IsBooleanType = true;
                                    }
                                }
                            }
                            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Alarm/AlarmTime");
                            DataFieldInfo dataFieldInfo1 = this.DeviceProfileForApp.GetFieldInfo(589847, strDataField);  //BMP_PIM2_Calendar_UI_Support_Event_Alarm_DateTime //   ITEM: AlarmDateTime
                            DataFieldInfo dataFieldInfo2 = this.DeviceProfileForApp.GetFieldInfo(589848, strDataField);  //BMP_PIM2_Calendar_UI_Support_Event_Alarm_DateTime // ITEM: AlarmConflictForResetDateTime
                            {
                                // Entry 589848 only counts when its data type is not NOTSUPPORT in
                                // any case. Traced: 589847 present and 589848 typed NotSupport
                                // fails the first test, fails the second because 589848 is not
                                // null, fails the third, and ends as ALARM_NONE_DATE.
                                if (dataFieldInfo1 != null && dataFieldInfo2 != null && dataFieldInfo2.dataType.ToUpper() != "NOTSUPPORT")
                                {
                                    supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_DATE_BOTH;
                                }
                                else if (dataFieldInfo1 != null && dataFieldInfo2 == null)
                                {
                                    supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_DATE;
                                }
                                else if (dataFieldInfo1 == null && dataFieldInfo2 != null && dataFieldInfo2.dataType.ToUpper() != "NOTSUPPORT")
                                {
                                    supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_RESET_DATE;
                                }
                                else
                                {
                                    supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.ALARM_NONE_DATE;
                                }
                            }
                            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Alarm/DateTime");
                            dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589834, strDataField);  //ITEM: Repeat 
                            // Recurrence starts false and turns true only with entry 589834; its
                            // enum elements become labels and per-type pattern flags.
                            supportType.Recurrence = false;
                            {
                                if (dataFieldInfo != null)
                                {
                                    supportType.Recurrence = true;
                                    EnumInfo enumInfo = this.DeviceProfileForApp.GetEnumInfo(589919, dataFieldInfo.dataType);
                                    foreach (EnumElement typeElement in enumInfo.elements)
                                    {
                                        if (typeElement != null)
                                        {
                                            string typeString = "";
                                            switch (typeElement.name)
                                            {
                                                case "None":
                                                    typeString = Res.SCH_MainWnd_None;
                                                    break;

                                                case "Daily":
                                                    typeString = Res.SCH_Recurrence_Daily;
                                                    break;

                                                case "Workday":
                                                    // Workday joins two labels, the daily label followed
                                                    // by the except-weekend label in parentheses: labels
                                                    // A and B give "A(B)".
                                                    typeString = Res.SCH_Recurrence_Daily + "(" + Res.SCH_ExceptWeekend + ")";
                                                    break;

                                                case "Weekly":
                                                    typeString = Res.SCH_Recurrence_Weekly;
                                                    break;

                                                // Fortnightly and ByWeekly share one label, so a
                                                // profile listing both yields the same string twice
                                                // in RecurrenceTypesArray.
                                                case "Fortnightly":
                                                case "ByWeekly":
                                                    typeString = Res.SCH_MainWnd_Repeat_EveryTwoWeeks;
                                                    break;

                                                case "Monthly":
                                                    typeString = Res.SCH_Recurrence_Monthly;
                                                    break;

                                                case "Yearly":
                                                    typeString = Res.SCH_Recurrence_Yearly;
                                                    break;

                                                case "EveryHundred":
                                                    typeString = Res.SCH_EveryHundred;
                                                    break;
                                            }
                                            supportType.RecurrenceTypesArray.Add(typeString);

                                            RepeatSupportType repeatSupport = new RepeatSupportType();
                                            EnumInfo patternInfo = this.DeviceProfileForApp.GetEnumInfo(589919, typeElement.type);
                                            // A type whose pattern enum is missing still gets its
                                            // label in RecurrenceTypesArray but no
                                            // repeatInfoDictionary entry.
                                            if (patternInfo != null)
                                            {
                                                foreach (EnumElement patternElement in patternInfo.elements)
                                                {
                                                    switch (patternElement.name)
                                                    {
                                                        case "Every":
                                                            repeatSupport.RecurrenceEvery = true;

                                                            supportType.RecurrenceIsPattern = true;
                                                            break;

                                                        case "ExceptWeekends":
                                                            repeatSupport.RecurrenceExceptWeekend = true;
                                                            break;

                                                        case "DayOfWeek":
                                                            repeatSupport.RecurrenceDayOfWeek = true;
                                                            break;

                                                        case "Week":
                                                            repeatSupport.RecurrenceWeek = true;
                                                            break;

                                                        case "Month":
                                                            repeatSupport.RecurrenceMonth = true;
                                                            break;

                                                        case "Day":
                                                            repeatSupport.RecurrenceDay = true;
                                                            break;

                                                        case "Date":
                                                            repeatSupport.RecurrenceDate = true;
                                                            break;

                                                        case "ExpiryDate":
                                                            repeatSupport.RecurrenceExpiryDate = true;
                                                            // ExpiryDate also stores the element value as
                                                            // RecurrenceExpireMaxDate when it parses as an
                                                            // integer; a null or non-numeric value leaves that
                                                            // property as it was.
                                                            int value = 0;
                                                            // Schedule Recurrence Expiry Day
                                                            if (patternElement.value != null && Int32.TryParse(patternElement.value, out value))
                                                            {
                                                                repeatSupport.RecurrenceExpireMaxDate = value;
                                                            }
                                                            /* Schedule Recurrence Expiry Day
                                                             * <dataDescription pos="399">
			                                                    <strConst key="EXPIRY_MAX">
				                                                    <english><![CDATA[731]]></english>
				                                                    <korean><![CDATA[731]]></korean>
			                                                    </strConst>
		                                                    </dataDescription>*/
                                                            break;
                                                    }
                                                }
                                                supportType.repeatInfoDictionary.Add(typeString, repeatSupport);
                                            }
                                        }

                                    }
                                }
                                // These trailing reads sit outside the recurrence check and run
                                // for every category, whether or not entry 589834 exists.
                                dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589835, strDataField);

                                if (dataFieldInfo != null && dataFieldInfo.value.ToUpper() == "TRUE")
                                {
                                    supportType.RecurrenceUntilDateLunar = true;
                                }
                                Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Repeat");
                                dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589844, strDataField);  //BMP_PIM2_Calendar_UI_Support_Event_Icon
                                {
                                    {
                                        // Icon support needs the entry, a type other than
                                        // NOTSUPPORT and an enum found under that name;
                                        // IsSupportIconType is raised once the enum exists, even
                                        // if none of its names match.
                                        if (dataFieldInfo != null && dataFieldInfo.dataType.ToUpper() != "NOTSUPPORT")
                                        {
                                            string enumName = dataFieldInfo.dataType;
                                            if (enumName != null)
                                            {
                                                EnumInfo enumInfo = this.DeviceProfileForApp.GetEnumInfo(589919, enumName);
                                                if (enumInfo != null)
                                                {
                                                    supportType.IsSupportIconType = true;
                                                    foreach (EnumElement patternElement in enumInfo.elements)
                                                    {
                                                        // Names are compared upper-cased, so "Heart",
                                                        // "HEART" and "heart" all set IsSupportHeart;
                                                        // unknown names are ignored.
                                                        switch (patternElement.name.ToUpper())
                                                        {
                                                            case "CALENDAR":
                                                                supportType.IsSupportCalendarIcon = true;
                                                                break;

                                                            case "REDEXCLAMATIONMARK":
                                                                supportType.IsSupportRedexclamationmark = true;
                                                                break;

                                                            case "GREENEXCLAMATIONMARK":
                                                                supportType.IsSupportGreenexclamationmark = true;
                                                                break;

                                                            case "BLUEEXCLAMATIONMARK":
                                                                supportType.IsSupportBlueexclamationmark = true;
                                                                break;

                                                            case "BOUQUET":
                                                                supportType.IsSupportBouquet = true;
                                                                break;

                                                            case "CAR":
                                                                supportType.IsSupportCar = true;
                                                                break;

                                                            case "HEART":
                                                                supportType.IsSupportHeart = true;
                                                                break;

                                                            case "BEER":
                                                                supportType.IsSupportBeer = true;
                                                                break;

                                                            case "START":
                                                                supportType.IsSupportStart = true;
                                                                break;

                                                            case "BOOK":
                                                                supportType.IsSupportBook = true;
                                                                break;

                                                            case "YELLOWFLOWER":
                                                                supportType.IsSupportYellowflower = true;
                                                                break;

                                                            case "MILK":
                                                                supportType.IsSupportMilk = true;
                                                                break;
                                                            //5040 set new icon
                                                            case "BIRTHDAYCAKE":
                                                                supportType.IsSupportbirthdaycake = true;
                                                                break;
                                                            case "PRESENTBOX":
                                                                supportType.IsSupportPresentbox = true;
                                                                break;
                                                            case "REDBOUQUET":
                                                                supportType.IsSupportRedbouquet = true;
                                                                break;
                                                            case "COCKTAIL":
                                                                supportType.IsSupportCocktail = true;
                                                                break;
                                                            case "RABBIT":
                                                                supportType.IsSupportRabbit = true;
                                                                break;
                                                            case "MONKEY":
                                                                supportType.IsSupportMonkey = true;
                                                                break;
                                                            case "BEERBOTTLE":
                                                                supportType.IsSupportBeerbottle = true;
                                                                break;
                                                            case "JOYSTICK":
                                                                supportType.IsSupportJoystick = true;
                                                                break;
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                        Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Icon");
                                        dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589853, strDataField);
                                        // Lunar support for the category needs a TRUE value on
                                        // entry 589853; it is never set false here.
                                        if (dataFieldInfo != null && dataFieldInfo.value.ToUpper() == "TRUE")
                                        {
                                            supportType.IsSupportLunar = true;
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #region Check Support Field
        // BMP_Schedule_Datafiled : This is help method of GetProfileByDataField().
        // When the datafiled(I.D) is supported, it checks whether the field can be supported or not.
        //
        // The format is for getting information from the profile.

        //  <nodeInfo type="ND_APPOINTMENT_MASKED">
        //		<hierItem path="BASIC_OP/LUNAR_CALENDAR" dataType="BOOLEAN" charSet="X_UNKNOWN" dataVisible="TRUE" />
        // </nodeInfo>
        // <nodeInfo type="ND_ANNIVERSARY_GENIVI">
        //		<hierItem path="BASIC_OP/UPDATE_EVENT_APPBAR" dataType="BOOLEAN" charSet="X_UNKNOWN" dataVisible="FALSE" />
        // </nodeInfo>

        public bool CheckSupportField(string subPath)
        {
            // Entry 589852 under subPath carries the visibility text. Only a present entry whose
            // value lower-cases to "false" vetoes the field, so "FALSE" returns false, while
            // "TRUE", any other text or no entry at all returns true.
            DataFieldInfo dataFieldInfo = this.DeviceProfileForApp.GetFieldInfo(589852, subPath); // "dataVisible", "TRUE" or "FALSE"
            if (dataFieldInfo != null)
            {
                if (dataFieldInfo.value.ToLower() == "false") // If "dataVisible" is FALSE.
                {
                    return false; // It disables a Data field .
                }
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Fills a new AlarmInfoData from the five arguments with no checks or conversion; in this
        /// class only the fallback branch calls it, to build fixed alarm entries.
        /// </summary>
        private AlarmInfoData ReturnAlarmInfoData(bool isBoolean, string name, string displayName, string value, string type)
        {
            AlarmInfoData infoData = new AlarmInfoData();
            infoData.IsBooleanType = isBoolean;
            infoData.Name = name;
            infoData.DisplayName = displayName;
            infoData.Value = value; //  "Reminder ? Time" Value
            infoData.Type = type; //  "Reminder ? Time" Unit

            return infoData;
        }

        // Modify #1036 START: Supprort professional internet applications
        #region SetSyncAccountsInfo
        public static void SetSyncAccountsInfo(IDeviceConnection deviceConnection, SyncAccountInfos infos)
        {
            // Static helper, independent of any service instance: it parses the device metadata
            // for this connection id and, when LoadXML succeeds, turns each PB_ACCOUNT /
            // ACCOUNT_INFO enum value into one SyncAccountInfo appended to infos.
            DeviceMetadatParser parser = new DeviceMetadatParser(deviceConnection.DeviceConnectionID);
            if (parser != null && parser.LoadXML())
            {
                DevPropertyWrapper prop = parser.GetProperty("PB_ACCOUNT", "ACCOUNT_INFO");
                // A missing property ends the method without touching infos; a property without
                // ValueEnums does the same.
                if (prop == null) return;
                if (prop.ValueEnums != null)
                {
                    ProfileAccessor pa = new ProfileAccessor(deviceConnection);
                    foreach (string groupInfo in prop.ValueEnums)
                    {
                        if (!string.IsNullOrEmpty(groupInfo))
                        {
                            string phoneAccountPath = "Phonebook_";
                            // The account path is "Phonebook_" plus everything after the first
                            // ';'. Traced: "g;acct" gives "Phonebook_acct", "a;b;c" gives
                            // "Phonebook_b;c", and with no ';' IndexOf returns -1, so Substring(0,
                            // Length) keeps the whole string and "acct" gives "Phonebook_acct".
                            phoneAccountPath += groupInfo.Substring(groupInfo.IndexOf(";") + 1, groupInfo.Length - groupInfo.IndexOf(";") - 1);

                            // The phonebook profile is fetched anew for each account; only the
                            // profile path differs between iterations.
                            IDeviceProfile pf = pa.GetDeviceProfile("Phonebook");
                            // The path lookup uses the model name of the connection's Parent,
                            // together with the account path and true.
                            string deviceProfilePath = pa.GetDeviceProfilePathByModelName(deviceConnection.Parent.ModelName, phoneAccountPath, true);

                            // Each entry stores -1, the raw group string and the phonebook profile
                            // content read at the resolved path; empty or null group strings are
                            // skipped without an entry.
                            infos.Add(new SyncAccountInfo(-1,
                                                groupInfo,
                                                PhoneBookData.GetProfileContentString(
                                                    pf,
                                                    deviceProfilePath)));
                        }

                    }
                }
            }
        }
        #endregion
        // Modify #1036 END: Supprort professional internet applications
        #endregion
}
}
