/*
 * Enumerations for mouse multi-selection: whether the view scrolls up or down, how fast it
 * scrolls, and which of eight directions the pointer moved, or none.
 */
namespace Kies.UI.Controls
{
    #region enum

    public enum MouseMultiSelectState
    {
        Normal,
        ScrollingDown,
        ScrollingUp
    }

    public enum ScrollSpeed
    {
        NORMAL,
        FAST,
        VERY_FAST
    }

    public enum DetailedMouseMultiSelectState
    {
        LEFT,
        RIGHT,
        UP,
        DOWN,
        LEFT_UP,
        LEFT_DOWN,
        RIGHT_UP,
        RIGHT_DOWN,
        UNCHANGED
    }
    #endregion enum


}
