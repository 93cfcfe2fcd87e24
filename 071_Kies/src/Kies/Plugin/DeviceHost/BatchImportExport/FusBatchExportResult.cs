using Kies.Device.DeviceHost.Popup;
using Kies.Plugin.ContentsManagerLib.UI.ViewModel;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using MDGLib.BackupRestore.ConvertedItem.Folder;
using Kies.Interface.Device;
using Kies.Interface.Pims;
using Kies.Plugin.MDGLib;
using ApplicationGroup = Kies.Plugin.ContentsManagerLib.UI.ViewModel.ApplicationGroup;
using Kies.LogTraceManager;
using Kies.Common.DeviceServiceLib.DeviceDataService.DRM.Data;
using Kies.Plugin.DeviceHost.ImportExport.DeviceItem;

namespace Kies.Plugin.DeviceHost.BatchImportExport
{
    /// <summary>
    /// Outcome of a batch export. Retry and Skip are user choices after a failure;
    /// NoSpaceToSaveData is a separate failure kept apart from Fail.
    /// </summary>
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
