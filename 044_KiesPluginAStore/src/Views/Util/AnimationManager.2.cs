namespace Kies.Plugin.AStore.Views.Util
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Animation;

    public class AnimationManager
    {
        /// <summary>
        /// One storyboard shared by every animation, so starting any animation replaces the one
        /// running.
        /// </summary>
        private static readonly Storyboard CurrStoryBoard;

        private static AnimationTimeline currentAnimation;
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

        /// <summary>
        /// The wish list animations always target Margin, so the given timeline must be a
        /// ThicknessAnimation.
        /// </summary>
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

        /// <summary>
        /// Must come after SetWishListOpenStoryboard; until then the stored timeline is null.
        /// </summary>
        public static void OpenWishList()
        {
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

        /// <summary>
        /// The category timeline must already be set through SetCategryStoryboard, and it is
        /// retargeted to dObject on every call.
        /// </summary>
        public static void InitLoadingCategoryList(DependencyObject dObject)
        {
            Storyboard.SetTarget(categoryListAnimation, dObject);
            Storyboard.SetTargetProperty(categoryListAnimation, new PropertyPath(FrameworkElement.MarginProperty));

            CurrStoryBoard.BeginTime = TimeSpan.FromMilliseconds(0);
            CurrStoryBoard.Children.Clear();
            CurrStoryBoard.Children.Add(categoryListAnimation);
            CurrStoryBoard.Begin();
        }

        /// <summary>
        /// These setters only store the timeline; DoAnimation must follow to start it.
        /// </summary>
        public static void SetDubleAnimation(double fromValue, double toValue, Duration duration)
        {
            currentAnimation = new DoubleAnimation(fromValue, toValue, duration);
        }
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
        /// beginTime is in milliseconds, and propertyPath must suit the type of the last timeline
        /// set, e.g. a DoubleAnimation with Opacity.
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
