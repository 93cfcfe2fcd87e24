/*
 * Marks a month as previous, displayed, or next relative to the shown one.
 */
namespace CalleVex.UI.Controls
{
    public enum DisplayStatus { PrevMonth, DisplayMonth, NextMonth }
}
