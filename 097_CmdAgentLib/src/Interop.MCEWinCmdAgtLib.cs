/*
 * Wraps a COM command agent for .NET. CommandAgentClass is the creatable class, ICommandAgent
 * carries its single StartProcessAndWait call, and FileProgressChanged is its one event.
 * _ICommandAgentEvents_EventProvider takes handlers for that event: on the first add it looks up a
 * connection point on the COM object, then advises one new _ICommandAgentEvents_SinkHelper per
 * handler, and each sink passes incoming callbacks to its delegate. Removing the last handler, or
 * calling Dispose, unadvises the sinks and releases the connection point.
 */
namespace CmdAgentLib {
    using System.Runtime.InteropServices;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices.ComTypes;
    /// <summary>
    /// CoClass makes a C# "new CommandAgent()" create a CommandAgentClass instance.
    /// </summary>
    [CoClass(typeof(CommandAgentClass))]
    [Guid("02B7AB5C-25F3-8147-BEBD-B84F8EFB44A9")]
    public interface CommandAgent : _ICommandAgentEvents_Event {}
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("02B7AB5E-25F3-8147-BEBD-B84F8EFB44A9")]
    public interface ICommandAgent {
        void StartProcessAndWait(string bstrCommand, int lToken);
    }
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [Guid("02B7AB5D-25F3-8147-BEBD-B84F8EFB44A9")]
    public interface _ICommandAgentEvents_Event {
        event _ICommandAgentEvents_FileProgressChangedEventHandler FileProgressChanged;
    }
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    [Guid("F4AB18D5-1C32-44C7-A703-CFF78DE08247")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CommandAgentClass : CommandAgent, ICommandAgent {
        public virtual extern event _ICommandAgentEvents_FileProgressChangedEventHandler FileProgressChanged;
        public virtual extern void StartProcessAndWait(string bstrCommand, int lToken);
    }
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _ICommandAgentEvents_SinkHelper : _ICommandAgentEvents {
        /// <summary>
        /// Stays null until the provider's add accessor sets it, so the callback below must check
        /// for null before invoking.
        /// </summary>
        public _ICommandAgentEvents_FileProgressChangedEventHandler m_FileProgressChangedDelegate;
        /// <summary>
        /// Holds the cookie that Advise returned for this sink; Unadvise needs exactly this value
        /// to disconnect it.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Callback entry point for the event source; it does nothing unless a delegate has been
        /// attached.
        /// </summary>
        public void FileProgressChanged(IFileProgress a) {
            if ((this.m_FileProgressChangedDelegate != null)) {
                this.m_FileProgressChangedDelegate(a);
            }
        }
        internal _ICommandAgentEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_FileProgressChangedDelegate = null;
        }
    }
    [TypeLibType(TypeLibTypeFlags.FAppObject)]
    [ComConversionLoss()]
    public enum RETURN_STATUS {
        [ComConversionLoss()]
        eOK = 0,
        [ComConversionLoss()]
        eCancel = 1,
        [ComConversionLoss()]
        ePause = 2,
        [ComConversionLoss()]
        eError = 3,
        [ComConversionLoss()]
        eNoFileToProcess = 4,
    }
}
namespace CmdAgentLib {
    using System.Runtime;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System;
    using System.Collections;
    using CmdAgentLib;
    internal sealed class _ICommandAgentEvents_EventProvider : _ICommandAgentEvents_Event, IDisposable {
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per added handler, in the order they were added. It is null before
        /// Init runs and again after the last handler is removed or Dispose runs.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Runs lazily from the first add, so creating the provider by itself never touches the
        /// connection point.
        /// </summary>
        private void Init() {
            IConnectionPoint pCP = null;
            Guid g = new Guid(new byte[] { 2, 183, 171, 92, 37, 243, 129, 71, 190, 189, 184, 79, 142, 251, 68, 169 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            this.m_ConnectionPoint = ((IConnectionPoint)(pCP));
            this.m_aEventSinkHelpers = new ArrayList();
        }
        public event _ICommandAgentEvents_FileProgressChangedEventHandler FileProgressChanged {
            add {
                // Locking on the instance serializes add, remove and Dispose, so the list and the
                // connection point change together.
                lock (this) {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _ICommandAgentEvents_SinkHelper helper = new _ICommandAgentEvents_SinkHelper();
                    int cookie = 0;
                    // The sink is advised before its delegate is stored; a callback arriving in
                    // between hits the null check in the sink and is dropped.
                    this.m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_FileProgressChangedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
            }
            remove {
                lock (this) {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int count = this.m_aEventSinkHelpers.Count;
                        // Only the first helper whose delegate equals the given one is removed, so
                        // a handler added twice needs two removes.
                        for (int i = 0; (i < count); i++) {
                            _ICommandAgentEvents_SinkHelper helper = ((_ICommandAgentEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((helper.m_FileProgressChangedDelegate != null) && helper.m_FileProgressChangedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count was read before RemoveAt, so a value of 1 means the list
                                // is now empty. Example: with one handler, count is 1, its sink is
                                // unadvised and the connection point is released. Nulling both
                                // fields then makes the next add run Init again.
                                if ((count <= 1)) {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The cast throws if the container does not implement IConnectionPointContainer; the
        /// connection point itself is only looked up on the first add.
        /// </summary>
        public _ICommandAgentEvents_EventProvider(object container) {
            this.m_ConnectionPointContainer = ((IConnectionPointContainer)(container));
        }
        public void Dispose() {
            lock (this) {
                // If no handler was ever added, or all were removed, there is nothing to unadvise
                // or release.
                if ((this.m_ConnectionPoint != null)) {
                    foreach (_ICommandAgentEvents_SinkHelper helper in this.m_aEventSinkHelpers) {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            GC.SuppressFinalize(this);
        }
    }
}
