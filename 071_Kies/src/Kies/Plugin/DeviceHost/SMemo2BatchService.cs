/*
 * Configures SNoteBatchService for the S Memo app: display name, app type, batch service type and
 * default file name "SMemo.ssn". The device constructors chain to the parameterless one for these
 * values, then add host and connection details.
 */
using System;
using Kies.Interface.Framework;
using Kies.Interface.Device;

using resource = Kies.Locale.Resources.Res;

namespace Kies.Plugin.DeviceHost
{
    public class SMemo2BatchService : SNoteBatchService
    {
        public SMemo2BatchService()
        {
            appName = resource.MNU_SMemo;
            appType = AppType.SMEMO2;
            Type = BatchServiceType.SMemo2;
            FileName = "SMemo.ssn";
        }

        public SMemo2BatchService(IDeviceHost deviceHost) : this ()
        {
            DeviceHost = deviceHost;
        }

        public SMemo2BatchService(IDeviceHost deviceHost, IDeviceConnectionInfo internalDC, string defaultPath) : this()
        {
            DeviceHost = deviceHost;
            _internalDC = internalDC;
            _SNoteDefaultFolder = defaultPath;
        }

        /// <summary>
        /// Skips the parameterless constructor, so it repeats the identity settings and uses the
        /// caller's folder and file name; DeviceHost is not set here.
        /// </summary>
        public SMemo2BatchService(string FolderPath, string FileName)
        {
            appName = resource.MNU_SMemo;
            appType = AppType.SMEMO2;
            Type = BatchServiceType.SMemo2;
            this.FolderPath = FolderPath;
            this.FileName = FileName;
        }

    }
}
