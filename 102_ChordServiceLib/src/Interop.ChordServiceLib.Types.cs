// Type definitions of the ChordServiceLib interop assembly that the sink helpers and event
// providers of this part implement and use: the two outgoing event interfaces of the native
// KChordPool object (their IIDs are the ones the providers ask the connection point for), the
// handler delegates, the *_Event interfaces that a caller subscribes through, and the rest of
// the two partial event providers (event accessors and the Finalize that Dispose calls).
#pragma warning disable 1591, 0465

namespace ChordServiceLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Handler delegates for the dispatch interface _IKChordPoolEvents; each has exactly the
    /// parameter list of the interface method with the same name. The last parameter of
    /// DataReceived is ref, so a handler that assigns a new array to it changes what the invoker of
    /// the delegate sees afterwards.
    /// </summary>
    public delegate void _IKChordPoolEvents_DataReceivedEventHandler(string a, string b, string c, ref System.Array d);
    /// <summary>
    /// ChunkReceived and ChunkSent differ only by the trailing int of ChunkSent; both carry two
    /// long values after six strings.
    /// </summary>
    public delegate void _IKChordPoolEvents_ChunkReceivedEventHandler(string a, string b, string c, string d, string e, string f, long g, long h);
    public delegate void _IKChordPoolEvents_ChunkSentEventHandler(string a, string b, string c, string d, string e, string f, long g, long h, int i);
    /// <summary>
    /// CoreStopped has no parameters, so its handler learns only that the event was raised.
    /// </summary>
    public delegate void _IKChordPoolEvents_CoreStoppedEventHandler();
    public delegate void _IKChordPoolEvents_FileFailedEventHandler(string a, string b, string c, string d, string e, int f);
    public delegate void _IKChordPoolEvents_FileNotifiedEventHandler(string a, string b, string c, string d, string e, string f, long g, string h);
    /// <summary>
    /// FileNotified and FileReceived share one parameter list, but they are separate delegate
    /// types, so a handler instance for one cannot be added to the other's event.
    /// </summary>
    public delegate void _IKChordPoolEvents_FileReceivedEventHandler(string a, string b, string c, string d, string e, string f, long g, string h);
    public delegate void _IKChordPoolEvents_FileSentEventHandler(string a, string b, string c, string d, string e, string f, long g);
    public delegate void _IKChordPoolEvents_NodeJoinedEventHandler(string a, string b);
    public delegate void _IKChordPoolEvents_NodeLeftEventHandler(string a, string b, int c);
    /// <summary>
    /// Each Multi* delegate that has a single-file counterpart matches it except for the fifth
    /// parameter, an int where the counterpart has a string. MultiFileFinished has no counterpart
    /// and takes three strings and an int.
    /// </summary>
    public delegate void _IKChordPoolEvents_MultiChunkReceivedEventHandler(string a, string b, string c, string d, int e, string f, long g, long h);
    public delegate void _IKChordPoolEvents_MultiChunkSentEventHandler(string a, string b, string c, string d, int e, string f, long g, long h, int i);
    public delegate void _IKChordPoolEvents_MultiFileFailedEventHandler(string a, string b, string c, string d, int e, int f);
    public delegate void _IKChordPoolEvents_MultiFileFinishedEventHandler(string a, string b, string c, int d);
    public delegate void _IKChordPoolEvents_MultiFileNotifiedEventHandler(string a, string b, string c, string d, int e, string f, long g, string h);
    public delegate void _IKChordPoolEvents_MultiFileReceivedEventHandler(string a, string b, string c, string d, int e, string f, long g, string h);
    public delegate void _IKChordPoolEvents_MultiFileSentEventHandler(string a, string b, string c, string d, int e, string f, long g);
    /// <summary>
    /// ServiceError carries a single int and Joined a single string; they are the last two events,
    /// both in this set and in the interfaces below.
    /// </summary>
    public delegate void _IKChordPoolEvents_ServiceErrorEventHandler(int a);
    public delegate void _IKChordPoolEvents_JoinedEventHandler(string a);

    /// <summary>
    /// Dispatch event interface the native pool calls back on; dispatch ids follow the order
    /// of the events.
    /// </summary>
    [ComImport]
    [Guid("A7EC1D8B-96B7-4D48-9CBE-E43233BF6964")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IKChordPoolEvents
    {
        /// <summary>
        /// The server calls these through IDispatch by number. Each DispId, from 1 for DataReceived
        /// to 19 for Joined in declaration order, is what ties a callback to its method; changing
        /// one sends that callback to another method or to none.
        /// </summary>
        [DispId(1)]
        void DataReceived(string a, string b, string c, ref System.Array d);
        [DispId(2)]
        void ChunkReceived(string a, string b, string c, string d, string e, string f, long g, long h);
        [DispId(3)]
        void ChunkSent(string a, string b, string c, string d, string e, string f, long g, long h, int i);
        [DispId(4)]
        void CoreStopped();
        [DispId(5)]
        void FileFailed(string a, string b, string c, string d, string e, int f);
        [DispId(6)]
        void FileNotified(string a, string b, string c, string d, string e, string f, long g, string h);
        [DispId(7)]
        void FileReceived(string a, string b, string c, string d, string e, string f, long g, string h);
        [DispId(8)]
        void FileSent(string a, string b, string c, string d, string e, string f, long g);
        [DispId(9)]
        void NodeJoined(string a, string b);
        /// <summary>
        /// NodeLeft takes two strings and then an int. Dispatch arguments are matched by position,
        /// so their order here must match the order the server passes them in.
        /// </summary>
        [DispId(10)]
        void NodeLeft(string a, string b, int c);
        [DispId(11)]
        void MultiChunkReceived(string a, string b, string c, string d, int e, string f, long g, long h);
        [DispId(12)]
        void MultiChunkSent(string a, string b, string c, string d, int e, string f, long g, long h, int i);
        [DispId(13)]
        void MultiFileFailed(string a, string b, string c, string d, int e, int f);
        [DispId(14)]
        void MultiFileFinished(string a, string b, string c, int d);
        [DispId(15)]
        void MultiFileNotified(string a, string b, string c, string d, int e, string f, long g, string h);
        [DispId(16)]
        void MultiFileReceived(string a, string b, string c, string d, int e, string f, long g, string h);
        [DispId(17)]
        void MultiFileSent(string a, string b, string c, string d, int e, string f, long g);
        /// <summary>
        /// ServiceError and Joined take 18 and 19; an event added later needs a new number rather
        /// than a reused one, or two callbacks collide.
        /// </summary>
        [DispId(18)]
        void ServiceError(int a);
        [DispId(19)]
        void Joined(string a);
    }

    /// <summary>
    /// ComEventInterface pairs this event interface with the source interface _IKChordPoolEvents
    /// and with the provider class. When code subscribes through a cast of the COM object to this
    /// interface, the runtime creates that provider and calls its accessors.
    /// </summary>
    [ComEventInterface(typeof(_IKChordPoolEvents), typeof(_IKChordPoolEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _IKChordPoolEvents_Event
    {
        /// <summary>
        /// There are nineteen events, one per method of _IKChordPoolEvents, each with the matching
        /// delegate. Each is subscribed separately, so a handler on one receives none of the
        /// others' callbacks.
        /// </summary>
        event _IKChordPoolEvents_DataReceivedEventHandler DataReceived;
        event _IKChordPoolEvents_ChunkReceivedEventHandler ChunkReceived;
        event _IKChordPoolEvents_ChunkSentEventHandler ChunkSent;
        event _IKChordPoolEvents_CoreStoppedEventHandler CoreStopped;
        event _IKChordPoolEvents_FileFailedEventHandler FileFailed;
        event _IKChordPoolEvents_FileNotifiedEventHandler FileNotified;
        event _IKChordPoolEvents_FileReceivedEventHandler FileReceived;
        event _IKChordPoolEvents_FileSentEventHandler FileSent;
        event _IKChordPoolEvents_NodeJoinedEventHandler NodeJoined;
        event _IKChordPoolEvents_NodeLeftEventHandler NodeLeft;
        event _IKChordPoolEvents_MultiChunkReceivedEventHandler MultiChunkReceived;
        event _IKChordPoolEvents_MultiChunkSentEventHandler MultiChunkSent;
        event _IKChordPoolEvents_MultiFileFailedEventHandler MultiFileFailed;
        event _IKChordPoolEvents_MultiFileFinishedEventHandler MultiFileFinished;
        event _IKChordPoolEvents_MultiFileNotifiedEventHandler MultiFileNotified;
        event _IKChordPoolEvents_MultiFileReceivedEventHandler MultiFileReceived;
        event _IKChordPoolEvents_MultiFileSentEventHandler MultiFileSent;
        event _IKChordPoolEvents_ServiceErrorEventHandler ServiceError;
        event _IKChordPoolEvents_JoinedEventHandler Joined;
    }

    internal sealed partial class _IKChordPoolEvents_EventProvider
    {
        /// <summary>
        /// These are explicit implementations, reachable only through an _IKChordPoolEvents_Event
        /// reference. Each passes the same delegate to the provider's add_ or remove_ method for
        /// that event, so subscribing and unsubscribing go through one place per event.
        /// </summary>
        event _IKChordPoolEvents_DataReceivedEventHandler _IKChordPoolEvents_Event.DataReceived { add { add_DataReceived(value); } remove { remove_DataReceived(value); } }
        event _IKChordPoolEvents_ChunkReceivedEventHandler _IKChordPoolEvents_Event.ChunkReceived { add { add_ChunkReceived(value); } remove { remove_ChunkReceived(value); } }
        event _IKChordPoolEvents_ChunkSentEventHandler _IKChordPoolEvents_Event.ChunkSent { add { add_ChunkSent(value); } remove { remove_ChunkSent(value); } }
        event _IKChordPoolEvents_CoreStoppedEventHandler _IKChordPoolEvents_Event.CoreStopped { add { add_CoreStopped(value); } remove { remove_CoreStopped(value); } }
        event _IKChordPoolEvents_FileFailedEventHandler _IKChordPoolEvents_Event.FileFailed { add { add_FileFailed(value); } remove { remove_FileFailed(value); } }
        event _IKChordPoolEvents_FileNotifiedEventHandler _IKChordPoolEvents_Event.FileNotified { add { add_FileNotified(value); } remove { remove_FileNotified(value); } }
        event _IKChordPoolEvents_FileReceivedEventHandler _IKChordPoolEvents_Event.FileReceived { add { add_FileReceived(value); } remove { remove_FileReceived(value); } }
        event _IKChordPoolEvents_FileSentEventHandler _IKChordPoolEvents_Event.FileSent { add { add_FileSent(value); } remove { remove_FileSent(value); } }
        event _IKChordPoolEvents_NodeJoinedEventHandler _IKChordPoolEvents_Event.NodeJoined { add { add_NodeJoined(value); } remove { remove_NodeJoined(value); } }
        event _IKChordPoolEvents_NodeLeftEventHandler _IKChordPoolEvents_Event.NodeLeft { add { add_NodeLeft(value); } remove { remove_NodeLeft(value); } }
        event _IKChordPoolEvents_MultiChunkReceivedEventHandler _IKChordPoolEvents_Event.MultiChunkReceived { add { add_MultiChunkReceived(value); } remove { remove_MultiChunkReceived(value); } }
        event _IKChordPoolEvents_MultiChunkSentEventHandler _IKChordPoolEvents_Event.MultiChunkSent { add { add_MultiChunkSent(value); } remove { remove_MultiChunkSent(value); } }
        event _IKChordPoolEvents_MultiFileFailedEventHandler _IKChordPoolEvents_Event.MultiFileFailed { add { add_MultiFileFailed(value); } remove { remove_MultiFileFailed(value); } }
        event _IKChordPoolEvents_MultiFileFinishedEventHandler _IKChordPoolEvents_Event.MultiFileFinished { add { add_MultiFileFinished(value); } remove { remove_MultiFileFinished(value); } }
        event _IKChordPoolEvents_MultiFileNotifiedEventHandler _IKChordPoolEvents_Event.MultiFileNotified { add { add_MultiFileNotified(value); } remove { remove_MultiFileNotified(value); } }
        event _IKChordPoolEvents_MultiFileReceivedEventHandler _IKChordPoolEvents_Event.MultiFileReceived { add { add_MultiFileReceived(value); } remove { remove_MultiFileReceived(value); } }
        event _IKChordPoolEvents_MultiFileSentEventHandler _IKChordPoolEvents_Event.MultiFileSent { add { add_MultiFileSent(value); } remove { remove_MultiFileSent(value); } }
        event _IKChordPoolEvents_ServiceErrorEventHandler _IKChordPoolEvents_Event.ServiceError { add { add_ServiceError(value); } remove { remove_ServiceError(value); } }
        /// <summary>
        /// Joined is the last accessor pair. An event added to the interface needs its own pair
        /// here, or the provider no longer implements the interface and the build fails.
        /// </summary>
        event _IKChordPoolEvents_JoinedEventHandler _IKChordPoolEvents_Event.Joined { add { add_Joined(value); } remove { remove_Joined(value); } }

        /// <summary>
        /// Unadvises every sink helper still connected and releases the connection point, so
        /// that the next add starts afresh.
        /// </summary>
        public void Finalize()
        {
            // Finalize is a plain non-virtual method, not an override of Object.Finalize, so the
            // garbage collector never calls it; it runs only when called directly. lock(this)
            // keeps two calls, or other code locking the provider, from walking the helper list at
            // the same time.
            lock (this)
            {
                // A null connection point means none is held (none was set, or Finalize already
                // ran), so repeated calls return here without touching the helper list.
                if (m_ConnectionPoint == null)
                    return;

                // Each helper's m_dwCookie identifies its own connection, and unadvising with it
                // stops the native pool from calling that sink. This runs before the release
                // below, which needs the connection point still alive.
                foreach (_IKChordPoolEvents_SinkHelper helper in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                // ReleaseComObject drops the wrapper's reference now instead of at collection. The
                // wrapper can then no longer be used, so the field is cleared next, and the null
                // check above stops any later call from reaching it.
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                // The helper list is cleared together with the connection point, so its unadvised
                // helpers and their cookies are not reused with a later connection.
                m_aEventSinkHelpers = null;
            }
        }
    }

    /// <summary>
    /// The same nineteen signatures appear again, as separate delegate types for the IUnknown-based
    /// IKChordPoolEvents. A delegate instance of one set is not assignable to the matching type of
    /// the other, though a method can be wrapped by either.
    /// </summary>
    public delegate void IKChordPoolEvents_DataReceivedEventHandler(string a, string b, string c, ref System.Array d);
    public delegate void IKChordPoolEvents_ChunkReceivedEventHandler(string a, string b, string c, string d, string e, string f, long g, long h);
    public delegate void IKChordPoolEvents_ChunkSentEventHandler(string a, string b, string c, string d, string e, string f, long g, long h, int i);
    public delegate void IKChordPoolEvents_CoreStoppedEventHandler();
    public delegate void IKChordPoolEvents_FileFailedEventHandler(string a, string b, string c, string d, string e, int f);
    public delegate void IKChordPoolEvents_FileNotifiedEventHandler(string a, string b, string c, string d, string e, string f, long g, string h);
    public delegate void IKChordPoolEvents_FileReceivedEventHandler(string a, string b, string c, string d, string e, string f, long g, string h);
    public delegate void IKChordPoolEvents_FileSentEventHandler(string a, string b, string c, string d, string e, string f, long g);
    public delegate void IKChordPoolEvents_NodeJoinedEventHandler(string a, string b);
    public delegate void IKChordPoolEvents_NodeLeftEventHandler(string a, string b, int c);
    public delegate void IKChordPoolEvents_MultiChunkReceivedEventHandler(string a, string b, string c, string d, int e, string f, long g, long h);
    public delegate void IKChordPoolEvents_MultiChunkSentEventHandler(string a, string b, string c, string d, int e, string f, long g, long h, int i);
    public delegate void IKChordPoolEvents_MultiFileFailedEventHandler(string a, string b, string c, string d, int e, int f);
    public delegate void IKChordPoolEvents_MultiFileFinishedEventHandler(string a, string b, string c, int d);
    public delegate void IKChordPoolEvents_MultiFileNotifiedEventHandler(string a, string b, string c, string d, int e, string f, long g, string h);
    public delegate void IKChordPoolEvents_MultiFileReceivedEventHandler(string a, string b, string c, string d, int e, string f, long g, string h);
    public delegate void IKChordPoolEvents_MultiFileSentEventHandler(string a, string b, string c, string d, int e, string f, long g);
    public delegate void IKChordPoolEvents_ServiceErrorEventHandler(int a);
    public delegate void IKChordPoolEvents_JoinedEventHandler(string a);

    /// <summary>
    /// Event interface the native pool calls back on through its vtable, in this order.
    /// </summary>
    [ComImport]
    [Guid("D0E43A4F-4E51-410D-9203-CFC41CE953CB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface IKChordPoolEvents
    {
        /// <summary>
        /// This interface is called through its vtable, so the order of the methods is the
        /// contract: moving, inserting or removing one makes the native side call the wrong method
        /// with the wrong arguments. No DispIds are needed. Strings pass as BSTR by default, and
        /// the array passes by reference.
        /// </summary>
        void DataReceived(string a, string b, string c, ref System.Array d);
        /// <summary>
        /// Each long is a 64-bit integer. Vtable calls read arguments by position and size, so a
        /// mismatch with the native declaration shifts every argument after it.
        /// </summary>
        void ChunkReceived(string a, string b, string c, string d, string e, string f, long g, long h);
        void ChunkSent(string a, string b, string c, string d, string e, string f, long g, long h, int i);
        /// <summary>
        /// Without PreserveSig, each method maps to a native method that returns an HRESULT. A void
        /// here is an HRESULT there, and an exception thrown in a managed handler reaches the
        /// caller as a failure code.
        /// </summary>
        void CoreStopped();
        void FileFailed(string a, string b, string c, string d, string e, int f);
        void FileNotified(string a, string b, string c, string d, string e, string f, long g, string h);
        void FileReceived(string a, string b, string c, string d, string e, string f, long g, string h);
        void FileSent(string a, string b, string c, string d, string e, string f, long g);
        void NodeJoined(string a, string b);
        void NodeLeft(string a, string b, int c);
        void MultiChunkReceived(string a, string b, string c, string d, int e, string f, long g, long h);
        void MultiChunkSent(string a, string b, string c, string d, int e, string f, long g, long h, int i);
        void MultiFileFailed(string a, string b, string c, string d, int e, int f);
        void MultiFileFinished(string a, string b, string c, int d);
        void MultiFileNotified(string a, string b, string c, string d, int e, string f, long g, string h);
        void MultiFileReceived(string a, string b, string c, string d, int e, string f, long g, string h);
        void MultiFileSent(string a, string b, string c, string d, int e, string f, long g);
        /// <summary>
        /// ServiceError and Joined are the last two slots; a method added later belongs after
        /// Joined, so the existing slots keep their places.
        /// </summary>
        void ServiceError(int a);
        void Joined(string a);
    }

    /// <summary>
    /// Pairs IKChordPoolEvents with its own provider, IKChordPoolEvents_EventProvider, so
    /// subscriptions through this interface are handled apart from those through
    /// _IKChordPoolEvents_Event.
    /// </summary>
    [ComEventInterface(typeof(IKChordPoolEvents), typeof(IKChordPoolEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface IKChordPoolEvents_Event
    {
        /// <summary>
        /// The same nineteen events, typed with the IKChordPoolEvents_ delegates; a handler for an
        /// event here has the signature of the IKChordPoolEvents method of the same name.
        /// </summary>
        event IKChordPoolEvents_DataReceivedEventHandler DataReceived;
        event IKChordPoolEvents_ChunkReceivedEventHandler ChunkReceived;
        event IKChordPoolEvents_ChunkSentEventHandler ChunkSent;
        event IKChordPoolEvents_CoreStoppedEventHandler CoreStopped;
        event IKChordPoolEvents_FileFailedEventHandler FileFailed;
        event IKChordPoolEvents_FileNotifiedEventHandler FileNotified;
        event IKChordPoolEvents_FileReceivedEventHandler FileReceived;
        event IKChordPoolEvents_FileSentEventHandler FileSent;
        event IKChordPoolEvents_NodeJoinedEventHandler NodeJoined;
        event IKChordPoolEvents_NodeLeftEventHandler NodeLeft;
        event IKChordPoolEvents_MultiChunkReceivedEventHandler MultiChunkReceived;
        event IKChordPoolEvents_MultiChunkSentEventHandler MultiChunkSent;
        event IKChordPoolEvents_MultiFileFailedEventHandler MultiFileFailed;
        event IKChordPoolEvents_MultiFileFinishedEventHandler MultiFileFinished;
        event IKChordPoolEvents_MultiFileNotifiedEventHandler MultiFileNotified;
        event IKChordPoolEvents_MultiFileReceivedEventHandler MultiFileReceived;
        event IKChordPoolEvents_MultiFileSentEventHandler MultiFileSent;
        event IKChordPoolEvents_ServiceErrorEventHandler ServiceError;
        event IKChordPoolEvents_JoinedEventHandler Joined;
    }

    internal sealed partial class IKChordPoolEvents_EventProvider
    {
        /// <summary>
        /// Each explicit event forwards add and remove to this provider's add_ and remove_ methods
        /// for that event, as the _IKChordPoolEvents provider does for its own.
        /// </summary>
        event IKChordPoolEvents_DataReceivedEventHandler IKChordPoolEvents_Event.DataReceived { add { add_DataReceived(value); } remove { remove_DataReceived(value); } }
        event IKChordPoolEvents_ChunkReceivedEventHandler IKChordPoolEvents_Event.ChunkReceived { add { add_ChunkReceived(value); } remove { remove_ChunkReceived(value); } }
        event IKChordPoolEvents_ChunkSentEventHandler IKChordPoolEvents_Event.ChunkSent { add { add_ChunkSent(value); } remove { remove_ChunkSent(value); } }
        event IKChordPoolEvents_CoreStoppedEventHandler IKChordPoolEvents_Event.CoreStopped { add { add_CoreStopped(value); } remove { remove_CoreStopped(value); } }
        event IKChordPoolEvents_FileFailedEventHandler IKChordPoolEvents_Event.FileFailed { add { add_FileFailed(value); } remove { remove_FileFailed(value); } }
        event IKChordPoolEvents_FileNotifiedEventHandler IKChordPoolEvents_Event.FileNotified { add { add_FileNotified(value); } remove { remove_FileNotified(value); } }
        event IKChordPoolEvents_FileReceivedEventHandler IKChordPoolEvents_Event.FileReceived { add { add_FileReceived(value); } remove { remove_FileReceived(value); } }
        event IKChordPoolEvents_FileSentEventHandler IKChordPoolEvents_Event.FileSent { add { add_FileSent(value); } remove { remove_FileSent(value); } }
        event IKChordPoolEvents_NodeJoinedEventHandler IKChordPoolEvents_Event.NodeJoined { add { add_NodeJoined(value); } remove { remove_NodeJoined(value); } }
        event IKChordPoolEvents_NodeLeftEventHandler IKChordPoolEvents_Event.NodeLeft { add { add_NodeLeft(value); } remove { remove_NodeLeft(value); } }
        event IKChordPoolEvents_MultiChunkReceivedEventHandler IKChordPoolEvents_Event.MultiChunkReceived { add { add_MultiChunkReceived(value); } remove { remove_MultiChunkReceived(value); } }
        event IKChordPoolEvents_MultiChunkSentEventHandler IKChordPoolEvents_Event.MultiChunkSent { add { add_MultiChunkSent(value); } remove { remove_MultiChunkSent(value); } }
        event IKChordPoolEvents_MultiFileFailedEventHandler IKChordPoolEvents_Event.MultiFileFailed { add { add_MultiFileFailed(value); } remove { remove_MultiFileFailed(value); } }
        event IKChordPoolEvents_MultiFileFinishedEventHandler IKChordPoolEvents_Event.MultiFileFinished { add { add_MultiFileFinished(value); } remove { remove_MultiFileFinished(value); } }
        event IKChordPoolEvents_MultiFileNotifiedEventHandler IKChordPoolEvents_Event.MultiFileNotified { add { add_MultiFileNotified(value); } remove { remove_MultiFileNotified(value); } }
        event IKChordPoolEvents_MultiFileReceivedEventHandler IKChordPoolEvents_Event.MultiFileReceived { add { add_MultiFileReceived(value); } remove { remove_MultiFileReceived(value); } }
        event IKChordPoolEvents_MultiFileSentEventHandler IKChordPoolEvents_Event.MultiFileSent { add { add_MultiFileSent(value); } remove { remove_MultiFileSent(value); } }
        event IKChordPoolEvents_ServiceErrorEventHandler IKChordPoolEvents_Event.ServiceError { add { add_ServiceError(value); } remove { remove_ServiceError(value); } }
        /// <summary>
        /// As above, every event of IKChordPoolEvents_Event needs a pair here, or the class no
        /// longer implements the interface.
        /// </summary>
        event IKChordPoolEvents_JoinedEventHandler IKChordPoolEvents_Event.Joined { add { add_Joined(value); } remove { remove_Joined(value); } }

        /// <summary>
        /// Unadvises every sink helper still connected and releases the connection point, so
        /// that the next add starts afresh.
        /// </summary>
        public void Finalize()
        {
            // Takes the same steps as the other provider's Finalize, on this provider's own lock,
            // connection point and helper list. Finalizing one provider leaves the other's sinks
            // connected.
            lock (this)
            {
                // The field is null after a first call, so a second call returns without
                // unadvising twice.
                if (m_ConnectionPoint == null)
                    return;

                // Each IKChordPoolEvents sink is unadvised by the cookie it holds, before the
                // connection point is released.
                foreach (IKChordPoolEvents_SinkHelper helper in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                // The connection point is released, then the field and the helper list are cleared
                // together, so the provider keeps no reference to the released connection point.
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}

#pragma warning restore 1591, 0465
