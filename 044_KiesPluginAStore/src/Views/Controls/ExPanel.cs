/*
 * Lays out its children as a right-aligned vertical stack in which every child after the first is
 * pulled up by a growing offset so the items overlap, then animates them apart on hover.
 * ArrangeOverride places the children, gives each one a TranslateTransform at its rest offset, and
 * records those offsets in listChildrenInfo, one entry per child in Children order. The mouse
 * handlers read that list by child position to animate children back to their rest offsets or away
 * from them. OnVisualChildrenChanged clears the list so the next arrange pass rebuilds it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Views.Controls
{
    public class ExPanel : Panel
    {
        public LinkedListNode<FrameworkElement> NodeElement;
        /// <summary>
        /// Height per Tag unit by which children below a hovered element are pushed down; see
        /// fe_MouseEnter.
        /// </summary>
        public readonly double nMemoryHeight = 60;

        public double nYPosition = 0;
        public double nMarginY = 0;

        /// <summary>
        /// Rest offsets per child, index-aligned with Children; both mouse handlers read it by
        /// position, so it must hold an entry for every child.
        /// </summary>
        public List<ChildrenInfo> listChildrenInfo = new List<ChildrenInfo>();
        /// <summary>
        /// Only AddElement adds to this list; layout and animation work from Children instead.
        /// </summary>
        public LinkedList<FrameworkElement> listElement = new LinkedList<FrameworkElement>();

        public double nMoveYProperty = 20;

        public ExPanel()
            : base()
        {

        }

        /// <summary>
        /// Measures every child against a fixed 400×100 constraint, ignoring availableSize, and
        /// reports the widest width and the summed heights plus 15 per child; three 50-high
        /// children give a desired height of 3 × (50 + 15) = 195.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            double fWidth = 0, fHeight = 0;
            foreach (FrameworkElement fe in Children)
            {
                fe.Measure(new Size(400, 100));
                fWidth = Math.Max(fWidth, fe.DesiredSize.Width);
                fHeight += fe.DesiredSize.Height + 15;
            }

            return new Size(fWidth, fHeight);
        }

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            // Dropping the recorded offsets makes the next ArrangeOverride recompute layout for
            // the new set of children.
            listChildrenInfo.Clear();
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Once the offsets are recorded for the current children, layout is not recomputed.
            // Any change of the children reruns it.
            if (listChildrenInfo.Count > 0 && listChildrenInfo.Count == Children.Count)
            {
                return base.ArrangeOverride(finalSize);
            }

            // Running totals for this pass: nYPosition sums the heights of the children placed so
            // far, and nMarginY adds 15 per child.
            nYPosition = 0;
            nMarginY = 0;

            int i = 1;
            listChildrenInfo.Clear();

            foreach (FrameworkElement fe in Children)
            {
                fe.RenderTransformOrigin = new Point(0, 0);
                TranslateTransform trans = new TranslateTransform();
                trans.Y = 0;
                fe.RenderTransform = trans;

                // Removing before adding keeps a child from collecting duplicate handlers each
                // time layout is recomputed.
                fe.MouseEnter -= new MouseEventHandler(fe_MouseEnter);
                fe.MouseEnter += new MouseEventHandler(fe_MouseEnter);

                // nMarginY grows by 15 before it is used, so with 50-high children the tops land
                // at 15, 80 and 145.
                double DestPoint = nYPosition + (nMarginY += 15);
                // Children are right-aligned against the panel's arranged width.
                fe.Arrange(new Rect(finalSize.Width - fe.DesiredSize.Width, DestPoint, fe.DesiredSize.Width, fe.DesiredSize.Height));

                if (Children.IndexOf(fe) > 0)
                {
                    fe.RenderTransformOrigin = new Point(0, 0);
                    TranslateTransform trans2 = new TranslateTransform();
                    // Each later child is lifted 20 more than the one before: the second by -20
                    // and the third by -40, giving visible tops of 60 and 105 in the example
                    // above.
                    trans2.Y = -20 * (i++);
                    fe.RenderTransform = trans2;
                    listChildrenInfo.Add(new ChildrenInfo { nYPostion = nYPosition, nYTransforms = trans2.Y });
                }
                else
                {
                    // The first child keeps a zero offset, and the mouse handlers never animate
                    // it.
                    listChildrenInfo.Add(new ChildrenInfo { nYPostion = 0 });
                }

                nYPosition += fe.DesiredSize.Height;
            }

            return base.ArrangeOverride(finalSize);
        }

        public void AddElement(FrameworkElement Element)
        {
            listElement.AddLast(Element);
            // Only elements passed here restore the stack when the mouse leaves them; AddElement
            // does not add the element to Children.
            Element.MouseLeave += new MouseEventHandler(fe_MouseLeave);
        }

        private void fe_MouseLeave(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < Children.Count; i++)
            {
                TranslateTransform trans = Children[i].RenderTransform as TranslateTransform;

                if (trans != null)
                {
                    DoubleAnimation animation = null;
                    // Every child except the first animates back over 0.2 s to the rest offset
                    // recorded by ArrangeOverride. SnapshotAndReplace starts from the current
                    // animated value, so a running hover animation is taken over without a jump.
                    animation = new DoubleAnimation(listChildrenInfo[i].nYTransforms, TimeSpan.FromSeconds(0.2));

                    if (i != 0)
                    {
                        trans.BeginAnimation(TranslateTransform.YProperty, animation, HandoffBehavior.SnapshotAndReplace);
                    }
                }
            }
        }

        private void fe_MouseEnter(object sender, MouseEventArgs e)
        {
            FrameworkElement senderE = sender as FrameworkElement;

            if (senderE != null)
            {
                int index = Children.IndexOf(senderE);

                for (int i = 0; i < Children.Count; i++)
                {
                    DoubleAnimation animation = null;

                    // Children up to and including the hovered one return to their rest offsets;
                    // those after it move down to open a gap below it.
                    if (i <= index)
                    {
                        animation = new DoubleAnimation(listChildrenInfo[i].nYTransforms, TimeSpan.FromSeconds(0.3));
                    }
                    else
                    {
                        // The gap is nMemoryHeight times the numeric Tag of the hovered element,
                        // plus 10: a Tag of 2 moves a child resting at -40 to -40 + 120 + 10 = 90,
                        // and a null Tag converts to 0, leaving a gap of 10.
                        animation = new DoubleAnimation(listChildrenInfo[i].nYTransforms + (nMemoryHeight * Convert.ToDouble(senderE.Tag)) + 10, TimeSpan.FromSeconds(0.3));
                    }

                    if (i != 0)
                    {
                        TranslateTransform trans = Children[i].RenderTransform as TranslateTransform;

                        if (trans != null)
                        {
                            trans.BeginAnimation(TranslateTransform.YProperty, animation, HandoffBehavior.SnapshotAndReplace);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Per-child layout record: nYTransforms is the rest translate offset the mouse handlers
    /// animate back to, and nYPostion is the summed height of the children before it.
    /// </summary>
    public class ChildrenInfo
    {
        public double nYPostion;
        public double nYTransforms;
    }
}
