using System;
using System.Runtime.InteropServices;

namespace DeviceErrorRecoveryLib
{
    /// <summary>
    /// The .NET events of the recovery object. ComEventInterface hands each add and remove to
    /// _IDERWrapperEvents_EventProvider, which advises a sink on the native connection point.
    /// </summary>
    [ComEventInterface(typeof(_IDERWrapperEvents), typeof(_IDERWrapperEvents_EventProvider))]
    [ComVisible(false)]
    public interface _IDERWrapperEvents_Event
    {
        event _IDERWrapperEvents_DetectedErrorDevicesEventEventHandler DetectedErrorDevicesEvent;
        event _IDERWrapperEvents_DetectedQuavilorDevicesEventEventHandler DetectedQuavilorDevicesEvent;
        event _IDERWrapperEvents_DetectedQuavilorDevicesDisconnectEventEventHandler DetectedQuavilorDevicesDisconnectEvent;
        event _IDERWrapperEvents_RecoveryProgressBeginEventEventHandler RecoveryProgressBeginEvent;
        event _IDERWrapperEvents_RecoveryProgressRunningEventEventHandler RecoveryProgressRunningEvent;
        event _IDERWrapperEvents_RecoveryProgressEndEventEventHandler RecoveryProgressEndEvent;
        event _IDERWrapperEvents_InstallProgressBeginEventEventHandler InstallProgressBeginEvent;
        event _IDERWrapperEvents_InstallProgressRunningEventEventHandler InstallProgressRunningEvent;
        event _IDERWrapperEvents_InstallProgressEndEventEventHandler InstallProgressEndEvent;
        event _IDERWrapperEvents_DetectedRemoveDevicesEventEventHandler DetectedRemoveDevicesEvent;
        event _IDERWrapperEvents_DetectedErrorWinMobileEventEventHandler DetectedErrorWinMobileEvent;
    }

    /// <summary>
    /// Coclass interface of DERWrapperClass: the IDERWrapper methods and the events.
    /// </summary>
    [ComImport]
    [Guid("87C3DF1E-926C-44B7-BA6C-6143D0376DA9")]
    [CoClass(typeof(DERWrapperClass))]
    public interface DERWrapper : IDERWrapper, _IDERWrapperEvents_Event
    {
    }

    internal sealed partial class _IDERWrapperEvents_EventProvider
    {
        /// <summary>
        /// The cleanup that Dispose runs through reflection: every sink still advised is
        /// unadvised and the connection point is released. The native object may already be gone,
        /// so its errors are ignored.
        /// </summary>
        ~_IDERWrapperEvents_EventProvider()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IDERWrapperEvents_SinkHelper pSink in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
