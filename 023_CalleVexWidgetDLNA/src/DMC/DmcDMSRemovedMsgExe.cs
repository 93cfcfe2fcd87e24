/*
 * Handles a native notice that a media server has gone away. It copies the device arguments out of
 * unmanaged memory and removes the matching server from the view models on the UI thread. A match
 * with the widget's own server only clears that entry and stops there. Otherwise the shared server
 * list is searched under a lock, and the entry that is found has its loader thread stopped, its
 * media cleared and is removed. If that server was feeding the content browser, the user is told
 * and the browser is reset, and an empty list restarts the search notice; failures are only
 * logged.
 */
using CalleVex.Widget.DLNA.View;
using CalleVex.Widget.DLNA.ViewModels;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System;
using System.Collections.Generic;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget.DLNA.DMC
{
    public class DmcDMSRemovedMsgExe : IDmcMsgExe
    {
        override public void Execute(IntPtr arg)
        {
            try
            {
                Global.DebugLog("DAPI_DMS_REMOVED");
                // PtrToStructure copies the native DEVICE_ARG_T into a managed value, and only
                // that copy is used from here on.
                DEVICE_ARG_T oArg = (DEVICE_ARG_T)Marshal.PtrToStructure(arg, typeof(DEVICE_ARG_T));
                DeviceInformation device = new DeviceInformation(oArg);

                bool isExist = false;
                DMSElement target = null;
                if (DMSListViewModel.Instance.MyDMS != null)//Loacl Sharing을 지원하지 않으므로 여기까지만
                {
                    // A match with the widget's own server is cleared here, and the method returns
                    // without searching DMS_LIST.
                    if (DMSListViewModel.Instance.MyDMS.UDN.Equals(device.UDN))
                    {
                        // Invoke blocks until the UI thread has run the cleanup, so by the return
                        // MyDMS is already null unless the cleanup threw.
                        System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
                       {
                           try
                           {
                               DMSListViewModel.Instance.MyDMS.KillAddDMSThread();
                               DMSListViewModel.Instance.MyDMS.MEDIA.Clear();
                               DMSListViewModel.Instance.MyDMS = null;
                           }
                           catch (Exception e)
                           {
                               Global.DebugLog(e.ToString());
                           }
                       }));
                        return;
                    }
                }

                // The lock is held through the search and through the removal, which the UI thread
                // performs while this thread waits inside Invoke.
                lock (DMSListViewModel.Instance.DMS_LIST)
                {
                    // The first entry whose UDN matches is taken, and any later duplicate stays in
                    // the list.
                    foreach (DMSElement dms in DMSListViewModel.Instance.DMS_LIST)
                    {
                        if (device.UDN == dms.UDN)
                        {
                            isExist = true;
                            target = dms;
                            break;
                        }
                    }

                    if (isExist && target != null)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
                       {
                           try
                           {
                               target.KillAddDMSThread();
                               target.MEDIA.Clear();
                               DMSListViewModel.Instance.DMS_LIST.Remove(target);

                              //DMS-Source, Share-Source, Browser
                              if (DLNAManager.AllShraeWidgetWorking == true)
                              {
                                   // If the browser's first element came from the removed server,
                                   // the user is warned and the browser is reset. An empty browser
                                   // gets the same message and reset.
                                   if (ContentListViewModel.Instance.RootElement.SubElement.Count > 0)
                                   {
                                       if (ContentListViewModel.Instance.RootElement.SubElement[0].dmsUdn.Equals(target.UDN))
                                       {
                                           string noSelectMsg = Res.CHW_Msg_DisconnectedDeviceForSearching + "\n" + Res.CHW_Msg_BackToSharedList;
                                           WidgetEventAgent.MessageBoxPopup(Dispatcher.CurrentDispatcher, noSelectMsg, Res.CHW_Title_DisconnectedDevice, MessageBoxOption.OK);
                                           ContentListViewModel.Instance.ResetItemSource(false);
                                       }
                                   }
                                   else
                                   {
                                       string noSelectMsg = Res.CHW_Msg_DisconnectedDeviceForSearching + "\n" + Res.CHW_Msg_BackToSharedList;
                                       WidgetEventAgent.MessageBoxPopup(Dispatcher.CurrentDispatcher, noSelectMsg, Res.CHW_Title_DisconnectedDevice, MessageBoxOption.OK);
                                       ContentListViewModel.Instance.ResetItemSource(false);
                                   }
                               }
                           }
                           catch (Exception e)
                           {
                               Global.DebugLog(e.ToString());
                           }
                       }));
                    }

                    // Because Invoke is synchronous, the removal has already run when the count is
                    // read, so removing the last server makes the count zero here.
                    if (DMSListViewModel.Instance.DMS_LIST.Count == 0)
                    {
                        // The main window is fetched on this thread but its controls are touched
                        // only inside the UI callback.
                        DLNAMainWindow mainWindow = DLNAWidget.GetMainView();
                        System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
                        {
                            try
                            {
                                // With no servers left, the searching notice and its progress
                                // animation are shown again, and the timer restarts a fresh
                                // 10-second wait.
                                mainWindow.DMS_LIST_VIEW.Notice_DataSearch.Visibility = Visibility.Visible;
                                mainWindow.DMS_LIST_VIEW.Notice_DataSearch.ui_waitProgress.IsBeginStroyBoard = Visibility.Visible;
                                mainWindow.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Interval = TimeSpan.FromSeconds(10);
                                mainWindow.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Start();
                            }
                            catch (Exception e)
                            {
                                Global.DebugLog(e.ToString());
                            }
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                // Failures outside the UI callbacks end up here and are only logged, so Execute
                // never rethrows.
                Global.DebugLog(e.ToString());
            }
        }
    }
}
