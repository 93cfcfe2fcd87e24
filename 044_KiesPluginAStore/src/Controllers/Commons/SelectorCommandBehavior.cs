/*
 * Binds an ICommand and an optional parameter to a completed left click on a FrameworkElement
 * through attached properties. Setting ClickCommand hooks both MouseLeftButtonDown and
 * MouseLeftButtonUp. The down handler records the pressed element in a static field shared by
 * every element that uses this class. The up handler runs the command through ExecuteClick only if
 * the release lands on that same element as a single click, so a press on one element released
 * over another does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public class SelectorCommandBehavior
    {
        #region Static Fields

        /// <summary>
        ///     Attached Dependency Property for the Click Event
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.RegisterAttached(
                "ClickCommand",
                typeof(ICommand),
                typeof(SelectorCommandBehavior),
                new FrameworkPropertyMetadata(null, ClickCommandChanged));

        /// <summary>
        ///     Attached Dependency Property for the CommandParameter
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached(
                "CommandParameter",
                typeof(object),
                typeof(SelectorCommandBehavior),
                new PropertyMetadata(null));

        /// <summary>
        /// Holds the last element pressed among all elements that use this behavior. Each press
        /// overwrites it, and a release does not clear it.
        /// </summary>
        private static object _downObj = null;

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
            if (element != null)
            {
                // Both handlers are removed before being added, so repeated assignments of
                // ClickCommand leave one subscription of each per element.
                element.MouseLeftButtonDown -= HandlePreviewMouseLeftButtonDown;
                element.MouseLeftButtonUp -= HandlePreviewMouseLeftButtonUp;
                element.MouseLeftButtonDown += HandlePreviewMouseLeftButtonDown;
                element.MouseLeftButtonUp += HandlePreviewMouseLeftButtonUp;
            }
        }

        private static void HandlePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseEventArgs)
        {
            if (sender != null)
            {
                // When nested elements both use this behavior, the bubbling press reaches the
                // inner one first and the outer one last, so _downObj ends as the outer element.
                // On release only the outer command runs, because the inner up handler sees a
                // mismatch.
                _downObj = sender;
            }
        }

        private static void HandlePreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseEventArgs)
        {
            var element = sender as DependencyObject;
            // Only a release whose event reports a ClickCount of 1 runs the command; any other
            // count is ignored.
            if (element != null && object.Equals(_downObj, element) && mouseEventArgs.ClickCount == 1)
            {
                ExecuteClick(element);
            }
        }

        private static void ExecuteClick(DependencyObject depObj)
        {
            // Command and parameter are read from the released element at that moment. A null
            // command or a false CanExecute ends the click without effect.
            var command = (ICommand)depObj.GetValue(ClickCommandProperty);
            var commandParameter = depObj.GetValue(CommandParameterProperty);

            if (command == null)
            {
                return;
            }

            if (command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }

        #endregion Methods
    }
}
