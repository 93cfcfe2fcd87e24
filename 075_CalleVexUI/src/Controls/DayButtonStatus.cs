/*
 * Display state of a day button: today, selected, or normal.
 */
namespace CalleVex.UI.Controls
{
    public enum DayButtonStatus{Today, Selected, Normal} 

}
