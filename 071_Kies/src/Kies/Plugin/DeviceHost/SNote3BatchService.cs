/*
 * Sets up SNoteBatchService for the S Note app with its display name, app type, batch service type
 * and default file name "SNote.sn3". Constructors taking a device host chain to the parameterless
 * one and then store the host and connection details.
 */
using System;
using Kies.Interface.Framework;
using Kies.Interface.Device;

using resource = Kies.Locale.Resources.Res;

namespace Kies.Plugin.DeviceHost
{
    public class SNote3BatchService : SNoteBatchService
    {
        public SNote3BatchService()
        {
            appName = resource.MNU_SNote;
            appType = AppType.SNOTE3;
            Type = BatchServiceType.SNote3;
            FileName = "SNote.sn3";
        }

        public SNote3BatchService(IDeviceHost deviceHost) : this ()
        {
            DeviceHost = deviceHost;
        }

        public SNote3BatchService(IDeviceHost deviceHost, IDeviceConnectionInfo internalDC, string defaultPath) : this()
        {
            DeviceHost = deviceHost;
            _internalDC = internalDC;
            _SNoteDefaultFolder = defaultPath;
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, so the identity settings are repeated
        /// and the caller's folder and file name replace the default; DeviceHost is left
        /// unassigned.
        /// </summary>
        public SNote3BatchService(string FolderPath, string FileName)
        {
            appName = resource.MNU_SNote;
            appType = AppType.SNOTE3;
            Type = BatchServiceType.SNote3;
            this.FolderPath = FolderPath;
            this.FileName = FileName;
        }

    }
}
