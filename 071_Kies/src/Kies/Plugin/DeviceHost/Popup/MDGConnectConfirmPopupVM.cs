/*
 * View model for the connect confirmation popup. It holds two opposite multimedia choices and a
 * connected flag, and exposes Start and Cancel commands that write the result onto the view and
 * close it. Start also copies the multimedia choice to the view's IsMultiMediaInclude before
 * closing.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Kies.MVVM;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class MDGConnectConfirmPopupVM : Kies.MVVM.ViewModelBase
    {
        #region Field & Property
        /// <summary>
        /// This defaults to true, so multimedia is included unless the user changes it; the paired
        /// field starts as false, which keeps the two opposite.
        /// </summary>
        private bool _IsMultimediaChecked = true;
        public bool IsMultimediaChecked
        {
            get { return _IsMultimediaChecked; }
            set
            {
                // This guard stops the two setters from recursing. Setting this to false stores
                // the field, then sets IsNoneMultimediaChecked to true. That setter sets this back
                // to false, which now equals the field, so it returns. As a result, the other
                // property's change is notified before this one.
                if (value != _IsMultimediaChecked)
                {
                    _IsMultimediaChecked = value;
                    IsNoneMultimediaChecked = !_IsMultimediaChecked;
                    OnPropertyChanged("IsMultimediaChecked");
                }
            }
        }
        private bool _IsNoneMultimediaChecked;
        public bool IsNoneMultimediaChecked
        {
            get { return _IsNoneMultimediaChecked; }
            set
            {
                if (value != _IsNoneMultimediaChecked)
                {
                    _IsNoneMultimediaChecked = value;
                    IsMultimediaChecked = !_IsNoneMultimediaChecked;
                    OnPropertyChanged("IsNoneMultimediaChecked");
                }
            }
        }

        /// <summary>
        /// This is set only in the constructor, and no change notification is raised for
        /// ConnectedVisibility, so the visibility stays fixed for the life of the view model.
        /// </summary>
        private bool _IsConnected;
        public Visibility ConnectedVisibility
        {
            get
            {
                if (_IsConnected)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        #endregion

        #region Command
        private MDGConnectConfirmPopup _View;
        public MDGConnectConfirmPopupVM(MDGConnectConfirmPopup View, bool Connected)
        {
            _View = View;
            _IsConnected = Connected;
        }

        private RelayCommand _StartCommand;
        public ICommand StartCommand
        {
            get
            {
                // The command is created on first read and reused after that; CanExecute always
                // returns true.
                if (_StartCommand == null)
                    _StartCommand = new RelayCommand((execute) => StartCommand_Excute(), (canexecute) => true);
                return _StartCommand;
            }
        }
        public void StartCommand_Excute()
        {
            // When the view is null, the command does nothing.
            if (null != _View)
            {
                _View.DialogResult = true;
                // These are written before Close so a Closed handler can read both DialogResult
                // and the multimedia choice.
                _View.IsMultiMediaInclude = _IsMultimediaChecked;
                _View.Close();
            }

        }
        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                    _CancelCommand = new RelayCommand((execute) => CancelCommand_Excute(), (canexecute) => true);
                return _CancelCommand;
            }
        }
        public void CancelCommand_Excute()
        {
            if (null != _View)
            {
                // Cancel leaves the view's IsMultiMediaInclude as it was.
                _View.DialogResult = false;
                _View.Close();
            }
        }
        #endregion
    }
}
