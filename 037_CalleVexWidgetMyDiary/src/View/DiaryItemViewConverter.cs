using System;
using System.Globalization;
using System.Windows.Data;
using CalleVex.Common.Data;
using CalleVex.Widget.MyDiary.ViewModel;

namespace CalleVex.Widget.MyDiary.View
{
    /// <summary>
    /// Builds the item view of a diary list entry with the view model its constructor takes.
    /// values[0] is the entry, values[1] the list's device profile (a today item's view model
    /// reads its supported fields from it).
    /// </summary>
    public class DiaryItemViewConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is DiaryItem)
                return new DiaryView(new MyDiaryDiaryItemViewModel((DiaryItem)values[0]));
            if (values[0] is AnyLogItem)
                return new AnylogView(new MyDiaryAnylogItemViewModel((AnyLogItem)values[0]));
            if (values[0] is Mission)
                return new MissionView((Mission)values[0]);

            TodayItem today = values[0] as TodayItem;
            DeviceProfileInfoDiary profile = values[1] as DeviceProfileInfoDiary;
            if (today == null || profile == null)
                return null;

            MyDiaryTodayItemViewModel vm = new MyDiaryTodayItemViewModel(today, profile);
            if (today.Type == TodayType.DDay)
                return new DDayView(vm);
            if (today.Type == TodayType.Anniversary)
                return new AniversaryView(vm);
            return new ScheduleView(vm);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
