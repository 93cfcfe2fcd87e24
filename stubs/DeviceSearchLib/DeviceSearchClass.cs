// Stand-in for DeviceSearchClass, the coclass of the native device search server (Bluetooth and
// other links to phones) that DeviceSearchLib (029) imports; 029's project compiles this file in
// place of the [ComImport] class. No Bluetooth stack is loaded here: no device is found or
// paired, no search event is raised, and a dial-up service gets no modem.
using System;

namespace DeviceSearchLib
{
    public class DeviceSearchClass : IDeviceSearch, DeviceSearch, _IDeviceSearchEvents_Event
    {
        /// <summary>The result of a call that needs the Bluetooth stack.</summary>
        public const int NoStack = -1;

        public virtual event _IDeviceSearchEvents_SearchDeviceEventEventHandler SearchDeviceEvent;
        public virtual event _IDeviceSearchEvents_SearchCompleteEventEventHandler SearchCompleteEvent;
        public virtual event _IDeviceSearchEvents_SelectSmartPhoneEventHandler SelectSmartPhone;
        public virtual event _IDeviceSearchEvents_PairingCompleteEventEventHandler PairingCompleteEvent;

        public virtual int SearchDevice() { return NoStack; }
        public virtual void SearchStop() { }
        public virtual void TestGetConnData(int index) { }
        public virtual void TestGetConnData2(string deviceName) { }
        public virtual void Connect(int index) { }
        public virtual void ConnectByName(string deviceName, string devAddr) { }
        public virtual int IsPaired(string devAddr) { return 0; }
        public virtual int DoPair(string devAddr, string passwd) { return NoStack; }
        public virtual int DoUnPair(string devAddr) { return NoStack; }
        public virtual SEARCHBTSTACKTYPE BTStackType() { return SEARCHBTSTACKTYPE.BT_STACK_TYPE_UNLOAD; }

        /// <summary>No device at devAddr offers a modem: no name, no connection id.</summary>
        public virtual void EnableDUNService(string devAddr, out string modemName, out int cid)
        {
            modemName = "";
            cid = -1;
        }
    }
}
