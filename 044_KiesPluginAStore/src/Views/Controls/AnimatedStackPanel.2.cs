/*
 * Lays out children in a single row or column and scrolls through them in whole items by animating
 * each child's TranslateTransform, not by moving its layout slot. _offset counts the leading items
 * scrolled out of view. MeasureOverride sizes the panel from the items after _offset and records
 * the total count in _extent and how many fit in _viewport. ArrangeOverride places every child at
 * the origin and slides it to its stacked position in 300 ms, while a child flagged as new through
 * its Tag jumps there at once and fades in. MoveOffset and MoveViewport change _offset, clamp it
 * with the values from the last measure, and request a new layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Kies.UI.Util;


namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// AniamtedStackPanel
    /// </summary>
    public class AnimatedStackPanel : Panel
    {
        /// <summary>
        /// Animation Length
        /// </summary>
        private readonly TimeSpan _AnimationLength = TimeSpan.FromMilliseconds(300);
        /// <summary>
        /// Number of children at the last measure pass.
        /// </summary>
        private int _extent;
        /// <summary>
        /// Count of items from _offset on whose running total size stayed below the available size
        /// at the last measure; used to clamp and page _offset.
        /// </summary>
        private int _viewport;
        /// <summary>
        /// Index of the first visible item; ArrangeOverride shifts the items before it out of view.
        /// </summary>
        private int _offset;
        private DoubleAnimation curPosAnimation = new DoubleAnimation();
    
        /// <summary>
        /// for center move, there is no vertical ellipsis
        /// </summary>
        public static bool IsCurPosAnimationComplated = false;

        /// <summary>
        /// For center move, there is not vertical ellipsis
        /// </summary>
        public int SetOffset
        {
            get { return _offset;  }
            // Setting the offset here neither clamps the value nor invalidates layout, so it takes
            // effect at the next measure and arrange.
            set { _offset = value; }
        }

        /// <summary>
        /// Orientation for Stack Panel
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation) GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Items not shown on screen at now
        /// </summary>
        public int PreviousHideItems
        {
            get { return _offset; }
        }

        /// <summary>
        /// Currently Shown Items
        /// </summary>
        public int CurrentViewItems
        {
            get
            {
                double sizeViewport = 0;
                double itemSize = 0;
                int nItemCount = 0;
               
                // Uses the actual size of the nearest ItemsControl ancestor, not this panel's own
                // size, and returns 0 when there is no such ancestor or no child.
                var parent = VisualTreeSearch.FindParentControlOfType(this, typeof(ItemsControl)) as ItemsControl;
                if (parent == null)
                { return nItemCount; }

                if (InternalChildren == null || InternalChildren.Count == 0)
                { return nItemCount; }
                if (Orientation == Orientation.Horizontal)
                { 
                    sizeViewport = parent.ActualWidth;
                    itemSize = InternalChildren[0].DesiredSize.Width;
                }
                else
                { 
                    sizeViewport = parent.ActualHeight; 
                    itemSize = InternalChildren[0].DesiredSize.Height; 
                }

                // Items are taken to be the size of the first child. If all remaining items fit,
                // that count is returned; otherwise a partial item counts only when more than half
                // of it shows. For example, a 260 px viewport with 100 px items leaves 60, so 3; a
                // 250 px viewport leaves 50, so 2. A zero item size makes this first test true, so
                // the division is never reached.
                if (sizeViewport >= (InternalChildren.Count - _offset) * itemSize)
                { nItemCount = InternalChildren.Count - _offset; }
                else
                {
                    double remainSize = sizeViewport % itemSize;
                    if (remainSize > 0.5 * itemSize)
                    { nItemCount = (int)(sizeViewport / itemSize) + 1; }
                    else
                    { nItemCount = (int)(sizeViewport / itemSize); }
               }                

                return nItemCount; 
            }
        }

        /// <summary>
        /// Total items -for mouse wheel movemnet
        /// </summary>
        public int ExtentItems
        {
            get { return _extent; }
        }

        /// <summary>
        /// MeasureOverride Method
        /// </summary>
        /// <param name="constraint"></param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // Children are measured with unlimited length along the stacking axis, so each reports
            // its natural size; the returned size is then clamped to the constraint.
            int nViewCount = 0;
            Size stackDesiredSize = new Size(); 

            var layoutConstraint = constraint;
            var children = InternalChildren;
            int nItemCount = children.Count;

            if (Orientation == Orientation.Vertical)
            { layoutConstraint.Height = double.PositiveInfinity; }
            else
            { layoutConstraint.Width = double.PositiveInfinity; }
        
            _extent = nItemCount;

            // Children before _offset are measured but do not add to the desired size or
            // _viewport. ArrangeOverride still uses their DesiredSize to place them.
            for (int i = 0; i < _offset && i < nItemCount; ++i)
            {
                if (children[i] != null) { children[i].Measure(layoutConstraint); }
            }

            // Only items from _offset on add to the desired size. _viewport becomes the number of
            // items whose running total is still smaller than the available length: with 100 px
            // items and 250 px available the totals are 100, 200 and 300, so it ends at 2. It is
            // not reset first, so if not even the first item fits, it keeps its earlier value.
            for (int i = _offset; i < nItemCount; ++i)
            {
                var child = children[i];
                if (child == null) { nViewCount++; continue; }

                child.Measure(layoutConstraint);
                var childDesiredSize = child.DesiredSize;

                if (Orientation == Orientation.Vertical)
                {
                    stackDesiredSize.Width = Math.Max(stackDesiredSize.Width, childDesiredSize.Width);
                    stackDesiredSize.Height = stackDesiredSize.Height + childDesiredSize.Height;
                    if (stackDesiredSize.Height < constraint.Height)
                    { _viewport = nViewCount+1; }
                }
                else
                {
                    stackDesiredSize.Width = stackDesiredSize.Width + childDesiredSize.Width;
                    stackDesiredSize.Height = Math.Max(stackDesiredSize.Height, childDesiredSize.Height);
                    if (stackDesiredSize.Width < constraint.Width)
                    { _viewport =nViewCount+1; }
                }
                nViewCount ++;
            }

            stackDesiredSize.Width = Math.Min(stackDesiredSize.Width, constraint.Width);
            stackDesiredSize.Height = Math.Min(stackDesiredSize.Height, constraint.Height);
            return stackDesiredSize;
        }
       
        /// <summary>
        /// ArrangeOverride Method
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // With no children the whole final size is returned; Children[0] below needs at least
            // one child.
            if (Children == null || Children.Count == 0)
            { return finalSize; }

            TranslateTransform transform = null;
            double offset = 0;
            double maxsize = 0;

            if (Orientation == Orientation.Vertical)
            {                
                // The start position is minus _offset times the first child's size, which relies
                // on equal item sizes; for example, _offset 2 with 100 px items starts at -200, so
                // the third child lands at 0.
                offset = _offset * Children[0].DesiredSize.Height * -1;
            }
            else
            {
                offset = _offset * Children[0].DesiredSize.Width * -1;
            }

            // Every child must be a FrameworkElement with a bool Tag, because both are cast here;
            // OnVisualChildrenChanged sets Tag to true for each added element.
            foreach (FrameworkElement child in Children)
            {
                transform = child.RenderTransform as TranslateTransform;
                if(transform == null)
                {
                    child.RenderTransformOrigin = new Point(0, 0);
                    transform = new TranslateTransform();
                    child.RenderTransform = transform;
                }

                if (Orientation == Orientation.Vertical)
                {
                    child.Arrange(new Rect(0, 0,  Math.Max(child.DesiredSize.Width , finalSize.Width), child.DesiredSize.Height));

                    // A new child gets a zero-length animation that snaps it into place, and its
                    // Opacity animates to 1 over 500 ms. Clearing Tag makes later passes slide it
                    // instead.
                    if((bool)child.Tag)
                    {
                        transform.BeginAnimation(TranslateTransform.YProperty, new DoubleAnimation(offset, TimeSpan.FromMilliseconds(0)), HandoffBehavior.Compose);
                        child.BeginAnimation(OpacityProperty, new DoubleAnimation(1, TimeSpan.FromMilliseconds(500)));

                        child.Tag = false;
                    }
                    else if (!AreClose((double)transform.GetValue(TranslateTransform.YProperty), offset))
                    {                      
                        // A 300 ms move starts only when the current Y differs from the target
                        // beyond AreClose's tolerance, so an arrange with no change does not
                        // restart animations; Compose continues from any running animation.
                        transform.BeginAnimation(TranslateTransform.YProperty, new DoubleAnimation(offset, _AnimationLength), HandoffBehavior.Compose);
                    }
                    offset += child.DesiredSize.Height;

                    if (child.DesiredSize.Height > maxsize)
                    maxsize = child.DesiredSize.Height * -1;

                }
                else
                {
                    child.Arrange(new Rect(0, 0, child.DesiredSize.Width, Math.Max(child.DesiredSize.Height, finalSize.Height)));

                    if ((bool)child.Tag)
                    {
                        transform.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(offset, TimeSpan.FromMilliseconds(0)), HandoffBehavior.Compose);
                        child.BeginAnimation(OpacityProperty, new DoubleAnimation(1, TimeSpan.FromMilliseconds(500)));

                        child.Tag = false;
                    }
                    else if (!AreClose((double)transform.GetValue(TranslateTransform.XProperty), offset))
                    {
                        // The static flag is set while a horizontal move runs and is cleared in
                        // curPosAnimation_Completed; because it is static, every
                        // AnimatedStackPanel shares it.
                        IsCurPosAnimationComplated = true;
                        curPosAnimation.To = offset;
                        curPosAnimation.Duration = _AnimationLength;
                        curPosAnimation.Completed += new EventHandler(curPosAnimation_Completed);

                        transform.BeginAnimation(TranslateTransform.XProperty, curPosAnimation, HandoffBehavior.Compose);
                    }
                    offset += child.DesiredSize.Width;

                    if (child.DesiredSize.Width > maxsize)
                        maxsize = child.DesiredSize.Width;
                }
            }

            if(Orientation == Orientation.Horizontal)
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
            FrameworkElement element = visualAdded as FrameworkElement;
            if(element != null)
            {
                if(visualAdded != null)
                {
                    // Marks each newly added FrameworkElement so that the next arrange places it
                    // without a slide and fades it in.
                    element.Tag = true;
                }                

                base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            }
        }           
                
        /// <summary>
        /// Move Offset
        /// </summary>
        /// <param name="bIncrease"></param>
        public void MoveOffset(bool bIncrease)
        {
            if (bIncrease)         
            { _offset ++; }            
            else           
            { _offset --; }
     
            // Clamps to the range 0 to _extent - _viewport, or to 0 when all items fit. For
            // example, with _extent 10 and _viewport 4, incrementing from 6 gives 7, and since 7 +
            // 4 >= 10 it goes back to 6.
            if (_offset < 0 || _viewport >= _extent)
            { _offset = 0; }
            else if(_offset + _viewport >=_extent)
            { _offset = _extent - _viewport; }

            InvalidateMeasure();
        }

        /// <summary>
        /// Move Viewport
        /// </summary>
        /// <param name="bIncrease"></param> 
        public void MoveViewport(bool bIncrease)
        {
            // Pages by _viewport - 1 items so that one item stays visible across the jump. With
            // _extent 10 and _viewport 4, paging forward from 0 gives 3, then 6, where the 3
            // remaining items limit the step; paging back from 6 gives 3, then 0.
            if (bIncrease)
            {
                if ((_viewport - 1) < (_extent - _offset - _viewport))
                { _offset += (_viewport - 1); }
                else
                { _offset += _extent - _offset - _viewport; }
            }
            else
            {
                if ((_viewport - 1) < _offset)
                { _offset -= (_viewport - 1); }
                else
                { _offset = 0; }
            }

            if (_offset < 0 || _viewport >= _extent)
            { _offset = 0; }
            else if (_offset + _viewport >= _extent)
            { _offset = _extent - _viewport; }

            InvalidateMeasure();
        }

        /// <summary>
        /// Real number are not mathmatically equal in comuter representation
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public bool AreClose(double value1, double value2)
        {
            if (value1 == value2)
            {
                return true;
            }
            // The tolerance grows with the magnitudes and uses the double machine epsilon; for
            // values near 100 it is about (100 + 100 + 10) × 2.2e-16, roughly 4.7e-14.
            double eps = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * 2.2204460492503131e-016;
            double delta = value1 - value2;
            return (-eps < delta) && (eps > delta);
        }
    
        /// <summary>
        /// Find VisualTree
        /// </summary>
        /// <typeparam name="childItem"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
             where childItem : DependencyObject
        {
            // Depth-first search that returns the first descendant of type childItem in child
            // order, or null when there is none.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); ++i)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    return (childItem)child;
                }
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// For center, graphic terror
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void curPosAnimation_Completed(object sender, EventArgs e)
        {
            IsCurPosAnimationComplated = false;
        }

        /// <summary>
        /// Defaults to Vertical; AffectsMeasure means a change runs MeasureOverride and then
        /// ArrangeOverride again.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
           DependencyProperty.Register("Orientation", typeof(Orientation), typeof(AnimatedStackPanel),
               new FrameworkPropertyMetadata(Orientation.Vertical,
               FrameworkPropertyMetadataOptions.AffectsMeasure));
    }
}
