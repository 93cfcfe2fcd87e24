/*
 * Attached properties that run an ICommand after a completed click of any mouse button on a
 * FrameworkElement. Setting ClickCommand subscribes shared MouseDown and MouseUp handlers.
 * MouseDown records the sender in a static field. MouseUp runs the command only when the same
 * element took the latest press and the release reports a ClickCount of 1. The command and its
 * parameter are read from the element at release time.
 */
using System.Windows;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public class SelectorClickCommand
    {
        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand),
            typeof(SelectorClickCommand), new FrameworkPropertyMetadata(null,
            ClickCommandChanged));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object),
            typeof(SelectorClickCommand));

        public static ICommand GetClickCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ClickCommandProperty);
        }

        public static void SetClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClickCommandProperty, value);
        }

        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        private static void ClickCommandChanged
            (DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = obj as FrameworkElement;

            if (element != null)
            {
                // Both handlers are removed before being added, so repeated changes leave one
                // subscription of each.
                element.MouseDown -= clickControl_MouseDown;
                element.MouseUp -= clickControl_MouseUp;
                element.MouseDown += clickControl_MouseDown;
                element.MouseUp += clickControl_MouseUp;
            }
        }

        /// <summary>
        /// One field is shared by every element that uses this behavior. Because MouseDown bubbles,
        /// when two nested elements both carry the behavior the outer one is recorded last. A click
        /// inside the inner element therefore runs only the outer element's command.
        /// </summary>
        private static object _downObj;

        private static void clickControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender != null)
                _downObj = sender;
        }

        private static void clickControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var obj = sender as DependencyObject;
            // Example: a press on A followed by a release on B fails the sender check on B, so
            // nothing runs.
            if (obj != null && Equals(_downObj, obj) && e.ClickCount == 1)
            {
                ExecuteClick(obj);
            }
        }

        private static void ExecuteClick(DependencyObject depObj)
        {
            ICommand command = (ICommand)depObj.GetValue(ClickCommandProperty);
            object commandParameter = depObj.GetValue(CommandParameterProperty);

            // A null command or a false CanExecute is skipped without any feedback.
            if (command != null && command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }
    }
}
