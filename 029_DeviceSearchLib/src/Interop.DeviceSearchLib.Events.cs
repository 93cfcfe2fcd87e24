// Event side of the DeviceSearchLib type library that Interop.DeviceSearchLib.cs uses and does not
// hold: the source interfaces, their .NET event interfaces and delegates, the coclass interfaces,
// SEARCHEDMEDIATYPE, and the event providers' interface events and cleanup.
// Finalize below is the cleanup method that the providers' Dispose calls by that name.
#pragma warning disable 0465
namespace DeviceSearchLib {
    
    /// <summary>
    /// Media over which a device was found; the values come from the native side as they are.
    /// </summary>
    public enum SEARCHEDMEDIATYPE {
    }
    
    /// <summary>
    /// Source interface the native search object fires on through IDispatch. Its IID is the one
    /// _IDeviceSearchEvents_EventProvider.Init looks up. DispIds follow the order of the sink
    /// helper's methods.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("86EF1BC5-E8E7-4012-B741-8C3A82EEB63B")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IDeviceSearchEvents {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void SearchDeviceEvent(DeviceSearchLib.SEARCHEDMEDIATYPE mediaType, DeviceSearchLib.SEARCHEDDEVICETYPE deviceType, DeviceSearchLib.SEARCHEDCONNECTIONSTATE connectionState, DeviceSearchLib.SEARCHEDBTPAIRINGSTATE pairingState, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string deviceName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string devAddr, int value1, int value2);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void SearchCompleteEvent();
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void SelectSmartPhone();
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void PairingCompleteEvent(int result);
    }
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IDeviceSearchEvents_SearchDeviceEventEventHandler(DeviceSearchLib.SEARCHEDMEDIATYPE mediaType, DeviceSearchLib.SEARCHEDDEVICETYPE deviceType, DeviceSearchLib.SEARCHEDCONNECTIONSTATE connectionState, DeviceSearchLib.SEARCHEDBTPAIRINGSTATE pairingState, string deviceName, string devAddr, int value1, int value2);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IDeviceSearchEvents_SearchCompleteEventEventHandler();
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IDeviceSearchEvents_SelectSmartPhoneEventHandler();
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IDeviceSearchEvents_PairingCompleteEventEventHandler(int result);
    
    /// <summary>
    /// .NET events of the search object; each add and remove goes to
    /// _IDeviceSearchEvents_EventProvider.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(DeviceSearchLib._IDeviceSearchEvents), typeof(DeviceSearchLib._IDeviceSearchEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public interface _IDeviceSearchEvents_Event {
        
        event DeviceSearchLib._IDeviceSearchEvents_SearchDeviceEventEventHandler SearchDeviceEvent;
        
        event DeviceSearchLib._IDeviceSearchEvents_SearchCompleteEventEventHandler SearchCompleteEvent;
        
        event DeviceSearchLib._IDeviceSearchEvents_SelectSmartPhoneEventHandler SelectSmartPhone;
        
        event DeviceSearchLib._IDeviceSearchEvents_PairingCompleteEventEventHandler PairingCompleteEvent;
    }
    
    /// <summary>
    /// Source interface of the native Bluetooth object; its IID is the one
    /// _IBluetoothCWEvents_EventProvider.Init looks up.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("2F5F5425-AEE8-4B69-8746-9E080CF6C40D")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IBluetoothCWEvents {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void InitTest([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string message);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void EnumBT([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string message);
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void BTError([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string message);
    }
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IBluetoothCWEvents_InitTestEventHandler(string message);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IBluetoothCWEvents_EnumBTEventHandler(string message);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IBluetoothCWEvents_BTErrorEventHandler(string message);
    
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(DeviceSearchLib._IBluetoothCWEvents), typeof(DeviceSearchLib._IBluetoothCWEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public interface _IBluetoothCWEvents_Event {
        
        event DeviceSearchLib._IBluetoothCWEvents_InitTestEventHandler InitTest;
        
        event DeviceSearchLib._IBluetoothCWEvents_EnumBTEventHandler EnumBT;
        
        event DeviceSearchLib._IBluetoothCWEvents_BTErrorEventHandler BTError;
    }
    
    /// <summary>
    /// Coclass interface of DeviceSearchClass: its methods and its events.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("3EFA03D4-6773-4983-96AC-3577978A9D28")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(DeviceSearchLib.DeviceSearchClass))]
    public interface DeviceSearch : DeviceSearchLib.IDeviceSearch, DeviceSearchLib._IDeviceSearchEvents_Event {
    }
    
    /// <summary>
    /// Coclass interface of BluetoothCWClass: its methods and its events.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("7ACA6FA0-33F0-48CB-AD21-F87494648B41")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(DeviceSearchLib.BluetoothCWClass))]
    public interface BluetoothCW : DeviceSearchLib.IBluetoothCW, DeviceSearchLib._IBluetoothCWEvents_Event {
    }
    
    internal sealed partial class _IDeviceSearchEvents_EventProvider {
        
        event DeviceSearchLib._IDeviceSearchEvents_SearchDeviceEventEventHandler DeviceSearchLib._IDeviceSearchEvents_Event.SearchDeviceEvent {
            add { this.add_SearchDeviceEvent(value); }
            remove { this.remove_SearchDeviceEvent(value); }
        }
        
        event DeviceSearchLib._IDeviceSearchEvents_SearchCompleteEventEventHandler DeviceSearchLib._IDeviceSearchEvents_Event.SearchCompleteEvent {
            add { this.add_SearchCompleteEvent(value); }
            remove { this.remove_SearchCompleteEvent(value); }
        }
        
        event DeviceSearchLib._IDeviceSearchEvents_SelectSmartPhoneEventHandler DeviceSearchLib._IDeviceSearchEvents_Event.SelectSmartPhone {
            add { this.add_SelectSmartPhone(value); }
            remove { this.remove_SelectSmartPhone(value); }
        }
        
        event DeviceSearchLib._IDeviceSearchEvents_PairingCompleteEventEventHandler DeviceSearchLib._IDeviceSearchEvents_Event.PairingCompleteEvent {
            add { this.add_PairingCompleteEvent(value); }
            remove { this.remove_PairingCompleteEvent(value); }
        }
        
        /// <summary>
        /// Cleanup run by Dispose: unadvises every helper still attached and releases the
        /// connection point, so the next add starts over through Init.
        /// </summary>
        private void Finalize() {
            lock (this) {
                DeviceSearchLib._EventProviderCleanup.Release(this.m_ConnectionPoint, this.m_aEventSinkHelpers, sinkHelper => ((DeviceSearchLib._IDeviceSearchEvents_SinkHelper)(sinkHelper)).m_dwCookie);
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
            }
        }
    }
    
    internal sealed partial class _IBluetoothCWEvents_EventProvider {
        
        event DeviceSearchLib._IBluetoothCWEvents_InitTestEventHandler DeviceSearchLib._IBluetoothCWEvents_Event.InitTest {
            add { this.add_InitTest(value); }
            remove { this.remove_InitTest(value); }
        }
        
        event DeviceSearchLib._IBluetoothCWEvents_EnumBTEventHandler DeviceSearchLib._IBluetoothCWEvents_Event.EnumBT {
            add { this.add_EnumBT(value); }
            remove { this.remove_EnumBT(value); }
        }
        
        event DeviceSearchLib._IBluetoothCWEvents_BTErrorEventHandler DeviceSearchLib._IBluetoothCWEvents_Event.BTError {
            add { this.add_BTError(value); }
            remove { this.remove_BTError(value); }
        }
        
        /// <summary>
        /// Same cleanup as _IDeviceSearchEvents_EventProvider.Finalize.
        /// </summary>
        private void Finalize() {
            lock (this) {
                DeviceSearchLib._EventProviderCleanup.Release(this.m_ConnectionPoint, this.m_aEventSinkHelpers, sinkHelper => ((DeviceSearchLib._IBluetoothCWEvents_SinkHelper)(sinkHelper)).m_dwCookie);
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
            }
        }
    }
    
    /// <summary>
    /// Shared by the providers' cleanup. The native object may already be gone when it runs, so
    /// its errors are ignored.
    /// </summary>
    internal static class _EventProviderCleanup {
        
        internal static void Release(System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint, System.Collections.ArrayList sinkHelpers, System.Converter<object, int> cookieOf) {
            if ((connectionPoint == null)) {
                return;
            }
            try {
                foreach (object sinkHelper in sinkHelpers) {
                    connectionPoint.Unadvise(cookieOf(sinkHelper));
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(connectionPoint);
            }
            catch (System.Exception) {
            }
        }
    }
}
