/*
 * Backs a popup saying the installed version is the newest one. The constructor builds a two-line
 * message from localized resources and the version string. A confirm command closes the hosting
 * frame with a positive result.
 */
using System.Windows.Input;
using Kies.MVVM;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;

namespace Kies.Common.Util.Popup
{
    public class NotifyLatestVersionVM : ViewModelBase
    {
        public NotifyLatestVersionVM(string version)
        {
            // Example: version "1.2" gives the first resource text, a line break, then the second
            // resource text followed by " : Ver.1.2".
            this.VersionInfoMsg = Res.MSG_InstalledLatestVersion + "\n" + Res.MSG_InstalledVersion + " : Ver." + version;
        }

        private string _versionInfoMsg = "";
        public string VersionInfoMsg
        {
            get
            {
                return this._versionInfoMsg;
            }
            set
            {
                if (_versionInfoMsg != value)
                {
                    _versionInfoMsg = value;
                    OnPropertyChanged("VersionInfoMsg");
                }
            }
        }

        #region ConfirmCommand

        private RelayCommand _ConfirmCommand;
        public ICommand ConfirmCommand
        {
            get
            {
                if (_ConfirmCommand == null)
                {
                    _ConfirmCommand = new RelayCommand(ConfirmCommand_execute, (canexecute) => { return true; });
                }
                return _ConfirmCommand;
            }
        }

        public void ConfirmCommand_execute(object sender)
        {
            // A sender that is not an IPopupFrame, including null, makes the command do nothing
            // and leaves the popup open.
            IPopupFrame frame = sender as IPopupFrame;
            if (frame != null)
            {
                frame.DialogResult = true;
                frame.Close();
            }
        }

        #endregion
    }
}
