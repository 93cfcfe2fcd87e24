/*
 * View model for the version popup: it exposes the message text passed to its constructor and one
 * always-enabled confirm command. Confirming sets DialogResult true on the UpdateVersion passed as
 * the command parameter and closes it; any other parameter is ignored. The command is built on
 * first access and then reused.
 */
using System;
using System.Windows.Input;
using Kies.MVVM;

namespace Kies.MainFrame.Popup
{
    public class UpdateVersionVM : ViewModelBase
    { 
		
		 private string _UpdateMessage = "";

		public UpdateVersionVM(string updateVersion)
        {
            UpdateMessage = updateVersion;
        }

        public string UpdateMessage
        {
            get { return _UpdateMessage; }
            set
            {
                // The equality check skips change notification when the same text is assigned
                // again, so bindings refresh only on real changes.
                if (_UpdateMessage != value)
                {
                    _UpdateMessage = value;
                    OnPropertyChanged("UpdateMessage");
                }
            }
        }
        
		private RelayCommand _ConfirmCommand;

        public ICommand ConfirmCommand
        {
            get
            {
                if (_ConfirmCommand == null)
                {
                    _ConfirmCommand = new RelayCommand((sender) => ConfirmCommand_execute(sender),
                         (canexecute) => true);
                }
                return _ConfirmCommand;
            }
        }

        public void ConfirmCommand_execute(Object sender)
        {
            UpdateVersion updateVersion = sender as UpdateVersion;

            if (updateVersion != null)
            {
                updateVersion.DialogResult = true;
                updateVersion.Close();
            }
        }
    }
}
