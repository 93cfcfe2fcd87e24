/*
 * Names three tabs, with IMPORT_TAB fixed at 0 so that EXPORT_TAB is 1 and TRANSFER_TAB is 2.
 */
using System.Windows;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using Kies.Plugin.DeviceHost.BatchImportExport;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Plugin.MDGLib;
using System.Windows.Threading;

namespace Kies.Plugin.DeviceHost
{
    public enum CurrentImportExportTransferTab
    {
        IMPORT_TAB = 0,
        EXPORT_TAB,
        TRANSFER_TAB
    }
}
