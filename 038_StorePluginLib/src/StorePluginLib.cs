/*
 * Declares the managed COM interop types for a store plugin component, so .NET code can call its
 * sign-in, purchase, download, streaming and page methods and receive its content-info-completed
 * event. Two interfaces declare the same sixteen methods with matching DispIds: one is a dual
 * interface, and the other is a pure dispatch interface whose CoClass attribute lets C# `new
 * ContainerPlugin()` create the coclass. Event subscription goes from the
 * _IContainerPluginEvents_Event contract to the event provider. The provider finds the component's
 * connection point, registers one sink helper per handler and unregisters that helper on removal,
 * and each sink forwards the native callback to its stored delegate. ContentContainerClass is a
 * creatable coclass whose extern methods return a content item's values through out parameters.
 */
namespace StorePluginLib
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dual interface (FDual with FDispatchable), so the component can be called either through its
    /// vtable in declaration order or by DispId through IDispatch. FNonExtensible means members are
    /// not added at run time, so reordering or inserting methods here would break vtable calls.
    /// </summary>
    [ComImport()]
    [Guid("F8DAE875-EF82-4404-B355-56C03BB67EAA")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IContainerPlugin
    {
        
        /// <summary>
        /// Every method returns void and hands its answer back through an out BSTR, which the
        /// marshaller turns into a managed string after the call returns.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SignIn([In()] [MarshalAs(UnmanagedType.BStr)] string ID, [In()] [MarshalAs(UnmanagedType.BStr)] string Password, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Buy([In()] [MarshalAs(UnmanagedType.Interface)] ContentContainer pInfo, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        /// <summary>
        /// UnmanagedType.Struct on an object parameter marshals it as a VARIANT, so pData may
        /// arrive as any boxed value type, a string or a COM object, depending on the requested
        /// name.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetContentPartnerInfo([In()] [MarshalAs(UnmanagedType.BStr)] string bstrInfoName, [MarshalAs(UnmanagedType.Struct)] out object pData);
        
        /// <summary>
        /// The cookie is passed by value as an unsigned 32-bit integer and is not interpreted on
        /// the managed side.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Download([In()] [MarshalAs(UnmanagedType.Interface)] ContentContainer pInfo, [In()] uint cookie, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetContentInfo([In()] [MarshalAs(UnmanagedType.Interface)] ContentContainer pInfo, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SignOut([MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Authenticate([In()] [MarshalAs(UnmanagedType.BStr)] string encryptedToken, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeviceRegistry([In()] [MarshalAs(UnmanagedType.BStr)] string serviceType, [In()] [MarshalAs(UnmanagedType.BStr)] string deviceType, [In()] [MarshalAs(UnmanagedType.BStr)] string deviceName, [In()] [MarshalAs(UnmanagedType.BStr)] string serialNum, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAlbumStreamingURL([In()] [MarshalAs(UnmanagedType.BStr)] string albumList, [In()] [MarshalAs(UnmanagedType.BStr)] string albumType, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetStreamingLog([In()] [MarshalAs(UnmanagedType.BStr)] string songUId, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeviceUnRegistry([In()] [MarshalAs(UnmanagedType.BStr)] string serviceType, [In()] [MarshalAs(UnmanagedType.BStr)] string serialNum, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSongStreamingURL([In()] [MarshalAs(UnmanagedType.BStr)] string songList, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPage([In()] [MarshalAs(UnmanagedType.BStr)] string url, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddCart([In()] [MarshalAs(UnmanagedType.BStr)] string songUId, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPageVersion([MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MemberExist([In()] [MarshalAs(UnmanagedType.BStr)] string userId, [In()] [MarshalAs(UnmanagedType.BStr)] string userNo, [MarshalAs(UnmanagedType.BStr)] out string Result);
    }

    /// <summary>
    /// Pure IDispatch view of the same sixteen operations. Calls are resolved by the DispIds below,
    /// which must stay identical to those on IContainerPlugin for both interfaces to reach the same
    /// native methods. Because of CoClass, `new ContainerPlugin()` compiles into creating
    /// ContainerPluginClass.
    /// </summary>
    [Guid("B112DE68-C0A9-4DC3-87F1-E34581FC7A5A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport()]
    [CoClass(typeof(ContainerPluginClass))]
    public interface ContainerPlugin
    {
        
        /// <summary>
        /// InternalCall on these interface methods means the runtime routes each call to the COM
        /// object rather than to a managed body.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SignIn([In()] [MarshalAs(UnmanagedType.BStr)] string ID, [In()] [MarshalAs(UnmanagedType.BStr)] string Password, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Buy([In()] [MarshalAs(UnmanagedType.Interface)] ContentContainer pInfo, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetContentPartnerInfo([In()] [MarshalAs(UnmanagedType.BStr)] string bstrInfoName, [MarshalAs(UnmanagedType.Struct)] out object pData);
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Download([In()] [MarshalAs(UnmanagedType.Interface)] ContentContainer pInfo, [In()] uint cookie, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetContentInfo([In()] [MarshalAs(UnmanagedType.Interface)] ContentContainer pInfo, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SignOut([MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Authenticate([In()] [MarshalAs(UnmanagedType.BStr)] string encryptedToken, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeviceRegistry([In()] [MarshalAs(UnmanagedType.BStr)] string serviceType, [In()] [MarshalAs(UnmanagedType.BStr)] string deviceType, [In()] [MarshalAs(UnmanagedType.BStr)] string deviceName, [In()] [MarshalAs(UnmanagedType.BStr)] string serialNum, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAlbumStreamingURL([In()] [MarshalAs(UnmanagedType.BStr)] string albumList, [In()] [MarshalAs(UnmanagedType.BStr)] string albumType, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetStreamingLog([In()] [MarshalAs(UnmanagedType.BStr)] string songUId, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeviceUnRegistry([In()] [MarshalAs(UnmanagedType.BStr)] string serviceType, [In()] [MarshalAs(UnmanagedType.BStr)] string serialNum, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSongStreamingURL([In()] [MarshalAs(UnmanagedType.BStr)] string songList, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPage([In()] [MarshalAs(UnmanagedType.BStr)] string url, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddCart([In()] [MarshalAs(UnmanagedType.BStr)] string songUId, [MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPageVersion([MarshalAs(UnmanagedType.BStr)] out string Result);
        
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MemberExist([In()] [MarshalAs(UnmanagedType.BStr)] string userId, [In()] [MarshalAs(UnmanagedType.BStr)] string userNo, [MarshalAs(UnmanagedType.BStr)] out string Result);
    }

    /// <summary>
    /// Source (outgoing) interface that the component calls back on. FHidden keeps it out of
    /// type-browsing tools, but its Guid is what the event provider must request from the
    /// connection point container.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [Guid("52EFADBA-C292-44DB-B1C5-487292EE6FCD")]
    public interface _IContainerPluginEvents
    {
        /// <summary>
        /// FRestricted keeps this callback out of reach of scripting clients, and DispId 1 is the
        /// id the component uses when it fires the event.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetContentInfoCompleted(string a);
    }

    /// <summary>
    /// ComEventInterface pairs the source interface with the provider class, so the runtime builds
    /// an _IContainerPluginEvents_EventProvider for the COM object the first time a managed handler
    /// subscribes.
    /// </summary>
    [ComEventInterface(typeof(_IContainerPluginEvents), typeof(_IContainerPluginEvents_EventProvider))]
    public interface _IContainerPluginEvents_Event
    {
        
        /// <summary>
        /// Adding or removing a handler here ends in the provider's add and remove accessors, which
        /// in turn call Advise or Unadvise on the component.
        /// </summary>
        event _IContainerPluginEvents_GetContentInfoCompletedEventHandler GetContentInfoCompleted;
    }

    /// <summary>
    /// The handler receives the single string argument passed by the component, unchanged.
    /// </summary>
    [Serializable()]
    public delegate void _IContainerPluginEvents_GetContentInfoCompletedEventHandler(string a);

    /// <summary>
    /// ClassInterface None means COM sees only _IContainerPluginEvents on this object, which is the
    /// interface the connection point expects when Advise is called with it.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IContainerPluginEvents_SinkHelper : _IContainerPluginEvents
    {
        
        /// <summary>
        /// Public so the provider can set it right after Advise and compare it when a handler is
        /// removed.
        /// </summary>
        public _IContainerPluginEvents_GetContentInfoCompletedEventHandler m_GetContentInfoCompletedDelegate;
        
        /// <summary>
        /// Holds the connection cookie from Advise. Unadvise needs exactly this value to detach
        /// this sink and no other.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Internal constructor, so only code in this assembly (the provider) can create sinks. The
        /// delegate starts null, and the cookie stays 0 until Advise succeeds.
        /// </summary>
        internal _IContainerPluginEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_GetContentInfoCompletedDelegate = null;
        }
        
        /// <summary>
        /// Called by the component through the connection point and forwards the string to the
        /// stored handler.
        /// </summary>
        public void GetContentInfoCompleted(string a)
        {
            // The null check covers a callback that arrives between Advise and the delegate
            // assignment in the provider's add accessor.
            if ((this.m_GetContentInfoCompletedDelegate != null))
            {
                this.m_GetContentInfoCompletedDelegate(a);
            }
        }
    }

    internal sealed partial class _IContainerPluginEvents_EventProvider : _IContainerPluginEvents_Event, IDisposable
    {
        
        /// <summary>
        /// Obtained by casting the COM object in the constructor and used only to look up the
        /// connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// One sink helper per subscribed handler, in subscription order. It is null before the
        /// first subscription and again after the last sink is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Lazily created connection point, reset to null when the last handler is removed, so a
        /// later subscription runs Init again.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for the event interface and starts an empty sink list. The
        /// add accessor calls it under the lock whenever no connection point is held.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pICP = null;
            // Builds the source interface id from a 16-byte array. Guid's byte-array constructor
            // reads the first three fields little-endian, so these bytes are not the hex string in
            // written order.
            Guid tmp = new Guid(new byte[] {
                        186,
                        173,
                        239,
                        82,
                        146,
                        194,
                        219,
                        68,
                        177,
                        197,
                        72,
                        114,
                        146,
                        238,
                        111,
                        205});
            // FindConnectionPoint fails with a COM exception if the component does not source this
            // interface, and in that case the sink list is never created.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pICP);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pICP));
            // A fresh list replaces any earlier one, since Init only runs when the previous
            // connection was fully torn down.
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// Both accessors lock on the provider instance, so subscriptions from different threads
        /// cannot interleave the Advise/record steps or the find/Unadvise steps.
        /// </summary>
        public event _IContainerPluginEvents_GetContentInfoCompletedEventHandler GetContentInfoCompleted
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try {
                    // Connects lazily on the first subscription, or again after the last one was
                    // removed and the connection point was released.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    // A new sink is created for every add, so adding the same handler twice
                    // registers two sinks, and the component then calls it twice.
                    _IContainerPluginEvents_SinkHelper sinkHelper = new _IContainerPluginEvents_SinkHelper();
                    int cookie;
                    // Advise hands the sink to the component and returns the cookie. If it throws,
                    // the sink is never added to the list.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    // The cookie and delegate are stored before the sink joins the list, so the
                    // remove accessor always finds complete entries.
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_GetContentInfoCompletedDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally {
                    // Releasing the lock in finally keeps it from staying held when Advise or Init
                    // throws.
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try {
                    // Null when nothing was ever subscribed or every handler was removed, so such
                    // a remove does nothing.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // The count is read before removal, so count == 1 below means the list has
                        // just become empty.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < count); index = (index + 1))
                        {
                            _IContainerPluginEvents_SinkHelper sinkHelper = ((_IContainerPluginEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            // Delegate Equals matches the same target and method, so removing a
                            // handler that was never added finds nothing and changes nothing.
                            if (((sinkHelper.m_GetContentInfoCompletedDelegate != null) 
                                        && (sinkHelper.m_GetContentInfoCompletedDelegate.Equals(value) == true)))
                            {
                                // The sink leaves the list before Unadvise, so if Unadvise throws,
                                // the list no longer holds the detached entry.
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // When the last sink goes, the connection point is released and
                                // both fields reset. For example, with one handler, count is 1,
                                // the match is removed, and the provider returns to its state
                                // before Init.
                                if ((count == 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    return;
                                }
                                // Only the first matching sink is removed per call, so a handler
                                // added twice must be removed twice.
                                break;
                            }
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// The cast throws InvalidCastException if the COM object does not implement
        /// IConnectionPointContainer. Nothing is connected until the first handler is added.
        /// </summary>
        public _IContainerPluginEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Invokes Object's non-public Finalize through reflection, then calls SuppressFinalize so
        /// the garbage collector does not finalize this provider again.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// ComImport class whose methods have no managed bodies. FCanCreate allows creating it
    /// directly, and ClassInterface None leaves IContentContainer and ContentContainer as its only
    /// exposed interfaces.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("D737044F-28EE-4B27-8721-D6FC25BDEE36")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class ContentContainerClass : IContentContainer, ContentContainer
    {
        
        /// <summary>
        /// Each extern method is bound by the runtime to the COM object's implementation, and its
        /// DispId matches the order of the interface members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void GetContentCount(out int pcContent);
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetContentID([In()] int idxContent, [MarshalAs(UnmanagedType.BStr)] out string pContentID);
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetContentPrice(int idxContent, [MarshalAs(UnmanagedType.BStr)] out string pbstrPrice);
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetID([MarshalAs(UnmanagedType.BStr)] out string pbstrContentID);
        
        /// <summary>
        /// Unlike the other getters this takes ref, so the caller must pass an assigned string,
        /// which is sent to the component and may be replaced on return.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetPrice([MarshalAs(UnmanagedType.BStr)] ref string pbstrPrice);
        
        /// <summary>
        /// Takes an out string parameter, so it overloads rather than hides Object.GetType, and
        /// calling GetType() with no arguments still returns the System.Type.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetType([MarshalAs(UnmanagedType.BStr)] out string pbstrType);
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetBillingWay([MarshalAs(UnmanagedType.BStr)] out string pbstrBillingWay);
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetIsDrm([MarshalAs(UnmanagedType.BStr)] out string pbstrIsDrm);
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetDrmFileType([MarshalAs(UnmanagedType.BStr)] out string pbstrDrmFileType);
        
        /// <summary>
        /// Returns a plain int, not a BSTR as GetIsDrm and GetIsSavebox do, so callers compare it
        /// numerically.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetIsAlbum(out int pIsAlbum);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetIsSavebox([MarshalAs(UnmanagedType.BStr)] out string pIsSavebox);
        
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetIsNonDrmPackage(out int pIsNonDrmPack);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetContentType(out int pContentType);
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetContentResolution([MarshalAs(UnmanagedType.BStr)] out string pResolution);
    }
}
