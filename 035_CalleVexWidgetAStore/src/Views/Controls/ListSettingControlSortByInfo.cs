/*
 * Pairs a sort string with the SortByCode that GetSortByCode returns.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    public class ListSettingControlSortByInfo
    {
        public string SortByString { get; set; }
        public string SortByCode { get; set; }
    }
}
