/*
 * Pattern input states: idle, busy, or finished.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public enum PatternInputMode { Idle, Busy, Finish }
}
