/*
 * Combo box for picking a time of day, shown as "marker hh:mm" with localized AM/PM markers. Hour
 * and Minute hold 24-hour values, and setting either one rewrites Text through SetCurrentTime.
 * Typed text is limited to digits, Tab and shifted Oem1. It is parsed on Enter or focus loss into
 * Hour and Minute. When parsing fails, the current clock time is shown instead. The drop-down
 * holds 48 half-hour slots, starting at midnight for a start picker or at the time of the sibling
 * "ui_startTime" picker for an end picker. A committed change is signalled by setting
 * TimeChangedCompleted to true and then straight back to false.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Input;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Handlers are attached on the first Loaded and removed on Unloaded; _isLoaded stops a second
    /// Loaded from attaching them twice.
    /// </summary>
    public class TimePicker : ComboBox
    {
        /// <summary>
        /// Becomes true on the first key press or drop-down opening and is never reset. From then
        /// on SetTime parses Text instead of the Hour and Minute values.
        /// </summary>
        private bool inPutChanged = false;
        /// <summary>
        /// Editable text box found in the template on load; it stays null before Loaded, and the
        /// Enter path uses it without a check.
        /// </summary>
        private TextBox _part_EditBox;

        // Flag for checking time changed event on alart scheduler
        private bool _IsComparedWithStartTime = false;        

        /// <summary>
        /// Scroll viewer inside the drop-down; it is looked up only for an EndTime picker.
        /// </summary>
        private ScrollViewer sv = null;

        private bool _isLoaded = false;
                             
        private static void TimeChangedCompletedPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {            
            var oldvalue = e.OldValue;
            var newvalue = e.NewValue;
            
        }

        /// <summary>
        /// Rests at false. Listeners see a commit as the change to true, which is immediately
        /// followed by a change back to false.
        /// </summary>
        public bool TimeChangedCompleted
        {
            get
            {
                return (Boolean)GetValue(TimeChangedCompletedProperty);
            }
            set
            {
                SetValue(TimeChangedCompletedProperty, value);
            }
        }

        /// <summary>
        /// The default is read once, when the type is initialized, so every instance shares the
        /// hour at that moment rather than the hour of its own creation.
        /// </summary>
        private static readonly DependencyProperty HourProperty = DependencyProperty.Register(
            "Hour",
            typeof(Int32),
            typeof(TimePicker),
            new PropertyMetadata(DateTime.Now.Hour, HourPropertyChanged));

        private static readonly DependencyProperty MinuteProperty = DependencyProperty.Register(
            "Minute",
            typeof(Int32),
            typeof(TimePicker),
            new PropertyMetadata(DateTime.Now.Minute, MinutePropertyChanged));

        private static readonly DependencyProperty TypeOfTimePickerProperty = DependencyProperty.Register(
            "TypeOfTimePicker",
            typeof(TimePickerTypes),
            typeof(TimePicker),
            new PropertyMetadata(TimePickerTypes.StartTime));

        private static readonly DependencyProperty TimeChangedCompletedProperty = DependencyProperty.Register(
            "TimeChangedCompleted",
            typeof(bool),
            typeof(TimePicker),
            new PropertyMetadata(false, TimeChangedCompletedPropertyChanged));
        

        /// <summary>
        /// Passes changes made through the dependency property, such as from a binding, on to the
        /// CLR setter so that Text is rewritten. The setter stores the same value again, which
        /// raises no further change, so the loop ends.
        /// </summary>
        private static void HourPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;
            (sender as TimePicker).Hour = (Int32)e.NewValue;
        }

        /// <summary>
        /// 24-hour value. The setter also clears the failed-parse state and rewrites Text, so
        /// setting Minute and then Hour renders the text twice.
        /// </summary>
        public Int32 Hour
        {
            get { return (Int32)GetValue(HourProperty); }
            set
            {
                SetValue(HourProperty, value);
                isValidationSuccess = true;
                SetCurrentTime();
            }
        }

        public Int32 Minute
        {
            get { return (Int32)GetValue(MinuteProperty); }
            set
            {
                SetValue(MinuteProperty, value);
                isValidationSuccess = true;
                SetCurrentTime();
            }
        }

        /// <summary>
        /// StartTime lists slots from midnight; EndTime lists slots from the start picker's time.
        /// </summary>
        public enum TimePickerTypes 
        {
            StartTime,
            EndTime
        }

        public TimePickerTypes TypeOfTimePicker
        {
            get { return (TimePickerTypes)GetValue(TypeOfTimePickerProperty); }
            set
            {
                SetValue(TypeOfTimePickerProperty, value);                
            }
        }

        private static void MinutePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;
            (sender as TimePicker).Minute = (Int32)e.NewValue;
        }

        /// <summary>
        /// False after the last parse failed. SetCurrentTime then shows the current clock time
        /// instead of Hour and Minute.
        /// </summary>
        bool isValidationSuccess = true;
        public TimePicker()
        {
            Loaded += new RoutedEventHandler(TimePicker_Loaded);
            Unloaded += new RoutedEventHandler(TimePicker_Unloaded);
        }
       
        void TimePicker_Unloaded(object sender, RoutedEventArgs e)
        {
            _isLoaded = false;
            this.KeyDown -= new System.Windows.Input.KeyEventHandler(TimePicker_KeyDown);
            this.LostFocus -= new RoutedEventHandler(le);
            if (null != sv)
                sv.ScrollChanged -= new ScrollChangedEventHandler(sv1_ScrollChanged);
            this.SelectionChanged -= new SelectionChangedEventHandler(TimePicker_SelectionChanged);

            if (null != _part_EditBox)
            {
                _part_EditBox.LostFocus -= new RoutedEventHandler(Part_EditBox_LostFocus);
            }
        }

        /// <summary>
        /// SetTime runs before SetItems so that the text is normalized before SetItems reads it to
        /// pick the selected slot.
        /// </summary>
        void TimePicker_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_isLoaded)
            {               
                _isLoaded = true;
                SetTime();

                this.KeyDown += new KeyEventHandler(TimePicker_KeyDown);
                this.LostFocus += new RoutedEventHandler(le);
                this.SelectionChanged += new SelectionChangedEventHandler(TimePicker_SelectionChanged);

                SetItems();

                // The first TextBox in the visual tree is taken as the editable part.
                _part_EditBox = VisualTreeSearch.GetDescendantByType(this, typeof(TextBox)) as TextBox;
                if (null != _part_EditBox)
                {
                    _part_EditBox.LostFocus += new RoutedEventHandler(Part_EditBox_LostFocus);
                }


                if (TypeOfTimePicker == TimePicker.TimePickerTypes.EndTime)
                {
                    Popup pop = VisualTreeSearch.GetDescendantByName(this, "PART_Popup") as Popup;
                    try
                    {
                        // Expects the popup's content to be Border, then Border, then
                        // ScrollViewer. Any other shape throws inside the try block, which leaves
                        // sv null and no scroll handler attached.
                        sv = ((((pop.Child as Border).Child as Border).Child)) as ScrollViewer;
                        if (null != sv)
                        {
                            
                            sv.ScrollChanged += new ScrollChangedEventHandler(sv1_ScrollChanged);
                        }
                    }
                    catch { }
                }
            }
        }

        void sv1_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // When the end list scrolls to a vertical offset of exactly 1.0, it is moved back to
            // the top.
            if (null != sv && sv.VerticalOffset == 1.0)
            {
                sv.ScrollToVerticalOffset(0);
            }
        }

        void TimePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Acts only when one item replaces another; a first selection with nothing removed is
            // ignored.
            if (e.AddedItems.Count > 0 && e.RemovedItems.Count > 0)
            {
                if (null == _part_EditBox) return;
                
                DateTime datetime;

                // If the item text does not parse, Hour and Minute keep their values, but the edit
                // box still shows the item text.
                if (DateTime.TryParse(e.AddedItems[0].ToString(), out datetime))
                {
                    Minute = datetime.Minute;
                    Hour = datetime.Hour;
                    SetTime();
                }

                _part_EditBox.Text = e.AddedItems[0].ToString();
                // The focus-loss handler is detached during the pulse, so focus changes caused by
                // listeners do not queue a second pulse.
                _part_EditBox.LostFocus -= Part_EditBox_LostFocus;
                TimeChangedCompleted = true;
                TimeChangedCompleted = false;
                _part_EditBox.LostFocus += Part_EditBox_LostFocus;

                // Scheduler 시간 비교를 위해 추가
                _IsComparedWithStartTime = true;
            }
        }

        /// <summary>
        /// Deferred to ContextIdle so that it runs after pending input and selection work. It
        /// pulses only if no Enter or selection has pulsed since, then clears the flag so the next
        /// focus loss pulses again.
        /// </summary>
        private void Part_EditBox_LostFocus(object sender, RoutedEventArgs e)
        {            
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(
               delegate()
               {
                   if (!_IsComparedWithStartTime)
                   {
                       TimeChangedCompleted = true;
                       TimeChangedCompleted = false;
                   }
                   _IsComparedWithStartTime = false;

               }));
            
        }

        /// <summary>
        /// Digits, Tab, Enter and shifted Oem1 pass through; every other key is marked handled.
        /// </summary>
        void TimePicker_KeyDown(object sender, KeyEventArgs e)
        {            
            // Any key, even a rejected one, switches SetTime to parsing the typed text.
            inPutChanged = true;            

            if (IsNumKey(e.Key) || e.Key == Key.Enter)
            {
                if (e.Key == Key.Enter)
                {
                    // Parses the typed text into Hour and Minute and rewrites it in canonical form
                    // before the commit pulse.
                    SetTime();                   

                    // BEGIN - SCH_TIME_PICKER_CRASH_ISSUE
                    // Commit current text before event calling.
                    _part_EditBox.LostFocus -= Part_EditBox_LostFocus;
                    TimeChangedCompleted = true;
                    TimeChangedCompleted = false;

                    // Scheduler 시간 비교 추가
                    _IsComparedWithStartTime = true;

                    _part_EditBox.LostFocus += Part_EditBox_LostFocus;
                    // END - SCH_TIME_PICKER_CRASH_ISSUE     

                    e.Handled = true;
                }
                else if (e.Key != Key.Tab)
                {
                    // A typed digit clears the suppression, so the next focus loss pulses. Tab is
                    // excluded, so tabbing away right after Enter does not pulse a second time.
                    _IsComparedWithStartTime = false;
                }
                return;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Runs on every opening, so an end list rebuilt here follows any change made to the start
        /// picker.
        /// </summary>
        void pop_Opened(object sender, EventArgs e)
        {            
            inPutChanged = true;
            SetTime();
            SetItems();
        }

        private bool IsNumKey(Key key)
        {
            // Tab is counted as allowed here, which lets it reach the branch in the KeyDown
            // handler.
            if ((Key.D0 <= key && key <= Key.D9) || (Key.NumPad0 <= key && key <= Key.NumPad9) || (key == Key.Tab))
                return true;

            // Shift with Oem1 is the colon on US layouts.
            if (key == Key.Oem1)
            {
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                    return true;
                else return false;
            }
            else return false;
        }

        /// <summary>
        /// Turns a 12-hour value into 24-hour form using the trimmed marker text. For example, hour
        /// 3 with the PM marker gives 15, and hour 12 with the AM marker gives 0. Any other hour of
        /// 12 or more is returned unchanged.
        /// </summary>
        private int isAMPM(string ampm, int hour)
        {
            if (hour < 12)
            {
                if (ampm.Trim() == Res.SCH_PM.ToString())
                {
                    hour += 12;
                }
            }
            else
            {
                if (hour == 12)
                {
                    // SCH_PM 이면 12:00 PM
                    if (ampm.Trim() == Res.SCH_AM.ToString())
                    {
                        // SCH_AM 이면 0:00 AM
                        hour = 00;
                    }
                    // 기본은 12:00 PM 유지
                }                
            }

            return hour;
            
        }

        /// <summary>
        /// Accepts two shapes. With a colon, the text must split into exactly two parts: digits are
        /// taken from each part, and the marker is the whole text without digits or colon. For
        /// example, "PM 03:45" gives 3 and 45, then 15:45. Without a colon, the digits must be 3
        /// long ("930" gives 9:30) or 4 long ("1130" gives 11:30). Any other shape sets
        /// isValidationSuccess to false and leaves Hour and Minute unchanged.
        /// </summary>
        private void stringTimeValidation(string strTime)
        {
            int hour = 0;
            int minute = 0;

            if (strTime.Contains(":"))
            {
                string[] times = strTime.Split(':');

                if (times.Length == 2)
                {
                    if (times[0].ToString().Trim() != "" && times[1].ToString().Trim() != "")
                    {
                        string stringFirstTime = Regex.Replace(times[0].ToString(), @"\D", "");
                        string stringSecTime = Regex.Replace(times[1].ToString(), @"\D", "");
                        // Taken from the whole text, so the colon is kept here and removed on the
                        // next step.
                        string ampm = Regex.Replace(strTime, @"\d", "");

                        if (ampm.Contains(":"))
                            ampm = ampm.Replace(":", "");

                        if (!String.IsNullOrEmpty(stringFirstTime) && !String.IsNullOrEmpty(stringSecTime))
                        {
                            if (!int.TryParse(stringFirstTime, out hour) || !int.TryParse(stringSecTime, out minute))
                            {
                                isValidationSuccess = false;
                                return;
                            }

                            int TimeFormatChanged = isAMPM(ampm.Trim(), hour);

                            stringTimeCheck(TimeFormatChanged, int.Parse(stringSecTime));
                        }
                        else
                            isValidationSuccess = false;
                    }
                    else
                    {
                        isValidationSuccess = false;
                    }
                }
                else
                {
                    isValidationSuccess = false;
                }
            }
            else
            {
                string stringTime = Regex.Replace(strTime, @"\D", "");
                string ampmNum = Regex.Replace(strTime, @"\d", "");

                if (stringTime.Length == 3)
                {
                    hour = int.Parse(stringTime.Substring(0, 1));
                    minute = int.Parse(stringTime.Substring(1, 2));

                    int TimeFormatChanged = isAMPM(ampmNum, hour);

                    stringTimeCheck(TimeFormatChanged, minute);
                }
                else if (stringTime.Length == 4)
                {
                    hour = int.Parse(stringTime.Substring(0, 2));
                    minute = int.Parse(stringTime.Substring(2, 2));

                    int TimeFormatChanged = isAMPM(ampmNum, hour);

                    stringTimeCheck(TimeFormatChanged, minute);
                }
                else
                    isValidationSuccess = false;
            }
        }

        /// <summary>
        /// Writes Hour and Minute only when the hour is 0–24 and the minute is 0–59. Each write
        /// rewrites Text.
        /// </summary>
        private void stringTimeCheck(int firstTime, int secTime)
        {
            if (firstTime >= 0 && firstTime <= 24)
            {
                if (secTime >= 0 && secTime <= 59)
                {
                    Hour = firstTime;
                    Minute = secTime;
                    isValidationSuccess = true;
                }
                else
                    isValidationSuccess = false;
            }
            else
                isValidationSuccess = false;
        }

        /// <summary>
        /// Hours 0–11 and 24 give the AM marker; hours 12–23 give the PM marker.
        /// </summary>
        private string ConvertAmPm(int hour)
        {
            if (hour < 12 || hour == 24)
                return Res.SCH_AM;
            else
                return Res.SCH_PM;
        }

        /// <summary>
        /// Before any typing, Hour and Minute are checked in "9:5" form: a colon with no marker, so
        /// the hour stays as it is. SetCurrentTime then renders, for example, "AM 09:05".
        /// </summary>
        private void SetTime()
        {            
            if (inPutChanged)
            {                
                stringTimeValidation(Text);
            }
            else
            {                
                stringTimeValidation(Hour.ToString() + ":" + Minute.ToString());
            }

            SetCurrentTime();
        }

        private void SetCurrentTime()
        {
            string tempHour = "";
            string tempMinute = "";
            string strAmPm = "";

            if (isValidationSuccess)
            {
                tempHour = Hour.ToString();
                tempMinute = Minute.ToString();
                strAmPm = ConvertAmPm(Hour);
            }
            else
            {
                tempHour = DateTime.Now.Hour.ToString();
                tempMinute = DateTime.Now.Minute.ToString();
                strAmPm = ConvertAmPm(DateTime.Now.Hour);
            }

            // Assigning Text here is how every path updates the editable display.
            Text = GetTimeFormat(tempHour, tempMinute, strAmPm);
        }

        /// <summary>
        /// Converts a 24-hour value to display form. Hours 13–24 drop by 12, 0 becomes "12", and a
        /// single digit gets a leading zero. For example, "15" and "5" with the PM marker give "PM
        /// 03:05".
        /// </summary>
        private string GetTimeFormat(string hour, string minute, string ampm)
        {            
            if (int.Parse(hour) > 12) //12 over, minus 12
            {
                hour = (int.Parse(hour) - 12).ToString();
            }
            else if (int.Parse(hour) == 0) //12AM = 0, change to "12"
            {
                hour = "12";
            }            

            if (hour.Length == 1)
            {                
                hour = string.Format("0{0}",hour);
            }

            if (int.Parse(minute) == 0)
            {
                minute = "00";
            }
            else if (int.Parse(minute) > 0 && int.Parse(minute) < 10)
            {
                minute = "0" + minute.ToString();
            }

            return string.Format("{0} {1}:{2}", ampm, hour, minute);
        }

        /// <summary>
        /// Rebuilds the list from scratch. The current text is captured first and restored by
        /// AutoItemsSelecting. If an end picker finds no Grid ancestor or no "ui_startTime" picker,
        /// the list stays empty.
        /// </summary>
        private void SetItems()
        {            
            string CurrentText = Text;            
            DateTime item;

            if (Items.Count > 0)
                Items.Clear();

            if (TypeOfTimePicker == TimePickerTypes.StartTime)
            {
                // Today's midnight; 48 steps of 30 minutes cover 00:00 to 23:30.
                item = DateTime.Parse("00:00");

                for (int i = 0; i < 48; i++)
                {
                    Items.Add(CheckItemSource(item));
                    item = item.AddMinutes(30);                                        
                }

                AutoItemsSelecting(CurrentText);
            }            
            else if (TypeOfTimePicker == TimePicker.TimePickerTypes.EndTime)
            {                
                Grid parent = VisualTreeSearch.FindByParentType(this, typeof(Grid)) as Grid;

                if (null != parent)
                {
                    TimePicker clock = VisualTreeSearch.GetDescendantByName(parent, "ui_startTime") as TimePicker;
              
                    if (null != clock)
                    {
                        string strTime = Regex.Replace(clock.Text, @"\D", "");
                        string ampm = Regex.Replace(clock.Text, @"\d", "");
                        item = ChangeTimeFormat(strTime, ampm);
                   
                        // Starting from the start picker's time, the slots run past midnight.
                        // CheckItemSource uses only the hour and minute, so the labels wrap around
                        // to early hours.
                        for (int i = 0; i < 48; i++)
                        {
                            Items.Add(CheckItemSource(item));
                            item = item.AddMinutes(30);
                        }

                        AutoItemsSelecting(CurrentText);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the text and each item into a time on today's date. It selects the first item that
        /// is equal, or else the item just before the first later one. For example, "AM 09:10"
        /// meets 09:30 at index 19 and selects index 18 (09:00). Text earlier than the first item
        /// gives index -1. Text is set again because changing the selection replaces the editable
        /// text.
        /// </summary>
        private void AutoItemsSelecting(string CurrentText)
        {            
            string strTime = Regex.Replace(CurrentText.ToString(), @"\D", "");
            string ampmNum = Regex.Replace(CurrentText.ToString(), @"\d", "");

            DateTime SetText = ChangeTimeFormat(strTime, ampmNum);

            for (int index = 0; index < Items.Count; index++)
            {
                string stringTime = Regex.Replace(Items[index].ToString(), @"\D", "");
                string ampmItem = Regex.Replace(Items[index].ToString(), @"\d", "");

                DateTime selectedItem = ChangeTimeFormat(stringTime, ampmItem);

                if (SetText == selectedItem)
                {                    
                    SelectedIndex = index;
                    Text = CurrentText;
                    break;
                }

                if (SetText < selectedItem)
                {                    
                    SelectedIndex = index - 1;
                    Text = CurrentText;
                    break;
                }
            }
        }

        /// <summary>
        /// Strips the colon from the marker text. Three digits are read as h:mm and four as hh:mm,
        /// then converted by isAMPM. For example, "0930" with the PM marker gives 21:30 today. An
        /// empty marker or another digit count returns the current time.
        /// </summary>
        private DateTime ChangeTimeFormat(string NumCurrentText, string ampmCurrentText)
        {
            if (ampmCurrentText.Trim().Contains(":"))
            {
                ampmCurrentText = ampmCurrentText.Replace(":", "").Trim();
            }

            if (NumCurrentText.Length == 3 && !string.IsNullOrEmpty(NumCurrentText) && !string.IsNullOrEmpty(ampmCurrentText))
            {
                int hour = int.Parse(NumCurrentText.Substring(0, 1));
                int minute = int.Parse(NumCurrentText.Substring(1, 2));
                int TimeFormatChanged = isAMPM(ampmCurrentText.Trim(), hour);
                return NumTimeCheck(TimeFormatChanged, minute);
            }

            if (NumCurrentText.Length == 4 && !string.IsNullOrEmpty(NumCurrentText) && !string.IsNullOrEmpty(ampmCurrentText))
            {
                int hour = int.Parse(NumCurrentText.Substring(0, 2));
                int minute = int.Parse(NumCurrentText.Substring(2, 2));
                int TimeFormatChanged = isAMPM(ampmCurrentText, hour);
                return NumTimeCheck(TimeFormatChanged, minute);
            }

            return DateTime.Now;
        }

        /// <summary>
        /// Parses the time onto today's date when the hour is 0–24 and the minute is 0–59;
        /// otherwise it returns the current time.
        /// </summary>
        private DateTime NumTimeCheck(int firstTime, int secTime)
        {           
            if (firstTime >= 0 && firstTime <= 24)
            {
                if (secTime >= 0 && secTime <= 59)
                {
                    return DateTime.Parse( firstTime.ToString() + ":" + secTime.ToString());
                }
                else
                    return DateTime.Now;
            }
            else
                return DateTime.Now;
        }

        /// <summary>
        /// Formats a slot as marker, a space, then hh:mm. Hour 0 becomes "12" with AM, 12 is PM,
        /// and 13–21 become a padded hour-12 with PM. For example, 13:30 gives "PM 01:30", and 22
        /// gives "10".
        /// </summary>
        private string CheckItemSource(DateTime items)
        {
            int hour = items.Hour;
            int minute = items.Minute;

            string targetHour = hour.ToString();
            string targetMinute = minute.ToString();
            string ampm = Res.SCH_AM.ToString();

            if (hour < 10 && hour > 0)
            {
                targetHour = "0" + hour.ToString();
            }

            if (minute < 10 && minute >= 0)
            {
                targetMinute = "0" + minute.ToString();
            }

            if (hour > 12)
            {
                if (hour < 22)
                {                    
                    targetHour = "0" + (hour - 12).ToString();
                }
                else
                {
                    targetHour = (hour - 12).ToString();
                }

                ampm = Res.SCH_PM.ToString();
            }            
            else if (hour == 12)
            {      
                ampm = Res.SCH_PM.ToString();
            }
            else if (hour == 0)
            {                
                targetHour = "12";
            }

            string resultTime = ampm + " " + targetHour + ":" + targetMinute;

            return resultTime;
        }


        /// <summary>
        /// Sets a fixed control height and drop-down height. Opened is hooked on the first Popup in
        /// the template, once each time the template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.Height = 23;
            Popup pop = VisualTreeSearch.GetDescendantByType(this, typeof(Popup)) as Popup;
            pop.Opened += new EventHandler(pop_Opened);
            pop.Height = 170;
        }

        /// <summary>
        /// Focus loss on the combo box re-parses the text and rewrites it in canonical form.
        /// </summary>
        private void le(object a, RoutedEventArgs b)
        {
            SetTime();
        }        
    }
}
