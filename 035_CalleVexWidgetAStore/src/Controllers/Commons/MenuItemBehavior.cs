/*
 * Binds an ICommand to a MenuItem's Click through an attached property. When the property goes
 * from null to a command, the Click handler is subscribed, and when it goes back to null, it is
 * removed. Swapping one command for another leaves the single subscription in place. The handler
 * reads the current value at click time, so the newest command runs, with the MenuItem itself as
 * its parameter. Attaching the property to anything other than a MenuItem throws
 * InvalidOperationException.
 */
namespace CalleVex.Widget.AStore.Controllers.Commons {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class MenuItemBehavior {
        public static DependencyProperty MenuItemClickProperty =
            DependencyProperty.RegisterAttached("MenuItemClick", typeof(ICommand), typeof(MenuItemBehavior), 
            new UIPropertyMetadata(OnMenuItemClicked));

        public static void SetMenuItemClick(DependencyObject target, ICommand value) {
            target.SetValue(MenuItemBehavior.MenuItemClickProperty, value);
        }

        public static ICommand GetMenuItemClick(DependencyObject target) {
            return (ICommand)target.GetValue(MenuItemBehavior.MenuItemClickProperty);
        }

        private static void OnMenuItemClicked(DependencyObject target, DependencyPropertyChangedEventArgs e) {
            MenuItem item = target as MenuItem;
            if (item == null) {
                throw new InvalidOperationException("This behavior can be attached to Menu item only.");
            }

            // Only the null transitions change the subscription, so the handler is never added
            // twice.
            if (e.NewValue != null && e.OldValue == null) {
                item.Click += new RoutedEventHandler(MenuItemClicked);
            } else if (e.NewValue == null && e.OldValue != null) {
                item.Click -= new RoutedEventHandler(MenuItemClicked);
            }
        }

        private static void MenuItemClicked(object sender, RoutedEventArgs e) {
            UIElement ele = (UIElement)sender;
            ICommand command = (ICommand)ele.GetValue(MenuItemBehavior.MenuItemClickProperty);
            // CanExecute is not consulted; the command runs on every click.
            command.Execute(ele);
        }
    }
}
