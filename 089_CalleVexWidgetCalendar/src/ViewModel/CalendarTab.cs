/*
 * Numbers the calendar tabs 0 to 5, from search results through device.
 */
namespace CalleVex.Widget.Calendar.ViewModel
{
    public enum CalendarTab
    {
        SearchResult = 0,
        Day = 1,
        Week = 2,
        Month = 3,
        All = 4,
        Device = 5,
    }
}
