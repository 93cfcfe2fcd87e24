/*
 * Supplies small models and helpers for WPF views of drives and files. DriveComboData and
 * FileFilterComboData are combo box items whose ToString gives the shown text. HistoryList keeps a
 * back/forward navigation list with a movable cursor. Three value converters turn dates, file
 * types or paths, and byte counts into display text or images. Three IComparer classes order file
 * system items, putting folders ahead of files when ascending and behind them when descending,
 * while FilterSet and FilterSets hold filter entries in an observable collection for binding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Data;
using CalleVex.Services.FileServiceImpl;
using System.Collections;
using CalleVex.Common.Interfaces.FileService;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Combo box item for a drive or folder, drawn at a nesting depth set by Indent.
    /// </summary>
    public class DriveComboData
    {
        public string Name { get; set; }

        public string FullPath { get; set; }

        public int Indent { get; set; }

        public DriveType DriveType { get; set; }

        /// <summary>
        /// Builds two spaces per indent level, so Indent 2 yields four spaces; an Indent of zero or
        /// less yields an empty string.
        /// </summary>
        public string Space
        {
            get
            {
                string tempSpace = "";
                for (int remainIndent = 0; remainIndent < Indent; remainIndent++)
                {
                    tempSpace += "  ";
                }
                return tempSpace;
            }
        }

        /// <summary>
        /// Leaves DriveType at its default, DriveType.Unknown, so ImageUrl falls to the generic
        /// icon.
        /// </summary>
        public DriveComboData(string name, string fullPath, int indent)
        {
            this.Name = name;
            this.FullPath = fullPath;
            this.Indent = indent;
        }

        public DriveComboData(string name, string fullPath, int indent, DriveType drivetype)
        {
            this.Name = name;
            this.FullPath = fullPath;
            this.Indent = indent;
            this.DriveType = drivetype;
        }

        /// <summary>
        /// Maps the drive type to a pack URI of an icon in the CalleVex.MainStage assembly;
        /// Removable and Ram share one icon, and Unknown, Network and any other value share the
        /// generic one.
        /// </summary>
        public string ImageUrl
        {
            get
            {
                string temp = "";
                switch (DriveType)
                {
                    case DriveType.CDRom:
                        temp = "/CalleVex.MainStage;component/Images/myComputer/icon/CD_Rom.png";
                        break;
                    case DriveType.Fixed:
                        temp = "/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png";
                        break;
                    case DriveType.NoRootDirectory:
                        temp = "/CalleVex.MainStage;component/Images/myComputer/icon/folder_c.png";
                        break;
                    case DriveType.Removable:
                    case DriveType.Ram:
                        temp = "/CalleVex.MainStage;component/Images/myComputer/icon/removable.png";
                        break;
                    case DriveType.Unknown:
                    case DriveType.Network:
                    default:
                        temp = "/CalleVex.MainStage;component/Images/myComputer/icon/etc.png";
                        break;
                }
                return temp;
            }
        }

        /// <summary>
        /// Prefixes one space per indent level, unlike Space which uses two: Indent 2 and Name
        /// "Docs" give "  Docs".
        /// </summary>
        public override string ToString()
        {
            string space = Name;
            for (int remainIndent = 0; remainIndent < this.Indent; remainIndent++)
            {
                space = " " + space;
            }
            return space;
        }
    }

    /// <summary>
    /// Combo box item pairing a shown name with an extension string; ToString returns only the
    /// name.
    /// </summary>
    public class FileFilterComboData
    {
        public string ItemName { get; set; }

        public string Extention { get; set; }

        public FileFilterComboData(string itemName, string extention)
        {
            this.ItemName = itemName;
            this.Extention = extention;
        }

        public override string ToString()
        {
            return this.ItemName;
        }
    }


    #region TabChanged

    /// <summary>
    /// Browser-style history made of a list plus a cursor; the cursor starts at -1 while empty and
    /// points at the current entry once anything is added.
    /// </summary>
    public class HistoryList<D>
    {
        /// <summary>
        /// If the cursor is on the last entry the item is appended; otherwise every entry after the
        /// cursor is dropped first, so forward history is lost. Example: [A,B,C] with the cursor on
        /// A, Add(D) gives [A,D] with the cursor on D.
        /// </summary>
        public void Add(D info)
        {
            if ((this._folderHistory.Count - 1) == this._currentIndex)
            {
                this._folderHistory.Add(info);
            }
            else
            {
                this._folderHistory.RemoveRange(this._currentIndex + 1, this._folderHistory.Count - (this._currentIndex + 1));
                this._folderHistory.Add(info);
            }

            this._currentIndex = this._folderHistory.Count - 1;
        }

        /// <summary>
        /// True only when an entry exists after the cursor, which happens after Back and before any
        /// Add.
        /// </summary>
        public bool CanFoward()
        {
            if (this._currentIndex < (this._folderHistory.Count - 1))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Needs the cursor past the first entry; a list with one entry or none cannot go back.
        /// </summary>
        public bool CanBack()
        {
            if (this._currentIndex > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the cursor one step, or returns false and changes nothing at the start of the
        /// list; the entry itself is read through Current.
        /// </summary>
        public bool Back()
        {
            if (!this.CanBack())
            {
                return false;
            }

            this._currentIndex--;
            return true;
        }

        public bool Foward()
        {
            if (!this.CanFoward())
            {
                return false;
            }

            this._currentIndex++;
            return true;
        }

        /// <summary>
        /// Returns default(D), such as null for reference types, while nothing has been added.
        /// </summary>
        public D Current
        {
            get
            {
                if (this._currentIndex < 0)
                {
                    return default(D);
                }

                return this._folderHistory[this._currentIndex];
            }
        }

        private List<D> _folderHistory = new List<D>();

        private int _currentIndex = -1;

    }

    #endregion

    #region Convertor

    /// <summary>
    /// One-way converter that shows a DateTime as short date and short time joined by a space,
    /// using the current thread culture as ToShortDateString and ToShortTimeString do.
    /// </summary>
    [ValueConversion(typeof(DateTime), typeof(String))]
    public class DateTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null for any target type other than string; the unboxing cast below throws
            // if the value is not a DateTime.
            if (targetType != typeof(string))
                return null;

            String result = "";
            DateTime date = (DateTime)value;
            result = date.ToShortDateString() + " " + date.ToShortTimeString();
            return result;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Chooses an image for a bound value: an int is read as a FileType, a short string as a drive,
    /// and a longer string as a file path whose icon is fetched from IconReader.
    /// </summary>
    [ValueConversion(typeof(object), typeof(ImageSource))]
    public class ImageTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(ImageSource))
                return null;
            String result = "";
            if (value is Int32)
            {
                // Folders get a pack URI string; plain files get an empty string, which is also
                // the result for any other FileType value.
                FileType type = (FileType)int.Parse(value.ToString());
                switch (type)
                {
                    case FileType.eFolder:
                        result = "/CalleVex.MainStage;component/Images/myComputer/icon/folder_c.png";
                        break;
                    case FileType.eFile:
                        result = "";
                        break;
                }
            }
            else if (value is String)
            {
                // Strings under four characters, such as a drive root like C:\, are looked up as
                // drives and mapped to an icon by drive type.
                if (value.ToString().Length < 4)
                {
                    LocalDrive_ drive = (LocalDrive_)FileService_.GetDrive(null, value.ToString());
                    switch (drive.DriveType)
                    {
                        case System.IO.DriveType.Fixed:
                            result = "/CalleVex.MainStage;component/Images/myComputer/icon/Drive.png";
                            break;
                        case System.IO.DriveType.CDRom:
                            result = "/CalleVex.MainStage;component/Images/myComputer/icon/CD_Rom.png";
                            break;
                        case System.IO.DriveType.Removable:
                            result = "/CalleVex.MainStage;component/Images/myComputer/icon/removable.png";
                            break;
                        default:
                            result = "/CalleVex.MainStage;component/Images/myComputer/icon/etc.png";
                            break;
                    }
                }
                else
                {
                    Object result_object;
                    // The converter parameter "BigIcon" passes true to the icon reader; any other
                    // parameter, including null, passes false.
                    if (parameter as String == "BigIcon")
                        result_object = IconReader.Instance.GetLargeFileTypeIcon((String)value, true);
                    else
                        result_object = IconReader.Instance.GetLargeFileTypeIcon((String)value, false);

                    // A bitmap result is returned as the image, a string result is returned
                    // unchanged, and any other result falls through to the empty string.
                    if (result_object is System.Windows.Media.Imaging.BitmapSource)
                    {
                        return (ImageSource)result_object;
                    }
                    else if (result_object is String)
                    {
                        return (String)result_object;
                    }
                }
            }
            return result;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Shows a byte count in whole kilobytes with commas every three digits, up to millions of KB.
    /// </summary>
    [ValueConversion(typeof(UInt64), typeof(String))]
    public class SizeTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(string))
                return null;

            String result = "";
            UInt64 size = (UInt64)value;
            if (size == 0)
            {
                result = "0KB";
            }
            else if ((size / 1024 / 1000 / 1000) > 0)
            {
                // Reached when the size is at least 1024 * 1,000,000 bytes. Example: 1,500,000,000
                // bytes is 1,464,843 KB, printed as 1 + "," + 464 + "," + 843 + "KB"; D3 pads
                // inner groups with zeros, so 1,000,005 KB prints as 1,000,005KB.
                size /= 1024;
                UInt64 front = size / 1000 / 1000;
                result = front.ToString();
                result += ",";
                result += ((size % (1000 * 1000)) / 1000).ToString("D3");
                result += ",";
                result += ((size % 1000)).ToString("D3");
                result += "KB";
            }
            else if ((size / 1024 / 1000) > 0)
            {
                // Reached from 1,024,000 bytes up; 2,000,000 bytes is 1953 KB and prints as
                // 1,953KB.
                size /= 1024;
                UInt64 front = size / 1000;
                result = front.ToString();
                result += ",";
                result += ((size % 1000)).ToString("D3");
                result += "KB";
            }
            else if ((size / 1024) > 0)
            {
                // Whole KB below a thousand, truncated: 5000 bytes prints as 4KB.
                size /= 1024;
                result += size.ToString();
                result += "KB";
            }
            else if (size > 0)
            {
                // Any size from 1 to 1023 bytes becomes 1KB, so a non-empty file never shows 0KB.
                result = "1KB";
            }
            else
            {
                result = "0KB";
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    #endregion

    #region Sort


    #region New Comparer
    /// <summary>
    /// Orders items by Name, with folders before files when ascending and after them when
    /// descending.
    /// </summary>
    public class FileInfoFileNameSort : IComparer
    {
        private readonly ListSortDirection _direction;
        public FileInfoFileNameSort(ListSortDirection direction)
        {
            _direction = direction;
        }
        public int Compare(object x, object y)
        {
            IFileSystemObject_ a = (IFileSystemObject_)x;
            IFileSystemObject_ b = (IFileSystemObject_)y;

            // Items of the same concrete type compare names with string.CompareTo, which follows
            // the current culture; the descending branch swaps the operands instead of negating
            // the result.
            if (a.GetType() == b.GetType())
            {
                if (_direction == ListSortDirection.Ascending)
                    return a.Name.CompareTo(b.Name);
                else
                    return b.Name.CompareTo(a.Name);
            }
            else
            {
                if (a is IFolder_)
                {
                    if (_direction == ListSortDirection.Ascending)
                        return -1;
                    else
                        return 1;
                }
                // Reached when the types differ and a is not a folder; a is then placed after b
                // when ascending.
                if (_direction != ListSortDirection.Ascending)
                    return -1;
                else
                    return 1;
            }
        }
    }

    /// <summary>
    /// Folders come first when ascending and are ordered among themselves by name; files are
    /// ordered by FileSize.
    /// </summary>
    public class FileInfoSizeSort : IComparer
    {
        private readonly ListSortDirection _direction;
        public FileInfoSizeSort(ListSortDirection direction)
        {
            _direction = direction;
        }
        public int Compare(object x, object y)
        {
            IFileSystemObject_ a = (IFileSystemObject_)x;
            IFileSystemObject_ b = (IFileSystemObject_)y;

            // Uses interface checks rather than exact types, so any two IFolder_ items compare by
            // name.
            if ((a is IFolder_) && (b is IFolder_))
            {
                if (_direction == ListSortDirection.Ascending)
                    return a.Name.CompareTo(b.Name);
                else
                    return b.Name.CompareTo(a.Name);
            }
            else
            {
                if (a is IFolder_)
                {
                    if (_direction == ListSortDirection.Ascending)
                        return -1;
                    else
                        return 1;
                }
                if (b is IFolder_)
                {
                    if (_direction == ListSortDirection.Ascending)
                        return 1;
                    else
                        return -1;
                }

                // Neither item is a folder here, so both are cast to IFile_; the cast throws for
                // an item that is neither.
                if (_direction == ListSortDirection.Ascending)
                    return ((IFile_)a).FileSize.CompareTo(((IFile_)b).FileSize);
                else
                    return ((IFile_)b).FileSize.CompareTo(((IFile_)a).FileSize);
            }
        }
    }

    /// <summary>
    /// Orders items by one chosen timestamp, keeping folders ahead of files when ascending.
    /// </summary>
    public class FileInfoTimeSort : IComparer
    {
        public enum TimeType
        {
            Creation,
            LastAccess,
            LastWrite
        }

        private readonly ListSortDirection _direction;
        TimeType _timeType;

        public FileInfoTimeSort(TimeType timeType, ListSortDirection direction)
        {
            _timeType = timeType;
            _direction = direction;
        }
        public int Compare(object x, object y)
        {
            IFileSystemObject_ a = (IFileSystemObject_)x;
            IFileSystemObject_ b = (IFileSystemObject_)y;
            if (a.GetType() == b.GetType())
            {
                // Subtracting the two times gives a span whose sign decides the order; the
                // operands are swapped for descending.
                TimeSpan result = TimeSpan.Zero;
                if (_direction == ListSortDirection.Ascending)
                {
                    switch (_timeType)
                    {
                        case TimeType.Creation:
                            result = a.TimeCreation.Subtract(b.TimeCreation);
                            break;
                        case TimeType.LastAccess:
                            result = a.TimeLastAccess.Subtract(b.TimeLastAccess);
                            break;
                        case TimeType.LastWrite:
                            result = a.TimeLastWrite.Subtract(b.TimeLastWrite);
                            break;
                    }
                }
                else
                {
                    switch (_timeType)
                    {
                        case TimeType.Creation:
                            result = b.TimeCreation.Subtract(a.TimeCreation);
                            break;
                        case TimeType.LastAccess:
                            result = b.TimeLastAccess.Subtract(a.TimeLastAccess);
                            break;
                        case TimeType.LastWrite:
                            result = b.TimeLastWrite.Subtract(a.TimeLastWrite);
                            break;
                    }
                }

                // TotalSeconds is truncated to int, so two times less than one second apart
                // compare as equal.
                return (int)result.TotalSeconds;
            }
            else
            {
                if (a is IFolder_)
                {
                    if (_direction == ListSortDirection.Ascending)
                        return -1;
                    else
                        return 1;
                }
                if (_direction == ListSortDirection.Ascending)
                    return 1;
                else
                    return -1;
            }
        }
    }
    #endregion


    #endregion

    /// <summary>
    /// Holds one filter entry: a filter string, an extension, a description and two flags, all set
    /// in the constructor.
    /// </summary>
    public class FilterSet
    {
        public string _filter
        {
            get;
            set;
        }

        public string _extension
        {
            get;
            set;
        }
        public string _description
        {
            get;
            set;
        }
        public bool _isSupportedPassword
        {
            get;
            set;
        }

        public bool _isFileNameisEnabled
        {
            get;
            set;
        }

        public FilterSet(string filter, string extension, string description, bool isSupportedPassword, bool isFileNameEnabled)
        {
            _filter = filter;
            _extension = extension;
            _description = description;
            _isSupportedPassword = isSupportedPassword;
            _isFileNameisEnabled = isFileNameEnabled;
        }

    }

    /// <summary>
    /// Wraps an ObservableCollection so bound item controls update as filter entries are added or
    /// removed; Items starts empty.
    /// </summary>
    public class FilterSets
    {
        public FilterSets()
        {
            Items = new ObservableCollection<FilterSet>();
        }

        public ObservableCollection<FilterSet> Items
        {
            get;
            set;
        }

    }

}
