/*
 * Shows a waiting panel that starts a file job once it loads and closes its hosting SubFrame when
 * the job ends or is cancelled. The caller sets _subFrame, _fileJob and UploadEventArgs before the
 * control loads, and attaches FileTransfer_JobEnd to the job's end notification, since nothing
 * here subscribes it. On a successful end the stored UploadEventArgs are raised through
 * WidgetEventAgent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex.Services;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.UI.Common;

namespace CalleVex.UI.Controls
{
    public partial class FileUploadWaitting : UserControl
    {
        #region fields

        public SubFrame _subFrame;
        public IFileJob_ _fileJob;

        #endregion

        #region properties

        public FileWidgetEventArgs UploadEventArgs { get; set; }


        #endregion

        public FileUploadWaitting()
        {
            InitializeComponent();
            // The status text joins two resource strings followed by an ellipsis.
            ui_txtDesc.Text = string.Format("{0} {1}...", Res.CMN_Exec, Res.GARTENIX_Ready);
            Loaded += new RoutedEventHandler(OnLoaded);
        }

        /// <summary>
        /// OnLoaded 메서드
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            //파일으로드후  파일 전송
            _fileJob.Begin();
        }

        public void FileTransfer_JobEnd(object sender, JobEndEventArgs e)
        {
            // The UI work is queued to the application dispatcher at ContextIdle priority rather
            // than run directly in the handler.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                new Action(delegate()
                {
                    // A length error shows an error message box and skips raising UploadEventArgs;
                    // any other outcome raises them before the frame closes.
                    if (e.JobInfo.Error == JobError.LengthError)
                    {
                        WidgetEventAgent.MessageBoxPopup(null, Res.CMN_Transfer_LengthError, Res.CMN_Error, MessageBoxOption.OK);
                        // Detaching OnLoaded keeps a later reload of this control from starting
                        // the job a second time.
                        Loaded -= new RoutedEventHandler(OnLoaded);

                        _subFrame.Close();
                    }
                    else
                    {
                        Loaded -= new RoutedEventHandler(OnLoaded);
                        WidgetEventAgent.CallEvent(this, UploadEventArgs);
                        _subFrame.Close();
                    }
                }));
        }

        /// <summary>
        /// ui_btnCancel_Click
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">RoutedEventArgs</param>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling stops the transfer and closes the frame without raising UploadEventArgs.
            _fileJob.CancelTransfer();
            
            _subFrame.Close();
        }
    }
}
