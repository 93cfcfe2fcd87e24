/*
 * Runs an attached ICommand when a mouse button is pressed and released on the same
 * FrameworkElement, as a single click. Setting ClickCommand hooks down and up handlers. The down
 * handler records the sender in one static field shared by every element using this class. The up
 * handler compares the releasing element with it before ExecuteClick reads the command and
 * parameter off that element and runs the command when CanExecute allows.
 */
using System.Windows;
using System.Windows.Input;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class SelectorClickCommand
    {
        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand), typeof(SelectorClickCommand),
                new FrameworkPropertyMetadata(null, ClickCommandChanged));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(SelectorClickCommand),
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
        /// Handlers are removed and added again on every ClickCommand change.
        /// </summary>
        private static void ClickCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var clickControl = obj as FrameworkElement;

            if (clickControl != null)
            {
                clickControl.MouseDown -= clickControl_MouseDown;
                clickControl.MouseUp -= clickControl_MouseUp;
                clickControl.MouseDown += clickControl_MouseDown;
                clickControl.MouseUp += clickControl_MouseUp;
            }
        }

        #region mousedown과 mouseup은 동일하게 selector 기준으로, click은 touch와 마우스를 동일하게 일관적으로 처리하기 위해 down, up을 동일 개체로 잡습니다.
        /// <summary>
        /// Static, so one press target is remembered for the whole application rather than per
        /// element; each later press overwrites it, and a release does not clear it.
        /// </summary>
        private static object _downObj = null;

        /// <summary>
        /// Hooked to MouseDown, so any mouse button counts as a press.
        /// </summary>
        static void clickControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender != null)
            {
                _downObj = sender;
            }
        }

        static void clickControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var depObj = sender as DependencyObject;

            // Example: pressing on item A and releasing on item B leaves _downObj as A, so B's
            // release does nothing; a release whose event reports a ClickCount other than 1 is
            // ignored as well.
            if (depObj != null && Equals(_downObj, depObj) && e.ClickCount == 1)
            {
                ExecuteClick(depObj);
            }
        }
        #endregion

        private static void ExecuteClick(DependencyObject depObj)
        {
            // A null command ends the click with no effect, and a false CanExecute skips it the
            // same way.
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


    }
}
