/*
 * Receives each IKChordPoolEvents callback and passes its arguments unchanged to a matching
 * delegate held in a public field. Code outside the class stores handlers in those fields. A
 * callback whose field is still null is dropped without error, so an instance can be handed out
 * before any handler is set. Every method checks its field and then invokes it, and returns
 * nothing of its own. The delegate fields are the only state, shared between whoever assigns them
 * and whoever raises the callbacks.
 */
namespace ChordServiceLib
{
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// ClassInterfaceType.None stops COM interop from generating a class interface, so COM clients
    /// reach this object only through the interfaces it implements, here IKChordPoolEvents. FHidden
    /// marks the type as hidden in an exported type library.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class IKChordPoolEvents_SinkHelper : IKChordPoolEvents
    {
        /// <summary>
        /// Each delegate field pairs with the callback method whose name it contains. Assigning a
        /// combined (multicast) delegate makes one callback run every handler in invocation order.
        /// </summary>
        public IKChordPoolEvents_DataReceivedEventHandler m_DataReceivedDelegate;
        
        public IKChordPoolEvents_ChunkReceivedEventHandler m_ChunkReceivedDelegate;
        
        public IKChordPoolEvents_ChunkSentEventHandler m_ChunkSentDelegate;
        
        public IKChordPoolEvents_CoreStoppedEventHandler m_CoreStoppedDelegate;
        
        public IKChordPoolEvents_FileFailedEventHandler m_FileFailedDelegate;
        
        public IKChordPoolEvents_FileNotifiedEventHandler m_FileNotifiedDelegate;
        
        public IKChordPoolEvents_FileReceivedEventHandler m_FileReceivedDelegate;
        
        public IKChordPoolEvents_FileSentEventHandler m_FileSentDelegate;
        
        public IKChordPoolEvents_NodeJoinedEventHandler m_NodeJoinedDelegate;
        
        public IKChordPoolEvents_NodeLeftEventHandler m_NodeLeftDelegate;
        
        public IKChordPoolEvents_MultiChunkReceivedEventHandler m_MultiChunkReceivedDelegate;
        
        public IKChordPoolEvents_MultiChunkSentEventHandler m_MultiChunkSentDelegate;
        
        public IKChordPoolEvents_MultiFileFailedEventHandler m_MultiFileFailedDelegate;
        
        public IKChordPoolEvents_MultiFileFinishedEventHandler m_MultiFileFinishedDelegate;
        
        public IKChordPoolEvents_MultiFileNotifiedEventHandler m_MultiFileNotifiedDelegate;
        
        public IKChordPoolEvents_MultiFileReceivedEventHandler m_MultiFileReceivedDelegate;
        
        public IKChordPoolEvents_MultiFileSentEventHandler m_MultiFileSentDelegate;
        
        public IKChordPoolEvents_ServiceErrorEventHandler m_ServiceErrorDelegate;
        
        public IKChordPoolEvents_JoinedEventHandler m_JoinedDelegate;
        
        /// <summary>
        /// An integer kept alongside the handlers. The constructor sets it to zero, and nothing in
        /// this class reads or changes it afterwards.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Because d is passed by ref to the handler, a handler that assigns a different array to
        /// it changes what the caller holds after this method returns. With no handler set, d comes
        /// back exactly as it went in.
        /// </summary>
        public void DataReceived(string a, string b, string c, ref System.Array d)
        {
            if ((this.m_DataReceivedDelegate != null))
            {
                this.m_DataReceivedDelegate(a, b, c, ref d);
            }
        }
        
        /// <summary>
        /// Arguments are forwarded by position, so the delegate's parameter list must match this
        /// signature exactly. A handler that throws lets the exception leave this method and reach
        /// whoever raised the callback.
        /// </summary>
        public void ChunkReceived(string a, string b, string c, string d, string e, string f, long g, long h)
        {
            if ((this.m_ChunkReceivedDelegate != null))
            {
                this.m_ChunkReceivedDelegate(a, b, c, d, e, f, g, h);
            }
        }
        
        /// <summary>
        /// Same as ChunkReceived, plus a trailing int i that is forwarded as is.
        /// </summary>
        public void ChunkSent(string a, string b, string c, string d, string e, string f, long g, long h, int i)
        {
            if ((this.m_ChunkSentDelegate != null))
            {
                this.m_ChunkSentDelegate(a, b, c, d, e, f, g, h, i);
            }
        }
        
        /// <summary>
        /// Has no arguments, so an attached handler learns only that the callback occurred.
        /// </summary>
        public void CoreStopped()
        {
            if ((this.m_CoreStoppedDelegate != null))
            {
                this.m_CoreStoppedDelegate();
            }
        }
        
        public void FileFailed(string a, string b, string c, string d, string e, int f)
        {
            if ((this.m_FileFailedDelegate != null))
            {
                this.m_FileFailedDelegate(a, b, c, d, e, f);
            }
        }
        
        public void FileNotified(string a, string b, string c, string d, string e, string f, long g, string h)
        {
            if ((this.m_FileNotifiedDelegate != null))
            {
                this.m_FileNotifiedDelegate(a, b, c, d, e, f, g, h);
            }
        }
        
        public void FileReceived(string a, string b, string c, string d, string e, string f, long g, string h)
        {
            if ((this.m_FileReceivedDelegate != null))
            {
                this.m_FileReceivedDelegate(a, b, c, d, e, f, g, h);
            }
        }
        
        public void FileSent(string a, string b, string c, string d, string e, string f, long g)
        {
            if ((this.m_FileSentDelegate != null))
            {
                this.m_FileSentDelegate(a, b, c, d, e, f, g);
            }
        }
        
        public void NodeJoined(string a, string b)
        {
            if ((this.m_NodeJoinedDelegate != null))
            {
                this.m_NodeJoinedDelegate(a, b);
            }
        }
        
        /// <summary>
        /// The int c is passed through without being checked or changed.
        /// </summary>
        public void NodeLeft(string a, string b, int c)
        {
            if ((this.m_NodeLeftDelegate != null))
            {
                this.m_NodeLeftDelegate(a, b, c);
            }
        }
        
        /// <summary>
        /// Apart from MultiFileFinished, the Multi callbacks differ from their single counterparts
        /// by carrying an int in fifth position where the single forms carry a string. For example,
        /// ChunkReceived's e is a string while MultiChunkReceived's e is an int. Handlers for the
        /// two families cannot be swapped.
        /// </summary>
        public void MultiChunkReceived(string a, string b, string c, string d, int e, string f, long g, long h)
        {
            if ((this.m_MultiChunkReceivedDelegate != null))
            {
                this.m_MultiChunkReceivedDelegate(a, b, c, d, e, f, g, h);
            }
        }
        
        public void MultiChunkSent(string a, string b, string c, string d, int e, string f, long g, long h, int i)
        {
            if ((this.m_MultiChunkSentDelegate != null))
            {
                this.m_MultiChunkSentDelegate(a, b, c, d, e, f, g, h, i);
            }
        }
        
        public void MultiFileFailed(string a, string b, string c, string d, int e, int f)
        {
            if ((this.m_MultiFileFailedDelegate != null))
            {
                this.m_MultiFileFailedDelegate(a, b, c, d, e, f);
            }
        }
        
        /// <summary>
        /// Has no single counterpart and takes four parameters, ending in an int.
        /// </summary>
        public void MultiFileFinished(string a, string b, string c, int d)
        {
            if ((this.m_MultiFileFinishedDelegate != null))
            {
                this.m_MultiFileFinishedDelegate(a, b, c, d);
            }
        }
        
        public void MultiFileNotified(string a, string b, string c, string d, int e, string f, long g, string h)
        {
            if ((this.m_MultiFileNotifiedDelegate != null))
            {
                this.m_MultiFileNotifiedDelegate(a, b, c, d, e, f, g, h);
            }
        }
        
        public void MultiFileReceived(string a, string b, string c, string d, int e, string f, long g, string h)
        {
            if ((this.m_MultiFileReceivedDelegate != null))
            {
                this.m_MultiFileReceivedDelegate(a, b, c, d, e, f, g, h);
            }
        }
        
        public void MultiFileSent(string a, string b, string c, string d, int e, string f, long g)
        {
            if ((this.m_MultiFileSentDelegate != null))
            {
                this.m_MultiFileSentDelegate(a, b, c, d, e, f, g);
            }
        }
        
        /// <summary>
        /// Forwards one int and nothing else, so a handler gets no further detail from this call.
        /// </summary>
        public void ServiceError(int a)
        {
            if ((this.m_ServiceErrorDelegate != null))
            {
                this.m_ServiceErrorDelegate(a);
            }
        }
        
        /// <summary>
        /// Like the other callbacks, this one does nothing when m_JoinedDelegate is null, so a
        /// Joined callback that arrives before a handler is assigned is lost rather than queued.
        /// </summary>
        public void Joined(string a)
        {
            if ((this.m_JoinedDelegate != null))
            {
                this.m_JoinedDelegate(a);
            }
        }
        
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a sink. A new
        /// instance forwards nothing until its fields are assigned.
        /// </summary>
        internal IKChordPoolEvents_SinkHelper()
        {
            // These assignments repeat the defaults the runtime already gives fields (zero and
            // null). Removing them would not change behaviour, but each newly added delegate field
            // would need its own line here to stay consistent.
            this.m_dwCookie = 0;
            this.m_DataReceivedDelegate = null;
            this.m_ChunkReceivedDelegate = null;
            this.m_ChunkSentDelegate = null;
            this.m_CoreStoppedDelegate = null;
            this.m_FileFailedDelegate = null;
            this.m_FileNotifiedDelegate = null;
            this.m_FileReceivedDelegate = null;
            this.m_FileSentDelegate = null;
            this.m_NodeJoinedDelegate = null;
            this.m_NodeLeftDelegate = null;
            this.m_MultiChunkReceivedDelegate = null;
            this.m_MultiChunkSentDelegate = null;
            this.m_MultiFileFailedDelegate = null;
            this.m_MultiFileFinishedDelegate = null;
            this.m_MultiFileNotifiedDelegate = null;
            this.m_MultiFileReceivedDelegate = null;
            this.m_MultiFileSentDelegate = null;
            this.m_ServiceErrorDelegate = null;
            this.m_JoinedDelegate = null;
        }
    }
}
