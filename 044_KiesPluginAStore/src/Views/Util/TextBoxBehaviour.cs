/*
 * Attached property that lets XAML bind an ICommand to a text box's TextChanged event.
 * EventBehaviourFactory builds the property from TextBoxBase.TextChangedEvent, and the static
 * Set/Get pair is the accessor convention XAML needs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Views.Util
{
    public static class TextBoxBehaviour
    {
        public static readonly DependencyProperty TextChangedCommand = EventBehaviourFactory.CreateCommandExecutionEventBehaviour(
            TextBoxBase.TextChangedEvent, "TextChangedCommand", typeof(TextBoxBehaviour));

        public static void SetTextChangedCommand(DependencyObject o, ICommand value)
        {
            o.SetValue(TextChangedCommand, value);
        }
        public static ICommand GetTextChangedCommand(DependencyObject o)
        {
            // Returns null when nothing is set or the stored value is not an ICommand.
            return o.GetValue(TextChangedCommand) as ICommand;
        }
    }
}
