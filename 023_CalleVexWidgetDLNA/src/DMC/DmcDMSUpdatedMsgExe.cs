/*
 * Handles a media-server updated event from the native DLNA layer. Execute copies the device
 * record out of the pointer, wraps it, and hands it to AddDMS. AddDMS builds a DMSElement on the
 * UI thread, with a tooltip made from the device's URLBase detail. It then stores the element as
 * the local server, drops it as a duplicate, or appends it to the shared server list on the UI
 * thread. Except for duplicates, the element's add thread is started last. Every failure is logged
 * and swallowed, so the native callback never receives an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using CalleVex.Widget.DLNA.View;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Text;
using System.Windows.Threading;

namespace CalleVex.Widget.DLNA.DMC
{
    /// <summary>
    /// DMC DMS Updated Event Handler.
    /// </summary>
    public class DmcDMSUpdatedMsgExe : IDmcMsgExe
    {
        public override void Execute(System.IntPtr arg)
        {
            try
            {
                // The pointer must reference a native DEVICE_ARG_T. PtrToStructure copies it into
                // a managed struct, so the native buffer is not read after this line.
                DEVICE_ARG_T data = (DEVICE_ARG_T)System.Runtime.InteropServices.Marshal.PtrToStructure(arg, typeof(DEVICE_ARG_T));
                DeviceInformation devInfo = new DeviceInformation(data);

                Global.DebugLog("DAPI_DMS_UPDATED : " + devInfo.DeviceName + "/" + devInfo.UDN);
                AddDMS(devInfo, true);

            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Returns false only when an exception escapes the outer block. A duplicate UDN still
        /// returns true.
        /// </summary>
        static bool AddDMS(DeviceInformation devInfo, bool withoutNotify)
        {
            ViewModels.DMSElement element = null;

            try
            {
                Global.DebugLog("AddDMS(START) : " + devInfo.DeviceName + ":" + devInfo.UDN);

                // Invoke is synchronous, so element is fully built before the local-server check
                // below reads element.UDN.
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(delegate
                {
                    element = new ViewModels.DMSElement();
                    element.NAME = devInfo.DeviceName;
                    element.UDN = devInfo.UDN;
                    element.DeviceIconUri = DmcManager.Instance.GetDeviceIconUri(element.UDN);

                    try
                    {                        
                        string key = "URLBase";
                        int len = 1024;
                        StringBuilder value = new StringBuilder();

                        // Asks the native layer for the device's URLBase detail, which is written
                        // into value. If this throws, the tooltip falls back to the device name
                        // alone.
                        DmcManager.Instance.getDAPI().DAPI_GET_DEVICE_DETAIL(element.UDN, key, len, value);
                        string result = value.ToString();

                        if( result.StartsWith("http://") )
                        {
                            string[] szArray = result.Split(new char[] { '/', ':' });
                            element.StrToolTip = devInfo.DeviceName +  "\n(" + szArray[3] + ")";
                        }
                        else
                            element.StrToolTip = devInfo.DeviceName + "\n(" + result + ")";
                    }
                    catch (Exception ex)
                    {
                        Global.DebugLog(ex.Message);
                        element.StrToolTip = devInfo.DeviceName;
                    }
                }));

                // When the UDN equals the one held by DMSViewModel's DmsServer, the element
                // becomes MyDMS and is kept out of DMS_LIST. An empty stored UDN skips this
                // branch, so no device is taken as the local server.
                if (!string.IsNullOrEmpty(ViewModels.DMSViewModel.Instance.DmsServer.UDN) && ViewModels.DMSViewModel.Instance.DmsServer.UDN.Equals(element.UDN))
                {
                    Global.DebugLog("MyDMS is not added");
                    ViewModels.DMSListViewModel.Instance.MyDMS = element;
                }
                else
                {
                    // The lock is held across both the duplicate scan and the synchronous add.
                    // Because of this, two calls of this method for the same UDN cannot both pass
                    // the scan.
                    lock (ViewModels.DMSListViewModel.Instance.DMS_LIST)
                    {
                        foreach (ViewModels.DMSElement item in ViewModels.DMSListViewModel.Instance.DMS_LIST)
                        {
                            // DMS가 새롭게 Update 되었을 때, DMS가 중복이라면 추가하지 않는다.
                            if (element.UDN == item.UDN)
                            {
                                // A known UDN returns here, before StartAddDMSThread, so a
                                // re-announced server gets neither a second list entry nor a
                                // second thread.
                                return true;
                            }
                        }
                        // Any arriving device ends the search wait. The searching notice and its
                        // progress animation are hidden and the search timer is stopped, whatever
                        // happens next.
                        System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(delegate
                        {
                            try
                            {
                                DLNAMainWindow dlna = DLNAWidget.GetMainView();
                                dlna.DMS_LIST_VIEW.Notice_DataSearch.Visibility = Visibility.Collapsed;
                                dlna.DMS_LIST_VIEW.Notice_DataSearch.ui_waitProgress.IsBeginStroyBoard = Visibility.Collapsed;
                                dlna.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Stop();
                                // While the not-found notice is visible, the element is left out
                                // of DMS_LIST. This return only leaves the delegate, so
                                // StartAddDMSThread below still runs for the element.
                                if (dlna.DMS_LIST_VIEW.Notice_NotSearchNot.Visibility == Visibility.Visible)
                                {
                                    Global.DebugLog("Notice Window is visible, Element will not be added");
                                    return;
                                }
                                else
                                {
                                    dlna.DMS_LIST_VIEW.LB_DMS.Visibility = Visibility.Visible;
                                    ViewModels.DMSListViewModel.Instance.DMS_LIST.Add(element);
                                }
                            }
                            catch (Exception ex)
                            {
                                Global.DebugLog(ex.ToString());
                            }
                        }));

                    }
                }
                // Reached for the local server and for every server that passed the duplicate
                // scan.
                element.StartAddDMSThread(); 
                return true;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return false;
            }
        }
    }
}
