/*
 * Reacts to the download-failed notice by logging it and then calling the content list's
 * transfer-state callback with false, if a callback is set. Any exception thrown by the callback
 * is logged and swallowed.
 */
namespace CalleVex.Widget.DLNA.DMC
{
    using System;
    using CalleVex.Widget.DLNA.ViewModels;

    public class DmcDownloadFailedMsgExe : IDmcMsgExe
    {

        #region IDmcMsgExe Members

        public override void Execute(IntPtr arg)
        {
            try
            {
                Global.DebugLog("DAPI_DOWNLOAD_FAILED");

                if (ContentListViewModel.Instance.TransferStateMethod != null)
                    ContentListViewModel.Instance.TransferStateMethod(false);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        #endregion
    }
}
