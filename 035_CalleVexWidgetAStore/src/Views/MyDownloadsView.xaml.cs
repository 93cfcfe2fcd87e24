/*
 * Code-behind for a downloads view that adds two attached command behaviors for use in XAML.
 * Setting MenuItemClick on a MenuItem hooks its Click event, so the stored command runs with data
 * taken from the menu item's CommandParameter. Setting DeleteKeyClick on any FrameworkElement
 * hooks KeyDown, so the Delete key runs that command. Each property's change callback subscribes
 * the handler when the value goes from null to non-null, and unsubscribes it when the value
 * returns to null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.Controllers.Utils;

namespace CalleVex.Widget.AStore.Views
{
    public partial class MyDownloadsView : UserControl
    {
        public MyDownloadsView()
        {
            InitializeComponent();
        }

        public static DependencyProperty MenuItemClickProperty =
            DependencyProperty.RegisterAttached("MenuItemClick", typeof(ICommand),
            typeof(MyDownloadsView), new UIPropertyMetadata(OnMenuItemClicked));

        public static void SetMenuItemClick(DependencyObject target, ICommand value)
        {
            target.SetValue(MenuItemClickProperty, value);
        }
        public static ICommand GetMenuItemClick(DependencyObject target)
        {
            return (ICommand)target.GetValue(MenuItemClickProperty);
        }

        public static DependencyProperty DeleteKeyClickProperty =
           DependencyProperty.RegisterAttached("DeleteKeyClick", typeof(ICommand),
           typeof(MyDownloadsView), new UIPropertyMetadata(OnDeleteKeyClicked));

        public static void SetDeleteKeyClick(DependencyObject target, ICommand value)
        {
            target.SetValue(DeleteKeyClickProperty, value);
        }
        public static ICommand GetDeleteKeyClick(DependencyObject target)
        {
            return (ICommand)target.GetValue(DeleteKeyClickProperty);
        }

        private static void OnMenuItemClicked(DependencyObject target,
            DependencyPropertyChangedEventArgs e)
        {
            MenuItem element = target as MenuItem;
            if (element == null)
            {
                throw new InvalidOperationException("This behavior can be attached to Menu item only.");
            }

            // Replacing one non-null command with another changes no subscription. The handler
            // reads the property at click time, so the newer command is the one that runs.
            if ((e.NewValue != null) && (e.OldValue == null))
            {
                element.Click += MenuItemClicked;
            }
            else if ((e.NewValue == null) && (e.OldValue != null))
            {
                element.Click -= MenuItemClicked;
            }
        }

        private static void MenuItemClicked(object sender, RoutedEventArgs e)
        {
            UIElement element = (UIElement)sender;
            ICommand command = (ICommand)element.GetValue(MenuItemClickProperty);
            // The menu item's CommandParameter is cast to DependencyObject. The command receives
            // whatever AStoreDataHolder.GetDataHolder returns for it, rather than the parameter
            // itself.
            DependencyObject _dependencyObject = (DependencyObject)element.GetValue(MenuItem.CommandParameterProperty);

            object _parameter = AStoreDataHolder.GetDataHolder(_dependencyObject);

            command.Execute(_parameter);
        }

        private static void OnDeleteKeyClicked(DependencyObject target,
           DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = target as FrameworkElement;
            if (element == null)
            {
                throw new InvalidOperationException("This behavior can be attached to Menu item only.");
            }

            // Because the handler is subscribed only on a null-to-non-null change, repeated
            // assignments of commands do not attach it twice to the same element.
            if ((e.NewValue != null) && (e.OldValue == null))
            {
                element.KeyDown += Element_KeyDown;
            }
            else if ((e.NewValue == null) && (e.OldValue != null))
            {
                element.KeyDown -= Element_KeyDown;
            }
        }

        /// <summary>
        /// Keys other than Delete are ignored. The command receives the element that raised KeyDown
        /// as its parameter.
        /// </summary>
        static void Element_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                UIElement element = (UIElement)sender;
                ICommand command = (ICommand)element.GetValue(DeleteKeyClickProperty);

                command.Execute(sender);
            }
        }
    }
}
