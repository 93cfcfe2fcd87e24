using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// WrapPanel that spreads items evenly along each line when they cannot all fit on one, instead
    /// of packing them at their own size.
    /// </summary>
    public class AlignedWrapPanel : WrapPanel
    {
        protected override Size ArrangeOverride(Size finalSize)
        {
            //set to default so margins don't caculate in.
			Size nextPosition = new Size();
            // whether a fixed item width is set
            var isSetItemWidth = double.IsNaN(this.ItemWidth) ? false : true;
          
            // whether a fixed item height is set
            var isSetItemHeight = double.IsNaN(this.ItemHeight) ? false : true;

			// x position of the next item
			double xPos = 0;
			bool isExpected = false;
			int upperBoundCount = 0;
			int curIndex = 0;

			for (int i = 0, count = InternalChildren.Count; i < count; i++)
			{
				UIElement curChild = InternalChildren[i];
                // Null entries are skipped and take no slot.
                if (curChild == null) continue;
                var cWidth = isSetItemWidth ? ItemWidth : curChild.DesiredSize.Width;
                var cHeight = isSetItemHeight ? ItemHeight : curChild.DesiredSize.Height;

                if (Orientation == Orientation.Horizontal)
                {
                    // This is how many items fit on one line at this child's size. With width 500
                    // and item width 120 it gives 4. With more than 4 children each slot is 500 /
                    // 4 = 125, so x = 0, 125, 250, 375. With 4 or fewer children, slots are 120
                    // wide.
                    upperBoundCount = (int)(finalSize.Width / cWidth);
                    isExpected = (upperBoundCount > 0 && count > upperBoundCount);
                    // don't go past the right border then go to next line
                    if (nextPosition.Width > 0 && nextPosition.Width + cWidth > finalSize.Width)
                    {
                        // Reached only when the line already holds an item, so an item wider than
                        // the panel still gets a line of its own. The line advances by this
                        // child's height, not by the tallest on the line.
                        nextPosition.Width = 0;
                        curIndex = 0;
                        nextPosition.Height += cHeight;
                    }

                    //increment Width to the next approximate  position
                    nextPosition.Width += cWidth;

                    xPos = curIndex * (isExpected ? (finalSize.Width / upperBoundCount) : cWidth);

                    //arrange the item
                    curChild.Arrange(new Rect(xPos, nextPosition.Height, cWidth, cHeight));
                    ++curIndex;
                }
                else
                {
                    upperBoundCount = (int)(finalSize.Height / cHeight);
                    isExpected = (count > upperBoundCount);

                    // don't go past the bottom border then go to next column
                    if (nextPosition.Height > 0 && nextPosition.Height + cHeight > finalSize.Height)
                    {
                        nextPosition.Height = 0;
                        curIndex = 0;
                        nextPosition.Width += cWidth;
                    }

                    //increment Height to the next approximate  position
                    nextPosition.Height += cHeight;

                    // Same spacing rule as the horizontal case, applied to the y position within a
                    // column.
                    xPos = curIndex * (isExpected ? (finalSize.Height / upperBoundCount) : cHeight);

                    //arrange the item
                    curChild.Arrange(new Rect(nextPosition.Width, xPos, cWidth, cHeight));
                    ++curIndex;
                }
			}

			// default return finalSize
			return finalSize;
		}
    }
}
