/*
 * Lets a view give an element a different UI automation name while the mouse is over it. Setting
 * IsEnableSubTaskAutomation to true hooks the element's MouseEnter, and setting it to false
 * unhooks it. On each enter the handler copies the element's MouseOverInAutomationName into
 * AutomationProperties.Name. Both attached properties are meant to be set on the same UIElement.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;

namespace Kies.UI.Base
{
    /// <summary>
    /// UI automation hooks for the views: an element with IsEnableSubTaskAutomation set takes
    /// MouseOverInAutomationName as its automation name while the mouse is over it.
    /// </summary>
    public static class KiesCommonUtils
    {
        /// <summary>
        /// Defaults to false. The change callback handles both directions of a change. Objects that
        /// are not UIElements accept the value, but nothing happens.
        /// </summary>
        public static readonly DependencyProperty IsEnableSubTaskAutomationProperty =
            DependencyProperty.RegisterAttached("IsEnableSubTaskAutomation", typeof(bool), typeof(KiesCommonUtils),
                new PropertyMetadata(false, OnIsEnableSubTaskAutomationChanged));

        public static bool GetIsEnableSubTaskAutomation(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnableSubTaskAutomationProperty);
        }

        public static void SetIsEnableSubTaskAutomation(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnableSubTaskAutomationProperty, value);
        }

        /// <summary>
        /// Read again on every mouse enter, so a new value takes effect the next time the mouse
        /// enters. Defaults to an empty string.
        /// </summary>
        public static readonly DependencyProperty MouseOverInAutomationNameProperty =
            DependencyProperty.RegisterAttached("MouseOverInAutomationName", typeof(string), typeof(KiesCommonUtils),
                new PropertyMetadata(string.Empty));

        public static string GetMouseOverInAutomationName(DependencyObject obj)
        {
            return (string)obj.GetValue(MouseOverInAutomationNameProperty);
        }

        public static void SetMouseOverInAutomationName(DependencyObject obj, string value)
        {
            obj.SetValue(MouseOverInAutomationNameProperty, value);
        }

        static void OnIsEnableSubTaskAutomationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = d as UIElement;
            if (element == null)
                return;
            // Unhooking first keeps at most one subscription when the value is set to true again.
            // Removing a handler that was never added does nothing.
            element.MouseEnter -= Element_MouseEnter;
            if ((bool)e.NewValue)
                element.MouseEnter += Element_MouseEnter;
        }

        static void Element_MouseEnter(object sender, MouseEventArgs e)
        {
            DependencyObject element = (DependencyObject)sender;
            // The automation name stays at this value after the mouse leaves, until the next enter
            // sets it again.
            AutomationProperties.SetName(element, GetMouseOverInAutomationName(element));
        }
    }
}
