using System;
using System.Runtime.InteropServices;

using CalleVex.Widget.DLNA.ViewModels; 

namespace CalleVex.Widget.DLNA.DMC
{
    /// <summary>
    /// DMR player playing msg
    /// </summary>
    public class DmcDMRPlayingMsgExe: IDmcMsgExe
    {
        public override void Execute(IntPtr arg)
        {
            try
            {
                /* Logs */
                Global.DebugLog("DAPI_DMR_PLAYING");

                /* convert, handle error */
                DEVICE_ARG_T _dev_arg = (DEVICE_ARG_T)Marshal.PtrToStructure(arg, typeof(DEVICE_ARG_T));
                // The native structure is copied out of the pointer first; the pointer is not used
                // after this.
                DeviceInformation _dev_info = new DeviceInformation(_dev_arg);

                /* Set UDN Id */
                string _udn = "uuid:" + _dev_info.UDN;

                /* Set occurance at device play state with serial process */
                DMRListViewModel.Instance.SetPlayState(_udn, Global._enumPlayState.StatePlay);
            }
            catch (Exception exc) { Global.DebugLog(exc.ToString()); }
        }
    }
}
