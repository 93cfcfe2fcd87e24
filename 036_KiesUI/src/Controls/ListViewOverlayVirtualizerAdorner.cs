/*
 * Hosts a ListViewOverlayVirtualizer as the only visual child of an adorner placed over a
 * ListView. The constructor hands the list to the virtualizer and registers it as a visual child,
 * and measure and arrange then size it to the list's current rendered size rather than to the
 * constraint the adorner layer passes in.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

namespace Kies.UI.Controls
{
    public class ListViewOverlayVirtualizerAdorner : System.Windows.Documents.Adorner
    {
        protected ListViewOverlayVirtualizer ListViewOverlayVirtualizer {get; set;}  
        public ListViewOverlayVirtualizerAdorner(ListView Target) : base(Target) {
            this.ListViewOverlayVirtualizer = new ListViewOverlayVirtualizer();
            this.ListViewOverlayVirtualizer.TargetListView = Target;
            this.AddVisualChild(this.ListViewOverlayVirtualizer);
        }
        protected override Size MeasureOverride(Size constraint) { 
            this.ListViewOverlayVirtualizer.Measure(this.AdornedElement.RenderSize); 
            this.ListViewOverlayVirtualizer.ApplyTemplate();
            // The adorner itself reports no desired size, because its child has already been
            // measured against the list's rendered size above.
            return new Size(0, 0); 
        } 
        protected override Size ArrangeOverride(Size finalSize) { 
            this.ListViewOverlayVirtualizer.Arrange(new Rect(this.AdornedElement.RenderSize)); 
            return finalSize; 
        } 
        
        protected override int VisualChildrenCount { 
            get {return 1;} 
        } 
        /// <summary>
        /// The index is not checked, since the count is always 1.
        /// </summary>
        protected override Visual GetVisualChild(int index) { 
            return this.ListViewOverlayVirtualizer;
        }
    }
}
