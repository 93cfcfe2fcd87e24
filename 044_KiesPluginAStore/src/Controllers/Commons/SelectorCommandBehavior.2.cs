/*
 * Attached properties that run an ICommand after a completed left-button click on a
 * FrameworkElement. Setting ClickCommand subscribes shared MouseLeftButtonDown and
 * MouseLeftButtonUp handlers. The press handler records the sender in a static field. The release
 * handler runs the command only when that same element was pressed last and the release reports a
 * ClickCount of 1. The flow and property names match SelectorClickCommand, but this class reacts
 * only to the left button.
 */
using System.Windows;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public class SelectorCommandBehavior
    {
        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand),
            typeof(SelectorCommandBehavior), new FrameworkPropertyMetadata(null,
            ClickCommandChanged));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object),
            typeof(SelectorCommandBehavior));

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
                element.MouseLeftButtonDown += HandlePreviewMouseLeftButtonDown;
                element.MouseLeftButtonUp += HandlePreviewMouseLeftButtonUp;
            }
        }
        /// <summary>
        /// There is one field for all elements with this behavior. The latest press anywhere
        /// overwrites it, so a release counts only against the most recently pressed element.
        /// </summary>
        private static object _downObj;

        private static void HandlePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseEventArgs)
        {
            if (sender != null)
                _downObj = sender;
        }

        private static void HandlePreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseEventArgs)
        {
            var obj = sender as DependencyObject;
            // Example: a press on A that is dragged and released on B finds A recorded when B's
            // handler runs, so nothing executes.
            if (obj != null && Equals(_downObj, obj) && mouseEventArgs.ClickCount == 1)
            {
                ExecuteClick(obj);
            }
        }

        private static void ExecuteClick(DependencyObject depObj)
        {
            // Both values are read at release time, so a CommandParameter that changes between
            // press and release uses the newer value. A null command or a false CanExecute is
            // skipped without any feedback.
            ICommand command = (ICommand)depObj.GetValue(ClickCommandProperty);
            object commandParameter = depObj.GetValue(CommandParameterProperty);

            if (command != null && command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }
    }
}
