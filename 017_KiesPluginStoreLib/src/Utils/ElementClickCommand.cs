/*
 * Attaches ICommand execution to left-button mouse events on any FrameworkElement through attached
 * properties set in markup. Setting ClickCommand subscribes down and up handlers, and the command
 * runs on the up only when the same element received the down. Setting LeftMouseDownCommand runs
 * its command on the down itself. Both paths end in ExecuteClick, which reads the element's
 * CommandParameter at event time and runs each command set on that element whose CanExecute
 * returns true. The pressed element is kept in one static field shared by all elements, so press
 * tracking assumes one press at a time.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Provider;

namespace Kies.Plugin.StoreLib.Utils
{
    public class ElementClickCommand
    {
        #region DependencyProperties

        /// <summary>
        /// Each change of the value detaches the handlers before attaching them, so one click runs
        /// the command once.
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand), typeof(ElementClickCommand),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(ClickCommandChanged)));

        /// <summary>
        /// This command fires on the button-down alone; its changed callback also hooks Unloaded so
        /// the command is cleared when the element unloads.
        /// </summary>
        public static readonly DependencyProperty LeftMouseDownCommandProperty =
            DependencyProperty.RegisterAttached("LeftMouseDownCommand", typeof(ICommand), typeof(ElementClickCommand),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(LeftMouseDownCommandChanged)));

        /// <summary>
        /// There is no change callback here; ExecuteClick reads the parameter afresh on each event,
        /// so a new value takes effect on the next click.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(Object), typeof(ElementClickCommand),
            new PropertyMetadata(null));

        public static ICommand GetClickCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ClickCommandProperty);
        }

        public static void SetClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClickCommandProperty, value);
        }

        public static ICommand GetLeftMouseDownCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(LeftMouseDownCommandProperty);
        }

        public static void SetLeftMouseDownCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(LeftMouseDownCommandProperty, value);
        }

        public static Object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, Object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        #endregion DependencyProperties


        /// <summary>
        /// 마우스 클릭시 이벤트 발생(Down+Up)
        /// </summary>
        private static void ClickCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Only FrameworkElement targets get handlers, so on other objects setting the property
            // has no effect. The handlers stay attached when the value becomes null, and the null
            // check in ExecuteClick then stops any execution.
            FrameworkElement ctrl = obj as FrameworkElement;
            if (ctrl != null)
            {
                ctrl.MouseLeftButtonDown -= new MouseButtonEventHandler(OnMouseLeftButtonDown);
                ctrl.MouseLeftButtonUp -= new MouseButtonEventHandler(OnExecuteHandle);
                ctrl.MouseLeftButtonDown += new MouseButtonEventHandler(OnMouseLeftButtonDown);
                ctrl.MouseLeftButtonUp += new MouseButtonEventHandler(OnExecuteHandle);
            }
        }

        /// <summary>
        /// Holds the last element that received a left-button down through the ClickCommand
        /// handler. It is static, shared by every element, and cleared on every up.
        /// </summary>
        static object _downObj;

        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender != null)
            {
                _downObj = sender;
            }
        }

        private static void OnExecuteHandle(object sender, MouseButtonEventArgs e)
        {
            DependencyObject depObj = sender as DependencyObject;

            // For example, pressing on A and releasing over B makes B's up see _downObj equal to
            // A, so nothing runs. The up event must also report a ClickCount of 1.
            if (depObj != null && object.Equals(_downObj, depObj) && e.ClickCount == 1)
            {
                ExecuteClick(depObj);
            }
            // The field is cleared after each up whether or not a command ran, so a later up with
            // no fresh down on the same element cannot fire.
            _downObj = null;
        }

        private static void OnExecuteHandleUnloaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement depObj = sender as FrameworkElement;
            if (depObj != null)
            {
                depObj.Unloaded -= new RoutedEventHandler(OnExecuteHandleUnloaded);
                depObj.MouseLeftButtonDown -= new MouseButtonEventHandler(OnExecuteHandle);
                depObj.MouseLeftButtonUp -= new MouseButtonEventHandler(OnExecuteHandle);
                SetClickCommand(depObj, null);
            }
        }

        /// <summary>
        /// 마우스 클릭시 Down만 하면 이벤트 발생
        /// (What differences between Down and Up event on a UIElement? : http://stackoverflow.com/questions/9552732/what-differences-between-down-and-up-event-on-a-uielement)
        /// </summary>
        private static void LeftMouseDownCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement ctrl = obj as FrameworkElement;
            if (ctrl != null)
            {
                // The handlers are static methods, so a newly created delegate equals the attached
                // one and -= removes it; removing before adding keeps one subscription of each
                // handler per element however often the value changes.
                ctrl.MouseLeftButtonDown -= new MouseButtonEventHandler(OnLeftButtonDownExecuteHandle);
                ctrl.Unloaded -= new RoutedEventHandler(OnLeftButtonDownExecuteHandleUnloaded);
                ctrl.MouseLeftButtonDown += new MouseButtonEventHandler(OnLeftButtonDownExecuteHandle);
                ctrl.Unloaded += new RoutedEventHandler(OnLeftButtonDownExecuteHandleUnloaded);
            }
        }

        private static void OnLeftButtonDownExecuteHandle(object sender, MouseButtonEventArgs e)
        {
            DependencyObject depObj = sender as DependencyObject;
            if (depObj != null)
            {
                // No matching up is needed. Because ExecuteClick also runs a ClickCommand set on
                // the same element, such an element runs that command here as well.
                ExecuteClick(depObj);
            }
        }

        private static void OnLeftButtonDownExecuteHandleUnloaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement depObj = sender as FrameworkElement;
            if (depObj != null)
            {
                // Removes both handlers, then clears the command, so ExecuteClick finds no
                // LeftMouseDownCommand on this element afterwards.
                depObj.Unloaded -= new RoutedEventHandler(OnLeftButtonDownExecuteHandleUnloaded);
                depObj.MouseLeftButtonDown -= new MouseButtonEventHandler(OnLeftButtonDownExecuteHandle);
                SetLeftMouseDownCommand(depObj, null);
            }
        }

        /// <summary>
        /// 이벤트 발생시 Command 호출
        /// </summary>
        private static void ExecuteClick(DependencyObject depObj)
        {
            ICommand clickCommand = (ICommand)depObj.GetValue(ClickCommandProperty);
            ICommand leftMouseDownCommand = (ICommand)depObj.GetValue(LeftMouseDownCommandProperty);
            Object commandParameter = depObj.GetValue(CommandParameterProperty);
            // Both commands are read from the element that raised the event. An element with both
            // set runs both on a press from the down handler, and both again on the release from
            // the up handler when the press started on it.
            if (clickCommand != null && clickCommand.CanExecute(commandParameter))
            {
                clickCommand.Execute(commandParameter);
            }
            if (leftMouseDownCommand != null && leftMouseDownCommand.CanExecute(commandParameter))
            {
                leftMouseDownCommand.Execute(commandParameter);
            }
        }
    }
}
