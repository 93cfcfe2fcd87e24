/*
 * Attached property that runs an ICommand when a MenuItem's Click event fires, passing the
 * MenuItem itself as the command parameter. The change callback subscribes or unsubscribes one
 * shared Click handler, and that handler looks the command up on the sender at each click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public class MenuItemBehavior
    {
        public static DependencyProperty MenuItemClickProperty =
            DependencyProperty.RegisterAttached("MenuItemClick", typeof(ICommand),
            typeof(MenuItemBehavior), new UIPropertyMetadata(OnMenuItemClicked));

        public static void SetMenuItemClick(DependencyObject target, ICommand value)
        {
            target.SetValue(MenuItemClickProperty, value);
        }

        public static ICommand GetMenuItemClick(DependencyObject target)
        {
            return (ICommand)target.GetValue(MenuItemClickProperty);
        }

        private static void OnMenuItemClicked(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            MenuItem menuItem = target as MenuItem;

            // Attaching the property to anything other than a MenuItem throws as soon as the value
            // is set.
            if (menuItem == null)
            {
                throw new InvalidOperationException("This behavior can be attached to Menu item only.");
            }

            // Only the null-to-command and command-to-null transitions change the subscription.
            // Swapping one command for another keeps the existing handler, which reads the current
            // value when clicked.
            if (e.NewValue != null && e.OldValue == null)
            {
                menuItem.Click += MenuItemClicked;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                menuItem.Click -= MenuItemClicked;
            }
        }

        private static void MenuItemClicked(object sender, RoutedEventArgs e)
        {
            UIElement element = (UIElement)sender;
            ICommand command = (ICommand)element.GetValue(MenuItemClickProperty);
            // CanExecute is not consulted, so the command runs on every click.
            command.Execute(element);
        }
    }
}
