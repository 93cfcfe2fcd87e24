/*
 * Handles the notice that a media renderer has left the network. It reads the native device record
 * behind arg, finds the matching renderer in the shared DMR list by UDN, and removes that renderer
 * on the UI thread. If the list is then empty, the main window's renderer-search notice and its
 * progress animation are shown, and the notice's search timer is restarted with a 10 second
 * interval. The search and the update both run under a lock on the DMR list, and any exception is
 * logged rather than passed to the caller.
 */
using CalleVex.Widget.DLNA.ViewModels;

namespace CalleVex.Widget.DLNA.DMC
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public class DmcDMRRemovedMsgExe : IDmcMsgExe
    {

        #region IDmcMsgExe Members

        public override void Execute(IntPtr arg)
        {
            try
            {
                Global.DebugLog("DAPI_DMR_REMOVED");

                // arg must point to unmanaged memory laid out as DEVICE_ARG_T; the copy is wrapped
                // in DeviceInformation and only its UDN is read here.
                DEVICE_ARG_T temp = (DEVICE_ARG_T)Marshal.PtrToStructure(arg, typeof(DEVICE_ARG_T));
                DeviceInformation dev = new DeviceInformation(temp);

                bool isExist = false;
                DMRElement target = null;

                // The lock covers both the search and the empty-list check, so other code that
                // locks the same list cannot change it between them.
                lock (DMRListViewModel.Instance.DMR_LIST)
                {
                    foreach (DMRElement item in DMRListViewModel.Instance.DMR_LIST)
                    {
                        // The first item with a matching UDN is taken. An unknown UDN leaves the
                        // list untouched, but the empty-list check below still runs.
                        if (dev.UDN == item.UDN)
                        {
                            isExist = true;
                            target = item;
                            break;
                        }
                    }

                    if (isExist)
                    {
                        // Invoke blocks until the UI thread has run the removal, so the Count read
                        // below already reflects it. The renderer's playlist is cleared before the
                        // element is removed, and DMRCount is copied from the list afterwards so
                        // the content view shows the new number.
                        System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            try
                            {
                                target.PlayList.Clear();
                                DMRListViewModel.Instance.DMR_LIST.Remove(target);
                                ContentListViewModel.Instance.DMRCount = DMRListViewModel.Instance.DMR_LIST.Count;
                            }
                            catch (Exception ex)
                            {
                                Global.DebugLog(ex.ToString());
                            }
                        }));
                    }

                    if (DMRListViewModel.Instance.DMR_LIST.Count == 0)
                    {
                        CalleVex.Widget.DLNA.View.DLNAMainWindow mainWindow;
                        mainWindow = DLNAWidget.GetMainView();
                        System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            try
                            {
                                mainWindow.DMR_LIST_VIEW.Notice_DataSearchDMR.Visibility = System.Windows.Visibility.Visible;
                                mainWindow.DMR_LIST_VIEW.Notice_DataSearchDMR.ui_waitProgress.IsBeginStroyBoard = System.Windows.Visibility.Visible;
                                // The new 10 second interval is set before Start, so the notice
                                // waits that long before its timer callback runs.
                                mainWindow.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Interval = TimeSpan.FromSeconds(10);
                                mainWindow.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Start();
                            }
                            catch (Exception ex)
                            {
                                Global.DebugLog(ex.ToString());
                            }
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        #endregion
    }
}
