/*
 * Routes events from the _IKChordPoolEvents interface to delegates that other code supplies. The
 * sink class implements each interface method by checking its matching public delegate field and,
 * if one is set, passing every argument through unchanged. A call with no delegate assigned does
 * nothing and returns normally. The class keeps no other state besides an integer cookie, which
 * the constructor sets to zero. Warning 1591, missing XML documentation on public members, is
 * turned off for the whole file and restored at its end.
 */
#pragma warning disable 1591

namespace ChordServiceLib
{
    /// <summary>
    /// FHidden marks the type as hidden in a type library. ClassInterfaceType.None means no class
    /// interface is generated, so COM callers reach this object only through the interfaces it
    /// implements.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IKChordPoolEvents_SinkHelper : _IKChordPoolEvents
    {
        
        /// <summary>
        /// There is one public delegate field per event. Assigning a field replaces the previous
        /// handler, so attaching several handlers means storing a combined multicast delegate.
        /// Setting a field back to null makes that event a no-op again.
        /// </summary>
        public _IKChordPoolEvents_DataReceivedEventHandler m_DataReceivedDelegate;
        
        public _IKChordPoolEvents_ChunkReceivedEventHandler m_ChunkReceivedDelegate;
        
        public _IKChordPoolEvents_ChunkSentEventHandler m_ChunkSentDelegate;
        
        public _IKChordPoolEvents_CoreStoppedEventHandler m_CoreStoppedDelegate;
        
        public _IKChordPoolEvents_FileFailedEventHandler m_FileFailedDelegate;
        
        public _IKChordPoolEvents_FileNotifiedEventHandler m_FileNotifiedDelegate;
        
        public _IKChordPoolEvents_FileReceivedEventHandler m_FileReceivedDelegate;
        
        public _IKChordPoolEvents_FileSentEventHandler m_FileSentDelegate;
        
        public _IKChordPoolEvents_NodeJoinedEventHandler m_NodeJoinedDelegate;
        
        public _IKChordPoolEvents_NodeLeftEventHandler m_NodeLeftDelegate;
        
        public _IKChordPoolEvents_MultiChunkReceivedEventHandler m_MultiChunkReceivedDelegate;
        
        public _IKChordPoolEvents_MultiChunkSentEventHandler m_MultiChunkSentDelegate;
        
        public _IKChordPoolEvents_MultiFileFailedEventHandler m_MultiFileFailedDelegate;
        
        public _IKChordPoolEvents_MultiFileFinishedEventHandler m_MultiFileFinishedDelegate;
        
        public _IKChordPoolEvents_MultiFileNotifiedEventHandler m_MultiFileNotifiedDelegate;
        
        public _IKChordPoolEvents_MultiFileReceivedEventHandler m_MultiFileReceivedDelegate;
        
        public _IKChordPoolEvents_MultiFileSentEventHandler m_MultiFileSentDelegate;
        
        public _IKChordPoolEvents_ServiceErrorEventHandler m_ServiceErrorDelegate;
        
        public _IKChordPoolEvents_JoinedEventHandler m_JoinedDelegate;
        
        /// <summary>
        /// Starts at zero in the constructor. No method in this class reads or changes it, so any
        /// value it holds comes from code outside the class.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Because d is passed by ref into the handler, a handler that assigns a new array to it
        /// changes what this method's caller gets back through its own ref parameter.
        /// </summary>
        public void DataReceived(string a, string b, string c, ref System.Array d)
        {
            // Each forwarding method uses the same null check, so an event with no handler is
            // dropped rather than raising a NullReferenceException.
            if ((this.m_DataReceivedDelegate != null))
            {
                // The handler runs synchronously on the thread that made this call, and any
                // exception it throws propagates out of DataReceived to that caller.
                this.m_DataReceivedDelegate(a, b, c, ref d);
                return;
            }
        }
        
        public void ChunkReceived(string a, string b, string c, string d, string e, string f, long g, long h)
        {
            if ((this.m_ChunkReceivedDelegate != null))
            {
                this.m_ChunkReceivedDelegate(a, b, c, d, e, f, g, h);
                return;
            }
        }
        
        /// <summary>
        /// This has the same first eight parameters as ChunkReceived plus a trailing int i, and all
        /// nine are forwarded in their declared order.
        /// </summary>
        public void ChunkSent(string a, string b, string c, string d, string e, string f, long g, long h, int i)
        {
            if ((this.m_ChunkSentDelegate != null))
            {
                this.m_ChunkSentDelegate(a, b, c, d, e, f, g, h, i);
                return;
            }
        }
        
        /// <summary>
        /// This is the only event here whose delegate takes no arguments.
        /// </summary>
        public void CoreStopped()
        {
            if ((this.m_CoreStoppedDelegate != null))
            {
                this.m_CoreStoppedDelegate();
                return;
            }
        }
        
        /// <summary>
        /// The positional parameter names carry no meaning of their own. Any handler must match
        /// this order, which is five strings followed by an int.
        /// </summary>
        public void FileFailed(string a, string b, string c, string d, string e, int f)
        {
            if ((this.m_FileFailedDelegate != null))
            {
                this.m_FileFailedDelegate(a, b, c, d, e, f);
                return;
            }
        }
        
        public void FileNotified(string a, string b, string c, string d, string e, string f, long g, string h)
        {
            if ((this.m_FileNotifiedDelegate != null))
            {
                this.m_FileNotifiedDelegate(a, b, c, d, e, f, g, h);
                return;
            }
        }
        
        public void FileReceived(string a, string b, string c, string d, string e, string f, long g, string h)
        {
            if ((this.m_FileReceivedDelegate != null))
            {
                this.m_FileReceivedDelegate(a, b, c, d, e, f, g, h);
                return;
            }
        }
        
        public void FileSent(string a, string b, string c, string d, string e, string f, long g)
        {
            if ((this.m_FileSentDelegate != null))
            {
                this.m_FileSentDelegate(a, b, c, d, e, f, g);
                return;
            }
        }
        
        public void NodeJoined(string a, string b)
        {
            if ((this.m_NodeJoinedDelegate != null))
            {
                this.m_NodeJoinedDelegate(a, b);
                return;
            }
        }
        
        /// <summary>
        /// Unlike NodeJoined, which passes two strings, this passes a third int argument to its
        /// handler.
        /// </summary>
        public void NodeLeft(string a, string b, int c)
        {
            if ((this.m_NodeLeftDelegate != null))
            {
                this.m_NodeLeftDelegate(a, b, c);
                return;
            }
        }
        
        /// <summary>
        /// The Multi* methods follow the shapes of their single counterparts, but with an int in
        /// fifth position where those take a string. For example, ChunkReceived forwards (a..f
        /// strings, g, h longs), while this forwards (a..d strings, e int, f string, g, h longs).
        /// </summary>
        public void MultiChunkReceived(string a, string b, string c, string d, int e, string f, long g, long h)
        {
            if ((this.m_MultiChunkReceivedDelegate != null))
            {
                this.m_MultiChunkReceivedDelegate(a, b, c, d, e, f, g, h);
                return;
            }
        }
        
        public void MultiChunkSent(string a, string b, string c, string d, int e, string f, long g, long h, int i)
        {
            if ((this.m_MultiChunkSentDelegate != null))
            {
                this.m_MultiChunkSentDelegate(a, b, c, d, e, f, g, h, i);
                return;
            }
        }
        
        public void MultiFileFailed(string a, string b, string c, string d, int e, int f)
        {
            if ((this.m_MultiFileFailedDelegate != null))
            {
                this.m_MultiFileFailedDelegate(a, b, c, d, e, f);
                return;
            }
        }
        
        /// <summary>
        /// This has no single-file counterpart in this class. It forwards three strings and an int.
        /// </summary>
        public void MultiFileFinished(string a, string b, string c, int d)
        {
            if ((this.m_MultiFileFinishedDelegate != null))
            {
                this.m_MultiFileFinishedDelegate(a, b, c, d);
                return;
            }
        }
        
        public void MultiFileNotified(string a, string b, string c, string d, int e, string f, long g, string h)
        {
            if ((this.m_MultiFileNotifiedDelegate != null))
            {
                this.m_MultiFileNotifiedDelegate(a, b, c, d, e, f, g, h);
                return;
            }
        }
        
        public void MultiFileReceived(string a, string b, string c, string d, int e, string f, long g, string h)
        {
            if ((this.m_MultiFileReceivedDelegate != null))
            {
                this.m_MultiFileReceivedDelegate(a, b, c, d, e, f, g, h);
                return;
            }
        }
        
        public void MultiFileSent(string a, string b, string c, string d, int e, string f, long g)
        {
            if ((this.m_MultiFileSentDelegate != null))
            {
                this.m_MultiFileSentDelegate(a, b, c, d, e, f, g);
                return;
            }
        }
        
        /// <summary>
        /// This forwards only an integer, and no string context comes with it.
        /// </summary>
        public void ServiceError(int a)
        {
            if ((this.m_ServiceErrorDelegate != null))
            {
                this.m_ServiceErrorDelegate(a);
                return;
            }
        }
        
        /// <summary>
        /// This is separate from NodeJoined. It takes a single string and has its own delegate
        /// field, so the two events can have different handlers.
        /// </summary>
        public void Joined(string a)
        {
            if ((this.m_JoinedDelegate != null))
            {
                this.m_JoinedDelegate(a);
                return;
            }
        }
        
        /// <summary>
        /// Because the constructor is internal, only code in the same assembly can create a sink.
        /// Outside code can still assign the public delegate fields once it holds an instance.
        /// </summary>
        internal _IKChordPoolEvents_SinkHelper()
        {
            // These explicit assignments match the default values the runtime already gives
            // fields. A new sink therefore forwards nothing until at least one delegate is
            // assigned.
            m_dwCookie = 0;
            m_DataReceivedDelegate = null;
            m_ChunkReceivedDelegate = null;
            m_ChunkSentDelegate = null;
            m_CoreStoppedDelegate = null;
            m_FileFailedDelegate = null;
            m_FileNotifiedDelegate = null;
            m_FileReceivedDelegate = null;
            m_FileSentDelegate = null;
            m_NodeJoinedDelegate = null;
            m_NodeLeftDelegate = null;
            m_MultiChunkReceivedDelegate = null;
            m_MultiChunkSentDelegate = null;
            m_MultiFileFailedDelegate = null;
            m_MultiFileFinishedDelegate = null;
            m_MultiFileNotifiedDelegate = null;
            m_MultiFileReceivedDelegate = null;
            m_MultiFileSentDelegate = null;
            m_ServiceErrorDelegate = null;
            m_JoinedDelegate = null;
        }
    }
}

#pragma warning restore 1591
