/*
 * Runs an attached ICommand when the left mouse button is pressed and released on the same
 * FrameworkElement. Setting ClickCommand hooks left-button down and up handlers. The down handler
 * stores the sender in a static field. The up handler executes the command only if the releasing
 * element is that stored one and the event reports a single click, reading the command and
 * parameter off the element at release time.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class SelectorCommandBehavior
    {
        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand), typeof(SelectorCommandBehavior),
                new FrameworkPropertyMetadata(null, ClickCommandChanged));

        /// <summary>
        /// Parameter changes need no rewiring, since the parameter is read only when a click
        /// completes.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(SelectorCommandBehavior),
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
        /// Handlers are removed and added again on every change of ClickCommand, so each press and
        /// release fires once.
        /// </summary>
        private static void ClickCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Only FrameworkElements get handlers; on other objects the attached values have no
            // effect.
            var clickControl = obj as FrameworkElement;

            if (clickControl != null)
            {
                clickControl.MouseLeftButtonDown -= HandlePreviewMouseLeftButtonDown;
                clickControl.MouseLeftButtonUp -= HandlePreviewMouseLeftButtonUp;
                clickControl.MouseLeftButtonDown += HandlePreviewMouseLeftButtonDown;
                clickControl.MouseLeftButtonUp += HandlePreviewMouseLeftButtonUp;
            }
        }

        #region mousedown과 mouseup은 동일하게 selector 기준으로, click은 touch와 마우스를 동일하게 일관적으로 처리하기 위해 down, up을 동일 개체로 잡습니다.
        /// <summary>
        /// Shared by every element that uses this class, and kept until the next left-button press
        /// on any of them replaces it.
        /// </summary>
        private static object _downObj = null;

        static void HandlePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseEventArgs)
        {
            if (sender != null)
            {
                _downObj = sender;
            }
        }

        private static void HandlePreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseEventArgs)
        {
            var depObj = sender as DependencyObject;

            // Example: press on row 1, then drag and release on row 2: _downObj is row 1, so
            // Equals fails and nothing runs; press and release on row 1 with ClickCount 1 runs row
            // 1's command.
            if (depObj != null && Equals(_downObj, depObj) && mouseEventArgs.ClickCount == 1)
            {
                ExecuteClick(depObj);
            }
        }
        #endregion

        private static void ExecuteClick(DependencyObject depObj)
        {
            var command = (ICommand)depObj.GetValue(ClickCommandProperty);
            var commandParameter = depObj.GetValue(CommandParameterProperty);

            if (command == null)
            {
                return;
            }
            
            // CanExecute receives the same parameter that Execute will get; a false result skips
            // the command silently.
            if (command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);

                
            }
        }


    }
}
