/*
 * Gives a grid column a boolean flag whose change to true is announced as a bubbling routed event.
 * Setting IsAnimationCompleted runs OnAnimationCompleted, which raises RichInfoAnimationCompleted
 * on the column itself. The CLR event lets code subscribe to that routed event through AddHandler
 * and RemoveHandler.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace Kies.UI.Controls
{
    public class AnimationSupportColumnDefinition : ColumnDefinition
    {
        public static readonly DependencyProperty IsAnimationCompletedProperty =
            DependencyProperty.Register("IsAnimationCompleted", typeof(bool), typeof(AnimationSupportColumnDefinition),
            new PropertyMetadata(false, new PropertyChangedCallback(OnAnimationCompleted)));

        public static readonly RoutedEvent RichInfoAnimationCompletedEvent =
            EventManager.RegisterRoutedEvent("RichInfoAnimationCompleted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AnimationSupportColumnDefinition));

        public bool IsAnimationCompleted
        {
            get
            {
                return (bool)this.GetValue(IsAnimationCompletedProperty);
            }
            set
            {
                this.SetValue(IsAnimationCompletedProperty, value);
            }
        }

        /// <summary>
        /// Runs only when the stored value actually changes, so setting true twice in a row raises
        /// the event once; the flag must go back to false before another true can raise it again.
        /// </summary>
        private static void OnAnimationCompleted(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            AnimationSupportColumnDefinition cd = sender as AnimationSupportColumnDefinition;
            if (cd != null)
            {
                if (e.NewValue is bool && (bool)e.NewValue)
                {
                    RoutedEventArgs ee = new RoutedEventArgs(AnimationSupportColumnDefinition.RichInfoAnimationCompletedEvent);
                    // Anything thrown while the event is raised or handled is caught here and does
                    // not reach the code that set the property.
                    try
                    {
                        cd.RaiseEvent(ee);                       
                    }
                    catch (Exception) { }
                }
            }
        }

        public event RoutedEventHandler RichInfoAnimationCompleted
        {
            add { this.AddHandler(RichInfoAnimationCompletedEvent, value); }
            remove { this.RemoveHandler(RichInfoAnimationCompletedEvent, value); }
        }
    }
}
