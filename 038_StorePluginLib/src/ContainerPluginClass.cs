// The native store plug-in's coclass, moved here from StorePluginLib.cs. It stays out of the build
// (038_StorePluginLib.csproj): the plug-in is not here, and
// stubs/StorePluginLib/ContainerPluginClass.cs stands in under its name.
namespace StorePluginLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The class has no body of its own: ComImport with the CLSID in Guid makes the runtime create
    /// the COM object when the class is instantiated, and each extern member below is forwarded to
    /// that object. FCanCreate marks the coclass as creatable, and ClassInterface None gives it no
    /// generated class interface, only the interfaces it lists.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("254A5E9E-F1EB-4300-BCD9-4ADF9AAED99B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    [ComSourceInterfaces(typeof(_IContainerPluginEvents))]
    public class ContainerPluginClass : IContainerPlugin, ContainerPlugin, _IContainerPluginEvents_Event
    {
        
        /// <summary>
        /// GetContentInfoCompleted belongs to the source interface named in ComSourceInterfaces;
        /// adding a handler goes through _IContainerPluginEvents_Event, which connects it to the
        /// COM object so that the handler runs when the object raises the event.
        /// </summary>
        public virtual extern event _IContainerPluginEvents_GetContentInfoCompletedEventHandler GetContentInfoCompleted;
        
        /// <summary>
        /// Every method is an InternalCall extern with a DispId from 1 to 16, and the call is
        /// passed to the COM object; all of them except GetContentPartnerInfo hand back their
        /// outcome as a BSTR in the out parameter Result, not as a return value.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SignIn([In()] [MarshalAs(UnmanagedType.BStr)] string ID, [In()] [MarshalAs(UnmanagedType.BStr)] string Password, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        /// <summary>
        /// pInfo is marshalled as an interface pointer, so a managed ContentContainer reaches the
        /// plug-in through a COM-callable wrapper that the plug-in reads through.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Buy([In()] [MarshalAs(UnmanagedType.Interface)] ContentContainer pInfo, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        /// <summary>
        /// UnmanagedType.Struct on an object marshals pData as a VARIANT, so the managed type of
        /// the value depends on the variant type the plug-in returns for bstrInfoName.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetContentPartnerInfo([In()] [MarshalAs(UnmanagedType.BStr)] string bstrInfoName, [MarshalAs(UnmanagedType.Struct)] out object pData);
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Download([In()] [MarshalAs(UnmanagedType.Interface)] ContentContainer pInfo, [In()] uint cookie, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetContentInfo([In()] [MarshalAs(UnmanagedType.Interface)] ContentContainer pInfo, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SignOut([MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Authenticate([In()] [MarshalAs(UnmanagedType.BStr)] string encryptedToken, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        /// <summary>
        /// All five string arguments go in as BSTRs in the order shown; here, as in every method,
        /// swapping two arguments of the same type is not caught by the marshaller.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeviceRegistry([In()] [MarshalAs(UnmanagedType.BStr)] string serviceType, [In()] [MarshalAs(UnmanagedType.BStr)] string deviceType, [In()] [MarshalAs(UnmanagedType.BStr)] string deviceName, [In()] [MarshalAs(UnmanagedType.BStr)] string serialNum, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetAlbumStreamingURL([In()] [MarshalAs(UnmanagedType.BStr)] string albumList, [In()] [MarshalAs(UnmanagedType.BStr)] string albumType, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetStreamingLog([In()] [MarshalAs(UnmanagedType.BStr)] string songUId, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        /// <summary>
        /// Of the DeviceRegistry arguments, only the service type and the serial number are taken
        /// here.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeviceUnRegistry([In()] [MarshalAs(UnmanagedType.BStr)] string serviceType, [In()] [MarshalAs(UnmanagedType.BStr)] string serialNum, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetSongStreamingURL([In()] [MarshalAs(UnmanagedType.BStr)] string songList, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetPage([In()] [MarshalAs(UnmanagedType.BStr)] string url, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddCart([In()] [MarshalAs(UnmanagedType.BStr)] string songUId, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        /// <summary>
        /// There is no input; as with SignOut, the call only fills Result.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetPageVersion([MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void MemberExist([In()] [MarshalAs(UnmanagedType.BStr)] string userId, [In()] [MarshalAs(UnmanagedType.BStr)] string userNo, [MarshalAs(UnmanagedType.BStr)] out string Result);
    }
}
