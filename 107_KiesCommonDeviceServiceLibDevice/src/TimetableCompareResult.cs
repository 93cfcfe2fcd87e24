/*
 * Carries what SaveDataToDB actually wrote, namely the setting and the added and updated items, on
 * to RequestSaveToDENG.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;


namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    internal class TimetableCompareResult
    {
        public TimetableTimeSettingItem timeTableSetting;
        public List<TimetableItem> added;
        public List<TimetableItem> updated;
        public bool IsTimetableChaged;
    }
}
