/*
 * Defines the choice sets the diary widget works with: transfer actions, list-item and list-view
 * styles, and item and save modes.
 */
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Widget.MyDiary.ViewModel
{
    public enum ActionType
    {
        None = 0,
        SaveToPhone,
        SaveToPC,
        SendToPhone
    }

    public enum MyDiaryListItemStyle
    {
        None = 0,
        ListItem,
        ThumnailItem
    }

    public enum MyDiaryListViewStyle
    {
        None = 0,
        TodayView,
        DiaryView,
        AnylogView,
        MissionView
    }
}

namespace CalleVex.Widget.MyDiary
{
    /// <summary>
    /// Using shares value 0 with Checked, so the two compare equal and cannot be told apart at run
    /// time. SaveMode.Using does the same with Selected.
    /// </summary>
    public enum ItemMode
    {
        Checked = 0,
        Selected,
        All,
        Using = Checked
    }

    public enum SaveMode
    {
        Selected = 0,
        All,
        Using = Selected

    }
}
