/*
 * A stacking panel that scrolls by whole items with animation; _offset is the index of the first
 * item shown. Measuring records how many items there are (_extent) and how many fit (_viewport).
 * Arranging slides every child with a TranslateTransform, so items before _offset move out of
 * view. MoveOffset steps one item and MoveViewport steps a page; both clamp _offset to between 0
 * and _extent - _viewport and then invalidate measure, which leads to an arrange that animates
 * each child to its new place.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
	public class AnimatedStackPanel : Panel
	{
		private readonly TimeSpan _AnimationLength = TimeSpan.FromMilliseconds(300);
		private int _extent;
		private int _viewport;
		private int _offset;
		DoubleAnimation curPosAnimation = new DoubleAnimation();
		public static bool IsCurPosAnimationComplated = false;

		/// <summary>
		/// Writes _offset with no clamping and no re-measure; the new value takes effect at the
		/// next layout pass.
		/// </summary>
		public int SetOffset
		{
			get
			{
				return _offset;
			}
			set
			{
				_offset = value;
			}
		}

		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register(
				"Orientation", typeof(Orientation), typeof(AnimatedStackPanel),
				new FrameworkPropertyMetadata(Orientation.Vertical, FrameworkPropertyMetadataOptions.AffectsMeasure));

		public Orientation Orientation
		{
			get
			{
				return (Orientation)GetValue(OrientationProperty);
			}

			set
			{
				SetValue(OrientationProperty, value);
			}
		}

		#region Viewable Property

		public int PreviousHideItems
		{
			get
			{
				return _offset;
			}
		}

		/// <summary>
		/// Uses the first child's size for every item. If all items from _offset fit, the result is
		/// their count. Otherwise it is the whole items that fit, plus one when the leftover
		/// exceeds half an item. Example: length 250, items 60, 10 items: 250 % 60 = 10, which is
		/// not over 30, so the result is 4.
		/// </summary>
		public int CurrentViewItems
		{
			get
			{
				double length = 0, itemSize = 0;
				int nCurrentViewItems_DesignPixel = 0;

				ItemsControl parentItemsControl =
					VisualTreeSearch.FindParentControlOfType(this, typeof(ItemsControl)) as ItemsControl;

				if (parentItemsControl == null)
					return nCurrentViewItems_DesignPixel;

				if (InternalChildren == null || InternalChildren.Count == 0)
					return nCurrentViewItems_DesignPixel;

				if (Orientation == Orientation.Horizontal)
				{
					length = parentItemsControl.ActualWidth;
					itemSize = InternalChildren[0].DesiredSize.Width;
				}
				else
				{
					length = parentItemsControl.ActualHeight;
					itemSize = InternalChildren[0].DesiredSize.Height;
				}
				
				if(length >= (InternalChildren.Count - _offset) * itemSize)
				{
					nCurrentViewItems_DesignPixel = InternalChildren.Count - _offset;
				}
				else
				{					
					double nRemainPixel = length % itemSize;

					if(nRemainPixel > 0.5 * itemSize)
					{
						nCurrentViewItems_DesignPixel = (int)(length / itemSize) + 1;
					}
					else
					{
						nCurrentViewItems_DesignPixel = (int)(length / itemSize);
					}					
				}

				return nCurrentViewItems_DesignPixel;
			}
		}
		
		public int ExtentItems
		{
			get
			{
				return _extent;
			}
		}

		#endregion

		/// <summary>
		/// Children before _offset are measured but add nothing to the desired size or _viewport.
		/// Each child is measured unbounded along the stacking axis. _viewport counts the items whose
		/// running total stays strictly below the constraint.
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
			int index = 0;
			Size desiredSize = new Size();
			Size size = constraint;

			UIElementCollection children = InternalChildren;
			int count = children.Count;

			if (Orientation == Orientation.Vertical)
			{
				size.Height = Double.PositiveInfinity;
			}
			else
			{
				size.Width = Double.PositiveInfinity;
			}

			_extent = count;

			// Hidden leading children are still measured so that their DesiredSize is valid when
			// ArrangeOverride places them before the view.
			for (int i = 0; i < _offset && i < count; i++)
			{
				if (children[i] != null)
				{
					children[i].Measure(size);
				}
			}

			for (int i = _offset; i < count; i++)
			{
				UIElement child = children[i];

				if (child != null)
				{
					child.Measure(size);
					Size s = child.DesiredSize;

					if (Orientation == Orientation.Vertical)
					{
						desiredSize.Width = Math.Max(desiredSize.Width, s.Width);
						desiredSize.Height += s.Height;

						// As much as can be rendered with Viewport Room
						if (desiredSize.Height < constraint.Height)
						{
							// index counts from _offset, so _viewport is a count of shown items.
							// Example: constraint 200 with items 60 high gives totals 60, 120, 180
							// and 240, so _viewport is 3.
							_viewport = index + 1;
						}
					}
					else
					{
						desiredSize.Width += s.Width;
						desiredSize.Height = Math.Max(desiredSize.Height, s.Height);

						// As much as can be rendered with Viewport Room
						if (desiredSize.Width < constraint.Width)
						{
							_viewport = index + 1;
						}
					}
				}
				index++;
			}

			desiredSize.Width = Math.Min(desiredSize.Width, constraint.Width);
			desiredSize.Height = Math.Min(desiredSize.Height, constraint.Height);

			return desiredSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (Children == null || Children.Count == 0)
				return finalSize;

			TranslateTransform trans = null;
			double offset = 0.0;
			double maxChildSize = 0.0;

			if (Orientation == Orientation.Vertical)
			{
				// The first child starts at minus _offset times the first child's size. Example:
				// offset 2 with items 60 high puts child 0 at -120 and child 2 at 0. Only the
				// first child's size is used, so the step assumes equal item sizes.
				offset = _offset * Children[0].DesiredSize.Height * -1;
			}
			else
			{
				offset = _offset * Children[0].DesiredSize.Width * -1;
			}

			foreach (FrameworkElement child in Children)
			{
				trans = child.RenderTransform as TranslateTransform;

				if (trans == null)
				{
					child.RenderTransformOrigin = new Point(0, 0);

					trans = new TranslateTransform();
					child.RenderTransform = trans;
				}

				if (Orientation == Orientation.Vertical)
				{
					// Each child is arranged at the origin; its place comes only from the
					// translate transform, which is what lets the move be animated.
					child.Arrange(new Rect(0, 0, Math.Max(child.DesiredSize.Width, finalSize.Width), child.DesiredSize.Height));

					// The cast needs Tag to hold a bool, which OnVisualChildrenChanged sets. A new
					// child jumps in with a zero-length animation and fades in, and clearing the
					// flag makes later arranges slide it.
					if ((bool)child.Tag)
					{
						trans.BeginAnimation(TranslateTransform.YProperty, new DoubleAnimation(offset, TimeSpan.FromMilliseconds(0)), HandoffBehavior.Compose);
						child.BeginAnimation(OpacityProperty, new DoubleAnimation(1, TimeSpan.FromMilliseconds(500)));
						child.Tag = false;
					}
					else if (!AreClose((double)trans.GetValue(TranslateTransform.YProperty), offset))
					{
						trans.BeginAnimation(TranslateTransform.YProperty, new DoubleAnimation(offset, _AnimationLength),HandoffBehavior.Compose);
					}

					offset += child.DesiredSize.Height;

					if (child.DesiredSize.Height > maxChildSize)
						maxChildSize = child.DesiredSize.Height * -1;
				}
				else
				{
					child.Arrange(new Rect(0, 0, child.DesiredSize.Width, Math.Max(child.DesiredSize.Height, finalSize.Height)));

					if ((bool)child.Tag)
					{
						trans.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(offset, TimeSpan.FromMilliseconds(0)), HandoffBehavior.Compose);
						child.BeginAnimation(OpacityProperty, new DoubleAnimation(1, TimeSpan.FromMilliseconds(500)));
						child.Tag = false;
					}
					else if (!AreClose((double)trans.GetValue(TranslateTransform.XProperty), offset))
					{
						// The horizontal branch reuses one animation object for every child and
						// sets the static flag until that animation's Completed event resets it.
						IsCurPosAnimationComplated = true;							
						curPosAnimation.To = offset;												
						curPosAnimation.Duration = _AnimationLength;						
						curPosAnimation.Completed += new EventHandler(curPosAnimation_Completed);						
						trans.BeginAnimation(TranslateTransform.XProperty, curPosAnimation, HandoffBehavior.Compose);
					}

					offset += child.DesiredSize.Width;

					if (child.DesiredSize.Width > maxChildSize)
						maxChildSize = child.DesiredSize.Width;
				}
			}

			if (Orientation == Orientation.Horizontal)
			{
				finalSize.Width = Math.Min(finalSize.Width, offset);
			}
			else
			{
				finalSize.Height = Math.Min(finalSize.Height, offset);
			}

			return finalSize;
		}

		protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
		{
			FrameworkElement child = visualAdded as FrameworkElement;

			if (child != null)
			{
				if (visualAdded != null)
				{
					child.Tag = true;
				}

				base.OnVisualChildrenChanged(visualAdded, visualRemoved);
			}
		}

		public void MoveOffset(bool bIncrease)
		{
			if (bIncrease)
				_offset++;
			else
				_offset--;

			// After the step, an offset below zero, or one where everything fits, goes to 0, and
			// an offset past the end stops at _extent - _viewport. Example: 10 items, 4 fit,
			// offset 6 stepped to 7 gives 7 + 4 >= 10, so the offset becomes 6.
			if (_offset < 0 || _viewport >= _extent)
			{
				_offset = 0;
			}
			else if (_offset + _viewport >= _extent)
			{
				_offset = _extent - _viewport;
			}

			InvalidateMeasure();
		}

		public void MoveViewport(bool bIncrease)
		{
			if (bIncrease == true)
			{
				// Pages by _viewport - 1, so one item of the old page stays in view, or by
				// whatever remains. Example: 10 items, 4 fit: offset 0 becomes 3, and then, since
				// 3 < 3 is false, it becomes 6.
				if (_viewport - 1 < _extent - _offset - _viewport)
				{
					_offset = _offset + (_viewport - 1);
				}
				else
				{
					_offset = _offset + (_extent - _offset - _viewport);
				}
			}
			else
			{
				if (_viewport - 1 < _offset)
				{
					_offset = _offset - (_viewport - 1);
				}
				else
				{
					_offset = 0;
				}
			}

			if (_offset < 0 || _viewport >= _extent)
			{
				_offset = 0;
			}
			else if (_offset + _viewport >= _extent)
			{
				_offset = _extent - _viewport;
			}
			InvalidateMeasure();
		}

		/// <summary>
		/// The tolerance grows with the size of both values, and the fixed term 10 keeps it above
		/// zero when both values are near zero.
		/// </summary>
		public bool AreClose(double value1, double value2)
		{
			if (value1 == value2)
				return true;

			double eps = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * 2.2204460492503131E-16;
			double delta = value1 - value2;

			return (-eps < delta) && (eps > delta);
		}

		void curPosAnimation_Completed(object sender, EventArgs e)
		{
			IsCurPosAnimationComplated = false;
		}

		private childItem FindVisualChild<childItem>(DependencyObject obj)
			where childItem : DependencyObject
		{
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(obj, i);
				if (child != null && child is childItem)
					return (childItem)child;
				else
				{
					childItem childOfChild = FindVisualChild<childItem>(child);
					if (childOfChild != null)
						return childOfChild;
				}
			}
			return null;
		}
	}
}
