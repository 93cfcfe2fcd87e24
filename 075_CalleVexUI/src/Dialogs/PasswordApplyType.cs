/*
 * Password actions: lock, modify, or unlock; Lock is 0, the default.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Interfaces.DeviceManagement;


namespace CalleVex.UI.Dialogs
{
    public enum PasswordApplyType
    {
        Lock,
        Modified,
        Unlock
    }
}
