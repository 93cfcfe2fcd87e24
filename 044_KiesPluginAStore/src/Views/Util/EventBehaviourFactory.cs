using System;
using System.Windows;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Views.Util
{
    /// <summary>
    /// Makes attached properties that run the ICommand they hold whenever an element raises a
    /// routed event (TextBoxBehaviour's TextChangedCommand for TextChanged). The command gets the
    /// element as its parameter, and runs only when it can.
    /// </summary>
    public static class EventBehaviourFactory
    {
        public static DependencyProperty CreateCommandExecutionEventBehaviour(RoutedEvent routedEvent, string propertyName, Type ownerType)
        {
            DependencyProperty property = null;
            property = DependencyProperty.RegisterAttached(propertyName, typeof(ICommand), ownerType,
                new PropertyMetadata(null, (d, e) =>
                {
                    UIElement element = d as UIElement;
                    // The handler is added once, when the first command is set; it runs whichever
                    // command the element holds when the event comes.
                    if (element != null && e.OldValue == null && e.NewValue != null)
                    {
                        element.AddHandler(routedEvent, new RoutedEventHandler((sender, args) =>
                        {
                            ICommand command = element.GetValue(property) as ICommand;
                            if (command != null && command.CanExecute(element))
                            {
                                command.Execute(element);
                            }
                        }));
                    }
                }));
            return property;
        }
    }
}
