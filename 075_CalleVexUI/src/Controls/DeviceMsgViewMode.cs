/*
 * View modes of a device message: normal, titled, recovery, or help.
 */
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public enum DeviceMsgViewMode { NormalWindow, TitleWindow, RecoveryWindow, HelpMessage }
}
