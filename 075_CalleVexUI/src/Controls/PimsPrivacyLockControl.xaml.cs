/*
 * A privacy-lock notice whose text and unlock button follow the bindable IsCanUnlock value.
 * Pressing the button raises a bubbling Unlocked routed event, so containers up the tree can react
 * without a direct reference to this control. ButtonCommand is exposed as a bindable command
 * property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CalleVex.Common.Resources;

namespace CalleVex.UI.Controls
{
    public partial class PimsPrivacyLockControl : UserControl
    {
        public ICommand ButtonCommand
        {
            get { return (ICommand)GetValue(ButtonCommandProperty); }
            set { SetValue(ButtonCommandProperty, value); }
        }

        /// <summary>
        /// Registered with no metadata, so it has no default value and no change callback.
        /// </summary>
        public static DependencyProperty ButtonCommandProperty = DependencyProperty.Register("ButtonCommand", typeof(ICommand), typeof(PimsPrivacyLockControl));

        /// <summary>
        /// Defaults to false. WPF runs the callback only on changes, so the default alone never
        /// runs the setter and the initial text comes from the XAML.
        /// </summary>
        public static PropertyMetadata IsCanUnlockMetadata = new PropertyMetadata(false, OnIsCanUnlockPropertyChagned);
        public static readonly DependencyProperty IsCanUnlockProperty = DependencyProperty.Register("IsCanUnlock", typeof(bool), typeof(PimsPrivacyLockControl), IsCanUnlockMetadata, null);

        private static void OnIsCanUnlockPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PimsPrivacyLockControl control = obj as PimsPrivacyLockControl;
            if (control == null)
            {
                return;
            }

            // Forwards the new dependency-property value to the setter-only CLR property, which
            // does the visual update.
            control.IsCanUnlock = (bool)e.NewValue;
        }
        /// <summary>
        /// Setter-only and never calls SetValue. Assigning it in code changes the text and button
        /// but not the bound dependency value.
        /// </summary>
        public bool IsCanUnlock
        {
            set
            {
                // True shows the notify message and the unlock button. False shows the reconnect
                // message and collapses the button so it takes no space.
                if (value)
                {
                    ui_tbkBodyText.Text = Res.CMN_PrivacylockNotifyMsg;
                    ui_btnUnlock.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_tbkBodyText.Text = Res.CMN_PrivacyLock_ReConnect;
                    ui_btnUnlock.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Bubble routing lets an ancestor element subscribe to Unlocked and receive it from any
        /// nested instance of this control.
        /// </summary>
        public static readonly RoutedEvent UnlockedEvent =
            EventManager.RegisterRoutedEvent("Unlocked", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PimsPrivacyLockControl));

        /// <summary>
        /// The CLR event wraps the routed event through AddHandler and RemoveHandler, so handlers
        /// live in the element's routed handler store.
        /// </summary>
        public event EventHandler Unlocked
        {
            add { AddHandler(PimsPrivacyLockControl.UnlockedEvent, value); }
            remove { RemoveHandler(PimsPrivacyLockControl.UnlockedEvent, value); }
        }

        public PimsPrivacyLockControl()
        {
            this.InitializeComponent();
        }

        private void ui_btnUnlock_Click(object sender, RoutedEventArgs e)
        {
            // The args carry UnlockedEvent as their routed event, which is what makes RaiseEvent
            // deliver them to the Unlocked handlers.
            RoutedEventArgs args = new RoutedEventArgs(PimsPrivacyLockControl.UnlockedEvent);
            RaiseEvent(args);
        }
    }
}
