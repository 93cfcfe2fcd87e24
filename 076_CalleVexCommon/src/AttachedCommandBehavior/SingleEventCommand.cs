/*
 * Runs an ICommand when a named public instance event of a dependency object fires, with
 * everything set up through two attached properties. TheCommandToRun only stores the command.
 * Setting RoutedEventName is what wires anything: OnRoutedEventNameChanged finds the event by
 * reflection and attaches a handler made by an EventHooker that holds the target object.
 */
using System.Windows;
using System.Windows.Input;
using System.Reflection;

namespace CalleVex.Common.AttachedCommandBehavior
{
    public static class SingleEventCommand
    {
        /// <summary>
        /// Defaults to null, and changing it wires nothing by itself; only a RoutedEventName change
        /// attaches a handler.
        /// </summary>
        public static readonly DependencyProperty TheCommandToRunProperty =
            DependencyProperty.RegisterAttached("TheCommandToRun",
                typeof(ICommand), typeof(SingleEventCommand), new FrameworkPropertyMetadata { DefaultValue = null });

        public static ICommand GetTheCommandToRun(DependencyObject d)
        {
            return (ICommand)d.GetValue(TheCommandToRunProperty);
        }

        public static void SetTheCommandToRun(DependencyObject d, ICommand value)
        {
            d.SetValue(TheCommandToRunProperty, value);
        }

        public static readonly DependencyProperty RoutedEventNameProperty =
            DependencyProperty.RegisterAttached("RoutedEventName",
                typeof(string), typeof(SingleEventCommand), new FrameworkPropertyMetadata { DefaultValue = string.Empty, PropertyChangedCallback = OnRoutedEventNameChanged });

        public static string GetRoutedEventName(DependencyObject d)
        {
            return (string)d.GetValue(RoutedEventNameProperty);
        }

        public static void SetRoutedEventName(DependencyObject d, string value)
        {
            d.SetValue(RoutedEventNameProperty, value);
        }

        /// <summary>
        /// Nothing happens when the object is null, when the new name is null or empty (the
        /// default), or when the object's type has no public instance event with exactly that name;
        /// none of these cases raises an error.
        /// </summary>
        private static void OnRoutedEventNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string routedEvent = (string)e.NewValue;

            if (d == null || string.IsNullOrEmpty(routedEvent))
                return;

            var eventHooker = new EventHooker();
            eventHooker.ObjectWithAttachedCommand = d;

            var theEvent = d.GetType().GetEvent(routedEvent, BindingFlags.Instance | BindingFlags.Public);
            if (theEvent != null)
            {
                theEvent.RemoveEventHandler(d, eventHooker.GetNewEventHandlerToRunCommand(theEvent));
                theEvent.AddEventHandler(d, eventHooker.GetNewEventHandlerToRunCommand(theEvent));
            }
        }
    }
}
