// Stand-in for DeviceManagerLib, the interop of the native device-manager COM server that finds
// connected phones, keeps a device database for each and hands out their connections and
// profiles. No phone is connected here: the manager lists no devices, creates no device
// database and opens no connection. What the callers store in a device database through
// setDeviceDBProperty is kept for the process, so a later getDeviceDBProperty reads it back.
using System;
using System.Collections.Generic;

namespace DeviceManagerLib
{
    public enum DEVICESTATE
    {
        DEVICE_STATE_DISCONNECTED = 0,
        DEVICE_STATE_ARRIVAL,
        DEVICE_STATE_AVAILABLE,
        DEVICE_STATE_CONNECTING,
        DEVICE_STATE_CONNECTED,
        DEVICE_STATE_INITIALIZING,
        DEVICE_STATE_OPENED,
        DEVICE_STATE_PORT_OPEN,
        DEVICE_STATE_RECOVERING,
        DEVICE_STATE_CLOSING,
        DEVICE_STATE_CLOSED,
        DEVICE_STATE_CLOSED_W_EVERYTIME,
        DEVICESTATE_STARTED,
        CONNECTED_WITH_DL,
        DEVICE_EVENT_OPENED,
        DEVICE_EVENT_REMOVED,
        DEVICE_EVENT_ERROR,
        DEVICE_EVENT_UNKNOWN_ERROR,
        DEVICE_EVENT_NOSIM_ERROR,
        DEVICE_EVENT_SUBUSER_ERROR,
        DEVICE_EVENT_WRONGDRIVER,
        DEVICE_EVENT_CONNECTINGSTART,
        DEVICE_EVENT_ANIMATION_BEGIN,
        DEVICE_EVENT_ANIMATION_START,
        DEVICE_EVENT_ANIMATION_STOP,
        DEVICE_EVENT_ANIMATION_END,
        DEVICE_EVENT_UMS_ADDED,
        DEVICE_EVENT_UMS_REMOVED,
        DEVICE_EVENT_NOT_SUPPORT,
        DEVICE_EVENT_NOT_SUPPORT_DEVICE,
        DEVICE_EVENT_NOT_SUPPORT_DEVICE_2X,
        DEVICE_EVENT_NOT_SUPPORT_PTPMODE,
        DEVICE_EVENT_NOT_KIES4SUPPORT_DEVICE,
        DEVICE_EVENT_NOTIFY_SUPPORT_DEVICE,
        DEVICE_EVENT_UPGRADE_SUPPORT_DEVICE,
        DEVICE_EVENT_INVALIDDEVICE,
        DEVICE_EVENT_RECOVERY,
        DEVICE_EVENT_NOINSTALLED_ACTIVESYNC,
        DEVICE_EVENT_NEW_CONNECTED,
        DEVICE_EVENT_ADD_DUMMY_DEVICE,
        DEVICE_EVENT_ICM_AUTO_CONNECT,
        DEVICE_EVENT_ICM_DEV_ARRIVAL,
        DEVICE_EVENT_SERIALPORT_START,
        DEVICE_EVENT_SERIALPORT_ITEM,
        DEVICE_EVENT_SERIALPORT_END,
    }

    /// <summary>
    /// Error codes that GetDeviceError reports; 0 is no error.
    /// </summary>
    public enum DEVICE_ERROR_CODE
    {
        DEVICE_ERROR_NONE = 0,
        DEVICE_ERROR_NORESPONSE,
        DEVICE_ERROR_CALLING,
        DEVICE_ERROR_NOTIDLE,
        DEVICE_ERROR_RESTRICTEDSIM,
        DEVICE_ERROR_NOTALLOW,
        DEVICE_ERROR_NOTSUPPORT,
        DEVICE_ERROR_FAILINIT,
        DEVICE_ERROR_FAIL,
        DEVICE_ERROR_WRONGDEVICE,
        DEVICE_ERROR_LOW_BATTERY,
        DEVICE_ERROR_LOCKED_DEVICE,
        DEVICE_ERROR_NO_MEMORYCARD,
        DEVICE_ERROR_INVALID_INSTALLATION,
        DEVICE_ERROR_NOT_SUPPORT_MULTI,
        DEVICE_ERROR_BTCONNECTION,
        DEVICE_ERROR_SECURITYAREATAMPERING,
        DEVICE_ERROR_NOT_SUPPORT_DEBUGMODE,
    }

