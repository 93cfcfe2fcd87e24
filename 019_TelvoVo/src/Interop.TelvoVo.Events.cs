// Pieces of the TelvoVo interop definitions that Interop.TelvoVo.dll.cs uses and does not hold:
// the coclass interface GALinux, the event interface _ISuwon3GEventsGA_Event, and the part of the
// partial event provider that joins its add_/remove_ methods to that interface and cleans up.
namespace TelvoVo
{
    
    
    /// <summary>
    /// Coclass interface; "new GALinux()" creates a GALinuxClass.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("2FE2BFA3-0BE7-4994-B791-712F6059EDA4")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(GALinuxClass))]
    public interface GALinux : IGALinux, _ISuwon3GEventsGA_Event
    {
    }
    
    /// <summary>
    /// Managed view of the component's events; each subscription goes to the event provider.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_ISuwon3GEventsGA), typeof(_ISuwon3GEventsGA_EventProvider))]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public interface _ISuwon3GEventsGA_Event
    {
        
        event _ISuwon3GEventsGA_InitProgressEventHandler InitProgress;
        
        event _ISuwon3GEventsGA_ProgressEventHandler Progress;
        
        event _ISuwon3GEventsGA_TraceEventHandler Trace;
        
        event _ISuwon3GEventsGA_FinishedEventHandler Finished;
        
        event _ISuwon3GEventsGA_ErrorEventHandler Error;
    }
    
    internal sealed partial class _ISuwon3GEventsGA_EventProvider
    {
        
        event _ISuwon3GEventsGA_InitProgressEventHandler _ISuwon3GEventsGA_Event.InitProgress
        {
            add { add_InitProgress(value); }
            remove { remove_InitProgress(value); }
        }
        
        event _ISuwon3GEventsGA_ProgressEventHandler _ISuwon3GEventsGA_Event.Progress
        {
            add { add_Progress(value); }
            remove { remove_Progress(value); }
        }
        
        event _ISuwon3GEventsGA_TraceEventHandler _ISuwon3GEventsGA_Event.Trace
        {
            add { add_Trace(value); }
            remove { remove_Trace(value); }
        }
        
        event _ISuwon3GEventsGA_FinishedEventHandler _ISuwon3GEventsGA_Event.Finished
        {
            add { add_Finished(value); }
            remove { remove_Finished(value); }
        }
        
        event _ISuwon3GEventsGA_ErrorEventHandler _ISuwon3GEventsGA_Event.Error
        {
            add { add_Error(value); }
            remove { remove_Error(value); }
        }
        
        /// <summary>
        /// Detaches every sink still advised and releases the connection point; Dispose runs it
        /// too.
        /// </summary>
        ~_ISuwon3GEventsGA_EventProvider()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_ConnectionPoint != null))
                {
                    for (int i = 0; (i < m_aEventSinkHelpers.Count); i = (i + 1))
                    {
                        m_ConnectionPoint.Unadvise(((TelvoVo._ISuwon3GEventsGA_SinkHelper)(m_aEventSinkHelpers[i])).m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
