namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// Used to send info about AStore events
    /// </summary>
    public sealed class AStoreJobResultArgs
    {
        /// <summary>
        /// Plain backing fields with public setters, so a handler or the job can change any value
        /// after construction; nothing here guards against that.
        /// </summary>
        private int _requestID;
        private int _subRequestID;
        private AStoreJobResult _jobResult;

        /// <summary>
        /// the requestID of the caller
        /// </summary>
        public int RequestID { get { return _requestID; } set { _requestID = value; } }
        /// <summary>
        /// Usually subRequestID of the event 0 means just 1 event 
        /// </summary>
        public int SubRequestID { get { return _subRequestID; } set { _subRequestID = value; } }
        /// <summary>
        /// The state of the result itself success, failed etc.
        /// </summary>
        public AStoreJobResult JobResult { get { return _jobResult; } set { _jobResult = value; } }
        /// <summary>
        /// Can be used in the completed event
        /// </summary>
        public AStoreJobResultArgs()
            : this(AStoreJobResult.None)
        {

        }

        /// <summary>
        /// RequestID defaults to 0 here.
        /// </summary>
        public AStoreJobResultArgs(AStoreJobResult jobResult)
            : this(jobResult, 0)
        {

        }

        /// <summary>
        /// SubRequestID is never set by any constructor and stays 0, which the SubRequestID comment
        /// treats as a single event.
        /// </summary>
        public AStoreJobResultArgs(AStoreJobResult jobResult, int requestID)
        {
            _jobResult = jobResult;
            _requestID = requestID;
        }
    }
}
