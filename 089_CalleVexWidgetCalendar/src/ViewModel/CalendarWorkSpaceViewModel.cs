/*
 * Holds the bindable state of a calendar workspace tab: visibility switches for tabs, buttons and
 * per-type count labels, listing-type filter flags, search text, date display strings, and two
 * child view models for the list view and the calendar view. The two child view models are created
 * on first read, and each gets a back-reference to this workspace. The SelectedTabType setter is
 * the main control path: it records the previous tab, picks a date to carry over, swaps the list
 * for the calendar or back, and then refreshes counts and the navigator date. Several visibility
 * getters recompute from CurrentCalendarItems on every read, so raising a change notification is
 * enough to refresh them. The filter flags and the search text all call
 * ContentListViewModel.RefreshListView with the current search text.
 */
namespace CalleVex.Widget.Calendar.ViewModel
{
    using DevComponents.WpfSchedule;
    using CalleVex.Common.Data;
    using CalleVex.Common.Resources;
    using CalleVex.UI.Common;
    using CalleVex.UI.Dialogs;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using CalleVex.Common.Util;
    using CalleVex.Widget.Calendar.Helper;

    public partial class CalendarWorkSpaceViewModel : PimsWorkspaceViewModel, IContentType
    {
        #region Visibility Properties

        private Visibility _IsDateNavigatorVisibility;

        /// <summary>
        /// Collection that the AccountList getter reuses; the constructor assigns a
        /// SyncAccountInfos instance to it.
        /// </summary>
        private ObservableCollection<SyncAccountInfo> _AccountList;
        /// <summary>
        /// Each read rebuilds the contents: it clears the collection, then copies the accounts from
        /// CurrentCalendarItems, but only when multi-account is supported and an account list
        /// exists. Anything added from outside is dropped on the next read. The setter replaces the
        /// whole collection.
        /// </summary>
        public ObservableCollection<SyncAccountInfo> AccountList {
            get {
                _AccountList.Clear();
                if (CurrentCalendarItems != null && CurrentCalendarItems.IsSupportMultiAccount && CurrentCalendarItems.AccountList != null)
                { 
                    // set display name parsing to phone.mobile for calendar
                    foreach (SyncAccountInfo account in CurrentCalendarItems.AccountList)
                    {
                        // Only names containing ';' get a new DisplayName, taken from the text
                        // before the first ';'. For example, "abc;x" gives "abc", while a name
                        // equal to "vnd.sec.contact.phone" before the ';' gets Res.PHB_PEP_Mobile
                        // instead. Names without ';' keep their DisplayName but are still added.
                        int index = account.Name.IndexOf(";");
                        if (index != -1)
                        {
                            string name = account.Name.Substring(0, index);
                            if (name == "vnd.sec.contact.phone")
                            {
                                name = Res.PHB_PEP_Mobile;
                            }
                            account.DisplayName = name;
                        }                        
                        _AccountList.Add(account);
                    }
                }

                // When CurrentCalendarItems is null or multi-account is unsupported, the caller
                // gets the collection back empty.
                return _AccountList;
            }
            set
            {
                _AccountList = value;
                OnPropertyChanged("AccountList"); 
            }
        }
        /// <summary>
        /// The getter ignores any assigned value and recomputes from IsSupportMultiAccount on every
        /// read. An assigned value lasts only until the next read, although the setter's
        /// notification does cause bindings to read again.
        /// </summary>
        private Visibility _AccountListVisibility = Visibility.Collapsed;
        public Visibility AccountListVisibility
        {
            get
            {
                if (CurrentCalendarItems != null && CurrentCalendarItems.IsSupportMultiAccount)
                {
                    _AccountListVisibility = Visibility.Visible;
                }
                else
                {
                    _AccountListVisibility = Visibility.Collapsed;
                }
                return _AccountListVisibility;
            }
            set { _AccountListVisibility = value; OnPropertyChanged("AccountListVisibility"); }
        }

        private SyncAccountInfo _SelectedAccount = null;
        public SyncAccountInfo SelectedAccount {
            get
            {
                // Falls back to the first entry of _AccountList, which holds whatever the last
                // AccountList read put there. Once a selection is cached it stays, even if the
                // list changes later. With an empty list the result stays null and the fallback is
                // tried again on the next read.
                if (_SelectedAccount == null && _AccountList != null)
                {
                    if (_AccountList.Count > 0)
                    {
                        _SelectedAccount = _AccountList[0];
                    }
                }
                return _SelectedAccount;
            }
            // Rebinds the list view to CurrentCalendarItems.Items and the calendar view to
            // CurrentCalendarItems. CurrentCalendarItems is dereferenced without a check, so it
            // must be non-null before this setter runs.
            set {
                _SelectedAccount = value;
                this.ContentListViewModel.ItemsSource = CurrentCalendarItems.Items;
                this.ContentCalendalViewModel.ItemsSource = CurrentCalendarItems;
                OnPropertyChanged("SelectedAccount"); 
            }
        }
        public CalleVex.Widget.Calendar.View.CalendarEasyStart EzStartView
        {
            get;
            set;
        }
        private string _invalidAccountBodyText;

