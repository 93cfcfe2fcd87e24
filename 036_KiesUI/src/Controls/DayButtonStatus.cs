/*
 * Defines three day button states, numbered from zero.
 */
namespace Kies.UI.Controls
{
    public enum DayButtonStatus
    {
        Today = 0,
        Selected,
        Normal
    }
}
