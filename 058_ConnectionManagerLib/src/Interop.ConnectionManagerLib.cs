/*
 * Bridges COM connection-point events for device disconnects to .NET delegates, and declares
 * connection state and type enums and a COM-created class. Adding a handler to an event provider
 * finds the connection point through the container if none is held, wraps the handler in a new
 * sink helper, registers that sink with Advise and keeps its cookie. The COM source then calls
 * OnDeviceDisconnect on the sink, which forwards the string to the handler. Removing a handler
 * finds its sink, unregisters it by cookie and, once the last sink is gone, releases the
 * connection point so the next add looks it up again. Each provider's add and remove lock on the
 * provider instance.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace ConnectionManagerLib
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class IConnectionEvent_SinkHelper : IConnectionEvent
	{
		/// <summary>
		/// The handler this sink forwards to; the provider's add sets it to one delegate, and
		/// remove compares against it to find this sink.
		/// </summary>
		public IConnectionEvent_OnDeviceDisconnectEventHandler m_OnDeviceDisconnectDelegate;

		/// <summary>
		/// Cookie returned by Advise for this sink; remove passes it to Unadvise to detach this
		/// sink alone.
		/// </summary>
		public int m_dwCookie;

		public void OnDeviceDisconnect(string a)
		{
			// Reading the field once into a local means a change to the field between the null
			// test and the call cannot make the call use null.
			IConnectionEvent_OnDeviceDisconnectEventHandler onDeviceDisconnectDelegate = m_OnDeviceDisconnectDelegate;
			if (onDeviceDisconnectDelegate != null)
			{
				onDeviceDisconnectDelegate(a);
			}
		}

		/// <summary>
		/// Cookie and delegate stay at 0 and null until the provider's add fills both in after
		/// Advise.
		/// </summary>
		internal IConnectionEvent_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnDeviceDisconnectDelegate = null;
		}
	}

	internal sealed partial class IConnectionEvent_EventProvider : IConnectionEvent_Event, IDisposable
	{
		/// <summary>
		/// Set by the constructor; Init asks it for the connection point each time one is needed.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// One sink per added handler, in add order; null before the first add and again after the
		/// last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Null until Init runs and again after the last remove; add tests it to decide whether
		/// Init must run.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Finds the connection point for the event interface with the fixed GUID and starts an
		/// empty sink list.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			Guid riid = new Guid(new byte[] { 181, 254, 50, 116, 159, 213, 71, 68, 174, 184, 108, 127, 169, 56, 4, 71 });
			m_ConnectionPointContainer.FindConnectionPoint(ref riid, out connectionPoint);
			m_ConnectionPoint = (IConnectionPoint)connectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}

		public event IConnectionEvent_OnDeviceDisconnectEventHandler OnDeviceDisconnect
		{
			add
			{
				// Locking the instance serializes add and remove, so the list, the connection
				// point and the cookies change together.
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					// Each add gets its own sink and Advise call, so adding the same delegate
					// twice makes two sinks with distinct cookies and the event reaches it twice.
					IConnectionEvent_SinkHelper iConnectionEvent_SinkHelper = new IConnectionEvent_SinkHelper();
					m_ConnectionPoint.Advise(iConnectionEvent_SinkHelper, out var pdwCookie);
					iConnectionEvent_SinkHelper.m_dwCookie = pdwCookie;
					// Combining with the still-null field yields just value.
					iConnectionEvent_SinkHelper.m_OnDeviceDisconnectDelegate = (IConnectionEvent_OnDeviceDisconnectEventHandler)Delegate.Combine(iConnectionEvent_SinkHelper.m_OnDeviceDisconnectDelegate, value);
					m_aEventSinkHelpers.Add(iConnectionEvent_SinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					// Null before any add or after the last remove, so there is nothing to detach.
					if (m_aEventSinkHelpers == null)
					{
						return;
					}
					// count is read before RemoveAt, so count <= 1 below means the list just
					// became empty. With one handler, count is 1: after its removal the connection
					// point is released and both fields become null, so the next add runs Init
					// again.
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						IConnectionEvent_SinkHelper sinkHelper = (IConnectionEvent_SinkHelper)m_aEventSinkHelpers[i];
						// Only the first sink whose delegate equals value is removed; a delegate
						// that was never added matches none and the call changes nothing.
						if (sinkHelper.m_OnDeviceDisconnectDelegate != null && ((object)sinkHelper.m_OnDeviceDisconnectDelegate).Equals((object)value))
						{
							// Removing inside the loop leaves the indexes unaffected because break
							// follows at once.
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// The cast happens here, so an object without IConnectionPointContainer fails at
		/// construction rather than at the first add.
		/// </summary>
		public IConnectionEvent_EventProvider(object pContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
		}

		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}

	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IConnectionEvent_SinkHelper : _IConnectionEvent
	{
		public _IConnectionEvent_OnDeviceDisconnectEventHandler m_OnDeviceDisconnectDelegate;

		public int m_dwCookie;

		public void OnDeviceDisconnect(string a)
		{
			_IConnectionEvent_OnDeviceDisconnectEventHandler onDeviceDisconnectDelegate = m_OnDeviceDisconnectDelegate;
			if (onDeviceDisconnectDelegate != null)
			{
				onDeviceDisconnectDelegate(a);
			}
		}

		internal _IConnectionEvent_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnDeviceDisconnectDelegate = null;
		}
	}

	internal sealed partial class _IConnectionEvent_EventProvider : _IConnectionEvent_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer;

		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			// Looks up the connection point for the _IConnectionEvent interface; apart from this
			// GUID the provider works like IConnectionEvent_EventProvider.
			Guid riid = new Guid(new byte[] { 210, 67, 75, 34, 67, 2, 26, 71, 145, 89, 30, 53, 155, 251, 227, 131 });
			m_ConnectionPointContainer.FindConnectionPoint(ref riid, out connectionPoint);
			m_ConnectionPoint = (IConnectionPoint)connectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}

		public event _IConnectionEvent_OnDeviceDisconnectEventHandler OnDeviceDisconnect
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					_IConnectionEvent_SinkHelper _IConnectionEvent_SinkHelper = new _IConnectionEvent_SinkHelper();
					m_ConnectionPoint.Advise(_IConnectionEvent_SinkHelper, out var pdwCookie);
					_IConnectionEvent_SinkHelper.m_dwCookie = pdwCookie;
					_IConnectionEvent_SinkHelper.m_OnDeviceDisconnectDelegate = (_IConnectionEvent_OnDeviceDisconnectEventHandler)Delegate.Combine(_IConnectionEvent_SinkHelper.m_OnDeviceDisconnectDelegate, value);
					m_aEventSinkHelpers.Add(_IConnectionEvent_SinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					if (m_aEventSinkHelpers == null)
					{
						return;
					}
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IConnectionEvent_SinkHelper sinkHelper = (_IConnectionEvent_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_OnDeviceDisconnectDelegate != null && ((object)sinkHelper.m_OnDeviceDisconnectDelegate).Equals((object)value))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// As in the other provider, count is the size before removal, so this
							// branch runs when the removed sink was the only one.
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		public _IConnectionEvent_EventProvider(object pContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
		}

		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}

	[Guid("A920F9F0-D191-4476-A48C-0458D75EF7C6")]
	public enum CONNECTIONSTATE
	{
		/// <summary>
		/// Every value from 1 to 0x200 is a separate power of two, while INIT is 0 and NOTRUNNING
		/// is -1.
		/// </summary>
		CONNECTION_STATE_DISCONNECTED = 1,
		CONNECTION_STATE_CONNECTED = 2,
		CONNECTION_STATE_OPENING = 4,
		CONNECTION_STATE_OPENED = 8,
		CONNECTION_STATE_SENDING = 0x10,
		CONNECTION_STATE_RECEVING = 0x20,
		CONNECTION_STATE_CLOSEING = 0x40,
		CONNECTION_STATE_ERROR = 0x80,
		CONNECTION_STATE_CORRUPTED = 0x100,
		CONNECTION_EVENT_CALL = 0x200,
		CONNECTION_STATE_INIT = 0,
		// Names that the device management part (033) uses: its own kinds first, then its names for the members above.
		NOTRUNNING = -1,
		/// <summary>
		/// Equal to CONNECTION_STATE_DISCONNECTED, so a switch cannot list both as cases.
		/// </summary>
		DISCONNECTED = CONNECTION_STATE_DISCONNECTED,
	}

	[Guid("9BC3A377-3C8D-46BA-B56E-7B1803D5ADF5")]
	public enum CONNECTIONTYPE
	{
		/// <summary>
		/// Members without explicit values number from 0 in declaration order, so inserting one
		/// shifts every later value; for example CONNECTION_TYPE_USB is 17.
		/// </summary>
		CONNECTION_TYPE_MODEM,
		CONNECTION_TYPE_BLUETOOTH,
		CONNECTION_TYPE_IRDA,
		CONNECTION_TYPE_UMS,
		CONNECTION_TYPE_MTP,
		CONNECTION_TYPE_MANUAL_USB,
		CONNECTION_TYPE_MANUAL_BT,
		CONNECTION_TYPE_UMS_MMDA,
		CONNECTION_TYPE_NETWORK,
		CONNECTION_TYPE_SERIAL,
		CONNECTION_TYPE_MANUAL_SERIAL,
		CONNECTION_TYPE_VIRTUAL_UMS_MMDA,
		CONNECTION_TYPE_VIRTUAL_UMS,
		CONNECTION_TYPE_NET,
		CONNECTION_TYPE_WIFI,
		CONNECTION_TYPE_WPD,
		CONNECTION_TYPE_OBEX,
		/// <summary>
		/// Connection types that the device manager reports and the callers test for.
		/// </summary>
		CONNECTION_TYPE_USB,
		CONNECTION_TYPE_FOMA,
		CONNECTION_TYPE_FENLEVEL,
		CONNECTION_TYPE_NSHELPER,
		CONNECTION_TYPE_PICTBRIDGE,
		CONNECTION_TYPE_DMS,
		CONNECTION_TYPE_DSPMP,
		CONNECTION_TYPE_WMDC,
		CONNECTION_TYPE_SYMBIAN,
		CONNECTION_TYPE_PCSUITE,
		CONNECTION_TYPE_AP,
		CONNECTION_TYPE_ETC,
		// Names that the device management part (033) uses: its own kinds first, then its names for the members above.
		CONNECTION_TYPE_USB_DUN,
		CONNECTION_TYPE_VSP,
		CONNECTION_TYPE_HSP,
		CONNECTION_TYPE_ATOBEX,
		CONNECTION_TYPE_MITSUBISHI,
		CONNECTION_TYPE_ACM,
		COMPOSITE,
		/// <summary>
		/// Aliases with the values 0 and 4, equal to the members they name.
		/// </summary>
		MODEM = CONNECTION_TYPE_MODEM,
		MTP = CONNECTION_TYPE_MTP,
	}

	/// <summary>
	/// ComImport class whose instances come from COM through the Guid attribute; its methods run in
	/// the COM object.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("279FC349-BE61-4B45-A78A-A31662912AED")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public class FsUsbDeviceClass : IFsUsbDevice, FsUsbDevice
	{
		/// <summary>
		/// Passed to the COM object as an unsigned 32-bit process id through dispatch id 1.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void SetAgentPid([In] uint dwProcessId);
	}
}
