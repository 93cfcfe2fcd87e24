/*
 * Runs a calendar or task synchronization between the connected phone and the PC schedule target;
 * the IsTask constructor flag picks which one, and it cannot change later. The constructor reads
 * device profile capabilities and model flags, then prepareProvider builds per-device Local and
 * Remote metadata folders. A run goes loadPhonedata → (GetSyncIDResultHandler →)
 * loadPhonedata_ActionResultHandler, which queues prepareSync once the phone data is loaded.
 * createProvider then builds the phone and PC providers over those folders, and
 * item_conflictHandler settles conflicts automatically or by waiting on a UI dialog. finalizeSync
 * starts a 500 ms timer whose callback polls the phone provider until the run ends, then tears
 * everything down through CloseAllInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows;
using System.Windows.Threading;

using Microsoft.Synchronization;

using System.IO;
using Kies.UI.Dialogs;
using Kies.Plugin.SyncProviderLib;

using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

using Kies.Interface.Device;

using KiesLocaleRes=Kies.Locale.Resources;
using System.Threading;
using DeviceHost.Model;

namespace DeviceHost.Pims
{
    /// <summary>
    /// Schedule specialization of SyncVM_Common. Each instance serves one datastore, calendar or
    /// task, chosen by _IsTask. The phases share the base fields _providerPhone, _providerTarget
    /// and the capability flags, which earlier phases set and later phases read.
    /// </summary>
    public class SyncVM_Schedule : SyncVM_Common
    {
        #region Private Property
        /// <summary>
        /// Concrete phone-side provider. createProvider also stores it in the base field
        /// _providerPhone, so this field and the base field point to the same object that
        /// CloseAllInstance and initProvider dispose.
        /// </summary>
        private PhoneScheduleProvider _providerPhoneSchedule;
        /// <summary>
        /// Concrete PC-side provider. createProvider mirrors it into the base field _providerTarget
        /// in the same way.
        /// </summary>
        private OutlookScheduleProvider _providerOutlook;
        /// <summary>
        /// Prefix of the per-device metadata folder, "Sync_Task" or "Sync_Schedule". It must be set
        /// before prepareProvider runs, because prepareProvider builds the folder paths from it.
        /// </summary>
        protected string MetaDataPath = "";
        #endregion

        #region Constructor-deconstructor
        /// <summary>
        /// The order of steps matters: the datastore and MetaDataPath are set first, the capability
        /// flags are read from the device profile next, and prepareProvider runs last so it sees
        /// MetaDataPath.
        /// </summary>
        public SyncVM_Schedule(IDeviceHelper deviceHelper, 
            Kies.Interface.Framework.IPluginHost pluginHost, 
            string sAccount, 
            bool IsTask, 
            Kies.Plugin.DeviceHost.DeviceHostVM deviceHostVM)
            : base(deviceHelper, pluginHost, sAccount, deviceHostVM)
        {
            this._IsTask = IsTask;

            if (_IsTask)
            {
                SetLastProcessMethodInfo("Begin : SyncVM_Task");
                // Tasks use the private task datastore and calendars use the private calendar
                // datastore. createProvider passes this value to both providers.
                this._eSyncDatastore = Kies.Common.DeviceServiceLib.Interface.DeviceDataService.SYNC_DATASTORE.SYNC_TASKPRIVATE;
                MetaDataPath = "Sync_Task";
            }
            else
            {
                SetLastProcessMethodInfo("Begin : SyncVM_Schedule");
                this._eSyncDatastore = Kies.Common.DeviceServiceLib.Interface.DeviceDataService.SYNC_DATASTORE.SYNC_CALENDARPRIVATE;
                MetaDataPath = "Sync_Schedule";
            }

            // * Check supporting lastModificationTime
            if (_deviceConnection != null && _deviceConnection.Parent != null)
            {
                // The "Calendar" device profile is fetched for tasks as well. If there is no
                // connection or no parent, _phoneProfile keeps its current value and the
                // capability checks below may be skipped.
                _phoneProfile = _deviceConnection.Parent.GetDeviceProfile("Calendar");
            }

            if (_phoneProfile != null)
            {
                string sCapability = _phoneProfile.GetPropertyValue("Calendar/LastModifiedTime");
                if (!String.IsNullOrEmpty(sCapability))
                {
                    // Last-modified-time support needs two things: the profile value must be
                    // "true" in any letter case, and the model DB property IgnoreLastModifiedTime
                    // must not be "true". createProvider copies the result to both providers.
                    if (sCapability.ToLowerInvariant() == "true" && (_deviceConnection.Parent.GetModelDBProperty("IgnoreLastModifiedTime") != "true"))
                    {
                        _bSupportLastModificationTime = true;
                    }
                }
            }

			// Immediate sending applies to calendars only. When it is on, finalizeSync calls
			// SendLastEndSessionAction instead of SendAction2Phone.
			if ( _IsTask == false && _deviceConnection.Parent.GetModelDBProperty("ImmediateSendingAction") == "true")
			{
				_bDirectSendAction = true;
			}

            // Sync history and recurrence exception support are read only for calendars, so for
            // tasks this block leaves those flags untouched.
            if (_phoneProfile != null && !_IsTask)
            {
                string sSupportHistory = _phoneProfile.GetPropertyValue("Calendar/SyncHistory");
                if (!String.IsNullOrEmpty(sSupportHistory))
                {
                    if (sSupportHistory.ToLowerInvariant() == "true")
                    {
                        // Both flags start out equal. loadPhonedata or GetSyncIDResultHandler may
                        // clear _bSupportSyncHistory for a single run, while
                        // _bSupportSyncHistoryInDevice keeps the device capability; timer_SyncEnd
                        // uses the latter to decide whether to send a new sync ID.
                        _bSupportSyncHistory = true;
                        _bSupportSyncHistoryInDevice = true;
                    }
                }

                string sSupportRecurrenceException = _phoneProfile.GetPropertyValue("Calendar/SupportRecurrenceException");
                if (!String.IsNullOrEmpty(sSupportRecurrenceException))
                {
                    if (sSupportRecurrenceException.ToLowerInvariant() == "true")
                    {
                        _bSupportRecurrenceException = true;
                    }
                }
            }

            // Runs after the flags are read, so every field that prepareProvider reads is already
            // set.
            prepareProvider();

            if (_IsTask)
            {
                SetLastProcessMethodInfo("End : SyncVM_Task");
            }
            else
            {
                SetLastProcessMethodInfo("End : SyncVM_Schedule");
            }
        }

        /// <summary>
        /// Builds _folderLocal and _folderRemote, creates them on disk, and loads the static target
        /// profile when its file exists. With no device connection parent it returns before any
        /// folder is built. An exception is only logged, and the folders or profile may then stay
        /// unset.
        /// </summary>
        private void prepareProvider()
        {
            SetLastProcessMethodInfo("Begin : prepareProvider");
            if (_deviceConnection == null || _deviceConnection.Parent == null)
            {
                return;
            }

            try
            {
                SyncSettingObject syncSteting = _deviceHostVM.DeviceHost.SyncSetting;
                //SetSyncOption
                if (_IsTask)
                {
                    bool bIsCheckAll = syncSteting.TODO_IsCheckAll;
                    bool bIsCheckDefaultFolder = syncSteting.TODO_IsCheckFolder;
                    string sFolder_Outlook = syncSteting.TODO_FolderPath;
                }
                else
                {
                    bool bIsCheckAll = syncSteting.CALENDER_IsCheckAll;
                    bool bIsCheckDefaultFolder = syncSteting.CALENDER_IsCheckFolder;
                    string sFolder_Outlook = syncSteting.CALENDER_FolderPath;
                }
                //SetSyncOption
                _eSyncTarget = SyncTarget.SYNC_TARGET_OUTLOOK;

                _targetName = KiesLocaleRes.Res.MNU_Outlook;

                // The format string becomes <appData>\<MetaDataPath>_{0}_{1:D8}_{2}. Example:
                // model "M", connection ID 42 and account folder "acc" give
                // ...\Sync_Schedule_M_00000042_acc, because D8 pads the ID to eight digits.
                string targetNs = String.Format(Kies.Common.DeviceServiceLib.DeviceDataService.PimsEnvironment._appDataPath + "\\" + MetaDataPath + "_{0}_{1:D8}_{2}", _deviceHelper.Device.ModelName, _deviceConnection.DeviceConnectionID, SyncHelper.MakeAccountString2FolderName(_sCurrentAccount));

                string defaultName = "";
                // defaultName is empty, so the paths come out as targetNs\Outlook\\Local and
                // targetNs\Outlook\\Remote. createProvider places the Knowledge, Metadata and
                // TickCount files in these folders.
                _folderLocal = targetNs + String.Format("\\Outlook\\{0}\\Local", defaultName);
                _folderRemote = targetNs + String.Format("\\Outlook\\{0}\\Remote", defaultName);

                // Directory.CreateDirectory also creates any missing parent folders and does
                // nothing for folders that already exist, so repeated construction is harmless.
                Directory.CreateDirectory(_folderLocal);
                Directory.CreateDirectory(_folderRemote);

                // The profile is read from the machine-wide CommonApplicationData folder. If the
                // file is missing, _targetProfile is left as it was.
                string profilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                profilePath += @"\Quavilor\DeviceProfile\Static\Outlook\Calendar.xml";

                if (File.Exists(profilePath))
                {
                    _targetProfile = _deviceConnection.Parent.GetDeviceProfileFromFile(profilePath);
                }

            }
            catch
            {
                DebugPrint(String.Format("[SYNC] There is the exception in prepareProvider()"));

                return;
            }
            SetLastProcessMethodInfo("End : prepareProvider");
        }

        /// <summary>
        /// Sets _bGroupSyncOptionChanged only when group sync is checked now but the saved settings
        /// from the previous run had it off. If no previous settings exist, nothing is flagged, and
        /// switching the option from on to off is not flagged here. GetSyncIDResultHandler uses the
        /// flag to force a full load instead of a history load.
        /// </summary>
        private void IsGroupSyncOptionChanged()
        {
            if (_deviceHostVM.CalendarSyncOutlookGroupIsChecked == true)
            {
                if(_PrevSettingInfo == null)
                {
                    return;
                }

                if (_PrevSettingInfo.PrevGroupSyncForSchedule == false)
                {
                    _bGroupSyncOptionChanged = true;
                }
            }
        }
        #endregion

        #region Override Methods
        #region Method For Executing Sync
        /// <summary>
        /// Starts a run. It reads the settings that saveSyncLog stored under _folderLocal last time
        /// and checks for a group-option change. It then creates and initializes the data provider
        /// if needed and starts one of two asynchronous requests: GetSyncID (history path) or
        /// LoadData. Each request finishes through its own handler.
        /// </summary>
        protected override void loadPhonedata()
        {
            DebugPrint("Start loadPhonedata()");

            SetLastProcessMethodInfo("Begin : loadPhonedata");

            // _PrevSettingInfo can come back null, for example on a first sync;
            // IsGroupSyncOptionChanged treats that as no change.
            SyncVM_Common.TryGetPrevSettingInfo(this._folderLocal, out this._PrevSettingInfo);
            IsGroupSyncOptionChanged();
            if (_IsTask)
            {
                _datastoreName = KiesLocaleRes.Res.MNU_Task;
            }
            else
            {
                _datastoreName = KiesLocaleRes.Res.MNU_Calendar;
            }

            try
            {
                // The provider is created once per instance and reused on later runs. If creation
                // returns null or Init throws, the method returns without starting a load, so no
                // callbacks follow.
                if (_dataProvider == null)
                {
                    if (_IsTask)
                    {
                        this._dataProvider = DeviceDataProvider.CreateTaskInstance(_deviceConnection);
                    }
                    else
                    {
                        this._dataProvider = DeviceDataProvider.CreateCalendarInstance(_deviceConnection);
                    }
                    try
                    {
                        if (_dataProvider != null)
                        {
                            _dataProvider.Init(_deviceConnection);
                        }
                        else
                        {
                            return;
                        }
                    }
                    catch (Exception e)
                    {
                        DebugPrint(String.Format("[SYNC] Init DataProvider Fail in ReloadMetadataforCheckAccount - {0}", e.ToString()));
                        return;
                    }
                }
            }
            catch
            {
                throw;
            }

            // The start signal uses the calendar datastore tag for tasks as well.
            this._dataProvider.SetSyncStatusStart(DeviceDataServiceLib.tagDATASTORE.DATASTORE_CALENDARPRIVATE);

            // For a task, or when date-range sync is checked, the history path is turned off for
            // this run and the full LoadData path below is used. createProvider later hands the
            // cleared flag to the phone provider.
            if (_IsTask == true)
            {
                // Do not support SyncHistory in ToDo
                _bSupportSyncHistory = false; 
            }
            else if (_deviceHostVM.CalendarSyncDateIsChecked)
            {
                DebugPrint("[Sync] When CalendarSyncDate Is Checked, Do not use SyncHistory Function.");
                _bSupportSyncHistory = false;
            }

            if (_bSupportSyncHistory == true && _IsTask == false)
            {
                DebugPrint("Request Sync ID...");
                this._dataProvider.GetSyncID(DeviceDataServiceLib.tagDATATYPE.DATATYPE_CALENDAR, GetSyncIDResultHandler);
            }
            else
            {
                DebugPrint("Loading Calendar data...");
                this._dataProvider.LoadData(loadPhonedata_ActionResultHandler);
            }
            DebugPrint("End loadPhonedata()");

            SetLastProcessMethodInfo("End : loadPhonedata");
        }

        /// <summary>
        /// Called repeatedly by the data provider while data loads. Every call returns at once if
        /// PhoneErrorChk fails. The final call (isEnd) marks the data as loaded and queues
        /// prepareSync. A count response stores the expected total, and each per-item flag advances
        /// the 0–40 part of the progress bar.
        /// </summary>
        private void loadPhonedata_ActionResultHandler(bool isEnd)
        {
            SetLastProcessMethodInfo("Begin : loadPhonedata_ActionResultHandler");

            if (!PhoneErrorChk())
            {
                return;
            }

            DebugPrint(String.Format("Callback [CalendarLoadActionResultHandler] called isEnd = {0}", isEnd.ToString()));

            if (isEnd == true)
            {
                this._loadPhonedata = true;
                NoArgDelegate syncStarter = new NoArgDelegate(prepareSync);
                // Calling BeginInvoke on a delegate runs prepareSync on a thread-pool thread, so
                // this callback returns without waiting for the sync preparation.
                syncStarter.BeginInvoke(null, null);

                _eSyncStatus = SyncStatus.SYNC_STATUS_READY;
            }
            else if (this._dataProvider.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_REQTOTALCHANGECOUNT)
            {
                DebugPrint(String.Format("CalendarLoadActionResultHandler : Count to be loaded({0})", this._dataProvider.LastActionResponse.response));
                // The total comes from the response object of the last action and is cast to int.
                // Until it arrives, the total stays 0.
                _totalPhonedataCount = (int)this._dataProvider.LastActionResponse.response;
            }
            else if
            ((this._dataProvider.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_ADDED)
            || (this._dataProvider.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_MODIFIED)
            || (this._dataProvider.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_DELETED)
            || (this._dataProvider.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_UNCHANGED))
            {
                // Loading fills the first 40 points of the 0–100 progress bar. timer_SyncEnd later
                // fills the range from 70 to 100.
                int taskProgressTime = 40;
                _loadedPhonedataCount = _loadedPhonedataCount + 1;
                if (_totalPhonedataCount == 0)
                {
                    this._taskProvider.Current = taskProgressTime;
                }
                else
                {
                    this._taskProvider.Current = (int)(taskProgressTime * Math.Min(1, (double)_loadedPhonedataCount / (double)_totalPhonedataCount));
                }
            }
            SetLastProcessMethodInfo("End : loadPhonedata_ActionResultHandler");
        }

        /// <summary>
        /// Expects params of the form "code;syncId" and decides between an incremental history load
        /// and a full load. Code "1" with an ID equal to the stored one takes the history path.
        /// Code "2" deletes the metadata. A reply with only one field also deletes the metadata.
        /// Any other reply, including empty params, falls to a full load with the metadata kept.
        /// </summary>
        void GetSyncIDResultHandler(bool bIsEnd)
        {
            try
            {
                SetLastProcessMethodInfo("Begin : GetSyncIDResultHandler");

                // Intermediate callbacks are ignored. Only the final one carries the result.
                if (!bIsEnd)
                {
                    return;
                }

                if (!PhoneErrorChk())
                {
                    return;
                }


                string sParam = _dataProvider.LastActionResponse.@params as string;
                string[] splitter = { ";" };
                string[] strResultList = null;
                bool isRequestSyncHistory = false;

                if (!string.IsNullOrEmpty(sParam))
                {
                    // RemoveEmptyEntries drops empty pieces, so "1;;ABC" splits into ["1","ABC"]
                    // and still reads as code 1 with ID ABC.
                    strResultList = sParam.Split(splitter, StringSplitOptions.RemoveEmptyEntries);

                    if (strResultList.Length >= 2)
                    {
                        string resultCode = strResultList[0];
                        string resultSyncID = strResultList[1];
                        string currentSyncID = string.Empty;
                        SyncVM_Common.TryGetSyncId(this._folderLocal, out currentSyncID);

                        // Example: params "1;ABC" with "ABC" stored under _folderLocal requests
                        // history. "1;XYZ" with "ABC" stored matches neither branch, so the
                        // metadata is kept and a full load follows.
                        if (resultCode == "1" && currentSyncID == resultSyncID)
                        {
                            isRequestSyncHistory = true;
                        }
                        else if (resultCode == "2" || string.IsNullOrEmpty(resultSyncID))
                        {
                            DeleteMetadata();
                        }
                    }
                    else if (strResultList.Length == 1)
                    {
                        // Handling exception in device
                        DeleteMetadata();
                    }
                }

                // Clear SyncHistory if GroupSyncOption is changed.
                if (_bGroupSyncOptionChanged == true)
                {
                    // A group option change found in loadPhonedata overrides a matching sync ID
                    // and forces the full-load branch.
                    isRequestSyncHistory = false;
                }

                if (isRequestSyncHistory == true)
                {
                    // _bFirstSyncHistory and _bSupportSyncHistory are later copied by
                    // createProvider into IsFirstSyncHistory and SupportSyncHistory on the phone
                    // provider, so they must be final before createProvider runs.
                    _bFirstSyncHistory = false;
                    DebugPrint("Loading Schedule Sync History data...");

                    _loadPhonedata = true;
                    _dataProvider.LoadSyncHistory(DeviceDataServiceLib.tagDATATYPE.DATATYPE_CALENDAR,
                                                loadPhonedata_ActionResultHandler);
                }
                else
                {
                    // The full load is posted to the UI dispatcher instead of being called
                    // directly. Inside it, history support is turned off for the run and
                    // _bFirstSyncHistory is set true before LoadData starts.
                    Dispatcher uiDisaptcher = Application.Current.Dispatcher;
                    uiDisaptcher.BeginInvoke(new Action(
                        () =>
                        {
                            _bFirstSyncHistory = true;
                            DebugPrint("Loading Schedule data...");
                            _loadPhonedata = true;
                            _bSupportSyncHistory = false;
                            _dataProvider.LoadData(loadPhonedata_ActionResultHandler);
                        }));
                }

                SetLastProcessMethodInfo("End : GetSyncIDResultHandler");
            }
            catch (Exception ex)
            {
                // An exception is only logged. If it happens before either load is started, this
                // run gets no load callbacks and prepareSync is not queued.
                DebugPrint(ex.ToString());
            }
        }
        #endregion

        #region Method For ProviderManager
        /// <summary>
        /// Reads the calendar or task sync settings. It then builds the phone provider over
        /// _folderLocal with folder1ReplicaId and the PC provider over _folderRemote with
        /// folder2ReplicaId, using the group-aware classes when the matching group option is
        /// checked. On any exception it cancels both providers, calls CloseAllInstance and returns
        /// false. On success it copies the capability flags, hooks the progress handlers and
        /// returns true.
        /// </summary>
        protected override bool createProvider(Guid folder1ReplicaId, Guid folder2ReplicaId)
        {
            SetLastProcessMethodInfo("Begin : createProvider");
            try
            {
                SyncSettingObject syncSteting = _deviceHostVM.DeviceHost.SyncSetting;
                //SetSyncOption
                bool bIsCheckAll = false;
                bool bIsCheckBase = false;
                bool bIsCheckDefaultFolder = false;
                string sFolder_Outlook = "";
                bool bIsCheckLimit = false;
                string sStartTime = "";
                string sEndTime = "";
                ArrayList arrFolders = null;

                if (_IsTask)
                {
                    bIsCheckAll = syncSteting.TODO_IsCheckAll;
                    bIsCheckBase = syncSteting.TODO_IsCheckBase;
                    bIsCheckDefaultFolder = syncSteting.TODO_IsCheckFolder;
                    sFolder_Outlook = syncSteting.TODO_FolderPath;
                    bIsCheckLimit = syncSteting.TODO_IsCheckDate;
                    sStartTime = syncSteting.TODO_StartDate;
                    sEndTime = syncSteting.TODO_EndDate;
                    arrFolders = _deviceHostVM.DeviceHost.SyncSetting.TODO_FolderListSource;
                }
                else
                {
                    bIsCheckAll = syncSteting.CALENDER_IsCheckAll;
                    bIsCheckBase = syncSteting.CALENDER_IsCheckBase;
                    if (String.IsNullOrEmpty(_deviceHostVM.DeviceHost.SyncSetting.CALENDER_FolderPath))
                    {
                        // If no calendar folder path is set yet, the thread waits up to 30 seconds
                        // for checkSyncTargetFolderEventForCalendar and then reads the path again.
                        // After a timeout the path may still be empty and is passed on as it is.
                        _deviceHostVM.checkSyncTargetFolderEventForCalendar.WaitOne(30000);
                    }
                    sFolder_Outlook = _deviceHostVM.DeviceHost.SyncSetting.CALENDER_FolderPath;
                    bIsCheckDefaultFolder = syncSteting.CALENDER_IsCheckFolder;
                    bIsCheckLimit = syncSteting.CALENDER_IsCheckDate;
                    sStartTime = syncSteting.CALENDER_StartDate;
                    sEndTime = syncSteting.CALENDER_EndDate;
                    arrFolders = _deviceHostVM.DeviceHost.SyncSetting.CALENDER_FolderListSource;
                }
                //SetSyncOption

                if ((!_IsTask && _deviceHostVM.CalendarSyncOutlookGroupIsChecked)
                    || (_IsTask && _deviceHostVM.TodoSyncOutlookGroupIsChecked))
                {
                    // The phone provider takes the account and the date-range limit. Only the PC
                    // provider takes the folder selection options (check-all, base, default
                    // folder, folder path and folder list).
                    this._providerPhoneSchedule = new PhoneScheduleProviderWithGroup(this._eSyncDatastore,
                         folder1ReplicaId,
                         this._folderLocal,
                         Path.Combine(this._folderLocal, "Knowledge.Sync"),
                         Path.Combine(this._folderLocal, "Metadata.Sync"),
                         Path.Combine(this._folderLocal, "TickCount.Sync"),
                         _deviceConnection,
                         null,
                         _sCurrentAccount,
                         bIsCheckLimit,
                         sStartTime,
                         sEndTime,
                         _IsTask);

                    this._providerOutlook = new OutlookScheduleProviderWithGroup(this._eSyncDatastore,
                         folder2ReplicaId,
                         this._folderRemote,
                         Path.Combine(this._folderRemote, "Knowledge.Sync"),
                         Path.Combine(this._folderRemote, "Metadata.Sync"),
                         Path.Combine(this._folderRemote, "TickCount.Sync"),
                         _deviceConnection,
                         bIsCheckAll,
                         bIsCheckBase,
                         bIsCheckDefaultFolder,
                         sFolder_Outlook,
                         bIsCheckLimit,
                         sStartTime,
                         sEndTime,
                         _IsTask,
                         arrFolders);
                }
                else
                {
                    this._providerPhoneSchedule = new PhoneScheduleProvider(this._eSyncDatastore,
                         folder1ReplicaId,
                         this._folderLocal,
                         Path.Combine(this._folderLocal, "Knowledge.Sync"),
                         Path.Combine(this._folderLocal, "Metadata.Sync"),
                         Path.Combine(this._folderLocal, "TickCount.Sync"),
                         _deviceConnection,
                         null,
                         _sCurrentAccount,
                         bIsCheckLimit,
                         sStartTime,
                         sEndTime,
                         _IsTask);

                    this._providerOutlook = new OutlookScheduleProvider(this._eSyncDatastore,
                         folder2ReplicaId,
                         this._folderRemote,
                         Path.Combine(this._folderRemote, "Knowledge.Sync"),
                         Path.Combine(this._folderRemote, "Metadata.Sync"),
                         Path.Combine(this._folderRemote, "TickCount.Sync"),
                         _deviceConnection,
                         bIsCheckAll,
                         bIsCheckBase,
                         bIsCheckDefaultFolder,
                         sFolder_Outlook,
                         bIsCheckLimit,
                         sStartTime,
                         sEndTime,
                         _IsTask,
                         arrFolders);
                }
                // Both the base fields and the concrete fields now point to the same two objects,
                // so the common code and this class act on one set of providers.
                _providerPhone = _providerPhoneSchedule;
                _providerTarget = _providerOutlook;

                if (_IsTask)
                {
                    _providerPhone._enSyncType = SYNC_TYPE.SYNC_TASK;
                    _providerTarget._enSyncType = SYNC_TYPE.SYNC_TASK;
                }
                else
                {
                    _providerPhone._enSyncType = SYNC_TYPE.SYNC_SCHEDULE;
                    _providerTarget._enSyncType = SYNC_TYPE.SYNC_SCHEDULE;
                }
            }
            #region Exception
            catch (CustomOutlookException cOtlException)
            {
                DebugPrint(cOtlException.Message);
                // Invoke runs the message box on the UI thread and waits for that call to return
                // before the status message and the teardown below.
                Application.Current.Dispatcher.Invoke(new Action(
                    () => KiesMessageBox.Show(cOtlException.Message, KiesLocaleRes.Res.MNU_Outlook)));

                showMessage(5);
                if (_providerPhone != null)
                {
                    _providerPhone.IsSyncCancel = true;
                }

                if (_providerTarget != null)
                {
                    _providerTarget.IsSyncCancel = true;
                }
                this.CloseAllInstance();
                return false;
            }
            catch (Exception e)
            {
                DebugPrint(e.Message);

                showMessage(2);
                if (_providerPhone != null)
                {
                    _providerPhone.IsSyncCancel = true;
                }

                if (_providerTarget != null)
                {
                    _providerTarget.IsSyncCancel = true;
                }
                this.CloseAllInstance();
                return false;
            }
            #endregion

            // Everything from here on runs only after both providers were built; every failure
            // path above has already returned false.
            _providerPhone.SupportLastModificationTime = _bSupportLastModificationTime;
            _providerTarget.SupportLastModificationTime = _bSupportLastModificationTime;
			// These values come from loadPhonedata and GetSyncIDResultHandler for the current run.
			_providerPhone.SupportSyncHistory = _bSupportSyncHistory;
            _providerPhone.IsFirstSyncHistory = _bFirstSyncHistory;
            _providerPhone.SupportRecurrenceException = _bSupportRecurrenceException;
            _providerTarget.SupportRecurrenceException = _bSupportRecurrenceException;

			_providerPhone.SupportDirectSendAction = _bDirectSendAction;

			// initProvider removes these same handlers, so a provider built here and released
			// there leaves no subscription behind.
			_providerPhone.FindLocalChangeProgress += phone_changeProgressHandler;
            _providerTarget.FindLocalChangeProgress += target_changeProgressHandler;

            SetLastProcessMethodInfo("End : createProvider");
            return true;
        }

        /// <summary>
        /// Unhooks the progress handlers and disposes both providers. createProvider sets each base
        /// field and its concrete field together, so the base-field check guards the dispose of the
        /// matching concrete object.
        /// </summary>
        protected override void initProvider()
        {
            if (_providerPhone != null)
            {
                _providerPhone.FindLocalChangeProgress -= phone_changeProgressHandler;
                _providerPhoneSchedule.Dispose();
                _providerPhoneSchedule = null;
                _providerPhone = null;
            }

            if (_providerTarget != null)
            {
                _providerTarget.FindLocalChangeProgress -= target_changeProgressHandler;
                _providerOutlook.Dispose();
                _providerOutlook = null;
                _providerTarget = null;
            }
        }

        /// <summary>
        /// Sync Framework conflict callback. The checks run in this order: field-level merge, both
        /// sides updated, one side updated. Only what is left opens the user dialog, and the sync
        /// worker thread waits until the user has chosen.
        /// </summary>
        protected override void item_conflictHandler(object sender, ItemConflictingEventArgs e)
        {
            SetLastProcessMethodInfo("Begin : item_conflictHandler");

            #region Phone Merge Case
            if (canMerge(e.SourceChangeData, e.DestinationChangeData))
            {
                // An automatic merge is counted as one update on the target side.
                _providerTarget.UpdatedCount += 1;
                e.SetResolutionAction(ConflictResolutionAction.Merge);
                return;
            }
            #endregion

            #region Phone/Outlook New Case
            //new/new -> PC
            if (e.SourceChange.ChangeKind == ChangeKind.Update && e.DestinationChange.ChangeKind == ChangeKind.Update)
            {
                e.SetResolutionAction(ConflictResolutionAction.Merge);
                return;
            }

            //conflict해결. new/modify. modify->PC, new->PC
            if (e.SourceChange.ChangeKind == ChangeKind.Update)
            {
                e.SetResolutionAction(ConflictResolutionAction.SourceWins);
                return;
            }

            if (e.DestinationChange.ChangeKind == ChangeKind.Update)
            {
                e.SetResolutionAction(ConflictResolutionAction.DestinationWins);
                return;
            }
            #endregion

            // Reached only when neither change kind is Update. The status stays CONFLICT while the
            // dialog is open.
            _eSyncStatus = SyncStatus.SYNC_STATUS_CONFLICT;

			// getConflictInfo reads these two fields. Data that is not a TransferScheduleMechanism
			// becomes null, and getConflictInfo then shows that side as deleted or empty.
			if (!(e.SourceChangeData is TransferScheduleMechanism))
			{
				_phoneConflictData = null;
			}
			else
			{
				_phoneConflictData = (e.SourceChangeData as TransferScheduleMechanism).Schedule;
			}

			if (e.DestinationChangeData == null || !(e.DestinationChangeData is TransferScheduleMechanism))
			{
				_targetConflictData = null;
			}
			else
			{
				_targetConflictData = (e.DestinationChangeData as TransferScheduleMechanism).Schedule;
			}
            // To show conflictForm on UI Thread.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new NoArgDelegate(makeConflictDialog));

            _conflictEvent.Reset();
            _conflictEvent.WaitOne();

            // Only SourceWins choices are recorded, keyed by item ID, in the phone provider's
            // ConflictDataList.
            if (_resolutionAction == ConflictResolutionAction.SourceWins)
            {
                _providerPhone.ConflictDataList.Add(new ConflictData(e.SourceChange.ItemId, _resolutionAction));
            }

            e.SetResolutionAction(_resolutionAction);
            _eSyncStatus = SyncStatus.SYNC_STATUS_SYNCING;

            SetLastProcessMethodInfo("End : item_conflictHandler");
        }

        /// <summary>
        /// Returns true only when both objects are TransferScheduleMechanism with non-null
        /// schedules, and no key appears in both diff results with a non-empty value on each side.
        /// Example: source diff {Location:"A"} with target diff {Location:""} can merge.
        /// {Location:"A"} with {Location:"B"} cannot. The source value is trimmed before the test
        /// and the target value is not.
        /// </summary>
        protected override bool canMerge(object src, object tgt)
        {
            SetLastProcessMethodInfo("Begin : canMerge");
            TransferScheduleMechanism srcScheduleMechanism = src as TransferScheduleMechanism;
            TransferScheduleMechanism tgtScheduleMechanism = tgt as TransferScheduleMechanism;

            if (srcScheduleMechanism == null || tgtScheduleMechanism == null)
                return false;

            if (tgtScheduleMechanism.Schedule == null || srcScheduleMechanism.Schedule == null)
            {
                return false;
            }
            else if (srcScheduleMechanism.Schedule != null && tgtScheduleMechanism.Schedule != null)
            {
                Dictionary<string, string> srcDiffDic;
                Dictionary<string, string> tgtDiffDic;

                srcDiffDic = CalendarItem.GetDataDiff(srcScheduleMechanism.Schedule.GetDataDictionary(false), tgtScheduleMechanism.Schedule.GetDataDictionary(false));
                tgtDiffDic = CalendarItem.GetDataDiff(tgtScheduleMechanism.Schedule.GetDataDictionary(false), srcScheduleMechanism.Schedule.GetDataDictionary(false));

                foreach (KeyValuePair<string, string> item in srcDiffDic)
                {
                    if (tgtDiffDic.ContainsKey(item.Key))
                    {
                        if (!string.IsNullOrEmpty(item.Value.Trim()) &&
                            !string.IsNullOrEmpty(tgtDiffDic[item.Key]))
                        {
                            return false;
                        }
                    }
                }
            }
            SetLastProcessMethodInfo("End : canMerge");
            return true;
        }

        /// <summary>
        /// Builds the conflict dialog rows through addConflictData for title, start, end and
        /// contents, and adds a field key to basicKey whenever addConflictData returns true. Then
        /// it fills srcDic and tarDic from the full data dictionaries (empty when a side is
        /// missing) and computes diffDic from them.
        /// </summary>
        protected override void getConflictInfo(out Dictionary<string, string> srcDic, out Dictionary<string, string> tarDic, out Dictionary<string, string> diffDic, out List<string> basicKey)
        {
            srcDic = tarDic = diffDic = null;

            basicKey = new List<string>();

            CalendarItem phoneSchedule = _phoneConflictData as CalendarItem;
            CalendarItem othSchedule = _targetConflictData as CalendarItem;

            //Title
            if (this.addConflictData(KiesLocaleRes.Res.MNU_Title,
                phoneSchedule == null ? KiesLocaleRes.Res.MNU_Delete : phoneSchedule.Subject,
                othSchedule == null ? string.Empty : othSchedule.Subject))
            {
                basicKey.Add("Subject");
            }

            // Task rows show dates only, and any date whose year is above 4500 is shown with the
            // empty label. Calendar rows use the items' own StartTimeString and EndTimeString.
            if (_IsTask)
            {   //Start Time
                if (this.addConflictData(KiesLocaleRes.Res.MNU_StartTime,
                    phoneSchedule == null ? string.Empty : (phoneSchedule.StartTime.Year > 4500 ? KiesLocaleRes.Res.MNU_Empty : phoneSchedule.StartTime.ToShortDateString()),
                    othSchedule == null ? string.Empty : (othSchedule.StartTime.Year > 4500 ? KiesLocaleRes.Res.MNU_Empty : othSchedule.StartTime.ToShortDateString())
                    ))
                    basicKey.Add("StartTimeString");

                //End Time
                if (this.addConflictData(KiesLocaleRes.Res.MNU_EndTime,
                    phoneSchedule == null ? string.Empty : (phoneSchedule.EndTime.Year > 4500 ? KiesLocaleRes.Res.MNU_Empty : phoneSchedule.EndTime.ToShortDateString()),
                    othSchedule == null ? string.Empty : (othSchedule.EndTime.Year > 4500 ? KiesLocaleRes.Res.MNU_Empty : othSchedule.EndTime.ToShortDateString())
                    ))
                    basicKey.Add("EndTimeString");
            } 
            else
            {
                //Start Time
                if (this.addConflictData(KiesLocaleRes.Res.MNU_StartTime,
                    phoneSchedule == null ? string.Empty : phoneSchedule.StartTimeString,
                    othSchedule == null ? string.Empty : othSchedule.StartTimeString
                    ))
                    basicKey.Add("StartTimeString");

                //End Time
                if (this.addConflictData(KiesLocaleRes.Res.MNU_EndTime,
                    phoneSchedule == null ? string.Empty : phoneSchedule.EndTimeString,
                    othSchedule == null ? string.Empty : othSchedule.EndTimeString
                    ))
                    basicKey.Add("EndTimeString");
            }

            //Contents
            if (this.addConflictData(KiesLocaleRes.Res.MNU_Contents,
                phoneSchedule == null ? string.Empty : phoneSchedule.Detail,
                othSchedule == null ? string.Empty : othSchedule.Detail
                ))
                basicKey.Add("Detail");

            //Attach Item
            if (_phoneConflictData != null && phoneSchedule != null)
            {
                srcDic = phoneSchedule.GetDataDictionary(false);
            }
            else
            {
                srcDic = new Dictionary<string, string>();
            }

            if (_targetConflictData != null && othSchedule != null)
            {
                tarDic = othSchedule.GetDataDictionary(false);
            }
            else
            {
                tarDic = new Dictionary<string, string>();
            }

            // When one side is missing, its empty dictionary is compared here with the other
            // side's full one.
            diffDic = CalendarItem.GetDataDiff(srcDic, tarDic);
        }

        /// <summary>
        /// Sends the queued actions to the phone. The path depends on _bDirectSendAction, set in
        /// the constructor. It then starts a timer that fires at once and every 500 ms after that
        /// to track completion in timer_SyncEnd.
        /// </summary>
        protected override void finalizeSync()
        {
            SetLastProcessMethodInfo("Begin : finalizeSync");

			if ( _bDirectSendAction == true )
			{
				_providerPhone.SendLastEndSessionAction();
			}
			else
			{
				_providerPhone.SendAction2Phone();
			}

            _timer = new System.Threading.Timer(this.timer_SyncEnd, null, 0, 500);
        }

        /// <summary>
        /// Timer callback, run on a thread-pool thread. It finishes on end-of-session with no
        /// pending requests, on a device error, or on a cancel. Until then it moves the progress
        /// bar through 70–100.
        /// </summary>
        protected override void timer_SyncEnd(object state)
        {
            if (_providerPhone == null)
            {
                if (_timer != null)
                    _timer.Dispose();
                return;
            }

            // Completion needs both RequestCount at 0 and the end-session flag. A device error or
            // a cancel ends the run even with requests still pending.
            if ((_providerPhone.RequestCount == 0 && _providerPhone._bReceivedEndSession == true)
                || _providerPhone._bDeviceError == true || _bCancelPhoneAction == true)
            {
                if (_providerPhone._bDeviceError == true)
                {
                    if (_providerPhone._bCallError == true)
                    {
                        // A call error shows a notice on the UI thread, except in BAT test mode.
                        // Cancelling and closing do not wait for it.
                        Dispatcher uiDisaptcher = Application.Current.Dispatcher;

                        uiDisaptcher.BeginInvoke(new Action(() =>
                        {
                            //For Auto Test;
                            if (_deviceHostVM != null
                                && _deviceHostVM.DeviceHost != null
                                && _deviceHostVM.DeviceHost.isBAT_TestMode == true)
                            {
                                return;
                            }
                            KiesMessageBox.Show(String.Format("{0}\n{1}"
                                                              , KiesLocaleRes.Res.MSG_IncommingCalled1
                                                              , KiesLocaleRes.Res.MSG_FWU_Complete_Desc4)
                                                              , KiesLocaleRes.Res.MNU_Notice);
                        }));
                    }
                    if (_providerPhone != null)
                    {
                        _providerPhone.IsSyncCancel = true;
                    }

                    if (_providerTarget != null)
                    {
                        _providerTarget.IsSyncCancel = true;
                    }
                    showMessage(6);

                    CloseAllInstance();
                    DebugPrint("Device Error is Occured : timer_SyncEnd");
                }
                else if (_bCancelPhoneAction == true)
                {
                    if (_providerPhone != null)
                    {
                        _providerPhone.IsSyncCancel = true;
                    }

                    if (_providerTarget != null)
                    {
                        _providerTarget.IsSyncCancel = true;
                    }
                    showMessage(1);

                    CloseAllInstance();
                    DebugPrint("Sync Canceled : timer_SyncEnd");
                }
                else
                {
                    // After the sync ID request has been sent, later ticks return here at once
                    // while _isRequestSyncID stays true.
                    if (_isRequestSyncID == true)
                    {
                        return;
                    }

                    updateApplyPhoneCount();

                    // When the device supports sync history, a new sync ID is sent and the timer
                    // keeps running. Otherwise the timer is disposed and the run closes with the
                    // success message.
                    if (_bSupportSyncHistoryInDevice)
                    {
                        _isRequestSyncID = true;
                        SendSetSyncIDAction2Phone(DeviceDataServiceLib.tagDATATYPE.DATATYPE_CALENDAR);
                    }
                    else
                    {
                        if (_timer != null)
                            _timer.Dispose();

                        showMessage(0);
                        CloseAllInstance();

                    }

					// On both completion branches, the folder list used for this sync is saved as
					// the last-synced list when folder selection is checked.
					if (_IsTask == false && _deviceHostVM.DeviceHost.SyncSetting.CALENDER_IsCheckFolder)
					{
						_deviceHostVM.DeviceHost.SyncSetting.CALENDER_LastSync_FolderListSource = _deviceHostVM.DeviceHost.SyncSetting.CALENDER_FolderListSource;
					}
					else if (_IsTask == true && _deviceHostVM.DeviceHost.SyncSetting.TODO_IsCheckFolder)
					{
						_deviceHostVM.DeviceHost.SyncSetting.TODO_LastSync_FolderListSource = _deviceHostVM.DeviceHost.SyncSetting.TODO_FolderListSource;
					}

                    DebugPrint("Sync Completed : timer_SyncEnd");
                }
            }
            else
            {
                // Example: Total 10 and Current 4 still pending give 70 + 30 × 6 / 10 = 88.
                // Integer arithmetic truncates, and a Total of 0 shows 100.
                int Total = (int)_providerPhone.TotalRequestCount;
                int Current = (int)_providerPhone.RequestCount;

                if (Total != 0)
                {
                    _taskProvider.Current = 70 + 30 * (Total - Current) / Total;
                }
                else
                {
                    _taskProvider.Current = 100;
                }
            }
        }

        /// <summary>
        /// Teardown used by the success, cancel and error paths. It stops the timer, calls
        /// deConstruct and disposes both concrete providers (any error is logged). It cancels a job
        /// that is not already canceled and raises a simulated CANCELED end event for it, then
        /// refreshes the PC folder list when folder sync is checked.
        /// </summary>
        public override void CloseAllInstance()
        {
            SetLastProcessMethodInfo("Begin : CloseAllInstance");

            if (_timer != null)
                _timer.Dispose();

            deConstruct();

            try
            {
                // Each provider field is set to null after Dispose, so a second call skips the
                // disposal.
                if (this._providerPhoneSchedule != null)
                {
                    this._providerPhoneSchedule.Dispose();
                    this._providerPhoneSchedule = null;
                }

                if (this._providerOutlook != null)
                {
                    this._providerOutlook.Dispose();
                    this._providerOutlook = null;
                }
            }
            catch (Exception ex)
            {
                DebugPrint("[Exception(CloseAllInstance)] : " + ex.ToString() + "-" + ex.StackTrace);
            }
            // This also runs after a successful sync, because the success branch of timer_SyncEnd
            // calls this method too.
            if (_SyncJob != null && !_SyncJob.IsCanceled)
            {
                _SyncJob.Cancel();
                _SyncJob.SimulateJobEndEvent(new JobInfo(DeviceJobState.CANCELED, DeviceJobError.NO_ERROR, "", "", 0, ""));
            }

            // Refresh outlook folder list
            if (_deviceHostVM != null)
            {
                if (_IsTask == false && _deviceHostVM.CalendarSyncFolderIsChecked)
                {
                    _deviceHostVM.RefreshOutlookFolders(KiesLocaleRes.Res.MNU_Calendar);
                }

                if (_IsTask == true && _deviceHostVM.TodoSyncFolderIsChecked)
                {
                    _deviceHostVM.RefreshOutlookFolders(KiesLocaleRes.Res.MNU_ToDo);
                }
            }
            DebugPrint("CloseAllInstance");
            SetLastProcessMethodInfo("End : CloseAllInstance");
        }

        /// <summary>
        /// After the base log, it stores the current calendar group option and the selected sync
        /// item index in _folderLocal. The next loadPhonedata reads them back through
        /// TryGetPrevSettingInfo, and IsGroupSyncOptionChanged compares against them. The calendar
        /// group option is stored for task runs as well.
        /// </summary>
        protected override void saveSyncLog()
        {
            base.saveSyncLog();

            PrevSettingInfo settingInfo = new PrevSettingInfo(false,
                                                              _deviceHostVM.CalendarSyncOutlookGroupIsChecked,
                                                              _deviceHostVM.SyncItemSelectedindex);
            SyncVM_Common.SetPrevSettingInfo(this._folderLocal, settingInfo);
        }
        #endregion
        #endregion

    }
}
