/*
 * Copies a list of file-system objects into the local temp folder on a worker thread, showing the
 * current name, a done/total count and a progress bar, then closes the hosting SubFrame. _autoRE
 * is set in the constructor and consumed by the first Loaded, so later Loaded events time out
 * after 100 ms and start no second worker. After each copy starts, the worker waits on
 * _fileTrnasferEndRE, which the progress callback sets on completion or error and closing the
 * frame sets too, so files go one at a time.
 */
using System;
using System.Collections; 
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls; 
using System.Windows.Threading;
using System.IO;

using CalleVex.Common.Util;

using CalleVex.UI.Events;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.UI.Dialogs
{
    public partial class DeviceTransferProgressDlg : UserControl
    {
        /// <summary>
        /// One path per started copy; the last one is dropped when the transfer stops early.
        /// </summary>
        List<string>                _transferedFilePathList;
        IList                       _transferList;
        public List<string> TransferedFilePathList { get { return _transferedFilePathList; } }

        bool                        _isExit;

        System.Threading.AutoResetEvent _autoRE = new System.Threading.AutoResetEvent(false);
        System.Threading.AutoResetEvent _fileTrnasferEndRE = new System.Threading.AutoResetEvent(false);

        public Controls.SubFrame    SubFrameInstance { get; set; }

        public DeviceTransferProgressDlg(IList transferList) 
        { 
            _transferList = transferList;
            _transferedFilePathList = new List<string>();
            InitializeComponent();
            _autoRE.Set();
        }

        /// <summary>
        /// The exit flag is set before the wait is released, so the worker sees it on waking.
        /// </summary>
        void SubFrameInstance_PreviewClose(object obj, Controls.FeedbackEventArgs args)
        {
            _isExit = true;
            _fileTrnasferEndRE.Set();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if(false == _autoRE.WaitOne(100)) return;

            this.SubFrameInstance.PreviewClose +=SubFrameInstance_PreviewClose;

            var thread = new System.Threading.Thread(TransferFiles);
            thread.Start();
        }
        
        

        void TransferFiles()
        {
            bool bOverwriteAll = false;

            foreach (CalleVex.Common.Interfaces.FileService.IFileSystemObject_ item in this._transferList)
            {
                ui_txtFileName.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() => { ui_txtFileName.Text = item.Name; }));

                // Path.GetTempPath ends with a separator, so plain concatenation forms a valid
                // path.
                string tempLocalFilePath = Path.GetTempPath() + item.Name;
                if (!bOverwriteAll && File.Exists(tempLocalFilePath))
                {
                    MessageBoxResult mbxResult = MessageBoxResult.No;
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(
                        () =>
                        {
                            mbxResult = WidgetEventAgent.MessageBoxPopup(this, string.Format(CalleVex.Common.Resources.Res.MMW_Overwrite, item.Name) + "\n\n" + tempLocalFilePath, MessageBoxOption.ALLYESNO);
                        }));

                    // No or a dismissed box skips the file, OK stops further prompts for the rest
                    // of the list, and any other answer overwrites just this file.
                    if (mbxResult == MessageBoxResult.No || mbxResult == MessageBoxResult.None)
                        continue;
                    else if (mbxResult == MessageBoxResult.OK)
                        bOverwriteAll = true;
                }

                this._transferedFilePathList.Add(FileService_.CopyToLocalTempAsync(item, this.ProgressCallback));
                this.ui_txtTransferringCount.Dispatcher.Invoke(DispatcherPriority.Send, new System.Action(() => {
                    this.ui_txtTransferringCount.Text = this._transferedFilePathList.Count + "/" + this._transferList.Count;
                }));

                // Blocks until the callback reports completion or an error, or the frame is
                // closed.
                this._fileTrnasferEndRE.WaitOne();

                // Also reached after an error, since the callback sets the flag then.
                if (this._isExit)
                {
                    if (this._transferedFilePathList.Count > 0)
                    {
                        this._transferedFilePathList.RemoveAt(this._transferedFilePathList.Count - 1);
                    }

                    break;
                }
            }

            // Runs on the UI thread whether the list finished or the transfer stopped.
            SubFrameInstance.Dispatcher.Invoke(DispatcherPriority.Normal,
                new System.Action(()=>
                    {
                        SubFrameInstance.Close();
                    }));
        }

        /// <summary>
        /// An error sets the exit flag and releases the worker but still updates the bar; current
        /// equal to total, for example 2048 of 2048, releases the worker for the next file.
        /// </summary>
        public void ProgressCallback(CalleVex.Common.Interfaces.FileService.JobError error, double current, double total)
        {
            if (error != CalleVex.Common.Interfaces.FileService.JobError.Success)
            {
                OBRARENLogger.Log("[CTM] Trasferring Error - " + error.ToString());
                this._isExit = true;
                this._fileTrnasferEndRE.Set();
            }

            OBRARENLogger.Log("[CTM] (" + current + "/" + total + ")");
            ui_prgTransferring.Dispatcher.Invoke(DispatcherPriority.Send, 
                        new System.Action(() => 
                        {
                            ui_prgTransferring.Maximum = total;
                            ui_prgTransferring.Value = current;
                        }));

            if (total == current)
            {
                this._fileTrnasferEndRE.Set();
            }
        }
    }
}
