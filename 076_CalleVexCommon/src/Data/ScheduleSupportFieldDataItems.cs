/*
 * Builds the rows of a field-support comparison table for schedule data: each SupportFieldDataItem
 * pairs a localized field name with what the device profile supports on the left and a fixed value
 * on the right. AnalyzeProfile picks a record type name from the profile, then adds seventeen rows
 * in a fixed order. It queries the profile only for title, start and end dates, content, reminder
 * and place; the remaining rows are marked supported on both sides.
 */
using System.Collections.ObjectModel;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// As an ObservableCollection, the result raises collection-change notifications when it is
    /// edited later; AnalyzeProfile fills a fresh instance before returning it, so no listener sees
    /// the intermediate adds.
    /// </summary>
    public class ScheduleSupportFieldDataItems : ObservableCollection<SupportFieldDataItem>
    {
        public static ScheduleSupportFieldDataItems AnalyzeProfile(IDeviceProfile leftprofile, IDeviceProfile rightprofile)
        {
            ScheduleSupportFieldDataItems Items = new ScheduleSupportFieldDataItems();
            SupportFieldDataItem item;
            // The four localized strings are read once and reused for every row.
            string sinfinite = Res.PHB_SupportField_Infinite;
            string sletters = Res.PHB_SupportField_Letters;
            string snotsupport = Res.PHB_SupportField_NotSupport;
            string ssupport = Res.PHB_SupportField_Support;

            // deviceString names the record type passed to GetFieldInfo. It starts as "Schedule",
            // so that name is used when neither check matches, and the first check only re-assigns
            // the same value.
            string deviceString = "Schedule";
            // leftprofile must not be null; it is dereferenced here before any row is built.
            if (leftprofile.CheckItem(589854))
                deviceString = "Schedule";
            else if (leftprofile.CheckItem(589858))
                deviceString = "Appointment";

            #region 1) Title
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Event_Title;
            // A null field info means the profile lacks that field, which the row shows as not
            // supported.
            DataFieldInfo typeinfo = leftprofile.GetFieldInfo(589837, deviceString);

            // The letter count is the integer division of maxLength by the charset divisor, so it
            // truncates: a maxLength of 101 with a divisor of 2 yields 50, shown as 50 followed by
            // the letters text.
            item.LeftSupportContent = (typeinfo == null) ? snotsupport : (typeinfo.maxLength / SupportFieldDataItems.CharsetDivisor(typeinfo)) + sletters;
            // The right side is fixed at 255 letters regardless of either profile.
            item.RightSupportContent = 255 + sletters;
            Items.Add(item);
            #endregion

            #region 2) StartDate
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Event_StartDate;
            typeinfo = leftprofile.GetFieldInfo(589832, deviceString);
            // Date fields report only supported or not supported; no length is shown for them.
            item.LeftSupportContent = (typeinfo == null) ? snotsupport : ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 3) EndDate
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Event_EndDate;
            typeinfo = leftprofile.GetFieldInfo(589833, deviceString);
            item.LeftSupportContent = (typeinfo == null) ? snotsupport : ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 4) Content
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Event_Contents;
            typeinfo = leftprofile.GetFieldInfo(589839, deviceString);
            item.LeftSupportContent = (typeinfo == null) ? snotsupport : (typeinfo.maxLength / SupportFieldDataItems.CharsetDivisor(typeinfo)) + sletters;
            // Content on the right is shown as unlimited, unlike the 255-letter limit used for
            // title and place.
            item.RightSupportContent = sinfinite;
            Items.Add(item);
            #endregion

            #region 5) Reminder
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Event_Reminder;
            typeinfo = leftprofile.GetFieldInfo(589845, deviceString);
            item.LeftSupportContent = (typeinfo == null) ? snotsupport : ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 6) Place
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Event_Place;
            typeinfo = leftprofile.GetFieldInfo(589838, deviceString);
            item.LeftSupportContent = (typeinfo == null) ? snotsupport : (typeinfo.maxLength / SupportFieldDataItems.CharsetDivisor(typeinfo)) + sletters;
            item.RightSupportContent = 255 + sletters;
            Items.Add(item);
            #endregion

            #region 7) AllDay
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_AllDay;
            // From here on, every row is marked supported on both sides without consulting the
            // profile.
            item.LeftSupportContent = ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 8) Repeat
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Event_Repeat;
            item.LeftSupportContent = ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 9) Days
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_DetailWindow_Days;
            item.LeftSupportContent = ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 추가
            #region 10) ExpireDate
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Recurrence_ExpireDate;
            item.LeftSupportContent = ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 11) RepeatDate
            item = new SupportFieldDataItem();
            // Names for the later rows are built by joining resource strings with no separator, so
            // any spacing comes from the resource texts themselves.
            item.FieldName = Res.SCH_Event_Repeat + Res.PHB_CSV_Date + Res.CDB_HEADER_TYPE;
            item.LeftSupportContent = ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 12) Occurrence          
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Recurrence_Occurrence;
            item.LeftSupportContent = ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 13) PatternStart
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Recurrence_PatternStarts + Res.PHB_CSV_Date;
            item.LeftSupportContent = ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 14) RepeatType
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Event_Repeat + Res.CDB_HEADER_TYPE;
            item.LeftSupportContent = ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 15) RepeatExceptType
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Event_Repeat + Res.BNR_EXIT + Res.CDB_HEADER_TYPE;
            item.LeftSupportContent = ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 16) PatternEnds
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Recurrence_PatternEnds + Res.PHB_CSV_Date;
            item.LeftSupportContent = ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion

            #region 17) PatternOccurrence
            item = new SupportFieldDataItem();
            item.FieldName = Res.SCH_Recurrence_PatternEnds + Res.SCH_Recurrence_Occurrence;
            item.LeftSupportContent = ssupport;
            item.RightSupportContent = ssupport;
            Items.Add(item);
            #endregion
            #endregion
            // Rows come back in the fixed order they were added, one per field.
            return Items;
        }
    }
}
