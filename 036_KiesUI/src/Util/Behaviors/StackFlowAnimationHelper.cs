/*
 * Fades a panel's children in one after another, staggered by a per-child delay, driven by
 * attached properties. Any change to AnimationTrigger forces a layout pass and animates at once.
 * Setting UseAnimationOnLoaded to true hides the panel until its first Loaded event, then shows it
 * and animates through the dispatcher. Duration is the total spread of start times and
 * ItemDuration is each child's fade length; both are read when an animation starts.
 * ChildrenAppearAnimation builds one storyboard of opacity animations and is also called from
 * AnimatedVirtualizingStackPanel; AddAnimation and AddAnimationToStoryboard bind each animation to
 * its target.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;

namespace Kies.UI.Util.Behaviors
{
    /// <summary>
    /// show stackflow animation of the panel children when triggered
    /// </summary>
    public static class StackFlowAnimationHelper
    {
        //*********************************************************
        //
        // AnimationTrigger
        //
        //*********************************************************
        public static readonly DependencyProperty AnimationTriggerProperty
            = DependencyProperty.RegisterAttached("AnimationTrigger",
                typeof(bool),
                typeof(StackFlowAnimationHelper),
                new UIPropertyMetadata(false, OnAnimationTriggerChanged));

        //*********************************************************

        public static bool GetAnimationTrigger(DependencyObject obj)
        {
            return (bool)obj.GetValue(AnimationTriggerProperty);
        } // end: GetAnimationTrigger()

        //*********************************************************

        public static void SetAnimationTrigger(DependencyObject obj, bool value)
        {
            obj.SetValue(AnimationTriggerProperty, value);
        } // end: SetAnimationTrigger ()

        //*********************************************************

        private static void OnAnimationTriggerChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // The callback fires on any value change, so toggling AnimationTrigger either way
            // replays the animation; objects that are not a Panel ignore it.
            var panel = d as Panel;
            if (panel == null)
                return;

            //
            // Force panel arrange and get panel children.
            //
            panel.UpdateLayout();
            // After the forced layout, a panel with no children has nothing to animate.
            if (panel.Children.Count == 0)
                return;

            //
            // Animate the children of the panel.
            //
            int duration = GetDuration(d); // animation duration of a panel 
            // Both values are read now, so a later change to Duration or ItemDuration affects only
            // the next run.
            int itemDuration = GetItemDuration(d);
            panel.ChildrenAppearAnimation(duration, itemDuration);
        }

        //*********************************************************
        //
        // Duration
        //
        //*********************************************************
        public static readonly DependencyProperty DurationProperty
            = DependencyProperty.RegisterAttached("Duration",
                typeof(int),
                typeof(StackFlowAnimationHelper),
                new UIPropertyMetadata(1000));

        //*********************************************************

        public static int GetDuration(DependencyObject obj)
        {
            // Milliseconds spread over all children's start times; the default is 1000.
            return (int)obj.GetValue(DurationProperty);
        }

        //*********************************************************

        public static void SetDuration(DependencyObject obj, int value)
        {
            obj.SetValue(DurationProperty, value);
        }

        //*********************************************************
        //
        // ItemDuration
        //
        //*********************************************************

        public static readonly DependencyProperty ItemDurationProperty
            = DependencyProperty.RegisterAttached("ItemDuration",
                typeof(int),
                typeof(StackFlowAnimationHelper),
                new UIPropertyMetadata(500));

        //*********************************************************

        public static int GetItemDuration(DependencyObject obj)
        {
            // Milliseconds each child takes to fade from 0 to 1; the default is 500.
            return (int)obj.GetValue(ItemDurationProperty);
        }

        //*********************************************************

        public static void SetItemDuration(DependencyObject obj, int value)
        {
            obj.SetValue(ItemDurationProperty, value);
        }

        //*********************************************************
        //
        // UseAnimationOnLoaded
        // trigger animation on loaded
        //
        //*********************************************************
        public static readonly DependencyProperty UseAnimationOnLoadedProperty
            = DependencyProperty.RegisterAttached("UseAnimationOnLoaded",
                typeof(bool),
                typeof(StackFlowAnimationHelper),
                new UIPropertyMetadata(false, OnUseAnimationOnLoadedChanged));

        //*********************************************************

        public static bool GetUseAnimationOnLoaded(DependencyObject obj)
        {
            return (bool)obj.GetValue(UseAnimationOnLoadedProperty);
        } // end: GetUseAnimationOnLoaded()

        //*********************************************************

        public static void SetUseAnimationOnLoaded(DependencyObject obj, bool value)
        {
            obj.SetValue(UseAnimationOnLoadedProperty, value);
        } // end: SetUseAnimationOnLoaded()

        //*********************************************************

        private static void OnUseAnimationOnLoadedChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true attaches the one-shot Loaded handler; setting the value back
            // to false does not detach a handler that is already attached.
            if ((e.NewValue is bool) && ((bool)e.NewValue))
            {
                Panel panel = d as Panel;
                if (panel == null)
                    return;

                // A Hidden panel still takes part in layout, so its children are measured and
                // arranged before the deferred action shows them.
                panel.Visibility = Visibility.Hidden;
                // The handler is declared before it is assigned so the lambda can remove itself,
                // which limits it to the first Loaded event.
                RoutedEventHandler handler = null;
                handler = (sender, args) =>
                {
                    panel.Loaded -= handler;
                    int duration = GetDuration(d);
                    int itemDuration = GetItemDuration(d);
                    // Showing the panel and starting the animation are queued on the application's
                    // dispatcher instead of running inside Loaded; both durations were captured
                    // before queuing.
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                    {
                        panel.Visibility = Visibility.Visible;
                        panel.ChildrenAppearAnimation(duration, itemDuration);
                    }),
                        System.Windows.Threading.DispatcherPriority.Normal);
                };
                panel.Loaded += handler;
            }
        }

        //*********************************************************
        //
        // Animation
        //
        //*********************************************************
        internal static void ChildrenAppearAnimation(this Panel panel, int duration, int itemDuration)
        {
            // Default overload: there is no lower bound on the interval between children, and the
            // upper bound is 100 ms.
            panel.ChildrenAppearAnimation(duration, itemDuration, null, 100);
        }

        //*********************************************************

        internal static void ChildrenAppearAnimation(this Panel panel, int duration, int itemDuration, int? minInterval, int? maxInternval)
        {
            if (panel.Children.Count == 0)
                return;

            // Integer division. Example: duration 600 with 10 children gives 60, which the 100/30
            // bounds leave at 60. With 3 children, 200 is cut to 100. With 40 children, 15 is
            // raised to 30. The minimum is applied last, so it wins if it exceeds the maximum.
            var interval = duration / panel.Children.Count;// interval of 2 children animation
            if (maxInternval != null) // choose min in two values
                interval = Math.Min(maxInternval.Value, interval);
            if (minInterval != null) // choose max in two values
                interval = Math.Max(minInterval.Value, interval);

            var storyboard = new Storyboard();

            var delay = new TimeSpan(0);
            foreach (UIElement element in panel.Children)
            {
                // Opacity is set locally to 0 so a child that is waiting for its BeginTime stays
                // invisible; HoldEnd keeps it at 1 once its fade ends.
                element.Opacity = 0.0;
                var animation = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(itemDuration),
                        FillBehavior.HoldEnd) { BeginTime = delay };
                element.AddAnimationToStoryboard(animation, storyboard, new PropertyPath(UIElement.OpacityProperty));

                // Child k starts k times the interval after the first, for example 0, 60 and 120
                // ms.
                delay = delay.Add(new TimeSpan(0, 0, 0, 0, interval));
            }
            // Begun without a containing element; each animation already carries its target from
            // Storyboard.SetTarget.
            storyboard.Begin();
        }

        /// <summary>
        /// Same as AddAnimationToStoryboard with the storyboard as the receiver;
        /// AnimatedVirtualizingStackPanel uses it.
        /// </summary>
        internal static void AddAnimation(this Storyboard storyboard, DoubleAnimation animation, UIElement element, PropertyPath propertyPath)
        {
            AddAnimationToStoryboard(element, animation, storyboard, propertyPath);
        }

        /// <summary>
        /// The property path is resolved against the element when the storyboard begins, so a path
        /// through RenderTransform needs a matching transform already set.
        /// </summary>
        internal static void AddAnimationToStoryboard(this UIElement element, DoubleAnimation animation,
            Storyboard storyboard, PropertyPath propertyPath)
        {
            Storyboard.SetTarget(animation, element);
            Storyboard.SetTargetProperty(animation, propertyPath);
            storyboard.Children.Add(animation);
        }
    }
}
