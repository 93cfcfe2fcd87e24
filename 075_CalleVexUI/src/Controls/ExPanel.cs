/*
 * Lays children out as an overlapping, right-aligned stack and animates them on hover.
 * ArrangeOverride gives each child a TranslateTransform, shifts each child after the first upward
 * by 20 times its order, and records these offsets in listChildrenInfo, which runs parallel to
 * Children. MouseEnter on a child pushes every later child further down, and MouseLeave on
 * elements registered through AddElement animates them back to their recorded offsets. When the
 * visual children change, the cache is cleared, which forces the next arrange to rebuild
 * transforms and handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CalleVex.UI.Common;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Stacks children top to bottom and, on hover, animates later children down to make room for
    /// the hovered one. Layout is computed once: after that, ArrangeOverride reuses
    /// listChildrenInfo until the children change.
    /// </summary>
    public class ExPanel : Panel
    {
        public ExPanel()
        {
            this.Loaded += new RoutedEventHandler(ExPanel_Loaded);
        }

        public LinkedListNode<FrameworkElement> NodeElement = null;
        public double nYPosition = 0;
        public double nMarginY = 0;
        /// <summary>
        /// Entry i belongs to Children[i]. The hover handlers index it directly, so it must be
        /// filled by an arrange before any mouse event.
        /// </summary>
        public List<ChildrenInfo> listChildrenInfo = new List<ChildrenInfo>();
        /// <summary>
        /// Only elements passed to AddElement get the MouseLeave handler. MouseEnter is attached to
        /// every child during arrange.
        /// </summary>
        public LinkedList<FrameworkElement> listElement = new LinkedList<FrameworkElement>();
        public double nMoveYProperty = 20;
        /// <summary>
        /// Extra drop per unit of the hovered child's Tag: a Tag of 2 moves later children 60*2+10
        /// = 130 below their recorded offsets.
        /// </summary>
        public readonly double nMemoryHeight = 60;

        public void AddElement(FrameworkElement Element)
        {
            listElement.AddLast(Element);
            Element.MouseLeave += new MouseEventHandler(fe_MouseLeave);
        }
        private void ExPanel_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void fe_MouseLeave(object sender, MouseEventArgs e)
        {
            VisualTreeHelper.HitTest((Visual)sender as FrameworkElement, e.GetPosition(null));

            // Every child except the first goes back to its recorded offset over 0.2s.
            // SnapshotAndReplace starts from the current animated value, replacing any hover
            // animation still running.
            for (int i = 0; i < Children.Count; i++)
            {
                DoubleAnimation animation = null;
                animation = new DoubleAnimation(listChildrenInfo[i].nYTransforms, TimeSpan.FromSeconds(0.2));
                if (i != 0)
                {
                    (Children[i].RenderTransform as TranslateTransform).BeginAnimation(TranslateTransform.YProperty, animation, HandoffBehavior.SnapshotAndReplace);
                }
            }
        }

        private void fe_MouseEnter(object sender, MouseEventArgs e)
        {
            int index = Children.IndexOf(sender as FrameworkElement);

            for (int i = 0; i < Children.Count; i++)
            {
                DoubleAnimation animation = null;
                if (i <= index)
                {
                    animation = new DoubleAnimation(listChildrenInfo[i].nYTransforms, TimeSpan.FromSeconds(0.3));
                }
                else
                {
                    animation = new DoubleAnimation(listChildrenInfo[i].nYTransforms + nMemoryHeight * Convert.ToDouble((sender as FrameworkElement).Tag) + 10, TimeSpan.FromSeconds(0.3));
                }

                // The first child never animates and stays where it was arranged.
                if (i != 0)
                {
                    (Children[i].RenderTransform as TranslateTransform).BeginAnimation(TranslateTransform.YProperty, animation, HandoffBehavior.SnapshotAndReplace);
                }
            }
        }

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            // Clearing makes the count check in ArrangeOverride fail, so the next arrange rebuilds
            // transforms, offsets and handlers for the new set of children.
            listChildrenInfo.Clear();
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            double nWidth = 0;
            double nHeight = 0;
            foreach (FrameworkElement child in base.Children)
            {
                // Each child is measured against a fixed 400x100, whatever space is available.
                // Adding 15 per child matches the margin step in ArrangeOverride, so two 50-high
                // children report 130.
                child.Measure(new Size(400, 100));
                nWidth = Math.Max(nWidth, child.DesiredSize.Width);
                nHeight += child.DesiredSize.Height + 15;
            }
            return new Size(nWidth, nHeight);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Once the cache covers every child, the children are not placed again and the base
            // implementation handles the arrange.
            if(listChildrenInfo.Count > 0 && listChildrenInfo.Count == Children.Count)
            {
                return base.ArrangeOverride(finalSize);
            }

            nYPosition = 0;
            nMarginY = 0;
            int nCount = 1;
            listChildrenInfo.Clear();

            foreach (FrameworkElement child in base.Children)
            {
                child.RenderTransformOrigin = new Point(0, 0);
                TranslateTransform tt = new TranslateTransform();
                tt.Y = 0;
                child.RenderTransform = tt;
                // Removing before adding keeps exactly one handler across rebuilds, because
                // delegates for the same method and target compare equal.
                child.MouseEnter -= new MouseEventHandler(fe_MouseEnter);
                child.MouseEnter += new MouseEventHandler(fe_MouseEnter);

                // Right-aligns the child against the panel's arranged width.
                double nHppositionX = finalSize.Width - child.DesiredSize.Width;
                // nMarginY grows by 15 before use, so child k (counting from 0) sits 15*(k+1)
                // below the sum of the earlier heights. With two 50-high children, these are 15
                // and 80.
                double nHppositionY = nYPosition + (nMarginY += 15);

                child.Arrange(new Rect(nHppositionX, nHppositionY, child.DesiredSize.Width, child.DesiredSize.Height));

                if (base.Children.IndexOf(child) > 0)
                {
                    child.RenderTransformOrigin = new Point(0, 0);
                    TranslateTransform tt1 = new TranslateTransform();
                    // nCount starts at 1, so the second child is raised 20, the third 40, and so
                    // on, which creates the overlap.
                    tt1.Y = -20 * nCount++;
                    child.RenderTransform = tt1;
                    listChildrenInfo.Add(new ChildrenInfo() { nYPostion = nYPosition, nYTransforms = tt1.Y });
                }
                else
                {
                    // The first child's entry keeps nYTransforms at 0, so that the indexes stay
                    // aligned with Children.
                    listChildrenInfo.Add(new ChildrenInfo() { nYPostion = 0 });
                }
                // Only the height accumulates here, because the margin is tracked separately in
                // nMarginY.
                nYPosition += child.DesiredSize.Height;
            }
            
            return base.ArrangeOverride(finalSize);
        }
    }
}
