/*
 * Window message numbers. The fixed ones are offsets from 0x400, the Win32 WM_USER base, so
 * UM_OPEN is 0x403.
 */
using System;

namespace CalleVex.Services.DeviceManagementImpl.CoreWraper
{
    class WIN32Message
    {
        public static UInt32 UM_USER = 0x400;
        public static UInt32 UM_DEVICECHANGE = UM_USER + 1;
        public static UInt32 UM_OPEN = UM_USER + 3;
        public static UInt32 UM_CURRENTINDEX = UM_USER + 4;
        public static UInt32 UM_CLOSE = UM_USER + 5;
        /// <summary>
        /// Registered numbers are assigned when the class is first used; the same name gives the
        /// same number in every process of the session.
        /// </summary>
        public static UInt32 NPSM_NEWDEVICEQUERY = WIN32API.RegisterWindowMessage("NPSM_NEWDEVICEQUERY");
        public static UInt32 NPS_MAINLIST_LOADING = WIN32API.RegisterWindowMessage("NPS_MAINLIST_LOADING");
        public static UInt32 NPS_FILE_CALLBACK = UM_USER + 101;
        public static UInt32 NPS_COMNCTRL_CHANGE_STATE = UM_USER + 9999;
        public static UInt32 NPS_CHANGELOG = WIN32API.RegisterWindowMessage("NPS_CHANGELOG");

    }
}
