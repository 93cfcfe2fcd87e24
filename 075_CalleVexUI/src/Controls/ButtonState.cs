/*
 * Search button states: search, retry search, or stop.
 */
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public enum ButtonState { SEARCH, RETRY_SEARCH, STOP }
}
