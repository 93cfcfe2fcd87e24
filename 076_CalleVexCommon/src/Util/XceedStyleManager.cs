/*
 * WPF helpers for the scroll bar of an Xceed DataGrid card view. An attached double property has a
 * change handler that walks up to the enclosing DataGridControl and looks up named template parts.
 * ChangeCard3DScrollBar restyles the card view's scroll bar and can hide part of its panel. Both
 * rely on VisualTreeSearch and on the template already being applied; before the visual tree
 * exists, the lookups find nothing and return early.
 */
using System.Windows;
using Xceed.Wpf.DataGrid;
using System.Windows.Controls;
using Xceed.Wpf.DataGrid.Views;
using System.Windows.Controls.Primitives;

namespace CalleVex.Common.Util
{
    public static class XceedStyleManager
    {
        #region Property ScrollBar size

        public static DependencyProperty Card3DScrollBarSizeProperty = DependencyProperty.RegisterAttached("Card3DScrollBarSize", typeof(double), typeof(XceedStyleManager), new FrameworkPropertyMetadata(OnCard3DScrollBarSizeChanged));

        public static void SetCard3DScrollBarSize(DependencyObject depObj, double sizeValue)
        {
            depObj.SetValue(Card3DScrollBarSizeProperty, sizeValue);
        }

        public static double GetCard3DScrollBarSize(DependencyObject depObj)
        {
            return ((double)depObj.GetValue(Card3DScrollBarSizeProperty));
        }

        private static void OnCard3DScrollBarSizeChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            // The search goes up to the grid, so the property can be set on any element inside it;
            // outside a DataGridControl the handler does nothing.
            var grid = (DataGridControl)VisualTreeSearch.FindByParentType(depObj, typeof(DataGridControl));
            if (grid == null)
                return;

            var gridRoot = VisualTreeSearch.Find(grid, "GridRoot");
            var decreaseRepeatButton = VisualTreeSearch.Find(grid, "DecreaseRepeat");
            var track = VisualTreeSearch.Find(grid, "PART_Track");
            var trackGrid = VisualTreeSearch.Find(track, "Grid");
            var increaseRepeatButton = VisualTreeSearch.Find(grid, "IncreaseRepeat");
        }

        #endregion

        #region Change Card3D Style
        public static void ChangeCard3DScrollBar(UIElement gridControlElement, Style style, double scrollHeight, bool bUseButton)
        {
            // Searches down for the first CardViewScrollViewer, then for the first Grid and the
            // first ScrollBar inside it; if no viewer is found, the call ends silently.
            var sv = VisualTreeSearch.GetDescendantByType(gridControlElement, typeof(CardViewScrollViewer)) as CardViewScrollViewer;

            if (sv == null)
            {
                return;
            }

            var gridPanel = VisualTreeSearch.GetDescendantByType(sv, typeof(Grid)) as Grid;

            if (gridPanel != null)
            {
                // The panel is indexed by position, so it must have at least three children or
                // this throws ArgumentOutOfRangeException.
                if (!bUseButton)
                {
                    // line, page down button을 안보이게 함.
                    gridPanel.Children[2].Visibility = Visibility.Collapsed;
                }

                // The scroll bar is restyled only when a Grid was found, because this lookup sits
                // inside that check.
                var scroll = VisualTreeSearch.GetDescendantByType(sv, typeof(ScrollBar)) as ScrollBar;
                if (scroll != null)
                {
                    scroll.Style = style;
                }
            }
        }

        #endregion
    }
}
