/*
 * Removes a list of download items one by one on a worker thread, showing progress in a popup. For
 * each item it queues a step on the popup's dispatcher that shows the item name, percentage and "n
 * / total" count, and then removes the item. It pauses between items, then clears the list and
 * closes the popup. Both setters must be called before ThreadFunc runs.
 */
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Models;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Threading;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    class RemoveAppThread
    {
        private RemoveAppsProgressPopup _progressWindow;
        private ArrayList _appList;

        public RemoveAppsProgressPopup ProgressWindow
        {
            set
            {
                _progressWindow = value;
            }
        }

        public ArrayList AppList
        {
            set
            {
                _appList = value;
            }
        }

        public void ThreadFunc()
        {
            int idx = 1;
            foreach (DownloadStatusItem item in _appList)
            {
                Action act = () => 
                {
                    _progressWindow.ui_tbxCurrentApp.Text = item.ProductName; 
                    // The 100d makes the division floating point, so step 1 of 3 gives 33.3 rather
                    // than 0, and step 2 of 4 gives 50.
                    _progressWindow.ui_pgbRemoveApp.Value = (100d * idx / _appList.Count); 
                    _progressWindow.ui_tbxSequence.Text = idx.ToString() + " / " + _appList.Count.ToString();
                    DownloadManager.RemoveDownloadItemFromDeletePopup(item.Key, DownloadManagerType.MyDownloads); 
                };
                _progressWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, act);

                // The 350 ms pause paces the queued steps, so each item stays visible in the popup
                // for a moment.
                System.Threading.Thread.Sleep(350);
                idx++;
            }

            // Invoke waits until the list is cleared and the popup has closed, after every queued
            // BeginInvoke at the same priority has run, so none of them sees an empty list.
            _progressWindow.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {_appList.Clear(); _progressWindow.ClosePopupFromThread();}));
        }
    }
}
