/*
 * Attached properties that bind ICommand objects to left-button presses on TextBlocks. Setting
 * DoubleClickCommand or ClickCommand on a TextBlock hooks one preview handler, which runs
 * DoubleClickCommand on a double press when the block is named txtSongItem and ClickCommand on a
 * single press for any other name. The command receives the CommandParameter attached to the same
 * element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StoreUI_ko_KR.ListViewControl
{
    public class ListViewCommandBehavior
    {
        public static readonly DependencyProperty DoubleClickCommandProperty =
            DependencyProperty.RegisterAttached("DoubleClickCommand",
            typeof(ICommand), typeof(ListViewCommandBehavior),
            new FrameworkPropertyMetadata(null,
                new PropertyChangedCallback(DoubleClickCommandChanged)));

        /// <summary>
        /// This shares DoubleClickCommandChanged as its change callback, so setting either command
        /// wires up the same handler.
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.RegisterAttached("ClickCommand",
            typeof(ICommand), typeof(ListViewCommandBehavior),
            new FrameworkPropertyMetadata(null,
                new PropertyChangedCallback(DoubleClickCommandChanged)));

        /// <summary>
        /// Passed unchanged to whichever command runs; null when not set.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter",
            typeof(object), typeof(ListViewCommandBehavior),
            new PropertyMetadata(null));

        public static ICommand GetDoubleClickCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(DoubleClickCommandProperty);
        }

        public static void SetDoubleClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(DoubleClickCommandProperty, value);
        }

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
        /// Only TextBlocks get wired up; other element types store the property but never run a
        /// command. Removing first keeps a single subscription when both commands are set.
        /// </summary>
        private static void DoubleClickCommandChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            TextBlock textBlock = obj as TextBlock;

            if (textBlock != null)
            {
                textBlock.PreviewMouseLeftButtonDown -= HandlePreviewMouseLeftButtonDown;
                textBlock.PreviewMouseLeftButtonDown += HandlePreviewMouseLeftButtonDown;
            }
        }

        /// <summary>
        /// Only TextBlocks are subscribed, so the sender is one. On txtSongItem the first press of
        /// a pair (ClickCount 1) does nothing and the second (ClickCount 2) runs the double-click
        /// command; on other blocks only ClickCount 1 fires, so a double press runs ClickCommand
        /// once.
        /// </summary>
        private static void HandlePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseEventArgs)
        {
            DependencyObject depObj = sender as DependencyObject;
            if (depObj != null)
            {
                TextBlock txtBlock = depObj as TextBlock;
                if (txtBlock.Name == "txtSongItem")
                {
                    if (mouseEventArgs.ClickCount == 2)
                    {
                        ExecuteDoubleClick(depObj);
                    }
                }
                else
                {
                    if (mouseEventArgs.ClickCount == 1)
                    {
                        ExecuteClick(depObj);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the double-click command when a TextBlock or Button sender gets a right-button
        /// press.
        /// </summary>
        private static void HandlePreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject depObj = sender as DependencyObject;
            if (depObj != null)
            {
                TextBlock txtBlock = depObj as TextBlock;
                if (txtBlock != null)
                {
                    ExecuteDoubleClick(depObj);
                }
                else
                {
                    Button btn = depObj as Button;
                    if (btn != null)
                    {
                        ExecuteDoubleClick(depObj);
                    }
                }
            }
        }

        /// <summary>
        /// Command and parameter are read from the element itself; a missing command is skipped,
        /// and Execute is called without a CanExecute check.
        /// </summary>
        private static void ExecuteDoubleClick(DependencyObject depObj)
        {
            if (depObj != null)
            {
                ICommand command = ListViewCommandBehavior.GetDoubleClickCommand(depObj);
                object parameter = ListViewCommandBehavior.GetCommandParameter(depObj);
                if (command != null)
                    command.Execute(parameter);
            }
        }

        /// <summary>
        /// Same as ExecuteDoubleClick but reads ClickCommand.
        /// </summary>
        private static void ExecuteClick(DependencyObject depObj)
        {
            if (depObj != null)
            {
                ICommand command = ListViewCommandBehavior.GetClickCommand(depObj);
                object parameter = ListViewCommandBehavior.GetCommandParameter(depObj);
                if (command != null)
                    command.Execute(parameter);
            }
        }
    }
}
