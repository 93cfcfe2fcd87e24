/*
 * A stack panel that slides children to their new vertical places after an item is removed and
 * fades children in one by one after the item collection is reset. OnItemsChanged only sets flags:
 * RunMovingAnimation for a removal and RunStackFlowAnimation for a reset. ArrangeOverride runs
 * after layout. It reads those flags, compares each child's position with the position recorded in
 * the previous arrange, and starts a storyboard. While the move storyboard runs,
 * IsChildMovingAnimationRunning stays true and positions are not recorded. The storyboard's
 * Completed handler clears it and raises ChildMoveAnimationCompleted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Kies.UI.Util.Behaviors
{
    public class AnimatedVirtualizingStackPanel : VirtualizingStackPanel
    {
        #region IsChildMovingAnimationRunning DependencyProperty

        /// <summary>
        /// Set to true when a move storyboard begins in ArrangeOverride and back to false in its
        /// Completed handler; while it is true, ArrangeOverride skips position tracking and move
        /// animation entirely.
        /// </summary>
        public static readonly DependencyProperty IsChildMovingAnimationRunningProperty = DependencyProperty.Register("IsChildMovingAnimationRunning", typeof(bool), typeof(AnimatedVirtualizingStackPanel), new UIPropertyMetadata(false));

        /// <summary>
        /// The Started event is raised just before a move storyboard begins and the Completed event
        /// from the storyboard's Completed handler; both pass null as event args.
        /// </summary>
        public event EventHandler ChildMoveAnimationStarted;
        public event EventHandler ChildMoveAnimationCompleted;

        /// <summary>
        /// Armed by OnItemsChanged on a removal and reset to false only when ArrangeOverride
        /// actually starts a move storyboard, so it stays armed across arranges in which no child
        /// moved.
        /// </summary>
        private bool RunMovingAnimation = false;


        #endregion

        #region RunStackFlowAnimation DependencyProperty

        public static readonly DependencyProperty RunStackFlowAnimationProperty = DependencyProperty.Register("RunStackFlowAnimation", typeof(bool), typeof(AnimatedVirtualizingStackPanel), new UIPropertyMetadata(false));

        /// <summary>
        /// run stackflow animation
        /// </summary>
        public bool RunStackFlowAnimation
        {
            get { return (bool)GetValue(RunStackFlowAnimationProperty); }
            set { SetValue(RunStackFlowAnimationProperty, value); }
        }

        #endregion

        #region ctor



        public AnimatedVirtualizingStackPanel()
        {
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnLoaded;
            // The panel starts hidden and becomes visible when the fade-in runs in
            // ArrangeOverride, or at the latest when it is loaded.
            this.Visibility = Visibility.Hidden;
        }

        #endregion

        #region events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loading cancels a pending fade-in and shows the panel, so the panel does not stay
            // hidden when ArrangeOverride never ran the fade.
            RunStackFlowAnimation = false;
            this.Visibility = Visibility.Visible;
        }

        private void OnUnLoaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= OnLoaded;
            this.Unloaded -= OnUnLoaded;
        }

        /// <summary>
        /// Item count of the MultiDragListView in DataContext, or null when DataContext is not one
        /// or has no Items; OnItemsChanged compares it with OldMultiDragListViewItemsCount.
        /// </summary>
        private int? CurrentMultiDragListViewItemsCount
        {
            get
            {
                var m = this.DataContext as Kies.UI.Controls.MultiDragListView;
                if (m != null && m.Items != null) return m.Items.Count;
                return null;
            }
        }

        private int? OldMultiDragListViewItemsCount;
        /// <summary>
        /// A Reset requests the fade-in, and the next arrange plays it. A Remove with no available
        /// count always arms the move animation. Otherwise a Remove arms it only when the count
        /// differs from the last recorded one (for example, recorded 6 and now 5), and it returns
        /// before the record is updated. Every other action, and a Remove with no count, records
        /// the current count.
        /// </summary>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            base.OnItemsChanged(sender, args);
            if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                RunStackFlowAnimation = true;
            }
            if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                if (CurrentMultiDragListViewItemsCount != null)
                {
                    if (OldMultiDragListViewItemsCount != CurrentMultiDragListViewItemsCount)
                    {
                        RunMovingAnimation = true;
                    }
                    return;
                }
                else
                {
                    RunMovingAnimation = true;
                }

            }
            OldMultiDragListViewItemsCount = CurrentMultiDragListViewItemsCount;
        }

        /// <summary>
        /// Top-left point of each child relative to the panel, as taken in the last arrange that
        /// was not blocked by a running move.
        /// </summary>
        private Dictionary<UIElement, Point> ChildPositions = new Dictionary<UIElement, Point>();

        /// <summary>
        /// Lets the base stack place the children, then animates each moved child from its old
        /// point to its new one through its render transform, so the layout slots stay where the
        /// base put them.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            base.ArrangeOverride(arrangeSize);
            if (!IsChildMovingAnimationRunning)
            {
                var oldChildPositions = ChildPositions;
                ChildPositions = new Dictionary<UIElement, Point>();

                var storyboard = new Storyboard();
                storyboard.Completed += OnChildMovingStoryboardCompleted;
                foreach (UIElement child in Children)
                {
                    // A TranslateTransform is made sure of on every child so that the storyboard
                    // path RenderTransform.(TranslateTransform.Y) resolves; any other kind of
                    // RenderTransform is replaced.
                    var transform = child.RenderTransform as TranslateTransform;
                    if (transform == null)
                    {
                        transform = new TranslateTransform();
                        child.RenderTransform = transform;
                    }

                    Point currentPoint = child.TranslatePoint(new Point(0, 0), this);
                    ChildPositions.Add(child, currentPoint);
                    if (oldChildPositions.ContainsKey(child))
                    {
                        Point oldPoint = oldChildPositions[child];
                        // Only the vertical offset is animated. The child starts shifted by old Y
                        // minus new Y and returns to 0 over 400 ms. Example: moving from Y=120 to
                        // Y=80, it starts at +40, which is its old spot. Children with no recorded
                        // old point are not animated. FillBehavior.Stop drops the animated value
                        // at the end.
                        if (currentPoint != oldPoint && this.RunMovingAnimation)
                        {
                            storyboard.AddAnimation(
                                new DoubleAnimation(oldPoint.Y - currentPoint.Y, 0, TimeSpan.FromMilliseconds(400), FillBehavior.Stop)
                                , child, new PropertyPath("RenderTransform.(TranslateTransform.Y)"));
                        }
                    }
                }

                // The removal flag is consumed only when at least one child moved; the running
                // flag then blocks tracking until the Completed handler clears it.
                if (storyboard.Children.Count > 0)
                {
                    RunMovingAnimation = false;
                    IsChildMovingAnimationRunning = true;
                    if (ChildMoveAnimationStarted != null) ChildMoveAnimationStarted(this, null);

                    storyboard.Begin(this, HandoffBehavior.SnapshotAndReplace);
                }
                // Points of children that are absent from this arrange are dropped together with
                // the old dictionary.
                oldChildPositions.Clear();
            }
            // The fade-in after a Reset waits for an arrange that has children: 600 ms is spread
            // over them, each fades for 400 ms, and the start interval is clamped between 30 and
            // 100 ms.
            if (RunStackFlowAnimation && this.Children.Count > 0)
            {
                RunStackFlowAnimation = false;
                this.Visibility = Visibility.Visible;
                this.ChildrenAppearAnimation(600, 400, 30, 100);
            }
            return arrangeSize;
        }

        public bool IsChildMovingAnimationRunning
        {
            get
            {
                return (bool)GetValue(IsChildMovingAnimationRunningProperty);
            }
            set
            {
                SetValue(IsChildMovingAnimationRunningProperty, value);
            }
        }

        /// <summary>
        /// Detaches the handler that ArrangeOverride attached, clears the running flag so the next
        /// arrange records positions again, then notifies listeners.
        /// </summary>
        private void OnChildMovingStoryboardCompleted(object sender, EventArgs args)
        {
            Storyboard storyboard = sender as Storyboard;
            if (storyboard != null)
            {
                storyboard.Completed -= OnChildMovingStoryboardCompleted;
            }
            IsChildMovingAnimationRunning = false;
            if (ChildMoveAnimationCompleted != null) ChildMoveAnimationCompleted(this, null);
        }
        #endregion
    }
}
