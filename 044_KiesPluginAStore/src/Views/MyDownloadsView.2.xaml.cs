/*
 * Defines two attached properties that let markup tie an ICommand to events on elements inside the
 * downloads view. Setting MenuItemClick on a MenuItem hooks its Click event, so the command runs
 * with data derived from the item's CommandParameter. Setting DeleteKeyClick on an element hooks
 * KeyDown, so the command runs when the Delete key is pressed. Each property's change callback
 * adds its static handler when a command first arrives and removes it when the value is cleared.
 * The handlers read the command back from the element when the event fires. The constructor itself
 * only loads the XAML content.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// Interaction logic for MyDownloadsView.xaml
	/// </summary>
	public partial class MyDownloadsView : UserControl
	{
        public static DependencyProperty MenuItemClickProperty =
            DependencyProperty.RegisterAttached("MenuItemClick", typeof(ICommand), typeof(MyDownloadsView),
                    new UIPropertyMetadata(OnMenuItemClicked));

        public static DependencyProperty DeleteKeyClickProperty =
            DependencyProperty.RegisterAttached("DeleteKeyClick", typeof(ICommand), typeof(MyDownloadsView),
                    new UIPropertyMetadata(OnDeleteKeyClicked));

		#region Constructors
		public MyDownloadsView()
		{
			this.InitializeComponent();
		}
		#endregion

        #region Methods

        // Getter and Setter for the MenuItemClick attached property.
        public static void SetMenuItemClick(DependencyObject target, ICommand value)
        {
            target.SetValue(MyDownloadsView.MenuItemClickProperty, value);
        }

        public static ICommand GetMenuItemClick(DependencyObject target)
        {
            return (ICommand)target.GetValue(MyDownloadsView.MenuItemClickProperty);
        }

        // Getter and Setter for the DeleteKeyClick attached property.
        public static void SetDeleteKeyClick(DependencyObject target, ICommand value)
        {
            target.SetValue(MyDownloadsView.DeleteKeyClickProperty, value);
        }

        public static ICommand GetDeleteKeyClick(DependencyObject target)
        {
            return (ICommand)target.GetValue(MyDownloadsView.DeleteKeyClickProperty);
        }


        // This callback is invoked by the property system when Command value is changed.
        // This callback hooks up the Click event of the element.
        private static void OnMenuItemClicked(DependencyObject target,
            DependencyPropertyChangedEventArgs e)
        {
            MenuItem element = target as MenuItem;
            if (element == null)
                throw new InvalidOperationException("This behavior can be attached to Menu item only.");
            // Subscribing only on a null-to-command change and unsubscribing only on a
            // command-to-null change keeps one handler per item. Swapping one command for another
            // leaves the existing subscription in place, and it still works because the handler
            // reads the current value at click time.
            if (e.NewValue != null && e.OldValue == null)
            {
                element.Click += MenuItemClicked;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                element.Click -= MenuItemClicked;
            }
        }

        // When the Click event occurs, invoke Command.
        private static void MenuItemClicked(object sender, RoutedEventArgs e)
        {
            UIElement element = (UIElement)sender;

            // Read back from the clicked item, so this is the latest command set; it is non-null
            // because the handler is removed once the value becomes null.
            ICommand command = (ICommand)element.GetValue(MenuItemClickProperty);
            // The CommandParameter must be a DependencyObject or null, or the cast throws. The
            // command receives what AStoreDataHolder.GetDataHolder returns for it, not the
            // parameter itself.
            DependencyObject target = (DependencyObject)element.GetValue(MenuItem.CommandParameterProperty);
            
            object dataHolder = AStoreDataHolder.GetDataHolder(target);
            command.Execute(dataHolder);

        }


        private static void OnDeleteKeyClicked(DependencyObject target,
            DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = target as FrameworkElement;
            if (element == null)
                throw new InvalidOperationException("This behavior can be attached to Menu item only.");
            if (e.NewValue != null && e.OldValue == null)
            {
                element.KeyDown += Element_KeyDown;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                element.KeyDown -= Element_KeyDown;
            }
        }

        private static void Element_KeyDown(object sender, KeyEventArgs e)
        {
            // Other keys are ignored; unlike the menu path, the command gets the element itself as
            // its parameter.
            if (e.Key == Key.Delete)
            {
                UIElement element = (UIElement)sender;

                ICommand command = (ICommand)element.GetValue(DeleteKeyClickProperty);
                command.Execute(sender);
            }
        }
        #endregion
    }
}
