/*
 * Enables a folder menu entry only when the current DiaryType matches that entry's tag: Today with
 * "FolderToday", MyDiary with "FolderDiary", AnyLog with "FolderAnylog", and Mission with
 * "FolderMission".
 */
using System;
using System.Windows;
using System.Windows.Data;
using CalleVex.Common.Data;

namespace CalleVex.Widget.MyDiary
{
    public class MenuEnableConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The tests run in order, and the first match returns true. Tags compare
                // case-sensitively, so "FolderAnyLog" would not match AnyLog. Example: Mission
                // with "FolderDiary" fails all four tests and yields false.
                if ((DiaryType)value == DiaryType.Today && param.ToString().Equals("FolderToday"))
                    return true;
                if ((DiaryType)value == DiaryType.MyDiary && param.ToString().Equals("FolderDiary"))
                    return true;
                if ((DiaryType)value == DiaryType.AnyLog && param.ToString().Equals("FolderAnylog"))
                    return true;
                if ((DiaryType)value == DiaryType.Mission && param.ToString().Equals("FolderMission"))
                    return true;
                return false;
            }
            catch
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
