/*
 * Panel that stacks its children down its right edge and then pulls each child after the first
 * upward by a render offset, so they overlap in a pile. Arrange computes those offsets once per
 * child count and stores them in listChildrenInfo, indexed in Children order. The mouse handlers
 * read that list to animate the offsets. Hovering a child spreads every later child downward by an
 * amount scaled from the hovered child's Tag. Leaving an element registered through AddElement
 * returns the children to their stored offsets. The first child is never animated.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Collections.Generic;

using System.Windows.Interop;
using Microsoft.Win32;
using System.Windows.Threading;


namespace Kies.Plugin.AStore.Views.Controls
{
    


    /// <summary>
    /// Per-child layout record kept by ExPanel at the same index as the child in Children.
    /// </summary>
    public class ChildrenInfo
    {
        /// <summary>
        /// Sum of the desired heights of the children before this one, without the 15-pixel gaps.
        /// </summary>
        public double nYPostion = 0;
        /// <summary>
        /// Resting vertical render offset that the hover animations return to; zero for the first
        /// child.
        /// </summary>
        public double nYTransforms = 0;  
    }

    public class ExPanel : Panel
    {
        public LinkedListNode<FrameworkElement>     NodeElement             = null;
        public double                               nYPosition              = 0;
        public double                               nMarginY                = 0;
        /// <summary>
        /// Pixels the later children move down for each unit of the hovered child's Tag value.
        /// </summary>
        public readonly double                      nMemoryHeight           = 60;
        public List<ChildrenInfo>                   listChildrenInfo        = new List<ChildrenInfo>();
        public LinkedList<FrameworkElement>         listElement             = new LinkedList<FrameworkElement>();
        public double                               nMoveYProperty          = 20;
        protected override Size MeasureOverride(Size availableSize)
        {       
            foreach (FrameworkElement child in Children)
            {               
                // Every child is measured at a fixed 400 by 100, whatever space the panel is
                // offered, so the DesiredSize values used when arranging do not depend on the
                // panel's own constraint.
                child.Measure(new Size(400,100));
            }

            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Offsets are computed once per child count. While the count matches, the earlier
            // offsets are kept and the children are only placed again.
            if ((listChildrenInfo.Count > 0) && (listChildrenInfo.Count == Children.Count))
            {
                double fTop = 0, fMargin = 0;
                foreach (FrameworkElement fe in Children)
                {
                    fe.MouseEnter -= fe_MouseEnter;
                    fe.MouseEnter += fe_MouseEnter;
                    // Only a child whose transform is not a TranslateTransform gets a new one, set
                    // to its stored offset; an existing transform keeps any animation that is
                    // running on it.
                    if (!(fe.RenderTransform is TranslateTransform))
                    {
                        fe.RenderTransformOrigin = new Point(0, 0);
                        fe.RenderTransform = new TranslateTransform(0, listChildrenInfo[Children.IndexOf(fe)].nYTransforms);
                    }
                    fe.Arrange(new Rect(finalSize.Width - fe.DesiredSize.Width, fTop + (fMargin += 15), fe.DesiredSize.Width, fe.DesiredSize.Height));
                    fTop += fe.DesiredSize.Height;
                }
                return base.ArrangeOverride(finalSize);  
            }

            nYPosition = 0;
            nMarginY = 0;
            int nIndex = 1;
            listChildrenInfo.Clear();
            foreach (FrameworkElement fe in Children)
            {                
                fe.RenderTransformOrigin = new Point(0, 0);
                TranslateTransform tt = new TranslateTransform();
                tt.Y = 0;
                fe.RenderTransform = tt;
                fe.MouseEnter -= fe_MouseEnter;
                fe.MouseEnter += fe_MouseEnter;
    
                // The gap grows by 15 for each child. With three children of height 50, the tops
                // are 15, 80 and 145; after the offsets of -20 and -40 they appear at 15, 60 and
                // 105.
                double fY = nYPosition + (nMarginY += 15);
                // Right-aligned against the panel's arranged width.
                fe.Arrange(new Rect(finalSize.Width - fe.DesiredSize.Width, fY, fe.DesiredSize.Width, fe.DesiredSize.Height));     

                if (Children.IndexOf(fe) > 0)
                {
                    fe.RenderTransformOrigin = new Point(0, 0);
                    TranslateTransform transform = new TranslateTransform();
                    // nIndex starts at 1 and counts only the children after the first, which gives
                    // offsets of -20, -40, -60 and so on.
                    transform.Y = (0 - 20) * nIndex++;
                    fe.RenderTransform = transform;
                    listChildrenInfo.Add(new ChildrenInfo() { nYPostion = nYPosition, nYTransforms = transform.Y });
                }
                else
                {
                    listChildrenInfo.Add(new ChildrenInfo() { nYPostion = 0 });
                }
                nYPosition += fe.DesiredSize.Height;
            }

         
                return base.ArrangeOverride(finalSize);
            
        }

        /// <summary>
        /// Only elements passed here get the MouseLeave reset; calling this twice for one element
        /// subscribes the handler twice.
        /// </summary>
        public void AddElement(FrameworkElement Element)
        {         
            listElement.AddLast(Element);

            Element.MouseLeave += new MouseEventHandler(fe_MouseLeave);
        }

        void fe_MouseLeave(object sender, MouseEventArgs e)
        {
            // Indexes listChildrenInfo by child position, so an arrange pass must already have run
            // for the current child count.
            for (int i = 0; i < Children.Count; i++)
            {
                TranslateTransform transform = Children[i].RenderTransform as TranslateTransform;
                if (transform != null)
                {
                    DoubleAnimation animation = null;
                    animation = new DoubleAnimation(listChildrenInfo[i].nYTransforms, TimeSpan.FromSeconds(0.2));
                    if (i != 0)
                    {
                        // SnapshotAndReplace starts from the current animated value, so a
                        // half-finished spread reverses smoothly.
                        transform.BeginAnimation(TranslateTransform.YProperty, animation, HandoffBehavior.SnapshotAndReplace);
                    }
                }
            }
        }

        void fe_MouseEnter(object sender, MouseEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe != null)
            {
                int nIndex = Children.IndexOf(fe);
                

                for (int i = 0; i < Children.Count; i++)
                {
                    DoubleAnimation animation = null;

                    // The hovered child and every child before it return to their resting offsets.
                    // With Tag 2, a later child resting at -40 goes to -40 + 60 * 2 + 10 = 90. A
                    // null Tag converts to 0, so later children then move only 10 pixels.
                    if (i <= nIndex)
                    {
                        animation = new DoubleAnimation(listChildrenInfo[i].nYTransforms, TimeSpan.FromSeconds(0.3));
                    }
                    else
                    {
                        animation = new DoubleAnimation(listChildrenInfo[i].nYTransforms + nMemoryHeight * (Convert.ToDouble(fe.Tag)) + 10, TimeSpan.FromSeconds(0.3));
                    }
                    if (i != 0)
                    {
                        TranslateTransform transform = Children[i].RenderTransform as TranslateTransform;
                        if (transform != null)
                        {
                            transform.BeginAnimation(TranslateTransform.YProperty, animation, HandoffBehavior.SnapshotAndReplace);
                        }
                    }
                }
            }
        }
    }
}
