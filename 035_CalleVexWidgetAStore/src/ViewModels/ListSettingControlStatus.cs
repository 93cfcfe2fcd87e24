/*
 * Which list setting changed; None is 0, the unset default.
 */
namespace CalleVex.Widget.AStore.ViewModels
{
    public enum ListSettingControlStatus { None, CategoryChanged, OptionCodeChanged, SortByCodeChanged, DisplayModeChanged };
}
