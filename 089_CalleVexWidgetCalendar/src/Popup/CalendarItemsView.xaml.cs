/*
 * Hosts one or more calendar editor views (event, to-do, D-day) as tabs in a popup, and runs their
 * shared save and cancel. Each AddView call appends a tab, the edited CalendarItem and a clone of
 * it, so tab i, _items[i] and _originalItems[i] line up. On load, disabled tabs are gathered into
 * an overflow notice. Save asks each tab's view to commit, checks each existing item's dates,
 * reminder and recurrence, and stops at the first warning; it then sets isChanged by comparing
 * items with their clones and closes the subframe. The expander handlers collapse the other
 * expanders when one opens, and re-check a header that is unchecked while its expander is
 * collapsed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.Calendar.ViewModel;
using CalleVex.Common;
using CalleVex.Common.Data;
using System.Collections.ObjectModel;
using CalleVex.Common.Resources;
using System.Globalization;
using CalleVex.Common.Util;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.Calendar.Popup
{
	/// <summary>
	/// CalendarItemsView.xaml에 대한 상호 작용 논리
	/// </summary>
	/// 
	public partial class CalendarItemsView : UserControl
	{
		/// <summary>
		/// Backing field for sExpander. It is set only through that property, and sHeader reads its
		/// Header, so sExpander must be assigned before sHeader is read.
		/// </summary>
		private Expander _expander;
		/// <summary>
		/// Workspace view model passed to the constructor; its CurrentService supplies the display
		/// name and device profile for the overflow notice.
		/// </summary>
		private CalendarWorkSpaceViewModel _workSpaceVM;
        /// <summary>
        /// _item holds only the most recently added entry. Each AddView call replaces it; the
        /// final change check uses _items and _originalItems for every tab.
        /// </summary>
        private CalendarItem _item;
		/// <summary>
		/// Frame hosting this view. Save (whether it succeeds or fails) and cancel call Close on
		/// it, so it must be set before either button is used.
		/// </summary>
		public SubFrame SubFrameInstance
		{
			get; set;
		}
        /// <summary>
        /// View model of the most recently added view. Single-tab save takes the view type from it
        /// and SubjectandDetail reads its flags, so with several tabs those steps use the last
        /// tab's model.
        /// </summary>
        private CalendarEventViewModel itemVM;
        /// <summary>
        /// Edited items in the order AddView received them. Index i matches tab i, which the save
        /// loops rely on when they read _items[i] for each tab.
        /// </summary>
        private ObservableCollection<CalendarItem> _items;
        /// <summary>
        /// Clones taken at AddView time, index-aligned with _items; save compares each pair with
        /// IsSameItem to decide isChanged.
        /// </summary>
        private ObservableCollection<CalendarItem> _originalItems;
        private bool _isLoaded = false;
        
        /// <summary>
        /// Dereferences _expander directly, so reading this before sExpander is assigned throws.
        /// </summary>
        public string sHeader
		{
			get
			{
				return _expander.Header.ToString(); 
			}
		}

		public Expander sExpander
		{
			get
			{
				return _expander;
			}
			set
			{
				_expander = value;
			}
		}

        /// <summary>
        /// Result for the caller after the frame closes. It is true only when a save passed
        /// validation and found a new item or one that differs from its clone; cancel and a failed
        /// save set it false.
        /// </summary>
        public bool isChanged
        {
            get;set;
        }
        /// <summary>
        /// The collections are created before InitializeComponent, so they exist before any AddView
        /// call. The Loaded and Unloaded handlers attached here are removed together on unload.
        /// </summary>
        public CalendarItemsView(CalendarWorkSpaceViewModel vm)
        {
            this.isChanged = false;
            _workSpaceVM = vm;
            this._items = new ObservableCollection<CalendarItem>();
            this._originalItems = new ObservableCollection<CalendarItem>();
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(CalendarItemsView_Loaded);
            this.Unloaded += new RoutedEventHandler(CalendarItemsView_Unloaded);
        }

        private void CalendarItemsView_Unloaded(object sender, RoutedEventArgs e)
        {
            // After the first unload, the Loaded handler is gone, so the overflow check does not
            // run on later loads.
            this.Loaded -= CalendarItemsView_Loaded;
            this.Unloaded -= CalendarItemsView_Unloaded;
            return;
        }

        private void CalendarItemsView_Loaded(object sender, RoutedEventArgs e)
        {
            // ContextIdle runs the tab scan only after higher-priority dispatcher work, such as
            // layout and rendering, has finished.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
            {
                eOverFlowTypes type = eOverFlowTypes.None;
                foreach (TabItem item in this.ui_tab.Items)
                {
                    if (item.IsEnabled == false && item.Header.ToString() == Res.SCH_Event)
                    {
                        type |= eOverFlowTypes.Appointment;
                        continue;
                    }
                    if (item.IsEnabled == false && item.Header.ToString() == Res.SCH_ToDo)
                    {
                        type |= eOverFlowTypes.Todo;
                        continue;
                    }
                    if (item.IsEnabled == false && item.Header.ToString() == Res.SCH_MainWnd_DDayTitle)
                    {
                        type |= eOverFlowTypes.DDay;
                        continue;
                    }
                }

                // The notice appears only if at least one tab was disabled, which only the AddView
                // overload taking isEnable can cause; the popup is wrapped in a message-box frame
                // and pushed over the widget's main view.
                if (type != eOverFlowTypes.None)
                {
                    OverflowPopup popup = new OverflowPopup(_workSpaceVM.CurrentService.DisplayName, 
                        type, _workSpaceVM.CurrentService.DeviceProfileForApp, ePIMSAppType.Schedule, false);
                    popup.SubFrameInstance = new MessageBoxFrame(popup, Res.CDB_NOTICE_TITLE);
                    WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, popup.SubFrameInstance, true);
                }
            }));
        }

        /// <summary>
        /// Appends one editor view as a new tab. The view's DataContext must be a
        /// CalendarEventViewModel, since its Item is read without a null check. The second
        /// parameter is not read, and the method returns true in every case.
        /// </summary>
        public bool AddView(FrameworkElement view, bool _IsUseExpander)
        {
            int index = 0;
            itemVM = ((FrameworkElement)view).DataContext as CalendarEventViewModel;
            this._item = itemVM.Item;
            this._items.Add(this._item);
            // The clone is the baseline for the change check at save time. It must be added in
            // step with _items to keep the indexes aligned.
            this._originalItems.Add(this._item.Clone() as CalendarItem);
            string type = itemVM.Item.CalendarType.ToString();
            index = type.IndexOf("_") + 1;
            type = type.Substring(index, type.Length - index);

            // Known suffixes become localized headers. Any other suffix stays as raw text, which
            // then matches none of the header checks in the Loaded handler or in save.
            switch(type)
            {
                case "SCHEDULE":
                    type = Res.SCH_Event;
                    break;
                case "TODO":
                    type = Res.SCH_ToDo;
                    break;
                case "DDAY":
                    type = Res.SCH_MainWnd_DDayTitle;
                    break;
            }

			// Expander를 사용하지 않는 CalendarTodoView를 위해 Header를 추가
            TabItem item = new TabItem();
            item.Content = view;
            // The header text identifies the tab: both the overflow scan and the multi-tab save
            // find the view kind by comparing it with these resource strings.
            item.Header = type;
            this.ui_tab.Items.Add(item);

            return true;
		}

        /// <summary>
        /// Same as the other overload, but also sets the tab's IsEnabled. A disabled tab is
        /// reported in the overflow notice, yet save still commits and validates it like any other
        /// tab.
        /// </summary>
        public bool AddView(Boolean isEnable, FrameworkElement view)
        {
            int index = 0;
            itemVM = ((FrameworkElement)view).DataContext as CalendarEventViewModel;
            this._item = itemVM.Item;
            this._items.Add(this._item);
            this._originalItems.Add(this._item.Clone() as CalendarItem);
            string type = itemVM.Item.CalendarType.ToString();
            index = type.IndexOf("_") + 1;
            type = type.Substring(index, type.Length - index);

            switch(type)
            {
                case "SCHEDULE":
                    type = Res.SCH_Event;
                    break;
                case "TODO":
                    type = Res.SCH_ToDo;
                    break;
                case "DDAY":
                    type = Res.SCH_MainWnd_DDayTitle;
                    break;
            }

			// Expander를 사용하지 않는 CalendarTodoView를 위해 Header를 추가
            TabItem item = new TabItem();
            item.Content = view;
            item.Header = type;
            item.IsEnabled = isEnable;
            this.ui_tab.Items.Add(item);

            return true;
        }

        /// <summary>
        /// Attaches the expand handler to the expander. The Unchecked handler goes on its
        /// template's "HeaderSite" part only when that part is a ToggleButton.
        /// </summary>
        private void _expander_Loaded(object sender, RoutedEventArgs e)
		{
            (sender as Expander).Expanded += new RoutedEventHandler(_expander_Expanded);
            if ((sender as Expander).Template.FindName("HeaderSite", (sender as Expander)) is System.Windows.Controls.Primitives.ToggleButton)
            {
                (((sender as Expander).Template.FindName("HeaderSite", (sender as Expander)) as System.Windows.Controls.Primitives.ToggleButton)).Unchecked += new RoutedEventHandler(CalendarItemsView_Unchecked);
            }
		}

		/// <summary>
		/// If the expander is collapsed after its header toggle was unchecked, the toggle is forced
		/// back to checked, so clicking the open expander's header does not leave it closed.
		/// </summary>
		void CalendarItemsView_Unchecked(object sender, RoutedEventArgs e)
		{
			if (!(sender is System.Windows.Controls.Primitives.ToggleButton)) return;
			Expander exp = (sender as System.Windows.Controls.Primitives.ToggleButton).TemplatedParent as Expander;

			if(!exp.IsExpanded)
			{
				// Expanded is detached around the re-check so that it does not run
				// _expander_Expanded and its loop over the other expanders. Removing a freshly
				// created delegate works because delegates with the same target and method compare
				// equal.
				exp.Expanded -= new RoutedEventHandler(_expander_Expanded);
				(sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
				exp.Expanded += new RoutedEventHandler(_expander_Expanded);
			}
		}

		/// <summary>
		/// Collapses every expander in ui_stackExpander except the sender. Every child there must
		/// be an Expander, because the foreach casts each one.
		/// </summary>
		private void _expander_Expanded(object sender, RoutedEventArgs e)
		{
			foreach (Expander exp in ui_stackExpander.Children)
			{
				// Unchecked is detached while IsExpanded is set to false, so
				// CalendarItemsView_Unchecked does not re-check the header being closed; it is
				// attached again right after.
				if ((sender as Expander) != exp)
				{
					(( exp.Template.FindName("HeaderSite", exp) as System.Windows.Controls.Primitives.ToggleButton)).Unchecked -= CalendarItemsView_Unchecked;
                    exp.IsExpanded = false;
					(( exp.Template.FindName("HeaderSite", exp) as System.Windows.Controls.Primitives.ToggleButton)).Unchecked += CalendarItemsView_Unchecked;
				}
			}
		}

		/// <summary>
		/// Shows at most one notice: the title message when SubjectValue is set, otherwise the
		/// contents message when DetailValue is set. It uses the last added view model and returns
		/// nothing, so callers decide whether to continue.
		/// </summary>
		private void SubjectandDetail()
		{
			if(itemVM.SubjectValue)
			{
				string txt = string.Format(Res.SCH_AddSubjectContent, Res.SCH_Event_Title); 
				WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Notification, txt);
			}
			else if(itemVM.DetailValue)
			{
				string txt = string.Format(Res.SCH_AddSubjectContent, Res.SCH_Event_Contents); 
				WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Notification, txt);
			}
		}

		/// <summary>
		/// Steps in order: commit every tab's view, stop if the items are all new, validate each
		/// existing item, compute isChanged, then close. A warning returns early and leaves the
		/// frame open; an exception closes it with an error.
		/// </summary>
		private void ui_buttonSave_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// With one tab, the view type comes from itemVM, and the content type is checked
				// before the call, so a mismatched view is skipped.
				if (ui_tab.Items.Count == 1)
				{
                    if (this.itemVM.ViewType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                    {
                        if ((ui_tab.Items[0] as TabItem).Content is CalendarEventView)
                        {
                            ((ui_tab.Items[0] as TabItem).Content as CalendarEventView).OnSaveButtonClicked();
                        }
                    }
                    else if (this.itemVM.ViewType == CalendarEnumType.CALENDARTYPE_TODO)
                    {
                        if ((ui_tab.Items[0] as TabItem).Content is CalendarTodoView)
                        {
                            ((ui_tab.Items[0] as TabItem).Content as CalendarTodoView).OnSaveButtonClicked();
                        }
                    }
                    else if (this.itemVM.ViewType == CalendarEnumType.CALENDARTYPE_DDAY)
                    {
                        if ((ui_tab.Items[0] as TabItem).Content is CalendarDDayView)
                        {
                            ((ui_tab.Items[0] as TabItem).Content as CalendarDDayView).OnSaveButtonClicked();
                        }
                    }

                    // A new item is neither validated nor closed here; the subject/detail notice
                    // is shown and the frame stays open.
                    if (this._item.IsNewItem)
                    {
                        this.SubjectandDetail();
                        return;
                    }

				}
				else
				{
                    // With several tabs, the header decides the cast, and a header matching none
                    // of the three strings is skipped.
                    foreach (TabItem item in ui_tab.Items)
                    {
                        if (item != null && item.Header.ToString() == Res.SCH_Event)
                        {
                            (item.Content as CalendarEventView).OnSaveButtonClicked();
                        }
                        else if (item != null && item.Header.ToString() == Res.SCH_ToDo)
                        {
                            (item.Content as CalendarTodoView).OnSaveButtonClicked();
                        }
                        else if (item != null && item.Header.ToString() == Res.SCH_MainWnd_DDayTitle)
                        {
                            (item.Content as CalendarDDayView) .OnSaveButtonClicked();
                        }
                    }

                    // Ends true only when every tab's item is new, because the first existing item
                    // sets false and breaks. For example, new, new gives true, while new, existing
                    // gives false and validation continues. With zero tabs the loop does not run
                    // and the flag stays false.
                    Boolean isNewItem = false;
                    for(int i = 0; i < ui_tab.Items.Count; i++)
                    {
                        if (_items[i].IsNewItem)
                        {
                            isNewItem = true;
                        }
                        else
                        {
                            isNewItem = false;
                            break;
                        }
                    }
                    if (isNewItem)
                    {
                        this.SubjectandDetail();
                        return;
                    }

				}

                // For an existing last item the notice is also shown, but unlike the new-item
                // paths, execution continues into validation.
                if (!this._item.IsNewItem)
                {
                    this.SubjectandDetail();
                }
				// Validation runs in tab order and stops at the first failing item; new items are
				// skipped.
				for (int i = 0; i < ui_tab.Items.Count; i++)
				{
					CalendarItem item = _items[i];
					if(!item.IsNewItem)
					{
                        // 디데이의 경우 시작시간을 종료시간과 동일하게 설정
                        if (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                        {
                            item.StartTime = item.EndTime;
                        }

                        // 음력일 경우 AlarmDate의 데이터를 년월일만 확인하여 처리함
                        if (item.DateType == "LUNAR" || item.DateType == "LEAP")
                        {
                            // True only for "LEAP", which selects the leap month in the
                            // lunar-to-solar conversion below.
                            bool bMonth1 = item.DateType == "LEAP";
                            int tmpMonth1 = 0;
                            
                            // The conversion runs only when a reminder date is set and AlarmType
                            // is none of "", "None" or "0".
                            if (item.AlarmTargetDate != DateTime.MinValue &&
                                item.AlarmType != "" &&
                                item.AlarmType != "None" &&
                                item.AlarmType != "0")
                            {
                                int tmpHour = item.AlarmTargetDate.Hour;
                                // tmpMonth1 holds the minute. Hour and minute are saved because
                                // LunarToSolarCalendar takes only year, month and day, and
                                // ReturnDateTime puts them back.
                                tmpMonth1 = item.AlarmTargetDate.Minute;
                                
                                int tmpDay = item.AlarmTargetDate.Day;
                                KoreanLunisolarCalendar calendar = new KoreanLunisolarCalendar();
                                // The stored year and month are read as a lunar year and month
                                // index. A day past that month's length is clamped, so day 30 in a
                                // 29-day month becomes 29.
                                int daysInMonth = calendar.GetDaysInMonth(item.AlarmTargetDate.Year, item.AlarmTargetDate.Month);
                                if (daysInMonth < item.AlarmTargetDate.Day)
                                {
                                    tmpDay = daysInMonth;
                                }
                                // bMonth1 is true only when DateType is "LEAP", so the reminder is
                                // converted in the leap month for leap-month entries.
                                item.AlarmTargetDate = SolarLunarConverter.LunarToSolarCalendar(item.AlarmTargetDate.Year, item.AlarmTargetDate.Month , tmpDay, bMonth1);

                                // Rebuilds the solar date with the saved hour and minute. If the
                                // parse fails, the reminder becomes DateTime.MinValue, which the
                                // reminder check below skips.
                                item.AlarmTargetDate = ReturnDateTime(item.AlarmTargetDate, tmpHour, tmpMonth1);
                            }
                        }

                        // 시작일과 종료일의 시간 체크
                        CalendarEventView selectedEventView = this.ui_tab.SelectedContent as CalendarEventView;
                        // Warns when start is after end, unless the selected event view's flag is
                        // set. The flag is raised around the message and cleared after
                        // MessageBoxPopup returns, so a save reached while it is set skips this
                        // warning.
                        if (DateTime.Compare(item.StartTime, item.EndTime) > 0 &&
                            (selectedEventView == null || !selectedEventView.VM.isPopupEndTimeValidPopup))
                        {
                            if (selectedEventView != null) selectedEventView.VM.isPopupEndTimeValidPopup = true;
                            string txt = string.Format(Res.SCH_ERR_DURINGTIME, Res.SCH_EndDate, Res.SCH_StartDate);
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, txt);
                            if (selectedEventView != null) selectedEventView.VM.isPopupEndTimeValidPopup = false;
                            return;
                        }

                        // 일정의 사전 알림과 시작일 비교하기
                        if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE && item.AlarmType != null && item.AlarmType.ToUpper() == "TARGET")
                        {
                            // Only schedule items whose AlarmType is "TARGET" in any letter case
                            // get here, and their reminder must fall at or before the effective
                            // start.
                            bool canStartDateEqualsTimeEvent;
                            DateTime startTime;

                            // With one tab the flag is read from itemVM; otherwise it comes from
                            // the view model of this entry's own tab.
                            canStartDateEqualsTimeEvent = ui_tab.Items.Count == 1
                                                              ? itemVM.StartTimeEnabled
                                                              : (((ui_tab.Items[i] as TabItem).Content as FrameworkElement).DataContext as CalendarEventViewModel).StartTimeEnabled;

                            // When the start time is disabled, the effective start is 23:59 on the
                            // start day. A reminder at 22:00 that day passes, while one at 08:00
                            // the next day fails.
                            if (canStartDateEqualsTimeEvent)
                            {
                                //시작일을 시간으로 선택한 경우
                                startTime = item.StartTime;
                            }
                            else
                            {
                                // 시작일을 날짜로만 선택한 경우(항상 23시 59분으로 시간을 설정한다.)
                                startTime = new DateTime(item.StartTime.Year, item.StartTime.Month, item.StartTime.Day, 23, 59, 0);
                            }
                            
                            // DateTimeCompare is true when its first argument is at or before the
                            // second, so the warning fires when the reminder is later than the
                            // effective start. MinValue means no reminder and is skipped.
                            if (!DateTimeCompare(item.AlarmTargetDate, startTime) && 
                                item.AlarmTargetDate != DateTime.MinValue && item.CalendarType != CalendarEnumType.CALENDARTYPE_DDAY)
                            {
                                String strResult = String.Format(Res.SCH_ERR_DURINGTIME2, Res.SCH_Event_Reminder, Res.SCH_StartDate);
                                String strResult2 = String.Format(Res.SCH_ChangeDate, Res.SCH_Event_Reminder, Res.SCH_StartDate);
                                strResult = strResult + strResult2; 
                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, strResult);
                                return;
                            }
                        }

                        //일정 반복이 불가능한 기간 check!!!!
                        if (!IsValidRecurrence(item))
                        {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.SCH_RecurrenceValid);
                            return;
                        }

                        // Types "1" to "5" with expire type "0" need the end date on or before the
                        // recurrence expire date; type "6" is not checked here. Comparing .Date
                        // values ignores the time of day.
                        if (item.RecurrenceType == "1" || item.RecurrenceType == "2" || item.RecurrenceType == "3" || item.RecurrenceType == "4" || item.RecurrenceType == "5")
                        {
                            if (item.RecurrenceExpireType == "0")
                            {
                                if (!DateTimeCompare(item.EndTime.Date, item.RecurrenceExpireDate.Date))
                                {
                                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.SCH_RecurrenceEndValid);
                                    return;
                                }
                            }
                        }   
                        
					}
				}

                // Each index pairs an item with the clone taken when its tab was added. A new item
                // counts as a change even if it equals its clone.
                bool anyChanged = false;
                for (int i = 0; i < _items.Count; i++)
                {
                    if (_items[i].IsNewItem || !_items[i].IsSameItem(_originalItems[i]))
                    {
                        anyChanged = true;
                    }
                }
                if (!anyChanged)
                {
                    this.isChanged = false;
                }
                else
                {
                    this.isChanged = true;
                }

                // Applies only to _item, the last added entry: it becomes non-resizable when
                // all-day or D-day, and stays so if already set.
                _item.IsCannotResizning = (_item.IsAllDay || 
                    _item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY || 
                    _item.IsCannotResizning);

                SubFrameInstance.Close();
			}
			catch (Exception ex)
			{
                // An exception in the commit or validation steps clears isChanged, reports a
                // serialize failure, logs the message and stack trace, and closes the frame.
                this.isChanged = false;
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.SCH_MainWnd_SerializeFail, Res.SCH_MainTitle);
				OBRARENLogger.Log(string.Format("Error...i={0}", ex.Message + ex.StackTrace), LOG_LEVEL.ERROR);
				SubFrameInstance.Close();
			}
		}

		private void ui_buttonCancel_Click(object sender, RoutedEventArgs e)
		{
            // Cancel reports no change but does not restore items from _originalItems.
            this.isChanged = false;
			SubFrameInstance.Close();
		}

        /// <summary>
        /// Both conditions state the same test, so the result is true exactly when date1 is at or
        /// before date2, with equal dates returning true.
        /// </summary>
        private bool DateTimeCompare(DateTime date1, DateTime date2)
        {
            if (DateTime.Compare(date1, date2) <= 0 &&
                DateTime.Compare(date2, date1) >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds text such as "yyyy.MM.dd 9:5" from the date part plus hour and minute, then
        /// parses it with ko-KR. On failure, TryParse leaves result as default(DateTime), that is
        /// DateTime.MinValue. Hour and minute are not range-checked here.
        /// </summary>
        private DateTime ReturnDateTime(DateTime date, int hour, int minute)
        {
            DateTime result = new DateTime();

            String str = date.ToString("yyyy.MM.dd") + " " + hour + ":" + minute;
            DateTime.TryParse(str, CultureInfo.CreateSpecificCulture("ko-kr"),
                          DateTimeStyles.None, out result);

            return result;
        }

        /// <summary>
        /// Builds a solar DateTime from "year.month.day" text plus hour and minute. A minute of 60
        /// or more rolls over once, so 75 gives minute 15 and hour + 1.
        /// </summary>
        private DateTime ReturnSunnyDateTime(String date, int hour, int minute)
        {
            DateTime result = new DateTime();

            if (minute >= 60)
            {
                minute = minute - 60;
                hour++;
            }

            // When _item is lunar or leap, the first three dot-separated parts are parsed with
            // int.Parse as a lunar date and converted. Fewer than three parts returns
            // default(DateTime), and a null or empty date falls through to the plain parse.
            if (this._item.DateType == "LUNAR" || this._item.DateType == "LEAP")
            {
                if (date != null && date.Length > 0)
                {
                    String[] str = date.Split('.');
                    if (str != null && str.Length >= 3)
                    {
                        //set dateTime
                        var dt = SolarLunarConverter.LunarToSolarCalendar(int.Parse(str[0]),
                                                int.Parse(str[1]), int.Parse(str[2]),
                                                this._item.DateType == "LEAP" );

                        result = new DateTime(dt.Year,
                            dt.Month, dt.Day, hour, minute, 0);
                    }
                    return result;
                }
            }

            // Other dates are parsed as text with ko-KR, and a failed parse returns
            // default(DateTime).
            String Str = date + " " + hour + ":" + minute;
            DateTime.TryParse(Str, CultureInfo.CreateSpecificCulture("ko-kr"),
                          DateTimeStyles.None, out result);

            return result;
        }

        /// <summary>
        /// The span counts calendar days inclusively: start and end on the same day give 1, and a
        /// start on day 1 ending on day 3 gives 3. Daily needs RecurrenceEvery at least the span,
        /// so every 2 days fails a 3-day item; weekly uses RecurrenceEvery * 7.
        /// </summary>
        public bool IsValidRecurrence(CalendarItem item)
        {
            DateTime date = item.EndTime;
            TimeSpan span = (date.AddDays(1)).Date - item.StartTime.Date;
            int durDay = span.Days;

            if (item.RecurrenceType == "1")     //매일
            {
                if ((item.RecurrenceEvery < durDay))
                    return false;
                else
                    return true;
            }
            else if (item.RecurrenceType == "2")    //매주
            {
                if ((item.RecurrenceEvery * 7 < durDay))
                    return false;
                else
                    return true;
            }
            else if (item.RecurrenceType == "3" || item.RecurrenceType == "4")    // 매월 / 매요일
            {
                // Types "3" and "4" allow spans up to 28 days, so a 29-day item fails.
                if ((28 < durDay))
                    return false;
                else
                    return true;
            }
            else if (item.RecurrenceType == "5" || item.RecurrenceType == "6")    //매년 / 매년(음력)
            {
                // Types "5" and "6" allow spans up to 365 days.
                if ((365 < durDay))
                    return false;
                else
                    return true;
            }

            // Any other RecurrenceType, including null, is treated as valid.
            return true;
        }
	}
}
