using System.Linq;
using Kies.Interface.Util;
using System.Windows.Controls;
using Kies.Interface.Device;

namespace Kies.Interface.Framework
{
    /// <summary>
    /// Define interfaces of device plugin.
    /// </summary>
    public interface IDevicePlugin : IPlugin
    {
        /// <summary>
        /// Set by the host so the plugin can reach shared device state.
        /// </summary>
        IDeviceHost DeviceHost { get; set; }
        DeviceServiceEnum DeviceServiceType { get; set; }
        bool IsEnabled { get; set; }
        bool IsDispose { get; set; }

        /// <summary>
        /// Got a Metadata when is true
        /// </summary>
        bool IsGetMetaData { get; set; }

        /// <summary>
        /// plugin should refresh when camera is prepared
        /// </summary>
        void NeedReload();

        /// <summary>
        /// Set Listed status of current plugin.
        /// </summary>
        void SetListedStatus();

        /// <summary>
        /// retrieve metadata for current plugin type and items. Entry point of get data from device.
        /// </summary>
        void GetMetadata();

        /// <summary>
        /// Show a loading treeitem.
        /// </summary>
        void ShowLoadingAnimation(bool Active);        


        /// <summary>
        /// A true result means the file is not saved to the PC.
        /// </summary>
        bool CheckNotSavePCFile(FileInfo_ fileInfo);

        void SaveDeviceDBForTransferPC(CallbackInfo info);

    }
}
