/*
 * Lists four page states, from CONFIRM_DISCONNECTION at 0 to CHECK_OTHER_PROBLEMS_AND_COMPLETE at
 * 3, numbered in the order they are declared.
 */
using Kies.Plugin.DeviceHost;
using System.Timers;
using System.Windows;
using Microsoft.Win32;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Kies.Locale;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Common.Util;
using System.Windows.Threading;
using DeviceHost.Popup;

namespace DeviceHost.ViewModel
{
    public enum CurrentPage
    {
        CONFIRM_DISCONNECTION,
        INITIALIZE_CONNECTION_HISTORY,
        REINSTALL_DEVICE_DRIVER,
        CHECK_OTHER_PROBLEMS_AND_COMPLETE
    }
}
