/*
 * Declares a task callback that takes one untyped parameter and returns a bool, plus two small
 * choices: which end of a date range, and a file or folder dialog.
 */
using Kies.Plugin.DeviceHost.Popup;
using System.Windows;
using Kies.Locale;
using System.Timers;
using Kies.Common.Util;
using Kies.Common.MainUI;
using Kies;
using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace Kies.Plugin.DeviceHost
{
    public delegate bool CustomTaskFunc(object param);

    public enum DatePosition
    {
        Start,
        End
    }

    public enum OpenDialogType
    {
        None,
        Files,
        Folder
    }
}
