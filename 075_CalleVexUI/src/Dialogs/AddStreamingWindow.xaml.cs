/*
 * Shows progress while a background thread passes each MusicInfo of the given array, one at a
 * time, to the AddStreaming callback, then closes the hosting SubFrame. The constructor stores the
 * array and signals the reset event; the Loaded handler consumes that signal, sets up the progress
 * bar, starts the worker thread and hooks the parent SubFrame's PreviewClose. The worker touches
 * the labels and progress bar only through Dispatcher.Invoke. isExit, set by Cancel or a close
 * request, stops the loop after the current item, and isCompleted lets PreviewClose veto closing
 * while the loop is still running.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Data;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for AddStreamingWindow.xaml
    /// </summary>
    public partial class AddStreamingWindow : System.Windows.Controls.UserControl
    {
        // delegation for add streaming
        public delegate bool AddStreaming(MusicInfo musicInfo);
        private AddStreaming _addStreaming;

        /// <summary>
        /// Set-only; it must be assigned before Loaded starts the worker, since AddFile adds
        /// nothing when it is null.
        /// </summary>
        public AddStreaming AddStreamingMethod
        {
            set { _addStreaming = value; }
        }

        private readonly MusicInfo[] _streamingArray;
        private bool isExit = false;
        private bool isCompleted = false;

        private Thread _AddFileThread;
        private AutoResetEvent _autoRE = new AutoResetEvent(false);

        public SubFrame SubFrameInstance { get; set; }

        private void DisplayFileStatus(int current, int max)
        {
            string s = "{0}/{1} files";

            // Invoke blocks the worker until the UI thread has run this; the text is left
            // unchanged while the label is not visible.
            ui_lblFileStatus.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, (System.Action)(() =>
            {
                if (ui_lblFileStatus.Visibility == Visibility.Visible)
                {
                    ui_lblFileStatus.Text = string.Format(s, current, max);
                }
            }));
        }

        private object AddFile()
        {
            if (_addStreaming != null)
            {
                for (int i = 0; i < _streamingArray.Length && !isExit; i++)
                {
                    // Because Invoke is synchronous, the lambda reads i before the loop advances
                    // it.
                    ui_lblFileName.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
                          (System.Action)(() =>
                          {
                              ui_lblFileName.Text = _streamingArray[i].Title;
                              ui_prgAddFile.Value = ui_prgAddFile.Value + 1;
                          }));

                    DisplayFileStatus(i + 1, _streamingArray.Length);

                    // Checked again inside the loop, so setting the callback to null during a run
                    // stops further adds.
                    if (_addStreaming == null)
                    {
                        break;
                    }

                    _addStreaming(_streamingArray[i]);
                    // Each item advances the bar twice, once before and once after its callback,
                    // matching a Maximum of twice the item count.
                    ui_prgAddFile.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, (System.Action)(() => { ui_prgAddFile.Value = ui_prgAddFile.Value + 1; }));
                }

                isCompleted = true;
            }

            return true;
        }

        /// <summary>
        /// tread start
        /// </summary>
        public void AddThread()
        {
            AddFile();

            // Runs once AddFile returns, whether the loop finished or was stopped by isExit; when
            // a callback was set, isCompleted is already true, so PreviewClose lets this Close
            // through.
            SubFrameInstance.Dispatcher.Invoke(
                   System.Windows.Threading.DispatcherPriority.ContextIdle,
                    new Action(delegate()
                    {
                        ui_prgAddFile.Value = ui_prgAddFile.Value + 1;

                        SubFrameInstance.Close();
                    }));
        }

        public AddStreamingWindow(MusicInfo[] streamingList)
        {
            InitializeComponent();

            _streamingArray = streamingList;
            // Pre-signals the event so that the first Loaded passes the wait at once.
            _autoRE.Set();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // WaitOne consumes the auto-reset signal, so a later Loaded waits up to 100 ms and
            // returns without starting a second worker.
            if (!_autoRE.WaitOne(100, false))
            {
                return;
            }

            if (_AddFileThread != null)
            {
                return;
            }

            this.ui_prgAddFile.Minimum = 0;
            this.ui_prgAddFile.Value = 1;
            // Example: 3 items give a Maximum of 6, with the bar starting at 1.
            this.ui_prgAddFile.Maximum = _streamingArray.Length * 2;
            isCompleted = false;

            ThreadStart threadDelegate = new ThreadStart(AddThread);
            _AddFileThread = new Thread(threadDelegate);
            _AddFileThread.Start();

            SubFrame parentsubframe = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);

            if (parentsubframe != null)
            {
                parentsubframe.PreviewClose += new FeedbackEventHandler(PreviewClose);
            }
        }

        private void PreviewClose(object obj, CalleVex.UI.Controls.FeedbackEventArgs args)
        {
            isExit = true;

            // While the worker is still running, the close is refused; AddThread closes the frame
            // itself once the loop stops.
            if (isCompleted == false)
            {
                args.ContinueEvent = false;
                return;
            }
                       
            _autoRE.Close();
        }

        /// <summary>
        /// Cancel Action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The worker finishes its current item, leaves the loop, and AddThread then closes the
            // frame.
            isExit = true;
        }
    }
}
