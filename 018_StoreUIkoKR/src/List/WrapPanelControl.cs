/*
 * Panel that lays children out in rows (Horizontal) or columns (Vertical) and wraps when the next
 * child would pass the available edge. Each child slides to its spot with an animation.
 * MeasureOverride and ArrangeOverride run the same wrapping walk over InternalChildren: the first
 * computes the panel's desired size, and the second arranges every child at the origin. The real
 * offset is left to an animated TranslateTransform that DoAnimate sets. For item sizes, 0 means
 * use the child's own desired size.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace StoreUI_ko_KR.List
{
	public class WrapPanelControl : System.Windows.Controls.Panel
	{
		#region - Dependency Property -

		/// <summary>
		/// 각 Item의 가로 넓이를 설정합니다.
		/// </summary>
		public double ItemWidth
		{
			get { return (double)GetValue(ItemWidthProperty); }
			set { SetValue(ItemWidthProperty, value); }
		}
		/// <summary>
		/// The size, spacing and orientation properties are registered with AffectsMeasure, so
		/// changing them triggers a new layout pass and a new animation to the new positions.
		/// </summary>
		public static readonly DependencyProperty ItemWidthProperty =
			DependencyProperty.Register("ItemWidth", typeof(double), typeof(WrapPanelControl),
				new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// 각 Item의 세로 전체를 설정합니다.
		/// </summary>
		public double ItemHeight
		{
			get { return (double)GetValue(ItemHeightProperty); }
			set { SetValue(ItemHeightProperty, value); }
		}
		public static readonly DependencyProperty ItemHeightProperty =
			DependencyProperty.Register("ItemHeight", typeof(double), typeof(WrapPanelControl),
				 new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsMeasure));


		/// <summary>
		/// Item의 가로 여백을 설정합니다.
		/// </summary>
		public double SpacingWidth
		{
			get { return (double)GetValue(SpacingWidthProperty); }
			set { SetValue(SpacingWidthProperty, value); }
		}
		public static readonly DependencyProperty SpacingWidthProperty =
			DependencyProperty.Register("SpacingWidth", typeof(double), typeof(WrapPanelControl),
				new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsMeasure));


		/// <summary>
		/// Item의 세로 여백을 설정합니다.
		/// </summary>
		public double SpacingHeight
		{
			get { return (double)GetValue(SpacingHeightProperty); }
			set { SetValue(SpacingHeightProperty, value); }
		}
		public static readonly DependencyProperty SpacingHeightProperty =
			DependencyProperty.Register("SpacingHeight", typeof(double), typeof(WrapPanelControl),
				new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsMeasure));


		/// <summary>
		/// Item의 배치 방향을 설정합니다.
		/// Horizontal : 가로
		/// Vertical : 세로
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeof(WrapPanelControl),
				new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// Duration : 진행시간.
		/// Item들이 이동할 때 걸리는 시간을 설정합니다.
		/// </summary>
		public double AnimateDuration
		{
			get { return (double)GetValue(AnimateDurationProperty); }
			set { SetValue(AnimateDurationProperty, value); }
		}
		/// <summary>
		/// Duration in milliseconds. It does not affect measure, so a change is applied on the next
		/// layout pass. The default 0 puts items straight at their target.
		/// </summary>
		public static readonly DependencyProperty AnimateDurationProperty =
			DependencyProperty.Register("AnimateDuration", typeof(double), typeof(WrapPanelControl),
				new FrameworkPropertyMetadata(0d));


		/// <summary>
		/// Acceleration : 가속률.
		/// Item들이 가속되면서 이동하는 속도를 설정합니다.
		/// </summary>
		public double AnimateAcceleration
		{
			get { return (double)GetValue(AnimateAccelerationProperty); }
			set { SetValue(AnimateAccelerationProperty, value); }
		}
		/// <summary>
		/// WPF requires the acceleration and deceleration ratios each to lie in 0..1, with a sum no
		/// greater than 1.
		/// </summary>
		public static readonly DependencyProperty AnimateAccelerationProperty =
			DependencyProperty.Register("AnimateAcceleration", typeof(double), typeof(WrapPanelControl),
				new FrameworkPropertyMetadata(0d));


		/// <summary>
		/// Deceleration : 감속률.
		/// Item들이 감속되면서 이동하는 속도를 설정합니다.
		/// </summary>
		public double AnimateDeceleration
		{
			get { return (double)GetValue(AnimateDecelerationProperty); }
			set { SetValue(AnimateDecelerationProperty, value); }
		}
		public static readonly DependencyProperty AnimateDecelerationProperty =
			DependencyProperty.Register("AnimateDeceleration", typeof(double), typeof(WrapPanelControl),
				new FrameworkPropertyMetadata(0d));

		#endregion

		#region 재정의된 메서드

		/// <summary>
		/// A positive ItemWidth or ItemHeight is the size offered to each child. A value of 0
		/// offers the whole available size and then uses the child's desired size.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			// 아이템의 사이즈
			Size itemSize = new Size(
				ItemWidth > 0 ? ItemWidth : availableSize.Width,
				ItemHeight > 0 ? ItemHeight : availableSize.Height);

			// 초기화
			double width = 0;
			double height = 0;
			double x = 0;
			double y = 0;

			// Largest item in the current row (its height) or column (its width). It decides how
			// far the next row or column starts.
			double max = 0;

			// 측정 시작
			foreach (UIElement item in InternalChildren)
			{
				// 측정
				item.Measure(itemSize);

				// 크기
				double itemWidth = ItemWidth > 0 ? ItemWidth : item.DesiredSize.Width;
				double itemHeight = ItemHeight > 0 ? ItemHeight : item.DesiredSize.Height;

				// Horizontal wrapping example: width 300, ItemWidth 100, SpacingWidth 10. Items
				// start at x = 0 and 110. The third would end at 320 > 300, so it starts a new row
				// at y = row height + SpacingHeight.
				if (Orientation == Orientation.Horizontal)
				{
					// 줄바꿈 처리 한 후 컨트롤 크기 측정
					if (x + itemWidth > availableSize.Width)
					{
						x = 0;
						y += max + SpacingHeight;
						max = 0;
					}
					// width records the right edge of the widest row, without the trailing
					// spacing.
					if (width < x + itemWidth)
						width = x + itemWidth;

					x += itemWidth + SpacingWidth;
					if (max < itemHeight)
						max = itemHeight;
				}
				else
				{
					// 줄바꿈 처리 한 후 컨트롤 크기 측정
					if (y + itemHeight > availableSize.Height)
					{
						// Vertical mirror of the row logic: a child that would pass the bottom
						// starts a new column to the right of the widest child so far.
						x += max + SpacingWidth;
						y = 0;
						max = 0;
					}
					if (height < y + itemHeight)
						height = y + itemHeight;

					y += itemHeight + SpacingHeight;
					if (max < itemWidth)
						max = itemWidth;
				}
			}

			// The last row or column has not been added yet, because the loop adds one only when
			// it wraps. The computed extent is returned only for an unbounded dimension; otherwise
			// the panel asks for all the space offered.
			if (Orientation == Orientation.Horizontal)
			{
				height = y + max;
			}
			else
			{
				width = x + max;
			}

			// 최종 사이즈 반환
			return new Size(
				double.IsPositiveInfinity(availableSize.Width) ? width : availableSize.Width,
				double.IsPositiveInfinity(availableSize.Height) ? height : availableSize.Height);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// 초기화
			double x = 0;
			double y = 0;

			double max = 0;

			// 배치 시작
			foreach (UIElement item in InternalChildren)
			{
				// 크기
				double itemWidth = ItemWidth > 0 ? ItemWidth : item.DesiredSize.Width;
				double itemHeight = ItemHeight > 0 ? ItemHeight : item.DesiredSize.Height;

				// The same wrap test as MeasureOverride, but against finalSize, so positions match
				// the measured layout when the two sizes agree.
				if (Orientation == Orientation.Horizontal)
				{
					// 줄바꿈 처리 한 후 컨트롤 배치
					if (x + itemWidth > finalSize.Width)
					{
						x = 0;
						y += max + SpacingHeight;
						max = 0;
					}

					// Each child is arranged at the panel origin; its visible position comes only
					// from the TranslateTransform that DoAnimate sets.
					item.Arrange(new Rect(0, 0, itemWidth, itemHeight));
					DoAnimate(item, x, y);

					x += itemWidth + SpacingWidth;
					if (max < itemHeight)
						max = itemHeight;
				}
				else
				{
					// 줄바꿈 처리 한 후 컨트롤 배치
					if (y + itemHeight > finalSize.Height)
					{
						x += max + SpacingWidth;
						y = 0;
						max = 0;
					}

					// Same as the horizontal branch: arranged at the origin, then animated to the
					// column position.
					item.Arrange(new Rect(0, 0, itemWidth, itemHeight));
					DoAnimate(item, x, y);

					y += itemHeight + SpacingHeight;
					if (max < itemWidth)
						max = itemWidth;
				}
			}

			// 최종 사이즈 반환
			return finalSize;
		}

		#endregion

		#region 애니메이션

		private void DoAnimate(UIElement item, double x, double y)
		{
			// The child's existing TranslateTransform is reused across passes so animations can
			// continue. Any other RenderTransform is replaced by a new TranslateTransform.
			TranslateTransform transform = item.RenderTransform as TranslateTransform;
			if (transform == null)
			{
				item.RenderTransform = transform = new TranslateTransform();
				item.RenderTransformOrigin = new Point(0.0, 0.0);
			}

			// SnapshotAndReplace continues from the item's current animated position instead of
			// snapping, so repeated layouts chain smoothly.
			transform.BeginAnimation(
				TranslateTransform.XProperty,
				CreateAnimation(x),
				HandoffBehavior.SnapshotAndReplace);

			// Y is animated separately with the same duration and ratios, so both axes arrive
			// together.
			transform.BeginAnimation(
				TranslateTransform.YProperty,
				CreateAnimation(y),
				HandoffBehavior.SnapshotAndReplace);
		}

		private DoubleAnimation CreateAnimation(double to)
		{
			// Only the target is given, so the animation starts from the property's current value;
			// that is what lets the SnapshotAndReplace handoff continue a move already in
			// progress.
			return new DoubleAnimation(to, TimeSpan.FromMilliseconds(AnimateDuration))
			{
				AccelerationRatio = AnimateAcceleration,
				DecelerationRatio = AnimateDeceleration
			};
		}

		#endregion
    }
}
