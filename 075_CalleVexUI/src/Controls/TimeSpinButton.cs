/*
 * A templated hour-and-minute picker with an AM/PM box and up/down repeat buttons. Hour (24-hour)
 * and Minute are dependency properties whose setters end in SetCurrentTime. SetCurrentTime writes
 * the values into the text boxes, in 12-hour form with AM/PM unless IsCompact is set, and rebuilds
 * currentTime, which the buttons step from. OnApplyTemplate swaps the constructor's placeholder
 * boxes for the template's named parts and wires their key, text and focus events. The buttons
 * change whichever box last got focus. Typed digits become Hour or Minute after a key press once a
 * box holds two characters, or on losing focus when it holds one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace CalleVex.UI.Controls
{
    public class TimeSpinButton : Control
    {
        TextBox ui_tbxHour;
        TextBox ui_tbxMinute;
        TextBox ui_tbxAmOrPm;

        RepeatButton ui_btnUp;
        RepeatButton ui_btnDown;

        /// <summary>
        /// The box the up/down buttons act on; OnApplyTemplate starts it at the hour box.
        /// </summary>
        TextBox focusedBox = null;

        /// <summary>
        /// Set by any KeyDown and cleared at the end of SetCurrentTime, so box_TextChanged parses
        /// only text that follows a key press, not text SetCurrentTime writes itself.
        /// </summary>
        bool inPutChanged = false;
        /// <summary>
        /// IsCompact switches to 24-hour display; the AM/PM box is hidden only when the template is
        /// applied.
        /// </summary>
        static readonly DependencyProperty IsCompactProperty = DependencyProperty.Register("IsCompact", typeof(bool), typeof(TimeSpinButton), new PropertyMetadata(false));

        public bool IsCompact
        {
            get { return (bool)GetValue(IsCompactProperty); }
            set { SetValue(IsCompactProperty, value); }
        }

        List<TextBox> timePickTextList = new List<TextBox>();

        /// <summary>
        /// Today's date with the picked hour and minute; ChangeHour and ChangeMinute step it with
        /// DateTime arithmetic to get wrap-around.
        /// </summary>
        DateTime currentTime = DateTime.Now;
        /// <summary>
        /// Placeholder boxes exist so SetCurrentTime can write text when Hour or Minute changes
        /// before the template is applied; OnApplyTemplate replaces them.
        /// </summary>
        public TimeSpinButton()
        {
            AllowDrop = false;
            ui_tbxHour = new TextBox();
            ui_tbxHour.AllowDrop = false;

            ui_tbxMinute = new TextBox();
            ui_tbxMinute.AllowDrop = false;

            ui_tbxAmOrPm = new TextBox();
            ui_tbxAmOrPm.AllowDrop = false;
        }

        /// <summary>
        /// The default is DateTime.Now.Hour, taken once when the static field is initialized, so
        /// every instance defaults to that same hour.
        /// </summary>
        static readonly DependencyProperty HourProperty = DependencyProperty.Register("Hour", typeof(int), typeof(TimeSpinButton),
                                                  new PropertyMetadata(DateTime.Now.Hour, new PropertyChangedCallback(HourPropertyChanged)));

        public int Hour
        {
            get { return (int)GetValue(HourProperty); }
            set
            {
                SetValue(HourProperty, value);
                SetCurrentTime();
            }
        }

        /// <summary>
        /// Caps the new value at 23 and writes it back through the CLR setter, so the text boxes
        /// refresh even when a binding or XAML used SetValue directly. For example, setting 30
        /// stores 30, the callback then sets 23, and setting 23 again raises no further change.
        /// </summary>
        private static void HourPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;

            (sender as TimeSpinButton).Hour = (sender as TimeSpinButton).DivisionHour((int)e.NewValue);
        }

        static readonly DependencyProperty MinuteProperty = DependencyProperty.Register("Minute", typeof(int), typeof(TimeSpinButton),
                                                  new PropertyMetadata(DateTime.Now.Minute, new PropertyChangedCallback(MinutePropertyChanged)));
        public int Minute
        {
            get { return (int)GetValue(MinuteProperty); }
            set
            {
                SetValue(MinuteProperty, value);
                SetCurrentTime();
            }
        }

        private static void MinutePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;

            (sender as TimeSpinButton).Minute = (sender as TimeSpinButton).DivisionMinute((int)e.NewValue);
        }

        /// <summary>
        /// In compact mode SetCurrentTime never writes this box, so its text stays as it was.
        /// </summary>
        public string AMorPM
        {
            get
            {
                return ui_tbxAmOrPm.Text;
            }
        }

        static TimeSpinButton()
        {
            // The theme style's template must contain parts named ui_tbxHour, ui_tbxMinute,
            // ui_tbxAmOrPm, ui_btnUp and ui_btnDown; a missing one leaves a null that the
            // following lines dereference.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TimeSpinButton), new FrameworkPropertyMetadata(typeof(TimeSpinButton)));
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ui_tbxHour = (Template.FindName("ui_tbxHour", this)) as TextBox;
            ui_tbxMinute = (Template.FindName("ui_tbxMinute", this)) as TextBox;
            ui_tbxAmOrPm = (Template.FindName("ui_tbxAmOrPm", this)) as TextBox;

            ui_tbxHour.AllowDrop = false;
            ui_tbxMinute.AllowDrop = false;
            ui_tbxAmOrPm.AllowDrop = false;

            if (IsCompact)
            {
                ui_tbxAmOrPm.Visibility = Visibility.Collapsed;
            }


            focusedBox = ui_tbxHour;

            AddTimeText(ui_tbxHour, ui_tbxMinute, ui_tbxAmOrPm);
            // Fills the new template boxes from the current property values, which so far were
            // only written to the placeholders.
            SetTime(Hour, Minute);

            ui_btnUp = Template.FindName("ui_btnUp", this) as RepeatButton;
            ui_btnUp.Click += new RoutedEventHandler(btnUp_Click);
            // Releasing a button puts focus back on the box it changed and selects its text, so
            // typing next replaces the value.
            ui_btnUp.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(btnUpDown_PreviewMouseLeftButtonUp);


            ui_btnDown = Template.FindName("ui_btnDown", this) as RepeatButton;
            ui_btnDown.Click += new RoutedEventHandler(btnDown_Click);
            ui_btnDown.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(btnUpDown_PreviewMouseLeftButtonUp);
        }

        /// <summary>
        /// The list order is hour, minute, AM/PM; the button handlers search it for focusedBox.
        /// </summary>
        void AddTimeText(params TextBox[] textBoxs)
        {
            foreach (var box in textBoxs)
            {
                timePickTextList.Add(box);
                box.KeyDown += new KeyEventHandler(box_KeyDown);
                box.PreviewKeyDown += new KeyEventHandler(box_PreviewKeyDown);
                box.TextChanged += new TextChangedEventHandler(box_TextChanged);
                box.GotFocus += new RoutedEventHandler(box_GotFocus);
                box.LostFocus += new RoutedEventHandler(box_LostFocus);
            }
        }

        /// <summary>
        /// Only one-character hour or minute text is parsed here, because two or more characters
        /// are handled in box_TextChanged. For example, "7" in the hour box while PM is shown
        /// becomes GetHourAmPm(7) = 19, and SetCurrentTime then pads the display to "07".
        /// </summary>
        void box_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;

            if (box.Name == "ui_tbxHour" && box.Text.Length == 1)
            {
                Hour = IsCompact ? int.Parse(box.Text) : GetHourAmPm(int.Parse(box.Text));
            }
            else if (box.Name == "ui_tbxMinute" && box.Text.Length == 1)
            {
                Minute = int.Parse(box.Text);
            }

            SetCurrentTime();
        }

        void box_GotFocus(object sender, RoutedEventArgs e)
        {
            focusedBox = sender as TextBox;
            // Selecting everything on focus lets the next digits replace the whole field.
            focusedBox.Select(0, focusedBox.Text.Length);
        }

        /// <summary>
        /// Dispatches on the TextBox Name, so it depends on the template part names.
        /// </summary>
        void SelectChangeTime(TextBox timeText, bool isUp)
        {
            switch (timeText.Name)
            {
                case "ui_tbxHour"://시
                    ChangeHour(isUp);
                    break;
                case "ui_tbxMinute"://분
                    ChangeMinute(isUp);
                    break;
                case "ui_tbxAmOrPm": //AM PM
                    ChangeAmOrPm();
                    break;
                default:
                    break;
            }
        }

        bool IsNumKey(Key key)
        {
            // Tab counts as allowed so focus can still move between the boxes.
            if ((Key.D0 <= key && key <= Key.D9) || (Key.NumPad0 <= key && key <= Key.NumPad9) || key == Key.Tab)
            {
                return true;
            }

            return false;
        }

        void btnUpDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (null != focusedBox)
            {
                focusedBox.Focus();
                focusedBox.SelectAll();
            }
        }

        /// <summary>
        /// Steps run in this order: non-numeric text is reverted first, then empty, AM/PM and
        /// single-character text is left alone, and only text that follows a key press is parsed.
        /// For example, typing "1" then "5" in the minute box sets Minute to 15 when the text
        /// reaches "15".
        /// </summary>
        void box_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox mbox = sender as TextBox;

            if (!ValidationKorWord(mbox))
            {
                return;
            }

            if (mbox.Text == string.Empty)
            {
                return;
            }

            if (mbox.Name == "ui_tbxAmOrPm")
            {
                return;
            }

            if (mbox.Text.Length <= 1)
            {
                return;
            }

            if (inPutChanged)
            {
                if (mbox.Name == "ui_tbxHour")
                {
                    try
                    {
                        Hour = IsCompact ? int.Parse(mbox.Text) : GetHourAmPm(int.Parse(mbox.Text));
                    }
                    catch
                    {
                        return;
                    }
                }
                else
                {
                    try
                    {
                        Minute = int.Parse(mbox.Text);
                    }
                    catch
                    {
                        return;
                    }
                }

                SetCurrentTime();
            }
        }
        /// <summary>
        /// Non-numeric hour or minute text is replaced with the stored Hour or Minute as plain
        /// digits, and false stops the caller. The replacement itself raises TextChanged again with
        /// numeric text.
        /// </summary>
        bool ValidationKorWord(TextBox textBox)
        {
            if (textBox.Name == "ui_tbxAmOrPm")
            {
                return true;
            }

            if (textBox.Text == string.Empty)
            {
                return true;
            }

            bool rst = false;
            int num;
            rst = int.TryParse(textBox.Text, out num);
            if (!rst)
            {
                if (textBox.Name == "ui_tbxHour")
                {
                    textBox.Text = Hour.ToString();
                }
                else
                {
                    textBox.Text = Minute.ToString();
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Caps only from above (23 for hours, 59 for minutes); lower values are returned as given.
        /// </summary>
        int DivisionHour(int hour)
        {
            if (23 < hour)
            {
                return 23;
            }

            return hour;
        }
        int DivisionMinute(int minute)
        {
            if (59 < minute)
            {
                return 59;
            }

            return minute;
        }

        /// <summary>
        /// Runs before the text is entered: it blocks Ctrl+V paste, space, and IME-processed keys,
        /// and box_KeyDown filters the rest.
        /// </summary>
        void box_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.V && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Space)
            {
                e.Handled = true;
                return;
            }

            if (e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Every key marks the input as typed. The AM/PM box takes only Tab and changes through the
        /// buttons; the hour and minute boxes take digits and Tab.
        /// </summary>
        void box_KeyDown(object sender, KeyEventArgs e)
        {
            inPutChanged = true;

            TextBox box = sender as TextBox;

            if(box.Name == "ui_tbxAmOrPm")
            {
                if (Key.Tab == e.Key)
                {
                    return;
                }

                e.Handled = true;
                return;
            }

            if (IsNumKey(e.Key))
            {
                return;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Changes only the focused box, and only when it is one of the three in timePickTextList.
        /// </summary>
        void btnDown_Click(object sender, RoutedEventArgs e)
        {
            foreach (TextBox timeText in timePickTextList)
            {
                if (timeText == focusedBox)
                {
                    SelectChangeTime(timeText, false);
                }
            }
        }

        void btnUp_Click(object sender, RoutedEventArgs e)
        {
            foreach (TextBox timeText in timePickTextList)
            {
                if (timeText == focusedBox)
                {
                    SelectChangeTime(timeText, true);
                }
            }
        }

        /// <summary>
        /// Each setter already calls SetCurrentTime; the last call runs it once more with both new
        /// values in place.
        /// </summary>
        public void SetTime(int hour, int minute)
        {
            Hour = hour;
            Minute = minute;
            SetCurrentTime();
        }

        /// <summary>
        /// Writes Hour and Minute into the boxes. For example, non-compact Hour 15, Minute 5 gives
        /// "PM", "03", "05"; Hour 0 gives "AM", "00"; Hour 12 gives "PM", "12". Compact Hour 7
        /// gives "07".
        /// </summary>
        public void SetCurrentTime()
        {
            if (IsCompact)
            {
                if (Hour < 10)
                    ui_tbxHour.Text = "0" + Hour.ToString();
                else
                    ui_tbxHour.Text = Hour.ToString();
            }
            else
            {
                // The hour box's TextChanged handler is detached while its display text is
                // rewritten, so that write does not re-enter box_TextChanged while inPutChanged is
                // still true.
                ui_tbxHour.TextChanged -= new TextChangedEventHandler(box_TextChanged);
                if (12 <= Hour)
                {
                    ui_tbxAmOrPm.Text = "PM";
                    if (Hour == 12)
                    {
                        ui_tbxHour.Text = "12";
                    }
                    else
                    {
                        ui_tbxHour.Text = (Hour - 12).ToString();
                    }
                }
                else
                {
                    ui_tbxAmOrPm.Text = "AM";
                    ui_tbxHour.Text = Hour.ToString();
                }

                if (1 == ui_tbxHour.Text.Length)
                {
                    ui_tbxHour.Text = "0" + ui_tbxHour.Text;
                }

                ui_tbxHour.TextChanged += new TextChangedEventHandler(box_TextChanged);
            }

            ui_tbxMinute.Text = Minute.ToString();
            if (1 == ui_tbxMinute.Text.Length)
            {
                ui_tbxMinute.Text = "0" + ui_tbxMinute.Text;
            }

            // The DateTime constructor throws ArgumentOutOfRangeException unless Hour is 0–23 and
            // Minute is 0–59.
            currentTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Hour, Minute, DateTime.Now.Second);

            // Cleared last, so later text written from code is not taken as typed input.
            inPutChanged = false;
        }

        int InsertHour(int hour)
        {
            if (Hour == 23) Hour = 0;
            return hour;
        }
        int InsertMinute(int minute)
        {
            if (Minute == 59) Minute = 0;
            return Minute;
        }

        /// <summary>
        /// Turns a typed 12-hour value into 24-hour form from the AM/PM box: PM with 7 gives 19,
        /// and AM returns the value unchanged.
        /// </summary>
        int GetHourAmPm(int value)
        {
            if (ui_tbxAmOrPm.Text == "PM")
            {
                // 12 and hours already written on the 24-hour clock are kept as typed.
                if (value >= 12)
                    return value;
                else
                    return value + 12;
            }
            else
            {
                return value;
            }
        }
        /// <summary>
        /// Stepping currentTime gives wrap-around: 23 up becomes 0, and 0 down becomes 23.
        /// </summary>
        void ChangeHour(bool isUp)
        {
            if (isUp)
            {
                Hour = DivisionHour(currentTime.AddHours(1).Hour);
            }
            else
            {
                Hour = DivisionHour(currentTime.AddHours(-1).Hour);
            }

            SetTime(Hour, Minute);
        }

        /// <summary>
        /// Only the minute part of the stepped time is kept, so 59 up becomes 0 without moving the
        /// hour.
        /// </summary>
        void ChangeMinute(bool isUp)
        {
            if (isUp)
            {
                Minute = DivisionMinute(currentTime.AddMinutes(1).Minute);
            }
            else
            {
                Minute = DivisionMinute(currentTime.AddMinutes(-1).Minute);
            }

            SetTime(Hour, Minute);
        }

        /// <summary>
        /// Shifts Hour by 12 and flips the label; AM 9 becomes 21 (PM 9), and PM 12 becomes 0 (AM
        /// 12).
        /// </summary>
        void ChangeAmOrPm()
        {
            if (ui_tbxAmOrPm.Text == "AM")
            {
                ui_tbxAmOrPm.Text = "PM";
                Hour = Hour + 12;
            }
            else
            {
                ui_tbxAmOrPm.Text = "AM";
                Hour = Hour - 12;
            }

            SetCurrentTime();
        }

        public override string ToString()
        {
            // Joins the box texts as displayed, for example "03 : 05 : PM".
            return ui_tbxHour.Text + " : " + ui_tbxMinute.Text + " : " + ui_tbxAmOrPm.Text;
        }
    }
}
