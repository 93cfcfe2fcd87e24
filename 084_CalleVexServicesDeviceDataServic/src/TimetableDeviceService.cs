/*
 * Defines the timetable device service, which creates a TimetableDeviceDataStore for a supported
 * device and reads the device's timetable capabilities from its profile into
 * _data.SupportTimetable. TimetableCompareResult carries what SaveDataToDB wrote locally over to
 * RequestSaveToDENG through DoWorkEventArgs.Result. GetItems hands data out only once the service
 * state is COMPLETED or DIRTY.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using SyncServiceLib;
using DeviceDataServiceLib;
using DeviceManagerLib;
using DevFileServiceLib;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// timeTableSetting is null when no settings were written; added and updated hold the items
    /// that were written, with added items already carrying their new record ids.
    /// </summary>
    internal class TimetableCompareResult
    {
        public TimetableTimeSettingItem timeTableSetting;
        public List<TimetableItem> added;
        public List<TimetableItem> updated;
        public bool IsTimetableChaged;
    }

    internal class TimetableDeviceService : PimsDeviceServiceBase<TimetableItems>
    {
        /// <summary>
        /// _data is created in every case, but the profile is read and the data store added only
        /// when a connection is given and the device is supported; otherwise the service has no
        /// store of its own.
        /// </summary>
        public TimetableDeviceService(IDeviceConnection deviceConnection, OnStateChanged stateChanged, bool isSupportedDevice)
            : base(deviceConnection, "Timetable", stateChanged, isSupportedDevice)
        {
            _data = new TimetableItems();

            _isSupportDevice = isSupportedDevice;
            _deviceConnection = deviceConnection;

            if (deviceConnection != null && _isSupportDevice)
            {
                _deviceDataService = ServiceManager.Resolve<IDeviceDataService>();
                _deviceProfileForApp = DeviceProfileForApp;

                // Profile parsing runs before the store is built and fills SupportTimetable on the
                // _data instance created above.
                GetProfileFromDevice();

                TimetableDeviceDataStore timetable = new TimetableDeviceDataStore(deviceConnection, "Timetable", "Timetable", tagDATASTORE.DS_TIMETABLE, tagDATATYPE.DT_TIMETABLE, _deviceProfileForApp);
                _dataStores.Add(timetable);
            }
        }

        /// <summary>
        /// Cleanup from the finalizer goes through Dispose(false).
        /// </summary>
        ~TimetableDeviceService()
        {
            Log("");
            this.Dispose(false);
        }

        /// <summary>
        /// Returns null in any other state. In DIRTY the caller gets a copy from CloneItems, so its
        /// edits do not reach _data; in COMPLETED it gets _data itself.
        /// </summary>
        public override object GetItems()
        {
            if (this.State != ServiceState.COMPLETED && this.State != ServiceState.DIRTY)
            {
                Log("State is invalid.");
                return null;
            }

            if (this.State == ServiceState.DIRTY)
            {
                return _data.CloneItems() as TimetableItems;
            }
            else
            {
                return _data as TimetableItems;
            }
        }

        /// <summary>
        /// Each capability is looked up by PROFILECATEGORY_TIMETABLE id, and a missing field leaves
        /// the matching SupportTimetable value as it was. All lookups share one try block, so an
        /// exception stops the remaining fields from being read and is only logged.
        /// </summary>
        private void GetProfileFromDevice()
        {
            try
            {

                DataFieldInfo tbsupport = null;

                _deviceProfileForApp = DeviceProfileForApp;
                if (_deviceProfileForApp != null)
                {
                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.InstituteTimeTable);
                    if (tbsupport != null)
                    {
                        // A present field always sets the flag: "true" in any letter case gives
                        // true, while null or other text gives false.
                        if (tbsupport.value != null && tbsupport.value.ToUpper() == "TRUE")
                            _data.SupportTimetable.HakWonTimetable = true;
                        else
                            _data.SupportTimetable.HakWonTimetable = false;
                    }

                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.StartClass);
                    if (tbsupport != null)
                    {
                        var val = tbsupport.value;
                        // Enum.Parse throws for a null or unknown name, which ends profile parsing
                        // at this point.
                        _data.SupportTimetable.StartClass = (EnumProfileStartClassType)Enum.Parse(typeof(EnumProfileStartClassType), val);
                    }

                    int val_count = 0;
                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.ClassName);
                    // A non-empty value both marks the field as supported and gives its byte
                    // limit; text that is not a number still enables the field, with a limit of 0
                    // from TryParse.
                    if (tbsupport != null && tbsupport.value != null && tbsupport.value != "")
                    {
                        _data.SupportTimetable.ClassName = true;
                        // 최대 글자수 설정
                        Int32.TryParse(tbsupport.value, out val_count);
                        _data.SupportTimetable.ClassNameMaxBytes = val_count;
                    }

                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.TeacherName);
                    if (tbsupport != null && tbsupport.value != null && tbsupport.value != "")
                    {
                        _data.SupportTimetable.TeacherName = true;
                        // 최대 글자수 설정
                        Int32.TryParse(tbsupport.value, out val_count);
                        _data.SupportTimetable.TeacherNameMaxBytes = val_count;
                    }

                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.Content);
                    if (tbsupport != null && tbsupport.value != null && tbsupport.value != "")
                    {
                        _data.SupportTimetable.Content = true;
                        // 최대 글자수 설정
                        Int32.TryParse(tbsupport.value, out val_count);
                        _data.SupportTimetable.ContentMaxBytes = val_count;
                    }

                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.ClassRoom);
                    if (tbsupport != null && tbsupport.value != null && tbsupport.value != "")
                    {
                        _data.SupportTimetable.ClassRoom = true;
                        // 최대 글자수 설정
                        Int32.TryParse(tbsupport.value, out val_count);
                        _data.SupportTimetable.ClassRoomMaxBytes = val_count;
                    }

                    // The end-class bounds are read like the byte limits but set no support flag;
                    // text that does not parse gives 0.
                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.EndMaxClass);
                    if (tbsupport != null && tbsupport.value != null && tbsupport.value != "")
                    {
                        Int32.TryParse(tbsupport.value, out val_count);
                        _data.SupportTimetable.EndMaxClass = val_count;
                    }

                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.EndMinClass);
                    if (tbsupport != null && tbsupport.value != null && tbsupport.value != "")
                    {
                        Int32.TryParse(tbsupport.value, out val_count);
                        _data.SupportTimetable.EndMinClass = val_count;
                    }

                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.ColorTable);
                    if (tbsupport != null)
                    {
                        var colors = tbsupport.value;
                        if (colors != null)
                        {
                            // Colors are comma-separated, trimmed of spaces and upper-cased, e.g.
                            // "red, Blue" gives RED and BLUE; the query builder lower-cases colors
                            // before they are stored.
                            string[] color = colors.Split(',');
                            foreach (string item in color)
                            {
                                _data.SupportTimetable.Color.Add(item.Trim(' ').ToUpper());
                            }
                        }
                    }

                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.AlarmType);
                    if (tbsupport != null && tbsupport.value != null && tbsupport.value != "")
                    {
                        _data.SupportTimetable.Alarm = true;

                        // Each entry is split into its digits, kept as Value, and its other
                        // characters, which pick the Type: 10 followed by the text of the Minute
                        // case gives Value "10" and Type "Minute". Text matching no case is still
                        // added, with Type and DisplayName unset.
                        string[] alarms = tbsupport.value.Split(',');
                        foreach (string item in alarms)
                        {
                            AlarmInfoData alarm = new AlarmInfoData();
                            alarm.Value = System.Text.RegularExpressions.Regex.Replace(item, @"\D", "");
                            var _type = System.Text.RegularExpressions.Regex.Replace(item, @"\d", "");

                            switch (_type)
                            {
                                case "없음":
                                    alarm.Type = "None";
                                    alarm.DisplayName = Res.SCH_MainWnd_None;
                                    break;
                                case "분전":
                                    alarm.Type = "Minute";
                                    alarm.DisplayName = alarm.Value + " " + Res.SCH_Alarm_MinuteBefore;
                                    break;
                                case "시간전":
                                    alarm.Type = "Hour";
                                    alarm.DisplayName = alarm.Value + " " + Res.SCH_Alarm_HourBefore;
                                    break;
                                case "정각":
                                    alarm.Type = "Minute";
                                    // The on-the-hour case is stored as a Minute alarm with Value
                                    // forced to 0.
                                    alarm.Value = "0";
                                    alarm.DisplayName = Res.SCH_MainWnd_AtTheTime;
                                    break;
                            }
                            _data.SupportTimetable.AlarmInfoDatas.Add(alarm);
                        }
                    }

                    // Support24Hour and DispLunch are only switched on here; a missing or non-true
                    // value leaves them as they were.
                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.Support24hour);
                    if (tbsupport != null && tbsupport.value != null && tbsupport.value.ToUpper() == "TRUE")
                    {
                        _data.SupportTimetable.Support24Hour = true;
                    }

                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.DispLunch);
                    if (tbsupport != null && tbsupport.value != null && tbsupport.value.ToUpper() == "TRUE")
                    {
                        _data.SupportTimetable.DispLunch = true;
                    }

                    // A lunch limit that does not parse is stored as 0.
                    tbsupport = this._deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_TIMETABLE.LunchMaxMinute);
                    if (tbsupport != null && tbsupport.value != null && tbsupport.value != "")
                    {
                        Int32.TryParse(tbsupport.value, out val_count);
                        _data.SupportTimetable.LunchMaxMinute = val_count;
                    }
                 
                    
                }
            }
            catch (Exception e)
            {
                // Only the stack trace is written, at DEBUG level, and the capabilities read
                // before the failure stay in place.
                OBRARENLogger.Log(string.Format("Error...i={0}", e.StackTrace), LOG_LEVEL.DEBUG);
            }           
        }
    }
}
