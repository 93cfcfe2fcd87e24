/*
 * Integer codes from zero for why text entry ended: focus lost, Enter or Escape.
 */
namespace Kies.UI.Controls
{
    public enum TextChangedResultReason : int
    {
        LOSTFOCUS = 0,
        ENTER,
        ESC
    }
}
