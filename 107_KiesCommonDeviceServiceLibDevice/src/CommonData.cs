/*
 * Shared enums, interfaces and delegates for the device data services. They cover how a service is
 * closed and what the user answers, flag values for address and e-mail kinds, import and export
 * modes, and which store operations are used. IService is the common service contract. Its load,
 * save and get-items members are the ones TimetableLocalService overrides, and state changes are
 * reported through the OnStateChanged delegate.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using DeviceDataServiceLib;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using System.Xml.Serialization;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Passed as the first argument of IService.OnClosing. The Unexpected_ values cover a close the
    /// user did not start, and the ByUser_ values cover a normal close.
    /// </summary>
    public enum ClosingActionType
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        /// <summary>
        /// 쿼리윈도우에 데이터 저장 여부를 묻는 방식을 사용함.  
        /// </summary>
        Unexpected_AskSave,
        /// <summary>
        /// descion anwer를 통하여 사용자의 답변이 기록되어있어야 하고  
        /// ImportStart handler에서 다음과 같은 처리를 해줌.
        /// bool retValue = false;
        ///if (args.ClosingEventArgs.DecisionAnswer_SaveAsync != null)
        ///{
        ///    switch (args.ClosingEventArgs.DecisionAnswer_SaveAsync())
        ///    {
        ///        case ClosingResponseType.Save:  // 저장을 요청했을 경우.
        ///            args.ClosingEventArgs.SaveAs(dataDestPath);  // 인자 경로에 동기적으로 데이터를 저장한다.
        ///            retValue = true;
        ///            break;
        ///        case ClosingResponseType.DontSave:                 // 저장을 원하지 않을 경우 
        ///        case ClosingResponseType.None:                     // tracking 을 사용하지 않는 경우
        ///            retValue = true;
        ///            break;
        ///        case ClosingResponseType.Cancel:  // 
        ///            retValue = false;
        ///            break;
        ///        default:
        ///            break;
        ///    }
        ///}
        /// </summary>
        Unexpected_AskSave_Async,
        /// <summary>
        /// 저장하고 끝냄.
        /// </summary>
        Unexpected_ForceSave,
        /// <summary>
        /// 비정상 이벤트의 윈도우 종료에 대한 대비책.
        /// PassedSave 문자열에 저장해라.  
        /// </summary>
        Unexpected_PassSave,
        /// <summary>
        /// 정상적인 종료시 사용자에게 confirm을 요청하는 방식
        /// </summary>
        ByUser_AskConfirm,
        /// <summary>
        /// 정상적인 종료시 사용자에게 transaction을 취소할 지에 대한 confrim을 요청하는 방식
        /// </summary>
        ByUser_AskConfirmToCancelTransaction
    }
    /// <summary>
    /// Returned by IService.OnClosing and by the DecisionAnswer_SaveAsync callback. The sample
    /// handler above lets the close go on for Save, DontSave and None, and stops it only for
    /// Cancel.
    /// </summary>
    public enum ClosingResponseType
    {
        None,
        Save,
        DontSave,
        Cancel,
        // Names that the device host (071) uses.
        OK,
        WaitUntilCompleted
    }
    /// <summary>
    /// A single entry point that lets callers ask an implementer to stop its current data work.
    /// </summary>
    public interface ISupportsCancellation
    {
        void RequestCancelData();
    }

    /// <summary>
    /// Each named value is a distinct power of two, so kinds can be combined with OR, for example
    /// Preferred | Home = 0x0021. There is no [Flags] attribute, so such a combination formats as
    /// its number rather than as names.
    /// </summary>
    internal enum AddressType
    {
        NotSpecified = 0,
        Preferred = 0x0001,
        Domestic = 0x0002,
        Ineternational = 0x0004,
        Postal = 0x0008,
        Parcel = 0x0010,
        Home = 0x0020,
        Work = 0x0040
    }
    /// <summary>
    /// Plain sequential values. International (2) and Other (3) share a bit, so OR-ing these would
    /// be ambiguous, unlike AddressType.
    /// </summary>
    internal enum DomesticType
    {
        None = 0,
        Domestic = 1,
        International = 2,
        Other = 3
    }

    /// <summary>
    /// Also single-bit values, but Home and Work sit on different bits than in AddressType (0x08
    /// and 0x10 here, 0x20 and 0x40 there). A cast between the two enums therefore does not keep
    /// the meaning.
    /// </summary>
    public enum EmailAddressType
    {
        NotSpecified = 0,
        Preferred = 0x0001,
        Internet = 0x0002,
        X400 = 0x0004,
        Home = 0x0008,
        Work = 0x0010
    }

    public enum LoadFileType
    {
        Normal = 0,
        Restore = 1
    }

    public enum CSVMode
    {
        Import,
        Export
    }

    public enum ImportExportMode
    {
        CSV,
        VCARD
    }

    /// <summary>
    /// Unknown is the third choice besides comma and tab, for delimiters that match neither.
    /// </summary>
    public enum DelimiterType
    {
        Comma,
        Tab,
        Unknown
    }

    /// <summary>
    /// Values run 0 to 3 in order. SaveAndLoad is an alias for AllOperation, so both names parse to
    /// 0, and formatting 0 may yield either name.
    /// </summary>
    public enum DataStoreOperation
    {
        AllOperation = 0,
        SaveOnly,
        LoadOnly,
        NoUsing,
        // Names that the device data service (024/107) uses.
        SaveAndLoad = AllOperation,
    }

    /// <summary>
    /// Numbering starts at 1, so default(ExportFormat) is 0, which has no name.
    /// </summary>
    public enum ExportFormat
    {
        CSV = 1,
        Excel
    }



    /// <summary>
    /// Exposes one settable OnNotify delegate through which progress events are pushed to the
    /// caller.
    /// </summary>
    public interface IReportsProgress
    {
        OnNotify OnNotifyHandler { get; set; }
    }

    /// <summary>
    /// Extends IDisposable, so holders of a service are expected to dispose it. State reports where
    /// an asynchronous load or save stands.
    /// </summary>
    public interface IService : IDisposable
    {
        bool IsLastModifiedTimeStampDiff { get; }

        bool IsSupportAsyncObex { get; set; }        
        
        Kies.Common.DeviceServiceLib.Interface.DeviceDataService.IPrivacyLock PrivacyLcok { get; }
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

        IDeviceHelper DeviceHelper { get; set; }

        string DisplayName { get; }
        string LongDisplayName { get; }

        string PhoneNumber { get; }
        string ModelName { get; set; }
        string FileName { get; }
        string FilePath { get; }

        string InputPassword { get; set; }
        string CurrentFilePassword { get; }

        IDeviceProfile DeviceProfileForApp { get; }
        IDeviceProfile DeviceProfileForDevice { get; }
        IPimsProfile PIMSProfile { get; }

        int MergedNumber { get; set; }

        object DiaryResult { get; set; }

        WidgetListViewStyle ViewType { get; set; }

        void Initialize();

        OnStateChanged OnStateChangedHandler { get; set; }

        /// <summary>
        /// In TimetableLocalService this returns false while a load or save is running. Otherwise
        /// it starts a background load and returns true at once, with the outcome arriving later
        /// through State.
        /// </summary>
        bool RequestLoadData();
        /// <summary>
        /// Reports a reason rather than a bool, so permission and read-only problems can be told
        /// apart before any saving starts.
        /// </summary>
        SaveFailReason RequestSaveData(Object obj);
        Object GetItems();
        int GetOtherModeItemCount();
        int GetOtherModeGroupItemCount();

        ClosingResponseType OnClosing(ClosingActionType action, EventArgs e);
        void HandleUserResponseWhenClosing(EventArgs args, ServiceEventArgs closingEventArgs);
        void CancelClose();

        void ReLoadDrive(IDeviceConnection con);
        void ResetIsLastModifiedTimeStampDiff();

        string PimsTempFileFolder { get; }
    }


    /// <summary>
    /// Carries the service, its new state and extra event data.
    /// </summary>
    public delegate void OnStateChanged(IService service, ServiceState state, EventArgs args);
    public delegate void OnNotify(IService service, ServiceEventArgs args);

    public delegate void DiaryLoadedHandler(Kies.Common.DeviceServiceLib.DeviceDataService.Data.DiaryLoadedEventArgs e);
    public delegate void DiarySavedHandler(Kies.Common.DeviceServiceLib.DeviceDataService.Data.DiarySavedEventArgs e);
    public delegate void DiaryFileLoadHandler(Kies.Common.DeviceServiceLib.DeviceDataService.Data.DiaryFileLoadEventArgs e);
    public delegate void DiaryErrorEventHandler(Exception e);
    public delegate void FileTransferedHandler();

    /// <summary>
    /// Lets a data model take a device profile together with a path, and report how many items it
    /// holds.
    /// </summary>
    public interface IPimsDataModel
    {
        void SetProfileContent(IDeviceProfile deviceProfile, string path);
        int ItemsCount { get; }
    }
}
