/*
 * Holds the service name, version and content strings a firmware info view binds to, and provides
 * the command that closes that view.
 */
using System;
using Kies.MVVM;
using System.Windows.Input;
namespace Kies.Plugin.DeviceHost.Popup
{
    internal class FirmwareInfoVM : ViewModelBase
    {
        /// <summary>
        /// All three texts start as empty strings, and each setter raises OnPropertyChanged with
        /// its own property name after storing the value.
        /// </summary>
        private string _serviceName = string.Empty;
        public string ServiceName
        {
            get { return _serviceName; }
            set { _serviceName = value; OnPropertyChanged("ServiceName"); }
        }

        private string _serviceVersion = string.Empty;
        public string ServiceVersion
        {
            get { return _serviceVersion; }
            set { _serviceVersion = value; OnPropertyChanged("ServiceVersion"); }
        }

        private string _serviceContent = string.Empty;
        public string ServiceContent
        {
            get { return _serviceContent; }
            set { _serviceContent = value; OnPropertyChanged("ServiceContent"); }
        }

        private RelayCommand _confirm_Command = null;
        /// <summary>
        /// The command is created on first access and reused afterward; its can-execute check
        /// always returns true, so the command is never disabled.
        /// </summary>
        public ICommand Confirm_Command { get { if (_confirm_Command == null) { _confirm_Command = new RelayCommand(new Action<object>(Confirm_Command_Execute), (canexecute) => { return true; }); } return _confirm_Command; } }

        /// <summary>
        /// The command parameter is expected to be the FirmwareInfo view itself; a null or any
        /// other parameter makes the command do nothing.
        /// </summary>
        private void Confirm_Command_Execute(object sender)
        {
            var thisFrame = sender as FirmwareInfo;
            if (thisFrame != null)
            {
                thisFrame.Close();
            }
        }
    }
}
