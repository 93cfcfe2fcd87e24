/*
 * A templated progress bar that sizes the template's indicator element in proportion to Value
 * within Minimum..Maximum. It switches between two storyboards for determinate and indeterminate
 * display. OnApplyTemplate must run first: it fetches the indicator and both storyboards from the
 * template. Until then Recalculate leaves the width alone and the indeterminate callback does
 * nothing. Value, Minimum and Maximum share one change callback, and entering indeterminate mode
 * forces Value to Maximum so the indicator spans the full width.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace CalleVex.UI.Controls
{
    [TemplatePart(Name = "STATE_InProgress", Type = typeof(Storyboard))]
    [TemplatePart(Name = "PART_Indicator", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_Value", Type = typeof(TextBlock))]
    [TemplatePart(Name = "STATE_InDeterminate", Type = typeof(Storyboard))]
    public class CustomProgressBar : Control
    {
       
        /// <summary>
        /// Registered with no metadata, so the default is null and a change runs no callback.
        /// </summary>
        public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register("BorderBrush",
            typeof(Brush), typeof(CustomProgressBar), null);

        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background",
            typeof(Brush), typeof(CustomProgressBar), null);

        /// <summary>
        /// Value, Minimum and Maximum all send changes to Recalculate; their defaults are 0, 0 and
        /// 100.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(Double), typeof(CustomProgressBar),
            new PropertyMetadata(Convert.ToDouble(0), Recalculate));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum",
            typeof(Double), typeof(CustomProgressBar),
            new PropertyMetadata(Convert.ToDouble(0), Recalculate));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum",
            typeof(Double), typeof(CustomProgressBar), new PropertyMetadata(Convert.ToDouble(100), Recalculate));

        /// <summary>
        /// The callback runs only when the value really changes, so old and new values always
        /// differ inside it.
        /// </summary>
        public static readonly DependencyProperty IsInDeterminateProperty = DependencyProperty.Register(
            "IsIndeterminate", typeof(bool), typeof(CustomProgressBar),
            new PropertyMetadata(false, OnIsInDeterminatePropertyChanged));

        public Brush BorderBrush
        {
            get { return (Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        public Double Value
        {
            get { return (Double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public Double Minimum
        {
            get { return (Double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public Double Maximum
        {
            get { return (Double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public bool IsIndeterminate
        {
            get { return (bool)GetValue(IsInDeterminateProperty); }
            set { SetValue(IsInDeterminateProperty, value); }
        }

        /// <summary>
        /// Set only by OnApplyTemplate; they stay null until the template has been applied.
        /// </summary>
        private FrameworkElement PART_Indicator;
        private Storyboard STATE_InDeterminate;
        private Storyboard STATE_InProgress;

        private static void OnIsInDeterminatePropertyChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            CustomProgressBar control = (CustomProgressBar)obj;

            if (args.Property == IsInDeterminateProperty)
            {
                // Before OnApplyTemplate has loaded the storyboards nothing is started here;
                // OnApplyTemplate then reads IsIndeterminate itself and starts the matching
                // storyboard.
                if (control.STATE_InDeterminate != null)
                {
                    bool oldIndeterminate = (bool)args.OldValue;
                    bool newIndeterminate = (bool)args.NewValue;

                    if (newIndeterminate && !oldIndeterminate)
                    {
                        // Setting Value runs Recalculate first. With 0..100 and Width 200 the
                        // indicator becomes (100 - 0) * 200 / 100 = 200 wide before the
                        // indeterminate storyboard begins.
                        control.Value = control.Maximum; //终止值必须到最大
                        control.STATE_InProgress.Stop(control.PART_Indicator);
                        control.STATE_InDeterminate.Begin(control.PART_Indicator);
                    }
                    if (!newIndeterminate)
                    {
                        if (oldIndeterminate)
                        {
                            control.Value = control.Value;
                            // The indeterminate storyboard is stopped before the progress one
                            // starts, so both never run on the indicator at once. Value keeps what
                            // it held, which is Maximum unless it was set while indeterminate.
                            control.STATE_InDeterminate.Stop(control.PART_Indicator);
                            control.STATE_InProgress.Begin(control.PART_Indicator);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is the shared callback for Value, Minimum and Maximum. It recomputes the indicator
        /// width from the current trio, not just from the changed value.
        /// </summary>
        private static void Recalculate(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            CustomProgressBar control = (CustomProgressBar)obj;
            if ((args.Property == MinimumProperty) || (args.Property == MaximumProperty) ||
                (args.Property == ValueProperty))
            {
                // If Value is out of range or Minimum is not below Maximum, the width is left
                // unchanged. This avoids a zero or negative divisor and a negative width.
                if (control.Minimum < control.Maximum && control.Value <= control.Maximum &&
                    control.Value >= control.Minimum && control.PART_Indicator != null)
                {
                    // Width = (Value - Minimum) * Width / (Maximum - Minimum).
                    // With 0..100, Value 25 and Width 200, the result is 50. With 50..150,
                    // Value 100 and Width 200, the result is 100. A Width of NaN (unset)
                    // gives NaN.
                    control.PART_Indicator.Width = (control.Value - control.Minimum) * control.Width / (control.Maximum - control.Minimum);
                }
            }
        }

        public override void OnApplyTemplate()
        {
            // If the template lacks PART_Indicator, this stays null and Recalculate never sizes
            // anything.
            PART_Indicator = GetTemplateChild("PART_Indicator") as FrameworkElement;

            // The template must supply a Grid named LayoutRoot whose resource lookup finds both
            // storyboards. FindResource throws when a key is missing, and a missing LayoutRoot
            // leaves layoutRoot null.
            Grid layoutRoot = GetTemplateChild("LayoutRoot") as Grid;
            STATE_InDeterminate = layoutRoot.FindResource("STATE_InDeterminate") as Storyboard;
            STATE_InProgress = layoutRoot.FindResource("STATE_InProgress") as Storyboard;

            // Each storyboard is started against PART_Indicator as its target scope, matching the
            // Stop calls in the change callback.
            if (IsIndeterminate)
            {
                Value = Maximum;
                STATE_InDeterminate.Begin(PART_Indicator);
            }
            else
            {
                STATE_InProgress.Begin(PART_Indicator);
            }

            // With 0..100, Value 25 and Width 200, the indicator width is 25 * 200 / 100 = 50.
            if (Minimum < Maximum && Value <= Maximum && Value >= Minimum)
            {
                PART_Indicator.Width = Value * Width / (Maximum - Minimum);
            }
            else
            {
                // Out-of-range values are clamped. Each assignment runs Recalculate, which sizes
                // the indicator once Value is in range. If Minimum is not below Maximum, both
                // checks can apply and Maximum wins.
                if (Value < Minimum)
                {
                    Value = Minimum;
                }
                if (Value > Maximum)
                {
                    Value = Maximum;
                }
            }
        }
    }
}
