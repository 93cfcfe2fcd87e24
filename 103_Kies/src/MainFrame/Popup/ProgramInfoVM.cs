/*
 * View model for the program-information popup, exposing the version text and a license address
 * supplied by its creator. One command opens a modal notice window at that address. The other
 * closes the ProgramInfo view passed as its parameter.
 */
using System.Windows.Input;
using Kies.MVVM;
using DeviceHost.Popup;

namespace Kies.MainFrame.Popup
{
    public class ProgramInfoVM : ViewModelBase
    {
        public ProgramInfoVM(string version, string licenseURI)
        {
            // Assigns through the properties, so each raises one change notification because both
            // start as empty strings.
            Version = version;
            LicenseInformationURI = licenseURI;
        }

        #region Command

        private RelayCommand _LicenseInformationCommand;
		public ICommand LicenseInformationCommand
		{            
			get
			{
                // Lazily created once; the lambda discards the command parameter and the command
                // is always executable.
                if (_LicenseInformationCommand == null)
                    _LicenseInformationCommand = new RelayCommand(execute => LicenseInformationCommand_execute(),
                        delegate(object canexecute) { return true; });

                return _LicenseInformationCommand;
			}
		}
		public void LicenseInformationCommand_execute()
		{
            // Owned by the application's main window and shown modally, so this call blocks until
            // the notice window closes.
            NoticePopUp popup = new NoticePopUp(System.Windows.Application.Current.MainWindow, this.LicenseInformationURI);
            popup.ShowDialog();
		}
		
        private RelayCommand _CloseCommand;

		public ICommand CloseCommand
		{
			get
			{
                if (_CloseCommand == null)
                    _CloseCommand = new RelayCommand(CloseCommand_execute, delegate(object canexecute) { return true; });

                return _CloseCommand;
			}
		}
		
		public void CloseCommand_execute(object sender)
		{
            // The view must bind itself as the command parameter; any other or null parameter
            // makes the command do nothing.
            ProgramInfo info = sender as ProgramInfo;
            if (info != null)
            {
                info.Close();
            }
        }
		#endregion
        #region description

        private string _Version = "";
        public string Version
        {
            get
            {
                return _Version;
            }
            set
            {
                // Notification fires only on an actual change, so rebinding the same value causes
                // no refresh.
                if (_Version != value)
                {
                    _Version = value;
                    OnPropertyChanged("Version");
                }
            }
        }

        private string _LicenseInformationURI = "";
        public string LicenseInformationURI
        {
            get
            {
                return _LicenseInformationURI;
            }
            set
            {
                // Same change-only notification as Version; the command reads the current value
                // each time it runs.
                if (_LicenseInformationURI != value)
                {
                    _LicenseInformationURI = value;
                    OnPropertyChanged("LicenseInformationURI");
                }
            }
        }
        #endregion
    }
}
