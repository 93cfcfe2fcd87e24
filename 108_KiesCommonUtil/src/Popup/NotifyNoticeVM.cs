/*
 * Backs a notice popup by exposing the version and license address for binding, along with two
 * commands. The license command opens a modal NotifyNoticeView that is owned by the application's
 * main window and pointed at the license address. The close command closes whichever
 * NotifyNoticeView arrives as its parameter. Both commands are built lazily on first access and
 * can always execute.
 */
using System;
using Kies.MVVM;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Kies.UI.Dialogs;
using Kies.Interface;
using Kies.Locale.Resources;

namespace Kies.Common.Util.Popup
{
    public class NotifyNoticeVM : ViewModelBase
    {
        #region Icommand And related Delegate

        private RelayCommand _LicenseInformationCommand;

        private RelayCommand _CloseCommand;

        #endregion

        /// <summary>
        /// Both backing fields start empty rather than null, so the first non-empty assignment
        /// counts as a change and raises notification.
        /// </summary>
        string _Version = "";
        string _LicenseInformationURI = "";

        public NotifyNoticeVM(string licenseURI)
        {
            // Goes through the property setter, although no binding can be listening yet while the
            // constructor runs.
            LicenseInformationURI = licenseURI;
        }

        public string Version
        {
            get
            {
                return _Version;
            }
            set
            {
                // Notification is raised only on an actual change, so assigning the same string
                // again causes no rebinding.
                if (_Version != value)
                {
                    _Version = value;
                    OnPropertyChanged("Version");
                }
            }
        }

        public string LicenseInformationURI
        {
            get
            {
                return _LicenseInformationURI;
            }
            set
            {
                if (_LicenseInformationURI != value)
                {
                    _LicenseInformationURI = value;
                    OnPropertyChanged("LicenseInformationURI");
                }
            }
        }

        public ICommand LicenseInformationCommand
        {
            get
            {
                // The wrapper discards the command parameter, because
                // LicenseInformationCommand_execute takes none.
                if (_LicenseInformationCommand == null)
                    _LicenseInformationCommand = new RelayCommand(new Action<object>(
                                                        delegate (object execute)
                                                        {
                                                            LicenseInformationCommand_execute();
                                                        }), (object canexecute) =>
                                                        {
                                                            return true;
                                                        });
                return _LicenseInformationCommand;
            }
        }

        public void LicenseInformationCommand_execute()
        {
            // The view builds a Uri from this string at once, so a malformed or relative address
            // throws here, before any window appears.
            NotifyNoticeView newView = new NotifyNoticeView(Application.Current.MainWindow, LicenseInformationURI);
            // ShowDialog blocks until the license window closes.
            newView.ShowDialog();
        }

        public ICommand CloseCommand
        {
            get
            {
                if (_CloseCommand == null)
                    _CloseCommand = new RelayCommand(new Action<object>(CloseCommand_execute), (object canexecute) =>
                    {
                        return true;
                    });
                return _CloseCommand;
            }
        }

        public void CloseCommand_execute(object sender)
        {
            // The command parameter must be the window itself; any other value, null included, is
            // ignored.
            NotifyNoticeView dialog = sender as NotifyNoticeView;
            if (dialog != null)
                dialog.Close();
        }

    }
}
