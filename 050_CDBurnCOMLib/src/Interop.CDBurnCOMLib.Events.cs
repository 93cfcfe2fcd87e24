// The rest of the CDBurnCOMLib interop definitions that the other files use: the BurningWraper
// coclass interface, the _IBurningWraperEvents_Event interface with the VerifyFileEvent delegate,
// and the event provider's interface events and finalizer.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace CDBurnCOMLib
{
	/// <summary>
	/// The interface callers create with new BurningWraper(); CoClass makes that create a
	/// BurningWraperClass.
	/// </summary>
	[ComImport]
	[Guid("CA5BC1F1-2FB5-462A-A4AC-444DAF78E8F9")]
	[CoClass(typeof(BurningWraperClass))]
	public interface BurningWraper : IBurningWraper, _IBurningWraperEvents_Event
	{
	}

	/// <summary>
	/// The .NET events of _IBurningWraperEvents; ComEventInterface hands each add and remove to
	/// _IBurningWraperEvents_EventProvider.
	/// </summary>
	[ComVisible(false)]
	[ComEventInterface(typeof(_IBurningWraperEvents), typeof(_IBurningWraperEvents_EventProvider))]
	public interface _IBurningWraperEvents_Event
	{
		/// <summary>
		/// Adding or removing a handler on any of these, through a BurningWraper or a
		/// BurningWraperClass, goes by the ComEventInterface attribute to the matching explicit
		/// event of _IBurningWraperEvents_EventProvider. The runtime creates that provider for the
		/// native object.
		/// </summary>
		event _IBurningWraperEvents_FinalizeEventEventHandler FinalizeEvent;
		event _IBurningWraperEvents_BurnDoneEventEventHandler BurnDoneEvent;
		event _IBurningWraperEvents_ProcessEventEventHandler ProcessEvent;
		event _IBurningWraperEvents_StartVerifyEventEventHandler StartVerifyEvent;
		event _IBurningWraperEvents_VerifyFileEventEventHandler VerifyFileEvent;
		event _IBurningWraperEvents_VerifyErrorEventEventHandler VerifyErrorEvent;
		event _IBurningWraperEvents_VerifyDoneEventEventHandler VerifyDoneEvent;
		event _IBurningWraperEvents_CDDetectedEventEventHandler CDDetectedEvent;
		event _IBurningWraperEvents_CDRemovedEventEventHandler CDRemovedEvent;
		event _IBurningWraperEvents_EraseDoneEventEventHandler EraseDoneEvent;
		event _IBurningWraperEvents_CDDeviceDisconnectedEventHandler CDDeviceDisconnected;
		event _IBurningWraperEvents_CDDeviceConnectedEventHandler CDDeviceConnected;
	}

	/// <summary>
	/// Handlers receive the file name, which arrives as a BSTR and is marshalled into a managed
	/// string. ComVisible(false) keeps the delegate out of what COM sees of this assembly.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_VerifyFileEventEventHandler([In][MarshalAs(UnmanagedType.BStr)] string fileName);

	internal sealed partial class _IBurningWraperEvents_EventProvider
	{
		/// <summary>
		/// Each explicit event only forwards: add calls the add_ method of the same name and remove
		/// calls the remove_ one. A new event therefore needs an interface event, its pair of
		/// methods and its line here.
		/// </summary>
		event _IBurningWraperEvents_FinalizeEventEventHandler _IBurningWraperEvents_Event.FinalizeEvent { add { add_FinalizeEvent(value); } remove { remove_FinalizeEvent(value); } }
		event _IBurningWraperEvents_BurnDoneEventEventHandler _IBurningWraperEvents_Event.BurnDoneEvent { add { add_BurnDoneEvent(value); } remove { remove_BurnDoneEvent(value); } }
		event _IBurningWraperEvents_ProcessEventEventHandler _IBurningWraperEvents_Event.ProcessEvent { add { add_ProcessEvent(value); } remove { remove_ProcessEvent(value); } }
		event _IBurningWraperEvents_StartVerifyEventEventHandler _IBurningWraperEvents_Event.StartVerifyEvent { add { add_StartVerifyEvent(value); } remove { remove_StartVerifyEvent(value); } }
		event _IBurningWraperEvents_VerifyFileEventEventHandler _IBurningWraperEvents_Event.VerifyFileEvent { add { add_VerifyFileEvent(value); } remove { remove_VerifyFileEvent(value); } }
		event _IBurningWraperEvents_VerifyErrorEventEventHandler _IBurningWraperEvents_Event.VerifyErrorEvent { add { add_VerifyErrorEvent(value); } remove { remove_VerifyErrorEvent(value); } }
		event _IBurningWraperEvents_VerifyDoneEventEventHandler _IBurningWraperEvents_Event.VerifyDoneEvent { add { add_VerifyDoneEvent(value); } remove { remove_VerifyDoneEvent(value); } }
		event _IBurningWraperEvents_CDDetectedEventEventHandler _IBurningWraperEvents_Event.CDDetectedEvent { add { add_CDDetectedEvent(value); } remove { remove_CDDetectedEvent(value); } }
		event _IBurningWraperEvents_CDRemovedEventEventHandler _IBurningWraperEvents_Event.CDRemovedEvent { add { add_CDRemovedEvent(value); } remove { remove_CDRemovedEvent(value); } }
		event _IBurningWraperEvents_EraseDoneEventEventHandler _IBurningWraperEvents_Event.EraseDoneEvent { add { add_EraseDoneEvent(value); } remove { remove_EraseDoneEvent(value); } }
		event _IBurningWraperEvents_CDDeviceDisconnectedEventHandler _IBurningWraperEvents_Event.CDDeviceDisconnected { add { add_CDDeviceDisconnected(value); } remove { remove_CDDeviceDisconnected(value); } }
		event _IBurningWraperEvents_CDDeviceConnectedEventHandler _IBurningWraperEvents_Event.CDDeviceConnected { add { add_CDDeviceConnected(value); } remove { remove_CDDeviceConnected(value); } }

		/// <summary>
		/// Unadvises every sink still in the list and releases the connection point.
		/// </summary>
		~_IBurningWraperEvents_EventProvider()
		{
			// Locks on the provider itself, so this loop does not run while other code holding the
			// same lock changes m_aEventSinkHelpers or m_ConnectionPoint.
			lock (this)
			{
				// Any exception is swallowed, because one escaping a finalizer would end the
				// process. A throw from one Unadvise skips the remaining sinks, the Clear and the
				// release.
				try
				{
					// With no connection point held there is nothing to unadvise or release, and
					// the return still leaves the lock.
					if (m_ConnectionPoint == null)
						return;
					// Each helper keeps in m_dwCookie the cookie its Advise returned, which
					// Unadvise needs to detach exactly that sink.
					foreach (_IBurningWraperEvents_SinkHelper helper in m_aEventSinkHelpers)
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);
					// The list is cleared only after the loop, since removing entries while
					// enumerating it would throw.
					m_aEventSinkHelpers.Clear();
					// Drops this wrapper's reference to the native connection point rather than
					// waiting for the wrapper to be collected.
					Marshal.ReleaseComObject(m_ConnectionPoint);
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
