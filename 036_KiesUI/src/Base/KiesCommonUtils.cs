using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;

namespace Kies.UI.Base
{
    /// <summary>
    /// Attached properties for UI automation of sub tasks: an element with
    /// IsEnableSubTaskAutomation set takes MouseOverInAutomationName as its automation name while
    /// the mouse is over it.
    /// </summary>
    public static class KiesCommonUtils
    {
        public static readonly DependencyProperty IsEnableSubTaskAutomationProperty =
            DependencyProperty.RegisterAttached("IsEnableSubTaskAutomation", typeof(bool), typeof(KiesCommonUtils),
            new FrameworkPropertyMetadata(false, OnIsEnableSubTaskAutomationChanged));

        public static readonly DependencyProperty MouseOverInAutomationNameProperty =
            DependencyProperty.RegisterAttached("MouseOverInAutomationName", typeof(string), typeof(KiesCommonUtils),
            new FrameworkPropertyMetadata(null));

        public static bool GetIsEnableSubTaskAutomation(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnableSubTaskAutomationProperty);
        }

        public static void SetIsEnableSubTaskAutomation(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnableSubTaskAutomationProperty, value);
        }

        public static string GetMouseOverInAutomationName(DependencyObject obj)
        {
            return (string)obj.GetValue(MouseOverInAutomationNameProperty);
        }

        public static void SetMouseOverInAutomationName(DependencyObject obj, string value)
        {
            obj.SetValue(MouseOverInAutomationNameProperty, value);
        }

        private static void OnIsEnableSubTaskAutomationChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var element = obj as UIElement;
            if (element == null)
            {
                return;
            }
            element.MouseEnter -= OnMouseEnter;
            if ((bool)e.NewValue)
            {
                element.MouseEnter += OnMouseEnter;
            }
        }

        private static void OnMouseEnter(object sender, MouseEventArgs e)
        {
            var element = (DependencyObject)sender;
            string name = GetMouseOverInAutomationName(element);
            if (!string.IsNullOrEmpty(name))
            {
                AutomationProperties.SetName(element, name);
            }
        }
    }
}
