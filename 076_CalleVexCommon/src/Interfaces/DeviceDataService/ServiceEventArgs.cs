/*
 * Carries state for device data service events in public fields: closing action and response,
 * prior state, error reason, wrapped event args, action progress counts, password and diary
 * result.
 */
using System;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    public class ServiceEventArgs : EventArgs
    {
        public ClosingActionType ClosingAction;
        public ClosingResponseType closingResponse;
        public ServiceState PrevState;
        public SerivceErrorReason err;
        public EventArgs internalEventArgs;
        public int totalActionCount;
        public int remainedActionCount;
        public string Password;
        public object DiaryResult;
    }
}
