/*
 * Adapts SNoteBatchService to the plain memo app by setting display name, app type, batch service
 * type and default file name "Memo.ssn". Device-based constructors reuse these through the
 * parameterless constructor, then record the host and connection details.
 */
using System;
 
using Kies.Interface.Framework;
using Kies.Interface.Device;

using resource = Kies.Locale.Resources.Res;

namespace Kies.Plugin.DeviceHost
{
    public class TMemo2BatchService : SNoteBatchService
    {
        public TMemo2BatchService()
        {
            appName = resource.MNU_Memo;
            appType = AppType.TMEMO2;
            Type = BatchServiceType.TMemo2;
            FileName = "Memo.ssn";
        }

        public TMemo2BatchService(IDeviceHost deviceHost) : this ()
        {
            DeviceHost = deviceHost;
        }

        public TMemo2BatchService(IDeviceHost deviceHost, IDeviceConnectionInfo internalDC, string defaultPath) : this()
        {
            DeviceHost = deviceHost;
            _internalDC = internalDC;
            _SNoteDefaultFolder = defaultPath;
        }

        /// <summary>
        /// Bypasses the parameterless constructor, repeating the identity settings and taking
        /// folder and file name from the caller; no DeviceHost is assigned.
        /// </summary>
        public TMemo2BatchService(string FolderPath, string FileName)
        {
            appName = resource.MNU_Memo;
            appType = AppType.TMEMO2;
            Type = BatchServiceType.TMemo2;
            this.FolderPath = FolderPath;
            this.FileName = FileName;
        }

    }
}
