/*
 * Carries an error code, a status, a message, a Current/Max pair and optional context in read-only
 * properties that only the three constructors set. Each constructor fills a different subset, and
 * whatever it skips keeps its default. The metadata constructor leaves FileInfo, Provider and
 * ConInfo null. The file constructors leave MetaDataInfo null.
 */
using System;
using Kies.Interface.MainUI;

namespace Kies.Interface.Device
{
    public class CallbackInfo
    {
		public CallError Error { get; private set; }
		public CallStatus Status { get; private set; }
        public String ErrorMessage { get; private set; }
        public Double Current { get; private set; }
        public Double Max { get; private set; }
        public FileInfo_ FileInfo { get; private set; }
        public Object MetaDataInfo { get; private set; }
        public ITaskProvider Provider { get; private set; }
		public IDeviceConnectionInfo ConInfo { get; private set; }
		public Boolean ProviderAborted { get; private set; }

		public CallbackInfo(CallError error, CallStatus status, String errMsg, Double current, Double max, FileInfo_ fileInfo, ITaskProvider provider)
        {
			this.Error = error;
			this.Status = status;
            this.ErrorMessage = errMsg;
            this.Current = current;
            this.Max = max;
            this.FileInfo = fileInfo;
            this.Provider = provider;
        }

        /// <summary>
        /// Use this constructor when the report refers to metadata rather than a file; it records
        /// no provider and no connection.
        /// </summary>
        public CallbackInfo(CallError error, CallStatus status, String errMsg, Double current, Double max, Object metaInfo)
        {
			this.Error = error;
			this.Status = status;
            this.ErrorMessage = errMsg;
            this.Current = current;
            this.Max = max;
            this.MetaDataInfo = metaInfo;
        }

		/// <summary>
		/// Same as the first constructor plus the connection info; this is the only way to set
		/// ConInfo.
		/// </summary>
		public CallbackInfo(CallError error, CallStatus status, String errMsg, Double current, Double max, FileInfo_ fileInfo, ITaskProvider provider, IDeviceConnectionInfo conInfo)
        {
			this.Error = error;
			this.Status = status;
            this.ErrorMessage = errMsg;
            this.Current = current;
            this.Max = max;
			this.FileInfo = fileInfo;
            this.Provider = provider;
			this.ConInfo = conInfo;
        }
    }
}
