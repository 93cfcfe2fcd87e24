using System;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// This class provides ContextMenuPositionCtrl.
    /// </summary>
    /// <remarks>
    /// This class provides ContextMenuPositionCtrl.
    /// </remarks>
    public class ContextMenuPositionCtrl
    {
        /// <summary>
        /// this mothod is action context menu position control
        /// <param name="_contextMenu"> determines the context menu element </param>
        /// <param name="_elementScreenPosition"> determines the context mene action element position </param>
        /// <param name="_mouseCursorScreenPosition"> determines the mouse cursor position </param>
        /// <param name="_selectedItemsCount"> determines the counting of the multi selected items</param>
        /// </summary>
        public void PositionCtrl(ContextMenu _contextMenu, Point _elementScreenPosition, Point _mouseCursorScreenPosition, int _selectedItemsCount)
        {
            // The screen is chosen by the element's position, not by the cursor.
            System.Windows.Forms.Screen _screen = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point(Convert.ToInt32(_elementScreenPosition.X), Convert.ToInt32(_elementScreenPosition.Y)));

            // Only screens 600 px tall or less get adjusted. The limits below assume the screen
            // begins at Y = 0.
            if (_screen.Bounds.Height <= 600)
            {
                // Starts at 1, or at 2 for a multi-selection, which adds slack to the estimate.
                int _contextItemCount = 1;
                int _separatorCount = 0;

                // context menu offset Y base set
                // default base offset = 0;
                _contextMenu.VerticalOffset = 0;

                double _height = 0.0;

                // counting context item
                if (_selectedItemsCount > 1)
                    _contextItemCount = 2;

                // Every item must be a FrameworkElement, or the cast in this loop throws.
                foreach (FrameworkElement _menu in _contextMenu.Items)
                {
                    if (_menu.GetType().Name.Equals("Separator") == false)
                        _contextItemCount++;
                    else
                        _separatorCount++;
                }

                // context item height
                _height = (_contextMenu.Items[0] as MenuItem).ActualHeight;

                // workaround, when context item is default hide
                if (_height == 0)
                    _height = 22;

                // context height
                double _targetHeight = _contextItemCount * _height + _separatorCount * 5;

                // The larger of the estimate and the measured height is used.
                if (_contextMenu.ActualHeight > _targetHeight)
                    _targetHeight = _contextMenu.ActualHeight;

                // control popup position
                if (_mouseCursorScreenPosition.Y < 300)
                {
                    // Near the top, the menu is pushed up by its overflow past 600. For example, Y
                    // = 250 with a height of 400 gives an offset of -50.
                    if (_mouseCursorScreenPosition.Y + _targetHeight > 600)
                        _contextMenu.VerticalOffset = -(_mouseCursorScreenPosition.Y + _targetHeight - 600);
                }
                else
                {
                    // Lower down, where the menu would extend above 0, it is pushed down by the
                    // shortfall.
                    if (_mouseCursorScreenPosition.Y - _targetHeight < 0)
                        _contextMenu.VerticalOffset = _targetHeight - _mouseCursorScreenPosition.Y;
                }
            }
            else
            {
                _contextMenu.VerticalOffset = 0;
            }
        }
    }
}
