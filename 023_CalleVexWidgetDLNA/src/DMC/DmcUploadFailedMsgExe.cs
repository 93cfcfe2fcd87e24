/*
 * Two DMC message handlers. One reports a failed upload by calling the content list's
 * transfer-state callback with false, and only when that callback is set. The other reads a device
 * record from native memory and marks that renderer as transitioning. Both log and swallow any
 * exception, so nothing propagates back to the caller of Execute.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Widget.DLNA.DMC
{
    public class DmcUploadFailedMsgExe : IDmcMsgExe
    {
        public override void Execute(IntPtr arg)
        {
            try
            {
                Global.DebugLog("DAPI_UPLOAD_FAILED");
                // 파일 보내기가 실패함
                if (ViewModels.ContentListViewModel.Instance.TransferStateMethod != null)
                {
                    ViewModels.ContentListViewModel.Instance.TransferStateMethod.Invoke(false);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
    }

    public class DmcDMRTransitioningMsgExe : IDmcMsgExe
    {
        public override void Execute(IntPtr arg)
        {
            try
            {
                Global.DebugLog("DAPI_DMR_TRANSITIONING");
                // arg must point to a DEVICE_ARG_T. The struct is copied into managed memory
                // before DeviceInformation is built from it.
                DEVICE_ARG_T devArg = (DEVICE_ARG_T)Marshal.PtrToStructure(arg, typeof(DEVICE_ARG_T));
                DeviceInformation devInfo = new DeviceInformation(devArg);

                // SetPlayState gets the UDN with a "uuid:" prefix, so a UDN of 1234 is passed as
                // "uuid:1234".
                string uuidOfDevArg = "uuid:" + devInfo.UDN;

                ViewModels.DMRListViewModel.Instance.SetPlayState(uuidOfDevArg, Global._enumPlayState.StateTransitioning);

            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
    }
}
