/*
 * Holds the state of a custom message box window and turns a WPF button choice into values the
 * view can bind to. Setting MessageBoxButton makes the matching buttons visible. Each button
 * command receives the KiesMessageBox window as its parameter, stores the matching
 * MessageBoxResult and then closes that window. Storing a result also marks the matching button as
 * the default. The other properties store values and raise change notifications for bindings, most
 * of them only when the value actually changes.
 */
using System.Windows;
using System.Windows.Input;

using Kies.MVVM;

namespace Kies.UI.Dialogs
{
    public class KiesMessageBoxVM : ViewModelBase
    {
        #region ICommand

        /// <summary>
        /// Each command is built on the first read of its property and cached here, so every
        /// binding gets the same instance.
        /// </summary>
        private RelayCommand _MouseLeftButtonDownCommand;
        private RelayCommand _OKButtonCommand;
        private RelayCommand _YesButtonCommand;
        private RelayCommand _NoButtonCommand;
        private RelayCommand _CancelButtonCommand;

        #endregion

        #region bool

        /// <summary>
        /// True by default. Its setter raises a notification even when the value is unchanged.
        /// </summary>
        private bool _showXButton = true;

        private bool _YesButtonIsDefault;
        private bool _NoButtonIsDefault;
        private bool _CancelButtonIsDefault;
        #endregion bool

        #region Visibility

        /// <summary>
        /// All four buttons start hidden, and only the MessageBoxButton setter makes any of them
        /// visible.
        /// </summary>
        private Visibility _OKButtonVisibility = Visibility.Collapsed;
        private Visibility _YesButtonVisibility = Visibility.Collapsed;
        private Visibility _NoButtonVisibility = Visibility.Collapsed;
        private Visibility _CancelButtonVisibility = Visibility.Collapsed;

        /// <summary>
        /// OK starts as the default button while the other three flags start false. The
        /// MessageBoxResult setter can set the others to true, but nothing in this class sets any
        /// flag back to false.
        /// </summary>
        private bool _OKButtonIsDefault = true;
        private Visibility _MessageBoxImageVisibility = Visibility.Collapsed;
        #endregion Visibility
        
        #region MessageBoxResult

        /// <summary>
        /// Holds MessageBoxResult.None, the enum's default, until a button command or a caller sets
        /// it.
        /// </summary>
        private MessageBoxResult _MessageBoxResult;
        #endregion MessageBoxResult

        #region MessageBoxButton

        /// <summary>
        /// Backing store for MessageBoxButton, whose setter also drives the button visibilities.
        /// </summary>
        private MessageBoxButton _MessageBoxButton;
        #endregion MessageBoxButton

        #region MessageBoxImage

        string _MessageBoxImageSource;
        MessageBoxImage _MessageBoxImage;
        #endregion MessageBoxImage

        #region MessageBoxOptions

        private MessageBoxOptions _MessageBoxOptions;
        #endregion MessageBoxOptions

        #region Message Caption

        /// <summary>
        /// Both start as empty strings rather than null, so bound text shows nothing until a value
        /// is set.
        /// </summary>
        private string _Message = "";
        private string _Caption = "";
        #endregion Message Caption

        public KiesMessageBoxVM()
        {
        }


        #region bool
        public bool ShowXButton
        {
            get
            {
                return this._showXButton;
            }
            set
            {
                this._showXButton = value;
                OnPropertyChanged("ShowXButton");
            }
        }
        #endregion

        #region ICommand =================================================================

        public ICommand MouseLeftButtonDownCommand
        {
            get
            {
                if (_MouseLeftButtonDownCommand == null)
                {
                    // The canexecute lambda always returns true, so this command and the four
                    // button commands are never disabled.
                    _MouseLeftButtonDownCommand = new RelayCommand(
                        param => MouseLeftButtonDownCommand_Execute(param),
                        canexecute => { return true; });
                }

                return _MouseLeftButtonDownCommand;
            }
        }

        /// <summary>
        /// Expects the window as its parameter and ignores anything else. DragMove lets the user
        /// move the window with the mouse, and WPF allows it only while the left button is pressed,
        /// which fits a left-button-down binding.
        /// </summary>
        public void MouseLeftButtonDownCommand_Execute(object sender)
        {
            var dialog = sender as KiesMessageBox;
            if (dialog != null)
            {
                dialog.DragMove();
            }
        }

        /// <summary>
        /// The lambda forwards the command parameter unchanged, so the view has to bind that
        /// parameter to the KiesMessageBox window itself.
        /// </summary>
        public ICommand OKButtonCommand
        {
            get
            {
                if (_OKButtonCommand == null)
                {
                    _OKButtonCommand = new RelayCommand(
                        param => OKButtonCommand_Execute(param),
                        canexecute => { return true; });
                }

                return _OKButtonCommand;
            }
        }

