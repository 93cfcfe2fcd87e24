/*
 * Declares what a PIMS widget exposes. PimsResources holds the widget name and loading, saving,
 * loaded and saved texts for the device side and the PC side. IPimsWidget provides the main
 * element, those texts, an environment and the current device data service, plus a check of
 * whether a given service is the current one.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using System.Windows.Shell;
using System.Drawing.Imaging;
using System.Windows.Interop;


namespace CalleVex.UI.Common
{
    public struct PimsResources
    {
        public string widgetName;

        public string device_loading;
        public string device_saving;
        public string device_loaded;
        public string device_saved;

        public string pc_loading;
        public string pc_saving;
        public string pc_loaded;
        public string pc_saved;
    }

    public interface IPimsWidget
    {
        System.Windows.FrameworkElement Main { get; set; }
        PimsResources PimsRes { get; }
        CalleVex.Common.PimsEnvironment PimsEnv { get; set; }
        CalleVex.Common.Interfaces.DeviceDataService.IService CurrentService { get; }
        bool IsCurrentService(CalleVex.Common.Interfaces.DeviceDataService.IService service);
    }
}
