/*
 * Handles a renderer-stopped notification from the native layer. It copies the device structure
 * that arg points to, marks that renderer as stopped in the renderer list and, when the stopped
 * renderer is the one DmcManager holds in PlayUdn, passes the stored server UDN, renderer UDN and
 * object ID to PlayToDMR again.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.Media;
using CalleVex.Widget.DLNA.ViewModels;
using CalleVex.Widget.DLNA.View;


namespace CalleVex.Widget.DLNA.DMC
{
    public class DmcDMRStoppedMsgExe : IDmcMsgExe
    {
        public override void Execute(IntPtr arg)
        {
            try
            {
                Global.DebugLog("DAPI_DMR_STOPPED");
                DEVICE_ARG_T device_t = (DEVICE_ARG_T)Marshal.PtrToStructure(arg, typeof(DEVICE_ARG_T));
                DeviceInformation deviceInfo = new DeviceInformation(device_t);

                // PlayUdn holds the "uuid:"-prefixed form, so the prefix is needed for the Equals
                // check below to match; an empty PlayUdn skips the replay.
                string strDmrUdn = "uuid:" + deviceInfo.UDN;
                DMRListViewModel.Instance.SetPlayState(strDmrUdn, Global._enumPlayState.StateStop);
                if(DmcManager.Instance.PlayUdn.Length > 0)
                {
                    if(DmcManager.Instance.PlayUdn.Equals(strDmrUdn))
                    {
                        DmcManager.Instance.PlayToDMR(DmcManager.Instance.PlayDmsUdn, DmcManager.Instance.PlayUdn, DmcManager.Instance.PlayObjectID);
                    }
                }
            }
            catch (Exception error)
            {
                Global.DebugLog(error.ToString());
            }
        }
    }
}
