// The native device search server's coclass, moved here from Interop.DeviceSearchLib.cs. It stays
// out of the build (029_DeviceSearchLib.csproj): the server is not here, and
// stubs/DeviceSearchLib/DeviceSearchClass.cs stands in under its name.
namespace DeviceSearchLib {
    
    /// <summary>
    /// ComImport with this Guid makes "new DeviceSearchClass()" create the registered COM object,
    /// and calls go to that object rather than to managed code. ClassInterfaceType.None means no
    /// class interface is generated, so callers reach the object through IDeviceSearch.
    /// ComSourceInterfaces names _IDeviceSearchEvents as the event source; the name list ends with
    /// two null characters, as that attribute's format requires. TypeLibType value 2 is
    /// TypeLibTypeFlags.FCanCreate.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("DeviceSearchLib._IDeviceSearchEvents\0\0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("C3FD36E4-95FE-45FE-98CF-89925EE287B1")]
    public class DeviceSearchClass : DeviceSearchLib.IDeviceSearch, DeviceSearchLib.DeviceSearch, DeviceSearchLib._IDeviceSearchEvents_Event {
        
        /// <summary>
        /// This event and the three below have no managed body. The runtime joins handlers to the
        /// COM object's _IDeviceSearchEvents connection point, and the object raises the events
        /// itself.
        /// </summary>
        public virtual extern event DeviceSearchLib._IDeviceSearchEvents_SearchDeviceEventEventHandler SearchDeviceEvent;
        
        public virtual extern event DeviceSearchLib._IDeviceSearchEvents_SearchCompleteEventEventHandler SearchCompleteEvent;
        
        public virtual extern event DeviceSearchLib._IDeviceSearchEvents_SelectSmartPhoneEventHandler SelectSmartPhone;
        
        public virtual extern event DeviceSearchLib._IDeviceSearchEvents_PairingCompleteEventEventHandler PairingCompleteEvent;
        
        /// <summary>
        /// Every method here is extern with InternalCall, so the runtime forwards each call to the
        /// COM object. The DispId values, 1 through 11 in declaration order, identify each member
        /// to the server, and the int results come back exactly as the object returns them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int SearchDevice();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void TestGetConnData([System.Runtime.InteropServices.InAttribute()] int index);
        
        /// <summary>
        /// The BStr marshaling passes the .NET string to the server as a COM BSTR. Every string
        /// parameter in this class is marshaled the same way.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void TestGetConnData2([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string deviceName);
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Connect([System.Runtime.InteropServices.InAttribute()] int index);
        
        /// <summary>
        /// Both strings travel as separate BSTRs, in the order shown.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ConnectByName([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string deviceName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string devAddr);
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int IsPaired([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string devAddr);
        
        /// <summary>
        /// The password goes to the server as a plain BSTR, exactly like the address.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int DoPair([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string devAddr, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string passwd);
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int DoUnPair([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string devAddr);
        
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SearchStop();
        
        /// <summary>
        /// ComAliasName records that the returned value is the type library's SEARCHBTSTACKTYPE
        /// alias. The caller receives the managed enum.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("DeviceSearchLib.SEARCHBTSTACKTYPE")]
        public virtual extern DeviceSearchLib.SEARCHBTSTACKTYPE BTStackType();
        
        /// <summary>
        /// The server fills both out parameters: modemName comes back as a BSTR that the runtime
        /// turns into a .NET string, and cid comes back as an int.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableDUNService([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string devAddr, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string modemName, out int cid);
    }
}
