/*
 * Assigns the deployment license key to the Xceed WPF DataGrid licenser through a single static
 * call.
 */
using System.Windows;
using Xceed.Wpf.DataGrid;

namespace CalleVex.MainStage
{
    public static class XceedDeploymentLicense
    {
        public static void SetLicense()
        {
            Xceed.Wpf.DataGrid.Licenser.LicenseKey = "XXXXX-XXXXX-XXXXX-XXXX";
        }
     }
}
