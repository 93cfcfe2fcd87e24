/*
 * Handles a renderer's paused-playback event by reading the device record from the native pointer,
 * building its "uuid:"-prefixed id and marking that renderer paused in the shared renderer list
 * view model. Any exception is logged and swallowed, so the event source never sees it.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Widget.DLNA.DMC
{
    /// <summary>
    /// 設備 發送暫停回應
    /// </summary>
    public class DmcDMRPausedPlaybackMsgExe :IDmcMsgExe
    {
        /// <summary>
        /// 執行
        /// </summary>
        /// <param name="arg"></param>
        public override void Execute(IntPtr arg)
        {
            try
            {
                Global.DebugLog("DAPI_DMR_PAUSED_PLAYBACK");
                DEVICE_ARG_T device = (DEVICE_ARG_T)Marshal.PtrToStructure(arg, typeof(DEVICE_ARG_T));

                DeviceInformation dmr_info = new DeviceInformation(device);

                // The view model is keyed by the UDN with "uuid:" in front; for example, a UDN of
                // "1234" gives the key "uuid:1234".
                string motherBoardSerial = "uuid:" + dmr_info.UDN; //uuid;

                ViewModels.DMRListViewModel.Instance.SetPlayState(motherBoardSerial, Global._enumPlayState.StatePause);
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
            }
        }
    }
}
