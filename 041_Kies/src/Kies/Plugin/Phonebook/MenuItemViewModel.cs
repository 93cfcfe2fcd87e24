/*
 * Holds the bindable state of one menu entry: its text, enabled and checked flags, a command with
 * its parameter, an optional gesture string and an optional child list. Every constructor ends in
 * one of the two base constructors, which set IsEnabled to true. Overloads that take isEnabled
 * overwrite it afterwards. Text, IsEnabled, IsChecked and CommandParameter raise a change
 * notification through ViewModelBase on every set, even when the value is unchanged.
 */
using System.Windows.Input;
using Kies.MVVM;

namespace Kies.Plugin.Phonebook
{
	public class MenuItemViewModel : ViewModelBase
	{
		public string Text
		{
			get
			{
				return this._text;
			}
			set
			{
				this._text = value;
				base.OnPropertyChanged("Text");
			}
		}

		public bool IsEnabled
		{
			get
			{
				return this._isEnabled;
			}
			set
			{
				this._isEnabled = value;
				base.OnPropertyChanged("IsEnabled");
			}
		}

		public bool IsChecked
		{
			get
			{
				return this._isChecked;
			}
			set
			{
				this._isChecked = value;
				base.OnPropertyChanged("IsChecked");
			}
		}

		/// <summary>
		/// Command is a plain auto-property, as are IsSeparator, InputGestureStr, ParentMenuText
		/// and SubMenu, so assigning any of them later notifies no listener.
		/// </summary>
		public ICommand Command { get; set; }

		public object CommandParameter
		{
			get
			{
				return this._commandParameter;
			}
			set
			{
				this._commandParameter = value;
				base.OnPropertyChanged("CommandParameter");
			}
		}

		public bool IsSeparator { get; set; }

		/// <summary>
		/// This is read-only and is fixed by the constructor's isCheckable argument.
		/// </summary>
		public bool IsCheckable
		{
			get
			{
				return this._isCheckable;
			}
		}

		public string InputGestureStr { get; set; }

		public string ParentMenuText { get; set; }

		public MenuItemViewModelList SubMenu { get; set; }

		/// <summary>
		/// Builds a submenu header. It chains to the four-argument constructor with no command and
		/// not checkable, then overwrites the default true enabled flag.
		/// </summary>
		public MenuItemViewModel(string displayText, bool isEnabled, MenuItemViewModelList children) : this(false, displayText, null, false)
		{
			this.IsEnabled = isEnabled;
			this.SubMenu = children;
		}

		public MenuItemViewModel(bool isSeparator, string displayText, ICommand command, object param, bool isEnabled, bool isCheckable) : this(isSeparator, displayText, command, param, isCheckable)
		{
			this.IsEnabled = isEnabled;
		}

		/// <summary>
		/// Runs the base constructor, then sets CommandParameter, then IsEnabled, and only then
		/// sets the gesture string.
		/// </summary>
		public MenuItemViewModel(bool isSeparator, string displayText, ICommand command, object param, bool isEnabled, string inputGesture, bool isCheckable) : this(isSeparator, displayText, command, param, isEnabled, isCheckable)
		{
			this.InputGestureStr = inputGesture;
		}

		public MenuItemViewModel(bool isSeparator, string displayText, ICommand command, object param, bool isCheckable) : this(isSeparator, displayText, command, isCheckable)
		{
			this.CommandParameter = param;
		}

		public MenuItemViewModel(bool isSeparator, string displayText, ICommand command, bool isCheckable)
		{
			this.IsSeparator = isSeparator;
			this.Text = displayText;
			this.Command = command;
			this.IsEnabled = true;
			this._isCheckable = isCheckable;
		}

		/// <summary>
		/// The gesture string is passed on to the overload that takes inputGestureStr, and param is
		/// assigned here afterwards.
		/// </summary>
		public MenuItemViewModel(bool isSeparator, string displayText, ICommand command, object param, string inputGestureStr, bool isCheckable) : this(isSeparator, displayText, command, inputGestureStr, isCheckable)
		{
			this.CommandParameter = param;
		}

		public MenuItemViewModel(bool isSeparator, string displayText, ICommand command, string inputGestureStr, bool isCheckable)
		{
			this.IsSeparator = isSeparator;
			this.Text = displayText;
			this.Command = command;
			this.IsEnabled = true;
			this.InputGestureStr = inputGestureStr;
			this._isCheckable = isCheckable;
		}

		private string _text;

		private bool _isEnabled;

		private bool _isChecked;

		private bool _isCheckable;

		private object _commandParameter;
	}
}
