/*
 * Attached properties that make a PasswordBox's password bindable. BindPassword hooks the box's
 * PasswordChanged event. HandlePasswordChanged copies typed text into BoundPassword, and
 * OnBoundPasswordChanged writes bound values back into the box. The private UpdatingPassword flag
 * marks a copy that came from the box, so it is not written back again.
 */
using System.Windows;
using System.Windows.Controls;

namespace AStoreUI.Controls
{
    /// <summary>
    /// 为PasswordBox提供可绑定的密码附加属性
    /// </summary>
    public static class PasswordBoxText
    {
        /// <summary>
        /// BoundPassword defaults to an empty string and only reaches the box while BindPassword is
        /// true on it.
        /// </summary>
        public static readonly DependencyProperty BoundPassword = DependencyProperty.RegisterAttached( "BoundPassword", typeof( string ), typeof( PasswordBoxText ), new FrameworkPropertyMetadata( string.Empty, new PropertyChangedCallback( OnBoundPasswordChanged ) ) );

        public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached( "BindPassword", typeof( bool ), typeof( PasswordBoxText ), new PropertyMetadata( false, new PropertyChangedCallback( OnBindPasswordChanged ) ) );

        private static readonly DependencyProperty UpdatingPassword = DependencyProperty.RegisterAttached( "UpdatingPassword", typeof( bool ), typeof( PasswordBoxText ) );

        public static void SetBindPassword( DependencyObject dp, bool value )
        {
            dp.SetValue( BindPassword, value );
        }

        public static bool GetBindPassword( DependencyObject dp )
        {
            return ( bool )dp.GetValue( BindPassword );
        }

        public static string GetBoundPassword( DependencyObject dp )
        {
            return ( string )dp.GetValue( BoundPassword );
        }

        public static void SetBoundPassword( DependencyObject dp, string value )
        {
            dp.SetValue( BoundPassword, value );
        }

        private static bool GetUpdatingPassword( DependencyObject dp )
        {
            return ( bool )dp.GetValue( UpdatingPassword );
        }

        private static void SetUpdatingPassword( DependencyObject dp, bool value )
        {
            dp.SetValue( UpdatingPassword, value );
        }

        private static void OnBoundPasswordChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            PasswordBox box = d as PasswordBox;
            if ( d == null || !GetBindPassword( d ) )
            {
                return ;
            }

            if ( box != null )
            {
                // The handler is detached while Password is assigned, so the assignment does not
                // feed back into BoundPassword, and reattached afterwards; removing it first also
                // keeps it from being attached twice.
                box.PasswordChanged -= new RoutedEventHandler( HandlePasswordChanged );
            }

            string newPassword = ( string )e.NewValue;
            // For a change that came from typing, UpdatingPassword is true and the box already
            // holds this text, so it is not assigned again.
            if ( !GetUpdatingPassword( box ) )
            {
                if ( box != null )
                {
                    box.Password = newPassword;
                }
            }

            if ( box != null )
            {
                box.PasswordChanged += new RoutedEventHandler( HandlePasswordChanged );
            }
        }

        private static void OnBindPasswordChanged( DependencyObject dp, DependencyPropertyChangedEventArgs e )
        {
            PasswordBox box = dp as PasswordBox;
            if ( box == null )
            {
                return ;
            }

            bool wasBound = ( bool )e.OldValue;
            bool needToBind = ( bool )e.NewValue;
            // Switching binding on or off only adds or removes the handler; BoundPassword keeps
            // its value either way.
            if ( wasBound )
            {
                box.PasswordChanged -= new RoutedEventHandler( HandlePasswordChanged );
            }
            if ( needToBind )
            {
                box.PasswordChanged += new RoutedEventHandler( HandlePasswordChanged );
            }
        }

        private static void HandlePasswordChanged( object sender, RoutedEventArgs e )
        {
            PasswordBox box = sender as PasswordBox;
            // The flag is set around SetBoundPassword, so the resulting OnBoundPasswordChanged
            // sees the change as coming from the box.
            SetUpdatingPassword( box, true );
            if ( box != null )
            {
                SetBoundPassword( box, box.Password );
                SetUpdatingPassword( box, false );
            }
        }
    }
}
