/*
 * Animates a tree row's child list by scaling its ItemsPresenter vertically, from 0 to 1 on expand
 * and from 1 to 0 on collapse, through a ScaleTransform used as the LayoutTransform.
 * StartAnimation hides the presenter first. When an expand finishes, the presenter is made visible
 * and slid in sideways; when a collapse finishes, it is hidden. Two progress flags let a finishing
 * animation see that the opposite one has started meanwhile, so a quick re-expand is not undone by
 * an earlier collapse. The presenter, transform and helper are kept on the instance, so one
 * manager serves one item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using Kies.UI.Util.Behaviors;

namespace Kies.UI.Controls
{
    public class TreeViewAnimationManager : IDisposable
    {
        ItemsPresenter itemsPresenter = null;
        DoubleAnimation animation = null;

        StoryboardHelper storyboardHelper;
        public StoryboardHelper StoryboardHelperClass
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

        ScaleTransform _stf = null;

        /// <summary>
        /// Created on first read and reused for every call, so each new animation runs on the same
        /// transform; after Dispose sets it to null, the next read creates a fresh one.
        /// </summary>
        public ScaleTransform stf
        {
            get
            {
                if (_stf == null)
                {
                    _stf = new ScaleTransform();
                }

                return _stf;
            }
            set
            {
                _stf = value;
            }
        }

        /// <summary>
        /// Set when an animation starts and cleared in its Completed handler; each completion
        /// handler checks the other flag before changing visibility.
        /// </summary>
        bool IsExpandedProgress = false;
        bool IsCollapsedProgress = false;

        internal void StartAnimation(AnimationTreeViewItem _animationTreeViewItem, Boolean isExpand)
        {
            try{
                // Overwrites the field on every call, so both completion handlers act on the most
                // recently found presenter; with no ItemsPresenter found, nothing changes.
                itemsPresenter = VisualTreeHelperEx.FindChildElementByType<ItemsPresenter>(_animationTreeViewItem);
                if (itemsPresenter == null)
                {
                    return;
                }

                // 2014-12-22
                // [탐색기] VD에서 [Desktop 2], [Desktop 3] 텝을 눌르면, [Desktop 1] 하위 폴더 Hierachy가 해제되지 않는 문제점.
                ScaleTransform st = this.stf;

                // A LayoutTransform takes part in layout, so rows below move as the child list
                // grows or shrinks.
                itemsPresenter.LayoutTransform = st;
                // Hidden keeps the layout slot but draws nothing, so during an expand the rows
                // grow invisibly and appear only when the animation completes.
                itemsPresenter.Visibility = System.Windows.Visibility.Hidden;

                if (isExpand)
                {
                    // Expanding an item with no children skips the animation and collapses the
                    // presenter to zero height, leaving both flags untouched.
                    if (_animationTreeViewItem.Items.Count <= 0)
                    {
                        itemsPresenter.Height = 0;
                        itemsPresenter.Visibility = System.Windows.Visibility.Collapsed;
                        return;
                    }

                    // NaN restores automatic height, undoing a 0 left by an earlier expand of an
                    // empty item.
                    itemsPresenter.Height = Double.NaN;
                    IsExpandedProgress = true;
                    animation = MakeAnimation(true, _animationTreeViewItem);
                    animation.Completed += new EventHandler(ExpandAnimation_Completed);
                    // Compose adds this animation to any animation already running on ScaleY
                    // instead of replacing it.
                    st.BeginAnimation(ScaleTransform.ScaleYProperty, animation, HandoffBehavior.Compose);
                }
                else
                {
                    IsCollapsedProgress = true;
                    StoryboardHelperClass.CancelTranslate(itemsPresenter);
                    // The collapse animation exists only in this local; the animation field holds
                    // the last expand animation, which is the only one Dispose detaches from.
                    DoubleAnimation collapseAnimation = MakeAnimation(false, _animationTreeViewItem);
                    collapseAnimation.Completed += new EventHandler(CollapsedAnimation_Completed);
                    st.BeginAnimation(ScaleTransform.ScaleYProperty, collapseAnimation, HandoffBehavior.Compose);
                }
            }catch(Exception)
            {
                    
            }
        }

        private void ExpandAnimation_Completed(object sender, EventArgs e)
        {
            IsExpandedProgress = false;

            itemsPresenter.Visibility = System.Windows.Visibility.Visible;
            // Slides the list from X = -10 to 0 over 300 ms, but only if no collapse has started
            // since this expand began.
            if (!IsCollapsedProgress)
            {
                StoryboardHelperClass.DoTranslate(itemsPresenter, 
                    -10, 0, System.Windows.Media.TranslateTransform.XProperty, new Duration(TimeSpan.FromMilliseconds(300)));
            }
        }

        private void CollapsedAnimation_Completed(object sender, EventArgs e)
        {
            IsCollapsedProgress = false;
            if (itemsPresenter == null)
            {
                return;
            }
            StoryboardHelperClass.CancelTranslate(itemsPresenter);

            // Example: collapse, then expand before the collapse ends. IsExpandedProgress is true
            // here, so the presenter is not hidden and the expand completion shows it.
            if (!IsExpandedProgress)
            {
                itemsPresenter.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private DoubleAnimation MakeAnimation(Boolean isExpand, AnimationTreeViewItem _animationTreeViewItem)
        {
            DoubleAnimation animation = MakeAnimation(isExpand);
            // Duration grows with the child count: 1 to 6 children give 100 ms each, so 4 children
            // take 400 ms; 0 children or 7 or more take 600 ms.
            if (_animationTreeViewItem.Items.Count > 0 && _animationTreeViewItem.Items.Count < 7)
            {
                double duration = (100*_animationTreeViewItem.Items.Count);
                animation.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            }
            else
            {
                animation.Duration = new Duration(TimeSpan.FromMilliseconds(600));
            }

            return animation;
        }

        private DoubleAnimation MakeAnimation(Boolean isExpand)
        {
            DoubleAnimation animation = new DoubleAnimation();

            if (isExpand)
            {
                animation.To   = 1;
                animation.From = 0;
                // The ratios add up to 1, so the run speeds up over the first 30% and slows down
                // for the rest, with no stretch at constant speed.
                animation.AccelerationRatio = 0.3;
                animation.DecelerationRatio = 0.7;
            }
            else
            {
                animation.To   = 0;
                animation.From = 1;
                animation.AccelerationRatio = 0.3;
                animation.DecelerationRatio = 0.7;
            }

            return animation;
        }

        /// <summary>
        /// Clears references and detaches the expand handlers. Setting stf and
        /// StoryboardHelperClass to null only resets their backing fields, so later reads through
        /// those getters create new objects.
        /// </summary>
        public void Dispose()
        {
            try{
                itemsPresenter = null;
                if (animation != null)
                {                
                    animation.Completed -= new EventHandler(ExpandAnimation_Completed);
                    animation.Completed -= new EventHandler(CollapsedAnimation_Completed);
                    animation = null;
                }
                stf = null;
                StoryboardHelperClass = null;
            }catch(Exception)
            {
                
            }
        }
    }
}
