/*
 * Receives callbacks from the COM event source and passes each to the .NET delegate stored for
 * that event. The provider creates one instance per subscribed handler, sets one delegate field
 * and stores the Advise cookie in m_dwCookie. Any callback whose delegate field is null returns
 * without doing anything, so a helper reacts only to its own event.
 */
namespace CDBurnCOMLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the implemented _IBurningWraperEvents interface
    /// and no generated class interface; FHidden marks the type hidden in the type library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IBurningWraperEvents_SinkHelper : _IBurningWraperEvents
    {
        /// <summary>
        /// Cookie returned by Advise, zero until the provider sets it; the provider later passes it
        /// to Unadvise to end this connection.
        /// </summary>
        public int m_dwCookie;
        public _IBurningWraperEvents_FinalizeEventEventHandler m_FinalizeEventDelegate;

        /// <summary>
        /// Each callback method reads its field once for the null test and again for the call.
        /// </summary>
        public void FinalizeEvent()
        {
            if (m_FinalizeEventDelegate != null)
                m_FinalizeEventDelegate();
        }

        public _IBurningWraperEvents_BurnDoneEventEventHandler m_BurnDoneEventDelegate;

        public void BurnDoneEvent(string Data)
        {
            if (m_BurnDoneEventDelegate != null)
                m_BurnDoneEventDelegate(Data);
        }

        public _IBurningWraperEvents_ProcessEventEventHandler m_ProcessEventDelegate;

        /// <summary>
        /// All five values are forwarded unchanged and in the same order.
        /// </summary>
        public void ProcessEvent(float fPercentD, float fPercentW, float fTime, double DriveUsed, double DriveSize)
        {
            if (m_ProcessEventDelegate != null)
                m_ProcessEventDelegate(fPercentD, fPercentW, fTime, DriveUsed, DriveSize);
        }

        public _IBurningWraperEvents_StartVerifyEventEventHandler m_StartVerifyEventDelegate;

        public void StartVerifyEvent()
        {
            if (m_StartVerifyEventDelegate != null)
                m_StartVerifyEventDelegate();
        }

        public _IBurningWraperEvents_VerifyFileEventEventHandler m_VerifyFileEventDelegate;

        public void VerifyFileEvent(string FilePath)
        {
            if (m_VerifyFileEventDelegate != null)
                m_VerifyFileEventDelegate(FilePath);
        }

        public _IBurningWraperEvents_VerifyErrorEventEventHandler m_VerifyErrorEventDelegate;

        public void VerifyErrorEvent(string FilePath, string Reason)
        {
            if (m_VerifyErrorEventDelegate != null)
                m_VerifyErrorEventDelegate(FilePath, Reason);
        }

        public _IBurningWraperEvents_VerifyDoneEventEventHandler m_VerifyDoneEventDelegate;

        /// <summary>
        /// The issue count is passed through as received.
        /// </summary>
        public void VerifyDoneEvent(int nIssues)
        {
            if (m_VerifyDoneEventDelegate != null)
                m_VerifyDoneEventDelegate(nIssues);
        }

        public _IBurningWraperEvents_CDDetectedEventEventHandler m_CDDetectedEventDelegate;

        public void CDDetectedEvent(string CDPath)
        {
            if (m_CDDetectedEventDelegate != null)
                m_CDDetectedEventDelegate(CDPath);
        }

        public _IBurningWraperEvents_CDRemovedEventEventHandler m_CDRemovedEventDelegate;

        public void CDRemovedEvent(string CDPath)
        {
            if (m_CDRemovedEventDelegate != null)
                m_CDRemovedEventDelegate(CDPath);
        }

        public _IBurningWraperEvents_EraseDoneEventEventHandler m_EraseDoneEventDelegate;

        public void EraseDoneEvent(string Data)
        {
            if (m_EraseDoneEventDelegate != null)
                m_EraseDoneEventDelegate(Data);
        }

        public _IBurningWraperEvents_CDDeviceDisconnectedEventHandler m_CDDeviceDisconnectedDelegate;

        /// <summary>
        /// The string argument goes to the delegate unchanged.
        /// </summary>
        public void CDDeviceDisconnected(string CDPath)
        {
            if (m_CDDeviceDisconnectedDelegate != null)
                m_CDDeviceDisconnectedDelegate(CDPath);
        }

        public _IBurningWraperEvents_CDDeviceConnectedEventHandler m_CDDeviceConnectedDelegate;

        public void CDDeviceConnected(string CDPath)
        {
            if (m_CDDeviceConnectedDelegate != null)
                m_CDDeviceConnectedDelegate(CDPath);
        }

        /// <summary>
        /// Internal, so only this assembly creates helpers; it starts with cookie zero and every
        /// delegate field null, so no callback is forwarded until the provider sets one.
        /// </summary>
        internal _IBurningWraperEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_FinalizeEventDelegate = null;
            m_BurnDoneEventDelegate = null;
            m_ProcessEventDelegate = null;
            m_StartVerifyEventDelegate = null;
            m_VerifyFileEventDelegate = null;
            m_VerifyErrorEventDelegate = null;
            m_VerifyDoneEventDelegate = null;
            m_CDDetectedEventDelegate = null;
            m_CDRemovedEventDelegate = null;
            m_EraseDoneEventDelegate = null;
            m_CDDeviceDisconnectedDelegate = null;
            m_CDDeviceConnectedDelegate = null;
        }
    }
}
