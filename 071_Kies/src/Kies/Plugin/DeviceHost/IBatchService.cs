/*
 * Defines the contract of one batch import or export job and the enums it reports through. A job
 * is given a device host and a progress manager, runs Import, Export or ExportToOtherDevice, and
 * can be cancelled. It raises BatchItemImportExport_Finished with a result state and a save-fail
 * reason. Some enum members are aliases, so two names compare equal.
 */
using System;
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
    public delegate void BatchServiceEventHandler(BatchServiceResultState resultState, BatchServiceSaveFailReason saveFailReason);

    /// <summary>
    /// The bits can be combined; for example, Background | SelectDisable is 12. Test a single bit
    /// with a mask such as (p &amp; Background) != 0. Normal is 1, so a zero value holds no named
    /// bit.
    /// </summary>
    [Flags]
    public enum BatchServiceProperty : uint
    {
        Normal = 1,
        NotSupportCancel = 2,
        Background = 4,
        SelectDisable = 8
    }

    /// <summary>
    /// Successful equals Successed (1) and UserCancel equals Cancel (4). A switch can therefore
    /// list only one name from each pair, and ToString of either value may print either name.
    /// </summary>
    public enum BatchServiceResultState
    {
        None,
        Successed,
        PartialSuccess,
        Fail,
        Cancel,
        // The bundle's names for the chain's end: a run that went through, and one the user stopped.
        Successful = Successed,
        UserCancel = Cancel
    }

    /// <summary>
    /// NotEnoughStorage shares the value 12 with LocalMemoryFull. This UserCancel is 6, not the 4
    /// of BatchServiceResultState.UserCancel, so a number cast from one enum to the other changes
    /// its meaning.
    /// </summary>
    public enum BatchServiceSaveFailReason
    {
        None,
        Success,
        PartialSuccess,
        NoDataToSave,
        DeviceError,
        ComputerError,
        UserCancel,
        FileNotExist,
        FolderNotExist,
        DeviceMemoryFull,
        NotSupportFuction,
        CallingWhileProcess,
        LocalMemoryFull,
        PartialSuccessMaxcount,
        // The bundle's name for a PC disk too full to go on.
        NotEnoughStorage = LocalMemoryFull
    }

    /// <summary>
    /// Ready and Unchecked are both 0, the value a State has before anything sets it.
    /// </summary>
    public enum BatchServiceState
    {
        Ready,
        Pass,
        CanNotTransfer,
        Ing,
        Successed,
        PartialSuccess,
        Fail,
        Cancel,
        // The check-all name: a checked item waits to run as Ready (Pass is an unchecked one).
        Unchecked = Ready
    }

    public enum BatchServiceWorkMode
    {
        Basic,
        AutoBackup,
        WifiAutoBackup,
        AutoSync,
        Sync,
        FUS
    }

    public interface IBatchInformation
    {
        BatchServiceWorkMode Mode { get; set; }

        BatchServiceType Type { get; set; }

        string FolderPath { get; set; }

        string FileName { get; set; }

        int ItemsCount { get; set; }

        long FileSize { get; set; }
    }

    public interface IBatchService
    {
        BatchServiceWorkMode Mode { get; set; }

        BatchServiceState State { get; set; }

        BatchServiceSaveFailReason SaveFailReason { get; set; }

        BatchServiceProperty ServiceProperty { get; set; }

        int ImportingItemsCount { get; set; }

        long ImportingFileSize { get; set; }

        Kies.Interface.Framework.IDeviceHost DeviceHost { get; set; }

        Kies.Interface.MainUI.IProgressManager ProgressManager { get; set; }

        event BatchServiceEventHandler BatchItemImportExport_Finished;

        void Init(Kies.Interface.Framework.IDeviceHost deviceHost, Kies.Interface.MainUI.IProgressManager progressManager);

        void Import();

        void Export();

        void ExportToOtherDevice(Kies.Interface.Device.IDeviceHelper deviceHelper);

        void Cancel();
    }

    public interface IHaveBatchInformation
    {
        BatchInformation Information { get; set; }
    }
}
