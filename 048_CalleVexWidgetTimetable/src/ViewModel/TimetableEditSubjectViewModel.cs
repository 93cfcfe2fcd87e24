/*
 * Backs the subject edit dialog for one timetable cell. The constructor clones the given item
 * twice: one copy is edited through the Subject, Teacher, Classroom, Color, Contents and reminder
 * properties, and the other is kept for comparison. Field visibilities and byte limits come from
 * the SupportTimetableType, and SetColorIcons builds a colour button for each configured hex
 * colour in the view. The OK and Cancel commands set Result and close SubFrameInstance, after
 * which callers read Result and ResultItem.
 */
namespace CalleVex.Widget.Timetable.ViewModel
{
    using CalleVex.UI.Common;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CalleVex.UI.Controls;
    using CalleVex.Common.Data;
    using CalleVex.UI.Events;
    using CalleVex.Common.Resources;
    using CalleVex.UI.Dialogs;
    using System.Collections.Generic;
    using System.Windows.Media;
    using System.Linq;
    using System.Windows.Media.Media3D;
    using CalleVex.Common.Util;

    class TimetableEditSubjectViewModel : ViewModelBase
    {
        #region INTERNAL METHOD, INTERNAL PROPERTY
        /// <summary>
        /// Supplies the device capabilities: which fields are shown, their byte limits, the
        /// reminder choices and the colour palette. It must be set before SetColorIcons runs, which
        /// otherwise returns without building buttons.
        /// </summary>
        private SupportTimetableType _supportTimetableType = null;
        /// <summary>
        /// _editItem is the working clone that every property writes into and ResultItem returns.
        /// _orgItem is an untouched clone used only to detect changes on OK.
        /// </summary>
        private TimetableItem _editItem = null;
        private TimetableItem _orgItem = null;

        public UserControl View { get; set; }
        public SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// Stays None until OK or Cancel runs. OK on an unchanged existing item reports Cancel.
        /// </summary>
        public MessageBoxResult Result { get; set; }
        public TimetableItem ResultItem
        {
            get
            {
                return this._editItem;
            }
        }

        public int CodePage { get; set; }

        #endregion

        #region SUBJECT
        private string _subject;
        public string Subject
        {
            get
            {
                // The getter refreshes the backing field from _editItem on every read, so
                // _editItem is the only source of truth. Teacher, Classroom, Color and Contents
                // follow the same pattern.
                this._subject = this._editItem.Subject;
                return this._subject;
            }
            set
            {
                this._subject = value;
                this._editItem.Subject = value;
            }
        }

        /// <summary>
        /// The visibility setters only store the field and raise no change notification.
        /// </summary>
        private Visibility _subjectVisibility;

        public Visibility SubjectVisibility
        {
            get { return this._subjectVisibility; }
            set { this._subjectVisibility = value; }
        }

        public int SubjectMaxByte
        {
            get { return this._supportTimetableType.ClassNameMaxBytes; }
        }
        #endregion

        #region TEACHER
        private string _teacher;
        public string Teacher
        {
            get
            {
                this._teacher = this._editItem.Teacher;
                return this._teacher;
            }
            set
            {
                this._teacher = value;
                this._editItem.Teacher = value;
            }
        }

        private Visibility _teacherVisibility;

        public Visibility TeacherVisibility
        {
            get { return this._teacherVisibility; }
            set { this._teacherVisibility = value; }
        }
        public int TeacherMaxByte
        {
            get { return this._supportTimetableType.TeacherNameMaxBytes; }
        }
        #endregion

        #region CLASSROOM
        private string _classRoom;
        public string Classroom
        {
            get
            {
                this._classRoom = this._editItem.Classroom;
                return this._classRoom;
            }
            set
            {
                this._classRoom = value;
                this._editItem.Classroom = value;
            }
        }

        private Visibility _classroomVisibility;

        public Visibility ClassroomVisibility
        {
            get { return this._classroomVisibility; }
            set { this._classroomVisibility = value; }
        }

        public int ClassRoomMaxByte
        {
            get { return this._supportTimetableType.ClassRoomMaxBytes; }
        }
        #endregion        

        #region COLOR
        public string _color;
        public string Color
        {
            get
            {
                this._color = this._editItem.Color;
                return this._color;
            }
            set
            {
                this._color = value;
                this._editItem.Color = value;
            }
        }
        #endregion

        #region CONTENTS
        private string _contents;
        public string Contents
        {
            get
            {
                this._contents = this._editItem.Content;
                return this._contents;
            }
            set
            {
                this._contents = value;
                this._editItem.Content = value;
            }
        }

