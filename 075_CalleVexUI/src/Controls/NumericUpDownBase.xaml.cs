/*
 * A numeric spinner control whose decimal Value, Minimum and Maximum are dependency properties,
 * each change re-raised as a bubbling routed event. The up and down buttons step Value by one,
 * snapping to Maximum or Minimum once it is reached, and key presses in the text box parse the
 * typed text into Value, clamping at Maximum. Every Value change rewrites the text box, while
 * bRaiseValueChangeEvent can suppress the next ValueChanged event. Unloaded detaches handlers,
 * saves the local values or bindings of the three properties and clears them; Loaded reattaches
 * the handlers and restores what was saved.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Resources;

using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Events;

namespace CalleVex.UI.Controls
{
    ///
    /// NumericUpDownBase.xaml에 대한 상호 작용 논리
    ///
    public partial class NumericUpDownBase : UserControl
    {
        #region fields
        /// <summary>
        /// Metadata defaults for Minimum and Maximum; no coercion callback is registered, so Value
        /// itself is not held inside this range.
        /// </summary>
        private const decimal MinValue = 1;
        private const decimal MaxValue = 9999;

        public static readonly DependencyProperty MinimumProperty =
                DependencyProperty.Register("Minimum",
                typeof(decimal),
                typeof(NumericUpDownBase),
                new FrameworkPropertyMetadata(MinValue, OnMinimumChanged));

        public static readonly RoutedEvent MinimumChangedEvent =
            EventManager.RegisterRoutedEvent("MinimumChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(NumericUpDownBase));

        public static readonly DependencyProperty MaximumProperty =
                DependencyProperty.Register("Maximum",
                typeof(decimal),
                typeof(NumericUpDownBase),
                new FrameworkPropertyMetadata(MaxValue, OnMaximumChanged));

        public static readonly RoutedEvent MaximumChangedEvent =
            EventManager.RegisterRoutedEvent("MaximumChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(NumericUpDownBase));

        /// <summary>
        /// The default is cast to decimal because WPF rejects a metadata default whose type differs
        /// from the property type; a plain int 1 would fail registration.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
                DependencyProperty.Register("Value",
                typeof(decimal),
                typeof(NumericUpDownBase),
                new FrameworkPropertyMetadata((decimal)1, OnValueChanged));

        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(NumericUpDownBase));
        #endregion

        #region ctor

        /// <summary>
        /// When false, the next Value change still updates the text but raises no ValueChanged;
        /// OnValueChanged then sets it back to true, so one false suppresses exactly one change.
        /// </summary>
        private bool bRaiseEvent = true;

        /// <summary>
        /// Each holds what ReadLocalValue returned at unload: UnsetValue when nothing local was
        /// set, a BindingExpressionBase for a binding, otherwise the plain value.
        /// </summary>
        private object savedMinimum = DependencyProperty.UnsetValue;
        private object savedMaximum = DependencyProperty.UnsetValue;
        private object savedValue = DependencyProperty.UnsetValue;

        public NumericUpDownBase()
        {
            InitializeComponent();
            // The change callback runs only when Value changes, so the default Value is written to
            // the text box here.
            UpdateTextBlock();

            // Task 22302 GUI - Delete <<Touch with PC>> window tool memory leak.
            this.Unloaded += new RoutedEventHandler(NumericUpDownBase_Unloaded);
            this.Loaded += new RoutedEventHandler(NumericUpDownBase_Loaded);
        }

        void NumericUpDownBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Each pair removes before adding, and removing an absent handler does nothing, so
            // repeated Loaded events leave one subscription per handler from this code.
            this.Unloaded -= new RoutedEventHandler(NumericUpDownBase_Unloaded);
            this.Unloaded += new RoutedEventHandler(NumericUpDownBase_Unloaded);
            upButton.Click -= new RoutedEventHandler(upButton_Click);
            upButton.Click += new RoutedEventHandler(upButton_Click);
            downButton.Click -= new RoutedEventHandler(downButton_Click);
            downButton.Click += new RoutedEventHandler(downButton_Click);
            LengthText.KeyUp -= new KeyEventHandler(SecText_KeyUp);
            LengthText.KeyUp += new KeyEventHandler(SecText_KeyUp);

            // A saved binding is re-applied from its ParentBindingBase, so the property is bound
            // again instead of fixed at its last value.
            RestoreLocalValue(MinimumProperty, savedMinimum);
            RestoreLocalValue(MaximumProperty, savedMaximum);
            RestoreLocalValue(ValueProperty, savedValue);
        }

        /// <summary>
        /// A saved UnsetValue means there was no local value, so the property keeps its default and
        /// nothing is set.
        /// </summary>
        private void RestoreLocalValue(DependencyProperty dp, object saved)
        {
            BindingExpressionBase expr = saved as BindingExpressionBase;
            if (expr != null)
                BindingOperations.SetBinding(this, dp, expr.ParentBindingBase);
            else if (saved != DependencyProperty.UnsetValue)
                this.SetValue(dp, saved);
        }

        /// <summary>
        /// Loaded re-adds these handlers, so after a reload the buttons and typing change Value
        /// again. This also removes the handlers wired up in XAML.
        /// </summary>
        void NumericUpDownBase_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= new RoutedEventHandler(NumericUpDownBase_Unloaded);
            upButton.Click -= new RoutedEventHandler(upButton_Click);
            downButton.Click -= new RoutedEventHandler(downButton_Click);
            LengthText.KeyUp -= new KeyEventHandler(SecText_KeyUp);

            // Read before ClearValue, which would discard them; a bound property comes back as its
            // binding expression.
            savedMinimum = this.ReadLocalValue(MinimumProperty);
            savedMaximum = this.ReadLocalValue(MaximumProperty);
            savedValue = this.ReadLocalValue(ValueProperty);

            // ClearValue returns to the metadata defaults 1, 9999 and 1. Clearing Value raises
            // ValueChanged if the current value was not 1. Loaded restores the saved values.
            this.ClearValue(MinimumProperty);
            this.ClearValue(MaximumProperty);
            this.ClearValue(ValueProperty);
        }

        #endregion

        #region Properties

        public bool bRaiseValueChangeEvent
        {
            get { return bRaiseEvent; }
            set { bRaiseEvent = value; }
        }

        /// <summary>
        /// Minimum 프로퍼티의 가져오기, 설정하기 접근자
        /// </summary>
        public decimal Minimum
        {
            get { return (decimal)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Turns the WPF change notification into a routed MinimumChanged event carrying old and
        /// new values; the virtual instance method lets a subclass act before or instead of
        /// RaiseEvent.
        /// </summary>
        private static void OnMinimumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDownBase numericUpDown = (NumericUpDownBase)obj;
            RoutedPropertyChangedEventArgs<decimal> e =
                new RoutedPropertyChangedEventArgs<decimal>(
                (decimal)args.OldValue, (decimal)args.NewValue, MinimumChangedEvent);
            numericUpDown.OnMinimumChanged(e);
        }

        public event RoutedPropertyChangedEventHandler<decimal> MinimumChanged
        {
            add { AddHandler(MinimumChangedEvent, value); }
            remove { RemoveHandler(MinimumChangedEvent, value); }
        }

        protected virtual void OnMinimumChanged(RoutedPropertyChangedEventArgs<decimal> args)
        {
            RaiseEvent(args);
        }

        /// <summary>
        /// Maximum 프로퍼티의 가져오기, 설정하기 접근자
        /// </summary>
        public decimal Maximum
        {
            get { return (decimal)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Same pattern as OnMinimumChanged, raising MaximumChanged.
        /// </summary>
        private static void OnMaximumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDownBase numericUpDown = (NumericUpDownBase)obj;
            RoutedPropertyChangedEventArgs<decimal> e = 
                new RoutedPropertyChangedEventArgs<decimal>(
                (decimal)args.OldValue, (decimal)args.NewValue, MaximumChangedEvent);
            numericUpDown.OnMaximumChanged(e);
        }

        public event RoutedPropertyChangedEventHandler<decimal> MaximumChanged
        {
            add { AddHandler(MaximumChangedEvent, value); }
            remove { RemoveHandler(MaximumChangedEvent, value); }
        }

        protected virtual void OnMaximumChanged(RoutedPropertyChangedEventArgs<decimal> args)
        {
            RaiseEvent(args);
        }

        /// <summary>
        /// Value 프로퍼티의 가져오기, 설정하기 접근자
        /// </summary>
        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDownBase numericUpDown = (NumericUpDownBase)obj;
            // The text box is rewritten on every change, whether or not the routed event is
            // suppressed.
            numericUpDown.UpdateTextBlock();

            if (numericUpDown.bRaiseValueChangeEvent == true)
            {
                RoutedPropertyChangedEventArgs<decimal> e =
                    new RoutedPropertyChangedEventArgs<decimal>(
                    (decimal)args.OldValue, (decimal)args.NewValue, ValueChangedEvent);
                numericUpDown.OnValueChanged(e);
            }

            // Reset after every change, so a false flag covers only this one change.
            numericUpDown.bRaiseValueChangeEvent = true;
        }

        public event RoutedPropertyChangedEventHandler<decimal> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<decimal> args)
        {
            RaiseEvent(args);
        }

        #endregion

        #region Event Handler

        void upButton_Click(object sender, EventArgs e)
        {
            // Below Maximum, Value rises by one; at or above it, Value is set to Maximum, so with
            // default bounds 9999 stays 9999.
            if (this.Value < Maximum)
                Value += 1;
            else
                Value = Maximum;
        }

        void downButton_Click(object sender, EventArgs e)
        {
            // Mirror of the up button: above Minimum Value drops by one, otherwise it is set to
            // Minimum, so 1 stays 1 with default bounds.
            if(this.Value > Minimum)
                Value -= 1;
            else
                Value = Minimum;
        }

        #endregion

        private void UpdateTextBlock()
        {
            LengthText.Text = this.Value.ToString();
        }

        private void SecText_KeyUp(object sender, KeyEventArgs e)
        {
            TextBox txt = sender as TextBox;

            // Empty text returns early, so the box can be cleared while typing without an error.
            if (txt.Text == "")
                return;

            int nSecond = 0;

            try
            {
                // int.Parse throws on text that is not a whole number or lies outside the int
                // range, so "1.5" fails too; the message is shown in a popup and Value is left
                // unchanged.
                nSecond = int.Parse(txt.Text);
            }
            catch(Exception ex)
            {
                WidgetEventAgent.MessageBoxPopup(this, ex.Message, Res.IEW_MainTitle);
                return;
            }

            // Input below Minimum is left as typed so more digits can follow. Input above Maximum
            // is clamped and the box is rewritten; with the default bounds 12000 becomes 9999.
            if(nSecond < Minimum)
            {
                return;
            }
            else if(nSecond > Maximum)
            {
                nSecond = (int)Maximum;
                txt.Text = Convert.ToString(nSecond);
            }

            // Setting Value here goes through OnValueChanged, so typed input raises ValueChanged
            // unless it is suppressed.
            Value = nSecond;
        }

    }

}