        /// <summary>
        /// If the parameter is not a KiesMessageBox, no result is stored and the window stays open.
        /// The result is stored before Close, so it is already set when the window's Closing and
        /// Closed handlers run.
        /// </summary>
        public void OKButtonCommand_Execute(object sender)
        {
            var dialog = sender as KiesMessageBox;
            if (dialog != null)
            {
                this.MessageBoxResult = System.Windows.MessageBoxResult.OK;
                dialog.Close();
            }
        }

        public ICommand YesButtonCommand
        {
            get
            {
                if (_YesButtonCommand == null)
                {
                    _YesButtonCommand = new RelayCommand(
                        param => YesButtonCommand_Execute(param),
                        canexecute => { return true; });
                }

                return _YesButtonCommand;
            }
        }

        /// <summary>
        /// Works like the OK command: it stores Yes and then closes the window passed in.
        /// </summary>
        public void YesButtonCommand_Execute(object sender)
        {
            var dialog = sender as KiesMessageBox;
            if (dialog != null)
            {
                this.MessageBoxResult = System.Windows.MessageBoxResult.Yes;
                dialog.Close();
            }
        }

        public ICommand NoButtonCommand
        {
            get
            {
                if (_NoButtonCommand == null)
                {
                    _NoButtonCommand = new RelayCommand(
                        param => NoButtonCommand_Execute(param),
                        canexecute => { return true; });
                }

                return _NoButtonCommand;
            }
        }

        /// <summary>
        /// Stores No and then closes the window. A parameter that is not a window does nothing.
        /// </summary>
        public void NoButtonCommand_Execute(object sender)
        {
            var dialog = sender as KiesMessageBox;
            if (dialog != null)
            {
                this.MessageBoxResult = System.Windows.MessageBoxResult.No;
                dialog.Close();
            }
        }

        public ICommand CancelButtonCommand
        {
            get
            {
                if (_CancelButtonCommand == null)
                {
                    _CancelButtonCommand = new RelayCommand(
                        param => CancelButtonCommand_Execute(param),
                        canexecute => { return true; });
                }

                return _CancelButtonCommand;
            }
        }

        /// <summary>
        /// Stores Cancel and then closes the window. As with the other commands, the result is
        /// written before Close.
        /// </summary>
        public void CancelButtonCommand_Execute(object sender)
        {
            var dialog = sender as KiesMessageBox;
            if (dialog != null)
            {
                this.MessageBoxResult = System.Windows.MessageBoxResult.Cancel;
                dialog.Close();
            }
        }
        #endregion

        #region Visibility
        /// <summary>
        /// This setter and the other Visibility setters skip the notification when the value is
        /// unchanged, so repeated assignments from the MessageBoxButton setter cause no extra
        /// binding updates.
        /// </summary>
        public Visibility OKButtonVisibility
        {
            get
            {
                return this._OKButtonVisibility;
            }
            set
            {
                if (this._OKButtonVisibility != value)
                {
                    this._OKButtonVisibility = value;
                    OnPropertyChanged("OKButtonVisibility");
                }
            }
        }

        public Visibility YesButtonVisibility
        {
            get
            {
                return this._YesButtonVisibility;
            }
            set
            {
                if (this._YesButtonVisibility != value)
                {
                    this._YesButtonVisibility = value;
                    OnPropertyChanged("YesButtonVisibility");
                }
            }
        }

        public Visibility NoButtonVisibility
        {
            get
            {
                return this._NoButtonVisibility;
            }
            set
            {
                if (this._NoButtonVisibility != value)
                {
                    this._NoButtonVisibility = value;
                    OnPropertyChanged("NoButtonVisibility");
                }
            }
        }

        public Visibility CancelButtonVisibility
        {
            get
            {
                return this._CancelButtonVisibility;
            }
            set
            {
                if (this._CancelButtonVisibility != value)
                {
                    this._CancelButtonVisibility = value;
                    OnPropertyChanged("CancelButtonVisibility");
                }
            }
        }

        public bool OKButtonIsDefault
        {
            get
            {
                return this._OKButtonIsDefault;
            }
            set
            {
                if (this._OKButtonIsDefault != value)
                {
                    this._OKButtonIsDefault = value;
                    OnPropertyChanged("OKButtonIsDefault");
                }
            }
        }

        public bool YesButtonIsDefault
        {
            get
            {
                return this._YesButtonIsDefault;
            }
            set
            {
                if (this._YesButtonIsDefault != value)
                {
                    this._YesButtonIsDefault = value;
                    OnPropertyChanged("YesButtonIsDefault");
                }
            }
        }

        public bool NoButtonIsDefault
        {
            get
            {
                return this._NoButtonIsDefault;
            }
            set
            {
                if (this._NoButtonIsDefault != value)
                {
                    this._NoButtonIsDefault = value;
                    OnPropertyChanged("NoButtonIsDefault");
                }
            }
        }