        private Visibility _contentsVisibility;

        public Visibility ContentsVisibility
        {
            get { return this._contentsVisibility; }
            set { this._contentsVisibility = value; }
        }

        public int ContentsMaxByte
        {
            get { return this._supportTimetableType.ContentMaxBytes; }
        }
        #endregion

        #region REMINDER
        private Visibility _reminderVisibility;

        public Visibility ReminderVisibility
        {
            get { return this._reminderVisibility; }
            set { this._reminderVisibility = value; }
        }

        public List<AlarmInfoData> ReminderList
        {
            get
            {
                return this._supportTimetableType.AlarmInfoDatas;
            }
        }

        /// <summary>
        /// Finds the reminder entry that matches the item. The types must match, and when the
        /// entry's Value parses as an int, the values must match too; an entry with a non-numeric
        /// Value matches on type alone. For example, with entries (type T, "10") and (type T, "30")
        /// and an item of type T with value 30, the first entry is skipped and the second is
        /// returned.
        /// </summary>
        public AlarmInfoData ReminderItem
        {
            get
            {
                foreach (AlarmInfoData alarmInfoData in this.ReminderList)
                {
                    if (this._editItem.AlarmType == alarmInfoData.Type)
                    {
                        int alarmValue = 0;
                        if (int.TryParse(alarmInfoData.Value, out alarmValue))
                        {
                            if (this._editItem.AlarmValue == alarmValue)
                            {
                                return alarmInfoData;
                            }
                        }
                        else
                        {
                            return alarmInfoData;
                        }
                    }
                }

                // With no match, the first entry is the default. An empty ReminderList makes this
                // index throw.
                return this.ReminderList[0];
            }
            // Matches the chosen entry by DisplayName and copies its Type. It copies Value only
            // when it parses as an int; otherwise the item keeps its previous AlarmValue.
            set
            {
                foreach (AlarmInfoData alarmInfoData in this.ReminderList)
                {
                    if (alarmInfoData.DisplayName == value.DisplayName)
                    {
                        this._editItem.AlarmType = alarmInfoData.Type;

                        int alarmValue = 0;
                        if (int.TryParse(alarmInfoData.Value, out alarmValue))
                        {
                            this._editItem.AlarmValue = alarmValue;
                        }
                        break;
                    }
                }
            }
        }
        #endregion

        #region OK, CANCEL
        private RelayCommand _OKCommand;
        public ICommand OKCommand
        {
            get
            {
                if (_OKCommand == null)
                {
                    _OKCommand = new RelayCommand((param) =>
                    {
                        OKCommand_Executed();
                    });
                }

                return _OKCommand;
            }
        }

        /// <summary>
        /// A null or empty subject shows an error and returns without closing, so the dialog stays
        /// open for correction.
        /// </summary>
        void OKCommand_Executed()
        {
            if (this._editItem.Subject == null || this._editItem.Subject.Length == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.TAB_Enter_a_Subject, Res.TAB_Edit_Subject, MessageBoxOption.None);
                return;
            }

            this.Result = MessageBoxResult.OK;

            // A non-zero UniqueID marks an existing subject. If IsCompareTo returns true against
            // the original, Result becomes Cancel, the same as dismissing the dialog. A new item
            // with ID zero always returns OK.
            if (this._editItem.UniqueID != 0)
            {
                this.Result = this._editItem.IsCompareTo(this._orgItem) ? MessageBoxResult.Cancel : MessageBoxResult.OK;
            }