        public string InvalidAccountBodyText
        {
            get { return _invalidAccountBodyText; }
            set { _invalidAccountBodyText = value; OnPropertyChanged("InvalidAccountBodyText"); }
        }
        
        private bool _IsLunarButtonChecked;

        public bool IsLunarButtonChecked
        {
            get { return _IsLunarButtonChecked; }
            set 
            { 
                _IsLunarButtonChecked = value; 
                OnPropertyChanged("IsLunarButtonChecked");                
            }
        }
        
        /// <summary>
        /// All listing-type flags start true, so every kind of entry is listed at first.
        /// </summary>
        private bool _IsListingTypeAppointment = true;

        public bool IsListingTypeAppointment
        {
            get { return _IsListingTypeAppointment; }
            set
            {
                // On the Month tab the appointment count label follows this flag; on any other tab
                // it is always Visible. The list is then refreshed with the current SearchText so
                // the new filter takes effect right away.
                _IsListingTypeAppointment = value;
                if (SelectedTabType == CalendarTab.Month)
                {
                    IsAppointmentCountLabelVisibility = _IsListingTypeAppointment ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                {
                    IsAppointmentCountLabelVisibility = Visibility.Visible;
                }
                if (ContentListViewModel != null)
                {
                    ContentListViewModel.RefreshListView(SearchText);
                }
            }
        }
        
        private bool _IsListingTypeAnniversary = true;

        public bool IsListingTypeAnniversary
        {
            get { return _IsListingTypeAnniversary; }
            set
            {
                // Same pattern as the appointment flag. The IsAnniversaryCountLabelVisibility
                // getter re-derives its value on read, so the value pushed here only matters until
                // that getter runs.
                _IsListingTypeAnniversary = value;
                if (SelectedTabType == CalendarTab.Month)
                {
                    IsAnniversaryCountLabelVisibility = _IsListingTypeAnniversary ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                {
                    IsAnniversaryCountLabelVisibility = Visibility.Visible;
                }
                if (ContentListViewModel != null)
                {
                    ContentListViewModel.RefreshListView(SearchText);
                }
            }
        }
        public Visibility VisibilityListingTypeAnniversary
        {
            get {
                // List.Find returns null when no entry matches, so the anniversary filter is shown
                // only if SupportDataFields has a field whose TypeValue is EventPartition.
                // SupportDataFields must be non-null whenever CurrentCalendarItems is set.
                if (CurrentCalendarItems == null || CurrentCalendarItems.SupportDataFields.Find(item => item.TypeValue == ScheduleEnumType.EventPartition) == null)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        
        private bool _IsListingTypeDDay = true;

        public bool IsListingTypeDDay
        {
            get { return _IsListingTypeDDay; }
            // Rather than storing a label visibility, the setter raises the change for
            // IsDDayCountLabelVisibility; that getter derives its value from this flag and the
            // selected tab.
            set { _IsListingTypeDDay = value; OnPropertyChanged("IsDDayCountLabelVisibility"); 
            if (ContentListViewModel != null)
                {
                    ContentListViewModel.RefreshListView(SearchText);
                }
            }
        }
        public Visibility VisibilityListingTypeDDay
        {
            get {
                // The D-Day filter appears only when CurrentCalendarItems reports IsSupportDDay.
                if (CurrentCalendarItems == null || !CurrentCalendarItems.IsSupportDDay)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        
        private bool _IsListingTypeTask = true;

        public bool IsListingTypeTask
        {
            get { return _IsListingTypeTask; }
            // Mirrors the D-Day flag: the task count label getter re-derives from this flag on the
            // change notification, and then the list is refreshed.
            set { _IsListingTypeTask = value; OnPropertyChanged("IsTaskCountLabelVisibility"); 
            if (ContentListViewModel != null)
                {
                    ContentListViewModel.RefreshListView(SearchText);
                }
            }
        }
        public Visibility VisibilityListingTypeTask
        {
            get {
                // The task filter appears only when CurrentCalendarItems reports IsSupportTask.
                if (CurrentCalendarItems == null || !CurrentCalendarItems.IsSupportTask)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        
        private Visibility _IsTodayButtonVisible;

        public Visibility IsTodayButtonVisible
        {
            get { return _IsTodayButtonVisible; }
            set { _IsTodayButtonVisible = value; OnPropertyChanged("IsTodayButtonVisible"); }
        }
        
        private Visibility _IsLunarButtonVisible;

        public Visibility IsLunarButtonVisible
        {
            get { return _IsLunarButtonVisible; }
            set { _IsLunarButtonVisible = value; OnPropertyChanged("IsLunarButtonVisible"); }
        }
        
        private Visibility _IsSearchResultTabVisibility;

        public Visibility IsSearchResultTabVisibility
        {
            get { return _IsSearchResultTabVisibility; }
            set { _IsSearchResultTabVisibility = value; OnPropertyChanged("IsSearchResultTabVisibility"); }
        }
        
        private Visibility _IsCalendarViewVisibility;

        public Visibility IsCalendarViewVisibility
        {
            get { return _IsCalendarViewVisibility; }
            set { _IsCalendarViewVisibility = value; OnPropertyChanged("IsCalendarViewVisibility"); }
        }
        
        private Visibility _IsCalendarListViewVisibility = Visibility.Collapsed;

        public Visibility IsCalendarListViewVisibility
        {
            get { return _IsCalendarListViewVisibility; }
            set { _IsCalendarListViewVisibility = value; OnPropertyChanged("IsCalendarListViewVisibility"); }
        }
        
        /// <summary>
        /// Reading this property also raises change notifications for the three per-type filter
        /// visibilities. So whenever the SelectedTabType setter raises IsListingTypesVisibility,
        /// those three are recomputed too. The filter area shows only on the All and Month tabs.
        /// </summary>
        public Visibility IsListingTypesVisibility
        {
            get {
                this.OnPropertyChanged("VisibilityListingTypeAnniversary");
                this.OnPropertyChanged("VisibilityListingTypeDDay");
                this.OnPropertyChanged("VisibilityListingTypeTask");

                if (SelectedTabType == CalendarTab.All || SelectedTabType == CalendarTab.Month) { return Visibility.Visible; }
                else { return Visibility.Collapsed; }
            }
        }
        
        private Visibility _CurrentMonthDayVisibility;

        public Visibility CurrentMonthDayVisibility
        {
            get { return _CurrentMonthDayVisibility; }
            set { _CurrentMonthDayVisibility = value; OnPropertyChanged("CurrentMonthDayVisibility"); }
        }
        
        private Visibility _CurrentYearVisibility;

        public Visibility CurrentYearVisibility
        {
            get { return _CurrentYearVisibility; }
            set { _CurrentYearVisibility = value; OnPropertyChanged("CurrentYearVisibility"); }
        }
        
        private Visibility _CurrentDateHyphenVisibility;

        public Visibility CurrentDateHyphenVisibility
        {
            get { return _CurrentDateHyphenVisibility; }
            set { _CurrentDateHyphenVisibility = value; OnPropertyChanged("CurrentDateHyphenVisibility"); }
        }

        private Visibility _CurrentMonthDayVisibility2;

        public Visibility CurrentMonthDayVisibility2
        {
            get { return _CurrentMonthDayVisibility2; }
            set { _CurrentMonthDayVisibility2 = value; OnPropertyChanged("CurrentMonthDayVisibility2"); }
        }

        private Visibility _CurrentYearVisibility2;

        public Visibility CurrentYearVisibility2
        {
            get { return _CurrentYearVisibility2; }
            set { _CurrentYearVisibility2 = value; OnPropertyChanged("CurrentYearVisibility2"); }
        }
        
        private Visibility _TextSearchCancelButtonVisibility;

        public Visibility TextSearchCancelButtonVisibility
        {
            get { return _TextSearchCancelButtonVisibility; }
            set { _TextSearchCancelButtonVisibility = value; OnPropertyChanged("TextSearchCancelButtonVisibility"); }
        }
        
        /// <summary>
        /// Set by the SelectedTabType setter: a top margin of 50 on the Month tab and 30 on every
        /// other tab.
        /// </summary>
        private System.Windows.Thickness _ListViewMargin;

        public System.Windows.Thickness ListViewMargin
        {
            get { return _ListViewMargin; }
            set { _ListViewMargin = value; OnPropertyChanged("ListViewMargin"); }
        }

        /// <summary>
        /// Unlike the other count labels, this getter returns the stored value unchanged. It starts
        /// Collapsed and is changed only through the setter, which IsListingTypeAppointment calls.
        /// </summary>
        private Visibility _IsAppointmentCountLabelVisibility = Visibility.Collapsed;

        public Visibility IsAppointmentCountLabelVisibility
        {
            get
            {
                return _IsAppointmentCountLabelVisibility;
            }
            set { _IsAppointmentCountLabelVisibility = value; OnPropertyChanged("IsAppointmentCountLabelVisibility"); }
        }
        private Visibility _IsAnniversaryCountLabelVisibility = Visibility.Collapsed;
        public Visibility IsAnniversaryCountLabelVisibility
        {
            get
            {
                // Visible only when there are items, IsSupportEvent is true and an EventPartition
                // field exists. On the Month tab it then follows the anniversary flag; on other
                // tabs it is always Visible. For example, the Week tab with the flag off still
                // gives Visible. The getter overwrites any value assigned through the setter.
                if (CurrentCalendarItems != null && CurrentCalendarItems.IsSupportEvent && CurrentCalendarItems.SupportDataFields.Find(item => item.TypeValue == ScheduleEnumType.EventPartition) != null)
                {
                    if (SelectedTabType == CalendarTab.Month)
                    {
                        _IsAnniversaryCountLabelVisibility = _IsListingTypeAnniversary ? Visibility.Visible : Visibility.Collapsed;
                    }
                    else
                    {
                        _IsAnniversaryCountLabelVisibility = Visibility.Visible;
                    }
                }
                else { _IsAnniversaryCountLabelVisibility = Visibility.Collapsed; }
                return _IsAnniversaryCountLabelVisibility;
            }
            set { _IsAnniversaryCountLabelVisibility = value; OnPropertyChanged("IsAnniversaryCountLabelVisibility"); }
        }

        private Visibility _IsDDayCountLabelVisibility = Visibility.Collapsed;

        public Visibility IsDDayCountLabelVisibility
        {
            get
            {
                // Same rule as the anniversary label, gated on IsSupportDDay and the D-Day flag.
                if (CurrentCalendarItems != null && CurrentCalendarItems.IsSupportDDay)
                {
                    if (SelectedTabType == CalendarTab.Month)
                    {
                        _IsDDayCountLabelVisibility = _IsListingTypeDDay ? Visibility.Visible : Visibility.Collapsed;
                    }
                    else
                    {
                        _IsDDayCountLabelVisibility = Visibility.Visible;
                    }
                }
                else { _IsDDayCountLabelVisibility = Visibility.Collapsed; }
                return _IsDDayCountLabelVisibility;
            }
            set { _IsDDayCountLabelVisibility = value; OnPropertyChanged("IsDDayCountLabelVisibility"); }
        }

        private Visibility _IsTaskCountLabelVisibility = Visibility.Collapsed;

        public Visibility IsTaskCountLabelVisibility
        {
            get
            {
                // Same rule again, gated on IsSupportTask and the task flag.
                if (CurrentCalendarItems != null && CurrentCalendarItems.IsSupportTask)
                {
                    if (SelectedTabType == CalendarTab.Month)
                    {
                        _IsTaskCountLabelVisibility = _IsListingTypeTask ? Visibility.Visible : Visibility.Collapsed;
                    }
                    else 
                    {
                        _IsTaskCountLabelVisibility = Visibility.Visible;
                    }
                }
                else { _IsTaskCountLabelVisibility = Visibility.Collapsed; }
                return _IsTaskCountLabelVisibility;
            }
            set { _IsTaskCountLabelVisibility = value; OnPropertyChanged("IsTaskCountLabelVisibility"); }
        }

        private Visibility _IsTotalCountLabelVisibility;

        public Visibility IsTotalCountLabelVisibility
        {
            get { return _IsTotalCountLabelVisibility; }
            set { _IsTotalCountLabelVisibility = value; OnPropertyChanged("IsTotalCountLabelVisibility"); }
        }
        /// <summary>
        /// Backing value for the read-only TotalCountLabel; it starts as an empty string.
        /// </summary>
        public string _TotalCountLabel = "";
        #endregion Visibility Properties

        #region Data Properties

        /// <summary>
        /// Each count label is computed on every read by calling GetCountLabelString with the
        /// matching CalendarEnumType; nothing is cached.
        /// </summary>
        public string AppointmentCountLabel
        {
            get { return GetCountLabelString(CalendarEnumType.CALENDARTYPE_SCHEDULE); }
        }

        public string AnniversaryCountLabel
        {
            get { return GetCountLabelString(CalendarEnumType.CALENDARTYPE_ANNIVERSARY); }
        }

        public string DDayCountLabel
        {
            get { return GetCountLabelString(CalendarEnumType.CALENDARTYPE_DDAY); }
        }

        public string TaskCountLabel
        {
            get { return GetCountLabelString(CalendarEnumType.CALENDARTYPE_TODO); }
        }

        public string TotalCountLabel
        {
            get { return _TotalCountLabel; }
        }

        /// <summary>
        /// Starts empty so the Length checks in the setter and in SearchResultText are valid from
        /// the start. Callers must assign a non-null string; an empty string clears the search.
        /// </summary>
        private string _SearchText = "";
        public string SearchText
        {
            get
            {
                return _SearchText;
            }
            set
            {
                // Returning early on an unchanged value avoids repeated notifications and a
                // redundant list refresh.
                if (_SearchText == value) return;
                _SearchText = value;
                OnPropertyChanged("SearchText");
                // SearchResultText is derived from SearchText, so it is raised together with it.
                OnPropertyChanged("SearchResultText");

                // Non-empty text reveals the search-result tab and switches to it through
                // SelectedTabType, whose setter refreshes the list itself. Clearing the text only
                // hides the cancel button; it neither switches the tab back nor hides the result
                // tab.
                if (_SearchText.Length > 0)
                {
                    IsSearchResultTabVisibility = System.Windows.Visibility.Visible;
                    SelectedTabType = CalendarTab.SearchResult;
                    TextSearchCancelButtonVisibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    TextSearchCancelButtonVisibility = System.Windows.Visibility.Collapsed;
                }

                // Runs for both cases, so for non-empty text the list is refreshed a second time,
                // after the refresh done by the tab switch.
                if (ContentListViewModel != null)
                {
                    ContentListViewModel.RefreshListView(_SearchText);
                }
            }
        }
        string _SearchResultText = "";
        public string SearchResultText
        {
            get
            {
                _SearchResultText = "";
                if (SearchText.Length > 0)
                {
                    // Res.CMN_Search_Result gets the search text as its first argument and the
                    // item count of ui_calendarListView as its second. For example, "abc" with 3
                    // listed items passes ("abc", 3). This needs ContentListViewModel.View to be
                    // non-null while text is present.
                    _SearchResultText = string.Format(Res.CMN_Search_Result, SearchText, ContentListViewModel.View.ui_calendarListView.Items.Count);
                }
                return _SearchResultText;
            }
        }

        private string _CurrentMonthDay = "";
        public string CurrentMonthDay
        {
            get
            {
                return _CurrentMonthDay;
            }
            set
            {
                _CurrentMonthDay = value;
                OnPropertyChanged("CurrentMonthDay");
            }
        }

        private string _CurrentYear = "";
        public string CurrentYear
        {
            get
            {
                return _CurrentYear;
            }
            set
            {
                _CurrentYear = value;
                OnPropertyChanged("CurrentYear");
            }
        }

        private string _CurrentMonthDay2 = "";
        public string CurrentMonthDay2
        {
            get
            {
                return _CurrentMonthDay2;
            }
            set
            {
                _CurrentMonthDay2 = value;
                OnPropertyChanged("CurrentMonthDay2");
            }
        }

        private string _CurrentYear2 = "";
        public string CurrentYear2
        {
            get
            {
                return _CurrentYear2;
            }
            set
            {
                _CurrentYear2 = value;
                OnPropertyChanged("CurrentYear2");
            }
        }
        
        /// <summary>
        /// The lunar button caption starts as the localized Res.SCH_Lunar string.
        /// </summary>
        private string _LunarBtnContent = Res.SCH_Lunar;
        public string LunarBtnContent
        {
          get { return _LunarBtnContent; }
          set 
          {
            _LunarBtnContent = value;
            OnPropertyChanged("LunarBtnContent");                
          }
        }
        /// <summary>
        /// Shortcut to the control inside the calendar view; ContentCalendalViewModel.View must be
        /// non-null before this is read.
        /// </summary>
        public DevComponents.WpfSchedule.CalendarView CalendarViewControl
        {
            get
            {
                return ContentCalendalViewModel.View.ui_CalendarViewCtrl;
            }
        }
        private CalendarTab _SelectedTabType = CalendarTab.Month;
        /// <summary>
        /// Holds the tab that was active before the last real change; both fields start on Month.
        /// </summary>
        private CalendarTab _preSelectedTabType = CalendarTab.Month;
        public CalendarTab SelectedTabType
        {
            get
            {
                return _SelectedTabType;
            }
            set
            {
                // The current tab is remembered as the previous tab only when the tab actually
                // changes, so re-setting the same tab keeps the earlier tab in _preSelectedTabType.
                if (_SelectedTabType != value)
                {
                    _preSelectedTabType = _SelectedTabType;
                }
                _SelectedTabType = value;
                OnPropertyChanged("SelectedTabType");
                // IsDateNavigatorVisibility is raised on every assignment so the date navigator
                // can follow the tab.
                OnPropertyChanged("IsDateNavigatorVisibility");

                if (_SelectedTabType == CalendarTab.Month)
                {
                    ListViewMargin = new Thickness(0, 50, 0, 0);
                }
                else
                {
                    ListViewMargin = new Thickness(0, 30, 0, 0);
                }

                // If the calendar view does not exist yet, only the margin and the notifications
                // above are applied. The date carry-over, the visibility swap, the count refresh,
                // the navigator date and the reset of _isMovedOnWeekView are all skipped.
                if (ContentCalendalViewModel.View == null)
                {
                    return;
                }

                // The carried date starts as the calendar control's selection start, which may be
                // null.
                DateTime? selectedDate = ContentCalendalViewModel.View.ui_CalendarViewCtrl.DateSelectionStart != null ? ContentCalendalViewModel.View.ui_CalendarViewCtrl.DateSelectionStart : null;
                // After a move in week view, a selection start outside [WeekViewStartDate,
                // WeekViewEndDate] is replaced by the first day of the shown week. For example, a
                // selection on day 3 with days 10–16 on screen carries day 10. A null selection
                // start makes both lifted comparisons false, so it is replaced as well.
                if (ContentCalendalViewModel.View.ui_CalendarViewCtrl.SelectedView == eCalendarView.Week &&
                    _isMovedOnWeekView == true)
                {
                    if (!(ContentCalendalViewModel.View.ui_CalendarViewCtrl.DateSelectionStart >= ContentCalendalViewModel.View.ui_CalendarViewCtrl.WeekViewStartDate &&
                        ContentCalendalViewModel.View.ui_CalendarViewCtrl.DateSelectionStart <= ContentCalendalViewModel.View.ui_CalendarViewCtrl.WeekViewEndDate))
                    {
                        selectedDate = new DateTime?(ContentCalendalViewModel.View.ui_CalendarViewCtrl.WeekViewStartDate);
                    }
                }

                // In day view the shown DayViewDate always wins over the selection-based date.
                if (ContentCalendalViewModel.View.ui_CalendarViewCtrl.SelectedView == eCalendarView.Day)
                {
                    selectedDate = new DateTime?(ContentCalendalViewModel.View.ui_CalendarViewCtrl.DayViewDate);
                }

                // When leaving the All tab, the date comes from the selected list item's
                // StartDateString, parsed with the ko-kr culture, or from today when no item is
                // selected. A failed TryParse leaves result at DateTime.MinValue, and that value
                // is carried over.
                if (_preSelectedTabType == CalendarTab.All && ContentListViewModel != null)
                {
                    DateTime result;
                    if (ContentListViewModel.SelectedItem != null)
                    {
                        DateTime.TryParse(ContentListViewModel.SelectedItem.StartDateString, CultureInfo.CreateSpecificCulture("ko-kr"), DateTimeStyles.None, out result);
                    }
                    else
                    {
                        result = DateTime.Today;
                    }

                    selectedDate = new DateTime?(result);
                }

                switch (_SelectedTabType)
                {
                    case CalendarTab.All:
                    case CalendarTab.SearchResult:
                        // The list tabs hide the Today and Lunar buttons and swap the calendar out
                        // for the list after refreshing it with the current search text.
                        ContentListViewModel.RefreshListView(SearchText);
                        IsTodayButtonVisible = Visibility.Collapsed;
                        IsLunarButtonVisible = Visibility.Collapsed;
                        IsCalendarViewVisibility = Visibility.Collapsed;
                        IsCalendarListViewVisibility = Visibility.Visible;

                        // On the All tab with a date, the list selects the item for that date.
                        // Otherwise, meaning the SearchResult tab or no date, today's date is
                        // passed.
                        if (_SelectedTabType == CalendarTab.All && _SelectedTabType != CalendarTab.Month && selectedDate != null)
                        {
                            ContentListViewModel.SelectListItemByMovingTab(selectedDate);
                        }
                        else
                        {
                            ContentListViewModel.SelectListItemByMovingTab(new DateTime?(DateTime.Today));
                        }
                        break;
                    case CalendarTab.Day:
                    case CalendarTab.Week:
                    case CalendarTab.Month:
                        
                        // The calendar tabs show the Today and Lunar buttons and the calendar,
                        // hide the list, focus the control and raise SelectedView on the calendar
                        // view model so its binding reads the view mode again.
                        IsTodayButtonVisible = Visibility.Visible;
                        IsLunarButtonVisible = Visibility.Visible;
                        IsCalendarViewVisibility = Visibility.Visible;
                        IsCalendarListViewVisibility = Visibility.Collapsed;

                        CalendarViewControl.Focus();
                        ContentCalendalViewModel.OnPropertyChanged("SelectedView");

                        if (selectedDate != null)
                        {
                            // After ShowDate, the Month and Week views also get a selection. Month
                            // selects that day at midnight as both start and end. Week selects
                            // from 00:00:00 to 23:59:59 of the same day. For example, a date of
                            // day D at 14:30 in Week view becomes D 00:00:00 to D 23:59:59.
                            ContentCalendalViewModel.View.ui_CalendarViewCtrl.ShowDate(selectedDate.Value);
                            if (ContentCalendalViewModel.View.ui_CalendarViewCtrl.SelectedView == eCalendarView.Month
                                || ContentCalendalViewModel.View.ui_CalendarViewCtrl.SelectedView == eCalendarView.Week)
                            {
                                DateTime? dateSelectionStart = new DateTime?((ContentCalendalViewModel.View.ui_CalendarViewCtrl.SelectedView != eCalendarView.Week) ? new DateTime(selectedDate.Value.Year, selectedDate.Value.Month, selectedDate.Value.Day) : new DateTime(selectedDate.Value.Year, selectedDate.Value.Month, selectedDate.Value.Day, 0, 0, 0));
                                DateTime dateValue = selectedDate.Value;
                                DateTime dateTime = new DateTime(dateValue.Year, selectedDate.Value.Month, selectedDate.Value.Day, 23, 59, 59);

                                ContentCalendalViewModel.View.ui_CalendarViewCtrl.DateSelectionStart = dateSelectionStart;
                                ContentCalendalViewModel.View.ui_CalendarViewCtrl.DateSelectionEnd = ((ContentCalendalViewModel.View.ui_CalendarViewCtrl.SelectedView == eCalendarView.Week) ? new DateTime?(dateTime) : dateSelectionStart);

                            }
                        }

                        break;
                    default:
                        break;
                }

                // Runs for every tab, after the view swap and before the navigator date is set.
                RefreshCountFields();
            
                this.SetNavigatorDate();

                // Raising this makes its getter run, which in turn raises the three per-type
                // filter visibilities.
                OnPropertyChanged("IsListingTypesVisibility");

                // init the movedOnWeekView
                _isMovedOnWeekView = false;
            }
        }

        /// <summary>
        /// Created on first read with a back-reference to this workspace. Because the tab and
        /// filter setters read it, the first such call creates it. The setter assigns no
        /// back-reference.
        /// </summary>
        private CalendarListViewModel _contentListViewModel;
        public CalendarListViewModel ContentListViewModel
        {
            get
            {
                if (_contentListViewModel == null)
                {
                    _contentListViewModel = new CalendarListViewModel();
                    _contentListViewModel.WorkSpaceViewModel = this;
                }
                return _contentListViewModel;

            }
            set { _contentListViewModel = value; OnPropertyChanged("ContentListViewModel"); }
        }

        /// <summary>
        /// Created lazily in the same way as the list view model, also with a back-reference. Its
        /// View may still be null, which the SelectedTabType setter checks for.
        /// </summary>
        private CalendarOutlookCtrlViewModel _calendarOutlookCtrlViewModelProperty;
        public CalendarOutlookCtrlViewModel ContentCalendalViewModel
        {
            get
            {
                if (_calendarOutlookCtrlViewModelProperty == null)
                {
                    _calendarOutlookCtrlViewModelProperty = new CalendarOutlookCtrlViewModel();
                    _calendarOutlookCtrlViewModelProperty.WorkSpaceViewModel = this;
                }
                return _calendarOutlookCtrlViewModelProperty;

            }
            set
            {
                _calendarOutlookCtrlViewModelProperty = value; OnPropertyChanged("ContentCalendalViewModel");
            }
        }
        #endregion Data Properties

        #region Logical Properties

        private CalendarItems _currentCalendarItems = null;
        /// <summary>
        /// Assigning raises no change notification. Bindings that depend on it, such as AccountList
        /// and the support-based visibility getters, update only when those properties are raised.
        /// </summary>
        public CalendarItems CurrentCalendarItems
        {
            get
            {
                return _currentCalendarItems;
            }
            set
            {
                _currentCalendarItems = value;
            }
        }

        private CalleVex.Widget.Calendar.Popup.CalendarItemsView _itemsView ;
        public CalleVex.Widget.Calendar.Popup.CalendarItemsView ItemsView
        {
            get
            { return _itemsView;}
            set
            {
            _itemsView = value;
            }
        }

        /// <summary>
        /// Both flags start false.
        /// </summary>
        bool _isD2dTransfer = false;

        bool _IsDeviceComboBoxEnabled = false;
        
        /// <summary>
        /// RelayCommand backing fields for date navigation, today, lunar, clearing the search, and
        /// going to, adding or deleting schedules.
        /// </summary>
        private RelayCommand _PreviousDateCommand;

        private RelayCommand _NextDateCommand;

        private RelayCommand _TodayCommand;

        private RelayCommand _LunarCommand;

        private RelayCommand _ClearSearchTextCommand;

        private RelayCommand _GotoScheduleCommand;

        private RelayCommand _AddScheduleCommand;

        private RelayCommand _DeleteScheduleCommand;
        
        /// <summary>
        /// RelayCommand backing fields grouped under the Device_ and PC_ prefixes.
        /// </summary>
        private RelayCommand _Device_SaveToPCCommand;

        private RelayCommand _Device_OutlookSyncCommand;

        private RelayCommand _Device_SendToDeviceCommand;

        private RelayCommand _PC_OpenFileCommand;

        private RelayCommand _PC_SaveToDeviceCommand;

        private RelayCommand _PC_SaveAsFileCommand;

        private RelayCommand _PC_SaveFileCommand;
        
        private RelayCommand _PC_SetLockReleaseCommand;

        /// <summary>
        /// Read by the SelectedTabType setter to decide whether to apply the week-range check. It
        /// is cleared at the end of every tab change that gets past the early return.
        /// </summary>
        bool _isMovedOnWeekView = false;
        
        #endregion Logical Properties

        /// <summary>
        /// _isDeviceTab is set before ContentType is read further down, since ContentType is
        /// derived from it. Assigning Month runs the full tab setter, which creates both child view
        /// models. Because the tab is already Month, _preSelectedTabType stays Month. For the PC
        /// content type, the lunar button starts unchecked and the search-result tab starts hidden.
        /// The account collection is created last.
        /// </summary>
        public CalendarWorkSpaceViewModel(IPimsWidget pimsWidget, string tabDisplayName, bool isDeviceTab)
            : base(pimsWidget)
        {
            this.PimsType = ePIMSAppType.CALENDAR;
            this._isDeviceTab = isDeviceTab;
            base.DisplayName = tabDisplayName;
            this._deviceProfileCategory = PROFILECATEGORY_DEVICE.DEVCAL;

            SelectedTabType = CalendarTab.Month;

            if (ContentType == ContentType.PC)
            {
                this.IsLunarButtonChecked = false;
                this.IsSearchResultTabVisibility = System.Windows.Visibility.Collapsed;
            }
            TextSearchCancelButtonVisibility = System.Windows.Visibility.Collapsed;

            _AccountList = new SyncAccountInfos();
        }

        /// <summary>
        /// Derived on each read: Device when the tab was built as a device tab, otherwise PC.
        /// </summary>
        public ContentType ContentType { get { return _isDeviceTab ? ContentType.Device : ContentType.PC; } }

        #region ButtonCommand
        #endregion ButtonCommand
        
        #region Outlook Properties

        /// <summary>
        /// Starts true.
        /// </summary>
        bool _saveButtonActive = true;

        #endregion Outlook Properties

        #region Outlook Commands

        /// <summary>
        /// Enable flags for the commands; each starts true.
        /// </summary>
        bool _CanPreviousDate = true;

        /// <summary>
        /// Public field that starts false.
        /// </summary>
        public bool _IsChangeStatus = false;

        bool _CanNextDate = true;

        bool _CanToday = true;

        bool _Device_CanLunar = true;

        bool _CanClearSearchTextCommand = true;

        bool _CanGotoScheduleCommand = true;

        bool _CanAddSchedule = true;

        bool _CanDeleteSchedule = true;

        /// <summary>
        /// Enable flags for the Device_ and PC_ commands; each starts true.
        /// </summary>
        bool _Device_CanSaveToPC = true;

        bool _Device_CanOutlookSync = true;

        bool _Device_CanSendToDevice = true;

        bool _PC_CanOpenFileCommand = true;

        bool _PC_CanSaveToDeviceCommand = true;

        /// <summary>
        /// Starts as an empty string.
        /// </summary>
        string _outFolderPath = "";
        #endregion Outlook Events
    }
}
