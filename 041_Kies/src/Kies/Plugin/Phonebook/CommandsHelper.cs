/*
 * Decides whether a command source's command may run right now. A routed command is asked with a
 * parameter and a target, while any other ICommand is asked with the parameter alone. A source
 * with no command always yields false.
 */
using System.Windows.Input;
using System.Windows;

namespace Kies.Plugin.Phonebook
{
    public static class CommandsHelper
    { 
        public static bool CanExecuteCommandSource(ICommandSource commandSource)
        {
            ICommand command = commandSource.Command;

            if (command != null)
            {
                object commandParameter = commandSource.CommandParameter;

                IInputElement target = commandSource.CommandTarget;


                RoutedCommand routedCommand = command as RoutedCommand;

                if (routedCommand != null)
                {
                    // A routed command with no explicit target falls back to the source itself
                    // when it is an input element, so routing starts from the control. Otherwise
                    // the target stays null.
                    if ( target == null )
                       target = commandSource as IInputElement;


                    return routedCommand.CanExecute(commandParameter, target);
                }
                else
                {
                    return command.CanExecute(commandParameter);
                }


            }
            else
            {
                return false;
            }

        }

    }

}
