/*
 * Bridges COM connection-point events to .NET delegates. Each handler passed to an add method is
 * wrapped in its own _IRasEvents_SinkHelper, advised on the source's connection point, and kept in
 * a list. The connection point is looked up on the first add and released when the last helper is
 * removed, after which the next add looks it up again. Every add and remove locks on the instance,
 * so the list and connection point change under one lock.
 */
namespace RASWraperLib;

using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

/// <summary>
/// Class _IRasEvents_EventProvider.
/// </summary>
internal sealed partial class _IRasEvents_EventProvider : _IRasEvents_Event, IDisposable
{
	/// <summary>
	/// The m_connection point container
	/// </summary>
	private readonly IConnectionPointContainer m_ConnectionPointContainer;

	/// <summary>
	/// The m_a event sink helpers
	/// </summary>
	private ArrayList? m_aEventSinkHelpers;

	/// <summary>
	/// The m_connection point
	/// </summary>
	private IConnectionPoint? m_ConnectionPoint;

	/// <summary>
	/// Inits this instance.
	/// </summary>
	private void Init()
	{
		IConnectionPoint tempConnectionPoint = null!;
		var tempUUID = new Guid(new byte[]
		{
			0x74,
			0x86,
			0xFC,
			0xDE,
			0xEA,
			0x29,
			0xAF,
			0x4B,
			0x91,
			0x83,
			0x5B,
			0x25,
			0x98,
			0x7C,
			0x85,
			0x34
		});
		// Finds the connection point for the interface ID built from the byte table above; the
		// list is created with it, so both are non-null from here on.
		m_ConnectionPointContainer.FindConnectionPoint(ref tempUUID, out tempConnectionPoint);
		m_ConnectionPoint = tempConnectionPoint;
		m_aEventSinkHelpers = new ArrayList();
	}

	/// <summary>
	/// Adds the ras error.
	/// </summary>
	/// <param name="handler">The handler.</param>
	public void add_RasError(_IRasEvents_RasErrorEventHandler handler)
	{
		Monitor.Enter(this);
		try
		{
			// Runs on the first add, or on the first add after the last remove, to set up the
			// connection point and an empty list.
			if (m_ConnectionPoint == null)
			{
				this.Init();
			}
			var tempSinkHelper = new _IRasEvents_SinkHelper();
			int tempCookie = 0;
			// Each handler gets its own sink and cookie, so adding the same handler twice advises
			// twice and it runs twice per event. If Advise throws, the helper is never listed.
			m_ConnectionPoint!.Advise(tempSinkHelper, out tempCookie);
			tempSinkHelper.m_dwCookie = tempCookie;
			tempSinkHelper.m_RasErrorDelegate = handler;
			m_aEventSinkHelpers!.Add(tempSinkHelper);
		}
		finally
		{
			Monitor.Exit(this);
		}
	}

	/// <summary>
	/// Removes the ras error.
	/// </summary>
	/// <param name="handler">The handler.</param>
	public void remove_RasError(_IRasEvents_RasErrorEventHandler handler)
	{
		Monitor.Enter(this);
		try
		{
			if (m_aEventSinkHelpers != null)
			{
				int tempCount = m_aEventSinkHelpers.Count;
				// Only the first helper whose delegate equals the handler is removed, and the loop
				// breaks right after RemoveAt, so the shifted indexes never matter. An unknown
				// handler changes nothing.
				for (int i = 0; i < tempCount; i = i + 1)
				{
					var tempSinkHelper = (_IRasEvents_SinkHelper)m_aEventSinkHelpers[i]!;
					if (tempSinkHelper.m_RasErrorDelegate != null &&
						 tempSinkHelper.m_RasErrorDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint!.Unadvise(tempSinkHelper.m_dwCookie);
						// tempCount is the count before removal: with 3 helpers, 2 remain and the
						// connection stays. With 1, the list is now empty, so the connection point
						// is released and both fields are cleared.
						if (tempCount > 1)
						{
							break;
						}
						Marshal.ReleaseComObject(m_ConnectionPoint!);
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		finally
		{
			Monitor.Exit(this);
		}
	}

	/// <summary>
	/// Adds the ras state.
	/// </summary>
	/// <param name="handler">The handler.</param>
	public void add_RasState(_IRasEvents_RasStateEventHandler handler)
	{
		Monitor.Enter(this);
		try
		{
			if (m_ConnectionPoint == null)
			{
				this.Init();
			}
			var tempSinkHelper = new _IRasEvents_SinkHelper();
			int tempCookie = 0;
			m_ConnectionPoint!.Advise(tempSinkHelper, out tempCookie);
			tempSinkHelper.m_dwCookie = tempCookie;
			tempSinkHelper.m_RasStateDelegate = handler;
			m_aEventSinkHelpers!.Add(tempSinkHelper);
		}
		finally
		{
			Monitor.Exit(this);
		}
	}

	/// <summary>
	/// Removes the ras state.
	/// </summary>
	/// <param name="handler">The handler.</param>
	public void remove_RasState(_IRasEvents_RasStateEventHandler handler)
	{
		Monitor.Enter(this);
		try
		{
			if (m_aEventSinkHelpers != null)
			{
				int tempCount = m_aEventSinkHelpers.Count;
				// Error and state helpers share one list, so removing the last state handler keeps
				// the connection while error handlers remain.
				for (int i = 0; i < tempCount; i = i + 1)
				{
					var tempSinkHelper = (_IRasEvents_SinkHelper)m_aEventSinkHelpers[i]!;
					if (tempSinkHelper.m_RasStateDelegate != null &&
						 tempSinkHelper.m_RasStateDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint!.Unadvise(tempSinkHelper.m_dwCookie);
						if (tempCount > 1)
						{
							break;
						}
						Marshal.ReleaseComObject(m_ConnectionPoint!);
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
						break;
					}
				}
			}
		}
		finally
		{
			Monitor.Exit(this);
		}
	}
    /// <summary>
    /// Initializes a new instance of the <see cref="_IRasEvents_EventProvider" /> class.
    /// </summary>
    /// <param name="RCWIUnknown">The RCWIUnknown.</param>
    public _IRasEvents_EventProvider(object RCWIUnknown)
    {
        m_ConnectionPointContainer = (IConnectionPointContainer)RCWIUnknown;
    }

    /// <summary>
    /// Finalises this instance.
    /// </summary>
    public void Dispose()
	{
		// Invoke dispatches virtually, so any finalizer this class declares runs here, and
		// SuppressFinalize keeps the collector from running it again.
		typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(this, null);
		System.GC.SuppressFinalize(this);
	}
}
