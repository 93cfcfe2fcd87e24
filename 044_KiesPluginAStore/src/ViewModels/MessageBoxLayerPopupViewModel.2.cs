/*
 * A view model for a message-box style layer popup. The constructor stores the message and the
 * result callback, then turns the MessageBoxButton value into four button visibilities and the
 * MessageBoxImage value into an icon visibility. Each button command closes the popup through the
 * base Close and then reports its matching MessageBoxResult to the callback. Closing through the
 * overridden Close reports None instead. All visibilities start Collapsed, and only SetButton and
 * SetIcon change them after construction.
 */
using System.Windows;
using System.Windows.Input;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class MessageBoxLayerPopupViewModel : LayerPopupViewModelBase
    {
        #region Private members
        private ICommand _okButtonCommand;
        private ICommand _yesButtonCommand;
        private ICommand _noButtonCommand;
        private ICommand _cancelButtonCommand;
        // view members
        private string _message;
        /// <summary>
        /// Default label for the OK button. The five-argument constructor replaces it with its own
        /// text after the chained constructor has run.
        /// </summary>
        private string _okButtonText = StringResource.OkStr;
        /// <summary>
        /// Never assigned by the constructors, so it holds MessageBoxButton.OK, the zero value,
        /// until ButtonType is set. The ButtonType setter compares against this value.
        /// </summary>
        private MessageBoxButton _buttonType;
        private MessageBoxImage _iconType;
        // visibility
        private Visibility _okButtonVisibility = Visibility.Collapsed;
        private Visibility _yesButtonVisibility = Visibility.Collapsed;
        private Visibility _noButtonVisibility = Visibility.Collapsed;
        private Visibility _cancelButtonVisibility = Visibility.Collapsed;
        // icon
        private string _iconImageSource;
        private Visibility _iconImageVisibility = Visibility.Collapsed;
        /// <summary>
        /// Receives the MessageBoxResult after the popup closes. It may be null, in which case
        /// every close path skips the call.
        /// </summary>
        private MessageBoxLayerPopupResultEventHandler _resultCallback;

        #endregion



        #region Commands
        public ICommand OKButtonCommand
        {
            get { return _okButtonCommand ?? (_okButtonCommand = new RelayCommand(param => this.OnOKButtonCommand(param))); }
        }
        public ICommand YesButtonCommand
        {
            get { return _yesButtonCommand ?? (_yesButtonCommand = new RelayCommand(param => this.OnYesButtonCommand(param))); }
        }
        public ICommand NoButtonCommand
        {
            get { return _noButtonCommand ?? (_noButtonCommand = new RelayCommand(param => this.OnNoButtonCommand(param))); }
        }
        public ICommand CancelButtonCommand
        {
            get { return _cancelButtonCommand ?? (_cancelButtonCommand = new RelayCommand(param => this.OnCancelButtonCommand(param))); }
        }
        #endregion

        #region PrivateProperties
        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }

        public string OKButtonText
        {
            get { return _okButtonText; }
            set { _okButtonText = value; OnPropertyChanged("OKButtonText"); }
        }

        /// <summary>
        /// Write-only. SetButton runs only when the new value differs from _buttonType. Because the
        /// constructor leaves _buttonType at OK, assigning OK right after constructing with YesNo
        /// does nothing.
        /// </summary>
        public MessageBoxButton ButtonType
        {
            set
            {
                if (_buttonType != value)
                {
                    _buttonType = value;
                    SetButton(_buttonType);
                }
            }
        }
        /// <summary>
        /// Follows the same rule as ButtonType. _iconType starts at MessageBoxImage.None whatever
        /// the constructor received, so assigning None after constructing with Error leaves the
        /// icon visible.
        /// </summary>
        public MessageBoxImage IconType
        {
            set
            {
                if (_iconType != value)
                {
                    _iconType = value;
                    SetIcon(_iconType);
                }
            }
        }




        // icon 
        public string IconImageSource
        {
            get { return _iconImageSource; }
            set { _iconImageSource = value; OnPropertyChanged("IconImageSource"); }
        }


        public Visibility OKButtonVisibility
        {
            get { return _okButtonVisibility; }
            // These protected setters raise PropertyChanged only when the value actually changes.
            // SetButton is the only caller shown.
            protected set { if (_okButtonVisibility != value) { _okButtonVisibility = value; OnPropertyChanged("OKButtonVisibility"); } }
        }
        public Visibility YesButtonVisibility
        {
            get { return _yesButtonVisibility; }
            protected set { if (_yesButtonVisibility != value) { _yesButtonVisibility = value; OnPropertyChanged("YesButtonVisibility"); } }
        }
        public Visibility NoButtonVisibility
        {
            get { return _noButtonVisibility; }
            protected set { if (_noButtonVisibility != value) { _noButtonVisibility = value; OnPropertyChanged("NoButtonVisibility"); } }
        }
        public Visibility CancelButtonVisibility
        {
            get { return _cancelButtonVisibility; }
            protected set { if (_cancelButtonVisibility != value) { _cancelButtonVisibility = value; OnPropertyChanged("CancelButtonVisibility"); } }
        }

        public Visibility IconImageVisibility
        {
            get { return _iconImageVisibility; }
            // Unlike the button visibilities, this setter raises PropertyChanged even when the
            // value is unchanged.
            protected set { _iconImageVisibility = value; OnPropertyChanged("IconImageVisibility"); }
        }

        #endregion

        #region Constructor, Destructor
        /// <summary>
        /// Writes _message directly, so no change notification fires during construction. The
        /// visibilities are set through their properties by SetButton and SetIcon.
        /// </summary>
        public MessageBoxLayerPopupViewModel(string message, MessageBoxButton buttonType, MessageBoxImage iconType, MessageBoxLayerPopupResultEventHandler resultCallback)
        {
            _message = message;
            _resultCallback = resultCallback;
            SetButton(buttonType);
            SetIcon(iconType);
        }

        public MessageBoxLayerPopupViewModel(string message, string buttonText, MessageBoxButton buttonType, MessageBoxImage iconType, MessageBoxLayerPopupResultEventHandler resultCallback) 
            : this(message, buttonType, iconType, resultCallback)
        {
            _okButtonText = buttonText;
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Runs when the popup is closed through this virtual Close rather than through a result
        /// button. It reports MessageBoxResult.None after the base has closed the popup.
        /// </summary>
        protected override void Close(object param)
        {
            base.Close(param);

            if (_resultCallback != null)
            {
                _resultCallback(MessageBoxResult.None);
            }
        }

        private void OnOKButtonCommand(object param)
        {
            // Calls base.Close non-virtually, so the override above does not run and the callback
            // gets OK alone, not None as well.
            base.Close(param);

            if (_resultCallback != null)
            {
                _resultCallback(MessageBoxResult.OK);
            }
        }

        private void OnYesButtonCommand(object param)
        {
            base.Close(param);

            if (_resultCallback != null)
            {
                _resultCallback(MessageBoxResult.Yes);
            }
        }

        private void OnNoButtonCommand(object param)
        {
            base.Close(param);

            if (_resultCallback != null)
            {
                _resultCallback(MessageBoxResult.No);
            }
        }

        private void OnCancelButtonCommand(object param)
        {
            base.Close(param);

            if (_resultCallback != null)
            {
                _resultCallback(MessageBoxResult.Cancel);
            }
        }
        #endregion

        #region  Private methods
        /// <summary>
        /// Only ever sets visibilities to Visible, so each call adds buttons to those already
        /// shown. Any value not listed, OK included, shows just the OK button.
        /// </summary>
        private void SetButton(MessageBoxButton buttonType)
        {
            switch (buttonType)
            {
                case MessageBoxButton.OKCancel:
                    {
                        OKButtonVisibility = Visibility.Visible;
                        CancelButtonVisibility = Visibility.Visible;
                    }
                    break;
                case MessageBoxButton.YesNo:
                    {
                        YesButtonVisibility = Visibility.Visible;
                        NoButtonVisibility = Visibility.Visible;
                    }
                    break;
                case MessageBoxButton.YesNoCancel:
                    {
                        YesButtonVisibility = Visibility.Visible;
                        NoButtonVisibility = Visibility.Visible;
                        CancelButtonVisibility = Visibility.Visible; ;
                    }
                    break;
                case MessageBoxButton.OK:
                default:
                    OKButtonVisibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// The four named image types share one visible icon. None and any other value collapse it.
        /// </summary>
        private void SetIcon(MessageBoxImage iconType)
        {
            switch (iconType)
            {
                case MessageBoxImage.Warning:
                case MessageBoxImage.Error:
                case MessageBoxImage.Information:
                case MessageBoxImage.Question:
                    IconImageVisibility = Visibility.Visible;
                    IconImageSource = "";
                    break;
                case MessageBoxImage.None:
                default:
                    IconImageVisibility = Visibility.Collapsed;
                    break;
            }
        }
        #endregion
    }
}
