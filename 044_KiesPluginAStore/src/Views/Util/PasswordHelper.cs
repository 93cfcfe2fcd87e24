/*
 * Attached properties that let a PasswordBox's text take part in data binding. With Attach true,
 * each PasswordChanged copies the box's text into the Password attached property under an
 * IsUpdating flag, which stops the change callback from writing it back. A value set on Password
 * goes the other way: the callback writes it into the box with PasswordChanged unhooked, then
 * hooks it again.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Util
{
    public static class PasswordHelper
    {
        #region Attached Properties

        #region Password Attached Property

        /// <summary>
        /// Default is null and the metadata sets no two-way default, so a binding must ask for
        /// TwoWay mode to receive typed text.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached("Password",
                typeof(string), typeof(PasswordHelper),
                new FrameworkPropertyMetadata(null,
                    new PropertyChangedCallback(OnPasswordPropertyChanged)));

        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        private static void OnPasswordPropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            // Non-PasswordBox targets are ignored. The handler is removed before setting the text
            // and re-added afterwards even if Attach was never set, so assigning Password alone
            // also starts copying typed text back.
            PasswordBox password = sender as PasswordBox;
            if (password != null)
            {
                // Disconnect the manipulation handling
                password.PasswordChanged -= PasswordChanged;      
                
                // IsUpdating is true only while PasswordChanged copies the box's own text, so that
                // value is not pushed back into the box.
                if (!(bool)GetIsUpdating(password))
                {
                    password.Password = (string)e.NewValue;
                }

                // Lastly, wire up handling.
                password.PasswordChanged += PasswordChanged;
            }
        }

        #endregion         

        #region Attach Property

        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach",
                typeof(bool), typeof(PasswordHelper),
                new PropertyMetadata(false, Attach));

        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        /// <summary>
        /// Called only when Attach changes value, so setting true twice subscribes once; going from
        /// true to false unsubscribes.
        /// </summary>
        private static void Attach(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            PasswordBox password = sender as PasswordBox;
            if (password != null)
            {
                // Unhook any existing manipulation handling 
                if ((bool)e.OldValue)
                {
                    password.PasswordChanged -= PasswordChanged;                        
                }

                // Lastly, wire up handling.
                if ((bool)e.NewValue)
                {
                    password.PasswordChanged += PasswordChanged;                        
                }
            }
        }

        #endregion

        #endregion

        #region Private Members

        // Using a DependencyProperty as the backing store for IsUpdating (internal use only). 
        // This keeps track of whether the password is currently being updated. 
        // This enables to update the UI from the ViewModel and to update the ViewModel from the UI. 
        private static readonly DependencyProperty IsUpdatingProperty =
            DependencyProperty.RegisterAttached("IsUpdating",
                typeof(bool), typeof(PasswordHelper));

        /// <summary>
        /// IsUpdating is registered without metadata, so its default is false and this unboxing
        /// never sees null.
        /// </summary>
        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        // Sends the new password back to the ViewModel 
        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox password = sender as PasswordBox;
            if (password != null)
            {
                // The flag brackets SetPassword because the change callback it raises runs
                // synchronously inside that call and must leave the box alone.
                SetIsUpdating(password, true);
                SetPassword(password, password.Password);
                SetIsUpdating(password, false);
            }
        }

        #endregion
    }
}
