/*
 * Numbers the mode-change choices from 0 to 7 as integer ids, with UNKNOWN at -1 so it lies
 * outside that valid range.
 */
namespace Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper
{
    public enum MODECHANGE
    {
        UNKNOWN                                 = -1,
        ID_POPUP_MODECHANGE_PCMANAGER			= 0,
        ID_POPUP_MODECHANGE_UMS					= 1,
        ID_POPUP_MODECHANGE_MTP					= 2,
        ID_POPUP_MODECHANGE_MODEM				= 3,
        ID_POPUP_MODECHANGE_MUSIC				= 4,
        ID_POPUP_MODECHANGE_HOME				= 5,
        ID_POPUP_MODECHANGE_BUSINESS			= 6,
        ID_POPUP_MODECHANGE_OPENED_MODEM		= 7,
    };
}
