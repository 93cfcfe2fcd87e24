/*
 * Holds the string fields that describe one action's response, plus a ResponseParameter created
 * with each instance, so Parameter is never null unless a subclass replaces the protected field.
 */
using System;

namespace Kies.Interface.Framework
{
    public class ActionResponse
    {
        public string ActionID; 
        public string ElapsedTime;
        public string PerfDesc;
        public string Destination;
        public string Action;
        public string PerfAction;
        public string Inning;

        protected ResponseParameter _parameter;
        public ResponseParameter Parameter
        {
            get
            {
                return _parameter;
            }
        }

        public ActionResponse()
        {
            this._parameter = new ResponseParameter();
        }
    }

    public class ResponseParameter
    {
        /// <summary>
        /// A new response reports Success, an empty description and zero valid files until a
        /// handler fills these in.
        /// </summary>
        public BATErrorCode ErrorCode = BATErrorCode.Success;
        public string ErrorDescription = string.Empty;

        public int ValidFileCount = 0;
        public long TotalValidFileSize = 0;
    }
}
