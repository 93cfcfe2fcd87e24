/*
 * Returns the per-user application data folder that Windows Forms derives for the running
 * application.
 */
using System.Windows.Forms;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    class GetAppData
    {
        public static string GetAppDataPath()
        {
            // returns the Application Data path
            return Application.UserAppDataPath ;
        }
    }
}
