using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls.Style;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Lowercase none is 0, the value of any unassigned PasswordStateType.
    /// </summary>
    public enum PasswordStateType { none, Pass, Wrong, Cancel }
}
