/*
 * Action codes for e-book, battery, Wi-Fi, device profile and meta file steps. Numbering starts at
 * 1 and each later member adds one, so METAFILEDELETE is 15.
 */
namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public enum ACTIONTYPE
    {
        EBOOKLOAD = 1,
        EBOOKSCAN,
        CHECKSCAN,
        BATTERYLEVEL,
        REFRESH,
        AUTOWIFISTATUS,
        AUTOWIFIICON,
        GETDEVICEPROFILE,
        METAFILECREATE,
        METAFILECREATEREADY,
        METAFILECREATECANCEL,
        METAFILECREATEFINISH,
        METAFILEIMPORT,
        METAFILESTATUSREADY,
        METAFILEDELETE,
    };

}
