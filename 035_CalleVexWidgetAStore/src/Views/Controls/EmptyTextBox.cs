/*
 * Provides an attached bool property, IsFocusedEmpty, that hooks a GotFocus handler onto the
 * TextBox it is set on. Setting it true subscribes the handler, and a change away from true
 * unsubscribes it first, so toggling leaves at most one subscription.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    class EmptyTextBox
    {
        /// <summary>
        /// Defaults to false, so no handler is attached until the property is set true.
        /// </summary>
        public static readonly DependencyProperty IsFocusedEmptyProperty =
            DependencyProperty.RegisterAttached("IsFocusedEmpty", typeof(bool), typeof(EmptyTextBox), new FrameworkPropertyMetadata(false, OnIsFocusedEmptyChanged));

        public static bool GetIsFocusedEmpty(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsFocusedEmptyProperty);
        }

        public static void SetIsFocusedEmpty(DependencyObject dp, bool value)
        {
            dp.SetValue(IsFocusedEmptyProperty, value);
        }

        private static void OnIsFocusedEmptyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb == null && !(e.NewValue is bool))
                throw new NotSupportedException("Target control must be a 'TextBox'.");
            if (e.OldValue is bool && (bool)e.OldValue)
                tb.GotFocus -= new RoutedEventHandler(tb_GotFocus);

            if ((bool)e.NewValue)
                tb.GotFocus += new RoutedEventHandler(tb_GotFocus);
        }

        /// <summary>
        /// Only checks that the sender is a TextBox and throws NotSupportedException otherwise; it
        /// changes nothing on the control.
        /// </summary>
        private static void tb_GotFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb == null)
                throw new NotSupportedException("Target control must be a 'TextBox'.");
        }
    }
}
