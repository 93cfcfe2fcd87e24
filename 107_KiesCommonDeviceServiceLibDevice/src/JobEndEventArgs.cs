using System;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Tells the handlers of a file transfer job that the job has ended.
    /// </summary>
    public class JobEndEventArgs : EventArgs
    {
    }
}
