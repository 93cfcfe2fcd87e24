/*
 * View model for the tutorial download popup: it shows a localized message, starts the download
 * through the main window's view model, and turns progress callbacks into percentage text. The
 * constructor starts a DispatcherTimer whose first tick stops it, so the download starts once,
 * later, on the UI thread. Progress sizes accumulate in _currentSize. When the main window raises
 * its finish event, the popup gets DialogResult true and is closed.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using Kies.Locale.Resources; 
using Kies.MVVM;

namespace Kies.MainFrame.Popup
{
    public class DownloadTutorialVM : ViewModelBase
    {
        private DispatcherTimer _Timer;
        private DownloadTutorial _downloadTutorial;

        private string _UpdateMessage = "";
        private long _currentSize;
        private string _progressMessage = "";

        public DownloadTutorialVM(DownloadTutorial sender)
        {
            UpdateMessage = String.Format(Res.MSG_TutorialDownload);
        
            _downloadTutorial = sender;

            _Timer = new DispatcherTimer();
            // One tick (100 ns) is the shortest interval; the timer only defers the download start
            // until the dispatcher processes it.
            _Timer.Interval = new TimeSpan(1);
            _Timer.Tick += new System.EventHandler(DownloadTutorialTimer);
            _Timer.Start();
        }

	
		/// <summary>
		/// Replaces the popup that is closed when the download finishes; null makes the finish
		/// handler do nothing.
		/// </summary>
		public void SetVM(DownloadTutorial sender)
        {
            _downloadTutorial = sender;
        }

        void DownloadTutorialTimer(object sender, EventArgs e)
        {
            // Stopping first keeps the timer from firing again, so the subscription and the
            // download start happen once per timer start.
            _Timer.Stop();
            _currentSize = 0;

            // The cast assumes the main window's DataContext is a MainWindowVM; any other type
            // throws InvalidCastException.
            MainWindowVM mainWindowVM = (MainWindowVM)Application.Current.MainWindow.DataContext;
            mainWindowVM.finishDownloadTutorialEvent += new FinishDownloadTutorial(FinishDownloadTutorialEvent);
            mainWindowVM.ExecuteDownloadTutorial(DownloadProgressCallback);
        }

        /// <summary>
        /// downSize is added as an increment, and its fraction is dropped by the long cast.
        /// Example: with totalSize 200, calls of 50 and 50 give 50/200*100 = "25%" and then
        /// 100/200*100 = "50%".
        /// </summary>
        private void DownloadProgressCallback(double downSize, double totalSize)
        {
            Trace.WriteLine("DownloadSize :" + downSize);

            _currentSize += (long)downSize;
            ProgressMessage = (int)((_currentSize / totalSize) * 100) + "%";
        }

        /// <summary>
        /// DialogResult is set before Close so that close subscribers already see the successful
        /// result.
        /// </summary>
        private void FinishDownloadTutorialEvent()
        {
            if (_downloadTutorial != null)
            {
                _downloadTutorial.DialogResult = true;
                _downloadTutorial.Close();

            }
        }

        public string UpdateMessage
        {
            get
            {
                return _UpdateMessage;
            }
            set
            {
                if (_UpdateMessage != value)
                {
                    _UpdateMessage = value;
                    OnPropertyChanged("UpdateMessage");
                }
            }
        }

        public string ProgressMessage
        {
            get
            {
                return _progressMessage;
            }
            set
            {
                if (_progressMessage != value)
                {
                    _progressMessage = value;
                    OnPropertyChanged("ProgressMessage");
                }
            }
        }

        
    }
}