    public interface IDeviceManager
    {
        void RegisterDeviceMonitor(uint hWnd, uint msg, uint mask);
        void SetNewDeviceHandler(uint hWnd);
        Array GetAvailableDeviceList();
        Array GetDeviceDBList();
        void GetIdentifyInfo(uint index, out string bpdModel, out string square);
        void CreateDeviceDB(uint index, out uint did);
        void InitDevice(uint cid);
        DEVICESTATE GetDeviceState(uint did);
        uint GetDeviceError(uint did);
        uint GetUnknownDeviceError(uint did);
        string getDeviceDBProperty(uint did, string property);
        void setDeviceDBProperty(uint did, string property, string value);
        void OpenRequest(uint did);
        void CloseRequest(uint did);
        void DeviceOpened(uint did);
        void EnableCallCheck(uint did);
        int RunATCommand(uint did, string request, out string response);
        int RunATCommandEx(uint did, string request, out string response, uint timeout);
        int SetPhoneMode(uint did, string mode, string param);
        int SetPhoneMode2(uint did, string mode, string param);
        void GetDeviceProfile(uint did, string category, out DeviceProfile profile);
        void GetTestDeviceProfile(string category, out DeviceProfile profile);
        void SetDeviceProfile(uint did, string category, string path, out DeviceProfile profile);
        void GetConnection(uint did, uint pid, out object connection);
        void EnableAutoConnect(string vid, string pid, uint processID);
        void DisableAutoConnect(string vid, string pid, uint processID);
        void DisableAutoConnectForFUS(string vid, string pid, uint processID);
        string GetValueFromCeReg(string path, string item);
        void CheckPassword(uint did, string password, out int result);
        void CheckReady(uint did, ref int result);
        void CheckIdle(uint did, ref int result);
        void EnableDrive(uint did, ref int result);
        void DisableDrive(uint did, ref int result);
        void UpdateUMSLockInfo(uint did);
        void UpdateProfile(uint did, int force);
        int RefreshDevice2(uint[] dids);
        void UpdatePhoneInfo(uint did);
        string RequstCertifiedKey(uint did);
        void CheckCertifiedKey(uint did, string certKey, ref int result);
        string RequestSecurityKey(uint did);
        void CheckDevAuth(uint did, out int result);
        void UpdateProfile(uint did, int force, int embedded);
        void SetNewDeviceHandlerForce(uint hWnd);
        void DisableConnect();
        void FindVolumeFromMTP(string hardwareID);
        void SearchSerialPort();
        void ManualConnect(string hardwareID, uint connectionType);
        void SetPIDForFsUSB(uint pid);
        bool UploadFileByMTP(uint did, string sourcePath, string targetPath);
        void AutoConnect(int disabled);
    }

    public interface DeviceManager : IDeviceManager
    {
    }

    public class DeviceManagerClass : DeviceManager
    {
        // The device databases of the process, by device id.
        private static readonly Dictionary<uint, Dictionary<string, string>> deviceDB =
            new Dictionary<uint, Dictionary<string, string>>();

        private uint notifyWindow;

        public void RegisterDeviceMonitor(uint hWnd, uint msg, uint mask)
        {
            notifyWindow = hWnd;
        }

        public void SetNewDeviceHandler(uint hWnd)
        {
            notifyWindow = hWnd;
        }

        public Array GetAvailableDeviceList()
        {
            return new uint[0];
        }

        /// <summary>
        /// The ids of the devices that have a device database in this process.
        /// </summary>
        public Array GetDeviceDBList()
        {
            lock (deviceDB)
            {
                uint[] ids = new uint[deviceDB.Count];
                deviceDB.Keys.CopyTo(ids, 0);
                return ids;
            }
        }

        public void GetIdentifyInfo(uint index, out string bpdModel, out string square)
        {
            bpdModel = "";
            square = "";
        }

        public void CreateDeviceDB(uint index, out uint did)
        {
            // No device stands at any connection index.
            did = 0;
        }

        public void InitDevice(uint cid)
        {
        }

        public DEVICESTATE GetDeviceState(uint did)
        {
            return DEVICESTATE.DEVICE_STATE_DISCONNECTED;
        }

        public uint GetDeviceError(uint did)
        {
            return 0;
        }

        public uint GetUnknownDeviceError(uint did)
        {
            return 0;
        }

