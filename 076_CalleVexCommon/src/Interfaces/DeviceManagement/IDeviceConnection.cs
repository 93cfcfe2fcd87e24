/*
 * Defines the contract for one connection of a device: fixed identity and mode values, settable
 * display, lock and two-phone properties, and the operations a caller runs on it. A connection
 * names its owning IDevice through Parent and raises open-state and working-state events. Work in
 * progress is tracked by operation kind: StartOperation and EndOperation take a
 * DeviceConnectionOperation, and GetOperationCount and CheckWorking query by the same value. Open,
 * Opened, Closing and Close cover its lifecycle.
 */
namespace CalleVex.Common.Interfaces.DeviceManagement
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using CalleVex.Common.Util;


    public interface IDeviceConnection
    {
        event EventHandler<DeviceConnectionEventArgs> OpenStateEvent;        
        event EventHandler<DeviceWorkingEventArgs> WorkingState;

        //Constant
        OpenState OpenState { get; }
        ConnectionMode ConnectionMode { get; }
        ServiceMode ServiceMode { get; }
        ConnectedDeviceType TypeOfDevice { get; }
        int DeviceConnectionID { get; }
        IDevice Parent { get; }
        string Drive { get; }
        string PhoneNumber { get; }
        string PhoneNumber2 { get; }
        string TargetMarket { get; }
        string Platform { get; }
        /// <summary>
        /// Password can be written as well as read; CheckPassword checks a given string and answers
        /// with a LockResponseInfo rather than a bool.
        /// </summary>
        string Password { get; set; }
        bool isOriginalWindowMobile { get; set; }
        int HarewareIndex { get; set; }
        string USBHWID { get; set; }
        bool ClosePhysically { get; set; }
        bool SaveAll { get; set; }
        bool NotSaveAll { get; set; }
        string SupportCastType { get; set; }

        // Settable
        CompositeInfo CompositeInfo { get; set; }
        VolumeInfo VolumeInfo { get; set; }
        string DeviceDisplayName { get; set; }
        string ModelName { get; set; }

        List<DeviceConnectionOperation> CurrentOperations { get; }
        TwoPhoneMode CurrentTwoPhoneMode { get; set; }
        bool TwoPhoneSupport { get; set; }
        bool TwoPhoneService { get; set; }

        bool CanBeBrowsed { get; set; }

        bool IsProfileLoadComplete { get; } //deviceprofile load complete 
        bool IsPrivacyFileLock();
        bool IsDisableAllFiles { get; set; }
        bool IsPopSecurityWindow { get; set; }

        string ModeDescription { get; set; }
        string DeviceType { get; set; }
        string HardwareID { get; }

        bool SetPhoneMode(TargetMode mode);        

        void Open();        
        void Close();        
        /// <summary>
        /// Closing returns a list of strings, unlike Close, which returns nothing.
        /// </summary>
        List<String> Closing();

        void ModeChange(ModechangeMode mode);
        /// <summary>
        /// ModeChange2 returns an untyped object where ModeChange returns nothing, so a caller must
        /// cast its result.
        /// </summary>
        object ModeChange2(ModechangeMode mode);

        string GetModelDBProperty(string propName);        
        string GetDeviceDBProperty(string property);
        void SetDeviceDBProperty(String property, string value);

        /// <summary>
        /// Both calls take the same DeviceConnectionOperation value that GetOperationCount counts
        /// by; the count is returned as uint.
        /// </summary>
        void StartOperation(DeviceConnectionOperation op);
        void EndOperation(DeviceConnectionOperation op);
        uint GetOperationCount(DeviceConnectionOperation op);
        bool CheckSupportApp(int appStringID);
        bool CheckSupportIC();
        bool CheckSupportAppEx(int appStringID, bool checkAllMode);
        /// <summary>
        /// Both arguments are ref, so the implementation can write new values for modemcid and
        /// modemname back to the caller.
        /// </summary>
        bool EnableBluetoothDUNService(ref int modemcid, ref string modemname);

        //NPSDM 
        int GetConnectionModeIndex();
        void SetDeviceProfile();
        object GetDeviceProfileInfo();
        void EnableAutoConnect(string vid, string pid, uint processID);
        void DisableAutoConnect(string vid, string pid, uint processID);
        object GetBackupRestoreTarget();
        bool CheckWorking(DeviceConnectionOperation op);
        /// <summary>
        /// StructSerialize accepts any object and returns a byte array; the signature sets no limit
        /// on the object's type.
        /// </summary>
        byte[] StructSerialize(object data);
        LockResponseInfo CheckPassword(string password);

        void Opened();
        void SetDeviceLockState();
        void SetDeviceConnectionLockState();
        void SetDeviceInfoForNetsync();
        void SetDevicePrivacyLockState();

        /// <summary>
        /// CertifiedKey can be set directly, and CheckCertifiedKey tests a given key against the
        /// connection, returning a bool.
        /// </summary>
        string CertifiedKey { get; set; }
        bool CheckCertifiedKey(string key);
    }
}
