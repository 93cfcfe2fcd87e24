/*
 * Lays its children out as a grid of 16-unit-high rows, filling each row left to right across
 * Columns equal-width cells before starting the next. Measuring reports enough rows to hold every
 * child, and arranging places each child by its index. Maximum is registered with a default of 1,
 * and Columns with a default of 10.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;
using CalleVex.Common.Resources;

namespace CalleVex.UI.Controls
{
    #region [ShortcutNumberPanel]    

    public class ShortcutNumberPanel : Panel
    {
        public static readonly DependencyProperty MaximumProperty;
        public static readonly DependencyProperty ColumnsProperty;

        static ShortcutNumberPanel()
        {
            MaximumProperty =
                DependencyProperty.Register("Maximum",
                typeof(int),
                typeof(ShortcutNumberPanel),
                new FrameworkPropertyMetadata(1));

            ColumnsProperty =
                DependencyProperty.Register("Columns",
                typeof(int),
                typeof(ShortcutNumberPanel),
                new FrameworkPropertyMetadata(10));
        }

        public int Maximum
        {
            get
            {
                return (Int32)this.GetValue(MaximumProperty);
            }
            set
            {
                this.SetValue(MaximumProperty, value);
            }
        }

        public int Columns
        {
            get
            {
                return (Int32)this.GetValue(ColumnsProperty);
            }
            set
            {
                this.SetValue(ColumnsProperty, value);
            }
        }


        protected override Size MeasureOverride(Size availableSize)
        {
            int cols = (int)this.GetValue(ColumnsProperty);
            double w = double.IsInfinity(availableSize.Width) ? 0.0 : availableSize.Width;
            int rows = 0;
            // The row count is the child count over the column count, rounded up: 23 children in
            // 10 columns give 3 rows, so the desired height is 48.
            if (this.InternalChildren.Count % cols == 0)
            {
                rows = this.InternalChildren.Count / cols;
            }
            else if (this.InternalChildren.Count % cols > 0)
            {
                rows = (this.InternalChildren.Count / cols) + 1;
            }
            double h = 16 * rows;

            // Returns the available width as desired width; an infinite width from a scrolling
            // parent is reported as zero.
            return new Size(w, h);
        }

        // set the position of the button
        protected override Size ArrangeOverride(Size finalSize)
        {
            double y = 0.0;
            double x = 0.0;
            double h = 0.0;
            double w = 0.0;

            int max = (int)this.GetValue(MaximumProperty);
            int column = (int)this.GetValue(ColumnsProperty);

            int idx = 0;

            foreach (UIElement uiel in this.Children)
            {
                // Each cell is an equal share of the final width; a 300-wide panel with 10 columns
                // gives cells 30 wide.
                w = finalSize.Width / (double)column;
                h = 16;

                // y index
                double row = idx / column;
                // x index
                double col = (double)idx % (double)column;

                // The row comes from integer division before widening to double, so index 13 in 10
                // columns lands in row 1, column 3, at x 90 and y 16 for a 300-wide panel.
                x = w * col;
                y = h * row;
                uiel.Arrange(new Rect(x, y, w, h));

                idx++;
            }

            // The whole final size is claimed, however many rows are filled.
            return finalSize;
        }
    } 
    #endregion [ShortcutNumberPanel]
}
