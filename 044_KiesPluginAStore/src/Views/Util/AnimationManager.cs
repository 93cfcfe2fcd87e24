/*
 * Runs animations through one shared static Storyboard, so each start clears the previous child
 * and begins the new one in its place. Timelines are stored first and played later. The wish-list
 * and category setters keep a caller's timeline aimed at an element's Margin, and the Double and
 * Thickness setters build the timeline that DoAnimation aims at any element and property. Each
 * play method needs its matching setter called first.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace Kies.Plugin.AStore.Views.Util
{
    public partial class AnimationManager
    {
        private static readonly Storyboard CurrStoryBoard = new Storyboard();
        private static AnimationTimeline currentAnimation;

        private static AnimationTimeline categoryListAnimation;

        private static AnimationTimeline wishListOpenAnimation;
        private static AnimationTimeline wishListCloseAnimation;

        public static Storyboard GetCurrentStoryBoard()
        {
            return CurrStoryBoard;
        }

        public static void SetCategryStoryboard(AnimationTimeline openAnimation)
        {
            categoryListAnimation = openAnimation;
        }

        /// <summary>
        /// The timeline must animate a Thickness value, since it is bound to
        /// FrameworkElement.MarginProperty.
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

        public static void OpenWishList()
        {
            // BeginTime is reset because the shared storyboard keeps whatever delay the last
            // DoAnimation call set.
            CurrStoryBoard.BeginTime = System.TimeSpan.FromMilliseconds(0);
            CurrStoryBoard.Children.Clear();
            CurrStoryBoard.Children.Add(wishListOpenAnimation);
            CurrStoryBoard.Begin();
        }

        public static void CloseWishList()
        {
            CurrStoryBoard.BeginTime = System.TimeSpan.FromMilliseconds(0);
            CurrStoryBoard.Children.Clear();
            CurrStoryBoard.Children.Add(wishListCloseAnimation);
            CurrStoryBoard.Begin();
        }

        /// <summary>
        /// The category timeline gets its target here instead of in its setter, so the same
        /// timeline can be aimed at a different element on each call.
        /// </summary>
        public static void InitLoadingCategoryList(DependencyObject dObject)
        {
            Storyboard.SetTarget(categoryListAnimation, dObject);
            Storyboard.SetTargetProperty(categoryListAnimation, new PropertyPath(FrameworkElement.MarginProperty));

            CurrStoryBoard.BeginTime = System.TimeSpan.FromMilliseconds(0);
            CurrStoryBoard.Children.Clear();
            CurrStoryBoard.Children.Add(categoryListAnimation);
            CurrStoryBoard.Begin();
        }

        public static void SetDubleAnimation(double fromValue, double toValue, Duration duration)
        {
            currentAnimation = new DoubleAnimation(fromValue, toValue, duration);
        }

        /// <summary>
        /// Without a from value, the animation starts from the property's current value.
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
        /// beginTime is a delay in milliseconds and propertyPath is a dependency property or path.
        /// For example, after SetDubleAnimation(0, 1, duration), DoAnimation(200, element,
        /// UIElement.OpacityProperty) fades the element in starting 200 ms later.
        /// </summary>
        public static void DoAnimation(double beginTime, DependencyObject dObject, object propertyPath)
        {
            Storyboard.SetTarget(currentAnimation, dObject);
            Storyboard.SetTargetProperty(currentAnimation, new PropertyPath(propertyPath));

            CurrStoryBoard.BeginTime = System.TimeSpan.FromMilliseconds(beginTime);
            CurrStoryBoard.Children.Clear();
            CurrStoryBoard.Children.Add(currentAnimation);
            CurrStoryBoard.Begin();
        }
    }
}
