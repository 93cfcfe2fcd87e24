/*
 * Defines three month positions, previous, displayed and next, numbered from zero.
 */
namespace Kies.UI.Controls
{
    public enum DisplayStatus
    {
        PrevMonth = 0,
        DisplayMonth,
        NextMonth
    }
}