            this.SubFrameInstance.Close();
        }


        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new RelayCommand((param) =>
                    {
                        CancelCommand_Executed();
                    });
                }

                return _CancelCommand;
            }
        }

        void CancelCommand_Executed()
        {
            // The caller's item is untouched apart from the colour normalisation done in the
            // constructor, since only the clone was edited.
            this.Result = MessageBoxResult.Cancel;
            this.SubFrameInstance.Close();
        }
        #endregion

        #region Apply All
        public bool IsApplyAll { get; set; }  
        #endregion

        #region COLOR TMTE
        /// <summary>
        /// Each colour button's Tag holds its hex string, which becomes the edited item's colour.
        /// </summary>
        private void color_Click(object sender, RoutedEventArgs e)
        {
            ColorPickButton colorPickButton = sender as ColorPickButton;

            if (colorPickButton != null)
            {
                this.Color = (string)colorPickButton.Tag;
            }
        }

        /// <summary>
        /// Adds one ColorPickButton for each hex entry of the support type to the WrapPanel named
        /// ui_colorWrap and checks the one matching the current colour. Returns early when View or
        /// the support type is missing.
        /// </summary>
        public void SetColorIcons()
        {
            try
            {
                if (this.View == null || this._supportTimetableType == null) return;

                // If the panel or style is not found, buttons are still created and the default
                // colour is still chosen; they are just not added or styled.
                WrapPanel colorPicker = VisualTreeSearch.GetDescendantByName(this.View, "ui_colorWrap") as WrapPanel;
                Style columStyle = this.View.TryFindResource("ui_stlColorPickerTimetable") as Style;
                int colorCount = 0;

                foreach (string hexColor in this._supportTimetableType.Color)
                {
                    try
                    {
                        // Each entry is read as six hex digits, RRGGBB; for "1E90FF" the pairs
                        // give 30, 144 and 255. Each pair's value is printed as decimal and parsed
                        // back into a byte, which always fits because two hex digits cannot exceed
                        // 255. An entry that is too short or not hex throws, and the inner catch
                        // skips it.
                        byte red;
                        byte.TryParse(Convert.ToInt32(hexColor.Substring(0, 2), 16).ToString(), out red);

                        byte green;
                        byte.TryParse(Convert.ToInt32(hexColor.Substring(2, 2), 16).ToString(), out green);

                        byte blue;
                        byte.TryParse(Convert.ToInt32(hexColor.Substring(4, 2), 16).ToString(), out blue);

                        ColorPickButton button = new ColorPickButton();
                        button.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(red, green, blue));
                        button.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0xCC, 0xCC, 0xCC));

                        button.Visibility = Visibility.Visible;
                        button.TabIndex = colorCount + 5;
                        button.Click += new RoutedEventHandler(color_Click);
                        button.Tag = hexColor;
                        button.Style = columStyle;

                        // With no colour set yet, the first button is checked and its hex becomes
                        // the item's colour, so a new subject gets the first valid palette colour.
                        if (this.Color == null)
                        {
                            if (colorCount == 0)
                            {
                                button.IsChecked = true;
                                this.Color = (string)button.Tag;
                            }
                        }
                        else
                        {
                            // The comparison ignores case, so "1e90ff" checks the "1E90FF" button.
                            // It depends on the constructor having already stripped a leading
                            // "#FF".
                            button.IsChecked = hexColor.ToUpper().Equals(this.Color.ToUpper());
                        }

                        if (colorPicker != null)
                        {
                            colorPicker.Children.Add(button);
                        }

                        // colorCount counts only colours that were added, so a skipped bad entry does not
                        // leave a gap in the tab order.
                        colorCount++;
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside a single colour, such as the visual-tree search, are logged
                // with the stack trace instead of being rethrown.
                OBRARENLogger.Log(ex.Message + ex.StackTrace, LOG_LEVEL.ERROR);
            }
        }

        #endregion

        #region CONSTRUCTOR
        public TimetableEditSubjectViewModel(TimetableItem item, SupportTimetableType supportType, UserControl view)
        {
            // A colour stored as #AARRGGBB with alpha FF is cut to its six RRGGBB digits, so
            // "#FF1E90FF" becomes "1E90FF", the palette's format. This rewrites the caller's own
            // item before cloning.
            if (item.Color != null && item.Color.Length >= 9 && item.Color.ToUpper().Contains("#FF"))
            {
                item.Color = item.Color.Substring(3, 6);
            }

            // Both clones are made after the normalisation, so the colour rewrite alone does not
            // count as a change on OK.
            this._editItem = item.Clone() as TimetableItem;
            this._orgItem = item.Clone() as TimetableItem;

            this._supportTimetableType = supportType;
            this.View = view;

            // Must run after the support type, view and edit clone are assigned, because it reads
            // all three.
            this.SetColorIcons();

            // Each field is shown only when its capability flag is true.
            this._subjectVisibility = this._supportTimetableType.ClassName == true
                        ? Visibility.Visible : Visibility.Collapsed;

            this._contentsVisibility = this._supportTimetableType.Content == true
                        ? Visibility.Visible : Visibility.Collapsed;

            this._teacherVisibility = this._supportTimetableType.TeacherName == true
                        ? Visibility.Visible : Visibility.Collapsed;

            this._classroomVisibility = this._supportTimetableType.ClassRoom == true
                        ? Visibility.Visible : Visibility.Collapsed;

            this._reminderVisibility = this._supportTimetableType.Alarm == true
                        ? Visibility.Visible : Visibility.Collapsed;

            this.Result = MessageBoxResult.None;
        }
        #endregion
    }
}
