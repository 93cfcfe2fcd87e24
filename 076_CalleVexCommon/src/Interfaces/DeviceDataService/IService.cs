/*
 * Service for one device or stored file: it exposes the privacy lock and data provider, connection
 * and identity details, device and PIMS profiles, mode and capability flags, and the request
 * methods that load, save or cancel data. Changes and notices leave through the OnStateChanged and
 * OnNotify delegates held in settable properties, so a host sets them to receive callbacks.
 * Closing runs through OnClosing, which maps a ClosingActionType to a ClosingResponseType, with
 * HandleUserResponseWhenClosing and CancelClose alongside.
 */
using System;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    public interface IService : IDisposable
    {
        IPrivacyLock PrivacyLcok { get; }

        IDataContainer DataProvider { get; }

        IDeviceConnection DeviceConnection { get; }

        int DeviceConnectionID { get; }

        ServiceState State { get; }

        bool IsSupportedDevice { get; }

        bool IsStandAlone { get; set; }

        StorageLocationType StorageLocation { get; }

        TwoPhoneModeType TwoPhoneMode { get; set; }

        bool TwoPhoneSupport { get; set; }

        bool TwoPhoneService { get; set; }

        bool IsCanPrivacyUnlock { get; }

        bool IsDevice { get; set; }

        bool IsValidAccount { get; set; }

        string DisplayName { get; }

        string LongDisplayName { get; }

        string PhoneNumber { get; }

        string ModelName { get; set; }

        string FileName { get; }

        string FilePath { get; }

        string InputPassword { get; set; }

        IDeviceProfile DeviceProfileForApp { get; }

        IDeviceProfile DeviceProfileForDevice { get; }

        IPimsProfile PIMSProfile { get; }

        int MergedNumber { get; set; }

        bool SaveButtonActive { get; set; }

        /// <summary>
        /// DiaryResult, GetItems and the argument of RequestSaveData are typed object, so callers
        /// cast to what the implementation uses.
        /// </summary>
        object DiaryResult { get; set; }

        bool SupportCalendarLeaf { get; set; }

        bool SupportImageIcon { get; set; }

        bool AllBlockAddnDelete {
            get;
            set;
        }

        WidgetListViewStyle ViewType { get; set; }

        void Initialize();

        OnStateChanged OnStateChangedHandler { get; set; }

        OnNotify OnNotifyHandler { get; set; }

        void RequestCancelData();

        void RequestLoadData();

        /// <summary>
        /// Returns a SaveFailReason rather than a bool.
        /// </summary>
        SaveFailReason RequestSaveData(object obj);

        object GetItems();

        int GetOtherModeItemCount();

        int GetOtherModeGroupItemCount();

        ClosingResponseType OnClosing(ClosingActionType action, EventArgs e);

        void HandleUserResponseWhenClosing(EventArgs args, ServiceEventArgs closingEventArgs);

        void CancelClose();

        void ReLoadDrive(IDeviceConnection con);
    }

    /// <summary>
    /// Both delegates pass the IService first, so one handler can serve several services.
    /// </summary>
    public delegate void OnStateChanged(IService service, ServiceState state, EventArgs args);
    public delegate void OnNotify(IService service, ServiceEventArgs args);
}
