using System;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class ServiceEventArgs : EventArgs
    {
        public ClosingActionType ClosingAction;
        public ClosingResponseType closingResponse;

        // for notifing previous state (restore previous state when error occurred)
        public ServiceState PrevState;

        /// <summary>
        /// Defaults to NoError, so handlers must set it explicitly to report a failure.
        /// </summary>
        public SerivceErrorReason err = SerivceErrorReason.NoError;
        public EventArgs internalEventArgs = null;

        /// <summary>
        /// if the error exception is not enough, do this...
        /// </summary>
        public Exception errExcetion = null;

        /// <summary>
        /// These are progress counters. remainedActionCount counts the actions still to run out of
        /// totalActionCount.
        /// </summary>
        public int totalActionCount;
        public int remainedActionCount;

        public string Password = null;

        public Object DiaryResult = null;
    }
}
