// Pieces of the EvroRia3LibNp interop definitions that EvroRia3LibNp.cs uses and does not hold:
// the coclass interface FenriliaLinuxNp, the event interface _IFenriliaLinuxNp3GEvents_Event, and
// the part of the partial event provider that joins its add_/remove_ methods to that interface
// and cleans up.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace EvroRia3LibNp
{
	/// <summary>
	/// Coclass interface; "new FenriliaLinuxNp()" creates a FenriliaLinuxNpClass.
	/// </summary>
	[ComImport, Guid("77c79b80-eba8-437e-8aa4-d096ff9ec978")]
	[CoClass(typeof(FenriliaLinuxNpClass))]
	public interface FenriliaLinuxNp : IFenriliaLinuxNp, _IFenriliaLinuxNp3GEvents_Event
	{
	}

	/// <summary>
	/// Managed view of the component's events; each subscription goes to the event provider.
	/// </summary>
	[ComEventInterface(typeof(_IFenriliaLinuxNp3GEvents), typeof(_IFenriliaLinuxNp3GEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IFenriliaLinuxNp3GEvents_Event
	{
		event _IFenriliaLinuxNp3GEvents_InitProgressEventHandler InitProgress;
		event _IFenriliaLinuxNp3GEvents_ProgressEventHandler Progress;
		event _IFenriliaLinuxNp3GEvents_TraceEventHandler Trace;
		event _IFenriliaLinuxNp3GEvents_FinishedEventHandler Finished;
		event _IFenriliaLinuxNp3GEvents_ErrorEventHandler Error;
		event _IFenriliaLinuxNp3GEvents_EndEventHandler End;
	}

	internal sealed partial class _IFenriliaLinuxNp3GEvents_EventProvider
	{
		event _IFenriliaLinuxNp3GEvents_InitProgressEventHandler _IFenriliaLinuxNp3GEvents_Event.InitProgress
		{
			add { add_InitProgress(value); }
			remove { remove_InitProgress(value); }
		}
		event _IFenriliaLinuxNp3GEvents_ProgressEventHandler _IFenriliaLinuxNp3GEvents_Event.Progress
		{
			add { add_Progress(value); }
			remove { remove_Progress(value); }
		}
		event _IFenriliaLinuxNp3GEvents_TraceEventHandler _IFenriliaLinuxNp3GEvents_Event.Trace
		{
			add { add_Trace(value); }
			remove { remove_Trace(value); }
		}
		event _IFenriliaLinuxNp3GEvents_FinishedEventHandler _IFenriliaLinuxNp3GEvents_Event.Finished
		{
			add { add_Finished(value); }
			remove { remove_Finished(value); }
		}
		event _IFenriliaLinuxNp3GEvents_ErrorEventHandler _IFenriliaLinuxNp3GEvents_Event.Error
		{
			add { add_Error(value); }
			remove { remove_Error(value); }
		}
		event _IFenriliaLinuxNp3GEvents_EndEventHandler _IFenriliaLinuxNp3GEvents_Event.End
		{
			add { add_End(value); }
			remove { remove_End(value); }
		}

		/// <summary>
		/// Detaches every sink still advised and releases the connection point; Dispose runs it
		/// too.
		/// </summary>
		~_IFenriliaLinuxNp3GEvents_EventProvider()
		{
			Monitor.Enter(this);
			try
			{
				if(m_ConnectionPoint != null)
				{
					for(int index = 0; index < m_aEventSinkHelpers.Count; index++)
					{
						m_ConnectionPoint.Unadvise(((_IFenriliaLinuxNp3GEvents_SinkHelper) m_aEventSinkHelpers[index]).m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
				}
			}
			catch(Exception)
			{
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
	}
}
