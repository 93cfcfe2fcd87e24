// The source interfaces of the connection manager's COM server and the event interfaces that tie
// them to IConnectionEvent_EventProvider and _IConnectionEvent_EventProvider. Their interface IDs
// are the ones those providers pass to FindConnectionPoint.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace ConnectionManagerLib
{
	[ComImport]
	[Guid("7432FEB5-D59F-4447-AEB8-6C7FA9380447")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IConnectionEvent
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnDeviceDisconnect([In] [MarshalAs(UnmanagedType.BStr)] string a);
	}

	[ComImport]
	[Guid("224B43D2-0243-471A-9159-1E359BFBE383")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IConnectionEvent
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnDeviceDisconnect([In] [MarshalAs(UnmanagedType.BStr)] string a);
	}

	[ComVisible(false)]
	public delegate void IConnectionEvent_OnDeviceDisconnectEventHandler([In] [MarshalAs(UnmanagedType.BStr)] string a);

	[ComVisible(false)]
	public delegate void _IConnectionEvent_OnDeviceDisconnectEventHandler([In] [MarshalAs(UnmanagedType.BStr)] string a);

	[ComEventInterface(typeof(IConnectionEvent), typeof(IConnectionEvent_EventProvider))]
	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface IConnectionEvent_Event
	{
		event IConnectionEvent_OnDeviceDisconnectEventHandler OnDeviceDisconnect;
	}

	[ComEventInterface(typeof(_IConnectionEvent), typeof(_IConnectionEvent_EventProvider))]
	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface _IConnectionEvent_Event
	{
		event _IConnectionEvent_OnDeviceDisconnectEventHandler OnDeviceDisconnect;
	}

	internal sealed partial class IConnectionEvent_EventProvider
	{
		/// <summary>
		/// Called by Dispose: unadvises every sink still attached and releases the connection point.
		/// </summary>
		public void Finalize()
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint != null)
				{
					foreach (IConnectionEvent_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
	}

	internal sealed partial class _IConnectionEvent_EventProvider
	{
		/// <summary>
		/// Called by Dispose: unadvises every sink still attached and releases the connection point.
		/// </summary>
		public void Finalize()
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_IConnectionEvent_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
	}
}
