/*
 * Numeric up/down control built from template parts: a TextBox for typed input, two RepeatButtons
 * that add or subtract Step, and a TextBlock for Title. Value holds the number. Its change
 * callback rewrites the TextBox text, and TextChanged parses typed text back into Value, clamping
 * it to Minimum and Maximum. OnApplyTemplate must run before OnInitialized wires up the handlers,
 * which is why OnInitialized calls ApplyTemplate itself. Changing Minimum or Maximum clamps Value
 * again, and setting a non-null DefaultValue overwrites Value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// 숫자를 조작할 때 사용되는 컨트롤 입니다.
    /// </summary>
    [TemplatePart(Name = "PART_tbxInputValue", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_btnUpValue", Type = typeof(RepeatButton))] //RepeatButton
    [TemplatePart(Name = "PART_btnDownValue", Type = typeof(RepeatButton))] //RepeatButton
    [TemplatePart(Name = "PART_tbkTitle", Type = typeof(TextBlock))]
    public class SpinButton : ContentControl
    {
        #region Routed Events

        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check. It is raised
        /// after each successfully parsed edit in OnTextChanged, including edits that were clamped
        /// to a limit.
        /// </summary>
        public event EventHandler SpinButtonTextChanged = (s, a) => { };

        #endregion Routed Events

        #region Template Controls

        /// <summary>
        /// Template parts stay null until OnApplyTemplate finds them. OnInitialized attaches
        /// handlers only to the parts that were found.
        /// </summary>
        TextBox ui_tbxInputValue = null;
        RepeatButton ui_btnUpValue = null;
        RepeatButton ui_btnDownValue = null;
        TextBlock ui_tbkTitle = null;

        #endregion Template Controls

        #region DependencyProperties

        /// <summary>
        /// 기본값 속성 입니다.
        /// </summary>
        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register(
            "DefaultValue",
            typeof(Nullable<Double>),
            typeof(SpinButton),
            new FrameworkPropertyMetadata(0d, new PropertyChangedCallback(defaultValueChanged)));

        /// <summary>
        /// 현재 값 속성 입니다.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(Double),
            typeof(SpinButton),
            new FrameworkPropertyMetadata(0d, new PropertyChangedCallback(valueChanged)));

        /// <summary>
        /// 최대값 속성 입니다.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum",
            typeof(Double),
            typeof(SpinButton),
            new FrameworkPropertyMetadata(10d, new PropertyChangedCallback(rangeChanged)));

        /// <summary>
        /// 최솟값 속성 입니다.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum",
            typeof(Double),
            typeof(SpinButton),
            new FrameworkPropertyMetadata(0d, new PropertyChangedCallback(rangeChanged)));

        /// <summary>
        /// 한번 조정시 바뀌는 값의 크기 속성 입니다.
        /// </summary>
        public static readonly DependencyProperty StepProperty = DependencyProperty.Register(
            "Step",
            typeof(Double),
            typeof(SpinButton),
            new FrameworkPropertyMetadata(1d));

        /// <summary>
        /// 제목 속성 입니다.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title",
            typeof(String),
            typeof(SpinButton),
            new FrameworkPropertyMetadata(""));

        #endregion DependencyProperties

        static SpinButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SpinButton), new FrameworkPropertyMetadata(typeof(SpinButton)));
        }

        public Nullable<Double> DefaultValue
        {
            get { return (Nullable<Double>)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        //private
        private static void defaultValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null DefaultValue is ignored and leaves Value as it is, while a null old value is
            // passed on as 0. The metadata default is a boxed 0d, which unboxes to a
            // Nullable<Double> holding 0.
            Nullable<Double> gnu = (Nullable<Double>)e.NewValue;
            if (gnu.HasValue)
            {
                ((SpinButton)d).OnDefaultValueChanged(gnu.Value, ((Nullable<Double>)e.OldValue).GetValueOrDefault());
            }
        }


        /// <summary>
        /// The property system does not coerce Value. Clamping happens only in the up/down
        /// handlers, OnTextChanged and OnRangeChanged.
        /// </summary>
        public Double Value
        {
            get { return (Double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        //private
        private static void valueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SpinButton)d).OnValueChanged((Double)e.NewValue, (Double)e.OldValue);
        }


        public Double Maximum
        {
            get { return (Double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public Double Minimum
        {
            get { return (Double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        //private
        private static void rangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SpinButton)d).OnRangeChanged();
        }


        public Double Step
        {
            get { return (Double)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }


        public String Title
        {
            get { return (String)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Runs on each Click of the up RepeatButton, which keeps clicking while held. Example:
        /// Value 9.5, Step 1 and Maximum 10 give 10.5, which is clamped to 10.
        /// </summary>
        private void OnUpValueChanged(object sender, RoutedEventArgs e)
        {
            double val = Value + Step;
            if (val > Maximum)
            {
                val = Maximum;
            }

            Value = val;
        }

        /// <summary>
        /// Mirror of the up handler. Example: Value 0.5, Step 1 and Minimum 0 give -0.5, which is
        /// clamped to 0.
        /// </summary>
        private void OnDownValueChanged(object sender, RoutedEventArgs e)
        {
            double val = Value - Step;
            if (val < Minimum)
            {
                val = Minimum;
            }

            Value = val;
        }

        /// <summary>
        /// 텍스트 객체를 강제로 수정합니다.(이벤트 발생하지 않음)
        /// </summary>
        /// <param name="tb">문자열이 포함된 TextBox 객체</param>
        /// <param name="val">공급할 문자열</param>
        private void forceText(TextBox tb, double val)
        {
            // Assigning Text raises TextChanged, so OnTextChanged parses the clamped number on
            // that pass and sets Value from it.
            tb.Text = val.ToString();
            tb.Select(0, tb.Text.Length);
            tb.CaretIndex = tb.Text.Length;
        }

        private void OnTextChanged(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // Empty text, such as after the user deletes everything or the intermediate clear in
            // OnValueChanged, is left as it is, and Value keeps its last number.
            if (tb.Text == String.Empty) return;
            String sep = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            String neg = NumberFormatInfo.CurrentInfo.NegativeSign;
            // A lone minus sign or a trailing decimal point is left alone while the user is still typing.
            if (tb.Text == neg || tb.Text.EndsWith(sep)) return;

            try
            {
                double val;
                String stringToSet = "";
                // Leading zeros are stripped, so "007" becomes "7", while "0" alone and text
                // starting with zero and the separator are kept. "000" trims to an empty string,
                // which Double.Parse rejects, so the catch below restores Value.
                if (tb.Text.StartsWith("0") && tb.Text.Length != 1 && !tb.Text.StartsWith("0" + sep)) //0으로 시작하면... && String.Length가 1이상이면 강제 형변환
                {
                    stringToSet = tb.Text.TrimStart('0');
                    tb.Text = stringToSet;
                }

                // Parsing uses the current culture, matching the separator and sign read above.
                // Text such as "abc" or "1-2" throws and is handled by the catch.
                val = Double.Parse(tb.Text);

                // Text that parses to zero without a sign or decimal point is replaced by the current Value.
                if (val == 0)
                {
                    // Zero written with a sign or a decimal point may still be the start of a longer number.
                    if (tb.Text.Contains(sep) || tb.Text.Contains(neg)) return;
                    tb.Text = Value.ToString();
                }

                // Out-of-range input is replaced by the nearest limit rather than rejected: typing
                // 15 with Maximum 10 shows 10. Value is then updated when that rewritten text is
                // parsed again.
                if (val > Maximum)
                {
                    forceText(tb, Maximum);
                }
                else if (val < Minimum)
                {
                    forceText(tb, Minimum);
                }
                else
                {
                    Value = val;
                }

                SpinButtonTextChanged(this, new EventArgs());
            }
            catch
            {
                // Any parse failure restores the text of the current Value, so invalid characters
                // do not stay in the box.
                tb.Text = Value.ToString();
            }
        }

        private void ui_tbxInputValut_LostFocus(object sender, RoutedEventArgs e)
        {
            // When focus leaves, partial input such as "-" or "3." that was left unparsed is
            // replaced by the current Value.
            ui_tbxInputValue.Text = Value.ToString();
        }

        /// <summary>
        /// SpinButton 중첩으로 인해 불러옴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_tbxInputValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+V and Space are marked handled in the preview pass, before the TextBox acts on
            // them.
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control)
                                                == ModifierKeys.Control)
            {
                e.Handled = true;
            }
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Double형에서 소숫점을 입력하려고 할 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_tbxInputValue_KeyDown(object sender, KeyEventArgs e)
        {
            // Decimal keys are marked handled when Step is a whole number. Example: Step 1 gives 1
            // % 1 = 0, so the key is handled. Step 2.5 gives 2.5 % 2 = 0.5, and Step 0.5 gives 0.5
            // % 0 = NaN, so in both cases the key passes.
            if (e.Key == Key.OemPeriod || e.Key == Key.Decimal || e.Key == Key.OemComma)
            {
                if (Step % (int)Step == 0)
                {
                    e.Handled = true;
                }
            }
        }

        #region 오버라이딩

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Forces OnApplyTemplate now so the template parts exist before the handlers below are
            // attached.
            ApplyTemplate();

            if (ui_tbxInputValue != null)
            {
                // Because TextChanged is hooked first, the initial text that OnValueChanged writes
                // below also passes through OnTextChanged.
                ui_tbxInputValue.TextChanged += new TextChangedEventHandler(OnTextChanged);
            }

            // Pushes the initial Value into the TextBox; OnValueChanged does not use the old-value
            // argument.
            OnValueChanged(Value, 0);

            if (ui_btnUpValue != null)
            {
                ui_btnUpValue.Click += new RoutedEventHandler(this.OnUpValueChanged);
            }
            if (ui_btnDownValue != null)
            {
                ui_btnDownValue.Click += new RoutedEventHandler(this.OnDownValueChanged);
            }

            if (ui_tbkTitle != null)
            {
                // Title is copied into the TextBlock only here; TitleProperty has no change
                // callback in this class.
                ui_tbkTitle.Text = Title;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must supply PART_tbxInputValue as a TextBox, because the lines below
            // use it directly. Disabling drop together with the blocked Ctrl+V means the text can
            // only be changed by typing.
            ui_tbxInputValue = Template.FindName("PART_tbxInputValue", this) as TextBox;
            ui_tbxInputValue.AllowDrop = false;
            ui_tbxInputValue.KeyDown += new KeyEventHandler(ui_tbxInputValue_KeyDown);
            ui_tbxInputValue.PreviewKeyDown += new KeyEventHandler(ui_tbxInputValue_PreviewKeyDown);
            ui_tbxInputValue.LostFocus += new RoutedEventHandler(ui_tbxInputValut_LostFocus);

            ui_btnUpValue = Template.FindName("PART_btnUpValue", this) as RepeatButton;
            ui_btnDownValue = Template.FindName("PART_btnDownValue", this) as RepeatButton;
            ui_tbkTitle = Template.FindName("PART_tbkTitle", this) as TextBlock;
        }

        /// <summary>
        /// <c>SpinButton</c>의 값이 변경되었을 때의 이벤트 핸들러입니다.
        /// </summary>
        /// <param name="gnu">새로운 Value 값.</param>
        /// <param name="old">이전의 Value 값.</param>
        protected virtual void OnValueChanged(Double gnu, Double old)
        {
            if (ui_tbxInputValue != null)
            {
                // Clearing the text first makes the next assignment a real change, even when the
                // text already matches, so TextChanged runs for the new value. The empty pass
                // returns early in OnTextChanged.
                ui_tbxInputValue.Text = "";
                ui_tbxInputValue.Text = gnu.ToString();
                ui_tbxInputValue.CaretIndex = ui_tbxInputValue.Text.Length;
            }
        }

        /// <summary>
        /// <c>SpinButton</c>의 기본값이 변경되었을 때의 이벤트 핸들러입니다.
        /// </summary>
        /// <param name="gnu">새로운 Default 값.</param>
        /// <param name="old">이전의 Default 값.</param>
        protected virtual void OnDefaultValueChanged(Double gnu, Double old)
        {
            // Setting Value runs its change callback, which rewrites the TextBox. DefaultValue is
            // not clamped here.
            Value = gnu;
        }

        /// <summary>
        /// <c>SpinButton</c>의 최대/최소 범위가 변경되었을 때의 이벤트 핸들러입니다.
        /// </summary>
        protected virtual void OnRangeChanged()
        {
            // Minimum is checked first, so if Minimum exceeds Maximum, Value goes to Minimum.
            // Example: with Minimum 0, Maximum 10 and Value 8, lowering Maximum to 5 sets Value to
            // 5.
            if (Value <= Minimum)
            {
                Value = Minimum;
            }
            else if (Value >= Maximum)
            {
                Value = Maximum;
            }
        }

        #endregion 오버라이딩
    }
}
