/*
 * What a search runs over: USB or BLUETOOTH.
 */
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public enum SearchType { USB, BLUETOOTH }
}
