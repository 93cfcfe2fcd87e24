/*
 * Request directions: PUT is 1 and GET is 2.
 */
namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public enum REQUESTTYPE 
    {
        PUT = 1,
        GET,
    };

}
