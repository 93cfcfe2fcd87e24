/*
 * Contract for a download manager that queues file transfers to a device connection, either as
 * plain paths or as AStore sources copied to a given target path.
 */
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Thunder & FileNavigator Widget Callback interface
    /// </summary>
    public interface IDeviceDownloadHelper
    {
        void RequestDownloads(IDeviceConnection deviceconnection, string[] filepathes);
        void RequestDownloadForAStore(IDeviceConnection deviceconnection, string[] sourcePathes, string targetPath);
    }
}
