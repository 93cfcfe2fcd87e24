/*
 * Attached behavior that turns a single click on an element into a "GoToPage" event. Setting
 * ClickCommand hooks the element's left-button down and up events. A release with ClickCount 1 on
 * the element that received the last press reads ClickCommand and CommandParameter from it and
 * passes them to AStoreUI.GenerateEvent. The pressed element is kept in one static field shared by
 * every element using the behavior.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AStoreUI.Controls
{
    public class ListViewCommandBehavior
    {
        #region ClickCommand Attached Dependency Property

        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand), typeof(ListViewCommandBehavior), new FrameworkPropertyMetadata((ICommand)null, new PropertyChangedCallback(ClickCommandChanged)));

        public static ICommand GetClickCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ClickCommandProperty);
        }

        public static void SetClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClickCommandProperty, value);
        }

        #endregion

        #region CommandParameterProperty

        /// <summary>
        /// Must be a string when set, because ExecuteClick casts it to string for Param1.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(ListViewCommandBehavior), new PropertyMetadata((PropertyChangedCallback)null));

        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }
        #endregion

        #region CLICK

        private static void ClickCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = obj as UIElement;
            if (element != null)
            {
                // Handlers are detached before being added on every change, including a change
                // back to null, so a click fires once.
                element.MouseLeftButtonDown -= new MouseButtonEventHandler(HandlePreviewMouseLeftButtonDown);
                element.MouseLeftButtonUp -= new MouseButtonEventHandler(HandlePreviewMouseLeftButtonUp);
                element.MouseLeftButtonDown += new MouseButtonEventHandler(HandlePreviewMouseLeftButtonDown);
                element.MouseLeftButtonUp += new MouseButtonEventHandler(HandlePreviewMouseLeftButtonUp);
            }
        }



        /// <summary>
        /// Holds the element of the most recent press, so a press on A followed by a release on B
        /// raises nothing.
        /// </summary>
        private static object _downObj;

        private static void HandlePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseEventArgs)
        {

            if (sender != null)
            {
                _downObj = sender;
            }
        }

        private static void HandlePreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseEventArgs)
        {
            DependencyObject depObj = sender as DependencyObject;



            if (depObj != null && object.Equals(_downObj, depObj))
            {
                // Releases whose ClickCount is not 1 are ignored.
                if (mouseEventArgs.ClickCount == 1)
                {
                    ExecuteClick(depObj);
                }
            }
        }

        private static void ExecuteClick(DependencyObject depObj)
        {
            if (depObj != null)
            {
                ICommand command = GetClickCommand(depObj);
                object commandParam = GetCommandParameter(depObj);
                AStoreEventArgs EventArgs = new AStoreEventArgs();
                EventArgs.EventName = "GoToPage";

                // A null parameter raises nothing; a parameter of any other type makes this cast
                // throw.
                string uri = (string)commandParam;
                if (uri != null)
                {
                    EventArgs.Param1 = uri;
                    // Only Param1 varies per element; Param2 and Param3 are always the fixed
                    // values set here.
                    EventArgs.Param2 = "";
                    EventArgs.Param3 = "N";

                    // The command goes to AStoreUI.GenerateEvent as its first argument rather than
                    // being run through ICommand.Execute.
                    AStoreUI.GenerateEvent(command, EventArgs);
                }
            }
        }
        #endregion
    }
}
