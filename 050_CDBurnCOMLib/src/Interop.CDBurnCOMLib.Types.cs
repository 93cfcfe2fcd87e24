namespace CDBurnCOMLib
{
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	public delegate void _IBurningWraperEvents_VerifyFileEventEventHandler([In][MarshalAs(UnmanagedType.BStr)] string fileName);

	/// <summary>
	/// Handler view of the _IBurningWraperEvents source interface: an add_/remove_ pair a sink
	/// method, as _IBurningWraperEvents_EventProvider implements them (it advises a sink for each
	/// handler added).
	/// </summary>
	[ComVisible(false)]
	[ComEventInterface(typeof(_IBurningWraperEvents), typeof(_IBurningWraperEvents_EventProvider))]
	public interface _IBurningWraperEvents_Event
	{
		void add_FinalizeEvent(_IBurningWraperEvents_FinalizeEventEventHandler handler);
		void remove_FinalizeEvent(_IBurningWraperEvents_FinalizeEventEventHandler handler);
		void add_BurnDoneEvent(_IBurningWraperEvents_BurnDoneEventEventHandler handler);
		void remove_BurnDoneEvent(_IBurningWraperEvents_BurnDoneEventEventHandler handler);
		void add_ProcessEvent(_IBurningWraperEvents_ProcessEventEventHandler handler);
		void remove_ProcessEvent(_IBurningWraperEvents_ProcessEventEventHandler handler);
		void add_StartVerifyEvent(_IBurningWraperEvents_StartVerifyEventEventHandler handler);
		void remove_StartVerifyEvent(_IBurningWraperEvents_StartVerifyEventEventHandler handler);
		void add_VerifyFileEvent(_IBurningWraperEvents_VerifyFileEventEventHandler handler);
		void remove_VerifyFileEvent(_IBurningWraperEvents_VerifyFileEventEventHandler handler);
		void add_VerifyErrorEvent(_IBurningWraperEvents_VerifyErrorEventEventHandler handler);
		void remove_VerifyErrorEvent(_IBurningWraperEvents_VerifyErrorEventEventHandler handler);
		void add_VerifyDoneEvent(_IBurningWraperEvents_VerifyDoneEventEventHandler handler);
		void remove_VerifyDoneEvent(_IBurningWraperEvents_VerifyDoneEventEventHandler handler);
		void add_CDDetectedEvent(_IBurningWraperEvents_CDDetectedEventEventHandler handler);
		void remove_CDDetectedEvent(_IBurningWraperEvents_CDDetectedEventEventHandler handler);
		void add_CDRemovedEvent(_IBurningWraperEvents_CDRemovedEventEventHandler handler);
		void remove_CDRemovedEvent(_IBurningWraperEvents_CDRemovedEventEventHandler handler);
		void add_EraseDoneEvent(_IBurningWraperEvents_EraseDoneEventEventHandler handler);
		void remove_EraseDoneEvent(_IBurningWraperEvents_EraseDoneEventEventHandler handler);
		void add_CDDeviceDisconnected(_IBurningWraperEvents_CDDeviceDisconnectedEventHandler handler);
		void remove_CDDeviceDisconnected(_IBurningWraperEvents_CDDeviceDisconnectedEventHandler handler);
		void add_CDDeviceConnected(_IBurningWraperEvents_CDDeviceConnectedEventHandler handler);
		void remove_CDDeviceConnected(_IBurningWraperEvents_CDDeviceConnectedEventHandler handler);
	}

	/// <summary>
	/// Coclass interface of the CD burning component: `new BurningWraper()` creates a
	/// BurningWraperClass.
	/// </summary>
	[ComImport]
	[Guid("CA5BC1F1-2FB5-462A-A4AC-444DAF78E8F9")]
	[CoClass(typeof(BurningWraperClass))]
	public interface BurningWraper : IBurningWraper, _IBurningWraperEvents_Event
	{
	}

	public partial class BurningWraperClass
	{
		public virtual extern void add_FinalizeEvent(_IBurningWraperEvents_FinalizeEventEventHandler handler);
		public virtual extern void remove_FinalizeEvent(_IBurningWraperEvents_FinalizeEventEventHandler handler);
		public virtual extern void add_BurnDoneEvent(_IBurningWraperEvents_BurnDoneEventEventHandler handler);
		public virtual extern void remove_BurnDoneEvent(_IBurningWraperEvents_BurnDoneEventEventHandler handler);
		public virtual extern void add_ProcessEvent(_IBurningWraperEvents_ProcessEventEventHandler handler);
		public virtual extern void remove_ProcessEvent(_IBurningWraperEvents_ProcessEventEventHandler handler);
		public virtual extern void add_StartVerifyEvent(_IBurningWraperEvents_StartVerifyEventEventHandler handler);
		public virtual extern void remove_StartVerifyEvent(_IBurningWraperEvents_StartVerifyEventEventHandler handler);
		public virtual extern void add_VerifyFileEvent(_IBurningWraperEvents_VerifyFileEventEventHandler handler);
		public virtual extern void remove_VerifyFileEvent(_IBurningWraperEvents_VerifyFileEventEventHandler handler);
		public virtual extern void add_VerifyErrorEvent(_IBurningWraperEvents_VerifyErrorEventEventHandler handler);
		public virtual extern void remove_VerifyErrorEvent(_IBurningWraperEvents_VerifyErrorEventEventHandler handler);
		public virtual extern void add_VerifyDoneEvent(_IBurningWraperEvents_VerifyDoneEventEventHandler handler);
		public virtual extern void remove_VerifyDoneEvent(_IBurningWraperEvents_VerifyDoneEventEventHandler handler);
		public virtual extern void add_CDDetectedEvent(_IBurningWraperEvents_CDDetectedEventEventHandler handler);
		public virtual extern void remove_CDDetectedEvent(_IBurningWraperEvents_CDDetectedEventEventHandler handler);
		public virtual extern void add_CDRemovedEvent(_IBurningWraperEvents_CDRemovedEventEventHandler handler);
		public virtual extern void remove_CDRemovedEvent(_IBurningWraperEvents_CDRemovedEventEventHandler handler);
		public virtual extern void add_EraseDoneEvent(_IBurningWraperEvents_EraseDoneEventEventHandler handler);
		public virtual extern void remove_EraseDoneEvent(_IBurningWraperEvents_EraseDoneEventEventHandler handler);
		public virtual extern void add_CDDeviceDisconnected(_IBurningWraperEvents_CDDeviceDisconnectedEventHandler handler);
		public virtual extern void remove_CDDeviceDisconnected(_IBurningWraperEvents_CDDeviceDisconnectedEventHandler handler);
		public virtual extern void add_CDDeviceConnected(_IBurningWraperEvents_CDDeviceConnectedEventHandler handler);
		public virtual extern void remove_CDDeviceConnected(_IBurningWraperEvents_CDDeviceConnectedEventHandler handler);
	}

	/// <summary>
	/// The teardown that Dispose runs: unadvises every sink still advised and releases the
	/// connection point.
	/// </summary>
	internal sealed partial class _IBurningWraperEvents_EventProvider
	{
#pragma warning disable 0465
		public void Finalize()
#pragma warning restore 0465
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;

				foreach (_IBurningWraperEvents_SinkHelper helper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(helper.m_dwCookie);

				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
