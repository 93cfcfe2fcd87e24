/*
 * Attached properties that run an ICommand with its CommandParameter when a FrameworkElement is
 * clicked. Setting ClickCommand hooks the element's mouse events, and the handlers read both
 * properties back from the element and run the command only if CanExecute allows.
 * SelectorCommandBehavior and SelectorClickCommand fire on release, and only when the press was
 * recorded on the same element and ClickCount is 1; each keeps that press in a static field shared
 * by every element that uses the class. ElementClickCommand fires at once on the left-button
 * press.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Kies.Plugin.StoreLib.Helpers
{
    public class SelectorCommandBehavior
    {
        /// <summary>
        /// The change callback attaches the mouse handlers on every assignment; setting the command
        /// back to null leaves them attached, and ExecuteClick then does nothing.
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand), typeof(SelectorCommandBehavior), new FrameworkPropertyMetadata(null, ClickCommandChanged));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(SelectorCommandBehavior), new PropertyMetadata(null));
        /// <summary>
        /// Last element that got a left press, shared by all elements using this class; it is
        /// overwritten on each press and never cleared.
        /// </summary>
        private static object _downObj = null;

        public static ICommand GetClickCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ClickCommandProperty);
        }

        public static void SetClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClickCommandProperty, value);
        }

        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        private static void ClickCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var FrameworkElement = obj as FrameworkElement;
            if (FrameworkElement != null)
            {
                // Removing before adding keeps exactly one subscription when ClickCommand is set
                // more than once; removing a handler that was never added does nothing.
                FrameworkElement.MouseLeftButtonDown -= HandlePreviewMouseLeftButtonDown;
                FrameworkElement.MouseLeftButtonUp -= HandlePreviewMouseLeftButtonUp;
                FrameworkElement.MouseLeftButtonDown += HandlePreviewMouseLeftButtonDown;
                FrameworkElement.MouseLeftButtonUp += HandlePreviewMouseLeftButtonUp;
            }
        }

        private static void HandlePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseEventArgs)
        {
            if ( sender != null )
            {
                _downObj = sender;
            }
        }

        private static void HandlePreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseEventArgs)
        {
            var depObj = sender as DependencyObject;
            // Press on A and release on B runs nothing, since _downObj is A; the release of a
            // double click has ClickCount 2 and is skipped too.
            if ( (depObj != null) && object.Equals( _downObj, depObj ) && (mouseEventArgs.ClickCount == 1) )
            {
                ExecuteClick(depObj);
            }
        }

        /// <summary>
        /// Reads the command and parameter from the clicked element itself, so each element can
        /// bind its own; CanExecute gates Execute.
        /// </summary>
        private static void ExecuteClick(DependencyObject depObj)
        {
            var command = (ICommand)depObj.GetValue(ClickCommandProperty);
            var parameter = depObj.GetValue(CommandParameterProperty);
            // No command set means the click is ignored.
            if (command == null)
                return;
            if ( command.CanExecute( parameter ) )
            {
                command.Execute(parameter);
            }
        }
    }

    /// <summary>
    /// Runs the command on the left-button press itself, with no matching release needed, so a
    /// double click runs it once per press.
    /// </summary>
    public class ElementClickCommand
    {
        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand), typeof(ElementClickCommand), new FrameworkPropertyMetadata(null, ClickCommandChanged));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(ElementClickCommand), new PropertyMetadata(null));    

        public static ICommand GetClickCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ClickCommandProperty);
        }

        public static void SetClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClickCommandProperty, value);
        }

        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        private static void ClickCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var FrameworkElement = obj as FrameworkElement;
            if (FrameworkElement != null)
            {
                // Remove-then-add keeps a single press handler per element across repeated
                // assignments.
                FrameworkElement.MouseLeftButtonDown -= HandlePreviewMouseLeftButtonDown;
                FrameworkElement.MouseLeftButtonDown += HandlePreviewMouseLeftButtonDown;
            }
        }

        /// <summary>
        /// The sender is the element the handler was attached to, whose own properties supply the
        /// command.
        /// </summary>
        private static void HandlePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var depObj = sender as DependencyObject;
            if (depObj != null)
            {
                ExecuteClick(depObj);
            }
        }

        private static void ExecuteClick(DependencyObject depObj)
        {
            var command = (ICommand)depObj.GetValue(ClickCommandProperty);
            var parameter = depObj.GetValue(CommandParameterProperty);
            // A missing command is ignored.
            if ( command != null && command.CanExecute( parameter ) )
                command.Execute( parameter );
        }
    }

    /// <summary>
    /// Same press-and-release rule as SelectorCommandBehavior, but through MouseDown and MouseUp,
    /// so a press and release of any mouse button triggers the command.
    /// </summary>
    public class SelectorClickCommand
    {
        public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.RegisterAttached("ClickCommand", typeof( ICommand ), typeof( SelectorClickCommand ), new FrameworkPropertyMetadata( null, ClickCommandChanged ) );
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached( "CommandParameter", typeof( object ), typeof( SelectorClickCommand ), new PropertyMetadata( null ) );
        /// <summary>
        /// Separate from SelectorCommandBehavior's field, so the two classes track presses
        /// independently.
        /// </summary>
        private static object _downObj = null;

        #region ClickCommand, CommandParameter
        public static ICommand GetClickCommand( DependencyObject obj )
        {
            return (ICommand)obj.GetValue( ClickCommandProperty );
        }

        public static void SetClickCommand( DependencyObject obj, ICommand value )
        {
            obj.SetValue( ClickCommandProperty, value );
        }

        public static object GetCommandParameter( DependencyObject obj )
        {
            return obj.GetValue( CommandParameterProperty );
        }

        public static void SetCommandParameter( DependencyObject obj, object value )
        {
            obj.SetValue( CommandParameterProperty, value );
        }
        #endregion

        private static void ClickCommandChanged( DependencyObject obj, DependencyPropertyChangedEventArgs e )
        {
            var FrameworkElement = obj as FrameworkElement;
            if ( FrameworkElement != null )
            {
                // Newly created delegates for the same static method compare equal, so -= removes
                // the handler added on an earlier assignment.
                FrameworkElement.MouseDown -= new MouseButtonEventHandler( clickControl_MouseDown );
                FrameworkElement.MouseUp -= new MouseButtonEventHandler( clickControl_MouseUp );
                FrameworkElement.MouseDown += new MouseButtonEventHandler( clickControl_MouseDown );
                FrameworkElement.MouseUp += new MouseButtonEventHandler( clickControl_MouseUp );
            }
        }

        private static void clickControl_MouseDown( object sender, MouseButtonEventArgs e )
        {
            if ( sender != null )
            {
                _downObj = sender;
            }
        }

        private static void clickControl_MouseUp( object sender, MouseButtonEventArgs e )
        {
            var depObj = sender as DependencyObject;
            // Pressing one button and releasing another on the same element still passes, since
            // the check compares elements only.
            if ( (depObj != null) && object.Equals( _downObj, depObj ) && (e.ClickCount == 1) )
            {
                ExecuteClick( depObj );
            }
        }

        private static void ExecuteClick( DependencyObject depObj )
        {
            var command = (ICommand)depObj.GetValue( ClickCommandProperty );
            var parameter = depObj.GetValue( CommandParameterProperty );
            if ( command != null && command.CanExecute( parameter ) )
                command.Execute( parameter );
        }
    }
}
