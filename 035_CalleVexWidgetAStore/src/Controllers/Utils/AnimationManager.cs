/*
 * Drives animations through one static Storyboard shared by every caller. Setters store an
 * animation in a static field, and the wish list setters also bind it to an element's Margin. The
 * open, close, category and DoAnimation methods then clear the storyboard, add that one animation
 * and begin it. Each start therefore replaces the previous content, and the matching setter must
 * run first.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.AStore.Controllers.Utils
{
    public class AnimationManager
    {
        /// <summary>
        /// Created once in the static constructor and reused; its BeginTime and Children are
        /// rewritten on every start, so it holds one animation at a time.
        /// </summary>
        private static readonly Storyboard CurrStoryBoard;
        /// <summary>
        /// Filled by the SetDubleAnimation and SetThicknessAnimation overloads and used by
        /// DoAnimation; each setter call replaces the earlier animation.
        /// </summary>
        private static AnimationTimeline currentAnimation;
        /// <summary>
        /// Gets its target only later, in InitLoadingCategoryList, unlike the wish list animations,
        /// which are bound when set.
        /// </summary>
        private static AnimationTimeline categoryListAnimation;
        private static AnimationTimeline wishListOpenAnimation;
        private static AnimationTimeline wishListCloseAnimation;

        static AnimationManager()
        {
            CurrStoryBoard = new Storyboard();
        }

        public static Storyboard GetCurrentStoryBoard()
        {
            return CurrStoryBoard;
        }

        public static void SetCategryStoryboard(AnimationTimeline openAnimation)
        {
            categoryListAnimation = openAnimation;
        }

        public static void SetWishListOpenStoryboard(AnimationTimeline openAnimation, DependencyObject dObject)
        {
            wishListOpenAnimation = openAnimation;

            Storyboard.SetTarget(wishListOpenAnimation, dObject);
            Storyboard.SetTargetProperty(wishListOpenAnimation, new PropertyPath(FrameworkElement.MarginProperty));
        }

        public static void SetWishListCloseStoryboard(AnimationTimeline openAnimation, DependencyObject dObject)
        {
            wishListCloseAnimation = openAnimation;

            Storyboard.SetTarget(wishListCloseAnimation, dObject);
            Storyboard.SetTargetProperty(wishListCloseAnimation, new PropertyPath(FrameworkElement.MarginProperty));
        }


        public static void OpenWishList()
        {
            // BeginTime is reset to zero because DoAnimation may have left a delay on the shared
            // storyboard.
            CurrStoryBoard.BeginTime = TimeSpan.FromMilliseconds(0);
            CurrStoryBoard.Children.Clear();

            CurrStoryBoard.Children.Add(wishListOpenAnimation);
            CurrStoryBoard.Begin();
        }

        public static void CloseWishList()
        {
            CurrStoryBoard.BeginTime = TimeSpan.FromMilliseconds(0);
            CurrStoryBoard.Children.Clear();

            CurrStoryBoard.Children.Add(wishListCloseAnimation);
            CurrStoryBoard.Begin();
        }


        public static void InitLoadingCategoryList(DependencyObject dObject)
        {
            // The target is bound on each call, so the same category animation can be pointed at a
            // different element each time.
            Storyboard.SetTarget(categoryListAnimation, dObject);
            Storyboard.SetTargetProperty(categoryListAnimation, new PropertyPath(FrameworkElement.MarginProperty));
        
            CurrStoryBoard.BeginTime = TimeSpan.FromMilliseconds(0);
            CurrStoryBoard.Children.Clear();

            CurrStoryBoard.Children.Add(categoryListAnimation);
            CurrStoryBoard.Begin();
        }


        public static void SetDubleAnimation(double fromValue, double toValue, Duration duration)
        {
            currentAnimation = new DoubleAnimation(fromValue, toValue, duration);
        }

        /// <summary>
        /// With no from value, the animation starts from the property's current value when it
        /// begins.
        /// </summary>
        public static void SetDubleAnimation(double toValue, Duration duration)
        {
            currentAnimation = new DoubleAnimation(toValue, duration);
        }

        public static void SetThicknessAnimation(Thickness fromValue, Thickness toValue, Duration duration)
        {
            currentAnimation = new ThicknessAnimation(fromValue, toValue, duration);

        }

        public static void SetThicknessAnimation(Thickness toValue, Duration duration)
        {
            currentAnimation = new ThicknessAnimation(toValue, duration);

        }
        /// <summary>
        /// beginTime is in milliseconds, so 250 gives the storyboard a BeginTime of 0.25 s. The
        /// animation type must match the property, for example a ThicknessAnimation for
        /// FrameworkElement.MarginProperty.
        /// </summary>
        public static void DoAnimation(double beginTime, DependencyObject dObject, object propertyPath)
        {
            Storyboard.SetTarget(currentAnimation, dObject);
            Storyboard.SetTargetProperty(currentAnimation, new PropertyPath(propertyPath));

            CurrStoryBoard.BeginTime = TimeSpan.FromMilliseconds(beginTime);
            CurrStoryBoard.Children.Clear();

            CurrStoryBoard.Children.Add(currentAnimation);
            CurrStoryBoard.Begin();
        }
    }
}
