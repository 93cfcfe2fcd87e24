/*
 * Drives WPF storyboard animations for the store's controls through one static Storyboard that all
 * its methods share. Callers first store a timeline: a Double or Thickness animation built from
 * values, or a ready-made timeline for the category list or wish list. A start method then targets
 * that timeline at an element, clears the storyboard, adds the timeline as its single child and
 * begins it. Each start replaces whatever animation was added before, and each start method needs
 * its matching setter to have run first.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using AStoreUI.Controls;

namespace AStoreUI
{
    /// <summary>
    /// Control에 필요한 Animation Function을 가지고 있습니다.
    /// </summary>
    public class AnimationManager
    {
        #region Member variables
        /// <summary>
        /// Every start method clears this storyboard's children before adding one, so it holds only
        /// the most recently started timeline.
        /// </summary>
        private static readonly Storyboard CurrStoryBoard;
        /// <summary>
        /// Replaced by each SetDubleAnimation or SetThicknessAnimation call and read by
        /// DoAnimation, so a setter must run before every DoAnimation that needs a new animation.
        /// </summary>
        private static AnimationTimeline currentAnimation;

        /// <summary>
        /// Stored without a target; InitLoadingCategoryList attaches the target on each call.
        /// </summary>
        private static AnimationTimeline categoryListAnimation;
        private static AnimationTimeline wishListOpenAnimation;
        private static AnimationTimeline wishListCloseAnimation;
        #endregion

        #region - Constructor
        static AnimationManager()
        {
            CurrStoryBoard = new Storyboard();
        }
        #endregion

        #region - Public Method
        public static Storyboard GetCurrentStoryBoard()
        {
            return CurrStoryBoard;
        }
        #endregion

        #region - Method of Category Animation
        public static void SetCategryStoryboard(AnimationTimeline openAnimation)
        {
            categoryListAnimation = openAnimation;
        }
        #endregion

        #region - Method of WishList Animation
        /// <summary>
        /// Targets the timeline at the element's Margin when it is stored, so the timeline must
        /// animate Thickness values.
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
        #endregion

        #region - Method of Recomend Banner (categoryView Animation)
        public static void InitLoadingCategoryList(DependencyObject dObject)
        {
            // Because the target is bound on every call, the same category timeline can be pointed
            // at a different element each time.
            Storyboard.SetTarget(categoryListAnimation, dObject);
            Storyboard.SetTargetProperty(categoryListAnimation, new PropertyPath(FrameworkElement.MarginProperty));

            CurrStoryBoard.BeginTime = TimeSpan.FromMilliseconds(0);
            CurrStoryBoard.Children.Clear();

            CurrStoryBoard.Children.Add(categoryListAnimation);
            CurrStoryBoard.Begin();
        }
        #endregion

        #region - Method of Dubble Animation
        public static void SetDubleAnimation(double fromValue, double toValue, Duration duration)
        {
            currentAnimation = new DoubleAnimation(fromValue, toValue, duration);
        }
        /// <summary>
        /// With no from value, the animation starts at the property's current value.
        /// </summary>
        public static void SetDubleAnimation(double toValue, Duration duration)
        {
            currentAnimation = new DoubleAnimation(toValue, duration);
        }
        #endregion

        #region - Method of Thickness Animation
        public static void SetThicknessAnimation(Thickness fromValue, Thickness toValue, Duration duration)
        {
            currentAnimation = new ThicknessAnimation(fromValue, toValue, duration);
        }
        public static void SetThicknessAnimation(Thickness toValue, Duration duration)
        {
            currentAnimation = new ThicknessAnimation(toValue, duration);
        }
        #endregion

        #region Method of Current StoryBoard
        /// <summary>
        /// beginTime is in milliseconds, so 250 delays the start by a quarter second. propertyPath
        /// goes to the PropertyPath constructor and can be a DependencyProperty such as
        /// FrameworkElement.OpacityProperty. Its type must match the stored animation, Double or
        /// Thickness.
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
        #endregion
    }
}
