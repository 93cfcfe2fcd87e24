/*
 * Handles a notice that a media server was discovered. It copies the native device argument into a
 * DeviceInformation, then builds a DMSElement on the UI thread with the server's name, UDN, icon
 * and a tooltip taken from its URLBase. If the UDN matches the currently selected server, the
 * element is re-bound as MyDMS; otherwise it is appended to the shared server list unless the list
 * already holds that UDN. Both Dispatcher.Invoke calls are synchronous, so element is filled in
 * before later code reads it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using CalleVex.Widget.DLNA.ViewModels;
using System.Windows;
using CalleVex.Widget.DLNA;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.Widget.DLNA.View;
using CalleVex.UI.Controls;
using System.Linq.Expressions;

namespace CalleVex.Widget.DLNA.DMC
{
    public class DmcDMSAddedMsgExe : IDmcMsgExe
    {
        public override void Execute(IntPtr arg)
        {
            try
            {
                // When the widget-wide working flag is false, nothing is built or added.
                if (DLNAManager.AllShraeWidgetWorking == false)
                {
                    Global.DebugLog("Widget Closing: Fail to add DMS");
                    return;
                }

                // arg must point to native memory laid out as DEVICE_ARG_T; PtrToStructure copies
                // it into a managed value.
                DEVICE_ARG_T tDevArg = (DEVICE_ARG_T)Marshal.PtrToStructure(arg, typeof(DEVICE_ARG_T));
                DeviceInformation devInfo = new DeviceInformation(tDevArg);

                Global.DebugLog("DAPI_DMS_ADDED : " + devInfo.DeviceName + "/" + devInfo.UDN);

                char[] cachesPath = new char[1];
                DMSElement element = null;

                //GUI Thread
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate
                    {
                        // Runs on the UI thread; Invoke blocks until this delegate finishes, so
                        // element is set before the UDN comparison after it.
                        element = new DMSElement();
                        element.NAME = devInfo.DeviceName;
                        element.UDN = devInfo.UDN;

                        element.DeviceIconUri = DmcManager.Instance.GetDeviceIconUri(element.UDN);

                        try
                        {
                            String struri = "URLBase";
                            int size = 1024;
                            System.Text.StringBuilder urlString = new System.Text.StringBuilder();

                            // Asks the native API for the device's URLBase detail, written into
                            // urlString; size is passed as the buffer limit.
                            DmcManager.Instance.getDAPI().DAPI_GET_DEVICE_DETAIL(element.UDN, struri, (int)size, urlString);
                            String struri2 = urlString.ToString();

                            if (struri2.StartsWith("http://"))
                            {
                                string[]
                                        values = struri2.Split(new char[] { '/', ':' });

                                element.StrToolTip = devInfo.DeviceName + "\n(" + values[3] + ")";
                            }
                            else
                                element.StrToolTip = devInfo.DeviceName + "\n(" + struri2 + ")";
                        }
                        catch (Exception e)
                        {
                            Global.DebugLog(e.Message);
                            // On any failure the tooltip falls back to the bare device name.
                            element.StrToolTip = devInfo.DeviceName;
                        }
                    }
                        ));

                //Current My Device: Set My Device Again
                if (!String.IsNullOrEmpty(DMSViewModel.Instance.DmsServer.UDN) &&
                    DMSViewModel.Instance.DmsServer.UDN.Equals(element.UDN))
                {
                    // The rediscovered server is the current one, so it replaces MyDMS and
                    // restarts its thread without being put in the list.
                    Global.DebugLog("MyDMS is not added");
                    DMSListViewModel.Instance.MyDMS = element;
                    element.StartAddDMSThread();
                    return;
                }
                // DMS Added
                else
                {
                    // The lock is held across the duplicate check and the synchronous UI-thread
                    // add, so two notices for one UDN cannot both pass the check.
                    lock (DMSListViewModel.Instance.DMS_LIST)
                    {
                        foreach (DMSElement DMS_ in DMSListViewModel.Instance.DMS_LIST)
                        {
                            // UDN이 같은 DMS는 중복 추가하지 않음
                            if (element.UDN == DMS_.UDN)
                            {
                                // A duplicate leaves Execute entirely, so no second add thread is
                                // started.
                                return;
                            }
                        }

                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(
                            delegate
                            {
                                try
                                {
                                    DLNAMainWindow mainView = DLNAWidget.GetMainView();

                                    // The first server found ends the searching notice: it is
                                    // hidden, its progress animation is collapsed and its timer is
                                    // stopped.
                                    mainView.DMS_LIST_VIEW.Notice_DataSearch.Visibility = Visibility.Collapsed;
                                    mainView.DMS_LIST_VIEW.Notice_DataSearch.ui_waitProgress.IsBeginStroyBoard = Visibility.Collapsed;
                                    mainView.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Stop();

                                    // DMS 디바이스가 Notice_NotSearchNot 중복으로 나타나는 문제
                                    if (mainView.DMS_LIST_VIEW.Notice_NotSearchNot.Visibility != Visibility.Visible)
                                    {
                                        // The element is listed only while the not-found notice is
                                        // hidden.
                                        mainView.DMS_LIST_VIEW.LB_DMS.Visibility = Visibility.Visible;
                                        DMSListViewModel.Instance.DMS_LIST.Add(element);
                                    }
                                    else
                                    {
                                        Global.DebugLog("Notice Window is visible, Element will not be added");
                                        // This return leaves only the delegate; Execute goes on
                                        // and still calls StartAddDMSThread below.
                                        return;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Global.DebugLog(ex.ToString());
                                }
                            }));
                    }
                }

                element.StartAddDMSThread();
            }
            catch (Exception e)
            {
                // Any failure is logged and not rethrown to the caller.
                Global.DebugLog(e.ToString());
            }
        }
    }
}
