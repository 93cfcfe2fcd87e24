using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using CalleVex.Update.Util;

namespace BRANELOR.Thunder.Update
{
    /// <summary>
    /// Main window of the update program. The main stage starts it with "mode;workingFolder"
    /// (MainWindow.CloseNUpdateAgentExecute, which also becomes the title): it runs
    /// BackgroundProcess.MainstageUpdateProcess for that mode and folder on a thread of its own and
    /// shows the process's events, handed to the window's thread through the delegates of
    /// UpdateAgentMainWindow.cs, until the process reports its result.
    /// </summary>
    public partial class UpdateAgentMainWindow : Window
    {
        private BackgroundProcess _process = new BackgroundProcess();
        private double _total = 0;
        private double _current = 0;

        public UpdateAgentMainWindow(string appBrand)
        {
            InitializeComponent();
            Title = appBrand;

            // "A;C:\W" is mode A in folder C:\W; without ';' the whole argument is the folder.
            int split = appBrand.IndexOf(';');
            if (split > 0)
                _process.UpdateMode = appBrand.Substring(0, split);
            _process.InstallFolderPath = appBrand.Substring(split + 1);

            _process.checkfileEvent += delegate(string fileName) { Post(ShowState, "Check : " + fileName); };
            _process.fileCheckEvent += delegate(string fileName) { Post(ShowStep, "Update : " + fileName); };
            _process.downloadStartEvent += delegate(double downTotalSize, string version) { _total = downTotalSize; _current = 0; Post(ShowStep, "Download : version " + version); };
            _process.fileDownloadEvent += delegate(double downSize, string fileName) { _current += downSize; Post(ShowState, "Download : " + fileName); };
            _process.installStartEvent += delegate(double installTotalCount) { _total = installTotalCount; _current = 0; Post(ShowStep, "Install"); };
            _process.cabinetExtractEvent += delegate(string fileName) { _current++; Post(ShowStep, "Extract : " + fileName); };
            _process.installCopyEvent += delegate(string fileName) { Post(ShowStep, "Copy : " + fileName); };
            _process.installRunEvent += new InstallRunEventHandler(InstallRunEvent);
            _process.completeEvent += new CompleteEventHandler(CompleteEvent);
            _process.internetCheckPopup += new InternetCheckEventHandler(InternetCheckPopup);
            _process.fileSizeCheckPopup += delegate { Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherDelegate(ShowDiskFull)); };

            new Thread(new ThreadStart(_process.MainstageUpdateProcess)).Start();
        }

        private void Post(DispatcherDelegateEx handler, string msg)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, msg);
        }

        // The step and the progress of its phase (bytes of the download, files of the install).
        private void ShowState(string msg)
        {
            ui_tbkState.Text = msg;
            ui_progress.Maximum = _total;
            ui_progress.Value = _current;
        }

        private void ShowStep(string msg)
        {
            ShowState(msg);
            ui_tbxUpdateResult.AppendText(msg + Environment.NewLine);
            ui_tbxUpdateResult.ScrollToEnd();
        }

        void InstallRunEvent(string fileName, bool isMarquee)
        {
            _current++;
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherDelegateEx2(InstallRun), "Run : " + fileName, isMarquee);
        }

        // A run whose length is unknown (a driver setup) shows only the wait indicator.
        void InstallRun(string msg, bool isMarquee)
        {
            ShowStep(msg);
            ui_progress.Visibility = isMarquee ? Visibility.Hidden : Visibility.Visible;
        }

        void CompleteEvent(uint endResult, string version, string verDiscription)
        {
            string msg;
            if (endResult == (uint)UPDATE_RESULT.MAINSTAGE_DONE)
                msg = "Update complete : version " + version;
            else if (endResult == (uint)UPDATE_RESULT.AGENT_DONE)
                msg = "Nothing updated : version " + version;
            else
                msg = "Update failed";
            Post(Complete, msg);
        }

        // The process has ended: its result stays in the window.
        void Complete(string msg)
        {
            ShowStep(msg);
            ui_progress.Visibility = Visibility.Visible;
            ui_waitProgress.Visibility = Visibility.Collapsed;
        }

        // A download failed; the process waits for the answer: Retry downloads the file again.
        void InternetCheckPopup()
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, new DispatcherDelegate(AskRetry));
        }

        void AskRetry()
        {
            PopupDlg popupDlg = new PopupDlg("A file could not be downloaded. Check the internet connection.", "Retry", "Cancel");
            popupDlg.Owner = this;
            _process.bConnectIntetnet = popupDlg.ShowDialog() == true ? (uint)INTERNET_ERROR.INTERNET_ERROR_CLOSE : 0;
        }

        void ShowDiskFull()
        {
            PopupDlg popupDlg = new PopupDlg("There is not enough disk space for the update.", "OK");
            popupDlg.Owner = this;
            popupDlg.ShowDialog();
        }
    }
}
