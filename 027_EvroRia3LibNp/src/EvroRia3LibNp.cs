/*
 * Exposes a native COM download component to .NET and turns its outgoing COM events into ordinary
 * .NET events. Calls from managed code go through FenriliaLinuxNpClass or IFenriliaLinuxNp, whose
 * extern members the runtime forwards to the registered COM object by DispId. Events flow the
 * other way: the event provider finds the connection point on the object, advises one sink helper
 * per subscribed delegate, and each helper passes the native callback on to the single delegate it
 * holds. The provider keeps the connection point and the helper list as shared state under a lock.
 * It creates them on the first subscription and releases them when the last helper is removed.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Collections;

namespace EvroRia3LibNp
{
	/// <summary>
	/// Native coclass wrapper. Each call is dispatched by the runtime to the registered COM object,
	/// so the DispIds here must stay equal to the ones on IFenriliaLinuxNp and in the type library.
	/// Reordering or renumbering them sends calls to the wrong native method.
	/// </summary>
	[ComImport, Guid("1bf3386d-9228-4021-a9fb-5bd47f84cc57")] 
	[ClassInterface(ClassInterfaceType.None)] 
	[ComSourceInterfaces("EvroRia3LibNp._IFenriliaLinuxNp3GEvents\0\0")] 
	[TypeLibType(TypeLibTypeFlags.FCanCreate)] 
	public class FenriliaLinuxNpClass : IFenriliaLinuxNp, FenriliaLinuxNp, _IFenriliaLinuxNp3GEvents_Event
	{

		/// <summary>
		/// InternalCall with MethodCodeType.Runtime leaves the body to the runtime, which forwards
		/// the call to the COM object; the key string crosses as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] 
		public virtual extern void Init([In, MarshalAs(UnmanagedType.BStr)] string bstrKey);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] 
		public virtual extern void UnInit();

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)] 
		public virtual extern void SetDownloadType([In] int iType);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)] 
		public virtual extern void SetProfile([In, MarshalAs(UnmanagedType.BStr)] string bstrPlat, [MarshalAs(UnmanagedType.BStr)] string bstrRev);

		
		/// <summary>
		/// The method returns void, so any outcome has to come back through the events below or
		/// through IsWorking; a handler added after this call receives only callbacks delivered
		/// after its own Advise.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)] 
		public virtual extern void StartDownload([In] int iPort);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)] 
		public virtual extern void Cancel();

		
		/// <summary>
		/// The result comes back through an out parameter rather than a return value, so callers
		/// declare a bool and read it after the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)] 
		public virtual extern void IsWorking(out bool bWorking);

		
		/// <summary>
		/// The option is a uint, unlike the int parameters elsewhere, so passing a negative int
		/// needs an explicit cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)] 
		public virtual extern void SetOption([In] uint iOption);

		
		/// <summary>
		/// The version comes back as a BSTR through out; the marshaller converts it into a managed
		/// string and frees the native copy.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(9)] 
		public virtual extern void GetVersion([Out, MarshalAs(UnmanagedType.BStr)] out string bstrVersion);

		
		/// <summary>
		/// The five name setters (DispIds 10 to 14) each take a name plus a uint size; the path
		/// setters (15 to 20) take only a path and include an SMD slot that has no name setter.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)] 
		public virtual extern void SetPDABinaryName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] uint ulSize);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)] 
		public virtual extern void SetPhoneBinaryName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] uint ulSize);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)]
		public virtual extern void SetBootBinaryName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] uint ulSize);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(13)] 
		public virtual extern void SetCscBinaryName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] uint ulSize);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(14)] 
		public virtual extern void SetContentsBinaryName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] uint ulSize);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)] 
		public virtual extern void SetPDABinaryPath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(16)] 
		public virtual extern void SetPhoneBinaryPath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(17)] 
		public virtual extern void SetBootBinaryPath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(18)] 
		public virtual extern void SetCscBinaryPath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(19)] 
		public virtual extern void SetContentsBinaryPath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(20)] 
		public virtual extern void SetSMDBinaryPath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);

		/// <summary>
		/// These events are extern, so their add and remove accessors come from the runtime's COM
		/// interop. Their arguments match the sink helper methods below: InitProgress, Progress and
		/// End carry one int, Trace an int and a string, Finished two ints, Error a string.
		/// </summary>
		public virtual extern event _IFenriliaLinuxNp3GEvents_InitProgressEventHandler InitProgress;
		public virtual extern event _IFenriliaLinuxNp3GEvents_ProgressEventHandler Progress;
		public virtual extern event _IFenriliaLinuxNp3GEvents_TraceEventHandler Trace;
		public virtual extern event _IFenriliaLinuxNp3GEvents_FinishedEventHandler Finished;
		public virtual extern event _IFenriliaLinuxNp3GEvents_ErrorEventHandler Error;
		public virtual extern event _IFenriliaLinuxNp3GEvents_EndEventHandler End;
	}

	/// <summary>
	/// Interface view of the same object. Its DispIds must match FenriliaLinuxNpClass one for one.
	/// </summary>
	[ComImport, TypeLibType(4288), Guid("77c79b80-eba8-437e-8aa4-d096ff9ec978")] 
	public interface IFenriliaLinuxNp
	{
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] 
		void Init([In, MarshalAs(UnmanagedType.BStr)] string bstrKey);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] 
		void UnInit();

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)] 
		void SetDownloadType([In] int iType);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)] 
		void SetProfile([In, MarshalAs(UnmanagedType.BStr)] string bstrPlat, [MarshalAs(UnmanagedType.BStr)] string bstrRev);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)] 
		void StartDownload([In] int iPort);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)] 
		void Cancel();

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)] 
		void IsWorking(out bool bWorking);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)] 
		void SetOption([In] uint iOption);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(9)] 
		void GetVersion([Out, MarshalAs(UnmanagedType.BStr)] out string bstrVersion);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)] 
		void SetPDABinaryName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] uint ulSize);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)] 
		void SetPhoneBinaryName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] uint ulSize);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)] 
		void SetBootBinaryName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] uint ulSize);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(13)] 
		void SetCscBinaryName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] uint ulSize);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(14)] 
		void SetContentsBinaryName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] uint ulSize);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)] 
		void SetPDABinaryPath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(16)] 
		void SetPhoneBinaryPath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(17)] 
		void SetBootBinaryPath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(18)] 
		void SetCscBinaryPath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(19)] 
		void SetContentsBinaryPath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);

		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(20)] 
		void SetSMDBinaryPath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);
	}

	/// <summary>
	/// Each instance is handed to the connection point as an event sink and holds at most one
	/// delegate, the one set by the add_ accessor that created it; the other five fields stay null.
	/// FHidden hides the type in type library browsers.
	/// </summary>
	[
		TypeLibType(TypeLibTypeFlags.FHidden)
	]
	[
		ClassInterface(ClassInterfaceType.None)
	]
	public  sealed class _IFenriliaLinuxNp3GEvents_SinkHelper : _IFenriliaLinuxNp3GEvents
	{
		/// <summary>
		/// A callback reaches every advised helper, so each one checks its own field and does
		/// nothing when it was created for another event. The check also covers a callback arriving
		/// between Advise and the delegate assignment.
		/// </summary>
		public void InitProgress(int a)
		{
			if (m_InitProgressDelegate != null) m_InitProgressDelegate(a);
		}
		public _IFenriliaLinuxNp3GEvents_InitProgressEventHandler m_InitProgressDelegate;
		public void Progress(int a)
		{
			if (m_ProgressDelegate != null) m_ProgressDelegate(a);
		}
		public _IFenriliaLinuxNp3GEvents_ProgressEventHandler m_ProgressDelegate;
		public void Trace(int a, string b)
		{
			if (m_TraceDelegate != null) m_TraceDelegate(a, b);
		}
		public _IFenriliaLinuxNp3GEvents_TraceEventHandler m_TraceDelegate;
		/// <summary>
		/// Both ints are passed on in the order the native call supplied them.
		/// </summary>
		public void Finished(int a, int b)
		{
			if (m_FinishedDelegate != null) m_FinishedDelegate(a, b);
		}
		public _IFenriliaLinuxNp3GEvents_FinishedEventHandler m_FinishedDelegate;
		/// <summary>
		/// The message string has already been marshalled from the native call and is forwarded
		/// unchanged, including null.
		/// </summary>
		public void Error(string a)
		{
			if (m_ErrorDelegate != null) m_ErrorDelegate(a);
		}
		public _IFenriliaLinuxNp3GEvents_ErrorEventHandler m_ErrorDelegate;
		public void End(int a)
		{
			if (m_EndDelegate != null) m_EndDelegate(a);
		}
		public _IFenriliaLinuxNp3GEvents_EndEventHandler m_EndDelegate;
		/// <summary>
		/// The token returned by Advise for this sink's connection; remove_ accessors pass it to
		/// Unadvise, so it is stored right after Advise returns.
		/// </summary>
		public int m_dwCookie; 
		/// <summary>
		/// The constructor is internal, so only this assembly creates helpers; each starts with no
		/// delegate and cookie 0 until an add_ accessor fills them in.
		/// </summary>
		internal _IFenriliaLinuxNp3GEvents_SinkHelper()
		{
			m_dwCookie = 0; 
			m_InitProgressDelegate = null;
			m_ProgressDelegate = null;
			m_TraceDelegate = null;
			m_FinishedDelegate = null;
			m_ErrorDelegate = null;
			m_EndDelegate = null;
		}
	}
	internal sealed partial class _IFenriliaLinuxNp3GEvents_EventProvider : _IFenriliaLinuxNp3GEvents_Event, IDisposable
	{
		/// <summary>
		/// The COM object passed to the constructor; Init asks it for the event connection point
		/// each time a connection is needed.
		/// </summary>
		System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer; 
		/// <summary>
		/// One helper per subscription across all six events, in subscription order; null before
		/// the first add and again after the last removal.
		/// </summary>
		ArrayList  m_aEventSinkHelpers; 
		/// <summary>
		/// Null means no connection; every add_ checks it to decide whether to call Init, and a
		/// remove_ sets it back to null when the last helper goes.
		/// </summary>
		System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint; 

		/// <summary>
		/// Runs lazily from the first add_ accessor and again after a full cleanup. It builds the
		/// IID of the outgoing interface from numeric parts, asks the container for the matching
		/// connection point, and starts a fresh empty helper list.
		/// </summary>
		void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP;
			Guid tmp = new Guid(0xd4f4718e, 0xff81, 0x4a6c, 0xba, 0xcc, 0xc0, 0x94, 0xca, 0xdf, 0xa0, 0xf1);
			// If the object does not offer that interface, this call throws before
			// m_ConnectionPoint or the list is assigned, so the provider stays unconnected and the
			// add_ fails.
			m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
			m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)pCP;
			m_aEventSinkHelpers = new ArrayList(); 
		}

		/// <summary>
		/// Connects on first use, then advises a new helper so each subscription gets its own
		/// cookie. Adding the same delegate twice creates two helpers and two connections, and the
		/// delegate then runs twice per callback.
		/// </summary>
		public void add_InitProgress(_IFenriliaLinuxNp3GEvents_InitProgressEventHandler TheDelegate)
		{
			// Locking on this serialises all twelve accessors, since they share the connection
			// point and the list; the finally releases the lock even if Init or Advise throws.
			Monitor.Enter(this); 
			try
			{
				if(m_ConnectionPoint == null)
				{
					Init(); 
				}
				_IFenriliaLinuxNp3GEvents_SinkHelper aEventSinkHelper = new _IFenriliaLinuxNp3GEvents_SinkHelper(); 
				int dwCookie = 0;
				// Advise registers the helper with the native object; if it throws, the helper
				// never reaches the list and no cookie is recorded.
				m_ConnectionPoint.Advise(aEventSinkHelper, out dwCookie);
				aEventSinkHelper.m_dwCookie = dwCookie; 
				// Only the InitProgress field is set, so this helper ignores the five other
				// events.
				aEventSinkHelper.m_InitProgressDelegate = TheDelegate;
				m_aEventSinkHelpers.Add(aEventSinkHelper); 
			}
			finally
			{
				Monitor.Exit(this); 
			} 
		}

		/// <summary>
		/// Scans the list in order and removes only the first helper whose InitProgress delegate
		/// equals the argument, so a delegate added twice needs two removals. A delegate never
		/// added, or a call before any add, changes nothing.
		/// </summary>
		public void remove_InitProgress(_IFenriliaLinuxNp3GEvents_InitProgressEventHandler TheDelegate)
		{
			Monitor.Enter(this); 
			try
			{
				if(m_aEventSinkHelpers != null)
				{
					// Count is read once; the break after RemoveAt keeps the loop from indexing
					// past the shortened list.
					int count = m_aEventSinkHelpers.Count; 
					for(int index = 0; index < count; index++)
					{
						_IFenriliaLinuxNp3GEvents_SinkHelper aEventSinkHelper = (_IFenriliaLinuxNp3GEvents_SinkHelper) m_aEventSinkHelpers[index]; 
						if(aEventSinkHelper.m_InitProgressDelegate != null && aEventSinkHelper.m_InitProgressDelegate.Equals(TheDelegate))
						{
							m_aEventSinkHelpers.RemoveAt(index); 
							// Unadvise with the stored cookie disconnects just this helper; the
							// others stay connected.
							m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie); 
							// Count is the size before removal, so this runs only when the list
							// held one helper. Example: count 1, the helper at index 0 is removed,
							// the list is empty, and the connection point is released. With count
							// 2 the remaining helper keeps the connection.
							if(count == 1)
							{
								// 最後のデリゲートが削除されたのでクリーンアップする
								Marshal.ReleaseComObject(m_ConnectionPoint); 
								m_ConnectionPoint = null;
								// Nulling both fields makes the next add_ see no connection and
								// call Init, which fetches a new connection point from the same
								// container.
								m_aEventSinkHelpers = null; 
							}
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
		/// Same steps as add_InitProgress, with the delegate stored in the helper's Progress field.
		/// </summary>
		public void add_Progress(_IFenriliaLinuxNp3GEvents_ProgressEventHandler TheDelegate)
		{
			Monitor.Enter(this); 
			try
			{
				if(m_ConnectionPoint == null)
				{
					Init(); 
				}
				_IFenriliaLinuxNp3GEvents_SinkHelper aEventSinkHelper = new _IFenriliaLinuxNp3GEvents_SinkHelper(); 
				int dwCookie = 0;
				m_ConnectionPoint.Advise(aEventSinkHelper, out dwCookie);
				aEventSinkHelper.m_dwCookie = dwCookie; 
				aEventSinkHelper.m_ProgressDelegate = TheDelegate;
				m_aEventSinkHelpers.Add(aEventSinkHelper); 
			}
			finally
			{
				Monitor.Exit(this); 
			} 
		}

		/// <summary>
		/// Matches on the Progress field only, so a helper holding the same delegate for another
		/// event is left alone.
		/// </summary>
		public void remove_Progress(_IFenriliaLinuxNp3GEvents_ProgressEventHandler TheDelegate)
		{
			Monitor.Enter(this); 
			try
			{
				if(m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count; 
					// The loop is bounded by the count read before it, which stays valid only
					// because the loop breaks right after RemoveAt.
					for(int index = 0; index < count; index++)
					{
						_IFenriliaLinuxNp3GEvents_SinkHelper aEventSinkHelper = (_IFenriliaLinuxNp3GEvents_SinkHelper) m_aEventSinkHelpers[index]; 
						if(aEventSinkHelper.m_ProgressDelegate != null && aEventSinkHelper.m_ProgressDelegate.Equals(TheDelegate))
						{
							m_aEventSinkHelpers.RemoveAt(index); 
							m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie); 
							if(count == 1)
							{
								// 最後のデリゲートが削除されたのでクリーンアップする
								Marshal.ReleaseComObject(m_ConnectionPoint); 
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null; 
							}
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
		/// Same steps as add_InitProgress; the Trace field receives the delegate.
		/// </summary>
		public void add_Trace(_IFenriliaLinuxNp3GEvents_TraceEventHandler TheDelegate)
		{
			Monitor.Enter(this); 
			try
			{
				if(m_ConnectionPoint == null)
				{
					Init(); 
				}
				_IFenriliaLinuxNp3GEvents_SinkHelper aEventSinkHelper = new _IFenriliaLinuxNp3GEvents_SinkHelper(); 
				int dwCookie = 0;
				m_ConnectionPoint.Advise(aEventSinkHelper, out dwCookie);
				aEventSinkHelper.m_dwCookie = dwCookie; 
				aEventSinkHelper.m_TraceDelegate = TheDelegate;
				m_aEventSinkHelpers.Add(aEventSinkHelper); 
			}
			finally
			{
				Monitor.Exit(this); 
			} 
		}

		/// <summary>
		/// Removes the first helper whose Trace delegate equals the argument, then unadvises its
		/// cookie.
		/// </summary>
		public void remove_Trace(_IFenriliaLinuxNp3GEvents_TraceEventHandler TheDelegate)
		{
			Monitor.Enter(this); 
			try
			{
				if(m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count; 
					for(int index = 0; index < count; index++)
					{
						_IFenriliaLinuxNp3GEvents_SinkHelper aEventSinkHelper = (_IFenriliaLinuxNp3GEvents_SinkHelper) m_aEventSinkHelpers[index]; 
						if(aEventSinkHelper.m_TraceDelegate != null && aEventSinkHelper.m_TraceDelegate.Equals(TheDelegate))
						{
							m_aEventSinkHelpers.RemoveAt(index); 
							m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie); 
							// Reached only when this was the last helper of any event kind, since
							// the list holds helpers for all six events.
							if(count == 1)
							{
								// 最後のデリゲートが削除されたのでクリーンアップする
								Marshal.ReleaseComObject(m_ConnectionPoint); 
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null; 
							}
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
		/// Same steps as add_InitProgress; the Finished field receives the delegate.
		/// </summary>
		public void add_Finished(_IFenriliaLinuxNp3GEvents_FinishedEventHandler TheDelegate)
		{
			Monitor.Enter(this); 
			try
			{
				if(m_ConnectionPoint == null)
				{
					Init(); 
				}
				_IFenriliaLinuxNp3GEvents_SinkHelper aEventSinkHelper = new _IFenriliaLinuxNp3GEvents_SinkHelper(); 
				int dwCookie = 0;
				m_ConnectionPoint.Advise(aEventSinkHelper, out dwCookie);
				aEventSinkHelper.m_dwCookie = dwCookie; 
				aEventSinkHelper.m_FinishedDelegate = TheDelegate;
				m_aEventSinkHelpers.Add(aEventSinkHelper); 
			}
			finally
			{
				Monitor.Exit(this); 
			} 
		}

		/// <summary>
		/// Removes the first helper whose Finished delegate equals the argument; with no match the
		/// list and connection are unchanged.
		/// </summary>
		public void remove_Finished(_IFenriliaLinuxNp3GEvents_FinishedEventHandler TheDelegate)
		{
			Monitor.Enter(this); 
			try
			{
				if(m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count; 
					for(int index = 0; index < count; index++)
					{
						_IFenriliaLinuxNp3GEvents_SinkHelper aEventSinkHelper = (_IFenriliaLinuxNp3GEvents_SinkHelper) m_aEventSinkHelpers[index]; 
						if(aEventSinkHelper.m_FinishedDelegate != null && aEventSinkHelper.m_FinishedDelegate.Equals(TheDelegate))
						{
							m_aEventSinkHelpers.RemoveAt(index); 
							m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie); 
							if(count == 1)
							{
								// 最後のデリゲートが削除されたのでクリーンアップする
								Marshal.ReleaseComObject(m_ConnectionPoint); 
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null; 
							}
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
		/// Same steps as add_InitProgress; the Error field receives the delegate.
		/// </summary>
		public void add_Error(_IFenriliaLinuxNp3GEvents_ErrorEventHandler TheDelegate)
		{
			Monitor.Enter(this); 
			try
			{
				if(m_ConnectionPoint == null)
				{
					Init(); 
				}
				_IFenriliaLinuxNp3GEvents_SinkHelper aEventSinkHelper = new _IFenriliaLinuxNp3GEvents_SinkHelper(); 
				int dwCookie = 0;
				m_ConnectionPoint.Advise(aEventSinkHelper, out dwCookie);
				aEventSinkHelper.m_dwCookie = dwCookie; 
				aEventSinkHelper.m_ErrorDelegate = TheDelegate;
				m_aEventSinkHelpers.Add(aEventSinkHelper); 
			}
			finally
			{
				Monitor.Exit(this); 
			} 
		}

		/// <summary>
		/// Removes the first helper whose Error delegate equals the argument, then unadvises its
		/// cookie.
		/// </summary>
		public void remove_Error(_IFenriliaLinuxNp3GEvents_ErrorEventHandler TheDelegate)
		{
			Monitor.Enter(this); 
			try
			{
				if(m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count; 
					for(int index = 0; index < count; index++)
					{
						_IFenriliaLinuxNp3GEvents_SinkHelper aEventSinkHelper = (_IFenriliaLinuxNp3GEvents_SinkHelper) m_aEventSinkHelpers[index]; 
						if(aEventSinkHelper.m_ErrorDelegate != null && aEventSinkHelper.m_ErrorDelegate.Equals(TheDelegate))
						{
							m_aEventSinkHelpers.RemoveAt(index); 
							m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie); 
							if(count == 1)
							{
								// 最後のデリゲートが削除されたのでクリーンアップする
								Marshal.ReleaseComObject(m_ConnectionPoint); 
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null; 
							}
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
		/// Same steps as add_InitProgress; the End field receives the delegate.
		/// </summary>
		public void add_End(_IFenriliaLinuxNp3GEvents_EndEventHandler TheDelegate)
		{
			Monitor.Enter(this); 
			try
			{
				if(m_ConnectionPoint == null)
				{
					Init(); 
				}
				_IFenriliaLinuxNp3GEvents_SinkHelper aEventSinkHelper = new _IFenriliaLinuxNp3GEvents_SinkHelper(); 
				int dwCookie = 0;
				m_ConnectionPoint.Advise(aEventSinkHelper, out dwCookie);
				aEventSinkHelper.m_dwCookie = dwCookie; 
				aEventSinkHelper.m_EndDelegate = TheDelegate;
				m_aEventSinkHelpers.Add(aEventSinkHelper); 
			}
			finally
			{
				Monitor.Exit(this); 
			} 
		}

		/// <summary>
		/// Removes the first helper whose End delegate equals the argument; the last such removal
		/// also releases the connection point.
		/// </summary>
		public void remove_End(_IFenriliaLinuxNp3GEvents_EndEventHandler TheDelegate)
		{
			Monitor.Enter(this); 
			try
			{
				if(m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count; 
					for(int index = 0; index < count; index++)
					{
						_IFenriliaLinuxNp3GEvents_SinkHelper aEventSinkHelper = (_IFenriliaLinuxNp3GEvents_SinkHelper) m_aEventSinkHelpers[index]; 
						if(aEventSinkHelper.m_EndDelegate != null && aEventSinkHelper.m_EndDelegate.Equals(TheDelegate))
						{
							m_aEventSinkHelpers.RemoveAt(index); 
							m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie); 
							if(count == 1)
							{
								// 最後のデリゲートが削除されたのでクリーンアップする
								Marshal.ReleaseComObject(m_ConnectionPoint); 
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null; 
							}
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
		/// The cast needs TheObject to implement IConnectionPointContainer, or it throws here; no
		/// connection is made until the first add_ call.
		/// </summary>
		public _IFenriliaLinuxNp3GEvents_EventProvider(Object TheObject)
		{
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) TheObject; 
		}

		public void Dispose()
		{
			// C# cannot call Finalize directly; reflection runs this class's finalizer.
			typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(this, null);
			// After the finalizer has run through reflection, this stops the garbage collector
			// from running it a second time.
			GC.SuppressFinalize(this); 
		}
	}

}
