using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using CalleVex.Widget.DLNA.ViewModels;
using CalleVex.Widget.DLNA.View;

namespace CalleVex.Widget.DLNA.DMC
{
    /// <summary>
    /// Handles a renderer-added notification by adding it once to the renderer list on the UI
    /// thread.
    /// </summary>
    public class DmcDMRAddedMsgExe : IDmcMsgExe
    {
        public override void Execute(IntPtr arg)
        {
            try
            {
                // Devices reported while the widget is shutting down are ignored.
                if (!DLNAManager.AllShraeWidgetWorking)
                {
                    Global.DebugLog("Widget Closing: Fail to add DMR");
                    return;
                }

                DEVICE_ARG_T device_t = (DEVICE_ARG_T)Marshal.PtrToStructure(arg, typeof(DEVICE_ARG_T));
                DeviceInformation devInfo = new DeviceInformation(device_t);
                Global.DebugLog("DAPI_DMR_ADDED" + devInfo.DeviceName + ":" + devInfo.UDN);

                // The local renderer is never listed as a target, so sending to itself is not
                // possible.
                if (!string.IsNullOrEmpty(DMSViewModel.Instance.MyRenderer.UDN))
                {
                    if (DMSViewModel.Instance.MyRenderer.UDN.Equals(devInfo.UDN))
                    {
                        Global.DebugLog("MyRender is not added");
                        return;
                    }
                }

                // Duplicate UDNs are dropped; the lock covers both this check and the synchronous
                // UI-thread add, so two concurrent notifications cannot both pass the check.
                lock (DMRListViewModel.Instance.DMR_LIST)
                {
                    foreach (DMRElement element in DMRListViewModel.Instance.DMR_LIST)
                    {
                        if (devInfo.UDN == element.UDN)
                        {
                            return;
                        }
                    }

                    // Invoke is synchronous, so the add finishes before the lock is released.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        try
                        {
                            DLNAMainWindow mainView = DLNAWidget.GetMainView();
                            if (mainView != null)
                            {
                                // The first renderer found ends the searching notice and its
                                // timer.
                                mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.Visibility = Visibility.Collapsed;
                                mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.ui_waitProgress.IsBeginStroyBoard = Visibility.Collapsed;
                                mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Stop();

                                // While the "no device found" notice is shown, new renderers are
                                // not added.
                                if (mainView.DMR_LIST_VIEW.Notice_NotSearchNotDMR.Visibility != Visibility.Visible)
                                {
                                    DMRElement dmrElement = new DMRElement();
                                    dmrElement.NAME = devInfo.DeviceName;
                                    dmrElement.UDN = devInfo.UDN;
                                    dmrElement.DeviceIconUri = DmcManager.Instance.GetDeviceIconUri(dmrElement.UDN);

                                    try
                                    {
                                        StringBuilder detail = new StringBuilder();
                                        DmcManager.Instance.getDAPI().DAPI_GET_DEVICE_DETAIL(dmrElement.UDN, "URLBase", 1024, detail);
                                        string strUrlBase = detail.ToString();
                                        if (strUrlBase.StartsWith("http://"))
                                        {
                                            string[] parts = strUrlBase.Split(new char[] { '/', ':' });
                                            dmrElement.StrToolTip = devInfo.DeviceName + "\n(" + parts[3] + ")";
                                        }
                                        else
                                        {
                                            dmrElement.StrToolTip = devInfo.DeviceName + "\n(" + strUrlBase + ")";
                                        }
                                    }
                                    catch (Exception detailError)
                                    {
                                        // If the detail lookup fails, the tooltip still shows the
                                        // device name.
                                        Global.DebugLog(detailError.Message);
                                        dmrElement.StrToolTip = devInfo.DeviceName;
                                    }

                                    DMRListViewModel.Instance.DMR_LIST.Add(dmrElement);
                                    // Keeps the count shown in the content view in step with the
                                    // list.
                                    ContentListViewModel.Instance.DMRCount = DMRListViewModel.Instance.DMR_LIST.Count;
                                }
                                else
                                {
                                    Global.DebugLog("기기 검색할 수 없음 안내창이 떠 있음");
                                }
                            }
                            else
                            {
                                Global.DebugLog("DLNAWidget.GetMainView() is null");
                            }
                        }
                        catch (Exception uiError)
                        {
                            Global.DebugLog(uiError.ToString());
                        }
                    }));
                }
            }
            catch (Exception error)
            {
                Global.DebugLog(error.ToString());
            }
        }
    }
}
