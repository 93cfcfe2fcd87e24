/*
 * A numeric up/down user control that keeps Value, Minimum and Maximum as decimal dependency
 * properties and reports each change as a bubbling routed event carrying the old and new values.
 * Every Value change rewrites the LengthText box, so the text follows the property whether the
 * change came from the up/down buttons, from typing or from outside code. Typed text is parsed as
 * an integer, clamped to the range and written back into Value. Setting bRaiseValueChangeEvent to
 * false before a change suppresses only the next ValueChanged event, because the change callback
 * turns it back on. Changing Minimum or Maximum only raises its event and leaves Value as it is.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// NumericUpDownBase.xaml 
    /// </summary>
    ///
    public partial class NumericUpDownBase : UserControl
    {
        /// <summary>
        /// Backing field for bRaiseValueChangeEvent; it starts true, so ValueChanged is raised
        /// unless a caller turns it off first.
        /// </summary>
        private bool bRaiseEvent = true;

        public NumericUpDownBase()
        {
            // InitializeComponent has to run first because it creates LengthText; UpdateTextBlock
            // then shows the default Value, "1".
            InitializeComponent();
            UpdateTextBlock();
        }

        /// <summary>
        /// Detaches the handlers this control listens to, then clears the local values. Clearing
        /// ValueProperty when it differs from the default 1 still fires OnValueChanged, so the text
        /// and possibly a ValueChanged event are updated one last time.
        /// </summary>
        private void NumericUpDownBase_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= NumericUpDownBase_Unloaded;
            upButton.Click -= upButton_Click;
            downButton.Click -= downButton_Click;
            LengthText.KeyUp -= SecText_KeyUp;

            this.ClearValue(MinimumProperty);
            this.ClearValue(MaximumProperty);
            this.ClearValue(ValueProperty);           
        }

        /// <summary>
        /// Set to false just before assigning Value to update the control silently. If the new
        /// value equals the current one, WPF skips the change callback, and the flag stays false
        /// until the next real change.
        /// </summary>
        public bool bRaiseValueChangeEvent
        {
            get { return this.bRaiseEvent; }
            set
            {
                bRaiseEvent = value;
            }
        }
        

        #region Mimimum 종속성 속성

        public decimal Minimum
        {
            get { return (decimal)this.GetValue(MinimumProperty); }
            set { this.SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Serves both as the default Minimum and as the default Value, so a new control starts at
        /// the bottom of its range.
        /// </summary>
        private static readonly Decimal MinValue = 1;
        public static readonly DependencyProperty MinimumProperty
                     = DependencyProperty.Register("Minimum",
                                                   typeof(Decimal),
                                                   typeof(NumericUpDownBase),
                                                   new FrameworkPropertyMetadata(MinValue,
                                                                                 OnMinimumChanged));

        /// <summary>
        /// Static metadata callback that packs the untyped old and new values into typed routed
        /// args and passes them to the virtual instance method, where a subclass can step in.
        /// </summary>
        private static void OnMinimumChanged(DependencyObject obj,
                                             DependencyPropertyChangedEventArgs args)
        {
            NumericUpDownBase userCounter = (NumericUpDownBase)obj;
            RoutedPropertyChangedEventArgs<decimal> e = new RoutedPropertyChangedEventArgs<decimal>((Decimal)args.OldValue, (Decimal)args.NewValue, MinimumChangedEvent);
            userCounter.OnMinimumChanged(e);
        }

        #region MinimumChanged event

        public event RoutedPropertyChangedEventHandler<decimal> MinimumChanged
        {
            add { AddHandler(MinimumChangedEvent, value); }
            remove { RemoveHandler(MinimumChangedEvent, value); }
        }

        /// <summary>
        /// Derived classes can override this; an override that skips the base call stops
        /// MinimumChanged from being raised.
        /// </summary>
        protected virtual void OnMinimumChanged(RoutedPropertyChangedEventArgs<Decimal> args)
        {
            RaiseEvent(args);
        }

        #endregion

        /// <summary>
        /// Registered as Bubble, so ancestor elements can listen for the change as well as the
        /// control itself.
        /// </summary>
        public static readonly RoutedEvent MinimumChangedEvent
            = EventManager.RegisterRoutedEvent("MinimumChanged",
                                               RoutingStrategy.Bubble,
                                               typeof(RoutedPropertyChangedEventHandler<decimal>),
                                               typeof(NumericUpDownBase));

        #endregion//Mimimum 종속성 속성

        #region Maximum 종속성 속성

        public decimal Maximum
        {
            get { return (decimal)this.GetValue(MaximumProperty); }
            set { this.SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Default upper bound when no Maximum is set.
        /// </summary>
        private static readonly Decimal MaxValue = 9999;
        public static readonly DependencyProperty MaximumProperty
                     = DependencyProperty.Register("Maximum",
                                                   typeof(Decimal),
                                                   typeof(NumericUpDownBase),
                                                   new FrameworkPropertyMetadata(MaxValue,
                                                                                 OnMaximumChanged));

        private static void OnMaximumChanged(DependencyObject obj,
                                             DependencyPropertyChangedEventArgs args)
        {
            NumericUpDownBase userCounter = (NumericUpDownBase)obj;
            RoutedPropertyChangedEventArgs<decimal> e = new RoutedPropertyChangedEventArgs<decimal>((Decimal)args.OldValue, (Decimal)args.NewValue, MaximumChangedEvent);
            userCounter.OnMaximumChanged(e);
        }

        #region MaximumChanged event

        public event RoutedPropertyChangedEventHandler<decimal> MaximumChanged
        {
            add { AddHandler(MaximumChangedEvent, value); }
            remove { RemoveHandler(MaximumChangedEvent, value); }
        }

        protected virtual void OnMaximumChanged(RoutedPropertyChangedEventArgs<Decimal> args)
        {
            RaiseEvent(args);
        }

        #endregion

        public static readonly RoutedEvent MaximumChangedEvent
            = EventManager.RegisterRoutedEvent("MaximumChanged",
                                               RoutingStrategy.Bubble,
                                               typeof(RoutedPropertyChangedEventHandler<decimal>),
                                               typeof(NumericUpDownBase));

        #endregion//Maximum 종속성 속성

        #region Value 종속성 속성

        public decimal Value
        {
            get { return (decimal)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty
                     = DependencyProperty.Register("Value",
                                                   typeof(Decimal),
                                                   typeof(NumericUpDownBase),
                                                   new FrameworkPropertyMetadata(MinValue,
                                                                                 OnValueChanged));

        /// <summary>
        /// The text box is refreshed on every change. The routed event is raised only while the
        /// flag is true, and the flag is always reset to true afterwards, so turning it off
        /// suppresses a single event.
        /// </summary>
        private static void OnValueChanged(DependencyObject obj,
                                           DependencyPropertyChangedEventArgs args)
        {
            NumericUpDownBase userCounter = (NumericUpDownBase)obj;

            userCounter.UpdateTextBlock();

            if( userCounter.bRaiseValueChangeEvent )
            {
                RoutedPropertyChangedEventArgs<decimal> e = new RoutedPropertyChangedEventArgs<decimal>((Decimal)args.OldValue, (Decimal)args.NewValue, ValueChangedEvent);
                userCounter.OnValueChanged(e);
            }

            userCounter.bRaiseValueChangeEvent = true;
        }

        #region ValueChanged event

        public event RoutedPropertyChangedEventHandler<decimal> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<Decimal> args)
        {
            RaiseEvent(args);
        }

        #endregion

        public static readonly RoutedEvent ValueChangedEvent
            = EventManager.RegisterRoutedEvent("ValueChanged",
                                               RoutingStrategy.Bubble,
                                               typeof(RoutedPropertyChangedEventHandler<decimal>),
                                               typeof(NumericUpDownBase));

        #endregion//Value 종속성 속성

        #region event handler

        /// <summary>
        /// Steps up by 1 while below Maximum; otherwise snaps to Maximum. With Maximum 9999, Value
        /// 9999 stays 9999.
        /// </summary>
        private void upButton_Click(object sender, EventArgs e)
        {
            if (this.Value < this.Maximum)
                this.Value += 1;
            else
                this.Value = this.Maximum;
        }

        /// <summary>
        /// Steps down by 1 while above Minimum; otherwise snaps to Minimum.
        /// </summary>
        private void downButton_Click(object sender, EventArgs e)
        {
            if (this.Value > this.Minimum)
                this.Value -= 1;
            else
                this.Value = this.Minimum;
        }

        #endregion

        /// <summary>
        /// decimal.ToString keeps the value's scale, so 5m shows "5" and 5.0m shows "5.0".
        /// </summary>
        private void UpdateTextBlock()
        {
            LengthText.Text = Value.ToString();
        }

        /// <summary>
        /// Runs on every key release, so the box is checked after each keystroke. With Minimum 10,
        /// typing the first "1" of "15" is at once rewritten to "10".
        /// </summary>
        private void SecText_KeyUp( object sender, KeyEventArgs e )
        {
            TextBox txtbox = sender as TextBox;
            // An empty box is left alone, so the user can delete all digits before typing new ones
            // without getting an error popup, and Value keeps its previous number.
            if (txtbox.Text == "")
                return;

            int typedValue = 0;
            try
            {
                // Int32.Parse throws for non-digit text such as "abc" and for numbers outside the
                // int range such as "3000000000". Both cases show the exception message and leave
                // Value unchanged.
                typedValue = Int32.Parse( txtbox.Text );
            }
            catch( Exception err )
            {
                WidgetEventAgent.MessageBoxPopup(this, err.Message, Res.IEW_MainTitle);
                return;
            }

            // Out-of-range input is replaced in the box by the nearest bound. With the default
            // range 1..9999, "12345" becomes "9999" and "0" becomes "1".
            if (typedValue < this.Minimum)
            {
                typedValue = (int)this.Minimum;
                txtbox.Text = Convert.ToString(typedValue);
            }
            else if (typedValue > this.Maximum)
            {
                typedValue = (int)this.Maximum;
                txtbox.Text = Convert.ToString(typedValue);

            }

            // Assigning Value goes through OnValueChanged, which writes Value.ToString() back to
            // the box and raises ValueChanged unless suppressed.
            Value = typedValue;
        }
    }
}
