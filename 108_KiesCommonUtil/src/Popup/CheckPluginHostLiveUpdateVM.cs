/*
 * Shows a "verifying update" message while it fetches the plugin host's live update information,
 * and then closes the popup that hosts it. The fetch starts when the view's loaded command first
 * runs. It runs on a background STA thread so the blocking server call stays off the UI thread.
 * The result is stored in LiveUpdateInfo before the popup is closed through the UI dispatcher, so
 * code waiting on the popup's close can read it. A one-shot flag keeps a repeated Loaded from
 * starting a second fetch.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using Kies.UI.Dialogs;
using System.Threading;
using Kies.Locale.Resources;

namespace Kies.Common.Util.Popup
{
    // View and ViewModel(logic for CheckPluginHostLiveUpdateView)
    // Purpose: Fetch the plugin host live update information from the server, then close the popup.

    public class CheckPluginHostLiveUpdateVM : ViewModelBase
    {
        /// <summary>
        /// Written on the worker thread before the close is dispatched, so it already holds the
        /// server result when the popup's Close runs.
        /// </summary>
        LiveUpdateInfo _liveUpdateInfo;
        private LiveUpdater LiveUpdater { get; set; }
        /// <summary>
        /// Set once by the first loaded execution and never reset, so each instance fetches at most
        /// once.
        /// </summary>
        bool _isLoadedCommandExecuted = false;
        public LiveUpdateInfo LiveUpdateInfo { get { return _liveUpdateInfo; } set { _liveUpdateInfo = value; } }

        public CheckPluginHostLiveUpdateVM(LiveUpdater liveUpdater)
        {
            UpdateMessage = string.Format(Res.MSG_UpdateCheckVerify);
            this.LiveUpdater = liveUpdater;
        }

        RelayCommand _checkPluginHostLiveUpdateViewLoadedCommand;
        public ICommand CheckPluginHostLiveUpdateViewLoadedCommand
        {
            get
            {
                // Created lazily on first access and then reused; it can always execute.
                return _checkPluginHostLiveUpdateViewLoadedCommand ?? (_checkPluginHostLiveUpdateViewLoadedCommand = new RelayCommand(_checkPluginHostLiveUpdateViewLoadedCommand_Execute, (canexecute) => { return true; }));
            }
        }

        /// <summary>
        /// The command parameter is expected to be the view itself; if it is not an IPopupFrame,
        /// the fetch still runs but nothing gets closed.
        /// </summary>
        public void _checkPluginHostLiveUpdateViewLoadedCommand_Execute(object sender)
        {
            if (_isLoadedCommandExecuted)
            {
                return;
            }

            _isLoadedCommandExecuted = true;

            // Start update check thread for preventing thread dead lock.
            Thread thr = new Thread(new ParameterizedThreadStart(CheckUpdaterVersionThread));
            // Background, so a pending server call does not keep the process alive on exit.
            thr.IsBackground = true;
            // The apartment state has to be set before Start, or SetApartmentState throws.
            thr.SetApartmentState(ApartmentState.STA);
            thr.Start(sender as IPopupFrame);
        }

        private void CheckUpdaterVersionThread(object popupFrameObj)
        {
            this.LiveUpdateInfo = this.LiveUpdater.GetServerLiveUpdateInfo_PluginHost();

            // Invoke is synchronous: the worker waits until Close has run on the UI thread, which
            // owns the view.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
            delegate()
            {
                IPopupFrame pupup = popupFrameObj as IPopupFrame;
                if (pupup != null)
                {
                    pupup.Close();
                }
            }));
        }


        #region String members

        string _UpdateMessage = "";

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

        #endregion
  }
}
