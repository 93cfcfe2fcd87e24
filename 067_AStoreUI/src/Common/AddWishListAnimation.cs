/*
 * Flies a copy of a list item's template element onto a cart button, drawn on a shared canvas. Two
 * attached bool properties register that canvas and the cart button: when either value changes,
 * the element it is set on is stored in a static field, whatever the new value. The static
 * constructor builds one reusable Border and one storyboard, and the storyboard's completion
 * empties the canvas. Move finds the element, places the Border at the element's position painted
 * with a VisualBrush of it, fills the storyboard with keyframe animations and starts it. Both
 * attached properties must be set before Move runs.
 */
using System;
using System.Windows;
using AStoreUI.Controls;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace AStoreUI.Common
{
    public static class AddWishListAnimation
    {
        // 이동할 타겟의 Visual Element
        private static CartButton targetElement;
        
        // 이동하는 Visual Element
        private static FrameworkElement currMoveElement;

        // 움직이는 애니메이션을 그릴 캔버스
        private static Canvas standardCanvas;

        // 애니메이션에 사용될 오브젝트
        private static Border adorner;

        // 애니메이션을 정의한 스토리보드
        private static Storyboard moveStoryboard;


        // 애니메이션을 그릴 캔버스의 DependencyProperty
        public static readonly DependencyProperty IsStandardElementProperty =
            DependencyProperty.RegisterAttached(
            "IsStandardElement", typeof(bool), typeof(AddWishListAnimation),
            new PropertyMetadata(new PropertyChangedCallback(IsStandardElementChanged)));

        /// <summary>
        /// Stores the element whose value changed as the animation canvas, whether the new value is
        /// true or false; the cast throws InvalidCastException unless it is a Canvas, and a later
        /// change on another Canvas replaces it.
        /// </summary>
        private static void IsStandardElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            standardCanvas = (Canvas)d;
        }

        public static void SetIsStandardElement(DependencyObject d, bool value)
        {
            d.SetValue(IsStandardElementProperty, value);
        }

        public static bool GetIsStandardElement(DependencyObject d)
        {
            return (bool)d.GetValue(IsStandardElementProperty);
        }


        // 이미지가 이동되어가는 타겟 element의 DependencyProperty
        public static readonly DependencyProperty IsMoveTargetProperty =
            DependencyProperty.RegisterAttached(
            "MoveTarget", typeof(bool), typeof(AddWishListAnimation),
            new PropertyMetadata(new PropertyChangedCallback(IsMoveTargetChanged)));

        /// <summary>
        /// Same pattern for the destination: the element becomes the target whose top-left corner
        /// the copy flies to, and it must be a CartButton for the cast to succeed.
        /// </summary>
        private static void IsMoveTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            targetElement = (CartButton)d;
        }

        public static void SetIsMoveTarget(DependencyObject d, bool value)
        {
            d.SetValue(IsMoveTargetProperty, value);
        }

        public static bool GetIsMoveTarget(DependencyObject d)
        {
            return (bool)d.GetValue(IsMoveTargetProperty);
        }


        // 생성자
        static AddWishListAnimation()
        {
            // 애니메이션이 끝나는 이벤트
            moveStoryboard = new Storyboard();
            // Stop returns every animated value to its base value when the storyboard ends, so the
            // shared Border starts the next run at translate 0, scale 1 and opacity 1.
            moveStoryboard.FillBehavior = FillBehavior.Stop;
            moveStoryboard.Completed += MoveStoryboardCompleted;

            // 애니메이션 object 정의
            adorner = new Border();
            adorner.Child = new System.Windows.Shapes.Rectangle();

            TransformGroup transformGroup = new TransformGroup();
            // ScaleTransform centre arguments are in pixels, so (0.5, 0.5) puts the scale centre
            // half a pixel from the Border's top-left corner, not at its middle.
            transformGroup.Children.Add(new ScaleTransform(1, 1, 0.5, 0.5));
            // Index 0 is the scale and index 1 the translation; the property paths in Move address
            // them by these indices, so reordering them sends the animations to the wrong
            // transform. Scaling is applied before translation, so the offsets are not scaled.
            transformGroup.Children.Add(new TranslateTransform());
            adorner.RenderTransform = transformGroup;
        }


        // 애니메이션이 끝나고 호출되는 이벤트, 캔버스의 애니메이션 object를 지운다
        private static void MoveStoryboardCompleted(object sender, EventArgs e)
        {
            standardCanvas.Children.Clear();
        }

        
        /// <summary>
        /// 애니메이션에 쓰이는 adorner object 정의
        /// </summary>
        /// <param name="element">애니메이션이 시작할 element</param>
        /// <param name="elementPoint">요소의 좌측 상단의 캔버스 상에서의 위치</param>
        private static void SetAdorner(FrameworkElement element, Point elementPoint)
        {
            // ActualWidth and ActualHeight are 0 until the element has been laid out, so an
            // element that was never measured gives a zero-sized, invisible copy.
            adorner.Width = element.ActualWidth;
            adorner.Height = element.ActualHeight;
            ((System.Windows.Shapes.Rectangle)adorner.Child).Fill = new VisualBrush(element);
            // These set the untransformed position; the translate animations in Move are offsets
            // from it.
            Canvas.SetLeft(adorner, elementPoint.X );
            Canvas.SetTop(adorner, elementPoint.Y );

            // The Border can have only one parent, and a run still in progress leaves it on the
            // canvas, so clearing first lets Add succeed on each call.
            standardCanvas.Children.Clear();
            standardCanvas.Children.Add(adorner);
        }


        // Markup 상에서 애니메이션 실행부 
        public static void Move(FrameworkElement currmoveElement)
        {
            // ListBoxItem의 상위 Element를 따라 예기에서 찾는 element가 정의되어 있는 xaml 파일 내의 Element를 검색한다  
            FrameworkElement ListBoxDataTemplateParentFrameworkElement = currmoveElement.Parent as FrameworkElement;
            // Steps one logical parent up from the given element, then to that parent's templated
            // parent, which must be a ListBoxItem for the lookup to go on.
            if (ListBoxDataTemplateParentFrameworkElement != null)
            {
                ListBoxItem parentFrameworkElement = ListBoxDataTemplateParentFrameworkElement.TemplatedParent as ListBoxItem;
                if (parentFrameworkElement != null)
                {
                    // The element to animate is the part named ui_dtpBackBord in that
                    // ListBoxItem's control template.
                    currMoveElement = parentFrameworkElement.Template.FindName("ui_dtpBackBord", parentFrameworkElement) as FrameworkElement;
                }
            }
            
            // 정의된 이동할 타겟 Element를 통해 애니메이션을 만든다
            if (currMoveElement != null)
            {
                Point tempTopLeft = currMoveElement.TranslatePoint(new Point(), standardCanvas);
                Point endPoint = targetElement.TranslatePoint(new Point(), standardCanvas);

                SetAdorner(currMoveElement, tempTopLeft);

                DoubleAnimationUsingKeyFrames animationX = new DoubleAnimationUsingKeyFrames();
                // The expression reduces to -Width/4. While the copy grows to 1.5 about its
                // top-left corner, this shift keeps it roughly centred: an 80-wide element at x
                // 100 goes to x 80 and 120 wide, centre 140 as before. The value holds until 1100
                // ms, then by 1300 ms the left edge reaches endPoint.X + Width/4; with endPoint.X
                // 500 the offset is 500 - 100 + 20 = 420. The first segment starts from the base
                // value 0, and frames without a KeySpline interpolate linearly.
                animationX.KeyFrames.Add(new SplineDoubleKeyFrame(-(tempTopLeft.X - (tempTopLeft.X - adorner.Width / 4)), TimeSpan.FromMilliseconds(700)));
                animationX.KeyFrames.Add(new SplineDoubleKeyFrame(-(tempTopLeft.X - (tempTopLeft.X - adorner.Width / 4)), TimeSpan.FromMilliseconds(850)));
                animationX.KeyFrames.Add(new SplineDoubleKeyFrame(-(tempTopLeft.X - (tempTopLeft.X - adorner.Width / 4)), TimeSpan.FromMilliseconds(1100)));
                animationX.KeyFrames.Add(new SplineDoubleKeyFrame(endPoint.X - (tempTopLeft.X - adorner.Width / 4), TimeSpan.FromMilliseconds(1300)));

                DoubleAnimationUsingKeyFrames animationY = new DoubleAnimationUsingKeyFrames();
                // Vertical counterpart, using a quarter of the height on the same 700, 850, 1100
                // and 1300 ms timeline.
                animationY.KeyFrames.Add(new SplineDoubleKeyFrame(-(tempTopLeft.Y - (tempTopLeft.Y - adorner.Height / 4)), TimeSpan.FromMilliseconds(700)));
                animationY.KeyFrames.Add(new SplineDoubleKeyFrame(-(tempTopLeft.Y - (tempTopLeft.Y - adorner.Height / 4)), TimeSpan.FromMilliseconds(850)));
                animationY.KeyFrames.Add(new SplineDoubleKeyFrame(-(tempTopLeft.Y - (tempTopLeft.Y - adorner.Height / 4)), TimeSpan.FromMilliseconds(1100)));
                animationY.KeyFrames.Add(new SplineDoubleKeyFrame(endPoint.Y - (tempTopLeft.Y - adorner.Height / 4), TimeSpan.FromMilliseconds(1300)));

                DoubleAnimationUsingKeyFrames scaleX = new DoubleAnimationUsingKeyFrames();
                // Scale rises from 1 to 1.5 by 700 ms, holds until 850 ms, drops to 1.2 by 1100 ms
                // and reaches 0 at 1300 ms, so the copy vanishes as it lands.
                scaleX.KeyFrames.Add(new SplineDoubleKeyFrame(1.5, TimeSpan.FromMilliseconds(700)));
                scaleX.KeyFrames.Add(new SplineDoubleKeyFrame(1.5, TimeSpan.FromMilliseconds(850)));
                scaleX.KeyFrames.Add(new SplineDoubleKeyFrame(1.2, TimeSpan.FromMilliseconds(1100)));
                scaleX.KeyFrames.Add(new SplineDoubleKeyFrame(0, TimeSpan.FromMilliseconds(1300)));

                DoubleAnimationUsingKeyFrames scaleY = new DoubleAnimationUsingKeyFrames();
                scaleY.KeyFrames.Add(new SplineDoubleKeyFrame(1.5, TimeSpan.FromMilliseconds(700)));
                scaleY.KeyFrames.Add(new SplineDoubleKeyFrame(1.5, TimeSpan.FromMilliseconds(850)));
                scaleY.KeyFrames.Add(new SplineDoubleKeyFrame(1.2, TimeSpan.FromMilliseconds(1100)));
                scaleY.KeyFrames.Add(new SplineDoubleKeyFrame(0, TimeSpan.FromMilliseconds(1300)));

                DoubleAnimationUsingKeyFrames opacity = new DoubleAnimationUsingKeyFrames();
                // Opacity starts at 0.5, rises to 0.8 by 850 ms, holds until 1100 ms and reaches 0
                // at 1600 ms. As the longest child it sets the storyboard's length, so Completed
                // fires at 1600 ms while the others hold their final values.
                opacity.KeyFrames.Add(new SplineDoubleKeyFrame(0.5, TimeSpan.FromMilliseconds(0)));
                opacity.KeyFrames.Add(new SplineDoubleKeyFrame(0.8, TimeSpan.FromMilliseconds(850)));
                opacity.KeyFrames.Add(new SplineDoubleKeyFrame(0.8, TimeSpan.FromMilliseconds(1100)));
                opacity.KeyFrames.Add(new SplineDoubleKeyFrame(0, TimeSpan.FromMilliseconds(1600)));

                Storyboard.SetTarget(animationX, adorner);
                Storyboard.SetTarget(animationY, adorner);
                Storyboard.SetTarget(opacity, adorner);
                Storyboard.SetTarget(scaleX, adorner);
                Storyboard.SetTarget(scaleY, adorner);

                // [1] is the TranslateTransform and [0] the ScaleTransform, matching the order in
                // which the static constructor added them.
                Storyboard.SetTargetProperty(animationX, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)"));
                Storyboard.SetTargetProperty(animationY, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.Y)"));
                Storyboard.SetTargetProperty(opacity, new PropertyPath("(UIElement.Opacity)"));
                Storyboard.SetTargetProperty(scaleX, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
                Storyboard.SetTargetProperty(scaleY, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));

                // Children from the previous call are removed first, so the storyboard only holds
                // the animations for the current move.
                moveStoryboard.Children.Clear();
                moveStoryboard.Children.Add(animationX);
                moveStoryboard.Children.Add(animationY);
                moveStoryboard.Children.Add(opacity);
                moveStoryboard.Children.Add(scaleX);
                moveStoryboard.Children.Add(scaleY);

            }

            // Begin starts the animations the storyboard currently holds; when they end, Completed
            // clears the canvas.
            moveStoryboard.Begin();
        }
    }
}