        public string getDeviceDBProperty(uint did, string property)
        {
            lock (deviceDB)
            {
                Dictionary<string, string> db;
                string value;
                if (property != null && deviceDB.TryGetValue(did, out db) && db.TryGetValue(property.ToUpperInvariant(), out value))
                {
                    return value;
                }
                return null;
            }
        }

        public void setDeviceDBProperty(uint did, string property, string value)
        {
            lock (deviceDB)
            {
                Dictionary<string, string> db;
                if (!deviceDB.TryGetValue(did, out db))
                {
                    db = new Dictionary<string, string>();
                    deviceDB[did] = db;
                }
                db[property.ToUpperInvariant()] = value;
            }
        }

        public void OpenRequest(uint did)
        {
        }

        public void CloseRequest(uint did)
        {
        }

        public void DeviceOpened(uint did)
        {
        }

        public void EnableCallCheck(uint did)
        {
        }

        public int RunATCommand(uint did, string request, out string response)
        {
            response = "";
            return 0;
        }

        public int RunATCommandEx(uint did, string request, out string response, uint timeout)
        {
            response = "";
            return 0;
        }

        public int SetPhoneMode(uint did, string mode, string param)
        {
            return 0;
        }

        public int SetPhoneMode2(uint did, string mode, string param)
        {
            return 0;
        }

        public void GetDeviceProfile(uint did, string category, out DeviceProfile profile)
        {
            profile = null;
        }

        /// <summary>
        /// The callers name a stored profile document here (device id -1); it is loaded from that
        /// path, null when there is no such file.
        /// </summary>
        public void GetTestDeviceProfile(string category, out DeviceProfile profile)
        {
            profile = DeviceProfileClass.Load(category);
        }

        /// <summary>
        /// Loads the profile document at path; null when there is no such file.
        /// </summary>
        public void SetDeviceProfile(uint did, string category, string path, out DeviceProfile profile)
        {
            profile = DeviceProfileClass.Load(path);
        }

        public void GetConnection(uint did, uint pid, out object connection)
        {
            connection = null;
        }

        public void EnableAutoConnect(string vid, string pid, uint processID)
        {
        }

        public void DisableAutoConnect(string vid, string pid, uint processID)
        {
        }

        public void DisableAutoConnectForFUS(string vid, string pid, uint processID)
        {
        }

        public string GetValueFromCeReg(string path, string item)
        {
            return "";
        }

        public void CheckPassword(uint did, string password, out int result)
        {
            result = 0;
        }

        public void CheckReady(uint did, ref int result)
        {
            result = 0;
        }

        public void CheckIdle(uint did, ref int result)
        {
            result = 0;
        }

        public void EnableDrive(uint did, ref int result)
        {
            result = 0;
        }

        public void DisableDrive(uint did, ref int result)
        {
            result = 0;
        }

        public void UpdateUMSLockInfo(uint did)
        {
        }

        public void UpdateProfile(uint did, int force)
        {
        }

        public int RefreshDevice2(uint[] dids)
        {
            return 0;
        }

        public void UpdatePhoneInfo(uint did)
        {
        }

        public string RequstCertifiedKey(uint did)
        {
            return "";
        }

        public void CheckCertifiedKey(uint did, string certKey, ref int result)
        {
            result = 0;
        }

        public string RequestSecurityKey(uint did)
        {
            return "";
        }

        public void CheckDevAuth(uint did, out int result)
        {
            result = 0;
        }

        public void UpdateProfile(uint did, int force, int embedded)
        {
        }

        public void SetNewDeviceHandlerForce(uint hWnd)
        {
            notifyWindow = hWnd;
        }

        public void DisableConnect()
        {
        }

        public void FindVolumeFromMTP(string hardwareID)
        {
        }

        public void SearchSerialPort()
        {
        }

        public void ManualConnect(string hardwareID, uint connectionType)
        {
        }

        public void SetPIDForFsUSB(uint pid)
        {
        }

        /// <summary>
        /// No device is connected to take the file.
        /// </summary>
        public bool UploadFileByMTP(uint did, string sourcePath, string targetPath)
        {
            return false;
        }

        public void AutoConnect(int disabled)
        {
        }
    }

    public interface IDeviceManagerFactory
    {
        DeviceManager CreateDeviceManager(uint processID);
    }

    public interface DeviceManagerFactory : IDeviceManagerFactory
    {
    }

    public class DeviceManagerFactoryClass : DeviceManagerFactory
    {
        public DeviceManager CreateDeviceManager(uint processID)
        {
            return new DeviceManagerClass();
        }
    }
}
