namespace CalleVex.Common.AttachedCommandBehavior
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Joins an element's event to the command that SingleEventCommand attaches to it: when the
    /// event fires, the element's TheCommandToRun runs with the sender and event args as its
    /// parameter, if it can execute.
    /// </summary>
    internal sealed class EventHooker
    {
        public DependencyObject ObjectWithAttachedCommand { get; set; }

        /// <summary>
        /// A handler of the event's own delegate type that runs the command. The same hooker gives
        /// equal delegates, so removing one before adding it keeps a single subscription.
        /// </summary>
        public Delegate GetNewEventHandlerToRunCommand(EventInfo eventInfo)
        {
            if (eventInfo == null)
                throw new ArgumentNullException("eventInfo");

            return Delegate.CreateDelegate(eventInfo.EventHandlerType, this,
                typeof(EventHooker).GetMethod("OnEventRaised", BindingFlags.NonPublic | BindingFlags.Instance));
        }

        private void OnEventRaised(object sender, EventArgs e)
        {
            ICommand command = SingleEventCommand.GetTheCommandToRun(ObjectWithAttachedCommand);
            EventParameters parameters = new EventParameters(sender, e);
            if (command != null && command.CanExecute(parameters))
                command.Execute(parameters);
        }
    }
}
