/*
 * Holds the enums and workspace contract of the AppleMDG popup: a three-way version check result,
 * a conversion status, five conversion steps and message folder kinds.
 */
using System;
using System.Windows;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using Kies.Plugin.MDGLib;
using System.Diagnostics.CodeAnalysis;

namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
    public enum IosSupportVersion
    {
        SupportedVersion,
        TooLowerVersion,
        TooHigherVersion
    }

    /// <summary>
    /// Has the same members as the Kies.Plugin.DeviceHost.Popup interface of this name, yet is a
    /// separate type. A class implementing one cannot be passed as the other.
    /// </summary>
    public interface IPimsWorkSpaceVMForMDG
    {
        event Action<Kies.Common.DeviceServiceLib.DeviceDataService.IService, ServiceState, EventArgs> OnServiceStateChanged;

        ServiceState State { get; }

        bool Import();

        void Cancel();

        int MaxItemCount { get; }

        int ItemsCount { get; }

        void EndTransfer();

        Kies.Common.DeviceServiceLib.DeviceDataService.IService CurrentService { get; }
    }

    public enum MDGConversionStatus
    {
        Ready,
        Progress,
        Success,
        Fail
    }

    public enum MDGConversionStep
    {
        ConversionStep1,
        ConversionStep2,
        ConversionStep3,
        ConversionStep4,
        ConversionStep5
    }

    public enum MsgboxState
    {
        /// <summary>
        /// Starts at 1, so MYFOLDER is 5 and the default value 0 has no name.
        /// </summary>
        INBOX = 1,
        OUTBOX,
        SENTBOX,
        DRAFT,
        MYFOLDER
    }
}
