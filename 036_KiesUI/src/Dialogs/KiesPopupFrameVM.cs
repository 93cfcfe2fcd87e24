/*
 * Backs a popup window frame with bindable state and commands: title, model name, close-button
 * visibility, resize permission and Escape handling. Both commands receive the frame window as
 * their parameter and act on it directly, either dragging it or closing it. Any other parameter is
 * ignored. Each command is created on first read and then reused.
 */
using System;
using Kies.MVVM;
using System.Windows;
using System.Windows.Input;
using Kies.Locale.Resources;

namespace Kies.UI.Dialogs
{
    public class KiesPopupFrameVM : ViewModelBase
    {
        /// <summary>
        /// This is a plain public field, not a property, so changing it raises no change
        /// notification and bindings will not see the change.
        /// </summary>
        public bool IsEscapeEnable = true;

        private RelayCommand _MouseLeftButtonDownCommand;
        public ICommand MouseLeftButtonDownCommand
        {
            get
            {
                if (_MouseLeftButtonDownCommand == null)
                    _MouseLeftButtonDownCommand = new RelayCommand(this.MouseLeftButtonDownCommand_Execute, canexecute => true);
                return _MouseLeftButtonDownCommand;
            }
        }

        public void MouseLeftButtonDownCommand_Execute(object sender)
        {
            KiesPopupFrame popupframe = sender as KiesPopupFrame;
            if (popupframe != null)
            {
                try
                {
                    // DragMove throws InvalidOperationException when the left mouse button is not
                    // down. That case is caught, so a stray invocation leaves the window where it
                    // is.
                    popupframe.DragMove();
                }
                catch (InvalidOperationException)
                {
                }
            }

        }

        private RelayCommand _CancelButtonCommand;
        private bool _CancelButtonCommand_CanExecute = true;
        public ICommand CancelButtonCommand
        {
            get
            {
                // Created without a can-execute delegate; the CancelButtonCommand_CanExecute
                // property below is a separate bindable flag.
                if (_CancelButtonCommand == null)
                    _CancelButtonCommand = new RelayCommand(this.CancelButtonCommand_Execute);
                return _CancelButtonCommand;
            }
        }

        public void CancelButtonCommand_Execute(object sender)
        {
            KiesPopupFrame popupframe = sender as KiesPopupFrame;
            if (popupframe != null)
                popupframe.Close();
        }
        public bool CancelButtonCommand_CanExecute
        {
            get
            {
                return _CancelButtonCommand_CanExecute;
            }
            set
            {
                _CancelButtonCommand_CanExecute = value;
                OnPropertyChanged("CancelButtonCommand_CanExecute");
            }
        }

        private string _Title = "";
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                // Change notification fires only when the value actually differs, which avoids
                // redundant binding updates.
                if (_Title != value)
                {
                    _Title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        private string _ModelName = "";
        /// <summary>
        /// The device model the popup is about, shown beside the title.
        /// </summary>
        public string ModelName
        {
            get
            {
                return _ModelName;
            }
            set
            {
                if (_ModelName != value)
                {
                    _ModelName = value;
                    OnPropertyChanged("ModelName");
                }
            }
        }

        private Visibility _CloseButtonVisibility = Visibility.Visible;
        public Visibility CloseButtonVisibility
        {
            get
            {
                return _CloseButtonVisibility;
            }
            set
            {
                if (_CloseButtonVisibility != value)
                {
                    _CloseButtonVisibility = value;
                    OnPropertyChanged("CloseButtonVisibility");
                }
            }
        }

        private bool _IsCanResize = false;
        public bool IsCanResize
        {
            get
            {
                return _IsCanResize;
            }
            set
            {
                // Unlike the other properties, this setter raises PropertyChanged even when the
                // value is unchanged.
                _IsCanResize = value;
                OnPropertyChanged("IsCanResize");
            }

        }

    }
}
