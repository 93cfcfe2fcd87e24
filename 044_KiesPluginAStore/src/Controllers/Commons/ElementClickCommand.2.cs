/*
 * Attached properties that run an ICommand when the left mouse button is pressed on a
 * FrameworkElement. Setting ClickCommand subscribes a shared static handler to the element's
 * MouseLeftButtonDown event. On each press the handler reads ClickCommand and CommandParameter
 * back from that same element and runs the command if CanExecute allows it. Both values are read
 * at press time, so XAML may set them in either order.
 */
using System.Windows;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public class ElementClickCommand
    {
        /// <summary>
        /// Its change callback is what wires the mouse handler, so a value set on something that is
        /// not a FrameworkElement is stored but never triggers anything.
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty =
           DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand),
           typeof(ElementClickCommand), new FrameworkPropertyMetadata(null,
           ClickCommandChanged));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object),
            typeof(ElementClickCommand));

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

        private static void ClickCommandChanged(DependencyObject obj,
           DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = obj as FrameworkElement;

            if (element != null)
            {
                // Removing before adding leaves a single subscription when ClickCommand is set
                // again on the same element; removing a handler that was never attached has no
                // effect.
                element.MouseLeftButtonDown -= HandlePreviewMouseLeftButtonDown;
                element.MouseLeftButtonDown += HandlePreviewMouseLeftButtonDown;
            }
        }

        private static void HandlePreviewMouseLeftButtonDown(object sender,
                    MouseButtonEventArgs e)
        {
            var obj = sender as DependencyObject;
            if (obj != null)
            {
                ExecuteClick(obj);
            }
        }
        private static void ExecuteClick(DependencyObject depObj)
        {
            // Clearing ClickCommand does not detach the handler, so a null command is skipped here
            // instead.
            ICommand command = (ICommand)depObj.GetValue(ClickCommandProperty);
            object commandParameter = depObj.GetValue(CommandParameterProperty);

            if (command != null && command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }
    }
}
