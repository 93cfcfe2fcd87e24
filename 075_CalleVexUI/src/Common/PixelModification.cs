using System;
using System.Windows;
using System.Windows.Media;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Implements attached properties for dynamic pixel level control over user-interface elements.
    /// </summary>
    public class PixelModification : DependencyObject
    {
        #region Constants

        public const double SnappingThreshold = 0.001;

        #endregion


        #region Attached Properties

        public static readonly DependencyProperty
            ModificationModeProperty =
                DependencyProperty.RegisterAttached("ModificationModeProperty", typeof(MODIFICATION_MODE), typeof(PixelModification),
                    new FrameworkPropertyMetadata(MODIFICATION_MODE.PIXEL_MODIFICATION_NONE,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
                new PropertyChangedCallback(ModificationModePropertyChanged)));

        /// <summary>
        /// Sets the pixel modification mode applied to an component described by the element parameter. Values of this type can be queried using the GetModificationMode attached property getter.
        /// </summary>
        public static void SetModificationMode(FrameworkElement Element, MODIFICATION_MODE Value)
        {
            Element.SetValue(ModificationModeProperty, Value);
        }

        /// <summary>
        /// Gets the pixel modification mode applied to an component described by the element parameter.
        /// </summary>
        public static MODIFICATION_MODE GetModificationMode(FrameworkElement Element)
        {
            return (MODIFICATION_MODE)Element.GetValue(ModificationModeProperty);
        }

        #endregion //Attached Properties

        #region Other DependencyProperties

        public static readonly DependencyProperty OffsetProperty =
            DependencyProperty.Register("Offset", typeof(Point), typeof(PixelModification), new UIPropertyMetadata(new Point(0, 0)));

        #endregion //Other Dependency Properties

        #region Dependency Property Changed Event Handlers

        /// <summary>
        /// Every mode change adds one more LayoutUpdated handler to the element. Handlers are never
        /// removed here.
        /// </summary>
        public static void ModificationModePropertyChanged(DependencyObject Sender, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement Target = Sender as FrameworkElement;
            EventHandler TempEvent = (s, ea) => Target_LayoutUpdated(Target, null);

            Target.LayoutUpdated += TempEvent;
        }

        /// <summary>
        /// The layout updated.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void Target_LayoutUpdated(object sender, EventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            FrameworkElement Target = sender as FrameworkElement;

            //View에서 연산된 오프셋 정보를 읽어온다.
            Point CurrentOffset = GetOffset(Target);
            //만약 View가 이 객체가 소멸되어 재생성되었을때라면 이전 오프셋값은 0이다.
            //실제 Updated가 발생할때 1회는 실행된다.
            //실제 레이아웃의 좌표는 LocalOffset으로 보정시킨 값이다.
            // 즉, 현재의 좌표에서 LocalOffset 값을 차감해야 원래의 값이 된다.
            Point LocalOffset = (Point)Target.GetValue(OffsetProperty);

            // This is the difference between the newly snapped offset and the one already applied.
            // Example: current (3, 0) and stored (2, 0) give a frame offset of (1, 0), so the
            // margin is adjusted.
            double FrameOffsetX = CurrentOffset.X - LocalOffset.X;
            double FrameOffsetY = CurrentOffset.Y - LocalOffset.Y;

            // When both axes differ by less than SnappingThreshold, the margin is left alone. This
            // stops every layout pass from moving the element again.
            if (FrameOffsetX < PixelModification.SnappingThreshold && FrameOffsetX > -PixelModification.SnappingThreshold &&
                FrameOffsetY < PixelModification.SnappingThreshold && FrameOffsetY > -PixelModification.SnappingThreshold)
            {
                //오차가 미비한 경우는 실제 레이아웃 정보에는 반영하지 않는다.
            }
            else
            {
                //오프셋 정보를 갱신한다.
                LocalOffset = GetOffset(Target);

                //현재 마진값을 읽어온 뒤 오프셋 정보를 반영한다.
                Thickness m = Target.Margin;
                // The margin is written only in this branch. The next LayoutUpdated then sees a
                // frame offset near zero, which stops the adjustment from looping.
                m.Left += CurrentOffset.X;
                m.Top += CurrentOffset.Y;
                Target.Margin = m;

                //현재 오프셋 정보를 업데이트 한다.
                Target.SetValue(OffsetProperty, LocalOffset);
            }
        }

        /// <summary>
        /// Returns (0, 0) when the mode is PIXEL_MODIFICATION_NONE or the element is not attached
        /// to a PresentationSource.
        /// </summary>
        private static Point GetOffset(FrameworkElement Target)
        {
            Point NewOffset = new Point();

            if ((MODIFICATION_MODE)Target.GetValue(ModificationModeProperty) == MODIFICATION_MODE.PIXEL_MODIFICATION_NONE)
                return NewOffset;
            PresentationSource Source = PresentationSource.FromVisual(Target);

            if (Source != null)
            {
                Visual RootVisual = Source.RootVisual;

                //루트 비쥬얼로부터 현재 오브젝트 기준으로의 변환매트릭스를 구함
                NewOffset = Target.TransformToAncestor(RootVisual).Transform(new Point(0, 0));

                //DPI 가 틀린경우 수정해둔다. 그러나, 두 DPI 값의 최소공배수가 되는 픽셀 밀도가 아니라면 
                //여전히 어쩔 수 없이 픽셀 스무딩이 일어나게 된다.
                Matrix VisualMatrix = Source.CompositionTarget.TransformToDevice;
                // Converts from device-independent units to device pixels so the rounding below
                // hits whole pixels. Example: at a 1.25 scale, 10.3 units becomes 12.875 px.
                NewOffset = VisualMatrix.Transform(NewOffset);

                if ((MODIFICATION_MODE)Target.GetValue(ModificationModeProperty) == MODIFICATION_MODE.PIXEL_MODIFICATION_RENDEROPTION)
                {
                    RenderOptions.SetBitmapScalingMode(Target, BitmapScalingMode.NearestNeighbor);
                }

                // Rounds to whole device pixels, so 12.875 px becomes 13 px. Converting back gives
                // 10.4 units, which is the snapped position.
                NewOffset.X = Math.Round(NewOffset.X);
                NewOffset.Y = Math.Round(NewOffset.Y);

                //상대적 변환을 위해 계산해둔 뷰포트기준의 DPI 비율값을 역비율로 바꾸어 뷰포트 기준으로 조정값을 구한다.
                NewOffset = Source.CompositionTarget.TransformFromDevice.Transform(NewOffset);

                //지역변수의 변환 결과를 저장한다..
                if (RootVisual.TransformToDescendant(Target) != null)
                {
                    // Maps the snapped root-space point into the target's own coordinate space.
                    NewOffset = RootVisual.TransformToDescendant(Target).Transform(NewOffset);
                }
            }

            return NewOffset;
        }

        #endregion


        public PixelModification()
            :
            base()
        {
        }
    }
}
