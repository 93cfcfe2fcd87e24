/*
 * Backs a layer popup that behaves like a message box: a message, the buttons chosen by a
 * MessageBoxButton value, an optional icon, and a result callback. The constructors set the
 * message, make the chosen buttons visible through SetButton and decide through SetIcon whether
 * the icon shows; every button starts collapsed. Each button command closes the popup through the
 * base class and then reports its MessageBoxResult to the callback. Other ways of closing report
 * None: the Close override reports it before closing, and DisconnectedLayerPopup reports it unless
 * _userSelected is true.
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
		public ICommand OKButtonCommand
		{
			get
			{
				// Each command is created lazily once per instance and then reused.
				if (this._okButtonCommand == null)
				{
					this._okButtonCommand = new RelayCommand(delegate(object param)
					{
						this.OnOKButtonCommand(param);
					});
				}
				return this._okButtonCommand;
			}
		}

		public ICommand YesButtonCommand
		{
			get
			{
				if (this._yesButtonCommand == null)
				{
					this._yesButtonCommand = new RelayCommand(delegate(object param)
					{
						this.OnYesButtonCommand(param);
					});
				}
				return this._yesButtonCommand;
			}
		}

		public ICommand NoButtonCommand
		{
			get
			{
				if (this._noButtonCommand == null)
				{
					this._noButtonCommand = new RelayCommand(delegate(object param)
					{
						this.OnNoButtonCommand(param);
					});
				}
				return this._noButtonCommand;
			}
		}

		public ICommand CancelButtonCommand
		{
			get
			{
				if (this._cancelButtonCommand == null)
				{
					this._cancelButtonCommand = new RelayCommand(delegate(object param)
					{
						this.OnCancelButtonCommand(param);
					});
				}
				return this._cancelButtonCommand;
			}
		}

		public string Message
		{
			get
			{
				return this._message;
			}
			set
			{
				this._message = value;
				base.OnPropertyChanged("Message");
			}
		}

		public string OKButtonText
		{
			get
			{
				return this._okButtonText;
			}
			set
			{
				this._okButtonText = value;
				base.OnPropertyChanged("OKButtonText");
			}
		}

		/// <summary>
		/// The new value is compared with _buttonType, which the constructors leave at the enum
		/// default, so SetButton reruns only when the value differs from that stored value.
		/// </summary>
		public MessageBoxButton ButtonType
		{
			set
			{
				if (this._buttonType != value)
				{
					this._buttonType = value;
					this.SetButton(this._buttonType);
				}
			}
		}

		/// <summary>
		/// Like ButtonType, this is compared with _iconType, which the constructors leave at its
		/// default, before SetIcon is rerun.
		/// </summary>
		public MessageBoxImage IconType
		{
			set
			{
				if (this._iconType != value)
				{
					this._iconType = value;
					this.SetIcon(this._iconType);
				}
			}
		}

		public string IconImageSource
		{
			get
			{
				return this._iconImageSource;
			}
			set
			{
				this._iconImageSource = value;
				base.OnPropertyChanged("IconImageSource");
			}
		}

		/// <summary>
		/// Change notification fires only on a real change; the same holds for the Yes, No and
		/// Cancel visibilities.
		/// </summary>
		public Visibility OKButtonVisibility
		{
			get
			{
				return this._okButtonVisibility;
			}
			protected set
			{
				if (this._okButtonVisibility != value)
				{
					this._okButtonVisibility = value;
					base.OnPropertyChanged("OKButtonVisibility");
				}
			}
		}

		public Visibility YesButtonVisibility
		{
			get
			{
				return this._yesButtonVisibility;
			}
			protected set
			{
				if (this._yesButtonVisibility != value)
				{
					this._yesButtonVisibility = value;
					base.OnPropertyChanged("YesButtonVisibility");
				}
			}
		}

		public Visibility NoButtonVisibility
		{
			get
			{
				return this._noButtonVisibility;
			}
			protected set
			{
				if (this._noButtonVisibility != value)
				{
					this._noButtonVisibility = value;
					base.OnPropertyChanged("NoButtonVisibility");
				}
			}
		}

		public Visibility CancelButtonVisibility
		{
			get
			{
				return this._cancelButtonVisibility;
			}
			protected set
			{
				if (this._cancelButtonVisibility != value)
				{
					this._cancelButtonVisibility = value;
					base.OnPropertyChanged("CancelButtonVisibility");
				}
			}
		}

		/// <summary>
		/// Unlike the button visibilities, this setter raises the notification even when the value
		/// is unchanged.
		/// </summary>
		public Visibility IconImageVisibility
		{
			get
			{
				return this._iconImageVisibility;
			}
			protected set
			{
				this._iconImageVisibility = value;
				base.OnPropertyChanged("IconImageVisibility");
			}
		}

		/// <summary>
		/// Close routes that reach this override report None first and then close; the button
		/// handlers call base.Close directly, so they skip this extra None.
		/// </summary>
		protected override void Close(object param)
		{
			if (this._resultCallback != null)
			{
				this._resultCallback(MessageBoxResult.None);
			}
			base.Close(param);
		}

		/// <summary>
		/// Reports None when the popup is disconnected without a recorded user choice, so the
		/// caller still gets a result.
		/// </summary>
		protected override void DisconnectedLayerPopup(object param)
		{
			if (!this._userSelected && this._resultCallback != null)
			{
				this._resultCallback(MessageBoxResult.None);
			}
			base.DisconnectedLayerPopup(param);
		}

		/// <summary>
		/// Message is set through its property so the change notification fires; the callback may
		/// be null, and every call site checks for that.
		/// </summary>
		public MessageBoxLayerPopupViewModel(string message, MessageBoxButton buttonType, MessageBoxImage iconType, MessageBoxLayerPopupResultEventHandler resultCallback)
		{
			this.Message = message;
			this._resultCallback = resultCallback;
			this.SetButton(buttonType);
			this.SetIcon(iconType);
		}

		/// <summary>
		/// Chains to the main constructor, then replaces the default OK caption with buttonText.
		/// </summary>
		public MessageBoxLayerPopupViewModel(string message, string buttonText, MessageBoxButton buttonType, MessageBoxImage iconType, MessageBoxLayerPopupResultEventHandler resultCallback) : this(message, buttonType, iconType, resultCallback)
		{
			this.OKButtonText = buttonText;
		}

		private void OnOKButtonCommand(object param)
		{
			// The base Close is used rather than the override, so the callback receives only OK
			// and not a None first; the popup is closed before the callback runs.
			base.Close(param);
			if (this._resultCallback != null)
			{
				this._resultCallback(MessageBoxResult.OK);
			}
		}

		private void OnYesButtonCommand(object param)
		{
			base.Close(param);
			if (this._resultCallback != null)
			{
				this._resultCallback(MessageBoxResult.Yes);
			}
		}

		private void OnNoButtonCommand(object param)
		{
			base.Close(param);
			if (this._resultCallback != null)
			{
				this._resultCallback(MessageBoxResult.No);
			}
		}

		private void OnCancelButtonCommand(object param)
		{
			base.Close(param);
			if (this._resultCallback != null)
			{
				this._resultCallback(MessageBoxResult.Cancel);
			}
		}

		/// <summary>
		/// Only sets buttons to Visible; buttons not named in the case keep their current value.
		/// For example, YesNoCancel shows Yes, No and Cancel, and OK stays collapsed. Any value not
		/// listed, like OK itself, shows just the OK button.
		/// </summary>
		private void SetButton(MessageBoxButton buttonType)
		{
			switch (buttonType)
			{
			case MessageBoxButton.OKCancel:
				this.OKButtonVisibility = Visibility.Visible;
				this.CancelButtonVisibility = Visibility.Visible;
				return;
			case MessageBoxButton.YesNoCancel:
				this.YesButtonVisibility = Visibility.Visible;
				this.NoButtonVisibility = Visibility.Visible;
				this.CancelButtonVisibility = Visibility.Visible;
				return;
			case MessageBoxButton.YesNo:
				this.YesButtonVisibility = Visibility.Visible;
				this.NoButtonVisibility = Visibility.Visible;
				return;
			case MessageBoxButton.OK:
			default:
				this.OKButtonVisibility = Visibility.Visible;
				return;
			}
		}

		/// <summary>
		/// Hand, Question, Exclamation and Asterisk, which also cover the Error, Stop, Warning and
		/// Information aliases, show the icon with an empty source. Any other value, such as None,
		/// collapses it.
		/// </summary>
		private void SetIcon(MessageBoxImage iconType)
		{
			switch (iconType)
			{
			case MessageBoxImage.Hand:
				this.IconImageVisibility = Visibility.Visible;
				this.IconImageSource = string.Empty;
				return;
			case MessageBoxImage.Question:
				this.IconImageVisibility = Visibility.Visible;
				this.IconImageSource = string.Empty;
				return;
			case MessageBoxImage.Exclamation:
				this.IconImageVisibility = Visibility.Visible;
				this.IconImageSource = string.Empty;
				return;
			case MessageBoxImage.Asterisk:
				this.IconImageVisibility = Visibility.Visible;
				this.IconImageSource = string.Empty;
				return;
			}
			this.IconImageVisibility = Visibility.Collapsed;
		}

		private string _message = string.Empty;

		/// <summary>
		/// Default caption, used unless the constructor that takes button text replaces it.
		/// </summary>
		private string _okButtonText = StringResource.OkStr;

		private string _iconImageSource = string.Empty;

		private Visibility _okButtonVisibility = Visibility.Collapsed;

		private Visibility _yesButtonVisibility = Visibility.Collapsed;

		private Visibility _noButtonVisibility = Visibility.Collapsed;

		private Visibility _cancelButtonVisibility = Visibility.Collapsed;

		private Visibility _iconImageVisibility = Visibility.Collapsed;

		private MessageBoxButton _buttonType;

		private MessageBoxImage _iconType;

		private MessageBoxLayerPopupResultEventHandler _resultCallback;

		private ICommand _okButtonCommand;

		private ICommand _yesButtonCommand;

		private ICommand _noButtonCommand;

		private ICommand _cancelButtonCommand;
	}
}
