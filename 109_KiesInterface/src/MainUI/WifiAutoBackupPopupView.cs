/*
 * Declares the state values and view contracts for a Wi-Fi auto-backup popup. Each backup item
 * carries its progress range, text and status, and the popup exposes a finished flag, cancel and
 * dispose.
 */
namespace Kies.Interface.MainUI
{
    public enum ItemStatus
    {
        None,
        Ready,
        Ongoing,
        Finish,
        Fail,
        ItemOverFlow,
        Excluded, //DCM 파일의 경우 제외 되므로 이모티콘 변경
        Cancel,
        Complete,
        Skip,
        WaitingSkip,
        // Names that the device host (071) uses.
        Pause = WaitingSkip + 1,
        DeviceFull = Pause + 1,
        Stopped = DeviceFull + 1,
        UserStopped = Stopped + 1,
        Disconnected = UserStopped + 1,
        Standby = Ready,
        Transfer = Ongoing,
        Processing = Ongoing,
        Error = Fail

    }

    public interface IWifiBackupItem
    {
        string ProgressString { get; set; }

        int ProgressValue { get; set; }

        int MinPosition { get; set; }

        int MaxPosition { get; set; }

        /// <summary>
        /// A position within MinPosition to MaxPosition, separate from the int ProgressValue above.
        /// </summary>
        int CurrentPostion { get; set; }

        string ItemResource { get; set; }

        ItemStatus WifiBackupStatus { get; set; }
    }


    public interface IWifiAutoBackupPopupVM
    {        
        bool IsFinishAutoBackup { get; set; }

        void CancelWifiAutoBackup();

        /// <summary>
        /// The interface declares Dispose but does not extend IDisposable, so a using statement
        /// will not accept it. Callers must call Dispose directly.
        /// </summary>
        void Dispose();
    }

}
