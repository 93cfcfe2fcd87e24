using System.Runtime.CompilerServices;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.BNR;
using Kies.Common.DeviceServiceLib.DeviceDataService.FusFirmware;
using Kies.Common.MainUI;
using Kies.Multimedia;
using Kies.Plugin.ContentsManagerLib.UI.ViewModel;
using Kies.Plugin.DeviceHost.ImportExport.DeviceItem;
using Kies.Plugin.DeviceHost.Popup;
using Kies.MVVM.Controls;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Where a backup was started from; FUS and INITBYFUS are kept apart from the user-facing entry
    /// points.
    /// </summary>
    public enum BackupCaller
    {
        DeviceTab,
        SideBar,
        ImportExport,
        FUS,
        INITBYFUS
    }
}
