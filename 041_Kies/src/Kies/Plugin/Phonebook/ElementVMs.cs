/*
 * View models for phonebook contact elements: phone-number lists, anniversary dates shown in solar
 * or lunisolar form, group ordering, and multi-selection list state. TelNumVMs wraps the
 * List<TelNumbers> passed in. It filters that list during construction and afterwards copies
 * collection adds and removes back into it. EventEntryVM edits an EventDay whose Date is held as
 * an ordinary DateTime, while DateType (0 solar, 1 lunar, 2 lunar leap month) decides how that
 * date is shown and typed. The static converters translate between the two through an
 * EastAsianLunisolarCalendar that EventEntryVMs assigns to each item after it is built.
 * MultiDragListViewModelBase keeps Items, SelectedItems and the select-all flags in step with
 * ListView selection events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Kies.MVVM;
using System.Collections.Specialized;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Plugin.Phonebook
{
    public class TelNumVMs : ElementVMs
    {
        /// <summary>
        /// The same list instance the constructor receives, edited in place, so the caller sees the
        /// removals and any later additions.
        /// </summary>
        List<TelNumbers> _items;

        /// <summary>
        /// Leaves _items null and attaches no CollectionChanged handler, so changes to this
        /// instance are not copied anywhere.
        /// </summary>
        public TelNumVMs()
            : base()
        { }

        /// <summary>
        /// Source Items, Combo Items, Max Count, PropertyChanged EventHandler
        /// </summary>
        /// <param name="items"></param>
        /// <param name="types"></param>
        /// <param name="onItemPropertyChanged"></param>
        public TelNumVMs(List<TelNumbers> items, pbComboItems types, int MaxLength, PropertyChangedEventHandler onItemPropertyChanged, bool isSpeedDialSupport, Dictionary<string, bool> telCategorysupportShortCutDic, Dictionary<string, int> categoryMaxCntDic, Dictionary<string, int> telCategoryMaxLengthDic) : this() {
            // The cap is fixed at 14 whatever MaxLength is; MaxLength instead becomes each
            // number's length limit.
            MaxCount = 14;
            _items = items;
            if (items != null)
            {
                // for each category 
                Dictionary<string, int> tmpDic = null;
                // tmpDic is a working copy of the per-category quotas, so decrementing it leaves
                // the caller's categoryMaxCntDic untouched. It stays null when no quotas are
                // given, and the quota check below repeats the same condition before reading it.
                if (categoryMaxCntDic != null && categoryMaxCntDic.Count > 0)
                {
                    tmpDic = new Dictionary<string, int>();
                    foreach (KeyValuePair<string, int> item in categoryMaxCntDic)
                    {
                        if (!tmpDic.ContainsKey(item.Key))
                        {
                            tmpDic[item.Key] = item.Value;
                        }
                    }
                }
                // Entries to drop are collected here and removed after the loop, because a List
                // cannot be changed while foreach enumerates it.
                List<TelNumbers> toRemoves = new List<TelNumbers>();
                foreach (TelNumbers it in items)
                {
                    if (!it.IsEmpty)
                    {
                        TelItemVM tivm = new TelItemVM(it, types, MaxLength, onItemPropertyChanged, isSpeedDialSupport);

                        if (categoryMaxCntDic != null && categoryMaxCntDic.Count > 0 && tivm.TelType.Category != null && tmpDic.ContainsKey(tivm.TelType.Category))
                        {

                            // Post-decrement, so the test sees the count before it drops. With a
                            // quota of 2, the first number sees 2 and the second sees 1, and both
                            // are kept. The third sees 0 and is dropped from the view and from the
                            // source list.
                            if (tmpDic[tivm.TelType.Category]-- <= 0)
                            {
                                toRemoves.Add(it);
                                continue;
                            }
                        }
                        // A per-category length limit overrides the general MaxLength for numbers
                        // of that category.
                        if (telCategoryMaxLengthDic != null && telCategoryMaxLengthDic.Count > 0 && tivm.TelType.Category != null && telCategoryMaxLengthDic.ContainsKey(tivm.TelType.Category))
                        {
                            tivm.MaxLength = telCategoryMaxLengthDic[tivm.TelType.Category];
                        }
                        // This Add runs before the CollectionChanged handler is subscribed at the
                        // end of the constructor, so it does not append the number to _items a
                        // second time.
                        this.Add(tivm);

                        // A per-category shortcut setting overrides isSpeedDialSupport; when the
                        // setting is false, any assigned shortcut is reset to -1.
                        if (telCategorysupportShortCutDic != null && telCategorysupportShortCutDic.Count > 0 && tivm.TelType.Category != null && telCategorysupportShortCutDic.ContainsKey(tivm.TelType.Category))
                        {
                            tivm.IsSpeedDialSupport = telCategorysupportShortCutDic[tivm.TelType.Category];

                            if (tivm.IsSpeedDialSupport == false)
                            {
                                tivm.TelShortcut = -1;
                            }

                        }
                    }
                    else
                    {
                        // Empty numbers get no view model and are also stripped from the source
                        // list.
                        toRemoves.Add(it);
                    }
                }
                toRemoves.ForEach(delegate(TelNumbers item)
                {
                    items.Remove(item);
                }
                );
            }
            // The item handler is also attached to this collection's own PropertyChanged.
            if (onItemPropertyChanged != null)
            {
                this.PropertyChanged += onItemPropertyChanged;
            }
            // Subscribed last, so only changes made after construction are copied into _items.
            CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnCollectionChanged);
        }

        /// <summary>
        /// Keeps _items in step with this collection: the underlying TelNumbers of each added
        /// TelItemVM is appended, and that of each removed one is removed. Replace, Move and Reset
        /// actions are not copied.
        /// </summary>
        protected void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (TelItemVM newItem in e.NewItems)
                    {
                        _items.Add(newItem.Item);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (TelItemVM oldItem in e.OldItems)
                    {
                        _items.Remove(oldItem.Item);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// DateType here means 0 solar, 1 lunar and 2 lunar leap month; Date always holds the actual
    /// calendar day, and DateType only changes how that day is read and written.
    /// </summary>
    public class EventEntryVM : CommonTypeElementVM<EventDay>
    {
        private RelayCommand _EventTypeChangeCommand;
        public ICommand EventTypeChangeCommand
        {
            get
            {
                if (_EventTypeChangeCommand == null)
                {
                    // Built on first access and reused; it toggles between the solar and lunar
                    // reading of the date.
                    _EventTypeChangeCommand = new RelayCommand(param => OnEventTypeChange());
                }
                return _EventTypeChangeCommand;
            }
        }

        private System.Globalization.EastAsianLunisolarCalendar _lunarCalendar;
        /* 장치날짜(SIM Card)에 표시되는 음력데이터를 양력으로 변환시 날짜가 2달 적어지지 않도록 전날로 적용되도록 함
         * 2010-01-01 --> 2009-11-01 ==> 2010-01-01 --> 2009-12-01로 변경되도록 개선
         * */
        public static string SolarDateTimeToLunarDateTimeString(DateTime dateTime, System.Globalization.EastAsianLunisolarCalendar lunarCalendar)
        {
            // Dates outside the calendar's supported range are clamped to the nearest bound,
            // because the calendar's Get methods throw ArgumentOutOfRangeException outside that
            // range.
            if (dateTime < lunarCalendar.MinSupportedDateTime)
            {
                dateTime = lunarCalendar.MinSupportedDateTime;
            }
            if (dateTime > lunarCalendar.MaxSupportedDateTime)
            {
                dateTime = lunarCalendar.MaxSupportedDateTime;
            }

            int year = lunarCalendar.GetYear(dateTime);
            int month = lunarCalendar.GetMonth(dateTime);
            int day = lunarCalendar.GetDayOfMonth(dateTime);

            // In a leap year GetMonth counts the leap month as a month of its own, giving 1 to 13,
            // and GetLeapMonth returns its position. Shifting every month from that position on
            // down by one restores the 1-12 label. For example, if GetLeapMonth gives 6, then
            // month 5 and month 6 (the leap fifth month) both print as 05, and month 7 prints as
            // 06. The leap flag itself is not in the string; IsLeapMonth supplies it.
            if (lunarCalendar.IsLeapYear(year))
            {
                int leapMonth = lunarCalendar.GetLeapMonth(year);
                if (month >= leapMonth)
                {
                    month--;
                }
            }

            return String.Format("{0:D4}-{1:D2}-{2:D2}", year, month, day);
        }

        public static bool IsLeapMonth(DateTime dateTime, System.Globalization.EastAsianLunisolarCalendar lunarCalendar)
        {
            // An out-of-range date is replaced by the current time rather than clamped, so the
            // answer then describes today's lunar month.
            DateTime newDateTime = dateTime;
            if (
                (lunarCalendar.MaxSupportedDateTime < newDateTime) ||
                (newDateTime < lunarCalendar.MinSupportedDateTime)
                )
            {
                newDateTime = DateTime.Now;
            }
            int year = lunarCalendar.GetYear(newDateTime);
            int month = lunarCalendar.GetMonth(newDateTime);

            return lunarCalendar.IsLeapMonth(year, month);
        }

        /* 장치날짜(SIM Card)에 표시되는 음력데이터를 음력으로 변환시 날짜가 2달 적어지지 않도록 전날로 적용되도록 함
        *  2010-01-01(음력) --> 2009-11-01(음력) ==> 2010-01-01(음력) --> 2009-12-01(음력)로 변경되도록 개선하고 나머지는 무시하도록 함 */
        public static DateTime LunarDateTimeStringToSolarDateTime(int year, int month, int day, bool isLeapMonth, System.Globalization.EastAsianLunisolarCalendar lunarCalendar)
        {
            // The inverse of SolarDateTimeToLunarDateTimeString: it takes a 1-12 month plus a leap
            // flag and restores the calendar's 1-13 numbering before converting. In a year without
            // a leap month, the month passes through unchanged and the flag is ignored.
            if (lunarCalendar.GetMonthsInYear(year) > 12)
            {
                int leapMonth = lunarCalendar.GetLeapMonth(year);

                // With the leap month at position 6: month 5 with no flag stays 5, month 5 with
                // the flag becomes 6, and month 6 or later shifts up by one. ToDateTime throws
                // ArgumentOutOfRangeException for a day that the month lacks.
                if (month > leapMonth - 1 || (month == leapMonth - 1 && isLeapMonth != false))
                {
                    return lunarCalendar.ToDateTime(year, month + 1, day, 0, 0, 0, 0);
                }
            }
            return lunarCalendar.ToDateTime(year, month, day, 0, 0, 0, 0);
        }

        /// <summary>
        /// LunarCalendar is not set here; the owning EventEntryVMs assigns it.
        /// </summary>
        public EventEntryVM(EventDay item, pbComboItems types, PropertyChangedEventHandler onItemPropertyChanged)
            : base(item, types, onItemPropertyChanged)
        {
        }

        /// <summary>
        /// Switches between the solar and lunar reading of the same stored Date; Date itself is not
        /// changed, so the text becomes that same day written in the other calendar. Switching to
        /// lunar picks 2 when Date falls in a leap month, and 1 otherwise.
        /// </summary>
        private void OnEventTypeChange()
        {
            if (IsEventLunar)
            {
                _item.DateType = 0;
            }
            else
            {
                if (IsLeapMonth(_item.Date, LunarCalendar))
                {
                    _item.DateType = 2;
                }
                else
                {
                    _item.DateType = 1;
                }
            }

            // The DateType change alters every derived text and flag, so all of them are
            // re-announced.
            OnPropertyChanged(new string[] { "EventText", "DisplayEvent", "IsEventLeap", "IsEventLunar" });
        }

        /// <summary>
        /// The getter formats Date according to DateType, and on every read it also refreshes
        /// _item.DateTimeString.
        /// </summary>
        public string EventText
        {
            get
            {
                // MinValue marks a cleared date and yields null text.
                if (_item.Date == DateTime.MinValue)
                {
                    return null;
                }
                string ret = null;
                /* 음력은 날짜데이터가 설정되면 Lunar 결과가 음력입니다.
                 * 장치에서 음력날짜를 보낼 때 Chinese Lunisoloar Calendar Format 으로 날짜를 보내기 때문에 Lunar로 나타내지 못합니다.
                 * 2010-01-01 음력이 설정되면... 표시는 2010-01-01으로 나타내지만 실제 날짜 데이터는 2010-02-14 로 저장됩니다. 
                 * Chinese Lunisolar Calendar Support Table 방식으로 이를 구분해야 합니다.
                 * */
                switch (_item.DateType)
                {
                    case 0:
                        ret = _item.Date.ToString("yyyy-MM-dd");
                        break;
                    case 1:
                    case 2:
                        ret = SolarDateTimeToLunarDateTimeString(_item.Date, LunarCalendar);
                        break;
                    // Any other DateType yields null text.
                    default:
                        break;
                }
                SetDateTimeString();
                return ret;
            }
            set
            {
                // An empty string then fails the pattern below, so MinValue is also what gets
                // stored at the end.
                if (string.IsNullOrEmpty(value))
                {
                    /* Event 날짜 클리어시 DateTime.MinValue (이는 처리를 위한 cutoff)로 설정 */
                    _item.Date = DateTime.MinValue;
                }
                DateTime tmpDateTime = DateTime.MinValue;
                // Accepts year-month-day with a year of one to four digits, a month from 1 to 12
                // and a day up to 31, with or without leading zeros and with optional surrounding
                // whitespace. For example, " 2010-1-05 " gives 2010, 1 and 5. Text that does not
                // match stores MinValue.
                System.Text.RegularExpressions.Match cutoffMatcher =
                    System.Text.RegularExpressions.Regex.Match(
                        value,
                        @"^\s*([0-9]{4}|[0-9]{3}|[0-9]{2}|[0-9])-(1[0-2]|0[1-9]|[1-9])-([0-2][0-9]|3[0-1]|[1-9])\s*$"
                        );
                if (cutoffMatcher.Success)
                {
                    int year = int.Parse(cutoffMatcher.Groups[1].ToString());
                    int month = int.Parse(cutoffMatcher.Groups[2].ToString());
                    int day = int.Parse(cutoffMatcher.Groups[3].ToString());

                    /* 장치날짜(SIM Card)에 표시되는 음력데이터를 양력으로 변환시 날짜가 2달 적어지지 않도록 전날로 적용되도록 함
                    *  2010-01-01 --> 2009-11-01 ==> 2010-01-01 --> 2009-12-01로 변경되도록 개선
                    */
                    try
                    {
                    // For solar dates the whole text is reparsed with DateTime.TryParse under the
                    // current culture; the lunar types convert the captured numbers through the
                    // calendar.
                    switch (_item.DateType)
                    {
                        case 0:
                            if (!DateTime.TryParse(value, out tmpDateTime))
                            {
                                tmpDateTime = DateTime.MinValue;
                            }
                            break;

                        case 1:
                            tmpDateTime = LunarDateTimeStringToSolarDateTime(
                                year, month, day, false, LunarCalendar
                                );
                            break;

                        case 2:
                            tmpDateTime = LunarDateTimeStringToSolarDateTime(
                                year, month, day, true, LunarCalendar
                                );
                            break;

                        default:
                            break;
                    }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // A day the lunar month does not have makes ToDateTime throw, and the date
                        // is then cleared to MinValue.
                        tmpDateTime = DateTime.MinValue;
                    }

                }

                // Stored even when parsing failed, so invalid input clears the date.
                _item.Date = tmpDateTime;
                SetDateTimeString();

                /* 아래의 필드에 설정 로직을 변경했으므로... 값이 바뀌었음을 알려 줄 필요가 있음 */
                OnPropertyChanged(new string[] { "EventText", "DisplayEvent", "EventLunar", "EventSunny" });
            }
        }

        /// <summary>
        /// The calendar is passed only for the lunar types; solar dates pass null.
        /// </summary>
        private void SetDateTimeString()
        {
            _item.DateTimeString = PhonebookParseHelper.GetDateTimeStringWithDateTimeAndCalnedar(
                _item.Date, _item.DateType,
                (_item.DateType == 0) ? null : LunarCalendar
                );
        }

        public string EventInitial
        {
            get
            {
                if (_item.Date != DateTime.MinValue)
                {
                    return this.EventText;
                }
                // 객체를 최초로 보유하고 있는 경우 값이 MinValue 이며 
                // this.EventText 는 TextBox 에서 초기값을 가져가 EventDay 에 MinValue를 저장함
                // 항목이 없는 상태에서 Cutoff를 처리하므로 예기치 못한 상황이 벌어짐
                return null;
            }
        }

        public string DisplayEvent
        {
            get
            {
                return EventText;
            }
        }

        /// <summary>
        /// Always the lunar reading of Date, whatever DateType is; the setter discards its value.
        /// </summary>
        public string EventLunar
        {
            get
            {
                return SolarDateTimeToLunarDateTimeString(_item.Date, LunarCalendar);
            }
            set
            {
                // nop
            }
        }

        /// <summary>
        /// Always the solar yyyy-MM-dd form of Date, whatever DateType is; the setter discards its
        /// value.
        /// </summary>
        public string EventSunny
        {
            get
            {
                return _item.Date.ToString("yyyy-MM-dd");
            }
            set
            {
                // nop
            }
        }

        public bool IsEventLunar
        {
            get
            {
                return (_item.DateType == 1) || (_item.DateType == 2);
            }
            // Setting true always gives 1, so an earlier leap flag (2) is cleared; setting false
            // gives 0.
            set
            {
                _item.DateType = ((value == true) ? 1 : 0);
                OnPropertyChanged("IsEventLunar");
            }
        }
        public bool IsEventLeap
        {
            get
            {
                return (_item.DateType == 2);
            }
            // Clearing the leap flag keeps the calendar choice: 2 drops to 1, while 1 and 0 stay
            // as they are.
            set
            {
                if (value == true)
                {
                    _item.DateType = 2;
                }
                else
                {
                    if (this.IsEventLunar)
                    {
                        _item.DateType = 1;
                    }
                    else
                    {
                        _item.DateType = 0;
                    }
                }
                OnPropertyChanged("IsEventLeap");
            }
        }

        public bool IsCurrentEventHaveLeap { get; set; }


        /// <summary>
        /// Must be assigned before any lunar conversion or any read of EventLunar. EventEntryVMs
        /// sets it on each item after its base constructor has built them.
        /// </summary>
        public System.Globalization.EastAsianLunisolarCalendar LunarCalendar
        {
            get
            {
                return _lunarCalendar;
            }
            set
            {
                _lunarCalendar = value;
            }
        }

        public override string ToString()
        {
            return DisplayEvent;
        }

        /// <summary>
        /// Empty when Date falls on 0001-01-01, the day of DateTime.MinValue, which marks a cleared
        /// event.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                DateTime date_temp = _item.Date;

                if (date_temp.ToString().Length > 0)
                    return _item.Date.ToString("yyyy-MM-dd") == "0001-01-01";
                else
                    return true;
            }
        }
    }

    public class EventEntryVMs : CommonTypeElementVMs<EventDay>
    {
        public EventEntryVMs()
            : base()
        { }

        /// <summary>
        /// The base constructor builds the items through CreateInstance; the calendar is then given
        /// to every EventEntryVM in Items.
        /// </summary>
        public EventEntryVMs(
            List<EventDay> items, pbComboItems types, int maxCount, PropertyChangedEventHandler onItemPropertyChanged,
            System.Globalization.EastAsianLunisolarCalendar lunarCalendar
        )
            : base(items, types, maxCount, onItemPropertyChanged)
        {
            if (this.Items != null)
            {
                /* Lunisolar Calendar는 이곳에서 기본 Calendar를 설정해줌 */
                foreach (ElementVM eitem in this.Items)
                {
                    EventEntryVM item = eitem as EventEntryVM;
                    if (item != null)
                    {
                        item.LunarCalendar = lunarCalendar;
                    }
                }
            }
        }

        /// <summary>
        /// Factory override, so the base collection creates EventEntryVM items.
        /// </summary>
        internal override ElementVM CreateInstance(EventDay item, pbComboItems types, PropertyChangedEventHandler onItemPropertyChanged)
        {
            return new EventEntryVM(item, types, onItemPropertyChanged);
        }
    }
    /// <summary>
    /// Plain holder for a single public email-count field.
    /// </summary>
    public class SIMCurrentDataCountCheck
    {
        public int maxEmailCount;

        public SIMCurrentDataCountCheck()
        {
        }
    }

    public class CustomGroupListComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Puts the not-assigned group first and orders the rest by Name using string.CompareTo,
        /// which is culture-sensitive. Two not-assigned groups compare equal before their names are
        /// read. Arguments that are not PhonebookGroupViewModel make the casts throw
        /// InvalidCastException.
        /// </summary>
        public int Compare(object x, object y)
        {
            PhonebookGroupViewModel gofx = (PhonebookGroupViewModel)x;
            PhonebookGroupViewModel gofy = (PhonebookGroupViewModel)y;

            if (gofx._item.IsNotAssigned)
            {
                if (!gofy._item.IsNotAssigned)
                {
                    return -1;
                }
                else
                {
                    /* NotAssigned 일때에만 Group Name 을 Null 설정하므로 만약 두 값 모두 Null 이면
                     * 아래의 process 에서 예외 처리 필요 */
                    return 0;
                }
            }

            if (gofy._item.IsNotAssigned)
            {
                return 1;
            }

            return gofx.Name.CompareTo(gofy.Name);
        }
    }

    public class MultiDragListViewModelBase<T> : ViewModelBase
    {
        /// <summary>
        /// Both collections start empty. Selection events later replace SelectedItems with the
        /// ListView's own SelectedItems list, so it need not stay an ObservableCollection&lt;T&gt;.
        /// </summary>
        public MultiDragListViewModelBase()
        {
            Items = new ObservableCollection<T>();
            SelectedItems = new ObservableCollection<T>();
        }

        private ObservableCollection<T> _items;
        /// <summary>
        /// Gets or sets the collection of items that is displayed in the control.
        /// </summary>
        public ObservableCollection<T> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        private System.Collections.IList _selectedItems;
        /// <summary>
        /// Gets or sets a value indicating the selected items in the control.
        /// </summary>
        public virtual System.Collections.IList SelectedItems
        {
            get
            {
                return _selectedItems;
            }
            set
            {
                _selectedItems = value;
                OnPropertyChanged("SelectedItems");
            }
        }

        private T _selectedItem;
        /// <summary>
        /// Gets or sets an item indicating the selected item in the control.
        /// </summary>
        public virtual T SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        private bool _isAllSelected = false;
        public bool IsAllSelected
        {
            get
            {
                return _isAllSelected;
            }
            set
            {
                _isAllSelected = value;
                OnPropertyChanged("IsAllSelected");
            }
        }

        private bool _isAllSelectedInMergeListView = false;
        public bool IsAllSelectedInMergeListView
        {
            get
            {
                return _isAllSelectedInMergeListView;
            }
            set
            {
                _isAllSelectedInMergeListView = value;
                OnPropertyChanged("IsAllSelectedInMergeListView");
            }
        }

        private RelayCommand _SelectionChangedCommmand;
        public ICommand SelectionChangedCommmand
        {
            get
            {
                if (_SelectionChangedCommmand == null)
                {
                    // The command parameter is passed straight to the handler and is expected to
                    // be the SelectionChangedEventArgs; CanExecute always returns true.
                    _SelectionChangedCommmand = new RelayCommand(
                        SelectionChangedCommmand_Execute,
                        param => true
                        );
                }

                return _SelectionChangedCommmand;
            }
        }

        /// <summary>
        /// While set, selection events still update the select-all flags but no longer replace
        /// SelectedItems.
        /// </summary>
        protected bool _blockSelectionChanged;
        /// <summary>
        /// Recomputes the select-all flags from the ListView that raised the event: a
        /// MultiDragListView drives IsAllSelected, and any other ListView drives
        /// IsAllSelectedInMergeListView.
        /// </summary>
        public virtual void SelectionChangedCommmand_Execute(object sender)
        {
            System.Windows.Controls.SelectionChangedEventArgs e = sender as System.Windows.Controls.SelectionChangedEventArgs;
            if (e != null)
            {
                System.Windows.Controls.ListView listView = e.OriginalSource as System.Windows.Controls.ListView;
                if (listView != null)
                {
                    // An empty list never counts as all selected.
                    if (listView.Items != null && listView.Items.Count == 0)
                    {
                        if (listView is Kies.UI.Controls.MultiDragListView)
                        {
                            this.IsAllSelected = false;
                        }
                        else
                        {
                            this.IsAllSelectedInMergeListView = false;
                        }
                    }
                    else if (listView.Items.Count == listView.SelectedItems.Count)
                    {
                        if (listView is Kies.UI.Controls.MultiDragListView)
                        {
                            this.IsAllSelected = true;
                        }
                        else
                        {
                            this.IsAllSelectedInMergeListView = true;
                        }
                    }
                    else
                    {
                        // A partial selection clears the flag only when it is set, which avoids a
                        // redundant change notification.
                        if (listView is Kies.UI.Controls.MultiDragListView)
                        {
                            if (this.IsAllSelected)
                            {
                                this.IsAllSelected = false;
                            }
                        }
                        else
                        {
                            if (this.IsAllSelectedInMergeListView)
                            {
                                this.IsAllSelectedInMergeListView = false;
                            }
                        }
                    }

                    if (this._blockSelectionChanged)
                    {
                        return;
                    }

                    // SelectedItems becomes the control's live selection list rather than a copy,
                    // so later selection changes in the control show through it.
                    var container = listView.SelectedItems;
                    this.SelectedItems = container;
                }
            }
            else
            {
                if (this._blockSelectionChanged)
                {
                    return;
                }

                System.Windows.Controls.SelectionChangedEventArgs dropEvent = sender as System.Windows.Controls.SelectionChangedEventArgs;
                if (dropEvent != null)
                {
                    Kies.UI.Controls.MultiDragListView multiListView = dropEvent.Source as Kies.UI.Controls.MultiDragListView;
                    if (multiListView != null)
                    {
                        this.SelectedItems = multiListView.SelectedItems;
                    }
                }
            }
        }
    }
}
