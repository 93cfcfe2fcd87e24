/*
 * Exposes two unmanaged COM components to .NET code: one that searches, pairs and connects devices
 * and one that searches Bluetooth, together with the plumbing that turns their connection-point
 * callbacks into .NET delegates. For each outgoing event interface, an event provider holds the
 * component's connection point container and looks up the matching connection point on the first
 * handler added. Each added handler gets its own sink helper, which is advised on that connection
 * point and fills only one delegate slot. The component calls the same event method on every
 * advised sink, and each sink forwards only when its slot for that event is set. Removing a
 * handler unadvises the first matching sink by its stored cookie, and removing the last one
 * releases the connection point so that the next add starts from scratch.
 */
namespace DeviceSearchLib {
    /// <summary>
    /// COM-visible sink for the device search events. FHidden keeps it out of type library
    /// browsing, and ClassInterfaceType.None means COM reaches it only through the
    /// _IDeviceSearchEvents interface it implements. The provider creates one instance per added
    /// handler, so any one instance normally has a single non-null delegate field.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IDeviceSearchEvents_SinkHelper : DeviceSearchLib._IDeviceSearchEvents {
        
        /// <summary>
        /// Target for SearchDeviceEvent callbacks. The provider sets it after Advise, and
        /// remove_SearchDeviceEvent matches it against the handler being removed.
        /// </summary>
        public DeviceSearchLib._IDeviceSearchEvents_SearchDeviceEventEventHandler m_SearchDeviceEventDelegate;
        
        public DeviceSearchLib._IDeviceSearchEvents_SearchCompleteEventEventHandler m_SearchCompleteEventDelegate;
        
        public DeviceSearchLib._IDeviceSearchEvents_SelectSmartPhoneEventHandler m_SelectSmartPhoneDelegate;
        
        public DeviceSearchLib._IDeviceSearchEvents_PairingCompleteEventEventHandler m_PairingCompleteEventDelegate;
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink. Unadvise needs it to detach
        /// exactly this sink and no other sink on the same connection point.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Forwards all eight callback arguments unchanged. The component calls this on every
        /// advised sink, including those added for other events, so the null check makes those
        /// sinks ignore the call.
        /// </summary>
        public void SearchDeviceEvent(DeviceSearchLib.SEARCHEDMEDIATYPE mediaType, DeviceSearchLib.SEARCHEDDEVICETYPE deviceType, DeviceSearchLib.SEARCHEDCONNECTIONSTATE connectionState, DeviceSearchLib.SEARCHEDBTPAIRINGSTATE pairingState, string deviceName, string devAddr, int value1, int value2) {
            if ((this.m_SearchDeviceEventDelegate != null)) {
                this.m_SearchDeviceEventDelegate(mediaType, deviceType, connectionState, pairingState, deviceName, devAddr, value1, value2);
            }
        }
        
        /// <summary>
        /// Parameterless callback, forwarded only when a SearchCompleteEvent handler was stored
        /// here.
        /// </summary>
        public void SearchCompleteEvent() {
            if ((this.m_SearchCompleteEventDelegate != null)) {
                this.m_SearchCompleteEventDelegate();
            }
        }
        
        /// <summary>
        /// Parameterless callback, forwarded only when a SelectSmartPhone handler was stored here.
        /// </summary>
        public void SelectSmartPhone() {
            if ((this.m_SelectSmartPhoneDelegate != null)) {
                this.m_SelectSmartPhoneDelegate();
            }
        }
        
        /// <summary>
        /// Passes the component's integer result through untouched. This code gives no meaning to
        /// particular values.
        /// </summary>
        public void PairingCompleteEvent(int result) {
            if ((this.m_PairingCompleteEventDelegate != null)) {
                this.m_PairingCompleteEventDelegate(result);
            }
        }

