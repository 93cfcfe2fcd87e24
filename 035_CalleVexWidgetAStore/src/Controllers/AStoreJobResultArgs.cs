/*
 * Holds the outcome of an AStore job along with a request ID and a sub-request ID. It is a mutable
 * holder whose fields start at None and zero until they are set.
 */
using System;


namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStoreJobResultArgs
    {
        private Int32 _requestID = 0;
        private Int32 _subRequestID = 0;
        private AStoreJobResult _jobResult = AStoreJobResult.None;

        public Int32 RequestID
        {
            get
            {
                return _requestID;
            }

            set
            {
                _requestID = value;
            }
        }

        public Int32 SubRequestID
        {
            get
            {
                return _subRequestID;
            }

            set
            {
                _subRequestID = value;
            }
        }

        public AStoreJobResult JobResult
        {
            get
            {
                return _jobResult;
            }

            set
            {
                _jobResult = value;
            }
        }

        /// <summary>
        /// The parameterless and one-argument constructors both chain to the two-argument one, so
        /// each gives request ID 0. No constructor sets SubRequestID, which stays 0 until its
        /// setter is called.
        /// </summary>
        public AStoreJobResultArgs()
            : this(AStoreJobResult.None)
        {
            // There is no code.
        }

        public AStoreJobResultArgs(AStoreJobResult jobResult)
            : this(jobResult, 0)
        {
            // There is no code.
        }

        public AStoreJobResultArgs(AStoreJobResult jobResult, Int32 requestID)
        {
            _jobResult = jobResult;
            _requestID = requestID;
        }
    }
}
