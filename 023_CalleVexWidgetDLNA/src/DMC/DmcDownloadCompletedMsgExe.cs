/*
 * Handles the download-completed notice by logging it and calling the registered transfer-state
 * callback with true, if there is one; arg is not read, and exceptions are only logged.
 */
using System;
using CalleVex.Widget.DLNA.ViewModels;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;

namespace CalleVex.Widget.DLNA.DMC
{
    public class DmcDownloadCompletedMsgExe : IDmcMsgExe
    {
        public override void Execute(IntPtr arg)
        {
            try
            {
                Global.DebugLog("DAPI_DOWNLOAD_COMPLETED");
                if (ContentListViewModel.Instance.TransferStateMethod != null)
                {
                    ContentListViewModel.Instance.TransferStateMethod(true);
                }
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
            }
        }
    }
}
