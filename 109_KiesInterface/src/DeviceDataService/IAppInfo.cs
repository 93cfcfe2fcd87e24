/*
 * Read-only view of one installed application, as IAStore.GetAppInfo returns in a list. Every
 * value is a string, sizes and dates included.
 */
using System;

namespace Kies.Interface.DeviceDataService
{
    public interface IAppInfo
    { 
        string AppName{ get; }
        string AppID { get ; }
        string Icon { get ; }
        string Manufacturer { get ; }
        string Version { get ; }
        string Size { get ; }
        string DataSize { get ; }
        string PurchaseDate { get ; }
        string ExpirationDate { get ; }
        string Description { get ; }
        string RecordID { get ; }
        string InstalledPath{ get; }
    }
}
