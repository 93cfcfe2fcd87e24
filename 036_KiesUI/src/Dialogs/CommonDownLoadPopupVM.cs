/*
 * View model for a download popup, holding the source URI, the local save path, the file name
 * shown and the progress value. When the view loads, LoadedCommand takes the displayed name from
 * the URI and resets progress to zero. Each property setter except PopupWindow raises a change
 * notice.
 */
using Kies.MVVM;
using System.Windows;
using System.Windows.Input;
using Kies.Locale.Resources;
using System.IO;

namespace Kies.UI.Dialogs
{
    public class CommonDownLoadPopupVM : ViewModelBase
    {
        public CommonDownLoadPopupVM()
        {
        }

        private string _DownloadUri = string.Empty;
        public string DownloadUri
        {
            get { return _DownloadUri; }
            set
            {
                _DownloadUri = value;
                OnPropertyChanged("DownloadUri");
            }
        }

        private string _SaveLocalPath = string.Empty;
        public string SaveLocalPath
        {
            get { return _SaveLocalPath; }
            set
            {
                _SaveLocalPath = value;
                OnPropertyChanged("SaveLocalPath");
            }
        }

        private double _DownloadingValue = 0;
        public double DownloadingValue
        {
            get { return _DownloadingValue; }
            set
            {
                // Skips the notice when the value is unchanged, so repeated reports of the same
                // progress don't refresh the bindings.
                if (_DownloadingValue == value)
                    return;

                _DownloadingValue = value;
                OnPropertyChanged("DownloadingValue");
            }
        }

        private string _DownloadingFileName = string.Empty;
        public string DownloadingFileName
        {
            get { return _DownloadingFileName; }
            set
            {
                _DownloadingFileName = value;
                OnPropertyChanged("DownloadingFileName");
            }
        }

        private IPopupFrame _popupWindow = null;
        public IPopupFrame PopupWindow
        {
            get { return _popupWindow; }
            set { _popupWindow = value; }
        }

        RelayCommand _LoadedCommand;
        public System.Windows.Input.ICommand LoadedCommand
        {
            get
            {
                if (_LoadedCommand == null)
                {
                    // Created once on first read and always executable.
                    _LoadedCommand = new RelayCommand(LoadedCommand_execute, canexecute => true);
                }
                return _LoadedCommand;
            }
        }

        public void LoadedCommand_execute(object sender)
        {
            // Takes the text after the last path separator, so "files/setup.exe" gives "setup.exe"
            // and an empty URI gives an empty name.
            DownloadingFileName = Path.GetFileName(DownloadUri);
            // Each load starts the progress from zero.
            DownloadingValue = 0;
        }

        RelayCommand _CancelCommand;
        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    // Created once on first read and always executable.
                    _CancelCommand = new RelayCommand(CancelCommand_execute, canexecute => true);
                }
                return _CancelCommand;
            }
        }

        public void CancelCommand_execute(object sender)
        {

        }
    }
}
