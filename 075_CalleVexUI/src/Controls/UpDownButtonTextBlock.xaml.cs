/*
 * Displays a time stamp in ui_txbTextBox as text of the form [01:23.45] and lets an up and a down
 * button move it by DetailCount on its packed six-digit value. TextBlockClick toggles the buttons
 * on every second press and raises the bubbling ButtonViewModeChanging event just before they are
 * shown. Each button turns the text into digits, adds or subtracts DetailCount, repairs the middle
 * pair so it stays below 60, and writes the result back through strTemp into the text box and
 * Text. The bounds are the neighbouring stamps in BeforeText and NextText, or zero and LyricLength
 * at the first and last RowPosition, and ButtonClicked follows every press.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common.Resources;
using System.Reflection;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// UpDownButtonTextBlock.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UpDownButtonTextBlock : UserControl
    {
        public delegate void ButtonViewModeChangingEventHandler(Object sender, RoutedEventArgs e);
        /// <summary>
        /// CLR wrapper over the routed event, so handlers attached on ancestor elements also
        /// receive it while it bubbles.
        /// </summary>
        public event ButtonViewModeChangingEventHandler ButtonViewModeChanging
        {
            add { this.AddHandler(ButtonViewModeChangingEvent, value); }
            remove { this.RemoveHandler(ButtonViewModeChangingEvent, value); }
        }

        public delegate void ButtonClickedEventHandler(Object sender, RoutedEventArgs e);
        public event ButtonClickedEventHandler ButtonClicked
        {
            add { this.AddHandler(ButtonClickedEvent, value); }
            remove { this.RemoveHandler(ButtonClickedEvent, value); }
        }

        /// <summary>
        /// Registered with Bubble routing, so it travels upward from this control; listeners can
        /// react before the buttons are made visible.
        /// </summary>
        public static readonly RoutedEvent ButtonViewModeChangingEvent =
        EventManager.RegisterRoutedEvent("ButtonViewModeChanging", RoutingStrategy.Bubble, typeof(UpDownButtonTextBlock.ButtonViewModeChangingEventHandler), typeof(CalleVex.UI.Controls.UpDownButtonTextBlock));
        /// <summary>
        /// Raised by both button handlers after every press, whether or not the value changed.
        /// </summary>
        public static readonly RoutedEvent ButtonClickedEvent =
        EventManager.RegisterRoutedEvent("ButtonClicked", RoutingStrategy.Bubble, typeof(UpDownButtonTextBlock.ButtonClickedEventHandler), typeof(CalleVex.UI.Controls.UpDownButtonTextBlock));


        /// <summary>
        /// Text receives the formatted stamp after a successful step; the handlers themselves read
        /// the current value from ui_txbTextBox, not from this property.
        /// </summary>
        private static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(UpDownButtonTextBlock), new PropertyMetadata(""));
        /// <summary>
        /// BeforeText and NextText must use the bracketed layout, because the handlers cut
        /// characters 1-2, 4-5 and 7-8 from them to get the bounds.
        /// </summary>
        private static readonly DependencyProperty BeforeTextProperty = DependencyProperty.Register("BeforeText", typeof(string), typeof(UpDownButtonTextBlock), new PropertyMetadata(""));
        private static readonly DependencyProperty NextTextProperty = DependencyProperty.Register("NextText", typeof(string), typeof(UpDownButtonTextBlock), new PropertyMetadata(""));
        /// <summary>
        /// Backing store for IsButtonViewable, registered under that name.
        /// </summary>
        private static readonly DependencyProperty IsInButtonModeProperty = DependencyProperty.Register("IsButtonViewable", typeof(bool), typeof(UpDownButtonTextBlock), new PropertyMetadata(false));
        /// <summary>
        /// Step added or subtracted per press on the packed six-digit number; the default 1 moves
        /// the last digit by one.
        /// </summary>
        private static readonly DependencyProperty DetailCountProperty = DependencyProperty.Register("DetailCount", typeof(int), typeof(UpDownButtonTextBlock), new PropertyMetadata(1));
        /// <summary>
        /// RowPosition 0 uses zero as the lower limit, and RowPosition equal to RowCount - 1 uses
        /// LyricLength as the upper limit instead of a neighbouring stamp.
        /// </summary>
        private static readonly DependencyProperty RowCountProperty = DependencyProperty.Register("RowCount", typeof(int), typeof(UpDownButtonTextBlock), new PropertyMetadata(0));
        private static readonly DependencyProperty RowPositionProperty = DependencyProperty.Register("RowPosition", typeof(int), typeof(UpDownButtonTextBlock), new PropertyMetadata(0));
        /// <summary>
        /// btn_ClickDown appends "00" to this value before comparing it with six-digit stamps.
        /// </summary>
        private static readonly DependencyProperty LyricLengthProperty = DependencyProperty.Register("LyricLength", typeof(string), typeof(UpDownButtonTextBlock), new PropertyMetadata(""));
        /// <summary>
        /// While Len is 0 the buttons stay hidden even when button mode is switched on.
        /// </summary>
        private static readonly DependencyProperty LenProperty = DependencyProperty.Register("Len", typeof(int), typeof(UpDownButtonTextBlock), new PropertyMetadata(0));
        /// <summary>
        /// Presses counted since the last toggle; TextBlockClick acts on every second one and then
        /// resets it to 0.
        /// </summary>
        private int _clickCount;


        public int DetailCount
        {
            get
            {
                return (int)GetValue(DetailCountProperty);
            }
            set 
            {
                SetValue(DetailCountProperty, value);
            }
        }

        public int RowCount
        {
            get
            {
                return (int)GetValue(RowCountProperty);
            }
            set
            {
                SetValue(RowCountProperty, value);
            }
        }
        public int RowPosition
        {
            get
            {
                return (int)GetValue(RowPositionProperty);
            }
            set
            {
                SetValue(RowPositionProperty, value);
            }
        }

        public string LyricLength
        {
            get
            {
                return (string)GetValue(LyricLengthProperty);
            }
            set 
            {
                SetValue(LyricLengthProperty, value);
            }
        }

        public int Len
        {
            get
            {
                return (int)GetValue(LenProperty);
            }
            set
            {
                SetValue(LenProperty, value);
            }
        }


        public string NextText
        {
            get
            {
                return (string)GetValue(NextTextProperty);
            }
            set 
            {
                SetValue(NextTextProperty, value);
            }
        }

        public string BeforeText
        {
            get 
            {
                return (string)GetValue(BeforeTextProperty);
            }
            set 
            {
                SetValue(BeforeTextProperty, value);
            }
        }
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set 
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// Tracks button mode; TextBlockClick sets it true even when Len is 0 and the buttons stay
        /// hidden.
        /// </summary>
        public bool IsButtonViewable
        {
            get
            {
                return (bool)GetValue(IsInButtonModeProperty);
            }
            set 
            {
                SetValue(IsInButtonModeProperty,value);
            }
        }

        public UpDownButtonTextBlock()
        {
            InitializeComponent();

        }
        private void TextBlockClick(object sender, MouseButtonEventArgs e)
        {
            // Two presses are needed per toggle, so a single press only advances the counter.
            _clickCount++;
            if (_clickCount >= 2)
            {
                if (IsButtonViewable)
                {
                    ui_btnUp.Visibility = Visibility.Hidden;
                    ui_btnDown.Visibility = Visibility.Hidden;

                    IsButtonViewable = false;

                }
                else
                {
                    // A TargetInvocationException thrown from a handler is written to the console,
                    // and the toggle still completes.
                    RoutedEventArgs Args = new RoutedEventArgs(UpDownButtonTextBlock.ButtonViewModeChangingEvent);
                    try
                    {
                        this.RaiseEvent(Args);
                    }
                    catch (TargetInvocationException ex)
                    {
                        Console.Write(ex.ToString());
                    }

                    if (Len != 0)
                    {
                        ui_btnUp.Visibility = Visibility.Visible;
                        ui_btnDown.Visibility = Visibility.Visible;
                    }

                    IsButtonViewable = true;
         
                }
                _clickCount = 0;
            }
        }

        private void UpDown_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Pads short digit strings with leading zeros, keeps only the last six digits of longer
        /// ones, and wraps the pairs as [ab:cd.ef]; for example "12345" becomes "012345" and then
        /// "[01:23.45]".
        /// </summary>
        private string strTemp(string str)
        {

            if (str.Length < 6)
            {
                if (str.Length < 6)
                {
                    for (int month = 0; month < 7 - str.Length; month++)
                    {
                        str = "0" + str;
                    }
                }
            }
            else if (str.Length > 6)
            {
                // For example "1012345" keeps "012345".
                str = str.Substring(str.Length - 6, 6);
            }

            str = "[" + str.Substring(0, 2) + ":" + str.Substring(2, 2) + "." + str.Substring(4, 2) + "]";

            return str;
        }


        /// <summary>
        /// Carries an overflowing middle pair after an addition: when it is 60 or more, 60 is taken
        /// from it and the first pair grows by one, both kept at two digits. Example: 01:59.95 plus
        /// 10 gives "016005", which becomes "020005". Needs at least six characters when a carry
        /// happens.
        /// </summary>
        private string cntMinuteDown(string str)
        {
            int numeric2 = int.Parse(str.Substring(2, 2));

            if (numeric2 >= 60)
            {
                int bigMinute = int.Parse(str.Substring(0, 2));
                bigMinute += 1;

                string convertStr1 = bigMinute.ToString();
                string convertStr2 = (numeric2 - 60).ToString();

                if (convertStr1.Length < 2)
                    convertStr1 = "0" + convertStr1;

                if (convertStr2.Length < 2)
                    convertStr2 = "0" + convertStr2;

                str = convertStr1 + convertStr2 + str.Substring(4, 2);
            }
            return str;
        }


        /// <summary>
        /// Moves the stamp later by DetailCount; the step is taken only for a non-zero value that
        /// stays at or below the upper bound both before and after the carry, otherwise the text
        /// stays as it was.
        /// </summary>
        private void btn_ClickDown(object sender, RoutedEventArgs e)
        {
            string str = ui_txbTextBox.Text;


            if (str.Length != 0 && RowPosition != RowCount - 1)
            {
                // Drops brackets, colon and dot: "[01:59.95]" becomes "015995", parsed as 15995.
                str = str.Substring(1, 2) + str.Substring(4, 2) + str.Substring(7, 2);  //  1, 2  04,2 07,2
                Decimal parsedStr = Decimal.Parse(str);
                // A zero stamp is never moved.
                if (parsedStr != 0)
                {
                    string nextString = NextText.Substring(1, 2) + NextText.Substring(4, 2) + NextText.Substring(7, 2);

                    if (parsedStr <= Decimal.Parse(nextString))
                    {
                        if (parsedStr + DetailCount <= Decimal.Parse(nextString))
                        {
                            parsedStr += DetailCount;
                            // Decimal.ToString drops leading zeros, so 16005 comes back as "16005"
                            // and is padded again below.
                            str = parsedStr.ToString();

                            if (str.Length < 6)
                            {
                                // Prepends zeros until six characters, so "16005" becomes
                                // "016005".
                                for (int month = 0; month < 8 - str.Length; month++)
                                {
                                    str = "0" + str;
                                    if (str.Length == 6)
                                        break;
                                }
                            }
                            str = cntMinuteDown(str);
                            // Checked again after the carry, since "016005" becomes "020005", a
                            // larger number that may pass the bound.
                            if (Decimal.Parse(str) <= Decimal.Parse(nextString))
                            {
                                ui_txbTextBox.Text = strTemp(str);

                                Text = ui_txbTextBox.Text;
                            }
                        }
                    }
                }
            }
            else if (str.Length != 0 && RowPosition == RowCount - 1)
            {
                str = str.Substring(1, 2) + str.Substring(4, 2) + str.Substring(7, 2);  //  1, 2  04,2 07,2
                Decimal parsedStr = Decimal.Parse(str);
                if (parsedStr != 0)
                {
                    // Last row: the bound is LyricLength with "00" appended, so a LyricLength of
                    // "0330" allows up to 033000.
                    string lyricLength = LyricLength + "00";

                    if (parsedStr <= Decimal.Parse(lyricLength))
                    {
                        if (parsedStr + DetailCount <= Decimal.Parse(lyricLength))
                        {
                            parsedStr += DetailCount;
                            str = parsedStr.ToString();

                            if (str.Length < 6)
                            {
                                for (int month = 0; month < 8 - str.Length; month++)
                                {
                                    str = "0" + str;
                                    if (str.Length == 6)
                                        break;
                                }
                            }

                            str = cntMinuteDown(str);
                            if (Decimal.Parse(str) <= Decimal.Parse(lyricLength))
                            {
                                ui_txbTextBox.Text = strTemp(str);

                                Text = ui_txbTextBox.Text;
                            }
                        }
                    }
                }
            }
            // Handler failures of type TargetInvocationException are only written to the console.
            RoutedEventArgs Args = new RoutedEventArgs(UpDownButtonTextBlock.ButtonClickedEvent);
            try
            {
                this.RaiseEvent(Args);
            }
            catch (TargetInvocationException ex)
            {
                Console.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Repairs the middle pair after a subtraction borrowed from it: plain decimal subtraction
        /// leaves 60 to 99 there, and taking 40 maps it to 20 to 59, while the borrow has already
        /// lowered the first pair. Example: 020005 minus 10 gives 19995, padded to "019995", and 99
        /// becomes 59, giving "015995".
        /// </summary>
        private string numericMinuteUp(string str)
        {
            int numeric2 = int.Parse(str.Substring(2, 2));
            if (numeric2 < 100 && numeric2 >= 60)
            {
                numeric2 = numeric2 - 40;
                str = str.Substring(0, 2) + numeric2.ToString() + str.Substring(4, 2);
            }

            return str;
        }


        /// <summary>
        /// Moves the stamp earlier by DetailCount, mirroring btn_ClickDown with a lower bound:
        /// BeforeText for later rows, zero for the first row.
        /// </summary>
        private void btn_ClickUp(object sender, RoutedEventArgs e)
        {

            string str = ui_txbTextBox.Text;

            if (str.Length != 0 && RowPosition != 0)
            {
                str = str.Substring(1, 2) + str.Substring(4, 2) + str.Substring(7, 2);  //  1, 2  04,2 07,2
                Decimal parsedStr = Decimal.Parse(str);
                if (parsedStr != 0)
                {
                    string beforeString = BeforeText.Substring(1, 2) + BeforeText.Substring(4, 2) + BeforeText.Substring(7, 2);
                    if (parsedStr >= Decimal.Parse(beforeString))
                    {
                        if (parsedStr - DetailCount >= Decimal.Parse(beforeString))
                        {
                            parsedStr -= DetailCount;
                            str = parsedStr.ToString();

                            if (str.Length < 6)
                            {
                                for (int month = 0; month < 8 - str.Length; month++)
                                {
                                    str = "0" + str;

                                    if (str.Length == 6)
                                        break;
                                }
                            }

                            str = numericMinuteUp(str);
                            // Checked again after the repair, since "019995" becomes "015995" and
                            // may drop below BeforeText.
                            if (Decimal.Parse(str) >= Decimal.Parse(beforeString))
                            {
                                ui_txbTextBox.Text = strTemp(str);
                                Text = ui_txbTextBox.Text;
                            }
                        }
                    }
                }
            }

            else if (str.Length != 0 && RowPosition == 0)
            {
                str = str.Substring(1, 2) + str.Substring(4, 2) + str.Substring(7, 2);  //  1, 2  04,2 07,2
                Decimal parsedStr = Decimal.Parse(str);
                if (parsedStr != 0)
                {
                    // First row: the lower bound is zero; the repair only lowers a middle pair of
                    // 60 to 99 by 40, so the result cannot fall below it and no second check
                    // follows.
                    string beforeString = "000000";

                    if (parsedStr >= Decimal.Parse(beforeString))
                    {
                        if (parsedStr - DetailCount >= Decimal.Parse(beforeString))
                        {
                            parsedStr -= DetailCount;
                            str = parsedStr.ToString();

                            if (str.Length < 6)
                            {
                                for (int month = 0; month < 8 - str.Length; month++)
                                {
                                    str = "0" + str;

                                    if (str.Length == 6)
                                        break;
                                }
                            }

                            str = numericMinuteUp(str);
                            ui_txbTextBox.Text = strTemp(str);

                            Text = ui_txbTextBox.Text;
                        }
                    }
                }
            }
            RoutedEventArgs Args = new RoutedEventArgs(UpDownButtonTextBlock.ButtonClickedEvent);
            try
            {
                this.RaiseEvent(Args);
            }
            catch (TargetInvocationException ex)
            {
                Console.Write(ex.ToString());
            }
        }
    }
}
