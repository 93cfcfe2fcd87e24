/*
 * Plays a one-time entrance animation on a list, tree or other element the first time it becomes
 * visible after an attached flag is set. Setting IsItemsLoadingAnimation to true subscribes a
 * visibility handler. When the element turns visible, the handler unsubscribes itself, finds the
 * items presenter inside a ListBox or TreeView (or uses the element itself) and hands it to a
 * shared StoryboardHelper. The helper either runs the storyboard stored through the Storyboard
 * attached property or builds a default slide-in and fade-in. The storyboard field, the helper
 * instance and the helper's current storyboard are static and shared by every element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Kies.Interface.Util;
using Kies.UI.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Util.Behaviors
{
    public class ListViewLoadingItemsPresenterAnimationBehavior
    {
        public static readonly DependencyProperty IsItemsLoadingAnimationProperty =
            DependencyProperty.RegisterAttached(
            "IsItemsLoadingAnimation",
            typeof(bool),
            typeof(ListViewLoadingItemsPresenterAnimationBehavior),
                new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnChanged)));

        #region IsItemsLoadingAnimation

        public static readonly DependencyProperty StoryboardProperty =
        DependencyProperty.RegisterAttached(
        "Storyboard",
        typeof(Storyboard),
        typeof(ListViewLoadingItemsPresenterAnimationBehavior),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnAnimaitionTimeLineChanged)));

        public static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true subscribes; setting the flag back to false leaves an existing
            // subscription in place.
            if ((bool)e.NewValue == true)
            {
                if ((d as ListBox) != null)
                {
                    ListBox lb = d as ListBox;
                    if (lb != null)
                    {
                        // All three branches attach the same handler, so any UIElement ends up
                        // subscribed.
                        lb.IsVisibleChanged += new DependencyPropertyChangedEventHandler(lb_IsVisibleChanged);
                    }
                }
                else if ((d as TreeView) != null)
                {
                    TreeView tv = d as TreeView;
                    if (tv != null)
                        tv.IsVisibleChanged += new DependencyPropertyChangedEventHandler(lb_IsVisibleChanged);
                }
                else
                {
                    UIElement ui = (d as UIElement);
                    if( ui != null )
                        ui.IsVisibleChanged += new DependencyPropertyChangedEventHandler(lb_IsVisibleChanged);
                }
            }
        }

        /// <summary>
        /// One static field for all elements: the last Storyboard value set anywhere is used for
        /// every later animation, and setting it to null brings back the default animation.
        /// </summary>
        static Storyboard attachedStroyboard = null;

        public static void OnAnimaitionTimeLineChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs on each change of the attached Storyboard property, on any element.
            attachedStroyboard = (Storyboard)e.NewValue;
        }
        #endregion IsItemsLoadingAnimation

        public static bool GetIsItemsLoadingAnimation(DependencyObject d)
        {
            return (bool)d.GetValue(IsItemsLoadingAnimationProperty);
        }

        public static void SetIsItemsLoadingAnimation(DependencyObject d, bool value)
        {
            d.SetValue(IsItemsLoadingAnimationProperty, value);
        }

        public static bool GetStoryboard(DependencyObject d)
        {
            return (bool)d.GetValue(StoryboardProperty);
        }

        public static void SetStoryboard(DependencyObject d, DoubleAnimationUsingKeyFrames value)
        {
            d.SetValue(StoryboardProperty, value);
        }

        static StoryboardHelper storyboardHelper = null;

        /// <summary>
        /// Created lazily on first read; the setter lets the shared helper be replaced for every
        /// element at once.
        /// </summary>
        public static StoryboardHelper StoryboardHelperClass
        {
            get
            {
                if (storyboardHelper == null)
                {
                    storyboardHelper = new StoryboardHelper();
                }
                return storyboardHelper;
            }
            set
            {
                storyboardHelper = value;
            }
        }
        
        static void lb_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible does anything; hiding the element is ignored.
            if ((bool)e.NewValue == true)
            {
                try
                {
                    if (sender is ListBox)
                    {
                        ListBox listbox = sender as ListBox;

                        MultiDragListView mdlv = sender as MultiDragListView;
                        if (mdlv != null)
                        {
                            // A MultiDragListView outside thumbnail view returns before
                            // unsubscribing, so the handler stays attached and tries again the
                            // next time the list becomes visible.
                            if (!mdlv.CurrentViewType.Equals(ViewType.THUMBNAIL_VIEW))
                            {
                                return;
                            }
                        }

                        if (listbox != null)
                        {
                            // Unsubscribing first makes the animation one-shot per subscription; a
                            // later show of the same list does not animate unless the flag changes
                            // to true again.
                            listbox.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(lb_IsVisibleChanged);

                            // The animation targets the ItemsPresenter inside the list rather than
                            // the list itself, so the list's chrome stays still while the items
                            // move.
                            Visual visual = VisualTreeSearch.GetDescendantByType(listbox, typeof(ItemsPresenter));
                            if (visual != null)
                            {
                                UIElement element = visual as UIElement;
                                if (element != null)
                                {
                                    if (attachedStroyboard != null)
                                        StoryboardHelperClass.DoTranslate(element, attachedStroyboard);
                                    else
                                        StoryboardHelperClass.DoTranslate(element);
                                }
                            }
                        }
                    }
                    else if (sender is TreeView)
                    {
                        TreeView treeview = sender as TreeView;

                        if (treeview != null)
                        {
                            treeview.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(lb_IsVisibleChanged);

                            Visual visual = VisualTreeSearch.GetDescendantByType(treeview, typeof(ItemsPresenter));
                            if (visual != null)
                            {
                                UIElement element = visual as UIElement;
                                if (element != null)
                                {
                                    if (attachedStroyboard != null)
                                        StoryboardHelperClass.DoTranslate(element, attachedStroyboard);
                                    else
                                        StoryboardHelperClass.DoTranslate(element);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other element, subscribed through the last branch of OnChanged, is
                        // animated as a whole.
                        UIElement element = sender as UIElement;
                        if (element != null)
                        {
                            element.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(lb_IsVisibleChanged);
                            if (attachedStroyboard != null)
                                StoryboardHelperClass.DoTranslate(element, attachedStroyboard);
                            else
                                StoryboardHelperClass.DoTranslate(element);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and not rethrown, so a failed animation never breaks
                    // the visibility change.
                    KiesLogger.Log("[ListViewLoadingItemsPresenterAnimationBehavior.lb_IsVisibleChanged]" + ex.Message);
                }
            }
        }
    }

    public class StoryboardHelper : IDisposable
    {
        /// <summary>
        /// Starting X offset of the default animation; Dispose sets it to 0 for every helper, since
        /// the field is static.
        /// </summary>
        public static double defalutTransDoubleValue = -30;

        /// <summary>
        /// 800 milliseconds (TimeSpan arguments are days, hours, minutes, seconds, milliseconds).
        /// </summary>
        public static Duration defaultDuration = new Duration(new TimeSpan(0, 0, 0, 0, 800));

        /// <summary>
        /// Shared by all helpers; Translate reuses it while an animation is running, and the
        /// Completed handler clears it.
        /// </summary>
        public static Storyboard CurrentStroyboard = null;

        public void DoTranslate(UIElement target, Storyboard stroryboard)
        {
            // Setting the target on the storyboard itself applies it to every child animation that
            // has no target of its own.
            Storyboard.SetTarget(stroryboard, target);
            stroryboard.Begin();
        }

        public void DoTranslate(UIElement target)
        {
            // Default: X moves from -30 to 0 over 800 ms while opacity fades in.
            Translate(target, defalutTransDoubleValue, 0, TranslateTransform.XProperty, defaultDuration);
        }

        public void DoTranslate(UIElement target, double _transDoubleX, double _transDoubleY, DependencyProperty targetProperty)
        {
            Translate(target, _transDoubleX, _transDoubleY, targetProperty, defaultDuration);
        }

        public void DoTranslate(UIElement target, double _transDoubleX, double _transDoubleY, DependencyProperty targetProperty,Duration duration)
        {
            Translate(target, _transDoubleX, _transDoubleY, targetProperty, duration);
        }

        public void CancelTranslate(UIElement target)
        {
            // Hides the target and stops the shared storyboard, whichever element that storyboard
            // is animating.
            target.Visibility = System.Windows.Visibility.Hidden;

            if (CurrentStroyboard != null)
            {
                double progress = CurrentStroyboard.GetCurrentProgress();
                CurrentStroyboard.Stop();
                CurrentStroyboard = null;
            }
        }

        void Translate(UIElement target, double _transDoubleX, double _transDoubleY, DependencyProperty targetProperty, Duration duration)
        {
            // Hiding before the queued work runs keeps the element from being drawn in its final
            // place before the animation starts.
            target.Visibility = System.Windows.Visibility.Hidden;

            // Queued at Background priority, so the animation is built after pending layout and
            // rendering work on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    target.Visibility = System.Windows.Visibility.Hidden;

                    MultiDragListView mdlv = target as MultiDragListView;
                    if (mdlv != null)
                    {
                        // A MultiDragListView outside thumbnail view gets no animation.
                        if (!mdlv.CurrentViewType.Equals(ViewType.THUMBNAIL_VIEW))
                        {
                            return;
                        }
                    }

                    #region _rendersTransform
                    TranslateTransform _rendersTransform = new TranslateTransform(0, 0);
                    #endregion _rendersTransform

                    #region _doubleAnimationXPosition
                    DoubleAnimationUsingKeyFrames _doubleAnimationXPosition;
                    _doubleAnimationXPosition = new DoubleAnimationUsingKeyFrames();
                    _doubleAnimationXPosition.Duration = duration;
                    // Two spline key frames: the offset starts at the given X at time 0 and eases
                    // to 0 at the end of the duration. With the default values, X goes from -30 to
                    // 0 over 800 ms.
                    _doubleAnimationXPosition.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                            _transDoubleX,
                            KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.0))
                            , new KeySpline(0.3, 0.1, 0.3, 1.0)));

                    _doubleAnimationXPosition.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                            0,
                            KeyTime.FromTimeSpan(duration.TimeSpan)
                            , new KeySpline(0.3, 0.1, 0.3, 1.0)));

                    // FillBehavior.Stop drops the animated value when the animation ends; X falls
                    // back to the transform's base 0, which matches the last key frame.
                    _doubleAnimationXPosition.FillBehavior = FillBehavior.Stop;
                    target.RenderTransform = _rendersTransform;
                    #endregion _doubleAnimationXPosition

                    #region _doubleAnimationOpacity
                    // The fade runs for 300 ms, so with the default 800 ms slide the element is
                    // fully opaque well before it stops moving.
                    DoubleAnimation _doubleAnimationOpacity = new DoubleAnimation();
                    _doubleAnimationOpacity.From = 0.0;
                    _doubleAnimationOpacity.To = 1.0;
                    // With Stop, opacity returns to the element's own value after 300 ms rather
                    // than staying at the animated 1.0.
                    _doubleAnimationOpacity.FillBehavior = FillBehavior.Stop;
                    _doubleAnimationOpacity.Duration = new Duration(TimeSpan.FromMilliseconds(300));
                    #endregion _doubleAnimationOpacity

                    if (CurrentStroyboard == null)
                    {
                        CurrentStroyboard = new Storyboard();
                    }

                    #region Init & binding Storyboard
                    target.Visibility = System.Windows.Visibility.Visible;

                    Storyboard.SetTarget(_doubleAnimationXPosition, target);
                    Storyboard.SetTargetProperty(_doubleAnimationXPosition, new PropertyPath("RenderTransform.(TranslateTransform.X)"));

                    Storyboard.SetTarget(_doubleAnimationOpacity, target);
                    Storyboard.SetTargetProperty(_doubleAnimationOpacity, new PropertyPath(UIElement.OpacityProperty));

                    // Clearing the children replaces whatever the shared storyboard was animating,
                    // so a second call before the first finishes retargets it to the new element.
                    CurrentStroyboard.Children.Clear();
                    CurrentStroyboard.Children.Add(_doubleAnimationXPosition);
                    CurrentStroyboard.Children.Add(_doubleAnimationOpacity);
                    #endregion Init & binding Storyboard

                    target.Visibility = System.Windows.Visibility.Visible;
                    // Completed detaches this handler and clears CurrentStroyboard, so the next
                    // Translate builds a fresh storyboard.
                    CurrentStroyboard.Completed += new EventHandler(CurrentStroyboard_Completed);
                    CurrentStroyboard.Begin();

                }
                catch (Exception ex)
                {
                    KiesLogger.Log("[ListViewLoadingItemsPresenterAnimationBehavior.DoTranslate]" + ex.Message);
                }

            }), System.Windows.Threading.DispatcherPriority.Background, null);

        }
        void CurrentStroyboard_Completed(object sender, EventArgs e)
        {
            if (CurrentStroyboard != null)
            {
                CurrentStroyboard.Completed -= new EventHandler(CurrentStroyboard_Completed);
                CurrentStroyboard = null;
            }
        }

        public void Dispose()
        {
            // Static field: this changes the default offset for all helpers, so later default
            // translations no longer slide.
            defalutTransDoubleValue = 0;

            if (CurrentStroyboard != null)
            {
                CurrentStroyboard.Stop();
                CurrentStroyboard = null;
            }
        }

    }
}
