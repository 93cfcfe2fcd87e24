/*
 * Outcome of a FUS batch export, with None at 0 as the unset default and a separate out-of-space
 * case.
 */
using Kies.Plugin.DeviceHost.Popup;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using Kies.Interface.Device;
using Kies.Plugin.MDGLib;

namespace Kies.Plugin.DeviceHost.BatchImportExport
{
    public enum FusBatchExportResult
    {
        None,
        Success,
        Retry,
        Skip,
        Cancel,
        Fail,
        NoSpaceToSaveData,
    }
}
