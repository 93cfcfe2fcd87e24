/*
 * Tells apart where a backup request came from, with two separate FUS entries: FUS and INITBYFUS.
 */
using System.Runtime.CompilerServices;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.MainUI;
using Kies.Plugin.DeviceHost.Popup;

namespace Kies.Plugin.DeviceHost
{
    public enum BackupCaller
    {
        DeviceTab,
        SideBar,
        ImportExport,
        FUS,
        INITBYFUS
    }
}
