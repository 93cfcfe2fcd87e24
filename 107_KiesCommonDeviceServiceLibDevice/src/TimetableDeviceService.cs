/*
 * Sets up the timetable service for one device connection. When the device is supported, it reads
 * the device profile into the support flags of an empty TimetableItems and registers a single
 * TimetableDeviceDataStore, which does the loading and saving. GetProfileFromDevice turns each
 * profile field into a flag, a byte limit, a class bound, or a list of colors or alarm values.
 * GetItems hands out the collected data only while the base service reports it as loaded or saved.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Timetable;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class TimetableDeviceService : PimsDeviceServiceBase<TimetableItems>
    {
        /// <summary>
        /// With a null connection or an unsupported device, no data store is registered and the
        /// support flags keep their defaults.
        /// </summary>
        public TimetableDeviceService(IDeviceConnection deviceConnection, OnStateChanged stateChanged, bool isSupportedDevice)
            : base(deviceConnection, "Timetable", stateChanged, isSupportedDevice)
        {
            _data = new TimetableItems();
            _isSupportDevice = isSupportedDevice;
            _deviceConnection = deviceConnection;

            if (deviceConnection != null && _isSupportDevice)
            {
                _deviceProfileForApp = this.DeviceProfileForApp;
                GetProfileFromDevice();
                TimetableDeviceDataStore _deviceDataStore = new TimetableDeviceDataStore(deviceConnection, "Timetable", "Timetable", DeviceDataServiceLib.tagDATASTORE.TIMETABLE, DeviceDataServiceLib.tagDATATYPE.DT_TIMETABLE, this._deviceProfileForApp);
                _dataStores.Add(_deviceDataStore);
            }
        }

        /// <summary>
        /// Logs, then calls the base Dispose with false.
        /// </summary>
        ~TimetableDeviceService()
        {
            Log("");
            base.Dispose(false);
        }

        /// <summary>
        /// Reads each timetable field from the device profile into _data.SupportTimetable and does
        /// nothing when no profile is available. Any exception is logged with its stack trace, and
        /// the fields not yet read keep their defaults.
        /// </summary>
        private void GetProfileFromDevice()
        {

            try
            {
                DataFieldInfo dataFieldInfo = null;
                _deviceProfileForApp =  this.DeviceProfileForApp;

                if (_deviceProfileForApp != null)
                {

                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableHakWon);

                    if (dataFieldInfo != null)
                    {
                        // Flags compare case-insensitively with "TRUE". Here any other value,
                        // including null, sets the flag to false, while Support24Hour and
                        // DispLunch below are only ever set to true.
                        if ((dataFieldInfo.value != null) && (dataFieldInfo.value.ToUpper() == "TRUE"))
                        {
                            _data.SupportTimetable.HakWonTimetable = true;
                        }
                        else
                        {
                            _data.SupportTimetable.HakWonTimetable = false;
                        }
                    }

                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableStartClass);

                    if (dataFieldInfo != null)
                    {

                        string value  = dataFieldInfo.value;
                        // Enum.Parse throws on a null value or on a name the enum lacks; that
                        // jumps to the catch and leaves every later field unread.
                        _data.SupportTimetable.StartClass = (EnumProfileStartClassType)Enum.Parse(typeof(EnumProfileStartClassType), value);
                    }

                    int converted = 0;

                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableIsSupportClassName);

                    // For these optional fields, a non-empty value both marks the field as
                    // supported and gives its byte limit. If the value is not a number, TryParse
                    // leaves converted at 0, so the limit is 0 while the field still counts as
                    // supported.
                    if (dataFieldInfo != null && dataFieldInfo.value != null && dataFieldInfo.value != "")
                    {
                        _data.SupportTimetable.ClassName = true;
                        Int32.TryParse(dataFieldInfo.value, out converted);
                        _data.SupportTimetable.ClassNameMaxBytes = converted;
                    }

                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableIsSupportTeacherName);
                    if (dataFieldInfo != null && dataFieldInfo.value != null && dataFieldInfo.value != "")
                    {
                        _data.SupportTimetable.TeacherName = true;
                        Int32.TryParse(dataFieldInfo.value, out converted);
                        _data.SupportTimetable.TeacherNameMaxBytes = converted;
                    }

                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableIsSupportContent);
                    if (dataFieldInfo != null && dataFieldInfo.value != null && dataFieldInfo.value != "")
                    {
                        _data.SupportTimetable.Content = true;
                        Int32.TryParse(dataFieldInfo.value, out converted);
                        _data.SupportTimetable.ContentMaxBytes = converted;
                    }

                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableIsSupportClassRoom);
                    if (dataFieldInfo != null && dataFieldInfo.value != null && dataFieldInfo.value != "")
                    {
                        _data.SupportTimetable.ClassRoom = true;
                        Int32.TryParse(dataFieldInfo.value, out converted);
                        _data.SupportTimetable.ClassRoomMaxBytes = converted;
                    }

                    // Class bounds are set only when present; an unparseable value stores 0.
                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableEndMaxClass);
                    if (dataFieldInfo != null && dataFieldInfo.value != null && dataFieldInfo.value != "")
                    {
                        Int32.TryParse(dataFieldInfo.value, out converted);
                        _data.SupportTimetable.EndMaxClass = converted;
                    }

                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableEndMinClass);
                    if (dataFieldInfo != null && dataFieldInfo.value != null && dataFieldInfo.value != "")
                    {
                        Int32.TryParse(dataFieldInfo.value, out converted);
                        _data.SupportTimetable.EndMinClass = converted;
                    }

                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableItemColor);
                    if (dataFieldInfo != null)
                    {
                        string item = dataFieldInfo.value;

                        if (item != null)
                        {
                            // A comma list such as "ff0000, 00ff00" is stored as "FF0000" and
                            // "00FF00"; only spaces are trimmed.
                            string[] colors = item.Split(',');
                            foreach (string colorItem in colors)
                            {
                                _data.SupportTimetable.Color.Add(colorItem.Trim(' ').ToUpper());
                            }
                        }
                    }

                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableAlaramInfo);
                    if (dataFieldInfo != null && dataFieldInfo.value != null && dataFieldInfo.value != "")
                    {
                        _data.SupportTimetable.Alarm = true;
                        // Each comma-separated entry keeps only its digits as the alarm value; for
                        // example, "10min" gives "10", and an entry with no digits gives an empty
                        // value.
                        string[] aramValues = dataFieldInfo.value.Split(',');
                        foreach (string values in aramValues)
                        {
                            AlarmInfoData _item = new AlarmInfoData();
                            _item.Value = System.Text.RegularExpressions.Regex.Replace(values, @"\D", "");
                            System.Text.RegularExpressions.Regex.Replace(values, @"\d", "");
                            _data.SupportTimetable.AlarmInfoDatas.Add(_item);
                        }
                    }


                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableIsSupport24Hour);

                    if (dataFieldInfo != null && (dataFieldInfo.value != null) && (dataFieldInfo.value.ToUpper() == "TRUE"))
                    {
                        _data.SupportTimetable.Support24Hour = true;
                    }


                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableIsDispLunch);

                    if (dataFieldInfo != null && (dataFieldInfo.value != null) && (dataFieldInfo.value.ToUpper() == "TRUE"))
                    {
                        _data.SupportTimetable.DispLunch = true;
                    }


                    dataFieldInfo = _deviceProfileForApp.GetFieldInfo((int)Kies.Interface.Device.TimetableKeyItems.TimetableLunchMaxMinute);

                    if (dataFieldInfo != null && dataFieldInfo.value != null && dataFieldInfo.value != "")
                    {
                        Int32.TryParse(dataFieldInfo.value, out converted);
                        _data.SupportTimetable.LunchMaxMinute = converted;
                    }
                }
            }
            catch (System.Exception e)
            {
                Kies.Common.Util.OBRARENLogger.Log(string.Format("Error...i={0}", e.StackTrace), Kies.Interface.Util.LOG_LEVEL.L_ERROR); ;
            }

        }

        /// <summary>
        /// Returns null on every call.
        /// </summary>
        public override IPimsProfile PIMSProfile
        {
            get { return null; }
        }

        /// <summary>
        /// Returns null in any state other than Loaded or Saved. After a save, the caller gets a
        /// clone from CloneItems; after a load, it gets the service's own instance, so edits to
        /// that instance change _data directly.
        /// </summary>
        public override object GetItems()
        {
            if (this.State != ServiceState.Loaded && State != ServiceState.Saved)
            {
                Log("State is invalid.");
                return null;
            }

            if (this.State == ServiceState.Saved)
            {
               return this._data.CloneItems() as TimetableItems;
            }
            else
            {
                return this._data;
            }
        }
    }
}
