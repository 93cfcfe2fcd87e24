/*
 * Lets XAML bind an ICommand and an optional parameter to a left mouse press on a FrameworkElement
 * through two attached properties. Setting ClickCommand calls ClickCommandChanged, which hooks the
 * element's MouseLeftButtonDown event. Each press then goes to ExecuteClick, which reads both
 * properties from the pressed element at that moment and runs the command if it allows. The
 * command fires on press, not on release.
 */
using System.Windows;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// All state lives in the attached property values of each element; the class holds no mutable
    /// static fields.
    /// </summary>
    public class ElementClickCommand
    {
        #region Static Fields

        /// <summary>
        ///     Attached Dependency Property for the Click Event
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.RegisterAttached(
                "ClickCommand",
                typeof(ICommand),
                typeof(ElementClickCommand),
                new FrameworkPropertyMetadata(null, ClickCommandChanged));

        /// <summary>
        ///     Attached Dependency Property for the CommandParameter
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached(
                "CommandParameter",
                typeof(object),
                typeof(ElementClickCommand),
                new PropertyMetadata(null));

        #endregion Static Fields

        #region Public Methods

        /// <summary>
        ///     Get the Click Command
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static ICommand GetClickCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ClickCommandProperty);
        }

        /// <summary>
        ///     Sets the Click Command
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClickCommandProperty, value);
        }

        /// <summary>
        ///     Command Parameter Getter
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        /// <summary>
        ///     Command Parameter Setter
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        #endregion Public Methods

        #region Methods

        private static void ClickCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var element = obj as FrameworkElement;
            // An element that is not a FrameworkElement keeps the value but gets no handler, so
            // its command never runs.
            if (element != null)
            {
                // Removing the handler before adding it keeps one subscription per element, so
                // assigning ClickCommand more than once does not run the command more than once
                // per press. Setting it back to null leaves the handler attached, and ExecuteClick
                // then returns early.
                element.MouseLeftButtonDown -= HandlePreviewMouseLeftButtonDown;
                element.MouseLeftButtonDown += HandlePreviewMouseLeftButtonDown;
            }
        }

        private static void HandlePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = sender as DependencyObject;
            if (element != null)
            {
                ExecuteClick(element);
            }
        }

        private static void ExecuteClick(DependencyObject depObj)
        {
            // Both values are read at press time, so changing CommandParameter after ClickCommand
            // needs no new subscription.
            var command = (ICommand)depObj.GetValue(ClickCommandProperty);
            var commandParameter = depObj.GetValue(CommandParameterProperty);

            if (command == null)
            {
                return;
            }

            // A false CanExecute for this parameter skips the press without any effect.
            if (command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }

        #endregion Methods
    }
}
