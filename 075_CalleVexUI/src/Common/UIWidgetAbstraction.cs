namespace CalleVex.UI.Common
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using CalleVex.UI.Controls;

	/// <summary>
	/// This is the base class of a WPF control's ViewModel.
	/// </summary>
	public class FrameworkElementViewModel
	{
		/// <summary>
		/// ViewModelBase instance which aggregates this instance.
		/// </summary>
		protected ViewModelBase _parentViewModel;

		/// <summary>
		/// Property name of the ViewModelBase instance.
		/// </summary>
		protected string _propertyName;

		// Field
		private bool _isEnabled = true;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentViewModel">ViewModelBase instance</param>
		/// <param name="propertyName">ViewModelBase's property name</param>
		public FrameworkElementViewModel(ViewModelBase parentViewModel, string propertyName)
		{
			// parentViewModel must not be null, since every property setter here notifies through
			// it.
			_parentViewModel = parentViewModel;
			_propertyName = propertyName;
		}

		/// <summary>
		/// FrameworkElementViewModel's IsEnabled property
		/// </summary>
		public bool IsEnabled
		{
			// propertyName should be the parent's property name, so that the notification path,
			// for example "SaveButton.IsEnabled", matches the binding path.
			get { return _isEnabled; }
			set
			{
				// The notification is raised on every set, even when the value is unchanged.
				_isEnabled = value;
				_parentViewModel.OnPropertyChanged(_propertyName + ".IsEnabled");
			}
		}
	}

	/// <summary>
	/// HELP_13_0_090127_09_main_status - progress bar indeterminate
	/// </summary>
	public class CustomProgressBarViewModel : FrameworkElementViewModel
	{
		// Field
		private bool _isIndeterminate = false;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentViewModel">ViewModelBase instance</param>
		/// <param name="propertyName">ViewModelBase's property name</param>
		public CustomProgressBarViewModel(ViewModelBase parentViewModel, string propertyName)
			: base(parentViewModel, propertyName)
		{
		}

		/// <summary>
		/// CustomProgressBarViewModel's IsIndeterminate property
		/// </summary>
		public bool IsIndeterminate
		{
			get { return _isIndeterminate; }
			set
			{
				_isIndeterminate = value;
				_parentViewModel.OnPropertyChanged(_propertyName + ".IsIndeterminate");
			}
		}
	}

	/// <summary>
	/// ComboBox ViewModel(TextBox or Slider composite also can set to ComboBox)
	/// </summary>
	public class ComboBoxViewModel : FrameworkElementViewModel
	{
		// Field
		private System.Collections.IEnumerable _itemsSource;
		private object _selectedItem;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentViewModel">ViewModelBase instance</param>
		/// <param name="propertyName">ViewModelBase's property name</param>
		public ComboBoxViewModel(ViewModelBase parentViewModel, string propertyName)
			: base(parentViewModel, propertyName)
		{
		}

		/// <summary>
		/// ComboBoxViewModel's SelectedItem property
		/// </summary>
		public object SelectedItem
		{
			get { return _selectedItem; }
			set
			{
				// The != comparison on object compares references, so equal boxed values still
				// count as different. Notification is raised either way.
				if (value != _selectedItem)
				{
					_selectedItem = value;
				}
				_parentViewModel.OnPropertyChanged(_propertyName + ".SelectedItem");
			}
		}

		/// <summary>
		/// ComboBoxViewModel's ItemsSource property
		/// </summary>
		public System.Collections.IEnumerable ItemsSource
		{
			get { return _itemsSource; }
			set
			{
				_itemsSource = value;
				_parentViewModel.OnPropertyChanged(_propertyName + ".ItemsSource");
			}
		}
	}

	/// <summary>
	/// Button ViewModel
	/// </summary>
	public class ButtonViewModel : FrameworkElementViewModel
	{
		// Field
		private ICommand _command;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentViewModel">ViewModelBase instance</param>
		/// <param name="propertyName">ViewModelBase's property name</param>
		public ButtonViewModel(ViewModelBase parentViewModel, string propertyName)
			: base(parentViewModel, propertyName)
		{
		}

		/// <summary>
		/// ButtonViewModel Click event handler type
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public event EventHandler Clicked;

		/// <summary>
		/// ButtonViewModel's Command property
		/// </summary>
		public ICommand Command
		{
			// The command is created once and then reused; its parameter is ignored.
			get
			{
				if (_command == null)
				{
					_command = new RelayCommand(param => this.OnClicked());
				}
				return _command;
			}
		}

		/// <summary>
		/// ButtonViewModel's Clicked event
		/// </summary>
		private void OnClicked()
		{
			// With no subscribers, executing the command does nothing.
			if (Clicked != null)
			{
				Clicked(this, new EventArgs());
			}
		}
	}

	/// <summary>
	/// TextBox ViewModel
	/// </summary>
	public class TextBoxViewModel : FrameworkElementViewModel
	{
		// Fiedl
		private string _text;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentViewModel">ViewModelBase instance</param>
		/// <param name="propertyName">ViewModelBase's property name</param>
		public TextBoxViewModel(ViewModelBase parentViewModel, string propertyName)
			: base(parentViewModel, propertyName)
		{
		}

		/// <summary>
		/// This is raised only when Text really changes. It is raised before the parent's property
		/// notification.
		/// </summary>
		public event EventHandler TextChanged;

		/// <summary>
		/// TextBoxViewModel's Text property
		/// </summary>
		public string Text
		{
			get { return _text; }
			set
			{
				// The string comparison is by value; the parent is notified even when the text is
				// the same.
				if (_text != value)
				{
					_text = value;
					if (TextChanged != null)
						TextChanged(this, new EventArgs());
				}
				_parentViewModel.OnPropertyChanged(_propertyName + ".Text");
			}
		}
	}

	/// <summary>
	/// MenuItem ViewModel
	/// </summary>
	public class MenuItemViewModel : FrameworkElementViewModel
	{
		// Field
		private ICommand _command;
		private System.Collections.IEnumerable _itemsSource;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentViewModel">ViewModelBase instance</param>
		/// <param name="propertyName">ViewModelBase's property name</param>
		public MenuItemViewModel(ViewModelBase parentViewModel, string propertyName)
			: base(parentViewModel, propertyName)
		{
		}

		/// <summary>
		/// MenuItemViewModel Click event handler type
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public event EventHandler Clicked;

		/// <summary>
		/// MenuItemViewModel's ItemsSource property
		/// </summary>
		public System.Collections.IEnumerable ItemsSource
		{
			// The same instance is stored without a copy, and the parent is notified on every set.
			get { return _itemsSource; }
			set
			{
				_itemsSource = value;
				_parentViewModel.OnPropertyChanged(_propertyName + ".ItemsSource");
			}
		}

		/// <summary>
		/// MenuItemViewModel's Command property
		/// </summary>
		public ICommand Command
		{
			get
			{
				if (_command == null)
				{
					// Like ButtonViewModel, the command is created lazily once and ignores its
					// parameter.
					_command = new RelayCommand(param => this.OnClicked());
				}
				return _command;
			}
		}

		/// <summary>
		/// MenuItemViewModel's Clicked event
		/// </summary>
		private void OnClicked()
		{
			if (Clicked != null)
			{
				Clicked(this, new EventArgs());
			}
		}
	}
}
