// The .NET side of the player control's _DIP3MPInterfaceEvent source interface: the
// _DIP3MPInterfaceEvent_Event interface and the event provider's interface events and finalizer.
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;

    /// <summary>
    /// ComEventInterface hands each add and remove to _DIP3MPInterfaceEvent_EventProvider.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(_DIP3MPInterfaceEvent), typeof(_DIP3MPInterfaceEvent_EventProvider))]
    public interface _DIP3MPInterfaceEvent_Event
    {
        /// <summary>
        /// The fourteen events here match, in name and handler type, the extern events of
        /// P3MPInterfaceClass. A handler attached here is not stored by the interface; it is passed
        /// to the provider's add method of the same name.
        /// </summary>
        event _DIP3MPInterfaceEvent_playStateChangeEventHandler playStateChange;
        event _DIP3MPInterfaceEvent_bufferingEventHandler buffering;
        event _DIP3MPInterfaceEvent_currentItemChangeEventHandler currentItemChange;
        event _DIP3MPInterfaceEvent_currentPlaylistChangeEventHandler currentPlaylistChange;
        event _DIP3MPInterfaceEvent_errorEventHandler error;
        event _DIP3MPInterfaceEvent_modeChangeEventHandler modeChange;
        event _DIP3MPInterfaceEvent_openStateChangeEventHandler openStateChange;
        event _DIP3MPInterfaceEvent_positionChangeEventHandler positionChange;
        event _DIP3MPInterfaceEvent_statusChangeEventHandler statusChange;
        event _DIP3MPInterfaceEvent_playlistChangeEventHandler playlistChange;
        event _DIP3MPInterfaceEvent_NewStreamEventHandler NewStream;
        event _DIP3MPInterfaceEvent_openStateChange64EventHandler openStateChange64;
        event _DIP3MPInterfaceEvent_playStateChange64EventHandler playStateChange64;
        event _DIP3MPInterfaceEvent_EndOfStreamEventHandler EndOfStream;
    }

    internal sealed partial class _DIP3MPInterfaceEvent_EventProvider
    {
        /// <summary>
        /// Each explicit implementation forwards its add and remove to the add_ and remove_ methods
        /// of the same name in the provider's other part. Because they are explicit, these events
        /// can be reached only through a _DIP3MPInterfaceEvent_Event reference, which is the type
        /// ComEventInterface maps the calls through.
        /// </summary>
        event _DIP3MPInterfaceEvent_playStateChangeEventHandler _DIP3MPInterfaceEvent_Event.playStateChange { add { this.add_playStateChange(value); } remove { this.remove_playStateChange(value); } }
        event _DIP3MPInterfaceEvent_bufferingEventHandler _DIP3MPInterfaceEvent_Event.buffering { add { this.add_buffering(value); } remove { this.remove_buffering(value); } }
        event _DIP3MPInterfaceEvent_currentItemChangeEventHandler _DIP3MPInterfaceEvent_Event.currentItemChange { add { this.add_currentItemChange(value); } remove { this.remove_currentItemChange(value); } }
        event _DIP3MPInterfaceEvent_currentPlaylistChangeEventHandler _DIP3MPInterfaceEvent_Event.currentPlaylistChange { add { this.add_currentPlaylistChange(value); } remove { this.remove_currentPlaylistChange(value); } }
        event _DIP3MPInterfaceEvent_errorEventHandler _DIP3MPInterfaceEvent_Event.error { add { this.add_error(value); } remove { this.remove_error(value); } }
        event _DIP3MPInterfaceEvent_modeChangeEventHandler _DIP3MPInterfaceEvent_Event.modeChange { add { this.add_modeChange(value); } remove { this.remove_modeChange(value); } }
        event _DIP3MPInterfaceEvent_openStateChangeEventHandler _DIP3MPInterfaceEvent_Event.openStateChange { add { this.add_openStateChange(value); } remove { this.remove_openStateChange(value); } }
        event _DIP3MPInterfaceEvent_positionChangeEventHandler _DIP3MPInterfaceEvent_Event.positionChange { add { this.add_positionChange(value); } remove { this.remove_positionChange(value); } }
        event _DIP3MPInterfaceEvent_statusChangeEventHandler _DIP3MPInterfaceEvent_Event.statusChange { add { this.add_statusChange(value); } remove { this.remove_statusChange(value); } }
        event _DIP3MPInterfaceEvent_playlistChangeEventHandler _DIP3MPInterfaceEvent_Event.playlistChange { add { this.add_playlistChange(value); } remove { this.remove_playlistChange(value); } }
        event _DIP3MPInterfaceEvent_NewStreamEventHandler _DIP3MPInterfaceEvent_Event.NewStream { add { this.add_NewStream(value); } remove { this.remove_NewStream(value); } }
        event _DIP3MPInterfaceEvent_openStateChange64EventHandler _DIP3MPInterfaceEvent_Event.openStateChange64 { add { this.add_openStateChange64(value); } remove { this.remove_openStateChange64(value); } }
        event _DIP3MPInterfaceEvent_playStateChange64EventHandler _DIP3MPInterfaceEvent_Event.playStateChange64 { add { this.add_playStateChange64(value); } remove { this.remove_playStateChange64(value); } }
        /// <summary>
        /// EndOfStream is forwarded in the same way as the others, so adding or removing an event
        /// means changing the interface, this forwarder and the matching add_ and remove_ pair
        /// together.
        /// </summary>
        event _DIP3MPInterfaceEvent_EndOfStreamEventHandler _DIP3MPInterfaceEvent_Event.EndOfStream { add { this.add_EndOfStream(value); } remove { this.remove_EndOfStream(value); } }

        /// <summary>
        /// Unadvises every sink still in the list and releases the connection point.
        /// </summary>
        ~_DIP3MPInterfaceEvent_EventProvider()
        {
            // The finalizer locks the provider object itself. Any other code that locks on this
            // instance is held off while the sink list is walked and cleared.
            Monitor.Enter(this);
            // Any exception thrown inside this block is caught and dropped, so a failing Unadvise
            // or release does not leave the finalizer.
            try
            {
                // If no connection point was ever set, there is nothing to unadvise. The return
                // still runs the finally block, so the lock taken above is released.
                if (this.m_ConnectionPoint == null)
                    return;
                // Each helper's m_dwCookie is the key given when its sink was advised. If one
                // Unadvise throws, the loop stops there, the empty catch takes the exception, and
                // the Clear and the release below are not reached.
                foreach (_DIP3MPInterfaceEvent_SinkHelper helper in this.m_aEventSinkHelpers)
                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                this.m_aEventSinkHelpers.Clear();
                // ReleaseComObject lowers the reference count of the runtime wrapper that holds
                // the connection point.
                Marshal.ReleaseComObject(this.m_ConnectionPoint);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Exit sits in finally so that the lock is released on the early return as well as
                // on an exception.
                Monitor.Exit(this);
            }
        }
    }
}
