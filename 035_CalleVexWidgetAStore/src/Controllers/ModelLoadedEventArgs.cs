/*
 * Reports a loaded model together with the request id and the service request that produced it.
 */
using System;
using System.Collections.Generic;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers
{
    public class ModelLoadedEventArgs : EventArgs
    {
        /// <summary>
        /// A protected field, so subclasses can set the id directly as well as through RequestID.
        /// </summary>
        protected int _requestID;
        public int RequestID
        {
            get { return _requestID; }
            set { _requestID = value; }
        }

        public AStoreServiceRequest ServiceType { get; private set; }

        public AStoreModelBase Model { get; private set; }

        /// <summary>
        /// Each instance gets its own empty dictionary, keyed by service request and writable by
        /// any holder.
        /// </summary>
        public Dictionary<AStoreServiceRequest, string> UriStringDic = new Dictionary<AStoreServiceRequest, string>();

        public ModelLoadedEventArgs(int requestID, AStoreModelBase model, AStoreServiceRequest serviceType)
        {
            _requestID = requestID;
            Model = model;
            ServiceType = serviceType;
        }
    }
}
