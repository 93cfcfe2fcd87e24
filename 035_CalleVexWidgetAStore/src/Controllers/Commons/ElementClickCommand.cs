/*
 * Lets XAML attach an ICommand and a parameter to any FrameworkElement so that pressing the left
 * mouse button on it runs the command. Setting ClickCommand hooks the press handler. At each
 * press, ExecuteClick reads both attached values back off the pressed element and executes the
 * command only when CanExecute accepts the parameter.
 */
using System.Windows;
using System.Windows.Input;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class ElementClickCommand
    {
        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand), typeof(ElementClickCommand),
                new FrameworkPropertyMetadata(null, ClickCommandChanged));

        /// <summary>
        /// Has no change callback: the parameter is only read at press time, so changing it needs
        /// no rewiring.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(ElementClickCommand),
                                                new PropertyMetadata(null));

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

        /// <summary>
        /// Each change of ClickCommand replaces the handler, so the command runs once per press.
        /// </summary>
        private static void ClickCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Values attached to an object that is not a FrameworkElement are stored but never
            // acted on, because no handler is hooked.
            var clickControl = obj as FrameworkElement;

            if (clickControl != null)
            {
                clickControl.MouseLeftButtonDown -= HandlePreviewMouseLeftButtonDown;
                clickControl.MouseLeftButtonDown += HandlePreviewMouseLeftButtonDown;
            }
        }

        static void HandlePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var depObj = sender as DependencyObject;

            if (depObj != null)
            {
                ExecuteClick(depObj);
            }
        }

        private static void ExecuteClick(DependencyObject depObj)
        {
            // Reading both values at press time means the most recently bound command and
            // parameter are the ones used.
            var command = (ICommand)depObj.GetValue(ClickCommandProperty);
            var commandParameter = depObj.GetValue(CommandParameterProperty);

            // When ClickCommand has been set back to null the handler stays attached, so a press
            // ends here.
            if (command == null)
            {
                return;
            }

            if (command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }


    }
}