        /// <summary>
        /// Internal, so only this assembly creates sinks. A new sink starts with cookie 0 and no
        /// delegates. The provider fills in the cookie and one delegate after advising it.
        /// </summary>
        internal _IDeviceSearchEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_SearchDeviceEventDelegate = null;
            this.m_SearchCompleteEventDelegate = null;
            this.m_SelectSmartPhoneDelegate = null;
            this.m_PairingCompleteEventDelegate = null;
        }
    }
    
    internal sealed partial class _IDeviceSearchEvents_EventProvider : DeviceSearchLib._IDeviceSearchEvents_Event, System.IDisposable {
        
        /// <summary>
        /// Set once by the constructor and read only by Init, which asks it for the event
        /// connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Sinks currently advised, in the order they were added. The list is null before the first
        /// add and again after the last remove. Init recreates it.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means no connection point is held. Each add tests this to decide whether Init must
        /// run first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for the event interface id built from the byte array, then
        /// starts an empty sink list. It is called only under the lock, from an add method.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid g = new System.Guid(new byte[] {
                        197,
                        27,
                        239,
                        134,
                        231,
                        232,
                        18,
                        64,
                        183,
                        65,
                        140,
                        58,
                        130,
                        238,
                        182,
                        59});
            // This is the ComTypes interface, so a failing HRESULT surfaces as an exception. In
            // that case the fields stay null, and the calling add fails before it advises
            // anything.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            // A fresh list is safe here because Init runs only while the connection point is null,
            // which means any earlier list was already dropped.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Subscribes one handler by advising a new dedicated sink. Adding the same handler twice
        /// creates two sinks, so the handler is invoked twice per event until it is removed twice.
        /// </summary>
        public void add_SearchDeviceEvent(DeviceSearchLib._IDeviceSearchEvents_SearchDeviceEventEventHandler value) {
            // Locks on the provider itself. All add and remove methods of this class share this
            // one lock, so initialization, advising and list changes never interleave.
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                DeviceSearchLib._IDeviceSearchEvents_SinkHelper sinkHelper = new DeviceSearchLib._IDeviceSearchEvents_SinkHelper();
                int cookie = 0;
                // Advise runs before the delegate is stored. A callback that arrives in between
                // finds a null slot and is dropped. If Advise throws, the sink is never listed.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SearchDeviceEventDelegate = value;
                // A null value is still advised and listed. Remove skips sinks whose slot is null,
                // so such a sink is never matched later.
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes one handler by detaching the first sink whose SearchDeviceEvent slot equals
        /// it. An unknown handler, or a call made before any add, does nothing.
        /// </summary>
        public void remove_SearchDeviceEvent(DeviceSearchLib._IDeviceSearchEvents_SearchDeviceEventEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                // Null when nothing has been added or everything has already been removed.
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperIndex = 0;
                    // The count is captured once. This is safe because the loop breaks right after
                    // the single RemoveAt, so the shifted indexes are never read.
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (
                    ; (helperIndex < helperCount); 
                    helperIndex = (helperIndex + 1)) {
                        DeviceSearchLib._IDeviceSearchEvents_SinkHelper sinkHelper = ((DeviceSearchLib._IDeviceSearchEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        // Delegate equality compares target and method, so a new delegate wrapping
                        // the same method on the same object matches. The scan runs from index 0,
                        // so the earliest matching sink is the one removed.
                        if (((sinkHelper.m_SearchDeviceEventDelegate != null) 
                                    && sinkHelper.m_SearchDeviceEventDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            // The sink is taken off the list before it is unadvised, using the
                            // cookie saved at add time.
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // helperCount is the count before removal, so a value of 1 means the
                            // list is now empty. For example, with 3 sinks the count becomes 2 and
                            // the connection point is kept. With 1 sink the connection point is
                            // released.
                            if ((helperCount <= 1)) {
                                // Releases the runtime callable wrapper's reference to the
                                // connection point. Nulling both fields then makes the next add
                                // run Init again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same scheme as add_SearchDeviceEvent, but the new sink carries only a
        /// SearchCompleteEvent handler.
        /// </summary>
        public void add_SearchCompleteEvent(DeviceSearchLib._IDeviceSearchEvents_SearchCompleteEventEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                DeviceSearchLib._IDeviceSearchEvents_SinkHelper sinkHelper = new DeviceSearchLib._IDeviceSearchEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SearchCompleteEventDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Detaches the first sink whose SearchCompleteEvent slot equals value. Sinks for other
        /// events are skipped because their slot here is null.
        /// </summary>
        public void remove_SearchCompleteEvent(DeviceSearchLib._IDeviceSearchEvents_SearchCompleteEventEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperIndex = 0;
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (
                    ; (helperIndex < helperCount); 
                    helperIndex = (helperIndex + 1)) {
                        DeviceSearchLib._IDeviceSearchEvents_SinkHelper sinkHelper = ((DeviceSearchLib._IDeviceSearchEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        if (((sinkHelper.m_SearchCompleteEventDelegate != null) 
                                    && sinkHelper.m_SearchCompleteEventDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((helperCount <= 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Advises a new sink whose only delegate is the SelectSmartPhone handler. It runs Init
        /// first when no connection point is held.
        /// </summary>
        public void add_SelectSmartPhone(DeviceSearchLib._IDeviceSearchEvents_SelectSmartPhoneEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                DeviceSearchLib._IDeviceSearchEvents_SinkHelper sinkHelper = new DeviceSearchLib._IDeviceSearchEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SelectSmartPhoneDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the earliest sink holding this SelectSmartPhone handler, and releases the
        /// connection point when that sink was the last one.
        /// </summary>
        public void remove_SelectSmartPhone(DeviceSearchLib._IDeviceSearchEvents_SelectSmartPhoneEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperIndex = 0;
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (
                    ; (helperIndex < helperCount); 
                    helperIndex = (helperIndex + 1)) {
                        DeviceSearchLib._IDeviceSearchEvents_SinkHelper sinkHelper = ((DeviceSearchLib._IDeviceSearchEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        if (((sinkHelper.m_SelectSmartPhoneDelegate != null) 
                                    && sinkHelper.m_SelectSmartPhoneDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((helperCount <= 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Advises a new sink whose only delegate is the PairingCompleteEvent handler. It runs Init
        /// first when no connection point is held.
        /// </summary>
        public void add_PairingCompleteEvent(DeviceSearchLib._IDeviceSearchEvents_PairingCompleteEventEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                DeviceSearchLib._IDeviceSearchEvents_SinkHelper sinkHelper = new DeviceSearchLib._IDeviceSearchEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_PairingCompleteEventDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the earliest sink holding this PairingCompleteEvent handler. A handler that was
        /// never added leaves everything unchanged.
        /// </summary>
        public void remove_PairingCompleteEvent(DeviceSearchLib._IDeviceSearchEvents_PairingCompleteEventEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperIndex = 0;
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (
                    ; (helperIndex < helperCount); 
                    helperIndex = (helperIndex + 1)) {
                        DeviceSearchLib._IDeviceSearchEvents_SinkHelper sinkHelper = ((DeviceSearchLib._IDeviceSearchEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        if (((sinkHelper.m_PairingCompleteEventDelegate != null) 
                                    && sinkHelper.m_PairingCompleteEventDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((helperCount <= 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The cast throws if the object does not implement IConnectionPointContainer. No
        /// connection point is looked up until the first handler is added.
        /// </summary>
        public _IDeviceSearchEvents_EventProvider(object pCPC) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pCPC));
        }
        
        /// <summary>
        /// Runs the finalization logic directly, then suppresses the finalizer so that logic is not
        /// run a second time.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// COM-visible sink for the Bluetooth events. It follows the same one-delegate-per-instance
    /// scheme as the device search sink, with three string-carrying callbacks.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IBluetoothCWEvents_SinkHelper : DeviceSearchLib._IBluetoothCWEvents {
        
        /// <summary>
        /// Target for InitTest callbacks. Only sinks created by add_InitTest fill it.
        /// </summary>
        public DeviceSearchLib._IBluetoothCWEvents_InitTestEventHandler m_InitTestDelegate;
        
        public DeviceSearchLib._IBluetoothCWEvents_EnumBTEventHandler m_EnumBTDelegate;
        
        public DeviceSearchLib._IBluetoothCWEvents_BTErrorEventHandler m_BTErrorDelegate;
        
        /// <summary>
        /// Advise cookie for this sink. It is passed back to Unadvise when the handler is removed.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Forwards the message string. Sinks that hold no InitTest handler ignore the call.
        /// </summary>
        public void InitTest(string message) {
            if ((this.m_InitTestDelegate != null)) {
                this.m_InitTestDelegate(message);
            }
        }
        
        /// <summary>
        /// Forwards the message only when an EnumBT handler was stored in this sink.
        /// </summary>
        public void EnumBT(string message) {
            if ((this.m_EnumBTDelegate != null)) {
                this.m_EnumBTDelegate(message);
            }
        }
        
        /// <summary>
        /// Forwards the message only when a BTError handler was stored in this sink.
        /// </summary>
        public void BTError(string message) {
            if ((this.m_BTErrorDelegate != null)) {
                this.m_BTErrorDelegate(message);
            }
        }

        /// <summary>
        /// Internal constructor. The sink starts with cookie 0 and all three slots empty until the
        /// provider fills one after Advise.
        /// </summary>
        internal _IBluetoothCWEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_InitTestDelegate = null;
            this.m_EnumBTDelegate = null;
            this.m_BTErrorDelegate = null;
        }
    }
    
    internal sealed partial class _IBluetoothCWEvents_EventProvider : DeviceSearchLib._IBluetoothCWEvents_Event, System.IDisposable {
        
        /// <summary>
        /// Container received by the constructor and queried only by Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Advised Bluetooth sinks in the order they were added. The list is null before the first
        /// add and after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null until Init runs, and null again after the last sink is removed. Adds use it as the
        /// signal to initialize.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Finds the connection point for the Bluetooth event interface id given by the byte array,
        /// then starts a new empty sink list.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid g = new System.Guid(new byte[] {
                        37,
                        84,
                        95,
                        47,
                        232,
                        174,
                        105,
                        75,
                        135,
                        70,
                        158,
                        8,
                        12,
                        246,
                        196,
                        13});
            // A failing lookup throws and leaves both fields null. The add that called Init then
            // fails before advising.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Locks the provider, initializes when needed, then advises a sink that carries only this
        /// InitTest handler.
        /// </summary>
        public void add_InitTest(DeviceSearchLib._IBluetoothCWEvents_InitTestEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                DeviceSearchLib._IBluetoothCWEvents_SinkHelper sinkHelper = new DeviceSearchLib._IBluetoothCWEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_InitTestDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the earliest sink whose InitTest slot equals value. Nothing happens when the
        /// list is null or no sink matches.
        /// </summary>
        public void remove_InitTest(DeviceSearchLib._IBluetoothCWEvents_InitTestEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperIndex = 0;
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (
                    ; (helperIndex < helperCount); 
                    helperIndex = (helperIndex + 1)) {
                        DeviceSearchLib._IBluetoothCWEvents_SinkHelper sinkHelper = ((DeviceSearchLib._IBluetoothCWEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        if (((sinkHelper.m_InitTestDelegate != null) 
                                    && sinkHelper.m_InitTestDelegate.Equals(value))) {
                            // Removal comes before Unadvise. The loop breaks right afterwards, so
                            // the stale helperCount is never used to index the list again.
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // helperCount counts the sink just removed, so 1 means none remain.
                            // The connection point is then released and Init will run on the next
                            // add.
                            if ((helperCount <= 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Advises a sink for an EnumBT handler. Adding the same handler twice yields two sinks and
        /// two invocations per event.
        /// </summary>
        public void add_EnumBT(DeviceSearchLib._IBluetoothCWEvents_EnumBTEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                DeviceSearchLib._IBluetoothCWEvents_SinkHelper sinkHelper = new DeviceSearchLib._IBluetoothCWEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_EnumBTDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one EnumBT sink per call, the earliest matching one. A handler added twice needs
        /// two removes.
        /// </summary>
        public void remove_EnumBT(DeviceSearchLib._IBluetoothCWEvents_EnumBTEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperIndex = 0;
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (
                    ; (helperIndex < helperCount); 
                    helperIndex = (helperIndex + 1)) {
                        DeviceSearchLib._IBluetoothCWEvents_SinkHelper sinkHelper = ((DeviceSearchLib._IBluetoothCWEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        if (((sinkHelper.m_EnumBTDelegate != null) 
                                    && sinkHelper.m_EnumBTDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((helperCount <= 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Advises a sink for a BTError handler under the provider lock.
        /// </summary>
        public void add_BTError(DeviceSearchLib._IBluetoothCWEvents_BTErrorEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                DeviceSearchLib._IBluetoothCWEvents_SinkHelper sinkHelper = new DeviceSearchLib._IBluetoothCWEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_BTErrorDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the earliest sink whose BTError slot equals value, and releases the connection
        /// point if no sinks remain.
        /// </summary>
        public void remove_BTError(DeviceSearchLib._IBluetoothCWEvents_BTErrorEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperIndex = 0;
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (
                    ; (helperIndex < helperCount); 
                    helperIndex = (helperIndex + 1)) {
                        DeviceSearchLib._IBluetoothCWEvents_SinkHelper sinkHelper = ((DeviceSearchLib._IBluetoothCWEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        if (((sinkHelper.m_BTErrorDelegate != null) 
                                    && sinkHelper.m_BTErrorDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((helperCount <= 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only stores the container. The cast throws when the object lacks
        /// IConnectionPointContainer.
        /// </summary>
        public _IBluetoothCWEvents_EventProvider(object pCPC) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pCPC));
        }
        
        /// <summary>
        /// Runs the finalization logic now and then suppresses the finalizer so it does not run
        /// again.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Imported COM class. The Guid is its class id, so creating an instance activates that COM
    /// object. ComSourceInterfaces names _IBluetoothCWEvents as its outgoing interface, using the
    /// double-null-terminated list format.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("EE11F93E-0291-4FEB-9099-00E9DB469C79")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("DeviceSearchLib._IBluetoothCWEvents\0\0")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    public class BluetoothCWClass : DeviceSearchLib.IBluetoothCW, DeviceSearchLib.BluetoothCW, DeviceSearchLib._IBluetoothCWEvents_Event {
        
        /// <summary>
        /// These events have no body. The runtime supplies add and remove for this COM-imported
        /// class.
        /// </summary>
        public virtual extern event DeviceSearchLib._IBluetoothCWEvents_InitTestEventHandler InitTest;
        
        public virtual extern event DeviceSearchLib._IBluetoothCWEvents_EnumBTEventHandler EnumBT;
        
        public virtual extern event DeviceSearchLib._IBluetoothCWEvents_BTErrorEventHandler BTError;
        
        /// <summary>
        /// The call has no managed body and goes to the COM object through the imported interface.
        /// This code gives no meaning to the integer it returns.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int SearchBluetooth();
    }
    
    /// <summary>
    /// Imported interface whose Guid is the interface id. DispId 1 gives SearchBluetooth a fixed
    /// dispatch id for late-bound calls.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("7ACA6FA0-33F0-48CB-AD21-F87494648B41")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    public interface IBluetoothCW {

        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int SearchBluetooth();
    }

    /// <summary>
    /// Imported device search interface. Each method carries a fixed dispatch id from 1 to 11, and
    /// string arguments marked BStr cross as COM BSTRs.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("3EFA03D4-6773-4983-96AC-3577978A9D28")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    public interface IDeviceSearch {

        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int SearchDevice();

        /// <summary>
        /// The index is input only. This code does not show which list it indexes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void TestGetConnData([System.Runtime.InteropServices.InAttribute()] int index);

        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void TestGetConnData2([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string deviceName);

        /// <summary>
        /// Selects the device by integer index, where ConnectByName selects it by name and address.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Connect([System.Runtime.InteropServices.InAttribute()] int index);

        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ConnectByName([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string deviceName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string devAddr);

        /// <summary>
        /// Takes a device address string and returns an int. Its values are not interpreted here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int IsPaired([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string devAddr);

        /// <summary>
        /// Both strings are input only and are marshaled as BSTRs, and the int result is returned
        /// unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int DoPair([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string devAddr, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string passwd);

        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int DoUnPair([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string devAddr);

        /// <summary>
        /// Takes no arguments and returns nothing, so callers learn of completion only through the
        /// events.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SearchStop();

        /// <summary>
        /// The return value is marshaled as SEARCHBTSTACKTYPE, whose members are listed below,
        /// including -1 for UNLOAD.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("DeviceSearchLib.SEARCHBTSTACKTYPE")]
        DeviceSearchLib.SEARCHBTSTACKTYPE BTStackType();

        /// <summary>
        /// The address is input only. modemName comes back as a BSTR converted to a managed string,
        /// and cid comes back as an int out value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableDUNService([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string devAddr, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string modemName, out int cid);
    }

    /// <summary>
    /// Pairing state passed as the fourth argument of SearchDeviceEvent. Only the values 1 and 2
    /// are named.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("8872F49D-903E-4E0B-B93C-6AF1D715F6DD")]
    public enum SEARCHEDBTPAIRINGSTATE {
        
        PAIRED = 1,
        
        UNPAIRED = 2,
    }
    
    /// <summary>
    /// Connection state passed to SearchDeviceEvent. Every member is a distinct power of two from 1
    /// to 512, so each one occupies its own bit.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("D9C9010B-504B-48B3-92E4-60AB0CEE7985")]
    public enum SEARCHEDCONNECTIONSTATE {
        
        SEARCHED_CONNECTION_STATE_DISCONNECTED = 1,
        
        SEARCHED_CONNECTION_STATE_CONNECTED = 2,
        
        SEARCHED_CONNECTION_STATE_OPENING = 4,
        
        SEARCHED_CONNECTION_STATE_OPENED = 8,
        
        SEARCHED_CONNECTION_STATE_SENDING = 16,
        
        SEARCHED_CONNECTION_STATE_RECEVING = 32,
        
        SEARCHED_CONNECTION_STATE_CLOSEING = 64,
        
        SEARCHED_CONNECTION_STATE_ERROR = 128,
        
        SEARCHED_CONNECTION_STATE_CORRUPTED = 256,
        
        SEARCHED_CONNECTION_EVENT_CALL = 512,
    }
    
    /// <summary>
    /// Device type passed to SearchDeviceEvent. Values 1 through 4 are consecutive, and ETC is 16,
    /// leaving 5 to 15 unnamed.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("366A1BB2-B5CF-41D6-A476-ED692827CEE5")]
    public enum SEARCHEDDEVICETYPE {
        
        SEARCHED_DEVICE_MOBILE = 1,
        
        SEARCHED_DEVICE_MP3 = 2,
        
        SEARCHED_DEVICE_DICA = 3,
        
        SEARCHED_DEVICE_CAM = 4,
        
        SEARCHED_DEVICE_ETC = 16,
    }
    
    /// <summary>
    /// Result type of BTStackType. UNLOAD is -1 and MS is 0, and the remaining members name further
    /// stack kinds numbered 1 to 3.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("3B9661C4-AFD8-49E1-AA68-C61BDF0AA932")]
    public enum SEARCHBTSTACKTYPE {
        
        BT_STACK_TYPE_UNLOAD = -1,
        
        BT_STACK_TYPE_MS = 0,
        
        BT_STACK_TYPE_WIDCOMM = 1,
        
        BT_STACK_TYPE_BLUESOLEIL = 2,
        
        BT_STACK_TYPE_TOSHIBA = 3,
    }
}
