/*
 * Shows a list of phone numbers so the user can name them and save them to a phonebook. Each
 * number becomes a pre-checked row, and empty rows are added until there are at least ten; the
 * rows are bound to ui_lsvNumber. Each row object raises PropertyChanged from every setter, so
 * edits to names and check marks stay in sync with the list. Save raises SaveNumberResult with a
 * PhonebookItem for each usable row, and Cancel raises it with IsSuccess false. Both then close
 * Frame, which is taken from MainSubFrameProperty when the control loads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CalleVex.UI.Controls;

using CalleVex.UI.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Util;

namespace CalleVex.UI.Dialogs
{
	public class SaveNumberPopupData : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void Notify(string propName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propName));
			}
		}

		/// <summary>
		/// True only for rows built from a supplied number. The empty padding rows keep it false,
		/// so they are never saved or checked by the header box.
		/// </summary>
		private bool _hasData;
		public bool HasData
		{
			get { return _hasData; }
			set
			{
				_hasData = value;
				Notify("HasData");
			}
		}

		private bool _isChecked;
		public bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				_isChecked = value;
				Notify("IsChecked");
			}
		}
		private string _name;
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				Notify("Name");
			}
		}
		private string _number;
		public string Number
		{
			get { return _number; }
			set
			{
				_number = value;
				Notify("Number");
			}
		}

		private int _maxLength;
		public int MaxLength
		{
			get { return _maxLength; }
			set
			{
				_maxLength = value;
				Notify("MaxLength");
			}
		}
		private int _codePage;
		public int CodePage
		{
			get { return _codePage; }
			set
			{
				_codePage = value;
				Notify("CodePage");
			}
		}

		/// <summary>
		/// CodePage is not assigned here and stays at its default of 0. Rows built this way serve
		/// as the empty padding rows.
		/// </summary>
		public SaveNumberPopupData()
		{
			HasData = false;
			IsChecked = false;
			Name = string.Empty;
			Number = string.Empty;
			MaxLength = 0;
		}
	}

	/// <summary>
	/// On the cancel path SaveList is never assigned and stays null, so handlers should read it
	/// only when IsSuccess is true.
	/// </summary>
	public class SaveNumberResultArgs : EventArgs
	{
		public bool IsSuccess { get; set; }
		public List<PhonebookItem> SaveList { get; set; }
	}

	/// <summary>
	/// SaveNumberPopup.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class SaveNumberPopup : UserControl
	{
		public event SaveNumberResultEvent SaveNumberResult;

		public ObservableCollection<SaveNumberPopupData> DataList { get; set; }
		public SubFrame Frame { get; set; }

		public SaveNumberPopup(List<string> numberList, int maxLength, int codePage)
		{
			InitializeComponent();
			DataList = new ObservableCollection<SaveNumberPopupData>();
			SaveNumberPopupData item;

			foreach (var number in numberList)
			{
				item = new SaveNumberPopupData();
				item.Number = number;
				item.HasData = true;
				item.IsChecked = true;
				item.MaxLength = maxLength;
				item.CodePage = codePage;
				DataList.Add(item);
				ui_lsvNumber.ItemsSource = DataList;
			}

			// Pads the list to ten rows. For example, 3 numbers get 7 blank rows added, while 12
			// numbers get none.
			while (DataList.Count < 10)
			{
				DataList.Add(new SaveNumberPopupData());
			}

			Loaded += new RoutedEventHandler(SaveNumberPopup_Loaded);
		}

		private void SaveNumberPopup_Loaded(object sender, RoutedEventArgs e)
		{
			// Frame is set only if the host has given this property a value by the time Loaded
			// fires. Otherwise Frame stays null, and both button handlers call Close on it.
			SubFrame frame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
			if (frame != null)
			{
				frame.PreviewClose += new FeedbackEventHandler(frame_PreviewClose);
				Frame = frame;
			}
		}

		private void frame_PreviewClose(object obj, FeedbackEventArgs args)
		{
		}

		private void ui_btnSave_Click(object sender, RoutedEventArgs e)
		{
			if (SaveNumberResult != null)
			{
				List<PhonebookItem> saveList = new List<PhonebookItem>();
				PhonebookItem pbItem;
				foreach (SaveNumberPopupData d in DataList)
				{
					// The name is checked after trimming but stored untrimmed. The number goes
					// into the first TelNum entry, which a new PhonebookItem must already contain.
					if (d.HasData && d.IsChecked && d.Name.Trim().Length > 0)
					{
						pbItem = new PhonebookItem();
						pbItem.FirstName = d.Name;
						pbItem.TelNum[0].TelNum = d.Number;
						saveList.Add(pbItem);
					}
				}
				SaveNumberResultArgs ret = new SaveNumberResultArgs();
				ret.IsSuccess = true;
				ret.SaveList = saveList;
				SaveNumberResult(this, ret);

			}
			// Close runs even when no handler is attached, in which case nothing is reported.
			Frame.Close();
		}

		private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
		{
			if (SaveNumberResult != null)
			{
				SaveNumberResultArgs ret = new SaveNumberResultArgs();
				ret.IsSuccess = false;
				SaveNumberResult(this, ret);
			}
			Frame.Close();
		}

		/// <summary>
		/// Checking the header checks only rows that have data, but unchecking it clears every row.
		/// </summary>
		private void HeaderCheckBox_Checked(object sender, RoutedEventArgs e)
		{
			foreach (SaveNumberPopupData d in DataList)
			{
				if (d.HasData)
					d.IsChecked = true;
			}
		}

		private void HeaderCheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			foreach (SaveNumberPopupData d in DataList)
			{
				d.IsChecked = false;
			}
		}
	}
}
