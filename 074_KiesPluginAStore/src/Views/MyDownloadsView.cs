/*
 * Provides two attached properties that work as behaviors. MenuItemClick on a MenuItem runs its
 * command on Click, and DeleteKeyClick on any FrameworkElement runs its command when Delete is
 * pressed. Each change callback subscribes its handler when the value goes from null to a command,
 * and unsubscribes it when the value goes back to null; replacing one command with another keeps
 * the existing subscription. The handlers read the property at event time, so they always execute
 * the command currently set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Model;
using Kies.Plugin.AStore.Controllers.Base;
using System.Windows.Input.StylusPlugIns;
using Kies.Plugin.AStore.Views.Base;
using Kies.UI;
using Kies.UI.Controls;
using Kies.Plugin.AStore.Controllers.Core;
using Kies.Plugin.AStore.Controllers.Base.Enums;
using System.Resources;
using Kies.Base;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Libs;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// MyDownloadsView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MyDownloadsView : UserControl
    {

        public MyDownloadsView()
        {
            InitializeComponent();
        }

        #region Attributes

        #region DependancyProperty

        #region MenuItemClick
        /// <summary>
        /// Set on MenuItem elements; any other target makes the change callback throw.
        /// </summary>
        public static DependencyProperty MenuItemClickProperty =
            DependencyProperty.RegisterAttached("MenuItemClick", typeof(ICommand), typeof(MyDownloadsView),
                new UIPropertyMetadata(new PropertyChangedCallback(OnMenuItemClicked)));
        public static void SetMenuItemClick(DependencyObject target, ICommand value)
        {
            target.SetValue(MenuItemClickProperty, value);
        }

        public static ICommand GetMenuItemClick(DependencyObject target)
        {
            return (ICommand)target.GetValue(MenuItemClickProperty);
        }
        #endregion

        #region DeleteKeyClick
        /// <summary>
        /// Set on any FrameworkElement; the command receives the element itself.
        /// </summary>
        public static DependencyProperty DeleteKeyClickProperty =
            DependencyProperty.RegisterAttached("DeleteKeyClick", typeof(ICommand), typeof(MyDownloadsView),
                new UIPropertyMetadata(new PropertyChangedCallback(OnDeleteKeyClicked)));
        public static void SetDeleteKeyClick(DependencyObject target, ICommand value)
        {
            target.SetValue(DeleteKeyClickProperty, value);
        }

        public static ICommand GetDeleteKeyClick(DependencyObject target)
        {
            return (ICommand)target.GetValue(DeleteKeyClickProperty);
        }
        #endregion

        #endregion
        #endregion

        #region Methods

        #region Event Handler
        /// <summary>
        /// Rejects any target that is not a MenuItem before touching subscriptions.
        /// </summary>
        private static void OnMenuItemClicked(DependencyObject target,
                                              DependencyPropertyChangedEventArgs e)
        {
            MenuItem targetMenuItem = target as MenuItem;

            if (targetMenuItem == null)
            {
                throw new InvalidOperationException(
                            "This behavior can be attached to Menu item only.");
            }

            // Only null-to-command and command-to-null transitions touch the subscription, so a
            // handler is never added twice.
            if (e.NewValue != null && e.OldValue == null)
            {
                targetMenuItem.Click += MenuItemClicked;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                targetMenuItem.Click -= MenuItemClicked;
            }
        }

        private static void MenuItemClicked(object sender, RoutedEventArgs e)
        {
            UIElement senderElement = (UIElement)sender;
            ICommand command = (ICommand)senderElement.GetValue(MenuItemClickProperty);
            // The menu item's CommandParameter must be a DependencyObject, or this cast throws; a
            // null parameter passes the cast.
            DependencyObject item = (DependencyObject)senderElement.GetValue(MenuItem.CommandParameterProperty);
            // The command receives what AStoreDataHolder returns for that object, not the object
            // itself.
            object oData = AStoreDataHolder.GetDataHolder(item);
            command.Execute(oData);
        }

        private static void OnDeleteKeyClicked(DependencyObject target,
                                              DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement targetElement = target as FrameworkElement;

            if (targetElement == null)
            {
                throw new InvalidOperationException(
                            "This behavior can be attached to Menu item only.");
            }

            // Same transition rule as for the menu item property.
            if (e.NewValue != null && e.OldValue == null)
            {
                targetElement.KeyDown += Element_KeyDown;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                targetElement.KeyDown -= Element_KeyDown;
            }
        }

        private static void Element_KeyDown(object sender, KeyEventArgs e)
        {
            // No key event is marked handled here, so it keeps routing.
            if (e.Key == Key.Delete)
            {
                UIElement senderElement = (UIElement)sender;
                ICommand command = (ICommand)senderElement.GetValue(DeleteKeyClickProperty);
                command.Execute(sender);
            }
        }
        #endregion
        #endregion

    }
}
