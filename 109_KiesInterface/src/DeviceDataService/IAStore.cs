using System;
using System.Collections.Generic;

namespace Kies.Interface.DeviceDataService
{
    /// <summary>
    /// The synchronous Install reports its result as an int, 1 or 0, while Uninstall reports a
    /// bool.
    /// </summary>
    public interface IAStore
    {
        // sync version
        /* return :
            1 : SUCCESS
            0 : FAIL
         */        
        int Install(string appPath);

        // Uninstall. appName is application name to delete.
        bool Uninstall(string appName);

        // get menory size information
        void GetMemorySize(out long available, out long total);

        // get battery info, range 0 ~ 100
        int GetBatteryLevel();

        /* get application list who installed. return value is count of list.
            each installed application has an package id value. n'th application has
            n value. n value is a dynamic value
            if anotehr application installed, n value is not unique each other.
            ex) number of installed application == 10 // 2149580800, 2149580801 ... 2149580809
                if one of the installed application deleted, -  2149580800, 2149580801 ,2149580802, ..., 2149580808
         */
        int AppListCount();

        // for multi purpose
        List<IAppInfo> GetAppInfo(uint loadType, string appId);

        // async install/uninstall
        IAsyncResult AsyncInstall(string appPath, JobCompletedInstall callback);
        /// <summary>
        /// The callback reports only success or failure, unlike AsyncInstall, whose callback gets
        /// the int result code.
        /// </summary>
        IAsyncResult AsyncUninstall(string appName, JobCompleted callback);

        // get IMEI number
        string GetIMEI();

        // get IMSI number
        string GetIMSI();

        // get ODC version
        string GetODCVersion();

        // deinitialization
        void DeInit();

        // wceload process terminate
        void TerminateWceloadProcess();

        // status of wceload process
        bool IsWceloadProcessAlive();

        /// <summary>
        /// Lets a caller poll how far the current install or uninstall has got.
        /// </summary>
        int GetCurrentProgress();
    }
}
