/*
 * Represents one cell of a weekly class timetable for data binding: a class period on one of six
 * weekdays, with subject, content, teacher, classroom, colour and alarm. The cell's position is
 * packed into RecordIndex as day + ClassNumber * 6, computed from DayOfWeek and ClassNumber or
 * decoded into them. Setting a text or colour property goes through NotifyPropertyChanged. That
 * method first updates the derived visibility or colour properties and then raises
 * PropertyChanged, so bound views see both. Several boolean flags track editing and selection
 * state.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
	using System;
	using System.Windows;
	using System.Windows.Media;
	using System.ComponentModel;
    using System.Text;

	[Serializable]
	public class TimetableItem : ICloneable , INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The index in this array equals the day offset used by GetRecordIndex, from Monday at 0
		/// to "Satureday" at 5.
		/// </summary>
		private string[] _dayOfWeekArray = new string[] { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Satureday" };

		private double _RecordIndex = 0;
		private int _classNumber;
		private string _dayOfWeek;
		private string _subject;
		private string _content;
		private string _teacher;
		private string _classroom;
		private string _color;
		private bool _IsSaved = false;
		private bool _IsUpdate = false;
		private bool _IsNewItem = true;
		private bool _IsEmpty = false;
		private bool _IsDetailView = false;
		private bool _IsSelected = false;
		/// <summary>
		/// Visibility properties start as Collapsed and become Visible only once their text is set
		/// to a non-empty value.
		/// </summary>
		private Visibility _SubjectVisibiliity = Visibility.Collapsed;
		private Visibility _ContentVisibiliity = Visibility.Collapsed;
		private Visibility _TeacherVisibiliity = Visibility.Collapsed;
		private Visibility _ClassroomVisibiliity = Visibility.Collapsed;

		/// <summary>
		/// ColorBrush and ColorBackground both receive the same colour parsed from Color.
		/// </summary>
		private System.Windows.Media.Color _ColorBrush;
		private System.Windows.Media.Color _ColorBackground;

		/// <summary>
		/// Each setter raises PropertyChanged and updates its derived visibility or colours.
		/// RecordIndex is then computed from DayOfWeek and ClassNumber, so dayOfWeek must be
		/// non-null.
		/// </summary>
		public TimetableItem(int classNumber, string dayOfWeek, string subject, string content, string teacher, string classroom, string color)
		{
			this.ClassNumber = classNumber;
			this.DayOfWeek = dayOfWeek;
			this.Content = content;
			this.Teacher = teacher;
			this.Classroom = classroom;
			this.Color = color;
			this.Subject = subject;
			this.UniqueID = 0;
			this.IsEmpty = false;
			this.RecordIndex = this.GetRecordIndex();
		}

		/// <summary>
		/// Creates an empty placeholder cell. The -1 index defers the computation, so DayOfWeek
		/// must be set before RecordIndex is first read.
		/// </summary>
		public TimetableItem()
		{
			this.UniqueID = 0;
			this.RecordIndex = -1;
			this.IsEmpty = true;
		}

		/// <summary>
		/// Decodes a packed index: 13 gives 13 % 6 = 1, which is Tuesday, and 13 / 6 = 2, which is
		/// class 2. A negative index makes the array lookup throw IndexOutOfRangeException.
		/// </summary>
		public TimetableItem(double recordIndex)
		{
			this.RecordIndex = recordIndex;

			int dayOfWeek = (int)(recordIndex % 6); // DayOfWeek는 계산
			int classNumber = (int)(recordIndex / 6);

			this.DayOfWeek = this._dayOfWeekArray[dayOfWeek];
			this.ClassNumber = classNumber;//ClassNumber는 계산

		}

		public TimetableItem(TimetableItem item)
		{
			this.ClassNumber = item.ClassNumber;
			this.Classroom = item.Classroom;
			this.Color = item.Color;
			this.Content = item.Content;
			this.DayOfWeek = item.DayOfWeek;
			this.RecordID = item.RecordID;
			this.Subject = item.Subject;
			this.Teacher = item.Teacher;
			this.Type = item.Type;
			this.SubjectId = item.SubjectId;
			this.UniqueID = item.UniqueID;
			this.AlarmType = item.AlarmType;
			this.AlarmValue = item.AlarmValue;
			this.IsEmpty = item.IsEmpty;

			// Reading item.RecordIndex runs its getter, which computes the index when the stored
			// value is -1.
			if (item.RecordIndex == -1)
				this.RecordIndex = this.GetRecordIndex();
			else
				this.RecordIndex = item.RecordIndex;
		}

		public int RecordID { get; set; }

		public double RecordIndex
		{
			get
			{
				// Computed lazily and cached: a stored -1 is replaced the first time the index is
				// read.
				if (_RecordIndex == -1)
				{
					_RecordIndex = this.GetRecordIndex();
				}
				return _RecordIndex;
			}
			set
			{
				_RecordIndex = value;
			}
		}

		public int ClassNumber
		{
			get { return _classNumber; }
			set
			{

				// Equal values return early, so no notification fires; the other text setters and
				// IsEmpty use the same guard.
				if (this._classNumber == value)
				{
					return;
				}

				this._classNumber = value;

				this.NotifyPropertyChanged("ClassNumber");
			}
		}

		public string DayOfWeek
		{
			get { return _dayOfWeek; }
			set
			{

				if (this._dayOfWeek == value)
				{
					return;
				}

				this._dayOfWeek = value;

				this.NotifyPropertyChanged("DayOfWeek");
			}
		}

		public string Subject
		{
			get { return _subject; }
			set
			{

				if (this._subject == value)
				{
					return;
				}
				this._subject = value;

				this.NotifyPropertyChanged("Subject");
			}
		}

		public string Content
		{
			get { return _content; }
			set
			{
				if (this._content == value)
				{
					return;
				}

				this._content = value;

				this.NotifyPropertyChanged("Content");
			}
		}

		public string Teacher
		{
			get { return _teacher; }
			set
			{

				if (this._teacher == value)
				{
					return;
				}
				this._teacher = value;

				this.NotifyPropertyChanged("Teacher");
			}
		}

		public string Classroom
		{
			get { return _classroom; }
			set
			{

				if (this._classroom == value)
				{
					return;
				}

				this._classroom = value;

				this.NotifyPropertyChanged("Classroom");
			}
		}

		public string Color
		{
			get { return _color; }
			set
			{
				if (this._color == value)
				{
					return;
				}

				this._color = value;

				this.NotifyPropertyChanged("Color");
			}
		}

		
		/// <summary>
		/// Joins the non-empty subject, content and teacher, each followed by a line break, then
		/// the classroom without one. When all four are empty, it returns null instead of an empty
		/// string.
		/// </summary>
		public string ToolTipMsg
		{
			get
			{

				StringBuilder sb = new StringBuilder();
				if (!String.IsNullOrEmpty(Subject))
				{
 					sb.AppendLine(Subject);
				}
				if (!String.IsNullOrEmpty(Content))
				{
 					sb.AppendLine(Content);
				}
				if (!String.IsNullOrEmpty(Teacher))
				{
 					sb.AppendLine(Teacher);
				}
				if (!String.IsNullOrEmpty(Classroom))
				{
 					sb.Append(Classroom);
				}

				string desc = sb.ToString();

				if (desc == "")
					desc = null;

				return desc;
			}
		}

		public bool IsNewItem
		{
			get { return _IsNewItem; }
			set
			{
				// Unlike the text setters, the flag setters raise PropertyChanged even when the
				// value is unchanged.
				_IsNewItem = value;
				this.NotifyPropertyChanged("IsNewItem");
			}
		}
		/// <summary>
		/// This property has no notifying setter, so bindings are not told when it changes.
		/// </summary>
		public bool IsChecked { get; set; }


		public bool IsSaved
		{
			get { return _IsSaved; }
			set
			{
				_IsSaved = value;
				this.NotifyPropertyChanged("IsSaved");
			}
		}
		public bool IsUpdate
		{
			get { return _IsUpdate; }
			set
			{
				_IsUpdate = value;
				this.NotifyPropertyChanged("IsUpdate");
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
			get { return _IsEmpty; }
			set
			{
				if (this._IsEmpty == value)
				{
					return;
				}
				_IsEmpty = value;
				this.NotifyPropertyChanged("IsEmpty");
			}
		}

		public bool IsDetailView
		{
			get { return _IsDetailView; }
			set
			{
				_IsDetailView = value;
				this.NotifyPropertyChanged("IsDetailView");
			}
		}

		public bool IsSelected
		{
			get { return _IsSelected; }
			set
			{
				_IsSelected = value;
				this.NotifyPropertyChanged("IsSelected");
			}
		}


		public Visibility SubjectVisibiliity
		{
			get { return _SubjectVisibiliity; }
			set
			{
				if (_SubjectVisibiliity != value)
				{
					_SubjectVisibiliity = value;
					this.NotifyPropertyChanged("SubjectVisibiliity");
				}
			}
		}

		public Visibility ContentVisibiliity
		{
			get { return _ContentVisibiliity; }
			set
			{
				if (_ContentVisibiliity != value)
				{
					_ContentVisibiliity = value;
					this.NotifyPropertyChanged("ContentVisibiliity");
				}
			}
		}

		public Visibility TeacherVisibiliity
		{
			get { return _TeacherVisibiliity; }
			set
			{
				if (_TeacherVisibiliity != value)
				{
					_TeacherVisibiliity = value;
					this.NotifyPropertyChanged("TeacherVisibiliity");
				}
			}
		}

		public Visibility ClassroomVisibiliity
		{
			get { return _ClassroomVisibiliity; }
			set
			{
				if (_ClassroomVisibiliity != value)
				{
					_ClassroomVisibiliity = value;
					this.NotifyPropertyChanged("ClassroomVisibiliity");
				}
			}
		}


		/// <summary>
		/// Parses "RRGGBB", or a 7 to 9 character form whose hex digits are the last six. Alpha is
		/// always 255. A null, empty or other-length value gives white, and text that is not hex
		/// throws FormatException.
		/// </summary>
		private System.Windows.Media.Color RGB
		{
			get
			{
                if (Color == null)
                {
                    return System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
                }

                System.Windows.Media.Color RGBColor = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
                byte bR, bG, bB;

                if (!this.Color.Equals(string.Empty))
                {
                    if (this.Color.Length == 6)
                    {
                        // Two hex digits give a value from 0 to 255, and its decimal text then
                        // parses back into the byte; for example, 80 gives 128.
                        int Tmp = System.Convert.ToInt32(this.Color.Substring(0, 2), 16);   // 먼저 16진값을 int로 바꿔준다.
                        byte.TryParse((Tmp.ToString()), out bR);                           // 바꿔준 값(255이하)은 byte로 처리해준다.
                        Tmp = System.Convert.ToInt32(this.Color.Substring(2, 2), 16);
                        byte.TryParse((Tmp.ToString()), out bG);
                        Tmp = System.Convert.ToInt32(this.Color.Substring(4, 2), 16);
                        byte.TryParse((Tmp.ToString()), out bB);

                        RGBColor = System.Windows.Media.Color.FromArgb(255, bR, bG, bB);
                    }
                    else if (this.Color.Length > 6 && this.Color.Length <= 9)
                    {
                        // The colour digits are taken from the end: for #FF8000 the offset is 1,
                        // giving red 255, green 128 and blue 0.
                        int offset = this.Color.Length - 6;
                        int Tmp = System.Convert.ToInt32(this.Color.Substring(offset, 2), 16);   // 먼저 16진값을 int로 바꿔준다.
                        byte.TryParse((Tmp.ToString()), out bR);                           // 바꿔준 값(255이하)은 byte로 처리해준다.
                        Tmp = System.Convert.ToInt32(this.Color.Substring(offset + 2, 2), 16);
                        byte.TryParse((Tmp.ToString()), out bG);
                        Tmp = System.Convert.ToInt32(this.Color.Substring(offset + 4, 2), 16);
                        byte.TryParse((Tmp.ToString()), out bB);

                        RGBColor = System.Windows.Media.Color.FromArgb(255, bR, bG, bB);
                    }
                }

                return RGBColor;
            }
		}

		public System.Windows.Media.Color ColorBrush
		{
			get { return _ColorBrush; }
			set
			{
				if (_ColorBrush != value)
				{
					_ColorBrush = value;
					this.NotifyPropertyChanged("ColorBrush");
				}
			}
		}

		public System.Windows.Media.Color ColorBackground
		{
			get { return _ColorBackground; }
			set
			{
				if (_ColorBackground != value)
				{
					_ColorBackground = value;
					this.NotifyPropertyChanged("ColorBackground");
				}
			}
		}

		/// <summary>
		/// Maps DayOfWeek case-insensitively to 0 for Monday through 5 for "Satureday" and adds
		/// ClassNumber * 6, so Tuesday in class 2 gives 1 + 12 = 13. Any other day name counts as
		/// 0, and a null DayOfWeek throws NullReferenceException.
		/// </summary>
		private double GetRecordIndex()
		{
			int addValue = 0;

			switch (this.DayOfWeek.ToUpper())
			{
				case "MONDAY":
					addValue = 0;
					break;
				case "TUESDAY":
					addValue = 1;
					break;
				case "WEDNESDAY":
					addValue = 2;
					break;
				case "THURSDAY":
					addValue = 3;
					break;
				case "FRIDAY":
					addValue = 4;
					break;
				case "SATUREDAY":
					addValue = 5;
					break;
			}

			return addValue + (this.ClassNumber * 6);
		}


		/// <summary>
		/// Checks the seven main fields for exact equality; the alarm fields, the IDs and Type are
		/// not compared.
		/// </summary>
		public bool CompareItem(int classNumber, string dayOfWeek, string subject, string content, string teacher, string classroom, string color)
		{
			if (this.ClassNumber != classNumber || this.DayOfWeek != dayOfWeek || this.Content != content || this.Teacher != teacher
					|| this.Classroom != classroom || this.Color != color || this.Subject != subject)
				return false;

			return true;
		}

		/// <summary>
		/// Compares the same fields as CompareItem plus AlarmType and AlarmValue. RecordID, Type,
		/// SubjectId and UniqueID are not compared, and item must not be null.
		/// </summary>
		public bool IsCompareTo(TimetableItem item)
		{
			if (ClassNumber != item.ClassNumber) return false;
			if (Classroom != item.Classroom) return false;
			if (Color != item.Color) return false;
			if (Content != item.Content) return false;
			if (DayOfWeek != item.DayOfWeek) return false;
			if (Subject != item.Subject) return false;
			if (Teacher != item.Teacher) return false;
			if (AlarmType != item.AlarmType) return false;
			if (AlarmValue != item.AlarmValue) return false;

			return true;
		}

		/// <summary>
		/// Copies the same fields as the copy constructor and raises notifications for those that
		/// change. RecordIndex is not recomputed.
		/// </summary>
		public void Replace(TimetableItem newItem)
		{
			this.ClassNumber = newItem.ClassNumber;
			this.Classroom = newItem.Classroom;
			this.Color = newItem.Color;
			this.Content = newItem.Content;
			this.DayOfWeek = newItem.DayOfWeek;
			this.RecordID = newItem.RecordID;
			this.Subject = newItem.Subject;
			this.Teacher = newItem.Teacher;
			this.Type = newItem.Type;
			this.SubjectId = newItem.SubjectId;
			this.UniqueID = newItem.UniqueID;
			this.AlarmType = newItem.AlarmType;
			this.AlarmValue = newItem.AlarmValue;
			this.IsEmpty = newItem.IsEmpty;
		}

		#region ICloneable 멤버

		/// <summary>
		/// Starts from the parameterless constructor, so the clone's RecordIndex is -1 and is
		/// recomputed from its day and class on first read. Each initializer assignment runs its
		/// setter, which rebuilds the visibility and colour properties. IsNewItem, IsSaved,
		/// IsSelected and the melody fields are not copied.
		/// </summary>
		public object Clone()
		{
			TimetableItem item = new TimetableItem()
			{
				ClassNumber = this.ClassNumber,
				Classroom = this.Classroom,
				Color = this.Color,
				Content = this.Content,
				DayOfWeek = this.DayOfWeek,
				RecordID = this.RecordID,
				Subject = this.Subject,
				Teacher = this.Teacher,
				Type = this.Type,
				SubjectId = this.SubjectId,
				UniqueID = this.UniqueID,
				AlarmType = this.AlarmType,
				AlarmValue = this.AlarmValue,
				IsEmpty = this.IsEmpty,
			};

			return item;
		}

		/// <summary>
		/// Updates the property derived from name before raising PropertyChanged for name itself,
		/// so listeners get the derived change first. A null text leaves its visibility as it was.
		/// </summary>
		private void NotifyPropertyChanged(String name)
		{

			switch (name)
			{
				case "Subject":
					if (this.Subject != null)
					{
						SubjectVisibiliity = this.Subject.Equals(string.Empty) ? Visibility.Collapsed : Visibility.Visible;
					}

					break;
				case "Content":
					if (this.Content != null)
					{
						ContentVisibiliity = this.Content.Equals(string.Empty) ? Visibility.Collapsed : Visibility.Visible;
					}
					break;
				case "Teacher":
					if (this.Teacher != null)
					{
						TeacherVisibiliity = this.Teacher.Equals(string.Empty) ? Visibility.Collapsed : Visibility.Visible;
					}
					break;
				case "Classroom":
					if (this.Classroom != null)
					{
						ClassroomVisibiliity = this.Classroom.Equals(string.Empty) ? Visibility.Collapsed : Visibility.Visible;
					}
					break;
				case "Color":
					// Because this runs inside the Color setter, a Color value that is not hex
					// makes that setter throw.
					this.ColorBackground = this.RGB;
					this.ColorBrush = this.RGB;

					break;

			}

			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		#endregion




	}

}
