/*
 * Password check states; InputtedCorectly is only another name for Pass, value 1.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public enum PasswordStateType { none, Pass, Wrong, Cancel, InputtedCorectly = Pass }
}
