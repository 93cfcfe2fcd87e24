/*
 * Handles the upload-completed event by reporting success to the transfer-state callback
 * registered on the content list view model. When no callback is set, the event is only logged.
 */
using System;
using System.Windows;
using CalleVex.Widget.DLNA.View;
using System.Windows.Controls;
using System.Windows.Interop;

namespace CalleVex.Widget.DLNA.DMC
{
    /// <summary>
    /// DMC Upload Completed Event Handler.
    /// </summary>
    public class DmcUploadCompletedMsgExe : IDmcMsgExe
    {
        public override void Execute(System.IntPtr arg)
        {
            try
            {
                Global.DebugLog("DAPI_UPLOAD_COMPLETED");
                if (ViewModels.ContentListViewModel.Instance.TransferStateMethod != null)
                {
                    // Passes true. Exceptions thrown by the callback are logged and swallowed
                    // here.
                    ViewModels.ContentListViewModel.Instance.TransferStateMethod(true);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
    }
}
