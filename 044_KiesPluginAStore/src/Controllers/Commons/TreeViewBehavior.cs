/*
 * Attached property that runs an ICommand whenever a TreeView raises SelectedItemChanged. It is
 * registered under the name "SelectedItemChanged" and exposes only a setter. The change callback
 * subscribes or unsubscribes a shared handler, which reads the command back from the sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public class TreeViewBehavior
    {
        public static DependencyProperty SelectedItemProperty =
            DependencyProperty.RegisterAttached("SelectedItemChanged", typeof(ICommand),
            typeof(TreeViewBehavior), new UIPropertyMetadata(SelectedItemChanged));

        public static void SetSelectedItemChanged(DependencyObject target, ICommand value)
        {
            target.SetValue(SelectedItemProperty, value);
        }

        private static void SelectedItemChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            TreeView treeItem = target as TreeView;

            if (treeItem == null)
            {
                throw new InvalidOperationException("This behavior can be attached to TreeView item only.");
            }

            // Only the null transitions attach or detach the handler. Swapping one non-null
            // command for another keeps the existing subscription.
            if (e.NewValue != null && e.OldValue == null)
            {
                treeItem.SelectedItemChanged += SelectionChanged;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                treeItem.SelectedItemChanged -= SelectionChanged;
            }
        }

        private static void SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            UIElement element = (UIElement)sender;
            ICommand command = (ICommand)element.GetValue(SelectedItemProperty);
            // The command receives the TreeView itself, not the newly selected item, and
            // CanExecute is not checked.
            command.Execute(element);
        }
    }
}
