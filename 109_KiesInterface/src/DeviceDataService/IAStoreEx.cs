using Kies.Interface.Device;

namespace Kies.Interface.DeviceDataService
{
    /// <summary>
    /// Install and Uninstall here are overloads of the base members that report through callbacks
    /// instead of a return value.
    /// </summary>
    public interface IAStoreEx : IAStore
    {
        // get connection information
        IDeviceConnectionInfo GetConnection();

        // get CSC information
        string GetCSC();

        // get GALSAREN information
        string GetGALSAREN();

        // get MNC information
        string GetMNC();

        // get free/total memory size for partitial table
        void GetAppInstallPartitionMemorySize(IDeviceConnectionInfo connMTP, TargetVolume volume, out long available, out long total, PartitionType partition);

        // get value of registry
        string GetRegistry(string path);

        // set value of registry
        bool SetRegistry(string path, string value);

        // get phone number
        string GetPhoneNumber();

        /// <summary>
        /// The text passed in and the text returned are handled as opaque strings.
        /// </summary>
        string GetRIRequestData(string purchaseResponse);

        // get open api(accessory api ) version
        string GetOpenApiVersion();

        // get installation setting
        TargetVolume GetInstallationSetting();

        // set installation setting
        bool SetInstallSetting(int state);

        /*  install application with license, finder, APPID, icon path, custom callback to device.
         */
        void Install(string appFileName, string licensePath, TargetVolume vol, FileType fileType,
                            string appID, string iconPath, InstallCompleted callback);

        // uninstall application with appID, custom callback to device
        void Uninstall(string appID, UnInstallCompleted callback);

        // get appPackageID appplication size ( only static application)
        long GetAppSize(string appId);

        /// <summary>
        /// Gives the count per FileType; FileType.All asks for every kind.
        /// </summary>
        uint GetAvailableAppCount(FileType filetype);
    }
}
