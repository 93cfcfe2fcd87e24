/*
 * Models for an item-overflow popup. PimsOverflowItem wraps an InnerItem holding the overflow text
 * and count, and shows the count only for the diary and anylog overflow texts. PimsItemOverflowVM
 * holds the list of these items and two lazily created commands. Each command expects the
 * PimsItemOverflow dialog as its parameter, sets the dialog's result to OK or Cancel, and closes
 * it.
 */
using System.Collections.ObjectModel;

using Kies.MVVM;
using Kies.Locale.Resources;


namespace Kies.Plugin.DeviceHost.Popup
{
	public class PimsOverflowItem
	{
		public class InnerItem
		{
			public string OverflowText { get; set; }
			public int OverflowCount { get; set; }
		}

		/// <summary>
		/// The wrapped InnerItem is exposed itself, which is the type TextToCapecityConverter
		/// expects as its input.
		/// </summary>
		public PimsOverflowItem.InnerItem item { get; set; }
		public string OverflowText { get { return item.OverflowText; } }
		public int OverflowCount { get { return item.OverflowCount; } }
		public System.Windows.Visibility CountVisibility
		{
			get
			{
				// Visible only when the text equals one of the two resource strings. Every other
				// text collapses the count.
				if (OverflowText.Equals(Res.MNU_OverflowDiary) || OverflowText.Equals(Res.MNU_OverflowAnylog))
				{
					return System.Windows.Visibility.Visible;
				}
				else
				{
					return System.Windows.Visibility.Collapsed;
				}
			}
		}

		public PimsOverflowItem(string overflowText, int overflowCount)
		{
			item = new InnerItem();
			item.OverflowText = overflowText;
			item.OverflowCount = overflowCount;
		}
	}

	public class PimsItemOverflowVM : ViewModelBase
	{
		private System.Windows.Input.ICommand _ConfirmCommand;
		private System.Windows.Input.ICommand _CancelCommand;
		private string _leftButtonText;

		public PimsItemOverflowVM(ObservableCollection<PimsOverflowItem> overflowItems)
		{
			this.Overflowitems = overflowItems;
		}

		public string ModelNameString { get; set; }

		public string OverflowString { get; set; }

		public string LeftButtonText
		{
			get
			{
				// Falls back to the Confirm resource when no text, or an empty text, has been set.
				return string.IsNullOrEmpty(_leftButtonText) ? Res.MNU_Confirm : _leftButtonText;
			}
			set
			{
				_leftButtonText = value;
			}
		}

		public ObservableCollection<PimsOverflowItem> Overflowitems { get; set; }

		public System.Windows.Input.ICommand ConfirmCommand
		{
			get
			{
				// Created once on first access and always executable.
				if (_ConfirmCommand == null)
				{
					_ConfirmCommand = new RelayCommand(param => this.ConfirmCommand_Execute(param), canexecute => true);
				}
				return _ConfirmCommand;
			}
		}

		public void ConfirmCommand_Execute(object sender)
		{
			// Does nothing unless the parameter is a PimsItemOverflow dialog. Otherwise it sets
			// DialogResult true and Result OK before closing.
			PimsItemOverflow dlgObject = sender as PimsItemOverflow;
			if (dlgObject != null)
			{
				dlgObject.DialogResult = true;
				dlgObject.Result = System.Windows.MessageBoxResult.OK;
				dlgObject.Close();
			}
		}

		public System.Windows.Input.ICommand CancelCommand
		{
			get
			{
				if (_CancelCommand == null)
				{
					_CancelCommand = new RelayCommand(param => this.CancelCommand_Execute(param), canexecute => true);
				}
				return _CancelCommand;
			}
		}

		public void CancelCommand_Execute(object sender)
		{
			// Mirrors the confirm path with DialogResult false and Result Cancel.
			PimsItemOverflow dlgObject = sender as PimsItemOverflow;
			if (dlgObject != null)
			{
				dlgObject.DialogResult = false;
				dlgObject.Result = System.Windows.MessageBoxResult.Cancel;
				dlgObject.Close();
			}
		}
	}
}
