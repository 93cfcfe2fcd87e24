/*
 * Holds the data for a weekly class timetable laid out as a grid of six day columns per class row.
 * Each TimetableItem is one cell whose RecordIndex is day + ClassNumber × 6. Setting a cell's text
 * and colour fields also updates derived visibility, background and font colour before
 * PropertyChanged is raised. TimetableItemCollection is the observable grid: InitializeItems fills
 * it with blank cells and AddItem overwrites the cell with a matching RecordIndex. TimetableItems
 * wraps that grid with device limits and time settings, and its Add gives an item the smallest
 * free positive UniqueID before placing it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

namespace CalleVex.Common.Data
{
	/// <summary>
	/// This class is a data structure for a timetable item.
	/// </summary>
	[Serializable]
	public class TimetableItem : ICloneable, INotifyPropertyChanged
	{
		/// <summary>
		/// Positions 0–5 are the day numbers used by RecordIndex; each spelling must match a case
		/// label in GetRecordIndex after ToUpper, or that day maps back to column 0.
		/// </summary>
		private string[] _dayOfWeekArray = new string[] {"Monday", "Tuesday" ,
		"Wednesday", "Thursday", "Friday", "Satureday"};
		/// <summary>
		/// New cells start flagged as new until a caller clears the flag, as
		/// TimetableItems.ClearFlags does.
		/// </summary>
		private bool _IsNewItem = true;
		private double _RecordIndex;
		private int _classNumber;
		private string _dayOfWeek;
		private string _subject;
		private string _content;
		private string _teacher;
		private string _classroom;
		private string _color;
		private bool _IsSaved;
		private bool _IsUpdate;
		private bool _IsEmpty;
		private bool _IsDetailView;
		private bool _IsSelected;// 체크박스 itemSource Binding

		private Visibility _SubjectVisibiliity = Visibility.Collapsed;
		private Visibility _ContentVisibiliity = Visibility.Collapsed;
		private Visibility _TeacherVisibiliity = Visibility.Collapsed;
		private Visibility _ClassroomVisibiliity = Visibility.Collapsed;
		private Color _ColorBrush;
		private Color _ColorBackground;
		private Color _FontColor = Colors.White;

		/// <summary>
		/// RecordIndex is computed after day and class are set, so an unrecognised day name puts
		/// the cell in column 0.
		/// </summary>
		public TimetableItem(int classNumber, string dayOfWeek, string subject, string content, string teacher, string classroom, string color)
		{
			ClassNumber = classNumber;
			DayOfWeek = dayOfWeek;
			Content = content;
			Teacher = teacher;
			Classroom = classroom;
			Color = color;
			Subject = subject;
			UniqueID = 0;
			IsEmpty = false;
			RecordIndex = GetRecordIndex();
		}

		/// <summary>
		/// RecordIndex -1 is the sentinel that the getter replaces with the computed index on first
		/// read, so a blank item filled in later gets its position from its final day and class.
		/// </summary>
		public TimetableItem()
		{
			UniqueID = 0;
			RecordIndex = -1;
			IsEmpty = true;
		}

		/// <summary>
		/// Inverse of GetRecordIndex: for example, 20 gives 20 % 6 = 2, "Wednesday", and 20 / 6 = 3
		/// for the class number. Only DayOfWeek and ClassNumber are set; UniqueID stays 0 and
		/// IsEmpty keeps its default false.
		/// </summary>
		public TimetableItem(double recordIndex)
		{
			RecordIndex = recordIndex;
			int dateNumber = (int)(recordIndex % 6);
			int classNumber = (int)(recordIndex / 6);
			DayOfWeek = _dayOfWeekArray[dateNumber];
			ClassNumber = classNumber;
		}

        /// <summary>
        /// Copies the same fields as Replace and Clone; MelodyFile, MelodyIndex and the UI flags
        /// are not copied.
        /// </summary>
        public TimetableItem(TimetableItem item)
        {
            ClassNumber = item.ClassNumber;
            Classroom = item.Classroom;
            Color = item.Color;
            Content = item.Content;
            DayOfWeek = item.DayOfWeek;
            RecordID = item.RecordID;
            Subject = item.Subject;
            Teacher = item.Teacher;
            Type = item.Type;
            SubjectId = item.SubjectId;
            UniqueID = item.UniqueID;
            AlarmType = item.AlarmType;
            AlarmValue = item.AlarmValue;
            IsEmpty = item.IsEmpty;
            if (item.RecordIndex == -1)
                RecordIndex = GetRecordIndex();
            else
                RecordIndex = item.RecordIndex;


        }

		public int RecordID { get; set; }

		/// <summary>
		/// A read turns the -1 sentinel into the computed index and stores it. A value that is
		/// already stored, whether set or computed, is not derived again when ClassNumber or
		/// DayOfWeek later change.
		/// </summary>
		public double RecordIndex
		{
			get
			{
				if (_RecordIndex == -1)
					_RecordIndex = GetRecordIndex();
				return _RecordIndex;
			}
			set
			{
				_RecordIndex = value;
			}
		}

		public int ClassNumber
		{
			get
			{
				return _classNumber;
			}
			set
			{
				// These text and number setters notify only on a real change, while the flag
				// properties below notify on every set.
				if (_classNumber != value)
				{
					_classNumber = value;
					NotifyPropertyChanged("ClassNumber");
				}
			}
		}
		public string DayOfWeek
		{
			get
			{
				return _dayOfWeek;
			}
			set
			{
				if (_dayOfWeek != value)
				{
					_dayOfWeek = value;
					NotifyPropertyChanged("DayOfWeek");
				}
			}
		}
		public string Subject
		{
			get
			{
				return _subject;
			}
			set
			{
				if (_subject != value)
				{
					_subject = value;
					NotifyPropertyChanged("Subject");
				}
			}
		}
		public string Content
		{
			get
			{
				return _content;
			}
			set
			{
				if (_content != value)
				{
					_content = value;
					NotifyPropertyChanged("Content");
				}
			}
		}
		public string Teacher
		{
			get
			{
				return _teacher;
			}
			set
			{
				if (_teacher != value)
				{
					_teacher = value;
					NotifyPropertyChanged("Teacher");
				}
			}
		}

		public string Classroom
		{
			get
			{
				return _classroom;
			}
			set
			{
				if (_classroom != value)
				{
					_classroom = value;
					NotifyPropertyChanged("Classroom");
				}
			}
		}

		public string Color
		{
			get
			{
				return _color;
			}
			set
			{
				if (_color != value)
				{
					_color = value;
					NotifyPropertyChanged("Color");
				}
			}
		}

		/// <summary>
		/// Joins the non-empty text fields one per line in the order subject, content, teacher,
		/// classroom; the classroom line has no trailing newline.
		/// </summary>
		public string ToolTipMsg
		{
			get
			{
				StringBuilder _tempBuilder = new StringBuilder();
				if(!string.IsNullOrEmpty(Subject))
				{
					_tempBuilder.AppendLine(Subject);
				}
				if(!string.IsNullOrEmpty(Content))
				{
					_tempBuilder.AppendLine(Content);
				}
				if(!string.IsNullOrEmpty(Teacher))
				{
					_tempBuilder.AppendLine(Teacher);
				}
				if(!string.IsNullOrEmpty(Classroom))
				{
					_tempBuilder.Append(Classroom);
				}

				string _tempTooltip = _tempBuilder.ToString();
				
				// When every field is null or empty, the result is null instead of an empty
				// string.
				if (_tempTooltip == "")
					_tempTooltip = null;

				return _tempTooltip;
			}
		}

		public bool IsNewItem
		{
			get
			{
				return _IsNewItem;
			}
			set
			{
				_IsNewItem = value;
				NotifyPropertyChanged("IsNewItem");
			}
		}
		public bool IsChecked { get; set; }
		public bool IsSaved
		{
			get
			{
				return _IsSaved;
			}
			set
			{
				_IsSaved = value;
				NotifyPropertyChanged("IsSaved");
			}
		}
		public bool IsUpdate
		{
			get
			{
				return _IsUpdate;
			}
			set
			{
				_IsUpdate = value;
				NotifyPropertyChanged("IsUpdate");
			}
		}
		public string Type { get; set; }
		public int SubjectId { get; set; }
        public string AlarmType { get; set; }
        public int AlarmValue { get; set; }
		public string MelodyFile { get; set; }
		public int MelodyIndex { get; set; }

		public int UniqueID { get; set; }

		public bool IsEmpty
		{
			get
			{
				return _IsEmpty;
			}
			set
			{
				if (_IsEmpty != value)
				{
					_IsEmpty = value;
					NotifyPropertyChanged("IsEmpty");
				}
			}
		}

		public bool IsDetailView
		{
			get
			{
				return _IsDetailView;
			}
			set
			{
				_IsDetailView = value;
				NotifyPropertyChanged("IsDetailView");
			}
		}

		// 체크박스 bool
		public bool IsSelected
		{
			get
			{
				return _IsSelected;
			}
			set
			{
				_IsSelected = value;
				NotifyPropertyChanged("IsSelected");
			}

		}

		public Visibility SubjectVisibiliity
		{
			get
			{
				return _SubjectVisibiliity;
			}
			set
			{
				if (_SubjectVisibiliity != value)
				{
					_SubjectVisibiliity = value;
					NotifyPropertyChanged("SubjectVisibiliity");
				}
			}
		}

		public Visibility ContentVisibiliity
		{
			get
			{
				return _ContentVisibiliity;
			}
			set
			{
				if (_ContentVisibiliity != value)
				{
					_ContentVisibiliity = value;
					NotifyPropertyChanged("ContentVisibiliity");
				}
			}
		}

		public Visibility TeacherVisibiliity
		{
			get
			{
				return _TeacherVisibiliity;
			}
			set
			{
				if (_TeacherVisibiliity != value)
				{
					_TeacherVisibiliity = value;
					NotifyPropertyChanged("TeacherVisibiliity");
				}
			}
		}

		public Visibility ClassroomVisibiliity
		{
			get
			{
				return _ClassroomVisibiliity;
			}
			set
			{
				if (_ClassroomVisibiliity != value)
				{
					_ClassroomVisibiliity = value;
					NotifyPropertyChanged("ClassroomVisibiliity");
				}
			}
		}

		/// <summary>
		/// Reads a 6-digit hex string, or 7 to 9 characters with the digits in the last six;
		/// null, empty or other lengths give opaque white.
		/// </summary>
		private Color RGB
		{
			get
			{
				if (Color == null)
				{
					return System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
				}

				byte blue = byte.Parse("255");
				byte green = byte.Parse("255");
				byte red = byte.Parse("255");
				Color _colorValue = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
				if (!Color.Equals(string.Empty))
				{
					if (Color.Length == 6)
					{
						// The first pair goes into the variable named blue but is passed as
						// FromArgb's red argument, so the string is read as RRGGBB: "FF8000" gives
						// R 255, G 128, B 0. Two hex digits always fit a byte, so the TryParse
						// round trip succeeds, but a non-hex character makes Convert.ToInt32 throw
						// a FormatException.
						int temp = Convert.ToInt32(Color.Substring(0, 2), 16);
						byte.TryParse(temp.ToString(), out blue);

						temp = Convert.ToInt32(Color.Substring(2, 2), 16);
						byte.TryParse(temp.ToString(), out green);

						temp = Convert.ToInt32(Color.Substring(4, 2), 16);
						byte.TryParse(temp.ToString(), out red);

						_colorValue = System.Windows.Media.Color.FromArgb(255, blue, green, red);
					}
					else if (Color.Length > 6 && Color.Length <= 9)
					{
                        // Only the last six characters are read, so "#FF8000" (offset 1) gives the
                        // same colour as "FF8000".
                        int offset = Color.Length - 6;
                        int temp = Convert.ToInt32(Color.Substring(offset, 2), 16);
                        byte.TryParse(temp.ToString(), out blue);

                        temp = Convert.ToInt32(Color.Substring(offset + 2, 2), 16);
                        byte.TryParse(temp.ToString(), out green);

                        byte.TryParse(Convert.ToInt32(Color.Substring(offset + 4, 2), 16).ToString(), out red);


						_colorValue = System.Windows.Media.Color.FromArgb(255, blue, green, red);
					}
				}
				return _colorValue;
			}
		}

		/// <summary>
		/// ColorBrush and ColorBackground are both set from the same parsed value whenever Color
		/// changes.
		/// </summary>
		public Color ColorBrush
		{
			get
			{
				return _ColorBrush;
			}
			set
			{
				if (_ColorBrush != value)
				{
					_ColorBrush = value;
					NotifyPropertyChanged("ColorBrush");
				}
			}
		}

		public Color ColorBackground
		{
			get
			{
				return _ColorBackground;
			}
			set
			{
				if (_ColorBackground != value)
				{
					_ColorBackground = value;
					NotifyPropertyChanged("ColorBackground");
				}
			}
		}

		/// <summary>
		/// Starts white and is recomputed from the background on each Color change.
		/// </summary>
		public Color FontColor
		{
			get
			{
				return _FontColor;
			}
			set
			{
				if (_FontColor != value)
				{
					_FontColor = value;
					NotifyPropertyChanged("FontColor");
				}
			}
		}

		#region [private method]

		/// <summary>
		/// This method calculates the sequencce number of the cells on the calendar grid.
		/// </summary>
		private double GetRecordIndex()
		{
			// A day name that matches no label falls through with dateNumber 0; DayOfWeek must be
			// non-null because ToUpper is called on it.
			int dateNumber = 0;
			switch (DayOfWeek.ToUpper())
			{
				case "MONDAY":
					dateNumber = 0;
					break;
				case "TUESDAY":
					dateNumber = 1;
					break;
				case "WEDNESDAY":
					dateNumber = 2;
					break;
				case "THURSDAY":
					dateNumber = 3;
					break;
				case "FRIDAY":
					dateNumber = 4;
					break;
				case "SATUREDAY":
					dateNumber = 5;
					break;
			}

			// Example: "Friday" in class 2 gives 4 + 2 × 6 = 16.
			return dateNumber + (ClassNumber * 6);
		}

		#endregion

		/// <summary>
		/// Compares only the seven constructor fields; alarm settings and identifiers are not
		/// considered.
		/// </summary>
		public bool CompareItem(int classNumber, string dayOfWeek, string subject, string content, string teacher, string classroom, string color)
		{
			if (ClassNumber != classNumber || DayOfWeek != dayOfWeek || Content != content || Teacher != teacher || Classroom != classroom || Color != color || Subject != subject)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Compares the content fields, alarm settings included; UniqueID, RecordID and RecordIndex
		/// are ignored.
		/// </summary>
		public bool IsCompareTo(TimetableItem item)
		{
            if (ClassNumber != item.ClassNumber)
                return false;

            if (Classroom != item.Classroom)
                return false;

            if (Color != item.Color)
                return false;

            if (Content != item.Content)
                return false;

            if (DayOfWeek != item.DayOfWeek)
                return false;

            if (Subject != item.Subject)
                return false;

            if (Teacher != item.Teacher)
                return false;

            if(AlarmType != item.AlarmType)
                return false;

            if(AlarmValue != item.AlarmValue)
                return false;

            return true;
		}

		/// <summary>
		/// Copies onto this object in place through the setters, so notifications and derived
		/// colours fire. RecordIndex is not copied, so the cell keeps its stored grid position;
		/// ChangeLogger relies on this to update a cell without swapping objects.
		/// </summary>
		public void Replace(TimetableItem newItem)
		{
            ClassNumber = newItem.ClassNumber;
            Classroom = newItem.Classroom;
            Color = newItem.Color;
            Content = newItem.Content;
            DayOfWeek = newItem.DayOfWeek;
            RecordID = newItem.RecordID;
            Subject = newItem.Subject;
            Teacher = newItem.Teacher;
            Type = newItem.Type;
            SubjectId = newItem.SubjectId;
            UniqueID = newItem.UniqueID;
            AlarmType = newItem.AlarmType;
            AlarmValue = newItem.AlarmValue;
            IsEmpty = newItem.IsEmpty;
		}

		public object Clone()
		{
			// Built with the parameterless constructor, so the clone's RecordIndex stays at the -1
			// sentinel and is derived from the copied day and class when first read. IsSelected
			// and the other UI flags keep their defaults.
			TimetableItem item = new TimetableItem();
            item.ClassNumber = ClassNumber;
            item.Classroom = Classroom;
            item.Color = Color;
            item.Content = Content;
            item.DayOfWeek = DayOfWeek;
            item.RecordID = RecordID;
            item.Subject = Subject;
            item.Teacher = Teacher;
            item.Type = Type;
            item.SubjectId = SubjectId;
            item.UniqueID = UniqueID;
            item.AlarmType = AlarmType;
            item.AlarmValue = AlarmValue;
            item.IsEmpty = IsEmpty;
            return item;
		}

		#region [INotifyPropertyChanged Members]
        /// <summary>
        /// Backing delegate for PropertyChanged; subscribe and unsubscribe lock on the instance.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;
		public event PropertyChangedEventHandler PropertyChanged
		{
			add 
			{
				lock (this)
				{
					_propertyChanged += value;
				}
			}
			remove
			{
				lock (this)
				{
					_propertyChanged -= value;
				}
			}
		}

		/// <summary>
		/// Before the event is raised, a change to Subject, Content, Teacher or Classroom sets the
		/// matching visibility, Collapsed when the text is empty and unchanged when it is null. A
		/// Color change recomputes both colour properties and FontColor; these nested setters raise
		/// their own notifications first.
		/// </summary>
		private void NotifyPropertyChanged(string name)
		{
			switch (name)
			{
				case "Subject":
					if (Subject != null)
					{
						SubjectVisibiliity = Subject.Equals(string.Empty) ? Visibility.Collapsed : Visibility.Visible;
					}
					break;
				case "Content":
					if (Content != null)
					{
						ContentVisibiliity = Content.Equals(string.Empty) ? Visibility.Collapsed : Visibility.Visible;
					}
					break;
				case "Teacher":
					if (Teacher != null)
					{
						TeacherVisibiliity = Teacher.Equals(string.Empty) ? Visibility.Collapsed : Visibility.Visible;
					}
					break;
				case "Classroom":
					if (Classroom != null)
					{
						ClassroomVisibiliity = Classroom.Equals(string.Empty) ? Visibility.Collapsed : Visibility.Visible;
					}
					break;
				case "Color":
					ColorBackground = RGB;
					ColorBrush = RGB;

                    // A background with every channel at 250 or above gets black text. Otherwise
                    // black is kept only for three bright ranges, and every other colour gets
                    // white. Example: "FFFF00" is R 255, G 255, B 0, so B < 250 enters this branch
                    // and the first test picks black; "0000FF" matches none of the three and gets
                    // white.
                    if (ColorBackground.R < 250 || ColorBackground.G < 250 || ColorBackground.B < 250)
                    {
                        if (ColorBackground.R >= 250 && ColorBackground.G >= 250 && ColorBackground.B <= 50)
                        {
                            FontColor = Colors.Black;
                        }
                        else if (ColorBackground.R <= 150 && ColorBackground.G >= 250 && ColorBackground.B <= 70)
                        {
                            FontColor = Colors.Black;
                        }
                        else if (ColorBackground.R <= 50 && ColorBackground.G >= 230 && ColorBackground.B >= 200)
                        {
                            FontColor = Colors.Black;
                        }
                        else
                        {
                            FontColor = Colors.White;
                        }
                    }
                    else
                    {
                        FontColor = Colors.Black;
                    }
					break;
				default:
					break;
			}

			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		#endregion [INotifyPropertyChanged Members]        
	}

    /// <summary>
    /// This class is a collection of the timetable item.
    /// </summary>
    public class TimetableItemCollection : ObservableCollection<TimetableItem>
    {


        /// <summary>
        /// The setter replaces each cell whose RecordIndex matches an incoming item with a clone of it.
        /// </summary>
        public List<TimetableItem> SelectedItems
        {
            // Each cell is checked against every incoming item, so when several share a
            // RecordIndex the last one wins; incoming items with no matching cell are ignored. The
            // clones have IsSelected false, so replaced cells drop out of the getter's result.
            set
            {
                for (int i = 0; i < this.Count; i++)
                {
                    TimetableItem originalItem = this[i];

                    foreach (TimetableItem newItem in value)
                    {
                        if(originalItem.RecordIndex == newItem.RecordIndex)
                        {
                            this[i] = newItem.Clone() as TimetableItem;
                        }
                    }
                }
            }
            // Returns the selected cells themselves, not copies.
            get
            {
                List<TimetableItem> result = new List<TimetableItem>();

                foreach (TimetableItem item in this)
                {
                    if (item.IsSelected)
                    {
                        result.Add(item);
                    }

                }

                return result;
            }
        }

        /// <summary>
        /// True only when two or more cells are selected.
        /// </summary>
        public bool IsMultiSelected
        {
            get
            {
                int count = 0;

                foreach (var item in this)
                {
                    if (item.IsSelected)
                        count++;
                }

                if(count > 1)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Filters on UniqueID above 0 rather than on IsEmpty; the new collection holds the same
        /// item objects.
        /// </summary>
        public TimetableItemCollection NonEmptyItems
        {
            get
            {

                TimetableItemCollection result = new TimetableItemCollection();

                foreach (TimetableItem item in this)
                {
                    if (item.UniqueID > 0)
                        result.Add(item);
                }

                return result;
            }
        }

        /// <summary>
        /// Clears the grid and creates ItemsCount blank cells numbered from startClass × 6.
        /// Example: ItemsCount 36 and startClass 1 give RecordIndex 6 to 41, which is classes 1 to
        /// 6 with six days each. A fractional startClass is truncated by the cast.
        /// </summary>
        public void InitializeItems(double ItemsCount, double startClass)
        {
            Clear();

            int startIndex;

            startIndex = (int)startClass * 6;

            for (int i = startIndex; i < ItemsCount + startIndex; i++)
            {
                Add(new TimetableItem(i));
            }
        }

        /// <summary>
        /// Replacing through the indexer raises a Replace notification; an item whose RecordIndex
        /// matches no cell is not added at all.
        /// </summary>
        public void AddItem(TimetableItem item)
        {
            // When the flag is set, the passed item is moved down one class row (RecordIndex + 6)
            // before matching, so its own stored index changes too.
            if (bitemMinus == true)
                item.RecordIndex = item.RecordIndex + 6;

            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].RecordIndex.Equals(item.RecordIndex))
                {
                    // Every cell with the same index is overwritten and marked non-empty.
                    this[i] = item;
                    this[i].IsEmpty = false;

                }
            }
        }

        public bool _bitemMinus;

        /// <summary>
        /// Read only by AddItem, which shifts incoming items by one row when it is true.
        /// </summary>
        public bool bitemMinus
        {
            get { return _bitemMinus; }
            set { _bitemMinus = value; }
        }

    }    


	/// <summary>
	/// This class is a dataset for the calendar.
	/// </summary>
    [Serializable]
	public class TimetableItems
	{
		#region [Change log class]

		/// <summary>
		/// Each list and the setting are marked XmlIgnore, so XmlSerializer writes none of their
		/// contents.
		/// </summary>
		public class ChangeLogClass
		{
			[XmlIgnore]
			public List<TimetableItem> Added = new List<TimetableItem>();
			[XmlIgnore]
			public List<TimetableItem> Deleted = new List<TimetableItem>();
			[XmlIgnore]
			public List<TimetableItem> Updated = new List<TimetableItem>();
			[XmlIgnore]
			public TimetableTimeSettingItem setting = null;

			public void Clear()
			{
				setting = null;
				Added.Clear();
				Deleted.Clear();
				Updated.Clear();
			}
		}

		#endregion

        /// <summary>
        /// TimeSetting and ChangeLog start null.
        /// </summary>
        public TimetableItems()
        {
            Items = new TimetableItemCollection();
            SupportTimetable = new SupportTimetableType();
        }

        public TimetableItemCollection Items { get; set; }

        public string ModelName { get; set; }

        public string Name { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// Not created by the constructor; it stays null until a caller assigns it.
        /// </summary>
        public ChangeLogClass ChangeLog;

        public TimetableTimeSettingItem TimeSetting { get; set; }

        public int CodePage { get; set; }

        public int SubjectMaxBytes { get; set; }

        public int ContentMaxBytes { get; set; }

        public int TeacherMaxBytes { get; set; }

        public int ClassRoomMaxBytes { get; set; }

        public SupportTimetableType SupportTimetable { get; set; }

		/// <summary>
		/// Resets every cell to an empty, saved state and zeroes its UniqueID, which makes every ID
		/// free again for MakeUniqueID; the text fields are kept.
		/// </summary>
		public void ClearFlags()
		{
			foreach (TimetableItem item in Items)
			{
                item.IsChecked = false;
                item.IsNewItem = false;
                item.IsSaved = true;
                item.IsUpdate = false;
                item.UniqueID = 0;
                item.IsEmpty = true;
			}
		}

		/// <summary>
		/// Shallow: the new collection holds the same item objects, so editing a cell in it also
		/// edits this set.
		/// </summary>
		public TimetableItemCollection Clone
		{
			get
			{
                TimetableItemCollection items = new TimetableItemCollection();

                foreach (TimetableItem item in this.Items)
                {
                    items.Add(item);
                }
    
                return items;
            }
		}

		#region [private methods for add]

		/// <summary>
		/// Returns the smallest positive ID not used by any cell; zeros from empty cells sort first
		/// and are passed over. Example: IDs 0, 4, 1, 0, 2 sort to 0, 0, 1, 2, 4, tempID goes 1, 1,
		/// 2, 3, and 4 &gt; 3 stops the scan with 3. With no cells the result is 1.
		/// </summary>
		private int MakeUniqueID()
		{
			int index = 0;
			int[] uniqueIDArray = new int[Items.Count];
			foreach (TimetableItem item in Items)
			{
				uniqueIDArray[index++] = item.UniqueID;
			}
			// A one-element array is already sorted, and skipping an empty array keeps Sort from
			// indexing element 0 of nothing.
			if (uniqueIDArray.Length > 1)
				Sort(ref uniqueIDArray);

			int tempID = 1;
			foreach (int id in uniqueIDArray)
			{
				if (id > tempID) break;
				tempID = id + 1;
			}

			return tempID;
		}


		/// <summary>
		/// Sorts in place in ascending order without recursion; pending segments wait in the two
		/// parallel arrays, which act as a stack of (low, high) pairs.
		/// </summary>
		private void Sort(ref int[] uniqueIDArray)
		{
			int lowIndex;
			int highIndex;
			int middleIndex;
			int sortedArrayIndex = 0;
			int temp;

			int[] lowIndexArray = new int[1000];
			int[] highIndexArray = new int[1000];

			lowIndex = 0;
			highIndex = uniqueIDArray.Length - 1;

			while (true)
			{

				//*** Pick a pivot
				middleIndex = lowIndex + (highIndex - lowIndex + 1) / 2;
				// The middle element is moved to lowIndex and serves as the pivot for this
				// partition.
				Swap(ref uniqueIDArray[middleIndex], ref uniqueIDArray[lowIndex]);

				//*** Begin partition
				int i = lowIndex;
				int j = highIndex + 1;
				while (true)
				{
					// i stops at the first value above the pivot and j at the first below it;
					// values equal to the pivot can be passed by both and end up between the two
					// parts.
					do i++; while (i <= highIndex && uniqueIDArray[i] <= uniqueIDArray[lowIndex]);
					do j--; while (j > lowIndex && uniqueIDArray[j] >= uniqueIDArray[lowIndex]);
					if (j < i) break;
					Swap(ref uniqueIDArray[i], ref uniqueIDArray[j]);
				}
				//*** End partition

				Swap(ref uniqueIDArray[lowIndex], ref uniqueIDArray[j]);

				// The larger part is pushed and the smaller one is sorted next in the loop, which
				// keeps the stack depth to about log2 of the length, far below the 1000 slots.
				if (j - 1 - lowIndex >= highIndex - i)
				{
					//*** Push low-index part to array
					if (lowIndex + 1 < j)
					{
						lowIndexArray[sortedArrayIndex] = lowIndex;
						highIndexArray[sortedArrayIndex] = j - 1;
						sortedArrayIndex++;
					}

					//*** Use loop for high-index part
					if (i >= highIndex) goto NextSegment; //*** Do not loop/repeat if no need
					lowIndex = i;
				}
				else
				{
					//*** Push high-index part to array
					if (i < highIndex)
					{
						lowIndexArray[sortedArrayIndex] = i;
						highIndexArray[sortedArrayIndex] = highIndex;
						sortedArrayIndex++;
					}

					//*** Use loop for low-index part
					if (lowIndex + 1 >= j) goto NextSegment; //*** Do not loop/repeat if no need
					highIndex = j - 1;
				}
				continue;

			// Pops the next pending segment; an empty stack ends the sort.
			NextSegment:
				sortedArrayIndex--;
				if (sortedArrayIndex < 0) break;
				lowIndex = lowIndexArray[sortedArrayIndex];
				highIndex = highIndexArray[sortedArrayIndex];
			}
		}


		private void Swap(ref int first, ref int second)
		{
			int t = first;
			first = second;
			second = t;
		}

		#endregion
		/// <summary>
		/// The ID is chosen before placement, so the incoming item is not among the IDs scanned; an
		/// item with a nonzero ID keeps it even if another cell already uses it.
		/// </summary>
		public void Add(TimetableItem item)
		{
			if (item.UniqueID == 0)
			{
				item.UniqueID = MakeUniqueID();
			}
            Items.AddItem(item);
		}

        /// <summary>
        /// Shallow copy: the items, TimeSetting and SupportTimetable objects are shared with this
        /// set, and ChangeLog is not carried over.
        /// </summary>
        public object CloneItems()
        {
            TimetableItems item = new TimetableItems();

            foreach (TimetableItem tempTimetableItem in this.Items)
            {
                item.Items.Add(tempTimetableItem);
            }

            item.TimeSetting = this.TimeSetting;
            item.SupportTimetable = this.SupportTimetable;
            item.ModelName = this.ModelName;
            item.Name = this.Name;
            item.SerialNumber = this.SerialNumber;
            item.CodePage = this.CodePage;
            item.ClassRoomMaxBytes = this.ClassRoomMaxBytes;
            item.ContentMaxBytes = this.ContentMaxBytes;
            item.SubjectMaxBytes = this.SubjectMaxBytes;
            item.TeacherMaxBytes = this.TeacherMaxBytes;
            return item;
        }
    }
}
