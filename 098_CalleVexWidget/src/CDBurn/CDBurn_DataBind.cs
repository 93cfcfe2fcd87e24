/*
 * Supplies WPF binding helpers for a disc-burning file view. It builds routed commands with
 * keyboard gestures, keeps drive details in an object that raises change notifications, and
 * converts file items or path strings into a type caption, an icon or an editable flag. It also
 * provides IComparer classes that order CDBurnData.FileItem rows for sorting. Each comparer is
 * given a ListSortDirection when it is constructed. Most comparers keep directories ahead of files
 * in both directions and keep ".." ahead of its peers. The icon converters look up drive types
 * through FileService_ and fall back to IconReader.Instance when no fixed resource path applies.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.ComponentModel;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Services;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.CDBurn
{
	/// <summary>
	/// Holds the routed commands as static fields, so every element that binds to them shares the
	/// same instances. The static constructor fills the fields before any property getter runs.
	/// </summary>
	public class FSCommands
	{
		/// <summary>
		/// Each command gets localized text from Res, a name and FSCommands as its owner type.
		/// Rename uses F2, Execute uses Enter, SelectAll uses Ctrl+A, DeleteItems uses Delete and
		/// Attribute uses Ctrl+I. OpenOriginal, Select and UnSelect are created without a key
		/// gesture.
		/// </summary>
		static FSCommands() {
			InputGestureCollection inputs0 = new InputGestureCollection();
			inputs0.Add(new KeyGesture(Key.F2));
			_rename = new RoutedUICommand(Res.CDB_CONTEXT_RENAME, "Rename", typeof(FSCommands), inputs0);

			InputGestureCollection inputs1 = new InputGestureCollection();
			inputs1.Add(new KeyGesture(Key.Enter));
			_execute = new RoutedUICommand(Res.CDB_CONTEXT_EXECUTE, "Execute", typeof(FSCommands), inputs1);

			InputGestureCollection inputs2 = new InputGestureCollection();
			// The third KeyGesture argument is the display string for the gesture. It is kept
			// apart from the key and modifier that actually trigger the command.
			inputs2.Add(new KeyGesture(Key.A, ModifierKeys.Control, "Ctrl+A"));
			_selectAll = new RoutedUICommand(CalleVex.Common.Resources.Res.CDB_CONTEXT_SELECTALL, "SelectAll", typeof(FSCommands), inputs2);

			InputGestureCollection inputs3 = new InputGestureCollection();
			inputs3.Add(new KeyGesture(Key.Delete));
			_deleteItems = new RoutedUICommand(Res.CDB_CONTEXT_DELETE, "DeleteItems", typeof(FSCommands), inputs3);

			_openOriginal = new RoutedUICommand(Res.CDB_CONTEXT_OPEN, "OpenOriginal", typeof(FSCommands));
			_select = new RoutedUICommand(Res.CMN_Select, "Select", typeof(FSCommands));
			_unSelect = new RoutedUICommand(Res.CDR_UnSelect, "UnSelect", typeof(FSCommands));

			InputGestureCollection inputs4 = new InputGestureCollection();
			inputs4.Add(new KeyGesture(Key.I, ModifierKeys.Control, "Ctrl+I"));
			_attribute = new RoutedUICommand(Res.CMN_Properties, "Attribute", typeof(FSCommands), inputs4);
		}

		public static RoutedUICommand Rename
		{
			get { return _rename; }
		}

		public static RoutedUICommand Execute
		{
			get { return _execute; }
		}
		public static RoutedUICommand SelectAll
		{
			get { return _selectAll; }
		}
		public static RoutedUICommand Select
		{
			get { return _select; }
		}
		public static RoutedUICommand UnSelect
		{
			get { return _unSelect; }
		}
		public static RoutedUICommand AddItems
		{
			get { return _addItems; }
		}
		public static RoutedUICommand DeleteItems
		{
			get { return _deleteItems; }
		}
		public static RoutedUICommand OpenOriginal
		{
			get { return _openOriginal; }
		}
		public static RoutedUICommand Attribute
		{
			get { return _attribute; }
		}

		private static RoutedUICommand _rename;
		private static RoutedUICommand _execute;
		private static RoutedUICommand _select;
		private static RoutedUICommand _unSelect;
		private static RoutedUICommand _selectAll;
		private static RoutedUICommand _addItems;
		private static RoutedUICommand _deleteItems;
		private static RoutedUICommand _openOriginal;
		private static RoutedUICommand _attribute;
	}
	
	/// <summary>
	/// Each setter stores the new value and then raises PropertyChanged with the property's own
	/// name, so bound elements refresh. The event is raised even when the new value equals the old
	/// one.
	/// </summary>
	public class CDDeviceInfo : INotifyPropertyChanged
	{
		public string DriveName
		{
			get { return _DriveName; }
			set { 
				_DriveName = value;
				OnPropertyChanged("DriveName");
			}
		}

		public string DriveHardwareName
		{
			get { return _DriveHardwareName; }
			set { 
				_DriveHardwareName = value;
				OnPropertyChanged("DriveHardwareName");
			}
		}

		public string DriveTypeName
		{
			get { return _DriveTypeName; }
			set { 
				_DriveTypeName = value;
				OnPropertyChanged("DriveTypeName");
			}
		}
		public RocketDivision.StarBurnX.Drive Drive
		{
			get { return _DriveInfo; }
			set { 
				_DriveInfo = value;
				OnPropertyChanged("Drive");
			}
		}
		public RocketDivision.StarBurnX.DriveSpeeds DriveSpeeds
		{
			get { return _driveSpeeds; }
			set { 
				_driveSpeeds = value;
				OnPropertyChanged("DriveSpeeds");
			}
		}
		/// <summary>
		/// Holds a plain list of strings alongside the DriveSpeeds object. Setting either property
		/// does not change the other.
		/// </summary>
		public List<string> DriveSpeed
		{
			get { return _driveSpeed; }
			set { 
				_driveSpeed = value;
				OnPropertyChanged("DriveSpeed");
			}
		}
		public string DisplayName
		{
			get { return _DisplayName; }
			set { 
				_DisplayName = value;
				OnPropertyChanged("DisplayName");
			}
		}

		#region INotifyPropertyChanged Members
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The handler is copied to a local first. A subscriber that detaches between the null test
		/// and the call then cannot cause a null invocation.
		/// </summary>
		protected void OnPropertyChanged(string name)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
		#endregion


		private string _DisplayName;
		private string _DriveName;
		private string _DriveHardwareName;
		private string _DriveTypeName;
		private RocketDivision.StarBurnX.Drive _DriveInfo;

		private RocketDivision.StarBurnX.DriveSpeeds _driveSpeeds;
		private List<string> _driveSpeed;
	}

	[ValueConversion(typeof(bool), typeof(string))]
	public class FileTypeConverter : IValueConverter
	{
		/// <summary>
		/// Expects value to be a CDBurnData.FileItem. Directories get the directory caption from
		/// Res. Other items get the text after the last '.' in Name. For example, "song.live.mp3"
		/// splits into three parts and returns "mp3", while "README" has no dot and returns the
		/// whole name.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			CDBurnData.FileItem fitem = value as CDBurnData.FileItem;

			string fileType = "";

			if (fitem.IsDirectory)
			{
				fileType = Res.CDB_CAPTION_DIR;
			}
			else
			{
				string[] names = fitem.Name.Split('.');
				fileType = names[names.Length - 1];
			}

			return fileType;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Conversion runs one way only, so a two-way binding through this converter throws
			// here.
			throw new Exception("Cant convert back");
		}
	}
	/// <summary>
	/// Orders rows by RealRunningSeconds. When only one of the two items is a directory, the
	/// directory sorts first in both directions. For example, files of 180 and 240 seconds come out
	/// as 180 then 240 when ascending and 240 then 180 when descending, with any directory ahead of
	/// both. Unlike the size, name and date comparers, this one has no ".." rule.
	/// </summary>
	public class TrackLengthSort : System.Collections.IComparer
	{
		private ListSortDirection _direction;

		public TrackLengthSort(ListSortDirection direction)
		{
			_direction = direction;
		}
		public int Compare(object x, object y)
		{
			CDBurnData.FileItem item = (CDBurnData.FileItem)x;
			CDBurnData.FileItem other = (CDBurnData.FileItem)y;

			if (_direction == ListSortDirection.Ascending)
			{
				if (item.IsDirectory == other.IsDirectory)
				{
					if (item.RealRunningSeconds > other.RealRunningSeconds)
						return 1;
					else if (item.RealRunningSeconds == other.RealRunningSeconds)
						return 0;
					else if (item.RealRunningSeconds < other.RealRunningSeconds)
						return -1;
				}
				else
				{
					if (item.IsDirectory == true)
						return -1;
					else
						return 1;
				}
			}
			else
			{
				if (item.IsDirectory == other.IsDirectory)
				{
					if (item.RealRunningSeconds < other.RealRunningSeconds)
						return 1;
					else if (item.RealRunningSeconds == other.RealRunningSeconds)
						return 0;
					else if (item.RealRunningSeconds > other.RealRunningSeconds)
						return -1;
				}
				else
				{
					if (item.IsDirectory == true)
						return -1;
					else
						return 1;
					
				}
			}
			// Reached only when none of the chained tests returned. The compiler requires a return
			// after if/else-if chains that have no final else.
			return 0;
		}

	}

	/// <summary>
	/// Orders by TrackNum alone, with no grouping of directories and no ".." rule. Descending
	/// reverses the sign of every result.
	/// </summary>
	public class TrackNum : System.Collections.IComparer
	{
		private ListSortDirection _direction;

		public TrackNum(ListSortDirection direction)
		{
			_direction = direction;
		}
		public int Compare(object x, object y)
		{
			CDBurnData.FileItem item = (CDBurnData.FileItem)x;
			CDBurnData.FileItem other = (CDBurnData.FileItem)y;

			if (_direction == ListSortDirection.Ascending)
			{

				if (item.TrackNum > other.TrackNum)
					return 1;
				else if (item.TrackNum == other.TrackNum)
					return 0;
				else if (item.TrackNum < other.TrackNum)
					return -1;
			}
			else
			{
				if (item.TrackNum < other.TrackNum)
					return 1;
				else if (item.TrackNum == other.TrackNum)
					return 0;
				else if (item.TrackNum > other.TrackNum)
					return -1;
			}
			return 0;
		}

	}
	public class SizeSort : System.Collections.IComparer
	{
		private ListSortDirection _direction;

		public SizeSort(ListSortDirection direction)
		{
			_direction = direction;
		}
		public int Compare(object x, object y)
		{
			CDBurnData.FileItem item = (CDBurnData.FileItem)x;
			CDBurnData.FileItem other = (CDBurnData.FileItem)y;

			if (_direction == ListSortDirection.Ascending)
			{
				if (item.IsDirectory == other.IsDirectory)
				{
					// The check on other runs first, so comparing ".." with ".." returns 1 rather
					// than 0.
					if (other.Name.Equals(".."))
						return 1;
					if (item.Name.Equals(".."))
						return -1;

					// For example, ascending with sizes 10 and 20 returns -1, so the 10-byte item
					// comes first.
					if (item.Size > other.Size)
						return 1;
					else if (item.Size == other.Size)
						return 0;
					else if (item.Size < other.Size)
						return -1;
				}
				else
				{
					if (item.IsDirectory == true)
						return -1;
					else
						return 1;
				}
			}
			else
			{
				// Descending reverses only the size order. Directories and ".." stay at the top,
				// as they do when ascending.
				if (item.IsDirectory == other.IsDirectory)
				{
					if (other.Name.Equals(".."))
						return 1;
					if (item.Name.Equals(".."))
						return -1;

					if (item.Size < other.Size)
						return 1;
					else if (item.Size == other.Size)
						return 0;
					else if ( item.Size > other.Size)
						return -1;
				}
				else
				{
					if (item.IsDirectory == true)
						return -1;
					else
						return 1;
					
				}
			}
			return 0;
		}
	}



	/// <summary>
	/// Compares TargetName with string.CompareTo, which is culture-sensitive. Descending swaps the
	/// operands instead of negating the result. Directories are not grouped, and ".." gets no
	/// special place.
	/// </summary>
	public class ArtistSort : System.Collections.IComparer
	{
		private ListSortDirection _direction;

		public ArtistSort(ListSortDirection direction)
		{
			_direction = direction;
		}

		public int Compare(object x, object y)
		{
			CDBurnData.FileItem item = (CDBurnData.FileItem)x;
			CDBurnData.FileItem other = (CDBurnData.FileItem)y;

			if (_direction == ListSortDirection.Ascending)
				return item.TargetName.CompareTo(other.TargetName);
			else
				return other.TargetName.CompareTo(item.TargetName);
		}


	}
	/// <summary>
	/// The ".." test reads Name, but the ordering compares TargetName. Direction affects only the
	/// TargetName comparison, so directories and ".." stay on top either way.
	/// </summary>
	public class NameSort : System.Collections.IComparer
	{
		private ListSortDirection _direction;

		public NameSort(ListSortDirection direction)
		{
			_direction = direction;
		}

		public int Compare(object x, object y)
		{
			CDBurnData.FileItem item = (CDBurnData.FileItem)x;
			CDBurnData.FileItem other = (CDBurnData.FileItem)y;

			if (item.IsDirectory == other.IsDirectory)
			{
				if (other.Name.Equals(".."))
					return 1;
				if (item.Name.Equals(".."))
					return -1;

				if (_direction == ListSortDirection.Ascending)
					return item.TargetName.CompareTo(other.TargetName);
				else
					return other.TargetName.CompareTo(item.TargetName);
			}
			else
			{
				if(item.IsDirectory == true)
					return -1;
				else
					return 1;
				
			}
		}
	}

	/// <summary>
	/// Uses the same logic as NameSort. It compares TargetName, and no file extension is read.
	/// </summary>
	public class TypeSort : System.Collections.IComparer
	{
		private ListSortDirection _direction;

		public TypeSort(ListSortDirection direction)
		{
			_direction = direction;
		}

		public int Compare(object x, object y)
		{
			CDBurnData.FileItem item = (CDBurnData.FileItem)x;
			CDBurnData.FileItem other = (CDBurnData.FileItem)y;

			if (item.IsDirectory == other.IsDirectory)
			{
				if (other.Name.Equals(".."))
					return 1;
				if (item.Name.Equals(".."))
					return -1;

				if (_direction == ListSortDirection.Ascending)
					return item.TargetName.CompareTo(other.TargetName);
				else
					return other.TargetName.CompareTo(item.TargetName);
			}
			else
			{
				if (item.IsDirectory == true)
					return -1;
				else
					return 1;
				
			}
		}
	}

	/// <summary>
	/// Orders by the sign of the TimeSpan between the two TimeLastWrite values. For example, if
	/// item was written at 10:00 and other at 09:00, the difference is +1 hour. That returns 1 when
	/// ascending, so the older item comes first, and -1 when descending.
	/// </summary>
	public class DateSort : System.Collections.IComparer
	{
		private ListSortDirection _direction;

		public DateSort(ListSortDirection direction)
		{
			_direction = direction;
		}
		public int Compare(object x, object y)
		{
			CDBurnData.FileItem item = (CDBurnData.FileItem)x;
			CDBurnData.FileItem other = (CDBurnData.FileItem)y;

			if (_direction == ListSortDirection.Ascending)
			{
				if (item.IsDirectory == other.IsDirectory)
				{
					if (other.Name.Equals(".."))
						return 1;
					if (item.Name.Equals(".."))
						return -1;

					TimeSpan totalTime = item.TimeLastWrite.Subtract(other.TimeLastWrite);

					if (totalTime.TotalMilliseconds > 0)
						return 1;
					else if (totalTime.TotalMilliseconds == 0)
						return 0;
					else if (totalTime.TotalMilliseconds < 0)
						return -1;
				}
				else
				{
					if (item.IsDirectory == true)
						return -1;
					else
						return 1;
					
				}
			}
			else
			{
				if (item.IsDirectory == other.IsDirectory)
				{
					if (other.Name.Equals(".."))
						return 1;
					if (item.Name.Equals(".."))
						return -1;

					TimeSpan totalTime = item.TimeLastWrite.Subtract(other.TimeLastWrite);
					if (totalTime.TotalMilliseconds > 0)
						return -1;
					else if (totalTime.TotalMilliseconds == 0)
						return 0;
					else if (totalTime.TotalMilliseconds < 0)
						return 1;


				}
				else
				{
					if (item.IsDirectory == true)
						return -1;
					else
						return 1;
				}
			}

			return 0;
		}

	}

	/// <summary>
	/// Resolves small list-view icons. It answers only when the binding target type is ImageSource
	/// and returns null otherwise. The result is a resource path string or an image from
	/// IconReader.
	/// </summary>
	public class ListviewImageTypeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (targetType != typeof(ImageSource))
				return null;

			string path = "";

			if (value is string)
			{
				// A string shorter than 4 characters, such as "C:\" with 3 characters, is treated
				// as a drive root. Its drive type then selects a 16x16 icon.
				if (value.ToString().Length < 4)
				{
					// The cast assumes GetDrive returns a LocalDrive_ for the short string.
					LocalDrive_ L_Drive = (LocalDrive_)FileService_.GetDrive(null, value.ToString());
					switch (L_Drive.DriveType)
					{
						case System.IO.DriveType.Fixed:
							path = "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_drive_icon.png";
							break;
						case System.IO.DriveType.CDRom:
							path = "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_cd_icon.png";
							break;
						case System.IO.DriveType.Removable:
							path = "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_memory_icon.png";
							break;
						default:
							path = "/CalleVex.MainStage;component/Images/myComputer/icon/iconEtc.png";
							break;
					}
				}
				else
				{
					// The test looks only at the last characters of the string and is
					// case-sensitive. "song.MP3" does not match, and neither does any string
					// ending in "mp3" without a dot.
					if (value.ToString().EndsWith("mp3") || value.ToString().EndsWith("ogg") || value.ToString().EndsWith("wma"))
					{
						path = "/CalleVex.MainStage;component/Images/myComputer/icon/music.png";
					}
					else
					{
						System.Object imageType;
						// The parameter "BigIcon" passes true to GetLargeFileTypeIcon. Any other
						// parameter, including null, passes false.
						if (((String)parameter) == "BigIcon")
							imageType = IconReader.Instance.GetLargeFileTypeIcon(((String)value), true);
						else
							imageType = IconReader.Instance.GetLargeFileTypeIcon(((String)value), false);

						// If IconReader returns neither a BitmapSource nor a string, execution
						// falls through and returns the empty path.
						if (imageType is BitmapSource)
							return imageType as BitmapSource;
						else if (imageType is string)
							return imageType as string;
					}
				}
			}
			else if (value == null)
				path = "/CalleVex.MainStage;component/Images/myComputer/icon/folder_c.png";

			return path;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	public class EditableTextConverter : IValueConverter
	{
		/// <summary>
		/// Returns false for "..", so the parent entry cannot be renamed, and true for any other
		/// value. A null value throws inside the try block, and the catch turns that into false.
		/// </summary>
		public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
		{
			try
			{
				if (value.Equals(".."))
					return false;
				else
					return true;
			}
			catch
			{
				return false;
			}

		}

		public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
		{
			// Returning null means nothing meaningful is written back to the source.
			return null;
		}
	}

	/// <summary>
	/// Follows the same steps as ListviewImageTypeConverter but uses the larger drive icons. It
	/// also differs in one case: every non-string value, not only null, gets the folder icon.
	/// </summary>
	public class ImageTypeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (targetType != typeof(ImageSource))
				return null;

			string path = "";

			if (value is string)
			{
				if (value.ToString().Length < 4)
				{
					LocalDrive_ L_Drive = (LocalDrive_)FileService_.GetDrive(null, value.ToString());
					switch (L_Drive.DriveType)
					{
						case System.IO.DriveType.Fixed:
							path = "/CalleVex.MainStage;component/Images/myComputer/icon/iconDrive.png";
							break;
						case System.IO.DriveType.CDRom:
							path = "/CalleVex.MainStage;component/Images/myComputer/icon/iconCDRom.png";
							break;
						case System.IO.DriveType.Removable:
							path = "/CalleVex.MainStage;component/Images/myComputer/icon/iconRemovable.png";
							break;
						default:
							path = "/CalleVex.MainStage;component/Images/myComputer/icon/iconEtc.png";
							break;
					}
				}
				else
				{
					if (value.ToString().EndsWith("mp3") || value.ToString().EndsWith("ogg") || value.ToString().EndsWith("wma"))
					{
						path = "/CalleVex.MainStage;component/Images/myComputer/icon/music.png";

					}
					else
					{
						System.Object imageType;
						if (((String)parameter) == "BigIcon")
							imageType = IconReader.Instance.GetLargeFileTypeIcon(((String)value), true);
						else
							imageType = IconReader.Instance.GetLargeFileTypeIcon(((String)value), false);

						if (imageType is BitmapSource)
							return imageType as BitmapSource;
						else if (imageType is string)
							return imageType as string;
					}
				}
			}
			else
			{
				// Covers null and every other non-string value, such as a FileItem passed in
				// directly.
				path = "/CalleVex.MainStage;component/Images/myComputer/icon/folder_c.png";
			}



			return path;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