        public bool CancelButtonIsDefault
        {
            get
            {
                return this._CancelButtonIsDefault;
            }
            set
            {
                if (this._CancelButtonIsDefault != value)
                {
                    this._CancelButtonIsDefault = value;
                    OnPropertyChanged("CancelButtonIsDefault");
                }
            }
        }

        public Visibility MessageBoxImageVisibility
        {
            get
            {
                return this._MessageBoxImageVisibility;
            }
            set
            {
                if (this._MessageBoxImageVisibility != value)
                {
                    this._MessageBoxImageVisibility = value;
                    OnPropertyChanged("MessageBoxImageVisibility");
                }
            }
        }
        #endregion Visibility

        #region MessageBoxResult
        /// <summary>
        /// Unlike most setters here, this one always stores and notifies, then sets the matching
        /// IsDefault flag to true. For example, setting Yes makes YesButtonIsDefault true while
        /// OKButtonIsDefault keeps its initial true. None, and any value without a case, changes no
        /// flag.
        /// </summary>
        public MessageBoxResult MessageBoxResult
        {
            get
            {
                return this._MessageBoxResult;
            }
            set
            {
                this._MessageBoxResult = value;
                OnPropertyChanged("MessageBoxResult");
                switch (this._MessageBoxResult)
                {
                    case MessageBoxResult.Cancel:
                        this.CancelButtonIsDefault = true;
                        break;

                    case MessageBoxResult.No:
                        this.NoButtonIsDefault = true;
                        break;

                    case MessageBoxResult.OK:
                        this.OKButtonIsDefault = true;
                        break;

                    case MessageBoxResult.Yes:
                        this.YesButtonIsDefault = true;
                        break;

                    default:
                        break;
                }
            }
        }
        #endregion

        #region string

        /// <summary>
        /// Strings are compared by value, so assigning the same text again raises no notification.
        /// Caption behaves the same way.
        /// </summary>
        public string Message
        {
            get
            {
                return this._Message;
            }
            set
            {
                if (this._Message != value)
                {
                    this._Message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        public string Caption
        {
            get
            {
                return this._Caption;
            }
            set
            {
                if (this._Caption != value)
                {
                    this._Caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }
        #endregion

        #region MessageBoxButton
        /// <summary>
        /// Only switches buttons to Visible, and any button the value does not name keeps its
        /// earlier visibility. For example, OKCancel shows OK and Cancel while Yes and No stay
        /// Collapsed. Setting YesNo afterwards would then leave OK and Cancel visible too. The
        /// MessageBoxButton notification is raised last, after the visibility changes.
        /// </summary>
        public MessageBoxButton MessageBoxButton
        {
            get
            {
                return this._MessageBoxButton;
            }
            set
            {
                this._MessageBoxButton = value;

                switch (value)
                {
                    case MessageBoxButton.OK:
                        this.OKButtonVisibility = Visibility.Visible;
                        break;

                    case MessageBoxButton.OKCancel:
                        this.OKButtonVisibility = Visibility.Visible;
                        this.CancelButtonVisibility = Visibility.Visible;
                        break;

                    case MessageBoxButton.YesNoCancel:
                        this.YesButtonVisibility = Visibility.Visible;
                        this.NoButtonVisibility = Visibility.Visible;
                        this.CancelButtonVisibility = Visibility.Visible;
                        break;

                    case MessageBoxButton.YesNo:
                        this.YesButtonVisibility = Visibility.Visible;
                        this.NoButtonVisibility = Visibility.Visible;
                        break;

                    default:
                        break;
                }
                OnPropertyChanged("MessageBoxButton");
            }
        }
        #endregion

        #region MessageBoxImage
        /// <summary>
        /// Stored and announced only; nothing in this class derives it from MessageBoxImage.
        /// </summary>
        public string MessageBoxImageSource
        {
            get
            {
                return this._MessageBoxImageSource;
            }
            set
            {
                if (this._MessageBoxImageSource != value)
                {
                    this._MessageBoxImageSource = value;
                    OnPropertyChanged("MessageBoxImageSource");
                }
            }
        }

        public MessageBoxImage MessageBoxImage
        {
            get
            {
                return this._MessageBoxImage;
            }
            set
            {
                this.MessageBoxImageVisibility = Visibility.Collapsed;
            }
        }
        #endregion MessageBoxImage
        
        #region MessageBoxOptions
        /// <summary>
        /// Stored and announced only; no other member in this class reads it.
        /// </summary>
        public MessageBoxOptions MessageBoxOptions
        {
            get
            {
                return this._MessageBoxOptions;
            }
            set
            {
                if (this._MessageBoxOptions != value)
                {
                    this._MessageBoxOptions = value;
                    OnPropertyChanged("MessageBoxOptions");
                }
            }
        }
        #endregion MessageBoxOptions
    }
}
