/*
 * Search states: idle, searching, connecting, or impossible.
 */
using System.Windows.Controls;
using CalleVex.Media;

namespace CalleVex.UI.Controls
{
    public enum SearchState { IDLE, SEARCHING, CONNECTING, IMPOSSIBLE }

}
